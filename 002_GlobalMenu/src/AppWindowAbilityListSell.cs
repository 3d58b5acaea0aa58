/*
 * Runs the confirmation dialogs for selling one or more abilities, then sends the sale and reports
 * the result. Requests queued in AppRequestInfo under REQUEST_NAME are read each frame: InitFirst
 * stores the callbacks and button group priority, and Initialize stores the abilities and their
 * icons, then picks the first dialog step. Update opens the message box for m_window_step whenever
 * the status is OpenWindow, then drops to Standby. Button callbacks change m_window_step and set
 * OpenWindow again, so the next dialog opens on a later Update. A Yes on the sell dialog sends one
 * HTTP request whose completion callback picks the success or failure dialog, and OK or No ends
 * the menu through EndMenu.
 */
using UnityEngine;
using System.Collections.Generic;
using GlobalMenu;

// ================================================================================================================================
/*!
 *	@brief	個性売却実行リスト
*/
public class AppWindowAbilityListSell : AppMonoBehaviourBaseMenuExtend
{
	// ------------------------------------------------------------
	// static constant

	public	const	string	REQUEST_NAME	= "AppWindowAbilityListSell";

	// ------------------------------------------------------------
	// serialize variables

	[SerializeField]	GameObject	ROOT_PANEL_OBJ		= null;	// ウィンドウのルートパネルオブジェクト
						/// <summary>
						/// Not serialized; holds the icon object last returned by CreateIcon, which
						/// the sell and warning dialogs pass back in for each further icon; Release
						/// and DestroyIcon destroy it.
						/// </summary>
						GameObject	m_icon_list			= null;	// 装備アイコン

	/// <summary>
	/// The three buttons below are registered in InitButtonEvent under the group priority, and
	/// OnSelectButton tells them apart by comparing the pressed object to each.
	/// </summary>
	[SerializeField]	GameObject	YES_BTN_OBJ				= null;	//！<確認画面YESボタン
	[SerializeField]	GameObject	NO_BTN_OBJ				= null;	//！<確認画面NOボタン
	[SerializeField]	GameObject	OK_BTN_OBJ				= null;	//！<プレゼント画面OKボタン

	[SerializeField]	GameObject	MESSAGE_OBJ				= null;	//！<プレゼントメッセージオブジェクト
	[SerializeField]	GameObject	ICON_LIST_OBJ				= null;	//！<プレゼントアイコンリストオブジェクト
	[SerializeField]	GameObject	GOLD_VALUE_OBJ				= null;	//！<ゴールド
	[SerializeField]	GameObject	EXP_VALUE_OBJ				= null;	//！<EXP
	[SerializeField]	GameObject	ABILITY_NAME_OBJ				= null;	//！<コメント

	// ------------------------------------------------------------
	// private variables

	eWindowStep				m_window_step;						// ウィンドウの段階
	/// <summary>
	/// Reset to false by every Initialize and set true only when the success dialog opens;
	/// IsSoldAbility exposes it.
	/// </summary>
	bool					m_is_sold;							// 売却済みか

	// ------------------------------------------------------------
	int						m_Com102_handle	= -1;				// 個性売却

	// ------------------------------------------------------------
	// public function

	/// <summary>
	/// 設定情報。
	/// </summary>
	public struct sSettingInfo {
		/// <summary>
		/// InitButtonEvent deletes any button group already at this priority before it creates its
		/// own.
		/// </summary>
		public	int		gpPri;		// グループプライオリティ
		public	OnStandby			standbyPrg;			// スルー時コールバック
		public	OnInitialized		initializedPrg;		// 初期化終了時コールバック
		public	OnSelectBackEnd		backEndPrg;			// バック選択終了時コールバック
		public	OnSelectEnd			endPrg;				// 選択終了時コールバック

