/*
 * Runs a persistent global menu overlay as a singleton: Instance() loads a root prefab and creates
 * back-button, main-button, player-info and loading helpers, and Unity's Start then wires them to
 * the serialized panels in Initialize. Most public show, hide and reset calls only queue a request
 * under REQUEST_NAME. Update reads those requests each frame and dispatches them by eRequestID,
 * but only while the mode is Normal; a WaitChangeRoom event switches to Wait mode until
 * CanselWaitMode runs the stored callback. Front and back overlay filters are kept as bitmasks
 * with per-id alpha and text. The panel alpha is the largest alpha among the set bits, and the
 * Android back key is disabled while any filter is shown.
 */
using UnityEngine;

namespace GlobalMenu
{
	//=========================================
	// グローバルメニュー
	//=========================================
	public class AppGlobalMenu : aeMonoBehaviourBaseExtend {
		// リクエストID
		public const string REQUEST_NAME = "AppGlobalMenu";
		//-----------------------------------
		// インスタンス
		private static AppGlobalMenu m_instance;
		//-----------------------------------
		// 定数
		private const float FILTER_ALPHA_VALUE = 0.6f;	// 半透明のα値

		//-------------------------------------------
		// メインボタン登録一覧
		public static eButtonTypeID[][] MainMenuBtnList = 
		{
			new eButtonTypeID[]{
				eButtonTypeID.MyPage,
				eButtonTypeID.Quest,
				eButtonTypeID.Deck,
				eButtonTypeID.Gasha,
				eButtonTypeID.Sub,
			},
			new eButtonTypeID[]{
				eButtonTypeID.MyPage,
				eButtonTypeID.Pvp,
				eButtonTypeID.Quest,
				eButtonTypeID.Deck,
				eButtonTypeID.Gasha,
				eButtonTypeID.Sub,
			},
		};

		//-----------------------------------
		// パネル
		[SerializeField] private Camera m_cam;						// カメラ

		/// <summary>
		/// These are assigned on the prefab. Initialize hands the panels to the factory and helper
		/// objects, so a missing panel shows up as a failure in that helper's Initialize.
		/// </summary>
		[SerializeField] private GameObject m_backButtonPanel;		// バックボタンパネル
		[SerializeField] private GameObject m_mainButtonPanel;		// メインボタンパネル
		[SerializeField] private GameObject m_subButtonPanel;		// サブボタンパネル
		[SerializeField] private GameObject m_backFilterPanel;		// 汎用背面フィルターパネル
		[SerializeField] private GameObject m_frontFilterPanel;		// 汎用前面フィルターパネル
		[SerializeField] private GameObject m_playerInfoPanel;		// プレイヤー情報パネル
		[SerializeField] private GameObject m_loadingPanel;			// ローディングパネル
		[SerializeField] private GameObject m_shareTextObj;			// 共有テキストオブジェクト
		[SerializeField] private GameObject m_loadingTextObj;		// ローディングテキストオブジェクト
		[SerializeField] private GameObject m_httpTextObj;			// HTTPテキストオブジェクト
		[SerializeField] private GameObject m_popupPanel;			// ポップアップパネル
		[SerializeField] private AppGlobalMenuPopup m_popupWindow;	// ポップアップウィンドウ
		[SerializeField] private AppGlobalMenuSubMenuWindowComponent m_subMenuWindow;	// サブメニューウィンドウ
		[SerializeField] private GameObject m_bgPanel;						// 背景

		/// <summary>
		/// The stamina and PVP stamina components are refreshed together only by the UpdatePlInfo
		/// request.
		/// </summary>
		[SerializeField] private AppGlobalMenuStaminaComponent m_staminaCom;				// 魔力コンポーネント
		[SerializeField] private AppGlobalMenuPvpStaminaComponent m_pvpStaminaCom;			// PVPスタミナコンポーネント
		[SerializeField] private AppGlobalMenuHelp m_helpCom;								// ヘルプ説明コンポーネント
		[SerializeField] private AppGlobalMenuPhone m_phoneCom;								// 携帯情報

		/// <summary>
		/// Passed to the factory as its back and main button position groups. AddMainMenuBtn
		/// refuses a menu longer than the main position list the factory reports.
		/// </summary>
		[SerializeField] private GameObject[] m_backBtnPosGroupList;								// 戻るボタン座標リスト
		[SerializeField] private GameObject[] m_mainBtnPosGroupList;								// メインボタン座標リスト

		//-----------------------------------
		private static AppGlobalMenuBtnFactory m_btnFactory;	// ボタンファクトリー

		/// <summary>
		/// Normal lets queued requests and button taps through. Wait is entered from
		/// OnEventCallback and ends only in WaitModeAfterAction; while in Wait, OnSelectButton
		/// ignores taps and requests that are read are not dispatched.
		/// </summary>
		private static eActiveMode m_activeMode;				// 動作モード
		/// <summary>
		/// The helpers are static, created in CreateInstance, set up in Initialize and released and
		/// nulled in Reset, so they outlive any single component reference.
		/// </summary>
		private static AppGlobalMenuBackBtn m_backButton;		// 戻るボタン
		private static AppGlobalMenuMainBtn m_mainButton;		// メインボタン
		private static AppGlobalMenuPlayerInfo m_playerInfo;	// プレイヤー情報
		private static AppGlobalMenuLoading m_loading;			// ローディング

		//-----------------------------------
		private static GameObject m_rootObject;					// ルートゲームオブジェクト
		/// <summary>
		/// Set true only at the very end of a successful Initialize. Update and most public getters
		/// and queue calls check it first, so nothing acts during the frames between Instance() and
		/// Start.
		/// </summary>
		private static bool m_isInitialized;					// 初期化フラグ
		/// <summary>
		/// Set by the NotActive request and acted on later in the same Update, after the helpers
		/// have updated, then cleared.
		/// </summary>
		private static bool m_isReqNotActive = false;			// ルートゲームオブジェクトの非表示リクエスト

		//-----------------------------------
		private static AppRequestInfoFactory m_request;			// リクエスト管理

		//-----------------------------------
		private static eButtonTypeID m_select_button = eButtonTypeID.Invalid;
		/// <summary>
		/// Update copies m_select_button here and then resets m_select_button to Invalid.
		/// GetCurrentSelectingButton therefore returns the id tapped since the previous Update, or
		/// Invalid if nothing was tapped.
		/// </summary>
		private static eButtonTypeID m_current_button = eButtonTypeID.Invalid;

		//-------------------------------------------
		//-- プロパティ
		//-------------------------------------------
		// フィルタータイプ情報
		public struct sFilterTypeInfo
		{
			/// <summary>
			/// ShowFrontFilterExe sets this to 1 only when the id's bit was clear, and
			/// HideFrontFilterExe decrements it and clears the entry once it is not above 0.
			/// Showing the same id twice still needs only one hide: 1, then 1, then a single hide
			/// gives 0 and the id is cleared.
			/// </summary>
			public int actCounter;				// 動作回数
			/// <summary>
			/// Set from eFilterType when shown. Only entries whose bit is set count toward the
			/// panel alpha.
			/// </summary>
			public float alpha;					// α値
			/// <summary>
			/// Front filter text. ShowFrontFilterExe overwrites it only with a non-empty string, so
			/// an empty argument keeps the earlier text.
			/// </summary>
			public string str;					// テキスト
			//--------------------
			// クリア
			public void Clear()
			{
				// Clear returns the entry to the not-shown state; HideFrontFilterExe and
				// HideFrontFilterAll rely on it to reset the counter to 0.
				this.actCounter = 0;
				this.alpha = 0.0f;
				this.str = string.Empty;
			}
		}

		// フィルター情報
		public struct sFilterInfo
		{
			/// <summary>
			/// Bit n set means the filter with id n is active, with n taken from eFrontFilterFlgID
			/// or eBackFilterFlgID. When the value is passed through OnSystemReqCallback, this
			/// field carries a single filter id instead, because ShowBackFilterSysReq and
			/// HideBackFilterSysReq pass it straight on as the id.
			/// </summary>
			public int filterFlg;						// フィルターフラグ
			/// <summary>
			/// Indexed directly by filter id. CreateInstance sizes it to the matching Max value,
			/// and until then it is null.
			/// </summary>
			public sFilterTypeInfo[] typeInfo;			// フィルタータイプ情報
		}
		//--------------------
		// シングルトン
		private AppGlobalMenu() {}	// コンストラクタ

		//-------------------------------------------
		// シングルトンインスタンス取得
		// シングルトンがnullの場合生成する
		//-------------------------------------------
		public static AppGlobalMenu Instance()
		{
			// シングルトン
			if(m_instance == null)
			{
				// Creation can fail and leave m_instance null. Callers of Instance() may get null
				// back, and the next call tries again.
				CreateInstance();
			}

			// Until Start has run Initialize on the returned component, the helpers exist but are
			// not set up, and IsInitialize() is false.
			return m_instance;
		}

		//-------------------------------------------
		// シングルトン生成
		//-------------------------------------------
		private static bool CreateInstance()
		{
			// Repeated calls after a successful creation do nothing and report success.
			if (m_instance != null)
			{
				return true;
			}

			// 初期化
			m_isInitialized = false;

			// シーンオブジェクト生成
			m_rootObject = aeResource.Load<GameObject>((int)Environment.eResourceTag.UIMenu, "Prefabs/Menu/GlobalMenu/GlobalMenuRoot", true);

			// If the prefab fails to load, Reset tears down any partial static state so that a
			// later Instance() call starts fresh.
			if(m_rootObject == null)
			{
				// リセット
				Reset();
				return false;
			}

			// スクリプトハンドルセット
			m_instance = m_rootObject.GetComponent<AppGlobalMenu>();
			// The prefab's root must carry this component; otherwise Reset destroys the loaded
			// root and creation fails.
			if(m_instance == null)
			{
				// リセット
				Reset();
				return false;
			}

			// ファクトリー作成
			m_btnFactory = new AppGlobalMenuBtnFactory();

			// 作成
			m_backButton = new AppGlobalMenuBackBtn();
			// Constructed here but configured only in Initialize, because they need the serialized
			// panels and camera of the loaded component.
			m_mainButton = new AppGlobalMenuMainBtn();
			m_playerInfo = new AppGlobalMenuPlayerInfo();
			m_loading = new AppGlobalMenuLoading();

			// リクエスト作成
			if(m_request == null)
			{
				// Reset never nulls m_request, so one request factory is reused across
				// recreations. Clear below drops any requests left from an earlier instance.
				m_request = new AppRequestInfoFactory(-1);
				m_request.Initialize(-1);
			}
			m_request.Clear();

			// フィルター情報作成
			m_frontFilterInfo = new sFilterInfo();
			// Sized by Max so a filter id indexes the array directly; the show and hide Exe
			// methods return early for ids at or above Max.
			m_frontFilterInfo.typeInfo = new sFilterTypeInfo[(int)eFrontFilterFlgID.Max];
			m_backFilterInfo = new sFilterInfo();
			m_backFilterInfo.typeInfo = new sFilterTypeInfo[(int)eBackFilterFlgID.Max];

			// ボタンイベント管理グループ作成
			AppButtonEventManager.Instance().CreateGroup((int)AppBtnEventGpPri.ePri.GlobalMenu, OnSelectButton, null, FILTER_ALPHA_VALUE);

			//
			// インプット作成
			AppMenuInput menuInput = AppMenuInput.Instance();

			// モード
			m_activeMode = eActiveMode.Normal;

			// 破壊防止
			aeGameObject.DontDeleteOnLoad(m_rootObject);

			// The root is kept across scene loads. The button event group created above routes
			// taps to OnSelectButton, and it is deleted again in Reset and OnDestroy.
			return true;
		}

		//-------------------------------------------
		// リセット
		//-------------------------------------------
		private static void Reset()
		{
			// 初期化
			m_isInitialized = false;

			// ボタンイベント管理グループ破棄
			AppButtonEventManager.Instance().DeleteGroup((int)AppBtnEventGpPri.ePri.GlobalMenu);
			
			// ファクトリー破棄
			if(m_btnFactory != null)
			{
				// Each helper is released before its reference is dropped. Reset also runs on
				// partial creation or initialization, so every step checks for null.
				m_btnFactory.Release();
				m_btnFactory = null;
			}

			// 破棄
			if(m_backButton != null)
			{
				m_backButton.Release();
				m_backButton = null;
			}

			// 戻るボタンのリリース
			ReleaseBackKeyEventReturnButton();

			if(m_mainButton != null)
			{
				m_mainButton.Release();
				m_mainButton = null;
			}

			if(m_playerInfo != null)
			{
				m_playerInfo.Release();
				m_playerInfo = null;
			}

			if(m_loading != null)
			{
				m_loading.Release();
				m_loading = null;
			}

			// Dropping the back handlers means a handler registered with a torn-down menu cannot
			// fire on a later instance.
			m_onSelBackButton = null;

			// シーンを非表示
			if(m_rootObject != null)
			{
				// Destroying the root also destroys this component, so a failed Initialize removes
				// the whole menu; the next Instance() call loads the prefab again.
				GameObject.Destroy(m_rootObject);

				m_rootObject = null;
			}

            if (m_instance != null)
            {
                // Clearing the singleton makes the next Instance() call run CreateInstance instead
                // of returning a destroyed component.
                m_instance = null;
            }
		}

