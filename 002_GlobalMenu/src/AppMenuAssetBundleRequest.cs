/*
 * Tracks named groups of asset bundle loads for menu screens, shared through static lists behind a
 * lazily built instance. A caller opens a group with BeginRequest or BeginRequestMulti, adds loads
 * with the Request* methods, then calls EndRequest; each Request* call raises the group's counter
 * in AppCounterReport and records the handle. When a load succeeds, OnEndAssetLoad uses the handle
 * buckets to find the group and slot, stores the data, runs the group callback and lowers the
 * counter. IsEndRequestComp becomes true once EndRequest has run and the counter reaches zero.
 * Cancel, clear and delete methods drop pending entries and keep the counter and handle records in
 * step.
 */
using UnityEngine;
using System.Collections.Generic;


public class AppMenuAssetBundleRequest : BehaviourAppBase
{
	/// <summary>
	/// OnEndOneAsset receives the loaded data cast to GameObject, so a non-GameObject asset arrives
	/// as null; OnEndOneAssetMulti receives the object as loaded.
	/// </summary>
	public delegate void OnEndOneAsset( GameObject data, long handle, aeAssetBundleManager.eDownLoadState state, string error = "" );
	public delegate void OnEndOneAssetMulti( System.Object data, long handle, aeAssetBundleManager.eDownLoadState state, string error = "" );

	/// <summary>
	/// time holds the asset bundle version master timestamp taken when the load was requested;
	/// IsUpdateAsset compares it against the current value.
	/// </summary>
	struct sRequestInfo
	{
		public long							time;
		public AppMenuAssets.sAssetsLoadInfo	assetInfo;

		public void Clear()
		{
			time = 0;
			assetInfo.Clear();
		}
	}

	/// <summary>
	/// This is a struct, so m_list returns copies: changes to name or callbacks must be written
	/// back, while edits through list reach the stored entry because the List object is shared.
	/// </summary>
	struct sGroupInfo
	{
		public string						name;
		public List<sRequestInfo>			list;
		public OnEndOneAsset				onEndOneAsset;
		public OnEndOneAssetMulti			onEndOneAssetMulti;

		public void Clear()
		{
			name = null;
			ClearAssetsList();
			list = null;
			onEndOneAsset = null;
			onEndOneAssetMulti = null;
		}

		/// <summary>
		/// Each element is written back after Clear because the List indexer returns a copy of the
		/// struct.
		/// </summary>
		public void ClearAssetsList()
		{
			if (null != list) {
				for (int i = 0; i < list.Count; ++i) {
					var tmp = list[i];
					tmp.Clear();
					list[i] = tmp;
				}
				list.Clear();
			}
		}
	}

	/// <summary>
	/// index is the entry's position in the group list when it was registered; OnEndAssetLoad
	/// checks the handle again because that position can shift.
	/// </summary>
	struct sReqHandleInfo
	{
		public long		handle;
		public string	name;
		public int		index;
	}

	//----------------------------------------------------------------------

	/*
	 * メンバ変数
	 */
	private static AppMenuAssetBundleRequest		m_instance = null;

	/// <summary>
	/// Searched linearly by name; BeginRequest reuses an existing entry, so each name appears once.
	/// </summary>
	private static List<sGroupInfo>		m_list = null;
	/// <summary>
	/// Ten buckets chosen by handle % 10, for example handle 1234 goes to bucket 4, which keeps
	/// each handle lookup to a short scan.
	/// </summary>
	private static List<sReqHandleInfo>[]	m_reqHandleList = null;

	/** コンストラクタ */
	private AppMenuAssetBundleRequest()
	{
		// 何もしない.
	}

	/**
	  インスタンス取得
	 */
	public static AppMenuAssetBundleRequest Instance()
	{
		if ( null == m_instance ) {
			m_instance = new AppMenuAssetBundleRequest();

			if ( null == m_list ) {
				m_list = new List<sGroupInfo>();
			}
			if ( null == m_reqHandleList ) {
				m_reqHandleList = new List<sReqHandleInfo>[10];
				for ( int i = 0; i < m_reqHandleList.Length; ++i ) {
					m_reqHandleList[i] = new List<sReqHandleInfo>();
				}
			}
		}
		return m_instance;
	}
	