		public void	Set(	sSettingInfo	info	)
		{
			gpPri			= info.gpPri;

			standbyPrg		= info.standbyPrg;
			initializedPrg	= info.initializedPrg;
			backEndPrg		= info.backEndPrg;
			endPrg			= info.endPrg;
		}
	}
	/// <summary>
	/// Filled once by InitFirst; InitButtonEvent and EndMenu read it, so InitFirst must come before
	/// Initialize.
	/// </summary>
	sSettingInfo	m_setting_info;

	/// <summary>
	/// ユニット情報。
	/// </summary>
	public struct sUnitInfo {
		/// <summary>
		/// The two arrays are paired by index: the dialogs read iconObj[i] for abilityUserData[i],
		/// so iconObj must be at least as long.
		/// </summary>
		public AppAbilityUserData[]		abilityUserData;		//!< ユーザー個性パラメータ。
		public AppMenuAbilityIcon[]		iconObj;				//!< 個性売却確認時表示オブジェクト

		public void	Set(	sUnitInfo	info	)
		{
			abilityUserData		= info.abilityUserData;
			iconObj				= info.iconObj;
		}
	}
	/// <summary>
	/// Replaced on every Initialize; every dialog and the sell request read the current contents.
	/// </summary>
	sUnitInfo		m_unit_info;

	// ------------------------------------------------------------
	/*!
		* 初期化
	*/
	void Start() {
	}

	// ------------------------------------------------------------
	/*!
		* 更新
	*/
	void Update()
	{
		// Running requests first means an Initialize taken this frame has already set OpenWindow
		// when the switch below reads the status.
		UpdateRequest();

		// m_rno0 is the step index that SetRno writes; handlers set it from outside Update, and
		// Update acts on it on the next frame.
		switch( (eStatusID)m_rno0 )
		{
		case eStatusID.OpenWindow :
			OpenWindow();
			// Moving to Standby makes the dialog open once; without it OpenWindow would run and
			// open a new message box every frame.
			SetRno((int)eStatusID.Standby,0,0);
			break;
		// These statuses only wait: the request callback or a dialog button moves the status on.
		case eStatusID.WaitConnection :
			break;
		case eStatusID.DispPopupWindow :
			break;
		}
	}

	// ------------------------------------------------------------
	/*!
		* 破棄
		*/
	public override void OnDestroy()
	{
		base.OnDestroy();
	}

	// ------------------------------------------------------------
	/*!
		* 解放
		*/
	public void Release()
	{
		// Destroys the shared icon object, the same work DestroyIcon does.
		if( m_icon_list != null )
		{
			Destroy( m_icon_list );
			m_icon_list = null;
		}
	}

	// ------------------------------------------------------------
	// override

	public enum eRequestID
	{
		InitFirst,		//!< 個性売却初期化
		Initialize,		//!< 個性売却再初期化
		BackMenu,		//!< 個性一覧画面に戻る
	}

	/*!
	 * リクエスト情報を更新
	 */
	void UpdateRequest()
	{
 		AppRequestInfoFactory.stRequestInfo req_info = new AppRequestInfoFactory.stRequestInfo();
		// Every request queued for this name is handled in the same frame, in queue order.
		while( AppRequestInfo.Instance().Get( REQUEST_NAME, ref req_info ) )
		{
			switch( (eRequestID)req_info.detail.req_id )
			{
			case eRequestID.InitFirst :		//!< 個性売却初期化
				// Once initialized, further InitFirst requests are ignored, so the first settings
				// stay.
				if( m_isInitialized ) break;
				InitFirst( req_info.detail.data );
				break;
			case eRequestID.Initialize :	//!< 個性売却再初期化
				Initialize( req_info.detail.data );
				break;
			case eRequestID.BackMenu :		//!< 個性一覧画面に戻る
				// BackMenu is accepted but does nothing here.
				break;
			}
		}
	}

	/// <summary>
	/// 初期化する。(初回のみ)
	/// </summary>
	public override void InitFirst( object data )
	{
		// The boxed data must be an sSettingInfo or the cast throws InvalidCastException.
		m_setting_info.Set( (sSettingInfo)data );	// データを格納

		m_isInitialized = true;								// 初期化完了

		// スタッバイ状態へ
		SetMenuStatusID( eMenuStatusID.Standby );
	}

