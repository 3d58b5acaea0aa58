/*
 * Collects the shared constants that the app's data-constant classes inherit: date and time format
 * strings, hard caps and warning thresholds for currencies, items and unit stats, GrowthPush key
 * names, the key strings used to look up rows in mst_constant, and enums with explicit integer
 * values. Derived classes reach every member through inheritance, and other code can use them as
 * AppDataConst.NAME or AppDataConst.eX.Member. Members declared const are copied into calling code
 * when it is compiled, so changing one needs a rebuild of that code. UNIX_EPOCH_DATETIME is a
 * static field instead, and is read at run time. The only behaviour is Dispose, which passes
 * straight to aeBase.
 */
using System;


// AppDataConstを継承する
// 全てのアプリデータ定数クラスの親
public class AppDataConst : aeBase
{

	///////////////
	// 共通の列挙定義
	///////////////

	// 日付フォーマット
	public const string FORMAT_DATETIME = "yyyy-MM-dd HH:mm:ss";
	/// <summary>
	/// FORMAT_DATE and FORMAT_TIME are the two halves of FORMAT_DATETIME. In .NET custom patterns
	/// HH is the 24-hour clock, so half past one in the afternoon prints as 13:30:00, and MM is the
	/// month while lower-case mm would be minutes.
	/// </summary>
	public const string FORMAT_DATE = "yyyy-MM-dd";
	public const string FORMAT_TIME = "HH:mm:ss";

	// UNIX_EPOCH
	public static DateTime UNIX_EPOCH_DATETIME = new DateTime(1970, 1, 1, 0, 0, 0, 0);
	/// <summary>
	/// String form of UNIX_EPOCH_DATETIME, written in FORMAT_DATETIME. The two are declared
	/// separately, so a change to one must be made to the other by hand. That DateTime is built
	/// without a kind argument, so its Kind is Unspecified.
	/// </summary>
	public const string UNIX_EPOCH = "1970-01-01 00:00:00";

	// lastupdatedateがこの値の場合は未ログイン者のデフォルト値として、再取得を行うように
	public const string LASTUPDATEDATE_MAGICNUM = "2015-08-17 00:00:00";

	// 使用通貨コード
	public const string CUR_CURRENCY_CODE = "JPY";

	// バージョン小数点以下の乗数  
	public const int VERSION_DECIMAL_POINT = 100;

	// バージョン表示形式1 99.99
	public const string VERSION_FORMAT = "0.00";

	// ゴールド最大値
	public const int GOLD_MAX = 999999999;
	// ゴールド警告値
	public const int GOLD_WARN_MAX = 900000000;

	// ダイヤ最大値
	public const int DIAMOND_MAX = 9999;
	// ダイヤ警告値
	public const int DIAMOND_WARN_MAX = 9000;

	// 友情pt最大値
	public const int FRIEND_POINT_MAX = 20000;
	// 友情pt警告値
	public const int FRIEND_POINT_WARN_MAX = 90000;

	// アイテム最大値(食材アイテムとギフト箱、どちらも同じ値)
	public const int ITEM_MAX = 999; // プロジェクト毎にここは調整する。
	// アイテム警告値
	public const int ITEM_WARN_MAX = 900; // プロジェクト毎にここは調整する。

	// UF経験値池の最大値
	public const int POOLING_EXP_UNIT_MAX = 999999999;
	// UF経験値池の警告値
	public const int POOLING_EXP_UNIT_WARN_MAX = 900000000;

	// UFのレベルの最大値 
	public const int UNIT_LEVEL_MAX = 999;

	// UFの経験値の最大値 
	public const int UNIT_EXP_MAX = 99999;

	// UFの攻撃力の最大値
	public const int UNIT_ATK_MAX = 99999;

	// UFのノーマル合成回数の最大値 
	public const int ADD_NUM_MAX = 999;

	// UFの限界突破回数の最大値
	public const int ADD_NUM_CAPMAX = 100;

	// 出撃できるNPCの数
	public const int NPC_SET_UNIT_NUM_MAX = 3;
	// 装備できるアビリティの数
	public const int SET_ABILITY_NUM_MAX = 5;
	// 機能「アビリティ変更」の候補のUF表示数
	public const int TOABILITY_CAND_MAX = 5;

