/*
 * Manages a set of tabs, each pairing a button with a group, so that the clicked tab's group is
 * shown and the others are hidden. A button click only records the request. Update then drives a
 * small state machine: hide every group, wait until all are inactive, show the target group, and
 * return to None when its show callback fires. An optional screen-sized collider lets a click
 * outside the buttons clear the current tab through the same path, using a null button.
 */
using System;
using System.Linq;
using UnityEngine;
using aeUnityEngine;

/// <summary>
/// UIタブグループコンポーネント
/// </summary>
public class aeUITabGroupComponent : aeMonoBehaviourBase, aeUIComponent
{
    [Serializable]
    public class aeUITabGroupComponentData
    {
        //ボタンの参照
        public aeUIButtonComponent UI_BUTTON;
        //グループ本体
        public aeUIGroupComponent GROUP_OBJECT;
    }
    //データリスト
    public aeUITabGroupComponentData[] TAB_GROUP_DATA_LIST;
    //タブ切り替えを許可するか
    public bool PARMISSION_TAB_CHANGE = false;
    //はじめに選択状態にするボタンのインデックス(-1 = 初期選択なし)
    public int FIRST_SELECT_INDEX = -1;
    //他のボタンをクリックした場合にボタンを非選択状態にするかどうか
    public bool IS_DESELECT_ON_OTHER_CLICK = false;

    //ボタンのタブの状態
    public enum eTabStatus
    {
        /// <summary>
        /// None is idle. TabChangeAction waits for Update to start hiding, TabChangeNonActive waits
        /// for the groups to finish hiding, and TabChangeActive waits for the target's show
        /// callback. Pause is used only as a bit index in m_flag and is never assigned to
        /// m_tab_status.
        /// </summary>
        None,
        TabChangeAction,
        TabChangeNonActive,
        TabChangeActive,
        Pause,
    }
    protected aeFlag m_flag = new aeFlag();
    //現在の状態
    protected aeUITabGroupComponentData m_active_data;
    //切り替わるタブ
    protected aeUITabGroupComponentData m_active_target;
    //状態
    protected aeUITabGroupComponent.eTabStatus m_tab_status = aeUITabGroupComponent.eTabStatus.None;
    //選択されたボタン
    protected aeUIButtonComponent m_selected_button;
    //スクリーンスケール
    protected Vector3 m_screen_ratio;

