//=============================================================================
/*!
	@file	AppMenuAbilityListSellComponent.cs
	@brief	アビリティ一覧(売却カード選定用)
*/
//=============================================================================
using UnityEngine;

public class AppMenuAbilityListSellComponent : AppMonoBehaviourBaseMenuExtend
{
	/// <summary>
	/// Key shared by the request queue read in UpdateRequest and the AppCounterReport group that
	/// tracks icon loads, so both must use this same string.
	/// </summary>
	public const string									REQUEST_NAME = "AppMenuAbilityListSellComponent";					//!<リクエスト名

	//=========================================================
	// 構造体
	//=========================================================
	public struct sSettingInfo
	{
		/// <summary>
		/// Copied wholesale from the data passed to InitFirst; Initialize later overwrites only the
		/// four callbacks, leaving camera, parent, depth and priorities as set here.
		/// </summary>
		public Camera							cam;
		public GameObject						parent;
		public AppMenuAbilityIcon.eType			iconType;
		public int								panelDepth;																//!<パネルの深度
		public int								btnGpPrio;																//!<ボタンのグループ優先度
		public int								btnPrio;																//!<ボタンの優先度
		public OnStandby						standbyPrg;																//!<初期化後待機中
		/// <summary>
		/// Invoked with null from UpdateWaitAssetsLoad once the table view has been built, just
		/// before the component enters Action.
		/// </summary>
		public OnInitialized					initializedPrg;															//!<初期化後待機中
		public OnSelectBackEnd					backEndPrg;																//!<一つ戻る
		public OnSelectEnd						endPrg;																	//!<選択終了

		// セット
		public void Set( sSettingInfo info )
		{
			// Field-by-field copy; because this is a struct method, calling it on a field such as
			// m_setting_info updates that field in place.
			cam				= info.cam;
			parent			= info.parent;
			iconType		= info.iconType;
			panelDepth		= info.panelDepth;
			btnGpPrio		= info.btnGpPrio;
			btnPrio			= info.btnPrio;
			standbyPrg		= info.standbyPrg;
			initializedPrg	= info.initializedPrg;
			backEndPrg		= info.backEndPrg;
			endPrg			= info.endPrg;
		}
	}

	//ユニット
	public struct sUnitInfo
	{
		public AppAbilityUserData			abilityUserData;																//!<アビリティ情報
		public AppMenuAssets.sAssetsLoadInfo assetInfo;																//!<アセット情報
		public GameObject					iconObj;																//!<アイコンオブジェクト

		// セット
		public void Set( sUnitInfo info )
		{
			// Copies the asset handle along with the icon, so a unit carried over by
			// CreateUnitList keeps its loaded asset and is skipped by ShouldRequestIconAssets.
			abilityUserData = info.abilityUserData;
			assetInfo		= info.assetInfo;
			iconObj			= info.iconObj;
		}

		// クリア
		public void Clear()
		{
			abilityUserData	= null;
			// Clears the asset info by its own Clear call, which ShouldRequestIconAssets relies on
			// when it checks IsHandleSet to decide whether a load is needed.
			assetInfo.Clear();
			iconObj			= null;
		}
	}


	//=========================================================
	// 列挙
	//=========================================================
	// リクエスト種類
	public enum eRequestID
	{
		InitFirst,
		Initialize,
	}


	//=========================================================
	// メンバ変数
	//=========================================================
	//static ステータスデータ
	private sSettingInfo				m_setting_info;																	//!<設定

	//コールバックinfo
	public struct sTableInfo
	{
		/// <summary>
		/// Source list for a display pass; after CreateUnitList, index i here and index i in
		/// m_unit_list describe the same ability.
		/// </summary>
		public System.Collections.Generic.List<AppAbilityUserData>		abilityList;											//!<アイテムリスト
		public System.Collections.Generic.List<long>					selectItemId;
		public OnInitialized											callback;
	}

