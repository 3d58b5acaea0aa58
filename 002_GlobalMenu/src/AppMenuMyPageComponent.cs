/*
 * Controls the My Page menu. It drives a root menu and a character detail submenu through a state
 * kept in m_rno0. InitFirst sets up both submenus and waits in WaitStandby. Each submenu reports
 * standby through callbacks, and CheckStandby sets one bit per menu until all are ready, then
 * moves to Standby and notifies the outer callback. Initialize moves to WaitInitialized and
 * prepares the global menu. The root's initialized notice then moves to ActionRoot. Each frame,
 * Update empties the request queue under REQUEST_NAME to open character detail, change room, or go
 * back.
 */
using UnityEngine;
using GlobalMenu;

public class AppMenuMyPageComponent : AppMonoBehaviourBaseMenuExtend
{
	/// <summary>
	/// Handlers compare the current state with these values and ignore notices that arrive in the
	/// wrong phase.
	/// </summary>
	public enum eStatusID
	{
		Invalid,

		WaitStandby,
		Standby,
		WaitInitialized,

		ActionRoot,
		ActionCharDetail,

		MenuEnd,
	}


	/// <summary>
	/// The values before MaxMenu are bit positions in m_isFirstInit, and MaxMenu is the number of
	/// menus that must report standby.
	/// </summary>
	public enum eMenuID
	{
		RootMenu,
		CharacterDetailMenu,

		MaxMenu,
	}

	public const string REQUEST_NAME = "AppMenuMyPageComponent";

	public enum eRequestID
	{
		TransCharacterDetail,
		TransDeckEdit,
		TransTitle,
		TransMessage,
	}

	public struct sSettingInfo
	{
		public cCallbackInfo			callback;

		/// <summary>
		/// The callback object is created the first time and then filled from info. m_settingInfo
		/// is a field, so calling Set on it changes the stored struct.
		/// </summary>
		public void Set(sSettingInfo info)
		{
			if (this.callback == null)
				this.callback = new cCallbackInfo();
			this.callback.Set(info.callback);
		}
	}

	[SerializeField]
	private Camera							m_cam;

	[SerializeField]
	private GameObject						m_rootMenuObj;
	[SerializeField]
	private GameObject						m_rootMenuPanelObj;

	private sSettingInfo					m_settingInfo;

	private AppMenuMyPageRootComponent		m_rootMenuCom;

	private GameObject						m_characterDetailMenuObj;
	private AppMenuCharacterDetailComponent	m_characterDetailMenuCom;

	private GameObject						m_deckEditMenuObj;
	private AppMenuDeckEdit.AppMenuDeckEditComponent	m_deckEditMenuCom;

    /// <summary>
    /// Bit mask of submenus that reported standby. Bit 0 is the root and bit 1 is character detail,
    /// so 3 means both are ready.
    /// </summary>
    private int                             m_isFirstInit;

	private void Start()
	{
	}

	private void Update()
	{
		UpdateRequest();
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
	}

	/// <summary>
	/// The root component lives on a serialized object, so it is released but kept. The detail
	/// component and object go back to the shared cache and are cleared, so the next InitFirst
	/// loads them again.
	/// </summary>
	public void Release()
	{
		// 初期化情報を破棄
		m_isInitialized = false;
		this.SetRno((int)eStatusID.Invalid, 0, 0);
		this.SetMenuStatusID(eMenuStatusID.Invalid);

		if (m_rootMenuCom != null)
		{
			m_rootMenuCom.Release();
		}

		if (m_characterDetailMenuCom != null)
		{
			m_characterDetailMenuCom.Release();
			m_characterDetailMenuCom = null;
		}
		if (m_characterDetailMenuObj != null)
		{
			AppShareCacheObject.Instance().DeleteObject(m_characterDetailMenuObj);
			m_characterDetailMenuObj = null;
		}

		AppGlobalMenu.ReleaseBackButtonEvent(OnSelBackButton);
	}

	private void UpdateRequest()
	{
		AppRequestInfoFactory.stRequestInfo	request;
		request = new AppRequestInfoFactory.stRequestInfo();

		// Handles every pending request in one frame. Ids not listed are dropped.
		while (AppRequestInfo.Instance().Get(REQUEST_NAME, ref request))
		{
			eRequestID	id = (eRequestID)request.detail.req_id;

			switch (id)
			{
				case eRequestID.TransCharacterDetail:
					// For this id, the request data is expected to be the unit to show.
					this.RequestTransCharacterDetail((AppUnitUserData)request.detail.data);
					break;
				case eRequestID.TransDeckEdit:
					this.RequestTransDeckEdit();
					break;
				case eRequestID.TransTitle:
					this.RequestTransTitle();
					break;
				case eRequestID.TransMessage:
					this.RequestTransMessage();
					break;
			}
		}
	}

