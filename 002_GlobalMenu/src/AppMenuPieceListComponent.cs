/*
 * Builds a scrollable list with one row for each distinct ability among a given set of user
 * pieces, loads those abilities' icons, and hands the resulting arrays to an
 * AppMenuPieceListInterface that feeds the table view. InitFirst must run first: it stores the
 * setting callbacks and creates the interface, and Initialize and ResortList return early without
 * it. Initialize builds the piece and ability arrays and starts icon downloads. Each download
 * callback fills its entry, and once no entry is pending, OnEndAssets hides the front filter and
 * UpdateWaitAssetsLoad binds the list, leaves it nearly transparent and fires the initialized
 * callback. ResortList reorders the existing arrays instead of rebuilding them when their contents
 * still match, and Release drops all of this state and returns the status to Invalid.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GlobalMenu;

/// <summary>
/// 武器一覧.
/// </summary>
public class AppMenuPieceListComponent : AppMonoBehaviourBaseMenuExtend
{
	//--------------------------------------------------------------------
	//							定数宣言
	//--------------------------------------------------------------------
	/// <summary>
	/// リクエスト名.
	/// </summary>
	public const string REQUEST_NAME = "AppMenuPieceListComponent";
	
	/// <summary>
	/// ステータスID.
	/// </summary>
	public enum eStatusID
	{
		/// <summary>
		/// Stored through SetRno and read back from m_rno0 in Update: InitFirst sets Standby,
		/// RequestIconAssets sets WaitAssetsLoad, and binding the list sets Action.
		/// </summary>
		Invalid = 0,
		Standby,
		WaitAssetsLoad,
		Action,
		EndMenu,
	}

	/// <summary>
	/// リクエストID.
	/// </summary>
	public enum eRequestID
	{
		/// <summary>
		/// Ids of requests read from AppRequestInfo under REQUEST_NAME; UpdateRequest consumes both
		/// without acting on either.
		/// </summary>
		InitFirst = 0,
		Initialize,
	}

	/// <summary>
	/// アセットロードID.
	/// </summary>
	public enum eAssetLoadID
	{
		/// <summary>
		/// Each value is a bit position in m_asset_load_flag, and OnEndAssets walks the bits from 0
		/// up to Max.
		/// </summary>
		Ability = 0,
		Piece,

		Max,
	}

	/// <summary>
	/// リスト種別.
	/// </summary>
	public enum eListTypeID
	{
		/// <summary>
		/// Chooses the row prefab in AppMenuPieceListInterface.GetListItem: Pvp loads the PvP item
		/// and any other value loads the normal one.
		/// </summary>
		Normal = 0,
		Pvp,
	}

	/// <summary>
	/// コールバック種別.
	/// </summary>
	public enum eEventCallbackID
	{
		/// <summary>
		/// Passed boxed through OnEvent; both ids set the alpha of the list's panel, to 1 or to
		/// 0.01.
		/// </summary>
		SetVisibleListAlpha = 0,
		SetInVisibleListAlpha,
	}

	/// <summary>
	/// リスト設定情報.
	/// </summary>
	public struct sSettingInfo
	{
		public eListTypeID type;											// リスト種別.
		public int btnGpPrio;												// ボタン配置グループ.
		public int btnPrio;													// ボタン配置プライオリティ.
		public OnStandby standbyPrg;										// イベント用コールバック(待機開始時).
		public OnInitialized initializedPtg;								// イベント用コールバック(初期化完了時).
		public OnSelectBackEnd backEndPrg;									// イベント用コールバック(戻るボタン入力時).
		public OnSelectEnd endPrg;											// イベント用コールバック(編成確定ボタン入力時).

		/// <summary>
		/// 設定.
		/// </summary>
		public void Set( sSettingInfo info)
		{
			this.type = info.type;
			this.btnGpPrio = info.btnGpPrio;
			this.btnPrio = info.btnPrio;
			this.standbyPrg = info.standbyPrg;
			this.initializedPtg = info.initializedPtg;
			this.backEndPrg = info.backEndPrg;
			this.endPrg = info.endPrg;
		}

		/// <summary>
		/// クリア.
		/// </summary>
		public void Clear()
		{
			// -1 marks the button group and priority as unset until InitFirst copies new values
			// in.
			this.type = eListTypeID.Normal;
			this.btnGpPrio = -1;
			this.btnPrio = -1;
			this.standbyPrg = null;
			this.initializedPtg = null;
			this.backEndPrg = null;
			this.endPrg = null;
		}
	}

	/// <summary>
	/// 能力情報.
	/// </summary>
	public struct sAbilityInfo
	{
		/// <summary>
		/// Clear passes this object to AppDataUtil.DisposeData, and ResortAbilityList gives each
		/// reordered entry its own copy of the object.
		/// </summary>
		public AppAbilityMasterData abilityMaster;							// 能力.
		public AppMenuAssets.sAssetsLoadInfo assetInfo;						// アセットロード情報.

		/// <summary>
		/// 設定.
		/// </summary>
		public void Set( sAbilityInfo info)
		{
			this.abilityMaster = info.abilityMaster;
			this.assetInfo = info.assetInfo;
		}

		/// <summary>
		/// クリア.
		/// </summary>
		public void Clear()
		{
			AppDataUtil.DisposeData( this.abilityMaster);
			this.assetInfo.Clear();
		}
	}

	/// <summary>
	/// ピース情報.
	/// </summary>
	public struct sPieceInfo
	{
		/// <summary>
		/// Refers to an item of the caller's piece list; Clear only drops the reference.
		/// </summary>
		public AppPieceUserData pieceData;									// 武器.
		public AppMenuAssets.sAssetsLoadInfo assetInfo;						// アセットロード情報.

		/// <summary>
		/// 設定.
		/// </summary>
		public void Set( sPieceInfo info)
		{
			this.pieceData = info.pieceData;
			this.assetInfo = info.assetInfo;
		}

		/// <summary>
		/// クリア.
		/// </summary>
		public void Clear()
		{
			this.pieceData = null;
			this.assetInfo.Clear();
		}
	}
	//--------------------------------------------------------------------
	//							パブリック変数
	//--------------------------------------------------------------------
	public List<AppPieceUserData> m_pieceList;								// 武器リスト管理用.
	//--------------------------------------------------------------------
	//						パブリック関数(MonoBehaviour)
	//--------------------------------------------------------------------
	// 更新処理.
	void Update()
	{
		// リクエストを監視.
		this.UpdateRequest();

		// Every case is empty, so each frame only drains requests; state actually changes in the
		// public calls and the load callbacks.
		switch( (eStatusID)this.m_rno0 )
		{
			case eStatusID.Invalid:					// 無効.
				break;

			case eStatusID.WaitAssetsLoad:			// アセットロード待ち.
				break;

			case eStatusID.Action:					// アクション.
				break;

			case eStatusID.EndMenu:					// 終了.
				break;
		}
	}

	// 開始処理.
	// 初期化.
	void Start()
	{
	}

	// データ破棄.
	// シーンが切り替わると削除される.
	public override void OnDestroy()
	{
		base.OnDestroy();
	}
	//--------------------------------------------------------------------
	//						パブリック関数(独自)
	//--------------------------------------------------------------------
	/// <summary>
	/// 開放.
	/// </summary>
	public void Release()
	{
		// The interface holds the same ability and piece arrays as this component, so resetting it
		// clears their entries before the loops below run.
		if( this.m_interface != null)
		{
			this.m_interface.Reset();
			this.m_interface = null;
		}

		this.LIST.Reset( true);

		if( this.m_ability_info_list != null)
		{
			for( int i=0; i<this.m_ability_info_list.Length; ++i)
			{
				this.m_ability_info_list[i].Clear();
			}
			this.m_ability_info_list = null;
		}

		if( this.m_piece_info_list != null)
		{
			for( int i=0; i<this.m_piece_info_list.Length; ++i)
			{
				this.m_piece_info_list[i].Clear();
			}
			this.m_piece_info_list = null;
		}

		// m_pieceList is the very list object passed to Initialize or ResortList, so nulling and
		// clearing it here also empties the caller's list.
		if( this.m_pieceList != null)
		{
			for( int i=0; i<this.m_pieceList.Count; ++i)
			{
				this.m_pieceList[i] = null;
			}

			this.m_pieceList.Clear();
			this.m_pieceList = null;
		}

		this.m_setting_info.Clear();

		// Clearing the flag lets a later InitFirst run again instead of returning at once.
		this.m_isInitialized = false;
		this.SetRno( (int)eStatusID.Invalid);
		this.SetMenuStatusID( eMenuStatusID.Invalid);
	}

	/// <summary>
	/// リクエスト監視.
	/// </summary>
	public void UpdateRequest()
	{
		AppRequestInfoFactory.stRequestInfo request;
		request = new AppRequestInfoFactory.stRequestInfo();

		// Get fills request and returns true while requests for this name remain, so each call
		// drains every pending request.
		while( AppRequestInfo.Instance().Get( REQUEST_NAME, ref request))
		{
			eRequestID reqId = (eRequestID)request.detail.req_id;

			switch( reqId)
			{
				case eRequestID.InitFirst:					// 初期化.
					break;

				case eRequestID.Initialize:					// 初期化.
					break;
			}
		}
	}

	/// <summary>
	/// 最初の初期化.
	/// </summary>
	public override void InitFirst( System.Object data = null)
	{
		// A repeated InitFirst is ignored until Release clears the flag, so new settings can only
		// take effect after a Release.
		if( this.m_isInitialized == true)
		{
			return;
		}

		// data must box an sSettingInfo; unboxing null or a value of another type throws.
		this.m_setting_info.Set( (sSettingInfo)data);

		// リスト初期化.
		this.LIST.Reset( true);

		// The interface is created once and then reused; while it is still null, Initialize and
		// ResortList return without doing anything.
		if( this.m_interface == null)
		{
			// リスト管理クラス用意.
			this.m_interface = new AppMenuPieceListInterface();
			this.m_interface.Reset();
		}

		this.m_isInitialized = true;
		this.SetRno( (int)eStatusID.Standby);
		this.SetMenuStatusID( eMenuStatusID.Standby);

		// イベント用コールバック呼び出し.
		if( this.m_setting_info.standbyPrg != null)
		{
			// By the time this callback runs, m_interface exists, so the callback can call
			// Initialize directly.
			this.m_setting_info.standbyPrg( this);
		}
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	/// <param name="data">First initialize data.</param>
	/// <param name="callback">Callback.</param>
	public override void Initialize( System.Object list = null, cCallbackInfo callback = null)
	{
		// Requires the interface created by InitFirst. A null list is ignored as well, which
		// leaves any earlier arrays in place.
		if( this.m_interface == null)
		{
			return;
		}

		if( list == null)
		{
			return;
		}

		// 武器リストを保持しておく.
		this.m_pieceList = (List<AppPieceUserData>)list;

		// リスト初期化.
		this.LIST.Reset( false);

		// Piece info is built before ability info; both read m_pieceList, and the list binding
		// after loading needs both arrays.
		if( this.CreatePieceList() == false)
		{
			return;
		}

		if( this.CreateAbilityList() == false)
		{
			return;
		}
		
		// アセットリクエスト.
		this.RequestIconAssets();
	}

	/// <summary>
	/// リスト再ソート.
	/// </summary>
	public void ResortList( List<AppPieceUserData> list)
	{
		if( this.m_interface == null)
		{
			return;
		}

		if( list == null)
		{
			return;
		}

		// 武器リストを保持しておく.
		this.m_pieceList = list;
		
		// リスト初期化.
		this.LIST.Reset( false);

		// 武器を再ソートする.
		if( this.ResortPieceList() == false)
		{
			// A count or id mismatch means the old arrays no longer fit, so a full rebuild with
			// fresh icon downloads takes place instead.
			this.Initialize( list, null);
			return;
		}

		// 能力を再ソートする.
		if( this.ResortAbilityList() == false)
		{
			this.Initialize( list, null);
			return;
		}

		// The icons are already loaded, so this goes straight to the completion check. It rebinds
		// the list only if m_asset_load_flag, left over from the last load, still has bit 0 set
		// and bit 1 clear.
		this.OnEndAssets();
	}

	/// <summary>
	/// 武器リスト取得.
	/// </summary>
	public List<AppPieceUserData> GetPieceList()
	{
		return this.m_pieceList;
	}

	/// <summary>
	/// イベント用コールバック.
	/// </summary>
	public override void OnEvent( System.Object data = null)
	{
		// data should box an eEventCallbackID; any other value matches no case and does nothing.
		eEventCallbackID id = (eEventCallbackID)data;

		switch( id)
		{
			case eEventCallbackID.SetVisibleListAlpha:			// リスト表示.
			case eEventCallbackID.SetInVisibleListAlpha:		// リスト非表示.
				if( this.LIST != null)
				{
					// Only the alpha of the UIPanel on the list object changes; rows, buttons and
					// status are left as they are.
					UIPanel panel = this.LIST.GetComponent<UIPanel>();
					if( panel != null)
					{
						if( id == eEventCallbackID.SetVisibleListAlpha)
						{
							panel.alpha = 1.0f;
						}
						else
						{
							panel.alpha = 0.01f;
						}
					}
				}
				break;
		}
	}
	
	/// <summary>
	/// リスト再構築.
	/// </summary>
	public void ResetList()
	{
		if( this.LIST == null)
		{
			return;
		}

		// リスト初期化.
		this.LIST.Reset( false);
	}
	//--------------------------------------------------------------------
	//						プライベート関数(独自)
	//--------------------------------------------------------------------
	/// <summary>
	/// 武器リスト(部分)を作成する.
	/// </summary>
	bool CreatePieceList()
	{
		if( this.m_pieceList == null)
		{
			return false;
		}

		// ピース情報初期化.
		if( this.m_piece_info_list != null)
		{
			// Entries from a previous build are cleared before the array is replaced.
			for( int i=0; i<this.m_piece_info_list.Length; ++i)
			{
				this.m_piece_info_list[i].Clear();
			}
			this.m_piece_info_list = null;
		}
		// The array has one entry per list item, in the same order and including null items, so
		// index i here matches index i of m_pieceList; RequestPieceIconAssets relies on this
		// pairing.
		this.m_piece_info_list = new sPieceInfo[ this.m_pieceList.Count];
		for( int i=0; i<this.m_piece_info_list.Length; ++i)
		{
			this.m_piece_info_list[i].Clear();
			this.m_piece_info_list[i].pieceData = this.m_pieceList[i];
		}

		return true;
	}

	/// <summary>
	/// 武器を再ソートする.
	/// </summary>
	bool ResortPieceList()
	{
		if( this.m_pieceList == null)
		{
			return false;
		}

		if( this.m_piece_info_list == null)
		{
			return false;
		}

		// Reordering needs the same number of entries as the last build. Matching below is by user
		// piece id, and an id with no match makes the resort fail so the caller rebuilds.
		if( this.m_pieceList.Count != this.m_piece_info_list.Length)
		{
			return false;
		}

		// 情報構築.
		sPieceInfo[] work_info = new sPieceInfo[ this.m_pieceList.Count];

		// For each new position i, the old entry with the same user piece id is moved over whole,
		// so it keeps its loaded icon and handle.
		for( int i=0; i<this.m_pieceList.Count; ++i)
		{
			for( int j=0; j<this.m_piece_info_list.Length; ++j)
			{
				if( this.m_pieceList[i].GetUserPieceId() == this.m_piece_info_list[j].pieceData.GetUserPieceId())
				{
					work_info[i] = this.m_piece_info_list[j];
					break;
				}
			}

			// A default struct has a null pieceData, so this detects a position for which no match
			// was found.
			if( work_info[i].pieceData == null)
			{
				return false;
			}
		}

		this.m_piece_info_list = work_info;
		return true;
	}
	
	/// <summary>
	/// 能力リスト(部分)を作成する.
	/// </summary>
	bool CreateAbilityList()
	{
		if( this.m_pieceList == null)
		{
			return false;
		}

		// 同能力ID配置したいので同一能力のみ格納IDは除去する.
		List<int> exile_list = new List<int>();

		// Collects each distinct related item id once, in first-seen order, and skips null pieces
		// and pieces without master data. For example, relIds 5, 3, 5, 7 give 5, 3, 7, and so
		// three ability rows.
		for( int i=0; i<this.m_pieceList.Count; ++i)
		{
			if( this.m_pieceList[i] == null)
			{
				continue;
			}

			if( this.m_pieceList[i].GetMasterData() == null)
			{
				continue;
			}

			int relId = this.m_pieceList[i].GetMasterData().GetRelItemId();

			// 格納IDは除去.
			if( exile_list.Contains( relId) == false)
			{
				exile_list.Add( relId);
			}
		}

		// 能力情報初期化.
		if( this.m_ability_info_list != null)
		{
			for( int i=0; i<this.m_ability_info_list.Length; ++i)
			{
				this.m_ability_info_list[i].Clear();
			}
			this.m_ability_info_list = null;
		}
		// The array length is the number of distinct ids, which is also the table's row count.
		this.m_ability_info_list = new sAbilityInfo[ exile_list.Count];



		List<AppAbilityMasterData> temp_list  = new List<AppAbilityMasterData>();
		for( int i=0; i<exile_list.Count; ++i)
		{
			AppAbilityMasterData master_data = new AppAbilityMasterData();

			// A copy from AppPieceSort is tried first; when ToCopy returns false, the ability
			// master query is used instead.
			if( ! AppPieceSort.Instance().ToCopy( exile_list[i], ref master_data ))
			{
				master_data = AppDataUtil.QueryAbilityMasterData( exile_list[i]);
			}
			temp_list.Add( master_data);
		}

		// Slot i takes the master whose id equals exile_list[i]; if no master matches, the slot
		// keeps a null abilityMaster.
		for( int i=0; i<this.m_ability_info_list.Length; ++i)
		{
			this.m_ability_info_list[i].Clear();

			for( int j=0; j<temp_list.Count; ++j)
			{
				if( exile_list[i] != temp_list[j].GetId())
				{
					continue;
				}

				this.m_ability_info_list[i].abilityMaster = temp_list[j];
				break;
			}
		}

		return true;
	}

	/// <summary>
	/// 能力を再ソートする.
	/// </summary>
	bool ResortAbilityList()
	{
		if( this.m_pieceList == null)
		{
			return false;
		}

		if( this.m_ability_info_list == null)
		{
			return false;
		}

		// The id list is rebuilt exactly as in CreateAbilityList, so its order follows the new
		// piece order.
		List<int> exile_list = new List<int>();

		for( int i=0; i<this.m_pieceList.Count; ++i)
		{
			if( this.m_pieceList[i] == null)
			{
				continue;
			}

			if( this.m_pieceList[i].GetMasterData() == null)
			{
				continue;
			}

			int relId = this.m_pieceList[i].GetMasterData().GetRelItemId();

			// 格納IDは除去.
			if( exile_list.Contains( relId) == false)
			{
				exile_list.Add( relId);
			}
		}

		// A different number of distinct ids means abilities were added or removed, which a
		// reorder cannot express.
		if( this.m_ability_info_list.Length != exile_list.Count)
		{
			return false;
		}

		// リソート.
		sAbilityInfo[] work_ability_info_list = new sAbilityInfo[ exile_list.Count];

		for( int i=0; i<work_ability_info_list.Length; ++i)
		{
			for( int j=0; j<this.m_ability_info_list.Length; ++j)
			{
				if( exile_list[i] != this.m_ability_info_list[j].abilityMaster.GetId())
				{
					continue;
				}
				
				sAbilityInfo result;
				result = new sAbilityInfo();

				// Each kept entry gets a fresh copy of its master plus the old asset info, so its
				// icon is reused without a new download.
				result.abilityMaster = new AppAbilityMasterData();
				result.abilityMaster.CopyFrom( this.m_ability_info_list[j].abilityMaster);

				result.assetInfo.Set( this.m_ability_info_list[j].assetInfo);

				work_ability_info_list[i] = result;
				break;
			}

			// If no old entry carries this id, the master stays null and the resort fails, which
			// makes ResortList rebuild.
			if( work_ability_info_list[i].abilityMaster == null)
			{
				return false;
			}
		}

		this.m_ability_info_list = work_ability_info_list;
		return true;
	}

	/// <summary>
	/// 更新(アセットロード待ち).
	/// </summary>
	void UpdateWaitAssetsLoad()
	{
		// Called by OnEndAssets once loading is complete, not by Update.
		if( this.m_pieceList == null)
		{
			return;
		}
		
		// Arrays are reference types, so the interface receives the same array objects this
		// component holds, and changes to their entries show up in the list.
		AppMenuPieceListInterface.sSettingInfo info;
		info = new AppMenuPieceListInterface.sSettingInfo();
		info.type = this.m_setting_info.type;
		info.btnGpPrio = this.m_setting_info.btnGpPrio;
		info.btnPrio = this.m_setting_info.btnPrio;
		info.pieceList = this.m_piece_info_list;
		info.abilityList = this.m_ability_info_list;
		
		// リスト管理クラスを作成する.
		if( this.m_interface.Initialize( info) == false)
		{
			throw new System.ApplicationException();
		}
		
		// リスト設定値.
		aeUITableViewComponent.stSetting setting;
		setting = new aeUITableViewComponent.stSetting();
		setting.target = this.m_interface;
		
		// リスト初期化.
		AppUIHelper.InitReuseScrollViewParam( this.LIST);
		// The table view reads the row count, size and contents from m_interface, which was set
		// above as its target.
		this.LIST.Initialize( setting ,true);

		this.SetRno( (int)eStatusID.Action);
		this.SetMenuStatusID( eMenuStatusID.Active);

		// 非表示に.
		this.OnEvent( eEventCallbackID.SetInVisibleListAlpha);

		// イベント用コールバック呼び出し.
		if( this.m_setting_info.initializedPtg != null)
		{
			// The initialized callback runs last, after the list is bound and hidden, so it sees
			// status Action and can show the list through OnEvent.
			this.m_setting_info.initializedPtg( this);
		}
	}

	/// <summary>
	/// アセットリクエスト.
	/// </summary>
	bool RequestIconAssets()
	{
		// The flag is zeroed before any request goes out, so bits from an earlier load cannot
		// complete this one.
		this.m_asset_load_flag = 0;

		// When there are no abilities, the completion callback is called directly inside the
		// request below, so the list can reach Action before this method returns.
		this.SetRno( (int)eStatusID.WaitAssetsLoad);

		// フロントフィルター表示.
		AppGlobalMenu.Instance().ShowFrontFilter( eFrontFilterFlgID.Normal);

		// 能力アセットリクエスト.
		this.RequestAbilityIconAssets();


		// ローカルデータキャッシュへコピー.
		AppAssetBundleManager.GetInstance().RunningLocalCache();

		return true;
	}

	/// <summary>
	/// ピースアイコンアセットリクエスト.
	/// </summary>
	bool RequestPieceIconAssets()
	{
		if( this.m_pieceList == null)
		{
			return false;
		}

		// ピースアイコン.
		for( int i=0; i<this.m_piece_info_list.Length; ++i)
		{
			// Each handle is stored on its entry so that the load callback can find the entry by
			// handle_id.
			this.m_piece_info_list[i].assetInfo.handle = AppAssetBundleManager.RequestPiece<GameObject>( this.m_pieceList[i].GetMasterData(), this.OnPieceIconLoadEnd, false);
		}

		// ピースがないなら、強制的に終了処理へ.
		if( this.m_piece_info_list.Length <= 0)
		{
			// With no pieces, no callback would ever arrive, so an empty successful callback with
			// handle 0 is sent instead; its loop does nothing and it sets the piece bit.
			this.OnPieceIconLoadEnd<GameObject>( null, 0, aeAssetBundleManager.eDownLoadState.Success, string.Empty);
		}

		return true;
	}

	/// <summary>
	/// 能力アイコンアセットリクエスト.
	/// </summary>
	bool RequestAbilityIconAssets()
	{
		if( this.m_pieceList == null)
		{
			return false;
		}

		// 能力アイコン.
		for( int i=0; i<this.m_ability_info_list.Length; ++i)
		{
			// The choice between RequestAbilityIcon and RequestAbility is made for each entry from
			// AppModuleConstHelper, and both use the same callback.
			if( AppModuleConstHelper.IsChangeDownLoadCIconUrl() == true)
			{
				this.m_ability_info_list[i].assetInfo.handle = AppAssetBundleManager.RequestAbilityIcon<GameObject>( this.m_ability_info_list[i].abilityMaster, this.OnAbilityIconLoadEnd, false);
			}
			else
			{
				this.m_ability_info_list[i].assetInfo.handle = AppAssetBundleManager.RequestAbility<GameObject>( this.m_ability_info_list[i].abilityMaster, this.OnAbilityIconLoadEnd, false);
			}
		}

		// 能力アイコンがないなら、強制的に終了処理へ.
		if( this.m_ability_info_list.Length <= 0)
		{
			// With no abilities, this sets bit 0 at once and goes on to completion.
			this.OnAbilityIconLoadEnd<GameObject>( null, 0, aeAssetBundleManager.eDownLoadState.Success, string.Empty);
		}

		return true;
	}
	
	/// <summary>
	/// ピースアセットロード終了後のコールバック.
	/// </summary>
	/// <typeparam name="T">アセット型</typeparam>
	/// <param name="data">ロードしたアセット</param>
	/// <param name="handle_id">ハンドルID</param>
	/// <param name="state">ダウンロード状態</param>
	/// <param name="error">エラー</param>
	void OnPieceIconLoadEnd<T>(T data ,System.Int64 handle_id ,aeAssetBundleManager.eDownLoadState state, string error)
	{
		// A download that fails or brings no data is logged and drops its entry's handle, so the
		// entry shows no icon and no longer holds completion back.
		if( state != aeAssetBundleManager.eDownLoadState.Success)
		{
			aeDebug.Log( error);
			data = default(T);
		}

		bool is_finish_loading = true;

		for( int i=0; i<this.m_piece_info_list.Length; ++i)
		{
			// Entries are scanned in order. A pending entry before the matched one clears
			// is_finish_loading, so after storing its data the method returns. For example, with
			// handles 10, 11 and 12 and handle 10 still loading, the callback for 11 stores its
			// icon and returns.
			if( this.m_piece_info_list[i].assetInfo.handle == handle_id)
			{
				this.m_piece_info_list[i].assetInfo.data = data as GameObject;
				// A null result sets the handle to -1, which the pending test below treats as
				// done.
				if( this.m_piece_info_list[i].assetInfo.data == null)	this.m_piece_info_list[i].assetInfo.handle = -1;
				if( is_finish_loading == false)
				{
					return;
				}
			}
			
			// This test also runs on the matched entry and on every entry after it, so completion
			// is reported only when no entry in the array is still pending.
			if( this.m_piece_info_list[i].assetInfo.data == null && this.m_piece_info_list[i].assetInfo.handle != -1)
			{
				is_finish_loading = false;
			}
		}

		if( is_finish_loading == true)
		{
			this.m_asset_load_flag |= ( 1 << (int)eAssetLoadID.Piece);
			this.OnEndAssets();
		}
	}
	
	/// <summary>
	/// 能力アセットロード終了後のコールバック.
	/// </summary>
	/// <typeparam name="T">アセット型</typeparam>
	/// <param name="data">ロードしたアセット</param>
	/// <param name="handle_id">ハンドルID</param>
	/// <param name="state">ダウンロード状態</param>
	/// <param name="error">エラー</param>
	void OnAbilityIconLoadEnd<T>(T data ,System.Int64 handle_id ,aeAssetBundleManager.eDownLoadState state, string error)
	{
		// A download that fails or brings no data is logged and drops its entry's handle, so the
		// entry shows no icon and no longer holds completion back.
		if( state != aeAssetBundleManager.eDownLoadState.Success)
		{
			aeDebug.Log( error);
			data = default(T);
		}

		bool is_finish_loading = true;

		// Same scan as in OnPieceIconLoadEnd, over the ability entries.
		for( int i=0; i<this.m_ability_info_list.Length; ++i)
		{
			if( this.m_ability_info_list[i].assetInfo.handle == handle_id)
			{
				this.m_ability_info_list[i].assetInfo.data = data as GameObject;
				if( this.m_ability_info_list[i].assetInfo.data == null)	this.m_ability_info_list[i].assetInfo.handle = -1;
				if( is_finish_loading == false)
				{
					return;
				}
			}

			if( this.m_ability_info_list[i].assetInfo.data == null && this.m_ability_info_list[i].assetInfo.handle != -1)
			{
				is_finish_loading = false;
			}
		}

		if( is_finish_loading == true)
		{
			// Sets bit 0, value 1, which is the bit OnEndAssets needs before it binds the list.
			this.m_asset_load_flag |= ( 1 << (int)eAssetLoadID.Ability);
			this.OnEndAssets();
		}
	}

	/// <summary>
	/// ロード完了処理.
	/// </summary>
	void OnEndAssets()
	{
		// Counts set bits from bit 0 upward and stops at the first clear one; completion needs a
		// count of exactly one. Flag 1 gives 1 and completes, flags 0 and 2 give 0, and flag 3
		// gives 2, so none of the last three complete.
		int is_finish_cnt = 0;
		int all_finish_cnt = 1;

		for( int i=0; i<(int)eAssetLoadID.Max; ++i)
		{
			if( ( this.m_asset_load_flag & ( 1 << i)) == 0)
			{
				break;
			}
			is_finish_cnt++;
		}

		// 完了チェック.
		if( all_finish_cnt != is_finish_cnt)
		{
			return;
		}

		// フロントフィルター非表示.
		AppGlobalMenu.Instance().HideFrontFilter( eFrontFilterFlgID.Normal);

		// 更新処理.
		this.UpdateWaitAssetsLoad();
	}
	//--------------------------------------------------------------------
	//							プライベート変数
	//--------------------------------------------------------------------
	private sSettingInfo m_setting_info;									// リスト設定情報.
	/// <summary>
	/// Created in InitFirst and kept until Release; its Initialize runs again each time loading
	/// completes.
	/// </summary>
	private AppMenuPieceListInterface m_interface;							// リスト用インターフェース.

	/// <summary>
	/// Holds one entry per distinct ability, in first-seen order, and is shared with the interface
	/// once the list is bound.
	/// </summary>
	private sAbilityInfo[] m_ability_info_list;								// 能力情報.
	/// <summary>
	/// Index-aligned with m_pieceList after CreatePieceList and reordered by user piece id in
	/// ResortPieceList.
	/// </summary>
	private sPieceInfo[] m_piece_info_list;									// ピース情報.

	/// <summary>
	/// Bit i is set when the load whose eAssetLoadID value is i finishes.
	/// </summary>
	private int m_asset_load_flag;											// アセットロードフラグ.

	//--------------------------------------------------------------------
	//							[SerializeField]
	//--------------------------------------------------------------------
	[SerializeField] private GameObject BASE;								// [SerializeField]ベース.
	/// <summary>
	/// The table view bound to m_interface; OnEvent changes the alpha of its UIPanel.
	/// </summary>
	[SerializeField] private aeUITableViewComponent LIST;					// [SerializeField]リスト.
}
