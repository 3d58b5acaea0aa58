/*
 * Runs the purchase-history popup as a state machine driven from Update. Requests queued under
 * REQUEST_NAME call InitFirst, which moves Invalid to Standby, and Initialize, which stores the
 * camera and callbacks, clears the view, shows the front filter and sends the history HTTP request
 * (WaitInitialize). A successful Response fills the table through AppShopBuyHistoryItemInterface,
 * registers a back-key handler and enters ActionBase. In ActionBase a tap released outside the
 * list rows calls OnBackMenu, which restores the back key, notifies onSelBackEnd and returns to
 * Standby so Initialize can run again. Release resets everything to Invalid so InitFirst is
 * accepted once more.
 */
using UnityEngine;
using GlobalMenu;

public class AppShopBuyHistoryComponent : AppMonoBehaviourBaseMenuExtend {


	/// <summary>
	/// Request codes read from AppRequestInfo in UpdateRequest; BackMenu is consumed there without
	/// any action.
	/// </summary>
	public enum eRequestID{
		InitFirst,	//最初期初期化
		Initialize,	//初期化一段階目
		BackMenu,	//戻るボタン
	}

	public const string REQUEST_NAME = "AppShopBuyHistoryComonent";

	/// <summary>
	/// Stored in the base class's m_rno0 through SetRno; Update only acts in ActionBase, and
	/// Invalid and Standby are the states that InitFirst and Initialize require.
	/// </summary>
	private enum eStatusID{
		Invalid,
		Standby,
		WaitInitialize,
		ActionBase,
		MenuEnd,
	}

	private System.Collections.Generic.List<AppPurchaseHistory> m_list;
	private AppShopBuyHistoryItemInterface m_interface;

	[SerializeField] private aeNGUISpriteExtend 	FRAME_MIDDLE;

	[SerializeField] private aeNGUILabelExtend		TITLE_LBL;
	[SerializeField] private aeNGUILabelExtend		PAY_LBL;
	[SerializeField] private aeNGUILabelExtend		FREE_LBL;

	[SerializeField] private GameObject 			LIST_ROOT;
	[SerializeField] private aeUITableViewComponent	LIST;
	[SerializeField] private UIScrollBar           	SCROLL_BAR;

	[SerializeField] private BoxCollider 			NOT_CLOSE_AREA;

	/// <summary>
	/// Back-key active state saved when the popup registers its handler, and written back by
	/// OnBackMenu.
	/// </summary>
	private bool m_is_back_key_active;


	/// <summary>
	/// Camera passed to Initialize; CheckTouch uses it for both the screen-space hit box and the
	/// raycast, so it must be set before ActionBase is reached.
	/// </summary>
	private Camera m_cam;
	
	// ---------------------------------------
	// // 基本関数
	// ---------------------------------------

	int m_request_handle = -1;
	////////////////////////////////////////////////////////////
	// ｍoonoBehaviour
	////////////////////////////////////////////////////////////
	
	/// <summary>
	/// Awake.
	/// </summary>
	void Awake(){

		// Grows the frame, list clip height and scroll bar by the vertical screen adjustment and
		// raises the three labels by half of it; e.g. an adjustment of 101 adds 101 to each height
		// and 50 to each label y, since the cast integer is halved by integer division.
		FRAME_MIDDLE.height += (int)aeViewPort.GetScreenAdjust().y;

		// Vector4 is a struct copied out here, so the panel only changes when it is assigned back
		// below.
		Vector4 List_Size = LIST.GetComponent<UIPanel>().baseClipRegion;
		List_Size.w += aeViewPort.GetScreenAdjust().y;
		LIST.GetComponent<UIPanel>().baseClipRegion = List_Size;

		SCROLL_BAR.foregroundWidget.height 	+= (int)aeViewPort.GetScreenAdjust().y;
		SCROLL_BAR.backgroundWidget.height 	+= (int)aeViewPort.GetScreenAdjust().y;

		TITLE_LBL.transform.localPosition = new Vector3(TITLE_LBL.transform.localPosition.x, TITLE_LBL.transform.localPosition.y + (int)aeViewPort.GetScreenAdjust().y / 2, TITLE_LBL.transform.localPosition.z);
		PAY_LBL.transform.localPosition = new Vector3(PAY_LBL.transform.localPosition.x, PAY_LBL.transform.localPosition.y + (int)aeViewPort.GetScreenAdjust().y / 2, PAY_LBL.transform.localPosition.z);
		FREE_LBL.transform.localPosition = new Vector3(FREE_LBL.transform.localPosition.x, FREE_LBL.transform.localPosition.y + (int)aeViewPort.GetScreenAdjust().y / 2, FREE_LBL.transform.localPosition.z);
	}

		
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update(){
		// Queued requests are handled before the state switch, so an Initialize queued this frame
		// takes effect before any touch check.
		UpdateRequest();

		switch ((eStatusID)m_rno0) {
		case eStatusID.Invalid:break;
		case eStatusID.Standby:break;
		case eStatusID.WaitInitialize:break;
		case eStatusID.ActionBase:
			if (CheckTouch ()) {
				OnBackMenu ();
			}
			break;
		case eStatusID.MenuEnd:break;
		}
	}

