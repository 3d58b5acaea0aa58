/*
 * Drives the global menu's main button row. It keeps the shared settings, registers the default
 * buttons through the factory, and turns each button tap into either a room change or the opening
 * of a popup. It also tracks which button plays the active animation. Initialize must succeed
 * before Update, Show or Hide do any work, and Release undoes it. Taps arrive through OnSelButton
 * or ChangeRoomConnector and resolve to a button id. A state number read through m_rno0 records
 * whether the menu is idle, waiting for a room change, or showing a popup, and the popup callbacks
 * set it back to Active.
 */
namespace GlobalMenu {
	/// <summary>
	/// グローバルメニューの基底クラス.
	/// </summary>
	public class AppGlobalMenuMainBtn : BehaviourAppBase {
		/// <summary>
		/// ステータスID.
		/// </summary>
		private enum eStatusID : int {
			/// <summary>
			/// Invalid is the state before Initialize succeeds and after Release; ChangeRoom is
			/// left from Update, and the two popup states are left by the popup confirm and cancel
			/// callbacks.
			/// </summary>
			Invalid = 0,
			Active,
			ChangeRoom,		// 部屋遷移中.
			ActivePopup,
			ActiveSubPopup,
		};
		/// <summary>
		/// 初期化フラグ.
		/// </summary>
		private bool m_isInitialized = false;
		/// <summary>
		/// 設定
		/// </summary>
		public struct sSettingInfo {
			/// <summary>
			/// Initialize rejects the settings when cam, rootPanel, either filter panel, factory or
			/// onSysReqPrg is null; popupWindow, subMenuWindow and onEventPrg may be null, and the
			/// code that uses them checks first.
			/// </summary>
			public UnityEngine.Camera cam;
			public UnityEngine.GameObject rootPanel;
			public UnityEngine.GameObject subRootPanel;
			public UnityEngine.GameObject frontFilterPanel;
			public UnityEngine.GameObject backFilterPanel;
			public AppGlobalMenuBtnFactory factory;
			public AppGlobalMenuPopup popupWindow;
			public AppGlobalMenuSubMenuWindowComponent subMenuWindow;
			public AppGlobalMenu.OnEvent onEventPrg;
			public AppGlobalMenu.OnSystemRequest onSysReqPrg;
			/// <summary>
			/// 設定.
			/// </summary>
			public void Set( sSettingInfo info ) {
				cam = info.cam;
				rootPanel = info.rootPanel;
				subRootPanel = info.subRootPanel;
				frontFilterPanel = info.frontFilterPanel;
				backFilterPanel = info.backFilterPanel;
				factory = info.factory;
				popupWindow = info.popupWindow;
				subMenuWindow = info.subMenuWindow;
				onEventPrg = info.onEventPrg;
				onSysReqPrg = info.onSysReqPrg;
			}
			/// <summary>
			/// 初期化.
			/// </summary>
			public void Clear() {
				cam = null;
				rootPanel = null;
				subRootPanel = null;
				factory = null;
				popupWindow = null;
				subMenuWindow = null;
				onEventPrg = null;
				onSysReqPrg = null;
			}
		}
		/// <summary>
		/// 設定情報
		/// </summary>
		private sSettingInfo m_setting;
		/// <summary>
		/// サブメニュー.
		/// </summary>
		private AppGlobalMenuSubBtn m_subBtn = null;

