/**
 *    @file    AppBattleSectionContinue.cs
 *    2013-08-31
 */

using UnityEngine;
using GlobalMenu;

/**
 *    戦闘続けるセクション
 */
public class AppBattleSectionContinue : AppBattleSectionBase {
	
	//	リクエスト制御
    public enum eRequestID : int
    {
		Giveup = 0,					//	あきらめるリクエスト
    }
	
	/** シーケンスの定義 */
	private enum eState : int {
		/// <summary>
		/// m_rno moves through these steps in two ways: Execution advances it each frame, and
		/// message box, HTTP and shop callbacks set it directly. Yes leads to StartCom211 (or to
		/// DisableVirtualMoney or ShopGuide), and the HTTP response moves BusyCom211 to EndCom211.
		/// No leads through GiveUpYN to GiveUp.
		/// </summary>
		ContinueStart = 0,
		ContinueYN,
		ShopGuide,
		ShopStart,
		ShopBusy,
		StartCom211,
		BusyCom211,
		EndCom211,
		GiveUpYN,
		DisableVirtualMoney,
		GiveUp,
	}
	
	/// <summary>
	/// This is the key under which InitShop registers the shop settings with AppRequestInfo.
	/// </summary>
	public const string REQUEST_NAME = "AppBattleSectionContinue";
	
	/// <summary>
	/// This holds the current eState step as an int, so Execution switches on the cast enum values.
	/// </summary>
	private int m_rno;
	/// <summary>
	/// This holds the handle returned by the HTTP sequencer. OnContinueResponse uses it to query
	/// the error state. It is -1 until the first request is sent.
	/// </summary>
	private int m_request_handle = -1;
	
	/// <summary>
	/// This is the shop object borrowed from AppShareCacheObject in InitShop. OnEndShop and Dispose
	/// release the component and return the object to the cache.
	/// </summary>
	private GameObject m_shopObj = null;
	private AppMenuModuleShop	m_shopCom = null;
	/// <summary>
	/// This guards OnInitializedShop so the back-key and global-menu setup runs once per shop
	/// opening. InitShop resets it each time the shop opens.
	/// </summary>
	private bool m_initialized = false;
	
    /**
    *    コンストラクタ
    */	
	public AppBattleSectionContinue() 
	{
	}
	
	/**
	 *    実行開始時の初期化処理
	 */
	public override void InitializeExecution()
	{
		base.InitializeExecution();
		
		AppBattleObject.GetPanelSSComponent().SetFadeActive( false );
		
		// Every entry into this section restarts at ContinueStart, so the continue dialog opens on
		// the first Execution call.
		m_rno = (int)eState.ContinueStart;
	}
	
	/**
	 *    破棄時の処理
	 */
	public override void Dispose()
	{
		base.Dispose();
		
        // シーン内容の破棄
		if( m_shopCom != null )
		{
			// The shop component is released before its object goes back to the shared cache, in
			// the same order OnEndShop uses.
			m_shopCom.Release();
			m_shopCom = null;
		}
		if( m_shopObj != null )
		{
			AppShareCacheObject.Instance().DeleteObject( m_shopObj );
			m_shopObj = null;
		}

		m_shopCom = null;
	}
	
