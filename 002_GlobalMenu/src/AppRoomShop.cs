/*
 * Shows the shop menu as a room whose setup and teardown follow the room fade callbacks. On
 * fade-in start, InitFirst loads the shop prefab, fills m_settingInfo with callbacks and posts
 * InitFirst to AppMenuModuleShop. The module's standby callback then triggers Initialize, which
 * sets up the global menu buttons and posts Initialize. IsFadeInEnd turns true once Initialize has
 * run, and the initialized callback moves the room to Action. On fade-out start, Release returns
 * the prefab to the shared cache and IsFadeOutEnd waits for that.
 */
using UnityEngine;
using System.Collections.Generic;

public class AppRoomShop : AppRoomBaseExtend
{
    public const string REQUEST_NAME = "AppRoomShop";

    //これ以降または以上でオブジェクトの更新を止める.
    enum eStatusID
    {
        /// <summary>
        /// Ints used with SetRno and compared with m_rno0; InitFirst only runs while the state is
        /// Invalid.
        /// </summary>
        Invalid,
        WaitStandby,
        WaitInitialize,
        Action,
        EndMenu,
    }

    public enum eRequestID
    {
        /// <summary>
        /// A queued request with this id opens the shop in sell-only mode.
        /// </summary>
        SellOnly,
    }

    /// <summary>
    /// Set by Initialize and cleared by Release; IsFadeInEnd returns it directly.
    /// </summary>
    private bool m_isInitialized = false;

    private GameObject m_shopObj = null;

    private AppMenuModuleShop m_shopCom = null;

    private AppMenuModuleShop.sSettingInfo m_settingInfo;

    //--------------------------------------------

    public AppRoomShop()
    {
        m_isInitialized = false;
    }

    //--------------------------------------------
    // 破棄.

    public override void Dispose()
    {
        base.Dispose();
    }

    //--------------------------------------------
    // 実行.

    public override void Execution()
    {
        base.Execution();
    }

    //--------------------------------------------
    // 開放.
    private void Release()
    {
        // Clearing the flag lets a later fade-in report not finished until Initialize runs again.
        m_isInitialized = false;
        //ここで閉じられた場合も考えられるので処理.
        m_isInitialized = false;

        if (m_shopCom != null)
        {
            m_shopCom.Release();
            m_shopCom = null;
        }

        if (m_shopObj != null)
        {
            // Handed back to the shared cache that supplied it; the null assignment is what
            // IsFadeOutEnd waits for.
            AppShareCacheObject.Instance().DeleteObject(m_shopObj);
            m_shopObj = null;
        }
    }

    //--------------------------------------------
    // 初回処理.

    private void InitFirst()
    {
        // Runs only from Invalid, so a repeated fade-in start does not load a second prefab.
        if (m_rno0 != (int)eStatusID.Invalid) { return; }

        aeSoundManager.GetBGM().ChangePlay(aeSoundFileName.eList.BGMListScene,0.33f);

        m_shopObj = AppShareCacheObject.Instance().GetMenuObject("Prefabs/Menu/Shop/ShopMenuRoot");

        m_shopCom = m_shopObj.GetComponent<AppMenuModuleShop>();
        m_shopCom.SetDefault();
        m_shopObj.SetActive(true);

        // Removes the top back-history entry when it leads to the shop room.
        if (AppMenuBackProgress.Instance().Peek().connector.GetToRoomId() == AppRoomManager.ROOM_ID_SHOP)
        {
            AppMenuBackProgress.Instance().Pop();
        }



        m_settingInfo.mainCamPos = Vector3.zero;
        m_settingInfo.popupCamPos = new Vector3(-10000.0f, 0.0f, 0.0f);
        m_settingInfo.camDepth = 1;
        m_settingInfo.isBg = true;
        // These delegates are how AppMenuModuleShop reports standby, initialization, back and end
        // to this room.
        m_settingInfo.standbyPrg = new AppMonoBehaviourBaseMenuBaseExtend.OnStandby(OnStandbyFunction);
        m_settingInfo.initializedPrg = new AppMonoBehaviourBaseMenuBaseExtend.OnInitialized(OnInitializedFunction);
        m_settingInfo.backEndPrg = new AppMonoBehaviourBaseMenuBaseExtend.OnSelectBackEnd(OnSelBackEndFunction);
        m_settingInfo.endPrg = new AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd(OnSelEndFunction);

            
        {
            //リクエストの取得.
            List<AppRequestInfoFactory.stRequestInfo> data
                = AppRequestInfo.Instance().Peek(REQUEST_NAME, (uint)eRequestID.SellOnly);

            // No pending SellOnly request means a normal shop; one or more means sell-only, and
            // Delete is then called for REQUEST_NAME.
            if(data.Count == 0)
            {
                m_settingInfo.menuMode = AppMenuModuleShop.eMenuMode.Normal;
            }
            else
            {
                m_settingInfo.menuMode = AppMenuModuleShop.eMenuMode.SellOnly;

                //リクエストを削除.
                AppRequestInfo.Instance().Delete(REQUEST_NAME);
            }

            // The settings travel inside the request, so the mode and callbacks must be filled in
            // before this Add.
            AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuModuleShop", (int)AppMenuModuleShop.eRequestID.InitFirst, m_settingInfo);


            SetRno((int)eStatusID.WaitStandby);
        }

    }

