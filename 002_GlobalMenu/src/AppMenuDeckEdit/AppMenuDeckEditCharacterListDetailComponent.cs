/*
 * Coordinates the character-list menu with one root-menu component, which is the only entry in
 * eMenuID, through requests queued under REQUEST_NAME. InitFirst registers the global back-button
 * handler, stores the owner's callbacks and queues an InitFirst for the root that carries this
 * class's callbacks. Readiness is kept as one bit per menu in m_isFirstInit; when all bits are
 * set, the state becomes Standby and standbyPrg fires. Initialize forwards the request data to the
 * root and waits in WaitInitialize until OnInitializedMenu moves to Action. An EndMenu request,
 * EndCharacterList or the back button each hide the panel, set MenuEnd and tell the root to end,
 * and Initialize may then open the menu again.
 */
using System;
using UnityEngine;

namespace AppMenuDeckEdit
{
	/*!	@brief	キャラリスト */
	public class AppMenuDeckEditCharacterListDetailComponent : AppMonoBehaviourBaseMenuExtend
	{
	#region 公開用
		//============================================================================================
		/*!	@brief	公開用プログラムからのリクエスト名 */
		public const string REQUEST_NAME = "AppMenuDeckEditCharacterListDetailComponent";
		//! 公開用プログラムのリクエストID
		public enum eRequestID
		{
			InitFirst = 0,		//!< @brief	メニュー初期化

			Initialize,			//!< @brief	メニュー初期化
			EndCharacterList,	//!< @brief	キャラリストメニュー終了
			EndMenu,			//!< @brief	キャラリストメニュー終了
		}

		//============================================================================================
		/*!	@brief	キャラリストの設定情報 */
		public struct sSettingInfo
		{
			//! メニュー待機時のコールバック
			public OnStandby standbyPrg;
			//! メニュー初期化完了時のコールバック
			public OnInitialized initializedPrg;
			//! 戻るボタン押下時のコールバック
			public OnSelectBackEnd backEndPrg;
			//! メニュー終了時のコールバック
			public OnSelectEnd endPrg;

			/*!	@brief	構造体代入 */
			public void Set( sSettingInfo info )
			{
				standbyPrg = info.standbyPrg;
				initializedPrg = info.initializedPrg;
				backEndPrg = info.backEndPrg;
				endPrg = info.endPrg;
			}
		}
	#endregion//.公開用
		//================================================================================================
	#region 共通処理
		//================================================================================================
		/*!	@brief	メニューID */
		public enum eMenuID
		{
			RootMenu = 0,	//!< @brief	ルートメニュー

			MaxMenu,		//!< @brief	最大メニュー数
		}

		//! メニュー状態ID
		public enum eStatusID
		{
			Invalid = 0,		//!< @brief	無効状態
			WaitStandby	= 1,	//!< @brief	待機状態
			Standby	= 2,		//!< @brief	準備完了

			WaitInitialize = 3,	//!< @brief	初期化待ち

			Action = 4,			//!< @brief	実行状態

			ActionTransMenu		//!< @brief	次へ移動

			,MenuEnd			//!< @brief	メニュー終了
		}

		[SerializeField]
		private Camera m_cam = null;						//!< @brief	スクリーン上でのレイキャストに使用するカメラ
		[SerializeField]
		private GameObject m_rootParentObj = null;			//!< @brief	子オブジェクトの親オブジェクト
		[SerializeField]
		private GameObject m_rootMenuPanelObj = null;		//!< @brief	パネル全体の親オブジェクト

		private sSettingInfo m_settingInfo;					//!< @brief	キャラリスト設定情報
		private AppMenuDeckEditCharacterListDetailRootComponent m_rootComponent = null;	//!< @brief	ルートメニューコンポーネント
		/// <summary>
		/// Bit i marks menu i as ready. With only RootMenu, the value 1 means every menu is ready.
		/// </summary>
		private int m_isFirstInit = 0;						//!< @brief	初回処理b0=RootMenu,

		/*!	@brief	初期化処理 */
		private void Start()
		{
		}

