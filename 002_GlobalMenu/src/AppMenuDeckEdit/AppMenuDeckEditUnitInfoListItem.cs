/*
 * Draws one unit card with a frame, a face icon and either a status or an ability panel, and wires
 * the icon and ability buttons for it. InitItem copies the unit detail and fills each sub-panel in
 * turn. It then enables the BoxCollider and marks the card initialized, which GetPanelSize waits
 * for. Every frame, Update compares the deck edit root's view type with the last one seen and
 * switches between the status and ability panels only when it changes. Button ids come in blocks
 * of eButtonID.Max per unit, so cards across decks get separate ids.
 */
using UnityEngine;

namespace AppMenuDeckEdit {
	/*! クラス定義 */
	public class AppMenuDeckEditUnitInfoListItem : aeMonoBehaviourBaseExtend {
		/// <summary>
		/// Offsets within a unit's id block: the face icon takes offset 0, the ability button
		/// offset 1, and Max is the width of the block.
		/// </summary>
		public enum eButtonID : int {
			Icon = 0,
			Ability	= 1,

			Max		= 10
		}

		[SerializeField]	private GameObject m_basePanelObj	= null;
		[SerializeField]	private GameObject m_iconPanelObj	= null;
		[SerializeField]	private GameObject m_statusPanelObj	= null;
		[SerializeField]	private GameObject m_abilityPanelObj	= null;
		[SerializeField]	private GameObject m_FaceIcon	= null;

		private sUnitDetailInfo m_charaInfo;

		private bool m_isInitialized = false;

		private AppMenuDeckEditRootComponent.eViewType m_viewType;

		// Use this for initialization
		void Start () {
		}

		// Update is called once per frame
		void Update () {
			this.CheckViewType();
		}

		public bool InitItem( sUnitDetailInfo info ) {
			this.m_charaInfo.Set( info );
			this.SetActive( true );

			// The sub-panel results are ignored; only a missing BoxCollider makes InitItem return
			// false, and then the card stays not initialized.
			this.InitBasePanel();
			this.InitUnitIcon();
			this.InitStatus();
			this.InitAbility();

			BoxCollider collider	= aeGameObject.GetComponent<BoxCollider>( this.GetGameObject() );
			if( collider == null ) {
				return false;
			}

			collider.enabled		= true;
			this.m_isInitialized	= true;

			return true;
		}

		private bool InitBasePanel() {
			if( this.m_basePanelObj == null ) {
				return false;
			}

			aeNGUISpriteExtend sprite	= this.m_basePanelObj.GetComponent<aeNGUISpriteExtend>();
			if( sprite == null ) {
				return false;
			}

			// Leader and non-leader units get different frame sprites.
			if( this.m_charaInfo.isLeader == true ) {
				sprite.spriteName	= "ufr_ch1";
			}
			else {
				sprite.spriteName	= "ufr_ch2";
			}

			return true;
		}

		private void InitLeaderMark() {
		}

		private bool InitUnitIcon() {
			if( this.m_iconPanelObj == null ) {
				return false;
			}

			AppMenuUnitFaceIcon icon = this.m_iconPanelObj.GetComponent<AppMenuUnitFaceIcon>();
			if( icon == null ) {
				return false;
			}

			AppMenuUnitFaceIcon.sSettingInfo sInfo = new AppMenuUnitFaceIcon.sSettingInfo();
			sInfo.unitInfo				= this.m_charaInfo.unitInfo;
			sInfo.iconObj				= this.m_charaInfo.iconObj;

			icon.InitItem( sInfo );

			return true;
		}

		private bool InitStatus() {
			if( this.m_statusPanelObj == null ) {
				return false;
			}

			AppMenuUnitInfoStatusComponent status	= this.m_statusPanelObj.GetComponent<AppMenuUnitInfoStatusComponent>();
			if( status == null ) {
				return false;
			}

			AppMenuUnitInfoStatusComponent.sSettingInfo sInfo	= new AppMenuUnitInfoStatusComponent.sSettingInfo();
			sInfo.Clear();

			sInfo.unitData	= this.m_charaInfo.unitInfo.unitData;
			if( status.InitItem( sInfo ) == false ) {
				return false;
			}

			return true;
		}