	/// <summary>
	/// Set when a tap begins and kept across frames until a touch ends, so the decision made at
	/// touch-down is the one applied at release; OnInitializeEnd clears it so a value left from an
	/// earlier opening does not carry over.
	/// </summary>
	bool m_win_close = false;
	/// <summary>
	/// Returns true on the frame a touch ends or is cancelled if the most recent tap started
	/// outside every list row; returns false on any frame with no ending touch.
	/// </summary>
	public bool CheckTouch(){
		int main_touch_no = -1;
		bool is_all_touch = false;
		//================================================================================
		// 有効なタッチを１つ見つける
		//================================================================================
		for(int touch_no=0; touch_no<aeInput.aeTouch.GetCount(); touch_no++) {
			if(main_touch_no != -1) break;
			if(aeInput.aeTouch.GetTouches()[touch_no].phase != TouchPhase.Began){ continue; }
			main_touch_no = touch_no;
			is_all_touch  = true;
		}

		// A close is assumed first and cancelled only when the start point lands on a list row.
		if (is_all_touch) {
			m_win_close = true;

			// With an empty list there are no rows, so any tap closes. m_interface exists here
			// because ActionBase is only reached after InitializeList.
			if(m_interface.GetTableItemCount(LIST) > 0){
				Vector2 rate = AppUIHelper.GetScreenRateNGUI();

				UIPanel panel =LIST.GetComponent<UIPanel>();
				// List root and touch start are both scaled by the NGUI screen rate so they share
				// units with the panel's clip size.
				Vector3 world = m_cam.WorldToScreenPoint(LIST_ROOT.transform.position);
				world.x *= rate.x;
				world.y *= rate.y;

				Vector3 location = (Vector3)AppMenuInput.Instance().GetStartPosition(main_touch_no);
				location.x *= rate.x;
				location.y *= rate.y;

				// Box centred on the list root using the clip width (z) and height (w); e.g. a
				// centre x of 500 and width 1000 accept x strictly between 0 and 1000, so a point
				// on an edge counts as outside.
				if (world.x + panel.baseClipRegion.z * 0.5f > location.x) {
					if (world.x - panel.baseClipRegion.z * 0.5f < location.x) {
						if (world.y + panel.baseClipRegion.w * 0.5f > location.y) {
							if (world.y - panel.baseClipRegion.w * 0.5f < location.y) {
								// The ray is cast from the unscaled start position; only a hit
								// whose collider's direct parent is the list transform, that is a
								// row, keeps the popup open.
								Ray r = m_cam.ScreenPointToRay((Vector3)AppMenuInput.Instance().GetStartPosition(main_touch_no));
								RaycastHit[] hits = Physics.RaycastAll(r);
								
								for(int i = 0; i < hits.Length; ++i){
									if(!hits[i].collider.gameObject.transform.parent.Equals(LIST.gameObject.transform)){ continue; }
									m_win_close = false;
									break;
								}
							}
						}
					}
				}

			}
		}

		//================================================================================
		// 現在、有効なタッチがないかを調べる
		//================================================================================
		main_touch_no = -1;
		// Second pass: with no touch ending or cancelled this frame, nothing is decided yet.
		for(int touch_no=0; touch_no<aeInput.aeTouch.GetCount(); touch_no++) {
			if(main_touch_no != -1) break;
			switch(aeInput.aeTouch.GetTouches()[touch_no].phase){
			case TouchPhase.Ended:
			case TouchPhase.Canceled:
				main_touch_no = touch_no;
				break;
			}
		}
		if(main_touch_no == -1){
			return false;
		}



		return m_win_close;
	}

