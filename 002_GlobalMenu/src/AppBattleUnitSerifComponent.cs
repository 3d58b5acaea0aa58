/*
 * Plays one speech balloon with text. A Play*Text call activates the component, picks the balloon
 * and starts a timed sequence that Update steps through each frame. The sequence waits a short
 * random delay, stretches the local y scale from 0 to 1, holds for the display time and shrinks
 * the scale back to 0. It then calls PlayStop, which hides the balloon and text and deactivates
 * the component. All timing uses the ProcessResult speed rate and freezes while the battle pause
 * menu is open.
 */
using UnityEngine;

public class AppBattleUnitSerifComponent : aeMonoBehaviourBase
{
    private const string ANIMATOR_START = "Start";
	private const float DISP_TIME = 1.0f;
    /// <summary>
    /// Length of the scale-in and of the scale-out, each measured on the ProcessResult speed rate.
    /// </summary>
    private const float FADE_TIME = 0.15f;

    [SerializeField]
    private aeNGUISpriteExtend BALLOON_NORMAL;
    [SerializeField]
    private aeNGUISpriteExtend BALLOON_MISS;
    [SerializeField]
    private aeNGUISpriteExtend BALLOON_SUCCESS;
    [SerializeField]
    private aeNGUILabelExtend TEXT;

    /// <summary>
    /// Set only while a line is playing; Update runs the sequence only when it is non-null.
    /// </summary>
    aeNGUISpriteExtend m_current_balloon;
    /// <summary>
    /// Sequence step: 0 is the delay, 1 the fade in, 2 the hold and 3 the fade out; after step 3 it
    /// reaches 4, which Update ignores.
    /// </summary>
    int m_rno;
    float m_disp_time;
    float m_delay;
    aeAnimationEngine.ae2DAnimatorComponent m_animator;
    AppModuleValueInterSin m_inter_sin;

