/*
 * Holds one user's quest-event record (record id, user id, qstevt type and point total) and moves
 * it through JSON via AppDataUtil and through CopyFrom. It holds no master or cache data, so
 * clearing only resets the four fields around the base class calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime;

/**
 * ユーザデータ：クエストイベント情報
 */
public class AppQstevtUserData : AppUserDataBase
{
    private long m_id;

    private long m_user_id;

    private int m_qstevt_type;

    private int m_point;

    public AppQstevtUserData() : base()
    {
        InnerClear();
    }

    override public void Dispose()
    {
        InnerClear();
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

        m_qstevt_type = 0;

        m_point = 0;

        InnerClearCacheData();
    }

    override public void ClearCacheData()
    {
        base.ClearCacheData();
        InnerClearCacheData();
    }

    /// <summary>
    /// Empty because nothing is cached here. It is kept so InnerClear and ClearCacheData follow the
    /// same steps as the other user data classes.
    /// </summary>
    private void InnerClearCacheData()
    {
    }

    override public void CopyFrom(object src)
    {
        base.CopyFrom(src);

        Type src_type = src.GetType();
        // Accepts the exact type or a subclass only. Other sources leave the fields unchanged
        // after base.CopyFrom has run, and a null src throws at GetType.
        if (src_type.Equals(typeof(AppQstevtUserData)) || src_type.IsSubclassOf(typeof(AppQstevtUserData))) {
            AppQstevtUserData src_data = (AppQstevtUserData)src;

            m_id = src_data.GetId();

            m_user_id = src_data.GetUserId();

            m_qstevt_type = src_data.GetQstevtType();

            m_point = src_data.GetPoint();
        }
    }

    override public aeJson.aeJsonData SerializeToJson()
    {
        aeJson.aeJsonData json = base.SerializeToJson();

        AppDataUtil.SetLongValue(json, "id", m_id);

        AppDataUtil.SetLongValue(json, "user_id", m_user_id);

        AppDataUtil.SetIntValue(json, "qstevt_type", m_qstevt_type);

        AppDataUtil.SetIntValue(json, "point", m_point);

        return json;
    }

    override public void UnserializeFrom(IDictionary src_data, AppDataConst.eMustExists must_exists)
    {
        base.UnserializeFrom(src_data, must_exists);

        // All four keys follow the caller's must_exists and match the keys SerializeToJson writes.
        m_id = AppDataUtil.GetLongValue(src_data, "id", must_exists);

        m_user_id = AppDataUtil.GetLongValue(src_data, "user_id", must_exists);

        m_qstevt_type = AppDataUtil.GetIntValue(src_data, "qstevt_type", must_exists);

        m_point = AppDataUtil.GetIntValue(src_data, "point", must_exists);
    }

    public long GetId()
    {
        return m_id;
    }

    public void SetId(long id)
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

    public int GetQstevtType()
    {
        return m_qstevt_type;
    }

    public void SetQstevtType(int qstevt_type)
    {
        m_qstevt_type = qstevt_type;
    }

    public int GetPoint()
    {
        return m_point;
    }

    public void SetPoint(int point)
    {
        m_point = point;
    }
}
