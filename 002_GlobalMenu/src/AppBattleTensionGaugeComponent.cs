/*
 * Shows a unit's tension condition in battle. Awake caches the condition sprite's animation,
 * position and atlas, loads a special atlas from the battle resources, and hides the fever button
 * root when one is assigned. ChangeCondition turns a condition change into flags, toggles the
 * gauge and fever button, and replays the up or down animation unless the change is a fever or
 * special one. It then calls SetCondition, which picks the atlas and both sprite names through the
 * lookup helpers. Update advances the cached animation each frame.
 */
using UnityEngine;
using aeNGUI;
using aeAnimationEngine;
using aeUnityEngine;


public class AppBattleTensionGaugeComponent : AppBattleGaugeComponent {

	/***** OBJECT参照宣言 *****/
	[SerializeField] private	GameObject		DOWN_GAUGE;					//ダウンゲージ
	[SerializeField] private	GameObject		UP_GAUGE;					//アップゲージ
	[SerializeField] private	GameObject		GUARD_GAUGE;				//ガードゲージ
	[SerializeField] private	GameObject		EFFECT;						//金色キラキラ

	[SerializeField] private	aeNGUISpriteExtend		CONDITION;						//状態画像
	[SerializeField] private	aeNGUISpriteExtend		CONDITION_CHR;					//状態の吹き出し内ワイプ画像
	[SerializeField] private	GameObject		FEVER_BUTTON_ROOT;				//コンボに応じて出てくるフィーバーボタンのルート
	[SerializeField] private	aeNGUISpriteExtend		FEVER_BUTTON;					//コンボに応じて出てくるフィーバーボタン
	[SerializeField] private	GameObject		FEVER_GAUGE;					//残りフィーバー時間ゲージ
	[SerializeField] private	aeNGUISpriteExtend		EFF_DOWN_GAUGE;				//ダウンゲージのエフェクト
	[SerializeField] private	aeNGUISpriteExtend		EFF_UP_GAUGE;				//アップゲージのエフェクト
	[SerializeField] private	aeNGUISpriteExtend		EFF_GUARD_GAUGE;				//ガードゲージのエフェクト

	private ae2DAnimationComponent					m_animation;
	private Vector3					m_condition_default_pos;

	public float					GAUGE_BASE_VALUE;			//ゲージの基礎値(これに0~1を掛けたものがゲージ値)
	public float					GAUGE_RATE_VALUE;			//ゲージ値(ATK_UPがかかっていたらその%、ダメージが入ったら空にしたときの%とかで入ってる)

	private BoxCollider2D					m_fever_button_collider;			//フィーバーボタンコリジョン
	private UIAtlas					m_default_atlas;				//ゲージ画像用アトラス
	private UIAtlas					m_special_atlas;				//高貴樹クリスタル用アトラス
	private bool					m_bFeverButtonActive;			//フィーバーボタンのアクティベートを記憶

	/// <summary>
	/// Caches the condition sprite's animation, start position and current atlas only when
	/// CONDITION is assigned; otherwise m_animation stays null, and ChangeCondition and Update skip
	/// all animation work.
	/// </summary>
	private void Awake( )
	{
		if( CONDITION != null )
		{
			m_animation = aeGameObject.GetComponent<ae2DAnimationComponent>( CONDITION.gameObject );
			m_animation.SetSpeedType( aeSpeedRate.eType.BATTLE );
			m_condition_default_pos = CONDITION.GetTransform().localPosition;

			m_default_atlas = CONDITION.atlas;
		}

		// Loaded whether or not CONDITION exists; GetAtlasFromCondition returns it for the two
		// special conditions.
		m_special_atlas = AppBattleObject.GetBattleResource().GetResource<UIAtlas>( "NGUI/Battle/Console/GaugeSpecial");


		if( CONDITION_CHR != null )
		{
		}

		//タッチを無効化しているだけなのでSetActive()しているわけじゃない
		m_bFeverButtonActive = true;
		SetActiveFeverButton( false );

		SetActiveFeverGauge( false );

		//ハート
		if( FEVER_BUTTON != null )
		{
			// Cached so SetFeverButtonCollision can toggle touch on the button; if FEVER_BUTTON is
			// unassigned the field stays null and that method does nothing.
			m_fever_button_collider = aeGameObject.GetComponent<BoxCollider2D>(FEVER_BUTTON.gameObject);
		}
	}

	public override void OnDestroy()
	{
		// Only the atlas reference is dropped here; the atlas object itself came from the battle
		// resource.
		base.OnDestroy();

		if(m_special_atlas != null){
			m_special_atlas = null;
		}
	}

	public void SetFeverButtonCollision( bool bEnable )
	{
		if( m_fever_button_collider != null )
		{
			m_fever_button_collider.enabled = bEnable;
		}
	}

