/*
 * Plays one SpriteStudio animation and lets text user-data keys drive a full-screen fade,
 * background music, sound effects and voice. Play registers PlayEnd and CheckUserData as callbacks
 * on ROOT, starts the animation and applies its first frame at once. Text keys starting with "fi("
 * or "fo(" set up a fade on the fade sprite passed to Play, and each Update steps its alpha by
 * ROOT's frame count. When playback ends, PlayEnd snaps any running fade to its final alpha and
 * then calls the OnEnd callback. Sprites, labels and hidden parts are set by index from lists
 * built with AppModuleSSController's structs.
 */
using UnityEngine;

/**
 * @brief SSコンポーネント
 * @date 2018.11.01
 */
public class AppModuleSSComponent : aeMonoBehaviourBase
{
    /// <summary>
    /// The SpriteStudio root that playback, part hiding, user-data callbacks and opacity all go
    /// through; the playback and opacity methods return early or give a default when it is null.
    /// </summary>
    [SerializeField]
    protected Script_SpriteStudio_Root ROOT;

    /// <summary>
    /// Matched by index to the entries passed to SetSprite; null slots are skipped.
    /// </summary>
    [SerializeField]
    protected aeNGUISpriteExtend[] SPRITES;

    [SerializeField]
    protected aeNGUILabelExtend[] LABELS;

    /// <summary>
    /// SetHide looks up each object's name as a part name on ROOT and hides that part.
    /// </summary>
    [SerializeField]
    protected GameObject[] HIDES;

    /// <summary>
    /// Applied to the fade sprite's depth each time a fade key starts.
    /// </summary>
    [SerializeField]
    protected int FADE_DEPTH = 0;

    /// <summary>
    /// Fade overlay handed in by Play; fade keys are ignored and UpdateFadeAnimation does nothing
    /// while it is null.
    /// </summary>
    private aeNGUISpriteExtend m_fade_com = null;

    /// <summary>
    /// In moves alpha from 1 to 0 and Out moves it from 0 to 1; End means no fade is running.
    /// </summary>
    private enum eFade
    {
        End = 0,
        In,
        Out,
    }

    private eFade m_fade_state = eFade.End;
    /// <summary>
    /// Fade length in animation frames, and the ROOT frame number at which the fade started.
    /// </summary>
    private int m_fade_time = 0;
    private int m_fade_timer = 0;

    public delegate void OnEnd();
    private OnEnd m_callback = null;

    /// <summary>
    /// Receives every user-data key that CheckUserData does not handle itself.
    /// </summary>
    protected Library_SpriteStudio.FunctionCallBackUserData m_user_call_back = null;

    /// <summary>
    /// Label widths as set on the prefab, saved in Awake so hyphenated text is always fitted to the
    /// original width.
    /// </summary>
    private int[] m_labels_width = null;

