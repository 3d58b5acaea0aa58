/*
 * Runs a dialog that sells one character and is driven by a small state machine. Requests queued
 * under REQUEST_NAME deliver the settings (InitFirst) and then the unit to sell (Initialize).
 * Update drains those requests each frame; while the status is OpenWindow, it shows the message
 * box that m_window_step selects and drops back to Standby. The Yes callbacks move the step from
 * RareConfirm to Sell, then send a server sell request or switch to NoData; on completion the step
 * becomes Sold or SellFailed and the window reopens. OK or No ends the menu by hiding the root
 * panel and calling endPrg.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GlobalMenu;

public class AppWindowCharacterListSell : AppMonoBehaviourBaseMenuExtend {
#region CONSTANT

	/// <summary>
	/// リクエスト名.
	/// </summary>
	public const string REQUEST_NAME = "AppWindowCharacterListSell";
	
#endregion	//CONSTANN
	
#region TYPE

	/// <summary>
	/// リクエストＩＤ.
	/// </summary>
	public enum eRequestID {
		/// <summary>
		/// InitFirst carries a boxed sSettingInfo and Initialize a boxed sUnitInfo; BackMenu is
		/// accepted but does nothing.
		/// </summary>
		InitFirst = 0,
		Initialize,
		BackMenu,
	}

	/// <summary>
	/// 設定情報.
	/// </summary>
	public struct sSettingInfo {
		/// <summary>
		/// gpPri is the button-event group key, used both to register and to delete the Yes/No/OK
		/// buttons; of the callbacks, only initializedPrg and endPrg are invoked in this class,
		/// each after a null check.
		/// </summary>
		public int gpPri;
		public AppMonoBehaviourBaseMenuBaseExtend.OnStandby				standbyPrg;
		public AppMonoBehaviourBaseMenuBaseExtend.OnInitialized			initializedPrg;
		public AppMonoBehaviourBaseMenuBaseExtend.OnSelectBackEnd		backEndPrg;
		public AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd			endPrg;

		/// <summary>
		/// データセット.
		/// </summary>
		public void Set(sSettingInfo info) {
			// Copies field by field, so the stored delegates are the caller's own delegate
			// references.
			gpPri			= info.gpPri;
			standbyPrg		= info.standbyPrg;
			initializedPrg	= info.initializedPrg;
			backEndPrg		= info.backEndPrg;
			endPrg			= info.endPrg;
		}
	}

	/// <summary>
	/// ステータスＩＤ.
	/// </summary>
	public enum eStatusID {
		/// <summary>
		/// Stored with SetRno and read back from m_rno0 in Update; only OpenWindow triggers work
		/// there, and the other values just leave Update idle.
		/// </summary>
		Invalid = 0,
		Standby,
		OpenWindow,
		WaitConnection,
		DispPopupWindow,
		EndMenu,
	}

	public enum eButtonID {
		Yes = 0,
		No,
		Ok,
	}

	public enum eWindowStep{
		/// <summary>
		/// Selects which message box OpenWindow shows: RareConfirm and Sell ask Yes/No, while
		/// NoData, Sold and SellFailed show a single OK.
		/// </summary>
		RareConfirm = 0,
		Sell,
		NoData,
		Sold,
		SellFailed,
	}


	public struct sUnitInfo {
		/// <summary>
		/// userData is the unit being sold; iconList is handed to CreateIcon as the face icon's
		/// atlas object.
		/// </summary>
		public AppUnitUserData	userData;
		public GameObject 		iconList;
		
		/// <summary>
		/// データセット.
		/// </summary>
		public void Set(sUnitInfo info) {
			userData = info.userData;
			iconList = info.iconList;
		}
	}

#endregion	//TYPE
	
#region SERIALIZE_FIELD
	
	[SerializeField]
	private GameObject ROOT_PANEL_OBJ;	//!< パネルルートオブジェクト.

	[SerializeField]
	private GameObject YES_BTN_OBJ;	//!< はいボタンオブジェクト.

	[SerializeField]
	private GameObject NO_BTN_OBJ;	//!< いいえボタンオブジェクト.

	[SerializeField]
	private GameObject OK_BTN_OBJ;	//!< OKボタンオブジェクト.

	[SerializeField]
	private GameObject MESSAGE_OBJ;	//!< メッセージオブジェクト.

	[SerializeField]
	private GameObject ICON_LIST_OBJ;	//!< アイコンリストオブジェクト.


#endregion // SERIALIZE_FIELD

#region FIELD
	private sSettingInfo m_setting_info;
	private sUnitInfo m_unit_info;
	private eWindowStep m_window_step;
	/// <summary>
	/// Handle of the sell request, -1 until RequestCharacter runs; OnCompleteRequest and
	/// BackTitleCom query the sequencer with it.
	/// </summary>
	private int m_Com101_handle = -1;
	/// <summary>
	/// One icon instance reused by every confirm box and destroyed only by Release or DestroyIcon.
	/// </summary>
	private GameObject m_icon_list;
	/// <summary>
	/// Cleared by Initialize and set once the success box is shown, so IsSoldCharacter reports the
	/// latest attempt.
	/// </summary>
	private bool m_is_sold = false;
#endregion // FIELD
	
#region MONO_BEHAVIOUR
	
	// プログラム開始処理.
	void Start() {
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () {
		// Requests are handled first, so an Initialize that sets OpenWindow opens its box in the
		// same frame.
		UpdateRequest();

		switch((eStatusID)m_rno0) {
		// Resetting to Standby right after OpenWindow makes each box open once; any status set
		// inside OpenWindow, such as DispPopupWindow, is replaced here.
		case eStatusID.OpenWindow:	OpenWindow();	SetRno((int)eStatusID.Standby); break;
		case eStatusID.WaitConnection:break;
		case eStatusID.DispPopupWindow:break;
		}
	}
	
	/// <summary>
	/// On the destroy.
	/// </summary>
	public override void OnDestroy() {
		base.OnDestroy();
	}
	
#endregion // MONO_BEHAVIOUR

	public void Release(){
		// Frees the shared icon and removes the button group registered under gpPri.
		if(m_icon_list != null){
			DestroyObject(m_icon_list);
			m_icon_list = null;
		}
		DeleteButtonEvent();
	}
	
	/// <summary>
	/// リクエスト状態のUpdate.
	/// </summary>
	private void UpdateRequest()
	{
		AppRequestInfoFactory.stRequestInfo stReqInfo = new AppRequestInfoFactory.stRequestInfo();
		
		// Loops until Get returns false, so every request queued since the last frame is handled
		// in order.
		while( AppRequestInfo.Instance().Get( REQUEST_NAME, ref stReqInfo ) == true ) {
			eRequestID req_id = (eRequestID)stReqInfo.detail.req_id;
			switch(req_id) {
			// A second InitFirst is ignored once m_isInitialized is set, keeping the first
			// settings.
			case eRequestID.InitFirst:		if (m_isInitialized) { break; } InitFirst(stReqInfo.detail.data); break;
			case eRequestID.Initialize:		Initialize(stReqInfo.detail.data); break;
			case eRequestID.BackMenu:		break;
			}
		}
	}

	/// <summary>
	/// 初回初期化関数
	/// </summary>
	/// <param name="data">request information data</param>
	public override void InitFirst(object data)
	{
		// data must be a boxed sSettingInfo or the cast throws InvalidCastException.
		m_setting_info.Set((sSettingInfo)data);
		m_isInitialized = true;
		SetMenuStatusID(eMenuStatusID.Standby);
	}
	
	
	/// <summary>
	/// 初期化関数
	/// </summary>
	/// <param name="data">request information data</param>
	public override void Initialize(object data, cCallbackInfo callback = null)
	{
		// ユニットに関する情報をセット
		m_unit_info.Set((sUnitInfo)data);
		
		m_is_sold = false;

		InitButtonEvent();

		SetRno((int)eStatusID.OpenWindow);
		// The starting step is chosen next: RareConfirm when IsNeedRarityConfirm is true,
		// otherwise Sell.
		SetMenuStatusID(eMenuStatusID.Active);

		// ウィンドウ開始のステップをセットする
		m_window_step = IsNeedRarityConfirm() ? eWindowStep.RareConfirm : eWindowStep.Sell;

		// initializedPrg is called with null, after the status and the start step are both set.
		if(m_setting_info.initializedPrg != null){
			m_setting_info.initializedPrg(null);
		}
	}

	/// <summary>
	/// ボタンイベントの初期化.
	/// </summary>
	private bool InitButtonEvent(){
		
		// 破棄処理
		int group_pri = m_setting_info.gpPri;
		// Deleting an existing group first lets Initialize run again without registering the
		// buttons twice under the same key.
		if(AppButtonEventManager.Instance().IsRegistGroupPri(group_pri)){
			AppButtonEventManager.Instance().DeleteGroup(group_pri);
		}
		// イベント作成
		{
			// All three buttons report to OnSelectButton; an unassigned button object is skipped,
			// not registered.
			AppButtonEventManager.Instance().CreateGroup(group_pri, OnSelectButton, null, 0.6f);
			if(YES_BTN_OBJ != null){
				AppButtonEventManager.Instance().RegistButton(group_pri, (int)eButtonID.Yes, YES_BTN_OBJ);
			}
			if(NO_BTN_OBJ != null){
				AppButtonEventManager.Instance().RegistButton(group_pri, (int)eButtonID.No, NO_BTN_OBJ);
			}
			if(OK_BTN_OBJ != null){
				AppButtonEventManager.Instance().RegistButton(group_pri, (int)eButtonID.Ok, OK_BTN_OBJ);
			}
		}

		return true;
	}
	/// <summary>
	/// ボタンイベントの削除
	/// </summary>
	private void DeleteButtonEvent(){
		int group_pri = m_setting_info.gpPri;
		if(AppButtonEventManager.Instance().IsRegistGroupPri(group_pri)){
			AppButtonEventManager.Instance().DeleteGroup(group_pri);
		}
	}

	/// <summary>
	/// ボタンタイプの設定
	/// ボタンイベントの初期化から呼ぶとまだ画面生成できでいないので中で使用
	/// ※特に表示はしていないので内部で使用するかどうかもわからない
	/// </summary>
	/// <param name="windowStep">Window step.</param>
	private void SetButtonType(eWindowStep windowStep){
	}
		
	/// <summary>
	/// ウィンドウを開く
	/// </summary>
	private void OpenWindow(){
		// Each step maps to one opener; the opener builds an AppMessageBox whose callbacks drive
		// the next transition.
		switch(m_window_step){
		case eWindowStep.RareConfirm: OpenRareSellWarningWindow(); break;
		case eWindowStep.Sell: OpenSellCharacterWindow(); break;
		case eWindowStep.NoData: OpenSellCharacterNoInfoWindow(); break;
		case eWindowStep.Sold: OpenSellCharacterSuccessWindow(); break;
		case eWindowStep.SellFailed: OpenSellCharacterFailedWindow(); break;
		}
	}

	/// <summary>
	/// キャラ削除用のウィンドウ
	/// </summary>
	/// <returns><c>true</c>, if sell character window was opened, <c>false</c> otherwise.</returns>
	private bool OpenSellCharacterWindow(){
		// Without a unit the box is not shown, and the status still returns to Standby in Update.
		if(m_unit_info.userData == null){
			// エラー: 本来、生成できないはず
			return false;
		}

		int gold = 0;
		int exp = 0;
		// Exactly one icon is shown in the middle of the box.
		int iconNum = 1;//msgbox中央のアイコン

		GameObject[] iconList = new GameObject[iconNum];

		// 各種パラメータ計算
		gold += m_unit_info.userData.GetGoldSell();
		exp += m_unit_info.userData.GetExpSell();

		// Passing m_icon_list back lets CreateIcon reuse the icon already made for the rarity
		// warning and not build a new one.
		m_icon_list = CreateIcon(m_unit_info.userData, m_unit_info.iconList, m_icon_list);

		iconList[0] = m_icon_list;

		// 売却メッセージ.
		string text_insert = string.Format(AppLocalize.GetInstance().GetMsg(302),gold,exp);
		// Message 302 is formatted with gold as {0} and exp as {1}; Yes goes to SelectYesButton,
		// and the No choice is wired to OnPushedOkButton, which ends the menu.
		AppMessageBox.ShowConfirm(
			string.Empty,
			text_insert,
			new AppMessageBox.stButton(OnPushedYesButton, AppMessageBox.stButton.eType.Yes),
			new AppMessageBox.stButton(OnPushedOkButton, AppMessageBox.stButton.eType.No),
			new AppMessageBox.stBoxState("ScaleStart", true),
			iconList);

		return true;
	}

	/// <summary>
	/// レア度警告ウインドウを表示するか
	/// </summary>
	/// <returns><c>true</c>, if rare sell window was opend, <c>false</c> otherwise.</returns>
	private bool OpenRareSellWarningWindow(){
		if(m_unit_info.userData == null){
			// エラー: 本来、生成できないはず
			return false;
		}

		// isNeed can only be 0 or 1 here, so the icon array later has exactly one slot.
		int isNeed = 0;
		int rarity = m_unit_info.userData.GetMasterData().GetRarity();
		int reinforcement = m_unit_info.userData.GetAddNum();

		// レア度 or 強化の警告
		//星6以上
		if(rarity >= (int)AppDataConst.eRarity.R || reinforcement > 0){
			isNeed++;
		}


		// Example: a unit below eRarity.R with GetAddNum() of 0 gives isNeed 0, and no warning box
		// is shown.
		if(isNeed <= 0){
			// 警告が必要なし
			return false;
		}

		int iconNum = isNeed;	//msgbox中央のアイコン

		GameObject[] iconList = new GameObject[iconNum];

		// アイコン設定
		m_icon_list = CreateIcon(m_unit_info.userData, m_unit_info.iconList, m_icon_list);

		iconList[0] = m_icon_list;

		string text = AppLocalize.GetInstance().GetMsg(708);
		// Same Yes/No wiring as the sell box; Yes advances the step to Sell.
		AppMessageBox.ShowConfirm(
			string.Empty,
			text,
			new AppMessageBox.stButton(OnPushedYesButton, AppMessageBox.stButton.eType.Yes),
			new AppMessageBox.stButton(OnPushedOkButton, AppMessageBox.stButton.eType.No),
			new AppMessageBox.stBoxState("ScaleStart", true),
			iconList);

		// ウィンドウを確認モードにする
		m_window_step = eWindowStep.RareConfirm;

		return true;
	}

	/// <summary>
	/// ボタン処理.
	/// </summary>
	private void OnSelectButton(GameObject button) {
		// The button being compared must be assigned, or Equals is called on null.
		if(YES_BTN_OBJ.Equals(button)) {
			SelectYesButton();
		}
		else if(NO_BTN_OBJ.Equals(button)) {
			EndMenu();
			SetRno((int)eStatusID.EndMenu);
		}
		else if(OK_BTN_OBJ.Equals(button)) {
			// ここには来ない
			EndMenu();
			SetRno((int)eStatusID.EndMenu);
		}
	}

	/// <summary>
	/// Uses the same condition as OpenRareSellWarningWindow, so the two must change together.
	/// Example: rarity below R but GetAddNum() of 2 still returns true.
	/// </summary>
	private bool IsNeedRarityConfirm(){

		if(m_unit_info.userData == null){
			return false;
		}

		int rarity = 0;
		int reinforcement = 0;

		AppUnitUserData unit = m_unit_info.userData;
		rarity = unit.GetMasterData().GetRarity();
		reinforcement = unit.GetAddNum();

		// レア度 or 強化の警告
		//星6以上
		if(rarity >= (int)AppDataConst.eRarity.R || reinforcement > 0){
			return true;
		}

		return false;
	}

	/// <summary>
	/// Selects the yes button.
	/// </summary>
	private void SelectYesButton(){
		// RareConfirm goes to Sell and reopens; Sell either sends the request or falls to NoData;
		// the other steps ignore Yes.
		if(m_window_step == eWindowStep.RareConfirm){
			// 売却窓へ
			m_window_step = eWindowStep.Sell;
			SetRno((int)eStatusID.OpenWindow);
		}else if(m_window_step == eWindowStep.Sell){
			// 売却チェック
			if(CanSellCharacter()){
				// 売却
				RequestCharacter();
				// WaitConnection keeps Update idle until OnCompleteRequest sets OpenWindow again.
				SetRno((int)eStatusID.WaitConnection);
			}else{
				// データが無い
				m_window_step = eWindowStep.NoData;
				SetRno((int)eStatusID.OpenWindow);
			}
		}
	}

	/// <summary>
	/// Sells the character.
	/// </summary>
	private void RequestCharacter(){
		AppSellUnitRequest req = new AppSellUnitRequest();
		// The request holds just this unit's user unit id.
		req.AddUserUnitId(m_unit_info.userData.GetUserUnitId());

		// The handle returned by the sequencer is kept for error checks in OnCompleteRequest.
		m_Com101_handle = AppMenuReqHttpSequencer.Instance().Request(req, AppHttpSequencer.eSequenceType.Default, OnCompleteRequest, true);
	}

	/// <summary>
	/// Raises the complete request event.
	/// </summary>
	private void OnCompleteRequest(){
		// Either branch reopens the window, now showing the failure box or the success box.
		if(AppMenuReqHttpSequencer.Instance().IsError(m_Com101_handle)) {
			// 失敗ウィンドウを開くようにする
			m_window_step = eWindowStep.SellFailed;
			SetRno((int)eStatusID.OpenWindow);

		}else{

			// 売却
			m_window_step = eWindowStep.Sold;
			SetRno((int)eStatusID.OpenWindow);

			// キャラの情報をリロード＆ローカルで削除
			SoldCharacter();
		}
	}

    /// <summary>
    /// Determines whether this instance can sell character.
    /// </summary>
    /// <returns><c>true</c> if this instance can sell character; otherwise, <c>false</c>.</returns>
    private bool CanSellCharacter()
    {
		AppUserData app_user = AppApplicationManager.GetUserDataInstance();
		List<AppUnitUserData> userData_list = app_user.GetUnitList();
		
		// An empty unit list counts as "not owned" and leads to the NoData box.
		if(userData_list.Count <= 0){
			return false;
		}
		
		//同じユーザーＩＤがあるか
		for(int i = 0; i < userData_list.Count; i++){
			// Linear search by user unit id; example: ids {5, 9} and a unit with id 9 return true
			// at i = 1.
			if(userData_list[i].GetUserUnitId() == m_unit_info.userData.GetUserUnitId()){
				return true;
			}
		}
		return false;
    }

	/// <summary>
	/// 売却完了時の処理
	/// </summary>
	/// <returns><c>true</c>, if character was soldeded, <c>false</c> otherwise.</returns>
	private bool SoldCharacter(){

		//この機能は画面出ているならキャラを１体以上はもっているはず
		//なので手持ちが０の状態はありえない。よって最低１体残す必要はない。

		return true;
	}

	/// <summary>
	/// Opens the character sell window.
	/// </summary>
	private void OpenSellCharacterSuccessWindow(){
		// 売却メッセージ.
		string text = AppLocalize.GetInstance().GetMsg(303);
		// OK ends the menu through OnPushedOkButton.
		AppMessageBox.ShowOK(
			string.Empty,
			text,
			new AppMessageBox.stButton(OnPushedOkButton, AppMessageBox.stButton.eType.OK),
			new AppMessageBox.stBoxState("ScaleStart", true));
		// Set only here, so a failed or cancelled sell leaves IsSoldCharacter false.
		m_is_sold = true;
	}

	/// <summary>
	/// Opens the character sell window.
	/// </summary>
	private void OpenSellCharacterFailedWindow(){
		// 失敗メッセージ.
		string text = AppLocalize.GetInstance().GetMsg(304);
		AppMessageBox.ShowOK(
			string.Empty,
			text,
			new AppMessageBox.stButton(OnPushedOkButton, AppMessageBox.stButton.eType.OK),
			new AppMessageBox.stBoxState("ScaleStart", true));
		// Update overwrites this with Standby as soon as OpenWindow returns.
		SetRno((int)eStatusID.DispPopupWindow);
	}

	/// <summary>
	/// 該当するモンスターがいない時のメッセージ
	/// </summary>
	private void OpenSellCharacterNoInfoWindow(){
		// 失敗メッセージ.
		string text = AppLocalize.GetInstance().GetMsg(305);
		AppMessageBox.ShowOK(
			string.Empty,
			text,
			new AppMessageBox.stButton(OnPushedOkButton, AppMessageBox.stButton.eType.OK),
			new AppMessageBox.stBoxState("ScaleStart", true));
		SetRno((int)eStatusID.DispPopupWindow);
	}

	/// <summary>
	/// Raises the pushed yes button event.
	/// </summary>
	private void OnPushedYesButton() {
		SelectYesButton();
	}

	/// <summary>
	/// Raises the pushed no button event.
	/// </summary>
	private void OnPushedNoButton() {
		// Same effect as the OK handler: hides the panel and notifies endPrg.
		EndMenu();
		SetRno((int)eStatusID.EndMenu);
	}
	
	/// <summary>
	/// Raises the pushed ok button event.
	/// </summary>
	private void OnPushedOkButton() {
		EndMenu();
		SetRno((int)eStatusID.EndMenu);
	}

	/// <summary>
	/// Raises the end menu event.
	/// </summary>
	private void EndMenu() {
		// Hiding happens before endPrg, so the callback sees the panel already inactive.
		Hide();
		if(m_setting_info.endPrg != null) {
			m_setting_info.endPrg(null);
		}
	}

	/// <summary>
	/// Determines whether this instance is sold character.
	/// </summary>
	/// <returns><c>true</c> if this instance is sold character; otherwise, <c>false</c>.</returns>
	public bool IsSoldCharacter(){
		// Meant to be read after the end callback, to learn whether the sell completed.
		return m_is_sold;
	}

	/// <summary>
	/// 売却キャラアイコン生成
	/// </summary>
	/// <returns>GameObject</returns>
	/// <param name="unit">Unit.</param>
	/// <param name="atlas">Atlas.</param>
	/// <param name="icon">Icon.</param>
	private GameObject CreateIcon(AppUnitUserData unit, GameObject atlas, GameObject icon){
		AppMenuUnitFaceIcon com = null;
		// With no icon yet, the prefab is loaded; otherwise the existing icon is reused, and in
		// both cases a missing AppMenuUnitFaceIcon yields null.
		if(icon == null){
			icon = aeResource.Load<GameObject>((int)aeResource.eTag.None, "Prefabs/Menu/Sell/MsgBoxSellCharacterListItem");
			if(icon == null){
				return null;
			}
			com = icon.GetComponent<AppMenuUnitFaceIcon>();
			if(com == null){
				return null;
			}
		}else{
			com = icon.GetComponent<AppMenuUnitFaceIcon>();
			if(com == null){
				return null;
			}
		}

		if(com == null){
			DestroyObject(icon);
			return null;
		}

		// The face icon is re-initialised with the current unit every time, so a reused icon shows
		// the new unit.
		AppMenuUnitFaceIcon.sSettingInfo faceIconInfo = new AppMenuUnitFaceIcon.sSettingInfo();
		faceIconInfo.unitInfo.unitData	= unit;
		faceIconInfo.iconObj				= atlas;
		com.InitItem(faceIconInfo);
		return icon;
	}
	
	/// <summary>
	/// アイコンの削除.
	/// </summary>
	private void DestroyIcon() {
		// Same cleanup as the first half of Release, without touching the button group.
		if(m_icon_list != null) {
			DestroyObject(m_icon_list);
			m_icon_list = null;
		}
	}
#region WINDOW
	/// <summary>
	/// 表示開始.
	/// </summary>
	public void Show() {
		// Show and Hide do nothing when no root panel is assigned.
		if(ROOT_PANEL_OBJ == null) {
			return;
		}
		ROOT_PANEL_OBJ.SetActive(true);
	}

	/// <summary>
	/// 表示終了.
	/// </summary>
	public void Hide() {
		if(ROOT_PANEL_OBJ == null) {
			return;
		}
		ROOT_PANEL_OBJ.SetActive(false);
	}
#endregion	//WINDOW

	/// <summary>
	/// Com101エラーウィンドウオープン.
	/// </summary>
	private void OpenCom101ErrorMessage(AppMenuReqHttpSequencer.sReqInfo info) {
		// エラーコード
		string err_code = info.httpInfo.httpSeq.GetErrCode();
		// エラー一般ポップアップ
		if(err_code == aeHttpResult.eCode.E0430.ToString()){
			// Error codes are compared as strings against the enum names via ToString.
			AppSellErrorMessage.OpenRequestErrorWndE0430(err_code, null);
		}else if(err_code == aeHttpResult.eCode.E0431.ToString()){
			AppSellErrorMessage.OpenRequestErrorWndE0431(err_code, null);
		}else{
			// Codes other than the two handled above go to the generic error path for the stored
			// handle.
			BackTitleCom(m_Com101_handle);
		}
	}
	
	/// <summary>
	/// Com99 Error Back title.
	/// </summary>
	private void BackTitleCom(int handle) {
		AppMenuReqHttpSequencer.sReqInfo info = new AppMenuReqHttpSequencer.sReqInfo();
		// Request info is filled through an out parameter from the sequencer by handle.
		AppMenuReqHttpSequencer.Instance().GetRequestInfo(handle, out info);
		
		// With no HTTP sequence attached, no popup or room change happens.
		if(info.httpInfo.httpSeq == null) {
		
			return;
		}

		// INNER_RES_TO_TITLE moves straight to the caution room; every other code shows the common
		// popup first.
		if(info.httpInfo.httpSeq.GetErrCode() == aeHttpResult.eCode.INNER_RES_TO_TITLE.ToString()){
			// タイトル通信
			aeRoomManager.GetInstance().ChangeRoom(AppRoomManager.CONNECTOR_ID_TO_TRANS_CAUTION);
		}else{
			// 通常エラー
			CommonErrorPopUp(info);
		}

 	}

	private void CommonErrorPopUp(AppMenuReqHttpSequencer.sReqInfo data){
		// その他理由でレスポンス受信失敗
		// エラー一般ポップアップ(コード付き)
		AppMessageBox.ShowOK(
			string.Empty,
			string.Format(AppLocalize.GetInstance().GetMsg((int)eLocalizeID.MSG_ID_1901), data.httpInfo.httpSeq.GetErrCode()),
			new AppMessageBox.stButton(CommonErrorPopUpSelOK, AppMessageBox.stButton.eType.OK),
			new AppMessageBox.stBoxState("ScaleStart", true));

	}

	private void CommonErrorPopUpSelOK(){
		// The front filter is hidden before the room changes.
		GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Normal);
		aeRoomManager.GetInstance().ChangeRoom(AppRoomManager.CONNECTOR_ID_TO_TRANS_CAUTION);
	}
}
