/*
 * Lets the player pick a rank name from a list and send it to the server as the new current one.
 * InitFirst and Initialize do not call the list component directly; they queue setup requests for
 * it through AppRequestInfo under this component's REQUEST_NAME. The item on CUR_RANK_NAME_OBJ
 * shows the current rank name and also holds the pending selection. Tapping a list row copies that
 * row's settings into it, and tapping the set button sends its id while a filter blocks input.
 * When the request finishes, the code returns to the profile menu, calls the delegate given to
 * OnEvent, or handles the error.
 */
using System.Collections.Generic;
using UnityEngine;

public class AppMenuChangeRankNameComponent : AppMonoBehaviourBaseMenuBaseExtend
{
    /// <summary>
    /// Button ids within the EtcRankName group. List rows are registered as RankNameItem plus their
    /// row index, so row 0 gets 1 and row 3 gets 4, while Set keeps 0; OnButtonEvent tells them
    /// apart by object rather than by id.
    /// </summary>
    public enum eButtonID : int
    {
        Set = 0,
        RankNameItem,
    }

    /// <summary>
    /// Sender name used when queuing requests to the list component and to the Etc menu.
    /// </summary>
    public const string REQUEST_NAME = "AppMenuChangeRankNameComponent";

    #region Serialize
    [SerializeField]
    private GameObject SET_BTN_OBJ; // 設定ボタン
    [SerializeField]
    private GameObject CUR_RANK_NAME_OBJ; // 現在の称号表示オブジェクト
    [SerializeField]
    private AppMenuRankNameListComponent RANK_NAME_LIST_COM; // 称号一覧コンポーネント
    #endregion

    #region MemberVariables
    /// <summary>
    /// Item on CUR_RANK_NAME_OBJ; it holds the rank name the set button will send, and CopyFrom
    /// replaces it whenever a row is tapped.
    /// </summary>
    private AppMenuRankNameItem m_cur_rankname_item; // 現在の称号アイテム

    /// <summary>
    /// Delegate supplied through OnEvent; called only after a successful save while the friend menu
    /// room is active.
    /// </summary>
    private OnSelectBackEnd m_on_sel_back = null; // 選択後通知デリゲート
    #endregion

    /// <summary>
    /// Handle returned by the HTTP sequencer; the completion callback and the error handlers look
    /// up the request result through it.
    /// </summary>
    private int m_Com471_handle = -1;

    //-----------------------------------------------
    // 生成時呼び出し.
    //-----------------------------------------------
    public override void InitFirst(object data = null)
    {
        // If CUR_RANK_NAME_OBJ is set but has no AppMenuRankNameItem, InitFirst returns here and
        // the list's InitFirst request is never queued. When CUR_RANK_NAME_OBJ is null the list is
        // still set up, but selecting and saving do nothing because m_cur_rankname_item stays
        // null.
        if (CUR_RANK_NAME_OBJ != null)
        {
            m_cur_rankname_item = CUR_RANK_NAME_OBJ.GetComponent<AppMenuRankNameItem>();
            if (m_cur_rankname_item == null) { return; }
        }
        InitFirstRanknameList(); // 称号リスト初期化
    }

    //-----------------------------------------------
    // 称号リスト初期化
    //-----------------------------------------------
    private void InitFirstRanknameList()
    {
        if (RANK_NAME_LIST_COM == null) { return; }

        // The settings reach the list component as boxed request data, and its InitFirst unboxes
        // them, so the data must be exactly this struct type. btnGpPri and btnPri must match the
        // group and ids that InitializeButtonEvent and OnButtonEvent use. iconPath names the row
        // prefab that the list interface loads and measures.
        AppMenuRankNameListComponent.sSettingInfo setting = new AppMenuRankNameListComponent.sSettingInfo();
        setting.btnGpPri = (int)AppBtnEventGpPri.ePri.EtcRankName;
        setting.btnPri = (int)eButtonID.RankNameItem;
        setting.panelDepth = 1;
        setting.iconPath = "Prefabs/Menu/Etc/Profile/RankNameItem";
        // The list component picks this up in its own Update. Its InitFirst creates the interface
        // that its Initialize checks for, so this request has to be handled before the Initialize
        // request.
        AppRequestInfo.Instance().Add(REQUEST_NAME, AppMenuRankNameListComponent.REQUEST_NAME, (int)AppMenuRankNameListComponent.eRequestID.InitFirst, setting);
    }

