/*
 * Drives the notices menu, coordinating a list panel and a detail panel through a state number
 * held in m_rno0 and through requests read from a named request queue. The owner calls InitFirst
 * with an stSettingInfo that carries callbacks and the starting tab. InitFirst registers a back
 * handler on the global menu, sets up button groups, hides the detail, runs the standby callback,
 * moves to Standby and at once calls Initialize, which fills the list with three detail callbacks
 * and enters ActionBase. Picking a message refreshes its entries from the user message list and
 * reloads the list before the detail opens. Release undoes the registrations and returns to
 * Invalid, so InitFirst can run again.
 */
using UnityEngine;

/**
 * お知らせメニュー.
 */
public class AppMenuMessageComponent : AppMonoBehaviourBaseMenuExtend {
    /** リクエスト名 */
    public const string REQUEST_NAME = "AppMenuMesssageComponent";

    /** リクエストID設定 */
    public enum eRequestID {
        InitFirst = 0,      //! 初回初期化.
        Initialize,         //! 初期化.
        List,               //! リスト.
        Detail,             //! 詳細.
        BackMenu,           //! メニューから戻る.
        UpdateTab,          //! タブの表示を最新に.
    }

    //-------------------------------------------------------------

    private enum eStatusID {
        Invalid = 0,
        Standby,
        WaitInitialize,
        ActionBase,
        WaitTutorial,
        MenuEnd,
    }

    //-------------------------------------------------------------
    /** 設定情報 */
    public struct stSettingInfo {
        public OnStandby            standby_prg;            //! スタンバイ時用コールバック.
        public OnSelectBackEnd      back_end_prg;           //! 終了遷移時用(戻る)コールバック.
        public OnSelectEnd          end_prg;	            //! 終了遷移時用(次へ)コールバック.
        public AppMenuMessageListComponent.eTabMode selected_tab_index;   //! 表示するタブ.

        /**
         * コピー.
         */
        public void Set( AppMenuMessageComponent.stSettingInfo info ) {
            this.standby_prg		= info.standby_prg;
            this.back_end_prg		= info.back_end_prg;
            this.end_prg		    = info.end_prg;
            this.selected_tab_index = info.selected_tab_index;
        }

        /**
         * クリア.
         */
        public void Clear() {
            this.standby_prg		= null;
            this.back_end_prg		= null;
            this.end_prg		    = null;
            this.selected_tab_index = AppMenuMessageListComponent.eTabMode.Info; 
        }
    }

    /// <summary>
    /// LIST and DETAIL are assigned as serialized fields in the inspector.
    /// </summary>
    [SerializeField]
    private AppMenuMessageListComponent		LIST;				//! 一覧メニュー.
    [SerializeField]
    private AppMenuMessageDetailComponent	DETAIL;				//! 詳細表示.

    private AppMenuMessageComponent.stSettingInfo	m_setting_info;  //! 設定情報.

    //-------------------------------------------------------------
    /**
     * Updateはフレームの毎に1回呼び出されます.
     */
    private void Update() {
        // Request
        this.UpdateRequest();

        // Requests are drained before the state is read, so a request that changes m_rno0 takes
        // effect in the same frame.
        switch( (AppMenuMessageComponent.eStatusID)m_rno0 ) {
            case eStatusID.Invalid:
                break;
            case eStatusID.Standby:
                break;
            case eStatusID.WaitInitialize:
                break;
            case eStatusID.ActionBase:
                // In ActionBase, the date-line check runs every frame while the detail panel is
                // not active in the hierarchy, meaning while the list is showing.
                if( DETAIL != null && DETAIL.gameObject.activeInHierarchy == false ) {
                    AppMenuCheckDateLine.Check( false );
                }
                break;
            case eStatusID.MenuEnd:
                break;
        }
    }

    /**
     * 削除.
     */
    public override void OnDestroy() {
        base.OnDestroy();
    }

