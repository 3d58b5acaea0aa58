//**********************************************************************
//aeObjectTaskのスーパークラスタスク・マネージャ
using UnityEngine;

public class aeObjectTaskManager : aeBase
{
    private const int ERROR = -1;
    private const int PREV_TASK_NONE = -1;
    private const int NEXT_TASK_NONE = -1;
    protected const int DEFAULT_TASK_MAX_COUNT = 400;
    private const int FIRST_TASK_PRIORITY = 0;
    private const int LAST_TASK_PRIORITY = int.MaxValue;
    /// <summary>
    /// Slots 0 and 1 hold the head and tail marker tasks that bound the list; user tasks never take
    /// these ids.
    /// </summary>
    private const int FIRST_TASK_ID = 0;
    private const int LAST_TASK_ID = 1;
    private const int NOT_PAUSE = 0;

    //***********************************
    //***********************************
    private static aeObjectTaskManager m_instance = null;


    /// <summary>
    /// Indexed by task id. Each task also stores its prev and next ids, forming a doubly linked
    /// list ordered by priority that runs from slot 0 to slot 1.
    /// </summary>
    private aeObjectTask[] m_task_array;

    /// <summary>
    /// Per-slot state. NonRegist slots are free, Regist tasks are linked in the list, and Deleting
    /// tasks are unlinked but kept until DeleteTaskExecution disposes them, so their slot is not
    /// handed out again before then.
    /// </summary>
    private eRegistInfo[] m_task_regist_info_array;

    /// <summary>
    /// The most recently queued task of the delete chain, which links back through prev ids until
    /// -1; null when nothing is queued.
    /// </summary>
    private aeObjectTask m_delete_task = null;

    /// <summary>
    /// Counts user tasks only; the two markers are linked through Regist directly and never
    /// increment it.
    /// </summary>
    protected int m_now_task_count = 0;

    private int m_max_task_count = DEFAULT_TASK_MAX_COUNT;

    /// <summary>
    /// The pause level requested by SetPause; it is copied into m_pause_level at the start of the
    /// next Execution.
    /// </summary>
    private int m_reserve_pause_level = 0;

    private int m_pause_level;


    //***********************************
    //***********************************
    public static aeObjectTaskManager GetInstance()
    {
        if (m_instance == null)
        {
            // Created on first call and initialized at once, so the markers exist before any
            // RegistTask.
            m_instance = new aeObjectTaskManager();
            m_instance.Initialize();
        }

        return m_instance;
    }

    private void Initialize()
    {
        //タスクバッファ確保
        int buffer_size = DEFAULT_TASK_MAX_COUNT + LAST_TASK_ID + 1;

        // 400 user slots plus the two marker slots give 402 entries.
        m_task_array = new aeObjectTask[buffer_size];
        m_task_regist_info_array = new eRegistInfo[buffer_size];

        // CanRegist compares the user-only count with this 402, but only 400 slots stay free after
        // the markers, so a full buffer is reported by GetNonRegistIndex.
        m_max_task_count = buffer_size;
   
        aeObjectTask task;
        task = new aeObjectTask();

        aeObjectTask end_task = new aeObjectTask();

        //タスクマネージャはフレーム処理の先頭と最後にtask引数を挿入
        int task_id;

        task_id = Regist(task, FIRST_TASK_PRIORITY, FIRST_TASK_ID, PREV_TASK_NONE, NEXT_TASK_NONE);
        if (ERROR == task_id)
        {
            aeDebug.Error("TaskManager FirstTask Regist Error");
        }

        // Registering the tail with prev FIRST_TASK_ID sets slot 0's next to 1, so the empty list
        // is 0 <-> 1.
        task_id = Regist(end_task, LAST_TASK_PRIORITY, LAST_TASK_ID, FIRST_TASK_ID, NEXT_TASK_NONE);
        if (ERROR == task_id)
        {
            aeDebug.Error("TaskManager LastTask Regist Error");
        }
    }



    //***********************************
    //-----------------------------------
    //タスク登録
    //-----------------------------------
    //***********************************
    public int RegistTask(aeObjectTask task, int priority)
    {
		return RegistTask(task, priority, false);
    }

	public int RegistTask(aeObjectTask task, int priority, bool has_load_process)
    {
        return RegistTask(task, priority, has_load_process, "");
    }

