/*
 * Runs the my-page menu screen. InitFirst loads and parents the banner, deck and bonus-popup
 * prefabs, wires the sub-menu items, and ends in Standby. Initialize shows the panel and starts
 * either a master-data check (while the renewal tutorial is unfinished) or the my-page info
 * request. Results pass through a chain of callbacks: request success, banner update, deck update,
 * tutorial asset load or login-bonus check, bonus popups, tutorial or event demos, news check, and
 * finally ShowMyPage or ShowTutorialMyPage. OnSelectButton and OnSelBackKey branch on m_rno0,
 * compared against the eStatusID values the flow passes to SetRno. Requests queued under
 * REQUEST_NAME are drained every frame by UpdateRequest.
 */
using UnityEngine;
using System.Collections.Generic;

public class AppMenuMyPageRootComponent : AppMonoBehaviourBaseMenuExtend
{
	/// <summary>
	/// UpdateRequest reads requests from AppRequestInfo under this key, and every
	/// AppRequestInfo.Add in this class passes it as the first argument.
	/// </summary>
	public const string	REQUEST_NAME = "AppMenuMyPageRootComponent";

	//ボタンID.
	public enum eBonusID
	{
		/// <summary>
		/// Each value is a bit position in m_bonusAssetsEndFlag: Login is bit 0 (value 1) and Event
		/// is bit 1 (value 2).
		/// </summary>
		Login = 0,		//通常ボーナス依頼ID.
		Event,			//イベント限定ボーナス依頼ID.

		/// <summary>
		/// MaxType (2) is the number of bits OnEndBonusInfoUpdate waits for before it shows a bonus
		/// popup.
		/// </summary>
		MaxType
	}

	//ボタンID.
	public enum eButtonID
	{
		popupCharDetailBtn = 0,			//ポップアップキャラボタン.
		popupDeckEditBtn,				//ポップアップデッキ編集ボタン.
		popupCloseBtn,					//ポップアップ閉じるボタン.

		/// <summary>
		/// These two values are handed to the bonus popups as their close-button priorities in the
		/// MyPage button group.
		/// </summary>
		loginBonusCloseBtn,				//ログインボーナス:閉じるボタン.
		eventBonusCloseBtn,				//イベントログインボーナス閉じるボタン.

		/// <summary>
		/// Sub-menu button priority is subMenuTop plus the loop index in InitFirstSubMenu, so
		/// indices 0, 1 and 2 get 50, 51 and 52.
		/// </summary>
		subMenuTop		= 50,

		bannerItemTop		= 100,
	}

	//Requestタイプ.
	public enum eRequestID
	{
		/// <summary>
		/// UpdateRequest maps each value to a handler. OnEndLoginBonusPopup posts
		/// ShowEventBonusPopup with REQUEST_NAME in both name slots, and OnEndPopupDeckEdit posts
		/// ReversDeckEdit.
		/// </summary>
		ReversCharacterDetail = 0,
		ReversDeckEdit,
		ShowEventBonusPopup,
		EndAchieveWebView,
		CancelAchieveWebView,
	}

	//初期化処理の種類.
	public enum eInitType
	{
		/// <summary>
		/// Indexes m_initTypeList. A true entry makes RequestBannerInfoUpdate or
		/// RequestDeckInfoUpdate reload data through the component. A false entry makes them call
		/// the stored completion callback at once.
		/// </summary>
		Banner = 0,
		Deck,
		SubMenu,

		MaxType
	}
		
	//ステータスID.
	public enum eStatusID
	{
		/// <summary>
		/// OnSelectButton acts only in Action/ActionTutorial (sub-menus) and ActionLoginBonus
		/// (popup buttons). OnSelBackKey acts only in Action.
		/// </summary>
		Invalid = 0,
		Standby,
		WaitUpdateMyPageInfo,		//マイページ情報更新中.
		WaitUpdateBannerInfo,		//バナー情報更新中.
		WaitUpdateDeckInfo,			//デッキ情報更新中.
		WaitLoadTutorial,			//チュートリアル素材ロード中.
		Action,						//通常アクション.
		ActionTutorial,				//チュートリアルアクション.
		ActionCharacterDetail,		//キャラクター詳細へ遷移.
		ActionSelPopup,				//ポップアップ選択時.
		ActionLoginBonus,			//ログインボーナス表示中.
		ActionTransTitleWin,		//タイトルへ遷移中.
		ActionAchieveWebView,		//実績WebView表示アクション.
		EndMenu,
	}

	//設定情報.
	public struct sSettingInfo
	{
		public Camera							cam;
		public cCallbackInfo					callback;

		/// <summary>
		/// Copies the camera and copies the callbacks into this struct's own cCallbackInfo rather
		/// than sharing the caller's instance.
		/// </summary>
		public void Set(sSettingInfo info)
		{
			this.cam			= info.cam;

			// The holder is created once and reused on later calls. Initialize calls callback.Set
			// directly, so it depends on InitFirst having run Set first.
			if(this.callback == null)
			{
				this.callback = new cCallbackInfo();
			}

			this.callback.Set(info.callback);
		}
	};

	/// <summary>
	/// InitFirst and Initialize both return early when this is unassigned. InitFirst hides it,
	/// Initialize shows it, and the bonus popups are detached back under it.
	/// </summary>
	[SerializeField] GameObject	m_rootPanelObj		= null;			//ルートパネル.

	/// <summary>
	/// The banner and deck prefabs are parented under these panels; a null panel makes its
	/// InitFirst step fail.
	/// </summary>
	[SerializeField] GameObject m_bannerPanelObj	= null;			//バナーパネル.
	[SerializeField] GameObject	m_deckPanelObj		= null;			//デッキパネル.
	[SerializeField] GameObject m_subMenuPanelObj	= null;			//サブメニューパネル.
	/// <summary>
	/// The three sub-menu objects are scene references and must all be assigned, or
	/// InitFirstSubMenu fails.
	/// </summary>
	[SerializeField] GameObject m_subMenuMessageObj	= null;			//サブメニュー:メッセージ.
	[SerializeField] GameObject m_subMenuFriendObj	= null;			//サブメニュー:フレンド.
	[SerializeField] GameObject m_subMenuAchieveObj = null;			//サブメニュー:実績.

	/// <summary>
	/// Holds the camera, which is passed on to the banner and deck components, and the
	/// onStandby/onInitialized callbacks.
	/// </summary>
	sSettingInfo				m_settingInfo;

	GameObject					m_bannerRootObj		= null;			//バナールートオブジェクト.
	AppMenuMyPageBannerComponent m_bannerRootCom	= null;			//バナールートコンポーネント.

	GameObject					m_deckRootObj		= null;			//デッキ情報オブジェクト.
	AppMenuMyPageDeckMenuComponent	m_deckRootCom	= null;			//デッキ情報コンポーネント.

	/// <summary>
	/// Holds the serialized sub-menu objects. Release only drops this list and does not destroy
	/// them; InitFirstSubMenu rebuilds it.
	/// </summary>
	aeList<GameObject>					m_subMenuList;				//サブメニュー一覧.

	/// <summary>
	/// A single flow shared with both bonus popups as reqFlow. Its IsLoginBonus, IsBasicBonus,
	/// IsEventBonus and IsAchieveItem results steer the bonus and sub-menu steps after a request.
	/// </summary>
	AppMenuReqMyPageFlow				m_reqMyPageFlow;			//マイページ情報更新シーケンス.
	GameObject							m_loginBonusPopupObj;		//ログインボーナスポップアップオブジェクト.
	LoginBonusWinComponent				m_loginBonusPopupCom;		//ログインボーナスコンポーネント.
	GameObject							m_eventBonusPopupObj;		//イベントログインボーナスポップアップオブジェクト.
	LoginBonusWinComponent				m_eventBonusPopupCom;		//イベントログインボーナスコンポーネント.

	/// <summary>
	/// Comes from AppShareCacheObject and stays inactive except while OnTransPopup fills and copies
	/// it. Release hands it back with DeleteObject instead of Destroy.
	/// </summary>
	GameObject							m_popupFaceIconObj;			//ポップアップ顔アイコンオブジェクト.

	/// <summary>
	/// A bit mask over eBonusID, reset to 0 only in Initialize. For example, the login popup
	/// reporting gives 1, and the event popup reporting next gives 3, which completes both bits.
	/// </summary>
	int									m_bonusAssetsEndFlag;		//ロード完了フラグ.
	/// <summary>
	/// Set only in OnLoadTutorialAssetEnd. When it is not null, BonusNext starts the paged
	/// tutorial. OnEndDeckInfoUpdate and Release clear it.
	/// </summary>
	AppModuleTutorialAtlasLocation.Data[]	m_tutorial_data;		//チュートリアル情報.

	AppMenuReqUserDiffDataFlow				m_reqUserDiffData;		//プレイヤ情報の差分データ取得.

	/// <summary>
	/// The event demos valid at the presumed server time, queried in CheckMyPageAction or
	/// OnEndLoginBonusPopup; each record is disposed in Release.
	/// </summary>
	List<AppEventDemoMasterData> m_event_demo_list  = null;          	// EVENT演出.
	/// <summary>
	/// Position in m_event_demo_list of the demo now playing; OnEventDemoEnd marks that entry done
	/// and searches onward from it.
	/// </summary>
	int                          m_event_demo_index = 0;              	// 管理しているindex.
	int                          m_event_demo_play_count;          		// 演出を再生.

	/// <summary>
	/// Chosen from GetPostMoveId of a played demo. After the last demo, OnEventDemoEnd switches on
	/// it to pick the next room.
	/// </summary>
	int							m_demo_move_id	=	0;

	/// <summary>
	/// Allocated once in InitFirst with eInitType.MaxType entries. Initialize writes to it, so
	/// Initialize must follow a successful InitFirst.
	/// </summary>
	bool[]						m_initTypeList;

//---.


	/// <summary>
	/// 開始
	/// </summary>
	void Start ()
	{
	}

	//更新処理.
	void Update()
	{
		//リクエスト更新.
		UpdateRequest();
	}

