/*
 * Shows the model-change screen with a takeover button and runs the takeover check. Initialize
 * shows help text ID 2010 and the phone-info button, registers the takeover button in the
 * EtcChangeModel button group, then fills and fits the message label and resets its scroll view.
 * Pressing the button sends a transit-user-info request, keeps its handle in m_Com031_handle and
 * shows an HTTP filter. The completion callback reads that handle to either switch to
 * CreatePassword or open an error window. OnDestroy deletes the button group.
 */
using UnityEngine;

/// <summary>
/// 機種変更の画面.
/// </summary>
public class AppMenuCautionChangeModelComponent : AppMonoBehaviourBaseMenuBaseExtend 
{
	/// <summary>
	/// 説明欄.
	/// </summary>
	[SerializeField]
	private UnityEngine.GameObject MESSAGE_AREA;
	
	[SerializeField]
	private aeNGUILabelExtend MESSAGE;


	/// <summary>
	/// 引継ぎボタン.
	/// </summary>
	[SerializeField]
	private GameObject TAKEOVER_BTN_OBJ;

	/// <summary>
	/// 引継ぎボタン.
	/// </summary>
	public enum eButtonID 
	{
		Takeover = 0,	// 引継ぎボタン.
	}

	private enum eStatusID 
	{
		Invalid = 0,	// 存在自体が無い.
		Standby,		// 存在する.
		ActionBase,		// 汎用.
		WaitRequest,	// リクエスト待ち.
		MenuEnd,		// 終了待ち.
	}
	
	// リクエスト名.
	public const string REQUEST_NAME = "AppMenuCautionChangeModelComponent";

	/// <summary>
	/// Handle of the latest request, set in RequestCom031 and read in OnCompleteRequestCom031, so
	/// the callback relies on a request having been sent; it stays -1 before that.
	/// </summary>
	private int     m_Com031_handle = -1;

	/// <summary>
	/// 起動時に呼ばれます.
	/// </summary>
	private void Awake()
	{
	}

	/// <summary>
	/// 機種変更の画面.
	/// </summary>
	/// <param name="data">Data.</param>
	/// <param name="callback">Callback.</param>
	public override void Initialize( object data = null, cCallbackInfo callback = null)
	{
		//ヘルプボタンを表示.
		GlobalMenu.AppGlobalMenu.Instance().ShowHelp( AppLocalize.GetInstance().GetMsg( 2010 ) );
		
		//電話帳ボタンを表示.
		GlobalMenu.AppGlobalMenu.Instance().ShowPhoneInfo();

		this.InitializeButtonEvent();

		this.InitializeItemList();
	}

	/// <summary>
	/// 削除時に呼ばれます.
	/// </summary>
	public override void OnDestroy()
	{
		this.DeleteButtonEvent();
	}

	/// <summary>
	/// 終了SE後に戻る処理.
	/// </summary>
	public override void OnBackMenu()
	{
		AppMenuEtcComponent.RequestChangeMenu(AppMenuEtcComponent.eMenuID.ChangeModelTop, false, AppMenuEtcComponent.REQUEST_NAME);
	}

	/// <summary>
	/// ボタンイベント初期化.
	/// </summary>
	public void InitializeButtonEvent() 
	{
		int BTN_GROUP = (int)AppBtnEventGpPri.ePri.EtcChangeModel;

		//グループが削除されていない場合は強制的に削除
		if (AppButtonEventManager.Instance().IsRegistGroupPri(BTN_GROUP)) {
			AppButtonEventManager.Instance().DeleteGroup(BTN_GROUP);
		}
		
		AppButtonEventManager.Instance().CreateGroup( BTN_GROUP, this.OnSelButton );
		
		// Without a takeover button object no button is registered, and the screen has nothing
		// that starts the request.
		if (this.TAKEOVER_BTN_OBJ != null) {
			AppButtonEventManager.Instance().RegistButton( BTN_GROUP, (int)eButtonID.Takeover, TAKEOVER_BTN_OBJ );
		}
	}

	/// <summary>
	/// ボタンイベント削除.
	/// </summary>
	public void DeleteButtonEvent()
	{
		AppButtonEventManager.Instance().DeleteGroup( (int)AppBtnEventGpPri.ePri.EtcChangeModel );
	}

	/// <summary>
	/// メニュー表示.
	/// </summary>
	private void InitializeItemList() 
	{
		this.MESSAGE.text = AppLocalize.GetInstance().GetMsg(1322);

		BoxCollider col = this.MESSAGE.gameObject.GetComponent<BoxCollider>();
		// Unlike the notice screen, y is centered at minus half the height: a 600×400 label gets
		// center (300, -200, 0), so the box spans downward from the label origin.
		col.center = new Vector3( this.MESSAGE.localSize.x / 2, - this.MESSAGE.localSize.y / 2, 0 );
		col.size = new Vector3( this.MESSAGE.localSize.x, this.MESSAGE.localSize.y, 1 );

		// スクロールパネル設定
		this.InitializePanelArea();
	}