		//-------------------------------------------
		// 初期化
		//-------------------------------------------
		private bool Initialize()
		{
			// The camera is given to every helper, so without it nothing can be set up and the
			// whole menu is torn down.
			if(m_cam == null)
			{
				Reset();
				return false;
			}

			// ファクトリー初期化
			if(m_btnFactory != null)
			{
				// The factory must be initialized first: the back and main button settings below
				// take it as their factory, and RegistBackKeyEventReturnButton asks it for the
				// back button object.
				AppGlobalMenuBtnFactory.sSettingInfo setteing = new AppGlobalMenuBtnFactory.sSettingInfo();
				setteing.backBtnPanel = m_backButtonPanel;
				setteing.mainBtnPanel = m_mainButtonPanel;
				setteing.subBtnPanel = m_subButtonPanel;
				setteing.backBtnPosGpList = m_backBtnPosGroupList;
				setteing.mainBtnPosGpList = m_mainBtnPosGroupList;
				if(!m_btnFactory.Initialize(setteing)) 
				{
					Reset();
					return false;
				}

				// 初期化
				AppGlobalMenuBackBtn.sSettingInfo backBtnInfo = new AppGlobalMenuBackBtn.sSettingInfo();
				backBtnInfo.cam = m_cam;
				backBtnInfo.rootPanel = m_backButtonPanel;
				backBtnInfo.factory = m_btnFactory;
				// Any helper failing calls Reset, which releases the helpers already set up and
				// destroys the root.
				if(!m_backButton.Initialize(backBtnInfo))
				{
					Reset();
					return false;
				}

				// 初期化
				AppGlobalMenuMainBtn.sSettingInfo mainBtnInfo = new AppGlobalMenuMainBtn.sSettingInfo();
				mainBtnInfo.cam = m_cam;
				mainBtnInfo.rootPanel = m_mainButtonPanel;
				mainBtnInfo.subRootPanel = m_subButtonPanel;
				mainBtnInfo.frontFilterPanel = m_frontFilterPanel;
				mainBtnInfo.backFilterPanel = m_backFilterPanel;
				mainBtnInfo.factory = m_btnFactory;
				mainBtnInfo.popupWindow = m_popupWindow;
				mainBtnInfo.subMenuWindow = m_subMenuWindow;
				// The main button reports events through OnEventCallback, which can enter Wait
				// mode, and drives the back filter through OnSystemReqCallback.
				mainBtnInfo.onEventPrg = OnEventCallback;
				mainBtnInfo.onSysReqPrg = OnSystemReqCallback;
				if(!m_mainButton.Initialize(mainBtnInfo))
				{
					Reset();
					return false;
				}

				// プレイヤー情報初期化
				AppGlobalMenuPlayerInfo.sSettingInfo plInfo = new AppGlobalMenuPlayerInfo.sSettingInfo();
				plInfo.cam = m_cam;
				plInfo.rootPanel = m_playerInfoPanel;
				plInfo.onEventPrg = OnEventCallback;
				if(!m_playerInfo.Initialize(plInfo))
				{
					Reset();
					return false;
				}

				// ローディング初期化
				AppGlobalMenuLoading.sSettingInfo loadingInfo = new AppGlobalMenuLoading.sSettingInfo();
				loadingInfo.cam = m_cam;
				loadingInfo.rootPanel = m_loadingPanel;
				// Indexed by eLoadingTextType; the Share, NowLoading and Http slots are filled
				// from the matching serialized text objects.
				loadingInfo.textObj = new GameObject[(int)eLoadingTextType.MaxType];
				loadingInfo.textObj[(int)eLoadingTextType.Share] = m_shareTextObj;
				loadingInfo.textObj[(int)eLoadingTextType.NowLoading] = m_loadingTextObj;
				loadingInfo.textObj[(int)eLoadingTextType.Http] = m_httpTextObj;
				loadingInfo.textAnmTime = 1.0f;
				if(!m_loading.Initialize(loadingInfo))
				{
					Reset();
					return false;
				}
				
				// 戻るボタンの登録
				if(!RegistBackKeyEventReturnButton())
				{
					Reset();
					return false;
				}
				
				// 非表示
				// 初期化時にルートオブジェクトが非表示になるための処理が２フレーム後に走ってしまうためリクエスト処理に変更
				HideAll();

				// 状態リセット
				m_isReqNotActive = false;

				// 初期化フラグ
				m_isInitialized = true;

				// HideAll just above only queued a request, so the initial hide happens in the
				// first Update that runs after this flag is set.
				return true;
			}

			// Reached when CreateInstance never built the factory, for example on a component that
			// was not created through Instance().
			Reset();

			return false;
		}

		//-------------------------------------------
		// 初期化フラグ判定
		//-------------------------------------------
		public static bool IsInitialize()
		{
			// Stays false from CreateInstance until Start's Initialize succeeds, and goes false
			// again on Reset.
			return m_isInitialized;
		}

		//-------------------------------------------
		// 起動時
		//-------------------------------------------
		void  Awake()
		{
		}

		//-------------------------------------------
		// 初更新時
		//-------------------------------------------
		void  Start()
		{
			// Initialization waits for Start, so it runs only once the root object is active, and
			// its result is kept only in m_isInitialized.
			Initialize();
		}

		//-------------------------------------------
		// 更新
		//-------------------------------------------
		void  Update()
		{
			// Before initialization the helpers are not set up, so requests stay queued until this
			// check passes.
			if(!m_isInitialized)
			{
				return;
			}

			// リクエスト更新
			UpdateRequestInfo();
			
			// The helpers update after the requests, so anything shown or hidden this frame is
			// already reflected in their update.
			m_backButton.Update();
			m_mainButton.Update();
			m_loading.Update();

			// ルートゲームオブジェクトの非表示リクエスト
			if(m_isReqNotActive)
			{
				// Deactivation waits until after the helper updates, so requests queued after
				// NotActive in the same frame are still dispatched first. Once the root is
				// inactive Update stops running, and new requests wait until SetRootActive(true).
				if(m_rootObject != null)
				{
					// Only an existing root consumes the request. With no root the flag stays set.
					m_rootObject.SetActive(false);

					// リクエスト終了
					m_isReqNotActive = false;
				}
			}

			//-----------------------------------
			// 選択中
			//-----------------------------------
			m_current_button = m_select_button;
			//-----------------------------------
			// 選択開始
			//-----------------------------------
			m_select_button = eButtonTypeID.Invalid;
		}

		//-------------------------------------------
		// 解放時コールバック
		//-------------------------------------------
		public override void OnDestroy()
		{
			// ボタンイベント管理グループ破棄
			AppButtonEventManager.Instance().DeleteGroup((int)AppBtnEventGpPri.ePri.GlobalMenu);
			
			// インスタンス破棄
			m_instance = null;
		}


		//-------------------------------------------
		// リクエスト更新
		//-------------------------------------------
		private void UpdateRequestInfo()
		{
			// The type's runtime name equals REQUEST_NAME for this class, so only requests queued
			// by the wrappers below are read.
			string reqName = GetType().Name;
			AppRequestInfoFactory.stRequestInfo reqInfo = new AppRequestInfoFactory.stRequestInfo();
			// Reads the queued requests one after another, so several calls made in one frame all
			// apply in this Update, in the order they were queued.
			while(m_request.Get(reqName, ref reqInfo))
			{
				sBtnFilterInfo btnFilterInfo;

				// 通常モードのとき
				if(m_activeMode == eActiveMode.Normal)
				{
					// Each case casts reqInfo.detail.data back to the type its public wrapper
					// packed; a request carrying a different type throws InvalidCastException
					// here.
					switch(reqInfo.detail.req_id)
					{
					//---------------------
					case (int)eRequestID.Show:
						// A plain Show brings back the back button, the main button and
						// background, the player info and the phone info, but not help.
						SetActiveBackButton(true);
						SetActiveMainButton(true);
						m_playerInfo.Show();
						m_phoneCom.Show();
						break;
					//---------------------
					case (int)eRequestID.Hide:
						SetActiveBackButton(false);
						SetActiveMainButton(false);
						m_playerInfo.Hide();
						m_phoneCom.Hide();
						break;
					//---------------------
					case (int)eRequestID.HideAll:
						// The Exe variants hold the actual work; HideAllForceExe is also reachable
						// without the queue through HideAllForceImmediate.
						HideAllExe();
						break;
					//---------------------
					case (int)eRequestID.HideAllForce:
						HideAllForceExe();
						break;
					//---------------------
					case (int)eRequestID.HideAllNotSubBackBtn:
						HideAllNotSubjectBackBtnExe();
						break;
					//---------------------
					case (int)eRequestID.HideMainBtn:
						SetActiveMainButton(false);
						break;
					//---------------------
					case (int)eRequestID.HideMainBtnForce:
						SetHideMainButtonForce();
						break;
						//---------------------
					case (int)eRequestID.ShowMainBtn:
						SetActiveMainButton(true);
						break;
					//---------------------
					case (int)eRequestID.HideBackBtn:
						SetActiveBackButton(false);
						break;
					//---------------------
					case (int)eRequestID.ShowBackBtn:
						SetActiveBackButton(true);
						break;
					//---------------------
					case (int)eRequestID.ResetMainMenu:
						// The data is the sMainMenuInfo that ResetMainMenu boxed. It is unboxed
						// twice, once for the menu list and once for the position type.
						m_mainButton.ResetMenu(((sMainMenuInfo)reqInfo.detail.data).info, ((sMainMenuInfo)reqInfo.detail.data).posType);
						break;
					//---------------------
					case (int)eRequestID.ResetSubMenu:
						m_mainButton.ResetSubMenu((stMenuInfo)reqInfo.detail.data);
						break;
					//---------------------
					case (int)eRequestID.DeleteMainBtn:
						// The data is the stButtonInfo from DeleteMainMenuBtn or DeleteSubMenuBtn,
						// and only its id is used.
						m_btnFactory.DeleteMainButton(((stButtonInfo)reqInfo.detail.data).id);
						break;
					//---------------------
					case (int)eRequestID.DeleteSubBtn:
						m_btnFactory.DeleteSubButton(((stButtonInfo)reqInfo.detail.data).id);
						break;
					//---------------------
					case (int)eRequestID.SetMainBtnFilter:
						// The data is the sBtnFilterInfo from SetMainBtnFilter. The All variants
						// below ignore its id.
						btnFilterInfo = (sBtnFilterInfo)reqInfo.detail.data;
						m_btnFactory.SetMainButtonFilter(btnFilterInfo.id, btnFilterInfo.active, btnFilterInfo.col, btnFilterInfo.btnEvent);
						break;
					//---------------------
					case (int)eRequestID.SetMainBtnFilterAll:
						btnFilterInfo = (sBtnFilterInfo)reqInfo.detail.data;
						m_btnFactory.SetMainButtonFilterAll(btnFilterInfo.active, btnFilterInfo.col, btnFilterInfo.btnEvent);
						break;
					//---------------------
					case (int)eRequestID.SetSubBtnFilter:
						btnFilterInfo = (sBtnFilterInfo)reqInfo.detail.data;
						m_btnFactory.SetSubButtonFilter(btnFilterInfo.id, btnFilterInfo.active, btnFilterInfo.col, btnFilterInfo.btnEvent);
						break;
					//---------------------
					case (int)eRequestID.SetSubBtnFilterAll:
						btnFilterInfo = (sBtnFilterInfo)reqInfo.detail.data;
						m_btnFactory.SetSubButtonFilterAll(btnFilterInfo.active, btnFilterInfo.col, btnFilterInfo.btnEvent);
						break;
					//---------------------
					case (int)eRequestID.SetMainBtnPos:
						m_mainButton.SetMainButtonSelfPos((stMenuInfo)reqInfo.detail.data);
						break;
					//---------------------
					case (int)eRequestID.UpdatePlInfo:
						// Refreshes the stamina displays, player info, main button state and gasha
						// badge together, so one UpdatePlayerInfo call covers all of them.
						m_staminaCom.RenewUserAct();
						m_pvpStaminaCom.RenewUserAct();
						m_playerInfo.UpdateInfo();
						m_mainButton.UpdateState();
						AppGlobalMenuGashaBatchComponent.UpdateBatch();
						break;
					//---------------------
					case (int)eRequestID.ShowPlayerInfo:
						m_playerInfo.Show();
						break;
					//---------------------
					case (int)eRequestID.HidePlayerInfo:
						m_playerInfo.Hide();
						break;
					//---------------------
                    case (int)eRequestID.SetPlInfoVMoney:
						// The data is the int boxed by SetPlayerInfoVMoney.
						m_playerInfo.SetVirtualMoneyValue((System.Int32)reqInfo.detail.data);
						break;
					//---------------------
                    case (int)eRequestID.ShowLoading:
						// The animation id is stored as an int and converted back to eAnimID
						// before use.
						m_loading.Show((AppGlobalMenuLoadingComponent.eAnimID)(int)reqInfo.detail.data);
						break;
					//---------------------
					case (int)eRequestID.HideLoading:
						switch((AppGlobalMenuLoadingComponent.eAnimID)(int)reqInfo.detail.data)
						{
						// ローディング
						case AppGlobalMenuLoadingComponent.eAnimID.Loading:
							// This queued path uses the same counter rule as the public
							// HideLoading, but passes false as Hide's second argument where
							// HideLoading passes true.
							HideFrontFilterExe((int)eFrontFilterFlgID.Loading);
							if(m_frontFilterInfo.typeInfo[(int)eFrontFilterFlgID.Loading].actCounter <= 0)
							{
								m_loading.Hide(AppGlobalMenuLoadingComponent.eAnimID.Loading, false);
							}
							break;
						
						// HTTP
						case AppGlobalMenuLoadingComponent.eAnimID.Http:
							HideFrontFilterExe((int)eFrontFilterFlgID.Http);
							if(m_frontFilterInfo.typeInfo[(int)eFrontFilterFlgID.Http].actCounter <= 0)
							{
								m_loading.Hide(AppGlobalMenuLoadingComponent.eAnimID.Http, false);
							}
							break;
						
						// ダウンロード
						case AppGlobalMenuLoadingComponent.eAnimID.DownLoad:
							HideFrontFilterExe((int)eFrontFilterFlgID.DownLoad);
							if(m_frontFilterInfo.typeInfo[(int)eFrontFilterFlgID.DownLoad].actCounter <= 0)
							{
								m_loading.Hide(AppGlobalMenuLoadingComponent.eAnimID.DownLoad, false);
							}
							break;
						}
						break;
					//---------------------
					case (int)eRequestID.NotActive:
						// ルートゲームオブジェクトの非表示リクエスト
						m_isReqNotActive = true;
						break;
					//--------------------
					case (int)eRequestID.HideHelp:
						if (m_helpCom == null)
						{
							// return rather than break leaves the whole request loop, so requests
							// queued after this one are not read until the next Update.
							return;
						}

						// 非アクティブ
						m_helpCom.Hide();
						break;
						//---------------------
					case (int)eRequestID.ShowHelp:
						if (m_helpCom == null)
						{
							return;
						}

						// メッセージセット
						m_helpCom.Show((string)reqInfo.detail.data);
						break;
						//---------------------
					case (int)eRequestID.HidePhoneInfo:
						m_phoneCom.Hide();
						break;
						//---------------------
					case (int)eRequestID.ShowPhoneInfo:
						m_phoneCom.Show();
						break;
						//---------------------
					case (int)eRequestID.ActiveMainBtn:
						// The data is the eButtonTypeID boxed by SetActiveMainButtonAnim.
						m_mainButton.SetActiveButtonAnimation((eButtonTypeID)reqInfo.detail.data);
						break;
						//---------------------
					case (int)eRequestID.InActiveAllMainBtn:
						m_mainButton.ResetMainButtonAnimationAll();
						break;
						//---------------------
					case (int)eRequestID.ActiveMainBtnBefore:
						m_mainButton.SetActiveBeforeButtonAnimation();
						break;
						//---------------------
					case (int)eRequestID.ActiveNowMainBtn:
						m_mainButton.SetNowSelActiveButtonAnimation();
						break;
					//---------------------
					default:
						break;
					}
				}
			}
		}

