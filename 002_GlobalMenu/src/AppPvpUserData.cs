/*
 * Holds one user's PvP battle record: own and opponent user ids, target piece id, start and end
 * date strings, a status code, three float rates and points gained. State enters through
 * UnserializeFrom or CopyFrom and leaves through SerializeToJson and the getters, with each JSON
 * key named after its field. No master data or cache entry is held, so ClearCacheData reaches only
 * the base class, and Clear and Dispose reduce to resetting fields around the base calls.
 * CopyFromWithoutRelateClass copies this class's fields alone, and CopyFrom wraps it with the base
 * copy.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/**
 * ユーザデータ：PvP情報
 */
public class AppPvpUserData : AppUserDataBase
{
    private long m_id;

    private long m_user_id;

    private long m_opponent_user_id;

    private int m_target_piece_id;

    /// <summary>
    /// Start and end dates are plain strings. No parsing, and no check of their order, happens
    /// here.
    /// </summary>
    private string m_battle_start_date;

    private string m_battle_end_date;

    /// <summary>
    /// The status code is stored as received; its values are not interpreted in this class.
    /// </summary>
    private int m_battle_status;

    /// <summary>
    /// The three rates are floats kept as given. Nothing here checks that they stay within a range
    /// or add up to any total.
    /// </summary>
    private float m_excellent_rate;

    private float m_good_rate;

    private float m_miss_rate;

    private int m_gain_pvp_point;

    public AppPvpUserData() : base()
    {
        InnerClear();
    }

    override public void Dispose()
    {
        InnerClear();
        // Fields are reset before base.Dispose, the reverse of the order used in Clear.
        base.Dispose();
    }

    override public void Clear()
    {
        base.Clear();
        // Base first, then this class's fields.
        InnerClear();
    }

    private void InnerClear()
    {
        m_id = 0L;

        m_user_id = 0L;

        m_opponent_user_id = 0L;

        m_target_piece_id = 0;

        m_battle_start_date = string.Empty;

        m_battle_end_date = string.Empty;

        m_battle_status = 0;

        // Float fields are reset to 0.0f along with the integer and string fields.
        m_excellent_rate = 0.0f;

        m_good_rate = 0.0f;

        m_miss_rate = 0.0f;

        m_gain_pvp_point = 0;

        InnerClearCacheData();
    }

    override public void ClearCacheData()
    {
        base.ClearCacheData();
        InnerClearCacheData();
    }

    /// <summary>
    /// Empty because this class holds no cached reference. It is kept so Clear and ClearCacheData
    /// follow the same steps as the classes that do hold one.
    /// </summary>
    private void InnerClearCacheData()
    {
        // なし
    }

    override public void CopyFrom(object src)
    {
        base.CopyFrom(src);

        // Base fields are copied first, then this class's fields.
        CopyFromWithoutRelateClass(src);
    }

    /// <summary>
    /// 孫（PvPの場合は無し）以降はコピーしないコピー処理
    /// </summary>
    public void CopyFromWithoutRelateClass(object src)
    {
        // Accepts the exact type or a subclass. Anything else leaves these fields unchanged, and a
        // null src throws at GetType. Unlike CopyFrom, this does not copy base fields.
        Type src_type = src.GetType();
        if (src_type.Equals(typeof(AppPvpUserData)) || src_type.IsSubclassOf(typeof(AppPvpUserData))) {
            AppPvpUserData src_data = (AppPvpUserData)src;

            m_id = src_data.GetUserPvpId();

            m_user_id = src_data.GetUserId();

            m_opponent_user_id = src_data.GetOpponentUserId();

            m_target_piece_id = src_data.GetTargetPieceId();

            m_battle_start_date = src_data.GetBattleStartDate();

            m_battle_end_date = src_data.GetBattleEndDate();

            m_battle_status = src_data.GetBattleStatus();

            m_excellent_rate = src_data.GetExcellentRate();

            m_good_rate = src_data.GetGoodRate();

            m_miss_rate = src_data.GetMissRate();

            m_gain_pvp_point = src_data.GetGainPvpPoint();
        }
    }

    override public aeJson.aeJsonData SerializeToJson()
    {
        aeJson.aeJsonData json = base.SerializeToJson();

        // The three rates go through SetFloatValue; the other fields use the long, int or string
        // setter that matches their type.
        AppDataUtil.SetLongValue(json, "id", m_id);

        AppDataUtil.SetLongValue(json, "user_id", m_user_id);

        AppDataUtil.SetLongValue(json, "opponent_user_id", m_opponent_user_id);

        AppDataUtil.SetIntValue(json, "target_piece_id", m_target_piece_id);

        AppDataUtil.SetStringValue(json, "battle_start_date", m_battle_start_date);

        AppDataUtil.SetStringValue(json, "battle_end_date", m_battle_end_date);

        AppDataUtil.SetIntValue(json, "battle_status", m_battle_status);

        AppDataUtil.SetFloatValue(json, "excellent_rate", m_excellent_rate);

        AppDataUtil.SetFloatValue(json, "good_rate", m_good_rate);

        AppDataUtil.SetFloatValue(json, "miss_rate", m_miss_rate);

        AppDataUtil.SetIntValue(json, "gain_pvp_point", m_gain_pvp_point);

        return json;
    }

