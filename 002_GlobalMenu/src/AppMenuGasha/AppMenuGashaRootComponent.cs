/*
 * Drives the gasha (draw) menu as a state machine. The status is set through SetRno, and every
 * handler reads it back from m_rno0 as an eStatusID value. Requests queued under REQUEST_NAME
 * start it with InitFirst and then Initialize; the gasha list is fetched over HTTP, grouped into a
 * character carousel and an ability carousel, and their banner assets are loaded before tab and
 * flick input let the player browse. A draw button checks diamonds or friend points, sends an
 * execute request, and loads the result assets; then the direction, result screen, automatic
 * enhancement and bonus popup run in turn, ending in a fresh Initialize that fetches the list
 * again. Release undoes all of this so that InitFirst can run again.
 */
using System;
using GlobalMenu;
using System.Collections.Generic;
using UnityEngine;

namespace AppMenuGasha
{
	/// <summary>
	/// Most entry points check m_rno0 before doing anything, so input, taps and requests that
	/// arrive in the wrong status are dropped without any message. Any new state must therefore be
	/// added both to eStatusID and to the checks in OnSelectButton, OnFlick and the Initialize
	/// guards.
	/// </summary>
	public class AppMenuGashaRootComponent : AppMonoBehaviourBaseMenuExtend
	{
		/// <summary>
		/// Used in two ways. UpdateRequest drains the request queue of this name every frame, and
		/// InitShop also queues under it. It is also the AppCounterReport group that counts banner
		/// asset loads, whose callback is OnEndAssetsLoad.
		/// </summary>
		public const string REQUEST_NAME = "AppMenuGashaRootComponent";
		/// <summary>
		/// A counter group separate from REQUEST_NAME, so that loading one draw's result assets
		/// ends in OnEndGashaItemAssetsLoad rather than OnEndAssetsLoad. InitFirst creates it and
		/// Release deletes it.
		/// </summary>
		public const string REQUEST_GET_GASHA = "AppMenuGashaRootComponentGetGasha";
		/// <summary>
		/// These values are also stored in m_gasha_tab_index. The Update, OnFlick, MoveUp and
		/// MoveDown switches use the literals 0 and 1 for them, so renumbering this enum would send
		/// input to the wrong carousel.
		/// </summary>
		public enum eTabMode
		{
			Character = 0,
			Ability,
		}
		
		// 画面内の操作結果を格納するための構造体.
		public struct stSettingInfo
		{
			/// <summary>
			/// These are the owner's callbacks. standbyPrg runs at the end of InitFirst, and
			/// initializedPrg runs when the list request starts or the tutorial is shown. transPrg
			/// runs before the base screen is left for a web view, the business panel, the shop or
			/// the draw direction; backEndPrg runs when control comes back from them.
			/// </summary>
			public OnStandby standbyPrg;
			public OnInitialized initializedPrg;
			public OnSelectBackEnd backEndPrg;
			public OnSelectEnd endPrg;
			public OnTransition transPrg;
			public eTabMode selected_tab_index;
			public Camera camera;
			
			//セッター
			public void Set(stSettingInfo info)
			{
				// Copies every field, so each InitFirst takes its starting tab and its camera from
				// the caller; the camera is later handed to every carousel item.
				this.standbyPrg = info.standbyPrg;
				this.initializedPrg = info.initializedPrg;
				this.backEndPrg = info.backEndPrg;
				this.endPrg = info.endPrg;
				this.transPrg = info.transPrg;
				this.selected_tab_index = info.selected_tab_index;
				this.camera = info.camera;
			}

			public void Clear()
			{
				// Called only from Release. The next InitFirst refills the fields through Set.
				this.selected_tab_index = eTabMode.Character;
				this.initializedPrg = null;
				this.backEndPrg = null;
				this.endPrg = null;
				this.standbyPrg = null;
				this.camera = null;
			}

		};
		
		/// <summary>
		/// MaxMenu is 0, so the bit loop in OnStandbyMenu runs no iterations and its count check
		/// always passes.
		/// </summary>
		private enum eMenuID
		{
			MaxMenu = 0,
		}
		
		/// <summary>
		/// These IDs are registered with AppButtonEventManager in InitButtonEvent. Carousel slots
		/// add num * 7 to the Ability or Character base, so character slots 0, 1 and 2 get 500, 507
		/// and 514.
		/// </summary>
		public enum eButtonID
		{
			// どのメニューでも共通のボタン.
			PurchaseDiamondButton = 0,
			Business = 1,
			BusinessClose = 2,
			Ability = 100,
			Character = 500,
		}
		
		/** ステータス. */
		private enum eStatusID
		{
			/// <summary>
			/// The order of these values matters. Several places call SetRno(7) with a literal, and
			/// counting from Invalid = 0, the value 7 is ActionPopUp. InitFirst requires Invalid,
			/// and Release restores it.
			/// </summary>
			Invalid = 0,
			Standby,
			WaitInitialize,// 初期化待ち
			WaitGetGashaList,// ガシャリスト取得中.
			WaitAssetsLoad,	// アセットロード待ち
			WaitTutorial,
			/// <summary>
			/// The only status in which OnSelectButton reacts to purchase, business and carousel
			/// buttons, and in which OnFlick scrolls.
			/// </summary>
			ActionBase,		// 基本画面の操作待ち
			ActionPopUp,
			ActionDirection,
			ActionGashaResult,	// ガシャ結果演出
			ActionAutoEnhance,	//オートマーカー強化ギミック演出
			ActionWebview,
			ActionShop,			//ガシャのゲーム内通貨足りないとき.
			WaitAutoEnhance,	//オートマーカー強化ギミック演出	
			WaitGetGashaItem,	//ガシャ回すとき
			WaitGashaItemLoad,
			/// <summary>
			/// Set while the business panel is open. Only the close button, which OnSelectButton
			/// checks before its ActionBase gate, and the back-key callback leave it, both through
			/// BusinessClose.
			/// </summary>
			WaitBusiness,
			
			MenuEnd,		// メニュー終了時
		};

		// AssetsComponent用.
		public enum eRequestID
		{
			/// <summary>
			/// UpdateRequest dispatches these IDs. InitFirst and Initialize are forwarded with the
			/// request data; BackMenu is taken from the queue and ignored.
			/// </summary>
			InitFirst = 0,
			Initialize,
			BackMenu,
		};
		
		// アニメーション状態.
		public enum eAnimState
		{
			/// <summary>
			/// None lasts one Update and then becomes Idling. DontMove is set by ChangeTab when a
			/// tab has at most one gasha; neither Update nor ResetItem changes it, so up and down
			/// flicks stay blocked. Move lasts until the list animator reports the end of its clip.
			/// </summary>
			None = 0,
			DontMove,
			Idling,
			Move, // 動いてる時.
		};

		/// <summary>
		/// Matches the signature of transPrg in stSettingInfo. Every call in this class passes null
		/// or nothing.
		/// </summary>
		public delegate void OnTransition(object data = null);
		#region フィールド
		/// <summary>
		/// Its button group is set up in InitButtonEvent and removed in DeleteButtonEventGroup.
		/// InitializeAssetsComp passes it ChangeTab as the change callback and the stored tab as
		/// the first selection.
		/// </summary>
		[SerializeField]
		AppMenuGashaTabGroup TAB_GROUP = null;	// タブのボタングループです.

		[SerializeField]
		GameObject CHARACTER_GASHA_MENU = null;	// キャラクターガシャメニュー.
		[SerializeField]
		GameObject ABILITY_GASHA_MENU = null;	// 装備ガシャメニュー.

		/// <summary>
		/// Update advances this animator by hand every frame through Execution. MoveUp and MoveDown
		/// replay its ChangeUp_n and ChangeDown_n clips, where n is the slot selected before the
		/// move.
		/// </summary>
		[SerializeField]
		aeAnimationEngine.ae2DAnimatorComponent CHARACTER_GASHA_LIST = null;	// キャラクターガシャ _リスト.
		/// <summary>
		/// The carousel slots, which are reused as the player scrolls. InitFirst records their
		/// positions once, and ResetItem makes slot 1 the selected slot.
		/// </summary>
		[SerializeField]
		AppMenuGashaItem[] CHARACTER_GASHA_ITEM = null;	// キャラクターガシャ _Item.

		[SerializeField]
		aeAnimationEngine.ae2DAnimatorComponent ABILITY_GASHA_LIST = null;	// 装備ガシャ _リスト.
		[SerializeField]
		AppMenuGashaItem[] ABILITY_GASHA_ITEM = null;	// 装備ガシャ _Item.

		[SerializeField]
		GameObject GASHA_MENU_PANEL = null;	// ガシャメニューパネル.

		[SerializeField]
		GameObject PURCHASE_DIAMOND_BUTTON = null;	// ダイヤ購入ボタン

		/// <summary>
		/// Only its AppBatchSettingComponent is used: Initialize sets its count from the player's
		/// friend points.
		/// </summary>
		[SerializeField]
		GameObject BATCH = null;

		//ビジネス関連ステータス
		[SerializeField]
		GameObject BUSINESS_BUTTON = null;	// ビジネスボタン

		[SerializeField]
		GameObject BUSINESS_PANEL = null;	// ビジネスパネル

		[SerializeField]
		UIScrollView BUSINESS_TEXT_AREA = null;	//ビジネステキスト範囲

		[SerializeField]
		GameObject BUSINESS_CLOSE_BUTTON = null;	// ビジネス閉じるボタン

		[SerializeField]
		aeNGUILabelExtend BUSINESS_TEXT = null;	// ビジネス本文

		/// <summary>
		/// Shows the drawn items after the direction ends. OnDirectionEnd gives it OnSelBackEnd,
		/// which continues the flow when the result screen is left.
		/// </summary>
		[SerializeField]
		AppMenuGashaResultComponent GASHA_RESULT = null;
		#endregion フィールド
		//----------------------------------------------------------------
		/**
		 * 初期設定情報
		 */
		private stSettingInfo m_setting_info;

		/// <summary>
		/// The sorted base gashas of each kind, with their variants appended, built in
		/// OnGetGashaListComp. Both arrays stay null from RequestGetGashaList until the response
		/// arrives, and RequestAssetsLoad refuses to run while either is null.
		/// </summary>
		private stGashaInfo[] m_character_gasha_info = null;
		private stGashaInfo[] m_ability_gasha_info = null;
		/// <summary>
		/// Replaced whenever any button inside a carousel item is pressed, including the rate and
		/// detail links. CheckConsumeCost, the step URLs, the direction mode and the execute result
		/// type all read it.
		/// </summary>
		private stGashaInfo m_selGashaInfo = new stGashaInfo();
		/// <summary>
		/// The Button1 or Button2 component last pressed. Its exec value, master data and shift
		/// rate data decide the execute request, the confirmation texts and the period checks.
		/// </summary>
		private AppMenuGashaItemButtonComponent m_selGashaButton = null;
		/// <summary>
		/// The results of the last draw: item count, per-slot user data, isNew flags and the loaded
		/// assets. It is cleared and refilled on each successful execute response and then read by
		/// the direction, the result screen and the auto-enhance list.
		/// </summary>
		private sGashaItemInfo m_gashaItemInfo = new sGashaItemInfo();

		/// <summary>
		/// A bit set read only by OnStandbyMenu and zeroed in Release.
		/// </summary>
		int m_isFirstInit = 0;		// 初回Init実行フラグ.

		AppMenuModuleShop m_shop_com = null;
		GameObject m_shop_obj = null;
		/// <summary>
		/// Both request objects are created on first use, reused by later calls, and disposed in
		/// Release.
		/// </summary>
		AppGashaListRequest m_gashaList_req = null;
		AppGashaExecuteRequest m_gashaResult_req = null;
		/// <summary>
		/// Created on first use in OnSelBackEnd and then reused. Update polls it while the status
		/// is ActionAutoEnhance.
		/// </summary>
		AppModuleGimmickAutoEnhance m_auto_enhance = null;

		/// <summary>
		/// 0 means the character tab and 1 means the ability tab, as in eTabMode. ChangeTab and
		/// InitFirst set it.
		/// </summary>
		private int m_gasha_tab_index = 0;
		/// <summary>
		/// An index into the active tab's info array, kept between 0 and Length - 1 by the end
		/// guards in MoveUp and MoveDown.
		/// </summary>
		private int m_sel_gasha_data_index = 0;
		/// <summary>
		/// An index into the active slot array. MoveUp and MoveDown step it together with the data
		/// index, with wraparound, so the selected data always sits in the selected slot.
		/// </summary>
		private int m_sel_gasha_item_index = 0;
		/// <summary>
		/// Captured only while null, that is at the first InitFirst, and Release never clears them.
		/// ResetItem therefore always restores the positions the slots had in the scene at that
		/// first run.
		/// </summary>
		Vector3[] m_character_gasha_default_pos = null;
		Vector3[] m_ability_gasha_default_pos = null;

		//各アニメーションの状態+音再生
		private AppMenuGashaRootComponent.eAnimState m_anim_state = AppMenuGashaRootComponent.eAnimState.None;
		
		/// <summary>
		/// Loaded from resources on the first successful result-asset load and then reused for
		/// every direction. Release drops the reference.
		/// </summary>
		UnityEngine.Object m_direction_cash = null;
		#region MonoBehaviour
		/// <summary>
		/// Requests are drained first, so a request queued during this frame's earlier updates is
		/// handled before the status switch. Only ActionAutoEnhance does work in that switch; every
		/// other status waits on callbacks.
		/// </summary>
		private void Update()
		{
			// 通信用リクエスト更新.
			this.UpdateRequest();

			switch( (AppMenuGashaRootComponent.eStatusID)m_rno0 )
			{
			case eStatusID.WaitInitialize:
				
				break;

			case eStatusID.Invalid:
				
				break;
				
			case eStatusID.WaitGetGashaList:

				break;

			case eStatusID.WaitAssetsLoad:

				break;

			case eStatusID.WaitTutorial:

				break;

			case eStatusID.Standby:

				break;

			case eStatusID.ActionBase:

				break;

			case eStatusID.ActionPopUp:

				break;

			case eStatusID.ActionDirection:

				break;

			case eStatusID.ActionGashaResult:

				break;

			case eStatusID.ActionAutoEnhance:

				// Polls the enhancement each frame. Once it has ended, the status changes to
				// ActionPopUp before the popup is shown, so this branch does not run again on the
				// next frame; without a bonus it goes straight to OnBonusCheckEnd.
				if (m_auto_enhance.IsPlayEnd())
				{
					// A bonus exists only when the outer list is non-empty and its first inner
					// list is non-empty. The same test appears in OnSelBackEnd, and both paths
					// build the text from only that first inner list.
					if(m_gashaResult_req != null && m_gashaResult_req.GetBonusResult() != null && m_gashaResult_req.GetBonusResult().Count > 0
					   && m_gashaResult_req.GetBonusResult()[0].Count > 0)
					{
						SetRno((int)eStatusID.ActionPopUp);
						string msg = AppLocalize.GetInstance().GetMsg(5101);
						msg += CreateBonusText(m_gashaResult_req.GetBonusResult());
						AppMessageBox.ShowOK(string.Empty, msg, new AppMessageBox.stButton(OnBonusCheckEnd, AppMessageBox.stButton.eType.OK), new AppMessageBox.stBoxState("ScaleStart", true));
					}
					else
					{
						OnBonusCheckEnd();
					}
				}
				break;

			case eStatusID.MenuEnd:

				break;


			default:
				break;
			}

			// Both animators advance every frame, whatever the tab or status. Skipping this would
			// freeze the carousel clips started by MoveUp and MoveDown.
			CHARACTER_GASHA_LIST.Execution();
			ABILITY_GASHA_LIST.Execution();

			//各アニメーションの状態+音再生
			switch( m_anim_state )
			{
			case eAnimState.None:
				// None appears after ChangeTab and becomes Idling one frame later. ResetItem also
				// turns None into Idling at once unless the state is DontMove.
				m_anim_state = eAnimState.Idling;
				break;
			case eAnimState.Idling:
				break;
			case eAnimState.Move:
				// By the time this runs, MoveUp or MoveDown has already moved
				// m_sel_gasha_item_index to the new slot, so the item moved here is the newly
				// selected one. It returns to Idling when the list clip ends.
				switch(m_gasha_tab_index){
				case 0:	//キャラガシャ
					CHARACTER_GASHA_ITEM[m_sel_gasha_item_index].ItemMove();
					if (CHARACTER_GASHA_LIST.IsPlayEnd()) 
					{
						CHARACTER_GASHA_ITEM[m_sel_gasha_item_index].ItemMoveEnd();
						m_anim_state = eAnimState.Idling;
					}
					break;
				case 1:	//装備ガシャ
					ABILITY_GASHA_ITEM[m_sel_gasha_item_index].ItemMove();
					if (ABILITY_GASHA_LIST.IsPlayEnd()) 
					{
						ABILITY_GASHA_ITEM[m_sel_gasha_item_index].ItemMoveEnd();
						m_anim_state = eAnimState.Idling;
					}
					break;
				}
				break;
			}
		}

