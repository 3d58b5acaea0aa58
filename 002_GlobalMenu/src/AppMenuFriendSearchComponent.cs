/*
 * Runs a user-search menu made of two child panels, a search form and a result view, with m_rno0
 * recording which of them is shown. InitFirst gives both panels the camera and root object along
 * with this component's own handlers, so their back and end events pass through here to the
 * caller's callbacks. Initialize shows the search panel and queues its Initialize request, handing
 * it OnSearchResultMenuInit. That handler reads the first user of the friend search result,
 * switches to the result panel and queues its request with OnBackSearchMenu as the way back.
 * Requests for this component are read each frame under REQUEST_NAME.
 */
using UnityEngine;

/**
 * @file    cAppMenuFriendSearchComponent.cs
 * @brief   ユーザーさがすメニューコンポネント
 */

//----------------------------------------------------------------------------
/*!
	@brief  ユーザーさがすメニューコンポネントクラス
*/
//----------------------------------------------------------------------------
public class AppMenuFriendSearchComponent : AppMonoBehaviourBaseMenuExtend 
{
	//----------------------------------------------------------------------------
	/*!
		@brief  処理順
	*/
	//----------------------------------------------------------------------------
	public	enum	eRequestID
	{
		/// <summary>
		/// BackMenu is dequeued by UpdateRequest but does nothing.
		/// </summary>
		InitFirst	= 0,	//!< 最初の初期化
		Initialize,			//!< 初期化
		BackMenu,			//!< 戻るメニュー呼出
	};

    //----------------------------------------------------------------------------
    /*!
        @brief  ステータス
    */
    //----------------------------------------------------------------------------
    public enum eStatusID
    {
        /// <summary>
        /// Update does per-frame work only in SearchPanel.
        /// </summary>
        Invalid = 0,                //!< 無効
        Standby,                    //!< 待機
        SearchPanel,                //!< 検索パネル
        SearchResult,               //!< 検索結果
        MenuEnd,                    //!< メニュー終了
    };

	//----------------------------------------------------------------------------
	/*!
		@brief  設定情報
	*/
	//----------------------------------------------------------------------------
	public	struct	sSettingInfo
	{
		/// <summary>
		/// camera and rootObj are forwarded to both panels. backEndPrg and endPrg are called when a
		/// panel reports back or end, or from SelBackButton.
		/// </summary>
		public	Camera								camera;
		public	GameObject							rootObj;
		public	OnStandby							standbyPrg;
		/// <summary>
		/// The panels are given this component's own handlers instead of standbyPrg and
		/// initializePrg.
		/// </summary>
		public	OnInitialized						initializePrg;
		public	OnSelectBackEnd						backEndPrg;
		public	OnSelectEnd							endPrg;
		
		//--------------------------------------------
		/*! 
			@brief  情報設定
			@param  info			設定情報
		*/
		public	void	Set( sSettingInfo info )
		{
			camera			= info.camera;	
			rootObj			= info.rootObj;
			standbyPrg      = info.standbyPrg;
			initializePrg   = info.initializePrg;
			backEndPrg		= info.backEndPrg;
			endPrg			= info.endPrg;
		}
	};

	//----------------------------------------------------------------------------
	/*!
		@brief  コールバック
	*/
	//----------------------------------------------------------------------------
	public delegate void	NextSeqCallback( object obj=null );

	//プライベート変数宣言
    [SerializeField]
    private GameObject				            ROOT_PANEL_OBJ;			    //!< ルートパネルオブジェクト
    [SerializeField]
    private AppMenuFriendSearchPanelComponent   SEARCH_PANEL_COM;           //!< 検索パネル
    [SerializeField]
    private AppMenuFriendSearchResultPanelComponent SEARCH_RESULT_PANEL_COM; //!< 検索結果パネル
	private	sSettingInfo						m_setting_info;		        //!< 設定情報
	/// <summary>
	/// A constant, so every instance of this component reads the same request queue.
	/// </summary>
	public	const	string						REQUEST_NAME = "AppMenuFriendSearchComponent";

    // ---------------------------------------------------
	// MonoBehaviourBase
	// ---------------------------------------------------

	//----------------------------------------------------------------------------
	/*! 
		@brief  開始
	*/
	//----------------------------------------------------------------------------
	private void Start()
	{}

