/*
 * Holds one user's quest record: ids, chapter and quest ids, a new mark, a clear rank and a list
 * of addcond_comp_stat values. UnserializeFrom and SerializeToJson move it through JSON, writing
 * the list as an int array padded to AppQuestMasterData.ADDCOND_NUM_MAX. GetMasterData resolves
 * the quest master for m_quest_id once through the shared AppCacheDataManager, and ClearCacheData,
 * Clear and Dispose drop that entry again. The list is created once in the constructor and
 * refilled in place, so the reference GetAddcondCompStats returns stays the same across copies and
 * loads.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/**
 * ユーザデータ：クエスト
 */
public class AppQuestUserData : AppUserDataBase
{
    private long m_id;

    private long m_user_id;

    private int m_quest_ch_id;

    private int m_quest_id;

    private int m_new_mark;

    private int m_clear_rank;
    
    /// <summary>
    /// Allocated once in the constructor and refilled in place; it is null only after Dispose.
    /// </summary>
    private List<int> m_addcond_comp_stats;

    private string m_forquery_quest_master;

    private AppQuestMasterData m_quest_master;

    public AppQuestUserData() : base()
    {
        // Must exist before InnerClear runs, because InnerClear passes it to SafeDeepClearData.
        m_addcond_comp_stats = new List<int>();

        InnerClear();
    }

    override public void Dispose()
    {
        InnerClear();

        // Once this is nulled, CopyFrom can no longer be used on this object, since it calls Clear
        // on the list.
        m_addcond_comp_stats = null;

        base.Dispose();
    }

    override public void Clear()
    {
        base.Clear();
        InnerClear();
    }

    private void InnerClear()
    {
        m_id = 0L;

        m_user_id = 0L;

        m_quest_ch_id = 0;

        m_quest_id = 0;

        m_new_mark = 0;

        m_clear_rank = 0;

        AppDataUtil.SafeDeepClearData(m_addcond_comp_stats);


        InnerClearCacheData();
    }

    override public void ClearCacheData()
    {
        base.ClearCacheData();
        InnerClearCacheData();
    }

    private void InnerClearCacheData()
    {
        AppCacheDataManager cache_mgr = AppCacheDataManager.GetInstance();

        if (m_forquery_quest_master != null) {
            cache_mgr.DropObject(m_forquery_quest_master);
            m_forquery_quest_master = null;
            m_quest_master = null;
        }
    }

    override public void CopyFrom(object src)
    {
        base.CopyFrom(src);

        Type src_type = src.GetType();
        // Accepts the exact type or a subclass only. Other sources are ignored, a null src throws
        // at GetType, and the cached master is left in place.
        if (src_type.Equals(typeof(AppQuestUserData)) || src_type.IsSubclassOf(typeof(AppQuestUserData))) {
            AppQuestUserData src_data = (AppQuestUserData)src;

            m_id = src_data.GetUserQuestId();

            m_user_id = src_data.GetUserId();

            m_quest_ch_id = src_data.GetQuestChId();

            m_quest_id = src_data.GetQuestId();

            m_new_mark = src_data.GetNewMark();

            m_clear_rank = src_data.GetClearRank();

            // Values are copied one element at a time, so the two objects never share one list.
            m_addcond_comp_stats.Clear();
            foreach (int wki in src_data.GetAddcondCompStats()) {
                m_addcond_comp_stats.Add(wki);
            }
        }
    }

    override public aeJson.aeJsonData SerializeToJson()
    {
        aeJson.aeJsonData json = base.SerializeToJson();

        var wkaryi = new List<int>();

        AppDataUtil.SetLongValue(json, "id", m_id);

        AppDataUtil.SetLongValue(json, "user_id", m_user_id);

        AppDataUtil.SetIntValue(json, "quest_ch_id", m_quest_ch_id);

        AppDataUtil.SetIntValue(json, "quest_id", m_quest_id);

        AppDataUtil.SetIntValue(json, "new_mark", m_new_mark);

        AppDataUtil.SetIntValue(json, "clear_rank", m_clear_rank);

        wkaryi.Clear();
        int wkidx = 0;
        // Copies the stored values and counts them in wkidx, so the loop below can pad the rest
        // with zeros. For example, values [1,2] with a maximum of 3 are written as [1,2,0]. A list
        // already at or above the maximum is written whole, with no padding.
        foreach (int wki in m_addcond_comp_stats) {
            wkaryi.Add(wki);
            wkidx++;
        }
        for (; wkidx < AppQuestMasterData.ADDCOND_NUM_MAX; wkidx++) {
            wkaryi.Add(0);
        }
        // Written under the singular key addcond_comp_stat, the same key UnserializeFrom reads.
        AppDataUtil.SetIntValues(json, "addcond_comp_stat", wkaryi, AppDataConst.eRefkeyMode.Normal);

        return json;
    }