	// 機能「アビリティ変更」を実行可能なレベルのいきさつレベル
	public const int SPILIT_NUM_MAX = 3;
	/// <summary>
	/// A compiled number that shares its name with the mst_constant key
	/// CONKEY_UNIT_ABILITY_LIST_ITEMS further down. Nothing in this class links the two values.
	/// </summary>
	public const int UNIT_ABILITY_LIST_ITEMS = 50;



	// GrowthPush のキー
	public const string GROWTHPUSH_ALLOW_PUSH_NOTIFY = "allow_push_notify";
	/// <summary>
	/// Most event and tag names here come in pairs: a plain name and a twin prefixed with "test_".
	/// The purchase-total twin differs by more than its prefix, so a test name can't be built by
	/// adding "test_" to the plain one. GROWTHPUSH_ALLOW_PUSH_NOTIFY has no twin.
	/// </summary>
	public const string GROWTHPUSH_LOGIN_TRACKEVENT = "login";
	public const string GROWTHPUSH_TEST_LOGIN_TRACKEVENT = "test_login";
	public const string GROWTHPUSH_PURCHASED_HISTORY_TOTAL = "purchased_total_device_type";
	public const string GROWTHPUSH_TEST_PURCHASED_HISTORY_TOTAL = "test_purchased_history_price_total_device_type";
	public const string GROWTHPUSH_INSTALL_TRACKEVENT = "install";
	public const string GROWTHPUSH_TEST_INSTALL_TRACKEVENT = "test_install";
	public const string GROWTHPUSH_PLAYER_ID_COL4 = "player_id_col4";
	public const string GROWTHPUSH_TEST_PLAYER_ID_COL4 = "test_player_id_col4";

	///////////////
	// mst_constant に定義されているキー値
	///////////////
	public const string CONKEY_STAMINA_RECOVER_COUNT = "stamina_recover_count"; // ストーリー＆討伐スタミナ回復数
	/// <summary>
	/// The PvP stamina key is separate from the story and subjugation key above, so the two
	/// recovery counts can be set independently in mst_constant.
	/// </summary>
	public const string CONKEY_PVP_STAMINA_RECOVER_COUNT = "pvp_stamina_recover_count"; // PvPスタミナ回復数

