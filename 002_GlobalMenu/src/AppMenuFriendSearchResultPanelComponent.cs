/*
 * Shows one searched user in a friend list and lets the player send that user a friend request.
 * InitFirst registers the global back button, recreates button group 165 with tap and long-press
 * handlers and queues InitFirst to the list root. Initialize puts the unit into a one-item list,
 * queues it to the list root and sets Action. Tapping an item opens a Yes/No confirm, and Yes
 * sends a publish request; the error code E0325 is followed by a commit request, and other codes
 * open their own windows. A long press queues a detail view to AppMenuFriendComponent, and most
 * exits pass through BackMenu or the menu callback.
 */
using GlobalMenu;
using System;
using System.Collections.Generic;
using UnityEngine;

public class AppMenuFriendSearchResultPanelComponent : AppMonoBehaviourBaseMenuExtend
{
	public enum eButtonID
	{
		Item
	}

	public enum eRequestID
	{
		InitFirst,
		Initialize,
		BackMenu
	}

	public enum eStatusID
	{
		Invalid,
		Standby,
		Action,
		WaitRequest,
		MenuEnd
	}

	/// <summary>
	/// Yes is 0 and No is 1, the same values OnApprovalFriend tests.
	/// </summary>
	public enum eWindowButtonType
	{
		Yes,
		No
	}

	public struct sSettingInfo
	{
		public Camera camera;

		public GameObject rootObj;

		public AppMonoBehaviourBaseMenuBaseExtend.OnStandby standbyPrg;

		public AppMonoBehaviourBaseMenuBaseExtend.OnInitialized initializePrg;

		public AppMonoBehaviourBaseMenuBaseExtend.OnSelectBackEnd backEndPrg;

		public AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd endPrg;

		public void Set(AppMenuFriendSearchResultPanelComponent.sSettingInfo info)
		{
			this.camera = info.camera;
			this.rootObj = info.rootObj;
			this.standbyPrg = info.standbyPrg;
			this.initializePrg = info.initializePrg;
			this.backEndPrg = info.backEndPrg;
			this.endPrg = info.endPrg;
		}
	}

	/// <summary>
	/// unit is the searched user shown in the list; callback is how this panel hands control back
	/// when the player declines or goes back.
	/// </summary>
	public struct sMenuInfo
	{
		public AppMenuFriendSearchComponent.NextSeqCallback callback;

		public AppUserData unit;

		public void Set(AppMenuFriendSearchResultPanelComponent.sMenuInfo info)
		{
			this.callback = info.callback;
			this.unit = info.unit;
		}
	}

	public const string REQUEST_NAME = "AppMenuFriendSearchResultPanelComponent";

	[SerializeField]
	private GameObject BACK_BTN_OBJ;

	[SerializeField]
	private AppMenuFriendListRootComponent FRIEND_LIST_ROOT_COM;

	private AppMenuFriendSearchResultPanelComponent.sSettingInfo m_setting_info;

	private AppMenuFriendSearchResultPanelComponent.sMenuInfo m_menu_info;

	private GameObject m_approval_window_obj;

	/// <summary>
	/// Holds at most the one unit added by Initialize. Its first entry is the target of both the
	/// publish and the commit request, and the list instance itself is placed in the sListInfo sent
	/// to the list root.
	/// </summary>
	private List<AppUserData> m_friend_list = new List<AppUserData>();

	/// <summary>
	/// Set only by RequestCom451; RequestCom452 does not store its handle, so BackTitleCom always
	/// reads the publish request's info.
	/// </summary>
	private int m_http_handle = -1;

	private void Start()
	{
	}

	private void Update()
	{
		this.UpdateRequest();
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
	}

	public void Release()
	{
		// Undoes InitFirst: it unregisters the back handler, deletes button group 165, releases
		// the list root and empties the friend list.
		AppGlobalMenu.ReleaseBackButtonEvent(new AppGlobalMenu.OnSelBackButton(this.OnSelBackButton));
		if (this.m_approval_window_obj != null)
		{
			AppShareCacheObject.Instance().DeleteObject(this.m_approval_window_obj);
			this.m_approval_window_obj = null;
		}
		this.DeleteButtonEvent();
		if (this.FRIEND_LIST_ROOT_COM != null)
		{
			this.FRIEND_LIST_ROOT_COM.Release();
		}
		this.m_friend_list.Clear();
	}