		//-------------------------------------------
		// ボタン選択コールバック
		//-------------------------------------------
		private static void OnSelectButton(GameObject button)
		{
			// 待機モード
			if(m_activeMode == eActiveMode.Wait)
			{
				// In Wait mode every tap is dropped, including Back, and m_select_button is left
				// unchanged.
				return;
			}

			// ボタン場存在確認
			eButtonTypeID id = m_btnFactory.CheckRegistButtonTypeIDAll(button);
			if(id == eButtonTypeID.Invalid)
			{
				return;
			}

			// ボタン情報によって処理を分ける
			switch(id)
			{
			// 戻るボタン
			case eButtonTypeID.Back:
				// コールバックの実行
				if( !AppMessageBox.IsShownMessageBox()
				 && !AppMessageBox.IsShownIndicator()
				 && !IsShowFrontFilter()
				 && m_btnFactory.IsActiveBackButton()
				 && (m_onSelBackButton != null)
				 )
				{
					m_onSelBackButton();			// 戻るボタン
				}
				break;

			// メインボタン
			case eButtonTypeID.MyPage:		// マイルーム
				
			// All of these ids are handled by the main button helper. Any other registered id,
			// such as a sub button, only updates m_select_button.
			case eButtonTypeID.Quest:		// クエスト
			case eButtonTypeID.Deck:		// 編成
			case eButtonTypeID.Gasha:		// ガチャ
			case eButtonTypeID.Sub:			// サブ
			case eButtonTypeID.Information:	// インフォメーション
			case eButtonTypeID.Piece:		// Pieceログイン
			case eButtonTypeID.Shop:		// ショップ
			case eButtonTypeID.Etc:			// その他
			case eButtonTypeID.Friend:		// ホーム
			case eButtonTypeID.Pvp:			// PVP
				m_mainButton.OnSelButton(id);
				break;

			// サブボタン
			default:
				break;
			}


			//-----------------------------------
			// 選択開始
			//-----------------------------------
			m_select_button = id;
		}

		//-------------------------------------------
		// コールバック
		//-------------------------------------------
		public enum eEventType
		{
			WaitChangeRoom,			// 待機モード-ルーム変更
		}
		//-----------------------
		public delegate void OnEvent(eEventType type, System.Object obj);
		//-------------------------------------------
		private void OnEventCallback(eEventType type, System.Object obj)
		{
			// WaitChangeRoom puts the menu into Wait mode, stores obj for WaitModeAfterAction and
			// raises the ModalPopup front filter. The filter, and the Wait mode it came with, stay
			// until CanselWaitMode succeeds.
			switch(type)
			{
			// 待機モード-ルーム変更
			case eEventType.WaitChangeRoom:
				// 待機モードへ
				m_activeMode = eActiveMode.Wait;
				// 待機モード-ルーム変更モードへ
				m_waitModeInfo.type = eWaitModeType.ChangeRoom;
				// obj must be a boxed sWaitModeChangeRoomInfo, because WaitModeAfterAction casts
				// it back to that type.
				m_waitModeInfo.info = obj;
				// フィルターオープン
				ShowFrontFilterExe(eFilterType.Alpha, (int)eFrontFilterFlgID.ModalPopup);
				break;
			}
		}

		//-------------------------------------------
		// システムリクエスト
		//-------------------------------------------
		public enum eSysReqID
		{
			ShowBackFilter,
			HideBackFilter,
		}
		//-----------------------
		public delegate void OnSystemRequest(eSysReqID reqId,  System.Object obj);
		//-------------------------------------------
		private void OnSystemReqCallback(eSysReqID reqId, System.Object data)
		{
			// data must be a boxed sFilterInfo whose filterFlg holds a back filter id, not a
			// bitmask.
			switch(reqId)
			{
			// 背面フィルターデータセット表示
			case eSysReqID.ShowBackFilter:
				ShowBackFilterSysReq((sFilterInfo)data);
				break;
			// 背面フィルターデータセット非表示
			case eSysReqID.HideBackFilter:
				HideBackFilterSysReq((sFilterInfo)data);
				break;
			default:
				break;
			}
		}

		//===========================================
		// モード
		//===========================================
		// 動作モード
		private enum eActiveMode
		{
			/// <summary>
			/// Normal is the mode set at creation; Wait is set only by OnEventCallback.
			/// </summary>
			Normal,	// 通常キー
			Wait,	// 待機
		}

		//-------------------------------------------
		// 待機モード
		//-------------------------------------------
		// 待機モード種別
		public enum eWaitModeType
		{
			ChangeRoom,	// ルーム変更
		}

		// 待機モード情報
		private struct sWaitModeInfo
		{
			/// <summary>
			/// Selects how WaitModeAfterAction interprets info.
			/// </summary>
			public eWaitModeType type;	// 種別
			/// <summary>
			/// Holds the obj from OnEventCallback; for ChangeRoom it is an sWaitModeChangeRoomInfo.
			/// </summary>
			public System.Object info;	// 情報
		}

		// 待機モード-ルーム変更情報
		public struct sWaitModeChangeRoomInfo
		{
			/// <summary>
			/// Called once by WaitModeAfterAction with the isAction flag and info.
			/// </summary>
			public OnWaitChangeRoom prg;	// 後処理
			public System.Object info;		// 情報
		}

		// 待機モード情報
		private static sWaitModeInfo m_waitModeInfo;

		// 待機モード後処理コールバック
		public delegate void OnWaitChangeRoom(bool isAction, System.Object obj);

		//-------------------------------------------
		// 後処理実行
		// isAction:	アクションフラグ true=アクション実行 false=非アクション実行
		//-------------------------------------------
		private bool WaitModeAfterAction(bool isAction)
		{
			// Leaving Wait mode needs a callback. With a null prg this returns false and leaves
			// both the Wait mode and the ModalPopup filter in place.
			switch(m_waitModeInfo.type)
			{
			// ルーム変更
			case eWaitModeType.ChangeRoom:
				// This cast throws if OnEventCallback was given anything other than
				// sWaitModeChangeRoomInfo.
				sWaitModeChangeRoomInfo info = (sWaitModeChangeRoomInfo)m_waitModeInfo.info;
				if(info.prg == null)
				{
					return false;
				}
				// The callback runs before the filter is hidden and before the mode goes back to
				// Normal, so inside it IsWaitMode() is still true.
				info.prg(isAction, info.info);
				// フィルター
				HideFrontFilterExe((int)eFrontFilterFlgID.ModalPopup);
				break;
			
			default:
				return false;	// ないよ、そんなの
			}

			// モード変更
			m_activeMode = eActiveMode.Normal;

			return true;
		}

		//-------------------------------------------
		// 待機モード中止
		// isAction:	アクションフラグ true=アクション実行 false=非アクション実行
		//-------------------------------------------
		public bool CanselWaitMode(bool isAction)
		{
			// Returns false and does nothing outside Wait mode; otherwise it returns the result of
			// WaitModeAfterAction.
			if(m_activeMode != eActiveMode.Wait)
			{
				return false;
			}

			return WaitModeAfterAction(isAction);
		}

		//-------------------------------------------
		// 待機モード取得
		//-------------------------------------------
		public bool IsWaitMode()
		{
			// Reports true from a WaitChangeRoom event until a CanselWaitMode call succeeds.
			return (m_activeMode == eActiveMode.Wait);
		}
		
		//-------------------------------------------
		// 戻るボタンとの紐付け
		//-------------------------------------------
		private bool RegistBackKeyEventReturnButton()
		{
			// The factory's back button object is what gets bound, so this fails before the
			// factory has created that button.
			var backButton = m_btnFactory.GetBackButtonParam();
			if(backButton.obj == null)
			{
				return false;
			}
			
			// Binds the back key under the GlobalMenu priority and button-event group to this
			// button object; ReleaseBackKeyEventReturnButton removes it by the same priority id.
			return AppApplicationManager.RegistBackKeyCallbackButton(
				AppBackKey.eProcessPriId.GlobalMenu, 
				false, 
				(int)AppBtnEventGpPri.ePri.GlobalMenu, 
				backButton.obj);
		}
		
		//-------------------------------------------
		// 戻るボタンのリリース
		//-------------------------------------------
		private static void ReleaseBackKeyEventReturnButton()
		{
			// Static so Reset can call it; it is also called whenever the back button is hidden.
			AppApplicationManager.ReleaseBackKeyCallback(AppBackKey.eProcessPriId.GlobalMenu);
		}
		