	/// <summary>
	/// Replaced wholesale by each Initialize call; its callback is invoked with null once the list
	/// is shown.
	/// </summary>
	private sTableInfo					m_table_info;

	//static オブジェクト
	private aeUITableViewComponent		m_table_view_com;																//!<テーブルビュー
	[SerializeField]
	private GameObject					m_root_panel_obj;																//!<ルートパネルオブジェクト
	[SerializeField]
	private GameObject					m_list_obj;																		//!<表示リストオブジェクト

	//other
	private AppMenuAbilityListSellInterface	m_interface;															//!<インターフェース
	/// <summary>
	/// Parallel to m_table_info.abilityList; it stays null until the first CreateUnitList and is
	/// set back to null by Release.
	/// </summary>
	private sUnitInfo[]					m_unit_list;																	//!<ユニット情報

	/// <summary>
	/// Stored as an int in m_rno0 through SetRno; Update switches on it each frame.
	/// </summary>
	public enum eStatusID
	{
		Invalid,			//無効
		Standby,			//待機
		WaitAssetsLoad,		//読み込み待ち
		WaitUpdateList,		//リスト更新待ち
		Action,				//メニュー使用中
		EndMenu,			//メニュー終了
	}

	//=========================================================
	// MonoDerivedInterface
	//=========================================================
	/// <summary>
	/// 初期化
	/// </summary>
	void Start()
	{

	}

	//---------------------------------------------
	// 更新
	//---------------------------------------------
	/// <summary>
	/// 更新
	/// </summary>
	void Update()
	{
		// Pending requests are drained before the state switch, so an Initialize queued this frame
		// can move the state before it is checked.
		UpdateRequest();

		switch( m_rno0 )
		{
			case (int)eStatusID.Invalid:
			break;
			case (int)eStatusID.WaitAssetsLoad:
			break;
			case (int)eStatusID.WaitUpdateList:
				// In WaitUpdateList the list is set up on the next frame; the call moves the state
				// to Action, so it runs only once per pass. WaitAssetsLoad does nothing here
				// because OnEndAssets drives that path instead.
				UpdateWaitAssetsLoad();
			break;
			case (int)eStatusID.Action:
			break;
			case (int)eStatusID.EndMenu:
			break;
		}
	}

	//---------------------------------------------
	// 破棄
	//---------------------------------------------
	/// <summary>
	/// 破棄
	/// </summary>
	public override void OnDestroy()
	{
		base.OnDestroy();
	}



	//=========================================================
	// メソッド
	//=========================================================
	//---------------------------------------------
	// 削除
	//---------------------------------------------
	/// <summary>
	/// 削除
	/// </summary>
	public void Release()
	{
		// インターフェースデータの破棄
		if( m_interface != null ){
			// Interface and table view are reset before the counter group is deleted, and the unit
			// entries are cleared last so their asset info is emptied before the array is dropped.
			m_interface.Reset();
			m_interface	= null;
		}

		// テーブルビューの破棄
		if( m_table_view_com != null ){
			m_table_view_com.Reset( true );
			m_table_view_com	= null;
		}

		// カウンターグループの削除
		if( AppCounterReport.Instance().IsExistGroup( REQUEST_NAME ) )
		{
			AppCounterReport.Instance().DeleteGroup( REQUEST_NAME );
		}

		//初期化
		m_isInitialized		= false;
		// Returning to Invalid means a later InitFirst request is needed before Initialize can
		// proceed, since Initialize returns early while m_interface is null.
		SetRno( (int)eStatusID.Invalid, 0 );
		SetMenuStatusID( eMenuStatusID.Invalid );

		//ユニット情報
		if( m_unit_list != null ){
			for( int i = 0; i < m_unit_list.Length; i++ ){
				m_unit_list[i].Clear();
			}
			m_unit_list	= null;
		}
	}

