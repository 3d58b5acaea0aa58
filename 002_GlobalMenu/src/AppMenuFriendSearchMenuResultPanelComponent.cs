/*
 * Drives a single friend search result panel through a status machine whose current value is kept
 * in m_rno0. InitFirst stores the settings and creates the button group. Initialize then takes the
 * found AppUserData, picks the first unit of its current deck and requests that unit's icon; the
 * asset callbacks build the list item and move the status to Action. From Action, a tap opens a
 * confirmation box (Yes sends a friend request, No closes the menu), and a long press hides the
 * panel and hands the unit to the caller through onEvent. Back, No and request completion close
 * through TransBackEndMenu, while OnEvent can restore or hide the panel.
 */
using UnityEngine;
using System.Collections.Generic;

//=========================================================================
/*!		@class AppMenuFriendSearchMenuResultPanelComponent

*/
//=========================================================================
public class AppMenuFriendSearchMenuResultPanelComponent : AppMonoBehaviourBaseMenuExtend
{
	/// <summary>
	/// Key for the icon asset batch; the same name begins, ends and later deletes the request.
	/// </summary>
	public const string REQUEST_NAME = "AppMenuFriendSearchMenuResultPanelComponent";

	// ステートマシン.
	public enum eStatusID
	{
		/// <summary>
		/// These values are stored in m_rno0 by SetRno; OnBackMenu and OnEvent compare against them
		/// to decide whether to act.
		/// </summary>
		Invalid = 0,

		Standby,					//スタンバイ.
		WaitAssetsLoad,				//アセットロード中.
		Action,						//操作待ち.
		FriendApproveConfirm,       //フレンド承認確認ウィンドウ.
		WaitPublishFriendFormReq,	//action送信中.
		TransCharacterDetail,           //キャラの詳細に遷移するとき.
		MenuEnd,					//MENU終了させる.
	};

	// ボタンID.
	public enum eButtonID
	{
		Item = 0,
	};

	// イベントID定義.
	public enum eEventID
	{
		//! フレンドキャラクター詳細を開始.
		ReversCharacterDetail = 0,

		//! Tab変更要求
		TabChangeHide,
	}

	// 遷移先メニューへの情報.
	public struct sSettingInfo
	{
		public AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo	callback;		// コールバック関連.

		public AppFriendHttpApi friendHttpApi;      // フレンド承認API.

		// セット、クリア.
		public void Set( sSettingInfo info )
		{
			// A freshly built struct has no callback object, so the first Set creates one and
			// later calls reuse it; its contents come from the incoming info through
			// cCallbackInfo.Set.
			if( callback == null ){ callback = new AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo(); }
			callback.Set( info.callback );

			this.friendHttpApi = info.friendHttpApi;
		}
	};

	/// <summary>
	/// This is a struct field, so Set called on it changes this component's own copy in place.
	/// </summary>
	private sSettingInfo					m_setting_info;			// 設定情報.

	/// <summary>
	/// Holds the searched player, the unit shown on the panel, and the icon asset handle and data;
	/// InitUserInfo, RequestIconAssets and OnIconLoadEnd fill it in that order.
	/// </summary>
	private AppMenuFriendListViewComponent.sUnitInfo	m_user_info;

	/// <summary>
	/// Created by InitializeAssetComp on first build and destroyed by Release or by that method's
	/// failure path; m_panel_com is the list item component found on it.
	/// </summary>
	GameObject m_panel_obj;
	AppMenuFriendListItem m_panel_com;

	#region Unity関数.
	//! 開始
	void Start()
	{

	}

	//! 更新
	void Update()
	{
	}
	#endregion

	//=========================================================================
	/*!		 終了関数.
    */
	//=========================================================================
	public override void OnDestroy()
	{
		base.OnDestroy();
	}

	//=========================================================================
	/*!		 後始末.
    */
	//=========================================================================
	public void Release()
	{
        // 管理ログデータを初期状態に戻す.
        SetRno( (int)eStatusID.Invalid, 0, 0 );
        // Resets the status machine and menu status to Invalid, removes the FriendSearchResult
        // button group, then destroys the panel. The panel and button group are only touched when
        // they exist.
        SetMenuStatusID(eMenuStatusID.Invalid);
        DeleteButtonEvent();
        
		if( m_panel_obj != null )
        {
			Object.Destroy(m_panel_obj);
            m_panel_obj = null;
        }
		// The component lives on the panel object, so the reference is dropped along with it.
		m_panel_com = null;
	}

