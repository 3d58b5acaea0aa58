/*
 * Runs a limit-break menu as a status machine driven by named requests and callbacks. A queued
 * InitFirst request, whose data must be a boxed sSettingInfo because the unboxing cast throws on
 * null or any other type, registers the global back button, stores the outside callbacks, hides a
 * background and queues InitFirst to the root component with this class's callbacks. The root
 * component answers through OnStandbyMenu, which calls Initialize and so moves the status to
 * WaitInitialize; OnInitializeEnd then moves it to ActionBase. Release resets the status so
 * InitFirst can run again.
 */
using UnityEngine;


namespace AppMenuLimitBreak
{
	public class AppMenuLimitBreakComponent : AppMonoBehaviourBaseMenuExtend
	{
		//----------------------------------------------------------------------
		// 定数.

		public const string REQUEST_NAME = "AppMenuLimitBreakComponent";

		// リクエスト.
		public enum eRequestID : int
		{
			/// <summary>
			/// Values start at 0 so the integer req_id read from each request casts straight to a
			/// member.
			/// </summary>
			InitFirst = 0,
			Initialize,
			BackMenu,
		}
		
		// ステータス.
		private enum eStatusID : int
		{
			Invalid = 0,			// 無効.
			Standby,				// 操作選択待ち.
			WaitInitialize,			// 初期化待ち.
			ActionBase,				// 基底アクション中.
			/// <summary>
			/// Entered by OnTransMenu and left back to ActionBase by OnSelBackEnd or OnMenuEnd.
			/// </summary>
			ActionTransMenu,		// 次へ遷移してアクション中.
			MenuEnd,				// 終了.
		}
		
		//-----------------------------------------------------------

		[SerializeField] GameObject m_rootPanelObj = null;			// メニュールートオブジェクト.
		/// <summary>
		/// The new modifier hides an inherited member of the same name; this camera is handed to
		/// the root component at creation.
		/// </summary>
		[SerializeField] new Camera m_cam = null;					// UIカメラ.
		/// <summary>
		/// Read only by SetDefault, which finds the root component on this object.
		/// </summary>
		[SerializeField] GameObject m_rootMenuObj = null;			// メインメニュー.

		// 設定情報.
		private sSettingInfo m_settingInfo;
		// ルートコンポーネント.
		private AppMenuLimitBreakRootComponent m_rootComponent = null;
		
		// コールバック.
		public delegate void OnStandby();									// 初期化.
		public delegate void OnSelectBackEnd();								// 戻る選択時に外から呼ばれる.
		public delegate void OnSelectEnd();									// 終了外から呼ばれる.
		
		// 設定情報.
		public struct sSettingInfo
		{
			// 外から呼ばれる.
			public OnStandby standbyPrg;
			/// <summary>
			/// Invoked when the global back button is pressed in Standby or ActionBase.
			/// </summary>
			public OnSelectBackEnd backEndPrg;
			public OnSelectEnd endPrg;
			
			/// <summary>
			/// Copies all three delegates; because sSettingInfo is a struct, calling this on the
			/// field updates the stored copy in place.
			/// </summary>
			public void Set( sSettingInfo info )
			{
				standbyPrg = info.standbyPrg;
				backEndPrg = info.backEndPrg;
				endPrg = info.endPrg;
			}
		}

		//-----------------------------------------------------------

		/// <summary>
		/// 開始.
		/// </summary>
		private void Start()
		{
		}

		/// <summary>
		/// 更新.
		/// </summary>
		private void Update()
		{
			// リクエスト.
			this.UpdateRequest();

			// The listed states do no per-frame work; status changes come from requests and
			// callbacks.
			switch( (eStatusID)GetRno(0) )
			{
				case eStatusID.Invalid:		break;
				case eStatusID.Standby:		break;
				case eStatusID.WaitInitialize:		break;
				case eStatusID.ActionBase:	break;
				case eStatusID.MenuEnd:		break;
			}
		}

		/// <summary>
		/// 解放.
		/// </summary>
		public override void OnDestroy()
		{
			base.OnDestroy();
		}

