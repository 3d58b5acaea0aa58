/*
 * Builds the scrolling table of friend rows. Initialize copies the settings, builds one sUnitInfo
 * per user holding that user and the first set unit of their current deck, then requests each
 * unit's icon asset under REQUEST_NAME. Each load callback stores its object into the entry with
 * the matching handle; when the batch ends, OnEndAssets hands the array to the interface and table
 * view and enters Action, where Update runs the date-line check every frame. ResetFriendList
 * clears the table and drops the array.
 */
using UnityEngine;
using System.Collections.Generic;

public class AppMenuFriendListViewComponent : AppMonoBehaviourBaseMenuBaseExtend
{
	public struct sSettingInfo
	{
		public string iconPath;
		public AppMenuFriendListItem.eType itemType;
		/// <summary>
		/// Holds the caller's list reference rather than a copy.
		/// </summary>
		public List<AppUserData> unitList;
		public int btnGpPri;
		public int btnPri;

		public void Set( sSettingInfo info )
		{
			iconPath	= info.iconPath;
			itemType	= info.itemType;
			unitList	= info.unitList;
			btnGpPri	= info.btnGpPri;
			btnPri		= info.btnPri;
		}
	}

	public struct sUnitInfo
	{
		public AppStateInfo.stUnitInfo unitInfo;
		public AppMenuAssets.sAssetsLoadInfo assetInfo;

		public void Set( AppMenuFriendListViewComponent.sUnitInfo info )
		{
			unitInfo = info.unitInfo;
			assetInfo.Set( info.assetInfo );
		}

		public void Clear()
		{
			unitInfo.Clear();
			assetInfo.Clear();
		}
	}

	public const string REQUEST_NAME = "AppMenuFriendListViewComponent";

	private enum eStatusID : int
	{
		Invalid = 0,
		WaitAssetsLoad,
		Action,
		EndMenu,
	}

	[ SerializeField ] private aeUITableViewComponent TABLE_VIEW_COM = null;

	private sSettingInfo m_setting_info;
	private AppMenuFriendListViewInterface m_interface;
	/// <summary>
	/// Struct array whose elements are updated in place by index; null after ResetFriendList.
	/// </summary>
	private sUnitInfo[] m_unit_list;

	//! Use this for initialization
	void Start()
	{
	}
	
	//! Update is called once per frame
	void Update()
	{
		switch ( ( eStatusID )GetRno() )
		{
			case eStatusID.Invalid		: break;
			case eStatusID.WaitAssetsLoad	: break;

			case eStatusID.Action		:
			{
				AppMenuCheckDateLine.Check( false );
			}
			break;

			case eStatusID.EndMenu		: break;
		}
	}

	//! 破棄
	public override void OnDestroy()
	{
		base.OnDestroy();
	}

	/// <summary>
	/// Clears the initialized flag, resets and drops the interface, resets the table and cancels
	/// any pending asset request.
	/// </summary>
	public void Release()
	{
		m_isInitialized = false;

		SetRno( ( int )eStatusID.Invalid );
		SetMenuStatusID( eMenuStatusID.Invalid );

		if ( m_interface != null )
		{
			m_interface.Reset();
			m_interface = null;
		}

		if ( TABLE_VIEW_COM != null )
		{
			TABLE_VIEW_COM.Reset( true );
		}

		AppMenuAssetBundleRequest.Instance().DeleteRequest( REQUEST_NAME );
	}

	public void ResetFriendList()
	{
		if ( TABLE_VIEW_COM == null ) return;

		TABLE_VIEW_COM.Reset(true);

		if ( TABLE_VIEW_COM.verticalScrollBar != null )
		{
			// The scroll bar is hidden through alpha 0 while the table is empty.
			TABLE_VIEW_COM.verticalScrollBar.alpha = 0.0f;
		}

		m_unit_list = null;
	}

	//! 初期
	public bool Initialize( sSettingInfo info )
	{
		m_setting_info.Set( info );

		if ( m_interface == null )
		{
			m_interface = new AppMenuFriendListViewInterface();
			m_interface.Reset();
		}

		ResetFriendList();

		if( !CreateUnitList() ) return false;

		m_isInitialized = true;
		SetMenuStatusID( eMenuStatusID.Active );

		RequestIconAssets();

		return true;
	}