    /**
     *    実行
     */
    public override void Execution()
	{
		base.Execution();
		
		switch( m_rno ) {
		case (int)eState.ContinueStart:
			// The step moves to ContinueYN before the window is created. Later frames therefore
			// wait instead of opening a second dialog.
			m_rno = (int)eState.ContinueYN;
			CreateContinueWindow();
			break;
		// ContinueYN, DisableVirtualMoney, ShopBusy, BusyCom211 and GiveUpYN are waiting steps.
		// Only a message box, shop or HTTP callback moves m_rno out of them.
		case (int)eState.ContinueYN:
			break;
		case (int)eState.DisableVirtualMoney:
			break;
		case (int)eState.ShopStart:
			// The shop is opened exactly once here, and ShopBusy then waits for one of the shop
			// callbacks.
			InitShop();
			m_rno = (int)eState.ShopBusy;
			
			break;
		case (int)eState.ShopBusy:
			break;
		case (int)eState.StartCom211:
			// The step becomes BusyCom211 before the request is sent, so the next frames wait for
			// OnContinueResponse.
			m_rno = (int)eState.BusyCom211;
			OnContinueRequest();
			break;
		case (int)eState.BusyCom211:
			// リクエスト終了待ち
			break;
		case (int)eState.EndCom211:
			// ここでダイヤ減算データ時刻をプレイヤーデータに入れる。
			AppBattleData.OnContinue();
			// After a successful continue, battle data and rules are updated first. In a coop
			// battle the character is then switched, the main unit's tension is reset, the gauge
			// is set to the new rate, and the tension object is hidden.
			AppBattleRule.OnContinue();
			if( AppBattleData.IsCoopBattle() == true )
			{
				AppBattleData.ChangeCharacterInCoopBattle( false );
				AppBattleObject.GetUnitController().GetMainUnit().ResetTension();
				AppBattleObject.GetPlayerTensionGaugeController().SetFillAmount(
					AppBattleObject.GetUnitController().GetMainUnit().GetTensionRate(), 0,
					false, true );
				aeGameObject.SetActive(AppBattleObject.GetPlayerTensionObject(),false);
			}
			// The resume point is recorded as Continue before moving on to the VS section.
			AppBattleData.CreateResumeData( AppBattleResumeDataContainer.eResumeLocation.Continue );
			RequestChangeSection( (int)AppBattleSectionController.eSection.VS );
			break;
		case (int)eState.GiveUpYN:
			break;
		case (int)eState.GiveUp:
			// Giving up leads to the Retire section, not to the Giveup section.
			RequestChangeSection( (int)AppBattleSectionController.eSection.Retire );
			break;
		}
	}

	/**
	 *	続けるか確認画面
	 */
	private void CreateContinueWindow()
	{
		string msg = string.Empty;
		
		// A coop battle uses message 5201 and any other battle uses message 119. Both are
		// formatted with the continue cost as {0} and the owned diamonds as {1}, for example a
		// cost of 5 with 12 owned.
		if( AppBattleData.IsCoopBattle() == true )
		{
			// 値段 ＆　所持ダイヤ
			msg = string.Format( AppLocalize.GetInstance().GetMsg( 5201 ), AppModuleConstHelper.GetContinueDaiamondCount(),
							AppApplicationManager.GetUserDataInstance().GetDiamond() );
		}
		else
		{
			// 値段 ＆　所持ダイヤ
			msg = string.Format( AppLocalize.GetInstance().GetMsg( 119 ), AppModuleConstHelper.GetContinueDaiamondCount(),
							AppApplicationManager.GetUserDataInstance().GetDiamond() );
		}

		
		// The Yes and No callbacks drive m_rno. The battle's acquired item objects are passed
		// along with the dialog.
		AppMessageBox.ShowConfirmWithBusiness(string.Empty,
			msg,
			new AppMessageBox.stButton( OnSelContinueYes , AppMessageBox.stButton.eType.Yes , false )
			,new AppMessageBox.stButton( OnSelContinueNo , AppMessageBox.stButton.eType.No , false )
			,new AppMessageBox.stBoxState( "ScaleStart" , true )
			,AppBattleMenu.GetAcquiredItemObjects(),true );
	}
	
	/**
	 *	ダイヤの所持数のチェック
	 */
	private bool HasDiamond()
	{
		// The comparison is inclusive. With a cost of 5, owning exactly 5 diamonds is enough, and
		// owning 4 leads to the shop guide.
		return (AppApplicationManager.GetUserDataInstance().GetDiamond() >= AppModuleConstHelper.GetContinueDaiamondCount());
	}
	
