/*
 * Runs one phrase of battle markers that travel along spline lines, for either the player or the
 * enemy side. Loading fills pools of points, guides, mesh paths and long-tap tails over several
 * frames. SetupFromPhraseData then turns phrase work data into a queue of pending markers, each
 * with a uid and a goal rank. After PlayStart, each Execution frame advances a play timer,
 * recycles finished points, replays ghost inputs and spawns markers whose start time has passed.
 * Touch, tap, flick and long-tap events go to the active points, and one result is picked per
 * event. CreateSuspendData and ResumePhrase save and restore progress through marker uids.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using aeUnityEngine;

/// <summary>
/// A task object owned by an AppBattleRackPhraseController; results go back to that controller and
/// to the unit controllers reached through AppBattleObject.
/// </summary>
public class AppBattleRackPhrase : aeObjectTaskExtend
{
  /// <summary>
  /// Initial size of the point pool. PlayStartMarker creates extra points when the free stack runs
  /// dry, so this is a starting size, not a hard cap.
  /// </summary>
  private const int MAX_MARKER = 14;
  /// <summary>
  /// Number of mesh paths, one per line. When drawing is on, SetupFromPhraseData stops early for
  /// phrases with more lines than this.
  /// </summary>
  private const int MAX_MESH_PATH = 3;
  /// <summary>
  /// Number of guides, one per distinct input position found during setup.
  /// </summary>
  private const int MAX_GUIDE = 3;
  /// <summary>
  /// Size of the long-tap tail pool; GetLongTapTail returns null once all of them are in use.
  /// </summary>
  private const int MAX_LONG_TAP_TAIL = 6;
  public static readonly Vector3 OFF_SCREEN_POS = new Vector3(4000f, 0.0f, 0.0f);
  private AppBattleRackPhraseController m_controller;
  protected AppBattleRackPhrase.eState m_state;
  /// <summary>
  /// Owns every point ever created, so Cleanup and UnRegist can reach each one; the free stack and
  /// the play list hold references to these same objects.
  /// </summary>
  private aeList<AppBattleRackPoint> m_points;
  /// <summary>
  /// Playback speed factor. Marker start times and ghost input times are divided by it, so 2.0
  /// makes a start time of 4 s fall at 2 s of play time.
  /// </summary>
  private float m_def_speed;
  private bool m_bEnemyMode;
  /// <summary>
  /// Precomputed enemy tap results, indexed by a marker's input offset plus the input number; null
  /// means no lookup is done.
  /// </summary>
  private int[] m_enemy_point_array;
  /// <summary>
  /// Sum over lines of markers times inputs, i.e. the number of judgeable inputs in the phrase.
  /// </summary>
  private int m_total_input_count;
  /// <summary>
  /// Bit set indexed by eFlag; SetupFromPhraseData clears all of it and then sets Setup.
  /// </summary>
  private aeFlag m_flag;
  private bool m_bEstimateMode;
  private bool m_bHideMode;
  private bool m_bHasDraw;
  /// <summary>
  /// Idle points ready for reuse; a point is popped when its marker spawns and pushed back when it
  /// completes or is cancelled.
  /// </summary>
  private Stack<AppBattleRackPoint> m_free_point_stack;
  /// <summary>
  /// Points currently on screen; touch events and ghost replay only ever look at this list.
  /// </summary>
  private List<AppBattleRackPoint> m_play_point_list;
  /// <summary>
  /// Queue of long-tap position ranges, filled by RegistCreatePointPosiion and drained by
  /// InitializeCoroutineCreatePointPosition.
  /// </summary>
  private List<AppBattleRackPhrase.stCreatePointPosition> m_point_create_list;
  /// <summary>
  /// Seconds of battle-scaled time since setup; spawning and ghost replay compare against it.
  /// </summary>
  private float m_play_timer;
  private AppBattleRackPhraseGenerator.stPhraseWorkData m_work;
  private AppBattleRackMeshPath[] m_mesh_path;
  /// <summary>
  /// Markers not yet spawned; entries are removed as they spawn, and the phrase completes once this
  /// list and the play list are both empty.
  /// </summary>
  private List<AppBattleRackPhrase.stAppearInfo> m_appear_list;
  private int m_process_marker_count;
  /// <summary>
  /// Scratch list for one input event, cleared after every event.
  /// </summary>
  private List<AppBattleRackPoint> m_success_list;
  private List<AppBattleRackPoint> m_failed_list;
  /// <summary>
  /// Counts successful spawns and is handed to each point as its appear id and drop id; it is saved
  /// and restored with suspend data.
  /// </summary>
  private int m_marker_create_counter;
  /// <summary>
  /// Index of the current tutorial segment in the work data's tutorial array.
  /// </summary>
  private int m_tutorial_ofs;
  /// <summary>
  /// Successful inputs counted inside the current tutorial segment.
  /// </summary>
  private int m_tutorial_success_count;
  /// <summary>
  /// Inclusive goal-id range of fever markers. Goal ids assigned in setup start at 0, so the -1
  /// default matches no marker.
  /// </summary>
  private int m_fever_start_goal_id;
  private int m_fever_end_goal_id;
  private AppBattleRackGuide[] m_guides;
  private AppBattleRackLongTapTail[] m_long_tap_tails;
  /// <summary>
  /// Recorded inputs replayed in ghost mode; entries before m_ghost_data_ofs have already been
  /// applied.
  /// </summary>
  private aeList<AppBattleRackPhrase.stGhostInputData> m_ghost_input_data;
  private int m_ghost_data_ofs;
  /// <summary>
  /// Refreshed by UpdateCondition each played frame, so GetAdvantage and IsFeverMode return values
  /// that may be one frame old.
  /// </summary>
  private bool m_advantage_cache;
  private bool m_fever_cache;
  /// <summary>
  /// Runs InitializeCoroutine during loading; LoadExecution polls and releases it.
  /// </summary>
  private aeCoroutine m_init_coroutine;
  /// <summary>
  /// Runs the long-tap position coroutine; while it exists, Execution does nothing else.
  /// </summary>
  private aeCoroutine m_coroutine;
  /// <summary>
  /// Holder handed out through GetTmpSuspendData; it starts invalid.
  /// </summary>
  private AppBattleRackPhrase.SuspendData m_tmp_suspend;

  /// <summary>
  /// Registers with the task manager at once, so UnRegist is needed before the object is dropped.
  /// Enemy mode turns drawing off, and no mesh paths or long-tap tails are created without drawing.
  /// </summary>
  public AppBattleRackPhrase(AppBattleRackPhraseController controller, bool bEnemyMode)
  {
    this.m_bEnemyMode = bEnemyMode;
    this.m_controller = controller;
    aeObjectTaskManager.GetInstance().RegistTask((aeObjectTask) this, (byte) 16, true, "RackPhrase");
    this.m_points = null;
    this.m_flag = new aeFlag();
    this.m_bHideMode = false;
    this.m_bHasDraw = true;
    this.m_advantage_cache = false;
    this.m_fever_cache = false;
    if (bEnemyMode)
      this.m_bHasDraw = false;
    this.m_free_point_stack = new Stack<AppBattleRackPoint>();
    this.m_play_point_list = new List<AppBattleRackPoint>();
    this.m_point_create_list = new List<AppBattleRackPhrase.stCreatePointPosition>();
    this.m_appear_list = new List<AppBattleRackPhrase.stAppearInfo>();
    this.m_success_list = new List<AppBattleRackPoint>();
    this.m_failed_list = new List<AppBattleRackPoint>();
    this.m_ghost_input_data = new aeList<AppBattleRackPhrase.stGhostInputData>(32);
    this.m_tmp_suspend = new AppBattleRackPhrase.SuspendData();
    this.m_tmp_suspend.bValid = false;
    this.m_fever_start_goal_id = -1;
    this.m_fever_end_goal_id = -1;
    this.ResetTutorialJudgeOfs();
    this.ResetTutorialSuccessCount();
  }

  public override void LoadInitializeProcess()
  {
    base.LoadInitializeProcess();
    // The pools are built over several frames; loading is reported complete only through
    // LoadExecution.
    this.m_init_coroutine = aeCoroutine.Execution(this.InitializeCoroutine(), false);
  }

  /// <summary>
  /// Calls LoadCompleted once, the first time the init coroutine is seen ended or aborted. Clearing
  /// the field to null turns every later call into a no-op.
  /// </summary>
  public override void LoadExecution()
  {
    base.LoadExecution();
    if (!((UnityEngine.Object) this.m_init_coroutine != (UnityEngine.Object) null) || !this.m_init_coroutine.IsEnd() && !this.m_init_coroutine.IsAbort())
      return;
    this.m_init_coroutine.Delete();
    this.m_init_coroutine = null;
    this.LoadCompleted();
  }

  /// <summary>
  /// Keeps each frame's work near 10 ms: after every pooled object it checks the elapsed real time
  /// and yields a frame when the budget is used up.
  /// </summary>
  private IEnumerator InitializeCoroutine()
  {
    float _time = Time.realtimeSinceStartup;
    float limit_time = 0.01f;
    // Disposes points left from an earlier load before the pool is rebuilt.
    this.Cleanup();
    this.m_points = new aeList<AppBattleRackPoint>(MAX_MARKER);
    for (int index = 0; index < MAX_MARKER; ++index)
    {
      this.CreatePoint();
      if ((double) Time.realtimeSinceStartup - (double) _time > (double) limit_time)
      {
        yield return null;
        _time = Time.realtimeSinceStartup;
      }
    }
    this.m_guides = new AppBattleRackGuide[MAX_GUIDE];
    for (int index = 0; index < this.m_guides.Length; ++index)
    {
      this.m_guides[index] = new AppBattleRackGuide();
      this.m_guides[index].Create(this, this.IsEnemyMode(), this.HasDraw());
      if ((double) Time.realtimeSinceStartup - (double) _time > (double) limit_time)
      {
        yield return null;
        _time = Time.realtimeSinceStartup;
      }
    }
    // Mesh paths and long-tap tails are purely visual, so they exist only when drawing is on.
    if (this.HasDraw())
    {
      this.m_mesh_path = new AppBattleRackMeshPath[MAX_MESH_PATH];
      for (int index = 0; index < this.m_mesh_path.Length; ++index)
      {
        this.m_mesh_path[index] = new AppBattleRackMeshPath();
        this.m_mesh_path[index].Create(false);
        if ((double) Time.realtimeSinceStartup - (double) _time > (double) limit_time)
        {
          yield return null;
          _time = Time.realtimeSinceStartup;
        }
      }
      this.m_long_tap_tails = new AppBattleRackLongTapTail[MAX_LONG_TAP_TAIL];
      for (int index = 0; index < this.m_long_tap_tails.Length; ++index)
      {
        this.m_long_tap_tails[index] = new AppBattleRackLongTapTail();
        this.m_long_tap_tails[index].Create();
        if ((double) Time.realtimeSinceStartup - (double) _time > (double) limit_time)
        {
          yield return null;
          _time = Time.realtimeSinceStartup;
        }
      }
    }
    // Moves to the Wait state only after every pool is filled.
    this.SetState((int)eState.Wait);
  }

  /// <summary>
  /// Registers the point in both the owning list and the free stack, so a point created later on
  /// demand is also disposed by Cleanup.
  /// </summary>
  private void CreatePoint()
  {
    AppBattleRackPoint battleRackPoint = new AppBattleRackPoint();
    battleRackPoint.Create(this, this.HasDraw());
    this.m_free_point_stack.Push(battleRackPoint);
    this.m_points.Add(battleRackPoint);
  }

  protected override void ParamInitialize()
  {
  }

  protected override void StateInitialize()
  {
    base.StateInitialize();
  }

  /// <summary>
  /// Unregisters this task, its points and its guides; mesh paths and tails are released only by
  /// Dispose.
  /// </summary>
  public void UnRegist()
  {
    aeObjectTaskManager.GetInstance().UnRegist(this.GetTaskId());
    if (this.m_points != null)
    {
      for (int index = 0; index < this.m_points.GetCount(); ++index)
        this.m_points[index].UnRegist();
    }
    if (this.m_guides == null)
      return;
    for (int index = 0; index < this.m_guides.Length; ++index)
      this.m_guides[index].UnRegist();
  }

  /// <summary>
  /// Disposes points through Cleanup, then disposes guides, tails and mesh paths and drops every
  /// list. Each step checks for null, so a second call does nothing harmful.
  /// </summary>
  public override void Dispose()
  {
    base.Dispose();
    this.Cleanup();
    if (this.m_guides != null)
    {
      for (int index = 0; index < this.m_guides.Length; ++index)
      {
        this.m_guides[index].Dispose();
        this.m_guides[index] = null;
      }
      this.m_guides = null;
    }
    if (this.m_long_tap_tails != null)
    {
      for (int index = 0; index < this.m_long_tap_tails.Length; ++index)
      {
        this.m_long_tap_tails[index].Dispose();
        this.m_long_tap_tails[index] = null;
      }
      this.m_long_tap_tails = null;
    }
    if (this.m_mesh_path != null)
    {
      for (int index = 0; index < this.m_mesh_path.Length; ++index)
      {
        this.m_mesh_path[index].Dispose();
        this.m_mesh_path[index] = null;
      }
      this.m_mesh_path = null;
    }
    if (this.m_free_point_stack != null)
    {
      this.m_free_point_stack.Clear();
      this.m_free_point_stack = null;
    }
    if (this.m_point_create_list != null)
    {
      this.m_point_create_list.Clear();
      this.m_point_create_list = null;
    }
    if (this.m_play_point_list != null)
    {
      this.m_play_point_list.Clear();
      this.m_play_point_list = null;
    }
    if (this.m_appear_list != null)
    {
      this.m_appear_list.Clear();
      this.m_appear_list = null;
    }
    if (this.m_success_list != null)
    {
      this.m_success_list.Clear();
      this.m_success_list = null;
    }
    if (this.m_failed_list != null)
    {
      this.m_failed_list.Clear();
      this.m_failed_list = null;
    }
    if (this.m_ghost_input_data != null)
    {
      this.m_ghost_input_data.Clear();
      this.m_ghost_input_data.Dispose();
      this.m_ghost_input_data = null;
    }
    if (this.m_tmp_suspend == null)
      return;
    this.m_tmp_suspend.Dispose();
    this.m_tmp_suspend = null;
  }

  public bool IsSetup()
  {
    return this.m_flag.Check((int)eFlag.Setup);
  }

  private bool HasDraw()
  {
    return this.m_bHasDraw;
  }

  private bool IsPlaying()
  {
    return this.m_flag.Check((int)eFlag.Play);
  }

  public bool IsTutorial()
  {
    return this.m_flag.Check((int)eFlag.Tutorial);
  }

  public bool IsEnemyMode()
  {
    return this.m_bEnemyMode;
  }

  /// <summary>
  /// True as soon as any active point reports IsPlayAndPreJudge; false when nothing is on screen.
  /// </summary>
  public bool IsPlayMarker()
  {
    bool flag = false;
    for (int index = 0; index < this.m_play_point_list.Count; ++index)
    {
      if (this.m_play_point_list[index].IsPlayAndPreJudge())
      {
        flag = true;
        break;
      }
    }
    return flag;
  }

  public AppBattleRackPhrase.SuspendData GetTmpSuspendData()
  {
    return this.m_tmp_suspend;
  }

  /// <summary>
  /// An empty array is stored as null, so OnPassedNoInput skips the enemy lookup in both cases.
  /// </summary>
  public void SetEnemyPointArray(int[] array)
  {
    if (array == null || array.Length == 0)
    {
      this.m_enemy_point_array = null;
    }
    else
    {
      this.m_enemy_point_array = array;
    }
  }

  public int GetTotalInputCount()
  {
    return this.m_total_input_count;
  }

  /// <summary>
  /// Only works after setup. The play timer is not reset here; SetupFromPhraseData and ResumePhrase
  /// set it.
  /// </summary>
  public void PlayStart()
  {
    if (!this.IsSetup())
      return;
    this.m_point_create_list.Clear();
    this.m_ghost_data_ofs = 0;
    this.m_flag.On((int)eFlag.Play);
  }

  /// <summary>
  /// Walks backwards so RemoveAt does not skip entries. Points not yet finished are cancelled and
  /// returned to the pool, while finished ones stay in the play list. Clearing the appear list
  /// stops further spawning.
  /// </summary>
  public void PlayCancel(bool bNotComplete = false)
  {
    if (!this.IsSetup())
      return;
    for (int index = this.m_play_point_list.Count - 1; index >= 0; --index)
    {
      if (!this.m_play_point_list[index].IsPlayComplete())
      {
        this.m_play_point_list[index].PlayCancel();
        this.m_free_point_stack.Push(this.m_play_point_list[index]);
        this.m_play_point_list.RemoveAt(index);
      }
    }
    this.m_appear_list.Clear();
    this.m_flag.Off((int)eFlag.Play);
    // With bNotComplete the phrase stops without reporting completion, so IsComplete stays false.
    if (bNotComplete)
      return;
    this.m_flag.On((int)eFlag.Complete);
  }

  /// <summary>
  /// Ignored unless playing. While halted, Execution skips ExecPlay, so the play timer and spawning
  /// freeze along with each point.
  /// </summary>
  public void SetHalt(bool bHalt)
  {
    if (!this.m_flag.Check((int)eFlag.Play))
      return;
    this.m_flag.Set((int)eFlag.Halt, bHalt);
    if (this.m_play_point_list == null || this.m_play_point_list.Count <= 0)
      return;
    for (int index = 0; index < this.m_play_point_list.Count; ++index)
      this.m_play_point_list[index].SetHalt(bHalt);
  }

  /// <summary>
  /// A phrase that was never set up counts as complete, so callers waiting on it do not block.
  /// </summary>
  public bool IsComplete()
  {
    if (!this.IsSetup())
      return true;
    return this.m_flag.Check((int)eFlag.Complete);
  }

  public bool GetAdvantage()
  {
    return this.m_advantage_cache;
  }

  public bool IsFeverMode()
  {
    return this.m_fever_cache;
  }

  private bool IsGhostMode()
  {
    return this.m_flag.Check((int)eFlag.GhostMode);
  }

  /// <summary>
  /// Scores are taken from this side's point of view, with the unit controllers swapped in enemy
  /// mode. A tie counts as advantage, e.g. 100 against 100 gives true. Fever stays false when there
  /// is no main unit.
  /// </summary>
  public void UpdateCondition()
  {
    int ownScore = this.IsEnemyMode() ? AppBattleObject.GetEnemyUnitController().GetScore() : AppBattleObject.GetUnitController().GetScore();
    int otherScore = this.IsEnemyMode() ? AppBattleObject.GetUnitController().GetScore() : AppBattleObject.GetEnemyUnitController().GetScore();
    this.m_advantage_cache = ownScore >= otherScore;
    this.m_fever_cache = false;
    AppBattleUnit mainUnit = this.GetMainUnit();
    if (mainUnit == null)
      return;
    this.m_fever_cache = mainUnit.IsFeverMode();
  }

  /// <summary>
  /// While the long-tap position coroutine runs, the whole frame is skipped, mesh paths included.
  /// Once the coroutine finishes it is deleted, which makes IsCompleteCreatePointPosition true.
  /// </summary>
  public override void Execution()
  {
    base.Execution();
    if ((UnityEngine.Object) this.m_coroutine != (UnityEngine.Object) null)
    {
      if (!this.m_coroutine.IsEnd() && !this.m_coroutine.IsAbort())
        return;
      this.m_coroutine.Delete();
      this.m_coroutine = null;
    }
    if (this.m_flag.Check((int)eFlag.Play) && !this.m_flag.Check((int)eFlag.Halt))
    {
      this.UpdateCondition();
      this.ExecPlay();
    }
    if (this.m_mesh_path == null)
      return;
    for (int index = 0; index < this.m_mesh_path.Length; ++index)
      this.m_mesh_path[index].Execution();
  }

  /// <summary>
  /// Fades in, from 0 to 1 over 0.3, only the paths that have a line in the current work data.
  /// </summary>
  public void StartMeshPathAppear()
  {
    if (this.m_mesh_path == null)
      return;
    for (int index = 0; index < this.m_mesh_path.Length; ++index)
    {
      if (this.m_mesh_path[index] != null && this.m_work.lines.Length > index)
        this.m_mesh_path[index].StartFade(0.0f, 1f, 0.3f);
    }
  }

  public void MeshPathAppearSkip()
  {
    if (this.m_mesh_path == null)
      return;
    for (int index = 0; index < this.m_mesh_path.Length; ++index)
    {
      if (this.m_mesh_path[index] != null)
        this.m_mesh_path[index].AppearSkip();
    }
  }

  /// <summary>
  /// True when not set up or when there are no mesh paths, so enemy phrases without drawing never
  /// hold up the caller.
  /// </summary>
  public bool IsMeshPathAppearComplete()
  {
    bool flag = true;
    if (!this.IsSetup())
      return flag;
    if (this.m_mesh_path == null)
      return flag;
    for (int index = 0; index < this.m_mesh_path.Length; ++index)
    {
      if (this.m_mesh_path[index] != null && !this.m_mesh_path[index].IsAppearComplete())
      {
        flag = false;
        break;
      }
    }
    return flag;
  }

  /// <summary>
  /// Guides flagged invalid are skipped; SetupFromPhraseData flags every guide invalid before
  /// assigning positions.
  /// </summary>
  public void SetGuideActive(bool bActive, bool bOnlyBG, bool bFirstAppear)
  {
    for (int index = 0; index < this.m_guides.Length; ++index)
    {
      if (!this.m_guides[index].IsInvalid())
        this.m_guides[index].SetActive(bActive, bOnlyBG, bFirstAppear);
    }
  }

  public bool IsGuideIdling()
  {
    bool flag = true;
    for (int index = 0; index < this.m_guides.Length; ++index)
    {
      if (!this.m_guides[index].IsInvalid() && !this.m_guides[index].IsIdling())
      {
        flag = false;
        break;
      }
    }
    return flag;
  }

  /// <summary>
  /// Wait is the only state with a handler; any other value leaves m_func null.
  /// </summary>
  protected override void SetFunc(int state)
  {
    aeObjectTaskExtend.StateFunc stateFunc = null;
    if (state == (int)eState.Wait)
      stateFunc = new aeObjectTaskExtend.StateFunc(this.StateWait);
    this.m_state = (AppBattleRackPhrase.eState) state;
    this.m_func = stateFunc;
  }

  protected virtual void StateWait(aeObjectTaskExtend.eStateMsg msg)
  {
    switch (msg)
    {
      case aeObjectTaskExtend.eStateMsg.Initialize:
      case aeObjectTaskExtend.eStateMsg.PreExecution:
        break;
    }
  }

  /// <summary>
  /// Builds one entry per marker and sorts by the time the marker reaches the end of its line. Uids
  /// count from 1 in the same line-then-marker order as SetupFromPhraseData, so uids match across
  /// the two methods. Example: start 1.0, spline length 600, line speed 1.5, base speed 200 gives
  /// 1.0 + 600 / 300 = 3.0.
  /// </summary>
  public List<AppBattleRackPhrase.stMarkerSortInfo> CreateMarkerGoalIdList(AppBattleRackPhraseGenerator.stPhraseWorkData work)
  {
    List<AppBattleRackPhrase.stMarkerSortInfo> sortInfoList = new List<AppBattleRackPhrase.stMarkerSortInfo>();
    AppBattleRackPhrase.stMarkerSortInfo markerSortInfo;
    double lineBaseSpeed = (double) this.GetBaseLineSpeed();
    int nextUid = 1;
    for (int index1 = 0; index1 < work.lines.Length; ++index1)
    {
      for (int index2 = 0; index2 < work.lines[index1].markers.Length; ++index2)
      {
        AppBattleRackPhraseGenerator.LineData line = work.lines[index1];
        markerSortInfo.uid = nextUid;
        markerSortInfo.goal_time = work.lines[index1].markers[index2].start_time + line.spline.GetLength() / (line.speed * (float) lineBaseSpeed);
        sortInfoList.Add(markerSortInfo);
        ++nextUid;
      }
    }
    // List.Sort is not stable, so markers with equal goal times may come out in either order.
    sortInfoList.Sort(new Comparison<AppBattleRackPhrase.stMarkerSortInfo>(this.CompareByGoalTime));
    return sortInfoList;
  }

  /// <summary>
  /// Call after loading and before PlayStart. It rebuilds the pending marker queue, the input
  /// offsets, the guide groups, the mesh paths and the goal ranks for one phrase.
  /// </summary>
  public void SetupFromPhraseData(AppBattleRackPhraseGenerator.stPhraseWorkData data, bool bAppearPath)
  {
    this.m_work = data;
    this.m_def_speed = 1f;
    this.m_play_timer = 0.0f;
    // Every guide is invalidated first; only guides given a position group below become usable
    // again.
    if (this.m_guides != null)
    {
      for (int index = 0; index < this.m_guides.Length; ++index)
        this.m_guides[index].SetInvalid();
    }
    if (this.m_mesh_path != null)
    {
      this.SetMeshActive(false);
      // With drawing on, a phrase with more lines than mesh paths returns here: no markers are
      // queued and the flags are left unchanged.
      if (this.m_work.lines.Length > this.m_mesh_path.Length)
        return;
    }
    this.m_ghost_input_data.Clear();
    List<AppBattleRackPhrase.stGuideOverlap> stGuideOverlapList = new List<AppBattleRackPhrase.stGuideOverlap>();
    // This struct is reused for every group, but each group gets its own new lines list, so the
    // groups share no list.
    AppBattleRackPhrase.stGuideOverlap stGuideOverlap = new AppBattleRackPhrase.stGuideOverlap();
    int markerInputOfs = 0;
    int nextUid = 1;
    this.m_total_input_count = 0;
    for (int index1 = 0; index1 < this.m_work.lines.Length; ++index1)
    {
      for (int index2 = 0; index2 < this.m_work.lines[index1].markers.Length; ++index2)
      {
        AppBattleRackPhrase.stAppearInfo stAppearInfo;
        stAppearInfo.line = this.m_work.lines[index1];
        stAppearInfo.marker = this.m_work.lines[index1].markers[index2];
        stAppearInfo.marker_input_ofs = markerInputOfs;
        stAppearInfo.guide = null;
        stAppearInfo.guide_ofs = 0;
        stAppearInfo.uid = nextUid;
        stAppearInfo.goal_id = 0;
        this.m_appear_list.Add(stAppearInfo);
        ++nextUid;
        markerInputOfs += this.m_work.lines[index1].inputs.Length;
      }
      for (int index2 = 0; index2 < this.m_work.lines[index1].inputs.Length; ++index2)
      {
        AppBattleRackPoint.eCookingType cookType = this.m_work.lines[index1].inputs[index2].cook_type;
        float inputLen = this.m_work.lines[index1].inputs[index2].input_len;
        Vector3 position = this.m_work.lines[index1].spline.GetPosition(inputLen);
        bool flag = false;
        // Input positions are truncated to whole units, so inputs at (120.7, 40.2) and (120.1,
        // 40.9) both become (120, 40) and share one guide.
        int inputX = (int) position.x;
        int inputY = (int) position.y;
        for (int index3 = 0; index3 < stGuideOverlapList.Count; ++index3)
        {
          int x = (int) stGuideOverlapList[index3].pos.x;
          int y = (int) stGuideOverlapList[index3].pos.y;
          if (inputX == x && inputY == y)
          {
            flag = true;
            stGuideOverlapList[index3].lines.Add(this.m_work.lines[index1]);
            break;
          }
        }
        if (!flag)
        {
          stGuideOverlap.lines = new List<AppBattleRackPhraseGenerator.LineData>();
          stGuideOverlap.lines.Add(this.m_work.lines[index1]);
          stGuideOverlap.cook_type = cookType;
          stGuideOverlap.pos = position;
          stGuideOverlapList.Add(stGuideOverlap);
        }
      }
      this.m_total_input_count += this.m_work.lines[index1].markers.Length * this.m_work.lines[index1].inputs.Length;
      if (this.m_mesh_path != null)
      {
        // Indexing by line number is within bounds here because of the line-count check above.
        this.m_mesh_path[index1].SetPathFromSpline(this.m_work.lines[index1].spline, bAppearPath, this.m_work.lines[index1].speed);
        if (bAppearPath)
          this.m_mesh_path[index1].StartFade(0.0f, 1f, 0.3f);
      }
    }
    // Group i is served by guide i. Every pending marker whose line has an input in the group gets
    // that guide; when a line has inputs in several groups, the group with the highest index wins.
    for (int index1 = 0; index1 < stGuideOverlapList.Count; ++index1)
    {
      for (int index2 = 0; index2 < this.m_appear_list.Count; ++index2)
      {
        int index3 = 0;
        while (index3 < stGuideOverlapList[index1].lines.Count)
        {
          if (stGuideOverlapList[index1].lines[index3] == this.m_appear_list[index2].line && this.m_guides != null)
          {
            AppBattleRackPhrase.stAppearInfo stAppearInfo = this.m_appear_list[index2];
            stAppearInfo.guide = this.m_guides[index1];
            this.m_appear_list[index2] = stAppearInfo;
          }
          ++index3;
        }
      }
      if (this.m_guides != null)
      {
        this.m_guides[index1].SetCookingType(stGuideOverlapList[index1].cook_type);
        this.m_guides[index1].SetPosition(stGuideOverlapList[index1].pos);
        this.m_guides[index1].SetActive(false, false, false);
      }
    }
    // Goal ids are the markers' positions in the goal-time order. Example: markers reaching their
    // goals at 3.0, 1.5 and 2.0 s get goal ids 2, 0 and 1.
    this.m_process_marker_count = this.m_appear_list.Count;
    List<AppBattleRackPhrase.stMarkerSortInfo> markerSortInfoList = this.CreateMarkerGoalIdList(this.m_work);
    if (markerSortInfoList != null)
    {
      for (int index1 = 0; index1 < this.m_appear_list.Count; ++index1)
      {
        int uid = this.m_appear_list[index1].uid;
        for (int index2 = 0; index2 < markerSortInfoList.Count; ++index2)
        {
          if (uid == markerSortInfoList[index2].uid)
          {
            AppBattleRackPhrase.stAppearInfo stAppearInfo = this.m_appear_list[index1];
            stAppearInfo.goal_id = index2;
            this.m_appear_list[index1] = stAppearInfo;
          }
        }
      }
      markerSortInfoList.Clear();
      markerSortInfoList = null;
    }
    this.m_marker_create_counter = 0;
    this.ResetTutorialSuccessCount();
    // Clears Play, Complete, Halt, GhostMode and Tutorial left from an earlier phrase before
    // marking the phrase as set up.
    this.m_flag.Clear();
    this.m_flag.On((int)eFlag.Setup);
    this.m_bHideMode = false;
    // An enemy without drawing is hidden at once; a player phrase with tutorial segments turns
    // tutorial judging on.
    if (this.IsEnemyMode())
    {
      if (!this.HasDraw())
        this.SetHide();
    }
    else if (data.tutorials != null && data.tutorials.Length > 0)
      this.m_flag.On((int)eFlag.Tutorial);
    if (stGuideOverlapList != null)
    {
      for (int index = 0; index < stGuideOverlapList.Count; ++index)
        stGuideOverlapList[index].lines.Clear();
      stGuideOverlapList.Clear();
      stGuideOverlapList = null;
    }
    // Fever always starts at goal id 0 here, because nothing has been played yet.
    this.SetupFeverRange(false);
  }

  /// <summary>
  /// Orders by ascending goal time and returns 0 for equal times.
  /// </summary>
  private int CompareByGoalTime(AppBattleRackPhrase.stMarkerSortInfo a, AppBattleRackPhrase.stMarkerSortInfo b)
  {
    float goalTime1 = a.goal_time;
    float goalTime2 = b.goal_time;
    int num = 0;
    if ((double) goalTime1 < (double) goalTime2)
      num = -1;
    else if ((double) goalTime1 > (double) goalTime2)
      num = 1;
    return num;
  }

  /// <summary>
  /// The factor accumulates: two calls with 2 give 4. SetupFromPhraseData resets it to 1.
  /// </summary>
  public void MulDefSpeed(float rate)
  {
    this.m_def_speed *= rate;
  }

  private float GetDefSpeed()
  {
    return this.m_def_speed;
  }

  /// <summary>
  /// Disposes and drops every pooled point; the lists that hold references to them are not cleared
  /// here.
  /// </summary>
  private void Cleanup()
  {
    if (this.m_points == null)
      return;
    for (int index = 0; index < this.m_points.GetCount(); ++index)
    {
      this.m_points[index].Dispose();
      this.m_points[index] = null;
    }
    this.m_points = null;
  }

  /// <summary>
  /// Creates a point on demand when the pool is empty, so a spawn can fail only if the popped entry
  /// is null. curve_time is how far along its path the marker starts.
  /// </summary>
  private bool PlayStartMarker(AppBattleRackPhrase.stAppearInfo info, float curve_time, int input_start_ofs, int appear_id, int drop_id)
  {
    bool flag = false;
    if (this.m_free_point_stack.Count == 0)
      this.CreatePoint();
    AppBattleRackPoint battleRackPoint = this.m_free_point_stack.Pop();
    if (battleRackPoint != null)
    {
      battleRackPoint.SetUID(info.uid);
      battleRackPoint.PlayStart(info.line, info.marker, this.GetDefSpeed(), info.marker_input_ofs, info.guide, curve_time, input_start_ofs, appear_id, info.goal_id, drop_id);
      this.m_play_point_list.Add(battleRackPoint);
      flag = true;
    }
    else
      aeDebug.Log((object) "Illegal Error!! Point empty.");
    return flag;
  }

  /// <summary>
  /// Each frame runs in this order: return finished points to the pool, replay due ghost inputs,
  /// spawn due markers, then check for completion.
  /// </summary>
  private void ExecPlay()
  {
    if (!this.IsSetup() || this.IsComplete())
      return;
    // Uses the battle speed-rate delta, so any battle time scaling also slows or speeds marker
    // timing.
    float deltaTime = aeSpeedRate.GetDeltaTime(aeSpeedRate.eType.BATTLE);
    this.m_play_timer += deltaTime;
    for (int index = this.m_play_point_list.Count - 1; index >= 0; --index)
    {
      if (this.m_play_point_list[index].IsPlayComplete())
      {
        this.m_free_point_stack.Push(this.m_play_point_list[index]);
        this.m_play_point_list.RemoveAt(index);
      }
    }
    // Ghost inputs are consumed from m_ghost_data_ofs. An input whose marker is not on screen yet
    // is kept and retried next frame; the scan still moves on to later entries, and one replayed
    // past it swaps places with it, so only replayed inputs lie before the offset.
    if (this.IsGhostMode() && this.m_ghost_data_ofs < this.m_ghost_input_data.GetCount())
    {
      for (int index1 = this.m_ghost_data_ofs; index1 < this.m_ghost_input_data.GetCount(); ++index1)
      {
        // Entries are compared in order and the scan stops at the first input whose time has not
        // come, even if later entries would be due.
        if ((double) this.m_play_timer >= (double) this.m_ghost_input_data[index1].input_time / (double) this.GetDefSpeed())
        {
          bool flag = false;
          for (int index2 = 0; index2 < this.m_play_point_list.Count; ++index2)
          {
            AppBattleRackPoint point = this.m_play_point_list[index2];
            if (point.GetCurrentMarkerInputOfs() == this.m_ghost_input_data[index1].marker_input_ofs)
            {
              flag = true;
              point.SetGhostInputResult(this.m_ghost_input_data[index1].tap_state);
              // Ghost results are always applied as input number 0 of the matched point.
              this.ApplyEnemyInputResult(point, 0, this.m_ghost_input_data[index1].tap_state);
              break;
            }
          }
          if (flag)
          {
            AppBattleRackPhrase.stGhostInputData replayed = this.m_ghost_input_data[index1];
            this.m_ghost_input_data[index1] = this.m_ghost_input_data[this.m_ghost_data_ofs];
            this.m_ghost_input_data[this.m_ghost_data_ofs] = replayed;
            ++this.m_ghost_data_ofs;
          }
        }
        else
          break;
      }
    }
    if (this.m_appear_list.Count > 0)
    {
      // Walks backwards so RemoveAt is safe. Markers due in the same frame therefore get appear
      // ids in reverse list order.
      for (int index = this.m_appear_list.Count - 1; index >= 0; --index)
      {
        // How late the spawn is. Example: timer 2.05 and start 2.0 at speed 1 give 0.05, which is
        // passed on so the marker starts that far along its path; at speed 2 the same start is due
        // at 1.0.
        float num = this.m_play_timer - this.m_appear_list[index].marker.start_time / this.GetDefSpeed();
        if ((double) num >= 0.0)
        {
          if (this.PlayStartMarker(this.m_appear_list[index], num, 0, this.m_marker_create_counter, this.m_marker_create_counter))
            ++this.m_marker_create_counter;
          this.m_appear_list.RemoveAt(index);
        }
      }
    }
    else
    {
      // Completion is only checked in frames where nothing was waiting to spawn, so the frame that
      // spawns the last marker never completes the phrase.
      if (this.m_play_point_list.Count != 0)
        return;
      this.m_flag.On((int)eFlag.Complete);
    }
  }

  /// <summary>
  /// Visuals are only touched once points exist, but the hide flag is set either way.
  /// </summary>
  public void SetHide()
  {
    if (this.m_points != null)
    {
      for (int index = 0; index < this.m_points.GetCount(); ++index)
        this.m_points[index].SetHide();
      if (this.m_guides != null)
      {
        for (int index = 0; index < this.m_guides.Length; ++index)
          this.m_guides[index].SetActive(false, false, false);
      }
      this.SetMeshActive(false);
    }
    this.m_bHideMode = true;
  }

  public void SetMeshActive(bool flag)
  {
    if (this.m_mesh_path == null)
      return;
    for (int index = 0; index < this.m_mesh_path.Length; ++index)
      this.m_mesh_path[index].SetActive(flag);
  }

  /// <summary>
  /// Fades every mesh path from 1 to 0 over 1 second.
  /// </summary>
  public void SetMeshFadeOut()
  {
    if (this.m_mesh_path == null)
      return;
    for (int index = 0; index < this.m_mesh_path.Length; ++index)
      this.m_mesh_path[index].StartFade(1f, 0.0f, 1f);
  }

  public bool IsHide()
  {
    return this.m_bHideMode;
  }

  /// <summary>
  /// Queues a time range to precompute long-tap positions for a point; PlayStart clears any queued
  /// ranges.
  /// </summary>
  public void RegistCreatePointPosiion(AppBattleRackPoint point, float start_time, float end_time)
  {
    AppBattleRackPhrase.stCreatePointPosition createPointPosition;
    createPointPosition.point = point;
    createPointPosition.start_time = start_time;
    createPointPosition.end_time = end_time;
    this.m_point_create_list.Add(createPointPosition);
  }

  /// <summary>
  /// With nothing queued no coroutine starts, so IsCompleteCreatePointPosition returns true
  /// whenever m_coroutine is already null.
  /// </summary>
  public void StartCreatePointPosition()
  {
    if (this.m_point_create_list.Count <= 0)
      return;
    this.m_coroutine = aeCoroutine.Execution(this.InitializeCoroutineCreatePointPosition(), false);
  }

  public bool IsCompleteCreatePointPosition()
  {
    return (UnityEngine.Object) this.m_coroutine == (UnityEngine.Object) null;
  }

  /// <summary>
  /// On the player side, records remain Miss inputs in the battle data, then cancels with
  /// completion. Example: remain 3 adds three Miss entries. The enemy side records nothing.
  /// </summary>
  public void SkipProcess(int remain)
  {
    if (!this.IsSetup() || this.IsComplete())
      return;
    if (!this.IsEnemyMode() && remain > 0)
    {
      for (int index = 0; index < remain; ++index)
        AppBattleData.AddInputData(AppBattleRule.InputResult.Miss);
    }
    this.PlayCancel(false);
  }

  /// <summary>
  /// Steps each queued range from start_time to end_time using a fixed step of one target frame,
  /// and yields whenever half a frame of real time is used. At 60 fps the step is about 0.0167 s
  /// and the budget about 0.0083 s.
  /// </summary>
  private IEnumerator InitializeCoroutineCreatePointPosition()
  {
    float dt = 1f / aeApplication.GetTargetFrameRate();
    float time = aeTime.GetRealtimeSinceStartup();
    float limit_time = (float) (1.0 / (double) aeApplication.GetTargetFrameRate() * 0.5);
    int index = 0;
    while (index < this.m_point_create_list.Count)
    {
      AppBattleRackPhrase.stCreatePointPosition info = this.m_point_create_list[index];
      float current = info.start_time;
      float trail_time = 0.0f;
      bool bExit = false;
      while (true)
      {
        if ((double) aeTime.GetRealtimeSinceStartup() - (double) time > (double) limit_time)
        {
          yield return (object) 0;
          time = aeTime.GetRealtimeSinceStartup();
        }
        // Once the range end is reached, the time is clamped to end_time and one last step runs
        // before the range is left. The loop ends only after CreateLongTapPosition returns a time
        // at or past end_time.
        if ((double) current >= (double) info.end_time)
        {
          current = info.end_time;
          bExit = true;
        }
        current = info.point.CreateLongTapPosition(current, dt, trail_time);
        trail_time += dt;
        if (bExit)
          break;
      }
      ++index;
    }
    // The queue is cleared only after every range has been processed.
    this.m_point_create_list.Clear();
  }

  /// <summary>
  /// Miss marks the input missed and reports a miss. Good reports success with priority 0, and
  /// Excellent with the global excellent value. Any other state changes nothing.
  /// </summary>
  private void ApplyEnemyInputResult(AppBattleRackPoint point, int input_no, AppBattleData.eTapState result)
  {
    switch (result)
    {
      case AppBattleData.eTapState.Miss:
        point.SetMissed(input_no);
        this.m_controller.SetMiss(true, point, AppBattleRackPoint.eGesture.Tap, false, 0.0f);
        break;
      case AppBattleData.eTapState.Good:
      case AppBattleData.eTapState.Excellent:
        float priority = result != AppBattleData.eTapState.Good ? AppBattleObject.GetExcellentValue() : 0.0f;
        point.SetInputSuccess(input_no);
        this.m_controller.SetSuccess(point, priority, 0.0f);
        break;
    }
  }

  /// <summary>
  /// Called for an input that passed without a touch. The player side gets a miss, or a Good at
  /// priority 1 under auto-good. The enemy side takes its result from the precomputed array at
  /// marker_input_ofs + input_no, e.g. 3 + 1 reads index 4; indexes out of range are ignored.
  /// </summary>
  public void OnPassedNoInput(AppBattleRackPoint point, int marker_input_ofs, int input_no, Vector3 position, AppBattleRackPoint.eGesture gesture = AppBattleRackPoint.eGesture.Tap)
  {
    if (!this.IsEnemyMode())
    {
      if (this.m_controller != null && this.m_controller.IsAutoGood())
      {
        point.OnItemGetEffect(AppBattleRule.InputResult.Good, point.GetGuidePosition());
        this.m_controller.SetSuccess(point, 1f, 0.0f);
      }
      else
        this.m_controller.SetMiss(true, point, AppBattleRackPoint.eGesture.Tap, false, 0.0f);
    }
    else
    {
      // In ghost mode the enemy's results come from ghost replay in ExecPlay instead.
      if (this.IsGhostMode() || this.m_enemy_point_array == null)
        return;
      int index = marker_input_ofs + input_no;
      if (index < 0 || index >= this.m_enemy_point_array.Length)
        return;
      int tapState = this.m_enemy_point_array[index];
      this.ApplyEnemyInputResult(point, input_no, (AppBattleData.eTapState) tapState);
    }
  }

  /// <summary>
  /// True only on the player side, with the tutorial flag on and tutorial segments still remaining.
  /// </summary>
  private bool IsValidTutorial()
  {
    bool flag = false;
    if (this.IsEnemyMode() || !this.IsTutorial() || (this.m_work.tutorials == null || this.m_tutorial_ofs >= this.m_work.tutorials.Length))
      return flag;
    return true;
  }

  public void ResetTutorialJudgeOfs()
  {
    this.m_tutorial_ofs = 0;
  }

  public void ResetTutorialSuccessCount()
  {
    this.m_tutorial_success_count = 0;
  }

  /// <summary>
  /// Counts a success when the point's appear id lies in the current segment's start_index to
  /// end_index, both ends included.
  /// </summary>
  private void ChkTutorialCount(AppBattleRackPoint point)
  {
    if (!this.IsValidTutorial() || point == null)
      return;
    int appearId = point.GetAppearID();
    if (appearId < this.m_work.tutorials[this.m_tutorial_ofs].start_index || appearId > this.m_work.tutorials[this.m_tutorial_ofs].end_index)
      return;
    ++this.m_tutorial_success_count;
  }

  /// <summary>
  /// Judges the segment when its last marker passes. On success the segment index advances; on
  /// failure it stays, so the same segment applies again. The success count is not reset here.
  /// </summary>
  private void ChkTutorialJudge(AppBattleRackPoint point)
  {
    if (!this.IsValidTutorial() || point == null || point.GetAppearID() != this.m_work.tutorials[this.m_tutorial_ofs].end_index)
      return;
    bool sucess = false;
    if (this.m_tutorial_success_count >= this.m_work.tutorials[this.m_tutorial_ofs].success_count)
    {
      ++this.m_tutorial_ofs;
      sucess = true;
    }
    this.m_controller.SetTutorialResult(sucess);
  }

  private AppBattleUnit GetMainUnit()
  {
    return !this.IsEnemyMode() ? AppBattleObject.GetUnitController().GetMainUnit() : AppBattleObject.GetEnemyUnitController().GetMainUnit();
  }

  /// <summary>
  /// Tutorial judging runs only for player markers.
  /// </summary>
  public void OnPassedMarker(AppBattleRackPoint point)
  {
    if (!this.IsEnemyMode())
    {
      AppBattleObject.GetUnitController().OnPassedMarker(point);
      this.ChkTutorialJudge(point);
    }
    else
      AppBattleObject.GetEnemyUnitController().OnPassedMarker(point);
  }

  /// <summary>
  /// Range check with both ends included; a null point is never a fever marker.
  /// </summary>
  public bool IsFeverMarker(AppBattleRackPoint point)
  {
    bool flag = false;
    if (point != null)
    {
      int goalId = point.GetGoalID();
      if (goalId >= this.m_fever_start_goal_id && goalId <= this.m_fever_end_goal_id)
        flag = true;
    }
    return flag;
  }

  /// <summary>
  /// Without resume, fever covers the first N goal ids, where N is the fever count left on the main
  /// unit: 5 left gives 0 to 4. With resume, the range starts at the lowest goal id still pending,
  /// and the active points re-check their fever state.
  /// </summary>
  private void SetupFeverRange(bool bResume = false)
  {
    this.m_fever_start_goal_id = -1;
    this.m_fever_end_goal_id = -1;
    AppBattleUnit mainUnit = this.GetMainUnit();
    if (mainUnit == null || !mainUnit.IsFeverMode())
      return;
    if (!bResume)
    {
      this.m_fever_start_goal_id = 0;
      this.m_fever_end_goal_id = mainUnit.GetFeverRemainCount() - 1;
    }
    else
    {
      int num = this.SearchGoalID();
      this.m_fever_start_goal_id = num;
      this.m_fever_end_goal_id = num + (mainUnit.GetFeverRemainCount() - 1);
      for (int index = 0; index < this.m_play_point_list.Count; ++index)
        this.m_play_point_list[index].ChkFeverMarker();
    }
  }

  /// <summary>
  /// Looks first for the lowest goal id among active points whose input is not finished, then among
  /// pending markers. When neither has one, the fallback int.MaxValue minus the fever duration
  /// keeps start + duration - 1 from overflowing in OnBeginFeverMode.
  /// </summary>
  private int SearchGoalID()
  {
    int minGoalId = -1;
    for (int index = 0; index < this.m_play_point_list.Count; ++index)
    {
      AppBattleRackPoint point = this.m_play_point_list[index];
      if (!point.IsCompleteInput())
      {
        int goalId = point.GetGoalID();
        if (minGoalId < 0 || goalId < minGoalId)
          minGoalId = goalId;
      }
    }
    if (minGoalId < 0)
    {
      for (int index = 0; index < this.m_appear_list.Count; ++index)
      {
        int goalId = this.m_appear_list[index].goal_id;
        if (minGoalId < 0 || goalId < minGoalId)
          minGoalId = goalId;
      }
    }
    if (minGoalId < 0)
      minGoalId = int.MaxValue - AppBattleObject.GetFeverDurationCount();
    return minGoalId;
  }

  /// <summary>
  /// Fever starts at the goal right after the triggering point: goal 7 with a duration of 10 gives
  /// 8 to 17. Without a point it starts at the lowest pending goal.
  /// </summary>
  public void OnBeginFeverMode(AppBattleRackPoint point)
  {
    this.m_fever_start_goal_id = -1;
    this.m_fever_end_goal_id = -1;
    int num = -1;
    if (point != null)
      num = point.GetGoalID() + 1;
    else
      num = this.SearchGoalID();
    this.m_fever_start_goal_id = num;
    this.m_fever_end_goal_id = num + (AppBattleObject.GetFeverDurationCount() - 1);
    this.UpdateCondition();
    if (this.m_play_point_list == null)
      return;
    for (int index = 0; index < this.m_play_point_list.Count; ++index)
      this.m_play_point_list[index].OnBeginFeverMode();
  }

  public void OnTouchCancel()
  {
    if (!this.IsSetup())
      return;
    for (int index = 0; index < this.m_play_point_list.Count; ++index)
      this.m_play_point_list[index].OnTouchCancel();
  }

  /// <summary>
  /// Unlike the other touch events, this does not pick a result. Only the first success is allowed
  /// to start, and not when that first success is a long tap and other points also succeeded;
  /// failures are dropped.
  /// </summary>
  public int OnTouchStart(int touch_id, Vector2 position)
  {
    int num = 0;
    if (!this.IsSetup())
      return num;
    for (int index = 0; index < this.m_play_point_list.Count; ++index)
      this.ChkInputResult(this.m_play_point_list[index].OnTouchStart(touch_id, position), this.m_play_point_list[index]);
    if (this.m_success_list.Count > 0)
    {
      bool flag = true;
      if (this.m_success_list[0].GetGestureType() == AppBattleRackPoint.eGesture.LongTap && this.m_success_list.Count > 1)
        flag = false;
      if (flag)
        this.m_success_list[0].OnTouchStartPermit(touch_id, position);
    }
    this.m_success_list.Clear();
    this.m_failed_list.Clear();
    return num;
  }

  public int OnTouch(int touch_id, Vector2 position)
  {
    int num = 0;
    if (!this.IsSetup())
      return num;
    for (int index = 0; index < this.m_play_point_list.Count; ++index)
      this.ChkInputResult(this.m_play_point_list[index].OnTouch(touch_id, position), this.m_play_point_list[index]);
    this.SelectInputResult(touch_id, false, false);
    return num;
  }

  public int OnTouchEnd(int touch_id, Vector2 position)
  {
    int num = 0;
    if (!this.IsSetup())
      return num;
    for (int index = 0; index < this.m_play_point_list.Count; ++index)
      this.ChkInputResult(this.m_play_point_list[index].OnTouchEnd(touch_id, position), this.m_play_point_list[index]);
    this.SelectInputResult(touch_id, false, false);
    return num;
  }

  /// <summary>
  /// A point result of 1 is a success and -1 a failure; other values are ignored. On the player
  /// side with auto-good, failures count as successes.
  /// </summary>
  private void ChkInputResult(int result, AppBattleRackPoint point)
  {
    switch (result)
    {
      case -1:
        if (!this.IsEnemyMode() && this.m_controller != null && this.m_controller.IsAutoGood())
        {
          this.m_success_list.Add(point);
          break;
        }
        this.m_failed_list.Add(point);
        break;
      case 1:
        this.m_success_list.Add(point);
        break;
    }
  }

  public AppBattleRackPhraseController GetRackPhraseController()
  {
    return this.m_controller;
  }

  /// <summary>
  /// Only works while playing; otherwise bValid stays false. Both uid lists are reset to null
  /// first, so an empty list is saved as null. Points with no suspend data of their own are left
  /// out.
  /// </summary>
  public bool CreateSuspendData(ref AppBattleRackPhrase.SuspendData data)
  {
    data.bValid = false;
    if (!this.IsPlaying())
      return false;
    data.play_time = this.m_play_timer;
    data.ghost_data_ofs = this.m_ghost_data_ofs;
    data.marker_create_counter = this.m_marker_create_counter;
    data.appear_uid_list = null;
    data.play_uid_list = null;
    if (this.m_appear_list.Count > 0)
    {
      if (data.appear_uid_list == null)
        data.appear_uid_list = new aeList<int>(this.m_appear_list.Count);
      data.appear_uid_list.Clear();
      for (int index = 0; index < this.m_appear_list.Count; ++index)
        data.appear_uid_list.Add(this.m_appear_list[index].uid);
    }
    if (this.m_play_point_list.Count > 0)
    {
      if (data.play_uid_list == null)
        data.play_uid_list = new aeList<AppBattleRackPoint.stSuspend>(this.m_play_point_list.Count);
      data.play_uid_list.Clear();
      for (int index = 0; index < this.m_play_point_list.Count; ++index)
      {
        if (this.m_play_point_list[index].HasSuspendData())
          data.play_uid_list.Add(this.m_play_point_list[index].GetSuspendData());
      }
    }
    data.bValid = true;
    return true;
  }

  /// <summary>
  /// Assumes SetupFromPhraseData has already run on the same phrase data, so the saved uids match
  /// the freshly built appear list. Saved points respawn first with their saved curve time and ids,
  /// and only then are pending entries missing from the saved appear list removed.
  /// </summary>
  public void ResumePhrase(AppBattleRackPhrase.SuspendData suspend)
  {
    if (suspend == null)
      return;
    this.m_play_timer = suspend.play_time;
    this.m_ghost_data_ofs = suspend.ghost_data_ofs;
    this.m_marker_create_counter = suspend.marker_create_counter;
    this.ResetTutorialSuccessCount();
    if (suspend.play_uid_list != null)
    {
      for (int index1 = 0; index1 < suspend.play_uid_list.GetCount(); ++index1)
      {
        AppBattleRackPoint.stSuspend stSuspend = suspend.play_uid_list[index1];
        int uid = stSuspend.uid;
        for (int index2 = this.m_appear_list.Count - 1; index2 >= 0; --index2)
        {
          if (uid == this.m_appear_list[index2].uid)
          {
            this.PlayStartMarker(this.m_appear_list[index2], stSuspend.curve_timer, stSuspend.input_start_ofs, stSuspend.appear_id, stSuspend.drop_id);
            this.m_appear_list.RemoveAt(index2);
            break;
          }
        }
      }
    }
    if (suspend.appear_uid_list != null)
    {
      for (int index1 = this.m_appear_list.Count - 1; index1 >= 0; --index1)
      {
        int uid = this.m_appear_list[index1].uid;
        bool flag = false;
        for (int index2 = 0; index2 < suspend.appear_uid_list.GetCount(); ++index2)
        {
          if (uid == suspend.appear_uid_list[index2])
          {
            flag = true;
            break;
          }
        }
        if (!flag)
          this.m_appear_list.RemoveAt(index1);
      }
    }
    else
      this.m_appear_list.Clear();
    this.SetupFeverRange(true);
  }

  /// <summary>
  /// Asks every other long-tap point to drop its hold if it is tracking this touch id.
  /// </summary>
  private void ChkCancelLongTap(AppBattleRackPoint except, int touch_id)
  {
    for (int index = 0; index < this.m_play_point_list.Count; ++index)
    {
      if (this.m_play_point_list[index] != except && this.m_play_point_list[index].GetGestureType() == AppBattleRackPoint.eGesture.LongTap)
        this.m_play_point_list[index].ChkCancelLongTap(touch_id);
    }
  }

  /// <summary>
  /// The point's own success priority is used, forced to 1 under auto-good. A negative touch id
  /// skips cancelling other long taps.
  /// </summary>
  public void SetPlayerSuccess(AppBattleRackPoint point, int touch_id)
  {
    float damageRate = 0.0f;
    float priority = point.SetSucceeded(ref damageRate);
    if (this.m_controller != null && this.m_controller.IsAutoGood())
      priority = 1f;
    this.m_controller.SetSuccess(point, priority, damageRate);
    if (touch_id >= 0)
      this.ChkCancelLongTap(point, touch_id);
    this.ChkTutorialCount(point);
  }

  /// <summary>
  /// At most one point is judged per input event: a success is preferred over a failure. Tap and
  /// flick sort by goal id first, so the point nearest its goal wins.
  /// </summary>
  private void SelectInputResult(int touch_id, bool bSortSuccess = false, bool bSortFail = false)
  {
    if (this.m_success_list.Count > 0)
    {
      if (bSortSuccess)
        this.m_success_list.Sort(new Comparison<AppBattleRackPoint>(AppBattleRackPoint.CompareByGoalID));
      this.SetPlayerSuccess(this.m_success_list[0], touch_id);
    }
    else if (this.m_failed_list.Count > 0)
    {
      if (bSortFail)
        this.m_failed_list.Sort(new Comparison<AppBattleRackPoint>(AppBattleRackPoint.CompareByGoalID));
      AppBattleRackPoint.eGesture gesture = AppBattleRackPoint.eGesture.Tap;
      bool bExcellent = false;
      float priority = 0.0f;
      if (this.m_controller != null && this.m_controller.IsAutoGood())
        this.SetPlayerSuccess(this.m_failed_list[0], touch_id);
      this.m_failed_list[0].SetInputMiss(ref gesture, ref bExcellent, ref priority);
      this.ChkCancelLongTap(this.m_failed_list[0], touch_id);
      this.m_controller.SetMiss(false, this.m_failed_list[0], gesture, bExcellent, priority);
    }
    this.m_success_list.Clear();
    this.m_failed_list.Clear();
  }

  /// <summary>
  /// Under auto-good, taps are ignored and results come from OnPassedNoInput instead.
  /// </summary>
  public int OnTap(int touch_id, float tap_time, Vector2 position)
  {
    int num = 0;
    if (!this.IsSetup())
      return num;
    if (AppBattleObject.GetRackPhraseController() != null && AppBattleObject.GetRackPhraseController().IsAutoGood())
      return num;
    for (int index = 0; index < this.m_play_point_list.Count; ++index)
      this.ChkInputResult(this.m_play_point_list[index].OnTap(touch_id, tap_time, position), this.m_play_point_list[index]);
    this.SelectInputResult(touch_id, true, true);
    return num;
  }

  public int OnFlick(int touch_id, float flick_time, Vector2 position, Vector2 dir, float length)
  {
    int num = 0;
    if (!this.IsSetup())
      return num;
    if (AppBattleObject.GetRackPhraseController() != null && AppBattleObject.GetRackPhraseController().IsAutoGood())
      return num;
    for (int index = 0; index < this.m_play_point_list.Count; ++index)
      this.ChkInputResult(this.m_play_point_list[index].OnFlick(touch_id, flick_time, position, dir, length), this.m_play_point_list[index]);
    this.SelectInputResult(touch_id, true, true);
    return num;
  }

  public int OnLongTapStart(int touch_id, float long_tap_time, Vector2 position)
  {
    int num = 0;
    if (!this.IsSetup())
      return num;
    if (AppBattleObject.GetRackPhraseController() != null && AppBattleObject.GetRackPhraseController().IsAutoGood())
      return num;
    for (int index = 0; index < this.m_play_point_list.Count; ++index)
      this.ChkInputResult(this.m_play_point_list[index].OnLongTapStart(touch_id, long_tap_time, position), this.m_play_point_list[index]);
    this.SelectInputResult(touch_id, false, false);
    return num;
  }

  /// <summary>
  /// Returns the first unused tail in array order, or null when every tail is in use.
  /// </summary>
  public AppBattleRackLongTapTail GetLongTapTail()
  {
    AppBattleRackLongTapTail battleRackLongTapTail = null;
    for (int index = 0; index < this.m_long_tap_tails.Length; ++index)
    {
      if (!this.m_long_tap_tails[index].IsUsed())
      {
        battleRackLongTapTail = this.m_long_tap_tails[index];
        break;
      }
    }
    return battleRackLongTapTail;
  }

  public float GetBaseLineSpeed()
  {
    return AppBattleObject.GetBaseLineSpeed();
  }

  /// <summary>
  /// Latest time at which any line's last marker reaches the end of its line, using base speed
  /// only. Example: length 800, base 200 and last start 5 give 9. Returns -1 when no line has
  /// markers.
  /// </summary>
  public float GetLongPathTime()
  {
    float longPathTime = -1f;
    float lineBaseSpeed = this.GetBaseLineSpeed();
    for (int index = 0; index < this.m_work.lines.Length; ++index)
    {
      int length = this.m_work.lines[index].markers.Length;
      if (length > 0)
      {
        float pathTime = this.m_work.lines[index].spline.GetLength() / lineBaseSpeed + this.m_work.lines[index].markers[length - 1].start_time;
        if ((double) pathTime > (double) longPathTime)
          longPathTime = pathTime;
      }
    }
    return longPathTime;
  }

  private int GetEnemyPointOfsFromLineNo(int line_no)
  {
    if (line_no < 0 || line_no >= this.m_work.lines.Length)
      return -1;
    int num = 0;
    for (int index = 0; index < line_no; ++index)
      num += this.m_work.lines[index].inputs.Length * this.m_work.lines[index].markers.Length;
    return num;
  }

  protected enum eState
  {
    Wait,
  }

  public enum eSpriteDepth
  {
    LineBg = 19,
    Line = 20,
    GuideBG = 21,
    GuideInput = 22,
    CookEffect = 23,
    Trail = 24,
    PointBg = 25,
    Point = 26,
    PointEfc = 27,
    EffLightTrail = 204,
    EffLight = 205,
  }

  /// <summary>
  /// Bit indices into m_flag.
  /// </summary>
  private enum eFlag
  {
    Setup,
    Play,
    Complete,
    Halt,
    GhostMode,
    Tutorial,
    ComboResult,
  }

  /// <summary>
  /// In this class only bValid, play_time, ghost_data_ofs, marker_create_counter and the two uid
  /// lists are written or read.
  /// </summary>
  public class SuspendData : IDisposable
  {
    public bool bValid;
    public float play_time;
    public int ghost_data_ofs;
    public int marker_create_counter;
    public bool cut_in_enemy;
    public bool cut_in_examiner;
    public float examiner_value;
    public int examiner_value_count;
    public int total_excellent_count;
    public int total_success_count;
    public int excellent_count;
    public int good_count;
    public int miss_count;
    public int not_input_count;
    public int excellent_chain_count;
    public int good_chain_count;
    public int miss_chain_count;
    public int excellent_chain_max_count;
    public int good_chain_max_count;
    public int miss_chain_max_count;
    public int score;
    public float tension;
    public int combo_tbl_ofs;
    public aeList<int> combo_log;
    public AppBattleUnitCondition.eCondition condition;
    public AppBattleUnitCondition.eCondition prev_condition;
    public int fever_remain;
    public aeList<int> appear_uid_list;
    public aeList<AppBattleRackPoint.stSuspend> play_uid_list;

    public SuspendData()
    {
      this.combo_log = new aeList<int>(7);
    }

    public void Dispose()
    {
      if (this.appear_uid_list != null)
      {
        this.appear_uid_list.Clear();
        this.appear_uid_list = null;
      }
      if (this.play_uid_list != null)
      {
        this.play_uid_list.Clear();
        this.play_uid_list = null;
      }
      if (this.combo_log == null)
        return;
      this.combo_log.Clear();
      this.combo_log = null;
    }
  }

  private struct stComboEvaluate
  {
    public int start_no;
    public int end_no;
    public int result;
    public int success;
    public int[] log;
  }

  /// <summary>
  /// One pending marker: its line, its marker data, its first input offset, the guide shared by its
  /// line and its goal rank.
  /// </summary>
  private struct stAppearInfo
  {
    public int goal_id;
    public int uid;
    public AppBattleRackPhraseGenerator.stMarkerData marker;
    public AppBattleRackPhraseGenerator.LineData line;
    public int marker_input_ofs;
    public AppBattleRackGuide guide;
    public int guide_ofs;
  }

  public struct stMarkerSortInfo
  {
    public int uid;
    public float goal_time;
  }

  /// <summary>
  /// Inputs sharing one truncated position, with the lines that own them and the cooking type of
  /// the first input seen there.
  /// </summary>
  private struct stGuideOverlap
  {
    public AppBattleRackPoint.eCookingType cook_type;
    public Vector3 pos;
    public List<AppBattleRackPhraseGenerator.LineData> lines;
  }

  public struct stCreatePointPosition
  {
    public AppBattleRackPoint point;
    public float start_time;
    public float end_time;
  }

  /// <summary>
  /// input_time is divided by the speed factor during replay; marker_input_ofs is matched against a
  /// point's current marker input offset.
  /// </summary>
  public struct stGhostInputData
  {
    public float input_time;
    public int marker_input_ofs;
    public int marker_goal_id;
    public AppBattleData.eTapState tap_state;
  }
}
