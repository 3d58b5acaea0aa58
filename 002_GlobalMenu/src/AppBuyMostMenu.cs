/*
 * Drives the popup windows around a shop purchase: age entry, terms of use, age error, age
 * confirmation, minor warning and the transfer buy window. Each frame Update drains the requests
 * queued under REQUEST_NAME and dispatches them, so other code drives this menu only through
 * AppRequestInfo. Replies such as StartBuy, AgeCheckCancel and BuyCancel go back the same way to
 * AppBuyBusinessFlow. Each window prefab is loaded and set up on its first show and kept until
 * Release. The status changed through SetRno and read as m_rno0 decides which window receives
 * presses from the BuyMenuMost button group, and which cancel or close requests are honoured.
 */
using UnityEngine;

public class AppBuyMostMenu : aeMonoBehaviourBaseExtend
{
	public const string REQUEST_NAME = "AppBuyMostMenu";

	/// <summary>
	/// Payload of the Initialize request; camPos becomes the camera's local position.
	/// </summary>
	public struct sSettingInfo
	{
		public GameObject mainMenu;
		public Vector3 camPos;
		
		public void Set( sSettingInfo info ){
			mainMenu = info.mainMenu;
			camPos = info.camPos;
		}
	}
	
	/// <summary>
	/// The req_id of each queued request is cast straight to this enum in UpdateRequest.
	/// </summary>
	public enum eRequestID
	{
		Initialize,
		ShowAgeCheckWin,
		CancelAgeCheckWin,
		ShowTermsUseWin,
		CloseTermsUseWin,
		ShowAgeErrWin,
		ShowAgeConfirmWin,
		ShowAgeMinorWin,
		CancelAgeMinorWin,
		StartBuy,
		ShowTransShopBuyWin,
		OnSelBtnTransShopBuyWin,
		StayMode,
		
		OnEndAgeCheckWin, // 年齢入力から戻って来た時の処理
	}
	
	/// <summary>
	/// Stay is the resting state, set by Initialize and by every path that hides the root panel.
	/// The two terms-use states record which window opened the terms, so CloseTermsUseWin can
	/// return to it.
	/// </summary>
	enum eStatusID
	{
		Invalid		= 0,
		Stay		= 1,
		ActiveAgeCheckWin,
		ActiveAgeTermsUseWin,
		ActiveAgeErrWin,
		ActiveAgeConfirmWin,
		ActiveAgeMinorWin,
		ActiveAgeMinorTermsUseWin,
		ActionTransShopWin,
	}
	
	/// <summary>
	/// Values 0 to 9 within the BuyMenuMost group; each one is handed to a single window's settings
	/// as the priority of one of its buttons.
	/// </summary>
	enum eButtonID
	{
		AgeTerms,
		AgeNext,
		AgeReturn,
		
		TermsClose,
		
		AgeErrClose,
		
		AgeConfirmYes,
		AgeConfirmNo,
		
		AgeMinorYes,
		AgeMinorNo,
		AgeMinorTermsUse,
	}

	[SerializeField] private Camera			m_cam 				= null;
	[SerializeField] private GameObject		m_rootPanel 		= null;
	[SerializeField] private GameObject		m_popupRootPanel	= null;
	
	/// <summary>
	/// Parent for the terms-of-use window only; every other window is placed under
	/// m_popupRootPanel.
	/// </summary>
	[SerializeField] private GameObject		m_termsUseRootPanel = null;

	/// <summary>
	/// Until Initialize sets this, UpdateRequest skips every request except Initialize.
	/// </summary>
	bool	m_isInitialized		= false;
	
	sSettingInfo		m_settingInfo;
	
	GameObject			m_buyAgeCheckWinObj		= null;
	AppBuyAgeCheckWin	m_buyAgeChkWinCom		= null;

	GameObject			m_termsUseWinObj		= null;
	AppTermsUseWin		m_termsUseWinCom		= null;
	
	GameObject			m_ageErrWinObj			= null;
	AppBuyAgeErrWin		m_ageErrWinCom			= null;
	
	GameObject			m_ageConfirmWinObj		= null;
	AppBuyAgeConfirmWin	m_ageConfirmWinCom		= null;
	
	GameObject			m_ageMinorWinObj		= null;
	AppBuyAgeMinorWin	m_ageMinorWinCom		= null;
	
