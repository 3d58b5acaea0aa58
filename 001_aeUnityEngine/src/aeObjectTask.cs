/*
 * Holds the per-task state that a task manager drives. Ten boolean flags live as bits in one
 * aeFlag, and a current and previous eTaskStatus sit beside ids linking to neighbouring tasks, a
 * priority, a pause level and a speed type. LoadInitializeProcess either waits for a load or calls
 * LoadCompleted at once, which switches the task to Normal. Pause and Resume swap between Pause
 * and the saved previous status. Every status switch raises HasStatusChanged until
 * StatusChangeProcessFinished lowers it. Several base hooks only set or clear a flag, so overrides
 * that skip the base call leave that flag unchanged.
 */
using UnityEngine;

/**
 * @file aeObjectTask.cs
 * @brief オブジェクトタスククラス
 * 
 * ゲーム状況に合わせて形態をカスタマイズ可能なオブジェクトです
 * カスタムで作る場合はこのクラスを継承して作ります
 */

public class aeObjectTask : aeBase
{
    /** タスクフラグ */
    private enum eTaskFlg {
		/// <summary>
		/// Each value is used as a bit index into m_flg, counting up from AutoDelete = 0, so
		/// reordering the values changes which bit each flag occupies.
		/// </summary>
		AutoDelete = 0,			///< 自動削除 フラグ
		HasLoadProcess,			///< ロード処理あり フラグ
		HasStatusChanged,		///< 状態変化した フラグ
        HasInitialized,			///< 初期化完了 フラグ
        HasLoaded,				///< ロード完了 フラグ
        HasLoadInitialized,		///< ロード初期化完了 フラグ
        HasLoadTerminated,		///< ロード終了化完了 フラグ
        IsPause,				///< ポーズ中 フラグ
        HasPauseInitialized,	///< ポーズ開始後の初期化完了 フラグ
        HasNormalInitialized,	///< 初めての処理 フラグ
    };

	public enum eTaskStatus
	{
		/// <summary>
		/// No code in this class ever assigns Wait; a task starts in Load and moves on from there
		/// through SetStatus.
		/// </summary>
		Wait,
		Load,
		Normal,
		Pause
	};

    /// <summary>
    /// -1 marks an id, link or priority that has not been assigned.
    /// </summary>
    private const int DEFAULT_TASK_ID = -1;
    private const int DEFAULT_PROORITY = -1;

    private aeFlag	m_flg = new aeFlag();
    private int		m_pause_level = 0;
	private int		m_task_id = DEFAULT_TASK_ID;
	private int		m_priority = DEFAULT_PROORITY;
	private int		m_next_task_id = DEFAULT_TASK_ID;
	private int		m_prev_task_id = DEFAULT_TASK_ID;

    private aeSpeedRate.eType 	m_speed_type		= aeSpeedRate.eType.Anything;
	private eTaskStatus			m_now_status		= eTaskStatus.Load;
	private eTaskStatus			m_old_status		= eTaskStatus.Load;


    /**
     * コンストラクタ
     */
    public aeObjectTask()
    {
		// A new task therefore starts with only AutoDelete on and its status set to Load.
		Clean();
    }

    /**
     * 初期化
     */
    public virtual void Initialize()
    {
        m_flg.On( (int)eTaskFlg.HasInitialized );
    }

    /**
     * リセット
     */
    public virtual void Clean()
    {
        // All flags are wiped before AutoDelete is turned back on. Task id, priority and the
        // prev/next links are not reset here, so a task that is cleaned keeps them.
        m_flg.Clear();
        m_flg.On( (int)eTaskFlg.AutoDelete );

        m_now_status = eTaskStatus.Load;
        m_old_status = eTaskStatus.Load;

        m_pause_level = 0;
        m_speed_type = aeSpeedRate.eType.Anything;
    } 

    /**
     * 自動削除フラグ取得
     * @return 自動削除フラグ
     */
    public bool GetAutoDeleteFlg()
    {
        return m_flg.Check((int)eTaskFlg.AutoDelete);
    }

    /**
     * 自動削除フラグ設定
     * @param auto_delete_flg 自動削除フラグ
     */
    public void SetAutoDeleteFlg(bool auto_delete_flg)
    {
        m_flg.Set((int)eTaskFlg.AutoDelete, auto_delete_flg);
    }

    /**
     * ロード処理があるか
     * @return ロード処理があるか
     */
    public bool GetHasLoadProcess()
    {
        return m_flg.Check((int)eTaskFlg.HasLoadProcess);
    }

