/*
 * Holds one quest's master record and converts it between a source dictionary, an aeJson object
 * and another instance of the same class. UnserializeFrom fills the fields from the dictionary. It
 * turns parallel per-slot kind and id columns into item lists and drops empty slots.
 * SerializeToJson goes the other way and pads those lists back out with zeros to the fixed slot
 * counts. CopyFrom copies list contents element by element into this instance's own lists, while
 * the plain getters and setters hand out and take the live list references. The constructor must
 * allocate the lists before InnerClear runs, and Dispose clears them and then drops them.
 */
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// クエストマスタデータ
/// </summary>
public class AppQuestMasterData : aeBase, AppIMasterData
{
//[MEMO] 追加条件の数と素材の数と出現条件の数は、増やしても大丈夫。文字列結合キーを使っているデータは、特に変更すると影響が大きって厄介になるから、あらかじめ 4 にしておいた。
	public const int ADDCOND_NUM_MAX = 3;
	/// <summary>
	/// Slot width for reward data: SerializeToJson pads res_item_kind and res_item_id to this many
	/// entries, and UnserializeFrom reads res_cond_val, res_item_kind, res_item_id and res_item_num
	/// with this count.
	/// </summary>
	public const int RES_NUM_MAX = 4;
	/// <summary>
	/// Slot width for prerequisite quest ids, used both as the zero-padding width on write and as
	/// the read count on load.
	/// </summary>
	public const int OPEN_COND_QUEST_NUM_MAX = 5;
	/// <summary>
	/// Length of m_tension_add_vals, fixed in the constructor; CopyFrom and GetFloatValueArr both
	/// write into that array by index.
	/// </summary>
	public const int TENSION_ADD_VALS_NUM_MAX = 3;

	private int m_id;
	private int m_quest_type;	 // クエスト種別 0：救助要請 1：熟練度上げ 2：味方シャドー探し 3：DLコンテンツ 等
	private int m_quest_ch_id;
	private int m_event_id;	// イベントID
	private int m_term_type;	// 期間開催フラグ

	private int m_secret_quest_type;
	private int m_is_boss;
	private int m_quest_no;	 // クエスト番号
	private string m_name;	 // クエスト名
	private string m_description;	 // クエスト情報

	private string m_dlr_idstr;	 // PackageDLを指定するID

	private int m_publish_type;	 // 公開フラグ
	private string m_publish_date;	 // クエスト公開日
	private string m_close_date;	 // クエスト終了日

	private int m_consume_stamina;	 // クエストに必要なスタミナ
	private string m_demo_start_idstr;
	private string m_demo_end_idstr;

	private int m_res_exp_userself;
	private int m_res_exp_unit;
	private int m_res_gold_min;
	private int m_res_gold_max;
	private int m_res_event_pt_min;
	private int m_res_event_pt_max;
	/// <summary>
	/// Stored and written as read, with no padding or filtering, unlike the item and prerequisite
	/// lists.
	/// </summary>
	private List<int> m_res_cond_vals;
	/// <summary>
	/// Reward items rebuilt from the res_item_kind and res_item_id columns; only slots with a
	/// positive id are kept, so an index here can differ from the slot index used in
	/// m_res_item_nums.
	/// </summary>
	private List<AppItemIdentifier> m_res_items;
	private List<int> m_res_item_nums;

	/// <summary>
	/// Addition conditions are held as parallel lists of type, value, item and item count.
	/// </summary>
	private List<int> m_addcond_types;
	private List<int> m_addcond_vals;
	private List<AppItemIdentifier> m_addcond_items;
	private List<int> m_addcond_item_nums;

	private int m_firsttime_diam;

	/// <summary>
	/// Prerequisite quest ids; zero entries are removed on load and restored as padding on write.
	/// </summary>
	private List<int> m_open_cond_quest_ids;
	
