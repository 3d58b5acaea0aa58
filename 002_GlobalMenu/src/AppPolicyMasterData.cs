/*
 * Holds one policy master record as five raw fields: an id, a device type, and three strings for
 * the policy text and its publish and close dates. It builds directly on aeBase, so Clear,
 * CopyFrom, SerializeToJson and UnserializeFrom handle every field themselves with no base step.
 * The dates stay as the strings the data supplies, and nothing here parses or compares them.
 * SerializeToJson writes the same JSON keys that UnserializeFrom reads, so a record survives a
 * round trip.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using aeJson;

/// <summary>
///  マスターデータ クラス
/// </summary>
public class AppPolicyMasterData : aeBase, AppIMasterData
{
    //---------------------------------------------------------------
    // データモデルパラメーターをそのまま格納
    //---------------------------------------------------------------
    private int     m_id;
    private int     m_device_type;
    private string  m_policy_text;
    private string  m_publish_date;
    private string  m_close_date;

    //---------------------------------------------------------------
    // コンストラクタ
    //---------------------------------------------------------------
    public AppPolicyMasterData()
    {
        // Strings start as string.Empty rather than null, so the getters return a usable value
        // before any data is loaded.
        InnerClear();
    }

    // IDispose
    public override void Dispose()
    {
        // The fields are reset before aeBase runs its own disposal.
        InnerClear();
        base.Dispose();
    }

    // AppIMasterData
    public string GetClassName()
    {
        return "Policy";
    }

    // AppIMasterData
    public string GetCacheIdentifier()
    {
        // No override identifier is checked here, so a policy with id 3 always maps to "Policy_3".
        return (GetClassName() + "_" + GetId());
    }

    // AppIMasterData
    public void Clear()
    {
        InnerClear();
    }

    private void InnerClear()
    {
        m_id = 0;
        m_device_type = 0;
        m_policy_text = string.Empty;
        m_publish_date = string.Empty;
        m_close_date = string.Empty;
    }

    // AppIMasterData
    // 指定のクラスの内容をこのクラスのインスタンスにコピー
    public void CopyFrom(object src)
    {
        // src must be non-null. An object of any other type is ignored and leaves every field as
        // it was.
        Type src_type = src.GetType();
        if (src_type.Equals(typeof(AppPolicyMasterData)) || src_type.IsSubclassOf(typeof(AppPolicyMasterData)))
        {
            AppPolicyMasterData src_policy = (AppPolicyMasterData)src;
            m_id = src_policy.GetId();
            m_device_type = src_policy.GetDeviceType();
            m_policy_text = src_policy.GetPolicyText();
            m_publish_date = src_policy.GetPublishDate();
            m_close_date = src_policy.GetCloseDate();
        }
    }

    // AppIMasterData
    // JSONデータとしてシリアライズ
    public aeJsonData SerializeToJson()
    {
        // A fresh JSON object is created here because there is no base class data to start from.
        aeJsonData json_data = aeJsonData.NewObjectJsonData();
        AppDataUtil.SetIntValue     (json_data, "id", m_id);
        AppDataUtil.SetIntValue     (json_data, "device_type", m_device_type);
        AppDataUtil.SetStringValue  (json_data, "policy_text", m_policy_text);
        AppDataUtil.SetStringValue  (json_data, "publish_date", m_publish_date);
        AppDataUtil.SetStringValue  (json_data, "close_date", m_close_date);
        return json_data;
    }

    // AppIMasterData
    // JSONデータからデシリアライズ
    public void UnserializeFrom(IDictionary src_data, AppDataConst.eMustExists must_exists)
    {
        // must_exists is applied to all five keys alike.
        m_id = AppDataUtil.GetIntValue(src_data, "id", must_exists);
        m_device_type = AppDataUtil.GetIntValue(src_data, "device_type", must_exists);
        m_policy_text = AppDataUtil.GetStringValue(src_data, "policy_text", must_exists);
        m_publish_date = AppDataUtil.GetStringValue(src_data, "publish_date", must_exists);
        m_close_date = AppDataUtil.GetStringValue(src_data, "close_date", must_exists);
    }

    //-
    // パラメータの取得＆設定
    //-
    public int GetId()
    {
        return m_id;
    }

    public void SetId(int id)
    {
        m_id = id;
    }

    public int GetDeviceType()
    {
        return m_device_type;
    }

    public void SetDeviceType(int device_type)
    {
        m_device_type = device_type;
    }

    public string GetPolicyText()
    {
        return m_policy_text;
    }

    public void SetPolicyText(string policy_text)
    {
        m_policy_text = policy_text;
    }

    public string GetPublishDate()
    {
        return m_publish_date;
    }

    public void SetPublishDate(string publish_date)
    {
        m_publish_date = publish_date;
    }

    public string GetCloseDate()
    {
        return m_close_date;
    }

    public void SetCloseDate(string close_date)
    {
        m_close_date = close_date;
    }
}
