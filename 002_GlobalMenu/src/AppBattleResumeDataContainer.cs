/*
 * Holds the key names and location codes for a battle resume record, and saves or loads that
 * record in a local database table. SaveData turns a JSON tree into text, encodes it as UTF-8 and
 * then Base64, and writes it as the data column of one row with id 1 in the resume_data table
 * inside a transaction. LoadData reads the first row of that table and reverses those steps to
 * rebuild the JSON. The static IsInGame, IsWaveResult and IsBattleResult helpers classify an
 * eResumeLocation on its own, without reading any stored data.
 */
using System;
using System.Text;
using aeJson;
using aeLocalDb;
using Mono.Data.Sqlite;

//----------------------------------------------------------------------------
/**
	レジューム情報の格納先.
*/
//----------------------------------------------------------------------------
public class AppBattleResumeDataContainer : aeBase {
	/** バージョン. */
	public const string VERSION = "2.0.0";
	/** バージョンタグ. */
	public const string VERSION_TAG = "ver";

	/** レジューム場所の区別 */
	public enum eResumeLocation {
		/** 不正 */
		None,

		/// <summary>
		/// Delete has no explicit value. Members are numbered in order from None = 0, so Delete is
		/// 1 and Start is 2, and inserting a member anywhere shifts every later value. None of
		/// IsInGame, IsWaveResult or IsBattleResult names Delete, so it counts as in-game and as
		/// neither kind of result.
		/// </summary>
		Delete,
		/** 開始直後 */
		Start,

		/** 掛け声開始 */
		ProcessStart,
		/** スキル発動後 */
		PostSkill,

		/** 操作中 */
		Operation,

		/** ウエーブリザルト */
		WaveResult,

		/** ウエーブリザルト(途中状態になるエラーから復帰させた場合のみ) */
		WaveResultOfError,

		/** メインリザルト実行前 */
		PreResult,

		/** リザルト */
		Result,

		/** 対人戦 */
		VS,

		/** コンティニュー中 */
		Continue,

		/** 体験版終了時 */
		DemoEnd,
	}
	/** 場所の情報 */	
	public const string LOCATION_TAG = "lc";

	/** クエストタイププレイ種別の区別. */
	public enum eType {
		/** クエストプレイ. */
		Quest = 0,
		/** 対人戦. */
		PvP = 1,
	}

	/** 時間の情報 */	
	public const string TIME_TAG = "tt";

	/** ユーザクエストIDタグ */
	public const string USER_QUEST_ID_TAG = "uq";

	/// <summary>
	/// Each tag is a const string, so its value is copied into every compiled reference to it.
	/// Changing a value reaches other code only once that code is rebuilt, and data written earlier
	/// under the old key is not matched by the new one.
	/// </summary>
	public const string USER_BATTLE_ID_TAG = "ub";

	/** ピースのリザルト情報 */	
	public const string PIECE_RESULT_TAG = "prt";

	/** コンボ情報のタグ */
	public const string DROP_RESULT_TAG = "drt";

	/** 総合研究力情報 */
	public const string EVENT_POINT_TAG = "ept";
	/** 使用機情報 */
	public const string SELECT_DECK_INDEX_TAG = "sd";
	/** 主将情報 */
	public const string MAIN_UNIT_INDEX_TAG = "si";
	/** 出現ピースのピース率を含めた配分値 */
	public const string PIECE_PROB_TAG = "pplt";
	/** 獲得コイン数 */
	public const string GET_GOLD_TAG = "gg";
	/** 獲得経験値 */
	public const string GET_USER_EXP_TAG = "ue";
	/** 獲得機体経験値 */
	public const string GET_UNIT_EXP_TAG = "ce";
	/** ピース生成用の予測 */
	public const string PIECE_DROP_PRE_TAG = "ppc";

	/** ウェーブインデックス */
	public const string WAVE_INDEX_TAG = "wi";
	/** プロセスインデックス */
	public const string PROCESS_INDEX_TAG = "pi";
	/** クエスト処理インデックス */
	public const string QUEST_INDEX_TAG = "qi";
	/** コンティニュー有無 */
	public const string CONTINUE_FLAG_TAG = "cf";

	/** コインタグ */
	public const string COIN_TAG = "c";
	/** アイテムタイプタグ */
	public const string ITEM_TYPE_TAG = "it";
	/** アイテムＩＤタグ */
	public const string ITEM_ID_TAG = "id";