		//-------------------------------------------
		// 戻るボタンの表示/非表示
		//-------------------------------------------
		private void SetActiveBackButton(bool status)
		{
			// The back key binding follows the back button's visibility: showing the button
			// re-registers it and hiding it releases it.
			if(status)
			{
				m_backButton.Show();

				// 戻るボタンの更新
				RegistBackKeyEventReturnButton();
			}
			else
			{
				m_backButton.Hide();

				// 戻るボタンのリリース
				ReleaseBackKeyEventReturnButton();
			}
		}

		//-------------------------------------------
		// 戻るボタンイベント登録
		//-------------------------------------------
		public delegate void OnSelBackButton();
		/// <summary>
		/// Static multicast delegate invoked by OnSelectButton for the Back button; Reset and
		/// ReleaseBackButtonEventAll clear it.
		/// </summary>
		private static OnSelBackButton m_onSelBackButton = null;
		//-------------------------------------------
		public void RegistBackButtonEvent(OnSelBackButton prg)
		{
			// Null handlers are ignored.
			if(prg == null)
			{
				return;
			}

			// 以前に登録したイベントでないかチェック
			if(m_onSelBackButton != null)
			{
				// Delegates compare equal when they share target and method, so registering the
				// same method on the same object twice leaves a single entry.
				System.Delegate[] deles = m_onSelBackButton.GetInvocationList();
				if(deles.Length > 0)
				{
					for(int i = 0; i < deles.Length; ++i)
					{
						if(deles[i].Equals(prg))
						{
							// 同じイベントが発見されたため登録しない
							return;
						}
					}
				}
			}

			// Handlers accumulate, and every one runs on each Back tap.
			m_onSelBackButton += prg;
		}

		//-------------------------------------------
		// 戻るボタンイベント登録解除
		//-------------------------------------------
		public static void ReleaseBackButtonEvent(OnSelBackButton prg)
		{
			// Null handlers and an empty list are ignored.
			if(prg == null)
			{
				return;
			}

			// 登録がない
			if(m_onSelBackButton == null)
			{
				return;
			}

			// インスタンス未作成
			if(m_instance == null)
			{
				// Nothing is removed while no instance exists, so handlers stay registered until a
				// menu exists again or Reset clears them.
				return;
			}

			// Removing a handler that is not in the list leaves the list unchanged, and removing
			// the last one sets the field to null.
			m_onSelBackButton -= prg;
		}

		//-------------------------------------------
		// 戻るボタンイベント登録全解除
		//-------------------------------------------
		public static void ReleaseBackButtonEventAll()
		{
			// インスタンスの生成確認
			if(m_instance == null)
			{
				return;
			}

			// Like ReleaseBackButtonEvent, this does nothing while no instance exists.
			m_onSelBackButton = null;
		}
		
		//-------------------------------------------
		// メインボタンの表示/非表示
		//-------------------------------------------
		private void SetActiveMainButton(bool status)
		{
			// Only a true status changes anything here: it shows the main buttons, moves the back
			// button to its ShowMainBtn position and shows the background.
			if(status)
			{
				m_mainButton.Show();
				m_backButton.SetDispPosition(eBackBtnPosType.ShowMainBtn);
				
				SetActiveBg(status);
			}
		}

		//-------------------------------------------
		// メインボタンを強制的に非表示にする
		//-------------------------------------------
		private void SetHideMainButtonForce()
		{
			// Hides the main buttons and background without moving the back button;
			// HideAllForceExe also repositions it.
			m_mainButton.Hide();
			// 背景は非表示
			SetActiveBg(false);
		}

		//-------------------------------------------
		// 背景パネル表示
		//-------------------------------------------
		private void SetActiveBg(bool status)
		{
			// The background panel is optional on the prefab.
			if(m_bgPanel == null)
			{
				return;
			}

			m_bgPanel.SetActive(status);
		}
		
		//-------------------------------------------
		// キャラクターポップアップウィンドウ表示判定
		//-------------------------------------------
		public bool IsShowCharacterPopupWin()
		{
			// Returns false before the singleton or the main button helper exists, so it can be
			// called at any time.
			if(m_instance == null)
			{
				return false;
			}

			if(m_mainButton == null)
			{
				return false;
			}

			return m_mainButton.IsShowPopupWindow();
		}
		
		//-------------------------------------------
		// フィルター情報
		//-------------------------------------------
		private static sFilterInfo m_frontFilterInfo;			// 前面フィルタータイプ情報
		/// <summary>
		/// Static structs whose typeInfo arrays are allocated in CreateInstance. The IsShow checks
		/// only read filterFlg, so they return false before creation.
		/// </summary>
		private static sFilterInfo m_backFilterInfo;			// 背面フィルタータイプ情報

		//-------------------------------------------
		// フィルター表示
		//-------------------------------------------
		public void ShowFrontFilter(eFilterType type, eFrontFilterFlgID id = eFrontFilterFlgID.Normal, string str = null)
		{
			// The three loading ids go through ShowLoadingExe, which also starts the matching
			// loading animation with a localized message, and the caller's str is not used for
			// them. Any other id only shows the filter, with the caller's text.
			switch(id)
			{
			// ローディング表示
			case eFrontFilterFlgID.Loading:
				ShowLoadingExe(type, eFrontFilterFlgID.Loading, AppGlobalMenuLoadingComponent.eAnimID.Loading, AppLocalize.GetInstance().GetMsg(1406));
				break;
			// Http表示
			case eFrontFilterFlgID.Http:
				ShowLoadingExe(type, eFrontFilterFlgID.Http, AppGlobalMenuLoadingComponent.eAnimID.Http, AppLocalize.GetInstance().GetMsg(1406));
				break;
			// ダウンロード表示
			case eFrontFilterFlgID.DownLoad:
				ShowLoadingExe(type, eFrontFilterFlgID.DownLoad, AppGlobalMenuLoadingComponent.eAnimID.DownLoad, AppLocalize.GetInstance().GetMsg(1406));
				break;
			// 上記以外
			default:
				ShowFrontFilterExe(type, (int)id, str);
				break;
			}
		}
		//-------------------------------------------
		// 標準前面フィルター表示
		//-------------------------------------------
		public void ShowFrontFilter(eFrontFilterFlgID id = eFrontFilterFlgID.Normal)
		{
			// Shows the given filter id with eFilterType.Alpha.
			ShowFrontFilter(eFilterType.Alpha, id);
		}
		//-------------------------------------------
		// フィルター表示実処理
		//-------------------------------------------
		private void ShowFrontFilterExe(eFilterType type, int id, string str = null)
		{
			// Ids at or above Max are ignored, so the bit shift below stays within the Max range.
			if((int)eFrontFilterFlgID.Max <= id)
			{
				return;
			}

			// フィルター情報
			switch(type)
			{
			case eFilterType.Clear:
				m_frontFilterInfo.typeInfo[id].alpha = 0.01f;
				break;

			case eFilterType.Alpha:
				// Example: Alpha stores 0.6 for this id; if a Board filter with 1.0 is also
				// active, the panel alpha stays 1.0 until that one is hidden.
				m_frontFilterInfo.typeInfo[id].alpha = FILTER_ALPHA_VALUE;
				break;

			case eFilterType.Board:
				m_frontFilterInfo.typeInfo[id].alpha = 1.0f;
				break;
			}
			// 文字設定
			if(!string.IsNullOrEmpty(str))
			{
				// Text is only replaced, never cleared here; Clear in HideFrontFilterExe is what
				// removes it.
				m_frontFilterInfo.typeInfo[id].str = str;
			}

			// 動作カウンター
			if((m_frontFilterInfo.filterFlg & (1 << id)) == 0)
			{
				m_frontFilterInfo.filterFlg |= (1 << (id & 31));
				m_frontFilterInfo.typeInfo[id].actCounter = 1;
			}

			// パネル
			UIPanel panel = m_frontFilterPanel.GetComponent<UIPanel>();
			if(panel == null)
			{
				return;
			}

			// 有効なパネルアルファ値取得
			panel.alpha = GetFilterValidAlpha(m_frontFilterInfo, (int)eFrontFilterFlgID.Max);

			// テキスト表示に関する部分
			AppGlobalMenu.sTextAnimTypeInfo animInfo;
			// Ids missing from textAnimTypeInfoList show no text. Share ids display the text of
			// the lowest-numbered active Share filter that has text, which may not be this id; the
			// others display this id's own text in their own slot.
			if(GetTextAnimTypeInfo(id, out animInfo))
			{
				// 共有テキストの場合
				if(animInfo.textType == AppGlobalMenu.eLoadingTextType.Share)
				{
					AppGlobalMenu.sTextAnimTypeInfo topAnimInfo;
					if(GetTopPriTextAnimShareType(m_frontFilterInfo, (int)eFrontFilterFlgID.Max, out topAnimInfo))
					{
						m_loading.ShowText((int)topAnimInfo.textType, m_frontFilterInfo.typeInfo[topAnimInfo.filterId].str);
					}
				}
				else
				{
					m_loading.ShowText((int)animInfo.textType, m_frontFilterInfo.typeInfo[id].str);
				}
			}

			//---
			// パネルを表示
			m_frontFilterPanel.SetActive(true);
			//---
			
			//---
			// Android端末での戻るボタン処理に関する登録
			UpdateAndroidBackKey();
			//---
		}

		//-------------------------------------------
		// フィルター非表示
		//-------------------------------------------
		public void HideFrontFilter(eFrontFilterFlgID id = eFrontFilterFlgID.Normal)
		{
			// Loading ids go through HideLoading so their animation stops along with the filter;
			// any other id only hides the filter.
			switch(id)
			{
			// ローディング非表示
			case eFrontFilterFlgID.Loading:
				HideLoading(AppGlobalMenuLoadingComponent.eAnimID.Loading);
				break;
			// Http非表示
			case eFrontFilterFlgID.Http:
				HideLoading(AppGlobalMenuLoadingComponent.eAnimID.Http);
				break;
			// ダウンロード非表示
			case eFrontFilterFlgID.DownLoad:
				HideLoading(AppGlobalMenuLoadingComponent.eAnimID.DownLoad);
				break;
			// 上記以外
			default:
				HideFrontFilterExe((int)id);
				break;
			}
		}

		//-------------------------------------------
		// 前面フィルター全非表示
		//-------------------------------------------
		public void HideFrontFilterAll()
		{
			// データセットの破棄
			m_frontFilterInfo.filterFlg = 0;

			// Clears every front bit and counter whatever their counts, stops all loading
			// animations, hides the panel and deletes queued ShowLoading requests, so no loading
			// display is reopened by a pending request.
			for(int i = 0; i < m_frontFilterInfo.typeInfo.Length; ++i)
			{
				m_frontFilterInfo.typeInfo[i].Clear();
			}

			// ローディング終了
			m_loading.HideAll();

			// パネル非表示
			m_frontFilterPanel.SetActive(false);


			// リクエスト破棄
			m_request.Delete(AppGlobalMenu.REQUEST_NAME, (uint)AppGlobalMenu.eRequestID.ShowLoading);

			//---
			// Android端末での戻るボタン処理に関する登録
			UpdateAndroidBackKey();
			//---
		}
		
		
		//-------------------------------------------
		// 背面フィルター全非表示
		//-------------------------------------------
		public void HideBackFilterAll()
		{
			// データセットの破棄
			m_backFilterInfo.filterFlg = 0;

			// パネル非表示
			m_backFilterPanel.SetActive(false);

			//---
			// Android端末での戻るボタン処理に関する登録
			UpdateAndroidBackKey();
			//---
		}

		//-------------------------------------------
		// フィルター全非表示
		//-------------------------------------------
		public void HideFilterAll()
		{
			// The front filters are hidden first, then the back filters.
			HideFrontFilterAll();
			HideBackFilterAll();
		}