	private void SetActiveFeverButton( bool bActive )
	{
		// Skips the call when the stored state already matches, so repeated calls do not toggle
		// the root again.
		if( m_bFeverButtonActive == bActive )
		return;		//多重起動すると||もれ・なくなり対策

		bActive = false;
		//削除済
		if( FEVER_BUTTON_ROOT != null )
		{
			// The stored flag is updated only when the root exists, so with no root, later calls
			// keep comparing against the old value.
			aeGameObject.SetActive( FEVER_BUTTON_ROOT, bActive );
			m_bFeverButtonActive = bActive;
		}
	}

	public void SetActiveFeverGauge( bool bActive )
	{
	}

	private void SetActiveTensionGauge( bool bActive )
	{
		// Checks the current state so that SetActive is called only on an actual change.
		if( aeGameObject.IsActive( GetGameObject() ) != bActive )
		{
			aeGameObject.SetActive( GetGameObject(), bActive );
		}
	}

	public GameObject GetDownGaugeObject() { 
		return DOWN_GAUGE;
	}

	public GameObject GetUpGaugeObject() { 
		return UP_GAUGE;
	}

	public GameObject GetGuardGaugeObject() { 
		return GUARD_GAUGE;
	}

	public aeNGUISpriteExtend GetDownGaugeEffect() { 
		return EFF_DOWN_GAUGE;
	}

	public aeNGUISpriteExtend GetUpGaugeEffect() { 
		return EFF_UP_GAUGE;
	}

	public aeNGUISpriteExtend GetGuardGaugeEffect() { 
		return EFF_GUARD_GAUGE;
	}

	public GameObject GetEffectObject() { 
		return EFFECT;
	}

	/// <summary>
	/// Several conditions share one wipe image. Any condition not listed returns null, which makes
	/// SetCondition leave CONDITION_CHR unchanged.
	/// </summary>
	private string GetConditionImageSpriteName( AppBattleUnitCondition.eCondition condition, string resourceId )
	{
		string ret = null;
		
		switch( condition )
		{
		case AppBattleUnitCondition.eCondition.Confuse:			//混乱
			ret = "uil_t020";
			break;
		case AppBattleUnitCondition.eCondition.Defensive:		//臆病
			ret = "uil_t020";
			break;
		case AppBattleUnitCondition.eCondition.Normal:			//通常
			ret = "uil_t030";
			break;
		case AppBattleUnitCondition.eCondition.Aggressive:		//強気
			ret = "uil_t040";
			break;
		case AppBattleUnitCondition.eCondition.Confidence:		//自信
			ret = "uil_t040";
			break;
		case AppBattleUnitCondition.eCondition.FeverReady:		//フィーバーレディ状態
		 	ret = "uil_t040";
		 	break;
		case AppBattleUnitCondition.eCondition.FeverMode:		//フィーバーモード
		 	ret = "uil_t900";
		 	break;
		case AppBattleUnitCondition.eCondition.SpecialConditionDown:	//必殺ユニットのダウン時状態
		 	ret = "uil_t100";
		 	break;
		case AppBattleUnitCondition.eCondition.SpecialCondition:		//必殺ユニットの通常時状態
		 	ret = "uil_t200";
		 	break;
		}

		return ret;
	}

	/// <summary>
	/// Static, so the condition icon name can be looked up without an instance. For the two special
	/// conditions, the name is built from resourceId; for example, "abc" gives "uim_abc". A null or
	/// empty resourceId, or an unlisted condition, yields null.
	/// </summary>
	public static string GetConditionSpriteName( AppBattleUnitCondition.eCondition condition, string resourceId )
	{
		string ret = null;
		
		switch( condition )
		{
		case AppBattleUnitCondition.eCondition.Confuse:			//混乱
			ret = "uim_t010";
			break;
		case AppBattleUnitCondition.eCondition.Defensive:		//臆病
			ret = "uim_t020";
			break;
		case AppBattleUnitCondition.eCondition.Normal:			//通常
			ret = "uim_t030";
			break;
		case AppBattleUnitCondition.eCondition.Aggressive:		//強気
			ret = "uim_t040";
			break;
		case AppBattleUnitCondition.eCondition.Confidence:		//自信
			ret = "uim_t050";
			break;
		case AppBattleUnitCondition.eCondition.FeverReady:		//フィーバーレディ状態
		 	ret = "uim_t050";
		 	break;
		case AppBattleUnitCondition.eCondition.FeverMode:		//フィーバーモード
		 	ret = "uim_t900";
		 	break;
		case AppBattleUnitCondition.eCondition.SpecialCondition:	//必殺ユニットの状態
		case AppBattleUnitCondition.eCondition.SpecialConditionDown:	//必殺ユニットの状態
		 	if( string.IsNullOrEmpty( resourceId ) == false )
		 	{
		 		ret = "uim_" + resourceId;
		 	}
		 	break;
		}

		return ret;
	}


