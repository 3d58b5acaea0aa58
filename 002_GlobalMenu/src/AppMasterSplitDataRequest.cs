/*
 * Downloads one master table in blocks, chaining a new request for the next block while
 * return_total_count is below total_count. Create makes this object its own response listener and
 * keeps the caller's listener aside, so each block first passes through Done. On the first block,
 * Done compares the server records with the local database to choose between full replacement and
 * patching. When patching, it derives id ranges to delete from the gaps between returned ids. The
 * mode and the last open range are copied into the next request, and the caller's Done runs once,
 * with the final block or an error.
 */
using System.Collections;
using System.Collections.Generic;
using aeJson;
using aeLocalDb;

/// <summary>
/// マスターデータリクエスト.
/// </summary>
public class AppMasterSplitDataRequest : AppMasterDataBaseRequest, AppHttpResponseBase
{
	//	メンバ変数定義:
	//********************************
	protected AppHttpResponseBase m_override_response_listener;			// オーバーライド用レスポンスリスナー
	
	//	メソッド定義:
	//********************************
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public AppMasterSplitDataRequest() : base()
	{
	}

	/// <summary>
	/// 廃棄処理
	/// このオブジェクト自体は消さないで内部で保持しているアイテムを廃棄する
	/// </summary>
	override public void Dispose()
	{
		//	継承元の処理を呼ぶ
		base.Dispose();
	}
	
	/// <summary>
	/// レコードオフセットの設定
	/// </summary>
	/// <param name="record_offset">Record offset.</param>
	public void SetRecordOffset(int record_offset)
	{
		// Done sets this to the previous block's return_total_count when chaining. Any value above
		// 0 also makes Create switch off the updating indicator.
		m_record_offset = record_offset;
	}
	
	/// <summary>
	/// レコードオフセットの取得
	/// </summary>
	/// <returns>The record offset.</returns>
	public int GetRecordOffset()
	{
		return m_record_offset;
	}
	
	//**
	//****************************************************************
	/// <summary>
	/// リクエストを作成1
	/// 他のハンドラで追加のパラメータとか設定したいとき用
	/// </summary>
	/// <param name="response">結果を受信するインスタンス.</param>
	/// <param name="without_run">すぐ実行するかどうか.</param>
	override public void Create(AppHttpResponseBase response, bool without_run = false)
	{
		Dictionary<string, object> param_dict = new Dictionary<string, object>();
		SetupRequestCommonParams(param_dict);
		// Only the first table list entry's table_name is sent, so the list must be non-empty and
		// that entry must hold the key.
		param_dict["table_name"] = m_table_list[0]["table_name"];
		param_dict["offset"] = m_record_offset;
		//	指定オフセット値が0より大きい場合は更新中インジケータを出さない
		if (m_record_offset > 0){
			m_indicator_updating = false;
		}
		//	レスポンスの置き換え
		Create(response, "/getMasterData/get_master_split_data", param_dict, true);
		// The request is created without running, then this object takes over as listener so the
		// response reaches Done. The caller's listener is kept until the last block.
		m_response_listener = this;
		m_override_response_listener = response;
		if(false == without_run) {
			RunAlreadyCreatedRequest();
		}
	}

	/// <summary>
	/// 収拾ハンドル
	/// </summary>
	/// <param name="data">Data.</param>
	protected override void DoneHandle(object data)
	{
		//	中継UTプロセスにつなげる
		DoneHandleMasterData(data);
	}
		
