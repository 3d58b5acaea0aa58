/*
 * Shows or hides a UI group through its aeUIAnimationComponent and reports completion through a
 * one-shot callback. SetGroupActive stores the callback and starts the animation. When the
 * animation ends, OnActiveChangeEnd invokes the callback once and clears it.
 */
using UnityEngine;

/// <summary>
/// UIグループコンポーネント
/// </summary>
[RequireComponent(typeof(aeUIAnimationComponent))]
public class aeUIGroupComponent : aeMonoBehaviourBase, aeUIComponent
{
    protected enum eFlag
    {
        Pause,
    }
    protected aeFlag m_flag = new aeFlag();
    public delegate void OnActiveChange(aeUIGroupComponent group);
    protected aeUIAnimationComponent m_ui_animation_component;//UIアニメーションのアクセス用
    protected OnActiveChange m_call_back;

    /// <summary>
    /// 状態を変更する処理
    /// </summary>
    /// <param name="active"></param>
    public virtual void SetGroupActive(bool active, aeUIGroupComponent.OnActiveChange call_back)
    {
        // Asking for the state the object already has returns at once, so the callback is neither
        // stored nor called.
        if (active == this.gameObject.activeSelf)
        {
            return;
        }
        this.m_call_back = call_back;
        // The animation component is looked up, or added, only on first use and is then cached.
        if (this.m_ui_animation_component == null)
        {
            this.m_ui_animation_component = aeGameObject.GetComponent<aeUIAnimationComponent>(this.gameObject);
            if (this.m_ui_animation_component == null)
            {
                this.m_ui_animation_component = aeGameObject.AddComponent<aeUIAnimationComponent>(this.gameObject);
            }
        }
        this.m_ui_animation_component.SetActiveAnimation(active, OnActiveChangeEnd);
    }
    /// <summary>
    /// 状態変更が終了したとき
    /// </summary>
    protected virtual void OnActiveChangeEnd(aeUIAnimationComponent ui_anime) 
    {
        if (this.m_call_back != null)
        {
            this.m_call_back(this);
            // Cleared after the call so that a later animation end cannot fire the same callback
            // again.
            this.m_call_back = null;
        }
    }
    /// <summary>
    /// 破棄するときのコール
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();
        this.m_ui_animation_component = null;
        this.m_call_back = null;
    }
    /// <summary>
    /// ポーズ処理
    /// </summary>
    /// <param name="pause"></param>
    public virtual void SetPauseStatus(bool pause)
    {
        if (pause)
        {
            this.m_flag.On((int)eFlag.Pause);
        }
        else
        {
            this.m_flag.Off((int)eFlag.Pause);
        }
    }
}
