/*
 * Holds one gasha master record: a set of ints and strings, a button list and three shift-rate
 * entries. The record can be filled from a JSON dictionary, copied from another instance, reset to
 * an empty state or written back to JSON. UnserializeFrom and SerializeToJson use matching key
 * names, and CopyFrom takes every value from another instance of this class. The button list and
 * the three shift-rate objects are created once in the constructor and then reused, with only
 * their contents replaced, until Dispose sets them to null. The first shift-rate entry is also
 * reachable through flat accessor pairs, while the second and third are reached only by index.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using aeJson;

/// <summary>
/// The record's state lives only in the private fields below. Callers read and write it through the
/// Get/Set pairs, except the button list, which has only a getter that returns the live list. The
/// aeBase base class takes part only through the Dispose chain.
/// </summary>
public class AppGashaMasterData : aeBase, AppIMasterData {

	/// <summary>
	/// Minimum number of button entries after UnserializeFrom: missing trailing entries are padded
	/// with 0 up to this count. The value is also passed to AppDataUtil.GetIntValues as its limit
	/// when reading the "exebtn" key.
	/// </summary>
	public const int EXEBTN_NUM_MAX = 2;
	/// <summary>
	/// Fixed length of the shift-rate array. Every loop over the entries uses this constant, and
	/// the JSON key suffixes run from none for the first entry to "_2" and "_3" for the others.
	/// Raising it needs matching keys in the data.
	/// </summary>
	public const int GASHA_SHIFT_RATE_NUM = 3;

// メンバ変数
	private int m_id;							// システムが管理しているデータベースのレコードのＩＤ番号
	private int m_type;							// ガシャ種別
	private int m_gasha_cat_family;				// [IDはm_id] ガシャカテゴリ：大派閥( main:正規ガシャ / other:イベントガシャ / complete:コンプリートガシャ )
	private int m_gasha_cat_gainitem;			// [IDはm_id] ガシャカテゴリ：報酬( item:アイテム / orb:オーブ )
	private int m_gasha_cat_class;				// [IDはm_id] ガシャカテゴリ：クラス( normal:ノーマルガシャ / ticket:有料・チケットガシャ )
	private int m_gasha_viewgroup_id;			// ガシャ画面表示のグループ化用ＩＤ[IDはm_id] ガシャカテゴリ：クラスで使用する
	private int m_order_val;					// [IDはm_id] ガシャの並び順を定義する
	private string m_name;						// [IDはm_id] ガシャ名
	private string m_description;				// [IDはm_id] ガシャ説明文
	private string m_url;						// ガシャバナーのリンク先
	private string m_url2;						// ガシャバナー２のリンク先
	private string m_dlr_idstr;					// ガシャのＤＬＲ素材データのＩＤ情報（遷移オプション）
	private int m_consumption_type;				//[IDはm_id] ガシャ使用コスト（種別）
	private int m_consumption_id;				//[IDはm_id] ガシャ使用コスト（キャラクターＩＤ/アイテムＩＤ etc...）
	private int m_consumption_amount;			//[IDはm_id] ガシャ使用コスト（数量）
	/// <summary>
	/// One list instance is kept for the object's whole life. UnserializeFrom and CopyFrom clear it
	/// and refill it in place rather than replacing it, so a reference handed out by GetExebtns
	/// keeps seeing current values.
	/// </summary>
	private List<int> m_exebtns;				// [IDはm_id][リスト２個固定] ガシャボタン１～２の選択したときの実行回数、右にいくほど大きい

	private int m_additional_item_condition_type;	// 追加アイテム付与の付加条件（種別）
	private int m_additional_item_condition_amount;	// 追加アイテム付与の付加条件（コスト値）
	private int m_additional_item_type;				// 追加アイテムの登録データ構造の種別
	private int m_additional_item_id;				// 追加アイテムのＩＤ
	private int m_additional_item_amount;			// ガシャの追加アイテムの数

	private int m_bonus_gasha_condition_type;		// ボーナスガシャ付与の付加条件（種別）
	private int m_bonus_gasha_condition_amount;		// ボーナスガシャ付与の付加条件（コスト値）
	private int m_bonus_gasha_id;					// ボーナスガシャＩＤ

	private int m_exec_num;						// １回のガシャで実行する内容
	private int m_condition_type;				// [IDはm_id] ガシャ実行のための付加条件(種別)
	private int m_feasible_times;				// ガシャ実行のための付加条件 内の「現在の実行回数と」比較する条件値
	private string m_valid_date_start;			// [IDはm_id] ガシャの開始日付
	private string m_valid_date_end;			// [IDはm_id] ガシャ終了日付*/
	private string m_valid_time_start;			// [IDはm_id] ガシャ開始時刻
	private string m_valid_time_end;			// [IDはm_id] ガシャ終了時刻
	private int m_gasha_target_id;				// [IDはm_id] 対象のガシャＩＤ

	/// <summary>
	/// Filled in the constructor with GASHA_SHIFT_RATE_NUM non-null entries, which stay the same
	/// objects until Dispose. Entry 0 maps to the unsuffixed "shift_rate_*" JSON keys and to the
	/// flat shift-rate accessors at the end of the class.
	/// </summary>
	private AppGashaMasterShiftRateData[] m_gasha_master_shift_rate_data;	// ガシャ転生情報

	/// <summary>
	/// Allocation must come before InnerClear. InnerClear calls Clear on every shift-rate entry, so
	/// it would throw a NullReferenceException on a null array or on null elements.
	/// </summary>
	public AppGashaMasterData() {
		m_exebtns = new List<int>();
		m_gasha_master_shift_rate_data = new AppGashaMasterShiftRateData[AppGashaMasterData.GASHA_SHIFT_RATE_NUM];
		// Creates one empty entry per slot, so later code can call methods on each index without a
		// null check.
		for( int i=0; i < AppGashaMasterData.GASHA_SHIFT_RATE_NUM; i++ ) m_gasha_master_shift_rate_data[i] = new AppGashaMasterShiftRateData();

		InnerClear();
	}

	/// <summary>
	/// InnerClear runs first because it reaches into both the list and the array. Once the two
	/// references are null, Clear and CopyFrom would throw on them, so Dispose has to be the last
	/// call made on the instance.
	/// </summary>
	public override void Dispose() {
		InnerClear();
		this.m_exebtns = null;
		this.m_gasha_master_shift_rate_data = null;
		base.Dispose();
	}

	public string GetClassName() {
		return "Gasha";
	}

	/// <summary>
	/// Joins the class name and the record id, so id 105 gives "Gasha_105". A cleared record gives
	/// "Gasha_0", so the value only identifies a record after an id has been loaded or set.
	/// </summary>
	public string GetCacheIdentifier() {
		return GetClassName() + "_" + GetId();
	}

	/// <summary>
	/// Public entry to the same reset the constructor and Dispose use. It keeps the existing list
	/// and shift-rate objects and only empties or zeroes their contents.
	/// </summary>
	public void Clear() {
		InnerClear();
	}

	/// <summary>
	/// Sets ints to 0 and strings to string.Empty rather than null, so callers of the string
	/// getters get an empty string on a cleared record.
	/// </summary>
	private void InnerClear() {	
		this.m_id = 0;
		this.m_type = 0;
		this.m_gasha_cat_family = 0;
		this.m_gasha_cat_gainitem = 0;
		this.m_gasha_cat_class = 0;
		this.m_gasha_viewgroup_id = 0;
		this.m_order_val = 0;
		this.m_name = string.Empty;
		this.m_description = string.Empty;
		this.m_url = string.Empty;
		this.m_url2 = string.Empty;
		this.m_dlr_idstr = string.Empty;
		this.m_consumption_type = 0;
		this.m_consumption_id = 0;
		this.m_consumption_amount = 0;
		AppDataUtil.SafeDeepClearData( this.m_exebtns );
		this.m_additional_item_condition_type = 0;
		this.m_additional_item_condition_amount = 0;
		this.m_additional_item_type = 0;
		this.m_additional_item_id = 0;
		this.m_additional_item_amount = 0;
		this.m_bonus_gasha_condition_type = 0;
		this.m_bonus_gasha_condition_amount = 0;
		this.m_bonus_gasha_id = 0;
		this.m_exec_num = 0;
		this.m_condition_type = 0;
		this.m_feasible_times = 0;
		this.m_valid_date_start = string.Empty;
		this.m_valid_date_end = string.Empty;
		this.m_valid_time_start = string.Empty;
		this.m_valid_time_end = string.Empty;
		this.m_gasha_target_id = 0;
		for( int i=0; i < AppGashaMasterData.GASHA_SHIFT_RATE_NUM; i++ ) m_gasha_master_shift_rate_data[i].Clear();
	}

	/// <summary>
	/// A null src throws a NullReferenceException at the GetType call. An argument of any other
	/// type is ignored without error and leaves this instance unchanged.
	/// </summary>
	public virtual void CopyFrom(object src) {
		Type src_type = src.GetType();
		// Accepts the exact class or any subclass, so a derived record can be copied into a base
		// one. Only the fields declared here are copied.
		if(src_type.Equals(typeof(AppGashaMasterData)) || src_type.IsSubclassOf(typeof(AppGashaMasterData))) {
			AppGashaMasterData w_src = (AppGashaMasterData)src;
			this.m_id = w_src.GetId();
			// GetType_ is used here because GetType() would reach Object.GetType and return the
			// runtime type, not the gasha type field.
			this.m_type = w_src.GetType_();
			this.m_gasha_cat_family = w_src.GetGashaCatFamily();
			this.m_gasha_cat_gainitem = w_src.GetGashaCatGainitem();
			this.m_gasha_cat_class = w_src.GetGashaCatClass();
			this.m_gasha_viewgroup_id = w_src.GetGashaViewgroupId();
			this.m_order_val = w_src.GetOrderVal();
			this.m_name = w_src.GetName();
			this.m_description = w_src.GetDescription();
			this.m_url = w_src.GetUrl();
			this.m_url2 = w_src.GetUrl2();
			this.m_dlr_idstr = w_src.GetDlrIdstr();
			this.m_consumption_type = w_src.GetConsumptionType();
			this.m_consumption_id = w_src.GetConsumptionId();
			this.m_consumption_amount = w_src.GetConsumptionAmount();	
			// Emptying first makes this list hold exactly the source's elements, whatever their
			// count. This instance keeps its own list, so later changes to the source's list do
			// not show up here.
			this.m_exebtns.Clear();
			foreach( int w_exebtns_element in w_src.GetExebtns() ) {
				this.m_exebtns.Add( w_exebtns_element );
			}
			this.m_additional_item_condition_type = w_src.GetAdditionalItemConditionType();
			this.m_additional_item_condition_amount = w_src.GetAdditionalItemConditionAmount();
			this.m_additional_item_type = w_src.GetAdditionalItemType();
			this.m_additional_item_id = w_src.GetAdditionalItemId();
			this.m_additional_item_amount = w_src.GetAdditionalItemAmount();
			this.m_bonus_gasha_condition_type = w_src.GetBonusGashaConditionType();
			this.m_bonus_gasha_condition_amount = w_src.GetBonusGashaConditionAmount();
			this.m_bonus_gasha_id = w_src.GetBonusGashaId();
			this.m_exec_num = w_src.GetExecNum();
			this.m_condition_type = w_src.GetConditionType();
			this.m_feasible_times = w_src.GetFeasibleTimes();
			this.m_valid_date_start = w_src.GetValidDateStart();
			this.m_valid_date_end = w_src.GetValidDateEnd();
			this.m_valid_time_start = w_src.GetValidTimeStart();
			this.m_valid_time_end = w_src.GetValidTimeEnd();
			this.m_gasha_target_id = w_src.GetGashaTargetId();
			// Each entry copies its values into this object's existing entry, so the two records
			// never share shift-rate objects.
			for( int i=0; i < AppGashaMasterData.GASHA_SHIFT_RATE_NUM; i++ ) m_gasha_master_shift_rate_data[i].CopyFrom(w_src.GetGashaMasterShiftRateData(i));
		}
	}

	/// <summary>
	/// Builds a new JSON object on each call and writes one key per field, using the same key names
	/// that UnserializeFrom reads.
	/// </summary>
	public aeJsonData SerializeToJson() {
		aeJsonData ret_json = aeJsonData.NewObjectJsonData();
	
		AppDataUtil.SetIntValue(ret_json, "id" , this.m_id);
		AppDataUtil.SetIntValue(ret_json, "type" , this.m_type);
		AppDataUtil.SetIntValue(ret_json, "gasha_cat_family" , this.m_gasha_cat_family);
		AppDataUtil.SetIntValue(ret_json, "gasha_cat_gainitem" , this.m_gasha_cat_gainitem);
		AppDataUtil.SetIntValue(ret_json, "gasha_cat_class" , this.m_gasha_cat_class);
		AppDataUtil.SetIntValue(ret_json, "gasha_viewgroup_id" , this.m_gasha_viewgroup_id);
		AppDataUtil.SetIntValue(ret_json, "order_val" , this.m_order_val);
		AppDataUtil.SetStringValue(ret_json, "name" , this.m_name);
		AppDataUtil.SetStringValue(ret_json, "description" , this.m_description);
		AppDataUtil.SetStringValue(ret_json, "url" , this.m_url);
		AppDataUtil.SetStringValue(ret_json, "url2" , this.m_url2);
		AppDataUtil.SetStringValue(ret_json, "dlr_idstr" , this.m_dlr_idstr);
		AppDataUtil.SetIntValue(ret_json, "consumption_type" , this.m_consumption_type);
		AppDataUtil.SetIntValue(ret_json, "consumption_id" , this.m_consumption_id);
		AppDataUtil.SetIntValue(ret_json, "consumption_amount" , this.m_consumption_amount);
		// The buttons go out as an int list in Normal refkey mode, which is the same mode
		// UnserializeFrom passes when it reads "exebtn" back.
		AppDataUtil.SetIntValues(ret_json, "exebtn" , this.m_exebtns, AppDataConst.eRefkeyMode.Normal);
		AppDataUtil.SetIntValue(ret_json, "additional_item_condition_type",	this.m_additional_item_condition_type );
		AppDataUtil.SetIntValue(ret_json, "additional_item_condition_amount",	this.m_additional_item_condition_amount );
		AppDataUtil.SetIntValue(ret_json, "additional_item_type",			this.m_additional_item_type );
		AppDataUtil.SetIntValue(ret_json, "additional_item_id",				this.m_additional_item_id );
		AppDataUtil.SetIntValue(ret_json, "additional_item_amount",			this.m_additional_item_amount );
		AppDataUtil.SetIntValue(ret_json, "bonus_gasha_condition_type",		this.m_bonus_gasha_condition_type );
		AppDataUtil.SetIntValue(ret_json, "bonus_gasha_condition_amount",	this.m_bonus_gasha_condition_amount );
		AppDataUtil.SetIntValue(ret_json, "bonus_gasha_id",					this.m_bonus_gasha_id );
		AppDataUtil.SetIntValue(ret_json, "exec_num" , this.m_exec_num);
		AppDataUtil.SetIntValue(ret_json, "condition_type" , this.m_condition_type);
		AppDataUtil.SetIntValue(ret_json, "feasible_times" , this.m_feasible_times);
		AppDataUtil.SetStringValue(ret_json, "valid_date_start" , this.m_valid_date_start);
		AppDataUtil.SetStringValue(ret_json, "valid_date_end" , this.m_valid_date_end);
		AppDataUtil.SetStringValue(ret_json, "valid_time_start" , this.m_valid_time_start);
		AppDataUtil.SetStringValue(ret_json, "valid_time_end" , this.m_valid_time_end);
		AppDataUtil.SetIntValue(ret_json, "gasha_target_id" , this.m_gasha_target_id);
		// Writes the three shift-rate entries as flat keys on the same object, not as a nested
		// array. The entry index is encoded only in the key suffix.
		for( int i=0; i < AppGashaMasterData.GASHA_SHIFT_RATE_NUM; i++ ) {
			AppGashaMasterShiftRateData w_AppGashaMasterShiftRateData = m_gasha_master_shift_rate_data[i];
			// The first entry uses bare key names such as "shift_rate_name", which match the flat
			// accessors and the first read branch of UnserializeFrom.
			if( i == 0 ) {
				AppDataUtil.SetStringValue(ret_json, "shift_rate_name" , w_AppGashaMasterShiftRateData.GetShiftRateName());
				AppDataUtil.SetStringValue(ret_json, "shift_rate_description" , w_AppGashaMasterShiftRateData.GetShiftRateDescription());
				AppDataUtil.SetStringValue(ret_json, "shift_rate_url" , w_AppGashaMasterShiftRateData.GetShiftRateUrl());
				AppDataUtil.SetStringValue(ret_json, "shift_rate_url2" , w_AppGashaMasterShiftRateData.GetShiftRateUrl2());
				AppDataUtil.SetStringValue(ret_json, "shift_rate_dlr_idstr" , w_AppGashaMasterShiftRateData.GetShiftRateDlrIdstr());
				AppDataUtil.SetStringValue(ret_json, "shift_rate_date_start" , w_AppGashaMasterShiftRateData.GetShiftRateDateStart());
				AppDataUtil.SetStringValue(ret_json, "shift_rate_date_end" , w_AppGashaMasterShiftRateData.GetShiftRateDateEnd());
				AppDataUtil.SetStringValue(ret_json, "shift_rate_time_start" , w_AppGashaMasterShiftRateData.GetShiftRateTimeStart());
				AppDataUtil.SetStringValue(ret_json, "shift_rate_time_end" , w_AppGashaMasterShiftRateData.GetShiftRateTimeEnd());
				AppDataUtil.SetIntValue(ret_json, "shift_rate_num" , w_AppGashaMasterShiftRateData.GetShiftRateNum());
				AppDataUtil.SetIntValue(ret_json, "shift_rate_gasha_target_id" , w_AppGashaMasterShiftRateData.GetShiftRateGashaTargetId());
			} else {
				// The suffix is one-based: i = 1 gives "2", so the key becomes
				// "shift_rate_name_2", and i = 2 gives "shift_rate_name_3".
				string w_SuffixNumStr = (i+1).ToString();
				AppDataUtil.SetStringValue(ret_json, "shift_rate_name_" + w_SuffixNumStr , w_AppGashaMasterShiftRateData.GetShiftRateName());
				AppDataUtil.SetStringValue(ret_json, "shift_rate_description_" + w_SuffixNumStr , w_AppGashaMasterShiftRateData.GetShiftRateDescription());
				AppDataUtil.SetStringValue(ret_json, "shift_rate_url_" + w_SuffixNumStr , w_AppGashaMasterShiftRateData.GetShiftRateUrl());
				AppDataUtil.SetStringValue(ret_json, "shift_rate_url2_" + w_SuffixNumStr , w_AppGashaMasterShiftRateData.GetShiftRateUrl2());
				AppDataUtil.SetStringValue(ret_json, "shift_rate_dlr_idstr_" + w_SuffixNumStr , w_AppGashaMasterShiftRateData.GetShiftRateDlrIdstr());
				AppDataUtil.SetStringValue(ret_json, "shift_rate_date_start_" + w_SuffixNumStr , w_AppGashaMasterShiftRateData.GetShiftRateDateStart());
				AppDataUtil.SetStringValue(ret_json, "shift_rate_date_end_" + w_SuffixNumStr , w_AppGashaMasterShiftRateData.GetShiftRateDateEnd());
				AppDataUtil.SetStringValue(ret_json, "shift_rate_time_start_" + w_SuffixNumStr , w_AppGashaMasterShiftRateData.GetShiftRateTimeStart());
				AppDataUtil.SetStringValue(ret_json, "shift_rate_time_end_" + w_SuffixNumStr , w_AppGashaMasterShiftRateData.GetShiftRateTimeEnd());
				AppDataUtil.SetIntValue(ret_json, "shift_rate_num_" + w_SuffixNumStr , w_AppGashaMasterShiftRateData.GetShiftRateNum());
				AppDataUtil.SetIntValue(ret_json, "shift_rate_gasha_target_id_" , w_AppGashaMasterShiftRateData.GetShiftRateGashaTargetId());	// 省略可能性もあるのでこの要素のみ横棒で区切らない
			}
		}
		
		return ret_json;
	}


	/// <summary>
	/// Overwrites every field from src_data and does not clear first. Fields read with
	/// eMustExists.False ignore the caller's must_exists, so even a strict load treats them as
	/// optional. All other keys follow must_exists.
	/// </summary>
	public void UnserializeFrom(IDictionary src_data, AppDataConst.eMustExists must_exists) {
		// The buttons are read into a temporary list first and then copied into m_exebtns. This
		// keeps the field's list instance unchanged for any caller holding it from GetExebtns.
		List<int> w_tmp_exebtn_list = new List<int>();

		this.m_id = AppDataUtil.GetIntValue(src_data, "id" , must_exists);
		this.m_type = AppDataUtil.GetIntValue(src_data, "type" , must_exists);
		this.m_gasha_cat_family = AppDataUtil.GetIntValue(src_data, "gasha_cat_family" , must_exists);
		this.m_gasha_cat_gainitem = AppDataUtil.GetIntValue(src_data, "gasha_cat_gainitem" , must_exists);
		// Forced to eMustExists.False regardless of the caller's setting. The same applies to the
		// view group id, order value, both URLs, the buttons and all shift-rate keys.
		this.m_gasha_cat_class = AppDataUtil.GetIntValue(src_data, "gasha_cat_class" , AppDataConst.eMustExists.False);	// 任意の場合もあるので(int)0
		this.m_gasha_viewgroup_id = AppDataUtil.GetIntValue(src_data, "gasha_viewgroup_id" , AppDataConst.eMustExists.False);	// 任意の場合もあるので(int)0
		this.m_order_val = AppDataUtil.GetIntValue(src_data, "order_val" , AppDataConst.eMustExists.False);	// 任意の場合もあるので(int)0
		this.m_name = AppDataUtil.GetStringValue(src_data, "name" , must_exists);
		this.m_description = AppDataUtil.GetStringValue(src_data, "description" , must_exists);
		this.m_url = AppDataUtil.GetStringValue(src_data, "url" , AppDataConst.eMustExists.False);	// 任意の場合もあるので(string)empty
		this.m_url2 = AppDataUtil.GetStringValue(src_data, "url2" , AppDataConst.eMustExists.False);	// 任意の場合もあるので(string)empty
		this.m_dlr_idstr = AppDataUtil.GetStringValue(src_data, "dlr_idstr" , must_exists);
		this.m_consumption_type = AppDataUtil.GetIntValue(src_data, "consumption_type" , must_exists);
		this.m_consumption_id = AppDataUtil.GetIntValue(src_data, "consumption_id" , must_exists);
		this.m_consumption_amount = AppDataUtil.GetIntValue(src_data, "consumption_amount" , must_exists);
		AppDataUtil.GetIntValues(w_tmp_exebtn_list, src_data, "exebtn" , AppGashaMasterData.EXEBTN_NUM_MAX , AppDataConst.eMustExists.False , AppDataConst.eRefkeyMode.Normal);	// 可変長
		this.m_exebtns.Clear();
		int w_counter = 0;
		foreach( int w_exebtns_element in w_tmp_exebtn_list ) {
			this.m_exebtns.Add(w_exebtns_element);
			w_counter ++;
		}
		// Pads with 0 until the list has EXEBTN_NUM_MAX entries. An "exebtn" of [10] becomes [10,
		// 0], and an absent key gives [0, 0]. Padding only adds entries and never trims a longer
		// list.
		while( w_counter < AppGashaMasterData.EXEBTN_NUM_MAX ) {
			this.m_exebtns.Add(0);
			w_counter ++;
		}
		this.m_additional_item_condition_type			= AppDataUtil.GetIntValue(src_data, "additional_item_condition_type", must_exists);
		this.m_additional_item_condition_amount			= AppDataUtil.GetIntValue(src_data, "additional_item_condition_amount", must_exists);
		this.m_additional_item_type						= AppDataUtil.GetIntValue(src_data, "additional_item_type", must_exists);
		this.m_additional_item_id						= AppDataUtil.GetIntValue(src_data, "additional_item_id", must_exists);
		this.m_additional_item_amount					= AppDataUtil.GetIntValue(src_data, "additional_item_amount", must_exists);
		this.m_bonus_gasha_condition_type				= AppDataUtil.GetIntValue(src_data, "bonus_gasha_condition_type", must_exists);
		this.m_bonus_gasha_condition_amount				= AppDataUtil.GetIntValue(src_data, "bonus_gasha_condition_amount", must_exists);
		this.m_bonus_gasha_id							= AppDataUtil.GetIntValue(src_data, "bonus_gasha_id", must_exists);
		this.m_exec_num = AppDataUtil.GetIntValue(src_data, "exec_num" , must_exists);
		this.m_condition_type = AppDataUtil.GetIntValue(src_data, "condition_type" , must_exists);
		this.m_feasible_times = AppDataUtil.GetIntValue(src_data, "feasible_times" , must_exists);
		this.m_valid_date_start = AppDataUtil.GetStringValue(src_data, "valid_date_start" , must_exists);
		this.m_valid_date_end = AppDataUtil.GetStringValue(src_data, "valid_date_end" , must_exists);
		this.m_valid_time_start = AppDataUtil.GetStringValue(src_data, "valid_time_start" , must_exists);
		this.m_valid_time_end = AppDataUtil.GetStringValue(src_data, "valid_time_end" , must_exists);
		this.m_gasha_target_id = AppDataUtil.GetIntValue(src_data, "gasha_target_id" , must_exists);
		// Each shift-rate entry is updated in place through its setters, so the array and its
		// objects keep their identity. Every shift-rate key here is read as optional.
		for( int i=0; i < AppGashaMasterData.GASHA_SHIFT_RATE_NUM; i++ ) {
			AppGashaMasterShiftRateData w_AppGashaMasterShiftRateData = m_gasha_master_shift_rate_data[i];
			// The first entry reads the bare key names that the first branch of SerializeToJson
			// writes.
			if( i == 0 ) {	// 第１転生設定分はガシャが転生可能の時は確実にあるはずだから必須にしてある
				w_AppGashaMasterShiftRateData.SetShiftRateName(AppDataUtil.GetStringValue(src_data, "shift_rate_name" , AppDataConst.eMustExists.False));	// 画面下パーツ特殊表記用文言なので任意とする(string)empty
				w_AppGashaMasterShiftRateData.SetShiftRateDescription(AppDataUtil.GetStringValue(src_data, "shift_rate_description" , AppDataConst.eMustExists.False));	// 画面下パーツ特殊表記用文言なので任意とする(string)empty
				w_AppGashaMasterShiftRateData.SetShiftRateUrl(AppDataUtil.GetStringValue(src_data, "shift_rate_url" , AppDataConst.eMustExists.False));	// 画面下パーツ特殊表記用文言なので任意とする(string)empty
				w_AppGashaMasterShiftRateData.SetShiftRateUrl2(AppDataUtil.GetStringValue(src_data, "shift_rate_url2" , AppDataConst.eMustExists.False));	// 画面下パーツ特殊表記用文言なので任意とする(string)empty
				w_AppGashaMasterShiftRateData.SetShiftRateDlrIdstr(AppDataUtil.GetStringValue(src_data, "shift_rate_dlr_idstr" , AppDataConst.eMustExists.False));	// 画面下パーツ特殊表記用文言なので任意とする(string)empty
				w_AppGashaMasterShiftRateData.SetShiftRateDateStart(AppDataUtil.GetStringValue(src_data, "shift_rate_date_start" , AppDataConst.eMustExists.False));	// 任意の場合もあるので(string)empty
				w_AppGashaMasterShiftRateData.SetShiftRateDateEnd(AppDataUtil.GetStringValue(src_data, "shift_rate_date_end" , AppDataConst.eMustExists.False));	// 任意の場合もあるので(string)empty
				w_AppGashaMasterShiftRateData.SetShiftRateTimeStart(AppDataUtil.GetStringValue(src_data, "shift_rate_time_start" , AppDataConst.eMustExists.False));	// 任意の場合もあるので(string)empty
				w_AppGashaMasterShiftRateData.SetShiftRateTimeEnd(AppDataUtil.GetStringValue(src_data, "shift_rate_time_end" , AppDataConst.eMustExists.False));	// 任意の場合もあるので(string)empty
				w_AppGashaMasterShiftRateData.SetShiftRateNum(AppDataUtil.GetIntValue(src_data, "shift_rate_num" , AppDataConst.eMustExists.False));	// 画面下パーツ特殊表記用文言なので任意とする(int)0
				w_AppGashaMasterShiftRateData.SetShiftRateGashaTargetId(AppDataUtil.GetIntValue(src_data, "shift_rate_gasha_target_id" , AppDataConst.eMustExists.False));	// 任意の場合もあるので(int)0
			} else {
				// One-based suffix, as in SerializeToJson: index 1 reads keys ending in "_2", and
				// index 2 reads keys ending in "_3".
				string w_SuffixNumStr = (i+1).ToString();
				w_AppGashaMasterShiftRateData.SetShiftRateName(AppDataUtil.GetStringValue(src_data, "shift_rate_name_" + w_SuffixNumStr , AppDataConst.eMustExists.False));	// 画面下パーツ特殊表記用文言なので任意とする(string)empty
				w_AppGashaMasterShiftRateData.SetShiftRateDescription(AppDataUtil.GetStringValue(src_data, "shift_rate_description_" + w_SuffixNumStr , AppDataConst.eMustExists.False));	// 画面下パーツ特殊表記用文言なので任意とする(string)empty
				w_AppGashaMasterShiftRateData.SetShiftRateUrl(AppDataUtil.GetStringValue(src_data, "shift_rate_url_" + w_SuffixNumStr , AppDataConst.eMustExists.False));	// 画面下パーツ特殊表記用文言なので任意とする(string)empty
				w_AppGashaMasterShiftRateData.SetShiftRateUrl2(AppDataUtil.GetStringValue(src_data, "shift_rate_url2_" + w_SuffixNumStr , AppDataConst.eMustExists.False));	// 画面下パーツ特殊表記用文言なので任意とする(string)empty
				w_AppGashaMasterShiftRateData.SetShiftRateDlrIdstr(AppDataUtil.GetStringValue(src_data, "shift_rate_dlr_idstr_" + w_SuffixNumStr , AppDataConst.eMustExists.False));	// 画面下パーツ特殊表記用文言なので任意とする(string)empty
				w_AppGashaMasterShiftRateData.SetShiftRateDateStart(AppDataUtil.GetStringValue(src_data, "shift_rate_date_start_" + w_SuffixNumStr , AppDataConst.eMustExists.False));	// 任意の場合もあるので(string)empty
				w_AppGashaMasterShiftRateData.SetShiftRateDateEnd(AppDataUtil.GetStringValue(src_data, "shift_rate_date_end_" + w_SuffixNumStr , AppDataConst.eMustExists.False));	// 任意の場合もあるので(string)empty
				w_AppGashaMasterShiftRateData.SetShiftRateTimeStart(AppDataUtil.GetStringValue(src_data, "shift_rate_time_start_" + w_SuffixNumStr , AppDataConst.eMustExists.False));	// 任意の場合もあるので(string)empty
				w_AppGashaMasterShiftRateData.SetShiftRateTimeEnd(AppDataUtil.GetStringValue(src_data, "shift_rate_time_end_" + w_SuffixNumStr , AppDataConst.eMustExists.False));	// 任意の場合もあるので(string)empty
				w_AppGashaMasterShiftRateData.SetShiftRateNum(AppDataUtil.GetIntValue(src_data, "shift_rate_num_" + w_SuffixNumStr , AppDataConst.eMustExists.False));	// 画面下パーツ特殊表記用文言なので任意とする(int)0
				w_AppGashaMasterShiftRateData.SetShiftRateGashaTargetId(AppDataUtil.GetIntValue(src_data, "shift_rate_gasha_target_id_" , AppDataConst.eMustExists.False));	// 省略可能性もあるのでこの要素のみ横棒で区切らない
			}
		}
	}

