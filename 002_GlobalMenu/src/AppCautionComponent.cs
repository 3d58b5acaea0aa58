/*
 * Shows a full-screen caution panel that ignores taps for a fixed time, then waits for a no-login
 * title request to finish, then blinks a tap prompt. Tapping the background asks the device for
 * permissions. Missing permissions bring up a message; otherwise the app goes to the title scene.
 * Progress is kept in three counters: m_rno0 holds the main step, m_rno1 the display stage while
 * Active, and m_rno2 the blink phase. Initialize clears leftover menu, asset and message state
 * before it registers the background as the only button of a press group. Release deletes that
 * group.
 */
using UnityEngine;

//============================================================================
/** @brief	注意喚起のコンポーネント
*/
//============================================================================
public class AppCautionComponent : aeMonoBehaviourBaseExtend
{
	//!< ディスプレイボタンに割り当てるID
	private enum eButtonID
	{
		/// <summary>
		/// Id given to RegistButton for m_bg; OnSelectButton does not check the id, so any press in
		/// the group counts.
		/// </summary>
		BG = 0,
	}

	//!< 表示状況
	private enum eDispStatus
	{
		/// <summary>
		/// UpdateActive counts m_lockTimer up to DISP_LOCK_TIME here before it moves on.
		/// </summary>
		Lock = 0,		//! ロック中
		/// <summary>
		/// Waits for the request sent by UpdateWaitGrowthPush to end, showing a loading overlay if
		/// it takes too long.
		/// </summary>
		FreeWait,		//! ロック終了、待機
		/// <summary>
		/// The prompt blinks and OnSelectButton accepts taps only in this stage.
		/// </summary>
		Free,			//! ロック終了、動作中
	}

	//!< 進捗状況
	private enum eStatus
	{
		Invalid = 0,
		Initialize,							//! 初期化
		WaitGrowthPush,						//! 成長通知の待ち
		Active,								//! 動作開始
		EndMenu,							//! メニュー終了
		/// <summary>
		/// Set by OnSelectButton after CheckPermission; Update polls the result each frame.
		/// </summary>
		WaitCheckPermission,				//! パーミッション許可ダイアログ情報待ち
		/// <summary>
		/// Update has no case for this status, so nothing runs until OnPermissionLessWin sets
		/// Active again.
		/// </summary>
		WaitPermissionLessWin,				//! パーミッション不足ウィンドウ待ち
	}

	/// <summary>
	/// Seconds, compared against the sum of Time.deltaTime; at 60 fps that is about 120 frames.
	/// </summary>
	private const float	DISP_LOCK_TIME	= 2.0f;		//! 注意喚起表示のロック時間
	/// <summary>
	/// Counted again from zero after the lock, so the overlay appears only if the request is still
	/// running one second after the lock ends.
	/// </summary>
	private const float SERVER_WAIT_TIME = 1.0f;	//! サーバー更新確認開始までの待機時間
	/// <summary>
	/// Also used as the key of the press group in IsRegistGroupPri, CreateGroup and DeleteGroup.
	/// </summary>
	private const int	BUTTON_GROUP_PRI = (int)AppBtnEventGpPri.ePri.Caution;		//! ボタン押下グループの優先度

	//ゲームオブジェクト
	[SerializeField] private GameObject	m_cautionPanel = null;		//! 注意喚起用の画面全体を使うパネル
	/// <summary>
	/// Registered as the only button, so a tap anywhere on it counts as the caution tap.
	/// </summary>
	[SerializeField] private GameObject m_bg = null;				//! タッチ用のダミー枠
	/// <summary>
	/// Hidden by Initialize and made active by UpdateFadePanel, which drives its alpha through its
	/// sprite.
	/// </summary>
	[SerializeField] private GameObject	m_tapPanelObj = null;		//! 注意喚起のパネルのテキスト

