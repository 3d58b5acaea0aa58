/*
 * Shows a popup for one selected ability, with its icon and a rarity-prefixed name, plus detail,
 * favorite, sell and close buttons. Each frame it drains requests queued in AppRequestInfo under
 * REQUEST_NAME. InitFirst runs once: it stores the caller's callbacks and builds the button group
 * that routes presses to OnSelectButton. Initialize takes the ability to show, sets the favorite
 * and sell button states, fills the label and icon, and makes the window visible. OnSelectButton
 * plays the pressed button's sound, hands control back through one of the stored delegates, and
 * then passes BackMenu to SetRno.
 */
using UnityEngine;
using System;

public class AppWindowAbilityListSelected : AppMonoBehaviourBaseMenuExtend {

	/// <summary>
	/// NextMenu calls this with an eButtonID value boxed as object.
	/// </summary>
	public delegate void OnNextSequence( object obj=null );

	/// <summary>
	/// Supplied by the caller as the InitFirst request data; gpPri is the priority of the button
	/// group that InitFirst creates.
	/// </summary>
	public struct sSettingInfo {
		public int													gpPri;
		public AppMonoBehaviourBaseMenuBaseExtend.OnStandby			standbyPrg;
		public AppMonoBehaviourBaseMenuBaseExtend.OnInitialized		initializedPrg;
		public AppMonoBehaviourBaseMenuBaseExtend.OnSelectBackEnd	backEndPrg;
		public AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd		endPrg;
		public AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd		favoritePrg;
		public OnNextSequence										nextSeqPrg;

		//! セット.
		public void Set( sSettingInfo info )
		{
			this.gpPri=info.gpPri;
			this.standbyPrg=info.standbyPrg;
			this.initializedPrg=info.initializedPrg;
			this.backEndPrg=info.backEndPrg;
			this.endPrg=info.endPrg;
			this.favoritePrg = info.favoritePrg;
			this.nextSeqPrg = info.nextSeqPrg;
		}
	}
	private sSettingInfo m_setting_info;

	/// <summary>
	/// Sent as the Initialize request data; atlas is passed on to the icon as its icon object.
	/// </summary>
	public struct sAbilityInfo {
		public AppAbilityUserData ability;
		public GameObject atlas;

		public void Set( sAbilityInfo info )
		{
			this.ability=info.ability;
			this.atlas = info.atlas;
		}
	}

	/// <summary>
	/// Set on each Initialize from the ability's favorite flag.
	/// </summary>
	private bool	m_favorite;
	private sAbilityInfo m_ability_info;
	public AppWindowAbilityListSelected() : base() {
		this.m_favorite = false;
	}
	
	[SerializeField] private GameObject COMMON_WINDOW_OBJ;
	[SerializeField] private GameObject ABILITY_DETAIL_BTN_OBJ;
	[SerializeField] private GameObject CHARACTER_SET_BTN_OBJ;
	[SerializeField] private GameObject ADD_FAVORITE_BTN_OBJ;
	[SerializeField] private GameObject SELL_BTN_OBJ;
	[SerializeField] private GameObject CLOSE_BTN_OBJ;
	[SerializeField] private GameObject ABILITY_ICON_OBJ;
	[SerializeField] private GameObject ABILITY_INFO_OBJ;
	[SerializeField] private GameObject FILTER_OBJ;

	//! UnityStandard関数.
	private void Start()
    {
		
	}

	//! UnityStandard関数.
	private void Update()
    {
		// Polling every frame is what lets queued InitFirst and Initialize requests take effect.
		this.UpdateRequest();
	}
	public override void OnDestroy()
	{
		base.OnDestroy();
	}

	public void Release() {
		this.SetButtonActive(false);
	}

	public void SetButtonActive( bool active ) {
		this.COMMON_WINDOW_OBJ.SetActive( active );
		this.ABILITY_DETAIL_BTN_OBJ.SetActive( active );
		// The character set button stays hidden whatever value is passed.
		this.CHARACTER_SET_BTN_OBJ.SetActive( false );
		this.ADD_FAVORITE_BTN_OBJ.SetActive( active );
		this.SELL_BTN_OBJ.SetActive( active );
		this.CLOSE_BTN_OBJ.SetActive( active );
		this.ABILITY_ICON_OBJ.SetActive( active );
		this.FILTER_OBJ.SetActive(active);
	}

	// Ability List Request.
	public const string	REQUEST_NAME="AppWindowAbilityListSelected";
	public enum eRequestID
	{
		InitFirst	= 0,		//! 初回の初期化.
		Initialize,				//! 初期化.
		BackMenu,				//! Menuに戻る.
	}
	private void UpdateRequest()
	{
		AppRequestInfoFactory.stRequestInfo info = new AppRequestInfoFactory.stRequestInfo();
		// The loop drains every pending request in a single frame.
		while(AppRequestInfo.Instance().Get(REQUEST_NAME, ref info )) {
			AppWindowAbilityListSelected.eRequestID req_id=(AppWindowAbilityListSelected.eRequestID)info.detail.req_id;
			
			switch(req_id) {
			case AppWindowAbilityListSelected.eRequestID.InitFirst:		//! 初回の初期化.
				// A repeated InitFirst after initialization is skipped, so callbacks and the
				// button group are not set up twice.
				if(this.m_isInitialized==true) { continue; }
				this.InitFirst( info.detail.data );
				break;

			case AppWindowAbilityListSelected.eRequestID.Initialize:		//! 初期化.
				this.Initialize( info.detail.data );
				break;
			
			case AppWindowAbilityListSelected.eRequestID.BackMenu:		//! Menuに戻る.
				break;
			}
		}
	}