	/// <summary>
	/// 初期化する。
	/// </summary>
	public override void Initialize( object data, cCallbackInfo callback = null )
	{
		// The boxed data must be an sUnitInfo.
		m_unit_info.Set( (sUnitInfo)data );	// データを格納

		// ユーザの状態
		m_is_sold = false;

		// ボタンの設定
		InitButtonEvent();

		// Update reads the status and the step chosen below only after this method returns, so
		// their order inside Initialize does not matter.
		SetRno((int)eStatusID.OpenWindow,0,0);

		// アクティブ状態へ
		SetMenuStatusID( eMenuStatusID.Active );

		// Each Initialize starts at the rarity warning when a rare or enhanced ability is included,
		// and at the sell confirmation otherwise.
		m_window_step = IsNeedRarityConfirm() ? eWindowStep.RareConfirm : eWindowStep.Sell;
	}

	// ------------------------------------------------------------
	/*!
		* ボタンイベントを設定
		*/
	bool InitButtonEvent()
	{
		int		gp_pri		= m_setting_info.gpPri;

		// Deleting an existing group first keeps repeated Initialize calls from registering the
		// buttons twice.
		if( AppButtonEventManager.Instance().IsRegistGroupPri( gp_pri ) )
		{
			AppButtonEventManager.Instance().DeleteGroup( gp_pri );
		}

		// Presses on any button in this group go to OnSelectButton.
		AppButtonEventManager.Instance().CreateGroup( gp_pri, new AppButtonEvent.OnSelect( OnSelectButton ), null, 0.6f );
		// A missing serialized button is skipped and simply has no event.
		if( YES_BTN_OBJ != null )
		{
			AppButtonEventManager.Instance().RegistButton( gp_pri, (int)eButtonID.Yes, YES_BTN_OBJ );
		}
		if( NO_BTN_OBJ != null )
		{
			AppButtonEventManager.Instance().RegistButton( gp_pri, (int)eButtonID.No, NO_BTN_OBJ );
		}
		if( OK_BTN_OBJ != null )
		{
			AppButtonEventManager.Instance().RegistButton( gp_pri, (int)eButtonID.OK, OK_BTN_OBJ );
		}

		// The result is always true.
		return	true;
	}


	//---------------------------------------------------
	/*!
	 *	@enum	eButtonID
	 *	@brief	ボタンID
	*/
	public enum eButtonID {
		Yes  = 0,				//!< はい
		No,						//!< いいえ
		OK,						//!< OK
		Icon = 10,				//!< アイコン
	};


	/// <summary>
	/// SetRno stores these values into m_rno0; Update acts only on OpenWindow.
	/// </summary>
	public enum eStatusID
	{
		Invalid = 0,
		Standby,			//!< 表示時
		OpenWindow,			//!< 確認ウィンドウ
		WaitConnection,		//!< 個性売却リクエスト通信終了待ち
		DispPopupWindow,	//!< 処理終了ウィンドウ
		EndMenu				//!< 終了
	}
	/// <summary>
	/// Chooses which message box OpenWindow shows.
	/// </summary>
	public enum eWindowStep
	{
		RareConfirm = 0,	//!< レア装備確認ウィンドウ
		Sell,				//!< 個性売却確認ウィンドウ
		NoData,				//!< 情報確認不可
		Sold,				//!< 売却完了
		SellFailed,			//!< 売却失敗

		
	};

	/// <summary>
	/// ウィンドウのステータスを更新
	/// </summary>
	void OpenWindow()
	{
		// Each open method shows one message box; if it returns false because the data is empty or
		// missing, no box appears and the status stays Standby.
		switch( m_window_step )
		{
		case eWindowStep.RareConfirm :		//!< レア装備確認
			OpenRareSellWarningWindow();
			break;
		case eWindowStep.Sell :	//!< 売却確認
			OpenSellAbilityWindow();
			break;
		case eWindowStep.NoData :		//!< 情報確認不可
			OpenSellAbilityNoInfomationWindow();
			break;
		case eWindowStep.Sold :				//!< 売却完了
			OpenSellAbilitySuccessWindow();
			break;
		case eWindowStep.SellFailed :				//!< 売却失敗
			OpenSellAbilityFailedWindow();
			break;
		}
	}

