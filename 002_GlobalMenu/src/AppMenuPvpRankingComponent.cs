using System;
using UnityEngine;

/*
	public - Public variable
	private - Private variable
	protected - Protected variable

	Plus "m_" beginning variable name when instance variable.
	Plus "s_" beginning variable name when static variable.
	Plus "c_" beginning variable name when constant .
	Plus "l_" beginning variable name when local variable. ( a method's variable )
	Plus "p_" beginning variable name when parameter variable.
	Plus "t_" beginning variable name when temporary variable.
	
	In case of multiword variable name use big character.
	ex) int m_nPlayerCount;
	
	public - Public function
	private - Private function
	protected - Protected function
*/

/// <summary>
/// アプリpvpランキングコンポーネント.
/// </summary>
public class AppMenuPvpRankingComponent : AppMonoBehaviourBaseMenuExtend
{
// Inner classes, Delegates, Events, Enums --------------
// Public

	public const string REQUEST_NAME = "AppMenuPvpRankingComponent";

	/// <summary>
	/// ステータス.
	/// </summary>
	public enum eStatus
	{
		Invalid = 0,

		Standby,			// 待機.
		Action,				// アクション.
		Hide,				// 非表示.
		EndMenu,			// メニュー終了.

	};

	/// <summary>
	/// タブID.
	/// </summary>
	private enum eTabID
	{
		TopRanking = 0,		// 傭兵ランキング.
		FriendRanking,		// 友達ランキング.
	}

	/// <summary>
	/// 初期化情報.
	/// </summary>
	public struct sSettingInfo
	{
		public AppMenuPvpHomeComponent.eModeID					mode;
		public AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo	callback;						// コールバック情報.
		 
		// 代入.
		public void	Set( sSettingInfo info )
		{
			if ( callback == null ) { callback = new AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo(); }
			
			callback.Set( info.callback );

			mode = info.mode;
		}
	}
	
// Public variable --------------------------------------
	
// Properties -------------------------------------------

	
// Private variable -------------------------------------
	
	// UI.
	[SerializeField]
	private GameObject				m_menuPanel;			// メニュー.
	
	[SerializeField]
	private	AppMenuPvpRankingTabGroup m_tabCom;				// タブ.
	
// cache.
	private sSettingInfo	m_settingInfo;					// 設定情報.

// Other
	
// Public function --------------------------------------

// Protected function ----------------------------------

// Private function --------------------------------------

// AppSceneMonoBehaviourBase override ----------------------------------
	/// <summary>
	/// 解放.
	/// </summary>
	public override void OnDestroy()
	{
		// 継承元の処理を呼ぶ.
		base.OnDestroy();
	}

// Request -------------------------------
	/// <summary>
	///  解放.
	/// </summary>
	public void Release()
	{
		// 初期化未済.
		m_isInitialized = false;
		
		// リクエスト番号設定.
		SetRno( (int)eStatus.Invalid );
		
		// メニューステータスIDを非表示.
		SetMenuStatusID( eMenuStatusID.Invalid );
		
		// ボタンイベント削除.
		DeleteButtonEvent();
	}
// Request -------------------------------
	void	Start()
	{

	}
    
	void    Update()
	{
		UpdateRequest();
	}
	 /// <summary>
	/// リクエスト更新.
	/// </summary>
	private void UpdateRequest()
	{
		AppRequestInfoFactory.stRequestInfo	l_reqInfo = new AppRequestInfoFactory.stRequestInfo();
		// Drains and discards the requests queued under REQUEST_NAME, so they do not pile up.
		while( AppRequestInfo.Instance().Get( REQUEST_NAME , ref l_reqInfo ) == true )
		{
		}
	}

// Init ----------------------------------
	/// <summary>
	/// 最初の「初期化」.
	/// </summary>
	public override void InitFirst( object data = null )
	{
		// 2度目以降の呼び出しは無視.
		if( GetMenuStatusID() == eMenuStatusID.Invalid && data != null )
		{
			// Setup needs both the panel and the tab group; if either is missing, the menu stays
			// Invalid and a second InitFirst call is allowed.
			if( m_menuPanel != null && m_tabCom != null )
			{
				m_settingInfo.Set( (sSettingInfo)( data ) );	// 情報を反映.

				// ボタンイベント.
				InitButtonEvent();

				// リクエスト番号設定.
				SetRno( (int)eStatus.Standby );
				
				// This menu reports standby at once, with no child menus to wait for.
				SetMenuStatusID( eMenuStatusID.Standby );
				
				// コールバック.
				if( AppUIHelper.IsActiveDelegate( m_settingInfo.callback.onStandby ) == true )
				{
					m_settingInfo.callback.onStandby( this );
				}
				
				return;
			}
		}
		
		aeDebug.Warning( "最初の初期化失敗" );
	}
// Init ----------------------------------
	/// <summary>
	/// 初期化.
	/// </summary>
	public override void Initialize( object data = null , AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo callback = null )
	{
		if( data != null )
		{
			// The setting info is cast without a check, so data must be a sSettingInfo.
			m_settingInfo.Set( (sSettingInfo)( data ) );	// 情報を反映.
		}
		
		if( callback != null )
		{
			m_settingInfo.callback.Set( callback ); 	// コールバック設定.
		}

		// 選択タブ初期化.
		if( InitTab() ==  false )
		{
			aeDebug.Warning( "初期化失敗" );
			return;
		}

		m_menuPanel.SetActive( true );
		
		SetRno( (int)eStatus.Action );

		SetMenuStatusID( eMenuStatusID.Active );
		
		// 初期化終了通知.
		if( AppUIHelper.IsActiveDelegate( m_settingInfo.callback.onInitialized ) == true )
		{
			m_settingInfo.callback.onInitialized( this );
		}
	}
	
