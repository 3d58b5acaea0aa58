/*
 * Represents one battle character. It holds the character's user data, its card sprite, its role
 * flags, its tension value and a condition object, and passes skill queries and battle events to
 * the skill manager it inherits. The constructor registers the unit as a task and sets the
 * starting tension. Create then stores the controller, builds skills and tension from the user
 * data, binds a sprite to a placement slot and enters Wait. LoadInitializeProcess fetches the card
 * and icon atlases, and SetBattleImg applies them to the sprite. Tension changes go through
 * SetTension, which clamps the value and usually asks the condition object to recompute, and that
 * is what drives fever mode. The food, dish and genre queries combine the current wave's cook
 * theme with the dish of either the main unit or the leader unit, then count matches against this
 * unit's favourites.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

//=============================================================================
/*!
 *	@brief	戦闘キャラ.
 *				
 *	@date	2014.02.19
 */
//=============================================================================
public class AppBattleUnit : AppBattleUnitBase
{
	//-----------------------------------------------------
	/*!
	*  @brief  ユニットのフラグ定義.
    */
	//-----------------------------------------------------
	protected enum eFlag
	{
		/// <summary>
		/// Each value is passed as an integer index to m_flag's Set, Check and Off. The setters
		/// keep some of these flags mutually exclusive. Setting any one of FriendUnit, EventUnit or
		/// GuestUnit to true clears the other two, and setting BossUnit or RaidUnit to true clears
		/// the other one of that pair.
		/// </summary>
		MainUnit	    ,	//!< メインキャラ.
		FriendUnit	    ,	//!< フリーダキャラ.
		EnemyUnit	    ,	//!< 敵キャラ.
		GhostUnit		,	//!< ゴーストキャラ.
		EventUnit		,	//!< イベント乱入キャラ.
		GuestUnit		,   //!< 友達ゲスト.
        BossUnit        ,   //!< 共闘ボス. 
        RaidUnit        ,   //!< 共闘
        HelpUnit        ,   //!< 共闘のアシスト.
        /// <summary>
        /// OffFeverEffect is not a role. It is a display switch, written by SetOffFeverEffect and
        /// read by IsOffFeverEffect.
        /// </summary>
        OffFeverEffect  ,   //!< フィーバー中のエフェクトを停止.
    }
	//-----------------------------------------------------
	/*!
	 * ユニットの基本データ.
	 */
	//-----------------------------------------------------
	protected AppUnitUserData m_unit_user_data;

	//-----------------------------------------------------
	/*!
	 * バトルカードスプライト.
	 */
	//-----------------------------------------------------
	private aeNGUISprite m_sprite;
	//-----------------------------------------------------
	/*!
	 * フラグ管理.
	 */
	//-----------------------------------------------------
	protected aeFlag m_flag;
	//-----------------------------------------------------
	/*!
	 * 選択された回数.
	 */
	//-----------------------------------------------------
	protected int m_select_count;
    //-----------------------------------------------------
	/*!
	 * テンション値.
	 */
	//-----------------------------------------------------
	protected float m_tension;
    //-----------------------------------------------------
	/*!
	 * 開始時テンション値.
	 */
	//-----------------------------------------------------
	protected float m_start_tension;
	//-----------------------------------------------------
	/*!
	 * 工程番号.
	 */
	//-----------------------------------------------------
	private int m_process_no;
	//-----------------------------------------------------
	/*!
	 * ユニットのコンディション管理.
	 */
	//-----------------------------------------------------
	protected AppBattleUnitCondition	m_condition;
	//-----------------------------------------------------
	/*!
	 * ユニットコントローラー.
	 */
	//-----------------------------------------------------
	protected AppBattleUnitController m_controller;
    
	//-----------------------------------------------------
	/*!
	 * コンストラクタ.
	 */
	//-----------------------------------------------------
    public AppBattleUnit()
	{
		// The unit registers itself with the task manager under the "unit" tag as soon as it is
		// constructed. UnRegist removes it again using the task id.
		aeObjectTaskManager.GetInstance().RegistTask( this, 15, true, "unit" );
		
		//メンバ.
		m_flag = new aeFlag();
		m_select_count			= 0;
		// The condition object must be created, and given this unit as its owner, before the
		// SetTension call below. SetTension does nothing while m_condition is null, so in the
		// wrong order the starting tension would never be written.
		m_condition				= new AppBattleUnitCondition();
		m_condition.SetOwner(this);

        // The tension starts at 0 here and the condition is recomputed from that value. Create
        // later replaces it with half the maximum through InitializeFromUserData and ResetTension.
        SetTension(0.0f);
	}
    public void UnRegist() {
        // Undoes the constructor's registration. This is separate from Dispose, which releases
        // neither the task nor the flags.
        aeObjectTaskManager.GetInstance().UnRegist(GetTaskId());

        if (m_flag != null) {
            m_flag.Dispose();
            // Once m_flag is null, every flag setter and query on this unit (IsMainUnit,
            // SetGuestUnit and the rest) would dereference null. Call UnRegist only when the unit
            // will no longer be used.
            m_flag = null;
        }
    }
    //-----------------------------------------------------
	/*!
	 * アプリ破棄.
	 * @param	なし.
	 */
	//-----------------------------------------------------
    public override void Dispose()
	{
        // The base part is released first, then the sprite and the condition object that this unit
        // created.
        base.Dispose();

		// This disposes the sprite owned by this unit.
		if(m_sprite != null){
			m_sprite.Dispose();
			m_sprite = null;
		}
		if(m_condition != null){
			m_condition.Dispose();
			// With m_condition cleared, SetTension stores nothing, and the condition getters fall
			// back to Normal or 0. The null checks in those methods exist for this state.
			m_condition = null;
		}
		// The user data reference is only cleared, not disposed. Getters that read it without a
		// null check (GetUnitName, GetUnitID, GetPersonal) must not be called after this.
		m_unit_user_data		= null;
	}

	//-----------------------------------------------------
	/*!
	 * ユニット作成.
	 * @param	user_data	ユーザーデータ.
	 * @param	index       バトルでの配置先.
	 */
	//-----------------------------------------------------
    public virtual void Create( AppUnitUserData user_data, int index, AppBattleUnitController controller )
	{
		// The controller must be stored before anything else. The current-dish queries and the
		// fellow and rival checks read their information through it.
		m_controller	= controller;

		// Null user data is accepted here. No skills are set up in that case, but the tension and
		// condition are still reset.
		InitializeFromUserData( user_data );

		// Each unit owns its sprite, bound to the unit object at its placement index. Dispose
		// releases it, and the next Create builds a new one.
		if(m_sprite == null){
			m_sprite = new aeNGUISprite();
			m_sprite.Create(AppBattleObject.GetUnitObjects()[index]);
		}

		// The unit waits in the Wait state once its data and sprite are in place.
		// LoadInitializeProcess sets Wait again after the atlases load.
		SetState((int)eState.Wait);
	}
	//-----------------------------------------------------
	/*!
	 * ユーザーデータから初期化.
	 * @param	user_data	ユーザーデータ.
	 */
	//-----------------------------------------------------
    protected void InitializeFromUserData( AppUnitUserData user_data )
	{
        // The reference is stored even when it is null, so GetUnitUserData always returns what was
        // last passed in.
        m_unit_user_data = user_data;

		if(m_unit_user_data != null){
            //スキルデータを作成
            SetupSkillFromUserData();

            GetIncludeFavDishCount(0);
            GetIncludeFavDishGenreCount(0);
            GetIncludeFavFoodCount(0);
		}
		// This runs whether or not user data exists. The tension becomes half the maximum and the
		// condition returns to its initial state.
		ResetTension();
	}
    //-----------------------------------------------------
	/*!
	 * ユーザーデータからスキルデータを作成.
	 */
	//-----------------------------------------------------
    private void SetupSkillFromUserData()
	{
		if( m_unit_user_data != null ){
			// Skill ids are given out in order and rise by one for each slot filled: main skill
			// slots first, then support skills. For example, an ordinary unit with a main skill
			// and two support skills gets ids 1, 2 and 3. The battle's support unit with a main
			// skill gets 1, 2 and 3 for three copies of that main skill and no support skills.
			byte sid			= 1;								//! スキルID(1～4が割り振られる).
			AppSkillUserData sdate	= m_unit_user_data.GetMainSkillUserData();
            // The unit whose data is the battle's support unit data registers its main skill three
            // times. Every other unit registers it once. SetFakeMainSkill uses the same rule.
            int loopc = (AppBattleData.GetSupportUnitData() != m_unit_user_data) ? 1 : 3;

			//invoke用スキルセット.
			if( sdate != null ){
                for (int k = 0; k < loopc; k++){
                    m_skill_manager.SetMainSkill(sdate, sid);
					sid++;
				}
			}
            // Only units other than the battle's support unit receive support skills.
            if (AppBattleData.GetSupportUnitData() != m_unit_user_data) { 
                //_Support用のスキルをセット.
                List<AppSkillUserData> list = m_unit_user_data.GetSupportSkillUserDataList();
                // A null support list is treated as having no support skills.
                if (list != null) {
                    for (int i = 0; i < list.Count; i++) {
                        m_skill_manager.AddSupportSkill(list[i], sid);
                        sid++;
                    }
                }
            }
		}
	}
    /// <summary>
    /// Clears every skill, including any added by SetFakeMainSkill, then rebuilds the skill set
    /// from the user data alone.
    /// </summary>
    public void ResetFakeSkill() {
        RemoveAllSkill();
        SetupSkillFromUserData();
    }
    /// <summary>
    /// Returns true only when both removals report success. Support skills are removed only if
    /// removing the main skill succeeded first. The result is false when there is no skill manager.
    /// </summary>
    public bool RemoveAllSkill() {
        bool judg = false;
        if (m_skill_manager != null && m_skill_manager.RemoveMainSkill()) {
            if (m_skill_manager.RemoveSupportSkill()) {
                judg = true;
            }
        }
        return judg;
    }
    /// <summary>
    /// Adds a skill built from master data on top of the skills already set. Returns false, and
    /// adds nothing, when the master lookup fails.
    /// </summary>
    public bool SetFakeMainSkill(int skill_id, int add_num) {
        bool judg = false;
        AppSkillUserData sdate = CreateFakeSkill(skill_id, add_num);
        if (sdate != null) {
            // New ids continue after the skills already set. For example, with 3 skills set the
            // next id is 4, and the support unit would fill ids 4, 5 and 6. Each id is narrowed to
            // a byte when passed on.
            int skill_count = m_skill_manager.GetSetSkillCount() +1;
            int loopc = (AppBattleData.GetSupportUnitData() != m_unit_user_data) ? 1 : 3;
            for (int k = 0; k < loopc; k++){
                m_skill_manager.SetMainSkill(sdate, (byte)skill_count);
                skill_count++;
            }
            judg = true;
        }
        return judg;
    }
    /// <summary>
    /// Builds a temporary skill record from an id and an add count, then fills it from master data.
    /// </summary>
    private AppSkillUserData CreateFakeSkill(int skill_id, int add_num) {
        AppSkillUserData skill_data = new AppSkillUserData();
        skill_data.SetSkillId(skill_id);
        skill_data.SetAddNum(add_num);
        bool judg = skill_data.ReflectFromMasterData();
        // When the master data cannot be applied, the record is disposed and null is returned. The
        // caller takes that as failure.
        if (judg == false) {
            skill_data.Dispose();
            skill_data = null;
        }
        return skill_data;
    }

