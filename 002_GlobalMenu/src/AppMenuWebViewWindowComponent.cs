//=========================================================================
/*!		@class AppMenuWebViewWindowComponent
 *		@brief	WebViewウィンドウを管理する.
 */
//=========================================================================
using UnityEngine;

public class AppMenuWebViewWindowComponent : aeMonoBehaviourBase
{
	// セッションIDの置き換えキー.
	private const string SESSION_KEY = "session_id*{0}";

	/// <summary>
	/// IsShow reports whether this object is active; Show activates it, and Cancel and Close
	/// deactivate it.
	/// </summary>
	[SerializeField] GameObject ROOT = null;

	[SerializeField] GameObject BACK_BUTTON = null;
	[SerializeField] GameObject CLOSE_BUTTON = null;

	[SerializeField] WebViewObject WEB_VIEW_OBJ = null;

	/// <summary>
	/// BASE holds the web view frame and appears once StartLoad runs; ERROR is shown by Update when
	/// the page fails to load.
	/// </summary>
	[SerializeField] GameObject BASE = null;
	[SerializeField] GameObject ERROR = null;

	//! ボタンID.
	private enum eButtonID
	{
		Back = 0,
		Close,
	};

	//! ステートID.
	private enum eStatusID
	{
		Invalid = 0,

		Stay,
		/// <summary>
		/// WaitLogin lasts until OnLoginEnd starts the load; Update polls WaitLoad every frame.
		/// </summary>
		WaitLogin,
		WaitLoad,
		Active,
	};

	public delegate void OnCancel();

	// 終了.コールバック.
	public delegate void OnEnd();

	// 設定情報.
	public struct stSettingInfo
	{
		/// <summary>
		/// May contain the literal SESSION_KEY text. Show then logs in first, and OnLoginEnd
		/// replaces that text with the real session id.
		/// </summary>
		public string url;

		public OnEnd end_prg;		// 終了.
		public OnCancel cancel_prg;		// キャンセル.

		public void Set( stSettingInfo info )
		{
			url = info.url;

			end_prg = info.end_prg;
			cancel_prg = info.cancel_prg;
		}
		/// <summary>
		/// Show runs this before Set, and Release runs it at the end, so callbacks from one Show
		/// never fire for a later one.
		/// </summary>
		public void Clear()
		{
			url = string.Empty;

			end_prg = null;
			cancel_prg = null;
		}
	}

	// 設定情報.
	private stSettingInfo m_setting_info;

	// ステート.
	private eStatusID m_state;

	// ログインリクエストのハンドル.
	private int m_login_req;


	/// <summary>
	/// Created by the first GetInstance call and stays inactive until Show; IsShow reads it without
	/// creating it.
	/// </summary>
	static AppMenuWebViewWindowComponent m_instance = null;
	public static AppMenuWebViewWindowComponent GetInstance()
	{
		if( m_instance == null )
		{
            GameObject go = aeResource.Load<GameObject>((int)aeResource.eTag.None, "Prefabs/Menu/Common/WebViewWindow");
            m_instance = aeGameObject.GetComponent<AppMenuWebViewWindowComponent>(go);
			// The newly loaded window starts inactive so it stays hidden until Show.
			m_instance.ActiveOff();
		}
		return m_instance;
	}
    
    //=========================================================================
    //! 非アクティブ化.
    //=========================================================================
    public void ActiveOff()
    {
        aeGameObject.SetActive( GetGameObject(), false );
    }
    
	// 終了関数.
	public override void OnDestroy()
	{
		base.OnDestroy();
	}

	// 後始末.
	public void Release()
	{
		// Shared teardown for Cancel and Close. It hides the error and frame objects, removes the
		// WebView button group, hides the native view, and clears the settings; the instance
		// itself stays for the next Show.
		m_state = eStatusID.Invalid;
		aeGameObject.SetActive( ERROR, false );
		aeGameObject.SetActive( BASE, false );

		if( AppButtonEventManager.Instance().IsRegistGroupPri( (int)AppBtnEventGpPri.ePri.WebView ) == true )
		{
			AppButtonEventManager.Instance().DeleteGroup( (int)AppBtnEventGpPri.ePri.WebView );
		}

		// 開放.
		if( WEB_VIEW_OBJ != null ) { WEB_VIEW_OBJ.SetVisibility( false ); }

		// -1 marks that no login request is pending.
		m_login_req = -1;
        
        ActiveOff();
		m_setting_info.Clear();
	}