	private void UpdateRequest()
	{
		AppRequestInfoFactory.stRequestInfo stRequestInfo = default(AppRequestInfoFactory.stRequestInfo);
		// Drains all queued requests in one frame; a BackMenu request is consumed without effect.
		while (AppRequestInfo.Instance().Get(AppMenuFriendSearchResultPanelComponent.REQUEST_NAME, ref stRequestInfo))
		{
			AppMenuFriendSearchResultPanelComponent.eRequestID req_id = (AppMenuFriendSearchResultPanelComponent.eRequestID)stRequestInfo.detail.req_id;
			switch (req_id)
			{
			case AppMenuFriendSearchResultPanelComponent.eRequestID.InitFirst:
				this.InitFirst(stRequestInfo.detail.data);
				break;
			case AppMenuFriendSearchResultPanelComponent.eRequestID.Initialize:
				this.Initialize(stRequestInfo.detail.data, null);
				break;
			case AppMenuFriendSearchResultPanelComponent.eRequestID.BackMenu:
				break;
			}
		}
	}

	public override void InitFirst(object data = null)
	{
		// data must be a boxed sSettingInfo or the unbox throws.
		this.m_setting_info.Set((AppMenuFriendSearchResultPanelComponent.sSettingInfo)data);
		// The back handler is registered before the checks. Unlike the search panel, a failed step
		// throws ApplicationException instead of returning quietly.
		AppGlobalMenu.Instance().RegistBackButtonEvent(new AppGlobalMenu.OnSelBackButton(this.OnSelBackButton));
		if (!this.InitFirstButtonEvent())
		{
			throw new ApplicationException();
		}
		if (!this.InitFirstFriendListRoot())
		{
			throw new ApplicationException();
		}
		base.SetRno((int)eStatusID.Standby, 0, 0);
		this.SetMenuStatusID(AppMonoBehaviourBaseMenuBaseExtend.eMenuStatusID.Standby);
	}

	private bool InitFirstButtonEvent()
	{
		// Any existing group 165 is deleted so the handlers bind to this instance. The same number
		// is passed to the list root as btnGpPri in Initialize.
		int num = 165;
		if (AppButtonEventManager.Instance().IsRegistGroupPri(num))
		{
			AppButtonEventManager.Instance().DeleteGroup(num);
		}
		AppButtonEventManager.Instance().CreateGroup(num, new AppButtonEvent.OnSelect(this.OnSelButton), new AppButtonEvent.OnLongPress(this.OnLongPressButton), 0.6f);
		return true;
	}

	private void DeleteButtonEvent()
	{
		int num = 165;
		AppButtonEventManager.Instance().DeleteGroup(num);
	}

	private bool InitFirstWindow()
	{
		return true;
	}

	private bool InitFirstFriendListRoot()
	{
		if (this.FRIEND_LIST_ROOT_COM == null)
		{
			return false;
		}
		// Settings for the list root: panel depth 1, the item prefab path and four callbacks that
		// are empty in this class. The root applies them when it handles the queued InitFirst.
		AppMenuFriendListRootComponent.sSettingInfo value = default(AppMenuFriendListRootComponent.sSettingInfo);
		value.panelDepth = 1;
		value.iconPath = "Prefabs/Menu/Friend/FriendListItem";
		value.standbyPrg = new AppMonoBehaviourBaseMenuBaseExtend.OnStandby(this.OnStandbyMenu);
		value.initializedPrg = new AppMonoBehaviourBaseMenuBaseExtend.OnInitialized(this.OnInitializeMenu);
		value.backEndPrg = new AppMonoBehaviourBaseMenuBaseExtend.OnSelectBackEnd(this.OnSelBackEndMenu);
		value.endPrg = new AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd(this.OnSelEndMenu);
		AppRequestInfo.Instance().Add(AppMenuFriendSearchResultPanelComponent.REQUEST_NAME, this.FRIEND_LIST_ROOT_COM.REQUEST_NAME, (int)AppMenuFriendListRootComponent.eRequestID.InitFirst, value);
		return true;
	}

