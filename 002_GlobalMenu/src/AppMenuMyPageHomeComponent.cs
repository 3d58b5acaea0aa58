/*
 * Runs the my-page home screen: it builds its child parts once, then on each visit runs a chain of
 * asynchronous callbacks that reloads page data and leads to the bonus windows, tutorial steps,
 * event demos, or a room change. InitFirst loads or attaches the banner prefab, deck, navigation,
 * sub-menu buttons, face-icon template, request flow and both bonus windows, and then sets status
 * Standby. It must run before Initialize, which reads m_init_type_list and m_req_mypage_flow that
 * InitFirst creates. Status set through SetRno is read back as m_rno0, which decides how button
 * presses and the back key are handled. Other components reach this one through the AppRequestInfo
 * queue under REQUEST_NAME, which Update empties every frame; Release undoes setup and returns the
 * status to Invalid.
 */
using System.Collections.Generic;

// ============================================================================
/**
 * @brief マイページメニュー・共通処理
 */
// ============================================================================
public class AppMenuMyPageHomeComponent : AppMonoBehaviourBaseMenuExtend
{
	/// <summary>
	/// Key used with AppRequestInfo: UpdateRequest reads queued requests under it, Release deletes
	/// them, and every request this class posts names it as the first argument.
	/// </summary>
	public const string										REQUEST_NAME						= "AppMenuMyPageHomeComponent";

	// inspe
	[UnityEngine.SerializeField]
	private UnityEngine.GameObject							ROOT_PANEL							= null;
	[UnityEngine.SerializeField]
	private UnityEngine.GameObject							EVENT_PANEL							= null;
	[UnityEngine.SerializeField]
	private UnityEngine.GameObject							BANNER_PANEL						= null;
	[UnityEngine.SerializeField]
	private AppMenuMyPageDeckMemberComponent				DECK_MENU							= null;
	[UnityEngine.SerializeField]
	private UnityEngine.GameObject							SUB_MENU_PANEL						= null;
	[UnityEngine.SerializeField]
	private AppMenuMyPageSubMenuItemComponent				SUB_MENU_MESSAGE_BTN				= null;
	[UnityEngine.SerializeField]
	private AppMenuMyPageSubMenuItemComponent				SUB_MENU_FRIEND_BTN					= null;
	[UnityEngine.SerializeField]
	private AppMenuMyPageSubMenuItemComponent				SUB_MENU_ACHIEVE_BTN				= null;
	[UnityEngine.SerializeField]
	private AppMenuMyPageNaviComponent						NAVI_MENU							= null;
	/// <summary>
	/// Camera and callbacks copied from the InitFirst data; Initialize may replace the callbacks.
	/// </summary>
	private sSettingInfo									m_setting_info						= default(sSettingInfo);

	/// <summary>
	/// Holds the sub-menu buttons in eMenuID order; lookups go by each item's setting id, not by
	/// list position.
	/// </summary>
	private aeList<AppMenuMyPageSubMenuItemComponent>		m_sub_menu_list						= null;
	/// <summary>
	/// One my-page request flow, shared with both bonus windows as their reqFlow. Its bonus and
	/// achieve answers steer which popup is shown and whether the Achieve button appears.
	/// </summary>
	private AppMenuReqMyPageFlow							m_req_mypage_flow					= null;

	/// <summary>
	/// Banner prefab and its component, loaded once and kept until Release.
	/// </summary>
	private UnityEngine.GameObject							m_banner_obj						= null;
	private AppMenuMyPageBannerComponent					m_banner_com						= null;

	/// <summary>
	/// Login and event bonus windows, loaded once and reused on every visit.
	/// </summary>
	private UnityEngine.GameObject							m_login_bonus_popup_obj				= null;
	private LoginBonusWinComponent							m_login_bonus_popup_com				= null;

	private UnityEngine.GameObject							m_event_bonus_popup_obj				= null;
	private LoginBonusWinComponent							m_event_bonus_popup_com				= null;

	/// <summary>
	/// Face-icon template from the shared cache; OnTransPopup hands a copy of it to each message
	/// box, so this object stays in place.
	/// </summary>
	private UnityEngine.GameObject							m_popup_face_icon_obj				= null;

	/// <summary>
	/// Bit mask with one bit per eBonusID (Login 0x01, Event 0x02). The page and bonus window
	/// appear only once both bits are set (0x03). Initialize resets it to zero.
	/// </summary>
	private int												m_bonus_assets_end_flag				= 0;

	/// <summary>
	/// Tutorial atlas data set in OnLoadTutorialAssetEnd; its ATLAS references are cleared before
	/// the array is dropped.
	/// </summary>
	private AppModuleTutorialAtlasLocation.Data[]			m_tutorial_data						= null;
	/// <summary>
	/// Created on first use by RequestEndAchieveWebView and kept afterwards.
	/// </summary>
	private AppMenuReqUserDiffDataFlow						m_req_user_diff_data_flow			= null;
	/// <summary>
	/// Event demos valid at the presumed server time. m_event_demo_index points at the demo now
	/// playing, and m_demo_move_id is the destination used after the last demo ends.
	/// </summary>
	private List<AppEventDemoMasterData>					m_event_demo_list					= null;

	private int												m_event_demo_index					= 0;
	private int												m_event_demo_play_count				= 0;
	private int												m_demo_move_id						= 0;

	/// <summary>
	/// One flag per eInitType, with MaxType giving three slots. The Banner and Deck flags decide
	/// whether RequestBannerInfoUpdate and RequestDeckInfoUpdate reload or only pass the chain on.
	/// </summary>
	private bool[]											m_init_type_list					= null;

	// ============================================================================
	// ============================================================================
	void Update()
	{
		// Requests queued by other components are handled here once per frame, outside their own
		// callbacks.
		UpdateRequest();
	}

	// ============================================================================
	// ============================================================================
	public void Release()
	{
		// Status goes back to Invalid first, so OnSelectButton and OnSelBackKey ignore input while
		// teardown runs, and a later InitFirst passes its Invalid guard.
		m_isInitialized = false;
		SetRno((int)eStatusID.Invalid, 0, 0);
		SetMenuStatusID(eMenuStatusID.Invalid);
		AppApplicationManager.ReleaseBackKeyCallback(AppBackKey.eProcessPriId.Menu);

		// Each component is released before its GameObject is destroyed, and both references are
		// cleared so a later InitFirst loads them again.
		if (m_banner_com != null)
		{
			m_banner_com.Release();
			m_banner_com = null;
		}
		if (m_banner_obj != null)
		{
			Destroy(m_banner_obj);
			m_banner_obj = null;
		}
		// The deck and navigation are serialized scene references, so they are released but not
		// destroyed.
		if (DECK_MENU != null)
		{
			DECK_MENU.Release();
		}
		if (NAVI_MENU != null)
		{
			NAVI_MENU.Release();
		}
		if (m_login_bonus_popup_com != null)
		{
			m_login_bonus_popup_com.Release();
			m_login_bonus_popup_com = null;
		}
		if (m_login_bonus_popup_obj != null)
		{
			Destroy(m_login_bonus_popup_obj);
			m_login_bonus_popup_obj = null;
		}
		if (m_event_bonus_popup_com != null)
		{
			m_event_bonus_popup_com.Release();
			m_event_bonus_popup_com = null;
		}
		if (m_event_bonus_popup_obj != null)
		{
			Destroy(m_event_bonus_popup_obj);
		}
		if (m_popup_face_icon_obj != null)
		{
			// The face icon came from AppShareCacheObject.GetObject, so it is handed back with
			// DeleteObject rather than destroyed.
			AppShareCacheObject.Instance().DeleteObject(m_popup_face_icon_obj);
			m_popup_face_icon_obj = null;
		}

		// Atlas references are cleared entry by entry before the array itself is dropped.
		if (m_tutorial_data != null)
		{
			for (int	i = 0; i < m_tutorial_data.Length; i++)
			{
				m_tutorial_data[i].ATLAS = null;
				m_tutorial_data[i] = null;
			}
			m_tutorial_data = null;
		}

		// Each demo record is disposed through AppDataUtil before the list is emptied and dropped.
		if (m_event_demo_list != null)
		{
			for (int	i = 0; i < m_event_demo_list.Count; i++)
			{
				AppDataUtil.DisposeData(m_event_demo_list[i]);
				m_event_demo_list[i] = null;
			}
			m_event_demo_list.Clear();
			m_event_demo_list = null;
		}

		// Demo progress goes back to its starting values for the next visit.
		m_event_demo_play_count		= 0;
		m_event_demo_index			= 0;
		m_demo_move_id				= 0;

		m_sub_menu_list = null;

		// Removing the request queue and the MyPage button group means InitButtonEvent creates the
		// group again on the next InitFirst.
		AppRequestInfo.Instance().Delete(REQUEST_NAME);
		AppButtonEventManager.Instance().DeleteGroup((int)AppBtnEventGpPri.ePri.MyPage);
	}