    override public void UnserializeFrom(IDictionary src_data, AppDataConst.eMustExists must_exists)
    {
        base.UnserializeFrom(src_data, must_exists);

        // All keys follow the caller's must_exists, the float rates included.
        m_id = AppDataUtil.GetLongValue(src_data, "id", must_exists);

        m_user_id = AppDataUtil.GetLongValue(src_data, "user_id", must_exists);

        m_opponent_user_id = AppDataUtil.GetLongValue(src_data, "opponent_user_id", must_exists);

        m_target_piece_id = AppDataUtil.GetIntValue(src_data, "target_piece_id", must_exists);

        m_battle_start_date = AppDataUtil.GetStringValue(src_data, "battle_start_date", must_exists);

        m_battle_end_date = AppDataUtil.GetStringValue(src_data, "battle_end_date", must_exists);

        m_battle_status = AppDataUtil.GetIntValue(src_data, "battle_status", must_exists);

        // The rates are read through GetFloatValue, matching how SerializeToJson writes them.
        m_excellent_rate = AppDataUtil.GetFloatValue(src_data, "excellent_rate", must_exists);

        m_good_rate = AppDataUtil.GetFloatValue(src_data, "good_rate", must_exists);

        m_miss_rate = AppDataUtil.GetFloatValue(src_data, "miss_rate", must_exists);

        m_gain_pvp_point = AppDataUtil.GetIntValue(src_data, "gain_pvp_point", must_exists);
    }

    /// <summary>
    /// 親ID
    /// </summary>
    public long GetUserPvpId()
    {
        return m_id;
    }

    /// <summary>
    /// 親ID
    /// </summary>
    public void SetUserPvpId(long id)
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
    /// 相手ユーザID
    /// </summary>
    public long GetOpponentUserId()
    {
        return m_opponent_user_id;
    }

    /// <summary>
    /// 相手ユーザID
    /// </summary>
    public void SetOpponentUserId(long opponent_user_id)
    {
        m_opponent_user_id = opponent_user_id;
    }

    /// <summary>
    /// 目標ピースID
    /// </summary>
    public int GetTargetPieceId()
    {
        return m_target_piece_id;
    }

    /// <summary>
    /// 目標ピースID
    /// </summary>
    public void SetTargetPieceId(int target_piece_id)
    {
        m_target_piece_id = target_piece_id;
    }

    /// <summary>
    /// バトル開始日
    /// </summary>
    public string GetBattleStartDate()
    {
        return m_battle_start_date;
    }

    /// <summary>
    /// バトル開始日
    /// </summary>
    public void SetBattleStartDate(string battle_start_date)
    {
        m_battle_start_date = battle_start_date;
    }

    /// <summary>
    /// バトル終了日
    /// </summary>
    public string GetBattleEndDate()
    {
        return m_battle_end_date;
    }

    /// <summary>
    /// バトル終了日
    /// </summary>
    public void SetBattleEndDate(string battle_end_date)
    {
        m_battle_end_date = battle_end_date;
    }

    /// <summary>
    /// バトルステータス
    /// </summary>
    public int GetBattleStatus()
    {
        return m_battle_status;
    }

    /// <summary>
    /// バトルステータス
    /// </summary>
    public void SetBattleStatus(int battle_status)
    {
        m_battle_status = battle_status;
    }

    /// <summary>
    /// 秀帯系アイテム渡し率
    /// </summary>
    public float GetExcellentRate()
    {
        return m_excellent_rate;
    }

    /// <summary>
    /// 秀帯系アイテム渡し率
    /// </summary>
    public void SetExcellentRate(float excellent_rate)
    {
        m_excellent_rate = excellent_rate;
    }

    /// <summary>
    /// 良帯系アイテム渡し率
    /// </summary>
    public float GetGoodRate()
    {
        return m_good_rate;
    }

    /// <summary>
    /// 良帯系アイテム渡し率
    /// </summary>
    public void SetGoodRate(float good_rate)
    {
        m_good_rate = good_rate;
    }

    /// <summary>
    /// 未帯系アイテム渡し率
    /// </summary>
    public float GetMissRate()
    {
        return m_miss_rate;
    }

    /// <summary>
    /// 未帯系アイテム渡し率
    /// </summary>
    public void SetMissRate(float miss_rate)
    {
        m_miss_rate = miss_rate;
    }

    /// <summary>
    /// 獲得pvpポイント数
    /// </summary>
    public int GetGainPvpPoint()
    {
        return m_gain_pvp_point;
    }

    /// <summary>
    /// 獲得pvpポイント数
    /// </summary>
    public void SetGainPvpPoint(int gain_pvp_point)
    {
        m_gain_pvp_point = gain_pvp_point;
    }
}
