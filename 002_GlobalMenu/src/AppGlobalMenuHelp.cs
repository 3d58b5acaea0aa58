/*
 * Scrolls a one-line help caption inside a clipped panel and can switch between two panel/label
 * pairs: the inherited PANEL/TEXT and a PVP pair. Awake builds the two lists, widens each panel's
 * clip region and applies the stored index. SetText strips newlines and, when the text changes,
 * resizes the label and resets its position. Text narrower than the panel sits centred. Wider text
 * is moved each frame by Update through setMoveTextPos. On the first pass it holds still for
 * WAIT_TIME and then slides left; later passes bring it back in from the right edge. m_timer and
 * m_is_first are the shared scroll state, and Hide resets them.
 */
using UnityEngine;

public class AppGlobalMenuHelp : AppCaptionSpeedBase
{
    private const float SPACE_WIDTH = 10.0f;
    /// <summary>
    /// Seconds the text holds at x = 0 before its first scroll.
    /// </summary>
    private const float WAIT_TIME = (2.0f);

    [SerializeField]
    private UIPanel PVP_PANEL;
    [SerializeField]
    private aeNGUILabelExtend PVP_TEXT;
    [SerializeField]
    private GameObject PVP_START;

    private Vector2 m_defGapSize;
    private UIPanel[] PANEL_LIST = null;
    private aeNGUILabelExtend[] TEXT_LIST = null;
    /// <summary>
    /// 0 selects the PANEL/TEXT pair and 1 selects the PVP pair; both lists are indexed this way.
    /// </summary>
    private int m_dispIndex = 0;
    
    public void Awake()
    {
        // リスト設定
        PANEL_LIST = new UIPanel[2];
        TEXT_LIST = new aeNGUILabelExtend[2];

        PANEL_LIST[0] = PANEL;
        PANEL_LIST[1] = PVP_PANEL;
        TEXT_LIST[0] = TEXT;
        TEXT_LIST[1] = PVP_TEXT;

        // ギャップサイズ取得
        m_defGapSize = AppUIHelper.GetScreenGapSizeFromViewSize();

        for (int index = 0; index < PANEL_LIST.Length; ++index)
        {
            if (PANEL_LIST[index] != null)
            {
                // 画面をある程度大きくして、スライド出来るようにする(超ワイド画面対応
                Vector4 clip_region = PANEL_LIST[index].baseClipRegion;

                Vector2 adjust = aeViewPort.GetScreenAdjust();
                // With a positive screen adjust the clip width grows by twice that amount, once
                // for each side. The gap width is then added on top, so an adjust of 30 and a gap
                // of 40 add 100 in all.
                if (adjust.x > 0.0f)
                {
                    clip_region.z += (adjust.x * 2.0f);
                    PANEL_LIST[index].baseClipRegion = clip_region;
                }

                // ギャップ分のスライドさせるのを防ぐために若干大きくしておく
                clip_region = PANEL_LIST[index].baseClipRegion;
                clip_region.z += m_defGapSize.x;
                PANEL_LIST[index].baseClipRegion = clip_region;
            }
        }

        // Applies an index that SetDispIndex may have stored before Awake built the lists.
        SetDispIndex(m_dispIndex);
    }
    public void Release()
    {

    }
    public override void OnDestroy()
    {
        Release();

        base.OnDestroy();
    }
    public bool SetDispIndex(int index)
    {
        if (PANEL_LIST == null || TEXT_LIST == null)
        {
            // まだ呼ばれてないけど、Awake以前に呼ばれたことが分かるように
            if (0 < index && index < 2)
            {
                m_dispIndex = index;
            }
            return true;
        }
        // An index past either list returns false and leaves the current selection unchanged.
        if (PANEL_LIST.Length <= index || TEXT_LIST.Length <= index)
        {
            return false;
        }

        m_dispIndex = index;

        // 指定のパネルをだして、他を非表示
        for (int i = 0; i < PANEL_LIST.Length; ++i)
        {
            if (PANEL_LIST[i] != null)
            {
                // All panels are hidden first, so only the chosen panel ends up visible.
                PANEL_LIST[i].gameObject.SetActive(false);
            }
        }

        if (PANEL_LIST[m_dispIndex] != null)
        {
            PANEL_LIST[m_dispIndex].gameObject.SetActive(true);
        }
        TEXT_LIST[m_dispIndex].gameObject.SetActive(true);

        return true;
    }