	/** ウエーブ毎の振り分け結果のキャラクター情報. */
	public const string WAVE_PROCESS_DROP_ITEM_TAG = "wpd";

	/** 入力結果情報 */	
	public const string RESULT_PROCESS_TAG = "rp";
	/** 入力タグ */
	public const string INPUT_TAG = "i";
	/** 入力エクセレント数タグ */
	public const string INPUT_EXCELLENT_TAG = "e";
	/** 入力グッド数タグ */
	public const string INPUT_GOOD_TAG = "g";
	/** 入力ミス数タグ */
	public const string INPUT_MISS_TAG = "m";		// 通常ミスと時間切れを含む
	/** 入力加算スコアータグ */
	public const string INPUT_SCORE_TAG = "s";

	/** アイテムドロップ要求 */
	public const string REQUEST_ITEM_DROP_TAG = "rid";
	/** ユニットドロップ要求 */
	public const string REQUEST_UNIT_DROP_TAG = "rud";
	/** アビリティドロップ要求 */
	public const string REQUEST_ABILITY_DROP_TAG = "rad";
	/** ピースドロップ要求 */
	public const string REQUEST_PIECE_DROP_TAG = "rpd";

	/** ドロップ要求したアイテムのＩＤ */
	public const string REQUEST_DROP_ITEM_ID_TAG = "ri";
	/** ドロップ要求したアイテムの個数 */
	public const string REQUEST_DROP_ITEM_COUNT_TAG = "rc";

	/** スコア率情報 */
	public const string RESULT_WAVE_SCORE_RATE_TAG = "sr";
	/** 勝利フラグ */
	public const string RESULT_WAVE_WIN_FLAG_TAG = "w";
	/** 緊張度 */
	public const string RESULT_WAVE_TENSION_TAG = "t";
	/** フィーバータイム */
	public const string RESULT_WAVE_FEVER_REMAIN_TAG = "fr";
	/** エネミー基本得点情報 */
	public const string RESULT_WAVE_ENEMY_SCORE_TAG = "tes";
	/** エネミー能力情報 */
	public const string RESULT_WAVE_ENEMY_SKILL_TAG = "tesk";
	/** 得点増加率タグ */
	public const string RESULT_WAVE_COIN_BONUS_RATE_TAG = "rcb1";
	/** 定数分得点増加のタグ */
	public const string RESULT_WAVE_COIN_BONUS_CONST_TAG = "rcb2";
	/** プレイヤー側主任研究力タイプボーナス増加率タグ */
	public const string RESULT_WAVE_PLAYER_BONUS_RATE_TAG = "peb1";
	/** プレイヤー側主任研究力タイプボーナス定数分の得点増加のタグ */
	public const string RESULT_WAVE_PLAYER_BONUS_CONST_TAG = "peb2";
	/** ユニット研究力タイプボーナス増加率タグ */
	public const string RESULT_WAVE_UNIT_BONUS_RATE_TAG = "ueb1";
	/** ユニット研究力タイプボーナス定数分得点増加のタグ */
	public const string RESULT_WAVE_UNIT_BONUS_CONST_TAG = "ueb2";
	/** 合計ポイント増加率タグ */
	public const string RESULT_WAVE_TOTAL_POINT_BONUS_RATE_TAG = "utp1";
	/** 合計ポイント定数分得点増加のタグ */
	public const string RESULT_WAVE_TOTAL_POINT_BONUS_CONST_TAG = "utp2";
	/** エネミー合計ポイント増加率タグ */
	public const string RESULT_WAVE_TOTAL_ENEMY_POINT_BONUS_RATE_TAG = "etp1";
	/** エネミー合計ポイント定数分の得点増加のタグ */
	public const string RESULT_WAVE_TOTAL_ENEMY_POINT_BONUS_CONST_TAG = "etp2";
	/** エネミー判定人生命エリア情報 */
	public const string RESULT_WAVE_ENEMY_EXAMINER_VALUE_TAG = "tev";
	/** エネミー判定人生命エリア数 */
	public const string RESULT_WAVE_ENEMY_EXAMINER_VALUE_COUNT_TAG = "tevc";
	/** エネミー判定人エクセレント数 */
	public const string RESULT_WAVE_ENEMY_TOTAL_EXCELLENT_TAG = "tete";
	/** プレイヤー側判定人生命エリア情報 */
	public const string RESULT_WAVE_PLAYER_EXAMINER_VALUE_TAG = "tpv";
	/** プレイヤー側判定人生命エリア数 */
	public const string RESULT_WAVE_PLAYER_EXAMINER_VALUE_COUNT_TAG = "tpvc";