	/// <summary>
	/// 売却確認ウィンドウを表示
	/// </summary>
	bool OpenSellAbilityWindow()
	{
		// With no abilities, or an empty array, no dialog opens.
		if( m_unit_info.abilityUserData == null )
		{
			return	false;
		}
		if( m_unit_info.abilityUserData.Length <= 0 )
		{
			return	false;
		}

		int		total_gold_num	= 0;				// 装備売却時合計入手ゴールド
		int		total_exp_num	= 0;				// 装備売却時合計入手EXP

		// data_num covers every passed ability, so the totals include all of them.
		int		data_num		= m_unit_info.abilityUserData.Length;				// データ数
		GameObject[]	action_item_list	= new GameObject[ data_num ];

		// Totals add up every ability, e.g. two abilities selling for 100 gold and 5 EXP and for
		// 250 gold and 10 EXP give 350 and 15.
		for( int i = 0; i < data_num; i++ )
		{
			total_gold_num += m_unit_info.abilityUserData[ i ].GetGoldSell();
			total_exp_num += m_unit_info.abilityUserData[ i ].GetExpSell();

			aeNGUISpriteExtend		nsp	= m_unit_info.iconObj[ i ].GetComponent< aeNGUISpriteExtend >();
			// An icon without an aeNGUISpriteExtend is skipped and leaves a null slot in the item
			// list.
			if( nsp == null ) continue;

			// アイテム
			m_icon_list = CreateIcon( m_unit_info.iconObj[ i ], m_icon_list );
			action_item_list[ i ] = m_icon_list;
		}

		// 情報取得
		AppAbilityMasterData		ability_masterdata		= m_unit_info.abilityUserData[ 0 ].GetMasterData();
		// Only the first ability's master data is checked; if it is null, no dialog opens.
		if( ability_masterdata == null )
		{
			return	false;
		}

		// The localized message's placeholders take the total gold first and the total EXP second.
		string sell_str	= string.Format( AppLocalize.GetInstance().GetMsg( 402 ), total_gold_num, total_exp_num );
	
		// Yes leads to SelectYesButton; the No-typed button is given OnPushedOkButton, so it ends
		// the menu.
		AppMessageBox.ShowConfirm( string.Empty, sell_str,
		                           new AppMessageBox.stButton( OnPushedYesButton, AppMessageBox.stButton.eType.Yes, false ),
		                           new AppMessageBox.stButton( OnPushedOkButton, AppMessageBox.stButton.eType.No, false ),
		                           new AppMessageBox.stBoxState("ScaleStart", true),
		                           action_item_list );

		return	true;
	}