	//---------------------------------------------
	// リクエスト更新
	//---------------------------------------------
	/// <summary>
	/// リクエスト更新
	/// </summary>
	public void UpdateRequest() 
	{
		AppRequestInfoFactory.stRequestInfo stReqInfo	= new AppRequestInfoFactory.stRequestInfo();

		// Loops until the queue for REQUEST_NAME is empty, so several requests queued in one frame
		// are all handled in order; ids other than the two below are read and ignored.
		while( AppRequestInfo.Instance().Get( REQUEST_NAME, ref stReqInfo ) )
		{
			eRequestID req_id	= (eRequestID)stReqInfo.detail.req_id;
			switch( req_id )
			{
				case eRequestID.InitFirst:
					InitFirst( stReqInfo.detail.data );
					break;
				case eRequestID.Initialize:
					Initialize( stReqInfo.detail.data );
					break;
			}
		}
	}

	//---------------------------------------------
	// 初期化
	//---------------------------------------------
	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="data">引き渡しデータ</param>
	public override void InitFirst( object data )
	{
		// Without the list object nothing is set up, not even m_setting_info, and the state stays
		// as it was.
		if( m_list_obj == null ){
			return;
		}

		// Unboxing cast; data must be an sSettingInfo or the cast throws.
		m_setting_info.Set( (sSettingInfo)data );

		m_table_view_com	= m_list_obj.GetComponent< aeUITableViewComponent >();
		if( m_table_view_com == null ){
			// A missing table view component is treated as a setup error rather than a quiet
			// return.
			throw new System.ApplicationException();
		}

		// インターフェースの作成
		if( m_interface == null )
		{
			m_interface	= new AppMenuAbilityListSellInterface();
			m_interface.Reset();
		}

		// アセットのカウンターをセットアップ
		AppCounterReport.Instance().CreateGroup(
			REQUEST_NAME,
			OnEndAssets );

		//待機中コールバック発行
		if( m_setting_info.standbyPrg != null ){
			m_setting_info.standbyPrg( this );
		}

		m_isInitialized		= true;
		SetRno( (int)eStatusID.Standby, 0 );
		SetMenuStatusID( eMenuStatusID.Standby );
	}

	//初期化
	public override void Initialize( object list, cCallbackInfo callback = null )
	{
		// Requires InitFirst to have run, since that is where m_interface is created.
		if( m_interface == null ){
			return;
		}

		if( m_list_obj == null ){
			return;
		}

		if( list == null ){
			return;
		}

		//表示オブジェクトをOFFに( アセットロードの後に表示する )
		aeGameObject.SetActive( m_list_obj, false );



		// オブジェクトの初期化
		m_table_info	= (sTableInfo)list;

		//アイコンテーブルの作成
		if( callback != null ){
			// A non-null callback replaces all four callbacks from InitFirst, including setting
			// any it leaves null to null.
			m_setting_info.initializedPrg	= callback.onInitialized;
			m_setting_info.standbyPrg		= callback.onStandby;
			m_setting_info.backEndPrg		= callback.onSelBackEnd;
			m_setting_info.endPrg			= callback.onSelEnd;
		}

		// テーブルビューの初期化
		m_table_view_com.Reset( true );

		// オブジェクト
		m_interface.Reset();

		// Stopping the spring, clearing the clip offset and moving the panel to local (0, 20, 0)
		// put the scroll view back at its starting position for the new list.
		SpringPanel springPanel	= aeGameObject.GetComponent< SpringPanel >( m_list_obj.gameObject );
		if( springPanel != null )
		{
			springPanel.enabled	= false;
			springPanel.target	= Vector3.zero;
		}

		aeGameObject.GetComponent< UIPanel >( m_list_obj ).clipOffset	= Vector2.zero;
		aeGameObject.SetLocalPosition( m_list_obj , new Vector3( 0.0f, 20.0f, 0.0f ) );

		UIPanel panel	= m_list_obj.GetComponent< UIPanel >();
		if( panel == null ){
			// Returning here leaves the list hidden and the state unchanged, so no later step
			// shows it.
			return;
		}

		panel.depth		= m_setting_info.panelDepth;


		// Fails only when abilityList is null; an empty list still succeeds with a zero-length
		// unit array.
		if( CreateUnitList() == false ){
			return;
		}

		// アセットのロード
		if( ShouldRequestIconAssets() )
		{
			RequestIconAssets();
		}
		else
		{
			SetRno( (int)eStatusID.WaitUpdateList, 0 );
		}
	}



