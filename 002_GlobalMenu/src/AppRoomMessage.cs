/*
 * A room that hosts the notices menu. When its fade-in starts, it takes the menu prefab from the
 * shared cache, sets up the global menu, picks the first tab from the newest pending request and
 * starts the menu component with callbacks for standby, back and next. Fade-in ends once the
 * component reports that it is initialized. Fade-out ends once Release has handed the object back
 * to the cache. The back and next callbacks switch to MyPage or the quest room and release at
 * once.
 */
using UnityEngine;

/**
 * お知らせルーム.
 */
public class AppRoomMessage : AppRoomBaseExtend
{
    /** リクエスト名 */
    public const string REQUEST_NAME = "AppRoomMessage";

    /** リクエストID設定 */
    public enum eRequestID
    {
        SetFirstTab = 0,
    }

    //-------------------------------------------------------------

    private enum eStatusID
    {
        Invalid = 0,
        WaitStanby,
        WaitInitialize,
        Action,
        EndMenu
    }

    //-------------------------------------------------------------
    private bool                    m_initialized;
    private GameObject              m_object;
    private AppMenuMessageComponent m_component;

    //-------------------------------------------------------------
    /**
     * デフォルトコンストラクタ.
     */
    public AppRoomMessage()
    {
        m_initialized   = false;
        
        //- アイテム一覧BGM
        aeSoundManager.GetBGM().ChangePlay(
            aeSoundFileName.eList.BGMListScene,
            0.33f
        );
    }

    /**
     * 破棄.
     */
    public override void Dispose()
    {
        // The menu is released before base disposal, so the cached object is returned while the
        // room still holds it.
        this.Release();
        base.Dispose();
    }

    /**
     * 更新.
     */
    public override void Execution()
    {
        base.Execution();
        if( m_initialized == false ){
            return;
        }
    }

    /**
     * 破棄.
     */
    private void Release()
    {
        // Release is reached from Dispose, fade-out and both exit callbacks; because each
        // reference is checked and then nulled, a second call skips the component and cache steps.
        if( m_component != null ){
            m_component.Release();
        }

        if( m_object != null ){
            AppShareCacheObject.Instance().DeleteObject( m_object );
            m_object = null;
        }

        m_component     = null;
        m_initialized   = false;
    }

    /**
     * 初回初期化.
     */
    private void InitFirst()
    {
        // パネル初期化
        m_object = AppShareCacheObject.Instance().GetMenuObject(
            "Prefabs/Menu/Message/Message"
        );
        // An early return leaves m_component null, so OnFadeInExec never sets m_initialized and
        // IsFadeInEnd keeps returning false.
        if( m_object == null ){
            return;
        }
        m_object.SetActive( true );
        m_component = aeGameObject.GetComponent<AppMenuMessageComponent>( m_object );
        if( m_component == null ){
            return;
        }

        // グローバルメニュー初期化
        this.InitGlobalMenu();

        // 初回タブ情報
        AppMenuMessageListComponent.eTabMode first_tab = AppMenuMessageListComponent.eTabMode.Info;
        // Only the newest pending request counts; with two queued requests for tabs A and then B,
        // the menu opens on B.
        System.Collections.Generic.List<AppRequestInfoFactory.stRequestInfo> request_list
            = AppRequestInfo.Instance().Peek( AppRoomMessage.REQUEST_NAME, 0 );
        if( request_list != null && 0 < request_list.Count ) {
            AppRequestInfoFactory.stRequestInfo request = request_list[request_list.Count-1];
            // The request data must be a boxed eTabMode value, or the unboxing throws.
            first_tab = (AppMenuMessageListComponent.eTabMode)request.detail.data;
        }
        // Every request under this name is then deleted, so an old tab choice cannot affect a
        // later visit.
        AppRequestInfo.Instance().Delete( AppRoomMessage.REQUEST_NAME );

        // 初期化
        AppMenuMessageComponent.stSettingInfo info;
        info				        = new AppMenuMessageComponent.stSettingInfo();
        info.standby_prg	        = OnStandbyFunction;
        info.back_end_prg			= OnSelBackEndFunction;
        info.end_prg		        = OnSelEndFunction;
        info.selected_tab_index     = first_tab;
        // The component's InitFirst runs its own Initialize straight away, so it can already be
        // initialized by the time this call returns.
        m_component.InitFirst( info );
    }

