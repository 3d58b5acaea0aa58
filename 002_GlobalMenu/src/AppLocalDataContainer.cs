/*
 * Keeps the player's local settings as a single process-wide instance holding two copies of the
 * same struct. m_data mirrors what was last loaded from or saved to the local_data table, and
 * m_tmp_data is the working copy that every getter and setter touches. SaveData compares the two,
 * writes one JSON record with id 1 only when they differ, then copies the working values back into
 * m_data. LoadData reads the first table row into m_data and deep-copies it into m_tmp_data.
 * Per-screen sort choices are packed as 4-bit values, eight per int.
 */
using System;
using System.Data;
using Mono.Data.Sqlite;

/// <summary>
/// ローカルデータコンテナ.
/// </summary>
public class AppLocalDataContainer : aeBase
{
	/// <summary>
	/// オートモード.
	/// </summary>
	public enum eAutoMode
	{
		/// <summary>
		/// Stored as its int value in auto_mode; InnerClear starts from None.
		/// </summary>
		None = 0,		// 通常(実際はこれはないけど).
		HightSpeed,		// 高速.
		SupperSpeed,	// 超高速.
	}

	/// <summary>
	/// ソートタイプ.
	/// IDは単に連番、セーブデータも連番なので、番号を入れ替えないように！
	/// また４bit確保で単一パラメータ、足りなくなったら要違うの作る.
	/// </summary>
	public enum eSortType
	{
		/// <summary>
		/// Each value is a slot index: value / 8 picks the int in sort_type and value % 8 picks the
		/// 4-bit field, so reordering would make a screen read another screen's stored setting.
		/// </summary>
		CharList = 0,		// キャラクター一覧のソート.
		AbirityList,		// 特性一覧.
		SellChar,			// キャラクター売却.
		SellAbility,		// 特性売却.
		CharUpgrade,		// キャラクター強化素材.
		AbiSetCharList,		// 特性セット可能キャラ一覧.
		AbilitySet,			// 特性セット.
		DeckEdit,			// デッキ編成.
		LimitBreak,			// 限界突破.
		ChangeToAbi,		// 特性化.
		EtcBookList,		// その他アイテム図鑑.
		FriendList,			// フレンドリスト.
		PvpPieceList,		// ピースリスト(PVP).
		PieceList,			// ピースリスト(戦闘外)
		QuestSupport,		// クエストサポートキャラ選択.
		/// <summary>
		/// MaxType (15) is not a screen; it only sizes the array in CreateSortType.
		/// </summary>
		MaxType,			// 最大数.
	}
	
	/// <summary>
	/// ローカルデータ.
	/// </summary>
	private struct stLocalData
	{
		public float bgm_volume;
		public float se_volume;
		public float voice_volume;			// NOTE: v0.6.0転送用にとってある.
		public int news_index;
		public string barth_day;			// 誕生日のひと.
		public bool on_push;				// プッシュ通知のオンオフ.
		public string dish_book;			// 決戦場図鑑.
		public int auto_mode;				// オートモード.
		/// <summary>
		/// Null until CreateSortType runs; SetSortType and LoadData create it, and InnerClear
		/// resets it to null.
		/// </summary>
		public int[] sort_type;				// ソートタイプ. 新しいソートを追加するならここを拡張.

