/*
 * Animates the tween offsets of table view items, either all at once or one line after another.
 * Initialize stores the table layout, the item array and the end callback. Start then builds an
 * index grid that maps each line to item indices, with -1 for empty slots, resets every listed
 * item's offset to from_pos and picks the first line that has an instance. Update must then be
 * called every frame. It steps through Delay, Tween and NextWait states, moving the current line
 * toward to_pos. When a line arrives, the next line with an instance is chosen. When no such line
 * remains, movement stops and on_tween_end is invoked.
 */
using UnityEngine;


public class aeUITableViewTween
{
    /// <summary>
    /// AllMove puts every item in one line; LineMove makes one line per table row or column.
    /// </summary>
    public enum eTweenAction
    {
        AllMove
        , LineMove
    }

    /// <summary>
    /// Column makes each line a table row and Row makes each line a table column;
    /// CreateTweenIndexList chooses between the two.
    /// </summary>
    public enum eMoveCategory
    {
        Column
        , Row
    }

    /// <summary>
    /// Normal lerps by deltaTime × strength, Decay uses aeMath.TimeDecayLerp, and Time adds fixed
    /// steps so the move takes param.time.
    /// </summary>
    public enum eMoveType
    {
        Normal
        , Decay
        , Time
    }

    /// <summary>
    /// Invalid is the value before the first Start.
    /// </summary>
    public enum eStatusID
    {
        Invalid
        , Delay
        , Tween
        , NextWait
    }

    public delegate void OnTweenEnd();
    /// <summary>
    /// from_pos and to_pos are tween offsets. delayTime is waited before the first line, and
    /// nextWaitTime is waited between lines.
    /// </summary>
    public struct stTweenParam
    {
        public eTweenAction act_type;
        public eMoveCategory move_category;
        public eMoveType move_type;
        public float strength;
        public float time;

        public Vector3 from_pos;
        public Vector3 to_pos;
        public float delayTime;
        public float nextWaitTime;

        public void Set(stTweenParam info)
        {
            act_type = info.act_type;
            move_category = info.move_category;
            move_type = info.move_type;
            strength = info.strength;
            time = info.time;

            from_pos = info.from_pos;
            to_pos = info.to_pos;
            delayTime = info.delayTime;
            nextWaitTime = info.nextWaitTime;
        }

        public void Clear()
        {
            act_type = eTweenAction.AllMove;
            move_category = eMoveCategory.Column;
            move_type = eMoveType.Normal;
            strength = 0.0f;
            time = 0;

            from_pos = Vector3.zero;
            to_pos = Vector3.zero;
            delayTime = 0;
            nextWaitTime = 0.0f;
        }
    }

    /// <summary>
    /// table_view_data is the caller's array. Its struct elements are changed in place through ref.
    /// counter is the current line of indexList, and timePrgValue is the per-tick step for Time
    /// moves.
    /// </summary>
    public struct stTweenInfo
    {
        public stTweenParam param;

        public aeUITableViewComponent.stInfo table_info;
        public aeUITableViewComponent.stTableViewData[] table_view_data;
        public OnTweenEnd on_tween_end;

        public int[,] indexList;
        public int counter;
        public float delayCounter;
        public float nextWaitCounter;
        public Vector3 timePrgValue;

        public void Set(stTweenInfo info)
        {
            this.param.Set(info.param);
            table_info = info.table_info;
            table_view_data = info.table_view_data;
            on_tween_end = info.on_tween_end;

            indexList = info.indexList;
            counter = info.counter;
            delayCounter = info.delayCounter;
            nextWaitCounter = info.nextWaitCounter;
            timePrgValue = info.timePrgValue;
        }

        public void Clear()
        {
            this.param.Clear();
            table_info.Clear();
            table_view_data = null;
            on_tween_end = null;

            indexList = null;
            counter = 0;
            delayCounter = 0.0f;
            nextWaitCounter = 0.0f;
            timePrgValue = Vector3.zero;
        }
    }

    private stTweenInfo m_info;

    /// <summary>
    /// Update does nothing while this is false.
    /// </summary>
    private bool m_is_now_move;
    private eStatusID m_status;