    /**
     * 初期化.
     */
    private void Initialize()
    {
        if( m_initialized == true ){
            return;
        }
    }

    /**
     * グローバルユーバー初期化.
     */
    private void InitGlobalMenu()
    {
        GlobalMenu.AppGlobalMenu.Instance().Show();
        // The filter is first set on every sub button and then set on the Information button
        // alone; OnFadeOutStart resets the Information setting.
        GlobalMenu.AppGlobalMenu.Instance().SetSubBtnFilterAll( false, true );
        GlobalMenu.AppGlobalMenu.Instance().SetSubBtnFilter( GlobalMenu.eButtonTypeID.Information, true, true );
        GlobalMenu.AppGlobalMenu.Instance().SetRootActive( true );
        // チュートリアルのpresent中は戻る操作を無効にしておく
        if ((AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.afterIg") == false)
        && (AppMenuTutorialStateHelper.IsPresentTutorialPhaseEnd() == false)) {
            GlobalMenu.AppGlobalMenu.Instance().HideBackFilter(GlobalMenu.eBackFilterFlgID.Normal);	//Chain button Filter invalidate.
            GlobalMenu.AppGlobalMenu.Instance().HideBackButton();									//Chain button invalidate.
        }
    }

    //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++

    /**
     * Standby.
     */
    private void OnStandbyFunction( object obj = null )
    {
        // The component's InitFirst fires this callback, and it acts only while this room's own
        // state number is WaitStanby.
        if( m_rno0 != (int)eStatusID.WaitStanby ) {
            return;
        }
        if( m_initialized == false ) {
            this.Initialize();
        }
    }

    /**
     * 戻る.
     */
    private void OnSelBackEndFunction( object obj = null )
    {
        // MyPageへ移行
        GlobalMenu.AppGlobalMenu.Instance().ChangeRoom( AppRoomManager.CONNECTOR_ID_TO_MY_PAGE );
        // The room change is requested before Release, and Release returns the menu object that
        // IsFadeOutEnd watches.
        this.Release();
    }

    /**
     * 次へ遷移.
     */
    private void OnSelEndFunction( object obj = null )
    {
        // クエストメニューへ移行
        GlobalMenu.AppGlobalMenu.Instance().ChangeRoom( AppRoomManager.CONNECTOR_ID_TO_QUEST );
        this.Release();
    }

    //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++

    /**
     * フェードイン開始.
     */
    public override void OnFadeInStart(aeRoomConnector con,bool reverse)
    {
        // InitFirst can run again while m_initialized is false, because that flag is set only
        // during OnFadeInExec.
        if( m_initialized == false ){
            this.InitFirst();
        }
    }

    /**
     * フェードイン中.
     */
    public override void OnFadeInExec(aeRoomConnector con,bool reverse)
    {
        if( m_component == null ){
            return;
        }
        // This is polled every fade-in frame, and the component's ready state controls when
        // IsFadeInEnd turns true.
        m_initialized = m_component.IsInitialized();
    }

    /**
     * フェードインが終わったか.
     */
    public override bool IsFadeInEnd()
    {
        return ( m_initialized );
    }

    //---------------------------------------------------

    /**
     * フェードアウト開始.
     */
    public override void OnFadeOutStart(aeRoomConnector con,bool reverse)
    {
        // Releasing at the start of fade-out nulls m_object, which is what IsFadeOutEnd checks.
        this.Release();
        GlobalMenu.AppGlobalMenu.Instance().SetSubBtnFilter( GlobalMenu.eButtonTypeID.Information, false, true );
        base.OnFadeOutStart(con, reverse);
    }

    /**
     * フェードアウト中.
     */
    public override void OnFadeOutExec(aeRoomConnector con,bool reverse)
    {
        base.OnFadeOutExec(con, reverse);
    }

    /**
     * フェードアウトが終わったか.
     */
    public override bool IsFadeOutEnd()
    {
        // If InitFirst never obtained an object, this is true straight away.
        return ( m_object == null );
    }
}
