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
/// アプリピース選択コンポーネント.
/// </summary>
public class AppMenuPvpPieceSelComponent : AppMonoBehaviourBaseMenuExtend
{
// Inner classes, Delegates, Events, Enums --------------
// Public

	public const string REQUEST_NAME = "AppMenuPvePieceSelComponent";

	/// <summary>
	/// メニューID.
	/// </summary>
	public enum eMenuID
	{
		/// <summary>
		/// The value is used as a bit index in m_standbyFlag, so PieceSel sets bit 0 (0x1).
		/// </summary>
		PieceSel = 0,		// ピース選択(ロックあり).

		BattlePieceSel,		// バトルピース選択.

		/// <summary>
		/// Count of child menus; standby completes only when bits 0 to MaxMenu-1 are all set, so a
		/// new menu must be added before this entry.
		/// </summary>
		MaxMenu,
	};

	/// <summary>
	/// ステータス.
	/// </summary>
	public enum eStatus
	{
		Invalid = 0,

		WaitStandby,		// 待機へ遷移待ち.
		Standby,		// 待機.
		WaitInitPieceList,	// メニュー初期化へ遷移待ち.
		/// <summary>
		/// Set while the battle piece menu initializes; OnInitializedMenu then moves to
		/// ActionBattlePieceSel.
		/// </summary>
		WaitInitBattlePieceSel,
		ActionPieceList,	// アクション[ピースリスト].
		ActionBattlePieceSel,	// アクション[バトルピース選択].
		Hide,			// 非表示.
		EndMenu,		// メニュー終了.
	};

	/// <summary>
	/// コールバック.
	/// </summary>
	public enum eEventCallbackID
	{
		Revers = 0,		// 逆順再生.
		TransPieceSelUpdate,	// ピース更新による遷移.
		ReleaseList,		// リスト開放.
	}

	/// <summary>
	/// リクエストID
	/// </summary>
	public enum eRequestID
	{
		TransBattlePieceSelMenu,
		TransEnemySelMenu,
		ReversBattlePieceSelMenu,
	}

	/// <summary>
	/// 初期化情報.
	/// </summary>
	public struct sSettingInfo
	{
		public AppMenuPvpHomeComponent.eModeID					mode;

		public bool								isPieceListUpdate;			// ピースリスト更新.
		public AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo	callback;						// コールバック情報.
		 
		// 代入.
		public void	Set( sSettingInfo info )
		{
			// The callback object is created on first assignment and then filled by copying, so
			// the callback handed in by the caller is not stored itself.
			if ( callback == null ) { callback = new AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo(); }

			callback.Set( info.callback );

			mode = info.mode;

			isPieceListUpdate = info.isPieceListUpdate;
		}
	}
	
// Public variable --------------------------------------
	
// Properties -------------------------------------------

	
// Private variable -------------------------------------
	
	// UI.
	[SerializeField]
	private GameObject	m_pieceSelMenuRoot;		// アプリメニューピース選択メニュールートオブジェクト(ロックアリ).
	
	[SerializeField]
	private GameObject	m_battlePieceSelMenuRoot;	// アプリメニューバトルピース選択メニュールートオブジェクト.

	private AppMenuPvpPieceListComponent			m_pieceListMenuCom;		// アプリメニューピース選択コンポーネント(ロックアリ).
	private AppMenuPvpBattlePieceSelComponent		m_battlePieceMenuCom;		// アプリメニューバトルピース選択コンポーネント.

// Other
	private int m_standbyFlag;			// 待機フラグ.

// cache
	private sSettingInfo	m_settingInfo;	// 設定情報.

// Public function --------------------------------------

// Protected function ----------------------------------

// Private function --------------------------------------

// AppSceneMonoBehaviourBase override ----------------------------------
	void Start()
	{

	}
    
	void Update()
	{
		UpdateRequest();
	}
	 