	/// <summary>
	/// A fixed-size array rather than a list, allocated only in the constructor.
	/// </summary>
	private float[] m_tension_add_vals;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public AppQuestMasterData()
	{
		// The lists and the array must exist before InnerClear runs, because InnerClear hands the
		// existing objects to AppDataUtil.SafeDeepClearData instead of creating them.
		m_res_cond_vals = new List<int>();
		m_res_items = new List<AppItemIdentifier>();
		m_res_item_nums = new List<int>();
		m_addcond_types = new List<int>();
		m_addcond_vals = new List<int>();
		m_addcond_items = new List<AppItemIdentifier>();
		m_addcond_item_nums = new List<int>();
		m_open_cond_quest_ids = new List<int>();
		
		m_tension_add_vals = new float[TENSION_ADD_VALS_NUM_MAX];

		InnerClear();
	}

	/// <summary>
	/// 廃棄します。
	/// </summary>
	public override void	Dispose()
	{
		// Fields are reset first, then the collection references are dropped, so after this every
		// list getter and GetTensionAddVals return null.
		InnerClear();
		m_res_cond_vals = null;
		m_res_items = null;
		m_res_item_nums = null;
		m_addcond_types = null;
		m_addcond_vals = null;
		m_addcond_items = null;
		m_addcond_item_nums = null;
		m_open_cond_quest_ids = null;
		m_tension_add_vals = null;

		base.Dispose();
	}

	/// <summary>
	/// クラス名を取得
	/// </summary>
	public string GetClassName()
	{
		return "Quest";
	}

	/// <summary>
	/// キャッシュ識別子を取得
	/// </summary>
	public string GetCacheIdentifier()
	{
		// Joins the class name and id, e.g. id 1203 gives "Quest_1203"; two records with the same
		// id share one key.
		return GetClassName() + "_" + GetId();
	}

	/// <summary>
	/// Public entry to InnerClear; the same list and array objects are kept, so references already
	/// handed out by getters still point at them.
	/// </summary>
	public void Clear()
	{
		InnerClear();
	}

	/// <summary>
	/// Scalars go to 0 and strings to string.Empty, and each collection is passed to
	/// AppDataUtil.SafeDeepClearData rather than replaced.
	/// </summary>
	private void InnerClear()
	{
		m_id = 0;
		m_quest_type = 0;
		m_quest_ch_id = 0;
		m_event_id = 0;
		m_term_type = 0;
		m_secret_quest_type = 0;
		m_is_boss = 0;
		m_quest_no = 0;
		m_name = string.Empty;
		m_description = string.Empty;

		m_dlr_idstr = string.Empty;

		m_publish_type = 0;
		m_publish_date = string.Empty;
		m_close_date = string.Empty;

		m_consume_stamina = 0;
		m_demo_start_idstr = string.Empty;
		m_demo_end_idstr = string.Empty;

		m_res_exp_userself = 0;
		m_res_exp_unit = 0;
		m_res_gold_min = 0;
		m_res_gold_max = 0;
		m_res_event_pt_min = 0;
		m_res_event_pt_max = 0;
		AppDataUtil.SafeDeepClearData(m_res_cond_vals);
		AppDataUtil.SafeDeepClearData(m_res_items);
		AppDataUtil.SafeDeepClearData(m_res_item_nums);

		AppDataUtil.SafeDeepClearData(m_addcond_types);
		AppDataUtil.SafeDeepClearData(m_addcond_vals);
		AppDataUtil.SafeDeepClearData(m_addcond_items);
		AppDataUtil.SafeDeepClearData(m_addcond_item_nums);

		m_firsttime_diam = 0;

		AppDataUtil.SafeDeepClearData(m_open_cond_quest_ids);
		
		AppDataUtil.SafeDeepClearData(m_tension_add_vals);
	}

