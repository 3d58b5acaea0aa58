/*
 * Drives the change-to-ability menu as a small state machine kept in m_rno0. It is fed by requests
 * queued under REQUEST_NAME and by callbacks from AppMenuChangeToAbilityRootComponent. The room
 * queues InitFirst, which stores the room's callbacks, hooks the global back button, queues
 * InitFirst to the root menu with this component's handlers and enters Standby. When the root
 * reports standby, OnStandbyMenu runs Initialize, which queues the root's Initialize and enters
 * WaitInitialize; the root's initialized callback then moves to ActionBase. Trans-menu callbacks
 * switch between ActionBase and ActionTransMenu, and Release returns everything to Invalid.
 */
using UnityEngine;
using GlobalMenu;

/////////////////////////////////////////////////////////////////////////
// アビリティチェンジメニュー.
namespace AppMenuChangeToAbility
{
	public	class AppMenuChangeToAbilityComponent : AppMonoBehaviourBaseMenuExtend
	{
		/// 外部リクエストID通知.
		public enum	eRequestID
		{
			/// <summary>
			/// These values travel as req_id in requests addressed to REQUEST_NAME, so the numbers
			/// must match what senders pass.
			/// </summary>
			InitFirst		= 0,		// 初回初期化.
			Initialize,					// 初期化.
			BackMenu,					// 戻る.
		};

		/// ステータス.
		private	enum	eStatusID
		{
			Invalid	= 0,			// 無効.
			Standby,				// 待機.
			WaitInitialize,			// 初期化時の待ち.
			ActionBase,				// Baseクラスが反応.
			ActionTransMenu,		// 遷移時反応済み.
			MenuEnd,				// メニュー終了した.
		};

		// 設定情報.
		public	struct	sSettingInfo
		{
			/// <summary>
			/// These are copied from the room's request in InitFirst. standbyPrg runs in
			/// OnStandbyMenu and backEndPrg runs on a global back press.
			/// </summary>
			public OnStandby				standbyPrg;			// 待機処理.
			public	OnSelectBackEnd			backEndPrg;			// 戻るでの終了時処理.
			public	OnSelectEnd				endPrg;				// 終了処理.

			// 情報の格納.
			public void	Set( sSettingInfo info )
			{
				standbyPrg		= info.standbyPrg;
				backEndPrg		= info.backEndPrg;
				endPrg			= info.endPrg;
			}
		};

        // 外部のやりとり用通知.
        public delegate void    OnStandby();			// 待機開始.
        public delegate void    OnSelectBackEnd();		// メニュー終了、戻る処理.
        public delegate void    OnSelectEnd();			// メニュー終了、進む処理.

		/// <summary>
		/// This name is both the key that Update reads requests under and the sender name on
		/// requests queued to the root menu.
		/// </summary>
		public const string REQUEST_NAME = "AppMenuChangeToAbilityComponent";

		//---------------------------------------------------------------
		// 呼出先へ開示するコンポーネント.
		[SerializeField]
		private	GameObject		m_rootPanelObj;		// 親パネルコンポーネント.
		[SerializeField]
		private	Camera			m_cam;				// カメラ.
		// 実行用コンポーネント、SerializeFieldだが外から触らないので.
		[SerializeField]
		private	GameObject		m_rootMenuObj;		// ルートメニューコンポーネント.

		//---------------------------------------------------------------
		// コンポーネントが使用するもの.
		private sSettingInfo						m_settingInfo;				// 設定情報.
		/// <summary>
		/// Set from the object passed to OnStandbyMenu, then released and cleared in Release.
		/// </summary>
		private AppMenuChangeToAbilityRootComponent	m_rootComponent;			// ルートメニュー.

		///////////////////////////////////////////////////////.

		/*!
		 * 開始処理.
		 * @par		なし.
		 * @return	なし.
		 */
		private void	Start()
		{
		}

		// 実行.
		private void	Update ()
		{
			// クライアントから来たリクエスト処理.
			UpdateRequest();

			// Every case here is empty. State changes happen in the request handlers and root
			// callbacks, so Update in effect only drains requests.
			switch( (eStatusID)m_rno0 )
			{
			case eStatusID.Invalid:			break;
			case eStatusID.Standby:			break;
			// 初期化処理.
			case eStatusID.WaitInitialize:	break;
			// 各動作.
			case eStatusID.ActionBase:		break;
			case eStatusID.MenuEnd:			break;
			}
		}
		
		// 破棄.
		public override void	OnDestroy()
		{
			base.OnDestroy();
		}