		//-------------------------------------------
		// フィルター非表示実処理
		//-------------------------------------------
		private void HideFrontFilterExe(int id)
		{
			// Ids at or above Max are ignored.
			if((int)eFrontFilterFlgID.Max <= id)
			{
				return;
			}

			// 動作カウンター
			m_frontFilterInfo.typeInfo[id].actCounter -= 1;
			if(0 < m_frontFilterInfo.typeInfo[id].actCounter)
			{
				return;
			}

			// フィルタータイプ情報の破棄
			m_frontFilterInfo.typeInfo[id].Clear();

			// The id & 31 mask gives the same bit as the plain shift in ShowFrontFilterExe,
			// because C# masks an int shift count to five bits.
			m_frontFilterInfo.filterFlg &= ~(1 << (id & 31));

			// パネル
			UIPanel panel = m_frontFilterPanel.GetComponent<UIPanel>();
			// Without a UIPanel the method returns after the bookkeeping, so the text and the
			// panel's active state are left unchanged.
			if(panel == null)
			{
				return;
			}

			// 有効なパネルアルファ値取得
			panel.alpha = GetFilterValidAlpha(m_frontFilterInfo, (int)eFrontFilterFlgID.Max);

			//---
			// フィルター文字情報更新
			string str = string.Empty;
			// テキスト表示に関する部分
			AppGlobalMenu.sTextAnimTypeInfo animInfo;
			// After this id is gone, the Share text falls back to the lowest-numbered remaining
			// Share filter that has text, and is hidden when none remains. A non-Share text is
			// hidden only when no Loading, Http or DownLoad filter is still active, because those
			// share the Http slot.
			if(GetTextAnimTypeInfo(id, out animInfo))
			{
				// 共有テキストの場合
				if(animInfo.textType == AppGlobalMenu.eLoadingTextType.Share)
				{
					AppGlobalMenu.sTextAnimTypeInfo topAnimInfo;
					if(GetTopPriTextAnimShareType(m_frontFilterInfo, (int)eFrontFilterFlgID.Max, out topAnimInfo))
					{
						str = m_frontFilterInfo.typeInfo[topAnimInfo.filterId].str;
						if(!string.IsNullOrEmpty(str))
						{
							string loadingText = m_loading.GetNowShowText((int)AppGlobalMenu.eLoadingTextType.Share);
							if(!string.IsNullOrEmpty(loadingText))
							{
								// The text is re-shown only when it differs from what is
								// displayed, so an unchanged message is not restarted.
								if(!str.Equals(loadingText))
								{
									m_loading.ShowText((int)AppGlobalMenu.eLoadingTextType.Share, str);
								}
							}
							else
							{
								m_loading.ShowText((int)AppGlobalMenu.eLoadingTextType.Share, str);
							}
						}
						else
						{
							m_loading.HideText((int)AppGlobalMenu.eLoadingTextType.Share, false);
						}
					}
					else
					{
						m_loading.HideText((int)AppGlobalMenu.eLoadingTextType.Share, false);
					}
				}
				else if(!IsShowAnimFilter())
				{
					// Passes true as HideText's second argument, where the Share branches above
					// pass false.
					m_loading.HideText((int)animInfo.textType, true);
				}
			}

			//---
			// パネルを非表示へ
			if(m_frontFilterInfo.filterFlg != 0)
			{
				// Other front filters are still active, so the panel stays up. The back key state
				// needs no update, because a filter is still shown.
				return;
			}

			m_frontFilterPanel.SetActive(false);
			//---

			//---
			// Android端末での戻るボタン処理に関する登録
			UpdateAndroidBackKey();
			//---
		}

		//-------------------------------------------
		// フィルター表示判定
		//-------------------------------------------
		public static bool IsShowFrontFilter()
		{
			// True whenever any front bit is set; OnSelectButton uses it to block the Back
			// handlers.
			return !(m_frontFilterInfo.filterFlg == 0);
		}

		//-------------------------------------------
		// アニメーションフィルター表示判定
		//-------------------------------------------
		private bool IsShowAnimFilter()
		{
			// Builds a mask of the three loading ids that share the Http text slot.
			int frontFlag = 0;
			frontFlag |= (1 << (int)eFrontFilterFlgID.Loading);						// ローディング
			frontFlag |= (1 << (int)eFrontFilterFlgID.Http);						// Http
			frontFlag |= (1 << (int)eFrontFilterFlgID.DownLoad);					// ダウンロード
			if((m_frontFilterInfo.filterFlg & frontFlag) == 0)
			{
				return false;
			}

			return true;
		}

		//-------------------------------------------
		// 有効なフィルターα値取得
		//-------------------------------------------
		private float GetFilterValidAlpha(sFilterInfo info, int maxType)
		{
			// Returns the largest alpha among active ids, or 0 when none is set. Example: ids with
			// 0.6 and 1.0 active give 1.0.
			float retAlpha = 0.0f;

			for(int i = 0; i < maxType; ++i)
			{
				// << binds tighter than &, so this tests bit i of filterFlg.
				if((info.filterFlg & 0x0000001 << i) == 0)
				{
					continue;
				}

				if(retAlpha < info.typeInfo[i].alpha)
				{
					retAlpha = info.typeInfo[i].alpha;
				}
			}

			return retAlpha;
		}

		//-------------------------------------------
		// テキストアニメタイプ情報
		// フィルターIDから共有テキストアニメを判定する
		//-------------------------------------------
		private bool GetTextAnimTypeInfo(int id, out AppGlobalMenu.sTextAnimTypeInfo outInfo)
		{
			// The first table entry matching the id wins. Unlisted ids leave outInfo at its
			// defaults and return false.
			outInfo = (new AppGlobalMenu.sTextAnimTypeInfo());
			for(int i = 0; i < textAnimTypeInfoList.Length; ++i)
			{
				if(textAnimTypeInfoList[i].filterId != id)
				{
					continue;
				}

				outInfo = textAnimTypeInfoList[i];
				return true;
			}

			return false;
		}

		//-------------------------------------------
		// 共有テキストアニメで最初に見つけた高プライオリティのタイプを取得
		//-------------------------------------------
		private bool GetTopPriTextAnimShareType(sFilterInfo info, int maxType, out AppGlobalMenu.sTextAnimTypeInfo outInfo)
		{
			// Scans from id 0 upward, so the lowest-numbered active Share filter that has
			// non-empty text is the one returned.
			for(int i = 0; i < maxType; ++i)
			{
				if((info.filterFlg & 0x00000001 << i) == 0)
				{
					continue;
				}

				// 空の文字列は対象外
				if(string.IsNullOrEmpty(info.typeInfo[i].str))
				{
					continue;
				}

				AppGlobalMenu.sTextAnimTypeInfo topAnimInfo;
				if(!GetTextAnimTypeInfo(i, out topAnimInfo))
				{
					continue;
				}

				// 共有テキストのみ
				if(topAnimInfo.textType != AppGlobalMenu.eLoadingTextType.Share)
				{
					continue;
				}

				// アニメ情報を返す
				outInfo = topAnimInfo;

				return true;
			}

			// 見つかりませんでした
			outInfo = (new AppGlobalMenu.sTextAnimTypeInfo());

			return false;
		}

		//-------------------------------------------
		// フィルター情報から最初に見つけた文字列を返す
		// 無かったらnullを返す
		//-------------------------------------------
		private string GetFilterString(sFilterInfo info, int maxType)
		{
			// Returns the text of the lowest-numbered active id with non-empty text, or null when
			// there is none or the loading helper is missing.
			if(m_loading == null)
			{
				return null;
			}

			// ローディング情報
			for(int i = 0; i < maxType; ++i)
			{
				if((info.filterFlg & 0x00000001 << i) == 0)
				{
					continue;
				}

				if(string.IsNullOrEmpty(info.typeInfo[i].str))
				{
					continue;
				}

				// 文字列返す
				return info.typeInfo[i].str;
			}
			return null;
		}

		// 表示テキストタイプ
		private enum eLoadingTextType
		{
			/// <summary>
			/// The values index the loading helper's text slots, matching the textObj array filled
			/// in Initialize.
			/// </summary>
			Share,			// 共有
			NowLoading,		// ローディング
			Http,			// HTTP
			MaxType,
		}

		// テキストアニメタイプ情報
		// フィルターIDから共有テキストアニメを判定する
		private struct sTextAnimTypeInfo
		{
			/// <summary>
			/// Entries in the table below give each filter id its text slot: the Loading, Http and
			/// DownLoad ids use the Http slot and the rest use Share. Ids missing from the table
			/// show no text.
			/// </summary>
			public int filterId;							// フィルタータイプ
			public AppGlobalMenu.eLoadingTextType textType;	// 表示テキストタイプ

			public sTextAnimTypeInfo(int fltId, AppGlobalMenu.eLoadingTextType texType)
			{
				filterId = fltId;
				textType = texType;
			}
		}
		// テキストアニメタイプ情報テーブル
		private sTextAnimTypeInfo[] textAnimTypeInfoList = new sTextAnimTypeInfo[]
		{
			new sTextAnimTypeInfo((int)eFrontFilterFlgID.ModalPopup,			AppGlobalMenu.eLoadingTextType.Share),			// モーダルポップアップ
			new sTextAnimTypeInfo((int)eFrontFilterFlgID.EventMovie,			AppGlobalMenu.eLoadingTextType.Share),			// イベント動画
			new sTextAnimTypeInfo((int)eFrontFilterFlgID.Loading,				AppGlobalMenu.eLoadingTextType.Http),			// ローディング
			new sTextAnimTypeInfo((int)eFrontFilterFlgID.Http,					AppGlobalMenu.eLoadingTextType.Http),			// HTTP

			new sTextAnimTypeInfo((int)eFrontFilterFlgID.BootDataUpdate,		AppGlobalMenu.eLoadingTextType.Share),			// 起動時データ更新
			new sTextAnimTypeInfo((int)eFrontFilterFlgID.BootMaintenance,		AppGlobalMenu.eLoadingTextType.Share),			// 起動時メンテナンス
			new sTextAnimTypeInfo((int)eFrontFilterFlgID.BootNewVersion,		AppGlobalMenu.eLoadingTextType.Share),			// 起動時バージョンアップ
			new sTextAnimTypeInfo((int)eFrontFilterFlgID.DownLoad,				AppGlobalMenu.eLoadingTextType.Http),			// ダウンロード
		};
		//-------------------------------------------
		// 背面フィルター表示
		//-------------------------------------------
		public void ShowBackFilter(eFilterType type, eBackFilterFlgID id = eBackFilterFlgID.Normal)
		{
			// 実処理実行
			ShowBackFilterExe(type, (int)id);
		}

		//-------------------------------------------
		// 標準背面フィルター表示
		//-------------------------------------------
		public void ShowBackFilter(eBackFilterFlgID id = eBackFilterFlgID.Normal)
		{
			// Shows the given back filter id with eFilterType.Alpha.
			ShowBackFilter(eFilterType.Alpha, id);
		}

		//-------------------------------------------
		// 背面フィルター表示実処理
		//-------------------------------------------
		private void ShowBackFilterExe(eFilterType type, int id)
		{
			// Back filters keep no counter: showing an id again only refreshes its alpha, and a
			// single hide clears it.
			if((int)eBackFilterFlgID.Max <= id)
			{
				return;
			}

			// フィルター情報
			switch(type)
			{
			case eFilterType.Clear:
				m_backFilterInfo.typeInfo[id].alpha = 0.0f;
				break;

			case eFilterType.Alpha:
				m_backFilterInfo.typeInfo[id].alpha = FILTER_ALPHA_VALUE;
				break;

			case eFilterType.Board:
				m_backFilterInfo.typeInfo[id].alpha = 1.0f;
				break;
			}

			// The bit is set every time. Unlike the front filters, the text and loading animation
			// are not involved.
			m_backFilterInfo.filterFlg |= (1 << (id & 31));

			// パネル
			UIPanel panel = m_backFilterPanel.GetComponent<UIPanel>();
			if(panel == null)
			{
				return;
			}

			// パネルアルファ設定
			panel.alpha = GetFilterValidAlpha(m_backFilterInfo, (int)eBackFilterFlgID.Max);

			// パネルを表示
			m_backFilterPanel.SetActive(true);
			//---
			
			//---
			// Android端末での戻るボタン処理に関する登録
			UpdateAndroidBackKey();
			//---
		}

		//-------------------------------------------
		// 背面フィルターシステムリクエスト
		//-------------------------------------------
		private bool ShowBackFilterSysReq(sFilterInfo info)
		{
			// The filter type is taken from typeInfo[0].alpha, then filterFlg is used as the id.
			// Example: 0.3 maps to Alpha and is stored as 0.6, 1.0 maps to Board, and 0 maps to
			// Clear, so only three levels are possible.
			if(info.typeInfo == null)
			{
				return false;
			}

			eFilterType	type = eFilterType.Clear;
			if(info.typeInfo[0].alpha >= 1.0f)
			{
				type = eFilterType.Board;
			}
			else if(info.typeInfo[0].alpha > 0.0f)
			{
				type = eFilterType.Alpha;
			}

			// 実処理実行
			ShowBackFilterExe(type, info.filterFlg);

			return true;
		}
		
		//-------------------------------------------
		// 背面フィルター非表示
		//-------------------------------------------
		public void HideBackFilter(eBackFilterFlgID id = eBackFilterFlgID.Normal)
		{
			// 実処理実行
			HideBackFilterExe((int)id);
		}

