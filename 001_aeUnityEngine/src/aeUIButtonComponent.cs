using UnityEngine;

/// <summary>
/// UIボタンコンポーネント
/// クリックされると登録された処理を呼ぶ. 選択状態を持つ(タブのボタンなど).
/// </summary>
public class aeUIButtonComponent : aeMonoBehaviourBase, aeUIComponent
{
    public delegate void OnButtonAction(aeUIButtonComponent button);

    protected OnButtonAction    m_button_action = null;     //クリック時の処理
    protected bool              m_is_select = false;        //選択状態
    protected bool              m_is_pause = false;         //ポーズ中

    /// <summary>
    /// クリック時の処理を登録する
    /// </summary>
    public void RegistrButtonActionEvent(OnButtonAction action)
    {
        // This is a multicast add. Registering the same handler twice makes it run twice per
        // click.
        m_button_action += action;
    }

    /// <summary>
    /// クリック時の処理を外す
    /// </summary>
    public void DeleteButtonActionEvent(OnButtonAction action)
    {
        // This removes one registration of the handler.
        m_button_action -= action;
    }

    /// <summary>
    /// 選択状態を設定する
    /// </summary>
    public void SetButtonSelect(bool select)
    {
        m_is_select = select;
    }

    /// <summary>
    /// クリックされた(NGUI から呼ばれる). ポーズ中は何もしない.
    /// </summary>
    public void OnClick()
    {
        // The delegate becomes null once every handler has been removed, so the check is needed
        // even after registering.
        if (m_is_pause || m_button_action == null)
        {
            return;
        }
        m_button_action(this);
    }

    public void SetPauseStatus(bool pause)
    {
        m_is_pause = pause;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        // Clearing the delegate drops the references to the registered handlers' targets.
        m_button_action = null;
    }
}