    /// <summary>
    /// Clears all earlier state and stores what Start reads: table_info sizes the index grid and
    /// table_view_data supplies the items. It always returns true.
    /// </summary>
    public bool Initialize(UIScrollView.Movement moveType, aeUITableViewComponent.stInfo info, aeUITableViewComponent.stTableViewData[] list, OnTweenEnd prg)
    {
        m_info.Clear();

        m_info.table_info = info;
        m_info.table_view_data = list;
        m_info.on_tween_end = prg;

        return true;
    }

    /// <summary>
    /// Returns false and clears m_info when the action or category is unknown or no line has an
    /// instance. That clear also drops the table data stored by Initialize, so Initialize has to
    /// run again before the next Start.
    /// </summary>
    public bool Start(stTweenParam param)
    {
        m_info.param.Set(param);

        //Creeate IndexList 
        if (!CreateTweenIndexList())
        {
            m_is_now_move = false;
            m_info.Clear();
            return false;
        }
        m_info.counter = CheckNextLine(-1);
        if (m_info.counter == -1)
        {
            m_is_now_move = false;
            m_info.Clear();
            return false;
        }

        // Fails only for a null grid, which cannot happen right after a successful
        // CreateTweenIndexList.
        if (!InitTweenIndexList())
        {
            m_is_now_move = false;
            m_info.Clear();
            return false;
        }

        m_info.delayCounter = 0.0f;
        m_info.nextWaitCounter = 0.0f;

        // The step is worked out from from_pos and to_pos, which Set has already copied.
        if (m_info.param.move_type == eMoveType.Time)
        {
            InitTimeMoveParam();
        }

        m_is_now_move = true;
        // A delay of zero or less starts tweening on the next Update.
        if (m_info.param.delayTime <= 0.0f)
        {
            m_status = eStatusID.Tween;
        }
        else
        {
            m_status = eStatusID.Delay;
        }
        return true;
    }

    public void Update()
    {
        if (!m_is_now_move)
        {
            return;
        }

        switch (m_status)
        {
            case eStatusID.Delay:
                {
                    m_info.delayCounter += Time.deltaTime;
                    if (m_info.delayCounter >= m_info.param.delayTime)
                    {
                        m_info.delayCounter = 0.0f;
                        m_status = eStatusID.Tween;
                    }
                }
                break;
            case eStatusID.Tween:
                UpdateTween();
                break;
            case eStatusID.NextWait:
                {
                    m_info.nextWaitCounter += Time.deltaTime;
                    if (m_info.nextWaitCounter >= m_info.param.nextWaitTime)
                    {
                        m_info.nextWaitCounter = 0.0f;
                        m_status = eStatusID.Tween;
                    }
                }
            break;
        }
    }

    /// <summary>
    /// Moves each item of the current line, skipping -1 slots. An item within a distance of 1 of
    /// to_pos (sqrMagnitude below 1) is snapped onto it. The line ends as soon as any one of its
    /// items arrives.
    /// </summary>
    private void UpdateTween()
    {
        bool is_reach_end = false;
        int end = m_info.indexList.GetLength(1);
        for (int i = 0; i < end; ++i)
        {
            if (m_info.indexList[m_info.counter, i] == -1)
            {
                continue;
            }

            switch(m_info.param.move_type)
            {
                case eMoveType.Normal:
                case eMoveType.Decay:
                UpdateItemPowerMove(ref m_info.table_view_data[m_info.indexList[m_info.counter, i]], m_info.param.to_pos, m_info.param.strength);
                break;
                case eMoveType.Time:
                UpdateItemTimeMove(ref m_info.table_view_data[m_info.indexList[m_info.counter, i]], m_info.param.to_pos, m_info.timePrgValue);
                break;
            }

            Vector3 dist = m_info.param.to_pos - m_info.table_view_data[m_info.indexList[m_info.counter, i]].tween_offset;
            if (dist.sqrMagnitude < 1)
            {
                m_info.table_view_data[m_info.indexList[m_info.counter, i]].tween_offset = m_info.param.to_pos;
                is_reach_end = true;
            }
        }

        // With nextWaitTime of zero the state stays Tween, so the next line starts moving on the
        // following frame.
        if (is_reach_end)
        {
            m_info.counter = CheckNextLine(m_info.counter);
            if (m_info.counter == -1)
            {
                m_is_now_move = false;
                if (m_info.on_tween_end != null)
                {
                    m_info.on_tween_end();
                }
            }
            else if (m_info.param.nextWaitTime > 0.0f)
            {
                m_info.nextWaitCounter = 0.0f;
                m_status = eStatusID.NextWait;
            }
        }
    }

