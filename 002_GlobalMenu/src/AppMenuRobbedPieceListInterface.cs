/*
 * Supplies the list component's table view with rows: each call loads or reuses a row prefab,
 * fills it from the shared list of item settings by index, and registers its buttons at a priority
 * offset for that row. Initialize must come before the table view asks for rows; it stores the
 * settings and measures a row once, and that size is reused for every row. Release clears both, so
 * the next Initialize measures again.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 奪われたピース一覧指定用のインターフェース
/// </summary>
public class AppMenuRobbedPieceListInterface : aeTableViewDataInterface
{
	public struct sSettingInfo
	{
		public int									btnGpPri;							//!< ボタンイベントグループ優先度
		public int									btnPri;								//!< ボタンイベント優先度
		public string								path;								//!< リソースファイルパス
		public List<AppMenuRobbedPieceListItemComponent.sSettingInfo> list;				//!< 奪われたピース一覧の各アイテムの情報
		public void Set( sSettingInfo info )
		{
			btnGpPri	= info.btnGpPri;
			btnPri		= info.btnPri;
			path		= info.path;
			// The list is stored by reference, so later changes to the caller's list change what
			// the table shows.
			list		= info.list;
		}
		public void Clear()
		{
			btnGpPri	= 0;
			btnPri		= 0;
			path		= null;
			list		= null;
		}
	}

	private sSettingInfo	m_settingInfo;
	/// <summary>
	/// Zero means no row has been measured yet; Initialize measures only while it is zero.
	/// </summary>
	private Vector2			m_panelSize = Vector2.zero;

	/// <summary>
	/// アイテムのオブジェクトを取得
	/// </summary>
	public GameObject GetTableItemObject( int index, aeUITableViewComponent table_view )
	{
		//!< リソースのロード
		GameObject prefab = aeResource.Load<GameObject>( (int)aeResource.eTag.None, m_settingInfo.path );
		// If the row cannot be filled, the loaded object is destroyed and null is returned.
		if( prefab == null ) return null;

		//!< アイテムの初期化
		if( !InitItem( index, prefab ) )
		{
			GameObject.Destroy( prefab );
			return null;
		}

		//!< 各ボタンに、グループのとリストの中の一つの特定の優先度を指定させてイベントリスナ生成
		AppMenuRobbedPieceListItemComponent itemCom = prefab.GetComponent<AppMenuRobbedPieceListItemComponent>();
		if( itemCom != null )
		{
			// Each row gets its own range of priorities: with a base of 0 and GetButtonMax
			// returning 2, row 3 starts at 6.
			itemCom.RegistButton( m_settingInfo.btnGpPri, m_settingInfo.btnPri + ( index * itemCom.GetButtonMax() ) );
		}
		//!< それを返す
		return prefab;
	}

	/// <summary>
	/// アイテムの大きさを取得
	/// </summary>
	public Vector2 GetTableItemSize( int index, aeUITableViewComponent table_view )
	{
		// Every row has the same size, measured once in Initialize.
		return m_panelSize;
	}

	/// <summary>
	/// アイテムの拡縮率を取得
	/// </summary>
	public Vector2 GetTableItemScale( int index, aeUITableViewComponent table_view )
	{
		return new Vector2( 1.0f, 1.0f );
	}

	/// <summary>
	/// アイテムの数を取得
	/// </summary>
	public int GetTableItemCount( aeUITableViewComponent table_view )
	{
		if( m_settingInfo.list == null ) return 0;
		return m_settingInfo.list.Count;
	}

	//!< キャッシュに使われるオブジェクトの識別
	public int GetTableItemCacheType( int index, aeUITableViewComponent table_view )
	{
		// Every row reports the same cache tag and name, so the table view can reuse any cached
		// row for any index.
		return (int)aeGameObjectCache.eTag.Max;
	}

	public string GetTableItemCacheName( int index, aeUITableViewComponent table_view )
	{
		return "PvpRobbedPieceListItem";
	}

	/// <summary>
	/// キャッシュに使用するオブジェクトの初期化
	/// </summary>
	public void InitTableItemCacheObject( int index, GameObject obj, aeUITableViewComponent table_view )
	{
		// Rebinds a reused row to its new index and registers its buttons again for that index.
		InitItem( index, obj );
		AppMenuRobbedPieceListItemComponent itemCom = obj.GetComponent<AppMenuRobbedPieceListItemComponent>();
		if( itemCom != null )
		{
			itemCom.RegistButton( m_settingInfo.btnGpPri, m_settingInfo.btnPri + ( index * itemCom.GetButtonMax() ) );
		}
	}

	/// <summary>
	/// アイテムの削除
	/// </summary>
	public void OnDeleteTableItemObject( int index, GameObject obj, aeUITableViewComponent table_view )
	{
		AppMenuRobbedPieceListItemComponent itemCom = obj.GetComponent<AppMenuRobbedPieceListItemComponent>();
		if( itemCom != null )
		{
			// Removes the row's buttons from the group so that taps on a released row no longer
			// reach the component.
			itemCom.DeleteButton( m_settingInfo.btnGpPri );
		}
	}

	/// <summary>
	/// アイテムの初期化
	/// </summary>
	private bool InitItem( int index, GameObject obj )
	{
		if( obj == null ) return false;
		if( m_settingInfo.list == null ) return false;
		// Only the upper bound is checked; the table view supplies indexes from 0.
		if( index >= m_settingInfo.list.Count ) return false;

		AppMenuRobbedPieceListItemComponent itemCom = obj.GetComponent<AppMenuRobbedPieceListItemComponent>();
		if( itemCom == null ) return false;

		itemCom.InitItem( m_settingInfo.list[ index ] );

		return true;
	}

	/// <summary>
	/// インスタンスの初期化
	/// </summary>
	public bool Initialize( sSettingInfo info )
	{
		//!< リストの初期化
		m_settingInfo.Set( info );

		//!< リソースのロード
		if( m_panelSize == Vector2.zero )
		{
			// Loaded only to read its size, then destroyed right away.
			GameObject prefab = aeResource.Load<GameObject>( (int)aeResource.eTag.None, m_settingInfo.path );
			AppMenuRobbedPieceListItemComponent itemCom = prefab.GetComponent<AppMenuRobbedPieceListItemComponent>();
			if( itemCom == null ) return false;

			m_panelSize = itemCom.GetSize();
			GameObject.Destroy( prefab );
		}

		return true;
	}

	/// <summary>
	/// インスタンスの解放
	/// </summary>
	public void Release()
	{
		m_settingInfo.Clear();
		m_panelSize = Vector2.zero;
	}
}
