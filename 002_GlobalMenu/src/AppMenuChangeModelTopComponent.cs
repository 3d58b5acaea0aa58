/*
 * Top page of the change-model flow. It shows its help text, registers three buttons in one
 * button-event group, and turns each press, and the back action, into a menu change request on
 * AppMenuEtcComponent. While its object is active it also runs the date-line check every frame.
 */
using System;
using UnityEngine;
using GlobalMenu;

public class AppMenuChangeModelTopComponent : AppMonoBehaviourBaseMenuBaseExtend
{
    public const string REQUEST_NAME = "AppMenuChangeModelTopComponent";

    /// <summary>
    /// Each value is both the BUTTON_LIST index and the ID the button is registered with.
    /// </summary>
    public enum eButtonID
    {
        AboutMode = 0,
        Password,
        DataTakeover
    }

    [SerializeField]
    private GameObject[] BUTTON_LIST;

    public override void Initialize(object data = null, AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo callback = null)
    {
        AppGlobalMenu.Instance().ShowHelp(AppLocalize.GetInstance().GetMsg(2008));
        AppGlobalMenu.Instance().ShowPhoneInfo();

        this.InitializeButtonEvent();
   }

    public override void OnDestroy()
    {
        this.DeleteButtonEvent();
    }

    private void Update()
    {
        // Only this object's own active flag is tested, so the check stops while the page is
        // hidden.
        if( base.gameObject.activeSelf == true )
        {
            AppMenuCheckDateLine.Check(false);
        }
    }

    public override void OnBackMenu()
    {
        // Back leaves this flow by asking AppMenuEtcComponent for its List menu.
        AppMenuEtcComponent.RequestChangeMenu(AppMenuEtcComponent.eMenuID.List, false, "AppMenuEtcComponent", null);
    }

    public void InitializeButtonEvent()
    {
        int kGroupID = (int)AppBtnEventGpPri.ePri.EtcChangeModel;
        // Deleting any existing group first lets Initialize run again without registering buttons
        // twice. The data takeover screen uses the same group ID, so the screen that initialized
        // last owns the group. Null list entries are skipped and stay unregistered.
        if (AppButtonEventManager.Instance().IsRegistGroupPri(kGroupID) == true)
        {
            AppButtonEventManager.Instance().DeleteGroup(kGroupID);
        }

        // ボタンイベント新規生成
        AppButtonEventManager.Instance().CreateGroup(kGroupID, OnSelButton, null, 0.6f);

        // ボタンイベント登録
        if (BUTTON_LIST[(int)eButtonID.AboutMode] != null)
        {
            AppButtonEventManager.Instance().RegistButton(kGroupID, (int)eButtonID.AboutMode, BUTTON_LIST[(int)eButtonID.AboutMode]);
        }
        if (BUTTON_LIST[(int)eButtonID.Password] != null)
        {
            AppButtonEventManager.Instance().RegistButton(kGroupID, (int)eButtonID.Password, BUTTON_LIST[(int)eButtonID.Password]);
        }
        if (BUTTON_LIST[(int)eButtonID.DataTakeover] != null)
        {
            AppButtonEventManager.Instance().RegistButton(kGroupID, (int)eButtonID.DataTakeover, BUTTON_LIST[(int)eButtonID.DataTakeover]);
        }
    }

    /// <summary>
    /// ボタンイベント削除
    /// </summary>
    public void DeleteButtonEvent()
    {
        // ボタンイベント削除
        AppButtonEventManager.Instance().DeleteGroup((int)AppBtnEventGpPri.ePri.EtcChangeModel);
    }

    private void OnSelButton(GameObject obj)
    {
        // The pressed object is compared with each slot in turn: About mode opens
        // ChangeModelDetail, Password opens ChangeModel and Data takeover opens TransitUser.
        if (BUTTON_LIST[(int)eButtonID.AboutMode].Equals(obj) == true)
        {
            AppMenuEtcComponent.RequestChangeMenu(AppMenuEtcComponent.eMenuID.ChangeModelDetail, false, "AppMenuEtcComponent", null);
        }
        else if (BUTTON_LIST[(int)eButtonID.Password].Equals(obj) == true)
        {
            AppMenuEtcComponent.RequestChangeMenu(AppMenuEtcComponent.eMenuID.ChangeModel, false, "AppMenuEtcComponent", null);
        }
        else if (BUTTON_LIST[(int)eButtonID.DataTakeover].Equals(obj) == true)
        {
            AppMenuEtcComponent.RequestChangeMenu(AppMenuEtcComponent.eMenuID.TransitUser, false, "AppMenuEtcComponent", null);
        }
    }
}