	/// <summary>
	/// 別のデータからコピー
	/// </summary>
	public virtual void CopyFrom( object src )
	{
		// A null src throws here; a src of an unrelated type fails the check and leaves every
		// field unchanged.
		System.Type t = src.GetType();
		if ( t.Equals( typeof( AppQuestMasterData ) ) || t.IsSubclassOf( typeof( AppQuestMasterData ) ) == true )
		{
			AppQuestMasterData cast_src = (AppQuestMasterData)src;
			m_id = cast_src.GetId();
			m_quest_type = cast_src.GetQuestType();
			m_quest_ch_id = cast_src.GetQuestChId();
			m_event_id = cast_src.GetEventId();
			m_term_type = cast_src.GetTermType();
			m_secret_quest_type = cast_src.GetSecretQuestType();
			m_is_boss = cast_src.GetIsBoss();
			m_quest_no = cast_src.GetQuestNo();
			m_name = cast_src.GetName();
			m_description = cast_src.GetDescription();

			m_dlr_idstr = cast_src.GetDlrIdstr();

			m_publish_type = cast_src.GetPublishType();
			m_publish_date = cast_src.GetPublishDate();
			m_close_date = cast_src.GetCloseDate();

			m_consume_stamina = cast_src.GetConsumeStamina();
			m_demo_start_idstr = cast_src.GetDemoStartIdstr();
			m_demo_end_idstr = cast_src.GetDemoEndIdstr();

			m_res_exp_userself = cast_src.GetResExpUserself();
			m_res_exp_unit = cast_src.GetResExpUnit();
			m_res_gold_min = cast_src.GetResGoldMin();
			m_res_gold_max = cast_src.GetResGoldMax();
			m_res_event_pt_min = cast_src.GetResEventPtMin();
			m_res_event_pt_max = cast_src.GetResEventPtMax();
			// Each list is cleared and refilled one element at a time, so this instance keeps its
			// own list objects instead of sharing the source's.
			m_res_cond_vals.Clear();
			foreach ( int val in cast_src.GetResCondVals() )
			{
				m_res_cond_vals.Add( val );
			}

			m_res_items.Clear();
			foreach ( AppItemIdentifier src_item in cast_src.GetResItems() )
			{
				// Each item identifier is a new instance filled through CopyFrom, so the two
				// records do not share item objects.
				AppItemIdentifier dst_item = new AppItemIdentifier();
				dst_item.CopyFrom( src_item );
				m_res_items.Add( dst_item );
			}

			m_res_item_nums.Clear();
			foreach ( int num in cast_src.GetResItemNums() )
			{
				m_res_item_nums.Add( num );
			}

			m_addcond_types.Clear();
			foreach ( int num in cast_src.GetAddcondTypes() )
			{
				m_addcond_types.Add( num );
			}

			m_addcond_vals.Clear();
			foreach ( int num in cast_src.GetAddcondVals() )
			{
				m_addcond_vals.Add( num );
			}

			m_addcond_items.Clear();
			foreach ( AppItemIdentifier src_item in cast_src.GetAddcondItems() )
			{
				AppItemIdentifier dst_item = new AppItemIdentifier();
				dst_item.CopyFrom( src_item );
				m_addcond_items.Add( dst_item );
			}

			m_addcond_item_nums.Clear();
			foreach ( int num in cast_src.GetAddcondItemNums() )
			{
				m_addcond_item_nums.Add( num );
			}

			m_firsttime_diam = cast_src.GetFirsttimeDiam();

			m_open_cond_quest_ids.Clear();
			foreach ( int num in cast_src.GetOpenCondQuestIds() )
			{
				m_open_cond_quest_ids.Add( num );
			}
			
			// Copies by index into the existing array; the constructor allocated both arrays with
			// TENSION_ADD_VALS_NUM_MAX entries.
			for ( int i=0; i<cast_src.GetTensionAddVals().Length; i++ )
			{
				float num = cast_src.GetTensionAddVals()[i];
				m_tension_add_vals[i] = num;
			}
			
		}
	}

