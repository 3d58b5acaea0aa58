/*
 * Drives one side of a rhythm-input battle rack: it owns an AppBattleRackPhrase, passes touch,
 * tap, flick and long-tap input to it while the side is neither halted nor paused, and gets judged
 * results back through SetSuccess and SetMiss. Each judgement updates counters, chain streaks,
 * examiner value, tension and score at once, and queues a stDelayResult that Execution replays
 * over the next frames as a judgement popup, then a score popup and chain integrity effects. The
 * EnemyMode flag makes the same class serve the enemy side, where input handling, pooled effects
 * and fever overlays are skipped. Loading runs as a time-sliced coroutine, and a process must be
 * set up with SetupPhraseData before PlayStart. CreateSuspendData and ResumePhrase save and
 * restore a process, and the static Skip methods finish the remaining processes and waves without
 * play.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs as a task registered with aeObjectTaskManager in the constructor; the task framework drives
/// the Load, Pause and Execution overrides, and UnRegist removes it again.
/// </summary>
public class AppBattleRackPhraseController : aeObjectTaskExtend
{
    /// <summary>
    /// Only Wait exists; SetFunc maps it to StateWait, which takes no action on either message.
    /// </summary>
    private enum eState
    {
        Wait
    }

    /// <summary>
    /// Tracks which fevering overlay the Begin methods have started on the panel. AggressiveFadeOut
    /// is the state in which Execution lowers the overlay opacity each frame until it reaches zero
    /// and returns to Wait.
    /// </summary>
    private enum eFeverState
    {
        Wait = 0,
        AggressiveActive = 1,
        AggressiveFadeOut = 2,
        ConfidenceActive = 3,
        FeverActive = 4,
    }

    /// <summary>
    /// Bit indices into m_flag, passed as ints to On, Off, Set and Check, so each member needs its
    /// own number.
    /// </summary>
    private enum eFlag
    {
        Halt = 0,
        Simultaneous = 1,
        SystemPause = 2,
        EnemyMode = 3,

        CutInEnemy = 4,
        CutInExaminer = 5,
        CutInEnemyPlFast = 6,
        CutInEnemyEmFast = 7,

        /// <summary>
        /// Saved in and restored from SuspendData as cut_in_enemy and cut_in_examiner, and cleared
        /// by InitBattle.
        /// </summary>
        CutInEnemySucceeded = 8,
        CutInExaminerSucceeded = 9,

        /// <summary>
        /// Set by ResumePhrase so that the next PlayStart keeps the restored state instead of
        /// clearing counters and restarting the phrase.
        /// </summary>
        ResumePhrase = 10,

        PlayStart = 11,
        DisableCutIn = 12,
        DisableCombo = 13,
        /// <summary>
        /// Player-only auto play: SetSuccess forces a fixed judgement value, breaks streaks and
        /// hides the chain counters, and Execution skips the integrity effects.
        /// </summary>
        AutoGood = 14,

        /// <summary>
        /// Guards FeverPlay so the panel fever animation starts only once; FeverPlayEnd clears it
        /// when that animation ends.
        /// </summary>
        FeverPlayIng = 15,
    }

    /// <summary>
    /// Current and best streak lengths for excellent, good and miss judgements. An excellent
    /// extends both the excellent and the good streak, a good breaks only the excellent streak, and
    /// a miss breaks both. For the sequence E, E, G, M the excellent streak goes 1, 2, 0, 0, the
    /// good streak 1, 2, 3, 0 and the miss streak 0, 0, 0, 1, leaving maxima of 2, 3 and 1.
    /// </summary>
    public struct stChainInfo
    {
        public int m_excellent_chain_count;
        public int m_good_chain_count;
        public int m_miss_chain_count;

        public int m_excellent_chain_max_count;
        public int m_good_chain_max_count;
        public int m_miss_chain_max_count;

        public stChainInfo(int excellent_chain_count, int good_chain_count, int miss_chain_count,
         int excellent_chain_max_count, int good_chain_max_count, int miss_chain_max_count)
        {
            m_excellent_chain_count = excellent_chain_count;
            m_good_chain_count = good_chain_count;
            m_miss_chain_count = miss_chain_count;
            m_excellent_chain_max_count = excellent_chain_max_count;
            m_good_chain_max_count = good_chain_max_count;
            m_miss_chain_max_count = miss_chain_max_count;
        }

        /// <summary>
        /// Zeroes the maxima as well, unlike ResetChain; InitBattle uses it at the start of a
        /// battle.
        /// </summary>
        public void Clear()
        {
            m_excellent_chain_count = 0;
            m_good_chain_count = 0;
            m_miss_chain_count = 0;
            m_excellent_chain_max_count = 0;
            m_good_chain_max_count = 0;
            m_miss_chain_max_count = 0;
        }

        /// <summary>
        /// Breaks every running streak but keeps the best values, as SetSuccess does under
        /// AutoGood.
        /// </summary>
        public void ResetChain()
        {
            m_excellent_chain_count = 0;
            m_good_chain_count = 0;
            m_miss_chain_count = 0;
        }

        /// <summary>
        /// Adds chain_count to both the excellent and the good streak, clears the miss streak, then
        /// raises each maximum that its streak now exceeds.
        /// </summary>
        public void AddExcellentChain(int chain_count = 1)
        {
            m_excellent_chain_count += chain_count;
            m_good_chain_count += chain_count;
            m_miss_chain_count = 0;

            if (m_excellent_chain_count > m_excellent_chain_max_count)
            {
                m_excellent_chain_max_count = m_excellent_chain_count;
            }

            if (m_good_chain_count > m_good_chain_max_count)
            {
                m_good_chain_max_count = m_good_chain_count;
            }
        }

        /// <summary>
        /// A good keeps the good streak going but breaks the excellent and miss streaks; only the
        /// good maximum can change.
        /// </summary>
        public void AddGoodChain(int chain_count = 1)
        {
            m_excellent_chain_count = 0;
            m_good_chain_count += chain_count;
            m_miss_chain_count = 0;

            if (m_good_chain_count > m_good_chain_max_count)
            {
                m_good_chain_max_count = m_good_chain_count;
            }
        }

        /// <summary>
        /// A miss breaks both success streaks; only the miss maximum can change.
        /// </summary>
        public void AddMissChain(int chain_count = 1)
        {
            m_excellent_chain_count = 0;
            m_good_chain_count = 0;
            m_miss_chain_count += chain_count;

            if (m_miss_chain_count > m_miss_chain_max_count)
            {
                m_miss_chain_max_count = m_miss_chain_count;
            }
        }

        public int GetExcellentChainCount() { return m_excellent_chain_count; }
        public int GetGoodChainCount() { return m_good_chain_count; }
        public int GetMissChainCount() { return m_miss_chain_count; }
        public int GetExcellentChainMaxCount() { return m_excellent_chain_max_count; }
        public int GetGoodChainMaxCount() { return m_good_chain_max_count; }
        public int GetMissChainMaxCount() { return m_miss_chain_max_count; }
    }

    /// <summary>
    /// A judgement queued by SetSuccess or SetMiss for Execution to show later. time counts frames
    /// down from 2: at 0 the player side plays the judgement popup, and at -1 the score popup and
    /// integrity effects follow and the entry is removed.
    /// </summary>
    private struct stDelayResult
    {
        public int time;
        public AppBattleRule.InputResult result;
        public int point;
        public float element_bonus;
        /// <summary>
        /// Chain indices read from the on-screen chain counters when the judgement was made;
        /// Execution passes these values to the integrity effects, not the indices current at
        /// display time.
        /// </summary>
        public int exllecnt_chain_index;
        public int good_chain_index;
        public AppBattleRackPoint.eGesture gesture;
        public AppBattleRackPoint.eGesture miss_input;
        public float segment_time;
        public bool bFlying;
        public bool bUpExValue;
        /// <summary>
        /// Value point rate from AppBattleRule.GetValuePointRate, filled in only for player
        /// successes and passed on to the judgement popup.
        /// </summary>
        public float rate;
        public Vector3 guide_position;
    }

    /// <summary>
    /// Starting sizes of the effect and popup pools. The integrity effect, touch judgement and long
    /// tap pools grow on demand when every entry is busy, while the input timing pool stays at this
    /// size.
    /// </summary>
    private const int EXCELLENT_INTEGRITY_EFFECT_NUM = 8;
    private const int GOOD_INTEGRITY_EFFECT_NUM = 8;
    private const int INPUT_TIMING_EFFECT_NUM = 6;
    private const int MAX_TOUCH_JUDGEMENT = 8;
    private const int MAX_LONG_TAP = 1;
    private const float FEVER_PAUSE_TIME = 1f;
    private const int MAX_COMBO_BONUS = 4;
    /// <summary>
    /// Seconds the fevering overlay takes to fade from full opacity to zero.
    /// </summary>
    private const float FEVER_FADE_TIME = 0.3f;

    private AppBattleRackPhraseController.eState m_state;
    private AppBattleRackPhrase m_phrase;
    private aeFlag m_flag;

    /// <summary>
    /// Set to 1 by SetupPhraseData and compared against 1 by IsChkEnd.
    /// </summary>
    private int m_phrase_num;
    /// <summary>
    /// One entry per touch id 0 to 3, set when the phrase rejected a touch at its start so that its
    /// moves are ignored until it ends; ids outside that range are never marked.
    /// </summary>
    private bool[] m_invalid_touch_id;
    private int[] m_enemy_points;
    /// <summary>
    /// Longest path time of the current phrase; the player controller hands it to the enemy
    /// controller as shape_time.
    /// </summary>
    private float m_long_phrase_time;

    /// <summary>
    /// Input count summed over every process, used as the divisor for examiner value steps and
    /// passed to the tension and score rules.
    /// </summary>
    private int m_total_input_count;
    /// <summary>
    /// Kept within 0 to 1, raised only by excellent judgements and saved in suspend data.
    /// </summary>
    private float m_examiner_value;
    private int m_examiner_value_count;
    /// <summary>
    /// Consecutive success and miss runs; each one resets the other, and they are passed to
    /// AddTensionFromInputResult.
    /// </summary>
    private int m_continuity_success_count;
    private int m_continuity_miss_count;
    private AppBattleRackPhraseController.stChainInfo m_chain_info;

    /// <summary>
    /// m_success_count and m_total_excellent_count run across processes and feed
    /// GetTotalExcellentRate, while the four per-process counters below are zeroed by
    /// ClearProcessResult and summed by GetRemainInputCount.
    /// </summary>
    private int m_success_count;
    private int m_total_excellent_count;
    private int m_excellent_count;
    private int m_good_count;
    private int m_input_miss_count;
    private int m_noinput_miss_count;

    /// <summary>
    /// Score of this side when the process started, stored by ClearProcessResult so GetProcessScore
    /// can return the gain.
    /// </summary>
    private int m_prev_point;
    private aeList<AppBattleRackExcellentIntegrityEffect> m_excellent_integrity_effect;
    private aeList<AppBattleRackIntegrityEffect> m_good_integrity_effect;
    private AppBattleInputTimingEffectComponent[] m_input_timing_effect;

    /// <summary>
    /// Streak offsets that choose the message tier in SelectSerif; a success raises the success
    /// offset and zeroes the miss offset, and a miss does the reverse.
    /// </summary>
    private int m_success_msg_ofs;
    private int m_miss_msg_ofs;
    private AppBattleUnitSerifComponent m_unit_serif_component;
    private AppBattleUnitSerifComponent m_exam_serif_component;
    /// <summary>
    /// Message tiers: three per list on the player side and one per unit list on the enemy side,
    /// where the examiner lists are not created.
    /// </summary>
    private System.Collections.Generic.List<string>[] m_unit_good_msgs;
    private System.Collections.Generic.List<string>[] m_unit_bad_msgs;
    private System.Collections.Generic.List<string>[] m_exam_good_msgs;
    private System.Collections.Generic.List<string>[] m_exam_bad_msgs;

    private aeList<AppBattleInputResultComponent> m_touch_judgement_components;
    private aeList<AppBattleLongTapComponent> m_long_tap_components;

    private aeCoroutine m_coroutine;
    private AppBattleTutorialBase m_tutorial;

    private AppBattleRackPhraseController.eFeverState m_fever_eff_proc;

    /// <summary>
    /// Judgements still waiting to be shown; Execution counts them down and IsComplete reports
    /// false while any remain.
    /// </summary>
    private aeList<stDelayResult> m_delay_result_list;

    /// <summary>
    /// Static, so a true value found by IsTutorial is shared by every controller; nothing in this
    /// class sets it back to false.
    /// </summary>
    static private bool m_bTutorial = false;

    /// <summary>
    /// Registers the task at once and builds the effect pools synchronously on the player side
    /// only, so in enemy mode the integrity effect lists and timing effects stay null and the
    /// methods using them check for null or enemy mode. The phrase itself is created later, in
    /// InitializeCoroutine.
    /// </summary>
    public AppBattleRackPhraseController(bool bEnemyMode)
    {
        aeObjectTaskManager.GetInstance().RegistTask(this, 15, true, "PhraseCtrl");
        m_phrase = null;

        m_state = AppBattleRackPhraseController.eState.Wait;
        m_flag = new aeFlag();
        m_flag.Clear();
        m_flag.Set((int)AppBattleRackPhraseController.eFlag.EnemyMode, bEnemyMode);

        m_enemy_points = null;
        m_invalid_touch_id = new bool[4];
        for (int i = 0; i < m_invalid_touch_id.Length; i++)
        {
            m_invalid_touch_id[i] = false;
        }

        if (this.IsEnemyMode() == false)
        {
            // Auto mode comes from saved local settings; SetAutoGood would ignore the call in
            // enemy mode anyway.
            this.SetAutoGood(AppLocalDataContainer.GetInstance().GetAutoMode() != 0);

            m_excellent_integrity_effect = new aeList<AppBattleRackExcellentIntegrityEffect>(EXCELLENT_INTEGRITY_EFFECT_NUM);
            for (int i = 0; i < EXCELLENT_INTEGRITY_EFFECT_NUM; i++)
            {
                AppBattleRackExcellentIntegrityEffect effect = new AppBattleRackExcellentIntegrityEffect();
                effect.Create();
                m_excellent_integrity_effect.Add(effect);
            }
            m_good_integrity_effect = new aeList<AppBattleRackIntegrityEffect>(GOOD_INTEGRITY_EFFECT_NUM);
            for (int i = 0; i < GOOD_INTEGRITY_EFFECT_NUM; i++)
            {
                AppBattleRackIntegrityEffect effect = new AppBattleRackIntegrityEffect();
                effect.Create();
                m_good_integrity_effect.Add(effect);
            }

            m_input_timing_effect = new AppBattleInputTimingEffectComponent[INPUT_TIMING_EFFECT_NUM];
            for (int i = 0; i < m_input_timing_effect.Length; i++)
            {
                // Each timing effect is a copy of the EffectAnim prefab parented under the rack
                // object at unit local scale; Dispose deletes these game objects.
                GameObject obj = aeGameObject.Copy<GameObject>(AppBattleObject.GetBattleResource().GetResource<GameObject>("Prefabs/Battle/EffectAnim"));
                aeGameObject.AddChild(AppBattleObject.GetRackObject(), obj);
                aeGameObject.SetLocalScale(obj, Vector3.one);
                m_input_timing_effect[i] = aeGameObject.GetComponent<AppBattleInputTimingEffectComponent>(obj);
                m_input_timing_effect[i].Initialize();
            }
        }
        m_tutorial = null;
        m_delay_result_list = new aeList<stDelayResult>(10);
    }

    /// <summary>
    /// Starts InitializeCoroutine; LoadExecution polls it and reports load completion once it has
    /// ended.
    /// </summary>
    public override void LoadInitializeProcess()
    {
        base.LoadInitializeProcess();
        m_coroutine = aeCoroutine.Execution(InitializeCoroutine(), false);
    }

    public override void LoadExecution()
    {
        base.LoadExecution();
        if (m_coroutine != null)
        {
            // An aborted load is handled like a finished one, so base.LoadCompleted runs in both
            // cases and the coroutine is released once.
            if (m_coroutine.IsEnd() || m_coroutine.IsAbort())
            {
                m_coroutine.Delete();
                m_coroutine = null;
                base.LoadCompleted();
            }
        }
    }

    /// <summary>
    /// True only when the task has finished loading and the phrase it created also reports loaded.
    /// </summary>
    public bool IsLoadComplete()
    {
        bool ret = false;
        if (base.HasLoaded())
        {
            ret = m_phrase.HasLoaded();
        }
        return ret;
    }

    /// <summary>
    /// Spreads setup over frames with a 10 ms budget: after each costly step it yields if more than
    /// limit_time seconds of real time have passed since the last yield, then restarts the clock.
    /// After every component exists it yields once more and keeps yielding until the phrase reports
    /// loaded, which is what ends the load.
    /// </summary>
    private IEnumerator InitializeCoroutine()
    {
        float time = Time.realtimeSinceStartup;
        float limit_time = 0.010f;

        bool bEnemyMode = this.IsEnemyMode();
        m_phrase = new AppBattleRackPhrase(this, bEnemyMode);
        if (Time.realtimeSinceStartup - time > limit_time)
        {
            yield return null;
            time = Time.realtimeSinceStartup;
        }


        m_total_input_count = 0;
        m_examiner_value = 0;
        m_examiner_value_count = 0;

        // The examiner serif is fetched and hidden on both sides.
        m_exam_serif_component = AppBattleObject.GetSerifComponent().GetExaminerSerifComponent();
        m_exam_serif_component.SetActive(false);

        // The player side gets four three-tier message arrays plus pre-built touch judgement and
        // long tap pools; the enemy side gets one tier each for good and bad messages and no
        // pools.
        if (bEnemyMode == false)
        {
            AppBattleObject.GetSerifComponent().SetActive(true);
            m_unit_serif_component = AppBattleObject.GetSerifComponent().GetPlayerSerifComponent();
            m_unit_serif_component.SetActive(false);

            m_unit_good_msgs = new System.Collections.Generic.List<string>[3];
            m_unit_bad_msgs = new System.Collections.Generic.List<string>[3];
            m_exam_good_msgs = new System.Collections.Generic.List<string>[3];
            m_exam_bad_msgs = new System.Collections.Generic.List<string>[3];

            m_touch_judgement_components = new aeList<AppBattleInputResultComponent>(MAX_TOUCH_JUDGEMENT);

            for (int i = 0; i < MAX_TOUCH_JUDGEMENT; i++)
            {
                m_touch_judgement_components.Add(CreateTouchJudgementComponent());
                if (Time.realtimeSinceStartup - time > limit_time)
                {
                    yield return null;
                    time = Time.realtimeSinceStartup;
                }
            }

            m_long_tap_components = new aeList<AppBattleLongTapComponent>(MAX_LONG_TAP);

            for (int i = 0; i < MAX_LONG_TAP; i++)
            {
                m_long_tap_components.Add(CreateLongTapComponent());
                if (Time.realtimeSinceStartup - time > limit_time)
                {
                    yield return null;
                    time = Time.realtimeSinceStartup;
                }
            }
        }
        else
        {
            m_unit_serif_component = AppBattleObject.GetSerifComponent().GetEnemySerifComponent();
            m_unit_serif_component.SetActive(false);

            m_unit_good_msgs = new System.Collections.Generic.List<string>[1];
            m_unit_bad_msgs = new System.Collections.Generic.List<string>[1];
        }
        SetState((int)eState.Wait);

        yield return null;

        while (true)
        {
            if (m_phrase.HasLoaded())
            {
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Clones the InputResult prefab and returns its component after Setup; used for the initial
    /// pool and whenever GetTouchJudgementComponent finds none free.
    /// </summary>
    private AppBattleInputResultComponent CreateTouchJudgementComponent()
    {
        GameObject obj = aeGameObject.Copy<GameObject>(AppBattleObject.GetBattleResource().GetResource<GameObject>("Prefabs/Battle/Input/InputResult"));
        AppBattleInputResultComponent comp = aeGameObject.GetComponent<AppBattleInputResultComponent>(obj);
        comp.Setup();
        return comp;
    }

    private AppBattleLongTapComponent CreateLongTapComponent()
    {
        GameObject obj = aeGameObject.Copy<GameObject>(AppBattleObject.GetBattleResource().GetResource<GameObject>("Prefabs/Battle/Input/LongTap"));
        AppBattleLongTapComponent comp = aeGameObject.GetComponent<AppBattleLongTapComponent>(obj);
        comp.Setup();
        return comp;
    }

    /// <summary>
    /// Empties and drops each message list but keeps the arrays, so GetSerifDataFromMasterData can
    /// allocate fresh lists into the same slots.
    /// </summary>
    private void ClearSerifData()
    {
        if (m_unit_good_msgs != null)
        {
            for (int i = 0; i < m_unit_good_msgs.Length; i++)
            {
                if (m_unit_good_msgs[i] != null)
                {
                    m_unit_good_msgs[i].Clear();
                    m_unit_good_msgs[i] = null;
                }
            }
        }

        if (m_unit_bad_msgs != null)
        {
            for (int i = 0; i < m_unit_bad_msgs.Length; i++)
            {
                if (m_unit_bad_msgs[i] != null)
                {
                    m_unit_bad_msgs[i].Clear();
                    m_unit_bad_msgs[i] = null;
                }
            }
        }

        if (m_exam_good_msgs != null)
        {
            for (int i = 0; i < m_exam_good_msgs.Length; i++)
            {
                if (m_exam_good_msgs[i] != null)
                {
                    m_exam_good_msgs[i].Clear();
                    m_exam_good_msgs[i] = null;
                }
            }
        }

        if (m_exam_bad_msgs != null)
        {
            for (int i = 0; i < m_exam_bad_msgs.Length; i++)
            {
                if (m_exam_bad_msgs[i] != null)
                {
                    m_exam_bad_msgs[i].Clear();
                    m_exam_bad_msgs[i] = null;
                }
            }
        }
    }

    /// <summary>
    /// Splits the master's good or bad messages evenly over the tiers of list_array, in order. With
    /// 10 messages and 3 tiers each tier reads 3, so indexes 0 to 8 are read and index 9 is not;
    /// with fewer messages than tiers every tier stays empty. Null or empty strings are skipped, so
    /// a tier can end up shorter, and lists already present are appended to rather than replaced.
    /// </summary>
    private void GetSerifDataFromMasterData(AppWavemsgMasterData master, ref List<string>[] list_array, bool bGood)
    {
        if (master == null || list_array == null)
        {
            return;
        }
        List<string> list = bGood ? master.GetGoodMsgs() : master.GetBadMsgs();
        if (list == null)
        {
            return;
        }
        int array_count = list_array.Length;
        int one_array_count = list.Count / array_count;
        int id = 0;
        for (int i = 0; i < array_count; i++)
        {
            if (list_array[i] == null)
            {
                list_array[i] = new List<string>(one_array_count);
            }
            for (int j = 0; j < one_array_count; j++)
            {
                string message = list[id];
                if (string.IsNullOrEmpty(message) == false)
                {
                    list_array[i].Add(message);
                }
                id++;
            }
        }
    }

    public void CreateSerifData()
    {
    }

    /// <summary>
    /// Resets the battle-wide counters and cut-in flags. The player score resumes from the
    /// continue-previous score of the current wave while the enemy score starts at 0, and both
    /// on-screen chain counters and m_chain_info are cleared.
    /// </summary>
    public void InitBattle()
    {
        m_success_count = 0;
        m_total_input_count = 0;
        m_examiner_value = 0;
        m_examiner_value_count = 0;
        m_total_excellent_count = 0;
        m_flag.Off((int)AppBattleRackPhraseController.eFlag.CutInEnemy);
        m_flag.Off((int)AppBattleRackPhraseController.eFlag.CutInExaminer);
        m_flag.Off((int)AppBattleRackPhraseController.eFlag.CutInEnemyPlFast);
        m_flag.Off((int)AppBattleRackPhraseController.eFlag.CutInEnemyEmFast);
        m_flag.Off((int)AppBattleRackPhraseController.eFlag.CutInEnemySucceeded);
        m_flag.Off((int)AppBattleRackPhraseController.eFlag.CutInExaminerSucceeded);
        if (this.IsEnemyMode() == false)
        {
            AppBattleObject.GetPlayerScoreController().SetRandomMode(false);
            AppBattleObject.GetPlayerScoreController().SetVal(AppBattleData.GetContinuePreviousScore(AppBattleData.GetWaveIndex()));
            AppBattleObject.GetUnitController().SetScore(AppBattleData.GetContinuePreviousScore(AppBattleData.GetWaveIndex()));
        }
        else
        {
            AppBattleObject.GetEnemyScoreController().SetRandomMode(false);
            AppBattleObject.GetEnemyScoreController().SetVal(0);
            AppBattleObject.GetEnemyUnitController().SetScore(0);
        }
        AppBattleObject.GetGoodChain().Reset();
        AppBattleObject.GetExcellentChain().Reset();
        m_chain_info.Clear();
    }

    protected override void ParamInitialize()
    {
    }

    protected override void StateInitialize()
    {
        base.StateInitialize();
    }

    /// <summary>
    /// Removes this task, the phrase and the integrity effect tasks from their managers; Dispose
    /// releases the objects separately.
    /// </summary>
    public void UnRegist()
    {
        aeObjectTaskManager.GetInstance().UnRegist(GetTaskId());

        if (m_phrase != null)
        {
            m_phrase.UnRegist();
        }

        if (m_excellent_integrity_effect != null)
        {
            for (int i = 0; i < m_excellent_integrity_effect.GetCount(); i++)
            {
                m_excellent_integrity_effect[i].UnRegist();
            }
        }

        if (m_good_integrity_effect != null)
        {
            for (int i = 0; i < m_good_integrity_effect.GetCount(); i++)
            {
                m_good_integrity_effect[i].UnRegist();
            }
        }
    }

    /// <summary>
    /// Releases the phrase, pooled integrity effects, timing effect game objects, touch judgement
    /// references, message lists, tutorial and delay queue. m_flag is nulled first, so no method
    /// that reads a flag may run after this.
    /// </summary>
    public override void Dispose()
    {
        base.Dispose();

        m_flag = null;

        if (m_phrase != null)
        {
            m_phrase.Dispose();
            m_phrase = null;
        }

        if (m_excellent_integrity_effect != null)
        {
            for (int i = 0; i < m_excellent_integrity_effect.GetCount(); i++)
            {
                m_excellent_integrity_effect[i].Dispose();
                m_excellent_integrity_effect[i] = null;
            }
            m_excellent_integrity_effect = null;
        }

        if (m_good_integrity_effect != null)
        {
            for (int i = 0; i < m_good_integrity_effect.GetCount(); i++)
            {
                m_good_integrity_effect[i].Dispose();
                m_good_integrity_effect[i] = null;
            }
            m_good_integrity_effect = null;
        }

        if (m_input_timing_effect != null)
        {
            for (int i = 0; i < m_input_timing_effect.Length; i++)
            {
                m_input_timing_effect[i].SetActive(false);
                aeGameObject.Delete(m_input_timing_effect[i].gameObject);
                m_input_timing_effect[i] = null;
            }
            m_input_timing_effect = null;
        }

        if (m_touch_judgement_components != null)
        {
            for (int i = 0; i < m_touch_judgement_components.GetCount(); i++)
            {
                m_touch_judgement_components[i] = null;
            }

            m_touch_judgement_components = null;
        }

        ClearSerifData();

        m_invalid_touch_id = null;

        if (m_tutorial != null)
        {
            m_tutorial.Dispose();
            m_tutorial = null;
        }

        if (m_delay_result_list != null)
        {
            m_delay_result_list.Dispose();
            m_delay_result_list = null;
        }

        m_unit_serif_component = null;
        m_exam_serif_component = null;
    }

    public float GetLongPhraseTime()
    {
        return m_long_phrase_time;
    }

    public bool IsPlayMarker()
    {
        return m_phrase != null && m_phrase.IsPlayMarker();
    }

    public bool IsPlayStart()
    {
        return m_flag.Check((int)AppBattleRackPhraseController.eFlag.PlayStart);
    }

    public void ResetPlayStart()
    {
        m_flag.Off((int)AppBattleRackPhraseController.eFlag.PlayStart);
    }

    /// <summary>
    /// Sets PlayStart. If ResumePhrase is pending it only consumes that flag, keeping the restored
    /// counters and phrase position; otherwise it zeroes the per-process counters, stores the score
    /// baseline and starts the phrase.
    /// </summary>
    public void PlayStart()
    {
        m_flag.On((int)AppBattleRackPhraseController.eFlag.PlayStart);
        if (m_flag.Check((int)AppBattleRackPhraseController.eFlag.ResumePhrase))
        {
            m_flag.Off((int)AppBattleRackPhraseController.eFlag.ResumePhrase);
            return;
        }
        ClearProcessResult();
        m_phrase.PlayStart();
    }

    /// <summary>
    /// Zeroes the per-process counters and stores the current score of this side in m_prev_point as
    /// the baseline for GetProcessScore.
    /// </summary>
    private void ClearProcessResult()
    {
        m_continuity_success_count = 0;
        m_continuity_miss_count = 0;
        m_excellent_count = 0;
        m_good_count = 0;
        m_input_miss_count = 0;
        m_noinput_miss_count = 0;
        m_prev_point = IsEnemyMode() ? AppBattleObject.GetEnemyScoreController().GetVal() : AppBattleObject.GetPlayerScoreController().GetVal();
    }

    /// <summary>
    /// Restores a suspended process. Without an argument the saved data for this side comes from
    /// AppBattleData, and if that is also null nothing changes. Both sides then resume the phrase,
    /// restore counters, chain info and cut-in flags, and set ResumePhrase so the next PlayStart
    /// does not reset them.
    /// </summary>
    public void ResumePhrase(AppBattleRackPhrase.SuspendData suspend = null)
    {
        if (suspend == null)
        {
            suspend = IsEnemyMode() ? AppBattleData.GetEnemyPhraseData() : AppBattleData.GetPlayerPhraseData();
        }

        if (suspend != null)
        {
            if (this.IsEnemyMode() == false)
            {
                AppBattleUnit unit = AppBattleObject.GetUnitController().GetMainUnit();
                // On the player side tension is set directly, then resumed along with condition
                // and fever data, and the on-screen chains are restored; the enemy side only
                // resumes tension.
                unit.SetTension(suspend.tension, false);
                unit.ResumeTension(suspend.tension, suspend.condition, suspend.prev_condition, suspend.fever_remain);
                AppBattleObject.GetUnitController().SetScore(suspend.score);
                AppBattleObject.GetPlayerScoreController().SetVal(suspend.score);
                AppBattleObject.GetExcellentChain().SetVal(suspend.excellent_chain_count);
                AppBattleObject.GetGoodChain().SetVal(suspend.good_chain_count);
                SetChainInfo(
                    suspend.excellent_chain_count,
                    suspend.good_chain_count,
                    suspend.miss_chain_count,
                    suspend.excellent_chain_max_count,
                    suspend.good_chain_max_count,
                    suspend.miss_chain_max_count);
            }
            else
            {
                AppBattleUnit unit = AppBattleObject.GetEnemyUnitController().GetMainUnit();
                unit.ResumeTension(suspend.tension, suspend.condition, suspend.prev_condition, suspend.fever_remain);
                AppBattleObject.GetEnemyUnitController().SetScore(suspend.score);
                AppBattleObject.GetEnemyScoreController().SetVal(suspend.score);
            }

            m_phrase.ResumePhrase(suspend);
            m_examiner_value = suspend.examiner_value;
            m_examiner_value_count = suspend.examiner_value_count;
            m_total_excellent_count = suspend.total_excellent_count;
            m_success_count = suspend.total_success_count;

            m_excellent_count = suspend.excellent_count;
            m_good_count = suspend.good_count;
            m_input_miss_count = suspend.miss_count;
            m_noinput_miss_count = suspend.not_input_count;
            
            SetChainInfo(
                suspend.excellent_chain_count,
                suspend.good_chain_count,
                suspend.miss_chain_count,
                suspend.excellent_chain_max_count,
                suspend.good_chain_max_count,
                suspend.miss_chain_max_count);

            m_flag.Set((int)eFlag.CutInEnemySucceeded, suspend.cut_in_enemy);
            m_flag.Set((int)eFlag.CutInExaminerSucceeded, suspend.cut_in_examiner);
            m_flag.On((int)eFlag.ResumePhrase);
        }
    }

    /// <summary>
    /// Replaces the whole chain record, current and best values alike.
    /// </summary>
    public void SetChainInfo (
        int excellent_chain_count,
        int good_chain_count,
        int miss_chain_count,
        int excellent_chain_max_count,
        int good_chain_max_count,
        int miss_chain_max_count)
    {
        m_chain_info = new stChainInfo(
                    excellent_chain_count,
                    good_chain_count,
                    miss_chain_count,
                    excellent_chain_max_count,
                    good_chain_max_count,
                    miss_chain_max_count);
    }

    public void StartCreatePointPosition()
    {
        if (m_phrase != null)
        {
            m_phrase.StartCreatePointPosition();
        }
    }

    /// <summary>
    /// Reports true when no phrase exists, as IsMeshPathAppearComplete and IsGuideIdling also do,
    /// so callers waiting on these do not block.
    /// </summary>
    public bool IsCompleteCreatePointPosition()
    {
        bool ret = true;
        if (m_phrase != null)
        {
            ret = m_phrase.IsCompleteCreatePointPosition();
        }
        return ret;
    }

    public bool IsHalt()
    {
        return m_flag.Check((int)AppBattleRackPhraseController.eFlag.Halt);
    }

    /// <summary>
    /// Applies a halt change and returns true only when the state actually changes; it returns
    /// false with no effect if the phrase does not exist yet or the requested state equals the
    /// current one. Halting the player side also cancels touches, so none stays held across the
    /// halt.
    /// </summary>
    public bool SetHalt(bool bHalt)
    {
        bool ret = false;
        if (m_phrase == null)
        {
            return ret;
        }
        if (m_flag.Check((int)AppBattleRackPhraseController.eFlag.Halt))
        {
            if (bHalt)
            {
                return ret;
            }
        }
        else
        {
            if (bHalt == false)
            {
                return ret;
            }
        }

        if (m_phrase != null)
        {
            m_phrase.SetHalt(bHalt);
        }

        m_flag.Set((int)eFlag.Halt, bHalt);
        if (bHalt && this.IsEnemyMode() == false)
        {
            OnTouchCancel();
        }

        ret = true;
        return ret;
    }
    /// <summary>
    /// A process counts as complete only when the phrase is done, no queued judgement is still
    /// waiting to be shown and no integrity effect is still in use, so completion waits for the
    /// last judgements to finish displaying.
    /// </summary>
    public bool IsComplete()
    {
        bool ret = true;
        ret = m_phrase.IsComplete();
        if (ret == true)
        {
            if (m_delay_result_list.GetCount() > 0 || this.IsUseIntegrityEffect())
            {
                ret = false;
                return ret;
            }
        }
        return ret;
    }

    private bool IsSimultaneous()
    {
        return false;
    }
    /// <summary>
    /// Sets up the current process for both sides. The player side goes first so its longest path
    /// time can be passed to the enemy as shape_time: an enemy path of 8 s against a player path of
    /// 10 s gives MulDefSpeed a rate of 0.8. With both bMeshAppear and bMeshAppearSkip the path
    /// appearance is skipped on both sides and the player guide is shown at once.
    /// </summary>
    public static void SetupPhraseDataInBattle(bool bMeshAppearSkip = false, bool bMeshAppear = true)
    {
        AppBattleRackPhraseController phrase = AppBattleObject.GetRackPhraseController();
        AppBattleRackPhraseController phrase_enemy = AppBattleObject.GetRackPhraseControllerForEnemy();
        if (phrase != null)
        {
            int process = AppBattleData.GetProcessIndex();
            phrase.SetupPhraseData(process, -1f, bMeshAppear);

            phrase.InitializeTutorial();
            
            if (phrase_enemy != null)
            {
                phrase_enemy.SetupPhraseData(process, phrase.GetLongPhraseTime(), bMeshAppear);
            }
            if (bMeshAppear)
            {
                if (bMeshAppearSkip)
                {
                    phrase.MeshPathAppearSkip();
                    // phrase_enemy is checked for null here, as in the setup call above.
                    if (phrase_enemy != null)
                    {
                        phrase_enemy.MeshPathAppearSkip();
                    }
                    phrase.SetGuideActive(true, false, false);
                }
            }
        }
    }

    /// <summary>
    /// Loads the phrase for process_no and recomputes the total input count over processes 0 up to,
    /// but not including, GetLastProcessIndex. A positive shape_time scales this phrase by its own
    /// longest path time over shape_time, while the default -1 leaves the speed unchanged. The
    /// enemy side also receives the recorded enemy input info, and the player side sets up the
    /// examiner UI.
    /// </summary>
    public void SetupPhraseData(int process_no, float shape_time = -1f, bool bAppearPath = true)
    {
        this.ResetPlayStart();

        AppBattleRackPhraseGenerator.stPhraseWorkData[] master = GetPhraseData(process_no);
        
        // total input count over all processes
        m_total_input_count = 0;
        for (int i = 0; i < AppBattleData.GetLastProcessIndex(); i++)
        {
            m_total_input_count += this.GetProcessInputCount(i);
        }


        m_phrase_num = 1;
        m_long_phrase_time = 0f;
        m_success_msg_ofs = 0;
        m_miss_msg_ofs = 0;

        m_phrase.SetupFromPhraseData(master[process_no], bAppearPath);

        float time = m_phrase.GetLongPathTime();
        if (time > m_long_phrase_time)
        {
            m_long_phrase_time = time;
        }

        if (shape_time > 0)
        {
            float rate = m_long_phrase_time / shape_time;
            m_phrase.MulDefSpeed(rate);
        }

        if (this.IsEnemyMode())
        {
            m_enemy_points = AppBattleData.GetEnemyInputInfo();
            m_phrase.SetEnemyPointArray(m_enemy_points);
        }
        else
        {
            AppBattleUIExaminer ui_examiner = AppBattleObject.GetUIExaminer();
            if (ui_examiner != null)
            {
                ui_examiner.Setup(AppBattleObject.GetThemeComponent(), m_exam_serif_component);
            }
        }
    }
    
    /// <summary>
    /// Outside a tutorial this has no effect; otherwise it creates the tutorial driver on first use
    /// and reinitializes it on each call.
    /// </summary>
    public void InitializeTutorial()
    {
        if (this.IsTutorial() == false)
        {
            return;
        }
        if (m_tutorial == null)
        {
            m_tutorial = new AppBattleTutorial();
        }
        m_tutorial.initialize(this);
    }

    public void StartMeshPathAppear()
    {
        if (m_phrase != null)
        {
            m_phrase.StartMeshPathAppear();
        }
    }

    public void MeshPathAppearSkip()
    {
        if (m_phrase != null)
        {
            m_phrase.MeshPathAppearSkip();
        }
    }

    public bool IsMeshPathAppearComplete()
    {
        bool ret = true;
        if (m_phrase != null)
        {
            ret = m_phrase.IsMeshPathAppearComplete();
        }
        return ret;
    }

    public void SetGuideActive(bool bActive, bool bOnlyBG, bool bFirstAppear)
    {
        if (m_phrase != null)
        {
            m_phrase.SetGuideActive(bActive, bOnlyBG, bFirstAppear);
        }
    }

    public bool IsGuideIdling()
    {
        bool ret = true;
        if (m_phrase != null)
        {
            ret = m_phrase.IsGuideIdling();
        }
        return ret;
    }

    public void SetHide()
    {
        if (m_phrase == null)
        {
            return;
        }
        m_phrase.SetHide();
    }

    /// <summary>
    /// Disables the phrase by fading out its mesh.
    /// </summary>
    public void SetPhraseDisable()
    {
        if (m_phrase == null)
        {
            return;
        }
        m_phrase.SetMeshFadeOut();
    }

    public void SetDisableCombo(bool bDisable)
    {
        m_flag.Set((int)eFlag.DisableCombo, bDisable);
    }

    public bool IsDisableCombo()
    {
        return m_flag.Check((int)eFlag.DisableCombo);
    }

    /// <summary>
    /// Ignored on the enemy side, so AutoGood can only be set for the player.
    /// </summary>
    public void SetAutoGood(bool flag)
    {
        if (this.IsEnemyMode() == false)
        {
            m_flag.Set((int)eFlag.AutoGood, flag);
        }
    }

    public bool IsAutoGood()
    {
        return m_flag.Check((int)eFlag.AutoGood);
    }

    public void SetDisableCutIn(bool bDisable)
    {
        m_flag.Set((int)eFlag.DisableCutIn, bDisable);
    }

    public bool IsDisableCutIn()
    {
        return m_flag.Check((int)eFlag.DisableCutIn);
    }

    public void ChkCutIn()
    {
    }

    /// <summary>
    /// Player only, and only while the task manager is not paused. If the Aggressive overlay is
    /// already showing or fading, it is returned to full opacity without restarting its animation;
    /// from any other state a fresh Aggressive overlay is started.
    /// </summary>
    private void BeginAggressiveMode()
    {
        if (this.IsEnemyMode())
        {
            return;
        }

        if (aeObjectTaskManager.GetInstance().GetPause() == 0)
        {
            switch (m_fever_eff_proc)
            {
                case eFeverState.AggressiveActive:
                case eFeverState.AggressiveFadeOut:
                    {
                        m_fever_eff_proc = eFeverState.AggressiveActive;
                        AppBattleObject.GetPanelSSComponent().SetOpacityFevering(1f);
                    }
                    break;

                default:
                    {
                        m_fever_eff_proc = eFeverState.AggressiveActive;
                        CreateFeverEffect(AppBattleSSViewComponent.eFeverType.Aggressive);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Follows the same pattern as BeginAggressiveMode, except that a fading Aggressive overlay is
    /// replaced by a new Confidence overlay instead of being revived.
    /// </summary>
    private void BeginConfidenceMode()
    {
        if (this.IsEnemyMode())
        {
            return;
        }

        if (aeObjectTaskManager.GetInstance().GetPause() == 0)
        {
            switch (m_fever_eff_proc)
            {
                case eFeverState.ConfidenceActive:
                    {
                        AppBattleObject.GetPanelSSComponent().SetOpacityFevering(1f);
                        m_fever_eff_proc = eFeverState.ConfidenceActive;
                    }
                    break;

                default:
                    {
                        m_fever_eff_proc = eFeverState.ConfidenceActive;
                        CreateFeverEffect(AppBattleSSViewComponent.eFeverType.Confidence);
                    }
                    break;
            }
        }
    }

    private void CreateFeverEffect(AppBattleSSViewComponent.eFeverType state)
    {
        AppBattleObject.GetPanelSSComponent().SetOpacityFevering(1f);
        AppBattleObject.GetPanelSSComponent().PlayFevering(state, null);
    }

    /// <summary>
    /// The phrase is told on both sides and even while paused; the fever panel animation and
    /// overlay are player only and skipped during a pause. FeverPlay starts the fever animation at
    /// most once until it ends, and the overlay is created only when not already in FeverActive.
    /// </summary>
    public void BeginFeverMode(AppBattleRackPoint point)
    {
        if (m_phrase != null)
        {
            m_phrase.OnBeginFeverMode(point);
        }

        if (this.IsEnemyMode())
        {
            return;
        }

        if (aeObjectTaskManager.GetInstance().GetPause() == 0)
        {
            FeverPlay();

            switch (m_fever_eff_proc)
            {
                case eFeverState.FeverActive:
                    {
                        m_fever_eff_proc = eFeverState.FeverActive;
                    }
                    break;

                default:
                    {
                        m_fever_eff_proc = eFeverState.FeverActive;
                        CreateFeverEffect(AppBattleSSViewComponent.eFeverType.Fever);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Entering the task pause sets SystemPause and cancels touches; PauseTerminateProcess clears
    /// the flag again.
    /// </summary>
    public override void PauseInitializeProcess()
    {
        base.PauseInitializeProcess();
        BeginPause();
    }

    public override void PauseExecution()
    {
        base.PauseExecution();

        if (this.IsEnemyMode())
        {
            return;
        }
    }

    public override void PauseTerminateProcess()
    {
        base.PauseTerminateProcess();
        m_flag.Off((int)AppBattleRackPhraseController.eFlag.SystemPause);
    }

    /// <summary>
    /// Starts the panel fever animation with FeverPlayEnd as its end callback, unless one is
    /// already running.
    /// </summary>
    private void FeverPlay()
    {
        if (m_flag.Check((int)AppBattleRackPhraseController.eFlag.FeverPlayIng) == false)
        {
            AppBattleObject.GetPanelSSComponent().PlayFever(new AppModuleSSComponent.OnEnd(FeverPlayEnd));

            m_flag.On((int)AppBattleRackPhraseController.eFlag.FeverPlayIng);
        }
    }

    /// <summary>
    /// Runs when the fever animation ends: clears the guard so the next fever can play and stops
    /// the panel fever.
    /// </summary>
    private void FeverPlayEnd()
    {
        m_flag.Off((int)AppBattleRackPhraseController.eFlag.FeverPlayIng);

        AppBattleObject.GetPanelSSComponent().StopFever();
    }

    /// <summary>
    /// Starts the excellent or good integrity effect with chain_index and position, reusing a free
    /// pooled effect. If every pooled effect is busy, a new one is created, added to its pool and
    /// started, so the pool grows to the peak number in use.
    /// </summary>
    private void SetIntegrityEffect(int chain_index, Vector3 position, AppBattleRule.InputResult result)
    {
        AppBattleRackIntegrityEffect effect = (result == AppBattleRule.InputResult.Excellent) ? GetExcellentIntegrityEffect() : GetGoodIntegrityEffect();
        if (effect != null)
        {
            effect.StartMove(chain_index, position);
        }
        else
        {
            if (result == AppBattleRule.InputResult.Excellent)
            {
                AppBattleRackExcellentIntegrityEffect add_effect = new AppBattleRackExcellentIntegrityEffect();
                add_effect.Create();
                m_excellent_integrity_effect.Add(add_effect);
                add_effect.StartMove(chain_index, position);
            }
            else
            {
                AppBattleRackIntegrityEffect add_effect = new AppBattleRackIntegrityEffect();
                add_effect.Create();
                m_good_integrity_effect.Add(add_effect);
                add_effect.StartMove(chain_index, position);
            }
        }
    }

    /// <summary>
    /// Per-frame work: runs the tutorial, advances the queued judgements and, on the player side,
    /// updates the fevering overlay from the main unit's condition.
    /// </summary>
    public override void Execution()
    {
        base.Execution();

        if (m_tutorial != null)
        {
            m_tutorial.Execution();
        }

        if (m_delay_result_list.GetCount() > 0)
        {
            // Walks backward so RemoveAt does not shift entries not yet visited, and writes each
            // changed struct copy back by index. Starting from time 2, an entry reads 1 on the
            // first frame, 0 on the second, when the player side shows its popup and keeps it, and
            // -1 on the third, when the score popup and integrity effects follow and it is
            // removed. On the enemy side it is removed at 0 with nothing shown.
            for (int i = m_delay_result_list.GetCount() - 1; i >= 0; i--)
            {
                var parameter = m_delay_result_list[i];
                if (--parameter.time <= 0)
                {
                    bool bRemove = true;

                    if (this.IsEnemyMode() == false)
                    {
                        switch (parameter.time)
                        {
                            // Miss and None results also reach this point and are removed with no
                            // score popup, since only Excellent and Good have cases.
                            case -1:
                                {
                                    bRemove = true;
                                    switch (parameter.result)
                                    {
                                        case AppBattleRule.InputResult.Excellent:
                                            {
                                                AppBattleObject.GetPlayerGetScoresController().Create(parameter.point, parameter.element_bonus, parameter.guide_position);
                                                if (IsAutoGood() == false)
                                                {
                                                    SetIntegrityEffect(parameter.exllecnt_chain_index, parameter.guide_position, AppBattleRule.InputResult.Excellent);
                                                    SetIntegrityEffect(parameter.good_chain_index, parameter.guide_position, AppBattleRule.InputResult.Good);
                                                }
                                            }
                                            break;
                                        case AppBattleRule.InputResult.Good:
                                            {
                                                AppBattleObject.GetPlayerGetScoresController().Create(parameter.point, parameter.element_bonus, parameter.guide_position);
                                                if (IsAutoGood() == false)
                                                {
                                                    SetIntegrityEffect(parameter.good_chain_index, parameter.guide_position, AppBattleRule.InputResult.Good);
                                                }
                                            }
                                            break;
                                    }
                                }
                                break;
                            case 0:
                                {
                                    bRemove = false;
                                    PlayTouchJudgement(parameter.guide_position, parameter.result, parameter.gesture, parameter.miss_input, parameter.segment_time, parameter.bFlying, parameter.rate);
                                    m_delay_result_list[i] = parameter;
                                }
                                break;
                        }
                    }
                    if (bRemove)
                    {
                        m_delay_result_list.RemoveAt(i);
                    }
                }
                else
                {
                    m_delay_result_list[i] = parameter;
                }
            }
        }

        if (this.IsEnemyMode())
        {
            return;
        }

        // The overlay changes only while the unit is neither in fever nor reporting its fever
        // effect off. FeverReady and FeverMode leave the current overlay as it is, and any other
        // condition starts the fade of whichever overlay is showing.
        AppBattleUnit unit = AppBattleObject.GetUnitController().GetMainUnit();
        AppBattleUnitCondition.eCondition condition = unit.GetCurrentCondition();
        if (unit.IsFeverMode() == false && unit.IsOffFeverEffect() == false)
        {
            switch (condition)
            {
                case AppBattleUnitCondition.eCondition.Aggressive:
                    BeginAggressiveMode();
                    break;
                case AppBattleUnitCondition.eCondition.Confidence:
                    BeginConfidenceMode();
                    break;
                case AppBattleUnitCondition.eCondition.FeverReady:
                case AppBattleUnitCondition.eCondition.FeverMode:
                    break;
                default:
                    if (m_fever_eff_proc != eFeverState.Wait)
                    {
                        m_fever_eff_proc = eFeverState.AggressiveFadeOut;
                    }
                    break;
            }
        }
        // Fades at 1/FEVER_FADE_TIME per second of game time: at 60 frames per second each step
        // removes about 0.056, so from full opacity the overlay stops after roughly 0.3 s, on the
        // first frame that reads zero or below.
        if (m_fever_eff_proc == eFeverState.AggressiveFadeOut && AppBattleObject.GetPanelSSComponent() != null)
        {
            float opacity = AppBattleObject.GetPanelSSComponent().GetOpacityFevering();
            if (opacity <= 0f)
            {
                AppBattleObject.GetPanelSSComponent().StopFevering();
                m_fever_eff_proc = eFeverState.Wait;
            }
            else
            {
                opacity -= (1f / FEVER_FADE_TIME) * aeSpeedRate.GetDeltaTime(aeSpeedRate.eType.GAME);
                AppBattleObject.GetPanelSSComponent().SetOpacityFevering(opacity);
            }
        }
    }

    /// <summary>
    /// Binds the state handler; a state without a case gets a null handler.
    /// </summary>
    protected override void SetFunc(int state)
    {
        aeObjectTaskExtend.StateFunc func = null;
        switch (state)
        {
            case (int)eState.Wait: func = new aeObjectTaskExtend.StateFunc(StateWait); break;
        }

        m_state = (AppBattleRackPhraseController.eState)state;
        m_func = func;
    }

    protected virtual void StateWait(aeObjectTaskExtend.eStateMsg msg)
    {
        switch (msg)
        {
            case eStateMsg.Initialize:
                {
                    if (m_state == eState.Wait)
                    {
                    }

                }
                break;

            case eStateMsg.Execution:
                break;
        }
    }

    /// <summary>
    /// True if any pooled excellent or good integrity effect is still in use, and false on the
    /// enemy side; IsComplete uses it to wait for the effects.
    /// </summary>
    private bool IsUseIntegrityEffect()
    {
        bool is_use = false;
        if (this.IsEnemyMode() == false)
        {
            if (m_excellent_integrity_effect != null)
            {
                for (int i = 0; i < m_excellent_integrity_effect.GetCount(); i++)
                {
                    if (m_excellent_integrity_effect[i].IsUsed())
                    {
                        is_use = true;
                        break;
                    }
                }
            }
            if (m_good_integrity_effect != null && is_use == false)
            {
                for (int i = 0; i < m_good_integrity_effect.GetCount(); i++)
                {
                    if (m_good_integrity_effect[i].IsUsed())
                    {
                        is_use = true;
                        break;
                    }
                }
            }
        }

        return is_use;
    }

    /// <summary>
    /// First free pooled effect, or null when all are in use or the pool was never created;
    /// SetIntegrityEffect creates a new one on null.
    /// </summary>
    private AppBattleRackIntegrityEffect GetExcellentIntegrityEffect()
    {
        AppBattleRackIntegrityEffect ret = null;
        if (m_excellent_integrity_effect != null)
        {
            for (int i = 0; i < m_excellent_integrity_effect.GetCount(); i++)
            {
                if (m_excellent_integrity_effect[i].IsUsed() == false)
                {
                    ret = m_excellent_integrity_effect[i];
                    break;
                }
            }
        }
        return ret;
    }

    private AppBattleRackIntegrityEffect GetGoodIntegrityEffect()
    {
        AppBattleRackIntegrityEffect ret = null;
        if (m_good_integrity_effect != null)
        {
            for (int i = 0; i < m_good_integrity_effect.GetCount(); i++)
            {
                if (m_good_integrity_effect[i].IsUsed() == false)
                {
                    ret = m_good_integrity_effect[i];
                    break;
                }
            }
        }
        return ret;
    }

    /// <summary>
    /// Returns the first inactive timing effect, or null when all six are active or on the enemy
    /// side; unlike the other pools this one does not grow.
    /// </summary>
    public AppBattleInputTimingEffectComponent GetInputTimingEffect()
    {
        AppBattleInputTimingEffectComponent comp = null;
        if (m_input_timing_effect != null)
        {
            for (int i = 0; i < m_input_timing_effect.Length; i++)
            {
                if (m_input_timing_effect[i].IsDeactive())
                {
                    comp = m_input_timing_effect[i];
                    break;
                }
            }
        }
        return comp;
    }

    /// <summary>
    /// Out-of-range ids, negative ones included, are never treated as invalid.
    /// </summary>
    private bool IsInvalidTouch(int touch_id)
    {
        bool ret = false;
        if (touch_id >= 0 && touch_id < m_invalid_touch_id.Length)
        {
            ret = m_invalid_touch_id[touch_id];
        }
        return ret;
    }

    /// <summary>
    /// True when the battle data says tutorial. Otherwise the static cache is checked and, while
    /// still false, refreshed from the phrase, so once any controller's phrase reports a tutorial
    /// the result stays true for every controller.
    /// </summary>
    public bool IsTutorial()
    {
        bool ret = AppBattleData.IsTutorial();
        if (ret == false)
        {
            ret = m_bTutorial;
            if (ret == false && m_phrase != null)
            {
                m_bTutorial = m_phrase.IsTutorial();
                ret = m_bTutorial;
            }
        }
        return ret;
    }

    private bool IsEnemyMode()
    {
        return m_flag.Check((int)AppBattleRackPhraseController.eFlag.EnemyMode);
    }

    /// <summary>
    /// Stops the fevering overlay at once and returns to Wait without the fade.
    /// </summary>
    public void StopFever()
    {
        AppBattleObject.GetPanelSSComponent().StopFevering();
        m_fever_eff_proc = eFeverState.Wait;
    }

    /// <summary>
    /// Lets the phrase fill its part of dst first and adds this controller's state only when that
    /// succeeds. The score comes from the unit controller, and player tension is clamped between 0
    /// and the maximum tension before saving, while enemy tension is saved as it is.
    /// </summary>
    public bool CreateSuspendData(ref AppBattleRackPhrase.SuspendData dst)
    {
        bool ret = false;
        if (m_phrase != null)
        {
            ret = m_phrase.CreateSuspendData(ref dst);
            if (ret)
            {
                dst.cut_in_enemy = m_flag.Check((int)eFlag.CutInEnemySucceeded);
                dst.cut_in_examiner = m_flag.Check((int)eFlag.CutInExaminerSucceeded);
                dst.examiner_value = m_examiner_value;
                dst.examiner_value_count = m_examiner_value_count;
                dst.total_excellent_count = m_total_excellent_count;
                dst.total_success_count = m_success_count;

                dst.excellent_count = m_excellent_count;
                dst.good_count = m_good_count;
                dst.miss_count = m_input_miss_count;
                dst.not_input_count = m_noinput_miss_count;

                dst.excellent_chain_count = m_chain_info.GetExcellentChainCount();
                dst.good_chain_count = m_chain_info.GetGoodChainCount();
                dst.miss_chain_count = m_chain_info.GetMissChainCount();
                dst.excellent_chain_max_count = m_chain_info.GetExcellentChainMaxCount();
                dst.good_chain_max_count = m_chain_info.GetGoodChainMaxCount();
                dst.miss_chain_max_count = m_chain_info.GetMissChainMaxCount();

                AppBattleUnit unit = this.IsEnemyMode() ? AppBattleObject.GetEnemyUnitController().GetMainUnit() : AppBattleObject.GetUnitController().GetMainUnit();
                dst.score = this.IsEnemyMode() ? AppBattleObject.GetEnemyUnitController().GetScore() : AppBattleObject.GetUnitController().GetScore();
                dst.tension = unit.GetTension();
                if (this.IsEnemyMode() == false)
                {
                    dst.tension = Mathf.Clamp(dst.tension, 0f, AppBattleObject.GetMaxTension());
                }
                dst.condition = unit.GetCurrentCondition();
                dst.prev_condition = unit.GetPrevCondition();
                dst.fever_remain = unit.GetFeverRemainCount();
            }
        }
        return ret;
    }

    /// <summary>
    /// SuspendData is a reference type, since ResumePhrase accepts null for it, so
    /// CreateSuspendData fills the object the phrase holds rather than a copy.
    /// </summary>
    public bool CreateTmpSuspendData()
    {
        bool ret = false;
        if (m_phrase != null)
        {
            var data = m_phrase.GetTmpSuspendData();
            ret = this.CreateSuspendData(ref data);
        }
        return ret;
    }

    /// <summary>
    /// Rebuilds the current process from the temporary snapshot: cancels play, sets the phrase up
    /// again with its path shown at once, starts play with fresh counters, then overwrites them
    /// with the snapshot. ResumePhrase sets the ResumePhrase flag for a later PlayStart, but
    /// PlayStart has already run here, so the flag is cleared straight away. Returns false when
    /// there is no phrase or the snapshot is not valid.
    /// </summary>
    public bool ResumeTmpSuspendData()
    {
        bool ret = false;
        if (m_phrase == null)
        {
            return ret;
        }
        var data = m_phrase.GetTmpSuspendData();
        if (data.bValid == false) {
            return ret;
        }
        m_phrase.PlayCancel(true);
        SetupPhraseData(AppBattleData.GetProcessIndex(), -1f, true);
        m_phrase.MeshPathAppearSkip();
        SetGuideActive(true, false, false);
        PlayStart();
        ResumePhrase(data);
        m_flag.Off((int)AppBattleRackPhraseController.eFlag.ResumePhrase);
        ret = true;
        return ret;
    }

    public void SetTutorialResult(bool bSuccess)
    {
        if (m_tutorial != null)
        {
            m_tutorial.SetCurrentSuccess(bSuccess ? 1 : 0);
        }
    }

    public void ResetTutorialJudgeOfs()
    {
        m_phrase.ResetTutorialJudgeOfs();
    }

    public void ResetTutorialResult()
    {
        m_phrase.ResetTutorialSuccessCount();
    }

    public bool ChkTutorialCompletePhrase()
    {
        bool ret = true;
        if (m_tutorial != null)
        {
            ret = m_tutorial.IsEnableCompletePhrase();
        }
        return ret;
    }
    
    /// <summary>
    /// Touch input is dropped while the system is paused or the rack is halted.
    /// </summary>
    private bool IsCancelTouch()
    {
        return this.IsSystemPause() || this.IsHalt();
    }

    /// <summary>
    /// Also detects an open menu: if the menu object is active while the flag is off, it enters the
    /// pause itself, setting the flag and cancelling touches, so reading this value can change
    /// state.
    /// </summary>
    private bool IsSystemPause()
    {
        bool ret = m_flag.Check((int)AppBattleRackPhraseController.eFlag.SystemPause);
        if (ret == false)
        {
            if (aeGameObject.IsActive(AppBattleObject.GetMenuObject()))
            {
                this.BeginPause();
                ret = true;
            }
        }
        return ret;
    }

    /// <summary>
    /// Passed on to the phrase; both halting and pausing use it to release held touches.
    /// </summary>
    public void OnTouchCancel()
    {
        if (m_phrase != null)
        {
            m_phrase.OnTouchCancel();
        }
    }

    private void BeginPause()
    {
        m_flag.On((int)AppBattleRackPhraseController.eFlag.SystemPause);
        this.OnTouchCancel();
    }

    /// <summary>
    /// Begins a touch on the player side. The phrase returns -1 for a rejected touch and 1 for an
    /// accepted one; a rejected id from 0 to 3 is marked invalid so OnTouch ignores its moves until
    /// OnTouchEnd clears the mark.
    /// </summary>
    public void OnTouchStart(int touch_id, Vector2 position)
    {
        if (IsCancelTouch())
        {
            return;
        }
        if (this.IsEnemyMode())
        {
            return;
        }
        if (m_phrase != null)
        {
            int invalid_count = 0;
            int valid_count = 0;

            if (m_phrase != null)
            {
                int result = m_phrase.OnTouchStart(touch_id, position);
                switch (result)
                {
                    case -1:
                        invalid_count++;
                        break;
                    case 1:
                        valid_count++;
                        break;
                }
            }

            if (invalid_count > 0 && valid_count == 0 && touch_id >= 0 && touch_id < m_invalid_touch_id.Length)
            {
                m_invalid_touch_id[touch_id] = true;
            }
        }
    }

    public void OnTouch(int touch_id, Vector2 position)
    {
        if (IsCancelTouch())
        {
            return;
        }
        if (this.IsEnemyMode())
        {
            return;
        }
        if (IsInvalidTouch(touch_id))
        {
            return;
        }
        if (m_phrase != null)
        {
            m_phrase.OnTouch(touch_id, position);
        }
    }

    /// <summary>
    /// The invalid mark is cleared before the pause and halt checks, so a touch that ends during a
    /// pause still frees its id; that end is then not passed on to the phrase.
    /// </summary>
    public void OnTouchEnd(int touch_id, Vector2 position)
    {
        if (IsInvalidTouch(touch_id))
        {
            m_invalid_touch_id[touch_id] = false;
            return;
        }
        if (IsCancelTouch())
        {
            return;
        }
        if (this.IsEnemyMode())
        {
            return;
        }
        if (m_phrase != null)
        {
            m_phrase.OnTouchEnd(touch_id, position);
        }
    }

    /// <summary>
    /// Returns the phrase's result only when IsChkEnd accepts it and 0 otherwise; input during
    /// pause, halt or on the enemy side also gives 0. OnFlick and OnLongTapStart follow the same
    /// rule.
    /// </summary>
    public int OnTap(int touch_id, float tap_time, Vector2 position)
    {
        int ret = 0;
        if (IsCancelTouch())
        {
            return ret;
        }
        if (this.IsEnemyMode())
        {
            return ret;
        }
        if (m_phrase != null)
        {
            int result = m_phrase.OnTap(touch_id, tap_time, position);
            if (IsChkEnd(result))
            {
                ret = result;
            }
        }
        return ret;
    }

    public int OnFlick(int touch_id, float flick_time, Vector2 position, Vector2 dir, float length)
    {
        int ret = 0;
        if (IsCancelTouch())
        {
            return ret;
        }
        if (this.IsEnemyMode())
        {
            return ret;
        }
        if (m_phrase != null)
        {
            int result = m_phrase.OnFlick(touch_id, flick_time, position, dir, length);
            if (IsChkEnd(result))
            {
                ret = result;
            }
        }
        return ret;
    }

    public int OnLongTapStart(int touch_id, float long_tap_time, Vector2 position)
    {
        int ret = 0;
        if (IsCancelTouch())
        {
            return ret;
        }
        if (this.IsEnemyMode())
        {
            return ret;
        }
        if (m_phrase != null)
        {
            int result = m_phrase.OnLongTapStart(touch_id, long_tap_time, position);
            if (IsChkEnd(result))
            {
                ret = result;
            }
        }
        return ret;
    }

    /// <summary>
    /// Accepts only result 1, and only when m_phrase_num is above 1; with m_phrase_num at 1, as
    /// SetupPhraseData sets it, every result gives false.
    /// </summary>
    private bool IsChkEnd(int result)
    {
        bool bEnd = false;
        switch (result)
        {
            case 1:
                if (m_phrase_num > 1)
                {
                    bEnd = true;
                }
                break;
            case -1:
                break;
        }
        return bEnd;
    }
    /// <summary>
    /// Picks the phrase data source. On the enemy side or outside co-op it is the data of the
    /// relevant unit for this theme and wave. In co-op, processes map to units in reverse order:
    /// with GetLastProcessIndex 3, process 0 uses unit 2, process 1 unit 1 and process 2 unit 0,
    /// and a process_index outside that range returns null.
    /// </summary>
    public AppBattleRackPhraseGenerator.stPhraseWorkData[] GetPhraseData(int process_index)
    {
        AppBattleRackPhraseGenerator.stPhraseWorkData[] master = null;

        int process = 0;
        int themeId = AppBattleData.GetCookThemeMasterDataOfCurrentWave().GetId();

        AppBattleUnitController controller = this.IsEnemyMode() ? AppBattleObject.GetEnemyUnitController() : AppBattleObject.GetUnitController();
        AppBattleUnit unit = this.IsEnemyMode() ? AppBattleObject.GetEnemyUnitController().GetMainUnit() : AppBattleObject.GetUnitController().GetUnit(AppBattleData.GetSelectUnitIndex());
        if (this.IsEnemyMode() || AppBattleData.IsCoopBattle() == false)
        {
            master = AppBattleObject.GetRackGenerator().GetPhraseData(unit, themeId, AppBattleData.GetWaveIndex());
        }
        else
        {
            for (int i = AppBattleData.GetLastProcessIndex() - 1; i >= 0; i--)
            {
                if (process == process_index)
                {
                    master = AppBattleObject.GetRackGenerator().GetPhraseData(controller.GetUnit(i), themeId, AppBattleData.GetWaveIndex());
                    break;
                }
                process++;
            }
        }

        return master;
    }

    /// <summary>
    /// Counts the inputs of one process as the sum over its lines of markers times inputs, so a
    /// line with 4 markers and 2 inputs counts 8. The enemy side and non-co-op battles return 0
    /// when there is no data or the current process index lies beyond it. In co-op each process is
    /// looked up in its own unit's data and counted only if that data has an entry at that index.
    /// </summary>
    public int GetProcessInputCount(int process_index)
    {
        int count = 0;

        int process = 0;
        if (this.IsEnemyMode() || AppBattleData.IsCoopBattle() == false)
        {
            AppBattleRackPhraseGenerator.stPhraseWorkData[] master = this.GetPhraseData(process_index);
            if (master == null)
            {
                return count;
            }
            if (AppBattleData.GetProcessIndex() >= master.Length)
            {
                return count;
            }

            for (int i = 0; i < master.Length; i++)
            {
                if (process == process_index)
                {
                    for (int j = 0; j < master[i].lines.Length; j++)
                    {
                        count += master[i].lines[j].markers.Length * master[i].lines[j].inputs.Length;
                    }
                }
                process++;
            }
        }
        else
        {
            for (int i = AppBattleData.GetLastProcessIndex() - 1; i >= 0; i--)
            {
                AppBattleRackPhraseGenerator.stPhraseWorkData[] master = this.GetPhraseData(process);
                if (master == null)
                {
                    continue;
                }

                if (master.Length > process)
                {
                    if (process == process_index)
                    {
                        for (int j = 0; j < master[process].lines.Length; j++)
                        {
                            count += master[process].lines[j].markers.Length * master[process].lines[j].inputs.Length;
                        }
                    }
                }
                process++;
            }
        }

        return count;
    }

    public int GetTotalInputCount()
    {
        return m_total_input_count;
    }

    /// <summary>
    /// Inputs of the current phrase not judged yet: with 40 inputs and 20 excellent, 10 good, 3
    /// wrong and 2 unanswered judged, 5 remain. Returns 0 without a phrase.
    /// </summary>
    private int GetRemainInputCount()
    {
        int total_input = 0;
        if (m_phrase != null)
        {
            int judged_count = m_excellent_count + m_good_count + m_input_miss_count + m_noinput_miss_count;
            int start_round_count = m_phrase.GetTotalInputCount();
            total_input = start_round_count - judged_count;
        }
        return total_input;
    }

    /// <summary>
    /// Share of successes that were excellent, clamped to 0 through 1; returns 0 when there are no
    /// successes, which keeps the division from running on zero.
    /// </summary>
    private float GetTotalExcellentRate()
    {
        float rate = 0;
        if (m_success_count > 0)
        {
            rate = Mathf.Clamp01((float)m_total_excellent_count / (float)m_success_count);
        }
        return rate;
    }

    public void SetExaminerValue(float value)
    {
        m_examiner_value = Mathf.Clamp01(value);
    }

    public void SetExaminerValueCount(int count)
    {
        m_examiner_value_count = count;
    }

    public void SetTotalExcellentCount(int count)
    {
        m_total_excellent_count = count;
    }

    public float GetExaminerValue() { return m_examiner_value; }
    public int GetExaminerValueCount() { return m_examiner_value_count; }

    public int GetTotalExcellentCount() { return m_total_excellent_count; }

    /// <summary>
    /// Score gained in this process: this side's current score minus the baseline from
    /// ClearProcessResult, so 15500 now against 12000 at the start gives 3500.
    /// </summary>
    public int GetProcessScore()
    {
        int point = m_prev_point;
        if (IsEnemyMode() == false)
        {
            point = AppBattleObject.GetPlayerScoreController().GetVal() - point;
        }
        else
        {
            point = AppBattleObject.GetEnemyScoreController().GetVal() - point;
        }
        return point;
    }

    /// <summary>
    /// Index of the first selectable player unit, or -1 when none can be selected.
    /// </summary>
    private int GetNextPlayerMainUnit()
    {
        int select_index = -1;
        for (int i = 0; i < AppBattleObject.GetUnitController().GetUnitCount(); i++)
        {
            AppBattleUnit unit = AppBattleObject.GetUnitController().GetUnit(i);
            if (unit != null && unit.CanSelect())
            {
                select_index = i;
                break;
            }
        }
        return select_index;
    }

    /// <summary>
    /// Finishes the battle without play. It completes the current wave through SkipWave, then for
    /// each later wave below 3 advances the wave, picks the next selectable player unit and the
    /// enemy unit matching the wave index, and skips processes 0 to 2 on both sides, recording the
    /// wave score each time. Every skipped wave is marked won and resume data is created at the
    /// result location. Nothing happens unless both controllers exist.
    /// </summary>
    public static void SkipBattle(bool bRecorded, bool bBattleStart)
    {
        AppBattleRackPhraseController phrase = AppBattleObject.GetRackPhraseController();
        AppBattleRackPhraseController phrase_enemy = AppBattleObject.GetRackPhraseControllerForEnemy();

        if (phrase == null || phrase_enemy == null)
        {
            return;
        }

        SkipWave(bRecorded, bBattleStart);

        int wave = AppBattleData.GetWaveIndex();
        wave++;
        for (; wave < 3; wave++)
        {
            AppBattleData.NextWaveIndex();

            int main_unit = phrase.GetNextPlayerMainUnit();
            if (main_unit >= 0)
            {
                AppBattleObject.GetUnitController().SetMainUnit(main_unit);
                AppBattleData.SetSelectUnitIndex(main_unit);
            }

            main_unit = AppBattleData.GetWaveIndex();
            if (main_unit >= 0)
            {
                AppBattleObject.GetEnemyUnitController().SetMainUnit(main_unit);
            }

            for (int process = 0; process < 3; process++)
            {
                phrase.SkipProcessFromStart();
                phrase_enemy.SkipProcessFromStart();

                AppBattleSectionOperation.SetWaveScoreData();

                AppBattleData.NextProcessIndex();
            }

            AppBattleData.RelaseEnemyInputInfo();

            AppBattleData.SetWaveWinFlag(true);
        }

        AppBattleData.CreateResumeData(AppBattleResumeDataContainer.eResumeLocation.Result);
    }

    /// <summary>
    /// Skips the rest of the current wave on both sides. With bBattleStart the process in progress
    /// is completed in place, its score recorded unless bRecorded, and the index advanced;
    /// otherwise the next selectable player unit becomes the main unit. The remaining processes
    /// below 3 are then set up and skipped from the start, and the wave is marked won.
    /// </summary>
    public static void SkipWave(bool bRecorded, bool bBattleStart)
    {
        AppBattleRackPhraseController phrase = AppBattleObject.GetRackPhraseController();
        AppBattleRackPhraseController phrase_enemy = AppBattleObject.GetRackPhraseControllerForEnemy();

        if (phrase == null || phrase_enemy == null)
        {
            return;
        }

        int process = AppBattleData.GetProcessIndex();
        if (bBattleStart)
        {
            phrase.SkipProcess();
            phrase_enemy.SkipProcess();

            if (bRecorded == false)
            {
                AppBattleSectionOperation.SetWaveScoreData();
            }

            process++;
            AppBattleData.NextProcessIndex();
        }
        else
        {
            int main_unit = phrase.GetNextPlayerMainUnit();
            if (main_unit >= 0)
            {
                AppBattleObject.GetUnitController().SetMainUnit(main_unit);
                AppBattleData.SetSelectUnitIndex(main_unit);
            }
        }

        for (; process < 3; process++)
        {
            phrase.SkipProcessFromStart();
            phrase_enemy.SkipProcessFromStart();

            AppBattleSectionOperation.SetWaveScoreData();

            AppBattleData.NextProcessIndex();
        }

        AppBattleData.RelaseEnemyInputInfo();
        AppBattleData.SetWaveWinFlag(true);
    }

    /// <summary>
    /// Sets the phrase up for the current process without showing its path, clears the per-process
    /// results and completes the process at once.
    /// </summary>
    private void SkipProcessFromStart()
    {
        this.SetupPhraseData(AppBattleData.GetProcessIndex(), -1f, false);
        this.ClearProcessResult();
        this.SkipProcess();
    }

    /// <summary>
    /// Completes a process without input: every input not judged yet is added to the unanswered
    /// miss count and that count is passed to the phrase. Nothing happens before setup or once the
    /// process is complete.
    /// </summary>
    private void SkipProcess()
    {
        if (m_phrase == null)
        {
            return;
        }
        if (m_phrase.IsSetup() == false)
        {
            return;
        }
        if (this.IsComplete())
        {
            return;
        }
        int remain = this.GetRemainInputCount();
        if (remain > 0)
        {
            m_noinput_miss_count += remain;
        }
        m_phrase.SkipProcess(remain);
    }

    /// <summary>
    /// Picks a random message for a streak. continuity is clamped to the last tier, then lowered
    /// past empty tiers down to tier 0: with 3 tiers, continuity 5 becomes 2, and if tier 2 is
    /// empty tier 1 is tried. Returns null when the tier reached is empty or list_array is null.
    /// </summary>
    private string SelectSerif(List<string>[] list_array, int continuity)
    {
        string serif = null;
        if (list_array != null)
        {
            continuity = continuity >= list_array.Length ? list_array.Length - 1 : continuity;
            int array;
            for (array = 0; array < list_array.Length; array++)
            {
                if (list_array[continuity].Count > 0)
                {
                    break;
                }
                if (continuity == 0)
                {
                    break;
                }
                continuity--;
            }
            if (list_array[continuity].Count == 0)
            {
                return serif;
            }
            int index = UnityEngine.Random.Range(0, list_array[continuity].Count);
            serif = list_array[continuity][index];
        }
        return serif;
    }

    private bool IsCutInSerifPlaying()
    {
        return false;
    }

    /// <summary>
    /// Static check across both controllers for any unit or examiner serif still playing; both
    /// controllers must exist and have finished initializing.
    /// </summary>
    public static bool IsPlaySerif()
    {
        bool ret = false;
        if (AppBattleObject.GetRackPhraseController().m_unit_serif_component.IsPlaying() ||
                AppBattleObject.GetRackPhraseController().m_exam_serif_component.IsPlaying() ||
                AppBattleObject.GetRackPhraseControllerForEnemy().m_unit_serif_component.IsPlaying())
        {
            ret = true;
        }
        return ret;
    }

    /// <summary>
    /// Enemy only. A success picks from the good tiers at the success streak offset and resets the
    /// miss offset, and any other result does the reverse; with a single tier on the enemy side,
    /// SelectSerif clamps every offset to tier 0.
    /// </summary>
    private void SetInputEnemyMessage(AppBattleRule.InputResult result)
    {
        if (this.IsEnemyMode() == false)
        {
            return;
        }
        if (this.IsCutInSerifPlaying())
        {
            return;
        }

        string serif;
        switch (result)
        {
            case AppBattleRule.InputResult.Good:
            case AppBattleRule.InputResult.Excellent:
                serif = SelectSerif(m_unit_good_msgs, m_success_msg_ofs);
                m_unit_serif_component.PlaySuccessText(serif);
                m_success_msg_ofs++;
                m_miss_msg_ofs = 0;
                break;
            default:
                serif = SelectSerif(m_unit_bad_msgs, m_miss_msg_ofs);
                m_unit_serif_component.PlayMissText(serif);
                m_miss_msg_ofs++;
                m_success_msg_ofs = 0;
                break;
        }
    }

    /// <summary>
    /// First unused pooled popup; when all are busy a new one is created and added to the pool.
    /// </summary>
    private AppBattleInputResultComponent GetTouchJudgementComponent()
    {
        AppBattleInputResultComponent comp = null;
        for (int i = 0; i < m_touch_judgement_components.GetCount(); i++)
        {
            if (m_touch_judgement_components[i].IsUsed() == false)
            {
                comp = m_touch_judgement_components[i];
                break;
            }
        }
        if (comp == null)
        {
            comp = CreateTouchJudgementComponent();
            m_touch_judgement_components.Add(comp);
        }
        return comp;
    }

    /// <summary>
    /// Same reuse-or-grow pattern as GetTouchJudgementComponent, for long tap popups.
    /// </summary>
    private AppBattleLongTapComponent GetLongTapComponent()
    {
        AppBattleLongTapComponent comp = null;
        for (int i = 0; i < m_long_tap_components.GetCount(); i++)
        {
            if (m_long_tap_components[i].IsUsed() == false)
            {
                comp = m_long_tap_components[i];
                break;
            }
        }
        if (comp == null)
        {
            comp = CreateLongTapComponent();
            m_long_tap_components.Add(comp);
        }
        return comp;
    }

    /// <summary>
    /// Returns the first long tap popup currently in use, or null when none is.
    /// </summary>
    public AppBattleLongTapComponent GetUsedLongTapComponent()
    {
        AppBattleLongTapComponent comp = null;
        for (int i = 0; i < m_long_tap_components.GetCount(); i++)
        {
            if (m_long_tap_components[i].IsUsed())
            {
                comp = m_long_tap_components[i];
                break;
            }
        }
        return comp;
    }

    /// <summary>
    /// Shows a judgement popup taken from the pool; returns true when a component was obtained.
    /// </summary>
    public bool PlayTouchJudgement(Vector3 guide_position, AppBattleRule.InputResult result, AppBattleRackPoint.eGesture gesture, AppBattleRackPoint.eGesture miss_input, float segment_time, bool bFlying, float rate = 0)
    {
        bool ret = false;
        AppBattleInputResultComponent comp = GetTouchJudgementComponent();
        if (comp != null)
        {
            comp.PlayStart(guide_position, result, gesture, miss_input, segment_time, bFlying, rate);
            ret = true;
        }
        return ret;
    }

    public bool PlayLongTap(Vector3 guide_position, int touch_id)
    {
        bool ret = false;
        AppBattleLongTapComponent comp = GetLongTapComponent();
        if (comp != null)
        {
            comp.PlayStart(guide_position, touch_id);
            ret = true;
        }
        return ret;
    }

    public stChainInfo GetChainInfo()
    {
        return m_chain_info;
    }

    /// <summary>
    /// Applies a successful judgement. AutoGood forces value 0.6 and segment time 0.1 before the
    /// result is derived. Tension, score, skills and input data change at once, while the visual
    /// part is queued in m_delay_result_list for Execution, and at the end the unit may enter
    /// fever.
    /// </summary>
    public void SetSuccess(AppBattleRackPoint marker, float value, float segment_time)
    {
        if (IsAutoGood())
        {
            value = 0.6f;
            segment_time = 0.1f;
        }

        Vector3 guide_position = marker.GetGuidePosition();
        AppBattleRackPoint.eGesture gesture = marker.GetGestureType();

        AppBattleUnitController controller = this.IsEnemyMode() ? AppBattleObject.GetEnemyUnitController() : AppBattleObject.GetUnitController();
        AppBattleRule battle_rule = controller.GetBattleRule();
        AppBattleUnit unit = controller.GetMainUnit();

        m_continuity_success_count++;
        m_success_count++;
        m_continuity_miss_count = 0;

        AppBattleRule.InputResult result = AppBattleRackPoint.GetSuccessResultFromValue(value);

        bool bUpExValue = false;

        // Under AutoGood on the player side no excellent or good count and no chain is recorded,
        // and no examiner value is gained.
        if (IsAutoGood() && this.IsEnemyMode() == false)
        {
            m_chain_info.ResetChain();
        }
        else
        {
            switch (result)
            {
                case AppBattleRule.InputResult.Excellent:
                    {
                        m_excellent_count++;
                        m_total_excellent_count++;
                        m_chain_info.AddExcellentChain();

                        bUpExValue = true;
                    }
                    break;
                case AppBattleRule.InputResult.Good:
                    {
                        m_good_count++;
                        m_chain_info.AddGoodChain();
                    }
                    break;
            }
        }

        // Each excellent adds 1 over the total input count: with 50 inputs each adds 0.02, and
        // once the excellent count reaches 50 the value is set to exactly 1 so rounding cannot
        // leave it short. With a total of 0 the float division gives infinity, which Clamp01 turns
        // into 1.
        if (bUpExValue)
        {
            float rate = 1f / this.GetTotalInputCount();
            m_examiner_value = Mathf.Clamp01(m_examiner_value + rate);
            m_examiner_value_count++;
            if (m_examiner_value_count >= this.GetTotalInputCount())
            {
                m_examiner_value = 1f;
            }
        }

        // time 2 makes the judgement popup appear two frames later and the score popup three
        // frames later; point and element bonus are filled in below, on the player side only.
        stDelayResult delay_parameter = new stDelayResult();
        delay_parameter.time = 2;
        delay_parameter.result = result;
        delay_parameter.point = 0;
        delay_parameter.element_bonus = 0f;
        delay_parameter.gesture = gesture;
        delay_parameter.guide_position = guide_position;
        delay_parameter.miss_input = AppBattleRackPoint.eGesture.Tap;
        delay_parameter.segment_time = segment_time;
        delay_parameter.rate = 0f;
        delay_parameter.bFlying = false;
        delay_parameter.bUpExValue = bUpExValue;

        if (this.IsEnemyMode() == false)
        {
            AppBattleRule.AffectSkillInJudgeTimingForPlayer(result);
            if (unit != null)
            {
                AppBattleRule.AddTensionFromInputResult(unit, result, m_continuity_success_count, this.GetTotalInputCount(), battle_rule);
                AppBattleObject.GetPlayerTensionGaugeController().SetFillAmount(unit.GetTensionRate(), 1, false, battle_rule.IsTensionConst());
                float element_bonus = 0f;
                // The score is computed by the battle rule, rounded by MathfScore, added to the
                // unit controller and kept for the score popup.
                int point = AppBattleRule.MathfScore(AppBattleRule.CalcValuePoint(this, result, unit, battle_rule, marker, this.GetTotalInputCount(), ref element_bonus));
                delay_parameter.point = point;
                delay_parameter.element_bonus = element_bonus;
                controller.AddScore(point);
                battle_rule.AffectSkillIcon(unit.IsEnemyUnit(), true);
                AppBattleData.AddInputData(result);
            }

            float rate = AppBattleRule.GetValuePointRate(unit, battle_rule);
            delay_parameter.rate = rate;

            // An excellent raises both on-screen chains and records their indices; a good breaks
            // the excellent chain and raises only the good one.
            if (IsAutoGood() == false)
            {
                switch (result)
                {
                    case AppBattleRule.InputResult.Excellent:
                        {
                            AppBattleObject.GetExcellentChain().SetForceActive(true);
                            AppBattleObject.GetGoodChain().SetForceActive(true);
                            delay_parameter.exllecnt_chain_index = AppBattleObject.GetExcellentChain().GetChainIndex();
                            delay_parameter.good_chain_index = AppBattleObject.GetGoodChain().GetChainIndex();
                        }
                        break;
                    case AppBattleRule.InputResult.Good:
                        {
                            AppBattleObject.GetExcellentChain().SetMiss();
                            AppBattleObject.GetGoodChain().SetForceActive(true);
                            delay_parameter.good_chain_index = AppBattleObject.GetGoodChain().GetChainIndex();
                        }
                        break;
                }
            }
            else
            {
                AppBattleObject.GetExcellentChain().Reset();
                AppBattleObject.GetExcellentChain().SetActive(false);
                AppBattleObject.GetGoodChain().Reset();
                AppBattleObject.GetGoodChain().SetActive(false);
            }

            if (AppBattleObject.GetCFComponent() != null)
            {
                AppBattleObject.GetCFComponent().Play(marker.GetTriggerIndex());
            }

        }
        else
        {
            // Enemy side: the same rules apply and the score goes to both the enemy score display
            // and the unit controller, with no popup data stored.
            AppBattleRule.AffectSkillInJudgeTimingForEnemy(result);
            if (unit != null)
            {
                AppBattleRule.AddTensionFromInputResult(unit, result, m_continuity_success_count, this.GetTotalInputCount(), battle_rule);
                float element_bonus = 0f;
                int point = AppBattleRule.MathfScore(AppBattleRule.CalcValuePoint(this, result, unit, battle_rule, marker, this.GetTotalInputCount(), ref element_bonus));
                AppBattleObject.GetEnemyScoreController().AddScore(point, false);
                controller.AddScore(point);
                battle_rule.AffectSkillIcon(unit.IsEnemyUnit(), true);
            }
        }

        m_delay_result_list.Add(delay_parameter);

        if (m_phrase != null && unit != null)
        {
            unit.ChkBeginFeverMode(marker);
        }

        AppBattleObject.GetRackPhraseController().ChkCutIn();
    }

    /// <summary>
    /// Applies a failed judgement: breaks the success streak, counts the miss as unanswered or
    /// wrong, extends the miss chain and updates tension from the miss streak. On the player side
    /// it also records the input and breaks both on-screen chains. The popup is queued like a
    /// success, carrying the wrong gesture and flying state but no score.
    /// </summary>
    public void SetMiss(bool bNoInput, AppBattleRackPoint marker, AppBattleRackPoint.eGesture miss_input = AppBattleRackPoint.eGesture.Tap, bool bFlying = false, float segment_time = 0)
    {
        Vector3 guide_position = marker.GetGuidePosition();
        AppBattleRackPoint.eGesture gesture = marker.GetGestureType();

        m_continuity_success_count = 0;
        m_continuity_miss_count++;

        // A missed marker with no input is judged Miss and a wrong input None, and each is counted
        // separately.
        AppBattleRule.InputResult result = (bNoInput) ? AppBattleRule.InputResult.Miss : AppBattleRule.InputResult.None;
        if (bNoInput == false)
        {
            m_input_miss_count++;
        }
        else
        {
            m_noinput_miss_count++;
        }

        m_chain_info.AddMissChain();

        stDelayResult delay_parameter = new stDelayResult();
        delay_parameter.time = 2;
        delay_parameter.result = result;
        delay_parameter.point = 0;
        delay_parameter.element_bonus = 0f;
        delay_parameter.gesture = gesture;
        delay_parameter.guide_position = guide_position;
        delay_parameter.miss_input = miss_input;
        delay_parameter.segment_time = segment_time;
        delay_parameter.rate = 0f;
        delay_parameter.bFlying = bFlying;
        delay_parameter.bUpExValue = false;

        AppBattleUnitController controller = this.IsEnemyMode() ? AppBattleObject.GetEnemyUnitController() : AppBattleObject.GetUnitController();
        AppBattleRule battle_rule = controller.GetBattleRule();
        AppBattleUnit unit = controller.GetMainUnit();

        if (this.IsEnemyMode() == false)
        {
            AppBattleRule.AffectSkillInJudgeTimingForPlayer(result);
            if (unit != null)
            {
                AppBattleRule.AddTensionFromInputResult(unit, result, m_continuity_miss_count, this.GetTotalInputCount(), AppBattleObject.GetUnitController().GetBattleRule());
                AppBattleObject.GetPlayerTensionGaugeController().SetFillAmount(unit.GetTensionRate(), -1, false, battle_rule.IsTensionConst());
                AppBattleObject.GetUnitController().GetBattleRule().AffectSkillIcon(unit.IsEnemyUnit(), false);
            }
            AppBattleData.AddInputData(result);

            AppBattleObject.GetGoodChain().SetMiss();
            AppBattleObject.GetExcellentChain().SetMiss();
        }
        else
        {
            AppBattleRule.AffectSkillInJudgeTimingForEnemy(result);
            if (unit != null)
            {
                AppBattleRule.AddTensionFromInputResult(unit, result, m_continuity_miss_count, this.GetTotalInputCount(), AppBattleObject.GetEnemyUnitController().GetBattleRule());
                AppBattleObject.GetEnemyUnitController().GetBattleRule().AffectSkillIcon(unit.IsEnemyUnit(), false);
            }
        }

        // Queued with time 2, so Execution shows the miss popup after two frames and then drops
        // the entry without a score popup.
        m_delay_result_list.Add(delay_parameter);
    }
}
