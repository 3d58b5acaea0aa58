/*
 * Acts as the parent of the maintenance screen. It drives one child root menu through a two-phase
 * start and relays each phase to its own caller through callbacks. InitFirst stores the caller's
 * callbacks and gives the child this class's handlers. When the child reports standby,
 * OnStandbyMenu sets the child's bit, enters Standby and notifies the caller. Initialize must come
 * after that; it sets WaitInitialized and initializes the child, whose report moves the status to
 * ActionRoot. A room chosen by the child makes OnSelEndMenu release everything and change scene.
 * Start and Update are empty, so all progress is driven by these calls.
 */
using System;
using UnityEngine;
using GlobalMenu;

//============================================================================
/** @brief	メンテナンスのコンポーネント
*/
//============================================================================
public class AppMaintenanceComponent : AppMonoBehaviourBaseMenuExtend
{
	//! メニューID
	public enum eMenuID
	{
		RootMenu = 0,

		/// <summary>
		/// Count of child menus; each child below it gets one bit in m_isFirstInit.
		/// </summary>
		MaxMenu
	};

	//! 進捗状況
	public enum eStatus
	{
		Invalid = 0,
		WaitStandby,					//! メニュー待機待ち
		Standby,						//! 待機状態
		WaitInitialized,				//! メニュー初期化待ち
		ActionRoot,						//! メニュー動作中
		MenuEnd,						//! メニュー終了
	};
	
	/// <summary>
	/// Key that UpdateRequest uses to drain queued requests.
	/// </summary>
	public const string REQUEST_NAME = "AppMaintenanceComponent";	//! リクエスト名

	//! 初期化情報
	public struct sSettingInfo
	{
		public AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo	callback;		//! コールバック情報

		// 代入
		public void Set( sSettingInfo info )
		{
			// The callback object is created on first use. Initialize relies on InitFirst having
			// done this, because it calls Set on m_settingInfo.callback directly.
			if( callback == null ){ callback = new AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo(); }
			callback.Set( info.callback );
		}
	}
	
	//ゲームオブジェクト
	[SerializeField] private Camera m_camera = null;			//! カメラコンポーネント
	[SerializeField] private GameObject m_rootMenuObj = null;	//! ルートメニューゲームオブジェクト
	/// <summary>
	/// Hidden by SetDefault when present.
	/// </summary>
	[SerializeField] private GameObject m_rootMenuPanelObj = null;	//! 拡張ゲームオブジェクト

	private sSettingInfo m_settingInfo;				//! メニュー設定情報

	//コンポーネント
	private AppMaintenanceRootComponent m_rootMenuCom = null;	//! ルートメニューコンポーネント

	/// <summary>
	/// Bit set of children that reported standby, indexed by eMenuID.
	/// </summary>
	private int m_isFirstInit;								//! 初回更新フラグ

	//------------------------------------------------------------------------
	/** @brief	起動	
	 *	「Awakeの後」
	 */
	//------------------------------------------------------------------------
	void Start()
	{
	}
	
	//------------------------------------------------------------------------
	/** @brief	更新
	*/
	//------------------------------------------------------------------------
	void Update()
	{
	}

	//破棄(注意：staticでゲームオブジェクトは破棄されない)
	public override void OnDestroy()
	{
		//基底処理
		base.OnDestroy();
	}

	//==================================================================
	//	動作関係
	//==================================================================
	//------------------------------------------------------------------
	//! 開放
	//------------------------------------------------------------------
	public void Release()
	{
		// Returning the menu status to Invalid lets InitFirst run again.
		m_isInitialized = false;
		SetRno( (int)eStatus.Invalid );
		SetMenuStatusID( eMenuStatusID.Invalid );

		//ルートメニュー
		if( m_rootMenuCom != null ){
			m_rootMenuCom.Release();
			m_rootMenuCom = null;
		}
	}

	//------------------------------------------------------------------
	/** @brief	リクエストの更新
	*/
	//------------------------------------------------------------------
	private void UpdateRequest()
	{
		AppRequestInfoFactory.stRequestInfo request;
		request = new AppRequestInfoFactory.stRequestInfo();
		// Reads and discards every request queued under REQUEST_NAME until none remain.
		while( AppRequestInfo.Instance().Get( REQUEST_NAME , ref request ) ){
		}
	}

	//==================================================================
	//	初期化
	//==================================================================
	//------------------------------------------------------------------------
	/** @brief	初回設定
	*/
	//------------------------------------------------------------------------
	public override void InitFirst( object data = null )
	{
		// Only runs from the Invalid menu status, so later calls are ignored until Release.
		if( eMenuStatusID.Invalid != GetMenuStatusID() ){ return; }
		if( m_rootMenuObj == null ){ return; }

		// data must be a boxed sSettingInfo; null, the default, fails the unboxing cast and
		// throws.
		m_settingInfo.Set( (sSettingInfo)data );
		// Clears the standby bits before the child can report.
		m_isFirstInit = 0;
		// Set before the child starts, because the child can report standby while
		// InitFirstRootMenu is running.
		SetRno( (int)eStatus.WaitStandby );
		if( !InitFirstRootMenu() ){
			throw new System.ApplicationException();
		}
		return;
	}