    /// <summary>
    /// LABELS must be assigned before Awake, because its length sizes the width table.
    /// </summary>
    protected virtual void Awake()
    {
        m_labels_width = new int[LABELS.Length];
        for (int i = 0; i < m_labels_width.Length; i++)
        {
            m_labels_width[i] = LABELS[i].width;
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        // The callbacks are cleared so that a destroyed component no longer holds references to
        // its callers.
        m_callback = null;
        m_user_call_back = null;
    }

    protected virtual void Update()
    {
        UpdateFadeAnimation(false);
    }

    /// <summary>
    /// Sets the fade sprite's alpha from how many frames have passed since the fade started. For
    /// example, with a 30-frame fade begun at frame 10, frame 25 gives 15/30 = 0.5. force_end uses
    /// the full length and so lands on the end alpha. Mathf.Lerp clamps its factor to 0..1.
    /// </summary>
    protected void UpdateFadeAnimation(bool force_end)
    {
        if (m_fade_state == eFade.End) return;
        if (m_fade_com == null) return;

        float start = m_fade_state == eFade.In ? 1.0f : 0.0f;
        float end = m_fade_state == eFade.In ? 0.0f : 1.0f;

        // When forced, the elapsed count equals the fade length, so the factor is exactly 1.
        float rate = force_end ? m_fade_time : ROOT.FrameNoNow - m_fade_timer;

        // Zero length uses a full rate, so alpha jumps straight to the end value
        // instead of dividing by zero.
        float a = Mathf.Lerp(start, end, m_fade_time > 0 ? rate / m_fade_time : 1.0f);
        m_fade_com.color = new Color(
            m_fade_com.color.r,
            m_fade_com.color.g,
            m_fade_com.color.b,
            a);

        // The fade stays running until ROOT reaches start plus length (frame 40 in the example
        // above), or until it is forced to end.
        if(force_end || (!force_end && ROOT.FrameNoNow >= m_fade_time + m_fade_timer)) {
            m_fade_state = eFade.End;
        }
    }

    public virtual Script_SpriteStudio_Root GetRoot()
    {
        return ROOT;
    }

    /// <summary>
    /// Entries past the SPRITES length are ignored, and sprites without an entry keep their current
    /// image.
    /// </summary>
    public virtual void SetSprite(aeList<AppModuleSSController.stSprite> sprites)
    {
        if (SPRITES == null || sprites == null) return;

        for (int i = 0; i < sprites.GetCount(); i++)
        {
            if (i >= SPRITES.Length || SPRITES[i] == null) continue;

            // Atlas and name are written only when one of them differs from the current value.
            if (SPRITES[i].atlas != sprites[i].atlas || SPRITES[i].spriteName != sprites[i].sprite_name)
            {
                SPRITES[i].atlas = sprites[i].atlas;
                SPRITES[i].spriteName = sprites[i].sprite_name;
            }
        }
    }

    /// <summary>
    /// Entries are matched to LABELS by index. A label is updated only when the incoming text
    /// differs from its current text.
    /// </summary>
    public virtual void SetLabel(aeList<AppModuleSSController.stLabel> labels)
    {
        if (LABELS == null || labels == null) return;

        for (int i = 0; i < labels.GetCount(); i++)
        {
            if (i >= LABELS.Length || LABELS[i] == null) continue;

            if (LABELS[i].text != labels[i].text)
            {
                AppModuleSSController.stLabel label = labels[i];
                if(label.use_hyphenation) {
                    AppModuleTextAdjustHelper component = LABELS[i].GetComponent<AppModuleTextAdjustHelper>();
                    if (component == null) component = aeGameObject.AddComponent<AppModuleTextAdjustHelper>(LABELS[i].gameObject);
                    // The saved width is restored before fitting, so an earlier SetDimensions call
                    // does not narrow the space the hyphenation helper works in.
                    LABELS[i].width = m_labels_width[i];
                    LABELS[i].text = component.TextAdjust(LABELS[i], labels[i].text);
                }
                else {
                    LABELS[i].text = labels[i].text;
                }
                // SetDimensions runs after the text is assigned, so the label resizes to fit the
                // new string.
                if (labels[i].use_dimensions) LABELS[i].SetDimensions();
            }
        }
    }

    /// <summary>
    /// Flag i hides or shows the part whose name matches HIDES[i].
    /// </summary>
    public virtual void SetHide(aeList<bool> hides)
    {
        if (HIDES == null || hides == null) return;

        for (int i = 0; i < hides.GetCount(); i++)
        {
            int parts_index = ROOT.IDGetParts(HIDES[i].name);
            ROOT.HideSetForce(parts_index, hides[i], false);
        }
    }

    // 再生
    public virtual void Play(aeNGUISpriteExtend fade_sprite, string animation_name, OnEnd call_back, Library_SpriteStudio.FunctionCallBackUserData user_call_back, int play_count, aeSpeedRate.eType speed_type)
    {
        // Does nothing if there is no root or the animation name is not found. Otherwise it stores
        // the fade sprite and both callbacks, then starts playback.
        if (ROOT == null) return;

        int animation_no = ROOT.IndexGetAnimation(animation_name);
        if (animation_no == -1) return;

        m_fade_com = fade_sprite;
        m_callback = call_back;
        m_user_call_back = user_call_back;

        // The callbacks are registered before AnimationPlay, so user-data keys and the end of play
        // from this run are routed back here.
        ROOT.FunctionPlayEnd = PlayEnd;
        ROOT.FunctionUserData = CheckUserData;

        ROOT.AnimationPlay(
            animation_no,
            play_count,
            -1,
            aeSpeedRate.GetRate(speed_type) - 1,
            Script_SpriteStudio_Root.PlayStyle.NO_CHANGE,
            string.Empty,
            int.MinValue,
            string.Empty,
            int.MaxValue
            );
        // Resets any opacity set earlier through SetOpacity.
        ROOT.RateOpacity = 1.0f;

        // The fade check runs on the start frame before the transforms are applied. Without it, a
        // stale overlay could stay visible, or an opening fade could be missed.
        SetFadeFirstFrame();
        SetTransformFirstFrame();
    }

    // スキップ
    public virtual void Skip()
    {
        if (ROOT == null) return;

        ROOT.Skip();
    }

    // 再生終了しているか
    public virtual bool IsPlayEnd()
    {
        if (ROOT == null) return true;

        return !ROOT.AnimationCheckPlay();
    }

    // 停止
    public virtual void Stop()
    {
        if (ROOT == null) return;

        ROOT.AnimationStop();
    }

    // 一時停止
    public virtual void Pause(bool flag)
    {
        if (ROOT == null) return;

        ROOT.AnimationPause(flag);
    }

    // 一時停止しているか
    public virtual bool IsPause()
    {
        if (ROOT == null) return false;

        return ROOT.AnimationCheckPause();
    }

    // 再生終了の時
    public virtual bool PlayEnd(Script_SpriteStudio_Root root, GameObject obj)
    {
        // The fade is forced to its final alpha before the caller's callback runs, so the callback
        // sees the finished state.
        UpdateFadeAnimation(true);
        if (m_callback != null) m_callback();
        return true;
    }

    // ユーザーデータチェック用
    protected virtual void CheckUserData(
        Script_SpriteStudio_Root root,
        string parts_name, int parts_index,
        int animation_no,
        int frame_no_decode, int frame_no_key_data,
        Library_SpriteStudio.Data.AttributeUserData data,
        bool flag_way_back, bool is_skip)
    {
        // Text keys are handled in order: a fade key, then "bp ", "sp " and "vp ", each of which
        // plays the text after the three-character tag. Everything else, including non-text data,
        // goes to the user callback. The text is assumed to be at least three characters long,
        // because of Substring(0, 3).
        if (data.IsText)
        {
            string tag = data.Text.Substring(0, 3);

            // A fade key that parses stops here and is not forwarded to the user callback.
            if (IsSetFade(data)) return;

            // BGM
            if (tag == "bp ")
            {
                // While the animation is being skipped, the sound is not played, but the key is
                // still consumed rather than forwarded.
                if(!is_skip) BgmPlay(data.Text.Substring(3));
                return;
            }

            // 効果音
            if (tag == "sp ")
            {
                if (!is_skip) SePlay(data.Text.Substring(3));
                return;
            }

            // ボイス
            if (tag == "vp ")
            {
                if (!is_skip) VoicePlay(data.Text.Substring(3));
                return;
            }
        }

        // A fade-looking key that IsSetFade rejects also ends up here.
        if (m_user_call_back != null) m_user_call_back(root, parts_name, parts_index, animation_no, frame_no_decode, frame_no_key_data, data, flag_way_back, is_skip);
    }

    /// <summary>
    /// Checks the root part's user data for a key placed exactly on the start frame. If that key
    /// starts a fade, the overlay stays visible; otherwise the overlay is hidden.
    /// </summary>
    private void SetFadeFirstFrame()
    {
        bool flag = false;
        if (ROOT != null)
        {
            int root = ROOT.IDGetParts("root");
            Library_SpriteStudio.Control.Parts parts = ROOT.ControlGetParts(root);
            if (parts != null)
            {
                if (parts.DataAnimationParts.UserData != null)
                {
                    int last_frame = -1;
                    int last_key = -1;

                    // Walks the keys from last to first. IsSetFade runs for every match and may
                    // start a fade, and the lowest-index match decides the flag.
                    for (int i = parts.DataAnimationParts.UserData.ListStatus.Length - 1; i >= 0; i--)
                    {
                        last_key = parts.DataAnimationParts.UserData.IndexGetForce(out last_frame, i);

                        // Both comparisons together only accept a key whose frame equals
                        // FrameNoStart.
                        if (ROOT.FrameNoStart <= last_frame && ROOT.FrameNoStart >= last_frame)
                        {
                            flag = IsSetFade(parts.DataAnimationParts.UserData.ListValue[last_key]);
                        }
                    }
                }
            }
        }

        if (!flag)
        {
            SetFadeActive(false);
        }
    }

    /// <summary>
    /// Parses a fade key of the form "fi(r,g,b) n" or "fo(r,g,b) n" and starts the fade. It returns
    /// false, without changing anything, if there is no fade sprite, no root or no closing
    /// parenthesis.
    /// </summary>
    protected bool IsSetFade(Library_SpriteStudio.Data.AttributeUserData data)
    {
        if (data.IsText)
        {
            string tag = data.Text.Substring(0, 3);

            if (tag == "fi(" || tag == "fo(")
            {
                int end_no = data.Text.IndexOf(')');
                if (m_fade_com != null && end_no != -1 && ROOT != null)
                {
                    m_fade_state = tag == "fi(" ? eFade.In : eFade.Out;

                    // For "fi(0,0,0) 30", ')' is at index 8, so Substring(3, 5) is "0,0,0", which
                    // splits into three colour values read as 0-255.
                    string[] temp = data.Text.Substring(3, end_no - 3).Split(',');

                    m_fade_com.depth = FADE_DEPTH;
                    // The alpha starts at 1 for fade-in and at 0 for fade-out, matching the start
                    // values used in UpdateFadeAnimation.
                    m_fade_com.color = new Color(
                        float.Parse(temp[0]) / 255.0f,
                        float.Parse(temp[1]) / 255.0f,
                        float.Parse(temp[2]) / 255.0f,
                        m_fade_state == eFade.In ? 1.0f : 0.0f);

                    // One character after ')' is skipped, so in the example the length is read
                    // from index 10 and parses to 30 frames.
                    m_fade_time = int.Parse(data.Text.Substring(end_no + 2));
                    // The current frame becomes the fade's origin, so elapsed time is counted from
                    // when the key fired.
                    m_fade_timer = ROOT.FrameNoNow;

                    SetFadeActive(true);

                    // A zero-length fade is applied at once. The factor becomes 1 and the end
                    // check passes immediately, so the state returns to End.
                    if (m_fade_time == 0)
                    {
                        UpdateFadeAnimation(false);
                    }
                    return true;
                }
            }
        }
        return false;
    }

    public void SetFadeActive(bool flag)
    {
        if (m_fade_com != null) aeGameObject.SetActive(m_fade_com.gameObject, flag);
    }

    /// <summary>
    /// Pushes the current frame to every part's GameObject straight after Play, without waiting for
    /// the next animation update.
    /// </summary>
    private void SetTransformFirstFrame()
    {
        if (ROOT == null) return;

        int total = ROOT.DataAnimation.CountGetParts();
        for (int i = 0; i < total; i++)
        {
            ROOT.ListControlParts[i].UpdateGameObject(ROOT.FrameNoNow);
        }
    }

    public virtual float GetOpacity()
    {
        if (ROOT == null) return 1.0f;
        return ROOT.RateOpacity;
    }

    public virtual void SetOpacity(float opacity)
    {
        if (ROOT == null) return;

        // Out-of-range values are clamped; for example, 1.5 becomes 1.0 and -0.2 becomes 0.0.
        if (opacity > 1.0f) opacity = 1.0f;
        if (opacity < 0.0f) opacity = 0.0f;
        ROOT.RateOpacity = opacity;
    }

    /// <summary>
    /// The three sound hooks are virtual, so a subclass can change what the bp, sp and vp keys do.
    /// </summary>
    protected virtual void BgmPlay(string key_name)
    {
        aeSoundManager.GetBGM().ChangePlay(key_name, 0.1f);
    }

    protected virtual void SePlay(string key_name)
    {
        aeSoundManager.GetSE().Play(key_name);
    }

    protected virtual void VoicePlay(string key_name)
    {
        aeSoundManager.GetVoice().Play(key_name);
    }
}
