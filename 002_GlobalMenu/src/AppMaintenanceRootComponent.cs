/*
 * Maintenance screen content: it shows the maintenance title and message, offers a connect button
 * that retries the no-login title request, and asks before quitting on the back key. InitFirst
 * hides the panel, registers the button and reports standby. Initialize fills the texts, registers
 * the back key, reports initialized, then shows the panel. A successful request sends the Caution
 * room to the parent through onSelEnd. Failures with two known codes show a message box and leave
 * the screen up.
 */
using System;
using UnityEngine;
using GlobalMenu;

//============================================================================
/** @brief	メンテナンスルートメニューのコンポーネント
*/
//============================================================================
public class AppMaintenanceRootComponent : AppMonoBehaviourBaseMenuExtend
{
	//! ボタンID
	private enum eButtonID
	{
		/// <summary>
		/// Id registered for m_connectBtnObj; OnSelButton compares the object instead.
		/// </summary>
		Connect = 0,	//! 接続
	}

	//! 進捗状況
	public enum eStatus
	{
		Invalid = 0,
		Standby,						//! 待機状態
		Action,							//! メニュー動作中
		EndMenu,						//! メニュー終了
	};
	
	public const string REQUEST_NAME = "AppMaintenanceRootComponent";	//! リクエスト名

	/// <summary>
	/// Also the key of the press group created and deleted here.
	/// </summary>
	private const int BUTTON_GROUP_PRI = (int)AppBtnEventGpPri.ePri.Maintenance;	//! ボタン押下グループの優先度

	//! 初期化情報
	public struct sSettingInfo
	{
		public AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo	callback;		//! コールバック情報

		// 代入
		public void Set( sSettingInfo info )
		{
			if( callback == null ){ callback = new AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo(); }
			callback.Set( info.callback );
		}
	}

	//ゲームオブジェクト
	[SerializeField] private GameObject	m_menuPanelObj = null;			//! メニュー画面全体を使うパネル
	/// <summary>
	/// Pressing it starts the title request; when it is null, no button is registered.
	/// </summary>
	[SerializeField] private GameObject m_connectBtnObj = null;			//! メンテナンス情報を取得するボタン
	[SerializeField] private aeNGUILabelExtend m_textTitleCom = null;	//! メンテナンスタイトルテキスト
	[SerializeField] private aeNGUILabelExtend m_textMainCom = null;	//! メンテナンスメインテキスト

	private sSettingInfo m_settingInfo;				//! メニュー設定情報

	//------------------------------------------------------------------------
	/** @brief	起動	
	 *	「Awakeの後」
	 */
	//------------------------------------------------------------------------
	void Start()
	{
	}
	
	//------------------------------------------------------------------------
	/** @brief	更新
	*/
	//------------------------------------------------------------------------
	void Update()
	{
	}

	//==================================================================
	//	動作関係
	//==================================================================
	//------------------------------------------------------------------
	//! 開放
	//------------------------------------------------------------------
	public void Release()
	{
		// Deletes the press group; the back key handler is released in RequestMenuEnd instead.
		m_isInitialized = false;

		SetRno( (int)eStatus.Invalid );
		SetMenuStatusID( eMenuStatusID.Invalid );

		DeleteButtonEvent();
	}

	//------------------------------------------------------------------
	/** @brief	リクエストの更新
	*/
	//------------------------------------------------------------------
	private void UpdateRequest()
	{
		AppRequestInfoFactory.stRequestInfo request;
		request = new AppRequestInfoFactory.stRequestInfo();
		// Reads and discards every request queued under REQUEST_NAME.
		while( AppRequestInfo.Instance().Get( REQUEST_NAME , ref request ) ){
		}
	}