	/// <summary>
	/// Key names for limits held in mst_constant, next to the compiled GOLD_MAX, DIAMOND_MAX,
	/// POOLING_EXP_UNIT_MAX, FRIEND_POINT_MAX and ITEM_MAX constants. This class only names the
	/// keys; which value wins is up to the code that reads them.
	/// </summary>
	public const string CONKEY_GOLD_LIMIT = "gold_limit";
	public const string CONKEY_DIAMOND_LIMIT = "diamond_limit";
	public const string CONKEY_POOL_EXP_LIMIT = "pool_exp_limit";
	public const string CONKEY_FRIEND_POINT_LIMIT = "friend_point_limit";
	public const string CONKEY_ITEM_NUM_LIMIT = "item_num_limit"; // アイテム：１種類だけの上限値
	public const string CONKEY_SET_ABILITY = "set_ability";
	public const string CONKEY_CHANGE_ABILITY = "change_ability";
	public const string CONKEY_ABILITY_ADD_NUM_LIMIT = "ability_add_num_limit"; // アビリティノーマル
	public const string CONKEY_UNIT_ADD_NUM_LIMIT = "unit_add_num_limit"; // UFノーマル
	public const string CONKEY_PIECE_LIFE_LIMIT = "piece_life_limit"; // ピースの有効期限
	public const string CONKEY_SUPPORT_SELECT_INTERVAL = "support_select_interval";
	public const string CONKEY_SUPPORT_LIST_NUM = "support_list_num";
	public const string CONKEY_SUPPORT_LIST_FRIEND_NUM = "support_list_friend_num";
	public const string CONKEY_RECOVER_AP_COST = "recover_ap_cost"; // スタミナ回復に必要なコスト
	public const string CONKEY_NORMAL_RES_PROB = "normal_res_prob";
	public const string CONKEY_SUPER_RES_PROB = "super_res_prob";
	public const string CONKEY_SUPER2_RES_PROB = "super2_res_prob";
	public const string CONKEY_NORMAL_RES_POW = "normal_res_pow";
	public const string CONKEY_SUPER_RES_POW = "super_res_pow";
	public const string CONKEY_SUPER2_RES_POW = "super2_res_pow";
	public const string CONKEY_CONTINUE_DIAMOND_COUNT = "continue_diamond_count";
	public const string CONKEY_SUPPORT_FRIEND_POINT = "support_friend_point";
	public const string CONKEY_SUPPORT_GUEST_FRIEND_POINT = "support_guest_friend_point";
	public const string CONKEY_GASHA_TICKET_NUM_LIMIT = "gasha_ticket_num_limit";
	public const string CONKEY_RAID_TICKET_NUM_LIMIT = "raid_ticket_num_limit";
	/// <summary>
	/// Key strings are matched by their string value, not by the C# constant name. Renaming a
	/// constant is harmless, but editing a string changes which mst_constant row is read.
	/// </summary>
	public const string CONKEY_ORIGIN_TIME = "origin_time";
	public const string CONKEY_TO_ABILITY_EVENT_FLG = "to_ability_event_flg";
	public const string CONKEY_PERSON_POSITIVE_POW_1 = "person_positive_pow_1";
	public const string CONKEY_PERSON_NEGATIVE_POW_1 = "person_negative_pow_1";
	public const string CONKEY_PERSON_POSITIVE_POW_2 = "person_positive_pow_2";
	public const string CONKEY_PERSON_NEGATIVE_POW_2 = "person_negative_pow_2";
	public const string CONKEY_PERSON_POSITIVE_POW_3 = "person_positive_pow_3";
	public const string CONKEY_PERSON_NEGATIVE_POW_3 = "person_negative_pow_3";
	public const string CONKEY_PERSON_POSITIVE_POW_4 = "person_positive_pow_4";
	public const string CONKEY_PERSON_NEGATIVE_POW_4 = "person_negative_pow_4";
	public const string CONKEY_PERSON_POSITIVE_POW_5 = "person_positive_pow_5";
	public const string CONKEY_PERSON_NEGATIVE_POW_5 = "person_negative_pow_5";
	public const string CONKEY_FRIEND_APPLY_LIMIT = "frined_apply_limit"; // 申請を出せる上限
	/// <summary>
	/// The activate_* keys group the on/off switches for screens and features such as reward input,
	/// device transfer, banners, inquiry, cache clear, friend invite, achievements, help and PvP
	/// piece battles.
	/// </summary>
	public const string CONKEY_ACTIVATE_REWARD_INPUT = "activate_reward_input";
	public const string CONKEY_ACTIVATE_TRANSIT_DEVICE = "activate_transit_device";
	public const string CONKEY_ACTIVATE_JUMP_TO_SITE = "activate_jump_to_site";
	public const string CONKEY_ACTIVATE_TITLE_BANNER = "activate_title_banner";
	public const string CONKEY_ACTIVATE_MYPAGE_BANNER = "activate_mypage_banner";
	public const string CONKEY_ACTIVATE_INQUIRY = "activate_inquiry";
	public const string CONKEY_ACTIVATE_CACHE_CLEAR = "activate_cache_clear";
	public const string CONKEY_ACTIVATE_FRIEND_INVITE = "activate_friend_invite";
	/// <summary>
	/// Domain and URL keys. Platform-specific entries come as android/ios pairs, for the inquiry
	/// URL and for the app id.
	/// </summary>
	public const string CONKEY_WEBVIEW_DOMAIN = "webview_domain";
	public const string CONKEY_ASSET_BUNDLE_DOMAIN = "asset_bundle_domain";
	public const string CONKEY_ANDROID_INQUIRY_URL = "android_inquiry_url";
	public const string CONKEY_OFFICIAL_URL = "official_url";
	public const string CONKEY_ACTIVATE_ACHIEVE = "activate_achieve";
	public const string CONKEY_MSG_GET_RANKNAME = "msg_get_rankname";
	public const string CONKEY_MSG_ACHIEVED = "msg_achieved";
	public const string CONKEY_SERIAL_CODE_URL = "serial_code_url";
	public const string CONKEY_ACTIVATE_HELP = "activate_help";
	public const string CONKEY_APP_ANDROID_ID = "app_android_id";
	public const string CONKEY_APP_IOS_ID = "app_ios_id";
	public const string CONKEY_IOS_INQUIRY_URL = "ios_inquiry_url";
	/// <summary>
	/// Not a complete key. A label name is appended to it, so the label "title" gives the lookup
	/// key "override_msg_title".
	/// </summary>
	public const string CONKEY_OVERRIDE_MSG_HEADER = "override_msg_"; // この値に続いてラベル名を連結して使用する
	public const string CONKEY_PVP_SEQ_BATTLE_TIME = "pvp_seq_battle_time";
	public const string CONKEY_ACHIEVEMENT_URL = "achievement_url";
	public const string CONKEY_PVP_ACHIEVEMENT_URL = "pvp_achievement_url";
	public const string CONKEY_FRIEND_INVITE_URL = "friend_invite_url";
	public const string CONKEY_HELP_TOP_URL = "help_top_url";
	public const string CONKEY_DOWN_LOAD_FLG = "download_flg";
	public const string CONKEY_FIRST_USER_NAME = "first_user_name";
	public const string CONKEY_ACTIVATE_PVP_PIECE_BTL = "activate_pvp_piece_btl";
	/// <summary>
	/// The lump-download messages are split into MB and GB variants, and lump_dl_size is kept as
	/// its own key, separate from the message texts.
	/// </summary>
	public const string CONKEY_MSG_LUMP_DL_MB = "msg_lump_dl_mb";
	public const string CONKEY_MSG_LUMP_DL_GB = "msg_lump_dl_gb";
	public const string CONKEY_LUMP_DL_SIZE = "lump_dl_size";
	public const string CONKEY_MSG_LUMP_DL_TUTORIAL = "msg_lump_dl_tutorial";
	public const string CONKEY_MSG_LUMP_DL_COMP = "msg_lump_dl_comp";
	public const string CONKEY_PURPOSE_TIPS_ST_ID = "purpose_tips_st_id";
	/// <summary>
	/// Two base keys and a completion-bonus key for co-op, read as three separate mst_constant
	/// rows.
	/// </summary>
	public const string CONKEY_COOP_BASE_A = "coop_base_a";
	public const string CONKEY_COOP_BASE_B = "coop_base_b";
	public const string CONKEY_COOP_COMP_BONUS = "coop_comp_bonus";
	public const string CONKEY_TIPS_LOCAL_TEX_MAX = "tips_local_tex_max"; // TipsLoadの際に一度に読みこむローカルテクスチャの最大件数