	public override void InitFirst(object data)
	{
		// Runs only while the menu status is Invalid, which Release restores, so a repeat call
		// before Release does nothing.
		if (this.GetMenuStatusID() != eMenuStatusID.Invalid)
			return;

		if (m_rootMenuObj == null)
			return;

		// 演出終了と画面遷移が同フレームに発生し、
		// テキスト演出が見えてしまう現象と、
		// チュートリアルテキストが見えてしまう現象を防ぐ
		AppMessageBox.HideTips();

		// Until the tutorial key is complete, the indicator, purpose tips and message box are also
		// hidden.
		if (AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.afterIg") == false)
		{
			AppMessageBox.HideIndicator();
			AppMessageBox.HidePurposeTips();
			AppMessageBox.Hide();
		}

		AppGlobalMenu.Instance().RegistBackButtonEvent(OnSelBackButton);

		// Clears the MyPage button group before the submenus register their buttons.
		DeleteButtonEventGroup();

		this.m_settingInfo.Set((sSettingInfo)data);

		// The bits are reset before any submenu can report standby.
		this.m_isFirstInit = 0;

		// The state is set before the submenus start, because OnStandbyMenu ignores notices unless
		// the state is WaitStandby.
		this.SetRno((int)eStatusID.WaitStandby, 0, 0);

		this.InitFirstBackKey();

		// If the root fails, the detail menu is not tried. Either failure undoes the setup through
		// Release.
		if (!this.InitFirstRootMenu() || !this.InitFirstCharacterDetailMenu())
		{
			this.Release();
		}
	}

	private bool	InitFirstRootMenu()
	{
		m_rootMenuCom = m_rootMenuObj.GetComponent<AppMenuMyPageRootComponent>();

		if (m_rootMenuCom == null) return false;
        
        AppMenuMyPageRootComponent.sSettingInfo	setting;
        setting = new AppMenuMyPageRootComponent.sSettingInfo();

        this.SetRootComSettingInfoCallback(ref setting);
        setting.cam = m_cam;

		m_rootMenuCom.InitFirst(setting);

		return true;
	}

	private bool	InitFirstCharacterDetailMenu()
	{
		if (m_characterDetailMenuObj == null)
		{
			m_characterDetailMenuObj = AppShareCacheObject.Instance().GetMenuObject("Prefabs/Menu/CharacterDetail/CharacterDetailRoot");

			if (m_characterDetailMenuObj == null) return false;

			m_characterDetailMenuCom = m_characterDetailMenuObj.GetComponent<AppMenuCharacterDetailComponent>();

			if (m_characterDetailMenuCom == null) return false;

			m_characterDetailMenuCom.SetDefault();

			AppMenuCharacterDetailComponent.sSettingInfo	info;
			info = new AppMenuCharacterDetailComponent.sSettingInfo();

			info.standbyPrg = OnStandbyMenu;
			info.initializedPrg = OnInitializedMenu;
			info.backEndPrg = OnSelBackMenu;
			info.endPrg = OnSelEndMenu;

			m_characterDetailMenuObj.SetActive(true);

			// Detail setup goes through the request queue, addressed from REQUEST_NAME to the
			// detail component. Its standbyPrg later calls OnStandbyMenu.
			AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuCharacterDetailComponent", (int)AppMenuCharacterDetailComponent.eRequestID.InitFirst, info);
		}

		return true;
	}

	private bool InitFirstDeckEditMenu()
	{
		// Loads the deck edit root from the shared cache, activates it and queues its InitFirst
		// request with callbacks into this component.
		m_deckEditMenuObj = AppShareCacheObject.Instance().GetMenuObject("Prefabs/Menu/DeckEdit/DeckEditRoot");

		if (null == m_deckEditMenuObj) return false;

		m_deckEditMenuCom = m_deckEditMenuObj.GetComponent<AppMenuDeckEdit.AppMenuDeckEditComponent>();

		if (null == m_deckEditMenuCom) return false;

		m_deckEditMenuObj.SetActive(true);

		AppMenuDeckEdit.AppMenuDeckEditComponent.sSettingInfo	info = new AppMenuDeckEdit.AppMenuDeckEditComponent.sSettingInfo();

		info.standbyPrg = OnStandbyDeckEdit;
		info.backEndPrg = OnSelBackMenuDeckEdit;
		info.endPrg = OnSelEndMenu;

		AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuDeckEditComponent", (int)AppMenuDeckEdit.AppMenuDeckEditComponent.eRequestID.InitFirst, info);

		return true;
	}

	private void InitFirstBackKey()
	{
		AppBackKey.eProcessPriId[]	priorities = new AppBackKey.eProcessPriId[]
		{
			AppBackKey.eProcessPriId.GlobalMenu,
			AppBackKey.eProcessPriId.GlobalMenuPopup,
		};

		// Back key callbacks are reset for the global menu and its popup priorities, then the back
		// key is turned on.
		AppApplicationManager.ResetBackKeyCallback(priorities);
		AppApplicationManager.SetActiveBackKey(true);
	}


	// 初期化処理
	public override void Initialize(object data, cCallbackInfo callback)
	{
		// With no callback given, the one stored by InitFirst is kept.
		if (callback != null)
			this.m_settingInfo.callback.Set(callback);

		this.SetRno((int)eStatusID.WaitInitialized, 0, 0);

		// Loading is shown here. The root's initialized notice is what moves the state on.
		AppGlobalMenu.Instance().ShowLoading(eFilterType.Alpha, AppGlobalMenuLoadingComponent.eAnimID.Loading);

		AppGlobalMenu.Instance().HideHelp();

		AppGlobalMenu.Instance().UpdatePlayerInfo();
		AppGlobalMenu.Instance().ShowPhoneInfo();

		InitDateLine();

		if (!this.InitializeRootMenu())
		{
			this.Release();
		}
	}

	private bool	InitializeRootMenu()
	{
		if (m_rootMenuCom == null) return false;

		AppMenuMyPageRootComponent.sSettingInfo	setting;
		setting = new AppMenuMyPageRootComponent.sSettingInfo();

		SetRootComSettingInfoCallback(ref setting);
		setting.cam = m_cam;

		m_rootMenuCom.Initialize(null, setting.callback);

		return true;
	}

	private void InitDateLine()
	{
		AppGlobalMenu.Instance().HideFrontFilter(eFrontFilterFlgID.DateLine);
		AppMenuCheckDateLine.SetNow();
	}

	private void DeleteButtonEventGroup()
	{
		AppButtonEventManager.Instance().DeleteGroup((int)AppBtnEventGpPri.ePri.MyPage);
	}

	/// <summary>
	/// Sends all four root callbacks to this component's handlers, creating the callback object if
	/// needed.
	/// </summary>
	private void SetRootComSettingInfoCallback(ref AppMenuMyPageRootComponent.sSettingInfo setting)
	{
		if (setting.callback == null)
		{
			setting.callback = new cCallbackInfo();
		}

		setting.callback.onStandby = OnStandbyMenu;
		setting.callback.onInitialized = OnInitializedMenu;
		setting.callback.onSelBackEnd = OnSelBackMenu;
		setting.callback.onSelEnd = OnSelEndMenu;
	}

	public void SetDefault()
	{
		if (m_rootMenuPanelObj != null)
		{
			m_rootMenuPanelObj.SetActive(false);
		}
	}

	private void RequestTransCharacterDetail(AppUnitUserData data)
	{
		// Switches to ActionCharDetail so that OnSelBackMenu accepts the detail menu's back
		// notice.
		this.SetRno((int)eStatusID.ActionCharDetail, 0, 0);

		AppStateInfo.stUnitInfo	unitInfo;
		unitInfo = new AppStateInfo.stUnitInfo();
		unitInfo.playerData = AppApplicationManager.GetUserDataInstance();
		unitInfo.unitData = data;

		AppMenuCharacterDetailComponent.sDetailInfo			detail;
		detail = new AppMenuCharacterDetailComponent.sDetailInfo();

		detail.unitDetailInfo.unitInfo = unitInfo;
		// The detail is built from the current user data, the chosen unit and the user's
		// independent ability list, in Normal mode.
		detail.unitDetailInfo.abilityList = AppApplicationManager.GetUserDataInstance().GetIndepAbilityList();
		detail.mode = AppMenuCharacterDetailComponent.eMode.Normal;

		m_characterDetailMenuCom.GetRootObject().SetActive(true);
		AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuCharacterDetailComponent", (int)AppMenuCharacterDetailComponent.eRequestID.Initialize, detail);

		// The root panel and main button are hidden while detail is open. OnSelBackMenu shows them
		// again.
		m_rootMenuPanelObj.SetActive(false);

        AppGlobalMenu.Instance().HideMainButton();
	}

	private void RequestTransDeckEdit()
	{
		AppMenuBackProgress.Instance().Push(null);
		aeRoomManager.GetInstance().ChangeRoom(AppRoomManager.CONNECTOR_ID_TO_DECK_EDIT);
	}

	private void RequestTransTitle()
	{
		// Only when the outer callback has a back handler are the main button filters cleared and
		// the handler called.
		if (m_settingInfo.callback.onSelBackEnd != null)
		{
			AppGlobalMenu.Instance().SetMainBtnFilterAll(false);
			m_settingInfo.callback.onSelBackEnd(this);
		}
	}

	private void RequestTransMessage()
	{
		AppGlobalMenu.Instance().SetMainBtnFilterAll(false);
		GlobalMenu.AppGlobalMenu.Instance().ChangeRoom(AppRoomManager.CONNECTOR_ID_TO_MESSAGE);
	}

	private void CheckStandby(object obj)
	{
		// Sets the bit of whichever submenu sent the notice. A sender that is neither submenu sets
		// no bit.
		if (this.m_rootMenuCom.Equals(obj))
		{
			this.m_isFirstInit |= (1 << (int)eMenuID.RootMenu);
		}
		else if (this.m_characterDetailMenuCom.Equals(obj))
		{
			this.m_isFirstInit |= (1 << (int)eMenuID.CharacterDetailMenu);
		}

        // Counts set bits from bit 0 and stops at the first clear one. Mask 1 gives 1 and returns.
        // Mask 2 gives 0. Mask 3 gives 2, which moves to Standby and notifies the outer callback.
        int count = 0;
        for (int i = 0; i < (int)eMenuID.MaxMenu; i++)
        {
            if ((this.m_isFirstInit & (1 << i)) == 0) break;
            count++;
        }

        if (count != (int)eMenuID.MaxMenu) return;

		this.SetRno((int)eStatusID.Standby, 0, 0);

		if (this.m_settingInfo.callback.onStandby != null)
		{
			this.m_settingInfo.callback.onStandby(this);
		}
	}

	private void OnSelBackButton()
	{

	}

	// ルートのスタンバイ通知
	private void OnStandbyMenu(object obj)
	{
		eStatusID statusID = (eStatusID)this.m_rno0;

		if (statusID != eStatusID.WaitStandby) return;

		this.CheckStandby(obj);
	}

	private void OnStandbyDeckEdit()
	{
		// CheckStandby sets bits only for the root and detail menus, so this call only repeats the
		// count check.
		this.CheckStandby(this.m_deckEditMenuCom);
	}

	// ルートの初期化完了通知
	private void OnInitializedMenu(object obj)
	{
		eStatusID statusID = (eStatusID)this.m_rno0;

		// Only the first initialized notice in WaitInitialized counts, and it moves to ActionRoot.
		if (statusID != eStatusID.WaitInitialized) return;

		this.SetRno((int)eStatusID.ActionRoot, 0, 0);

		if (this.m_settingInfo.callback.onInitialized != null)
		{
			this.m_settingInfo.callback.onInitialized(this);
		}
	}

	// キャラ詳細の戻る
	private void OnSelBackMenu(object obj)
	{
		eStatusID statusID = (eStatusID)this.m_rno0;

		// Accepted only while detail is open and only from the detail component. It queues
		// ReversCharacterDetail to the root and restores the root panel and global menu parts
		// hidden on entry.
		if (statusID != eStatusID.ActionCharDetail) return;

		if (this.m_characterDetailMenuCom.Equals(obj))
		{
			AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuMyPageRootComponent", (int)AppMenuMyPageRootComponent.eRequestID.ReversCharacterDetail, null);
			this.SetRno((int)eStatusID.ActionRoot, 0, 0);
			this.m_rootMenuPanelObj.SetActive(true);

			AppGlobalMenu.Instance().HideBackButton();
			AppGlobalMenu.Instance().ShowMainButton();
			AppGlobalMenu.Instance().ShowPlayerInfo();
			AppGlobalMenu.Instance().ShowPhoneInfo();
		}
	}

	private void OnSelBackMenuDeckEdit()
	{
		// Sends request id 0 to the root, returns to ActionRoot and shows the root panel again.
		AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuMyPageRootComponent", 0, null);
		this.SetRno((int)eStatusID.ActionRoot, 0, 0);
		this.m_rootMenuPanelObj.SetActive(true);
	}

	// 終了の通知
	private void OnSelEndMenu(object obj)
	{
		eStatusID statusID = (eStatusID)this.m_rno0;

		if (statusID != eStatusID.ActionRoot) return;
	}

	private void OnSelEndMenuDeckEdit()
	{
	}
}