	/**
	 * 	YN応答イベント
	 */
	private void OnSelContinueYes() 
	{
		// There are three outcomes. Enough diamonds and virtual money allowed leads to
		// StartCom211. Enough diamonds but virtual money disallowed shows an OK box whose callback
		// reopens the continue dialog. Too few diamonds leads to the shop guide window.
		if( HasDiamond() == true )
		{
			// 仮想通貨使用許可ステータスを確認
			bool isUseVirtualMoney = AppShopInBusinessFlow.Instance().IsUseVirtualMoney();

			if( isUseVirtualMoney == true )
			{
				m_rno = (int)eState.StartCom211;
			}
			else
			{
				m_rno = (int)eState.DisableVirtualMoney;
				int msgId = 1243;
				// 仮想通貨使用なし
				AppMessageBox.ShowOK( string.Empty, AppLocalize.GetInstance().GetMsg(msgId),
					new AppMessageBox.stButton( OnDisableVirtualMoneyCallback , AppMessageBox.stButton.eType.OK , false )
					,new AppMessageBox.stBoxState( "ScaleStart" , true ) );
			}
		}
		else
		{
			m_rno = (int)eState.ShopGuide;
			CreateShopGuideWindow();
		}
	}
	private void OnSelContinueNo()
	{
		// No does not give up at once. It asks for confirmation, and No on that confirmation
		// returns to ContinueStart, which reopens the continue dialog.
		m_rno = (int)eState.GiveUpYN;
		CreateGiveUpWindow();
	}
	
	/**
	 *	続けないで終了画面
	 */
	private void CreateGiveUpWindow()
	{
		string msg = AppLocalize.GetInstance().GetMsg( 120 );
		
		AppMessageBox.ShowConfirm(string.Empty,
			msg,
			new AppMessageBox.stButton( OnSelGiveUpYes , AppMessageBox.stButton.eType.Yes , false )
			,new AppMessageBox.stButton( OnSelGiveUpNo , AppMessageBox.stButton.eType.No , false )
			,new AppMessageBox.stBoxState( "ScaleStart" , true ) );
	}
	private void OnSelGiveUpYes() 
	{
		// Execution handles GiveUp on its next call.
		m_rno = (int)eState.GiveUp;
	}
	private void OnSelGiveUpNo()
	{
		m_rno = (int)eState.ContinueStart;
	}
	
	/**
	 *	ショップへ誘導する画面
	 */
	private void CreateShopGuideWindow()
	{
		string msg = AppLocalize.GetInstance().GetMsg( 121 );
		
		AppMessageBox.ShowConfirm(string.Empty, 
			msg,
			new AppMessageBox.stButton( OnSelGoShopYes , AppMessageBox.stButton.eType.Yes , false )
			,new AppMessageBox.stButton( OnSelGoShopNo , AppMessageBox.stButton.eType.No , false )
			,new AppMessageBox.stBoxState( "ScaleStart" , true ) );
		
	}
	private void OnSelGoShopYes()
	{
		// Execution opens the shop on its next call, through ShopStart.
		m_rno = (int)eState.ShopStart;
	}
	private void OnSelGoShopNo()
	{
		m_rno = (int)eState.ContinueStart;
	}
	
	
	/**
	 *	コンテニュー関連の通信
	 */
	private void OnContinueRequest()
	{
		// The request carries the battle's user quest id. Its result arrives in
		// OnContinueResponse.
		AppBattleContinueRequest requestCom = new AppBattleContinueRequest();
		requestCom.SetUserQuestId( AppBattleData.GetUserQuestId() );
		
		// UI input is blocked by the front filter until the response arrives. OnContinueResponse
		// hides the filter on both the error path and the success path.
		m_request_handle = AppMenuReqHttpSequencer.Instance().Request( requestCom, AppHttpSequencer.eSequenceType.InGame,  OnContinueResponse, false );
		
		//UIブロッカーを表示する。
		GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter( GlobalMenu.eFilterType.Alpha, eFrontFilterFlgID.Http, null );
	}
	
