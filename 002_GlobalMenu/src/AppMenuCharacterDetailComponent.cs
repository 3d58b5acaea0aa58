/*
 * Runs a character detail screen by driving child menus through requests queued in AppRequestInfo
 * under REQUEST_NAME, and drains those requests every frame in UpdateRequest. The child menus are
 * a root menu, an ability-set step menu and an ability detail menu. InitFirst, or InitAll, which
 * stores everything first and then calls InitFirst, sets the status to WaitStandby and starts the
 * root and ability detail menus. Each child reports back through OnStandbyMenu, which sets a bit
 * in m_isFirstInit; once the root and detail bits are both set, the owner's standby callback runs
 * and, in InitAll mode, Initialize follows. Initialize forwards the unit data to the root menu,
 * and OnInitializedMenu moves the status to ActionRoot, the only status from which the ability
 * menus or back can be entered. Release drops the children and sets the status back to Invalid so
 * that setup can run again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AppMenuCharacterDetailComponent : AppMonoBehaviourBaseMenuExtend {
	/// <summary>
	/// Used both as the queue name UpdateRequest reads from and as the sender name on requests sent
	/// to child components.
	/// </summary>
	public const string REQUEST_NAME = "AppMenuCharacterDetailComponent";

	//*************************************************************
	//	定数.
	//*************************************************************
	//ボタンID.
	public enum eButtonID {
		RecipesMenuBtnTop	= 100,
	};

	//メニューID.
	private enum eMenuID {
		/// <summary>
		/// These values are bit positions in m_isFirstInit: RootMenu gives 1, AbilityMenu gives 2
		/// and AbilityDetailMenu gives 4.
		/// </summary>
		RootMenu			= 0,
		AbilityMenu,
		AbilityDetailMenu,

		MaxMenu,
	};

	//状態ID.
	public enum eStatusID {
		/// <summary>
		/// These values are stored through SetRno and read back as m_rno0; the request handlers
		/// compare against them to decide whether to act or ignore a request.
		/// </summary>
		Invalid	= 0,
		WaitStandby,
		Standby,
		WaitInitialized,

		ActionRoot,					//メニュー:ルート.
		ActionAbility,				//メニュー:アビリティ.
		ActionAbilityDetail,		//メニュー:アビリティ詳細.

		WaitRecipesInit,			//メニュー:Waitレシピ.
		WaitAbilitySetInit,			//メニュー:Waitアビリティセット.

		MenuEnd,
	} ;

	//リクエストID.
	public enum eRequestID {
		/// <summary>
		/// Values carried in req.detail.req_id and dispatched by UpdateRequest.
		/// </summary>
		InitFirst	= 0,
		Initialize,
		InitAll,
		TransRecipes,
		TransAbilitySet,
		TransAbilityDetail,
		UpdateUnitInfo,
		BackMenu,
		SetStatusActionRoot,
	};

	//アセットロードID.
	private enum eAssetsLoadID {
		FaceIcon		= 0,
	};

	//初期化リクエスト.
	private enum eInitMode {
		/// <summary>
		/// InitAll is chosen only by the InitAll request; it changes InitFirst's early return,
		/// makes OnStandbyMenu call Initialize automatically, and applies camDepth to the camera.
		/// </summary>
		InitNormal		= 0,
		InitAll,
	};

	/// <summary>
	/// Gasha and Battle skip DropUnitNew in Initialize, and Battle also sets rootPanelDepth to 1
	/// for the ability detail menu.
	/// </summary>
	public enum eMode {
		Normal = 0,
		Gasha,
		OtherMenu,
		Battle,
	};

	//*************************************************************
	//	変数.
	//*************************************************************
	//カメラ.
	[SerializeField]
	private Camera							m_cam	= null;

	//キャラクタータブのシーン表示オブジェクト.
	[SerializeField]
	private GameObject						m_rootMenuObj	= null;
	[SerializeField]
	private GameObject						m_rootMenuPanelObj  = null;
	[SerializeField]
	private GameObject						m_abilityMenuPanelObj	= null;

	//引き渡された情報.
	private sSettingInfo					m_settingInfo;
	/// <summary>
	/// Overwritten by each InitFirst, Initialize or InitAll request before it is handled, so a
	/// plain Initialize request after InitAll switches back to InitNormal.
	/// </summary>
	private eInitMode						m_initMode;

	//メニューキャラクタールートコンポーネント.
	private AppMenuCharacterDetailRootComponent	m_rootMenuCom = null;

	//アビリティセットオブジェクト.
	private GameObject						m_abilitySetMenuObj = null;										//オブジェクト.
	/// <summary>
	/// Created lazily by the first TransAbilitySetMenu rather than in InitFirst, so it stays null
	/// until the ability set is first opened.
	/// </summary>
	private AppMenuAbilitySet.AppMenuAbilitySetStepComponent	m_abilitySetMenuCom = null;			//コンポーネント.

	//アビリティ詳細オブジェクト.
	private GameObject						m_abilityDetailMenuObj = null;									//オブジェクト.
	/// <summary>
	/// Created during InitFirst, and required for the first standby to complete.
	/// </summary>
	private AppMenuAbilityDetailComponent	m_abilityDetailMenuCom = null;									//コンポーネント.

	//ユニット情報.
	private sUnitDetailInfo					m_unitInfo;

	//初期化待ち.
	private int								m_isFirstInit;

	//モード.
	private eMode							m_mode;

	//全部一気に出す用.
	private sInitAllInfo					m_initAllInfo;

	//*************************************************************
	//	Core.
	//*************************************************************
	// Use this for initialization
	private void Start () {
	}
	
	//更新.
	// Update is called once per frame
	private void Update () {
		//リクエスト更新.
		UpdateRequest();
	}
	
	//D延長.
	public override void OnDestroy() {
		//親呼び出し.
		base.OnDestroy();
	}

	//解放.
	public void Release() {
		//無条件で閉じる.
		m_isInitialized	= false;

		//共通のRNOを書き換える.
		SetRno((int)eStatusID.Invalid);												//共通ステータス無効.
		// Setting both the Rno and the menu status to Invalid lets the checks at the top of
		// InitFirst pass, so the next InitFirst runs the full setup again.
		SetMenuStatusID(eMenuStatusID.Invalid);					//標準状態更新.

		//メニューキャラクタールートコンポーネント.
		if(m_rootMenuCom != null) {
			//本体解放.
			m_rootMenuCom.Release();

			m_rootMenuCom	= null;
		}

		//アビリティセットメニューオブジェクト.
		if(m_abilitySetMenuCom != null) {
			//本体解放.
			m_abilitySetMenuCom.Release();

			m_abilitySetMenuCom	= null;
		}

		if(m_abilitySetMenuObj != null) {
			//キャッシュさせる.
			AppShareCacheObject.Instance().DeleteObject(m_abilitySetMenuObj);

			m_abilitySetMenuObj	= null;
		}

		//アビリティ詳細メニューオブジェクト.
		if(m_abilityDetailMenuCom != null) {
			//本体解放.
			m_abilityDetailMenuCom.Release();

			m_abilityDetailMenuCom	= null;
		}

		if(m_abilityDetailMenuObj != null) {
			//キャッシュさせる.
			AppShareCacheObject.Instance().DeleteObject(m_abilityDetailMenuObj);

			m_abilityDetailMenuObj	= null;
		}

		//ボタンイベント情報削除.
		DeleteButtonEventGroup();

		//バックボタンイベント解放.
		GlobalMenu.AppGlobalMenu.ReleaseBackButtonEvent(OnSelBackButton);
	}

	//リクエスト処理.
	private void	UpdateRequest() {
		//要求確認.
		AppRequestInfoFactory.stRequestInfo	req	= new AppRequestInfoFactory.stRequestInfo();

		// Keeps taking requests until Get returns false, so several queued requests are all
		// handled within the same Update.
		while(AppRequestInfo.Instance().Get(REQUEST_NAME, ref req) == true) {
			//内容によって処理を分ける.
			eRequestID	reqID	= (eRequestID)req.detail.req_id;

			switch(reqID) {
			case eRequestID.InitFirst:
				//初期化モード.
				m_initMode	= eInitMode.InitNormal;

				//オリジナルで初期化処理.
				InitFirst(req.detail.data);
				break;
			case eRequestID.Initialize:
				//初期化モード.
				m_initMode	= eInitMode.InitNormal;

				//オリジナルで初期化処理.
				Initialize(req.detail.data);
				break;
			// Stores the whole sInitAllInfo, then runs InitFirst with its settingInfo; the stored
			// detailInfo and camDepth are used later.
			case eRequestID.InitAll:
				//初期化モード.
				m_initMode	= eInitMode.InitAll;

				//オリジナルで初期化処理.
				InitAll(req.detail.data);
				break;
			case eRequestID.BackMenu:
				//メニューに戻る.
				ReqBackMenu();
				break;
			case eRequestID.TransRecipes:
				//レシピメニューに遷移.
				TransRecipesMenu();
				break;
			case eRequestID.TransAbilitySet:
				//アビリティセットメニューに遷移.
				TransAbilitySetMenu();
				break;
			case eRequestID.UpdateUnitInfo:
				//ユニット情報更新.
				UpdateUnitInfo((sUnitDetailInfo)req.detail.data);
				break;
			case eRequestID.TransAbilityDetail:
				//アビリティ詳細メニューに遷移.
				TransAbilityDetailMenu((AppMenuAbilityDetailComponent.sDetailInfo)req.detail.data);
				break;
			// Queued by OnSelBackMenu after a child menu closes, so the status returns to
			// ActionRoot on a later pass through this loop.
			case eRequestID.SetStatusActionRoot:
				//ステータスを強制的に戻す.
				SetRno((int)eStatusID.ActionRoot);
				break;
			};
		}
	}

	//初回のみ呼ばれる初期化処理.
	public  override void InitFirst(object data = null) {
		//初回初期化済みをチェック.
		if(GetMenuStatusID() != eMenuStatusID.Invalid || GetMenuStatusID() == eMenuStatusID.Standby) {
			//一気に出すときはそのまま初期表示.
			if(m_initMode != eInitMode.InitAll) {
				// In normal mode a repeated InitFirst is ignored. In InitAll mode the screen
				// reopens by going straight to Standby and calling Initialize with the stored
				// detailInfo, without creating the child menus again.
				return;
			}

			//メニュー状態をStandbyに変更.
			SetMenuStatusID(eMenuStatusID.Standby);

			//メニュー待機状態にする.
			SetRno((int)eStatusID.WaitStandby);

			//データを取得.
			Initialize(m_initAllInfo.detailInfo);
		
			return;
		}

		//Rno0をチェック.
		if(m_rno0 != (int)eStatusID.Invalid) {
			// Refuses to run setup while the status machine is in any state other than Invalid.
			return;
		}

		//バックボタンイベントを仕込む.
		GlobalMenu.AppGlobalMenu.Instance().RegistBackButtonEvent(OnSelBackButton);

		//ボタンイベント情報削除.
		DeleteButtonEventGroup();

		//引き渡された情報.
		m_settingInfo.Set((sSettingInfo)data);

		//カメラの位置を変更.
		m_cam.transform.localPosition	= m_settingInfo.camDetailPos;

		//初回初期化通知フラグを降ろす.
		m_isFirstInit	= 0;

		//メニュー待機状態にする.
		SetRno((int)eStatusID.WaitStandby);

		//メニュー状態をStandbyに変更.
		SetMenuStatusID(eMenuStatusID.Standby);

		//ルートメニューとアビリティ詳細メニューの生成.
		if(InitFirstRootMenu() == false || InitFirstAbilityDetailMenu() == false) {
			//解放開始させて閉じる.
			Release();
		}
	}

	//ルートメニューの初回初期化.
	private bool	InitFirstRootMenu() {
		// Returns false when the root object or its component is missing, and InitFirst then calls
		// Release. Returning true only means the InitFirst request was queued; completion is
		// reported later through OnStandbyMenu.
		if(m_rootMenuObj == null) {
			return	false;
		}

		//コンポーネント取得.
		m_rootMenuCom	= m_rootMenuObj.GetComponent<AppMenuCharacterDetailRootComponent>();

		if(m_rootMenuCom == null) {
			return	false;
		}

		//初期化情報セット.
		AppMenuCharacterDetailRootComponent.sSettingInfo	initInfo;
		initInfo	= new AppMenuCharacterDetailRootComponent.sSettingInfo();
		initInfo.cam			= m_cam;
		initInfo.parent			= m_rootMenuObj;
		// These delegates are how the root menu reports back; OnStandbyMenu and OnInitializedMenu
		// tell it apart from the other children by Equals.
		initInfo.standbyPrg	= new OnStandby(OnStandbyMenu);
		initInfo.initializedPrg	= new OnInitialized(OnInitializedMenu);
		initInfo.backEndPrg		= new OnSelectBackEnd(OnSelBackMenu);
		initInfo.endPrg			= new OnSelectEnd(OnSelEndMenu);

		//初回初期化要求.
		AppRequestInfo.Instance().Add(REQUEST_NAME, typeof(AppMenuCharacterDetailRootComponent).Name, (int)AppMenuCharacterDetailRootComponent.eRequestID.InitFirst, initInfo);

		return	true;
	}

	//アビリティセットメニューの初回初期化.
	private bool	InitFirstAbilitySetMenu() {
		// Loads and first-initializes only when the object does not yet exist; on later opens it
		// returns true at once, and TransAbilitySetMenu goes straight to Initialize.
		if(m_abilityMenuPanelObj == null) {
			return	false;
		}

		if(m_abilitySetMenuObj == null) {
			m_abilitySetMenuObj	= (AppShareCacheObject.Instance().GetMenuObject("Prefabs/Menu/CharacterDetail/AbilitySet/AbilitySetMenuRoot"));

			if(m_abilitySetMenuObj == null) {
				return	false;
			}

			//コンポーネント取得.
			m_abilitySetMenuCom	= m_abilitySetMenuObj.GetComponent<AppMenuAbilitySet.AppMenuAbilitySetStepComponent>();

			if(m_abilitySetMenuCom == null) {
				return	false;
			}

			//初回初期化.
			m_abilitySetMenuCom.SetDefault();
			m_abilitySetMenuObj.SetActive(true);

			//初期化情報.
			AppMenuAbilitySet.AppMenuAbilitySetStepComponent.sSettingInfo	info;
			info											= new AppMenuAbilitySet.AppMenuAbilitySetStepComponent.sSettingInfo();
			info.callback									= new AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo();
			info.callback.onStandby							= OnStandbyMenu;
			info.callback.onInitialized						= OnInitializedMenu;
			// No end callback is set, so the ability set can only report standby, initialized and
			// back.
			info.callback.onSelBackEnd						= OnSelBackMenu;

			m_abilitySetMenuObj.SetActive(true);

			//初回初期化要求.
			AppRequestInfo.Instance().Add(REQUEST_NAME, typeof(AppMenuAbilitySet.AppMenuAbilitySetStepComponent).Name, (int)AppMenuAbilitySet.AppMenuAbilitySetStepComponent.eRequestID.InitFirst, info);
		}

		return	true;
	}

	//アビリティ詳細メニューの初回初期化.
	private bool	InitFirstAbilityDetailMenu() {
		// Unlike the other children, this menu is started by a direct InitFirst call rather than a
		// queued request.
		if(m_abilityDetailMenuObj == null) {
			m_abilityDetailMenuObj	= (AppShareCacheObject.Instance().GetMenuObject("Prefabs/Menu/AbilityList/AbilityListDetail/AbilityDetail"));

			if(m_abilityDetailMenuObj == null) {
				return	false;
			}

			//コンポーネント取得.
			m_abilityDetailMenuCom	= m_abilityDetailMenuObj.GetComponent<AppMenuAbilityDetailComponent>();

			if(m_abilityDetailMenuCom == null) {
				return	false;
			}

			//初回初期化.
			m_abilityDetailMenuCom.SetDefault();

			//初期化情報.
			AppMenuAbilityDetailComponent.sSettingInfo	info;
			info										= new AppMenuAbilityDetailComponent.sSettingInfo();
			// Reads m_settingInfo, which InitFirst fills before calling this method.
			info.camPos									= m_settingInfo.camAbiDetailPos;
			info.stanby_prg								= OnStandbyMenu;
			// With a null initialized callback, this menu never reaches OnInitializedMenu;
			// TransAbilityDetailMenu sets its status directly instead.
			info.initialized_prg						= null;
			info.back_end_prg							= OnSelBackMenu;
			info.end_prg								= null;

			m_abilityDetailMenuCom.InitFirst(info);
		}

		return	true;
	}

	//初回１回のみ実行する初期化処理（単体起動時に呼ぶ用).
	public override void	Initialize(object data = null, cCallbackInfo callback = null) {
		// When the root panel is missing, the method returns before m_isInitialized is set, so
		// TransAbilitySetMenu will keep refusing.
		if(m_rootMenuPanelObj == null) {
			return;
		}

		//初期化完了.
		m_isInitialized	= true;

		//情報をセット.
		if(data != null) {
			// data must be a boxed sDetailInfo; a null data keeps the previously stored unit and
			// mode.
			m_unitInfo.Set(((sDetailInfo)data).unitDetailInfo);
			m_mode	= (((sDetailInfo)data).mode);

			// DropUnitNew runs only outside Gasha and Battle modes and only when the unit's owner
			// id equals the current user's id.
			if ((m_mode != eMode.Gasha) && (m_mode != eMode.Battle) && (m_unitInfo.unitInfo.playerData.GetUserId() == AppApplicationManager.GetUserDataInstance().GetUserId())) {
				m_unitInfo.unitInfo.unitData.DropUnitNew();
			}
		}

		// All four callbacks are replaced together, including with nulls if the callback object
		// leaves some unset.
		if(callback != null) {
			m_settingInfo.standbyPrg		= callback.onStandby;
			m_settingInfo.initializedPrg	= callback.onInitialized;
			m_settingInfo.endPrg			= callback.onSelEnd;
			m_settingInfo.backEndPrg		= callback.onSelBackEnd;
		}

		//単体起動のみカメラデプス書き換える.
		if(m_initMode == eInitMode.InitAll) {
			// The same depth is applied again in OnSelBackMenu when returning from the ability
			// detail.
			m_cam.depth	= (float)m_initAllInfo.camDepth;
		}

		//ヘルプ非表示.
		GlobalMenu.AppGlobalMenu.Instance().HideHelp();

		//各メニューの初期化処理を行わせる.
		SetRno((int)eStatusID.WaitInitialized);

		//メニュー状態をActiveに変更.
		SetMenuStatusID(eMenuStatusID.Active);

		//ルートメニューの初期化にルートメニューデータを引き渡す.
		AppRequestInfo.Instance().Add(REQUEST_NAME, typeof(AppMenuCharacterDetailRootComponent).Name, (int)AppMenuCharacterDetailRootComponent.eRequestID.Initialize, data);
	}

	//初期化サブ.
	private void	InitAll(object data) {
		//データを一括に引き渡し.
		m_initAllInfo.Set((sInitAllInfo)data);

		//初期化.
		InitFirst(m_initAllInfo.settingInfo);
	}

	//ボタンイベント情報削除.
	private void	DeleteButtonEventGroup() {
		//削除.
		AppButtonEventManager.Instance().DeleteGroup((int)AppBtnEventGpPri.ePri.CharacterDetail);
		// Both the CharacterDetail and CharacterDetailTab groups are cleared, so neither keeps
		// stale button handlers.
		AppButtonEventManager.Instance().DeleteGroup((int)AppBtnEventGpPri.ePri.CharacterDetailTab);
	}
	//ユニット情報更新.
	private void	UpdateUnitInfo(sUnitDetailInfo info) {
		//情報更新.
		m_unitInfo.Set(info);
	}

	//レシピメニューへの遷移リクエスト.
	private void	TransRecipesMenu() {
	}

	//アビリティメニューへの遷移リクエスト.
	private void	TransAbilitySetMenu() {
		//初期化済みチェック.
		if(m_isInitialized == false) {
			return;
		}

		//待機状態のみ処理受け付ける.
		if(m_rno0 != (int)eStatusID.ActionRoot) {
			// Any request that arrives while the status is not ActionRoot, for example during
			// WaitAbilitySetInit, is dropped rather than delayed.
			return;
		}

		//アビリティセットメニューの生成.
		if(InitFirstAbilitySetMenu() == false) {
			return;
		}

		//状態変更.
		SetRno((int)eStatusID.WaitAbilitySetInit);

		//アビリティセットパネルを表示させる.
		m_abilityMenuPanelObj.SetActive(true);

		//情報セット.
		AppMenuAbilitySet.AppMenuAbilitySetStepComponent.sInitializeInfo	info;
		info								= new AppMenuAbilitySet.AppMenuAbilitySetStepComponent.sInitializeInfo();
		// The unit info is passed by value, but the ability list inside it is the same List
		// instance.
		info.unitInfo.Set(m_unitInfo);
		info.callback						= new AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo();
		info.callback.onStandby				= OnStandbyMenu;
		info.callback.onInitialized			= OnInitializedMenu;
		info.callback.onSelBackEnd			= OnSelBackMenu;

		//初期化要求.
		AppRequestInfo.Instance().Add(REQUEST_NAME, typeof(AppMenuAbilitySet.AppMenuAbilitySetStepComponent).Name, (int)AppMenuAbilitySet.AppMenuAbilitySetStepComponent.eRequestID.Initialize, info);
	}

	//アビリティ詳細メニューへの遷移リクエスト.
	private void	TransAbilityDetailMenu(AppMenuAbilityDetailComponent.sDetailInfo info) {
		//オブジェクト&コンポーネントのチェック.
		if(m_abilityDetailMenuObj == null) {
			// Both objects come from InitFirstAbilityDetailMenu; if that failed, requests to open
			// the detail do nothing.
			return;
		}

		if(m_abilityDetailMenuCom == null) {
			return;
		}

		//ルートを表示させる.
		m_abilityDetailMenuObj.SetActive(true);

		//共通情報.
		AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo	cb	= new AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo();
		cb.onStandby		= OnStandbyMenu;
		cb.onInitialized	= null;
		cb.onSelBackEnd		= OnSelBackMenu;
		cb.onSelEnd			= null;

		AppMenuAbilityDetailComponent.sDetailInfo	detailInfo	= info;
		if (m_mode == eMode.Battle) {
			// Only Battle mode overrides the panel depth; other modes keep whatever value the
			// caller sent.
			detailInfo.rootPanelDepth = 1;
		}

		//詳細の初期化.=キャラ詳細モード、お気に入り許可しないでセット.
		detailInfo.mode	= AppMenuAbilityDetailComponent.eMode.CharDetail;
		detailInfo.inVisibleFavorite	= true;
		// onInitialized is null here as well, so the status change below is what moves the screen
		// into ActionAbilityDetail.
		m_abilityDetailMenuCom.Initialize(detailInfo, cb);

		//ステータスをアビリティ詳細に移す.
		SetRno((int)eStatusID.ActionAbilityDetail);
	}

	//戻るリクエスト.
	private void	ReqBackMenu() {
		//状態チェック.
		if(m_rno0 != (uint)eStatusID.ActionRoot) {
			// Back is honoured only from ActionRoot, so it cannot close the screen while a child
			// menu is open or still starting.
			return;
		}

		//自身を非表示.
		GetRootObject().SetActive(false);

		//状態をバック戦直後に状態を変更.
		SetRno((int)eStatusID.Standby);

		//メニュー状態をStandbyに変更.
		SetMenuStatusID(eMenuStatusID.Standby);

		//閉じる.
		if(m_settingInfo.backEndPrg != null) {
			// The owner receives this component and decides what to do after the screen is hidden.
			m_settingInfo.backEndPrg(this);
		}
	}

	//デフォルト情報に戻す.
	public bool	SetDefault() {
		// A missing root panel returns false with nothing hidden; a missing ability panel returns
		// false after the root panel has already been hidden.
		if(m_rootMenuPanelObj == null) {
			return	false;
		}

		//非表示にしてく.
		m_rootMenuPanelObj.SetActive(false);

		//アビリティセットを隠す.
		if(m_abilityMenuPanelObj == null) {
			return	false;
		}

		m_abilityMenuPanelObj.SetActive(false);

		return	true;
	}
	//バックボタンを押せる場合の処理.
	private void OnSelBackButton() {
		//自身のステータスをチェック.
		switch((eStatusID)m_rno0) {
		// In ActionRoot the hardware back is forwarded to the root menu as BackMenu; any other
		// status does nothing here.
		case eStatusID.ActionRoot:
			AppRequestInfo.Instance().Add(REQUEST_NAME, typeof(AppMenuCharacterDetailRootComponent).Name, (int)AppMenuCharacterDetailRootComponent.eRequestID.BackMenu, null);
			break;
		case eStatusID.ActionAbility:
			break;
		};
	}

	//***********************************
	//	コンポーネントコールバック.
	//***********************************
	//初期化処理が終了待機された.
	private void	OnStandbyMenu(object obj) {
		//どのオブジェクトかを判別.
		///ルート.
		if(m_rootMenuCom.Equals(obj)) {
			// Standby reports can come in any order, so each one sets its own bit.
			m_isFirstInit	|= 1 << (int)eMenuID.RootMenu;
		}
		///アビリティセット.
		else if(m_abilitySetMenuCom != null && m_abilitySetMenuCom.Equals(obj)) {
			m_isFirstInit	|= 1 << (int)eMenuID.AbilityMenu;
		}
		///アビリティ詳細.
		else if(m_abilityDetailMenuCom.Equals(obj)) {
			m_isFirstInit	|= 1 << (int)eMenuID.AbilityDetailMenu;
		}

		//全部ロード済みかをチェック.
		int	info	= 0;
        // Target mask 1 | 4 = 5. Root reports, giving 1; detail reports, giving 5, which matches.
        // A later ability-set standby raises the value to 7, so the owner callback does not run
        // again.
        info	|= 1 << (int)eMenuID.RootMenu;
		info	|= 1 << (int)eMenuID.AbilityDetailMenu;

		if(m_isFirstInit != info) {
			return;
		}

		//自身のコールバック実行.
		if(m_settingInfo.standbyPrg != null) {
			m_settingInfo.standbyPrg(this);
		}

		//単体起動.
		if(m_initMode == eInitMode.InitAll) {
			//初期化処理.
			Initialize(m_initAllInfo.detailInfo);
		}
	}

	//準備処理が終了した.
	private void	OnInitializedMenu(object obj) {
		//ルート.
		if(m_rootMenuCom.Equals(obj)) {
			//メニュー状態をActiveにする.
			SetRno((int)eStatusID.ActionRoot);

			//コールバック通知.
			if(m_settingInfo.initializedPrg != null) {
				// Only the root menu's initialization is passed on to the owner.
				m_settingInfo.initializedPrg(this);
			}
		}
		//アビリティセット.
		else if(m_abilitySetMenuCom != null) {
			if(m_abilitySetMenuCom.Equals(obj)) {
				//メニュー状態をActiveにする.
				SetRno((int)eStatusID.ActionAbility);
			}
		}

		//モードによってバックボタンとお気に入りを使用するかを変更.
		switch(m_mode) {
		//ノーマル.
		case	eMode.Normal:
		// All four modes share this branch, so the back button is shown in every mode.
		case	eMode.Gasha:
		case	eMode.OtherMenu:
		case	eMode.Battle:
			//バックボタンを表示させる.
			GlobalMenu.AppGlobalMenu.Instance().ShowBackButton();

			//初回チュートリアル後のみ戻るを使用不可.
			if ((AppModuleTutorialHelper.IsEnd_Tutorial ("tutorial.renewal_st.afterIg") == false)
				&& (AppMenuTutorialStateHelper.IsAbilitySetTutorialPhaseEnd() == false)) {
				// Back is disabled only while both tutorial checks return false; the back key is
				// turned off and the button is greyed to half colour.
				AppApplicationManager.SetActiveBackKey(false);
				AppModuleSpriteHelper.SetButtonActive (GlobalMenu.AppGlobalMenu.Instance().GetBackButton(), false);
				AppModuleSpriteHelper.SetButtonColor (GlobalMenu.AppGlobalMenu.Instance().GetBackButton(), AppModuleSpriteHelper.eButtonColor.HalfColor);
			}
			break;
		};
	}

	//メニューを閉じるボタンが選ばれた.
	private void	OnSelBackMenu(object obj) {
		//各機能の戻りを記憶.
		switch((eStatusID)m_rno0) {
		// The root menu receives the ability set's current ability list through ReversMenu, and
		// the status reset is queued to this component.
		case eStatusID.ActionAbility:
			//アビリティセットのデータを渡す.
			AppRequestInfo.Instance().Add(REQUEST_NAME, typeof(AppMenuCharacterDetailRootComponent).Name, (int)AppMenuCharacterDetailRootComponent.eRequestID.ReversMenu, m_abilitySetMenuCom.GetAbilityInfoList());

			//ステータスを戻してあげる.
			AppRequestInfo.Instance().Add(REQUEST_NAME, REQUEST_NAME, (int)eRequestID.SetStatusActionRoot, null);
			break;
		case eStatusID.ActionAbilityDetail:
			//カメラのデプスを書き換えてあげる.
			if(m_initMode == eInitMode.InitAll) {
				m_cam.depth	= (float)m_initAllInfo.camDepth;
			}

			//更新してあげる.
			AppRequestInfo.Instance().Add(REQUEST_NAME, typeof(AppMenuCharacterDetailRootComponent).Name, (int)AppMenuCharacterDetailRootComponent.eRequestID.ReversMenu, null);

			//ステータスを戻してあげる.
			AppRequestInfo.Instance().Add(REQUEST_NAME, REQUEST_NAME, (int)eRequestID.SetStatusActionRoot, null);
			break;
		};
	}

	//処理が終了した.
	private void	OnSelEndMenu(object obj) {
	}

	//******************************************************
	//	サブ構造体.
	//******************************************************
	//設定情報.
	public struct sSettingInfo {
		//詳細時の撮影用カメラ.
		public Vector3							camDetailPos;

		//アビリティ詳細時の撮影用カメラ.
		public Vector3							camAbiDetailPos;

		//各メニューの初期化通知用コールバック.
		public OnStandby						standbyPrg;

		//メニューの初期化通知
		public OnInitialized					initializedPrg;

		//選んだ終了通知（戻る）.
		public OnSelectBackEnd					backEndPrg;

		//選んだ終了通知（通常終了）.
		public OnSelectEnd						endPrg;

		//セットされた情報を引き渡す.
		public void	Set(sSettingInfo info) {
			// Copies all six fields, so a null callback in info also clears the stored one.
			camDetailPos		= info.camDetailPos;
			camAbiDetailPos		= info.camAbiDetailPos;
			standbyPrg		= info.standbyPrg;
			initializedPrg	= info.initializedPrg;
			backEndPrg		= info.backEndPrg;
			endPrg			= info.endPrg;
		}
	};

	//詳細表示するユニット情報.
	public struct sUnitDetailInfo {
		//表示するユニット情報.
		public AppStateInfo.stUnitInfo			unitInfo;

		//所持しているアビリティリスト.
		public List<AppAbilityUserData>			abilityList;

		//他からセットされた情報をコピーする.
		public void	Set(sUnitDetailInfo info) {
			//情報セット.
			unitInfo	= info.unitInfo;
			// Only the reference is copied, so both structs share the same ability List.
			abilityList	= info.abilityList;
		}
	};

	//初期化情報.
	public struct	sDetailInfo {
		//ユニット詳細情報.
		public sUnitDetailInfo		unitDetailInfo;
		public	eMode		mode;

		public void	Set(sDetailInfo info) {
			//情報セット.
			unitDetailInfo.Set(info.unitDetailInfo);
			// The nested unit info goes through its own Set, so the ability list stays shared.
			mode	= info.mode;
		}
	}

	//一気に出す初期化情報.
	public struct	sInitAllInfo {
		//表示終了後のカメラの描画深度.
		public int					camDepth;

		//引継ぎ情報.
		///詳細設定情報.
		public sSettingInfo			settingInfo;
		///ユニット詳細情報.
		public sDetailInfo			detailInfo;

		//セット.
		public void	Set(sInitAllInfo info) {
			// camDepth is what Initialize and OnSelBackMenu apply to the camera in InitAll mode.
			camDepth	= info.camDepth;

			settingInfo.Set(info.settingInfo);
			detailInfo.Set(info.detailInfo);
		}
	};
}
