/*------------------------------------------------------------------------------------------
 *
 * AssetBundleのロード情報
 *
 *------------------------------------------------------------------------------------------
 */

/*========================================================================================*/
/*   Using                                                                                */
/*========================================================================================*/
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

/*========================================================================================*/
/*   Class                                                                                */
/*========================================================================================*/
public class aeAssetBundleCallBack<T>
: aeBase
	where T : class
{
	/// <summary>
	/// Key that OnCallBack and IsCancel&lt;T&gt; look up in the loader's cancel list to decide
	/// whether this requester should still be notified.
	/// </summary>
	private	long m_handle_id;
	private aeAssetBundleManager.CallBackDownload<T> m_func;

	public aeAssetBundleCallBack( long handle_id, aeAssetBundleManager.CallBackDownload<T> func )
	{
		m_handle_id = handle_id;
		m_func = func;
	}

	public override void Dispose()
	{
		base.Dispose();
		// Only the delegate is released, so GetCallBack returns null afterwards and OnCallBack
		// skips this entry, but GetHandleId still works.
		m_func	= null;
	}

	public long GetHandleId()
	{
		return m_handle_id;
	}

	public aeAssetBundleManager.CallBackDownload<T>	GetCallBack()
	{
		return m_func;
	}
}

/// <summary>
/// Downloads one asset bundle per run in a coroutine and records each outcome as bits in m_flag. It
/// keeps the main asset and passes it to queued callbacks.
/// </summary>
public class aeAssetBundleLoader
: aeMonoBehaviourBase
{
	/// <summary>
	/// Each value is a bit index into m_flag. DownloadOnly is the caller's setting, and the others
	/// report the state of the current or last run.
	/// </summary>
	protected enum eFlag
	{
		DownLoad = 0,
		FinishDownLoad,
		AvailableAsset,
		Cancel,
		Error,
		NotFound,
		NotConnect,
		DownloadOnly,
		Progressed,
	}

	/// <summary>
	/// The main asset of the last successful load, already cast to the requested type. Readers get
	/// it only while AvailableAsset is on.
	/// </summary>
	protected object			m_asset_data;
	aeAssetBundleRequest		m_request;
	protected aeFlag			m_flag;
	protected int				m_progress_index;
	protected float				m_progress;
	protected string			m_error_context;
	/// <summary>
	/// Handle ids whose callbacks must not fire. The caller's list is stored by reference, so ids
	/// added later still take effect.
	/// </summary>
	aeList<long>				m_cancel_list;

	/*********************************************************************/
	/* Method                                                            */
	/*********************************************************************/
	public aeAssetBundleLoader()
	{
	}

	public static aeAssetBundleLoader Generate( long version, string asset_type, string asset_name, int progress_index, bool download_only )
	{
		StringBuilder object_name = new StringBuilder();

		object_name.Append( "ab" );			// Asset Bundle
		GameObject go					= aeGameObject.Create( object_name.ToString() );
		// AddComponent runs Awake, which creates and clears m_flag, so the two setters below must
		// come after this line.
		aeAssetBundleLoader loader		= aeGameObject.AddComponent<aeAssetBundleLoader>( go );

		loader.SetProgressIndex( progress_index );
		loader.SetDownLoadOnlyFlag( download_only );

		// Keeps the loader alive across scene loads, so the download can continue while scenes
		// change.
		aeGameObject.DontDeleteOnLoad( go );

		return loader;
	}

	protected virtual void Awake()
	{
		m_flag = new aeFlag();

		m_flag.Clear();
		m_asset_data		= null;
		m_error_context		= String.Empty;
		m_request			= null;
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		m_asset_data		= null;
		if ( m_request != null ) {
			m_request.Dispose();
			m_request		= null;
		}

		m_cancel_list		= null;
	}

	/**
	 * ロード
	 */
	public virtual bool Load<T>( aeAssetBundleRequest	request )
		where T : class
	{
		// 処理中なら抜ける
		if ( IsDownloding() ) {
			// A second Load during a run is refused, not queued, so the caller must retry after
			// IsDownloding turns false.
			return false;
		}

		// 更新開始
		StartCoroutine( Execution<T>( request ) );

		return true;
	}

	/**
	 * 再ロード
	 */
	public virtual bool ReLoad<T>()
		where T : class
	{
		// 処理中なら抜ける
		if ( IsDownloding() ) {
			// Restarts with the request stored by the previous Execution, for example after an
			// error.
			return false;
		}

		// 更新開始
		StartCoroutine( Execution<T>( m_request ) );

		return true;
	}

	/**
	 * ロード(実行)
	 */
	private IEnumerator Execution<T>( aeAssetBundleRequest request )
		where T : class
	{
		// 初期化
		OnDownLoading();
		// Clears every result flag from the previous run. DownloadOnly and the progress index are
		// left as set by Generate.
		OffFinishDownload();

		OffAvailableAsset();
		OffCancel();
		OffError();

		// ダウンロードするリソースリストのセット
		m_request	= request;

		m_progress = 0.0f;
		m_flag.Off( (int)eFlag.Progressed );

		// Download asset bundle with specified version number.
		// Cached by version number.
		// If the specified version number is different from the cached data, download it again.
		using ( WWW www = WWW.LoadFromCacheOrDownload( request.GetURL(), request.GetVersion() ) ) {

			// キャンセルチェック
			if ( IsCancel<T>() ) {
				// コールバック
				OnCallBack<T>( request.GetCallBack(), aeAssetBundleManager.eDownLoadState.Cancel, null );
				// IsCancel<T> is true only for a single queued callback whose handle is in the
				// cancel list, so OnCallBack just dequeues it without calling it.
				www.Dispose();
				OffDownLoading();
				OnCancel();

				OnFinishDownload();
	
				yield break;
			}

			// ダウンロード中
			while( !www.isDone ) {
				// Progressed is true only on frames where the value moved, for example from 0.3 to
				// 0.5. It is false when the value stayed the same.
				m_flag.Set( (int)eFlag.Progressed, m_progress != www.progress );
				m_progress = www.progress;

				// キャンセルチェック
				if ( IsCancel<T>() ) {
					// コールバック
					OnCallBack<T>( request.GetCallBack(), aeAssetBundleManager.eDownLoadState.Cancel, null );
					www.Dispose();
					OnCancel();
					OffDownLoading();

					OnFinishDownload();
		
					yield break;
				}

				// Yields one frame between progress polls.
				yield return 0;
			}
	
			// キャンセルチェック
			if ( IsCancel() ) {
				// キャンセルはすでに通知してあるので、今回は何もしない				
				yield break;
			}

			// データ取得終了
			m_flag.Set( (int)eFlag.Progressed, m_progress != www.progress );
			m_progress = www.progress;

			// エラー
			if ( www.error != null && www.error != String.Empty ) {
				// On error the callbacks stay queued and are not called here. ErrorCallBack can
				// later deliver them with Failed.
				m_error_context		= www.error;

				// Also sets the NotConnect or NotFound flag, which IsNotConnected and
				// IsFileNotFound report.
				aeAssetBundleManager.eDownLoadState state = CheckErrorState( www.error );

				www.Dispose();
				OffDownLoading();																				// 2011 06/21 Update化

				OnFinishDownload();																				// 2011 06/21 Update化
		 		OnError();
			}
			else {
				// キャッシュのみの場合はデータは取得しない
				if ( !m_flag.Check( (int)eFlag.DownloadOnly ) ) {
					// With DownloadOnly on, the bundle is only stored in the cache, and callbacks
					// receive null because AvailableAsset stays off.
					AssetBundle ab = www.assetBundle;
					// If the main asset is not a T, this stores null, yet AvailableAsset is still
					// switched on.
					m_asset_data	= ab.mainAsset as T;

					OnAvailableAsset();

					// Unload(false) frees the bundle but keeps the objects already loaded from it,
					// so m_asset_data stays usable.
					www.assetBundle.Unload( false );
				}

				// コールバック
				OnCallBack<T>( request.GetCallBack(), aeAssetBundleManager.eDownLoadState.Success, null );
				www.Dispose();
				OffDownLoading();

				OnFinishDownload();																				// 2011 06/21 Update化
			}
		}
	}

	/**
	 * コールバック
	 */
	void OnCallBack<T>( Queue call_back_info, aeAssetBundleManager.eDownLoadState state, string error  )
		where T : class
	{
		// Drains the whole queue, so each callback fires at most once. Entries that are skipped
		// because of cancellation are still dequeued.
		while ( call_back_info.Count > 0 ) {
			// コールバック情報を取得
			aeAssetBundleCallBack<T> info	= (aeAssetBundleCallBack<T>)call_back_info.Peek();
			call_back_info.Dequeue();

			// コールバック実行
			if ( info.GetCallBack() != null ) {
				// キャンセルリストに含まれている場合はコールバックしない
				if ( m_cancel_list != null && !m_cancel_list.Contains( info.GetHandleId() ) || m_cancel_list == null ) {
					// GetAssetData<T> returns null unless AvailableAsset is on, so Cancel and
					// Failed notifications carry no asset.
					info.GetCallBack()( GetAssetData<T>(), info.GetHandleId(), state, error );
				}
			}
		}
	}

	protected aeAssetBundleManager.eDownLoadState CheckErrorState( string error_str )
	{
		// Spaces, including full-width ones, are removed and the text is lowercased before
		// matching. So "Failed to connect to host" becomes "failedtoconnecttohost" and maps to
		// NotConnected.
		if ( error_str.Replace( " ", String.Empty ).Replace( "　", String.Empty ).ToLower().IndexOf( "failedtoconnectto" ) >= 0 ) {									// 2011/07/01 bug fix
			m_flag.On( (int)eFlag.NotConnect );
			return aeAssetBundleManager.eDownLoadState.NotConnected;
		}

		if ( error_str.Replace( " ", String.Empty ).Replace( "　", String.Empty ).ToLower().IndexOf( "filenotfoundexception" ) >= 0 ) {									// 2011/07/01 bug fix
			m_flag.On( (int)eFlag.NotFound );
			return aeAssetBundleManager.eDownLoadState.NotFound;
		}

		// Any error text that matches neither pattern is reported as a generic failure.
		return aeAssetBundleManager.eDownLoadState.Failed;
	}

	public void SetProgressIndex( int progress_index )
	{
		m_progress_index			= progress_index;
	}

	public int GetProgressIndex()
	{
		return m_progress_index;
	}

	/**
	 * 進捗率
	 */
	public float GetProgress()
	{
		return m_progress;
	}

	public bool IsProgressed()
	{
		return m_flag.Check( (int)eFlag.Progressed );
	}
	
	/**
	 * キャッシュ専用フラグのセット
	 */
	public void SetDownLoadOnlyFlag( bool download_only )
	{
		m_flag.Set( (int)eFlag.DownloadOnly, download_only );
	}

	public bool IsDownLoadOnlyFlag()
	{
		return m_flag.Check( (int)eFlag.DownloadOnly );
	}

	/**
	 * AssetBundleから取得したアセットデータの取得（ジェネリック用）
	 */
	public T GetAssetData<T>()
		where T : class
	{
		if ( !IsAvailableAsset() ) {
			return null;
		}

		return m_asset_data as T;
	}

	/**
	 * AssetBundleから取得したアセットデータの取得
	 */
	public object GetAssetData()
	{
		if ( !IsAvailableAsset() ) {
			return null;
		}

		return m_asset_data;
	}

	/**
	 * 取得リクエスト情報の取得
	 */
	public aeAssetBundleRequest GetRequestInstance()
	{
		return m_request;
	}

	/**
	 * アセット名称の取得
	 */
	public string GetAssetName()
	{
		// Needs a request set by a previous Load.
		return m_request.GetAssetName();
	}

	/**
	 * エラー情報の取得
	 */
	public string GetErrorContext()
	{
		return m_error_context;
	}

	/**
	 * ロード後のエラーより、エラー情報を返す
	 *
	 * @note update と相性が悪い。何回も処理できるのは最初だけ
	 */
	public void ErrorCallBack<T>()
		where T : class
	{
		// コールバック情報を取得
		this.OnCallBack<T>( m_request.GetCallBack(), aeAssetBundleManager.eDownLoadState.Failed, null );
	}

	/**
	 * ダウンロード中チェック
	 */
	public virtual bool IsDownloding()
	{
		return m_flag.Check( (int)eFlag.DownLoad );
	}

	/**
	 * ダウンロード中フラグをON
	 */
	protected virtual void OnDownLoading()
	{
		m_flag.On( (int)eFlag.DownLoad );
	}

	/**
	 * ダウンロード中フラグをOFF
	 */
	protected virtual void OffDownLoading()
	{
		m_flag.Off( (int)eFlag.DownLoad );
	}

	/**
	 * ダウンロード完了チェック
	 */
	public virtual bool IsFinishDownload()
	{
		return m_flag.Check( (int)eFlag.FinishDownLoad );
	}

	/**
	 * ダウンロード完了フラグをON
	 */
	protected virtual void OnFinishDownload()
	{
		m_flag.On( (int)eFlag.FinishDownLoad );
	}

	/**
	 * ダウンロード完了フラグをOFF
	 */
	protected virtual void OffFinishDownload()
	{
		m_flag.Off( (int)eFlag.FinishDownLoad );
	}

	/**
	 * リソース利用可能チェック
	 */
	public virtual bool IsAvailableAsset()
	{
		return m_flag.Check( (int)eFlag.AvailableAsset );
	}

	/**
	 * リソース利用可能フラグをON
	 */
	protected virtual void OnAvailableAsset()
	{
		m_flag.On( (int)eFlag.AvailableAsset );
	}

	/**
	 * リソース利用可能フラグをOFF
	 */
	protected virtual void OffAvailableAsset()
	{
		m_flag.Off( (int)eFlag.AvailableAsset );
	}

	/**
	 * キャンセルチェック
	 */
	public virtual bool IsCancel()
	{
		return m_flag.Check( (int)eFlag.Cancel );
	}

	/**
	 * キャンセルリクエスト
	 *
	 * キャンセルフラグをON	
	 */
	protected virtual void OnCancel()
	{
		m_flag.On( (int)eFlag.Cancel );
	}

	/**
	 * キャンセルフラグをOFF
	 */
	protected virtual void OffCancel()
	{
		m_flag.Off( (int)eFlag.Cancel );
	}

	/**
	 * キャンセルチェック
	 */
	protected virtual bool IsCancel<T>()
		where T : class
	{
		// Cancellation applies only when exactly one requester is waiting. With two or more queued
		// callbacks the download always runs to the end.
		if ( m_request.GetCallBack().Count == 1 ) {
			aeAssetBundleCallBack<T>	cb = (aeAssetBundleCallBack<T>)m_request.GetCallBack().Peek();

			return ( m_cancel_list != null && m_cancel_list.Contains( cb.GetHandleId() ) );
		}
		return false;
	}

	public virtual void SetCancelList( aeList<long> cancel_list )
	{
		m_cancel_list = cancel_list;
	}

	/**
	 * エラーチェック
	 */
	public virtual bool IsError()
	{
		return m_flag.Check( (int)eFlag.Error );
	}

	/**
	 * エラーリクエスト
	 */
	public virtual void OnError()
	{
		m_flag.On( (int)eFlag.Error );
	}

	/**
	 * 接続エラーチェック
	 */
	public virtual bool IsNotConnected()
	{
		return m_flag.Check( (int)eFlag.NotConnect );
	}

	/**
	 * ファイル未検出エラーチェック
	 */
	public virtual bool IsFileNotFound()
	{
		return m_flag.Check( (int)eFlag.NotFound );
	}

	/**
	 * エラーフラグをOFF
	 */
	protected virtual void OffError()
	{
		// Clears the general error bit together with both specific causes, so no cause from an
		// earlier run remains.
		m_flag.Off( (int)eFlag.Error );
		m_flag.Off( (int)eFlag.NotConnect );
		m_flag.Off( (int)eFlag.NotFound );
	}
}