	/// <summary>
	/// Returns false only when unitList is null; users without a deck or with an empty set list
	/// keep a null unitData and are skipped when icons are requested.
	/// </summary>
	private bool CreateUnitList()
	{
		if( m_setting_info.unitList == null ) return false;

		m_unit_list = new sUnitInfo[ m_setting_info.unitList.Count ];

		for( int i = 0; i < m_setting_info.unitList.Count; i++ )
		{
			m_unit_list[ i ].Clear();
			m_unit_list[ i ].unitInfo.playerData = m_setting_info.unitList[ i ];

			AppDeckUserData deckData = m_setting_info.unitList[ i ].GetCurDeck();
			if( deckData == null ) continue;

			List<AppSetUnitUserData> setList = deckData.GetSetUnitList();
			if( setList == null || setList.Count <= 0 ) continue;

			m_unit_list[ i ].unitInfo.unitData = setList[ 0 ].GetRefUnit();
		}

		return true;
	}

	private void InitializeAssetsComp()
	{
		if( m_setting_info.unitList == null ) return;

		AppMenuFriendListViewInterface.sSettingInfo info = new AppMenuFriendListViewInterface.sSettingInfo();
		info.btnGpPri = m_setting_info.btnGpPri;
		info.btnPri = m_setting_info.btnPri;
		info.unitList = m_unit_list;
		info.iconPath = m_setting_info.iconPath;
		info.type = m_setting_info.itemType;

		// If the interface fails to initialize, the whole view is released and never reaches
		// Action.
		if( !m_interface.Initialize( info ) ) 
		{
			Release();
			return;
		}

		aeUITableViewComponent.stSetting setting = new aeUITableViewComponent.stSetting();

		setting.target = m_interface;

		TABLE_VIEW_COM.Initialize( setting, true );

		SetRno( ( int )eStatusID.Action );
	}

	public bool SetDefault()
	{
		ResetFriendList();

		return true;
	}

	private bool RequestIconAssets()
	{
		if( m_setting_info.unitList == null ) return false;

		AppMenuAssetBundleRequest.Instance().BeginRequest( REQUEST_NAME, OnEndAssets, OnIconLoadEnd );

		if( m_unit_list.Length > 0 )
		{
			// The loading overlay is shown only when there is at least one entry; OnEndAssets
			// hides it with HideFrontFilterAll.
			GlobalMenu.AppGlobalMenu.Instance().ShowLoading( GlobalMenu.eFilterType.Alpha, AppGlobalMenuLoadingComponent.eAnimID.Loading );
		}

		for( int i = 0; i < m_unit_list.Length; i++ )
		{
			AppUnitUserData data = m_unit_list[ i ].unitInfo.unitData;
			if( data == null ) continue;

			// IsChangeDownLoadCIconUrl chooses between requesting the icon bundle and the full
			// unit bundle; in both cases the handle is kept so that OnIconLoadEnd can match it.
			if( AppModuleConstHelper.IsChangeDownLoadCIconUrl() )
			{
				m_unit_list[ i ].assetInfo.handle = AppMenuAssetBundleRequest.Instance().RequestUnitIcon( REQUEST_NAME, data.GetMasterData(), false, false );			
			}
			else
			{
				m_unit_list[ i ].assetInfo.handle = AppMenuAssetBundleRequest.Instance().RequestUnit( REQUEST_NAME, data.GetMasterData(), false, false );	
			}
		}

		SetRno( ( int )eStatusID.WaitAssetsLoad );

		AppMenuAssetBundleRequest.Instance().EndRequest( REQUEST_NAME );

		return true;
	}

	public GameObject GetTableItem( int index )
	{
		if ( TABLE_VIEW_COM == null ) return null;
		return TABLE_VIEW_COM.GetItemObject( index );
	}

	/// <summary>
	/// A failed load is only logged, leaving that entry's data null; a success fills the first
	/// entry whose handle matches.
	/// </summary>
	private void OnIconLoadEnd( GameObject data, long handle, aeAssetBundleManager.eDownLoadState state, string error = "" )
	{
		if( state != aeAssetBundleManager.eDownLoadState.Success )
		{
			aeDebug.Log( error );
			return;
		}

		for( int i = 0; i < m_unit_list.Length; i++ )
		{
			if( m_unit_list[ i ].assetInfo.handle != handle ) continue;

			m_unit_list[ i ].assetInfo.data = data;
			break;
		}

		return;
	}

	public override void OnBackMenu()
	{
		ResetFriendList();

		SetRno( ( int )eStatusID.Invalid );
	}

	public override void OnEndMenu()
	{
		SetRno( ( int )eStatusID.EndMenu );
	}

	/// <summary>
	/// Runs once the batch has ended, so the table is built only after every icon request has
	/// finished or failed.
	/// </summary>
	private void OnEndAssets()
	{
		InitializeAssetsComp();

		AppMenuAssetBundleRequest.Instance().DeleteRequest( REQUEST_NAME );

		GlobalMenu.AppGlobalMenu.Instance().HideFrontFilterAll();
	}
}