		//-------------------------------------------
		// 背面フィルター非表示実処理
		//-------------------------------------------
		private void HideBackFilterExe(int id)
		{
			// Ids at or above Max are ignored; otherwise only this id's bit is cleared.
			if((int)eBackFilterFlgID.Max <= id)
			{
				return;
			}

			// データセットの破棄
			m_backFilterInfo.filterFlg &= ~(0x0000001 << id);

			// パネル
			UIPanel panel = m_backFilterPanel.GetComponent<UIPanel>();
			// Without a UIPanel the method returns after clearing the bit.
			if(panel == null)
			{
				return;
			}

			// パネルアルファ値設定
			panel.alpha = GetFilterValidAlpha(m_backFilterInfo, (int)eBackFilterFlgID.Max);

			// パネル非表示チェック
			if(m_backFilterInfo.filterFlg != 0)
			{
				// Other back filters are still active, so the panel stays visible.
				return;
			}

			// パネルを非表示へ
			m_backFilterPanel.SetActive(false);

			//---
			// Android端末での戻るボタン処理に関する登録
			UpdateAndroidBackKey();
			//---
		}

		//-------------------------------------------
		// 背面フィルターシステムリクエスト
		//-------------------------------------------
		private void HideBackFilterSysReq(sFilterInfo info)
		{
			// 実処理実行
			HideBackFilterExe(info.filterFlg);
		}

		//-------------------------------------------
		// 背面フィルター表示判定
		//-------------------------------------------
		public bool IsShowBackFilter()
		{
			// True whenever any back bit is set; UpdateAndroidBackKey checks it together with the
			// front filters.
			return !(m_backFilterInfo.filterFlg == 0);
		}

		//-------------------------------------------
		// Android端末での戻るボタン処理に関する登録
		//-------------------------------------------
		private void UpdateAndroidBackKey()
		{
			// フィルターが出現してるときは
			if(IsShowFrontFilter() || IsShowBackFilter())
			{
				// 戻るキーを無効に出来るコンポーネント
				AppApplicationManager.SetActiveBackKeyComponent(false);
				// Either kind of filter disables the back key; it is enabled again only once both
				// bitmasks are zero.
				return;
			}

			// 戻るキー有効に出来るコンポーネント
			AppApplicationManager.SetActiveBackKeyComponent(true);
		}
		
		//-------------------------------------------
		// 表示
		//-------------------------------------------
		private enum eRequestID
		{
			/// <summary>
			/// Values are cast to int when queued and compared in UpdateRequestInfo's switch.
			/// HideFrontFilterAll deletes ShowLoading requests by this same value.
			/// </summary>
			Show,
			Hide,
			HideAll,
			HideAllForce,
			HideAllNotSubBackBtn,
			HideMainBtn,
			ShowMainBtn,
			HideMainBtnForce,
			HideBackBtn,
			ShowBackBtn,
			ResetMainMenu,
			ResetSubMenu,
			DeleteMainBtn,
			DeleteSubBtn,
			SetMainBtnFilter,
			SetMainBtnFilterAll,
			SetSubBtnFilter,
			SetSubBtnFilterAll,
			SetMainBtnPos,
			UpdatePlInfo,
			ShowPlayerInfo,
			HidePlayerInfo,
			SetPlInfoVMoney,
			ShowLoading,
			HideLoading,
			NotActive,
			ShowHelp,
			HideHelp,
			ShowPhoneInfo,
			HidePhoneInfo,
			ActiveMainBtn,
			InActiveAllMainBtn,
			ActiveMainBtnBefore,
			ActiveNowMainBtn,
		}

		//-------------------------------------------
		// リクエスト
		//-------------------------------------------
		public void Show()
		{
			// Queued, so it takes effect in the next Update, and only while the menu is
			// initialized and its root is active.
			m_request.Add(REQUEST_NAME, REQUEST_NAME, (int)eRequestID.Show);
		}

		//-------------------------------------------
		// 非表示
		//-------------------------------------------
		public void Hide()
		{
			m_request.Add(REQUEST_NAME, REQUEST_NAME, (int)eRequestID.Hide);
		}

		//-------------------------------------------
		// 全てを非表示にする
		//-------------------------------------------
		private void HideAllExe()
		{
			// Also hides help, which the plain Hide request leaves alone.
			SetActiveBackButton(false);
			SetActiveMainButton(false);
			m_playerInfo.Hide();
			if (m_helpCom != null)
			{
				m_helpCom.Hide();
			}

			m_phoneCom.Hide();
		}

		//-------------------------------------------
		// 全てを非表示にする
		//-------------------------------------------
		public void HideAll()
		{
			m_request.Add(REQUEST_NAME, REQUEST_NAME, (int)eRequestID.HideAll);
		}


		//-------------------------------------------
		// メインボタン関係とウィンドウを除く全てを非表示
		//-------------------------------------------
		private void HideAllNotSubjectBackBtnExe()
		{
			// Leaves the back button as it is, while force-hiding the main buttons and background.
			SetHideMainButtonForce();
			m_playerInfo.Hide();
			if (m_helpCom != null)
			{
				m_helpCom.Hide();
			}

			m_phoneCom.Hide();
		}

		//-------------------------------------------
		// メインボタン関係とウィンドウを除く全てを非表示
		//-------------------------------------------
		public void HideAllNotSubjectBackBtn()
		{
			m_request.Add(REQUEST_NAME, REQUEST_NAME, (int)eRequestID.HideAllNotSubBackBtn);
		}

		//-------------------------------------------
		// 全てを非表示にする(強制的に非表示にするタイプ)
		//-------------------------------------------
		public void HideAllForce()
		{
			m_request.Add(REQUEST_NAME, REQUEST_NAME, (int)eRequestID.HideAllForce);
		}

		//-------------------------------------------
		// 全てを非表示にする(強制的に非表示にするタイプ)
		// リクエストを使わない即時非表示使用禁止
		// 動画再生後のみ使用してください
		//-------------------------------------------
		public void HideAllForceImmediate()
		{
			// Skips the queue and acts at once, and still does nothing before initialization.
			HideAllForceExe();
		}

		//-------------------------------------------
		// 全てを非表示にする(強制的に非表示にするタイプ)
		//-------------------------------------------
		private void HideAllForceExe()
		{
			// 初期化前は使用不可
			if(!m_isInitialized)
			{
				// The helpers are not set up before Initialize, so the immediate path returns
				// here.
				return;
			}
			
			SetActiveBackButton(false);
			m_mainButton.Hide();
			// With the main buttons hidden, the back button moves to its HideMainBtn position.
			m_backButton.SetDispPosition(eBackBtnPosType.HideMainBtn);
			m_playerInfo.Hide();
			if (m_helpCom != null)
			{
				m_helpCom.Hide();
			}

			m_phoneCom.Hide();

			// The background is turned off here directly instead of through SetActiveBg, with the
			// same null check.
			if(m_bgPanel != null)
			{
				m_bgPanel.SetActive(false);
			}
		}

		//-------------------------------------------
		// メインボタンのみ表示
		//-------------------------------------------
		public void ShowMainButton()
		{
			m_request.Add(REQUEST_NAME, REQUEST_NAME, (int)eRequestID.ShowMainBtn);
		}

		//-------------------------------------------
		// メインボタンのみ非表示
		//-------------------------------------------
		public void HideMainButton()
		{
			m_request.Add(REQUEST_NAME, REQUEST_NAME, (int)eRequestID.HideMainBtn);
		}

		//-------------------------------------------
		// メインボタンのみ非表示(強制的に非表示にするタイプ)
		//-------------------------------------------
		public void HideMainButtonForce()
		{
			m_request.Add(REQUEST_NAME, REQUEST_NAME, (int)eRequestID.HideMainBtnForce);
		}

		//-------------------------------------------
		// 戻るボタン非表示
		//-------------------------------------------
		public void HideBackButton()
		{
			// Queues HideBackBtn through the overload that takes a request detail with no data.
			AppRequestInfoFactory.stRequestDetail info = new AppRequestInfoFactory.stRequestDetail();
			info.req_id = (int)eRequestID.HideBackBtn;
			m_request.Add(REQUEST_NAME, REQUEST_NAME, info);
		}

		//-------------------------------------------
		// 戻るボタン表示
		//-------------------------------------------
		public void ShowBackButton()
		{
			AppRequestInfoFactory.stRequestDetail info = new AppRequestInfoFactory.stRequestDetail();
			info.req_id = (int)eRequestID.ShowBackBtn;
			m_request.Add(REQUEST_NAME, REQUEST_NAME, info);
		}

		//-------------------------------------------
		// 戻るボタンの取得
		//-------------------------------------------
		public GameObject GetBackButton()
		{
			// Returns the back button helper's object.
			return m_backButton.GetBackButtonObj();
		}

		//-------------------------------------------
		// メインボタン変更
		//-------------------------------------------
		// メインボタン位置情報
		private struct sMainMenuInfo
		{
			/// <summary>
			/// Boxed as request data so both values reach m_mainButton.ResetMenu together.
			/// </summary>
			public stMenuInfo info;			// メニュー情報
			public eMainBtnPosType posType;	// 座標タイプ
		}
		//-------------------------------------------
		public void ResetMainMenu(stMenuInfo info, eMainBtnPosType type)
		{
			// Nothing changes until the request is handled in Update. Until then IsExistMainButton
			// and GetMainMenuBtnList still report the old menu.
			sMainMenuInfo mainMenuInfo = new sMainMenuInfo();
			mainMenuInfo.info = info;
			mainMenuInfo.posType = type;
			AppRequestInfoFactory.stRequestDetail reqInfo = new AppRequestInfoFactory.stRequestDetail();
			reqInfo.req_id = (int)eRequestID.ResetMainMenu;
			reqInfo.data = mainMenuInfo;
			m_request.Add(REQUEST_NAME, REQUEST_NAME, reqInfo);
		}
		//-------------------------------------------
		public void ResetMainMenu(eMainBtnPosType type)
		{
			// The row of MainMenuBtnList is chosen by the position type's int value. Example: a
			// value of 1 selects the six-entry row that includes Pvp.
			stMenuInfo info = new stMenuInfo();
			info.list = new stButtonInfo[MainMenuBtnList[(int)type].Length];
			for(int ii = 0; ii < info.list.Length; ++ii)
			{
				info.list[ii].id = MainMenuBtnList[(int)type][ii];
			}

			ResetMainMenu(info, type);
		}

		//-------------------------------------------
		// サブメニュー変更
		//-------------------------------------------
		// 動作優先度が新規に登録されたメインメニュー全てであること
		public void ResetSubMenu(stMenuInfo info)
		{
			// The whole stMenuInfo is boxed as request data and handed to
			// m_mainButton.ResetSubMenu.
			AppRequestInfoFactory.stRequestDetail reqInfo = new AppRequestInfoFactory.stRequestDetail();
			reqInfo.req_id = (int)eRequestID.ResetSubMenu;
			reqInfo.data = info;
			m_request.Add(REQUEST_NAME, REQUEST_NAME, reqInfo);
		}

		//-------------------------------------------
		// メインメニューボタン追加(ゲーム専用。障害が出る事は多分無いとおもうけど気をつけてね)
		//-------------------------------------------
		public bool AddMainMenuBtn(eButtonTypeID id, int index)
		{
			// Refuses before initialization, without a factory, or with a negative index.
			if(!m_isInitialized)
			{
				return false;
			}

			if(m_btnFactory == null)
			{
				return false;
			}

			if(index < 0)
			{
				return false;
			}

			stButtonInfo[] mainBtnList = GetMainMenuBtnList();
			
			// 存在するIDかチェック
			bool isExist = IsExistMainButton(id);

			// メニュー作成
			stMenuInfo info = new stMenuInfo();
			// An existing id is moved, so the length stays the same. A new id grows the menu by
			// one, and the index may be at most the current length, which appends it.
			if(isExist)
			{
				info.list = new stButtonInfo[mainBtnList.Length];
			}
			else
			{
				if(mainBtnList.Length < index)
				{
					aeDebug.Warning("ボタン位置不正");
					return false;
				}
				info.list = new stButtonInfo[mainBtnList.Length + 1];
			}

			// 座標チェック
			if(info.list.Length > m_btnFactory.GetMainButtonPosListLength())
			{
				aeDebug.Warning("座標が足りません");
				return false;
			}

			// ボタン作成
			int bIndex = 0;
			// メインメニュー作成
			for(int ai = 0; ai < info.list.Length; ++ai)
			{
				// Example: adding D at 1 to [A,B,C] gives [A,D,B,C]. Moving C to 0 gives [C,A,B],
				// because the old C is skipped.
				if(ai == index)
				{
					info.list[ai].id = id;
				}
				else
				{
					// Skipping the id's old slot keeps a moved button from appearing twice.
					if(bIndex < mainBtnList.Length && mainBtnList[bIndex].id == id)
					{
						bIndex++;
					}
					if(bIndex < mainBtnList.Length)
					{
						info.list[ai].id = mainBtnList[bIndex].id;
					}

					bIndex++;
				}
			}

			// メニューリセット
			ResetMainMenu(info, m_btnFactory.GetMainButtonPosType());

			// True means only that the rebuild is queued; the menu itself changes in a later
			// Update.
			return true;
		}