    //-----------------------------------------------------
	/*!
	 * テンション値初期化.
	 */
	//-----------------------------------------------------
    public void ResetTension()
	{
        // Sets the tension to half the maximum; for example, a maximum of 100 gives 50. The true
        // argument skips the condition recompute, because ResetCondition below resets the
        // condition directly instead.
        SetTension(AppBattleObject.GetMaxTension() * 0.5f, true);
        if (m_condition != null) {
            m_condition.ResetCondition();
        }
	}

	//-----------------------------------------------------
	/*!
	 * ユーザーデータ取得.
	 * @return	ユーザーデータ.
	 */
	//-----------------------------------------------------
    public AppUnitUserData GetUnitUserData()
	{
		return m_unit_user_data;
	}
    /*!
     * @brief	ユニットのレベル補正値取得.
     */
    public int GetUnitLevelBonus()
    {
        // The bonus is the unit's level times the battle-wide rate, rounded by
        // AppBattleRule.MathfScore. For example, level 10 with a rate of 0.5 gives 5.0 before
        // MathfScore. User data must be set.
        float level_bonus = m_unit_user_data.GetLevel() * AppBattleObject.GetUnitLevelBonusRate();
        return AppBattleRule.MathfScore(level_bonus);
    }
	//-----------------------------------------------------
	/*!
     * BoxCollider2Dを有効にする.
	 * @param	fleg	true.管理下	false.解除.
	 */
	//-----------------------------------------------------
    public void SetEnableBoxCollider2D(bool flag)
    {
        // Needs the sprite that Create builds. The sprite is null before Create and after Dispose.
        m_sprite.SetActiveBoxCollider2D(flag);
    }
    //-----------------------------------------------------
	/*!
	 * バトル再開用に選択回数をリセット.
	 */
	//-----------------------------------------------------
    public void ResetBattle()
    {
        // Clears the selection count, which makes CanSelect true again for a resumed battle.
        m_select_count = 0;
    }
    //-----------------------------------------------------
	/*!
	 * メインキャラ.
	 * @param	bMain	true.メインキャラ	false.通常キャラ.
	 */
	//-----------------------------------------------------
    public void SetMainUnit( bool bMain )
	{
		// Passing false clears the flag but leaves the selection count unchanged.
		m_flag.Set( (int)eFlag.MainUnit, bMain );

		//メインならば選択中加算.
		if(bMain == true){
			// Every call with true adds one to the count. After the first such call the unit stays
			// unselectable until ResetBattle.
			m_select_count++;
		}
	}
	//-----------------------------------------------------
	/*!
	 * フィーバー中のエフェクトを停止.
	 * @param	bflag	true.停止	false.動作.
	 */
	//-----------------------------------------------------
    public void SetOffFeverEffect(bool bflag)
    {
        // Only stores the switch. Whatever reads IsOffFeverEffect decides how fever effects are
        // shown.
        m_flag.Set((int)eFlag.OffFeverEffect, bflag);
    }
    //-----------------------------------------------------
    /*!
     * @brief   現在フィーバー中のエフェクトを停止状態か? 
     * @retval  true.停止状態
     */
    //-----------------------------------------------------
    public bool IsOffFeverEffect()
    {
        return m_flag.Check((int)eFlag.OffFeverEffect);
    }
    //-----------------------------------------------------
    /* !
	 * @brief   現在フィーバーモードか否か.
	 * @retval  true.フィーバー中	false.フィーバー中でない.
	 */
    //-----------------------------------------------------
    public bool IsFeverMode()
    {
        // Reads the condition object directly, so it must not be called after Dispose has cleared
        // m_condition.
        return m_condition.IsFeverMode();
    }
	//-----------------------------------------------------
	/*!
	 * メインキャラ判定.
	 * @retval	true.メインキャラ	false.通常キャラ.
	 */
	//-----------------------------------------------------
    public bool IsMainUnit()
	{
		return m_flag.Check( (int)eFlag.MainUnit );
	}
    //-----------------------------------------------------
    /*!
     * 敵キャラクターか?
     */
    //-----------------------------------------------------
    public bool IsEnemyUnit()
    {
        return m_flag.Check((int)eFlag.EnemyUnit);
    }
    /*!
     * ゴーストキャラのセット
     * @param bGhost ゴーストか?
     * @param bFever フィーバーを許可するか?
     */
    public void SetGhostUnit(bool bGhost, bool bFever)
    {
        // The ghost flag is set for any kind of unit.
        m_flag.Set((int)eFlag.GhostUnit, bGhost);

        // The fever permission is applied only when the enemy flag is already set. For any other
        // unit, bFever has no effect. Passing false for an enemy disables its fever mode.
        if (IsEnemyUnit()) {    //敵の場合はこの設定.
            if (m_condition != null) {
                m_condition.SetDisableFeverMode(!bFever);
            }
        }
    }
    //-----------------------------------------------------
    /*!
     * ゴーストキャラクターか?
     */
    //-----------------------------------------------------
    public bool IsGhostUnit()
    {
        return m_flag.Check((int)eFlag.GhostUnit);
    }
    //-----------------------------------------------------
	/*!
	 * フレンドキャラ.
	 * @param	bFriend	true.フレンドキャラ	false.通常キャラ.
	 */
	//-----------------------------------------------------
    public void SetFriendUnit( bool bFriend )
	{
        // Setting true clears the event and guest flags, so friend, event and guest never hold
        // together. Setting false only clears the friend flag.
        m_flag.Set((int)eFlag.FriendUnit, bFriend);
        if (bFriend == true)
        {
            m_flag.Off((int)eFlag.EventUnit);
            m_flag.Off((int)eFlag.GuestUnit);
        }
	}
    //-----------------------------------------------------
    /*!
     * @brief   フレンドキャラクター判定.
     * @retval  true.フレンドキャラ	false.通常キャラ.
     */
    //-----------------------------------------------------
    public bool IsFriendUnit()
    {
        return m_flag.Check((int)eFlag.FriendUnit);
    }
    //-----------------------------------------------------
    /*!
	 * @brief   フレンド(共闘のアシスト)キャラ判定.
     * @param   bFriend   true.フレンドキャラ  false.通常キャラ.
     */
    //-----------------------------------------------------
    public void SetHelpUnit(bool flag)
    {
        // Independent of the friend, event and guest group. No other flag is cleared.
        m_flag.Set((int)eFlag.HelpUnit, flag);
    }
    //-----------------------------------------------------
    /*!
	 * @brief   フレンド(共闘のアシスト)キャラ判定.
     * @retval	true.フレンドキャラ	false.通常キャラ.
     */
    //-----------------------------------------------------
    public bool IsHelpUnit()
    {
        return m_flag.Check((int)eFlag.HelpUnit);
    }

