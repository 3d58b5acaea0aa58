/*
 * Shows the policy text in a scrollable label. On Initialize it hides the help and looks up policy
 * master data valid at the presumed server time. It puts the first entry's text into MESSAGE
 * through AppModuleTextAdjustHelper and frees the fetched data. Finally it sizes the label's
 * collider and resets the scroll view. Back queues a change to the user-policy top screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/*==========================================================================
 *
 * @brief  AppMenuUserPolicyMenuComponent
 *
 * @date   2015/07/14
 *
 ==========================================================================*/
public class AppMenuUserPolicyMenuComponent : AppMonoBehaviourBaseMenuBaseExtend
{
    /*==========================================================================
     * define
     */
    public const string REQUEST_NAME = "AppMenuUserPolicyMenuComponent";

    public enum eButton
    {
        Back,
    }

    //! 状態番号.
    private enum eStatusID
    {
        Invalid = 0,
        Standby,
        ActionBase,
        WaitRequest,
        MenuEnd,
    };

    /*==========================================================================
    * field
    */
    //! メッセージオブジェクト.
    [SerializeField] GameObject MESSAGE_AREA;

    //! メッセージ.
    [SerializeField] aeNGUILabelExtend MESSAGE;

    //! テキストエリア.
    private Vector2 m_text_size;

    /// <summary>
    /// アウェイク
    /// </summary>
    /// <returns>void</returns>
    void Awake()
    {
        // Cached once so that each Initialize can restore the original width before new text is
        // laid out.
        this.m_text_size = this.MESSAGE.localSize;
    }

    /**
     * @brief 初期化.
     */
    public override void Initialize(object data = null, cCallbackInfo callback = null )
    {
        GlobalMenu.AppGlobalMenu.Instance().HideHelp();

        if (callback != null)
        {
            m_callbackInfo = callback;
        }

        InitializeItemList();
    }

    /// <summary>
    /// 戻るボタンが押されたら.
    /// </summary>
    /// <returns>void</returns>
    public override void OnBackMenu()
    {
        // Queued with the default sender name and handled in AppMenuUserPolicyComponent's next
        // request pass.
        AppMenuUserPolicyComponent.RequestChangeMenu(AppMenuUserPolicyComponent.eMenuID.Top);
    }

    /// <summary>
    /// リストアイテムを生成
    /// </summary>
    private void InitializeItemList()
    {
        // 現在時刻.
        DateTime dt = AppNetDataContainer.GetInstance().GetPresumedServerTime();

        // 現在時刻と有効期限をもとに取得.
        List<AppPolicyMasterData> data = AppDataUtil.QueryPolicyMasterDataList( -1, dt.ToString("yyyy-MM-dd HH:mm:ss") );

        // No data, or an empty list, clears the text; the collider and scroll steps below still
        // run.
        if (data == null || data.Count <= 0)
        {
            MESSAGE.text = string.Empty;
        } 
        else
        {
			// 取得した値をセット.
			// 送られてきたデータが空の場合は空で設定される.
			MESSAGE.width = (int)this.m_text_size.x;
			// Only the first entry's text is used; the others are disposed unread.
			MESSAGE.text = this.MESSAGE.GetComponent<AppModuleTextAdjustHelper>().TextAdjust( this.MESSAGE, data[0].GetPolicyText() );

            // 不要になったリスト解放.
            for (int i = 0; i < data.Count; i++) {
                // Every fetched entry is disposed and the list is emptied once the text has been
                // taken.
                AppDataUtil.DisposeData( data[i] );
                data[i] = null;
            }
            data.Clear();
        }

        // テキスト全てがボタン判定になるようコンポーネントを調整.
        BoxCollider coll = this.MESSAGE.gameObject.GetComponent<BoxCollider>();
        // A center at half the width with the full width as size spans x from 0 to the width:
        // width 600 gives center 300 and size 600.
        coll.center = new Vector3( MESSAGE.localSize.x / 2, 0, 0 );
        coll.size   = new Vector3( MESSAGE.localSize.x, MESSAGE.localSize.y, 1 );

        // コンテンツサイズをもとにスクロールエリアを調整.
        this.InitializePanelArea();
    }

    /// <summary>
    /// パネルエリアの設定.
    /// </summary>
    private void InitializePanelArea()
    {
        // リストを更新し表示をトップに移動.
        MESSAGE_AREA.GetComponent<UIScrollView>().ResetPosition();
    }
};
