/*
 * Shows error dialogs for failed server and data operations. Each OpenRequestErrorWnd method takes
 * an error code and an optional button callback, formats a localized message with that code, and
 * shows it. E0600 and E0601 show a single OK box, while the E91xx methods go through
 * ShowErrorWindowContactUs, which can add a Contact Us button. When the caller passes no callback,
 * the matching FuncOK method, which has an empty body, is used. Pressing Contact Us runs
 * FuncTransContactUs, which posts requests to other components and, outside the title scene,
 * changes room.
 */
using UnityEngine;




/// ====================================================================================================
/// <summary>
/// エラーなどの共通ウィンドウ処理
/// </summary>
/// ====================================================================================================
public class AppWindowEtcRequestError : aeMonoBehaviourBaseExtend
{
	/// <summary> サーバから取得に失敗した場合のエラー </summary>
    public static void OpenRequestErrorWndE0600( string error_code, AppMessageBox.stButton.ButtonCallback callback = null )
    {

        // A callback from the caller replaces the default one. Every method below makes the same
        // choice.
        AppMessageBox.stButton.ButtonCallback _call_back = null;
        if( callback == null ){
            _call_back = new AppMessageBox.stButton.ButtonCallback(FuncOKE0600);
        }else{
            _call_back = callback;
        }

        // The error code fills the first placeholder of message 1332. E0600 never offers Contact
        // Us.
        string msg = string.Format( AppLocalize.GetInstance().GetMsg(1332), error_code );
        AppMessageBox.ShowOK(  string.Empty, msg, 
            new AppMessageBox.stButton
            ( 
                  _call_back
                , AppMessageBox.stButton.eType.OK
            ),
            new AppMessageBox.stBoxState("ScaleStart", true));
    }

    /// <summary> 異常終了して以前のサーバデータが用いられた場合のエラー </summary>
    public static void OpenRequestErrorWndE0601( string error_code, AppMessageBox.stButton.ButtonCallback callback = null )
    {
        // Follows the same pattern as E0600, using message 1339 and FuncOKE0601 as the default
        // handler.
        AppMessageBox.stButton.ButtonCallback _call_back = null;
        if( callback == null ){
            _call_back = new AppMessageBox.stButton.ButtonCallback(FuncOKE0601);
        }else{
            _call_back = callback;
        }
        string msg = string.Format( AppLocalize.GetInstance().GetMsg(1339), error_code );
        AppMessageBox.ShowOK(  string.Empty, msg, 
            new AppMessageBox.stButton
            ( 
                _call_back
                , AppMessageBox.stButton.eType.OK
            ),
            new AppMessageBox.stBoxState("ScaleStart", true));
    }

    /// <summary> データに矛盾がある場合         </summary>
    public static void OpenRequestErrorWndE9101( string errorCode, AppMessageBox.stButton.ButtonCallback callback = null )
    {
        AppMessageBox.stButton.ButtonCallback _call_back = null;
        if( callback == null ){
            _call_back = new AppMessageBox.stButton.ButtonCallback(FuncOKE9101);
        }else{
            _call_back = callback;
        }

        // Message 1311 is shared with E9104 and E9108, so to the user these three codes differ
        // only in the code shown.
        string msg = string.Format( AppLocalize.GetInstance().GetMsg(1311), errorCode );
        // From E9101 on, every method routes through ShowErrorWindowContactUs, so Contact Us may
        // be offered.
        ShowErrorWindowContactUs(msg ,_call_back);
    }

    /// <summary> ダウンロードに失敗した場合     </summary>
    public static void OpenRequestErrorWndE9102( string errorCode, AppMessageBox.stButton.ButtonCallback callback = null )
    {
        AppMessageBox.stButton.ButtonCallback _call_back = null;
        if( callback == null ){
            _call_back = new AppMessageBox.stButton.ButtonCallback(FuncOKE9102);
        }else{
            _call_back = callback;
        }

        // Message 1335 is also used by E9103, E9107, E9109 and E9110.
        string msg = string.Format( AppLocalize.GetInstance().GetMsg(1335), errorCode );
        ShowErrorWindowContactUs(msg ,_call_back);
    }

    /// <summary> データのインストールに失敗した場合 </summary>
    public static void OpenRequestErrorWndE9103( string errorCode, AppMessageBox.stButton.ButtonCallback callback = null )
    {
        AppMessageBox.stButton.ButtonCallback _call_back = null;
        if( callback == null ){
            _call_back = new AppMessageBox.stButton.ButtonCallback(FuncOKE9103);
        }else{
            _call_back = callback;
        }

        // Uses the same message as E9102; only the error code and the default handler differ.
        string msg = string.Format( AppLocalize.GetInstance().GetMsg(1335), errorCode );
        ShowErrorWindowContactUs(msg ,_call_back);
    }