	/// <summary>
	/// レスポンス
	/// </summary>
	/// <param name="error">Error.</param>
	/// <param name="data">Data.</param>
	public void Done(string error, object data)
	{
		//****************************************
		//	対象テーブルのレコード部分差分判別
		//****************************************
		//	エラーフラグ処理
		bool error_flag = false;
		// Any non-success code skips all diffing and chaining and passes the error straight to the
		// caller's listener.
		if (false == aeHttpResult.eCode.S0000.ToString().Equals(error))
		{
			error_flag = true;
		}
		
		int total_count = 0;
		int return_total_count = 0;
		aeJsonData response_data = null;
		aeJsonData result = null;
		if (false == error_flag)
		{
			response_data = (aeJsonData)data;
			result = response_data["result"];
			// return_total_count becomes the next block's offset. For example, total_count 2500
			// with return_total_count 1000 starts the next request at offset 1000.
			total_count = AppDataUtil.GetIntValue(result, "total_count", AppDataConst.eMustExists.True);
			return_total_count = AppDataUtil.GetIntValue(result, "return_total_count", AppDataConst.eMustExists.True);

			//	差分判別
			aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
			foreach(Dictionary<string, string> table_data in m_table_list)
			{
				if(true == table_data.ContainsKey("table_name"))
				{
					string table_name = table_data["table_name"];
					// Replace mode is decided only when IsFirstDataBlock is true. Later blocks
					// keep the mode copied from the previous request.
					bool is_first_block = IsFirstDataBlock(table_name);	// 最初のブロックかどうか
					string sql_table_name = GetClientTableName(table_name);

					if(true == result.IsExistProperty(table_name))
					{
						aeJsonData table_records = result[table_name];
						int table_records_length = AppDataUtil.GetSafeCount(table_records);	// サーバーから取得してきたレコード数
						if(true == is_first_block){
							//	最初のブロックの場合のみ、全置き換えかどうかを判定する
							//	サーバーから取得してきたデータ数が 0 ではない
							if (table_records_length > 0){
								//	開始番号を取る
								int start_id = AppDataUtil.GetIntValue(table_records[0], "id", AppDataConst.eMustExists.True);
								
								//	ローカルDBを取る
								Dictionary<string, object> param_table = new Dictionary<string, object>();
								param_table[":id"] = start_id;
								// Fetches up to as many local rows as the server returned, from
								// the first server id upward in id order. Both sides are then
								// sorted id lists that one merge pass can compare.
								DataTable local_DataTable_record = local_db_manager.Select(null, sql_table_name, "id>=:id", "ORDER BY id ASC LIMIT " + table_records_length.ToString(), param_table);
								int local_DataTable_record_length = local_DataTable_record.Rows.Count;	// ローカルから取得してきたレコード数
								
								//	レコード判定
								int base_del_num = 0;
								int base_upd_num = 0;
								int base_eq_num = 0;
								int base_add_num = 0;
								
								int base_record_ct = 0;
								int local_record_ct = 0;
								int base_record_id = 0;
								string base_record_insert_date = null;
								string base_record_update_date = null;
								int local_record_id = 0;
								string local_record_insert_date = null;
								string local_record_update_date = null;
								// Merges the two sorted id lists. Equal ids are compared by insert
								// and update date, a smaller server id counts as added, and a
								// smaller local id counts as deleted. For server ids 1, 2, 4 and
								// local ids 1, 3, 4 where only id 4's dates differ, the passes
								// give eq 1, add 1 (id 2), del 1 (id 3) and upd 1.
								while(true == (base_record_ct < table_records_length || local_record_ct < local_DataTable_record_length))
								{
									// リモート
									if(base_record_ct < table_records_length){
										base_record_id = AppDataUtil.GetIntValue(table_records[base_record_ct], "id", AppDataConst.eMustExists.True);
										base_record_insert_date = AppDataUtil.GetStringValue(table_records[base_record_ct], "insert_date", AppDataConst.eMustExists.True);
										base_record_update_date = AppDataUtil.GetStringValue(table_records[base_record_ct], "update_date", AppDataConst.eMustExists.True);
									}
									// ローカル
									if(local_record_ct < local_DataTable_record_length){
										local_record_id = AppDataUtil.GetIntValue(local_DataTable_record[local_record_ct], "id", AppDataConst.eMustExists.True);
										local_record_insert_date = AppDataUtil.GetStringValue(local_DataTable_record[local_record_ct], "insert_date", AppDataConst.eMustExists.False);
										local_record_update_date = AppDataUtil.GetStringValue(local_DataTable_record[local_record_ct], "update_date", AppDataConst.eMustExists.False);
									}

									//	リモートとローカル比較
									if(true
										&& (base_record_ct < table_records_length)
										&& (local_record_ct < local_DataTable_record_length)
										)
									{
										// IDが同じ
										if (base_record_id == local_record_id){
											// 挿入日更新日が同じ
											if (base_record_insert_date.Equals(local_record_insert_date)
												&& base_record_update_date.Equals(local_record_update_date))
											{
												// 更新なし
												base_eq_num++;
											}
											else{
												// 更新
												base_upd_num++;
											}
											base_record_ct++;
											local_record_ct++;
										}
										else if (base_record_id < local_record_id){
											// 登録
											base_record_ct++;
											base_add_num++;
										}
										else if (base_record_id > local_record_id){
											// 削除
											local_record_ct++;
											base_del_num++;
										}
									}
									
									//	どちらかに残っている場合
									else{
										// Once one side is exhausted, the other advances one
										// record per pass. Its record is counted as added or
										// deleted only when its id compares that way with the last
										// id read from the exhausted side.
										if (base_record_ct < table_records_length){
											base_record_ct++;
											// 追加
											if(base_record_id < local_record_id){
												base_add_num++;
											}
										}
										if (local_record_ct < local_DataTable_record_length){
											local_record_ct++;
											// 削除
											if(base_record_id > local_record_id){
												base_del_num++;
											}
										}
									}
								}

								//	カラム追加フラグ
								bool column_add_flag = false;
								//	カラム追加判定
								if (local_DataTable_record_length > 0){
									// Runs only when local rows exist. It compares the column
									// names of the first server record with a full local row for
									// the first local id. A server column missing locally, or a
									// different column count, forces full replacement.
									param_table[":id"] = AppDataUtil.GetIntValue(local_DataTable_record[0], "id", AppDataConst.eMustExists.True);
									DataTable local_DataTable = local_db_manager.Select(null, sql_table_name, "id=:id", null, param_table);
									DataRow local_record = local_DataTable[0];
									aeJsonData base_record = table_records[0];
									
									// ベース側のカラム数
									int base_column_total = 0;
									foreach(DictionaryEntry de_column in base_record)
									{
										string local_column_name = (string)de_column.Key;
										
										//	ベースにあるカラムがローカルに存在しない場合はカラム追加あり
										if(false == local_record.ContainsKey(local_column_name)){
											column_add_flag = true;
										}
										
										base_column_total++;
									}
									//	ベース側とローカル側のカラム数が違う場合はカラム追加処理
									if(base_column_total != local_record.Count){
										column_add_flag = true;
									}
								}
								
								//	カラム追加なしの場合
								if (false == column_add_flag){
									//---------------------------
									//	全て置き換えモード判定
									//---------------------------
									//	全置き換え
									if(base_upd_num + base_add_num >= base_eq_num){
										// Full replacement wins when changed plus added records
										// are at least the unchanged ones. The example above gives
										// 1+1 >= 1, so the table is replaced, while eq 5, upd 1,
										// add 1 gives 2 < 5 and a partial update.
										m_all_replace_mode = true;
									}
									//	部分差分置き換え（既存レコード維持）
									else{
										m_all_replace_mode = false;
									}
									
								}
								//	カラム追加あり
								else{
									//	サーバー側のカラム数とクライアント側のカラム数が異なる場合は強制的に全置き換え
									m_all_replace_mode = true;
								}
							}
							else{
								//	全置き換え
								m_all_replace_mode = true;
							}
						}
						
						//---------------------------
						//	削除範囲取得
						//---------------------------
						if(false == m_all_replace_mode){
							//	削除範囲初期化
							if (m_delrange_list == null){
								m_delrange_list = new List<stIntRange>();
							}
							
							stIntRange int_range;
							// Starts from the last range carried over by the previous block's
							// Done, so a gap spanning a block boundary continues. The list itself
							// is cleared and rebuilt for this block.
							if (m_delrange_list.Count > 0){
								int_range = m_delrange_list[m_delrange_list.Count-1];
							}
							else{
								int_range = new stIntRange();
								int_range.Clear();
							}
							m_delrange_list.Clear();
							
							// Each id above the range start closes a gap: with start 3 and next id
							// 5, the range 3 to 4 is added. The start then moves past each id, so
							// consecutive ids add nothing.
							for(int ct=0; ct<table_records_length; ct++)
							{
								//	判定用情報取得
								int id = AppDataUtil.GetIntValue(table_records[ct], "id", AppDataConst.eMustExists.True);
								
								//	判定
								if(int_range.start_num < id){
									int_range.end_num = id - 1;
									m_delrange_list.Add(int_range);
									int_range.end_num = int.MinValue;
								}
								
								int_range.start_num = id+1;
							}
							
							// The range still open after the last id is added last, and only this
							// entry is handed to the next block's request.
							m_delrange_list.Add(int_range);
						}
					}
				}
			}
		}

		//	残りのレコードがある場合は続きから取得する
		if (false == error_flag && return_total_count < total_count)
		{
			// The chained request inherits the table list, offset, replace mode and last delete
			// range, and it runs at once with the caller's listener. This object drops its
			// reference, so the caller is not notified here.
			AppMasterSplitDataRequest master_data_request = new AppMasterSplitDataRequest();
			//	データ内容を引き継ぐ
			master_data_request.SetTableList(m_table_list);
			master_data_request.SetRecordOffset(return_total_count);
			master_data_request.m_all_replace_mode = m_all_replace_mode;
			if (m_delrange_list != null && m_delrange_list.Count > 0){
				master_data_request.m_delrange_list = new List<stIntRange>();
				master_data_request.m_delrange_list.Add(m_delrange_list[m_delrange_list.Count-1]);
			}
			master_data_request.Create(m_override_response_listener, false);
			m_override_response_listener = null;
		}
		else
		{
			//	継承先にコールバックを返す
			m_override_response_listener.Done(error, data);
			m_override_response_listener = null;
		}
	}
}