	/// <summary>
	/// Shared by the Lock and FreeWait stages; it is reset to zero when the lock ends so FreeWait
	/// can reuse it.
	/// </summary>
	private float	m_lockTimer = 0.0f;		//! ロックのタイマー
	/// <summary>
	/// Runs from 0 to 90 in each fade phase and is clamped at 90.
	/// </summary>
	private float	m_fadeAngle = 0.0f;		//! フェードのタイマー
	/// <summary>
	/// Counts the one-second pause between fades.
	/// </summary>
	private float	m_waitTimer = 0.0f;		//! 待機状態に入るタイマー

	//------------------------------------------------------------------------
	/** @brief	セットアップ
	*/
	//------------------------------------------------------------------------
	void Awake()
	{
		// The first Update then runs Initialize, which does the teardown and setup.
		SetRno( (int)eStatus.Initialize );
	}

	//------------------------------------------------------------------------
	/** @brief	更新
	*/
	//------------------------------------------------------------------------
	void Update()
	{
		// Statuses with no case here (Invalid, EndMenu, WaitPermissionLessWin) do nothing per
		// frame.
		switch( (eStatus)m_rno0 ){
		case eStatus.Initialize:
			Initialize();
			break;

		case eStatus.WaitGrowthPush:
			UpdateWaitGrowthPush();
			break;

		case eStatus.Active:
			UpdateActive();
			break;

		case eStatus.WaitCheckPermission:
			{
				// A negative result leaves this status in place, so the check is polled again next
				// frame. A positive result is a bit set of missing permissions. Zero leads to
				// ToTitle.
				int ret = aeNativeDevice.WaitCheckPermission();
				if( ret < 0 ){ break; }
				if( ret > 0 ){
					// Used as the format string for string.Format, with dev as its first argument.
					string msg = AppLocalize.GetInstance().GetMsg( 1255 );
					string dev = string.Empty;
					// dev gets one line per set bit; for example, ret = 3 adds message 1256 and
					// then message 1257, each ending in a newline.
					if( ( ret & 1 ) != 0 ){	//カメラ権限が許可されていない
						dev += AppLocalize.GetInstance().GetMsg( 1256 );
						dev += "\n";
					}
					if( ( ret & 2 ) != 0 ){	//ファイルの書き込み権限がなかった場合
						dev += AppLocalize.GetInstance().GetMsg( 1257 );
						dev += "\n";
					}
					msg = string.Format( msg, dev );
					AppMessageBox.ShowOK(
							string.Empty,
							msg,
							new AppMessageBox.stButton( OnPermissionLessWin, AppMessageBox.stButton.eType.OK, false ),
							new AppMessageBox.stBoxState( "ScaleStart", true )
					);
					// Leaves the polling status so that the same result is not shown again. The OK
					// button's OnPermissionLessWin returns to Active.
					SetRno( (int)eStatus.WaitPermissionLessWin );
				}else{
					ToTitle();
				}
			}
			break;
		}
	}

	//------------------------------------------------------------------------
	//! 開放
	//------------------------------------------------------------------------
	private void Release()
	{
		// Invalid stops every per-frame branch in Update and makes OnSelectButton ignore taps.
		SetRno( (int)eStatus.Invalid );
		DeleteButtonEvent();
	}

	//------------------------------------------------------------------------
	/** @brief	初期化
	*/
	//------------------------------------------------------------------------
	private void Initialize()
	{
		// Initialize clears music, asset requests, message boxes, background requests and cached
		// master data before the panel is shown.
		aeSoundManager.GetBGM().Stop();

		InitGlobalMenu();

		AppMenuAssetBundleRequest.Instance().Clear();
		AppAssetBundleManager.GetInstance().Reset();

		AppMessageBox.HideIndicator();
		AppMessageBox.HideTips();
		AppMessageBox.HidePurposeTips();
		AppMessageBox.Hide();

		AppBGComponent.DeleteRequestAssetsBg();

		AppMasterDataCache.DeleteAll();								//クリエイション画面進化時にキャッシュを残さない。

		//押下同期のアクションボタンを設定
		if( false == InitButtonEvent() ){
			SetRno( (int)eStatus.Invalid );
			return;
		}

		// The text stays hidden until the lock and the request have finished.
		m_cautionPanel.SetActive( true );	// 動作させるのは一枚のパネルだけ
		m_bg.SetActive( true );				// 背景も表示する
		m_tapPanelObj.SetActive( false );	// とりあえず、テキストは非表示に

		// Clearing the timer makes the Lock stage count the full DISP_LOCK_TIME.
		m_lockTimer = 0.0f;
		// On the next frame the title request is sent.
		SetRno( (int)eStatus.WaitGrowthPush );
	}
	