		/// <summary>
		/// パラメータ情報
		/// </summary>
		public struct sParamInfo {
			/// <summary>
			/// Holds the attach room that Update waits for while in the ChangeRoom state; -1 is
			/// written once that room has become active.
			/// </summary>
			public int changeRoomId;
			/// <summary>
			/// 初期化
			/// </summary>
			public void Clear() {
				changeRoomId = -1;
			}
		}
		/// <summary>
		/// パラメータ情報.
		/// </summary>
		private sParamInfo m_paramInfo;
		/// <summary>
		/// 何かボタンを選択中か.
		/// </summary>
		private eButtonTypeID m_nowSelAnimButton;
		/// <summary>
		/// 直前まで何かボタンを選択中だったか.
		/// </summary>
		private eButtonTypeID m_beforeSelAnimButton;
		/// <summary>
		/// 部屋遷移情報.
		/// </summary>
		/// アタッチする部屋ID, 遷移する部屋ID.
		private int[,] TransRoomInfo = new int[12, 2] {
			{ AppRoomManager.ROOM_ID_MY_PAGE, AppRoomManager.CONNECTOR_ID_TO_MY_PAGE },	// Back
			{ AppRoomManager.ROOM_ID_MY_PAGE, AppRoomManager.CONNECTOR_ID_TO_MY_PAGE },	// MyPage
			{ AppRoomManager.ROOM_ID_QUEST, AppRoomManager.CONNECTOR_ID_TO_QUEST },	// Quest
			{ AppRoomManager.ROOM_ID_DECK_EDIT, AppRoomManager.CONNECTOR_ID_TO_DECK_EDIT },	// Deck
			{ AppRoomManager.ROOM_ID_GASHA, AppRoomManager.CONNECTOR_ID_TO_GASHA },	// Gasha
			{ AppRoomManager.ROOM_ID_MY_PAGE, AppRoomManager.CONNECTOR_ID_TO_MY_PAGE },	// Sub
			{ AppRoomManager.ROOM_ID_MESSAGE, AppRoomManager.CONNECTOR_ID_TO_MESSAGE },	// Information
			{ AppRoomManager.ROOM_ID_PIECE_MENU, AppRoomManager.CONNECTOR_ID_TO_PIECE_MENU },	// Piece
			{ AppRoomManager.ROOM_ID_SHOP, AppRoomManager.CONNECTOR_ID_TO_SHOP },	// Shop
			{ AppRoomManager.ROOM_ID_ETC_MENU, AppRoomManager.CONNECTOR_ID_TO_ETC_MENU },	// Etc
			{ AppRoomManager.ROOM_ID_FRIEND_MENU, AppRoomManager.CONNECTOR_ID_TO_FRIEND_MENU },	// Friend
			{ AppRoomManager.ROOM_ID_PVP_HOME, AppRoomManager.CONNECTOR_ID_TO_PVP_HOME },	// 闘技場チャレンジ
		};
		/// <summary>
		/// デフォルトでメニューリセットを実行するボタンリスト.
		/// </summary>
		/// 現在はクエストと闘技場のみ.
		private eButtonTypeID[] ResetMenuEnableBtnList = {
			eButtonTypeID.Quest,
			eButtonTypeID.Pvp,
		};

		/// <summary>
		/// コンストラクタ.
		/// </summary>
		public AppGlobalMenuMainBtn() {
		}
		/// <summary>
		/// 初期化.
		/// </summary>
		public bool Initialize( sSettingInfo info ) {
			// 必要な情報が足りてるかチェック.
			if ( info.cam == null
			   || info.rootPanel == null
			   || info.frontFilterPanel == null
			   || info.backFilterPanel == null
			   || info.factory == null
			   || info.onSysReqPrg == null )
			{
				// Nothing has been stored yet on this path, so the object keeps its previous
				// settings and state.
				return false;
			}

			// 設定情報をセット.
			m_setting.Set( info );

			// ボタンを初期化.
			if ( !RegistDefaultButton() ) {
				// The settings are already stored at this point, but m_isInitialized stays false,
				// so Update, Show and Hide remain no-ops.
				return false;
			}

			// サブメニュー初期化.
			if ( m_setting.subMenuWindow != null ) {
				// The sub-menu window reports confirm and cancel back to this class so the state
				// can return to Active; original passes on the program-wide event handler.
				var subMenuWindowSetting = new AppGlobalMenuSubMenuWindowComponent.sSettingInfo();
				subMenuWindowSetting.callback = new AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo();
				subMenuWindowSetting.callback.onSelBackEnd = OnSelBackSubMenuPopupWindowBtn;
				subMenuWindowSetting.callback.onSelEnd = OnSelEndSubMenuPopupWindowBtn;
				subMenuWindowSetting.callback.original = m_setting.onEventPrg;

				m_setting.subMenuWindow.Initialize( subMenuWindowSetting );
			}

			// PieceWindow初期化.
			if ( m_setting.popupWindow != null ) {
				// The character popup is wired the same way: confirm goes to OnSelPopupWindowBtn
				// and cancel goes to OnSelBackPopupWindowBtn.
				var callback = new AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo();
				callback.onSelBackEnd = OnSelBackPopupWindowBtn;
				callback.onSelEnd = OnSelPopupWindowBtn;
				
				m_setting.popupWindow.Initialize( m_setting.onEventPrg, callback );
			}

			// 画面ボタンアニメ情報初期化.
			m_nowSelAnimButton = m_beforeSelAnimButton = eButtonTypeID.Invalid;

			// The flag is set only after every earlier step has passed, so a failed Initialize
			// never turns it on.
			m_isInitialized = true;

			// 成功.
			SetRno( (int)eStatusID.Active );
			return true;
		}
		/// <summary>
		/// アプリケーション固有の解放処理.
		/// </summary>
		public void Release() {
			// The popups are released before Clear, because Clear drops the references needed to
			// reach them.
			if ( m_setting.popupWindow != null ) {
				m_setting.popupWindow.Release();
			}
			if ( m_setting.subMenuWindow != null ) {
				m_setting.subMenuWindow.Release();
			}

			m_isInitialized = false;
			m_setting.Clear();

			if ( m_subBtn != null ) {
				m_subBtn.Release();
				m_subBtn = null;
			}

			// Invalid, together with m_isInitialized being false, makes Update return at once
			// until Initialize runs again.
			SetRno( (int)eStatusID.Invalid );
		}
		/// <summary>
		/// アプリケーション固有の更新処理.
		/// </summary>
		public void Update() {
			if ( !m_isInitialized ) { return; }

			// The sub-button helper is updated every frame, whatever the current state is.
			if ( m_subBtn != null ) {
				m_subBtn.Update();
			}

			switch ( m_rno0 ) {
				case (int)eStatusID.Active: {
					// 通常.
				}
				break;
				// While a change is pending, this polls the room manager every frame. Every attach
				// room in TransRoomInfo appears in the case list, so any change started by
				// ChangeRoom is waited on here.
				case (int)eStatusID.ChangeRoom: {
					switch ( m_paramInfo.changeRoomId ) {
						case AppRoomManager.ROOM_ID_MY_PAGE:
						case AppRoomManager.ROOM_ID_QUEST:
						case AppRoomManager.ROOM_ID_GASHA:
						case AppRoomManager.ROOM_ID_SHOP:
						case AppRoomManager.ROOM_ID_ETC_MENU:
						case AppRoomManager.ROOM_ID_DECK_EDIT:
						case AppRoomManager.ROOM_ID_PIECE_MENU:
						case AppRoomManager.ROOM_ID_MESSAGE:
						case AppRoomManager.ROOM_ID_FRIEND_MENU:
						case AppRoomManager.ROOM_ID_PVP_HOME:
						{
							// 部屋遷移が終わったら
							if ( aeRoomManager.GetInstance().IsActiveRoom( m_paramInfo.changeRoomId ) ) {
								// クエスト部屋のイベント募集中アイコン更新.
								UpdateQuestBtnEventIcon();
								
								// 部屋遷移でローディングを非表示にする.
			                    AppGlobalMenu.Instance().HideFrontFilter( eFrontFilterFlgID.GlobalMenu );
								// Going back to Active stops this check from running again on the
								// next frame.
								m_paramInfo.changeRoomId = -1;

								SetRno( (int)eStatusID.Active );
								// This break leaves only the inner switch. Until the room is
								// active, the state stays ChangeRoom and the check repeats on the
								// next frame.
								break;
							}
						}
						break;
					}
				}
				break;
			}
		}