	/// <summary>
	/// 解放.
	/// </summary>
	public override void OnDestroy()
	{
		// 継承元の処理を呼ぶ.
		base.OnDestroy();
	}
// Request -------------------------------
	// 解放.
	public void Release()
	{
		// 初期化未済.
		m_isInitialized = false;
		
		// リクエスト番号設定.
		SetRno( (int)eStatus.Invalid );
		
		// メニューステータスIDを非表示.
		SetMenuStatusID( eMenuStatusID.Invalid );
		
		// リスト.
		if( m_pieceListMenuCom != null )
		{
			m_pieceListMenuCom.Release();
			m_pieceListMenuCom = null;
		}
		
		// バトルピース.
		if( m_battlePieceMenuCom != null )
		{
			m_battlePieceMenuCom.Release();
			m_battlePieceMenuCom = null;
		}
	}
// Request -------------------------------
	/// <summary>
	/// リクエスト更新.
	/// </summary>
	private void UpdateRequest()
	{
		AppRequestInfoFactory.stRequestInfo	l_reqInfo = new AppRequestInfoFactory.stRequestInfo();
		// Drains every pending request addressed to REQUEST_NAME in one frame, in queue order.
		while( AppRequestInfo.Instance().Get( REQUEST_NAME , ref l_reqInfo ) == true )
		{
			switch( (eRequestID)l_reqInfo.detail.req_id )
			{
				// リクエスト[遷移(バトルピース選択メニュー)].
				case eRequestID.TransBattlePieceSelMenu:
					// The request data is cast without a check, so a TransBattlePieceSelMenu
					// request must carry a sPieceInfo or the cast throws.
					RequestTransBattlePieceSelMenu( (AppMenuPvpBattlePieceSelComponent.sPieceInfo)l_reqInfo.detail.data );
					break;

				// リクエスト[遷移(エネミー選択メニュー)].
				case eRequestID.TransEnemySelMenu:
					RequestTransEnemySelMenu();
					break;
					
				// リクエスト[逆順遷移(バトルピース選択メニュー)].
				case eRequestID.ReversBattlePieceSelMenu:
					RequestReversBattlePieceSelMenu();
					break;
			}
		}
	}

// Init ----------------------------------
	/// <summary>
	/// 最初の「初期化」.
	/// </summary>
	/// <param name="data"></param>
	public override void InitFirst( object data = null )
	{
		// 2度目以降の呼び出しは無視.
		if( GetMenuStatusID() == eMenuStatusID.Invalid && data != null )
		{
			// Clears both standby bits so that OnStandbyMenu waits for a fresh notice from each
			// child menu.
			m_standbyFlag = 0x0000;
			m_settingInfo.Set( (sSettingInfo)( data ) );	// 情報を反映.
			
			// リクエスト番号設定.
			SetRno( (int)eStatus.WaitStandby );
			
			// メニュー最初の初期化.
			if( InitFirstPieceList() == true && InitFirstBattlePieceSel() == true )	{ return; }
		}
		
		// Reached on a repeat call, on null data, or when either child menu fails to set up.
		aeDebug.Warning( "最初の初期化失敗" );
	}
	
	/// <summary>
	/// ピースリストメニューコンポーネント設定.
	/// </summary>
	private bool	InitFirstPieceList()
	{
		if( m_pieceSelMenuRoot != null )
		{
			// The child component must sit on the same GameObject as the root, or setup fails with
			// a warning.
			m_pieceListMenuCom = m_pieceSelMenuRoot.GetComponent< AppMenuPvpPieceListComponent >();
			if( m_pieceListMenuCom != null )
			{
				AppMenuPvpPieceListComponent.sSettingInfo info = new AppMenuPvpPieceListComponent.sSettingInfo();
				
				// コールバック設定.
				SetSettingInfoCallback( out info.callback );
				
				// 初期化.
				m_pieceListMenuCom.InitFirst( info );
				
				return true;
			}
		}
		
		aeDebug.Warning( "PieceList最初の初期化失敗" );
		return false;
	}
	
	/// <summary>
	/// バトルピース選択メニューコンポーネント設定.
	/// </summary>
	private bool	InitFirstBattlePieceSel()
	{
		if( m_battlePieceSelMenuRoot != null )
		{
			m_battlePieceMenuCom = m_battlePieceSelMenuRoot.GetComponent< AppMenuPvpBattlePieceSelComponent >();
			if( m_battlePieceMenuCom != null )
			{
				AppMenuPvpBattlePieceSelComponent.sSettingInfo info = new AppMenuPvpBattlePieceSelComponent.sSettingInfo();
				
				info.mode = m_settingInfo.mode;

				// コールバック設定.
				SetSettingInfoCallback( out info.callback );
				
				// 初期化.
				m_battlePieceMenuCom.InitFirst( info );
				
				return true;
			}
		}
		
		aeDebug.Warning( "BattlePieceSel最初の初期化失敗" );
		return false;
	}
// Init ----------------------------------
	/// <summary>
	/// 初期化.
	/// </summary>
	/// <param name="data"></param>
	/// <param name="callback"></param>
	public override void Initialize( object data = null, AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo callback = null )
	{
		// Both roots are required because both are toggled below.
		if( m_pieceSelMenuRoot == null || m_battlePieceSelMenuRoot == null )
		{
			aeDebug.Warning( "初期化失敗" );
			return;
		}
		
		if( data != null )
		{
			// Passing null data keeps the previous mode and update flag.
			m_settingInfo.Set( (sSettingInfo)( data ) );	// 情報を反映.
		}
		
		if( callback != null )
		{
			m_settingInfo.callback.Set( callback ); 	// コールバック設定.
		}
		
		m_pieceSelMenuRoot.SetActive( true );
		// The battle piece menu starts hidden and is shown only when a TransBattlePieceSelMenu
		// request arrives.
		m_battlePieceSelMenuRoot.SetActive( false );
		
		// リクエスト番号設定.
		SetRno( (int)eStatus.WaitInitPieceList );
		
		AppMenuPvpPieceListComponent.sSettingInfo info = new AppMenuPvpPieceListComponent.sSettingInfo();
		info.mode				= m_settingInfo.mode;
		info.isPieceListUpdate	= m_settingInfo.isPieceListUpdate;
			
		// コールバック設定.
		SetSettingInfoCallback( out info.callback );
			
		// 初期化.
		m_pieceListMenuCom.Initialize( (object)info );
	}
// Request -------------------------------

