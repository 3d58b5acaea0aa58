/*
 * Holds one user's piece record (record id, user id, piece id and life count) and converts it to
 * and from JSON through AppDataUtil. GetMasterData resolves the piece master for m_piece_id once
 * through the shared AppCacheDataManager. It keeps that master until ClearCacheData, Clear or
 * Dispose drops the cache entry. IsNewItem and DropItemNew use the master's id to read or clear
 * the piece's entry in AppNewmarkDataContainer.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/**
 * ユーザデータ：ピース
 */
public class AppPieceUserData : AppUserDataBase
{
    private long m_id;

    private long m_user_id;

    private int m_piece_id;

    private int m_life;

    /// <summary>
    /// Cache identifier set by the first GetMasterData call. While it is non-null, m_piece_master
    /// holds the resolved master, which may be null.
    /// </summary>
    private string m_forquery_piece_master;

    private AppPieceMasterData m_piece_master;

    public AppPieceUserData() : base()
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

        m_piece_id = 0;

        m_life = 0;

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

        // Runs only after GetMasterData. The identifier is nulled, so a second call does nothing.
        if (m_forquery_piece_master != null) {
            cache_mgr.DropObject(m_forquery_piece_master);
            m_forquery_piece_master = null;
            m_piece_master = null;
        }
    }

    override public void CopyFrom(object src)
    {
        base.CopyFrom(src);

        // Own fields are copied after the base class copies its part.
        CopyFromWithoutRelateClass(src);
    }

    /// <summary>
    /// 孫（ピースの場合は無し）以降はコピーしないコピー処理
    /// </summary>
    public void CopyFromWithoutRelateClass(object src)
    {
        // Copies only this class's four fields and does not call base.CopyFrom. A source of
        // another type is ignored, and a null src throws at GetType. The cached master is left as
        // it was.
        Type src_type = src.GetType();
        if (src_type.Equals(typeof(AppPieceUserData)) || src_type.IsSubclassOf(typeof(AppPieceUserData))) {
            AppPieceUserData src_data = (AppPieceUserData)src;

            m_id = src_data.GetUserPieceId();

            m_user_id = src_data.GetUserId();

            m_piece_id = src_data.GetPieceId();

            m_life = src_data.GetLife();
        }
    }

    override public aeJson.aeJsonData SerializeToJson()
    {
        aeJson.aeJsonData json = base.SerializeToJson();

        AppDataUtil.SetLongValue(json, "id", m_id);

        AppDataUtil.SetLongValue(json, "user_id", m_user_id);

        AppDataUtil.SetIntValue(json, "piece_id", m_piece_id);

        AppDataUtil.SetIntValue(json, "life", m_life);

        return json;
    }

    override public void UnserializeFrom(IDictionary src_data, AppDataConst.eMustExists must_exists)
    {
        base.UnserializeFrom(src_data, must_exists);

        m_id = AppDataUtil.GetLongValue(src_data, "id", must_exists);

        m_user_id = AppDataUtil.GetLongValue(src_data, "user_id", must_exists);

        m_piece_id = AppDataUtil.GetIntValue(src_data, "piece_id", must_exists);

        m_life = AppDataUtil.GetIntValue(src_data, "life", must_exists);
    }

    /// <summary>
    /// マスタデータ
    /// </summary>
    public AppPieceMasterData GetMasterData()
    {
        // The identifier comes from a master object that carries only m_piece_id. It is recorded
        // before the lookup, so a null result is kept and returned until the cache data is
        // cleared, and later SetPieceId calls do not refresh it on their own.
        if (m_forquery_piece_master == null) {
            AppPieceMasterData wk_data = new AppPieceMasterData();
            wk_data.SetId(m_piece_id);
            string wk_ident = wk_data.GetCacheIdentifier();
            
            m_forquery_piece_master = wk_ident;

            AppCacheDataManager cache_mgr = AppCacheDataManager.GetInstance();
            // On a cache hit the shared object is taken. On a miss the master is queried and
            // stored under the identifier.
            if (cache_mgr.IsExists(wk_ident)) {
                m_piece_master = (AppPieceMasterData)cache_mgr.GrabObject(wk_ident);
            } else {
                m_piece_master = AppDataUtil.QueryPieceMasterData(m_piece_id);
                cache_mgr.StoreObject(wk_ident, m_piece_master);
            }
        }

        return m_piece_master;
    }

    /// <summary>
    /// 親ID
    /// </summary>
    public long GetUserPieceId()
    {
        return m_id;
    }

    /// <summary>
    /// 親ID
    /// </summary>
    public void SetUserPieceId(long id)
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
    /// ピースID
    /// </summary>
    public int GetPieceId()
    {
        return m_piece_id;
    }

    /// <summary>
    /// ピースID
    /// </summary>
    public void SetPieceId(int piece_id)
    {
        m_piece_id = piece_id;
    }

    /// <summary>
    /// ライフ(ロスト回数)
    /// </summary>
    public int GetLife()
    {
        return m_life;
    }

    /// <summary>
    /// ライフ(ロスト回数)
    /// </summary>
    public void SetLife(int life)
    {
        m_life = life;
    }

    /// <summary>
    /// NEW表示中？
    /// </summary>
    public bool IsNewItem()
    {
        AppPieceMasterData piece_master = GetMasterData();
        // Without a master, the piece never counts as new.
        if (piece_master == null) {
            return false;
        }

        AppNewmarkDataContainer container = AppNewmarkDataContainer.GetInstance();
        
        // The lookup is keyed by the master's id, not by m_piece_id directly.
        return container.IsNewPiece(piece_master.GetId());
    }

    /// <summary>
    /// NEW表示を削除する
    /// </summary>
    public void DropItemNew()
    {
        AppPieceMasterData piece_master = GetMasterData();
        if (piece_master == null) {
            // With no master there is nothing to clear, so the call does nothing.
            return;
        }

        AppNewmarkDataContainer container = AppNewmarkDataContainer.GetInstance();

        container.DropPieceNew(piece_master.GetId());
    }
}