// アクセサメソッド
	public int GetId() {
		 return this.m_id;
	}

	public void SetId(int id) {
		 this.m_id = id;
	}

	/// <summary>
	/// The trailing underscore keeps this from hiding Object.GetType, which CopyFrom relies on to
	/// check the runtime type of its argument.
	/// </summary>
	public int GetType_() {
		 return this.m_type;
	}

	public void SetType_(int type) {
		 this.m_type = type;
	}

	public int GetGashaCatFamily() {
		 return this.m_gasha_cat_family;
	}

	public void SetGashaCatFamily(int gasha_cat_family) {
		 this.m_gasha_cat_family = gasha_cat_family;
	}

	public int GetGashaCatGainitem() {
		 return this.m_gasha_cat_gainitem;
	}

	public void SetGashaCatGainitem(int gasha_cat_gainitem) {
		 this.m_gasha_cat_gainitem = gasha_cat_gainitem;
	}

	public int GetGashaCatClass() {
		 return this.m_gasha_cat_class;
	}

	public void SetGashaCatClass(int gasha_cat_class) {
		 this.m_gasha_cat_class = gasha_cat_class;
	}

	public int GetGashaViewgroupId() {
		 return this.m_gasha_viewgroup_id;
	}

	public void SetGashaViewgroupId(int gasha_viewgroup_id) {
		 this.m_gasha_viewgroup_id = gasha_viewgroup_id;
	}

	public int GetOrderVal() {
		 return this.m_order_val;
	}

	public void SetOrderVal(int order_val) {
		 this.m_order_val = order_val;
	}

	public string GetName() {
		 return this.m_name;
	}

	public void SetName(string name) {
		 this.m_name = name;
	}

	public string GetDescription() {
		 return this.m_description;
	}

	public void SetDescription(string description) {
		 this.m_description = description;
	}

	public string GetUrl() {
		 return this.m_url;
	}

	public void SetUrl(string url) {
		 this.m_url = url;
	}

	public string GetUrl2() {
		 return this.m_url2;
	}

	public void SetUrl2(string url2) {
		 this.m_url2 = url2;
	}

	public string GetDlrIdstr() {
		 return this.m_dlr_idstr;
	}

	public void SetDlrIdstr(string dlr_idstr) {
		 this.m_dlr_idstr = dlr_idstr;
	}

	public int GetConsumptionType() {
		 return this.m_consumption_type;
	}

	public void SetConsumptionType(int consumption_type) {
		 this.m_consumption_type = consumption_type;
	}

	public int GetConsumptionId() {
		 return this.m_consumption_id;
	}

	public void SetConsumptionId(int consumption_id) {
		 this.m_consumption_id = consumption_id;
	}

	public int GetConsumptionAmount() {
		 return this.m_consumption_amount;
	}

	public void SetConsumptionAmount(int consumption_amount) {
		 this.m_consumption_amount = consumption_amount;
	}

	/// <summary>
	/// Returns the live list, not a copy. Adding, removing or changing elements through it changes
	/// this record directly, and SerializeToJson writes that list as it stands. There is no setter,
	/// so the list itself cannot be swapped out.
	/// </summary>
	public List<int> GetExebtns() {
		 return this.m_exebtns;
	}

	public int GetAdditionalItemConditionType() {
		 return this.m_additional_item_condition_type;
	}
	
	public void SetAdditionalItemConditionType( int additional_item_condition_type ) {
		this.m_additional_item_condition_type = additional_item_condition_type;
	}

	public int GetAdditionalItemConditionAmount() {
		 return this.m_additional_item_condition_amount;
	}
	
	public void SetAdditionalItemConditionAmount( int additional_item_condition_amount ) {
		this.m_additional_item_condition_amount = additional_item_condition_amount;
	}

	public int GetAdditionalItemType() {
		 return this.m_additional_item_type;
	}
	
	public void SetAdditionalItemType( int additional_item_type ) {
		this.m_additional_item_type = additional_item_type;
	}

	public int GetAdditionalItemId() {
		 return this.m_additional_item_id;
	}
	
	public void SetAdditionalItemId( int additional_item_id ) {
		this.m_additional_item_id = additional_item_id;
	}

	public int GetAdditionalItemAmount() {
		 return this.m_additional_item_amount;
	}
	
	public void SetAdditionalItemAmount( int additional_item_amount ) {
		this.m_additional_item_amount = additional_item_amount;
	}

	public int GetBonusGashaConditionType() {
		 return this.m_bonus_gasha_condition_type;
	}
	
	public void SetBonusGashaConditionType( int bonus_gasha_condition_type ) {
		this.m_bonus_gasha_condition_type = bonus_gasha_condition_type;
	}

	public int GetBonusGashaConditionAmount() {
		 return this.m_bonus_gasha_condition_amount;
	}
	
	public void SetBonusGashaConditionAmount( int bonus_gasha_condition_amount ) {
		this.m_bonus_gasha_condition_amount = bonus_gasha_condition_amount;
	}

	public int GetBonusGashaId() {
		 return this.m_bonus_gasha_id;
	}
	
	public void SetBonusGashaId( int bonus_gasha_id ) {
		this.m_bonus_gasha_id = bonus_gasha_id;
	}

	public int GetExecNum() {
		 return this.m_exec_num;
	}

	public void SetExecNum(int exec_num) {
		 this.m_exec_num = exec_num;
	}

	public int GetConditionType() {
		 return this.m_condition_type;
	}

	public void SetConditionType(int condition_type) {
		 this.m_condition_type = condition_type;
	}

	public int GetFeasibleTimes() {
		 return this.m_feasible_times;
	}

	public void SetFeasibleTimes(int feasible_times) {
		 this.m_feasible_times = feasible_times;
	}

	public string GetValidDateStart() {
		 return this.m_valid_date_start;
	}

	public void SetValidDateStart(string valid_date_start) {
		 this.m_valid_date_start = valid_date_start;
	}

	public string GetValidDateEnd() {
		 return this.m_valid_date_end;
	}

	public void SetValidDateEnd(string valid_date_end) {
		 this.m_valid_date_end = valid_date_end;
	}

	public string GetValidTimeStart() {
		 return this.m_valid_time_start;
	}

	public void SetValidTimeStart(string valid_time_start) {
		 this.m_valid_time_start = valid_time_start;
	}

	public string GetValidTimeEnd() {
		 return this.m_valid_time_end;
	}

	public void SetValidTimeEnd(string valid_time_end) {
		 this.m_valid_time_end = valid_time_end;
	}

	public int GetGashaTargetId() {
		 return this.m_gasha_target_id;
	}

	public void SetGashaTargetId(int gasha_target_id) {
		 this.m_gasha_target_id = gasha_target_id;
	}


	/// <summary>
	/// Returns the stored entry itself, so changes to the result change this record. Valid indexes
	/// are 0 to GASHA_SHIFT_RATE_NUM - 1, and any other index throws IndexOutOfRangeException. This
	/// is the only way to reach the second and third entries.
	/// </summary>
	public AppGashaMasterShiftRateData GetGashaMasterShiftRateData( int idx ) {
		return m_gasha_master_shift_rate_data[idx];
	}

	/// <summary>
	/// This and each shift-rate accessor pair below work only on entry 0. The pairs exist so
	/// callers can handle the first shift-rate setting like any other field of the record.
	/// </summary>
	public string GetShiftRateName() {
		AppGashaMasterShiftRateData w_AppGashaMasterShiftRateData = m_gasha_master_shift_rate_data[0];
		return w_AppGashaMasterShiftRateData.GetShiftRateName();
	}
	
	/// <summary>
	/// Writes into entry 0 in place, so the value shows up in SerializeToJson under the bare
	/// "shift_rate_name" key.
	/// </summary>
	public void SetShiftRatename( string shift_rate_name ) {
		AppGashaMasterShiftRateData w_AppGashaMasterShiftRateData = m_gasha_master_shift_rate_data[0];
		w_AppGashaMasterShiftRateData.SetShiftRateName(shift_rate_name);
	}

	public string GetShiftRateDescription() {
		AppGashaMasterShiftRateData w_AppGashaMasterShiftRateData = m_gasha_master_shift_rate_data[0];
		return w_AppGashaMasterShiftRateData.GetShiftRateDescription();
	}
	
	public void SetShiftRateDescription( string shift_rate_description ) {
		AppGashaMasterShiftRateData w_AppGashaMasterShiftRateData = m_gasha_master_shift_rate_data[0];
		w_AppGashaMasterShiftRateData.SetShiftRateDescription(shift_rate_description);
	}

	public string GetShiftRateUrl() {
		AppGashaMasterShiftRateData w_AppGashaMasterShiftRateData = m_gasha_master_shift_rate_data[0];
		return w_AppGashaMasterShiftRateData.GetShiftRateUrl();
	}
	
	public void SetShiftRateUrl( string shift_rate_url ) {
		AppGashaMasterShiftRateData w_AppGashaMasterShiftRateData = m_gasha_master_shift_rate_data[0];
		w_AppGashaMasterShiftRateData.SetShiftRateUrl(shift_rate_url);
	}

	public string GetShiftRateUrl2() {
		AppGashaMasterShiftRateData w_AppGashaMasterShiftRateData = m_gasha_master_shift_rate_data[0];
		return w_AppGashaMasterShiftRateData.GetShiftRateUrl2();
	}
	
	public void SetShiftRateUrl2( string shift_rate_url2 ) {
		AppGashaMasterShiftRateData w_AppGashaMasterShiftRateData = m_gasha_master_shift_rate_data[0];
		w_AppGashaMasterShiftRateData.SetShiftRateUrl2(shift_rate_url2);
	}

	public string GetShiftRateDlrIdstr() {
		AppGashaMasterShiftRateData w_AppGashaMasterShiftRateData = m_gasha_master_shift_rate_data[0];
		return w_AppGashaMasterShiftRateData.GetShiftRateDlrIdstr();
	}
	
	public void SetShiftRateDlrIdstr( string shift_rate_dlr_idstr ) {
		AppGashaMasterShiftRateData w_AppGashaMasterShiftRateData = m_gasha_master_shift_rate_data[0];
		w_AppGashaMasterShiftRateData.SetShiftRateDlrIdstr(shift_rate_dlr_idstr);
	}

	public string GetShiftRateDateStart() {
		AppGashaMasterShiftRateData w_AppGashaMasterShiftRateData = m_gasha_master_shift_rate_data[0];
		return w_AppGashaMasterShiftRateData.GetShiftRateDateStart();
	}
	
	public void SetShiftRateDateStart( string shift_rate_date_start ) {
		AppGashaMasterShiftRateData w_AppGashaMasterShiftRateData = m_gasha_master_shift_rate_data[0];
		w_AppGashaMasterShiftRateData.SetShiftRateDateStart(shift_rate_date_start);
	}

	public string GetShiftRateDateEnd() {
		AppGashaMasterShiftRateData w_AppGashaMasterShiftRateData = m_gasha_master_shift_rate_data[0];
		return w_AppGashaMasterShiftRateData.GetShiftRateDateEnd();
	}
	
	public void SetShiftRateDateEnd( string shift_rate_date_end ) {
		AppGashaMasterShiftRateData w_AppGashaMasterShiftRateData = m_gasha_master_shift_rate_data[0];
		w_AppGashaMasterShiftRateData.SetShiftRateDateEnd(shift_rate_date_end);
	}

	public string GetShiftRateTimeStart() {
		AppGashaMasterShiftRateData w_AppGashaMasterShiftRateData = m_gasha_master_shift_rate_data[0];
		return w_AppGashaMasterShiftRateData.GetShiftRateTimeStart();
	}
	
	public void SetShiftRateTimeStart( string shift_rate_time_start ) {
		AppGashaMasterShiftRateData w_AppGashaMasterShiftRateData = m_gasha_master_shift_rate_data[0];
		w_AppGashaMasterShiftRateData.SetShiftRateTimeStart(shift_rate_time_start);
	}

	public string GetShiftRateTimeEnd() {
		AppGashaMasterShiftRateData w_AppGashaMasterShiftRateData = m_gasha_master_shift_rate_data[0];
		return w_AppGashaMasterShiftRateData.GetShiftRateTimeEnd();
	}
	
	public void SetShiftRateTimeEnd( string shift_rate_time_end ) {
		AppGashaMasterShiftRateData w_AppGashaMasterShiftRateData = m_gasha_master_shift_rate_data[0];
		w_AppGashaMasterShiftRateData.SetShiftRateTimeEnd(shift_rate_time_end);
	}

	/// <summary>
	/// Reads the count from entry 0 only. A record loaded without "shift_rate_num" returns 0 here,
	/// because the key is optional.
	/// </summary>
	public int GetShiftRateNum() {
		AppGashaMasterShiftRateData w_AppGashaMasterShiftRateData = m_gasha_master_shift_rate_data[0];
		return w_AppGashaMasterShiftRateData.GetShiftRateNum();
	}
	
	public void SetShiftRateNum( int shift_rate_num ) {
		AppGashaMasterShiftRateData w_AppGashaMasterShiftRateData = m_gasha_master_shift_rate_data[0];
		w_AppGashaMasterShiftRateData.SetShiftRateNum(shift_rate_num);
	}

	/// <summary>
	/// Reads from entry 0, which UnserializeFrom fills from the unsuffixed
	/// "shift_rate_gasha_target_id" key, or 0 when that key is absent.
	/// </summary>
	public int GetShiftRateGashaTargetId() {
		AppGashaMasterShiftRateData w_AppGashaMasterShiftRateData = m_gasha_master_shift_rate_data[0];
		return w_AppGashaMasterShiftRateData.GetShiftRateGashaTargetId();
	}
	
	/// <summary>
	/// Changes only the first entry's target id. The other entries keep their own values and are
	/// reached through GetGashaMasterShiftRateData.
	/// </summary>
	public void SetShiftRateGashaTargetId( int shift_rate_gasha_target_id ) {
		AppGashaMasterShiftRateData w_AppGashaMasterShiftRateData = m_gasha_master_shift_rate_data[0];
		w_AppGashaMasterShiftRateData.SetShiftRateGashaTargetId(shift_rate_gasha_target_id);
	}
	

}