		/// <summary>
		/// 状態更新.
		/// </summary>
		/// <returns>void</returns>
		public void UpdateState() {
			// 状態更新処理.
			// 現在はPVPボタンのみ、フリースタイル開始期間判定、更新の為に使用.
			var param = m_setting.factory.GetMainButtonParamList();
			// Only Pvp entries are updated; an entry with no object or no
			// AppGlobalMenuPvpBtnComponent is skipped. The factory is read without a null check,
			// so this call must follow a successful Initialize.
			for ( int idx = 0; idx < param.Length; idx++ ) {
				// PVPボタンの更新のみ.
				var btnId = param[ idx ].info.id;
				if ( btnId != eButtonTypeID.Pvp ) { continue; }
				
				if ( param[ idx ].obj == null ) { continue; }
				var pvpBtn = param[ idx ].obj.GetComponent< AppGlobalMenuPvpBtnComponent >();
				if ( pvpBtn == null ) { continue; }
				pvpBtn.UpdateState();
			}
		}

		/// <summary>
		/// 標準ボタン群の登録.
		/// </summary>
		/// tmpXXXを通常表示の初期ボタンに置き換える.
		private bool RegistDefaultButton() {
			if ( m_setting.factory == null ) { return false; }

			// 通常のボタン群表示.
			var map = new stMenuInfo();
			// One stButtonInfo is made for each id in the Normal row of MainMenuBtnList, in the
			// same order; only id is filled in.
			map.list = new stButtonInfo[AppGlobalMenu.MainMenuBtnList[ (int)eMainBtnPosType.Normal ].Length];
			for ( int count = 0; count < map.list.Length; count++ ) {
				map.list[ count ].id = AppGlobalMenu.MainMenuBtnList[ (int)eMainBtnPosType.Normal ][ count ];
			}
			// The position type is set before the reset, which is the same order ResetMenu uses.
			m_setting.factory.SetMainButtonPosType( eMainBtnPosType.Normal );
			return m_setting.factory.ResetMainButton( map );
		}

		/// <summary>
		/// 選択中のボタンを更新し、直前の選択ボタンを保持する.
		/// </summary>
		/// <param name="now">選択中のボタンID</param>
		private void UpdateNowSelAnimButton( eButtonTypeID now ) {
			// This keeps a one-step history. For example, if MyPage is active and Deck is tapped,
			// then before becomes MyPage and now becomes Deck; cancelling the popup replays MyPage
			// through SetActiveBeforeButtonAnimation.
			m_beforeSelAnimButton = m_nowSelAnimButton;
			m_nowSelAnimButton = now;
		}

