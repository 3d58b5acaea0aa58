/*
 * Owns the global menu's player info panel. Initialize loads the panel prefab, places it under the
 * configured root panel, initializes its component with the current user data and hides it;
 * Release destroys it again. Every other public method forwards to the panel component. They do
 * nothing, or return false, while that component is absent, which is the case before a successful
 * Initialize and after Release.
 */
using UnityEngine;

namespace GlobalMenu {
	/// <summary>
	/// PlayerInfo.
	/// </summary>
	public class AppGlobalMenuPlayerInfo : BehaviourAppBase {
		/// <summary>
		/// ステータスID.
		/// </summary>
		private enum eStatusID : int {
			Invalid = 0,
			Active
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
			/// rootPanel is dereferenced without a check in Initialize, so it must be set before
			/// that call.
			/// </summary>
			public UnityEngine.Camera cam;
			public UnityEngine.GameObject rootPanel;
			public AppGlobalMenu.OnEvent onEventPrg;
			/// <summary>
			/// 設定.
			/// </summary>
			public void Set( sSettingInfo info ) {
				cam = info.cam;
				rootPanel = info.rootPanel;
				onEventPrg = info.onEventPrg;
			}
			/// <summary>
			/// 初期化.
			/// </summary>
			public void Clear() {
				cam = null;
				rootPanel = null;
				onEventPrg = null;
			}
		}
		/// <summary>
		/// 設定情報
		/// </summary>
		private sSettingInfo m_setting;
		/// <summary>
		/// プレイヤー情報.
		/// </summary>
		private GameObject m_playerInfoPanelObj = null;
		/// <summary>
		/// This is the component on m_playerInfoPanelObj; its null check gates every forwarding
		/// method below.
		/// </summary>
		private AppGlobalMenuPlayerInfoPanel m_playerInfoPanelCom = null;

		/// <summary>
		/// コンストラクタ.
		/// </summary>
		public AppGlobalMenuPlayerInfo() {
		}
		/// <summary>
		/// 初期化.
		/// </summary>
		public bool Initialize( sSettingInfo info ) {
			m_setting.Set( info );
			
			// プレイヤー情報の生成.
			m_playerInfoPanelObj = aeResource.Load< GameObject >( 
				(int)Environment.eResourceTag.UIMenu,
				"Prefabs/Menu/GlobalMenu/PlayerInfoPanel",
				true );
			// Each failure path logs a warning and calls Release, which destroys whatever was
			// loaded and clears the settings, so a failed Initialize leaves nothing behind.
			if ( m_playerInfoPanelObj == null ) {
				// プレイヤー情報の生成に失敗.
				aeDebug.Warning( "初期化失敗" );
				Release();
				return false;
			}

			// プレイヤー情報のコンポーネント取得.
			m_playerInfoPanelCom = m_playerInfoPanelObj.GetComponent< AppGlobalMenuPlayerInfoPanel >();
			if ( m_playerInfoPanelCom == null ) {
				aeDebug.Warning( "初期化失敗" );
				Release();
				return false;
			}
			
			// 親子関係の設定.
			m_playerInfoPanelObj.transform.parent = m_setting.rootPanel.transform;
			m_playerInfoPanelObj.transform.localPosition = Vector3.zero;
			m_playerInfoPanelObj.transform.localScale = Vector3.one;

			// プレイヤー情報の初期化.
			var panelInfo = new AppGlobalMenuPlayerInfoPanel.sSettingInfo();
			// The user data instance is read at this moment; UpdateInfo later passes the current
			// instance again to refresh the display.
			panelInfo.userData = AppApplicationManager.GetUserDataInstance();
			panelInfo.onEventPrg = m_setting.onEventPrg;

			if ( !m_playerInfoPanelCom.Initialize( panelInfo ) ) {
				aeDebug.Warning( "初期化失敗" );
				Release();
				return false;
			}

			// 初期化時は非表示にしておく.
			m_playerInfoPanelCom.Hide();
			
			// The flag is set only after every step has succeeded; Update checks it but does no
			// other work.
			m_isInitialized = true;

			// 成功.
			return true;
		}
		/// <summary>
		/// アプリケーション固有の解放処理.
		/// </summary>
		public void Release() {
			m_isInitialized = false;
			m_setting.Clear();

			// Both references are cleared, so the forwarding methods become no-ops and a second
			// Release finds nothing left to destroy.
			if ( m_playerInfoPanelCom != null ) {
				m_playerInfoPanelCom = null;
			}
			if ( m_playerInfoPanelObj != null ) {
				GameObject.Destroy( m_playerInfoPanelObj );
				m_playerInfoPanelObj = null;
			}

			SetRno( (int)eStatusID.Invalid );
		}
		/// <summary>
		/// アプリケーション固有の更新処理.
		/// </summary>
		public void Update() {
			if ( !m_isInitialized ) { return; }
		}

		/// <summary>
		/// 表示.
		/// </summary>
		public void Show() {
			// Show and Hide do nothing while there is no panel component.
			if ( m_playerInfoPanelCom == null ) { return; }
			
			m_playerInfoPanelCom.Show();
		}

		/// <summary>
		/// 非表示.
		/// </summary>
		public void Hide() {
			if ( m_playerInfoPanelCom == null ) { return; }
			
			m_playerInfoPanelCom.Hide();
		}

		/// <summary>
		/// 表示情報更新.
		/// </summary>
		public void UpdateInfo() {
			if ( m_playerInfoPanelCom == null ) { return; }
			
			m_playerInfoPanelCom.UpdateInfo( AppApplicationManager.GetUserDataInstance() );
		}

		/// <summary>
		/// 仮想通貨の表示をタッチボタンへ.
		/// </summary>
		/// <param name="state">true:button/false:no button</param>
		public void SetActiveVirtualMoneyBtnEvent( bool state ) {
			if ( m_playerInfoPanelCom == null ) { return; }
			
			m_playerInfoPanelCom.SetActiveVirtualMoneyBtnEvent( state );
		}

		/// <summary>
		/// 仮想通貨の表示情報を手動変更.
		/// </summary>
		/// <param name="value">表示価格</param>
		/// <returns>更新の成功/失敗。設定に失敗している場合はfalseが返る</returns>
		public bool SetVirtualMoneyValue( int value ) {
			if ( m_playerInfoPanelCom == null ) { return false; }
			
			// Returns the panel's own result; the call above returns false when no panel exists.
			// The text setters below follow the same pattern.
			return m_playerInfoPanelCom.SetVirtualMoney( value );
		}

		/// <summary>
		/// 仮想通貨ボタンテキスト変更.
		/// </summary>
		/// <param name="str">決定ボタンテキスト(ストア)</param>
		/// <returns></returns>
		public bool SetVirtualMoneyBtnText( string str ) {
			if ( m_playerInfoPanelCom == null ) { return false; }
			
			return m_playerInfoPanelCom.SetVirtualMoneyBtnText( str );
		}

		/// <summary>
		/// スタミナのタイトルテキスト変更.
		/// </summary>
		/// <param name="str"></param>
		/// <returns></returns>
		public bool SetStaminaTitleText( string str ) {
			if ( m_playerInfoPanelCom == null ) { return false; }

			return m_playerInfoPanelCom.SetStaminaTitleText( str );
		}
		
		/// <summary>
		/// 経験値のタイトルテキスト変更.
		/// </summary>
		/// <param name="str"></param>
		/// <returns></returns>
		public bool SetExpTitleText( string str ) {
			if ( m_playerInfoPanelCom == null ) { return false; }

			return m_playerInfoPanelCom.SetExpTitleText( str );
		}
	}
}
