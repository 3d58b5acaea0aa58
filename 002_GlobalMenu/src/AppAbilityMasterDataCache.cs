/*
 * Caches ability master records, keyed by an integer ability id taken from the first parameter
 * slot. GetMasterDataCacheIndex looks that id up in a list of entries. GetMasterDataInfoSubstance
 * builds a new entry by querying the database, and CreateMasterDataInfo wraps a record the caller
 * already holds. GetMasterData returns the record an entry holds. Clearing goes through the nested
 * info's Clear, which disposes the record. Initialize stores the callback info and sets the
 * initialized flag, and Release resets both.
 */
using System;
using System.Collections.Generic;

public class AppAbilityMasterDataCache : AppMasterDataCacheBase
{
    /// <summary>
    /// Pairs an ability id with its loaded record. Set copies the record reference, not the record,
    /// so two infos can share one record, and clearing either one disposes it for both.
    /// </summary>
    private class AbilityMasterInfo : AppMasterInfoBase
    {
        public int ability_id;
        public AppAbilityMasterData master;

        public AbilityMasterInfo()
        {
        }

        public void Set(AbilityMasterInfo info)
        {
            base.Set(info);
            this.ability_id = info.ability_id;
            this.master = info.master;
        }

        public override void Clear()
        {
            base.Clear();
            // Int32.MinValue marks the entry as cleared, so a later id lookup matches it only if
            // asked for that exact value.
            this.ability_id = System.Int32.MinValue;
            if (this.master != null)
            {
                AppDataUtil.DisposeData(this.master);
                this.master = null;
            }
        }
    }

    private AppMasterDataCache.sCallbackInfo m_callback_info;

    public AppAbilityMasterDataCache()
    {
    }

    /// <summary>
    /// Cached entries are left alone; only the callback info and the initialized flag are reset.
    /// </summary>
    public void Release()
    {
        m_callback_info.Clear();
        m_is_initialized = false;
    }

    /// <summary>
    /// The data argument is ignored, and the result is always true.
    /// </summary>
    public override bool Initialize(AppMasterDataCache.sCallbackInfo callback_info, object data)
    {
        m_callback_info.Set(callback_info);
        m_is_initialized = true;
        return true;
    }

    /// <summary>
    /// Each entry's record is disposed before the list is emptied, so the caller's list object
    /// survives but holds nothing.
    /// </summary>
    public override void ClearCacheData(ref System.Collections.Generic.List<AppMasterInfoBase> list)
    {
        if (list == null)
        {
            return;
        }
        for (int i = 0; i < list.Count; i++)
        {
            AbilityMasterInfo master_info = (AbilityMasterInfo)list[i];
            master_info.Clear();
        }
        list.Clear();
    }

    /// <summary>
    /// Disposes the entry's record but leaves the entry in any list that holds it, with its id now
    /// Int32.MinValue.
    /// </summary>
    public override void ClearCacheInfo(ref AppMasterInfoBase data)
    {
        if (data == null)
        {
            return;
        }
        AbilityMasterInfo master_info = (AbilityMasterInfo)data;
        master_info.Clear();
    }

    public override AppMasterInfoBase GetMasterDataInfoSubstance(AppMasterDataCache.sParameterInfo param_info)
    {
        // New entries start with counter 1 and load their record by id from the database.
        AbilityMasterInfo info = new AbilityMasterInfo();
        info.counter = 1;
        info.ability_id = (int)param_info.param[0];
        info.master = AppDataUtil.QueryAbilityMasterData(info.ability_id);
        return info;
    }

    /// <summary>
    /// Linear search that returns the first index whose ability id equals param[0], or -1 for a
    /// null list or no match. For example, ids [5, 9, 5] searched for 5 give 0.
    /// </summary>
    public override int GetMasterDataCacheIndex(AppMasterDataCache.sParameterInfo param_info, List<AppMasterInfoBase> list)
    {
        if (list == null)
        {
            return -1;
        }
        int ability_id = (int)param_info.param[0];
        for (int i = 0; i < list.Count; i++)
        {
            AbilityMasterInfo master_info = (AbilityMasterInfo)list[i];
            if (ability_id != master_info.ability_id)
            {
                continue;
            }
            return i;
        }
        return -1;
    }

    /// <summary>
    /// Matches by the record's Equals rather than by id, and skips entries whose record is null,
    /// such as cleared ones.
    /// </summary>
    public override int GetMasterDataCacheObjectIndex(object master, List<AppMasterInfoBase> list)
    {
        if (list == null)
        {
            return -1;
        }
        for (int i = 0; i < list.Count; i++)
        {
            AbilityMasterInfo master_info = (AbilityMasterInfo)list[i];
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

    public override object GetMasterData(AppMasterInfoBase master_info)
    {
        // The cast throws InvalidCastException if the entry was built by another cache type.
        AbilityMasterInfo info = (AbilityMasterInfo)master_info;
        return info.master;
    }

    /// <summary>
    /// Unlike GetMasterDataInfoSubstance, this runs no query. The given object is cast to
    /// AppAbilityMasterData, which throws if it is of another type.
    /// </summary>
    public override AppMasterInfoBase CreateMasterDataInfo(AppMasterDataCache.sParameterInfo param_info, object master)
    {
        AbilityMasterInfo info = new AbilityMasterInfo();
        info.counter = 1;
        info.ability_id = (int)param_info.param[0];
        info.master = (AppAbilityMasterData)master;
        return info;
    }
}