	/** 生成できるピースの更新履歴 */	
	public const string RESULT_WAVE_PIECE_DROP_PASSED_TAG = "tpdp";
	/** 生成できるピースの更新対象フラグ */
	public const string RESULT_WAVE_PIECE_DROP_TAG = "tppd";

	/** リザルト情報 */	
	public const string RESULT_TAG = "bd";

	/** コンティニュースコア */
	public const string CONTINUE_SCORE_TAG = "cs";
	/** 獲得したアイテムのリスト */
	public const string ACQUIRED_ITEM_TAG = "ai";

	/** プレイヤー側研究員情報保持タグ */
	public const string PLAYER_MAIN_INDEX_TAG = "pmi";
	/** 敵側振る舞いタグ */
	public const string ENEMY_INPUT_PROCESS_TAG = "ep";
	/** 敵側入力タグ */
	public const string ENEMY_INPUT_TAG = "ei";
	/** 敵側スコアタグ */
	public const string ENEMY_SCORE_TAG = "es";
	/** 敵側緊張度タグ */
	public const string ENEMY_TENSION_TAG = "et";
	/** 敵側フィーバー残りタグ */
	public const string ENEMY_FEVER_REMAIN_TAG = "er";
	/** 敵側一時加算スコア要素タグ */
	public const string ENEMY_ADD_POINT_ELEM = "eape";
	/** 敵側一時加算スコア情報タグ */
	public const string ENEMY_ADD_POINT_ITEM = "eapi";

	/** プレイヤーデータ情報 */	
	public const string PLAYER_DATA_TAG = "pd";
	/** プレイヤーデータのウェーブタグ */
	public const string PLAYER_DATA_WAVE_TAG = "pdw";
	/** プレイヤーデータのプロセスタグ */
	public const string PLAYER_DATA_PROCESS_TAG = "pdp";
	/** プレイヤーデータの入力タグ */
	public const string PLAYER_DATA_INPUT_TAG = "pdi";
	/** プレイヤーデータの入力時間タグ */
	public const string PLAYER_DATA_INPUT_TIME_TAG = "pdt";
	/** プレイヤーデータの入力主任研究員インデックスタグ */
	public const string PLAYER_DATA_INPUT_INDEX_TAG = "pdmi";
	/** プレイヤーデータの入力指定コマンド値タグ */
	public const string PLAYER_DATA_INPUT_GOAL_TAG = "pdmg";
	/** プレイヤー入力結果タグ */
	public const string PLAYER_DATA_INPUT_STATUS_TAG = "pds";

	/** スキルデータのプレイヤー情報タグ */
	public const string SKILL_DATA_PL_TAG = "sdp";
	/** スキルデータのエネミー情報タグ */
	public const string SKILL_DATA_EM_TAG = "sde";
	/** スキルデータの継続時間タグ */
	public const string SKILL_DATA_TAG = "sdt";
	/** スキルデータの指定SkillTypeタグ */
	public const string SKILL_DATA_UID_TAG = "sdu";