	/// <summary>
	/// Warning-threshold keys that pair with the *_limit keys above and with the compiled
	/// *_WARN_MAX constants.
	/// </summary>
	public const string CONKEY_GOLD_WARN = "gold_warn"; // プロジェクト毎にここは調整する。
	public const string CONKEY_DIAMOND_WARN = "diamond_warn"; // プロジェクト毎にここは調整する。
	public const string CONKEY_POOL_EXP_WARN = "pool_exp_warn"; // プロジェクト毎にここは調整する。
	public const string CONKEY_FRIEND_POINT_WARN = "friend_point_warn"; // プロジェクト毎にここは調整する。
	public const string CONKEY_ITEM_NUM_WARN = "item_num_warn"; // プロジェクト毎にここは調整する。

	/// <summary>
	/// Keys for PvP settings. Per the comments, the rebattle wait is counted in minutes and the
	/// robbed-list period in days, so callers must convert units themselves.
	/// </summary>
	public const string CONKEY_PVP_CAT_ID = "pvp_cat_id"; // PvPのcat_idを指定
	public const string CONKEY_PVP_REBATTLE_MINUTES = "pvp_rebattle_minutes"; // 敵再挑戦待ち時間（分）
	public const string CONKEY_PVP_ROBBED_LIST_NUM = "pvp_robbed_list_num"; // 「おおよそ」取られた人一覧の最大表示数
	public const string CONKEY_PVP_ROBBED_LIST_DAY = "pvp_robbed_list_day"; // 取られた人一覧の対象期間（日）

