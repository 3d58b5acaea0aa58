/*
 * Feeds a table view with character face-icon items. It supplies item objects, sizes, counts and
 * cache keys for a unit list set through Initialize. Initialize stores the settings and, on its
 * first run after construction or Reset, loads the item prefab once to measure the icon size that
 * every row then reports. New and reused items go through InitItem, which fills the face icon from
 * the unit entry at that index. Each item's button is also registered under priority btnPri +
 * index in group btnGpPri and deleted again when the table discards the item.
 */
using System;
using UnityEngine;

public class AppMenuCharacterListInterface : aeTableViewDataInterface
{
	#region CLASS_VARIABLE

	private const string PREFAB_PATH = "Prefabs/Menu/Common/CharacterListItem";
	
	public struct sSettingInfo
	{
		public int					btnGpPri;
		public int					btnPri;
		/// <summary>
		/// Arrays are reference types, so Set shares this array with the caller rather than copying
		/// it. UpdateItemInfo's writes are therefore visible to the caller too.
		/// </summary>
		public AppMenuCharacterListComponent.sUnitInfo[]			unitList;
		public AppMenuUnitFaceIcon.eIconType iconType;

		public void Set( sSettingInfo info )
		{
			this.btnGpPri	= info.btnGpPri;
			this.btnPri		= info.btnPri;
			this.unitList	= info.unitList;
			this.iconType	= info.iconType;
		}

		public void Clear()
		{
			// Int32.MaxValue and a null list mark the settings as empty; the item-count and
			// item-object methods treat a null or empty list as no items.
			this.btnGpPri	= Int32.MaxValue;
			this.btnPri		= Int32.MaxValue;
			this.unitList	= null;
			this.iconType	= AppMenuUnitFaceIcon.eIconType.All;
		}
	}
	
	private sSettingInfo		m_settingInfo;
	/// <summary>
	/// Stays zero until Initialize measures the prefab. Until then every row reports a zero size.
	/// </summary>
	private Vector2				m_panelSize	= Vector2.zero;

	#endregion // CLASS_VARIABLE

	#region PUBLIC_FUNCTIONS

	public AppMenuCharacterListInterface()
	{
	}
	
	public GameObject GetTableItemObject( int index, aeUITableViewComponent table_view )
	{
		if( m_settingInfo.unitList == null
		||	m_settingInfo.unitList.Length <= 0 )
		{
			return	null;
		}
		
		GameObject	obj = aeResource.Load<GameObject>( (int)aeResource.eTag.None, PREFAB_PATH, true );
		if( obj == null )
		{
			return	null;
		}
		
		// アイテムの初期化
		if( InitItem( index, obj ) == false )
		{
			// A created item that cannot be initialized is destroyed so it is not left in the
			// scene.
			UnityEngine.Object.Destroy( obj );
			return	null;
		}
		
		// Each row gets its own priority, for example btnPri 100 and index 3 give 103.
		AppButtonEventManager.Instance().RegistButton( m_settingInfo.btnGpPri, m_settingInfo.btnPri + index, obj);
		return	obj;
	}
	
	public Vector2 GetTableItemSize( int index, aeUITableViewComponent table_view )
	{
		return	m_panelSize;
	}
	
	public Vector2 GetTableItemScale( int index, aeUITableViewComponent table_view )
	{
		return	new Vector2( 1.0f, 1.0f );
	}
	
	public int GetTableItemCount( aeUITableViewComponent table_view )
	{
		if( m_settingInfo.unitList == null
		||	m_settingInfo.unitList.Length <= 0 )
		{
			return	0;
		}
		
		return	m_settingInfo.unitList.Length;
	}
	
	public int GetTableItemCacheType( int index, aeUITableViewComponent table_view )
	{
		return	(int)aeGameObjectCache.eTag.Max;
	}
	
	public string GetTableItemCacheName( int index, aeUITableViewComponent table_view )
	{
		// A single fixed cache name means every row reuses objects from the same pool.
		return	"CharacterListItem";
	}
	
	public void InitTableItemCacheObject( int index, GameObject obj, aeUITableViewComponent table_view )
	{
		// The result is ignored here, but the button is registered either way for the reused
		// object at its new index.
		InitItem( index, obj );
		AppButtonEventManager.Instance().RegistButton( m_settingInfo.btnGpPri, m_settingInfo.btnPri + index, obj);
	}
	
	public void OnDeleteTableItemObject( int index, GameObject obj, aeUITableViewComponent table_view )
	{
		AppButtonEventManager.Instance().DeleteButton( m_settingInfo.btnGpPri, obj );
	}
	
	private bool InitItem( int index, GameObject obj )
	{
		if( obj == null )
		{
			return	false;
		}
		
		if( m_settingInfo.unitList == null )
		{
			return	false;
		}
		
		// Index must be below the list length; out-of-range rows are rejected rather than read.
		if( m_settingInfo.unitList.Length <= index )
		{
			return	false;
		}
		
		AppMenuUnitFaceIcon	icon = obj.GetComponent<AppMenuUnitFaceIcon>();
		if( icon == null )
		{
			return	false;
		}
		
		icon.m_iconType = m_settingInfo.iconType;
		
		AppMenuUnitFaceIcon.sSettingInfo	setting_info;
		setting_info			= new AppMenuUnitFaceIcon.sSettingInfo();
		setting_info.unitInfo	= m_settingInfo.unitList[index].unitInfo;
		// The as cast yields null when the asset is missing or is not a GameObject.
		setting_info.iconObj	= m_settingInfo.unitList[index].assetInfo.data as GameObject;
		icon.InitItem( setting_info );
		
		return	true;
	}
	
	public bool UpdateItemInfo( int index, GameObject obj, AppMenuCharacterListComponent.sUnitInfo info )
	{
		m_settingInfo.unitList[index] = info;
		return	InitItem( index, obj );
	}

	public bool Initialize( sSettingInfo info )
	{
		// Settings are stored before measuring, so they remain set even if the measurement below
		// fails and false is returned.
		m_settingInfo.Set( info );
	
		// アイコン1つあたりのサイズが取得できていない
		if( m_panelSize == Vector2.zero )
		{
			GameObject	obj = aeResource.Load<GameObject>( (int)aeResource.eTag.None, PREFAB_PATH, true );
			if( obj == null )
			{
				return	false;
			}
			AppMenuUnitFaceIcon	icon = obj.GetComponent<AppMenuUnitFaceIcon>();
			if( icon == null )
			{
				return	false;
			}
			
			m_panelSize = icon.GetIconSize();
		
			// The loaded object is only needed for its size and is destroyed right away.
			UnityEngine.Object.Destroy( obj );
		}
		return	true;
	}
	
	public void	Reset()
	{
		m_settingInfo.Clear();
		m_panelSize	= Vector2.zero;
	}

	#endregion // PUBLIC_FUNCTIONS
}