    /// <summary>
    /// A guest never uses its main skill, even when it is also flagged as the main unit. Otherwise
    /// only the main unit can use it.
    /// </summary>
    public bool IsUsableMainSkill()
    {
        bool judg = false;
        if (IsGuestUnit()) {
            return judg;
        }
        if (IsMainUnit()) {
            return true;
        }
        return judg;
    }
    //-----------------------------------------------------
	/*!
	 * イベントキャラ.
	 * @param	bFriend	true.イベントキャラ	false.通常キャラ.
	 */
	//-----------------------------------------------------
    public void SetEventUnit( bool bEventUnit )
	{
        // Setting true clears the guest and friend flags. Setting false only clears the event
        // flag.
        m_flag.Set((int)eFlag.EventUnit, bEventUnit);
        if (bEventUnit == true)
        {
            m_flag.Off((int)eFlag.GuestUnit);
            m_flag.Off((int)eFlag.FriendUnit);
        }
	}

	//-----------------------------------------------------
	/*!
	 * イベントキャラ判定.
	 * @retval	true.イベントキャラ	false.通常キャラ.
	 */
	//-----------------------------------------------------
    public bool IsEventUnit()
	{
        return m_flag.Check((int)eFlag.EventUnit);
	}
	//-----------------------------------------------------
	/*!
	 * 助っ人キャラ.
	 * @param	bGuestUnit	true.助っ人キャラ	false.通常キャラ.
	 */
	//-----------------------------------------------------
    public void SetGuestUnit( bool bGuest )
	{
		// Setting true clears the friend and event flags. Setting false only clears the guest
		// flag.
		m_flag.Set( (int)eFlag.GuestUnit, bGuest );

		//助太刀キャラならばフレンド判定切り替え.
		if(bGuest == true){
			m_flag.Off((int)eFlag.FriendUnit);
            m_flag.Off((int)eFlag.EventUnit);
		}
	}
	//-----------------------------------------------------
	/*!
	 * 助っ人キャラ判定.
	 * @retval	true.助っ人	false.通常キャラ.
	 */
	//-----------------------------------------------------
    public bool IsGuestUnit()
	{
		return m_flag.Check( (int)eFlag.GuestUnit );
	}
    /*!
     * レイド「故障すると禁止要素」をユニットにセット
     */
    public void SetRaidUnit(bool bRaidUnit)
    {
        // Raid and boss exclude each other. Setting raid true clears boss, and setting false only
        // clears raid.
        m_flag.Set((int)eFlag.RaidUnit, bRaidUnit);
        if (bRaidUnit) {
            m_flag.Off( (int)eFlag.BossUnit);
        }
    }
    //-----------------------------------------------------
    /*!
     * レイド「故障すると禁止要素」判定.
     */
    //-----------------------------------------------------
    public bool IsRaidUnit()
    {
        return m_flag.Check((int)eFlag.RaidUnit);
    }
    /*!
     * レイドの敵ボスをユニットにセット
     */
    public void SetBossUnit(bool bBossUnit)
    {
        // Setting boss true clears raid, the mirror of SetRaidUnit.
        m_flag.Set((int)eFlag.BossUnit, bBossUnit);
        if (bBossUnit) {
            m_flag.Off((int)eFlag.RaidUnit);
        }
    }
    //-----------------------------------------------------
    /*!
     * レイドの敵ボス判定.
     */
    //-----------------------------------------------------
    public bool IsBossUnit()
    {
        return m_flag.Check((int)eFlag.BossUnit);
    }

	//-----------------------------------------------------
	/*!
	 * ユニット選択可能判定.
	 * @retval	true.선택가능 false.선택불가.
	 */
	//-----------------------------------------------------
    public bool CanSelect()
	{
		// True only while the unit has not been made the main unit since construction or the last
		// ResetBattle. In other words, the count is 0.
		bool select_flag = true;

		//すでに選択済みならば選択できない.
		if( m_select_count > 0 ){
			select_flag	= false;
		}
		return select_flag;
	}

	//-----------------------------------------------------
	/*!
	 * ユニット選択カラー設定.
	 * @param	bOn	true.hover	false.despress.
	 */
	//-----------------------------------------------------
    public void SetUnitSelectColor( bool bOn )
	{
		// The sprite turns gray only when hovering (bOn) over a unit that can no longer be
		// selected. Every other case sets white. For example, bOn true with a count of 1 gives
		// gray, and bOn false always gives white.
		bool color_flag = true;
		if( bOn && !CanSelect() ){
			color_flag	= false;
			m_sprite.SetColor( Color.gray );
		}
		if( color_flag ){
			m_sprite.SetColor( Color.white );
		}
	}

	/*!
	 *	@brief	ユニット選択判定.
	 */
	//-----------------------------------------------------
    public bool IsSelect()
	{
		// The click trigger is reset whenever it is found set, even when the unit cannot be
		// selected. A click on an already selected unit is dropped instead of being kept for
		// later.
		if( m_sprite.GetSprite().IsClickTrigger() ){
			m_sprite.GetSprite().ResetClickTrigger();

			//選択できるならtrue.
			if( CanSelect() ){
				return true;
			}
		}
		return false;
	}

	//-----------------------------------------------------
	/*!
	 * Depth情報取得.
	 */
	//-----------------------------------------------------
    public int GetSpriteDepth()
	{
		return m_sprite.GetDepth();
	}

	//-----------------------------------------------------
	/*!
	 * Depth情報設定.
	 */
	//-----------------------------------------------------
    public void SetSpriteDepth( int depth )
	{
		m_sprite.SetDepth( depth );
	}
	//-----------------------------------------------------
	/*!
	 * アトラス取得.
	 */
	//-----------------------------------------------------
    public virtual UIAtlas GetAtlas()
	{
		// Null until LoadInitializeProcess has found the card atlas for this unit's master data.
		return m_atlas;
	}
    //-----------------------------------------------------
    /*!
     * アトラス取得.
     */
    //-----------------------------------------------------
    public virtual UIAtlas GetIconAtlas()
    {
        // When the icon-URL switch is on, icons come from a separate icon atlas. Otherwise the
        // card atlas is used for icons too.
        if (AppModuleConstHelper.IsChangeDownLoadCIconUrl() == true) {
            return m_icon_atlas;
        }
        return m_atlas;
    }
    //-----------------------------------------------------
    /*!
     * 設定されたアビリティ情報取得.
     * param skill スキル情報.
     */
    //-----------------------------------------------------
    public virtual AppAbilityMasterData GetAbilityMaster(AppSkillBehaviorBase skill)
    {
        // Ability slots are matched against skill UIDs numbered after the main skill. With a main
        // skill, the first ability matches UID 2 and the second matches UID 3. Without one, they
        // match 1 and 2. Returns null when no ability slot matches the skill's UID.
        int current_pos = m_unit_user_data.GetMainSkillUserData() == null ? 0 : 1;
        List<AppSetAbilityUserData> list = GetUnitUserData().GetSetAbilityList();
        for (int i = 0; i < list.Count; ++i) {
            if (skill.GetUID() == ++current_pos) {
                return list[i].GetRefAbility().GetMasterData();
            }
        }
        return null;
    }
    //-----------------------------------------------------
	/*!
	 * ローカル座標取得.
	 */
	//-----------------------------------------------------
    public Vector3 GetLocalPisition()
	{
		// The position is the sprite's local position, so this needs the sprite that Create
		// builds.
		return m_sprite.GetLocalPosition();
	}

	//-----------------------------------------------------
	/*!
	 * ローカル座標設定.
	 */
	//-----------------------------------------------------
    public void SetLocalPisition( Vector3 position )
	{
		m_sprite.SetLocalPosition( position );
	}

	//-----------------------------------------------------
	/*!
	 * アクティブ情報取得.
	 */
	//-----------------------------------------------------
    public bool IsActive()
	{
		// Reports the active state of the sprite's GameObject.
		return aeGameObject.IsActive( m_sprite.GetGameObject() );
	}

	//-----------------------------------------------------
	/*!
	 * アクティブ情報設定.
	 */
	//-----------------------------------------------------
    public void SetActive( bool active )
	{
		// Shows or hides the unit by switching its sprite's GameObject.
		aeGameObject.SetActive( m_sprite.GetGameObject(), active );
	}
	/// <summary>
	/// 実行処理.
	/// </summary>
    public override void Execution()
	{
        // Base processing runs first. The skill manager then advances on each execution.
        base.Execution();
		//スキル管理.
		if(m_skill_manager != null){
			m_skill_manager.Execution();
		}
	}
	/// <summary>
	/// 初期化処理のリソース読み込み処理.
	/// </summary>
	public override void LoadInitializeProcess()
	{
		// Only step 0 is handled. If a needed atlas is still null, neither LoadCompleted nor the
		// state change happens, so a later call repeats the lookups.
		switch( m_rno1 ) {
		case 0:
			// Without user data there is nothing to look up, and loading never completes.
			if( m_unit_user_data != null ){

				//使用アトラスロード.
				m_atlas = AppBattleObject.GetCardAtlas( m_unit_user_data.GetMasterData() );
                // When the icon-URL switch is on, both the card and icon atlases must be available
                // before loading counts as complete.
                if (AppModuleConstHelper.IsChangeDownLoadCIconUrl() == true) {
                    m_icon_atlas = AppBattleObject.GetIconAtlas(m_unit_user_data.GetMasterData());
                    if (m_atlas != null && m_icon_atlas != null) {
                        LoadCompleted();
                        SetState((int)eState.Wait);
                    }
                } else {
                    // Otherwise the card atlas alone is enough.
                    if (m_atlas != null) {
                        LoadCompleted();
                        SetState((int)eState.Wait);
                    }
                }
			}
			break;
		}
	}