		//-------------------------------------------
		// メインメニューボタン削除(ゲーム専用。障害が出る事は多分無いとおもうけど気をつけてね)
		//-------------------------------------------
		public void DeleteMainMenuBtn(eButtonTypeID id)
		{
			// Queued; the factory deletes the button by id when Update handles the request.
			stButtonInfo info = new stButtonInfo();
			info.id = id;
			AppRequestInfoFactory.stRequestDetail reqInfo = new AppRequestInfoFactory.stRequestDetail();
			reqInfo.req_id = (int)eRequestID.DeleteMainBtn;
			reqInfo.data = info;
			m_request.Add(REQUEST_NAME, REQUEST_NAME, reqInfo);
		}

		//-------------------------------------------
		// サブメニューボタン削除(ゲーム専用。障害が出る事は多分無いとおもうけど気をつけてね)
		//-------------------------------------------
		public void DeleteSubMenuBtn(eButtonTypeID id)
		{
			stButtonInfo info = new stButtonInfo();
			info.id = id;
			AppRequestInfoFactory.stRequestDetail reqInfo = new AppRequestInfoFactory.stRequestDetail();
			reqInfo.req_id = (int)eRequestID.DeleteSubBtn;
			reqInfo.data = info;
			m_request.Add(REQUEST_NAME, REQUEST_NAME, reqInfo);
		}

		//-------------------------------------------
		// メインボタンの座標位置を変更する
		//-------------------------------------------
		public void SetMainButtonSelfPos(stMenuInfo info)
		{
			// The menu info is boxed as request data and handed to
			// m_mainButton.SetMainButtonSelfPos.
			m_request.Add(REQUEST_NAME, REQUEST_NAME, (int)eRequestID.SetMainBtnPos, info);
		}

		//-------------------------------------------
		// 指定のメインボタンが存在するか
		//-------------------------------------------
		public bool IsExistMainButton(eButtonTypeID id)
		{
			// 初期化してなければエラー
			if(!m_isInitialized)
			{
				// Answers from the factory's current buttons, so a ResetMainMenu still in the
				// queue is not reflected yet.
				return false;
			}

			// ファクトリー作成チェック
			if(m_btnFactory == null)
			{
				return false;
			}

			// チェック
			return m_btnFactory.IsExistMainButton(id);
		}

		//-------------------------------------------
		// 指定のサブボタンが存在するか
		//-------------------------------------------
		public bool IsExistSubButton(eButtonTypeID id)
		{
			// 初期化してなければエラー
			if(!m_isInitialized)
			{
				return false;
			}

			// ファクトリー作成チェック
			if(m_btnFactory == null)
			{
				return false;
			}

			// チェック
			return m_btnFactory.IsExistSubButton(id);
		}

		//-------------------------------------------
		// サブメニューウィンドウを開いているか
		//-------------------------------------------
		public bool IsOpenSubMenuWindow()
		{
			// 初期化してなければエラー
			if(!m_isInitialized)
			{
				return false;
			}

			// チェック
			if(m_subMenuWindow == null)
			{
				return false;
			}

			// Returns false before initialization or when no sub menu window is assigned.
			return m_subMenuWindow.isOpen();
		}

		//-------------------------------------------
		// メインボタン初期化
		//-------------------------------------------
		public void InitMainButton() {
			// PVP counts as enabled when either of the two service flags allows it.
			bool isPvpEnable = true;
			AppServiceAvailable serviceAvailable = AppApplicationManager.GetServiceAvailable();
			// Pvp
			if(!serviceAvailable.IsPvpEnable() && !serviceAvailable.IsPvpPieceEnable()) {
				isPvpEnable = false;
			}

			bool isReset = false;

			if(isPvpEnable) {
				// The menu is switched only when the Pvp button's presence disagrees with the
				// service state. Because ResetMainMenu is queued, a second call before the next
				// Update sees the old menu and queues the reset again.
				if(!AppGlobalMenu.Instance().IsExistMainButton(eButtonTypeID.Pvp)) {
					AppGlobalMenu.Instance().ResetMainMenu(eMainBtnPosType.Pvp);
					AppGlobalMenu.Instance().SetHelpType(eMainBtnPosType.Pvp);
					isReset = true;
				}
			} else {
				if(AppGlobalMenu.Instance().IsExistMainButton(eButtonTypeID.Pvp)) {
					AppGlobalMenu.Instance().ResetMainMenu(eMainBtnPosType.Normal);
					AppGlobalMenu.Instance().SetHelpType(eMainBtnPosType.Normal);
					isReset = true;
				}
			}

			if(isReset) {
				// Button animations are cleared only when the menu layout was changed.
				AppGlobalMenu.Instance().SetInActiveAllMainButtonAnim();
			}
		}

		//-------------------------------------------
		// プレイヤー情報更新
		//-------------------------------------------
		public void UpdatePlayerInfo()
		{
			// Queued; handled by the UpdatePlInfo case in Update.
			m_request.Add(REQUEST_NAME, REQUEST_NAME, (int)eRequestID.UpdatePlInfo);
		}

		//-------------------------------------------
		// プレイヤー情報表示
		//-------------------------------------------
		public void ShowPlayerInfo()
		{
			m_request.Add(REQUEST_NAME, REQUEST_NAME, (int)eRequestID.ShowPlayerInfo);
		}

		//-------------------------------------------
		// プレイヤー情報非表示
		//-------------------------------------------
		public void HidePlayerInfo()
		{
			m_request.Add(REQUEST_NAME, REQUEST_NAME, (int)eRequestID.HidePlayerInfo);
		}

		//-------------------------------------------
		// プレイヤー所持仮想通貨値セット
		//-------------------------------------------
		public void SetPlayerInfoVMoney(int value)
		{
			m_request.Add(REQUEST_NAME, REQUEST_NAME, (int)eRequestID.SetPlInfoVMoney, value);
		}

		//-------------------------------------------
		// ローディング表示
		//-------------------------------------------
		public void ShowLoading(eFilterType type = eFilterType.Alpha, AppGlobalMenuLoadingComponent.eAnimID id = AppGlobalMenuLoadingComponent.eAnimID.Loading)
		{
			// The filter id is always Loading, whatever animation id is passed, while HideLoading
			// chooses the filter from the animation id.
			ShowLoadingExe(type, eFrontFilterFlgID.Loading, id, AppLocalize.GetInstance().GetMsg(1406));
		}

		//-------------------------------------------
		// ローディング表示実処理
		//-------------------------------------------
		private void ShowLoadingExe(eFilterType type, eFrontFilterFlgID id, AppGlobalMenuLoadingComponent.eAnimID animId, string str)
		{
			ShowFrontFilterExe(type, (int)id, str);

			// The filter is set up before the animation starts.
			m_loading.Show(animId);
		}

		//-------------------------------------------
		// ローディング非表示
		//-------------------------------------------
		public void HideLoading(AppGlobalMenuLoadingComponent.eAnimID id = AppGlobalMenuLoadingComponent.eAnimID.Loading)
		{
			// The animation stops only once the counter reaches 0. Since the counter never goes
			// above 1, a single call clears it.
			switch(id)
			{
			// ローディング
			case AppGlobalMenuLoadingComponent.eAnimID.Loading:
				HideFrontFilterExe((int)eFrontFilterFlgID.Loading);
				if(m_frontFilterInfo.typeInfo[(int)eFrontFilterFlgID.Loading].actCounter <= 0)
				{
					m_loading.Hide(AppGlobalMenuLoadingComponent.eAnimID.Loading, true);
				}
				break;
			
			// HTTP
			case AppGlobalMenuLoadingComponent.eAnimID.Http:
				HideFrontFilterExe((int)eFrontFilterFlgID.Http);
				if(m_frontFilterInfo.typeInfo[(int)eFrontFilterFlgID.Http].actCounter <= 0)
				{
					m_loading.Hide(AppGlobalMenuLoadingComponent.eAnimID.Http, true);
				}
				break;
			
			// ダウンロード
			case AppGlobalMenuLoadingComponent.eAnimID.DownLoad:
				HideFrontFilterExe((int)eFrontFilterFlgID.DownLoad);
				if(m_frontFilterInfo.typeInfo[(int)eFrontFilterFlgID.DownLoad].actCounter <= 0)
				{
					m_loading.Hide(AppGlobalMenuLoadingComponent.eAnimID.DownLoad, true);
				}
				break;
			}
		}

		//-------------------------------------------
		// ローディングのパネルのアルファ値設定
		// 通常は使用禁止(ローディング中にアルファを変更してしまうため)
		//-------------------------------------------
		public bool SetLoadingPanelAlpha(float value)
		{
			if(m_loading == null)
			{
				return false;
			}

			// Sets the loading helper's root panel alpha directly, outside the request queue.
			return m_loading.SetRootPanelAlpha(value);
		}

		//-------------------------------------------
		// ルートゲームオブジェクトの表示・非表示
		//-------------------------------------------
		public void SetRootActive(bool active)
		{
			// Does nothing when the root object does not exist.
			if(m_rootObject == null)
			{
				return;
			}

			// 表示の場合はゲームオブジェクトが表示になる前に動作するため実行可にして、そのから初期化する
			if(active)
			{
				// Activation happens at once because an inactive root runs no Update that could
				// process a request; deactivation is queued so pending requests are dispatched
				// first.
				m_rootObject.SetActive(true);
			}
			else
			{
				m_request.Add(REQUEST_NAME, REQUEST_NAME, (int)eRequestID.NotActive);
			}
		}

		//-------------------------------------------
		// プレイヤー情報の仮想通貨ボタンのイベント受付を切り替える
		//-------------------------------------------
		public void SetActivePlInfoVirtualMoneyBtnEvent(bool state)
		{
			if(m_playerInfo == null)
			{
				return;
			}
			// Passed straight to the player info helper, outside the request queue.
			m_playerInfo.SetActiveVirtualMoneyBtnEvent(state);
		}

		//-------------------------------------------
		// メインボタンのアニメ・エフェクトに関する処理
		//-------------------------------------------
		// メインボタンのアニメ・エフェクトをアクティブに
		public void SetActiveMainButtonAnim(eButtonTypeID type)
		{
			// The button id is boxed as request data for the ActiveMainBtn case.
			m_request.Add(REQUEST_NAME, REQUEST_NAME, (int)eRequestID.ActiveMainBtn, type);
		}

		// メインボタンのアニメ・エフェクトをすべて非アクティブに
		public void SetInActiveAllMainButtonAnim()
		{
			m_request.Add(REQUEST_NAME, REQUEST_NAME, (int)eRequestID.InActiveAllMainBtn);
		}

		// メインボタンのアニメ・エフェクトを1LOOPする(直前に操作したボタンアニメだけ発動)
		public void SetActiveMainButtonAnimBefore()
		{
			m_request.Add(REQUEST_NAME, REQUEST_NAME, (int)eRequestID.ActiveMainBtnBefore);
		}

		// メインボタンのアニメ・エフェクトを1LOOPする(現時点で操作しているボタンアニメだけ発動)
		public void SetActiveNowMainButtonAnim()
		{
			m_request.Add(REQUEST_NAME, REQUEST_NAME, (int)eRequestID.ActiveNowMainBtn);
		}

		// Quest系のメインボタンのボタングループのIconを更新
		public void UpdateQuestButtonEventBatch() {
			// Calls the main button helper directly instead of queuing.
			m_mainButton.UpdateQuestBtnEventIcon();
		}

		//-------------------------------------------
		// Debug:ボタンパプリケータIDはボタンかチェック
		//-------------------------------------------
		public bool IsButtonConnectorId(int connectorId)
		{
			// True when the main button helper maps the connector id to a button.
			if(m_mainButton.ConnectorIdToButtonId(connectorId) == eButtonTypeID.Invalid)
			{
				return false;
			}

			return true;
		}

		//-------------------------------------------
		// Debug:ボタンパプリケータの遷移処理
		//-------------------------------------------
		public bool ChangeRoom(int connectorId)
		{
			// ボタンパプリケータ
			if(m_mainButton.ConnectorIdToButtonId(connectorId) != eButtonTypeID.Invalid)
			{
				// 正確にはメインボタンの効果音とかを通した場合の遷移
				return m_mainButton.ChangeRoomConnector(connectorId);
			}
			
			// メインボタンのアニメの初期化
			if(connectorId != 25)
			{
				// Every connector id except 25 resets all main button animations first.
				m_mainButton.ResetMainButtonAnimationAll();
			}
			
			// Connector ids that map to a main button go through the main button's own change path
			// above; all others go straight to the room manager.
			return aeRoomManager.GetInstance().ChangeRoom(connectorId);
		}

