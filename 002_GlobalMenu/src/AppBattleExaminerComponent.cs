/*
 * Drives the battle intro overlay that shows the examiner, the cooking theme and the enemy lineup
 * for the current wave. SetupData fills sprites, labels and the icon box position from
 * AppBattleData and the enemy unit controller. The Play methods then start named clips on the
 * shared ae2DAnimatorComponent, which Update advances only until the clip ends. The enemy arrays
 * are indexed by the enemy unit count, so they must hold at least that many entries.
 */
using UnityEngine;
using aeAnimationEngine;

public class AppBattleExaminerComponent : aeMonoBehaviourBase
{
	private const string ANIMATOR_EXAMINER_APPEAR = "ExaminerAppear";	
	private const string ANIMATOR_EXAMINER_IDLING = "ExaminerIdling";	
	private const string ANIMATOR_EXAMINER_DISAPPEAR = "ExaminerDisappear";	

	private const string ANIMATOR_THEME_APPEAR = "ThemeAppear";
	private const string ANIMATOR_THEME_IDLING = "ThemIdling";
	private const string ANIMATOR_THEME_DISAPPEAR = "ThemeDisappear";

	private const string ANIMATOR_ENEMY_APPEAR = "EnemyAppear";
	private const string ANIMATOR_ENEMY_IDLING = "EnemyIdling";
	private const string ANIMATOR_ENEMY_DISAPPEAR = "EnemyDisappear";	
	private const string ANIMATOR_ENEMY_NAME_APPEAR = "EnemyNameAppear";	

	[SerializeField]
	private GameObject EXAMINER_SET = null;
	[SerializeField]
	private GameObject THEME_SET = null;
	[SerializeField]
	private GameObject ENEMY_SET = null;

	[SerializeField]
	private aeNGUISpriteExtend	TITLE_SPRITE			= null;
	
	[SerializeField]
	private aeNGUISpriteExtend	THEME_EXAMINER_SPRITE	= null;
	[SerializeField]
	private aeNGUILabelExtend	EXAMINER_NAME_LABEL		= null;
	[SerializeField]
	private aeNGUISpriteExtend	EXAMINER_SPRITE			= null;

	[SerializeField]
	private aeNGUISpriteExtend	EXAMINER_ZOOM_SPRITE	= null;

	[SerializeField]
	private aeNGUILabelExtend	THEME_LABEL				= null;
	
	[SerializeField]
	private aeNGUISpriteExtend[] ENEMY_SPRITE			= null;
	[SerializeField]
	private aeNGUISpriteExtend[] ENEMY_BG_SPRITE		= null;

	[SerializeField]
	private aeNGUISpriteExtend[] FOODS					= null;
	[SerializeField]
	private GameObject[]		 LIGHTS					= null;

	[SerializeField]
	private GameObject ICON_BOX							= null;
	[SerializeField]
	private float[] ICONBOX_OFS							= null;
	/// <summary>
	/// Cached on first use in SetupData from ICON_BOX.
	/// </summary>
	private Transform ICON_BOX_TRANSFORM				= null;
	
	private ae2DAnimatorComponent m_animator = null;

	/// <summary>
	/// Width and height (z, w of baseClipRegion) of each enemy sprite's parent UIPanel, captured in
	/// Awake; index i matches ENEMY_SPRITE[i].
	/// </summary>
	private Vector2[] m_cliping = null;

	//-----------------------------------------------
	private void Awake()
	{
		m_animator = GetComponent<ae2DAnimatorComponent>();
		m_animator.SetSpeedType( aeSpeedRate.eType.EFFECT );

		m_cliping = new Vector2[ENEMY_SPRITE.Length];
		for( int i = 0; i < ENEMY_SPRITE.Length; ++i )
		{
			// Each enemy sprite's parent must carry a UIPanel, or this lookup fails.
			Vector4 vClip = aeGameObject.GetComponent<UIPanel>(aeGameObject.GetParentObject(ENEMY_SPRITE[i].gameObject)).baseClipRegion;
			m_cliping[i] = new Vector2(vClip.z,vClip.w);
		}
	}

	//-----------------------------------------------
	public override void OnDestroy()
	{
		base.OnDestroy();
		if( m_animator != null )
		{
			m_animator.OnDestroy();
			m_animator = null;
		}
	}

