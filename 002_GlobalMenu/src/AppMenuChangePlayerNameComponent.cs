/*
 * Lets the player type a new name and sends it to the server, in Tutorial mode (non-null data) or
 * Etc mode (null data, opened from the menu). Initialize fills the input with the stored name,
 * puts the character limit into the label's placeholder and registers the OK button. Update then
 * enables OK only while the trimmed input is non-empty. m_state decides whether presses count; in
 * Tutorial it stays NaviWait until the navi closes. OK sends the request and shows the Http
 * filter, and OnCompleteRequestCom006 hides that filter and then either reports the error or
 * finishes according to the mode.
 */
using System;
using UnityEngine;

/*==========================================================================
 *
 * @brief  AppMenuChangePlayerNameComponent
 *
 * @date   2015/07/14
 *
 ==========================================================================*/
public class AppMenuChangePlayerNameComponent : AppMonoBehaviourBaseMenuBaseExtend
{
    /*==========================================================================
     * define
     */
    public const string REQUEST_NAME = "AppMenuChangePlayerNameComponent";

    //! 最大文字数.
    private const int MAX_CHARACTER = 12;

	/// <summary>
	/// Id under which OK_BTN_OBJ is registered in the button group; OnSelButton matches the pressed
	/// object, not this id.
	/// </summary>
	private enum eButtonID
	{
		OK,
	};
    /*==========================================================================
     * field
     */
    //! OKボタンオブジェクト.
	[SerializeField] GameObject OK_BTN_OBJ;
    //! 入力ボタンオブジェクト.
    [SerializeField] GameObject INPUT_BTN_OBJ;
    //! テキストオブジェクト.
    [SerializeField] GameObject TEXT_OBJ;

    /// <summary>
    /// Chosen in Initialize: a non-null data argument is unboxed to this enum and null gives Etc.
    /// The mode also decides what a successful request does.
    /// </summary>
    public enum eMode {
        Tutorial = 0,
        Etc,
    };

    //! モード.
    private eMode m_mode;

    //! 状態.
    private enum eState
    {
        /// <summary>
        /// Invalid after Release, NaviWait while the tutorial navi is on screen, and Action once
        /// presses are acted on; only Action lets OnSelButton send.
        /// </summary>
        Invalid = 0,
        NaviWait,
        Action
    }

    //! 状態.
    private eState m_state = eState.Invalid;

    //! 共通通信Handle.
    private int m_Com006_handle = -1;

    /*==========================================================================
     * private method
     */

    /**
     * @brief OKボタンの入力監視.
     */
    public void Update()
    {
        //入力がなければボタン非有効.
        if (this.OK_BTN_OBJ != null && this.INPUT_BTN_OBJ != null)
        {
            // Runs every frame; when either object or the UIInput is missing, the button is left
            // in whatever state it already had.
            UIInput input = this.INPUT_BTN_OBJ.GetComponent<UIInput>();

            if (input != null)
            {
                // Trimmed only for this check: "  " trims to empty and disables OK, while " ab "
                // enables it.
                string str = input.value.Trim();

                if (!string.IsNullOrEmpty(str))
                {
                    AppModuleSpriteHelper.SetButtonActive(this.OK_BTN_OBJ, true);
                    AppModuleSpriteHelper.SetButtonColor(this.OK_BTN_OBJ, AppModuleSpriteHelper.eButtonColor.ClearColor);
                }
                else {
                    AppModuleSpriteHelper.SetButtonActive(this.OK_BTN_OBJ, false);
                    AppModuleSpriteHelper.SetButtonColor(this.OK_BTN_OBJ, AppModuleSpriteHelper.eButtonColor.HalfColor);
                }
            }
        }
    }