	//----------------------------------------------------------------------------
	/*!
		@brief  毎フレーム処理
	*/
	//----------------------------------------------------------------------------
	private void Update()
	{
		// Requests are handled first, so a status change made by a request applies in the same
		// frame.
		UpdateRequest();

		eStatusID id = (eStatusID)m_rno0;
		switch( id )
		{
        case eStatusID.SearchPanel:
    		// The date-line check runs each frame only while the search form is shown.
    		AppMenuCheckDateLine.Check( false );
            break;
        }
	}

	//----------------------------------------------------------------------------
	/*!
		@brief  破棄に受信
	*/
	//----------------------------------------------------------------------------
	public override void OnDestroy()
	{
		base.OnDestroy();
	}

	//----------------------------------------------------------------------------
	/*!
		@brief  解放
	*/
	//----------------------------------------------------------------------------
	public	void	Release()
	{
		// Both panels are released before the status and menu state return to Invalid.
		if( SEARCH_PANEL_COM != null )
			SEARCH_PANEL_COM.Release();

		if( SEARCH_RESULT_PANEL_COM != null )
			SEARCH_RESULT_PANEL_COM.Release();

		SetRno( (int)eStatusID.Invalid );
		SetMenuStatusID( AppMonoBehaviourBaseMenuBaseExtend.eMenuStatusID.Invalid );
	}

	//----------------------------------------------------------------------------
	/*!
		@brief  最初の初期化
	*/
	//----------------------------------------------------------------------------
	public override void InitFirst( object data=null )
	{
		// Throws if data is null or not a boxed sSettingInfo. A missing panel reference then
		// throws ApplicationException, so the status changes only after both panels were set up.
		m_setting_info.Set( (sSettingInfo)data );

		//フレンド検索パネル
		if(!InitFirstSearchPanelComponent() )
			throw new System.ApplicationException();

		//フレンド検索結果パネル
		if(!InitFirstSearchResultPanelComponent() )
			throw new System.ApplicationException();

		InitGlobalMenu();

		SetRno( (int)eStatusID.Standby );
		SetMenuStatusID( AppMonoBehaviourBaseMenuBaseExtend.eMenuStatusID.Standby );
	}

    /*!
        @brief  検索パネル最初の初期化
    */
    private bool InitFirstSearchPanelComponent() 
    {
		if(SEARCH_PANEL_COM == null)
			return false;
			
        // Only the camera and root object come from the settings. The callbacks are this
        // component's handlers.
        AppMenuFriendSearchPanelComponent.sSettingInfo info
            = new AppMenuFriendSearchPanelComponent.sSettingInfo();
		info.camera			= m_setting_info.camera;
		info.rootObj		= m_setting_info.rootObj;
                                         
		info.standbyPrg		= this.OnStandbyMenu;
		info.initializePrg  = this.OnInitializedMenu;
		info.backEndPrg		= this.OnSelBackEndMenu;
		// End events from the panel reach OnSelEndMenu, which calls the caller's endPrg.
		info.endPrg			= this.OnSelEndMenu;

        SEARCH_PANEL_COM.InitFirst( info );
        return true;
    }

    /*!
        @brief  検索結果パネル最初の初期化
    */
    private bool InitFirstSearchResultPanelComponent() 
    {
		if(SEARCH_RESULT_PANEL_COM == null)
			return false;
			
        AppMenuFriendSearchResultPanelComponent.sSettingInfo info
            = new AppMenuFriendSearchResultPanelComponent.sSettingInfo();
		info.camera			= m_setting_info.camera;
		info.rootObj		= m_setting_info.rootObj;
                                         
		info.standbyPrg		= this.OnStandbyMenu;
		info.initializePrg  = this.OnInitializedMenu;
		info.backEndPrg		= this.OnSelBackEndMenu;
		info.endPrg			= this.OnSelEndMenu;

        // Set up the same way as the search panel, so both panels report back and end through the
        // same handlers.
        SEARCH_RESULT_PANEL_COM.InitFirst( info );
        return true;
    }

	/*!
		@brief  画面上部のグローバルメニュー初期化
	*/
	private void InitGlobalMenu()
	{
		// Shows the global menu and sets its root active.
		GlobalMenu.AppGlobalMenu.Instance().Show();
		GlobalMenu.AppGlobalMenu.Instance().SetRootActive( true );
	}