	/*
	 * UIAtlasを取得
	 */
	private UIAtlas GetAtlasFromCondition( AppBattleUnitCondition.eCondition condition ){
		// Starts from the atlas CONDITION had at Awake, so any non-special condition switches back
		// to it after a special one.
		UIAtlas atlas=m_default_atlas;

		switch( condition )
		{
		case AppBattleUnitCondition.eCondition.SpecialCondition:	//必殺ユニットの状態
			atlas = m_special_atlas;
			break;
		case AppBattleUnitCondition.eCondition.SpecialConditionDown:	//必殺ユニットの状態
			atlas = m_special_atlas;
			break;
		}
		return atlas;
	}


	// 状態画像のセット
	public void SetCondition( AppBattleUnitCondition.eCondition condition, string resourceId )
	{
		// One atlas is chosen for both sprites, so the icon and the wipe image of a special
		// condition both come from the special atlas.
		UIAtlas atlas = GetAtlasFromCondition(condition);

		if( CONDITION != null )
		{
			string sprite_name = GetConditionSpriteName( condition, resourceId );
			// Atlas and sprite name are set together only when a name exists. An unmapped
			// condition therefore keeps its previous image, instead of pairing the new atlas with
			// an old sprite name.
			if( string.IsNullOrEmpty( sprite_name ) == false )
			{
				CONDITION.atlas      = atlas;
				CONDITION.spriteName = sprite_name;
			}
		}
		if( CONDITION_CHR != null )
		{
			string sprite_name = GetConditionImageSpriteName( condition, resourceId );
			if( string.IsNullOrEmpty( sprite_name ) == false )
			{
				CONDITION_CHR.atlas      = atlas;
				CONDITION_CHR.spriteName = sprite_name;
			}
		}
	}


	//状態を遷移させる
	public void ChangeCondition( AppBattleUnitCondition.eCondition condition, AppBattleUnitCondition.eConditionChange change, string resourceId )
	{
		// The switch sets at most one of down, fever, special and feverButton; tensionGaugeActive
		// and feverGaugeActive keep these defaults for every change.
		bool down = false;
		bool fever = false;
		bool special = false;
		bool feverButton = false;
		bool tensionGaugeActive = true;
		bool feverGaugeActive = false;

		switch( change )
		{
		// Down transitions set down and play the down animation; up transitions play the up
		// animation.
		case AppBattleUnitCondition.eConditionChange.DownConfuse:				//から混乱になった
			down = true;
			break;
		case AppBattleUnitCondition.eConditionChange.DownDefensive:				//から臆病になった
			down = true;
			break;
		case AppBattleUnitCondition.eConditionChange.UpDefensive:				//から臆病になった
			break;
		case AppBattleUnitCondition.eConditionChange.DownNormal:				//から通常になった
			down = true;
			break;
		case AppBattleUnitCondition.eConditionChange.UpNormal:					//から通常になった
			break;
		case AppBattleUnitCondition.eConditionChange.DownAggressive:				//から強気になった
			down = true;
			break;
		case AppBattleUnitCondition.eConditionChange.UpAggressive:				//から強気になった
			break;
		case AppBattleUnitCondition.eConditionChange.DownConfidence:				//から自信になった
			down = true;
			break;
		case AppBattleUnitCondition.eConditionChange.UpConfidence:				//から自信になった
			break;
		// The fever button request is true only for this change; every other change passes false.
		case AppBattleUnitCondition.eConditionChange.UpFeverReady:				//からフィーバーレディになった
			feverButton = true;
			break;
		case AppBattleUnitCondition.eConditionChange.BeginFever:				//からフィーバー開始になった
			fever = true;
			break;
		case AppBattleUnitCondition.eConditionChange.EndFever:				//からフィーバー終了になった
			fever = true;
			break;
		case AppBattleUnitCondition.eConditionChange.BeginSpecial:				//から必殺開始になった
			special = true;
			break;
		case AppBattleUnitCondition.eConditionChange.EndSpecial:				//から必殺終了になった
			special = true;
			break;
		}

		SetActiveTensionGauge( tensionGaugeActive );
		SetActiveFeverGauge( feverGaugeActive );
		SetActiveFeverButton( feverButton );

		if( m_animation != null )
		{
			// Fever and special changes skip the animation but still swap the condition images
			// below.
			if( !fever && !special )
			{
				string anim_name = (down==true)? "TensionTypeDown" : "TensionTypeUp";

				if( CONDITION != null )
				{
					// Restoring the position cached in Awake makes each replay start from the same
					// place, rather than from wherever a previous animation left the sprite.
					CONDITION.GetTransform().localPosition = m_condition_default_pos;
				}
				m_animation.Play( anim_name );
			}
		}

		SetCondition( condition, resourceId );
	}


	private void Update() { 
		//再生
		if( m_animation != null )
		{
			// The cached animation is advanced here each frame through AppBattleObject; nothing
			// runs when CONDITION was unassigned at Awake.
			AppBattleObject.ExecuteAnimation( m_animation );
		}
	}
}
