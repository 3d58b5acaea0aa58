/*
 * Runs the sell room. On fade-in it loads the sell menu object from the shared cache, hands its
 * component a set of callbacks through a queued request, and then advances a status number as the
 * component reports back. The chain is OnFadeInStart, then InitFirst (WaitStanby), then the
 * component's call to OnStandbyFunc, which runs Initialize (WaitInitialize), then
 * OnInitializedFunc (Action). m_initialized and m_sell_component double as the fade-in and
 * fade-out completion flags. Release on fade-out clears both and hands the object back to the
 * cache.
 */
using UnityEngine;
using System;
using GlobalMenu;

/// <summary>
/// 売却部屋.
/// </summary>
public class AppRoomSell : AppRoomBaseExtend
{
    //=========================================================================.
    // Public const member.
    public const string REQUEST_NAME = "AppRoomSell";
    //=========================================================================.
    // Private enum.

    /// <summary>
    /// ステータスID.
    /// ※0番はget_room_noの初期値なので、
    /// 有効な値は1以上を指定すること！.
    /// </summary>
    private enum eStatusID
    {
        Invalid = 0,    // リクエストなし.
        WaitStanby,    // 待機開始.
        WaitInitialize,     // 初期化完了待ち.
        Action,     // ルーム内処理モード.
        EndMenu,    // 各種メニューの終了待ち.
    }
    //=========================================================================.
    // Private member.

    /// <summary>
    /// 初期化フラグ.
    /// </summary>
    private bool m_initialized;
    /// <summary>
    /// Menu root taken from AppShareCacheObject in InitFirst and handed back to it in Release.
    /// </summary>
    private GameObject m_sell_obj;
    /// <summary>
    /// Component on m_sell_obj; non-null means the menu is live, and IsFadeOutEnd waits for it to
    /// become null.
    /// </summary>
    private AppMenuSellComponent m_sell_component;
    //=====================================================================================================================
    // Public member method.

    /// <summary>
    /// 消棄.
    /// </summary>
    /// <returns>なし.</returns>
    public override void Dispose()
    {
        base.Dispose();
    }

    /// <summary>
    /// 実行.
    /// </summary>
    /// <returns>なし.</returns>
    public override void Execution()
    {
        base.Execution();
    }

    /// <summary>
    /// 終了.
    /// </summary>
    private void Release()
    {
        // Clearing the flag lets Initialize run again when the room is entered next time.
        this.m_initialized = false;

        if (this.m_sell_component != null)
        {
            this.m_sell_component.Release();
            this.m_sell_component = null;
        }
		if (this.m_sell_obj != null)
		{
			// The object goes back through the cache, pairing with GetMenuObject in InitFirst.
			AppShareCacheObject.Instance().DeleteObject(this.m_sell_obj);
			this.m_sell_obj = null;
		}
    }
    //=========================================================================.
    // Private member method.

    /// <summary>
    /// 初回の初期化.
    /// </summary>
    private void InitFirst()
    {
        // Only runs from the Invalid state, so a repeated fade-in start after setup has begun does
        // nothing.
        if (this.m_rno0 != (int)AppRoomSell.eStatusID.Invalid)
        {
            return;
        }

        aeSoundManager.GetBGM().ChangePlay(aeSoundFileName.eList.BGMListScene, 0.33f);

        this.m_sell_obj = AppShareCacheObject.Instance().GetMenuObject("Prefabs/Menu/Sell/SellMenuRoot");
        // These early returns leave the status at Invalid, so a later OnFadeInStart attempts the
        // setup again.
        if (this.m_sell_obj == null) { return; }
        this.m_sell_component = this.m_sell_obj.GetComponent<AppMenuSellComponent>();
        
        if (this.m_sell_component == null) { return; }

        this.m_sell_component.SetActive(true);
        this.m_sell_component.SetDefault();

        AppMenuBackProgress.stProgInfo pop_info = AppMenuBackProgress.Instance().Peek();
        // When the top back-progress entry leads into the sell menu room it is removed, so the
        // back history does not keep an entry pointing at the room now open.
        if (pop_info.connector.GetToRoomId() == AppRoomManager.ROOM_ID_SELL_MENU)
        {
            AppMenuBackProgress.Instance().Pop();
        }
        AppMenuSellComponent.sSettingInfo info = new AppMenuSellComponent.sSettingInfo();
        info.standbyPrg         = this.OnStandbyFunc;
        info.initializePrg      = this.OnInitializedFunc;
        info.backEndPrg         = this.OnBackEndFunc;
        info.endPrg             = this.OnEndFunc;
        // The component receives these callbacks only through this queued InitFirst request, which
        // is how OnStandbyFunc and the others get called back.
        AppRequestInfo.Instance().Add(AppRoomSell.REQUEST_NAME, "AppMenuSellComponent", (int)AppMenuSellComponent.eRequestID.InitFirst, info);

        // 各コンポーネントの初期化.
        this.InitGlobalMenu();

        this.SetRno((int)AppRoomSell.eStatusID.WaitStanby);
    }