	/// <summary>
	/// Json形式にしてクラス情報を出力
	/// </summary>
	public aeJson.aeJsonData SerializeToJson()
	{
		aeJson.aeJsonData out_json = aeJson.aeJsonData.NewObjectJsonData();

		AppDataUtil.SetIntValue( out_json, "id", m_id );
		AppDataUtil.SetIntValue( out_json, "quest_type", m_quest_type );
		AppDataUtil.SetIntValue( out_json, "quest_ch_id", m_quest_ch_id );
		AppDataUtil.SetIntValue( out_json, "event_id", m_event_id );
		AppDataUtil.SetIntValue( out_json, "term_type", m_term_type );
		AppDataUtil.SetIntValue( out_json, "secret_quest_type", m_secret_quest_type );
		AppDataUtil.SetIntValue( out_json, "is_boss", m_is_boss );
		AppDataUtil.SetIntValue( out_json, "quest_no", m_quest_no );
		AppDataUtil.SetStringValue( out_json, "name", m_name );
		AppDataUtil.SetStringValue( out_json, "description", m_description );

		AppDataUtil.SetStringValue( out_json, "dlr_idstr", m_dlr_idstr );

		AppDataUtil.SetIntValue( out_json, "publish_type", m_publish_type );
		AppDataUtil.SetStringValue( out_json, "publish_date", m_publish_date );
		AppDataUtil.SetStringValue( out_json, "close_date", m_close_date );

		AppDataUtil.SetIntValue( out_json, "consume_stamina", m_consume_stamina );
		AppDataUtil.SetStringValue( out_json, "demo_start_idstr", m_demo_start_idstr );
		AppDataUtil.SetStringValue( out_json, "demo_end_idstr", m_demo_end_idstr );

		AppDataUtil.SetIntValue( out_json, "res_exp_userself", m_res_exp_userself );
		AppDataUtil.SetIntValue( out_json, "res_exp_unit", m_res_exp_unit );
		AppDataUtil.SetIntValue( out_json, "res_gold_min", m_res_gold_min );
		AppDataUtil.SetIntValue( out_json, "res_gold_max", m_res_gold_max );
		AppDataUtil.SetIntValue( out_json, "res_event_pt_min", m_res_event_pt_min );
		AppDataUtil.SetIntValue( out_json, "res_event_pt_max", m_res_event_pt_max );
		AppDataUtil.SetIntValues( out_json, "res_cond_val", m_res_cond_vals, AppDataConst.eRefkeyMode.Normal );
		// Reward items are split into two parallel int columns, kind and id. Example: items (kind
		// 3, id 101) and (kind 5, id 7) become res_item_kind [3,5,0,0] and res_item_id [101,7,0,0]
		// after padding to RES_NUM_MAX.
		List<int> item_kinds = new List<int>();
		List<int> item_ids = new List<int>();
		item_kinds.Clear();
		item_ids.Clear();
		int count = 0;
		foreach ( AppItemIdentifier item in m_res_items )
		{
			item_kinds.Add( item.GetItemKind() );
			item_ids.Add( item.GetId() );
			count++;
		}
		// Pads with zeros up to RES_NUM_MAX; UnserializeFrom skips zero ids, so the padding does
		// not come back as items. If there are more than RES_NUM_MAX items, all of them are
		// written and no padding is added.
		for ( ; count<RES_NUM_MAX; count++ )
		{
			item_kinds.Add( 0 );
			item_ids.Add( 0 );
		}
		AppDataUtil.SetIntValues( out_json, "res_item_kind", item_kinds, AppDataConst.eRefkeyMode.Normal );
		AppDataUtil.SetIntValues( out_json, "res_item_id", item_ids, AppDataConst.eRefkeyMode.Normal );
		// The counts are written at the list's own length, without padding.
		AppDataUtil.SetIntValues( out_json, "res_item_num", m_res_item_nums, AppDataConst.eRefkeyMode.Normal );

		AppDataUtil.SetIntValues( out_json, "addcond_type", m_addcond_types, AppDataConst.eRefkeyMode.Normal );
		AppDataUtil.SetIntValues( out_json, "addcond_val", m_addcond_vals, AppDataConst.eRefkeyMode.Normal );
		List<int> addcond_item_kinds = new List<int>();
		List<int> addcond_item_ids = new List<int>();
		addcond_item_kinds.Clear();
		addcond_item_ids.Clear();
		int addcond_cnt = 0;
		foreach ( AppItemIdentifier item in m_addcond_items )
		{
			addcond_item_kinds.Add( item.GetItemKind() );
			addcond_item_ids.Add( item.GetId() );
			addcond_cnt++;
		}
		// Same zero padding as the reward columns, to ADDCOND_NUM_MAX slots.
		for ( ; addcond_cnt<ADDCOND_NUM_MAX; addcond_cnt++ )
		{
			addcond_item_kinds.Add( 0 );
			addcond_item_ids.Add( 0 );
		}
		AppDataUtil.SetIntValues( out_json, "addcond_item_kind", addcond_item_kinds, AppDataConst.eRefkeyMode.Normal );
		AppDataUtil.SetIntValues( out_json, "addcond_item_id", addcond_item_ids, AppDataConst.eRefkeyMode.Normal );
		AppDataUtil.SetIntValues( out_json, "addcond_item_num", m_addcond_item_nums, AppDataConst.eRefkeyMode.Normal );

		AppDataUtil.SetIntValue( out_json, "firsttime_diam", m_firsttime_diam );

		// Example: prerequisites [12, 30] are written as [12, 30, 0, 0, 0].
		List<int> open_cond_quest_ids = new List<int>();
		open_cond_quest_ids.Clear();
		count = 0;
		foreach ( int id in m_open_cond_quest_ids )
		{
			open_cond_quest_ids.Add( id );
			count++;
		}
		for ( ; count<OPEN_COND_QUEST_NUM_MAX; count++ )
		{
			open_cond_quest_ids.Add( 0 );
		}
		AppDataUtil.SetIntValues( out_json, "open_cond_quest_id", open_cond_quest_ids, AppDataConst.eRefkeyMode.Normal );
		
		// Written as a float array at the field's own length.
		AppDataUtil.SetFloatValueArr( out_json, "tension_add_val", m_tension_add_vals, AppDataConst.eRefkeyMode.Normal );
		
		return out_json;
	}