    //-----------------------------------------------------
    /*!
	 * バトル用画像読み込みの完了通知.
	 * @param	なし.
	 */
    //-----------------------------------------------------
    public void SetBattleImg()
    {
        // The card atlas must already be loaded. The sprite shows the cut-in image named from the
        // unit's master data.
        m_sprite.SetAtlas(m_atlas);
        m_sprite.SetSpriteName(AppModuleUnitHelper.GetCutInSpriteName(m_unit_user_data.GetMasterData()));
    }
    //-----------------------------------------------------
	/*! 
	 *	@brief	テンション加算.
	 *	@param	rule	ルール.
	 *	@param	add		加算値.
	 */
	//-----------------------------------------------------
	public void AddTension( AppBattleRule rule, float add )
	{
		// A missing rule, or a rule that holds tension constant, leaves the tension untouched.
		if( rule == null || (rule != null && rule.IsTensionConst()) ){
            return;
        }
		//フィーバー中はテンション値がほとんど変化はしない.
        if( IsFeverMode() ){
            // During fever the addition is dropped unless the condition is in auto-fever mode.
            if (m_condition != null && !m_condition.IsAutoFeverMode()) {
                return;
            }
        }
        // The sum is clamped and the condition recomputed. For example, tension 40 plus 70 with a
        // maximum of 100 gives 100.
        SetTension(m_tension + add);
	}
	/// <summary>
	/// クリッピング.
	/// </summary>
	private float ClipTension( float tension )
	{
        // The range is 0 to the battle's maximum tension. For example, -5 becomes 0 and 130
        // becomes 100 when the maximum is 100.
        float min = 0.0f;
        float max = AppBattleObject.GetMaxTension();
        if (tension < min) {
            tension = min;
        } else if (tension > max) {
			tension = max;
        }
        return tension;
	}
    //-----------------------------------------------------
	/*! 
	 *	@brief	テンションセット.
	 *	@param	tension	設定値.
	 */
	//-----------------------------------------------------
	public void SetTension( float tension, bool bNoUpdateCondition = false )
	{
        // Without a condition object the value is not stored at all. This happens only after
        // Dispose, because the constructor creates the condition first.
        if (m_condition != null) {
            m_tension = ClipTension(tension);
            // Callers pass true when they will set the condition themselves, as ResetTension does.
            if (!bNoUpdateCondition) {
                m_condition.UpdateCondition();
            }
        }
	}
	//-----------------------------------------------------
	/*! 
	 *	@brief	フィーバー開始チェック.
	 */
	//-----------------------------------------------------
    public void ChkBeginFeverMode(AppBattleRackPoint point)
	{
		if(m_condition != null){
            m_condition.ChkBeginFeverMode(point);
		}
	}
	/// <summary>
	/// ユニットコンディション　補填
	/// </summary>
	/// <param name="tension">Tension.</param>
	/// <param name="condition">Condition.</param>
	/// <param name="prev_condition">Prev condition.</param>
	/// <param name="fever_remain">Fever remain.</param>
	public void ResumeTension( float tension, AppBattleUnitCondition.eCondition condition, AppBattleUnitCondition.eCondition prev_condition, int fever_remain )
	{
		// Writes the tension as given, with no clamping, and restores the condition's current
		// state, previous state and remaining fever count. Values read from GetTension,
		// GetCurrentCondition, GetPrevCondition and GetFeverRemainCount can be passed back here.
		if( m_condition != null ){
            m_tension = tension;
			m_condition.ResumeCondition( condition, prev_condition, fever_remain );
		}
	}
    //-----------------------------------------------------
	/*! 
     * 開始時テンション値の設定.
	 */
	//-----------------------------------------------------
	public void SetStartTension( float tension )
	{
        // Only stored, for GetStartTension and GetStartTensionRate. It does not change the current
        // tension and is not clamped.
        m_start_tension = tension;
	}
    //-----------------------------------------------------
	/*! 
	 * フィーバー状態になるかどうかの指定.
	 */
	//-----------------------------------------------------
	public void SetDisableFeverMode( bool bDisable )
	{
        if (m_condition != null) {
            // Forwarded to the condition object. Nothing happens after Dispose.
            m_condition.SetDisableFeverMode(bDisable);
        }
	}
    //-----------------------------------------------------
	/*! 
	 * 攻撃スキルを使用禁止.
	 */
	//-----------------------------------------------------
	public void SetDisableAttackSkill( bool bDisable )
	{
        if (m_skill_manager != null) {
            // Forwarded to the skill manager when one exists.
            m_skill_manager.SetDisableAttackSkill(bDisable);
        }
	}
    //-----------------------------------------------------
    /*!
	 * ユニット名取得.
     * @return ユニット名.
	 */
    //-----------------------------------------------------
    public string GetUnitName()
    {
        // Reads from the master data without a null check, so user data must be set.
        return m_unit_user_data.GetMasterData().GetName();
    }
    //-----------------------------------------------------
    /*!
	 * ユニットID取得.
     * @return ユニットID.
	 */
    //-----------------------------------------------------
    public int GetUnitID()
    {
        // This id is also the key for GetUnitDishMasterData's dish lookup.
        return m_unit_user_data.GetMasterData().GetId();
    }
    //-----------------------------------------------------
    /*!
	 * アクターID取得.
     * @return アクターID.
	 */
    //-----------------------------------------------------
    public int GetActorID()
    {
        return m_unit_user_data.GetMasterData().GetActorId();
    }
    //-----------------------------------------------------
	/*! 
	 * テンション取得.
	 * @return	テンション値.
	 */
	//-----------------------------------------------------
	public float GetTension()
    {
		// The clamped value from SetTension, or the raw value last given to ResumeTension.
		return m_tension;
	}
    //-----------------------------------------------------
	/*! 
	 * テンション率.
	 * @return	テンション値.
	 */
	//-----------------------------------------------------
	public float GetTensionRate()
	{
		// Current tension as a fraction of the maximum. For example, 50 with a maximum of 100
		// gives 0.5.
		return m_tension / AppBattleObject.GetMaxTension();
	}
    //-----------------------------------------------------
	/*! 
     * バトル開始時テンション値取得.
	 * @return	テンション値.
	 */
	//-----------------------------------------------------
	public float GetStartTension()
    {
		return m_start_tension;
	}
    //-----------------------------------------------------
	/*! 
	 * バトル開始時テンション率.
	 * @return	テンション値.
	 */
	//-----------------------------------------------------
	public float GetStartTensionRate()
	{
        // Same ratio, computed from the stored start tension.
        return m_start_tension / AppBattleObject.GetMaxTension();
	}
    //-----------------------------------------------------
	/*! 
	 * 現在のコンディションを取得.
	 */
	//-----------------------------------------------------
    public AppBattleUnitCondition.eCondition GetCurrentCondition() 
    {
        // Normal is returned when the condition object has been released.
        AppBattleUnitCondition.eCondition result = AppBattleUnitCondition.eCondition.Normal;
        if (m_condition != null) {
            result = m_condition.GetCondition();
        }
        return result;
    }
    //-----------------------------------------------------
	/*! 
	 * ひとつ前のコンディションを取得.
	 */
	//-----------------------------------------------------
    public AppBattleUnitCondition.eCondition GetPrevCondition() 
    {
        // Also falls back to Normal without a condition object.
        AppBattleUnitCondition.eCondition result = AppBattleUnitCondition.eCondition.Normal;
        if (m_condition != null) {
            result = m_condition.GetPrevCondition();
        }
        return result;
    }
    //-----------------------------------------------------
	/*! 
	 * フィーバーの残りパス数を取得.
	 */
	//-----------------------------------------------------
    public int GetFeverRemainCount() 
    {
        // Returns 0 when the condition object has been released.
        int result = 0;
        if (m_condition != null) {
            result = m_condition.GetFeverRemainCount();
        }
        return result;
    }
    //-----------------------------------------------------
	/*! 
	 * Attack（初期値）の取得.
	 */
	//-----------------------------------------------------
    public float GetBaseAttack()
    {
        float attack = 0.0f;
        if (m_unit_user_data != null) {
            // The attack value comes from the user data. Without user data the result is 0.
            attack = m_unit_user_data.GetAtk();
        }
        return attack;
    }
    //-----------------------------------------------------
	/*! 
	 * 性格取得.
	 */
	//-----------------------------------------------------
	public AppDataConst.ePersonAttr GetPersonal()
	{
		// The master data's personality integer is cast straight to the enum.
		return (AppDataConst.ePersonAttr) m_unit_user_data.GetMasterData().GetPersonal();
	}
    //-----------------------------------------------------
	/*! 
	 * メインスキル情報取得.
     * return スキルリストのポインタ.
	 */
	//-----------------------------------------------------
	public aeList<AppSkillBehaviorBase> GetMainSkill()
	{
        return m_skill_manager.GetMainSkill();
	}