	//==================================================================
	//	初期化
	//==================================================================
	//------------------------------------------------------------------------
	/** @brief	初回設定
	*/
	//------------------------------------------------------------------------
	public override void InitFirst( object data )
	{
		// Each guard returns without calling onStandby, so the parent stays waiting for standby.
		if( eMenuStatusID.Invalid != GetMenuStatusID() ){ return; }
		if( m_menuPanelObj == null ){ return; }			//最上部のUI要素
		if( data == null ){ return; }					//呼び出し元から渡される情報

		// data must be a boxed sSettingInfo.
		m_settingInfo.Set( (sSettingInfo)data );

		//! 表示はオフにしておく
		m_menuPanelObj.SetActive( false );

		{
			//タッチイベント設定
			InitButtonEvent();
		}

		// onStandby is called before InitFirst returns, with this as the sender, which the parent
		// matches against its child.
		SetRno( (int)eStatus.Standby );
		if( m_settingInfo.callback.onStandby != null ){
			m_settingInfo.callback.onStandby( this );
		}
	}

	//------------------------------------------------------------------------
	/** @brief	初期設定
	*/
	//------------------------------------------------------------------------
	public override void Initialize( 
			object data = null,
			AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo callback = null
	){
		// With no panel, onInitialized is never called and the parent stays in WaitInitialized.
		if( m_menuPanelObj == null ){ return; }

		if( callback != null ){
			// Merges the caller's callbacks into the ones stored by InitFirst.
			m_settingInfo.callback.Set( callback );
		}

		//! サーバーメンテナンス文言表示
		InitMessage();

		// バックキーハンドラ登録
		AppApplicationManager.RegistBackKeyCallback( AppBackKey.eProcessPriId.Menu, OnSelBackKey );

		//メニューが終了した際に返す。
		if( m_settingInfo.callback.onInitialized != null ){
			// Called before the panel is shown and before the status becomes Action.
			m_settingInfo.callback.onInitialized( this );
		}

		//! メンテナンス画面のビジュアルルートオブジェクトを有効にして初回更新処理開始
		m_menuPanelObj.SetActive( true );
		SetRno( (int)eStatus.Action );
	}

	//==================================================================
	//	ボタン関係
	//==================================================================
	//------------------------------------------------------------------
	/** @brief	押下同期の初期設定
	*/
	//------------------------------------------------------------------
	private bool InitButtonEvent()
	{
		//ボタン押下グループの登録
		if( false == AppButtonEventManager.Instance().IsRegistGroupPri( BUTTON_GROUP_PRI ) ){
			// The group is created only if absent, and presses are routed to OnSelButton.
			AppButtonEventManager.Instance().CreateGroup(
					BUTTON_GROUP_PRI,
					OnSelButton,
					null,
					0.6f
			);
		}

		//押下同期のアクションボタンを設定
		if( m_connectBtnObj != null && false == AppButtonEventManager.Instance().IsRegistButton( BUTTON_GROUP_PRI, m_connectBtnObj ) ){
			AppButtonEventManager.Instance().RegistButton(
					BUTTON_GROUP_PRI,
					(int)eButtonID.Connect,
					m_connectBtnObj
			);
		}
		return	true;
	}

	//------------------------------------------------------------------
	/** @brief	メンテナンス情報(日本語の文言)の設定
	*/
	//------------------------------------------------------------------
	private bool InitMessage()
	{
		// Returns false and leaves the labels unchanged if either label is missing.
		if( m_textTitleCom == null ){ return false; }
		if( m_textMainCom == null ){ return false; }

		// Both texts come from the service availability data held by the application manager.
		AppServiceAvailable service = AppApplicationManager.GetServiceAvailable();

		m_textTitleCom.text = service.GetMaintenanceTitle();
		m_textMainCom.text = service.GetMaintenanceMessage();

		return	true;
	}

	//------------------------------------------------------------------
	/** @brief	押下同期の解放
	*/
	//------------------------------------------------------------------
	private void DeleteButtonEvent()
	{
		//押下同期の対象リストの解放
		if( AppButtonEventManager.Instance().IsRegistGroupPri( BUTTON_GROUP_PRI ) ){
			AppButtonEventManager.Instance().DeleteGroup( BUTTON_GROUP_PRI );
		}
	}