	/// <summary>
	/// Json形式データを元にクラス情報を構築
	/// </summary>
	public void UnserializeFrom( IDictionary src_data, AppDataConst.eMustExists must_exists )
	{
		// Most keys follow the caller's must_exists. event_id, term_type, quest_no, dlr_idstr,
		// res_item_num, addcond_item_num and tension_add_val are always read with
		// eMustExists.False.
		m_id = AppDataUtil.GetIntValue( src_data, "id", must_exists );
		m_quest_type = AppDataUtil.GetIntValue( src_data, "quest_type", must_exists );
		m_quest_ch_id = AppDataUtil.GetIntValue( src_data, "quest_ch_id", must_exists );
		m_event_id = AppDataUtil.GetIntValue( src_data, "event_id", AppDataConst.eMustExists.False ); // クエストがスポットイベントに紐付く時に使用する
		m_term_type = AppDataUtil.GetIntValue( src_data, "term_type", AppDataConst.eMustExists.False );
		m_secret_quest_type = AppDataUtil.GetIntValue( src_data, "secret_quest_type", must_exists );
		m_is_boss = AppDataUtil.GetIntValue( src_data, "is_boss", must_exists );
		m_quest_no = AppDataUtil.GetIntValue( src_data, "quest_no", AppDataConst.eMustExists.False );
		m_name = AppDataUtil.GetStringValue( src_data, "name", must_exists );
		m_description = AppDataUtil.GetStringValue( src_data, "description", must_exists );

		m_dlr_idstr = AppDataUtil.GetStringValue( src_data, "dlr_idstr", AppDataConst.eMustExists.False );

		m_publish_type = AppDataUtil.GetIntValue( src_data, "publish_type", must_exists );
		m_publish_date = AppDataUtil.GetStringValue( src_data, "publish_date", must_exists );
		m_close_date = AppDataUtil.GetStringValue( src_data, "close_date", must_exists );

		m_consume_stamina = AppDataUtil.GetIntValue( src_data, "consume_stamina", must_exists );
		m_demo_start_idstr = AppDataUtil.GetStringValue( src_data, "demo_start_idstr", must_exists );
		m_demo_end_idstr = AppDataUtil.GetStringValue( src_data, "demo_end_idstr", must_exists );

		m_res_exp_userself = AppDataUtil.GetIntValue( src_data, "res_exp_userself", must_exists );
		m_res_exp_unit = AppDataUtil.GetIntValue( src_data, "res_exp_unit", must_exists );
		m_res_gold_min = AppDataUtil.GetIntValue( src_data, "res_gold_min", must_exists );
		m_res_gold_max = AppDataUtil.GetIntValue( src_data, "res_gold_max", must_exists );
		m_res_event_pt_min = AppDataUtil.GetIntValue( src_data, "res_event_pt_min", must_exists );
		m_res_event_pt_max = AppDataUtil.GetIntValue( src_data, "res_event_pt_max", must_exists );
		AppDataUtil.GetIntValues( m_res_cond_vals, src_data, "res_cond_val", RES_NUM_MAX, must_exists, AppDataConst.eRefkeyMode.Normal );
		// The list named ids receives the res_item_kind column and item_kinds receives
		// res_item_id. The loop below pairs them by slot, so each item takes its id from
		// res_item_id and its kind from res_item_kind.
		List<int> ids = new List<int>();
		List<int> item_kinds = new List<int>();
		AppDataUtil.GetIntValues( ids, src_data, "res_item_kind", RES_NUM_MAX, must_exists, AppDataConst.eRefkeyMode.Normal );
		AppDataUtil.GetIntValues( item_kinds, src_data, "res_item_id", RES_NUM_MAX, must_exists, AppDataConst.eRefkeyMode.Normal );
		m_res_items.Clear();
		int res_count = 0;
		foreach ( int id in item_kinds )
		{
			// A slot is kept only when its id is positive. Example: ids [101,0,7,0] with kinds
			// [3,0,5,0] yield two items, (101,3) and (7,5). res_count advances on skipped slots
			// too, so kinds stay aligned.
			if ( id > 0 )
			{
				int item_kind = ids[res_count];
				AppItemIdentifier item = new AppItemIdentifier();
				item.SetId( id );
				item.SetItemKind( item_kind );
				m_res_items.Add( item );
			}
			res_count++;
		}
		// Counts are loaded as their own list and are not filtered, so they keep their slot
		// positions.
		AppDataUtil.GetIntValues( m_res_item_nums, src_data, "res_item_num", RES_NUM_MAX, AppDataConst.eMustExists.False, AppDataConst.eRefkeyMode.Normal );

		AppDataUtil.GetIntValues( m_addcond_types, src_data, "addcond_type", ADDCOND_NUM_MAX, must_exists, AppDataConst.eRefkeyMode.Normal );
		AppDataUtil.GetIntValues( m_addcond_vals, src_data, "addcond_val", ADDCOND_NUM_MAX, must_exists, AppDataConst.eRefkeyMode.Normal );
		List<int> addcond_ids = new List<int>();
		List<int> addcond_item_kinds = new List<int>();
		AppDataUtil.GetIntValues( addcond_ids, src_data, "addcond_item_kind", ADDCOND_NUM_MAX, must_exists, AppDataConst.eRefkeyMode.Normal );
		AppDataUtil.GetIntValues( addcond_item_kinds, src_data, "addcond_item_id", ADDCOND_NUM_MAX, must_exists, AppDataConst.eRefkeyMode.Normal );
		m_addcond_items.Clear();
		int addcond_count = 0;
		// Same pairing and positive-id filter as the reward items, over the addcond columns read
		// with ADDCOND_NUM_MAX slots.
		foreach ( int id in addcond_item_kinds )
		{
			if ( id > 0 )
			{
				int item_kind = addcond_ids[addcond_count];
				AppItemIdentifier item = new AppItemIdentifier();
				item.SetId( id );
				item.SetItemKind( item_kind );
				m_addcond_items.Add( item );
			}
			addcond_count++;
		}
		// Read as optional with a slot count of 4.
		AppDataUtil.GetIntValues( m_addcond_item_nums, src_data, "addcond_item_num", 4, AppDataConst.eMustExists.False, AppDataConst.eRefkeyMode.Normal );

		m_firsttime_diam = AppDataUtil.GetIntValue( src_data, "firsttime_diam", must_exists );

		List<int> oc_ids = new List<int>();
		AppDataUtil.GetIntValues( oc_ids, src_data, "open_cond_quest_id", OPEN_COND_QUEST_NUM_MAX, must_exists, AppDataConst.eRefkeyMode.Normal );
		m_open_cond_quest_ids.Clear();
		// Zero and negative ids are dropped, which undoes the zero padding SerializeToJson adds.
		foreach ( int id in oc_ids )
		{
			if ( id > 0 )
			{
				m_open_cond_quest_ids.Add( id );
			}
		}
		
		// m_tension_add_vals is passed in and no result is assigned back, so the field keeps the
		// same array object.
		AppDataUtil.GetFloatValueArr( m_tension_add_vals, src_data, "tension_add_val", TENSION_ADD_VALS_NUM_MAX, AppDataConst.eMustExists.False, AppDataConst.eRefkeyMode.Normal );
		
	}