	void Start()
	{

	}
	void Update()
	{
		if( WEB_VIEW_OBJ == null ) { return; }

		if( WEB_VIEW_OBJ.IsError() == false && WEB_VIEW_OBJ.CanGoBack() == true )
		{
			AppModuleSpriteHelper.SetButtonActive( BACK_BUTTON, true );
			AppModuleSpriteHelper.SetButtonColor( BACK_BUTTON, AppModuleSpriteHelper.eButtonColor.ClearColor );
		}else
		{
			AppModuleSpriteHelper.SetButtonActive( BACK_BUTTON, true );
			AppModuleSpriteHelper.SetButtonColor( BACK_BUTTON, AppModuleSpriteHelper.eButtonColor.ClearColor );
		}

		// ステートマシン.
		switch( m_state )
		{
			// ロード待ち.
			case eStatusID.WaitLoad:
			{
				// ロード完了待ち.
				if( WEB_VIEW_OBJ.IsLoading() == false )
				{
					// Runs once loading stops: an error shows ERROR, otherwise the native view is
					// made visible, and either way the loading filter is hidden. m_state is not
					// changed here, so this check repeats each frame while the state is WaitLoad.
					if( WEB_VIEW_OBJ.IsError() == true )
					{
						ERROR.SetActive( true );
						GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter( GlobalMenu.eFrontFilterFlgID.Loading );
					}else
					{
						ERROR.SetActive( false );
						GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter( GlobalMenu.eFrontFilterFlgID.Loading );
						WEB_VIEW_OBJ.SetVisibility( true );
					}
				}
			}break;

			// アクティブ.
			case eStatusID.Active:
			{

			}break;
		}
	}

	// 表示.
	public void Show(stSettingInfo setting)
	{
        // ROOT and this component's own object are both activated, while BASE and ERROR stay
        // hidden until StartLoad or a load result.
        ROOT.SetActive(true);
        
        aeGameObject.SetActive( GetGameObject(), true );
		BASE.SetActive( false );
		ERROR.SetActive( false );

		AppModuleSpriteHelper.SetButtonActive( BACK_BUTTON, true );
		AppModuleSpriteHelper.SetButtonColor( BACK_BUTTON, AppModuleSpriteHelper.eButtonColor.ClearColor );

		m_setting_info.Clear();
		// Clear followed by Set replaces every field, so nothing from an earlier Show remains.
		m_setting_info.Set( setting );

		// Buttons and the back key are set up before any loading starts, so the window can be
		// closed while it logs in or loads.
		InitButtonEvent();

		// ログイン待ち.
		if( m_setting_info.url.Contains( SESSION_KEY ) == true )
		{
			// A URL holding the placeholder needs a current session id, so a login request is sent
			// and loading waits for OnLoginEnd. The filter shown here is hidden later by Update,
			// Cancel or Close.
			GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter( GlobalMenu.eFrontFilterFlgID.Loading );

			m_state = eStatusID.WaitLogin;

			AppRequestLogin AppRequestLogin = new AppRequestLogin();
			m_login_req = AppMenuReqHttpSequencer.Instance().Request( AppRequestLogin, AppHttpSequencer.eSequenceType.Default_IgnoreHandlingNoResponse, new AppMenuNetRequestBase.OnRequestEnd( OnLoginEnd ),false );

		}else
		{
			StartLoad();
		}
	}

	// ログインレスポンス.
	public void OnLoginEnd()
	{
        // 応答を取得.
		AppMenuReqHttpSequencer.sReqInfo info;
		// The result is looked up by the handle saved in Show.
		AppMenuReqHttpSequencer.Instance().GetRequestInfo( m_login_req, out info );

		// Errors are handled in this order: a to-title code cancels and changes room at once; a
		// no-response code shows message 5403, whose OK only cancels; any other code shows the
		// common popup, which returns to title on OK. On success, every occurrence of SESSION_KEY
		// in the url is replaced with session_id= plus the current id before StartLoad.
		if( info.httpInfo.httpSeq.IsError() == true )
		{
			// エラーの確認
			if( CheckCommonErrorCode(info) == true )
			{
				return;
			}

			// 通信エラー.
			if( info.httpInfo.httpSeq.GetErrCode() == aeHttpResult.eCode.INNER_RES_NO_RESPONSE.ToString() )
			{
				AppMessageBox.ShowOK( string.Empty, AppLocalize.GetInstance().GetMsg(5403), new AppMessageBox.stButton( Cancel, AppMessageBox.stButton.eType.OK, false ), new AppMessageBox.stBoxState( "ScaleStart", true ) );

				return;
			}

			// そうでもないならエラーポップアップ表示.
			CommonErrorPopUp( info );
			return;
		}else
		{
		
            // 通信成功で、セッションIDを更新.
			m_setting_info.url = m_setting_info.url.Replace( SESSION_KEY, "session_id=" + AppNetDataContainer.GetInstance().GetSessionId() );

            // 開始.
			StartLoad();
		}
	}