    /**
     * ロード処理設定
     * @param has_load_process ロード処理
     */
    public void SetHasLoadProcess(bool has_load_process)
    {
        // This must be set before LoadInitializeProcess runs, otherwise that call treats the task
        // as having no load and completes it immediately.
        m_flg.Set ((int)eTaskFlg.HasLoadProcess, has_load_process);
    }

    /**
     * 初期化されているかを調べる
     * @return 初期化されてるならtrue
     */
    public bool HasInitialized()
    {
        return m_flg.Check((int)eTaskFlg.HasInitialized);
    }

    /**
     * ロードされているかを調べる
     * @return ロードされてるならtrue
     */
    public bool HasLoaded()
    {
        return m_flg.Check((int)eTaskFlg.HasLoaded);
    }

    /**
     * ロードが初期化されているかを調べる
     * @return ロード初期化されてたらtrue
     */
    public bool HasLoadInitialized()
    {
        return m_flg.Check((int)eTaskFlg.HasLoadInitialized);
    }

    /**
     * ポーズかどうか
     * @return ポーズ中ならtrue
     */
    public bool IsPause()
    {
        return m_flg.Check((int)eTaskFlg.IsPause);
    }

    /**
     * ポーズが初期化されているかを調べる
     * @return ポーズが初期化されてたらtrue
     */
    public bool HasPauseInitialized()
    {
        return m_flg.Check((int)eTaskFlg.HasPauseInitialized);
    }

    /**
     * ロードが終了しているかを調べる
     * @return ロード終了化されてたらtrue
     */
    public bool HasLoadTerminated()
    {
        return m_flg.Check((int)eTaskFlg.HasLoadTerminated);
    }

    public bool HasNormalInitialized()
    {
        return m_flg.Check((int)eTaskFlg.HasNormalInitialized);
    }

    public eTaskStatus GetNowStatus()
    {
   		return m_now_status;
    }

	public eTaskStatus GetOldStatus()
	{
   		return m_old_status;
	}
	
	public bool HasStatusChanged()
	{
		return m_flg.Check ((int)eTaskFlg.HasStatusChanged);
	}
	
	public void SetPrevTaskId (int prev_task_id) 
    { 
        m_prev_task_id = prev_task_id;
    }

    public int GetPrevTaskId () 
    { 
        return m_prev_task_id;
    }

    public void SetNextTaskId (int next_task_id) 
    { 
        m_next_task_id = next_task_id; 
    }

    public int GetNextTaskId () 
    { 
        return m_next_task_id;
    }

    public void SetTaskId (int task_id) 
    {
        m_task_id = task_id;
    }
    
    public int GetTaskId () 
    {
        return m_task_id;
    }
    
    public void SetPriority (int priority) 
    {
        m_priority = priority;
    }

    public int GetPriority () 
    {
        return m_priority;
    }

    public void SetPauseLv (int pause_level)
    {
        m_pause_level = pause_level;
    }

    public int GetPauseLv ()
    {
        return m_pause_level;
    }

    public void SetSpeedType(aeSpeedRate.eType type)
    {
        m_speed_type = type;
    }

	public aeSpeedRate.eType GetSpeedType()
	{
	    return m_speed_type;
	}

    private void SetStatus(eTaskStatus status)
    {
        // The previous status is kept so Resume can return to it. For example, Normal then Pause
        // gives old Normal and now Pause, and Resume then gives old Pause and now Normal.
        m_old_status = m_now_status;
        m_now_status = status;
        m_flg.On( (int)eTaskFlg.HasStatusChanged );
    }

    public string GetTaskName()
    {
        return "";
    }

    public void SetTaskName(string task_name)
    {
    }

    //-------------------------------------------- 仮想メソッド

    /**
     * ロード初期化
     */
    public virtual void LoadInitializeProcess()
    {
        // The flag is raised before the check. With no load process, LoadCompleted runs inside
        // this same call, so the task is already Normal when it returns.
        m_flg.On((int)eTaskFlg.HasLoadInitialized);

        // ロード処理がないなら終わる
        if (!m_flg.Check((int)eTaskFlg.HasLoadProcess))
        {
            LoadCompleted();
        }
    }

    /**
     * プレロード
     */
    public virtual void PreLoadExecution()
    {}

    /**
     * ロード
     */
    public virtual void LoadExecution()
    {}
    /**
     * ポストロード
     */
    public virtual void PostLoadExecution()
    {}

    /**
     * ロードの終了時処理
     */
    public virtual void LoadTerminateProcess()
    {
        // Marks that load teardown ran; nothing in this class clears it again apart from Clean.
        m_flg.On((int)eTaskFlg.HasLoadTerminated);
    }

