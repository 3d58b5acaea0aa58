/*
 * Drives the deck-edit menu as a state machine whose step is kept in m_rno0 and advanced by
 * requests and callbacks. Each frame, Update first drains every queued request named REQUEST_NAME,
 * dispatching InitFirst and Initialize. InitFirst moves the step to WaitStandby and queues an
 * InitFirst request for AppMenuDeckEditRootComponent that carries this component's callbacks. The
 * root's standby callback moves the step to Standby; an Initialize request is then forwarded to
 * the root, and the root's completion callback moves the step to ActionBase. Back-button, end and
 * transition notifications from the root change the step after that, and Release returns
 * everything to Invalid.
 */
using UnityEngine;

namespace AppMenuDeckEdit {
	/// <summary>
	/// メニュー：デッキ編成.
	/// </summary>
	public class AppMenuDeckEditComponent : AppMonoBehaviourBaseMenuExtend {
		/// <summary>
		/// リクエストID.
		/// </summary>
		public enum eRequestID : int {
			/// <summary>
			/// InitFirst must carry a boxed sSettingInfo as its data, while Initialize carries
			/// none.
			/// </summary>
			InitFirst = 0,
			Initialize,
		}

		/// <summary>
		/// 状態ID.
		/// </summary>
		private enum eStatusID : int {
			/// <summary>
			/// SetRno stores these values as bytes in m_rno0, and the code casts them back when it
			/// reads them. The normal path is Invalid, WaitStandby, Standby, WaitInitialize,
			/// ActionBase; root callbacks enter ActionOtherMenu and MenuEnd.
			/// </summary>
			Invalid = 0,
			WaitStandby,
			Standby,
			WaitInitialize,
			ActionBase,
			ActionOtherMenu,
			MenuEnd,
		}

		/// <summary>
		/// リクエスト名.
		/// </summary>
		public const string REQUEST_NAME = "AppMenuDeckEditComponent";

		//メインUIの持つカメラ.
		[SerializeField] private Camera m_cam = null;

		//制御ルートのオブジェクト.
		[SerializeField] private GameObject m_rootMenuPanelObj = null;

		/// <summary>
		/// バックエンド終了の通知プロトタイプ宣言
		/// </summary>
		public delegate void OnSelectBackEnd();
		/// <summary>
		/// 終了の通知プロトタイプ宣言
		/// </summary>
		public delegate void OnSelectEnd(object data = null);
		/// <summary>
		/// 確定の通知プロトタイプ宣言.
		/// </summary>
		public delegate void OnStandby();

		/// <summary>
		/// 呼び出し設定用構造体
		/// </summary>
		public struct sSettingInfo {
			/// <summary>
			/// standbyPrg runs once the root reports standby, and backEndPrg runs when the root
			/// ends through the back button.
			/// </summary>
			public OnStandby standbyPrg;
			public OnSelectBackEnd backEndPrg;
			public OnSelectEnd endPrg;

			/// <summary>
			/// Copies all three delegate references from info into this struct.
			/// </summary>
			public void Set(sSettingInfo info) {
				this.standbyPrg = info.standbyPrg;
				this.backEndPrg = info.backEndPrg;
				this.endPrg = info.endPrg;
			}
		}

		private sSettingInfo m_settingInfo = new sSettingInfo();

		//ルートコンポーネント.
		private AppMenuDeckEditRootComponent m_rootComponent = null;

		/// <summary>
		/// Update sets this on the first ActionBase frame and OnInitializedEndFunc clears it, so
		/// the check runs once per completed initialization.
		/// </summary>
		private bool m_isCheckDateLine = false;

		/// <summary>
		/// 開始.
		/// </summary>
		private void Start() {
		
		}

		/// <summary>
		/// 更新.
		/// </summary>
		private void Update() {
			// Requests are drained before the switch, so a step changed by a request is seen by
			// the switch in the same frame.
			this.UpdateRequest();

			switch((eStatusID)this.m_rno0) {
				case eStatusID.Invalid:			//無効.
				{
				}
				break;
				case eStatusID.WaitStandby:		//確定待ち.
				{
				}
				break;
				case eStatusID.Standby:			//確定.
				{
				}
				break;
				case eStatusID.WaitInitialize:	//初期化待ち.
				{
				}
				break;
				case eStatusID.ActionBase:		//アクション中.
				{
					//日付変更チェック.
					if(this.m_isCheckDateLine == false) {
						// Returning to ActionBase through OnSelBackEndFunc leaves the flag set, so
						// this does not run a second time.
						AppMenuCheckDateLine.Check(true);
						this.m_isCheckDateLine = true;
					}
				}
				break;
				case eStatusID.MenuEnd:			//メニュー終了.
				{
				}
				break;
			}
		}

