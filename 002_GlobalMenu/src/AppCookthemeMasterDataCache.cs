/*
 * Caches cooking-theme master records, keyed by an integer id read from param[0]. An id search
 * finds an existing entry, while new entries are built either by a database query
 * (GetMasterDataInfoSubstance) or around a record the caller supplies (CreateMasterDataInfo).
 * GetMasterData returns the stored record. Clearing disposes records through the nested info's
 * Clear. Initialize and Release set and reset the callback info together with the initialized
 * flag.
 */
using System;
using System.Collections.Generic;

public class AppCookthemeMasterDataCache : AppMasterDataCacheBase
{
    /// <summary>
    /// Holds one id and its record. Set shares the record reference with the source info, so
    /// disposing through either info affects both.
    /// </summary>
    private class CookthemeMasterInfo : AppMasterInfoBase
    {
        public int id;
        public AppCookthemeMasterData master;

        public CookthemeMasterInfo()
        {
        }

        public void Set(CookthemeMasterInfo info)
        {
            base.Set(info);
            this.id = info.id;
            this.master = info.master;
        }

        public override void Clear()
        {
            base.Clear();
            // Int32.MinValue marks a cleared entry, and an id lookup matches it only when asked
            // for exactly that value.
            this.id = System.Int32.MinValue;
            if (this.master != null)
            {
                AppDataUtil.DisposeData(this.master);
                this.master = null;
            }
        }
    }

    private AppMasterDataCache.sCallbackInfo m_callback_info;

    public AppCookthemeMasterDataCache()
    {
    }

    /// <summary>
    /// Only the callback info and the flag are reset; entries already cached keep their records.
    /// </summary>
    public void Release()
    {
        m_callback_info.Clear();
        m_is_initialized = false;
    }

    /// <summary>
    /// The data argument is not read, and the method always reports success.
    /// </summary>
    public override bool Initialize(AppMasterDataCache.sCallbackInfo callback_info, object data)
    {
        m_callback_info.Set(callback_info);
        m_is_initialized = true;
        return true;
    }

    /// <summary>
    /// Disposes every entry's record, then empties the list in place. A null list is ignored.
    /// </summary>
    public override void ClearCacheData(ref System.Collections.Generic.List<AppMasterInfoBase> list)
    {
        if (list == null)
        {
            return;
        }
        for (int i = 0; i < list.Count; i++)
        {
            CookthemeMasterInfo master_info = (CookthemeMasterInfo)list[i];
            master_info.Clear();
        }
        list.Clear();
    }

    /// <summary>
    /// Disposes the record but does not remove the entry from its list, whose id becomes
    /// Int32.MinValue.
    /// </summary>
    public override void ClearCacheInfo(ref AppMasterInfoBase data)
    {
        if (data == null)
        {
            return;
        }
        CookthemeMasterInfo master_info = (CookthemeMasterInfo)data;
        master_info.Clear();
    }

    /// <summary>
    /// A new entry starts with counter 1 and loads its record by id through the query helper.
    /// </summary>
    public override AppMasterInfoBase GetMasterDataInfoSubstance(AppMasterDataCache.sParameterInfo param_info)
    {
        CookthemeMasterInfo info = new CookthemeMasterInfo();
        info.counter = 1;
        info.id = (int)param_info.param[0];
        info.master = AppDataUtil.QueryCookthemeMasterData(info.id);
        return info;
    }

    /// <summary>
    /// Returns the first index whose id equals param[0], or -1 for a null list or no match. For
    /// example, ids [2, 7, 7] searched for 7 give 1.
    /// </summary>
    public override int GetMasterDataCacheIndex(AppMasterDataCache.sParameterInfo param_info, List<AppMasterInfoBase> list)
    {
        if (list == null)
        {
            return -1;
        }
        int id = (int)param_info.param[0];
        for (int i = 0; i < list.Count; i++)
        {
            CookthemeMasterInfo master_info = (CookthemeMasterInfo)list[i];
            if (id != master_info.id)
            {
                continue;
            }
            return i;
        }
        return -1;
    }

    /// <summary>
    /// Compares records with Equals instead of ids, passing over entries with a null record.
    /// </summary>
    public override int GetMasterDataCacheObjectIndex(object master, List<AppMasterInfoBase> list)
    {
        if (list == null)
        {
            return -1;
        }
        for (int i = 0; i < list.Count; i++)
        {
            CookthemeMasterInfo master_info = (CookthemeMasterInfo)list[i];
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
    /// Casting throws if the entry came from a different cache type.
    /// </summary>
    public override object GetMasterData(AppMasterInfoBase master_info)
    {
        CookthemeMasterInfo info = (CookthemeMasterInfo)master_info;
        return info.master;
    }

    /// <summary>
    /// No query runs here; the supplied object is cast to AppCookthemeMasterData, and the cast
    /// throws for any other type.
    /// </summary>
    public override AppMasterInfoBase CreateMasterDataInfo(AppMasterDataCache.sParameterInfo param_info, object master)
    {
        CookthemeMasterInfo info = new CookthemeMasterInfo();
        info.counter = 1;
        info.id = (int)param_info.param[0];
        info.master = (AppCookthemeMasterData)master;
        return info;
    }
}