    /**
     * @brief 初期化.
     */
    public override void Initialize(object data = null, cCallbackInfo callback = null)
    {
        //チュートリアル移行の判定.
        if (data == null)
        {
            // Null data means the screen was opened from the menu, so only this path also shows
            // the help text and phone info.
            this.m_mode = eMode.Etc;

            //ヘルプ.
            GlobalMenu.AppGlobalMenu.Instance().ShowHelp( AppLocalize.GetInstance().GetMsg(2003) );

            //情報.
            GlobalMenu.AppGlobalMenu.Instance().ShowPhoneInfo();
        }
        else
        {
            // The boxed value must unbox to eMode; for example, a boxed eMode.Tutorial selects the
            // tutorial path below.
            this.m_mode = (eMode)data;
        }

        // チュートリアルからの場合はnull去れる可能性がある.
        if (callback != null)
        {
            // Only a non-null callback replaces the stored one, so an earlier m_callbackInfo
            // survives a call without one; Tutorial success later calls its onSelEnd.
            m_callbackInfo = callback;
        }

        //UI更新.
        aeNGUILabelExtend label = this.TEXT_OBJ.GetComponent<aeNGUILabelExtend>();
        
        if (label == null)
        {
            // Without the label component Initialize stops here, so the input is not filled and
            // the button group is not registered.
            return;
        }

        //最大文字数をセット.
        string source = label.text;
        System.Object[] strs = new System.Object[]{ MAX_CHARACTER };
        // The label's own text is the format string: "Up to {0}" becomes "Up to 12". After this
        // the placeholder is gone, so a later Initialize leaves the text unchanged.
        string dest = string.Format(source, strs);
        label.text = dest;

        //チュートリアルの場合.
        if ( this.m_mode == eMode.Tutorial )
        {
            UIInput input = this.INPUT_BTN_OBJ.GetComponent<UIInput>();
            if (input == null)
            {
                return;
            }

            // A null or empty stored name is replaced by the default first name from
            // AppModuleConstHelper; otherwise the current name is pre-filled.
            if (AppApplicationManager.GetUserDataInstance().GetPlayerName() == null || AppApplicationManager.GetUserDataInstance().GetPlayerName() == string.Empty)
            {
                input.value = AppModuleConstHelper.GetFirstUserName();
            }
            else
            {
                input.value = AppApplicationManager.GetUserDataInstance().GetPlayerName();
            }

            //Navi表示.
            this.m_state = eState.NaviWait;

            // A single message is shown, converted to the array that stNaviInfo takes.
            aeList<string> messages = new aeList<string>(32);
            messages.Add(AppLocalize.GetInstance().GetMsg(3001));

            AppModuleNavi.stNaviInfo naviInfo = new AppModuleNavi.stNaviInfo(
                AppModuleNavi.eNaviIconType.CharacterB,
                AppModuleNavi.eNaviMessageType.Right,
                messages.ToArray(),
                new Vector3(-330, -700, 0)
            );
               
            // OK presses are ignored until this navi ends and OnNaviEnd switches the state to
            // Action.
            AppModuleNavi.Show(naviInfo, new AppModuleNavi.stFilterInfo(true), OnNaviEnd);

        }else{
            //リストから.
            UIInput input = this.INPUT_BTN_OBJ.GetComponent<UIInput>();
            if (input == null)
            {
               return;
            }
            // From the menu the current name is shown and presses are accepted at once, with no
            // navi step.
            input.value = AppApplicationManager.GetUserDataInstance().GetPlayerName();

            //即反映.
            this.m_state = eState.Action;
        }

        //ボタンイベントの初期化.
        InitializeButtonEvent();
    }

    /// <summary>
    /// 破棄
    /// </summary>
    /// <returns>void</returns>
	public override void OnDestroy()
    {
		// Base cleanup runs first; Release then resets the state and removes this screen's button
		// group even if no caller released it.
		base.OnDestroy();

        // 頼まれてないけど破棄タイミングでリリースしておく.
        this.Release();
    }

    /// <summary>
    /// リリース.
    /// </summary>
    /// <returns>void</returns>
    public void Release()
    {
        // Setting Invalid makes OnSelButton ignore any press that arrives after release.
        m_state = eState.Invalid;

        //ボタンイベント削除.
        DeleteButtonEvent();
    }

    /// <summary>
    /// 戻るボタンが押されたら.
    /// </summary>
    /// <returns>void</returns>
    public override void OnBackMenu()
    {
        // Back always returns to the Profile screen of AppMenuEtcComponent, whatever the mode.
        AppMenuEtcComponent.RequestChangeMenu(AppMenuEtcComponent.eMenuID.Profile);
    }