	private void OnContinueResponse()
	{
		if( AppMenuReqHttpSequencer.Instance().IsError( m_request_handle ) == true )
		{
			string errcode;
			AppMenuReqHttpSequencer.sReqInfo reqInfo = new AppMenuReqHttpSequencer.sReqInfo() ;
			
			AppMenuReqHttpSequencer.Instance().GetRequestInfo(  m_request_handle, out reqInfo );
			
			errcode = reqInfo.httpInfo.httpSeq.GetErrCode();
			
			// Error codes are compared against enum names. N0001 goes to the maintenance exit,
			// E1210 reopens the shop guide, INNER_RES_REGIST_DATA_FAILED goes to the disk-full
			// exit, and INNER_RES_TO_TITLE goes straight to the error exit.
			if( errcode == aeHttpResult.eCode.N0001.ToString() )
			{
				// メンテナンスに行く
				RequestChangeSection( (int)AppBattleSectionController.eSection.ExitMaintenance );
			}
			else if( errcode == aeHttpResult.eCode.E1210.ToString() )
			{
				// ダイヤ不足
				CreateShopGuideWindow();
			}
			else if( errcode == aeHttpResult.eCode.INNER_RES_REGIST_DATA_FAILED.ToString() )
			{
				// ディスク容量不足
				RequestChangeSection( (int)AppBattleSectionController.eSection.ExitDiskFull );
			}
			else if( errcode == aeHttpResult.eCode.INNER_RES_TO_TITLE.ToString() )
			{
				// UFP初期化失敗
				UnkownError();
			}
			else
			{
				// Any other code is shown in message 1900 with the code filled in. Pressing OK
				// then leads to the ExitError section.
				AppMessageBox.ShowOK(string.Empty,
				        string.Format( AppLocalize.GetInstance().GetMsg( 1900 ) , errcode ),
				        new AppMessageBox.stButton( UnkownError , AppMessageBox.stButton.eType.OK , false ),
				        new AppMessageBox.stBoxState( "ScaleStart" , true )
				);
			}
		}
		else
		{
			// On success, EndCom211 is handled on the next Execution call, and the player info
			// shown in the global menu is refreshed.
			m_rno = (int)eState.EndCom211;
			// プレイヤー情報のアップデート
			AppGlobalMenu.Instance().UpdatePlayerInfo();
		}
		
		//UIブロッカーを消す。
		GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter( eFrontFilterFlgID.Http );
	}
	
	private void UnkownError()
	{
		RequestChangeSection( (int)AppBattleSectionController.eSection.ExitError );
	}
	
	/**
	 * 	仮想マネー使用不可のメッセージボックスを閉じた時のコールバック処理
	 */
	public void OnDisableVirtualMoneyCallback()
	{
		// This returns to ContinueYN and reopens the dialog directly, without going back through
		// ContinueStart.
		m_rno = (int)eState.ContinueYN;
		CreateContinueWindow();
	}
	
	/**
	 *	ショップ初期化
	 */
	private bool InitShop()
	{
		// The shop prefab is fetched from the shared cache when none is held, since closing the
		// shop returns it. SetDefault resets it on every opening.
		if( m_shopObj == null ) 
		{
			// The component is looked up only when a new object is fetched from the cache.
			m_shopObj = AppShareCacheObject.Instance().GetObject( "Prefabs/Menu/Shop/ShopMenuRoot" );
			m_shopCom = m_shopObj.GetComponent<AppMenuModuleShop>();
		}
		
		// The flag is cleared so that OnInitializedShop runs its setup again for this opening.
		m_initialized = false;
		m_shopObj.SetActive( true );
		m_shopCom.SetDefault();
		
		AppMenuModuleShop.sSettingInfo setting = new AppMenuModuleShop.sSettingInfo();
		setting.isBg = true;
		setting.camDepth = 2;
		setting.mainCamPos = new Vector3( 10000.0f, 0.0f,0.0f );
		setting.popupCamPos = new Vector3( -10000.0f, 0.0f, 0.0f );
		// The shop opens in SellOnly mode with its background, camera depth 2, and the camera
		// positions set above.
		setting.menuMode = AppMenuModuleShop.eMenuMode.SellOnly;
		
		setting.standbyPrg = OnShopStandby;
		setting.initializedPrg = OnInitializedShop;
		setting.backEndPrg = OnBackShop;
		setting.endPrg = OnEndShop;
		setting.maintenancePrg = OnMaintenance;
		setting.diskFullPrg = OnDiskFull;
		// The settings, including the callbacks bound to this section, are registered under this
		// section's REQUEST_NAME for the shop module.
		AppRequestInfo.Instance().Add(REQUEST_NAME , "AppMenuModuleShop" , 2 ,setting );

		return true;
	}