	// 共通エラー判定.
	private bool CheckCommonErrorCode(AppMenuReqHttpSequencer.sReqInfo data)
	{
		// Returns true only for the to-title code, after Cancel has closed the window and the
		// change to the title room has been requested.
		if( data.httpInfo.httpSeq.GetErrCode() == aeHttpResult.eCode.INNER_RES_TO_TITLE.ToString() )
		{
			// タイトルへ戻る.
			Cancel();

			// 特殊処理でタイトルへ戻る.
			aeRoomManager.GetInstance().ChangeRoom( AppRoomManager.CONNECTOR_ID_TO_TITLE ); 
			return true;
		}

        return false;
	}

	// 共通エラーポップアップ表示.
	private void CommonErrorPopUp(AppMenuReqHttpSequencer.sReqInfo data)
	{
		// Message 1900 is a format string that receives the error code; its OK button leads to
		// CommonErrorPopUpSelOK.
		AppMessageBox.ShowOK( string.Empty, string.Format( AppLocalize.GetInstance().GetMsg(1900), data.httpInfo.httpSeq.GetErrCode() ), new AppMessageBox.stButton( CommonErrorPopUpSelOK, AppMessageBox.stButton.eType.OK, false ), new AppMessageBox.stBoxState( "ScaleStart", true ) );
	}

	// メニューでエラー発生時、即画面遷移させるために使用するOKポップアップのボタン用処理.
	private void CommonErrorPopUpSelOK()
	{
		// タイトルへ戻る.
		Cancel();

		// 特殊処理でタイトルへ戻る.
		aeRoomManager.GetInstance().ChangeRoom( AppRoomManager.CONNECTOR_ID_TO_TITLE ); 
	}

	/// <summary>
	/// ロード開始用.
	/// </summary>
	public void StartLoad()
	{
		// No callback is given, so load progress is seen only through Update polling IsLoading and
		// IsError.
		WEB_VIEW_OBJ.Init(null,false); // 如何なるコールバックも使わない.

		// URL読み込み.
        string concatmark = m_setting_info.url.IndexOf("?") == -1 ? "?t=" : "&t=";
		// A t parameter holding the presumed server time is appended. It is joined with ? when the
		// url has no query yet and with & otherwise; for example, a url ending in page?id=3 gets
		// &t= followed by the formatted time.
		WEB_VIEW_OBJ.LoadURL( m_setting_info.url + concatmark + AppNetDataContainer.GetInstance().GetPresumedServerTime().ToString("yyyy-MM-dd HH:mm:ss") );
		// Both margins scale by the ratio of the real screen height to the viewport height. The
		// top one is multiplied by 0 and so stays 0, while the bottom one uses 250; with a
		// 1920-pixel screen and a 960 viewport height, the bottom margin becomes 500 pixels.
		float normal_screen_height = Screen.height / aeViewPort.GetScreenHeight() * 0;   // 通常画面におけるマージン位置（上端から計測）
		float actual_bottom_margin = Screen.height / aeViewPort.GetScreenHeight() * 250;     // ↑から維持する実際のマージンの高さ
		WEB_VIEW_OBJ.SetMargins(0, (int)normal_screen_height, 0, (int)actual_bottom_margin ); // たまにGameWindowと違いが出るときがあるので調整

		GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter( GlobalMenu.eFrontFilterFlgID.Loading );
        
		// From here Update takes over until the load finishes.
		m_state = eStatusID.WaitLoad;
        
		BASE.SetActive( true );
	}

