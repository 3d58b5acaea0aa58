/*
 * Keeps the bargain part of a quest master record: start and end dates and a description as
 * strings, plus seven float scale values (exp_userself, exp_unit, gold, item, unit, ability and
 * piece). It offers Clear, CopyFrom, SerializeToJson and UnserializeFrom but no class name or
 * cache identifier, and it does not itself implement AppIMasterData. CopyFrom is the only virtual
 * member, so a derived class can extend copying. The other three methods always run this version
 * when called through this type. Every JSON key carries the bargain_ prefix, and the keys match
 * between writing and reading.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using aeJson;

/// <summary>
///  バーゲン データ部分クラス
/// </summary>
public class AppQuestChMasterBargainData : aeBase
{
    //---------------------------------------------------------------
    // データモデルパラメーターをそのまま格納
    //---------------------------------------------------------------
    private string m_bargain_date_start;
    /// <summary>
    /// Start and end are kept as raw strings. Nothing here checks that the end follows the start or
    /// that either one parses as a date.
    /// </summary>
    private string m_bargain_date_end;
    private string m_bargain_description;
    /// <summary>
    /// Each of the seven scale fields is a float stored as received. The constructor and Clear set
    /// them to 0.0f, and no range is checked on set or load.
    /// </summary>
    private float m_bargain_scale_exp_userself;
    private float m_bargain_scale_exp_unit;
    private float m_bargain_scale_gold;
    private float m_bargain_scale_item;
    private float m_bargain_scale_unit;
    private float m_bargain_scale_ability;
    private float m_bargain_scale_piece;

    //---------------------------------------------------------------
    // コンストラクタ
    //---------------------------------------------------------------
    public AppQuestChMasterBargainData()
    {
        // Gives empty strings and 0.0f scales, the same state that Clear restores.
        InnerClear();
    }

    // IDispose
    public override void Dispose()
    {
        // The fields are reset before aeBase disposes its own state.
        InnerClear();
        base.Dispose();
    }

    // AppIMasterData(Partial)
    public void Clear()
    {
        // Resets only the ten fields declared in this class.
        InnerClear();
    }

    private void InnerClear()
    {
        m_bargain_date_start = string.Empty;
        m_bargain_date_end = string.Empty;
        m_bargain_description = string.Empty;
        m_bargain_scale_exp_userself = 0.0f;
        m_bargain_scale_exp_unit = 0.0f;
        m_bargain_scale_gold = 0.0f;
        m_bargain_scale_item = 0.0f;
        m_bargain_scale_unit = 0.0f;
        m_bargain_scale_ability = 0.0f;
        m_bargain_scale_piece = 0.0f;
    }

    // AppIMasterData(Partial, Virtual)
    // 指定のクラスの内容をこのクラスのインスタンスにコピー
    public virtual void CopyFrom(object src)
    {
        // src must be non-null. For a subclass instance, only the ten bargain fields are copied
        // here, and any other type leaves this object unchanged.
        Type src_type = src.GetType();
        if (src_type.Equals(typeof(AppQuestChMasterBargainData)) || src_type.IsSubclassOf(typeof(AppQuestChMasterBargainData)))
        {
            // The cast cannot fail here, since the type test above admits only this class and its
            // subclasses.
            AppQuestChMasterBargainData src_bargain = (AppQuestChMasterBargainData)src;
            m_bargain_date_start = src_bargain.GetBargainDateStart();
            m_bargain_date_end = src_bargain.GetBargainDateEnd();
            m_bargain_description = src_bargain.GetBargainDescription();
            m_bargain_scale_exp_userself = src_bargain.GetBargainScaleExpUserself();
            m_bargain_scale_exp_unit = src_bargain.GetBargainScaleExpUnit();
            m_bargain_scale_gold = src_bargain.GetBargainScaleGold();
            m_bargain_scale_item = src_bargain.GetBargainScaleItem();
            m_bargain_scale_unit = src_bargain.GetBargainScaleUnit();
            m_bargain_scale_ability = src_bargain.GetBargainScaleAbility();
            m_bargain_scale_piece = src_bargain.GetBargainScalePiece();
        }
    }

    // AppIMasterData(Partial)
    // JSONデータとしてシリアライズ
    public aeJsonData SerializeToJson()
    {
        // A new JSON object is started, so the result contains just these ten keys. Strings go
        // through SetStringValue and floats through SetFloatValue.
        aeJsonData json_data = aeJsonData.NewObjectJsonData();
        AppDataUtil.SetStringValue(json_data, "bargain_date_start", m_bargain_date_start);
        AppDataUtil.SetStringValue(json_data, "bargain_date_end", m_bargain_date_end);
        AppDataUtil.SetStringValue(json_data, "bargain_description", m_bargain_description);
        AppDataUtil.SetFloatValue(json_data, "bargain_scale_exp_userself", m_bargain_scale_exp_userself);
        AppDataUtil.SetFloatValue(json_data, "bargain_scale_exp_unit", m_bargain_scale_exp_unit);
        AppDataUtil.SetFloatValue(json_data, "bargain_scale_gold", m_bargain_scale_gold);
        AppDataUtil.SetFloatValue(json_data, "bargain_scale_item", m_bargain_scale_item);
        AppDataUtil.SetFloatValue(json_data, "bargain_scale_unit", m_bargain_scale_unit);
        AppDataUtil.SetFloatValue(json_data, "bargain_scale_ability", m_bargain_scale_ability);
        AppDataUtil.SetFloatValue(json_data, "bargain_scale_piece", m_bargain_scale_piece);
        return json_data;
    }

    // AppIMasterData(Partial)
    // JSONデータからデシリアライズ
    public void UnserializeFrom(IDictionary src_data, AppDataConst.eMustExists must_exists)
    {
        // Every key uses the caller's must_exists, including the seven float scales.
        m_bargain_date_start = AppDataUtil.GetStringValue(src_data, "bargain_date_start", must_exists);
        m_bargain_date_end = AppDataUtil.GetStringValue(src_data, "bargain_date_end", must_exists);
        m_bargain_description = AppDataUtil.GetStringValue(src_data, "bargain_description", must_exists);
        m_bargain_scale_exp_userself = AppDataUtil.GetFloatValue(src_data, "bargain_scale_exp_userself", must_exists);
        m_bargain_scale_exp_unit = AppDataUtil.GetFloatValue(src_data, "bargain_scale_exp_unit", must_exists);
        m_bargain_scale_gold = AppDataUtil.GetFloatValue(src_data, "bargain_scale_gold", must_exists);
        m_bargain_scale_item = AppDataUtil.GetFloatValue(src_data, "bargain_scale_item", must_exists);
        m_bargain_scale_unit = AppDataUtil.GetFloatValue(src_data, "bargain_scale_unit", must_exists);
        m_bargain_scale_ability = AppDataUtil.GetFloatValue(src_data, "bargain_scale_ability", must_exists);
        m_bargain_scale_piece = AppDataUtil.GetFloatValue(src_data, "bargain_scale_piece", must_exists);
    }

    //-
    // パラメータの取得＆設定
    //-
    public string GetBargainDateStart()
    {
        return m_bargain_date_start;
    }

    /// <summary>
    /// Accepts any string, including null, since no check is made.
    /// </summary>
    public void SetBargainDateStart(string bargain_date_start)
    {
        m_bargain_date_start = bargain_date_start;
    }

    public string GetBargainDateEnd()
    {
        return m_bargain_date_end;
    }

    public void SetBargainDateEnd(string bargain_date_end)
    {
        m_bargain_date_end = bargain_date_end;
    }

    public string GetBargainDescription()
    {
        return m_bargain_description;
    }

    public void SetBargainDescription(string bargain_description)
    {
        m_bargain_description = bargain_description;
    }

    /// <summary>
    /// Returns the scale exactly as stored. Any default applied when the key was missing comes from
    /// AppDataUtil.GetFloatValue.
    /// </summary>
    public float GetBargainScaleExpUserself()
    {
        return m_bargain_scale_exp_userself;
    }

    public void SetBargainScaleExpUserself(float bargain_scale_exp_userself)
    {
        m_bargain_scale_exp_userself = bargain_scale_exp_userself;
    }

    public float GetBargainScaleExpUnit()
    {
        return m_bargain_scale_exp_unit;
    }

    public void SetBargainScaleExpUnit(float bargain_scale_exp_unit)
    {
        m_bargain_scale_exp_unit = bargain_scale_exp_unit;
    }

    public float GetBargainScaleGold()
    {
        return m_bargain_scale_gold;
    }

    public void SetBargainScaleGold(float bargain_scale_gold)
    {
        m_bargain_scale_gold = bargain_scale_gold;
    }

    public float GetBargainScaleItem()
    {
        return m_bargain_scale_item;
    }

    public void SetBargainScaleItem(float bargain_scale_item)
    {
        m_bargain_scale_item = bargain_scale_item;
    }

    public float GetBargainScaleUnit()
    {
        return m_bargain_scale_unit;
    }

    public void SetBargainScaleUnit(float bargain_scale_unit)
    {
        m_bargain_scale_unit = bargain_scale_unit;
    }

    public float GetBargainScaleAbility()
    {
        return m_bargain_scale_ability;
    }

    public void SetBargainScaleAbility(float bargain_scale_ability)
    {
        m_bargain_scale_ability = bargain_scale_ability;
    }

    public float GetBargainScalePiece()
    {
        return m_bargain_scale_piece;
    }

    /// <summary>
    /// Sets the piece scale with no check, so a negative or zero value is stored as given.
    /// </summary>
    public void SetBargainScalePiece(float bargain_scale_piece)
    {
        m_bargain_scale_piece = bargain_scale_piece;
    }
}