	//=========================================================================
    /*
        友達検索メニューの初期化.
    */
	//=========================================================================
	public override void InitFirst( object data = null )
    {
        aeDebug.Log( "友達検索メニューの初期化: 開始.\n" );
        // data must be a boxed sSettingInfo, otherwise the cast below throws. A null data or a
        // missing friendHttpApi logs an error and returns before buttons, Standby status or
        // onStandby are set up.
        if( data == null )
        {
            aeDebug.Error( "初期化の情報がありません.\n" );
            return;
        }

        // 初期化の情報を保持.
        m_setting_info.Set( (sSettingInfo)data );

        if( m_setting_info.friendHttpApi == null )
        {
            aeDebug.Error( "フレンド承認API管理クラスがnullです.\n" );
            return;
        }

        // ボタンイベント生成.
        if( InitButtonEvent() == false ){ return; }

        // 管理ログデータをスタンバイ状態に.
        SetRno( (int)eStatusID.Standby, 0, 0 );

        // メニュー状態をスタンバイ状態に.
		SetMenuStatusID( eMenuStatusID.Standby );

        // スタンバイのコールバック呼び出し.
        if( AppUIHelper.IsActiveDelegate( m_setting_info.callback.onStandby ) == true )
        {
            m_setting_info.callback.onStandby( this );
        }

        aeDebug.Log( "友達検索メニューの初期化: 完了.\n" );
    }

	//=========================================================================
    /*
        メニューの初期化.
    */
	//=========================================================================
	public override void Initialize( object data = null, AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo callback = null )
    {
        aeDebug.Log( "友達検索の初期化: 開始.\n" );

        // Expects the searched AppUserData as data. InitFirst must already have run, because the
        // callback object it created is what Set fills here.
        if( data == null )
        {
            aeDebug.Error( "初期化情報がありません.\n" );
            return;
        }

        if( callback != null )
        {
            // コールバックに呼び出し時情報を保持する.
            m_setting_info.callback.Set( callback );
        }

        //実働版ではここに検索結果を引数として渡してもらう.
        if( InitUserInfo( (AppUserData)data ) == false ) { return; }

		// A panel from an earlier result is hidden until the new icon finishes loading and
		// InitializeAssetComp shows it again.
		if (m_panel_obj!=null) m_panel_obj.SetActive(false);
        
        // メニュー状態をアクティベート状態へ.
        SetMenuStatusID( eMenuStatusID.Active );

        // 外部で初期化が呼ばれた時用のコールバック.
        if( AppUIHelper.IsActiveDelegate( m_setting_info.callback.onInitialized ) == true )
        {
            // onInitialized fires before the icon request starts, so the caller is notified while
            // the status machine is still about to enter WaitAssetsLoad.
            m_setting_info.callback.onInitialized( this );
        }

		// アイコン読み込み.
		if( RequestIconAssets() == false ) { return; }

        aeDebug.Log( "友達検索の初期化: 完了.\n" );
    }
    
	//=========================================================================
    /*
        ユーザー情報を作る.
    */
	//=========================================================================
	bool InitUserInfo(AppUserData data)
	{
		//実働の時は引数で渡してもらう.
		if (data == null) return false;

		// Cleared first so nothing from an earlier search survives. A player with no current deck,
		// or with an empty set-unit list, returns false, and Initialize then stops before the menu
		// becomes Active.
		m_user_info.Clear();

        // プレイヤー情報セット.
		m_user_info.unitInfo.playerData = data;
        
        //デッキからユニットデータを入れる.
		AppDeckUserData deck = data.GetCurDeck();
		if (deck != null)
		{
			List<AppSetUnitUserData> list = deck.GetSetUnitList();
            
			// Only the first set unit is shown; for example, a deck with three set units displays
			// list[0].
			if(list != null && list.Count > 0) 
			{
                //召喚ユニットセット.
				m_user_info.unitInfo.unitData = list[0].GetRefUnit();
				return true;
			}
		}
		return false;
	}

