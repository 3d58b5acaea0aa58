/*
 * Drives a birthday-entry popup in the purchase flow. Initialize registers three buttons with the
 * shared button manager and resets the birthday label. Show plays a sound, opens the panel and
 * hooks the back key, and OnSelectButton routes each press. The next button parses the
 * eight-character birthday text, then posts either an error request or a confirmation request
 * carrying year, month and day to "AppBuyMostMenu". The return button and the back key post a
 * return request instead. Initialize must succeed before Show or any button press does anything.
 */
using UnityEngine;

public class AppBuyAgeCheckWin : aeMonoBehaviourBaseExtend
{
	public const string REQUEST_NAME = "AppBuyAgeCheckWin"; // リクエスト名

	//--------------------------------------------------------------
	private enum eStatusID {
		/// <summary>
		/// These values are compared with m_rno0 and passed to SetRno; the literal 1 and 2 passed
		/// to SetRno elsewhere equal Hide and Action.
		/// </summary>
		Invalid,		// 無効
		Hide,			// 非表示などの処理待ち状態
		Action,			// フロー動作
		
		ActionTermsUse,		// 規約に飛ぶ
		ActionErrAge,		// 年齢エラーへ飛ぶ
		ActionAgeConfirm,	// 年齢確認画面へ飛ぶ
	};

	// 設定情報構造体
	public struct sSettingInfo
	{
		/// <summary>
		/// Passed to RegistButton: btnGpPri is the group, and each other field is the id of one
		/// button.
		/// </summary>
		public	int 	btnGpPri;
		public	int 	termsBtnPri;
		public	int 	nextBtnPri;
		public	int 	returnBtnPri;
		
		//------------------------------------------------------------------
		public void Set( sSettingInfo info ) {
			this.btnGpPri		= info.btnGpPri;
			this.termsBtnPri 	= info.termsBtnPri;
			this.nextBtnPri		= info.nextBtnPri;
			this.returnBtnPri	= info.returnBtnPri;
		}
	}

	[SerializeField]
	GameObject			m_rootPanelObj;
	
	[SerializeField]
	GameObject			m_termsButtonObj;
	[SerializeField]
	GameObject			m_nextButtonObj;
	[SerializeField]
	GameObject			m_returnButtonObj;

	[SerializeField]
	GameObject			m_birthdayInputObj;
	[SerializeField]
	GameObject			m_birthdayTextObj;

	// 状態系
	System.DateTime				m_mostOldDate = new System.DateTime(1900, 1, 1); // 1900年1月1日が最古
	/// <summary>
	/// Set only at the end of a successful Initialize; Show and OnSelectButton return early while
	/// it is false.
	/// </summary>
	bool						m_isInitialized;		// 初期化済？
	sSettingInfo				m_settingInfo ;			// 初期化設定データ

	//--------------------------------------------------------------
	public override void OnDestroy()
	{
		Release();
	}

	//--------------------------------------------------------------
	public void Release
	(
	)
	{
		// Removes button group 124 from the shared button manager; OnDestroy reaches this through
		// Release.
		AppButtonEventManager.Instance().DeleteGroup( 124 );
	}
	
	//--------------------------------------------------------------
	// Use this for initialization
	void Start ()
	{
	}

	//--------------------------------------------------------------
	// Update is called once per frame
	void Update ()
	{
		// Every case is empty, so nothing happens per frame; the state only matters to the checks
		// in OnSelectButton and Show.
		switch ( m_rno0 ) {
		case (int)eStatusID.Invalid:
			break;
		case (int)eStatusID.Hide:
			break;
		case (int)eStatusID.Action:
			break;
		case (int)eStatusID.ActionTermsUse:
			break;
		case (int)eStatusID.ActionErrAge:
			break;
		case (int)eStatusID.ActionAgeConfirm:
			break;
		}
	}

	//------------------------------------------------------------------
	public bool Initialize
	(
		sSettingInfo info
	)
	{
		// Without the root panel nothing is set up and m_isInitialized stays false.
		if ( m_rootPanelObj == null ) {
			return false;
		}

		// Settings are copied before InitButtonEvent because registration reads the group and ids
		// from m_settingInfo.
		m_settingInfo.Set( info );
		// ボタン系初期化
		if ( !InitButtonEvent() ) {
			return false;
		}

		// テキスト初期化
		if ( !InitText() ) {
			return false;
		}

		// Starts hidden in state 1, the value of eStatusID.Hide, until Show opens it.
		m_rootPanelObj.SetActive( false );
		SetRno( 1, 0, 0 );
		m_isInitialized = true;
		return true;
	}

