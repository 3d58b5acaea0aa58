/*
 * Serves the game's downloadable bundles through a single instance of this aeAssetBundleManager
 * subclass. The Request helpers turn master data or file names into a category prefix plus id,
 * build a URL with MakeAssetBundleLoadUrl, pick a version from the asset version master, and
 * register the request with the base class under a cache category index. The overridden hooks
 * OnStart, Execution, OnFinish and OnError drive a progress indicator from the base loader lists
 * and m_flag. On errors they either retry failed loaders or point some of them at a fixed 9999
 * bundle of the same category. LumpDownload walks the asset version master, collects bundles whose
 * version is not cached, and fetches them one at a time from a coroutine before invoking the
 * caller's callback. Versions are read lazily into a static name-to-version map that is cleared
 * whenever the master timestamp is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using aeUnityEngine;
using aeHash;

/// <summary>
/// GetInstance creates the single instance and the static version map m_asset_data_list; members
/// that read that map, such as GetVersion, DownLoadList and Reset, depend on it having run first.
/// </summary>
public class AppAssetBundleManager : aeAssetBundleManager
{
	/// <summary>
	/// インジゲータを表示する設定 カウント
	/// </summary>
	protected const float	SHOW_INDICATOR_WINDOW			= 3.0f;		// 3秒以上経過したらインジゲータを表示する

	/// <summary>
	/// Passed through aeMD5.ConvertToString as the first path segment of every URL built by
	/// MakeAssetBundleLoadUrl, so changing it changes every URL, including the ones handed to the
	/// cache checks.
	/// </summary>
	private const string	VERSION							= "4.6.6";	// アセットVERSION(このVERSION違うとアセットを探しに行かない！)

	/// <summary>
	/// アセットバンドルファイル名 カテゴリ種別
	/// </summary>
	protected const string	ASSET_TYPE_UNIT					= "C";		// C
	/// <summary>
	/// Shares its first letter with ASSET_TYPE_UNIT, so DownLoadErrorList tests for this two-letter
	/// form before treating a name as a unit.
	/// </summary>
	protected const string	ASSET_TYPE_UNIT_ICON			= "CI";		// CI
	protected const string	ASSET_TYPE_EXAMINER				= "E";		// E
	protected const string	ASSET_TYPE_PIECE				= "P";		// P
	protected const string	ASSET_TYPE_DISH					= "D";		// D
	/// <summary>
	/// Shares its first letter with ASSET_TYPE_EXAMINER, so DownLoadErrorList excludes names with
	/// this prefix from the examiner branch.
	/// </summary>
	protected const string	ASSET_TYPE_EXAMINER_ACTOR		= "EA";		// EA
	protected const string	ASSET_TYPE_COOK_EFFECT			= "CF";		// CF
	protected const string	ASSET_TYPE_DEMO					= "ADV";	// ADV
	/// <summary>
	/// Used instead of ADV, together with ASSET_DIRECORY_DEMO_L, when
	/// AppModuleConstHelper.IsChangeDownLoadDemoUrl returns true; see RequestDemo and
	/// GetLumpCategoryList.
	/// </summary>
	protected const string	ASSET_TYPE_DEMO_L				= "ADVL";	// ADVL
	/// <summary>
	/// RequestAttachedData tests for this before the single letters C and D, because it contains
	/// both.
	/// </summary>
	protected const string	ASSET_TYPE_DEMO_UI				= "DC";		// DC
	protected const string	ASSET_TYPE_TUTORIAL				= "T";		// T
	protected const string	ASSET_TYPE_BANNER				= "B";		// B
	protected const string	ASSET_TYPE_GASHA				= "G";		// G
	protected const string	ASSET_TYPE_QUEST				= "Q";		// Q
	/// <summary>
	/// RequestAttachedData tests for this before the banner prefix B, because any name containing
	/// BB also contains B.
	/// </summary>
	protected const string	ASSET_TYPE_BG					= "BB";		// BB
	protected const string	ASSET_TYPE_TIPS					= "TP";		// TP

	/// <summary>
	/// アセットバンドルフォルダ名 カテゴリ種別
	/// </summary>
	protected const string	ASSET_DIRECORY_UNIT				= "Character";
	protected const string	ASSET_DIRECORY_UNIT_ICON		= "CIcon";
	/// <summary>
	/// Also used as a filename header in IsActiveBgEffectFilename, where names starting with CF are
	/// accepted only when the CF URL switch is on.
	/// </summary>
	protected const string	ASSET_DIRECORY_COOKEFFECT		= "CF";
	protected const string	ASSET_DIRECORY_DEMO				= "Demo";
	/// <summary>
	/// Replaces the Demo directory when the demo URL switch is on; RequestDemo and
	/// GetLumpCategoryList choose between the two.
	/// </summary>
	protected const string	ASSET_DIRECORY_DEMO_L			= "DemoL";
	protected const string	ASSET_DIRECORY_DEMO_UI			= "DemoUI";
	protected const string	ASSET_DIRECORY_DISH				= "Dish";
	protected const string	ASSET_DIRECORY_EXAMINER			= "Examiner";
	protected const string	ASSET_DIRECORY_PIECE			= "Piece";
	protected const string	ASSET_DIRECORY_EXAMINER_ACTOR	= "ExaminerActor";
	protected const string	ASSET_DIRECORY_BGM				= "BGM";
	protected const string	ASSET_DIRECORY_SE				= "SE";
	protected const string	ASSET_DIRECORY_TUTORIAL			= "Tutorial";
	protected const string	ASSET_DIRECORY_BANNER			= "Banner";
	protected const string	ASSET_DIRECORY_QUEST			= "Quest";
	protected const string	ASSET_DIRECORY_GASHA			= "Gasha";
	protected const string	ASSET_DIRECORY_BG				= "BG";
	protected const string	ASSET_DIRECTORY_TIPS			= "Tips";
	/// <summary>
	/// Directory for RequestVoice and for the Voice category of the lump download.
	/// </summary>
	protected const string	ASSET_DIRECTORY_VOICE			= "Voice";	// [ChangeRequest:20130130] v4.4

	/// <summary>
	/// 背景名
	/// </summary>
	public const string		BG_MY_PAGE						= "mypage";
	public const string		BG_QUEST_GASHA					= "questgasha";

	/// <summary>
	/// アプリケーションで使用するフラグ
	/// </summary>
	protected enum eApplicationFlag
	{
		/// <summary>
		/// Indices into the base class's m_flag, checked alongside the base eFlag values such as
		/// DownloadRequest. ShowIndicator records that the indicator is on screen, and UsingLump
		/// switches it to lump counters. Callers set NotShow and DoNothing through
		/// SetNotShowIndicatorFlag and SetDoNothingIndicatorFlag; ShowIndicator and OnStart clear
		/// them.
		/// </summary>
		ShowIndicator	= 3,
		UsingLump		= 4,
		UsedBackGround	= 5,
		NotShow			= 6,
		DoNothing		= 7,
	}

	/// <summary>
	/// アセットバンドル管理：カテゴリ種別
	/// </summary>
	public enum eAssetBundleCategory
	{
		/// <summary>
		/// Category numbers as stored in the asset version master.
		/// OnAssetBundleVersionMasterResponse queries the master by these values, and
		/// LumpDownloadExexution switches on them to choose AudioClip or GameObject. Tutorial,
		/// DemoCom and Tips are not among the categories GetLumpCategoryList returns.
		/// </summary>
		Unit = 1,
		Dish,
		Examiner,
		Piece,
		ExaminerActor,
		Demo,
		BGM,
		Tutorial,
		BgEffect,
		Banner,
		Gasha,
		Quest,
		Bg,
		Se,
		CIcon,
		DemoCom,
		Tips,
		Voice,		// [ChangeRequest:20130130] v4.4
	}

	/// <summary>
	/// アセットバンドル管理：カテゴリ種別サイズ
	/// </summary>
	public enum eAssetBundle
	{
		/// <summary>
		/// Zero-based positions. eAssetBundleCache derives each cache index as one more than the
		/// matching value here, so a new member here needs a matching member there and a capacity
		/// entry in m_capacity.
		/// </summary>
		Unit = 0,
		CIcon,
		CF,
		Demo,
		DemoUI,
		Dish,
		Piece,
		Examiner,
		ExaminerActor,
		BGM,
		SE,
		Voice,		// [ChangeRequest:20130128] v4.4
		Tutorial,
		Banner,
		Gasha,
		Quest,
		BG,
		Tips,
	}

	/// <summary>
	/// アセットバンドル管理：カテゴリ種別キャッシュ
	/// </summary>
	public enum eAssetBundleCache
	{
		/// <summary>
		/// Cache category indices passed as cache_category_index by the Request helpers and used as
		/// the keys of m_capacity; Unit is 1 and Tips is 18.
		/// </summary>
		Unit = eAssetBundle.Unit + 1,
		CIcon = eAssetBundle.CIcon + 1,
		CF = eAssetBundle.CF + 1,
		Demo = eAssetBundle.Demo + 1,
		DemoUI = eAssetBundle.DemoUI + 1,
		Dish = eAssetBundle.Dish + 1,
		Piece = eAssetBundle.Piece + 1,
		Examiner = eAssetBundle.Examiner + 1,
		ExaminerActor = eAssetBundle.ExaminerActor + 1,
		BGM = eAssetBundle.BGM + 1,
		SE = eAssetBundle.SE + 1,
		Voice = eAssetBundle.Voice + 1,	// [ChangeRequest:20130128] v4.4
		Tutorial = eAssetBundle.Tutorial + 1,
		Banner = eAssetBundle.Banner + 1,
		Gasha = eAssetBundle.Gasha + 1,
		Quest = eAssetBundle.Quest + 1,
		BG = eAssetBundle.BG + 1,
		Tips = eAssetBundle.Tips +1,
	}

	/// <summary>
	/// ゲーム内パラメータのアセットバンドルのキャッシュを行うキャパシティ
	/// </summary>
	private static Dictionary<int, int>		m_capacity = new Dictionary<int, int>()
	{
		{ (int)eAssetBundleCache.Unit, 30 },
		{ (int)eAssetBundleCache.CIcon, 20 },
		{ (int)eAssetBundleCache.CF, 6 },
		{ (int)eAssetBundleCache.Demo, 0 },
		{ (int)eAssetBundleCache.DemoUI, 1 },
		{ (int)eAssetBundleCache.Dish, 2 },
		{ (int)eAssetBundleCache.Piece, 5 },
		{ (int)eAssetBundleCache.Examiner, 3 },
		{ (int)eAssetBundleCache.ExaminerActor, 2 },
		{ (int)eAssetBundleCache.BGM, 0 },
		{ (int)eAssetBundleCache.SE, 0 },
		{ (int)eAssetBundleCache.Voice, 0 },	// [ChangeRequest:20130128] v4.4
		{ (int)eAssetBundleCache.Tutorial, 0 },
		{ (int)eAssetBundleCache.Banner, 10 },
		{ (int)eAssetBundleCache.Gasha, 3 },
		{ (int)eAssetBundleCache.Quest, 20 },
		{ (int)eAssetBundleCache.BG, 0 },
		{ (int)eAssetBundleCache.Tips, 0 },
	};

	/// <summary>
	/// Count of items already done before this run. Execution adds it to both the finished count
	/// and the total, so with a start index of 5, three tracked downloads and one finished, the
	/// indicator shows 6 of 8.
	/// </summary>
	private int							m_download_start_index;		// インジケータに表示する 現在数
	/// <summary>
	/// Seconds accumulated by Execution while the state is DownLoading. OnStart resets it to 0;
	/// ShowIndicator and the lump start force it to SHOW_INDICATOR_WINDOW so the indicator can
	/// appear on the next update.
	/// </summary>
	private float						m_download_time;			// 回転表示に掛かった時間

	// CH用パラメータ
	private static Dictionary<string, stAssetData> m_asset_data_list;
	/// <summary>
	/// Fallback domain for MakeAssetBundleLoadUrl, set through SetURL and used only when
	/// AppModuleConstHelper.GetAssetBundleDomain returns an empty string.
	/// </summary>
	private static string					m_url;

	/// <summary>
	/// Latest asset version master timestamp, set by SetAssetBundleVerMasterTimestamp.
	/// </summary>
	private static long						m_asset_ver_master_time = 0;		// データバージョン

	/// <summary>
	/// Timestamp the version lookups were last aligned with. Request compares it with
	/// m_asset_ver_master_time to decide whether a cached version may be reused, and
	/// IsUpdateVerMaster(0) reports whether the two differ.
	/// </summary>
	private static long						m_ref_asset_ver_master_time = 0;	// 参照用のデータバージョン

	#region Field
	/// <summary>
	/// 一括ダウンロード処理・データ・アセットデータリスト
	/// </summary>
	private aeList<stAsset>					m_asset_list;
	
	/// <summary>
	/// 一括ダウンロード処理・データ・現在のインデックス
	/// </summary>
	private int								m_lump_current_index;
	
	/// <summary>
	/// 一括ダウンロード処理・データ・ダウンロード最大数
	/// </summary>
	private int								m_lump_max;
	
	/// <summary>
	/// 一括ダウンロード処理・データ・コールバック関数
	/// </summary>
	private LumpCallBack					m_lump_call_back;
	
	/// <summary>
	/// 一括ダウンロード処理・データ・一括ダウンロード中フラグ
	/// </summary>
	private bool							m_lump_loading;
	
	/// <summary>
	/// 一括ダウンロード処理・データ・リクエストHANDLE
	/// </summary>
	private int								m_request_handle;
	#endregion
	#region LumpCallBack
	/// <summary>
	/// 一括ダウンロード処理のデリゲート
	/// </summary>
	public delegate void					LumpCallBack();
	/// <summary>
	/// 一括ダウンロード処理のアセットデータ
	/// </summary>
	private struct stAsset
	{
		/// <summary>
		/// eAssetBundleCategory value; LumpDownloadExexution requests AudioClip for BGM, Se and
		/// Voice and GameObject for every other category.
		/// </summary>
		public int category_index;
		/// <summary>
		/// Version from the asset version master; an entry is queued only when IsVersionCached
		/// reports that this version is not cached for url.
		/// </summary>
		public int version;
		public string url;
		public string file_name;
	}

	/// <summary>
	/// 一括ダウンロード処理の対象カテゴリ
	/// </summary>
	public struct stCategory
	{
		/// <summary>
		/// eAssetBundleCategory value used to query the asset version master.
		/// </summary>
		public int index;
		/// <summary>
		/// Directory name hashed into each URL built for this category.
		/// </summary>
		public string name;

		public stCategory(int category_index, string category_name)
		{
			index = category_index;
			name = category_name;
		}
	}
	#endregion

	/// <summary>
	/// アセットバージョン情報
	/// </summary>
	public struct stAssetData
	{
		/// <summary>
		/// Version from the asset version master; GetVersion returns 1 for a name that has no entry
		/// here.
		/// </summary>
		public int version;
		/// <summary>
		/// Related file list from GetRelFilename, a colon-separated string that RequestDemo passes
		/// through DownLoadList to RequestAttachedData.
		/// </summary>
		public string ref_name;
	}

	#region 初期化群

	/// <summary>
	/// オブジェクト インスタンス
	/// </summary>
	public static AppAssetBundleManager GetInstance()
	{
		// Creates the instance lazily. The host GameObject is kept across scene loads, the
		// component's cache limits come from m_capacity, and the static version map is created
		// only here, so it exists only after the first call.
		if (m_instance == null)
		{
			// インスタンス取得
			GameObject obj = aeGameObject.Create("__aeAssetBundle");
			aeGameObject.DontDeleteOnLoad(obj);
			m_instance = aeGameObject.AddComponent<AppAssetBundleManager>(obj);

			((AppAssetBundleManager)m_instance).SetLocalCacheCapacity(m_capacity);

			// CH用リスト初期化
			m_asset_data_list = new Dictionary<string, stAssetData>();
		}

		return (AppAssetBundleManager)m_instance;
	}

	#endregion

	/// <summary>
	/// ロード
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
	}

	/// <summary>
	/// URL
	/// <param name="url"></param>
	/// </summary>
	public static void SetURL(string url)
	{
		// Stored for MakeAssetBundleLoadUrl and only affects URLs built after this call.
		m_url = url;
	}

	/// <summary>
	/// データ バージョンの時間をセットする
	/// </summary>
	/// <param name="time">time</param>
	public static void SetAssetBundleVerMasterTimestamp(long time)
	{
		// Clearing the version map makes the next GetVersion or DownLoadList call reload it from
		// the master. The reference timestamp is left unchanged, which is how Request and
		// IsUpdateVerMaster notice the new timestamp.
		m_asset_ver_master_time = time;

		// The map is null until GetInstance has run, so the timestamp can be set before the
		// manager exists.
		if (m_asset_data_list != null)
		{
			m_asset_data_list.Clear();
		}
	}

	/// <summary>
	/// データ バージョンの時間を取得する
	/// </summary>
	/// <returns>Unixタイムスタンプ(秒)</returns>
	public static long GetAssetBundleVerMasterTimestamp()
	{
		return m_asset_ver_master_time;
	}

	/// <summary>
	/// 現在読み込んでいるローダークラスをリセットする
	/// </summary>
	protected override void ResetLoader()
	{
		// Each loader is released with the generic type that matches its recorded asset type name.
		// Loaders of any other type get no Release call here before base.ResetLoader runs.
		foreach (var d in m_loders)
		{
			if (d.Value.GetAssetType() == typeof(GameObject).ToString()	)
			{
				d.Value.Release<GameObject>();
			}
			else if (d.Value.GetAssetType() == typeof(AudioClip).ToString())
			{
				d.Value.Release<AudioClip>();
			}
		}

		base.ResetLoader();
	}

	/// <summary>
	/// 開始
	/// </summary>
	public override void OnStart()
	{
		base.OnStart();

		// A new run starts with the timer and the offset at zero and the indicator flags cleared.
		// A NotShow or DoNothing request therefore lasts only for the run in which it was set.
		m_download_time = 0;
		m_download_start_index = 0;

		m_flag.Off((int)eApplicationFlag.ShowIndicator);
		m_flag.Off((int)eApplicationFlag.UsingLump);
		m_flag.Off((int)eApplicationFlag.NotShow);
		m_flag.Off((int)eApplicationFlag.DoNothing);

		// Passes false to SetSleepSetting while downloading; OnFinish and the lump completion in
		// OnLoadEnd pass true again.
		AppApplicationManager.SetSleepSetting(false);

		// When the base class has flagged a download request, the indicator is shown at once,
		// skipping the SHOW_INDICATOR_WINDOW delay in Execution.
		if (m_flag.Check((int)eFlag.DownloadRequest))
		{
			AppMessageBox.ShowIndicator(m_progress.GetCount(), GetCurrentNum(), GetProgress(), new AppMessageBox.stBoxState("ScaleStart", false));

			m_flag.On((int)eApplicationFlag.ShowIndicator);
		}
	}

	/// <summary>
	/// 終了
	/// </summary>
	public override void OnFinish()
	{
		base.OnFinish();

		AppApplicationManager.SetSleepSetting(true);

		// Teardown happens only if the indicator was shown, and UsingLump is cleared only in the
		// same branch.
		if (m_flag.Check((int)eApplicationFlag.ShowIndicator))
		{
			AppMessageBox.HideIndicator();

			m_flag.Off((int)eApplicationFlag.ShowIndicator);
			m_flag.Off((int)eApplicationFlag.UsingLump);
		}
	}

	/// <summary>
	/// エラー
	/// </summary>
	public override void OnError()
	{
		base.OnError();

		// The indicator is hidden before any error box opens, so the two never overlap.
		if (m_flag.Check((int)eApplicationFlag.ShowIndicator))
		{
			AppMessageBox.HideIndicator();

			m_flag.Off((int)eApplicationFlag.ShowIndicator);
		}

		// Timeouts, lost connections and any unlisted state show the message with ReStart as the
		// OK action, which retries the failed loaders unchanged. NotFound retries at once through
		// DownLoadErrorData, which first points some failed requests at fallback bundles.
		switch (m_state)
		{
			case eState.TimeOut:
			case eState.NotConnected:
				AppMessageBox.ShowOK(
					string.Empty,
					string.Format(AppLocalize.GetInstance().GetMsg(1903)),
					new AppMessageBox.stButton(this.ReStart, AppMessageBox.stButton.eType.OK, false),
					new AppMessageBox.stBoxState("ScaleStart", true));
				break;

			case eState.NotFound:
				DownLoadErrorData();
				break;

			default:
				AppMessageBox.ShowOK(
					string.Empty,
					string.Format(AppLocalize.GetInstance().GetMsg(1903)),
					new AppMessageBox.stButton(this.ReStart, AppMessageBox.stButton.eType.OK, false),
					new AppMessageBox.stBoxState("ScaleStart", true));
				break;
		}
	}

	/// <summary>
	/// ロードでエラーだった場合のリスタート後、エラーだったリソースのみ再ロード。
	/// </summary>
	private void ReStart()
	{
		// OnReStart runs before any re-request. Both loader lists are walked from the end, and
		// only loaders that have finished and report an error go to ReStartDownLoad, so loaders
		// still in progress are left alone.
		OnReStart();

		for (int i = m_priority_loaders.GetCount() - 1; i >= 0; i--)
		{
			if (m_priority_loaders[i].GetLoader().IsFinishDownload() == true && m_priority_loaders[i].GetLoader().IsError() == true)
			{
				ReStartDownLoad(m_priority_loaders[i].GetLoader().GetRequestInstance());
			}
		}
		for (int i = m_current_loaders.GetCount() - 1; i >= 0; i--)
		{
			if (m_current_loaders[i].GetLoader().IsFinishDownload() == true && m_current_loaders[i].GetLoader().IsError() == true)
			{
				ReStartDownLoad(m_current_loaders[i].GetLoader().GetRequestInstance());
			}
		}
	}

	/// <summary>
	/// SystemDataのものが欠けていた場合、TitleからのやりなおしDLになるので、選択画面に移動する
	/// </summary>
	private void ChangeRoom()
	{
		// Reset also empties m_asset_data_list, so versions are reloaded from the master on the
		// next lookup after the room change.
		Reset();
		aeRoomManager.GetInstance().ChangeRoom(24);
	}

	/// <summary>
	/// ロードでエラーだった場合のリスタート後、エラーだったリソースのみ再ロード。
	/// </summary>
	private void DownLoadErrorData()
	{
		// Runs the same retry sweep as ReStart over the priority and current lists, but
		// DownLoadErrorList may rewrite each failed request to a fallback bundle before
		// re-requesting it.
		OnReStart();

		DownLoadErrorList(m_priority_loaders);
		DownLoadErrorList(m_current_loaders);

	}

	/// <summary>
	/// ロードでエラーだった場合のリスタート後、エラーだったリソースのみ再ロード
	/// // エラーが返ってきた場合は9999を要求する
	/// </summary>
	/// <param name="list">リスト</param>
	private void DownLoadErrorList(aeList<aeAssetBundleRequest> list)
	{
		// A null list is skipped.
		if (list == null)
		{
			return;
		}

		// 配列はロード中のものを無視
		for (int i = list.GetCount() - 1; i >= 0; i--)
		{
			if (list[i].GetLoader().IsFinishDownload() && list[i].GetLoader().IsError())
			{
				// The fallback is chosen from the prefix of the asset name; the two-letter
				// prefixes CI and EA are kept out of the one-letter C and E branches.
				string name = list[i].GetLoader().GetRequestInstance().GetAssetName().Substring(0, 1);
				string full_name = list[i].GetLoader().GetRequestInstance().GetAssetName();

				// C
				if (name == ASSET_TYPE_UNIT && !full_name.StartsWith(ASSET_TYPE_UNIT_ICON, StringComparison.Ordinal))
				{
					// The failed request is retargeted in place. Its URL, version and name are
					// replaced with those of C9999 in the Character directory, with the version
					// looked up through GetVersion, before the restart below.
					string unit = string.Format("{0}{1}", ASSET_TYPE_UNIT, "9999");
					int version = GetVersion(eAssetBundle.Unit, unit);

					list[i].GetLoader().GetRequestInstance().SetURL(MakeAssetBundleLoadUrl(AppAssetBundleManager.ASSET_DIRECORY_UNIT, unit));
					list[i].GetLoader().GetRequestInstance().SetVersion(version);
					list[i].GetLoader().GetRequestInstance().SetAssetName(unit);
				}
				// CI
				else if (full_name.StartsWith(ASSET_TYPE_UNIT_ICON, StringComparison.Ordinal))
				{
					// Same retargeting for icon names, using CI9999 in the CIcon directory.
					string icon = string.Format("{0}{1}", ASSET_TYPE_UNIT_ICON, "9999");
					int version = GetVersion(eAssetBundle.CIcon, icon);

					list[i].GetLoader().GetRequestInstance().SetURL(MakeAssetBundleLoadUrl(AppAssetBundleManager.ASSET_DIRECORY_UNIT_ICON, icon));
					list[i].GetLoader().GetRequestInstance().SetVersion(version);
					list[i].GetLoader().GetRequestInstance().SetAssetName(icon);
				}
				// E
				else if (name == ASSET_TYPE_EXAMINER && !full_name.StartsWith(ASSET_TYPE_EXAMINER_ACTOR, StringComparison.Ordinal))
				{
					// Reached only for names that start with E but not EA, so examiner actor names
					// fall through to the two-letter check further down.
					string examiner = string.Format("{0}{1}", ASSET_TYPE_EXAMINER, "9999");
					int version = GetVersion(eAssetBundle.Examiner, examiner);

					list[i].GetLoader().GetRequestInstance().SetURL(MakeAssetBundleLoadUrl(AppAssetBundleManager.ASSET_DIRECORY_EXAMINER, examiner));
					list[i].GetLoader().GetRequestInstance().SetVersion(version);
					list[i].GetLoader().GetRequestInstance().SetAssetName(examiner);
				}
				// D
				else if (name == ASSET_TYPE_DISH)
				{
					// Dish names are retargeted to D9999 in the Dish directory.
					string dish = string.Format("{0}{1}", ASSET_TYPE_DISH, "9999");
					int version = GetVersion(eAssetBundle.Dish, dish);

					list[i].GetLoader().GetRequestInstance().SetURL(MakeAssetBundleLoadUrl(AppAssetBundleManager.ASSET_DIRECORY_DISH, dish));
					list[i].GetLoader().GetRequestInstance().SetVersion(version);
					list[i].GetLoader().GetRequestInstance().SetAssetName(dish);
				}
				// P
				else if (name == ASSET_TYPE_PIECE)
				{
					// Piece names are retargeted to P9999 in the Piece directory.
					string piece = string.Format("{0}{1}", ASSET_TYPE_PIECE, "9999");
					int version = GetVersion(eAssetBundle.Piece, piece);

					list[i].GetLoader().GetRequestInstance().SetURL(MakeAssetBundleLoadUrl(AppAssetBundleManager.ASSET_DIRECORY_PIECE, piece));
					list[i].GetLoader().GetRequestInstance().SetVersion(version);
					list[i].GetLoader().GetRequestInstance().SetAssetName(piece);
				}
				// EA
				else if (list[i].GetLoader().GetRequestInstance().GetAssetName().Substring(0, 2) == ASSET_TYPE_EXAMINER_ACTOR)
				{
					// Only names whose first two letters are EA reach this branch, because the
					// earlier E branch excluded them.
					string actor = string.Format("{0}{1}", ASSET_TYPE_EXAMINER_ACTOR, "9999");
					int version = GetVersion(eAssetBundle.ExaminerActor, actor);

					list[i].GetLoader().GetRequestInstance().SetURL(MakeAssetBundleLoadUrl(AppAssetBundleManager.ASSET_DIRECORY_EXAMINER_ACTOR, actor));
					list[i].GetLoader().GetRequestInstance().SetVersion(version);
					list[i].GetLoader().GetRequestInstance().SetAssetName(actor);
				}

				// Every failed request is restarted, whether or not a branch matched. Names with
				// other prefixes, such as banners or quests, retry their original URL.
				ReStartDownLoad(list[i].GetLoader().GetRequestInstance());
			}
		}
	}

	/// <summary>
	/// 現在読み込んでいるローダークラスをリセットする(ファイル指定)
	/// </summary>
	protected override void ResetLoader(string asset_name)
	{
		// Only GameObject and AudioClip loaders are released and removed. A loader of another
		// type, or a name that is not present, stays in m_loders.
		if (m_loders.ContainsKey(asset_name))
		{
			if (m_loders[asset_name].GetAssetType() == typeof(GameObject).ToString())
			{
				m_loders[asset_name].Release<GameObject>();
				m_loders.Remove(asset_name);
			}
			else if (m_loders[asset_name].GetAssetType() == typeof(AudioClip).ToString())
			{
				m_loders[asset_name].Release<AudioClip>();
				m_loders.Remove(asset_name);
			}
		}
	}

	/// <summary>
	/// キャンセル予定になっているローダークラスをリセットする
	/// </summary>
	/// <param name="index">list配列番号</param>
	protected override void ResetCancelLoader(int index)
	{
		// An entry is removed from m_cancel_loaders only after a typed Release, so an entry of
		// another type stays at the same index.
		if (m_cancel_loaders[index].GetAssetType() == typeof(GameObject).ToString())
		{
			m_cancel_loaders[index].Release<GameObject>();
			m_cancel_loaders.RemoveAt(index);
		}
		else if (m_cancel_loaders[index].GetAssetType() == typeof(AudioClip).ToString())
		{
			m_cancel_loaders[index].Release<AudioClip>();
			m_cancel_loaders.RemoveAt(index);
		}
	}

	/// <summary>
	/// エラー発生コールバック
	/// </summary>
	/// <param name="loader">ローダー</param>
	protected override void ErrorCallback(aeAssetBundleRequest loader)
	{
		// Dispatches to the loader's typed ErrorCallBack; a null request or any other asset type
		// does nothing.
		if (loader != null)
		{
			if (loader.GetAssetType() == typeof(GameObject).ToString())
			{
				loader.GetLoader().ErrorCallBack<GameObject>();
			}
			else if (loader.GetAssetType() == typeof(AudioClip).ToString())
			{
				loader.GetLoader().ErrorCallBack<AudioClip>();
			}
		}
	}

	/// <summary>
	/// 更新
	/// </summary>
	public override void Execution()
	{
		base.Execution();

		// The indicator logic runs only while DownLoading, and the timer keeps accumulating even
		// when DoNothing returns early.
		if (m_state == eState.DownLoading)
		{
			m_download_time = m_download_time + aeTime.GetDeltaTime();

			// 何もしない
			if (m_flag.Check((int)eApplicationFlag.DoNothing))
			{
				// DoNothing also skips the display update below, so the counters on screen stay
				// unchanged until ShowIndicator clears the flag.
				return;
			}
			// インジゲータを非表示
			else if (m_flag.Check((int)eApplicationFlag.NotShow) && m_flag.Check((int)eApplicationFlag.ShowIndicator))
			{
				// NotShow hides an indicator that is already visible. The branches exclude each
				// other, so once hidden it stays hidden while NotShow is set.
				AppMessageBox.HideIndicator();
				m_flag.Off((int)eApplicationFlag.ShowIndicator);
			}
			// 3秒以上経過したらインジゲータを表示する
			else if (!m_flag.Check((int)eApplicationFlag.NotShow) && !m_flag.Check((int)eApplicationFlag.ShowIndicator) && m_download_time >= SHOW_INDICATOR_WINDOW)
			{
				// With both flags off, the indicator appears once 3.0 seconds have accumulated; at
				// 60 updates per second that is about 180 updates after OnStart.
				AppMessageBox.ShowIndicator(m_progress.GetCount(), GetCurrentNum(), GetProgress(), new AppMessageBox.stBoxState("ScaleStart", false));
				m_flag.On((int)eApplicationFlag.ShowIndicator);
			}

			// 表示更新
			if (m_flag.Check((int)eApplicationFlag.ShowIndicator))
			{
				// Lump runs show how many items have been issued against the lump total, because
				// each lump item is a separate request. Other runs take the finished and total
				// counts from m_progress plus the start offset.
				if (m_flag.Check((int)eApplicationFlag.UsingLump))
				{
					AppMessageBox.SetIndicatorData(string.Empty, m_lump_current_index, m_lump_max, GetProgress());
				}
				else
				{
					AppMessageBox.SetIndicatorData(string.Empty, GetCurrentNum() + m_download_start_index, m_progress.GetCount() + m_download_start_index, GetProgress());
				}
			}

		}
	}

	/// <summary>
	/// 現在のダウンロード数を取得
	/// </summary>
	public int GetCurrentNum()
	{
		// Counts the progress entries that have reached 1.0; with entries 1.0, 0.4 and 1.0 it
		// returns 2.
		int num = 0;
		for (int i = 0; i < m_progress.GetCount(); i++)
		{
			if (m_progress[i] >= 1.0f)
			{
				num++;
			}
		}
		return num;
	}

	/// <summary>
	/// ダウンロード進捗状況を取得
	/// </summary>
	public override float GetProgress()
	{
		// Returns the highest progress among all priority and current loaders rather than an
		// average, so 0.3 and 0.8 give 0.8; with no loaders it returns 0.
		float last_progress = 0;

		for (int i = m_priority_loaders.GetCount() - 1; i >= 0; i--)
		{
			if (m_priority_loaders[i].GetLoader().GetProgress() > last_progress)
			{
				last_progress = m_priority_loaders[i].GetLoader().GetProgress();
			}
		}

		for (int i = m_current_loaders.GetCount() - 1; i >= 0; i--)
		{
			if (m_current_loaders[i].GetLoader().GetProgress() > last_progress)
			{
				last_progress = m_current_loaders[i].GetLoader().GetProgress();
			}
		}

		return last_progress;
	}

	/// <summary>
	/// インジケータ表示
	/// </summary>
	/// <returns>成否</returns>
	public bool ShowIndicator()
	{
		// Fails outside DownLoading. Setting the timer to the window and clearing both suppression
		// flags lets the next Execution show the indicator if it is not already shown.
		if (m_state != eState.DownLoading)
		{
			return false;
		}

		m_download_time = SHOW_INDICATOR_WINDOW;
		m_flag.Off((int)eApplicationFlag.NotShow);
		m_flag.Off((int)eApplicationFlag.DoNothing);
		return true;
	}

	/// <summary>
	/// インジケータ非表示、呼ばれるまで何もしないフラグセット
	/// </summary>
	/// <returns></returns>
	public bool SetDoNothingIndicatorFlag()
	{
		// Works only during a download; the flag stays set until ShowIndicator or the next OnStart
		// clears it.
		if (m_state != eState.DownLoading)
		{
			return false;
		}

		m_flag.On((int)eApplicationFlag.DoNothing);
		return true;
	}

	/// <summary>
	/// インジケータ非表示フラグセット
	/// </summary>
	/// <returns></returns>
	public bool SetNotShowIndicatorFlag()
	{
		// Works only during a download. While the flag is set, Execution hides the indicator and
		// does not reopen it.
		if (m_state != eState.DownLoading)
		{
			return false;
		}

		m_flag.On((int)eApplicationFlag.NotShow);
		return true;
	}

	/// <summary>
	/// インジケータ表示分に最初からある数をセットする
	/// </summary>
	/// <param name="start_index"></param>
	public void SetIndicatorStartIndex(int start_index)
	{
		// Added by Execution to both numbers of the non-lump indicator; OnStart sets it back to 0.
		m_download_start_index = start_index;
	}

	/// <summary>
	/// データをリセットする
	/// </summary>
	public override void Reset()
	{
		// Besides the base reset, the version map is emptied so the next lookup reloads it; the
		// map must already have been created by GetInstance.
		base.Reset();

		m_asset_data_list.Clear();
	}

	/// <summary>
	/// キャッシュにあるアセットを読み込む
	/// </summary>
	/// <param name="data">キャッシュデータ</param>
	protected override void LoadCacheOnCacheRequest(aeAssetBundleCache data)
	{
		// After the base handling, the typed overload runs for GameObject and AudioClip data;
		// other types get only the base handling.
		base.LoadCacheOnCacheRequest(data);

		if (data.m_asset_type == typeof(GameObject).ToString())
		{
			LoadCacheOnCacheRequest<GameObject>(data);
		}
		else if (data.m_asset_type == typeof(AudioClip).ToString())
		{
			LoadCacheOnCacheRequest<AudioClip>(data);
		}
	}

	/// <summary>
	/// ダウンロード開始
	/// </summary>
	/// <param name="asset_name">アセットの名前</param>
	/// <param name="request">リクエストクラス</param>
	/// <returns>成否</returns>
	protected override eRequestStartReusltCode StartDownLoad(string asset_name, aeAssetBundleRequest request)
	{
		// Only GameObject and AudioClip requests start a download; any other asset type returns
		// eRequestStartReusltCode.None.
		if (request.GetAssetType() == typeof(GameObject).ToString())
		{
			return RequestDownLoad<GameObject>(asset_name, request);
		}
		else if (request.GetAssetType() == typeof(AudioClip).ToString())
		{
			return RequestDownLoad<AudioClip>(asset_name, request);
		}

		return eRequestStartReusltCode.None;
	}

	/// <summary>
	/// ダウンロード開始
	/// </summary>
	/// <param name="request">リクエストクラス</param>
	/// <returns>成否</returns>
	protected override eRequestStartReusltCode ReStartDownLoad(aeAssetBundleRequest request)
	{
		// Same type dispatch as StartDownLoad, used by the retry paths ReStart and
		// DownLoadErrorList.
		if (request.GetAssetType() == typeof(GameObject).ToString())
		{
			return ReRequestDownLoad<GameObject>(request);
		}
		else if (request.GetAssetType() == typeof(AudioClip).ToString())
		{
			return ReRequestDownLoad<AudioClip>(request);
		}

		return eRequestStartReusltCode.None;
	}

	/// <summary>
	/// リクエスト
	/// </summary>
	/// <typeparam name="T">アセットバンドルの型</typeparam>
	/// <param name="url">リクエストするURL</param>
	/// <param name="version">バージョン</param>
	/// <param name="time">バージョンのタイムスタンプ(秒)</param>
	/// <param name="asset_name">アセットの名前</param>
	/// <param name="download_only">ダウンロードのみか</param>
	/// <param name="cache_category_index">キャッシュインデックス</param>
	/// <param name="func">コールバック関数</param>
	/// <param name="priority">優先順位</param>
	/// <returns>成功ならTrue</returns>
	public static new long Request<T>(string url, int version, long time, string asset_name, bool download_only, int cache_category_index = -1, AppAssetBundleManager.CallBackDownload<T> func = null, bool priority = false) where T : class
	{
		// Uses the caller's version and timestamp as given, without consulting the version master;
		// the lump coroutine calls this overload.
		return GetInstance().Regist<T>(url, version, time, asset_name, download_only, cache_category_index, func, priority);
	}

	/// <summary>
	/// リクエスト
	/// </summary>
	/// <typeparam name="T">アセットバンドルの型</typeparam>
	/// <param name="url">リクエストするURL</param>
	/// <param name="asset_name">アセットの名前</param>
	/// <param name="download_only">ダウンロードのみか</param>
	/// <param name="cache_category_index">キャッシュインデックス</param>
	/// <param name="func">コールバック関数</param>
	/// <param name="priority">優先順位</param>
	/// <returns>成功ならTrue</returns>
	public static new long Request<T>(string url, string asset_name, bool download_only, int cache_category_index = -1, AppAssetBundleManager.CallBackDownload<T> func = null, bool priority = false) where T : class
	{
		// BLへの対応	バージョンが更新されていた場合はバージョンを取り直す
		int version = 0;
		// Holds the reference timestamp from before this call. Regist receives this older value
		// below, even when the next branch moves the reference forward.
		long ref_asset_ver_master_time = m_ref_asset_ver_master_time;

		// 最新バージョンのチェック
		AppAssetBundleManager instance = GetInstance();

		// When the master timestamp has changed since the last reference, the reference catches up
		// and the version comes from the master map. For example, reference 100 and master 200
		// make the reference 200 and read the version from the map, while Regist gets 100.
		if (m_asset_ver_master_time != m_ref_asset_ver_master_time)
		{
			m_ref_asset_ver_master_time = m_asset_ver_master_time;
			version = GetVersion((eAssetBundle) cache_category_index, asset_name);
		}
		else
		{
			// 今は情報持ってない。
			aeAssetBundleCache cache;
			// With no timestamp change, a local cache entry for this category and URL is reused
			// only if it was stored under the current reference timestamp. An entry with another
			// timestamp, or no entry at all, falls back to the master lookup.
			if (instance.GetLocalCache(cache_category_index, url, out cache))
			{
				if (cache.m_timestamp != m_ref_asset_ver_master_time)
				{
					version = GetVersion((eAssetBundle) cache_category_index, asset_name);
				}
				else
				{
					version = cache.m_version;
				}
			}
			else
			{
				version = GetVersion((eAssetBundle) cache_category_index, asset_name);
			}
		}

		return GetInstance().Regist<T>(url, version, ref_asset_ver_master_time, asset_name, download_only, cache_category_index, func, priority);
	}

	/// <summary>
	/// アセットバンドルをロードするURLを取得
	/// </summary>
	/// <param name="directory">データディレクトリ</param>
	/// <param name="name">ファイル名</param>
	/// <returns>URL</returns>
	private static string MakeAssetBundleLoadUrl(string directory, string name)
	{
		// Every path segment is passed through aeMD5.ConvertToString: the VERSION string, the
		// constant "a", the directory, and the file name with .asset appended, all joined by
		// slashes. For directory Dish and file D0012, the path is built from the converted
		// VERSION, "a", "Dish" and "D0012.asset".
		string	assetbundle_ver	= aeHash.aeMD5.ConvertToString(VERSION);
		string  folder_name		= assetbundle_ver + "/";

		folder_name += aeHash.aeMD5.ConvertToString("a") + "/";

		// フォルダを追加
		folder_name += aeHash.aeMD5.ConvertToString(directory) + "/";

		folder_name += aeHash.aeMD5.ConvertToString(name + ".asset");

		// The configured domain takes precedence; the value from SetURL is used only when it is an
		// empty string.
		string domain = AppModuleConstHelper.GetAssetBundleDomain();

		// ドメインの指定が無かったらDLRのURLを使う
		if (domain == string.Empty)
		{
			domain = m_url;
		}

		// The domain is joined with a single slash, so a domain that already ends in a slash
		// produces two.
		return domain + "/" + folder_name;
	}
	
	/// <summary>
	/// ユニットアセットバンドルを取得する
	/// </summary>
	/// <param name="unit">ユニット</param>
	/// <param name="func">OnDownLoadEnd(object data, long handle_id, eDownLoadState state, string error)</param>
	/// <param name="back_ground_request">バックグラウンドリクエストか</param>
	/// <returns>成否</returns>
	public static long RequestUnit<T>(AppUnitMasterData unit, CallBackDownload<T> func, bool back_ground_request = false, bool priority = false) where T : UnityEngine.Object
	{
		// A null unit requests the C9999 bundle.
		string file_name = string.Format("{0}{1}", ASSET_TYPE_UNIT, unit == null ? "9999" : unit.GetDlrIdstr());
		return RequestUnit<T>(file_name, func, back_ground_request, priority);
	}

	/// <summary>
	/// 一時アイコンユニットアセットバンドルを取得する
	/// </summary>
	/// <param name="ability">追加アイテム</param>
	/// <param name="func">OnDownLoadEnd(object data, long handle_id, eDownLoadState state, string error)</param>
	/// <param name="back_ground_request">バックグラウンドリクエストか</param>
	/// <returns>成否</returns>
	public static long RequestAbility<T>(AppAbilityMasterData ability, CallBackDownload<T> func, bool back_ground_request = false) where T : UnityEngine.Object
	{
		// Abilities use the unit prefix, directory and cache category, so an ability and a unit
		// with the same GetDlrIdstr map to the same bundle.
		string file_name = string.Format("{0}{1}", ASSET_TYPE_UNIT, ability == null ? "9999" : ability.GetDlrIdstr());
		return RequestUnit<T>(file_name, func, back_ground_request);
	}

	/// <summary>
	/// ユニットアセットバンドルを取得する
	/// </summary>
	/// <param name="file_name">ファイル名</param>
	/// <param name="func">OnDownLoadEnd(object data, long handle_id, eDownLoadState state, string error)</param>
	/// <param name="back_ground_request">バックグラウンドリクエストか</param>
	/// <returns>成否</returns>
	private static long RequestUnit<T>(string file_name, CallBackDownload<T> func, bool back_ground_request = false, bool priority = false) where T : UnityEngine.Object
	{
		// back_ground_request is passed to Request as its download_only argument.
		return Request<T>(MakeAssetBundleLoadUrl(ASSET_DIRECORY_UNIT, file_name), file_name, back_ground_request, (int)eAssetBundleCache.Unit, func, priority);
	}

	/// <summary>
	/// ユニットアセットバンドルを取得する
	/// </summary>
	/// <param name="file_name">ファイル名</param>
	/// <param name="func">OnDownLoadEnd(object data, long handle_id, eDownLoadState state, string error)</param>
	/// <param name="back_ground_request">バックグラウンドリクエストか</param>
	/// <returns>成否</returns>
	private static long RequestUnitIcon<T>(string file_name, CallBackDownload<T> func, bool back_ground_request = false, bool priority = false) where T : UnityEngine.Object
	{
		return Request<T>(MakeAssetBundleLoadUrl(ASSET_DIRECORY_UNIT_ICON, file_name), file_name, back_ground_request, (int)eAssetBundleCache.Unit, func, priority);
	}

	/// <summary>
	/// ユニットアイコンアセットバンドルを取得する
	/// </summary>
	/// <param name="unit">ユニット</param>
	/// <param name="func">OnDownLoadEnd(object data, long handle_id, eDownLoadState state, string error)</param>
	/// <param name="back_ground_request">バックグラウンドリクエストか</param>
	/// <returns>成否</returns>
	public static long RequestUnitIcon<T>(AppUnitMasterData unit, CallBackDownload<T> func, bool back_ground_request = false, bool priority = false) where T : UnityEngine.Object
	{
		// Icon names use GetDlrIdstr2 rather than GetDlrIdstr; a null unit gives CI9999.
		string file_name = string.Format("{0}{1}", ASSET_TYPE_UNIT_ICON, unit == null ? "9999" : unit.GetDlrIdstr2());
		return RequestUnitIcon<T>(file_name, func, back_ground_request, priority);
	}

	/// <summary>
	/// ユニットアイコンアセットバンドルを取得する
	/// </summary>
	/// <param name="unit">ユニット</param>
	/// <param name="func">OnDownLoadEnd(object data, long handle_id, eDownLoadState state, string error)</param>
	/// <param name="back_ground_request">バックグラウンドリクエストか</param>
	/// <returns>成否</returns>
	public static long RequestAbilityIcon<T>(AppAbilityMasterData ability, CallBackDownload<T> func, bool back_ground_request = false) where T : UnityEngine.Object
	{
		// Ability icons are named the same way as unit icons, with GetDlrIdstr2 and a CI9999
		// fallback.
		string file_name = string.Format("{0}{1}", ASSET_TYPE_UNIT_ICON, ability == null ? "9999" : ability.GetDlrIdstr2());
		return RequestUnitIcon<T>(file_name, func, back_ground_request);
	}

	/// <summary>
	/// 付随するアセットバンドルを取得する
	/// </summary>
	/// <param name="dl_list">Dlリストを表す文字列</param>
	/// <param name="func">成功時に呼ばれるデリゲート</param>
	/// <param name="back_ground_request">バックグラウンドリクエストか</param>
	/// <returns>付随するデータの数</returns>
	private static int RequestAttachedData<T>(string dl_list, CallBackDownload<T> func, bool back_ground_request = false) where T : UnityEngine.Object
	{
		// A null or empty list requests nothing and returns 0.
		if (dl_list == string.Empty || dl_list == null)
		{
			return 0;
		}

		// Entries are separated by colons, and the returned count is the number of pieces after
		// splitting, so empty pieces and pieces that match no prefix still count. For example,
		// BB01:C0012::D3 returns 4 and issues three requests.
		string[] temp = dl_list.Split(':');

		for (int i = 0; i < temp.Length; i++)
		{
			if (temp[i] == string.Empty || temp[i] == null)
			{
				continue;
			}

			// Matching is by substring anywhere in the entry and the first match wins, which is
			// why BB is tested before B and DC before C and D.
			if (temp[i].IndexOf(ASSET_TYPE_BG) != -1)
			{
				RequestBG<T>(temp[i], func, back_ground_request);
			}
			else if (temp[i].IndexOf(ASSET_TYPE_DEMO_UI) != -1)
			{
				RequestDemoUI<T>(temp[i], func, back_ground_request);
			}
			else if (temp[i].IndexOf(ASSET_TYPE_UNIT) != -1)
			{
				RequestUnit<T>(temp[i], func, back_ground_request);
			}
			else if (temp[i].IndexOf(ASSET_TYPE_DISH) != -1)
			{
				RequestDish<T>(temp[i], func, back_ground_request);
			}
			else if (temp[i].IndexOf(ASSET_TYPE_EXAMINER) != -1)
			{
				RequestExaminer<T>(temp[i], func, back_ground_request);
			}
			else if (temp[i].IndexOf(ASSET_TYPE_BANNER) != -1)
			{
				// Banners are requested with -1 as the version argument.
				RequestBanner<T>(temp[i], func, -1 ,back_ground_request);
			}
			else if (temp[i].IndexOf(ASSET_TYPE_PIECE) != -1)
			{
				RequestPiece<T>(temp[i], func, back_ground_request);
			}
			else if (temp[i].IndexOf(ASSET_TYPE_QUEST) != -1)
			{
				RequestQuest<T>(temp[i], func, back_ground_request);
			}
		}

		return temp.Length;
	}

	/// <summary>
	/// クックエフェクトのアセットバンドルを取得する
	/// </summary>
	/// <param name="id">クックエフェクトのID</param>
	/// <param name="func">OnDownLoadEnd(GenObject parent, long handle_id, eDownLoadState state, string error)</param>
	/// <param name="attached_func">OnAttached(string effect_file名, List<GenObject> attachedObj, long handle, eDownLoadState state, string error)</param>
	/// <param name="back_ground_request">バックグラウンドリクエストか</param>
	/// <returns>成否</returns>
	public static long RequestCF<T>(string id, CallBackDownload<T> func, CallBackDownload<T> attached_func, bool back_ground_request = false) where T : UnityEngine.Object
	{
		// The id is appended to the CF prefix as given, without padding.
		string file_name = string.Format("{0}{1}", ASSET_TYPE_COOK_EFFECT, id);

		return Request<T>(MakeAssetBundleLoadUrl(ASSET_DIRECORY_COOKEFFECT, file_name), file_name, back_ground_request, (int)eAssetBundleCache.CF, func);
	}

	/// <summary>
	/// デモアセットバンドルを取得する
	/// </summary>
	/// <param name="index">デモの番号</param>
	/// <param name="func">OnDownLoadEnd(GenObject parent, long handle_id, eDownLoadState state, string error)</param>
	/// <param name="attached_func">OnAttached(string effect_file名, List<GenObject> attachedObj, long handle, eDownLoadState state, string error)</param>
	/// <param name="attach_count">付随するデータの数格(納変数のポインタ)</param>
	/// <param name="back_ground_request">バックグラウンドリクエストか</param>
	/// <returns>成否</returns>
	public static long RequestDemo<T>(string index, CallBackDownload<T> func, CallBackDownload<T> attached_func, ref int attach_count, bool back_ground_request = false) where T : UnityEngine.Object
	{
		// デモURL切り替えチェック
		bool is_change_download_demo_url = AppModuleConstHelper.IsChangeDownLoadDemoUrl();

		// The URL switch chooses both the ADV or ADVL prefix here and the Demo or DemoL directory
		// in the URL below, so the two always change together.
		string file_name = string.Format("{0}{1}", (!is_change_download_demo_url) ? ASSET_TYPE_DEMO : ASSET_TYPE_DEMO_L, index);

		// Attached bundles are requested only when the demo URL switch is on and the request is
		// not a background one, using the related file list from the version master. They are
		// issued before the demo itself; in every other case attach_count is set to 0.
		if (is_change_download_demo_url && !back_ground_request)
		{
			// フラグ用にアセットの数を取得
			attach_count = RequestAttachedData<T>(GetDownLoadList(eAssetBundle.Demo, file_name), attached_func, back_ground_request);
		}
		else
		{
			attach_count = 0;
		}

		return Request<T>(MakeAssetBundleLoadUrl((!is_change_download_demo_url) ? ASSET_DIRECORY_DEMO : AppAssetBundleManager.ASSET_DIRECORY_DEMO_L, file_name), file_name, back_ground_request, (int)eAssetBundleCache.Demo, func);
	}

	/// <summary>
	/// デモUIアセットバンドルを取得する
	/// </summary>
	/// <param name="file_name">ファイル名</param>
	/// <param name="func">OnDownLoadEnd(GenObject parent, long handle_id, eDownLoadState state, string error)</param>
	/// <param name="back_ground_request">バックグラウンドリクエストか</param>
	/// <returns>成否</returns>
	public static long RequestDemoUI<T>(string file_name, CallBackDownload<T> func, bool back_ground_request = false) where T : UnityEngine.Object
	{
		return Request<T>(MakeAssetBundleLoadUrl(ASSET_DIRECORY_DEMO_UI, file_name), file_name, back_ground_request, (int)eAssetBundleCache.DemoUI, func);
	}

	/// <summary>
	/// 料理アセットバンドルを取得する
	/// </summary>
	/// <param name="dish">料理</param>
	/// <param name="func">OnDownLoadEnd(GenObject parent, long handle_id, eDownLoadState state, string error)</param>
	/// <param name="back_ground_request">バックグラウンドリクエストか</param>
	/// <returns>成否</returns>
	public static long RequestDish<T>(AppDishMasterData dish, CallBackDownload<T> func, bool back_ground_request = false) where T : UnityEngine.Object
	{
		// A null dish requests D9999.
		string file_name = string.Format("{0}{1}", ASSET_TYPE_DISH, dish == null ? "9999" : dish.GetDlrIdstr());
		return RequestDish<T>(file_name, func, back_ground_request);
	}

	/// <summary>
	/// 料理アセットバンドルを取得する
	/// </summary>
	/// <param name="file_name">ファイル名</param>
	/// <param name="func">OnDownLoadEnd(GenObject parent, long handle_id, eDownLoadState state, string error)</param>
	/// <param name="back_ground_request">バックグラウンドリクエストか</param>
	/// <returns>成否</returns>
	private static long RequestDish<T>(string file_name, CallBackDownload<T> func, bool back_ground_request = false) where T : UnityEngine.Object
	{
		return Request<T>(MakeAssetBundleLoadUrl(ASSET_DIRECORY_DISH, file_name), file_name, back_ground_request, (int)eAssetBundleCache.Dish, func);
	}

	/// <summary>
	/// 審査員アセットバンドルを取得する
	/// </summary>
	/// <param name="examiner">審査員</param>
	/// <param name="func">OnDownLoadEnd(Examiner parent, long handle_id, eDownLoadState state, string error)</param>
	/// <returns>成否</returns>
	public static long RequestExaminer<T>(AppExaminerMasterData examiner, CallBackDownload<T> func, bool back_ground_request = false) where T : UnityEngine.Object
	{
		// A null examiner requests E9999.
		string file_name = string.Format("{0}{1}", ASSET_TYPE_EXAMINER, examiner == null ? "9999" : examiner.GetDlrIdstr());
		return RequestExaminer<T>(file_name, func, back_ground_request);
	}

	/// <summary>
	/// 審査員アセットバンドルを取得する
	/// </summary>
	/// <param name="file_name">ファイル名</param>
	/// <param name="func">OnDownLoadEnd(Examiner parent, long handle_id, eDownLoadState state, string error)</param>
	/// <returns>成否</returns>
	private static long RequestExaminer<T>(string file_name, CallBackDownload<T> func, bool back_ground_request = false) where T : UnityEngine.Object
	{
		return Request<T>(MakeAssetBundleLoadUrl(ASSET_DIRECORY_EXAMINER, file_name), file_name, back_ground_request, (int)eAssetBundleCache.Examiner, func);
	}

	/// <summary>
	/// ピースアセットバンドルを取得する
	/// </summary>
	/// <param name="examiner">ピース</param>
	/// <param name="func">OnDownLoadEnd(Piece parent, long handle_id, eDownLoadState state, string error)</param>
	/// <returns>成否</returns>
	public static long RequestPiece<T>(AppPieceMasterData piece, CallBackDownload<T> func, bool back_ground_request = false) where T : UnityEngine.Object
	{
		// A null piece requests P9999.
		string file_name = string.Format("{0}{1}", ASSET_TYPE_PIECE, piece == null ? "9999" : piece.GetDlrIdstr());
		return RequestPiece<T>(file_name, func, back_ground_request);
	}

	/// <summary>
	/// ピースアセットバンドルを取得する
	/// </summary>
	/// <param name="file_name">ファイル名</param>
	/// <param name="func">OnDownLoadEnd(Piece parent, long handle_id, eDownLoadState state, string error)</param>
	/// <returns>成否</returns>
	private static long RequestPiece<T>(string file_name, CallBackDownload<T> func, bool back_ground_request = false) where T : UnityEngine.Object
	{
		return Request<T>(MakeAssetBundleLoadUrl(ASSET_DIRECORY_PIECE, file_name), file_name, back_ground_request, (int)eAssetBundleCache.Piece, func);
	}

	/// <summary>
	/// ExaminerActorアセットバンドルを取得する
	/// </summary>
	/// <param name="examiner">審査員</param>
	/// <param name="func">OnDownLoadEnd(Piece parent, long handle_id, eDownLoadState state, string error)</param>
	/// <returns>成否</returns>
	public static long RequestExaminerActor<T>(AppExaminerMasterData examiner, CallBackDownload<T> func, bool back_ground_request = false) where T : UnityEngine.Object
	{
		// The actor number is the second character of the examiner's GenPersonType text, parsed as
		// an integer and padded to four digits. If that text were P3, the name would be EA0003; a
		// null examiner gives EA9999. A second character that is not a digit makes int.Parse
		// throw.
		string file_name = string.Format("{0}{1:D4}", ASSET_TYPE_EXAMINER_ACTOR, examiner == null ? int.Parse("9999") : int.Parse(examiner.GetGenPersonType().ToString().Substring(1, 1)));
		return Request<T>(MakeAssetBundleLoadUrl(ASSET_DIRECORY_EXAMINER_ACTOR, file_name), file_name, back_ground_request, (int)eAssetBundleCache.ExaminerActor, func);
	}

	/// <summary>
	/// BGMアセットバンドルを取得する
	/// </summary>
	/// <param name="file_name">ファイル名</param>
	/// <param name="func">OnDownLoadEnd(Piece parent, long handle_id, eDownLoadState state, string error)</param>
	/// <returns>成否</returns>
	public static long RequestBGM<T>(string file_name, CallBackDownload<T> func, bool back_ground_request = false) where T : UnityEngine.Object
	{
		return Request<T>(MakeAssetBundleLoadUrl(ASSET_DIRECORY_BGM, file_name), file_name, back_ground_request, (int)eAssetBundleCache.BGM, func);
	}

	/// <summary>
	/// SEアセットバンドルを取得する
	/// </summary>
	/// <param name="file_name">ファイル名</param>
	/// <param name="func">OnDownLoadEnd(Piece parent, long handle_id, eDownLoadState state, string error)</param>
	/// <returns>成否</returns>
	public static long RequestSE<T>(string file_name, CallBackDownload<T> func, bool back_ground_request = false) where T : UnityEngine.Object
	{
		return Request<T>(MakeAssetBundleLoadUrl(ASSET_DIRECORY_SE, file_name), file_name, back_ground_request, (int)eAssetBundleCache.SE, func);
	}

	/// <summary>
	/// ボイスの種別
	/// </summary>
	public enum eVoiceType
	{
		/// <summary>
		/// Each value selects one of the unit's voice getters in GetVoiceFileName.
		/// </summary>
		ProcessStart = 0,	/// ユニットデータ、手順開始時再生
		WaveEnd = 1,		/// ユニットデータ、ウェーブ終了時再生
		Gasha = 2,			/// ユニットデータ、ガシャ時再生
		UnitDetail,			/// ユニットデータ、ユニット詳細時再生
	}

	/// <summary>
	/// 審査員ボイスの種別
	/// </summary>
	public enum eExaminerVoiceType
	{
		PieceDrop = 0,		/// ユニットデータ、ピースドロップ時再生
	}

	/// <summary>
	/// ユニットの再生対象ボイスファイル名を返す
	/// </summary>
	/// <param name="type">eVoiceType</param>
	/// <param name="unit">AppUnitMasterData</param>
	/// <returns>ボイスファイル名</returns>
	public static string GetVoiceFileName(eVoiceType type, AppUnitMasterData unit)
	{
		// Returns an empty string for a null unit or an unlisted type; an unlisted type also trips
		// Debug.Assert.
		string file_name = string.Empty;

		switch (type)
		{
			case eVoiceType.ProcessStart:
				if (unit != null)
				{
					file_name = unit.GetVoiceTurnStart();
				}
				break;

			case eVoiceType.WaveEnd:
				if (unit != null)
				{
					file_name = unit.GetVoiceBattleEnd();
				}
				break;

			case eVoiceType.Gasha:
				if (unit != null)
				{
					file_name = unit.GetVoiceGet();
				}
				break;

			case eVoiceType.UnitDetail:
				if (unit != null)
				{
					file_name = unit.GetVoiceDetail();
				}
				break;

			default:
				Debug.Assert(false);
				break;
		}

		return file_name;
	}

	/// <summary>
	/// 審査員の再生対象ボイスファイル名を返す
	/// </summary>
	/// <param name="type">eExaminerVoiceType</param>
	/// <param name="examiner">AppExaminerMasterData</param>
	/// <returns>ボイスファイル名</returns>
	public static string GetVoiceFileName(eExaminerVoiceType type, AppExaminerMasterData examiner)
	{
		// Returns an empty string for a null examiner or an unlisted type; PieceDrop reads
		// GetVoice1.
		string file_name = string.Empty;

		switch (type)
		{
			case eExaminerVoiceType.PieceDrop:
				if (examiner != null)
				{
					file_name = examiner.GetVoice1();
				}
				break;

			default:
				Debug.Assert(false);
				break;
		}

		return file_name;
	}

	/// <summary>
	/// ボイスアセットバンドルを取得する
	/// </summary>
	/// <param name="file_name">ファイル名</param>
	/// <param name="func">OnDownLoadEnd(Piece parent, long handle_id, eDownLoadState state, string error)</param>
	/// <returns>成否</returns>
	public static long RequestVoice<T>(string file_name, CallBackDownload<T> func, bool back_ground_request = false) where T : UnityEngine.Object
	{
		return Request<T>(MakeAssetBundleLoadUrl(ASSET_DIRECTORY_VOICE, file_name), file_name, back_ground_request, (int)eAssetBundleCache.Voice, func);
	}
	
	/// <summary>
	/// チュートリアルアセットバンドルを取得する
	/// </summary>
	/// <param name="location">位置</param>
	/// <param name="func">OnDownLoadEnd(string name, long handle_id, eDownLoadState state, string error)</param>
	/// <returns>成否</returns>
	public static long RequestTutorial<T>(int location, CallBackDownload<T> func, bool back_ground_request = false) where T : UnityEngine.Object
	{
		// The location is zero-padded to five digits, so 12 becomes T00012.
		string file_name = string.Format("{0}{1:D5}", ASSET_TYPE_TUTORIAL, location);
		return Request<T>(MakeAssetBundleLoadUrl(ASSET_DIRECORY_TUTORIAL, file_name), file_name, back_ground_request, (int)eAssetBundleCache.Tutorial, func);
	}

	/// <summary>
	/// バナーアセットバンドルを取得する
	/// </summary>
	/// <param name="banner">バナー</param>
	/// <param name="func">OnDownLoadEnd(GenObject parent, long handle_id, eDownLoadState state, string error)</param>
	/// <returns>成否</returns>
	public static long RequestBanner<T>(AppBannerMasterData banner, CallBackDownload<T> func, int ver = -1, bool back_ground_request = false) where T : UnityEngine.Object
	{
		// Unlike the other master-data helpers, this one has no 9999 fallback, so banner must not
		// be null.
		string file_name = string.Format("{0}{1}", ASSET_TYPE_BANNER, banner.GetDlrIdstr());
		return RequestBanner<T>(file_name, func, ver, back_ground_request);
	}

	/// <summary>
	/// バナーアセットバンドルを取得する
	/// </summary>
	/// <param name="file_name">ファイル名</param>
	/// <param name="func">OnDownLoadEnd(GenObject parent, long handle_id, eDownLoadState state, string error)</param>
	/// <returns>成否</returns>
	private static long RequestBanner<T>(string file_name, CallBackDownload<T> func, int ver = -1, bool back_ground_request = false) where T : UnityEngine.Object
	{
		return Request<T>(MakeAssetBundleLoadUrl(ASSET_DIRECORY_BANNER, file_name), file_name, back_ground_request, (int)eAssetBundleCache.Banner, func);
	}

	/// <summary>
	/// ガシャアセットバンドルを取得する
	/// </summary>
	/// <param name="gasha">ガシャ</param>
	/// <param name="func">OnDownLoadEnd(GenObject parent, long handle_id, eDownLoadState state, string error)</param>
	/// <returns>成否</returns>
	public static long RequestGasha<T>(AppGashaMasterData gasha, CallBackDownload<T> func, bool back_ground_request = false) where T : UnityEngine.Object
	{
		// A null gasha requests G9999; this overload and the shift-rate overload share the Gasha
		// directory and cache category.
		string file_name = string.Format("{0}{1}", ASSET_TYPE_GASHA, gasha == null ? "9999" : gasha.GetDlrIdstr());
		return Request<T>(MakeAssetBundleLoadUrl(ASSET_DIRECORY_GASHA, file_name), file_name, back_ground_request, (int)eAssetBundleCache.Gasha, func);
	}

	/// <summary>
	/// ガシャアセットバンドルを取得する
	/// </summary>
	/// <param name="gasha">ガシャ</param>
	/// <param name="func">OnDownLoadEnd(GenObject parent, long handle_id, eDownLoadState state, string error)</param>
	/// <returns>成否</returns>
	public static long RequestGasha<T>(AppGashaMasterShiftRateData gasha, CallBackDownload<T> func, bool back_ground_request = false) where T : UnityEngine.Object
	{
		// Shift-rate data is named from GetShiftRateDlrIdstr, with the same G9999 fallback.
		string file_name = string.Format("{0}{1}", ASSET_TYPE_GASHA, gasha == null ? "9999" : gasha.GetShiftRateDlrIdstr());
		return Request<T>(MakeAssetBundleLoadUrl(ASSET_DIRECORY_GASHA, file_name), file_name, back_ground_request, (int)eAssetBundleCache.Gasha, func);
	}

	/// <summary>
	/// クエストアセットバンドルを取得する
	/// </summary>
	/// <param name="quest_ch">クエストチャプター</param>
	/// <param name="func">OnDownLoadEnd(GenObject parent, long handle_id, eDownLoadState state, string error)</param>
	/// <returns>成否</returns>
	public static long RequestQuest<T>(AppQuestChMasterData quest_ch, CallBackDownload<T> func, bool back_ground_request = false) where T : UnityEngine.Object
	{
		// A null chapter requests Q9999.
		string file_name = string.Format("{0}{1}", ASSET_TYPE_QUEST, quest_ch == null ? "9999" : quest_ch.GetDlrIdstr());
		return RequestQuest<T>(file_name, func, back_ground_request);
	}

	/// <summary>
	/// クエストアセットバンドルを取得する
	/// </summary>
	/// <param name="file_name">ファイル名</param>
	/// <param name="func">OnDownLoadEnd(GenObject parent, long handle_id, eDownLoadState state, string error)</param>
	/// <returns>成否</returns>
	private static long RequestQuest<T>(string file_name, CallBackDownload<T> func, bool back_ground_request = false) where T : UnityEngine.Object
	{
		return Request<T>(MakeAssetBundleLoadUrl(ASSET_DIRECORY_QUEST, file_name), file_name, back_ground_request, (int)eAssetBundleCache.Quest, func);
	}

	/// <summary>
	/// 背景アセットバンドルを取得する
	/// </summary>
	/// <param name="file_name">ファイル名</param>
	/// <param name="func">OnDownLoadEnd(GenObject parent, long handle_id, eDownLoadState state, string error)</param>
	/// <returns>成否</returns>
	public static long RequestBG<T>(string file_name, CallBackDownload<T> func, bool back_ground_request = false) where T : UnityEngine.Object
	{
		return Request<T>(MakeAssetBundleLoadUrl(ASSET_DIRECORY_BG, file_name), file_name, back_ground_request, (int)eAssetBundleCache.BG, func);
	}

	/// <summary>
	/// TIPSアセットバンドルを取得する
	/// </summary>
	/// <param name="file_name">ファイル名</param>
	/// <param name="func">OnDownLoadEnd(GenObject parent, long handle_id, eDownLoadState state, string error)</param>
	/// <returns>成否</returns>
	public static long RequestTips<T>(AppTipsMasterData master, CallBackDownload<T> func, bool back_ground_request = false, bool priority = false) where T : UnityEngine.Object
	{
		// A null master requests TP9999.
		string file_name = string.Format("{0}{1}", ASSET_TYPE_TIPS, master == null ? "9999" : master.GetDlrIdstr());
		return RequestTips<T>(file_name, func, back_ground_request, priority);
	}

	/// <summary>
	/// TIPSアセットバンドルを取得する
	/// </summary>
	/// <param name="file_name">ファイル名</param>
	/// <param name="func">OnDownLoadEnd(GenObject parent, long handle_id, eDownLoadState state, string error)</param>
	/// <returns>成否</returns>
	public static long RequestTips<T>(string file_name, CallBackDownload<T> func, bool back_groung_request = false, bool priority = false) where T : UnityEngine.Object
	{
		// Forwards the priority flag to Request, as the unit helpers also do.
		return Request<T>(MakeAssetBundleLoadUrl(ASSET_DIRECTORY_TIPS, file_name), file_name, back_groung_request, (int)eAssetBundleCache.Tips, func, priority);
	}

	/// <summary>
	/// 設定終了後時呼ばれる関数
	/// アセットバンドルのバックグラウンドロード
	/// </summary>
	public void AssetBundleBackGroundRequset()
	{
	}

	#region 一括ファイルダウンロード処理

	/// <summary>
	/// ダウンロード(一括)
	/// </summary>
	/// <param name="call_back">callback処理</param>
	public void LumpDownload(LumpCallBack call_back)
	{
		// A second call during an active lump run is ignored. m_lump_loading becomes true only
		// after OnAssetBundleVersionMasterResponse has started the coroutine.
		if (m_lump_loading)
		{
			return;
		}

		m_lump_call_back = call_back;

		AssetBundleVersionMasterRequest();
	}

	/// <summary>
	/// アセットバンドルの更新用データサーバリクエスト
	/// </summary>
	public void AssetBundleVersionMasterRequest()
	{
		// The indicator and tips are shown before the master check. They are hidden again by the
		// error path, by the empty-list path when a callback was given, and by OnLoadEnd.
		AppMessageBox.ShowIndicator(0, 1, 0.0f, new AppMessageBox.stBoxState("ScaleStart", true));
		AppMessageBox.ShowTips(true);

		// マスターの存在チェック
		List<AppAssetVersionMasterData> list = AppDataUtil.QueryAssetVersionMasterDataList();

		// When no asset version rows are stored locally, an unchecked master data request is sent
		// first for the asset_version table, with an empty last_update_date and registration as
		// master data. Its response handler is OnAssetBundleVersionMasterResponse.
		if (list == null || list.Count <= 0)
		{
			AppMasterDataSessionUncheckedRequest request = new AppMasterDataSessionUncheckedRequest();

			List<Dictionary<string, string>> l = new List<Dictionary<string, string>>();
			Dictionary<string, string> m = new Dictionary<string, string>();

			m["table_name"] = "asset_version";
			m["last_update_date"] = string.Empty;
			l.Add(m);

			request.SetTableList(l);

			request.SetIsRegistMaster(true);

			m_request_handle = AppMenuReqHttpSequencer.Instance().Request(request, AppHttpSequencer.eSequenceType.AtFirst, this.OnAssetBundleVersionMasterResponse);
		}
		else
		{
			for (int i = 0; i < list.Count; i++)
			{
				// Existing rows are used only to check presence, so each is disposed. int.MinValue
				// marks that no HTTP request is pending before the handler is called directly.
				AppDataUtil.DisposeData(list[i]);
			}
			list.Clear();
			list = null;

			m_request_handle = int.MinValue;

			OnAssetBundleVersionMasterResponse();
		}
	}

	/// <summary>
	/// ダウンロードで捜査カテゴリリストを取得する
	/// </summary>
	public void GetLumpCategoryList(out List<stCategory> list)
	{
		// Returns 15 categories: 13 fixed ones, BgEffect mapped to the CF directory, and Demo
		// mapped to DemoL or Demo by the demo URL switch. The out parameter receives the same list
		// object that was filled.
		List<stCategory> l = new List<stCategory>();

		l.Add(new stCategory((int)eAssetBundleCategory.Unit, AppAssetBundleManager.ASSET_DIRECORY_UNIT));
		l.Add(new stCategory((int)eAssetBundleCategory.CIcon, AppAssetBundleManager.ASSET_DIRECORY_UNIT_ICON));
		l.Add(new stCategory((int)eAssetBundleCategory.Dish, AppAssetBundleManager.ASSET_DIRECORY_DISH));
		l.Add(new stCategory((int)eAssetBundleCategory.Examiner, AppAssetBundleManager.ASSET_DIRECORY_EXAMINER));
		l.Add(new stCategory((int)eAssetBundleCategory.Piece, AppAssetBundleManager.ASSET_DIRECORY_PIECE));
		l.Add(new stCategory((int)eAssetBundleCategory.ExaminerActor, AppAssetBundleManager.ASSET_DIRECORY_EXAMINER_ACTOR));
		l.Add(new stCategory((int)eAssetBundleCategory.BGM, AppAssetBundleManager.ASSET_DIRECORY_BGM));
		l.Add(new stCategory((int)eAssetBundleCategory.Banner, AppAssetBundleManager.ASSET_DIRECORY_BANNER));
		l.Add(new stCategory((int)eAssetBundleCategory.Gasha, AppAssetBundleManager.ASSET_DIRECORY_GASHA));
		l.Add(new stCategory((int)eAssetBundleCategory.Quest, AppAssetBundleManager.ASSET_DIRECORY_QUEST));
		l.Add(new stCategory((int)eAssetBundleCategory.Bg, AppAssetBundleManager.ASSET_DIRECORY_BG));
		l.Add(new stCategory((int)eAssetBundleCategory.Se, AppAssetBundleManager.ASSET_DIRECORY_SE));
		l.Add(new stCategory((int)eAssetBundleCategory.Voice, AppAssetBundleManager.ASSET_DIRECTORY_VOICE));	// [ChangeRequest:20130130] v4.4

		// 共通化済みエフェクトファイル
		list = l;
		list.Add(new stCategory((int)eAssetBundleCategory.BgEffect, AppAssetBundleManager.ASSET_DIRECORY_COOKEFFECT));

		// デモファイル
		if (AppModuleConstHelper.IsChangeDownLoadDemoUrl())
		{
			list.Add(new stCategory((int)eAssetBundleCategory.Demo, AppAssetBundleManager.ASSET_DIRECORY_DEMO_L));
		}
		else
		{
			list.Add(new stCategory((int)eAssetBundleCategory.Demo, AppAssetBundleManager.ASSET_DIRECORY_DEMO));
		}

	}

	/// <summary>
	/// アセットバンドルのバージョン管理情報取得レスポンス
	/// </summary>
	public void OnAssetBundleVersionMasterResponse()
	{
		// int.MinValue means the handler was called directly. Otherwise an HTTP error ends the
		// lump run without calling the callback, after hiding the indicator and tips and
		// discarding any asset list.
		if (m_request_handle != int.MinValue)
		{
			bool error = AppMenuReqHttpSequencer.Instance().IsError(m_request_handle);

			if (error)
			{
				AppMessageBox.HideIndicator();
				AppMessageBox.HideTips();

				m_lump_loading = false;
				m_lump_call_back = null;
				if (m_asset_list != null)
				{
					m_asset_list.Dispose();
					m_asset_list = null;
				}

				return;
			}

		}
		// アセットのリストアップ
		m_asset_list = new aeList<AppAssetBundleManager.stAsset>(32);

		// 一括ダウンロード進捗値(何番目まで進捗したか)

		m_lump_current_index = 0;
		// Both counters restart from 0 for each master response; m_lump_max is set only once the
		// queue is known.
		m_lump_max = 0;

		// 一括ダウンロード対象フォルダ
		List<stCategory> cate;
		GetLumpCategoryList(out cate);

		for (int i = 0; i < cate.Count; i++)
		{
			stCategory category = cate[i];
			
			// カテゴリ番号が合致するものの全アセットバージョンを対象にする
			List<AppAssetVersionMasterData> assetbundle_list = AppDataUtil.QueryAssetVersionMasterDataList(category.index);

			for (int j = 0; j < assetbundle_list.Count; j++)
			{
				// Every master row of the category is a candidate, but BgEffect rows must also
				// pass IsActiveBgEffectFilename.
				if (cate[i].index == (int)eAssetBundleCategory.BgEffect)
				{
					if (!IsActiveBgEffectFilename(assetbundle_list[j].GetFilename()))
					{
						continue;
					}
				}

				string url = MakeAssetBundleLoadUrl(cate[i].name, assetbundle_list[j].GetFilename());

				// Only rows whose version is not already cached for the built URL are queued, and
				// each row is disposed whether it was queued or not.
				if (!IsVersionCached(url, assetbundle_list[j].GetVersion()))
				{
					stAsset asset;

					asset.category_index = cate[i].index;
					asset.version = assetbundle_list[j].GetVersion();
					asset.url = url;
					asset.file_name = assetbundle_list[j].GetFilename();

					m_asset_list.Add(asset);
				}

				AppDataUtil.DisposeData(assetbundle_list[j]);
			}

			assetbundle_list.Clear();
			assetbundle_list = null;
		}

		// With nothing to fetch, the callback runs right away; the indicator and tips are hidden
		// only when a callback was given.
		if (m_asset_list.GetCount() <= 0)
		{
			if (m_lump_call_back != null)
			{
				AppMessageBox.HideIndicator();
				AppMessageBox.HideTips();

				m_lump_loading = false;
				m_lump_call_back();
				m_lump_call_back = null;
			}
		}
		else
		{
			// Forcing the timer to the window and setting UsingLump makes Execution show the lump
			// counters m_lump_current_index of m_lump_max.
			m_download_time = SHOW_INDICATOR_WINDOW;
			m_flag.On((int)eApplicationFlag.UsingLump);
			m_lump_current_index = 0;
			m_lump_max = m_asset_list.GetCount();

			// 一括ダウンロード開始
			AppApplicationManager.SetSleepSetting(false);
			// The coroutine is started before m_lump_loading is set to true.
			aeCoroutine.Execution(LumpDownloadExexution());
			m_lump_loading = true;
		}

	}

	/// <summary>
	/// 有効なエフェクトファイルか
	/// </summary>
	/// <param name="fname">ファイル名</param>
	private bool IsActiveBgEffectFilename(string fname)
	{
		// Only names whose first two characters are BF or CF are candidates. The CF URL switch
		// picks which of the two is accepted, so BF and CF effects never download in the same run.
		if (fname == null || fname == string.Empty)
		{
			return false;
		}

		string header   = fname.Substring(0, 2);
		bool   is_bf     = header.Equals("BF");
		bool   is_kai_cf = header.Equals(AppAssetBundleManager.ASSET_DIRECORY_COOKEFFECT);
		if (!is_bf && !is_kai_cf)
		{
			return false;
		}

		if (AppModuleConstHelper.IsChangeDownLoadCFUrl())
		{
			return is_kai_cf;
		}

		return is_bf;
	}


	/// <summary>
	/// 一括ダウンロード 処理
	/// </summary>
	public IEnumerator LumpDownloadExexution()
	{
		// The reference timestamp is aligned with the master here, so later Request calls treat
		// cache entries stored with it as current; each lump request also passes this timestamp.
		m_ref_asset_ver_master_time = m_asset_ver_master_time;

		while (true)
		{
			// The indicator is refreshed every frame with the issued count and the list size.
			AppMessageBox.ShowIndicator(m_lump_current_index, m_asset_list.GetCount(), GetProgress(), new AppMessageBox.stBoxState("ScaleStart", true));

			if (m_lump_current_index >= m_lump_max)
			{
				break;
			}
			else
			{
				// A new item is issued only when m_current_loaders is empty, so lump items
				// download one at a time. The index advances as soon as a request is issued, not
				// when it completes.
				if (m_lump_current_index < m_lump_max && m_current_loaders.GetCount() <= 0)
				{
					stAsset temp = m_asset_list[m_lump_current_index];

					switch (temp.category_index)
					{
						// BGM, SE and Voice are fetched as AudioClip and every other category as
						// GameObject. All are download-only, with cache index -1 and OnLoadEnd as
						// the callback.
						case (int)eAssetBundleCategory.BGM:
						case (int)eAssetBundleCategory.Se:
						case (int)eAssetBundleCategory.Voice:	// [ChangeRequest:20130130] v4.4
							Request<AudioClip>
							(
								m_asset_list[m_lump_current_index].url,
								m_asset_list[m_lump_current_index].version,
								m_ref_asset_ver_master_time,
								m_asset_list[m_lump_current_index].file_name,
								true, -1,
								OnLoadEnd<AudioClip>
							);
							break;

						default:
							Request<GameObject>
							(
								temp.url,
								m_asset_list[m_lump_current_index].version,
								m_ref_asset_ver_master_time,
								m_asset_list[m_lump_current_index].file_name,
								true, -1,
								OnLoadEnd<GameObject>
							);
							break;
					}

					m_lump_current_index++;
				}
			}

			// Yields once per frame. After the last item is issued, the loop exits on the next
			// pass and completion is left to OnLoadEnd.
			yield return 0;
		}
	}

	/// <summary>
	/// OnLoadEnd
	/// </summary>
	/// <param name="data">データ</param>
	/// <param name="handle_id">ハンドルID</param>
	/// <param name="state">状態</param>
	/// <param name="error">エラー</param>
	void OnLoadEnd<T>(T data, long handle_id, eDownLoadState state, string error)
	{
		// Runs for every lump item but acts only once the index has reached m_lump_max, that is,
		// after the last item was issued. It then disposes the list, calls and clears the caller's
		// callback, passes true to SetSleepSetting, hides the indicator and tips, and allows a new
		// LumpDownload.
		if (m_lump_current_index >= m_lump_max)
		{
			if (m_asset_list != null)
			{
				m_asset_list.Dispose();
				m_asset_list = null;
			}

			if (m_lump_call_back != null)
			{
				m_lump_call_back();
				m_lump_call_back = null;
			}
			AppApplicationManager.SetSleepSetting(true);
			AppMessageBox.HideIndicator();
			AppMessageBox.HideTips();
			m_lump_loading = false;
		}
	}
	#endregion

	/// <summary>
	/// バージョンを取得する
	/// </summary>
	/// <param name="category">カテゴリー名</param>
	/// <param name="dlr">アセット名</param>
	/// <returns>バージョン</returns>
	private static int GetVersion(eAssetBundle category, string dlr)
	{
		// Reads the version through the current instance, so the single instance must already
		// exist.
		return ((AppAssetBundleManager)aeAssetBundleManager.m_instance).GetVersion(dlr);
	}

	private int GetVersion(string dlr)
	{
		// バージョンの更新状態チェック
		if (!m_asset_data_list.ContainsKey(dlr))
		{
			// A name missing from the map triggers a reload of the whole master list, so a name
			// that is absent from the master causes this query on every lookup.
			SetAssetBundleVersionMasterData();
		}

		// チュートリアル未了なら・・都度ダウンロードを禁止する
		if (!m_asset_data_list.ContainsKey(dlr) && !AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st"))
		{
			// Missing names yield version 1, both here while the tutorial is unfinished and in the
			// return below.
			return 1;
		}

		return !m_asset_data_list.ContainsKey(dlr) ? 1 : m_asset_data_list[dlr].version;
	}

	/// <summary>
	/// 付随アセットリスト取得
	/// </summary>
	/// <param name="category">カテゴリー名</param>
	/// <param name="dlr">アセット名</param>
	/// <returns>付随アセットリスト</returns>
	private static string GetDownLoadList(eAssetBundle category, string dlr)
	{
		return ((AppAssetBundleManager)aeAssetBundleManager.m_instance).DownLoadList(dlr);
	}

	private string DownLoadList(string dlr)
	{
		// バージョンの更新状態チェック
		if (!m_asset_data_list.ContainsKey(dlr))
		{
			// Returns the related file list for the name, or an empty string when the master still
			// has no entry after the reload.
			SetAssetBundleVersionMasterData();
		}

		return !m_asset_data_list.ContainsKey(dlr) ? string.Empty : m_asset_data_list[dlr].ref_name;
	}

	/// [CH起動]アセットバージョンマスターを元にリストを作成する
	private void SetAssetBundleVersionMasterData()
	{
		// Adds only names not yet present, so the first row for a duplicate filename wins and
		// existing entries keep their values until the map is cleared. Each row is disposed and
		// its slot set to null after copying.
		List<AppAssetVersionMasterData> list = AppDataUtil.QueryAssetVersionMasterDataList();

		if (list != null)
		{
			for (int i = 0; i < list.Count; i++)
			{
				if (!m_asset_data_list.ContainsKey(list[i].GetFilename()))
				{
					stAssetData asset_data;
					asset_data.version = list[i].GetVersion();
					asset_data.ref_name = list[i].GetRelFilename();

					m_asset_data_list.Add(list[i].GetFilename(), asset_data);
				}

				AppDataUtil.DisposeData(list[i]);
				list[i] = null;
			}

			list.Clear();
			list = null;
		}
	}

	/// <summary>
	/// アセットがキャッシュされているか
	/// </summary>
	/// <param name="directory">ディレクトリ</param>
	/// <param name="file_name">ファイル名称</param>
	/// <param name="version">バージョン</param>
	/// <returns>true:キャッシュされている false:されていない</returns>
	public bool IsCached(string directory, string file_name, int version)
	{
		// A null or empty directory or file name returns false without building a URL.
		if (directory == null || directory == string.Empty)
		{
			return false;
		}

		if (file_name == null || file_name == string.Empty)
		{
			return false;
		}

		string url = MakeAssetBundleLoadUrl(directory, file_name);

		return IsVersionCached(url, version);
	}

	/// <summary>
	/// バージョンタイムスタンプが更新されているかチェック
	/// </summary>
	/// <param name="time">チェックするタイムスタンプ(秒)。 0の場合は非同期で呼ばれたコールバックの変数で再チェック。</param>
	/// <returns>true:更新されている false:更新されていない</returns>
	public bool IsUpdateVerMaster(long time = 0)
	{
		// With 0, it reports whether the reference timestamp used by Request lags behind the
		// master; any other value is compared with the master timestamp directly.
		if (time == 0)
		{
			return m_ref_asset_ver_master_time != m_asset_ver_master_time;
		}

		return time != m_asset_ver_master_time;
	}
}