	/** フレーズデータのプレイヤー情報タグ */
	public const string PHRASE_DATA_PL_TAG = "php";
	/** フレーズデータのエネミー情報タグ */
	public const string PHRASE_DATA_EM_TAG = "phe";
	/** フレーズデータのタイムタグ */
	public const string PHRASE_DATA_TIME_TAG = "pht";
	/** フレーズデータのゴーストの有無を表すフラグタグ */
	public const string PHRASE_DATA_GHOST_TAG = "phg";
	/** フレーズデータのマーカー有無のフラグタグ */
	public const string PHRASE_DATA_MARKER_TAG = "phm";
	/** フレーズデータの発動squeezを表すタグ（相手） */
	public const string PHRASE_DATA_CUTIN_ENEMY_TAG = "phc";
	/** フレーズデータの発動squeezを表すタグ（自分） */
	public const string PHRASE_DATA_CUTIN_EXAMINER_TAG = "phx";
	/** フレーズデータのトータル成功数を表すタグ */
	public const string PHRASE_DATA_TOTAL_SUCCESS_COUNT = "phts";
	/** フレーズデータのエクセレント数を表すタグ */
	public const string PHRASE_DATA_EXCELLENT_COUNT = "phec";
	/** フレーズデータのグッド数を表すタグ */
	public const string PHRASE_DATA_GOOD_COUNT = "phgc";
	/** フレーズデータのミス数を表すタグ */
	public const string PHRASE_DATA_MISS_COUNT = "phmc";
	/** フレーズへのイベント未入力数を表すタグ */
	public const string PHRASE_DATA_NOT_INPUT_COUNT = "phnc";
	/** フレーズデータのチェインエクセレント数を表すタグ */
	public const string PHRASE_DATA_CHAIN_EXCELLENT_COUNT = "phcec";
	/** フレーズデータのチェイングッド数を表すタグ */
	public const string PHRASE_DATA_CHAIN_GOOD_COUNT = "phcgc";
	/** フレーズデータのチェインミス数を表すタグ */
	public const string PHRASE_DATA_CHAIN_MISS_COUNT = "phcmc";
	/** フレーズデータのチェインエクセレント最大数を表すタグ */
	public const string PHRASE_DATA_CHAIN_EXCELLENT_MAX_COUNT = "phcemc";
	/** フレーズデータのチェイングッド最大数を表すタグ */
	public const string PHRASE_DATA_CHAIN_GOOD_MAX_COUNT = "phcgmc";
	/** フレーズデータのチェインミス最大数を表すタグ */
	public const string PHRASE_DATA_CHAIN_MISS_MAX_COUNT = "phcmmc";
	/** フレーズデータの現在のスコアを表すタグ */
	public const string PHRASE_DATA_CURRENT_SCORE = "phcs";
	/** フレーズデータの現在のキンチョウド値を表すタグ */
	public const string PHRASE_DATA_CURRENT_TENSION = "phct";
	/** フレーズデータの現在の状態を表すタグ */
	public const string PHRASE_DATA_CURRENT_CONDITION = "phcc";
	/** フレーズデータの直前の状態を表すタグ */
	public const string PHRASE_DATA_PREV_CONDITION = "phpc";
	/** フレーズデータのフィーバー残りを表すタグ */
	public const string PHRASE_DATA_FEVER_REMAIN = "phfr";
	/** フレーズデータのコンボチェインの定義テーブルの位置を表すタグ */
	public const string PHRASE_DATA_COMBO_TBL_OFS = "phcbo";
	/** フレーズデータのコンボチェインのフラグを表すタグ */
	public const string PHRASE_DATA_COMBO_SUCCESS = "phcbs";
	/** フレーズデータのコンボログデータを表すタグ */
	public const string PHRASE_DATA_COMBO_LOG_TAG = "phcbl";
	/** フレーズデータの総合研究力を表すタグ */
	public const string PHRASE_DATA_TOTAL_EXCELLENT_TAG = "phte";
	/** フレーズデータの判定人生命エリアを表すタグ */
	public const string PHRASE_DATA_EXAMINER_VALUE_TAG = "phev";
	/** フレーズデータの判定人生命エリア数を表すタグ */
	public const string PHRASE_DATA_EXAMINER_VALUE_COUNT_TAG = "phevc";
	/** フレーズデータの一時加算スコア要素を表すタグ */
	public const string PHRASE_DATA_ADD_POINT_ELEM = "phape";
	/** フレーズデータの一時加算スコア情報を表すタグ */
	public const string PHRASE_DATA_ADD_POINT_ITEM = "phapi";

	/** タイムチャートユーザーの演奏者ＵＩＤを保持するタグ */
	public const string PHRASE_DATA_APPUID_TAG = "pha";
	/** タイムチャートユーザーの表現者のＵＩＤを保持するタグ */
	public const string PHRASE_DATA_PLAYUID_TAG = "phr";

