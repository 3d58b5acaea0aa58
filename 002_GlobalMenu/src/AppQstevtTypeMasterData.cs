/*
 * Holds one QstevtType master record: an integer id and three strings, name, description and
 * dlr_idstr, stored as delivered. It builds on aeBase and handles all four fields itself in Clear,
 * CopyFrom, SerializeToJson and UnserializeFrom, with no base step. The cache key comes only from
 * the class name and id. The JSON key names written and read are the same, so serialized data can
 * be loaded back unchanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using aeJson;

/// <summary>
///  マスターデータ クラス
/// </summary>
public class AppQstevtTypeMasterData : aeBase, AppIMasterData
{
    //---------------------------------------------------------------
    // データモデルパラメーターをそのまま格納
    //---------------------------------------------------------------
    private int     m_id;
    private string  m_name;
    private string  m_description;
    private string  m_dlr_idstr;

    //---------------------------------------------------------------
    // コンストラクタ
    //---------------------------------------------------------------
    public AppQstevtTypeMasterData()
    {
        // Leaves the id at zero and the three strings empty rather than null.
        InnerClear();
    }

    // IDispose
    public override void Dispose()
    {
        InnerClear();
        base.Dispose();
    }

    // AppIMasterData
    public string GetClassName()
    {
        return "QstevtType";
    }

    // AppIMasterData
    public string GetCacheIdentifier()
    {
        // An id of 7 yields "QstevtType_7"; this class has no override identifier.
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
        m_name = string.Empty;
        m_description = string.Empty;
        m_dlr_idstr = string.Empty;
    }

    // AppIMasterData
    // 指定のクラスの内容をこのクラスのインスタンスにコピー
    public void CopyFrom(object src)
    {
        Type src_type = src.GetType();
        // Only this class or a subclass is accepted, and anything else is skipped silently. A null
        // src fails at GetType.
        if (src_type.Equals(typeof(AppQstevtTypeMasterData)) || src_type.IsSubclassOf(typeof(AppQstevtTypeMasterData)))
        {
            AppQstevtTypeMasterData src_qstevt_type = (AppQstevtTypeMasterData)src;
            m_id = src_qstevt_type.GetId();
            m_name = src_qstevt_type.GetName();
            m_description = src_qstevt_type.GetDescription();
            m_dlr_idstr = src_qstevt_type.GetDlrIdstr();
        }
    }

    // AppIMasterData
    // JSONデータとしてシリアライズ
    public aeJsonData SerializeToJson()
    {
        // Each call returns a new object holding exactly these four keys.
        aeJsonData json_data = aeJsonData.NewObjectJsonData();
        AppDataUtil.SetIntValue     (json_data, "id", m_id);
        AppDataUtil.SetStringValue  (json_data, "name", m_name);
        AppDataUtil.SetStringValue  (json_data, "description", m_description);
        AppDataUtil.SetStringValue  (json_data, "dlr_idstr", m_dlr_idstr);
        return json_data;
    }

    // AppIMasterData
    // JSONデータからデシリアライズ
    public void UnserializeFrom(IDictionary src_data, AppDataConst.eMustExists must_exists)
    {
        // The same must_exists rule covers all four keys, unlike the piece data, which relaxes it
        // for one field.
        m_id = AppDataUtil.GetIntValue(src_data, "id", must_exists);
        m_name = AppDataUtil.GetStringValue(src_data, "name", must_exists);
        m_description = AppDataUtil.GetStringValue(src_data, "description", must_exists);
        m_dlr_idstr = AppDataUtil.GetStringValue(src_data, "dlr_idstr", must_exists);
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

    public string GetName()
    {
        return m_name;
    }

    public void SetName(string name)
    {
        m_name = name;
    }

    public string GetDescription()
    {
        return m_description;
    }

    public void SetDescription(string description)
    {
        m_description = description;
    }

    public string GetDlrIdstr()
    {
        return m_dlr_idstr;
    }

    public void SetDlrIdstr(string dlr_idstr)
    {
        m_dlr_idstr = dlr_idstr;
    }
}
