/*
 * Drives a yes/no confirmation popup: SetupData sets the prompt text, and the Play methods start
 * appear, disappear or cancel animations on an animator found in Awake. Callers poll IsClickYes
 * and IsClickNo. A click on either button clears both triggers. While an animation runs, Update
 * advances it and clears pending clicks each frame.
 */
using UnityEngine;

public class AppBattleConfirmComponent : aeMonoBehaviourBase
{
    private const string ANIMATOR_CONFIRM_APPEAR    = "BattleConfirmAppear";
    private const string ANIMATOR_CONFIRM_DISAPPEAR = "BattleConfirmDisappear";
    private const string ANIMATOR_CONFIRM_CANCEL    = "BattleConfirmCancel";

    [SerializeField]
    private aeNGUISpriteExtend YES_BUTTON;

    [SerializeField]
    private aeNGUISpriteExtend NO_BUTTON;

    [SerializeField]
    private aeNGUILabelExtend CONFIRM_LABEL;

    private aeAnimationEngine.ae2DAnimatorComponent m_animator;

    void Awake()
    {
        // The Play methods and IsPlaying use this without a null check.
        m_animator = GetComponentObject<aeAnimationEngine.ae2DAnimatorComponent>();
    }

    override public void OnDestroy()
    {
        base.OnDestroy();

        if (m_animator != null)
        {
            m_animator.OnDestroy();
            m_animator = null;
        }
    }

    private void ResetTrigger()
    {
        YES_BUTTON.ResetClickTrigger();
        NO_BUTTON.ResetClickTrigger();
    }

    public void SetActiveComponent(bool bActive) 
    {
        aeGameObject.SetActive(GetGameObject(), bActive);
    }

    public bool IsClickYes()
    {
        bool bIsClick = false;

        if (YES_BUTTON.IsClickTrigger())
        {
            bIsClick = true;

            // Both triggers are cleared, so a pending No click is dropped once Yes is reported.
            // IsClickNo does the same for Yes.
            ResetTrigger();
        }

        return bIsClick;
    }

    public bool IsClickNo()
    {
        bool bIsClick = false;

        if (NO_BUTTON.IsClickTrigger())
        {
            bIsClick = true;

            ResetTrigger();
        }

        return bIsClick;
    }

    public void SetupData(string label)
    {
        CONFIRM_LABEL.text = label;

        // Discards clicks left over from an earlier showing.
        ResetTrigger();
    }

    public void PlayConfirmAppear()
    {
        m_animator.RePlay(ANIMATOR_CONFIRM_APPEAR, false);
    }

    public void PlayConfirmDisappear()
    {
        m_animator.RePlay(ANIMATOR_CONFIRM_DISAPPEAR, false);
    }

    public void PlayConfirmCancel()
    {
        m_animator.RePlay(ANIMATOR_CONFIRM_CANCEL, false);
    }

    void Update()
    {
        if (IsPlaying())
        {
            // Clicks made during an animation are cleared here and never reported.
            ResetTrigger();

            m_animator.Execution();
        }
    }

    public bool IsPlaying()
    {
        // Stays true until the animator reports the clip finished.
        return !m_animator.IsPlayEnd();
    }
}