	/** フレーズデータのマーカーUidを表すタグ */
	public const string PHRASE_DATA_MARKER_UID_TAG = "phmu";
	/** フレーズデータのマーカーチェック時間を表すタグ */
	public const string PHRASE_DATA_MARKER_TIMER_TAG = "phmt";
	/** フレーズデータのマーカードロップを表すタグ */
	public const string PHRASE_DATA_MARKER_DROP_TAG = "phmd";
	/** フレーズデータのマーカー出現回数を表すタグ */
	public const string PHRASE_DATA_MARKER_APPEAR_TAG = "phma";
	/** フレーズデータのマーカー出力値を表すタグ */
	public const string PHRASE_DATA_MARKER_INPUT_TAG = "phmi";

	/** サポートユニット種別情報タグ */	
	public const string SUPPORT_UNIT_TYPE_TAG = "sut";
	/** 教授ＡＩデータタグ */	
	public const string SUPPORT_NPC_TAG = "npc";
	/** プレイヤー研究員データタグ */	
	public const string SUPPORT_UNIT_TAG = "sud";

	/** クエスト進行度 */
	public const string BATTLE_RESULT_QUEST_PROGRESS_TAG = "rqpt";
	/** 追加条件達成判定結果 */
	public const string BATTLE_RESULT_ADD_COND_ID_TAG = "rait";
	/** ピースの結果リスト */
	public const string BATTLE_RESULT_PIECE_TAG = "rpt";
	/** ピース当選 */
	public const string BATTLE_RESULT_PIECE_ITEM_ID_TAG = "rpit";
	/** ステータス ライフ ゲージ */
	public const string BATTLE_RESULT_PIECE_ITEM_LIFE_TAG = "rplt";

	/** 機体としてのドロップ結果一覧. */
	public const string BATTLE_RESULT_PRE_UNIT_TAG = "rput";
	/** 機体の機体ＩＤ */
	public const string BATTLE_RESULT_PRE_UNIT_ID_TAG = "rpuit";
	/** 機体のレベル */
	public const string BATTLE_RESULT_PRE_UNIT_LEVEL_TAG = "rpult";
	/** 機体の同じ機体の獲得数 */
	public const string BATTLE_RESULT_PRE_UNIT_ADD_NUM_TAG = "rpuat";
	/** アビリティスロット */
	public const string BATTLE_RESULT_PRE_UNIT_SLOT_ABILITY_TAG = "rpusat";
	/** アビリティスロットのIID */
	public const string BATTLE_RESULT_PRE_UNIT_SLOT_ABILITY_ID_TAG = "rpusait";
	/** アビリティスロットの獲得数 */
	public const string BATTLE_RESULT_PRE_UNIT_SLOT_ABILITY_ADD_NUM_TAG = "rpusaat";

	/** アビリティの結果リスト */
	public const string BATTLE_RESULT_PRE_ABILITY_TAG = "rpat";
	/** アビリティの能力ＩＤ */
	public const string BATTLE_RESULT_PRE_ABILITY_ID_TAG = "rpait";
	/** アビリティの獲得数 */
	public const string BATTLE_RESULT_PRE_ABILITY_ADD_NUM_TAG = "rpaat";

	/** ランク判定結果の総合スコア*/
	public const string BATTLE_RESULT_INPUT_TOTLAL_SCORE_TAG = "ritst";
	/** ランク判定結果のエクセレント数 */
	public const string BATTLE_RESULT_INPUT_EXCELLNT_TAG = "riet";
	/** ランク判定結果のグッド数 */
	public const string BATTLE_RESULT_INPUT_GOOD_TAG = "rigt";
	/** ランク判定結果のミス数 */
	public const string BATTLE_RESULT_INPUT_MISS_TAG = "rimt";
	/** ランク判定結果のランク */
	public const string BATTLE_RESULT_INPUT_RANK_TAG = "rirt";

	/** フィールド内の出場機体の結果リスト */
	public const string BATTLE_RESULT_UNIT_TAG = "rut";
	/** フィールド内の出場機体ＩＤ*/
	public const string BATTLE_RESULT_UNIT_ID_TAG = "ruit";
	/** フィールド内の出場機体のレベル */
	public const string BATTLE_RESULT_UNIT_LEVEL_TAG = "rult";

	/** フィールド内の出場機体ＩＤの経験値獲得数 */
	public const string BATTLE_RESULT_UNIT_EXP_TAG = "ruet";
	/** フィールド内の出場機体ＩＤ数 */
	public const string BATTLE_RESULT_UNIT_ADD_NUM_TAG = "ruat";
	/** フィールド内の出場機体ＩＤの凸回数 */
	public const string BATTLE_RESULT_UNIT_LIMIT_BREAK_TAG = "rulbt";
	/** フィールド内の出場機体ＩＤの他の機体の経験値増加追加分 */
	public const string BATTLE_RESULT_UNIT_ADD_EXP_TAG = "ruaet";

