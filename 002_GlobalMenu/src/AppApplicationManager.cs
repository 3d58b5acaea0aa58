/*
 * Runs as the single persistent application object. Instance creates it on a GameObject that
 * survives scene loads, and Initialize then opens the local database, rebuilds the player's data
 * from its tables and routes animation sound cues to the sound manager. Unity drives Awake for
 * push-notification setup, Prepare for stored settings and volumes, and Update to pump the button,
 * asset bundle, sound, HTTP, purchase and sleep-timer work once per frame. Most state lives in
 * static fields shared through static getters and setters, so Initialize must run before any
 * method that uses those fields without a null check. Loaders turn local database rows into JSON,
 * unserialize them into cached objects, and matching unload and clear methods empty those objects
 * again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

using UnityEngine;

using SmartBeat;
using aeJson;
using aeUnityEngine;

/// <summary>
/// アプリケーション制御.
/// </summary>
public class AppApplicationManager : aeApplicationManager, AppPurchaseOpenCallback, AppPurchasePurchaseProductCallback {
	///// <summary> デバイス種別. </summary>
	public enum eDeviceType {
		/// <summary>
		/// None sits at -1, outside the zero-based values; iPhone4 and iPhone take 1 and 2 by
		/// implicit numbering after Android = 0.
		/// </summary>
		None = -1,
		Android = 0,
		iPhone4,
		iPhone,
	}

	/// <summary> エラーコード. </summary>
	public enum eErrorCode {
		/// <summary> マニフェストに定義されていません. </summary>
		SE0001 = 0,

		/// <summary> ビルドが\nが設定されていません. </summary>
		SE0002,

		/// <summary> 装備データにエラーが.. </summary>
		SE0003,

		/// <summary> 保持上限数を超過. </summary>
		SE0004,

		/// <summary> ストレージタイプが指定されていません. </summary>
		SE0005,
	}

	/// <summary>
	/// 部屋の識別者.
	/// </summary>
	public enum eRoom {
		/// <summary>
		/// 注意書き.
		/// </summary>
		Caution = 0,

		/// <summary>
		/// タイトル.
		/// </summary>
		Title,

		/// <summary>
		/// メニュー.
		/// </summary>
		Menu,

		/// <summary>
		/// 戦闘.
		/// </summary>
		Battle,

		/// <summary>
		/// メンテナンス.
		/// </summary>
		Maintenance,

		/// <summary>
		/// 最大数.
		/// </summary>
		RoomMax,
	}

	///// <summary> Bgm切り替え時間. </summary>
	public const float BGM_CHANGE_TIME = 0.33f;
	private const float SOUND_CHECK_COUNT = 0.5f;

	///// <summary>
	///// デフォルトのdlrID.
	///// </summary>
	public const string DEFAULT_DLR_ID = "9999";

	/// <summary> チュートリアルのクエストID. </summary>
	public const int TUTORIAL_QUEST_ID = 1111111;
	/// <summary> チュートリアルのガシャID. </summary>
	public const int TUTORIAL_GASHA_ID = 105;
	/// <summary> デフォルトのフレンドガシャID. </summary>
	public const int DEFAULT_FRIEND_GASHA_ID = 104;
	/// <summary> パワーユニットID. </summary>
	public const int POWER_UNIT_ID = 5006;
	/// <summary> テクニックユニットID. </summary>
	public const int TECHNIQUE_UNIT_ID = 5032;
	/// <summary> メンタルユニットID. </summary>
	public const int MENTAL_UNIT_ID = 5043;
	/// <summary> チュートリアルで売却するユニットID. </summary>
	public const int TUTORIAL_SELL_UNIT_ID = 5143;
	/// <summary> チュートリアルでセットする特殊装備ID. </summary>
	public const int TUTORIAL_SET_ABILITY_ID = 4215;
	/// <summary> 最初のストーリークエストID. </summary>
	public const int FIRST_STORY_QUEST_ID = 10010001;

	/// <summary> プレイヤーのタップエフェクトもとオブジェクト. </summary>
	private static GameObject m_tap_effect_root_obj = null;

	/// <summary> 利用可能チェック. </summary>
	private static AppServiceAvailable m_service_available = null;

	/// <summary> プレイヤーデータ. </summary>
	private static AppUserData m_user_data_instance = null;

	/// <summary> サポートのプレイヤーデータの配列. </summary>
	private static List<AppUserData> m_support_user_data_list_instance = null;

	/// <summary> 対戦相手のプレイヤーデータの配列. </summary>
	private static List<AppUserData> m_opponent_user_data_list_instance = null;

	/// <summary> APIでのフレンド情報結果. </summary>
	private static List<AppUserData> m_search_friend_data_list_instance = null;

	/// <summary> 商品情報. </summary>
	private static List<AppProductData> m_product_data_list_instance = null;

	/// <summary> マイページ情報. </summary>
	private static AppMyPageRequest.Result m_mypage_result_instance = null;

	/// <summary> メッセージユーザー情報リスト. </summary>
	private static List<AppMsgUserData> m_msg_user_list_instance = null;

	/// <summary> メッセージユーザー情報ロード済みフラグ. </summary>
	private static bool m_msg_user_list_loaded = false;

	/// <summary> メッセージユーザー情報リスト件数. </summary>
	private static int m_msg_user_list_cnt = 0;

	/// <summary> 対人のプレイヤー別実績戦績情報 ローカルDB参照用. </summary>
	private static AppPvpResultUserData m_pvp_result_user_data_instance = null;

	/// <summary> 対人のプレイヤー別実績戦績情報 ローカルDB参照用. </summary>
	private static AppAchievementUserData m_pvp_achievement_user_data_instance = null;

	/// <summary> 対人のプレイヤー別実績戦績情報ロード済みフラグ. </summary>
	private static bool m_pvp_user_data_loaded = false;

	/// <summary> 購入履歴. </summary>
	private static List<AppPurchaseHistory> m_purchase_history_list_instance = null;

	/// <summary> BackKeyManager. </summary>
	private static AppBackKey.AppReturn m_back_key_com = null;

	///// <summary> 一時的な参照用データ. </summary>
	private static List<AppAssetVersionMasterData> m_tmp_asset_version_master_data_list = null;
	/// <summary>
	/// Initialize creates both temporary master lists empty, ClearTmpMasterData empties them
	/// together, and their getters hand out the live lists, so callers fill them in place.
	/// </summary>
	private static List<AppBannerMasterData> m_tmp_banner_master_data_list = null;

///// <summary> 通信で変更した参照用データ格納用クラス. </summary>
	private static List<AppUserData> m_com_upd_user_data_list = null;
	/// <summary>
	/// Like the user list above, each insert, update and delete list for diamonds, units,
	/// abilities, pieces and items is created empty in Initialize, handed out live by its getter
	/// and deep-cleared by ClearComChangeData.
	/// </summary>
	private static List<AppDiamondUserData> m_com_upd_diamond_user_data_list = null;
	private static List<AppUnitUserData> m_com_ins_unit_user_data_list = null;
	private static List<AppUnitUserData> m_com_upd_unit_user_data_list = null;
	private static List<AppUnitUserData> m_com_del_unit_user_data_list = null;
	private static List<AppAbilityUserData> m_com_ins_ability_user_data_list = null;
	private static List<AppAbilityUserData> m_com_upd_ability_user_data_list = null;
	private static List<AppAbilityUserData> m_com_del_ability_user_data_list = null;
	private static List<AppPieceUserData> m_com_ins_piece_user_data_list = null;
	private static List<AppPieceUserData> m_com_upd_piece_user_data_list = null;
	private static List<AppPieceUserData> m_com_del_piece_user_data_list = null;
	private static List<AppItemUserData> m_com_ins_item_user_data_list = null;
	private static List<AppItemUserData> m_com_upd_item_user_data_list = null;
	private static List<AppItemUserData> m_com_del_item_user_data_list = null;

	/// <summary> グロースパスからのDeviceToken. (1回取得出来ればいい) </summary>
	private static string m_device_token = string.Empty;

	/// <summary> 起動からの時間計測用. </summary>
	private static Stopwatch m_since_stopwatch = null;

	/// <summary> スリープ復帰までの残り時間. </summary>
	private static float m_sleep_limit_time = 0f;

	///// <summary> 最小限のサーバーから取れないマスターデータを作成する. </summary>
	public static void CreateMinimumMasterData() {
	}

	/// <summary>
	/// シングルトン取得.
	/// </summary>
	/// <returns>インスタンス.</returns>
	public static new AppApplicationManager Instance() {
		// The first call builds the manager; later calls return the stored m_instance unchanged.
		if(m_instance == null) {
			var	obj	= new GameObject("__aeApplicationManager");
			// Keeping the object across scene loads lets the per-frame pumping in Update and the
			// attached components outlive scene changes.
			aeGameObject.DontDeleteOnLoad(obj);

			// The component is attached first and the frame rate set before Initialize, so
			// Initialize finds its own GameObject ready for the components it adds.
			m_instance	= aeGameObject.AddComponent<AppApplicationManager>(obj);
			aeApplication.SetTargetFrameRate(DEFAULT_FRAME_RATE);

			// Initialize runs only from here, once per created manager.
			m_instance.Initialize();
		}
		return (AppApplicationManager)m_instance;
	}

	///// <summary>
	///// 初期化.
	///// </summary>
	public override void Initialize() {
		// SmartBeatBehaviour is added to the manager's own GameObject, so it lives as long as the
		// manager does.
		aeGameObject.AddComponent<SmartBeatBehaviour>( GetGameObject() );

		//初期化
		if (GetComponentObject<AppBackKey.AppReturn>() == null) {
			// The field is assigned only when no AppReturn component is found. Every back key
			// helper below returns false or does nothing while m_back_key_com is null.
			m_back_key_com	= AddComponent<AppBackKey.AppReturn>();
		}
		// Starting the stopwatch here sets the zero point for GetSinceStartUpTime and
		// GetSinceStartUpTimeTicks, which both return 0 until this line runs.
		m_since_stopwatch = Stopwatch.StartNew();

		var manager = aeLocalDb.aeLocalDbManager.GetInstance();
		// The database is opened before ReflectUserDataFromLocalDb runs, because that method reads
		// every user table from it.
		manager.OpenDB(true);
		// Stores what GetCreatedByOpenDb reports for this open. IsInitialDb returns the value, and
		// SetIsInitialDb may overwrite it later.
		m_is_initial_db = manager.GetCreatedByOpenDb();

		// PartyTrackライブラリの初期化処理
		Partytrack.start(0, "PARTYTRACK_APP_KEY");

		// The base initialization runs before the player data objects below are created and filled
		// from the database.
		base.Initialize();

		m_service_available = new AppServiceAvailable();
		m_user_data_instance = new AppUserData();
		// The opponent list is replaced on every initialization. The friend search list is created
		// only when missing, so earlier search results survive a repeated call.
		m_opponent_user_data_list_instance = new List<AppUserData>();
		if (m_search_friend_data_list_instance == null) {
			m_search_friend_data_list_instance = new List<AppUserData>();
		}

		//UserData情報を初期化
		ReflectUserDataFromLocalDb();

		// The tap effect is loaded at most once.
		CreateTapEffect();
		// These three delegates make every animation sequence send its BGM, sound effect and voice
		// cues to the matching aeSoundManager group.
		aeAnimationEngine.ae2DAnimationSequence.SetDefaultBGMFunc(OnBGMPlay);
		aeAnimationEngine.ae2DAnimationSequence.SetDefaultSEFunc(OnSEPlay);
		aeAnimationEngine.ae2DAnimationSequence.SetDefaultVoiceFunc(OnVoicePlay);

		m_tmp_asset_version_master_data_list = new List<AppAssetVersionMasterData>();
		m_tmp_banner_master_data_list = new List<AppBannerMasterData>();

		// Each change list starts empty here, so ClearComChangeData and the getters below find
		// non-null lists after Initialize.
		m_com_upd_user_data_list = new List<AppUserData>();
		m_com_upd_diamond_user_data_list = new List<AppDiamondUserData>();
		m_com_ins_unit_user_data_list = new List<AppUnitUserData>();
		m_com_upd_unit_user_data_list = new List<AppUnitUserData>();
		m_com_del_unit_user_data_list = new List<AppUnitUserData>();
		m_com_ins_ability_user_data_list = new List<AppAbilityUserData>();
		m_com_upd_ability_user_data_list = new List<AppAbilityUserData>();
		m_com_del_ability_user_data_list = new List<AppAbilityUserData>();
		m_com_ins_piece_user_data_list = new List<AppPieceUserData>();
		m_com_upd_piece_user_data_list = new List<AppPieceUserData>();
		m_com_del_piece_user_data_list = new List<AppPieceUserData>();
		m_com_ins_item_user_data_list = new List<AppItemUserData>();
		m_com_upd_item_user_data_list = new List<AppItemUserData>();
		m_com_del_item_user_data_list = new List<AppItemUserData>();

		// Emptying the token means GetDeviceToken returns an empty string until GoGetDeviceToken
		// stores a value.
		m_device_token = string.Empty;
	}

	/// <summary>
	/// Runs when Unity wakes the component. It silences logging before Growthbeat is initialized,
	/// requests a production device token, starts Growthbeat, clears the badge, and sends a Launch
	/// event and the device tags.
	/// </summary>
	protected virtual void Awake() {
		//データプロジェクトID
		string growthPush_dataProject = "GROWTHPUSH_SENDER_ID";
		// Growthbeat に接続する
		Growthbeat.GetInstance().SetLoggerSilent(true);	//デフォルトがtrueで初期化されるため
		Growthbeat.GetInstance().Initialize("GROWTHBEAT_APPLICATION_ID", "GROWTHBEAT_CREDENTIAL_ID");
		GrowthPush.GetInstance().RequestDeviceToken (growthPush_dataProject, GrowthPush.Environment.Production);
		Growthbeat.GetInstance().Start ();
		// Badge 数のリセット
		GrowthPush.GetInstance().ClearBadge();
		GrowthPush.GetInstance().TrackEvent("Launch");
		GrowthPush.GetInstance().SetDeviceTags();

		// The allow_push_notify tag is "1" when the stored push setting is on and "0" otherwise.
		GrowthPush.GetInstance().SetTag( "allow_push_notify", !AppLocalDataContainer.GetInstance().IsOnPush() ? "0" : "1");
		// Sets the asset bundle version master timestamp to the Unix time that the helper computes
		// for the start of the epoch in UTC.
		SetAssetVersionMasterTimestamp(AppModuleDateTimeHelper.GetUnixTimeUtc(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)));

		// Starts the coroutine that polls for the Growth Push device token.
		GrowthPushInitSetting();
	}

	void OnDisable() {
		// Stops Growthbeat whenever the component is disabled, pairing with the Start call in
		// Awake.
		Growthbeat.GetInstance ().Stop ();
	}

	#region Growth Push

	///// <summary>
	///// グロースパスからのDeviceToken取得の初期設定.
	///// </summary>
	public static void GrowthPushInitSetting() {
		// グロースパスのデバイストークン取りに行く.
		aeCoroutine.Execution( GoGetDeviceToken() );
	}

	///// <summary>
	///// グロースパスからのDeviceToken取得.
	///// </summary>
	private static IEnumerator GoGetDeviceToken() {
		// Waiting one frame first lets the rest of startup run before the first attempt.
		yield return null;
		while (string.IsNullOrEmpty(m_device_token)) {
			// ユーザから取れたら終わり.
			if (string.IsNullOrEmpty(AppNetDataContainer.GetInstance().GetSessionId()) == false) {
				// Polling also ends as soon as the network container holds a session id. In that
				// case the token can stay empty.
				break;
			}

			// Android取得.
			try {
				// Asks the Growth Push Android client for its token through JNI. When there is no
				// Java class or the call throws, the exception is caught and ignored, and the loop
				// tries again on the next frame.
				using (var growth_push_client_def = new AndroidJavaClass("com.growthpush.model.Client")) {
					m_device_token = growth_push_client_def.CallStatic<string>("getTokenWithLoad", new object[0]);
				}
			}
			catch {
			}
			// Yielding here limits the poll to one attempt per frame. The loop has no attempt
			// limit.
			yield return null;
		}
		yield break;
	}

	///// <summary>
	///// グロースパスのdevice_token取得.
	///// </summary>
	///// <returns>グロースパスのdevice_token. nullまたは0文字でないならセット済み.</returns>
	public static string GetDeviceToken () {
		// Returns an empty string until the poll stores a token, so callers test the result with
		// string.IsNullOrEmpty.
		return m_device_token;
	}
	#endregion

	///// <summary>
	///// スリープ設定.
	///// </summary>
	///// <param name="sleep">スリープしないかどうか. スリープしない場合は起動中ずっとスリープしない状態になるためご注意ください.</param>
	public static void SetSleepSetting (bool sleep) {
		// Passing false keeps the screen awake at once and zeroes the countdown, which also
		// cancels a pending restore. Passing true does not restore at once. When the timeout is
		// not already SystemSetting, it starts a 5-second countdown, and UpdateSleepSetting
		// restores SystemSetting when that runs out.
		if (sleep == false) {
			// スリープ無効.
			m_sleep_limit_time = 0.0f;
			if (aeScreen.GetSleepTimeout() != SleepTimeout.NeverSleep) {
				aeScreen.SetSleepTimeout(SleepTimeout.NeverSleep);
			}
		}
		else {
			// 元に戻す.
			if (aeScreen.GetSleepTimeout() != SleepTimeout.SystemSetting) {
				// 5秒間はそのままスリープしない.
				m_sleep_limit_time = 5.0f;
			}
		}
	}

	///// <summary>
	///// スリープ管理用.
	///// </summary>
	private static void UpdateSleepSetting() {
		// Update calls this every frame. A zero or negative value means no restore is pending.
		if (m_sleep_limit_time <= 0.0f) {
			return;
		}

		// Frame time counts the delay down. At a steady 0.016 s per frame, the 5-second countdown
		// ends on the 313th frame, because 5 / 0.016 = 312.5 rounds up.
		m_sleep_limit_time -= aeTime.GetDeltaTime();
		if (m_sleep_limit_time <= 0.0f) {
			// The restore happens only once, because the value is now at or below zero and the
			// early return skips every later frame.
			aeScreen.SetSleepTimeout(SleepTimeout.SystemSetting);
		}
	}

	///// <summary>
	///// 決済ファナック初期化完了.
	///// </summary>
	public void	OpenDone( string error, object data )
	{
		// Called when AppPurchaseManager finishes opening. Resetting the counter to 0 makes the
		// integer division pick BNGI0230_a01 for the first purchase.
		m_dbg_purchase_loop_cnt = 0;
		string productID;
		if( m_dbg_purchase_loop_cnt / 5 == 0 ) {
			productID = "BNGI0230_a01";
		}else if( m_dbg_purchase_loop_cnt / 5 == 1 ) {
			productID = "BNGI0230_a02";
		}else{
			productID = "BNGI0230_a03";
		}
		
		AppPurchaseManager.GetInstance().PurchaseProduct(	this, productID, false );
	}
	/// <summary>
	/// 購入完了.
	/// </summary>
	public void	PurchaseProductDone( string error, object data ) {
		// Each completed purchase advances the counter, whatever its error value, and the chain
		// ends once the counter reaches 15.
		m_dbg_purchase_loop_cnt++;
		if( m_dbg_purchase_loop_cnt >= 15 ) {
			// とめる
			return;
		}
		string productID;
		// Integer division by 5 picks the product: counts 1-4 give a01, 5-9 give a02 and 10-14
		// give a03. With the first purchase made from OpenDone, the chain makes 15 purchases in
		// all.
		if( m_dbg_purchase_loop_cnt / 5 == 0 ) {
			productID = "BNGI0230_a01";
		}else if( m_dbg_purchase_loop_cnt / 5 == 1 ) {
			productID = "BNGI0230_a02";
		}else{
			productID = "BNGI0230_a03";
		}
		AppPurchaseManager.GetInstance().PurchaseProduct(	this, productID, false );
	}
	// デバッグ用変数
	private	static	int	m_dbg_purchase_loop_cnt = 0;

	#region 全情報

	///// <summary>
	///// ローカルDBからユーザーデータの復元.
	///// </summary>
	private static void ReflectUserDataFromLocalDb() {
		// Builds one JSON object that holds every user table keyed by table name, then hands it to
		// AppRequestUserTables.UnserializeUserData in a single call.
		var db_manager = aeLocalDb.aeLocalDbManager.GetInstance();
		// The table names come from the keys of the network container's table-date dictionary; its
		// values are not read here.
		var table_date_dict = AppNetDataContainer.GetInstance().GetUserTableDateDict();

		var json = aeJsonData.NewObjectJsonData();
		// Only this dictionary's keys are checked; its strings are notes. Both listed friend
		// tables are left out of the rebuild.
		var ignore_table_date_dict = new Dictionary<string, string>() {
			{"user_friend", "set_ability: が０件の場合に不正 json となるため"},
			{"user_friend_req","set_ability: が０件の場合に不正 json となるため"},
		};

		foreach (var it1 in table_date_dict) {
			var table_name = it1.Key;

			// ユニット情報も使用するので４要素で取得しても、無視しているフィールドがあるので取得しない
			if (ignore_table_date_dict.ContainsKey(table_name)) {
				continue;
			}

			// Every row and column is selected, with no filter, extension or replacement.
			var select_dt = db_manager.Select(null, table_name, null, null, null);

			var row_jsons = aeJsonData.NewArrayJsonData();
			foreach (var it2 in select_dt.Rows) {
				var col_json = aeJsonData.NewObjectJsonData();
				foreach (var it3 in it2) {
					// A column that already holds aeJsonData is stored as is. Other columns go
					// through ConvertFromPrimitiveToJsonData and are dropped when it returns null,
					// so a row object can have fewer keys than the table has columns.
					aeJsonData col_value = it3.Value as aeJsonData;
					if (col_value != null) {
						col_json[it3.Key] = col_value;
					}
					else {
						aeJsonData b = AppDataUtil.ConvertFromPrimitiveToJsonData(it3.Value);
						if (b != null) {
							col_json[it3.Key] = b;
						}
					}
				}
				row_jsons.Add(col_json);
			}

			// A table with no rows still gets an empty array under its name. A table with two rows
			// becomes a two-element array of row objects keyed by column name.
			json[table_name] = row_jsons;
		}
		AppRequestUserTables.UnserializeUserData(json);
	}

	///// <summary>
	///// ローカルDBからユーザーデータの引き抜き.
	///// </summary>
	///// <param name="table_name"> 引き抜いてくるテーブル名.</param>
	///// <param name="where">rawselect文以降のwhere 以外のパラメータはないものとする.</param>
	///// <param name="extension">rawselect文以降のextension　以外のパラメータはないものとする.</param>
	///// <param name="replacement">置換する文字を辞書グループに格納する (ただし where句、extension句に指定した文字のみ置換される).</param>
	///// <returns>取得した行のJSON配列.</returns>
	public static aeJsonData LoadUserDataFromLocalDb(string table_name, string where = null, string extension = null, Dictionary<string, object> replacement = null) {
		// Uses the same row-to-JSON conversion as ReflectUserDataFromLocalDb, but for one table,
		// and returns the array instead of unserializing it. A change to the conversion has to be
		// made in both places.
		var db_manager = aeLocalDb.aeLocalDbManager.GetInstance();
		// where, extension and replacement go unchanged to Select; with all three null, every row
		// of the table is read.
		var select_dt = db_manager.Select(null, table_name, where, extension, replacement);

		var row_jsons = aeJsonData.NewArrayJsonData();
		foreach (var it2 in select_dt.Rows) {
			var col_json = aeJsonData.NewObjectJsonData();
			foreach (var it3 in it2) {
				aeJsonData col_value = it3.Value as aeJsonData;
				if (col_value != null) {
					col_json[it3.Key] = col_value;
				}
				else {
					aeJsonData b = AppDataUtil.ConvertFromPrimitiveToJsonData(it3.Value);
					if (b != null) {
						col_json[it3.Key] = b;
					}
				}
			}
			row_jsons.Add(col_json);
		}
		// When no row matches, an empty JSON array is returned rather than null.
		return row_jsons;
	}

	/// <summary>
	/// ユーザ情報キャッシュクリア.
	/// </summary>
	public static void ClearUserDataCache() {
		// Only the cached data inside each entry is cleared; the lists keep their entries. Lists
		// that were never created are skipped.
		if (m_support_user_data_list_instance != null) {
			for (int i = m_support_user_data_list_instance.Count-1; i >= 0; i--) {
				AppUserData support = m_support_user_data_list_instance[i];
				support.ClearCacheDataWithChildren();
			}
		}
		if (m_opponent_user_data_list_instance != null) {
			for (int i = m_opponent_user_data_list_instance.Count-1; i >= 0; i--) {
				AppUserData opponent = m_opponent_user_data_list_instance[i];
				opponent.ClearCacheDataWithChildren();
			}
		}
		if (m_search_friend_data_list_instance != null) {
			for (int i = m_search_friend_data_list_instance.Count-1; i >= 0; i--) {
				AppUserData search_friend = m_search_friend_data_list_instance[i];
				search_friend.ClearCacheDataWithChildren();
			}
		}

		if (m_msg_user_list_instance != null) {
			for (int i = m_msg_user_list_instance.Count-1; i >= 0; i--) {
                AppMsgUserData msg_user = m_msg_user_list_instance[i];
				msg_user.ClearCacheData();
			}
		}

		if (m_pvp_result_user_data_instance != null) {
			m_pvp_result_user_data_instance.ClearCacheData();
		}

		if (m_pvp_achievement_user_data_instance != null) {
			m_pvp_achievement_user_data_instance.ClearCacheData();
		}

		// The player data is used without a null check, so this must not run before Initialize.
		m_user_data_instance.ClearCacheDataWithChildren();
	}
	#endregion

	#region アクセスメソッド
	///// <summary>
	///// サービス利用可能.
	///// </summary>
	///// <returns></returns>
	public static AppServiceAvailable GetServiceAvailable() {
		// Null until Initialize creates it.
		return m_service_available;
	}

	/// <summary>
	/// プレイヤーデータ.
	/// </summary>
	/// <returns>プレイヤーデータ.</returns>
	public static AppUserData GetUserDataInstance() {
		return m_user_data_instance;
	}

	///// <summary>
	///// サポートプレイヤーデータ.
	///// </summary>
	///// <returns>サポートプレイヤーデータ.</returns>
	public static List<AppUserData> GetSupportUserDataListInstance() {
		// Created on first request rather than in Initialize, so this getter never returns null.
		if (m_support_user_data_list_instance == null) {
			m_support_user_data_list_instance = new List<AppUserData>();
		}

		return m_support_user_data_list_instance;
	}

	///// <summary>
	///// 対戦相手プレイヤーデータ.
	///// </summary>
	///// <returns>対戦相手プレイヤーデータ.</returns>
	public static List<AppUserData> GetOpponentUserDataListInstance() {
		// Unlike the support list, this list is not created on demand; it is null until Initialize
		// runs.
		return m_opponent_user_data_list_instance;
	}

	/// <summary>
	/// 購入履歴データ.
	/// </summary>
	/// <returns>購入履歴データ.</returns>
	public static List<AppPurchaseHistory> GetPurchaseHistoryListInstance() {
		// Created on first request, like the support list, so the result is never null.
		if (m_purchase_history_list_instance == null) {
			m_purchase_history_list_instance = new List<AppPurchaseHistory>();
		}

		return m_purchase_history_list_instance;
	}
	#endregion

	#region 概要
	/// <summary>
	/// アプリ設定.
	/// </summary>
	protected override void Prepare()
	{
		// Runs the base preparation first, then registers the cache directories, then loads stored
		// settings, then network data and the install time.
		base.Prepare();

		aeResource.AddCacheDirectory(Environment.GetResouceCaches());
		aeGameObjectCache.AddCacheDirectory(Environment.GetGameObjectCaches());

		// ローカルデータ(Key Value Storage) をロード
		if(AppLocalDataContainer.GetInstance().LoadData() == false) {
			// When loading stored settings fails, the container's current values are saved, so a
			// later load has data to read.
			AppLocalDataContainer.GetInstance().SaveData();
		}
		// Bgm/Se/Voiceの音量設定.
		aeSoundManager.GetBGM().SetGroupVolumeRate(AppLocalDataContainer.GetInstance().GetBGMVolume());
		// Volumes are applied after the load above, so the stored rates, not defaults, reach the
		// sound groups.
		aeSoundManager.GetSE().SetGroupVolumeRate(AppLocalDataContainer.GetInstance().GetSEVolume());
		aeSoundManager.GetVoice().SetGroupVolumeRate(AppLocalDataContainer.GetInstance().GetVoiceVolume());

		// ローカルデータのお知らせ欄表示状態をロード
		if(AppNewmarkDataContainer.GetInstance().LoadData() == false) {
			// The same load-or-save step runs for the notice display state.
			AppNewmarkDataContainer.GetInstance().SaveData();
		}

		// Network data has to be loaded before the install time is read on the next line.
		AppNetDataContainer.GetInstance().LoadDbNetData();
		string	installed_time = AppNetDataContainer.GetInstance().GetInstallDateTime();
		// An empty install time marks a first run. It is filled from the presumed server time in
		// yyyy-MM-dd HH:mm:ss form and an install event is sent, so launches that find a stored
		// value skip both steps.
		if (installed_time.Length	<= 0) {
			installed_time	= AppNetDataContainer.GetInstance().GetPresumedServerTime().ToString("yyyy-MM-dd HH:mm:ss");
			AppNetDataContainer.GetInstance().SetInstallDateTime(installed_time);
			GrowthPush.GetInstance().TrackEvent ("install");
		}
	}
	/// <summary>
	/// タップエフェクト生成
	/// </summary>
	/// <returns>なし</returns>
	private static void CreateTapEffect() {
		// The effect root is loaded at most once and kept across scene loads, so VisibleTapEffect
		// can reach it from any scene.
		if(m_tap_effect_root_obj == null) {
			// プレイヤーボタンタップ時エフェクト
			m_tap_effect_root_obj = aeResource.Load<GameObject>("Prefabs/UI/effectRoot", true);
			aeGameObject.DontDeleteOnLoad(m_tap_effect_root_obj);
		}
	}

	///// <summary>
	///// エフェクト表示切り替え.
	///// </summary>
	///// <param name="flag">表示するかどうか</param>
	public static void VisibleTapEffect(bool flag) {
		// Does nothing until CreateTapEffect has loaded the root.
		if(m_tap_effect_root_obj != null) {
			// フラグがOFFなら即座に止める
			if(!flag) {
				// When hiding, the first AppEffectComponent on the root is told to stop showing
				// before the root is deactivated. Any further components on the same object are
				// not called.
				AppEffectComponent[] stop = aeGameObject.GetComponents<AppEffectComponent>(m_tap_effect_root_obj);
				if(stop != null && stop.Length >= 1) {
					stop[0].OffVisible();
				}
			}
			aeGameObject.SetActive(m_tap_effect_root_obj, flag);
		}
	}

	/// <summary>
	/// Button events are dispatched before the base update. Then the asset bundle, sound, HTTP,
	/// sequencer and purchase managers run, and the sleep countdown advances last.
	/// </summary>
	protected override void Update()
	{
		AppButtonEventManager.Instance().Execution();
		base.Update();

		AppAssetBundleManager.GetInstance().Execution();

		aeSoundManager.Execution();
		aeHttpRequestManager.GetInstance().Execution();
		AppHttpSequencer.GetInstance().Execution();
		AppPurchaseManager.GetInstance().Execution();

		UpdateSleepSetting();
	}

	/// <summary>
	/// レベルが読み込まれた.
	/// </summary>
	protected override void OnLevelWasLoaded(int lv)
	{
		// The scene, effect and layer managers learn of the scene change before the base handler
		// runs.
		aeSceneManager.GetInstance().OnSceneLoadCompleted();
		aeEffectManager.OnChangeScene();
		aeLayerManager.OnSenseChange();
		base.OnLevelWasLoaded(lv);

		// Background asset bundle loading is off only while the loaded scene is named Battle, and
		// it is switched back on for any other scene.
		AppAssetBundleManager.GetInstance().SetUseBackGround(aeApplication.GetLoadedLevelName() != "Battle");
	}

	/// <summary>
	/// Bgm再生委譲.
	/// </summary>
	private void OnBGMPlay(string sound_name, float fate_time) {
		aeSoundManager.GetBGM().ChangePlay(sound_name, fate_time);
	}

	/// <summary>
	/// Se再生委譲.
	/// </summary>
	private void OnSEPlay(string sound_name) {
		aeSoundManager.GetSE().Play(sound_name);
	}

	/// <summary>
	/// Voice再生委譲.
	/// </summary>
	private void OnVoicePlay(string sound_name) {
		aeSoundManager.GetVoice().Play(sound_name);
	}
	#endregion

	#region API情報
	/// <summary>
	/// フレンドAPI取得結果から、APIの結果を設定する.
	/// </summary>
	/// <param name="search_friend_user_data">フレンドAPIデータ.</param>
	public static void SetFriendAPIResultUserDataInstance(AppUserData[] search_friend_user_data) {
		// Replaces the whole result set. The list comes from Initialize, so this must not run
		// before it, and a null array makes AddRange throw.
		m_search_friend_data_list_instance.Clear();
		m_search_friend_data_list_instance.AddRange(search_friend_user_data);
	}

	/// <summary>
	/// フレンドAPI取得結果を取得する.
	/// </summary>
	/// <returns>フレンドAPI取得結果.</returns>
	public static AppUserData[] GetFriendAPIResultUserDataInstance() {
		// ToArray returns a new array, so callers cannot change the stored list through it, though
		// the AppUserData objects themselves are shared.
		return m_search_friend_data_list_instance.ToArray();
	}

	/// <summary>
	/// 商品情報設定.
	/// </summary>
	/// <param name="product_data_list">商品配列.</param>
	public static void SetProductDataListInstance( AppProductData[] product_data_list ) {
		// The first call creates the list, and each call replaces its previous contents.
		if (m_product_data_list_instance == null) {
			m_product_data_list_instance = new List<AppProductData>();
		}

		m_product_data_list_instance.Clear();
		m_product_data_list_instance.AddRange(product_data_list);
	}

	/// <summary>
	/// 商品情報取得.
	/// </summary>
	/// <returns>商品情報.</returns>
	public static AppProductData[] GetProductDataListInstance() {
		// Only SetProductDataListInstance creates the list, so calling this before any set throws.
		// The returned array is a copy.
		return m_product_data_list_instance.ToArray();
	}

	///// <summary>
	///// 一時的な参照用データクリア.
	///// </summary>
	public static void ClearTmpMasterData() {
		// Both lists come from Initialize and are cleared rather than replaced, so references
		// handed out earlier stay valid and see empty lists.
		m_tmp_asset_version_master_data_list.Clear();		// AssetのVersionマスターデータ.
		m_tmp_banner_master_data_list.Clear();		// 吹き出しのマスターデータ.
	}

	///// <summary>
	///// 一時的な参照用データ取得.
	///// </summary>
	/// <returns>AssetのVersionマスターデータ</returns>
	public static List<AppAssetVersionMasterData> GetTmpAssetVersionMasterDataList() {
		return m_tmp_asset_version_master_data_list;
	}

	public static List<AppBannerMasterData> GetTmpBannerMasterDataList() {
		return m_tmp_banner_master_data_list;
	}

	/// <summary>
	/// 通信で変更した参照用データクリア.
	/// </summary>
	public static void ClearComChangeData() {
		// Each list is deep-cleared through SafeDeepClearData rather than replaced, so the live
		// references returned by the getters below stay valid.
		if (m_com_upd_user_data_list != null) {
			AppDataUtil.SafeDeepClearData(m_com_upd_user_data_list);
		}
		if (m_com_upd_diamond_user_data_list != null) {
			AppDataUtil.SafeDeepClearData(m_com_upd_diamond_user_data_list);
		}
		if (m_com_ins_unit_user_data_list != null) {
			AppDataUtil.SafeDeepClearData(m_com_ins_unit_user_data_list);
		}
		if (m_com_upd_unit_user_data_list != null) {
			AppDataUtil.SafeDeepClearData(m_com_upd_unit_user_data_list);
		}
		if (m_com_del_unit_user_data_list != null) {
			AppDataUtil.SafeDeepClearData(m_com_del_unit_user_data_list);
		}
		if (m_com_ins_ability_user_data_list != null) {
			AppDataUtil.SafeDeepClearData(m_com_ins_ability_user_data_list);
		}
		if (m_com_upd_ability_user_data_list != null) {
			AppDataUtil.SafeDeepClearData(m_com_upd_ability_user_data_list);
		}
		if (m_com_del_ability_user_data_list != null) {
			AppDataUtil.SafeDeepClearData(m_com_del_ability_user_data_list);
		}
		if (m_com_ins_piece_user_data_list != null) {
			AppDataUtil.SafeDeepClearData(m_com_ins_piece_user_data_list);
		}
		if (m_com_upd_piece_user_data_list != null) {
			AppDataUtil.SafeDeepClearData(m_com_upd_piece_user_data_list);
		}
		if (m_com_del_piece_user_data_list != null) {
			AppDataUtil.SafeDeepClearData(m_com_del_piece_user_data_list);
		}
		if (m_com_ins_item_user_data_list != null) {
			AppDataUtil.SafeDeepClearData(m_com_ins_item_user_data_list);
		}
		if (m_com_upd_item_user_data_list != null) {
			AppDataUtil.SafeDeepClearData(m_com_upd_item_user_data_list);
		}
		if (m_com_del_item_user_data_list != null) {
			AppDataUtil.SafeDeepClearData(m_com_del_item_user_data_list);
		}
	}

	/// <summary>
	/// 通信で変更したプレイヤー参照用データ取得.
	/// </summary>
	/// <returns>通信で変更したプレイヤー参照用データ格</returns>
	public static List<AppUserData> GetComUpdUserDataList() {
		return m_com_upd_user_data_list;
	}

	/// <summary>
	/// 通信で変更した保有ダイヤ数データ取得.
	/// </summary>
	/// <returns>通信で変更した保有ダイヤ数データ</returns>
	public static List<AppDiamondUserData> GetComUpdDiamondUserDataList() {
		return m_com_upd_diamond_user_data_list;
	}

	/// <summary>
	/// 通信で変更した実態付きユニット参照用データ取得.
	/// </summary>
	/// <returns>通信で変更した実態付きユニット参照用データ</returns>
	public static List<AppUnitUserData> GetComInsUnitUserDataList() {
		// The Ins, Upd and Del lists keep changes apart by kind, and each getter returns its live
		// list.
		return m_com_ins_unit_user_data_list;
	}

	/// <summary>
	/// 通信で変更した実態付きユニット参照用データ取得.
	/// </summary>
	/// <returns>通信で変更した実態付きユニット参照用データ</returns>
	public static List<AppUnitUserData> GetComUpdUnitUserDataList() {
		return m_com_upd_unit_user_data_list;
	}

	/// <summary>
	/// 通信で変更した実態付きユニット参照用データ取得.
	/// </summary>
	/// <returns>通信で変更した実態付きユニット参照用データ</returns>
	public static List<AppUnitUserData> GetComDelUnitUserDataList() {
		return m_com_del_unit_user_data_list;
	}

	/// <summary>
	/// 通信で変更した実態付き特殊装備参照用データ取得.
	/// </summary>
	/// <returns>通信で変更した実態付き特殊装備参照用データ</returns>
	public static List<AppAbilityUserData> GetComInsAbilityUserDataList() {
		return m_com_ins_ability_user_data_list;
	}

	/// <summary>
	/// 通信で変更した実態付き特殊装備参照用データ取得.
	/// </summary>
	/// <returns>通信で変更した実態付き特殊装備参照用データ</returns>
	public static List<AppAbilityUserData> GetComUpdAbilityUserDataList() {
		return m_com_upd_ability_user_data_list;
	}

	/// <summary>
	/// 通信で変更した実態付き特殊装備参照用データ取得.
	/// </summary>
	/// <returns>通信で変更した実態付き特殊装備参照用データ</returns>
	public static List<AppAbilityUserData> GetComDelAbilityUserDataList() {
		return m_com_del_ability_user_data_list;
	}

	/// <summary>
	/// 通信で変更した実態付ピースユニット参照用データ取得.
	/// </summary>
	/// <returns>通信で変更した実態付ピースユニット参照用データ</returns>
	public static List<AppPieceUserData> GetComInsPieceUserDataList() {
		return m_com_ins_piece_user_data_list;
	}

	/// <summary>
	/// 通信で変更した実態付ピースユニット参照用データ取得.
	/// </summary>
	/// <returns>通信で変更した実態付ピースユニット参照用データ</returns>
	public static List<AppPieceUserData> GetComUpdPieceUserDataList() {
		return m_com_upd_piece_user_data_list;
	}

	/// <summary>
	/// 通信で変更した実態付ピースユニット参照用データ取得.
	/// </summary>
	/// <returns>通信で変更した実態付ピースユニット参照用データ</returns>
	public static List<AppPieceUserData> GetComDelPieceUserDataList() {
		return m_com_del_piece_user_data_list;
	}

	/// <summary>
	/// 通信で変更した実態付アイテム参照用データ取得.
	/// </summary>
	/// <returns>通信で変更した実態付アイテム参照用データ</returns>
	public static List<AppItemUserData> GetComInsItemUserDataList() {
		return m_com_ins_item_user_data_list;
	}

	/// <summary>
	/// 通信で変更した実態付アイテム参照用データ取得.
	/// </summary>
	/// <returns>通信で変更した実態付アイテム参照用データ</returns>
	public static List<AppItemUserData> GetComUpdItemUserDataList() {
		return m_com_upd_item_user_data_list;
	}

	/// <summary>
	/// 通信で変更した実態付アイテム参照用データ取得.
	/// </summary>
	/// <returns>通信で変更した実態付アイテム参照用データ</returns>
	public static List<AppItemUserData> GetComDelItemUserDataList() {
		return m_com_del_item_user_data_list;
	}
	#endregion

	#region その他

	/// <summary>
	/// 対象プレイヤーがフレンドかどうか.
	/// </summary>
	public static bool IsFriend(AppUserData user_data) {
		// Matches by user id against the player's friend list with a linear scan. A null or empty
		// friend list gives false.
		var user_friends = m_user_data_instance.GetFriendList();
		if (user_friends != null) {
			for (int i = 0; i < user_friends.Count; i++) {
				// user_data is read on every comparison, so a null argument throws once the friend
				// list has an entry.
				if (user_friends[i].GetUserId() == user_data.GetUserId()) {
					// ID一致
					return true;
				}
			}
		}

		return false;
	}
	/// <summary>
	/// マイページ情報.
	/// </summary>
	/// <param name="mypage_result_instance">HTTPリクエスト結果マイページ情報.</param>
	public static void SetMyPageResultInstance(AppMyPageRequest.Result mypage_result_instance) {
		m_mypage_result_instance = mypage_result_instance;
	}

	/// <summary>
	/// マイページ情報の取得.
	/// </summary>
	/// <returns>マイページ情報.</returns>
	public static AppMyPageRequest.Result GetMyPageResultInstance() {
		return m_mypage_result_instance;
	}

	/// <summary>
	/// メッセージユーザー情報リスト生成.
	/// </summary>
	/// <returns>状態.</returns>
	public static List<AppMsgUserData> LoadMsgUserListInstance() {
		// Reads every row of the user_msg table, with no filter.
		const string table_name = "user_msg";
		aeJsonData select_dt = LoadUserDataFromLocalDb(table_name);

		// An existing list object is reused, so references taken earlier from
		// GetMsgUserListInstance see the reloaded entries.
		var msg_user_list = m_msg_user_list_instance;
		if (msg_user_list == null) {
			msg_user_list = new List<AppMsgUserData>();
			m_msg_user_list_instance = msg_user_list;
		}

		// Old entries are deep-cleared before the rebuild, so no message user from an earlier load
		// remains.
		AppDataUtil.SafeDeepClearData(msg_user_list);

		// Builds one AppMsgUserData per row, in row order. Each is unserialized with
		// eMustExists.True and then filled from master data, so three rows give three entries.
		for (int i = 0; i < AppDataUtil.GetSafeCount(select_dt); i++) {
			var msg_user = new AppMsgUserData();
			msg_user.UnserializeFrom(select_dt[i] as IDictionary, AppDataConst.eMustExists.True);
			msg_user.ReflectFromMasterData();

			msg_user_list.Add(msg_user);
		}

		// The loaded flag is set even when the table is empty.
		m_msg_user_list_loaded = true;
		return m_msg_user_list_instance;
	}

	/// <summary>
	/// メッセージユーザー情報リストをアンロードする.
	/// </summary>
	/// <returns>状態.</returns>
	public static void UnloadMsgUserListInstance() {
		// The list object stays in place but empty, and the loaded flag returns to false.
		AppDataUtil.SafeDeepClearData(m_msg_user_list_instance);
		m_msg_user_list_loaded = false;
	}

	///// <summary>
	///// 対人のメッセージユーザー情報の設定.
	///// </summary>
	///// <paramname="msg_user_list_instance">プレイヤー別対戦成績情報リスト.</param>
	public static void SetMsgUserListInstance(List<AppMsgUserData> msg_user_list_instance) {
		// Replaces the reference without touching the loaded flag or the separate count.
		m_msg_user_list_instance = msg_user_list_instance;
	}

	///// <summary>
	///// 対人のメッセージユーザー情報の取得.
	///// </summary>
	///// <returns>プレイヤー別対戦成績情報リスト.</returns>
	public static List<AppMsgUserData> GetMsgUserListInstance() {
		return m_msg_user_list_instance;
	}

	/// <summary>
	/// 対人のメッセージユーザー情報ロード済みフラグを取得する.
	/// </summary>
	/// <returns>状態.</returns>
	public static bool GetMsgUserListLoaded() {
		return m_msg_user_list_loaded;
	}

	///// <summary>
	///// 対人のメッセージユーザー情報リスト件数の設定.
	///// </summary>
	///// <paramname="msg_user_list_instance">プレイヤー別対戦成績情報リスト.</param>
	public static void SetMsgUserListCnt(int msg_user_list_cnt) {
		// The count is stored as given; it is not derived from the list's length.
		m_msg_user_list_cnt = msg_user_list_cnt;
	}

	/// <summary>
	/// 対人のメッセージユーザー情報リスト件数の取得.
	/// </summary>
	/// <returns>プレイヤー別対戦成績情報リスト.</returns>
	public static int GetMsgUserListCnt() {
		return m_msg_user_list_cnt;
	}

	///// <summary>
	///// ローカルDBから対人の実績戦績情報リストの引き抜き.
	///// </summary>
	public static void LoadPvpUserDataInstance() {
		// Fills two cached objects from the local database: the player's PvP result row and the
		// achievement row of the PvP category.
		const string table_name = "user_pvp_result";

		// 対人の実績戦績情報取得
		aeJsonData select_dt = LoadUserDataFromLocalDb(table_name);
		if (m_pvp_result_user_data_instance == null) {
			m_pvp_result_user_data_instance = new AppPvpResultUserData();
		}
		// Clearing before the optional unserialize means an empty table leaves a cleared object
		// instead of old values.
		m_pvp_result_user_data_instance.Clear();
		if (AppDataUtil.GetSafeCount(select_dt) > 0) {
			// Only the first row is used, and any further rows are ignored.
			m_pvp_result_user_data_instance.UnserializeFrom(select_dt[0] as IDictionary, AppDataConst.eMustExists.True);
		}

		// 実績
		const string table_name2 = "user_achievement";
		// The clause is built by string concatenation, so a category id of 3 gives category_id=3.
		string where = "category_id=" + AppModuleConstHelper.GetPvPCatId();
		aeJsonData select_dt2 = LoadUserDataFromLocalDb(table_name2, where);
		if (m_pvp_achievement_user_data_instance == null) {
			m_pvp_achievement_user_data_instance = new AppAchievementUserData();
		}
		m_pvp_achievement_user_data_instance.Clear();
		if (AppDataUtil.GetSafeCount(select_dt2) > 0) {
			// As above, only the first matching achievement row is unserialized.
			m_pvp_achievement_user_data_instance.UnserializeFrom(select_dt2[0] as IDictionary, AppDataConst.eMustExists.True);
		}

		// The loaded flag is set even when both tables are empty.
		m_pvp_user_data_loaded = true;
	}

	///// <summary>
	///// ローカルDBから対人の実績戦績情報をアンロードする.
	///// </summary>
	public static void UnloadPvpUserDataInstance() {
		// Keeps both objects but clears them. Objects that were never created are skipped.
		if (m_pvp_result_user_data_instance != null) {
			m_pvp_result_user_data_instance.Clear();
		}
		if (m_pvp_achievement_user_data_instance != null) {
			m_pvp_achievement_user_data_instance.Clear();
		}
		m_pvp_user_data_loaded = false;
	}

	///// <summary>
	///// 対人のプレイヤー別実績戦績情報の設定.
	///// </summary>
	///// <paramname="pvp_result_user_data_instance">プレイヤー別対人戦績情報.</param>
	public static void SetPvpResultUserDataInstance(AppPvpResultUserData pvp_result_user_data_instance) {
		// Replaces the reference without changing the loaded flag.
		m_pvp_result_user_data_instance = pvp_result_user_data_instance;
	}

///// <summary>
	///// 対人のプレイヤー別実績戦績情報の取得.
	///// </summary>
	///// <returns>プレイヤー別対人戦績情報.</returns>
	public static AppPvpResultUserData GetPvpResultUserDataInstance() {
		return m_pvp_result_user_data_instance;
	}

	/// <summary>
	/// 対人のプレイヤー別パーツユニット別所持情報の設定.
	/// </summary>
	/// <param name="pvp_achievement_user_data_instance">プレイヤー別パーツユニット別所持情報.</param>
	public static void SetPvpAchievementUserDataInstance(AppAchievementUserData pvp_achievement_user_data_instance) {
		m_pvp_achievement_user_data_instance = pvp_achievement_user_data_instance;
	}

	/// <summary>
	/// 対人のプレイヤー別実績戦績情報の取得.
	/// </summary>
	/// <returns>プレイヤー別パーツユニット別所持情報.</returns>
	public static AppAchievementUserData GetPvpAchievementUserDataInstance() {
		return m_pvp_achievement_user_data_instance;
	}

	/// <summary>
	/// 対人の実績戦績情報ロード済みフラグを取得する.
	/// </summary>
	/// <returns>状態.</returns>
	public static bool GetPvpUserDataLoaded() {
		return m_pvp_user_data_loaded;
	}

	///// <summary>
	///// 起動してからの時間.
	///// </summary>
	///// <returns>秒表記の時間( float? ).</returns>
	public static float GetSinceStartUpTime() {
		// Returns 0 until Initialize starts the stopwatch, and elapsed seconds as a float after
		// that.
		if (m_since_stopwatch == null) {
			return 0.0f;
		}
		return (float)m_since_stopwatch.Elapsed.TotalSeconds;
	}

	///// <summary>
	///// 起動してからの時間.
	///// </summary>
	///// <returns>ナノ秒表記の時間( long? ).</returns>
	public static long GetSinceStartUpTimeTicks() {
		if (m_since_stopwatch == null) {
			return 0;
		}
		// ElapsedTicks counts raw Stopwatch timer ticks, whose length depends on
		// Stopwatch.Frequency; dividing by Stopwatch.Frequency gives seconds.
		return m_since_stopwatch.ElapsedTicks;
	}

	/// <summary>
	/// 通常のBackKey受付処理（コールバック）の登録 ... シーン迷子防止用のフェイルセーフ＋コルーチン利用してない場合
	/// </summary>
	public static bool RegistBackKeyCallback(AppBackKey.eProcessPriId id, AppBackKey.OnBackKey prg) {
		// Returns false when no back key component is stored; otherwise it registers the callback
		// under id and returns true.
		if (m_back_key_com == null) {
			return false;
		}
		m_back_key_com.RegistCallback(id, prg);
		return true;
	}
	/// <summary>
	/// ボタンによるBackKey受付処理の登録
	/// <param name="isMost">.....	ステータス制御に優先的に利用する場合はtrue(AppIcon系の遊び防止はfalseでOKでしょ)</param>
	/// <param name="gpPri">..... isMost指定時の優先制御を行う(高い方が優先)</param>
	/// </summary>
	public static bool RegistBackKeyCallbackButton(AppBackKey.eProcessPriId id, bool isMost, int gpPri, GameObject obj) {
		if (m_back_key_com == null) {
			return false;
		}
		// Unlike the plain registration, this returns the component's own result.
		return m_back_key_com.RegistCallbackButton(id, isMost, gpPri, obj);
	}

	/// <summary>
	/// 通常のBackKey受付処理（コールバック）の登録解除
	/// </summary>
	public static bool ReleaseBackKeyCallback(AppBackKey.eProcessPriId id) {
		if (m_back_key_com == null) {
			return false;
		}
		m_back_key_com.ReleaseCallback(id);
		return true;
	}

	/// <summary>
	/// BackKey有効/無効設定
	/// </summary>
	public static void SetActiveBackKey(bool status) {
		if (m_back_key_com == null) {
			return;
		}
		// SetActiveProcess switches handling inside the component. SetActiveBackKeyComponent below
		// toggles the component's enabled flag instead.
		m_back_key_com.SetActiveProcess(status);
	}

	/// <summary>
	/// 通常のBackKey受付処理（コールバック）の強制リセット
	/// </summary>
	public static void ResetBackKeyCallback() {
		if (m_back_key_com == null) {
			return;
		}
		// This overload resets every registration; the array overload passes only the listed ids.
		m_back_key_com.Reset();
	}
	/// <summary>
	/// 通常のBackKey受付処理（コールバック）の指定リセット
	/// </summary>
	public static void ResetBackKeyCallback(AppBackKey.eProcessPriId[] list) {
		if (m_back_key_com == null) {
			return;
		}
		m_back_key_com.Reset(list);
	}

	/// <summary>
	/// 通常のBackKey受付処理（コールバック）の登録状態取得
	/// </summary>
	public static bool IsActiveBackKeyCallback() {
		if (m_back_key_com == null) {
			return false;
		}
		return m_back_key_com.IsActiveProcess();
	}

	/// <summary>
	/// BackKeyのコンポーネント有効/無効設定
	/// </summary>
	public static void SetActiveBackKeyComponent(bool status) {
		if (m_back_key_com == null) {
			return;
		}
		// Sets the component's enabled flag directly.
		m_back_key_com.enabled = status;
	}

	/// <summary>
	/// AssetバージョンマスタータイムスタンプのSet
	/// </summary>
	public static void SetAssetVersionMasterTimestamp(long asset_version_master_timestamp) {
		// Forwards to AppAssetBundleManager; Awake calls it once at startup.
		AppAssetBundleManager.SetAssetBundleVerMasterTimestamp(asset_version_master_timestamp);
	}

	/// <summary>
	/// タイムスタンプ管理対象のマスターか.
	/// </summary>
	public static string[] TIMESTAMP_TARGET_MASTERS = new string[]
	{
		"constant_event",
	};

	/// <summary>
	/// Compares exactly and case-sensitively against each listed name, stopping at the first hit. A
	/// null name gives false, and with the single entry only constant_event matches.
	/// </summary>
	public static bool IsTimestampTargetMaster(string table_name) {
		bool result = false;
		for (int i = 0; i < TIMESTAMP_TARGET_MASTERS.Length; i++)
		{
			if (TIMESTAMP_TARGET_MASTERS[i].Equals(table_name))
			{
				result = true;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// マスターデータタイムスタンプ辞書のGet
	/// </summary>
	private static Dictionary<string, long> s_master_timestamp_dict = new Dictionary<string, long>();

	public static Dictionary<string, long> GetMasterTimestampDict() {
		// Returns the live dictionary, so callers add and update timestamps in place.
		return s_master_timestamp_dict;
	}

	/// <summary>
	/// マスターデータタイムスタンプのGet
	/// </summary>
	public static long GetMasterTimestamp(string table_name, out bool is_stored)
	{
		// An absent table returns 0 with is_stored set to false, which lets callers tell a missing
		// entry from a stored 0. A null table_name makes ContainsKey throw.
		long time_stamp = 0;
		if (s_master_timestamp_dict.ContainsKey(table_name))
		{
			is_stored = true;
			time_stamp = s_master_timestamp_dict[table_name];
		}
		else
		{
			is_stored = false;
		}
		return time_stamp;
	}

	/// <summary>
	/// ローカルDBが初期状態か.
	/// </summary>
	public static bool IsInitialDb() {
		return m_is_initial_db;
	}

	/// <summary>
	/// ローカルDBが初期状態かの設定.
	/// </summary>
	public static void SetIsInitialDb(bool is_initial_db) {
		m_is_initial_db = is_initial_db;
	}

	/// <summary> ローカルDBが初期状態かどうか. </summary>
	private static bool m_is_initial_db = false;

	#endregion # その他

	#region ユーザデータ同期 (AppUserDataRequest / AppUserDiffDataRequest)

	/// <summary> プレイヤー情報のローカルDBテーブル名 </summary>
	public const string APP_USER_DATA_TABLENAME_USER = AppRequestUserTables.s_user_param;
	/// <summary> プレイヤーステータス情報のローカルDBテーブル名(プレイヤー情報と同じレコードに持つ) </summary>
	public const string APP_USER_DATA_TABLENAME_STATUS = AppRequestUserTables.s_user_param;
	/// <summary> キャラクター所持情報のローカルDBテーブル名 </summary>
	public const string APP_USER_DATA_TABLENAME_UNIT = AppRequestUserTables.s_user_unit;
	/// <summary> アビリティ所持情報のローカルDBテーブル名 </summary>
	public const string APP_USER_DATA_TABLENAME_ABILITY = AppRequestUserTables.s_user_ability;

	/// <summary>
	/// ユーザデータ同期後のリソースマネージャー: アセットバンドル管理(AppAssetBundleManager)を用意する.
	/// </summary>
	public class ResManager {
		/// <summary> アセットバンドル管理を作る(初回のみ). </summary>
		public void Init() {
			// Calling GetInstance is enough to create the asset bundle manager on first use.
			AppAssetBundleManager.GetInstance();
		}
		/// <summary> 初期化中か. Init は同期で済むので常に false. </summary>
		public bool IsInitializing() {
			// Always false, because Init has finished by the time it returns.
			return false;
		}
	}

	/// <summary>
	/// One shared instance, created when the class's static fields are initialized.
	/// </summary>
	private static ResManager m_res_manager = new ResManager();

	/// <summary>
	/// リソースマネージャー.
	/// </summary>
	public static ResManager GetResManager() {
		return m_res_manager;
	}

	/// <summary>
	/// インスタンスデータ(プレイヤーデータ・ユニット・アビリティ等)にマスターデータを反映する.
	/// </summary>
	public static void InitInstanceData() {
		// Applies master data to the user data that was unserialized earlier, for example by
		// ReflectUserDataFromLocalDb during Initialize.
		AppRequestUserTables.ReflectFromMasterDataAfterUnserializeUserData();
	}

	/// <summary>
	/// インスタンスデータの初期化中か. InitInstanceData は同期で済むので常に false.
	/// </summary>
	public static bool IsInitializingInstanceData() {
		// Always false, because InitInstanceData finishes before it returns.
		return false;
	}

	#endregion
}