	public int RegistTask(aeObjectTask task, int priority, bool has_load_process, string task_name)
    {
        if (!CanRegist(task, priority))
        {
            return ERROR;
        }

        int index = GetNonRegistIndex();
        if (ERROR == index)
        {
            return ERROR;
        }

        task.SetTaskName(task_name);

		task.SetHasLoadProcess(has_load_process);

        //リストの先頭はタスク・プライオリティ最小のダミータスクが入っているので
        //優先度の比較を行いながら先頭から検索をおこなう
        int src_index = index;
        int pos_task_id = FIRST_TASK_ID;

        // Walks from the head and inserts before the first task with a strictly larger priority,
        // so equal priorities keep registration order. For example, with 10 and 20 linked, a new
        // 20 passes both and lands just before the tail.
        do
        {
            if (priority < m_task_array[pos_task_id].GetPriority())
            {
                int prev_task_id = m_task_array[pos_task_id].GetPrevTaskId();
                int next_task_id = pos_task_id;

                // The count rises only on the path that links the task. The tail's int.MaxValue
                // priority ensures this path is reached for any priority CanRegist accepts.
                m_now_task_count++;
                return Regist(task, priority, src_index, prev_task_id, next_task_id);
            }
            pos_task_id = m_task_array[pos_task_id].GetNextTaskId();
        } while (pos_task_id != NEXT_TASK_NONE);

        return ERROR;
    }

    private int Regist(aeObjectTask task, int priority, int index, int prev_task_id, int next_task_id)
    {
        // Marks the slot used, then splices the task between prev and next and fixes both
        // neighbours' links. A -1 on either side skips that neighbour, as for the markers.
        m_task_regist_info_array[index] = eRegistInfo.Regist;

        task.SetPriority(priority);
        task.SetTaskId(index);
        task.SetNextTaskId(next_task_id);
        task.SetPrevTaskId(prev_task_id);
        if (prev_task_id != PREV_TASK_NONE)
        {
            m_task_array[prev_task_id].SetNextTaskId(index);
        }
        if (next_task_id != NEXT_TASK_NONE)
        {
            m_task_array[next_task_id].SetPrevTaskId(index);
        }
        m_task_array[index] = task;

        return index;
    }

    private bool CanRegist(aeObjectTask task, int priority)
    {
        if (m_now_task_count >= m_max_task_count)
        {
            aeDebug.Error("TaskRegistError TaskManager No Buffer");
            return false;
        }

        // Accepts 1 through int.MaxValue - 1, leaving 0 and int.MaxValue to the head and tail
        // markers.
        if (!RangeCheck((FIRST_TASK_PRIORITY + 1), (LAST_TASK_PRIORITY - 1), priority))
        {
            aeDebug.Error("TaskRegistError PriorityError : " + priority);
            return false;
        }

        return true;
    }

    private bool RangeCheck(int start, int end, int value)
    {
        if ((value >= start) && (value <= end))
        {
            return true;
        }
        return false;
    }

    private int GetNonRegistIndex()
    {
        // Linear scan from slot 0. The markers' slots are Regist, so a user task gets slot 2 or
        // higher, and the lowest freed slot is reused first.
        for (int i = 0; i < m_max_task_count; ++i)
        {
            if ((int)m_task_regist_info_array[i] == (int)eRegistInfo.NonRegist)
            {
                return i;
            }
        }
        aeDebug.Error("TaskRegistError TaskManager No Buffer");
        return ERROR;
    }
    //***********************************
    //***********************************
    //***********************************
    //-----------------------------------
    //タスク登録解除
    //-----------------------------------
    //***********************************
    public bool UnRegist(int task_id)
    {
        if (task_id < 0)
        {
            return false;
        }

        if (task_id == FIRST_TASK_ID || task_id == LAST_TASK_ID)
        {
            return false;
        }

        // Also rejects a task already queued for deletion, so a second UnRegist of the same id
        // returns false.
        if (null == m_task_array[task_id] || m_task_regist_info_array[task_id] != eRegistInfo.Regist)
        {
            return false;
        }

        // Removal is deferred: the task is unlinked now and disposed at the start of the next
        // Execution.
        RegistToDeleteList(task_id);

        return true;
    }

    public bool UnRegistAll()
    {
        int pos_task_id = FIRST_TASK_ID;

        // Starts after the head and stops at the tail, leaving the markers in place. Tasks whose
        // auto-delete flag is off stay registered, and the result is true either way.
        pos_task_id = m_task_array[pos_task_id].GetNextTaskId();
        while (true)
        {
            if (pos_task_id == LAST_TASK_ID)
            {
                break;
            }

            aeObjectTask task = m_task_array[pos_task_id];

            // The next id is read before unlinking.
            pos_task_id = task.GetNextTaskId();

            //自動削除してしまうタスクだけ削除
            if (task.GetAutoDeleteFlg())
            {
                RegistToDeleteList(task.GetTaskId());
            }
        }

        return true;
    }

