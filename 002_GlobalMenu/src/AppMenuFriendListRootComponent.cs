/*
 * Builds a scrollable list of users and the unit icon shown for each one. Requests queued under
 * REQUEST_NAME are handled in Update: the first request supplies an sSettingInfo, and Initialize
 * requests supply an sListInfo. Initialize turns each user into an sUnitInfo entry and asks for
 * the unit assets, counting each load in the AppCounterReport group created in InitFirst.
 * OnEndAssets is that group's callback: it hands the entries to AppMenuFriendListInterface and
 * starts the table view. Release clears the interface, the table view and the group, so the next
 * request starts again from InitFirst.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * @file   cAppMenuFriendListRootComponent.cs
 * @brief  使用者一覧_ルートコンポーネント
 */

//----------------------------------------------------------------------------
/*!
	@brief	使用者一覧_ルートコンポーネントクラス
*/
//----------------------------------------------------------------------------
public class AppMenuFriendListRootComponent : AppMonoBehaviourBaseMenuExtend
{
	//----------------------------------------------------------------------------
	/*!
		@brief  処理順
	*/
	//----------------------------------------------------------------------------
	public  enum    eRequestID
	{
		/// <summary>
		/// Only Initialize is matched by id in UpdateRequest. Before initialization, any request
		/// that arrives while the status is Invalid is treated as InitFirst, whatever its id.
		/// </summary>
		InitFirst   = 0,	//!< 最初の初期化
		Initialize,			//!< 初期化
	};

    //----------------------------------------------------------------------------
    /*!
        @brief  ステータス
    */
    //----------------------------------------------------------------------------
    public enum eStatusID
    {
        /// <summary>
        /// Stored in m_rno0 through SetRno. Update does work each frame only in Action.
        /// </summary>
        Invalid = 0,                //!< 無効
        Standby,                    //!< 待機
        WaitAssetsLoad,             //!< アセットの読み込み待ち
        Action,                     //!< アクション

        EndMenu,                    //!< メニュー終了
    };

	//----------------------------------------------------------------------------
	/*!
		@brief  設定情報
	*/
	//----------------------------------------------------------------------------
	public struct sSettingInfo
	{
		public	Camera								cam;
		public	GameObject							parent;
		/// <summary>
		/// Written to the list object's UIPanel depth each time Initialize runs.
		/// </summary>
		public	int									panelDepth;
		/// <summary>
		/// Path of the row prefab. It is passed to the interface, which loads it once to measure
		/// the row size and again for each row it builds.
		/// </summary>
		public  string								iconPath;
		public	OnStandby							standbyPrg;
		public	OnInitialized						initializedPrg;
		public	OnSelectBackEnd						backEndPrg;
		public	OnSelectEnd							endPrg;
		
		//--------------------------------------------
		/*! 
			@brief  情報設定
			@param  info			設定情報
		*/
		public  void    Set( sSettingInfo info )
		{
			cam				= info.cam;	
			parent			= info.parent;
			panelDepth		= info.panelDepth;
			iconPath		= info.iconPath;
			standbyPrg      = info.standbyPrg;
			initializedPrg  = info.initializedPrg;
			backEndPrg		= info.backEndPrg;
			endPrg			= info.endPrg;
		}
	};

    //----------------------------------------------------------------------------
    /*!
        @brief  リスト情報
    */
    //----------------------------------------------------------------------------
    public struct sListInfo
    {
        /// <summary>
        /// Cast to AppMenuFriendListItem.eType and given to every row.
        /// </summary>
        public  int         itemType;
		/// <summary>
		/// Gives one row per entry. If this is null, CreateUnitList fails and Initialize stops
		/// before marking the component initialized.
		/// </summary>
		public  List<AppUserData> unitList;
        /// <summary>
        /// Forwarded, together with btnPri, to the interface, which registers and removes the
        /// button events of each row with them.
        /// </summary>
        public  int         btnGpPri;
        public  int         btnPri;