	/// <summary>
	/// ID を取得
	/// </summary>
	public int GetId()
	{
		return m_id;
	}

	/// <summary>
	/// ID を設定
	/// </summary>
	public void SetId( int id )
	{
		m_id = id;
	}

	/// <summary>
	/// クエスト種別を取得
	/// </summary>
	public int GetQuestType()
	{
		return m_quest_type;
	}

	/// <summary>
	/// クエスト種別を設定
	/// </summary>
	public void SetQuestType( int quest_type )
	{
		m_quest_type = quest_type;
	}

	public int GetQuestChId()
	{
		return m_quest_ch_id;
	}
	public void SetQuestChId( int quest_ch_id )
	{
		m_quest_ch_id = quest_ch_id;
	}

	/// <summary>
	/// イベントIDを取得
	/// </summary>
	public int GetEventId()
	{
		return m_event_id;
	}

	/// <summary>
	/// イベントIDを設定
	/// </summary>
	public void SetEventId( int event_id )
	{
		m_event_id = event_id;
	}

	/// <summary>
	/// 期間開催フラグを取得
	/// </summary>
	public int GetTermType()
	{
		return m_term_type;
	}
	public void SetTermType( int term_type )
	{
		m_term_type = term_type;
	}

	public int GetSecretQuestType()
	{
		return m_secret_quest_type;
	}
	public void SetSecretQuestType( int secret_quest_type )
	{
		m_secret_quest_type = secret_quest_type;
	}
	public int GetIsBoss()
	{
		return m_is_boss;
	}
	public void SetIsBoss( int is_boss )
	{
		m_is_boss = is_boss;
	}

