/*
 * Holds one player's profile values, currencies, stamina and spirit counters and owned collections
 * (decks, units, abilities, items, quests and more), and moves them between JSON, deep copies and
 * a local database table. UnserializeFrom and the friend and opponent response readers build list
 * rows from server JSON and then call SolveObjectsReference, which links deck slots to units and
 * unit ability slots to abilities by id. Code that edits m_unit_list or m_ability_list directly
 * must run that relink again. Master rows for self growth, level experience and growth curves are
 * fetched lazily, held in the shared AppCacheDataManager under cache keys, and released by the
 * cache-clearing methods. The sync region merges server records over the current values by
 * serializing, overlaying keys and unserializing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using aeJson;

/// <summary>
/// Every override here (Clear, ClearCacheData, CopyFrom, SerializeToJson, UnserializeFrom) calls
/// the AppUserDataBase version first; Dispose is the exception and calls it last, after its own
/// references are dropped.
/// </summary>
public class AppUserData : AppUserDataBase {
	/// <summary>
	/// Record id of this parameter row, serialized as "id" and exposed through GetUserParamId; it
	/// is separate from m_user_id.
	/// </summary>
	private long									m_id;
	private long									m_user_id;
	private string									m_user_idstr;
	private string									m_player_name;
	private string									m_profile;
	/// <summary>
	/// Held as a plain int so it serializes as a number; GetFavmem and SetFavmem cast it to and
	/// from AppDataConst.eFavmemType, and UnserializeFrom always reads it as optional.
	/// </summary>
	private int										m_favmem_type;
	private int										m_gold;
	private int										m_diamond;
	private int										m_friend_point;
	private int										m_friend_max;
	private int										m_friend_num;
	private int										m_friend_request_num;
	/// <summary>
	/// One nested AppUserData per friend, written and read under the "friend_section" key rather
	/// than a name matching the field.
	/// </summary>
	private List<AppUserData>						m_friend_list;
	private int										m_level;
	private int										m_exp;
	private int										m_stamina_current;
	/// <summary>
	/// Base instant for the stamina recovery count in GetStaminaCurrentNow; written as
	/// second-precision text, so sub-second parts are lost on a JSON round trip.
	/// </summary>
	private DateTime								m_stamina_recovery_time;
	private int										m_stamina_max;
	private int										m_spirit_current;
	private DateTime								m_spirit_recovery_time;
	/// <summary>
	/// Reset to 3 rather than 0 by InnerClear, and UnserializeFrom overwrites it only when the
	/// incoming data has a "spirit_max" key.
	/// </summary>
	private int										m_spirit_max;
	private int										m_userself_exp_next;
	private int										m_userself_atk;
	private int										m_deck_num_max;
	private int										m_pooling_exp_unit;
	/// <summary>
	/// Position in m_deck_list used by GetCurDeck; a value outside the list gives a null current
	/// deck instead of an exception.
	/// </summary>
	private int										m_cur_deck_idx;
	private int										m_cur_rankname_id;
	private List<string>							m_drop_result;								// [NonSerialized]
	private AppUserData								m_unfinished_quest_support_user_data;		// [NonSerialized]
	/// <summary>
	/// Serialized as one flat array of set-unit rows in "deck_section" and regrouped into decks on
	/// read by runs of equal deck index.
	/// </summary>
	private List<AppDeckUserData>					m_deck_list;
	private List<AppUnitUserData>					m_unit_list;
	private List<AppAbilityUserData>				m_ability_list;
	private List<AppItemUserData>					m_item_list;
	private List<AppQuestUserData>					m_quest_list;
	/// <summary>
	/// Not created by the constructor; it stays null until UnSerializeUnfinishedUserQuestList runs,
	/// so GetUnfinishedQuestList can return null and ClearCacheDataWithChildren guards it.
	/// </summary>
	private List<AppQuestUserData>					m_unfinished_quest_list;
	private List<AppPieceUserData>					m_piece_list;
	private List<AppRanknameUserData>				m_rankname_list;
	private List<AppUnitDishUserData>				m_unit_dish_list;
	private List<AppFriendReqUserData>				m_friend_req_list;
	private List<AppFriendReqUserData>				m_friend_applied_list;
	private List<AppQstevtUserData>					m_qstevt_list;
	private List<AppGainPieceItemUserData>			m_gain_piece_item_list;
	private AppTutorialContainerUserData			m_tutorial_container;
	/// <summary>
	/// Replaced wholesale by SetDiamondUserData, which also copies the container's total into
	/// m_diamond at that moment.
	/// </summary>
	private AppDiamondUserData						m_diamond_user_data;
	private AppDishBookUserData						m_dish_book_user_data;
	private List<string>							m_res_peace_result;							// [NonSerialized]
	private string									m_transit_user_password;
	private string									m_player_id;
	private AppVersionUserData						m_version;
	private int										m_support_type;
	private int 									m_npc_flg;
	/// <summary>
	/// Null means no win points; SerializeToJson writes the "win_point" key only when this is
	/// non-null, and UnserializeFrom sets it back to null when the key yields nothing.
	/// </summary>
	private int[]									m_win_point;								// [NonSerialized]
	private string									m_last_login_datetime;						// [NonSerialized]
	/// <summary>
	/// Each m_forquery_* string is the cache key under which the paired master object was grabbed
	/// or stored; a non-null key is what tells InnerClearCacheData to call DropObject for it.
	/// </summary>
	private string									m_forquery_userself_master;					// [NonSerialized]
	private AppUserselfMasterData					m_userself_master;							// [NonSerialized]
	private string									m_forquery_lvexp_master;					// [NonSerialized]
	private AppLvexpMasterData						m_lvexp_master;								// [NonSerialized]
	private string									m_forquery_growth_master;					// [NonSerialized]
	private AppGrowthMasterData						m_growth_master;							// [NonSerialized]
	/// <summary>
	/// Abilities whose user unit id is 0, rebuilt by SolveObjectsReference; null means not built
	/// yet, and GetIndepAbilityList then triggers a rebuild.
	/// </summary>
	private List<AppAbilityUserData>				m_indep_ability_list;						// [NonSerialized]

	// デフォルトコンストラクタ
	public AppUserData() : base() {
		// Every list and child container is created before InnerClear runs, because InnerClear
		// calls Clear on the containers directly; m_unfinished_quest_list and m_indep_ability_list
		// are left null.
		m_friend_list = new List<AppUserData>();
		m_deck_list = new List<AppDeckUserData>();
		m_unit_list = new List<AppUnitUserData>();
		m_ability_list = new List<AppAbilityUserData>();
		m_item_list = new List<AppItemUserData>();
		m_quest_list = new List<AppQuestUserData>();
		m_piece_list = new List<AppPieceUserData>();
		m_rankname_list = new List<AppRanknameUserData>();
		m_unit_dish_list = new List<AppUnitDishUserData>();
		m_friend_req_list = new List<AppFriendReqUserData>();
		m_friend_applied_list = new List<AppFriendReqUserData>();
		m_qstevt_list = new List<AppQstevtUserData>();
		m_gain_piece_item_list = new List<AppGainPieceItemUserData>();
		m_tutorial_container = new AppTutorialContainerUserData();
		m_diamond_user_data = new AppDiamondUserData();
		m_dish_book_user_data = new AppDishBookUserData();
		m_drop_result = new List<string>();
		m_res_peace_result = new List<string>();
		m_version = new AppVersionUserData();
		// InnerClear reads the presumed server time from AppNetDataContainer, so even a bare new
		// AppUserData(), including the copies made in CopyFrom and the parsers, depends on that
		// singleton.
		InnerClear();
	}

	// 後始末が必要なオブジェクトを破棄する
	public override void Dispose() {
		// InnerClear runs while the lists still exist, releasing cache entries and emptying them;
		// after the fields are nulled, a later Clear would throw at m_tutorial_container.Clear(),
		// so a disposed object must not be reused.
		InnerClear();
		m_friend_list = null;
		m_deck_list = null;
		m_unit_list = null;
		m_ability_list = null;
		m_item_list = null;
		m_quest_list = null;
		m_piece_list = null;
		m_rankname_list = null;
		m_unit_dish_list = null;
		m_friend_req_list = null;
		m_friend_applied_list = null;
		m_qstevt_list = null;
		m_gain_piece_item_list = null;
		m_tutorial_container = null;
		m_diamond_user_data = null;
		m_dish_book_user_data = null;
		m_version = null;
		base.Dispose();
	}

	// 保持している値を全てクリアします
	public override void Clear() {
		// Base state is cleared first, then this class's fields and cache references through
		// InnerClear.
		base.Clear();
		InnerClear();
	}

	/// <summary>
	/// Lists are handed to AppDataUtil.SafeDeepClearData instead of being replaced, so the list
	/// objects stay the same and references callers took from the getters still point at this
	/// object's lists.
	/// </summary>
	private void InnerClear() {
		m_id = 0;
		m_user_id = 0;
		m_user_idstr = string.Empty;
		m_player_name = string.Empty;
		m_profile = string.Empty;
		m_favmem_type = 0;
		m_gold = 0;
		m_diamond = 0;
		m_friend_point = 0;
		m_friend_max = 0;
		m_friend_num = 0;
		m_friend_request_num = 0;
		AppDataUtil.SafeDeepClearData(m_friend_list);
		m_level = 0;
		m_exp = 0;
		m_stamina_current = 0;
		// Setting both recovery times to the presumed server time makes the elapsed time zero
		// right after a clear, so the Now getters add no recovered points until time passes.
		m_stamina_recovery_time = AppNetDataContainer.GetInstance().GetPresumedServerTime();
		m_stamina_max = 0;
		m_spirit_current = 0;
		m_spirit_recovery_time = AppNetDataContainer.GetInstance().GetPresumedServerTime();
		m_spirit_max = 3;
		m_userself_exp_next = 0;
		m_userself_atk = 0;
		m_deck_num_max = 0;
		m_pooling_exp_unit = 0;
		m_cur_deck_idx = 0;
		m_cur_rankname_id = 0;
		m_transit_user_password = string.Empty;
		m_player_id = string.Empty;
		AppDataUtil.SafeDeepClearData(m_deck_list);
		AppDataUtil.SafeDeepClearData(m_unit_list);
		AppDataUtil.SafeDeepClearData(m_ability_list);
		AppDataUtil.SafeDeepClearData(m_item_list);
		AppDataUtil.SafeDeepClearData(m_quest_list);
		AppDataUtil.SafeDeepClearData(m_piece_list);
		AppDataUtil.SafeDeepClearData(m_rankname_list);
		AppDataUtil.SafeDeepClearData(m_unit_dish_list);
		AppDataUtil.SafeDeepClearData(m_friend_req_list);
		AppDataUtil.SafeDeepClearData(m_friend_applied_list);
		AppDataUtil.SafeDeepClearData(m_qstevt_list);
		AppDataUtil.SafeDeepClearData(m_gain_piece_item_list);
		m_tutorial_container.Clear();
		m_diamond_user_data.Clear();
		m_dish_book_user_data.Clear();
		m_version.Clear();
		m_support_type = 0;
		m_npc_flg = 0;
		m_win_point = null;
		AppDataUtil.SafeDeepClearData(m_drop_result);
		AppDataUtil.SafeDeepClearData(m_res_peace_result);
		// A fixed timestamp string rather than null, so GetLastLoginDatetime always has parseable
		// text after a clear.
		m_last_login_datetime = "1970-01-01 00:00:00";
		// Cached master data is released last, after all plain values are reset, so the next
		// master getter queries again.
		InnerClearCacheData();
	}

	// CacheData only clearing
	public override void ClearCacheData() {
		// Releases only this object's own cached masters; child records keep theirs.
		base.ClearCacheData();
		InnerClearCacheData();
	}

	/// <summary>
	/// Also asks each record in the list fields and the tutorial, diamond and dish book containers
	/// to drop their caches; m_friend_list entries and m_version are not visited.
	/// </summary>
	public void ClearCacheDataWithChildren() {
		base.ClearCacheData();
		InnerClearCacheData();
		foreach(AppDeckUserData append in m_deck_list) {
			append.ClearCacheData();
		}
		foreach(AppUnitUserData append in m_unit_list) {
			append.ClearCacheData();
		}
		foreach(AppAbilityUserData append in m_ability_list) {
			append.ClearCacheData();
		}
		foreach(AppItemUserData append in m_item_list) {
			append.ClearCacheData();
		}
		foreach(AppQuestUserData append in m_quest_list) {
			append.ClearCacheData();
		}
		// This list is created lazily, so it is skipped when it was never built.
		if(m_unfinished_quest_list != null) {
			foreach(AppQuestUserData append in m_unfinished_quest_list) {
				append.ClearCacheData();
			}
		}
		foreach(AppPieceUserData append in m_piece_list) {
			append.ClearCacheData();
		}
		foreach(AppRanknameUserData append in m_rankname_list) {
			append.ClearCacheData();
		}
		foreach(AppUnitDishUserData append in m_unit_dish_list) {
			append.ClearCacheData();
		}
		foreach(AppFriendReqUserData append in m_friend_req_list) {
			append.ClearCacheData();
		}
		foreach(AppFriendReqUserData append in m_friend_applied_list) {
			append.ClearCacheData();
		}
		foreach(AppQstevtUserData append in m_qstevt_list) {
			append.ClearCacheData();
		}
		foreach(AppGainPieceItemUserData append in m_gain_piece_item_list) {
			append.ClearCacheData();
		}
		m_tutorial_container.ClearCacheData();
		m_diamond_user_data.ClearCacheData();
		m_dish_book_user_data.ClearCacheData();
	}

	// Post data cache clearing
	private void InnerClearCacheData() {
		// A master is released only when a cache key was recorded; its key and object are then
		// nulled together so the next Get*MasterData call looks it up again.
		AppCacheDataManager cache_data = AppCacheDataManager.GetInstance();
		if(m_forquery_userself_master != null) {
			cache_data.DropObject(m_forquery_userself_master);
			m_forquery_userself_master = null;
			m_userself_master = null;
		}
		if(m_forquery_lvexp_master != null) {
			cache_data.DropObject(m_forquery_lvexp_master);
			m_forquery_lvexp_master = null;
			m_lvexp_master = null;
		}
		if(m_forquery_growth_master != null) {
			cache_data.DropObject(m_forquery_growth_master);
			m_forquery_growth_master = null;
			m_growth_master = null;
		}
		// Nulling rather than only clearing forces GetIndepAbilityList to rebuild the list through
		// SolveObjectsReference on its next call.
		if(m_indep_ability_list != null) {
			m_indep_ability_list.Clear();
			m_indep_ability_list = null;
		}
	}

	// 自分以外のオブジェクトのフィールドの値をコピーして自分に設定する
	// 参照型はディープコピーされます
	public override void CopyFrom(object src) {
		// Order is base fields, then scalars through CopyFromWithoutRelateClass, then each list is
		// cleared and refilled with fresh copies, so no list element is shared with src;
		// m_friend_applied_list, m_diamond_user_data and m_dish_book_user_data keep their current
		// contents.
		base.CopyFrom(src);
		CopyFromWithoutRelateClass(src);
		System.Type type = src.GetType();
		// When src is not an AppUserData or a subclass, only the base copy takes effect;
		// CopyFromWithoutRelateClass applies the same check on its own.
		if(type.Equals(typeof(AppUserData)) || type.IsSubclassOf(typeof(AppUserData))) {
			AppUserData src_param = (AppUserData)src;
			m_friend_list.Clear();
			foreach(AppUserData append in src_param.GetFriendList()) {
				// Friends are nested AppUserData objects, so this copy recurses through each
				// friend's own lists.
				AppUserData instance = new AppUserData();
				instance.CopyFrom(append);
				m_friend_list.Add(instance);
			}
			m_deck_list.Clear();
			foreach(AppDeckUserData append in src_param.GetDeckList()) {
				AppDeckUserData instance = new AppDeckUserData();
				instance.CopyFrom(append);
				m_deck_list.Add(instance);
			}
			m_unit_list.Clear();
			foreach(AppUnitUserData append in src_param.GetUnitList()) {
				AppUnitUserData instance = new AppUnitUserData();
				instance.CopyFrom(append);
				m_unit_list.Add(instance);
			}
			m_ability_list.Clear();
			foreach(AppAbilityUserData append in src_param.GetAbilityList()) {
				AppAbilityUserData instance = new AppAbilityUserData();
				instance.CopyFrom(append);
				m_ability_list.Add(instance);
			}
			m_item_list.Clear();
			foreach(AppItemUserData append in src_param.GetItemList()) {
				AppItemUserData instance = new AppItemUserData();
				instance.CopyFrom(append);
				m_item_list.Add(instance);
			}
			m_quest_list.Clear();
			foreach(AppQuestUserData append in src_param.GetQuestList()) {
				AppQuestUserData instance = new AppQuestUserData();
				instance.CopyFrom(append);
				m_quest_list.Add(instance);
			}
			m_piece_list.Clear();
			foreach(AppPieceUserData append in src_param.GetPieceList()) {
				AppPieceUserData instance = new AppPieceUserData();
				instance.CopyFrom(append);
				m_piece_list.Add(instance);
			}
			m_rankname_list.Clear();
			foreach(AppRanknameUserData append in src_param.GetRanknameList()) {
				AppRanknameUserData instance = new AppRanknameUserData();
				instance.CopyFrom(append);
				m_rankname_list.Add(instance);
			}
			m_unit_dish_list.Clear();
			foreach(AppUnitDishUserData append in src_param.GetUnitDishList()) {
				AppUnitDishUserData instance = new AppUnitDishUserData();
				instance.CopyFrom(append);
				m_unit_dish_list.Add(instance);
			}
			m_friend_req_list.Clear();
			foreach(AppFriendReqUserData append in src_param.GetFriendReqList()) {
				AppFriendReqUserData instance = new AppFriendReqUserData();
				instance.CopyFrom(append);
				m_friend_req_list.Add(instance);
			}
			m_qstevt_list.Clear();
			foreach(AppQstevtUserData append in src_param.GetQstevtList()) {
				AppQstevtUserData instance = new AppQstevtUserData();
				instance.CopyFrom(append);
				m_qstevt_list.Add(instance);
			}
			m_gain_piece_item_list.Clear();
			foreach(AppGainPieceItemUserData append in src_param.GetGainPieceItemList()) {
				AppGainPieceItemUserData instance = new AppGainPieceItemUserData();
				instance.CopyFrom(append);
				m_gain_piece_item_list.Add(instance);
			}
			// The tutorial and version containers are copied into the existing objects rather than
			// replaced, so outside references to them stay valid.
			m_tutorial_container.CopyFrom(src_param.GetTutorialContainer());
			m_version.CopyFrom(src_param.GetVersion());
		}
	}
	/// <summary>
	/// Copies value fields, strings and a fresh win point array only; collections and child
	/// containers are left as they are, so it can refresh header values while keeping the current
	/// lists. m_transit_user_password and m_player_id are not copied.
	/// </summary>
	public void CopyFromWithoutRelateClass(object src) {
		System.Type type = src.GetType();
		if(type.Equals(typeof(AppUserData)) || type.IsSubclassOf(typeof(AppUserData))) {
			AppUserData src_param = (AppUserData)src;
			m_id = src_param.GetUserParamId();
			m_user_id = src_param.GetUserId();
			m_user_idstr = src_param.GetUserIdstr();
			m_player_name = src_param.GetPlayerName();
			m_profile = src_param.GetProfile();
			// The favmem value goes through the enum getter and back to int, so any int stored in
			// src is carried over unchanged.
			m_favmem_type = (int)src_param.GetFavmem();
			m_gold = src_param.GetGold();
			m_diamond = src_param.GetDiamond();
			m_friend_point = src_param.GetFriendPoint();
			m_friend_max = src_param.GetFriendMax();
			m_friend_num = src_param.GetFriendNum();
			m_friend_request_num = src_param.GetFriendRequestNum();
			m_level = src_param.GetLevel();
			m_exp = src_param.GetExp();
			m_stamina_current = src_param.GetStaminaCurrent();
			m_stamina_recovery_time = src_param.GetStaminaRecoveryTime();
			m_stamina_max = src_param.GetStaminaMax();
			m_spirit_current = src_param.GetSpiritCurrent();
			m_spirit_recovery_time = src_param.GetSpiritRecoveryTime();
			m_spirit_max = src_param.GetSpiritMax();
			m_userself_exp_next = src_param.GetUserselfExpNext();
			m_userself_atk = src_param.GetUserselfAtk();
			m_deck_num_max = src_param.GetDeckNumMax();
			m_pooling_exp_unit = src_param.GetPoolingExpUnit();
			m_cur_deck_idx = src_param.GetCurDeckIdx();
			m_cur_rankname_id = src_param.GetCurRanknameId();
			m_support_type = src_param.GetSupportType();
			m_npc_flg = src_param.GetNpcFlg();
			// A new array is made so later edits to one object's win points do not show up in the
			// other; a null array in src stays null here.
			if(src_param.GetWinPoint() != null) {
				m_win_point = new int[src_param.GetWinPoint().Length];
				src_param.GetWinPoint().CopyTo(m_win_point, 0);
			} else {
				m_win_point = null;
			}
			m_last_login_datetime = src_param.GetLastLoginDatetime();
		}
	}

	/// <summary>
	/// Starts from the base JSON and writes scalars plus one array per list under *_section keys;
	/// UnserializeFrom reads the same keys, so a key renamed on one side breaks round trips through
	/// MergeRecords and SaveDb.
	/// </summary>
	public override aeJsonData SerializeToJson() {
		aeJsonData json = base.SerializeToJson();
		AppDataUtil.SetLongValue(json, "id", m_id);
		AppDataUtil.SetLongValue(json, "user_id", m_user_id);
		AppDataUtil.SetStringValue(json, "user_idstr", m_user_idstr);
		AppDataUtil.SetStringValue(json, "player_name", m_player_name);
		AppDataUtil.SetStringValue(json, "profile", m_profile);
		AppDataUtil.SetIntValue(json, "favmem_type", m_favmem_type);
		AppDataUtil.SetIntValue(json, "gold", m_gold);
		AppDataUtil.SetIntValue(json, "diamond", m_diamond);
		AppDataUtil.SetIntValue(json, "friend_point", m_friend_point);
		AppDataUtil.SetIntValue(json, "friend_max", m_friend_max);
		AppDataUtil.SetIntValue(json, "friend_num", m_friend_num);
		AppDataUtil.SetIntValue(json, "friend_request_num", m_friend_request_num);
		aeJsonData friend_list = aeJsonData.NewArrayJsonData();
		foreach(AppUserData append in m_friend_list) {
			friend_list.Add(append.SerializeToJson());
		}
		AppDataUtil.SetJsonValue(json, "friend_section", friend_list);
		AppDataUtil.SetIntValue(json, "level", m_level);
		AppDataUtil.SetIntValue(json, "exp", m_exp);
		AppDataUtil.SetIntValue(json, "stamina_current", m_stamina_current);
		// Recovery times are written as text in this fixed format and read back with
		// DateTime.TryParse in UnserializeFrom.
		AppDataUtil.SetStringValue(json, "stamina_recovery_time", m_stamina_recovery_time.ToString("yyyy-MM-dd HH:mm:ss"));
		AppDataUtil.SetIntValue(json, "stamina_max", m_stamina_max);
		AppDataUtil.SetIntValue(json, "spirit_current", m_spirit_current);
		AppDataUtil.SetStringValue(json, "spirit_recovery_time", m_spirit_recovery_time.ToString("yyyy-MM-dd HH:mm:ss"));
		AppDataUtil.SetIntValue(json, "spirit_max", m_spirit_max);
		AppDataUtil.SetIntValue(json, "userself_exp_next", m_userself_exp_next);
		AppDataUtil.SetIntValue(json, "userself_atk", m_userself_atk);
		AppDataUtil.SetIntValue(json, "deck_num_max", m_deck_num_max);
		AppDataUtil.SetIntValue(json, "pooling_exp_unit", m_pooling_exp_unit);
		AppDataUtil.SetIntValue(json, "cur_deck_idx", m_cur_deck_idx);
		AppDataUtil.SetIntValue(json, "cur_rankname_id", m_cur_rankname_id);
		// Decks are not nested: each deck's own JSON is opened and its set_unit_section rows are
		// appended to one flat array. A deck with two slots followed by a deck with one gives
		// three rows, and only each row's deck index marks where one deck ends.
		aeJsonData deck_list = aeJsonData.NewArrayJsonData();
		foreach(AppDeckUserData append in m_deck_list) {
			aeJsonData append_json = append.SerializeToJson();
			aeJsonData set_unit_section = AppDataUtil.GetJsonValue(append_json, "set_unit_section", AppDataConst.eMustExists.False);
			// A deck whose JSON has no set_unit_section adds no rows, so it is not recreated when
			// the data is read back.
			if(set_unit_section != null) {
				for(int index = 0; index < AppDataUtil.GetSafeCount(set_unit_section); index ++) {
					deck_list.Add(set_unit_section[index]);
				}
			}
		}
		AppDataUtil.SetJsonValue(json, "deck_section", deck_list);
		aeJsonData unit_list = aeJsonData.NewArrayJsonData();
		foreach(AppUnitUserData append in m_unit_list) {
			unit_list.Add(append.SerializeToJson());
		}
		AppDataUtil.SetJsonValue(json, "unit_section", unit_list);
		aeJsonData ability_list = aeJsonData.NewArrayJsonData();
		foreach(AppAbilityUserData append in m_ability_list) {
			ability_list.Add(append.SerializeToJson());
		}
		AppDataUtil.SetJsonValue(json, "ability_section", ability_list);
		aeJsonData item_list = aeJsonData.NewArrayJsonData();
		foreach(AppItemUserData append in m_item_list) {
			item_list.Add(append.SerializeToJson());
		}
		AppDataUtil.SetJsonValue(json, "item_section", item_list);
		aeJsonData quest_list = aeJsonData.NewArrayJsonData();
		foreach(AppQuestUserData append in m_quest_list) {
			quest_list.Add(append.SerializeToJson());
		}
		AppDataUtil.SetJsonValue(json, "quest_section", quest_list);
		aeJsonData piece_list = aeJsonData.NewArrayJsonData();
		foreach(AppPieceUserData append in m_piece_list) {
			piece_list.Add(append.SerializeToJson());
		}
		AppDataUtil.SetJsonValue(json, "piece_section", piece_list);
		aeJsonData rankname_list = aeJsonData.NewArrayJsonData();
		foreach(AppRanknameUserData append in m_rankname_list) {
			rankname_list.Add(append.SerializeToJson());
		}
		AppDataUtil.SetJsonValue(json, "rankname_section", rankname_list);
		aeJsonData unit_dish_list = aeJsonData.NewArrayJsonData();
		foreach(AppUnitDishUserData append in m_unit_dish_list) {
			unit_dish_list.Add(append.SerializeToJson());
		}
		AppDataUtil.SetJsonValue(json, "unit_dish_section", unit_dish_list);
		aeJsonData friend_req_list = aeJsonData.NewArrayJsonData();
		foreach(AppFriendReqUserData append in m_friend_req_list) {
			friend_req_list.Add(append.SerializeToJson());
		}
		AppDataUtil.SetJsonValue(json, "friend_req_section", friend_req_list);
		aeJsonData friend_applied_list = aeJsonData.NewArrayJsonData();
		foreach(AppFriendReqUserData append in m_friend_applied_list) {
			friend_applied_list.Add(append.SerializeToJson());
		}
		AppDataUtil.SetJsonValue(json, "friend_applied_section", friend_applied_list);
		aeJsonData qstevt_list = aeJsonData.NewArrayJsonData();
		foreach(AppQstevtUserData append in m_qstevt_list) {
			qstevt_list.Add(append.SerializeToJson());
		}
		AppDataUtil.SetJsonValue(json, "qstevt_section", qstevt_list);
		aeJsonData gain_piece_item_list = aeJsonData.NewArrayJsonData();
		foreach(AppGainPieceItemUserData append in m_gain_piece_item_list) {
			gain_piece_item_list.Add(append.SerializeToJson());
		}
		AppDataUtil.SetJsonValue(json, "gain_piece_item_section", gain_piece_item_list);
		AppDataUtil.SetJsonValue(json, "tutorial_section", m_tutorial_container.SerializeToJson());
		AppDataUtil.SetJsonValue(json, "version_section", m_version.SerializeToJson());
		AppDataUtil.SetIntValue(json, "support_type", m_support_type);
		AppDataUtil.SetIntValue(json, "npc_flg", m_npc_flg);

		// The array is rebuilt as JSON numbers; a null array leaves the key out entirely.
		if(m_win_point != null) {
			aeJsonData win_point = aeJsonData.NewArrayJsonData();
			foreach(int _win_point in m_win_point) {
				win_point.Add(_win_point);
			}
			AppDataUtil.SetJsonValue(json, "win_point", win_point);
		}
		
		return json;
	}

	/// <summary>
	/// must_exists is passed to most scalar reads and to every child record, but favmem_type,
	/// spirit_current, spirit_recovery_time, spirit_max, support_type, npc_flg and win_point are
	/// always read as optional.
	/// </summary>
	public override void UnserializeFrom(IDictionary src_data, AppDataConst.eMustExists must_exists) {
		base.UnserializeFrom(src_data, must_exists);
		m_id = AppDataUtil.GetLongValue(src_data, "id", must_exists);
		m_user_id = AppDataUtil.GetLongValue(src_data, "user_id", must_exists);
		m_user_idstr = AppDataUtil.GetStringValue(src_data, "user_idstr", must_exists);
		m_player_name = AppDataUtil.GetStringValue(src_data, "player_name", must_exists);
		m_profile = AppDataUtil.GetStringValue(src_data, "profile", must_exists);
		m_favmem_type = AppDataUtil.GetIntValue(src_data, "favmem_type", AppDataConst.eMustExists.False);
		m_gold = AppDataUtil.GetIntValue(src_data, "gold", must_exists);
		m_friend_point = AppDataUtil.GetIntValue(src_data, "friend_point", must_exists);
		m_friend_max = AppDataUtil.GetIntValue(src_data, "friend_max", must_exists);
		m_friend_num = AppDataUtil.GetIntValue(src_data, "friend_num", must_exists);
		m_friend_request_num = AppDataUtil.GetIntValue(src_data, "friend_request_num", must_exists);
		aeJsonData friend_list = AppDataUtil.GetJsonValue(src_data, "friend_section", must_exists);
		// Each list section follows one rule: if the section is present the list is rebuilt from
		// it; if absent, the list is cleared only under eMustExists.True, so a partial record read
		// with False leaves the list untouched, which MergeRecords relies on.
		if(friend_list != null) {
			m_friend_list.Clear();
			for(int index = 0; index < AppDataUtil.GetSafeCount(friend_list); index ++) {
				AppUserData append = new AppUserData();
				append.UnserializeFrom(friend_list[index], must_exists);
				m_friend_list.Add(append);
			}
		} else if(must_exists == AppDataConst.eMustExists.True) {
			m_friend_list.Clear();
		}
		m_level = AppDataUtil.GetIntValue(src_data, "level", must_exists);
		m_exp = AppDataUtil.GetIntValue(src_data, "exp", must_exists);
		m_stamina_current = AppDataUtil.GetIntValue(src_data, "stamina_current", must_exists);
		string stamina_recovery_time = AppDataUtil.GetStringValue(src_data, "stamina_recovery_time", must_exists);
		// A missing, empty or unparsable time falls back to the presumed server time, which makes
		// the elapsed recovery time start at zero.
		if(stamina_recovery_time == null || stamina_recovery_time.Equals(string.Empty)) {
			m_stamina_recovery_time = AppNetDataContainer.GetInstance().GetPresumedServerTime();
		} else {
			DateTime _stamina_recovery_time;
			if(DateTime.TryParse(stamina_recovery_time, out _stamina_recovery_time)) {
				m_stamina_recovery_time = _stamina_recovery_time;
			} else {
				m_stamina_recovery_time = AppNetDataContainer.GetInstance().GetPresumedServerTime();
			}
		}
		m_stamina_max = AppDataUtil.GetIntValue(src_data, "stamina_max", must_exists);
		m_spirit_current = AppDataUtil.GetIntValue(src_data, "spirit_current", AppDataConst.eMustExists.False);
		string spirit_recovery_time = AppDataUtil.GetStringValue(src_data, "spirit_recovery_time", AppDataConst.eMustExists.False);
		if(spirit_recovery_time == null || spirit_recovery_time.Equals(string.Empty)) {
			m_spirit_recovery_time = AppNetDataContainer.GetInstance().GetPresumedServerTime();
		} else {
			DateTime _spirit_recovery_time;
			if(DateTime.TryParse(spirit_recovery_time, out _spirit_recovery_time)) {
				m_spirit_recovery_time = _spirit_recovery_time;
			} else {
				m_spirit_recovery_time = AppNetDataContainer.GetInstance().GetPresumedServerTime();
			}
		}
		// Checking the key first keeps the current value (3 after a clear) when the record has no
		// spirit_max, instead of letting the optional read replace it.
		if(src_data.Contains("spirit_max")) {
			m_spirit_max = AppDataUtil.GetIntValue(src_data, "spirit_max", AppDataConst.eMustExists.False);
		}
		m_userself_exp_next = AppDataUtil.GetIntValue(src_data, "userself_exp_next", must_exists);
		m_userself_atk = AppDataUtil.GetIntValue(src_data, "userself_atk", must_exists);
		m_deck_num_max = AppDataUtil.GetIntValue(src_data, "deck_num_max", must_exists);
		m_pooling_exp_unit = AppDataUtil.GetIntValue(src_data, "pooling_exp_unit", must_exists);
		m_cur_deck_idx = AppDataUtil.GetIntValue(src_data, "cur_deck_idx", must_exists);
		m_cur_rankname_id = AppDataUtil.GetIntValue(src_data, "cur_rankname_id", must_exists);
		aeJsonData deck_list = AppDataUtil.GetJsonValue(src_data, "deck_section", must_exists);
		if(deck_list != null) {
			m_deck_list.Clear();
			// Rows are grouped by runs of equal deck index. With rows indexed 0, 0, 1, the inner
			// loop adds rows 0 and 1 to the first deck and stops when row 2 shows index 1; the
			// outer loop then parses row 2 again and starts the second deck with it. Rows of one
			// deck must be adjacent: 0, 1, 0 gives three decks.
			int index = 0;
			while(index < AppDataUtil.GetSafeCount(deck_list)) {
				AppDeckUserData deck_append = new AppDeckUserData();
				AppSetUnitUserData append = new AppSetUnitUserData();
				append.UnserializeFrom(deck_list[index], must_exists);
				int deck_idx = append.GetDeckIdx();
				while(index < AppDataUtil.GetSafeCount(deck_list) && deck_idx == append.GetDeckIdx()) {
					deck_append.GetSetUnitList().Add(append);
					deck_idx = append.GetDeckIdx();
					index ++;
					if(index < AppDataUtil.GetSafeCount(deck_list)) {
						append = new AppSetUnitUserData();
						append.UnserializeFrom(deck_list[index], must_exists);
					}
				}
				// A deck's position in m_deck_list is its run order, not its deck index value;
				// rows indexed only 2 give one deck at position 0, and m_cur_deck_idx is compared
				// against positions.
				m_deck_list.Add(deck_append);
			}
		} else if(must_exists == AppDataConst.eMustExists.True) {
			m_deck_list.Clear();
		}
		aeJsonData unit_list = AppDataUtil.GetJsonValue(src_data, "unit_section", must_exists);
		if(unit_list != null) {
			m_unit_list.Clear();
			for(int index = 0; index < AppDataUtil.GetSafeCount(unit_list); index ++) {
				AppUnitUserData append = new AppUnitUserData();
				append.UnserializeFrom(unit_list[index], must_exists);
				m_unit_list.Add(append);
			}
		} else if(must_exists == AppDataConst.eMustExists.True) {
			m_unit_list.Clear();
		}
		aeJsonData ability_list = AppDataUtil.GetJsonValue(src_data, "ability_section", must_exists);
		if(ability_list != null) {
			m_ability_list.Clear();
			for(int index = 0; index < AppDataUtil.GetSafeCount(ability_list); index ++) {
				AppAbilityUserData append = new AppAbilityUserData();
				append.UnserializeFrom(ability_list[index], must_exists);
				m_ability_list.Add(append);
			}
		} else if(must_exists == AppDataConst.eMustExists.True) {
			m_ability_list.Clear();
		}
		aeJsonData item_list = AppDataUtil.GetJsonValue(src_data, "item_section", must_exists);
		if(item_list != null) {
			m_item_list.Clear();
			for(int index = 0; index < AppDataUtil.GetSafeCount(item_list); index ++) {
				AppItemUserData append = new AppItemUserData();
				append.UnserializeFrom(item_list[index], must_exists);
				m_item_list.Add(append);
			}
		} else if(must_exists == AppDataConst.eMustExists.True) {
			m_item_list.Clear();
		}
		aeJsonData quest_list = AppDataUtil.GetJsonValue(src_data, "quest_section", must_exists);
		if(quest_list != null) {
			m_quest_list.Clear();
			for(int index = 0; index < AppDataUtil.GetSafeCount(quest_list); index ++) {
				AppQuestUserData append = new AppQuestUserData();
				append.UnserializeFrom(quest_list[index], must_exists);
				m_quest_list.Add(append);
			}
		} else if(must_exists == AppDataConst.eMustExists.True) {
			m_quest_list.Clear();
		}
		aeJsonData piece_list = AppDataUtil.GetJsonValue(src_data, "piece_section", must_exists);
		if(piece_list != null) {
			m_piece_list.Clear();
			for(int index = 0; index < AppDataUtil.GetSafeCount(piece_list); index ++) {
				AppPieceUserData append = new AppPieceUserData();
				append.UnserializeFrom(piece_list[index], must_exists);
				m_piece_list.Add(append);
			}
		} else if(must_exists == AppDataConst.eMustExists.True) {
			m_piece_list.Clear();
		}
		aeJsonData rankname_list = AppDataUtil.GetJsonValue(src_data, "rankname_section", must_exists);
		if(rankname_list != null) {
			m_rankname_list.Clear();
			for(int index = 0; index < AppDataUtil.GetSafeCount(rankname_list); index ++) {
				AppRanknameUserData append = new AppRanknameUserData();
				append.UnserializeFrom(rankname_list[index], must_exists);
				m_rankname_list.Add(append);
			}
		} else if(must_exists == AppDataConst.eMustExists.True) {
			m_rankname_list.Clear();
		}
		aeJsonData unit_dish_list = AppDataUtil.GetJsonValue(src_data, "unit_dish_section", must_exists);
		if(unit_dish_list != null) {
			m_unit_dish_list.Clear();
			for(int index = 0; index < AppDataUtil.GetSafeCount(unit_dish_list); index ++) {
				AppUnitDishUserData append = new AppUnitDishUserData();
				append.UnserializeFrom(unit_dish_list[index], must_exists);
				m_unit_dish_list.Add(append);
			}
		} else if(must_exists == AppDataConst.eMustExists.True) {
			m_unit_dish_list.Clear();
		}
		aeJsonData friend_req_list = AppDataUtil.GetJsonValue(src_data, "friend_req_section", must_exists);
		if(friend_req_list != null) {
			m_friend_req_list.Clear();
			for(int index = 0; index < AppDataUtil.GetSafeCount(friend_req_list); index ++) {
				AppFriendReqUserData append = new AppFriendReqUserData();
				append.UnserializeFrom(friend_req_list[index], must_exists);
				m_friend_req_list.Add(append);
			}
		} else if(must_exists == AppDataConst.eMustExists.True) {
			m_friend_req_list.Clear();
		}
		aeJsonData qstevt_list = AppDataUtil.GetJsonValue(src_data, "qstevt_section", must_exists);
		if(qstevt_list != null) {
			m_qstevt_list.Clear();
			for(int index = 0; index < AppDataUtil.GetSafeCount(qstevt_list); index ++) {
				AppQstevtUserData append = new AppQstevtUserData();
				append.UnserializeFrom(qstevt_list[index], must_exists);
				m_qstevt_list.Add(append);
			}
		} else if(must_exists == AppDataConst.eMustExists.True) {
			m_qstevt_list.Clear();
		}
		aeJsonData gain_piece_item_list = AppDataUtil.GetJsonValue(src_data, "gain_piece_item_section", must_exists);
		if(gain_piece_item_list != null) {
			m_gain_piece_item_list.Clear();
			for(int index = 0; index < AppDataUtil.GetSafeCount(gain_piece_item_list); index ++) {
				AppGainPieceItemUserData append = new AppGainPieceItemUserData();
				append.UnserializeFrom(gain_piece_item_list[index], must_exists);
				m_gain_piece_item_list.Add(append);
			}
		} else if(must_exists == AppDataConst.eMustExists.True) {
			m_gain_piece_item_list.Clear();
		}
		aeJsonData tutorial_section = AppDataUtil.GetJsonValue(src_data, "tutorial_section", must_exists);
		if(tutorial_section != null) {
			// The container is cleared before reading so it reflects only the incoming section,
			// not a mix with earlier values.
			m_tutorial_container.Clear();
			m_tutorial_container.UnserializeFrom(tutorial_section, must_exists);
		} else if(must_exists == AppDataConst.eMustExists.True) {
			m_tutorial_container.Clear();
		}
		aeJsonData version_section = AppDataUtil.GetJsonValue(src_data, "version_section", must_exists);
		if(version_section != null) {
			m_version.Clear();
			m_version.UnserializeFrom(version_section, must_exists);
		} else if(must_exists == AppDataConst.eMustExists.True) {
			m_version.Clear();
		}
		m_support_type = AppDataUtil.GetIntValue(src_data, "support_type", AppDataConst.eMustExists.False);
		m_npc_flg = AppDataUtil.GetIntValue(src_data, "npc_flg", AppDataConst.eMustExists.False);
		
		aeJsonData win_point = AppDataUtil.GetJsonValue(src_data, "win_point", AppDataConst.eMustExists.False);
		if(win_point != null) {
			// Each element is turned to text and parsed; int.TryParse leaves 0 on failure, so an
			// element "12" gives 12 and an element "1.5" gives 0, and the array length always
			// matches the source count.
			m_win_point = new int[AppDataUtil.GetSafeCount(win_point)];
			for(int index = 0; index < AppDataUtil.GetSafeCount(win_point); index ++) {
				System.Object _win_point = win_point[index];
				int _win_point_value = 0;
				int.TryParse(_win_point.ToString(), out _win_point_value);
				m_win_point[index] = _win_point_value;
			}
		} else {
			m_win_point = null;
		}
		
		// The rows just built carry only ids, so this relink is what connects deck slots to units
		// and unit ability slots to abilities.
		SolveObjectsReference();
	}

	// Unserialize data for "get_support_list"
	public static AppUserData[] UnserializeFromGetSupportListResponse(System.Object src_data) {

		// Reads result.support_list from the response; entry i becomes element i of the returned
		// array, which has exactly one element per entry.
		aeJsonData json_root = src_data as aeJsonData;

		// support list
		aeJsonData support_list = json_root["result"]["support_list"];
		AppUserData[] friends_datas = new AppUserData[AppDataUtil.GetSafeCount(support_list)];
		
		for(int index = 0; index < AppDataUtil.GetSafeCount(support_list); index ++) {
			AppUserData append = new AppUserData();
			// Profile, rank name and deck data come through the shared friend response reader;
			// npc_flg and support_type are then parsed with int.Parse, so each entry needs both
			// keys with integer text.
			append.UnserializeFromFriendAPIResponse(support_list[index]);
			append.SetNpcFlg(int.Parse(support_list[index]["npc_flg"].ToString()));
			append.SetSupportType(int.Parse(support_list[index]["support_type"].ToString()));
			friends_datas[index] = append;
		}
		
		return friends_datas;
	}

	// Unserialize data for "get_opponent_list"
	public static AppUserData[] UnserializeFromGetOpponentListResponse(System.Object src_data) {

		// Reads result.opponent_list; each entry becomes one AppUserData through the opponent data
		// path, with its win points parsed separately.
		aeJsonData json_root = src_data as aeJsonData;

		// opponent list
		aeJsonData opponent_list = json_root["result"]["opponent_list"];
		AppUserData[] friends_datas = new AppUserData[AppDataUtil.GetSafeCount(opponent_list)];
		
		for(int index = 0; index < AppDataUtil.GetSafeCount(opponent_list); index ++) {
			aeJsonData json_data = opponent_list[index];
			AppUserData append = new AppUserData();
			append.UnserializeFromOpponentData(json_data);

			// Elements that are not integer text become 0 through TryParse; when the value comes
			// back null the entry's win point array is left null.
			aeJsonData win_point = AppDataUtil.GetJsonValue(json_data, "win_point", AppDataConst.eMustExists.True);
			int[] _win_point = null;
			if(win_point != null) {
				_win_point = new int[AppDataUtil.GetSafeCount(win_point)];
				for(int i = 0; i < AppDataUtil.GetSafeCount(win_point); i ++) {
					System.Object work_win_point = win_point[i];
					int work_win_point_value = 0;
					int.TryParse(work_win_point.ToString(), out work_win_point_value);
					_win_point[i] = work_win_point_value;
				}
			}
			append.SetWinPoint(_win_point);

			friends_datas[index] = append;
		}
		
		return friends_datas;
	}

	// Unserialize data for "search_friend"
	public void UnserializeFromSearchFriendResponse(System.Object src_data) {
		
		// The whole result object is handed to the shared reader, which sets whatever sections it
		// finds on this object.
		aeJsonData json_root = src_data as aeJsonData;
		
		// UserParam
		this.UnserializeFromFriendAPIResponse(json_root["result"]);
		
	}
	
	// Unserialize data for "opponent_data"
	public void UnserializeFromOpponentData(System.Object opponent_data) {
		
		// UserParam
		this.UnserializeFromFriendAPIResponse(opponent_data);
		
	}
	
	// Unserialize data for others are in common
	private void UnserializeFromFriendAPIResponse(System.Object src_data) {

		// Each section is optional and an absent one leaves the matching fields as they were.
		// Units, abilities and deck rows built here get locally numbered ids instead of server
		// ids, and SolveObjectsReference links them at the end.
		aeJsonData json_root = src_data as aeJsonData;

		// user_section
		if(json_root.IsExistProperty("user_section")) {
			aeJsonData user_section = json_root["user_section"];
			// The login date is set here from the raw value's text and again below from the string
			// read; the later value is the one kept.
			SetLastLoginDatetime(user_section["login_date"].ToString());
		}

		// user_param_section
		if(json_root.IsExistProperty("user_param_section")) {
			aeJsonData user_param_section = json_root["user_param_section"];
			SetPlayerName(AppDataUtil.GetStringValue(user_param_section, "player_name", AppDataConst.eMustExists.True));
			SetCurRanknameId(AppDataUtil.GetIntValue(user_param_section, "cur_rankname_id", AppDataConst.eMustExists.True));
			SetLevel(AppDataUtil.GetIntValue(user_param_section, "level", AppDataConst.eMustExists.True));
			SetUserId(AppDataUtil.GetLongValue(user_param_section, "user_id", AppDataConst.eMustExists.True));
			
			// When master data knows the rank name id, the rank name list is replaced by a single
			// entry holding that id with user id and record id 0; the queried master object is
			// disposed once used.
			int cur_rankname_id = m_cur_rankname_id;
			AppRanknameMasterData rankname_master = AppDataUtil.QueryRanknameMasterData(cur_rankname_id);
			if(rankname_master != null && GetRanknameList() != null) {
				AppRanknameUserData rankname_user = new AppRanknameUserData();
				rankname_user.SetUserId(0);
				rankname_user.SetId(0);
				rankname_user.SetRanknameId(cur_rankname_id);
				GetRanknameList().Clear();
				GetRanknameList().Add(rankname_user);
				rankname_master.Dispose();
			}
		}
		// This second read of user_section runs after the parameter section and overwrites
		// m_last_login_datetime with the string value of login_date.
		if(json_root.IsExistProperty("user_section")) {
			aeJsonData user_section = json_root["user_section"];
			SetLastLoginDatetime(AppDataUtil.GetStringValue(user_section, "login_date", AppDataConst.eMustExists.True));
		}

		// recommend_character_section 今の仕様では1つしか無い
		if(json_root.IsExistProperty("recommend_character_section")) {
			aeJsonData recommend_character_section = json_root["recommend_character_section"];
			// Only user_unit_section is read from this section, and only when its count is
			// positive.
			int count = recommend_character_section.GetCount();
			if(count > 0) {
				aeJsonData user_unit_section = recommend_character_section["user_unit_section"];
				aeJsonData user_ability_section = user_unit_section["set_ability_section"];
				for(int index = 0; index < AppDataUtil.GetSafeCount(user_ability_section); index ++) {
					aeJsonData unit_section = user_ability_section[index];
					if(unit_section.IsObject()) {
						AppAbilityUserData append = new AppAbilityUserData();
						// The unit gets user id 1 and user unit id 1, and abilities get 1 plus
						// their array position; if entries 0 and 2 are objects and entry 1 is not,
						// the abilities get ids 1 and 3.
						append.SetUserId(1L);
						append.SetUserAbilityId(1 + index);
						append.SetUserUnitId(1L);
						append.SetAbilityId(AppDataUtil.GetIntValue(unit_section, "ability_id", AppDataConst.eMustExists.False));
						append.SetAddNum(AppDataUtil.GetIntValue(unit_section, "add_num", AppDataConst.eMustExists.False));
						m_ability_list.Add(append);
					}
				}
				AppUnitUserData unit_append = new AppUnitUserData();
				unit_append.SetUserId(1L);
				unit_append.SetUserUnitId(1L);
				unit_append.SetUnitId(AppDataUtil.GetIntValue(user_unit_section, "unit_id", AppDataConst.eMustExists.True));
				unit_append.SetLevel(AppDataUtil.GetIntValue(user_unit_section, "level", AppDataConst.eMustExists.True));
				unit_append.SetAddNum(AppDataUtil.GetIntValue(user_unit_section, "add_num", AppDataConst.eMustExists.True));
				unit_append.SetAtk(AppDataUtil.GetIntValue(user_unit_section, "atk", AppDataConst.eMustExists.True));
				unit_append.SetLimitBreakNum(AppDataUtil.GetIntValue(user_unit_section, "limit_break_num", AppDataConst.eMustExists.False));
				List<AppSetAbilityUserData> set_ability_list = new List<AppSetAbilityUserData>();
				// This loop walks all of m_ability_list, not only the entries just added, so
				// abilities already in the list also get attached to this unit and numbered 0, 1,
				// 2 in list order.
				foreach(AppAbilityUserData append in m_ability_list) {
					append.SetUnitSeq(set_ability_list.Count);
					AppSetAbilityUserData _append = new AppSetAbilityUserData();
					_append.SetUserAbilityId(append.GetUserAbilityId());
					_append.SetRefAbility(append);
					set_ability_list.Add(_append);
				}
				unit_append.GetSetAbilityList().AddRange(set_ability_list);
				// The cap starts as the slot count; a throwaway copy then applies master data and
				// only its ability cap is taken back, so other values that the reflection changes
				// on the copy are discarded with it.
				unit_append.SetAbilityNumMax(unit_append.GetSetAbilityList().Count);
				AppUnitUserData check = new AppUnitUserData();
				check.CopyFrom(unit_append);
				check.ReflectFromMasterData();
				unit_append.SetAbilityNumMax(check.GetAbilityNumMax());
				check.Dispose();
				m_unit_list.Add(unit_append);
				// The deck list is replaced by a new list rather than cleared, so references
				// callers took from GetDeckList earlier keep the old decks.
				m_deck_list = new List<AppDeckUserData>();
				AppDeckUserData deck_append = new AppDeckUserData();
				AppSetUnitUserData deck_unit_append = new AppSetUnitUserData();
				deck_unit_append.SetDeckIdx(0);
				deck_unit_append.SetDeckSeq(0);
				deck_unit_append.SetRefUnit(unit_append);
				deck_unit_append.SetUserId(unit_append.GetUserId());
				deck_unit_append.SetUserUnitId(unit_append.GetUserUnitId());
				deck_append.GetSetUnitList().Add(deck_unit_append);
				m_deck_list.Add(deck_append);
				SetCurDeckIdx(0);
			}
		}

		// deck_character_section
		if(json_root.IsExistProperty("deck_character_section")) {
			// Builds one deck whose slots follow the order of entries; each entry's unit gets user
			// unit id equal to its position plus 1, so three entries give 1, 2 and 3.
			aeJsonData deck_character_section = json_root["deck_character_section"];
			m_deck_list = new List<AppDeckUserData>();
			AppDeckUserData deck_append = new AppDeckUserData();
			for(int index = 0; index < AppDataUtil.GetSafeCount(deck_character_section); index ++) {
				long work_user_unit_id = (long)index + 1;
				aeJsonData deck_elem = deck_character_section[index];
				aeJsonData user_unit_section = deck_elem["user_unit_section"];
				List<AppAbilityUserData> set_ability_list = new List<AppAbilityUserData>();
				aeJsonData user_ability_section = AppDataUtil.GetJsonValue(user_unit_section, "set_ability_section", AppDataConst.eMustExists.False);
				// The ability section is optional here; a null section leaves the unit with no
				// ability slots.
				for(int ability_index = 0; user_ability_section != null && ability_index < AppDataUtil.GetSafeCount(user_ability_section); ability_index ++) {
					aeJsonData unit_section = user_ability_section[ability_index];
					if(unit_section.IsObject()) {
						AppAbilityUserData append = new AppAbilityUserData();
						append.SetUserId(1L);
						// Ability ids restart at 1 for every unit, so two units can both own
						// ability id 1; SolveObjectsReference tells them apart by preferring the
						// ability whose user unit id matches the unit.
						append.SetUserAbilityId(1 + ability_index);
						append.SetUserUnitId(work_user_unit_id);
						append.SetAbilityId(AppDataUtil.GetIntValue(unit_section, "ability_id", AppDataConst.eMustExists.False));
						append.SetAddNum(AppDataUtil.GetIntValue(unit_section, "add_num", AppDataConst.eMustExists.False));
						set_ability_list.Add(append);
						m_ability_list.Add(append);
					}
				}
				AppUnitUserData unit_append = new AppUnitUserData();
				unit_append.SetUserId(1L);
				unit_append.SetUserUnitId(work_user_unit_id);
				unit_append.SetUnitId(AppDataUtil.GetIntValue(user_unit_section, "unit_id", AppDataConst.eMustExists.True));
				unit_append.SetLevel(AppDataUtil.GetIntValue(user_unit_section, "level", AppDataConst.eMustExists.True));
				unit_append.SetAddNum(AppDataUtil.GetIntValue(user_unit_section, "add_num", AppDataConst.eMustExists.True));
				unit_append.SetAtk(AppDataUtil.GetIntValue(user_unit_section, "atk", AppDataConst.eMustExists.True));
				unit_append.SetLimitBreakNum(AppDataUtil.GetIntValue(user_unit_section, "limit_break_num", AppDataConst.eMustExists.False));
				// The cook theme id is read from the deck entry itself, not from
				// user_unit_section.
				unit_append.SetCookthemeId(AppDataUtil.GetIntValue(deck_elem, "cooktheme_id", AppDataConst.eMustExists.False));
				List<AppSetAbilityUserData> work_set_ability_list = new List<AppSetAbilityUserData>();
				foreach(AppAbilityUserData append in set_ability_list) {
					append.SetUnitSeq(work_set_ability_list.Count);
					AppSetAbilityUserData _append = new AppSetAbilityUserData();
					_append.SetUserAbilityId(append.GetUserAbilityId());
					_append.SetRefAbility(append);
					work_set_ability_list.Add(_append);
				}
				unit_append.GetSetAbilityList().AddRange(work_set_ability_list);
				unit_append.SetAbilityNumMax(unit_append.GetSetAbilityList().Count);
				AppUnitUserData check = new AppUnitUserData();
				check.CopyFrom(unit_append);
				check.ReflectFromMasterData();
				unit_append.SetAbilityNumMax(check.GetAbilityNumMax());
				check.Dispose();
				// Units and abilities are appended, never cleared, so any units already in the
				// lists stay alongside the new ones.
				m_unit_list.Add(unit_append);
				AppSetUnitUserData deck_unit_append = new AppSetUnitUserData();
				// Every slot in this deck gets deck index 0 and deck sequence 0.
				deck_unit_append.SetDeckIdx(0);
				deck_unit_append.SetDeckSeq(0);
				deck_unit_append.SetRefUnit(unit_append);
				deck_unit_append.SetUserId(unit_append.GetUserId());
				deck_unit_append.SetUserUnitId(unit_append.GetUserUnitId());
				deck_append.GetSetUnitList().Add(deck_unit_append);
			}
			m_deck_list.Add(deck_append);
			SetCurDeckIdx(0);
		}

		SolveObjectsReference();
	}

	// Create opponent data
	public static aeJsonData CreateOpponentData(AppUserData opponent_data) {

		// A null source gives null instead of a JSON object.
		if(opponent_data == null) {
			return null;
		}
		
		// Builds the layout that UnserializeFromFriendAPIResponse reads back: user_param_section,
		// user_section and one deck_character_section entry per slot of the current deck.
		aeJsonData root = aeJsonData.NewObjectJsonData();

		aeJsonData user_param_section = aeJsonData.NewObjectJsonData();
		// The user id is written as its decimal text; level and rank name id are written as
		// numbers.
		user_param_section["user_id"] = (aeJsonData)(opponent_data.GetUserId()).ToString();
		user_param_section["level"] = (aeJsonData)opponent_data.GetLevel();
		user_param_section["cur_rankname_id"] = (aeJsonData)opponent_data.GetCurRanknameId();
		user_param_section["player_name"] = (aeJsonData)opponent_data.GetPlayerName();
		root["user_param_section"] = user_param_section;

		aeJsonData user_section = aeJsonData.NewObjectJsonData();
		user_section["login_date"] = (aeJsonData)opponent_data.GetLastLoginDatetime();
		root["user_section"] = user_section;

		aeJsonData deck_character_section = aeJsonData.NewArrayJsonData();
		
		// The current deck comes from m_cur_deck_idx through GetCurDeck; each slot's unit is then
		// found by a linear search on user unit id, taking the first match.
		AppDeckUserData cur_deck = opponent_data.GetCurDeck();
		List<AppSetUnitUserData> set_unit_list = cur_deck.GetSetUnitList();
		foreach(AppSetUnitUserData set_append in set_unit_list) {
			AppUnitUserData unit_data = null;
			foreach(AppUnitUserData unit_append in opponent_data.GetUnitList()) {
				if(set_append.GetUserUnitId() == unit_append.GetUserUnitId()) {
					unit_data = unit_append;
					break;
				}
			}
			
			// Display values such as name, rarity and skills come from the unit's master data,
			// while level, attack and ability values come from the user unit itself.
			AppUnitMasterData unit_master = unit_data.GetMasterData();

			aeJsonData deck_unit_section = aeJsonData.NewObjectJsonData();

			aeJsonData recommend_unit_section = aeJsonData.NewObjectJsonData();
			recommend_unit_section["name"] = (aeJsonData)unit_master.GetName();
			recommend_unit_section["rarity"] = (aeJsonData)unit_master.GetRarity();
			recommend_unit_section["personal"] = (aeJsonData)unit_master.GetPersonal();
			List<int> skill = unit_master.GetSkillIds();
			// The loop runs once, so only skill_id1 is written: the first master skill id, or 0
			// when the master lists no skills.
			for(int skill_num = 0; skill_num < 1; skill_num ++) { // 1づつ。現行１つ。マスターにスロットを作る場合には、AppDataConstを増やす
				int work_skill = 0;
				if(skill_num < skill.Count) {
					work_skill = skill[skill_num];
				}
				recommend_unit_section["skill_id" + (skill_num + 1)] = (aeJsonData)work_skill;
			}
			deck_unit_section["unit_section"] = recommend_unit_section;

			aeJsonData user_unit_section = aeJsonData.NewObjectJsonData();
			user_unit_section["unit_id"] = (aeJsonData)unit_data.GetUnitId();
			user_unit_section["level"] = (aeJsonData)unit_data.GetLevel();
			user_unit_section["add_num"] = (aeJsonData)unit_data.GetAddNum();
			user_unit_section["atk"] = (aeJsonData)unit_data.GetAtk();
			user_unit_section["limit_break_num"] = (aeJsonData)unit_data.GetLimitBreakNum();
			aeJsonData set_ability_section = aeJsonData.NewArrayJsonData();
			foreach(AppSetAbilityUserData ability_append in unit_data.GetSetAbilityList()) {
				// Ability ids and add counts are taken from the ability each slot resolves to, so
				// slots need a reference or a retained ability to read from.
				AppAbilityUserData ability = ability_append.GetAbilityFromRefOrRetain();
				aeJsonData unit_section = aeJsonData.NewObjectJsonData();
				unit_section["ability_id"] = (aeJsonData)ability.GetAbilityId();
				unit_section["add_num"] = (aeJsonData)ability.GetAddNum();
				set_ability_section.Add(unit_section);
			}
			user_unit_section["set_ability_section"] = set_ability_section;
			deck_unit_section["user_unit_section"] = user_unit_section;
			
			deck_character_section.Add(deck_unit_section);
		}

		root["deck_character_section"] = deck_character_section;
		
		return root;
	}

	/// <summary>
	/// Rebuilds every id-based link from scratch: deck slots to units, unit ability slots to
	/// abilities, and the list of abilities not bound to any unit. It must run after any change to
	/// m_unit_list, m_ability_list or deck contents for the links to match the ids.
	/// </summary>
	public void SolveObjectsReference() {
		// まず付ける付けない
		foreach(AppUnitUserData unit_search in m_unit_list) {
			unit_search.SetIsAttachedDeck(false);
		}
		foreach(AppDeckUserData deck_append in m_deck_list) {
			foreach(AppSetUnitUserData set_unit_append in deck_append.GetSetUnitList()) {
				long user_unit_id = set_unit_append.GetUserUnitId();
				// Negative user unit ids are skipped; the first unit with a matching id wins, and
				// a slot with no matching unit keeps whatever reference it had before.
				if(user_unit_id >= 0) {
					foreach(AppUnitUserData unit_search in m_unit_list) {
						if(unit_search.GetUserUnitId() == user_unit_id) {
							unit_search.SetIsAttachedDeck(true);
							set_unit_append.SetRefUnit(unit_search);
							break;
						}
					}
				}
			}
		}
		foreach(AppUnitUserData unit_search in m_unit_list) {
			foreach(AppSetAbilityUserData set_ability_append in unit_search.GetSetAbilityList()) {
				long user_ability_id = set_ability_append.GetUserAbilityId();
				// The ability is chosen by id, preferring one bound to this same unit. With
				// abilities (id 1, unit 1) and (id 1, unit 2), a slot on unit 2 ends with the
				// second; a slot on unit 3 falls back to the first match.
				if(user_ability_id >= 0) {
					AppAbilityUserData found_ability = null;
					foreach(AppAbilityUserData ability_search in m_ability_list) {
						if(ability_search.GetUserAbilityId() == user_ability_id) {
							if(found_ability == null) {
								found_ability = ability_search;
							}
							if(ability_search.GetUserUnitId() == unit_search.GetUserUnitId()) {
								found_ability = ability_search;
								break;
							}
						}
					}
					if(found_ability != null) {
						set_ability_append.SetRefAbility(found_ability);
					}
				}
			}
		}
		// Every unit is asked to drop its cached user data after the relink, so nothing computed
		// from the old links is reused.
		foreach(AppUnitUserData unit_search in m_unit_list) {
			unit_search.ClearCacheUserData();
		}

		// The existing list object is reused when present; it is refilled with abilities whose
		// user unit id is 0.
		if(m_indep_ability_list == null) {
			m_indep_ability_list = new List<AppAbilityUserData>();
		} else {
			m_indep_ability_list.Clear();
		}
		foreach(AppAbilityUserData ability_search in m_ability_list) {
			if(ability_search.GetUserUnitId() == 0) {
				m_indep_ability_list.Add(ability_search);
			}
		}
	}

	// ユーティリティ
	public void AddOrUpdateUnitList(List<AppUnitUserData> unit_list, bool do_solve_object_ref = true) {
		// Each unit is merged without relinking; one relink and master reflection then run at the
		// end when requested.
		foreach(AppUnitUserData append in unit_list) {
			AddOrUpdateUnitList(append, false);
		}
		if(do_solve_object_ref) {
			SolveObjectsReference();
			ReflectFromMasterData();
		}
	}
	/// <summary>
	/// Units match on user unit id. A match is updated in place, so deck slot references to it stay
	/// valid; a new unit is stored as a copy, so the caller's object is never kept. The relink and
	/// master reflection run only when a unit is added.
	/// </summary>
	public void AddOrUpdateUnitList(AppUnitUserData unit, bool do_solve_object_ref = true) {
		bool found = false;
		foreach(AppUnitUserData search in m_unit_list) {
			if(search.GetUserUnitId() == unit.GetUserUnitId()) {
				found = true;
				search.CopyFrom(unit);
				break;
			}
		}
		if(!found) {
			AppUnitUserData append = new AppUnitUserData();
			append.CopyFrom(unit);
			m_unit_list.Add(append);
			if(do_solve_object_ref) {
				SolveObjectsReference();
				ReflectFromMasterData();
			}
		}
	}
	/// <summary>
	/// unit_list is treated as the full set: local units found in it are updated in place, and the
	/// rest are removed together with every deck slot that names them. Units that exist only in
	/// unit_list are not added, and no relink runs afterwards.
	/// </summary>
	public void UpdateOrDeleteUnitList(List<AppUnitUserData> unit_list) {
		// Walking backwards keeps later indexes valid when Remove shortens the list; a forward
		// loop would skip the entry after each removal.
		for(int index = m_unit_list.Count-1; index >= 0; index --) {
			AppUnitUserData search = m_unit_list[index];
			bool found = false;
			foreach(AppUnitUserData append in unit_list) {
				if(search.GetUserUnitId() == append.GetUserUnitId()) {
					found = true;
					search.CopyFrom(append);
					break;
				}
			}
			// 削除
			if(!found) {
				foreach(AppDeckUserData search_deck in m_deck_list) {
					var set_unit_list = search_deck.GetSetUnitList();
					for(var count = set_unit_list.Count-1; count >= 0; count--) {
						AppSetUnitUserData search_unit = set_unit_list[count];
						long user_unit_id = search_unit.GetUserUnitId();
						if(user_unit_id == search.GetUserUnitId()) {
							// The slot's unit reference is cleared before removal, and the slot is
							// removed rather than emptied, so the deck gets shorter.
							search_unit.SetRefUnit(null);
							set_unit_list.Remove(search_unit);
						}
					}
				}
				m_unit_list.Remove(search);
			}
		}
	}
	
	/// <summary>
	/// Same flow as the unit list version: merge each ability without relinking, then relink and
	/// reflect master data once if requested.
	/// </summary>
	public void AddOrUpdateAbilityList(List<AppAbilityUserData> ability_list, bool do_solve_object_ref = true) {
		foreach(AppAbilityUserData append in ability_list) {
			AddOrUpdateAbilityList(append, false);
		}
		if(do_solve_object_ref) {
			SolveObjectsReference();
			ReflectFromMasterData();
		}
	}
	/// <summary>
	/// Abilities match on user ability id only; a match is updated in place, and a new one is
	/// stored as a copy, with the relink running only on an add.
	/// </summary>
	public void AddOrUpdateAbilityList(AppAbilityUserData ability, bool do_solve_object_ref = true) {
		bool found = false;
		foreach(AppAbilityUserData search in m_ability_list) {
			if(search.GetUserAbilityId() == ability.GetUserAbilityId()) {
				found = true;
				search.CopyFrom(ability);
				break;
			}
		}
		if(!found) {
			AppAbilityUserData append = new AppAbilityUserData();
			append.CopyFrom(ability);
			m_ability_list.Add(append);
			if(do_solve_object_ref) {
				SolveObjectsReference();
				ReflectFromMasterData();
			}
		}
	}
	/// <summary>
	/// Same rule as UpdateOrDeleteUnitList: abilities absent from ability_list are removed along
	/// with every unit ability slot naming them, and nothing is added.
	/// </summary>
	public void UpdateOrDeleteAbilityList(List<AppAbilityUserData> ability_list) {
		for(int index = m_ability_list.Count-1; index >= 0; index --) {
			AppAbilityUserData search = m_ability_list[index];
			bool found = false;
			foreach(AppAbilityUserData append in ability_list) {
				if(search.GetUserAbilityId() == append.GetUserAbilityId()) {
					found = true;
					search.CopyFrom(append);
					break;
				}
			}
			// 削除
			if(!found) {
				foreach(AppUnitUserData search_unit in m_unit_list) {
					List<AppSetAbilityUserData> set_ability_list = search_unit.GetSetAbilityList();
					for(int count = set_ability_list.Count-1; count >= 0; count --) {
						AppSetAbilityUserData search_ability = set_ability_list[count];
						long user_ability_id = search_ability.GetUserAbilityId();
						if(user_ability_id == search.GetUserAbilityId()) {
							search_ability.SetRefAbility(null);
							set_ability_list.Remove(search_ability);
						}
					}
				}
				m_ability_list.Remove(search);
			}
		}
	}

	// GetMaster
	public AppUserselfMasterData GetUserselfMasterData() {
		// The cache key comes from a blank AppUserselfMasterData's identifier. A cached object is
		// grabbed; otherwise the first queried row is stored under the key. If the query returns
		// nothing, a blank object is returned without recording a key, so the next call queries
		// again.
		if(m_forquery_userself_master == null) {
			AppUserselfMasterData forquery_master = new AppUserselfMasterData();
			string forquery = forquery_master.GetCacheIdentifier();
			AppCacheDataManager cache_data = AppCacheDataManager.GetInstance();
			if(cache_data.IsExists(forquery)) {
				m_forquery_userself_master = forquery;
				m_userself_master = (AppUserselfMasterData)cache_data.GrabObject(forquery);
			} else {
				List<AppUserselfMasterData> list = AppDataUtil.QueryUserselfMasterDataList(-1);
				if(list.Count > 0) {
					m_forquery_userself_master = forquery;
					m_userself_master = list[0];
					cache_data.StoreObject(forquery, m_userself_master);
				} else if(m_userself_master == null) {
					m_userself_master = new AppUserselfMasterData();
				}
			}
		}
		return m_userself_master;
	}
	public AppLvexpMasterData GetLvexpMasterData() {
		// The row to load is chosen by the lvexp type of the self growth master. The key is
		// recorded before the lookup, so later calls return the stored result, even a null one,
		// without querying until the cache is cleared.
		if(m_forquery_lvexp_master == null) {
			AppUserselfMasterData userself_master = GetUserselfMasterData();
			if(userself_master == null) {
				throw new Exception("not corresponded userself_master");
			}
			int lvexp_type = userself_master.GetLvexpType();
			AppLvexpMasterData forquery_master = new AppLvexpMasterData();
			forquery_master.SetId(lvexp_type);
			string forquery = forquery_master.GetCacheIdentifier();
			m_forquery_lvexp_master = forquery;
			AppCacheDataManager cache_data = AppCacheDataManager.GetInstance();
			if(cache_data.IsExists(forquery)) {
				m_lvexp_master = (AppLvexpMasterData)cache_data.GrabObject(forquery);
			} else {
				m_lvexp_master = AppDataUtil.QueryLvexpMasterData(lvexp_type);
				cache_data.StoreObject(forquery, m_lvexp_master);
			}
		}
		return m_lvexp_master;
	}
	public AppGrowthMasterData GetGrowthMasterData() {
		// Same flow as GetLvexpMasterData, keyed by the growth type of the self growth master.
		if(m_forquery_growth_master == null) {
			AppUserselfMasterData userself_master = GetUserselfMasterData();
			if(userself_master == null) {
				throw new Exception("not corresponded userself_master");
			}
			int growth_type = userself_master.GetGrowthType();
			AppGrowthMasterData forquery_master = new AppGrowthMasterData();
			forquery_master.SetId(growth_type);
			string forquery = forquery_master.GetCacheIdentifier();
			m_forquery_growth_master = forquery;
			AppCacheDataManager cache_data = AppCacheDataManager.GetInstance();
			if(cache_data.IsExists(forquery)) {
				m_growth_master = (AppGrowthMasterData)cache_data.GrabObject(forquery);
			} else {
				m_growth_master = AppDataUtil.QueryGrowthMasterData(growth_type);
				cache_data.StoreObject(forquery, m_growth_master);
			}
		}
		return m_growth_master;
	}
	public List<AppAbilityUserData> GetIndepAbilityList() {
		// Builds the list on first use through a full SolveObjectsReference, which also redoes
		// every deck and ability link.
		if(m_indep_ability_list == null) {
			SolveObjectsReference();
		}
		return m_indep_ability_list;
	}
	/// <summary>
	/// Returns false if any of the three masters is missing and leaves the caps unchanged. Each cap
	/// moves from its base to its max value by a ratio from the level; for base 20, max 50 and
	/// ratio 0.5, round(30 * 0.5 + 20) gives 35.
	/// </summary>
	public bool ReflectFromMasterData() {
		AppUserselfMasterData userself_master = GetUserselfMasterData();
		if(userself_master == null) {
			return false;
		}
		AppLvexpMasterData lvexp_master = GetLvexpMasterData();
		if(lvexp_master == null) {
			return false;
		}
		AppGrowthMasterData growth_master = GetGrowthMasterData();
		if(growth_master == null) {
			return false;
		}
		double level_ratio = GetLevelRatio();
		double exp_ratio = lvexp_master.CalculateExpRatio(level_ratio);
		double growth_ratio = growth_master.CalculateGrowthRatio(level_ratio);
		// Math.Round here rounds half to even, so a result of 12.5 becomes 12 and 13.5 becomes 14.
		m_friend_max    = (int)Math.Round((userself_master.GetMaxFriendMax() - userself_master.GetBaseFriendMax()) * growth_ratio + userself_master.GetBaseFriendMax());
		m_deck_num_max  = (int)Math.Round((userself_master.GetMaxDeckNumMax() - userself_master.GetBaseDeckNumMax()) * growth_ratio + userself_master.GetBaseDeckNumMax());
		m_stamina_max = (int)Math.Round((userself_master.GetMaxStamina() - userself_master.GetBaseStamina()) * growth_ratio + userself_master.GetBaseStamina());
		m_userself_exp_next = (int)Math.Round((userself_master.GetMaxExpNext() - userself_master.GetBaseExpNext()) * exp_ratio + userself_master.GetBaseExpNext());
		
		return true;
	}

	public void UnSerializeUnfinishedUserQuestList(aeJsonData unfinished_quest_section, AppDataConst.eMustExists must_exists) {

		aeJsonData quest_list = unfinished_quest_section;
		// The list is created on first use and cleared on every call, so each call replaces the
		// unfinished quests; only id, user id, chapter id and quest id are read, and the "id" key
		// becomes the user quest id.
		if(m_unfinished_quest_list == null) {
			m_unfinished_quest_list = new List<AppQuestUserData>();
		}
		m_unfinished_quest_list.Clear();
		for(int index = 0; index < AppDataUtil.GetSafeCount(quest_list); index ++) {
			IDictionary quest_data = quest_list[index];
			AppQuestUserData append = new AppQuestUserData();
			append.SetUserQuestId(AppDataUtil.GetLongValue(quest_data, "id", must_exists));
			append.SetUserId(AppDataUtil.GetLongValue(quest_data, "user_id", must_exists));
			append.SetQuestChId(AppDataUtil.GetIntValue(quest_data, "quest_ch_id", must_exists));
			append.SetQuestId(AppDataUtil.GetIntValue(quest_data, "quest_id", must_exists));
			m_unfinished_quest_list.Add(append);
		}
	}

	// Getter and setter
	public long GetUserParamId() {
		return m_id;
	}
	public void SetUserParamId(long id) {
		m_id = id;
	}
	public long GetUserId() {
		return m_user_id;
	}
	public void SetUserId(long user_id) {
		m_user_id = user_id;
	}
	public string GetUserIdstr() {
		return m_user_idstr;
	}
	public void SetUserIdstr(string user_idstr) {
		m_user_idstr = user_idstr;
	}
	public string GetPlayerName() {
		return m_player_name;
	}
	public void SetPlayerName(string player_name) {
		m_player_name = player_name;
	}
	public string GetProfile() {
		return m_profile;
	}
	public void SetProfile(string profile) {
		m_profile = profile;
	}
	public void SetFavmem(AppDataConst.eFavmemType favmem_type) {
		m_favmem_type = (int)favmem_type;
	}
	public AppDataConst.eFavmemType GetFavmem() {
		return (AppDataConst.eFavmemType)m_favmem_type;
	}
	public int GetGold() {
		return m_gold;
	}
	public void SetGold(int gold) {
		m_gold = gold;
	}
	public int GetDiamond() {
		return m_diamond;
	}
	public void SetDiamond(int diamond) {
		m_diamond = diamond;
	}
	public int GetFriendPoint() {
		return m_friend_point;
	}
	public void SetFriendPoint(int friend_point) {
		m_friend_point = friend_point;
	}
	public int GetFriendMax() {
		return m_friend_max;
	}
	public void SetFriendMax(int friend_max) {
		m_friend_max = friend_max;
	}
	public int GetFriendNum() {
		return m_friend_num;
	}
	public void SetFriendNum(int friend_num) {
		m_friend_num = friend_num;
	}
	public int GetFriendRequestNum() {
		return m_friend_request_num;
	}
	public void SetFriendRequestNum(int friend_request_num) {
		m_friend_request_num = friend_request_num;
	}
	public List<AppUserData> GetFriendList() {
		return m_friend_list;
	}
	public int GetLevel() {
		return m_level;
	}
	public void SetLevel(int level) {
		m_level = level;
	}
	public int GetExp() {
		return m_exp;
	}
	public void SetExp(int exp) {
		m_exp = exp;
	}
	public int GetStaminaCurrent() {
		return m_stamina_current;
	}
	public void SetStaminaCurrent(int stamina_current) {
		m_stamina_current = stamina_current;
	}
	public int GetStaminaCurrentNow() {
		// Below the max, recovered points are added. With a recover count of 5 the step is 300
		// seconds; stamina 10 of 50 and 1000 seconds elapsed give floor(3.33) = 3, so the result
		// is 13, and it never passes the max.
		if(m_stamina_current >= m_stamina_max) { // 最大値より大きい場合がキズな仕様
			return m_stamina_current;
		}
		TimeSpan time_span = AppNetDataContainer.GetInstance().GetPresumedServerTime() - m_stamina_recovery_time;
		double time_span_sec = time_span.TotalSeconds;
		int stamina_recover_count = AppModuleConstHelper.GetStaminaRecoverCount();
		int div = stamina_recover_count * 60;
		double recover_count = Math.Floor(time_span_sec / div);
		double now_recover_stamina = m_stamina_current + recover_count;
		if(now_recover_stamina > m_stamina_max) {
			now_recover_stamina = m_stamina_max;
		}
		return (int)now_recover_stamina;
	}
	public DateTime GetStaminaRecoveryTime() {
		return m_stamina_recovery_time;
	}
	public void SetStaminaRecoveryTime(DateTime stamina_recovery_time) {
		m_stamina_recovery_time = stamina_recovery_time;
	}
	public int GetStaminaMax() {
		return m_stamina_max;
	}
	public void SetStaminaMax(int stamina_max) {
		m_stamina_max = stamina_max;
	}
	public int GetSpiritCurrent() {
		return m_spirit_current;
	}
	public void SetSpiritCurrent(int spirit_current) {
		m_spirit_current = spirit_current;
	}
	public int GetSpiritCurrentNow() {
		// Spirit recovers the same way as stamina but uses the PvP stamina recover count as
		// minutes per point and m_spirit_max as the cap.
		if(m_spirit_current >= m_spirit_max) { // 最大値より大きい場合がキズな仕様
			return m_spirit_current;
		}
		TimeSpan time_span = AppNetDataContainer.GetInstance().GetPresumedServerTime() - m_spirit_recovery_time;
		double time_span_sec = time_span.TotalSeconds;
		int spirit_recover_count = AppModuleConstHelper.GetPvpStaminaRecoverCount();
		int div = spirit_recover_count * 60;
		double recover_count = Math.Floor(time_span_sec / div);
		double now_recover_spirit = m_spirit_current + recover_count;
		if(now_recover_spirit > m_spirit_max) {
			now_recover_spirit = m_spirit_max;
		}
		return (int)now_recover_spirit;
	}
	public DateTime GetSpiritRecoveryTime() {
		return m_spirit_recovery_time;
	}
	public void SetSpiritRecoveryTime(DateTime spirit_recovery_time) {
		m_spirit_recovery_time = spirit_recovery_time;
	}
	public int GetSpiritMax() {
		return m_spirit_max;
	}
	public void SetSpiritMax(int spirit_max) {
		m_spirit_max = spirit_max;
	}
	public int GetUserselfExpNext() {
		return m_userself_exp_next;
	}
	public void SetUserselfExpNext(int userself_exp_next) {
		m_userself_exp_next = userself_exp_next;
	}
	public int GetUserselfAtk() {
		return m_userself_atk;
	}
	public void SetUserselfAtk(int userself_atk) {
		m_userself_atk = userself_atk;
	}
	public int GetDeckNumMax() {
		return m_deck_num_max;
	}
	public void SetDeckNumMax(int deck_num_max) {
		m_deck_num_max = deck_num_max;
	}
	public int GetPoolingExpUnit() {
		return m_pooling_exp_unit;
	}
	public void SetPoolingExpUnit(int pooling_exp_unit) {
		m_pooling_exp_unit = pooling_exp_unit;
	}
	public int GetCurDeckIdx() {
		return m_cur_deck_idx;
	}
	public AppDeckUserData GetCurDeck() {
		int cur = m_cur_deck_idx;
		// Checks that the index is within the list, so an empty deck list or a stale index gives
		// null.
		if(cur >= 0 && cur < m_deck_list.Count) {
			return m_deck_list[cur];
		}
		return null;
	}
	public void SetCurDeckIdx(int cur_deck_idx) {
		m_cur_deck_idx = cur_deck_idx;
	}
	public int GetCurRanknameId() {
		return m_cur_rankname_id;
	}
	public void SetCurRanknameId(int cur_rankname_id) {
		m_cur_rankname_id = cur_rankname_id;
	}
	public string GetTransitUserPassword() {
		return m_transit_user_password;
	}
	public void SetTransitUserPassword(string transit_user_password) {
		m_transit_user_password = transit_user_password;
	}
	public string GetPlayerId() {
		return m_player_id;
	}
	public void SetPlayerId(string player_id) {
		m_player_id = player_id;
	}
	public List<AppDeckUserData> GetDeckList() {
		return m_deck_list;
	}
	public List<AppUnitUserData> GetUnitList() {
		return m_unit_list;
	}
	public List<AppAbilityUserData> GetAbilityList() {
		return m_ability_list;
	}
	public List<AppItemUserData> GetItemList() {
		return m_item_list;
	}
	public List<AppQuestUserData> GetQuestList() {
		return m_quest_list;
	}
	public List<AppQuestUserData> GetUnfinishedQuestList() {
		return m_unfinished_quest_list;
	}
	public List<AppPieceUserData> GetPieceList() {
		return m_piece_list;
	}
	public List<AppRanknameUserData> GetRanknameList() {
		return m_rankname_list;
	}
	public List<AppUnitDishUserData> GetUnitDishList() {
		return m_unit_dish_list;
	}
	public List<AppFriendReqUserData> GetFriendReqList() {
		return m_friend_req_list;
	}
	public List<AppFriendReqUserData> GetFriendAppliedList() {
		return m_friend_applied_list;
	}
	public List<AppQstevtUserData> GetQstevtList() {
		return m_qstevt_list;
	}
	public List<AppGainPieceItemUserData> GetGainPieceItemList() {
		return m_gain_piece_item_list;
	}
	public AppTutorialContainerUserData GetTutorialContainer() {
		return m_tutorial_container;
	}
	public AppDiamondUserData GetDiamondUserData() {
		return m_diamond_user_data;
	}
	public AppDishBookUserData GetDishBookUserData() {
		return m_dish_book_user_data;
	}
	public void SetDishBookUserData(AppDishBookUserData dish_book_user_data) {
		m_dish_book_user_data = dish_book_user_data;
	}
	public AppVersionUserData GetVersion() {
		return m_version;
	}
	public void SetVersion(AppVersionUserData version) {
		m_version = version;
	}
	public void SetDiamondUserData(AppDiamondUserData diamond_user_data) {
		m_diamond_user_data = diamond_user_data;
		// The total is copied once as an int; later changes inside the container are not reflected
		// in m_diamond until this setter runs again, and a null argument throws here.
		m_diamond = m_diamond_user_data.GetTotal(); // 共有するのはやめる
	}
	public bool IsFriend() {
		// Only support type 1 counts as a friend; 0, the value after a clear, does not.
		return m_support_type == 1;
	}
	public void SetSupportType(int support_type) {
		m_support_type = support_type;
	}
	public int GetSupportType() {
		return m_support_type;
	}
	public void SetNpcFlg(int npc_flg) {
		m_npc_flg = npc_flg;
	}
	public int GetNpcFlg() {
		return m_npc_flg;
	}
	public void SetWinPoint(int[] win_point) {
		// Stores the caller's array itself, unlike CopyFromWithoutRelateClass, which makes its own
		// copy.
		m_win_point = win_point;
	}
	public int[] GetWinPoint() {
		return m_win_point;
	}
	public void SetLastLoginDatetime(string last_login_datetime) {
		m_last_login_datetime = last_login_datetime;
	}
	public string GetLastLoginDatetime() {
		return m_last_login_datetime;
	}
	public int GetLevelInit() {
		// Goes through the cached lvexp master, so it needs the self growth master to resolve.
		AppLvexpMasterData lvexp_master = GetLvexpMasterData();
		return lvexp_master.GetLevelInit();
	}
	public int GetLevelMax() {
		AppLvexpMasterData lvexp_master = GetLvexpMasterData();
		return lvexp_master.GetLevelMax();
	}
	public double GetLevelRatio() {
		AppLvexpMasterData lvexp_master = GetLvexpMasterData();
		// Ratio of the level above the initial level to the full span; with init 1, max 100 and
		// level 50 it is 49 / 99, about 0.495. When max equals init the double division gives NaN
		// or infinity instead of throwing.
		int level_max = lvexp_master.GetLevelMax() - lvexp_master.GetLevelInit();
		int level = m_level - lvexp_master.GetLevelInit();
		return (double)level / (double) level_max;
	}


	#region ユーザデータ同期(AppUserDataRequest / AppUserDiffDataRequest)

	/// <summary>
	/// Set only by Deserialize, which keeps the raw record objects here as received.
	/// </summary>
	private aeJsonData								m_player_raw;		// サーバのプレイヤー情報(user_account)
	private aeJsonData								m_player_status;	// サーバのプレイヤーステータス情報(user_status)

	/// <summary>
	/// サーバのユーザデータ(テーブル名→データ)を読み込む.
	/// user_account / user_status は1レコード、user_unit / user_ability はレコードの配列.
	/// </summary>
	public void Deserialize(aeJsonData user_data) {
		// Each record is merged through CopyPlayer or CopyStatus with a null base, so only keys
		// present in the record change values. The two merges happen before the unit and ability
		// tables replace their lists.
		m_player_raw = user_data.IsExistProperty("user_account") ? user_data["user_account"] : null;
		m_player_status = user_data.IsExistProperty("user_status") ? user_data["user_status"] : null;
		CopyPlayer(m_player_raw, null);
		CopyStatus(m_player_status, null);
		// A table that is present replaces its list completely, with each row read as optional; an
		// absent table leaves the list unchanged.
		if(user_data.IsExistProperty(AppRequestUserTables.s_user_unit)) {
			aeJsonData rows = user_data[AppRequestUserTables.s_user_unit];
			m_unit_list.Clear();
			for(int i = 0; i < AppDataUtil.GetSafeCount(rows); i++) {
				AppUnitUserData unit = new AppUnitUserData();
				unit.UnserializeFrom(rows[i], AppDataConst.eMustExists.False);
				m_unit_list.Add(unit);
			}
		}
		if(user_data.IsExistProperty(AppRequestUserTables.s_user_ability)) {
			aeJsonData rows = user_data[AppRequestUserTables.s_user_ability];
			m_ability_list.Clear();
			for(int i = 0; i < AppDataUtil.GetSafeCount(rows); i++) {
				AppAbilityUserData ability = new AppAbilityUserData();
				ability.UnserializeFrom(rows[i], AppDataConst.eMustExists.False);
				m_ability_list.Add(ability);
			}
		}
	}

	/// <summary>
	/// Deserialize で読んだプレイヤー情報のレコード(無ければ null).
	/// </summary>
	public aeJsonData GetPlayerRaw() {
		return m_player_raw;
	}

	/// <summary>
	/// Deserialize で読んだプレイヤーステータス情報のレコード(無ければ null).
	/// </summary>
	public aeJsonData GetPlayerStatus() {
		return m_player_status;
	}

	/// <summary>
	/// プレイヤー情報を user_base、player のレコードの順に重ねて反映する. レコードに無い項目は今の値のまま.
	/// </summary>
	public void CopyPlayer(aeJsonData player, aeJsonData user_base) {
		// Either argument may be null; MergeRecords skips null or non-object records and returns
		// at once when both are null.
		MergeRecords(user_base, player);
	}

	/// <summary>
	/// プレイヤーステータス情報を user_base、status のレコードの順に重ねて反映する. レコードに無い項目は今の値のまま.
	/// </summary>
	public void CopyStatus(aeJsonData status, aeJsonData user_base) {
		MergeRecords(user_base, status);
	}

	private void MergeRecords(aeJsonData first, aeJsonData second) {
		// The casts to object compare references directly, bypassing any == operator aeJsonData
		// defines.
		if((object)first == null && (object)second == null) {
			return;
		}
		// 今の値はリスト(セクション)を除いて使う. セクションの無いレコードではリストはそのまま残る.
		aeJsonData record = SerializeToJson();
		foreach(string key in record.GetKeyList()) {
			// win_point is an array, so it is stripped too; unless a merged record carries
			// win_point, the final UnserializeFrom leaves m_win_point null. Recovery times also
			// pass through second-precision text here.
			if(record[key] != null && (record[key].IsArray() || record[key].IsObject())) {
				record.Remove(key);
			}
		}
		// Records apply in order, so a key in second replaces the same key from first, and either
		// record's keys replace the current values.
		foreach(aeJsonData src in new aeJsonData[] { first, second }) {
			if((object)src == null || !src.IsObject()) {
				continue;
			}
			foreach(string key in src.GetKeyList()) {
				record[key] = src[key];
			}
		}
		// Reading as optional keeps every list whose section was stripped, and UnserializeFrom
		// ends with SolveObjectsReference, so links are rebuilt after each merge.
		UnserializeFrom(record, AppDataConst.eMustExists.False);
	}

	/// <summary>
	/// ローカルDBの table_name のテーブルを今の値で作り直す.
	/// ユニット・アビリティのテーブルはそのリスト、それ以外はプレイヤーの1レコードを書く.
	/// </summary>
	public void SaveDb(string table_name) {
		aeJsonData rows = aeJsonData.NewArrayJsonData();
		// Table names are compared with the two AppRequestUserTables constants; any other name
		// gets the single player row from SerializeToJson, which still contains its nested section
		// arrays.
		if(table_name == AppRequestUserTables.s_user_unit) {
			foreach(AppUnitUserData unit in m_unit_list) {
				rows.Add(unit.SerializeToJson());
			}
		}
		else if(table_name == AppRequestUserTables.s_user_ability) {
			foreach(AppAbilityUserData ability in m_ability_list) {
				rows.Add(ability.SerializeToJson());
			}
		}
		else {
			rows.Add(SerializeToJson());
		}
		aeLocalDb.aeLocalDbManager.GetInstance().ImportJsonData(table_name, rows, false);
	}

	#endregion

}
