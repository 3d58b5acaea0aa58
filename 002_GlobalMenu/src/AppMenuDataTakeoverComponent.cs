/*
 * Runs the account data takeover screen: the user enters an ID and password, Send checks them with
 * one HTTP request, and after one or two popups a second request performs the transfer. The state
 * sits in m_rno0 as an eStatus. Stay accepts input, and the Wait states block Send while a request
 * or popup is pending. Update acts only in Stay, where it recolours Send, and in
 * WaitShowTransitStartPopup. The credentials are captured at the first request and reused by the
 * second. Success and common errors end in the sSettingInfo callbacks when given, otherwise in a
 * room change.
 */
using UnityEngine;
using GlobalMenu;

public class AppMenuDataTakeoverComponent : AppMonoBehaviourBaseMenuBaseExtend
{
    public const string REQUEST_NAME = "AppMenuDataTakeoverComponent";

    /// <summary>
    /// Optional setup passed as Initialize data; without it, Clear gives the defaults: show help
    /// and phone info, no callbacks.
    /// </summary>
    public struct sSettingInfo
    {
        public bool isShowHelp;
        public bool isShowPhone;
        /// <summary>
        /// Called with this component once the transfer succeeds and its popup is closed; null
        /// means a room change instead.
        /// </summary>
        public OnSelectEnd onHttpComp;
        /// <summary>
        /// Called with this component after a common error is dismissed or an HttpErrorClose
        /// request arrives; null means a room change instead.
        /// </summary>
        public OnSelectEnd onHttpCommonErrEnd;

        public void Set(sSettingInfo info)
        {
            isShowHelp = info.isShowHelp;
            isShowPhone = info.isShowPhone;
            onHttpComp = info.onHttpComp;
            onHttpCommonErrEnd = info.onHttpCommonErrEnd;
        }

        public void Clear()
        {
            isShowHelp = true;
            isShowPhone = true;
            onHttpComp = null;
            onHttpCommonErrEnd = null;
        }
    }

    public enum eRequestID
    {
        /// <summary>
        /// Lets other code end an error through the same path as closing the common error popup.
        /// </summary>
        HttpErrorClose = 0
    }

    public enum eButtonID
    {
        Send = 0
    }

    private enum eStatus
    {
        Invalid = 0,
        Stay,
        WaitPassCheck,
        WaitPopup,
        WaitDataTakeover,
        WaitShowTransitStartPopup,
        Error
    }

    private sSettingInfo m_settingInfo;

    [SerializeField]
    private GameObject SEND_BUTTON_OBj;

    [SerializeField]
    private GameObject INPUT_USER_ID_OBJ;

    [SerializeField]
    private GameObject INPUT_PASSWORD_OBJ;

    /// <summary>
    /// Handles from the HTTP sequencer, -1 until a request is sent; the completion callbacks use
    /// them to read the error flag and the finished request.
    /// </summary>
    private int m_Com032_handle = -1;

    private int m_Com033_handle = -1;

    /// <summary>
    /// Taken from the input fields when Send is accepted, so the transfer request sends exactly
    /// what was checked even if the fields change meanwhile.
    /// </summary>
    private string m_user_id = string.Empty;

    private string m_password = string.Empty;

    public override void Initialize(object data = null, cCallbackInfo callback = null)
    {
        // Data must be a boxed sSettingInfo; any other type makes the unboxing cast throw.
        if (data != null)
        {
            m_settingInfo.Set((sSettingInfo)data);
        }
        else
        {
            m_settingInfo.Clear();
        }

        if (m_settingInfo.isShowHelp == true)
        {
            AppGlobalMenu.Instance().ShowHelp(AppLocalize.GetInstance().GetMsg(2012));
        }

        if (m_settingInfo.isShowPhone == true)
        {
            AppGlobalMenu.Instance().ShowPhoneInfo();
        }

        this.InitializeButtonEvent();

        // NGUIのInputを解除
        if (INPUT_USER_ID_OBJ != null)
        {
            UIInput inputComp = INPUT_USER_ID_OBJ.GetComponent<UIInput>();
            // A missing UIInput on either field returns from Initialize here, so the grey-out, the
            // switch to Stay and the clearing of cached credentials below do not run.
            if (inputComp == null) { return; }
            inputComp.value = string.Empty;
        }

        // NGUIのInputを解除
        if (INPUT_PASSWORD_OBJ != null)
        {
            UIInput inputComp = INPUT_PASSWORD_OBJ.GetComponent<UIInput>();
            if (inputComp == null) { return; }
            inputComp.value = string.Empty;
        }

        // 送信ボタンをグレーアウト
        if (SEND_BUTTON_OBj != null)
        {
            aeNGUISpriteExtend spriteComp = SEND_BUTTON_OBj.GetComponent<aeNGUISpriteExtend>();
            if (spriteComp != null)
            {
                // Send starts grey because both fields were just emptied; Update sets the colour
                // from then on.
                spriteComp.color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
            }
        }

        // Stay is the only state in which OnSelButton accepts a press.
        base.SetRno((int)eStatus.Stay, 0, 0);

        m_user_id = string.Empty;
        m_password = string.Empty;
    }