		/// <summary>
		/// ボタンが選択中の状態のアニメーションを開始に設定.
		/// </summary>
		/// <param name="id">ボタンID</param>
		/// <returns>void</returns>
		public void SetActiveButtonAnimation( eButtonTypeID id ) {
			// Activeはメインボタンのみ.
			// メインボタンのidかどうかチェック.
			if ( !IsMainButtonId( id ) ) { return; }
			
			// The history changes only for main-button ids, because any other id returns above.
			// For this reason OnSelSubMenuButton highlights Sub for sub-menu ids such as Shop.
			UpdateNowSelAnimButton( id );
			
			var map = m_setting.factory.GetMainButtonParamList();
			for ( int count = 0; count < map.Length; count++ ) {
				// Every listed button gets a new animation: the matching one plays Active and the
				// rest play Idling, which also clears any earlier highlight.
				var btn = map[count].obj.GetComponent<AppGlobalMenuBtnBaseComponent>();
				if ( btn == null ) { continue; }

				// 自分のボタンはActive状態のアニメーションをする、それ以外はIdling状態.
				if ( map[count].info.id == id ) {
					btn.PlayAnimation( m_setting.factory.GetMainButtonPosType(), AppGlobalMenuBtnBaseComponent.eState.Active );
				} else {
					btn.PlayAnimation( m_setting.factory.GetMainButtonPosType(), AppGlobalMenuBtnBaseComponent.eState.Idling );
				}
			}
		}
		/// <summary>
		/// 選択したのボタンのみActive状態のアニメーションを開始.
		/// </summary>
		/// <param name="id">ボタンID</param>
		/// <returns>void</returns>
		public void SetActiveButtonAnimationSelf( eButtonTypeID id ) {
			// Activeはメインボタンのみ.
			// メインボタンのidかどうかチェック.
			if ( !IsMainButtonId( id ) ) { return; }

			// The history is left untouched here. Only the matching button is started, and only
			// when it is not already animating, so repeated calls do not restart it.
			var map = m_setting.factory.GetMainButtonParamList();
			for ( int count = 0; count < map.Length; count++ ) {
				var btn = map[count].obj.GetComponent<AppGlobalMenuBtnBaseComponent>();
				if ( btn == null ) { continue; }
				if ( map[count].info.id != id ) { continue; }
				
				// アニメーション再生中でないなら再生開始.
				if ( !btn.IsAnimation() ) {
					btn.PlayAnimation( m_setting.factory.GetMainButtonPosType(), AppGlobalMenuBtnBaseComponent.eState.Active );
				}
				break;
			}
		}

		/// <summary>
		/// 全ボタンが非選択中の状態のアニメーションを開始に設定.
		/// </summary>
		/// <returns>void</returns>
		public void SetIdlingAnimationButtonAll() {
			// Invalid becomes now and the previous now moves to before, so
			// SetActiveBeforeButtonAnimation can still bring that button back.
			UpdateNowSelAnimButton( eButtonTypeID.Invalid );

			var map = m_setting.factory.GetMainButtonParamList();
			for ( int count = 0; count < map.Length; count++ ) {
				var btn = map[count].obj.GetComponent<AppGlobalMenuBtnBaseComponent>();
				if ( btn == null ) { continue; }
				btn.PlayAnimation( m_setting.factory.GetMainButtonPosType(), AppGlobalMenuBtnBaseComponent.eState.Idling );
			}
		}

		/// <summary>
		/// ボタン選択アニメーションをリセット.
		/// </summary>
		/// <returns>void</returns>
		public void ResetMainButtonAnimationAll() {
			// SetIdlingAnimationButtonAll then shifts Invalid into before again, so both fields
			// end as Invalid and there is no history left to restore.
			m_nowSelAnimButton  = m_beforeSelAnimButton = eButtonTypeID.Invalid;
			SetIdlingAnimationButtonAll();
		}

		/// <summary>
		/// 直前の選択ボタンアニメーションを実行.
		/// </summary>
		public void SetActiveBeforeButtonAnimation() {
			if ( m_beforeSelAnimButton != eButtonTypeID.Invalid ) {
				SetActiveButtonAnimation( m_beforeSelAnimButton );
			}
			else {
				// When there is no earlier button to restore, all buttons go idle instead.
				ResetMainButtonAnimationAll();
			}
		}

		/// <summary>
		/// 現在の選択ボタンアニメーションを実行.
		/// </summary>
		public void SetNowSelActiveButtonAnimation() {
			if ( m_nowSelAnimButton != eButtonTypeID.Invalid ) {
				// Nothing happens when no button is selected.
				SetActiveButtonAnimationSelf( m_nowSelAnimButton );
			}
		}

