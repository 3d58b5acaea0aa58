/*
 * Builds the Etc list menu: up to twelve entries, some hidden by feature flags, each opening a
 * sub-menu, a web view, the external browser or a room change. InitFirst creates the EtcList
 * button group and registers every BUTTON slot. Initialize picks the visible entries and sizes the
 * window. Clicks reach OnListEvent, which dispatches on the entry index stored in the button, not
 * on the slot. The Achievement entry can first play a one-time tutorial, and closing its web view
 * normally sends a user diff-data request whose errors end in room 24.
 */
using System;
using UnityEngine;

public partial class AppMenuEtcListComponent : AppMonoBehaviourBaseMenuBaseExtend
{
	public const string REQUEST_NAME = "AppMenuEtcListComponent";

	[SerializeField]
	private AppMenuEtcListBtnItem[] BUTTON;

	[SerializeField]
	private GameObject ROOT_OBJ;

	[SerializeField]
	private GameObject LIST_OBJ;

	[SerializeField]
	private aeNGUISpriteExtend WINDOW;

	/// <summary>
	/// Localized label ids, indexed by eButtonID value. The array's length sets how many entries
	/// RemoveButtonFromSpriteNameList considers, so it has to stay in step with eButtonID.
	/// </summary>
	private int[] m_localize_id = new int[]
	{
		6029,
		6030,
		6031,
		6032,
		6033,
		6034,
		6035,
		6036,
		6037,
		6038,
		6039,
		6040
	};