		/// <summary>
		/// 解放時処理.
		/// </summary>
		public override void OnDestroy() {
			base.OnDestroy();
		}

		/// <summary>
		/// 解放.
		/// </summary>
		public void Release() {
			// Clearing the flag and setting the step to Invalid lets a later InitFirst pass both
			// of its guards again.
			this.m_isInitialized = false;

			this.SetRno((int)eStatusID.Invalid);
			this.SetMenuStatusID(eMenuStatusID.Invalid);

			if(this.m_rootComponent != null) {
				// The reference is set only after OnStanbyFunc has run, so a release before
				// standby skips this block.
				this.m_rootComponent.Release();
				this.m_rootComponent = null;
			}

			this.DeleteButtonEventGroup();

			// Unregisters the same handler that InitFirst registered.
			GlobalMenu.AppGlobalMenu.ReleaseBackButtonEvent(this.OnSelBackButton);
		}

		/// <summary>
		/// リクエストを更新.
		/// </summary>
		private void UpdateRequest() {
			AppRequestInfoFactory.stRequestInfo req_data = new AppRequestInfoFactory.stRequestInfo();

			// Loops until Get returns false, so several queued requests are all handled in one
			// frame.
			while(AppRequestInfo.Instance().Get(REQUEST_NAME, ref req_data) == true) {
				eRequestID req_id = (eRequestID)req_data.detail.req_id;
				switch(req_id) {
					case eRequestID.InitFirst:		//初期設定.
					{
						// This unboxes the request data, so the sender must attach an sSettingInfo
						// or the cast throws.
						this.InitFirst((sSettingInfo)req_data.detail.data);
					}
					break;
					case eRequestID.Initialize:		//初期化.
					{
						this.Initialize();
					}
					break;
				}
			}
		}

		/// <summary>
		/// 初期設定.
		/// </summary>
		/// <param name="data">汎用パラメータ.</param>
		public override void InitFirst(object data = null) {
			// Together the two guards make a repeated InitFirst do nothing until Release resets
			// both the flag and the step.
			if(this.m_isInitialized == true) {
				return;
			}

			//スタンバイ状態にする.
			if(this.m_rno0 != (byte)eStatusID.Invalid) {
				return;
			}

			// Removes any buttons left in the DeckEditBase priority group before the menu sets
			// itself up again.
			this.DeleteButtonEventGroup();

			GlobalMenu.AppGlobalMenu.Instance().RegistBackButtonEvent(this.OnSelBackButton);

			// The caller's callbacks are copied before the root is asked to initialize, so
			// standbyPrg is already in place when OnStanbyFunc runs.
			this.m_settingInfo.Set((sSettingInfo)data);

			AppBGComponent.SetInActiveBg(AppBGComponent.eBgId.CharacterList);
			AppBGComponent.ChangeActiveBg();

			// The step must be WaitStandby before the root request is queued, because OnStanbyFunc
			// ignores calls made in any other step.
			this.SetRno((byte)eStatusID.WaitStandby);
			this.SetMenuStatusID(eMenuStatusID.Standby);

			//ルートメニューの初期化.
			this.InitFirstRootMenu();
		}

		/// <summary>
		/// 初期設定：ルートメニュー.
		/// </summary>
		/// <returns></returns>
		private bool InitFirstRootMenu() {
			// Gives the root the camera, this object as its parent, and five callbacks for
			// standby, initialization end, back end, end and menu transition.
			AppMenuDeckEditRootComponent.sSettingInfo info = new AppMenuDeckEditRootComponent.sSettingInfo();

			info.cam = this.m_cam;
			info.parent = this.gameObject;
			info.stanby_prg = this.OnStanbyFunc;

			info.init_prg = this.OnInitializedEndFunc;
			info.back_end_prg = this.OnSelBackEndFunc;
			info.end_prg = this.OnSelEndFunc;
			info.trans_prg = this.OnTransMenuFunc;

			// The request is queued rather than called directly, so the root handles it when it
			// drains its own requests.
			AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuDeckEditRootComponent", (int)AppMenuDeckEditRootComponent.eRequestID.InitFirst, info);

			return true;
		}