	public override void Initialize(object data = null, AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo callback = null)
	{
		// The list is rebuilt to hold exactly this unit, so a second Initialize replaces the
		// earlier user rather than adding a new one.
		this.m_menu_info.Set((AppMenuFriendSearchResultPanelComponent.sMenuInfo)data);
		this.m_friend_list.Clear();
		this.m_friend_list.Add(this.m_menu_info.unit);
		AppMenuFriendListRootComponent.sListInfo value = default(AppMenuFriendListRootComponent.sListInfo);
		value.unitList = this.m_friend_list;
		value.itemType = 0;
		value.btnGpPri = 165;
		AppRequestInfo.Instance().Add(AppMenuFriendSearchResultPanelComponent.REQUEST_NAME, this.FRIEND_LIST_ROOT_COM.REQUEST_NAME, (int)AppMenuFriendListRootComponent.eRequestID.Initialize, value);
		// initializePrg receives this panel, after the list root's Initialize has been queued.
		if (this.m_setting_info.initializePrg != null)
		{
			this.m_setting_info.initializePrg(this);
		}
		base.SetRno((int)eStatusID.Action, 0, 0);
		this.SetMenuStatusID(AppMonoBehaviourBaseMenuBaseExtend.eMenuStatusID.Active);
	}

	/// <summary>
	/// Notifies backEndPrg, clears the list root's items and drops to Standby.
	/// </summary>
	private void BackMenu()
	{
		if (this.m_setting_info.backEndPrg != null)
		{
			this.m_setting_info.backEndPrg(null);
		}
		this.FRIEND_LIST_ROOT_COM.ResetFriendList();
		base.SetRno((int)eStatusID.Standby, 0, 0);
	}