	public override void InitFirst(object data = null)
	{
		// The group has to exist before buttons are registered into it. Slot i gets priority i
		// inside the group.
		this.InitializeButtonEventGroup();
		for (int i = 0; i < this.BUTTON.Length; i++)
		{
			AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.EtcList, 0 + i, this.BUTTON[i].gameObject);
		}
	}

	public override void Initialize(object data = null, AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo callback = null)
	{
		this.InitButtonAndWindow();
		GlobalMenu.AppGlobalMenu.Instance().ShowHelp(AppLocalize.GetInstance().GetMsg(2000));
		GlobalMenu.AppGlobalMenu.Instance().ShowPhoneInfo();
	}

	public void InitButtonAndWindow()
	{
		// Holds the eButtonID values of the entries to show, in enum order.
		int[] array = this.RemoveButtonFromSpriteNameList();
		for (int i = 0; i < this.BUTTON.Length; i++)
		{
			// Slots past the visible count are deactivated. If only FriendInvite is off, array is
			// {0, 1, 3, ..., 11}. Slot 2 then shows RewardCode with btnIndex 3, and slot 11 is
			// hidden.
			if (i < array.Length)
			{
				AppMenuEtcListBtnItem.sSettingInfo data = default(AppMenuEtcListBtnItem.sSettingInfo);
				data.btnIndex = 0 + array[i];
				data.strList = AppLocalize.GetInstance().GetMsg(this.m_localize_id[array[i]]);
				this.BUTTON[i].InitItem(data);
				aeGameObject.SetActive(this.BUTTON[i].gameObject, true);
			}
			else
			{
				aeGameObject.SetActive(this.BUTTON[i].gameObject, false);
			}
		}
		// The height grows by 200 for every started pair of entries, plus one extra step. 9
		// entries give 200 * (5 + 1) = 1200, and 11 or 12 entries give 200 * (6 + 1) = 1400.
		this.WINDOW.height = 200 * (Mathf.CeilToInt((float)array.Length / 2f) + 1);
	}

	private void Update()
	{
		// The date-line check runs every frame, but only while this object itself is active.
		if (base.gameObject.activeSelf)
		{
			AppMenuCheckDateLine.Check(false);
		}
	}

	public override void OnDestroy()
	{
		// Pairs with InitializeButtonEventGroup, whose group holds a callback into this component.
		this.DeleteButtonEventGroup();
	}

	public override void OnBackMenu()
	{
		GlobalMenu.AppGlobalMenu.Instance().ChangeRoom(2);
	}

	public void InitializeButtonEventGroup()
	{
		int num = (int)AppBtnEventGpPri.ePri.EtcList;
		// An existing group at this priority is dropped first. Repeated initialization therefore
		// starts from a fresh group that holds only this component's callback.
		if (AppButtonEventManager.Instance().IsRegistGroupPri(num))
		{
			AppButtonEventManager.Instance().DeleteGroup(num);
		}
		AppButtonEventManager.Instance().CreateGroup(num, new AppButtonEvent.OnSelect(this.OnListEvent), null, 0.6f);
	}

	public void DeleteButtonEventGroup()
	{
		int pri = (int)AppBtnEventGpPri.ePri.EtcList;
		AppButtonEventManager.Instance().DeleteGroup(pri);
	}

	private void OnListEvent(GameObject obj)
	{
		// Selections on objects that have no AppMenuEtcListBtnItem are ignored.
		AppMenuEtcListBtnItem component = obj.GetComponent<AppMenuEtcListBtnItem>();
		if (component == null)
		{
			return;
		}
		// The switch uses the index stored by InitItem, so hidden entries never change which
		// action a slot triggers.
		switch ((AppMenuEtcListComponent.eButtonID)component.GetIndex())
		{
		case AppMenuEtcListComponent.eButtonID.Option:
			AppMenuEtcComponent.RequestChangeMenu(AppMenuEtcComponent.eMenuID.Option, false, "AppMenuEtcComponent", null);
			break;
		case AppMenuEtcListComponent.eButtonID.Profile:
			AppMenuEtcComponent.RequestChangeMenu(AppMenuEtcComponent.eMenuID.Profile, false, "AppMenuEtcComponent", null);
			break;
		case AppMenuEtcListComponent.eButtonID.FriendInvite:
			this.AwakeBrowserForFriendInvite();
			break;
		case AppMenuEtcListComponent.eButtonID.RewardCode:
			this.AwakeBrowserForRewardCode();
			break;
		case AppMenuEtcListComponent.eButtonID.PictureBook:
			AppMenuEtcComponent.RequestChangeMenu(AppMenuEtcComponent.eMenuID.PictureBookList, false, "AppMenuEtcComponent", null);
			break;
		case AppMenuEtcListComponent.eButtonID.Help:
			this.InitWebView(string.Empty, AppMenuEtcListComponent.eWebViewType.Help);
			break;
		case AppMenuEtcListComponent.eButtonID.UserPolicy:
			AppMenuEtcComponent.RequestChangeMenu(AppMenuEtcComponent.eMenuID.UserPolicy, false, "AppMenuEtcComponent", null);
			break;
		case AppMenuEtcListComponent.eButtonID.ChangeModel:
			AppMenuEtcComponent.RequestChangeMenu(AppMenuEtcComponent.eMenuID.ChangeModelTop, false, "AppMenuEtcComponent", null);
			break;
		case AppMenuEtcListComponent.eButtonID.Achievement:
			// The tutorial is offered until OnTutorialEnd marks it done. After that, the web view
			// opens directly.
			if (AppModuleTutorialHelper.IsEnd("tutorial.ftt.achievement"))
			{
				this.ShowAchievementWebView();
			}
			else
			{
				this.LoadTutorialAsset();
			}
			break;
		case AppMenuEtcListComponent.eButtonID.ContactUs:
			AppMenuEtcComponent.RequestChangeMenu(AppMenuEtcComponent.eMenuID.ContactUs, false, "AppMenuEtcComponent", null);
			break;
		case AppMenuEtcListComponent.eButtonID.OfficialSite:
			this.AwakeBrowserForOfficialSite();
			break;
		case AppMenuEtcListComponent.eButtonID.BackTitle:
			// This is the same room change used after fatal request errors further down.
			aeRoomManager.GetInstance().ChangeRoom(24);
			break;
		}
	}

	private void InitWebView(string url, AppMenuEtcListComponent.eWebViewType type)
	{
		// Only the None type uses the url argument. The other types build their address from fixed
		// helper paths, which is why Help passes an empty string.
		AppMenuWebViewWindowComponent.stSettingInfo data = default(AppMenuWebViewWindowComponent.stSettingInfo);
		switch (type)
		{
		case AppMenuEtcListComponent.eWebViewType.None:
			data.end_prg = new AppMenuWebViewWindowComponent.OnEnd(this.OnEndWebView);
			data.cancel_prg = new AppMenuWebViewWindowComponent.OnCancel(this.OnEndWebView);
			data.url = AppModuleConstHelper.GetWebViewDomain() + url;
			break;
		case AppMenuEtcListComponent.eWebViewType.Achievement:
			// Closing the achievement page normally triggers RequestDiffData. Cancelling it runs
			// the empty OnEndWebView.
			data.end_prg = new AppMenuWebViewWindowComponent.OnEnd(this.RequestDiffData);
			data.cancel_prg = new AppMenuWebViewWindowComponent.OnCancel(this.OnEndWebView);
			data.url = AppModuleConstHelper.GetWebViewDomain() + AppModuleConstHelper.GetAchievementURL();
			break;
		case AppMenuEtcListComponent.eWebViewType.FriendInvte:
			data.end_prg = new AppMenuWebViewWindowComponent.OnEnd(this.OnEndWebView);
			data.cancel_prg = new AppMenuWebViewWindowComponent.OnCancel(this.OnEndWebView);
			data.url = AppModuleConstHelper.GetWebViewDomain() + AppModuleConstHelper.GetFriendInviteURL();
			break;
		case AppMenuEtcListComponent.eWebViewType.Help:
			data.end_prg = new AppMenuWebViewWindowComponent.OnEnd(this.OnEndWebView);
			data.cancel_prg = new AppMenuWebViewWindowComponent.OnCancel(this.OnEndWebView);
			data.url = AppModuleConstHelper.GetWebViewDomain() + AppModuleConstHelper.GetHelpTopURL();
			break;
		}
		AppMenuWebViewWindowComponent.GetInstance().Show(data);
	}

	private void OnEndWebView()
	{
	}

	public void LoadTutorialAsset()
	{
		// The Tutorial filter stays up until the load fails or the tutorial ends, and both paths
		// hide it.
		GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFrontFilterFlgID.Tutorial);
		AppAssetBundleManager.RequestTutorial<GameObject>(9, new aeAssetBundleManager.CallBackDownload<GameObject>(this.OnLoadTutorialAssetEnd<GameObject>), false);
	}

	private void OnLoadTutorialAssetEnd<T>(T data, long handle_id, aeAssetBundleManager.eDownLoadState state, string error)
	{
		// Any state other than DONE, or no data, hides the tutorial filter and opens the web view,
		// leaving the tutorial unread.
		if (state != aeAssetBundleManager.eDownLoadState.Success || data == null)
		{
			GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Tutorial);
			this.ShowAchievementWebView();
			return;
		}
		if (data != null)
		{
			GameObject obj = data as GameObject;
			// The loaded prefab has to carry AppModuleTutorialAtlas, because its atlases feed the
			// paged tutorial.
			UIAtlas[] aTLAS = aeGameObject.GetComponent<AppModuleTutorialAtlas>(obj).ATLAS;
			AppModuleTutorial.Show(aTLAS, new AppModuleTutorial.stTutorialState(AppModuleTutorial.stTutorialState.eViewType.Page, "ScaleStart", true), new AppModuleTutorial.OnEndCallBack(this.OnTutorialEnd));
		}
	}

	private void OnTutorialEnd()
	{
		GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Tutorial);
		// The tutorial is marked done only here and not on a failed load, so after a failed
		// download the tutorial is tried again on a later tap.
		AppModuleTutorialHelper.SetEndStatusDone("tutorial.ftt.achievement");
		this.ShowAchievementWebView();
	}

	private void ShowAchievementWebView()
	{
		this.InitWebView(string.Empty, AppMenuEtcListComponent.eWebViewType.Achievement);
	}

	private void AwakeBrowserForRewardCode()
	{
		Application.OpenURL(AppModuleConstHelper.GetSerialCodeURL());
	}

	private void AwakeBrowserForOfficialSite()
	{
		Application.OpenURL(AppModuleConstHelper.GetOfficialURL());
	}

	private void AwakeBrowserForFriendInvite()
	{
		// Replaces the placeholder text session_id*{0} in the invite path with session_id=
		// followed by the current session id. It then adds the web view domain in front and opens
		// the result in the external browser.
		string str = AppModuleConstHelper.GetFriendInviteURL().Replace("session_id*{0}", "session_id=" + AppNetDataContainer.GetInstance().GetSessionId());
		Application.OpenURL(AppModuleConstHelper.GetWebViewDomain() + str);
	}

	private int[] RemoveButtonFromSpriteNameList()
	{
		// Entries without a feature flag are always kept, and flagged entries only when their flag
		// is on. The result keeps enum order, which InitButtonAndWindow relies on when filling
		// slots.
		aeList<int> aeList = new aeList<int>(32);
		for (int i = 0; i < this.m_localize_id.Length; i++)
		{
			int num = i;
			switch ((AppMenuEtcListComponent.eButtonID)num)
			{
			case AppMenuEtcListComponent.eButtonID.FriendInvite:
				if (AppModuleConstHelper.GetActivateFriendInvite())
				{
					aeList.Add(i);
				}
				continue;
			case AppMenuEtcListComponent.eButtonID.RewardCode:
				if (AppModuleConstHelper.GetActivateRewardInput())
				{
					aeList.Add(i);
				}
				continue;
			case AppMenuEtcListComponent.eButtonID.ChangeModel:
				if (AppModuleConstHelper.GetActivateTransitDevice())
				{
					aeList.Add(i);
				}
				continue;
			case AppMenuEtcListComponent.eButtonID.OfficialSite:
				if (AppModuleConstHelper.GetActivateJumpToSite())
				{
					aeList.Add(i);
				}
				continue;
			case AppMenuEtcListComponent.eButtonID.ContactUs:
				if (AppModuleConstHelper.GetActivateInquiry())
				{
					aeList.Add(i);
				}
				continue;
			case AppMenuEtcListComponent.eButtonID.Achievement:
				if (AppModuleConstHelper.GetActivateAchieve())
				{
					aeList.Add(i);
				}
				continue;
			case AppMenuEtcListComponent.eButtonID.Help:
				if (AppModuleConstHelper.GetActivateHelp())
				{
					aeList.Add(i);
				}
				continue;
			}
			aeList.Add(i);
		}
		return aeList.ToArray();
	}

	private void RequestDiffData()
	{
		GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);
		AppUserDiffDataRequest reqbase = new AppUserDiffDataRequest();
		// OnRequestDiffDataEnd uses m_rno1 as the handle to fetch this request's result.
		this.m_rno1 = AppMenuReqHttpSequencer.Instance().Request(reqbase, AppHttpSequencer.eSequenceType.AtFirst, new AppMenuNetRequestBase.OnRequestEnd(this.OnRequestDiffDataEnd), true);
	}

	private void OnRequestDiffDataEnd()
	{
		// The Http filter is hidden first, on success and on error alike.
		GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);
		AppMenuReqHttpSequencer.sReqInfo info;
		AppMenuReqHttpSequencer.Instance().GetRequestInfo(this.m_rno1, out info);
		// A request without an error needs no further handling.
		if (!info.httpInfo.httpSeq.IsError())
		{
			return;
		}
		if (this.CheckCommonErrorCode(info))
		{
			return;
		}
		this.CommonErrorPopUp(info);
	}

	private bool CheckCommonErrorCode(AppMenuReqHttpSequencer.sReqInfo data)
	{
		// The error code is compared with the enum member's name as text. This code leads straight
		// to room 24 with no popup.
		if (data.httpInfo.httpSeq.GetErrCode() == aeHttpResult.eCode.INNER_RES_TO_TITLE.ToString())
		{
			aeRoomManager.GetInstance().ChangeRoom(24);
			return true;
		}
		return false;
	}

	private void CommonErrorPopUp(AppMenuReqHttpSequencer.sReqInfo data)
	{
		// The localized error text is formatted with the error code as its only argument. The OK
		// button's handler also ends in room 24.
		AppMessageBox.ShowOK(string.Empty, string.Format(AppLocalize.GetInstance().GetMsg(1901), data.httpInfo.httpSeq.GetErrCode()), new AppMessageBox.stButton(new AppMessageBox.stButton.ButtonCallback(this.CommonErrorPopUpSelOK), AppMessageBox.stButton.eType.OK, false), new AppMessageBox.stBoxState("ScaleStart", true));
	}

	private void CommonErrorPopUpSelOK()
	{
		// This hides the Normal filter flag, which is separate from the Http flag already hidden
		// in OnRequestDiffDataEnd.
		GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Normal);
		aeRoomManager.GetInstance().ChangeRoom(24);
	}

	/// <summary>
	/// These values serve both as indices into m_localize_id and as btnIndex, so reordering them
	/// changes labels and actions together.
	/// </summary>
	public enum eButtonID
	{
		Option,
		Profile,
		FriendInvite,
		RewardCode,
		PictureBook,
		Help,
		UserPolicy,
		ChangeModel,
		Achievement,
		ContactUs,
		OfficialSite,
		BackTitle
	}

	private enum eWebViewType
	{
		None,
		Achievement,
		FriendInvte,
		Help
	}
}