	//---------------------------------------------
	// ユニット情報リストの作成
	//---------------------------------------------
	/// <summary>
	/// ユニット情報リストの作成
	/// </summary>
	bool CreateUnitList()
	{
		if( m_table_info.abilityList == null ){
			return false;
		}

		// A fresh array is built and only swapped into m_unit_list at the end, so lookups into the
		// old array stay valid while it is being filled.
		sUnitInfo[]	temp_unit_list	= new sUnitInfo[ m_table_info.abilityList.Count ];

		//データのクリア
		for( int i = 0; i < m_table_info.abilityList.Count; i++ ){
			temp_unit_list[i].Clear();
		}

		// 前回の表示キャラ情報をコピー
		if( m_unit_list != null ){
			for( int i = 0; i < m_unit_list.Length; i++ ){
				int data_index	= -1;

				// Linear search for the first new index with the same ability id; unit entries are
				// reused by ability id, not by position.
				for( int j = 0; j < m_table_info.abilityList.Count; j++ )
				{
					if( m_unit_list[i].abilityUserData.GetAbilityId() == m_table_info.abilityList[j].GetAbilityId() ){
						data_index	= j;
						break;
					}
				}

				if( data_index >= 0 ){
					// Example: old ids [A, B, C], new ids [C, D, A]: old C goes to index 0 and old
					// A to index 2, old B is cleared, and index 1 stays empty for D to be loaded.
					temp_unit_list[data_index].Set( m_unit_list[i] );
				}else{
					m_unit_list[i].Clear();
				}
			}
		}

		// 表示ユーザーデータの書き換え
		for( int i = 0; i < m_table_info.abilityList.Count; i++ ){
			// User data always comes from the new list, even for a carried-over unit, while its
			// handle and icon are kept.
			temp_unit_list[i].abilityUserData = m_table_info.abilityList[i];
		}

		m_unit_list	= temp_unit_list;

		return true;
	}

	//---------------------------------------------
	// ユニットリストの再作成
	//---------------------------------------------
	/// <summary>
	/// ユニットリストの再作成
	/// </summary>
	bool ReCreateUnitList(){

		if( m_table_info.abilityList == null ){
			return false;
		}

		if( m_unit_list == null ){
			return false;
		}

		// ユニットリストの並び順を直すための作業用配列
		sUnitInfo[] unit_list = new sUnitInfo[ m_table_info.abilityList.Count ];

		//ユニットリストの書き換え
		for( int i = 0; i < m_table_info.abilityList.Count; i++ )
		{
			for( int j = 0; j < m_unit_list.Length; j++ )
			{
				if( m_unit_list[j].abilityUserData.GetAbilityId() != m_table_info.abilityList[i].GetAbilityId() )
				{
					continue;
				}
				unit_list[i] = m_unit_list[j];
				break;
			}
			// A new entry with no matching unit leaves this slot's user data null; the method then
			// returns false and m_unit_list keeps its old order.
			if( unit_list[i].abilityUserData == null )
			{
				return false;
			}
		}
		m_unit_list	= unit_list;
		return true;

	}
	//---------------------------------------------
	// アセットロード待ち更新
	//---------------------------------------------
	/// <summary>
	/// アセットロード待ち更新
	/// </summary>
	void UpdateWaitAssetsLoad()
	{
		if( m_table_info.abilityList == null ){
			return;
		}

		//表示オブジェクトをONに
		aeGameObject.SetActive( m_list_obj , true );


		// インターフェースのセットアップ
		AppMenuAbilityListSellInterface.sSettingInfo	interface_info	= new AppMenuAbilityListSellInterface.sSettingInfo();
		interface_info.btnGpPrio	= m_setting_info.btnGpPrio;
		interface_info.btnPrio		= m_setting_info.btnPrio;
		// The interface receives the unit array itself, so later changes such as OnIconLoadEnd
		// writing icons affect what it reads.
		interface_info.unitList		= m_unit_list;
		interface_info.selectItemId	= m_table_info.selectItemId;
		interface_info.iconType		= m_setting_info.iconType;

		// A failed interface setup throws here, after the list object has already been made
		// visible.
		if( m_interface.Initialize( interface_info ) == false ){
			throw new System.ApplicationException();
		}

		aeUITableViewComponent.stSetting	table_setting	= new aeUITableViewComponent.stSetting();
		table_setting.target		= m_interface;
		m_table_view_com.Initialize( table_setting );


		// 初期化コールバック
		if( m_setting_info.initializedPrg != null ){
			// Both the settings callback and the per-list callback are invoked with null, settings
			// callback first.
			m_setting_info.initializedPrg( null );
		}

		if( m_table_info.callback != null )
		{
			m_table_info.callback( null );
		}

		// Called from Update in WaitUpdateList or from OnEndAssets after loads, this is the only
		// place the component enters Action and Active.
		SetRno( (int)eStatusID.Action, 0 );
		SetMenuStatusID( eMenuStatusID.Active );
	}