		/*!	@brief	更新処理 */
		private void Update()
		{
			// リクエスト更新
			this.UpdateRequest();
		}

		/*! GameObject破棄時コールバック（UNITY）*/
		public override void OnDestroy()
		{
			base.OnDestroy();
		}

		/*!	@brief	破棄処理 */
		public void Release()
		{
			m_isInitialized = false;

			SetRno( (int)eStatusID.Invalid, 0, 0 );
			SetMenuStatusID( eMenuStatusID.Invalid );

			if( m_rootComponent != null ){
				// Unregisters the back-button handler added in InitFirst and clears the button
				// event group, so a later InitFirst starts from scratch.
				m_rootComponent.Release();
			}

			this.DeleteButtonEventGroup();
			GlobalMenu.AppGlobalMenu.ReleaseBackButtonEvent( OnSelGlobalMenuBackButton );
		}

		/*!	@brief	公開プログラムの要求を確認し実行処理を呼び出す */
		private void UpdateRequest()
		{
			// 公開プログラムからのリクエストを取得
			AppRequestInfoFactory.stRequestInfo request = new AppRequestInfoFactory.stRequestInfo();
			// Drains every queued request for REQUEST_NAME in order within one frame.
			while( AppRequestInfo.Instance().Get( REQUEST_NAME, ref request ) ){
				eRequestID req_id_ = (eRequestID)request.detail.req_id;

				switch( req_id_ ){
				case eRequestID.InitFirst:
					// キャラリストを初期化を行う
					this.InitFirst( request.detail.data );
					break;
				case eRequestID.Initialize:
					// キャラリストを開始できる状態にする
					this.Initialize( request );
					break;
				case eRequestID.EndCharacterList:
					// キャラリストメニュー終了
					this.EndCharacterList( request.detail.data );
					break;
				// Handled in any state, unlike EndCharacterList. It forwards the request data to
				// the root's EndMenu and leaves the main buttons hidden.
				case eRequestID.EndMenu:
					m_isFirstInit = 0;
					SetRno( (int)eStatusID.MenuEnd );
					if( m_rootMenuPanelObj != null ){
						m_rootMenuPanelObj.SetActive(false);
					}
					AppRequestInfo.Instance().Add( REQUEST_NAME, "AppMenuDeckEditCharacterListDetailRootComponent", (int)AppMenuDeckEditCharacterListDetailRootComponent.eRequestID.EndMenu, request.detail.data );
					break;
				}
			}
		}

		//============================================================================================
		//!	@name	ボタン関連
		//============================================================================================
		/*!	@brief	初回初期化 */
		public override void InitFirst( object data )
		{
			// Runs only once from the Invalid state, and is blocked again after OnInitializedMenu
			// until Release.
			if( m_isInitialized == true ){ return; }
			if( m_rno0 != (int)eStatusID.Invalid ){ return; }

			// The handler is called on every global back press but acts only in Action. The button
			// group is cleared before new buttons are set up.
			GlobalMenu.AppGlobalMenu.Instance().RegistBackButtonEvent( OnSelGlobalMenuBackButton );
			this.DeleteButtonEventGroup();

			m_settingInfo.Set( (sSettingInfo)data );

			m_isFirstInit = 0;

			// Both steps must succeed or the method throws. CreateSortMenu as written always
			// succeeds.
			if( !this.CreateSortMenu() ){ throw new System.ApplicationException(); }
			if( !this.InitFirstRootMenu() ){ throw new System.ApplicationException(); }

			SetRno( (int)eStatusID.WaitStandby );
			SetMenuStatusID( eMenuStatusID.Standby );
		}