    /// <summary>
    /// Items without an instance are left where they are. For Normal, the lerp factor is deltaTime,
    /// capped at 1, times strength. Example: deltaTime 0.016 and strength 10 cover 0.16 of the
    /// remaining distance each frame. A product of 1 or more reaches the target at once, because
    /// Mathf.Lerp clamps.
    /// </summary>
    private void UpdateItemPowerMove(ref aeUITableViewComponent.stTableViewData item, Vector3 toPos, float strength)
    {
        if (item.instance == null)
        {
            return;
        }

        Vector3 new_offset = Vector3.zero;

        if (m_info.param.move_type == eMoveType.Decay)
        {
            new_offset = aeMath.TimeDecayLerp(item.tween_offset, toPos, strength, Time.deltaTime, null);
        }
        else
        {
            float strength_time = Time.deltaTime;
            if (strength_time > 1.0f)
            {
                strength_time = 1.0f;
            }
            float lerp = strength_time * strength;
            new_offset.x = Mathf.Lerp(item.tween_offset.x, toPos.x, lerp);
            new_offset.y = Mathf.Lerp(item.tween_offset.y, toPos.y, lerp);
            new_offset.z = Mathf.Lerp(item.tween_offset.z, toPos.z, lerp);
        }
        item.UpdateTweenOffset(new_offset);
    }

    /// <summary>
    /// The tick count for this frame is deltaTime × aeMath.resolutionTime, rounded. Each tick adds
    /// moveValue on every axis, and MovePosition stops each axis at toPos. This path does not check
    /// for an instance.
    /// </summary>
    private void UpdateItemTimeMove(ref aeUITableViewComponent.stTableViewData item, Vector3 toPos, Vector3 moveValue)
    {
        int resolution_rate = aeMath.RoundToInt(Time.deltaTime * aeMath.resolutionTime);
        for (int i = 0; i < resolution_rate; ++i)
        {
            item.tween_offset.x = MovePosition(item.tween_offset.x, moveValue.x, toPos.x);
            item.tween_offset.y = MovePosition(item.tween_offset.y, moveValue.y, toPos.y);
            item.tween_offset.z = MovePosition(item.tween_offset.z, moveValue.z, toPos.z);
        }

        item.UpdateTweenOffset(item.tween_offset);
    }

    /// <summary>
    /// Steps pos toward toPos by value without overshooting, and snaps to toPos when pos is already
    /// at or past it. Example: pos 0, value 2.5 and toPos 6 give 2.5, then 5, then 6. A zero value
    /// takes the second branch: it leaves pos unchanged when pos is above toPos and snaps it
    /// otherwise.
    /// </summary>
    private float MovePosition(float pos, float value, float toPos)
    {
        float ret = pos;
        if (value > 0.0f)
        {
            if (ret < toPos)
            {
                ret = ret + value;
                if (ret >= toPos)
                {
                    ret = toPos;
                }
            }
            else
            {
                ret = toPos;
            }
        }
        else
        {
            if (ret > toPos)
            {
                ret = ret + value;
                if (ret <= toPos)
                {
                    ret = toPos;
                }
            }
            else
            {
                ret = toPos;
            }
        }
        return ret;
    }

    /// <summary>
    /// Returns the first line after now that holds an item with an instance, or -1 when there is
    /// none. Each line is scanned only up to its first -1 slot; in the grids built here, -1 slots
    /// only come at the end of a line.
    /// </summary>
    private int CheckNextLine(int now)
    {
        int next = now + 1;

        int maxRow = m_info.indexList.GetLength(0);
        int maxColumn = m_info.indexList.GetLength(1);

        if (next < 0)
        {
            return -1;
        }
        else if (next >= maxRow)
        {
            return -1;
        }

        bool active = false;
        int size = maxRow;
        for (; next < size; ++next)
        {
            for (int i = 0; i < maxColumn; ++i)
            {
                if (m_info.indexList[next, i] == -1)
                {
                    break;
                }

                if (m_info.table_view_data[m_info.indexList[next, i]].instance != null)
                {
                    active = true;
                    break;
                }
            }
            if (active)
            {
                break;
            }
        }

        if (!active)
        {
            return -1;
        }

        return next;
    }

