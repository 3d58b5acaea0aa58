/*
 * Supplies the table view with one row per entry of the ability array it is given. Each row shows
 * that ability together with up to six of the given pieces whose related item id equals the
 * ability id. The owning list component passes in its arrays through Initialize, and they are
 * stored by reference, so Clear and Reset act on entries the component also holds. Rows come from
 * a prefab chosen by list type, and the row size is measured once and cached. Creating or reusing
 * a row fills it through InitItem and registers its button under the group priority and row index,
 * and deleting a row unregisters the same pair.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 武器一覧データ管理.
/// </summary>
public class AppMenuPieceListInterface : aeTableViewDataInterface
{
	//--------------------------------------------------------------------
	//							パブリック構造体
	//--------------------------------------------------------------------
	/// <summary>
	/// リスト設定情報.
	/// </summary>
	public struct sSettingInfo
	{
		public AppMenuPieceListComponent.eListTypeID type;
		public int btnGpPrio;												// ボタン配置グループ.
		public int btnPrio;													// ボタン配置プライオリティ.
		public AppMenuPieceListComponent.sAbilityInfo[] abilityList;		// 能力リスト.
		public AppMenuPieceListComponent.sPieceInfo[] pieceList;			// 武器リスト.

		/// <summary>
		/// 設定.
		/// </summary>
		public void Set( sSettingInfo info)
		{
			this.type = info.type;
			this.abilityList = info.abilityList;
			this.pieceList = info.pieceList;
			this.btnGpPrio = info.btnGpPrio;
			this.btnPrio = info.btnPrio;
		}

		/// <summary>
		/// クリア.
		/// </summary>
		public void Clear()
		{
			// Clearing each entry passes its ability master to AppDataUtil.DisposeData and drops
			// its piece reference, in arrays the component may still point to.
			this.type = AppMenuPieceListComponent.eListTypeID.Normal;

			if( this.abilityList != null)
			{
				for( int i=0; i<this.abilityList.Length; ++i)
				{
					this.abilityList[i].Clear();
				}
				this.abilityList = null;
			}

			if( this.pieceList != null)
			{
				for( int i=0; i<this.pieceList.Length; ++i)
				{
					this.pieceList[i].Clear();
				}
				this.pieceList = null;
			}
		}
	}
	//--------------------------------------------------------------------
	//						パブリック関数(ListView)
	//--------------------------------------------------------------------
	public GameObject GetTableItemObject( int index, aeUITableViewComponent table_view)
	{
		// A new instance is loaded on each call; if InitItem fails, that instance is deleted and
		// null is returned.
		GameObject obj = this.GetListItem();
		if( obj == null)
		{
			return null;
		}

		if( this.InitItem( index, obj) == false)
		{
			aeGameObject.Delete( obj);
			return null;
		}
		
		return obj;
	}
	
	public Vector2 GetTableItemSize( int index, aeUITableViewComponent table_view)
	{
		// Every row has the same size, the one measured in Initialize.
		return this.m_item_size;
	}
	
	public Vector2 GetTableItemScale( int index, aeUITableViewComponent table_view)
	{
		return new Vector2( 1, 1);
	}

	public int GetTableItemCount( aeUITableViewComponent table_view)
	{
		// The row count is the number of abilities, not pieces; it is 0 before Initialize and
		// after Reset.
		if( this.m_setting_info.abilityList == null)
		{
			return 0;
		}

		return this.m_setting_info.abilityList.Length;
	}

	public int GetTableItemCacheType( int index, aeUITableViewComponent table_view)
	{
		return (int)aeGameObjectCache.eTag.Max;
	}
	
	public string GetTableItemCacheName( int index,aeUITableViewComponent table_view)
	{
		// Both list types share this cache name.
		return "PieceItem";
	}
	
	public void InitTableItemCacheObject(int index, GameObject obj, aeUITableViewComponent table_view)
	{
		// A reused object is refilled for the new index; if InitItem fails, the object is left as
		// it was.
		this.InitItem( index, obj);
	}

	public void OnDeleteTableItemObject( int index, GameObject obj, aeUITableViewComponent table_view)
	{
		if( obj == null)
		{
			return;
		}

		// Unregisters with the same btnGpPrio and index pair that InitItem registered.
		AppMenuPieceItem component = aeGameObject.GetComponent<AppMenuPieceItem>( obj);
		if( component == null)
		{
			return;
		}

		// ボタンイベント登録解除.
		component.DeleteButtonEvent( this.m_setting_info.btnGpPrio, index);
	}
	//--------------------------------------------------------------------
	//						プライベート関数(独自処理)
	//--------------------------------------------------------------------
	/// <summary>
	/// アイテムを初期化する.
	/// </summary>
	private bool InitItem( int index, GameObject obj)
	{
		if( obj == null)
		{
			return false;
		}

		// コンポーネント取得.
		AppMenuPieceItem component = obj.GetComponent<AppMenuPieceItem>();
		if( component == null)
		{
			return false;
		}

		// 能力情報取得.
		AppAbilityMasterData abilityMaster;
		// index must lie within abilityList; a null master makes the item fail.
		abilityMaster = this.m_setting_info.abilityList[ index].abilityMaster;

		if( abilityMaster == null)
		{
			return false;
		}

		//--------------.
		// ピース情報取得.
		//--------------.
		List<AppPieceUserData> pieceList = new List<AppPieceUserData>();
		// Passed on to the item as an empty list.
		List<GameObject> pieceAtlasList = new List<GameObject>();

		int setAbilityId = abilityMaster.GetId();

		// Pieces are taken in array order, skipping those without master data, and the scan stops
		// once six have matched, so a row shows at most six pieces.
		for( int i=0; i<this.m_setting_info.pieceList.Length; ++i)
		{
			AppPieceMasterData pieceMasterData = this.m_setting_info.pieceList[i].pieceData.GetMasterData();

			if( pieceMasterData == null)
			{
				continue;
			}

			int relId = pieceMasterData.GetRelItemId();

			if( setAbilityId == relId)
			{
				pieceList.Add( this.m_setting_info.pieceList[i].pieceData);
			}

			if( pieceList.Count >= 6)
			{
				break;
			}
		}
		//--------------.
		
		AppMenuPieceItem.sSettingInfo info;
		info = new AppMenuPieceItem.sSettingInfo();
		info.type = this.m_setting_info.type;
		info.abilityMaster = this.m_setting_info.abilityList[ index].abilityMaster;
		info.abilityId = ( info.abilityMaster == null) ? 0 : info.abilityMaster.GetId();
		// This is the icon the component loaded, or null when its download failed or returned no
		// data.
		info.abilityAtlasObj = this.m_setting_info.abilityList[ index].assetInfo.data as GameObject;
		info.pieceList = pieceList;
		info.pieceAtlasList = pieceAtlasList;

		// ユーザーデータ構築.
		component.InitItem( info);

		// ボタンイベント登録.
		component.RegistButtonEvent( this.m_setting_info.btnGpPrio, index);
		
		return true;
	}
	
	/// <summary>
	/// リスト項目取得.
	/// </summary>
	private GameObject GetListItem()
	{
		GameObject item;
		// Pvp loads the PvP prefab; Normal and any other value load the normal one.
		switch( this.m_setting_info.type)
		{
			case AppMenuPieceListComponent.eListTypeID.Pvp:
				item = aeResource.Load<GameObject>((int)Environment.eResourceTag.UIList,"Prefabs/Menu/PvpPieceList/PvpPieceItem", true);
				break;

			case AppMenuPieceListComponent.eListTypeID.Normal:
			default:
				item = aeResource.Load<GameObject>((int)Environment.eResourceTag.UIList,"Prefabs/Menu/Piece/PieceItem", true);
				break;
		}

		return item;
	}

	//--------------------------------------------------------------------
	//							パブリック関数
	//--------------------------------------------------------------------
	/// <summary>
	/// 初期化(可変値以外で設定なし).
	/// </summary>
	public bool Initialize( sSettingInfo info)
	{
		// Clearing first also clears the entries of the arrays held before, and only then are the
		// new arrays stored. Every path that finishes returns true.
		this.m_setting_info.Clear();
		this.m_setting_info.Set( info);
		
		// サイズ取得.
		if( this.m_item_size == Vector2.zero)
		{
			// Measured only while m_item_size is still zero, so the size from the first list type
			// is kept for later calls with another type.
			GameObject obj = this.GetListItem();
			this.m_item_size = aeGameObject.GetComponent<AppMenuPieceItem>( obj).GetColliderSize( this.m_setting_info.type);
			aeGameObject.Delete( obj);
		}

		return true;
	}
	
	/// <summary>
	/// 再初期化.
	/// </summary>
	public void Reset()
	{
		// Only the settings are cleared; the cached item size stays.
		this.m_setting_info.Clear();
	}

	//--------------------------------------------------------------------
	//							プライベート変数
	//--------------------------------------------------------------------
	private sSettingInfo m_setting_info;									// リスト設定情報.
	
	private Vector2 m_item_size;											// サイズ.
	//--------------------------------------------------------------------
	//							コンストラクタ
	//--------------------------------------------------------------------
	public AppMenuPieceListInterface()
	{
		return;
	}
}
