/*
 * Displays one row of the support list: SetData fills in the user's name, a friend marker, the
 * main skill, the level and the face icon from a stSupportInfo. RegistButton and DeleteButton add
 * and remove the row's background and icon in a button group. Because rows are reused from a
 * cache, SetData restores the detail label to its original size each time.
 */
using UnityEngine;

public class AppMenuQuestSupportSelectItemComponent : aeMonoBehaviourBase {
    [SerializeField] public aeNGUISpriteExtend BG_SPRITE;
    [SerializeField] public aeNGUILabelExtend USER_NAME_LABEL;
    [SerializeField] public AppMenuUnitFaceIcon CHARACTER_ICON;
    [SerializeField] public GameObject CHARACTER_ICON_OBJ;
    [SerializeField] public aeNGUISpriteExtend FRIEND_POINT_TYPE_SPRITE;
    [SerializeField] public aeNGUILabelExtend LEVEL;
    [SerializeField] public aeNGUILabelExtend SKILL_NAME_LABEL;
    [SerializeField] public aeNGUILabelExtend SKILL_DETAIL_LABEL;
    [SerializeField] public AppButtonStyleComponent BUTTON_STYLE;

    public enum eButtonID : int{
        Icon = 0,
        BG,

        Max
    };

    private AppMenuQuestSupportSelectComponent.stSupportInfo m_info;

    /// <summary>
    /// float.MinValue marks the size as not yet captured. The first SetData records the detail
    /// label's size from the prefab.
    /// </summary>
    private Vector2 m_skill_label_size = new Vector2(float.MinValue, float.MinValue);


    public AppMenuQuestSupportSelectItemComponent(){
    }

    override public void OnDestroy(){
        base.OnDestroy();
    }

    public void SetData(AppMenuQuestSupportSelectComponent.stSupportInfo info){
        if(SKILL_DETAIL_LABEL != null){
            if(m_skill_label_size.x == float.MinValue){
                m_skill_label_size = new Vector2(SKILL_DETAIL_LABEL.width, SKILL_DETAIL_LABEL.height);
            }

            // Resets the label to the captured size before the new text goes in, so a reused row
            // starts from the original dimensions.
            SKILL_DETAIL_LABEL.width = (int)m_skill_label_size.x;
            SKILL_DETAIL_LABEL.height = (int)m_skill_label_size.y;
        }

        m_info = info;

        // The friend-point sprite is shown only for friends.
        aeGameObject.SetActive(FRIEND_POINT_TYPE_SPRITE.gameObject, info.user_data.IsFriend());
        USER_NAME_LABEL.text = info.user_data.GetPlayerName();
        USER_NAME_LABEL.SetDimensions();
        aeGameObject.SetActive(SKILL_NAME_LABEL.gameObject, true);
        aeGameObject.SetActive(SKILL_DETAIL_LABEL.gameObject, true);
        AppSkillUserData mainSkillData = info.unit_data.GetMainSkillUserData();
        // With no main skill, the name label shows the NO_SETTING text and the detail label is
        // hidden.
        if(mainSkillData != null) {
            SKILL_NAME_LABEL.text = info.unit_data.GetMainSkillUserData().GetName();
            SKILL_NAME_LABEL.SetDimensions();
            // The description is passed through the label's AppModuleTextAdjustHelper before it is
            // displayed.
            SKILL_DETAIL_LABEL.text = SKILL_DETAIL_LABEL.GetComponent<AppModuleTextAdjustHelper>().TextAdjust(SKILL_DETAIL_LABEL, AppModuleSkillHelper.GetDescription(info.unit_data.GetMainSkillUserData()));
        }
        else {
            SKILL_NAME_LABEL.text = AppLocalize.GetInstance().GetMsg((int)eLocalizeID.NO_SETTING);
            SKILL_NAME_LABEL.SetDimensions();
            aeGameObject.SetActive(SKILL_DETAIL_LABEL.gameObject, false);
        }

        // The face icon is built from the entry's loaded atlas, so it depends on OnEndAssetsLoad
        // having filled it in.
        AppMenuUnitFaceIcon.sSettingInfo setting = new AppMenuUnitFaceIcon.sSettingInfo();
        setting.unitInfo.playerData = info.user_data;   // 追加ステータス用データ
        setting.unitInfo.unitData = info.unit_data;
        setting.iconObj         = info.atlas;
        CHARACTER_ICON.InitItem(setting);
        LEVEL.text = info.user_data.GetLevel().ToString();
        LEVEL.SetDimensions();
    }
    /// <summary>
    /// The icon takes prio and the background takes prio + 1 (eButtonID.BG). The interface passes
    /// base + index*2, so row 3 with base P uses P+6 and P+7 and rows never collide.
    /// </summary>
    public void RegistButton(int gpPrio, int prio) {
        // 受けタッチ
        AppButtonEventManager.Instance().RegistButton(
            gpPrio,
            prio + (int)eButtonID.BG,
            BG_SPRITE.gameObject
        );
        // アイコンのタッチ
        AppButtonEventManager.Instance().RegistButton(
            gpPrio,
            prio,
            CHARACTER_ICON_OBJ
        );
    }
    /// <summary>
    /// Removes both buttons by object, so no priorities are needed.
    /// </summary>
    public void DeleteButton(int gpPrio) {
        AppButtonEventManager.Instance().DeleteButton(
            gpPrio,
            BG_SPRITE.gameObject
        );
        AppButtonEventManager.Instance().DeleteButton(
                gpPrio,
                CHARACTER_ICON_OBJ
            );
    }

    public AppMenuQuestSupportSelectComponent.stSupportInfo GetSupportInfo(){
        return m_info;
    }

    public AppStateInfo.stUnitInfo GetUnitInfo(){
        return CHARACTER_ICON.GetUnitInfo();
    }

    /// <summary>
    /// Returns false when no button style is attached, and true once the state has been applied.
    /// </summary>
    public bool SetButtonEventActive(bool state){
        if(BUTTON_STYLE == null){ return false; }
        BUTTON_STYLE.SetEnableButton(state);

        return true;
    }
}