	//開放処理.
	public void Release()
	{
		// Resetting the initialized flag and both statuses comes first. The back-key callback
		// registered in Initialize is then dropped before objects are torn down.
		m_isInitialized = false;
		SetRno((int)eStatusID.Invalid);

		SetMenuStatusID(AppMonoBehaviourBaseMenuBaseExtend.eMenuStatusID.Invalid);

		AppApplicationManager.ReleaseBackKeyCallback(AppBackKey.eProcessPriId.Menu);

		//バナールートオブジェクトの開放.↓※
		if(m_bannerRootObj != null)
		{
			//バナールートコンポーネントの開放.
			if(m_bannerRootCom != null)
			{
				// The component is released before its object is destroyed. Each is guarded
				// separately, so an object loaded by a failed InitFirstBannerMenu without a
				// component is still destroyed.
				m_bannerRootCom.Release();
				m_bannerRootCom = null;
			}
			Destroy(m_bannerRootObj.gameObject);
			m_bannerRootObj = null;
		}


		//デッキルートオブジェクトの開放.↓※
		if(m_deckRootObj != null)
		{
			//デッキルートコンポーネントの開放.
			if(m_deckRootCom != null)
			{
				// Same pairing for the deck. InitFirst calls Release on any failure, so a partly
				// built deck root is cleaned here too.
				m_deckRootCom.Release();
				m_deckRootCom = null;
			
			}
			Destroy(m_deckRootObj.gameObject);
			m_deckRootObj = null;
		}


		//ログインボーナスポップアップの開放.
		if(m_loginBonusPopupObj != null)
		{
			//ログインボーナスポップアップコンポーネントの開放.
			if(m_loginBonusPopupCom != null)
			{
				m_loginBonusPopupCom.Release();
				m_loginBonusPopupCom = null;
			}

			// The popup objects are destroyed and the fields cleared, so
			// InitFirstLoginBonusPopup and InitFirstEventBonusPopup load them again.
			Destroy(m_loginBonusPopupObj.gameObject);
			m_loginBonusPopupObj = null;
		}

		//イベントログインボーナスポップアップの開放.
		if(m_eventBonusPopupObj != null)
		{
			//イベントログインボーナスポップアップコンポーネントの開放.
			if(m_eventBonusPopupCom != null)
			{
				m_eventBonusPopupCom.Release();
				m_eventBonusPopupCom = null;
			}

			Destroy(m_eventBonusPopupObj.gameObject);
			m_eventBonusPopupObj = null;
		}

		if(m_popupFaceIconObj != null)
		{
			// Returned to the shared cache it came from in InitFirstPopup, not destroyed.
			AppShareCacheObject.Instance().DeleteObject(m_popupFaceIconObj);
			m_popupFaceIconObj = null;
		}

		if(m_tutorial_data != null)
		{
			// Clears each entry's ATLAS reference before dropping the array, as
			// OnEndDeckInfoUpdate also does.
			for(int i = 0;i < m_tutorial_data.Length;i++)
			{
				m_tutorial_data[i].ATLAS = null;
				m_tutorial_data[i] = null;
			}
			m_tutorial_data = null;
		}

		if(m_event_demo_list != null)
		{
			for( int i = 0; i < m_event_demo_list.Count; i++ )
			{
				// Each demo record goes through AppDataUtil.DisposeData, as the news records in
				// IsNewArticle do.
				AppDataUtil.DisposeData( m_event_demo_list[i] );
				m_event_demo_list[i] = null;
			}
			m_event_demo_list.Clear();
			m_event_demo_list	= null;
		}

		m_event_demo_play_count 	= 0;
		m_event_demo_index			= 0;
		m_demo_move_id				= 0;

		// Only the list reference is dropped; the sub-menu GameObjects belong to the scene.
		m_subMenuList	= null;

		// Deleting the group lets InitButtonEvent create it again on the next InitFirst, because
		// it creates the group only when none is registered.
		AppButtonEventManager.Instance().DeleteGroup((int)AppBtnEventGpPri.ePri.MyPage);
	}

	//リクエストの更新.
	void UpdateRequest()
	{
		//リクエスト情報取得関連.
		AppRequestInfoFactory.stRequestInfo req_info = new AppRequestInfoFactory.stRequestInfo();
		// Loops until no request is left, so every request queued since the last frame is handled
		// in this frame, in the order Get returns them.
		while(AppRequestInfo.Instance().Get(REQUEST_NAME, ref req_info))
		{
			//リクエストIDごとであれこれ処理.
			eRequestID key = (eRequestID)req_info.detail.req_id;
			// An id with no case here is taken from the queue and dropped.
			switch(key)
			{
				//キャラクター詳細から帰った.
				case eRequestID.ReversCharacterDetail:
				{
					//状態更新させとく.
					m_deckRootCom.UpdateDeckInfo();
					// Back from character detail: the deck is refreshed and the status returns to
					// Action, so the sub-menu buttons respond again.
					SetRno((int)eStatusID.Action);
				}
				break;

				//デッキ編集から帰ってきた.
				case eRequestID.ReversDeckEdit:
				// Runs RequestDeckInfoUpdate, which reaches OnEndDeckInfoUpdate and so repeats the
				// tutorial and login-bonus checks.
				ReversInitDeckEdit();
				break;

				//イベントログインボーナスポップアップからリクエストされた.
				case eRequestID.ShowEventBonusPopup:
				ShowEventBonusPopup();
				break;

				//実績webviewからのレスポンス取得.
				case eRequestID.EndAchieveWebView:
				RequestEndAchieveWebView();
				break;

				//実績webview取り消しリクエスト.
				case eRequestID.CancelAchieveWebView:
				OnCancelAchieveWebView();
				break;
			}
		}
	}

	//最初の初期化.
	public override void InitFirst(object data)
	{
		//状態確認.
		if(GetMenuStatusID() != eMenuStatusID.Invalid)
		{
			// Setup runs only from the Invalid menu status, so a second InitFirst while set up is
			// ignored.
			return;
		}

		//バナールートパネル確認.
		if(m_rootPanelObj == null)
		{
			return;
		}

		//設定情報記憶.
		m_settingInfo.Set((sSettingInfo)data);

		//ルートパネルのオブジェクトを非表示に.
		m_rootPanelObj.SetActive(false);


//---.


		//ボタンイベント設定.
		InitButtonEvent();

		//バナーメニュー.
		if(!InitFirstBannerMenu())
		{
			// Steps run in a fixed order, and any failure jumps to ERROR_END. Release then undoes
			// whatever was loaded, the status stays Invalid and onStandby is never called.
			goto ERROR_END;
		}

		//デッキメニュー.
		if(!InitFirstDeckMenu())
		{
			goto ERROR_END;
		}

		//サブメニュー.
		if(!InitFirstSubMenu())
		{
			goto ERROR_END;
		}

		//ポップアップ.
		if(!InitFirstPopup())
		{
			goto ERROR_END;
		}

		//リクエストフロー.
		if(!InitFirstReqMyPageFlow())
		{
			// Must run before the two bonus popups, which receive m_reqMyPageFlow as reqFlow and
			// would otherwise get null on the first run.
			goto ERROR_END;
		}

		//ログインボーナスポップアップメニュー.
		if(!InitFirstLoginBonusPopup())
		{
			goto ERROR_END;
		}

		//イベントログインボーナスポップアップメニュー.
		if(!InitFirstEventBonusPopup())
		{
			goto ERROR_END;
		}

		// Created only on the first successful run; later InitFirst calls keep the existing flags.
		if(m_initTypeList == null)
		{
			m_initTypeList = new bool[(int)eInitType.MaxType];
		}

//---.


		//インスタンス生成が完了したので.
		SetRno((int)eStatusID.Standby);

		//スタンバイ通知.
		if(m_settingInfo.callback.onStandby != null)
		{
			//スタンバイ通知.
			m_settingInfo.callback.onStandby(this);
		}



		// The success path ends here; the label below is reached only through the gotos.
		return;
ERROR_END:;
		Release();
	}

	//最初のバナーメニュー初期化.
	bool InitFirstBannerMenu()
	{
		// With no panel to parent to, setup fails before anything is loaded.
		if(m_bannerPanelObj == null)
		{
			return false;
		}

		// Loading happens only when no banner root exists, so a repeat call after a successful run
		// does nothing and returns true.
		if(m_bannerRootObj == null)
		{
			m_bannerRootObj = aeResource.Load<GameObject>("Prefabs/Menu/MyPage/BannerRoot", true);
			if(m_bannerRootObj == null)
			{
				// On failure the loaded object stays in m_bannerRootObj, and Release, called from
				// InitFirst's error path, destroys it.
				goto ERROR_END;
			}

			m_bannerRootCom = m_bannerRootObj.GetComponent<AppMenuMyPageBannerComponent>();
			if(m_bannerRootCom == null)
			{
				goto ERROR_END;
			}

			// Placed under the banner panel at local origin with unit scale, so its layout follows
			// the panel.
			m_bannerRootObj.transform.parent		= m_bannerPanelObj.transform;
			m_bannerRootObj.transform.localPosition	= Vector3.zero;
			m_bannerRootObj.transform.localScale	= Vector3.one;

			//バナールートコンポーネントの初期化.
			AppMenuMyPageBannerComponent.sSettingInfo info = new AppMenuMyPageBannerComponent.sSettingInfo();
			info.cam				= m_settingInfo.cam;
			info.depth				= 3;
			// The banner component's update completion goes to OnEndBannerInfoUpdate, which starts
			// the deck update; the banner therefore always refreshes before the deck.
			info.onEndInfoUpdate	= OnEndBannerInfoUpdate;

			if(!m_bannerRootCom.Initialize(info))
			{
				goto ERROR_END;
			}
		}

		return true;
ERROR_END:;
		return false;
	}