    //-----------------------------------------------
    // 初期化.
    //-----------------------------------------------
    public override void Initialize(object data = null, cCallbackInfo callback = null)
    {
        GlobalMenu.AppGlobalMenu.Instance().ShowHelp(AppLocalize.GetInstance().GetMsg(2004));
        GlobalMenu.AppGlobalMenu.Instance().ShowPhoneInfo();

        // The button group is created before the list is filled, because list rows register
        // themselves into this same group as the table view builds them.
        InitializeButtonEvent();
        InitializeCurRankname(); // 現在の称号を初期化
        InitializeRanknameList(); // 称号リスト初期化
    }

    //-----------------------------------------------
    // 現在の称号を初期化
    //-----------------------------------------------
    private void InitializeCurRankname()
    {
        if (m_cur_rankname_item == null) { return; }

        // 現在の称号を取得
        AppRanknameUserData cur_rankname = null;
        AppUserData userdata = AppApplicationManager.GetUserDataInstance(); // ユーザデータのインスタンスを取得
        List<AppRanknameUserData> rankname_list = userdata.GetRanknameList(); // 現在の称号リストを取得
        // Linear search for the entry whose id equals the user's current rank name id; if none
        // matches, cur_rankname stays null and the display is hidden below.
        for (int i = 0; i < rankname_list.Count; i++)
        {
            int cur_code = userdata.GetCurRanknameId(); // 現在の称号番号を取得
            if (rankname_list[i].GetRanknameId() == cur_code)
            {
                cur_rankname = rankname_list[i];
                break;
            }
        }

        if (CUR_RANK_NAME_OBJ == null) { return; }
        if (cur_rankname == null)
        {
            // No current rank name: the display is hidden and the item keeps its earlier settings.
            CUR_RANK_NAME_OBJ.SetActive(false);
            return;
        }

        CUR_RANK_NAME_OBJ.SetActive(true);

        AppMenuRankNameItem.sSettingInfo setting = new AppMenuRankNameItem.sSettingInfo();
        setting.ranknameInfo = cur_rankname;
        // Loads the current rank name into the item, which also becomes the starting selection for
        // the set button.
        m_cur_rankname_item.InitItem(setting);
    }

    //-----------------------------------------------
    // 称号リスト初期化
    //-----------------------------------------------
    private void InitializeRanknameList()
    {
        if (RANK_NAME_LIST_COM == null) { return; }

        // Passes the user's rank name list reference itself; the list component stores it and
        // builds one row per entry, in order.
        List<AppRanknameUserData> list = AppApplicationManager.GetUserDataInstance().GetRanknameList();
        AppRequestInfo.Instance().Add(REQUEST_NAME, AppMenuRankNameListComponent.REQUEST_NAME, (int)AppMenuRankNameListComponent.eRequestID.Initialize, list);
    }

    //-----------------------------------------------
    // 解放時呼び出される処理.
    //-----------------------------------------------
    public override void OnDestroy()
    {
        DeleteButtonEvent();
    }

    //-----------------------------------------------
    // バックメニュー.
    //-----------------------------------------------
    public override void OnBackMenu()
    {
        // Back returns to the Profile page of the Etc menu.
        AppMenuEtcComponent.RequestChangeMenu(AppMenuEtcComponent.eMenuID.Profile, false, "AppMenuEtcComponent");
    }