		// 初回の初期化します
		/*!	@brief	ルートメニュー初回初期化 */
		private bool InitFirstRootMenu()
		{
			if( m_rootParentObj == null ){ return false; }

			AppMenuDeckEditCharacterListDetailRootComponent.sSettingInfo setting;
			setting = new AppMenuDeckEditCharacterListDetailRootComponent.sSettingInfo();
			setting.cam = m_cam;
			setting.parent = m_rootParentObj;
			setting.standbyPrg = OnStandbyMenu;
			setting.initializedPrg = OnInitializedMenu;
			setting.backEndPrg = OnSelBackMenu;
			setting.transPrg = OnTransMenu;
			setting.endPrg = OnSelEndMenu;
			// The root is set up through a queued request, so OnStandbyMenu arrives on a later
			// frame.
			AppRequestInfo.Instance().Add( REQUEST_NAME, "AppMenuDeckEditCharacterListDetailRootComponent", (int)AppMenuDeckEditCharacterListDetailRootComponent.eRequestID.InitFirst, setting );

			return true;
		}

		/*!	@brief	ソートメニュー生成 */
		private bool CreateSortMenu()
		{
			// Only touches the AppSortMenu instance and always returns true.
			AppSortMenu.Instance();
			return true;
		}
		
		/*!	@brief	リストキャラ選択メニューに遷移する	*/
		//------------------------------------------------------------------------------------------------
		public override void Initialize( object reqInfo, cCallbackInfo callback = null )
		{
			// Opening is allowed from Standby, after an end (MenuEnd) or during a transition.
			// Calls in any other state are ignored.
			if( m_rno0 != (int)eStatusID.Standby &&
				m_rno0 != (int)eStatusID.MenuEnd &&
				m_rno0 != (int)eStatusID.ActionTransMenu ){ return; }

			GlobalMenu.AppGlobalMenu.Instance().HideMainButton();

			// Receives the whole request, not just its data, and forwards only request.detail.data
			// to the root.
			AppRequestInfoFactory.stRequestInfo request = (AppRequestInfoFactory.stRequestInfo)reqInfo;
			AppRequestInfo.Instance().Add( REQUEST_NAME, "AppMenuDeckEditCharacterListDetailRootComponent", (int)AppMenuDeckEditCharacterListDetailRootComponent.eRequestID.Initialize, request.detail.data );

			// Stays here until the root reports back through OnInitializedMenu.
			SetRno( (int)eStatusID.WaitInitialize );
			SetMenuStatusID( eMenuStatusID.Active );
		}

		/*!	@brief	キャラリストメニュー終了	*/
		private void EndCharacterList( object info )
		{
			// Acts only in Action. It sends EndUnitList with true, while the back-button path
			// sends false.
			if( m_rno0 != (int)eStatusID.Action ){ return; }
			
			m_isFirstInit = 0;

			GlobalMenu.AppGlobalMenu.Instance().ShowMainButton();
			// Unlike the back-button path, the main-button animation is set without naming the
			// Deck button.
			GlobalMenu.AppGlobalMenu.Instance().SetActiveNowMainButtonAnim();
			if( m_rootMenuPanelObj != null ){
				m_rootMenuPanelObj.SetActive(false);
			}
			SetRno( (int)eStatusID.MenuEnd );
			AppRequestInfo.Instance().Add( REQUEST_NAME, "AppMenuDeckEditCharacterListDetailRootComponent", (int)AppMenuDeckEditCharacterListDetailRootComponent.eRequestID.EndUnitList, true );

			return;
		}

		/*!	@brief	作成したボタンのイベントを破棄する */
		private void DeleteButtonEventGroup()
		{
			// Removes every button event registered at the DeckEditCharacterList priority.
			AppButtonEventManager.Instance().DeleteGroup((int)AppBtnEventGpPri.ePri.DeckEditCharacterList);
		}

		//============================================================================================
		//!	@name	表示関連
		//============================================================================================
		/*!	@brief	初期位置に表示する */
		public bool SetDefault()
		{
			if( m_rootMenuPanelObj == null ){ return false; }

			// Activates this object but keeps the panel hidden until the root shows it.
			gameObject.SetActive( true );

			m_rootMenuPanelObj.SetActive(false);

			return true;
		}

