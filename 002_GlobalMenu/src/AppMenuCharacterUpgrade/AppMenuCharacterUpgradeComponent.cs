//============================================================================
/*!
 *	@file	AppMenuCharacterUpgradeComponent.cs
 *	@brief	キャラクターアップグレード画面用ベース機能
 */
//============================================================================
using UnityEngine;

//============================================================================
/*!
 *	@brief	キャラクターアップグレード画面用ベース機能
 */
//============================================================================
namespace AppMenuCharacterUpgrade
{
	/// <summary>
	/// Drives the upgrade screen's base state machine. It receives requests queued under
	/// REQUEST_NAME, hands setup to the root menu component through a request, and advances its
	/// state as the root component reports back through callbacks.
	/// </summary>
	public class AppMenuCharacterUpgradeComponent : AppMonoBehaviourBaseMenuExtend
	{
		//! リクエストID
		public enum eRequestID
		{
			InitFirst,
			Initialize,
			BackMenu,
		};
		
		//! セットアップ情報
		public struct sSettingInfo
		{
			/// <summary>
			/// Callbacks supplied by the room. standbyPrg runs once the root component is ready,
			/// and backEndPrg runs when the global back button is accepted.
			/// </summary>
			public OnStandby						standbyPrg;
			public OnSelectBackEnd					backEndPrg;
			public OnSelectEnd						endPrg;

			public void Set( sSettingInfo info )
			{
				this.standbyPrg				= info.standbyPrg;
				this.backEndPrg				= info.backEndPrg;
				this.endPrg					= info.endPrg;
			}
		}
		
		public	delegate void					OnStandby();
		public	delegate void					OnSelectBackEnd();
		public 	delegate void					OnSelectEnd		();

		/// <summary>
		/// Used both as this component's inbox name when reading requests and as the sender name
		/// when posting to the root component.
		/// </summary>
		public const string						REQUEST_NAME	= "AppMenuCharacterUpgradeComponent";
		
		/// <summary>
		/// The current value lives in m_rno0 through SetRno. The usual path is Invalid, Standby,
		/// WaitInitialize, then ActionBase, with ActionTransMenu entered and left while a sub-menu
		/// is open.
		/// </summary>
		private enum eStatusID
		{
			Invalid					= 0,
			Standby,
			WaitInitialize,
			ActionBase,
			ActionTransMenu,
			
			MenuEnd,
		}
		
		//--------------------------------------------------------------------------
		/*
		 *  @brief  オーバーライド関数群
		 */
		//--------------------------------------------------------------------------		
		#region 処理
		
		//--------------------------------------------------------------------------
		/*
		 *  @brief  開始処理
		 */
		//--------------------------------------------------------------------------		
		private void Start()
		{
		}

		//--------------------------------------------------------------------------
		/*
		 *  @brief  更新処理
		 */
		//--------------------------------------------------------------------------		
		private void Update()
		{
			// Requests are handled first; the state switch does no work of its own, so state
			// changes come only from requests and callbacks.
			UpdateRequest();
			switch( (eStatusID)m_rno0 )
			{
			case eStatusID.Invalid:
				break;
			case eStatusID.Standby:
				break;
			case eStatusID.WaitInitialize:
				break;
			case eStatusID.ActionBase:
				break;
			case eStatusID.MenuEnd:
				break;
			}
		}
		
		//--------------------------------------------------------------------------
		/*
		 *  @brief  破棄処理
		 */
		//--------------------------------------------------------------------------
		public override void OnDestroy()
		{
			base.OnDestroy();
		}

		//--------------------------------------------------------------------------
		/*
		 *  @brief  解放
		 */
		//--------------------------------------------------------------------------
		public void Release()
		{
			// Returning to Invalid with the flag cleared lets a later InitFirst pass its guards
			// again.
			m_isInitialized		= false;
			SetRno( (int)eStatusID.Invalid );
			
			SetMenuStatusID( eMenuStatusID.Invalid );
			
			if (m_rootComponent != null )
			{
				m_rootComponent.Release();
				m_rootComponent		= null;
			}
			DeleteButtonEventGroup();
			
			// Undoes the back-button registration made in InitFirst.
			GlobalMenu.AppGlobalMenu.ReleaseBackButtonEvent( OnSelGlobalMenuBack );
		}
		