    /// <summary> データにエラーが混入している場合       </summary>
    public static void OpenRequestErrorWndE9104( string errorCode, AppMessageBox.stButton.ButtonCallback callback = null )
    {
        AppMessageBox.stButton.ButtonCallback _call_back = null;
        if( callback == null ){
            _call_back = new AppMessageBox.stButton.ButtonCallback(FuncOKE9104);
        }else{
            _call_back = callback;
        }

        string msg = string.Format( AppLocalize.GetInstance().GetMsg(1311), errorCode );
        ShowErrorWindowContactUs(msg ,_call_back);
    }

    /// <summary> インストール時にエラーが起こった場合   </summary>
    public static void OpenRequestErrorWndE9105( string errorCode, AppMessageBox.stButton.ButtonCallback callback = null )
    {
        AppMessageBox.stButton.ButtonCallback _call_back = null;
        if( callback == null ){
            _call_back = new AppMessageBox.stButton.ButtonCallback(FuncOKE9105);
        }else{
            _call_back = callback;
        }

        // E9105 and E9106 each use their own message, 1336 and 1337.
        string msg = string.Format( AppLocalize.GetInstance().GetMsg(1336), errorCode );
        ShowErrorWindowContactUs(msg ,_call_back);
    }

    /// <summary> データの置かれているパスにエラーが起こった場合 </summary>
    public static void OpenRequestErrorWndE9106( string errorCode, AppMessageBox.stButton.ButtonCallback callback = null )
    {
        AppMessageBox.stButton.ButtonCallback _call_back = null;
        if( callback == null ){
            _call_back = new AppMessageBox.stButton.ButtonCallback(FuncOKE9106);
        }else{
            _call_back = callback;
        }

        string msg = string.Format( AppLocalize.GetInstance().GetMsg(1337), errorCode );
        ShowErrorWindowContactUs(msg ,_call_back);
    }

    /// <summary> データリストの作成に失敗した場合       </summary>
    public static void OpenRequestErrorWndE9107( string errorCode, AppMessageBox.stButton.ButtonCallback callback = null )
    {
        AppMessageBox.stButton.ButtonCallback _call_back = null;
        if( callback == null ){
            _call_back = new AppMessageBox.stButton.ButtonCallback(FuncOKE9107);
        }else{
            _call_back = callback;
        }

        string msg = string.Format( AppLocalize.GetInstance().GetMsg(1335), errorCode );
        ShowErrorWindowContactUs(msg ,_call_back);
    }

    /// <summary> データのバージョンが矛盾していた場合   </summary>
    public static void OpenRequestErrorWndE9108( string errorCode, AppMessageBox.stButton.ButtonCallback callback = null )
    {
        AppMessageBox.stButton.ButtonCallback _call_back = null;
        if( callback == null ){
            _call_back = new AppMessageBox.stButton.ButtonCallback(FuncOKE9108);
        }else{
            _call_back = callback;
        }

        string msg = string.Format( AppLocalize.GetInstance().GetMsg(1311), errorCode );
        ShowErrorWindowContactUs(msg ,_call_back);
    }

    /// <summary> ファイルリストの作成に失敗した場合     </summary>
    public static void OpenRequestErrorWndE9109( string errorCode, AppMessageBox.stButton.ButtonCallback callback = null )
    {
        AppMessageBox.stButton.ButtonCallback _call_back = null;
        if( callback == null ){
            _call_back = new AppMessageBox.stButton.ButtonCallback(FuncOKE9109);
        }else{
            _call_back = callback;
        }

        string msg = string.Format( AppLocalize.GetInstance().GetMsg(1335), errorCode );
        ShowErrorWindowContactUs(msg ,_call_back);
    }

    /// <summary> アップデート時にエラーが発生した場合   </summary>
    public static void OpenRequestErrorWndE9110( string errorCode, AppMessageBox.stButton.ButtonCallback callback = null )
    {
        AppMessageBox.stButton.ButtonCallback _call_back = null;
        if( callback == null ){
            _call_back = new AppMessageBox.stButton.ButtonCallback(FuncOKE9110);
        }else{
            _call_back = callback;
        }

        string msg = string.Format( AppLocalize.GetInstance().GetMsg(1335), errorCode );
        ShowErrorWindowContactUs(msg ,_call_back);
    }

    /// <summary> ROM起動引数違反または端末の事前検査エラー </summary>
    public static void OpenRequestErrorWndE9111( string errorCode, AppMessageBox.stButton.ButtonCallback callback = null )
    {
        AppMessageBox.stButton.ButtonCallback _call_back = null;
        if( callback == null ){
            _call_back = new AppMessageBox.stButton.ButtonCallback(FuncOKE9111);
        }else{
            _call_back = callback;
        }

        // E9111 and E9112 share message 1344, and they differ only in their default handlers.
        string msg = string.Format( AppLocalize.GetInstance().GetMsg(1344), errorCode );
        ShowErrorWindowContactUs(msg ,_call_back);
    }