	public const string CONKEY_PIECE_DROP_PRE = "piece_drop_pre_info"; // ピース事前告知のjsonファイル名 // プロジェクト毎にここは調整する。
	public const string CONKEY_UNIT_ABILITY_LIST_ITEMS = "unit_ability_list_items";

	// ピースの有効期限表示関連
	public const string CONKEY_EXPIRE_DAY_TIME = "expire_day_time";


	/// <summary>
	/// Each enum below gives every member an explicit integer. Casting an int read from data gives
	/// a named member only when the number matches exactly. For example (eAchieveCat)300 is still a
	/// legal value, but it is not a defined member, and Enum.IsDefined returns false for it.
	/// </summary>
	public enum eAchieveCat
	{
		None = 0,
		ForPvP = 301
	}

	/// <summary>
	/// eAddnumeff has no member for 0. A new field or default(eAddnumeff) therefore holds 0, which
	/// is not one of its named members. The same holds for every enum here whose lowest value is
	/// above 0.
	/// </summary>
	public enum eAddnumeff
	{
		Unit = 1,
		Ability = 2
	}
	public enum eAddcondCompStat
	{
		NonAttainment = 0,
		Attainment = 1
	}
	/// <summary>
	/// The values jump from 9 to 21, so the chain conditions sit in a separate range from the
	/// others. Any value from 10 to 20 is undefined.
	/// </summary>
	public enum eAddcondType
	{
		None = 0,
		DishCompletion = 1,
		Valuation = 2,
		WaveUnit = 3,
		GestureRes = 4,
		EventPoint = 5,
		Tension = 6,
		FavFoodClear = 7,
		NoContinue = 8,
		FavDishgenreClear = 9,
		ExcelChainNum = 21,
		GoodChainNum = 22
	}
	public enum eAdditionalItemConditionType
	{
		None = 0,
		FirstTimeOnly = 1,
		PerAmount = 2
	}
	public enum eAffectTargetType
	{
		None = 0,
		Myself = 11,
		OpponentWotRaid = 21,
		OpponentIcdRaid = 22
	}
	public enum eAffectTiming
	{
		None = 0,
		IgStart = 1,
		IgAlways = 2,
		IgGestureEval = 3,
		IgSumPoint = 4,
		IgEnd = 5
	}
	public enum eBannerViewType
	{
		Title = 1,
		MyPage = 2,
		Quest_Story = 3,
		Quest_Event = 4,
		Quest_Special = 5
	}
	public enum eBonusGashaConditionType
	{
		None = 0,
		FirstTimeOnly = 1,
		PerAmount = 2
	}
	/// <summary>
	/// There is no member for 3, so Tension takes 4 while the lower values run 0, 1, 2.
	/// </summary>
	public enum eClearCondType
	{
		Article = 0,
		DishCompletion = 1,
		Valuation = 2,
		Tension = 4
	}
	/// <summary>
	/// Numeric order runs S, A, B, C from 11 to 14. A smaller number here is the earlier letter,
	/// which is worth remembering when comparing ranks with &lt; or &gt;.
	/// </summary>
	public enum eClearRank
	{
		None = 0,
		S = 11,
		A = 12,
		B = 13,
		C = 14
	}
	public enum eCutleryType
	{
		None = 0,
		Chopstick = 1,
		Fork = 2,
		Spoon = 3,
		ChineSpoon = 4,
		Handed = 5
	}
	public enum eDeviceType
	{
		All = 0,
		IOS = 1,
		Android = 2
	}
	public enum eEnableFlg
	{
		None = 0,
		Enable = 1
	}
	/// <summary>
	/// Members are grouped in hundreds. Tension, TensionUp and TensionDown share the 700 block,
	/// Point and SumPoint the 800 block, and All = 999 sits between the experience entries and
	/// DropPieceProb.
	/// </summary>
	public enum eEffectParamType
	{
		None = 0,
		Atk = 301,
		Personal = 401,
		MainSkill = 501,
		Ability = 601,
		Tension = 701,
		TensionUp = 702,
		TensionDown = 703,
		Point = 801,
		SumPoint = 802,
		PlayerExp = 902,
		UnitExp = 903,
		All = 999,
		DropPieceProb = 1001,
		GainGold = 1101,
		LineEnable = 1111,
		LineDisable = 1112
	}
	/// <summary>
	/// The 100 block holds ways of setting or adding to a value, and Invalidation stands alone at
	/// 201.
	/// </summary>
	public enum eEffectParamValType
	{
		None = 0,
		Init = 101,
		AddPercent = 102,
		AddVal = 103,
		ConstVal = 111,
		Invalidation = 201
	}
	public enum eEvalParamType
	{
		None = 0,
		Turn = 101,
		FavDish = 201,
		FavFood = 202,
		FavDishgenre = 203,
		Dish = 211,
		Food = 212,
		Dishgenre = 213,
		Unit = 301,
		Ability = 302,
		Skill = 303,
		Actor = 401,
		GainPiece = 501,
		FixTension = 611,
		AntiFixTension = 616,
		ExcelChain = 621,
		GoodChain = 622,
		LineEnable = 631,
		LineDisable = 632
	}
	public enum eFavCatType
	{
		FavDishgenre = 1,
		FavDish = 2,
		FavFood = 3
	}
	public enum eFavFlg
	{
		None = 0,
		Favorite = 1
	}
	/// <summary>
	/// Comparison operators sit in the 100 block and inner/outer targets for fellow and enemy in
	/// the 200 block, so the hundreds digit tells the two kinds apart.
	/// </summary>
	public enum eParamFunc
	{
		None = 0,
		Eq = 101,
		NotEq = 102,
		Over = 103,
		Under = 104,
		FellowInner = 201,
		FellowOuter = 202,
		EnemyInner = 203,
		EnemyOuter = 204
	}
	public enum eFavmemPieceFlg
	{
		None = 0,
		FavmemPiece = 1
	}