	/// <summary>
	/// リクエスト[遷移(バトルピース選択メニュー)].
	/// </summary>
	private void RequestTransBattlePieceSelMenu( AppMenuPvpBattlePieceSelComponent.sPieceInfo pieceInfo )
	{
		if( m_battlePieceMenuCom == null )
		{
			aeDebug.Warning( "バトルピース選択遷移リクエスト失敗" );
			return;
		}

		AppMenuPvpBattlePieceSelComponent.sSettingInfo info = new AppMenuPvpBattlePieceSelComponent.sSettingInfo();
		info.mode = m_settingInfo.mode;
		info.pieceInfo.Set( pieceInfo );
		
		// コールバック設定.
		SetSettingInfoCallback( out info.callback );
		
		// The state changes before Initialize so that the child's onInitialized notice finds
		// WaitInitBattlePieceSel in place.
		SetRno( (int)eStatus.WaitInitBattlePieceSel );

		m_battlePieceSelMenuRoot.SetActive( true );

		m_battlePieceMenuCom.Initialize( info );
	}

	/// <summary>
	/// リクエスト[遷移(エネミー選択メニュー)].
	/// </summary>
	private void RequestTransEnemySelMenu()
	{
		// リクエスト番号設定.
		SetRno( (int)eStatus.Hide );

		// Hands control back to the home component through the request queue and does not call it
		// directly.
		AppRequestInfo.Instance().Add( REQUEST_NAME , "AppMenuPvpHomeComponent" , (int)AppMenuPvpHomeComponent.eRequestID.TransEnemySelMenu , null );
	}