		/// <summary>
		/// Returns a copy whose sort_type is a new array, so later SetSortType calls on the working
		/// copy cannot change the saved copy through a shared array.
		/// </summary>
		public static stLocalData DeepCopy(stLocalData src)
		{
			stLocalData _init_value = new stLocalData();
			// それぞれコピー.
			_init_value.bgm_volume					= src.bgm_volume;
			_init_value.se_volume					= src.se_volume;
			_init_value.voice_volume				= src.voice_volume;
			_init_value.news_index					= src.news_index;
			_init_value.barth_day					= src.barth_day;
			_init_value.on_push						= src.on_push;
			_init_value.dish_book					= src.dish_book;
			_init_value.auto_mode					= src.auto_mode;
			
			// コピー先の初期化.
			_init_value.sort_type = null;
			// 配列があったら.
			if( src.sort_type != null )
			{
				// メモリ生成.
				_init_value.CreateSortType();
				// ソートタイプをコピー.
				int _copy_size = src.sort_type.Length;
				// コピー先がコピー元よりも小さかったら、コピー先のサイズに合わせる.
				if( (_init_value.sort_type.Length != src.sort_type.Length) && (_init_value.sort_type.Length < src.sort_type.Length) )
				{
					// A source array longer than the current size, for example 3 ints against 2,
					// copies only the first 2; a shorter source leaves the remaining slots at 0.
					aeDebug.Warning( "ソートタイプコピーのサイズ不足" );
					_copy_size = _init_value.sort_type.Length;
				}
				// コピー.
				for( int i = 0; i < _copy_size; i++ )
				{
					_init_value.sort_type[ i ] = src.sort_type[ i ];
				}
			}

			return _init_value;
		}
		/// <summary>
		/// Field-by-field equality used by SaveData to skip unchanged writes; floats and strings
		/// use ==, and the sort arrays are compared only if all scalar fields match.
		/// </summary>
		public bool IsSame(stLocalData src)
		{
			bool _is_same =			(bgm_volume == src.bgm_volume)
							&&		(se_volume == src.se_volume)
							&&		(voice_volume == src.voice_volume)
							&&		(news_index == src.news_index)
							&&		(barth_day == src.barth_day)
							&&		(on_push == src.on_push)
							&&		(dish_book == src.dish_book)
							&&		(auto_mode == src.auto_mode)
						;
			// 上記がダメならソート比較はやらない.
			if( _is_same )
			{
				// そのほかデータの同一チェック.
				_is_same = IsSameSortType(src);
				// 漏れが無いか都度チェックはやっていきましょう.
			}
			return _is_same;
		}
		/// <summary>
		/// Two null arrays count as equal and one null does not; otherwise lengths and then every
		/// element must match. A never-created array therefore differs from a loaded all-zero one.
		/// </summary>
		public bool IsSameSortType(stLocalData src)
		{
			// 二つの配列が指しているメモリの内容が等しいか確認する
			// つまり同じ内容の配列じゃない物が来たらダメですよ的な
			if (sort_type == null)
			{
				if(src.sort_type != null)
				{
					return false;
				}
			}else
			{
				if(src.sort_type == null)
				{
					return false;
				}else
				{
					if(sort_type.Length != src.sort_type.Length)
					{
						return false;
					}

					for (int i = 0; i < sort_type.Length; i++)
					{
						if(sort_type[i] != src.sort_type[i])
						{
							return false;
						}
					}
				}
			}

			return true; //問題なし...
		}

		/// <summary>
		/// ソートタイプを作成.
		/// 一つの区画に8つずつ列挙しているので、区画番号 (MaxType / 8) に次区画用として+1する.
		/// </summary>
		public void CreateSortType()
		{
			// With MaxType 15: 15 / 8 = 1, plus one gives 2 ints, which hold 16 four-bit slots for
			// types 0 to 15.
			int _size = (int)eSortType.MaxType / 8;
			_size++;
			sort_type = new int[ _size ];
		}
	}
	
	/// <summary>
	/// Baseline for change detection; only InnerClear, LoadData and a completed SaveData write it.
	/// </summary>
	private stLocalData m_data;
	private stLocalData m_tmp_data;// ゲーム中の値の変更はこちらを通すようにすることでsaveコールを少なくする.
	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public AppLocalDataContainer()
	{
		// 初期化.
		InnerClear();
	}
	
	/// <summary>
	/// Created when the type is initialized; Dispose only resets values to defaults, so the same
	/// instance stays usable.
	/// </summary>
	static private AppLocalDataContainer m_instance = new AppLocalDataContainer();
	/// <summary>
	/// インスタンス取得.
	/// </summary>
	/// <returns>インスタンス.</returns>
	static public AppLocalDataContainer GetInstance()
	{
		return m_instance;
	}
	
	/// <summary>
	/// 開放.
	/// </summary>
	public override void Dispose()
	{
		// 初期化.
		InnerClear();
	}
	
	/// <summary>
	/// 内部クリア.
	/// </summary>
	private void InnerClear()
	{
		// それぞれ初期化.
		m_data.bgm_volume					= 1.0f;
		m_data.se_volume					= 1.0f;
		m_data.voice_volume					= 1.0f;
		m_data.news_index					= 0;
		m_data.barth_day					= string.Empty;
		m_data.on_push						= true;
		m_data.dish_book					= string.Empty;
		// These defaults also remain when LoadData finds no row, since it then leaves the values
		// untouched.
		m_data.auto_mode					= (int)eAutoMode.None;

		// 内部変数初期化
		m_data.sort_type					= null;// 保険.


		// ゲーム中値の変更はこちらに.
		m_tmp_data = stLocalData.DeepCopy(m_data);
	}
	