    /// <summary>
    /// 初期化処理
    /// </summary>
    protected void Start()
    {
        // All setup below runs only when aeApplication.IsPlaying reports true.
        if ( aeApplication.IsPlaying() )
        {
            // Applies the initial selection at once, without animation. -1 matches no index, so
            // every group is hidden.
            SetTabActive(FIRST_SELECT_INDEX);

            //ボタン以外選択状態にする場合
            if( IS_DESELECT_ON_OTHER_CLICK )
            {
                // A collider sized to the virtual screen lets clicks that hit no button reach
                // OnClick on this object.
                BoxCollider box_collider = this.gameObject.collider as BoxCollider;
                if (box_collider == null)
                {
                    box_collider = aeGameObject.AddComponent<BoxCollider>(this.gameObject);
                }
                box_collider.enabled = true;
                box_collider.size = new Vector3(aeViewPort.GetScreenWidth(), aeViewPort.GetScreenHeight());
                UIWidget widget = aeGameObject.GetComponent<UIWidget>(this.gameObject);
                if (widget == null)
                {
                    widget = aeGameObject.AddComponent<UIWidget>(this.gameObject);
                }
                GameObject[] all_gameobject = Array.FindAll<GameObject>(aeGameObject.GetAllObjects(this.gameObject).ToArray(), obj => { return(aeGameObject.GetComponent<UIWidget>(obj) != null); });
                UIWidget[] target_widget_array = Array.ConvertAll<GameObject, UIWidget>(all_gameobject, obj => { return (aeGameObject.GetComponent<UIWidget>(obj)); });

                for (int cnt = 0; cnt < target_widget_array.Length; cnt++ )
                {
                    // Lowers this widget's depth below each collected widget: collected depths 4
                    // and 7 with a starting depth of 10 end at 3.
                    if ( widget.depth > target_widget_array[cnt].depth - 1 )
                    {
                        widget.depth = target_widget_array[cnt].depth - 1;
                    }
                }
            }
        }
        return;
    }
    /// <summary>
    /// 有効状態にする際のコール
    /// </summary>
    protected void OnEnable()
    {
        if ( aeApplication.IsPlaying() )
        {
            int cnt;
            int len = TAB_GROUP_DATA_LIST.Length;// 配列の長さを1回だけ取得するように
            for (cnt = 0; cnt < len; cnt++)
            {
                if (TAB_GROUP_DATA_LIST[cnt].UI_BUTTON != null)
                {
                    // Subscribes OnTabSelectChange to each button. OnDisable removes the same
                    // handler, so a disabled tab group receives no tab clicks.
                    TAB_GROUP_DATA_LIST[cnt].UI_BUTTON.RegistrButtonActionEvent(OnTabSelectChange);
                }
            }
        }
        return;
    }
    /// <summary>
    /// 有効状態を抜ける際のコール
    /// </summary>
    protected void OnDisable()
    {
        int cnt;
        for (cnt = 0; cnt < TAB_GROUP_DATA_LIST.Length; cnt++)
        {
            if (TAB_GROUP_DATA_LIST[cnt].UI_BUTTON != null)
            {
                TAB_GROUP_DATA_LIST[cnt].UI_BUTTON.DeleteButtonActionEvent(OnTabSelectChange);
            }
        }
        return;
    }
    /// <summary>
    /// 更新
    /// </summary>
    protected void Update()
    {
        // Only the two waiting phases need polling. TabChangeActive has no case because it ends
        // through the OnTabChangeEnd callback.
        switch( m_tab_status)
        {
            case aeUITabGroupComponent.eTabStatus.None :
                break;
            case aeUITabGroupComponent.eTabStatus.TabChangeAction :
                StartTabChange();
                break;
            case aeUITabGroupComponent.eTabStatus.TabChangeNonActive :
                CheckTabChangeProgress();
                break;
        }
    }
    /// <summary>
    /// データリストから指定のインデックスのものを有効状態にする
    /// </summary>
    /// <param name="active_num"></param>
    protected void SetTabActive(int active_num)
    {
        int cnt;
        int len = TAB_GROUP_DATA_LIST.Length;// 配列の長さを1回だけ取得するように
        // Shows the chosen group, records it as active and selects its button, and hides every
        // other group. A button is deselected only when its entry also has a group object.
        for (cnt = 0; cnt < len; cnt++)
        {
            if (cnt == active_num)
            {
                if (TAB_GROUP_DATA_LIST[cnt].GROUP_OBJECT != null)
                {
                    TAB_GROUP_DATA_LIST[cnt].GROUP_OBJECT.gameObject.SetActive(true);
                }
                //現在アクティブのタブを更新する
                m_active_data = TAB_GROUP_DATA_LIST[cnt];
                if (TAB_GROUP_DATA_LIST[cnt].UI_BUTTON != null)
                {
                    TAB_GROUP_DATA_LIST[cnt].UI_BUTTON.SetButtonSelect(true);
                }
            }
            else
            {
                if (TAB_GROUP_DATA_LIST[cnt].GROUP_OBJECT != null)
                {
                    TAB_GROUP_DATA_LIST[cnt].GROUP_OBJECT.gameObject.SetActive(false);
                    if (TAB_GROUP_DATA_LIST[cnt].UI_BUTTON != null)
                    {
                        TAB_GROUP_DATA_LIST[cnt].UI_BUTTON.SetButtonSelect(false);
                    }
                }
            }
        }
    }
    /// <summary>
    /// タブ選択が変化が発生した場合
    /// </summary>
    /// <param name="button"></param>
    protected void OnTabSelectChange(aeUIButtonComponent button)
    {
//転換条件を満たしていなかったら処理をしない(切り替え不可とか)
        if ((this.PARMISSION_TAB_CHANGE == false) && (m_tab_status != eTabStatus.None))
        {
            return;
        }
        //選択されたボタンを登録
        m_selected_button = button;
        m_tab_status = aeUITabGroupComponent.eTabStatus.TabChangeAction;
    }
    /// <summary>
    /// タブ切り替えを始める
    /// </summary>
    protected void StartTabChange()
    {
        aeUITabGroupComponent.aeUITabGroupComponentData after_active_data = null;
        int i;
        int len = TAB_GROUP_DATA_LIST.Length;// 配列の長さを1回だけ取得するように
        // Every group is asked to hide, the target's included, and only the matching button stays
        // selected. Groups that are already hidden return at once from SetGroupActive.
        for (i = 0; i < len; i++)
        {
			aeUITabGroupComponent.aeUITabGroupComponentData tab =  TAB_GROUP_DATA_LIST[i];
            //切り替えるタブのボタン
            if (tab.UI_BUTTON != null && m_selected_button == tab.UI_BUTTON)
            {
                after_active_data = tab;
                tab.UI_BUTTON.SetButtonSelect(true);
            }
            else if (tab.UI_BUTTON != null)
            {
                tab.UI_BUTTON.SetButtonSelect(false);
            }
            if (tab.GROUP_OBJECT != null)
            {
                tab.GROUP_OBJECT.SetGroupActive(false,null);
            }
        }
        // Stays null when no entry's button matches the selected one.
        m_active_target = after_active_data;
        m_tab_status = aeUITabGroupComponent.eTabStatus.TabChangeNonActive;
    }
    /// <summary>
    /// タブ切り替えの進捗を調べる
    /// </summary>
    protected void CheckTabChangeProgress()
    {
        //全てのタブの状態をチェック、非表示が終わっていなかったら抜ける
        foreach (aeUITabGroupComponent.aeUITabGroupComponentData tab in TAB_GROUP_DATA_LIST)
        {
            // Polled on each Update until every group's GameObject is inactive, which happens once
            // the hide animations finish.
            if( tab.GROUP_OBJECT != null )
            {
                if ( tab.GROUP_OBJECT.gameObject.activeSelf )
                {
                    return;
                }
            }
        }
        // With no target, the switch finishes with no active tab.
        if (m_active_target == null)
        {
            this.m_tab_status = aeUITabGroupComponent.eTabStatus.None;
            m_active_data = null;
            return;
        }
        if (m_active_target.GROUP_OBJECT != null)
        {
            this.m_tab_status = aeUITabGroupComponent.eTabStatus.TabChangeActive;
            // Status stays TabChangeActive, which Update ignores, until the show animation calls
            // OnTabChangeEnd. An entry without a group finishes at once.
            m_active_target.GROUP_OBJECT.SetGroupActive(true, OnTabChangeEnd);
        }
        else
        {
            OnTabChangeEnd(null);
        }
    }
    /// <summary>
    /// タブ切り替えの最終処理
    /// </summary>
    protected void OnTabChangeEnd(aeUIGroupComponent group)
    {
        // Completes the switch, makes the target the active tab, and lets new clicks through
        // again.
        m_tab_status = aeUITabGroupComponent.eTabStatus.None;
        //現在アクティブのタブを更新する
        m_active_data = m_active_target;
    }
    /// <summary>
    /// アクティブなページを返す
    /// </summary>
    public aeUITabGroupComponent.aeUITabGroupComponentData GetActiveTabData()
    {
        return (m_active_data);
    }
    /// <summary>
    /// 現在の状態を取得する
    /// </summary>
    /// <returns></returns>
    public aeUITabGroupComponent.eTabStatus GetTabStatus()
    {
        return (m_tab_status);
    }

