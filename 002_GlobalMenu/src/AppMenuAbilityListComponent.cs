/*
 * Displays a list of ability icons in a table view, driven by requests read each frame under
 * REQUEST_NAME. InitFirst stores the settings, finds the table view, creates the interface and a
 * counter group whose end calls OnEndAssets. Initialize then takes the ability list, rebuilds
 * m_unit_list while keeping rows already loaded for the same ability id, and starts icon loads
 * only for rows without a handle. Each finished load lowers the counter; when the group ends,
 * UpdateWaitAssetsLoad hands m_unit_list to AppMenuAbilityListInterface and builds the table. The
 * rno moves through Invalid, Standby, WaitAssetsLoad and Action, and Release returns it to
 * Invalid.
 */
using System.Collections.Generic;
using System;
using GlobalMenu;
/// <summary>
///  アビリティ一覧.
/// </summary>
public class AppMenuAbilityListComponent : AppMonoBehaviourBaseMenuExtend
{
	public const string					REQUEST_NAME = "AppMenuAbilityListComponent";

	/// <summary>
	/// リクエストID.
	/// </summary>
	public enum eRequestID
	{
		InitFirst,			// 初回初期化
		Initialize,			// 初期化
	};

	/// <summary>
	/// ステータスID.
	/// </summary>
	public enum eStatusID
	{
		Invalid,			// ダミー.
		Standby,			// 待機中.
		WaitAssetsLoad,		// アセットのロード待ち.
		Action,				// 何かしら動作中.
		EndMenu,			// メニュー処理終了.
	};

	/// <summary>
	/// Settings passed as the data of an InitFirst request; of the callbacks, standbyPrg and
	/// initializedPtg are invoked here with this component as the argument.
	/// </summary>
	public struct sSettingInfo
	{
		public UnityEngine.Camera cam;							// 自身を描画するカメラ
		public UnityEngine.GameObject parent;					// 親
		public AppMenuAbilityIcon.eType iconType;				// アビリティアイコンの使用場所.
		public int panelDepth;									// パネルの深度値
		public int btnGpPrio;                                   // ボタン管理グループ優先比率
		public int btnPrio;                                     // ボタン優先比率
		public List<AppAbilityUserData> abilityList;			// 呼び出し先のユーザーデータ.

		// コールバック系.
		public OnStandby standbyPrg;            // リソース読み込み前に呼び出し.
		public OnInitialized initializedPtg;    // 初期化完了して呼び出し.
		public OnSelectBackEnd backEndPrg;      // 戻るボタンが押された時のコールバック.
		public OnSelectEnd endPrg;              // 終了ボタンが押された時のコールバック.

		/// <summary>
		/// Copies field by field; abilityList keeps the caller's List reference rather than a copy
		/// of its items, and Initialize later replaces it with the list from its own request.
		/// </summary>
		public void Set( sSettingInfo info )
		{
			this.cam			= info.cam;
			this.parent			= info.parent;
			this.iconType		= info.iconType;
			this.panelDepth		= info.panelDepth;
			this.btnGpPrio		= info.btnGpPrio;
			this.btnPrio		= info.btnPrio;
			this.abilityList	= info.abilityList;

			// コールバック系.
			this.standbyPrg			= info.standbyPrg;
			this.initializedPtg		= info.initializedPtg;
			this.backEndPrg			= info.backEndPrg;
			this.endPrg				= info.endPrg;
		}
	};

	/// <summary>
	/// One row of the list: the ability data, its asset load handle and, once loaded, the icon
	/// object. Rows in m_unit_list follow the order of the ability list, so index i in one matches
	/// index i in the other.
	/// </summary>
	public struct sUnitInfo
	{
		public AppAbilityUserData		abilityUserData;	// アビリティデータ
		public AppMenuAssets.sAssetsLoadInfo	assetInfo;	// アセット情報
		public UnityEngine.GameObject	iconObj;			// アイコンオブジェクト

		public void Set( sUnitInfo info )
		{
			this.abilityUserData	= info.abilityUserData;
			this.assetInfo			= info.assetInfo;
			this.iconObj			= info.iconObj;
		}