	/**
     * @brief 初期化.
     */
	public override void InitFirst( System.Object data )
	{
		this.SetButtonActive(false);
		// The data must be an sSettingInfo, otherwise the unboxing cast throws.
		this.m_setting_info.Set( (sSettingInfo)data );
		if(false==this.InitButtonEvent()) {
			throw new System.ApplicationException();
		}
		this.m_isInitialized=true;

		this.SetMenuStatusID( AppMonoBehaviourBaseMenuBaseExtend.eMenuStatusID.Standby );
	}
	public override void Initialize( System.Object data, cCallbackInfo callback=null )
	{
		//! データ取得.
		this.m_ability_info=( sAbilityInfo )data;

		// アクティブ化
		this.SetMenuStatusID( AppMonoBehaviourBaseMenuBaseExtend.eMenuStatusID.Active );

		// お気に入りチェック
		m_favorite = m_ability_info.ability.IsFavorite();
		
		// お気に入りボタンの表示変更
		if(m_favorite)
		{
			var spr = this.ADD_FAVORITE_BTN_OBJ.GetComponent<aeNGUISpriteExtend>();
			// Any early return here skips SetButtonActive(true) at the end, so the window stays
			// hidden.
			if(null == spr){ return; }
			spr.spriteName = "ubt_suul";

			var sprSell = this.SELL_BTN_OBJ.GetComponent<aeNGUISpriteExtend>();
			if(null == sprSell){ return; }
			sprSell.color = new Color(0.5f,0.5f,0.5f,0.5f);
			var boxCollider = this.SELL_BTN_OBJ.GetComponent<BoxCollider>();
			if(null == boxCollider){ return; }
			boxCollider.enabled = false;
		}
		else
		{
			var spr = this.ADD_FAVORITE_BTN_OBJ.GetComponent<aeNGUISpriteExtend>();
			if(null == spr){ return; }
			spr.spriteName = "ubt_sulo";

			var sprSell = this.SELL_BTN_OBJ.GetComponent<aeNGUISpriteExtend>();
			if(null == sprSell){ return; }
			sprSell.color = new Color(1f,1f,1f,1f);
			var boxCollider = this.SELL_BTN_OBJ.GetComponent<BoxCollider>();
			if(null == boxCollider){ return; }
			boxCollider.enabled = true;
		}
		
		if (this.m_ability_info.ability == null) { return; }
		AppAbilityMasterData masterData = this.m_ability_info.ability.GetMasterData();
		if (masterData == null) { return; }
		AppDataConst.eRarity rareName = (AppDataConst.eRarity)masterData.GetRarity();
		// The label reads the rarity enum member name, a space, then the master data name.
		string abilityName = string.Format("{0} {1}", rareName.ToString(), masterData.GetName());

		aeNGUILabelExtend abilityInfo = this.ABILITY_INFO_OBJ.GetComponent<aeNGUILabelExtend>();
		if (abilityInfo == null) { return; }
		abilityInfo.text = abilityName;
		
		AppMenuAbilityIcon icon = this.ABILITY_ICON_OBJ.GetComponent<AppMenuAbilityIcon>();
		if (icon == null) { return; }

		var info = new AppMenuAbilityIcon.sSettingInfo();
		info.abilityData = this.m_ability_info.ability;
		info.iconObj = this.m_ability_info.atlas;
		icon.InitItem( info );
		
		this.HideBackButton();
		// The window is shown last, only after the label and icon have been filled.
		this.SetButtonActive( true );
	}
	