		//--------------------------------------------
		/*! 
			@brief  情報設定
			@param  info			設定情報
		*/
		public  void    Set( sListInfo info )
		{
			itemType = info.itemType;
			unitList = info.unitList;
			btnGpPri = info.btnGpPri;
			btnPri   = info.btnPri;
		}
    };

	//----------------------------------------------------------------------------
	/*!
		@brief  ユニット情報
	*/
	//----------------------------------------------------------------------------
	public  struct  sUnitInfo
	{
		/// <summary>
		/// Pairs a user's row data with the icon asset loaded for it. assetInfo.handle is what
		/// OnIconLoadEnd matches to store the loaded object.
		/// </summary>
		public AppStateInfo.stUnitInfo      unitInfo;
		public AppMenuAssets.sAssetsLoadInfo assetInfo;

		/*! 
			@brief  情報設定
			@param  info			設定情報
		*/
		public  void    Set( sUnitInfo info )
		{
			unitInfo  = info.unitInfo;
			assetInfo.Set( info.assetInfo );
		}

		/*! 
			@brief  情報クリア
		*/
		public  void    Clear()
		{
			// Only the asset part is cleared. CreateUnitList then writes unitInfo itself.
			assetInfo.Clear();
		}
	};

	//プライベート変数宣言
    [SerializeField]
    private GameObject                          m_rootPanelObj;     //!< ルートパネルオブジェクト
    [SerializeField]
    private GameObject                          m_listObj;          //!< リストオブジェクト
    private sSettingInfo                        m_settingInfo;      //!< 設定情報
	private sListInfo							m_listInfo;
	private aeUITableViewComponent				m_tableViewCom;		//!< リスト用テーブルコンポーネント
	private AppMenuFriendListInterface			m_interface;		//!< リスト用インターフェース
	private sUnitInfo[]							m_unitList;         //!< ユニットリスト
	/// <summary>
	/// Readonly, but the constructor appends the instance counter to it. Each instance therefore
	/// reads its own request queue and owns its own counter group.
	/// </summary>
	public  readonly string                     REQUEST_NAME = "AppMenuFriendListRootComponent";    //!< リクエスト名
	
	/// <summary>
	/// Static, so it is shared by every instance and only ever increases.
	/// </summary>
	private static int m_instance_counter = 0;

	// ---------------------------------------------------
	// MonoBehaviourBase
	// ---------------------------------------------------
	public	AppMenuFriendListRootComponent()
	{
		// For example, the first instance gets "AppMenuFriendListRootComponent0" and the second
		// gets "AppMenuFriendListRootComponent1".
		REQUEST_NAME += m_instance_counter;
		m_instance_counter++;
	}

	//----------------------------------------------------------------------------
	/*!
		@brief  開始
	*/
	//----------------------------------------------------------------------------
	private void Start()
	{}

	//----------------------------------------------------------------------------
	/*!
		@brief  毎フレーム処理
	*/
	//----------------------------------------------------------------------------
	private void Update()
	{
		// Requests are handled before the status switch, so a status set by a request takes effect
		// in the same frame.
		UpdateRequest();
		switch((eStatusID)m_rno0)
		{
		case eStatusID.Invalid:			break;
		case eStatusID.WaitAssetsLoad:	break;
		case eStatusID.Action:
			// The date-line check runs every frame only once the list is built and shown.
			AppMenuCheckDateLine.Check( false );
			break;
		case eStatusID.EndMenu:			break;
		}
	}

	//----------------------------------------------------------------------------
	/*!
		@brief  破棄に受信
	*/
	//----------------------------------------------------------------------------
	public override void OnDestroy()
	{
		base.OnDestroy();
	}

