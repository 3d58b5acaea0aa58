/*
 * Shows the entered birthday for confirmation and records it when accepted. Initialize registers
 * the yes and no buttons and fills the age label from the setting's age info; SetAgeInfo can later
 * replace that date and refresh the label. Yes saves the birthday string to local data, posts
 * request id 13 to "AppBuyMostMenu", releases the back key and hides the panel. No and the back
 * key registered in Show post request id 1 with false as its payload. IsMinor is a standalone age
 * test against a threshold of 20 years.
 */
using UnityEngine;

public class AppBuyAgeConfirmWin : aeMonoBehaviourBaseExtend
{
	public const string REQUEST_NAME = "AppBuyAgeConfirmWin"; // リクエスト名

	//--------------------------------------------------------------
	private enum eStatusID {
		Invalid,		// 無効
		Hide,			// 非表示
		Action,
	};

	// 設定情報構造体
	public struct sSettingInfo
	{
		public	int 	btnGpPri;
		public	int 	yesBtnPri;
		public	int 	noBtnPri;
		public	AppBuyBusinessFlow.sAgeInfo	ageInfo;
		//------------------------------------------------------------------
		public void Set( sSettingInfo info ) {
			this.btnGpPri		= info.btnGpPri;
			this.yesBtnPri 	= info.yesBtnPri;
			this.noBtnPri	= info.noBtnPri;
			this.ageInfo.Set (info.ageInfo);
		}
	}

	[SerializeField]
	GameObject			m_rootPanelObj;
	
	[SerializeField]
	GameObject			m_exTextObj;
	[SerializeField]
	GameObject			m_ageTextObj;
	[SerializeField]
	GameObject			m_warningTextObj;

	[SerializeField]
	GameObject			m_yesBtnObj;
	[SerializeField]
	GameObject			m_noBtnObj;

	// 状態系
	bool						m_isInitialized;		// 初期化済？
	sSettingInfo				m_settingInfo ;	// 初期化設定データ

	//--------------------------------------------------------------
	// Use this for initialization
	void Start ()
	{
	}

	//--------------------------------------------------------------
	// Update is called once per frame
	void Update ()
	{
	}

	//------------------------------------------------------------------
	public bool Initialize
	(
		sSettingInfo info
	)
	{
		if ( m_rootPanelObj == null ) {
			return false;
		}
		
		m_settingInfo.Set( info );
		// ボタン系初期化
		if ( !InitButtonEvent() ) {
			// On failure the popup is reset to state 0 and marked uninitialised, so Show and
			// button presses do nothing.
			m_isInitialized = false;
			SetRno( 0, 0, 0 );
			return false;
		}

		// テキスト初期化
		if ( !InitText() ) {
			m_isInitialized = false;
			SetRno( 0, 0, 0 );
			return false;
		}

		m_rootPanelObj.SetActive( false );
		SetRno( 1, 0, 0 );
		m_isInitialized = true;
		return true;
	}

	//------------------------------------------------------------------
	public bool SetAgeInfo
	(
		AppBuyBusinessFlow.sAgeInfo	info
	)
	{
		// Before Initialize has succeeded, the new age is not stored at all.
		if ( !m_isInitialized ) {
			return false;
		}

		m_settingInfo.ageInfo.Set (info);

		if ( !InitText() ) {
			return false;
		}
		return true;
	}
	//------------------------------------------------------------------
	bool InitButtonEvent()
	{
		if ( m_yesBtnObj == null ){
			return false;
		}
		
		if ( m_noBtnObj == null ){
			return false;
		}

		AppButtonEventManager.Instance().RegistButton(m_settingInfo.btnGpPri, m_settingInfo.yesBtnPri, m_yesBtnObj);
		AppButtonEventManager.Instance().RegistButton(m_settingInfo.btnGpPri, m_settingInfo.noBtnPri, m_noBtnObj);

		return true;
	}

	bool InitText(){
		if ( m_ageTextObj == null ) {
			return false;
		}
		
		aeNGUILabelExtend ageText = m_ageTextObj.GetComponent <aeNGUILabelExtend>();
		if ( ageText == null ) {
			return false;
		}
		// The localized format string receives year, month and day as arguments 0, 1 and 2.
		string str = string.Format( AppLocalize.GetInstance().GetMsg( 1219 )
				, m_settingInfo.ageInfo.year
				, m_settingInfo.ageInfo.month
				, m_settingInfo.ageInfo.day
			);
		ageText.text = str;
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
		// はい
		if (m_yesBtnObj.Equals (button)) {
			// The birthday is written and saved to local data before the request is posted.
			AppLocalDataContainer.GetInstance ().SetBarthDay (m_settingInfo.ageInfo.GetStr(string.Empty));
			AppLocalDataContainer.GetInstance ().SaveData ();
			AppRequestInfo.Instance().Add( REQUEST_NAME, "AppBuyMostMenu", 13, null );
			// バックキーイベント終了
			AppApplicationManager.ReleaseBackKeyCallback(AppBackKey.eProcessPriId.Popup);
			
			GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter( GlobalMenu.eFrontFilterFlgID.Normal );

			m_rootPanelObj.SetActive( false );
			SetRno( 1, 0, 0 );
		}
		// いいえ
		else if (m_noBtnObj.Equals (button)) {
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
		// バックキーイベント設定
		AppApplicationManager.RegistBackKeyCallback(AppBackKey.eProcessPriId.Popup,new AppBackKey.OnBackKey(BackMenu));
		aeSoundManager.GetSE().Play( aeSoundFileName.eList.SePwinShow );// ポップアップ用効果音
		m_rootPanelObj.SetActive( true );
		SetRno( 2, 0, 0 );
		return true;
	}
	/// <summary>
	/// Shared by the no button and the back key; it returns to the hidden state 1.
	/// </summary>
	private void BackMenu(){
		// バックキーイベント終了
		AppApplicationManager.ReleaseBackKeyCallback(AppBackKey.eProcessPriId.Popup);
		
		m_rootPanelObj.SetActive (false);

		AppRequestInfo.Instance().Add (REQUEST_NAME, "AppBuyMostMenu", 1, (object)false);
		SetRno ( 1, 0, 0 );
	}
	/// <summary>
	/// Age is the difference in calendar years. A difference of 20 counts as adult only once the
	/// birth month and day have been reached this year. For example, with now at month 5 day 10 and
	/// a birth year 20 earlier, a birthday of month 5 day 10 gives false, and month 5 day 11 gives
	/// true.
	/// </summary>
	public static bool IsMinor(System.DateTime now,int year,int month, int day){
		bool isMinor = true;
		int age = now.Year - year;
		if(age > 20){
			isMinor = false;
		}else if(age == 20){
			if(now.Month > month){
				isMinor = false;
			}else if(now.Month == month){
				if(now.Day >= day){
					isMinor = false;
				}
			}
		}
		return isMinor;
	}
}
