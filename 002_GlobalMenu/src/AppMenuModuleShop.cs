/*
 * Coordinates a shop screen built from two child menus: a base shop menu found on a scene object
 * and a buy menu loaded from a prefab. Both are driven through queued requests addressed by name.
 * Each frame it drains the requests sent to this module and moves a state number (m_rno0, valued
 * by eStatus) through setup, standby, initialization and then the base or buy screen. Setup comes
 * first, and both children must report back through OnStandbyMenu before Initialize can open the
 * base menu, or go straight to the buy menu in SellOnly mode. Leaving restores the background
 * camera depth saved at initialization and hands control back through the caller's stored
 * callbacks.
 */
using GlobalMenu;
using UnityEngine;

public class AppMenuModuleShop : AppMonoBehaviourBaseMenuExtend
{
	/// <summary>
	/// Same text as the literal under which UpdateRequest reads this module's requests and under
	/// which it sends requests to its children.
	/// </summary>
	public const string REQUEST_NAME = "AppMenuModuleShop";

	[SerializeField]
	private Camera m_cam;

	[SerializeField]
	private GameObject m_shopMenuRootObj;

	[SerializeField]
	private GameObject m_shopMenuRootPanelObj;

	[SerializeField]
	private GameObject m_buyMenuRootObj;

	/// <summary>
	/// Caller settings, copied in by InitFirst or by Initialize when data is given. Its callbacks
	/// report standby, initialization and exits back to the caller.
	/// </summary>
	private sSettingInfo m_settingInfo;

	/// <summary>
	/// Holds each child's component and reported status. OnStandbyMenu needs both statuses at
	/// Standby before the module leaves WaitStandby.
	/// </summary>
	private sMenuStatusInfo m_menuStatusInfo;

	/// <summary>
	/// InitAll makes setup run straight on into Initialize once both children stand by, with no
	/// separate Initialize request.
	/// </summary>
	private eInitMode m_initMode;

	private AppUserData m_playerData;

	/// <summary>
	/// Background camera depth saved by InitBG and put back by RequestEndMenu.
	/// </summary>
	private float m_bgCamDepthBase;

	public enum eRequestID
	{
		InitFirst,
		Initialize,
		InitAll,
		TransitionBuy,
		TransitionBase,
		TransitionTitle,
		TransitionMaintenance,
		TransitionDiskFull,
		BackMenu
	}

	/// <summary>
	/// Stored as ints in m_rno0. The literals 2, 4 and 5 used below are Standby, ActionBase and
	/// ActionBuy.
	/// </summary>
	private enum eStatus
	{
		Invalid,
		WaitStandby,
		Standby,
		WaitInitialize,
		ActionBase,
		ActionBuy,
		MenuEnd
	}

	private enum eInitMode
	{
		InitNormal,
		InitAll
	}

	public enum eMenuMode
	{
		Normal,
		SellOnly
	}

	private struct sBaseMenuInfo
	{
		public AppMenuModuleShopBase com;

		public eStatus status;
	}

	private struct sBuyMenuInfo
	{
		public GameObject menuObj;

		public AppBuyMenu com;

		public eStatus status;
	}

	private struct sMenuStatusInfo
	{
		public sBaseMenuInfo baseMenuInfo;

		public sBuyMenuInfo buyMenuInfo;
	}

	public struct sSettingInfo
	{
		public int camDepth;

		public Vector3 mainCamPos;

		public Vector3 popupCamPos;

		public bool isBg;

		public eMenuMode menuMode;

		public OnStandby standbyPrg;

		public OnInitialized initializedPrg;

		public OnSelectBackEnd backEndPrg;

		public OnSelectEnd endPrg;

		public OnSelectEnd maintenancePrg;

		public OnSelectEnd diskFullPrg;