	/// <summary>
	/// ボタンイベント初期化.
	/// </summary>
	private void	InitButtonEvent()
	{
		// ボタンイベント削除.
		if( AppButtonEventManager.Instance().IsRegistGroupPri( (int)AppBtnEventGpPri.ePri.PvpRanking )  == true )
		{
			// The group is removed first so that a repeat call does not register MENU_P_SELECT
			// twice.
			AppButtonEventManager.Instance().DeleteGroup( (int)AppBtnEventGpPri.ePri.PvpRanking );
		}
		// グループ作成.
		AppButtonEventManager.Instance().CreateGroup(
				(int)AppBtnEventGpPri.ePri.PvpRanking,
				OnSelButton,
				null,
				0.6f );

		// The tabs use their own MENU_P_SELECT_SUB group, which is set up after the main group.
		m_tabCom.InitializeButtonEvent();
	}
	
	/// <summary>
	/// ボタンイベント削除.
	/// </summary>
	private void	DeleteButtonEvent()
	{
		// ボタンイベント削除.
		if( AppButtonEventManager.Instance().IsRegistGroupPri( (int)AppBtnEventGpPri.ePri.PvpRanking )  == true )
		{
			AppButtonEventManager.Instance().DeleteGroup( (int)AppBtnEventGpPri.ePri.PvpRanking );
		}

		if( m_tabCom != null )
		{
			m_tabCom.DeleteButtonEvent();
		}
	}
// ---------------------------------------------
	/// <summary>
	/// 選択タブ初期化.
	/// </summary>
	private bool	InitTab()
	{
		if( m_tabCom == null ) { return false; }
		
		AppModuleTabGroup.stSettingInfo	info = new AppModuleTabGroup.stSettingInfo();
		// The ranking always opens on the TopRanking tab.
		info.first_select_index	= (int)eTabID.TopRanking;
		info.call_back_select	= null;
		info.call_back_change	= OnChangeTab;
		info.call_back_error	= null;
		m_tabCom.Initialize( info );
		
		return true;
	}

// ---------------------------------------------
	/// <summary>
	/// 非表示.
	/// </summary>
	void	Hide()
	{
		if( m_menuPanel != null )
		{
			m_menuPanel.SetActive( false );
		}

		// Hide sets the state before onSelBackEnd runs, so a second back press in Action does not
		// fire it again.
		SetRno( (int)eStatus.Hide );
	}
	
// ------------------------------------------
	/// <summary>
	/// デフォルト設定.
	/// </summary>
	public void SetDefault()
	{
		if( m_menuPanel != null )
		{
			m_menuPanel.SetActive( false );
		}
	}
	
// Event ---------------------------------
	/// <summary>
	/// タブ変更.
	/// </summary>
	/// <param name="index"></param>
	void	OnChangeTab( int index )
	{
	}

	/// <summary>
	/// ボタン選択.
	/// </summary>
	/// <param name="button"></param>
	private	void	OnSelButton( GameObject button )
	{
	}
// ------------------------------------------
	/// <summary>
	/// [戻る]選択.
	/// </summary>
	public override void OnBackMenu()
	{
		switch( (eStatus)m_rno0 )
		{
			// アクション.
			case eStatus.Action:
				// Without a panel the back press is dropped and the caller is not told.
				if( m_menuPanel == null ) { return; }
				
				// 非表示.
				Hide();

				if( AppUIHelper.IsActiveDelegate( m_settingInfo.callback.onSelBackEnd ) == true )
				{
					m_settingInfo.callback.onSelBackEnd( this );
				}
				break;
		}
	}
// ----------------------------------
}