    /**
     * 初期化時処理
     */
    public virtual void InitializeProcess()
    { 
        // 初期化処理完了
        m_flg.On((int)eTaskFlg.HasNormalInitialized);		
    }

    /**
     * プレ更新処理
     */
    public virtual void PreExecution()
    {}

    /**
     * 更新処理
     */
    public virtual void Execution()
    {}

    /**
     * ポスト更新処理
     */
    public virtual void PostExecution()
    {}

    /**
     * 初期化の終了時処理
     */
    public virtual void TerminateProcess()
    {
        // Lowers the flag InitializeProcess raised, so HasNormalInitialized is true only between
        // those two calls.
        m_flg.Off ((int)eTaskFlg.HasNormalInitialized);
    }


    /**
     * ポーズ時初期化処理
     */
    public virtual void PauseInitializeProcess()
    {
        m_flg.On((int)eTaskFlg.HasPauseInitialized);
    }

    /**
     * ポーズプレ更新処理
     */
    public virtual void PrePauseExecution()
    {}

    /**
     * ポーズ更新処理
     */
    public virtual void PauseExecution()
    {}

    /**
     * ポーズポスト更新処理
     */
    public virtual void PostPauseExecution()
    {}

    /**
     * ポーズ時終了時処理
     */
    public virtual void PauseTerminateProcess()
    {
        // Pairs with PauseInitializeProcess in the same way, letting HasPauseInitialized tell
        // whether a pause set-up is currently in effect.
        m_flg.Off ((int)eTaskFlg.HasPauseInitialized);
    }

    /**
     * ポーズにする
     */
    public void Pause ()
    {
        // Calling Pause twice in a row stores Pause as the old status, so a following Resume
        // leaves the status at Pause while the IsPause flag is off.
        m_flg.On((int)eTaskFlg.IsPause);
        SetStatus(eTaskStatus.Pause);
    }

    /**
     * ポーズから戻る
     */
    public void Resume ()
    {
        m_flg.Off ((int)eTaskFlg.IsPause);
        SetStatus (m_old_status);
    }

    /**
     * アプリケーションが休止する時の処理
     */
    public virtual void ApplicationSleepProcess()
    { }

    /**
     * アプリケーションが復帰時処理
     */
    public virtual void ApplicationBecomeProcess()
    { }


    // ------ 処理

    /**
     * 状態変化処理を終了する
     */
    public void  StatusChangeProcessFinished ()
    {
        // The flag is not counted: several status switches before this call still leave a single
        // raised flag, and one call here lowers it.
        m_flg.Off ((int)eTaskFlg.HasStatusChanged);
    }

    /**
     * ロードが完了したことを知らせる
     */
    public void LoadCompleted ()
    {
        // A task with a load process calls this itself when loading ends; the switch to Normal
        // also raises HasStatusChanged.
        m_flg.On((int)eTaskFlg.HasLoaded);
        SetStatus( eTaskStatus.Normal );
    }

    // ----- マネージャ

    /**
     * マネージャから登録を解除する
     */
    public bool UnRegistFromManager()
    {
        // Uses the id set through SetTaskId, so with the default -1 the manager is asked to
        // unregister -1; the returned bool is whatever the manager reports.
        return aeObjectTaskManager.GetInstance().UnRegist( m_task_id );
    }

	
	//---------------------------------------------- デバッグ用仮想メソッド
	/**
	 * デバッグ用プレロード
	 */
	public virtual void DebugPreLoadExecution()
	{}

	/**
	 * デバッグ用ロード
	 */
	public virtual void DebugLoadExecution()
	{}

	/**
	 * デバッグ用ポストロード
	 */
	public virtual void DebugPostLoadExecution()
	{}

	/**
	 * デバッグ用プレ更新処理
	 */
	public virtual void DebugPreExecution()
	{}

	/**
	 * デバッグ用更新処理
	 */
	public virtual void DebugExecution()
	{}

	/**
	 * デバッグ用ポスト更新処理
	 */
	public virtual void DebugPostExecution()
	{}

	/**
	 * デバッグ用ポーズプレ更新処理
	 */
	public virtual void DebugPrePauseExecution()
	{}

	/**
	 * デバッグ用ポーズ更新処理
	 */
	public virtual void DebugPauseExecution()
	{}

	/**
	 * デバッグ用ポーズポスト更新処理
	 */
	public virtual void DebugPostPauseExecution()
	{}
}