	/// <summary>
	/// 要求[逆順遷移(バトルピース選択メニュー)].
	/// </summary>
	private void RequestReversBattlePieceSelMenu()
	{
		// リクエスト番号設定.
		SetRno( (int)eStatus.ActionBattlePieceSel );

		// Asks the battle piece menu to show itself again, and goes back to its action state.
		AppRequestInfo.Instance().Add( REQUEST_NAME , "AppMenuPvpBattlePieceSelComponent" , (int)AppMenuPvpBattlePieceSelComponent.eRequestID.ReversMenu , null );
	}
// ------------------------------------------
	/// <summary>
	/// 呼び出し元に渡すコールバック情報設定.
	/// </summary>
	/// <param name="callback"></param>
	private bool	SetSettingInfoCallback( out AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo callback )
	{
		callback = new AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo();

		callback.onStandby			= OnStandbyMenu;			// 待機通知.
		callback.onInitialized		= OnInitializedMenu;		// 初期化終了通知.
		callback.onSelBackEnd		= OnSelBackEndMenu;			// 選択メニュー終了通知[戻る].
		callback.onSelEnd			= OnSelEndMenu;				// 選択メニュー終了通知.
		
		return true;
	}
// ------------------------------------------
// Public function ------------------------------
	/// <summary>
	/// デフォルト設定.
	/// </summary>
	public void SetDefault()
	{
		// ピースリストメニュー.
		if( m_pieceSelMenuRoot != null )
		{
			m_pieceSelMenuRoot.SetActive( false );
		}

		// バトルピースメニュー.
		if( m_battlePieceSelMenuRoot != null )
		{
			m_battlePieceSelMenuRoot.SetActive( false );
		}
	}
// ------------------------------------------
	/// <summary>
	/// [戻る]選択.
	/// </summary>
	public override void OnBackMenu()
	{
		// Back input is only routed while a child menu is in its action state; in any other state
		// it is ignored.
		switch( (eStatus)m_rno0 )
		{
			// ピースリスト.
			case eStatus.ActionPieceList:
				m_pieceListMenuCom.OnBackMenu();
				break;
				
			// バトルピース.
			case eStatus.ActionBattlePieceSel:
				m_battlePieceMenuCom.OnBackMenu();
				break;
		}
	}
// ------------------------------------------
	public override void OnEvent( object data = null )
	{
		// data must be a boxed int or an eEventCallbackID; null throws here.
		eEventCallbackID	l_id = (eEventCallbackID)(int)data;
		
		switch( l_id )
		{
			// 逆順再生.
			case	eEventCallbackID.Revers:
				switch( (eStatus)m_rno0 )
				{
					case	eStatus.ActionPieceList:
						m_pieceListMenuCom.OnEvent( AppMenuPvpPieceListComponent.eEventCallbackID.Revers );
						break;
						
					case	eStatus.ActionBattlePieceSel:
						break;
				}
				break;
			// ピース選択遷移(ピースに変更が加わった時.
			case	eEventCallbackID.TransPieceSelUpdate:
				m_pieceListMenuCom.OnEvent( AppMenuPvpPieceListComponent.eEventCallbackID.UpdatePieceList );
				// A change to the piece list also hides the battle piece menu, so the old
				// selection is not shown against new data.
				m_battlePieceMenuCom.OnEvent( AppMenuPvpBattlePieceSelComponent.eEventCallbackID.Hide );
				break;
			// リスト開放.
			case	eEventCallbackID.ReleaseList:
				m_pieceListMenuCom.OnEvent( AppMenuPvpPieceListComponent.eEventCallbackID.ReleaseList );
				m_battlePieceMenuCom.OnEvent( AppMenuPvpBattlePieceSelComponent.eEventCallbackID.Hide );
				break;
		}
	}

// private function ----------------------
	/// <summary>
	/// 待機通知.
	/// </summary>
	private void OnStandbyMenu( object obj = null )
	{
		if( obj == null )				{ return; }
		
		// m_pieceListMenuCom and m_battlePieceMenuCom must be set first; a notice from any other
		// object only triggers the recount below.
		if( m_pieceListMenuCom.Equals( obj ) == true )			{ m_standbyFlag |= ( 1 << (int)eMenuID.PieceSel ); }
		else if( m_battlePieceMenuCom.Equals( obj ) == true )	{ m_standbyFlag |= ( 1 << (int)eMenuID.BattlePieceSel ); }

		int l_num = 0;
		// Counts consecutive set bits from bit 0, so the count reaches MaxMenu only when all are
		// set, for example flag 0x3 with MaxMenu 2.
		for( int i  = 0; i < (int)eMenuID.MaxMenu; i++ )
		{
			if( ( m_standbyFlag & ( 1 << i ) ) == 0x00 ) { break; }
			l_num++;
		}

		// 全ての待機通知の受領待ち.
		if( l_num != (int)eMenuID.MaxMenu ) { return; }

		//	デフォルト設定.
		m_pieceListMenuCom.SetDefault();
		// Both children return to their defaults before this menu reports standby to its own
		// caller.
		m_battlePieceMenuCom.SetDefault();

		SetRno( (int)eStatus.Standby );

		SetMenuStatusID( eMenuStatusID.Standby );

		if( AppUIHelper.IsActiveDelegate( m_settingInfo.callback.onStandby ) == true )
		{
			m_settingInfo.callback.onStandby( this );
		}
	}
	
	/// <summary>
	/// 初期化終了通知.
	/// </summary>
	/// <param name="obj"></param>
	private void OnInitializedMenu( object obj = null )
	{
		// The sender decides the action state; an unknown sender leaves the state unchanged but
		// still forwards the notice.
		if( m_pieceListMenuCom.Equals( obj ) == true )			{ SetRno( (int)eStatus.ActionPieceList ); }
		else if( m_battlePieceMenuCom.Equals( obj ) == true )	{ SetRno( (int)eStatus.ActionBattlePieceSel ); }
		
		if( AppUIHelper.IsActiveDelegate( m_settingInfo.callback.onInitialized ) == true )
		{
			m_settingInfo.callback.onInitialized( this );
		}
	}

	/// <summary>
	/// 選択メニュー終了通知[戻る].
	/// </summary>
	private void OnSelBackEndMenu( object obj )
	{
		switch( (eStatus)m_rno0 )
		{
			case eStatus.ActionPieceList:	// 終わっていい.
				// The menu only leaves the screen when the caller has a handler; with no handler
				// the state stays ActionPieceList.
				if( AppUIHelper.IsActiveDelegate( m_settingInfo.callback.onSelBackEnd ) == true )
				{
					SetRno( (int)eStatus.Hide );
					m_settingInfo.callback.onSelBackEnd( this );
				}
				break;

			case eStatus.ActionBattlePieceSel:	// 要求.
				// Going back from the battle piece menu only returns to the piece list and does
				// not end this menu.
				AppRequestInfo.Instance().Add( REQUEST_NAME , "AppMenuPvpPieceListComponent" , (int)AppMenuPvpPieceListComponent.eRequestID.ReversMenu , null );
				SetRno( (int)eStatus.ActionPieceList );
				break;
		}
	}

	/// <summary>
	/// 選択メニュー終了通知.
	/// </summary>
	/// <param name="obj"></param>
	private void OnSelEndMenu( object obj )
	{
	}
// ----------------------------------
}