	//=========================================================================
	//! 取得したユーザー情報を基にメニュー生成する
	//=========================================================================
	void InitializeAssetComp()
	{
		//パネル作成.
		if(m_panel_obj == null)
		{
			// プレハブからオブジェクト生成.
			m_panel_obj = aeResource.Load<GameObject>( (int)aeResource.eTag.None, "Prefabs/Menu/FriendMenu/FriendListItem" );
			// Parented under this component with zero local position and unit scale, so the item
			// sits at the menu's origin.
			if( m_panel_obj != null )
			{
				// ペアレントを設定.
				m_panel_obj.transform.parent = this.transform;
				m_panel_obj.transform.localPosition = Vector3.zero;
				m_panel_obj.transform.localScale = Vector3.one;
			}
		}

		if( m_panel_obj != null )
		{
			m_panel_obj.SetActive(true);
			// The list item is configured with the player's unit and the icon object that
			// OnIconLoadEnd stored in assetInfo.data.
			m_panel_com = m_panel_obj.GetComponent<AppMenuFriendListItem>();
			if (m_panel_com != null)
			{
				//face設定.
				AppMenuUnitFaceIcon.sSettingInfo faceInfo = new AppMenuUnitFaceIcon.sSettingInfo();
				faceInfo.unitInfo = m_user_info.unitInfo;
				faceInfo.iconObj = m_user_info.assetInfo.data as GameObject;


				AppMenuFriendListItem.sSettingInfo SendInfo = new AppMenuFriendListItem.sSettingInfo();
				SendInfo.faceIconInfo = faceInfo;
				SendInfo.type = AppMenuFriendListItem.eType.FriendList;
				m_panel_com.InitItem( SendInfo );

				// Registration is skipped when the manager already reports one for this priority
				// and 0, so rebuilding the panel does not register the button twice.
				if( !AppButtonEventManager.Instance().IsRegistButtonPriority( (int)AppBtnEventGpPri.ePri.FriendSearchResult, 0 ) )
				{
					m_panel_com.RegistButtonEvent( (int)AppBtnEventGpPri.ePri.FriendSearchResult, 0, 0 );
				}

				// 操作待ちへ.
				SetRno( (int)eStatusID.Action, 0, 0 );
				
				// Success returns here. Falling through means the prefab or its
				// AppMenuFriendListItem is missing; the code below removes whatever was built, and
				// the status stays at WaitAssetsLoad.
				return;
			}
		}

        // UI生成失敗.
		if( m_panel_com != null )
        {
			m_panel_com.DeleteButtonEvent( (int)AppBtnEventGpPri.ePri.FriendSearchResult, 0 );
            m_panel_com = null;
        }

		if( m_panel_obj != null )
        {
			GameObject.Destroy( m_panel_obj );
            m_panel_obj = null;
        }
    }

    
	//=========================================================================
	/*!		メニュー終了.
	*/
	//=========================================================================
	private void TransBackEndMenu()
	{
		//パネル非表示.
		if ( m_panel_obj != null ) m_panel_obj.SetActive(false);
        
		// メニュー終了へ.
		SetActive( false );

		// MenuEnd is set before onSelBackEnd runs, so OnBackMenu ignores any further back presses
		// once the menu is closing.
		SetRno( (int)eStatusID.MenuEnd, 0, 0 );
        
		// コールバック呼び出し.
        if( AppUIHelper.IsActiveDelegate( m_setting_info.callback.onSelBackEnd ) == true )
        {
            m_setting_info.callback.onSelBackEnd( this );
        }
	}

	//=========================================================================
    /*
        ボタンイベント生成.
    */
	//=========================================================================
	bool InitButtonEvent()
	{
		/* 各ボタンイベント群の生成 */
        const int CALC_BUTTON_GROUP_ID = (int)AppBtnEventGpPri.ePri.FriendSearchResult;

		// 生成済みであれば一度削除.
		if( AppButtonEventManager.Instance().IsRegistGroupPri( CALC_BUTTON_GROUP_ID ) == true )
		{
			// The old group is removed first so the recreated group binds this instance's
			// OnSelectButton and OnLongPressButton. The method returns true on every path.
			AppButtonEventManager.Instance().DeleteGroup( CALC_BUTTON_GROUP_ID );
		}

        // 選択.
		AppButtonEventManager.Instance().CreateGroup( CALC_BUTTON_GROUP_ID, OnSelectButton, OnLongPressButton, 0.6F );
        
		return true;
    }

	//=========================================================================
	/*!		ボタンイベント削除.
    */
	//=========================================================================
	void DeleteButtonEvent()
	{
        // Does nothing when the group is not registered, so it can run even after a failed
        // InitFirst.
        const int CALC_BUTTON_GROUP_ID = (int)AppBtnEventGpPri.ePri.FriendSearchResult;

		if( AppButtonEventManager.Instance().IsRegistGroupPri( CALC_BUTTON_GROUP_ID ) == true )
		{
			AppButtonEventManager.Instance().DeleteGroup( CALC_BUTTON_GROUP_ID );
		}
	}