	/**
	  リクエスト開始
	 */
	private bool	BeginRequest( string name, AppCounterReport.OnArrive prg, OnEndOneAsset onEndOneAsset = null, OnEndOneAssetMulti onEndOneAssetMulti = null )
	{
		if ( null == name || name == string.Empty ) {
			return	false;
		}
		// An existing group keeps its entries and only has its callbacks replaced; the cancel that
		// follows then drops the entries still loading.
		int	index = GetListIndex( name );
		sGroupInfo	tmp;
		if ( index < 0 ) {
			tmp = new sGroupInfo();
			tmp.name = name;
			tmp.list = new List<sRequestInfo>();
			tmp.onEndOneAsset = onEndOneAsset;
			tmp.onEndOneAssetMulti = onEndOneAssetMulti;
			m_list.Add( tmp );
			index = m_list.Count - 1;
		}else{
			tmp = m_list[index];
			tmp.onEndOneAsset = onEndOneAsset;
			tmp.onEndOneAssetMulti = onEndOneAssetMulti;
			m_list[index] = tmp;
		}

		//キャンセル更新.
		CancelRequest( name );

		//通信カウンター生成.
		if ( AppCounterReport.Instance().IsExistGroup( name ) == false ) {
			AppCounterReport.Instance().CreateGroup( name, prg, 0 );
		}else{
			AppCounterReport.Instance().SetCallback( name, prg );
		}
		// The arrive number and counter go back to 0, and the group is marked not-reporting until
		// EndRequest clears the flag, which is what IsEndRequest and IsEndRequestComp read.
		AppCounterReport.Instance().ChangeArriveNum( name, 0 );
		AppCounterReport.Instance().ResetCounter( name, 0 );
		AppCounterReport.Instance().SetNotReport( name, true );

		return	true;
	}

	/// <summary>
	/// Each public overload passes only one of the two callbacks, so OnEndAssetLoad never has both
	/// set for a group.
	/// </summary>
	public bool	BeginRequest( string name, AppCounterReport.OnArrive prg, OnEndOneAsset onEndOneAsset = null )
	{
		return	this.BeginRequest( name, prg, onEndOneAsset, null );
	}

	public bool	BeginRequestMulti( string name, AppCounterReport.OnArrive prg, OnEndOneAssetMulti onEndOneAssetMulti = null )
	{
		return	this.BeginRequest( name, prg, null, onEndOneAssetMulti );
	}
	
	/**
	  リクエスト終了
	 */
	public bool EndRequest( string name )
	{
		if ( null == name || name == string.Empty ) {
			return	false;
		}

		int	index = GetListIndex( name );
		if ( index < 0 ) {
			return	false;
		}

		// Returns false if the counter group was deleted, even though the request group still
		// exists.
		if ( AppCounterReport.Instance().IsExistGroup( name ) == false ) {
			return	false;
		}
		AppAssetBundleManager.GetInstance().RunningLocalCache();

		AppCounterReport.Instance().SetNotReport( name, false );

		return	true;
	}
	
	/**
	  リクエスト削除
	 */
	public void DeleteRequest( string name )
	{
		if ( null == name || name == string.Empty ) {
			return;
		}

		int	index = GetListIndex( name );
		if ( index < 0 ) {
			return;
		}

		//キャンセル更新.
		CancelRequest( name );

		//通信カウンター削除.
		if ( AppCounterReport.Instance().IsExistGroup( name ) ) {
			AppCounterReport.Instance().DeleteGroup( name );
		}

		//情報破棄.
		var tmp = m_list[index];
		// Clear empties the shared list and nulls its fields before the group is removed from
		// m_list.
		tmp.Clear();
		m_list[index] = tmp;
		m_list.RemoveAt( index );
	}