	private bool InitFirstRootMenu()
	{
		// A missing root component throws instead of returning false.
		m_rootMenuCom = m_rootMenuObj.GetComponent<AppMaintenanceRootComponent>();
		if( m_rootMenuCom == null ){
			throw new System.ApplicationException();
		}
		AppMaintenanceRootComponent.sSettingInfo settingInfo;
		settingInfo = new AppMaintenanceRootComponent.sSettingInfo();

		//ルートメニューを除いてインスタンスの初回処理を行う
		SetRootComSettingInfoCallback( ref settingInfo );
		m_rootMenuCom.InitFirst( settingInfo );
		return	true;
	}

	//------------------------------------------------------------------------
	/** @brief	初期設定
	*/
	//------------------------------------------------------------------------
	public override void Initialize(	
			object data = null,
			AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo callback = null
	){
		//コールバックは上書きではなく、最初に設定された分を上書きしない用にする
		if( callback != null ){
			// Merges into the callback created in InitFirst instead of replacing it.
			m_settingInfo.callback.Set( callback );
		}

		//メニュー表示待ちの状態
		SetRno( (int)eStatus.WaitInitialized );

		//ルートメニューを除いてインスタンスの初回処理を行う
		if( !InitializeRootMenu() ){
			throw new System.ApplicationException();
		}
	}

	private bool InitializeRootMenu()
	{
		if( m_rootMenuCom == null ){
			return false;
		}
		AppMaintenanceRootComponent.sSettingInfo settingInfo;
		settingInfo = new AppMaintenanceRootComponent.sSettingInfo();

		//ルートメニューを除いてインスタンスの初期処理を行う
		SetRootComSettingInfoCallback( ref settingInfo );
		// Passes only the callback, since the child's data argument is unused here.
		m_rootMenuCom.Initialize( null, settingInfo.callback );
		return	true;
	}

	//------------------------------------------------------------------
	// デフォールト状態を設定する
	//------------------------------------------------------------------
	public void SetDefault()
	{
		if( m_rootMenuPanelObj != null ){
			// Hides the extra root panel; a null reference is skipped.
			m_rootMenuPanelObj.SetActive( false );
		}
	}


	//各インスタンスに引き渡す情報を設定
	private void SetRootComSettingInfoCallback( ref AppMaintenanceRootComponent.sSettingInfo setting )
	{
		if( setting.callback == null ){
			setting.callback = new AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo();
		}
		setting.callback.onStandby = OnStandbyMenu;
		setting.callback.onInitialized = OnInitializedMenu;
		setting.callback.onSelEnd = OnSelEndMenu;
	}

	//------------------------------------------------------------------
	/** @brief	メニューの終了リクエスト
	*/
	//------------------------------------------------------------------
	private void RequestEndMenu( AppApplicationManager.eRoom room )
	{
		Release();

		// ルーム変更
		AppRoomManager.ChangeScene( room );
	}

	//==================================================================
	// イベント(コールバック)
	//==================================================================
	//メニュー待機完了時のコールバック
	private void OnStandbyMenu( object obj = null )
	{
		// A null sender is ignored.
		if( obj == null ){ return; }

		const int MAX_MENU = (int)eMenuID.MaxMenu;

		//何か終了が通知されるたびにフラグを立て、全部終了したら抜けるようにする。
		if( ( (UnityEngine.Object)m_rootMenuCom ).Equals( obj ) ){ m_isFirstInit |= 1 << ( (int)eMenuID.RootMenu ); }

		int cnt = 0;
		// Counts set bits from bit 0 and stops at the first gap. With MaxMenu = 1, bit 0 set gives
		// cnt 1, which equals MAX_MENU.
		for( int i = 0; i < MAX_MENU; i++ ){
			//通知してくるべきメニューの数が一つでも経ってなかったら抜ける
			if( ( m_isFirstInit & ( 1 << i ) ) == 0 ){ break; }

			//通知数の確認
			cnt++;
		}

		//通知してくるべきメニューの数が満たされているかチェック
		if( cnt != MAX_MENU ){ return; }

		// The caller is told once every child has reported, with this component as the sender.
		SetRno( (int)eStatus.Standby );
		if( m_settingInfo.callback.onStandby != null ){
			m_settingInfo.callback.onStandby( this );
		}
	}

	//メニュー初期化完了コールバック
	private void OnInitializedMenu( object obj = null )
	{
		// Notices outside WaitInitialized are dropped.
		switch( (eStatus)m_rno0 ){
		case eStatus.WaitInitialized:
			break;

		default:
			return;
		}

		SetRno( (int)eStatus.ActionRoot );
		if( m_settingInfo.callback.onInitialized != null ){
			//コールバックに通知
			m_settingInfo.callback.onInitialized( this );
		}
	}

	//選択で画面終了コールバック
	private void OnSelEndMenu( object obj )
	{
		// Room choices are taken only while the root menu is running.
		if( (int)eStatus.ActionRoot != m_rno0 ){ return; }
		if( obj == null ){ return; }

		// obj carries the room as a boxed value; Release runs before the scene change.
		RequestEndMenu( (AppApplicationManager.eRoom)((int)obj) );
	}
};
