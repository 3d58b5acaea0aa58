using System;
using UnityEngine;

/*==========================================================================
 *
 * @brief  AppMenuUserPolicyTopComponent
 *
 * @date   2015/07/14
 *
 ==========================================================================*/
public class AppMenuUserPolicyTopComponent : AppMonoBehaviourBaseMenuBaseExtend
{
    /*==========================================================================
     * define
     */
    public const string REQUEST_NAME = "AppMenuUserPolicyTopComponent";

    public enum eButtonID 
    {
        UserPolicy,
        Copyright,
    };
    /*==========================================================================
     * field
     */
    //! ボタンオブジェクト.
    [SerializeField] GameObject[] BUTTON_LIST;

    /*==========================================================================
     * private method
     */

    /**
     * @brief 初期化.
     */
    public override void Initialize(object data = null, cCallbackInfo callback = null)
    {
        //ヘルプ.
        GlobalMenu.AppGlobalMenu.Instance().ShowHelp( AppLocalize.GetInstance().GetMsg(2007) );

        //情報.
        GlobalMenu.AppGlobalMenu.Instance().ShowPhoneInfo();

        //ボタンイベントの初期化.
        InitializeButtonEvent();
    }

    /// <summary>
    /// 破棄時処理.
    /// </summary>
    public override void OnDestroy()
    {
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
        // Back leaves the policy area entirely instead of returning to another policy page.
        AppMenuEtcComponent.RequestChangeMenu( AppMenuEtcComponent.eMenuID.List );
    }

    /// <summary>
    /// ボタンイベントの初期化.
    /// </summary>
    public void InitializeButtonEvent()
    {
        int groupType = (int)AppBtnEventGpPri.ePri.EtcUserPolicy;

        // Deleting first leaves a single EtcUserPolicy group, with this instance's OnSelButton as
        // its callback.
        if( AppButtonEventManager.Instance().IsRegistGroupPri(groupType) )
        {
            AppButtonEventManager.Instance().DeleteGroup(groupType);
        }

        // ボタンの初期化.
        AppButtonEventManager.Instance().CreateGroup(
            groupType, 
            this.OnSelButton,
            null,
			0.6f
        );

        // ボタン登録.
        if ( BUTTON_LIST[ (int)eButtonID.UserPolicy ] != null ){
			AppButtonEventManager.Instance().RegistButton( groupType, (int)eButtonID.UserPolicy, BUTTON_LIST[(int)eButtonID.UserPolicy] );
        }
        if ( BUTTON_LIST[ (int)eButtonID.Copyright ] != null ){
            AppButtonEventManager.Instance().RegistButton(groupType, (int)eButtonID.Copyright, BUTTON_LIST[(int)eButtonID.Copyright]);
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

    /// <summary>
    /// ボタンが押された時に呼ばれます.
    /// </summary>
    /// <param name="obj">ボタンオブジェクト.</param>
    private void OnSelButton(UnityEngine.GameObject obj)
    {
        if (BUTTON_LIST[(int)eButtonID.UserPolicy].Equals(obj))
        {
            // The UserPolicy button opens eMenuID.UserPolicy (index 1), not index 0 of this enum.
            AppMenuUserPolicyComponent.RequestChangeMenu( AppMenuUserPolicyComponent.eMenuID.UserPolicy, REQUEST_NAME );
        }
        else if (BUTTON_LIST[(int)eButtonID.Copyright].Equals(obj))
        {
            AppMenuUserPolicyComponent.RequestChangeMenu( AppMenuUserPolicyComponent.eMenuID.Copyright, REQUEST_NAME );
        }
    }
};