	//----------------------------------------------------------------------------
	/*!
		@brief  解放
	*/
	//----------------------------------------------------------------------------
	public  void    Release()
	{
		// Clearing the flag and going back to Invalid makes UpdateRequest send the next request to
		// InitFirst again.
		m_isInitialized = false;
		SetRno( (int)eStatusID.Invalid );

		//リストリセット
		if( m_interface != null )
		{
			m_interface.Reset();
			m_interface = null;
		}
		if( m_tableViewCom != null )
		{
			// Called with true here, where the component is torn down. ResetFriendList and
			// SetDefault call it with false.
			m_tableViewCom.Reset(true);
			m_tableViewCom = null;
		}
		
		//リクエスト削除
		if(AppCounterReport.Instance().IsExistGroup(REQUEST_NAME))
		{
			// Deleting the group lets a later InitFirst create it again under the same name.
			AppCounterReport.Instance().DeleteGroup(REQUEST_NAME);
		}
	}
	
	//----------------------------------------------------------------------------
	/*!
		@brief  フレンドリストを再描画する
	*/
	//----------------------------------------------------------------------------
	public  void    ResetFriendList()
	{
		if( m_tableViewCom != null )
		{
			// Leaves the interface and the request group in place, so only a new Initialize is
			// needed to fill the list again.
			m_tableViewCom.Reset( false );
			if( m_tableViewCom.verticalScrollBar != null )
				m_tableViewCom.verticalScrollBar.alpha = 0f;
		}

		// Rebuilt by the next CreateUnitList.
		m_unitList = null;
	}

    //----------------------------------------------------------------------------
    /*!
        @brief  リクエスト更新
    */
    //----------------------------------------------------------------------------
    private void UpdateRequest()
    {
        AppRequestInfoFactory.stRequestInfo req_info = new AppRequestInfoFactory.stRequestInfo();
        // One req_info is reused, and the loop drains every pending request for this name in a
        // single frame.
        while(AppRequestInfo.Instance().Get(REQUEST_NAME, ref req_info))
        {
            eRequestID id = (eRequestID)req_info.detail.req_id;

            switch(m_isInitialized)
            {
            case false:
                switch((eStatusID)m_rno0)
                {
                // Any id is accepted here, so the first request must carry an sSettingInfo or
                // InitFirst returns without doing anything.
                case eStatusID.Invalid:		InitFirst( req_info.detail.data );	break;
                // Requests with other ids in Standby are dequeued and dropped.
                case eStatusID.Standby:
                    switch(id)
                    {
                    case eRequestID.Initialize:	Initialize( req_info.detail.data );	break;
                    }
                    break;
                }
                break;
            default:
                switch(id)
                {
                // Once initialized, Initialize can run again to rebuild the list, with new or
                // previous list data.
                case eRequestID.Initialize:	Initialize( req_info.detail.data );	break;
                }
                break;
            }
        }
    }

    //----------------------------------------------------------------------------
    /*!
        @brief  最初の初期化
        @param  data        設定情報
	*/
    //----------------------------------------------------------------------------
    public override void    InitFirst( object data=null )
    {
		// Every early return below leaves the status at Invalid, so the next request tries
		// InitFirst again.
		if( m_isInitialized )
			return;
		
		if( m_listObj == null )
			return;

		// data must be a boxed sSettingInfo.
		if( !(data is sSettingInfo) )
			return;

		//設定
		m_settingInfo.Set( (sSettingInfo)data );

		// Assigned before the null check, so a list object without the component leaves the field
		// null and the status Invalid.
		m_tableViewCom = m_listObj.GetComponent<aeUITableViewComponent>();
		if( m_tableViewCom == null )
			return;

		//リストの初期化
		if( m_interface == null )
		{
			// Created only once and reused across re-initializations.
			m_interface = new AppMenuFriendListInterface();
			m_interface.Reset();
		}

		//リクエストの生成
		AppCounterReport.Instance().CreateGroup( REQUEST_NAME, OnEndAssets, 0 );

		// Standby is the only status in which an uninitialized component accepts Initialize.
		SetRno( (int)eStatusID.Standby );
		SetMenuStatusID( AppMonoBehaviourBaseMenuBaseExtend.eMenuStatusID.Standby );
    }