	//最初のデッキメニュー初期化.
	bool InitFirstDeckMenu()
	{
		if(m_deckPanelObj == null)
		{
			return false;
		}

		//デッキルートオブジェクトの生成↓※
		if(m_deckRootObj == null)
		{
			// Loaded only when missing, as with the banner; the same error handling applies.
			m_deckRootObj = aeResource.Load<GameObject>("Prefabs/Menu/MyPage/DeckRoot", true);
			if(m_deckRootObj == null)
			{
				goto ERROR_END;
			}

			m_deckRootCom = m_deckRootObj.GetComponent<AppMenuMyPageDeckMenuComponent>();
			if(m_deckRootCom == null)
			{
				goto ERROR_END;
			}

			// Placed under the deck panel at local origin with unit scale.
			m_deckRootObj.transform.parent			= m_deckPanelObj.transform;
			m_deckRootObj.transform.localPosition	= Vector3.zero;
			m_deckRootObj.transform.localScale		= Vector3.one;

			//デッキルートコンポーネントの初期化.
			AppMenuMyPageDeckMenuComponent.sSettingInfo info = new AppMenuMyPageDeckMenuComponent.sSettingInfo();
			info.cam			= m_settingInfo.cam;
			// Three deck events come back here: update finished goes to OnEndDeckInfoUpdate, a
			// character chosen goes to OnTransCharDetail, and a unit popup requested goes to
			// OnTransPopup.
			info.onEndInfoUpdate= OnEndDeckInfoUpdate;
			info.onTransChrDetail=OnTransCharDetail;
			info.onTransPopup	= OnTransPopup;

			if(!m_deckRootCom.Initialize(info))
			{
				goto ERROR_END;
			}
		}

		return true;
ERROR_END:;
		return false;
	}

	//最初のサブメニュー初期化.
	bool InitFirstSubMenu()
	{
		if(m_subMenuPanelObj == null)
		{
			return false;
		}

		//リストの生成.
		if(m_subMenuList == null)
		{
			// Created once with capacity 32, then cleared on every call so a repeated setup does
			// not add the objects twice.
			m_subMenuList = new aeList<GameObject>(32);
		}

		m_subMenuList.Clear();

		// Each index that matches an eMenuID case adds its scene object; an index matching no case
		// is skipped by continue.
		for(int i = 0;i < 3;++i)
		{
			switch(i)
			{
				//メッセージ.
				case (int)AppMenuMyPageSubMenuItemComponent.eMenuID.Message:
				if(m_subMenuMessageObj == null)
				{
					goto ERROR_END;
				}

				m_subMenuList.Add(m_subMenuMessageObj);
				break;

				//フレンド.
				case (int)AppMenuMyPageSubMenuItemComponent.eMenuID.Friend:
				if(m_subMenuFriendObj == null)
				{
					goto ERROR_END;
				}

				m_subMenuList.Add(m_subMenuFriendObj);
				break;

				//実績.
				case (int)AppMenuMyPageSubMenuItemComponent.eMenuID.Achieve:
				if(m_subMenuAchieveObj == null)
				{
					goto ERROR_END;
				}

				m_subMenuList.Add(m_subMenuAchieveObj);
				break;

				default:
				continue;
			}

			//サブメニューアイテムコンポーネントの取得.
			AppMenuMyPageSubMenuItemComponent com = m_subMenuList[i].GetComponent<AppMenuMyPageSubMenuItemComponent>();

			AppMenuMyPageSubMenuItemComponent.sSettingInfo info = new AppMenuMyPageSubMenuItemComponent.sSettingInfo();
			// The item's id is the loop index and its button priority is subMenuTop plus that
			// index, e.g. index 2 gives 52 in the MyPage group.
			info.id			= (AppMenuMyPageSubMenuItemComponent.eMenuID)i;
			info.btnGpPri	= (int)AppBtnEventGpPri.ePri.MyPage;
			info.btnPri		= (int)eButtonID.subMenuTop + i;

			if(!com.Initialize(info))
			{
				goto ERROR_END;
			}

			// Items start hidden; UpdateSubMenuBatchInfo later decides which ones show.
			com.Hide();
		}

		return true;
ERROR_END:;
		return false;
	}

	//最初のポップアップ初期化.
	bool InitFirstPopup()
	{
		//先に生成しておく.
		m_popupFaceIconObj = AppShareCacheObject.Instance().GetObject("Prefabs/Menu/MyPage/PopupFaceIcon");
		// A missing cached icon makes InitFirst fail.
		if(m_popupFaceIconObj == null)
		{
			goto ERROR_END;
		}

		// Kept inactive until OnTransPopup fills it for a popup.
		m_popupFaceIconObj.SetActive(false);

		return true;
ERROR_END:;
		return false;
	}

	//最初のリクエストフロー初期化.
	bool InitFirstReqMyPageFlow()
	{
		// Created once and reused; Release does not clear it, so its results survive a
		// Release/InitFirst cycle.
		if(m_reqMyPageFlow == null)
		{
			m_reqMyPageFlow = new AppMenuReqMyPageFlow();
		}

		return true;
	}

	//最初のログインボーナスポップアップ初期化.
	bool InitFirstLoginBonusPopup()
	{
		// A popup left from an earlier run is reused as it is, without calling Initialize again.
		if(m_loginBonusPopupObj != null)
		{
			return true;
		}

		//通常ボーナスポップアップオブジェクトの生成.
		m_loginBonusPopupObj = aeResource.Load<GameObject>("Prefabs/Menu/MyPage/LoginBonusWin", true);
		if(m_loginBonusPopupObj == null)
		{
			goto ERROR_END;
		}

		//通常ボーナスポップアップコンポーネントの取得.
		m_loginBonusPopupCom = m_loginBonusPopupObj.GetComponent<LoginBonusWinComponent>();
		if(m_loginBonusPopupCom == null)
		{
			goto ERROR_END;
		}

		//通常ボーナスポップアップコンポーネントの初期化.
		LoginBonusWinComponent.sSettingInfo info = new LoginBonusWinComponent.sSettingInfo();
		// Both popups share OnEndLoginBonusPopup and OnEndBonusInfoUpdate. Those handlers tell
		// them apart by comparing the sender with m_loginBonusPopupCom or m_eventBonusPopupCom.
		info.bonusType		= LoginBonusWinComponent.eBonusType.Basic;
		info.btnGpPri		= (int)AppBtnEventGpPri.ePri.MyPage;
		info.closeBtnPri	= (int)AppMenuMyPageRootComponent.eButtonID.loginBonusCloseBtn;
		info.reqFlow		= m_reqMyPageFlow;
		info.onSelEnd		= OnEndLoginBonusPopup;
		info.onEndInfoUpdate= OnEndBonusInfoUpdate;

		if(!m_loginBonusPopupCom.Initialize(info))
		{
			goto ERROR_END;
		}

		return true;
ERROR_END:;
		return false;
	}

	//最初のイベントログインボーナスポップアップ初期化.
	bool InitFirstEventBonusPopup()
	{
		if(m_eventBonusPopupObj != null)
		{
			return true;
		}

		//イベントログインボーナスポップアップオブジェクトの生成.
		m_eventBonusPopupObj = aeResource.Load<GameObject>("Prefabs/Menu/MyPage/IventLoginBonusWin", true);
		if(m_eventBonusPopupObj == null)
		{
			goto ERROR_END;
		}

		//イベントログインボーナスポップアップコンポーネントの取得.
		m_eventBonusPopupCom = m_eventBonusPopupObj.GetComponent<LoginBonusWinComponent>();
		if(m_eventBonusPopupCom == null)
		{
			goto ERROR_END;
		}

		//イベントログインボーナスポップアップコンポーネントの初期化.
		LoginBonusWinComponent.sSettingInfo info = new LoginBonusWinComponent.sSettingInfo();
		// The event popup uses the same component type with the Event bonus type and its own
		// close-button priority.
		info.bonusType		= LoginBonusWinComponent.eBonusType.Event;
		info.btnGpPri		= (int)AppBtnEventGpPri.ePri.MyPage;
		info.closeBtnPri	= (int)AppMenuMyPageRootComponent.eButtonID.eventBonusCloseBtn;
		info.reqFlow		= m_reqMyPageFlow;
		info.onSelEnd		= OnEndLoginBonusPopup;
		info.onEndInfoUpdate= OnEndBonusInfoUpdate;

		if(!m_eventBonusPopupCom.Initialize(info))
		{
			goto ERROR_END;
		}

		return true;
ERROR_END:;
		return false;
	}

	//初期化.
	public override void Initialize(object data, cCallbackInfo callback)
	{
		//ルートパネル確認.
		if(m_rootPanelObj == null)
		{
			// With no root panel nothing is shown, registered or requested.
			return ;
		}

		//コールバックの取得がされていたら.
		if(callback != null)
		{
			// Replaces the stored callbacks only when new ones are given; otherwise those from
			// InitFirst stay.
			m_settingInfo.callback.Set(callback);
		}

		//ルートパネルのオブジェクトを表示に.
		m_rootPanelObj.SetActive(true);

		// The global menu is shown without its back button; the device back key is handled through
		// OnSelBackKey instead.
		GlobalMenu.AppGlobalMenu.Instance().Show();
		GlobalMenu.AppGlobalMenu.Instance().HideBackButton();
		GlobalMenu.AppGlobalMenu.Instance().SetRootActive(true);

		// Release and OnSelBackKey unregister this callback.
		AppApplicationManager.RegistBackKeyCallback(AppBackKey.eProcessPriId.Menu, OnSelBackKey);

		//開始通知.
		if(m_settingInfo.callback.onInitialized != null)
		{
			m_settingInfo.callback.onInitialized(this);
		}

		// Cleared so OnEndBonusInfoUpdate again waits for both popups in this session.
		m_bonusAssetsEndFlag = 0;

		// Both branches mark Banner and Deck for a full reload. While the renewal tutorial is
		// unfinished, the master-data check runs first. Otherwise the my-page request starts at
		// once and the status becomes WaitUpdateMyPageInfo.
		if(!AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st"))
		{
			m_initTypeList[(int)eInitType.Banner] 	= true;
			m_initTypeList[(int)eInitType.Deck] 	= true;

			RequestMasterData();
		}
		else
		{
			m_initTypeList[(int)eInitType.Banner] 	= true;
			m_initTypeList[(int)eInitType.Deck] 	= true;

			m_reqMyPageFlow.Request(OnReqMyPageSuccess, OnReqMyPageError);

			SetRno((int)eStatusID.WaitUpdateMyPageInfo);
		}
	}

	//ボタンイベント初期化.
	void InitButtonEvent()
	{
		// The group is created only when the MyPage priority is not registered yet; OnSelectButton
		// receives its presses.
		if(!AppButtonEventManager.Instance().IsRegistGroupPri((int)AppBtnEventGpPri.ePri.MyPage))
		{
			AppButtonEventManager.Instance().CreateGroup((int)AppBtnEventGpPri.ePri.MyPage, OnSelectButton, null, 0.6f);
		}
	}

	//基本パラメータ更新通知を受け取る.
	void RequestMasterData()
	{
		// When master data is out of date, a split master-data request is sent behind the Http
		// filter. The id it returns is kept in m_rno1 so OnRequestMasterDataEnd can read the
		// result.
		if( AppHttpSequencer.GetInstance().CheckObsolateMasterData() == true )
		{
			GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);
			AppMasterSplitDataRequest httpReq = new AppMasterSplitDataRequest();
			List<Dictionary<string,string>> updateTableList = new List<Dictionary<string,string>>();
			AppHttpSequencer.GetInstance().MakeMasterDataRequestParam(updateTableList);
			httpReq.SetTableList( updateTableList );
			m_rno1 = AppMenuReqHttpSequencer.Instance().Request( httpReq, AppHttpSequencer.eSequenceType.AtFirst, OnRequestMasterDataEnd, true);
		}
		else
		{
			// Up-to-date data skips the request and continues as if the my-page request had
			// succeeded, with null as its argument.
			m_initTypeList[(int)eInitType.Banner] 	= true;
			m_initTypeList[(int)eInitType.Deck] 	= true;

			OnReqMyPageSuccess(null);
		}
	}