	GameObject			m_shopTransBuyWinObj	= null;
	AppTransBuyWin		m_shopTransBuyWinCom	= null;

	public override void OnDestroy (){
		base.OnDestroy();
	}
	
    /// <summary>
    /// Destroys each window that was created and clears both its object and component fields, so a
    /// later show request loads the prefab again. The transfer buy window gets its own Release
    /// before it is destroyed. The button group is deleted last; a later Initialize creates it
    /// again.
    /// </summary>
    public void Release()
    {
		if( m_buyAgeCheckWinObj != null ){
			Destroy( m_buyAgeCheckWinObj );
			m_buyAgeCheckWinObj = null;
			m_buyAgeChkWinCom	= null;
		}
		
		if( m_termsUseWinObj != null ){
			Destroy( m_termsUseWinObj );
			m_termsUseWinObj	= null;
			m_termsUseWinCom	= null;
		}
		
		if( m_ageErrWinObj != null ){
			Destroy( m_ageErrWinObj );
			m_ageErrWinObj		= null;
			m_ageErrWinCom		= null;
		}
		
		if( m_ageConfirmWinObj != null ){
			Destroy( m_ageConfirmWinObj );
			m_ageConfirmWinObj	= null;
			m_ageConfirmWinCom	= null;
		}
		
		if( m_ageMinorWinObj != null ){
			Destroy( m_ageMinorWinObj );
			m_ageMinorWinObj	= null;
			m_ageMinorWinCom	= null;
		}
		
		if( m_shopTransBuyWinObj != null ){
			if( m_shopTransBuyWinCom != null ){
				m_shopTransBuyWinCom.Release();
			}

			Destroy( m_shopTransBuyWinObj );
			m_shopTransBuyWinCom	= null;
			m_shopTransBuyWinObj	= null;
		}
		
		AppButtonEventManager.Instance().DeleteGroup( (int)AppBtnEventGpPri.ePri.BuyMenuMost );
    }

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		UpdateRequest();
	