		/// <summary>
		/// メインボタン群を指定の状態にする.
		/// </summary>
		/// <param name="info">設定ボタン情報</param>
		/// <param name="type">ボタン配置タイプ</param>
		/// <returns></returns>
		public bool ResetMenu( stMenuInfo info, eMainBtnPosType type = eMainBtnPosType.Normal ) {
			if ( m_setting.factory == null ) { return false; }

			// ボタン群を指定の状態に.
			m_setting.factory.SetMainButtonPosType( type );
			// Returns false when the factory is missing or ResetMainButton fails; the position
			// type has already been changed by then.
			if ( !m_setting.factory.ResetMainButton( info ) ) { return false; }

			return true;
		}
		
		public bool ResetSubMenu( stMenuInfo info ) {
			if ( m_setting.factory == null ) { return false; }
			if( m_subBtn == null ) { return false; }
			
			// Passes the call to the sub-button helper and returns false when either the factory
			// or the helper is absent.
			return m_subBtn.ResetMenu( info );
		}

		/// <summary>
		/// 指定のメインボタンの位置を再設定.
		/// </summary>
		/// <param name="info">設定ボタン情報</param>
		/// <returns>再設定の成功・失敗</returns>
		public bool SetMainButtonSelfPos( stMenuInfo info ) {
			if ( m_setting.factory == null ) { return false; }

			return m_setting.factory.SetMainButtonSelfPos( info );
		}

