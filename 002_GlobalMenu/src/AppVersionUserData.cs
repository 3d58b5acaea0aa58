/*
 * Keeps the user's data version record: IDs, the app version as an integer scaled by 100, and a
 * nested master data version object. UnserializeFrom reads the version as a float and rounds it to
 * hundredths, and SerializeToJson writes it back as a two-decimal string. The nested object is
 * read from and written to its own master_vers JSON entry. It is created once in the constructor
 * and reused by Clear, CopyFrom and UnserializeFrom.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ユーザーデータ(データバージョン)を管理する.
/// </summary>
/// 全般共通です.
public class AppVersionUserData : AppUserDataBase
{
    private long m_id; // データバージョンID.
    private long m_user_id; // ユーザーID.
    private int m_app_version; // バージョン (int型にして100倍してあり、0.01刻みを小数点2桁表示にするので注意!).
    /// <summary>
    /// InnerClear calls Clear on this object without a null check, so it must be non-null whenever
    /// InnerClear runs.
    /// </summary>
    private AppMasterVersMasterData m_master_vers; // マスターデータの更新バージョン.

    /// <summary>
    /// コンストラクタ.
    /// </summary>
    public AppVersionUserData()
    {
        // Must come before InnerClear, which clears this object.
        m_master_vers = new AppMasterVersMasterData();
        InnerClear();
    }

    /// <summary>
    /// 破棄.
    /// </summary>
    public override void Dispose()
    {
        // データクリアー.
        InnerClear();
        // Nulled only after InnerClear has finished with it.
        m_master_vers = null;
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
        m_app_version = 0;
        m_master_vers.Clear();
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
        if (type.Equals(typeof(AppVersionUserData)) == true ||
            type.IsSubclassOf(typeof(AppVersionUserData)) == true)
        {
            AppVersionUserData data = (AppVersionUserData)src;
            m_id = data.GetId();
            m_user_id = data.GetUserId();
            m_app_version = data.GetAppVersion();
            // Copies into the existing nested object instead of taking the source's reference.
            m_master_vers.CopyFrom(data.GetMasterVers());
        }
    }

    /// <summary>
    /// シリアライズ.
    /// </summary>
    public override aeJson.aeJsonData SerializeToJson()
    {
        aeJson.aeJsonData json = base.SerializeToJson();
        AppDataUtil.SetLongValue(json, "id", m_id);
        AppDataUtil.SetLongValue(json, "user_id", m_user_id);

        // 浮動小数点になおしてから.
        // 小数点以下は2桁で文字列化する.
        string app_version_str = (m_app_version / 100f).ToString("0.00");
        AppDataUtil.SetStringValue(json, "app_version", app_version_str);

        // マスターデータの更新バージョン.
        {
            // The nested object's own JSON goes under master_vers and replaces any value already
            // there.
            aeJson.aeJsonData master_vers_json = m_master_vers.SerializeToJson();
            // 上書き確定.
            AppDataUtil.SetJsonValue(json, "master_vers", master_vers_json);
        }
        return json;
    }

    /// <summary>
    /// サーバーから受信したJsonDataからデータをセットする.
    /// </summary>
    /// <param name="src_data">ソースデータ.</param>
    /// <param name="must_exists">値が無い場合はエラー.</param>
    public override void UnserializeFrom(System.Collections.IDictionary src_data,
        AppDataConst.eMustExists must_exists)
    {
        base.UnserializeFrom(src_data, must_exists);
        m_id = AppDataUtil.GetLongValue(
            src_data, "id", must_exists);
        m_user_id = AppDataUtil.GetLongValue(
            src_data, "user_id", must_exists);

        // 浮動小数点の誤差でInt値に変更したときにずれが起きないように四捨五入する.
        m_app_version = (int)System.Math.Round(AppDataUtil.GetFloatValue(
            src_data, "app_version", must_exists) * 100f);

        // マスターデータの更新バージョン.
        // JSONデータとしての存在チェック.
        IDictionary master_vers_src = AppDataUtil.GetDictionaryValue(
            src_data, "master_vers", must_exists);
        // When master_vers is missing and must_exists is not True, the nested data from before is
        // kept as it is.
        if (master_vers_src != null)
        {
            // クリアしてから値を格納.
            m_master_vers.Clear();
            // 値の格納.
            AppDataConst.eMustExists must_exists_master_vers = must_exists;
            // Cleared just before this, so the nested object is filled starting from its cleared
            // state and not from an earlier read.
            m_master_vers.UnserializeFrom(master_vers_src, must_exists_master_vers);
        }
        else
        {
            // データが入ってこないと困る.
            if (must_exists == AppDataConst.eMustExists.True)
            {
                // クリアー.
                m_master_vers.Clear();
            }
        }
    }

    // ステータス.

    /// <summary>
    /// データバージョンIDを取得.
    /// </summary>
    /// <returns>データバージョンIDを返す.</returns>
    public long GetId()
    { return m_id; }
    /// <summary>
    /// データバージョンIDをセットする.
    /// </summary>
    /// <param name="id">データバージョンID.</param>
    public void SetId(long id)
    { m_id = id; }

    /// <summary>
    /// ユーザーIDを取得.
    /// </summary>
    /// <returns>ユーザーIDを返す.</returns>
    public long GetUserId()
    { return m_user_id; }
    /// <summary>
    /// ユーザーIDをセットする.
    /// </summary>
    /// <param name="user_id">ユーザーID.</param>
    public void SetUserId(long user_id)
    { m_user_id = user_id; }

    /// <summary>
    /// バージョンを取得.
    /// </summary>
    /// <returns>バージョンを返す.</returns>
    public int GetAppVersion()
    { return m_app_version; }
    /// <summary>
    /// バージョンをセットする.
    /// </summary>
    /// <param name="app_version">バージョン.</param>
    public void SetAppVersion(int app_version)
    { m_app_version = app_version; }

    /// <summary>
    /// マスターデータの更新バージョンを取得.
    /// </summary>
    /// <returns>マスターデータの更新バージョンを返す.</returns>
    public AppMasterVersMasterData GetMasterVers()
    { return m_master_vers; }
    /// <summary>
    /// マスターデータの更新バージョンをセットする.
    /// </summary>
    /// <param name="master_vers">マスターデータの更新バージョン.</param>
    public void SetMasterVers(AppMasterVersMasterData master_vers)
    { m_master_vers = master_vers; }
}