	//-----------------------------------------------
	/**
	 * @brief 表示/非表示切り替え
	 */
	public void SetActiveComponent( bool bActive )
	{
		// Whatever bActive is, all three sets end up hidden, so a caller must show each set
		// explicitly afterwards.
		aeGameObject.SetActive(GetGameObject(), bActive );
		SetActiveExaminerSet(false);
		SetActiveThemeSet(false); 
		SetActiveEnemySet( false );
	}
	
	//-----------------------------------------------
	public void SetActiveExaminerSet( bool bActive ){ aeGameObject.SetActive( EXAMINER_SET, bActive ); }
	public void SetActiveThemeSet( bool bActive ){ aeGameObject.SetActive( THEME_SET, bActive ); }
	public void SetActiveEnemySet( bool bActive )
	{
		// Only the first GetUnitCount() sprite and background pairs are hidden; entries past that
		// count are left as they are.
		if( !bActive )
		{
			AppBattleUnitController pUC = AppBattleObject.GetEnemyUnitController();
			int nUnitCount = pUC.GetUnitCount();
			for( int i = 0; i < nUnitCount; ++i )
			{
				aeGameObject.SetActive(ENEMY_SPRITE[i].gameObject,false);
				aeGameObject.SetActive(ENEMY_BG_SPRITE[i].gameObject,false);
			}
		}
		aeGameObject.SetActive( ENEMY_SET, bActive );
	}


	//-----------------------------------------------
	public void PlayExaminerAppear()
	{
		// Each Play method restarts its clip by name and samples it at time zero, so the first
		// frame is applied before the next Update.
		m_animator.RePlay( ANIMATOR_EXAMINER_APPEAR );
		m_animator.Sampling(0.0f);
	}
	public void PlayExaminerIdling() 
	{
		m_animator.RePlay( ANIMATOR_EXAMINER_IDLING );
		m_animator.Sampling(0.0f);
	}
	public void PlayExaminerDisappear()
	{
		m_animator.RePlay( ANIMATOR_EXAMINER_DISAPPEAR );
		m_animator.Sampling(0.0f);
	}
	
	//-----------------------------------------------
	public void PlayThemeAppear()
	{
		m_animator.RePlay( ANIMATOR_THEME_APPEAR );
		m_animator.Sampling(0.0f);
	}
	public void PlayThemeIdling() 
	{
		m_animator.RePlay( ANIMATOR_THEME_IDLING );
		m_animator.Sampling(0.0f);
	}
	public void PlayThemeDisappear()
	{
		m_animator.RePlay( ANIMATOR_THEME_DISAPPEAR );
		m_animator.Sampling(0.0f);
	}
	
	//-----------------------------------------------
	public void PlayEnemyAppear()
	{
		m_animator.RePlay( ANIMATOR_ENEMY_APPEAR );
		// SetEnemyColor also reactivates the sprites that SetActiveEnemySet(false) hid.
		SetEnemyColor();


		// Writes the panel sizes captured in Awake back into each clip region, so any width or
		// height change left on those panels is reset.
		for( int i = 0; i < ENEMY_SPRITE.Length; ++i )
		{
			UIPanel uiPanel = aeGameObject.GetComponent<UIPanel>(aeGameObject.GetParentObject(ENEMY_SPRITE[i].gameObject));
			Vector4 vClip = uiPanel.baseClipRegion; 
			vClip.z = m_cliping[i].x;
			vClip.w = m_cliping[i].y;
			uiPanel.baseClipRegion = vClip;
		}


	}
	
	//-----------------------------------------------
	public void PlayEnemyDisappear()
	{
		// The clip name carries the 1-based wave number, e.g. wave index 0 plays
		// "EnemyDisappear1".
		m_animator.RePlay( string.Format("{0}{1}",ANIMATOR_ENEMY_DISAPPEAR,AppBattleData.GetWaveIndex()+1));
		SetEnemyColor();
	}