	//マスターデータリクエスト完了.
	void OnRequestMasterDataEnd()
	{
		// The Http filter shown in RequestMasterData is hidden first, whatever the outcome.
		GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);
		AppMenuReqHttpSequencer.sReqInfo reqData;
		AppMenuReqHttpSequencer.Instance().GetRequestInfo( m_rno1, out reqData );

		// On error, a recognised common code changes room without a popup; any other code shows
		// the error popup.
		if(reqData.httpInfo.httpSeq.IsError() == true)
		{
			if(CheckCommonErrorCode(reqData) == true)
			{
				return;
			}
			// エラーポップアップ
			CommonErrorPopUp(reqData);
		}
		else
		{
			// On success the flow goes straight to OnReqMyPageSuccess, the same as when no
			// master-data update is needed.
			m_initTypeList[(int)eInitType.Banner] 	= true;
			m_initTypeList[(int)eInitType.Deck] 	= true;

			OnReqMyPageSuccess(null);
		}
	}
	//共通エラーコード判定
	bool CheckCommonErrorCode(AppMenuReqHttpSequencer.sReqInfo data)
	{
		// 認証エラー { error:{ "code":"inner_res_to_title" } }
		if(  data.httpInfo.httpSeq.GetErrCode() == aeHttpResult.eCode.INNER_RES_TO_TITLE.ToString() )
		{
			// Compares the error code string with the enum name via ToString. On a match it
			// changes to the my-page connector room and returns true so the caller skips the
			// popup.
			aeRoomManager.GetInstance().ChangeRoom(AppRoomManager.CONNECTOR_ID_TO_MY_PAGE);
			return true;
		}
		return false;
	}
	//エラーポップアップ
	void CommonErrorPopUp(AppMenuReqHttpSequencer.sReqInfo data)
	{
		// The localized message is formatted with the error code as its argument; the OK button
		// leads to CommonErrorPopUpSelOK.
		AppMessageBox.ShowOK(
			string.Empty,
			string.Format(AppLocalize.GetInstance().GetMsg(1901), data.httpInfo.httpSeq.GetErrCode() ),
			new AppMessageBox.stButton(CommonErrorPopUpSelOK, AppMessageBox.stButton.eType.OK, false),
			new AppMessageBox.stBoxState("ScaleStart", true)
		);
	}
	//エラーポップアップOK
	void CommonErrorPopUpSelOK()
	{
		GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Normal);
		// After the error popup, the Normal filter is lifted and the same my-page connector room
		// change as CheckCommonErrorCode is made.
		aeRoomManager.GetInstance().ChangeRoom(AppRoomManager.CONNECTOR_ID_TO_MY_PAGE);
	}

	//デッキ編集からリターンで通知受け取る.
	void ReversInitDeckEdit()
	{
		//デッキの更新.
		RequestDeckInfoUpdate();
	}

	//サブメニューバッチ情報更新.
	void UpdateSubMenuBatchInfo()
	{
		// Does nothing before InitFirstSubMenu or after Release, when the list is null.
		if(m_subMenuList == null)
		{
			return;
		}
		for(int i = 0;i < m_subMenuList.GetCount();i++)
		{
			if(m_subMenuList[i] == null)
			{
				continue;
			}
			//サブメニューアイテムコンポーネントを取得.
			AppMenuMyPageSubMenuItemComponent com = m_subMenuList[i].GetComponent<AppMenuMyPageSubMenuItemComponent>();
			if(com == null)
			{
				continue;
			}

			AppMenuMyPageSubMenuItemComponent.sSettingInfo info = com.GetSettingInfo();
			// Only the Achieve item can become visible, and only when the last my-page result has
			// an achieve item. Every other item is refreshed and then forced hidden.
			switch(info.id)
			{
				//ボタンの下書きマークの更新.
				case AppMenuMyPageSubMenuItemComponent.eMenuID.Achieve:
				{
					//配置情報更新.
					com.UpdateBatch();
					//実績があるかどうかを取得して表示.
					com.Show(m_reqMyPageFlow.IsAchieveItem());
				}
				break;

				default:
				{
					//配置情報更新.
					com.UpdateBatch();
					//しっかり非表示おく
					com.Show(false);
				}
				break;
			}
		}
	}

	//イベントログインボーナスポップアップ表示.
	void ShowEventBonusPopup()
	{
		// Runs from the queued ShowEventBonusPopup request. It also lifts the Normal filter that
		// OnEndLoginBonusPopup raised while the request waited.
		GlobalMenu.AppGlobalMenu.Instance().AttachPopupPanel(m_eventBonusPopupObj, false, true, true);
		m_eventBonusPopupCom.Show();
		//前面フィルター無効.
		GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Normal);
	}

	//バナー情報更新リクエスト.
	bool RequestBannerInfoUpdate()
	{
		// With no banner component it returns false and leaves the status unchanged.
		if(m_bannerRootCom == null)
		{
			return false;
		}

		// The status is set before the update, so it already reads WaitUpdateBannerInfo if the
		// callback below runs at once.
		SetRno((int)eStatusID.WaitUpdateBannerInfo);

		// When the Banner flag is false, the stored onEndInfoUpdate (OnEndBannerInfoUpdate) is
		// called directly, so the chain goes on to the deck without reloading banner data.
		if(m_initTypeList[(int)eInitType.Banner])
		{
			//バナーデータ更新.
			if(!m_bannerRootCom.UpdateInfo())
			{
				// A failed UpdateInfo returns false and leaves the status at WaitUpdateBannerInfo.
				return false;
			}
		}
		else
		{
			AppMenuMyPageBannerComponent.sSettingInfo info = m_bannerRootCom.GetSettingInfo();
			if(info.onEndInfoUpdate != null)
			{
				m_bannerRootCom.GetSettingInfo().onEndInfoUpdate();
			}
		}

		return true;
	}

	//デッキ情報更新リクエスト.
	bool RequestDeckInfoUpdate()
	{
		// Mirrors RequestBannerInfoUpdate for the deck component.
		if(m_deckRootCom == null)
		{
			return false;
		}

		SetRno((int)eStatusID.WaitUpdateDeckInfo);

		// The Deck flag is false after OnTutorialDemoEnd and OnEndReqUserDiffDataSuccess. Those
		// refreshes then skip the deck reload and go straight to OnEndDeckInfoUpdate.
		if(m_initTypeList[(int)eInitType.Deck])
		{
			//デッキデータ更新.
			if(!m_deckRootCom.UpdateInfo())
			{
				return false;
			}
		}
		else
		{
			AppMenuMyPageDeckMenuComponent.sSettingInfo info = m_deckRootCom.GetSettingInfo();
			if(info.onEndInfoUpdate != null)
			{
				m_deckRootCom.GetSettingInfo().onEndInfoUpdate();
			}
		}

		return true;
	}

	//ログインボーナスポップアップ：戻りリクエスト.
	void RequestLoginBonusPopupDetach()
	{
		// Both popups go back under the root panel whichever one was shown.
		GlobalMenu.AppGlobalMenu.Instance().DetachPopupPanel(m_loginBonusPopupObj, m_rootPanelObj.transform, true);
		GlobalMenu.AppGlobalMenu.Instance().DetachPopupPanel(m_eventBonusPopupObj, m_rootPanelObj.transform, true);
	}

	//実績webviewリクエスト終了、ユーザー差分取得リクエスト
	void RequestEndAchieveWebView()
	{
		//リクエスト生成.
		if(m_reqUserDiffData == null)
		{
			// Created on first use and reused for later achievement-view returns.
			m_reqUserDiffData = new AppMenuReqUserDiffDataFlow();
		}

		// The loading display covers the diff request, which ends in OnEndReqUserDiffDataSuccess
		// or OnEndReqUserDiffDataError.
		GlobalMenu.AppGlobalMenu.Instance().ShowLoading(GlobalMenu.eFilterType.Alpha, AppGlobalMenuLoadingComponent.eAnimID.Loading);
		m_reqUserDiffData.Request(OnEndReqUserDiffDataSuccess, OnEndReqUserDiffDataError);
	}

	//ボタン選択.
	void OnSelectButton(GameObject button)
	{
		// Presses in any status not listed below are ignored.
		switch(m_rno0)
		{
			//通常アクション、チュートリアルアクション.
			case (int)eStatusID.Action:
			case (int)eStatusID.ActionTutorial:
			{
				//サブメニューボタン.
				if(m_subMenuList != null)
				{
					// Finds the pressed object among the sub-menu entries; only the first match is
					// handled.
					for(int i = 0;i < m_subMenuList.GetCount();i++)
					{
						if(m_subMenuList[i] == null)
						{
							continue;
						}
						//選択したボタンか?.
						if(!m_subMenuList[i].Equals(button))
						{
							continue;
						}
						//サブメニューアイテムコンポーネントを取得.
						AppMenuMyPageSubMenuItemComponent com = button.GetComponent<AppMenuMyPageSubMenuItemComponent>();
						if(com != null)
						{
							//イベントに移行.
							AppMenuMyPageSubMenuItemComponent.sSettingInfo info = com.GetSettingInfo();
							switch(info.id)
							{
								//実績ボタン.

								//★実績はチュートリアル終わってないと飛ばないようにする処理
								case AppMenuMyPageSubMenuItemComponent.eMenuID.Achieve:
								{
									// Achievement is opened only after the afterIg tutorial step.
									// It then disables flick input and enters
									// ActionAchieveWebView, which the End or Cancel requests later
									// leave.
									if(AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.afterIg"))
									{
										com.OnSelectButton();

										//キャラパネルのフリック入力を無効に.
										m_deckRootCom.SetActiveFlickInput(false);

										//実績WebView表示の状態に変更.
										SetRno((int)eStatusID.ActionAchieveWebView);
									}
								}
								break;

								default:
								{
									com.OnSelectButton();
								}
								break;
							}
						}
						//まとめて処理なので抜ける.
						break;
					}
				}
			}
			break;

			//選択アクション.
			case (int)eStatusID.ActionSelPopup:
			// While the unit popup is open, group buttons do nothing; the message box's own button
			// callbacks drive the next step.
			break;

			//ログインボーナスポップアップアクション.
			case (int)eStatusID.ActionLoginBonus:
			{
				if(m_loginBonusPopupCom == null)
				{
					// Popup buttons go only to m_loginBonusPopupCom.
					return;
				}

				//ログインボーナスポップアップボタン選択時の処理.
				m_loginBonusPopupCom.OnSelButton(button);
			}
			break;
		}
	}


	//バナー情報更新終了
	void OnEndBannerInfoUpdate()
	{
		//バナーの状態更新が完了したのでリクエストをかける.
		if(m_bannerRootCom == null)
		{
			// Without a banner component the deck update is never started.
			return;
		}

		RequestDeckInfoUpdate();
	}

	//デッキ情報更新終了.
	void OnEndDeckInfoUpdate()
	{
		//入力無効から有効に.
		m_deckRootCom.SetActiveFlickInput(true);
		// Re-enables the input that the refresh paths turned off.
		m_bannerRootCom.SetActiveMove(true);

		// Old tutorial data is dropped, so BonusNext starts a tutorial only when this round's
		// LoadTutorialAsset sets it again.
		if(m_tutorial_data != null)
		{
			for(int i = 0;i < m_tutorial_data.Length;i++)
			{
				m_tutorial_data[i].ATLAS = null;
				m_tutorial_data[i] = null;
			}
			m_tutorial_data = null;
		}

		//キャラクターエフェクトの更新完了したらメニュー状態更新.
		if(AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st"))
		{
			// With the renewal tutorial finished, the flow goes straight to the login-bonus check.
			CheckLoginBonus();
		}
		else
		{
			// Tutorial assets are loaded unless the sell phase is finished and the present phase
			// is not; that case alone goes straight to the bonus check.
			if( AppMenuTutorialStateHelper.IsSellTutorialPhaseEnd() == false || AppMenuTutorialStateHelper.IsPresentTutorialPhaseEnd() == true )
			{
				// ★セリチュートリアル中は演出は見せない.
				LoadTutorialAsset();
			}
			else
			{
				CheckLoginBonus();
			}
		}
	}

	//ボーナス情報更新終了.
	void OnEndBonusInfoUpdate(object obj)
	{
		//完了したボーナスのフラグを立てる.
		if(((UnityEngine.Object)m_loginBonusPopupCom).Equals(obj))
		{
			// The sender decides the bit; a sender matching neither popup sets nothing.
			m_bonusAssetsEndFlag |= (0x00000001 << (int)eBonusID.Login);
		}
		else
		if(((UnityEngine.Object)m_eventBonusPopupCom).Equals(obj))
		{
			m_bonusAssetsEndFlag |= (0x00000001 << (int)eBonusID.Event);
		}

		// Returns while any bonus bit is clear, e.g. mask 1 stops at bit 1, and mask 3 passes both
		// bits.
		for(int i = 0;i < (int)eBonusID.MaxType;++i)
		{
			if((m_bonusAssetsEndFlag & (0x00000001 << i)) == 0)
			{
				return ;
			}
		}

		//バナー情報の更新.
		m_bannerRootCom.UpdateMenu();

		//デッキ情報の更新.
		m_deckRootCom.UpdateMenu();

		//サブメニューバッチ情報更新.
		UpdateSubMenuBatchInfo();



		//キャラパネルのフリック入力を無効に.
		m_deckRootCom.SetActiveFlickInput(false);

		//ログインボーナスマスターデータが変わっているならば、ログインボーナスポップアップへ遷移する.
		if(m_reqMyPageFlow.IsBasicBonus())
		{
			// The basic login popup takes priority; otherwise the event popup is shown directly.
			GlobalMenu.AppGlobalMenu.Instance().AttachPopupPanel(m_loginBonusPopupObj, true, true, true);
			m_loginBonusPopupCom.Show();
		}
		else
		{
			GlobalMenu.AppGlobalMenu.Instance().AttachPopupPanel(m_eventBonusPopupObj, true, true, true);
			m_eventBonusPopupCom.Show();
		}

		//前面フィルター無効.
		GlobalMenu.AppGlobalMenu.Instance().HideFrontFilterAll();

		//処理を先へ進める.
		SetRno((int)eStatusID.ActionLoginBonus);
	}

	//キャラクター詳細へ遷移させる.
	void OnTransCharDetail(AppUnitUserData data)
	{
		//キャラクター詳細へ遷移する.
		AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuMyPageComponent",  (int)eRequestID.ReversCharacterDetail, data);

		//アクションステータスへ移行.
		SetRno((int)eStatusID.ActionCharacterDetail);
	}

	//ポップアップを表示する.
	void OnTransPopup(AppMenuMyPageDeckMenuComponent.sUnitInfo info)
	{
		//オブジェクトの取得.
		AppMenuUnitFaceIcon com = m_popupFaceIconObj.GetComponent<AppMenuUnitFaceIcon>();

		//設定情報の生成.
		AppMenuUnitFaceIcon.sSettingInfo iconInfo = new AppMenuUnitFaceIcon.sSettingInfo();
		// The icon is built from the unit the deck reported, with its leader flag.
		iconInfo.unitInfo.unitData	= info.userData;
		// The icon asset comes from iconAssetsInfo when IsChangeDownLoadCIconUrl is true, and from
		// assetsInfo otherwise.
		if(AppModuleConstHelper.IsChangeDownLoadCIconUrl() == true)
		{
			iconInfo.iconObj			= info.iconAssetsInfo.data as GameObject;
		}
		else
		{
			iconInfo.iconObj			= info.assetsInfo.data as GameObject;
		}
		iconInfo.isLeader			= info.isLeader;

		//アイテムの初期化.
		com.InitItem(iconInfo);

		//ポップアップ表示.
		m_popupFaceIconObj.SetActive(true);

		// Close goes to OnEndPopup, DeckEdit to OnEndPopupDeckEdit and CharacterDetail to
		// OnEndPopupCharDetail.
		AppMessageBox.stButton[] buttons = new AppMessageBox.stButton[]
		{
			new AppMessageBox.stButton(OnEndPopup, AppMessageBox.stButton.eType.Close, false),

			new AppMessageBox.stButton(OnEndPopupDeckEdit, AppMessageBox.stButton.eType.DeckEdit, false),

			new AppMessageBox.stButton(OnEndPopupCharDetail, AppMessageBox.stButton.eType.CharacterDetail, false),
		};

		// 名前を取得.
		string[] nicknames = null;
		// Empty unless a name is found, so the message then shows no name.
		string name_str = string.Empty;

		// 名前が取得できるならばニックネームを取得.
		{
			string strName = info.userData.GetMasterData().GetName();

			if(strName != null && strName != string.Empty)
			{
				nicknames = AppModuleUnitHelper.GetNameSplit(info.userData.GetMasterData());

				if( nicknames != null && 1 <= nicknames.Length )
				{
					// Takes at most the first two nickname parts, skipping empty ones and adding a
					// newline after each. ["A","","B"] gives "A\n", and ["A","B"] gives "A\nB\n".
					for( int i = 0; i < 2; i ++ )
					{
						if( nicknames.Length < (i+1) )
						{
							break;
						}

						if(nicknames[i] == null || nicknames[i] == string.Empty)
						{
							continue;
						}

						name_str += nicknames[i];
						name_str += "\n";
					}
				}
			}
		}

		// The box gets a copy of the face icon, so the cached original can be hidden right after.
		AppMessageBox.ShowVertical(string.Format(AppLocalize.GetInstance().GetMsg(2200),		//"選択中キャラクター\n{0}",
			name_str),
			buttons, new AppMessageBox.stBoxState("ScaleStart", true),
			aeGameObject.Copy<GameObject>(m_popupFaceIconObj), true);

		//オブジェクトを非表示にしておく.
		m_popupFaceIconObj.SetActive(false);

		//アクションステータスへ移行.
		SetRno((int)eStatusID.ActionSelPopup);
	}
	//ポップアップの選択終了.
	void OnEndPopupCharDetail()
	{
		//および起動.
		OnTransCharDetail(m_deckRootCom.GetNowSelUnitInfo().userData);

		//リクエスト処理.
		AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuMyPageDeckMenuComponent", (int)eRequestID.ReversCharacterDetail, null);
	}
	/// <summary>
	/// Posts ReversDeckEdit and leaves the status unchanged.
	/// </summary>
	void OnEndPopupDeckEdit()
	{
		//デッキ編集画面へ遷移.
		AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuMyPageComponent", (int)eRequestID.ReversDeckEdit, null);
	}
	/// <summary>
	/// Posts ReversCharacterDetail and returns the status to Action, so the sub-menu buttons
	/// respond again.
	/// </summary>
	void OnEndPopup()
	{
		//リクエスト処理.
		AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuMyPageDeckMenuComponent", (int)eRequestID.ReversCharacterDetail, null);

		//通常ステータスへ.
		SetRno((int)eStatusID.Action);
	}

	//リクエスト通知：成功.
	void OnReqMyPageSuccess(object obj)
	{
		// The global menu's player info is refreshed before the banner and deck refresh chain
		// starts; the argument is not used and is null on the master-data path.
		GlobalMenu.AppGlobalMenu.Instance().UpdatePlayerInfo();

		//バナー情報送信要請
		RequestBannerInfoUpdate();

		// Starts background asset-bundle requests after the refresh chain has been kicked off.
		AppAssetBundleManager.GetInstance().AssetBundleBackGroundRequset();
	}

	//リクエスト通知：エラー.
	void OnReqMyPageError(object obj)
	{
		// Every error type reaches the default case, which posts TransTitle.
		AppMenuReqHttpSeqFlowBase.eErrTypeID errid = m_reqMyPageFlow.GetErrorType();
		switch(errid)
		{
			//タイトルに遷移.
			default:
			{
				//タイトルに遷移する.
				AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuMyPageComponent",  (int)AppMenuMyPageComponent.eRequestID.TransTitle, null);
			}
			break;
		}
	}
	//tutorial用アセットバンドルのロード
	public void LoadTutorialAsset()
	{
		// The status and the Tutorial filter stay until OnLoadTutorialAssetEnd hides the filter.
		SetRno((int)eStatusID.WaitLoadTutorial);

		GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFrontFilterFlgID.Tutorial);

		// 後にチュートリアルのため常駐アセットにロードする。
		if( AppMenuTutorialStateHelper.IsPresentTutorialPhaseEnd() == false )
		{
			// チュートリアル進行時は演出用アセットをロードするが、
			// プレゼントチュートリアル再生時はロードしない。
			OnLoadTutorialAssetEnd<GameObject>( null, 0, aeAssetBundleManager.eDownLoadState.Success, string.Empty );
			// Calling the handler directly with Success and null data keeps one exit: the filter
			// is hidden and CheckLoginBonus runs with m_tutorial_data still null.
			return;
		}

		AppAssetBundleManager.RequestTutorial<GameObject>(
			32,
			OnLoadTutorialAssetEnd<GameObject>,
			false
		);
	}
	private void OnLoadTutorialAssetEnd<T>( T data, long handle_id, aeAssetBundleManager.eDownLoadState state, string error )
	{
		// A failed load goes on without the tutorial data, as a load with no data does.
		if( state != aeAssetBundleManager.eDownLoadState.Success )
		{
			data = default(T);
		}

		GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Tutorial);
		// Tutorial data is taken from the first INFO_LIST entry only when the afterIg step is
		// unfinished and the present phase is finished. Any other case leaves it null.
		if( (data != null) )
		{
			GameObject obj = data as GameObject;
			AppModuleTutorialAtlasLocation tut_atlas = aeGameObject.GetComponent<AppModuleTutorialAtlasLocation>( obj );
			if( tut_atlas != null )
			{
				// ちゅーとりある.1
				if(!AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.afterIg") && AppMenuTutorialStateHelper.IsPresentTutorialPhaseEnd() == true)
				{
					m_tutorial_data = tut_atlas.INFO_LIST[0].DATA;
				}
			}
		}

		// Every path, including a failed load, continues to the login-bonus check.
		CheckLoginBonus();
	}


// TUTORIAL --------------------------------------------.

	//チュートリアル終了で呼び出される.
	void OnTutorialEnd()
	{
		// フレンドガチャチュートリアル
		if(!AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.afterIg") && AppMenuTutorialStateHelper.IsPresentTutorialPhaseEnd() == true)
		{
			AppApplicationManager.SetActiveBackKey(true);				// このチュートリアルだけ特例で、解除.

			// Both tutorial keys are marked done before the demo plays, so later checks treat the
			// tutorial as finished; OnTutorialDemoEnd runs when the demo ends.
			AppModuleTutorialHelper.SetEndStatusDone("tutorial.renewal_st");
			AppModuleTutorialHelper.SetEndStatusDone("tutorial.renewal_st.afterIg");

			InitDemo("00000", OnTutorialDemoEnd);
		}
		else
		{
			// Any other tutorial end goes on to the normal my-page checks.
			CheckMyPageAction();
		}
	}

	/// <summary>
	/// デモの初期化.
	/// </summary>
	void InitDemo( string demo_id, AppMenuTutorial.AppMenuTutorialDemoObject.OnEnd callback )
	{
		// The Tutorial filter shown here is hidden by OnTutorialDemoEnd or OnEventDemoEnd.
		GlobalMenu.AppGlobalMenu.Instance().ShowLoading(GlobalMenu.eFilterType.Board, AppGlobalMenuLoadingComponent.eAnimID.Loading );
		GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFrontFilterFlgID.Tutorial);

		// The end callback is registered before Play starts the demo.
		AppMenuTutorial.AppMenuTutorialDemoObject.GetInstance().Prepare( callback );

		AppMenuTutorial.AppMenuTutorialDemoObject.GetInstance().Play( demo_id );
	}

	/// <summary>
	/// デモの終了.
	/// </summary>
	void OnTutorialDemoEnd( object data = null )
	{
		// The demo object is destroyed and the BGM is switched before the refresh starts.
		AppMenuTutorial.AppMenuTutorialDemoObject.GetInstance().OnDestroy();

		aeSoundManager.GetBGM().ChangePlay( aeSoundFileName.eList.BGMTitleShow, 0.33f );

		GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Tutorial);
		GlobalMenu.AppGlobalMenu.Instance().ShowLoading(GlobalMenu.eFilterType.Alpha, AppGlobalMenuLoadingComponent.eAnimID.Loading);

		// The banner reloads, but the deck only fires its completion callback; the input is held
		// off until OnEndDeckInfoUpdate enables it again.
		m_initTypeList[(int)eInitType.Banner] 	= true;
		m_initTypeList[(int)eInitType.Deck] 	= false;

		m_bannerRootCom.SetActiveMove(false);
		m_deckRootCom.SetActiveFlickInput(false);

		//マイページ情報更新リクエストを入れます.
		m_reqMyPageFlow.Request(OnReqMyPageSuccess, OnReqMyPageError);

		// A full my-page request runs again, restarting the chain at OnReqMyPageSuccess.
		SetRno((int)eStatusID.WaitUpdateMyPageInfo);
	}

	//EVENT演出　チュートリアル終了で呼び出される.
	void OnEventDemoEnd( object data = null )
	{
		// With no demo list, it tidies up and continues to the news check.
		if( ( m_event_demo_list == null ) || ( m_event_demo_list.Count <= 0 ) )
		{
			AppMenuTutorial.AppMenuTutorialDemoObject.GetInstance().OnDestroy();

			aeSoundManager.GetBGM().ChangePlay( aeSoundFileName.eList.BGMTitleShow, 0.33f );

			GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Tutorial);

			CheckMyPageAction_AfterDemoCheck();

			return;
		}

		// Marks the demo that just ended as done, using its id in the key.
		AppModuleTutorialHelper.SetEndStatusDone("demo.event_E"+m_event_demo_list[m_event_demo_index].GetId());

		int index_work = m_event_demo_index;
		index_work++;
		// Finds the next unfinished entry after the current one. With 4 entries where index 0 just
		// ended, 1 is done and 2 is not, index_work becomes 2.
		for( ; index_work < m_event_demo_list.Count ; index_work++ )
		{
			if( !AppModuleTutorialHelper.IsEnd( "demo.event_E"+m_event_demo_list[index_work].GetId() ) ) break;
		}

		if( m_event_demo_list.Count > index_work )
		{
			m_event_demo_play_count ++;

			// m_event_demo_listからのpost_move_order_valとm_event_demo_listからのpost_move_order_valとの比較.
			if( m_event_demo_list[m_event_demo_index].GetPostMoveOrderVal() >= m_event_demo_list[index_work].GetPostMoveOrderVal() )
			{
				m_demo_move_id = m_event_demo_list[index_work].GetPostMoveId();
			}


			m_event_demo_index = index_work;

			InitDemo( m_event_demo_list[m_event_demo_index].GetDlrIdstr(), OnEventDemoEnd );
		}
		else
		{
			AppMenuTutorial.AppMenuTutorialDemoObject.GetInstance().OnDestroy();

			aeSoundManager.GetBGM().ChangePlay( aeSoundFileName.eList.BGMTitleShow, 0.33f );

			GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Tutorial);

			// movingID.
			switch( (AppDataConst.eMoveId)m_demo_move_id )
			{
				// story.
				case AppDataConst.eMoveId.QuestStory:
				GlobalMenu.AppGlobalMenu.Instance().SetMainBtnFilterAll( false );
				AppRoomQuest.stQuestInfo info = new AppRoomQuest.stQuestInfo();
				info.rno1 = (int)AppMenuQuestComponent.eQuestType.Story;
				AppRequestInfo.Instance().Add(REQUEST_NAME, "AppRoomQuest",  (int)AppRoomQuest.eRequestID.InitQuestType, info );
				GlobalMenu.AppGlobalMenu.Instance().ChangeRoom(AppRoomManager.CONNECTOR_ID_TO_QUEST);
				break;

				// event.
				case AppDataConst.eMoveId.QuestEvent:
				GlobalMenu.AppGlobalMenu.Instance().SetMainBtnFilterAll( false );
				AppRoomQuest.stQuestInfo info_event = new AppRoomQuest.stQuestInfo();
				info_event.rno1 = (int)AppMenuQuestComponent.eQuestType.Event;
				AppRequestInfo.Instance().Add(REQUEST_NAME, "AppRoomQuest",  (int)AppRoomQuest.eRequestID.InitQuestType, info_event );
				GlobalMenu.AppGlobalMenu.Instance().ChangeRoom(AppRoomManager.CONNECTOR_ID_TO_QUEST);
				break;

				// Special.
				case AppDataConst.eMoveId.QuestSpecial:
				GlobalMenu.AppGlobalMenu.Instance().SetMainBtnFilterAll( false );
				AppRoomQuest.stQuestInfo info_special = new AppRoomQuest.stQuestInfo();
				info_special.rno1 = (int)AppMenuQuestComponent.eQuestType.Special;
				AppRequestInfo.Instance().Add(REQUEST_NAME, "AppRoomQuest",  (int)AppRoomQuest.eRequestID.InitQuestType, info_special );
				GlobalMenu.AppGlobalMenu.Instance().ChangeRoom(AppRoomManager.CONNECTOR_ID_TO_QUEST);
				break;

				// ガチャ.
				case AppDataConst.eMoveId.Gasha:
				GlobalMenu.AppGlobalMenu.Instance().SetMainBtnFilterAll( false );
				GlobalMenu.AppGlobalMenu.Instance().ChangeRoom(AppRoomManager.CONNECTOR_ID_TO_GASHA);
				break;

				// PVP
				case AppDataConst.eMoveId.PvP:
				{
					// PvP is entered only if either PvP service is available; otherwise the normal
					// news check runs.
					if( AppApplicationManager.GetServiceAvailable().IsPvpEnable() || AppApplicationManager.GetServiceAvailable().IsPvpPieceEnable() )
					{
						GlobalMenu.AppGlobalMenu.Instance().SetMainBtnFilterAll( false );
						GlobalMenu.AppGlobalMenu.Instance().ChangeRoom(AppRoomManager.CONNECTOR_ID_TO_PVP_HOME);
					}
					else
					{
						CheckMyPageAction_AfterDemoCheck();
					}
				}
				break;

				// それ以外、fallback.
				default:
				// Any other move id stays on my-page and runs the news check.
				CheckMyPageAction_AfterDemoCheck();
				break;
			}
		}
	}

	//ログインボーナスOKボタンを押した後.
	void OnEndLoginBonusPopup(object obj = null)
	{
		//新デザインの演出確認.
		if( ((UnityEngine.Object)m_loginBonusPopupCom).Equals(obj) == true )
		{
			// After the login popup, a pending event bonus queues ShowEventBonusPopup and raises
			// the Normal filter. The status stays ActionLoginBonus, and the event popup's own end
			// later falls through below.
			if( m_reqMyPageFlow.IsEventBonus() == true )
			{
				AppRequestInfo.Instance().Add(REQUEST_NAME, REQUEST_NAME, (int)eRequestID.ShowEventBonusPopup, null );

				GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFrontFilterFlgID.Normal);
				return ;
			}
		}

		//トップに戻す処理.
		SetRno((int)eStatusID.Action);

		// Both popups are detached once the last one closes.
		RequestLoginBonusPopupDetach();

		// With the tutorial done, an unopened quest goes to the quest room. Otherwise the first
		// unfinished event demo is played, as CheckMyPageAction does.
		if( AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st") )
		{
			// quest解放前なら、しない.

			if( AppModuleTutorialHelper.IsEnd("tutorial.ftt.quest") == false )
			{
				GlobalMenu.AppGlobalMenu.Instance().SetMainBtnFilterAll( false );
				GlobalMenu.AppGlobalMenu.Instance().ChangeRoom(AppRoomManager.CONNECTOR_ID_TO_QUEST);
				return ;
			}

			m_event_demo_list  = AppDataUtil.QueryEventDemoMasterDataList( -1, AppNetDataContainer.GetInstance().GetPresumedServerTime().ToString("yyyy-MM-dd HH:mm:ss") );
			if( ( m_event_demo_list != null ) && ( m_event_demo_list.Count > 0 ) )
			{
				m_event_demo_index           = 0;
				m_event_demo_play_count      = 0;

				m_demo_move_id				 = 0;

				int index_work = m_event_demo_index;
				for( ; index_work < m_event_demo_list.Count ; index_work++ )
				{
					if( !AppModuleTutorialHelper.IsEnd( "demo.event_E" + m_event_demo_list[index_work].GetId() ) ) break;
				}

				if( m_event_demo_list.Count > index_work )
				{
					m_event_demo_play_count ++;

					m_event_demo_index = index_work;

					m_demo_move_id		= m_event_demo_list[m_event_demo_index].GetPostMoveId();

					InitDemo( m_event_demo_list[m_event_demo_index].GetDlrIdstr(), OnEventDemoEnd );
					return ;
				}
			}

			// With no demo pending, TransMessage is posted directly instead of running the news
			// check.
			AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuMyPageComponent", (int)AppMenuMyPageComponent.eRequestID.TransMessage, null);
		}
		else
		{
			// While the tutorial is unfinished, the bonus close continues into the tutorial or
			// my-page step.
			BonusNext();
		}
	}

	//バックキーを押した時の挙動.
	void OnSelBackKey()
	{
		// Only the Action status reacts. Setting Invalid afterwards and dropping the callback make
		// further presses do nothing.
		if(m_rno0 == (int)eStatusID.Action)
		{
			//キャラパネルのフリック入力を無効に.
			m_deckRootCom.SetActiveFlickInput(false);

			//タイトルに遷移する.
			AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuMyPageComponent",  (int)AppMenuMyPageComponent.eRequestID.TransTitle, null);

			AppApplicationManager.ReleaseBackKeyCallback(AppBackKey.eProcessPriId.Menu);

			//ステータスを戻しておく.
			SetRno((int)eStatusID.Invalid);
		}
	}

	//プレイヤー情報の差分取得成功.
	void OnEndReqUserDiffDataSuccess(object obj)
	{
		//キャラパネルのフリック入力を無効に.
		m_deckRootCom.SetActiveFlickInput(false);
		// Input is held off while the refreshed player data reloads the banner but not the deck.
		m_bannerRootCom.SetActiveMove(false);

		m_initTypeList[(int)eInitType.Banner] 	= true;
		m_initTypeList[(int)eInitType.Deck] 	= false;

		//ユーザーデータが更新されているので更新を掛ける.
		m_reqMyPageFlow.Request(OnReqMyPageSuccess, OnReqMyPageError);

		SetRno((int)eStatusID.WaitUpdateMyPageInfo);
	}
	//プレイヤー情報の差分取得失敗
	void OnEndReqUserDiffDataError(object obj)
	{
		// Every error type reaches the default case and posts TransTitle.
		AppMenuReqHttpSeqFlowBase.eErrTypeID errid = m_reqUserDiffData.GetErrorType();
		switch(errid)
		{
			//タイトルに遷移.
			default:
			{
				//タイトルに遷移する.
				AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuMyPageComponent",  (int)AppMenuMyPageComponent.eRequestID.TransTitle, null);
			}
			break;
		}
	}

	//実績WebView取り消し.
	void OnCancelAchieveWebView()
	{
		//通常ステータスへ.
		SetRno((int)eStatusID.Action);
	}

	//ログインボーナスの確認.
	void CheckLoginBonus()
	{
		//リストの結果を取得できたら更新情報リクエスト送る.
		if(m_reqMyPageFlow.IsLoginBonus())
		{
			//ログインボーナスポップアップの情報更新処理.
			m_loginBonusPopupCom.UpdateBonusInfo();
			// Both popups refresh, and each reports through OnEndBonusInfoUpdate, which waits for
			// both. Without a login bonus the popups are skipped through BonusNext.
			m_eventBonusPopupCom.UpdateBonusInfo();
		}
		else
		{
			BonusNext();
		}
	}

	/// <summary>
	/// Tutorial data from OnLoadTutorialAssetEnd starts the paged tutorial, which ends in
	/// OnTutorialEnd; without it the flow goes to CheckMyPageAction.
	/// </summary>
	void BonusNext()
	{

		if(m_tutorial_data != null)
		{
			//チュートリアル開始.
			AppModuleTutorial.Show(m_tutorial_data,
				new AppModuleTutorial.stTutorialState(AppModuleTutorial.stTutorialState.eViewType.Page, "ScaleStart", true),
				this.OnTutorialEnd);
		}
		else
		{
			CheckMyPageAction();
		}
	}

	void CheckMyPageAction()
	{
		// Finished tutorial: quest room, event demo or news check. Unfinished tutorial: the guided
		// my-page screen.
		if(AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st"))
		{
			// quest解放前なら、しない.
			if( AppModuleTutorialHelper.IsEnd("tutorial.ftt.quest") == false )
			{
				GlobalMenu.AppGlobalMenu.Instance().SetMainBtnFilterAll( false );
				GlobalMenu.AppGlobalMenu.Instance().ChangeRoom(AppRoomManager.CONNECTOR_ID_TO_QUEST);
				return ;
			}

			// Demos are queried for the presumed server time; selection starts from index 0 with
			// the count and move id reset.
			m_event_demo_list  = AppDataUtil.QueryEventDemoMasterDataList( -1, AppNetDataContainer.GetInstance().GetPresumedServerTime().ToString("yyyy-MM-dd HH:mm:ss") );
			if( ( m_event_demo_list != null ) && ( m_event_demo_list.Count > 0 ) )
			{
				m_event_demo_index           = 0;
				m_event_demo_play_count      = 0;

				m_demo_move_id				 = 0;				// movingID.

				int index_work = m_event_demo_index;
				// Picks the first entry whose "demo.event_E"+id key is not done. With entries 0
				// and 1 done, index 2 plays with count 1 and its move id.
				for( ; index_work < m_event_demo_list.Count ; index_work++ )
				{
					if( !AppModuleTutorialHelper.IsEnd( "demo.event_E" + m_event_demo_list[index_work].GetId() ) ) break;
				}

				if( m_event_demo_list.Count > index_work )
				{
					m_event_demo_play_count ++;
					m_event_demo_index = index_work;

					m_demo_move_id		= m_event_demo_list[m_event_demo_index].GetPostMoveId();

					InitDemo( m_event_demo_list[m_event_demo_index].GetDlrIdstr(), OnEventDemoEnd );
					return ;
				}
			}
			// With no demo pending, the news check runs.
			CheckMyPageAction_AfterDemoCheck();
		}
		else
		{
			//ターンして移動完了.
			ShowTutorialMyPage();
		}
	}
	// デモ確認後の続き.
	void CheckMyPageAction_AfterDemoCheck()
	{
		//お知らせの新規記事チェック.
		if( IsNewArticle() )
		{
			//ローディング非表示
			GlobalMenu.AppGlobalMenu.Instance().HideLoading(AppGlobalMenuLoadingComponent.eAnimID.Loading);
			// A new article hides the loading display and posts TransMessage instead of showing
			// the page.
			AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuMyPageComponent",  (int)AppMenuMyPageComponent.eRequestID.TransMessage, null);
		}
		else
		{
			//ターンして移動完了.
			ShowMyPage();
		}
	}

	//メインの表示.
	void ShowMyPage()
	{
		//基本アクション.
		//バナー情報の更新.
		m_bannerRootCom.UpdateMenu();

		//デッキ情報の更新.
		m_deckRootCom.UpdateMenu();

		//サブメニューバッチ情報更新.
		UpdateSubMenuBatchInfo();

		// Re-enables the friend and achievement buttons with ClearColor, undoing the HalfColor
		// state the present-phase tutorial screen sets.
		AppModuleSpriteHelper.SetButtonActive(m_subMenuFriendObj, true);
		AppModuleSpriteHelper.SetButtonColor(m_subMenuFriendObj, AppModuleSpriteHelper.eButtonColor.ClearColor);

		AppModuleSpriteHelper.SetButtonActive(m_subMenuAchieveObj, true);
		AppModuleSpriteHelper.SetButtonColor(m_subMenuAchieveObj, AppModuleSpriteHelper.eButtonColor.ClearColor);

		// All front filters and main-button filters are cleared before the status returns to
		// Action.
		GlobalMenu.AppGlobalMenu.Instance().HideFrontFilterAll();
		GlobalMenu.AppGlobalMenu.Instance().SetMainBtnFilterAll( false );

		//通常処理へ.
		SetRno((int)eStatusID.Action);
	}

	//チュートリアル表示.
	void ShowTutorialMyPage()
	{
		//基本アクション.
		//バナー情報の更新.
		m_bannerRootCom.UpdateMenu();

		//デッキ情報の更新.
		m_deckRootCom.UpdateMenu();

		//サブメニューバッチ情報更新.
		UpdateSubMenuBatchInfo();



		//ローディング非表示
		GlobalMenu.AppGlobalMenu.Instance().HideLoading(AppGlobalMenuLoadingComponent.eAnimID.Loading);

		// The tutorial status and the disabled back key hold until the final branch below restores
		// them.
		SetRno((int)eStatusID.ActionTutorial);


		//チュートリアル確認.
		AppApplicationManager.SetActiveBackKey(false);

		//TutorialStatuses取得できているかどうか、セリの処理完了しているかどうかでチュートリアル流れを変えていく
		if( AppMenuTutorialStateHelper.IsSellTutorialPhaseEnd() == false )
		{
			//ナビの情報生成.
			aeList<string> words = new aeList<string>(32);
			words.Add(AppLocalize.GetInstance().GetMsg(3003));	//「セリの時間だ！持ち物を片っ端から売ろう！」
			AppModuleNavi.stNaviInfo naviInfo = new AppModuleNavi.stNaviInfo(
				AppModuleNavi.eNaviIconType.CharacterA, AppModuleNavi.eNaviMessageType.Right, words.ToArray(), new Vector3(-330.0f, -550.0f, 0.0f));

			//矢印の情報生成.
			AppModuleNavi.stArrowInfo arrowInfo = new AppModuleNavi.stArrowInfo(
				true, AppModuleNavi.eArrowIconType.Default, AppModuleNavi.GetGlobalMenuChrButtonArrowPos(), new Vector3(0.0f,0.0f,-90.0f));

			AppModuleNavi.ShowStayNavi(naviInfo, new AppModuleNavi.stFilterInfo(false), arrowInfo);

			//グローバルメニューの表示状態を変更しておく.
			GlobalMenu.AppGlobalMenu.Instance().ShowBackFilter(GlobalMenu.eBackFilterFlgID.Normal);
			// Filters every main button, stops their animations, then clears the filter on Deck
			// alone; the next two phases do the same.
			GlobalMenu.AppGlobalMenu.Instance().SetMainBtnFilterAll(true);

			GlobalMenu.AppGlobalMenu.Instance().SetInActiveAllMainButtonAnim();
			GlobalMenu.AppGlobalMenu.Instance().SetMainBtnFilter(GlobalMenu.eButtonTypeID.Deck, false);
		}
		else if( AppMenuTutorialStateHelper.IsUpgradeTutorialPhaseEnd() == false )
		{
			//ナビの情報生成.
			aeList<string> words = new aeList<string>(32);
			words.Add(AppLocalize.GetInstance().GetMsg(3007));	//「未強化カードが売却されていることを確認して現金を得てみよう！」
			AppModuleNavi.stNaviInfo naviInfo = new AppModuleNavi.stNaviInfo(
				AppModuleNavi.eNaviIconType.CharacterA, AppModuleNavi.eNaviMessageType.Right, words.ToArray(), new Vector3(-330.0f, -350.0f, 0.0f));

			//矢印の情報生成.
			AppModuleNavi.stArrowInfo arrowInfo = new AppModuleNavi.stArrowInfo(
				true, AppModuleNavi.eArrowIconType.Default, AppModuleNavi.GetGlobalMenuChrButtonArrowPos(), new Vector3(0.0f,0.0f,-90.0f));

			AppModuleNavi.ShowStayNavi(naviInfo, new AppModuleNavi.stFilterInfo(false), arrowInfo);

			//グローバルメニューの表示状態を変更しておく.
			GlobalMenu.AppGlobalMenu.Instance().ShowBackFilter(GlobalMenu.eBackFilterFlgID.Normal);
			GlobalMenu.AppGlobalMenu.Instance().SetMainBtnFilterAll(true);

			GlobalMenu.AppGlobalMenu.Instance().SetInActiveAllMainButtonAnim();
			GlobalMenu.AppGlobalMenu.Instance().SetMainBtnFilter(GlobalMenu.eButtonTypeID.Deck, false);
		}
		else if( AppMenuTutorialStateHelper.IsAbilitySetTutorialPhaseEnd() == false )
		{
			//ナビの情報生成.
			aeList<string> words = new aeList<string>(32);
			words.Add(AppLocalize.GetInstance().GetMsg(3012));	//「数字が大きいアビリティを獲得した弱体カードができたので合成して確認してみよう！」
			AppModuleNavi.stNaviInfo naviInfo = new AppModuleNavi.stNaviInfo(
				AppModuleNavi.eNaviIconType.CharacterA, AppModuleNavi.eNaviMessageType.Right, words.ToArray(), new Vector3(-330.0f, -400.0f, 0.0f));

			//矢印の情報生成.
			AppModuleNavi.stArrowInfo arrowInfo = new AppModuleNavi.stArrowInfo(
				true, AppModuleNavi.eArrowIconType.Default, AppModuleNavi.GetGlobalMenuChrButtonArrowPos(), new Vector3(0.0f,0.0f,-90.0f));

			AppModuleNavi.ShowStayNavi(naviInfo, new AppModuleNavi.stFilterInfo(false), arrowInfo);

			//グローバルメニューの表示状態を変更しておく.
			GlobalMenu.AppGlobalMenu.Instance().ShowBackFilter(GlobalMenu.eBackFilterFlgID.Normal);
			GlobalMenu.AppGlobalMenu.Instance().SetMainBtnFilterAll(true);

			GlobalMenu.AppGlobalMenu.Instance().SetInActiveAllMainButtonAnim();
			GlobalMenu.AppGlobalMenu.Instance().SetMainBtnFilter(GlobalMenu.eButtonTypeID.Deck, false);
		}
		else if( AppMenuTutorialStateHelper.IsPresentTutorialPhaseEnd() == false )
		{
			//最後の一画面は紹介＆タップどこでもおｋ
			aeList<string> words = new aeList<string>(32);
			words.Add(AppLocalize.GetInstance().GetMsg(3020));	//「ごちそうさまでした！」
			AppModuleNavi.stNaviInfo naviInfo = new AppModuleNavi.stNaviInfo(
				AppModuleNavi.eNaviIconType.CharacterA, AppModuleNavi.eNaviMessageType.Right, words.ToArray(), new Vector3(-330.0f, 150.0f, 0.0f));

			//矢印の情報生成.
			AppModuleNavi.stArrowInfo arrowInfo = new AppModuleNavi.stArrowInfo(
				true, AppModuleNavi.eArrowIconType.Default, new Vector3(380.0f,350.0f,0.0f), new Vector3(0.0f,0.0f,90.0f));

			AppModuleNavi.ShowStayNavi(naviInfo, new AppModuleNavi.stFilterInfo(false), arrowInfo);

			//グローバルメニューの表示状態を変更しておく.
			GlobalMenu.AppGlobalMenu.Instance().HideFrontFilterAll();
			GlobalMenu.AppGlobalMenu.Instance().SetMainBtnFilterAll(true);

			GlobalMenu.AppGlobalMenu.Instance().SetInActiveAllMainButtonAnim();

			// During the present phase the friend and achievement buttons are disabled and
			// half-coloured; ShowMyPage restores them.
			AppModuleSpriteHelper.SetButtonActive(m_subMenuFriendObj, false);
			AppModuleSpriteHelper.SetButtonColor(m_subMenuFriendObj, AppModuleSpriteHelper.eButtonColor.HalfColor);

			AppModuleSpriteHelper.SetButtonActive(m_subMenuAchieveObj, false);
			AppModuleSpriteHelper.SetButtonColor(m_subMenuAchieveObj, AppModuleSpriteHelper.eButtonColor.HalfColor);
		}
		else
		{
			// Every phase finished: both tutorial keys are marked done, and the page returns to
			// Action with the back key enabled.
			AppModuleTutorialHelper.SetEndStatusDone("tutorial.renewal_st");
			AppModuleTutorialHelper.SetEndStatusDone("tutorial.renewal_st.afterIg");

			//通常ステータスへ.
			SetRno((int)eStatusID.Action);

			AppApplicationManager.SetActiveBackKey(true);
		}
	}

	//新規記事確認.
	bool IsNewArticle()
	{
		//インデックス情報を取得.
		int index = AppLocalDataContainer.GetInstance().GetNewsIndex();

		//お知らせ記事探しに行く.
		//おすすめ、メンテナンスが同じ表記なので、メンテナンスで探しておすすめも出すようにすれば、おｋ.
		int last_id_local = 0;
		// Each returned news record is read for its id and then disposed.
		List<AppNewsMasterData> list = AppDataUtil.QueryNewsMasterDataList(
			-1, 70, AppNetDataContainer.GetInstance().GetPresumedServerTime().ToString("yyyy-MM-dd HH:mm:ss"));

		for(int i = 0;i < list.Count;i++)
		{
			// Keeps the largest id. Ids 12, 15 and 9 with a stored index of 14 give 15 > 14, so it
			// returns true; an empty list leaves 0.
			if(list[i].GetId() > last_id_local)
			{
				last_id_local = list[i].GetId();
			}

			AppDataUtil.DisposeData( list[i] );
		}



		//新しい記事があるかどうかを判定する.
		return last_id_local > index;
	}
}