	/*!
		@brief  初期化
	*/
	public	override	void	Initialize( object data=null, cCallbackInfo callback=null )
	{
        // data and callback are not used. Each call returns the menu to the search form.
        InitializeSearchPanelComponent();

		//グローバルメニュー
		GlobalMenu.AppGlobalMenu.Instance().ShowHelp( AppLocalize.GetInstance().GetMsg(2016) );
		GlobalMenu.AppGlobalMenu.Instance().ShowPhoneInfo();
		// InitializeSearchPanelComponent has already set this status. It is set again after the
		// global menu calls.
		SetRno( (int)eStatusID.SearchPanel );
		SetMenuStatusID( AppMonoBehaviourBaseMenuBaseExtend.eMenuStatusID.Active );
	}

	/*! 
		@brief  フレンド検索パネルの初期化
		@param  obj				受け渡し情報(void)
	*/
	void	InitializeSearchPanelComponent( object obj=null )
	{
		//フレンド検索パネルのアクティブON
		if( SEARCH_PANEL_COM != null )
			SEARCH_PANEL_COM.SetActive( true );

	    //フレンド検索結果パネルのアクティブOFF
		if( SEARCH_RESULT_PANEL_COM != null )
			SEARCH_RESULT_PANEL_COM.SetActive( false );

        AppMenuFriendSearchPanelComponent.sMenuInfo info = new AppMenuFriendSearchPanelComponent.sMenuInfo();
        // This handler is the path by which the search form switches this menu to the result view.
        info.callback = OnSearchResultMenuInit;
		// Queued through AppRequestInfo rather than called directly on SEARCH_PANEL_COM.
		AppRequestInfo.Instance().Add(
			REQUEST_NAME,
			"AppMenuFriendSearchPanelComponent",
			(int)AppMenuFriendSearchPanelComponent.eRequestID.Initialize,
			info );

		SetRno( (int)eStatusID.SearchPanel );
	}

	/*! 
		@brief  フレンド検索結果パネルの初期化
		@param  obj				受け渡し情報(void)
	*/
	void	InitializeSearchResultPanelComponent( object obj=null )
	{
        //ユニットの取得
		AppUserData[] result_unit_list = AppApplicationManager.GetFriendAPIResultUserDataInstance();
		// Only the first user is shown. For example, with 3 results only index 0 is used. An empty
		// or null result leaves the search form visible and the status unchanged.
		if(result_unit_list == null || result_unit_list.Length == 0 || result_unit_list[0] == null)
			return;
		
	    //フレンド検索パネルのアクティブOFF
		if( SEARCH_PANEL_COM != null )
			SEARCH_PANEL_COM.SetActive( false );

	    //フレンド検索結果パネルのアクティブON
		if( SEARCH_RESULT_PANEL_COM != null )
			SEARCH_RESULT_PANEL_COM.SetActive( true );

        AppMenuFriendSearchResultPanelComponent.sMenuInfo info = new AppMenuFriendSearchResultPanelComponent.sMenuInfo();
        // Gives the result panel the handler that brings the menu back to the search form.
        info.callback = OnBackSearchMenu;
        info.unit = result_unit_list[0];
		AppRequestInfo.Instance().Add(
			REQUEST_NAME,
			"AppMenuFriendSearchResultPanelComponent",
			(int)AppMenuFriendSearchResultPanelComponent.eRequestID.Initialize,
			info );

		SetRno( (int)eStatusID.SearchResult );
	}

	//----------------------------------------------------------------------------
	/*!
		@brief  リクエスト更新
	*/
	//----------------------------------------------------------------------------
	private	void	UpdateRequest()
	{
		AppRequestInfoFactory.stRequestInfo	req_info = new AppRequestInfoFactory.stRequestInfo();
		// Drains every pending request for REQUEST_NAME each frame.
		while( AppRequestInfo.Instance().Get( REQUEST_NAME, ref req_info ))
		{
			eRequestID	id = (eRequestID)req_info.detail.req_id;
			switch( id )
			{
			// Handled in any status, so a repeated InitFirst sets the panels up again.
			case eRequestID.InitFirst:	this.InitFirst( req_info.detail.data );	break;
			case eRequestID.Initialize:	this.Initialize( req_info.detail.data );	break;
			case eRequestID.BackMenu:	break;
			}
		}
    }

    /*! 
        @brief  フレンド検索結果メニュー初期化コールバック
        @param  obj				受け渡し情報(void)
    */
    void OnSearchResultMenuInit( object obj=null )
    {
        InitializeSearchResultPanelComponent( obj );
    }