	//=========================================================================
	/*!		友達承認用ウィンドウを開く.
    */
	//=========================================================================
	private void OpenApproveWindow()
	{
		// 友達承認用.
		AppMessageBox.stBoxState boxState = new AppMessageBox.stBoxState( "ScaleStart", true );
		// Both buttons call back into this component: Yes sends the friend request and No closes
		// the menu. Message 1014 supplies the localized question.
		AppMessageBox.stButton button0 = new AppMessageBox.stButton(OnEndPopupApproveYes, AppMessageBox.stButton.eType.Yes, false );
		AppMessageBox.stButton button1 = new AppMessageBox.stButton( OnEndPopupApproveNo, AppMessageBox.stButton.eType.No, false );
		string str = AppLocalize.GetInstance().GetMsg( 1014/*申請を承認しますか*/ );
		AppMessageBox.ShowConfirm( string.Empty, str, button0, button1, boxState );
	}

	//=========================================================================
	/*!		アイコンのアセットBUNDLEリクエスト.
    */
	//=========================================================================
	private bool RequestIconAssets()
    {
		// With no unit there is no icon to fetch, so the method returns false before showing the
		// loading screen, and m_rno0 is left unchanged.
		if( m_user_info.unitInfo.unitData == null ) return false;
        AppMenuAssetBundleRequest.Instance().BeginRequest( REQUEST_NAME, OnEndAssets, OnIconLoadEnd  );
        GlobalMenu.AppGlobalMenu.Instance().ShowLoading( GlobalMenu.eFilterType.Alpha, AppGlobalMenuLoadingComponent.eAnimID.Loading );
        // A helper flag chooses between the icon-only request and the full unit request. Either
        // way the returned handle is stored so OnIconLoadEnd can match the delivery.
        if (AppModuleConstHelper.IsChangeDownLoadCIconUrl())
        {
            m_user_info.assetInfo.handle = AppMenuAssetBundleRequest.Instance().RequestUnitIcon(REQUEST_NAME, m_user_info.unitInfo.unitData.GetMasterData());
        }
        else
        {
            m_user_info.assetInfo.handle = AppMenuAssetBundleRequest.Instance().RequestUnit(REQUEST_NAME, m_user_info.unitInfo.unitData.GetMasterData());
        }
        
		//AssetBundleの搬入待ち.
		SetRno( (int)eStatusID.WaitAssetsLoad, 0, 0 );

		// Requests are queued between BeginRequest and EndRequest. OnIconLoadEnd receives each
		// loaded asset, and OnEndAssets is the completion callback that builds the panel.
		AppMenuAssetBundleRequest.Instance().EndRequest( REQUEST_NAME );

		return true;
    }
    
	//=========================================================================
	/*!		友達申請承認リクエスト.
    */
	//=========================================================================
	public void RequestPublishFriendFormRequest(long userId)
	{
		aeDebug.Log("友達検索リクエスト.\n" );
        // Buttons exist only when InitFirst found a friendHttpApi, so this call is reached with it
        // set. The success or error callback later moves the status out of
        // WaitPublishFriendFormReq.
        m_setting_info.friendHttpApi.PublishFriendFormReqFlow().Request(
            userId,
            OnReqPublishFriendFormReqSuccess,
            OnReqPublishFriendFormReqError
            );

		SetRno( (int)eStatusID.WaitPublishFriendFormReq, 0, 0 );
	}

	// デフォルトのアクティブをoffへ.
	public void SetDefault()
	{
		SetActive( false );
	}

	//=========================================================================
	/*!		戻るキー入力.
	*/
	//=========================================================================
	public override void OnBackMenu()
	{
		eStatusID statusID;
		// Only Action responds to the back key; while assets load, while the confirmation box is
		// open, or while a request is pending, it is ignored.
		statusID = (eStatusID)m_rno0;

		switch( statusID )
		{
			case eStatusID.Action:
			{
				// メニュー終了.
				TransBackEndMenu();
				break;
			}
		}
	}

	//=========================================================================
	/*!		イベント操作.
	*/
	//=========================================================================
	public override void OnEvent( object data = null )
	{
		// 情報がなければ終了.
		if( data == null ) { return; }
		// キャスト.
		AppRequestInfoFactory.stRequestDetail detail = (AppRequestInfoFactory.stRequestDetail)data;
		// req_id is read as this class's eEventID, and any other value matches neither case. data
		// must box an stRequestDetail or the cast above throws.
		switch( (eEventID)detail.req_id )
		{
			// フレンドキャラクター詳細復帰通知.
			case eEventID.ReversCharacterDetail:
			{
				// もしログが「TransCharacterDetail」でなければ終了.
				if( m_rno0 != (int)eStatusID.TransCharacterDetail ) { break; }

				if( m_panel_obj != null )
				{
					m_panel_obj.SetActive( true );
				}
				SetActive( true );

				// This is reached only when the long-press path left the status at
				// TransCharacterDetail, so a return event arriving in any other state cannot
				// reopen the panel.
				SetRno( (int)eStatusID.Action, 0, 0 );

				break;
			}

			// Tab変更による強制隠し.
			case eEventID.TabChangeHide:
			{
				// Acts only while the panel is interactive. Unlike TransBackEndMenu, it sets
				// MenuEnd without calling onSelBackEnd.
				if( m_rno0 != (int)eStatusID.Action ) { break; }

				if( m_panel_obj != null )
				{
					m_panel_obj.SetActive( false );
				}
				SetActive( false );
				SetRno( (int)eStatusID.MenuEnd, 0, 0 );

				break;
			}
		}
	}