	/**
	  リクエスト情報削除
	 */
	public void ClearRequestData( string name )
	{
		if ( null == name || name == string.Empty ) {
			return;
		}

		int	index = GetListIndex( name );
		if ( index < 0 ) {
			return;
		}

		//キャンセル更新.
		CancelRequest( name );

		//情報破棄.
		var tmp = m_list[index];
		// Keeps the group, its callbacks and its counter group, so new Request* calls can follow
		// without another BeginRequest.
		tmp.ClearAssetsList();
		m_list[index] = tmp;
	}
	
	public void DeleteRequestData( string name, long handle )
	{
		if ( null == name || name == string.Empty ) {
			return;
		}
		
		int	index = GetListIndex( name );
		if ( index < 0 ) {
			return;
		}

		sGroupInfo	group = m_list[index];
		for ( int i = 0; i < group.list.Count; ++i ) {
			if ( group.list[i].assetInfo.handle == handle ) {
				//キャンセル更新.
				CancelRequest( name, handle, false );

				// CancelRequest may already have removed this entry when it was still loading, so
				// the slot is checked again; a loaded entry, or any entry when the counter is
				// already zero, is removed here instead.
				if ( i < group.list.Count && group.list[i].assetInfo.handle == handle ) {
					group.list.RemoveAt( i );
				}
				break;
			}
		}
	}
	
	/**
	  終了取得.
	 */
	public bool IsEnd( string name )
	{
		if ( null == name || name == string.Empty ) {
			return	true;
		}

		int	index = GetListIndex( name );
		if ( index < 0 ) {
			return	true;
		}

		// Only counts outstanding loads, so this can be true before EndRequest has been called.
		return	AppCounterReport.Instance().GetNowCounter( name ) == 0;
	}

	public bool IsEndRequest( string name )
	{
		if ( null == name || name == string.Empty ) {
			return	true;
		}
		
		int	index = GetListIndex( name );
		if ( index < 0 ) {
			return	true;
		}
		
		// A missing or unknown group counts as ended, as in the other end checks.
		return	AppCounterReport.Instance().IsNotReport( name ) == false;
	}

	public bool IsEndRequestComp( string name )
	{
		if ( null == name || name == string.Empty ) {
			return	true;
		}
		
		int	index = GetListIndex( name );
		if ( index < 0 ) {
			return	true;
		}
		
		// Both conditions must hold: EndRequest has run and no load is still counted.
		if ( AppCounterReport.Instance().IsNotReport( name ) ) {
			return	false;
		}
		
		return	AppCounterReport.Instance().GetNowCounter( name ) == 0;
	}
	
	public bool IsExist( string name )
	{
		if ( null == name || name == string.Empty ) {
			return	false;
		}
		int	index = GetListIndex( name );
		return	index >= 0;
	}

	/**
	  クリア
	 */
	public void Clear()
	{
		// Each DeleteRequest call removes m_list[0], so the loop shrinks the list on every pass.
		while ( m_list.Count > 0 ) {
			DeleteRequest( m_list[0].name );
		}
		m_list.Clear();
		for ( int i = 0; i < m_reqHandleList.Length; ++i ) {
			m_reqHandleList[i].Clear();
		}
	}
	
	/**
	  ロードアセットリスト取得
	 */
	public bool GetLoadAssetsList( string name, ref List<AppMenuAssets.sAssetsLoadInfo> list )
	{
		if ( null == name || name == string.Empty ) {
			return	false;
		}
		if ( null == list ) {
			return	false;
		}
		int	index = GetListIndex( name );
		if ( index < 0 ) {
			return	false;
		}

		// Appends to the caller's list without clearing it, and includes entries whose data is
		// still null because their load has not finished.
		for ( int i = 0; i < m_list[index].list.Count; ++i ) {
			list.Add( m_list[index].list[i].assetInfo );
		}

		return	true;
	}
	