    public override void OnDestroy()
    {
        DeleteButtonEvent();
        AppRequestInfo.Instance().Delete(REQUEST_NAME);
    }

    private void Update()
    {
        UpdateRequest();
        switch ((eStatus)m_rno0)
        {
            case eStatus.Stay:
                {
                    // Recomputed every frame in Stay: both fields filled gives full white,
                    // otherwise half grey. The colour does not gate the press; RequestCom032
                    // repeats the input check.
                    aeNGUISpriteExtend spriteComp = SEND_BUTTON_OBj.GetComponent<aeNGUISpriteExtend>();
                    if (spriteComp != null)
                    {
                        if (IsInputComp() == true)
                        {
                            spriteComp.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                        }
                        else
                        {
                            spriteComp.color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
                        }
                    }
                }
                break;
            case eStatus.WaitPassCheck:
                break;
            case eStatus.WaitPopup:
                break;
            case eStatus.WaitDataTakeover:
                break;
            case eStatus.WaitShowTransitStartPopup:
                // ShowTransitStartPopup switches to WaitPopup, so this branch runs once, on the
                // frame after the device change is confirmed.
                ShowTransitStartPopup();
                break;
        }
    }

    private void UpdateRequest()
    {
        AppRequestInfoFactory.stRequestInfo stRequestInfo = default(AppRequestInfoFactory.stRequestInfo);
        // Drains every queued request for this screen each frame; unknown IDs are ignored.
        while (AppRequestInfo.Instance().Get(REQUEST_NAME, ref stRequestInfo))
        {
            eRequestID req_id = (eRequestID)stRequestInfo.detail.req_id;
            switch (req_id)
            {
                case eRequestID.HttpErrorClose:
                    CommonErrorPopUpSelOK();
                    break;
            }
        }
    }

    public override void OnBackMenu()
    {
        // Back returns to the change-model top page through AppMenuEtcComponent.
        AppMenuEtcComponent.RequestChangeMenu(AppMenuEtcComponent.eMenuID.ChangeModelTop, false, "AppMenuEtcComponent", null);
    }

    public void InitializeButtonEvent()
    {
        int kGroupID = (int)AppBtnEventGpPri.ePri.EtcChangeModel;
        // Recreating the group drops any registration left by the top page, which uses the same
        // group ID.
        if (AppButtonEventManager.Instance().IsRegistGroupPri(kGroupID) == true)
        {
            AppButtonEventManager.Instance().DeleteGroup(kGroupID);
        }

        // ボタンイベント新規生成
        AppButtonEventManager.Instance().CreateGroup(kGroupID, OnSelButton, null, 0.6f);

        // ボタンイベント登録
        if (SEND_BUTTON_OBj != null)
        {
            AppButtonEventManager.Instance().RegistButton(kGroupID, (int)eButtonID.Send, SEND_BUTTON_OBj);
        }
    }

    /// <summary>
    /// ボタンイベント削除
    /// </summary>
    public void DeleteButtonEvent()
    {
        // ボタンイベント削除
        AppButtonEventManager.Instance().DeleteGroup((int)AppBtnEventGpPri.ePri.EtcChangeModel);
    }

    /// <summary>
    /// 入力フォームが入力されたかどうかを取得
    /// </summary>
    /// <returns></returns>
    private bool IsInputComp()
    {
        // ユーザーIDフォームの入力チェック //
        UIInput userIDinputComp = INPUT_USER_ID_OBJ.GetComponent<UIInput>();
        // A field without a UIInput counts as not filled, as does a null or empty value;
        // whitespace alone counts as filled.
        if (userIDinputComp == null) { return false; }
        if (string.IsNullOrEmpty(userIDinputComp.value) == true) { return false; }

        // パスワードフォームの入力チェック //
        UIInput passwordinputComp = INPUT_PASSWORD_OBJ.GetComponent<UIInput>();
        if (passwordinputComp == null) { return false; }
        if (string.IsNullOrEmpty(passwordinputComp.value) == true) { return false; }

        return true;
    }

