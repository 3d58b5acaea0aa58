/*
 * Holds one user's record for a dish tied to a unit: record and user IDs, unit and dish IDs, and
 * an int made flag. UnserializeFrom fills it from server JSON, and SerializeToJson writes the same
 * keys back. CopyFrom copies the five values from another instance of this type. GetUnitMasterData
 * and GetDishMasterData look up the matching master rows through AppCacheDataManager on first use
 * and keep the result. Clear, ClearCacheData and Dispose drop those cache entries again.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ユーザー料理台帳データ.
/// </summary>
public class AppUnitDishUserData : AppUserDataBase
{
    private long m_id;           // 料理IDデータ.
    private long m_user_id;      // ユーザーID.
    private int m_unit_id;       // 料理ユニットID.
    private int m_dish_id;       // 料理ID.
    /// <summary>
    /// Stored and serialized as an int rather than a bool; nothing in this class interprets its
    /// value.
    /// </summary>
    private int m_have_made;     // 作成済みフラグ.

    // 問い合わせ用.
    private string m_forquery_unit_master = null; // 料理ユニットマスタデータ.aeObjectの識別子.
    /// <summary>
    /// Valid only while m_forquery_unit_master is non-null; a null identifier means no lookup has
    /// happened yet.
    /// </summary>
    private AppUnitMasterData m_unit_master = null; // 料理ユニットマスタデータ.

    // 問い合わせ用.
    private string m_forquery_dish_master = null; // 料理マスタデータ.aeObjectの識別子.
    /// <summary>
    /// Tied to m_forquery_dish_master in the same way.
    /// </summary>
    private AppDishMasterData m_dish_master = null; // 料理マスタデータ.

    /// <summary>
    /// コンストラクタ.
    /// </summary>
    public AppUnitDishUserData()
    {
        // Also runs InnerClearCacheData, which drops nothing here because both identifiers start
        // null.
        InnerClear();
    }

    /// <summary>
    /// 破棄.
    /// </summary>
    public override void Dispose()
    {
        // データクリアー.
        InnerClear();
        // 基底の処理を呼ぶ.
        base.Dispose();
    }

    /// <summary>
    /// データをクリアー.
    /// </summary>
    public override void Clear()
    {
        base.Clear();

        // データクリアー.
        InnerClear();
    }

    /// <summary>
    /// データをクリアー.
    /// </summary>
    private void InnerClear()
    {
        m_id = 0;
        m_user_id = 0;
        m_unit_id = 0;
        m_dish_id = 0;
        m_have_made = 0;
        // Clearing the IDs also drops the cached masters, so a later Get call looks them up again
        // from the new IDs.
        InnerClearCacheData();
    }

    /// <summary>
    /// キャッシュデータをクリア.
    /// </summary>
    public override void ClearCacheData()
    {
        base.ClearCacheData();

        InnerClearCacheData();
    }

    /// <summary>
    /// キャッシュデータをクリア.
    /// </summary>
    private void InnerClearCacheData()
    {
        AppCacheDataManager cache_mgr = AppCacheDataManager.GetInstance();
        // Drops only identifiers this instance grabbed or stored, and each only once, because the
        // identifier is nulled right after.
        if (m_forquery_unit_master != null)
        {
            // キャッシュデータを破棄.
            cache_mgr.DropObject(m_forquery_unit_master);
            m_forquery_unit_master = null;
            m_unit_master = null;
        }
        if (m_forquery_dish_master != null)
        {
            // キャッシュデータを破棄.
            cache_mgr.DropObject(m_forquery_dish_master);
            m_forquery_dish_master = null;
            m_dish_master = null;
        }
    }

    /// <summary>
    /// データのコピー.
    /// </summary>
    /// <param name="src">コピー元.</param>
    public override void CopyFrom(object src)
    {
        // 基本クラスの処理を呼ぶ.
        base.CopyFrom(src);
        // 自分自信の型を取得.
        System.Type type = src.GetType();
        // Other source types are ignored after the base copy. The m_forquery fields are not
        // copied, so the copy does its own master lookups.
        if (type.Equals(typeof(AppUnitDishUserData)) == true ||
            type.IsSubclassOf(typeof(AppUnitDishUserData)) == true)
        {
            AppUnitDishUserData data = (AppUnitDishUserData)src;
            m_id = data.GetId();
            m_user_id = data.GetUserId();
            m_unit_id = data.GetUnitId();
            m_dish_id = data.GetDishId();
            m_have_made = data.GetHaveMadeId();
        }
    }

    /// <summary>
    /// シリアライズ.
    /// </summary>
    public override aeJson.aeJsonData SerializeToJson()
    {
        aeJson.aeJsonData json = base.SerializeToJson();
        // Uses the same keys UnserializeFrom reads, so a serialized record can be read back
        // through it.
        AppDataUtil.SetLongValue(json, "id", m_id);
        AppDataUtil.SetLongValue(json, "user_id", m_user_id);
        AppDataUtil.SetIntValue(json, "unit_id", m_unit_id);
        AppDataUtil.SetIntValue(json, "dish_id", m_dish_id);
        AppDataUtil.SetIntValue(json, "have_made", m_have_made);
        return json;
    }

    /// <summary>
    /// サーバーから受信したJsonDataからデータを
    /// セットする.
    /// </summary>
    /// <param name="src_data">ソースデータ.</param>
    /// <param name="must_exists">値が無い場合はエラー.</param>
    public override void UnserializeFrom(
        System.Collections.IDictionary src_data,
        AppDataConst.eMustExists must_exists
        )
    {
        // Each key is read under the caller's must_exists rule. Cached master lookups are not
        // reset here, so call ClearCacheData if the unit or dish ID may have changed.
        base.UnserializeFrom(src_data, must_exists);
        m_id = AppDataUtil.GetLongValue(
            src_data, "id", must_exists);
        m_user_id = AppDataUtil.GetLongValue(
            src_data, "user_id", must_exists);
        m_unit_id = AppDataUtil.GetIntValue(
            src_data, "unit_id", must_exists);
        m_dish_id = AppDataUtil.GetIntValue(
            src_data, "dish_id", must_exists);
        m_have_made = AppDataUtil.GetIntValue(
            src_data, "have_made", must_exists);
    }

    /// <summary>
    /// 料理ユニットマスタデータを取得.
    /// </summary>
    /// <returns>
    /// 料理ユニットマスタデータを返す.
    /// </returns>
    /// データを取得するたびに新規確保の実行を行わないように
    /// キャッシュデータにカプセル化してあります.
    public AppUnitMasterData GetUnitMasterData()
    {
        // The identifier doubles as the "already looked up" flag. Once it is set, later calls
        // return m_unit_master without checking m_unit_id again, even after SetUnitId, until the
        // cache is cleared.
        if (m_forquery_unit_master == null)
        {
            // 問い合わせ用.
            AppUnitMasterData id_key = new AppUnitMasterData();
            // A throwaway master object, built only to obtain the cache key for this id.
            id_key.SetId(m_unit_id);
            string cache_id = id_key.GetCacheIdentifier();
            m_forquery_unit_master = cache_id;

            AppCacheDataManager cache_mgr = AppCacheDataManager.GetInstance();
            // Reuses an object already cached under this key; otherwise it queries the object and
            // stores it so later lookups with the same key can share it.
            if (cache_mgr.IsExists(cache_id) == true)
            {
                m_unit_master = (AppUnitMasterData)cache_mgr.GrabObject(cache_id);
            }
            else
            {
                // 料理ユニットマスタデータを取得する.
                m_unit_master = AppDataUtil.QueryUnitMasterData(m_unit_id);
                // キャッシュデータに格納.
                cache_mgr.StoreObject(cache_id, m_unit_master);
            }
        }
        return m_unit_master;
    }

    /// <summary>
    /// 料理マスタデータを取得.
    /// </summary>
    /// <returns>
    /// 料理マスタデータを返す.
    /// </returns>
    /// データを取得するたびに新規確保の実行を行わないように
    /// キャッシュデータにカプセル化してあります.
    public AppDishMasterData GetDishMasterData()
    {
        // Same lazy, cached lookup as GetUnitMasterData, keyed by m_dish_id.
        if (m_forquery_dish_master == null)
        {
            // 問い合わせ用.
            AppDishMasterData id_key = new AppDishMasterData();
            id_key.SetId(m_dish_id);
            string cache_id = id_key.GetCacheIdentifier();
            m_forquery_dish_master = cache_id;

            AppCacheDataManager cache_mgr = AppCacheDataManager.GetInstance();
            if (cache_mgr.IsExists(cache_id) == true)
            {
                m_dish_master = (AppDishMasterData)cache_mgr.GrabObject(cache_id);
            }
            else
            {
                // 料理マスタデータを取得する.
                m_dish_master = AppDataUtil.QueryDishMasterData(m_dish_id);
                // キャッシュデータに格納.
                cache_mgr.StoreObject(cache_id, m_dish_master);
            }
        }
        return m_dish_master;
    }

    /// <summary>
    /// 料理IDデータを取得.
    /// </summary>
    /// <returns>紐付いている料理IDデータを返す.</returns>
    public long GetId()
    {
        return m_id;
    }

    /// <summary>
    /// 料理IDデータをセットする.
    /// </summary>
    /// <param name="id">料理IDデータ.</param>
    public void SetId(long id)
    {
        m_id = id;
    }

    /// <summary>
    /// ユーザーIDを取得.
    /// </summary>
    /// <returns>ユーザーIDを返す.</returns>
    public long GetUserId()
    {
        return m_user_id;
    }

    /// <summary>
    /// ユーザーIDをセットする.
    /// </summary>
    /// <param name="user_id">ユーザーID.</param>
    public void SetUserId(long user_id)
    {
        m_user_id = user_id;
    }

    /// <summary>
    /// 料理ユニットIDを取得.
    /// </summary>
    /// <returns>料理ユニットIDを返す.</returns>
    public int GetUnitId()
    {
        return m_unit_id;
    }

    /// <summary>
    /// 料理ユニットIDをセットする.
    /// </summary>
    /// <param name="unit_id">料理ユニットID.</param>
    public void SetUnitId(int unit_id)
    {
        // Leaves the cached unit master untouched; see GetUnitMasterData.
        m_unit_id = unit_id;
    }

    /// <summary>
    /// 料理ID取得.
    /// </summary>
    /// <returns>料理IDを返す.</returns>
    public int GetDishId()
    {
        return m_dish_id;
    }

    /// <summary>
    /// 料理IDをセットする.
    /// </summary>
    /// <param name="dish_id">料理ID.</param>
    public void SetDishId(int dish_id)
    {
        // Leaves the cached dish master untouched; see GetDishMasterData.
        m_dish_id = dish_id;
    }

    /// <summary>
    /// 作成済みフラグを取得.
    /// </summary>
    /// <returns>作成済みフラグを返す.</returns>
    public int GetHaveMadeId()
    {
        return m_have_made;
    }

    /// <summary>
    /// 作成済みフラグをセットする.
    /// </summary>
    /// <param name="have_made">作成済みフラグ.</param>
    public void SetHaveMadeId(int have_made)
    {
        m_have_made = have_made;
    }
}