		/// <summary>
		/// 初期化.
		/// </summary>
		/// <param name="data">汎用パラメータ.</param>
		/// <param name="callback">呼び出し側に渡したい任意のコールバック.</param>
		public override void Initialize(object data = null, cCallbackInfo callback = null) {
			// Continues only after OnStanbyFunc has set Standby; an Initialize request that
			// arrives earlier is dropped, not deferred.
			if(this.m_rno0 != (byte)eStatusID.Standby) {
				return;
			}
		
			// The flag is set before the root finishes, but the step reaches ActionBase only
			// through OnInitializedEndFunc.
			this.m_isInitialized = true;

			AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuDeckEditRootComponent", (int)AppMenuDeckEditRootComponent.eRequestID.Initialize, null);

			this.SetRno((byte)eStatusID.WaitInitialize);
			this.SetMenuStatusID(eMenuStatusID.Active);
		}

		/// <summary>
		/// ボタンイベントグループの削除.
		/// </summary>
		private void DeleteButtonEventGroup() {
			AppButtonEventManager.Instance().DeleteGroup((int)AppBtnEventGpPri.ePri.DeckEditBase);
		}

		/// <summary>
		/// デフォルト設定.
		/// </summary>
		/// <returns>true = 成功.</returns>
		public bool SetDefault() {
			// Returns false and changes nothing when no panel is assigned; otherwise it hides the
			// root panel.
			if(this.m_rootMenuPanelObj == null) {
				return false;
			}

			this.m_rootMenuPanelObj.SetActive(false);

			return true;
		}

		/// <summary>
		/// スタンバイ完了通知用関数.
		/// </summary>
		/// <param name="data">任意のデータ.</param>
		private void OnStanbyFunc(object data = null) {
			if(this.m_rno0 != (byte)eStatusID.WaitStandby) {
				return;
			}

			// The root passes itself as data, and Release later uses this reference to release it.
			this.m_rootComponent = (AppMenuDeckEditRootComponent)data;

			this.SetRno((byte)eStatusID.Standby);

			if(this.m_settingInfo.standbyPrg != null) {
				this.m_settingInfo.standbyPrg();
			}
		}

		/// <summary>
		/// 初期化完了通知用関数.
		/// </summary>
		/// <param name="data">任意のデータ.</param>
		private void OnInitializedEndFunc(System.Object data = null) {
			this.SetRno((byte)eStatusID.ActionBase);

			this.m_isCheckDateLine = false;
		}

		/// <summary>
		/// バックボタン押し終わり通知用関数.
		/// </summary>
		/// <param name="data">任意のデータ.</param>
		private void OnSelBackEndFunc(object data = null) {
			this.SetRno((byte)eStatusID.ActionBase);
		}

		/// <summary>
		/// 終了動作の完了通知用関数.
		/// </summary>
		/// <param name="data">任意のデータ.</param>
		private void OnSelEndFunc(object data = null) {
			// A null notification is ignored and leaves the step unchanged; any other data must be
			// a boxed int that matches an eEndType value.
			if(data == null) {
				return;
			}

			// MenuEnd is set before the dispatch, so it also applies to end types that are not
			// listed below.
			this.SetRno((byte)eStatusID.MenuEnd);

			switch((AppMenuDeckEditRootComponent.eEndType)(int)data) {
				case AppMenuDeckEditRootComponent.eEndType.BackButton:		//システムバック.
				{
					if(this.m_settingInfo.backEndPrg != null) {
						this.m_settingInfo.backEndPrg();
					}
				}
				break;
				case AppMenuDeckEditRootComponent.eEndType.GlobalMenu:		//グローバルメニュー.
				{
					// A global-menu end cancels the global menu's wait mode instead of calling the
					// caller's callback.
					GlobalMenu.AppGlobalMenu.Instance().CanselWaitMode(true);
				}
				break;
			}
		}

		/// <summary>
		/// メニュー遷移通知処理.
		/// </summary>
		/// <param name="data">任意のデータ.</param>
		private void OnTransMenuFunc(object data = null) {
			// Because this step is not ActionBase, OnSelBackButton ignores presses until a root
			// callback sets ActionBase again.
			this.SetRno((byte)eStatusID.ActionOtherMenu);
		}

		/// <summary>
		/// バックボタンが押された通知.
		/// </summary>
		private void OnSelBackButton() {
			switch((eStatusID)this.m_rno0) {
				case eStatusID.ActionBase:		//アクション中.
				{
					// Forwards the press to the root as a BackMenu request whose data is the int
					// 2.
					AppRequestInfo.Instance().Add(
						REQUEST_NAME, "AppMenuDeckEditRootComponent",
						(int)AppMenuDeckEditRootComponent.eRequestID.BackMenu, 2);
				}
				break;
				default:
				{
					//処理待ち.
					//アクション中にしか動かないように.
				}
				break;
			}
		}
	}
}