	// ============================================================================
	// ============================================================================
	void UpdateRequest()
	{
		// Get fills info and returns true while requests remain, so all requests queued since the
		// last frame are handled in one call. Ids with no case here are dropped.
		AppRequestInfoFactory.stRequestInfo info = default(AppRequestInfoFactory.stRequestInfo);
		while (AppRequestInfo.Instance().Get(REQUEST_NAME, ref info))
		{
			switch ((eRequestID)info.detail.req_id)
			{
			// This id is what OnTransCharDetail sends along. On receipt the deck view is refreshed
			// and the page goes back to Action.
			case eRequestID.ReversCharacterDetail:
				{
					DECK_MENU.UpdateDeckInfo();
					SetRno((int)eStatusID.Action, 0, 0);
				} break;
			// Queued by OnEndLoginBonusPopup, so the event window opens from here and not from
			// inside the login window's close callback.
			case eRequestID.ShowEventBonusPopup:
				{
					ShowEventBonusPopup();
				} break;
			case eRequestID.EndAchieveWebView:
				{
					RequestEndAchieveWebView();
				} break;
			case eRequestID.CancelAchieveWebView:
				{
					OnCancelAchieveWebView();
				} break;
			case eRequestID.UpdateSubMenuBatch:
				{
					UpdateSubMenuBatchInfo();
				} break;
			}
		}
	}

	// ============================================================================
	// ============================================================================
	public override void InitFirst(object data = null)
	{
		// Runs only while status is Invalid. A successful run leaves Standby, so a second call
		// does nothing until Release.
		if (GetMenuStatusID() != eMenuStatusID.Invalid) { return; }
		if (ROOT_PANEL == null) { return; }

		// data must be a boxed sSettingInfo; casting null to this struct throws.
		m_setting_info.Set((sSettingInfo)data);

		// Kept hidden until the data chain finishes and the page or a bonus window is shown.
		ROOT_PANEL.SetActive(false);

		// The MyPage button group must exist before the sub-menus and popups register buttons
		// under its priority.
		InitButtonEvent();

		// Each step stops InitFirst on failure and leaves status Invalid, so onStandby is not
		// called. Banner, request flow and bonus windows keep their earlier results and are
		// skipped if InitFirst runs again.
		if (InitFirstBannerMenu() == false) { return; }
		if (InitFirstDeckMenu() == false) { return; }
		if (InitFirstNaviMenu() == false) { return; }
		if (InitFirstSubMenu() == false) { return; }
		if (InitFirstPopup() == false) { return; }
		// Comes before the bonus windows, because they receive m_req_mypage_flow as their reqFlow.
		if (InitFirstReqMyPageFlow() == false) { return; }

		if (InitFirstLoginBonusPopup() == false) { return; }
		if (InitFirstEventBonusPopup() == false) { return; }

		// Allocated once; the flags are set on each Initialize and by later refresh paths.
		if (m_init_type_list == null)
		{
			m_init_type_list = new bool[(int)eInitType.MaxType];
		}

		SetRno((int)eStatusID.Standby, 0, 0);

		// The owner learns that setup finished; Initialize can be called from here on.
		if (m_setting_info.callback.onStandby != null)
		{
			m_setting_info.callback.onStandby((object)this);
		}
	}

	//===========================================================================
	//===========================================================================
	bool InitFirstBannerMenu()
	{
		// Without a parent panel the banner cannot be placed, so this step fails.
		if (BANNER_PANEL == null) { return false; }

		// The prefab is loaded and set up only once; later InitFirst calls reuse it.
		if (m_banner_obj == null)
		{
			m_banner_obj = aeResource.Load<UnityEngine.GameObject>("Prefabs/Menu/MyPageMenu/BannerRoot");
			if (m_banner_obj == null) { goto ERROR_END; }

			m_banner_com = m_banner_obj.GetComponent<AppMenuMyPageBannerComponent>();
			if (m_banner_com == null) { goto ERROR_END; }

			// Parenting and then resetting position and scale put the banner at the panel origin
			// at unit scale.
			m_banner_com.transform.parent = BANNER_PANEL.transform;
			m_banner_com.transform.localPosition = UnityEngine.Vector3.zero;
			m_banner_com.transform.localScale = UnityEngine.Vector3.one;

			AppMenuMyPageBannerComponent.sSettingInfo	info = default(AppMenuMyPageBannerComponent.sSettingInfo);
			info.cam			= m_setting_info.cam;
			info.depth			= 3;
			// The banner's completion callback continues the chain into the deck update, through
			// OnEndBannerInfoUpdate.
			info.onEndInfoUpdate	= OnEndBannerInfoUpdate;

			if (m_banner_com.Initialize(info) == false) { goto ERROR_END; }
		}
		return true;

	ERROR_END:;
		return false;
	}

	//===========================================================================
	//===========================================================================
	bool InitFirstDeckMenu()
	{
		if (DECK_MENU == null) { return false; }

		AppMenuMyPageDeckMemberComponent.sSettingInfo info = default(AppMenuMyPageDeckMemberComponent.sSettingInfo);
		// info.callback starts out null; SetCallback creates it and routes deck events to
		// OnMenuComEvent.
		SetCallback(ref info.callback);

		if (DECK_MENU.Initialize(info) == false) { goto ERROR_END; }

		return true;

	ERROR_END:;
		return false;
	}

	//===========================================================================
	//===========================================================================
	bool InitFirstNaviMenu()
	{
		if (NAVI_MENU == null) { return false; }

		// Full navigation setup is left to InitNaviMenu on the first successful my-page request.
		NAVI_MENU.OnHide();

		return true;
	}

	//===========================================================================
	//===========================================================================
	bool InitFirstSubMenu()
	{
		if (SUB_MENU_PANEL == null) { return false; }

		if (m_sub_menu_list == null)
		{
			m_sub_menu_list = new aeList<AppMenuMyPageSubMenuItemComponent>(32);
		}
		// Cleared so that running InitFirst again does not add the same buttons twice.
		m_sub_menu_list.Clear();

		// Every id below MaxID is visited, but only Message, Friend and Achieve add an item. Other
		// ids reach continue and are not set up.
		for (int i = 0; i < (int)AppMenuMyPageSubMenuItemComponent.eMenuID.MaxID; i++)
		{
			switch ((AppMenuMyPageSubMenuItemComponent.eMenuID)i)
			{
			case AppMenuMyPageSubMenuItemComponent.eMenuID.Message:
				if (SUB_MENU_MESSAGE_BTN == null) { goto ERROR_END; }
				m_sub_menu_list.Add(SUB_MENU_MESSAGE_BTN);
				break;
			case AppMenuMyPageSubMenuItemComponent.eMenuID.Friend:
				if (SUB_MENU_FRIEND_BTN == null) { goto ERROR_END; }
				m_sub_menu_list.Add(SUB_MENU_FRIEND_BTN);
				break;
			case AppMenuMyPageSubMenuItemComponent.eMenuID.Achieve:
				if (SUB_MENU_ACHIEVE_BTN == null) { goto ERROR_END; }
				m_sub_menu_list.Add(SUB_MENU_ACHIEVE_BTN);
				break;
			default:
				continue;
			}

			AppMenuMyPageSubMenuItemComponent.sSettingInfo info = default(AppMenuMyPageSubMenuItemComponent.sSettingInfo);
			info.id			= (AppMenuMyPageSubMenuItemComponent.eMenuID)i;
			info.btnGpPri	= (int)AppBtnEventGpPri.ePri.MyPage;
			// Button priority is subMenuTop plus the id value, so an id of 2 gets 52.
			info.btnPri		= (int)eButtonID.subMenuTop + i;

			// The item just added is the last in the list, so count − 1 addresses it.
			if (m_sub_menu_list[m_sub_menu_list.GetCount() - 1].Initialize(info) == false) { goto ERROR_END; }

			// Items stay hidden until UpdateSubMenuBatchInfo decides which ones to show.
			m_sub_menu_list[m_sub_menu_list.GetCount() - 1].Hide();
		}

		return true;
	
	ERROR_END:;
		return false;
	}

	//===========================================================================
	//===========================================================================
	bool InitFirstPopup()
	{
		// Hidden template from the shared cache; InitFirst fails if the cache returns nothing.
		m_popup_face_icon_obj = AppShareCacheObject.Instance().GetObject("Prefabs/Menu/MyPage/PopupFaceIcon");
		if (m_popup_face_icon_obj == null) { return false; }
		m_popup_face_icon_obj.SetActive(false);

		return true;
	}

	//===========================================================================
	//===========================================================================
	bool InitFirstReqMyPageFlow()
	{
		// The flow object is created once and kept across visits.
		if (m_req_mypage_flow == null)
		{
			m_req_mypage_flow = new AppMenuReqMyPageFlow();
		}
		return true;
	}

	//===========================================================================
	//===========================================================================
	bool InitFirstLoginBonusPopup()
	{
		// Loaded once; later InitFirst calls find the object and return true.
		if (m_login_bonus_popup_obj != null) { return true; }

		m_login_bonus_popup_obj = aeResource.Load<UnityEngine.GameObject>("Prefabs/Menu/MyPageMenu/LoginBonusWin");
		if (m_login_bonus_popup_obj == null) { goto ERROR_END; }

		m_login_bonus_popup_com = m_login_bonus_popup_obj.GetComponent<LoginBonusWinComponent>();
		if (m_login_bonus_popup_com == null) { goto ERROR_END; }

		LoginBonusWinComponent.sSettingInfo info = default(LoginBonusWinComponent.sSettingInfo);
		// Both bonus windows use the same two callbacks. OnEndLoginBonusPopup and
		// OnEndBonusInfoUpdate tell them apart by comparing their argument with each component.
		info.bonusType		= LoginBonusWinComponent.eBonusType.Basic;
		info.btnGpPri		= (int)AppBtnEventGpPri.ePri.MyPage;
		info.closeBtnPri	= (int)eButtonID.loginBonusCloseBtn;
		info.reqFlow		= m_req_mypage_flow;
		info.onSelEnd		= OnEndLoginBonusPopup;
		info.onEndInfoUpdate	= OnEndBonusInfoUpdate;

		if (m_login_bonus_popup_com.Initialize(info) == false) { goto ERROR_END; }

		return true;
	
	ERROR_END:;
		return false;
	}

