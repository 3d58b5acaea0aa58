/*
 * Runs the friend-request step of the battle result for the unit in slot PT2. Setup fills in the
 * icon and the messages, chooses which buttons to show, registers the button and back-key
 * handlers, and sets m_state to Initialized. Pressing Yes sends a friend request over HTTP unless
 * that unit is already a friend, an event support unit or an NPC support unit. The response then
 * ends the step, shows an error box whose OK ends it, or, on E0325, sends a commit request.
 * Callers poll IsEnd, IsMaintenance, IsDiskFull and IsError, and m_state stays WaitResponse while
 * a request or an error box is open.
 */
using UnityEngine;

/// <summary>
/// バトルサポート結果（サポート申請のみ）のコンポーネント
/// </summary>
public class AppBattleResultSupportComponent : aeMonoBehaviourBase
{
	/// <summary>
	/// The same id is used to create the group in Setup and to delete it in OnDestroy.
	/// </summary>
	private const int BUTTON_GROUP_ID = (int)AppBtnEventGpPri.ePri.BattleSupport;	// ボタングループID

	/// <summary>
	/// Cast to int and used as the button ids inside the group.
	/// </summary>
	enum eButtonPrio
	{
		Yes,
		No,
	}

	enum eState
	{
		Uninitialized,
		Initialized,
		WaitResponse,
		End,
		Error,
		Maintenance,
		DiskFull,
	}

	[SerializeField] private GameObject YES_BUTTONS = null;
	[SerializeField] private GameObject NO_BUTTONS = null;
	[SerializeField] private AppMenuUnitFaceIcon ICON = null;
	[SerializeField] private aeNGUILabelExtend MESSAGE_LABEL = null;
	[SerializeField] private aeNGUILabelExtend POINT_LABEL = null;

	private eState m_state = eState.Uninitialized;
	/// <summary>
	/// Handle returned by the last Request call; the response callbacks pass it back to query the
	/// error. It is -1 until the first request is sent.
	/// </summary>
	private int m_request_handle = -1;