	//---------------------------------------------
	// セット
	//---------------------------------------------
	/// <summary>
	/// 入力待ち状態へ
	/// </summary>
	public bool SetWaitInitialize()
	{
		// Changes only the menu status; the internal state in m_rno0 is left as it is.
		SetMenuStatusID( eMenuStatusID.Standby );

		return true;
	}

	/// <summary>
	/// デフォルト状態へ
	/// </summary>
	public bool SetDefault()
	{
		// テーブルビューの初期化
		if( m_table_view_com != null ){
			// Clears the table view but leaves the unit list and interface as they are, so a later
			// Initialize can reuse loaded icons.
			m_table_view_com.Reset(true);
		}

		return true;
	}

	//---------------------------------------------
	// 出力
	//---------------------------------------------
	/// <summary>
	/// パネルのアクティブ状態を変更する
	/// </summary>
	public bool SetPanelActive( bool active )
	{
		// Both serialized objects must be assigned, as neither is null-checked here.
		m_root_panel_obj.SetActive( active );
		m_list_obj.SetActive( active );
		
		return true;
	}

	//---------------------------------------------
	// アセットリクエスト
	//---------------------------------------------
	/// <summary>
	/// アセットをリクエストする必要があるか確認
	/// </summary>
	bool ShouldRequestIconAssets()
	{
		// Returns true as soon as any unit lacks a handle; assumes m_unit_list has been built,
		// which Initialize ensures by calling CreateUnitList first.
		for( int i = 0; i < m_unit_list.Length; i++ )
		{
			if( !m_unit_list[ i ].assetInfo.IsHandleSet() )
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// アセットリクエスト
	/// </summary>
	bool RequestIconAssets()
	{
		//リストを更新してる時にアセットがロードされた場合の問題への対処
		if( m_table_info.abilityList == null )
		{
			return false;
		}

		// レポート対象フラグ:ON
		AppCounterReport.Instance().SetNotReport( REQUEST_NAME, true );


		for( int i = 0; i < m_unit_list.Length; i++ ){
			// Units carried over with a handle are skipped, so only missing icons are requested.
			if( m_unit_list[i].assetInfo.IsHandleSet() ){
				continue;
			}

			//レポート対象のほうが結果通知タイミング遅い為、先に加算しておく
			AppCounterReport.Instance().Add( REQUEST_NAME );
			

			// The two requests differ only in which asset manager call is used; both report back
			// through OnIconLoadEnd.
			if( AppModuleConstHelper.IsChangeDownLoadCIconUrl() == true)
			{
				m_unit_list[i].assetInfo.handle				= AppAssetBundleManager.RequestAbilityIcon< GameObject >(
					m_table_info.abilityList[ i ].GetMasterData(),
					OnIconLoadEnd,
					false );
			}
			else
			{
				m_unit_list[i].assetInfo.handle				= AppAssetBundleManager.RequestAbility< GameObject >(
					m_table_info.abilityList[ i ].GetMasterData(),
					OnIconLoadEnd,
					false );
			}
		}

		//レポート対象フラグ:OFF
		AppCounterReport.Instance().SetNotReport( REQUEST_NAME, false );

		// フィルターを出す
		if( m_unit_list.Length > 0 )
		{
			// Shown only when there are units; OnEndAssets hides it once the counter group
			// completes.
			GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter( GlobalMenu.eFilterType.Alpha, GlobalMenu.eFrontFilterFlgID.Normal );
		}

		SetRno( (int)eStatusID.WaitAssetsLoad, 0 );

		return true;
	}

	/// <summary>
	/// キャラアイコンの読み込み完了
	/// </summary>
	void OnIconLoadEnd< T >( T data, long handle_id, aeAssetBundleManager.eDownLoadState state, string error )
	{
		// A failed load is still subtracted from the counter, so the wait ends.
		if( state != aeAssetBundleManager.eDownLoadState.Success ){
			aeDebug.Log( error );
			AppCounterReport.Instance().Sub( REQUEST_NAME );
			return;
		}


		// ロードしたユニットの情報を記録する
		for( int i = 0; i < m_unit_list.Length; i++ )
		{
			// Each load is matched to its unit by the handle stored when it was requested; a
			// handle that matches no unit still counts down below.
			if( m_unit_list[ i ].assetInfo.handle != handle_id )
				continue;

			// The same loaded object serves as both the asset data and the icon later returned by
			// GetAtlasObj.
			m_unit_list[ i ].assetInfo.data	= data as GameObject;
			m_unit_list[ i ].iconObj		= data as GameObject;
			break;
		}

		AppCounterReport.Instance().Sub( REQUEST_NAME );
	}



	//---------------------------------------------
	///! 一つ戻る
	//---------------------------------------------
	public override void OnBackMenu()
	{
		// Changes only m_rno0; the menu status is left unchanged.
		SetRno( (int)eStatusID.Standby, 0 );
	}

	//---------------------------------------------
	///! 終了
	//---------------------------------------------
	public override void OnEndMenu()
	{
		SetRno( (int)eStatusID.EndMenu, 0 );
	}

	//---------------------------------------------
	///! 全アセットのロード終了
	//---------------------------------------------
	/// <summary>
	/// 全アセットのロード終了
	/// </summary>
	void OnEndAssets()
	{
		// Shows the list and moves to Action first, then removes the filter shown in
		// RequestIconAssets.
		UpdateWaitAssetsLoad();

		// フィルターを消す
		GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter( GlobalMenu.eFrontFilterFlgID.Normal );
	}


	//---------------------------------------------
	///! アイテムオブジェクトを取得( 0からtotal_cnt-1の間に限り、表示対象だったらnullではない )
	//---------------------------------------------
	/// <summary>
	/// アイテムオブジェクトを取得( 0からtotal_cnt-1の間に限り、表示対象だったらnullではない )
	/// </summary>
	public GameObject GetItemObject( int index )
	{
		if( m_table_view_com == null ){
			return null;
		}

		// Returns whatever the table view holds for that row, which is null for rows not currently
		// displayed.
		return m_table_view_com.GetItemObject( index );
	}


	//---------------------------------------------
	///! アイテムオブジェクトを取得( 戻り値がnullの場合はステータスアイコンではない )
	//---------------------------------------------
	/// <summary>
	/// アイテムオブジェクトを取得( 戻り値がnullの場合はステータスアイコンではない )
	/// </summary>
	public GameObject GetItemObjectByID( long id )
	{
		if( m_table_view_com == null ){
			return null;
		}

		if( m_interface == null ){
			return null;
		}

		// Only rows that the table view currently holds are checked, so an ability whose row is
		// not displayed gives null even if it is in the list.
		for( int i = 0; i < m_interface.GetTableItemCount( null ); i++ )
		{
			GameObject			obj			= m_table_view_com.GetItemObject( i );
			if( obj == null ){
				continue;
			}

			AppMenuAbilityIcon	item_status	= obj.GetComponent< AppMenuAbilityIcon >();
			if( item_status == null ){
				continue;
			}

			// Matches on the user ability id, unlike UpdateCard, which matches on the ability id.
			if( id == item_status.GetSettingInfo().abilityData.GetUserAbilityId() )
			{
				return obj;
			}
		}

		return null;
	}

	//---------------------------------------------
	///! アイコンを取得
	//---------------------------------------------
	/// <summary>
	/// アイコンを取得
	/// </summary>
	public GameObject GetAtlasObj( long unitID )
	{
		// Linear search by user ability id that returns the first match; m_unit_list must already
		// exist, as it is not null-checked.
		for( int i=0; i<m_unit_list.Length; i++ )
		{
			if( m_unit_list[i].abilityUserData.GetUserAbilityId() == unitID )
			{
				// Null if the icon for this unit has not finished loading.
				return m_unit_list[i].iconObj;
			}
		}
		return null;
	}
	/// <summary>
	/// Same search as GetAtlasObj but returns the user data; null when no unit has this user
	/// ability id.
	/// </summary>
	public AppAbilityUserData GetUserData( long unitID )
	{
		for( int i=0; i<m_unit_list.Length; i++ )
		{
			if( m_unit_list[i].abilityUserData.GetUserAbilityId() == unitID )
			{
				return m_unit_list[i].abilityUserData;
			}
		}
		return null;
	}

	//---------------------------------------------
	///! 表示
	//---------------------------------------------
	/// <summary>
	/// 表示
	/// </summary>
	public void Show()
	{
		// Only the root panel is toggled; the list object keeps its own active state, unlike
		// SetPanelActive.
		if( m_root_panel_obj == null ){
			return;
		}

		m_root_panel_obj.SetActive(true);
	}

	//---------------------------------------------
	///! 非表示
	//---------------------------------------------
	/// <summary>
	/// 非表示
	/// </summary>
	public void Hide()
	{
		if( m_root_panel_obj == null ){
			return;
		}

		m_root_panel_obj.SetActive(false);
	}


    //---------------------------------------------
    ///! 指定したIDのカードだけ表示を切り替え
    //---------------------------------------------
    public void UpdateCard( int id ){

        if (m_table_view_com == null)
        {
			return;
        }


		if (m_interface == null)
        {
			return;
        }

		if( m_unit_list == null )
		{
			return;
		}

		//Tableの動的生成に変更したので、0～m_unit_listの表示オブジェクトを更新すればよい(X < count)
        for (int i = 0; i < m_unit_list.Length; i++)
        {
			// Rows not currently shown give null and are skipped, so only a displayed card is
			// refreshed.
			GameObject			obj			= m_table_view_com.GetItemObject( i );
			if( obj == null ){
				continue;
			}

			AppMenuAbilityIcon	item_status	= obj.GetComponent< AppMenuAbilityIcon >();
			if( item_status == null ){
				continue;
			}
            // Compares the ability id, not the user ability id, and stops at the first displayed
            // row that matches.
            if (item_status.GetSettingInfo().abilityData.GetAbilityId() == id)
            {
               
                m_interface.UpdateItemInfo(i, obj);
                break;
            }
        }


        


    }

	//---------------------------------------------
	///! 選択リストのクリア
	//---------------------------------------------
	public void ClearSelectList()
	{
		if( m_table_view_com == null ){
			return;
		}

		if( m_interface == null ){
			return;
		}

		if( m_unit_list == null ){
			return;
		}
		// Skipped unless the table view, interface and unit list all exist, so it does nothing
		// before Initialize has built the list.
		m_interface.ClearSelectList();
	}
}
