/*
 * Holds the settings of one asset bundle download: URL, version, timestamp, asset type and name,
 * cache category index and priority. It also keeps a queue of result callbacks and, optionally, a
 * loader. Callers add callbacks with RegisetCallBack and read the same queue back through
 * GetCallBack. Release<T> or Dispose ends the request by emptying the queue and deleting the
 * loader's game object. After either call the queue is null, so RegisetCallBack must not be called
 * again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic	;

/// <summary>
///  AssetBundle ダウンロードリクエスト管理クラス
/// </summary>
public class aeAssetBundleRequest : aeBase
{
	// ローダー格納領域
	// ロード中の時だけ参照しているとこが設定されている
	private aeAssetBundleLoader		m_loader			= null;
	/// <summary>
	/// Set only by the constructors and has no setter, unlike the URL, version, timestamp, asset
	/// type, asset name and cache index.
	/// </summary>
	private long					m_handle_id			= 0;
	// ダウンロードURL
	private string					m_url				= null;
	// アセットバンドルのバージョン
	private int						m_version;
	// 管理名
	private string					m_managed_name;
	// アセット識別
	private string					m_asset_type;
	// アセット名
	private string					m_asset_name		= null;
	// 利用するキャッシュカテゴリーインデックス
	private int						m_cache_category_index = -1;
	// 優先ダウンロードか
	private bool					m_priority;
	// タイムスタンプ
	private long					m_timestamp = 0;
    // 実行結果通知関数退避領域
    private Queue					m_call_back = null;


	public aeAssetBundleRequest( long handle_id,
								 string url, 
								 int version,
								 long time,
								 string asset_type,
								 string asset_name,
								 int cache_category_index,
								 bool priority = false )
	{
		m_handle_id				= handle_id;
		m_url					= url;
		m_version				= version;
		m_timestamp				= time;
		// マネージド領域格納名
		m_managed_name			= asset_name;
		m_asset_type			= asset_type;
		m_asset_name			= asset_name;
		m_cache_category_index	= cache_category_index;
		m_call_back				= new Queue();
		m_priority				= priority;
	}
	
	/// <summary>
	/// Same as the first constructor but also keeps a loader, whose game object Dispose or
	/// Release&lt;T&gt; deletes.
	/// </summary>
	public aeAssetBundleRequest( long handle_id,
								 string url, 
								 int version,
								 long time,
								 string asset_type,
								 string asset_name,
								 int cache_category_index,
								 aeAssetBundleLoader loader,
								 bool priority = false)
	{
		m_handle_id				= handle_id;
		m_url					= url;
		m_version				= version;
		m_timestamp				= time;
		// マネージド領域格納名
		m_managed_name			= asset_name;
		m_asset_type			= asset_type;
		// アセット名
		m_asset_name			= asset_name;
		m_cache_category_index	= cache_category_index;

		// ローダー設定。
		m_loader				= loader;

		// Callback格納領域。
		m_call_back				= new Queue();
		m_priority				= priority;
	}
	
	/// <summary>
	/// Drops the callbacks without calling Dispose on each one, unlike Release&lt;T&gt;, then
	/// deletes the loader's game object if a loader is held.
	/// </summary>
	public override void Dispose()
	{
		base.Dispose();
		
		if( m_call_back != null )
		{
			m_call_back.Clear();
			m_call_back = null;
		}
		
		// ローダー設定。
		if( m_loader != null )
		{
			aeGameObject.Delete( m_loader.GetGameObject() );
			m_loader	= null;
		}
		
	}
    // Callback登録
    public void RegisetCallBack<T>( long handle_id, aeAssetBundleManager.CallBackDownload<T> func ) where T: class
	{
        // Each call adds one entry, in order of registration, so the same handle id registered
        // twice is queued twice.
        m_call_back.Enqueue( new aeAssetBundleCallBack<T>( handle_id, func ) );
	}
	// ローダー取得
	public aeAssetBundleLoader GetLoader()
	{
		return m_loader;
	}
	
	// 管理ハンドルIDを取得する。
	public long GetHandleId()
	{
		return m_handle_id;
	}

	// データURLの取得
	public string GetURL(){
		return m_url;
	}
	
	// データURLの設定
	public void SetURL( string url )
	{
		m_url =  url ;
	}
	
	// アセットバンドルのバージョン取得
	public int GetVersion()
	{
		return m_version;
	}
	// アセットバンドルのバージョン設定
	public void SetVersion( int version )
	{
		m_version = version;
	}

	// タイムスタンプ取得
	public long GetTimestamp()
	{
		return m_timestamp;
	}
	// タイムスタンプ設定
	public void SetTimestamp( long time )
	{
		m_timestamp = time;
	}


	// マネージド格納名を取得。
	public string GetManagedName()
	{
		return m_managed_name;
	}

	// アセットタイプを取得。
	public string GetAssetType()
	{
		return m_asset_type;
	}
	
	// アセットタイプを設定
	public void SetAssetType( string asset_type )
	{
		m_asset_type = asset_type;
	}

	// アセット名を取得
	public string GetAssetName()
	{
		return m_asset_name;
	}
	// アセット名を設定
	public void SetAssetName( string asset_name )
	{
		m_asset_name = asset_name;
	}
	// 利用するキャッシュカテゴリーインデックス取得
	public int GetCacheCategoryIndex()
	{
		return m_cache_category_index;
	}
	// 利用するキャッシュカテゴリーインデックス設定
	public void SetCacheCategoryIndex( int cache_category_index )
	{
		m_cache_category_index = cache_category_index;
	}

	// Callback格納領域の参照を戻す。
	public Queue GetCallBack()
	{
		// Returns the live queue rather than a copy, so dequeuing from it changes this request; it
		// is null after Dispose or Release<T>.
		return m_call_back;
	}

	// 優先ダウンロードか？
	public bool IsPriority()
	{
		return m_priority;
	}

	// 解放。
	public void Release<T>() where T: class
	{
		if( m_call_back != null )
		{
			while( m_call_back.Count > 0 )
			{
				// Every entry is cast to aeAssetBundleCallBack<T>, so all callbacks must have been
				// registered with the same T. Peek before Dequeue keeps an entry in the queue
				// until its Dispose has run.
				aeAssetBundleCallBack<T> call_back = (aeAssetBundleCallBack<T>)m_call_back.Peek();
				call_back.Dispose();
				m_call_back.Dequeue();
			}
		
			m_call_back.Clear();
			m_call_back = null;
		}

		// ローダー設定。
		if( m_loader != null )
		{
			aeGameObject.Delete( m_loader.GetGameObject() );
			m_loader	= null;
		}
	}

}
