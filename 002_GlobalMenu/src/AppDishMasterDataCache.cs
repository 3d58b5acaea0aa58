/*
 * Caches dish master records, each keyed by the integer dish id in param[0]. Lookup walks the list
 * for a matching id. On creation, the record is either queried from the database
 * (GetMasterDataInfoSubstance) or taken from the caller (CreateMasterDataInfo), and GetMasterData
 * returns it later. Clear on the nested info disposes the record. Initialize records the callback
 * info and sets the initialized flag, and Release clears both.
 */
using System;
using System.Collections.Generic;

public class AppDishMasterDataCache : AppMasterDataCacheBase
{
    /// <summary>
    /// Links a dish id to its record. Set copies only the reference, so infos filled by Set share
    /// one record, and clearing either disposes it.
    /// </summary>
    private class DishMasterInfo : AppMasterInfoBase
    {
        public int dish_id;
        public AppDishMasterData master;

        public DishMasterInfo()
        {
        }

        public void Set(DishMasterInfo info)
        {
            base.Set(info);
            this.dish_id = info.dish_id;
            this.master = info.master;
        }

        public override void Clear()
        {
            base.Clear();
            // A cleared entry's id becomes Int32.MinValue, so only a search for that exact value
            // would still find it.
            this.dish_id = System.Int32.MinValue;
            if (this.master != null)
            {
                AppDataUtil.DisposeData(this.master);
                this.master = null;
            }
        }
    }

    private AppMasterDataCache.sCallbackInfo m_callback_info;

    public AppDishMasterDataCache()
    {
    }

    /// <summary>
    /// Resets the callback info and the flag without touching any cached entries.
    /// </summary>
    public void Release()
    {
        m_callback_info.Clear();
        m_is_initialized = false;
    }

    /// <summary>
    /// Ignores data and returns true unconditionally.
    /// </summary>
    public override bool Initialize(AppMasterDataCache.sCallbackInfo callback_info, object data)
    {
        m_callback_info.Set(callback_info);
        m_is_initialized = true;
        return true;
    }

    /// <summary>
    /// Every entry's record is disposed first, then the same list instance is emptied. A null list
    /// returns at once.
    /// </summary>
    public override void ClearCacheData(ref System.Collections.Generic.List<AppMasterInfoBase> list)
    {
        if (list == null)
        {
            return;
        }
        for (int i = 0; i < list.Count; i++)
        {
            DishMasterInfo master_info = (DishMasterInfo)list[i];
            master_info.Clear();
        }
        list.Clear();
    }

    /// <summary>
    /// Disposes the record in place, while the entry itself remains wherever it is listed.
    /// </summary>
    public override void ClearCacheInfo(ref AppMasterInfoBase data)
    {
        if (data == null)
        {
            return;
        }
        DishMasterInfo master_info = (DishMasterInfo)data;
        master_info.Clear();
    }

    /// <summary>
    /// The record is fetched by dish id, and the new entry starts with counter 1.
    /// </summary>
    public override AppMasterInfoBase GetMasterDataInfoSubstance(AppMasterDataCache.sParameterInfo param_info)
    {
        DishMasterInfo info = new DishMasterInfo();
        info.counter = 1;
        info.dish_id = (int)param_info.param[0];
        info.master = AppDataUtil.QueryDishMasterData(info.dish_id);
        return info;
    }

    /// <summary>
    /// Returns the first position whose dish id equals param[0], or -1 when the list is null or
    /// nothing matches. For example, ids [4, 8] searched for 8 give 1.
    /// </summary>
    public override int GetMasterDataCacheIndex(AppMasterDataCache.sParameterInfo param_info, List<AppMasterInfoBase> list)
    {
        if (list == null)
        {
            return -1;
        }
        int dish_id = (int)param_info.param[0];
        for (int i = 0; i < list.Count; i++)
        {
            DishMasterInfo master_info = (DishMasterInfo)list[i];
            if (dish_id != master_info.dish_id)
            {
                continue;
            }
            return i;
        }
        return -1;
    }

    /// <summary>
    /// Finds an entry by record equality via Equals, skipping entries whose record is null.
    /// </summary>
    public override int GetMasterDataCacheObjectIndex(object master, List<AppMasterInfoBase> list)
    {
        if (list == null)
        {
            return -1;
        }
        for (int i = 0; i < list.Count; i++)
        {
            DishMasterInfo master_info = (DishMasterInfo)list[i];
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
    /// Throws InvalidCastException if handed an entry from another cache type.
    /// </summary>
    public override object GetMasterData(AppMasterInfoBase master_info)
    {
        DishMasterInfo info = (DishMasterInfo)master_info;
        return info.master;
    }

    /// <summary>
    /// Wraps the supplied object without querying. The cast to AppDishMasterData throws if the
    /// object is of another type.
    /// </summary>
    public override AppMasterInfoBase CreateMasterDataInfo(AppMasterDataCache.sParameterInfo param_info, object master)
    {
        DishMasterInfo info = new DishMasterInfo();
        info.counter = 1;
        info.dish_id = (int)param_info.param[0];
        info.master = (AppDishMasterData)master;
        return info;
    }
}
