/*
 * Caches constant values read from master data and resolves each key against the estimated server
 * time. Lookups go through InnerGetConstInfo, which first looks for an event entry whose start and
 * end window covers now, then falls back to the plain constant. On a miss it queries both master
 * tables once, fills both dictionaries, and checks again. The typed getters convert the stored
 * value, returning an empty string or zero when it is missing or does not parse. The WithInfo
 * forms also copy the matched entry, including its window, into a ConstInfo the caller supplies.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

//----------------------------------------------------------------------------
/**
	定数マスターデータ管理
*/
//----------------------------------------------------------------------------
public class AppConstContainer : aeBase
{
	/// <summary>
	/// This is a struct, so entries read from the dictionaries are copies. Changing one has no
	/// effect until it is assigned back, as SetConstantData does.
	/// </summary>
	public struct stConstInfo
	{
		public object value;					// 値
		public string valid_date_start;			// データ有効開始期限
		public string valid_date_end;			// データ有効終了期限
		public int extinfo_type;				// 拡張情報タイプ

		/// <summary>
		/// Resets to the no-data state that InnerGetConstInfo returns when a key is found nowhere:
		/// a null value, no window, and type 0.
		/// </summary>
		public void Clear()
		{
			value = null;
			valid_date_start = null;
			valid_date_end = null;
			extinfo_type = 0;
		}
	}

	//----------------------------------------------------------------------------
	// 各種変数群

	/** キャッシュデータ管理値. */
	private Dictionary<string, stConstInfo> m_cache_data;

	/** キャッシュデータ管理値（イベント用・valid_date_start/valid_date_end対応） */
	private Dictionary<string, List<stConstInfo>> m_cache_data_event;

	//----------------------------------------------------------------------------
	// ライフサイクル

	//--------------------------------------------------------------------
	/**
		コンストラクタ.
	*/
	public AppConstContainer()
	{
		m_cache_data = new Dictionary<string, stConstInfo>();
		m_cache_data_event = new Dictionary<string, List<stConstInfo>>();
	}

	//--------------------------------------------------------------------
	// シングルトンアクセス用

	/** 唯一のインスタンス. */
	private static AppConstContainer s_instance = new AppConstContainer();

	//--------------------------------------------------------------------
	/**
		インスタンスの取得.
	*/
	public static AppConstContainer GetInstance()
	{
		return s_instance;
	}


	//--------------------------------------------------------------------
	/**
		後始末.
	*/
	public override void Dispose()
	{
		// メンバを見て後始末を行う
		InnerClearCache();
		m_cache_data = null;
		m_cache_data_event = null;
	}


	//--------------------------------------------------------------------
	/**
		キャッシュクリア.
	*/
	public void ClearCache()
	{
		InnerClearCache();
	}

	//--------------------------------------------------------------------
	/**
		キャッシュクリア（内部）.
	*/
	private void InnerClearCache()
	{
		// Both dictionaries also record keys the queries did not find. Clearing them is what makes
		// such a key get queried again.
		m_cache_data.Clear();
		m_cache_data_event.Clear();
	}

	//--------------------------------------------------------------------
	/**
		読み込み（文字列型）.
		@param constant_key 定数キー
		@retval 定数値
	*/
	public string GetConstStringValue(string constant_key)
	{
		stConstInfo const_info = InnerGetConstInfo(constant_key);

		// The cast requires value to be a string or null; any other type throws
		// InvalidCastException. A missing key gives a null value and so an empty string.
		string result = (string)(const_info.value);

		if (result == null)
		{
			result = String.Empty;
		}

		return result;
	}

	//--------------------------------------------------------------------
	/**
		読み込み（整数型）.
		@param constant_key 定数キー
		@retval 定数値
	*/
	public int GetConstIntValue(string constant_key)
	{
		int result = 0;

		stConstInfo const_info = InnerGetConstInfo(constant_key);
		string value = (string)(const_info.value);

		if (value != null)
		{
			int num = 0;
			// int.TryParse with default settings accepts an optional sign and surrounding
			// whitespace but no decimal point or group separators. So "12" gives 12, while "1.5"
			// or "1,000" gives 0.
			if (int.TryParse(value, out num))
			{
				result = num;
			}
		}

		return result;
	}

	//--------------------------------------------------------------------
	/**
		読み込み（実数型）.
		@param constant_key 定数キー
		@retval 定数値
	*/
	public float GetConstFloatValue(string constant_key)
	{
		// A missing or unparseable value gives 0. AllowThousands lets "1,234.5" parse as 1234.5.
		float result = 0F;

		stConstInfo const_info = InnerGetConstInfo(constant_key);
		string value = (string)(const_info.value);

		if (value != null)
		{
			float num = 0F;
			// Parsing uses the invariant culture, so a value such as "1.5" does not depend on the
			// device's decimal separator.
			if (float.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out num))
			{
				result = num;
			}
		}

