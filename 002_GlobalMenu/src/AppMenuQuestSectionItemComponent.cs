/*
 * Fills one quest-section list entry and keeps its visual state while it is shown.
 * SetQuestSectionData stores the section info, then sets the lock filter, both child views, the
 * state widget, the name and the secret marker, and finally runs the icon, first-time bonus and
 * attribute helpers, which all read the stored info. Execution switches between the full view and
 * the conditions-only view. The star frame sequence is driven by a timer that callers pass to
 * UpdateDiamondAnimation, and it plays only while m_isAnimation is set by InitStarGet through
 * PlayStarAnimation. UpdateLimitTime either recomputes a remaining time from the server clock or
 * counts it down each frame.
 */
using UnityEngine;

/// <summary>
/// クエスト項目.
/// </summary>
public class AppMenuQuestSectionItemComponent : aeMonoBehaviourBase
{
	//=========================================================================
	//publicメンバ変数.
	//=========================================================================
	/// <summary>
	/// 表示切り替え
	/// </summary>
	public enum eViewType
	{
		Default=0,				// 全表示
		Condition = 1,		 	// 達成条件のみ
	}

	[SerializeField]
	public AppMenuQuestSectionItemDefaultViewComponent DEFAULT_VIEW;
	[SerializeField]
	public AppMenuQuestSectionItemConditionViewComponent CONDITION_VIEW;
	[SerializeField]
	public aeNGUILabelExtend SECTION_NAME;
	[SerializeField]
	public aeNGUISpriteExtend ICON_SPRITE;
	[SerializeField]
	public AppMenuQuestListItemStateComponent STATE;
	[SerializeField]
	public aeNGUISpriteExtend BG;
	[SerializeField]
	public GameObject SECRECT_OBJ;
	[SerializeField]
	public GameObject STAR_GET_OBJ;
	[SerializeField]
	public GameObject GET_ICON_OBJ;
	[SerializeField]
	public aeNGUISpriteExtend STAR_SPRITE_COM;
	[SerializeField]
	public aeNGUISpriteExtend LINE_TOP;
	[SerializeField]
	public aeNGUISpriteExtend LINE_BOTTOM;
	[SerializeField]
	public aeNGUISpriteExtend FILTER;
	[SerializeField]
	public aeNGUISpriteExtend ATTRIBUTE_ICON;

	//=========================================================================
	//privateメンバ変数.
	//=========================================================================
	private eViewType m_view_type;
	/// <summary>
	/// Section data held since the last SetQuestSectionData call; InitIcon, InitStarGet,
	/// InitAttributeIcon and the getters read it, so they are meaningful only after that call.
	/// </summary>
	private AppMenuQuestComponent.stSectionInfo m_section_info;
	/// <summary>
	/// Gates the star frame cycle in UpdateDiamondAnimation; set or cleared by PlayStarAnimation
	/// and cleared when Execution switches to Condition.
	/// </summary>
	bool m_isAnimation = false;
	/// <summary>
	/// Remaining limit time, decremented by frame delta time and never left below zero.
	/// </summary>
	float m_limit_time = 0f;


	//=========================================================================
	// publicメンバ関数.
	//=========================================================================
	