	/// <summary>
	/// Builds a sub-menu of five button types with only their ids set, dims them with a black
	/// filter at half alpha, then hides all global menus at once and drops their back-button
	/// events.
	/// </summary>
	private void InitGlobalMenu()
	{
		GlobalMenu.eButtonTypeID[] tsubtypes = new GlobalMenu.eButtonTypeID[]
		{
			GlobalMenu.eButtonTypeID.Information,
			GlobalMenu.eButtonTypeID.Friend,
			GlobalMenu.eButtonTypeID.Piece,
			GlobalMenu.eButtonTypeID.Shop,
			GlobalMenu.eButtonTypeID.Etc
		};

		GlobalMenu.stMenuInfo menuinfo;
		menuinfo = new GlobalMenu.stMenuInfo();
		menuinfo.list = new GlobalMenu.stButtonInfo[tsubtypes.Length];
		for (int i = 0; i < tsubtypes.Length; i++)
		{
			menuinfo.list[i].id = tsubtypes[i];
		}
		GlobalMenu.AppGlobalMenu.Instance().ResetSubMenu(menuinfo);
		GlobalMenu.AppGlobalMenu.Instance().SetSubBtnFilterAll(false, new Color(0f, 0f, 0f, 0.5f), true);
		GlobalMenu.AppGlobalMenu.Instance().HideAllForceImmediate();
		GlobalMenu.AppGlobalMenu.Instance().HideFilterAll();
		GlobalMenu.AppGlobalMenu.ReleaseBackButtonEventAll();
	}

	//------------------------------------------------------------------------
	/** @brief	押下同期の初期設定
	*/
	//------------------------------------------------------------------------
	private bool InitButtonEvent()
	{
		//ボタン押下グループの登録
		if( false == AppButtonEventManager.Instance().IsRegistGroupPri( BUTTON_GROUP_PRI ) ){
			// The group is created only when absent, so running Initialize again does not
			// duplicate it; presses are routed to OnSelectButton.
			AppButtonEventManager.Instance().CreateGroup(
					BUTTON_GROUP_PRI,
					OnSelectButton,
					null,
					0.6f
			);
		}

		//押下同期のアクションボタンを設定
		if( false == AppButtonEventManager.Instance().IsRegistButton( BUTTON_GROUP_PRI, m_bg ) ){
			// m_bg is registered once under id BG.
			AppButtonEventManager.Instance().RegistButton(
					BUTTON_GROUP_PRI,
					(int)eButtonID.BG,
					m_bg
			);
		}
		return	true;
	}

	//------------------------------------------------------------------------
	/** @brief	押下同期の解放
	*/
	//------------------------------------------------------------------------
	private void DeleteButtonEvent()
	{
		//押下同期の対象リストの解放
		if( AppButtonEventManager.Instance().IsRegistGroupPri( BUTTON_GROUP_PRI ) ){
			AppButtonEventManager.Instance().DeleteGroup( BUTTON_GROUP_PRI );
		}
	}

	private void UpdateWaitGrowthPush()
	{
		// No callbacks are passed, so FreeWait learns the result by polling IsNowRequest and
		// IsSuccess.
		AppMenuTitleNoLoginFlow.Instance().Request( null, null, false ); //ゲストログインのみでは通知が無い
		// Active is reached one frame after the request is sent.
		SetRno( (int)eStatus.Active );
	}

