/*
 * Shows the piece menu screen as a room and drives its fade-in and fade-out. The first fade-in
 * start runs InitFirst, which prepares the background and global menu, shows the cached piece
 * prefab and registers a request that wires the piece component's callbacks back to this room.
 * Fade-in ends only once the component reports itself initialized, because OnFadeInExec copies
 * that flag into m_initialized. Fade-out starts by releasing the component and object, and ends as
 * soon as the component reference is null. Both end callbacks hide the help and phone info and
 * move to the my-page connector.
 */
using UnityEngine;

public class AppRoomPiece : AppRoomBaseExtend {
    public const string REQUEST_NAME = "AppRoomPiece";
    
    // ------------------------
    // public functions
    // ------------------------
    
    public AppRoomPiece() : base() 
    {
        // Starting false makes the first OnFadeInStart call InitFirst.
        m_initialized = false;
        
        aeSoundManager.GetBGM().ChangePlay( aeSoundFileName.eList.BGMListScene, 0.33f );
    }
    
    public override void Dispose() 
    {
        base.Dispose();
    }
    
    public override void Execution() 
    {
        base.Execution();
    }
    
    // ------------------------
    // private functions
    // ------------------------
    
    // 解放.
    private void Release()
    {
        // Clearing the flag means a later fade-in runs InitFirst again.
        m_initialized = false;
        
        // The component is released before its object goes back to the cache, and nulling
        // m_peace_com is what lets IsFadeOutEnd return true.
        if(m_peace_com != null) {
            m_peace_com.Release();
            m_peace_com = null;
        }
        if(m_peace_obj != null) {
            // The object came from GetMenuObject in InitFirst, so it is returned to that same
            // shared cache.
            AppShareCacheObject.Instance().DeleteObject( m_peace_obj );
            m_peace_obj = null;
        }
    }
    
    // 初期化最初.
    private void InitFirst()
    {
        AppBGComponent.SetInActiveBg( AppBGComponent.eBgId.Etc, null );
        AppBGComponent.ChangeActiveBg();
        
        GlobalMenu.AppGlobalMenu.Instance().HideLoading( AppGlobalMenuLoadingComponent.eAnimID.Loading );
        
        // オブジェクトを取得.
        m_peace_obj = AppShareCacheObject.Instance().GetMenuObject( "Prefabs/Menu/Piece/PieceRoot" );
        // On either early return, no request is registered and m_peace_com stays null, so
        // OnFadeInExec never sets m_initialized.
        if(m_peace_obj == null) {
            return;
        }
        m_peace_com = aeGameObject.GetComponent<AppMenuPieceComponent>( m_peace_obj );
        if(m_peace_com == null) {
            return;
        }
        
        // 初期化.
        m_peace_com.SetDefault();
        m_peace_obj.SetActive( true );
        
        // The top back-progress entry is popped only when its destination is this piece room;
        // otherwise the stack is left as it is.
        AppMenuBackProgress.stProgInfo backProg = AppMenuBackProgress.Instance().Peek();
        if ( backProg.connector.GetToRoomId() == AppRoomManager.ROOM_ID_PIECE_MENU ) {
            AppMenuBackProgress.Instance().Pop();
        }
        
        this.InitGlobalMenu();
        
        // リクエスト登録.
        AppMenuPieceComponent.sSettingInfo reqData = new AppMenuPieceComponent.sSettingInfo();
        {
            reqData.stanby_prg      = this.OnStandbyFunc;
            reqData.initialized_prg = this.OnInitializedFunc;
            reqData.back_end_prg    = this.OnBackEndFunc;
            reqData.end_prg         = this.OnEndFunc;
        }
        // The request is filed under REQUEST_NAME for the "AppMenuPieceComponent" receiver with
        // the InitFirst ID, so the component's standby, initialized and end callbacks reach the
        // handlers below.
        AppRequestInfo.Instance().Add( REQUEST_NAME, "AppMenuPieceComponent", (int)AppMenuPieceComponent.eRequestID.InitFirst, reqData );
    }
        