		//-------------------------------------------
		// メインボタンのリストデータ取得
		//-------------------------------------------
		public stButtonInfo[] GetMainMenuBtnList()
		{
			// Returns null before initialization or without a factory; otherwise the factory's
			// current list.
			if(!m_isInitialized)
			{
				return null;
			}

			// ファクトリー作成チェック
			if(m_btnFactory == null)
			{
				return null;
			}

			return m_btnFactory.GetMainButtonList();
		}

		//-------------------------------------------
		// サブメニューのリストデータ取得
		//-------------------------------------------
		public stButtonInfo[] GetSubMenuBtnList()
		{
			if(!m_isInitialized)
			{
				return null;
			}

			// ファクトリー作成チェック
			if(m_btnFactory == null)
			{
				return null;
			}

			return m_btnFactory.GetSubButtonList();
		}

		//-------------------------------------------
		// メインボタンのポジションリストのセット
		//-------------------------------------------
		public bool SetMainButtonPosList(int index, Vector3 localPos, Vector3 localScale)
		{
			if(!m_isInitialized)
			{
				return false;
			}
			
			// ファクトリー作成チェック
			if(m_btnFactory == null)
			{
				return false;
			}
			
			// Returns false before initialization or without a factory; otherwise the factory's
			// result.
			return m_btnFactory.SetMainButtonPosList(index, localPos, localScale);
		}

		//-------------------------------------------
		// メインボタンデフォルトスケール取得(現在のポジション基準)
		//-------------------------------------------
		public Vector3 GetNowMainButtonDefScale(eButtonTypeID id)
		{
			if(!m_isInitialized)
			{
				return Vector3.zero;
			}
			
			// ファクトリー作成チェック
			if(m_btnFactory == null)
			{
				return Vector3.zero;
			}
			
			// Returns Vector3.zero before initialization or without a factory.
			return m_btnFactory.GetNowMainButtonDefScale(id);
		}

		//-------------------------------------------
		// ボタンフィルタ設定
		//-------------------------------------------
		private struct sBtnFilterInfo
		{
			/// <summary>
			/// The main-button methods always set btnEvent to the opposite of active. The
			/// sub-button methods take it from the caller, defaulting to true.
			/// </summary>
			public bool active;
	        public Color col;
			public eButtonTypeID id;
			public bool btnEvent;
		}
		// メインボタン
		private void SetMainBtnFilter(eButtonTypeID id, bool active, Color col)
		{
			sBtnFilterInfo info = new sBtnFilterInfo();
			info.id = id;
			info.active = active;
			info.col = col;
			// The private overload takes the colour; the public one below fixes it at black with
			// 0.5 alpha.
			info.btnEvent = !active;
			m_request.Add(REQUEST_NAME, REQUEST_NAME, (int)eRequestID.SetMainBtnFilter, info);
		}
		public void SetMainBtnFilter(eButtonTypeID id, bool active)
		{
			SetMainBtnFilter(id, active, new Color(0.0f, 0.0f, 0.0f, 0.5f));
		}
		
		// メインボタン全体
		public void SetMainBtnFilterAll(bool active)
		{
			SetMainBtnFilterAll(active, new Color(0.0f, 0.0f, 0.0f, 0.5f));
		}
		public void SetMainBtnFilterAll(bool active, Color col)
		{
			sBtnFilterInfo info = new sBtnFilterInfo();
			info.active = active;
			info.col = col;
			info.btnEvent = !active;
			m_request.Add(REQUEST_NAME, REQUEST_NAME, (int)eRequestID.SetMainBtnFilterAll, info);
		}

		// サブボタン
		public void SetSubBtnFilter(eButtonTypeID id, bool active, Color col, bool btnEvent = true)
		{
			sBtnFilterInfo info = new sBtnFilterInfo();
			info.id = id;
			info.active = active;
			info.col = col;
			info.btnEvent = btnEvent;
			m_request.Add(REQUEST_NAME, REQUEST_NAME, (int)eRequestID.SetSubBtnFilter, info);
		}
		public void SetSubBtnFilter(eButtonTypeID id, bool active, bool btnEvent = true)
		{
			SetSubBtnFilter(id, active, new Color(0.0f, 0.0f, 0.0f, 0.5f), btnEvent);
		}
		
		// サブボタン全体
		public void SetSubBtnFilterAll(bool active, Color col, bool bntEvent = true)
		{
			sBtnFilterInfo info = new sBtnFilterInfo();
			info.active = active;
			info.col = col;
			info.btnEvent = bntEvent;
			m_request.Add(REQUEST_NAME, REQUEST_NAME, (int)eRequestID.SetSubBtnFilterAll, info);
		}
		public void SetSubBtnFilterAll(bool active, bool btnEvent = true)
		{
			SetSubBtnFilterAll(active, new Color(0.0f, 0.0f, 0.0f, 0.5f), btnEvent);
		}

		//-------------------------------------------
		// 戻るボタンのテキスト設定
		//-------------------------------------------
		// 戻るボタンのテキスト設定
		public bool SetBackButtonText(string str)
		{
			// 初期化してなければエラー
			if(!m_isInitialized)
			{
				return false;
			}

			// ファクトリー作成チェック
			if(m_btnFactory == null)
			{
				return false;
			}

			// Null or empty text is rejected before the back button is looked up.
			if(str == null || str == string.Empty)
			{
				return false;
			}

			var info = m_btnFactory.GetBackButtonParam();
			if(info.obj == null)
			{
				return false;
			}
			// テキスト設定
			AppButtonStyleComponent btnStyle = info.obj.GetComponent<AppButtonStyleComponent>();
			if(btnStyle == null)
			{
				return false;
			}

			// Sets label 0 of the back button's style component and returns its result.
			return btnStyle.SetLabelTextAndDimensions(0, str);
		}

		//-------------------------------------------
		// プレイヤー情報の仮想通貨ボタンのテキスト設定
		//-------------------------------------------
		// 仮想通貨ボタンのテキスト設定
		public bool SetPlayerInfoVirtualMoneyBtnText(string str)
		{
			// 初期化してなければエラー
			if(!m_isInitialized)
			{
				return false;
			}

			// Returns false before initialization; otherwise the player info helper's result.
			return m_playerInfo.SetVirtualMoneyBtnText(str);
		}
		
		// 体力タイトルテキスト設定
		public bool SetPlayerInfoStaminaTitleText(string str)
		{
			// 初期化してなければエラー
			if(!m_isInitialized)
			{
				return false;
			}

			return m_playerInfo.SetStaminaTitleText(str);
		}

		// 経験値タイトルテキスト設定
		public bool SetPlayerInfoExpTitleText(string str)
		{
			// 初期化してなければエラー
			if(!m_isInitialized)
			{
				return false;
			}
			return m_playerInfo.SetExpTitleText(str);
		}

		//-------------------------------------------
		// カメラを取得する
		//-------------------------------------------
		public Camera GetCamera()
		{
			// The camera passed to every helper in Initialize.
			return m_cam;
		}

		//-------------------------------------------
		// ポップアップパネルにアタッチ
		//-------------------------------------------
		public void AttachPopupPanel(GameObject obj, bool isFilter = true, bool isGray = true, bool isDefPos = true)
		{
			// A null object is ignored, and so is any call when no popup window is assigned.
			if(obj == null)
			{
				return;
			}

			if(m_popupWindow == null)
			{
				return;
			}

			// アタッチ
			obj.transform.parent = m_popupPanel.transform;
			if(isDefPos)
			{
				// Reset to the parent's origin at unit scale so the popup sits at the panel's
				// default placement.
				obj.transform.localPosition = Vector3.zero;
				obj.transform.localScale = Vector3.one;
			}

			if(isFilter)
			{
				// All attached popups share the Normal front filter bit, and the counter does not
				// stack. Detaching any one of them hides the filter for all.
				ShowFrontFilter(isGray ? eFilterType.Alpha : eFilterType.Clear);
			}
		}

		//-------------------------------------------
		// ポップアップパネルからデアタッチ
		//-------------------------------------------
		public void DetachPopupPanel(GameObject obj, Transform parent = null, bool isDefPos = true)
		{
			if(obj == null)
			{
				return;
			}

			// デタッチ
			obj.transform.parent = parent;
			if(isDefPos)
			{
				obj.transform.localPosition = Vector3.zero;
				obj.transform.localScale = Vector3.one;
			}

			// Always hides the Normal filter, even if AttachPopupPanel ran with isFilter false;
			// hiding an id that is not shown just leaves its counter at 0.
			HideFrontFilter();
		}
		//-------------------------------------------
		public eButtonTypeID GetCurrentSelectingButton() {
			// The id tapped since the previous Update, or Invalid.
			return m_current_button;
		}

		// 魔力コンポーネント取得
		public AppGlobalMenuStaminaComponent GetStaminaComponent()
		{
			// Each component getter returns null before initialization or when the component is
			// not assigned.
			if(!m_isInitialized)
			{
				return null;
			}

			if(m_staminaCom == null)
			{
				return null;
			}

			return m_staminaCom;
		}

		// PVPのスタミナ取得
		public AppGlobalMenuPvpStaminaComponent GetPvpStaminaComponent() {
			if(!m_isInitialized) {
				return null;
			}

			if(m_pvpStaminaCom == null) {
				return null;
			}

			return m_pvpStaminaCom;
		}

		//-------------------------------------------
		// ヘルプの取得
		//-------------------------------------------
		public AppGlobalMenuHelp GetHelpComponent()
		{
			// 初期化してなければエラー
			if(!m_isInitialized)
			{
				return null;
			}
			
			if(m_helpCom == null)
			{
				return null;
			}
			
			return m_helpCom;
		}
		
		//-------------------------------------------
		// ヘルプ非表示
		//-------------------------------------------
		public void HideHelp()
		{
			if(!m_isInitialized)
			{
				return;
			}
			
			if(m_helpCom == null)
			{
				return;
			}
			
			// Queued only when help exists; the request handler checks again.
			m_request.Add(REQUEST_NAME, REQUEST_NAME, (int)eRequestID.HideHelp);
		}
		
		//-------------------------------------------
		// ヘルプ表示
		//-------------------------------------------
		public void ShowHelp(string message)
		{
			if(!m_isInitialized)
			{
				return;
			}
			
			if(m_helpCom == null)
			{
				return;
			}
			
			// The message is boxed as request data and shown by the ShowHelp case.
			m_request.Add(REQUEST_NAME, REQUEST_NAME, (int)eRequestID.ShowHelp, message);
		}

		//-------------------------------------------
		// 表示判定
		//-------------------------------------------
		public bool IsShowHelp()
		{
			if(!m_isInitialized)
			{
				return false;
			}

			if(m_helpCom == null)
			{
				return false;
			}

			// Returns false before initialization or without a help component; otherwise the
			// component's IsActive result.
			return m_helpCom.IsActive();
		}
		
		//-------------------------------------------
		// メインボタンの位置によってヘルプの表示を切り替える
		//-------------------------------------------
		public void SetHelpType(eMainBtnPosType type)
		{
			if(m_helpCom == null)
			{
				return;
			}
			
			// The position type's int value picks the help display; unlike the other help calls,
			// this is not gated on initialization.
			m_helpCom.SetDispIndex((int)type);
		}

		// 携帯情報コンポーネント取得
		public AppGlobalMenuPhone GetPhoneComponent()
		{
			if(!m_isInitialized)
			{
				return null;
			}
			
			if(m_phoneCom == null)
			{
				return null;
			}
			
			return m_phoneCom;
		}

		// 携帯情報非表示
		public void HidePhoneInfo()
		{
			if(!m_isInitialized)
			{
				return;
			}
			
			if(m_phoneCom == null)
			{
				return;
			}
			
			// Queued only after initialization and when the phone component exists.
			m_request.Add(REQUEST_NAME, REQUEST_NAME, (int)eRequestID.HidePhoneInfo);
		}

		// 携帯情報表示
		public void ShowPhoneInfo()
		{
			if(!m_isInitialized)
			{
				return;
			}

			if(m_phoneCom == null)
			{
				return;
			}

			// Like HidePhoneInfo, this is queued only after initialization and when the phone
			// component exists.
			m_request.Add(REQUEST_NAME, REQUEST_NAME, (int)eRequestID.ShowPhoneInfo);
		}
	}
}