    private void OnSelButton(GameObject obj)
    {
        // Presses outside Stay are ignored, which blocks a second request while one is running or
        // a popup is open.
        if (m_rno0 != (uint)eStatus.Stay) return;

        if (SEND_BUTTON_OBj.Equals(obj) == true)
        {
            RequestCom032();
        }
        
    }

    private void FuncOK_DataSend()
    {
        RequestCom033();
    }

    private void FuncOK_InputError()
    {
    }

    private void FuncOK_CompleteDataSend()
    {
        // Back to Stay first, so the screen accepts input again if the callback leaves it open.
        base.SetRno((int)eStatus.Stay, 0, 0);

        if (m_settingInfo.onHttpComp == null)
        {
            aeRoomManager.GetInstance().ChangeRoom(24);
        }
        else
        {
            m_settingInfo.onHttpComp(this);
        }
    }

    private void RequestCom032()
    {
        // Null objects, empty fields or missing UIInput components make Send do nothing, and the
        // state stays at Stay.
        if( INPUT_USER_ID_OBJ == null ) { return; }
        if (INPUT_PASSWORD_OBJ == null) { return; }
        if (IsInputComp() == false) return;

        UIInput userIDinputComp = INPUT_USER_ID_OBJ.GetComponent<UIInput>();
        if (userIDinputComp == null) { return; }
        UIInput passwordinputComp = INPUT_PASSWORD_OBJ.GetComponent<UIInput>();
        if (passwordinputComp == null) { return; }

        AppGlobalMenu.Instance().ShowFrontFilter(eFilterType.Alpha, eFrontFilterFlgID.Http, null);

        // Leaving Stay before the request goes out makes further Send presses ignored until a
        // completion path resets the state.
        base.SetRno((int)eStatus.WaitPassCheck, 0, 0);
     
        m_user_id = userIDinputComp.value;
        m_password = passwordinputComp.value;

        // ① 移行可能かリクエスト
        AppGetExistTransitPasswordRequest request = new AppGetExistTransitPasswordRequest();
        request.SetPlayerId(m_user_id);
        request.SetPassword(m_password);
        m_Com032_handle = AppMenuReqHttpSequencer.Instance().Request(request,
            AppHttpSequencer.eSequenceType.Default,
            OnCompleteRequestCom032, true);
    }

    private void RequestCom033()
    {
        // Sends the credentials cached by RequestCom032 rather than reading the fields again.
        base.SetRno((int)eStatus.WaitDataTakeover, 0, 0);

        // ② 移行リクエスト
        AppTransitUserRequest request = new AppTransitUserRequest();
        request.SetPlayerId(m_user_id);
        request.SetPassword(m_password);
        m_Com033_handle = AppMenuReqHttpSequencer.Instance().Request(request,
            AppHttpSequencer.eSequenceType.Default,
            OnCompleteRequestCom033, true);

        AppGlobalMenu.Instance().ShowFrontFilter(eFilterType.Alpha, eFrontFilterFlgID.Http, null);
    }

    private void OnCompleteRequestCom032()
    {
        // On error the state becomes Error, and the error window handler normally sets it back to
        // Stay. On success the finished request is read back to see whether a device change needs
        // confirming.
        if (AppMenuReqHttpSequencer.Instance().IsError(m_Com032_handle) == true)
        {
            base.SetRno((int)eStatus.Error, 0, 0);
            AppMenuReqHttpSequencer.sReqInfo httpInfo = new AppMenuReqHttpSequencer.sReqInfo();
            AppMenuReqHttpSequencer.Instance().GetRequestInfo(m_Com032_handle, out httpInfo);

            OpenRequestErrorWndCom032(httpInfo);
        }
        else
        {
            AppMenuReqHttpSequencer.sReqInfo httpInfo = new AppMenuReqHttpSequencer.sReqInfo();
            AppMenuReqHttpSequencer.Instance().GetRequestInfo(m_Com032_handle, out httpInfo);
            AppGetExistTransitPasswordRequest request = (AppGetExistTransitPasswordRequest)(httpInfo.httpInfo.request);
            // Yes moves to WaitShowTransitStartPopup, so Update opens the start popup on a later
            // frame; No returns to Stay without sending anything.
            if (request.IsTransitDeviceChange() == true)
            {
                AppMessageBox.ShowConfirm(string.Empty, AppLocalize.GetInstance().GetMsg(1345),
                    new AppMessageBox.stButton(OnEndTransitPopupYes, AppMessageBox.stButton.eType.Yes, false),
                    new AppMessageBox.stButton(OnEndTransitPopupNo, AppMessageBox.stButton.eType.No, false),
                    new AppMessageBox.stBoxState("ScaleStart", true));
            }
            else
            {
                ShowTransitStartPopup();
            }
        }

        // Hidden on both branches, since RequestCom032 showed it before sending.
        AppGlobalMenu.Instance().HideFrontFilter(eFrontFilterFlgID.Http);

    }