	/// <summary>
	/// レア期間確認ウィンドウを表示
	/// </summary>
	bool OpenRareSellWarningWindow()
	{
		// データを検索
		if( m_unit_info.abilityUserData == null )
		{
			return	false;
		}
		if( m_unit_info.abilityUserData.Length <= 0 )
		{
			return	false;
		}

		// レアリティの検索
		int		num			= 0;
		// Holds up to ten matching indices; the loop stops at ten matches, so with twelve rare
		// abilities only the first ten are shown.
		int[]		index_num	= new int[10];
		for( int i = 0; i < m_unit_info.abilityUserData.Length; i++ )
		{
			// An ability needs the warning under the same test IsNeedRarityConfirm uses, so
			// reaching this step from Initialize means at least one match.
			int		rarity	= m_unit_info.abilityUserData[ i ].GetMasterData().GetRarity();
			int		add_num	= m_unit_info.abilityUserData[ i ].GetAddNum();
			// An ability needs the warning if its rarity is R or higher, or if it has any
			// additions.
			if( rarity >= (int)AppDataConst.eRarity.R || 0 < add_num )
			{
				index_num[ num ] = i;
				num++;
			}
			// 一応10個までOKにしておく
			if( 10 <= num ) break;
		}
		// No matching ability means no dialog.
		if( num <= 0 )
		{
			return	false;
		}

		// Sized to the match count, so it carries only the warned abilities' icons.
		GameObject[]	list	= new GameObject[ num ];

		// Icons are taken from the matched positions kept in index_num.
		for( int i = 0; i < num; i++ )
		{
			aeNGUISpriteExtend		nsp			= m_unit_info.iconObj[ index_num[ i ] ].GetComponent< aeNGUISpriteExtend >();
			if( nsp == null ) continue;

			// アイテム作成
			m_icon_list	= CreateIcon( m_unit_info.iconObj[ index_num[ i ] ], m_icon_list );
			list[ i ]	= m_icon_list;
		}

		// 文章取得
		string		message		= AppLocalize.GetInstance().GetMsg( 708 );

		AppMessageBox.ShowConfirm( string.Empty, message,
		                           new AppMessageBox.stButton( OnPushedYesButton, AppMessageBox.stButton.eType.Yes, false ),
		                           new AppMessageBox.stButton( OnPushedOkButton, AppMessageBox.stButton.eType.No, false ),
		                           new AppMessageBox.stBoxState("ScaleStart", true),
		                           list );

		// Keeps the step on RareConfirm so a Yes moves on to the sell dialog.
		m_window_step	= eWindowStep.RareConfirm;

		return	true;
	}

	/// <summary>
	/// レア期間確認をするか
	/// </summary>
	bool IsNeedRarityConfirm()
	{
		// データを検索
		if( m_unit_info.abilityUserData == null )
		{
			return	false;
		}
		if( m_unit_info.abilityUserData.Length <= 0 )
		{
			return	false;
		}

		// レアリティの検索
		for( int i = 0; i < m_unit_info.abilityUserData.Length; i++ )
		{

			int		rarity	= 0;

			int		add_num	= 0;

			// 対応データ取得
			AppAbilityUserData	list		= m_unit_info.abilityUserData[ i ];
			rarity	= list.GetMasterData().GetRarity();
			add_num	= list.GetAddNum();		// 追加されているかどうか
			
			// Returns at the first match, e.g. an ability below R with add_num 0 does not count
			// but one with add_num 1 does.
			if( rarity >= (int)AppDataConst.eRarity.R || 0 < add_num )
			{
				return	true;
			}
		}

		return	false;
	}

	/// <summary>
	/// Yesボタンを押した時の処理
	/// </summary>
	void SelectYesButton()
	{
		// From the rarity warning, Yes opens the sell dialog on the next frame.
		if( m_window_step == eWindowStep.RareConfirm )
		{
			m_window_step = eWindowStep.Sell;
			SetRno((int)eStatusID.OpenWindow,0,0);
		}
		else if( m_window_step == eWindowStep.Sell )
		{
			// From the sell dialog, Yes sends the sale only if the ability is still in the user's
			// list; otherwise the no-information dialog opens.
			if( CanSellAbility() )
			{
				// 売却リクエスト
				RequestSellAbility();
				// The status stays here until OnCompleteRequest sets OpenWindow.
				SetRno((int)eStatusID.WaitConnection,0,0);
			}
			else
			{
				m_window_step = eWindowStep.NoData;
				SetRno((int)eStatusID.OpenWindow,0,0);
			}
		}
	}

