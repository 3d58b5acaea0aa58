using System;
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;

/// <summary>
/// NEW表示の為のローカルデータコンテナ.
/// </summary>
public class AppNewmarkDicData : aeBase
{
	/// <summary>
	/// ローカルデータ.
	/// </summary>
	private struct stNewmarkElem
	{
		/// <summary>
		/// Holds an AppDataConst.eNewMark value stored as an int.
		/// </summary>
		public int new_mark;
	}
	/// <summary>
	/// ローカルデータ群辞書.
	/// </summary>
	private Dictionary<int, stNewmarkElem> m_newmark_dic;
	private string m_table_name;
	private bool m_with_regist_scheme_table;

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public AppNewmarkDicData()
	{
		// 辞書.
		m_newmark_dic = new Dictionary<int, stNewmarkElem>(); 
		// 初期化.
		InnerClear();
	}

	/// <summary>
	/// 開放.
	/// </summary>
	public override void Dispose()
	{
		// 初期化.
		InnerClear(); 
		// 辞書.
		m_newmark_dic = null; 
		// 親の開放処理.
		base.Dispose();
	}
	/// <summary>
	/// クリア.
	/// </summary>
	public void Clear()
	{
		// 内部クリア.
		InnerClear();
	}
	
	/// <summary>
	/// 内部クリア.
	/// </summary>
	private void InnerClear()
	{
		m_newmark_dic.Clear(); 
		m_table_name = string.Empty;
		// Stays true until the first successful write, and is passed to the insert so the table
		// schema gets registered.
		m_with_regist_scheme_table = true;// なんていうかね、DBスキーマ登録してないと落ちる事故を防ぐため、かなり最初だけは記録する.
	}
	
	/// <summary>
	/// コピー.
	/// </summary>
	/// <param name="src">コピー元.</param>
	public void CopyFrom( object src )
	{
		// 型取得.
		Type src_type = src.GetType();
		// 型識別で同型かどうか.
		if( src_type.Equals(typeof(AppNewmarkDicData)) || src_type.IsSubclassOf(typeof(AppNewmarkDicData)) )
		{
			// アップキャスト.
			AppNewmarkDicData src_obj = (AppNewmarkDicData)(src);

			// それぞれコピー.
			m_newmark_dic.Clear();
			foreach( KeyValuePair<int, stNewmarkElem> _kp in src_obj.GetNewmarkDic())
			{
				m_newmark_dic[ _kp.Key ] = _kp.Value;
			}

			// The schema flag is not copied. This instance keeps its own value.
			m_table_name = src_obj.GetTableName();
		}
	}

	/// <summary>
	/// データセーブ.
	/// </summary>
	public void SaveData()
	{
		// インスタンス取得.
		aeLocalDb.aeLocalDbManager local_db_manager = aeLocalDb.aeLocalDbManager.GetInstance();
		
		// JSONでセーブデータを作成する.
		aeJson.aeJsonData _root = aeJson.aeJsonData.NewArrayJsonData();
		aeJson.aeJsonData _record;
		Dictionary<int, stNewmarkElem> _dic = GetNewmarkDic();
		foreach( KeyValuePair<int, stNewmarkElem> _kp in _dic )
		{
			_record						= aeJson.aeJsonData.NewObjectJsonData();
			_record["id"]				= _kp.Key;
			AppDataUtil.SetIntValue		(_record, "new_mark"	, _kp.Value.new_mark	);
			_root.Add ( _record );
		}
		// 書き込み.
		try
		{
			// トランザクション開始.
			local_db_manager.BeginTransaction();
			// 書き込み.
			local_db_manager.ImportJsonData( m_table_name, _root, false );
		}finally
		{
			// トランザクション終了
			local_db_manager.EndTransaction();
		}
	}
	
