/*
 * Supplies a table view with the rows of a PvP opponent list. Initialize stores the settings and,
 * on first use, loads the Enemy panel prefab once to measure the row size. The table view asks for
 * the count, size and scale. Rows come either from a fresh load of panelPath or from cache reuse,
 * and both paths go through InitItem, which fills the row from the list entry and registers its
 * buttons. OnDeleteTableItemObject removes those registrations.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 対戦指定
/// </summary>
public class AppMenuPvpEnemyListInterface : aeBase, aeTableViewDataInterface
{
	public struct sSettingInfo
	{
		public int		btnGpPri;
		public int		btnPri;
		public string	panelPath;
		/// <summary>
		/// Set copies this reference, so Clear empties the list that the caller passed in.
		/// </summary>
		public List<AppStateInfo.stUnitDispInfo>	list;

		public void Set( AppMenuPvpEnemyListInterface.sSettingInfo info )
		{
			btnGpPri	= info.btnGpPri;
			btnPri		= info.btnPri;
			panelPath	= info.panelPath;
			list		= info.list;
		}
		public void Clear()
		{
			btnGpPri	= int.MinValue;
			btnPri		= int.MinValue;
			panelPath	= null;
			if( list != null ){
				list.Clear();
				list = null;
			}
		}
	};

	AppMenuPvpEnemyListInterface.sSettingInfo	m_settingInfo;
	/// <summary>
	/// A zero size means not yet measured; Initialize loads the prefab only while it is zero.
	/// </summary>
	Vector2 m_panelSize = Vector2.zero;

	public AppMenuPvpEnemyListInterface()
	{
	}

	public override void Dispose()
	{
		base.Dispose();

		m_settingInfo.Clear();
	}

	///---------------------------------------------------------------------
	/// パブリックメソッド
	///---------------------------------------------------------------------
	public GameObject GetTableItemObject(int index, aeUITableViewComponent table_view)
	{
		if( m_settingInfo.panelPath == null ){
			return null;
		}

		GameObject obj = aeResource.Load<GameObject>( (int)aeResource.eTag.None, m_settingInfo.panelPath );
		if( obj == null ){
			return null;
		}

		if( InitItem( index, obj ) == false ){
			// A loaded row that fails to initialise is deleted so the table view gets null instead
			// of a blank row.
			aeGameObject.Delete( obj );
			return null;
		}

		return obj;
	}
	
	//タブアイテムのサイズを返す
	public Vector2 GetTableItemSize(int index, aeUITableViewComponent table_view)
	{
		// Every row reports the same measured size, whatever its index.
		return m_panelSize;
	}
	
	//タブアイテムのスケールを返す
	public Vector2 GetTableItemScale(int index, aeUITableViewComponent table_view)
	{
		return new Vector2( 1.0f, 1.0f );
	}
	
	//タブアイテムの総数を返す
	public int GetTableItemCount(aeUITableViewComponent table_view)
	{
		if( m_settingInfo.list == null ){
			return 0;
		}
		return m_settingInfo.list.Count;
	}

	// アイテムキャッシュタイプを返す
	public int GetTableItemCacheType(int index, aeUITableViewComponent table_view)
	{
		return (int)aeGameObjectCache.eTag.Max;
	}
	public string GetTableItemCacheName(int index, aeUITableViewComponent table_view)
	{
		return "PvpEnemySel";
	}

	// 使ってないキャッシュデータの初期化
	public void InitTableItemCacheObject(int index, GameObject obj, aeUITableViewComponent table_view)
	{
		// A reused row is refilled for its new index; the result of InitItem is ignored here.
		InitItem( index, obj );
	}

	public void OnDeleteTableItemObject(int index, GameObject obj, aeUITableViewComponent table_view)
	{
		AppMenuPvpEnemyListItemComponent	com = obj.GetComponent<AppMenuPvpEnemyListItemComponent>();
		if( com != null ){
			com.DeleteButtonEvent( m_settingInfo.btnGpPri );
		}
	}
	

	bool InitItem( int index, GameObject obj )
	{
		if( obj == null ){
			return false;
		}
		
		if( m_settingInfo.list == null ){
			return false;
		}
		// Indices at or beyond the list count are rejected.
		if( index >= m_settingInfo.list.Count ){
			return false;
		}
		
		AppMenuPvpEnemyListItemComponent com = obj.GetComponent<AppMenuPvpEnemyListItemComponent>();
		if( com == null ){
			return false;
		}

		com.InitItem( m_settingInfo.list[index] );

		// Each row takes two consecutive priorities, the icon at the base and the panel at base+1.
		// For example, btnPri 100 and index 3 give 106 and 107.
		com.RegistButtonEvent( m_settingInfo.btnGpPri, m_settingInfo.btnPri + index*2 );

		return true;
	}

	public bool Initialize( AppMenuPvpEnemyListInterface.sSettingInfo info)
	{
		m_settingInfo.Set( info );

		if( m_panelSize == Vector2.zero ){
			GameObject panel_obj = aeResource.Load<GameObject>( (int)aeResource.eTag.None, "Prefabs/Menu/PvpEnemySel/Enemy" );
			if( panel_obj == null ){
				return false;
			}
			AppMenuPvpEnemyListItemComponent	com = panel_obj.GetComponent<AppMenuPvpEnemyListItemComponent>();
			if( com == null ){
				return false;
			}
			m_panelSize = com.GetPanelSize();
			// The prefab object is loaded only to read its size and is destroyed immediately
			// afterwards.
			UnityEngine.Object.Destroy( panel_obj );
		}

		return true;
	}
}