    /*! 
        @brief  フレンド検索結果メニュー戻る
        @param  obj				受け渡し情報(void)
    */
    void OnBackSearchMenu( object obj=null )
    {
		//すでに検索状態であれば、何もしない
        if( m_rno0 == (int)eStatusID.SearchPanel )
            return;
    
        // The guard above skips the panel toggling when the search form is already shown.
        SetRno( (int)eStatusID.SearchPanel );

		//フレンド検索パネルのアクティブON
		if( SEARCH_PANEL_COM != null )
		    SEARCH_PANEL_COM.SetActive( true );

	    //フレンド検索結果パネルのアクティブOFF
		if( SEARCH_RESULT_PANEL_COM != null )
			SEARCH_RESULT_PANEL_COM.SetActive( false );
    }

	/*!
		@brief  戻るメニューコールバック
	*/
	void	OnStandbyMenu( object obj=null )
	{
	}

	/*!
		@brief  起動メニューコールバック
	*/
	void	OnInitializedMenu( object obj=null )
	{
	}

	/*!
		@brief  戻るメニューコールバック
	*/
	void	OnSelBackEndMenu( object obj=null )
	{
		// Called with null here, while SelBackButton passes this component.
		if( m_setting_info.backEndPrg != null )
			m_setting_info.backEndPrg( null );
		
		if( SEARCH_PANEL_COM != null )
		    SEARCH_PANEL_COM.SetActive( false );
	    if( SEARCH_RESULT_PANEL_COM != null )
		    SEARCH_RESULT_PANEL_COM.SetActive( false );

		// Both panels are hidden and the menu waits in Standby for the next Initialize.
		SetRno( (int)eStatusID.Standby );
	}

	/*!
		@brief  終了メニューコールバック
	*/
	void	OnSelEndMenu( object obj=null )
	{
		if( m_setting_info.endPrg != null )
			m_setting_info.endPrg( null );
		
		if( SEARCH_PANEL_COM != null )
		    SEARCH_PANEL_COM.SetActive( false );
	    if( SEARCH_RESULT_PANEL_COM != null )
		    SEARCH_RESULT_PANEL_COM.SetActive( false );

		// Ends the same way as OnSelBackEndMenu, but calls endPrg instead of backEndPrg.
		SetRno( (int)eStatusID.Standby );
	}

	/*! 
		@brief  デフォルトに戻す
	*/
	public void SetDefault()
	{
		// Hides both panels without changing the status.
		if( SEARCH_PANEL_COM != null )
		    SEARCH_PANEL_COM.SetActive( false );
	    if( SEARCH_RESULT_PANEL_COM != null )
		    SEARCH_RESULT_PANEL_COM.SetActive( false );
	}

	/*! 
		@brief  ステートアクションに変更
	*/
	public void SetFriendSearchResultStateAction()
	{
		// Forwards directly to the result panel.
		SEARCH_RESULT_PANEL_COM.SetAction();
	}

	/*! 
		@brief  戻るボタンを選択
	*/
	public bool SelBackButton()
	{
		//選択ボタン
		switch( (eStatusID)m_rno0 )
		{
		// From the result view, back returns to the search form and the method returns false. In
		// any other status it calls backEndPrg and returns true.
		case eStatusID.SearchResult:
			this.SEARCH_PANEL_COM.SetActive( true );
			this.SEARCH_RESULT_PANEL_COM.SetActive( false );
			SetRno( (int)eStatusID.SearchPanel );
			break;
		default:
	    	if( m_setting_info.backEndPrg != null )
				m_setting_info.backEndPrg( this );

			// The menu waits in Standby after handing the back action to the caller.
			SetRno( (int)eStatusID.Standby );
			return true;
		}

		return false;
	}

	//----------------------------------------------------------------------------
	/*!
		@brief  表示
	*/
	//----------------------------------------------------------------------------
	public	void	Show()
	{
		if(ROOT_PANEL_OBJ == null)
			return;
		
		ROOT_PANEL_OBJ.SetActive( true );
	}

	//----------------------------------------------------------------------------
	/*!
		@brief  非表示
	*/
	//----------------------------------------------------------------------------
	public	void	Hide()
	{
		if(ROOT_PANEL_OBJ == null)
			return;

		// Hiding also returns the status to Standby, which stops the per-frame check.
		SetRno( (int)eStatusID.Standby );
		ROOT_PANEL_OBJ.SetActive( false );
	}
};
