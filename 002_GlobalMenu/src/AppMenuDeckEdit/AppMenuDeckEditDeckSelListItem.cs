/*
 * Shows one deck as a row of unit panels. InitItem stores the deck info and fills each serialized
 * panel with the detail of the deck entry at the same position. The button and icon methods pass
 * each call on to the AppMenuDeckEditUnitInfoListItem of every panel. RegistButtonEvent gives each
 * panel its deck index, the panel count and its own position, so button ids stay distinct across
 * decks.
 */
using UnityEngine;

namespace AppMenuDeckEdit {
	/*! クラス定義 */
	public class AppMenuDeckEditDeckSelListItem : aeMonoBehaviourBaseExtend {
		public struct sSettingInfo {
			public sDeckInfo deckInfo;

			public void Set( sSettingInfo info ) {
				this.deckInfo		= info.deckInfo;
			}
			public void Clear() {
			}
		}

		public const string OBJECT_NAME = "DeckUnit";

		[SerializeField]	private GameObject[]	m_panelList = null;

		private sSettingInfo m_settingInfo	= new sSettingInfo();

		// Use this for initialization
		void Start () {
		}

		// Update is called once per frame
		void Update () {
		}

		/// <summary>
		/// Always returns true, even when filling the panels fails.
		/// </summary>
		public bool InitItem( sSettingInfo info ) {
			this.m_settingInfo.Set( info );

			this.InitUnitPanel();

			return true;
		}

		/*! キャラクター情報ウィンドウ生成 */
		private bool InitUnitPanel() {
			// An empty deck leaves all panels untouched; otherwise deckList is read at each
			// panel's index, so it needs one entry per panel, and the loop stops at the first
			// panel without the list item component.
			if( this.m_settingInfo.deckInfo.deckList.Length == 0 ) {
				return false;
			}

			for( int i=0; i<this.m_panelList.Length; i++ ) {
				AppMenuDeckEditUnitInfoListItem itemInfo	= this.m_panelList[i].GetComponent<AppMenuDeckEditUnitInfoListItem>();
				if( itemInfo == null ) {
					return false;
				}

				itemInfo.InitItem( this.m_settingInfo.deckInfo.deckList[i].detail );
			}

			return true;
		}

		/*! キャラクター情報ウィンドウ削除 */
		private void DeleteUnitItem() {
			if( this.m_panelList == null ) {
				return;
			}

			for( int i=0; i<this.m_panelList.Length; i++ ) {
				GameObject.Destroy( this.m_panelList[i] );
			}

			this.m_panelList	= null;
		}

		/// <summary>
		/// A fixed grid size, independent of how many panels are set.
		/// </summary>
		public static Vector2 GetSize() {
			//	ボタンのグリッドのサイズ.
			return new Vector2( 1064.0f, 1000.0f );
		}

		public bool RegistButtonEvent( int index ) {
			if( this.m_panelList == null ) {
				return false;
			}

			for( int i=0; i<this.m_panelList.Length; i++ ) {
				AppMenuDeckEditUnitInfoListItem unit	= this.m_panelList[i].GetComponent<AppMenuDeckEditUnitInfoListItem>();
				if( unit != null ) {
					unit.RegistButtonEvent( index, this.m_panelList.Length, i );
				}
			}

			return true;
		}

		public bool DeleteButtonEvent( int index ) {
			if( this.m_panelList == null ) {
				return false;
			}

			for( int i=0; i<this.m_panelList.Length; i++ ) {
				AppMenuDeckEditUnitInfoListItem unit	= this.m_panelList[i].GetComponent<AppMenuDeckEditUnitInfoListItem>();
				if( unit != null ) {
					unit.DeleteButtonEvent();
				}
			}

			return true;
		}

		public AppMenuUnitFaceIcon.sSettingInfo[] GetUnitIconSettingInfo() {
			if( this.m_panelList == null ) {
				return null;
			}

			// One entry per panel, in panel order; every panel must carry the list item component.
			AppMenuUnitFaceIcon.sSettingInfo[] iconInfo	= new AppMenuUnitFaceIcon.sSettingInfo[this.m_panelList.Length];
			for( int i=0; i<this.m_panelList.Length; i++ ) {
				AppMenuDeckEditUnitInfoListItem item	= this.m_panelList[i].GetComponent<AppMenuDeckEditUnitInfoListItem>();
				iconInfo[i]	= item.GetUnitIconSettingInfo();
			}
			return iconInfo;
		}
	}
}