    //----------------------------------------------------------------------------
    /*!
        @brief  初期化
        @param  data        設定情報
	*/
    //----------------------------------------------------------------------------
    public override void    Initialize( object data=null, cCallbackInfo callback=null )
    {
		// Requires a completed InitFirst, which creates the interface.
		if( m_interface == null )
			return;

		if( m_listObj == null )
			return;

		// Null data keeps the list info from the previous call, which allows the same list to be
		// reloaded. Non-null data must be a boxed sListInfo or the cast throws.
		if( data != null )
		{
			//リスト情報の設定
			m_listInfo.Set( (sListInfo)data );
		}
		
		UIPanel pnl_com = m_listObj.GetComponent<UIPanel>();
		if( pnl_com == null )
			return;

		pnl_com.depth = m_settingInfo.panelDepth;

		//ユニットリスト生成
		if(!CreateUnitList())
			return;

		// Set before the loads are requested, so later Initialize requests take the initialized
		// branch of UpdateRequest.
		m_isInitialized = true;

		SetMenuStatusID( AppMonoBehaviourBaseMenuBaseExtend.eMenuStatusID.Active );

		//リクエスト
		RequestIconAssets();

		// The scroll bar is hidden through its alpha, not deactivated.
		if( m_tableViewCom.verticalScrollBar != null )
			m_tableViewCom.verticalScrollBar.alpha = 0f;
	}

	//----------------------------------------------------------------------------
	/*!
		@brief  ユニットリストを生成
	*/
	//----------------------------------------------------------------------------
	private bool CreateUnitList()
	{
		if( m_listInfo.unitList == null )
			return false;
		
		// Sized to the user count. For example, 3 users give 3 entries even if some of them have
		// no deck.
		m_unitList = new sUnitInfo[m_listInfo.unitList.Count];

		for(int i=0; i<m_listInfo.unitList.Count; i++)
		{
			m_unitList[i].Clear();

			//プレイヤーの情報
			m_unitList[i].unitInfo.playerData = m_listInfo.unitList[i];
			
			//ユニットの情報
			AppDeckUserData deck = m_listInfo.unitList[i].GetCurDeck();
			// A user with no deck or no set units keeps a null unitData. RequestIconAssets then
			// skips that entry, and its row has no icon object.
			if(deck == null)
				continue;
			List<AppSetUnitUserData> datalist = deck.GetSetUnitList();
			if(datalist == null || datalist.Count <= 0)
				continue;

			// The first set unit of the user's current deck becomes the row's unit.
			m_unitList[i].unitInfo.unitData = datalist[0].GetRefUnit();
		}
		return true;
	}

	//----------------------------------------------------------------------------
	/*!
		@brief  アセットの初期化
	*/
	//----------------------------------------------------------------------------
	private void InitializeAssetsComp()
	{
		if( m_listInfo.unitList == null )
			return;
		
		AppMenuFriendListInterface.sSettingInfo setInfo = new AppMenuFriendListInterface.sSettingInfo();
		setInfo.btnGpPri       = m_listInfo.btnGpPri;
		setInfo.btnPri		   = m_listInfo.btnPri;
		setInfo.unitList       = m_unitList;
		setInfo.iconPath       = m_settingInfo.iconPath;
		setInfo.type		   = (AppMenuFriendListItem.eType)m_listInfo.itemType;
		// The interface fails when the row prefab cannot be loaded or has no
		// AppMenuFriendListItem. The whole component is then released.
		if(!m_interface.Initialize( setInfo ))
		{
			Release();
			return;
		}

		//設定
		aeUITableViewComponent.stSetting st = new aeUITableViewComponent.stSetting();
		// The table view pulls its row count, sizes and objects from the interface.
		st.target = m_interface;
		m_tableViewCom.Initialize( st );

		SetRno( (int)eStatusID.Action );
	}

	/*! 
		@brief  デフォルト状態に戻す
	*/
	public bool SetDefault()
	{
		if(m_tableViewCom != null)
			m_tableViewCom.Reset( false );
		return true;
	}

