/*
 * Plays a battle hint panel that shows the current wave's examiner icon, the examiner's name and
 * the wave's clear-condition text. The panel's animator runs an appear clip, then an idle clip,
 * then a disappear clip. SetupData fills the widgets from battle data, and Play starts the
 * sequence again at the appear clip. Update advances the animator each frame and starts the next
 * clip whenever the current one finishes. Callers poll IsPlayEnd to learn when the disappear clip
 * has finished.
 */
using UnityEngine;
using aeAnimationEngine;

public class AppBattleExaminerHintComponent : aeMonoBehaviourBaseExtend 
{
    /// <summary>
    /// ae2DAnimatorComponent.
    /// </summary>
    private ae2DAnimatorComponent m_animator = null;

    /// <summary>
    /// 状態.
    /// </summary>
    private eState m_state = eState.Appear;
    /// <summary>
    /// Stages of the hint sequence. Update moves through them in declared order, and End is
    /// terminal.
    /// </summary>
    private enum eState {
        Appear = 0,     // 出現.
        Idling,         // 停止.
        Disapper,       // 消失.
        End,            // 終了
    }

    /// <summary>
    /// 試験官アイコン.
    /// </summary>
    [SerializeField]
    private aeNGUISpriteExtend EXAMINER = null;

    /// <summary>
    /// 試験官名.
    /// </summary>
    [SerializeField]
    private aeNGUILabelExtend NAME = null;

    /// <summary>
    /// 考査条件テキスト.
    /// </summary>
    [SerializeField]
    private aeNGUILabelExtend TEXT = null;

    //=========================================================================
    // OnAwake  / OnDestroy / Update.
    //=========================================================================

    /// <summary>
    /// Awake.
    /// </summary>
    private void Awake() 
    {
        // ae2DAnimatorComponentを取得する.
        m_animator = base.GetComponent<ae2DAnimatorComponent>();

        // アニメーターのスピードレートタイプを設定する.
        m_animator.SetSpeedType(aeSpeedRate.eType.BATTLE);
    }

    /// <summary>
    /// OnDestroy.
     /// </summary>
    public override void OnDestroy() 
    {
        // 継承元に通知する.
        base.OnDestroy();

        // コンポーネントが生成されていれば.
        if (m_animator != null) {
            // The animator is shut down before the reference is dropped. Because the reference is
            // then null, a second OnDestroy skips this block.
            m_animator.OnDestroy();
            m_animator = null;
        }
    }

    /// <summary>
    /// SetActiveComponent.
    /// </summary>
    public void SetActiveComponent(bool active)
    {
        aeGameObject.SetActive(base.GetGameObject(), active);
    }

    /// <summary>
    /// 再生.
    /// </summary>
    public void Play()
    {
        // Setting the state back to Appear makes Update follow the clip chain from the start, even
        // if the sequence had already reached End.
        m_animator.RePlay("Appear");
        m_state = eState.Appear;
    }

    /// <summary>
    /// データをセットする.
    /// </summary>
    public void SetupData()
    {
        // 試験官情報を取得する.
        AppExaminerMasterData examiner_master_data = AppBattleData.GetExaminerMasterDataOfCurrentWave();

        // 試験官アイコン.
        EXAMINER.atlas = AppBattleObject.GetExaminer().GetCurrentAtlas();
        // The atlas and the sprite name come from different sources: the battle examiner object
        // supplies the atlas, and the current wave's examiner master record supplies the sprite
        // name.
        EXAMINER.spriteName = AppModuleExaminerHelper.GetLargeSpriteName(examiner_master_data);

        // 名前.
        NAME.text = examiner_master_data.GetName();

        // テキスト
        TEXT.text = AppBattleData.GetWaveMasterData(AppBattleData.GetWaveIndex()).GetClearCondMsg();
    }

    /// <summary>
    /// 再生.
    /// </summary>
    void Update() 
    {
        // アニメータを再生する.
        AppBattleObject.ExecuteAnimator(m_animator);

        // 再生が終わったら消える.
        if (m_animator.IsPlayEnd()) {
            // Each finished clip starts the next one: Appear, then Idling, then Disappear. When
            // Disappear finishes, the state becomes End and no further clip is started. Later
            // finished checks fall into the default case and keep End.
            switch (m_state) {
            case eState.Appear:
                m_animator.RePlay("Idling");
                m_state = eState.Idling;
                break;
            case eState.Idling:
                m_animator.RePlay("Disappear");
                m_state = eState.Disapper;
                break;
            case eState.Disapper:
            default:
                m_state = eState.End;
                break;
            }
        }
    }

    /// <summary>
    /// 状態を取得する.
    /// </summary>
    public bool IsPlayEnd() 
    {
        // True only after Update has seen the disappear clip finish.
        return (m_state == eState.End);
    }
}
