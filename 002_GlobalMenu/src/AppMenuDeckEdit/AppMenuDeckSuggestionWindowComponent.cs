/*
 * Runs a popup offering six choices plus a close button and reports the pressed one through a
 * callback. InitFirst registers every assigned button in one button group and hides the window.
 * Initialize arms the window and ties the back key to the close button, and Update then opens the
 * panel with a scale animation. Input is accepted only after the animation has finished. Close
 * hides the window, releases the back key and calls the stored callback, and Release removes the
 * button group and clears the callback.
 */
using UnityEngine;

namespace AppMenuDeckEdit {
	public class AppMenuDeckSuggestionWindowComponent : aeMonoBehaviourBase {
		/// <summary>
		/// Receives the eButtonType of the button that closed the window, Close included.
		/// </summary>
		public delegate void OnSelClose( eButtonType type );

		/// <summary>
		/// The values double as the button ids inside the suggestion window's group, so their order
		/// must match RegistButtonEvent and OnSelButton.
		/// </summary>
		public enum eButtonType : int {
			Atk = 0,

			Attr_Chikara,
			Attr_Waza,
			Attr_Kokoro,
			Attr_Seito,
			Attr_Dokuso,

			Close,

			Max
		}
		/// <summary>
		/// None is hidden, Wait is armed for the next frame, Anim is the opening animation, Idling
		/// accepts input and End is closed.
		/// </summary>
		public enum eState : int {
			None = 0,
			Wait,

			Anim,
			Idling,

			End
		}

		public struct sSettingInfo {
			public OnSelClose close_callback;

			public void Set( sSettingInfo info ) {
				this.close_callback	= info.close_callback;
			}
			public void Clear() {
				this.close_callback	= null;
			}
		}

		[SerializeField]	private aeAnimationEngine.ae2DAnimatorComponent WINDOW_PANEL_OBJ = null;
		[SerializeField]	private GameObject ELSE = null;
		[SerializeField]	private aeNGUILabelExtend MESSAGE = null;
		[SerializeField]	private AppButtonStyleComponent ATK_BUTTON = null;
		[SerializeField]	private AppButtonStyleComponent CHIKARA_BUTTON = null;
		[SerializeField]	private AppButtonStyleComponent WAZA_BUTTON = null;
		[SerializeField]	private AppButtonStyleComponent KOKORO_BUTTON = null;
		[SerializeField]	private AppButtonStyleComponent SEITO_BUTTON = null;
		[SerializeField]	private AppButtonStyleComponent DOKUSO_BUTTON = null;
		[SerializeField]	private AppButtonStyleComponent CLOSE_BUTTON = null;

		private sSettingInfo m_setting_info = new sSettingInfo();
		private eState m_anim_state = eState.None;

		void Update() {
			// Ticks the animator every frame whatever the state, so it advances while the window
			// is open.
			this.WINDOW_PANEL_OBJ.Execution();

			switch ( this.m_anim_state ) {
				case eState.Wait:
					// Wait lasts one frame: the panel is shown, the scale animation is restarted
					// and sampled at time zero so its first pose appears at once, and the show
					// sound plays.
					this.m_anim_state = AppMenuDeckSuggestionWindowComponent.eState.Anim;
					this.WINDOW_PANEL_OBJ.SetActive( true );
					this.WINDOW_PANEL_OBJ.RePlay( "ScaleStart" );
					this.WINDOW_PANEL_OBJ.Sampling( 0.0f );
					aeSoundManager.GetSE().Play( aeSoundFileName.eList.SePwinShow );
					break;
				case eState.Anim:
					// Anim ends when the animator reports play end, which opens the window to
					// input.
					if ( this.WINDOW_PANEL_OBJ.IsPlayEnd() == true ) {
						this.m_anim_state = AppMenuDeckSuggestionWindowComponent.eState.Idling;
					}
					break;
				case eState.Idling:
					break;
				case eState.End:
					break;
			}
		}

		public void InitFirst() {
			// Registers the buttons up front and leaves the window hidden until Initialize is
			// called.
			this.RegistButtonEvent();

			this.m_anim_state = AppMenuDeckSuggestionWindowComponent.eState.None;
			this.SetActive( false );
			this.ELSE.SetActive( true );
		}