    //-----------------------------------------------------
	/*! 
	 * ふるいスキルを呼び出し.
	 */
	//-----------------------------------------------------
    public void SieveInvokeSkill(AppBattleRule rule)
    {
		// Forwarded to the skill manager. The rule decides which skills are sieved.
		if(m_skill_manager != null){
			m_skill_manager.SieveInvoke(rule);
			return;
		}
    }
    //-----------------------------------------------------
	/*! 
	 * カウンター用、ふるいスキル呼び出し.
	 */
	//-----------------------------------------------------
    public void CounterSieveInvokeSkill(AppBattleRule rule)
    {
        if (m_skill_manager != null) {
            // Counter version of SieveInvokeSkill, with the same forwarding.
            m_skill_manager.CounterSieveInvoke(rule);
            return;
        }
    }
    //-----------------------------------------------------
	/*! 
	 * スキル呼び出しチェック.
	 */
	//-----------------------------------------------------
    public bool ChkInvokeSkill()
	{
        bool result = false;
        if( m_skill_manager != null ){
			// First trigger pass. The result is false when no skill manager exists.
			result = m_skill_manager.OnTriggerCheck();
		}
        return result;
	}
    /*!
	 * スキルの2次呼出しチェック(MainUnIt)
     * @param  rule  ルール管理クラスのポインタ.
     * @retval bool  true.呼出可能 false.呼出不能
     */
    public bool ChkInvokeSkillPass2(AppBattleRule rule)
    {
        bool result = false;
        if (m_skill_manager != null) {
            // Second trigger pass, which takes the rule. It also returns false without a skill
            // manager.
            result = m_skill_manager.OnTriggerCheckPass2(rule);
        }
        return result;
    }
    //-----------------------------------------------------
	/*! 
	 * スキル発動要求.
	 */
	//-----------------------------------------------------
    public bool ReqInvokeSkill()
	{
        bool result = false;
        if (m_skill_manager != null) {
            // Asks the skill manager to invoke. Returns false when there is none.
            result = m_skill_manager.ReqInvoke();
        }
        return result;
    }
    //-----------------------------------------------------
	/*! 
	 * invoke用リストを作成(出現見込み).
	 */
	//-----------------------------------------------------
    public void CreateProspectsInvokeList()
    {
        if (m_skill_manager != null) {
            // Builds the skill manager's prospective invoke list, which GetInvokeSkillList and
            // related getters read.
            m_skill_manager.CreateProspectsInvokeList();
        }
    }
    //-----------------------------------------------------
	/*! 
	 * SieveInvoke用リストを取得.
     * @return  ふるいスキルリストのポインタ.
	 */
	//-----------------------------------------------------
    public aeList<AppSkillBehaviorBase> GetSieveSkillList()
    {
        if (m_skill_manager == null) {
            // Callers must handle null here, because it is returned whenever there is no skill
            // manager.
            return null;
        }
        return m_skill_manager.GetSieveSkillList();
    }
    //-----------------------------------------------------
	/*! 
	 * @brief カウンターふるい用リストを取得.
     * @return  スキルリストのポインタ.
	 */
	//-----------------------------------------------------
    public aeList<AppSkillBehaviorBase> GetCounterSieveSkillList()
    {
        if (m_skill_manager == null) {
            // Null when there is no skill manager, as with the sieve list.
            return null;
        }
        return m_skill_manager.GetCounterSieveSkillList();
    }
    /// <summary>
	/// 予備invokeリスト取得.
	/// </summary>
	public List<AppSkillBehaviorBase> GetPreInvokeSkillList()
	{
        if (m_skill_manager != null) {
            // Returns null without a skill manager.
            return m_skill_manager.GetPreInvokeList();
        }
		return null;
	}
    //-----------------------------------------------------
	/*! 
	 * invoke用リストを取得.
     * @return  スキルリストのポインタ.
	 */
	//-----------------------------------------------------
    public aeList<AppSkillBehaviorBase> GetInvokeSkillList()
	{
        if (m_skill_manager != null) {
            // Returns null without a skill manager. GetInvokeSkillSuspendData relies on this.
            return m_skill_manager.GetInvokeList();
        }
		return null;
	}
    