	//------------------------------------------------------------------
	bool InitButtonEvent()
	{
		// All three buttons are checked before any is registered, so a missing one causes no
		// partial registration.
		if ( m_termsButtonObj == null ){
			return false;
		}
		if ( m_nextButtonObj == null ){
			return false;
		}
		if ( m_returnButtonObj == null ){
			return false;
		}

		// The three buttons share group btnGpPri and differ only by id.
		AppButtonEventManager.Instance().RegistButton(m_settingInfo.btnGpPri, m_settingInfo.termsBtnPri, m_termsButtonObj);

		AppButtonEventManager.Instance().RegistButton(m_settingInfo.btnGpPri, m_settingInfo.nextBtnPri, m_nextButtonObj);

		AppButtonEventManager.Instance().RegistButton(m_settingInfo.btnGpPri, m_settingInfo.returnBtnPri, m_returnButtonObj);

		return true;
	}

	//------------------------------------------------------------------
	public bool InitText()
	{
		if ( m_birthdayInputObj == null ) {
			return false;
		}
		if ( m_birthdayTextObj == null ) {
			return false;
		}

		// input初期化（uInput.Start()を通った確認のためstring.Emptyは入れておく必要あり）
		UIInput bInput = m_birthdayInputObj.GetComponent<UIInput>();
		if ( bInput == null ) {
			return false;
		}
		bInput.value = string.Empty;

		// placeHolder初期化
		aeNGUILabelExtend bText = m_birthdayTextObj.GetComponent<aeNGUILabelExtend>();
		if ( bText == null ) {
			return false;
		}
		// CheckAgeInput reads this same label, so an untouched placeholder is eight characters
		// long yet fails parsing and leads to the error request.
		bText.text = "YYYYMMDD";
		bText.color = new Color ( 0.5f, 0.5f, 0.5f );

		return true;
	}

	//------------------------------------------------------------------
	// ボタンイベント
	//------------------------------------------------------------------
	public void OnSelectButton
	(
		GameObject button
	)
	{
		// 未初期化なら動作しない
		if ( !m_isInitialized ) {
			return;
		}

		// 規約へ遷移中は無効
		if ( m_rno0 == (int)eStatusID.ActionTermsUse ) {
			return;
		}

		AppRequestInfoFactory.stRequestDetail reqDet;
		reqDet = new AppRequestInfoFactory.stRequestDetail();

		// 規約
		if (m_termsButtonObj.Equals (button)) {
			// This branch leaves the panel visible and the back-key callback registered; Show sees
			// this state and skips a second registration.
			reqDet.req_id = 3;
			AppRequestInfo.Instance().Add( REQUEST_NAME, "AppBuyMostMenu", reqDet );
			SetRno((int)eStatusID.ActionTermsUse, 0, 0);
		}
		// 次へ
		else if (m_nextButtonObj.Equals (button)) {
			CheckAgeInput();
		}
		// 戻る
		else if (m_returnButtonObj.Equals (button)) {
			BackMenu();
		}
	}

	//------------------------------------------------------------------
	// 登場
	//------------------------------------------------------------------
	public bool Show
	(
	)
	{
		// 未初期化なら動作しない
		if ( !m_isInitialized ) {
			return false;
		}

		// 未制作
		if ( m_rootPanelObj == null ) {
			return false;
		}

		// 規約画面から戻った場合はバックキーを登録しない
		if (m_rno0 != (int)eStatusID.ActionTermsUse) {
			AppApplicationManager.RegistBackKeyCallback (AppBackKey.eProcessPriId.Popup, new AppBackKey.OnBackKey (
				BackMenu
			)
			);
		}

		aeSoundManager.GetSE().Play( aeSoundFileName.eList.SePwinShow );// ポップアップ用効果音
		m_rootPanelObj.SetActive( true );
		// State 2 is the value of eStatusID.Action.
		SetRno( 2, 0, 0 );
		return true;
	}

	//------------------------------------------------------------------
	// 戻る処理
	//------------------------------------------------------------------
	private void BackMenu()
	{

		// バックキーイベント終了
		AppApplicationManager.ReleaseBackKeyCallback(AppBackKey.eProcessPriId.Popup);

		// Shared by the return button and the back key: it posts request id 2 and goes back to the
		// hidden state.
		m_rootPanelObj.SetActive( false );
		AppRequestInfoFactory.stRequestDetail reqDet;
		reqDet = new AppRequestInfoFactory.stRequestDetail();
		reqDet.req_id = 2;
		AppRequestInfo.Instance().Add( REQUEST_NAME, "AppBuyMostMenu", reqDet  );
		SetRno( 1, 0, 0 );
	}