	/// <summary>
	/// Noボタンを押した時の処理
	/// </summary>
	void OnSelectNoButton()
	{
		// メニュー情報更新リクエスト送信
		GlobalMenu.AppGlobalMenu.Instance().ShowBackButton();
		// Shows the global menu's back button and root, then asks the detail root component to
		// close its window.
		GlobalMenu.AppGlobalMenu.Instance().SetRootActive( true );

		AppRequestInfo.Instance().Add(
			REQUEST_NAME,	// 要求元
			"AppMenuAbilityListDetailRootComponet", 		// 要求先
			(int)AppMenuAbilityListDetailRootComponet.eRequestID.CloseWindow,	// リクエストID
			null );

		SetRno((int)eStatusID.EndMenu,0,0);
	}

	/// <summary>
	/// ボタン選択時の処理関数
	/// </summary>
	void OnSelectButton( GameObject button )
	{
		// No and OK both end the menu; Yes advances the step.
		if( YES_BTN_OBJ.Equals( button ) )	//！<確認画面YESボタン
		{
			SelectYesButton();
		}
		else if( NO_BTN_OBJ.Equals( button ) )	//！<確認画面NOボタン
		{
			// 自分自身を破棄する依頼
			EndMenu();
			SetRno((int)eStatusID.EndMenu,0,0);
		}
		else if( OK_BTN_OBJ.Equals( button ) )	//！<プレゼント画面OKボタン
		{
			// 自分自身を破棄する依頼
			EndMenu();
			SetRno((int)eStatusID.EndMenu,0,0);
		}
	}

	/// <summary>
	/// 個性売却リクエスト送信
	/// </summary>
	void RequestSellAbility()
	{
		// データを検索
		if( m_unit_info.abilityUserData == null ||
			m_unit_info.abilityUserData.Length <= 0 )
		{
			// データないので終了
			OnCompleteRequest();
			// With no data, the completion handler runs at once and checks the current
			// m_Com102_handle.
			return;
		}

		// 通信を生成
		AppSellAbilityRequest		cmd	= new AppSellAbilityRequest();

		// 通信開始を作成
		for( int i = 0; i < m_unit_info.abilityUserData.Length; i++ )
		{
			// 通信準備
			cmd.AddUserAbilityId( m_unit_info.abilityUserData[ i ].GetUserAbilityId() );
		}
		// One request carries every ability, so the completion check reads that request's handle.
		m_Com102_handle = AppMenuReqHttpSequencer.Instance().Request( cmd,
		                                                   AppHttpSequencer.eSequenceType.Default, 
		                                                   OnCompleteRequest,
		                                                   true );

	}

	/// <summary>
	/// リクエスト終了処理
	/// </summary>
	void OnCompleteRequest()
	{
		// An error on the stored handle opens the failure dialog; any other result opens the
		// success dialog on the next Update.
		if( AppMenuReqHttpSequencer.Instance().IsError( m_Com102_handle ) ){
			m_window_step	= eWindowStep.SellFailed;
			SetRno((int)eStatusID.OpenWindow,0,0);
		}
		else{
			// ボタンを消す
			m_window_step	= eWindowStep.Sold;
			SetRno((int)eStatusID.OpenWindow,0,0);
		}

	}

	/// <summary>
	/// 売却可能かチェック
	/// </summary>
	bool CanSellAbility()
	{
		// 売却できるかチェック
		if( m_unit_info.abilityUserData == null ||
			m_unit_info.abilityUserData.Length <= 0 ) return	false;

		// A null first entry counts as not sellable.
		if( m_unit_info.abilityUserData[ 0 ] == null )	return	false;

		// 元データを検索
		AppUserData		user_data	= AppApplicationManager.GetUserDataInstance();
		List< AppAbilityUserData >	user_list	= user_data.GetAbilityList();
		if( user_list.Count <= 0 )	return	false;

		for( int i = 0; i < user_list.Count; i++ )
		{
			// Only the first passed ability's user id is looked up: if the user's list holds it,
			// the sale may go ahead.
			if( user_list[ i ].GetUserAbilityId() == m_unit_info.abilityUserData[ 0 ].GetUserAbilityId() )
			{
				return	true;
			}
		}

		return	false;
	}