    /// <summary>
    /// クリックされた際のコール
    /// </summary>
    public void OnClick()
    {
        // ボタン以外選択状態なら解除させる
        if (IS_DESELECT_ON_OTHER_CLICK && m_active_data != null)
        {
            // Acts only when the deselect option is on and the active tab has a group. Passing
            // null then hides every group.
            if (m_active_data.GROUP_OBJECT != null)
            {
                OnTabSelectChange(null);
            }
        }
    }
    /// <summary>
    /// コンポーネント部分の破棄のときのコール
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();
        this.m_active_data = null;
        this.m_active_target = null;
        this.m_selected_button = null;

        if( TAB_GROUP_DATA_LIST != null )
        {
            // Entries are nulled before the list itself is dropped.
            for( int cnt = 0; cnt < TAB_GROUP_DATA_LIST.Length; cnt++ )
            {
                TAB_GROUP_DATA_LIST[cnt] = null;
            }
            TAB_GROUP_DATA_LIST = null;
        }
    }
    /// <summary>
    /// ポーズ処理
    /// </summary>
    /// <param name="pause"></param>
    public virtual void SetPauseStatus(bool pause)
    {
        if (pause)
        {
            // Uses the Pause enum value as a bit index in m_flag and leaves m_tab_status
            // untouched.
            this.m_flag.On((int)eTabStatus.Pause);
        }
        else
        {
            this.m_flag.Off((int)eTabStatus.Pause);
        }
    }
}
