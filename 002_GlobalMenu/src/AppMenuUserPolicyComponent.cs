/*
 * Container for the user-policy area: it loads sub-menus from PREFABS_PATH under PANEL_OBJ on
 * first use and keeps at most one of them active. Other screens switch it by queueing ChangeMenu
 * requests to REQUEST_NAME through RequestChangeMenu. Update drains that queue each frame and
 * dispatches each request to InitFirst, Initialize, ChangeMenu or OnBackMenu. Back presses go to
 * the active sub-menu. m_cur_menu_id and m_next_menu_id index both PREFABS_PATH and m_menu_list,
 * and Invalid means no menu.
 */
using UnityEngine;

/*==========================================================================
 *
 * @brief  AppMenuUserPolicyComponent
 *
 * @date   2015/07/14
 *
 ==========================================================================*/
public class AppMenuUserPolicyComponent : AppMonoBehaviourBaseMenuBaseExtend
{
    /*==========================================================================
     * define
     */
    //! リクエスト名.
	public const string REQUEST_NAME = "AppMenuUserPolicyComponent";

    //! メニュー番号.
    public enum eMenuID
    {
    	/// <summary>
    	/// Values double as indexes into PREFABS_PATH and m_menu_list, so their order must match
    	/// the paths: Top 0 up to Credit 3. Max (4) sizes the list and Invalid (5) marks no menu;
    	/// both fail the &lt; Max checks.
    	/// </summary>
    	Top = 0,
    	UserPolicy,
        Copyright,
        Credit,
        Max,

        Invalid = Max + 1,
    }

     //! リクエスト番号.
    public enum eRequestID
    {
    	/// <summary>
    	/// Request kinds read by UpdateRequest; any other id is ignored because the switch has no
    	/// default.
    	/// </summary>
    	InitFirst = 0,
    	Initialize,
    	ChangeMenu,
    	BackMenu,
    };
    
    //! 状態番号.
    private enum eStatusID
    {
        /// <summary>
        /// Recorded with SetRno: InitFirst sets Standby and Initialize sets ActionBase.
        /// </summary>
        Invalid = 0,
        Standby,
        WaitInitialize,
        ActionBase,
        MenuEnd,
    };

    //! メニュー情報.
    public struct sMenuInfo
    {
        public eMenuID	menuID;
    	public object	data;
        
        /// <summary>
        /// Copies both fields; ChangeMenu stores each requested menu and its data this way.
        /// </summary>
        public void Set(sMenuInfo info)
        {
            this.menuID = info.menuID;
            this.data   = info.data;
        }
    };

    /*==========================================================================
     * field
     */
    //! パネルオブジェクト.
    [SerializeField] GameObject PANEL_OBJ;

    //! メニュー情報.
    private sMenuInfo m_menu_info = new sMenuInfo();

    /// <summary>
    /// One path per eMenuID below Max, in the same order.
    /// </summary>
    private readonly string[] PREFABS_PATH =
    {
        "Prefabs/Menu/Etc/UserPolicy/UserPolicyMenuTop",
        "Prefabs/Menu/Etc/UserPolicy/UserPolicyMenu",
        "Prefabs/Menu/Etc/UserPolicy/CopyrightMenu",
        "Prefabs/Menu/Etc/UserPolicy/CreditMenu",
    };

    /// <summary>
    /// Both start at Invalid, so the first ChangeMenu has nothing to deactivate.
    /// </summary>
    private int m_cur_menu_id = (int)eMenuID.Invalid;
    private int m_next_menu_id = (int)eMenuID.Invalid;

    /// <summary>
    /// Filled lazily by ChangeMenu: an entry stays null until its menu is first shown and is kept
    /// for reuse afterwards.
    /// </summary>
    AppMonoBehaviourBaseMenuBaseExtend[] m_menu_list = new AppMonoBehaviourBaseMenuBaseExtend[(int)eMenuID.Max];

    /*==========================================================================
     * private method
     */

    /**
     * @brief 初期化呼出し.
     */
    public override void InitFirst(object data = null)
    {
        // Only records Standby; no sub-menu is created until Initialize.
        this.SetRno((int)eStatusID.Standby);
        SetMenuStatusID(eMenuStatusID.Standby);
    }

    /**
     * @brief 初期化.
     */
    public override void Initialize(object data = null, cCallbackInfo callback = null)
    {
        // Without data, ChangeMenu keeps m_menu_info as it is, so Top receives the data from the
        // last ChangeMenu request (null at first). If Top is already current, nothing is reshown.
        this.m_next_menu_id = (int)eMenuID.Top;
        ChangeMenu();

        //ヘルプ.
        GlobalMenu.AppGlobalMenu.Instance().ShowHelp( AppLocalize.GetInstance().GetMsg(2007) );

        //情報.
        GlobalMenu.AppGlobalMenu.Instance().ShowPhoneInfo();

        //指定Noへ遷移.
        this.SetRno((int)eStatusID.ActionBase);

        //メニューステータスを変更.
        SetMenuStatusID( eMenuStatusID.Active );
    }

    /// <summary>
    /// 破棄時処理.
    /// </summary>
    public override void OnDestroy()
    {
        DeleteButtonEvent();
    }

    /**
     * @brief アップデート.
     */
    void Update()
    {
        //リクエストの検査.
        UpdateRequest();

        switch (this.m_rno0)
        {
        case (int)eStatusID.Standby:
            break;
        case (int)eStatusID.WaitInitialize:
            break;
        case (int)eStatusID.ActionBase:
            break;
        case (int)eStatusID.MenuEnd:
            break;
        }
    }

