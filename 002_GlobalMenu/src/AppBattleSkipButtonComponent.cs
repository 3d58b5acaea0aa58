/*
 * Shows a skip button that runs one registered callback when it is clicked while the pause menu is
 * closed. RegistSkipButtonCallback succeeds only while no callback is held, and it shows the
 * button. Hiding the button, either through HideSkipButton or through a callback that returns
 * true, also clears the callback, which allows the next registration. The click state is read from
 * the first sprite of the button's style component and is reset whenever visibility changes.
 */
using UnityEngine;

public class AppBattleSkipButtonComponent : aeMonoBehaviourBase
{
    [SerializeField]
    private GameObject SKIP_BUTTON;

    /// <summary>
    /// Returning true tells Update that the skip was handled, so the button is hidden; returning
    /// false keeps it shown.
    /// </summary>
    public delegate bool OnSkipTrigger();

    public OnSkipTrigger m_on_skip_trigger ;

    // Use this for initialization
    void Awake()
    {
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        this.m_on_skip_trigger = null;
    }

    /// <summary>
    /// スキップボタンのコールバック登録
    /// </summary>
    /// <param name="callback">呼びたいメソッド</param>
    /// <returns>登録できたかどうか</returns>
    public bool RegistSkipButtonCallback(OnSkipTrigger callback)
    {
        bool ret = false;

        if (this.m_on_skip_trigger != null)
        {
            return ret;
        }

        this.SetActiveSkipButton(true);
        this.m_on_skip_trigger = callback;
        ret = true;

        return ret;
    }

    /// <summary>
    /// スキップボタンを隠す
    /// </summary>
    public void HideSkipButton()
    {
        this.SetActiveSkipButton(false);
    }

    aeNGUISpriteExtend GetSpriteComponent()
    {
        aeNGUISpriteExtend ret = null;

        if (this.SKIP_BUTTON != null)
        {
            ret = aeGameObject.GetComponent<AppButtonStyleComponent>(this.SKIP_BUTTON).GetSprite(0);
        }

        return ret;
    }

    void SetActiveSkipButton( bool bActive )
    {
        SetActive(bActive);

        aeGameObject.SetActive(this.SKIP_BUTTON, bActive);

        // Clearing the click flag here stops a click made before showing or hiding from firing
        // later.
        this.ResetTriggerSkipButton();

        if (!bActive)
        {
            this.m_on_skip_trigger = null;
        }
    }

    bool IsTriggerSkipButton()
    {
        aeNGUISpriteExtend sprite = this.GetSpriteComponent();

        return  ((sprite != null) && sprite.IsClickTrigger());
    }

    void ResetTriggerSkipButton()
    {
        aeNGUISpriteExtend sprite = this.GetSpriteComponent();

        if (sprite != null)
        {
            sprite.ResetClickTrigger();
        }
    }

    void Update()
    {
        if (IsTriggerSkipButton())
        {
            // The click is consumed even when the pause menu blocks it, so it does not fire once
            // the pause ends.
            ResetTriggerSkipButton();

            if (!AppBattleObject.IsPauseMenu())
            {
                if (this.m_on_skip_trigger != null)
                {
                    if (this.m_on_skip_trigger.Invoke())
                    {
                        SetActiveSkipButton(false);
                    }
                }
            }
        }
    }
}