		/// <summary>
		/// 解放.
		/// </summary>
		public void Release()
		{
			// Clearing the flag and returning to Invalid are both needed, since InitFirst rejects
			// a call if either is still set.
			m_isInitialized = false;

			this.SetRno((int)eStatusID.Invalid,0,0);
			this.SetMenuStatusID( eMenuStatusID.Invalid );

			if( m_rootComponent != null )
			{
				m_rootComponent.Release();
				m_rootComponent = null;
			}
			
			// Removes the handler added in InitFirst so a released menu no longer reacts to the
			// back button.
			GlobalMenu.AppGlobalMenu.ReleaseBackButtonEvent(OnSelGlobalMenuBack);
		}

		/// <summary>
		/// リクエスト系.
		/// </summary>
		private void UpdateRequest()
		{
			AppRequestInfoFactory.stRequestInfo info = new AppRequestInfoFactory.stRequestInfo();
			// Loops until Get returns false, so every request waiting for this name is handled in
			// the same frame.
			while( AppRequestInfo.Instance().Get( REQUEST_NAME, ref info ) == true )
			{
				eRequestID id = (eRequestID)info.detail.req_id;
				switch( id )
				{
					case eRequestID.InitFirst:		this.InitFirst(info.detail.data);	break;
					case eRequestID.Initialize:		this.Initialize(info.detail.data);	break;
					// Taken from the queue without any action.
					case eRequestID.BackMenu:
						break;
				}
			}
		}
		
		/// <summary>
		/// 初期化命令.
		/// </summary>
		public override void InitFirst( object data=null )
		{
			// 既に初期化済なら終了.
			if( m_isInitialized == true )
			{
				// A repeated InitFirst after Initialize has run does nothing.
				return ;
			}
			
			// ステータスチェック.
			if( m_rno0 != (int)eStatusID.Invalid )
			{
				// 無効なステータスである場合.
				return;
			}

			// 戻るボタンイベント設定.
			GlobalMenu.AppGlobalMenu.Instance().RegistBackButtonEvent(OnSelGlobalMenuBack);

			// 情報設定.
			m_settingInfo.Set( (sSettingInfo)data );

			// 背景を非表示にしておく
			AppBGComponent.SetInActiveBg(AppBGComponent.eBgId.CharacterList);
			AppBGComponent.ChangeActiveBg();

			//ルートメニューの生成.
			this.InitFirstRootMenu( );
			
			// 処理を進める.
			this.SetRno((int)eStatusID.Standby,0,0);
			// Initialize only accepts the Standby status set here.
			this.SetMenuStatusID( eMenuStatusID.Standby );
		}

		/// <summary>
		/// 初期化命令(ルートメニュー).
		/// </summary>
		private bool InitFirstRootMenu( )
		{
			// 親がいずれかの有効であるかを確認する.
			if( m_rootPanelObj == null )
			{
				// No request is queued, so the root component never calls back; InitFirst ignores
				// this result and still enters Standby.
				return false;
			}

			// ソフトボタンメニュー情報登録.
			AppMenuLimitBreakRootComponent.sSettingInfo settingInfo = new AppMenuLimitBreakRootComponent.sSettingInfo();
			settingInfo.cam = m_cam;
			settingInfo.parent = m_rootPanelObj;
			// Each root-component event is routed to a handler of this class.
			settingInfo.standbyPrg = OnStandbyMenu;
			settingInfo.initializedPrg = OnInitializeEnd;
			settingInfo.backEndPrg = OnSelBackEnd;
			settingInfo.transMenuPrg = OnTransMenu;
			settingInfo.endPrg = OnMenuEnd;

			// リクエスト設定.
			AppRequestInfo.Instance().Add(
				REQUEST_NAME,				// リクエスト送信者名.
				"AppMenuLimitBreakRootComponent",	// 呼び出し先名.
				(int)AppMenuLimitBreakRootComponent.eRequestID.InitFirst,	// リクエスト番号.
				(object)settingInfo			// 引数情報.
			);
			// True only means the request was queued, not that the menu exists.
			return true;
		}