    /// <summary>
    /// 戻るボタンが押されたら.
    /// </summary>
    /// <returns>void</returns>
    public override void OnBackMenu()
    {
        // With no current menu (Invalid) back does nothing; otherwise the active sub-menu decides
        // where back goes.
        if( this.m_cur_menu_id < (int)eMenuID.Max ){
            if( this.m_menu_list[ this.m_cur_menu_id ] == null ) return;
            this.m_menu_list[this.m_cur_menu_id].OnBackMenu();
        }
    }

    /// <summary>
    /// ボタンイベント 削除
    /// </summary>
    /// <returns>void</returns>
    public void DeleteButtonEvent()
    {
        AppButtonEventManager.Instance().DeleteGroup((int)AppBtnEventGpPri.ePri.EtcUserPolicy);
    }

    /**
     * @brief 毎フレームのアップデート（リクエスト）.
     *
     * @return void.
     */
    private void UpdateRequest()
    {
        // One info value is reused by ref for each message in the loop.
        AppRequestInfoFactory.stRequestInfo info = new AppRequestInfoFactory.stRequestInfo();

        // リクエストメッセージ.
        while (AppRequestInfo.Instance().Get(REQUEST_NAME, ref info)){
            // Every pending request for REQUEST_NAME is handled within this frame's loop.
            eRequestID req_id = (eRequestID)info.detail.req_id;
            switch (req_id)
            {
            case eRequestID.InitFirst: this.InitFirst( info.detail.data ); break;
            case eRequestID.Initialize: this.Initialize( info.detail.data ); break;
            // Requests from RequestChangeMenu reach here with a boxed sMenuInfo as data.
            case eRequestID.ChangeMenu: this.ChangeMenu( info.detail.data ); break;
            case eRequestID.BackMenu: this.OnBackMenu(); break;
            }
        }
    }


    /// <summary>
    /// メニュー変更
    /// </summary>
    private void ChangeMenu(object data = null)
    {
        if( data != null ){
            // Data must be a boxed sMenuInfo; the stored copy keeps its data for later Initialize
            // calls.
            this.m_menu_info.Set( (sMenuInfo)data );
            this.m_next_menu_id = (int)this.m_menu_info.menuID;
        }
        
        // Requesting the menu already shown does nothing, so its Initialize does not run again.
        if( this.m_cur_menu_id != this.m_next_menu_id ){
            //現在のメニューを非アクティブに.
            if( this.m_cur_menu_id < (int)eMenuID.Max ){
                // The old menu is only hidden, not destroyed, and is reused when it is chosen
                // again.
                this.m_menu_list[this.m_cur_menu_id].SetActive(false);
            }

            //変更後のメニューをアクティブに.
            if( this.m_next_menu_id < (int)eMenuID.Max ){
                if( this.m_menu_list[ this.m_next_menu_id ] == null ){
                    // On the first visit the prefab is loaded and InitFirst runs once; later
                    // visits skip both steps.
                    this.m_menu_list[ this.m_next_menu_id ] = this.CreatePrefab( PREFABS_PATH[ this.m_next_menu_id ] );
                    this.m_menu_list[ this.m_next_menu_id ].InitFirst();
                }
                this.m_menu_list[this.m_next_menu_id].SetActive(true);
                // Initialize runs on every switch to this menu: Top, then UserPolicy, then Top
                // calls Top's Initialize twice but its InitFirst once.
                this.m_menu_list[this.m_next_menu_id].Initialize( this.m_menu_info.data );
            }

            // Set even when the next id is Invalid, which leaves no menu active.
            this.m_cur_menu_id = this.m_next_menu_id;
        }
    }

    /// <summary>
    /// PrefabからインスタンスをアタッチしResourceを取得します.
    /// </summary>
    /// <param name="path">Resources/Path/Resource</param>
    AppMonoBehaviourBaseMenuBaseExtend CreatePrefab(string path)
    {
        GameObject instance = aeResource.Load<GameObject>((int)Environment.eResourceTag.UIMenu, path, true);

        AppMonoBehaviourBaseMenuBaseExtend com  = aeGameObject.GetComponent<AppMonoBehaviourBaseMenuBaseExtend>(instance);
        // Position and scale are read before AddChild and written back after it, so the instance
        // ends up with the prefab's own values under PANEL_OBJ.
        Vector3 localPos = com.GetLocalPosition();
        Vector3 localScale = com.GetLocalScale();

        aeGameObject.AddChild(PANEL_OBJ, instance);

        com.SetLocalPosition( localPos );
        com.SetLocalScale( localScale );

        return com;
    }

    // =========================================================================================================

    /// <summary>
    /// メニュー変更リクエストを追加.
    /// </summary>
    /// <param name="menuID">eMenuId.</param>
    /// <param name="request_name">リクエスト元の名前（返すときに使用）.</param>
    public static void RequestChangeMenu(eMenuID menuID, string request_name = REQUEST_NAME, object data = null)
    {
        sMenuInfo info = new sMenuInfo();
        info.menuID = menuID;
        info.data   = data;
        // request_name is the sender and REQUEST_NAME the receiver. The change takes effect when
        // this class's UpdateRequest next reads the queue, so a Top button press is applied in a
        // later Update.
        AppRequestInfo.Instance().Add(request_name, REQUEST_NAME, (int)eRequestID.ChangeMenu, info);
    }
};