		//============================================================================================
		//!	@name	イベント系
		//============================================================================================
		/*!	@brief	グローバルメニューの戻り値が押された時の処理 */
		private void OnSelGlobalMenuBackButton()
		{
			// Registered globally, so it runs on every back press and is ignored unless the menu
			// is in Action.
			if( m_rno0 != (int)eStatusID.Action ){ return; }
			
			m_isFirstInit = 0;

			GlobalMenu.AppGlobalMenu.Instance().ShowMainButton();
			GlobalMenu.AppGlobalMenu.Instance().SetActiveMainButtonAnim(GlobalMenu.eButtonTypeID.Deck);
			// Only this path calls the root's OnHide before hiding the panel.
			if( m_rootComponent != null ){ m_rootComponent.OnHide(); }
			if( m_rootMenuPanelObj != null ){
				m_rootMenuPanelObj.SetActive(false);
			}
			SetRno( (int)eStatusID.MenuEnd );
			AppRequestInfo.Instance().Add( REQUEST_NAME, "AppMenuDeckEditCharacterListDetailRootComponent", (int)AppMenuDeckEditCharacterListDetailRootComponent.eRequestID.EndUnitList, false );

			return;
		}

		// ルートメニューの準備ができた時に呼ばれる
		/*!	@brief	ルートメニュー準備完了 */
		private void OnStandbyMenu( object obj )
		{
			// Ignored unless InitFirst has set WaitStandby, which keeps repeated standby reports
			// from re-firing.
			if( m_rno0 != (int)eStatusID.WaitStandby ){ return; }

			// コンポーネント取得
			m_rootComponent = (AppMenuDeckEditCharacterListDetailRootComponent)obj;
			// ルートメニュー
			m_isFirstInit |= 1<<(int)eMenuID.RootMenu;

			// 全メニュー確認
			int chkCnt = 0;
			// Counts set bits from bit 0 and stops at the first gap. For example, MaxMenu 1 with
			// mask 1 gives chkCnt 1, so the menu is ready.
			for( int i=0; i<(int)eMenuID.MaxMenu; i++ ){
				// メニューが準備出来ていない
				if( (m_isFirstInit & (1<<i)) == 0 ){ break; }
				chkCnt++;
			}

			// 全メニューが準備出来ていない
			if( chkCnt != (int)eMenuID.MaxMenu ){ return; }

			// 全メニュー準備完了後に通知
			SetRno( (int)eStatusID.Standby );

			if( m_settingInfo.standbyPrg != null ){
				m_settingInfo.standbyPrg( this );
			}
		}

		// ルートメニューの初期化が完了したら呼ばれる
		/*!	@brief	ルートメニュー初期化完了コールバック */
		private void OnInitializedMenu( object obj )
		{
			// Relies on OnStandbyMenu having stored m_rootComponent, and reacts only when the root
			// itself reports.
			if( m_rootComponent.Equals( obj ) ){
				if( m_rno0 != (int)eStatusID.WaitInitialize ){ return; }

				SetRno( (int)eStatusID.Action );

				// Set only here, which blocks further InitFirst calls until Release.
				m_isInitialized = true;

				if( m_settingInfo.initializedPrg != null ){
					m_settingInfo.initializedPrg( this );
				}
			}
		}

		// 選択状態から戻る時によばれる
		/*!	@brief	キャラリスト選択が戻ってきた */
		private void OnSelBackMenu( object obj )
		{
			// A back report counts only while a transition is in progress; it returns the menu to
			// Action.
			if( m_rno0 != (int)eStatusID.ActionTransMenu ){ return; }

			SetRno( (int)eStatusID.Action );
		}

		// 次のメニューへ遷移する時に呼ばれる
		/*!	@brief	メニュー遷移 */
		private void OnTransMenu( object obj )
		{
			// Applies in any state and enables OnSelBackMenu.
			SetRno( (int)eStatusID.ActionTransMenu );
		}

		// メニュー完全終了時呼ばれる
		/*!	@brief	メニュー終了コールバック */
		private void OnSelEndMenu( object obj = null )
		{
			// Passes the root's end result to the owner's endPrg.
			if( m_settingInfo.endPrg != null ){
				m_settingInfo.endPrg( obj );
			}
		}
		//----------------------------------------------------------------------------------------
		#endregion//.共通処理
		//----------------------------------------------------------------------------------------
	};
}