		/// <summary>
		/// Used on every new row before its data is set, and on old rows that find no match in a
		/// new list.
		/// </summary>
		public void Clear()
		{
			this.abilityUserData	= null;
			this.assetInfo.Clear();
			this.iconObj			= null;
		}
	};

	private sSettingInfo			m_setting_info;
	private aeUITableViewComponent	m_table_view_com		= null;
	private AppMenuAbilityListInterface m_interface			= null;

	/// <summary>
	/// Rows in ability-list order; replaced as a whole by CreateUnitList and set to null by
	/// Release.
	/// </summary>
	private sUnitInfo[]				m_unit_list;

	/// <summary>
	/// Set true by a successful icon load and false when new loads are requested; GetUnitInfo and
	/// GetAtlas return null while it is false.
	/// </summary>
	private bool					m_isDataLoad			= false;

	[UnityEngine.SerializeField]
	private UnityEngine.GameObject	m_root_panel_obj;
	[UnityEngine.SerializeField]
	private UnityEngine.GameObject	m_list_obj;


	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		// Requests are drained before the state switch, so an InitFirst or Initialize issued this
		// frame takes effect in the same frame.
		this.UpdateRequest();

		switch( (eStatusID)m_rno0 )
		{
			// ダミー.
			case eStatusID.Invalid:
			break;

			// リソースのロード待ち.
			case eStatusID.WaitAssetsLoad:
			break;

			// 何か処理を行っている.
			case eStatusID.Action:
				// Only the Action state, reached after the table is built, runs this check every
				// frame.
				AppMenuCheckDateLine.Check( false );
			break;

			// メニュー処理が終了した.
			case eStatusID.EndMenu:
			break;
		}
	}

	/// <summary>
	/// デストロイ時に呼ばれる関数.
	/// </summary>
	public override void OnDestroy()
	{
		base.OnDestroy ();
	}

	/// <summary>
	/// 削除時の情報の削除.
	/// </summary>
	public void Release()
	{
		// 初期化フラグOFF.
		m_isInitialized = false;

		// インターフェースの削除.
		if( m_interface != null )
		{
			// The interface's settings, including its reference to the unit array, are cleared
			// before the reference is dropped.
			m_interface.Reset();
			m_interface = null;
		}

		// テーブルビューコンポーネントのリセット.
		if( m_table_view_com != null )
		{
			m_table_view_com.Reset( true );
			m_table_view_com = null;
		}

		// 保持しているカウンターグループ内の進捗(仮).
		if( AppCounterReport.Instance().IsExistGroup( REQUEST_NAME ) == true )
		{
			// Deleting the counter group means a later InitFirst must create it again before any
			// loads can be counted.
			AppCounterReport.Instance().DeleteGroup( REQUEST_NAME );
		}

		// rno初期化.
		this.SetRno( (int)eStatusID.Invalid );
		this.SetMenuStatusID( eMenuStatusID.Invalid );

		if( m_unit_list != null )
		{
			for( int i = 0; i < m_unit_list.Length; i++ )
			{
				// Rows are cleared before the array reference is dropped.
				m_unit_list[i].Clear();
			}
		}
		m_unit_list = null;
	}

	/// <summary>
	/// 他のクラスから投げられたリクエストを取得する.
	/// </summary>
	public void UpdateRequest()
	{
		AppRequestInfoFactory.stRequestInfo req = new AppRequestInfoFactory.stRequestInfo();

		while( AppRequestInfo.Instance().Get( REQUEST_NAME, ref req ) == true )
		{
			// Request IDs other than the two listed are read and ignored.
			eRequestID req_id = (eRequestID)req.detail.req_id;
			switch( req_id )
			{
				// 初回初期化.
				case eRequestID.InitFirst:
					this.InitFirst( req.detail.data );
				break;

				// 初期化.
				case eRequestID.Initialize:
					this.Initialize( req.detail.data );
				break;
			}

		}
	}

	/// <summary>
	/// アイテムの更新.
	/// </summary>
	/// <param name="obj">対象のオブジェクト.</param>
	/// <param name="abiData">アビリティユーザーデータ.</param>
	/// <returns>trueで成功.</returns>
	public bool UpdateItem( UnityEngine.GameObject obj, AppAbilityUserData abiData )
	{
		if( obj == null )
		{
			return false;
		}

		if( m_table_view_com == null )
		{
			return false;
		}

		if( m_interface == null )
		{
			return false;
		}

		if( m_unit_list == null )
		{
			return false;
		}

		// The table item at index i is paired with the row at index i, so obj must be one of the
		// table's current items; the first match wins.
		for( int i = 0; i < m_unit_list.Length; i++ )
		{
			UnityEngine.GameObject new_obj = m_table_view_com.GetItemObject( i );
			if( new_obj == null )
			{
				continue;
			}

			if( new_obj.Equals( obj ) == true )
			{
				// Only the ability data is replaced; the row's asset handle and icon stay. The
				// changed row is copied to the interface, which refills the object from it.
				m_unit_list[i].abilityUserData = abiData;
				return m_interface.UpdateItemInfo( i, new_obj, m_unit_list[i] );
			}
		}

		return false;
	}

	/// <summary>
	/// 初回の初期化.
	/// </summary>
	/// <param name="data">設定用の構造体のポインタ.</param>
	public override void InitFirst( object data )
	{
		// Without the serialized list object nothing is set and the status stays as it was.
		if( m_list_obj == null )
		{
			return;
		}

		// 情報のセット.
		m_setting_info.Set( (sSettingInfo)data );

		// コンポーネントのセット.
		m_table_view_com = m_list_obj.GetComponent<aeUITableViewComponent>();
		if( m_table_view_com == null )
		{
			// A missing table view is thrown as an exception rather than returned, unlike the
			// other checks.
			throw new ApplicationException();
		}

		// インターフェースの生成.
		if( m_interface == null )
		{
			// The interface persists across repeated InitFirst calls and is created only once
			// until Release drops it.
			m_interface = new AppMenuAbilityListInterface();
			m_interface.Reset();
		}

		// アセット読み込み用のカウンタ生成.
		AppCounterReport.Instance().CreateGroup( REQUEST_NAME, this.OnEndAssets );

		// 通信中など、リソースロード前に呼び出し.
		if( m_setting_info.standbyPrg != null )
		{
			m_setting_info.standbyPrg( this );
		}

		// rnoの値を変更.
		this.SetRno( (int)eStatusID.Standby );
		this.SetMenuStatusID( eMenuStatusID.Standby );
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	/// <param name="list">アビリティリストのポインタ.</param>
	/// <param name="callback">コールバック用構造体.</param>
	public override void Initialize( object list, cCallbackInfo callback = null )
	{
		// Returning while m_interface is null makes an Initialize that comes before InitFirst do
		// nothing.
		if( m_interface == null )
		{
			return;
		}

		if( m_list_obj == null )
		{
			return;
		}

		if( list == null )
		{
			return;
		}

		// The list from the request replaces the one in the settings; CreateUnitList and
		// RequestIconAssets index both it and m_unit_list with the same i.
		m_setting_info.abilityList = (List<AppAbilityUserData>)list;

		UIPanel panel = m_list_obj.GetComponent<UIPanel>();
		if( panel == null )
		{
			return;
		}
		// パネルの深度設定.
		panel.depth = m_setting_info.panelDepth;

		// テーブルの状態を初期化.
		m_table_view_com.Reset( false );


		// アビリティユニットリストの初期化.
		if( this.CreateUnitList() == false )
		{
			// CreateUnitList only fails on a null list, which is already ruled out above.
			return;
		}

		// アイコンアセットのリクエストが必要かを調べる.
		if( this.ShouldRequestIconAssets() == true )
		{
			// New loads are pending, so the getters return null until one succeeds; the table is
			// built later by OnEndAssets, when the counter group ends.
			m_isDataLoad		= false;
			m_isInitialized		= true;
			this.RequestIconAssets();
			this.SetMenuStatusID( eMenuStatusID.Active );
		}
		else
		{
			// All rows already hold handles from an earlier Initialize, so the table is built at
			// once, with no loading.
			this.UpdateWaitAssetsLoad();
		}

	}

	/// <summary>
	/// アビリティ情報リストの作成.
	/// </summary>
	/// <returns>falseでエラー.</returns>
	private bool CreateUnitList()
	{
		// A null list is the only failure; an empty list gives an empty array.
		if( m_setting_info.abilityList == null )
		{
			return false;
		}

		// 作り直し.
		sUnitInfo[] new_list = new sUnitInfo[m_setting_info.abilityList.Count];

		for( int i = 0; i < m_setting_info.abilityList.Count; i++ )
		{
			new_list[i].Clear();
		}

		// 今までのデータはあるか.
		if( m_unit_list != null )
		{
			for( int i = 0; i < m_unit_list.Length; i++ )
			{
				int index = -1;

				// 同じアビリティIDを持つアビリティを探す.
				for( int o = 0; o < m_setting_info.abilityList.Count; o++ )
				{
					// Rows are matched by ability id, so an ability that stays in the new list
					// keeps its handle and icon even if its position changed. Example: old rows
					// [A, B] and new list [B, C] give new_list[0] = the old B row and new_list[1]
					// empty, so only C is loaded. If an id appears twice, only its first position
					// gets the old row.
					if( m_unit_list[i].abilityUserData.GetAbilityId() == m_setting_info.abilityList[o].GetAbilityId() )
					{
						index = o;
						break;
					}
				}

				// 見つけたらコピーして置き換え.
				if( index >= 0 )
				{
					new_list[index] = m_unit_list[i];
				}
				else
				{
					m_unit_list[i].Clear();
				}
			}
		}

		// アビリティデータをセット.
		for( int i = 0; i < m_setting_info.abilityList.Count; i++ )
		{
			// Runs after the copy, so every row points at the current data object even when an old
			// row was reused.
			new_list[i].abilityUserData = m_setting_info.abilityList[i];
		}

		// リストに格納.
		m_unit_list = new_list;

		return true;
	}

	/// <summary>
	/// リストを作り直す.
	/// リクエストを投げてからデータが変わった場合.
	/// </summary>
	private bool ReCreateUnitList()
	{
		// Reorders the existing rows to match the list by ability id; it returns false as soon as
		// one ability has no existing row, leaving m_unit_list unchanged.
		if( m_setting_info.abilityList == null )
		{
			return false;
		}

		if( m_unit_list == null )
		{
			return false;
		}

		// 作り直し.
		sUnitInfo[] new_list = new sUnitInfo[m_setting_info.abilityList.Count];

		for( int i = 0; i < m_setting_info.abilityList.Count; i++ )
		{
			for( int o = 0; o < m_unit_list.Length; o++ )
			{
				if( m_unit_list[o].abilityUserData.GetAbilityId() == m_setting_info.abilityList[i].GetAbilityId() )
				{
					new_list[i] = m_unit_list[o];
					break;
				}
			}

			// 見つからなかった.
			if( new_list[i].abilityUserData == null )
			{
				return false;
			}
		}

		m_unit_list = new_list;

		return true;
	}

	/// <summary>
	/// アセットロード待ち状態の更新.
	/// </summary>
	private void UpdateWaitAssetsLoad()
	{
		if( m_setting_info.abilityList == null )
		{
			return;
		}

		// テーブルビューの初期化.
		AppUIHelper.InitReuseTableViewParam( m_table_view_com );

		// インターフェースの初期化.
		// リストの表示のために必要な処理をインターフェースに設定し、
		// テーブルビューの初期化.
		AppMenuAbilityListInterface.sSettingInfo infc_info = new AppMenuAbilityListInterface.sSettingInfo();
		infc_info.btnGpPrio		= m_setting_info.btnGpPrio;
		infc_info.btnPrio		= m_setting_info.btnPrio;
		// The interface receives this same array, so it sees row changes until CreateUnitList
		// replaces m_unit_list.
		infc_info.unitList		= m_unit_list;
		infc_info.iconType		= m_setting_info.iconType;

		if( m_interface.Initialize( infc_info ) == false )
		{
			// An interface that cannot load the item prefab or read its size stops setup with an
			// exception.
			throw new ApplicationException();
		}

		// テーブルビューの初期化
		aeUITableViewComponent.stSetting tableSetting = new aeUITableViewComponent.stSetting();
		tableSetting.target = m_interface;
		// The interface is the table's data source; it was initialized above, so the item size and
		// count it reports are set before the table reads them.
		m_table_view_com.Initialize( tableSetting, true );

		// 初期化完了したコールバック.
		if( m_setting_info.initializedPtg != null )
		{
			m_setting_info.initializedPtg( this );
		}

		// rnoをアクション中に設定.
		this.SetRno( (int)eStatusID.Action );
	}

	/// <summary>
	/// デフォルトの見た目にする.
	/// </summary>
	/// <returns>trueで成功.</returns>
	public bool SetDefault()
	{
		// アセット未ロードの場合も考えられるので、nullチェック.
		if( m_table_view_com != null )
		{
			// テーブルビューを見せない状態にする.
			m_table_view_com.Reset( false );
		}

		return true;
	}

	/// <summary>
	/// パネルのアクティブ状態を設定する.
	/// </summary>
	/// <param name="active">trueでアクティブ状態.</param>
	/// <returns>成功.</returns>
	public bool SetPanelActive( bool active )
	{
		m_root_panel_obj.SetActive( active );
		m_list_obj.SetActive( active );

		return true;
	}

	/// <summary>
	/// アイコンアセットをリクエストする必要があるかを調べる.
	/// </summary>
	/// <returns>trueでリクエスト必須.</returns>
	private bool ShouldRequestIconAssets()
	{
		// A single row without a handle is enough to trigger a request; rows that already have one
		// are skipped in RequestIconAssets.
		for( int i = 0; i < m_unit_list.Length; i++ )
		{
			// アイコンアセット.
			if( m_unit_list[i].assetInfo.IsHandleSet() == false )
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// アセットのリクエスト.
	/// </summary>
	private bool RequestIconAssets()
	{
		if( m_setting_info.abilityList == null )
		{
			return false;
		}

		// アセット通信中に表示するフィルターをかける.
		AppGlobalMenu.Instance().ShowFrontFilter( eFrontFilterFlgID.Normal );

		// Reporting for the group is turned off while Add raises the count once per load, and is
		// turned back on only after the rno is WaitAssetsLoad.
		AppCounterReport.Instance().SetNotReport( REQUEST_NAME, true );

		for( int i = 0; i < m_unit_list.Length; i++ )
		{
				// ハンドルがセットされていなかったらロード開始.
			if( m_unit_list[i].assetInfo.IsHandleSet() == false )
			{
				// Add comes before the request, matching the one Sub that OnIconLoadEnd makes for
				// each load.
				AppCounterReport.Instance().Add( REQUEST_NAME );

				// Ability ダウンロード
				if(AppModuleConstHelper.IsChangeDownLoadCIconUrl() == true)
				{
					// The flag chooses between two request calls for the same master data; both
					// return the handle that OnIconLoadEnd later matches.
					m_unit_list[ i ].assetInfo.handle = AppAssetBundleManager.RequestAbilityIcon< UnityEngine.GameObject >( m_setting_info.abilityList[ i ].GetMasterData(), this.OnIconLoadEnd< UnityEngine.GameObject > );
				}
				else
				{
					m_unit_list[ i ].assetInfo.handle = AppAssetBundleManager.RequestAbility< UnityEngine.GameObject >( m_setting_info.abilityList[ i ].GetMasterData(), this.OnIconLoadEnd< UnityEngine.GameObject > );
				}
			}
		}

		// rnoを設定.
		this.SetRno( (int)eStatusID.WaitAssetsLoad );
		AppCounterReport.Instance().SetNotReport( REQUEST_NAME, false );

		return true;
	}

	/// <summary>
	/// アイコンのアセットをロード後に呼ばれる関数.
	/// </summary>
	/// <param name="data">ロードしたデータ.</param>
	/// <param name="handle_id">ハンドルID.</param>
	/// <param name="state">ロード結果.</param>
	/// <param name="error">エラーログが格納されている.</param>
	private void OnIconLoadEnd<T>( T data, long handle_id, aeAssetBundleManager.eDownLoadState state, string error )
	{
		// A failed load still calls Sub, so the group count reaches its end and OnEndAssets
		// is raised.
		if( state != aeAssetBundleManager.eDownLoadState.Success )
		{
			aeDebug.Log( error );
			AppCounterReport.Instance().Sub( REQUEST_NAME );
		}
		else
		{
			// The row is found by its stored handle; a handle that matches no row still lowers the
			// counter and sets m_isDataLoad.
			for( int i = 0; i < m_unit_list.Length; i++ )
			{
				if( m_unit_list[i].assetInfo.handle != handle_id )
				{
					continue;
				}

				m_unit_list[i].assetInfo.data = data as UnityEngine.GameObject;
				m_unit_list[i].iconObj = data as UnityEngine.GameObject;
				break;
			}

			AppCounterReport.Instance().Sub( REQUEST_NAME );
			// One successful load is enough for GetUnitInfo and GetAtlas to return data, even
			// while other rows are still loading.
			m_isDataLoad = true;
		}
	}

	/// <summary>
	/// 戻るが押された時に呼ばれる.
	/// オーバーライド用.
	/// </summary>
	public override void OnBackMenu()
	{
		// rnoの値を変更.
		this.SetRno( (int)eStatusID.Standby );
	}

	/// <summary>
	/// 遷移する場合などに呼ばれる処理.
	/// オーバーライド用.
	/// </summary>
	public override void OnEndMenu()
	{
		this.SetRno( (int)eStatusID.EndMenu );
	}

	/// <summary>
	/// 必要なアセット一式の読み込み終了後に呼ばれる関数.
	/// </summary>
	private void OnEndAssets()
	{
		// フィルターオフ.
		AppGlobalMenu.Instance().HideFrontFilter( eFrontFilterFlgID.Normal );

		// アセットの情報をセット.
		this.UpdateWaitAssetsLoad();
	}

	/// <summary>
	/// テーブルのアイテム情報を取得する.
	/// </summary>
	/// <param name="index">配列index.</param>
	/// <returns>オブジェクト.</returns>
	public UnityEngine.GameObject GetTableItem( int index )
	{
		// Null before InitFirst or after Release.
		if( m_table_view_com == null )
		{
			return null;
		}

		return m_table_view_com.GetItemObject( index );
	}

	/// <summary>
	/// ユニット情報を返す.
	/// ロード完了するまでは返さない.
	/// </summary>
	/// <returns>アビリティユニット情報.</returns>
	public sUnitInfo[] GetUnitInfo()
	{
		if( m_isDataLoad == false )
		{
			return null;
		}

		// The array itself is returned, so writes to its rows by the caller change this
		// component's state.
		return m_unit_list;
	}

	/// <summary>
	/// アビリティ画像を取得.
	/// </summary>
	/// <param name="data">アビリティユーザーデータ.</param>
	/// <returns>アビリティ画像.</returns>
	public UnityEngine.GameObject GetAtlas( AppAbilityUserData data )
	{
		if( m_isDataLoad == false )
		{
			return null;
		}

		UnityEngine.GameObject atlas = null;
		for( int i = 0; i < m_unit_list.Length; i++ )
		{
			// Matches by ability id; returns null when no row matches or when that row's icon has
			// not loaded yet.
			if( data.GetAbilityId() == m_unit_list[i].abilityUserData.GetAbilityId() )
			{
				atlas = m_unit_list[i].iconObj;
				break;
			}
		}

		return atlas;
	}
};