		// 解放.
		public	void	Release()
		{
			// 初期化フラグ解除.
			m_isInitialized	= false;

			// ステータスを初期状態にしておく.
			SetRno((int)eStatusID.Invalid, 0, 0);
			// Returning to Invalid, together with clearing m_isInitialized above, lets a later
			// InitFirst pass both of its guards.
			SetMenuStatusID(eMenuStatusID.Invalid);

			// メニュールート情報解放.
			if(m_rootComponent != null){
				m_rootComponent.Release();
				m_rootComponent = null;
			}

			// 作成したボタンイベントを削除.
			DeleteButtonEventGroup();

			// グローバルメニューのコールバックを解放.
			AppGlobalMenu.ReleaseBackButtonEvent( new AppGlobalMenu.OnSelBackButton( OnSelGlobalMenuBack ) );
			// In C#, a new delegate over the same method and instance compares equal to the one
			// built in InitFirst.
			return;
		}

		//--------------------------------------------------------------------------------------
		// リクエスト処理.
		//--------------------------------------------------------------------------------------

		/// リクエスト処理.
		private void	UpdateRequest()
		{
			// One struct is reused by ref for every request pulled this frame. The loop runs until
			// Get returns false, so all pending requests are handled in a single Update.
			AppRequestInfoFactory.stRequestInfo info = new AppRequestInfoFactory.stRequestInfo ();
			// リクエストチェック.
			while( AppRequestInfo.Instance().Get( REQUEST_NAME, ref info ) ) {
				// リクエストの解析.
				eRequestID reqId = (eRequestID)( info.detail.req_id );

				// 各呼び出し処理.
				switch( reqId )
				{
				case eRequestID.InitFirst:		InitFirst( info.detail.data );		break;
				case eRequestID.Initialize:		Initialize( info.detail.data );		break;
				// BackMenu requests are taken off the queue and ignored.
				case eRequestID.BackMenu:																	break;
				}
			}
			return;
		}
		
		///////////////////////////////////////////////////////
		// リクエスト.

		/// 起動時最初一回のみ初期化処理.
		public override void	InitFirst(object data = null)
		{
			// すでに初期化済み.
			if(m_isInitialized){
				return;
			}
			// 最初の状態ではない.
			if(m_rno0 != (int)eStatusID.Invalid){
				// Both guards must pass. A menu that is already initialized, or already past
				// Invalid, ignores repeated InitFirst requests.
				return;
			}

			// 作成したボタンイベントを削除.
			DeleteButtonEventGroup();

			// グローバルメニューの戻るボタンイベント登録.
			AppGlobalMenu.Instance().RegistBackButtonEvent( new AppGlobalMenu.OnSelBackButton( OnSelGlobalMenuBack ) );

			// 設定情報解析.
			m_settingInfo.Set( (sSettingInfo)data );

			// 後ろの背景指定.
			AppBGComponent.SetInActiveBg( AppBGComponent.eBgId.CharacterList );
			AppBGComponent.ChangeActiveBg();

			////////////////////////////////

			// ルートメニューの初期化.
			InitFirstRootMenu();

			// メニュー開始.
			SetRno((int)eStatusID.Standby, 0, 0);
			SetMenuStatusID(eMenuStatusID.Standby);
			return;
		}
		
		/// ルートメニューの初期依頼.
		private bool	InitFirstRootMenu()
		{
			if(m_rootPanelObj == null){
				// Without a panel nothing is queued, so the root never reports standby and
				// Initialize is never reached. InitFirst ignores this result and still enters
				// Standby.
				return	false;
			}

			// 設定情報.
			AppMenuChangeToAbilityRootComponent.sSettingInfo settingInfo =
				new AppMenuChangeToAbilityRootComponent.sSettingInfo();
			settingInfo.cam				= m_cam;
			settingInfo.parent			= m_rootPanelObj;
			settingInfo.standbyPrg		= new AppMonoBehaviourBaseMenuBaseExtend.OnStandby( OnStandbyMenu );
			settingInfo.initializedPrg	= new OnInitialized( OnInitializeEnd );
			settingInfo.backEndPrg		= new AppMonoBehaviourBaseMenuBaseExtend.OnSelectBackEnd( OnSelBackEnd );
			settingInfo.transMenuPrg	= new AppMenuChangeToAbilityRootComponent.OnTransMenu( OnTransMenu );
			// Each root callback maps to one handler below. Standby runs Initialize, initialized
			// enters ActionBase, trans-menu enters ActionTransMenu, and both back-end and end
			// return to ActionBase.
			settingInfo.endPrg			= new AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd( OnMenuEnd );

			// リクエストの積み込み.
			AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuChangeToAbilityRootComponent",
				(int)AppMenuChangeToAbilityRootComponent.eRequestID.InitFirst, settingInfo );

			return true;
		}

		/// 初期化.
		public override void	Initialize(object data = null, cCallbackInfo callback = null)
		{
			// 初期化前でなければはじく.
			if(m_rno0 != (int)eStatusID.Standby){
				// Initialize is accepted only in Standby, which InitFirst sets before the root's
				// standby callback arrives. A second call finds WaitInitialize or a later state
				// and is dropped.
				return;
			}

			// 初期化フラグ.
			m_isInitialized	= true;

			// RootMenuへの初期化依頼.
			AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuChangeToAbilityRootComponent",
				(int)AppMenuChangeToAbilityRootComponent.eRequestID.Initialize, null );

