/*
 * Runs the screen that lists pieces taken from the player, as a status machine kept in m_rno0.
 * Initialize asks AppRobbedPieceListFlow for the list and enters WaitApi. On success,
 * RequestAssets builds one setting per entry and queues ability icon loads, sharing a load between
 * entries with the same download ID. When every load has ended, the icons are copied into the
 * entries by handle and the table view is built through AppMenuRobbedPieceListInterface, entering
 * Action. A tap opens a six-piece window, a long tap hands ability details to the parent, and
 * OnBackMenu and OnEvent bring both back to Action.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using GlobalMenu;

/// <summary>
/// 奪われたピース一覧
/// </summary>
public class AppMenuRobbedPieceListComponent : AppMonoBehaviourBaseMenuExtend
{
	public const string REQUEST_NAME = "AppMenuRobbedPieceListComponent"; //!< アセットバンドルリクエスト名

	/// <summary>
	/// Settings passed in as the object argument of InitFirst or Initialize.
	/// </summary>
	public struct sSettingInfo
	{
		public int									btnGpPri;			//!< ボタンイベントグループ優先度
		public cCallbackInfo						callback;			//!< コールバック関数郡情報
		/// <summary>
		/// Keeps the callback instance this struct already holds, creating one only when it is
		/// null, and fills it from the given info instead of taking over the caller's reference.
		/// </summary>
		public void Set( sSettingInfo info )
		{
			btnGpPri = info.btnGpPri;
			if( callback == null ) callback = new cCallbackInfo();
			callback.Set( info.callback );
		}
	}

	/// <summary>
	/// Event IDs this component accepts in OnEvent; Revers brings the list back after the ability
	/// detail screen.
	/// </summary>
	public enum eEventCallbackID
	{
		Revers,
	}

	/// <summary>
	/// The single value 0 is used as the base button priority handed to the list interface.
	/// </summary>
	private enum eButtonID
	{
		RobbedPieceListItem,
	}

	/// <summary>
	/// Values stored in m_rno0 through SetRno; the flow runs WaitApi, WaitAsset, Action, and then
	/// either WaitPieceWindow to ActionPieceWindow on a tap or TransAbilityDetail on a long tap.
	/// </summary>
	private enum eStatus
	{
		Invalid,

		Standby,
		WaitApi,
		WaitAsset,
		Action,
		ActionPieceWindow,
		WaitPieceWindow,

		TransAbilityDetail,
	}

	/// <summary>
	/// One icon load request; entries whose ability shares a download ID reuse the handle stored
	/// here.
	/// </summary>
	private struct sRobbedAssetInfo
	{
		public string dlrIdStr;						//!< ダウンロードID(たまに違うdlridが同一stridで獲得できるため
		public AppMenuAssets.sAssetsLoadInfo assetInfo;
		public void Set( sRobbedAssetInfo info )
		{
			dlrIdStr = info.dlrIdStr;
			assetInfo.Set( info.assetInfo );
		}
	}

	[SerializeField] private aeUITableViewComponent m_listCom;
	[SerializeField] private GameObject m_menuPanelObj;
	[SerializeField] private GameObject m_piecePanelObj;

	[SerializeField] private aeNGUILabelExtend m_titleLabelCom;		//!< タイトルラベル(テキスト
	[SerializeField] private AppMenuPvpPieceWindowItemComponent[] m_pieceWinItemList;

	//--------------------------------------------------------------------------
	//+ 管理データ
	//--------------------------------------------------------------------------
	private sSettingInfo m_settingInfo;
	private AppMenuRobbedPieceListInterface m_robbedPieceListInterface;
	/// <summary>
	/// Shared by reference with the list interface, so the item count the table sees follows this
	/// list.
	/// </summary>
	private List<AppMenuRobbedPieceListItemComponent.sSettingInfo> m_robbedPieceListItemInfoList;	//!< 奪われたピース一覧の各アイテムの情報

	/// <summary>
	/// Filled on long tap and read by the parent through GetSelAbilityInfo; its master data is
	/// disposed before each replacement and in Release.
	/// </summary>
	private AppMenuAbilityDetailComponent.sAbilityInfo m_selAbilityInfo;

	//--------------------------------------------------------------------------

	//--------------------------------------------------------------------------
	//+ ピースウィンドウ
	//--------------------------------------------------------------------------
	private List<AppMenuPvpPieceWindowItemComponent.sSettingInfo> m_pieceWinItemSettingList;			//!< ピースウィンドの各アイテムの情報
	/// <summary>
	/// Distinct icon loads for the current list; OnEndIconAssetLoad fills their data and
	/// OnEndAssetsLoad copies it into the list items.
	/// </summary>
	private List<sRobbedAssetInfo> m_robbedAssetsList;
	//--------------------------------------------------------------------------

	public void Release()
	{
		// Resets the table view with true, as InitFirst does, before the button group and load
		// request it depends on are removed.
		ListReset( true );

		DeleteButtonEvent();
		AppMenuAssetBundleRequest.Instance().DeleteRequest( REQUEST_NAME );

		AppRobbedPieceListFlow.Instance().Release();

		if( m_robbedPieceListInterface != null )
		{
			m_robbedPieceListInterface.Release();
			m_robbedPieceListInterface = null;
		}

		if( m_selAbilityInfo.abilityUserData != null )
		{
			AppDataUtil.DisposeData( m_selAbilityInfo.abilityUserData.GetMasterData() );
		}
		// Cleared even when there was no user data, so GetSelAbilityInfo returns an empty value
		// afterwards.
		m_selAbilityInfo.Clear();

		if( m_pieceWinItemSettingList != null )
		{
			m_pieceWinItemSettingList.Clear();
			m_pieceWinItemSettingList = null;
		}

		if( m_robbedAssetsList != null )
		{
			m_robbedAssetsList.Clear();
			m_robbedAssetsList = null;
		}
	}

	private void Update()
	{
	}

	public override void InitFirst( object data = null )
	{
		if( data != null )
		{
			// Casts the object argument, so a non-null value of any other type throws here.
			m_settingInfo.Set( (sSettingInfo)data );
		}

		ListReset( true );

		m_menuPanelObj.SetActive( false );
		m_piecePanelObj.SetActive( false );

		// onStandby is called at the end of first-time setup, with both panels hidden.
		if( m_settingInfo.callback != null )
		{
			if( AppUIHelper.IsActiveDelegate( m_settingInfo.callback.onStandby ) )
			{
				m_settingInfo.callback.onStandby( this );
			}
		}

		m_selAbilityInfo.Clear();
	}

	public override void Initialize( object data = null, cCallbackInfo callback = null )
	{
		if( data != null )
		{
			m_settingInfo.Set( (sSettingInfo)data );
		}

		if( callback != null )
		{
			m_settingInfo.callback.Set( callback );
		}

		if( m_robbedPieceListInterface == null )
		{
			// Reused on later calls; Release sets it back to null.
			m_robbedPieceListInterface = new AppMenuRobbedPieceListInterface();
		}

		m_menuPanelObj.SetActive( true );
		m_piecePanelObj.SetActive( false );

		InitButtonEvent();

		ListReset( false );
		// The result arrives later through OnRobbedPieceListSuccess or OnRobbedPieceListError,
		// which move the status on from the WaitApi set below.
		AppRobbedPieceListFlow.Instance().Request( OnRobbedPieceListSuccess, OnRobbedPieceListError );

		if( m_settingInfo.callback != null )
		{
			if( AppUIHelper.IsActiveDelegate( m_settingInfo.callback.onInitialized ) )
			{
				m_settingInfo.callback.onInitialized( this );
			}
		}

		AppGlobalMenu.Instance().ShowHelp( AppLocalize.GetInstance().GetMsg( 3114 ) );	//!< ここに奪われたピースが表示されます
		SetRno( (int)eStatus.WaitApi );
	}

	private bool InitButtonEvent()
	{
		int gpPri = m_settingInfo.btnGpPri;
		// Removes any group already registered under this priority, so calling Initialize again
		// does not leave two groups.
		if( AppButtonEventManager.Instance().IsRegistGroupPri( gpPri ) )
		{
			AppButtonEventManager.Instance().DeleteGroup( gpPri );
		}
		// A tap goes to OnSelButton and a long tap goes to OnLongTapButton.
		AppButtonEventManager.Instance().CreateGroup( gpPri, OnSelButton, OnLongTapButton );

		return true;
	}

	private void DeleteButtonEvent()
	{
		if( AppButtonEventManager.Instance().IsRegistGroupPri( m_settingInfo.btnGpPri ) )
		{
			AppButtonEventManager.Instance().DeleteGroup( m_settingInfo.btnGpPri );
		}
	}

	/// <summary>
	/// Empties the table and clears the interface settings but keeps the interface object, unlike
	/// Release.
	/// </summary>
	public void ReleaseList()
	{
		ListReset( false );

		if( m_robbedPieceListInterface != null )
		{
			m_robbedPieceListInterface.Release();
		}
	}

	#region 一覧メニュー
	//------------------------------------------------------------------
	/// <summary>
	/// 一覧メニューを隠す
	/// </summary>
	private void Hide()
	{
		m_menuPanelObj.SetActive( false );
	}
	//------------------------------------------------------------------

	//------------------------------------------------------------------
	/// <summary>
	/// 奪われたピース一覧メニューの初期化
	/// </summary>
	private bool InitRobbedPieceListMenu()
	{
		// A missing table view or a failed interface setup only logs a warning; the status then
		// stays at WaitAsset.
		if( m_listCom == null ) goto FAILED;

		//管理情報の作成
		AppMenuRobbedPieceListInterface.sSettingInfo infoInterface = new AppMenuRobbedPieceListInterface.sSettingInfo();
		infoInterface.btnGpPri = m_settingInfo.btnGpPri;
		// Base priority 0; the interface adds an offset for each row so every row's buttons get
		// their own priorities.
		infoInterface.btnPri = (int)eButtonID.RobbedPieceListItem;
		infoInterface.path = "Prefabs/Menu/PvpHome/RobbedPiecePanel";
		infoInterface.list = m_robbedPieceListItemInfoList;
		// The interface measures one row's size from the prefab at this path.
		if( !m_robbedPieceListInterface.Initialize( infoInterface ) ) goto FAILED;

		aeUITableViewComponent.stSetting setting = new aeUITableViewComponent.stSetting();
		setting.target = m_robbedPieceListInterface;

		AppUIHelper.InitReuseScrollViewParam( m_listCom );
		m_listCom.Initialize( setting );

		// Only on success does the list begin to answer taps and the back button.
		SetRno( (int)eStatus.Action );
		return true;
	FAILED:
		aeDebug.Warning( "奪われたピース一覧作成失敗" );
		return false;
	}
	//------------------------------------------------------------------

	//------------------------------------------------------------------
	/// <summary>
	/// ピースウィンドウアイテムのアセットバンドルをリクエストする
	/// </summary>
	private bool RequestAssetBundlePieceWindowItem( AppMenuRobbedPieceListItemComponent.sSettingInfo setting )
	{
		if( m_titleLabelCom == null ) return false;
		// The window holds exactly six slots, which must match the six pieces collected below.
		if( m_pieceWinItemList == null || m_pieceWinItemList.Length != 6 ) return false;
		if( setting.data == null ) return false;

		if( m_pieceWinItemSettingList == null )
		{
			m_pieceWinItemSettingList = new List<AppMenuPvpPieceWindowItemComponent.sSettingInfo>();
		}
		m_pieceWinItemSettingList.Clear();

		AppPieceMasterData pieceMasterData = AppDataUtil.QueryPieceMasterData( setting.data.GetPieceId() );
		// Returning false here leaves the status at WaitPieceWindow; OnSelButton then shows the
		// menu again and sets Action.
		if( pieceMasterData == null ) return false;

		AppAbilityMasterData abilityMasterData = AppDataUtil.QueryAbilityMasterData( pieceMasterData.GetRelItemId() );
		if( abilityMasterData == null ) return false;

		// Every window item takes this same skill name, which lets InitPieceWindow take the title
		// from item 0.
		string name = abilityMasterData.QuerySkillMasterData().GetName();

		List<AppPieceMasterData> pieceMasterDataList = AppDataUtil.QueryPieceMasterDataList();
		if( pieceMasterDataList == null )
		{
			AppDataUtil.DisposeData( pieceMasterData );
			AppDataUtil.DisposeData( abilityMasterData );
			return false;
		}

		AppMenuAssetBundleRequest.Instance().ClearRequestData( REQUEST_NAME );
		// Clears the list-icon data kept under the same request name and directs the results to
		// the piece window callbacks.
		AppMenuAssetBundleRequest.Instance().BeginRequest( REQUEST_NAME, OnEndPieceWinAssetsLoad, OnEndPieceWinIconAssetLoad );

		List<AppPieceMasterData> filterPieceMasterDataList = new List<AppPieceMasterData>();
		for( int i = 0; i < pieceMasterDataList.Count; i++ )
		{
			// Keeps pieces of the same type that point to the same related ability, meaning the
			// full set the tapped piece belongs to.
			if( pieceMasterDataList[i].GetPieceType() != pieceMasterData.GetPieceType() ) continue;
			if( pieceMasterDataList[i].GetRelItemId() != pieceMasterData.GetRelItemId() ) continue;
			filterPieceMasterDataList.Add( pieceMasterDataList[i] );	//!< 同種類(ステータスまたはアビリティ)、かつ同スキルアビリティIDのデータのみ抽出
		}

		// Any count other than six, more or fewer, ends the request.
		if( filterPieceMasterDataList.Count != 6 )	//!< 見つけた数が６つでなければ
		{
			AppDataUtil.DisposeData( pieceMasterData );
			AppDataUtil.DisposeData( abilityMasterData );

			pieceMasterDataList.Clear();
			pieceMasterDataList = null;

			filterPieceMasterDataList.Clear();
			filterPieceMasterDataList = null;

			return false;
		}

		for( int i = 0; i < filterPieceMasterDataList.Count; i++ )
		{
			AppMenuPvpPieceWindowItemComponent.sSettingInfo settingWindow = new AppMenuPvpPieceWindowItemComponent.sSettingInfo();

			settingWindow.type = AppMenuPvpPieceWindowItemComponent.eType.FilterType;
			settingWindow.id = filterPieceMasterDataList[i].GetRelItemSeq();	//!< アビリティ一覧や、奪われたピース一覧の詳細ウィンドウで
																				//!< ピースウィンドウを表示するのは、スキルのため、スキルマスタIDを入れるのが適当
			settingWindow.name = name;											//!< アビリティ一覧の詳細ウィンドウズと同じく、スキル名を参照する
			// True for exactly the piece whose related sequence matches the tapped one, marking it
			// among the six.
			settingWindow.isFilter = ( settingWindow.id == pieceMasterData.GetRelItemSeq() );
			settingWindow.assetInfo.handle = AppMenuAssetBundleRequest.Instance().RequestPiece( REQUEST_NAME, filterPieceMasterDataList[i], false );

			m_pieceWinItemSettingList.Add( settingWindow );
		}

		AppDataUtil.DisposeData( pieceMasterData );
		AppDataUtil.DisposeData( abilityMasterData );

		pieceMasterDataList.Clear();
		pieceMasterDataList = null;

		filterPieceMasterDataList.Clear();
		filterPieceMasterDataList = null;

		// After this call the load results arrive through OnEndPieceWinIconAssetLoad and then
		// OnEndPieceWinAssetsLoad.
		AppMenuAssetBundleRequest.Instance().EndRequest( REQUEST_NAME );

		return true;
	}

	/// <summary>
	/// ピースウィンドウ
	/// </summary>
	private bool InitPieceWindow()
	{
		if( m_titleLabelCom == null ) return false;
		if( m_pieceWinItemList == null || m_pieceWinItemList.Length != 6 ) return false;

		((UILabel)m_titleLabelCom).text = m_pieceWinItemSettingList[0].name;	//!< 下のリストで先頭から６つが、このウィンドウが表示する６つのピースになっている
																	//!< それぞれのWindowItemの初期化で参照される名前と同じ物であるので。任意に
																	//!< 0のピースの名前をコピーすることで、重複する
		for( int i = 0; i < 6; i++ )
		{
			// Indexes 0 to 5 of the settings list are present because the request stops unless it
			// built exactly six.
			m_pieceWinItemList[i].InitItem( m_pieceWinItemSettingList[i] );
		}

		return true;
	}
	//------------------------------------------------------------------
	#endregion	//!< 一覧メニュー

	private void RequestAssets()
	{
		// The loading overlay stays up until OnEndAssetsLoad or the failure path hides it.
		AppGlobalMenu.Instance().ShowLoading( eFilterType.Alpha, AppGlobalMenuLoadingComponent.eAnimID.Loading );

		List<AppRobbedPieceListRequest.ResultPieceBattle> robbedList = AppRobbedPieceListFlow.Instance().GetRobbedPieceList();
		DateTime presumedServerTime = AppNetDataContainer.GetInstance().GetPresumedServerTime();

		if( m_robbedPieceListItemInfoList == null )
		{
			m_robbedPieceListItemInfoList = new List<AppMenuRobbedPieceListItemComponent.sSettingInfo>();
		}
		m_robbedPieceListItemInfoList.Clear();

		for( int i = 0; i < robbedList.Count; i++ )
		{
			AppMenuRobbedPieceListItemComponent.sSettingInfo setting = new AppMenuRobbedPieceListItemComponent.sSettingInfo();
			setting.data = robbedList[i];

			DateTime robtime;
			// If any battle date cannot be parsed, the whole list fails: the loading overlay is
			// hidden and the error callback runs.
			if( !DateTime.TryParse( setting.data.GetBattleDate(), out robtime ) ) goto FAILED;

			// Elapsed time since the battle by the estimated server clock; a battle two hours ago
			// gives a span of 2:00:00.
			setting.timeSpan = presumedServerTime.Subtract( robtime );
			m_robbedPieceListItemInfoList.Add( setting );
		}
		//!< 経過時間の短い奪われた情報を最大保存数にする	
		//!< 直近のデータが最大保存件数に満たない場合アイテム配置が一定しないため
		//!< 直近のデータで最大保持件数を切り出したものを使用する
		RobbedListLimit();	//!< 戦闘日時の現在との開きが保持日数を超えた古いデータは切り捨てる

		// From here on the list is already trimmed, so icons are requested only for entries that
		// will be shown.
		if( m_robbedAssetsList == null )
		{
			m_robbedAssetsList = new List<sRobbedAssetInfo>();
		}
		m_robbedAssetsList.Clear();

		AppMenuAssetBundleRequest.Instance().ClearRequestData( REQUEST_NAME );
		// Clears the piece-window data kept under the shared request name and directs results to
		// the list icon callbacks.
		AppMenuAssetBundleRequest.Instance().BeginRequest( REQUEST_NAME, OnEndAssetsLoad, OnEndIconAssetLoad );

		for( int i = 0; i < m_robbedPieceListItemInfoList.Count; i++ )
		{
			AppPieceMasterData pieceMasterData = AppDataUtil.QueryPieceMasterData( m_robbedPieceListItemInfoList[i].data.GetPieceId() );
			if( pieceMasterData == null ) goto FAILED;
			AppAbilityMasterData abilityMasterData = AppDataUtil.QueryAbilityMasterData( pieceMasterData.GetRelItemId() );
			if( abilityMasterData == null ) goto FAILED;

			string dlrIdStr = string.Empty;
			// Picks which of the two download IDs names the icon, based on a module-wide setting.
			if( AppModuleConstHelper.IsChangeDownLoadCIconUrl() )
			{
				dlrIdStr = abilityMasterData.GetDlrIdstr2();
			}
			else
			{
				dlrIdStr = abilityMasterData.GetDlrIdstr();
			}

			// List elements are structs, so the copy is changed and then written back to index i.
			AppMenuRobbedPieceListItemComponent.sSettingInfo temp = m_robbedPieceListItemInfoList[i];

			long robbedAssetsHandle = -1;
			for( int j = 0; j < m_robbedAssetsList.Count; j++ )
			{
				//!< 既にリクエストしたrobbedAssetsListの中に今回取得したダウンロードIDと同一のものがあれば同じハンドルをコピー
				if( m_robbedAssetsList[j].dlrIdStr != null && m_robbedAssetsList[j].dlrIdStr != string.Empty )
				{
					if( m_robbedAssetsList[j].dlrIdStr.Equals( dlrIdStr ) )
					{
						robbedAssetsHandle = m_robbedAssetsList[j].assetInfo.handle;
						break;
					}
				}
			}
			// -1 means no earlier entry had this download ID, so a new icon request is made and
			// recorded.
			if( robbedAssetsHandle == -1 )
			{
				//!< 同じアビリティではなかったので情報生成し
				sRobbedAssetInfo robbedAssetInfo = new sRobbedAssetInfo();
				robbedAssetsHandle = robbedAssetInfo.assetInfo.handle = AppMenuAssetBundleRequest.Instance().RequestAbilityIcon( REQUEST_NAME, abilityMasterData, false );
				robbedAssetInfo.dlrIdStr = dlrIdStr;
				m_robbedAssetsList.Add( robbedAssetInfo );
			}
			temp.assetInfo.handle = robbedAssetsHandle;
			m_robbedPieceListItemInfoList[i] = temp;

			AppDataUtil.DisposeData( pieceMasterData );
			AppDataUtil.DisposeData( abilityMasterData );
		}

		// OnEndAssetsLoad runs when the queued loads have finished, and fills the icons in.
		AppMenuAssetBundleRequest.Instance().EndRequest( REQUEST_NAME );

		return;
	FAILED:
		aeDebug.Warning( "奪われたピース一覧アセットバンドル失敗" );
		AppGlobalMenu.Instance().HideLoading( AppGlobalMenuLoadingComponent.eAnimID.Loading );
		OnRobbedPieceListError();
	}

	/// <summary>
	/// Keeps the robbedListNum entries with the shortest elapsed time, then removes those older
	/// than robbedListDay days. With a limit of 20 and 25 entries, the 5 oldest go first.
	/// </summary>
	private bool RobbedListLimit()
	{
		if( m_robbedPieceListItemInfoList == null ) return false;

		int robbedListNum = AppModuleConstHelper.GetPvPRobbedListNum();			//!< 奪われたピース一覧に表示する最大数
		int robbedListDay = AppModuleConstHelper.GetPvpRobbedListDay();			//!< 奪われたピース一覧の残存日数

		// Sorts by ascending elapsed time, so the most recent battles come first and the cut keeps
		// them.
		m_robbedPieceListItemInfoList.Sort( SortRobbedList );
		if( m_robbedPieceListItemInfoList.Count > robbedListNum)
		{
			m_robbedPieceListItemInfoList.RemoveRange(robbedListNum, m_robbedPieceListItemInfoList.Count - robbedListNum);
		}

		// Walks backwards so that RemoveAt does not shift entries that have not been checked yet.
		for( int i = m_robbedPieceListItemInfoList.Count - 1; i >= 0; i-- )
		{
			//!< 戦闘日時からの経過時間を基準に判定する方式
			TimeSpan span = AppMenuRobbedPieceListItemComponent.GetRoundBattleTime( m_robbedPieceListItemInfoList[i].timeSpan );
			// Compares whole days after rounding by GetRoundBattleTime; with a limit of 7, a 7-day
			// span is kept and an 8-day span is removed.
			if( span.Days > robbedListDay )
			{
				m_robbedPieceListItemInfoList.RemoveAt( i );
			}
		}

		return true;
	}

	/// <summary>
	/// Compares by elapsed seconds: a at 1 hour and b at 3 hours gives -7200, so -1, and a sorts
	/// first.
	/// </summary>
	private int SortRobbedList( AppMenuRobbedPieceListItemComponent.sSettingInfo a, AppMenuRobbedPieceListItemComponent.sSettingInfo b )
	{
		double abtime = a.timeSpan.TotalSeconds - b.timeSpan.TotalSeconds;
		if( abtime < 0 )
		{
			return -1;
		}
		else if(abtime > 0)
		{
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// The flag is passed straight to the table view's Reset; teardown and first-time setup pass
	/// true, refreshing passes false.
	/// </summary>
	private void ListReset( bool isCache )
	{
		if( m_listCom != null )
		{
			m_listCom.Reset( isCache );
		}
	}

	//------------------------------------------------------------------
	/// <summary>
	/// メニュー停止
	/// </summary>
	private void HideMenu()
	{
		m_menuPanelObj.SetActive( false );
	}
	//------------------------------------------------------------------

	/// <summary>
	/// アビリティ詳細環境設定情報のゲッタ
	/// </summary>
	public AppMenuAbilityDetailComponent.sAbilityInfo GetSelAbilityInfo()
	{
		return m_selAbilityInfo;
	}

	//--------------------------------------------------------------------------
	/// <summary>
	/// 戻ボタン情報処理
	/// </summary>
	//--------------------------------------------------------------------------
	public override void OnBackMenu()
	{
		// Other statuses ignore the back button, so it does nothing while loading.
		switch( (eStatus)m_rno0 )
		{
		case eStatus.Action:
			if( AppUIHelper.IsActiveDelegate( m_settingInfo.callback.onEvent ) )
			{
				// In the list, back is handed to the parent, which decides how to leave this
				// screen.
				m_settingInfo.callback.onEvent( AppMenuPvpHomeRootComponent.eEventCallbackID.ReversRobbedPiece );
			}
			break;
		case eStatus.ActionPieceWindow:
			m_menuPanelObj.SetActive( true );
			m_piecePanelObj.SetActive( false );

			AppGlobalMenu.Instance().ShowHelp( AppLocalize.GetInstance().GetMsg( 3114 ) ); //!< "ここに奪われたピースが表示されます_
			SetRno( (int)eStatus.Action );
			break;
		default:
			break;
		}
	}

	//--------------------------------------------------------------------------
	/// <summary>
	/// イベント処理
	///	data:データ
	///	戻り値:なし
	/// </summary>
	//--------------------------------------------------------------------------
	public override void OnEvent( object data = null )
	{
		// data must be a boxed int; a null or other type throws when unboxed.
		eEventCallbackID id = (eEventCallbackID)(int)data;
		switch( id )
		{
		//!< アビリティ詳細から戻る
		case AppMenuRobbedPieceListComponent.eEventCallbackID.Revers:
			switch( (eStatus)m_rno0 )
			{
			// Only after a long tap does the event restore the menu, so a stray Revers in other
			// statuses is ignored.
			case eStatus.TransAbilityDetail:
				m_menuPanelObj.SetActive( true );
				SetRno( (int)eStatus.Action );
				break;
			}
			break;
		}
	}

	private void OnSelButton( GameObject button )
	{
		// The button may sit on a child of the row, so the row component is found by walking up
		// the parents.
		AppMenuRobbedPieceListItemComponent itemCom = aeGameObject.GetParentComponent<AppMenuRobbedPieceListItemComponent>( button );
		if( itemCom == null ) return;

		//!< メニューの隠蔽
		m_menuPanelObj.SetActive( false );

		AppGlobalMenu.Instance().ShowLoading( eFilterType.Alpha, AppGlobalMenuLoadingComponent.eAnimID.Loading );

		// The status is set before the request; a failed request restores the menu and the
		// Action status.
		SetRno( (int)eStatus.WaitPieceWindow );
		//ピースウィンドウの生成
		if( !RequestAssetBundlePieceWindowItem( itemCom.GetSettingInfo() ) ) goto FAILED;

		// The piece window opens later, in OnEndPieceWinAssetsLoad.
		return;
	FAILED:
		aeDebug.Warning( "ピースウィンドウアイテムのアセットバンドル失敗" );
		AppGlobalMenu.Instance().HideLoading( AppGlobalMenuLoadingComponent.eAnimID.Loading );
		m_menuPanelObj.SetActive( true );
		SetRno( (int)eStatus.Action );
	}

	private void OnLongTapButton( GameObject button )
	{
		AppMenuRobbedPieceListItemComponent itemCom = aeGameObject.GetParentComponent<AppMenuRobbedPieceListItemComponent>( button );
		if( itemCom == null ) return;

		// Disposes the master data from an earlier long tap before the selection is replaced.
		if( m_selAbilityInfo.abilityUserData != null )
		{
			AppDataUtil.DisposeData( m_selAbilityInfo.abilityUserData.GetMasterData() );
		}
		m_selAbilityInfo.Clear();

		AppMenuRobbedPieceListItemComponent.sSettingInfo setting = itemCom.GetSettingInfo();

		AppPieceMasterData pieceMasterData = AppDataUtil.QueryPieceMasterData( setting.data.GetPieceId() );
		AppAbilityUserData userdata = new AppAbilityUserData();

		// Builds fresh ability user data from the piece's related item ID rather than from
		// anything the player owns.
		userdata.SetAbilityId( pieceMasterData.GetRelItemId() );
		userdata.ReflectFromMasterData();

		m_selAbilityInfo.abilityUserData = userdata;
		// The icon here is whatever OnEndAssetsLoad copied in; it is null if that icon failed to
		// load.
		m_selAbilityInfo.iconAtlas = setting.assetInfo.data as GameObject;

		//!< メニューの隠蔽
		HideMenu();

		SetRno( (int)eStatus.TransAbilityDetail );
		if( AppUIHelper.IsActiveDelegate( m_settingInfo.callback.onEvent ) )
		{
			// The parent reads the chosen ability back through GetSelAbilityInfo and later sends
			// Revers to OnEvent.
			m_settingInfo.callback.onEvent( AppMenuPvpHomeRootComponent.eEventCallbackID.TransAbility );
		}
	}

	private void OnRobbedPieceListSuccess( object data = null )
	{
		SetRno( (int)eStatus.WaitAsset );
		RequestAssets();
	}

	private void OnRobbedPieceListError( object data = null )
	{
		// Without an error callback, a failure leaves the screen in its current status.
		if( m_settingInfo.callback == null ) return;
		if( !AppUIHelper.IsActiveDelegate( m_settingInfo.callback.onErrEnd ) ) return;

		m_settingInfo.callback.onErrEnd( this );
	}

	private void OnEndIconAssetLoad( GameObject data, long handle, aeAssetBundleManager.eDownLoadState state, string error )
	{
		// Failed loads are skipped, so the matching entry keeps null data and so do the list items
		// that share its handle.
		if( state != aeAssetBundleManager.eDownLoadState.Success )
		{
			return;
		}

		for( int i = 0; i < m_robbedAssetsList.Count; i++ )
		{
			// One handle may be shared by several list items; it is stored once, and
			// OnEndAssetsLoad passes it to each item.
			if( m_robbedAssetsList[i].assetInfo.handle != handle ) continue;

			sRobbedAssetInfo info = m_robbedAssetsList[i];
			info.assetInfo.data = data;
			m_robbedAssetsList[i] = info;
			break;
		}
	}

	private void OnEndAssetsLoad()
	{
		// Every item is matched to its icon load by handle, so items that shared a download ID get
		// the same object.
		for( int i = 0; i < m_robbedPieceListItemInfoList.Count; i++ )
		{
			for( int j = 0; j < m_robbedAssetsList.Count; j++ )
			{
				if( m_robbedPieceListItemInfoList[i].assetInfo.handle != m_robbedAssetsList[j].assetInfo.handle ) continue;

				AppMenuRobbedPieceListItemComponent.sSettingInfo info = m_robbedPieceListItemInfoList[i];
				info.assetInfo.data = m_robbedAssetsList[j].assetInfo.data as GameObject;
				m_robbedPieceListItemInfoList[i] = info;
				break;
			}
		}

		// 奪われたピース一覧を確認したのでフローに通知する
		AppRobbedPieceListFlow.Instance().RobbedCheckDone();

		AppGlobalMenu.Instance().HideLoading( AppGlobalMenuLoadingComponent.eAnimID.Loading );
		InitRobbedPieceListMenu();
	}

	private void OnEndPieceWinIconAssetLoad( GameObject data, long handle, aeAssetBundleManager.eDownLoadState state, string error )
	{
		if( state != aeAssetBundleManager.eDownLoadState.Success )
		{
			return;
		}

		// Runs for each finished piece icon and stores it in the window slot with the same handle.
		for( int i = 0; i < m_pieceWinItemSettingList.Count; i++ )
		{
			if( m_pieceWinItemSettingList[i].assetInfo.handle != handle ) continue;

			AppMenuPvpPieceWindowItemComponent.sSettingInfo settingInfo = m_pieceWinItemSettingList[i];
			settingInfo.assetInfo.data = data;
			m_pieceWinItemSettingList[i] = settingInfo;
			break;
		}
	}

	private void OnEndPieceWinAssetsLoad()
	{
		// Runs once every piece icon load has ended; slots whose load failed are set up with null
		// icon data.
		AppGlobalMenu.Instance().HideLoading( AppGlobalMenuLoadingComponent.eAnimID.Loading );
		AppGlobalMenu.Instance().ShowHelp( AppLocalize.GetInstance().GetMsg( 3121 ) );
		InitPieceWindow();
		SetRno( (int)eStatus.ActionPieceWindow );
		m_piecePanelObj.SetActive( true );
	}
}