    //-----------------------------------------------------
	/*! 
	 * 再生中のスキルを取得.
     * @return  スキルリストのポインタ.
	 */
	//-----------------------------------------------------
    public aeList<AppSkillBehaviorBase> GetAnimationPlaySkillList()
    {
        if (m_skill_manager != null) {
            // The skills whose animation is currently playing, or null without a skill manager.
            return m_skill_manager.GetAnimationPlayList();
        }
        return null;
    }
    /// <summary>
    /// 中断判定用のスキル情報取得
    /// </summary>
    public aeList<AppSkillBehaviorBase.stSuspendData> GetInvokeSkillSuspendData()
    {
        // Records the UIDs of the non-passive skills in the invoke list so that ResumeSkill can
        // continue them later. Passive skills are left out.
        aeList<AppSkillBehaviorBase> list = GetInvokeSkillList();
        if (list != null && list.GetCount() > 0) {
            //パッシブ以外のスキルを抽出.
            aeList<AppSkillBehaviorBase.stSuspendData> data
                = new aeList<AppSkillBehaviorBase.stSuspendData>(32);
            for (int i = 0; i < list.GetCount(); ++i) {
                if (list[i].IsPassiveSkill() == false) {
                    AppSkillBehaviorBase.stSuspendData add;
                    add.uid = list[i].GetUID();
                    data.Add(add);
                }
            }
			//要素数チェック.
			if( data.GetCount() == 0 ){
            	data = null;
			}
            return data;
        }
        return null;
    }
    /// <summary>
    /// 中断リストを渡し、継続する
    /// </summary>
    /// <param name="uid_list"></param>
    public void ResumeSkill(aeList<AppSkillBehaviorBase.stSuspendData> uid_list, int passed_count)
    {
        if (m_skill_manager != null) {
            // Takes a UID list like the one from GetInvokeSkillSuspendData and passes it, with the
            // passed count, to the skill manager.
            m_skill_manager.ResumeSkill(uid_list, passed_count);
        }
    }
    //-----------------------------------------------------
	/*! 
	 * invoke用スキルセット済みのスキル数を取得.
	 */
	//-----------------------------------------------------
	public int GetInvokeSkillCount()
	{
		int result = 0;
        if (m_skill_manager != null) {
            // 0 when no skill manager exists.
            result = m_skill_manager.GetInvokeCount();
        }
		return result;
	}
    //-----------------------------------------------------
	/*! 
	 * 発動中のスキルリスト.
	 */
	//-----------------------------------------------------
	public List<AppSkillBehaviorBase> GetRunningSkillList()
	{
        if (m_skill_manager != null) {
            // Returns null without a skill manager.
            return m_skill_manager.GetRunningList();
        }
		return null;
	}
    //-----------------------------------------------------
	/*! 
	 * パッシブスキル開始.
	 */
	//-----------------------------------------------------
    public void StartPassiveSkill()
	{
        if (m_skill_manager != null) {
            // Passive skills start only through the skill manager, so nothing happens without one.
            m_skill_manager.StartPassiveSkill();
        }
	}
    //-----------------------------------------------------
	/*! 
	 * エンディング用に強制でアクティブスキル開始.
	 */
	//-----------------------------------------------------
    public void ForceStartActiveSkill()
    {
        if (m_skill_manager != null) {
            // Forced start of the active skills, forwarded to the skill manager.
            m_skill_manager.ForceStartActiveSkill();
        }
    }
    //-----------------------------------------------------------------------------
    /*! 
	 * 全てのスキルをストップする.
	 */
    //-----------------------------------------------------------------------------
    public void StopAllSkill()
    {
        if (m_skill_manager != null) {
            // Stops every skill the skill manager holds.
            m_skill_manager.StopAllSkill();
        }
    }
    //-----------------------------------------------------
	/*! 
	 * 最初のProcess.
	 */
	//-----------------------------------------------------
    public void StartFirstProcess()
    {
        // Starting the first process only applies the condition's effect animation.
        ApplyTensionEffectAnimation();
    }
    //-----------------------------------------------------
	/*! 
	 * コンディションにまつわるエフェクトアニメーション設定.
	 */
	//-----------------------------------------------------
    public void ApplyTensionEffectAnimation()
    {
        if (m_condition != null) {
            // The condition object picks the animation from its own state.
            m_condition.ApplyTensionEffectAnimation();
        }
	}
	//-----------------------------------------------------
	/*! 
	 * @brief スキルが発動中かどうかチェック.
	 * @param  skill_id  スキル.
	 * @retval true.発動中	false.発動中ではない.
	 */
	//-----------------------------------------------------
    public bool IsRunningSkill(int skill_id)
	{
        bool result = false;
        if (m_skill_manager != null) {
            // False when no skill manager exists.
            result = m_skill_manager.IsRunning(skill_id);
        }
		return result;
	}
    //-----------------------------------------------------
	/*! 
	 * パッシブスキルのエントリチェック.
     * @param  rule  ルール管理インスタンスのポインタ.
     * @return true.エントリ成功.
	 */
	//-----------------------------------------------------
    public bool OnAffectPassiveSkill(AppBattleRule rule)
	{
        bool result = false;
        if (m_skill_manager != null) {
            // Each OnAffect method below forwards to the matching skill manager check and returns
            // false when there is no manager.
            result = m_skill_manager.OnAffectPassiveSkill(rule);
        }
		return result;
	}
    //-----------------------------------------------------
	/*! 
	 * ユニットが出発したら作用するスキルのチェック.
     * @param  rule  ルール管理インスタンスのポインタ.
     * @return true.エントリ成功.
	 */
	//-----------------------------------------------------
    public bool OnAffectStartSkill(AppBattleRule rule)
	{
        bool result = false;
        if (m_skill_manager != null) {
            // Checks the skills that act when the unit starts out.
            result = m_skill_manager.OnAffectStartSkill(rule);
        }
		return result;
	}
    //-----------------------------------------------------
	/*! 
	 * ユニットが一つ先に進んだら作用するスキルのチェック.
     * @param  rule  ルール管理インスタンスのポインタ.
     * @return true.エントリ成功.
	 */
	//-----------------------------------------------------
    public bool OnAffectWaveResultSkill(AppBattleRule rule)
	{
        bool result = false;
        if (m_skill_manager != null) {
            // Checks the skills that act when the unit moves one step ahead.
            result = m_skill_manager.OnAffectWaveResultSkill(rule);
        }
		return result;
	}
    //-----------------------------------------------------
	/*! 
	 * 判定後に作用するスキルのチェック.
     * @param  rule  ルール管理インスタンスのポインタ.
     * @return true.エントリ成功.
	 */
	//-----------------------------------------------------
    public bool OnAffectResultSkill(AppBattleRule rule)
	{
        bool result = false;
        if (m_skill_manager != null) {
            // Checks the skills that act after a judgement.
            result = m_skill_manager.OnAffectResultSkill(rule);
        }
		return result;
	}
    //-----------------------------------------------------
	/*! 
	 * 毎キャラ作用するスキルのチェック.
     * @param  rule  ルール管理インスタンスのポインタ.
     * @return true.エントリ成功.
	 */
	//-----------------------------------------------------
    public bool OnAffectRegularSkill(AppBattleRule rule)
	{
        bool result = false;
        if (m_skill_manager != null) {
            // Checks the skills that act for every character.
            result = m_skill_manager.OnAffectRegularSkill(rule);
        }
		return result;
	}
    //-----------------------------------------------------
	/*! 
	 * 判定タイミングで作用するスキルのチェック.
	 */
	//-----------------------------------------------------
    public bool OnAffectAtJudgeTiming(AppBattleRule.InputResult result, AppBattleRule rule)
	{
        bool in_result = false;
        if (m_skill_manager != null) {
            // Both the input result and the rule are passed through unchanged.
            in_result = m_skill_manager.OnAffectAtJudgeTiming(result, rule);
        }
		return in_result;
	}
    //-----------------------------------------------------
	/*! 
	 * 指定したDishGenreIDがユニットの好きなDishGenreに含まれている数を取得.
	 * @param	dish_genre_id	Dishgenre_id.
     * @return  存在数
	 */
	//-----------------------------------------------------
    public int GetIncludeFavDishGenreCount(int dish_genre_id)
    {
        // Counts how often the genre id appears in the master data's favourite genre list, so
        // duplicates count more than once. For example, favourites [3, 5, 3] with id 3 give 2. The
        // result is 0 without user data.
        int include_count = 0;

        if (m_unit_user_data != null) {
            List<int> fav_dish_genre_list = m_unit_user_data.GetMasterData().GetFavDishgenres();
            for (int i = 0; i < fav_dish_genre_list.Count; i++) {
                if (dish_genre_id == fav_dish_genre_list[i]) {
                    include_count++;
                }
            }
        }
        return include_count;
    }
    //-----------------------------------------------------
	/*! 
	 * 指定したDishのIDがユニットの好きなDishに含まれているか取得.
	 * @param	dish	指定したdish.
     * @return  存在数
	 */
	//-----------------------------------------------------
    public int GetIncludeFavDishCount(int dish)
    {
        // Compares the dish id with each favourite dish's id, counting every match and skipping
        // null entries. The result is 0 without user data or without a list.
        int include_count = 0;

        if (m_unit_user_data != null) {
            List<AppDishMasterData> fav_dish_list = m_unit_user_data.GetFavDishMasterDataList();

            if (fav_dish_list != null) {
                for (int i = 0; i < fav_dish_list.Count; i++) {
                    if (fav_dish_list[i] == null) {
                        continue;
                    }
                    if (fav_dish_list[i].GetId() == dish) {
                        include_count++;
                    }
                }
            }
            fav_dish_list = null;
        }
        return include_count;
    }
    //-----------------------------------------------------
	/*! 
	 * 指定したFoodがユニットの好きなFoodに含まれているか確認.
	 * @param	food	指定したfood.
     * @return  存在数
	 */
	//-----------------------------------------------------
    public int GetIncludeFavFoodCount(int food)
    {
        // Counts matches of the food id in the master data's favourite foods. A null list gives 0.
        int include_count = 0;

        if (m_unit_user_data != null) {
            List<int> fav_food_list = m_unit_user_data.GetMasterData().GetFavFoods();
            if (fav_food_list != null) {
                for (int i = 0; i < fav_food_list.Count; i++) {
                    if (fav_food_list[i] == food) {
                        include_count++;
                    }
                }
            }
            fav_food_list = null;
        }
        return include_count;
    }
    /// <summary>
    /// AppUnitDishMasterData情報からジャンル取得.
    /// </summary>
    /// <param name="unit_dish_master">Unit dish master.</param>
    public aeList<int> GetDishGenreIdFromUnitDishMaster(AppUnitDishMasterData unit_dish_master)
    {
        // Builds a list of distinct genre ids. It first takes the current wave theme's entries
        // whose type is FavDishgenre, then adds the given dish's own genre if it is not already
        // present.
        aeList<int> dish_genre_list = new aeList<int>(32);
        //現在の期待値情報取得.
        AppCookthemeMasterData	cooktheme_master = AppBattleData.GetCookThemeMasterDataOfCurrentWave();
        List<int> fav_cat_list = cooktheme_master.GetFavCatIds();
        List<int> fav_cat_type_list = cooktheme_master.GetFavCatTypes();

        //期待値側の情報はジャンルだけ取得しておく.
        for (int i = 0; i < fav_cat_type_list.Count; i++) {
            if ((int)AppDataConst.eFavCatType.FavDishgenre == fav_cat_type_list[i]
            && dish_genre_list.Contains(fav_cat_list[i]) == false) {
                dish_genre_list.Add(fav_cat_list[i]);
            }
        }

        // With no unit dish, only the theme's genres are returned.
        if (unit_dish_master != null) {
            //料理から該当するジャンル取得.
            int unit_dish_id = unit_dish_master.GetDishId();

            AppDishMasterData dish_master = AppBattleData.GetDishMasterData(unit_dish_id);
            if (dish_master != null) {
                if (dish_genre_list.Contains(dish_master.GetDishgenreId()) == false) {
                    dish_genre_list.Add(dish_master.GetDishgenreId());
                }
            }
        }
        return dish_genre_list;
    }
    //-----------------------------------------------------
	/*! 
	 * 指定したDishGenreIDが現在の料理ジャンルに含まれているか取得.
	 * @param	dish_genre_id	Dishgenre_id.
     * @return  true 含んでいる.
	 */
	//-----------------------------------------------------
    public bool IsEqualCurrentDishGenre(int dish_genre_id)
    {
        // Uses the dish of the controller's main unit. The theme's genres still count when that
        // dish is null.
        bool result = false;
        //現在の出ている料理からジャンル情報取得.
        AppUnitDishMasterData unit_dish = m_controller.GetMainUnitDishMasterData();
        aeList<int> dish_genre_list = GetDishGenreIdFromUnitDishMaster(unit_dish);
        
        if (dish_genre_list.Contains(dish_genre_id)) {
			result = true;
		}
		return result;
    }
    /*!
     * @brief  リーダー場合の自分が関りのあるdish_genre_idと一致しているかどうか？
     * @param  指定するdish_genre_id
     */
    public bool IsLeaderEqualCurrentDishGenre(int dish_genre_id)
    {
        // Returns false whenever the leader has no dish. The main-unit version still checks the
        // theme genres in that case.
        bool result = false;
        AppUnitDishMasterData unit_dish = GetLeaderUnitDishMaster();
        if (unit_dish != null) {
            aeList<int> dish_genre_list = GetDishGenreIdFromUnitDishMaster(unit_dish);
            if (dish_genre_list.Contains(dish_genre_id)) {
                result = true;
            }
        }
        return result;
    }
    //-----------------------------------------------------
	/*! 
	 * 指定したDishIDが現在の料理と一致しているか取得.
	 * @param	dish_id	dish_id.
     * @return  true 一致している.
	 */
	//-----------------------------------------------------
    public bool IsEqualCurrentDish(int dish_id)
    {
        // Compares the id with the dish of the controller's main unit. False when that unit has no
        // dish.
        bool result = false;
        AppUnitDishMasterData unit_dish = m_controller.GetMainUnitDishMasterData();
        if (unit_dish != null) {
            int unit_dish_id = unit_dish.GetDishId();

            if (dish_id == unit_dish_id) {
                result = true;
            }
        }
        return result;
    }
    /*!
     * @brief  リーダー場合の自分が関りのあるdish_idと一致しているかどうか？
     * @param  指定するdish_id
     */
    public bool IsLeaderEqualCurrentDish(int dish_id)
    {
        // Same comparison, using the leader unit's dish for the current wave.
        bool result = false;
        AppUnitDishMasterData unit_dish = GetLeaderUnitDishMaster();
        if (unit_dish != null) {
            int unit_dish_id = unit_dish.GetDishId();

            if (dish_id == unit_dish_id) {
                result = true;
            }
        }
        return result;
    }