	/// <summary>
	/// スクロールパネルの初期化.
	/// </summary>
	private void InitializePanelArea() {

		this.MESSAGE_AREA.GetComponent<UIScrollView>().ResetPosition();

		// Disabling the SpringPanel and zeroing its target and the scroll momentum keeps any
		// ongoing motion from carrying the content away from the reset position.
		SpringPanel springPanel = this.MESSAGE_AREA.GetComponent<SpringPanel>();
		if( springPanel != null )
		{
			springPanel.enabled = false;
			springPanel.target = Vector3.zero;
		}
		
		this.MESSAGE_AREA.GetComponent<UIScrollView>().currentMomentum = Vector3.zero;
	}

	/// <summary>
	/// ボタン受取時の処理.
	/// </summary>
	/// <param name="obj">Object.</param>
	private void OnSelButton(GameObject obj)
	{
		if (this.TAKEOVER_BTN_OBJ.Equals(obj))
		{
			RequestCom031();
		}
	}

	// リクエスト

	/// <summary>
	/// 機種変更許可リクエスト.
	/// </summary>
	private void RequestCom031()
	{
		// リクエスト設定.
		AppGetTransitUserInfoRequest request = new AppGetTransitUserInfoRequest();

		this.m_Com031_handle = AppMenuReqHttpSequencer.Instance().Request( request, AppHttpSequencer.eSequenceType.Default, OnCompleteRequestCom031 );

		// 通信中フィルター
		GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFilterType.Alpha, GlobalMenu.eFrontFilterFlgID.Http);
	}
	
	/// <summary>
	/// 機種変更許可リクエスト完了.
	/// </summary>
	private void OnCompleteRequestCom031()
	{
		// The HTTP filter is hidden after both branches, including when an error window or message
		// box opens.
		if( AppMenuReqHttpSequencer.Instance().IsError( this.m_Com031_handle ) )
		{
			AppMenuReqHttpSequencer.sReqInfo reqInfo = new AppMenuReqHttpSequencer.sReqInfo();
			AppMenuReqHttpSequencer.Instance().GetRequestInfo(this.m_Com031_handle, out reqInfo);
			OpenRequestErrorWindowCom031(reqInfo);
		}
		else
		{
			//そのまま続けて引継ぎ処理
			AppMenuEtcComponent.RequestChangeMenu(AppMenuEtcComponent.eMenuID.CreatePassword, false, AppMenuEtcComponent.REQUEST_NAME);
		}
		// 通信中フィルター
		GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);
	}

	/// <summary>
	/// OpenしますリクエストエラーウィンドウCOM031.
	/// </summary>
	/// <param name="reqInfo">Request info.</param>
	private void OpenRequestErrorWindowCom031(AppMenuReqHttpSequencer.sReqInfo reqInfo)
	{
		// With no HTTP sequence there is no error code to show, so no window opens.
		if( reqInfo.httpInfo.httpSeq == null )
		{
			return;
		}
		
		// エラーが返却されてないものは対象にならない
		if( reqInfo.httpInfo.httpSeq.GetErrCode().Equals( aeHttpResult.eCode.E9110.ToString() ) )
		{
			// リクエストエラーウィンドウ.
			AppWindowEtcRequestError.OpenRequestErrorWndE9110( aeHttpResult.eCode.E9110.ToString() );
		}
		else {
			// Every error code other than E9110 goes to the generic message box.
			this.CommonErrorPopUp( reqInfo );
		}
	}
	
	/// <summary>
	/// エラー時の共通ハンドリング.
	/// </summary>
	private void CommonErrorPopUp( AppMenuReqHttpSequencer.sReqInfo data )
	{	
		// Message ID 1901 is used as a format string with the error code as its argument; OK calls
		// CommonErrorPopUpSelOK.
		AppMessageBox.ShowOK(
		string.Empty, string.Format( AppLocalize.GetInstance().GetMsg( 1901 ), data.httpInfo.httpSeq.GetErrCode() ), 
			new AppMessageBox.stButton( CommonErrorPopUpSelOK, AppMessageBox.stButton.eType.OK ), 
			new AppMessageBox.stBoxState("ScaleStart", true)
		);
	}
	
	/// <summary>
	/// エラーハンドリングOK選択時
	/// </summary>
	private void CommonErrorPopUpSelOK() {

		// 通信中フィルター
		GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Normal);
		// After hiding the Normal filter, the game leaves this menu for the title room.
		aeRoomManager.GetInstance().ChangeRoom(AppRoomManager.CONNECTOR_ID_TO_TITLE);
	}
}