	/** ＭＶＰ情報にある機体の入力評価値*/
	public const string BATTLE_RESULT_MVP_TAG = "rumt";

	/** プレイヤーデータのプレイヤーランク情報 */
	public const string BATTLE_RESULT_PLAYER_RANK_TAG = "rprt";
	/** プレイヤーデータのプレイヤー経験値*/
	public const string BATTLE_RESULT_PLAYER_EXP_TAG = "rpet";
	/** プレイヤーデータのプレイヤー加算経験値*/
	public const string BATTLE_RESULT_PLAYER_ADD_EXP_TAG = "rpaet";
	/** プレイヤーデータのコイン所持金*/
	public const string BATTLE_RESULT_PLAYER_COIN_TAG = "rpct";
	/** プレイヤーデータのコイン挑戦時の増加量*/
	public const string BATTLE_RESULT_PLAYER_ADD_COIN_TAG = "rpact";
	/** プレイヤーデータのフレンドポイント増加量 */
	public const string BATTLE_RESULT_PLAYER_ADD_FRIEND_POINT_TAG = "rpft";

	/** アイテムドロップの結果リスト */
	public const string BATTLE_RESULT_ITEM_TAG = "rit";
	/** アイテムドロップのアイテムタイプ*/
	public const string BATTLE_RESULT_ITEM_TYPE_TAG = "ritt";
	/** アイテムドロップのアイテムＩＤ*/
	public const string BATTLE_RESULT_ITEM_ID_TAG = "riit";

	/** 図鑑登録有無 */
	public const string BATTLE_RESULT_IS_NEW_TAG = "rint";

	/** バトルタイプタグ */
	public const string BATTLE_TYPE_TAG = "btt";

	/** 相手情報 */
	public const string PVP_OPPONENTS_TAG = "pot";
	/** 敵情報 */
	public const string PVP_ENEMY_TAG = "pelt";
	/** テーマ情報 */
	public const string PVP_COOK_THEME_TAG = "pct";
	/** 判定人情報 */
	public const string PVP_EXAMINER_TAG = "pet";
	/** ピース情報 */
	public const string PVP_PIECE_TAG = "ppt";
	/** 難易度情報 */
	public const string PVP_DIFF_TAG = "pdt";

	/** 入力ログエクセレント情報 */
	public const string PVP_INPUT_EXCELLENT_TAG = "piet";
	/**  入力ロググッド情報 */
	public const string PVP_INPUT_GOOD_TAG = "pigt";
	/**  入力ログミス情報 */
	public const string PVP_INPUT_MISS_TAG = "pimt";

	/**
	コンストラクタ.
	*/
	public AppBattleResumeDataContainer() {
		// Runs once for the shared instance when the class is first initialized, through the
		// static m_instance field below, and again for any instance made with new.
		InnerClear();
	}

	//--------------------------------------------------------------------
	/**
		シングルトンアクセス用.
	*/

	/** 唯一のインスタンス. */
	private static AppBattleResumeDataContainer m_instance = new AppBattleResumeDataContainer();

	/**
		インスタンスの取得
		@retval 情報のインスタンスを返す.
	*/
	public static AppBattleResumeDataContainer GetInstance() {
		// Returns the same object on every call, including after Dispose, because Dispose never
		// replaces m_instance. The public constructor still allows separate instances that are not
		// this one.
		return m_instance;
	}


	//--------------------------------------------------------------------
	/**
		後始末.
	*/
	public override void Dispose() {
		// Only calls InnerClear, so the object is not released and stays the one GetInstance
		// returns.
		InnerClear();
	}
	//--------------------------------------------------------------------
	/**
		情報のクリア.
	*/
	private void InnerClear() {

	}


	//--------------------------------------------------------------------
	/**
		レジュームの場合分け.
		@param location 判定するレジュームの状態。
		@retval レジュームがバトル中かどうかを返却する。
	*/
	public static bool IsInGame(eResumeLocation location) { 
		// Only Result and DemoEnd count as out of battle; every other location, including None and
		// Delete, returns true. For example, IsInGame(WaveResult) is true and IsInGame(Result) is
		// false. This is the exact negation of IsBattleResult, so editing one list without the
		// other breaks that pairing.
		if(	location == eResumeLocation.Result ||
			location == eResumeLocation.DemoEnd ) 
		{
			return false;
		}
		return true;
	}