	/**
	  ロードアセット取得
	 */
	public bool GetLoadAsset( string name, long handle, ref AppMenuAssets.sAssetsLoadInfo info )
	{
		if ( null == name || name == string.Empty ) {
			return	false;
		}
		int	index = GetListIndex( name );
		if ( index < 0 ) {
			return	false;
		}

		for ( int i = 0; i < m_list[index].list.Count; ++i ) {
			sGroupInfo	group = m_list[index];
			sRequestInfo	reqInfo = group.list[i];
			if ( reqInfo.assetInfo.handle != handle ) {
				continue;
			}
			// Set copies the stored info into the caller's struct; the first entry with a matching
			// handle wins.
			info.Set( m_list[index].list[i].assetInfo );
			return	true;
		}

		return	false;
	}

	public bool IsUpdateAsset( string name, long handle )
	{
		if ( null == name || name == string.Empty ) {
			return	false;
		}
		int	index = GetListIndex( name );
		if ( index < 0 ) {
			return	false;
		}
		for ( int i = 0; i < m_list[index].list.Count; ++i ) {
			sGroupInfo	group = m_list[index];
			sRequestInfo	reqInfo = group.list[i];
			if ( reqInfo.assetInfo.handle != handle ) {
				continue;
			}
			sGroupInfo	inList = m_list[index];
			// True when the version master timestamp has changed since the request, so the stored
			// data may be stale; an unknown handle gives false.
			return	inList.list[i].time != AppAssetBundleManager.GetAssetBundleVerMasterTimestamp();
		}

		return	false;
	}

	/**
	  キャンセル更新.
	 */
	public bool CancelRequest( string name )
	{
		if ( null == name || name == string.Empty ) {
			return	false;
		}
		
		int	index = GetListIndex( name );
		if ( index < 0 ) {
			// An unknown group reports success because there is nothing to cancel, while a missing
			// counter group reports failure.
			return	true;
		}

		if ( AppCounterReport.Instance().IsExistGroup( name ) == false ) {
			return	false;
		}

		// With no loads counted, nothing is cancelled and the counter is only set back to 0.
		if ( AppCounterReport.Instance().GetNowCounter( name ) <= 0 ) {
			AppCounterReport.Instance().ResetCounter( name, 0 );
			return	true;
		}
		sGroupInfo	group = m_list[index];

		// Walks backwards so RemoveAt does not skip the next entry; entries that already have data
		// are kept.
		for ( int i = group.list.Count - 1; i >= 0; --i ) {
			sRequestInfo	reqInfo = group.list[i];
			if ( reqInfo.assetInfo.data != null ) {
				continue;
			}
			AppAssetBundleManager.GetInstance().RequestCancel<GameObject>( group.list[i].assetInfo.handle );
			RemoveReqHandleList( group.list[i].assetInfo.handle );
			group.list.RemoveAt( i );
		}
		AppCounterReport.Instance().ResetCounter( name, 0 );

		return	true;
	}