    //--------------------------------------------
    // こっちの初期化処理（ロード後と補正後でコール）.

    private void Initialize()
    {
        if (m_isInitialized) { return; }

        InitGlobalMenu();

        m_isInitialized = true;

        AppRequestInfo.Instance().Add(
                REQUEST_NAME,
                "AppMenuModuleShop",
                (int)AppMenuModuleShop.eRequestID.Initialize,
                m_settingInfo);

        SetRno((int)eStatusID.WaitInitialize);
    }

    //--------------------------------------------
    // メニュー系を初期化.

    private void InitGlobalMenu()
    {
        //ボタン.
        GlobalMenu.AppGlobalMenu.Instance().SetSubBtnFilterAll(false);
        // After clearing every sub-button filter, only the Shop button is covered with
        // half-transparent black; OnFadeOutStart takes it off again.
        GlobalMenu.AppGlobalMenu.Instance().SetSubBtnFilter(GlobalMenu.eButtonTypeID.Shop, true, new Color(0.0f, 0.0f, 0.0f, 0.5f));

        //フレームとボタンを表示.
        GlobalMenu.AppGlobalMenu.Instance().Show();
    }

    //--------------------------------------------
    // 外部呼び出し関数.

    private void OnStandbyFunction(object obj)
    {
        // Standby calls in any other state are ignored, and Initialize also returns early if it
        // has already run.
        if (m_rno0 != (int)eStatusID.WaitStandby) { return; }

        if (!m_isInitialized)
        {
            Initialize();
        }
    }

    private void OnInitializedFunction(object obj)
    {
        //見えるフィルター破棄.
        GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Normal);

        // Action is the running state once the module has finished initializing.
        SetRno((int)eStatusID.Action);
    }

    private void OnSelBackEndFunction(object obj)
    {
    }

    /// <summary>
    /// Ending the shop menu changes to the my-page room.
    /// </summary>
    private void OnSelEndFunction(object obj)
    {
        //仕掛け.
        GlobalMenu.AppGlobalMenu.Instance().ChangeRoom(AppRoomManager.CONNECTOR_ID_TO_MY_PAGE);
    }

    //--------------------------------------------
    // フェード処理.

    //前に表示していたルームが隠れだしたときに呼ばれる（まだ表示されていない）.
    public override void OnFadeInStart(aeRoomConnector con, bool reverse)
    {
        InitFirst();
    }

    //定期更新.
    public override void OnFadeInExec(aeRoomConnector con, bool reverse)
    {
    }

    //終了が確認できたらtrue.
    public override bool IsFadeInEnd()
    {
        return m_isInitialized;
    }

    //次に表示するルームが隠れだしたときに呼ばれる.
    public override void OnFadeOutStart(aeRoomConnector con, bool reverse)
    {
        // Released before the global menu buttons are restored and before the base handler runs.
        Release();

        //仕掛け.
        GlobalMenu.AppGlobalMenu.Instance().SetActivePlInfoVirtualMoneyBtnEvent(true);

        //ショップボタン有効に.
        GlobalMenu.AppGlobalMenu.Instance().SetSubBtnFilter(GlobalMenu.eButtonTypeID.Shop, false, true);

        //一番のり.
        base.OnFadeOutStart(con, reverse);
    }

    //定期更新.
    public override void OnFadeOutExec(aeRoomConnector con, bool reverse)
    {
        base.OnFadeOutExec(con, reverse);
    }

    //終了が確認できたらtrue.
    public override bool IsFadeOutEnd()
    {
        //終了を確認.
        return m_shopObj == null;
    }
}