	/**
	 *	スタンバイシーン呼び出されるコールバック
	 */
	private void OnShopStandby( object data )
	{
	}
	/**
	 *	初期化完了で呼び出されるコールバック
	 */
	private void OnInitializedShop( object data )
	{
		// The setup releases the battle's back-key handling, shows the global menu root, and
		// force-hides its main button. It runs once until InitShop clears the flag again.
		if( m_initialized == false )
		{
	        // インゲームでショップを表示するのでバックキー登録を解除
	        AppBattleObject.GetBattleScene().ReleaseBackKeyCallback();

			AppGlobalMenu.Instance().Show();
	        AppGlobalMenu.Instance().SetRootActive( true );
	        AppGlobalMenu.Instance().HideMainButtonForce();
			
			m_initialized = true;
		}
	}
	/**
	 *	戻るで呼び出されるコールバック
	 */
	private void OnBackShop( object data )
	{
	}
	/**
	 *	終了で呼び出されるコールバック
	 */
	private void OnEndShop( object data )
	{
		// The shop is released and its object goes back to the cache, as Dispose does, and the
		// back key is re-registered. Step 0 then reopens the continue dialog, so it shows the
		// updated diamond count.
		if( m_shopCom != null )
		{
			m_shopCom.Release();
			m_shopCom = null;
		}
		if( m_shopObj != null )
		{
			AppShareCacheObject.Instance().DeleteObject( m_shopObj );
			m_shopObj = null;
		}

        // インゲームでショップを表示するのでバックキー登録を解除。表示終了で再登録
        AppBattleObject.GetBattleScene().RegistBackKeyCallback();

		AppGlobalMenu.Instance().Hide();

		m_rno = (int)eState.ContinueStart;
	}
	/**
	 *	メンテナンスで呼び出されるコールバック
	 */
	private void OnMaintenance( object data )
	{
		// On maintenance, the shop object goes back to the cache, the back key is re-registered,
		// and the global menu is hidden. The section then moves to ExitMaintenance.
		if( m_shopObj != null )
		{
			AppShareCacheObject.Instance().DeleteObject( m_shopObj );
		}


        // インゲームでショップを表示するのでバックキー登録を解除。表示終了で再登録
        AppBattleObject.GetBattleScene().RegistBackKeyCallback();

		AppGlobalMenu.Instance().Hide();
		RequestChangeSection( (int)AppBattleSectionController.eSection.ExitMaintenance );
	}
	/**
	 *	ディスクフルで呼び出されるコールバック
	 */
	private void OnDiskFull( object data )
	{
		// This follows the same steps as OnMaintenance, except that the section moves to
		// ExitDiskFull.
		if( m_shopObj != null )
		{
			AppShareCacheObject.Instance().DeleteObject( m_shopObj );
		}


        // インゲームでショップを表示するのでバックキー登録を解除。表示終了で再登録
        AppBattleObject.GetBattleScene().RegistBackKeyCallback();

		AppGlobalMenu.Instance().Hide();
		RequestChangeSection( (int)AppBattleSectionController.eSection.ExitDiskFull );
	}
}