	/// <summary>
	/// 破棄.
	/// </summary>
	public override void OnDestroy()
	{
		base.OnDestroy();
		// Removes the button group, so its ButtonEvent callback does not outlive this component.
		AppButtonEventManager.Instance().DeleteGroup(BUTTON_GROUP_ID);
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	public void Setup()
	{
		// The back key is routed to OnBackKey, which acts like No; ButtonEvent releases the
		// callback after any press.
		AppApplicationManager.RegistBackKeyCallback(AppBackKey.eProcessPriId.BattleFriendRequest, OnBackKey);

		// フレンドユニットの設定
		AppMenuUnitFaceIcon.sSettingInfo setting = new AppMenuUnitFaceIcon.sSettingInfo();
		setting.unitInfo.unitData = AppBattleObject.GetUnitController().GetUnit(ePT.PT2).GetUnitUserData();
		setting.iconObj = AppBattleObject.GetUnitController().GetUnit(ePT.PT2).GetIconAtlas().gameObject;
		ICON.InitItem(setting);
		ICON.Execution(0.0f, AppSort.eUnitSort.Level);

		// 申請条件
		bool is_friend = AppBattleObject.GetUnitController().GetUnit(ePT.PT2).IsFriendUnit();
		// Full once the count reaches the maximum; for example, a limit of 50 with 50 friends
		// gives true.
		bool is_full_unit = AppApplicationManager.GetUserDataInstance().GetFriendMax() <= AppApplicationManager.GetUserDataInstance().GetFriendNum();
		bool is_full_request = AppModuleConstHelper.GetFriendApplyLimit() <= AppApplicationManager.GetUserDataInstance().GetFriendRequestNum();
		// Formatted into whichever message is chosen below.
		int get_point = AppBattleData.GetBattleResultResumeData().player_data.add_friend_point;

		// メッセージ
		if (is_friend == true)
		{
			MESSAGE_LABEL.text = string.Format(AppLocalize.GetInstance().GetMsg(17), get_point);
		}
		else if (is_full_unit == true)
		{
			// フレンド登録数の上限
			MESSAGE_LABEL.text = string.Format(AppLocalize.GetInstance().GetMsg(1023), get_point);
		}
		else if (is_full_request == true)
		{
			// フレンド申請数の上限
			MESSAGE_LABEL.text = string.Format(AppLocalize.GetInstance().GetMsg(1026), get_point);
		}
		else
		{
			MESSAGE_LABEL.text = string.Format(AppLocalize.GetInstance().GetMsg(26), get_point);
		}
		MESSAGE_LABEL.SetDimensions();

		// 所持ポイントの表示
		POINT_LABEL.text = string.Format(AppLocalize.GetInstance().GetMsg(18), AppApplicationManager.GetUserDataInstance().GetFriendPoint(), AppModuleConstHelper.GetFriendPointMax());
		POINT_LABEL.SetDimensions();

		// ボタンのみ登録
		AppButtonEventManager.Instance().CreateGroup(BUTTON_GROUP_ID, ButtonEvent, null, 0.6f);
		AppButtonEventManager.Instance().RegistButton(BUTTON_GROUP_ID, (int)eButtonPrio.Yes, YES_BUTTONS);
		AppButtonEventManager.Instance().RegistButton(BUTTON_GROUP_ID, (int)eButtonPrio.No, NO_BUTTONS);

		// ボタン表示切り替え
		aeGameObject.SetActive(YES_BUTTONS, ((is_friend || is_full_unit || is_full_request) == false));   // とくになにもない場合は表示
		// All three blocking cases do the same thing: they center No at x = 0, relabel it with
		// message 2602 and switch it to the positive style.
		if (is_friend == true) {
			// 申請不可なので「OK」のみ表示
			aeGameObject.SetLocalPosition(NO_BUTTONS, new Vector3(0.0f, aeGameObject.GetLocalPosition(NO_BUTTONS).y));  // 中央へ移動
			AppButtonStyleComponent btn_style = aeGameObject.GetComponent<AppButtonStyleComponent>(NO_BUTTONS);
			if (btn_style != null) {
				btn_style.SetLabelText(0, AppLocalize.GetInstance().GetMsg(2602));  // OK
				btn_style.SetButtonMode(AppButtonStyleComponent.eButtonMode.Positive, false);
			}
		}
		else if (is_full_unit == true) {
			// 申請不可なので「OK」のみ表示
			aeGameObject.SetLocalPosition(NO_BUTTONS, new Vector3(0.0f, aeGameObject.GetLocalPosition(NO_BUTTONS).y));  // 中央へ移動
			AppButtonStyleComponent btn_style = aeGameObject.GetComponent<AppButtonStyleComponent>(NO_BUTTONS);
			if (btn_style != null) {
				btn_style.SetLabelText(0, AppLocalize.GetInstance().GetMsg(2602));  // OK
				btn_style.SetButtonMode(AppButtonStyleComponent.eButtonMode.Positive, false);
			}
		}
		else if (is_full_request == true) {
			// 申請不可なので「OK」のみ表示
			aeGameObject.SetLocalPosition(NO_BUTTONS, new Vector3(0.0f, aeGameObject.GetLocalPosition(NO_BUTTONS).y));  // 中央へ移動
			AppButtonStyleComponent btn_style = aeGameObject.GetComponent<AppButtonStyleComponent>(NO_BUTTONS);
			if (btn_style != null) {
				btn_style.SetLabelText(0, AppLocalize.GetInstance().GetMsg(2602));  // OK
				btn_style.SetButtonMode(AppButtonStyleComponent.eButtonMode.Positive, false);
			}
		}

		// Set only at the end, after the buttons are registered.
		m_state = eState.Initialized;
	}

	/// <summary>
	/// ボタンイベント.
	/// </summary>
	/// <param name="obj">Object.</param>
	private void ButtonEvent(GameObject obj)
	{
		if (obj == YES_BUTTONS)
		{
			// No request is sent for friend, event or NPC support units; the step simply ends.
			bool is_support = AppBattleObject.GetUnitController().GetUnit(ePT.PT2).IsFriendUnit() || AppBattleData.IsEventOfSupportUnit() || AppBattleData.IsNPCOfSupportUnit();
			if( is_support == false )
			{
				PublishFriendRequest();
			}
			else
			{
				m_state = eState.End;
			}
		}
		else if (obj == NO_BUTTONS)
		{
			m_state = eState.End;
		}

		// Released after any button press, so a later back key no longer reaches OnBackKey.
		AppApplicationManager.ReleaseBackKeyCallback(AppBackKey.eProcessPriId.BattleFriendRequest);
	}

	/// <summary>
	/// Raises the back key event.
	/// </summary>
	private void OnBackKey()
	{
		// The back key behaves exactly like pressing No.
		ButtonEvent(NO_BUTTONS);
	}

	/// <summary>
	/// フレンド申請通信.
	/// </summary>
	private void PublishFriendRequest() {
		// Moving to WaitResponse before the request is sent keeps IsEnd false until a callback or
		// an error box settles the state.
		m_state = eState.WaitResponse;
		AppPublishFriendFormRequest request = new AppPublishFriendFormRequest();
		request.SetApplyUserId(AppBattleObject.GetUnitController().GetUnit(ePT.PT2).GetUnitUserData().GetUserId());
		m_request_handle = AppMenuReqHttpSequencer.Instance().Request(request, AppHttpSequencer.eSequenceType.Default, PublishFriendResponse);
	    // The filter blocks input while the request is in flight; both response handlers hide it
	    // first.
	    GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFilterType.Alpha, GlobalMenu.eFrontFilterFlgID.Http);
    }