    /// <summary>
    /// Sets every listed item to from_pos, whether or not it has an instance, so lines waiting
    /// their turn sit at from_pos.
    /// </summary>
    private bool InitTweenIndexList()
    {
        if (m_info.indexList == null)
        {
            return false;
        }

        int max_row = m_info.indexList.GetLength(0);
        int max_column = m_info.indexList.GetLength(1);
        for (int i = 0; i < max_row; ++i)
        {
            for (int j = 0; j < max_column; ++j)
            {
                if (m_info.indexList[i, j] != -1)
                {
                    InitItem(ref m_info.table_view_data[m_info.indexList[i, j]], m_info.param.from_pos);
                    m_info.table_view_data[m_info.indexList[i, j]].UpdateTweenOffset(m_info.param.from_pos);
                }
            }
        }
        return true;
    }

    private void InitItem(ref aeUITableViewComponent.stTableViewData item, Vector3 fromPos)
    {
        item.tween_offset = fromPos;
    }

    /// <summary>
    /// With R = aeMath.resolutionTime, the tick count is round(time × R). Each axis step is
    /// round(dist × R) / ticks / R, so the distance is rounded to steps of 1/R before it is spread
    /// over the ticks.
    /// </summary>
    private void InitTimeMoveParam()
    {
        Vector3 dist = m_info.param.to_pos - m_info.param.from_pos;
        int resolutionTime = aeMath.RoundToInt(m_info.param.time * aeMath.resolutionTime);

        m_info.timePrgValue = Vector3.zero;
        m_info.timePrgValue.x = aeMath.RoundToInt(dist.x * aeMath.resolutionTime);
        m_info.timePrgValue.x = m_info.timePrgValue.x / resolutionTime / aeMath.resolutionTime;
        m_info.timePrgValue.y = aeMath.RoundToInt(dist.y * aeMath.resolutionTime);
        m_info.timePrgValue.y = m_info.timePrgValue.y / resolutionTime / aeMath.resolutionTime;
        m_info.timePrgValue.z = aeMath.RoundToInt(dist.z * aeMath.resolutionTime);
        m_info.timePrgValue.z = m_info.timePrgValue.z / resolutionTime / aeMath.resolutionTime;
    }

    /// <summary>
    /// Returns false only for an action or category outside the enums.
    /// </summary>
    private bool CreateTweenIndexList()
    {
        if (m_info.param.act_type == eTweenAction.AllMove)
        {
            CreateTweenIndexListAll();
        }
        else if (m_info.param.act_type == eTweenAction.LineMove)
        {
            if (m_info.param.move_category == eMoveCategory.Column)
            {
                CreateTweenIndexListLineHorizontal();
            }
            else if (m_info.param.move_category == eMoveCategory.Row)
            {
                CreateTweenIndexListLineVertical();
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// One line holding items 0 to max - 1 in order.
    /// </summary>
    private void CreateTweenIndexListAll()
    {
        m_info.indexList = new int[1, m_info.table_info.max];
        for (int i = 0; i < m_info.table_info.max; ++i)
        {
            m_info.indexList[0, i] = i;
        }
    }

    /// <summary>
    /// Numbers the slots row by row and fills those at or past max with -1. Example: 2 rows, 3
    /// columns and max 5 give [[0,1,2],[3,4,-1]].
    /// </summary>
    private void CreateTweenIndexListLineHorizontal()
    {
        m_info.indexList = new int[m_info.table_info.row, m_info.table_info.column];

        int index = 0;
        for (int i = 0; i < m_info.table_info.row; ++i)
        {
            for (int j = 0; j < m_info.table_info.column; ++j)
            {
                if (m_info.table_info.max > index)
                {
                    m_info.indexList[i, j] = index;
                }
                else
                {
                    m_info.indexList[i, j] = -1;
                }
                ++index;
            }
        }
    }

    /// <summary>
    /// Numbers the slots in the same order but stores them transposed, so each line is a table
    /// column. Example: 2 rows, 3 columns and max 5 give [[0,3],[1,4],[2,-1]].
    /// </summary>
    private void CreateTweenIndexListLineVertical()
    {
        m_info.indexList = new int[m_info.table_info.column, m_info.table_info.row];

        int index = 0;
        for (int i = 0; i < m_info.table_info.row; ++i)
        {
            for (int j = 0; j < m_info.table_info.column; ++j)
            {
                if (m_info.table_info.max > index)
                {
                    m_info.indexList[j, i] = index;
                }
                else
                {
                    m_info.indexList[j, i] = -1;
                }
                ++index;
            }
        }
    }
}