	/// <summary>
	/// 破棄
	/// </summary>
	public override void OnDestroy () {
		base.OnDestroy();	//基底クラス必ず呼ぶこと
	}

	/// <summary>
	/// 解放
	/// </summary>
	public void Release(){
		// Clearing m_isInitialized and returning to Invalid is what lets InitFirst pass its guards
		// again.
		m_isInitialized = false;
		SetRno((int)eStatusID.Invalid);
		SetMenuStatusID(eMenuStatusID.Invalid);

		DeleteButtonEventGroup();

		// Each held history entry is disposed before the list is dropped.
		if (m_list != null) {
			for(int i = 0; i < m_list.Count; ++i){
				m_list[i].Dispose();
			}
			m_list.Clear();
			m_list = null;
		}

		// Disposing the interface also clears the history list it was given.
		if (m_interface != null) {
			m_interface.Dispose();
			m_interface = null;
		}
	}

	/// <summary>
	/// Drains every request queued under REQUEST_NAME in one frame, in queue order; the same struct
	/// is reused as the buffer for each Get.
	/// </summary>
	private void UpdateRequest(){
		AppRequestInfoFactory.stRequestInfo info = new AppRequestInfoFactory.stRequestInfo();
		
		while(AppRequestInfo.Instance().Get( REQUEST_NAME, ref info ) ){
			eRequestID reqID = (eRequestID)info.detail.req_id;
			switch(reqID){
			case eRequestID.InitFirst: InitFirst(info.detail.data); break;
			case eRequestID.Initialize: Initialize(info.detail.data); break;
			case eRequestID.BackMenu: break;
			}
		}
	}

	/// <summary>
	/// 最初期初期化
	/// </summary>
	public override void InitFirst( object data = null ) {
		// Runs once until Release: a second call, or a call while not Invalid, returns without
		// doing anything.
		if( m_isInitialized == true ) { return; }
		if( m_rno0 != (int)eStatusID.Invalid ) { return; }
		m_isInitialized = true;

		DeleteButtonEventGroup();
		InitFirstRootMenu( data );

		// ロード完了を示す 副ルーチン 0 番に
		SetRno((int)eStatusID.Standby);
		SetMenuStatusID(eMenuStatusID.Standby);
	}
	
	/// <summary>
	/// メニュー全体の初期化
	/// </summary>
	private bool InitFirstRootMenu( object data ){
		//------------------
		// コールバックのセットアップ  
		//------------------
		InitButtonEvent();

		return true;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public override void Initialize( object data = null, AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo callback = null ) {
		// Accepted only in Standby, so a repeat call while loading or shown does nothing. data
		// must be a Camera or null; any other object makes the cast throw, and null keeps the
		// earlier camera.
		if( m_rno0 != (int)eStatusID.Standby ) { return; }
		
		if( data != null ){ m_cam = (Camera)data; }
		
		if( callback != null ){ m_callbackInfo.Set( callback ); }

		// Table, labels and root are cleared and hidden so old rows and balances are not shown
		// while the request is pending.
		LIST.Reset(true);
		SetActive(false);
		PAY_LBL.text = string.Empty;
		FREE_LBL.text = string.Empty;

		SetRno((int)eStatusID.WaitInitialize);

		Request();
	}

	/// <summary>
	/// Called only from a successful Response; the interface is created once and reused, and it
	/// keeps a reference to the given list rather than a copy.
	/// </summary>
	void InitializeList(System.Collections.Generic.List<AppPurchaseHistory> list){
		if (m_interface == null) {
			m_interface = new AppShopBuyHistoryItemInterface ();
		}
		SetActive(true);
		m_interface.SetData(list);

		aeUITableViewComponent.stSetting setting = new aeUITableViewComponent.stSetting();
		setting.target = m_interface;

		LIST.Initialize(setting, true);


		// The earlier back-key active state is saved before forcing it on, so OnBackMenu can put
		// it back.
		AppApplicationManager.RegistBackKeyCallback( AppBackKey.eProcessPriId.Popup, OnBackMenu );
		m_is_back_key_active = AppApplicationManager.IsActiveBackKeyCallback();
		AppApplicationManager.SetActiveBackKey( true );

		SetText();
	}
	
	/// <summary>
	/// ボタンイベント初期化
	/// </summary>
	private void InitButtonEvent(){
	}

	private void DeleteButtonEventGroup() {
	}
	
	/// <summary>
	/// 初期化終了
	/// </summary>
	public void OnInitializeEnd( object obj = null ){
		// Clears any close decision left from an earlier opening before touches are checked.
		m_win_close = false;

		SetRno((int)eStatusID.ActionBase);
		SetMenuStatusID(eMenuStatusID.Active);
	}
	
	/// <summary>
	/// バックキーが押下された
	/// </summary>
	public override void OnBackMenu(){
		// The back-key handler is released and the saved state restored before onSelBackEnd runs,
		// then the state returns to Standby so Initialize is accepted again.
		AppApplicationManager.ReleaseBackKeyCallback(AppBackKey.eProcessPriId.Popup);
		AppApplicationManager.SetActiveBackKey(m_is_back_key_active);

		if( m_callbackInfo != null && m_callbackInfo.onSelBackEnd != null ) {
			m_callbackInfo.onSelBackEnd( this );
		}
		
		SetRno((int)eStatusID.Standby);
		SetMenuStatusID(eMenuStatusID.Standby);
	}

	private void Request(){
		AppProductBuyHistoryRequest request = new AppProductBuyHistoryRequest();
		// The final sequencer argument is false only while the loaded scene index is 3.
		if (Application.loadedLevel != 3) {
			m_request_handle = AppMenuReqHttpSequencer.Instance().Request (request, AppHttpSequencer.eSequenceType.Default, Response, true);
		} else {
			m_request_handle = AppMenuReqHttpSequencer.Instance().Request (request, AppHttpSequencer.eSequenceType.Default, Response, false);
		}
		// The front filter stays up until Response hides it, which it does on every path.
		AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFilterType.Alpha, eFrontFilterFlgID.Http, null);
	}