	//----------------------------------------------------------------------------
	/*!
		@brief	アセットデータをリクエスト
		@retval true			成功
		@retval false			失敗
	*/
	//----------------------------------------------------------------------------
	private bool RequestIconAssets()
	{
		if( m_listInfo.unitList == null )
			return false;

		//ロード
		AppCounterReport.Instance().SetNotReport( REQUEST_NAME, true );
		for(int i=0; i<m_unitList.Length; i++)
		{
            AppUnitUserData unit = m_unitList[i].unitInfo.unitData;
            if(unit == null)
                continue;

			// The count goes up only for units that request a load, each with a callback to
			// subtract it.
			AppCounterReport.Instance().Add( REQUEST_NAME );

			// The handle is kept so that OnIconLoadEnd can find the entry this load belongs to.
			m_unitList[i].assetInfo.handle =
				AppAssetBundleManager.RequestUnit<GameObject>(
					unit.GetMasterData(),
					OnIconLoadEnd<GameObject> );
		}
		SetRno( (int)eStatusID.WaitAssetsLoad );
		AppCounterReport.Instance().SetNotReport( REQUEST_NAME, false );

		// The loading display is shown only for a non-empty list. OnEndAssets hides it.
		if(m_listInfo.unitList.Count > 0)
			GlobalMenu.AppGlobalMenu.Instance().ShowLoading( GlobalMenu.eFilterType.Alpha, AppGlobalMenuLoadingComponent.eAnimID.Loading );
		return true;
	}
	//----------------------------------------------------------------------------
	/*!
		@brief	アセットのロード完了
		@param  data			ロードしたデータ
		@param  handle_id		ハンドルID
		@param  state			状態
		@param  error			エラー
	*/
	//----------------------------------------------------------------------------
	private void OnIconLoadEnd<T>( T data, long handle_id, aeAssetBundleManager.eDownLoadState state, string error )
	{
		// A failed load is subtracted too, so OnEndAssets still runs; that entry keeps no data.
		if(state != aeAssetBundleManager.eDownLoadState.Success)
		{
			aeDebug.Log( error );
			AppCounterReport.Instance().Sub( REQUEST_NAME );
			return;
		}

		// A linear search by handle. If no entry matches, nothing is stored, but the count is
		// still subtracted below.
		for(int i=0; i<m_unitList.Length; i++)
		{
			if(m_unitList[i].assetInfo.handle != handle_id)
				continue;

			// If T is not GameObject, the cast with as stores null.
			m_unitList[i].assetInfo.data = data as GameObject;
			break;
		}

		AppCounterReport.Instance().Sub( REQUEST_NAME );
	}

	//----------------------------------------------------------------------------
	/*!
		@brief  戻るメニューコールバック
	*/
	//----------------------------------------------------------------------------
	public	override	void	OnBackMenu()
	{
		// Standby stops the per-frame check, while requests are still handled.
		SetRno( (int)eStatusID.Standby );
	}

	//----------------------------------------------------------------------------
	/*!
		@brief  終了メニューコールバック
	*/
	//----------------------------------------------------------------------------
	public	override	void	OnEndMenu()
	{
		SetRno( (int)eStatusID.EndMenu );
	}

	//----------------------------------------------------------------------------
	/*!
		@brief  アセットの読み込み終了
	*/
	//----------------------------------------------------------------------------
	private void OnEndAssets()
	{
		//リストを初期化
		InitializeAssetsComp();

		//ロード演出終了
		GlobalMenu.AppGlobalMenu.Instance().HideFrontFilterAll();
	}

	// ---------------------------------------------------
	// 公開関数
	// ---------------------------------------------------
	/*!
		@brief  指定のリスト要素取得
		@param  index           アイテムのインデックス
		@retval GameObject		指定のユニットの要素
	*/
	public GameObject GetTableItem( int index )
	{
		if( m_tableViewCom == null )
			return null;
		
		// Returns whatever the table view holds for that index.
		return m_tableViewCom.GetItemObject( index );
	}
};