		/// <summary>
		/// ボタンの選択イベント.
		/// </summary>
		/// <param name="id">ボタンID</param>
		/// <returns>void</returns>
		public void OnSelButton( eButtonTypeID id ) {
			// 部屋遷移.
			if ( !aeRoomManager.GetInstance().IsActiveRoom( AppRoomManager.ROOM_ID_DECK_EDIT ) ) {
				// Outside the deck edit room, a tap acts at once. Inside it, buttons that change
				// room first queue an EndMenu request for the deck edit root and raise
				// WaitChangeRoom, so their action runs only when OnWaitChangeRoom is called back.
				// When onEventPrg is null there, the tap is dropped.
				OnSelButtonAction( id );
			}
			else
			if ( m_setting.onEventPrg != null ) {
				AppGlobalMenu.sWaitModeChangeRoomInfo info;
				switch ( id ) {
					case eButtonTypeID.Deck:		// キャラクター
					case eButtonTypeID.Sub:			// サブメニューは部屋遷移しない.
					{
						// Deck and Sub open popups instead of leaving the room, so they skip the
						// wait.
						OnSelButtonAction( id );
					}
					break;
					case eButtonTypeID.MyPage:
					case eButtonTypeID.Quest:
					case eButtonTypeID.Gasha:
					case eButtonTypeID.Information:
					case eButtonTypeID.Piece:
					case eButtonTypeID.Shop:
					case eButtonTypeID.Etc:
					case eButtonTypeID.Friend:
					case eButtonTypeID.Pvp:
					{
						// ローディング前に遷移する部屋の必要リクエストを発行しておく.
						AppRequestInfo.Instance().Add(
							"AppGlobalMenu",
							"AppMenuDeckEditRootComponent",
							(int)AppMenuDeckEdit.AppMenuDeckEditRootComponent.eRequestID.EndMenu,
							null );
						
						// The button id travels in info.info, and OnWaitChangeRoom casts it back
						// to eButtonTypeID.
						info = new AppGlobalMenu.sWaitModeChangeRoomInfo();
						info.info = id;
						info.prg = OnWaitChangeRoom;
						m_setting.onEventPrg( AppGlobalMenu.eEventType.WaitChangeRoom, info );
					}
					break;
				}
			}
		}
		private void OnSelButtonAction( eButtonTypeID id ) {
			// Deck opens the character popup. MyPage, Quest, Gasha and Pvp change room and
			// highlight themselves. Sub opens the sub-menu popup. The other listed ids change room
			// with Sub highlighted. Ids that are not listed, such as Invalid, are ignored.
			switch ( id ) {
				case eButtonTypeID.Deck: {
					// 部屋遷移をせずにアクションを実行.
					OnSelCharacterMenuButton();
				}
				break;
				case eButtonTypeID.MyPage:
				case eButtonTypeID.Quest:
				case eButtonTypeID.Gasha:
				case eButtonTypeID.Pvp:
				{
					OnSelMainMenuButton( id );
				}
				break;
				case eButtonTypeID.Sub: {
					OnSelSubButton();
				}
				break;
				case eButtonTypeID.Information:	// お知らせ
				case eButtonTypeID.Piece:
				case eButtonTypeID.Shop:
				case eButtonTypeID.Etc:
				case eButtonTypeID.Friend:
				{
					OnSelSubMenuButton( id );
				}
				break;
			}
		}
		/// <summary>
		/// 指定の部屋へ遷移する.
		/// </summary>
		/// <param name="id">ボタンID</param>
		/// <returns>部屋遷移の有無(有ならtrue,無ならfalse)</returns>
		private bool ChangeRoom( eButtonTypeID id ) {
			// すでに遷移する部屋にいる場合は遷移しない.
			if ( !aeRoomManager.GetInstance().IsActiveRoom( TransRoomInfo[ (int)id, 0 ] ) ) {
				// 部屋遷移でローディングを表示にする.
				AppGlobalMenu.Instance().ShowFrontFilter( eFrontFilterFlgID.GlobalMenu );

				// TransRoomInfo is indexed by (int)id, with column 0 as the room that must be
				// active and column 1 as the connector to change through, so its row order has to
				// follow the values of eButtonTypeID.
				aeRoomManager.GetInstance().ChangeRoom( TransRoomInfo[ (int)id, 1 ] );
				// The attach id, not the destination id, is stored because Update waits until this
				// room reports active. For Deck the code takes connector 11 and waits for room 10.
				m_paramInfo.changeRoomId = TransRoomInfo[ (int)id, 0 ];
				// ロード状態ステータスに遷移.
				SetRno( (int)eStatusID.ChangeRoom );
				// true means a change was started. false means the room was already active, so no
				// filter was shown and no change was made.
				return true;
			}
			return false;
		}
		/// <summary>
		/// レガシーシステム用の部屋遷移処理.
		/// </summary>
		/// <param name="connectorId">Connector番号</param>
		/// <returns>部屋遷移の有無(有ならtrue,無ならfalse)</returns>
		public bool ChangeRoomConnector( int connectorId ) {
			// ボタンIDに変換.
			eButtonTypeID id = ConnectorIdToButtonId( connectorId );
			if ( id == eButtonTypeID.Invalid ) {
				// A connector that matches no table row and none of the popup's connectors is
				// rejected here.
				return false;
			}

			// 対象のボタンかをチェック.
			if ( id == eButtonTypeID.Deck ) {
				// キャラ選択ポップアップ.
				if ( m_setting.popupWindow == null ) { return false; }
				// The popup performs its own transition for Deck, and Deck is highlighted only
				// when that transition succeeds.
				if ( !m_setting.popupWindow.ChangeRoomConnector( connectorId ) ) { return false; }

				SetActiveButtonAnimation( id );
			}
			else
			if ( IsMainButtonId( id ) ) {
				// メインボタン.
				OnSelMainMenuButton( id );
			}
			else
			if ( IsSubButtonId( id ) ) {
				// サブボタン.
				OnSelSubMenuButton( id );
			}
			else {
				// 対象のボタンではない.
				return false;
			}
			// Returns true once a handler has been chosen, even when the room is already active
			// and the handler changes nothing.
			return true;
		}
		/// <summary>
		/// メインメニューボタンの選択時の処理.
		/// </summary>
		/// <param name="id">ボタンID</param>
		private void OnSelMainMenuButton( eButtonTypeID id ) {
			// 部屋遷移に問題がなければ.
			if ( ChangeRoom( id ) ) {
				// 選択したボタンのアニーメションを再生する.
				SetActiveButtonAnimation( id );
			}
			else {
				// すでにその部屋にいる場合.
				for ( int idx = 0; idx < ResetMenuEnableBtnList.Length; idx++ ) {
					// 対象のボタンか.
					if(id != ResetMenuEnableBtnList[ idx ]) { continue; }
					
					// 部屋遷移のシーケンスを開始する.
					AppRequestInfo.Instance().Add("AppGlobalMenu", "AppRoomTransAnyRoom", (int)AppRoomTransAnyRoom.eRequestID.TransRoom, TransRoomInfo[ (int)id, 1 ]);	
					// The room is already active here. Only Quest and Pvp, the ids in
					// ResetMenuEnableBtnList, re-enter it: a TransRoom request holding the target
					// connector is queued for AppRoomTransAnyRoom, and then the room changes
					// through the any-room connector. Other ids leave the room and the highlight
					// unchanged.
					aeRoomManager.GetInstance().ChangeRoom(AppRoomManager.CONNECTOR_ID_TO_TRANS_ANY_ROOM);
					// One match is enough, so the loop stops here.
					break;
				}
			}
		}
		/// <summary>
		/// サブメニューボタンの選択時の処理.
		/// </summary>
		private void OnSelSubButton() {
			// ポップアップを開く.
			ShowSubMenuPopup();

			// 選択したボタンのアニーメションを再生する.
			SetActiveButtonAnimation( eButtonTypeID.Sub );

			// This state is left only through OnSelEndSubMenuPopupWindowBtn or
			// OnSelBackSubMenuPopupWindowBtn, which set it back to Active.
			SetRno( (int)eStatusID.ActiveSubPopup );
		}
		/// <summary>
		/// サブメニューボタンの選択時の処理.
		/// </summary>
		/// <param name="id">ボタンID</param>
		private void OnSelSubMenuButton( eButtonTypeID id ) {
			// 部屋遷移に問題がなければ.
			if ( ChangeRoom( id ) ) {
				// 選択したボタンのアニーメションを再生する.
				SetActiveButtonAnimation( eButtonTypeID.Sub );
			}
		}
		/// <summary>
		/// キャラクター管理メニューボタンの選択時の処理.
		/// </summary>
		private void OnSelCharacterMenuButton() {
			// ポップアップを開く.
			ShowPopup();

			// 選択したボタンのアニーメションを再生する.
			SetActiveButtonAnimation( eButtonTypeID.Deck );

			// IsShowPopupWindow reads this state, so it stays true until one of the popup
			// callbacks resets it.
			SetRno( (int)eStatusID.ActivePopup );
		}