	private void SetText(){
		// Paid and free diamond counts are read from user data at display time, not from the
		// history response.
		PAY_LBL.text = string.Format(AppLocalize.GetInstance().GetMsg(1233), AppApplicationManager.GetUserDataInstance().GetDiamondUserData().GetCharge());
		FREE_LBL.text = string.Format(AppLocalize.GetInstance().GetMsg(1234), AppApplicationManager.GetUserDataInstance().GetDiamondUserData().GetFree());
	}

	private void Response(){
		// Known error codes go to the matching callbacks; INNER_RES_TO_TITLE moves straight to the
		// caution room, and any other code is shown in an OK box whose button does the same.
		if(AppMenuReqHttpSequencer.Instance().IsError(m_request_handle)){
			AppMenuReqHttpSequencer.sReqInfo info = new AppMenuReqHttpSequencer.sReqInfo();
			AppMenuReqHttpSequencer.Instance().GetRequestInfo(m_request_handle, out info);

			string errcode = info.httpInfo.httpSeq.GetErrCode();

			if(errcode == aeHttpResult.eCode.N0001.ToString()){
				if(m_callbackInfo.onSelEnd != null){ m_callbackInfo.onSelEnd(null); }
			}else if(errcode == aeHttpResult.eCode.INNER_RES_REGIST_DATA_FAILED.ToString()){
				if(m_callbackInfo.onErrEnd != null){ m_callbackInfo.onErrEnd(null); }
			}else if(errcode == aeHttpResult.eCode.INNER_RES_TO_TITLE.ToString()){
				UnkownError();
			}else{
				AppMessageBox.ShowOK(string.Empty, string.Format(AppLocalize.GetInstance().GetMsg((int)eLocalizeID.ID_HTTP_INER_ERR_CODE), errcode), new AppMessageBox.stButton(UnkownError, AppMessageBox.stButton.eType.OK, false), new AppMessageBox.stBoxState("ScaleStart",true));
			}
		}else{
			// On success the table is built from the application manager's history list, then the
			// popup becomes active.
			InitializeList(AppApplicationManager.GetPurchaseHistoryListInstance());
			OnInitializeEnd();
		}
		AppGlobalMenu.Instance().HideFrontFilter(eFrontFilterFlgID.Http);
	}

	private void UnkownError(){
		aeRoomManager.GetInstance().ChangeRoom(AppRoomManager.CONNECTOR_ID_TO_TRANS_CAUTION);
	}
}
