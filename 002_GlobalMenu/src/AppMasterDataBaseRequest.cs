/*
 * Syncs server master data into the local database. AppMasterDataRequest posts the requested table
 * list, and its response handler stores the response. It then either syncs at once in a coroutine
 * or finishes the request and queues it with AppHttpSequencer. The coroutine walks the requested
 * tables: in full replace mode it rebuilds or appends, and in partial mode it deletes ranges and
 * replaces records. It records each table's update date on the last block and saves the net data.
 * Finally it reports completion to the base handler or to the sequencer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using aeJson;
using aeLocalDb;

public partial class AppMasterDataBaseRequest : AppHttpRequestBase {
	/// <summary>
	/// Each entry names a table under table_name; IsRetaindTable and the sync loop both search it,
	/// so it must be set before either runs.
	/// </summary>
	protected List<Dictionary<string,string>> m_table_list;
	/// <summary>
	/// A positive offset marks a later block of a split download, which IsFirstDataBlock treats as
	/// not first.
	/// </summary>
	protected int m_record_offset;

	protected bool m_all_replace_mode;
	/// <summary>
	/// Used only in partial mode; null means no records are deleted by range.
	/// </summary>
	protected List<stIntRange> m_delrange_list;

	protected struct stIntRange
	{
		public int start_num;
		public int end_num;

		public void Clear()
		{
			// int.MinValue is the unset marker: a range with no start is skipped, and a range with
			// no end deletes to the end of the table.
			start_num = int.MinValue;
            end_num = int.MinValue;
		}
	}

	private aeCoroutine m_coroutine;
	private System.Object m_tmp_response_object;
	/// <summary>
	/// True makes the coroutine finish through the base DoneHandle; false makes it report to
	/// AppHttpSequencer instead.
	/// </summary>
	private bool m_direct_processing;

    // ----------------------------------------------------------------
	// ----------------------------------------------------------------
	public AppMasterDataBaseRequest()
	{
		m_record_offset = 0;
		m_all_replace_mode = true;
		m_direct_processing = true;
	}

	public override void Dispose()
	{
		if (m_table_list != null) { m_table_list.Clear(); m_table_list = null; }
		if (m_delrange_list != null) { m_delrange_list.Clear(); m_delrange_list = null; }
		base.Dispose();
	}

    public void SetTableList( List<Dictionary<string,string>> table_list )
    {
        m_table_list = table_list;
    }

    /// <summary>
    /// postしたテーブルデータリストの取得
    /// </summary>
	public List<Dictionary<string,string>> GetTableList()
	{
		return m_table_list;
	}

	/// <summary>
	/// 指定テーブルのリトライ対象判別
	/// </summary>
	public bool IsRetaindTable( string table_name )
	{
		foreach (Dictionary<string,string> rd in m_table_list)
		{
			string req_table_name = rd["table_name"];
			if (table_name.Equals(req_table_name)) return true;
		}
		return false;
	}

	protected bool IsFirstDataBlock(string req_table_name)
	{
		bool first_block = true;
		// A split phrase table has only phrase_data_1 as its first block, so "phrase_data_2" is
		// never first. "phrase_data_1", or any other table, is first unless the offset is
		// positive.
		if (req_table_name.StartsWith("phrase_data_"))
		{
			if (!req_table_name.Equals("phrase_data_1"))
			{
				first_block = false;
			}
		}

		if (m_record_offset > 0)
		{
			first_block = false;
		}

		return first_block;
	}

	protected string GetClientTableName(string req_table_name)
	{
		string client_req_table_name = req_table_name;
		// Every phrase_data_N server table maps to the single client table phrase_data, so
		// "phrase_data_3" becomes "phrase_data".
		if (req_table_name.StartsWith("phrase_data_"))
		{
			client_req_table_name = "phrase_data";
		}

		return client_req_table_name;
	}

	public void SetIndicatorData(int currnt_count, float percent)
    {
        // インジケーター
        AppWindowIndicatorComponent indicator = AppMessageBox.GetIndicatorWindow();

        // Clamps the count to the window's maximum and shows the average of the stored first
        // percent and the new one, so 0.2 and 0.6 show 0.4; the new value is also stored as the
        // second percent.
        if (currnt_count > indicator.GetMaxCount())
        {
            currnt_count = indicator.GetMaxCount();
        }

        float p1 = indicator.GetTmpPercent1();
        float p2 = percent;
        indicator.SetTmpPercent2(p2);
        float p = (0.5f * (p1 + p2));
        AppMessageBox.SetIndicatorData(string.Empty, currnt_count, indicator.GetMaxCount(), p);
    }

	// 非同期版シンクロ機能
	public void SyncMasterData()
	{
		// Syncs whatever DoneHandleMasterDataWithDirectProcessing last stored, so that method must
		// run first; the coroutine's object survives scene loads and is deleted when the coroutine
		// ends.
		m_coroutine = aeCoroutine.Execution(InnerSyncMasterData(m_tmp_response_object));
		aeGameObject.DontDeleteOnLoad(m_coroutine.GetGameObject());
	}

	/// <summary>
	/// マスターデータ同期処理(ローカルDBへの書き込み)
	/// 全置き換えモードでは最初のブロックでテーブルを作り直し、以降のブロックは追加する.
	/// 部分差分モードでは削除範囲のレコードを消し、受け取ったレコードを置き換える.
	/// 最後のブロックを書き込んだテーブルは、master_update_date の更新日時を記録する.
	/// </summary>
	private IEnumerator InnerSyncMasterData(System.Object data)
	{
		string error_if_occurred = null;
		// On an error code or null data, the sync is skipped entirely and the coroutine only
		// reports completion.
		if (aeHttpResult.eCode.S0000.ToString().Equals(m_error) && data != null)
		{
			aeJsonData response_data = (aeJsonData)data;
			aeJsonData result = response_data["result"];

			//	サーバーのテーブル更新日時
			Dictionary<string, string> update_date_dict = new Dictionary<string, string>();
			if (response_data.IsExistProperty("master_update_date"))
			{
				aeJsonData master_update_date = response_data["master_update_date"];
				for (int i = 0; i < AppDataUtil.GetSafeCount(master_update_date); i++)
				{
					string date_table_name = AppDataUtil.GetStringValue(master_update_date[i], "table_name", AppDataConst.eMustExists.False);
					update_date_dict[date_table_name] = AppDataUtil.GetStringValue(master_update_date[i], "last_update_date", AppDataConst.eMustExists.False);
				}
			}

			//	残りのレコードがある(分割の途中)か
			bool last_block = true;
			if (result.IsExistProperty("total_count") && result.IsExistProperty("return_total_count"))
			{
				// For example, 500 returned of 1200 total is not the last block; when either count
				// is missing, the response counts as the last block.
				last_block = AppDataUtil.GetIntValue(result, "return_total_count", AppDataConst.eMustExists.False) >= AppDataUtil.GetIntValue(result, "total_count", AppDataConst.eMustExists.False);
			}

			bool is_done_basic_tutorial = AppModuleTutorialHelper.BasicTutorialIsDone();
			aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
			foreach (Dictionary<string, string> table_info in m_table_list)
			{
				string table_name = table_info["table_name"];
				if (!result.IsExistProperty(table_name))
				{
					continue;
				}
				string client_table_name = GetClientTableName(table_name);
				aeJsonData table_records = result[table_name];

				// Yields one frame before each table that is present, spreading the work over
				// frames.
				yield return null;

				bool sync_result;
				if (m_all_replace_mode)
				{
					if (IsFirstDataBlock(table_name))
					{
						sync_result = ImportJsonDataUtil(client_table_name, table_records);
					}
					else
					{
						sync_result = InsertJsonDataUtil(client_table_name, table_records);
					}
				}
				else
				{
					//	削除範囲のレコードを消す(終わりの無い範囲は最後のブロックでのみ消す)
					if (m_delrange_list != null)
					{
						foreach (stIntRange int_range in m_delrange_list)
						{
							// Skips ranges with no start, and holds open-ended ranges until the
							// last block, so records inserted by earlier blocks are not removed
							// again.
							if (int_range.start_num == int.MinValue || (int_range.end_num == int.MinValue && !last_block))
							{
								continue;
							}
							Dictionary<string, object> range_params = new Dictionary<string, object>();
							range_params[":start_num"] = int_range.start_num;
							// For start 100 and no end this becomes DELETE ... WHERE id>=100; with
							// end 200 it adds AND id<=200, both values bound as parameters.
							string sql = "DELETE FROM " + client_table_name + " WHERE id>=:start_num";
							if (int_range.end_num != int.MinValue)
							{
								sql += " AND id<=:end_num";
								range_params[":end_num"] = int_range.end_num;
							}
							try
							{
								local_db_manager.BeginTransaction();
								local_db_manager.Execute(sql, client_table_name, range_params, true);
							}
							finally
							{
								// The transaction is closed in finally, so it ends even if the
								// delete throws.
								local_db_manager.EndTransaction();
							}
						}
					}
					//	受け取ったレコードを置き換える
					DeleteJsonDataUtil(client_table_name, table_records);
					sync_result = InsertJsonDataUtil(client_table_name, table_records);
				}

				if (!sync_result)
				{
					error_if_occurred = aeHttpResult.eCode.INNER_RES_REGIST_DATA_FAILED.ToString();
					// A failed table records an error code and skips its update date, but later
					// tables are still synced and the code is reported at the end.
					continue;
				}

				//	更新日時を記録
				if (last_block && update_date_dict.ContainsKey(table_name))
				{
					// Which date slot is written depends on whether the basic tutorial was already
					// done when the sync started.
					if (!is_done_basic_tutorial)
					{
						AppNetDataContainer.GetInstance().SetTableDate1(table_name, update_date_dict[table_name]);
					}
					else
					{
						AppNetDataContainer.GetInstance().SetTableDate2(table_name, update_date_dict[table_name]);
					}
				}
			}
			AppNetDataContainer.GetInstance().SaveDbNetData();
		}

		if (m_direct_processing)
		{
			base.DoneHandle(data);
		}
		else
		{
			// Reports the error code, or null when every table synced, to the sequencer that
			// queued this request.
			AppHttpSequencer.GetInstance().TaskDoneMasterDataRequest(error_if_occurred);
		}

		if (m_coroutine != null)
		{
			aeGameObject.Delete(m_coroutine.GetGameObject());
			m_coroutine = null;
		}
	}

	private static bool IsiPhone4()
	{
		// Always returns false, so DoneHandleMasterData always passes false and a successful
		// response takes the queued path.
		return false;
	}

	/// <summary>
	/// マスターデータレスポンス共通処理
	/// </summary>
	public void DoneHandleMasterData( System.Object data )
	{
		if (IsiPhone4())
		{
			DoneHandleMasterDataWithDirectProcessing(data, true);
		}
		else
		{
			DoneHandleMasterDataWithDirectProcessing(data, false);
		}
	}

    // is_direct_processing
    // true : 直接シンクロ情報を構築する
    // false : 常駐するコンポーネントが処理
	public void DoneHandleMasterDataWithDirectProcessing(System.Object data, bool direct_processing)
	{
		m_tmp_response_object = data;

		// An error response is always handled directly, so the coroutine skips syncing and only
		// reports through the base handler.
		if (!aeHttpResult.eCode.S0000.ToString().Equals(m_error))
		{
			// 非同期処理にしないで即時処理
			m_direct_processing = true;
		}
		else
		{
			m_direct_processing = direct_processing;
		}

		if (m_direct_processing)
		{
			SyncMasterData();
		}
		else
		{
			// On the queued path the base handler runs now, before any syncing, and the sequencer
			// takes over the request.
			base.DoneHandle(data);
			AppHttpSequencer.GetInstance().AddTaskMasterDataRequest(this);
		}
	}

}

public class AppMasterDataRequest : AppMasterDataBaseRequest {
	public AppMasterDataRequest()
	{
	}

	public override void Dispose()
	{
		base.Dispose();
	}

	public override void Create( AppHttpResponseBase response, bool without_run=false )
	{
		Dictionary<string,object> api_dict = new Dictionary<string, object>();
		SetupRequestCommonParams(api_dict);

		// Posts the same table list that the sync later uses to pick tables out of the response.
		api_dict["table_list"] = m_table_list;

		Create(response, "/getMasterData/get_master_data", api_dict, without_run);

	}

	protected override void DoneHandle(System.Object data)
	{
		// Routes every response through the shared master data handler instead of the base
		// DoneHandle.
		DoneHandleMasterData(data);
	}

}