			// 通知依頼.
			SetRno((int)eStatusID.WaitInitialize, 0, 0);
			// The menu counts as Active as soon as the request is queued. The room polls
			// m_isInitialized, set above, through IsInitialized to finish its fade-in, so the
			// fade-in ends here rather than when the root finishes.
			SetMenuStatusID(eMenuStatusID.Active);
			return;
		}

		// ボタン削除.
		private void	DeleteButtonEventGroup()
		{
			// 作成したボタンイベントを削除.
			const int GROUP_ID = (int)AppBtnEventGpPri.ePri.ChangeToAbilityBase;
			AppButtonEventManager.Instance().DeleteGroup(GROUP_ID);
			return;
		}

		//--------------------------------------------------------------------------------------
		
	    /*!
		 * 要求情報のセット.
		 * @par		なし.
		 * @return	要求が取れたか.
		 */
		public	bool	SetDefault()
		{
			if(m_rootMenuObj != null){
				AppMenuChangeToAbilityRootComponent menu = m_rootMenuObj.GetComponent<AppMenuChangeToAbilityRootComponent>();
				if(menu != null){
					menu.SetDefault();
				}
			}
			// Returns true whether or not a root menu component was found.
			return	true;
		}

		//--------------------------------------------------------------------------------------
		// メニューからのコールバック処理.
		//--------------------------------------------------------------------------------------

		/*!
		 * 初期化終了時の処理.
		 * @param	obj		汎用引渡し.
		 * @return	なし.
		 */
		public void	OnInitializeEnd(object obj = null)
		{
			SetRno((int)eStatusID.ActionBase, 0, 0);
		}

		/*!
		 * メニュー処理モード指定.
		 * @param	obj		汎用引渡し.
		 * @return	なし.
		 */
		private void	OnStandbyMenu(object obj = null)
		{
			// The root passes itself as obj. An object of another type throws
			// InvalidCastException, while null leaves m_rootComponent null.
			m_rootComponent	= (AppMenuChangeToAbilityRootComponent)obj;

			// 初期化.
			Initialize();

			// 通知依頼.
			if(m_settingInfo.standbyPrg != null){
				// The room's standby callback runs only after Initialize has queued the root's
				// initialization.
				m_settingInfo.standbyPrg();
			}
			return;
		}

		/*!
		 * メニュー終了後の処理.
		 * @par		なし.
		 * @return	なし.
		 */
		private	void	OnSelBackEnd(object obj = null)
		{
			const eStatusID stateId = eStatusID.ActionTransMenu;

			switch( (eStatusID)m_rno0 )
			{
			// Only a menu in ActionTransMenu goes back to ActionBase; in any other state this
			// callback does nothing.
			case stateId:
				// 動作に戻る.
				SetRno((int)eStatusID.ActionBase, 0, 0);
				SetMenuStatusID(eMenuStatusID.Active);
				break;
			}
			return;
		}

		/*!
		 * グローバルメニュー側での戻る選択時.
		 * @par		なし.
		 * @return	なし.
		 */
		private	void		OnSelGlobalMenuBack()
		{
			switch( (eStatusID)m_rno0 )
			{
			// A global back press reaches the room's back handler only in Standby or ActionBase;
			// during WaitInitialize or ActionTransMenu it is ignored.
			case eStatusID.Standby:
			case eStatusID.ActionBase:
				// 通知依頼.
				if(m_settingInfo.backEndPrg != null){
					m_settingInfo.backEndPrg();
				}
				break;
			}
			return;
		}

		/*!
		 * アビリティ選択開始.
		 * @param	obj		汎用引渡し.
		 * @return	なし.
		 */
		private	void	OnTransMenu(object obj = null)
		{
			// Marks that the root has moved into its sub menu. OnSelBackEnd, OnMenuEnd and the
			// global back check all depend on this state.
			SetRno((int)eStatusID.ActionTransMenu, 0, 0);
			return;
		}

		/*!
		 * メニュー終了後の処理.
		 * @par		なし.
		 * @return	なし.
		 */
		private	void	OnMenuEnd(object obj = null)
		{
			const eStatusID stateId = eStatusID.ActionTransMenu;

			switch( (eStatusID)m_rno0 )
			{
			// This makes the same transition as OnSelBackEnd; m_settingInfo.endPrg is not called
			// from this handler.
			case stateId:
				// 動作に戻る.
				SetRno((int)eStatusID.ActionBase, 0, 0);
				SetMenuStatusID(eMenuStatusID.Active);
				break;
			}
			return;
		}
	};
	
};
