/*
 * Profile screen with two buttons that open the player-name or rank-name screen. InitFirst
 * registers the buttons in the EtcProfile group, and Initialize only shows the help text and phone
 * info. A press queues a ChangeMenu request addressed to "AppMenuEtcComponent" through
 * AppRequestInfo instead of switching screens itself. AppMenuChangeProfileRootComponent uses the
 * same group priority and deletes any existing group before creating its own, so whichever
 * instance registers last receives the presses.
 */
using UnityEngine;

/*==========================================================================
 *
 * @brief  AppMenuChangeProfileComponent
 *
 * @date   2015/07/16
 *
 ==========================================================================*/
public class AppMenuChangeProfileComponent : AppMonoBehaviourBaseMenuBaseExtend
{
    /*==========================================================================
     * define
     */
    //! リクエスト名.
	public const string REQUEST_NAME = "AppMenuChangeProfileComponent";

    //! ボタン番号.
    public enum eButtonID {
        /// <summary>
        /// Ids passed to RegistButton; OnSelButton matches the pressed object, not these ids.
        /// </summary>
        PlayerName,
        RankName,
    };
    /*==========================================================================
     * field
     */
    //! プレイヤー名ボタンオブジェクト.
    [SerializeField] GameObject PLAYER_NAME_BTN_OBJ;
    
    //! ランク名ボタンオブジェクト.
    [SerializeField] GameObject RANK_NAME_BTN_OBJ;

    /*==========================================================================
     * private method
     */

    /**
     * @brief 初期化呼出し.
     */
    public override void InitFirst(object data = null)
    {
        // Registration happens once here rather than in Initialize, so showing the screen again
        // keeps the group made at first init.
        InitializeButtonEvent();
    }

    /**
     * @brief 初期化.
     */
    public override void Initialize(object data = null, cCallbackInfo callback = null)
    {
        //ヘルプ.
        GlobalMenu.AppGlobalMenu.Instance().ShowHelp( AppLocalize.GetInstance().GetMsg(2002) );


        //情報.
        GlobalMenu.AppGlobalMenu.Instance().ShowPhoneInfo();
    }

    /// <summary>
    /// 破棄時処理.
    /// </summary>
    public override void OnDestroy()
    {
        // Removes the EtcProfile group by priority, which also drops a group created by
        // AppMenuChangeProfileRootComponent.
        DeleteButtonEvent();
    }

    /// <summary>
    /// アップデート処理
    /// </summary>
    /// // <returns>void</returns>
    private void Update()
    {
        if ( this.gameObject.activeSelf ) {
            AppMenuCheckDateLine.Check();
        }
    }

    /// <summary>
    /// 戻るボタンが押されたら.
    /// </summary>
    /// <returns>void</returns>
    public override void OnBackMenu()
    {
        // Back returns to the Etc list.
        AppMenuEtcComponent.RequestChangeMenu(AppMenuEtcComponent.eMenuID.List);
    }

    /// <summary>
    /// ボタンイベントの初期化.
    /// </summary>
    /// <returns>void</returns>
    public void InitializeButtonEvent()
    {
        int groupType = (int)AppBtnEventGpPri.ePri.EtcProfile;

        if( AppButtonEventManager.Instance().IsRegistGroupPri(groupType) )
        {
            AppButtonEventManager.Instance().DeleteGroup(groupType);
        }

        // ボタンの初期化.
        AppButtonEventManager.Instance().CreateGroup(
            groupType, // ボタングループのタイプ.
            this.OnSelButton,
            null,
			0.6f
        );

        // ボタン登録.
        if ( PLAYER_NAME_BTN_OBJ != null ){
            AppButtonEventManager.Instance().RegistButton( groupType, (int)eButtonID.PlayerName, PLAYER_NAME_BTN_OBJ );
        }
        if ( RANK_NAME_BTN_OBJ != null ){
            AppButtonEventManager.Instance().RegistButton( groupType, (int)eButtonID.RankName, RANK_NAME_BTN_OBJ );
        }
    }

    /// <summary>
    /// ボタンイベント 削除
    /// </summary>
    /// <returns>void</returns>
    public void DeleteButtonEvent()
    {
        AppButtonEventManager.Instance().DeleteGroup((int)AppBtnEventGpPri.ePri.EtcProfile);
    }

    /// <summary>
    /// ボタンが押された時に呼ばれます.
    /// </summary>
    /// <param name="obj">ボタンオブジェクト.</param>
    private void OnSelButton(UnityEngine.GameObject obj)
    {
        if (PLAYER_NAME_BTN_OBJ.Equals(obj))
        {
            // Queued with this class's REQUEST_NAME as sender; the switch itself is left to
            // whatever reads requests addressed to "AppMenuEtcComponent".
            AppRequestInfo.Instance().Add(
                REQUEST_NAME,
                "AppMenuEtcComponent", 
                (int)AppMenuEtcComponent.eRequestID.ChangeMenu,
                new AppMenuEtcComponent.stMenuInfo{ menuID = AppMenuEtcComponent.eMenuID.PlayerName }
            );
        }
        else if (RANK_NAME_BTN_OBJ.Equals(obj))
        {
            // Same request, with RankName as the target menu.
            AppRequestInfo.Instance().Add(
                REQUEST_NAME,
                "AppMenuEtcComponent",
                (int)AppMenuEtcComponent.eRequestID.ChangeMenu,
                new AppMenuEtcComponent.stMenuInfo { menuID = AppMenuEtcComponent.eMenuID.RankName }
            );
        }
    }
};
