/*
 * Manages the tab row of the sell menu and ties its tabs to the shared button event manager under
 * one fixed group priority. Initialize rebuilds that group and registers every tab in TAB_GROUP
 * with its array index as the button id. Release removes the group again. The two share only the
 * priority constant, so Release should follow any Initialize to free that priority.
 */
using UnityEngine;

public class AppMenuSellTabGroup : AppModuleTabGroup
{
    //-------------------------------------------
    // グローバル変数.
    private const int BUTTON_EVENT_GPPRI = (int)AppBtnEventGpPri.ePri.SellMenuTab;
    //=====================================================================================================================
    // Public member method.
    //=====================================================================================================================

	//=====================================================================================================================
    //! コンストラクタ.
    //!
    //! @params
    //! @return
    //! @note
    //=====================================================================================================================
    public AppMenuSellTabGroup()
        : base()
    {

    }

	protected override void Awake() {
        base.Awake();
    }
    
    protected override void Update() {
        base.Update();
    }

    //=====================================================================================================================
    //! ボタンイベント管理グループ初期化.
    //!
    //! @params
    //! @return
    //! @note
    //=====================================================================================================================
    private void InitializeButtonEventGroup()
    {
        AppButtonEventManager manager = AppButtonEventManager.Instance();

        // The group is created before base setup and button registration, because RegistButton
        // below files buttons under this priority; TabButtonEvent is handed to the manager along
        // with the group.
        manager.CreateGroup(BUTTON_EVENT_GPPRI, this.TabButtonEvent, null, 0.6f);
    }

    //=====================================================================================================================
    //! ボタンイベント管理グループ削除.
    //!
    //! @params
    //! @return
    //! @note
    //=====================================================================================================================
    private void DeleteButtonEventGroup()
    {
        AppButtonEventManager manager = AppButtonEventManager.Instance();

        // The registration check lets this run when no group exists, so Initialize and Release can
        // both call it without a prior create.
        if (manager.IsRegistGroupPri(BUTTON_EVENT_GPPRI))
        {
            manager.DeleteGroup(BUTTON_EVENT_GPPRI);
        }
    }

    //=====================================================================================================================
    //! 初期化.
    //!
    //! @params
    //!     info        : 設定情報.
    //! @return
    //! @note
    //=====================================================================================================================
    public override void Initialize(stSettingInfo info)
    {
        // 先にボタンイベント管理を削除しておく.
        this.DeleteButtonEventGroup();

        this.InitializeButtonEventGroup();
        base.Initialize(info);

        for (int i = 0; i < TAB_GROUP.Length; ++i)
        {
            // The button id is the tab's index, so tab 2 registers as id 2 in this group; ids run
            // from 0 to TAB_GROUP.Length - 1.
            AppButtonEventManager.Instance().RegistButton(BUTTON_EVENT_GPPRI, i, TAB_GROUP[i].gameObject);
        }
    }

    /// <summary>
    /// There is no range check here: index must lie in 0..TAB_GROUP.Length - 1, otherwise the array
    /// access throws.
    /// </summary>
    public GameObject GetTabObj(int index) { return this.TAB_GROUP[index].GetGameObject(); }

    public void Release()
    {
        this.DeleteButtonEventGroup();
    }
}
