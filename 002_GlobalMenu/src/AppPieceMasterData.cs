/*
 * Holds one piece master record on top of the shared item master data in the base class. It adds
 * seven integer fields, kept exactly as the data model delivers them. Clear, CopyFrom,
 * SerializeToJson and UnserializeFrom each run the base class step first and then handle these
 * fields. Dispose works the other way, resetting them before handing off to the base.
 * SerializeToJson writes the same JSON key names that UnserializeFrom reads, so a serialized
 * record can be read back field for field.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using aeJson;

/// <summary>
///  マスターデータ クラス
/// </summary>
public class AppPieceMasterData : AppAbstractItemMasterData, AppIMasterData
{
    //---------------------------------------------------------------
    // データモデルパラメーターをそのまま格納
    //---------------------------------------------------------------
    private int     m_rel_item_kind;
    private int     m_rel_item_id;
    private int     m_rel_item_seq;
    private int     m_piece_type;
    private int     m_piece_source;
    private int     m_favmem_piece_flg;
    private int     m_examiner_id;

    //---------------------------------------------------------------
    // コンストラクタ
    //---------------------------------------------------------------
    public AppPieceMasterData()
    {
        // Puts the seven piece fields at zero, the same state that Clear and Dispose leave them
        // in.
        InnerClear();
    }

    // IDispose
    public override void Dispose()
    {
        // The piece fields are reset before the base class releases its own state, which is the
        // reverse of the order Clear uses.
        InnerClear();
        base.Dispose();
    }

    // AppIMasterData
    public string GetClassName()
    {
        return "Piece";
    }

    // AppIMasterData
    public string GetCacheIdentifier()
    {
        // An identifier set in the base field m_ow_cache_identifier takes priority. Otherwise the
        // key is built from the class name and id, so a piece with id 12 gives "Piece_12".
        return (null != m_ow_cache_identifier) ? m_ow_cache_identifier : (GetClassName() + "_" + GetId());
    }

    // AppIMasterData
    public override void Clear()
    {
        // The base fields are cleared first and then the piece fields, so both layers are reset in
        // one call.
        base.Clear();
        InnerClear();
    }

    private void InnerClear()
    {
        m_rel_item_kind = 0;
        m_rel_item_id = 0;
        m_rel_item_seq = 0;
        m_piece_type = 0;
        m_piece_source = 0;
        m_favmem_piece_flg = 0;
        m_examiner_id = 0;
    }

    // AppIMasterData
    // 指定のクラスの内容をこのクラスのインスタンスにコピー
    public override void CopyFrom(object src)
    {
        base.CopyFrom(src);
        Type src_type = src.GetType();
        // src must not be null, because GetType is called on it after the base copy. When src is
        // neither this class nor a subclass, only the base part is copied and the piece fields
        // keep their current values.
        if (src_type.Equals(typeof(AppPieceMasterData)) || src_type.IsSubclassOf(typeof(AppPieceMasterData)))
        {
            AppPieceMasterData src_piece = (AppPieceMasterData)src;
            m_rel_item_id = src_piece.GetRelItemId();
            m_rel_item_kind = src_piece.GetRelItemKind();
            m_rel_item_seq = src_piece.GetRelItemSeq();
            m_piece_type = src_piece.GetPieceType();
            m_piece_source = src_piece.GetPieceSource();
            m_favmem_piece_flg = src_piece.GetFavmemPieceFlg();
            m_examiner_id = src_piece.GetExaminerId();
        }
    }

    // AppIMasterData
    // JSONデータとしてシリアライズ
    public override aeJsonData SerializeToJson()
    {
        // The piece keys are added to the object the base class builds, so the result holds the
        // base fields and these seven in one JSON object.
        aeJsonData json_data = base.SerializeToJson();
        // データモデルパラメーターをそのまま格納
        AppDataUtil.SetIntValue    (json_data, "rel_item_kind", m_rel_item_kind);
        AppDataUtil.SetIntValue    (json_data, "rel_item_id", m_rel_item_id);
        AppDataUtil.SetIntValue    (json_data, "rel_item_seq", m_rel_item_seq);
        AppDataUtil.SetIntValue    (json_data, "piece_type", m_piece_type);
        AppDataUtil.SetIntValue    (json_data, "piece_source", m_piece_source);
        AppDataUtil.SetIntValue    (json_data, "favmem_piece_flg", m_favmem_piece_flg);
        AppDataUtil.SetIntValue    (json_data, "examiner_id", m_examiner_id);
        return json_data;
    }

    // AppIMasterData
    // JSONデータからデシリアライズ
    public override void UnserializeFrom(IDictionary src_data, AppDataConst.eMustExists must_exists)
    {
        // The base fields are read from the same dictionary first. must_exists is then passed on
        // unchanged for every piece field except examiner_id.
        base.UnserializeFrom(src_data, must_exists);
        // データモデルパラメーターをそのまま格納
        m_rel_item_kind     = AppDataUtil.GetIntValue(src_data, "rel_item_kind", must_exists);
        m_rel_item_id       = AppDataUtil.GetIntValue(src_data, "rel_item_id", must_exists);
        m_rel_item_seq      = AppDataUtil.GetIntValue(src_data, "rel_item_seq", must_exists);
        m_piece_type        = AppDataUtil.GetIntValue(src_data, "piece_type", must_exists);
        m_piece_source      = AppDataUtil.GetIntValue(src_data, "piece_source", must_exists);
        m_favmem_piece_flg  = AppDataUtil.GetIntValue(src_data, "favmem_piece_flg", must_exists);
        m_examiner_id       = AppDataUtil.GetIntValue(src_data, "examiner_id", AppDataConst.eMustExists.False);         // must_existsはfalseで必ず上書きすること（card/unitのマスターデータの生成流用のため）
    }

    //-
    // パラメータの取得＆設定
    //-
    public int GetRelItemKind()
    {
        return m_rel_item_kind;
    }

    public void SetRelItemKind(int rel_item_kind)
    {
        m_rel_item_kind = rel_item_kind;
    }

    public int GetRelItemId()
    {
        return m_rel_item_id;
    }

    public void SetRelItemId(int rel_item_id)
    {
        m_rel_item_id = rel_item_id;
    }

    public int GetRelItemSeq()
    {
        return m_rel_item_seq;
    }

    public void SetRelItemSeq(int rel_item_seq)
    {
        m_rel_item_seq = rel_item_seq;
    }

    public int GetPieceType()
    {
        return m_piece_type;
    }

    public void SetPieceType(int piece_type)
    {
        m_piece_type = piece_type;
    }

    public int GetPieceSource()
    {
        return m_piece_source;
    }

    public void SetPieceSource(int piece_source)
    {
        m_piece_source = piece_source;
    }

    public int GetFavmemPieceFlg()
    {
        return m_favmem_piece_flg;
    }

    public void SetFavmemPieceFlg(int favmem_piece_flg)
    {
        m_favmem_piece_flg = favmem_piece_flg;
    }

    public int GetExaminerId()
    {
        return m_examiner_id;
    }

    public void SetExaminerId(int examiner_id)
    {
        m_examiner_id = examiner_id;
    }
}