	/// <summary>
	/// BGMボリューム取得.
	/// ゲーム中はこちらから引く.
	/// </summary>
	/// <returns>BGMボリューム.</returns>
	public float GetBGMVolume()
	{
		return m_tmp_data.bgm_volume;
	}
	/// <summary>
	/// BGMボリューム設定.
	/// ゲーム中はこちらから引く.
	/// </summary>
	/// <param name="bgm_volume">BGMボリューム.</param>
	public void SetBGMVolume(float bgm_volume)
	{
		m_tmp_data.bgm_volume = bgm_volume;
	}
	
	/// <summary>
	/// SEボリューム取得.
	/// ゲーム中はこちらから引く.
	/// </summary>
	/// <returns>SEボリューム.</returns>
	public float GetSEVolume()
	{
		return m_tmp_data.se_volume;
	}
	/// <summary>
	/// SEボリューム設定.
	/// ゲーム中はこちらから引く.
	/// </summary>
	/// <param name="se_volume">SEボリューム.</param>
	public void SetSEVolume(float se_volume)
	{
		m_tmp_data.se_volume = se_volume;
	}
	
	/// <summary>
	/// ボイスボリューム取得.
	/// NOTE: v0.6.0転送用にとってある.
	/// ゲーム中はこちらから引く.
	/// </summary>
	/// <returns>ボイスボリューム.</returns>
	public float GetVoiceVolume()
	{
		return m_tmp_data.voice_volume;
	}
	/// <summary>
	/// ボイスボリューム設定.
	/// NOTE: v0.6.0転送用にとってある.
	/// ゲーム中はこちらから引く.
	/// </summary>
	/// <param name="voice_volume">ボイスボリューム.</param>
	public void SetVoiceVolume(float voice_volume)
	{
		m_tmp_data.voice_volume = voice_volume;
	}

	/// <summary>
	/// お知らせ番号取得.
	/// ゲーム中はこちらから引く.
	/// </summary>
	/// <returns>お知らせ番号.</returns>
	public int GetNewsIndex()
	{
		return m_tmp_data.news_index;
	}
	/// <summary>
	/// お知らせ番号設定.
	/// ゲーム中はこちらから引く.
	/// </summary>
	/// <param name="news_index">お知らせ番号.</param>
	public void SetNewsIndex(int news_index)
	{
		m_tmp_data.news_index = news_index;
	}

	/// <summary>
	/// プッシュ通知のオンオフ.
	/// ゲーム中はこちらから引く.
	/// </summary>
	/// <returns>プッシュ通知のオンオフ.</returns>
	public bool IsOnPush()
	{
		return m_tmp_data.on_push;
	}
	/// <summary>
	/// プッシュ通知のオンオフ.
	/// ゲーム中はこちらから引く.
	/// </summary>
	/// <param name="push">プッシュ通知のオンオフ.</param>
	public void SetPushFlag( bool push )
	{
		m_tmp_data.on_push = push;
	}
	
	/// <summary>
	/// 誕生日のひと.
	/// ゲーム中はこちらから引く.
	/// </summary>
	/// <returns>誕生日のひと.</returns>
	public string GetBarthDay()
	{
		return m_tmp_data.barth_day;
	}
	/// <summary>
	/// 誕生日のひと.
	/// ゲーム中はこちらから引く.
	/// </summary>
	/// <param name="barth_day">誕生日のひと.</param>
	public void SetBarthDay(string barth_day)
	{
		m_tmp_data.barth_day = barth_day;
	}
	/// <summary>
	/// 誕生日登録されているかどうか.
	/// NULLでも空文字列でもなければ登録扱い.
	/// ゲーム中はこちらから引く.
	/// </summary>
	/// <returns>誕生日登録されているかどうか.</returns>
	public bool IsRegistBarthDay()
	{
		// Returns false both for null and for the empty string that InnerClear sets.
		return (m_tmp_data.barth_day != string.Empty) && (m_tmp_data.barth_day != null);
	}

	/// <summary>
	/// 決戦場図鑑設定.
	/// ゲーム中はこちらから引く.
	/// </summary>
	/// <param name="dish_book">決戦場図鑑.</param>
	public void SetDishBook(string dish_book)
	{
		m_tmp_data.dish_book = dish_book;
	}
	/// <summary>
	/// 決戦場図鑑.
	/// ゲーム中はこちらから引く.
	/// </summary>
	/// <returns>決戦場図鑑.</returns>
	public string GetDishBook()
	{
		return m_tmp_data.dish_book;
	}
	