	//===========================================================================
	//===========================================================================
	bool InitFirstEventBonusPopup()
	{
		if (m_event_bonus_popup_obj != null) { return true; }

		m_event_bonus_popup_obj = aeResource.Load<UnityEngine.GameObject>("Prefabs/Menu/MyPageMenu/EventLoginBonusWin");
		if (m_event_bonus_popup_obj == null) { goto ERROR_END; }

		m_event_bonus_popup_com = m_event_bonus_popup_obj.GetComponent<LoginBonusWinComponent>();
		if (m_event_bonus_popup_com == null) { goto ERROR_END; }

		LoginBonusWinComponent.sSettingInfo info = default(LoginBonusWinComponent.sSettingInfo);
		// Set up like the login window, but with the Event bonus type and its own close-button
		// priority.
		info.bonusType		= LoginBonusWinComponent.eBonusType.Event;
		info.btnGpPri		= (int)AppBtnEventGpPri.ePri.MyPage;
		info.closeBtnPri	= (int)eButtonID.eventBonusCloseBtn;
		info.reqFlow		= m_req_mypage_flow;
		info.onSelEnd		= OnEndLoginBonusPopup;
		info.onEndInfoUpdate	= OnEndBonusInfoUpdate;

		if (m_event_bonus_popup_com.Initialize(info) == false) { goto ERROR_END; }

		return true;

	ERROR_END:;
		return false;
	}

	//===========================================================================
	//===========================================================================
	public override void Initialize(object data = null, cCallbackInfo callback = null)
	{
		if (ROOT_PANEL == null) { return; }
		// The callbacks are replaced only when a new set is passed; otherwise the InitFirst ones
		// stay.
		if (callback != null)
		{
			m_setting_info.callback.Set(callback);
		}

		ROOT_PANEL.SetActive(true);

		// The global menu is shown with its back button hidden; the hardware back key goes to
		// OnSelBackKey.
		GlobalMenu.AppGlobalMenu.Instance().Show();
		GlobalMenu.AppGlobalMenu.Instance().HideBackButton();
		GlobalMenu.AppGlobalMenu.Instance().SetRootActive(true);

		AppApplicationManager.RegistBackKeyCallback(AppBackKey.eProcessPriId.Menu, OnSelBackKey);

		if (m_setting_info.callback.onInitialized != null)
		{
			m_setting_info.callback.onInitialized((object)this);
		}

		// Cleared so that this visit waits for both bonus windows to report again.
		m_bonus_assets_end_flag = 0;

		// Until the tutorial "tutorial.renewal_st" ends, the path goes through RequestMasterData,
		// whose success paths call OnReqMyPageSuccess without sending m_req_mypage_flow.Request.
		// Both paths set Banner and Deck, so banner and deck fully reload.
		if (AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st") == false)
		{
			m_init_type_list[(int)eInitType.Banner]	= true;
			m_init_type_list[(int)eInitType.Deck]	= true;

			RequestMasterData();
		}
		else
		{
			m_init_type_list[(int)eInitType.Banner]	= true;
			m_init_type_list[(int)eInitType.Deck]	= true;

			// Completion goes to OnReqMyPageSuccess or OnReqMyPageError; until then status is
			// WaitUpdateMyPageInfo.
			m_req_mypage_flow.Request(OnReqMyPageSuccess, OnReqMyPageError);
			SetRno((int)eStatusID.WaitUpdateMyPageInfo, 0, 0);
		}
	}

	//=========================================================================
	//=========================================================================
	void	InitButtonEvent()
	{
		// The group is created only if its priority is not yet registered. OnSelectButton receives
		// presses from every button in it.
		if (AppButtonEventManager.Instance().IsRegistGroupPri((int)AppBtnEventGpPri.ePri.MyPage) == false)
		{
			AppButtonEventManager.Instance().CreateGroup(
				(int)AppBtnEventGpPri.ePri.MyPage,
				OnSelectButton,
				null,
				0.6f);
		}
	}

	//===========================================================================
	//===========================================================================
	bool	InitNaviMenu()
	{
		// Called only while the navigation is not yet initialized. It passes the user data and
		// button priorities starting at naviMenuTop (20).
		if (NAVI_MENU == null) { return false; }

		AppMenuMyPageNaviComponent.sSettingInfo info = default(AppMenuMyPageNaviComponent.sSettingInfo);
		SetCallback(ref info.callback);

		info.gpPri			= (int)AppBtnEventGpPri.ePri.MyPage;
		info.btnPri			= (int)eButtonID.naviMenuTop;
		info.unitInfo.playerData	= AppApplicationManager.GetUserDataInstance();

		if (NAVI_MENU.Initialize(info) == false) { goto ERROR_END; }
		return true;

	ERROR_END:;
		return false;
	}

	//===========================================================================
	//===========================================================================
	void	SetCallback(ref cCallbackInfo callback)
	{
		// A null callback is created here; only onEvent is set, so other handlers already on an
		// existing object are left alone.
		if (callback == null)
		{
			callback	= new cCallbackInfo();
		}
		callback.onEvent		= OnMenuComEvent;
	}
    /// <summary>
    /// Linear search by id. Only the first match is changed; nothing happens when the list is null
    /// or the id is absent.
    /// </summary>
    void SetEnableSubMenuItem(AppMenuMyPageSubMenuItemComponent.eMenuID id,bool state)
    {
        if (m_sub_menu_list == null)
            return;
        for (int i = 0; i < m_sub_menu_list.GetCount(); i++)
        {
            if (m_sub_menu_list[i].GetSettingInfo().id != id)
                continue;
            m_sub_menu_list[i].SetEnableButton(state);
            break;
        }
    }
	// ============================================================================
	void RequestMasterData()
	{
		// When the master data is out of date, the Http filter blocks input and a split
		// master-data request is sent. Its request number is kept in m_rno1 so
		// OnRequestMasterDataEnd can fetch the result.
		if (AppHttpSequencer.GetInstance().CheckObsolateMasterData())
		{
			GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);

			AppMasterSplitDataRequest req = new AppMasterSplitDataRequest();

			// リスト取得
			List<Dictionary<string, string>> table_list = new List<Dictionary<string, string>>();
			AppHttpSequencer.GetInstance().MakeMasterDataRequestParam(table_list);

			req.SetTableList(table_list);

			m_rno1	= AppMenuReqHttpSequencer.Instance().Request(req, AppHttpSequencer.eSequenceType.AtFirst, OnRequestMasterDataEnd);
		}
		else
		{
			// With current master data, the chain goes straight on to OnReqMyPageSuccess with
			// null.
			m_init_type_list[(int)eInitType.Banner]	= true;
			m_init_type_list[(int)eInitType.Deck]	= true;
			OnReqMyPageSuccess(null);
		}

	}
	// ============================================================================
	void OnRequestMasterDataEnd()
	{
		// The Http filter raised by RequestMasterData is lowered for both success and failure.
		GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);
		AppMenuReqHttpSequencer.sReqInfo data = new AppMenuReqHttpSequencer.sReqInfo();
		AppMenuReqHttpSequencer.Instance().GetRequestInfo(m_rno1, out data);

