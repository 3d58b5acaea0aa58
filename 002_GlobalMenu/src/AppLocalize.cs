using System.Collections.Generic;

/// <summary>
/// ローカライズ管理.
/// </summary>
public class AppLocalize  : aeBase
{
	/// <summary>
	/// デフォルトではDBから一度にこれだけはキャッシュにもってくる.
	/// </summary>
	public const int RECS_AT_ONCE = 30;

	// キャッシュ変数.
	/// <summary>
	/// キャッシュデータ.
	/// </summary>
	private Dictionary<int, string> m_cache_data;

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public AppLocalize()
	{
		m_cache_data = new Dictionary<int, string>();
	}

	/// <summary>
	/// インスタンス.
	/// </summary>
	static private AppLocalize s_instance = new AppLocalize();
	/// <summary>
	/// インスタンス取得.
	/// </summary>
	/// <returns>インスタンス.</returns>
	static public AppLocalize GetInstance()
	{
		return s_instance;
	}

	/// <summary>
	/// 開放.
	/// </summary>
	public override void Dispose()
	{
		InnerClearCache();
		m_cache_data = null;
	}

	/// <summary>
	/// 育成上の都合でたまに来る.
	/// </summary>
	public void ClearCache()
	{
		InnerClearCache();
	}
	
	/// <summary>
	/// キャッシュクリア.
	/// </summary>
	private void InnerClearCache()
	{
		// The cache grows with each range loaded and is emptied only here.
		m_cache_data.Clear();
	}

	/// <summary>
	/// メッセージ取得（問い合わせIDが間違っていた場合は空欄を返す）.
	/// </summary>
	/// <param name="id">問い合わせID.</param>
	/// <returns>メッセージ.</returns>
	public string GetMsg(int id)
	{
		// 失敗した場合の引数不要バージョンのインターフェース.
		bool _is_success = false;
		return GetMsg(id, ref _is_success);
	}

	/// <summary>
	/// メッセージ取得（問い合わせIDが間違っていた場合は空欄を返す）.
	/// </summary>
	/// <param name="id">問い合わせID.</param>
	/// <param name="is_success">成功したかどうか.</param>
	/// <returns>メッセージ.</returns>
	public string GetMsg(int id, ref bool is_success)
	{
		string _result_msg = null;

		#region 保管フラグ.
		AppConstContainer.ConstInfo			_const_info	= new AppConstContainer.ConstInfo();
		// An "override_msg_<id>" constant takes priority over the localization table, and it is
		// never put in the cache.
		AppConstContainer.GetInstance().GetConstStringValueWithInfo( "override_msg_" + id, _const_info, "override_msg_%" );
		if( _const_info.value != null )
		{
			// ハコを送っているので.
			_result_msg = (string)_const_info.value;
		}else
		{
			#endregion

			// もしキャッシュにあったら.
			if( m_cache_data.ContainsKey(id) )
			{
				_result_msg = m_cache_data[id];
			}
			else
			// キャッシュになかったら範囲指定で引きにいく.
			{
				// 上始点テーブルをぶっとばさないことを保証.
				const int FIRST_TABLE_SPAN = RECS_AT_ONCE / 2;
				// 要求したIDから引き始めるが、べつにメッセージの数多分少ないし、問い合わせ地点のあたりにメッセージが並んでいる確率もたかいので
				// 前に長めにとっておく
				int _first_id		= id - FIRST_TABLE_SPAN;
				// For example, id 100 loads ids 85..115. id 5 is clamped to load 0..30.
				if( _first_id < 0 )
				{
					_first_id = 0;
				}
				// そこから一度に引く件数分を引く.
				int _last_id		= _first_id + RECS_AT_ONCE;
				// ローカライズマスターデータから引く.
				List<AppLocalizeMasterData>			_list			= AppDataUtil.QueryLocalizeMasterDataList( -1, _first_id, _last_id );
				// マスターデータを走査してキャッシュに格納する.
				foreach( AppLocalizeMasterData _elem in _list )
				{
					// ID取得.
					int _index = _elem.GetId();
					// まずヒットキャッシュ作成.
					// べつにIF使って挿入チェックとらないと問い合わせでデータ二重で来ることがあるかは不明だが一応.
					if( !m_cache_data.ContainsKey( _index ) )
					{
						// The first entry seen for an id is kept, and later duplicates are
						// ignored.
						m_cache_data[_index] = _elem.GetLang();
					}
				}
				// 欲しかったデータが得られているかどうかチェック.
				if( m_cache_data.ContainsKey(id) )
				{
					_result_msg = m_cache_data[id];
				}
			}
		}
		// もしヌルだったら.
		if( _result_msg == null )
		{
			// 空文字列にして、成功状態を渡す.
			_result_msg = string.Empty;
			// An unknown id gives an empty string, never null. Only is_success tells this apart
			// from an empty message.
			is_success = false;
		}else
		{
			// ちゃんとメッセージ取れているので成功.
			is_success = true;
		}

		return _result_msg;
	}
}