    override public void UnserializeFrom(IDictionary src_data, AppDataConst.eMustExists must_exists)
    {
        base.UnserializeFrom(src_data, must_exists);

        var wkaryi = new List<int>();

        m_id = AppDataUtil.GetLongValue(src_data, "id", must_exists);

        m_user_id = AppDataUtil.GetLongValue(src_data, "user_id", must_exists);

        m_quest_ch_id = AppDataUtil.GetIntValue(src_data, "quest_ch_id", must_exists);

        m_quest_id = AppDataUtil.GetIntValue(src_data, "quest_id", must_exists);

        m_new_mark = AppDataUtil.GetIntValue(src_data, "new_mark", must_exists);

        m_clear_rank = AppDataUtil.GetIntValue(src_data, "clear_rank", must_exists);

        // Reads at most ADDCOND_NUM_MAX values into a temporary list. It then replaces the stored
        // list's contents, so outside references to that list see the new values.
        AppDataUtil.GetIntValues(wkaryi, src_data, "addcond_comp_stat", AppQuestMasterData.ADDCOND_NUM_MAX, must_exists, AppDataConst.eRefkeyMode.Normal);
        m_addcond_comp_stats.Clear();
        foreach (int wki in wkaryi) {
            m_addcond_comp_stats.Add(wki);
        }
    }

    /// <summary>
    /// マスタデータ
    /// </summary>
    public AppQuestMasterData GetMasterData()
    {
        // The identifier comes from a master object that carries only m_quest_id and is recorded
        // before the lookup. A null result is therefore kept and returned until the cache data is
        // cleared, and SetQuestId does not refresh it on its own.
        if (m_forquery_quest_master == null) {
            AppQuestMasterData wk_data = new AppQuestMasterData();
            wk_data.SetId(m_quest_id);
            string wk_ident = wk_data.GetCacheIdentifier();

            m_forquery_quest_master = wk_ident;

            AppCacheDataManager cache_mgr = AppCacheDataManager.GetInstance();
            // On a cache hit the shared object is taken. On a miss the master is queried and
            // stored under the identifier.
            if (cache_mgr.IsExists(wk_ident)) {
                m_quest_master = (AppQuestMasterData)cache_mgr.GrabObject(wk_ident);
            } else {
                m_quest_master = AppDataUtil.QueryQuestMasterData(m_quest_id);
                cache_mgr.StoreObject(wk_ident, m_quest_master);
            }
        }

        return m_quest_master;
    }

    public long GetUserQuestId()
    {
        return m_id;
    }

    public void SetUserQuestId(long id)
    {
        m_id = id;
    }

    public long GetUserId()
    {
        return m_user_id;
    }

    public void SetUserId(long user_id)
    {
        m_user_id = user_id;
    }

    public int GetQuestChId()
    {
        return m_quest_ch_id;
    }

    public void SetQuestChId(int quest_ch_id)
    {
        m_quest_ch_id = quest_ch_id;
    }
    
    public int GetQuestId()
    {
        return m_quest_id;
    }

    public void SetQuestId(int quest_id)
    {
        m_quest_id = quest_id;
    }

    public int GetNewMark()
    {
        return m_new_mark;
    }

    public void SetNewMark(int new_mark)
    {
        m_new_mark = new_mark;
    }

    public int GetClearRank()
    {
        return m_clear_rank;
    }

    public void SetClearRank(int clear_rank)
    {
        m_clear_rank = clear_rank;
    }

    public List<int> GetAddcondCompStats()
    {
        // Returns the live list, not a copy, so changes made by the caller show up in the next
        // SerializeToJson.
        return m_addcond_comp_stats;
    }
}