		switch( (eStatusID)m_rno0 ){
		case eStatusID.Invalid:
			break;
			
		case eStatusID.ActiveAgeCheckWin:
			break;
			
		case eStatusID.ActiveAgeTermsUseWin:
			break;
			
		case eStatusID.ActiveAgeConfirmWin:
			break;
		}
	}

	void UpdateRequest(){
		AppRequestInfoFactory.stRequestInfo reqInfo = new AppRequestInfoFactory.stRequestInfo();
				
		// Get fills reqInfo with the next request for this name and the loop ends when it returns
		// false, so one frame handles every request queued so far.
		while( AppRequestInfo.Instance().Get( REQUEST_NAME, ref reqInfo ) == true ){
			eRequestID reqID = (eRequestID)reqInfo.detail.req_id;
			
			// Requests that arrive before Initialize are not kept for later: the loop just moves
			// on to the next one.
			if( m_isInitialized == false && reqID != eRequestID.Initialize ){
				continue;
			}
			
			// Each case casts the payload to the type its handler takes, so a request sent with a
			// different payload type fails at the cast.
			switch( reqID ){
			case eRequestID.Initialize:				Initialize			((sSettingInfo)reqInfo.detail.data);		break;
			case eRequestID.ShowAgeCheckWin:		ShowAgeCheckWin		((bool)reqInfo.detail.data);				break;
			case eRequestID.CancelAgeCheckWin:		CancelAgeCheckWin	();											break;
			case eRequestID.ShowTermsUseWin:		ShowTermsUseWin		();											break;
			case eRequestID.CloseTermsUseWin:		CloseTermsUseWin	();											break;
			case eRequestID.ShowAgeErrWin:			ShowAgeErrWin		();											break;
			case eRequestID.ShowAgeConfirmWin:		ShowAgeConfirmWin	((AppBuyBusinessFlow.sAgeInfo)reqInfo.detail.data);
																											break;
			case eRequestID.ShowAgeMinorWin:		ShowAgeMinorWin		((AppBuyBusinessFlow.sAgeInfo)reqInfo.detail.data);
																											break;
			case eRequestID.CancelAgeMinorWin:		CancelAgeMinorWin	();											break;
			case eRequestID.StartBuy:				RequestStartBuy		();											break;
			case eRequestID.ShowTransShopBuyWin:	ShowShopTransBuyWin	((AppTransBuyWin.sSettingInfo)reqInfo.detail.data);
																											break;
			case eRequestID.OnSelBtnTransShopBuyWin:OnSelShopTransBuyWin((GameObject)reqInfo.detail.data);		break;
			case eRequestID.StayMode:				RequestStayMode		();											break;
				
			case eRequestID.OnEndAgeCheckWin:		OnEndAgeCheckWin	();											break;
			}
		}
	}

	/// <summary>
	/// Each Initialize overwrites m_settingInfo and puts the status back to Stay.
	/// </summary>
	void Initialize( sSettingInfo info ){
		m_settingInfo.Set( info );
		
		// カメラの位置
		m_cam.transform.localPosition	= m_settingInfo.camPos;
		
		// アクションボタンのグループ作成
		if( AppButtonEventManager.Instance().IsRegistGroupPri( (int)AppBtnEventGpPri.ePri.BuyMenuMost ) == false ){
			// The group is created only when missing, so a repeated Initialize does not register
			// it twice. Presses on buttons with this group priority call OnSelectButton, which
			// routes them by the current status.
			AppButtonEventManager.Instance().CreateGroup( (int)AppBtnEventGpPri.ePri.BuyMenuMost, OnSelectButton, null, 0.6f );
		}
		
		SetRno( (int)eStatusID.Stay );
		
		// 初期化完了
		m_isInitialized	= true;
	}
	
	/// <summary>
	/// The window is created and its buttons bound only once; later calls just show it again.
	/// isFirst true resets its text through InitText, while false leaves the text as it was.
	/// </summary>
	void ShowAgeCheckWin( bool isFirst ){
		// ウインドウ生成
		if( m_buyAgeCheckWinObj == null ){
			m_buyAgeCheckWinObj = aeResource.Load<GameObject>( 9, "Prefabs/Menu/Shop/AgeCheckWin", true );
			if( m_buyAgeCheckWinObj == null ){
				// Each load or setup failure in the show methods throws out of UpdateRequest, so
				// requests later in the queue are not handled in that call.
				throw new System.ApplicationException();
			}
			m_buyAgeCheckWinObj.transform.parent		= m_popupRootPanel.transform;
			m_buyAgeCheckWinObj.transform.localPosition	= Vector3.zero;
			m_buyAgeCheckWinObj.transform.localScale	= Vector3.one;
			
			m_buyAgeChkWinCom	= m_buyAgeCheckWinObj.GetComponent<AppBuyAgeCheckWin>();
			if( m_buyAgeChkWinCom == null ){
				throw new System.ApplicationException();
			}
			
			AppBuyAgeCheckWin.sSettingInfo setInfo	= new AppBuyAgeCheckWin.sSettingInfo();
			setInfo.btnGpPri		= (int)AppBtnEventGpPri.ePri.BuyMenuMost;
			setInfo.termsBtnPri		= (int)eButtonID.AgeTerms;
			setInfo.nextBtnPri		= (int)eButtonID.AgeNext;
			setInfo.returnBtnPri	= (int)eButtonID.AgeReturn;
			if( m_buyAgeChkWinCom.Initialize( setInfo ) == false ){
				throw new System.ApplicationException();
			}
		}

		if( isFirst == true ){
			m_buyAgeChkWinCom.InitText();
		}
		
		// 戻るボタンの非表示
		GlobalMenu.AppGlobalMenu.Instance().HideBackButton();
		// The back button stays hidden while the age check is open; CancelAgeCheckWin and
		// OnEndAgeCheckWin show it again.
		GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter( GlobalMenu.eFrontFilterFlgID.Normal );

		m_buyAgeChkWinCom.Show();
		
		// The age check, minor warning and transfer windows switch the root panel on; the error
		// and confirm windows leave it as it is.
		m_rootPanel.SetActive( true );
		
		SetRno( (int)eStatusID.ActiveAgeCheckWin );
	}
	
	void CancelAgeCheckWin(){
		// Only acts while the age check window is the active state, so a late or repeated cancel
		// does not send a second AgeCheckCancel request to the purchase flow.
		if( m_rno0 != (int)eStatusID.ActiveAgeCheckWin ){
			return;
		}
		
		m_rootPanel.SetActive( false );
		
		GlobalMenu.AppGlobalMenu.Instance().ShowBackButton();
		
		// 自身からキャンセルリクエスト
		AppRequestInfo.Instance().Add( REQUEST_NAME, "AppBuyBusinessFlow", (int)AppBuyBusinessFlow.eRequestID.AgeCheckCancel );
		
		SetRno( (int)eStatusID.Stay );
	}
	
	void ShowTermsUseWin(){
		// ウインドウ生成
		if( m_termsUseWinObj == null ){
			m_termsUseWinObj = aeResource.Load<GameObject>( 9, "Prefabs/Menu/Shop/TermsUseWin", true );
			if( m_termsUseWinObj == null ){
				throw new System.ApplicationException();
			}
			m_termsUseWinObj.transform.parent		= m_termsUseRootPanel.transform;
			m_termsUseWinObj.transform.localPosition	= Vector3.zero;
			m_termsUseWinObj.transform.localScale	= Vector3.one;
			
			m_termsUseWinCom	= m_termsUseWinObj.GetComponent<AppTermsUseWin>();
			if( m_termsUseWinCom == null ){
				throw new System.ApplicationException();
			}
			
			AppTermsUseWin.sSettingInfo setInfo	= new AppTermsUseWin.sSettingInfo();
			setInfo.btnGpPri	= (int)AppBtnEventGpPri.ePri.BuyMenuMost;
			setInfo.closeBtnPri	= (int)eButtonID.TermsClose;
			if( m_termsUseWinCom.Initialize( setInfo ) == false ){
				throw new System.ApplicationException();
			}
		}
		
		m_termsUseWinCom.Show();
		
		// どのメニューからの呼び出しか
		if( m_rno0 == (int)eStatusID.ActiveAgeCheckWin ){
			SetRno( (int)eStatusID.ActiveAgeTermsUseWin );
		}else if( m_rno0 == (int)eStatusID.ActiveAgeMinorWin ){
			SetRno( (int)eStatusID.ActiveAgeMinorTermsUseWin );
		}else{
			throw new System.ApplicationException();
		}
	}
	
	void ShowAgeErrWin(){
		// ウインドウ生成
		if( m_ageErrWinObj == null ){
			m_ageErrWinObj = aeResource.Load<GameObject>( 9, "Prefabs/Menu/Shop/AgeErrWin", true );
			if( m_ageErrWinObj == null ){
				throw new System.ApplicationException();
			}
			m_ageErrWinObj.transform.parent			= m_popupRootPanel.transform;
			m_ageErrWinObj.transform.localPosition	= Vector3.zero;
			m_ageErrWinObj.transform.localScale		= Vector3.one;
			
			m_ageErrWinCom	= m_ageErrWinObj.GetComponent<AppBuyAgeErrWin>();
			if( m_ageErrWinCom == null ){
				throw new System.ApplicationException();
			}
			
			AppBuyAgeErrWin.sSettingInfo setInfo	= new AppBuyAgeErrWin.sSettingInfo();
			setInfo.btnGpPri		= (int)AppBtnEventGpPri.ePri.BuyMenuMost;
			setInfo.closeBtnPri		= (int)eButtonID.AgeErrClose;
			if( m_ageErrWinCom.Initialize( setInfo ) == false ){
				throw new System.ApplicationException();
			}
		}
		
		m_ageErrWinCom.Show();
		
		SetRno( (int)eStatusID.ActiveAgeErrWin );
	}
	
	void ShowAgeConfirmWin( AppBuyBusinessFlow.sAgeInfo ageInfo ){
		// ウインドウ生成
		if( m_ageConfirmWinObj == null ){
			m_ageConfirmWinObj = aeResource.Load<GameObject>( 9, "Prefabs/Menu/Shop/AgeConfirmWin", true );
			if( m_ageConfirmWinObj == null ){
				throw new System.ApplicationException();
			}
			m_ageConfirmWinObj.transform.parent			= m_popupRootPanel.transform;
			m_ageConfirmWinObj.transform.localPosition	= Vector3.zero;
			m_ageConfirmWinObj.transform.localScale		= Vector3.one;
			
			m_ageConfirmWinCom	= m_ageConfirmWinObj.GetComponent<AppBuyAgeConfirmWin>();
			if( m_ageConfirmWinCom == null ){
				throw new System.ApplicationException();
			}
			
			AppBuyAgeConfirmWin.sSettingInfo setInfo	= new AppBuyAgeConfirmWin.sSettingInfo();
			setInfo.btnGpPri	= (int)AppBtnEventGpPri.ePri.BuyMenuMost;
			setInfo.yesBtnPri	= (int)eButtonID.AgeConfirmYes;
			setInfo.noBtnPri	= (int)eButtonID.AgeConfirmNo;
			setInfo.ageInfo.Set( ageInfo );
			if( m_ageConfirmWinCom.Initialize( setInfo ) == false ){
				throw new System.ApplicationException();
			}
		}else{
			// 設定を変更
			if( m_ageConfirmWinCom.SetAgeInfo( ageInfo ) == false ){
				throw new System.ApplicationException();
			}
		}
		
		m_ageConfirmWinCom.Show();
		
		SetRno( (int)eStatusID.ActiveAgeConfirmWin );
	}

	/// <summary>
	/// ageInfo reaches this window only when it is first created; later shows reuse the window as
	/// it stands.
	/// </summary>
	void ShowAgeMinorWin( AppBuyBusinessFlow.sAgeInfo ageInfo ){
		if( m_ageMinorWinObj == null ){
			m_ageMinorWinObj = aeResource.Load<GameObject>( 9, "Prefabs/Menu/Shop/AgeMinorWin", true );
			if( m_ageMinorWinObj == null ){
				throw new System.ApplicationException();
			}
			m_ageMinorWinObj.transform.parent			= m_popupRootPanel.transform;
			m_ageMinorWinObj.transform.localPosition	= Vector3.zero;
			m_ageMinorWinObj.transform.localScale		= Vector3.one;
			
			m_ageMinorWinCom	= m_ageMinorWinObj.GetComponent<AppBuyAgeMinorWin>();
			if( m_ageMinorWinCom == null ){
				throw new System.ApplicationException();
			}
			
			AppBuyAgeMinorWin.sSettingInfo setInfo	= new AppBuyAgeMinorWin.sSettingInfo();
			setInfo.ageInfo.Set( ageInfo );
			setInfo.btnGpPri	= (int)AppBtnEventGpPri.ePri.BuyMenuMost;
			setInfo.yesBtnPri	= (int)eButtonID.AgeMinorYes;
			setInfo.noBtnPri	= (int)eButtonID.AgeMinorNo;
			setInfo.termsUsePri	= (int)eButtonID.AgeMinorTermsUse;
			if( m_ageMinorWinCom.Initialize( setInfo ) == false ){
				throw new System.ApplicationException();
			}
		}
		
		m_ageMinorWinCom.Show();
		
		m_rootPanel.SetActive( true );
		
		SetRno( (int)eStatusID.ActiveAgeMinorWin );
	}
	
	void ShowShopTransBuyWin( AppTransBuyWin.sSettingInfo transInfo ){
		if( m_shopTransBuyWinObj == null ){
			m_shopTransBuyWinObj = aeResource.Load<GameObject>( 9, "Prefabs/Menu/Shop/ShopTransBuyWin", true );
			if( m_shopTransBuyWinObj == null ){
				throw new System.ApplicationException();
			}
			m_shopTransBuyWinObj.transform.parent		= m_popupRootPanel.transform;
			m_shopTransBuyWinObj.transform.localPosition	= Vector3.zero;
			m_shopTransBuyWinObj.transform.localScale		= Vector3.one;
			
			m_shopTransBuyWinCom	= m_shopTransBuyWinObj.GetComponent<AppTransBuyWin>();
			if( m_shopTransBuyWinCom == null ){
				throw new System.ApplicationException();
			}
		}
		
		// Unlike the other windows, Initialize runs on every show, so each request's transInfo
		// replaces the previous settings.
		if( m_shopTransBuyWinCom.Initialize( transInfo ) == false ){
			throw new System.ApplicationException();
		}
		
		m_shopTransBuyWinCom.Show();
		
		m_rootPanel.SetActive( true );
		
		SetRno( (int)eStatusID.ActionTransShopWin );
	}
	
	/// <summary>
	/// Presses in the transfer window arrive as OnSelBtnTransShopBuyWin requests, because
	/// OnSelectButton has no case for ActionTransShopWin. A null button, or a window that does not
	/// exist yet, is ignored.
	/// </summary>
	void OnSelShopTransBuyWin( GameObject button ){
		if( button == null ){
			return;
		}
		
		if( m_shopTransBuyWinCom == null ){
			return;
		}
		
		m_shopTransBuyWinCom.OnSelectButton( button );
	}

	/// <summary>
	/// Shows the back button again and reports OnEndAgeCheckWin. The status is left unchanged here; the
	/// flow's next request sets it.
	/// </summary>
	void OnEndAgeCheckWin(){
		GlobalMenu.AppGlobalMenu.Instance().ShowBackButton();
					
		AppRequestInfo.Instance().Add( REQUEST_NAME, "AppBuyBusinessFlow", (int)AppBuyBusinessFlow.eRequestID.OnEndAgeCheckWin );
	}
	
	// ショップへ戻る
	void RequestStayMode(){
		// Hides the menu without notifying AppBuyBusinessFlow, unlike RequestStartBuy and the two
		// cancel paths.
		m_rootPanel.SetActive( false );
		
		SetRno( (int)eStatusID.Stay );
	}
	
	// 購入開始
	void RequestStartBuy(){
		m_rootPanel.SetActive( false );
		
		AppRequestInfo.Instance().Add( REQUEST_NAME, "AppBuyBusinessFlow", (int)AppBuyBusinessFlow.eRequestID.StartBuy );
		
		SetRno( (int)eStatusID.Stay );
	}
	
	// 規定外警告ウインドウをキャンセル
	void CancelAgeMinorWin(){
		// Same guard as the age check cancel: only the open minor warning window can be cancelled,
		// so BuyCancel is sent at most once per showing.
		if( m_rno0 != (int)eStatusID.ActiveAgeMinorWin ){
			return;
		}
		
		m_rootPanel.SetActive( false );
				
		AppRequestInfo.Instance().Add( REQUEST_NAME, "AppBuyBusinessFlow", (int)AppBuyBusinessFlow.eRequestID.BuyCancel, true );
		
		SetRno( (int)eStatusID.Stay );
	}
	
	void CloseTermsUseWin(){
		// Ignored unless a terms window opened from a known caller is active. For example, when
		// the terms were opened from the minor warning the status is ActiveAgeMinorTermsUseWin;
		// closing calls Show on the minor window and sets ActiveAgeMinorWin, so that window
		// receives presses again.
		if( m_rno0 != (int)eStatusID.ActiveAgeTermsUseWin && m_rno0 != (int)eStatusID.ActiveAgeMinorTermsUseWin ){
			return;
		}
			
		// どのメニューからの呼び出しか
		if( m_rno0 == (int)eStatusID.ActiveAgeTermsUseWin ){
			m_buyAgeChkWinCom.Show();
	
			SetRno( (int)eStatusID.ActiveAgeCheckWin );
		}else if( m_rno0 == (int)eStatusID.ActiveAgeMinorTermsUseWin ){
			m_ageMinorWinCom.Show();
			
			SetRno( (int)eStatusID.ActiveAgeMinorWin );
		}
	}
	
	/// <summary>
	/// Callback of the BuyMenuMost button group. The status decides which window gets the press:
	/// both terms states go to the terms window, and Stay, Invalid or ActionTransShopWin drop it.
	/// The null checks cover a status whose window has not been created.
	/// </summary>
	void OnSelectButton( GameObject button ){
		switch( (eStatusID)m_rno0 ){
		case eStatusID.ActiveAgeCheckWin:
			if( m_buyAgeChkWinCom != null ){
				m_buyAgeChkWinCom.OnSelectButton( button );
			}
			break;
			
		case eStatusID.ActiveAgeTermsUseWin:
		case eStatusID.ActiveAgeMinorTermsUseWin:
			if( m_termsUseWinCom != null ){
				m_termsUseWinCom.OnSelectButton( button );
			}
			break;
		
		case eStatusID.ActiveAgeErrWin:
			if( m_ageErrWinCom != null ){
				m_ageErrWinCom.OnSelectButton( button );
			}
			break;
			
		case eStatusID.ActiveAgeConfirmWin:
			if( m_ageConfirmWinCom != null ){
				m_ageConfirmWinCom.OnSelectButton( button );
			}
			break;
			
		case eStatusID.ActiveAgeMinorWin:
			if( m_ageMinorWinCom != null ){
				m_ageMinorWinCom.OnSelectButton( button );
			}
			break;
		}
	}
}
