/*
 * Queues, runs and caches asset bundle downloads through one lazily created component whose
 * Execution must be called repeatedly. Regist turns each call into a handle id. It then either
 * queues a hit from the in-memory cache, or files an aeAssetBundleRequest under its asset name in
 * m_requests and m_loders. Execution moves pending requests into the priority and current loader
 * lists through StartDownLoad, polls them for progress, errors and completion, and removes
 * finished ones. The static m_state gates all of this, and error and timeout states make Execution
 * return at once until Reset sets Initialize again. Finished assets go into per-category caches
 * sized by SetLocalCacheCapacity, and queued cache hits are answered at the end of Execution.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// StartDownLoad, ReStartDownLoad, ErrorCallback and the non-generic LoadCacheOnCacheRequest do
/// nothing here. The generic RequestDownLoad, ReRequestDownLoad and LoadCacheOnCacheRequest take
/// the concrete asset type that overrides can supply, because requests store the type only as a
/// string.
/// </summary>
public class aeAssetBundleManager : aeMonoBehaviourBase
{
	// 同時ダウンロードリクエスト数
	protected const int CONCURRENT_REUQEST_COUNT = 1;

	// 優先ダウンロード予約数
	protected const int CONCURRENT_PRIORITY_REQUEST_COUNT = 1;

	// ロードリクエスト上限数
	protected const int CONCURRENT_REQUEST_MAX = 1;

	// リトライ回数
	protected const int RETRY_COUNT = 2;

	// タイムアウト時間
	protected const float TIME_OUT = 40.0f;

	// インスタンス
	protected static System.Object	m_instance			= null;

	// ※カウントアップのみ
	protected static long			m_handle_id;

	// 現在ロード中のローダー
	protected aeList<aeAssetBundleRequest>		m_current_loaders;
	/// <summary>
	/// Started requests whose IsPriority is set go to m_priority_loaders and all others to
	/// m_current_loaders. The sum of both counts is what m_request_limit_count is compared against.
	/// </summary>
	protected aeList<aeAssetBundleRequest>		m_priority_loaders;

	// ステート
	protected static eState			m_state;

	// フラグビット
	protected aeFlag				m_flag;

	// 同時ダウンロード数
	protected int					m_concurrent_request_count;
	/// <summary>
	/// m_priority_request_count caps m_priority_loaders, m_concurrent_request_count caps
	/// m_current_loaders, and m_request_limit_count caps both together. With the defaults of 1
	/// each, only one loader runs at a time in total.
	/// </summary>
	protected int					m_priority_request_count;
	protected int					m_request_limit_count;

	// リトライ回数
	protected int					m_retry_count;
	/// <summary>
	/// One budget shared by every loader: each loader error takes one from m_retry_count, and a
	/// success, OnStart or SetRetryMaxCount refills it to m_retry_max.
	/// </summary>
	protected int					m_retry_max;

	// タイムアウト時間
	protected float					m_time_out;
	/// <summary>
	/// m_time_out counts seconds since any loader last reported progress; once it reaches
	/// m_time_out_max the state becomes TimeOut.
	/// </summary>
	protected float					m_time_out_max;

	// ローカルキャッシュ処理中のみ使用
	protected Queue					m_cache_requests;
	/// <summary>
	/// Filled by Regist on a cache hit as parallel queues: the request at the head of
	/// m_cache_requests pairs with the callback at the head of m_cache_request_callback, so both
	/// are always enqueued and dequeued together.
	/// </summary>
	protected Queue					m_cache_request_callback;

	// データ取得状態
	public enum eDownLoadState
	{
		Success = 0,
		Failed,
		NotConnected,
		NotFound,
		Cancel,
	};

	// 新規にダウンロード要求 * ローダーの上書き禁止
	protected Dictionary<string, aeAssetBundleRequest>	m_loders;

	/// <summary>
	/// m_requests holds requests that are registered but not started and loses the entry in
	/// RequestDownLoad. m_loders keeps the entry until the loader is removed or cancelled, and that
	/// entry is what blocks a second download of the same asset name.
	/// </summary>
	protected Dictionary<string, aeAssetBundleRequest>	m_requests;

	// キャンセルされたローダー
	protected aeList<aeAssetBundleRequest>				m_cancel_loaders;

	// ロード進捗率
	protected aeList<float>			m_progress;

	// キャンセル予約リスト
	protected aeList<long>			m_cancel_list;

	// ローカルキャッシュ管理
	/// <summary>
	/// アセットバンドルローカルキャッシュ情報
	/// </summary>
	public class aeAssetBundleCache
	{
		public string				m_url;
		public int					m_version;
		public string				m_asset_type;
		public string				m_asset_name;
		public object				m_data;

		// 識別子
		public long					m_timestamp;

		/// <summary>
		/// m_data holds the loaded asset; AddLocalCache refuses entries whose m_data is null.
		/// </summary>
		public aeAssetBundleCache(string url, int version, long time, string asset_type, string asset_name, object data)
		{
			m_url					= url;
			m_version				= version;
			m_timestamp				= time;
			m_asset_type			= asset_type;
			m_asset_name			= asset_name;
			m_data					= data;
		}

		// コピーコンストラクタ
		public aeAssetBundleCache(aeAssetBundleCache info)
		{
			CopyFrom(info);
		}

		/// <summary>
		/// Copies field by field, so m_data afterwards refers to the same object as in info.
		/// </summary>
		public void CopyFrom(aeAssetBundleCache info)
		{
			m_url					= info.m_url;
			m_version				= info.m_version;
			m_asset_type			= info.m_asset_type;
			m_asset_name			= info.m_asset_name;
			m_data					= info.m_data;
			m_timestamp				= info.m_timestamp;
		}
	}

	// ローカルキャッシュ情報管理
	protected Dictionary< int, Dictionary<string, aeAssetBundleCache> >	m_caches;
	/// <summary>
	/// Maps category index to the maximum number of entries and stays null until
	/// SetLocalCacheCapacity. Category index -1 means no caching at all.
	/// </summary>
	protected Dictionary< int, int >					m_cache_capacity;

	/// <summary>
	/// Only the first call creates the GameObject and attaches the manager; later calls return the
	/// stored static m_instance.
	/// </summary>
	static private aeAssetBundleManager GetInstance()
	{
		if ( m_instance == null )
		{
			GameObject game_object			= aeGameObject.Create("__aeAssetBundle");
			aeGameObject.DontDeleteOnLoad(game_object);

			m_instance						= aeGameObject.AddComponent<aeAssetBundleManager>(game_object);
		}

		return (aeAssetBundleManager)m_instance;
	}

	protected virtual void Awake()
	{
		// Starting at -1 makes MakeHandleId's pre-increment hand out 0 first, then 1, 2 and so on.
		m_handle_id = -1;

		m_state		= eState.Initialize;

		m_flag			= new aeFlag();
		m_flag.Clear();
		// Background downloads start enabled; SetUseBackGround turns them off.
		m_flag.On( (int)eFlag.UseBackGround );

		SetConcurrentRequestMaxCount(CONCURRENT_REUQEST_COUNT);
		SetPriorityRequestMaxCount(CONCURRENT_PRIORITY_REQUEST_COUNT);
		SetRequestLimitMaxCount(CONCURRENT_REQUEST_MAX);
		SetRetryMaxCount(RETRY_COUNT);
		SetTimeOut(TIME_OUT);
		m_priority_loaders		= new aeList<aeAssetBundleRequest>(32);	// 32個まで事前確保
		m_current_loaders		= new aeList<aeAssetBundleRequest>(32);	// 32個まで事前確保
		m_progress				= new aeList<float>(32);
		m_cache_requests		= new Queue();
		m_cache_request_callback = new Queue();
		m_loders				= new Dictionary<string, aeAssetBundleRequest>();
		m_requests				= new Dictionary<string, aeAssetBundleRequest>();
		m_cancel_list			= new aeList<long>(32);
		m_cancel_loaders		= new aeList<aeAssetBundleRequest>(32);
		// Starts empty; a category only appears through SetLocalCacheCapacity, and
		// m_cache_capacity stays null until then.
		m_caches				= new Dictionary<int, Dictionary<string, aeAssetBundleCache>>();

		// Until the coroutine sees Caching.ready, CacheReady stays off and Execution returns at
		// once, so early Regist calls only pile up in m_requests.
		StartCachingReady();
	}

	/// <summary>
	/// Each call runs the active loaders (priority list first) and starts new requests as limits
	/// allow. It then checks the timeout, drops cancelled loaders that have finished, and answers
	/// queued cache hits.
	/// </summary>
	public virtual void Execution()
	{
		if (!IsReadyCacheSystem())
		{
			return;
		}

		// エラー中はロードしない
		if ( m_state == eState.ErrorDownLoad ||
			 m_state == eState.NotConnected ||
 		     m_state == eState.NotFound ||
			 m_state == eState.TimeOut )
		{
			// Nothing in Execution leaves these states, so loading, cancel cleanup and cache
			// delivery stay stopped until Reset sets Initialize.
			return;
		}

		// ローディング開始
		if ( m_state == eState.DownLoading ||
			 m_state == eState.BackGroundDownLoading )
		{
			// Set by ExecutionRequestLoader when any loader in either list reported progress
			// during this call.
			var is_step		= false;

			// エラーチェック＆終了チェック
			m_time_out	+= aeUnityEngine.aeTime.GetDeltaTime();

			// ローディング中リクエスト
			// 優先ダウンロード
			ExecutionRequestLoader(m_priority_loaders, true, ref is_step);

			// 現在ロード中のローダー
			ExecutionRequestLoader(m_current_loaders, false, ref is_step);

			// ロード開始
			bool limit_request = false;

			// 優先予約数に足りないとき
			if ( m_priority_request_count > m_priority_loaders.GetCount() )
			{
				// Each pass starts the first foreground priority request that the dictionary
				// enumerates, then recounts.
				var request_count	= GetRequestCount();
				if ( request_count.priority_count > 0 )
				{
					// The loop ends when a limit is hit or no priority requests remain, which
					// relies on StartDownLoad taking the entry out of m_requests as
					// RequestDownLoad does.
					while(true)
					{
						foreach (var key in m_requests)
						{
							if (!key.Value.GetLoader().IsDownLoadOnlyFlag())
							{
								if (key.Value.IsPriority())
								{
									// 優先ダウンロードのみ
									if ( m_priority_loaders.GetCount() >= m_priority_request_count ||
										 m_request_limit_count <= (m_priority_loaders.GetCount() + m_current_loaders.GetCount()))
									{
										limit_request	= true;
										break;
									}

									// The break right after StartDownLoad keeps the foreach from
									// enumerating m_requests again after the entry was removed.
									StartDownLoad(key.Key, key.Value);
									break;
								}
							}
						}

						// 優先ダウンロード数が満帆になったか、すべての優先予約をロードし終えた時
						if ( limit_request )
						{
							break;
						}

						request_count				= GetRequestCount();
						if ( request_count.priority_count <= 0 )
						{
							break;
						}
					}
				}
			}

			// 優先ダウンロード予約数に足りていれば
			if ( !limit_request )
			{
				// Starts foreground requests one per pass until a limit is hit. For example, with
				// the default limits of 1, a running priority loader already meets
				// m_request_limit_count, so the first check breaks and nothing else starts.
				while(true)
				{
					// 同時アクセス数以上であれば
					if (m_request_limit_count <= (m_priority_loaders.GetCount() + m_current_loaders.GetCount()))
					{
						break;
					}

					if (m_current_loaders.GetCount() >= m_concurrent_request_count)
					{
						break;
					}

					var request_count	= GetRequestCount();
					if ( request_count.default_count <= 0 )
					{
						break;
					}

					foreach (var key in m_requests)
					{
						// This takes the first foreground request in enumeration order, which can
						// be a priority one when the priority phase above did not run;
						// RequestDownLoad then files it in m_priority_loaders.
						if (!key.Value.GetLoader().IsDownLoadOnlyFlag())
						{
							StartDownLoad(key.Key, key.Value);
							break;
						}
					}
				}

				// Background requests start only while UseBackGround is on, and they compete with
				// normal downloads for the same m_current_loaders slots.
				if ( m_flag.Check((int)aeAssetBundleManager.eFlag.UseBackGround) )
				{
					while(true)
					{
						// 同時アクセス数以上であれば
						if ( m_request_limit_count <= (m_priority_loaders.GetCount() + m_current_loaders.GetCount()) )
						{
							break;
						}

						// バックグランドロードは片手間なので、一個ずつ実行する
						// 実行中のローダーが限界に達していたらバックグランドは無視する
						if ( m_current_loaders.GetCount() >= m_concurrent_request_count )
						{
							break;
						}

						var request_count	= GetRequestCount();
						if ( request_count.background_count <= 0 )
						{
							break;
						}

						foreach (var key in m_requests)
						{
							// 通常ダウンロードだったらスキップ
							if ( !key.Value.GetLoader().IsDownLoadOnlyFlag() )
							{
								continue;
							}

							StartDownLoad(key.Key, key.Value);
							break;
						}
					}
				}
			}

			// Resetting here makes the timeout measure stall time, not total time. With the 40
			// second default, a download that reports progress at least once every 40 seconds
			// never times out.
			if ( is_step )
			{
				m_time_out = 0.0f;
			}

			if ( m_time_out >= m_time_out_max )
			{
				m_state		= eState.TimeOut;
				OnError();
			}
		}

		// キャンセルされたローダーの完了待ち
		for (int loader_no = m_cancel_loaders.GetCount() - 1; loader_no >= 0; --loader_no)
		{
			if (!m_cancel_loaders[loader_no].GetLoader().IsFinishDownload())
			{
				continue;
			}

			ResetCancelLoader(loader_no);
		}

		// キャッシュ要求ローダーは実行毎に処理が終わる
		RunningLocalCache();
	}

	/// <summary>
	/// Walks the list from the end so that removing by index does not skip any entry. is_step is
	/// shared by both calls, so progress in either list resets the timeout.
	/// </summary>
	private void ExecutionRequestLoader(aeList<aeAssetBundleRequest> loaders, bool is_priority, ref bool is_step)
	{
		// 後ろから処理する
		for (int loader_no = loaders.GetCount() - 1; loader_no >= 0; --loader_no)
		{
			// キャンセル予約リストを登録
			loaders[loader_no].GetLoader().SetCancelList(m_cancel_list);

			// バックグラウンドダウンロードかどうか
			bool is_only_download	= loaders[loader_no].GetLoader().IsDownLoadOnlyFlag();

			// 進捗更新
			if (loaders[loader_no].GetLoader().IsProgressed())
			{
			is_step		= true;
			}

			// 進捗管理
			int		index	= loaders[loader_no].GetLoader().GetProgressIndex();
			// -1 marks a background loader, which has no slot in m_progress.
			if (index != -1)
			{
				m_progress[index] = loaders[loader_no].GetLoader().GetProgress();
			}

			// ローダー終了確認
			if (loaders[loader_no].GetLoader().IsFinishDownload() &&
				!loaders[loader_no].GetLoader().IsCancel())
			{
				// エラーハンドル
				if (loaders[loader_no].GetLoader().IsError())
				{
					// リトライ回数オーバーの場合はエラー
					if ((m_retry_count -= 1) >= 0)
					{
						// リトライ
						ReStartDownLoad(loaders[loader_no].GetLoader().GetRequestInstance());
					}
					else
					{
						// バックグラウンドダウンロードだったら、エラー処理は行わず次へ
						if (is_only_download)
						{
							// コールバックの登録
							ErrorCallback(loaders[loader_no]);

							// ローダー削除
							if (is_priority)
							{
								RemovePriorityRequest(loader_no);
							}
							else
							{
								RemoveRequest(loader_no);
							}

							// 全ローダー完了確認
							if (GetAllLoaderCount() <= 0)
							{
								var request_count = GetRequestCount();
								// バックグラウンドでないリクエストが存在しなければ、ダウンロード終了
								if (request_count.priority_count <= 0 && request_count.default_count <= 0 && m_state == eState.DownLoading)
								{
									OnFinish();
								}
								// 強制バックグラウンドダウンロードだったら、終了判定にしない
								else if (request_count.priority_count <= 0 && request_count.default_count <= 0 && request_count.background_count <= 0 && m_flag.Check((int)eFlag.UseBackGround))
								{
									m_state		= eState.FinishDownLoad;
								}
							}
						}
						// バックグラウンドダウンロードじゃなかったら、通信中止
						else
						{
							// A failed foreground loader stays in its list, which lets
							// GetAssetName and GetErrorContext find it; the state chosen here
							// stops Execution.
							if (loaders[loader_no].GetLoader().IsNotConnected())
							{
								// 通信を断つよ
								m_state		= eState.NotConnected;
							}
							else if (loaders[loader_no].GetLoader().IsFileNotFound())
							{
								// 404-File Not Found
								m_state		= eState.NotFound;
							}
							else
							{
								// その他、ダウンロード時一回でもエラーになったら、通信を断つよ
								m_state		= eState.ErrorDownLoad;
							}

							OnError();
						}
					}
				}
				// エラーではない正常終了
				else if (
						(!is_only_download && loaders[loader_no].GetLoader().IsAvailableAsset()) || 
						(is_only_download || loaders[loader_no].GetLoader().IsCancel()))
				{
					// A success refills the shared retry budget.
					m_retry_count	= m_retry_max;

					// ローカルキャッシュ登録
					SetLocalCache(loaders[loader_no]);

					// ローダー削除
					if (is_priority)
					{
						RemovePriorityRequest(loader_no);
					}
					else
					{
						RemoveRequest(loader_no);
					}

					// 全ローダー完了確認
					if (GetAllLoaderCount() <= 0)
					{
						var request_count = GetRequestCount();
						// バックグラウンドでないリクエストが存在しなければ、ダウンロード終了
						if (request_count.priority_count <= 0 && request_count.default_count <= 0 && m_state == eState.DownLoading)
						{
							OnFinish();
						}
						// 強制バックグラウンドダウンロードだったら、終了判定にしない
						else if (request_count.priority_count <= 0 && request_count.default_count <= 0 && request_count.background_count <= 0 && m_flag.Check((int)eFlag.UseBackGround))
						{
							m_state		= eState.FinishDownLoad;
						}
					}
				}
			}
		}
	}

	private int GetAllLoaderCount()
	{
		int size	= m_priority_loaders.GetCount();
		size	+= (m_current_loaders.GetCount());

		return size;
	}

	/// <summary>
	/// Averages the m_progress slots, one per foreground request since the last OnStart. For
	/// example, slots 1.0, 0.5 and 0.0 give 0.5; background requests have no slot and do not count.
	/// </summary>
	public virtual float GetProgress()
	{
		float value		= 0.0f;

		for (int i = 0; i < m_progress.GetCount(); ++i)
		{
			value	+= m_progress[i];
		}

		return value / m_progress.GetCount();
	}

	/// <summary>
	/// Number of foreground requests given a progress slot since the last OnStart.
	/// </summary>
	public int GetMaxCount()
	{
		return m_progress.GetCount();
	}

	protected struct stRequestCount
	{
		public int			priority_count;
		public int			default_count;
		public int			background_count;
	}
	/// <summary>
	/// Counts only requests not yet started, in m_requests: foreground priority, foreground normal,
	/// and background, where the priority flag of background requests is ignored.
	/// </summary>
	protected stRequestCount GetRequestCount()
	{
		var request	= new stRequestCount();

		foreach (var key in m_requests)
		{
			// 通常ダウンロードなら
			if (!key.Value.GetLoader().IsDownLoadOnlyFlag())
			{
				// 優先
				if (key.Value.IsPriority())
				{
					++request.priority_count;
				}
				// 通常
				else
				{
				++request.default_count;
			}
			}
			else
			{
				++request.background_count;
			}
		}

		return request;
	}

	public virtual void SetConcurrentRequestMaxCount(int count)
	{
		m_concurrent_request_count	= count;
	}

	public virtual void SetPriorityRequestMaxCount(int count)
	{
		m_priority_request_count	= count;
	}

	public virtual void SetRequestLimitMaxCount(int count)
	{
		m_request_limit_count		= count;
	}

	/// <summary>
	/// Also refills the current budget to the new maximum.
	/// </summary>
	public virtual void SetRetryMaxCount(int count)
	{
		m_retry_max						= count;
		m_retry_count					= m_retry_max;
	}

	/// <summary>
	/// Stall limit in seconds, checked against m_time_out in Execution.
	/// </summary>
	public virtual void SetTimeOut(float time)
	{
		m_time_out_max					= time;
	}

	public void SetUseBackGround(bool use)
	{
		if (use)
		{
			m_flag.On((int)eFlag.UseBackGround);
		}
		else
		{
			m_flag.Off((int)eFlag.UseBackGround);
		}
	}

	/// <summary>
	/// Drops every pending request, queued cache hit, callback and loader, and restarts handle ids
	/// at 0, so a new handle can equal one handed out before. m_caches and m_flag are left as they
	/// are.
	/// </summary>
	public virtual void Reset()
	{
		// キャッシュをクリアするよ
		m_state					= eState.Initialize;
		m_requests.Clear();
		m_cache_requests.Clear();
		m_cache_request_callback.Clear();
		m_progress.Clear();
		m_cancel_list.Clear();
		ResetLoader();

		m_handle_id	= -1;
	}

	protected virtual void ResetLoader()
	{
		m_loders.Clear();
		m_cancel_loaders.Clear();

		// 廃棄
		for (int i = 0; i < m_priority_loaders.GetCount(); ++i)
		{
			m_priority_loaders[i]	= null;
		}

		m_priority_loaders.Clear();

		// 廃棄
		for (int i = 0; i < m_current_loaders.GetCount(); ++i)
		{
			m_current_loaders[i]	= null;
		}

		m_current_loaders.Clear();
	}

	/// <summary>
	/// Frees the asset name so a later Regist for it creates a new loader.
	/// </summary>
	protected virtual void ResetLoader(string asset_name)
	{
		if (m_loders.ContainsKey(asset_name))
		{
			m_loders.Remove(asset_name);
		}
	}

	/// <summary>
	/// index refers to m_cancel_loaders; Execution calls this once the cancelled loader reports
	/// finished.
	/// </summary>
	protected virtual void ResetCancelLoader(int index)
	{
		// ローダーに対する再登録防止用
		m_cancel_loaders.RemoveAt(index);
	}


	/// <summary>
	/// Begins a new foreground batch: the progress slots are cleared, so GetProgress only covers
	/// requests registered from here on.
	/// </summary>
	public virtual void OnStart()
	{
		m_state						= eState.DownLoading;
		m_flag.Off((int)eFlag.DownloadRequest);
		m_progress.Clear();
		m_retry_count				= m_retry_max;

		// タイムアウト時間をリセット
		m_time_out					= 0.0f;
	}

	/// <summary>
	/// Unlike OnStart, this keeps the existing progress slots.
	/// </summary>
	public virtual void OnReStart()
	{
		m_state						= eState.DownLoading;
		m_flag.Off((int)eFlag.DownloadRequest);
		m_retry_count				= m_retry_max;

		// タイムアウト時間をリセット
		m_time_out					= 0.0f;
	}

	/// <summary>
	/// Runs once no loader is active and no foreground request is pending; any pending background
	/// request keeps the state at BackGroundDownLoading.
	/// </summary>
	public virtual void OnFinish()
	{
		m_state			= (GetRequestCount().background_count <= 0) ? eState.FinishDownLoad : eState.BackGroundDownLoading;
	}

	public virtual void OnError()
	{
		// バンドルの不具合で持ってこれてないかも知んないし
		// ここで通知すんのやめます。
	}

	public virtual bool IsDownLoadError()
	{
		if (m_state == eState.ErrorDownLoad)
		{
			// 勘弁して~
			return	true;
		}

		return false;
	}

	/// <summary>
	/// Returns the name from the first loader reporting an error, priority list first, or an empty
	/// string when none does.
	/// </summary>
	public virtual string GetAssetName()
	{
		// エラーローダー検索
		for (int i = 0; i < m_priority_loaders.GetCount(); ++i)
		{
			if (m_priority_loaders[i].GetLoader().IsError())
			{
				return m_priority_loaders[i].GetLoader().GetAssetName();
			}
		}

		// エラーローダー検索
		for (int i = 0; i < m_current_loaders.GetCount(); ++i)
		{
			if (m_current_loaders[i].GetLoader().IsError())
			{
				return m_current_loaders[i].GetLoader().GetAssetName();
			}
		}

		return string.Empty;
	}

	/// <summary>
	/// Same search order as GetAssetName, returning that loader's error text.
	/// </summary>
	public virtual string GetErrorContext()
	{
		// エラーローダー検索
		for (int i = 0; i < m_priority_loaders.GetCount(); ++i)
		{
			if (m_priority_loaders[i].GetLoader().IsError())
			{
				return m_priority_loaders[i].GetLoader().GetErrorContext();
			}
		}

		// エラーローダー検索
		for (int i = 0; i < m_current_loaders.GetCount(); ++i)
		{
			if (m_current_loaders[i].GetLoader().IsError())
			{
				return m_current_loaders[i].GetLoader().GetErrorContext();
			}
		}

		return string.Empty;
	}

	protected enum eRequestStartReusltCode
	{
		None,

		// リクエスト成功
		Success,

		// 失敗：リクエスト数超過
		FailedMoreThanOne,

		// 失敗：ローダーがない
		FailedNoLoder,
	};

	/// <summary>
	/// 取得リクエスト実行
	/// </summary>
	/// <param name="asset_name">アセット名称</param>
	/// <param name="request">リクエスト</param>
	protected virtual eRequestStartReusltCode StartDownLoad(string asset_name, aeAssetBundleRequest request)
	{
		return eRequestStartReusltCode.None;
	}

	/// <summary>
	/// The request goes into a loader list whether Load succeeds or not. The state is read from
	/// m_requests before Remove, because the indexer would throw once the key is gone.
	/// </summary>
	protected eRequestStartReusltCode RequestDownLoad<T>(string asset_name, aeAssetBundleRequest request) where T : class
	{
		eRequestStartReusltCode	code	= eRequestStartReusltCode.None;
		// 実行するよ
		if (request.GetLoader().Load<T>(request))
		{
			code	= eRequestStartReusltCode.Success;
		}
		else
		{
			code	= eRequestStartReusltCode.FailedMoreThanOne;
		}

		// 最後が優先ダウンロードだった場合に優先リクエストに
		// 優先リクエストは一つしか立ち上がらない物として開発シート上設定されているので
		if ( request.IsPriority() )
		{
			m_priority_loaders.Add(request);
		}
		else
		{
			m_current_loaders.Add(request);
		}

		// バックグラウンドでダウンロードが行われているのだ
		m_state		= (!m_requests[asset_name].GetLoader().IsDownLoadOnlyFlag()) ? eState.DownLoading : eState.BackGroundDownLoading;
		m_requests.Remove(asset_name);

		return	code;
	}

	/// <summary>
	/// The base version resets state and timeout through OnReStart and leaves the loader itself
	/// unchanged.
	/// </summary>
	protected virtual eRequestStartReusltCode ReStartDownLoad(aeAssetBundleRequest request)
	{
		// An automatic retry keeps what is left of the retry budget.
		int retry_count = m_retry_count;
		OnReStart();
		m_retry_count = retry_count;

		return eRequestStartReusltCode.None;
	}

	/// <summary>
	/// Restarts the existing loader with the concrete asset type instead of filing a new request.
	/// </summary>
	protected eRequestStartReusltCode ReRequestDownLoad<T>(aeAssetBundleRequest request) where T : class
	{
		if ( request.GetLoader().ReLoad<T>() )
		{
			return eRequestStartReusltCode.Success;
		}
		else
		{
			return eRequestStartReusltCode.FailedMoreThanOne;
		}
	}

	/// <summary>
	/// Also frees the asset name in m_loders, so the asset can be requested again.
	/// </summary>
	protected virtual void RemoveRequest(int index)
	{
		ResetLoader(m_current_loaders[index].GetManagedName());

		m_current_loaders.RemoveAt(index);
	}

	protected virtual void RemovePriorityRequest(int index)
	{
		ResetLoader(m_priority_loaders[index].GetManagedName());

		m_priority_loaders.RemoveAt(index);
	}

	/// <summary>
	/// Removes only the last request in m_current_loaders whose asset name matches.
	/// </summary>
	protected virtual void RemoveRequest(string asset_name)
	{
		for (int i = (m_current_loaders.GetCount() - 1); i >= 0; --i)
        {
            if (m_current_loaders[i].GetAssetName() == asset_name)
            {
                RemoveRequest(i);
                break;
            }
		}
	}

	protected virtual void RemovePriorityRequest(string asset_name)
	{
		for (int i = (m_priority_loaders.GetCount() - 1); i >= 0; --i)
        {
            if (m_priority_loaders[i].GetAssetName() == asset_name)
            {
				RemovePriorityRequest(i);
                break;
            }
		}
	}

	protected virtual void ErrorCallback(aeAssetBundleRequest loader)
	{
		// dummy
	}

	/// <summary>
	/// Pre-increment, so every call returns one more than the previous id.
	/// </summary>
	protected long MakeHandleId()
	{
		// コールバックＩＤ
		return ++m_handle_id;
	}

	//-----------------------------------------------------
	// 取得要求コールバック
	//-----------------------------------------------------
	public delegate void CallBackDownload<T>(T asset, long handle_id, eDownLoadState state, string error_context = "");

	/// <summary>
	/// 取得リクエスト
	/// </summary>
	/// <param name="url">URL</param>
	/// <param name="version">バージョン番号</param>
	/// <param name="time">タイムスタンプ</param>
	/// <param name="asset_name">アセット名称</param>
	/// <param name="back_ground_request">バックグラウンドダウンロード</param>
	/// <param name="cache_category_index">キャッシュカテゴリ</param>
	/// <param name="func">完了時コールバック</param>
	/// <param name="priority">優先リクエスト</param>
	static public long Request<T>( string url, int version, long time, string asset_name, bool back_ground_request, int cache_category_index = -1, CallBackDownload<T> func = null, bool priority = false) where T : class
	{
		// The static entry point creates the manager on first use and passes back_ground_request
		// on as download_only.
		return GetInstance().Regist(url, version, time, asset_name, back_ground_request, cache_category_index, func, priority);
	}

	public virtual long Regist<T>(string url, int version, long time, string asset_name, bool download_only, int cache_category_index = -1, CallBackDownload<T> func = null, bool priority = false) where T : class
	{
		// ハンドルを作る
		long handle_id = MakeHandleId();

		//
		// 新規ファイルの取得をＯｎするよ
		// 強制ダウンロードのみで処理が終わっていると更新時に漏れる
		//
		// 後ろから処理しないと余る
		for (int i = (m_priority_loaders.GetCount() - 1); i >= 0; --i)
		{
			// A loader that has finished but not yet been removed by Execution is cached now, so
			// the cache check below can already answer for its URL.
			if (m_priority_loaders[i].GetLoader().IsFinishDownload() &&
				m_priority_loaders[i].GetLoader().IsAvailableAsset())
			{
				SetLocalCache(m_priority_loaders[i]);
			}
		}	

		for (int i = (m_current_loaders.GetCount() - 1); i >= 0; --i)
		{
			if (m_current_loaders[i].GetLoader().IsFinishDownload() &&
				m_current_loaders[i].GetLoader().IsAvailableAsset())
			{
				SetLocalCache(m_current_loaders[i]);
			}
		}

        // ローカルに有効なキャッシュが存在している場合、ローダーを使わない
		if (IsExistLocalCache(cache_category_index, url, version))
		{
			// A cache hit creates a request without a loader and with the priority flag off. The
			// handle is returned at once, and RunningLocalCache delivers the data later.
			aeAssetBundleRequest	request	= new aeAssetBundleRequest(
				handle_id, 
				url, 
				version, 
				time, 
				typeof(T).ToString(), 
				asset_name, 
				cache_category_index, 
				false);	// 優先リクエストフラグ、キャンセルワードはローダー登録保証のため削除

			m_cache_requests.Enqueue(request);

			{
				aeAssetBundleCallBack<T>	callback = new aeAssetBundleCallBack<T>(handle_id, func);
				m_cache_request_callback.Enqueue(callback);
			}

			return handle_id;
		}

        // どうやら、ダウンロードが必要になった模様
		// ダウンロード可能な状態か
		if (m_state == eState.Initialize ||
			m_state == eState.FinishDownLoad ||
			m_state == eState.BackGroundDownLoading)
		{
			// バックグラウンドダウンロードの場合は
			if ( download_only )
			{
				m_state		= eState.BackGroundDownLoading;
			}
			else
			{
				OnStart();
			}
		}

		// 同じアセットのロードはさせないよ Key:ファイル名
		if (!m_loders.ContainsKey(asset_name))
		{
			string asset_type	= typeof(T).ToString();

			if ( download_only )
			{
				// バックグラウンドダウンロードは面倒なので進捗管理を行わない
				aeAssetBundleRequest request	= new aeAssetBundleRequest(handle_id, url, version, time, asset_type, asset_name, cache_category_index, aeAssetBundleLoader.Generate(version, asset_type, asset_name, -1, true), priority);
				m_requests.Add(asset_name, request);
				m_loders.Add(asset_name, request);
			}
			else
			{
			// The progress index is the current slot count. For example, the third foreground
			// request since OnStart gets index 2.
			aeAssetBundleRequest request	= new aeAssetBundleRequest(handle_id, url, version, time, asset_type, asset_name, cache_category_index, aeAssetBundleLoader.Generate(version, asset_type, asset_name, m_progress.GetCount(), false), priority);
			m_requests.Add(asset_name, request);
			m_progress.Add(0.0f);
			m_loders.Add(asset_name, request);

			// キャッシュが登録されていなければマネージャーのダウンロード進捗のみ更新
			if ( !IsVersionCached(url, version) && 
				 !m_flag.Check((int)eFlag.DownloadRequest) )
			{
				m_flag.On((int)eFlag.DownloadRequest);
			}
		}
		}
		// バックグラウンドダウンロードだった場合にダウンロード進捗を加算する
		else if (
				!download_only && m_loders[asset_name].GetLoader().IsDownLoadOnlyFlag() )
		{
			// A foreground request for an asset already queued or loading in the background turns
			// that loader into a foreground one with its own progress slot.
			m_loders[asset_name].GetLoader().SetDownLoadOnlyFlag(false);
			m_loders[asset_name].GetLoader().SetProgressIndex(m_progress.GetCount());
			m_progress.Add(0.0f);

			// キャッシュが登録されていなければマネージャーのダウンロード進捗のみ更新
			if (!IsVersionCached(url, version) && !m_flag.Check((int)eFlag.DownloadRequest))
			{
				m_flag.On((int)eFlag.DownloadRequest);
			}
		}

		// 完了時コールバックを登録する
		if ( func != null )
		{
			// Callbacks attach to the request stored under the asset name, so several handles can
			// wait on one download.
			m_loders[asset_name].RegisetCallBack(handle_id, func);
		}

		return handle_id;
	}

	/// <summary>
	/// Returns false only when the handle is already in m_cancel_list, so cancelling a handle a
	/// second time returns false.
	/// </summary>
	public virtual bool RequestCancel<T>(long handle_id) where T : class
	{
		if (!m_cancel_list.Contains(handle_id))
		{
			// 該当データ検索
			foreach (var key in m_loders)
			{
				// Compares against the handle stored on the request, which is the handle from the
				// Regist that created it.
				if (key.Value.GetHandleId() == handle_id)
				{
					// リストから削除よ
					if (key.Value.IsPriority())
				{
					for (int i = (m_priority_loaders.GetCount() - 1); i >= 0; --i)
					{
							if (m_priority_loaders[i].GetAssetName() == key.Key)
						{
							m_priority_loaders.RemoveAt(i);
							break;
						}
					}
					}
					else
					{
						for (int i = (m_current_loaders.GetCount() - 1); i >= 0; --i)
						{
							if (m_current_loaders[i].GetAssetName() == key.Key)
							{
								m_current_loaders.RemoveAt(i);
								break;
							}
						}
					}

					// 管理からも消しちゃいます。
					if (m_loders.ContainsKey(key.Key))
					{
						m_loders.Remove(key.Key);
					}

					if (m_requests.ContainsKey(key.Key))
					{
						m_requests.Remove(key.Key);
					}

					// キャンセルワード登録よ
					m_cancel_loaders.Add(key.Value);

					break;
				}
			}

			// キャンセルリストにハンドルIDを登録
			m_cancel_list.Add(handle_id);

            return true;
        }

        return false;
    }

	//--------------------
	//
	// キャッシュ管理
	//
	//--------------------
    public void CleanCache()
    {
        // Caching.CleanCache clears Unity's asset bundle cache; each registered in-memory category
        // is then emptied, and nothing more happens if no capacities were ever set.
        Caching.CleanCache();

        if (m_cache_capacity == null)
        {
            return;
        }

        foreach (var kvp in m_cache_capacity)
        {
			m_caches[kvp.Key].Clear();
        }
	}

	/// <summary>
	/// Each category may be registered once, because Dictionary.Add throws ArgumentException for a
	/// key already in m_caches. Each value serves both as the initial dictionary size and as the
	/// eviction limit.
	/// </summary>
	protected virtual void SetLocalCacheCapacity(Dictionary< int, int > capacity)
	{
		foreach (var kvp in capacity)
		{
			var caches	= new Dictionary<string, aeAssetBundleCache>(kvp.Value);
			m_caches.Add(kvp.Key, caches);
		}

		m_cache_capacity	= capacity;
	}

	/// <summary>
	/// A hit needs the category, the URL and the exact version. For example, version 3 cached and
	/// version 4 requested is a miss, after which SetLocalCache replaces the entry.
	/// </summary>
	protected virtual bool IsExistLocalCache(int cache_category_index, string url, int version)
	{
		if ( m_caches.ContainsKey(cache_category_index) &&
			 m_caches[cache_category_index].ContainsKey(url) &&
			 m_caches[cache_category_index][url].m_version == version )
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Matches any version and hands out a copy of the entry, whose m_data still refers to the
	/// cached object.
	/// </summary>
	protected virtual bool GetLocalCache(int cache_category_index, string url, out aeAssetBundleCache out_info)
	{
		out_info		= null;
		if ( m_caches.ContainsKey(cache_category_index) &&
			 m_caches[cache_category_index].ContainsKey(url) )
		{
			var info	= m_caches[cache_category_index][url];
			out_info	= new aeAssetBundleCache(info);

			return true;
		}

		return false;
	}

	/// <summary>
	/// A category other than -1 must already be registered, since the m_caches indexer below throws
	/// KeyNotFoundException otherwise. An entry with the same version is kept, and an older version
	/// is removed first.
	/// </summary>
	protected virtual void SetLocalCache(aeAssetBundleRequest request)
	{
		// キャッシュカテゴリ未指定ならスキップする
		if ( request.GetCacheCategoryIndex() == -1 )
		{
			return;
		}

		if ( IsExistLocalCache(request.GetCacheCategoryIndex(), request.GetURL(), request.GetVersion()) )
		{
			return;
		}

		if (m_caches[request.GetCacheCategoryIndex()].ContainsKey(request.GetURL()))
		{
			RemoveLocalCache(request.GetCacheCategoryIndex(), request.GetURL());
		}

		aeAssetBundleCache			cache_data
			= new aeAssetBundleCache(request.GetURL(), request.GetVersion(), request.GetTimestamp(), request.GetAssetType(), request.GetAssetName(), request.GetLoader().GetAssetData());
		AddLocalCache(request.GetCacheCategoryIndex(), cache_data);
	}

	protected virtual void RemoveLocalCache(int cache_category_index, string url)
	{
		if ( !m_caches.ContainsKey(cache_category_index) )
		{
			return; 
		}

		var set			= m_caches[cache_category_index];
		if ( !set.ContainsKey(url) )
		{
			return;
		}

		set.Remove(url);
	}

	protected virtual void AddLocalCache(int cache_category_index, aeAssetBundleCache cache_data)
	{
		if ( !m_caches.ContainsKey(cache_category_index) )
		{
			return; 
		}

		// Loaders without asset data leave the cache unchanged.
		if ( cache_data.m_data == null )
		{
			return;
		}

		var set						= m_caches[cache_category_index];

		// 保持上限に達した場合は開放
		if (set.Count >= m_cache_capacity[cache_category_index])
		{
			// Evicts one entry, whichever the dictionary enumerates first. With capacity 2 and two
			// entries, one goes and the new entry brings the count back to 2.
			foreach (var key in set)
			{
				set.Remove(key.Key);
				break;
			}
		}

		set.Add(cache_data.m_url, cache_data);
	}

	protected virtual void LoadCacheOnCacheRequest(aeAssetBundleCache cache_data)
	{
		// ここで各コールバック
	}

	/// <summary>
	/// Uses the callback at the head of m_cache_request_callback, which pairs with the request
	/// being answered. The direct cast throws InvalidCastException when that callback was made for
	/// another type.
	/// </summary>
	protected void LoadCacheOnCacheRequest<T>(aeAssetBundleCache data) where T : class
	{
		aeAssetBundleCallBack<T>	callback	= (aeAssetBundleCallBack<T>)m_cache_request_callback.Peek();
		if ( callback.GetCallBack() != null )
		{
			callback.GetCallBack()(data.m_data as T, callback.GetHandleId(), eDownLoadState.Success);
		}
	}

	public virtual void RemoveLocalCacheCateroy(int cache_category_index)
	{
		// Throws KeyNotFoundException for a category never passed to SetLocalCacheCapacity.
		m_caches[cache_category_index].Clear();
	}

	/// <summary>
	/// ローカルキャッシュを実行する
	/// </summary>
	public virtual void RunningLocalCache()
	{
		// Drains the whole queue in one call. A hit whose entry was evicted or replaced since
		// Regist is dropped without any callback.
		while (m_cache_requests.Count > 0)
		{
			var cache		= (aeAssetBundleRequest)m_cache_requests.Peek();

			if (IsExistLocalCache(cache.GetCacheCategoryIndex(), cache.GetURL(), cache.GetVersion()))
			{
				LoadCacheOnCacheRequest(m_caches[cache.GetCacheCategoryIndex()][cache.GetURL()]);
			}

			if ( m_cache_requests.Count > 0 )
			{
				m_cache_requests.Dequeue();
			}
			if ( m_cache_request_callback.Count > 0 )
			{
				m_cache_request_callback.Dequeue();
			}
		}
	}

	//--------------------
	//
	// キャッシュ機構状態管理
	//
	//--------------------
	protected virtual void StartCachingReady()
	{
		OffReadyCacheSystem();

		StartCoroutine(CachingReady());
	}

	protected virtual IEnumerator CachingReady()
	{
		while (!Caching.ready) yield return null;
		// Execution starts working from here on.
		OnReadyCacheSystem();
	}

	protected virtual bool IsReadyCacheSystem()
	{
		return m_flag.Check((int)eFlag.CacheReady);
	}

	protected virtual void OnReadyCacheSystem()
	{	
		m_flag.On((int)eFlag.CacheReady);

		// 初期化又は完了状態の場合はステート変更
		if (m_state == eState.Initialize ||
			m_state == eState.FinishDownLoad )
		{
			// 通常ダウンロードを優先的にロードします
			var request	= GetRequestCount();
			// Foreground requests take precedence over background ones when choosing the starting
			// state; pending priority requests alone leave the state unchanged.
			if (request.default_count > 0)
			{
				m_state		= eState.DownLoading;
			}
			else if (request.background_count > 0)
			{
				m_state		= eState.BackGroundDownLoading;
			}
		}
	}

	protected virtual void OffReadyCacheSystem()
	{
		m_flag.Off((int)eFlag.CacheReady);
	}

	protected virtual bool IsVersionCached(string url, int version)
	{
		// Asks Unity's Caching whether this URL and version is already stored.
		return Caching.IsVersionCached(url, version);
	}

	//--------------------
	//
	//  子機構
	//
	//--------------------
	protected enum eFlag
	{
		/// <summary>
		/// Bit positions passed as int to aeFlag's On, Off and Check.
		/// </summary>
		CacheReady,		// キャッシュ機構
		DownloadRequest,	// ダウンロード要求
		UseBackGround,	// バックグラウンドダウンロードを使用するかどうか
		Max
	};

	//-----------------------------------------------------
	// 各状態
	//-----------------------------------------------------
	protected enum eState
	{
		/// <summary>
		/// Only Initialize, FinishDownLoad and BackGroundDownLoading let Regist start loading.
		/// ErrorDownLoad, TimeOut, NotConnected and NotFound stop Execution until Reset.
		/// </summary>
		Initialize,
		DownLoading,
		BackGroundDownLoading,
		ErrorDownLoad,
		FinishDownLoad,
		TimeOut,
		NotConnected,
		NotFound,
	};
}