    private void OnEndTransitPopupYes()
    {
        base.SetRno((int)eStatus.WaitShowTransitStartPopup, 0, 0);
    }

    private void OnEndTransitPopupNo()
    {
        base.SetRno((int)eStatus.Stay, 0, 0);
    }

    private void ShowTransitStartPopup()
    {
        string msg = AppLocalize.GetInstance().GetMsg(1312);
        // Its OK button calls FuncOK_DataSend, which sends the transfer request; the state is
        // WaitPopup until then.
        AppMessageBox.ShowOK(string.Empty, msg,
            new AppMessageBox.stButton(FuncOK_DataSend, AppMessageBox.stButton.eType.OK, false),
            new AppMessageBox.stBoxState("ScaleStart", true));
        base.SetRno((int)eStatus.WaitPopup, 0, 0);
    }

    private void OnCompleteRequestCom033()
    {
        // Errors go through OpenRequestErrorWndCom033; success shows a completion popup whose OK
        // runs FuncOK_CompleteDataSend.
        if (AppMenuReqHttpSequencer.Instance().IsError(m_Com033_handle) == true)
        {
            base.SetRno((int)eStatus.Error, 0, 0);
            AppMenuReqHttpSequencer.sReqInfo httpInfo = new AppMenuReqHttpSequencer.sReqInfo();
            AppMenuReqHttpSequencer.Instance().GetRequestInfo(m_Com033_handle, out httpInfo);

            OpenRequestErrorWndCom033(httpInfo);
        }
        else
        {
            string msg = AppLocalize.GetInstance().GetMsg(1313);
            AppMessageBox.ShowOK(string.Empty, msg,
            new AppMessageBox.stButton(FuncOK_CompleteDataSend, AppMessageBox.stButton.eType.OK, false),
            new AppMessageBox.stBoxState("ScaleStart", true));
            base.SetRno((int)eStatus.WaitPopup, 0, 0);
        }

        AppGlobalMenu.Instance().HideFrontFilter(eFrontFilterFlgID.Http);
    }