	//--------------------------------------------------------------------
	/**
		レジュームのウエーブリザルトの場合分け.
		@param location 判定場所。
		@retval ウエーブリザルトならtrue、それ以外ならfalseを返却する 
	*/
	public static bool IsWaveResult(eResumeLocation location) {
		// Matches the normal wave result and the variant used when resuming from an error.
		// IsInGame returns true for both of these locations.
		if (location == eResumeLocation.WaveResult ||
			location == eResumeLocation.WaveResultOfError) {

			return true;
		}
		return false;
	}



	//--------------------------------------------------------------------
	/**
		レジュームのバトルリザルトの場合分け.
		@param location 判定場所。
		@retval バトルリザルトならtrue、それ以外ならfalseを返却する 
	*/
	public static bool IsBattleResult(eResumeLocation location) { 
		// Checks the same two locations that IsInGame excludes, so for any location exactly one of
		// IsInGame and IsBattleResult returns true.
		if(	location == eResumeLocation.Result ||
			location == eResumeLocation.DemoEnd ) 
		{ 
			return true;
		}
		return false;
	}


	//--------------------------------------------------------------------
	/**
		データの保存.
		@param json jsonデータ
	*/
	public void SaveData(aeJsonData json) {
		var local_dm = aeLocalDbManager.GetInstance();
		// The single row is wrapped in a one-element JSON array, which is the form passed to
		// ImportJsonData below.
		aeJsonData root_json = aeJsonData.NewArrayJsonData();
		aeJsonData data_row_json = aeJsonData.NewObjectJsonData();
		// Every save uses this same id value, and LoadData reads only the first row the select
		// returns.
		data_row_json[ITEM_ID_TAG] = 1;		// このidで固定
		// The JSON text is encoded as UTF-8 and then as Base64, so the column holds only letters,
		// digits, '+', '/' and '='. For example, the text a becomes YQ==. LoadData must undo both
		// steps in reverse order.
		AppDataUtil.SetStringValue( data_row_json, "data", Convert.ToBase64String(Encoding.UTF8.GetBytes(json.Serialize())) );
		root_json.Add( data_row_json );
		try {
			// BeginTransaction sits inside the try, so EndTransaction in the finally block runs
			// even if BeginTransaction or ImportJsonData throws. The exception still propagates to
			// the caller after the transaction is ended.
			local_dm.BeginTransaction();
			local_dm.ImportJsonData("resume_data", root_json, false );
		}
		finally {
			local_dm.EndTransaction();
		}
	}

	//--------------------------------------------------------------------
	/**
		データの読み込み.
	*/
	public aeJsonData LoadData() {
		var local_dm = aeLocalDbManager.GetInstance();
		aeJsonData resume_json = null;
		DataTable result_dt;
		try
		{
			// レジュームデータの取得
			result_dt = local_dm.Select( null, "resume_data", null, null, null);
			// When the select gives no table or no rows, this block is skipped and the method
			// returns the initial null.
			if( result_dt != null && result_dt.Rows.Count > 0)
			{
				// レジュームデータが見つかった
				DataRow resume_data_row = result_dt.Rows[0];
				bool err = false;
				// The stored text is decoded from Base64, read as UTF-8, and then parsed. Invalid
				// Base64 makes Convert.FromBase64String throw FormatException, which the
				// SqliteException handler below does not catch.
				resume_json = aeJsonMapper.UnSerialize( 
					Encoding.UTF8.GetString( Convert.FromBase64String(
						AppDataUtil.GetStringValue( resume_data_row, "data", AppDataConst.eMustExists.False )
					)), 
					ref err );
				// A parse error reported through err returns null, the same result as having no
				// saved data, so callers cannot tell these two cases apart.
				if( err == true )
				{
					return null;
				}
			}
		}
		catch( SqliteException )
		{
			// Table自体が作成されていない
			result_dt = null;
		}
		// Holds the parsed JSON on success. It is null when no row exists or when the query threw
		// SqliteException.
		return resume_json;
	}
}