	/// <summary>
	/// オートモード設定.
	/// ゲーム中はこちらから引く.
	/// </summary>
	/// <param name="auto_mode">オートモード.</param>
	public void SetAutoMode(int auto_mode)
	{
		m_tmp_data.auto_mode = auto_mode;
	}
	/// <summary>
	/// オートモード.
	/// ゲーム中はこちらから引く.
	/// </summary>
	/// <returns>オートモード.</returns>
	public int GetAutoMode()
	{
		return m_tmp_data.auto_mode;
	}
	
	/// <summary>
	/// ソートタイプ設定.
	/// ソートタイプ資料にあるが、一画面につき３ソートしかない、意味が重複しているソートに関しては情報を集約して５ソートにしている.
	/// ゲーム中はこちらから引く.
	/// </summary>
	/// <param name="type">ソートタイプ.</param>
	/// <param name="param">ソートパラメータ.</param>
	public void SetSortType(eSortType type, int param)
	{
		// Creating the array here makes the working copy differ from a never-loaded m_data with
		// its null array, so the next SaveData writes even if every stored value is 0.
		if(m_tmp_data.sort_type == null)
		{
			// Worked example for QuestSupport (14) with param 5: part = 14 / 8 = 1 and shift = 14
			// % 8 = 6, so bits 24 to 27 of sort_type[1] are cleared and then set to 5 << 24; only
			// the low 4 bits of param are kept.
			m_tmp_data.CreateSortType();
		}
		
		// 一つの区間に、8つずつのパラメータ(ID)が列挙されている.
		// 列挙区間.
		int _part = (int)type / 8;
		// ビット列.
		int _param_shift = (int)type % 8;
		// コードされた値.
		int _filled_param = ( param & 0x0f ) << ( _param_shift * 4 );
		// ソートしたいIDだけ消す為のソートフラグ.
		int _sort_filter = ( 0x0f << ( _param_shift * 4 ) );
		// 目的のIDのソートフラグ以外のパラメータ.
		int _cleared_param = m_tmp_data.sort_type[ _part ] & ~_sort_filter;
		
		// 値設定.
		m_tmp_data.sort_type[ _part ] = _cleared_param | _filled_param;// 目的のソートIDだけクリアしてフラグに設定.
	}
	/// <summary>
	/// ソートタイプ取得.
	/// ソートタイプ資料にあるが、一画面につき３ソートしかない、意味が重複しているソートに関しては情報を集約して５ソートにしている.
	/// ゲーム中はこちらから引く.
	/// </summary>
	/// <param name="type">ソートタイプ.</param>
	/// <returns> ソートパラメータ. </returns>
	public int GetSortType(eSortType type)
	{
		// Before any SetSortType or LoadData there is no array, so every type reads as 0;
		// otherwise it masks the same field SetSortType wrote and shifts it down, for example bits
		// 24 to 27 of sort_type[1] for QuestSupport.
		if(m_tmp_data.sort_type == null)
		{
			return 0;
		}
		
		// 一つの区間に、8つずつのパラメータ(ID)が列挙されている.
		// ビット列.
		int _param_shift = (int)type % 8;
		// ソートしたいIDだけ消す為のソートフラグ.
		int _sort_filter = ( 0x0f << ( _param_shift * 4 ) );

		// 目的のIDのソートフラグ以外のパラメータを捨てて、ソートフラグ部分だけ取り出した.
		int _extracted_flag =  m_tmp_data.sort_type[ (int)type / 8 ] & _sort_filter;
		// ソートパラメータを産み出す;
		return ( _extracted_flag >> ( _param_shift * 4 ) );
	}