	//! ボタンイベント生成.
	private void InitButtonEvent()
	{
		// 生成済みでなければグループ追加.
		if( !AppButtonEventManager.Instance().IsRegistGroupPri( (int)AppBtnEventGpPri.ePri.WebView ) )
		{
			// The group and its Back and Close buttons are created only when the group is absent,
			// and Release deletes it. The back-key binding and the group enable flag are applied
			// on every Show.
			AppButtonEventManager.Instance().CreateGroup( (int)AppBtnEventGpPri.ePri.WebView, OnSelButton, null, 0.6f );
			if( BACK_BUTTON != null ) { AppButtonEventManager.Instance().RegistButton( (int)AppBtnEventGpPri.ePri.WebView, (int)eButtonID.Back, BACK_BUTTON ); }
			if( CLOSE_BUTTON != null ) { AppButtonEventManager.Instance().RegistButton( (int)AppBtnEventGpPri.ePri.WebView, (int)eButtonID.Close, CLOSE_BUTTON ); }
		}

		// 戻るキー設定.
		AppApplicationManager.RegistBackKeyCallbackButton( AppBackKey.eProcessPriId.WebView, false, (int)AppBtnEventGpPri.ePri.WebView, BACK_BUTTON );

		AppButtonEventManager.Instance().SetEnableGroup( (int)AppBtnEventGpPri.ePri.WebView, true );
	}
    
	//! 戻るボタン選択.
	private void OnSelButton( GameObject button )
	{
		if( button == null ) { return; }

		// Back moves through the web history when it can, and closes the window when there is
		// nothing to go back to.
		if( BACK_BUTTON.Equals( button ) == true )
		{
			// 「WebView」を戻れなければ終了.
			if( WEB_VIEW_OBJ.CanGoBack() == false )
			{
				Close();
			}else
			{
				// 「WebView」を戻ります.
				if( WEB_VIEW_OBJ.CanGoBack() == true )
				{
					WEB_VIEW_OBJ.GoBack();
				}
			}
		}else if( CLOSE_BUTTON.Equals( button ) == true )
		{
			Close();
		}
	}

	/// <summary>
	/// キャンセル用.
	/// </summary>
	private void Cancel()
	{
		// Same teardown as Close, except that cancel_prg runs instead of end_prg. The callback has
		// to run before Release, because Release clears the settings it is read from.
		m_state = eStatusID.Invalid;

		GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter( GlobalMenu.eFrontFilterFlgID.Loading );
		ROOT.SetActive( false );

		// 開放.
		WEB_VIEW_OBJ.SetVisibility( false );

		AppModuleSpriteHelper.SetButtonActive( BACK_BUTTON, true );
		AppModuleSpriteHelper.SetButtonColor( BACK_BUTTON, AppModuleSpriteHelper.eButtonColor.ClearColor );

		AppApplicationManager.ReleaseBackKeyCallback( AppBackKey.eProcessPriId.WebView);

		ActiveOff();
		if( m_setting_info.cancel_prg != null )
		{
			m_setting_info.cancel_prg();
		}

		Release();
	}

	/// <summary>
	/// アニメ付き閉じ用.
	/// </summary>
	private void Close()
	{
		// Used by both the Back and Close buttons; end_prg runs before Release wipes
		// m_setting_info.
		m_state = eStatusID.Invalid;

		GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter( GlobalMenu.eFrontFilterFlgID.Loading );

		// 解放.
		ROOT.SetActive( false );
		WEB_VIEW_OBJ.SetVisibility( false );

		AppModuleSpriteHelper.SetButtonActive( BACK_BUTTON, true );
		AppModuleSpriteHelper.SetButtonColor( BACK_BUTTON, AppModuleSpriteHelper.eButtonColor.ClearColor );

		AppApplicationManager.ReleaseBackKeyCallback( AppBackKey.eProcessPriId.WebView );

		// 開放.
		ActiveOff();
		if( m_setting_info.end_prg != null )
		{
			m_setting_info.end_prg();
		}

		Release();
	}

	/// <summary>
	/// 起動しているかどうか.
	/// </summary>
	/// <returns><c>true</c>, if show was ised, <c>false</c> otherwise.</returns>
	public static bool IsShow()
	{
		// インスタンスがない場合は無条件でfalse.
		if( m_instance == null ) { return false; }

		// 表示フラグを.
		return aeGameObject.IsActive( m_instance.ROOT );
	}

    //! Unix時間取得
    private long GetUnixTime(System.DateTime targetTime)
    {
        // Returns whole seconds between the UTC form of targetTime and the base time, with the
        // fraction truncated; for example, a time 90.7 seconds past the base gives 90.
        targetTime = targetTime.ToUniversalTime();
 
        System.DateTime unixBaseTime = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
        return (long)(targetTime - unixBaseTime).TotalSeconds;
    }
}