    /**
     * 開放.
     */
    public void Release() {
        // Clearing the flag and returning to Invalid opens both guards at the top of InitFirst
        // again.
        m_isInitialized = false;
        base.SetRno((int)eStatusID.Invalid,0,0);
        base.SetMenuStatusID(AppMonoBehaviourBaseMenuBaseExtend.eMenuStatusID.Invalid);

        LIST.Release();
        DETAIL.Release();

        m_setting_info.Clear();

        // The back key is turned back on here, because Initialize may have turned it off during
        // the tutorial.
        AppApplicationManager.SetActiveBackKey( true );
        // This removes the handler that InitFirst registered, so a released menu does not react to
        // the global back button.
        GlobalMenu.AppGlobalMenu.ReleaseBackButtonEvent( OnSelGlobalMenuBack );
        // Any requests still queued for this menu are discarded, so they do not carry over into
        // the next InitFirst.
        AppRequestInfo.Instance().Delete( AppMenuMessageComponent.REQUEST_NAME );
    }

    /**
     * Requestの更新.
     */
    private void UpdateRequest() {
        // The same info value is refilled through ref on each pass, and the loop runs until Get
        // returns false, so all pending requests are handled in one frame.
        AppRequestInfoFactory.stRequestInfo info = new AppRequestInfoFactory.stRequestInfo();
        while( AppRequestInfo.Instance().Get( AppMenuMessageComponent.REQUEST_NAME, ref info ) ){
            eRequestID req_id = (eRequestID)info.detail.req_id;
            switch( req_id ){
                // InitFirst and Initialize check the state themselves, so requests that arrive at
                // the wrong time are dropped without effect.
                case eRequestID.InitFirst:
                    this.InitFirst( info.detail.data );
                    break;
                case eRequestID.Initialize:
                    this.Initialize( info.detail.data );
                    break;
                // BackMenu requests are removed from the queue with no action; ids with no case,
                // List and Detail among them, are removed the same way.
                case eRequestID.BackMenu:
                    break;
                case eRequestID.UpdateTab:
                    this.UpdateTab();
                    break;
            }
        }
    }

    //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
    /**
     * 初回初期化.
     */
    public override void InitFirst( object data = null ) {
        // Together these guards allow one InitFirst per cycle of Release and InitFirst.
        if( m_isInitialized )
            return;
        if( m_rno0 != (int)eStatusID.Invalid )
            return;

        // Existing button groups are deleted before InitFirstRootMenu creates them again, so a
        // repeated cycle does not leave two sets of groups.
        this.LIST.DeleteButtonEventGroup();
        this.DETAIL.DeleteButtonEventGroup();

        GlobalMenu.AppGlobalMenu.Instance().RegistBackButtonEvent( OnSelGlobalMenuBack );

        // The unboxing needs data to be a boxed stSettingInfo; null or any other object throws
        // here.
        m_setting_info.Set( (AppMenuMessageComponent.stSettingInfo)data );

        // BG表示
        AppBGComponent.SetInActiveBg( AppBGComponent.eBgId.Infomation );
        AppBGComponent.ChangeActiveBg();

        // This briefly sets WaitInitialize and calls the standby callback; the SetRno that follows
        // then replaces that state with Standby.
        InitFirstRootMenu( data );

        // Standby has to be set before the call below, because Initialize returns at once in any
        // other state.
        this.SetRno( (int)eStatusID.Standby, 0, 0 );
        this.SetMenuStatusID( eMenuStatusID.Standby );

        this.Initialize( data );
    }

    /**
     * 初回初期化の終わり.
     */
    private void OnCheckEnd( object data = null ) {
        // Nop.
    }

    /**
     * ルートメニュー初回初期化.
     */
    private bool InitFirstRootMenu( object data ) {
        // ボタンイベント初期化
        this.LIST.InitializeButtonEventGroup();
        this.DETAIL.InitializeButtonEventGroup();

        this.DETAIL.SetActiveObject(false);

        this.SetRno( (int)eStatusID.WaitInitialize, 0, 0 );

        // スタンバイ開始
        this.OnStandbyMenu();
        return true;
    }