	/// <summary>
	/// 売却成功
	/// </summary>
	void OpenSellAbilitySuccessWindow()
	{
		// Opening the success dialog also marks the sale done; its OK ends the menu.
		string		message		= AppLocalize.GetInstance().GetMsg( 403 );

		AppMessageBox.ShowOK( string.Empty, message,
		                           new AppMessageBox.stButton( OnPushedOkButton, AppMessageBox.stButton.eType.OK, false ),
		                           new AppMessageBox.stBoxState("ScaleStart", true) );

		m_is_sold	= true;

		// DispPopupWindow waits for the dialog's OK.
		SetRno((int)eStatusID.DispPopupWindow,0,0);
	}

	/// <summary>
	/// 売却失敗
	/// </summary>
	void OpenSellAbilityFailedWindow()
	{
		// The failure dialog's OK ends the menu the same way.
		string		message		= AppLocalize.GetInstance().GetMsg( 404 );

		AppMessageBox.ShowOK( string.Empty, message,
		                           new AppMessageBox.stButton( OnPushedOkButton, AppMessageBox.stButton.eType.OK, false ),
		                           new AppMessageBox.stBoxState("ScaleStart", true) );

		SetRno((int)eStatusID.DispPopupWindow,0,0);
	}

	/// <summary>
	/// 情報取得不可
	/// </summary>
	void OpenSellAbilityNoInfomationWindow()
	{
		// Shown when the ability is no longer in the user's list.
		string		message		= AppLocalize.GetInstance().GetMsg( 405 );

		AppMessageBox.ShowOK( string.Empty, message,
		                           new AppMessageBox.stButton( OnPushedOkButton, AppMessageBox.stButton.eType.OK, false ),
		                           new AppMessageBox.stBoxState("ScaleStart", true) );

		SetRno((int)eStatusID.DispPopupWindow,0,0);
	}

	/// <summary>
	/// Yesボタンを押した時の処理
	/// </summary>
	void OnPushedYesButton()
	{
		// Runs the same step logic as the YES button.
		SelectYesButton();
	}

	/// <summary>
	/// Noボタンを押した時の処理
	/// </summary>
	void OnPushedNoButton()
	{
		// Ends the menu the same way as OK.
		EndMenu();
		SetRno((int)eStatusID.EndMenu,0,0);
	}

	/// <summary>
	/// Okボタンを押した時の処理
	/// </summary>
	void OnPushedOkButton()
	{
		// Destroys the icon and calls the end callback, then sets EndMenu.
		EndMenu();
		SetRno((int)eStatusID.EndMenu,0,0);
	}

	/// <summary>
	/// 終了要求
	/// </summary>
	void EndMenu()
	{
		// Destroying the icon first leaves no item object behind once the end callback runs.
		DestroyIcon();

		// 画面を閉じる要求
		if( m_setting_info.endPrg != null )
		{
			// The end callback gets null as its argument.
			m_setting_info.endPrg( null );
		}
	}

	/*!
	 *	@brief	アイコンを作る
	*/
	GameObject CreateIcon( AppMenuAbilityIcon refIcon, GameObject icon )
	{
		// A null reference icon returns null, which the callers store into m_icon_list, so the
		// next call loads a new prefab.
		if( refIcon == null )
		{
			return	null;
		}

		// アイコンのプレハブを作る
		AppMenuAbilityIcon		button	= null;
		if( icon == null )
		{
			// The prefab is loaded only when no icon object is passed in.
			icon	= aeResource.Load<GameObject>( (int)aeResource.eTag.None, // リソースの場所
					"Prefabs/Menu/Sell/MsgBoxSellAbilityListItem",		// ファイル名
					true);												// エラー要求
			if( icon == null )
			{
				return null;
			}
			button	= icon.GetComponent< AppMenuAbilityIcon >();
			if( button == null )
			{
				return	null;
			}
		}
		else
		{
			button	= icon.GetComponent< AppMenuAbilityIcon >();
			if( button == null )
			{
				return	null;
			}
		}

		if( button == null )
		{
			DestroyObject( icon );
			return	null;
		}

		// パラメータを設定
		button.InitItem( refIcon.GetSettingInfo() );

		// オブジェクトを返す
		return	icon;
	}