	/**
     * @brief コールバック登録.
     */
	public enum eButtonID {
		AbilityDetail,			// 不思議生物詳細情報ボタン.
		CharacterSet,			// キャラクタ編成ボタン.
		AddFavorite,			// お気に入り登録.
		Sell,					// 売却ボタン.
		Close,					// 閉じるボタン.
	}
	private const float BUTTON_ROW_SIZE = 130f;
	private bool InitButtonEvent() 
	{
		int gpid = m_setting_info.gpPri;

		float offset = BUTTON_ROW_SIZE;
		
		// An existing group with the same priority is removed first, so buttons are not registered
		// twice under one priority.
		if( AppButtonEventManager.Instance().IsRegistGroupPri( gpid ) ) {
			AppButtonEventManager.Instance().DeleteGroup( gpid );
		}
		// Every button registered in this group reports its presses to OnSelectButton.
		AppButtonEventManager.Instance().CreateGroup( gpid,
		                                              new AppButtonEvent.OnSelect(this.OnSelectButton),null,0.6f );
		
		// 不思議生物詳細情報ボタン.
		if(ABILITY_DETAIL_BTN_OBJ!=null) {
			Vector3 offsetPos = ABILITY_DETAIL_BTN_OBJ.transform.position;
			offsetPos.Set(0.0f, offset, 0.0f);
			offset -= BUTTON_ROW_SIZE;
			// The eButtonID value is the button's number within the group.
			AppButtonEventManager.Instance().RegistButton( gpid,(int)AppWindowAbilityListSelected.eButtonID.AbilityDetail,ABILITY_DETAIL_BTN_OBJ );
		}
		
		// The icon stays hidden until Initialize shows it through SetButtonActive(true).
		ABILITY_ICON_OBJ.SetActive(false);
		
		if(this.ADD_FAVORITE_BTN_OBJ!=null) {
			Vector3 offsetPos = this.ADD_FAVORITE_BTN_OBJ.transform.position;
			offsetPos.Set(0.0f, offset, 0.0f);
			offset -= BUTTON_ROW_SIZE;
			AppButtonEventManager.Instance().RegistButton( gpid,(int)AppWindowAbilityListSelected.eButtonID.AddFavorite,ADD_FAVORITE_BTN_OBJ );
		}

		if (this.SELL_BTN_OBJ != null)
		{
			Vector3 offsetPos = this.SELL_BTN_OBJ.transform.position;
			offsetPos.Set(0.0f, offset, 0.0f);
			offset -= BUTTON_ROW_SIZE;
			AppButtonEventManager.Instance().RegistButton(gpid, (int)AppWindowAbilityListSelected.eButtonID.Sell, SELL_BTN_OBJ);
		}

		if (this.CLOSE_BTN_OBJ != null)
		{
			this.CLOSE_BTN_OBJ.transform.position.Set(0.0f, offset, 0.0f);
			offset -= BUTTON_ROW_SIZE;
			AppButtonEventManager.Instance().RegistButton(gpid, (int)AppWindowAbilityListSelected.eButtonID.Close, CLOSE_BTN_OBJ);
		}

		return true;
	}
	private void ShowBackButton()
	{
	}
	private void HideBackButton()
	{
	}

	/**
     * @brief ボタンクリック時のSE再生.
     */
	private void PlaySound( GameObject obj )
	{
		aeUIPlaySoundComponent snd = obj.GetComponent<aeUIPlaySoundComponent>();
		if(snd==null) { return; }
		snd.Play();
	}

	/**
     * @brief ボタンコールバック.
     */
	private void OnSelectButton( GameObject button )
	{
		// Buttons are matched by object identity; the character set button has no branch, so a
		// press on it does nothing here.
		if(ABILITY_DETAIL_BTN_OBJ.Equals( button )){
			PlaySound( this.ABILITY_DETAIL_BTN_OBJ );
			this.SetButtonActive( false );
			this.NextMenu( (int)eButtonID.AbilityDetail );
		}else if(ADD_FAVORITE_BTN_OBJ.Equals( button )){
			// Add Favorite
			PlaySound( ADD_FAVORITE_BTN_OBJ );
			this.ShowBackButton();
			this.SetButtonActive( false );
			this.EndMenuFavorite();
		} else if(SELL_BTN_OBJ.Equals(button)) {
			// Sell IconObject
			var SellButton = SELL_BTN_OBJ.GetComponent<aeButtonComponent>();
			// While the sell button component reports itself disabled, a press is dropped with no
			// sound and no callback.
			if (null != SellButton && false == SellButton.isEnabled){ return; }

			PlaySound( SELL_BTN_OBJ );
			// Unlike the other branches, selling leaves the window visible while nextSeqPrg runs.
			this.NextMenu( (int)eButtonID.Sell );
		} else if(CLOSE_BTN_OBJ.Equals(button)) {
			//! Close.
			PlaySound( CLOSE_BTN_OBJ );
			this.ShowBackButton();
			this.SetButtonActive( false );
			this.EndMenu();
		}
	}

	private void NextMenu( int sceneId )
	{
		if( m_setting_info.nextSeqPrg != null ) {
			m_setting_info.nextSeqPrg( sceneId );
		}
		// The callback runs first and BackMenu is handed to SetRno afterwards; EndMenu and
		// EndMenuFavorite follow the same order.
		this.SetRno( (int)eRequestID.BackMenu );
	}
	private void EndMenu()
	{
		if(m_setting_info.endPrg!=null) {
			// The close callback always receives null.
			m_setting_info.endPrg(null);
		}
		this.SetRno( (int)eRequestID.BackMenu );
	}

	private void EndMenuFavorite()
	{
		if(m_setting_info.favoritePrg != null) {
			// The favorite callback also receives null.
			m_setting_info.favoritePrg(null);
		}
		this.SetRno( (int)eRequestID.BackMenu );
	}

	public enum eStatusID{
		Invalid        = 0,
		Standby		    ,
		EndMenu			,		//! 終了.
	}
}