	//------------------------------------------------------------------
	/** @brief	メニューの終了リクエスト
	*/
	//------------------------------------------------------------------
	private void RequestMenuEnd( AppApplicationManager.eRoom room )
	{
		// バックキーハンドラ解放
		AppApplicationManager.ReleaseBackKeyCallback( AppBackKey.eProcessPriId.Menu );

		// The room goes to the parent boxed as an object; the parent releases and changes scene.
		if( m_settingInfo.callback.onSelEnd != null ){
			m_settingInfo.callback.onSelEnd( room );
		}
	}

	//===================================================================
	//	外部イベント(コールバック)
	//===================================================================
	//------------------------------------------------------------------
	/**
	 * @brief	バックキーアプリ終了コールバック
	 */
	//------------------------------------------------------------------
	private void OnSelBackKey()
	{
		// Confirm box with message 1804: Yes quits the application, and No closes it and leaves
		// the screen as it is.
		AppMessageBox.ShowConfirm(
				string.Empty,
				AppLocalize.GetInstance().GetMsg( 1804 ),
				new AppMessageBox.stButton( OnEndAppEndWinYes, AppMessageBox.stButton.eType.Yes, false ),
				new AppMessageBox.stButton( OnEndAppEndWinNo, AppMessageBox.stButton.eType.No, false ),
				new AppMessageBox.stBoxState( "ScaleStart", true )
		);
	}

	//------------------------------------------------------------------
	/**
	 * @brief	バックキーアプリ終了YESコールバック
	 */
	//------------------------------------------------------------------
	private void OnEndAppEndWinYes()
	{
		// Has no effect when running in the Unity editor.
		Application.Quit();
	}

	//------------------------------------------------------------------
	/**
	 * @brief	バックキーアプリ終了NOコールバック
	 */
	//------------------------------------------------------------------
	private void OnEndAppEndWinNo()
	{
	}


	//------------------------------------------------------------------
	/**
	 * @brief	接続ボタンが押されたときのコールバック
	 */
	//------------------------------------------------------------------
	private void OnSelButton( GameObject button )
	{
		// Presses on any other object in the group are ignored.
		if( ( m_connectBtnObj != null ) && m_connectBtnObj.Equals( button ) ){
			// Each press sends a new request, with success and error handled by the two callbacks
			// below.
			AppMenuTitleNoLoginFlow.Instance().Request( OnEndReqSuccess, OnEndReqError, true );
		}
	}

	//------------------------------------------------------------------------
	/** @brief	成功時
	*/
	//------------------------------------------------------------------------
	private void OnEndReqSuccess( object obj )
	{
		//メンテ終了したのでCautionへ
		RequestMenuEnd( AppApplicationManager.eRoom.Caution );
	}

	//------------------------------------------------------------------------
	/** @brief	失敗時
	*/
	//------------------------------------------------------------------------
	private void OnEndReqError( object obj )
	{
		AppMenuReqHttpSequencer.sReqInfo req = AppMenuTitleNoLoginFlow.Instance().GetRequestInfo();

		// The error code is compared with the names of two result codes, and both cases show
		// message 1808. Any other code shows nothing here.
		if( req.httpInfo.httpSeq.GetErrCode() == aeHttpResult.eCode.N0001.ToString() ){
			// メンテ期間外の場合は、サーバと端末時刻がおそらくちゃんとなってないので、端末時刻を確認してくださいと案内
			AppMessageBox.ShowOK(
					string.Empty,
					AppLocalize.GetInstance().GetMsg( 1808 ),
					new AppMessageBox.stButton( null, AppMessageBox.stButton.eType.OK, false ),
					new AppMessageBox.stBoxState( "ScaleStart", true )
			);

		}else if( req.httpInfo.httpSeq.GetErrCode() == aeHttpResult.eCode.INNER_RES_REGIST_DATA_FAILED.ToString() ){
			AppMessageBox.ShowOK(
					string.Empty,
					AppLocalize.GetInstance().GetMsg( 1808 ),
					new AppMessageBox.stButton( null, AppMessageBox.stButton.eType.OK, false ),
					new AppMessageBox.stBoxState( "ScaleStart", true )
			);
		}
	}
};