    //-----------------------------------------------
    // ボタンイベントの初期化.
    //-----------------------------------------------
    public void InitializeButtonEvent()
    {
        int group_id = (int)AppBtnEventGpPri.ePri.EtcRankName;

        // グループ生成
        if (AppButtonEventManager.Instance().IsRegistGroupPri(group_id)) // 多重登録チェック
        {
            AppButtonEventManager.Instance().DeleteGroup(group_id); // 全て削除
        }
        AppButtonEventManager.Instance().CreateGroup(group_id, OnButtonEvent);

        // セット
        if (SET_BTN_OBJ != null)
        {
            AppButtonEventManager.Instance().RegistButton(group_id, (int)eButtonID.Set, SET_BTN_OBJ);
        }
    }

    //-----------------------------------------------
    // ボタンイベントの解放処理.
    //-----------------------------------------------
    public void DeleteButtonEvent()
    {
        // ボタン登録解除.
        int group_id = (int)AppBtnEventGpPri.ePri.EtcRankName;
        // Guarded so that DeleteGroup is not called when the group is already gone, for example
        // after another instance removed it.
        if (AppButtonEventManager.Instance().IsRegistGroupPri(group_id))
        {
            AppButtonEventManager.Instance().DeleteGroup(group_id);
        }
    }

    //-----------------------------------------------
    // リクエスト. (Response:  471)
    //-----------------------------------------------
    private void RequestCom471()
    {
        // Sends the id held by the current item, that is, the last row tapped or else the rank
        // name shown at Initialize. Nothing is sent when there is no item or it has no rank name.
        // Once the request starts, an alpha front filter with the Http flag blocks input until
        // OnCompleteRequestCom471 hides it.
        if (m_cur_rankname_item == null) { return; } // nullチェック

        AppSetRankNameRequest request = new AppSetRankNameRequest();

        // 称号番号
        AppRanknameUserData rankname = m_cur_rankname_item.GetSettingInfo().ranknameInfo;
        if (rankname == null) { return; }
        request.SetRankNameId(rankname.GetRanknameId());

        // リクエスト開始
        m_Com471_handle =
            AppMenuReqHttpSequencer.Instance().Request(
            request,
            AppHttpSequencer.eSequenceType.Default,
            OnCompleteRequestCom471,
            true);

        // UI操作禁止制御開始
        GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(
            GlobalMenu.eFilterType.Alpha,
            GlobalMenu.eFrontFilterFlgID.Http
            );
    }

