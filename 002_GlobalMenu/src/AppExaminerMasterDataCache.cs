/*
 * Caches examiner master records under the integer examiner id in param[0]. Entries are found by a
 * linear id search. A miss can be filled either from a database query (GetMasterDataInfoSubstance)
 * or from a record the caller passes in (CreateMasterDataInfo), and GetMasterData then returns the
 * record. The nested info's Clear disposes the record. Initialize stores the callback info and
 * marks the cache initialized, and Release reverses both.
 */
using System;
using System.Collections.Generic;

public class AppExaminerMasterDataCache : AppMasterDataCacheBase
{
    /// <summary>
    /// Ties an examiner id to its record. Set copies the record reference, so after Set both infos
    /// point at one record, which either one's Clear disposes.
    /// </summary>
    private class ExaminerMasterInfo : AppMasterInfoBase
    {
        public int examiner_id;
        public AppExaminerMasterData master;

        public ExaminerMasterInfo()
        {
        }

        public void Set(ExaminerMasterInfo info)
        {
            base.Set(info);
            this.examiner_id = info.examiner_id;
            this.master = info.master;
        }

        public override void Clear()
        {
            base.Clear();
            // Int32.MinValue is written as the cleared id, so an id lookup finds this entry only
            // if that exact value is requested.
            this.examiner_id = System.Int32.MinValue;
            if (this.master != null)
            {
                AppDataUtil.DisposeData(this.master);
                this.master = null;
            }
        }
    }

    private AppMasterDataCache.sCallbackInfo m_callback_info;

    public AppExaminerMasterDataCache()
    {
    }

    /// <summary>
    /// Clears only the callback info and the flag; entries and their records are untouched.
    /// </summary>
    public void Release()
    {
        m_callback_info.Clear();
        m_is_initialized = false;
    }

    /// <summary>
    /// The data parameter plays no part, and true is always returned.
    /// </summary>
    public override bool Initialize(AppMasterDataCache.sCallbackInfo callback_info, object data)
    {
        m_callback_info.Set(callback_info);
        m_is_initialized = true;
        return true;
    }

    /// <summary>
    /// Records are disposed entry by entry before the list is emptied. A null list does nothing.
    /// </summary>
    public override void ClearCacheData(ref System.Collections.Generic.List<AppMasterInfoBase> list)
    {
        if (list == null)
        {
            return;
        }
        for (int i = 0; i < list.Count; i++)
        {
            ExaminerMasterInfo master_info = (ExaminerMasterInfo)list[i];
            master_info.Clear();
        }
        list.Clear();
    }

    /// <summary>
    /// The entry stays in its list after its record is disposed, and its id reads Int32.MinValue.
    /// </summary>
    public override void ClearCacheInfo(ref AppMasterInfoBase data)
    {
        if (data == null)
        {
            return;
        }
        ExaminerMasterInfo master_info = (ExaminerMasterInfo)data;
        master_info.Clear();
    }

    /// <summary>
    /// Starts the entry with counter 1 and queries the record for the examiner id.
    /// </summary>
    public override AppMasterInfoBase GetMasterDataInfoSubstance(AppMasterDataCache.sParameterInfo param_info)
    {
        ExaminerMasterInfo info = new ExaminerMasterInfo();
        info.counter = 1;
        info.examiner_id = (int)param_info.param[0];
        info.master = AppDataUtil.QueryExaminerMasterData(info.examiner_id);
        return info;
    }

    /// <summary>
    /// Returns the first index with a matching examiner id, or -1 for a null list or a miss. For
    /// example, ids [3, 3, 6] searched for 3 give 0.
    /// </summary>
    public override int GetMasterDataCacheIndex(AppMasterDataCache.sParameterInfo param_info, List<AppMasterInfoBase> list)
    {
        if (list == null)
        {
            return -1;
        }
        int examiner_id = (int)param_info.param[0];
        for (int i = 0; i < list.Count; i++)
        {
            ExaminerMasterInfo master_info = (ExaminerMasterInfo)list[i];
            if (examiner_id != master_info.examiner_id)
            {
                continue;
            }
            return i;
        }
        return -1;
    }

    /// <summary>
    /// Equality here is the record's Equals, not the id, and entries with a null record are
    /// skipped.
    /// </summary>
    public override int GetMasterDataCacheObjectIndex(object master, List<AppMasterInfoBase> list)
    {
        if (list == null)
        {
            return -1;
        }
        for (int i = 0; i < list.Count; i++)
        {
            ExaminerMasterInfo master_info = (ExaminerMasterInfo)list[i];
            if (master_info.master == null)
            {
                continue;
            }
            if (!master_info.master.Equals(master))
            {
                continue;
            }
            return i;
        }
        return -1;
    }

    /// <summary>
    /// The cast fails with InvalidCastException for entries from another cache type.
    /// </summary>
    public override object GetMasterData(AppMasterInfoBase master_info)
    {
        ExaminerMasterInfo info = (ExaminerMasterInfo)master_info;
        return info.master;
    }

    /// <summary>
    /// No database access happens here; the given object is cast to AppExaminerMasterData, throwing
    /// if it is some other type.
    /// </summary>
    public override AppMasterInfoBase CreateMasterDataInfo(AppMasterDataCache.sParameterInfo param_info, object master)
    {
        ExaminerMasterInfo info = new ExaminerMasterInfo();
        info.counter = 1;
        info.examiner_id = (int)param_info.param[0];
        info.master = (AppExaminerMasterData)master;
        return info;
    }
}
