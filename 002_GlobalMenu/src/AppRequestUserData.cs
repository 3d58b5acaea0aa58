	/*
	 * Fetches user data from the server and writes it to the local database, either as a full
	 * fetch or as a diff against stored update dates. Create sends the table list, and when the
	 * reply arrives, DoneHandle starts SyncUserData as a coroutine whose object survives scene
	 * loads. The coroutine works inside database transactions: it stores last-update dates and the
	 * player ID, writes or merges the user tables and waits for the database to finish. It then
	 * initializes the resource manager and instance data. Only inside the final EndTransaction
	 * callback does it reset the error and call the base DoneHandle. When a full reply lacks
	 * user_data, the full request fetches again for a fixed set of tables, and its verify mode
	 * stops after the write.
	 */
	using UnityEngine;
	using aeJson;
	using aeLocalDb;

	using System;
	using System.Collections;
	using System.Collections.Generic;

    /// <summary>
    /// ユーザデータリクエスト
    /// </summary>
    public class AppUserDataRequest : AppHttpRequestBase
    {
        /// <summary>
        /// Built lazily by the MakeUserDataRequestParam methods. While the list is non-null those
        /// methods return at once, so the first one called decides which tables are requested.
        /// </summary>
        List<Dictionary<string, string>> m_table_list = null;  // テーブルリストDictionaryの配列

        /// <summary>
        /// Holds the running sync coroutine; the final callback clears it.
        /// </summary>
        aeCoroutine m_coroutine;

        /// <summary>
        /// When true, SyncUserData stops after writing the tables and never reaches the resource
        /// initialization or the base DoneHandle call.
        /// </summary>
        private bool m_verify_mode = false; // 署名モードかどうか

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public AppUserDataRequest()
        {
        }

        public override void Dispose()
        {
            // The list is emptied and dropped before the base cleanup; a later Create would
            // rebuild it for all tables.
            if (m_table_list != null) {
                m_table_list.Clear();
                m_table_list = null;
            }

            base.Dispose();
        }
		
		/// <summary>
		/// ユーザデータリクエストのパラメータを作成する.
		/// </summary>
        public void MakeUserDataRequestParam()
        {
            if( m_table_list != null )
            {
                return;
            }

            m_table_list = new List<Dictionary<string, string>>();
            List<Dictionary<string, string>> ref_table_list = m_table_list;
            
            Dictionary<string, AppRequestUserTables.eUserTableType> user_table_dic = AppRequestUserTables.GetUserTableDict();
            foreach( KeyValuePair<string, AppRequestUserTables.eUserTableType> table in user_table_dic )
            {
                string table_name = table.Key;
                
                Dictionary<string, string> table_dic = new Dictionary<string, string>();
                table_dic["table_name"] = table_name;
                // Every table is requested with an empty last_update_date, unlike the diff
                // request, which sends the stored dates.
                table_dic["last_update_date"] = "";
                
                ref_table_list.Add(table_dic);
            }
        }

        /// <summary>
        /// 取得したいテーブルを指定して、ユーザーデータリクエストのパラメータを作成する.
        /// </summary>
        /// <param name="table_names">取得するテーブル名の配列</param>
        public void MakeUserDataRequestParamSpecific( string[] table_names )
		{
			if( m_table_list != null )
			{
				return;
			}
			
			// Each name becomes one entry with an empty last_update_date; an empty array gives an
			// empty table list.
			m_table_list = new List<Dictionary<string, string>>();
			List<Dictionary<string, string>> ref_table_list = m_table_list;
            
			foreach( string table_name in table_names )
			{
				Dictionary<string, string> table_dic = new Dictionary<string, string>();
				table_dic["table_name"] = table_name;
				table_dic["last_update_date"] = "";
				
				ref_table_list.Add(table_dic);
			}
		}

        /// <summary>
        /// 署名モードが有効かどうかをセットする
        /// </summary>
        /// <param name="verify_mode">署名モードが有効かどうか.</param>
        public void SetVerifyMode(bool verify_mode)
        {
            m_verify_mode = verify_mode;
        }

        /// <summary>
        /// リクエストをジョブ登録する.
        /// </summary>
        /// <param name="response">レスポンスデータを受け取るレスポンスInstance</param>
        /// <param name="without_run">キューにジョブを追加するだけで、直接実行しないフラグ</param>
        public override void Create(AppHttpResponseBase response, bool without_run = false)
        {
            Dictionary<string, object> param_dic = new Dictionary<string, object>();
            
            this.SetupRequestCommonParams(param_dic);

            // Builds the full list only if no list exists yet, so a list made earlier by
            // MakeUserDataRequestParamSpecific is kept.
            if (m_table_list == null) {
				//指定のないユーザデータはすべてのデータを満遍なく更新.
                MakeUserDataRequestParam();
            }

            param_dic["table_list"] = m_table_list;

            Create(response, "/getUserData/get_user_data", param_dic, without_run);
        }

        /// <summary>
        /// ユーザデータを同期します.
        /// </summary>
        /// <param name="data">ゲームサーバから返却されたデータ</param>
        /// <returns>IEnumerator</returns>
        IEnumerator SyncUserData(object data)
        {
            AppDataConst.eMustExists must_exists = AppDataConst.eMustExists.False;

            // The direct cast throws if data is not aeJsonData; DoneHandle passes the reply data
            // here unchanged.
            aeJsonData object_data = (aeJsonData)data;
            aeLocalDbManager db_manager = aeLocalDbManager.GetInstance();

            // ユーザーデータ取得処理.
            if( object_data.IsExistProperty("user_data") == true )
            {
                aeJsonData user_data = object_data["user_data"];
                // This transaction stays open until the EndTransaction call after the table
                // writes.
                db_manager.BeginTransaction();

                // 最終更新時間をデータベースへ登録する.
                AppNetDataContainer net_data_container = AppNetDataContainer.GetInstance();
                if( object_data.IsExistProperty("last_update_date_map") == true )
                {
                    aeJsonData last_update_date_map = object_data["last_update_date_map"];

                    // The 'all' date is stored as the date for the key user_data, and null entries
                    // are removed from the map before it is saved.
                    if( last_update_date_map.IsExistProperty("all") == true )
                    {
                        string date = AppDataUtil.GetStringValue(last_update_date_map, "all", must_exists);

                        net_data_container.SetUserTableDate("user_data", date);

                        db_manager.Update();

                        // 最終更新リストからnullは削除する.
                        this.RemoveNullFromLastModifiedMap(last_update_date_map);
                    }

                    // 最終更新時間をデータベースに登録する.
                    net_data_container.SetLastModifiedDateMap(last_update_date_map);
                    // Saved whether or not 'all' was present; db_manager.Update follows each batch
                    // of writes.
                    net_data_container.SaveDbNetData();

                    db_manager.Update();
                }

                // ネットデータ.
                if( user_data.IsExistProperty("user_account") == true )
                {
                    aeJsonData user_account = user_data["user_account"];

	                if( user_account.IsExistProperty("player_id") == true )
	                {
	                    // Written only when user_account has player_id; SaveDbNetData runs either
	                    // way once user_account exists.
	                    net_data_container.SetPlayerId(AppDataUtil.GetStringValue(user_account, "player_id", must_exists));
	                }
                	net_data_container.SaveDbNetData();
                }

                db_manager.Update();

                // ユーザデータ.
                AppRequestUserTables.UnserializeUserData(user_data);

                // テーブルへ登録.
                foreach( string table_name in user_data.GetKeyList() )
                {
                    // プレイヤー情報.
                    if( string.Equals(table_name, "user_account") == true )
                    {
                        // Only tables present in the reply are saved, with one SaveDb call per
                        // known table name; other keys are ignored.
                        AppApplicationManager.GetUserDataInstance().SaveDb(AppApplicationManager.APP_USER_DATA_TABLENAME_USER);
                    }

                    // プレイヤーステータス情報.
                    if( string.Equals(table_name, "user_status") == true )
                    {
                        AppApplicationManager.GetUserDataInstance().SaveDb(AppApplicationManager.APP_USER_DATA_TABLENAME_STATUS);
                    }

                    // キャラクター所持情報.
                    if( string.Equals(table_name, "user_unit") == true )
                    {
                        AppApplicationManager.GetUserDataInstance().SaveDb(AppApplicationManager.APP_USER_DATA_TABLENAME_UNIT);
                    }

                    // アビリティ所持情報.
                    if( string.Equals(table_name, "user_ability") == true )
                    {
                        AppApplicationManager.GetUserDataInstance().SaveDb(AppApplicationManager.APP_USER_DATA_TABLENAME_ABILITY);
                    }
                }

				// DB反映を行う.
                int index = 0;
                // Update returns true once the writes are done. Each pass yields one frame
                // whichever branch is taken, so the loop waits frame by frame.
                while( db_manager.Update() == false )
                {
                    if( (1f / 30 * index) > 0.016667f )
	                {
	                    yield return null;
	                }
	                else
	                {
	                	yield return null;
					}

                    ++index;
                }

                // Clearing the cache in the callback drops cached user data only after the
                // transaction has ended.
                db_manager.EndTransaction( () =>
                {
                    // ユーザーデータリスナー呼び出し.
                    AppApplicationManager.ClearUserDataCache();
                });
            }
            else
            {
                //キャッシュがなかった場合はサーバから取得する.
                Dictionary<string, object> param_dic = new Dictionary<string, object>();
                // Reached when the reply has no user_data; a second request is sent for a fixed
                // list of tables.
                this.SetupRequestCommonParams(param_dic);

                // 取得したいテーブルを指定して取得する.
                string[] fields = {
                    "last_update_date_map"
                    ,"user_data"
                    , "user_account"
                    , "user_status"
                    , "user_unit"
                    , "user_ability"
                };
                // Set to null first because MakeUserDataRequestParamSpecific makes no change while
                // a list already exists.
                m_table_list = null;
                this.MakeUserDataRequestParamSpecific(fields);
                param_dic["table_list"] = m_table_list;

                // Keeps the same listener; the reply comes back through DoneHandle and starts a new
                // sync.
                Create(m_response_listener, "/getUserData/get_user_data", param_dic, false);
                // The coroutine ends here without calling the base handler; that happens when the
                // second reply runs its own sync.
                yield break;
            }

            // 署名モードの場合はここで止める
            if (m_verify_mode == true) {
                yield break;
            }

            // リソースマネージャー初期化.
            AppApplicationManager.GetResManager().Init();
            // Polled once per frame until the resource manager reports it has finished; instance
            // data follows the same pattern.
            while( AppApplicationManager.GetResManager().IsInitializing() == true )
            {
                yield return null;
            }
            
            // インスタンスデータ初期化.
            AppApplicationManager.InitInstanceData();
            while( AppApplicationManager.IsInitializingInstanceData() == true )
            {
                yield return null;
            }

            // The error is set to S0000 before the base handler runs, so the finish event reports
            // success once the sync completes.
            db_manager.EndTransaction( () =>
            {
                // エラー状態初期化.
                this.m_error = aeHttpResult.eCode.S0000.ToString();
                m_coroutine = null;

                // サーバからユーザデータ取得リクエスト終了イベントを送信する
                base.DoneHandle(data);
            });
        }

        /// <summary>
        /// 最終更新リストから値が null のテーブルを取り除く.
        /// </summary>
        /// <param name="last_update_date_map">テーブル名→最終更新日時</param>
        private void RemoveNullFromLastModifiedMap(aeJsonData last_update_date_map)
        {
            // Removes each key whose value is missing or is not JSON, so only real dates are
            // stored.
            foreach( string key in last_update_date_map.GetKeyList() )
            {
                aeJsonData date = last_update_date_map[key];
                if( (object)date == null || date.GetJsonType() == aeJsonData.eType.NotJson )
                {
                    last_update_date_map.Remove(key);
                }
            }
        }

        protected override void DoneHandle(object data)
        {
            // The base handler is not called here; SyncUserData calls it at its end, or the
            // follow-up request does.
            m_coroutine = aeCoroutine.Execution(this.SyncUserData(data));
            // Keeping the coroutine's object alive across scene loads lets the sync finish even if
            // the scene changes meanwhile.
            aeGameObject.DontDeleteOnLoad(m_coroutine.GetGameObject());
        }
    }

    /// <summary>
    /// ユーザデータの差分リクエスト.
    /// </summary>
    public class AppUserDiffDataRequest : AppHttpRequestBase
    {
        /// <summary>
        /// Rebuilt on every Create from the stored date for each table.
        /// </summary>
        List<Dictionary<string, string>> m_table_list = null;    // テーブルリストDictionaryの配列

        aeCoroutine m_coroutine;

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public AppUserDiffDataRequest()
        {
        }

        /// <summary>
        /// リソース解放.
        /// </summary>
        public override void Dispose()
        {
            if (m_table_list != null) {
                m_table_list.Clear();
                m_table_list = null;
            }

            base.Dispose();
        }
		
		/// <summary>
		/// ユーザデータリクエストのパラメータを作成する.
		/// </summary>
        public void MakeUserDataRequestParam()
        {
            if( m_table_list != null )
            {
                // Unlike the full request, this rebuilds the list on each call, so dates saved by
                // a previous sync are picked up.
                m_table_list.Clear();
            }
            else
            {
                m_table_list = new List<Dictionary<string, string>>();
            }

            AppNetDataContainer net_data_container = AppNetDataContainer.GetInstance();
            List<Dictionary<string, string>> ref_table_list = m_table_list;
            
            Dictionary<string, AppRequestUserTables.eUserTableType> user_table_dic = AppRequestUserTables.GetUserTableDict();
            foreach( KeyValuePair<string, AppRequestUserTables.eUserTableType> table in user_table_dic )
            {
                string table_name = table.Key;
                string date = net_data_container.GetUserTableDate(table_name);
                
                Dictionary<string, string> table_dic = new Dictionary<string, string>();
                table_dic["table_name"] = table_name;
                
                if( date == null )
                {
                    // A table with no stored date is sent with the Unix epoch start, the earliest
                    // possible last update date.
                    table_dic["last_update_date"] = "1970-01-01 00:00:00";
                }
                else
                {
                    table_dic["last_update_date"] = date;
                }
                
                ref_table_list.Add(table_dic);
            }
        }

        /// <summary>
        /// リクエストをジョブ登録する.
        /// </summary>
        /// <param name="response">レスポンスデータを受け取るレスポンスInstance</param>
        /// <param name="without_run">キューにジョブを追加するだけで、直接実行しないフラグ</param>
        public override void Create(AppHttpResponseBase response, bool without_run = false)
        {
            Dictionary<string, object> param_dic = new Dictionary<string, object>();
            
            this.SetupRequestCommonParams(param_dic);
            this.MakeUserDataRequestParam();
            param_dic["table_list"] = m_table_list;

            Create(response, "/getDiff/get_data", param_dic, without_run);
        }

        /// <summary>
        /// ユーザデータを同期する.
        /// </summary>
        /// <param name="data">ゲームサーバから返却されたデータ</param>
        IEnumerator SyncUserData(object data)
        {
            aeJsonData object_data = (aeJsonData)data;
            aeLocalDbManager db_manager = aeLocalDbManager.GetInstance();

            if( object_data.IsExistProperty("last_update_date_map") == true )
            {
                AppDataConst.eMustExists must_exists = AppDataConst.eMustExists.False;
                aeJsonData last_update_date_map = object_data["last_update_date_map"];
                
                // 最終更新時間をデータベースヘ登録する.
                AppNetDataContainer net_data_container = AppNetDataContainer.GetInstance();
                // A transaction is opened only when the map is present; the Update call after this
                // block runs in both cases.
                db_manager.BeginTransaction();

                // The count is worked out but not used afterwards. The dates in the map are
                // stored as in the full sync, so the next diff request sends them.
                long no_version_cnt = 0;
                foreach( string key in last_update_date_map.GetKeyList() )
                {
                    string date = AppDataUtil.GetStringValue(last_update_date_map, key, must_exists);

                    if(net_data_container.GetUserTableDate(key) == date)
                    {
                        no_version_cnt++;
                    }
                }
                net_data_container.SetLastModifiedDateMap(last_update_date_map);
                net_data_container.SaveDbNetData();
            }
            
            db_manager.Update();
            
            if( object_data.IsExistProperty("user_data") == true )
            {
                db_manager.BeginTransaction();
                
                // user_base is read alongside user_data and passed to CopyPlayer and CopyStatus.
                aeJsonData user_base = object_data["user_base"];
                aeJsonData user_data = object_data["user_data"];

                // ネットデータ.
                if( user_data.IsExistProperty("user_account") == true )
                {
                    aeJsonData user_account = user_data["user_account"];

                    AppNetDataContainer net_data_container = AppNetDataContainer.GetInstance();
                    // Here player_id is read as required, while the full sync reads it only when
                    // present.
                    net_data_container.SetPlayerId(AppDataUtil.GetStringValue(user_account, "player_id", AppDataConst.eMustExists.True));
                    net_data_container.SaveDbNetData();
                }
                
                //現在のユーザーデータを取得.
                AppUserData current_user_data = AppApplicationManager.GetUserDataInstance();
                // The reply is deserialized into a separate AppUserData and merged into the
                // current instance, so entries the merge matches keep their existing objects,
                // updated through CopyFrom.
                AppUserData user_data_new = new AppUserData();
                user_data_new.Deserialize(user_data);
                AppUserData user_data_update = current_user_data;
                
                // プレイヤー情報.
                user_data_update.CopyPlayer(user_data_new.GetPlayerRaw(), user_base);
                user_data_update.SaveDb(AppApplicationManager.APP_USER_DATA_TABLENAME_USER);

                // プレイヤーステータス情報.
                user_data_update.CopyStatus(user_data_new.GetPlayerStatus(), user_base);
                user_data_update.SaveDb(AppApplicationManager.APP_USER_DATA_TABLENAME_STATUS);

                // キャラクター所持情報.
                List<AppUnitUserData> unit_list_new = user_data_new.GetUnitList();
                List<AppUnitUserData> unit_list = user_data_update.GetUnitList();
                // Walks both lists once and compares only the entry at idx. A match is updated in
                // place, an unmatched new entry is inserted at idx, and leftovers past idx are
                // removed. Example: current [A,B,C] and new [A,C,D]. A matches; C is inserted
                // before B, then D before B; B and the old C are then removed, leaving [A, new C,
                // D].
                int idx = 0;
                for (int i=0; i<unit_list_new.Count; ++i)
                {
                    bool finded = false;
                    while( idx < unit_list.Count)
                    {
                        AppUnitUserData ref_data = unit_list[idx];
                        ++idx;
                        if (unit_list_new[i].GetUserUnitId() == ref_data.GetUserUnitId() )
                        {
                            // 更新
                            ref_data.CopyFrom(unit_list_new[i]);
                            finded = true;
                            break;
                        }
                        else
                        {
                            // Undoes the increment so the unmatched current entry stays at idx for
                            // comparison with the next new entry.
                            idx--;
                            break;
                        }
                    }
                    if (finded == false)
                    {
                        // 追加
                        unit_list.Insert(idx, unit_list_new[i]);
                        idx++;
                    }
                }
                // 余っている場合は削除
                while( idx < unit_list.Count)
                {
                    // Removing at the same index repeatedly shrinks the list until idx equals
                    // Count.
                    unit_list.RemoveAt(idx);
                }

                user_data_update.SaveDb(AppApplicationManager.APP_USER_DATA_TABLENAME_UNIT);

                // アビリティ所持情報.
                List<AppAbilityUserData> ability_list_new = user_data_new.GetAbilityList();
                List<AppAbilityUserData> ability_list = user_data_update.GetAbilityList();
                // The same merge as for units, keyed by user ability ID.
                int ability_idx = 0;
                for (int i=0; i<ability_list_new.Count; ++i)
                {
                    bool finded = false;
                    while( ability_idx < ability_list.Count)
                    {
                        AppAbilityUserData ability_data_new = ability_list_new[i];
                        AppAbilityUserData ref_data = ability_list[ability_idx];
                        ++ability_idx;
                        if (ability_data_new.GetUserAbilityId() == ref_data.GetUserAbilityId() )
                        {
                            // 更新
                            ref_data.CopyFrom(ability_data_new);
                            finded = true;
                            break;
                        }
                        else
                        {
                            ability_idx--;
                            break;
                        }
                    }
                    if (finded == false)
                    {
                        // 追加
                        ability_list.Insert(ability_idx, ability_list_new[i]);
                        ability_idx++;
                    }
                }
                // 余っている場合は削除
                while( ability_idx < ability_list.Count)
                {
                    ability_list.RemoveAt(ability_idx);
                }
                user_data_update.SaveDb(AppApplicationManager.APP_USER_DATA_TABLENAME_ABILITY);
                
                // DB反映待ち
                bool is_finish = false;
                // Unlike the full sync, this yields one frame after every Update call, including
                // the one that returns true.
                while(is_finish == false)
                {
                    is_finish = db_manager.Update();
                    yield return null;
                }

                db_manager.EndTransaction();
            }
            
            // リソースマネージャー初期化.
            AppApplicationManager.GetResManager().Init();
            // Runs even when the reply had no user_data, so resources and instance data are
            // initialized on every diff reply.
            while( AppApplicationManager.GetResManager().IsInitializing() == true )
            {
                yield return null;
            }
            
            // インスタンスデータ初期化.
            AppApplicationManager.InitInstanceData();
            while( AppApplicationManager.IsInitializingInstanceData() == true )
            {
                yield return null;
            }

            // ユーザーデータ反映.
            AppApplicationManager.GetUserDataInstance().SolveObjectsReference();

            // The finish event and listener run only after the transaction closes. The error is
            // reset to success, as in the full sync.
            db_manager.EndTransaction( () =>
            {
                // ユーザーデータリスナー呼び出し.
                AppApplicationManager.ClearUserDataCache();
                
                // エラー状態初期化.
                this.m_error = aeHttpResult.eCode.S0000.ToString();
                m_coroutine = null;
                
                // サーバからユーザ差分データ取得リクエスト終了イベントを送信する
                base.DoneHandle(data);
            } );
        }
        
        protected override void DoneHandle(object data)
        {
            // Same hand-off as the full request: the base handler runs only from the coroutine's
            // final callback.
            m_coroutine = aeCoroutine.Execution(this.SyncUserData(data));
            aeGameObject.DontDeleteOnLoad(m_coroutine.GetGameObject());
        }
        
    }