	/// <summary>
	/// データロード.
	/// </summary>
	public bool LoadData()
	{
		// インスタンス取得.
		aeLocalDb.aeLocalDbManager local_db_manager = aeLocalDb.aeLocalDbManager.GetInstance();

		DataTable _data;
		try
		{
			_data = local_db_manager.Select( null, m_table_name, null, null, null );
		}catch(SqliteException)
		{
			_data = null;
		}

		// 一度も記録したりしていなかったらここ空の場合がある.
		// キーとしてオブジェクトID、値としてNEW表示フラグ.
		Dictionary<int, stNewmarkElem> _dic = GetNewmarkDic();
		// The dictionary is emptied before reading, so a failed load leaves no badges recorded and
		// every id reads as new.
		_dic.Clear();

		// An existing table with no rows still returns true.
		if((_data != null) )
		{
			// 記録済みのデータをディクショナリに入れて返す.
			for( int i = 0; i < _data.Rows.Count; i++ )
			{
				DataRow _row = _data.Rows[i];
				// If the same id appears twice, the later row wins.
				int _id = AppDataUtil.GetIntValue( _row, "id", AppDataConst.eMustExists.False );
				// new_markはDBではエナムで入る.
				stNewmarkElem _data_new;
				_data_new.new_mark = AppDataUtil.GetIntValue		(_row, "new_mark"			, AppDataConst.eMustExists.False);
				_dic[ _id ] = _data_new;
			}
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// データの配列を取得する.
	/// </summary>
	/// <returns> </returns>
	private Dictionary<int, stNewmarkElem> GetNewmarkDic()
	{
		return m_newmark_dic;
	}

	/// <summary>
	/// 指定IDのデータがNEW表示必要かどうかチェックする.
	/// ゲーム中はこちらから引く.
	/// </summary>
	/// <param name="id"> 取得したいデータのID.. </param>
	/// <returns> NEW表示が必要かどうか </returns>
	public bool IsNew(int id)
	{
		return ( GetNewMark( id ) == AppDataConst.eNewMark.New );
	}

	/// <summary>
	/// 指定IDのデータのNEW表示を破棄する.
	/// ゲーム中はこちらから引く.
	/// </summary>
	/// <param name="id"> 取得したいデータのID.. </param>
	public void DropNew(int id)
	{
		SetNewMark( id, AppDataConst.eNewMark.None );
	}

	/// <summary>
	/// 指定IDのデータのフラグを取得する.
	/// </summary>
	/// <param name="id"> 取得したいデータのID. </param>
	/// <returns> データのフラグ. </returns>
	private AppDataConst.eNewMark GetNewMark(int id)
	{
		// Ids with no record are shown as new. Id 0 is never stored, so it always reads as new.
		AppDataConst.eNewMark _new_mark = AppDataConst.eNewMark.New;//IDRefは記録しない.
		if( id == 0 )
		{
			return _new_mark;
		}
		if( m_newmark_dic.ContainsKey( id ) )
		{
			_new_mark = (AppDataConst.eNewMark)(m_newmark_dic[ id ].new_mark);
		}
		return _new_mark;
	}

	/// <summary>
	/// 指定IDのデータのフラグを設定する.
	/// </summary>
	/// <param name="id"> 設定したいデータのID. </param>
	/// <param name="new_mark"> 設定したいフラグ </param>
	private void SetNewMark(int id, AppDataConst.eNewMark new_mark)
	{
		// IDRef(0)は記録しない.
		if( id == 0 )
		{
			// Id 0 is never written, so DropNew(0) has no effect.
			return;
		}

		stNewmarkElem _data;
		// ヒットしたら.
		if( m_newmark_dic.ContainsKey( id ) )
		{
			// When the flag is unchanged, the method returns early and writes nothing to the DB.
			_data = m_newmark_dic[ id ];
			// 同じフラグだったら.
			if( _data.new_mark == (int)new_mark )
			{
				// とくに何もしない.
				return;
			}
		}else
		{
			// ヒットしなかったら.
			_data = new stNewmarkElem();
		}
		// 値を格納.
		_data.new_mark = (int)new_mark;
		// 格納.
		m_newmark_dic[ id ] = _data;

		// DBに反映.
		// インスタンス取得.
		aeLocalDb.aeLocalDbManager local_db_manager = aeLocalDb.aeLocalDbManager.GetInstance();
		aeJson.aeJsonData _root = aeJson.aeJsonData.NewArrayJsonData();
		aeJson.aeJsonData _record = aeJson.aeJsonData.NewObjectJsonData();
		_record["id"]			= id;
		AppDataUtil.SetIntValue		(_record, "new_mark"	, _data.new_mark	);
		_root.Add ( _record );

		// 書き込み.
		bool _result = false;
		try
		{
			// Each change is written straight to the DB, separately from SaveData.
			local_db_manager.BeginTransaction();
			// テーブルが存在しなかったら.
			if( !local_db_manager.IsTableExists( m_table_name ) )
			{
				// インポートを試みる.
				_result = local_db_manager.ImportJsonData( m_table_name, _root, false );
				// スキーマチェックが正常に終わったら
				if( _result == true )
				{
					m_with_regist_scheme_table = false;
				}
			}else
			{
				// インサートを試みる.
				_result = local_db_manager.InsertJsonData( m_table_name, _root, m_with_regist_scheme_table );
				// インサートに成功したら
				if( _result == true )
				{
					m_with_regist_scheme_table = false;
				}else
				{
					// インサートに失敗したらアップデートを試みる.
					_result = local_db_manager.UpdateJsonData( m_table_name, _root );
				}
			}
		}finally
		{
			// トランザクション終了
			local_db_manager.EndTransaction();
		}
	}

	/// <summary>
	/// データテーブル名取得.
	/// ゲーム中はこちらから引く.
	/// </summary>
	/// <returns> データテーブル名. </returns>
	public string GetTableName()
	{
		return m_table_name;
	}
	/// <summary>
	/// データテーブル名設定.
	/// ゲーム中はこちらから引く.
	/// </summary>
	public void SetTableName(string table_name)
	{
		m_table_name = table_name;
	}
}