		private void RegistButtonEvent() {
			AppButtonEventManager.Instance().CreateGroup( (int)AppBtnEventGpPri.ePri.DeckEditSuggestionWindow, this.OnSelButton, null, 0.6f );
			// Unassigned buttons are skipped, so their choices cannot be picked.
			if( this.ATK_BUTTON != null ) {
				AppButtonEventManager.Instance().RegistButton( (int)AppBtnEventGpPri.ePri.DeckEditSuggestionWindow, (int)eButtonType.Atk, this.ATK_BUTTON.gameObject );
			}
			if( this.CHIKARA_BUTTON != null ) {
				AppButtonEventManager.Instance().RegistButton( (int)AppBtnEventGpPri.ePri.DeckEditSuggestionWindow, (int)eButtonType.Attr_Chikara, this.CHIKARA_BUTTON.gameObject );
			}
			if( this.WAZA_BUTTON != null ) {
				AppButtonEventManager.Instance().RegistButton( (int)AppBtnEventGpPri.ePri.DeckEditSuggestionWindow, (int)eButtonType.Attr_Waza, this.WAZA_BUTTON.gameObject );
			}
			if( this.KOKORO_BUTTON != null ) {
				AppButtonEventManager.Instance().RegistButton( (int)AppBtnEventGpPri.ePri.DeckEditSuggestionWindow, (int)eButtonType.Attr_Kokoro, this.KOKORO_BUTTON.gameObject );
			}
			if( this.SEITO_BUTTON != null ) {
				AppButtonEventManager.Instance().RegistButton( (int)AppBtnEventGpPri.ePri.DeckEditSuggestionWindow, (int)eButtonType.Attr_Seito, this.SEITO_BUTTON.gameObject );
			}
			if( this.DOKUSO_BUTTON != null ) {
				AppButtonEventManager.Instance().RegistButton( (int)AppBtnEventGpPri.ePri.DeckEditSuggestionWindow, (int)eButtonType.Attr_Dokuso, this.DOKUSO_BUTTON.gameObject );
			}
			if( this.CLOSE_BUTTON != null ) {
				AppButtonEventManager.Instance().RegistButton( (int)AppBtnEventGpPri.ePri.DeckEditSuggestionWindow, (int)eButtonType.Close, this.CLOSE_BUTTON.gameObject );
			}
		}

		private void DeleteButtonEvent() {
			AppButtonEventManager.Instance().DeleteGroup( (int)AppBtnEventGpPri.ePri.DeckEditSuggestionWindow );
		}

		public void Release() {
			// Undoes InitFirst: the button group is gone afterwards, so InitFirst must run again
			// before the window is reused.
			this.DeleteButtonEvent();

			this.m_anim_state = AppMenuDeckSuggestionWindowComponent.eState.None;
			this.SetActive( false );
			this.m_setting_info.Clear();
		}

		public void Initialize( sSettingInfo data ) {
			//	アニメーション開始待ち.
			this.m_anim_state = eState.Wait;
			this.SetActive( true );
			this.ELSE.SetActive( true );
			this.WINDOW_PANEL_OBJ.SetActive( false );

			// Clear then Set replaces any callback left from a previous showing.
			this.m_setting_info.Clear();
			this.m_setting_info.Set( data );

			AppApplicationManager.RegistBackKeyCallbackButton
			(
				AppBackKey.eProcessPriId.Popup,
				false,
				(int)AppBtnEventGpPri.ePri.DeckEditSuggestionWindow,
				this.CLOSE_BUTTON.gameObject
			);
		}

		//	選択して閉じる.
		public void Close( eButtonType type ) {
			// Setting End first makes OnSelButton ignore further presses while the callback runs.
			this.m_anim_state = AppMenuDeckSuggestionWindowComponent.eState.End;
			AppApplicationManager.ReleaseBackKeyCallback( AppBackKey.eProcessPriId.Popup );
			this.SetActive( false );

			if( this.m_setting_info.close_callback != null ) {
				this.m_setting_info.close_callback( type );
			}
		}

		private void OnSelButton( GameObject button ) {
			if( button == null ) {
				return;
			}
			// Presses during Wait or Anim, or after Close, are dropped.
			if( this.m_anim_state != AppMenuDeckSuggestionWindowComponent.eState.Idling ) {
				return;
			}

			// The pressed object is matched against each assigned button in turn and mapped to its
			// eButtonType; an unknown object does nothing.
			if( this.ATK_BUTTON != null && button.Equals( this.ATK_BUTTON.gameObject ) == true ) {
				this.Close( AppMenuDeckSuggestionWindowComponent.eButtonType.Atk );
			}
			else if( this.CHIKARA_BUTTON != null && button.Equals( this.CHIKARA_BUTTON.gameObject ) == true ) {
				this.Close( AppMenuDeckSuggestionWindowComponent.eButtonType.Attr_Chikara );
			}
			else if( this.WAZA_BUTTON != null && button.Equals( this.WAZA_BUTTON.gameObject ) == true ) {
				this.Close( AppMenuDeckSuggestionWindowComponent.eButtonType.Attr_Waza );
			}
			else if( this.KOKORO_BUTTON != null && button.Equals( this.KOKORO_BUTTON.gameObject ) == true ) {
				this.Close( AppMenuDeckSuggestionWindowComponent.eButtonType.Attr_Kokoro );
			}
			else if( this.SEITO_BUTTON != null && button.Equals( this.SEITO_BUTTON.gameObject ) == true ) {
				this.Close( AppMenuDeckSuggestionWindowComponent.eButtonType.Attr_Seito );
			}
			else if( this.DOKUSO_BUTTON != null && button.Equals( this.DOKUSO_BUTTON.gameObject ) == true ) {
				this.Close( AppMenuDeckSuggestionWindowComponent.eButtonType.Attr_Dokuso );
			}
			else if( this.CLOSE_BUTTON != null && button.Equals( this.CLOSE_BUTTON.gameObject ) == true ) {
				this.Close( AppMenuDeckSuggestionWindowComponent.eButtonType.Close );
			}
		}
	}
}