    //---------------------------------------------------
    /**
     * 初期化.
     */
    public override void Initialize( object data = null, cCallbackInfo callback = null ) {
        // After a successful run the state is ActionBase, so a repeat call or an Initialize
        // request returns here until Release resets the state.
        if( m_rno0 != (int)eStatusID.Standby ) {
            return;
        }

        // BG表示
        AppBGComponent.SetInActiveBg( AppBGComponent.eBgId.Infomation );
        AppBGComponent.ChangeActiveBg();
        AppBGComponent.ChangeActiveBg();
        // UpdateTab checks this flag, so tab refresh requests are ignored until this point.
        m_isInitialized = true;

        AppMenuMessageListComponent.stSettingInfo info;
        info = new AppMenuMessageListComponent.stSettingInfo();
        info.info_detail     = OnInfoDetail;
        info.message_detail    = OnMessageDetail;
        info.lump_message_detail    = OnLumpMessageDetail;
        // The starting tab is unboxed again from the same data and passed to the list as an int.
        LIST.Initialize( info, (int)((AppMenuMessageComponent.stSettingInfo)data).selected_tab_index );

        this.SetRno( (int)eStatusID.ActionBase, 0, 0 );
        this.SetMenuStatusID( eMenuStatusID.Active );

		// Insert tutorial Navi.
		if( (AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.afterIg") == false) ) {
			if( AppMenuTutorialStateHelper.IsPresentTutorialPhaseEnd() == false ) {
                GlobalMenu.AppGlobalMenu.Instance().HideBackFilter(GlobalMenu.eBackFilterFlgID.Normal);	//Chain button Filter invalidate.
                GlobalMenu.AppGlobalMenu.Instance().HideBackButton();									//Chain button invalidate.
                AppApplicationManager.SetActiveBackKey(false);
                aeList<string> messages = new aeList<string>(32);
				messages.Add( AppLocalize.GetInstance().GetMsg(3021) );	// 上の欄をタップしてみよう！

				AppModuleNavi.stNaviInfo naviInfo = new AppModuleNavi.stNaviInfo( AppModuleNavi.eNaviIconType.CharacterA, AppModuleNavi.eNaviMessageType.Right, messages.ToArray(), new Vector3(-330,370,0) );
				AppModuleNavi.stArrowInfo arrowInfo = new AppModuleNavi.stArrowInfo(true, AppModuleNavi.eArrowIconType.Default, new Vector3(250,530,0), new Vector3(0f, 0f, 90f));
				AppModuleNavi.ShowStayNavi(naviInfo,new AppModuleNavi.stFilterInfo(false),arrowInfo);
			}
		} else {
		    AppApplicationManager.SetActiveBackKey( true );
        }

        // This sets ActionBase again, the same state already set above.
        this.OnInitializeEnd();
    }

    public void OnInitializeEnd( object obj = null )
    {
        this.SetRno( (int)eStatusID.ActionBase, 0, 0 );
    }

    /**
     * ルートメニューオブジェ有効化.
     */
    private void OnStandbyMenu( object obj = null )
    {
        // The callback is optional; without one the standby step does nothing.
        if( m_setting_info.standby_prg != null ){
            m_setting_info.standby_prg( null );
        }
    }

    /**
     * メニューが戻る.
     */
    private void OnSelBackEnd( object obj = null )
    {
        aeGameObject.SetActive( GetRootObject(), false );
    }

    /**
     * グローバルメニューの戻る.
     */
    private void OnSelGlobalMenuBack(){

    // Back is honored only in Standby or ActionBase, and only while the detail is not playing its
    // direction; in any other case it is ignored.
    switch( (eStatusID)m_rno0 )
    {
      case eStatusID.Standby:
    case eStatusID.ActionBase:
        // 戻る
        if( DETAIL.GetIsPlayingDirection() == false ){
            if( m_setting_info.back_end_prg != null ){
            m_setting_info.back_end_prg( null );
            }
        }
            break;
    }
    }

    /**
     * メニュー終了.
     */
    private void OnMenuEnd( object obj = null )
    {
        if( m_setting_info.end_prg != null ){
            m_setting_info.end_prg( null );
        }
    }

    /**
    * コールバック.詳細表示
    */
    private void OnInfoDetail( int index, AppNewsMasterData data )
    {
        AppMenuMessageDetailComponent.stSettingInfo param = new AppMenuMessageDetailComponent.stSettingInfo();
        param.index                     = new int[1]{index};    //　選択indexは、どんなメッセージ、お知らせからでもindex指定でReLoad可能
        param.news_data                 = data;
        // Notices get no reload callback, unlike the two message paths, so closing a notice detail
        // does not reload the list.
        param.reload_prg                = null;
        param.close_prg                 = OffDetail;
        DETAIL.SetActiveObject(true);
        DETAIL.SetNewsData( param );
    }

    /**
    * コールバック.詳細表示
    */
    private void OnMessageDetail( int index, AppMenuMessageListComponent.stPresentInfo data )
    {
        AppMenuMessageDetailComponent.stSettingInfo param = new AppMenuMessageDetailComponent.stSettingInfo();
        param.index                     = new int[1]{index};    //　選択indexは、どんなメッセージ、お知らせからでもindex指定でReLoad可能
        param.news_data                 = null;
        param.message_data              = data;
        param.reload_prg                = ReLoadList;
        param.close_prg                 = OffDetail;
        // The list is refreshed first, and that refresh also hides the detail; the detail is then
        // shown with the message.
        ReLoadList( param.index, new AppMenuMessageListComponent.stPresentInfo[1]{ data }, false );
        DETAIL.SetActiveObject(true);
        DETAIL.SetMesssageData( param );
    }

    /**
    * コールバック.まとめて詳細表示
    */
    private void OnLumpMessageDetail( int[] index, AppMenuMessageListComponent.stPresentInfo[] data )
    {
        AppMenuMessageDetailComponent.stSettingInfo param = new AppMenuMessageDetailComponent.stSettingInfo();
        param.index                     = index;
        param.lump_message_data          = data;
        param.reload_prg                = ReLoadList;
        param.close_prg                 = OffDetail;
        ReLoadList( param.index, param.lump_message_data, false );
        // This path does not activate DETAIL itself; ReLoadList hides it, and the lump read
        // request receives the whole set of indexes and entries.
        DETAIL.RequestLumpReadMessage( param );
    }

    /**
     * 詳細非表示化
     */
    private void OffDetail()
    {
        DETAIL.SetActiveObject(false);
    }
    /**
     * Listを再取得
     */
    private void ReLoadList( int[] table_view_index, AppMenuMessageListComponent.stPresentInfo[] data, bool initialize_list )
    {
        // The detail is hidden first so the reloaded list is what shows.
        DETAIL.SetActiveObject(false);

        // 詳細メッセージ閲覧済み更新通知(メッセージ)
        for ( int user_num = 0; user_num < AppApplicationManager.GetMsgUserListInstance().Count; user_num++ ) {
            for ( int target = 0; target < data.Length; target++ ) {
                if (AppApplicationManager.GetMsgUserListInstance()[user_num].GetId() == data[target].message.GetId()) {
                    data[target].message = AppApplicationManager.GetMsgUserListInstance()[user_num];
                    break;
                }
            }
        }

        LIST.ReLoadMessage( table_view_index, data, initialize_list );

        // チュートリアルでpresentのときは、一覧に戻ったら即座に終了させる.
        if( (AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.afterIg") == false)
        &&  (AppMenuTutorialStateHelper.IsPresentTutorialPhaseEnd()) ) {
            LIST.TutorialEnd();
            GlobalMenu.AppGlobalMenu.Instance().SetMainBtnFilterAll(false);		//Chain button Filter invalidate.
            // MyPageへ強制移行.
            GlobalMenu.AppGlobalMenu.Instance().ChangeRoom( AppRoomManager.CONNECTOR_ID_TO_MY_PAGE );
        }
    }

    /**
     * Listのタブの表示を最新に.
     */
    private void UpdateTab()
    {
        // Tab refreshes are ignored before Initialize and after Release, and also when no list is
        // assigned.
        if( !m_isInitialized){
            return;
        }
        if( LIST == null ){
            return;
        }
        LIST.UpdateTab( false );
    }
}