	/// <summary>
	/// データセーブ.
	/// </summary>
	public void SaveData()
	{
		// 値が変更されていなければ、なにもやらない.
		if( m_data.IsSame(m_tmp_data) )
		{
			// 内容がおなじならなにもしない.
			return;
		}

		// 値が違うならファイル書き込みにいく.
		// インスタンス取得.
		aeLocalDb.aeLocalDbManager local_db_manager = aeLocalDb.aeLocalDbManager.GetInstance();
		
		// JSONでセーブデータを作成する.
		aeJson.aeJsonData _root			= aeJson.aeJsonData.NewArrayJsonData();
		// Every save builds exactly one record, and it always has id 1.
		aeJson.aeJsonData _record		= aeJson.aeJsonData.NewObjectJsonData();
		_record["id"]					= 1;
		AppDataUtil.SetFloatValue	( _record, "bgm_volume"		, m_tmp_data.bgm_volume		);
		AppDataUtil.SetFloatValue	( _record, "se_volume"		, m_tmp_data.se_volume		);
		AppDataUtil.SetFloatValue	( _record, "voice_volume"	, m_tmp_data.voice_volume	);
		AppDataUtil.SetIntValue		( _record, "news_index"		, m_tmp_data.news_index		);
		AppDataUtil.SetStringValue	( _record, "barth_day"		, m_tmp_data.barth_day		);
		AppDataUtil.SetBoolValue	( _record, "on_push"		, m_tmp_data.on_push		);
		AppDataUtil.SetStringValue	( _record, "dish_book"		, m_tmp_data.dish_book		);
		AppDataUtil.SetIntValue		( _record, "auto_mode"		, m_tmp_data.auto_mode		);
		// ソートタイプ.
		if(m_tmp_data.sort_type != null)
		{
			// Columns are named sort_type_0, sort_type_1 and so on; with the 2-int array that
			// gives two columns, matching the names LoadData reads back.
			for( int i = 0; i < m_tmp_data.sort_type.Length; i++ )
			{
				AppDataUtil.SetIntValue	( _record, "sort_type_" + i.ToString(), m_tmp_data.sort_type[ i ]	);
			}
		}
		// If ImportJsonData throws, EndTransaction still runs in finally, but the exception skips
		// the copy into m_data, so the change stays pending and the next SaveData tries again.
		_root.Add ( _record );

		// 書き込み.
		try
		{
			// トランザクション開始.
			local_db_manager.BeginTransaction();
			// 書き込み.
			local_db_manager.ImportJsonData( "local_data", _root, false );
		}finally
		{
			// トランザクション終了
			local_db_manager.EndTransaction();
		}

		// セーブに成功したら、こちらのコピーを作る.
		m_data = stLocalData.DeepCopy(m_tmp_data);
	}
	
	/// <summary>
	/// データロード.
	/// </summary>
	public bool LoadData()
	{
		// インスタンス取得.
		aeLocalDb.aeLocalDbManager local_db_manager = aeLocalDb.aeLocalDbManager.GetInstance();

		// id = 1 は固定.
		DataTable _data;
		// A missing table or other SQLite error is treated like an empty table: the method returns
		// false and leaves both copies as they were.
		try
		{
			_data = local_db_manager.Select( null, "local_data", null, null, null );
		}catch(SqliteException)
		{
			_data = null;
		}
		// Only the first row is read; any further rows are ignored.
		if( (_data != null) && (0 < _data.Rows.Count) )
		{
			DataRow _row = _data.Rows[0];
			// いろいろ処理して代入
			m_data.bgm_volume						= AppDataUtil.GetFloatValue		(_row, "bgm_volume"			, AppDataConst.eMustExists.False);
			m_data.se_volume						= AppDataUtil.GetFloatValue		(_row, "se_volume"			, AppDataConst.eMustExists.False);
			m_data.voice_volume						= AppDataUtil.GetFloatValue		(_row, "voice_volume"		, AppDataConst.eMustExists.False);
			m_data.news_index						= AppDataUtil.GetIntValue		(_row, "news_index"			, AppDataConst.eMustExists.False);
			m_data.barth_day						= AppDataUtil.GetStringValue	(_row, "barth_day"			, AppDataConst.eMustExists.False);
			m_data.on_push							= AppDataUtil.GetBoolValue		(_row, "on_push"			, AppDataConst.eMustExists.False);
			m_data.dish_book						= AppDataUtil.GetStringValue	(_row, "dish_book"			, AppDataConst.eMustExists.False);
			m_data.auto_mode						= AppDataUtil.GetIntValue		(_row, "auto_mode"			, AppDataConst.eMustExists.False);
		
			// ソートパラメータ.
			m_data.sort_type = null;
			// The array is recreated at full size here, so a row saved without some sort_type_
			// columns still yields a complete array, with eMustExists.False governing the absent
			// columns.
			m_data.CreateSortType();
			for( int i = 0; i < m_data.sort_type.Length; i++ )
			{
				m_data.sort_type[ i ] = AppDataUtil.GetIntValue		(_row, "sort_type_" + i.ToString(), AppDataConst.eMustExists.False);
			}
			
			// ゲーム中値の変更はこちらに.
			m_tmp_data = stLocalData.DeepCopy(m_data);
			
			return true;
		}

		return false;
	}
}