	/// <summary>
	/// アイテム削除
	/// </summary>
	void DestroyIcon()
	{
		// Destroys the shared icon object and clears the field so CreateIcon loads a new one next
		// time.
		if( m_icon_list != null )
		{
			Destroy( m_icon_list );
			m_icon_list	= null;
		}
	}

	/// <summary>
	/// 売却成功
	/// </summary>
	public bool  IsSoldAbility()
	{
		// True only after the success dialog has opened since the last Initialize.
		return	m_is_sold;
	}

	/// <summary>
	/// 表示
	/// </summary>
	public void Show()
	{
		// Show and Hide only toggle the root panel and do nothing if it is not set.
		if( ROOT_PANEL_OBJ == null )
		{
			return;
		}

		ROOT_PANEL_OBJ.SetActive( true );
	}

	/// <summary>
	/// 消す
	/// </summary>
	public void Hide()
	{
		if( ROOT_PANEL_OBJ == null )
		{
			return;
		}

		ROOT_PANEL_OBJ.SetActive( false );
	}

	//----------------------------------------------------
	/* @fn	OpenCom102ErrorMessage
	* @brief Com102エラー時のメッセージ表示を行う
	* @param (info)	情報
	*/
	//----------------------------------------------------
	void OpenCom102ErrorMessage(AppMenuReqHttpSequencer.sReqInfo info)
	{
		string	errCode	= info.httpInfo.httpSeq.GetErrCode();
		// Error code E0704 opens the sell-specific error window; any other code goes to
		// BackTitleCom.
		if( errCode == aeHttpResult.eCode.E0704.ToString() )
		{
			AppSellErrorMessage.OpenRequestErrorWndE0704( errCode, null );
		}
		else
			BackTitleCom( m_Com102_handle );
	}
	//----------------------------------------------------
	/* @fn	BackTitleCom
	* @brief 汎用タイトルへ戻る処理を行う
	* @param (handle)通信ハンドル
	*/
	//----------------------------------------------------
	void BackTitleCom( int handle )
	{
		AppMenuReqHttpSequencer.sReqInfo info = new AppMenuReqHttpSequencer.sReqInfo();
		// Reads the request record for the handle; if it has no HTTP sequence, nothing is shown.
		AppMenuReqHttpSequencer.Instance().GetRequestInfo( handle, out  info );
		if(info.httpInfo.httpSeq == null){
			return;
		}
		// INNER_RES_TO_TITLE changes room at once, without a popup.
		if( info.httpInfo.httpSeq.GetErrCode() == aeHttpResult.eCode.INNER_RES_TO_TITLE.ToString() ){
			aeRoomManager.GetInstance().ChangeRoom( AppRoomManager.CONNECTOR_ID_TO_TRANS_CAUTION );
			return ;
		}
		//エラーポップアップ表示
		CommonErrorPopUp(info);
	}
	void CommonErrorPopUp(AppMenuReqHttpSequencer.sReqInfo data){
		// The common error message is formatted with the request's error code.
		AppMessageBox.ShowOK( string.Empty,
				string.Format(AppLocalize.GetInstance().GetMsg( (int)eLocalizeID.MSG_ID_1901 ), data.httpInfo.httpSeq.GetErrCode() ),
				new AppMessageBox.stButton( CommonErrorPopUpSelOK, AppMessageBox.stButton.eType.OK, false ),
				new AppMessageBox.stBoxState( "ScaleStart", true ) );

	}
	void CommonErrorPopUpSelOK(){
		// After OK, the front filter is hidden before the room changes.
		AppGlobalMenu.Instance().HideFrontFilter( eFrontFilterFlgID.Normal );
		aeRoomManager.GetInstance().ChangeRoom( AppRoomManager.CONNECTOR_ID_TO_TRANS_CAUTION );
	}
}