		/// <summary>
		/// 遷移待ち部屋遷移処理.
		/// </summary>
		private void OnWaitChangeRoom( bool isAction, object info ) {
			// 部屋遷移リクエスト成功した場合.
			if ( !isAction ) { return; }
			// A wait that reports isAction false, or that has no info, drops the tap; otherwise
			// the action the tap asked for runs now.
			if ( info == null ) { return; }

			eButtonTypeID id = (eButtonTypeID)(int)info;
			OnSelButtonAction( id );
		}

		/// <summary>
		/// 表示.
		/// </summary>
		/// <returns>表示の成功・失敗</returns>
		public bool Show() {
			if ( !m_isInitialized ) { return false; }

			m_setting.factory.ShowMainButton();
			return true;
		}

		/// <summary>
		/// 非表示.
		/// </summary>
		/// <returns>非表示の成功・失敗</returns>
		public bool Hide() {
			if ( !m_isInitialized ) { return false; }

			m_setting.factory.HideMainButton();
			// Hide removes the sub buttons as well, while Show brings back only the main buttons.
			m_setting.factory.HideSubButton();
			return true;
		}
		/// <summary>
		/// キャラクター管理の状態を画面表示状態にする.
		/// </summary>
		/// <returns>変更の成功・失敗</returns>
		private bool ShowPopup() {
			// Returns false when no character popup was configured; HidePopup uses the same rule.
			if ( m_setting.popupWindow == null ) { return false; }

			m_setting.popupWindow.Show();
			return true;
		}
		/// <summary>
		/// キャラクター管理の状態を非表示状態にする.
		/// </summary>
		/// <returns>変更の成功・失敗</returns>
		private bool HidePopup() {
			if ( m_setting.popupWindow == null ) { return false; }

			m_setting.popupWindow.Hide();
			return true;
		}
		/// <summary>
		/// キャラクター管理呼び出しイベント.
		/// </summary>
		private void OnSelPopupWindowBtn( object obj ) {
			// キャラクター管理ポップアップを非表示に.
			HidePopup();

			// ボタンが選択されていなかった場合は.
			if ( m_setting.popupWindow.GetChangeRoomId() == -1 ) {
				// ボタンアニメーションを無選択に.
				SetIdlingAnimationButtonAll();
			}

			// ステータス解除.
			SetRno( (int)eStatusID.Active );
		}
		/// <summary>
		/// キャラクター管理呼び出しキャンセルイベント.
		/// </summary>
		private void OnSelBackPopupWindowBtn( object obj ) {
			// キャラクター管理ポップアップを非表示に.
			HidePopup();

			// その前にアニメーションどおりに.
			SetActiveBeforeButtonAnimation();

			// ステータス解除.
			SetRno( (int)eStatusID.Active );
		}

		/// <summary>
		/// サブメニュー呼び出しイベント.
		/// </summary>
		private bool ShowSubMenuPopup() {
			if ( m_setting.subMenuWindow == null ) { return false; }

			m_setting.subMenuWindow.OnShow();
			return true;
		}
		/// <summary>
		/// サブメニュー呼び出しキャンセルイベント.
		/// </summary>
		private bool HideSubMenuPopup() {
			if ( m_setting.subMenuWindow == null ) { return false; }

			m_setting.subMenuWindow.OnHide();
			return true;
		}