		/// <summary>
				/// 初期化命令.
				/// </summary>
		public override void Initialize( object data=null , cCallbackInfo callback = null )
		{
			// A call in any other status, including a repeat after WaitInitialize, is ignored.
			if( m_rno0 != (int)eStatusID.Standby )
			{
				return;
			}
			
			// フラグ.
			m_isInitialized = true;

			// 開始命令.
			AppRequestInfo.Instance().Add(
				REQUEST_NAME,				// リクエスト送信者名.
				"AppMenuLimitBreakRootComponent",	// 呼び出し先名.
				(int)AppMenuLimitBreakRootComponent.eRequestID.Initialize,	// リクエスト番号.
				null
			);
			
			// 処理を進める.
			this.SetRno((int)eStatusID.WaitInitialize,0,0);
			this.SetMenuStatusID( eMenuStatusID.Active );
		}

		//-----------------------------------------------------------

		/// <summary>
		/// Set Default.
		/// </summary>
		public bool SetDefault()
		{
			if( m_rootMenuObj != null )
			{
				// The component is looked up on the serialized object rather than taken from
				// m_rootComponent.
				AppMenuLimitBreakRootComponent comp = m_rootMenuObj.GetComponent<AppMenuLimitBreakRootComponent>();
				if( comp != null )
				{
					comp.SetDefault( );
				}
			}
			return true;
		}
		
		/// <summary>
		/// 初期化終了通知受け取り.
		/// </summary>
		public void OnInitializeEnd( object obj=null )
		{
			// Reached after the Initialize request sent to the root component finishes; ActionBase
			// lets the back button reach the outside callback.
			this.SetRno((int)eStatusID.ActionBase,0,0);
		}

		//-----------------------------------------------------------
		// 外とのやり取り.
		//-----------------------------------------------------------
		
		/// <summary>
		/// ルートメニュー作成待ち.
		/// </summary>
		private void OnStandbyMenu( object obj=null )
		{
			// The hard cast requires obj to be the root component.
			m_rootComponent = (AppMenuLimitBreakRootComponent)obj;


			// リクエストで送りたいところだが、越境することになるため直接命令.
			this.Initialize( );

			// 外からの呼び出し.
			if( m_settingInfo.standbyPrg != null ){
				// Called after Initialize, so the outside code sees the WaitInitialize status.
				m_settingInfo.standbyPrg();
			}
		}

		/// <summary>
		/// 戻る選択終了通知受け取り.
		/// </summary>
		private void OnSelBackEnd( object obj=null )
		{
			// 戻る.
			eStatusID rno0 = (eStatusID)this.GetRno(0);
			switch( rno0 )
			{
				// Only a finished transition returns to ActionBase; every other status ignores
				// this event.
				case eStatusID.ActionTransMenu:
					this.SetRno((int)eStatusID.ActionBase,0,0);
					this.SetMenuStatusID( eMenuStatusID.Active );
					break;
			}
		}

		/// <summary>
		/// 戻る選択設定.
		/// </summary>
		private void OnSelGlobalMenuBack()
		{
			// 戻る.
			eStatusID rno0 = (eStatusID)this.GetRno(0);
			switch( rno0 )
			{
				// While waiting for initialization or during a transition, a back press is
				// dropped.
				case eStatusID.Standby:
				case eStatusID.ActionBase:
					if( m_settingInfo.backEndPrg != null ){
						m_settingInfo.backEndPrg();
					}
					break;
			}
		}

		/// <summary>
		/// メニュー遷移.
		/// </summary>
		private void OnTransMenu( object obj=null )
		{
			this.SetRno((int)eStatusID.ActionTransMenu,0,0);
		}

		/// <summary>
		/// メニュー終了.
		/// </summary>
		private void OnMenuEnd( object obj=null )
		{
			eStatusID rno0 = (eStatusID)this.GetRno(0);
			switch( rno0 )
			{
				// Same handling as OnSelBackEnd: only ActionTransMenu reacts.
				case eStatusID.ActionTransMenu:
					this.SetRno((int)eStatusID.ActionBase,0,0);
					this.SetMenuStatusID( eMenuStatusID.Active );
				break;
			}
		}

	}
}