    /// <summary>
    /// Reuses the task's prev link to chain it into a delete list and keeps its next link, so a
    /// walk in progress can step past it; removing the same task twice would corrupt the list.
    /// </summary>
    private void RegistToDeleteList(int task_id)
    {
        aeObjectTask task = m_task_array[task_id];
        
        int prev_task_id = task.GetPrevTaskId();
        int next_task_id = task.GetNextTaskId();

        // Both neighbours exist for any user task, because the markers bound the list and are
        // never queued here.
        m_task_array[prev_task_id].SetNextTaskId(next_task_id);
        m_task_array[next_task_id].SetPrevTaskId(prev_task_id);

        m_task_regist_info_array[task_id] = eRegistInfo.Deleting;

        if (null == m_delete_task)
        {
            m_delete_task = task;

            // The first queued task ends the chain with -1. Each later task points back to the
            // previous head, so the chain is processed newest first.
            m_delete_task.SetPrevTaskId(-1);
        }
        else
        {
            task.SetPrevTaskId(m_delete_task.GetTaskId());

            m_delete_task = task;
        }
    }

    /// <summary>
    /// Called first in each Execution, so tasks unregistered during a frame are disposed at the
    /// start of the next one, before any task runs.
    /// </summary>
    private void DeleteTaskExecution()
    {
        if (null == m_delete_task)
        {
            return;
        }

        while (true)
        {
            // The back link is read before Delete, which nulls the slot.
            int next_task_id = m_delete_task.GetPrevTaskId();
            Delete(m_delete_task.GetTaskId());
            
            if( next_task_id == -1 )
            {
                m_delete_task = null;
                break;
            }

            m_delete_task = m_task_array[next_task_id];
        }
    }

    private void Delete(int task_id)
    {
        // Marking the slot NonRegist makes it available to GetNonRegistIndex again.
        m_task_regist_info_array[task_id] = eRegistInfo.NonRegist;

        m_task_array[task_id].Dispose();
        m_task_array[task_id].Clean();
        m_task_array[task_id] = null;

        m_now_task_count--;
    }

    public int GetNowTaskCount()
    {
        return m_now_task_count;
    }


    //********************************
    //********************************
    //ポーズレベル変更
    public void SetPause(int pause_level)
    {
        // Only recorded here. It has no effect on tasks until the next Execution call applies it.
        m_reserve_pause_level = pause_level;
    }

    public int GetPause()
    {
        return m_pause_level;
    }

    private bool HasPauseLvChanged()
    {
        if (m_pause_level == m_reserve_pause_level)
        {
            return false;
        }

        // Applies the reserved level, so a change is handled once.
        m_pause_level = m_reserve_pause_level;

        return true;
    }

    private void PauseLevelChangeExecution()
    {
        int pos_task_id = FIRST_TASK_ID;

        while (true)
        {
            pos_task_id = m_task_array[pos_task_id].GetNextTaskId();
            if (LAST_TASK_ID == pos_task_id)
            {
                break;
            }

            aeObjectTask task = m_task_array[pos_task_id];

            // Tasks whose pause level is below the current level are paused, and any other task
            // that is paused resumes. For example, at level 2 a task at level 1 pauses, while a
            // paused task at level 2 or 3 resumes.
            if (task.GetPauseLv() < m_pause_level)
            {
                task.Pause();
            }
            else if (task.GetNowStatus() == aeObjectTask.eTaskStatus.Pause)
            {
                task.Resume();
            }
        }
    }


    //***********************************
    //***********************************
    public void Execution()
    {
        // Order per frame: pending deletions, then a pause level change, then three passes over
        // the whole list. Every task's Pre step therefore runs before any task's main step.
        DeleteTaskExecution();

        if (HasPauseLvChanged())
        {
            PauseLevelChangeExecution();
        }

        Execution(eExectionType.Pre);
        Execution(eExectionType.Main);
        Execution(eExectionType.Post);
    }