		//! リクエスト処理
		private void UpdateRequest()
		{
			AppRequestInfoFactory.stRequestInfo		req = new AppRequestInfoFactory.stRequestInfo();
			// Drains every pending request in one frame, reusing the same req buffer for each.
			while( AppRequestInfo.Instance().Get( REQUEST_NAME, ref req ) )
			{		
				eRequestID		req_id	= (eRequestID)req.detail.req_id;
				switch( req_id )
				{
				// 初期化
				case eRequestID.InitFirst:
					InitFirst( req.detail.data );
					break;

				// 初期化
				case eRequestID.Initialize:
					Initialize( req.detail.data );
					break;
				
				// 戻る
				case eRequestID.BackMenu:
				
				// BackMenu falls into this empty branch, so such a request is consumed without
				// effect.
				default:
					break;
				}
			}
		}
		
		//--------------------------------------------------------------------------
		/*
		 *  @brief  最初期化
		 */
		//--------------------------------------------------------------------------
		public override void InitFirst( object data = null )
		{
			if( m_isInitialized == true ) {
				return;
			}
			
			// Together with the flag check, this makes InitFirst run only once per Release cycle.
			if( m_rno0 != (int)eStatusID.Invalid )
			{
				return;
			}

			// Clears any buttons left in this group before the screen is set up again.
			DeleteButtonEventGroup();

			// チュートリアル中はキャンセルボタンを受け付けない
			if(AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.afterIg")) {
				GlobalMenu.AppGlobalMenu.Instance().RegistBackButtonEvent( OnSelGlobalMenuBack );
			}

			// The unboxing cast throws if data is null or is not this struct.
			m_settingInfo.Set( (sSettingInfo)data );

			AppBGComponent.SetInActiveBg( AppBGComponent.eBgId.CharacterList, null );
			AppBGComponent.ChangeActiveBg();

			InitFirstRootMenu();

			// 初期化済みにする
			SetRno( (int)eStatusID.Standby );
			SetMenuStatusID( eMenuStatusID.Standby );
		}

		//! ルートメニューを初期化する
		private bool InitFirstRootMenu()
		{
			// Without the panel, no request is sent and the root component never reports back.
			if( m_rootPanelObj == null )
			{
				return	false;
			}

			AppMenuCharacterUpgradeRootComponent.sSettingInfo	info;
			info			= new AppMenuCharacterUpgradeRootComponent.sSettingInfo();
			info.cam		= m_cam;
			info.parent		= m_rootPanelObj;
			info.standbyPrg	= OnStandbyMenu;
			info.initializedPrg		= OnInitializeEnd;
			info.backEndPrg	= OnSelBackEnd;
			info.transMenuPrg	= OnTransMenu;
			info.endPrg		= OnMenuEnd;
			// The root component answers through the callbacks above: first OnStandbyMenu, then
			// OnInitializeEnd after its own Initialize.
			AppRequestInfo.Instance().Add( REQUEST_NAME, "AppMenuCharacterUpgradeRootComponent", (int)AppMenuCharacterUpgradeRootComponent.eRequestID.InitFirst, info );

			return	true;
		}

		//--------------------------------------------------------------------------
		/*
		 *  @brief  初期化
		 */
		//--------------------------------------------------------------------------
		public override void Initialize( object data = null, cCallbackInfo callback = null )
		{
			// Only acts in Standby, so repeated calls or calls in other states are ignored.
			if( m_rno0 != (int)eStatusID.Standby )
			{
				return;
			}
			m_isInitialized		= true;
			AppRequestInfo.Instance().Add( REQUEST_NAME, "AppMenuCharacterUpgradeRootComponent", (int)AppMenuCharacterUpgradeRootComponent.eRequestID.Initialize, null );

			SetRno( (int)eStatusID.WaitInitialize );
			SetMenuStatusID( eMenuStatusID.Active );
		}
		#endregion // 処理