		/// <summary>
		/// Builds one line per bonus entry of the first draw group, each starting with a newline.
		/// For entries Diamond 50 and Gold 1000 the result is "\n" + message 943 formatted with 50
		/// + "\n" + message 944 formatted with 1000. Returns an empty string for a null or empty
		/// list.
		/// </summary>
		private string CreateBonusText(List<List<AppGashaExecuteBonusResultData>> item)
		{
			string text = string.Empty;
			if (item != null && item.Count > 0)
			{
				// Only item[0] is read. Entries whose kind matches none of the branches below add
				// nothing, not even a newline.
				for (int bonus_num = 0; bonus_num < item[0].Count; bonus_num++)
				{
					if (item[0][bonus_num].GetAdditionalItemType() == (int)AppDataConst.eItemKind.Diamond)
					{
						text += "\n";
						text += string.Format(AppLocalize.GetInstance().GetMsg(943), item[0][bonus_num].GetAdditionalItemAmount());
					}
					else if (item[0][bonus_num].GetAdditionalItemType() == (int)AppDataConst.eItemKind.CapItem)
					{
						text += "\n";
						// Kinds that need a name look up master data by the target ID and dispose
						// it right after reading the name. The same pattern is used for Unit,
						// Ability and Piece.
						AppItemMasterData itemItemData = AppDataUtil.QueryItemMasterData(item[0][bonus_num].GetAddTargetId());
						text += string.Format(AppLocalize.GetInstance().GetMsg(955), itemItemData.GetName(), item[0][bonus_num].GetAdditionalItemAmount());
						AppDataUtil.DisposeData(itemItemData);
					}
					else if (item[0][bonus_num].GetAdditionalItemType() == (int)AppDataConst.eItemKind.FriendPoint)
					{
						text += "\n";
						text += string.Format(AppLocalize.GetInstance().GetMsg(946), item[0][bonus_num].GetAdditionalItemAmount());
					}
					else if (item[0][bonus_num].GetAdditionalItemType() == (int)AppDataConst.eItemKind.PoolExp)
					{
						text += "\n";
						text += string.Format(AppLocalize.GetInstance().GetMsg(945), item[0][bonus_num].GetAdditionalItemAmount());
					}
					else if (item[0][bonus_num].GetAdditionalItemType() == (int)AppDataConst.eItemKind.Gold)
					{
						text += "\n";
						text += string.Format(AppLocalize.GetInstance().GetMsg(944), item[0][bonus_num].GetAdditionalItemAmount());
					}
					else if (item[0][bonus_num].GetAdditionalItemType() == (int)AppDataConst.eItemKind.Unit)
					{
						text += "\n";
						AppUnitMasterData itemUnitData = AppDataUtil.QueryUnitMasterData(item[0][bonus_num].GetAddTargetId());
						text += string.Format(AppLocalize.GetInstance().GetMsg(953), itemUnitData.GetName(), item[0][bonus_num].GetAdditionalItemAmount());
						AppDataUtil.DisposeData(itemUnitData);
					}
					else if (item[0][bonus_num].GetAdditionalItemType() == (int)AppDataConst.eItemKind.Ability)
					{
						text += "\n";
						AppAbilityMasterData itemAbilityData = AppDataUtil.QueryAbilityMasterData(item[0][bonus_num].GetAddTargetId());
						text += string.Format(AppLocalize.GetInstance().GetMsg(954), itemAbilityData.GetName(), item[0][bonus_num].GetAdditionalItemAmount());
						AppDataUtil.DisposeData(itemAbilityData);
					}
					else if (item[0][bonus_num].GetAdditionalItemType() == (int)AppDataConst.eItemKind.Piece)
					{
						text += "\n";
						AppPieceMasterData itemPieceData = AppDataUtil.QueryPieceMasterData(item[0][bonus_num].GetAddTargetId());
						text += string.Format(AppLocalize.GetInstance().GetMsg(956), itemPieceData.GetName(), item[0][bonus_num].GetAdditionalItemAmount());
						AppDataUtil.DisposeData(itemPieceData);
					}
				}
			}
			return text;
		}
		#endregion MonoBehaviour
		
		/**
		 * 破棄
		 */
		public override void OnDestroy()
		{
			base.OnDestroy();
		}
		
		/// <summary>
		/// Returns the component to the state InitFirst expects. The flags, status and menu status
		/// are reset first, and the InitFirst guards check exactly these three.
		/// </summary>
		public void Release()
		{
			m_isFirstInit = 0;
			m_isInitialized = false;
			SetRno((int)eStatusID.Invalid);
			SetMenuStatusID(AppMonoBehaviourBaseMenuBaseExtend.eMenuStatusID.Invalid);

			//ビジネスパネル
			aeGameObject.SetActive(BUSINESS_PANEL, false);
			aeGameObject.SetActive(GASHA_MENU_PANEL, false);

			// Pairs with RegistFlickCallback in InitFirst. Without this, OnFlick would keep
			// receiving input after the menu closes.
			AppMenuInput.Instance().ReleaseFlickCallback();

			DeleteButtonEventGroup();

			if(CHARACTER_GASHA_LIST != null){
				// Skip ends any running carousel clip before ResetItem puts the slots back at
				// their captured positions.
				CHARACTER_GASHA_LIST.Skip();
			}
			if(ABILITY_GASHA_LIST != null){
				ABILITY_GASHA_LIST.Skip();
			}
			ResetItem();

			// カウンタークリア
			if (AppCounterReport.Instance().IsExistGroup(REQUEST_NAME)) {
				AppCounterReport.Instance().DeleteGroup(REQUEST_NAME);
			}
			if (AppCounterReport.Instance().IsExistGroup(REQUEST_GET_GASHA)) {
				AppCounterReport.Instance().DeleteGroup(REQUEST_GET_GASHA);
			}

			if (m_shop_com != null)
			{
				m_shop_com.Release();
				m_shop_com = null;
			}
			
			if (m_shop_obj != null)
			{
				// The shop object came from the shared cache in InitShop, so it is handed back
				// there rather than destroyed here.
				AppShareCacheObject.Instance().DeleteObject(m_shop_obj);
				m_shop_obj = null;
			}

			if (m_gashaList_req != null)
			{
				m_gashaList_req.Dispose();
				m_gashaList_req = null;
			}

			if (m_gashaResult_req != null)
			{
				m_gashaResult_req.Dispose();
				m_gashaResult_req = null;
			}

			if(GASHA_RESULT != null)
			{
				GASHA_RESULT.Release();
			}

			// Each info entry is cleared before the array reference is dropped;
			// RequestGetGashaList does the same before a new fetch.
			if (m_character_gasha_info != null)
			{
				for (int num = 0; num < m_character_gasha_info.Length; num++)
				{
					m_character_gasha_info[num].Clear();
				}
				m_character_gasha_info = null;
			}

			if (m_ability_gasha_info != null)
			{
				for (int num = 0; num < m_ability_gasha_info.Length; num++)
				{
					m_ability_gasha_info[num].Clear();
				}
				m_ability_gasha_info = null;
			}

			if (m_auto_enhance != null)
			{
				m_auto_enhance.Dispose();
				m_auto_enhance = null;
			}

			if(m_selGashaButton != null){
				m_selGashaButton = null;
			}

			// This returns to the character tab, but the next InitFirst overwrites the index from
			// the caller's selected_tab_index anyway.
			m_gasha_tab_index = 0;

			//パラメータ系クリア
			m_setting_info.Clear();

			// The draw-direction and auto-enhance singletons are released only if an instance
			// exists, so Release can run before any draw has been made.
			if (AppModuleGimmickGashaComponent.IsExistInstance())
			{
				AppModuleGimmickGashaComponent.GetInstance().Release();
			}

			if (AppModuleGimmickAutoEnhanceComponent.IsExistInstance())
			{
				AppModuleGimmickAutoEnhanceComponent.GetInstance().Release();
			}

			if (m_direction_cash != null)
			{
				m_direction_cash = null;
			}
		}
		
		/// <summary>
		/// Reads queued requests for REQUEST_NAME into tData and dispatches them by req_id. The
		/// while loop handles every queued request in a single call.
		/// </summary>
		void UpdateRequest()
		{
			AppRequestInfoFactory.stRequestInfo tData = new AppRequestInfoFactory.stRequestInfo();

			while (AppRequestInfo.Instance().Get(REQUEST_NAME, ref tData))
			{
				AppMenuGashaRootComponent.eRequestID reqId = (AppMenuGashaRootComponent.eRequestID)tData.detail.req_id;

				switch (reqId)
				{
					// 初回初期化
				case AppMenuGashaRootComponent.eRequestID.InitFirst:
					// 初回
					this.InitFirst(tData.detail.data);
					break;
					// メニュー表示リクエスト.
				case AppMenuGashaRootComponent.eRequestID.Initialize:
					this.Initialize(tData.detail.data);
					break;
					// メニュー終了リクエスト.
				case AppMenuGashaRootComponent.eRequestID.BackMenu:
					break;
				}
			}
		}

		/*
		 * 初回初期化.
		 * */
		public override void InitFirst(System.Object data = null)
		{
			// InitFirst runs once between Releases. The m_isInitialized check and the
			// Invalid-status check both block a second call, so a menu reopened without Release
			// keeps its old setup.
			if(m_isInitialized)
			{
				return;
			}

			if (m_rno0 != (int)eStatusID.Invalid)
			{
				return;
			}
			//初期設定情報
			m_setting_info.Set((stSettingInfo)data);

			// data must be a boxed stSettingInfo. Unboxing null in the Set call above throws
			// NullReferenceException, and any other type throws InvalidCastException.
			m_gasha_tab_index = (int)m_setting_info.selected_tab_index;

			//ボタンイベント初期化
			this.InitButtonEvent();

			//フリック初期化
			AppMenuInput.Instance().RegistFlickCallback(OnFlick);

			m_sel_gasha_data_index = 0;
			m_sel_gasha_item_index = 1;	//初期選択アイテムは真ん中の位置.
			// アイテムの初期位置取得.
			if (m_character_gasha_default_pos == null)
			{
				// Positions are captured before anything moves the slots, and only once (see the
				// field comment). The array lengths follow the serialized slot arrays.
				m_character_gasha_default_pos = new Vector3[CHARACTER_GASHA_ITEM.Length];
				for (int cnt = 0; cnt < m_character_gasha_default_pos.Length; ++cnt)
				{
					m_character_gasha_default_pos[cnt] = aeGameObject.GetLocalPosition(CHARACTER_GASHA_ITEM[cnt].gameObject);
				}
			}
			if (m_ability_gasha_default_pos == null)
			{
				m_ability_gasha_default_pos = new Vector3[ABILITY_GASHA_ITEM.Length];
				for (int cnt = 0; cnt < m_ability_gasha_default_pos.Length; ++cnt)
				{
					m_ability_gasha_default_pos[cnt] = aeGameObject.GetLocalPosition(ABILITY_GASHA_ITEM[cnt].gameObject);
				}
			}
			GASHA_RESULT.InitFirst();
			
			//ビジネス初期化
			InitBusinessText();
			
			//カウンター組み込み
			AppCounterReport.Instance().CreateGroup(REQUEST_NAME, OnEndAssetsLoad, 0);
			AppCounterReport.Instance().CreateGroup(REQUEST_GET_GASHA, OnEndGashaItemAssetsLoad, 0);

			// Standby is the status Initialize requires. Until it is set, an Initialize request is
			// ignored.
			SetRno((int)eStatusID.Standby);
			SetMenuStatusID(AppMonoBehaviourBaseMenuBaseExtend.eMenuStatusID.Standby);

			// The menus stay hidden until InitializeAssetsComp shows the panel and ChangeTab
			// activates one of the tab menus.
			GASHA_MENU_PANEL.SetActive(false);
			CHARACTER_GASHA_MENU.SetActive(false);
			ABILITY_GASHA_MENU.SetActive(false);
			GASHA_RESULT.SetDefault();

			// Ends InitFirst by notifying the owner through standbyPrg.
			this.OnStandbyMenu();
		}

		//ビジネステキスト初期化
		private bool InitBusinessText()
		{
			// Fills the business label, then fits its collider to the laid-out text so the scroll
			// view's touch area follows the number of lines.
			string text = AppLocalize.GetInstance().GetMsg(1236);
			BUSINESS_TEXT.text = text;
			
			// 箱を改行位置によって変動するように
			BoxCollider col = BUSINESS_TEXT.gameObject.GetComponent<BoxCollider>();
			if(col != null)
			{
				// For a label 400 wide and 800 high, the size is (400, 800, 0) and the center is
				// (200, -400, 0). The box then spans from the label's local origin to the right
				// and downward.
				col.size = new Vector3(BUSINESS_TEXT.width, BUSINESS_TEXT.height, 0.0f);
				col.center = new Vector3(BUSINESS_TEXT.width / 2f, -(BUSINESS_TEXT.height / 2f), 0.0f);
			}
			BUSINESS_PANEL.SetActive(false);

			return true;
		}

		/*
		 * 初期化.
		 * */
		public override void Initialize(System.Object data = null, cCallbackInfo callback = null )
		{
			// Requires Standby. It is reached both from the request queue and from
			// OnBonusCheckEnd, which sets Standby right before calling it.
			if(m_rno0 != (int)eStatusID.Standby){
				return;
			}

			InitGlobalMenuInfo();
			
			GASHA_MENU_PANEL.SetActive(false);

			AppBatchSettingComponent batch_setting = BATCH.GetComponent<AppBatchSettingComponent>();
			if(batch_setting != null)
			{
				//無料ガシャのデフォルト回転数の設定
				AppGashaMasterData gashaMasterData = AppDataUtil.QueryGashaMasterData(AppApplicationManager.DEFAULT_FRIEND_GASHA_ID);
				// Integer division: 1000 friend points with a consumption of 200 gives a count of
				// 5, and 150 points gives 0.
				batch_setting.SetCount(AppApplicationManager.GetUserDataInstance().GetFriendPoint() / gashaMasterData.GetConsumptionAmount());
				AppDataUtil.DisposeData(gashaMasterData);
			}

			SetMenuStatusID(AppMonoBehaviourBaseMenuBaseExtend.eMenuStatusID.Active);
			// OnInitializeEnd has already moved the status past Standby, to WaitGetGashaList or
			// WaitTutorial, so a repeated Initialize request arriving now is ignored.
			this.OnInitializeEnd();
			m_isInitialized = true;
		}
		