    //-----------------------------------------------------
	/*! 
	 * 現在実行中の工程番号を設定.
	 * @param	no	進行中の工程番号.
	 */
	//-----------------------------------------------------
	public void SetProcessNo( int no )
	{
        // Only stored here. GetProcessNo returns it unchanged.
        m_process_no = no;
	}

    //-----------------------------------------------------
	/*! 
	 * 現在実行中の工程番号を取得.
	 * @return	進行中の工程番号.
	 */
	//-----------------------------------------------------
	public int GetProcessNo()
	{
        return m_process_no;
	}
	/// <summary>
	/// 現在有効なFoodIDが含まれたリストを返す.
	/// </summary>
	public aeList<int> GetFoods()
	{
		// Builds a list of distinct food ids: first the current theme's FavFood entries, then each
		// food of the main unit's dish that is not already present.
		aeList<int> food_list = new aeList<int>(32);
		//現在の期待値情報取得.
		AppCookthemeMasterData	cooktheme_master = AppBattleData.GetCookThemeMasterDataOfCurrentWave();
		List<int> list			= cooktheme_master.GetFavCatIds();
		List<int> type_list		= cooktheme_master.GetFavCatTypes();
        
		//期待値側の情報はフードだけ取得しておく.
		int i;
		for( i=0; i<type_list.Count; i++ ){
			if( (int)AppDataConst.eFavCatType.FavFood == type_list[i]
			 && food_list.Contains( list[i] ) == false ) {
				food_list.Add( list[ i ] );
            }
		}

		// Without a main-unit dish, or when its dish master is missing, only the theme's foods are
		// returned.
		AppUnitDishMasterData	unit_dish_master = m_controller.GetMainUnitDishMasterData();
		if(unit_dish_master != null){
			//料理から該当するフード取得.
			int unit_dish_id = unit_dish_master.GetDishId();
			
			AppDishMasterData dish_master = AppBattleData.GetDishMasterData( unit_dish_id );
			if( dish_master != null ) {
				for( i=0; i<dish_master.GetFoodIds().Count; i++ ){
					if( food_list.Contains( dish_master.GetFoodIds()[i] ) == false ){
						food_list.Add( dish_master.GetFoodIds()[ i ] );
					}
				}
			}
		}
		return food_list;
	}
	/// <summary>
	/// フードリストに含まれているか調査する
	/// </summary>
	/// <returns><c>true</c>, if equal current food was ised, <c>false</c> otherwise.</returns>
	/// <param name="food_id">Food identifier.</param>
    public bool IsEqualCurrentFood(int food_id)
	{
		bool result = false;
        // GetFoods always returns a list, so the result is simply whether the id is in it.
        aeList<int> food_list = GetFoods();
		if( food_list != null ) {
			result = food_list.Contains( food_id );
		}
		return result;
	}
    /*!
     * リーダユニットの取得
     */
    public AppBattleUnit GetLeaderPlayerUnit()
    {
        // The leader is slot 0 of AppBattleObject's unit controller, which may differ from this
        // unit's m_controller.
        return AppBattleObject.GetUnitController().GetUnit(0);
    }
    /*!
     * リーダユニットの料理情報取得.
     * @return 料理情報.
     */
    private AppUnitDishMasterData GetLeaderUnitDishMaster()
    {
        AppUnitDishMasterData unit_dish_master = null;
        AppBattleUnit unit_data = GetLeaderPlayerUnit();
        if (unit_data != null) {
            // -1 selects the current wave's cook theme.
            unit_dish_master = unit_data.GetUnitDishMasterData(-1);
        }
        return unit_dish_master;
    }
    /*!
     * リーダユニットの料理に利用されているフードを取得.
     * @return フードの食材ID.
     */
    private aeList<int> GetLeaderFoods()
    {
        // Same as GetFoods, except the dish comes from the leader unit.
        aeList<int> food_list = new aeList<int>(32);
        //現在の期待値情報取得.
        AppCookthemeMasterData cooktheme_master = AppBattleData.GetCookThemeMasterDataOfCurrentWave();
        List<int> list = cooktheme_master.GetFavCatIds();
        List<int> type_list = cooktheme_master.GetFavCatTypes();

        //期待値側の情報はフードだけ取得しておく.
        int i;
        for (i = 0; i < type_list.Count; i++) {
            if ((int)AppDataConst.eFavCatType.FavFood == type_list[i]
            && food_list.Contains(list[i]) == false) {
                food_list.Add(list[i]);
            }
        }

        AppUnitDishMasterData unit_dish_master = GetLeaderUnitDishMaster();
        if (unit_dish_master != null) {
            //料理から該当するフード取得.
            int unit_dish_id = unit_dish_master.GetDishId();

            AppDishMasterData dish_master = AppBattleData.GetDishMasterData(unit_dish_id);
            if (dish_master != null) {
                for (i = 0; i < dish_master.GetFoodIds().Count; i++) {
                    if (food_list.Contains(dish_master.GetFoodIds()[i]) == false) {
                        food_list.Add(dish_master.GetFoodIds()[i]);
                    }
                }
            }
        }
        return food_list;
    }
    /*!
     * リーダユニットの料理に使われているフードか否か
     * @param  food_id フードの食材ID.
     * @return true使用.
     */
    public bool IsLeaderEqualCurrentFood(int food_id)
    {
        bool result = false;
        // Checks the food id against the theme foods plus the leader dish's foods.
        aeList<int> food_list = GetLeaderFoods();
        if (food_list != null) {
            result = food_list.Contains(food_id);
        }
        return result;
    }
    //-----------------------------------------------------
	/*! 
	 * 現在の料理ジャンルが好きな料理ジャンルに含まれるか取得数取得.
	 * @return	含んでいる数.
	 */
	//-----------------------------------------------------
	public int GetFavCurrentDishGenreCount()
	{
		// Adds up this unit's favourite-genre count for each genre tied to the main dish. For
		// example, genres [4, 9] with favourites [4, 4, 9] give 2 + 1 = 3. The result is 0 when
		// the main unit has no dish.
		int include_count = 0;
        
        AppUnitDishMasterData	unit_dish = m_controller.GetMainUnitDishMasterData();
        if (unit_dish != null) {
            aeList<int> dish_genre_list = GetDishGenreIdFromUnitDishMaster(unit_dish);
            if (dish_genre_list != null) {
                for (int i = 0; i < dish_genre_list.GetCount(); i++) {
                    include_count += GetIncludeFavDishGenreCount(dish_genre_list[i]);
                }
            }
        }
        return include_count;
	}
    /*!
     * リーダ場合の自分が関りのある料理ジャンルの含まれる回数を取得
     * @retval 料理ジャンルの含まれる数
     */
    public int GetLeaderFavCurrentDishGenreCount()
    {
        // Same sum, using the leader unit's dish. The result is 0 when the leader has no dish.
        int include_count = 0;

        AppUnitDishMasterData unit_dish = GetLeaderUnitDishMaster();
        if (unit_dish != null) {
            aeList<int> dish_genre_list = GetDishGenreIdFromUnitDishMaster(unit_dish);
            if (dish_genre_list != null) {
                for (int i = 0; i < dish_genre_list.GetCount(); i++) {
                    include_count += GetIncludeFavDishGenreCount(dish_genre_list[i]);
                }
            }
        }
        return include_count;
    }
    //-----------------------------------------------------
	/*! 
	 * 現在の料理が好きな料理に含まれるか取得数取得.
     *  @return 料理の含まれる数
	 */
	//-----------------------------------------------------
	public int GetFavCurrentDishCount()
	{
		// Counts the main dish's id among this unit's favourite dishes. The result is 0 without a
		// main dish.
		int include_count = 0;

        AppUnitDishMasterData	unit_dish = m_controller.GetMainUnitDishMasterData();
        if (unit_dish != null) {
            int unit_dish_id = unit_dish.GetDishId();
            include_count = GetIncludeFavDishCount(unit_dish_id);
        }
        return include_count;
	}
    /*!
     * リーダ場合の自分が関りのある料理の含まれる回数を取得
     * @retval 料理の含まれる数
     */
    public int GetLeaderFavCurrentDishCount()
    {
        // Same count, using the leader's dish.
        int include_count = 0;

        AppUnitDishMasterData unit_dish = GetLeaderUnitDishMaster();
        if (unit_dish != null) {
            int unit_dish_id = unit_dish.GetDishId();
            include_count = GetIncludeFavDishCount(unit_dish_id);
        }
        return include_count;
    }
    //-----------------------------------------------------
	/*! 
	 * 現在の料理を利用しているフードが好きなフードに含まれるか取得数取得.
     * @return Foodの含まれる数
	 */
	//-----------------------------------------------------
	public int GetFavCurrentFoodCount()
	{
		// Adds up the favourite-food counts over every food from GetFoods, which includes the
		// theme foods. For example, foods [7, 8] with favourites [7, 7] give 2.
		int include_count = 0;

        aeList<int> food_list = GetFoods();
		if(food_list != null){
			for( int i=0; i<food_list.GetCount(); i++ ){
				include_count += GetIncludeFavFoodCount( food_list[i] );
			}
		}
        return include_count;
	}
	/// <summary>
	/// リーダ場合の自分の料理が含まれるFoodの好き回数
	/// </summary>
	public int GetLeaderFavCurrentFoodCount()
	{
		// Same sum, over the theme foods and the leader dish's foods.
		int include_count = 0;
		aeList<int> food_list = GetLeaderFoods();
		if(food_list != null){
			for( int i=0; i<food_list.GetCount(); i++ ){
				include_count += GetIncludeFavFoodCount( food_list[i] );
			}
		}
        return include_count;
	}
    //-----------------------------------------------------
    /*! 
	 * 指定したユニットデータIDがユニットの仲間ユニットに含まれているか確認
     * @param	unit_id  ユニットID.
     * @retval	true 含んでいる.
     * 
     */
    //-----------------------------------------------------
    public bool IsIncludeUnitInFellow(int unit_id)
    {
        bool result = false;

        // The controller answers. The result is false before Create has stored one.
        if (m_controller != null) {
            result = m_controller.IsIncludeUnitInFellow(unit_id);
        }
        return result;
    }
    //-----------------------------------------------------
    /*! 
	 * 指定したアクターデータIDがユニットの仲間ユニットに含まれているか確認
     * @param	actor_id  アクターID.
     * @retval	true 含んでいる.
     * 
     */
    //-----------------------------------------------------
    public bool IsIncludeActorInFellow(int actor_id)
    {
        bool result = false;

        // Actor-id version, also answered by the controller.
        if (m_controller != null) {
            result = m_controller.IsIncludeActorInFellow(actor_id);
        }
        return result;
    }
    //-----------------------------------------------------
    /*! 
	 * 指定したユニットデータがユニットのライバルユニットに含まれているか確認
     * @param	unit_id  ユニットデータ.
     * @return	true 含んでいる.
     */
    //-----------------------------------------------------
    public bool IsIncludeUnitInRival(int unit_id)
    {
        bool result = false;

        // False when no controller is set.
        if (m_controller != null) {
            result = m_controller.IsIncludeUnitInRival(unit_id);
        }
        return result;
    }
    //-----------------------------------------------------
    /*! 
	 * 指定したアクターデータIDがユニットのライバルユニットに含まれているか確認
     * @param	actor_id  ユニットデータ.
     * @return	true 含んでいる.
     */
    //-----------------------------------------------------
    public bool IsIncludeActorInRival(int actor_id)
    {
        bool result = false;

        if (m_controller != null) {
            // Actor-id rival check, forwarded to the controller.
            result = m_controller.IsIncludeActorInRival(actor_id);
        }
        return result;
    }
    //-----------------------------------------------------
    /*! 
	 * ユニットが作る料理と料理の情報を取得
     * @param   cooktheme_id  クッキングテーマID.
     * @return	unit_dish_value ユニットの料理データが入ったクラス。
     */
    //-----------------------------------------------------
    public AppUnitDishMasterData GetUnitDishMasterData(int cooktheme_id = -1)
    {
        // A negative id is replaced with the current wave's cook theme id. Any id of 0 or more is
        // used as given.
        if (cooktheme_id < 0)
        {
            cooktheme_id = AppBattleData.GetCurrentWaveMasterData().GetCookthemeId();
        }

        // The lookup key is this unit's id together with the cook theme id.
        return AppBattleData.GetUnitDishMasterData(GetUnitID(), cooktheme_id);
    }
    /// <summary>
    /// ユニットが作る料理情報取得
    /// </summary>
    /// <param name="cooktheme_id"></param>
    /// <returns></returns>
    public AppDishMasterData GetDishMasterData(int cooktheme_id = -1)
    {
        // Uses the unit dish for the current wave's cook theme. Returns the dish master for it, or
        // null when the unit has no dish there.
        AppUnitDishMasterData unit_dish_value = GetUnitDishMasterData(-1);
        if (unit_dish_value != null)
        {
            return AppBattleData.GetDishMasterData(unit_dish_value.GetDishId());
        }
        return null;
    }
    //----------------------------------------------------------------
    /*!
    * @brief  コンディションスキルスタートイベント通知.
    * @param  behavior  スキル.
    * @return なし
    */
    //----------------------------------------------------------------
	public void OnStartConditionSkill(AppSkillBehaviorBase behavior)
	{
        if (m_condition != null && behavior != null) {
            //自分自身に作用するのか相手に作用するのか(フィーバー発動スキルを＋のスキル数のにカウントするためと、-のスキル数を相手にカウントするため.)
            AppBattleUnitCondition.eCondition check = behavior.IsAffectTargetOwn() ? AppBattleUnitCondition.eCondition.SpecialConditionUp : AppBattleUnitCondition.eCondition.SpecialConditionDown;
			m_condition.SetSpecialCondition( behavior, check );
		}
	}
    //----------------------------------------------------------------
    /*!
     * @brief  コンディションスキルエンドイベント通知.
     * @param  behavior  スキル.
     * @return なし
     */
    //----------------------------------------------------------------
	public void OnEndConditionSkill(AppSkillBehaviorBase behavior)
	{
        if (m_condition != null) {
			// The behavior is passed to the condition object even when it is null.
			m_condition.ResetSpecialCondition( behavior );
		}
	}
    /*!
    * @brief  マーカーチェック通知.
    * @param  point  一致したポイント情報.
    * @return なし
    */
    //----------------------------------------------------------------
 	public void OnPassedMarker( AppBattleRackPoint point )
	{
		// The condition object is notified first, then the skill manager. The manager receives no
		// point argument.
		if( m_condition != null ){
			m_condition.OnPassedMarker( point ); 
		}
		if( m_skill_manager != null ){
			m_skill_manager.OnPassedMarker(); 
		}
	}
    //----------------------------------------------------------------
    /*!
    * @brief  工程終了通知.
    * @return なし
    */
    //----------------------------------------------------------------
    public void OnProcessEnd()
    {
        if (m_condition != null) {
            // Clears the special conditions that last only until the end of a process.
            m_condition.ResetSpecialConditionAtProcessEnd();
        }
    }
    //----------------------------------------------------------------
    /*!
    * @brief  工程最終クリア.
    * @return なし
    */
    //----------------------------------------------------------------
    public void OnLastProcessClear()
    {
        if (m_condition != null) {
            // Notifies the condition object first. The skill manager then clears its
            // affect-duration flags.
            m_condition.OnLastProcessClear();
        }
        if (m_skill_manager != null) {
            m_skill_manager.ClearAffectDurationFlag();
        }
    }
    //----------------------------------------------------------------
    /*!
    * @brief  INTERVALエリア通知
    * @return なし
    */
    //----------------------------------------------------------------
    public void OnBeginWaveResult()
	{
		if( m_condition != null ){
			// The condition object is notified at the start of the wave result.
			m_condition.OnBeginWaveResult(); 
		}
	}	
    //----------------------------------------------------------------
    /*!
    * @brief  調理完了.
    * @return なし
    */
    //----------------------------------------------------------------
    public void OnLastProcessEnd()
    {
        if (m_condition != null) {
            // Forwarded to the condition object when cooking finishes.
            m_condition.OnLastProcessEnd();
        }
    }
}