		#region プライベートメソッド
		//! ボタンイベントグループ削除
		private void DeleteButtonEventGroup()
		{
			// Deletes the whole CharacterUpgradeBase priority group rather than single buttons.
			AppButtonEventManager.Instance().DeleteGroup( (int)AppBtnEventGpPri.ePri.CharacterUpgradeBase );
		}
		#endregion

		#region パブリックメソッド

		//! ルートメニューを初期状態にする
		public bool SetDefault()
		{
			// Missing objects are skipped silently; the method reports true in every case.
			if( m_rootMenuObj != null )
			{
				AppMenuCharacterUpgradeRootComponent	com = m_rootMenuObj.GetComponent<AppMenuCharacterUpgradeRootComponent>();
				if( com != null )
				{
					com.SetDefault();
				}
			}
			return	true;
		}

		/// <summary>
		/// Called by the root component when its Initialize finishes. It moves to ActionBase
		/// regardless of the current state.
		/// </summary>
		public void OnInitializeEnd( object obj = null )
		{
			SetRno( (int)eStatusID.ActionBase );
		}

		// コールバック
		private void OnStandbyMenu( object obj = null )
		{
			// The cast throws if the root component passes anything else. Initialize then sends
			// the second request to the root.
			m_rootComponent			= (AppMenuCharacterUpgradeRootComponent)obj;
			Initialize();
			
			if( m_settingInfo.standbyPrg != null )
			{
				m_settingInfo.standbyPrg();
			}
		}
		
		// 戻るメニュー選択終了通知
		private void OnSelBackEnd( object obj = null )
		{
			eStatusID			status_id		= (eStatusID)m_rno0;
			// Only a transition back from ActionTransMenu is accepted; in other states the notice
			// is ignored.
			switch( status_id )
			{
			case eStatusID.ActionTransMenu:
				SetRno( (int)eStatusID.ActionBase );
				SetMenuStatusID( eMenuStatusID.Active );	
				break;
			default:
				break;
			}
		}

		// 戻る
		private void OnSelGlobalMenuBack()
		{
			eStatusID			status_id		= (eStatusID)m_rno0;
			// The back press is honoured only in Standby or ActionBase; during initialization or a
			// sub-menu transition it is ignored.
			switch( status_id )
			{
			case eStatusID.Standby:
			case eStatusID.ActionBase:
				if( m_settingInfo.backEndPrg != null )
				{
					m_settingInfo.backEndPrg();
				}
				break;
			
			default:
				break;
			}
		}
		
		// 開く
		private void OnTransMenu( object obj = null )
		{
			// Set unconditionally; OnSelBackEnd or OnMenuEnd bring the state back to ActionBase.
			SetRno( (int)eStatusID.ActionTransMenu );
		}
		// メニュー閉じる
		private void OnMenuEnd( object obj = null )
		{
			// Same rule as OnSelBackEnd: only a transition back from ActionTransMenu is accepted.
			eStatusID			status_id		= (eStatusID)m_rno0;
			switch( status_id )
			{
			case eStatusID.ActionTransMenu:
				SetRno( (int)eStatusID.ActionBase );
				SetMenuStatusID( eMenuStatusID.Active );	
				break;
			default:
				break;
			}
		}
		#endregion // / パブリックメソッド

		//--------------------------------------------------------------------------
		/*
		 *  @brief  メンバ変数
		 */
		//--------------------------------------------------------------------------
		[SerializeField]
		private	GameObject						m_rootPanelObj	= null;		// 戻るパネルのオブジェクト
		/// <summary>
		/// Passed to the root component as its camera.
		/// </summary>
		[SerializeField]
		private	Camera							m_cam			= null;		// カメラ
		/// <summary>
		/// Used only by SetDefault to reach the root component.
		/// </summary>
		[SerializeField]
		private GameObject						m_rootMenuObj	= null;		// ルートメニューのオブジェクト
		
		//  設定情報
		private	sSettingInfo					m_settingInfo;

		/// <summary>
		/// Set when the root component reports standby, and released and cleared in Release.
		/// </summary>
		AppMenuCharacterUpgradeRootComponent	m_rootComponent	= null;		// ルートメニューのコンポーネント
	}
}