		/**
		 * ボタンイベント初期化.
		 */
		public void InitButtonEvent()
		{
			// The group is created only if its priority is not yet registered. OnSelectButton is
			// its handler, and DeleteButtonEventGroup removes it.
			if (!AppButtonEventManager.Instance().IsRegistGroupPri((int)AppBtnEventGpPri.ePri.GashaBase))
			{
				AppButtonEventManager.Instance().CreateGroup((int)AppBtnEventGpPri.ePri.GashaBase, this.OnSelectButton, null, 0.6f);
			}
			TAB_GROUP.InitializeButtonEventGroup ();

			if( PURCHASE_DIAMOND_BUTTON != null )
			{
				AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.GashaBase, (int)eButtonID.PurchaseDiamondButton, PURCHASE_DIAMOND_BUTTON);
			}

			if( BUSINESS_BUTTON != null )
			{
				AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.GashaBase, (int)eButtonID.Business, BUSINESS_BUTTON);
			}

			if( BUSINESS_CLOSE_BUTTON != null )
			{
				AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.GashaBase, (int)eButtonID.BusinessClose, BUSINESS_CLOSE_BUTTON);
			}

			for (int num = 0; num < CHARACTER_GASHA_ITEM.Length; num++)
			{
				// Each slot registers its own buttons from a base ID spaced 7 apart.
				// OnSelectButton does not decode these IDs; it finds the item through the
				// GameObject instead.
				CHARACTER_GASHA_ITEM[num].RegistButton((int)AppBtnEventGpPri.ePri.GashaBase, (int)eButtonID.Character + (num * 7));
			}

			for (int num = 0; num < ABILITY_GASHA_ITEM.Length; num++)
			{
				ABILITY_GASHA_ITEM[num].RegistButton((int)AppBtnEventGpPri.ePri.GashaBase, (int)eButtonID.Ability + (num * 7));
			}
		}
		
		/**
		 * ボタンイベント削除.
		 */
		public void DeleteButtonEventGroup()
		{
			// Removes the group and the tab group's buttons; InitButtonEvent registers both again.
			AppButtonEventManager.Instance().DeleteGroup((int)AppBtnEventGpPri.ePri.GashaBase);

			TAB_GROUP.DeleteButtonEventGroup ();
		}
		
		// アセットロード終了後の初期化
		private void InitializeAssetsComp()
		{
			// Runs once every banner has loaded. Setting ActionBase last means no flick or tap is
			// accepted until the tab group has been set up.
			GASHA_MENU_PANEL.SetActive(true);

			AppModuleTabGroup.stSettingInfo setting = new AppModuleTabGroup.stSettingInfo ();
			setting.first_select_index = m_gasha_tab_index;
			setting.call_back_select = null;
			setting.call_back_change = this.ChangeTab;
			setting.call_back_error = null;
			TAB_GROUP.Initialize (setting);

			SetRno( (int)eStatusID.ActionBase );
		}

		//ガシャ情報＋ガシャアイテムロード終了後の初期化
		private void InitializeGashaItemAssetsComp()
		{
			// Runs after the result assets load. It hides the global menu, moves to
			// ActionDirection and hands the owner a transition before building the direction data.
			GlobalMenu.AppGlobalMenu.Instance().HideAllForce();
			SetRno((int)eStatusID.ActionDirection);
			GASHA_MENU_PANEL.SetActive(false);

			if (m_setting_info.transPrg != null)
			{
				m_setting_info.transPrg(null);
			}

			switch((AppDataConst.eGashaCatGainitem) m_selGashaInfo.catItem)
			{
			case AppDataConst.eGashaCatGainitem.Unit:
				//演出準備
				AppModuleGimmickGashaComponent.stUnitGashaInfo unitData = new AppModuleGimmickGashaComponent.stUnitGashaInfo();
				// The mode is Tutorial only when the selected gasha's family is Tutorial; every
				// other family plays as General.
				unitData.mode = m_selGashaInfo.catFamily == (int)AppDataConst.eGashaCatFamily.Tutorial ? (int)AppDataConst.eGasha_Type.Tutorial : (int)AppDataConst.eGasha_Type.General;
				// One entry per drawn item. Entry cnt combines assetInfo[cnt], unitInfo[cnt] and
				// voiceAssetInfo[cnt], which RequestGashaItemAssetsLoad and
				// PrepareGetGashaUnitSettings fill with the same index.
				unitData.list = new AppModuleGimmickGashaComponent.stUnitInfo[m_gashaItemInfo.itemCount];
				for (int cnt = 0; cnt < unitData.list.Length; cnt++)
				{
					unitData.list[cnt] = new AppModuleGimmickGashaComponent.stUnitInfo();
					unitData.list[cnt].atlas = ((GameObject)m_gashaItemInfo.assetInfo[cnt].data).GetComponent<UIAtlas>();
					unitData.list[cnt].unit_data = m_gashaItemInfo.unitInfo[cnt];
					unitData.list[cnt].voice_data = (aeSound.aeSoundData)m_gashaItemInfo.voiceAssetInfo[cnt].data;
				}
				unitData.func_end = OnDirectionEnd;
				// OnDirectionEnd is stored as func_end, and the cached prefab loaded during the
				// asset callbacks is passed in. For a catItem other than Unit or Ability nothing
				// is prepared.
				AppModuleGimmickGashaComponent.GetInstance().Prepare(unitData, (GameObject)m_direction_cash);
				
				break;
			case AppDataConst.eGashaCatGainitem.Ability:
				//演出準備
				AppModuleGimmickGashaComponent.stAbilityGashaInfo abilityData = new AppModuleGimmickGashaComponent.stAbilityGashaInfo();
				abilityData.mode = m_selGashaInfo.catFamily == (int)AppDataConst.eGashaCatFamily.Tutorial ? (int)AppDataConst.eGasha_Type.Tutorial : (int)AppDataConst.eGasha_Type.General;
				abilityData.list = new AppModuleGimmickGashaComponent.stAbilityInfo[m_gashaItemInfo.itemCount];
				for (int cnt = 0; cnt < abilityData.list.Length; cnt++)
				{
					abilityData.list[cnt] = new AppModuleGimmickGashaComponent.stAbilityInfo();
					abilityData.list[cnt].atlas = ((GameObject)m_gashaItemInfo.assetInfo[cnt].data).GetComponent<UIAtlas>();
					abilityData.list[cnt].ability_data = m_gashaItemInfo.abilityInfo[cnt];
				}
				abilityData.func_end = OnDirectionEnd;
				AppModuleGimmickGashaComponent.GetInstance().Prepare(abilityData, (GameObject)m_direction_cash);
				break;
			}
		}

		/// <summary>
		/// Puts the selection back at data 0 in slot 1 and returns every slot to its captured
		/// position. Slots beyond the captured count, or null slots, are skipped.
		/// </summary>
		private void ResetItem()
		{
			m_sel_gasha_data_index = 0;
			m_sel_gasha_item_index = 1;	//初期選択アイテムは真ん中の位置.
			
			// DontMove survives a reset, and every other state becomes Idling. That is why the
			// None set in ChangeTab does not last.
			m_anim_state = (m_anim_state == eAnimState.DontMove)?eAnimState.DontMove:eAnimState.Idling;

			if (m_character_gasha_default_pos != null
			    && CHARACTER_GASHA_ITEM != null)
			{
				for (int cnt = 0; cnt < m_character_gasha_default_pos.Length; ++cnt)
				{
					if (CHARACTER_GASHA_ITEM.Length > cnt
				        && CHARACTER_GASHA_ITEM[cnt] != null)
					{
						aeGameObject.SetLocalPosition(CHARACTER_GASHA_ITEM[cnt].gameObject, m_character_gasha_default_pos[cnt]);
						CHARACTER_GASHA_ITEM[cnt].AdReset();
					}
				}
			}
			
			if (m_ability_gasha_default_pos != null
			    && ABILITY_GASHA_ITEM != null)
			{
				for (int cnt = 0; cnt < m_ability_gasha_default_pos.Length; ++cnt)
				{
					if (ABILITY_GASHA_ITEM.Length > cnt
				        && ABILITY_GASHA_ITEM[cnt] != null)
					{
						aeGameObject.SetLocalPosition(ABILITY_GASHA_ITEM[cnt].gameObject, m_ability_gasha_default_pos[cnt]);
						ABILITY_GASHA_ITEM[cnt].AdReset();
					}
				}
			}
		}

		//矢印初期化
		private void InitArrow()
		{
			
		}

		//ウエブビュー初期化
		private bool InitWebView(string url)
		{
			// The same handler serves both end and cancel, so either way the owner gets backEndPrg
			// and the status returns to ActionBase.
			AppMenuWebViewWindowComponent.stSettingInfo setInfo = new AppMenuWebViewWindowComponent.stSettingInfo();
			setInfo.end_prg = OnEndWebView;
			setInfo.cancel_prg = OnEndWebView;
			// Only a path or relative URL is expected here. The domain comes from
			// AppModuleConstHelper and is prefixed unchanged.
			setInfo.url = AppModuleConstHelper.GetWebViewDomain() + url;

			if (m_setting_info.transPrg != null)
			{
				m_setting_info.transPrg(null);
			}
			// While the status is ActionWebview, taps and flicks are ignored until OnEndWebView.
			SetRno((int)eStatusID.ActionWebview);
			AppMenuWebViewWindowComponent.GetInstance().Show(setInfo);

			return true;
		}
		
		//Webview終了
		private void OnEndWebView()
		{
			if (m_setting_info.backEndPrg != null)
			{
				m_setting_info.backEndPrg(null);
			}

			SetRno((int)eStatusID.ActionBase);
		}

		//ガシャタブの処理
		private void ChangeTab(int tab_index)
		{
			// The callback the tab group calls when the tab changes. It picks the background,
			// shows one menu, resets the slots and refills every slot from the current selection.
			m_gasha_tab_index = tab_index;

			switch(tab_index){
			case (int)eTabMode.Character: // キャラクタータブ.
				// With zero or one gasha, scrolling is locked by DontMove. Otherwise None is set,
				// and ResetItem below turns it into Idling.
				if(m_character_gasha_info.Length <= 1)
				{
					m_anim_state = AppMenuGashaRootComponent.eAnimState.DontMove;
				}
				else
				{
					m_anim_state = AppMenuGashaRootComponent.eAnimState.None;
				}

				//キャラガシャのバナー表示
				AppBGComponent.SetInActiveBg(AppBGComponent.eBgId.GashaUnit);
				AppBGComponent.ChangeActiveBg();

				ABILITY_GASHA_MENU.SetActive(false);
				CHARACTER_GASHA_MENU.SetActive(true);
				// ResetItem must run before the fill so that the fill starts from data 0 in slot
				// 1.
				ResetItem();
				
				// The carousel is filled starting one before the selection, so that the selected
				// data lands in the selected slot. The third argument to InitItem is true for slot
				// 1, false for slot 0, and for the other slots true only when there is more than
				// one entry. A tab with no gashas fills no slot.
				if(m_character_gasha_info.Length > 0)
				{
					// With 3 slots and 5 gashas, the data index becomes CountDown(0,1,5) = 4 and
					// the slot index becomes CountDown(1,1,3) = 0. The loop then puts data 4 in
					// slot 0, data 0 in slot 1 and data 1 in slot 2.
					int character_data_index = CountDown(m_sel_gasha_data_index, 1, m_character_gasha_info.Length);
					int character_item_index = CountDown(m_sel_gasha_item_index, 1, CHARACTER_GASHA_ITEM.Length);
					for(int cnt = 0; cnt < CHARACTER_GASHA_ITEM.Length; cnt++)
					{
						int data_index = CountUp(character_data_index, cnt, m_character_gasha_info.Length);
						int item_index = CountUp(character_item_index, cnt, CHARACTER_GASHA_ITEM.Length);
						AppMenuGashaItem.sSettingInfo character_setting = new AppMenuGashaItem.sSettingInfo();
						character_setting.gashaInfo = m_character_gasha_info[data_index];
						character_setting.camera = m_setting_info.camera;
						CHARACTER_GASHA_ITEM[item_index].InitItem(character_setting, (item_index == 1)?true:(item_index != 0 && m_character_gasha_info.Length > 1));
					}
				}

				//ビジネスボタン
				BUSINESS_BUTTON.SetActive(true);

				break;
			case (int)eTabMode.Ability: // 装備タブ.
				if(m_ability_gasha_info.Length <= 1)
				{
					m_anim_state = AppMenuGashaRootComponent.eAnimState.DontMove;
				}
				else
				{
					m_anim_state = AppMenuGashaRootComponent.eAnimState.None;
				}

				//装備ガシャのバナー表示
				AppBGComponent.SetInActiveBg(AppBGComponent.eBgId.GashaAbi);
				AppBGComponent.ChangeActiveBg();

				CHARACTER_GASHA_MENU.SetActive(false);
				ABILITY_GASHA_MENU.SetActive(true);
				ResetItem();

				if(m_ability_gasha_info.Length > 0)
				{
					int ability_data_index = CountDown(m_sel_gasha_data_index, 1, m_ability_gasha_info.Length);
					int ability_item_index = CountDown(m_sel_gasha_item_index, 1, ABILITY_GASHA_ITEM.Length);
					for(int cnt = 0; cnt < ABILITY_GASHA_ITEM.Length; cnt++)
					{
						int data_index = CountUp(ability_data_index, cnt, m_ability_gasha_info.Length);
						int item_index = CountUp(ability_item_index, cnt, ABILITY_GASHA_ITEM.Length);
						AppMenuGashaItem.sSettingInfo ability_setting = new AppMenuGashaItem.sSettingInfo();
						ability_setting.gashaInfo = m_ability_gasha_info[data_index];
						ability_setting.camera = m_setting_info.camera;
						ABILITY_GASHA_ITEM[item_index].InitItem(ability_setting, (item_index == 1)?true:(item_index != 0 && m_ability_gasha_info.Length > 1));
					}
				}

				//ビジネスボタン
				BUSINESS_BUTTON.SetActive(false);

				break;
			}
		}

		/// <summary>
		/// Public so it can serve as the back-key callback registered when the panel opens. Outside
		/// WaitBusiness it does nothing, so a stale back-key call has no effect.
		/// </summary>
		public void BusinessClose()
		{
			//ビジネスパネル表示中のみ閉じる.
			if( m_rno0 != (int)eStatusID.WaitBusiness )
			{
				return;
			}

			SetRno((int)eStatusID.ActionBase);
			// Removes the Popup back-key callback added in OnSelectButton, so the back key no
			// longer reaches BusinessClose.
			AppApplicationManager.ReleaseBackKeyCallback(AppBackKey.eProcessPriId.Popup);

			BUSINESS_PANEL.SetActive(false);
			if(m_setting_info.backEndPrg != null)
			{
				m_setting_info.backEndPrg();
			}
		}

		/*
		 * ボタンイベント通知.
		 */
		private void OnSelectButton( GameObject button )
		{
			if( button == null )
			{
				return;
			}

			// Checked before the ActionBase gate. The close button must work in WaitBusiness,
			// where every other button is ignored.
			if( m_rno0 == (int)eStatusID.WaitBusiness && BUSINESS_CLOSE_BUTTON.Equals( button ) )
			{
				BusinessClose();
				return;
			}

			//通信中は戻れないように.
			if( m_rno0 != (int)eStatusID.ActionBase )
			{
				return;
			}

			//ダイヤモンド購入ボタン
			if( PURCHASE_DIAMOND_BUTTON.Equals( button ) )
			{
				InitShop();
				return;
			}
			//ビジネスボタン
			else if( BUSINESS_BUTTON.Equals( button ) )
			{
				SetRno((int)eStatusID.WaitBusiness);
				if (m_setting_info.transPrg != null)
				{
					m_setting_info.transPrg(null);
				}
				BUSINESS_PANEL.SetActive(true);
				//読んだ時にスクロールが端にいては困るので初期化
				BUSINESS_TEXT_AREA.ResetPosition();
				BUSINESS_TEXT_AREA.currentMomentum = Vector3.zero;
				//ビジネス用戻るキーの設定
				AppApplicationManager.RegistBackKeyCallback(AppBackKey.eProcessPriId.Popup, BusinessClose);
				return;
			}

			// The item is found by searching up from the pressed button, so any button inside a
			// carousel item resolves to its item. The button component is present only on draw
			// buttons.
			AppMenuGashaItem item_component = button.GetComponentInParent<AppMenuGashaItem>();
			AppMenuGashaItemButtonComponent button_component = button.GetComponent<AppMenuGashaItemButtonComponent>();
			if(item_component != null)
			{
				// Set for every item button, even rate and detail links, so a later draw
				// confirmation reads the info of the item last touched.
				m_selGashaInfo = item_component.GetGashaInfo();

				switch(item_component.GetButtonID(button))
				{
				case AppMenuGashaItem.eButtonID.Ad0:
					// Opens the first shift rate's URL only when it is non-empty; otherwise the
					// press does nothing.
					if(m_selGashaInfo.gashaShiftRateData[0].GetShiftRateUrl() != null &&
					   m_selGashaInfo.gashaShiftRateData[0].GetShiftRateUrl() != string.Empty)
					{
						string tmpUrl = m_selGashaInfo.gashaShiftRateData[0].GetShiftRateUrl();
						if(m_selGashaInfo.gashaData[0].GetGashaCatClass() == (int)AppDataConst.eGashaCatClass.Stepup)
						{
							// Step-up draws get the current step count appended, using '&' when the
							// URL already has a query and '?' when it does not.
							string div = tmpUrl.IndexOf("?") == -1 ? "?step=" : "&step=";
							// "rate?id=2" with stepCount[0] = 3 becomes "rate?id=2&step=3", and
							// "rate" becomes "rate?step=3".
							tmpUrl = tmpUrl + div + m_selGashaInfo.stepCount[0].ToString();
						}
						InitWebView(tmpUrl);
					}
					break;
				case AppMenuGashaItem.eButtonID.DetailButton:
					// The detail button prefers the second URL and falls back to the first. With
					// both empty, nothing opens.
					if(m_selGashaInfo.gashaShiftRateData[0].GetShiftRateUrl2() != null &&
					   m_selGashaInfo.gashaShiftRateData[0].GetShiftRateUrl2() != string.Empty)
					{
						string tmpUrl = m_selGashaInfo.gashaShiftRateData[0].GetShiftRateUrl2();
						if(m_selGashaInfo.gashaData[0].GetGashaCatClass() == (int)AppDataConst.eGashaCatClass.Stepup)
						{
							string div = tmpUrl.IndexOf("?") == -1 ? "?step=" : "&step=";
							tmpUrl = tmpUrl + div + m_selGashaInfo.stepCount[0].ToString();
						}
						InitWebView(tmpUrl);
					}
					else if(m_selGashaInfo.gashaShiftRateData[0].GetShiftRateUrl() != null &&
					   m_selGashaInfo.gashaShiftRateData[0].GetShiftRateUrl() != string.Empty)
					{
						string tmpUrl = m_selGashaInfo.gashaShiftRateData[0].GetShiftRateUrl();
						if(m_selGashaInfo.gashaData[0].GetGashaCatClass() == (int)AppDataConst.eGashaCatClass.Stepup)
						{
							string div = tmpUrl.IndexOf("?") == -1 ? "?step=" : "&step=";
							tmpUrl = tmpUrl + div + m_selGashaInfo.stepCount[0].ToString();
						}
						InitWebView(tmpUrl);
					}
					break;
				case AppMenuGashaItem.eButtonID.Button1:
					// Button1 and Button2 run identical logic. The branch depends on the pressed
					// button's master family, and families other than diamond and friend do
					// nothing apart from setting m_selGashaButton.
					m_selGashaButton = button_component;
					switch(button_component.GetGashaMasterData().GetGashaCatFamily())
					{
					case (int)AppDataConst.eGashaCatFamily.DiamondGasha:
						// The draw count is exec value / exec num in integer division: 10 / 10
						// gives 1 and 5 / 10 gives 0. The same count scales the price shown in the
						// message.
						if(!CheckConsumeCost(m_selGashaButton.GetExecValue()/m_selGashaButton.GetGashaMasterData().GetExecNum()))
						{
							// 7 is ActionPopUp. Yes goes to the shop through OnCheckConsumeSelYes,
							// and No returns to ActionBase.
							SetRno(7);
							AppMessageBox.ShowConfirm(string.Empty, string.Format(AppLocalize.GetInstance().GetMsg(1703), button_component.GetGashaShiftRateData().GetShiftRateName(), button_component.GetGashaMasterData().GetConsumptionAmount()*(m_selGashaButton.GetExecValue()/m_selGashaButton.GetGashaMasterData().GetExecNum())),
							                          new AppMessageBox.stButton(OnCheckConsumeSelYes, AppMessageBox.stButton.eType.Yes),
							                          new AppMessageBox.stButton(OnCheckConsumeSelNo, AppMessageBox.stButton.eType.No), new AppMessageBox.stBoxState("ScaleStart", true));
						}
						else
						{
							SetRno((int)eStatusID.ActionPopUp);
							// With enough diamonds, the player still confirms. Yes continues to
							// OnSelPlayGashaYes and No restores ActionBase.
							AppMessageBox.ShowConfirm(string.Empty, string.Format(AppLocalize.GetInstance().GetMsg(1700), button_component.GetGashaMasterData().GetConsumptionAmount()*(m_selGashaButton.GetExecValue()/m_selGashaButton.GetGashaMasterData().GetExecNum()), button_component.GetGashaShiftRateData().GetShiftRateName(), m_selGashaButton.GetExecValue()),
							                          new AppMessageBox.stButton(OnSelPlayGashaYes, AppMessageBox.stButton.eType.Yes),
							                          new AppMessageBox.stButton(OnSelPlayGashaNo, AppMessageBox.stButton.eType.No), new AppMessageBox.stBoxState("ScaleStart", true));
						}
						break;
					case (int)AppDataConst.eGashaCatFamily.FriendGasha:
						// A friend-point shortage shows only an OK box that returns to ActionBase;
						// there is no shop route.
						if(!CheckConsumeCost(m_selGashaButton.GetExecValue()/m_selGashaButton.GetGashaMasterData().GetExecNum()))
						{
							SetRno((int)eStatusID.ActionPopUp);
							AppMessageBox.ShowOK(string.Empty, string.Format(AppLocalize.GetInstance().GetMsg(1705), button_component.GetGashaShiftRateData().GetShiftRateName(), button_component.GetGashaMasterData().GetConsumptionAmount()*(m_selGashaButton.GetExecValue()/m_selGashaButton.GetGashaMasterData().GetExecNum()),AppApplicationManager.GetUserDataInstance().GetFriendPoint(),AppModuleConstHelper.GetFriendPointMax()),
							                     new AppMessageBox.stButton(OnCheckConsumeSelOk, AppMessageBox.stButton.eType.OK),
							                     new AppMessageBox.stBoxState("ScaleStart", true));
						}
						else
						{
							// With enough friend points, the draw starts at once without a
							// confirmation box.
							OnSelPlayGashaYes();
						}
						break;
					}
					break;
				case AppMenuGashaItem.eButtonID.Button2:
					m_selGashaButton = button_component;
					switch(button_component.GetGashaMasterData().GetGashaCatFamily())
					{
					case (int)AppDataConst.eGashaCatFamily.DiamondGasha:
						if(!CheckConsumeCost(m_selGashaButton.GetExecValue()/m_selGashaButton.GetGashaMasterData().GetExecNum()))
						{
							SetRno(7);
							AppMessageBox.ShowConfirm(string.Empty, string.Format(AppLocalize.GetInstance().GetMsg(1703), button_component.GetGashaShiftRateData().GetShiftRateName(), button_component.GetGashaMasterData().GetConsumptionAmount()*(m_selGashaButton.GetExecValue()/m_selGashaButton.GetGashaMasterData().GetExecNum())),
							                          new AppMessageBox.stButton(OnCheckConsumeSelYes, AppMessageBox.stButton.eType.Yes),
							                          new AppMessageBox.stButton(OnCheckConsumeSelNo, AppMessageBox.stButton.eType.No), new AppMessageBox.stBoxState("ScaleStart", true));
						}
						else
						{
							SetRno((int)eStatusID.ActionPopUp);
							AppMessageBox.ShowConfirm(string.Empty, string.Format(AppLocalize.GetInstance().GetMsg(1700), button_component.GetGashaMasterData().GetConsumptionAmount()*(m_selGashaButton.GetExecValue()/m_selGashaButton.GetGashaMasterData().GetExecNum()), button_component.GetGashaShiftRateData().GetShiftRateName(), m_selGashaButton.GetExecValue()),
							                          new AppMessageBox.stButton(OnSelPlayGashaYes, AppMessageBox.stButton.eType.Yes),
							                          new AppMessageBox.stButton(OnSelPlayGashaNo, AppMessageBox.stButton.eType.No), new AppMessageBox.stBoxState("ScaleStart", true));
						}
						break;
					case (int)AppDataConst.eGashaCatFamily.FriendGasha:
						if(!CheckConsumeCost(m_selGashaButton.GetExecValue()/m_selGashaButton.GetGashaMasterData().GetExecNum()))
						{
							SetRno((int)eStatusID.ActionPopUp);
							AppMessageBox.ShowOK(string.Empty, string.Format(AppLocalize.GetInstance().GetMsg(1705), button_component.GetGashaShiftRateData().GetShiftRateName(), button_component.GetGashaMasterData().GetConsumptionAmount()*(m_selGashaButton.GetExecValue()/m_selGashaButton.GetGashaMasterData().GetExecNum()),AppApplicationManager.GetUserDataInstance().GetFriendPoint(),AppModuleConstHelper.GetFriendPointMax()),
							                     new AppMessageBox.stButton(OnCheckConsumeSelOk, AppMessageBox.stButton.eType.OK),
							                     new AppMessageBox.stBoxState("ScaleStart", true));
						}
						else
						{
							OnSelPlayGashaYes();
						}
						break;
					}
					break;
				}
			}
		}
		
		/**
		 * スタンバイ通知.
		 */
		private void OnStandbyMenu(System.Object obj = null)
		{
			// 押されていなければ
			int flgNum = 0;
			// MaxMenu is 0, so the loop body never runs, flgNum stays 0, the check below passes,
			// and standbyPrg is always called when set.
			for (int num = 0; num < (int)eMenuID.MaxMenu; num++) {
				if ((m_isFirstInit & (1 << num)) == 0) {
					break;
				}
				flgNum++;
			}
			
			if (flgNum != (int)eMenuID.MaxMenu) {
				return;
			}
			
			if(m_setting_info.standbyPrg != null)
			{
				m_setting_info.standbyPrg();
			}
		}
		
		
		/**
		 * フリック通知.
		 */
		private void OnFlick(int touch_id, float flick_time, Vector2 position, Vector2 dir, float length)
		{
			// 基本画面じゃない場合は、押せなくする
			if (m_rno0 != (int)eStatusID.ActionBase) {
				return;
			}

			// Flicks whose direction has both components under 0.5 in absolute value are ignored
			// as too weak or too diagonal.
			if(Mathf.Abs(dir.x) < 0.5f && Mathf.Abs(dir.y) < 0.5f)
			{
				return;
			}
			
			if(GlobalMenu.AppGlobalMenu.Instance().IsShowCharacterPopupWin())
			{
				return;
			}

			//ウインドウが開いてる場合は何も行わない.
			if( GlobalMenu.AppGlobalMenu.Instance().IsOpenSubMenuWindow() )
			{
				return;
			}

			// Only the stronger axis is kept. For dir (0.3, 0.8), x is zeroed and the flick counts
			// as up.
			if(Mathf.Abs(dir.y) > Mathf.Abs(dir.x))
			{
				dir.x = 0.0f;
			}
			else
			{
				dir.y = 0.0f;
			}

			// 上.
			if(dir.y > 0.0f)
			{
				// Up and down require Idling, so a flick during a running clip or under DontMove
				// is dropped. MoveUp and MoveDown check this again.
				if( m_anim_state != eAnimState.Idling )
				{
					return;
				}

				MoveUp();
			}
			// 下.
			else if(dir.y < 0.0f)
			{
				if( m_anim_state != eAnimState.Idling )
				{
					return;
				}

				MoveDown();
			}
			//右
			else if(dir.x > 0.0f)
			{
				// Left and right do not scroll the carousel. They are passed to the selected
				// slot's item, whose own handling decides what changes.
				switch(m_gasha_tab_index){
				case 0:	//キャラガシャ
					if( CHARACTER_GASHA_LIST == null )
					{
						return;
					}
					CHARACTER_GASHA_ITEM[m_sel_gasha_item_index].MoveRight();
					break;
				case 1:	//装備ガシャ
					if( ABILITY_GASHA_LIST == null )
					{
						return;
					}
					ABILITY_GASHA_ITEM[m_sel_gasha_item_index].MoveRight();
					break;
				}
			}
			//左
			else
			{
				switch(m_gasha_tab_index){
				case 0:	//キャラガシャ
					if( CHARACTER_GASHA_LIST == null )
					{
						return;
					}
					CHARACTER_GASHA_ITEM[m_sel_gasha_item_index].MoveLeft();
					break;
				case 1:	//装備ガシャ
					if( ABILITY_GASHA_LIST == null )
					{
						return;
					}
					ABILITY_GASHA_ITEM[m_sel_gasha_item_index].MoveLeft();
					break;
				}
			}
		}
		
		/***
		 * 初期化終了通知.
		 ***/
		public void OnInitializeEnd(System.Object obj = null)
		{
			//チュートリアル表示判定
			if(AppModuleTutorialHelper.IsEnd("tutorial.ftt.gasha") == true)
			{
				// The path after a finished tutorial. The status becomes WaitInitialize, the owner
				// is told through initializedPrg, and the list fetch then moves the status on to
				// WaitGetGashaList.
				SetRno((int)eStatusID.WaitInitialize);
				//ガシャ情報のリクエスト
				if (m_setting_info.initializedPrg != null)
				{
					m_setting_info.initializedPrg();
				}
				this.RequestGetGashaList();
			}
			else
			{
				//チュートリアルのロード
				LoadTutorialAsset();
			}
		}

		//ガシャ演出終了後処理
		private void OnDirectionEnd()
		{
			// Called by the direction as func_end. The result screen takes over, and its exit is
			// routed to OnSelBackEnd.
			GASHA_MENU_PANEL.SetActive(false);
			SetRno( (int)eStatusID.ActionGashaResult );

			//枠画面に移動
			GASHA_RESULT.Initialize(m_gashaItemInfo, OnSelBackEnd);
		}

		//リザルト画面の戻るを通知
		private void OnSelBackEnd(System.Object obj = null)
		{
			// Acts only in ActionGashaResult, so a second or late call from the result screen in
			// any other status is ignored.
			switch ((eStatusID)m_rno0) 
			{
			case eStatusID.ActionBase:
				break;

			case eStatusID.ActionGashaResult:
			{
				if(m_auto_enhance == null)
				{
					m_auto_enhance = new AppModuleGimmickAutoEnhance();
				}

				// 32 is only the initial capacity. One entry is added per drawn item of kind Unit
				// or Ability.
				aeList<AppModuleGimmickAutoEnhance.stItemInfo> item_list = new aeList<AppModuleGimmickAutoEnhance.stItemInfo>(32);
				for (int cnt = 0; cnt < m_gashaItemInfo.itemCount; ++cnt)
				{
					AppModuleGimmickAutoEnhance.stItemInfo item = new AppModuleGimmickAutoEnhance.stItemInfo();
					switch ((AppDataConst.eGashaCatGainitem)m_gashaItemInfo.catItem)
					{
					case AppDataConst.eGashaCatGainitem.Unit:
						item.item_id = m_gashaItemInfo.unitInfo[cnt].GetMasterData().GetId();
						item.item_type = m_gashaItemInfo.unitInfo[cnt].GetMasterData().GetItemKind();
						item.item_atlas = ((GameObject)m_gashaItemInfo.assetInfo[cnt].data).GetComponent<UIAtlas>();
						item_list.Add(item);
						break;

					case AppDataConst.eGashaCatGainitem.Ability:
						item.item_id = m_gashaItemInfo.abilityInfo[cnt].GetMasterData().GetId();
						item.item_type = m_gashaItemInfo.abilityInfo[cnt].GetMasterData().GetItemKind();
						item.item_atlas = ((GameObject)m_gashaItemInfo.assetInfo[cnt].data).GetComponent<UIAtlas>();
						item_list.Add(item);
						break;
					}
				}
				

				// When Prepare reports nothing to play, the flow skips straight to the bonus check
				// that Update would otherwise run after the enhancement ends.
				if (m_auto_enhance.Prepare(item_list))
				{
					m_auto_enhance.Play();

					SetRno((int)eStatusID.ActionAutoEnhance);
				}
				else 
				{
					if(m_gashaResult_req != null && m_gashaResult_req.GetBonusResult() != null && m_gashaResult_req.GetBonusResult().Count > 0
					   && m_gashaResult_req.GetBonusResult()[0].Count > 0)
					{
						SetRno((int)eStatusID.ActionPopUp);
						string msg = AppLocalize.GetInstance().GetMsg(5101);
						msg += CreateBonusText(m_gashaResult_req.GetBonusResult());
						AppMessageBox.ShowOK(string.Empty, msg, new AppMessageBox.stButton(OnBonusCheckEnd, AppMessageBox.stButton.eType.OK), new AppMessageBox.stBoxState("ScaleStart", true));
					}
					else
					{
						OnBonusCheckEnd();
					}
				}
			}
				break;

			default:
				break;
			}
		}

		//演出終了後
		private void OnMenuEnd(System.Object obj = null)
		{

		}

		//ガシャ回すかどうかのRnoチェック
		private bool CheckConsumeCost(int count)
		{
			// Returns true when the balance minus price times count stays at or above zero. With
			// 250 diamonds, a consumption of 300 and a count of 1, the balance would be -50, so it
			// returns false. The price comes from gashaData[0] of m_selGashaInfo, and families
			// other than diamond and friend return false.
			bool flg = false;
			switch(m_selGashaInfo.catFamily)
			{
			case (int)AppDataConst.eGashaCatFamily.DiamondGasha:
				flg = ((AppApplicationManager.GetUserDataInstance().GetDiamond() - m_selGashaInfo.gashaData[0].GetConsumptionAmount() * count) < 0) ? false: true;
				break;
			case (int)AppDataConst.eGashaCatFamily.FriendGasha:
				flg = ((AppApplicationManager.GetUserDataInstance().GetFriendPoint() - m_selGashaInfo.gashaData[0].GetConsumptionAmount() * count) < 0) ? false: true;
				break;
			}
			return flg;
		}

		//ガシャ回すかどうかのRnoチェックの後のOKボタン
		private void OnCheckConsumeSelOk()
		{
			// Closing a shortage box returns to the base screen so input is accepted again.
			SetRno((int)eStatusID.ActionBase);
		}

		//ガシャ回すかどうかのRnoチェックの後の回すボタン
		private void OnCheckConsumeSelYes()
		{
			// Yes on a diamond shortage opens the shop rather than drawing.
			InitShop();
		}

		//ガシャ回すかどうかのRnoチェックの後の回さないボタン
		private void OnCheckConsumeSelNo()
		{
			SetRno((int)eStatusID.ActionBase);
		}

		/// <summary>
		/// 数が0じゃないかぎり、下げる
		/// </summary>
		/// <returns>The down.</returns>
		/// <param name="start">Start.</param>
		/// <param name="down">Down.</param>
		/// <param name="length">Length.</param>
		private int CountDown(int start,int down,int length)
		{
			// Subtracts, then adds length until the result is non-negative. CountDown(0,1,3) gives
			// -1 and then 2; CountDown(1,2,5) gives -1 and then 4.
			int result = start - down;
			while(result < 0){
				result = length + result;
			}
			return result;
		}
		
		/// <summary>
		/// 数が最後じゃないかぎり、上げる
		/// </summary>
		/// <returns>The up.</returns>
		/// <param name="start">Start.</param>
		/// <param name="up">Up.</param>
		/// <param name="length">Length.</param>
		private int CountUp(int start,int up,int length)
		{
			// Adds, then subtracts length until the result is below it. CountUp(2,2,3) gives 4 and
			// then 1; CountUp(4,1,5) gives 5 and then 0.
			int result = start + up;
			while(result >= length){
				result = result - length;
			}
			return result;
		}

		//上に移動
		public void MoveUp()
		{
			// Scrolls one entry forward. With 3 slots, item 1 and data 0, slot 0 (the one behind)
			// is refilled with data CountUp(0,2,n) = 2, clip ChangeUp_1 plays, and the selection
			// becomes item 2 and data 1.
			switch(m_gasha_tab_index){
			case 0:	//キャラガシャ
				if( CHARACTER_GASHA_LIST == null )
				{
					return;
				}
				
				//アニメーションが始まっていなければ何もしない
				if( m_anim_state != AppMenuGashaRootComponent.eAnimState.Idling )
				{
					return;
				}
				// Stops at the last entry instead of wrapping. With 5 entries, data index 4 blocks
				// further up moves.
				if (m_sel_gasha_data_index >= m_character_gasha_info.Length - 1)
				{
					return;
				}
				aeSoundManager.GetSE().Play(aeSoundFileName.eList.SeScreenChg);

				int character_item_index = CountDown(m_sel_gasha_item_index, 1, CHARACTER_GASHA_ITEM.Length);
				int character_data_index = CountUp(m_sel_gasha_data_index, 2, m_character_gasha_info.Length);
				AppMenuGashaItem.sSettingInfo info_c = new AppMenuGashaItem.sSettingInfo();
				info_c.gashaInfo = m_character_gasha_info[character_data_index];
				info_c.camera = m_setting_info.camera;
				// The flag passed is false only when the preloaded entry is index 0.
				CHARACTER_GASHA_ITEM[character_item_index].InitItem(info_c, (character_data_index == 0)?false:true);

				// The clip name uses the slot index before the move, so each starting slot has its
				// own clip.
				CHARACTER_GASHA_LIST.RePlay("ChangeUp_" + m_sel_gasha_item_index);
				CHARACTER_GASHA_LIST.Sampling(0.0f);
				m_anim_state = AppMenuGashaRootComponent.eAnimState.Move;
				
				// The indexes advance only after the clip has started, and Update then moves the
				// item in the new selected slot until the clip ends.
				m_sel_gasha_item_index = CountUp(m_sel_gasha_item_index, 1, CHARACTER_GASHA_ITEM.Length);
				m_sel_gasha_data_index = CountUp(m_sel_gasha_data_index, 1, m_character_gasha_info.Length);
				break;

			case 1:	//装備ガシャ
				if( ABILITY_GASHA_LIST == null )
				{
					return;
				}

				//アニメーションが始まっていなければ何もしない
				if( m_anim_state != AppMenuGashaRootComponent.eAnimState.Idling )
				{
					return;
				}
				if (m_sel_gasha_data_index >= m_ability_gasha_info.Length - 1)
				{
					return;
				}
				aeSoundManager.GetSE().Play(aeSoundFileName.eList.SeScreenChg);

				int ability_item_index = CountDown(m_sel_gasha_item_index, 1, ABILITY_GASHA_ITEM.Length);
				int ability_data_index = CountUp(m_sel_gasha_data_index, 2, m_ability_gasha_info.Length);
				AppMenuGashaItem.sSettingInfo info_a = new AppMenuGashaItem.sSettingInfo();
				info_a.gashaInfo = m_ability_gasha_info[ability_data_index];
				info_a.camera = m_setting_info.camera;
				ABILITY_GASHA_ITEM[ability_item_index].InitItem(info_a, (ability_data_index == 0)?false:true);
				
				ABILITY_GASHA_LIST.RePlay("ChangeUp_" + m_sel_gasha_item_index);
				ABILITY_GASHA_LIST.Sampling(0.0f);
				m_anim_state = AppMenuGashaRootComponent.eAnimState.Move;
				
				m_sel_gasha_item_index = CountUp(m_sel_gasha_item_index, 1, ABILITY_GASHA_ITEM.Length);
				m_sel_gasha_data_index = CountUp(m_sel_gasha_data_index, 1, m_ability_gasha_info.Length);
				break;
			}
		}
		
		//下に移動
		public void MoveDown()
		{
			// Scrolls one entry back. With 3 slots, item 1, data 3 and 5 entries, slot 2 is
			// refilled with data CountDown(3,2,5) = 1, ChangeDown_1 plays, and the selection
			// becomes item 0 and data 2.
			switch(m_gasha_tab_index){
			case 0:	//キャラガシャ
				if( CHARACTER_GASHA_LIST == null )
				{
					return;
				}

				//アニメーションが始まっていなければ何もしない
				if( m_anim_state != AppMenuGashaRootComponent.eAnimState.Idling )
				{
					return;
				}
				// Stops at entry 0 without wrapping, the mirror of the end guard in MoveUp.
				if (m_sel_gasha_data_index <= 0)
				{
					return;
				}
				aeSoundManager.GetSE().Play(aeSoundFileName.eList.SeScreenChg);

				int character_item_index = CountUp(m_sel_gasha_item_index, 1, CHARACTER_GASHA_ITEM.Length);
				int character_data_index = CountDown(m_sel_gasha_data_index, 2, m_character_gasha_info.Length);
				AppMenuGashaItem.sSettingInfo info_c = new AppMenuGashaItem.sSettingInfo();
				info_c.gashaInfo = m_character_gasha_info[character_data_index];
				info_c.camera = m_setting_info.camera;
				// The flag passed is false only when the preloaded entry is the last index.
				CHARACTER_GASHA_ITEM[character_item_index].InitItem(info_c, (character_data_index == m_character_gasha_info.Length - 1)?false:true);

				CHARACTER_GASHA_LIST.RePlay("ChangeDown_" + m_sel_gasha_item_index);
				CHARACTER_GASHA_LIST.Sampling(0.0f);
				m_anim_state = AppMenuGashaRootComponent.eAnimState.Move;
				
				m_sel_gasha_item_index = CountDown(m_sel_gasha_item_index, 1, CHARACTER_GASHA_ITEM.Length);
				m_sel_gasha_data_index = CountDown(m_sel_gasha_data_index, 1, m_character_gasha_info.Length);
				break;

			case 1:	//装備ガシャ
				if( ABILITY_GASHA_LIST == null )
				{
					return;
				}

				//アニメーションが始まっていなければ何もしない
				if( m_anim_state != AppMenuGashaRootComponent.eAnimState.Idling )
				{
					return;
				}
				if (m_sel_gasha_data_index <= 0)
				{
					return;
				}
				aeSoundManager.GetSE().Play(aeSoundFileName.eList.SeScreenChg);

				int ability_item_index = CountUp(m_sel_gasha_item_index, 1, ABILITY_GASHA_ITEM.Length);
				int ability_data_index = CountDown(m_sel_gasha_data_index, 2, m_ability_gasha_info.Length);
				AppMenuGashaItem.sSettingInfo info_a = new AppMenuGashaItem.sSettingInfo();
				info_a.gashaInfo = m_ability_gasha_info[ability_data_index];
				info_a.camera = m_setting_info.camera;
				ABILITY_GASHA_ITEM[ability_item_index].InitItem(info_a, (ability_data_index == m_ability_gasha_info.Length - 1)?false:true);

				ABILITY_GASHA_LIST.RePlay("ChangeDown_" + m_sel_gasha_item_index);
				ABILITY_GASHA_LIST.Sampling(0.0f);
				m_anim_state = AppMenuGashaRootComponent.eAnimState.Move;
				
				m_sel_gasha_item_index = CountDown(m_sel_gasha_item_index, 1, ABILITY_GASHA_ITEM.Length);
				m_sel_gasha_data_index = CountDown(m_sel_gasha_data_index, 1, m_ability_gasha_info.Length);
				break;
			}
		}

		//ボーナス確認終了
		private void OnBonusCheckEnd()
		{
			// Unity's Resources.UnloadUnusedAssets frees loaded assets that nothing references any
			// more, such as result assets no longer held.
			Resources.UnloadUnusedAssets();
			
			// Standby must be set first because Initialize returns without doing anything in any
			// other status. Initialize then fetches the list and reloads the banners.
			SetRno((int)eStatusID.Standby);
			this.Initialize();
			if(m_setting_info.backEndPrg != null)
			{
				m_setting_info.backEndPrg();
			}
		}

		//ショップの初期化
		private void InitShop()
		{
			//画面の暗転
			if (m_setting_info.transPrg != null)
			{
				// The owner's transition runs before the shop opens, and OnShopEnd later answers
				// it with backEndPrg.
				m_setting_info.transPrg();
			}

			SetRno( (int)eStatusID.ActionShop );

			// プレハブが空だったらキャッシュから生成.
			if (m_shop_obj == null)
			{
				// The shop object is taken from the shared cache only the first time and then
				// reused; Release hands it back.
				m_shop_obj = AppShareCacheObject.Instance().GetMenuObject( "Prefabs/Menu/Shop/ShopMenuRoot" );

				if (m_shop_obj == null)
				{
					return;
				}

				m_shop_com = m_shop_obj.GetComponent<AppMenuModuleShop>();
			}
			
			GASHA_MENU_PANEL.SetActive(false);

			m_shop_obj.SetActive( true );

			// The shop is reset and configured with fixed camera positions, a depth and SellOnly
			// mode, then started by a request queued with these settings.
			m_shop_com.SetDefault();
			AppMenuModuleShop.sSettingInfo info = new AppMenuModuleShop.sSettingInfo ();
			info.mainCamPos = Vector3.zero;
			info.popupCamPos = new Vector3(-15000.0f, 0.0f, 0.0f);
			info.camDepth = 30;
			info.isBg = true;
			info.menuMode = AppMenuModuleShop.eMenuMode.SellOnly;
			info.standbyPrg = this.OnShopStanby;
			info.initializedPrg = this.OnShopInitialized;
			info.backEndPrg = this.OnShopBackEnd;
			info.endPrg = this.OnShopEnd;
			AppRequestInfo.Instance().Add( REQUEST_NAME, "AppMenuModuleShop", 2, info ); 
		}	
		//初期化前処理
		private void OnShopStanby( System.Object obj = null  )
		{
			
		}
		//初期化終了
		private void OnShopInitialized( System.Object obj = null  )
		{
		}
		//端末戻るボタンの処理
		private void OnShopBackEnd( System.Object obj = null  )
		{
			
		}
		//終了時処理
		private void OnShopEnd( System.Object obj = null  )
		{
			// Passed to the shop as endPrg. It shows the gasha panel again, hides the shop,
			// returns to ActionBase and refreshes the global menu before notifying the owner.
			GASHA_MENU_PANEL.SetActive( true );
			m_shop_obj.SetActive(false);
			SetRno( (int)eStatusID.ActionBase );
			
			InitGlobalMenuInfo();
			
			if( m_setting_info.backEndPrg != null )
			{
				m_setting_info.backEndPrg();
			}
		}

		/*
		 * ガシャ一覧リクエストを発行
		 */
		private void RequestGetGashaList()
		{
			// Shows the HTTP filter, which OnGetGashaListComp hides. Clearing both info arrays
			// first means RequestAssetsLoad cannot run on old data.
			GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);
			if (m_character_gasha_info != null)
			{
				for (int num = 0; num < m_character_gasha_info.Length; num++)
				{
					m_character_gasha_info[num].Clear();
				}
				m_character_gasha_info = null;
			}

			if (m_ability_gasha_info != null)
			{
				for (int num = 0; num < m_ability_gasha_info.Length; num++)
				{
					m_ability_gasha_info[num].Clear();
				}
				m_ability_gasha_info = null;
			}
			
			SetRno( (int)eStatusID.WaitGetGashaList );

			if( m_gashaList_req == null )
			{
				m_gashaList_req = new AppGashaListRequest();
			}

			// The sequencer's ID is kept in m_rno1, and the completion callback uses it to read
			// the result. A draw request overwrites the same field.
			m_rno1 = AppMenuReqHttpSequencer.Instance().Request( m_gashaList_req, AppHttpSequencer.eSequenceType.Default, OnGetGashaListComp );
		}

		private void OnGetGashaListComp()
		{
			// On error, the common title-return code changes room at once; any other code shows a
			// popup whose OK also goes to the title.
			GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);
			//ここでエラー処理.
			AppMenuReqHttpSequencer.sReqInfo data;
			AppMenuReqHttpSequencer.Instance().GetRequestInfo(m_rno1, out data);
			if(data.httpInfo.httpSeq.IsError())
			{
				if( CheckCommonErrorCode( data ) )	return;
				CommonErrorPopUp( data );
			}
			else
			{
				// The response is grouped in two passes. The first pass makes one info per base
				// record, meaning a record whose ID equals its view group ID. The second pass
				// appends every other record to the base with the matching ID.
				aeList<stGashaInfo> characterGashaList = new aeList<stGashaInfo>(32);
				aeList<stGashaInfo> abilityGashaList = new aeList<stGashaInfo>(32);
				//1周目
				//ShiftRateTypeが0の物をガシャの情報として登録
				for(int cnt = 0; cnt < m_gashaList_req.GetResult().Count; cnt++)
				{
					//チュートリアルガシャは一旦除外
					if(m_gashaList_req.GetResult()[cnt].GetMasterData().GetId() == AppApplicationManager.TUTORIAL_GASHA_ID)
					{
						continue;
					}

					
					//シフトレートレコードが0の物だけ(ベースガシャだけ処理)
					if(m_gashaList_req.GetResult()[cnt].GetMasterData().GetId() != m_gashaList_req.GetResult()[cnt].GetMasterData().GetGashaViewgroupId())
					{
						continue;
					}

					// Every info holds five parallel lists. Index k of gashaData,
					// gashaShiftRateData, shiftRateFlag, stepCount and maxStep all describe the
					// same record, and index 0 is the base.
					stGashaInfo info = new stGashaInfo();
					info.gashaData = new List<AppGashaMasterData>();
					info.gashaShiftRateData = new List<AppGashaMasterShiftRateData>();
					info.shiftRateFlag = new List<int>();
					info.stepCount = new List<int>();
					info.maxStep = new List<int>();
					info.shiftRateFlag.Add(m_gashaList_req.GetResult()[cnt].GetShiftRateFlag());
					info.gashaData.Add(m_gashaList_req.GetResult()[cnt].GetMasterData());

					int shiftid = m_gashaList_req.GetResult()[cnt].GetShiftRateType();
					if(shiftid <= 0)
					{
						AppGashaMasterShiftRateData dummyShiftRate = new AppGashaMasterShiftRateData();
						dummyShiftRate.SetShiftRateName( m_gashaList_req.GetResult()[cnt].GetMasterData().GetName() );
						dummyShiftRate.SetShiftRateDateStart( m_gashaList_req.GetResult()[cnt].GetMasterData().GetValidDateStart() );
						dummyShiftRate.SetShiftRateDateEnd( m_gashaList_req.GetResult()[cnt].GetMasterData().GetValidDateEnd() );
						dummyShiftRate.SetShiftRateTimeStart( m_gashaList_req.GetResult()[cnt].GetMasterData().GetValidTimeStart() );
						dummyShiftRate.SetShiftRateTimeEnd( m_gashaList_req.GetResult()[cnt].GetMasterData().GetValidTimeEnd() );
						dummyShiftRate.SetShiftRateDlrIdstr( m_gashaList_req.GetResult()[cnt].GetMasterData().GetDlrIdstr() );
						dummyShiftRate.SetShiftRateUrl( m_gashaList_req.GetResult()[cnt].GetMasterData().GetUrl() );
						dummyShiftRate.SetShiftRateUrl2( m_gashaList_req.GetResult()[cnt].GetMasterData().GetUrl2() );
						info.gashaShiftRateData.Add(dummyShiftRate);
					}
					else
					{
						info.gashaShiftRateData.Add(m_gashaList_req.GetResult()[cnt].GetMasterData().GetGashaMasterShiftRateData(shiftid - 1));
					}

					info.stepCount.Add(m_gashaList_req.GetResult()[cnt].GetExecutedTimes());
					info.maxStep.Add(m_gashaList_req.GetResult()[cnt].GetMaxExecTimes());
					
					info.catFamily = m_gashaList_req.GetResult()[cnt].GetMasterData().GetGashaCatFamily();
					info.catItem = m_gashaList_req.GetResult()[cnt].GetMasterData().GetGashaCatGainitem();
					info.name = m_gashaList_req.GetResult()[cnt].GetMasterData().GetName();
					if(info.catItem == (int)AppDataConst.eGashaCatGainitem.Unit)
					{
						// Records are split by gain kind. A base whose kind is neither Unit nor
						// Ability appears in neither carousel.
						characterGashaList.Add(info);
					}
					else if(info.catItem == (int)AppDataConst.eGashaCatGainitem.Ability)
					{
						abilityGashaList.Add(info);
					}
				}

				//2周目
				//他のシフトのやつを差分登録
				for(int cnt = 0; cnt < m_gashaList_req.GetResult().Count; cnt++)
				{
					//チュートリアルガシャは一旦除外
					if(m_gashaList_req.GetResult()[cnt].GetMasterData().GetId() == AppApplicationManager.TUTORIAL_GASHA_ID)
					{
						continue;
					}
					//シフトレートレコードが0の物はスルー(1周目で終了)
					if(m_gashaList_req.GetResult()[cnt].GetMasterData().GetId() == m_gashaList_req.GetResult()[cnt].GetMasterData().GetGashaViewgroupId())
					{
						continue;
					}

					// A variant is appended only to a base of the same kind whose gashaData[0] ID
					// equals the variant's view group ID. A variant with no matching base is
					// dropped.
					switch(m_gashaList_req.GetResult()[cnt].GetMasterData().GetGashaCatGainitem())
					{
					case (int)AppDataConst.eGashaCatGainitem.Unit:
						for(int info_count = 0; info_count < characterGashaList.GetCount(); info_count++)
						{
							// The Add calls below reach the stored entry through its list
							// references, which this copy shares. No write-back is needed.
							stGashaInfo info = characterGashaList[info_count];
							
							if(info.gashaData[0].GetId() == m_gashaList_req.GetResult()[cnt].GetMasterData().GetGashaViewgroupId())
							{
								int shiftid = m_gashaList_req.GetResult()[cnt].GetShiftRateType();
								if(shiftid <= 0)
								{
									AppGashaMasterShiftRateData dummyShiftRate = new AppGashaMasterShiftRateData();
									dummyShiftRate.SetShiftRateName( m_gashaList_req.GetResult()[cnt].GetMasterData().GetName() );
									dummyShiftRate.SetShiftRateDateStart( m_gashaList_req.GetResult()[cnt].GetMasterData().GetValidDateStart() );
									dummyShiftRate.SetShiftRateDateEnd( m_gashaList_req.GetResult()[cnt].GetMasterData().GetValidDateEnd() );
									dummyShiftRate.SetShiftRateTimeStart( m_gashaList_req.GetResult()[cnt].GetMasterData().GetValidTimeStart() );
									dummyShiftRate.SetShiftRateTimeEnd( m_gashaList_req.GetResult()[cnt].GetMasterData().GetValidTimeEnd() );
									dummyShiftRate.SetShiftRateDlrIdstr( m_gashaList_req.GetResult()[cnt].GetMasterData().GetDlrIdstr() );
									dummyShiftRate.SetShiftRateUrl( m_gashaList_req.GetResult()[cnt].GetMasterData().GetUrl() );
									dummyShiftRate.SetShiftRateUrl2( m_gashaList_req.GetResult()[cnt].GetMasterData().GetUrl2() );
									info.gashaShiftRateData.Add(dummyShiftRate);
								}
								else
								{
									info.gashaShiftRateData.Add(m_gashaList_req.GetResult()[cnt].GetMasterData().GetGashaMasterShiftRateData(shiftid - 1));
								}
								info.shiftRateFlag.Add(m_gashaList_req.GetResult()[cnt].GetShiftRateFlag());
								info.gashaData.Add(m_gashaList_req.GetResult()[cnt].GetMasterData());
								info.stepCount.Add(m_gashaList_req.GetResult()[cnt].GetExecutedTimes());
								info.maxStep.Add(m_gashaList_req.GetResult()[cnt].GetMaxExecTimes());
							}
						}
						break;
					case (int)AppDataConst.eGashaCatGainitem.Ability:
						for(int info_count = 0; info_count < abilityGashaList.GetCount(); info_count++)
						{
							stGashaInfo info = abilityGashaList[info_count];
							
							if(info.gashaData[0].GetId() == m_gashaList_req.GetResult()[cnt].GetMasterData().GetGashaViewgroupId())
							{
								int shiftid = m_gashaList_req.GetResult()[cnt].GetShiftRateType();
								if(shiftid <= 0)
								{
									AppGashaMasterShiftRateData dummyShiftRate = new AppGashaMasterShiftRateData();
									dummyShiftRate.SetShiftRateName( m_gashaList_req.GetResult()[cnt].GetMasterData().GetName() );
									dummyShiftRate.SetShiftRateDateStart( m_gashaList_req.GetResult()[cnt].GetMasterData().GetValidDateStart() );
									dummyShiftRate.SetShiftRateDateEnd( m_gashaList_req.GetResult()[cnt].GetMasterData().GetValidDateEnd() );
									dummyShiftRate.SetShiftRateTimeStart( m_gashaList_req.GetResult()[cnt].GetMasterData().GetValidTimeStart() );
									dummyShiftRate.SetShiftRateTimeEnd( m_gashaList_req.GetResult()[cnt].GetMasterData().GetValidTimeEnd() );
									dummyShiftRate.SetShiftRateDlrIdstr( m_gashaList_req.GetResult()[cnt].GetMasterData().GetDlrIdstr() );
									dummyShiftRate.SetShiftRateUrl( m_gashaList_req.GetResult()[cnt].GetMasterData().GetUrl() );
									dummyShiftRate.SetShiftRateUrl2( m_gashaList_req.GetResult()[cnt].GetMasterData().GetUrl2() );
									info.gashaShiftRateData.Add(dummyShiftRate);
								}
								else
								{
									info.gashaShiftRateData.Add(m_gashaList_req.GetResult()[cnt].GetMasterData().GetGashaMasterShiftRateData(shiftid - 1));
								}
								info.shiftRateFlag.Add(m_gashaList_req.GetResult()[cnt].GetShiftRateFlag());
								info.gashaData.Add(m_gashaList_req.GetResult()[cnt].GetMasterData());
								info.stepCount.Add(m_gashaList_req.GetResult()[cnt].GetExecutedTimes());
								info.maxStep.Add(m_gashaList_req.GetResult()[cnt].GetMaxExecTimes());
							}
						}
						break;
					}
				}

				//ソートを行っておく
				characterGashaList.Sort(SortGashaList);
				abilityGashaList.Sort(SortGashaList);

				// The arrays are built only now, so RequestAssetsLoad sees complete, sorted data.
				m_character_gasha_info = characterGashaList.ToArray();
				m_ability_gasha_info = abilityGashaList.ToArray();

				// アセットロード開始.
				RequestAssetsLoad();
			}
		}

		private int SortGashaList(stGashaInfo a,stGashaInfo b)
		{
			// Ascending by the base record's order value. For values 3 and 7 the result is -4, so
			// the order-3 gasha comes first.
			return a.gashaData[0].GetOrderVal() - b.gashaData[0].GetOrderVal();
		}

		/**
		 * ガシャ結果のリクエスト
		 */
		private void RequestGetGashaItem()
		{
			// Status WaitGetGashaItem blocks all input until OnGetGashaItemComp.
			GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);
			SetRno( (int)eStatusID.WaitGetGashaItem );
			
			//ガシャ情報のリクエスト
			if( m_gashaResult_req == null)
			{
				m_gashaResult_req = new AppGashaExecuteRequest();
			}

			// The same integer division as the confirmation (exec value / exec num). The pressed
			// button's own master data and shift rate flag define what is drawn.
			m_gashaResult_req.SetExecuteTimes(m_selGashaButton.GetExecValue() / m_selGashaButton.GetGashaMasterData().GetExecNum());
			AppGashaListResultData gashaData = new AppGashaListResultData();
			gashaData.SetMasterData(m_selGashaButton.GetGashaMasterData());
			gashaData.SetShiftRateFlag(m_selGashaButton.GetShiftRateFlag());
			m_gashaResult_req.SetGashaData(gashaData);

			m_rno1 = AppMenuReqHttpSequencer.Instance().Request(m_gashaResult_req, AppHttpSequencer.eSequenceType.Default, OnGetGashaItemComp);
		}
		
		private void OnGetGashaItemComp()
		{
			GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);
			
			//ここでエラー処理.
			AppMenuReqHttpSequencer.sReqInfo data;
			AppMenuReqHttpSequencer.Instance().GetRequestInfo(m_rno1, out data);
			if(data.httpInfo.httpSeq.IsError())
			{
				//共通のエラーか確認
				if( CheckCommonErrorCode( data ) )	return;

				string errCode = data.httpInfo.httpSeq.GetErrCode();

				// E1004 shows the same diamond-shortage confirmation as OnSelectButton, with Yes
				// going to the shop. Here the price is multiplied before dividing, so consumption
				// 300, value 10 and num 10 give 3000 / 10 = 300.
				if(errCode == aeHttpResult.eCode.E1004.ToString())
				{
					GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);
					SetRno(7);
					AppMessageBox.ShowConfirm(string.Empty, string.Format(AppLocalize.GetInstance().GetMsg(1703), m_selGashaInfo.gashaData[0].GetName(), m_selGashaInfo.gashaData[0].GetConsumptionAmount()*m_selGashaButton.GetExecValue()/m_selGashaButton.GetGashaMasterData().GetExecNum()), new AppMessageBox.stButton(OnCheckConsumeSelYes, AppMessageBox.stButton.eType.Yes), new AppMessageBox.stButton(OnCheckConsumeSelNo, AppMessageBox.stButton.eType.No), new AppMessageBox.stBoxState("ScaleStart", true));
				}
				else if(errCode == aeHttpResult.eCode.E1005.ToString())
				{
					// E1005 shows the code, and its OK goes through NormalProcessing to
					// OnGashaListReset.
					AppMessageBox.ShowOK(string.Empty, string.Format(AppLocalize.GetInstance().GetMsg(1900),errCode), new AppMessageBox.stButton(NormalProcessing, AppMessageBox.stButton.eType.OK), new AppMessageBox.stBoxState("ScaleStart", true));

				}
				else if(errCode == aeHttpResult.eCode.E1006.ToString())
				{
					GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);
					SetRno(7);
					// E1006 and E1001 show the same period-ended message used by
					// OnSelPlayGashaYes, and both leave through OnGashaListReset.
					AppMessageBox.ShowOK(string.Empty, string.Format(AppLocalize.GetInstance().GetMsg(5501), m_selGashaButton.GetGashaShiftRateData().GetShiftRateName()), new AppMessageBox.stButton(OnGashaListReset, AppMessageBox.stButton.eType.Yes), new AppMessageBox.stBoxState("ScaleStart", true));

				}
				else if(errCode == aeHttpResult.eCode.E1001.ToString())
				{
					GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);
					SetRno(7);
					AppMessageBox.ShowOK(string.Empty, string.Format(AppLocalize.GetInstance().GetMsg(5501), m_selGashaButton.GetGashaShiftRateData().GetShiftRateName()), new AppMessageBox.stButton(OnGashaListReset, AppMessageBox.stButton.eType.Yes), new AppMessageBox.stBoxState("ScaleStart", true));

				}
				else
				{
					CommonErrorPopUp( data );

				}
			}
			else
			{
				//ガシャ結果データ受け渡し
				m_gashaItemInfo.Clear();
				// The result type comes from the selected info and the count from the response.
				// isNew starts all false and is set per slot by IsNewUnit or IsNewAbility.
				m_gashaItemInfo.catItem = m_selGashaInfo.catItem;
				m_gashaItemInfo.itemCount = m_gashaResult_req.GetResult().Count;
				m_gashaItemInfo.isNew = new bool[m_gashaItemInfo.itemCount];
				// The user data is prepared before the asset load, because the asset requests read
				// each slot's master data.
				switch((AppDataConst.eGashaCatGainitem)m_selGashaInfo.gashaData[0].GetGashaCatGainitem())
				{
				case AppDataConst.eGashaCatGainitem.Unit:	//	ユニットガシャ.
					PrepareGetGashaUnitSettings();
					break;
					
				case AppDataConst.eGashaCatGainitem.Ability:	//	装備ガシャ.
					PrepareGetGashaAbilitySettings();
					break;
					
				default:
					break;
				}

				// Result assets are requested after unitInfo or abilityInfo is filled, and the
				// direction starts only when they finish.
				RequestGashaItemAssetsLoad();
			}
		}
		
		// ガシャで取得したユニット情報を設定
		private void PrepareGetGashaUnitSettings() 
		{
			// new_item_id_list is shared across all slots of this draw, so a unit drawn several
			// times is marked new at most once.
			List<int> new_item_id_list = new List<int>();

			m_gashaItemInfo.unitInfo = new AppUnitUserData[m_gashaItemInfo.itemCount];
			for (int num = 0; num < m_gashaItemInfo.itemCount; num++)
			{
				AppUnitUserData data = new AppUnitUserData();
				// Each draw slot is a list, and only its first element is read for the item ID,
				// level and add count.
				data.SetUnitId(m_gashaResult_req.GetResult()[num][0].GetAddItemId());
				data.SetLevel(m_gashaResult_req.GetResult()[num][0].GetLevel());
				data.SetAddNum(m_gashaResult_req.GetResult()[num][0].GetAddNum());
				data.ReflectFromMasterData();
				m_gashaItemInfo.unitInfo[num] = data;
				IsNewUnit(ref new_item_id_list, num);
			}
		}

		private void IsNewUnit(ref List<int> new_item_id_list, int index)
		{
			// Reads the player's current data for the drawn unit. Only a unit flagged new and not
			// yet marked in this draw is examined.
			AppUnitUserData unit = AppModuleUnitHelper.GetUnitUserData(m_gashaItemInfo.unitInfo[index].GetMasterData());
			int duplicateCnt = 0;
			
			if (unit.IsNewUnit() && !new_item_id_list.Contains(unit.GetUnitId()))
			{
				// When the unit is in the updated-unit list, it counts how often this draw
				// returned it. If GetAddNum differs from that count minus 1, the new flag is
				// dropped and the slot stays not new. For two copies and GetAddNum 1, the check
				// passes.
				if(AppApplicationManager.GetComUpdUnitUserDataList().Exists(x => x.GetUnitId() == unit.GetUnitId()))
				{
					//獲得前で所持してたnum数 = 今回獲得したものの数-今ユニットを作っている1を引いた
					//なのにnewがついていたらそれを取り除く
					int count = 0;
					foreach(List<AppGashaExecuteResultData> list in m_gashaResult_req.GetResult())
					{
						if(list[0].GetAddItemId() == unit.GetUnitId())
						{
							count++;
						}
					}
					if(unit.GetAddNum() != count-1)
					{
						//新規フラグを取り除く
						unit.DropUnitNew();
						return;
					}
				}

				// Counts copies in the other slots. If unit X is at slots 0 and 2 with GetAddNum
				// 1, slot 0 finds 1 duplicate, is marked new and records X, and slot 2 is then
				// skipped by the list check.
				for (int cnt = 0; cnt < m_gashaItemInfo.itemCount; cnt++)
				{
					if (index == cnt)
					{
						continue;
					}
					
					if (unit.GetUnitId() == m_gashaResult_req.GetResult()[cnt][0].GetAddItemId())
					{
						duplicateCnt++;
					}
				}
						
				//取った枚数と取得した数+1が同じだったら初獲得.
				if (unit.GetAddNum() == duplicateCnt)
				{
					m_gashaItemInfo.isNew[index] = true;
					new_item_id_list.Add(unit.GetUnitId());
				}
			}
		}

		// ガシャで取得した装備情報を設定
		private void PrepareGetGashaAbilitySettings() 
		{
			// Mirrors the unit path, except that abilities carry no level.
			List<int> new_item_id_list = new List<int>();
			
			m_gashaItemInfo.abilityInfo = new AppAbilityUserData[m_gashaItemInfo.itemCount];
			for (int num = 0; num < m_gashaItemInfo.itemCount; num++)
			{
				AppAbilityUserData data = new AppAbilityUserData();
				data.SetAbilityId(m_gashaResult_req.GetResult()[num][0].GetAddItemId());
				data.SetAddNum(m_gashaResult_req.GetResult()[num][0].GetAddNum());
				data.ReflectFromMasterData();
				m_gashaItemInfo.abilityInfo[num] = data;				
				IsNewAbility(ref new_item_id_list, num);
			}
		}

		private void IsNewAbility(ref List<int> new_item_id_list, int index)
		{
			AppAbilityUserData ability = AppModuleAbilityHelper.GetAbilityUserData(m_gashaItemInfo.abilityInfo[index].GetMasterData());
			int duplicateCnt = 0;

			// Unlike the unit path, this one tolerates a missing ability record by skipping it, so
			// no slot is marked new for it.
			if (ability != null && ability.IsNewAbility() && !new_item_id_list.Contains(ability.GetAbilityId()))
			{
				if(AppApplicationManager.GetComUpdAbilityUserDataList().Exists(x => x.GetAbilityId() == ability.GetAbilityId()))
				{
					//獲得前で所持してたnum数 = 今回獲得したものの数-今ユニットを作っている1を引いた
					//なのにnewがついていたらそれを取り除く
					int count = 0;
					foreach(List<AppGashaExecuteResultData> list in m_gashaResult_req.GetResult())
					{
						if(list[0].GetAddItemId() == ability.GetAbilityId())
						{
							count++;
						}
					}
					if(ability.GetAddNum() != count-1)
					{
						//新規フラグを取り除く
						ability.DropAbilityNew();
						return;
					}
				}

				for (int cnt = 0; cnt < m_gashaItemInfo.itemCount; cnt++)
				{
					if (index == cnt)
					{
						continue;
					}
					
					if (ability.GetAbilityId() == m_gashaResult_req.GetResult()[cnt][0].GetAddItemId())
					{
						duplicateCnt++;
					}
				}
				
				//取った枚数と取得した数+1が同じだったら初獲得.
				if (ability.GetAddNum() == duplicateCnt)
				{
					m_gashaItemInfo.isNew[index] = true;
					new_item_id_list.Add(ability.GetAbilityId());
				}
			}
		}

		//共通のエラーコードチェック
		bool CheckCommonErrorCode( AppMenuReqHttpSequencer.sReqInfo data )
		{
			// Returns true, after starting the change to the title room, only for the inner
			// return-to-title code. Callers return immediately in that case.
			if( data.httpInfo.httpSeq.GetErrCode() == aeHttpResult.eCode.INNER_RES_TO_TITLE.ToString() )
			{
				aeRoomManager.GetInstance().ChangeRoom( AppRoomManager.CONNECTOR_ID_TO_TITLE );
				return true;
			}
			return false;
			
		}

		//共通エラーポップアップ(毎回共有の奴使ってるからローカル関数生成)
		void CommonErrorPopUp( AppMenuReqHttpSequencer.sReqInfo data )
		{
			// Shows the error code. Its only button returns to the title through
			// CommonErrorPopUpSelOK.
			AppMessageBox.ShowOK(string.Empty, string.Format(AppLocalize.GetInstance().GetMsg(1901), data.httpInfo.httpSeq.GetErrCode()),
			                     new AppMessageBox.stButton(CommonErrorPopUpSelOK, AppMessageBox.stButton.eType.OK),
			                     new AppMessageBox.stBoxState("ScaleStart", true));
		}
		

		//共通エラーポップアップのOKを通知(毎回共有の奴使ってるからローカル関数生成)
		void CommonErrorPopUpSelOK()
		{
			// Hides the HTTP filter before leaving, since no completion path will hide it after
			// the room change.
			GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);
			
			//タイトルに戻す
			aeRoomManager.GetInstance().ChangeRoom( AppRoomManager.CONNECTOR_ID_TO_TITLE );
		}
		//リセット処理の通知(毎回共有の奴使ってるからローカル関数生成)
		void NormalProcessing()
		{
			// Hides the HTTP filter that OnGetGashaItemComp's E1005 branch leaves shown, then
			// leaves through the list reset.
			GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);
			
			OnGashaListReset();
		}

		/// <summary>
		/// アセットのロード(有効なリストに基づいてアセットの取得リクエスト発行
		/// </summary>
		private void RequestAssetsLoad()
		{
			//データがまだ無かったら無視
			if (m_character_gasha_info == null)
			{
				// Both arrays must exist; OnGetGashaListComp sets them just before calling this.
				return;
			}
			
			//データがまだ無かったら無視
			if (m_ability_gasha_info == null)
			{
				return;
			}

			// The normal filter stays up during the banner load, and OnEndAssetsLoad hides it.
			GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFrontFilterFlgID.Normal);
			AppCounterReport.Instance().SetNotReport(REQUEST_NAME, true);
			
			for (int cnt = 0; cnt < m_character_gasha_info.Length; cnt++)
			{
				// One count is added per banner request before the request is made, with
				// SetNotReport set true before the loop and false after it.
				AppCounterReport.Instance().Add(REQUEST_NAME);
				
				// ファイル名を先に聞いて、キャッシュにあったらその直取得
				m_character_gasha_info[cnt].assetInfo.handle = AppAssetBundleManager.RequestGasha<GameObject>(m_character_gasha_info[cnt].gashaShiftRateData[0],
				                                                                                              (GameObject data, long handle_id, aeAssetBundleManager.eDownLoadState state, string error) => 
				{
					OnAssetsLoadEnd<GameObject>(data, handle_id, state, error);
				}, false);
			}

			for (int cnt = 0; cnt < m_ability_gasha_info.Length; cnt++)
			{
				AppCounterReport.Instance().Add(REQUEST_NAME);
				
				// ファイル名を先に聞いて、キャッシュにあったらその直取得
				m_ability_gasha_info[cnt].assetInfo.handle = AppAssetBundleManager.RequestGasha<GameObject>(m_ability_gasha_info[cnt].gashaShiftRateData[0],
				                                                                                            (GameObject data, long handle_id, aeAssetBundleManager.eDownLoadState state, string error) => 
				{
					OnAssetsLoadEnd<GameObject>(data, handle_id, state, error);
				}, false);
			}

			// WaitAssetsLoad leaves ActionBase gated until OnEndAssetsLoad runs
			// InitializeAssetsComp.
			SetRno( (int)eStatusID.WaitAssetsLoad );
			AppCounterReport.Instance().SetNotReport(REQUEST_NAME, false);
		}

		//アセットロード終了
		private void OnAssetsLoadEnd<T>( T data, long handle_id, aeAssetBundleManager.eDownLoadState state, string error )
		{
			// A failed load only logs the error and returns without calling Sub.
			if (state != aeAssetBundleManager.eDownLoadState.Success)
			{
				aeDebug.Log(error);
				return;
			}

			bool findFlg = false;
			// The handle is matched against the character banners first and then the ability
			// banners, stopping at the first match. The handle stored when the request was made is
			// what routes the data to its slot.
			for (int num = 0; num < m_character_gasha_info.Length; num++)
			{
				if (m_character_gasha_info[num].assetInfo.handle == handle_id)
				{
					m_character_gasha_info[num].assetInfo.data = data as GameObject;
					findFlg = true;
					break;
				}
			}
			if(!findFlg)
			{
				for (int num = 0; num < m_ability_gasha_info.Length; num++)
				{
					if (m_ability_gasha_info[num].assetInfo.handle == handle_id)
					{
						m_ability_gasha_info[num].assetInfo.data = data as GameObject;
						break;
					}
				}
			}

			// One count is subtracted per successful banner, matching the Add in
			// RequestAssetsLoad.
			AppCounterReport.Instance().Sub(REQUEST_NAME);
		}
		
		//アセットロードが終わった時の通知
		private void OnEndAssetsLoad()
		{
			// Callback of the REQUEST_NAME counter group created in InitFirst.
			GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Normal);

			InitializeAssetsComp();
		}


		/// <summary>
		/// ガシャアイテム(演出用アセットのロード
		/// </summary>
		private void RequestGashaItemAssetsLoad()
		{
			// The filter and WaitAssetsLoad are set before any request is made, so no input slips
			// in while the result assets load.
			GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFrontFilterFlgID.Normal);
			AppCounterReport.Instance().SetNotReport(REQUEST_GET_GASHA, true);
			SetRno((int)eStatusID.WaitAssetsLoad);

			switch((AppDataConst.eGashaCatGainitem)m_gashaItemInfo.catItem)
			{
			case AppDataConst.eGashaCatGainitem.Unit:	// ユニットガシャ.
				m_gashaItemInfo.assetInfo = new AppMenuAssets.sAssetsLoadInfo[m_gashaItemInfo.itemCount];
				m_gashaItemInfo.voiceAssetInfo = new AppMenuAssets.sAssetsLoadInfo[m_gashaItemInfo.itemCount];
				// Icon slots exist only when IsChangeDownLoadCIconUrl is true, and the load
				// callback checks the same flag before reading iconAssetInfo.
				if (AppModuleConstHelper.IsChangeDownLoadCIconUrl())
				{
					m_gashaItemInfo.iconAssetInfo = new AppMenuAssets.sAssetsLoadInfo[m_gashaItemInfo.itemCount];
				}
				for (int cnt = 0; cnt < m_gashaItemInfo.itemCount; cnt++)
				{
					// Each request adds a count before it is made: one for the model, one for the
					// voice when a file name exists, and one for the icon when icons are enabled.
					AppCounterReport.Instance().Add(REQUEST_GET_GASHA);
					
					// ファイル名を先に聞いて、キャッシュにあったらその直取得
					m_gashaItemInfo.assetInfo[cnt].handle = AppAssetBundleManager.RequestUnit<GameObject>(m_gashaItemInfo.unitInfo[cnt].GetMasterData(),
					                                                                                      (GameObject data, long handle_id, aeAssetBundleManager.eDownLoadState state, string error) => 
					{
						OnGashaItemAssetsLoadEnd<GameObject>(data, handle_id, state, error);
					}, false, false);
					
					// A unit with a null or empty voice file name gets no voice request, and its
					// voice slot keeps its default handle.
					string fileName = AppAssetBundleManager.GetVoiceFileName(AppAssetBundleManager.eVoiceType.Gasha, m_gashaItemInfo.unitInfo[cnt].GetMasterData());
					if (fileName != string.Empty && fileName != null)
					{
						AppCounterReport.Instance().Add(REQUEST_GET_GASHA);
						
						// ファイル名を先に聞いて、キャッシュにあったらその直取得
						m_gashaItemInfo.voiceAssetInfo[cnt].handle = AppAssetBundleManager.RequestVoice<AudioClip>(fileName, 
						                                                                                           (AudioClip data, long handle_id, aeAssetBundleManager.eDownLoadState state, string error) => 
						{
							OnGashaItemAssetsLoadEnd<AudioClip>(data, handle_id, state, error);
						}, false);
					}

					if (AppModuleConstHelper.IsChangeDownLoadCIconUrl())
					{
						AppCounterReport.Instance().Add(REQUEST_GET_GASHA);
					
						// ファイル名を先に聞いて、キャッシュにあったらその直取得
						m_gashaItemInfo.iconAssetInfo[cnt].handle = AppAssetBundleManager.RequestUnitIcon<GameObject>(m_gashaItemInfo.unitInfo[cnt].GetMasterData(),
						    (GameObject data, long handle_id, aeAssetBundleManager.eDownLoadState state, string error) => 
						{
							OnGashaItemAssetsLoadEnd<GameObject>(data, handle_id, state, error);
						}, false, false);
					}
				}
				break;
				
			case AppDataConst.eGashaCatGainitem.Ability:	// 装備品ガシャ.
				// The voice array is allocated for abilities, but no voice is requested; the array
				// exists so the load callback can scan it without a null check.
				m_gashaItemInfo.assetInfo = new AppMenuAssets.sAssetsLoadInfo[m_gashaItemInfo.itemCount];
				m_gashaItemInfo.voiceAssetInfo = new AppMenuAssets.sAssetsLoadInfo[m_gashaItemInfo.itemCount];
				if (AppModuleConstHelper.IsChangeDownLoadCIconUrl())
				{
					m_gashaItemInfo.iconAssetInfo = new AppMenuAssets.sAssetsLoadInfo[m_gashaItemInfo.itemCount];
				}
				for (int cnt = 0; cnt < m_gashaItemInfo.itemCount; cnt++)
				{
					AppCounterReport.Instance().Add(REQUEST_GET_GASHA);
					
					// ファイル名を先に聞いて、キャッシュにあったらその直取得
					m_gashaItemInfo.assetInfo[cnt].handle = AppAssetBundleManager.RequestAbility<GameObject>(m_gashaItemInfo.abilityInfo[cnt].GetMasterData(),
					                                                                                        (GameObject data, long handle_id, aeAssetBundleManager.eDownLoadState state, string error) => 
					{
						OnGashaItemAssetsLoadEnd<GameObject>(data, handle_id, state, error);
					}, false);

					if (AppModuleConstHelper.IsChangeDownLoadCIconUrl())
					{
						AppCounterReport.Instance().Add(REQUEST_GET_GASHA);
						
						// ファイル名を先に聞いて、キャッシュにあったらその直取得
						m_gashaItemInfo.iconAssetInfo[cnt].handle = AppAssetBundleManager.RequestAbilityIcon<GameObject>(m_gashaItemInfo.abilityInfo[cnt].GetMasterData(),
						    (GameObject data, long handle_id, aeAssetBundleManager.eDownLoadState state, string error) => 
						{
							OnGashaItemAssetsLoadEnd<GameObject>(data, handle_id, state, error);
						}, false);
					}
				}
				break;
			}

			AppCounterReport.Instance().SetNotReport(REQUEST_GET_GASHA, false);
		}
		
		//アセットロード終了
		private void OnGashaItemAssetsLoadEnd<T>( T data, long handle_id, aeAssetBundleManager.eDownLoadState state, string error )
		{
			if (state != aeAssetBundleManager.eDownLoadState.Success)
			{
				aeDebug.Log(error);
				return;
			}
			
			// For each slot, the asset handle is checked first, then the icon handle (only with
			// icons enabled), then the voice handle. The first match stores the data and ends the
			// scan.
			if (AppModuleConstHelper.IsChangeDownLoadCIconUrl())
			{
		        for (int num = 0; num < m_gashaItemInfo.itemCount; num++)
		        {
					if (m_gashaItemInfo.assetInfo[num].handle == handle_id)
					{
						m_gashaItemInfo.assetInfo[num].data = data as GameObject;
						break;
					}
					if (m_gashaItemInfo.iconAssetInfo[num].handle == handle_id)
					{
						m_gashaItemInfo.iconAssetInfo[num].data = data as GameObject;
						break;
					}
				
					if (m_gashaItemInfo.voiceAssetInfo[num].handle == handle_id)
					{
						AudioClip clip = data as AudioClip;
						// Voice clips are stored as sound data made by the voice manager, with
						// 100f as the value given, rather than as the raw AudioClip.
						m_gashaItemInfo.voiceAssetInfo[num].data = aeSoundManager.GetVoice().GetSoundData(clip, 100f);
						break;
					}
		        }
			}
			else
			{
		        for (int num = 0; num < m_gashaItemInfo.itemCount; num++)
		        {
					if (m_gashaItemInfo.assetInfo[num].handle == handle_id)
					{
						m_gashaItemInfo.assetInfo[num].data = data as GameObject;
						break;
					}
					if (m_gashaItemInfo.voiceAssetInfo[num].handle == handle_id)
					{
						AudioClip clip = data as AudioClip;
						m_gashaItemInfo.voiceAssetInfo[num].data = aeSoundManager.GetVoice().GetSoundData(clip, 100f);
						break;
					}
		        }
			}
			
			
			// The direction prefab is loaded on the first successful result asset and kept for
			// later draws until Release.
			if (m_direction_cash == null)
			{
				m_direction_cash = aeResource.Load<UnityEngine.Object>("Prefabs/SS/Gacha/Prefab/gacha");
			}
			
			AppCounterReport.Instance().Sub(REQUEST_GET_GASHA);
		}
		
		//アセットロードが終わった時の通知
		private void OnEndGashaItemAssetsLoad()
		{
			// Callback of the REQUEST_GET_GASHA counter group created in InitFirst.
			GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Normal);

			InitializeGashaItemAssetsComp();
		}

		/// <summary>
		/// チュートリアルアセットのロード
		/// </summary>
		public void LoadTutorialAsset()
		{
			GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFrontFilterFlgID.Tutorial);
			// Status stays at WaitTutorial until OnTutorialEnd. A failed tutorial load goes on
			// as if the tutorial had been seen, but leaves it unread.
			SetRno( (int)eStatusID.WaitTutorial );
			AppAssetBundleManager.RequestTutorial<GameObject>(8, 
			                                                  (GameObject data, long handle_id, aeAssetBundleManager.eDownLoadState state, string error) => 
			{
				OnLoadTutorialAssetEnd<GameObject>(data, handle_id, state, error);
			},false);
		}
		
		//アセットロードが終わった時の通知
		private void OnLoadTutorialAssetEnd<T>( T data, long handle_id, aeAssetBundleManager.eDownLoadState state, string error )
		{
			// On failure the flow continues as if the tutorial were finished: the filter is
			// hidden, initializedPrg runs and the list is fetched.
			if (state != aeAssetBundleManager.eDownLoadState.Success)
			{
				SetRno((int)eStatusID.WaitInitialize);
				GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Tutorial);
				if (m_setting_info.initializedPrg != null)
				{
					m_setting_info.initializedPrg();
				}
				this.RequestGetGashaList();
				return;
			}

			GameObject dataObj = data as GameObject;
			// The tutorial pages come from the atlases on the loaded object's
			// AppModuleTutorialAtlas component, and OnTutorialEnd continues the flow.
			UIAtlas[] atlases = aeGameObject.GetComponent<AppModuleTutorialAtlas>(dataObj).ATLAS;
			//チュートリアルの生成
			AppModuleTutorial.Show(atlases, new AppModuleTutorial.stTutorialState(AppModuleTutorial.stTutorialState.eViewType.Page, "ScaleStart", false), OnTutorialEnd);
			if (m_setting_info.initializedPrg != null)
			{
				m_setting_info.initializedPrg();
			}
		}

		//ガシャを確認して、回すかどうかを確認
		private void OnSelPlayGashaYes()
		{
			// Tutorial-family draws first require virtual money to be usable; otherwise a notice
			// is shown whose close returns to ActionBase.
			if(m_selGashaInfo.catFamily == (int)AppDataConst.eGashaCatFamily.Tutorial)
			{
				if (!AppShopInBusinessFlow.Instance().IsUseVirtualMoney())
				{
					SetRno(7);
					AppShopInBusinessFlow.Instance().ShowUnUseVirtualMoney(OnCheckConsumeSelNo);
					return;
				}
			}

			//シフトレートの期間が終わっている
			if(!CheckGashaPlayDate(m_selGashaButton.GetGashaShiftRateData().GetShiftRateDateEnd()+" "+m_selGashaButton.GetGashaShiftRateData().GetShiftRateTimeEnd()))
			{
				// The shift rate's end is checked before the gasha's own end. Either expiry shows
				// the period-ended message, with 7 as ActionPopUp, and leaves through
				// OnGashaListReset.
				SetRno(7);
				AppMessageBox.ShowOK(string.Empty, string.Format(AppLocalize.GetInstance().GetMsg(5501), m_selGashaButton.GetGashaShiftRateData().GetShiftRateName()), new AppMessageBox.stButton(OnGashaListReset, AppMessageBox.stButton.eType.Yes), new AppMessageBox.stBoxState("ScaleStart", true));
			}
			//ガシャ自体の期間が終わっている
			else if(!CheckGashaPlayDate(m_selGashaButton.GetGashaMasterData().GetValidDateEnd()+" "+m_selGashaButton.GetGashaMasterData().GetValidTimeEnd()))
			{
				SetRno(7);
				AppMessageBox.ShowOK(string.Empty, string.Format(AppLocalize.GetInstance().GetMsg(5501), m_selGashaButton.GetGashaShiftRateData().GetShiftRateName()), new AppMessageBox.stButton(OnGashaListReset, AppMessageBox.stButton.eType.Yes), new AppMessageBox.stBoxState("ScaleStart", true));
			}
			else
			{
				//ガシャをまわす.
				RequestGetGashaItem();
			}
		}

		private void OnSelPlayGashaNo()
		{
			// No on the draw confirmation returns to the base screen without a request.
			SetRno((int)eStatusID.ActionBase);
		}

		//ビジネスで買った額等を変更する必要があるので.
		private void InitGlobalMenuInfo()
		{
			// Refreshes the player info in the global menu and shows it, with its help text and
			// phone info. It runs in Initialize and again after the shop closes.
			GlobalMenu.AppGlobalMenu.Instance().UpdatePlayerInfo();
			GlobalMenu.AppGlobalMenu.Instance().Show();
			GlobalMenu.AppGlobalMenu.Instance().ShowHelp(AppLocalize.GetInstance().GetMsg(1706));
			GlobalMenu.AppGlobalMenu.Instance().ShowPhoneInfo();
		}

		//チュートリアル終了通知
		private void OnTutorialEnd()
		{
			// Marks the tutorial done, so the next OnInitializeEnd goes straight to the list
			// fetch, then hides the tutorial filter and fetches the list.
			SetRno((int)eStatusID.WaitInitialize);

			//チュートリアル終了
			AppModuleTutorialHelper.SetEndStatusDone("tutorial.ftt.gasha");
			GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Tutorial);
			//ガシャ情報のリクエスト
			this.RequestGetGashaList();
		}

		//ガシャリスト差分でエラーした時のリスト更新
		private void OnGashaListReset()
		{
			// ActionBase is set before the room change.
			SetRno((int)eStatusID.ActionBase);
			// Queues a room transition request, then changes to my page. Both run from
			// OnGashaListReset, which NormalProcessing also reaches.
			AppRequestInfo.Instance().Add( "AppGlobalMenu", "AppRoomTransAnyRoom", (int)AppRoomTransAnyRoom.eRequestID.TransRoom, 5 );
			aeRoomManager.GetInstance().ChangeRoom( AppRoomManager.CONNECTOR_ID_TO_MY_PAGE );
		}
		
		//ガシャが終わってないかをチェック
		private bool CheckGashaPlayDate(string close_date)
		{
			//終了日時までの残り時間があれば回せる
			if(AppModuleDateTimeHelper.CalcDiffDateTime(close_date, false).TotalMilliseconds > 0d)
			{
				return true;
			}
			// Only a strictly positive remaining time counts as open. Exactly zero milliseconds
			// left counts as ended.
			return false;
		}
	}
}
