/*
 * Holds one user's PvP result totals: win, lose and retire counts, consecutive battle and win
 * counts, and the last battle date string, plus record and user ids. State moves in through
 * UnserializeFrom or CopyFrom and out through SerializeToJson and the getters, with each JSON key
 * matching its field name. The class holds no master or cache reference, so its cache-clearing
 * hook is empty. Clear, Dispose and ClearCacheData therefore reduce to resetting fields and
 * calling the base class.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/**
 * ユーザデータ：PvPバトル結果情報
 */
public class AppPvpResultUserData : AppUserDataBase
{
    private long m_id;

    private long m_user_id;

    private int m_win_count;

    private int m_lose_count;

    private int m_retire_count;

    private int m_seq_battle_count;

    private int m_seq_win_count;

    /// <summary>
    /// Kept as the raw string from the data; no date parsing happens in this class.
    /// </summary>
    private string m_last_battle_date;

    public AppPvpResultUserData() : base()
    {
        InnerClear();
    }

    override public void Dispose()
    {
        // Fields are reset before the base class disposes its part.
        InnerClear();
        base.Dispose();
    }

    override public void Clear()
    {
        // Base state is reset first, then this class's counters and date.
        base.Clear();
        InnerClear();
    }

    private void InnerClear()
    {
        m_id = 0L;

        m_user_id = 0L;

        m_win_count = 0;

        m_lose_count = 0;

        m_retire_count = 0;

        m_seq_battle_count = 0;

        m_seq_win_count = 0;

        // Reset to an empty string rather than null, so GetLastBattleDate returns an empty string
        // after a clear.
        m_last_battle_date = string.Empty;

        // Does nothing here, but the call keeps Clear and ClearCacheData following the same steps
        // as the user data classes that do hold cached masters.
        InnerClearCacheData();
    }

    override public void ClearCacheData()
    {
        base.ClearCacheData();
        InnerClearCacheData();
    }

    private void InnerClearCacheData()
    {
        // なし
    }

    override public void CopyFrom(object src)
    {
        base.CopyFrom(src);

        // CopyFrom adds the base class copy to CopyFromWithoutRelateClass.
        CopyFromWithoutRelateClass(src);
    }

    /// <summary>
    /// 孫（PvP結果データの場合は無し）以降はコピーしないコピー処理
    /// </summary>
    public void CopyFromWithoutRelateClass(object src)
    {
        // Accepts the exact type or a subclass only. Other sources are ignored, and a null src
        // throws at GetType. Base class fields are not copied here.
        Type src_type = src.GetType();
        if (src_type.Equals(typeof(AppPvpResultUserData)) || src_type.IsSubclassOf(typeof(AppPvpResultUserData))) {
            AppPvpResultUserData src_data = (AppPvpResultUserData)src;

            m_id = src_data.GetUserPvpResultId();

            m_user_id = src_data.GetUserId();

            m_win_count = src_data.GetWinCount();

            m_lose_count = src_data.GetLoseCount();

            m_retire_count = src_data.GetRetireCount();

            m_seq_battle_count = src_data.GetSeqBattleCount();

            m_seq_win_count = src_data.GetSeqWinCount();

            m_last_battle_date = src_data.GetLastBattleDate();
        }
    }

    override public aeJson.aeJsonData SerializeToJson()
    {
        aeJson.aeJsonData json = base.SerializeToJson();

        // The keys written here are the same eight that UnserializeFrom reads.
        AppDataUtil.SetLongValue(json, "id", m_id);

        AppDataUtil.SetLongValue(json, "user_id", m_user_id);

        AppDataUtil.SetIntValue(json, "win_count", m_win_count);

        AppDataUtil.SetIntValue(json, "lose_count", m_lose_count);

        AppDataUtil.SetIntValue(json, "retire_count", m_retire_count);

        AppDataUtil.SetIntValue(json, "seq_battle_count", m_seq_battle_count);

        AppDataUtil.SetIntValue(json, "seq_win_count", m_seq_win_count);

        AppDataUtil.SetStringValue(json, "last_battle_date", m_last_battle_date);

        return json;
    }

    override public void UnserializeFrom(IDictionary src_data, AppDataConst.eMustExists must_exists)
    {
        base.UnserializeFrom(src_data, must_exists);

        // Every field follows the caller's must_exists; none is forced to be optional.
        m_id = AppDataUtil.GetLongValue(src_data, "id", must_exists);

        m_user_id = AppDataUtil.GetLongValue(src_data, "user_id", must_exists);

        m_win_count = AppDataUtil.GetIntValue(src_data, "win_count", must_exists);

        m_lose_count = AppDataUtil.GetIntValue(src_data, "lose_count", must_exists);

        m_retire_count = AppDataUtil.GetIntValue(src_data, "retire_count", must_exists);

        m_seq_battle_count = AppDataUtil.GetIntValue(src_data, "seq_battle_count", must_exists);

        m_seq_win_count = AppDataUtil.GetIntValue(src_data, "seq_win_count", must_exists);

        m_last_battle_date = AppDataUtil.GetStringValue(src_data, "last_battle_date", must_exists);
    }

    /// <summary>
    /// 親ID
    /// </summary>
    public long GetUserPvpResultId()
    {
        return m_id;
    }

    /// <summary>
    /// 親ID
    /// </summary>
    public void SetUserPvpResultId(long id)
    {
        m_id = id;
    }

    /// <summary>
    /// ユーザID
    /// </summary>
    public long GetUserId()
    {
        return m_user_id;
    }

    /// <summary>
    /// ユーザID
    /// </summary>
    public void SetUserId(long user_id)
    {
        m_user_id = user_id;
    }

    /// <summary>
    /// 勝利回数
    /// </summary>
    public int GetWinCount()
    {
        return m_win_count;
    }

    /// <summary>
    /// 勝利回数
    /// </summary>
    public void SetWinCount(int win_count)
    {
        m_win_count = win_count;
    }

    /// <summary>
    /// 敗北回数
    /// </summary>
    public int GetLoseCount()
    {
        return m_lose_count;
    }

    /// <summary>
    /// 敗北回数
    /// </summary>
    public void SetLoseCount(int lose_count)
    {
        m_lose_count = lose_count;
    }

    /// <summary>
    /// リタイヤ回数
    /// </summary>
    public int GetRetireCount()
    {
        return m_retire_count;
    }

    /// <summary>
    /// リタイヤ回数
    /// </summary>
    public void SetRetireCount(int retire_count)
    {
        m_retire_count = retire_count;
    }

    /// <summary>
    /// 連戦回数
    /// </summary>
    public int GetSeqBattleCount()
    {
        return m_seq_battle_count;
    }

    /// <summary>
    /// 連戦回数
    /// </summary>
    public void SetSeqBattleCount(int seq_battle_count)
    {
        m_seq_battle_count = seq_battle_count;
    }

    /// <summary>
    /// 連勝回数
    /// </summary>
    public int GetSeqWinCount()
    {
        return m_seq_win_count;
    }

    /// <summary>
    /// 連勝回数
    /// </summary>
    public void SetSeqWinCount(int seq_win_count)
    {
        m_seq_win_count = seq_win_count;
    }

    /// <summary>
    /// 最後のバトル終了日
    /// </summary>
    public string GetLastBattleDate()
    {
        return m_last_battle_date;
    }

    /// <summary>
    /// 最後のバトル終了日
    /// </summary>
    public void SetLastBattleDate(string last_battle_date)
    {
        m_last_battle_date = last_battle_date;
    }
}