	/**
	  キャンセル更新.
	 */
	public bool CancelRequest( string name, long handle, bool isCallback )
	{
		if ( null == name || name == string.Empty ) {
			return	false;
		}
		
		int	index = GetListIndex( name );
		if ( index < 0 ) {
			return	true;
		}
		
		if ( AppCounterReport.Instance().IsExistGroup( name ) == false ) {
			return	false;
		}
		
		if ( AppCounterReport.Instance().GetNowCounter( name ) <= 0 ) {
			AppCounterReport.Instance().ResetCounter( name, 0 );
			return	true;
		}
		sGroupInfo	group = m_list[index];

		bool	flag = false;
		// Only the first entry with this handle, searching from the end, is considered; if it
		// already has data the loop breaks with nothing changed.
		for ( int i = group.list.Count - 1; i >= 0; --i ) {
			sRequestInfo	reqInfo = group.list[i];
			if ( reqInfo.assetInfo.handle != handle ) {
				continue;
			}
			sRequestInfo	reqInfoDatanull = group.list[i];
			if ( reqInfoDatanull.assetInfo.data == null ) {
				AppAssetBundleManager.GetInstance().RequestCancel<GameObject>( group.list[i].assetInfo.handle );
				RemoveReqHandleList( group.list[i].assetInfo.handle );
				flag = true;
				
				group.list.RemoveAt( i );
				
				// With isCallback the counter goes through Sub; otherwise it is set to one less,
				// for example 3 becomes 2.
				if ( isCallback ) {
					AppCounterReport.Instance().Sub( name );
				} else {
					AppCounterReport.Instance().ResetCounter( name, AppCounterReport.Instance().GetNowCounter( name ) - 1 );
				}
			}
			break;
		}

		// Removing entry i shifts every later entry down one slot, so each still-loading entry is
		// registered again with its current index; with handles A, B, C and B cancelled, C moves
		// from index 2 to 1.
		if ( flag ) {
			for ( int i = 0; i < group.list.Count; ++i ) {
				sRequestInfo	reqInfo = group.list[i];
				if ( reqInfo.assetInfo.data != null ) {
					continue;
				}
				RemoveReqHandleList( group.list[i].assetInfo.handle );
				RegistReqHandleList( name, i, group.list[i].assetInfo.handle );
			}
		}

		return	true;
	}

	/**
	  リクエストクエスト.
	 */
	public long RequestQuest( string name, AppQuestChMasterData questCh, bool isBackGround = false )
	{
		if ( null == name || name == string.Empty ) {
			return	-1;
		}
		int	index = GetListIndex( name );
		if ( index < 0 ) {
			return	-1;
		}

		sGroupInfo	group = m_list[index];

		var assetTmp = new sRequestInfo();

		// The counter rises before the load starts and falls in OnEndAssetLoad on success or in a
		// cancel.
		AppCounterReport.Instance().Add( name );

		assetTmp.assetInfo.handle = AppAssetBundleManager.RequestQuest<GameObject>( questCh, OnEndAssetLoad<GameObject>, isBackGround );
		assetTmp.time = AppAssetBundleManager.GetAssetBundleVerMasterTimestamp();
		group.list.Add( assetTmp );

		// The new entry's index, Count - 1, is recorded with its handle so the completion callback
		// can find the slot.
		RegistReqHandleList( name, group.list.Count - 1, assetTmp.assetInfo.handle );

		return	assetTmp.assetInfo.handle;
	}
	
	/**
	  リクエストユニット.
	 */
	public long RequestUnit( string name, AppUnitMasterData unit, bool isBackGround = false, bool isPriority = false)
	{
		if ( null == name || name == string.Empty ) {
			return	-1;
		}
		int	index = GetListIndex( name );
		if ( index < 0 ) {
			return	-1;
		}
		
		sGroupInfo	group = m_list[index];
		
		var assetTmp = new sRequestInfo();
		
		AppCounterReport.Instance().Add( name );
		
		// Same flow as RequestQuest; the last argument passed to the manager here is false.
		assetTmp.assetInfo.handle = AppAssetBundleManager.RequestUnit<GameObject>( unit, OnEndAssetLoad<GameObject>, isBackGround, false );
		assetTmp.time = AppAssetBundleManager.GetAssetBundleVerMasterTimestamp();
		group.list.Add( assetTmp );
		
		RegistReqHandleList( name, group.list.Count - 1, assetTmp.assetInfo.handle );
		
		return	assetTmp.assetInfo.handle;
	}

	/**
	  リクエストユニットアイコン.
	 */
	public long RequestUnitIcon( string name, AppUnitMasterData unit, bool isBackGround = false, bool isPriority = false)
	{
		if ( null == name || name == string.Empty ) {
			return	-1;
		}
		int	index = GetListIndex( name );
		if ( index < 0 ) {
			return	-1;
		}

		sGroupInfo	group = m_list[index];

		var assetTmp = new sRequestInfo();

		AppCounterReport.Instance().Add( name );

		assetTmp.assetInfo.handle = AppAssetBundleManager.RequestUnitIcon<GameObject>( unit, OnEndAssetLoad<GameObject>, isBackGround, isPriority);
		assetTmp.time = AppAssetBundleManager.GetAssetBundleVerMasterTimestamp();
		group.list.Add( assetTmp );

		RegistReqHandleList( name, group.list.Count - 1, assetTmp.assetInfo.handle );

		return	assetTmp.assetInfo.handle;
	}