	//-----------------------------------------------
	public void SetupData()
 	{
		AppExaminerMasterData pExaminerMasterData = AppBattleData.GetExaminerMasterDataOfCurrentWave();
		EXAMINER_NAME_LABEL.text = pExaminerMasterData.GetName();
		// All three examiner sprites take their atlas from the current examiner object; only the
		// sprite name differs.
		EXAMINER_SPRITE.atlas = AppBattleObject.GetExaminer().GetCurrentAtlas();
		EXAMINER_SPRITE.spriteName = AppModuleExaminerHelper.GetLargeSpriteName(pExaminerMasterData);

		THEME_EXAMINER_SPRITE.atlas = AppBattleObject.GetExaminer().GetCurrentAtlas();
		THEME_EXAMINER_SPRITE.spriteName = AppModuleExaminerHelper.GetCutInSpriteName(pExaminerMasterData);

		EXAMINER_ZOOM_SPRITE.atlas = AppBattleObject.GetExaminer().GetCurrentAtlas();
		EXAMINER_ZOOM_SPRITE.spriteName = AppModuleExaminerHelper.GetCutInSpriteName(pExaminerMasterData);

		SetThemeLabel(THEME_LABEL);
		SetEnemySprite();
		SetEnemyColor();

		// Wave index 1 gives the sprite name "uco_wn20".
		TITLE_SPRITE.spriteName = string.Format("uco_wn{0}0", AppBattleData.GetWaveIndex()+1 );
	
		// The returned index is treated as 1-based: for 2, ICONBOX_OFS[1] becomes the box's x
		// position. Zero or any value above FOODS.Length leaves the box where it is.
		int nFoodIndex = AppModuleUnitHelper.SetThemeIcon(FOODS,LIGHTS,AppBattleData.GetCookThemeMasterDataOfCurrentWave(),null);
		if(0 < nFoodIndex && nFoodIndex <= FOODS.Length )
		{
			if(ICON_BOX_TRANSFORM == null)
			{
				ICON_BOX_TRANSFORM = ICON_BOX.transform;
			}

			Vector3 vLocalPos = ICON_BOX_TRANSFORM.localPosition;
			// ICONBOX_OFS needs at least as many entries as the largest index accepted here.
			vLocalPos.x = ICONBOX_OFS[nFoodIndex-1];
			ICON_BOX_TRANSFORM.localPosition = vLocalPos;
		}

	}

	// @brief 敵ユニットの画像セット
	private void SetEnemySprite()
	{
		AppBattleUnitController pUC = AppBattleObject.GetEnemyUnitController();
		// The unit count is read again on each pass, and ENEMY_SPRITE must have at least that many
		// slots.
		for( int i = 0; i < pUC.GetUnitCount(); ++i )
		{
			ENEMY_SPRITE[i].atlas = pUC.GetUnit(i).GetAtlas();
			ENEMY_SPRITE[i].spriteName = AppModuleUnitHelper.GetDetailSpriteName( pUC.GetUnit(i).GetUnitUserData().GetMasterData() );
		}
	}
	// @brief 敵ユニットの色セット
	public void SetEnemyColor()
	{
		AppBattleUnitController pUC = AppBattleObject.GetEnemyUnitController();

		int nMainIndex = pUC.GetMainUnitIndex();
		for( int i = 0; i < pUC.GetUnitCount(); ++i )
		{
			// Only the main unit is drawn at full color. Every other unit and its background are
			// dimmed to 20% gray.
			Color vColor = (nMainIndex==i ? Color.white : new Color(0.2f,0.2f,0.2f) );
			ENEMY_SPRITE[i].color = vColor;
			ENEMY_BG_SPRITE[i].color = vColor;
			// Every listed unit's sprite and background are switched on here, so this call also
			// serves to show them again.
			aeGameObject.SetActive(ENEMY_SPRITE[i].gameObject,true);
			aeGameObject.SetActive(ENEMY_BG_SPRITE[i].gameObject,true);
		}
	}

	//-----------------------------------------------
	void Update()
	{
		if( IsPlaying() )
		{
			// The animator is advanced here only, and only while a clip is still running; once
			// IsPlayEnd reports true, the frame stays put.
			m_animator.Execution();
		}
		
	}
	
	//-----------------------------------------------
	/**
	 * @bref 再生中かチェック
	 */
	public bool IsPlaying()
	{
		// Depends on m_animator, which OnDestroy sets to null.
		return !m_animator.IsPlayEnd();
	}
	
	//-----------------------------------------------
	static public void SetThemeLabel(aeNGUILabelExtend label)
	{
		// お題のメッセージをセットする
		label.text = AppBattleData.GetWaveMasterData(AppBattleData.GetWaveIndex()).GetCookthemeMsg();
		// Called after setting the text so the label's size can follow the new message.
		label.SetDimensions();
	}
}
