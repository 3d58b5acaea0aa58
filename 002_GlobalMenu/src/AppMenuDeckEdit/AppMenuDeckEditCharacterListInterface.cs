/*
 * Supplies a table view with character face icons, one row per entry of the unit list passed to
 * Initialize. The table view asks for the item count and the cell size. It then takes either a new
 * item from GetTableItemObject or hands back a cached object to InitTableItemCacheObject. Both
 * paths fill the item through InitItem and register it as a button whose id is btnPri plus the row
 * index. Initialize measures the icon size from the prefab once and keeps it until Reset clears
 * it, and UpdateItemInfo rewrites one entry and refreshes the given object.
 */
using UnityEngine;

namespace AppMenuDeckEdit {
	public class AppMenuDeckEditCharacterListInterface : aeTableViewDataInterface {
		/// <summary>
		/// Holds the group and base button priorities, the unit rows and the selected-deck ids
		/// shared with every icon; Clear sets both priorities to int.MaxValue and drops both
		/// arrays.
		/// </summary>
		public struct sSettingInfo {
			public int btnGpPri;
			public int btnPri;
			public AppMenuDeckEditCharacterListComponent.sUnitInfo[] unitList;
			public long[] selDeckUnit;

			public void Set( sSettingInfo info ) {
				this.btnGpPri	= info.btnGpPri;
				this.btnPri		= info.btnPri;
				this.unitList	= info.unitList;
				this.selDeckUnit	= info.selDeckUnit;
			}
			public void Clear() {
				this.btnGpPri	= int.MaxValue;
				this.btnPri		= int.MaxValue;
				this.unitList	= null;
				this.selDeckUnit	= null;
			}
		}

		private const string PREFAB_PATH	= "Prefabs/Menu/Common/CharacterListItem";

		private sSettingInfo m_settingInfo	= new sSettingInfo();

		/// <summary>
		/// Size of one icon cell, read from the prefab; zero means not yet measured, which makes
		/// Initialize load the prefab again.
		/// </summary>
		private Vector2	m_panelSize = Vector2.zero;

		//==============================================
		// Public Function
		//==============================================

		public GameObject GetTableItemObject( int index, aeUITableViewComponent table_view ) {
			if( this.m_settingInfo.unitList == null ) {
				return null;
			}
			else if( this.m_settingInfo.unitList.Length <= 0 ) {
				return null;
			}

			GameObject prefab	= aeResource.Load<GameObject>( (int)Environment.eResourceTag.UIList, PREFAB_PATH, true );
			if( prefab == null ) {
				return null;
			}

			// When InitItem fails, the loaded object is destroyed and null is returned, so no
			// button is registered for it.
			if( this.InitItem( index, prefab ) == false ) {
				GameObject.Destroy( prefab );
				return null;
			}

			// The button id is the base priority plus the row index, so btnPri 200 and index 3
			// give 203 and each row has its own id within the group.
			AppButtonEventManager.Instance().RegistButton( this.m_settingInfo.btnGpPri, this.m_settingInfo.btnPri+index, prefab );

			return prefab;
		}
		public Vector2 GetTableItemSize( int index, aeUITableViewComponent table_view ) {
			return this.m_panelSize;
		}
		public Vector2 GetTableItemScale( int index, aeUITableViewComponent table_view ) {
			return new Vector2( 1.0f, 1.0f );
		}
		public int GetTableItemCount( aeUITableViewComponent table_view ) {
			if( this.m_settingInfo.unitList == null ) {
				return 0;
			}
			else if( this.m_settingInfo.unitList.Length <= 0 ) {
				return 0;
			}

			return this.m_settingInfo.unitList.Length;
		}

		public int GetTableItemCacheType( int index, aeUITableViewComponent table_view ) {
			return (int)aeGameObjectCache.eTag.Max;
		}
		public string GetTableItemCacheName( int index, aeUITableViewComponent table_view ) {
			return "CharacterListItem";
		}
		/// <summary>
		/// Refills an object the table view hands back and registers it under the same per-row id;
		/// the InitItem result is not checked here.
		/// </summary>
		public void InitTableItemCacheObject( int index, GameObject obj, aeUITableViewComponent table_view ) {
			this.InitItem( index, obj );
			AppButtonEventManager.Instance().RegistButton( this.m_settingInfo.btnGpPri, this.m_settingInfo.btnPri+index, obj );
		}
		public void OnDeleteTableItemObject( int index, GameObject obj, aeUITableViewComponent table_view ) {
			// Deletion goes by object within the group, so the row index is not needed.
			AppButtonEventManager.Instance().DeleteButton( this.m_settingInfo.btnGpPri, obj );
		}

		//==============================================
		// Private Function
		//==============================================

		private bool InitItem( int index, GameObject obj ) {
			if( obj == null ) {
				return false;
			}

			// Rows past the end of unitList are refused rather than indexed.
			if( this.m_settingInfo.unitList.Length <= index ) {
				return false;
			}

			AppMenuUnitFaceIcon icon	= obj.GetComponent<AppMenuUnitFaceIcon>();
			if( icon == null ) {
				return false;
			}

			icon.m_iconType				= AppMenuUnitFaceIcon.eIconType.DeckEditCharacterList;

			AppMenuUnitFaceIcon.sSettingInfo sInfo = new AppMenuUnitFaceIcon.sSettingInfo();
			sInfo.unitInfo				= this.m_settingInfo.unitList[index].unitInfo;
			// The asset data is cast with as, so anything that is not a GameObject arrives as a
			// null icon object.
			sInfo.iconObj				= this.m_settingInfo.unitList[index].assetInfo.data as GameObject;
			sInfo.selDeckUnit			=  this.m_settingInfo.selDeckUnit;

			icon.InitItem( sInfo );

			return true;
		}

		//==============================================
		// Public Function
		//==============================================

		public bool Initialize( sSettingInfo info ) {
			this.m_settingInfo.Clear();
			// Set copies all four fields, so the arrays are shared with the caller rather than
			// copied.
			this.m_settingInfo.Set( info );

			if( this.m_panelSize == Vector2.zero ) {
				GameObject prefab	= aeResource.Load<GameObject>( (int)Environment.eResourceTag.UIList, PREFAB_PATH, true );
				if( prefab == null ) {
					return false;
				}

				AppMenuUnitFaceIcon icon	= prefab.GetComponent<AppMenuUnitFaceIcon>();
				if( icon == null ) {
					return false;
				}
				this.m_panelSize			= icon.GetIconSize();
				GameObject.Destroy( prefab );
			}

			return true;
		}

		public void Reset() {
			this.m_settingInfo.Clear();

			this.m_panelSize	= Vector2.zero;
		}

		public bool UpdateItemInfo( int index, GameObject obj, AppMenuDeckEditCharacterListComponent.sUnitInfo info ) {
			// Writes into the array shared with the caller, so the caller sees the change too;
			// index must lie within unitList.
			this.m_settingInfo.unitList[index]	= info;

			return this.InitItem( index, obj );
		}
	}
}