    // Use this for initialization
    void Awake()
    {
        m_current_balloon = null;
        this.m_inter_sin = new AppModuleValueInterSin();

        this.HideAllBalloon();
        aeGameObject.SetActive(this.TEXT.gameObject, false);
        this.m_animator = null;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        if (m_animator != null) {
            m_animator.OnDestroy();
            m_animator = null;
        }

        if (this.m_inter_sin != null) {
            this.m_inter_sin = null;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (AppBattleObject.IsPauseMenu()) {
            // バトルポーズ中は、実行しない
            return;
        }
        if (this.m_current_balloon != null) {
            switch (this.m_rno) {
            case 0:
                // ウェイト
                this.m_delay -= aeSpeedRate.GetDeltaTime(aeSpeedRate.eType.ProcessResult);
                if (this.m_delay <= 0.0f) {
                    this.m_inter_sin.Reset(AppBattleUnitSerifComponent.FADE_TIME, aeSpeedRate.eType.ProcessResult);
                    this.m_rno += 1;
                }
                break;
            case 1:
                // フェードイン
                this.m_inter_sin.Execution();
                float fade_in_rate = this.m_inter_sin.GetRate();
                // Only y changes, so the balloon opens vertically; a rate of 0.5 gives half
                // height.
                Vector3 fade_in_local_scale = this.GetTransform().localScale;
                fade_in_local_scale.y = fade_in_rate;
                this.GetTransform().localScale = fade_in_local_scale;
                if (this.m_inter_sin.IsComplete()) {
                    // The same interpolator is reused as the hold timer, running for the requested
                    // display time.
                    this.m_inter_sin.Reset(this.m_disp_time, aeSpeedRate.eType.ProcessResult);
                    this.m_rno += 1;
                }
                break;
            case 2:
                this.m_inter_sin.Execution();
                if (this.m_inter_sin.IsComplete()) {
                    this.m_inter_sin.Reset(AppBattleUnitSerifComponent.FADE_TIME, aeSpeedRate.eType.ProcessResult);
                    this.m_rno += 1;
                }
                break;
            case 3:
                // フェードアウト
                this.m_inter_sin.Execution();
                float fade_out_rate = this.m_inter_sin.GetRate();
                Vector3 fade_out_local_scale = this.GetTransform().localScale;
                // Inverting the rate shrinks the balloon, so a rate of 0.25 leaves y at 0.75.
                fade_out_local_scale.y = 1.0f - fade_out_rate;
                this.GetTransform().localScale = fade_out_local_scale;
                if (this.m_inter_sin.IsComplete()) {
                    this.m_inter_sin.Reset(this.m_disp_time, aeSpeedRate.eType.ProcessResult);
                    this.m_rno += 1;
                    // m_rno has already moved past 3, so nothing in the switch runs again until
                    // the next StartText.
                    this.PlayStop();
                }
                break;
            default:
                break;
            }
        }
        if (this.m_animator != null) {
            this.m_animator.Execution();
        }
    }

    /// <summary>
    /// Stays true from a Play*Text call until PlayStop runs at the end of the fade out, since
    /// PlayStop is the only place here that deactivates the component.
    /// </summary>
    public bool IsPlaying()
    {
        return this.IsActive();
    }

    /// <summary>
    /// バルーンを非表示にする
    /// </summary>
    void HideAllBalloon()
    {
        aeGameObject.SetActive(this.BALLOON_NORMAL.gameObject, false);
    }

    /// <summary>
    /// テキストの再生を行う。
    /// </summary>
    /// <param name="text">テキストにセットする文字列</param>
    /// <param name="time">表示する時間</param>
    void StartText(string text, float time = 1.0f)
    {
        // With the default time of 1, the line lasts at most 0.2 of delay, 0.15 to open, 1 to hold
        // and 0.15 to close, about 1.5 in all before PlayStop.
        this.m_delay = UnityEngine.Random.Range(0.0f, 0.2f);
        // Starting at y scale 0 keeps the balloon invisible during the delay.
        this.GetTransform().localScale = new UnityEngine.Vector3(1.0f, 0.0f, 1.0f);
        this.m_rno = 0;
        this.m_disp_time = time;
        // This reset is replaced when the delay ends, because step 0 resets the interpolator to
        // FADE_TIME.
        this.m_inter_sin.Reset(1.0f, aeSpeedRate.eType.ProcessResult);
        if (this.m_current_balloon != null) {
            this.TEXT.text = text;
            // The text is replaced every time, but the balloon and text are switched on only when
            // the balloon is not already shown.
            if (!aeGameObject.IsActive(this.m_current_balloon.gameObject)) {
                aeGameObject.SetActive(this.m_current_balloon.gameObject, true);
                aeGameObject.SetActive(this.TEXT.gameObject, true);
            }
        }
    }

    /// <summary>
    /// 再生を止める
    /// </summary>
    public void PlayStop()
    {
        // Returns early when the component is already inactive, so a second call does nothing.
        if (!this.IsActive()) {
            return;
        }
        if (this.m_current_balloon != null && aeGameObject.IsActive(this.m_current_balloon.gameObject)) {
            aeGameObject.SetActive(this.m_current_balloon.gameObject, false);
            aeGameObject.SetActive(this.TEXT.gameObject, false);
        }
        this.m_current_balloon = null;
        this.SetActive(false);
    }

    /// <summary>
    /// 正解時のセリフ表示
    /// </summary>
    /// <param name="text">表示したい文字列</param>
    public void PlaySuccessText(string text)
    {
        this.SetActive(true);
        this.m_current_balloon = this.BALLOON_NORMAL;
        this.StartText(text);
    }

    /// <summary>
    /// ミス時のセリフ表示
    /// </summary>
    /// <param name="text">表示したい文字列</param>
    public void PlayMissText(string text)
    {
        this.SetActive(true);
        this.m_current_balloon = this.BALLOON_NORMAL;
        this.StartText(text);
    }

    /// <summary>
    /// 通常セリフ表示
    /// </summary>
    /// <param name="text">表示したい文字列</param>
    public void PlayNormalText(string text)
    {
        this.SetActive(true);
        this.m_current_balloon = this.BALLOON_NORMAL;
        this.StartText(text);
    }
}
