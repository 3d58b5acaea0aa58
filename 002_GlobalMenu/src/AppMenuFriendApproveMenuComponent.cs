/*
 * Shows the player's pending friend applications as a sortable list and lets them open an
 * applicant's details, approve or deny the application, or refresh the list. InitFirst takes an
 * sSettingInfo holding the HTTP flows, callbacks, count labels and a shared popup, and registers
 * the buttons; Initialize then resets sorting and starts the applied-list request. Each step
 * records its state with SetRno, so popup answers and events can check that the state they expect
 * is still current. A row tap fetches the applicant's friend info and opens the popup, while a
 * long press fetches it and hands off to a character detail screen through onEvent. Successful
 * approvals and denials end by reloading the list, and failed requests either return to Action or
 * change room.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class AppMenuFriendApproveMenuComponent : AppMonoBehaviourBaseMenuExtend {
  /// <summary>
  /// Key under which the deny confirmation is queued in AppRequestInfo and read back by
  /// UpdateRequest; both sides must use this same value.
  /// </summary>
  public const string REQUEST_NAME = "AppMenuFriendApproveMenuComponent";

  [SerializeField]
  private GameObject PANEL_OBJ;
  [SerializeField]
  private AppButtonStyleComponent SORT_BTN;
  [SerializeField]
  private GameObject UPDATE_BTN_OBJ;
  [SerializeField]
  private AppMenuFriendListViewComponent FRIEND_LIST_COM;

  [SerializeField]
  private GameObject TEXT_OBJ;
  [SerializeField]
  private GameObject SORT_PANEL;
  [SerializeField]
  private GameObject LIST_PANEL;

  /// <summary>
  /// Copied from the InitFirst data. It holds the callbacks, the HTTP flows, the friend-count
  /// labels and the detail popup used by the methods below.
  /// </summary>
  private sSettingInfo m_setting_info;

  /// <summary>
  /// Sorted list handed to the list view. It is rebuilt on each applied-list result and on a sort
  /// change, and emptied when the request fails.
  /// </summary>
  private List<AppUserData> m_friend_list;
  /// <summary>
  /// The applicant last tapped or long-pressed. Approve, reject and the approval message all read
  /// its user data, so it must be filled before those requests run.
  /// </summary>
  private sFriendInfo m_friend_info;

  private AppSortMenu.sSettingInfo m_sort_menu_setting_info;
  /// <summary>
  /// Indexed by m_sort_type; for example, index 0 sorts by Atk and index 3 by Rank.
  /// </summary>
  private AppSort.eUserSort[] SORT_ID_LIST = {
		AppSort.eUserSort.Atk,
		AppSort.eUserSort.PersonAttr,
		AppSort.eUserSort.Level,
		AppSort.eUserSort.Rank,
		AppSort.eUserSort.Rarity 
	};
  /// <summary>
  /// Stays -1 until InitSortMenu sets 0. Initialize does this before requesting the list, because
  /// InitAppliedRequestList indexes SORT_ID_LIST with it.
  /// </summary>
  private int m_sort_type = -1;

  private GameObject m_icon;

  /// <summary>
  /// Button priorities: UpdateBtn registers the refresh button, TableItem is passed to the list
  /// rows, and PopupBtn is passed to the popup buttons.
  /// </summary>
  private enum eButtonID
  {
    SortBtn = 0,
    UpdateBtn,
    TableItem = 2,
    PopupBtn = 200,
  }

  /// <summary>
  /// Passed as the data object of InitFirst.
  /// </summary>
  public struct sSettingInfo
  {
    public  AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo    callback;

    public AppFriendHttpApi friendHttpApi;

    public AppLabelLineConnectComponent friendNumerator;
    public AppLabelLineConnectComponent friendDenominator;
    public GameObject friendNumPanel;

    public AppMenuFriendPopupComponent popup;

    /// <summary>
    /// Reuses the existing callback object and creates one only when it is null, then copies the
    /// references. Because this is a struct, the copy persists only when called on a field in
    /// place, as m_setting_info is.
    /// </summary>
    public void Set(AppMenuFriendApproveMenuComponent.sSettingInfo info)
    {

      if (null == this.callback)
      {
        this.callback = new AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo();
      }
      this.callback.Set(info.callback);

      this.friendHttpApi    = info.friendHttpApi;

      this.friendNumerator  = info.friendNumerator;
      this.friendDenominator = info.friendDenominator;
      this.friendNumPanel   = info.friendNumPanel;

      this.popup            = info.popup;
    }
	}

  public struct sFriendInfo
  {
    public GameObject   icon;
    public AppMenuFriendListItem item;
    public AppUserData friendInfo;

    public void Set(AppMenuFriendApproveMenuComponent.sFriendInfo info)
    {
      this.icon = info.icon;
      this.item = info.item;
      this.friendInfo = info.friendInfo;
    }
	}

  public enum eRequestID
  {
    ShowFriendDenyConfirmWin,
  }

  /// <summary>
  /// Values stored through SetRno and read back as m_rno0. The Wait states mark an outstanding HTTP
  /// request, and several handlers compare the current value before acting.
  /// </summary>
  public enum eStatusID
  {
    Invalid = 0,
    Standby,
    Action,

    FriendCharDetail,
    FriendAppliedDetail,

    FriendDenyConfirm,

    WaitGetAppliedReqList,
    WaitCommitFriendFormReq,
    WaitRejectFriendFormReq,
    WaitGetFriendInfoReq,

    FriendDataOld,

    EndMenu,
    Reset,
  }

  public enum eEventID
  {
    ReversCharacterDetail,
    TabChangeHide,
  }

  private void Start() {
  
  }

  /// <summary>
  /// Drains this menu's queued requests each frame. This is where the deny confirmation queued by
  /// OnSelPopupDetailFriendDenyConfirm is actually opened.
  /// </summary>
  private void Update () 
  {
    this.UpdateRequest();
  }

  public override void OnDestroy()
  {
    base.OnDestroy();
  }

  /// <summary>
  /// Resets the status to Invalid, removes the button group, then destroys m_icon and releases the
  /// list view. After this, buttons send nothing here until InitButtonEvent runs again.
  /// </summary>
  public void Release()
  {
    this.SetRno((int)eStatusID.Invalid, 0, 0);
    this.SetMenuStatusID(AppMonoBehaviourBaseMenuBaseExtend.eMenuStatusID.Invalid);

    this.DeleteButtonEvent();

    if (null != this.m_icon)
    {
      UnityEngine.Object.Destroy(this.m_icon);
      this.m_icon = null;
    }

    if (null != this.FRIEND_LIST_COM)
    {
      this.FRIEND_LIST_COM.Release();
    }
  }

  //!< リクエスト
  private void UpdateRequest()
  {
    // Loops until no entry remains for this name and root object, so several requests queued in
    // one frame are all handled.
    AppRequestInfoFactory.stRequestInfo request = new AppRequestInfoFactory.stRequestInfo();
    while (AppRequestInfo.Instance().Get(REQUEST_NAME, GetRootObject(), ref request, false))
    {
      var requestID = (eRequestID)request.detail.req_id;
      switch (requestID)
      {
      case eRequestID.ShowFriendDenyConfirmWin:
        this.OpenYesNoWindow(AppLocalize.GetInstance().GetMsg(1010));
        break;
      }
    }
  }

  /// <summary>
  /// Any missing dependency returns early, leaving the status unset and no buttons registered. Only
  /// a complete setup reaches Standby and fires onStandby.
  /// </summary>
  public override void InitFirst(object data = null) {
  
    if (null == data)
    {
      return;
    }

    // The data must be an sSettingInfo, because the cast throws for any other type.
    this.m_setting_info.Set((AppMenuFriendApproveMenuComponent.sSettingInfo)data);

    if (null == this.m_setting_info.friendHttpApi)
    {
      return;
    }

    if (null == this.m_setting_info.popup)
    {
      return;
    }

    if (false == this.InitFirstFriendListView() )
    {
      return;
    }
    this.SetVisiblePanel(false);
    this.InitButtonEvent();

    this.SetRno((int)eStatusID.Standby, 0, 0);
    this.SetMenuStatusID(AppMonoBehaviourBaseMenuBaseExtend.eMenuStatusID.Standby);

    if (null != this.m_setting_info.callback)
    {
      if (AppUIHelper.IsActiveDelegate(this.m_setting_info.callback.onStandby))
      {
        this.m_setting_info.callback.onStandby(this);
      }
    }
  }

  private bool InitFirstFriendListView()
  {
    if ( null == this.FRIEND_LIST_COM )
    {
      return false;
    }
    this.FRIEND_LIST_COM.SetDefault();

    return true;
  }

  /// <summary>
  /// Shows the panels, resets sorting to index 0, marks the menu Active and starts the applied-list
  /// request; that request's callbacks later move the status to Action.
  /// </summary>
  public override void Initialize(object data = null, AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo callback = null) {
    if (null != callback)
    {
      this.m_setting_info.callback.Set(callback);
    }

    GlobalMenu.AppGlobalMenu.Instance().ShowHelp(AppLocalize.GetInstance().GetMsg(2015));
    GlobalMenu.AppGlobalMenu.Instance().ShowPhoneInfo();

    this.SetVisiblePanel(true);
    this.InitSortMenu();

    this.SetMenuStatusID(AppMonoBehaviourBaseMenuBaseExtend.eMenuStatusID.Active);

    this.RequestGetAppliedRequestList();

    if (AppUIHelper.IsActiveDelegate(this.m_setting_info.callback.onInitialized))
    {
      this.m_setting_info.callback.onInitialized(this);
    }
  }

  /// <summary>
  /// Deletes any existing group with this priority before creating it, so repeated calls do not
  /// register it twice. Only the refresh button is registered here; list rows receive the group and
  /// priority through the list view settings.
  /// </summary>
  private bool InitButtonEvent()
  {
    if ( true == AppButtonEventManager.Instance().IsRegistGroupPri((int)AppBtnEventGpPri.ePri.FriendApprove))
    {
      AppButtonEventManager.Instance().DeleteGroup( (int)AppBtnEventGpPri.ePri.FriendApprove );
    }
    AppButtonEventManager.Instance().CreateGroup( (int)AppBtnEventGpPri.ePri.FriendApprove , OnSelectButton , OnLongPressButton , 0.6f );

    AppButtonEventManager.Instance().RegistButton( (int)AppBtnEventGpPri.ePri.FriendApprove , (int)eButtonID.UpdateBtn , this.UPDATE_BTN_OBJ );

    return true;
  }

  private void DeleteButtonEvent()
  {
    if ( true == AppButtonEventManager.Instance().IsRegistGroupPri((int)AppBtnEventGpPri.ePri.FriendApprove))
    {
      AppButtonEventManager.Instance().DeleteGroup( (int)AppBtnEventGpPri.ePri.FriendApprove );
    }
  }

  /// <summary>
  /// Resets to sort index 0 (Atk) whenever Initialize runs.
  /// </summary>
  private bool InitSortMenu()
  {
    this.m_sort_type = 0;

    return true;
  }

  //!< 申請者リスト
  private bool InitAppliedRequestList(List<AppFriendReqUserData> list)
  {
    // With a list, the applicants are copied as AppUserData and sorted by the current key. With
    // null, the list is kept empty so the view still gets a non-null unitList. Returns false only
    // when the list view is missing.
    if ( null == this.FRIEND_LIST_COM )
    {
      return false;
    }

    if (null != list)
    {
      List<AppUserData> tmpList = null;
      // ToArray then ToList turns the List<AppFriendReqUserData> into a List<AppUserData> through
      // array covariance.
      AppUserData[] converArr = list.ToArray();
      if (null != converArr)
      {
        tmpList = converArr.ToList<AppUserData>();
      }
      if (null == tmpList)
      { 
        tmpList = new List<AppUserData>();
      }

      this.m_friend_list = AppSort.User( tmpList , SORT_ID_LIST[this.m_sort_type] );
    }
    else
    {
      if (null == this.m_friend_list)
      {
        this.m_friend_list = new List<AppUserData>();
      }
      else
      {
        this.m_friend_list.Clear();
      }
    }

    AppMenuFriendListViewComponent.sSettingInfo info = new AppMenuFriendListViewComponent.sSettingInfo();
    info.iconPath                   = "Prefabs/Menu/FriendMenu/FriendListItem";
    info.itemType                   = AppMenuFriendListItem.eType.FriendList;
    info.unitList                   = this.m_friend_list;
    info.btnGpPri                   = (int)AppBtnEventGpPri.ePri.FriendApprove;
    info.btnPri                     = (int)eButtonID.TableItem;
    this.FRIEND_LIST_COM.Initialize(info);

    return true;
  }

  //!< フレンド数表示
  private void InitializeFriendNum(bool isVisible)
  {
    // Shows the player's own count and maximum, for example 12 and 50. The panel is passed false
    // while the list loads and true once a result or error arrives. Nothing happens if any of the
    // three UI references is null.
    if ( (null == this.m_setting_info.friendNumerator) || (null == this.m_setting_info.friendDenominator) || (null == this.m_setting_info.friendNumPanel) )
    {
      return;
    }

    int friendNum = AppApplicationManager.GetUserDataInstance().GetFriendNum();
    int friendMax = AppApplicationManager.GetUserDataInstance().GetFriendMax();

    this.m_setting_info.friendNumerator.SetText(friendNum.ToString());
    this.m_setting_info.friendDenominator.SetText(friendMax.ToString());
    this.m_setting_info.friendNumPanel.SetActive(isVisible);
  }

  /// <summary>
  /// Loads the icon prefab when none is passed, otherwise reuses the given object, then applies the
  /// item's face icon settings. Returns null if the item or the component is missing; a passed icon
  /// without the component is destroyed first.
  /// </summary>
  private GameObject CreateIcon(AppUserData user, AppMenuFriendListItem friendItem, GameObject icon)
  {
    if (null == friendItem)
    {
      return null;
    }

    AppMenuUnitFaceIcon itemCom = null;
    if (icon == null)
    {
      icon = aeResource.Load<GameObject>((int)aeResource.eTag.None, "Prefabs/Menu/FriendMenu/FriendListIcon");
      if (null == icon)
      {
        return null;
      }
      itemCom = icon.GetComponent<AppMenuUnitFaceIcon>();
      if (null == itemCom)
      {
        return null;
      }
    }
    else
    {
      itemCom = icon.GetComponent<AppMenuUnitFaceIcon>();
    }

    if (null == itemCom)
    {
      GameObject.Destroy(icon);
      return null;
    }
    
    AppMenuUnitFaceIcon.sSettingInfo info = new AppMenuUnitFaceIcon.sSettingInfo();
    info.Set(friendItem.GetSettingInfo().faceIconInfo);
    itemCom.InitItem(info);

    return icon;
  }

  /// <summary>
  /// Yes goes to OnSelPopupYesNo_Yes and No goes to OnSelPopupYesNo_No; the deny confirmation opens
  /// through this method.
  /// </summary>
  private void OpenYesNoWindow(string message)
  {
    AppMessageBox.ShowConfirm(string.Empty, message, new AppMessageBox.stButton(OnSelPopupYesNo_Yes, AppMessageBox.stButton.eType.Yes), new AppMessageBox.stButton(OnSelPopupYesNo_No, AppMessageBox.stButton.eType.No), new AppMessageBox.stBoxState("ScaleStart") );
  }

  /// <summary>
  /// OK goes to OnSelPopupOk, which acts only while the approval state is still current.
  /// </summary>
  private void OpenOKWindow(string message)
  {
    AppMessageBox.ShowOK(string.Empty, message, new AppMessageBox.stButton(OnSelPopupOk, AppMessageBox.stButton.eType.OK), new AppMessageBox.stBoxState("ScaleStart") );
  }

  //!< フレンド情報要求APIの結果情報が不正です
  private void OpenFriendAPIResultInvalid()
  {
    // Sets FriendDataOld, so the status records stale friend data until OK reloads the applicant
    // list through OnSelFriendDataOldOk.
    AppMessageBox.ShowOK(string.Empty, AppLocalize.GetInstance().GetMsg(1033), new AppMessageBox.stButton(OnSelFriendDataOldOk, AppMessageBox.stButton.eType.OK), new AppMessageBox.stBoxState("ScaleStart") );
    this.SetRno((int)eStatusID.FriendDataOld, 0, 0);
  }

  //!< キャラクター詳細情報ウインドウ
  private bool OpenFriendCharacterDetailWindow(AppMenuFriendListItem item)
	{
    // Records the tapped applicant, then builds the popup from the first friend-info result and
    // the unit in that user's first deck slot. An invalid result shows the stale-data box instead,
    // and a popup that rejects the settings is hidden while false is returned.
    if ( null == item )
    {
      return false;
    }

    GameObject icon = item.GetFriendListItem();
    if ( null == icon )
    {
      return false;
    }

    this.m_friend_info.item       = item;
    this.m_friend_info.icon       = icon;
    this.m_friend_info.friendInfo = item.GetFriendInfo();;

    if (false == this.m_setting_info.friendHttpApi.GetFriendInfoReqFlow().IsResultDataValid())
    {
      this.OpenFriendAPIResultInvalid();
      return false;
    }

    AppUserData[] infoArray = AppApplicationManager.GetFriendAPIResultUserDataInstance();
    AppUserData friend = infoArray[0];
    AppUnitUserData leader = friend.GetCurDeck().GetSetUnitList()[0].GetRefUnit();

    AppMenuFriendPopupComponent.sSettingInfo info = new AppMenuFriendPopupComponent.sSettingInfo();
    info.type               = AppMenuFriendPopupComponent.eTypeID.FriendApprove;
    info.gpPri              = (int)AppBtnEventGpPri.ePri.FriendApprove;
    info.btnPri             = (int)eButtonID.PopupBtn;
    info.userData           = infoArray[0];
    info.unitData           = leader;
    info.faceIconSetting    = item.GetSettingInfo().faceIconInfo;

    if (false == this.m_setting_info.popup.Initialize(info))
    {
      this.m_setting_info.popup.OnHide();
      return false;
    }
    this.m_setting_info.popup.OnShow();

    return true;
  }

  /// <summary>
  /// Full means count &gt;= max, and the applicant's list is checked before the player's own. For
  /// example, an applicant at 50/50 gives message 1013 whatever the player's count; the player at
  /// 50/50 gives message 1012 formatted with 50 and 50; otherwise message 1011 is formatted with
  /// the player's counts.
  /// </summary>
  private string  GetFriendAppliedMessage()
  {
    int friendMax = this.m_friend_info.friendInfo.GetFriendMax();
    int friendNum = this.m_friend_info.friendInfo.GetFriendNum();
    bool isFriendFull = (friendNum >= friendMax) ? true : false;

    int myFriendMax = AppApplicationManager.GetUserDataInstance().GetFriendMax();
    int myFriendNum = AppApplicationManager.GetUserDataInstance().GetFriendNum();
    bool isMyFriendFull = (myFriendNum >= myFriendMax) ? true : false;

    string message = string.Empty;
    if ( true == isFriendFull )
    {
      message = AppLocalize.GetInstance().GetMsg(1013);
    }
    else if (true == isMyFriendFull)
    {
      message = string.Format(AppLocalize.GetInstance().GetMsg(1012), myFriendNum, myFriendMax);
    }
    else
    {
      message = string.Format(AppLocalize.GetInstance().GetMsg(1011), myFriendNum, myFriendMax);
    }
    return message;
  }
  
  /// <summary>
  /// Without onEvent, nothing happens and the status is unchanged. Otherwise it hides this panel,
  /// sends a TransCharacterDetail event carrying the first friend-info result and its first deck
  /// unit, and waits in FriendCharDetail until OnEvent receives ReversCharacterDetail.
  /// </summary>
  private void TransCharacterDetail()
  {
    if (false == AppUIHelper.IsActiveDelegate(this.m_setting_info.callback.onEvent))
    {
      return;
    }

    this.PANEL_OBJ.SetActive(false);

    AppStateInfo.stUnitInfo data = new AppStateInfo.stUnitInfo();
    data.playerData = AppApplicationManager.GetFriendAPIResultUserDataInstance()[0];
    data.unitData   = data.playerData.GetCurDeck().GetSetUnitList()[0].GetRefUnit();

    AppRequestInfoFactory.stRequestDetail detail = new AppRequestInfoFactory.stRequestDetail();
    detail.req_id   = (int)AppMenuFriendControlComponent.eEventID.TransCharacterDetail;
    detail.data     = data;
    this.m_setting_info.callback.onEvent(detail);
    this.SetRno((int)eStatusID.FriendCharDetail, 0, 0);
  }

  //!< 申請者の一覧要求リクエスト
  private void RequestGetAppliedRequestList()
  {
    // Clears the list view and hides the list and friend count while the request runs. Both
    // callbacks show the list again and move the status to Action.
    this.FRIEND_LIST_COM.ResetFriendList();
    this.LIST_PANEL.SetActive(false);
    this.InitializeFriendNum(false);
    this.m_setting_info.friendHttpApi.GetAppliedRequestListFlow().Request(this.OnReqGetAppliedRequestListSuccess, this.OnReqGetAppliedRequestListError);
    this.SetRno((int)eStatusID.WaitGetAppliedReqList, 0, 0);
  }

  //!< フレンド申請のリクエスト
  private void RequestCommitFriendFormRequest(long userId)
  {
    // Success opens the OK window with the approval message. On failure, the flow's error type
    // decides between Action and a room change.
    this.m_setting_info.friendHttpApi.CommitFriendFormReqFlow().Request(userId, this.OnReqCommitFriendFormReqSuccess, this.OnReqCommitFriendFormReqError);
    this.SetRno((int)eStatusID.WaitCommitFriendFormReq, 0, 0);
  }

  //!< フレンド申請却下のリクエスト
  private void RequestRejectFriendFormRequest(long userId)
  {
    // Success reloads the applicant list, and any failure changes room.
    this.m_setting_info.friendHttpApi.RejectFriendFormReqFlow().Request(userId, this.OnReqRejectFriendFormReqSuccess, this.OnReqRejectFriendFormReqError);
    this.SetRno((int)eStatusID.WaitRejectFriendFormReq, 0, 0);
  }

  //!< フレンド情報要求リクエスト
  private void RequestGetFriendInfo(long userId, AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onSucc, AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onErr)
  {
    // Tap and long press share this request and differ only in the success callback they pass.
    this.m_setting_info.friendHttpApi.GetFriendInfoReqFlow().Request(userId, onSucc, onErr);
    this.SetRno((int)eStatusID.WaitGetFriendInfoReq, 0, 0);
  }

  //!< ボタンの通知
  private void OnSelectButton(GameObject button)
  {
    // Order matters: the refresh button is checked first, then popup buttons while the popup is
    // shown. Only a button that is neither is treated as a list row, whose applicant is fetched
    // before the popup opens.
    if ( true == this.UPDATE_BTN_OBJ.Equals(button))
    {
      this.RequestGetAppliedRequestList();
      return;
    }

    if (null != this.m_setting_info.popup)
    {
      if (true == this.m_setting_info.popup.isShow())
      {
        AppMenuFriendPopupComponent.eButtonTypeID  tapButtonType = this.m_setting_info.popup.GetButtonType(button);

        // Max means the button is not part of the popup, so it falls through to the list-row
        // handling below.
        if (AppMenuFriendPopupComponent.eButtonTypeID.Max != tapButtonType)
        {
          switch (tapButtonType)
          {
          case AppMenuFriendPopupComponent.eButtonTypeID.ApproveDeny:
            this.OnSelPopupDetailFriendDenyConfirm();
            break;
          case AppMenuFriendPopupComponent.eButtonTypeID.ApproveAgree:
            this.OnSelPopupDetailCommitFriendForm();
            break;
          case AppMenuFriendPopupComponent.eButtonTypeID.Close:
            this.OnSelPopupDetailClose();
            break;
          }
          // The popup is hidden after each recognised popup button, before the approve request or
          // the deny confirmation completes.
          this.m_setting_info.popup.OnHide();
          return;
        }
      }
    }


    // Finds the row from the pressed child, so any button inside a list item selects that item.
    AppMenuFriendListItem item = button.GetComponentInParent<AppMenuFriendListItem>();
    if (null  == item)
    {
      return;
    }

    GameObject icon = item.GetFriendListItem();
    if ( null == icon )
    {
      return;
    }

    this.m_friend_info.friendInfo = item.GetFriendInfo();
    this.m_friend_info.item = item;
    this.m_friend_info.icon = icon;

    this.RequestGetFriendInfo(this.m_friend_info.friendInfo.GetUserId() , this.OnReqGetFriendInfoTapSuccess , this.OnReqGetFriendInfoError );
  }

  private void OnLongPressButton(GameObject button)
  {
    // Works like a row tap, but success leads to the character detail screen instead of the popup.
    AppMenuFriendListItem item = button.GetComponentInParent<AppMenuFriendListItem>();
    if (null  == item)
    {
      return;
    }

    GameObject icon = item.GetFriendListItem();
    if ( null == icon )
    {
      return;
    }

    this.m_friend_info.friendInfo = item.GetFriendInfo();
    this.m_friend_info.item = item;
    this.m_friend_info.icon = icon;
    this.RequestGetFriendInfo(this.m_friend_info.friendInfo.GetUserId() , this.OnReqGetFriendInfoLongTapSuccess , this.OnReqGetFriendInfoError );
  }

  //!< バックキー通知
  public override void OnBackMenu()
  {
    // Hides the panels and sets EndMenu before notifying onSelBackEnd.
    if (null != this.FRIEND_LIST_COM)
    {
      this.FRIEND_LIST_COM.OnBackMenu();
    }
    this.SetVisiblePanel(false);
    this.SetRno((int)eStatusID.EndMenu, 0, 0);

    if (AppUIHelper.IsActiveDelegate(this.m_setting_info.callback.onSelBackEnd))
    {
      this.m_setting_info.callback.onSelBackEnd(this);
    }
  }

  //!< イベント通知
  public override void OnEvent(object data = null)
  {
    // Events act only in the matching state. ReversCharacterDetail restores the panel and global
    // menu only after TransCharacterDetail set FriendCharDetail, and TabChangeHide closes the menu
    // only from Action, so it is ignored during a request or popup.
    if (null == data)
    {
      return;
    }
    // The data must be a stRequestDetail, because the cast throws for any other type.
    AppRequestInfoFactory.stRequestDetail detail = (AppRequestInfoFactory.stRequestDetail)data;

    eEventID eventID = (eEventID)detail.req_id;
    switch (eventID)
    {
    case eEventID.ReversCharacterDetail:
      if (this.m_rno0 == (int)eStatusID.FriendCharDetail)
      {
        this.PANEL_OBJ.SetActive(true);
        this.SetRno((int)eStatusID.Action, 0, 0);
        GlobalMenu.AppGlobalMenu.Instance().Show();
        GlobalMenu.AppGlobalMenu.Instance().ShowHelp(AppLocalize.GetInstance().GetMsg(2015));
        GlobalMenu.AppGlobalMenu.Instance().ShowPhoneInfo();
      }
      break;

    case eEventID.TabChangeHide:
      if (this.m_rno0 == (int)eStatusID.Action)
      {
        this.SetVisiblePanel(false);
        this.SetRno((int)eStatusID.EndMenu, 0, 0);
      }
      break;
    }
  }

  //!< 詳細表示時の詳細内部ウインドウ閉じる
  private void OnSelPopupDetailClose()
  {
    this.SetRno((int)eStatusID.Action, 0, 0);
  }

  //!< 詳細表示時の詳細内部ウインドウ拒否
  private void OnSelPopupDetailFriendDenyConfirm()
  {
    // Queues the confirmation instead of opening it here, and UpdateRequest opens it when Update
    // next runs. The FriendDenyConfirm state lets the Yes handler check that it is still current.
    AppRequestInfo.Instance().Add(REQUEST_NAME , REQUEST_NAME , this.GetRootObject() , new AppRequestInfoFactory.stRequestDetail((int)eRequestID.ShowFriendDenyConfirmWin , null)  );
    this.SetRno((int)eStatusID.FriendDenyConfirm, 0, 0);
  }

  //!< 詳細表示時の詳細内部ウインドウ承認
  private void OnSelPopupDetailCommitFriendForm()
  {
    this.RequestCommitFriendFormRequest(this.m_friend_info.friendInfo.GetUserId());
  }

  //!< ポップアップ拒否・はい
  private void OnSelPopupYesNo_Yes()
  {
    // Rejects only while FriendDenyConfirm is current, using the applicant saved when the row was
    // tapped.
    AppMenuFriendApproveMenuComponent.eStatusID status = (AppMenuFriendApproveMenuComponent.eStatusID)this.m_rno0;
    
    if (AppMenuFriendApproveMenuComponent.eStatusID.FriendDenyConfirm != status)
    {
      return;
    }

    this.RequestRejectFriendFormRequest(this.m_friend_info.friendInfo.GetUserId());
  }

  //!< ポップアップ拒否・いいえ
  private void OnSelPopupYesNo_No()
  {
    this.SetRno((int)eStatusID.Action , 0, 0);
  }


  //!< ポップアップかしこまり！
  private void OnSelPopupOk()
  {
    // Reloads only while WaitCommitFriendFormReq is current. RequestCommitFriendFormRequest set
    // that state, and the success path leaves it unchanged until this OK.
    AppMenuFriendApproveMenuComponent.eStatusID status = (AppMenuFriendApproveMenuComponent.eStatusID)this.m_rno0;
    
    if (AppMenuFriendApproveMenuComponent.eStatusID.WaitCommitFriendFormReq != status)
    {
      return;
    }

    this.RequestGetAppliedRequestList();
  }

  //!< フレンド情報取得エラー[OK]
  private void OnSelFriendDataOldOk()
  {
    this.RequestGetAppliedRequestList();
  }

  //!< リクエスト成功
  private void OnReqGetAppliedRequestListSuccess(object obj = null)
  {
    // Builds the list from the applied list held by the user data instance, then shows the count
    // and enters Action.
    this.LIST_PANEL.SetActive(true);
    if (false == this.InitAppliedRequestList(AppApplicationManager.GetUserDataInstance().GetFriendAppliedList()))
    {
      return;
    }

    this.InitializeFriendNum(true);

    this.SetRno((int)eStatusID.Action, 0, 0);
  }

  //!< リクエスト時エラー
  private void OnReqGetAppliedRequestListError(object obj = null)
  {
    // Shows an empty list instead of the previous one, so the menu still reaches Action after a
    // failed load.
    this.LIST_PANEL.SetActive(true);
    if (false == this.InitAppliedRequestList(null))
    {
      return;
    }

    this.InitializeFriendNum(true);

    this.SetRno((int)eStatusID.Action, 0, 0);
  }

  //!< 申請処理成功
  private void OnReqCommitFriendFormReqSuccess(object obj = null)
  {
    this.OpenOKWindow(this.GetFriendAppliedMessage());
  }

  //!< 申請処理時失敗
  private void OnReqCommitFriendFormReqError(object obj = null)
  {
    // ProcessMove, which the flow sets for E0310, keeps the player here in Action. ChangeTitleRoom
    // and any other type change to room 24.
    switch (this.m_setting_info.friendHttpApi.CommitFriendFormReqFlow().GetErrorType())
    {
    case AppMenuReqHttpSeqFlowBase.eErrTypeID.ProcessMove:
      this.SetRno((int)eStatusID.Action, 0, 0);
      break;

    case AppMenuReqHttpSeqFlowBase.eErrTypeID.ChangeTitleRoom:
    default:
      aeRoomManager.GetInstance().ChangeRoom( 24 );
      break;
    }
  }

  //!< 申請却下成功
  private void OnReqRejectFriendFormReqSuccess(object obj = null)
  {
    this.RequestGetAppliedRequestList();
  }

  //!< 申請却下失敗
  private void OnReqRejectFriendFormReqError(object obj = null)
  {
    // Any failure leaves this menu by changing room.
    aeRoomManager.GetInstance().ChangeRoom( 24 );
  }

  //!< フレンド情報取得成功
  private void OnReqGetFriendInfoTapSuccess(object obj = null)
  {
    // Reads the item from the saved icon. The status becomes FriendAppliedDetail only if the popup
    // actually opened.
    AppMenuFriendListItem item = this.m_friend_info.icon.GetComponent<AppMenuFriendListItem>();
    if ( null == item )
    {
      return;
    }

    if (false == this.OpenFriendCharacterDetailWindow(item))
    {
      return;
    }

    this.SetRno((int)eStatusID.FriendAppliedDetail, 0, 0);

  }
  //!< フレンド情報取得成功
  private void OnReqGetFriendInfoLongTapSuccess(object obj = null)
  {
    // Checks the result before leaving for the detail screen, because TransCharacterDetail reads
    // the first friend-info entry.
    if (true == this.m_setting_info.friendHttpApi.GetFriendInfoReqFlow().IsResultDataValid())
    {
      this.TransCharacterDetail();
    }
    else
    {
      this.OpenFriendAPIResultInvalid();
    }
  }

  //!< フレンド情報取得エラー
  private void OnReqGetFriendInfoError(object obj = null)
  {
    // Follows the same rule as approval errors: ProcessMove returns to Action, and any other type
    // changes room.
    AppMenuReqHttpSeqFlowBase.eErrTypeID errTypeID = this.m_setting_info.friendHttpApi.GetFriendInfoReqFlow().GetErrorType();
    if (AppMenuReqHttpSeqFlowBase.eErrTypeID.ProcessMove == errTypeID)
    {
      this.SetRno((int)eStatusID.Action, 0, 0);
    }
    else
    {
      aeRoomManager.GetInstance().ChangeRoom( 24 );
    }
  }

  //!< ソートメニューの通知
  private void OnSelSortButton(int index)
  {
    // Choosing the current sort only reactivates the sort button. A new index is saved to local
    // data, the button caption is updated, and the list is rebuilt from the stored applied list
    // without a new request.
    if (this.m_sort_type == index)
    {
      this.SORT_BTN.SetActive(true);
      return;
    }

    this.m_sort_type = index;

    AppLocalDataContainer.GetInstance().SetSortType(AppLocalDataContainer.eSortType.FriendList, index);
    AppLocalDataContainer.GetInstance().SaveData();
    this.SORT_BTN.SetButtonModeColorAndText( AppButtonStyleComponent.eButtonMode.Positive, AppSortMenu.Instance().GetNowSelBtnText() , 0, false);

    this.InitAppliedRequestList(AppApplicationManager.GetUserDataInstance().GetFriendAppliedList());
  }

  /// <summary>
  /// Toggles both panels together, skipping either one if it is null.
  /// </summary>
  private void SetVisiblePanel(bool state)
  {
    if (null != this.LIST_PANEL)
    {
      this.LIST_PANEL.SetActive(state);
    }

    if (null != this.PANEL_OBJ)
    {
      this.PANEL_OBJ.SetActive(state);
    }
  }

  public void SetDefault()
  {
    this.SetVisiblePanel(false);
  }
}