    /// <summary>
    /// 削除時コールバック.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();
    }

	/// <summary>
	/// 項目初期化.
	/// </summary>
	/// <param name="info"></param>
	public void SetQuestSectionData(AppMenuQuestComponent.stSectionInfo info)
	{
		// Stored first because the Init helpers called at the end read m_section_info rather than
		// the argument.
		m_section_info = info;

		// ロック中はアニメーション停止
		BoxCollider bObj = BG.gameObject.GetComponent<BoxCollider>();
		UIPlayAnimation aObj = BG.gameObject.GetComponent<UIPlayAnimation>();
		
		// The filter and animation are touched only when BG carries both a BoxCollider and a
		// UIPlayAnimation; otherwise FILTER keeps whatever state it had, which matters when a
		// cached item is reinitialized.
		if(bObj!=null && aObj!=null)
		{
			// Any nonzero lock_type counts as locked, showing the filter and disabling the press
			// animation.
			if(m_section_info.userInfo.lock_type!=0)
			{
				FILTER.gameObject.SetActive(true);
				aObj.enabled=false;
			}
			else
			{
				FILTER.gameObject.SetActive(false);
				aObj.enabled=true;
			}
		}
		
		// Both views are hidden first so that the switch below leaves exactly one active.
		DEFAULT_VIEW.gameObject.SetActive(false);
		CONDITION_VIEW.gameObject.SetActive(false);


		// Both views are filled even though only one is shown, so Execution can later switch views
		// without reinitializing.
		DEFAULT_VIEW.InitItem(info.userInfo);
		CONDITION_VIEW.InitItem(info.userInfo);

		STATE.SetState(info.userInfo);
		SECTION_NAME.text = info.userInfo.quest_section_master.GetName();
		SECTION_NAME.SetDimensions();
		// The secret marker appears only when the secret quest type is exactly 1.
		aeGameObject.SetActive(SECRECT_OBJ,
		                       info.userInfo.quest_section_master.GetSecretQuestType() == 1);

		// The view is always reset to Default here, so the switch takes the Default branch, and a
		// following Execution(Default) returns early.
		m_view_type = eViewType.Default;
		switch (m_view_type)
		{
			case eViewType.Default:
				DEFAULT_VIEW.gameObject.SetActive(true);
				CONDITION_VIEW.gameObject.SetActive(false);
				break;
			
			case eViewType.Condition:
				DEFAULT_VIEW.gameObject.SetActive(false);
				CONDITION_VIEW.gameObject.SetActive(true);
				break;
		}

		// アイコン設定.
		InitIcon();

		// 初回獲得ボーナス
		InitStarGet();

		// 属性アイコン
		InitAttributeIcon();
	}

	/// <summary>
	/// Swaps BG to the "se" sprite of the section's asset atlas; a missing BG, asset, atlas or
	/// sprite leaves BG unchanged.
	/// </summary>
	private void InitBgPanel()
	{
		if (BG == null){
			return;
		}
		if(m_section_info.assetsInfo.data == null){
			return;
		}

		UIAtlas atlas = aeGameObject.GetComponent<UIAtlas>(m_section_info.assetsInfo.data as GameObject);
		if (atlas == null){
			return;  
		}

		if (!AppUIHelper.IsExistAtlasSprite(atlas, "se"))
		{
			return;	
		}

		BG.atlas = atlas;
		BG.spriteName = "se";
	}

	private void InitIcon()
	{
		if (ICON_SPRITE == null){
			return;
		}

		// The icon is shown only when both the quest master and the asset data exist.
		bool flag = true;
		if (m_section_info.userInfo.quest_section_master == null){
			flag = false;
		}

		if(m_section_info.assetsInfo.data == null){
			flag = false;
		}

		ICON_SPRITE.gameObject.SetActive(flag);

		if (!flag){
			return;
		}

		// If the asset has no UIAtlas, the icon stays active with its previous atlas and sprite.
		UIAtlas atlas = aeGameObject.GetComponent<UIAtlas>(m_section_info.assetsInfo.data as GameObject);
		if (atlas == null){
			return;
		}

		ICON_SPRITE.atlas = atlas;

		// The sprite name is the quest number padded to two digits, so 3 gives "03" and 12 gives
		// "12"; if that sprite is missing "01" is used, and if both are missing the sprite name is
		// left unchanged.
		string sprite_name = m_section_info.userInfo.quest_section_master.GetQuestNo().ToString("D2");
		if (AppUIHelper.IsExistAtlasSprite(atlas, sprite_name))
		{
			ICON_SPRITE.spriteName = sprite_name;
		}else if (AppUIHelper.IsExistAtlasSprite(atlas, "01"))
		{
			ICON_SPRITE.spriteName = "01";
		}
	}

	private void InitStarGet()
	{
		if(STAR_GET_OBJ == null)
		{
			return;
		}

		if(GET_ICON_OBJ == null)
		{
			return;
		}

		if (m_section_info.userInfo.quest_section_master == null)
		{
			return;
		}

		// The bonus marker appears only for sections with a positive first-time diamond reward;
		// Clear or Etc progress plays the star animation and hides the get icon, and any other
		// progress shows the static get icon instead.
		if(0 < m_section_info.userInfo.quest_section_master.GetFirsttimeDiam())
		{
			STAR_GET_OBJ.SetActive(true);
			if(m_section_info.userInfo.progress == AppMenuQuestSectionComponent.stQuestSectionUserInfo.eProgress.Clear 
				|| m_section_info.userInfo.progress == AppMenuQuestSectionComponent.stQuestSectionUserInfo.eProgress.Etc)
			{
				PlayStarAnimation(true);
				GET_ICON_OBJ.SetActive(false);
			}else{
				PlayStarAnimation(false);
				GET_ICON_OBJ.SetActive(true);
			}
		}else{
			STAR_GET_OBJ.SetActive(false);
			GET_ICON_OBJ.SetActive(false);
		}
	}

	private void InitAttributeIcon()
	{
		if(ATTRIBUTE_ICON == null)
		{
			return;
		}
		if (m_section_info.userInfo.wave_master == null)
		{
			return;
		}
		if(0 >= m_section_info.userInfo.wave_master.Count)
		{
			return;
		}

		// The attribute comes from the enemy unit of the first wave entry only; the cached unit
		// master is deleted after its sprite name is read, while a null lookup returns before any
		// delete.
		int id = m_section_info.userInfo.wave_master[0].GetEnemyUnitId();
		AppUnitMasterData obj = AppMasterDataCache.Instance().GetUnitMasterData(id);
		if(obj == null)
		{
			return;
		}
		ATTRIBUTE_ICON.spriteName = AppModuleUnitHelper.GetAttrSpriteName(obj);
		AppMasterDataCache.Instance().DeleteUnitMasterData(id);
		return ;
	}

	/// <summary>
	/// 制限時間再計算.
	/// </summary>
	private void RenewLimitTime()
	{
		m_limit_time = 0.0f;
		
		// 現在のサーバー時間取得.
		System.DateTime server_time = AppNetDataContainer.GetInstance().GetPresumedServerTime();
		
		m_limit_time = AppMenuQuestComponent.GetQuestLimitTime( server_time );
	}
	
	/// <summary>
	/// 制限時間更新.
	/// </summary>
	public void UpdateLimitTime( bool isRenew )
	{
		// With isRenew the time is recomputed from the presumed server time; otherwise it counts
		// down by the frame delta and clamps at zero, so 0.5 with a delta of 0.8 becomes 0 and
		// stays there until the next renew.
		if( isRenew == true )
		{
			RenewLimitTime();
		}
		else
		{
			if( 0 < m_limit_time )
			{
				// 時間減算.
				m_limit_time -= aeUnityEngine.aeTime.GetDeltaTime();
				if( 0.0f >= m_limit_time )
				{
					m_limit_time = 0.0f;
				}
			}
		}
	}
	
	/// <summary>
	/// クエスト情報取得.
	/// </summary>
	/// <returns>The quest ch master data.</returns>
	public AppQuestMasterData GetQuestChMasterData()
	{
		// Returns null when the stored section has no quest master.
		return m_section_info.userInfo.quest_section_master;
	}

	/// <summary>
	/// 指定されたビューを表示する。
	/// </summary>
	/// <param name="type">Type.</param>
	private void Show( eViewType type )
	{
		// Unlike Execution, this applies the view even when the type is unchanged, hides the state
		// widget in Condition, and does not clear m_isAnimation.
		m_view_type = type;
		switch (m_view_type)
		{
			case eViewType.Default:
				this.DEFAULT_VIEW.gameObject.SetActive(true);
				CONDITION_VIEW.gameObject.SetActive(false);
				STATE.SetStateActive(true);
				InitStarGet();
				break;
			
			case eViewType.Condition:
				DEFAULT_VIEW.gameObject.SetActive(false);
				CONDITION_VIEW.gameObject.SetActive(true);
				STATE.SetStateActive(false);
				STAR_GET_OBJ.SetActive(false);
				GET_ICON_OBJ.SetActive(false);
				break;
		}
	}

	/// <summary>
	/// Panel容器サイズを返す
	/// </summary>
	/// <returns></returns>
	public Vector2 GetPanelSize()
	{
		// The item size is the BG BoxCollider size with z dropped by the Vector2 conversion; the
		// list interface measures one prefab this way for every row.
		return (Vector2)this.BG.GetComponent<BoxCollider>().size;
	}

	/// <summary>
	/// 要素情報取得
	/// </summary>
	public AppMenuQuestComponent.stSectionInfo GetSectionInfo()
	{
		return m_section_info;
	}

	/// <summary>
	/// View切り替え
	/// </summary>
	/// <param name="type"></param>
	public void Execution(eViewType type)
	{
		// A repeated request for the current view does nothing.
		if(m_view_type==type)
			return;
		m_view_type = type;
		switch (m_view_type)
		{
			case eViewType.Default:
				this.DEFAULT_VIEW.gameObject.SetActive(true);
				CONDITION_VIEW.gameObject.SetActive(false);
				STATE.SetStateActive(true);
				// Returning to Default reruns InitStarGet, which restores the star objects and the
				// animation flag that Condition turned off.
				InitStarGet();
				break;
				
			case eViewType.Condition:
				DEFAULT_VIEW.gameObject.SetActive(false);
				CONDITION_VIEW.gameObject.SetActive(true);
				STATE.SetStateActive(true);
				STAR_GET_OBJ.SetActive(false);
				GET_ICON_OBJ.SetActive(false);
				// Clearing the flag makes UpdateDiamondAnimation hide the star sprite on its next
				// call.
				m_isAnimation = false;
				break;
		}
	
	}

	public void UpdateDiamondAnimation(float timer)
	{
		if(STAR_SPRITE_COM == null)
		{
			return;
		}

		if(m_isAnimation)
		{
			// The timer wraps into a 1.12-second cycle, and only 0.6 to 1.11 shows a frame, with
			// about 0.1 per sprite; for example 2.0 wraps to 0.88 and shows uic_sgte03, while 0.3
			// hides the sprite.
			timer %= 1.12f;
			bool flag = false;
			string sprite_name = "uic_sgte01";

			if(	timer >= 0.6f && timer < 0.71f){
				sprite_name = "uic_sgte01";
				flag = true;
			}else if(timer >= 0.71f && timer < 0.81f){
				sprite_name = "uic_sgte02";
				flag = true;
			}else if(timer >= 0.81f && timer< 0.91f){
				sprite_name = "uic_sgte03";
				flag = true;
			}else if(timer >= 0.91f && timer< 1.01f){
				sprite_name = "uic_sgte04";
				flag = true;
			}else if(timer >= 1.01f && timer< 1.11f){
				sprite_name = "uic_sgte05";
				flag = true;
			}
			
			// The sprite name is assigned even when hidden, in which case it falls back to
			// uic_sgte01.
			STAR_SPRITE_COM.spriteName = sprite_name;
			aeGameObject.SetActive(STAR_SPRITE_COM.gameObject,flag);
		}else{
			aeGameObject.SetActive(STAR_SPRITE_COM.gameObject,false);
		}
	}

	private void PlayStarAnimation(bool state)
	{
		if(STAR_SPRITE_COM == null)
		{
			return;
		}

		if(state){
			m_isAnimation = true;
		}else{
			m_isAnimation = false;
		}
		// Evaluated at time 0, which falls in the hidden part of the cycle, so the star starts
		// invisible until a caller passes a later timer.
		UpdateDiamondAnimation(0f);
	}
}