	//=========================================================================
    /*
        フレンド申請メニューのボタン選択.
    */
	//=========================================================================
	void OnSelectButton( GameObject button )
	{
		// Taps on objects that are not inside an AppMenuFriendListItem are ignored.
		if( button.GetComponentInParent<AppMenuFriendListItem>() == null ) { return; }
		
		OpenApproveWindow();

        // 承認確認のログ.
		SetRno( (int)eStatusID.FriendApproveConfirm, 0, 0 );
	}

	//=========================================================================
    /*
        フレンド申請メニューのボタン長押しによるキャラ詳細画面への遷移.
    */
	//=========================================================================
	void OnLongPressButton( GameObject button )
	{
		if( button.GetComponentInParent<AppMenuFriendListItem>() == null ) { return; }

		if( m_panel_obj != null )
		{
			m_panel_obj.SetActive( false );
		}

		SetActive( false );

		// TransCharacterDetail is the status that the later ReversCharacterDetail event checks
		// before showing the panel again.
		SetRno( (int)eStatusID.TransCharacterDetail, 0, 0 );
         
        // コールバック呼び出し.
        AppRequestInfoFactory.stRequestDetail detail = new AppRequestInfoFactory.stRequestDetail();
        // The event ID comes from the search menu's enum, because the receiver is that menu.
        detail.req_id = (int)AppMenuFriendSearchMenuComponent.eEventID.TransCharacterDetail;
        // The shown player and unit info is passed to the receiver as the event data.
        detail.data = m_user_info.unitInfo;
        if( AppUIHelper.IsActiveDelegate( m_setting_info.callback.onEvent ) == true )
        {
            m_setting_info.callback.onEvent( detail );
        }
    } 

	//! 友達追加確認YESボタンコールバック関数.
	void OnEndPopupApproveYes()
	{
		// 承認リクエストを呼ぶ.
		RequestPublishFriendFormRequest( m_user_info.unitInfo.playerData.GetUserId() );
	}
	//! 友達追加確認NOボタンコールバック関数.
	void OnEndPopupApproveNo()
	{
		// Declining ends the menu the same way a successful request does.
		TransBackEndMenu();
	}

	//=========================================================================
	/*! 
        承認リクエストのコールバック.
    */
	//=========================================================================
	void OnReqPublishFriendFormReqSuccess( object obj = null )
	{
		// メニュー終了へ.
		TransBackEndMenu();
	}

	//! 申請リクエストのエラーコールバック.
    void OnReqPublishFriendFormReqError(object obj = null)
	{
		// When ExeErrorAfter returns true, the method returns and the status stays
		// WaitPublishFriendFormReq; otherwise the error type is read and the menu closes.
		if(m_setting_info.friendHttpApi.PublishFriendFormReqFlow().ExeErrorAfter())
        {
            return;
        }
        else
        {
            AppMenuReqHttpSeqFlowBase.eErrTypeID err = m_setting_info.friendHttpApi.PublishFriendFormReqFlow().GetErrorType();

            TransBackEndMenu();
        }
	}

	//! アイコンダウンロードloadコールバック関数.
	void OnIconLoadEnd(GameObject data, long handle,aeAssetBundleManager.eDownLoadState state, string error="" )
	{
		// Failed downloads, and deliveries whose handle differs from the one stored in
		// RequestIconAssets, are dropped, leaving assetInfo.data as it was.
		if(state != aeAssetBundleManager.eDownLoadState.Success){ return; }
		if (m_user_info.assetInfo.handle!=handle) {return;}
		m_user_info.assetInfo.data = data;
	}
    //! アイコンダウンロードALLload終了コールバック関数.
	void OnEndAssets()
	{
		InitializeAssetComp();

		// The panel is built before the request batch is deleted, and the loading filter shown in
		// RequestIconAssets is hidden last.
		AppMenuAssetBundleRequest.Instance().DeleteRequest(REQUEST_NAME );

        GlobalMenu.AppGlobalMenu.Instance().HideFrontFilterAll();
    }
}