    private void OpenRequestErrorWndCom032(AppMenuReqHttpSequencer.sReqInfo reqInfo)
    {
        // Without an HTTP sequence no code can be read, so no window opens and the state stays
        // Error, where Send presses are ignored.
        if(reqInfo.httpInfo.httpSeq == null){ return; } 

        // Set to Stay before any window opens, so the user can retry after closing it.
        base.SetRno((int)eStatus.Stay, 0, 0);

        // Codes are matched as strings against enum names. INNER_RES_TO_TITLE skips any popup and
        // goes straight to the common error exit, each listed code opens its own window with no
        // callback, and any other code gets the general popup.
        if (reqInfo.httpInfo.httpSeq.GetErrCode().Equals(aeHttpResult.eCode.INNER_RES_TO_TITLE.ToString()) == true)
        {
            CommonErrorPopUpSelOK();
        }
        else if (reqInfo.httpInfo.httpSeq.GetErrCode().Equals(aeHttpResult.eCode.E9101.ToString()) == true)
        {
            AppWindowEtcRequestError.OpenRequestErrorWndE9101(aeHttpResult.eCode.E9101.ToString(), null);
        }
        else if (reqInfo.httpInfo.httpSeq.GetErrCode().Equals(aeHttpResult.eCode.E9102.ToString()) == true)
        {
            AppWindowEtcRequestError.OpenRequestErrorWndE9102(aeHttpResult.eCode.E9102.ToString(), null);
        }
        else if (reqInfo.httpInfo.httpSeq.GetErrCode().Equals(aeHttpResult.eCode.E9103.ToString()) == true)
        {
            AppWindowEtcRequestError.OpenRequestErrorWndE9103(aeHttpResult.eCode.E9103.ToString(), null);
        }
        else if (reqInfo.httpInfo.httpSeq.GetErrCode().Equals(aeHttpResult.eCode.E9104.ToString()) == true)
        {
            AppWindowEtcRequestError.OpenRequestErrorWndE9104(aeHttpResult.eCode.E9104.ToString(), null);
        }
        else if (reqInfo.httpInfo.httpSeq.GetErrCode().Equals(aeHttpResult.eCode.E9105.ToString()) == true)
        {
            AppWindowEtcRequestError.OpenRequestErrorWndE9105(aeHttpResult.eCode.E9105.ToString(), null);
        }
        else if (reqInfo.httpInfo.httpSeq.GetErrCode().Equals(aeHttpResult.eCode.E9106.ToString()) == true)
        {
            AppWindowEtcRequestError.OpenRequestErrorWndE9106(aeHttpResult.eCode.E9106.ToString(), null);
        }
        else if (reqInfo.httpInfo.httpSeq.GetErrCode().Equals(aeHttpResult.eCode.E9111.ToString()) == true)
        {
            AppWindowEtcRequestError.OpenRequestErrorWndE9111(aeHttpResult.eCode.E9111.ToString(), null);
        }
        else
        {
            CommonErrorPopUp(reqInfo);
        }
    }

    private void OpenRequestErrorWndCom033(AppMenuReqHttpSequencer.sReqInfo reqInfo)
    {
        base.SetRno((int)eStatus.Stay, 0, 0);

        // Same matching as for the check request, with the codes that apply to the transfer
        // request.
        if (reqInfo.httpInfo.httpSeq.GetErrCode().Equals(aeHttpResult.eCode.INNER_RES_TO_TITLE.ToString()) == true)
        {
            CommonErrorPopUpSelOK();
        }
        else if (reqInfo.httpInfo.httpSeq.GetErrCode().Equals(aeHttpResult.eCode.E9107.ToString()) == true)
        {
            AppWindowEtcRequestError.OpenRequestErrorWndE9107(aeHttpResult.eCode.E9107.ToString(), null);
        }
        else if (reqInfo.httpInfo.httpSeq.GetErrCode().Equals(aeHttpResult.eCode.E9108.ToString()) == true)
        {
            AppWindowEtcRequestError.OpenRequestErrorWndE9108(aeHttpResult.eCode.E9108.ToString(), null);
        }
        else if (reqInfo.httpInfo.httpSeq.GetErrCode().Equals(aeHttpResult.eCode.E9109.ToString()) == true)
        {
            AppWindowEtcRequestError.OpenRequestErrorWndE9109(aeHttpResult.eCode.E9109.ToString(), null);
        }
        else if (reqInfo.httpInfo.httpSeq.GetErrCode().Equals(aeHttpResult.eCode.E9112.ToString()) == true)
        {
            AppWindowEtcRequestError.OpenRequestErrorWndE9112(aeHttpResult.eCode.E9112.ToString(), null);
        }
        else
        {
            CommonErrorPopUp(reqInfo);
        }
    }

    private void CommonErrorPopUp(AppMenuReqHttpSequencer.sReqInfo data)
    {
        // The message template is filled with the error code string, and OK runs
        // CommonErrorPopUpSelOK.
        AppMessageBox.ShowOK(string.Empty, string.Format(AppLocalize.GetInstance().GetMsg(1901), data.httpInfo.httpSeq.GetErrCode()), 
            new AppMessageBox.stButton(CommonErrorPopUpSelOK, AppMessageBox.stButton.eType.OK, false),
            new AppMessageBox.stBoxState("ScaleStart", true));
    }

    private void CommonErrorPopUpSelOK()
    {
        // This hides the Normal filter; the completion handlers hide the Http one. After it, the
        // callback runs if given, otherwise the room changes.
        AppGlobalMenu.Instance().HideFrontFilter(eFrontFilterFlgID.Normal);
        if(m_settingInfo.onHttpCommonErrEnd == null){
            aeRoomManager.GetInstance().ChangeRoom(24);
        }
        else{
            m_settingInfo.onHttpCommonErrEnd(this);
        }
    }
}