    //-----------------------------------------------
    // リクエスト終了コールバック (Response:  471)
    //-----------------------------------------------
    private void OnCompleteRequestCom471()
    {
        // On success the player info is refreshed first so the new rank name shows, then the next
        // screen depends on which menu room is active; with neither room active only the filter is
        // hidden. The Http filter is hidden on the error path as well.
        if (AppMenuReqHttpSequencer.Instance().IsError(m_Com471_handle) == true) // エラーが発生したか
        {
            // エラーポップアップ
            AppMenuReqHttpSequencer.sReqInfo errInfo = new AppMenuReqHttpSequencer.sReqInfo();
            AppMenuReqHttpSequencer.Instance().GetRequestInfo(m_Com471_handle, out errInfo);
            OpenCom471_ErrorMessage(errInfo);
        }
        else
        {
            GlobalMenu.AppGlobalMenu.Instance().UpdatePlayerInfo(); // ユーザーデータを更新(特に称号が更新される)

            if (aeRoomManager.GetInstance().IsActiveRoom(AppRoomManager.ROOM_ID_ETC_MENU))
            {
                // プロフィールメニューへ戻る
                AppMenuEtcComponent.stMenuInfo etc_menu_info = new AppMenuEtcComponent.stMenuInfo();
                etc_menu_info.menuID = AppMenuEtcComponent.eMenuID.Profile;
                // The menu change is queued to AppMenuEtcComponent rather than called directly.
                AppRequestInfo.Instance().Add(REQUEST_NAME, AppMenuEtcComponent.REQUEST_NAME, (int)AppMenuEtcComponent.eRequestID.ChangeMenu, etc_menu_info);
            }
            else if (aeRoomManager.GetInstance().IsActiveRoom(AppRoomManager.ROOM_ID_FRIEND_MENU))
            {
                if (m_on_sel_back != null)
                {
                    m_on_sel_back(this);
                }
            }
        }
        // UI操作禁止制御終了
        GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);
    }

    //-----------------------------------------------
    // ボタン処理.
    //-----------------------------------------------
    private void OnButtonEvent(GameObject obj)
    {
        // Any object other than the set button is treated as a row; one without
        // AppMenuRankNameItem is ignored.
        if (SET_BTN_OBJ.Equals(obj)) // 設定ボタン
        {
            RequestCom471();
        }
        else // それ以外は称号アイテム
        {
            AppMenuRankNameItem item = obj.GetComponent<AppMenuRankNameItem>();
            if (item == null) { return; }

            if (m_cur_rankname_item == null) { return; } // nullチェック
            // Selecting only changes what the current item shows and will send; nothing is saved
            // until the set button is pressed.
            m_cur_rankname_item.CopyFrom(item); // 選択した称号をコピー
        }
    }

    //-----------------------------------------------
    // エラーポップアップを開く.
    //-----------------------------------------------
    private void OpenCom471_ErrorMessage(AppMenuReqHttpSequencer.sReqInfo info)
    {
        // タイトル画面へ戻す
        BackTitleCom471();
    }

    //-----------------------------------------------
    // タイトルへ戻る.
    //-----------------------------------------------
    private void BackTitleCom471()
    {
        // Re-reads the request info by handle. Without a sequencer this ends with no popup and no
        // room change. The INNER_RES_TO_TITLE code goes straight to the title connector; any other
        // code shows an OK popup that also leads there.
        AppMenuReqHttpSequencer.sReqInfo info = new AppMenuReqHttpSequencer.sReqInfo();
        AppMenuReqHttpSequencer.Instance().GetRequestInfo(m_Com471_handle, out info);

        if (info.httpInfo.httpSeq == null) { return; }
        if (info.httpInfo.httpSeq.GetErrCode() == aeHttpResult.eCode.INNER_RES_TO_TITLE.ToString())
        {
            aeRoomManager.GetInstance().ChangeRoom(AppRoomManager.CONNECTOR_ID_TO_TITLE);
        }
        else
        {
            CommonErrorPopUp(info);
        }
    }

    //-----------------------------------------------
    // エラーポップアップを開く.
    //-----------------------------------------------
    private void CommonErrorPopUp(AppMenuReqHttpSequencer.sReqInfo data)
    {
        // Message 1901 is formatted with the error code as its first argument.
        AppMessageBox.ShowOK(
            string.Empty,
            string.Format(AppLocalize.GetInstance().GetMsg(1901), data.httpInfo.httpSeq.GetErrCode()),
            new AppMessageBox.stButton(CommonErrorPopUpSelOK, AppMessageBox.stButton.eType.OK, false),
            new AppMessageBox.stBoxState("ScaleStart", true)
            );
    }

    //-----------------------------------------------
    // エラーポップアップOKボタン押下.
    //-----------------------------------------------
    private void CommonErrorPopUpSelOK()
    {
        // Hides the Normal-flag filter; the Http one was already hidden by the completion callback
        // after the popup opened.
        GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Normal);
        aeRoomManager.GetInstance().ChangeRoom(AppRoomManager.CONNECTOR_ID_TO_TITLE);
    }


    //-----------------------------------------------
    // 外部からのイベントを設定.
    //-----------------------------------------------
    public override void OnEvent(object data = null)
    {
        // Direct cast: null clears the delegate, and any type other than OnSelectBackEnd throws
        // InvalidCastException.
        m_on_sel_back = (OnSelectBackEnd)data;
    }

}