		return result;
	}

	/// <summary>
	/// A class mirroring stConstInfo, so the WithInfo getters can fill an object that the caller
	/// owns and still sees after the call. The argument must not be null, because CopyFrom is
	/// called on it.
	/// </summary>
	public class ConstInfo
	{
		public object value;					// 値
		public string valid_date_start;			// データ有効開始期限
		public string valid_date_end;			// データ有効終了期限
		public int extinfo_type;				// 拡張情報タイプ

		public ConstInfo()
		{
		}

		public void CopyFrom(stConstInfo src_const_info)
		{
			value = src_const_info.value;
			valid_date_start = src_const_info.valid_date_start;
			valid_date_end = src_const_info.valid_date_end;
			extinfo_type = src_const_info.extinfo_type;
		}
	}

	//--------------------------------------------------------------------
	/**
		読み込み（文字列型） 定数情報付き.
		@param constant_key 定数キー
		@param const_info 参照される定数情報
		@param constant_key_for_like LIKE検索用のキー
		@retval 定数値
	*/
	public string GetConstStringValueWithInfo(string constant_key, ConstInfo const_info, string constant_key_for_like = null)
	{
		stConstInfo constant_info = InnerGetConstInfo(constant_key, constant_key_for_like);
		// The like key changes only which master rows get loaded into the cache. The entry
		// returned is still chosen by constant_key.
		const_info.CopyFrom(constant_info);

		string result = (string)(const_info.value);

		if (result == null)
		{
			result = String.Empty;
		}

		return result;
	}

	//--------------------------------------------------------------------
	/**
		読み込み（整数型） 定数情報付き.
		@param constant_key 定数キー
		@param const_info 参照される定数情報
		@param constant_key_for_like LIKE検索用のキー
		@retval 定数値
	*/
	public int GetConstIntValueWithInfo(string constant_key, ConstInfo const_info, string constant_key_for_like = null)
	{
		int result = 0;

		stConstInfo constant_info = InnerGetConstInfo(constant_key, constant_key_for_like);
		const_info.CopyFrom(constant_info);
		string value = (string)(const_info.value);

		if (value != null)
		{
			int num = 0;
			if (int.TryParse(value, out num))
			{
				result = num;
			}
		}

		return result;
	}

	//--------------------------------------------------------------------
	/**
		読み込み（実数型） 定数情報付き.
		@param constant_key 定数キー
		@param const_info 参照される定数情報
		@param constant_key_for_like LIKE検索用のキー
		@retval 定数値
	*/
	public float GetConstFloatValueWithInfo(string constant_key, ConstInfo const_info, string constant_key_for_like = null)
	{
		float result = 0F;

		stConstInfo constant_info = InnerGetConstInfo(constant_key, constant_key_for_like);
		const_info.CopyFrom(constant_info);
		string value = (string)(const_info.value);

		if (value != null)
		{
			float num = 0F;
			if (float.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out num))
			{
				result = num;
			}
		}

		return result;
	}

	//--------------------------------------------------------------------
	/**
		定数情報を取得する.
		@param constant_key 定数キー
		@param constant_key_for_like LIKE検索用のキー
		@retval 定数情報
	*/
	private stConstInfo InnerGetConstInfo(string constant_key, string constant_key_for_like = null)
	{
		stConstInfo const_info = new stConstInfo();
		const_info.Clear();

		// 現在日時
		DateTime now_date = AppNetDataContainer.GetInstance().GetPresumedServerTime();
		// Fixed-width, zero-padded fields make ordinal string order match time order, which the
		// window checks below depend on. Stored start and end values compare correctly only if
		// they use the same format.
		string now_date_str = now_date.ToString("yyyy-MM-dd HH:mm:ss");
		
		bool valid = false;

		if (m_cache_data_event.ContainsKey(constant_key) == true)
		{
			// 存在している情報の日付をチェック
			List<stConstInfo> target_cache = m_cache_data_event[constant_key];
			// Entries are tried in list order, and the first whose window contains now wins. An
			// empty start or end leaves that side open, and both ends are inclusive.
			foreach (stConstInfo sci in target_cache)
			{
				if (String.IsNullOrEmpty(sci.valid_date_start) || (String.Compare(sci.valid_date_start, now_date_str, StringComparison.Ordinal) <= 0))
				{
					// 開始時間省略 or 開始時間＜＝現在時間
					if (String.IsNullOrEmpty(sci.valid_date_end) || (String.Compare(sci.valid_date_end, now_date_str, StringComparison.Ordinal) >= 0))
					{
						// 終了時間省略 or 終了時間＞＝現在時間
						valid = true;
						const_info = sci;
						break;
					}
				}
			}
		}

		// The plain entry is used only when no event entry matched, so an event value inside its
		// window overrides it.
		if ((valid == false) && ((m_cache_data.ContainsKey(constant_key) == true)))
		{
			valid = true;
			const_info = m_cache_data[constant_key];
		}

		if (valid == false)
		{
			string use_key;

			// With a like key, the queries below match by pattern and may load several keys at
			// once. Each result is still filed under its own row's key.
			if (constant_key_for_like != null) {
				use_key = constant_key_for_like;
			} else {
				use_key = constant_key;
			}

			if (m_cache_data_event.ContainsKey(use_key) == false)
			{
				// 定義キャッシュ生成（イベント用）
				List<AppConstantEventMasterData> master_list = AppDataUtil.QueryConstantEventMasterDataList(-1, use_key, (constant_key_for_like != null), null);
				List<stConstInfo> event_cache_list = new List<stConstInfo>();
				Dictionary<string, int> added_list = new Dictionary<string, int>();

				foreach (AppConstantEventMasterData master in master_list)
				{
					stConstInfo sci = new stConstInfo();
					sci.value = master.GetConstantValue();
					sci.valid_date_start = master.GetValidDateStart();
					sci.valid_date_end = master.GetValidDateEnd();
					sci.extinfo_type = master.GetExtinfoType();

					List<stConstInfo> check_list;
					if (m_cache_data_event.ContainsKey(master.GetConstantKey()) == true)
					{
						check_list = m_cache_data_event[master.GetConstantKey()];

						// added_list marks keys already touched in this load. The first row for a
						// key empties any older list for it, and later rows for the same key are
						// appended, so a reload replaces entries rather than duplicating them.
						if (added_list.ContainsKey(master.GetConstantKey()) == false)
						{
							// 一旦クリア
							check_list.Clear();
						}
					}
					else
					{
						check_list = new List<stConstInfo>();
					}
					
					event_cache_list.Add(sci);
					check_list.Add(sci);
					m_cache_data_event[master.GetConstantKey()] = check_list;

					added_list[master.GetConstantKey()] = 1;
				}
				
				// When no row carried use_key itself, the whole result list is stored under
				// use_key, empty if nothing was found, so the same miss does not query again.
				// Otherwise use_key already holds its own rows.
				if (m_cache_data_event.ContainsKey(use_key) == false)
				{
					m_cache_data_event[use_key] = event_cache_list;
				}
				else
				{
					event_cache_list.Clear();
				}
			}

			// 通常の定義が無ければ生成する
			if (m_cache_data.ContainsKey(use_key) == false)
			{
				List<AppConstantMasterData> constant_list;
				stConstInfo default_const = new stConstInfo();
				default_const.Clear();

				constant_list = AppDataUtil.QueryConstantMasterDataList(-1, use_key, (constant_key_for_like != null));

				foreach (AppConstantMasterData constant_mst in constant_list)
				{
					default_const.value = constant_mst.GetConstantValue();
					default_const.valid_date_start = null;
					default_const.valid_date_end = null;
					default_const.extinfo_type = 0;

					m_cache_data[constant_mst.GetConstantKey()] = default_const;
				}

				// If no row has the key use_key, use_key still gets an entry: the last row's
				// values, or a cleared entry when the query returned nothing. Either way, the next
				// call for it is answered from the cache.
				if (m_cache_data.ContainsKey(use_key) == false)
				{
					m_cache_data[use_key] = default_const;
				}
			}

			// 再チェック
			if (m_cache_data_event.ContainsKey(constant_key) == true)
			{
				// The recheck uses constant_key, not use_key, so with a like key a result is found
				// only if an entry for constant_key was loaded.
				List<stConstInfo> target_cache = m_cache_data_event[constant_key];
				foreach (stConstInfo sci in target_cache)
				{
					if (String.IsNullOrEmpty(sci.valid_date_start) || (String.Compare(sci.valid_date_start, now_date_str, StringComparison.Ordinal) <= 0))
					{
						// 開始時間省略 or 開始時間＜＝現在時間
						if (String.IsNullOrEmpty(sci.valid_date_end) || (String.Compare(sci.valid_date_end, now_date_str, StringComparison.Ordinal) >= 0))
						{
							// 終了時間省略 or 終了時間＞＝現在時間
							valid = true;
							const_info = sci;
							break;
						}
					}
				}
			}

			// 再チェック
			if ((valid == false) && ((m_cache_data.ContainsKey(constant_key) == true)))
			{
				valid = true;
				const_info = m_cache_data[constant_key];
			}
		}

		// When neither dictionary has constant_key after loading, the cleared entry from the start
		// is returned, so callers see a null value.
		return const_info;
	}
	
	/// <summary>
	/// Writes only into the plain dictionary and clears the window fields. An event entry for the
	/// same key whose window covers now is still returned ahead of this value.
	/// </summary>
	public void SetConstantData(AppConstantMasterData constant_master)
	{
		string key = constant_master.GetConstantKey();
		stConstInfo const_info;

		if (m_cache_data.ContainsKey(key) == true)
		{
			const_info = m_cache_data[key];
		}
		else
		{
			const_info = new stConstInfo();
		}

		const_info.value = constant_master.GetConstantValue();
		const_info.valid_date_start = null;
		const_info.valid_date_end = null;
		const_info.extinfo_type = 0;
			
		m_cache_data[key] = const_info;
	}
}