	private void MenuEndWork()
	{
		// Sets the back button and player-info texts of the global menu from localized messages
		// just before ToTitle changes scene.
		GlobalMenu.AppGlobalMenu.Instance().SetBackButtonText( AppLocalize.GetInstance().GetMsg( 3318 ) );
		GlobalMenu.AppGlobalMenu.Instance().SetPlayerInfoVirtualMoneyBtnText( AppLocalize.GetInstance().GetMsg( 3303 ) );
		GlobalMenu.AppGlobalMenu.Instance().SetPlayerInfoStaminaTitleText( AppLocalize.GetInstance().GetMsg( 3304 ) );
		GlobalMenu.AppGlobalMenu.Instance().SetPlayerInfoExpTitleText( AppLocalize.GetInstance().GetMsg( 3305 ) );
	}

	//------------------------------------------------------------------------
	/** @brief	動作中の更新
	*/
	//------------------------------------------------------------------------
	private void UpdateActive()
	{
		// ロック中か、ロック解除中か、ロック解除済みなのかで分ける
		switch( (eDispStatus)m_rno1 ){
		case eDispStatus.Lock:// ロック中
			// The timer is checked before it is added to, so the stage ends on the first frame
			// after the sum reaches 2.0.
			if( m_lockTimer < DISP_LOCK_TIME ){
				m_lockTimer += Time.deltaTime;
			}else{
				m_lockTimer = 0.0f;
				m_rno1 = (int)eDispStatus.FreeWait;		// オープン待ちに
			}
			break;

		case eDispStatus.FreeWait:// オープン待ち
			if( AppMenuTitleNoLoginFlow.Instance().IsNowRequest() ){// 通信リクエスト中
				if( m_lockTimer < SERVER_WAIT_TIME ){
					m_lockTimer += Time.deltaTime;
				}else{
					// While another message box shows, the loading overlay is removed so it does
					// not cover the box. Otherwise the overlay is shown if it is not already up.
					if( AppMessageBox.IsShow() ){// 他のメッセージボックスが出てるときは消す
						// 被ってる画面オーバーレイを削除
						if( GlobalMenu.AppGlobalMenu.IsShowFrontFilter() ){
							GlobalMenu.AppGlobalMenu.Instance().HideLoading( AppGlobalMenuLoadingComponent.eAnimID.Loading );
						}
					}else{
						if( !GlobalMenu.AppGlobalMenu.IsShowFrontFilter() ){
							GlobalMenu.AppGlobalMenu.Instance().ShowLoading( GlobalMenu.eFilterType.Alpha, AppGlobalMenuLoadingComponent.eAnimID.Loading );
						}
					}
				}
			}else{
				// 被ってる画面オーバーレイを削除
				if( GlobalMenu.AppGlobalMenu.IsShowFrontFilter() ){
					GlobalMenu.AppGlobalMenu.Instance().HideLoading( AppGlobalMenuLoadingComponent.eAnimID.Loading );
				}

				// 通信成功かどうか分ける
				if( !AppMenuTitleNoLoginFlow.Instance().IsSuccess() ){
					// On failure the received message is compared with the names of two result
					// codes. Any other failure falls through to Free, the same as a success.
					AppMenuReqHttpSequencer.sReqInfo req = AppMenuTitleNoLoginFlow.Instance().GetRequestInfo();

					if( req.httpInfo.httpSeq.GetReceiveMes().Equals( aeHttpResult.eCode.N0001.ToString() ) ){
						Release();
						// N0001 sends the app to the maintenance room through the transition
						// connector.
						aeRoomManager.GetInstance().ChangeRoom( AppRoomManager.CONNECTOR_ID_TO_TRANS_MAINTENANCE );	// メンテ画面へ

					}else if( req.httpInfo.httpSeq.GetReceiveMes().Equals( aeHttpResult.eCode.INNER_RES_REGIST_DATA_FAILED.ToString() ) ){
						// 無い時はあそこ以外メッセージ出ないので、Menu 遷移前に出す
						Release();

						// メニュー画面に遷移リクエスト
						AppMenuScene.sSettingInfo settinginfo;
						settinginfo = new AppMenuScene.sSettingInfo();
						settinginfo.connectorType = AppMenuScene.eConnectorType.DiskFull;		//容量オーバー
						// The DiskFull setting is queued under the name AppMenuScene before the
						// scene changes to Menu.
						AppRequestInfo.Instance().Add( string.Empty, "AppMenuScene", 0, settinginfo );

						AppRoomManager.ChangeScene( AppApplicationManager.eRoom.Menu );
					}
				}
				// This is also reached after Release in the failure branches; there m_rno0 is
				// already Invalid, so Update does not run this stage again.
				m_rno1 = (int)eDispStatus.Free;
			}
			break;

		case eDispStatus.Free:// ロック解除
			// 2秒に1回点滅＋α
			UpdateFadePanel();
			break;
		}
	}