		/// <summary>
		/// Copies every field of info, so the delegates stored here are the caller's own handlers.
		/// </summary>
		public void Set(sSettingInfo info)
		{
			camDepth = info.camDepth;
			mainCamPos = info.mainCamPos;
			popupCamPos = info.popupCamPos;
			isBg = info.isBg;
			menuMode = info.menuMode;
			standbyPrg = info.standbyPrg;
			initializedPrg = info.initializedPrg;
			backEndPrg = info.backEndPrg;
			endPrg = info.endPrg;
			maintenancePrg = info.maintenancePrg;
			diskFullPrg = info.diskFullPrg;
		}
	}

	private void Start()
	{
	}

	/// <summary>
	/// Draining queued requests is the only per-frame work; no value of m_rno0 triggers anything
	/// further.
	/// </summary>
	private void Update()
	{
		UpdateRequest();
		switch (m_rno0)
		{
		default:
			return;
		case 0:
			return;
		case 3:
			return;
		case 4:
			return;
		case 5:
			return;
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
	}

	/// <summary>
	/// Tears down the module and both children, and resets both child statuses to Invalid, so a
	/// later setup must again see both report standby. The child component and object references
	/// are checked first, so this can run after a partial setup.
	/// </summary>
	public void Release()
	{
		m_isInitialized = false;
		SetRno();
		DeleteButtonEventGroup();
		AppGlobalMenu.ReleaseBackButtonEvent(OnSelBackButton);
		if (m_menuStatusInfo.baseMenuInfo.com != null)
		{
			m_menuStatusInfo.baseMenuInfo.com.Release();
			m_menuStatusInfo.baseMenuInfo.com = null;
		}
		m_menuStatusInfo.baseMenuInfo.status = eStatus.Invalid;
		if (m_menuStatusInfo.buyMenuInfo.com != null)
		{
			m_menuStatusInfo.buyMenuInfo.com.Release();
			m_menuStatusInfo.buyMenuInfo.com = null;
		}
		if ((bool)m_menuStatusInfo.buyMenuInfo.menuObj)
		{
			Object.Destroy(m_menuStatusInfo.buyMenuInfo.menuObj);
			m_menuStatusInfo.buyMenuInfo.menuObj = null;
		}
		m_menuStatusInfo.buyMenuInfo.status = eStatus.Invalid;
		AppShopInBusinessFlow.Instance().Close();
		SetMenuStatusID(eMenuStatusID.Invalid);
	}

	private void UpdateRequest()
	{
		// The loop runs until Get finds nothing, so every pending request is handled in one frame,
		// in queue order.
		AppRequestInfoFactory.stRequestInfo request = default(AppRequestInfoFactory.stRequestInfo);
		while (AppRequestInfo.Instance().Get("AppMenuModuleShop", ref request))
		{
			switch ((eRequestID)request.detail.req_id)
			{
			case eRequestID.InitFirst:
				m_initMode = eInitMode.InitNormal;
				InitFirst(request.detail.data);
				break;
			case eRequestID.Initialize:
				m_initMode = eInitMode.InitNormal;
				Initialize(request.detail.data);
				break;
			// Reuses the InitFirst path with the mode flag set, so setup continues into Initialize
			// on its own.
			case eRequestID.InitAll:
				m_initMode = eInitMode.InitAll;
				InitFirst((sSettingInfo)request.detail.data);
				break;
			case eRequestID.TransitionBuy:
				InitializeTransitionBuyMenu();
				break;
			// SellOnly has no base screen to return to, so a return request while on the buy
			// screen (state 5) closes the whole menu.
			case eRequestID.TransitionBase:
				if (m_rno0 == 5 && m_settingInfo.menuMode == eMenuMode.SellOnly)
				{
					RequestEndMenu();
				}
				else
				{
					InitializeTransitionBase();
				}
				break;
			case eRequestID.TransitionTitle:
				RequestTransitionTitle();
				break;
			case eRequestID.TransitionMaintenance:
				RequestTransitionMaintenance();
				break;
			case eRequestID.TransitionDiskFull:
				RequestTransitionDiskFull();
				break;
			case eRequestID.BackMenu:
				RequestEndMenu();
				break;
			}
		}
	}

	/// <summary>
	/// Registers the back button, clears stale button groups, stores the settings, places the
	/// camera and asks both children to set up, then waits in WaitStandby. A failed step releases
	/// everything. With no camera assigned it does nothing.
	/// </summary>
	public override void InitFirst(object data = null)
	{
		if (m_cam == null)
		{
			return;
		}
		m_playerData = AppApplicationManager.GetUserDataInstance();
		// A nonzero menu status means setup already ran. Only InitAll then acts: it jumps to
		// Standby and calls Initialize without data, so settings passed with that request are not
		// applied.
		if ((GetMenuStatusID() != 0) || (GetMenuStatusID() == eMenuStatusID.Standby))
		{
			if (m_initMode != eInitMode.InitAll)
			{
				return;
			}
			SetMenuStatusID(eMenuStatusID.Standby);
			SetRno((int)eStatus.Standby);
			Initialize();
		}
		else
		{
			AppGlobalMenu.Instance().RegistBackButtonEvent(OnSelBackButton);
			DeleteButtonEventGroup();
			m_settingInfo.Set((sSettingInfo)data);
			if (InitCamera() && InitFirstBaseMenu() && InitFirstBuyMenu())
			{
				SetRno((int)eStatus.WaitStandby);
				return;
			}
			Release();
		}
	}

	/// <summary>
	/// Returns quietly unless both child components exist. Data, when given, replaces the stored
	/// settings and moves the camera again.
	/// </summary>
	public override void Initialize(object data = null, cCallbackInfo callback = null)
	{
		if (m_menuStatusInfo.baseMenuInfo.com == null)
		{
			return;
		}
		if (m_menuStatusInfo.buyMenuInfo.com == null)
		{
			return;
		}
		if (data != null)
		{
			m_settingInfo.Set((sSettingInfo)data);
			if (!InitCamera())
			{
				Release();
				return;
			}
		}
		// Normal mode asks the base menu to initialize and waits for OnInitializedMenu. Any other
		// mode goes straight to the buy screen, which only opens from Standby.
		switch (m_settingInfo.menuMode)
		{
		default:
			InitializeTransitionBuyMenu();
			break;
		case eMenuMode.Normal:
			if (!InitBaseMenu())
			{
				Release();
				return;
			}
			SetRno((int)eStatus.WaitInitialize);
			break;
		}
		AppGlobalMenu.Instance().SetActivePlInfoVirtualMoneyBtnEvent(false);
		InitBG();
	}

	private bool InitCamera()
	{
		if (m_cam == null)
		{
			return false;
		}
		// The Camera on m_cam's own object takes its depth and local position from the stored
		// settings.
		Camera component = m_cam.GetComponent<Camera>();
		if (component == null)
		{
			return false;
		}
		component.depth = m_settingInfo.camDepth;
		component.transform.localPosition = m_settingInfo.mainCamPos;
		return true;
	}

	private bool InitFirstBaseMenu()
	{
		// Runs only on first setup. If setup already ran or the object lacks the component,
		// everything is released and false is returned.
		if (!m_isInitialized && m_shopMenuRootObj != null)
		{
			m_menuStatusInfo.baseMenuInfo.com = m_shopMenuRootObj.GetComponent<AppMenuModuleShopBase>();
			if (m_menuStatusInfo.baseMenuInfo.com != null)
			{
				AppMenuModuleShopBase.sSettingInfo data = default(AppMenuModuleShopBase.sSettingInfo);
				data.cam = m_cam;
				data.parent = m_shopMenuRootObj;
				data.isBg = m_settingInfo.isBg;
				data.playerData = m_playerData;
				data.standbyPrg = OnStandbyMenu;
				data.initializedPrg = OnInitializedMenu;
				data.backEndPrg = OnSelBackMenu;
				data.endPrg = OnSelEndMenu;
				// The child answers through the callbacks above, so OnStandbyMenu later receives
				// this component as its argument.
				AppRequestInfo.Instance().Add("AppMenuModuleShop", "AppMenuModuleShopBase", (int)AppMenuModuleShopBase.eRequestID.InitFirst, data);
				return true;
			}
		}
		Release();
		return false;
	}

	private bool InitFirstBuyMenu()
	{
		// Skipped once initialized or while a buy menu object is held, releasing instead, so a
		// second call never loads a second copy.
		if (!m_isInitialized && m_buyMenuRootObj != null && m_menuStatusInfo.buyMenuInfo.menuObj == null)
		{
			m_menuStatusInfo.buyMenuInfo.menuObj = aeResource.Load<GameObject>((int)aeResource.eTag.None, "Prefabs/Menu/Shop/BuyMenuRoot", true);
			m_menuStatusInfo.buyMenuInfo.com = m_menuStatusInfo.buyMenuInfo.menuObj.GetComponent<AppBuyMenu>();
			if (m_menuStatusInfo.buyMenuInfo.com != null)
			{
				// Parented under m_buyMenuRootObj with local position zero and scale one, so it
				// sits exactly at the root.
				m_menuStatusInfo.buyMenuInfo.menuObj.transform.parent = m_buyMenuRootObj.transform;
				m_menuStatusInfo.buyMenuInfo.menuObj.transform.localPosition = Vector3.zero;
				m_menuStatusInfo.buyMenuInfo.menuObj.transform.localScale = Vector3.one;
				AppBuyMenu.sSettingInfo data = default(AppBuyMenu.sSettingInfo);
				data.cam = m_cam;
				data.parent = m_buyMenuRootObj;
				data.popupCamPos = m_settingInfo.popupCamPos;
				data.isBg = m_settingInfo.isBg;
				data.playerData = m_playerData;
				data.callback = new cCallbackInfo();
				data.callback.onStandby = OnStandbyMenu;
				data.callback.onInitialized = OnInitializedMenu;
				data.callback.onSelBackEnd = OnSelBackMenu;
				data.callback.onSelEnd = OnSelEndMenu;
				// Request id 0 asks the buy menu to set itself up; id 1, sent in
				// InitializeTransitionBuyMenu, opens it.
				AppRequestInfo.Instance().Add("AppMenuModuleShop", "AppBuyMenu", 0, data);
				return true;
			}
		}
		Release();
		return false;
	}

	private bool InitBaseMenu()
	{
		// Only queues the request and always returns true; the result arrives later through
		// OnInitializedMenu.
		AppRequestInfo.Instance().Add("AppMenuModuleShop", "AppMenuModuleShopBase", (int)AppMenuModuleShopBase.eRequestID.Initialize);
		return true;
	}

	/// <summary>
	/// Normal mode needs initialization finished and the base screen active (state 4); other modes
	/// need Standby (state 2). Only the camera and parent are sent, and state 5 is set at once,
	/// before the buy menu reports back.
	/// </summary>
	private bool InitializeTransitionBuyMenu()
	{
		if (m_settingInfo.menuMode == eMenuMode.Normal)
		{
			if (!m_isInitialized || m_rno0 != 4)
			{
				return false;
			}
		}
		else if (m_rno0 != 2)
		{
			return false;
		}
		AppBuyMenu.sSettingInfo data = default(AppBuyMenu.sSettingInfo);
		data.cam = m_cam;
		data.parent = m_buyMenuRootObj;
		AppRequestInfo.Instance().Add("AppMenuModuleShop", "AppBuyMenu", 1, data);
		SetRno(5);
		return true;
	}

	/// <summary>
	/// Moves to the base screen from any state but the base screen itself, provided initialization
	/// has finished.
	/// </summary>
	private bool InitializeTransitionBase()
	{
		if (!m_isInitialized)
		{
			return false;
		}
		if (m_rno0 == (int)eStatus.ActionBase)
		{
			return false;
		}
		AppRequestInfo.Instance().Add("AppMenuModuleShop", "AppMenuModuleShopBase", (int)AppMenuModuleShopBase.eRequestID.ReversMenu);
		SetRno((int)eStatus.ActionBase);
		return true;
	}

	private bool InitBG()
	{
		// Saved before any change, so RequestEndMenu can restore it.
		m_bgCamDepthBase = AppBGComponent.GetCamDepth();
		int loadedLevel = Application.loadedLevel;
		// In scene index 3 the background camera depth is set to 2 while the shop is shown.
		if (loadedLevel == 3)
		{
			AppBGComponent.SetCamDepth(2f);
		}
		AppBGComponent.SetInActiveBg(AppBGComponent.eBgId.Etc);
		AppBGComponent.ChangeActiveBg();
		AppBGComponent.Show();
		return true;
	}

	/// <summary>
	/// Closes the shop without changing room. The module drops back to Standby, so Initialize can
	/// reopen it, and the global menu, background, camera depth and back key are restored before
	/// endPrg runs.
	/// </summary>
	private void RequestEndMenu()
	{
		SetStandbyMode();
		SetRno((int)eStatus.Standby);
		AppShopInBusinessFlow.Instance().Close();
		AppGlobalMenu.Instance().SetActivePlInfoVirtualMoneyBtnEvent(true);
		AppGlobalMenu.Instance().HideHelp();
		if (Application.loadedLevel == 3)
		{
			AppBGComponent.Hide();
		}
		else
		{
			AppBGComponent.ChangeActiveBg();
		}
		AppBGComponent.SetCamDepth(m_bgCamDepthBase);
		AppApplicationManager.ReleaseBackKeyCallback(AppBackKey.eProcessPriId.Menu);
		if (m_settingInfo.endPrg != null)
		{
			m_settingInfo.endPrg(null);
		}
	}

	/// <summary>
	/// Restores the virtual money button and the back key, then changes to room 24. State and
	/// children are left as they are.
	/// </summary>
	private bool RequestTransitionTitle()
	{
		AppGlobalMenu.Instance().SetActivePlInfoVirtualMoneyBtnEvent(true);
		AppApplicationManager.ReleaseBackKeyCallback(AppBackKey.eProcessPriId.Menu);
		aeRoomManager.GetInstance().ChangeRoom(24);
		return true;
	}

	private bool RequestTransitionMaintenance()
	{
		AppGlobalMenu.Instance().SetActivePlInfoVirtualMoneyBtnEvent(true);
		AppApplicationManager.ReleaseBackKeyCallback(AppBackKey.eProcessPriId.Menu);
		// Outside scene index 3 this changes room. Inside it, maintenancePrg decides, and if it is
		// unset nothing happens and false is returned.
		if (Application.loadedLevel != 3)
		{
			aeRoomManager.GetInstance().ChangeRoom(21);
		}
		else
		{
			if (m_settingInfo.maintenancePrg == null)
			{
				return false;
			}
			m_settingInfo.maintenancePrg(null);
		}
		return true;
	}

	private bool RequestTransitionDiskFull()
	{
		AppGlobalMenu.Instance().SetActivePlInfoVirtualMoneyBtnEvent(true);
		AppApplicationManager.ReleaseBackKeyCallback(AppBackKey.eProcessPriId.Menu);
		// Same split as maintenance, with room 26 and diskFullPrg.
		if (Application.loadedLevel != 3)
		{
			aeRoomManager.GetInstance().ChangeRoom(26);
		}
		else
		{
			if (m_settingInfo.diskFullPrg == null)
			{
				return false;
			}
			m_settingInfo.diskFullPrg(null);
		}
		return true;
	}

	/// <summary>
	/// Removes the four button event groups used by the shop base and the buy menu. InitFirst calls
	/// it before the children set up, and Release calls it on teardown.
	/// </summary>
	private void DeleteButtonEventGroup()
	{
		AppButtonEventManager.Instance().DeleteGroup((int)AppBtnEventGpPri.ePri.ShopBaseMost);
		AppButtonEventManager.Instance().DeleteGroup((int)AppBtnEventGpPri.ePri.ShopBase);
		AppButtonEventManager.Instance().DeleteGroup((int)AppBtnEventGpPri.ePri.BuyMenuMost);
		AppButtonEventManager.Instance().DeleteGroup((int)AppBtnEventGpPri.ePri.BuyMenu);
	}

	/// <summary>
	/// Only hides the root panel; no state or child is touched.
	/// </summary>
	public void SetDefault()
	{
		if (m_shopMenuRootPanelObj != null)
		{
			m_shopMenuRootPanelObj.SetActive(false);
		}
	}

	/// <summary>
	/// On the base screen the base menu is asked to go back, on the buy screen the buy menu handles
	/// the press directly, and any other state ignores it.
	/// </summary>
	private void OnSelBackButton()
	{
		switch (m_rno0)
		{
		case 4:
			AppRequestInfo.Instance().Add("AppMenuModuleShop", "AppMenuModuleShopBase", (int)AppMenuModuleShopBase.eRequestID.BackMenu);
			break;
		case 5:
			if (!(m_menuStatusInfo.buyMenuInfo.com == null))
			{
				m_menuStatusInfo.buyMenuInfo.com.OnBackMenu();
			}
			break;
		}
	}

	/// <summary>
	/// Called by either child once it has set up, and ignored outside WaitStandby. The argument is
	/// matched against each child component to mark which one is ready.
	/// </summary>
	private void OnStandbyMenu(object obj)
	{
		if (m_rno0 != (int)eStatus.WaitStandby)
		{
			return;
		}
		if (m_menuStatusInfo.baseMenuInfo.com.Equals(obj))
		{
			m_menuStatusInfo.baseMenuInfo.status = eStatus.Standby;
		}
		else if (m_menuStatusInfo.buyMenuInfo.com.Equals(obj))
		{
			m_menuStatusInfo.buyMenuInfo.status = eStatus.Standby;
		}
		// Both must report, in either order. For example, if the base reports first, the state
		// stays WaitStandby until the buy menu reports too.
		if (m_menuStatusInfo.baseMenuInfo.status == eStatus.Standby && m_menuStatusInfo.buyMenuInfo.status == eStatus.Standby)
		{
			SetRno((int)eStatus.Standby);
			SetMenuStatusID(eMenuStatusID.Standby);
			if (m_settingInfo.standbyPrg != null)
			{
				m_settingInfo.standbyPrg(null);
			}
			// InitAll goes straight into Initialize with the stored settings.
			if (m_initMode == eInitMode.InitAll)
			{
				Initialize();
			}
		}
	}

	/// <summary>
	/// In WaitInitialize, only the base menu's report activates the module and moves it to
	/// ActionBase. In ActionBuy, the module is activated here only in modes other than Normal,
	/// because in Normal mode the base menu already did so.
	/// </summary>
	private void OnInitializedMenu(object obj)
	{
		switch ((eStatus)m_rno0)
		{
		case eStatus.WaitInitialize:
			m_isInitialized = true;
			if (m_menuStatusInfo.baseMenuInfo.com.Equals(obj))
			{
				SetMenuStatusID(eMenuStatusID.Active);
				SetRno((int)eStatus.ActionBase);
				if (m_settingInfo.initializedPrg != null)
				{
					m_settingInfo.initializedPrg(null);
				}
			}
			break;
		case eStatus.ActionBuy:
			m_isInitialized = true;
			if (m_settingInfo.menuMode != eMenuMode.Normal)
			{
				SetMenuStatusID(eMenuStatusID.Active);
				if (m_settingInfo.initializedPrg != null)
				{
					m_settingInfo.initializedPrg(null);
				}
			}
			break;
		}
	}

	/// <summary>
	/// Given to both children as their back-end callback; it takes no action.
	/// </summary>
	private void OnSelBackMenu(object obj)
	{
	}

	/// <summary>
	/// Given to both children as their end callback; it takes no action.
	/// </summary>
	private void OnSelEndMenu(object obj)
	{
	}
}