		/// <summary>
		/// Confirm from the sub-menu. A GetChangeRoomId of -1 means no room was picked, so every
		/// button goes idle; otherwise Sub stays highlighted during the change. In both cases the
		/// state returns to Active. OnSelPopupWindowBtn does the same for the character popup.
		/// </summary>
		private void OnSelEndSubMenuPopupWindowBtn( object obj ) {
			// SubMenuを非表示に.
			HideSubMenuPopup();

			// ボタンが選択されていなかった場合は.
			if ( m_setting.subMenuWindow.GetChangeRoomId() == -1 ) {
				// ボタンアニメーションを無選択に.
				SetIdlingAnimationButtonAll();
			}

			// ステータス解除.
			SetRno( (int)eStatusID.Active );
		}
		/// <summary>
		/// Cancel from the sub-menu: the button highlighted before Sub was tapped, for example
		/// Quest, plays Active again, or all buttons idle when there was none.
		/// </summary>
		private void OnSelBackSubMenuPopupWindowBtn( object obj ) {
			// SubMenuを非表示に.
			HideSubMenuPopup();

			// その前にアニメーションどおりに.
			SetActiveBeforeButtonAnimation();

			// ステータス解除.
			SetRno( (int)eStatusID.Active );
		}

		/// <summary>
		/// ポップアップが開いてるか.
		/// </summary>
		/// <returns>true:開いてる/false:開いてない</returns>
		public bool IsShowPopupWindow() {
			if ( m_setting.popupWindow == null ) {
				return false;
			}

			// Only the character popup counts, so ActiveSubPopup returns false here.
			if ( m_rno0 == (int)eStatusID.ActivePopup ) {
				return true;
			}
			return false;
		}
		/// <summary>
		/// ポップアップを閉じる.
		/// </summary>
		public void ClosePopupWindow() {
			if ( m_setting.popupWindow == null ) {
				return;
			}
			if ( !IsShowPopupWindow() ) {
				return;
			}
			// Close is called only while the state says the character popup is open.
			m_setting.popupWindow.Close();
		}

		// 部屋遷移の有無.
		// トランジションに紐付いているボタンかを判定.
		public bool IsMainButtonId( eButtonTypeID id ) {
			// Deck and Sub are included even though they do not change room directly.
			// ChangeRoomConnector tests Deck before calling this, and Sub is the highlight used
			// for every sub-menu id.
			switch ( id ) {
				case eButtonTypeID.MyPage:			return true;
				case eButtonTypeID.Deck:			return true;
				case eButtonTypeID.Quest:			return true;
				case eButtonTypeID.Gasha:			return true;
				case eButtonTypeID.Pvp:				return true;
				case eButtonTypeID.Sub:				return true;
			}
			return false;
		}
		public bool IsSubButtonId( eButtonTypeID id ) {
			// These ids have no highlight of their own; ChangeRoomConnector uses this to send them
			// to OnSelSubMenuButton.
			switch ( id ) {
				case eButtonTypeID.Shop:			return true;
				case eButtonTypeID.Piece:			return true;
				case eButtonTypeID.Etc:				return true;
				case eButtonTypeID.Friend:			return true;
				case eButtonTypeID.Information:		return true;
			}
			return false;
		}


		// レガシーシステム用の部屋遷移情報の下地.
		// 部屋遷移Connector番号をボタンIDに変換する.
		public eButtonTypeID ConnectorIdToButtonId( int connectorId ) {
			// The first matching row wins. For example, the Quest connector matches row 2, so the
			// result is (eButtonTypeID)2, the Quest row.
			for ( int idx = 0; idx < TransRoomInfo.GetLength( 0 ); idx++ ) {
				switch ( idx ) {
					// Rows 0, 3 and 5 (Back, Deck and Sub by the row comments) are skipped. Rows 0
					// and 5 repeat MyPage's connector, so that connector resolves to row 1, and
					// Deck is matched through the popup below.
					case 0:
					case 3:
					case 5: {
						// 対象ボタン除外.
						continue;
					}
				}

				// Connector番号対象かチェック.
				if ( TransRoomInfo[ idx, 1 ] == connectorId ) {
					return (eButtonTypeID)idx;
				}
			}

			// ポップアップウィンドウのボタンIDかどうか.
			if ( m_setting.popupWindow != null
			   && m_setting.popupWindow.IsButtonConnectorId( connectorId ) ) {
				// 対象.
				return eButtonTypeID.Deck;
			}
			return eButtonTypeID.Invalid;
		}
		public void UpdateQuestBtnEventIcon() {
			AppGlobalMenuBtnFactory.stButtonParam param = new AppGlobalMenuBtnFactory.stButtonParam();
			// The Quest button is looked up by ref. A missing button, object or
			// AppGlobalMenuQuestBtnComponent skips the refresh without error. Update calls this
			// after each room change finishes.
			if ( m_setting.factory.GetMainButtonParam( eButtonTypeID.Quest, ref param ) ) {
				if ( param.GetBtnObj() != null ) {
					var com = param.GetBtnObj().GetComponent< AppGlobalMenuQuestBtnComponent >();
					if ( com != null ) {
						com.UpdateEventIcon();
					}
				}
			}
		}
	}
}