    /// <summary>
    /// ボタンイベントの初期化.
    /// </summary>
    /// <returns>void</returns>
    public void InitializeButtonEvent()
    {
        int groupType = (int)AppBtnEventGpPri.ePri.EtcPlayerName;

        // An existing group with this priority is deleted first, so repeated Initialize calls
        // leave one group whose callback is this instance's OnSelButton.
        if( AppButtonEventManager.Instance().IsRegistGroupPri(groupType) )
        {
            AppButtonEventManager.Instance().DeleteGroup(groupType);
        }

        // ボタンの初期化.
        AppButtonEventManager.Instance().CreateGroup(
            groupType, // ボタングループのタイプ.
            this.OnSelButton,
            null,
			0.6f
        );

        // ボタン登録.
        if ( this.OK_BTN_OBJ != null ){
            AppButtonEventManager.Instance().RegistButton(groupType, (int)eButtonID.OK, this.OK_BTN_OBJ);
        }
    }

    /// <summary>
    /// ボタンイベント 削除
    /// </summary>
    /// <returns>void</returns>
    public void DeleteButtonEvent()
    {
        // Deletes by the same priority InitializeButtonEvent used, whichever instance created the
        // group.
        AppButtonEventManager.Instance().DeleteGroup((int)AppBtnEventGpPri.ePri.EtcPlayerName);
    }

    /// <summary>
    /// ボタンが押された時に呼ばれます.
    /// </summary>
    /// <param name="obj">ボタンオブジェクト.</param>
    private void OnSelButton(UnityEngine.GameObject obj)
    {
        // Presses in NaviWait or after Release are dropped, so OK cannot send while the tutorial
        // navi is showing.
        if( m_state != eState.Action )
        {
            return;
        }

        if (this.OK_BTN_OBJ.Equals(obj))
        {
            this.RequestCom006();
        }
    }

    /// <summary>
    /// Navi表示終了.
    /// </summary>
    /// <returns>void</returns>
    private void OnNaviEnd()
    {
        this.m_state = eState.Action;
    }

    // ====================================================================================

    /// <summary>
    /// COM006リクエスト送信.
    /// </summary>
    private void RequestCom006()
    {
        UIInput input = this.INPUT_BTN_OBJ.GetComponent<UIInput>();
        if( input == null ){
            return;
        }

        // The raw value is sent with surrounding spaces included; only Update's enable check trims
        // it.
        string value = input.value;

        // リクエスト作る
        AppUpdateUserNameRequest request = new AppUpdateUserNameRequest();
        // The handle returned by Request below is kept in m_Com006_handle; OnCompleteRequestCom006
        // and BackTitleCom006 look the result up through it.
        request.SetPlayerName(value);

        // リクエスト送信.
        m_Com006_handle = AppMenuReqHttpSequencer.Instance().Request(request, AppHttpSequencer.eSequenceType.Default, OnCompleteRequestCom006, true);

        // フィルター.
        GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter( GlobalMenu.eFilterType.Alpha, GlobalMenu.eFrontFilterFlgID.Http );
    }

    /// <summary>
    /// リクエスト制通完了
    /// </summary>
    void OnCompleteRequestCom006()
    {
        // フィルター.
        GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter( GlobalMenu.eFrontFilterFlgID.Http );

        // The Http filter is hidden before branching, so it is gone on both the error and success
        // paths; the Normal filter is hidden only in CommonErrorPopUpSelOK.
        if( AppMenuReqHttpSequencer.Instance().IsError(m_Com006_handle) )
        {
            // エラーあり.
            AppMenuReqHttpSequencer.sReqInfo Com006_info = new AppMenuReqHttpSequencer.sReqInfo();
            // Fetches the request's details by handle so that the HTTP error code can be read.
            AppMenuReqHttpSequencer.Instance().GetRequestInfo(m_Com006_handle, out Com006_info);

            // 失敗時のエラーコード表示.
            this.OpenCom006_ErrorMessage(Com006_info);

        }else{
            // エラーなし.
            GlobalMenu.AppGlobalMenu.Instance().UpdatePlayerInfo();

            // Success first refreshes the global player info, then the mode decides where to go.
            switch( m_mode)
            {
                case eMode.Tutorial:
                    {
                        // In Tutorial mode the caller's onSelEnd is the only way forward; with no
                        // callback stored, nothing further happens after success.
                        if (m_callbackInfo != null && m_callbackInfo.onSelEnd != null)
                        {
                            m_callbackInfo.onSelEnd(null);
                        }
                    }
                    break;

                case eMode.Etc:
                    {
                        // From the menu, success goes back to Profile, the same target as
                        // OnBackMenu.
                        AppMenuEtcComponent.RequestChangeMenu(AppMenuEtcComponent.eMenuID.Profile);
                    }
                    break;
            };
        }
    }