		// On error, a return-to-title code changes room at once; any other code shows the error
		// popup.
		if (data.httpInfo.httpSeq.IsError() != false)
		{
			if (CheckCommonErrorCode(data) == true) { return; }
			CommonErrorPopUp(data);
		}
		else
		{
			m_init_type_list[(int)eInitType.Banner]	= true;
			m_init_type_list[(int)eInitType.Deck]	= true;
			OnReqMyPageSuccess(null);
		}
	}

	//=========================================================================
	//=========================================================================
	bool CheckCommonErrorCode(AppMenuReqHttpSequencer.sReqInfo data)
	{
		// The error code string is compared with the name of the INNER_RES_TO_TITLE enum value.
		if (data.httpInfo.httpSeq.GetErrCode() == aeHttpResult.eCode.INNER_RES_TO_TITLE.ToString())
		{
			aeRoomManager.GetInstance().ChangeRoom(24);
			return true;
		}

		return false;
	}

	//=========================================================================
	//=========================================================================
	void CommonErrorPopUp(AppMenuReqHttpSequencer.sReqInfo data)
	{
		// Message 1901 is formatted with the error code; pressing OK goes on to
		// CommonErrorPopUpSelOK.
		AppMessageBox.ShowOK(
			string.Empty,
			string.Format(AppLocalize.GetInstance().GetMsg(1901), data.httpInfo.httpSeq.GetErrCode()),
			new AppMessageBox.stButton(CommonErrorPopUpSelOK, AppMessageBox.stButton.eType.OK),
			new AppMessageBox.stBoxState("ScaleStart", true)
			);
	}

	//=========================================================================
	// 共通エラー ＯＫ
	//=========================================================================
	void CommonErrorPopUpSelOK()
	{
		// The Normal filter is lowered before changing to the same room that CheckCommonErrorCode
		// uses.
		GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Normal);
		aeRoomManager.GetInstance().ChangeRoom(24);
	}

	// ============================================================================
	void UpdateSubMenuBatchInfo()
	{
		// Every item refreshes its badge. Achieve is shown only when the my-page flow reports an
		// achieve item; every other item is hidden.
		if (m_sub_menu_list == null) { return; }

		for (int i = 0; i < m_sub_menu_list.GetCount(); i++)
		{
			if (m_sub_menu_list[i] == null) { continue; }

			AppMenuMyPageSubMenuItemComponent.sSettingInfo setting_info	= m_sub_menu_list[i].GetSettingInfo();
			switch (setting_info.id)
			{
			case AppMenuMyPageSubMenuItemComponent.eMenuID.Achieve:
				{
					m_sub_menu_list[i].UpdateBatch();
					m_sub_menu_list[i].Show(m_req_mypage_flow.IsAchieveItem());
				} break;
			default:
				{
					m_sub_menu_list[i].UpdateBatch();
					m_sub_menu_list[i].Show(false);
				} break;
			}
		}
	}

	//===========================================================================
	//===========================================================================
	void ShowEventBonusPopup()
	{
		// Opened from UpdateRequest; it lowers the Normal filter that OnEndLoginBonusPopup raised
		// when it queued this request.
		GlobalMenu.AppGlobalMenu.Instance().AttachPopupPanel(m_event_bonus_popup_obj, false, true, true);

		m_event_bonus_popup_com.Show();
		GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Normal);
	}

	//===========================================================================
	//===========================================================================
	bool RequestBannerInfoUpdate()
	{
		// Sets status WaitUpdateBannerInfo. With the Banner flag set the banner reloads; otherwise
		// its onEndInfoUpdate runs at once, so the chain goes on to the deck without waiting.
		if (m_banner_com == null) { return false; }

		SetRno((int)eStatusID.WaitUpdateBannerInfo, 0, 0);
		if (m_init_type_list[(int)eInitType.Banner] != false)
		{
			if (m_banner_com.UpdateInfo() == false) { return false; }
		}
		else
		{
			AppMenuMyPageBannerComponent.sSettingInfo info = m_banner_com.GetSettingInfo();
			if (info.onEndInfoUpdate != null)
			{
				m_banner_com.GetSettingInfo().onEndInfoUpdate();
			}
		}

		return true;
	}

	//===========================================================================
	//===========================================================================
	bool RequestDeckInfoUpdate()
	{
		// Sets status WaitUpdateDeckInfo. With the Deck flag set the deck reloads its assets and
		// reports DeckEndInfoUpdate through OnMenuComEvent; otherwise OnEndDeckInfoUpdate runs
		// directly.
		if (DECK_MENU == null) { return false; }

		SetRno((int)eStatusID.WaitUpdateDeckInfo, 0, 0);
		if (m_init_type_list[(int)eInitType.Deck] != false)
		{
			if (DECK_MENU.UpdateInfoAssets() == false) { return false; }
		}
		else
		{
			OnEndDeckInfoUpdate();
		}

		return true;
	}

	//===========================================================================
	//===========================================================================
	void RequestLoginBonusPopupDetach()
	{
		// Both bonus windows are moved from the global popup panel back under ROOT_PANEL.
		GlobalMenu.AppGlobalMenu.Instance().DetachPopupPanel(m_login_bonus_popup_obj,	ROOT_PANEL.transform, true);
		GlobalMenu.AppGlobalMenu.Instance().DetachPopupPanel(m_event_bonus_popup_obj,	ROOT_PANEL.transform, true);
	}

	//===========================================================================
	//===========================================================================
	void RequestEndAchieveWebView()
	{
		// Shows loading and asks for user diff data. On success the my-page data is requested
		// again; on error the screen moves to the title.
		if (m_req_user_diff_data_flow == null)
		{
			m_req_user_diff_data_flow = new AppMenuReqUserDiffDataFlow();
		}

		GlobalMenu.AppGlobalMenu.Instance().ShowLoading();
		m_req_user_diff_data_flow.Request(OnEndReqUserDiffDataSuccess, OnEndReqUserDiffDataError);
	}
	

	//===========================================================================
	// メニューコンポーネントからのイベント受け取り
	//===========================================================================
	void OnMenuComEvent(object obj)
	{
		// obj must be a boxed stRequestDetail whose req_id is an eEventID; data.data is cast to
		// the type each event carries.
		if (obj == null) { return; }

		AppRequestInfoFactory.stRequestDetail data = (AppRequestInfoFactory.stRequestDetail)obj;

		switch ((eEventID)data.req_id)
		{
		case eEventID.DeckEndInfoUpdate:
			{
				OnEndDeckInfoUpdate();
			} break;
		case eEventID.DeckTransPopup:
			{
				OnTransPopup((AppMenuMyPageDeckMemberComponent.sUnitInfo)data.data);
			} break;
		case eEventID.DeckTransCharacterDetail:
			{
				OnTransCharDetail((AppUnitUserData)data.data);
			} break;
		}
	}

	// ============================================================================
	void OnSelectButton(UnityEngine.GameObject button)
	{
		// Handling depends on the current status. Statuses not listed here, such as the waiting
		// ones, ignore presses.
		switch ((eStatusID)m_rno0)
		{
		case eStatusID.Action:
		case eStatusID.ActionTutorial:
			{
				// Sub-menu buttons are checked first. A matched button always returns, even when
				// the Achieve press is ignored.
				if (m_sub_menu_list != null)
				{
					for (int i = 0; i < m_sub_menu_list.GetCount(); i++)
					{
						if (m_sub_menu_list[i] == null) { continue; }
						if (m_sub_menu_list[i].IsButton(button) == false) { continue; }

						AppMenuMyPageSubMenuItemComponent.sSettingInfo setting_info	= m_sub_menu_list[i].GetSettingInfo();
						switch (setting_info.id)
						{
						case AppMenuMyPageSubMenuItemComponent.eMenuID.Achieve:
							{
								// Achieve works only after "tutorial.renewal_st.afterIg" ends. The
								// status then becomes ActionAchieveWebView until EndAchieveWebView
								// or CancelAchieveWebView arrives.
								if (AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.afterIg") != false)
								{
									m_sub_menu_list[i].OnSelectButton();
									SetRno((int)eStatusID.ActionAchieveWebView, 0, 0);
								}
							} break;
						default:
							{
								m_sub_menu_list[i].OnSelectButton();
							} break;
						}
						return;
					}
				}

				// Navigation buttons work only after the same tutorial and are passed on with
				// req_id 0 and the pressed button.
				if ((AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.afterIg") != false) &&
					(NAVI_MENU != null) && (NAVI_MENU.IsButton(button) != false))
				{
					AppRequestInfoFactory.stRequestDetail data = default(AppRequestInfoFactory.stRequestDetail);
					data.req_id		= 0;
					data.data		= button;
					NAVI_MENU.OnEvent(data);
					break;
				}
			} break;
		// A character popup is open, so page buttons are ignored.
		case eStatusID.ActionSelPopup:
			{
			} break;
		// Presses in this status go to the login bonus window only.
		case eStatusID.ActionLoginBonus:
			{
				if (m_login_bonus_popup_com != null)
				{
					m_login_bonus_popup_com.OnSelButton(button);
				}
			} break;
		}
	}

	//===========================================================================
	//===========================================================================
	void OnEndBannerInfoUpdate()
	{
		// Banner loading is done, so the deck update starts next.
		if (m_banner_com == null) { return; }

		RequestDeckInfoUpdate();
	}

	//===========================================================================
	//===========================================================================
	void OnEndDeckInfoUpdate()
	{
		// Banner movement is re-enabled here, after the refresh paths switched it off.
		if (m_banner_com != null)
		{
			m_banner_com.SetActiveMove(true);
		}

		// Old tutorial data is dropped before this pass may load new data.
		if (m_tutorial_data != null)
		{
			for (int	i = 0; i < m_tutorial_data.Length; i++)
			{
				m_tutorial_data[i].ATLAS = null;
				m_tutorial_data[i] = null;
			}
			m_tutorial_data = null;
		}

		// Every branch ends in CheckLoginBonus: the LoadTutorialAsset branch reaches it through
		// OnLoadTutorialAssetEnd. Tutorial assets load only while the sell phase is unfinished or
		// the present phase is finished.
		if (AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st") != false)
		{
			CheckLoginBonus();
		}
		else if (AppMenuTutorialStateHelper.IsSellTutorialPhaseEnd() == false || AppMenuTutorialStateHelper.IsPresentTutorialPhaseEnd() == true)
		{
			LoadTutorialAsset();
		}
		else
		{
			CheckLoginBonus();
		}
	}

	//===========================================================================
	// 各コンポーネントの情報ロードが終わったタイミングのコールバック
	//===========================================================================
	void OnEndBonusInfoUpdate(object obj)
	{
		// Marks which window finished. For example, Login sets 0x01 and Event sets 0x02; the
		// method returns until the mask covers both bits.
		if (m_login_bonus_popup_com.Equals(obj) != false)
		{
			m_bonus_assets_end_flag	|= (0x01 << (int)eBonusID.Login);
		}
		else if (m_event_bonus_popup_com.Equals(obj) != false)
		{
			m_bonus_assets_end_flag	|= (0x01 << (int)eBonusID.Event);
		}

		for (int i = 0; i < (int)eBonusID.MaxType; i++)
		{
			if ((m_bonus_assets_end_flag & (0x01 << i)) == 0)
			{
				return;
			}
		}

		// Both windows are ready, so the page is built and one bonus window is shown over it.
		ROOT_PANEL.SetActive(true);

		m_banner_com.UpdateMenu();
		DECK_MENU.OnShow();
		UpdateSubMenuBatchInfo();
		NAVI_MENU.OnShow();

		// The login window comes first when a basic bonus exists. An event bonus then follows
		// through OnEndLoginBonusPopup; otherwise the event window is shown directly.
		if (m_req_mypage_flow.IsBasicBonus() != false)
		{
			GlobalMenu.AppGlobalMenu.Instance().AttachPopupPanel(m_login_bonus_popup_obj, true, true, true);
			m_login_bonus_popup_com.Show();
		}
		else
		{
			GlobalMenu.AppGlobalMenu.Instance().AttachPopupPanel(m_event_bonus_popup_obj, true, true, true);
			m_event_bonus_popup_com.Show();
		}
		GlobalMenu.AppGlobalMenu.Instance().HideFrontFilterAll();

		// OnSelectButton now passes presses to the login window.
		SetRno((int)eStatusID.ActionLoginBonus, 0, 0);
	}

	//===========================================================================
	//===========================================================================
	void OnTransCharDetail(AppUnitUserData data)
	{
		// Sends the unit to AppMenuMyPageControlComponent with this class's ReversCharacterDetail
		// id, which UpdateRequest handles by refreshing the deck and returning to Action.
		AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuMyPageControlComponent", (int)eRequestID.ReversCharacterDetail, data);
		SetRno((int)eStatusID.ActionCharacterDetail, 0, 0);
	}

	//===========================================================================
	//===========================================================================
	void OnTransPopup(AppMenuMyPageDeckMemberComponent.sUnitInfo info)
	{
		// Fills the face-icon template: the icon comes from iconAssetsInfo when
		// IsChangeDownLoadCIconUrl is true, otherwise from the unit's display asset.
		AppMenuUnitFaceIcon unitFaceIcon = m_popup_face_icon_obj.GetComponent<AppMenuUnitFaceIcon>();
		AppMenuUnitFaceIcon.sSettingInfo settingInfo = default(AppMenuUnitFaceIcon.sSettingInfo);
		settingInfo.unitInfo.unitData = info.unitDispInfo.unitInfo.unitData;
		if(AppModuleConstHelper.IsChangeDownLoadCIconUrl())
		{
			settingInfo.iconObj = info.iconAssetsInfo.data as UnityEngine.GameObject;
		}
		else
		{
			settingInfo.iconObj = info.unitDispInfo.assetInfo.data as UnityEngine.GameObject;
		}
		settingInfo.isLeader = info.isLeader;
		unitFaceIcon.InitItem(settingInfo);
		m_popup_face_icon_obj.SetActive(true);

		// Close, deck edit and character detail buttons go to OnEndPopup, OnEndPopupDeckEdit and
		// OnEndPopupCharDetail.
		AppMessageBox.stButton[] button = new AppMessageBox.stButton[]
		{
			new AppMessageBox.stButton(OnEndPopup, AppMessageBox.stButton.eType.Close),
			new AppMessageBox.stButton(OnEndPopupDeckEdit, AppMessageBox.stButton.eType.DeckEdit),
			new AppMessageBox.stButton(OnEndPopupCharDetail, AppMessageBox.stButton.eType.CharacterDetail),
		};

		string[] char_name = default(string[]);

		string	disp_name	= string.Empty;

		// Up to the first two non-empty name parts are joined, each followed by a line break. For
		// example ["A","B","C"] gives "A\nB\n" and ["A",""] gives "A\n". An empty name leaves
		// disp_name empty.
		string	str_name	= info.unitDispInfo.unitInfo.unitData.GetMasterData().GetName();
		if ((str_name != null) && (str_name != string.Empty))
		{
			char_name	= AppModuleUnitHelper.GetNameSplit(info.unitDispInfo.unitInfo.unitData.GetMasterData());
			if ((char_name != null) && (char_name.Length >= 1))
			{
				for (int i = 0; i < 2; i++)
				{
					if (char_name.Length < (i + 1))
					{
						break;
					}

					if (char_name[i] == null) { continue; }
					if (char_name[i] == string.Empty) { continue; }
					disp_name += char_name[i];
					disp_name += "\n";
				}
			}
		}


		// Message 2200 is formatted with the name, and the box gets a copy of the icon, so the
		// template can be hidden and reused.
		AppMessageBox.ShowVertical(
			string.Format(AppLocalize.GetInstance().GetMsg(2200), disp_name),
			button,
			new AppMessageBox.stBoxState("ScaleStart", true),
			aeGameObject.Copy<UnityEngine.GameObject>(m_popup_face_icon_obj),
			true);
		m_popup_face_icon_obj.SetActive(false);

		// Page buttons are ignored while the popup is open.
		SetRno((int)eStatusID.ActionSelPopup, 0, 0);
	}

	//===========================================================================
	//===========================================================================
	void OnEndPopupCharDetail()
	{
		// Uses the unit the deck has selected now. OnTransCharDetail sets status
		// ActionCharacterDetail, and the deck is then told the popup ended.
		AppMenuMyPageDeckMemberComponent.sUnitInfo	unit_info	= DECK_MENU.GetNowSelUnitInfo();
		OnTransCharDetail(unit_info.unitDispInfo.unitInfo.unitData);

		AppRequestInfoFactory.stRequestDetail	data = default(AppRequestInfoFactory.stRequestDetail);
		data.req_id		= (int)AppMenuMyPageDeckMemberComponent.eEventID.EndPopup;
		DECK_MENU.OnEvent(data);
	}

	//===========================================================================
	//===========================================================================
	void OnEndPopupDeckEdit()
	{
		// Only asks the control component to move to deck edit; the status stays ActionSelPopup.
		AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuMyPageControlComponent", (int)AppMenuMyPageControlComponent.eRequestID.TransDeckEdit, null);
	}

	//===========================================================================
	//===========================================================================
	void OnEndPopup()
	{
		// The deck is told the popup closed, and page input resumes under Action.
		if (DECK_MENU == null) { return; }

		AppRequestInfoFactory.stRequestDetail	data = default(AppRequestInfoFactory.stRequestDetail);
		data.req_id		= (int)AppMenuMyPageDeckMemberComponent.eEventID.EndPopup;
		DECK_MENU.OnEvent(data);

		SetRno((int)eStatusID.Action, 0, 0);
	}

	//===========================================================================
	//===========================================================================
	void OnReqMyPageSuccess(object obj)
	{
		// obj is not read, so the null passed by the master-data paths is fine. The navigation is
		// set up only once; then the banner-to-deck chain starts.
		GlobalMenu.AppGlobalMenu.Instance().UpdatePlayerInfo();
		if (NAVI_MENU.IsInitialized() == false)
		{
			InitNaviMenu();
		}
		RequestBannerInfoUpdate();

		AppAssetBundleManager.GetInstance().AssetBundleBackGroundRequset();
	}

	//===========================================================================
	//===========================================================================
	void OnReqMyPageError(object obj)
	{
		// Every error type leads to the same TransTitle request.
		switch (m_req_mypage_flow.GetErrorType())
		{
		case	AppMenuReqHttpSeqFlowBase.eErrTypeID.ChangeTitleRoom :
			{
				AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuMyPageControlComponent", (int)AppMenuMyPageControlComponent.eRequestID.TransTitle, null);
			} break;
		default :
			{
				AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuMyPageControlComponent", (int)AppMenuMyPageControlComponent.eRequestID.TransTitle, null);
			} break;
 		}
	}

	//===========================================================================
	// チュートリアルのアセットを先読み
	//===========================================================================
	public void LoadTutorialAsset()
	{
		// Both branches call OnLoadTutorialAssetEnd right away with null data and Success.
		// m_tutorial_data therefore stays null and the flow goes straight on to CheckLoginBonus.
		SetRno((int)eStatusID.WaitLoadTutorial, 0, 0);

		GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFrontFilterFlgID.Tutorial);

		if (AppMenuTutorialStateHelper.IsPresentTutorialPhaseEnd() == false)
		{
			OnLoadTutorialAssetEnd<UnityEngine.GameObject>(
				null,
				0,
				aeAssetBundleManager.eDownLoadState.Success,
				string.Empty);
		}
		else
		{
			OnLoadTutorialAssetEnd<UnityEngine.GameObject>(
				null,
				0,
				aeAssetBundleManager.eDownLoadState.Success,
				string.Empty);
		}
	}

	//===========================================================================
	// チュートリアルのアセット先読み終了コールバック
	//===========================================================================
	void OnLoadTutorialAssetEnd<T>(
		T								data,
		long							handle_id,
		aeAssetBundleManager.eDownLoadState	state,
		string							error)
	{
		// A failed download goes on without the tutorial data, as a load with no data does.
		if (state != aeAssetBundleManager.eDownLoadState.Success) { data = default(T); }

		// Lowers the Tutorial filter that LoadTutorialAsset raised.
		GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Tutorial);

		// Only the first INFO_LIST entry is used, and only while "tutorial.renewal_st.afterIg" is
		// unfinished and the present phase is finished.
		if (data != null)
		{
			UnityEngine.GameObject obj	= data as UnityEngine.GameObject;
			AppModuleTutorialAtlasLocation com	= aeGameObject.GetComponent<AppModuleTutorialAtlasLocation>(obj);
			if (com != null)
			{
				if ((AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.afterIg") == false) && (AppMenuTutorialStateHelper.IsPresentTutorialPhaseEnd() == true))
				{
					m_tutorial_data	= com.INFO_LIST[0].DATA;
				}
			}
		}

		CheckLoginBonus();
	}

	//===========================================================================
	// チュートリアル終了
	//===========================================================================
	void OnTutorialEnd()
	{
		// When the present phase is done but the closing tutorial is not, both tutorial keys are
		// marked done and demo "0003" plays, ending in OnTutorialDemoEnd. Otherwise the normal
		// page check runs.
		if (AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.afterIg") == false && AppMenuTutorialStateHelper.IsPresentTutorialPhaseEnd() == true)
		{
			AppApplicationManager.SetActiveBackKey(true);
			AppModuleTutorialHelper.SetEndStatusDone("tutorial.renewal_st");
			AppModuleTutorialHelper.SetEndStatusDone("tutorial.renewal_st.afterIg");
			InitDemo("0003", OnTutorialDemoEnd);

		}
		else
		{
			CheckMyPageAction();
		}
	}

	// ============================================================================
	void InitDemo(string demo_id, AppMenuTutorial.AppMenuTutorialDemoObject.OnEnd callback)
	{
		// Prepare takes the end callback before Play starts the demo; the callback runs when the
		// demo ends.
		GlobalMenu.AppGlobalMenu.Instance().ShowLoading(GlobalMenu.eFilterType.Board);
		GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFrontFilterFlgID.Tutorial);
		AppMenuTutorial.AppMenuTutorialDemoObject.GetInstance().Prepare(callback);
		AppMenuTutorial.AppMenuTutorialDemoObject.GetInstance().Play(demo_id);
	}

	//===========================================================================
	//===========================================================================
	void OnTutorialDemoEnd(object data = null)
	{
		// The data is requested again with the Deck flag off, so the deck keeps its assets and
		// only the banner reloads. Banner movement stays off until OnEndDeckInfoUpdate.
		AppMenuTutorial.AppMenuTutorialDemoObject.GetInstance().OnDestroy();
		aeSoundManager.GetBGM().ChangePlay(aeSoundFileName.eList.BGMTitleShow, 0.33f);
		GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Tutorial);
		GlobalMenu.AppGlobalMenu.Instance().ShowLoading();
		m_init_type_list[(int)eInitType.Banner]	= true;
		m_init_type_list[(int)eInitType.Deck]	= false;
		m_banner_com.SetActiveMove(false);
		
		m_req_mypage_flow.Request(OnReqMyPageSuccess, OnReqMyPageError);
		SetRno((int)eStatusID.WaitUpdateMyPageInfo, 0, 0);
	}

	//===========================================================================
	//===========================================================================
	void OnEventDemoEnd(object data = null)
	{
		// A missing or empty list means nothing is left to play, so the demo is closed and the
		// page check runs.
		if (m_event_demo_list == null || m_event_demo_list.Count <= 0)
		{
			AppMenuTutorial.AppMenuTutorialDemoObject.GetInstance().OnDestroy();
			aeSoundManager.GetBGM().ChangePlay(aeSoundFileName.eList.BGMTitleShow, 0.33f);
			GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Tutorial);
			CheckMyPageAction_AfterDemoCheck();
			return;
		}

		// The finished demo is recorded under "demo.event_E" plus its id, so it is skipped next
		// time.
		AppModuleTutorialHelper.SetEndStatusDone("demo.event_E"+m_event_demo_list[m_event_demo_index].GetId().ToString());
		
		// Searches after the current index for the first demo not yet marked ended.
		int	index	= m_event_demo_index;
		index++;
		for (; m_event_demo_list.Count > index; index++)
		{
			if (AppModuleTutorialHelper.IsEnd("demo.event_E"+m_event_demo_list[index].GetId().ToString()) != true)
			{
				break;
			}
		}

		if (m_event_demo_list.Count > index)
		{
			m_event_demo_play_count++;
			// The destination is taken from the next demo only when the current order value is not
			// below the next one. For example, 5 against 3 switches to the next move id; 2 against
			// 4 keeps the current one.
			if (m_event_demo_list[m_event_demo_index].GetPostMoveOrderVal() >= m_event_demo_list[index].GetPostMoveOrderVal())
			{
				m_demo_move_id	= m_event_demo_list[index].GetPostMoveId();
			}
			m_event_demo_index	= index;
			InitDemo(m_event_demo_list[m_event_demo_index].GetDlrIdstr(), OnEventDemoEnd);
		}
		else
		{
			AppMenuTutorial.AppMenuTutorialDemoObject.GetInstance().OnDestroy();
			aeSoundManager.GetBGM().ChangePlay(aeSoundFileName.eList.BGMTitleShow, 0.33f);
			GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Tutorial);

			// After the last demo, m_demo_move_id picks the destination. The quest cases queue an
			// InitQuestType request to AppRoomQuest with the quest type in rno1 before the room
			// change.
			switch ((AppDataConst.eMoveId)m_demo_move_id)
			{
				case AppDataConst.eMoveId.QuestStory:
				{
					GlobalMenu.AppGlobalMenu.Instance().SetMainBtnFilterAll(false);
					AppRoomQuest.stQuestInfo questInfo = default(AppRoomQuest.stQuestInfo);
					questInfo.rno1 = (int) AppMenuQuestComponent.eQuestType.Story;
					AppRequestInfo.Instance().Add(REQUEST_NAME, "AppRoomQuest",
						(int)AppRoomQuest.eRequestID.InitQuestType, questInfo);
					GlobalMenu.AppGlobalMenu.Instance().ChangeRoom(4);
				}
				break;

				case AppDataConst.eMoveId.QuestEvent:
				{
					GlobalMenu.AppGlobalMenu.Instance().SetMainBtnFilterAll(false);
					AppRoomQuest.stQuestInfo questInfo = default(AppRoomQuest.stQuestInfo);
					questInfo.rno1 = (int) AppMenuQuestComponent.eQuestType.Event;
					AppRequestInfo.Instance().Add(REQUEST_NAME, "AppRoomQuest",
						(int)AppRoomQuest.eRequestID.InitQuestType, questInfo);
					GlobalMenu.AppGlobalMenu.Instance().ChangeRoom(4);
				}
				break;

				case AppDataConst.eMoveId.QuestSpecial:
				{
					GlobalMenu.AppGlobalMenu.Instance().SetMainBtnFilterAll(false);
					AppRoomQuest.stQuestInfo questInfo = default(AppRoomQuest.stQuestInfo);
					questInfo.rno1 = (int) AppMenuQuestComponent.eQuestType.Special;
					AppRequestInfo.Instance().Add(REQUEST_NAME, "AppRoomQuest",
						(int)AppRoomQuest.eRequestID.InitQuestType, questInfo);
					GlobalMenu.AppGlobalMenu.Instance().ChangeRoom(4);
				}
				break;

				case AppDataConst.eMoveId.Gasha:
				{
					GlobalMenu.AppGlobalMenu.Instance().SetMainBtnFilterAll(false);
					GlobalMenu.AppGlobalMenu.Instance().ChangeRoom(5);
				}
				break;

				case AppDataConst.eMoveId.PvP:
				{

					// PvP is entered only when either PvP service is available; otherwise the
					// normal page check runs.
					if (AppApplicationManager.GetServiceAvailable().IsPvpEnable() || AppApplicationManager.GetServiceAvailable().IsPvpPieceEnable())
					{
						GlobalMenu.AppGlobalMenu.Instance().SetMainBtnFilterAll(false);
						GlobalMenu.AppGlobalMenu.Instance().ChangeRoom(23);
					}
					else
					{
						CheckMyPageAction_AfterDemoCheck();
					}
				}
				break;

				default:
					CheckMyPageAction_AfterDemoCheck();
					break;
			}

			// The list is dropped after the move, so a later OnEventDemoEnd takes the empty-list
			// branch.
			m_event_demo_list.Clear();
			m_event_demo_list = null;
		}
	}

	//===========================================================================
	//===========================================================================
	void OnEndLoginBonusPopup(object obj = null)
	{
		// When the login window closes and an event bonus is pending, the event window is queued
		// for UpdateRequest. The Normal filter blocks input meanwhile, and the status stays
		// ActionLoginBonus.
		if ((m_login_bonus_popup_com.Equals(obj) != false) && (m_req_mypage_flow.IsEventBonus() != false))
		{
			AppRequestInfo.Instance().Add(REQUEST_NAME, REQUEST_NAME, (int)eRequestID.ShowEventBonusPopup, null);
			GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFrontFilterFlgID.Normal);
			return;
		}

		// All bonus windows are done: page input resumes and both windows go back under
		// ROOT_PANEL.
		SetRno((int)eStatusID.Action, 0, 0);
		RequestLoginBonusPopupDetach();
		if (AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st") != false)
		{
			// The first story quest comes first: if "tutorial.ftt.quest" is unfinished or forced,
			// the screen moves to room 4.
			if (AppModuleTutorialHelper.IsEnd("tutorial.ftt.quest") == false || AppMenuMyPageControlComponent.IsActiveForceFirstStoryQuest() != false)
			{
				GlobalMenu.AppGlobalMenu.Instance().ChangeRoom(4);
				return;
			}

			// Demos are queried with the presumed server time in "yyyy-MM-dd HH:mm:ss" form. The
			// first one not yet marked ended plays, and its move id becomes the first destination.
			m_event_demo_list = AppDataUtil.QueryEventDemoMasterDataList( -1, AppNetDataContainer.GetInstance().GetPresumedServerTime().ToString("yyyy-MM-dd HH:mm:ss") );

			if (m_event_demo_list != null && m_event_demo_list.Count > 0)
			{
				m_event_demo_index			= 0;
				m_event_demo_play_count		= 0;
				m_demo_move_id				= 0;

				int	index	= m_event_demo_index;
				for (; m_event_demo_list.Count > index; index++)
				{
					if (AppModuleTutorialHelper.IsEnd("demo.event_E"+m_event_demo_list[index].GetId().ToString()) != true)
					{
						break;
					}
				}

				if (m_event_demo_list.Count > index)
				{
					m_event_demo_play_count++;
					m_event_demo_index	= index;
					m_demo_move_id		= m_event_demo_list[m_event_demo_index].GetPostMoveId();
					InitDemo(m_event_demo_list[m_event_demo_index].GetDlrIdstr(), OnEventDemoEnd);
					return;
				}
			}

			CheckMyPageAction_AfterDemoCheck();
		}
		else
		{
			// During the tutorial the flow goes on through BonusNext to OnTutorialEnd.
			BonusNext();
		}
	}

	//===========================================================================
	//===========================================================================
	void OnSelBackKey()
	{
		// Works only in Action. Status goes to Invalid and the callback is unregistered, so
		// further presses do nothing.
		if (m_rno0 != (int)eStatusID.Action) { return; }

		AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuMyPageControlComponent", (int)AppMenuMyPageControlComponent.eRequestID.TransTitle, null);
		AppApplicationManager.ReleaseBackKeyCallback(AppBackKey.eProcessPriId.Menu);
		SetRno((int)eStatusID.Invalid, 0, 0);
	}

	//===========================================================================
	// 差分データ再取得が終わったタイミングのコールバック
	//===========================================================================
	void OnEndReqUserDiffDataSuccess(object obj)
	{
		// After an achieve web view the data reloads with the Banner flag on and the Deck flag
		// off, as OnTutorialDemoEnd does.
		m_banner_com.SetActiveMove(false);
		m_init_type_list[(int)eInitType.Banner]	= true;
		m_init_type_list[(int)eInitType.Deck]	= false;

		m_req_mypage_flow.Request(OnReqMyPageSuccess, OnReqMyPageError);
		SetRno((int)eStatusID.WaitUpdateMyPageInfo, 0, 0);
	}

	//===========================================================================
	// 差分データ再取得がエラーだった場合のコールバック
	//===========================================================================
	void OnEndReqUserDiffDataError(object obj)
	{
		// Every error type leads to the same TransTitle request.
		switch (m_req_user_diff_data_flow.GetErrorType())
		{
			case	AppMenuReqHttpSeqFlowBase.eErrTypeID.ChangeTitleRoom :
				{
					AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuMyPageControlComponent", (int)AppMenuMyPageControlComponent.eRequestID.TransTitle, null);
				} break;
			default :
				{
					AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuMyPageControlComponent", (int)AppMenuMyPageControlComponent.eRequestID.TransTitle, null);
				} break;
		}
	}

	//===========================================================================
	//===========================================================================
	void OnCancelAchieveWebView()
	{
		// The web view was closed without changes, so page input resumes with no reload.
		SetRno((int)eStatusID.Action, 0, 0);
	}

	//===========================================================================
	//===========================================================================
	void CheckLoginBonus()
	{
		// With a login bonus, both windows refresh and report through OnEndBonusInfoUpdate, which
		// shows them once both are done. Without one, the flow skips straight on.
		if (m_req_mypage_flow.IsLoginBonus() != false)
		{
			m_login_bonus_popup_com.UpdateBonusInfo();
			m_event_bonus_popup_com.UpdateBonusInfo();
		}
		else
		{
			BonusNext();
		}
	}

	//===========================================================================
	//===========================================================================
	void BonusNext()
	{
		OnTutorialEnd();
	}
	
	//===========================================================================
	//===========================================================================
	void CheckMyPageAction()
	{
		// After the tutorial this runs the same quest check and demo search as
		// OnEndLoginBonusPopup; during it, the tutorial page is shown.
		if (AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st") != false)
		{
			// チュートリアル終了
			if (AppModuleTutorialHelper.IsEnd("tutorial.ftt.quest") == false || AppMenuMyPageControlComponent.IsActiveForceFirstStoryQuest() != false)
			{
				GlobalMenu.AppGlobalMenu.Instance().ChangeRoom(4);
				return;
			}

			m_event_demo_list	= AppDataUtil.QueryEventDemoMasterDataList( -1, AppNetDataContainer.GetInstance().GetPresumedServerTime().ToString("yyyy-MM-dd HH:mm:ss") );
			if (m_event_demo_list != null && m_event_demo_list.Count > 0)
			{
				m_event_demo_index			= 0;
				m_event_demo_play_count		= 0;
				m_demo_move_id				= 0;

				int	index	= m_event_demo_index;
				for (; m_event_demo_list.Count > index; index++)
				{
					if (AppModuleTutorialHelper.IsEnd("demo.event_E"+m_event_demo_list[index].GetId().ToString()) != true)
					{
						break;
					}
				}

				if (m_event_demo_list.Count > index)
				{
					m_event_demo_play_count++;
					m_event_demo_index	= index;
					m_demo_move_id		= m_event_demo_list[m_event_demo_index].GetPostMoveId();
					InitDemo(m_event_demo_list[m_event_demo_index].GetDlrIdstr(), OnEventDemoEnd);
					return;
				}
			}

			CheckMyPageAction_AfterDemoCheck();
		}
		else
		{
			ShowTutorialMyPage();
		}
	}

	//===========================================================================
	//===========================================================================
	void CheckMyPageAction_AfterDemoCheck()
	{
		// Checks run in order: forced first story quest, then unread news, then the plain page.
		// The news path hides loading and hands over to the message screen.
		if (AppMenuMyPageControlComponent.IsActiveForceFirstStoryQuest())
		{		
			GlobalMenu.AppGlobalMenu.Instance().ChangeRoom(4);
		}
		else if (IsNewArticle() != false)
		{
			GlobalMenu.AppGlobalMenu.Instance().HideLoading();
			AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuMyPageControlComponent", (int)AppMenuMyPageControlComponent.eRequestID.TransMessage, null);
		}
		else
		{
			ShowMyPage();
		}
	}

	//===========================================================================
	// マイページ表示
	//===========================================================================
	void ShowMyPage()
	{
		// Re-enables Friend and Achieve, which the present-phase tutorial disables, and clears
		// every filter before page input resumes.
		ROOT_PANEL.SetActive(true);

		m_banner_com.UpdateMenu();
		DECK_MENU.OnShow();
		UpdateSubMenuBatchInfo();
		NAVI_MENU.OnShow();

        SetEnableSubMenuItem(AppMenuMyPageSubMenuItemComponent.eMenuID.Friend,true);
        SetEnableSubMenuItem(AppMenuMyPageSubMenuItemComponent.eMenuID.Achieve,true);
		GlobalMenu.AppGlobalMenu.Instance().HideFrontFilterAll();
		GlobalMenu.AppGlobalMenu.Instance().SetMainBtnFilterAll(false);
		SetRno((int)eStatusID.Action, 0, 0);
	}

	//===========================================================================
	// マイページをチュートリアル用に表示
	//===========================================================================
	void ShowTutorialMyPage()
	{
		// Shows the page in tutorial mode with the back key turned off. The sell, upgrade,
		// ability-set and present phases are checked in that order, and the first unfinished one
		// shows its guide.
		ROOT_PANEL.SetActive(true);

		m_banner_com.UpdateMenu();
		DECK_MENU.OnShow();
		UpdateSubMenuBatchInfo();
		NAVI_MENU.OnShow();
		GlobalMenu.AppGlobalMenu.Instance().HideLoading();
		SetRno((int)eStatusID.ActionTutorial, 0, 0);

		AppApplicationManager.SetActiveBackKey(false);

		// The first three phases differ only in message id. Each points at the global menu
		// character button and filters every main button except Deck.
		if (AppMenuTutorialStateHelper.IsSellTutorialPhaseEnd() == false)
		{
			aeList<string> msg = new aeList<string>(32);
			msg.Add(AppLocalize.GetInstance().GetMsg(3003));

			AppModuleNavi.stNaviInfo info = new AppModuleNavi.stNaviInfo(
				AppModuleNavi.eNaviIconType.CharacterA,
				AppModuleNavi.eNaviMessageType.Right,
				msg.ToArray(),
				new UnityEngine.Vector3(-330, -530, 0));
			AppModuleNavi.stArrowInfo	arrow_info = new AppModuleNavi.stArrowInfo(
				true,
				AppModuleNavi.eArrowIconType.Default,
				AppModuleNavi.GetGlobalMenuChrButtonArrowPos(),
				new UnityEngine.Vector3(0, 0, -90));
			AppModuleNavi.ShowStayNavi(info, new AppModuleNavi.stFilterInfo(false), arrow_info);
			GlobalMenu.AppGlobalMenu.Instance().ShowBackFilter(GlobalMenu.eBackFilterFlgID.Normal);
			GlobalMenu.AppGlobalMenu.Instance().SetMainBtnFilterAll(true);
			GlobalMenu.AppGlobalMenu.Instance().SetInActiveAllMainButtonAnim();
			GlobalMenu.AppGlobalMenu.Instance().SetMainBtnFilter(GlobalMenu.eButtonTypeID.Deck, false);

		}
		else if (AppMenuTutorialStateHelper.IsUpgradeTutorialPhaseEnd() == false)
		{
			aeList<string> msg = new aeList<string>(32);
			msg.Add(AppLocalize.GetInstance().GetMsg(3007));

			AppModuleNavi.stNaviInfo info = new AppModuleNavi.stNaviInfo(
				AppModuleNavi.eNaviIconType.CharacterA,
				AppModuleNavi.eNaviMessageType.Right,
				msg.ToArray(),
				new UnityEngine.Vector3(-330, -530, 0));
			AppModuleNavi.stArrowInfo	arrow_info = new AppModuleNavi.stArrowInfo(
				true,
				AppModuleNavi.eArrowIconType.Default,
				AppModuleNavi.GetGlobalMenuChrButtonArrowPos(),
				new UnityEngine.Vector3(0, 0, -90));
			AppModuleNavi.ShowStayNavi(info, new AppModuleNavi.stFilterInfo(false), arrow_info);
			GlobalMenu.AppGlobalMenu.Instance().ShowBackFilter(GlobalMenu.eBackFilterFlgID.Normal);
			GlobalMenu.AppGlobalMenu.Instance().SetMainBtnFilterAll(true);
			GlobalMenu.AppGlobalMenu.Instance().SetInActiveAllMainButtonAnim();
			GlobalMenu.AppGlobalMenu.Instance().SetMainBtnFilter(GlobalMenu.eButtonTypeID.Deck, false);
		}
		else if (AppMenuTutorialStateHelper.IsAbilitySetTutorialPhaseEnd() == false)
		{
			aeList<string> msg = new aeList<string>(32);
			msg.Add(AppLocalize.GetInstance().GetMsg(3012));

			AppModuleNavi.stNaviInfo info = new AppModuleNavi.stNaviInfo(
				AppModuleNavi.eNaviIconType.CharacterA,
				AppModuleNavi.eNaviMessageType.Right,
				msg.ToArray(),
				new UnityEngine.Vector3(-330, -530, 0));
			AppModuleNavi.stArrowInfo	arrow_info = new AppModuleNavi.stArrowInfo(
				true,
				AppModuleNavi.eArrowIconType.Default,
				AppModuleNavi.GetGlobalMenuChrButtonArrowPos(),
				new UnityEngine.Vector3(0, 0, -90));
			AppModuleNavi.ShowStayNavi(info, new AppModuleNavi.stFilterInfo(false), arrow_info);
			GlobalMenu.AppGlobalMenu.Instance().ShowBackFilter(GlobalMenu.eBackFilterFlgID.Normal);
			GlobalMenu.AppGlobalMenu.Instance().SetMainBtnFilterAll(true);
			GlobalMenu.AppGlobalMenu.Instance().SetInActiveAllMainButtonAnim();
			GlobalMenu.AppGlobalMenu.Instance().SetMainBtnFilter(GlobalMenu.eButtonTypeID.Deck, false);
		}
		else if (AppMenuTutorialStateHelper.IsPresentTutorialPhaseEnd() == false)
		{
			aeList<string> msg = new aeList<string>(32);
			msg.Add(AppLocalize.GetInstance().GetMsg(3020));

			AppModuleNavi.stNaviInfo info = new AppModuleNavi.stNaviInfo(
				AppModuleNavi.eNaviIconType.CharacterA,
				AppModuleNavi.eNaviMessageType.Right,
				msg.ToArray(),
				new UnityEngine.Vector3(-330, -410, 0));
			AppModuleNavi.stArrowInfo	arrow_info = new AppModuleNavi.stArrowInfo(
				true,
				AppModuleNavi.eArrowIconType.Default,
				new UnityEngine.Vector3(10, -260, 0),
				new UnityEngine.Vector3(0, 0, 90));
			AppModuleNavi.ShowStayNavi(info, new AppModuleNavi.stFilterInfo(false), arrow_info);
			GlobalMenu.AppGlobalMenu.Instance().HideFrontFilterAll();
			GlobalMenu.AppGlobalMenu.Instance().SetMainBtnFilterAll(true);
			GlobalMenu.AppGlobalMenu.Instance().SetInActiveAllMainButtonAnim();
            SetEnableSubMenuItem(AppMenuMyPageSubMenuItemComponent.eMenuID.Friend, false);
            SetEnableSubMenuItem(AppMenuMyPageSubMenuItemComponent.eMenuID.Achieve, false);
		}
		else
		{
			// All phases are done: both tutorial keys are marked. The screen then moves to the
			// forced story quest, or resumes under Action with the back key enabled.
			AppModuleTutorialHelper.SetEndStatusDone("tutorial.renewal_st");
			AppModuleTutorialHelper.SetEndStatusDone("tutorial.renewal_st.afterIg");

			if (AppMenuMyPageControlComponent.IsActiveForceFirstStoryQuest())
			{		
				GlobalMenu.AppGlobalMenu.Instance().ChangeRoom(4);
			}
			else
			{
				SetRno((int)eStatusID.Action, 0, 0);
				AppApplicationManager.SetActiveBackKey(true);
			}
		}
	}

	//=========================================================================
	//=========================================================================
	private bool	IsNewArticle()
	{
		// Finds the highest id among the queried news records, disposing each one. It returns true
		// only when that id is above the stored index; an empty list gives 0.
		int	old_news_id	= AppLocalDataContainer.GetInstance().GetNewsIndex();
		int	new_news_id	= 0;

		List<AppNewsMasterData> list = AppDataUtil.QueryNewsMasterDataList( -1, 70, AppNetDataContainer.GetInstance().GetPresumedServerTime().ToString("yyyy-MM-dd HH:mm:ss") );

		for (int i = 0; i < list.Count; i++)
		{
		    if (list[i].GetId() > new_news_id)
		    {
				new_news_id	= list[i].GetId();
			}
			AppDataUtil.DisposeData(list[i]);
		}
		
		return new_news_id > old_news_id;
	}

	// ============================================================================
	/**
	 * @brief	初回設定情報
	 */
	// ============================================================================
	public struct	sSettingInfo
	{
		// --------------------------------------------------------------------------
		// 基本情報
		// --------------------------------------------------------------------------
		public UnityEngine.Camera			cam;

		// --------------------------------------------------------------------------
		public cCallbackInfo				callback;

		// ============================================================================
		public void	Set(sSettingInfo info)
		{
			// The callback object is created if missing and then filled through its own Set; the
			// camera is copied directly.
			if (callback == null)
			{
				callback	= new cCallbackInfo();
			}
			callback.Set(info.callback);

			cam			= info.cam;
		}
	}

	// ============================================================================
	// ============================================================================
	public enum	eEventID
	{
		/// <summary>
		/// Values of req_id that the deck sends through OnMenuComEvent.
		/// </summary>
		DeckEndInfoUpdate,
		DeckTransPopup,
		DeckTransCharacterDetail,
	}

	// ============================================================================
	// ============================================================================
	public enum	eStatusID
	{
		/// <summary>
		/// Stored through SetRno and read as m_rno0. OnSelectButton and OnSelBackKey act only in
		/// certain Action states.
		/// </summary>
		Invalid,							//!< 未初期化
		Standby = 1,						//!< 初期化完了
		WaitUpdateMyPageInfo,				//!< マイページ情報更新
		WaitUpdateBannerInfo,				//!< バナー情報更新
		WaitUpdateDeckInfo,					//!< デッキ情報更新
		WaitLoadTutorial,					//!< チュートリアルロード待ち
		Action,								//!< 行動中
		ActionTutorial,						//!< 行動中・チュートリアル
		ActionCharacterDetail,				//!< 行動中・キャラ詳細
		ActionSelPopup,						//!< 行動中・ポップアップ
		ActionLoginBonus,					//!< 行動中・初回ボーナス
		ActionTransTitleWin,				//!< 行動中・タイトルへ遷移
		ActionAchieveWebView,				//!< 行動中・実績WebView
		EndMenu,							//!< 終了
	}

	// ============================================================================
	// ============================================================================
	public enum	eRequestID
	{
		/// <summary>
		/// Ids handled by UpdateRequest; ReversCharacterDetail is also sent along by
		/// OnTransCharDetail.
		/// </summary>
		ReversCharacterDetail,
		ShowEventBonusPopup,
		EndAchieveWebView,
		CancelAchieveWebView,
		UpdateSubMenuBatch,
	}

	// ============================================================================
	// ============================================================================
	public enum	eButtonID
	{
		/// <summary>
		/// Button priority bases: single close buttons use small fixed values, while the navigation
		/// and sub-menus add offsets to naviMenuTop and subMenuTop.
		/// </summary>
		popupCharDetailBtn				= 0,	//!< ポップアップ内「キャラ詳細」ボタン
		popupDeckEditBtn				= 1,	//!< ポップアップ内「デッキ編集へ」ボタン
		popupCloseBtn					= 2,	//!< ポップアップ内「閉じる」ボタン
		loginBonusCloseBtn				= 3,	//!< 初回ログインボーナス「閉じる」ボタン
		eventBonusCloseBtn				= 4,	//!< イベントログインボーナス「閉じる」ボタン
		naviMenuTop						= 20,	//!< 右ナビメニュートップ
		subMenuTop						= 50,	//!< 左ナビメニュートップ
		bannerItemTop					= 100,	//!< バナーアイテムトップ
	}

	// ============================================================================
	// ============================================================================
	public enum eInitType
	{
		/// <summary>
		/// Indexes into m_init_type_list; MaxType sets the array length.
		/// </summary>
		Banner	= 0,						//!< バナー
		Deck,								//!< デッキ
		SubMenu,							//!< サブメニュー
		MaxType,
	}

	// ============================================================================
	// ============================================================================
	public enum	eBonusID
	{
		/// <summary>
		/// Bit positions in m_bonus_assets_end_flag; MaxType is the number of bits that must be
		/// set.
		/// </summary>
		Login = 0,							//!< ログインボーナス ( 1日1回 )
		Event,								//!< イベントボーナス
		MaxType,
	}
}
