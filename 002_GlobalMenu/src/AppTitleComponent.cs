/*
 * Runs the title screen as a state machine kept in m_rno0, with m_rno1 as a sub-step. Awake puts
 * it in Invalid, and the first Update there resets buttons, message boxes, the global menu and
 * backgrounds, checks for a queued auto-login request and calls InitFirst. InitFirst passes
 * callbacks to the root menu component and starts the static resource load. The root menu reports
 * back through OnStandbyMenu, OnInitializedMenu, OnSelEndMenu and OnChangeRoom, and standby leads
 * to Initialize through OnEndStandby. A menu selection ends in MenuEndWork, which releases
 * everything and changes scene, after waiting in WaitMenuResLoad if resources are still loading.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class AppTitleComponent : AppMonoBehaviourBaseMenuExtend
{
	/// <summary>
	/// Key under which AppRequestInfo requests for this screen are peeked, read and deleted.
	/// </summary>
	public const string REQUEST_NAME = "AppTitleComponent";

	public enum eRequestID
	{
		AutoLogin,
	}

	public enum eMenuID
	{
		RootMenu,
		/// <summary>
		/// Count of menus; bit i of m_isFirstInit marks menu i as having reached standby.
		/// </summary>
		MaxMenu
	}

	/// <summary>
	/// Stored in m_rno0 through SetRno. Update polls only Invalid and WaitMenuResLoad, and the
	/// callbacks advance the other states.
	/// </summary>
	public enum eStatusID
	{
		Invalid,
		WaitStandby,
		Standby,
		WaitInitialized,
		ActionRoot,
		WaitMenuResLoad,
		MenuEnd,
		ChangeRoom
	}

	public struct sSettingInfo
	{
		public AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo callback;	// コールバック
		public bool isAutoLogin;

		/// <summary>
		/// Mutates the struct in place, so calling it on the m_settingInfo field updates that
		/// field. The callback object is created first if missing so that callback.Set has a
		/// target.
		/// </summary>
		public void Set(AppTitleComponent.sSettingInfo info)
		{
			if (callback == null) {
				callback = new AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo();
			}

			callback.Set(info.callback);
			isAutoLogin = info.isAutoLogin;
		}
	}

	public struct sInfo
	{
		/// <summary>
		/// Handed to the root menu inside callback.original so that it can request a room change.
		/// </summary>
		public AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onChangeRoom;
	}

	[SerializeField] private Camera m_cam = null;
	[SerializeField] private GameObject m_rootMenuObj = null;
	[SerializeField] private GameObject m_rootMenuPanelObj = null;
	
	private sSettingInfo m_settingInfo;
	private AppMenuTitleRootComponent m_rootMenuCom;
	/// <summary>
	/// Bit mask of menus that reported standby, cleared in Awake and InitFirst.
	/// </summary>
	private int m_isFirstInit;
	private AppMenuStaticResourcesLoad m_menuStaticLoad = null;

	/// <summary>
	/// Set by OnSelEndMenu and read by MenuEndWork to choose the next scene.
	/// </summary>
	private AppApplicationManager.eRoom m_transRoomId;

	private sInfo m_rootSetInfo;

	private void Awake()
	{
		m_isFirstInit = 0;
		m_isInitialized = false;
		SetRno((int)eStatusID.Invalid);
		SetMenuStatusID(AppMonoBehaviourBaseMenuBaseExtend.eMenuStatusID.Invalid);
	}

	private void Start()
	{
	}
	
	private void Update()
	{
		switch ((eStatusID)m_rno0) {
			case eStatusID.Invalid:
				UpdateInvalid();
				break;
				
			case eStatusID.WaitMenuResLoad:
				UpdateWaitMenuStaticResourcesLoad();
				break;
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
	}
	
	/// <summary>
	/// Returns the state to Invalid but leaves m_isInitialized as it is, so Update does not run the
	/// title setup again.
	/// </summary>
	public void Release()
	{
		SetRno((int)eStatusID.Invalid);
		SetMenuStatusID(AppMonoBehaviourBaseMenuBaseExtend.eMenuStatusID.Invalid);

		if (m_rootMenuCom != null) {
			m_rootMenuCom.Release();
			m_rootMenuCom = null;
		}

		ReleaseMenuStaticLoad();

		DeleteButtonEventGroup();

		// Removes the handler that InitFirst registered.
		GlobalMenu.AppGlobalMenu.ReleaseBackButtonEvent(OnSelBackButton);
	}

	private void ReleaseMenuStaticLoad()
	{
		if (m_menuStaticLoad != null) {
			m_menuStaticLoad.LoadEnd();
			m_menuStaticLoad = null;
		}
	}

	/// <summary>
	/// Loops until Get returns false, discarding every request queued under REQUEST_NAME.
	/// </summary>
	private void UpdateRequest()
	{
		AppRequestInfoFactory.stRequestInfo request_info;
		request_info = new AppRequestInfoFactory.stRequestInfo();

		// リクエストはセットでやってくるので、
		// セットで取得する。
		while (AppRequestInfo.Instance().Get(REQUEST_NAME, ref request_info)) {
		}
	}

	private void UpdateWaitMenuStaticResourcesLoad()
	{
		// The loader is set in InitFirst and only cleared in Release, which also leaves this
		// state.
		if (!m_menuStaticLoad.IsLoadEnd()) {
			return;
		}

		if (AppBGComponent.IsNowAssetsRequest()) {
			return;
		}

		// Hides the loading screen that OnSelEndMenu showed before entering this state.
		GlobalMenu.AppGlobalMenu.Instance().HideLoading(AppGlobalMenuLoadingComponent.eAnimID.Loading);
		MenuEndWork();
	}

	private void UpdateInvalid()
	{
		// Setup runs only while the menu is still Invalid and has never finished initializing.
		if (GetMenuStatusID() != AppMonoBehaviourBaseMenuBaseExtend.eMenuStatusID.Invalid) {
			return;
		}

		if (m_isInitialized) {
			return;
		}

		// Sub-step 0 does the one-time setup; setting m_rno1 to 1 keeps it from running again.
		switch (m_rno1) {
			case 0:
                aeSoundManager.GetBGM().ChangePlay(aeSoundFileName.eList.BGMTitleShow, 0.33f);
				aeSoundManager.GetVoice().Play(aeSoundFileName.eList.VoiceTitleCall);

				// 「Androidの機能」「ダイアログ」だけは常時受け取る必要があるため
				// 例外。ここで削除リクエストを送らないこと。
				int[] except_id = new int[]{
					(int)AppBtnEventGpPri.ePri.MessageBoxOverDiamond,
					(int)AppBtnEventGpPri.ePri.MessageBox,
					(int)AppBtnEventGpPri.ePri.MessageBoxOverGold,
					(int)AppBtnEventGpPri.ePri.MessageBoxOverFriendPoint,
					(int)AppBtnEventGpPri.ePri.MessageBoxOverExp,
					(int)AppBtnEventGpPri.ePri.MessageBoxVerticalButtonWindow,
					(int)AppBtnEventGpPri.ePri.GlobalMenu,
					(int)AppBtnEventGpPri.ePri.GlobalMenuPopup,
					(int)AppBtnEventGpPri.ePri.GlobalMenuPlayerInfo,
					(int)AppBtnEventGpPri.ePri.GlobalMenuSubPopup,
				};

				// Resets all button event groups except the listed message box and global menu
				// groups.
				AppButtonEventManager.Instance().Reset(null, except_id);

				AppApplicationManager.ResetBackKeyCallback();
				AppCounterReport.Instance().Reset();

				AppMessageBox.HideIndicator();
				AppMessageBox.HideTips();
				AppMessageBox.HidePurposeTips();
				AppMessageBox.Hide();

				InitGlobalMenu();

				AppBGComponent.DeleteBgAll();

				sSettingInfo setting_info = new sSettingInfo();
				setting_info.callback = new AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo();
				setting_info.callback.onStandby = OnEndStandby;

				// Peek only checks for an AutoLogin request; when one exists, everything under
				// REQUEST_NAME is deleted so it is used once.
				List<AppRequestInfoFactory.stRequestInfo> request_list =
					AppRequestInfo.Instance().Peek(REQUEST_NAME, (uint)eRequestID.AutoLogin);
				if (request_list != null && request_list.Count > 0) {
					setting_info.isAutoLogin = true;

					// リクエストは消す
					AppRequestInfo.Instance().Delete(REQUEST_NAME);
				}


				m_rno1 = 1;
				InitFirst(setting_info);
				break;
		}
	}

	/// <summary>
	/// Rebuilds the global submenu with five buttons and filters every sub button with
	/// half-transparent black. It then hides the menu and clears all back-button handlers, which is
	/// why InitFirst registers its own handler afterwards.
	/// </summary>
	private void InitGlobalMenu()
	{
		// メニュー構成
		GlobalMenu.eButtonTypeID[] list_id
			= new GlobalMenu.eButtonTypeID[]{	GlobalMenu.eButtonTypeID.Information,
											GlobalMenu.eButtonTypeID.Friend,
											GlobalMenu.eButtonTypeID.Piece,
											GlobalMenu.eButtonTypeID.Shop,
											GlobalMenu.eButtonTypeID.Etc };


		GlobalMenu.stMenuInfo list_menu_info = new GlobalMenu.stMenuInfo();

		list_menu_info.list = new GlobalMenu.stButtonInfo[list_id.Length];

		for (int i = 0; i < list_id.Length; ++i) {
			list_menu_info.list[i].id = list_id[i];
		}

		GlobalMenu.AppGlobalMenu.Instance().ResetSubMenu(list_menu_info);

		GlobalMenu.AppGlobalMenu.Instance().SetSubBtnFilterAll(
			false,
			new Color(0f, 0f, 0f, 0.5f), 
			true);

		GlobalMenu.AppGlobalMenu.Instance().HideAll();
		GlobalMenu.AppGlobalMenu.ReleaseBackButtonEventAll();
		GlobalMenu.AppGlobalMenu.Instance().SetActivePlInfoVirtualMoneyBtnEvent(true);
	}
	
	/// <summary>
	/// Requires menu status Invalid and a root menu object, and data must be an sSettingInfo or the
	/// unboxing cast throws. A root menu setup failure raises ApplicationException.
	/// </summary>
	public override void InitFirst(System.Object data)
	{
		if (GetMenuStatusID() != AppMonoBehaviourBaseMenuBaseExtend.eMenuStatusID.Invalid) {
			return;
		}

		if (m_rootMenuObj == null) {
			return;
		}

		DeleteButtonEventGroup();

		m_settingInfo.Set((sSettingInfo)data);

		// Cleared before the root menu is set up, since the root menu reports its standby back
		// into this mask.
		m_isFirstInit = 0;
		SetRno((int)eStatusID.WaitStandby);

		if (!InitFirstRootMenu()) {
			throw new System.ApplicationException();
		}

		if (!InitFirstMenuStaticResourcesLoad()) {
			throw new System.ApplicationException();
		}

		GlobalMenu.AppGlobalMenu.Instance().RegistBackButtonEvent(OnSelBackButton);
		AppMenuMyPageControlComponent.RequestTutorialQuestStoryUpdate();
	}

	private bool InitFirstRootMenu()
	{
		m_rootMenuCom = m_rootMenuObj.GetComponent<AppMenuTitleRootComponent>();
		if (m_rootMenuCom == null) {
			throw new System.ApplicationException();
		}

		AppMenuTitleRootComponent.sSettingInfo setting_info = new AppMenuTitleRootComponent.sSettingInfo();

		SetRootComSettingInfoCallback(ref setting_info);

		setting_info.cam = m_cam;
		setting_info.isAutoLogin = m_settingInfo.isAutoLogin;

		// Assigned before original is copied below; the copy made in SetRootComSettingInfoCallback
		// was taken while onChangeRoom was still unset, and sInfo is a struct, so that copy does
		// not see this change.
		m_rootSetInfo.onChangeRoom = OnChangeRoom;

		setting_info.callback.original = m_rootSetInfo;
		m_rootMenuCom.InitFirst(setting_info);

		return true;
	}

	private bool InitFirstMenuStaticResourcesLoad()
	{
		// Reuses an existing loader and starts loading again.
		if (m_menuStaticLoad == null) {
			m_menuStaticLoad = new AppMenuStaticResourcesLoad();
		}
		m_menuStaticLoad.Load();

		return true;
	}

	/// <summary>
	/// Optionally replaces the outer callbacks, moves to WaitInitialized and initializes the root
	/// menu. Completion arrives in OnInitializedMenu.
	/// </summary>
	public override void Initialize(System.Object data = null, AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo callback = null)
	{
		if (callback != null) {
			m_settingInfo.callback.Set(callback);
		}
		
		SetRno((int)eStatusID.WaitInitialized);

		AppApplicationManager.ResetBackKeyCallback();

		if (!InitializeRootMenu()) {
			throw new System.ApplicationException();
		}

	}
	
	/// <summary>
	/// Returns false, which makes Initialize throw, if InitFirst never found the root component.
	/// </summary>
	private bool InitializeRootMenu()
	{
		if (m_rootMenuCom == null) {
			return false;
		}
		
		AppMenuTitleRootComponent.sSettingInfo setting_info = new AppMenuTitleRootComponent.sSettingInfo();
		SetRootComSettingInfoCallback(ref setting_info);
		
		setting_info.cam = m_cam;
		
		m_rootMenuCom.Initialize(null, setting_info.callback);
		
		return true;
	}

	private void DeleteButtonEventGroup()
	{
		AppButtonEventManager.Instance().DeleteGroup((int)AppBtnEventGpPri.ePri.Title);
	}
	
	public void SetDefault()
	{
		if (m_rootMenuPanelObj != null) {
			m_rootMenuPanelObj.SetActive(false);
		}
	}
	
	/// <summary>
	/// Routes the root menu's standby, initialized and selection-end events to this component.
	/// </summary>
	private void SetRootComSettingInfoCallback(ref AppMenuTitleRootComponent.sSettingInfo setting)
	{
		if (setting.callback == null) {
			setting.callback = new AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo();
		}
		
		setting.callback.onStandby = OnStandbyMenu;
		setting.callback.onInitialized = OnInitializedMenu;
		setting.callback.onSelEnd = OnSelEndMenu;
		setting.callback.original = m_rootSetInfo;
	}
	
	/// <summary>
	/// Release runs first, and for Battle the tips, indicator and board loading are shown after it,
	/// so they are still visible during the scene change. onSelEnd is called last.
	/// </summary>
	private void MenuEndWork()
	{
		Release();

		if (m_transRoomId == AppApplicationManager.eRoom.Battle) {
			AppMessageBox.ShowPurposeTips(true);
			AppAssetBundleManager.GetInstance().ShowIndicator();
			GlobalMenu.AppGlobalMenu.Instance().ShowLoading(GlobalMenu.eFilterType.Board, AppGlobalMenuLoadingComponent.eAnimID.Loading);
		}

		// ルーム先更新.
		AppRoomManager.ChangeScene(m_transRoomId);

		if (m_settingInfo.callback.onSelEnd != null) {
			m_settingInfo.callback.onSelEnd(this);
		}
	}

	private void RequestTransBattleMode()
	{
	}

	private void CreatePvpGlobalMenu()
	{
		GlobalMenu.AppGlobalMenu.Instance().InitMainButton();
	}

	#region CallBack 
	/// <summary>
	/// Counts consecutive set bits from bit 0 and reaches Standby only when all MaxMenu bits are
	/// set. For example, with MaxMenu 1, mask 1 gives num 1, which matches.
	/// </summary>
	private void OnStandbyMenu(System.Object obj)
	{
		if (m_rootMenuCom.Equals(obj)) {
			m_isFirstInit |= (1 << (int)eMenuID.RootMenu);
		}
		
		int num = 0;
		for (int i = 0; i < (int)eMenuID.MaxMenu; ++i) {
			if ((m_isFirstInit & (1 << i)) == 0) {
				break;
			}
			
			++num;
		}
		
		if (num != (int)eMenuID.MaxMenu) {
			return;
		}
		
		SetRno((int)eStatusID.Standby);
		
		if (m_settingInfo.callback.onStandby != null) {
			m_settingInfo.callback.onStandby(this);
		}
	}

	private void OnEndStandby(System.Object obj)
	{
		Initialize(null, null);
	}

	/// <summary>
	/// Acts only in WaitInitialized; moving to ActionRoot makes any repeated call do nothing.
	/// </summary>
	private void OnInitializedMenu(System.Object obj = null)
	{
		switch ((eStatusID)m_rno0) {
			case eStatusID.WaitInitialized:
				SetRno((int)eStatusID.ActionRoot);
				SetMenuStatusID(AppMonoBehaviourBaseMenuBaseExtend.eMenuStatusID.Active);
				m_isInitialized = true;
				
				if (m_settingInfo.callback.onInitialized != null) {
					m_settingInfo.callback.onInitialized(this);
				}
				
				break;
		}
	}

	/// <summary>
	/// Back presses are forwarded only while the root menu is active.
	/// </summary>
	private void OnSelBackButton()
	{
		if (m_rootMenuCom == null) {
			return;
		}

		if (m_rno0 != (int)eStatusID.ActionRoot) {
			return;
		}

		m_rootMenuCom.OnBackMenu();
	}

	/// <summary>
	/// obj must be a boxed int room id. In ActionRoot, the screen ends at once if loading is done;
	/// otherwise it shows the loading screen and leaves Update to finish. In other states it only
	/// records the room and builds the main buttons.
	/// </summary>
	private void OnSelEndMenu(System.Object obj)
	{
		m_transRoomId = (AppApplicationManager.eRoom)(int)obj;
		CreatePvpGlobalMenu();
		
		switch ((eStatusID)m_rno0) {  
			case eStatusID.ActionRoot:
				if (m_menuStaticLoad.IsLoadEnd() 
				    && !AppBGComponent.IsNowAssetsRequest()) {
					MenuEndWork();
				}
				else {
					GlobalMenu.AppGlobalMenu.Instance().ShowLoading(GlobalMenu.eFilterType.Alpha, AppGlobalMenuLoadingComponent.eAnimID.Loading);
					SetRno((int)eStatusID.WaitMenuResLoad);
				}

				break;
		}
	}

	/// <summary>
	/// obj must be a boxed int. Unlike MenuEndWork, this path changes room without waiting for
	/// resource loading.
	/// </summary>
	private void OnChangeRoom(System.Object obj)
	{
		Release();
		
		aeRoomManager.GetInstance().ChangeRoom((int)obj);
		
		if (m_settingInfo.callback.onSelEnd != null) {
			m_settingInfo.callback.onSelEnd(this);
		}
	}
	#endregion
}