    // 初期化.
    private void Initialize() 
    {
        if(m_initialized == true) {
            return;
        }
    }
    
    // 初期化グローバルメニュー.
    private void InitGlobalMenu()
    {
        GlobalMenu.AppGlobalMenu.Instance().ShowHelp( AppLocalize.GetInstance().GetMsg( 5100 ) );
        GlobalMenu.AppGlobalMenu.Instance().ShowPhoneInfo();
        GlobalMenu.AppGlobalMenu.Instance().Show();
        GlobalMenu.AppGlobalMenu.Instance().SetRootActive( true );
        // Every sub button is filtered first, then the Piece button gets its own filter in
        // half-transparent black.
        GlobalMenu.AppGlobalMenu.Instance().SetSubBtnFilterAll( false, true );
        GlobalMenu.AppGlobalMenu.Instance().SetSubBtnFilter( GlobalMenu.eButtonTypeID.Piece, true, new Color( 0.0f, 0.0f, 0.0f, 0.5f ), true );
    }
    
    // ------------------------
    // member functions
    // ------------------------
    
    // 更新準備時関数.
    private void OnStandbyFunc( object obj = null )
    {
    }
    
    // 初期化が完了した時関数.
    private void OnInitializedFunc( object obj = null )
    {
    }
    
    // 終了を通知するのコールバック (戻れないバージョン).
    private void OnBackEndFunc( object obj = null )
    {
        // Undoes the help and phone info shown in InitGlobalMenu before changing room; OnEndFunc
        // does exactly the same steps.
        GlobalMenu.AppGlobalMenu.Instance().HideHelp();
        GlobalMenu.AppGlobalMenu.Instance().HidePhoneInfo();
        GlobalMenu.AppGlobalMenu.Instance().ChangeRoom( AppRoomManager.CONNECTOR_ID_TO_MY_PAGE );
    }
    
    // 終了を通知するのコールバック (戻れるバージョン).
    private void OnEndFunc( object obj = null )
    {
        GlobalMenu.AppGlobalMenu.Instance().HideHelp();
        GlobalMenu.AppGlobalMenu.Instance().HidePhoneInfo();
        GlobalMenu.AppGlobalMenu.Instance().ChangeRoom( AppRoomManager.CONNECTOR_ID_TO_MY_PAGE );
    }
    
    // ------------------------
    // protected functions
    // ------------------------
    
    public override void OnFadeInStart( aeRoomConnector con, bool reverse ) 
    {
        if(m_initialized == false) {
            // InitFirst runs only while the room is not yet initialized.
            this.InitFirst();
        }
    }
    public override void OnFadeInExec( aeRoomConnector con, bool reverse )
    {
        if(m_peace_com == null) {
            return;
        }
        
        // The flag follows the component's own readiness on each call, so IsFadeInEnd stays false
        // until the component finishes.
        m_initialized = m_peace_com.IsInitialized();
    }
    public override bool IsFadeInEnd() 
    {
        return m_initialized;
    }
    
    public override void OnFadeOutStart( aeRoomConnector con, bool reverse )
    {
        // Release runs before the Piece filter is lifted and before the base fade-out.
        this.Release();
        GlobalMenu.AppGlobalMenu.Instance().SetSubBtnFilter( GlobalMenu.eButtonTypeID.Piece, false, true );
        
        base.OnFadeOutStart( con, reverse );
    }
    public override void OnFadeOutExec( aeRoomConnector con, bool reverse )
    {
        base.OnFadeOutExec( con, reverse );
    }
    public override bool IsFadeOutEnd() 
    {
        // Release in OnFadeOutStart nulls the component, so fade-out can end right after it
        // starts.
        return (m_peace_com == null);
    }
    
    // ------------------------
    // private variables
    // ------------------------
    
    private bool m_initialized;                 ///< 初期化されたか
    
    private GameObject m_peace_obj;             ///< ピースオブジェクト
    private AppMenuPieceComponent m_peace_com;  ///< ピースコンポーネント
}