    private void Execution(eExectionType exe_type)
    {
        int pos_task_id = FIRST_TASK_ID;

        while (true)
        {
            pos_task_id = m_task_array[pos_task_id].GetNextTaskId();
            if (LAST_TASK_ID == pos_task_id)
            {
                break;
            }

            // A task reached through a next link kept on an already unlinked task may itself be
            // queued for deletion. It is skipped, but its own next link still carries the walk on.
            if (m_task_regist_info_array[pos_task_id] != eRegistInfo.Regist)
            {
                continue;
            }

            aeObjectTask task = m_task_array[pos_task_id];

            //初期化の処理
            if (!task.HasInitialized())
            {
                // A one-time initialize runs first; the status-change handling and phase dispatch
                // below follow in the same call.
                task.Initialize();
            }

            //ステータスが変更したときの処理
            if (task.HasStatusChanged())
            {
                // Calls the terminate step for the status being left, before this pass's branch
                // for the current state runs.
                StatusChangeProcess(task);
            }

            //ロード中
            if (!task.HasLoaded())
            {
                // Loading takes precedence over pause: a task that has not finished loading gets
                // the load calls even while paused.
                LoadExecution(task, exe_type);
            }
            else if (task.IsPause())
            {
                PauseExecution(task, exe_type);
            }
            else
            {
                NormalExecution(task, exe_type);
            }
        }
    }

    private void StatusChangeProcess(aeObjectTask task)
    {
        // The switch keys on the old status, so the matching terminate routine ends it.
        // StatusChangeProcessFinished is called for any status, listed or not.
        aeObjectTask.eTaskStatus status = task.GetOldStatus();

        switch (status)
        {
            case aeObjectTask.eTaskStatus.Load:
                task.LoadTerminateProcess();
                break;
            case aeObjectTask.eTaskStatus.Normal:
                task.TerminateProcess();
                break;
            case aeObjectTask.eTaskStatus.Pause:
                task.PauseTerminateProcess();
                break;
        }

        task.StatusChangeProcessFinished();
    }

    private void LoadExecution(aeObjectTask task , eExectionType exe_type)
    {
        // The load initialize runs on the first load call for the task, whichever phase that is,
        // and that phase's call follows in the same pass.
        if( !task.HasLoadInitialized() )
        {
            task.LoadInitializeProcess();
        }

        switch(exe_type)
        {
            case eExectionType.Pre :
                {
                    task.PreLoadExecution();
                    break;
                }
            case eExectionType.Main :
                {
                    task.LoadExecution();
                    break;
                }
            case eExectionType.Post :
                {
                    task.PostLoadExecution();
                    break;
                }

            case eExectionType.DebugPre:
                {
                    task.DebugPreLoadExecution();
                    break;
                }
            case eExectionType.DebugMain:
                {
                    task.DebugLoadExecution();
                    break;
                }
            case eExectionType.DebugPost:
                {
                    task.DebugPostLoadExecution();
                    break;
                }
        }
    }

    private void NormalExecution(aeObjectTask task, eExectionType exe_type)
    {
        // As with loading, the normal initialize runs once, on the first pass that reaches this
        // branch.
        if (!task.HasNormalInitialized())
        {
            task.InitializeProcess();
        }

        switch (exe_type)
        {
            case eExectionType.Pre:
                {
                    task.PreExecution();
                    break;
                }
            case eExectionType.Main:
                {
                    task.Execution();
                    break;
                }
            case eExectionType.Post:
                {
                    task.PostExecution();
                    break;
                }

            case eExectionType.DebugPre:
                {
                    task.DebugPreExecution();
                    break;
                }
            case eExectionType.DebugMain:
                {
                    task.DebugExecution();
                    break;
                }
            case eExectionType.DebugPost:
                {
                    task.DebugPostExecution();
                    break;
                }
        }
    }

    private void PauseExecution(aeObjectTask task, eExectionType exe_type)
    {
        // The pause initialize likewise runs once, on the first pass that reaches this branch.
        if( !task.HasPauseInitialized() )
        {
            task.PauseInitializeProcess();
        }

        switch (exe_type)
        {
            case eExectionType.Pre:
                {
                    task.PrePauseExecution();
                    break;
                }
            case eExectionType.Main:
                {
                    task.PauseExecution();
                    break;
                }
            case eExectionType.Post:
                {
                    task.PostPauseExecution();
                    break;
                }

            case eExectionType.DebugPre:
                {
                    task.DebugPrePauseExecution();
                    break;
                }
            case eExectionType.DebugMain:
                {
                    task.DebugPauseExecution();
                    break;
                }
            case eExectionType.DebugPost:
                {
                    task.DebugPostPauseExecution();
                    break;
                }
        }
    }


    //***********************************
    private enum eRegistInfo
    {
        NonRegist,
        Regist,
        Deleting,
    }

    private enum eExectionType
    {
        Pre,
        Main,
        Post,
        DebugPre,
        DebugMain,
        DebugPost,
    }
}