	/**
	  リクエストユニットアイコンChangeDownLoad.
	 */
	public long RequestUnitIconChangeDownLoad( string name, AppUnitMasterData unit, bool isBackGround = false, bool isPriority = false)
	{
		if ( null == name || name == string.Empty ) {
			return	-1;
		}
		int	index = GetListIndex( name );
		if ( index < 0 ) {
			return	-1;
		}
		
		sGroupInfo	group = m_list[index];
		
		var assetTmp = new sRequestInfo();
		
		AppCounterReport.Instance().Add( name );
		
		// TestPlay環境入ったらChangeDownloadURLに変更.
		// なかったらアセットバンドルから
		if ( AppModuleConstHelper.IsChangeDownLoadCIconUrl() ){
			// IsChangeDownLoadCIconUrl picks the unit icon request; otherwise the full unit bundle
			// is requested under the same handle flow.
			assetTmp.assetInfo.handle = AppAssetBundleManager.RequestUnitIcon<GameObject>( unit, OnEndAssetLoad<GameObject>, isBackGround, isPriority);
		}else{
			assetTmp.assetInfo.handle = AppAssetBundleManager.RequestUnit<GameObject>( unit, OnEndAssetLoad<GameObject>, isBackGround, false );
		}
		assetTmp.time = AppAssetBundleManager.GetAssetBundleVerMasterTimestamp();
		group.list.Add( assetTmp );
		
		RegistReqHandleList( name, group.list.Count - 1, assetTmp.assetInfo.handle );
		
		return	assetTmp.assetInfo.handle;
	}
	
	/**
	  リクエストバナー.
	 */
	public long RequestBanner( string name, AppBannerMasterData banner, int ver, bool isBackGround = false )
	{
		if ( null == name || name == string.Empty ) {
			return	-1;
		}
		int	index = GetListIndex( name );
		if ( index < 0 ) {
			return	-1;
		}
		
		sGroupInfo	group = m_list[index];
		
		var assetTmp = new sRequestInfo();
		
		AppCounterReport.Instance().Add( name );
		
		assetTmp.assetInfo.handle = AppAssetBundleManager.RequestBanner<GameObject>( banner, OnEndAssetLoad<GameObject>, ver, isBackGround );
		assetTmp.time = AppAssetBundleManager.GetAssetBundleVerMasterTimestamp();
		group.list.Add( assetTmp );
		
		RegistReqHandleList( name, group.list.Count - 1, assetTmp.assetInfo.handle );
		
		return	assetTmp.assetInfo.handle;
	}

	/**
	  リクエストBG.
	 */
	public long RequestBG( string name, string fileName, bool isBackGround = false )
	{
		if ( null == name || name == string.Empty ) {
			return	-1;
		}
		int	index = GetListIndex( name );
		if ( index < 0 ) {
			return	-1;
		}
		
		sGroupInfo	group = m_list[index];
		
		var assetTmp = new sRequestInfo();
		
		AppCounterReport.Instance().Add( name );
		
		assetTmp.assetInfo.handle = AppAssetBundleManager.RequestBG<GameObject>( fileName, OnEndAssetLoad<GameObject>, isBackGround );
		assetTmp.time = AppAssetBundleManager.GetAssetBundleVerMasterTimestamp();
		group.list.Add( assetTmp );
		
		RegistReqHandleList( name, group.list.Count - 1, assetTmp.assetInfo.handle );
		
		return	assetTmp.assetInfo.handle;
	}