	/// <summary>
	/// クエスト番号を取得
	/// </summary>
	public int GetQuestNo()
	{
		return m_quest_no;
	}

	/// <summary>
	/// クエスト番号を設定
	/// </summary>
	public void SetQuestNo( int quest_no )
	{
		m_quest_no = quest_no;
	}

	/// <summary>
	/// クエスト名を取得
	/// </summary>
	public string GetName()
	{
		return m_name;
	}

	/// <summary>
	/// クエスト名を設定
	/// </summary>
	public void SetName( string name )
	{
		m_name = name;
	}

	/// <summary>
	/// クエスト情報を取得
	/// </summary>
	public string GetDescription()
	{
		return m_description;
	}

	/// <summary>
	/// クエスト情報を設定
	/// </summary>
	public void SetDescription( string description )
	{
		m_description = description;
	}

	public string GetDlrIdstr()
	{
		return m_dlr_idstr;
	}
	public void SetDlrIdstr( string dlr_idstr )
	{
		m_dlr_idstr = dlr_idstr;
	}

	/// <summary>
	/// 公開フラグを取得
	/// </summary>
	public int GetPublishType()
	{
		return m_publish_type;
	}

	/// <summary>
	/// 公開フラグを設定
	/// </summary>
	public void SetPublishType( int publish_type )
	{
		m_publish_type = publish_type;
	}

	public string GetPublishDate()
	{
		return m_publish_date;
	}

	public void SetPublishDate( string publish_date )
	{
		m_publish_date = publish_date;
	}

	public string GetCloseDate()
	{
		return m_close_date;
	}

	public void SetCloseDate( string close_date )
	{
		m_close_date = close_date;
	}


	/// <summary>
	/// クエストに必要なスタミナ数を取得
	/// </summary>
	public int GetConsumeStamina()
	{
		return m_consume_stamina;
	}

	/// <summary>
	/// クエストに必要なスタミナ数を設定
	/// </summary>
	public void SetConsumeStamina( int consume_stamina )
	{
		m_consume_stamina = consume_stamina;
	}

