/*
 * Wipes locally cached data in two independent parts, chosen by bit flags. The asset part cleans
 * the asset bundle cache, then creates, initializes and deletes a temporary web view object. The
 * database part clears in-memory caches, resets the stored table dates, drops user and master
 * tables from the local database, compacts it and creates minimal master data. CacheClear does
 * this synchronously, while CacheClearWithCoroutine does the same work and then notifies a
 * callback. DropMasterTable decides, by table name, whether to drop a table, delete rows from it
 * or keep it.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

using aeLocalDb;

/// <summary>
/// キャッシュクリア.
/// </summary>
public class AppCacheClear
{
    /// <summary>
    /// アセット削除フラグ.
    /// </summary>
    public const int CDFLG_ASSET = 0x01;

    /// <summary>
    /// データベース削除フラグ.
    /// </summary>
    public const int CDFLG_DATABASE = 0x02;

    /// <summary>
    /// 全てのフラグ.
    /// </summary>
    public const int CDFLG_ALL = 0x7f;

    /// <summary>
    /// 削除.
    /// </summary>
    /// <param name="cache_del_flg">削除フラグ.</param>
    public static void CacheClear(int cache_del_flg = CDFLG_ALL)
    {
        // Flags are tested with bitwise AND. The default CDFLG_ALL (0x7f) has both 0x01 and 0x02
        // set, so both parts run, while passing CDFLG_DATABASE alone skips the asset part.
        aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
        if ((cache_del_flg & CDFLG_ASSET) != 0)
        {
            AppAssetBundleManager.GetInstance().CleanCache();
            // The temporary object exists only for the Init call and is deleted right after it.
            WebViewObject web_view_object = aeGameObject.Create("__webview_forcacheclear__").AddComponent<WebViewObject>();
            web_view_object.Init(null, true);
            aeGameObject.Delete(web_view_object.gameObject);
        }
        
        if ((cache_del_flg & CDFLG_DATABASE) != 0)
        {
            AppCacheDataManager.GetInstance().ClearCache();
            AppLocalize.GetInstance().ClearCache();
            AppApplicationManager.ClearUserDataCache();

            // User table dates are cleared and saved before the user tables themselves are
            // dropped.
            AppNetDataContainer.GetInstance().ClearUserTableDate();
            AppNetDataContainer.GetInstance().SaveDbNetData();
            
            Dictionary<string, AppRequestUserTables.eUserTableType> user_table_dict = AppRequestUserTables.GetUserTableDict();
            foreach (var param in user_table_dict)
            {
                var table_name = param.Key;
                // Each drop runs in its own transaction. The finally block ends the transaction
                // even when DropTable throws, and the exception then leaves the loop.
                try
                {
                    local_db_manager.BeginTransaction();
                    local_db_manager.DropTable(table_name);
                }
                finally
                {
                    local_db_manager.EndTransaction();
                }
            }

            // Uses whichever date dictionary has more entries, so the longer list of table names
            // drives the drops. For example, 3 entries in dict 2 and 5 in dict 1 picks dict 1,
            // while a tie keeps dict 2.
            var table_dict = AppNetDataContainer.GetInstance().GetTableDateDict2();
            if (table_dict.Count < AppNetDataContainer.GetInstance().GetTableDateDict1().Count)
                table_dict = AppNetDataContainer.GetInstance().GetTableDateDict1();
            // The table names are copied before the dates are cleared and saved below.
            table_dict = new Dictionary<string, string>(table_dict);

            // Both date dictionaries are cleared and saved before any master table is dropped, and
            // the loop below reads only the copy.
            AppNetDataContainer.GetInstance().ClearTableDate1();
            AppNetDataContainer.GetInstance().ClearTableDate2();
            AppNetDataContainer.GetInstance().SaveDbNetData();
            foreach (var data in table_dict)
            {
                var table_name = data.Key;
                DropMasterTable(table_name);
            }

            // Compaction runs once, after every drop, and minimal master data is created only
            // after it.
            local_db_manager.Vaccum();
            AppApplicationManager.CreateMinimumMasterData();
        }
    }

    /// <summary>
    /// 削除.
    /// </summary>
    /// <param name="callback">終了時コールバック.</param>
    /// <param name="cache_del_flg">削除フラグ.</param>
    /// <returns>コルーチン.</returns>
    public static IEnumerator CacheClearWithCoroutine(AppCacheClearCallback callback, int cache_del_flg = CDFLG_ALL)
    {
        // All work runs on the first MoveNext, before the single yield break, so none of it is
        // spread over frames. The callback must not be null, or the final call throws.
        aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
        if ((cache_del_flg & CDFLG_ASSET) != 0)
        {
            AppAssetBundleManager.GetInstance().CleanCache();
            WebViewObject web_view_object = aeGameObject.Create("__webview_forcacheclear__").AddComponent<WebViewObject>();
            web_view_object.Init(null, true);
            aeGameObject.Delete(web_view_object.gameObject);
        }

        if ((cache_del_flg & CDFLG_DATABASE) != 0)
        {
            AppCacheDataManager.GetInstance().ClearCache();
            AppLocalize.GetInstance().ClearCache();
            AppApplicationManager.ClearUserDataCache();

            AppNetDataContainer.GetInstance().ClearUserTableDate();
            AppNetDataContainer.GetInstance().SaveDbNetData();

            Dictionary<string, AppRequestUserTables.eUserTableType> user_table_dict = AppRequestUserTables.GetUserTableDict();
            // A null user table dictionary skips the drop loop and goes straight to the master
            // tables.
            if (user_table_dict != null)
            {
                foreach (var param in user_table_dict)
                {
                    var table_name = param.Key;
                    try
                    {
                        local_db_manager.BeginTransaction();
                        local_db_manager.DropTable(table_name);
                    }
                    finally
                    {
                        local_db_manager.EndTransaction();
                    }
                }
            }

            var table_dict = AppNetDataContainer.GetInstance().GetTableDateDict2();
            if (table_dict.Count < AppNetDataContainer.GetInstance().GetTableDateDict1().Count)
                table_dict = AppNetDataContainer.GetInstance().GetTableDateDict1();
            table_dict = new Dictionary<string, string>(table_dict);

            AppNetDataContainer.GetInstance().ClearTableDate1();
            AppNetDataContainer.GetInstance().ClearTableDate2();
            AppNetDataContainer.GetInstance().SaveDbNetData();
            foreach (var data in table_dict)
            {
                var table_name = data.Key;
                DropMasterTable(table_name);
            }

            local_db_manager.Vaccum();
            AppApplicationManager.CreateMinimumMasterData();
        }
        // Reached only after both parts have finished. If any step throws, the callback is never
        // called.
        callback.CacheClearDone();
        yield break;
    }

    /// <summary>
    /// マスタテーブル削除.
    /// </summary>
    /// <param name="table_name">テーブル名.</param>
    private static void DropMasterTable(string table_name)
    {
        // The 'scheme' table loses every row except those whose tablename is 'const', the 'const'
        // table is left untouched, and any other name is dropped. So 'const' and its scheme rows
        // survive a full clear.
        aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
        if ("scheme".Equals(table_name))
        {
            string sql = "DELETE FROM scheme WHERE tablename<>'const'";
            try
            {
                local_db_manager.BeginTransaction();
                local_db_manager.Execute(sql, table_name, null, true);
            }
            finally
            {
                local_db_manager.EndTransaction();
            }
        }
        else if ("const".Equals(table_name))
        {
        }
        else
        {
            try
            {
                local_db_manager.BeginTransaction();
                local_db_manager.DropTable(table_name);
            }
            finally
            {
                local_db_manager.EndTransaction();
            }
        }
    }
}