    /// <summary> 更新できないROMのため復旧 </summary>
    public static void OpenRequestErrorWndE9112( string errorCode, AppMessageBox.stButton.ButtonCallback callback = null )
    {
        AppMessageBox.stButton.ButtonCallback _call_back = null;
        if( callback == null ){
            _call_back = new AppMessageBox.stButton.ButtonCallback(FuncOKE9112);
        }else{
            _call_back = callback;
        }

        string msg = string.Format( AppLocalize.GetInstance().GetMsg(1344), errorCode );
        ShowErrorWindowContactUs(msg ,_call_back);
    }

    /// <summary>
    /// エラーウィンドウの表示
    /// </summary> 
    private static void ShowErrorWindowContactUs( string message,AppMessageBox.stButton.ButtonCallback func )
    {
        // Contact Us is offered everywhere except in the title scene when GetActivateInquiry
        // returns false. For example, in the title scene with that flag false, hasInquiryButton
        // becomes false and the OK-only branch runs with func as its handler.
        bool hasInquiryButton = true;
        if( Application.loadedLevel == (int)AppApplicationManager.eRoom.Title )
        {
            if( AppModuleConstHelper.GetActivateInquiry() == false )
            {
               hasInquiryButton = false;
            }
        }

        if (hasInquiryButton == true)
        {
            // In the two-button box, func is bound to Close, and Contact Us always runs
            // FuncTransContactUs, whichever callback the caller gave.
            AppMessageBox.ShowConfirm(string.Empty, message ,
                new AppMessageBox.stButton
                (
                    new AppMessageBox.stButton.ButtonCallback( FuncTransContactUs )
                    , AppMessageBox.stButton.eType.ContactUs),
                new AppMessageBox.stButton
                (
                    func
                    , AppMessageBox.stButton.eType.Close),
                new AppMessageBox.stBoxState("ScaleStart", true));
        }
        else
        {
            // Here func is bound to OK, so the caller's callback runs on the only button.
            AppMessageBox.ShowOK(string.Empty, message ,
                new AppMessageBox.stButton
                (
                    func
                    , AppMessageBox.stButton.eType.OK),
                new AppMessageBox.stBoxState("ScaleStart", true));
        }
    }
	
    /// <summary>
    /// エラーウィンドウOK押下
    /// </summary>
    private static void FuncOKE0600()
    {
    }

    /// <summary>
    /// The default handlers, one per code, all have empty bodies, so with no callback from the
    /// caller, pressing the button runs no extra code.
    /// </summary>
    private static void FuncOKE0601()
    {
    }
    private static void FuncOKE9101()
    {
    }
    private static void FuncOKE9102()
    {
    }
    private static void FuncOKE9103()
    {

    }

    private static void FuncOKE9104()
    {
    }
    private static void FuncOKE9105()
    {

    }

    private static void FuncOKE9106()
    {
    }
    private static void FuncOKE9107()
    {
    }

    private static void FuncOKE9108()
    {
    }

    private static void FuncOKE9109()
    {
    }

    private static void FuncOKE9110()
    {
    }

    private static void FuncOKE9111()
    {
    }

    private static void FuncOKE9112()
    {
    }

    /// <summary> お問い合わせ遷移 </summary>
    private static void FuncTransContactUs()
    {
        // Uses the same title-scene test as ShowErrorWindowContactUs, so the route depends on the
        // scene at the moment of the press.
        if( Application.loadedLevel == (int)AppApplicationManager.eRoom.Title )
        {
            // In the title scene, HttpErrorClose is posted to AppMenuDataTakeoverComponent and
            // ShowInquiry to AppMenuTitleRootComponent, both sent under AppMenuEtcComponent's
            // request name.
            AppRequestInfo.Instance().Add(AppMenuEtcComponent.REQUEST_NAME, "AppMenuDataTakeoverComponent", (int)AppMenuDataTakeoverComponent.eRequestID.HttpErrorClose);
            AppRequestInfo.Instance().Add(AppMenuEtcComponent.REQUEST_NAME, "AppMenuTitleRootComponent", (int)AppMenuTitleRootComponent.eRequestID.ShowInquiry);
        }
        else
        {
            // Outside the title scene, SetFirstMenu and TransRoom requests are posted with data 7,
            // and ChangeRoom is called with 25 only after both are queued.
            AppRequestInfo.Instance().Add(AppMenuEtcComponent.REQUEST_NAME, "AppRoomEtc", (int)AppRoomEtc.eRequestID.SetFirstMenu, 7);
            AppRequestInfo.Instance().Add(AppMenuEtcComponent.REQUEST_NAME, "AppRoomTransAnyRoom", (int)AppRoomTransAnyRoom.eRequestID.TransRoom, 7);
            
            GlobalMenu.AppGlobalMenu.Instance().ChangeRoom(25);
        }
    }

}