	//------------------------------------------------------------------
	// 生年月日チェック処理
	//------------------------------------------------------------------
	private void CheckAgeInput()
	{
		if ( m_birthdayTextObj == null ) {
			return;
		}
		aeNGUILabelExtend bText = m_birthdayTextObj.GetComponent<aeNGUILabelExtend>();
		// Only text of exactly eight characters is split, into four year, two month and two day
		// characters; the placeholder splits into "YYYY", "MM" and "DD", none of which parse.
		if ( !string.IsNullOrEmpty( bText.text ) && bText.text.Length == 8){
			int iYear  = -1;
			int iMonth = -1;
			int iDay   = -1;
			// int.TryParse writes 0 on failure, replacing the -1 start values, so any non-numeric
			// part ends up as 0 and is caught below.
			int.TryParse (bText.text.Substring (0, 4), out iYear);
			int.TryParse (bText.text.Substring (4, 2), out iMonth);
			int.TryParse (bText.text.Substring (6, 2), out iDay);
			// IsDate rejects an out-of-range month or day, which keeps the DateTime constructor
			// below from throwing.
			if (  iYear <= 0
			   || iMonth <= 0
			   || iDay <= 0
			   || !IsDate(iYear, iMonth, iDay) 
			   ){
				RequestShowAgeErrWin();
				return;
			}
			System.DateTime birthday = new System.DateTime(iYear, iMonth,iDay,0,0,0);
			// A birthday before m_mostOldDate gives a negative day count and is rejected.
			if( birthday.Subtract( m_mostOldDate ).Days < 0){
				RequestShowAgeErrWin();
				return;
			}
			// A birthday later than the current local time is rejected; today's date passes,
			// because the birthday is set to midnight.
			if(System.DateTime.Now.Subtract( birthday ).TotalDays < 0){
				RequestShowAgeErrWin();
				return;
			}
			RequestShowAgeConfirmWin(iYear, iMonth,iDay, bText.text);
		}
		else {
			RequestShowAgeErrWin();
		}
	}

	private bool IsDate(int year,int month,int day){
		// Checks year 1 to 9999 and month 1 to 12 through DateTime's bounds, then the day against
		// DaysInMonth. For month 2 of a non-leap year daymax is 28, so day 29 returns false.
		if( System.DateTime.MinValue.Year > year || System.DateTime.MaxValue.Year < year){
			return false;
		}
		if( System.DateTime.MinValue.Month > month || System.DateTime.MaxValue.Month < month){
			return false;
		}
		int daymax  = System.DateTime.DaysInMonth(year,month);
		if(System.DateTime.MinValue.Day > day || daymax < day){
			return false;
		}
		return true;
	}

	//------------------------------------------------------------------
	// 年齢エラー表示リクエスト処理
	//------------------------------------------------------------------
	private void RequestShowAgeErrWin()
	{
		// バックキーイベント終了
		AppApplicationManager.ReleaseBackKeyCallback(AppBackKey.eProcessPriId.Popup);

		// The error exit releases the back key, posts request id 5 with no payload, hides the
		// panel and enters ActionErrAge.
		AppRequestInfo.Instance().Add( REQUEST_NAME, "AppBuyMostMenu", 5, null );
		m_rootPanelObj.SetActive( false );
		SetRno((int)eStatusID.ActionErrAge, 0, 0);
	}

	//------------------------------------------------------------------
	// 年齢確認表示リクエスト処理
	//------------------------------------------------------------------
	private void RequestShowAgeConfirmWin(int year, int month,int day
	                                      , string str)
	{
		// The age struct is boxed as the payload of request id 6. The back key is released and the
		// panel hidden only after the request is posted.
		AppBuyBusinessFlow.sAgeInfo ageInfo;
		ageInfo = new AppBuyBusinessFlow.sAgeInfo();
		ageInfo.year = year;
		ageInfo.month = month;
		ageInfo.day = day;

		AppRequestInfo.Instance().Add( REQUEST_NAME, "AppBuyMostMenu",
			6, (object)ageInfo);

		AppApplicationManager.ReleaseBackKeyCallback(AppBackKey.eProcessPriId.Popup);
		m_rootPanelObj.SetActive( false );
		SetRno((int)eStatusID.ActionAgeConfirm, 0, 0);
	}
}