		private bool InitAbility() {
			if( this.m_abilityPanelObj == null ) {
				return false;
			}

			AppMenuUnitInfoAbilityComponent ability	= this.m_abilityPanelObj.GetComponent<AppMenuUnitInfoAbilityComponent>();
			if( ability == null ) {
				return false;
			}

			AppMenuUnitInfoAbilityComponent.sSettingInfo sInfo	= new AppMenuUnitInfoAbilityComponent.sSettingInfo();
			sInfo.Clear();

			sInfo.unitData	= this.m_charaInfo.unitInfo.unitData;
			sInfo.iconObj	= this.m_charaInfo.abilityIconObj;
			sInfo.btnGpPrio	= (int)AppBtnEventGpPri.ePri.DeckEditUnit;
			sInfo.btnPrio	= (int)eButtonID.Ability;		//	キャラクターを選択しているので、相対では[1]から開始.
			sInfo.btnStateMax	= (int)eButtonID.Max;
			ability.InitItem( sInfo );

			return true;
		}

		public Vector2 GetPanelSize() {
			// Zero until InitItem has enabled the collider; after that, the collider's size is the
			// panel size.
			if( this.m_isInitialized == false ) {
				return Vector3.zero;
			}

			BoxCollider collider = this.GetComponent<BoxCollider>();
			if( collider == null ) {
				return Vector2.zero;
			}

			return collider.size;
		}

		public void CheckViewType() {
			if( this.m_statusPanelObj == null || this.m_abilityPanelObj == null ) {
				return;
			}

			// Caching the last view type means the panels are toggled only on a change, not every
			// frame; view types other than Status and Ability change nothing.
			if( this.m_viewType == AppMenuDeckEditRootComponent.GetViewType() ) {
				return;
			}
			this.m_viewType	= AppMenuDeckEditRootComponent.GetViewType();

			switch( this.m_viewType ) {
			case AppMenuDeckEditRootComponent.eViewType.Status:
				aeGameObject.SetActive( this.m_statusPanelObj, true );
				aeGameObject.SetActive( this.m_abilityPanelObj, false );
				break;

			case AppMenuDeckEditRootComponent.eViewType.Ability:
				aeGameObject.SetActive( this.m_statusPanelObj, false );
				aeGameObject.SetActive( this.m_abilityPanelObj, true );
				break;
			}
		}

		/// <summary>
		/// The base id is deck_index*unit_max_index*Max + unit_index*Max. For deck 2 with three
		/// units, unit 1 gets 2*3*10 + 1*10 = 70 for the icon and 71 for the ability button.
		/// </summary>
		public bool RegistButtonEvent( int deck_index, int unit_max_index, int unit_index ) {
			if( this.m_FaceIcon == null ) {
				return false;
			}

			//	ユーット選択ボタン.
			if( AppButtonEventManager.Instance().IsRegistButton( 141, this.m_iconPanelObj ) == false ) {
				// Runs only while the icon object is not yet registered, so repeated calls
				// register it once.
				AppButtonEventManager.Instance().RegistButton( (int)AppBtnEventGpPri.ePri.DeckEditUnit, deck_index*unit_max_index*(int)eButtonID.Max+unit_index*(int)eButtonID.Max, this.m_iconPanelObj );
			}

			//	能力値表示ボタン.
			AppMenuUnitInfoAbilityComponent ability	= this.m_abilityPanelObj.GetComponent<AppMenuUnitInfoAbilityComponent>();
			if( ability == null ) {
				return false;
			}
			ability.RegistButtonEvent( deck_index*unit_max_index*(int)eButtonID.Max+unit_index*(int)eButtonID.Max+(int)eButtonID.Ability );

			return true;
		}

		/// <summary>
		/// Mirrors RegistButtonEvent: removes the icon button only if it is registered, then lets
		/// the ability component drop its own buttons.
		/// </summary>
		public bool DeleteButtonEvent() {
			if( this.m_iconPanelObj == null ) {
				return false;
			}

			//	ユーット選択ボタン.
			if( AppButtonEventManager.Instance().IsRegistButton( 141, this.m_iconPanelObj ) == true ) {
				AppButtonEventManager.Instance().DeleteButton( (int)AppBtnEventGpPri.ePri.DeckEditUnit, this.m_iconPanelObj );
			}

			//	能力値表示ボタン.
			AppMenuUnitInfoAbilityComponent ability	= this.m_abilityPanelObj.GetComponent<AppMenuUnitInfoAbilityComponent>();
			if( ability == null ) {
				return false;
			}
			ability.DeleteButtonEvent();

			return true;
		}

		/// <summary>
		/// Reads back the settings the face icon currently holds.
		/// </summary>
		public AppMenuUnitFaceIcon.sSettingInfo GetUnitIconSettingInfo() {
			AppMenuUnitFaceIcon icon	= this.m_iconPanelObj.GetComponent<AppMenuUnitFaceIcon>(); 
			return icon.GetSettingInfo();
		}
	}
}