	public string GetDemoStartIdstr()
	{
		return m_demo_start_idstr;
	}

	public void SetDemoStartIdstr( string demo_start_idstr )
	{
		m_demo_start_idstr = demo_start_idstr;
	}

	public string GetDemoEndIdstr()
	{
		return m_demo_end_idstr;
	}

	public void SetDemoEndIdstr( string demo_end_idstr )
	{
		m_demo_end_idstr = demo_end_idstr;
	}

	public int GetResExpUserself()
	{
		return m_res_exp_userself;
	}
	public void SetResExpUserself( int res_exp_userself )
	{
		m_res_exp_userself = res_exp_userself;
	}
	public int GetResExpUnit()
	{
		return m_res_exp_unit;
	}
	public void SetResExpUnit( int res_exp_unit )
	{
		m_res_exp_unit = res_exp_unit;
	}
	public int GetResGoldMin()
	{
		return m_res_gold_min;
	}
	public void SetResGoldMin( int res_gold_min )
	{
		m_res_gold_min = res_gold_min;
	}
	public int GetResGoldMax()
	{
		return m_res_gold_max;
	}
	public void SetResGoldMax( int res_gold_max )
	{
		m_res_gold_max = res_gold_max;
	}
	public int GetResEventPtMin()
	{
		return m_res_event_pt_min;
	}
	public void SetResEventPtMin( int res_event_pt_min )
	{
		m_res_event_pt_min = res_event_pt_min;
	}
	public int GetResEventPtMax()
	{
		return m_res_event_pt_max;
	}
	public void SetResEventPtMax( int res_event_pt_max )
	{
		m_res_event_pt_max = res_event_pt_max;
	}
	/// <summary>
	/// List getters return the stored list itself, so a caller that modifies it changes this
	/// record.
	/// </summary>
	public List<int> GetResCondVals()
	{
		return m_res_cond_vals;
	}
	/// <summary>
	/// List setters store the caller's reference without copying, so later changes on either side
	/// are shared.
	/// </summary>
	public void SetResCondVals( List<int> res_cond_vals )
	{
		m_res_cond_vals = res_cond_vals;
	}

	/// <summary>
	/// The item lists have no setter in this class; they change only through UnserializeFrom,
	/// CopyFrom or edits to the returned list.
	/// </summary>
	public List<AppItemIdentifier> GetResItems()
	{
		return m_res_items;
	}
	
	public List<int> GetResItemNums()
	{
		return m_res_item_nums;
	}
	public void SetResItemNums( List<int> res_item_nums )
	{
		m_res_item_nums = res_item_nums;
	}

	public List<int> GetAddcondTypes()
	{
		return m_addcond_types;
	}
	public void SetAddcondTypes( List<int> addcond_types )
	{
		m_addcond_types = addcond_types;
	}
	public List<int> GetAddcondVals()
	{
		return m_addcond_vals;
	}
	public void SetAddcondVals( List<int> addcond_vals )
	{
		m_addcond_vals = addcond_vals;
	}

	public List<AppItemIdentifier> GetAddcondItems()
	{
		return m_addcond_items;
	}
	
	public List<int> GetAddcondItemNums()
	{
		return m_addcond_item_nums;
	}
	public void SetAddcondItemNums( List<int> addcond_item_nums )
	{
		m_addcond_item_nums = addcond_item_nums;
	}

	public int GetFirsttimeDiam()
	{
		return m_firsttime_diam;
	}
	public void SetFirsttimeDiam( int firsttime_diam )
	{
		m_firsttime_diam = firsttime_diam;
	}

	public List<int> GetOpenCondQuestIds()
	{
		return m_open_cond_quest_ids;
	}
	public void SetOpenCondQuestIds( List<int> open_cond_quest_ids )
	{
		m_open_cond_quest_ids = open_cond_quest_ids;
	}
	
	/// <summary>
	/// Returns the live array. With no setter, it keeps TENSION_ADD_VALS_NUM_MAX entries until
	/// Dispose sets it to null.
	/// </summary>
	public float[] GetTensionAddVals()
	{
		return m_tension_add_vals;
	}
}