    #region ==== エラー処理 ====

    /// <summary>
    /// Com006 リクエスト失敗時のエラーコード表示.
    /// </summary>
    /// <param name="info"></param>
    private void OpenCom006_ErrorMessage(AppMenuReqHttpSequencer.sReqInfo info)
    {
        //HTTP エラーコード取得.
        string error_code = info.httpInfo.httpSeq.GetErrCode();

        // Codes are compared with enum member names from ToString, so eCode.E0600 gives "E0600".
        // These two codes get their own windows, and every other code goes to BackTitleCom006.
        if ( error_code == aeHttpResult.eCode.E0600.ToString() )
        {
            AppWindowEtcRequestError.OpenRequestErrorWndE0600( error_code, null );
        }else if( error_code == aeHttpResult.eCode.E0601.ToString() )
        {
            AppWindowEtcRequestError.OpenRequestErrorWndE0601( error_code, null );
        }
        else
        {
            // エラー画面を開く.
            this.BackTitleCom006();
        }
    }

    /// <summary>
    /// Com006 リクエスト失敗時.
    /// </summary>
    private void BackTitleCom006()
    {
        // Com006のエラー情報取得.
        AppMenuReqHttpSequencer.sReqInfo info = new AppMenuReqHttpSequencer.sReqInfo();
        AppMenuReqHttpSequencer.Instance().GetRequestInfo( m_Com006_handle, out info );

        // Without an http sequence there is no error code to read, so nothing is shown.
        if ( info.httpInfo.httpSeq == null ) {
            // ありえないので処理通さない.
            return;
        }

        // INNER_RES_TO_TITLE changes to the title room at once; any other code first shows a popup
        // whose OK does the same.
        if ( info.httpInfo.httpSeq.GetErrCode() == aeHttpResult.eCode.INNER_RES_TO_TITLE.ToString() ) {
            aeRoomManager.GetInstance().ChangeRoom( AppRoomManager.CONNECTOR_ID_TO_TITLE );
        } else {
            // エラーポップアップ を表示.
            this.CommonErrorPopUp( info );
        }
    }

    #endregion


    #region ==== エラーメッセージ ====

    /// <summary>
    /// 共通エラーポップアップ 表示.
    /// </summary>
    /// <param name="data"></param>
    private void CommonErrorPopUp(AppMenuReqHttpSequencer.sReqInfo data)
    {
        // エラーコード付きメッセージを表示.
        AppMessageBox.ShowOK(
            string.Empty,
            string.Format( AppLocalize.GetInstance().GetMsg(1901), data.httpInfo.httpSeq.GetErrCode() ),
            new AppMessageBox.stButton(CommonErrorPopUpSelOK, AppMessageBox.stButton.eType.OK, false),
            new AppMessageBox.stBoxState("ScaleStart", true)
        );
    }

    /// <summary>
    /// OKボタン押された後タイトルに戻る.
    /// </summary>
    private void CommonErrorPopUpSelOK()
    {
        // Hides the Normal front filter, not the Http one, before changing to the title room.
        GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Normal);
    
        // エラーならタイトルへ戻る.
        aeRoomManager.GetInstance().ChangeRoom(AppRoomManager.CONNECTOR_ID_TO_TITLE);
    }

    #endregion
};