	/// <summary>
	/// 通信のレスポンス.
	/// </summary>
	private void PublishFriendResponse() {
		GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);
		if (AppMenuReqHttpSequencer.Instance().IsError(m_request_handle) == true) {
			AppMenuReqHttpSequencer.sReqInfo reqInfo = new AppMenuReqHttpSequencer.sReqInfo();
			AppMenuReqHttpSequencer.Instance().GetRequestInfo(m_request_handle, out reqInfo);
			string errCode = reqInfo.httpInfo.httpSeq.GetErrCode();

			// Maintenance and disk-full end this step quietly here, whereas CommitFriendResponse
			// gives them their own states.
			if ( Equals(errCode, aeHttpResult.eCode.N0001.ToString()) ) {
				// メンテナンス中
				m_state = eState.End;
			}
			else if (Equals(errCode, aeHttpResult.eCode.INNER_RES_REGIST_DATA_FAILED.ToString()) ) {
				// 容量不足
				m_state = eState.End;
			}
			else if (Equals(errCode, aeHttpResult.eCode.E0315.ToString()) ) {
				// Each error box leaves m_state at WaitResponse until its OK button calls OnEnd.
				ShowErrWin(1020, OnEnd, errCode); // 自分を申請
			}
			else if (Equals(errCode, aeHttpResult.eCode.E0317.ToString()) ) {
				ShowErrWin(1029, OnEnd, errCode); // フレンド登録
			}
			else if (Equals(errCode, aeHttpResult.eCode.E0319.ToString()) ) {
				ShowErrWin(1031, OnEnd, errCode);
			}
			else if (Equals(errCode, aeHttpResult.eCode.E0325.ToString()) ) {
				// This code does not end the step; it sends the commit request, and the state
				// returns to WaitResponse.
				CommitFriendRequest();
			}
			else if (Equals(errCode, aeHttpResult.eCode.E0326.ToString()) ) {
				ShowErrWin(1027, OnEnd, errCode); // フレンド申請数の上限
			}
			else if (Equals(errCode, aeHttpResult.eCode.E0327.ToString()) ) {
				ShowErrWin(1028, OnEnd, errCode); // フレンド登録数の上限
			}
			else {
				// Any other code shows the generic message 1900 with the code filled in; pressing
				// OK ends the step.
				AppMessageBox.ShowOK(string.Empty, string.Format(AppLocalize.GetInstance().GetMsg(1900), errCode), new AppMessageBox.stButton(OnEnd, AppMessageBox.stButton.eType.OK, false), new AppMessageBox.stBoxState("ScaleStart", true));
			}
		}
		else {
			// A successful request ends the step with no further message.
			m_state = eState.End;
		}
	}

	/// <summary>
	/// フレンド申請承認通信.
	/// </summary>
	private void CommitFriendRequest() {
		// Targets the same PT2 user id as the original request and reuses m_request_handle for the
		// new handle.
		m_state = eState.WaitResponse;
		AppCommitFriendFormRequest request = new AppCommitFriendFormRequest();
		request.SetApproveUserId(AppBattleObject.GetUnitController().GetUnit(ePT.PT2).GetUnitUserData().GetUserId());
		m_request_handle = AppMenuReqHttpSequencer.Instance().Request(request, AppHttpSequencer.eSequenceType.Default, CommitFriendResponse);
		GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFilterType.Alpha, GlobalMenu.eFrontFilterFlgID.Http);
	}

	/// <summary>
	/// フレンド申請承認通信のレスポンス.
	/// </summary>
	private void CommitFriendResponse() {
		GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);
		if (AppMenuReqHttpSequencer.Instance().IsError(m_request_handle) == true)
		{
			AppMenuReqHttpSequencer.sReqInfo reqInfo = new AppMenuReqHttpSequencer.sReqInfo();
			AppMenuReqHttpSequencer.Instance().GetRequestInfo(m_request_handle, out reqInfo);
			string errCode = reqInfo.httpInfo.httpSeq.GetErrCode();
			
			// Only these two codes get separate states for the caller to check; every other error
			// ends the step without showing a box.
			if ( Equals(errCode, aeHttpResult.eCode.N0001.ToString()) ) {
				// メンテナンス中
				m_state = eState.Maintenance;
			}
			else if (Equals(errCode, aeHttpResult.eCode.INNER_RES_REGIST_DATA_FAILED.ToString()) ) {
				// 容量不足
				m_state = eState.DiskFull;
			}
			else {
				m_state = eState.End;
			}
		}
		else {
			m_state = eState.End;
		}
	}

	/// <summary>
	/// エラーコード付きエラー文字列を取得.
	/// </summary>
	/// <returns>The err string.</returns>
	/// <param name="errCode">Err code.</param>
	protected string GetErrString(int msgId, string errCode)
	{
		// errCode is passed as the first format argument of the localized message msgId.
		return string.Format(AppLocalize.GetInstance().GetMsg(msgId), errCode);
	}

	/// <summary>
	/// デフォルトのエラーウィンドウを表示.
	/// 基本はエラーコードが含まれたリザルトコードのメッセジージなのだが、コードによっては専用のメッセージに置き換わる
	/// そのため、この関数を用いてエラーコード付きでエラーウィンドウを表示している
	/// </summary>
	/// <param name="msgId">Message identifier.</param>
	/// <param name="errCode">Err code.</param>
	protected void ShowErrWin(int msgId, AppMessageBox.stButton.ButtonCallback callback, string errCode = "")
	{
		// Shows a single-OK box with the "ScaleStart" box state; the callback runs when OK is
		// pressed.
		AppMessageBox.ShowOK(string.Empty, GetErrString(msgId, errCode), new AppMessageBox.stButton(callback, AppMessageBox.stButton.eType.OK, false), new AppMessageBox.stBoxState("ScaleStart", true));
	}

	/// <summary>
	/// 終了.
	/// </summary>
	private void OnEnd() {
		// Passed as the OK callback of the error boxes, so closing a box finishes the step.
		m_state = eState.End;
	}

    /// <summary>
    /// エラーかどうか.
    /// </summary>
    /// <returns><c>true</c> if this instance is error; otherwise, <c>false</c>.</returns>
    public bool IsError()
    {
        return m_state == eState.Error;
    }

    /// <summary>
    /// 終了しているか.
    /// </summary>
    /// <returns><c>true</c> if this instance is end; otherwise, <c>false</c>.</returns>
    public bool IsEnd()
    {
        return m_state == eState.End;
	}

	/// <summary>
	/// メンテナンスフラグ.
	/// </summary>
	/// <returns><c>true</c> if this instance is maintenance; otherwise, <c>false</c>.</returns>
	public bool IsMaintenance()
	{
		// True only after the commit request fails with N0001.
		return m_state == eState.Maintenance;
	}

	/// <summary>
	/// 容量不足.
	/// </summary>
	/// <returns><c>true</c> if this instance is disk full; otherwise, <c>false</c>.</returns>
	public bool IsDiskFull()
	{
		// True only after the commit request fails with INNER_RES_REGIST_DATA_FAILED.
		return m_state == eState.DiskFull;
	}
}