	/**
	  リクエストティップス.
	 */
	public long RequestTips( string name, AppTipsMasterData master, bool isBackGround = false, bool isPriority = false)
	{
		if ( null == name || name == string.Empty ) {
			return	-1;
		}
		int	index = GetListIndex( name );
		if ( index < 0 ) {
			return	-1;
		}
		
		sGroupInfo	group = m_list[index];
		
		var assetTmp = new sRequestInfo();
		
		AppCounterReport.Instance().Add( name );
		
		assetTmp.assetInfo.handle = AppAssetBundleManager.RequestTips<GameObject>( master, OnEndAssetLoad<GameObject>, isBackGround, isPriority );
		assetTmp.time = AppAssetBundleManager.GetAssetBundleVerMasterTimestamp();
		group.list.Add( assetTmp );
		
		RegistReqHandleList( name, group.list.Count - 1, assetTmp.assetInfo.handle );
		
		return	assetTmp.assetInfo.handle;
	}

	/**
	  リクエストペグ.
	 */
	public long RequestPiece( string name, AppPieceMasterData master, bool isBackGround = false )
	{
		if ( null == name || name == string.Empty ) {
			return	-1;
		}
		int	index = GetListIndex( name );
		if ( index < 0 ) {
			return	-1;
		}
		
		sGroupInfo	group = m_list[index];
		
		var assetTmp = new sRequestInfo();
		
		AppCounterReport.Instance().Add( name );
		
		assetTmp.assetInfo.handle = AppAssetBundleManager.RequestPiece<GameObject>( master, OnEndAssetLoad<GameObject>, isBackGround );
		assetTmp.time = AppAssetBundleManager.GetAssetBundleVerMasterTimestamp();
		group.list.Add( assetTmp );
		
		RegistReqHandleList( name, group.list.Count - 1, assetTmp.assetInfo.handle );
		
		return	assetTmp.assetInfo.handle;
	}
	
	/**
	  リクエストアビリティアイコン.
	 */
	public long RequestAbilityIcon( string name, AppAbilityMasterData master, bool isBackGround = false )
	{
		if ( null == name || name == string.Empty ) {
			return	-1;
		}
		int	index = GetListIndex( name );
		if ( index < 0 ) {
			return	-1;
		}

		sGroupInfo	group = m_list[index];

		var assetTmp = new sRequestInfo();

		AppCounterReport.Instance().Add( name );

		// TestPlay環境入ったらChangeDownloadURLに変更.
		// なかったらアセットバンドルから
		if ( AppModuleConstHelper.IsChangeDownLoadCIconUrl() ){
			// The flag chooses between the ability icon request and the ability bundle request.
			assetTmp.assetInfo.handle = AppAssetBundleManager.RequestAbilityIcon<GameObject>( master, OnEndAssetLoad<GameObject>, isBackGround );
		}else{
			assetTmp.assetInfo.handle = AppAssetBundleManager.RequestAbility<GameObject>( master, OnEndAssetLoad<GameObject>, isBackGround );
		}
		assetTmp.time = AppAssetBundleManager.GetAssetBundleVerMasterTimestamp();
		group.list.Add( assetTmp );

		RegistReqHandleList( name, group.list.Count - 1, assetTmp.assetInfo.handle );

		return	assetTmp.assetInfo.handle;
	}

	/**
	  リクエストボイス.
	 */
	public long RequestVoice( string name, string fileName, bool isBackGround = false )
	{
		if ( null == name || name == string.Empty ) {
			return	-1;
		}
		int	index = GetListIndex( name );
		if ( index < 0 ) {
			return	-1;
		}

		sGroupInfo	group = m_list[index];

		var assetTmp = new sRequestInfo();

		AppCounterReport.Instance().Add( name );

		// The asset is an AudioClip, so only an OnEndOneAssetMulti callback receives it;
		// OnEndOneAsset would get null from the GameObject cast.
		assetTmp.assetInfo.handle = AppAssetBundleManager.RequestVoice<AudioClip>( fileName, OnEndAssetLoad<AudioClip>, isBackGround );
		assetTmp.time = AppAssetBundleManager.GetAssetBundleVerMasterTimestamp();
		group.list.Add( assetTmp );

		RegistReqHandleList( name, group.list.Count - 1, assetTmp.assetInfo.handle );

		return	assetTmp.assetInfo.handle;
	}

