/*
 * Profile screen with player-name and rank-name buttons. Like AppMenuChangeProfileComponent, it
 * turns a press into a ChangeMenu request for "AppMenuEtcComponent", but under its own
 * REQUEST_NAME. Unlike that class, it rebuilds the EtcProfile button group on every Initialize and
 * defines no Update or OnDestroy of its own. Back returns to the Etc list.
 */
using UnityEngine;

/*==========================================================================
 *
 * @brief  AppMenuChangeProfileRootComponent
 *
 * @date   2015/07/14
 *
 ==========================================================================*/
public class AppMenuChangeProfileRootComponent : AppMonoBehaviourBaseMenuBaseExtend
{
    /*==========================================================================
     * define
     */
    public const string REQUEST_NAME = "AppMenuChangeProfileRootComponent";

	/// <summary>
	/// Ids given to RegistButton; the press handler compares the pressed object instead.
	/// </summary>
	public enum eButtonID
	{
		PlayerName,
		RankName,
	};

    /*==========================================================================
     * field
     */
    [SerializeField] GameObject PLAYER_NAME_BTN_OBJ;
    [SerializeField] GameObject RANK_NAME_BTN_OBJ;
    
    /*==========================================================================
     * method
     */

    /**
     * @brief 初期化.
     */
    public override void Initialize(object data = null, cCallbackInfo callback = null)
    {
		//ボタンイベントの初期化.
		InitializeButtonEvent();
    }

    /// <summary>
    /// 戻るボタンが押されたら.
    /// </summary>
    /// <returns>void</returns>
    public override void OnBackMenu()
    {
        AppMenuEtcComponent.RequestChangeMenu(AppMenuEtcComponent.eMenuID.List);
    }

    /// <summary>
    /// 登録
    /// </summary>
    public void Execute()
    {
    }

    /**
     * @brief ボタンイベントの初期化.
     */
    private void InitializeButtonEvent()
    {
        // The group is made again here with this class's callback, as AppMenuChangeProfileComponent
        // does for its own, so presses reach OnSelButton below.
        int groupType = (int)AppBtnEventGpPri.ePri.EtcProfile;
        if( AppButtonEventManager.Instance().IsRegistGroupPri(groupType) ){
            AppButtonEventManager.Instance().DeleteGroup(groupType);
        }
        // Both buttons share the single callback OnSelButton registered with the group.
        AppButtonEventManager.Instance().CreateGroup( groupType, this.OnSelButton, null, 0.6f );

        //ボタン登録.
        if( this.PLAYER_NAME_BTN_OBJ != null ){
            // Buttons are registered on every Initialize, into the group made fresh above.
            AppButtonEventManager.Instance().RegistButton( groupType, (int)eButtonID.PlayerName, this.PLAYER_NAME_BTN_OBJ );
        }
        if( this.RANK_NAME_BTN_OBJ != null ){
            AppButtonEventManager.Instance().RegistButton( groupType, (int)eButtonID.RankName, this.RANK_NAME_BTN_OBJ );
        }
    }

    /**
     * @brief ボタンが押された時に呼ばれます.
     * 
     * @param[in] obj ボタンオブジェクト.
     *
     * @return void.
    */
	public void OnSelButton(UnityEngine.GameObject obj)
	{
		// The menu info is filled field by field and queued with this class's REQUEST_NAME as
		// sender and the literal "AppMenuEtcComponent" as target.
		if (this.PLAYER_NAME_BTN_OBJ.Equals(obj)) {
            AppMenuEtcComponent.stMenuInfo info = new AppMenuEtcComponent.stMenuInfo();
            info.menuID = AppMenuEtcComponent.eMenuID.PlayerName;
            AppRequestInfo.Instance().Add( REQUEST_NAME, "AppMenuEtcComponent", (int)AppMenuEtcComponent.eRequestID.ChangeMenu, info);
		} else if (this.RANK_NAME_BTN_OBJ.Equals(obj)) {
            // A RankName press queues the same request with RankName as the target menu.
            AppMenuEtcComponent.stMenuInfo info = new AppMenuEtcComponent.stMenuInfo();
            info.menuID = AppMenuEtcComponent.eMenuID.RankName;
            AppRequestInfo.Instance().Add( REQUEST_NAME, "AppMenuEtcComponent", (int)AppMenuEtcComponent.eRequestID.ChangeMenu, info);
		}
	}
};