	/// <summary>
	/// Cycles m_rno2 through 0 fade in, 1 wait, 2 fade out, 3 wait, then back to 0. The angle grows
	/// 90 per second, so each fade and each wait lasts about one second. The sine argument runs 0
	/// to 90 in phase 0 and 90 to 180 in phase 2. For example, 0.5 s into phase 2, the argument is
	/// 90 + 45 = 135.
	/// </summary>
	private void UpdateFadePanel()
	{
		// 点滅の切り替え
		aeNGUISpriteExtend spr = m_tapPanelObj.GetComponent<aeNGUISpriteExtend>();
		// Without the sprite the method returns before the panel is activated, so the text never
		// appears.
		if( spr == null ){ return; }
		switch( m_rno2 ){
		case 0:// 一回目、表示
		case 2:// 二回目、表示
			{
				float basAg = 0.0f;
				if( m_rno2 == 2 ){ basAg = 90.0f; }

				m_fadeAngle += 90.0f / 1.0f * Time.deltaTime;
				if( m_fadeAngle > 90.0f ){
					m_fadeAngle = 90.0f;
					m_rno2++;
				}
				spr.alpha = aeMath.Sin( basAg + m_fadeAngle );
			}
			break;

		case 1:// 一回目、待ち
		case 3:// 二回目、待ち
			m_waitTimer += Time.deltaTime;
			// After the wait, the angle goes back to zero so the next fade starts from its base.
			// Incrementing from 1 gives 2, and from 3 gives 4, which wraps to 0.
			if( m_waitTimer >= 1.0f ){
				m_waitTimer = 0.0f;
				m_fadeAngle = 0.0f;
				m_rno2++;
				if( m_rno2 >= 3 ){
					m_rno2 = 0;
				}
			}
			break;
		}

		// 有効化
		m_tapPanelObj.SetActive( true );
	}

	//------------------------------------------------------------------------
	/** @brief	ボタンが押されたときのコールバック
	 */
	//------------------------------------------------------------------------
	private void OnSelectButton( GameObject button )
	{
		// Both checks keep taps out during the lock, the request wait, the permission check and
		// after Release.
		if( m_rno0 != (int)eStatus.Active ){ return; }	// 動作開始できた状態でなければ、スルー
		if( m_rno1 != (int)eDispStatus.Free ){ return; }// 表示できる状態でなければ、スルー

		//Androidでは個別判定するための権限があるかをシステムダイアログで登録確認する
		aeNativeDevice.CheckPermission();
		SetRno( (int)eStatus.WaitCheckPermission );
	}

	//------------------------------------------------------------------------
	/** @brief	タイトルへ戻る
	 */
	//------------------------------------------------------------------------
	private void ToTitle()
	{
		// The texts are set before the scene change; Release then deletes the press group and sets
		// Invalid.
		MenuEndWork();
		AppRoomManager.ChangeScene( AppApplicationManager.eRoom.Title );		// タイトルへ
		Release();
	}

	/// <summary>
	/// Permissionが足りないウィンドウの応答
	/// </summary>
	private void OnPermissionLessWin()
	{
		// Returns to Active so the tap handler can start another permission check.
		SetRno((int)eStatus.Active);
	}

};