	/**
	  ロード終了.
	 */
	private void OnEndAssetLoad<T>( T data, long handle, aeAssetBundleManager.eDownLoadState state, string error )
	{
		// Only a successful load is recorded; any other state returns before the entry, callback
		// or counter is touched.
		if ( state != aeAssetBundleManager.eDownLoadState.Success ) {
			return;
		}
		// An unregistered handle yields a default struct with a null name, which the next check
		// rejects.
		sReqHandleInfo	info = GetReqHandleInfo( handle );
		if (null == info.name || info.name == string.Empty) {
			return;
		}
		int	index = GetListIndex( info.name );
		if ( index < 0 ) {
			return;
		}
		sGroupInfo	group = m_list[index];
		// The recorded index can be past the end or point to another entry after removals, so both
		// the range and the handle are checked.
		if ( group.list.Count <= info.index ) {
			return;
		}
		sRequestInfo	reqInfo = group.list[info.index];
		if ( reqInfo.assetInfo.handle != info.handle ) {
			return;
		}
		// The copy is written back to the list so the stored entry keeps the data; the handle
		// record is then dropped because the slot is filled.
		reqInfo.assetInfo.data = data;
		group.list[info.index] = reqInfo;
		RemoveReqHandleList( handle );

		// When both callbacks could apply, OnEndOneAsset is chosen and the Multi callback is
		// skipped.
		if ( AppUIHelper.IsActiveDelegate(group.onEndOneAsset) ) {
			group.onEndOneAsset( reqInfo.assetInfo.data as GameObject, handle, state, error );
		}else if ( AppUIHelper.IsActiveDelegate(group.onEndOneAssetMulti) ){
			group.onEndOneAssetMulti( reqInfo.assetInfo.data, handle, state, error );
		}

		// Lowers the group counter only after the data is stored and the callback has run.
		AppCounterReport.Instance().Sub( group.name );
	}

	/**
	  名前でグループのインデックス取得.
	 */
	private int GetListIndex( string name )
	{
		if ( null == m_list ) {
			return	-1;
		}
		if ( null == name || name == string.Empty ) {
			return	-1;
		}
		for ( int i = 0; i < m_list.Count; ++i ) {
			// Uses an exact, case-sensitive string comparison and returns the first match.
			if ( !m_list[i].name.Equals( name ) ) {
				continue;
			}
			return	i;
		}
		return	-1;
	}

	/**
	  リクエストハンドル情報登録
	 */
	private void RegistReqHandleList( string name, int index, long handle )
	{
		var tmp = new sReqHandleInfo();
		tmp.name = name;
		tmp.index = index;
		tmp.handle = handle;

		// The bucket must match the one used by RemoveReqHandleList and GetReqHandleInfo, which
		// apply the same handle % 10.
		long listNo = handle % 10;
		m_reqHandleList[listNo].Add( tmp );
	}
	
	/**
	  リクエストハンドル情報の削除
	 */
	private void RemoveReqHandleList( long handle )
	{
		long	list = handle % 10;
		for ( int i = 0; i < m_reqHandleList[list].Count; ++i ) {
			if ( m_reqHandleList[list][i].handle != handle ) {
				continue;
			}
			// Removes only the first record with this handle.
			m_reqHandleList[list].RemoveAt( i );
			break;
		}
	}

	/**
	  リクエストハンドル情報の取得
	 */
	private sReqHandleInfo GetReqHandleInfo( long handle )
	{
		long	list = handle % 10;
		for ( int i = 0; i < m_reqHandleList[list].Count; ++i ) {
			if ( m_reqHandleList[list][i].handle != handle ) {
				continue;
			}
			return	m_reqHandleList[list][i];
		}
		// A default value, with a null name and handle 0, means the handle was not found.
		return	new sReqHandleInfo();
	}
}