	public enum eFavmemType
	{
		None = 0,
		Favmem1 = 1,
		Favmem2 = 2,
		Favmem3 = 3
	}

	public enum eFriendStatus
	{
		Requesting = 1
	}

	public enum eGashaCatClass
	{
		None = 0,
		Stepup = 1,
		Box = 2
	}

	public enum eGashaCatFamily
	{
		DiamondGasha = 11,
		FriendGasha = 21,
		Tutorial = 99
	}

	public enum eGashaCatGainitem
	{
		Unit = 31,
		Ability = 32
	}

	public enum eGashaConditionType
	{
		None = 0,
		EventRankerOnly = 1
	}

	public enum eGasha_Type
	{
		General = 0,
		Box = 7,
		Bonus = 9,
		Tutorial = 11
	}

	public enum eGenPersonType
	{
		None = 0,
		MaleWhite = 11,
		MaleAsian = 12,
		MaleBrown = 13,
		FemaleWhite = 21,
		FemaleAsian = 22,
		FemaleBrown = 23
	}
	
	/// <summary>
	/// The trailing comma after Excel is allowed in C#. Members are spaced by ten, so Miss &lt;
	/// Good &lt; Excel holds numerically.
	/// </summary>
	public enum eGestureEvalType
	{
		None = 0,
		Miss = 11,
		Good = 21,
		Excel = 31,
	}
	public enum eHaveMade
	{
		None = 0,
		Done = 1
	}
	public enum eIsBoss
	{
		Normal = 0,
		Boss = 1
	}
	public enum eIsRead
	{
		NotRead = 0,
		Opend = 1
	}
	/// <summary>
	/// The gaps are real. For example, 4 and 7 to 10 are undefined, and Rankname jumps to 101. Unit
	/// and Ability reuse 31 and 32, the same numbers as eGashaCatGainitem.
	/// </summary>
	public enum eItemKind
	{
		Diamond = 1,
		Gold = 2,
		PoolExp = 3,
		FriendPoint = 5,
		EventPoint = 6,
		CapItem = 11,
		Food = 21,
		Unit = 31,
		Ability = 32,
		Piece = 41,
		GashaTicket = 51,
		Rankname = 101
	}
	public enum eItemReceivedFlg
	{
		None = 0,
		Gotten = 1
	}
	public enum eLinkType
	{
		Inner = 0,
		Browser = 1,
		WebView = 2
	}
	public enum eLoginBonusType
	{
		Everyday = 0,
		Campaign = 1,
		Event = 2
	}
	/// <summary>
	/// ナビメッセージの対象(wavemsg / wavespecmsg の msg_target).
	/// </summary>
	public enum eNaviMsgTarget
	{
		Unit = 1,
		Servant = 2
	}
	public enum eMoveId
	{
		None = 0,
		MyPage = 101,
		QuestStory = 201,
		QuestEvent = 202,
		QuestSpecial = 203,
		Gasha = 301,
		PvP = 401
	}
	public enum eMsgTarget
	{
		Unit = 1,
		Examiner = 2
	}
	/// <summary>
	/// True is 1 and False is 0, so default(eMustExists) is False. The member order in the source
	/// does not affect the values.
	/// </summary>
	public enum eMustExists
	{
		True = 1,
		False = 0
	}
	public enum eNewMark
	{
		None = 0,
		New = 1
	}
	public enum eNewsType
	{
		Normal = 0,
		Important = 1
	}
	public enum eNodeType
	{
		Category = 1,
		Attainment = 2
	}
	public enum eNpcFlg
	{
		User = 0,
		Npc = 1
	}
	public enum ePerfectEffectFlg
	{
		None = 0,
		Exists = 1
	}
	public enum ePersonAttr
	{
		Kokoro = 11,
		Waza = 12,
		Chikara = 13,
		Seito = 21,
		Dokuso = 22
	}
	public enum ePieceSource
	{
		None = 0,
		ByQuest = 1,
		ByPvp = 2
	}
	public enum ePieceType
	{
		Story = 1,
		Event = 2
	}
	public enum ePublishType
	{
		NoExpiration = 1,
		UseExpiration = 2
	}
	public enum eQuestType
	{
		Story = 1,
		Special = 2,
		Event = 3,
		Sudden = 4,
		Grla = 5,
		Tutorial = 11,
		Raid = 21
	}
	/// <summary>
	/// Rarities are spaced by ten from 101, so N &lt; R &lt; SR &lt; SSR holds when comparing
	/// numerically.
	/// </summary>
	public enum eRarity
	{
		N = 101,
		R = 111,
		SR = 121,
		SSR = 131
	}
	public enum eRefkeyMode
	{
		Normal = 0,
		NoNumFirst = 1
	}
	public enum eRewardType
	{
		Accomplish = 1,
		Ranking = 2,
		Summary = 3
	}
	public enum eSecretQuestFlg
	{
		None = 0,
		Secret = 1
	}
	public enum eSkillKind
	{
		SkillPassive = 11,
		SkillActive = 12,
		Personal = 21,
		SkillState = 31
	}
	public enum eSupportType
	{
		None = 0,
		Friend = 1,
		Guest = 2,
		Event = 3
	}
	public enum eSustainType
	{
		None = 0,
		Gesture = 11
	}
	public enum eTermType
	{
		None = 0,
		First = 1,
		Second = 2
	}
	/// <summary>
	/// The done states use 98 and 99, far from None, so any value from 1 to 97 is undefined.
	/// </summary>
	public enum eTutorialDoneType
	{
		None = 0,
		SkipDone = 98,
		Done = 99
	}
	/// <summary>
	/// The days run from Sun = 1 to Sat = 7, whereas System.DayOfWeek starts Sunday at 0.
	/// Converting takes (eWday)((int)dayOfWeek + 1), so Saturday's 6 becomes 7.
	/// </summary>
	public enum eWday
	{
		Sun = 1,
		Mon = 2,
		Tue = 3,
		Wed = 4,
		Thu = 5,
		Fri = 6,
		Sat = 7
	}
	public enum eWinCondition
	{
		Point = 1,
		DishNum = 2,
		Superior = 3
	}
	/// <summary>
	/// Previously is 0 and therefore the default value of this enum.
	/// </summary>
	public enum eDynamicDl
	{
		Previously = 0,
		Dynamic = 1
	}


	public override void Dispose()
	{
		// Adds nothing of its own; it only calls aeBase.Dispose. A derived constant class that
		// overrides Dispose should also call base.Dispose so the call still reaches aeBase.
		base.Dispose();
	}
}