    /// <summary>
    /// 初期化.
    /// </summary>
    private void Initialize()
    {
        // This guard posts the Initialize request once per visit.
        if (this.m_initialized != false)
        {
            return;
        }

        this.m_initialized = true;

        AppRequestInfo.Instance().Add(AppRoomSell.REQUEST_NAME, "AppMenuSellComponent", (int)AppMenuSellComponent.eRequestID.Initialize);
        this.SetRno((int)AppRoomSell.eStatusID.WaitInitialize);
    }

    /// <summary>
    /// 売却用のグローバルメニュー初期化.
    /// </summary>
    private void InitGlobalMenu()
    {
        // ヘルプの設定
        GlobalMenu.AppGlobalMenu.Instance().ShowHelp(AppLocalize.GetInstance().GetMsg(701));

        // フォンのお知らせ
        GlobalMenu.AppGlobalMenu.Instance().ShowPhoneInfo();

        GlobalMenu.AppGlobalMenu.Instance().Show();
        GlobalMenu.AppGlobalMenu.Instance().SetRootActive(true);
    }
    //=========================================================================.
    // Callback.

    private void OnStandbyFunc(System.Object obj)
    {
        // Standby reports are ignored unless InitFirst has finished and set WaitStanby.
        if (this.m_rno0 != (int)AppRoomSell.eStatusID.WaitStanby)
        {
            return;
        }

        if (this.m_initialized == false)
        {
            this.Initialize();
        }
    }

    private void OnInitializedFunc(System.Object obj)
    {
        // Reached after the component handles the Initialize request; the room then stays in its
        // Action state.
        this.SetRno((int)AppRoomSell.eStatusID.Action);
    }

    private void OnBackEndFunc(System.Object obj)
    {
    }

    private void OnEndFunc(System.Object obj)
    {
        // Leaving the sell menu moves to the my page room through its connector id.
        GlobalMenu.AppGlobalMenu.Instance().ChangeRoom(AppRoomManager.CONNECTOR_ID_TO_MY_PAGE);
    }
    //=====================================================================================================================
    // Callback.

    /// <summary>
    /// フェードイン開始時処理.
    /// </summary>
    /// <params>
    /// <param name="con">この部屋につながる部屋の遷移情報(範囲,遷移先とそこから抜ける部屋の遷移情報).※戻ってきた場合もそのときのconになってます.</param>
    /// <param name="reverse">当初の予定と逆に戻ってきた場合.</param>
    /// </params>
    /// <returns>なし.</returns>
    public override void OnFadeInStart(aeRoomConnector con, bool reverse)
    {
        this.InitFirst();
    }

    /// <summary>
    /// フェードイン実行.
    /// </summary>
    /// <param name="con">この部屋につながる部屋の遷移情報(範囲,遷移先とそこから抜ける部屋の遷移情報).※戻ってきた場合もそのときのconになってます.</param>
    /// <param name="reverse">当初の予定と逆に戻ってきた場合.</param>
    /// <returns>なし.</returns>
    public override void OnFadeInExec(aeRoomConnector con, bool reverse)
    {
        base.OnFadeInExec(con, reverse);
    }

    /// <summary>
    /// フェードイン終了しているかを取得.
    /// </summary>
    /// <returns>フェードインが終了したか.</returns>
    public override bool IsFadeInEnd()
    {
        // Fade-in ends as soon as Initialize has posted its request, not when OnInitializedFunc
        // arrives.
        return (this.m_initialized);
    }

    /// <summary>
    /// フェードアウト開始時処理.
    /// </summary>
    /// <params>
    /// <param name="con">この部屋から外に出る際の接続情報、範囲を見て任意の処理が可能.</param>
    /// <param name="reverse">当初の予定と逆に戻ってきた場合.</param>
    /// </params>
    /// <returns>なし.</returns>
    public override void OnFadeOutStart(aeRoomConnector con, bool reverse)
    {
        // Release runs first, so m_sell_component is already null when IsFadeOutEnd is polled.
        this.Release();
        this.SetRno((int)AppRoomSell.eStatusID.EndMenu);

        base.OnFadeOutStart(con, reverse);
    }

    /// <summary>
    /// フェードアウト実行.
    /// </summary>
    /// <param name="con">この部屋から外に出る際の接続情報、範囲を見て任意の処理が可能.</param>
    /// <param name="reverse">当初の予定と逆に戻ってきた場合.</param>
    /// <returns>なし.</returns>
    public override void OnFadeOutExec(aeRoomConnector con, bool reverse)
    {
        base.OnFadeOutExec(con, reverse);
    }

    /// <summary>
    /// フェードアウト終了しているかを取得.
    /// </summary>
    /// <returns>フェードアウトが終了したか.</returns>
    public override bool IsFadeOutEnd()
    {
        return (this.m_sell_component == null);
    }
}