    /// <summary>
    /// テキストを設定.
    /// </summary>
    /// <param name="message"></param>
    override public void SetText(string message)
    {
        // Newlines are removed so the caption stays on one line. The size and position are
        // recomputed only when the text actually changes, so setting the same text again does not
        // restart the scroll.
        string tmp_msg = message.Replace("\n", string.Empty);
        if (TEXT_LIST[m_dispIndex].text != tmp_msg)
        {
            TEXT_LIST[m_dispIndex].text = tmp_msg;
            TEXT_LIST[m_dispIndex].SetDimensions();
            setTextPos();
        }
    }

    // 毎フレーム処理.
    void Update()
    {
        Vector2 label_size = TEXT_LIST[m_dispIndex].localSize;
        // The label scrolls when its width plus a 20-unit margin exceeds the panel width minus
        // half the gap. For example, a 600 view with a 40 gap gives a threshold of 580, so a
        // 570-wide label (590 with the margin) scrolls.
        if (label_size.x + 20.0f > PANEL_LIST[m_dispIndex].GetViewSize().x - (m_defGapSize.x * 0.5f))
        {
            // 文字がパネルより大きい　-> スクロール
            m_timer += Time.deltaTime;
            setMoveTextPos();
        }
    }

    /// <summary>
    /// テキスト座標を設定.
    /// </summary>
    override protected void setTextPos()
    {
        // The timer and the first-pass flag are reset, so a new text starts with the initial hold.
        m_timer = 0.0f;
        m_is_first = true;

        Vector2 label_size = TEXT_LIST[m_dispIndex].localSize;
        if (label_size.x + 20.0f > PANEL_LIST[m_dispIndex].GetViewSize().x - (m_defGapSize.x * 0.5f))
        {
            // 文字がパネルより大きい　-> スクロール
            setMoveTextPos();
        }
        else
        {
            // 文字がパネル以下　-> 画面中央へ配置
            aeGameObject.SetLocalPosition(TEXT_LIST[m_dispIndex].gameObject, Vector3.zero);
        }
    }

    /// <summary>
    /// テキスト座標を設定.
    /// </summary>
    override protected void setMoveTextPos()
    {
        float x = 0.0f;
        float speed = 120.0f;
        // On the first pass x is 0 while the timer is inside WAIT_TIME and afterwards moves left
        // at 120 units per second; at 3 seconds x = -(3 - 2) * 120 = -120.
        if (m_is_first)
        {
            if (0.0f < m_timer && m_timer < WAIT_TIME)
            {
                x = 0.0f;
            }
            else
            {
                x = -(m_timer - WAIT_TIME) * speed;
            }
        }
        else
        {
            // Later passes start with a negative timer, so x begins positive and the text enters
            // from the right.
            x = -m_timer * speed;
        }

        aeGameObject.SetLocalPosition(TEXT_LIST[m_dispIndex].gameObject, new Vector3(x, 0f, 0f));

        //文字列の余けってない部分(ひらがなの場合など)を加味してタイマーリセットで早めにスタート
        if (0.0f > aeGameObject.GetLocalPosition(TEXT_LIST[m_dispIndex].gameObject).x + TEXT_LIST[m_dispIndex].localSize.x + SPACE_WIDTH + (m_defGapSize.x * 0.5f))
        {
            m_is_first = false;
            m_timer = -((PANEL_LIST[m_dispIndex].GetViewSize().x + SPACE_WIDTH) / speed);
        }
    }

    /// <summary>
    /// 表示.
    /// </summary>
    /// <param name="message"></param>
    public void Show(string message)
    {
        // The object is activated before the text is set, so the size and position are computed on
        // a visible label.
        SetActive(true);
        SetText(message);
    }
    
    /// <summary>
    /// 非表示.
    /// </summary>
    public void Hide()
    {
        // Hide returns without change before Awake or when the current entry is missing. Otherwise
        // it deactivates the object and restores the hold-then-scroll state with the text at the
        // centre.
        if (TEXT_LIST == null)
        {
            return;
        }
        if (TEXT_LIST.Length <= m_dispIndex)
        {
            return;
        }
        if (TEXT_LIST[m_dispIndex] == null)
        {
            return;
        }
        SetActive(false);

        m_timer = 0.0f;
        m_is_first = true;
        aeGameObject.SetLocalPosition(TEXT_LIST[m_dispIndex].gameObject, Vector3.zero);
    }
}