	/// <summary>
	/// With an empty list it returns without sending anything and without changing status.
	/// </summary>
	private void RequestCom451()
	{
		if (this.m_friend_list != null)
		{
			if (this.m_friend_list.Count <= 0)
			{
				return;
			}
			AppPublishFriendFormRequest appPublishFriendFormRequest = new AppPublishFriendFormRequest();
			appPublishFriendFormRequest.SetApplyUserId(this.m_friend_list[0].GetUserId());
			this.m_http_handle = AppMenuReqHttpSequencer.Instance().Request(appPublishFriendFormRequest, AppHttpSequencer.eSequenceType.Default, new AppMenuNetRequestBase.OnRequestEnd(this.OnCompleteRequestCom451), true);
			AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFilterType.Alpha, GlobalMenu.eFrontFilterFlgID.Http, null);
			base.SetRno((int)eStatusID.WaitRequest, 0, 0);
		}
	}

	/// <summary>
	/// The error handler hides the Http filter itself, except on E0325, where the commit request
	/// keeps it up. Action is set after the handler runs, so on E0325 it replaces the WaitRequest
	/// that RequestCom452 set. On success the panel leaves through BackMenu and then hides the
	/// filter.
	/// </summary>
	private void OnCompleteRequestCom451()
	{
		if (AppMenuReqHttpSequencer.Instance().IsError(this.m_http_handle))
		{
			AppMenuReqHttpSequencer.sReqInfo sReqInfo = default(AppMenuReqHttpSequencer.sReqInfo);
			AppMenuReqHttpSequencer.Instance().GetRequestInfo(this.m_http_handle, out sReqInfo);
			this.OpenRequestErrorWindowCom451(sReqInfo);
			base.SetRno((int)eStatusID.Action, 0, 0);
		}
		else
		{
			this.BackMenu();
			base.SetRno((int)eStatusID.Standby, 0, 0);
			AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);
		}
	}

	/// <summary>
	/// The Back button runs the menu callback. Any other button is treated as a list item if it has
	/// an AppMenuFriendListItem parent, and it opens the confirm window.
	/// </summary>
	private void OnSelButton(GameObject button)
	{
		if (this.BACK_BTN_OBJ.Equals(button))
		{
			if (this.m_menu_info.callback != null)
			{
				this.m_menu_info.callback(null);
			}
			return;
		}
		AppMenuFriendListItem parentComponent = aeGameObject.GetParentComponent<AppMenuFriendListItem>(button);
		if (parentComponent != null)
		{
			this.OpenApproveWindow();
		}
	}

	/// <summary>
	/// Builds detail info from the pressed item in FriendSearch mode and queues
	/// TransCharacterDetail to AppMenuFriendComponent. It then sets Standby, so the global back
	/// button is ignored until something calls SetAction.
	/// </summary>
	private void OnLongPressButton(GameObject button)
	{
		AppMenuFriendListItem parentComponent = aeGameObject.GetParentComponent<AppMenuFriendListItem>(button);
		if (parentComponent != null)
		{
			AppMenuFriendComponent.sTransDetailInfo value = default(AppMenuFriendComponent.sTransDetailInfo);
			value.unit.playerData = parentComponent.GetFriendInfo();
			value.unit.unitData = parentComponent.GetUnitInfo();
			value.detailMode = AppMenuFriendComponent.eDetailMode.FriendSearch;
			AppRequestInfo.Instance().Add(AppMenuFriendSearchResultPanelComponent.REQUEST_NAME, "AppMenuFriendComponent", (int)AppMenuFriendComponent.eRequestID.TransCharacterDetail, value);
			base.SetRno((int)eStatusID.Standby, 0, 0);
		}
	}

	public void SetAction()
	{
		base.SetRno((int)eStatusID.Action, 0, 0);
	}

	/// <summary>
	/// 0 sends the publish request and 1 runs the menu callback; any other index does nothing.
	/// </summary>
	private void OnApprovalFriend(int index)
	{
		if (index == 0)
		{
			this.RequestCom451();
		}
		else if (index == 1 && this.m_menu_info.callback != null)
		{
			this.m_menu_info.callback(null);
		}
	}

	private void OnStandbyMenu(object obj)
	{
	}

	private void OnInitializeMenu(object obj)
	{
	}

	private void OnSelBackEndMenu(object obj)
	{
	}

	private void OnSelEndMenu(object obj)
	{
	}

	/// <summary>
	/// Each listed code opens its matching AppWindowFriendRequestError window with ErrOkBtn as the
	/// OK action and hides the filter. E0325 instead goes straight to the commit request. Unlisted
	/// codes go through BackTitleCom.
	/// </summary>
	private void OpenRequestErrorWindowCom451(AppMenuReqHttpSequencer.sReqInfo reqInfo)
	{
		string errCode = reqInfo.httpInfo.httpSeq.GetErrCode();
		AppMessageBox.stButton.ButtonCallback okCallback = new AppMessageBox.stButton.ButtonCallback(this.ErrOkBtn);
		if (errCode == aeHttpResult.eCode.E0310.ToString())
		{
			AppWindowFriendRequestError.OpenRequestErrorWndE0310(errCode, okCallback);
			AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);
		}
		else if (errCode == aeHttpResult.eCode.E0314.ToString())
		{
			AppWindowFriendRequestError.OpenRequestErrorWndE0314(errCode, okCallback);
			AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);
		}
		else if (errCode == aeHttpResult.eCode.E0315.ToString())
		{
			AppWindowFriendRequestError.OpenRequestErrorWndE0315(errCode, okCallback);
			AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);
		}
		else if (errCode == aeHttpResult.eCode.E0317.ToString())
		{
			AppWindowFriendRequestError.OpenRequestErrorWndE0317(errCode, okCallback);
			AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);
		}
		else if (errCode == aeHttpResult.eCode.E0319.ToString())
		{
			AppWindowFriendRequestError.OpenRequestErrorWndE0319(errCode, okCallback);
			AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);
		}
		else if (errCode == aeHttpResult.eCode.E0325.ToString())
		{
			this.RequestCom452();
		}
		else if (errCode == aeHttpResult.eCode.E0326.ToString())
		{
			AppWindowFriendRequestError.OpenRequestErrorWndE0326(errCode, okCallback);
			AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);
		}
		else if (errCode == aeHttpResult.eCode.E0327.ToString())
		{
			AppWindowFriendRequestError.OpenRequestErrorWndE0327(errCode, okCallback);
			AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);
		}
		else
		{
			this.BackTitleCom(this.m_http_handle);
			AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);
		}
	}

	/// <summary>
	/// Message 1014 with Yes wired to FuncYes, which sends the publish request, and No wired to
	/// FuncNo, which runs the menu callback.
	/// </summary>
	private void OpenApproveWindow()
	{
		string message = AppLocalize.GetInstance().GetMsg(1014);
		AppMessageBox.ShowConfirm(string.Empty, message, new AppMessageBox.stButton(new AppMessageBox.stButton.ButtonCallback(this.FuncYes), AppMessageBox.stButton.eType.Yes, false), new AppMessageBox.stButton(new AppMessageBox.stButton.ButtonCallback(this.FuncNo), AppMessageBox.stButton.eType.No, false), new AppMessageBox.stBoxState("ScaleStart", true));
	}

	private void FuncYes()
	{
		this.RequestCom451();
	}

	private void FuncNo()
	{
		if (this.m_menu_info.callback != null)
		{
			this.m_menu_info.callback(null);
		}
	}

	/// <summary>
	/// Acts only in Action, so a back press while waiting for a request or in Standby is ignored.
	/// Unlike BackMenu, it runs the menu callback rather than backEndPrg.
	/// </summary>
	private void OnSelBackButton()
	{
		if (this.m_rno0 != (int)eStatusID.Action)
		{
			return;
		}
		if (this.m_menu_info.callback != null)
		{
			this.m_menu_info.callback(null);
		}
		this.FRIEND_LIST_ROOT_COM.ResetFriendList();
		base.SetRno((int)eStatusID.Standby, 0, 0);
	}

	/// <summary>
	/// Fetches the request info again by handle. With no httpSeq it shows nothing.
	/// INNER_RES_TO_TITLE changes to room 24, and any other code opens the common popup.
	/// </summary>
	private void BackTitleCom(int handle)
	{
		AppMenuReqHttpSequencer.sReqInfo sReqInfo = default(AppMenuReqHttpSequencer.sReqInfo);
		AppMenuReqHttpSequencer.Instance().GetRequestInfo(handle, out sReqInfo);
		if (sReqInfo.httpInfo.httpSeq == null)
		{
			return;
		}
		if (sReqInfo.httpInfo.httpSeq.GetErrCode() == aeHttpResult.eCode.INNER_RES_TO_TITLE.ToString())
		{
			aeRoomManager.GetInstance().ChangeRoom(24);
		}
		else
		{
			this.CommonErrorPopUp(sReqInfo);
		}
	}

	private void CommonErrorPopUp(AppMenuReqHttpSequencer.sReqInfo data)
	{
		string message = string.Format(AppLocalize.GetInstance().GetMsg(1900), data.httpInfo.httpSeq.GetErrCode());
		AppMessageBox.ShowOK(string.Empty, message, new AppMessageBox.stButton(new AppMessageBox.stButton.ButtonCallback(this.CommonErrorPopUpSelOK), AppMessageBox.stButton.eType.OK, false), new AppMessageBox.stBoxState("ScaleStart", true));
	}

	/// <summary>
	/// Pressing OK on the common popup leaves through BackMenu, whereas the search panel's OK does
	/// nothing.
	/// </summary>
	private void CommonErrorPopUpSelOK()
	{
		this.ErrOkBtn();
	}

	/// <summary>
	/// Commit request for the same first list entry. Its completion leaves through BackMenu
	/// whatever the outcome, because no handle is kept to check it.
	/// </summary>
	private void RequestCom452()
	{
		AppCommitFriendFormRequest appCommitFriendFormRequest = new AppCommitFriendFormRequest();
		appCommitFriendFormRequest.SetApproveUserId(this.m_friend_list[0].GetUserId());
		AppMenuReqHttpSequencer.Instance().Request(appCommitFriendFormRequest, AppHttpSequencer.eSequenceType.Default, new AppMenuNetRequestBase.OnRequestEnd(this.OnCompleteReqestCom452), true);
		AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFilterType.Alpha, GlobalMenu.eFrontFilterFlgID.Http, null);
		base.SetRno((int)eStatusID.WaitRequest, 0, 0);
	}

	private void OnCompleteReqestCom452()
	{
		this.BackMenu();
		AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);
		base.SetRno((int)eStatusID.Standby, 0, 0);
	}

	/// <summary>
	/// BackMenu already sets Standby; this repeats it after an error window is closed.
	/// </summary>
	private void ErrOkBtn()
	{
		this.BackMenu();
		base.SetRno((int)eStatusID.Standby, 0, 0);
	}

	private void SetDefault()
	{
		base.SetRno((int)eStatusID.Action, 0, 0);
	}
}
