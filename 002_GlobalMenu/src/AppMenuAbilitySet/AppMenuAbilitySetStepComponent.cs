/*
 * Runs a Unity menu screen for one unit's ability slots: the user picks a slot, then an ability
 * from a sorted, paged Indep ability list, and the screen sends set, release or strengthen
 * requests through three request flows. Outside code posts InitFirst and then Initialize requests
 * under REQUEST_NAME; Update drains them, Initialize builds the icon asset list and starts a
 * bundle load, and that load's completion runs InitializeAssetsEnd to build every panel. From then
 * on the state number set by SetRno routes button presses between slot selection and ability
 * selection. Each successful request ends in a message box whose OK enters UpdateWait, after which
 * Update rebuilds the asset list, loads only icons without a handle and redraws the list through
 * the two WaitUpdateAbilityList states. m_setAbiInfo carries the chosen slot and list pick that
 * all of these steps share.
 */
using System;
using GlobalMenu;
using UnityEngine;

namespace AppMenuAbilitySet
{
	public class AppMenuAbilitySetStepComponent : AppMonoBehaviourBaseMenuExtend
	{
		//--------------------------------------------------------------------
		//!	リクエスト名
		//--------------------------------------------------------------------
		public const string REQUEST_NAME = "AppMenuAbilitySetStepComponent";

		//--------------------------------------------------------------------
		//!	リクエストID
		//--------------------------------------------------------------------
		public enum eRequestID
		{
			InitFirst = 0,
			Initialize,
			
			/// <summary>
			/// UpdateRequest has cases only for InitFirst and Initialize, so a request with this ID
			/// matches nothing there and is dropped.
			/// </summary>
			BackMenu,
		}
		
		//--------------------------------------------------------------------
		//!	外部設定情報(初回初期化情報)
		//--------------------------------------------------------------------
		public struct sSettingInfo
		{
			/// <summary>
			/// Callback holder filled by InitFirst; Initialize later copies newer callbacks into
			/// this same object, which exists only after Set has run once.
			/// </summary>
			public AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo	callback;
			
			/// <summary>
			/// Creates the callback object on first use and then copies the incoming callbacks into
			/// it, so repeated calls reuse one object. Because this is a struct method, it must be
			/// called on a stored variable such as m_settingInfo for the change to stay.
			/// </summary>
			public void Set( sSettingInfo info )
			{
				if( this.callback == null )
					this.callback = new AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo();
				this.callback.Set(info.callback);
			}
		}
		
		//--------------------------------------------------------------------
		//!	外部設定情報(初回初期化情報)
		//--------------------------------------------------------------------
		public struct sInitializeInfo
		{
			public	AppMenuCharacterDetailComponent.sUnitDetailInfo	unitInfo;
			public AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo	callback;
			
			/// <summary>
			/// Copies the unit detail and, like sSettingInfo.Set, creates the callback object
			/// lazily before copying the callbacks into it.
			/// </summary>
			public void Set( sInitializeInfo info )
			{
				this.unitInfo.Set( info.unitInfo );
				
				if( this.callback == null )
					this.callback = new AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo();
				this.callback.Set(info.callback);
			}
		}

		//--------------------------------------------------------------------
		//!	能力アイコン選択情報
		//--------------------------------------------------------------------
		private struct sAbilityInfo
		{
			/// <summary>
			/// Selection record for one icon: its button object, its icon component, and the
			/// ability it showed when picked, which is null for an empty slot.
			/// </summary>
			public GameObject			obj;
			public AppMenuAbilityIcon	abiCom;
			public AppAbilityUserData	abilityData;
			
			public void Clear()
			{
				obj			= null;
				abiCom		= null;
				abilityData	= null;
			}
		}
		
		//--------------------------------------------------------------------
		//!	能力セット管理情報
		//--------------------------------------------------------------------
		private struct sSetAbilityInfo
		{
			/// <summary>
			/// Slot picked on the unit panel.
			/// </summary>
			public sAbilityInfo	slotInfo;
			/// <summary>
			/// Ability icon picked in the list.
			/// </summary>
			public sAbilityInfo	setInfo;
			/// <summary>
			/// Unit panel slot index, or -1. SetAbility temporarily replaces it with an index into
			/// the unit's set ability list when the picked ability is already set, and
			/// OnLvUpAbilityWinNo restores it. Update's WaitUpdateAbilityList2 case reads it to
			/// choose between ability selection and slot selection.
			/// </summary>
			public int			setSlotIndex;
			/// <summary>
			/// Table view index of the picked list item, or -1; any other value means that item may
			/// still show its selection frame.
			/// </summary>
			public int			setAbiListIndex;
			
			public void Clear()
			{
				slotInfo.Clear();
				setInfo.Clear();
				// -1 marks "nothing chosen" for both indices, and every check in this class
				// compares against -1.
				setSlotIndex	= -1;
				setAbiListIndex	= -1;
			}
			
			/// <summary>
			/// Drops only the slot choice and keeps any list pick.
			/// </summary>
			public void ClearSetSlotInfo()
			{
				slotInfo.Clear();
				setSlotIndex	= -1;
			}
			
			/// <summary>
			/// Drops only the list pick; called whenever the list is rebuilt or the slot changes,
			/// so the stored index never refers into a rebuilt table.
			/// </summary>
			public void ClearSetInfo()
			{
				setInfo.Clear();
				setAbiListIndex	= -1;
			}
		}

		//--------------------------------------------------------------------
		//!	ボタンID
		//--------------------------------------------------------------------
		private enum eButtonID
		{
			/// <summary>
			/// IDs registered with this menu's button event group. AbilitySetList and AbilityList
			/// are handed as starting IDs to the unit panel and the list interface in
			/// InitUnitInfoPanel and InitAbilityList.
			/// </summary>
			SortButton = 0,
			DetachButton = 1,

			OverWriteWinYes = 2,
			OverWriteWinNo = 3,
			SetAbiBtn = 4,

			AbilitySetList = 50,
			AbilityList = 100,
			AbilityListMax = 200,
			
			Recent = 301,
			Latest = 302,
		}

		//--------------------------------------------------------------------
		//!	アイコンタイプID
		//--------------------------------------------------------------------
		private enum eIconType
		{
			Have = 0,
			Set = 1,
		}

		//--------------------------------------------------------------------
		//!	ステータスID
		//--------------------------------------------------------------------
		public enum eStatusID
		{
			/// <summary>
			/// Numeric values follow declaration order, and OnEndAssetsLoad selects a state with
			/// the literal expression 7 - 7 + 20, which is 20, WaitUpdateAbilityList1 in this
			/// order; adding or moving members above it changes the state that code lands in.
			/// </summary>
			Invalid = 0,
			
			WaitStandby,					//! 初期化待ち
			Standby,						//! 待機中
			
			WaitInitialized,				//! 初期化待ち
			
			WaitTutorial,					//! チュートリアル開始待ち
			
			ActionSelSlot,					//! セルを選択中.
			ActionSelAbility,				//! 能力を選択中.
			
			ActionAddAbilityWin,			//! 能力付与確認ウィンドウ表示中.
			ActionAddAbilityCmpWin,			//! 能力付与完了ウィンドウ表示中.

			ActionReleaseAbilityWin,		//! 能力解除確認ウィンドウ表示中.
			ActionReleaseAbilityCmpWin,		//! 能力解除完了ウィンドウ表示中.

			ActionLvUpAbilityWin,			//! 能力レベルアップ確認ウィンドウ表示中.
			ActionLvUpAbilityCmpWin,		//! 能力レベルアップ完了ウィンドウ表示中.
			
			ActionOverWriteWin,				//! 能力置き換え確認ウィンドウ表示中.
			ActionOverWriteWinRepeat,		//! 能力重複確認ウィンドウ表示中.
			ActionOverWriteCmpWin,			//! 能力置き換え完了ウィンドウ表示中.

			ActionShop,						//! ショップの処理中.
			
			/// <summary>
			/// Entered from the completion message boxes; Update resets the scroll view here and
			/// starts rebuilding the asset list.
			/// </summary>
			UpdateWait,						//! 一定時間を待つ.
			UpdateAbilityInfo,				//! 能力情報の作成処理中.

			MenuEnd,						//! メニュー終了中.

			/// <summary>
			/// Reached when the list data is ready; Update spends one frame here before acting in
			/// WaitUpdateAbilityList2.
			/// </summary>
			WaitUpdateAbilityList1,
			/// <summary>
			/// Update redraws the list here and picks the next selection state from
			/// m_setAbiInfo.setSlotIndex.
			/// </summary>
			WaitUpdateAbilityList2
		}

		//--------------------------------------------------------------------
		//!	カメラ
		//--------------------------------------------------------------------
		[SerializeField]
		private Camera	m_cam = null;

		//--------------------------------------------------------------------
		//!	ルートパネル
		//--------------------------------------------------------------------
		[SerializeField]
		private GameObject	m_rootMenuPanelObj = null;
		
		//--------------------------------------------------------------------
		//!	ユニット情報パネル
		//--------------------------------------------------------------------
		[SerializeField]
		private GameObject	m_unitInfoPanelObj = null;
		
		//--------------------------------------------------------------------
		//!	能力リスト
		//--------------------------------------------------------------------
		[SerializeField]
		private GameObject	m_abilityListObj = null;
		
		//--------------------------------------------------------------------
		//!	ソートパネル
		//--------------------------------------------------------------------
		[SerializeField]
		private GameObject	m_sortPanelObj = null;
		
		//--------------------------------------------------------------------
		//!	ソートボタン
		//--------------------------------------------------------------------
		[SerializeField]
		private AppButtonStyleComponent	m_sortBtnObj = null;
		
		//--------------------------------------------------------------------
		//!	はずすボタン
		//--------------------------------------------------------------------
		[SerializeField]
		private AppButtonStyleComponent	m_detachBtnObj = null;
		
		//--------------------------------------------------------------------
		//!	ウィンドウパネル
		//--------------------------------------------------------------------
		[SerializeField]
		private GameObject	m_windowPanelObj = null;
		
		//--------------------------------------------------------------------
		//!	能力詳細パネル
		//--------------------------------------------------------------------
		[SerializeField]
		private GameObject	m_abilityDetailPanelObj = null;
		
		//--------------------------------------------------------------------
		//!	能力詳細デフォルトテキスト
		//--------------------------------------------------------------------
		[SerializeField]
		private GameObject	m_abilityDetailDefTexObj = null;
		
		//--------------------------------------------------------------------
		//!	パラメータパネル
		//--------------------------------------------------------------------
		[SerializeField]
		private GameObject	m_parameterPanelObj = null;
		
		//--------------------------------------------------------------------
		//!	顔アイコン
		//--------------------------------------------------------------------
		[SerializeField]
		private GameObject	m_faceIconObj = null;
		
		//--------------------------------------------------------------------
		//!	能力一覧エリアパネル
		//--------------------------------------------------------------------
		[SerializeField]
		private GameObject	m_abilityListAreaPanelObj = null;
		
		//--------------------------------------------------------------------
		//!	能力一覧エリアフィルターパネル
		//--------------------------------------------------------------------
		[SerializeField]
		private GameObject	m_abilityListAreaFilterPanelObj = null;
		
		//--------------------------------------------------------------------
		//!	もちものにセットボタン
		//--------------------------------------------------------------------
		[SerializeField]
		private AppButtonStyleComponent	m_setAbiBtnObj = null;
		
		//--------------------------------------------------------------------
		//!	矢印パネル
		//--------------------------------------------------------------------
		[SerializeField]
		private GameObject	m_arrowPanelObj = null;

		/// <summary>
		/// Previous-page button, registered as eButtonID.Recent; UpdatePager shows it only when
		/// m_page_index is above zero.
		/// </summary>
		[SerializeField]
		private GameObject RECENT_BUTTON;

		/// <summary>
		/// Next-page button, registered as eButtonID.Latest; UpdatePager shows it only when
		/// m_page_index is below the last page index.
		/// </summary>
		[SerializeField]
		private GameObject LATEST_BUTTON;

		/// <summary>
		/// Shows the current and last page numbers, each counted from 1, joined by a localized
		/// message.
		/// </summary>
		[SerializeField]
		private aeNGUILabelExtend PAGE_TEXT;

		/// <summary>
		/// Zero-based page of the Indep ability list. Initialize resets it to 0, the page buttons
		/// move it by one, and InitAbilityList and CreateAbilityAssetsList clamp it down to the
		/// last page.
		/// </summary>
		private int m_page_index = 0;

		/// <summary>
		/// Tells OnEndAssetsLoad which path to take: true builds the whole screen through
		/// InitializeAssetsEnd, false only refreshes the list.
		/// </summary>
		private bool m_call_InitializeAssetsEnd = false;

		//--------------------------------------------------------------------
		//!	外部設定情報(初回初期化情報)
		//--------------------------------------------------------------------
		private	sSettingInfo				m_settingInfo;
		
		//--------------------------------------------------------------------
		//!	ユニット詳細情報
		//--------------------------------------------------------------------
		private sUnitDetailInfo				m_unitDetailInfo;
		
		//--------------------------------------------------------------------
		//!	能力一覧管理
		//--------------------------------------------------------------------
		private AppMenuAbilitySetListInterface	m_abilityListInterface;
		/// <summary>
		/// Table view that shows m_abilityListInterface's items; setAbiListIndex and GetItemObject
		/// calls refer to positions in this view.
		/// </summary>
		private aeUITableViewComponent		m_abilityListCom			= null;
		
		//--------------------------------------------------------------------
		//!	ユニットパネル
		//--------------------------------------------------------------------
		private GameObject					m_unitPanelObj				= null;
		private AppMenuAbilitySetUnitPanelComponent m_unitPanelCom		= null;
		
		//--------------------------------------------------------------------
		//!	能力詳細パネル
		//--------------------------------------------------------------------
		private GameObject					m_abilityDetailInfoPanelObj	= null;
		private AppMenuAbilitySetAbilityDetailPanelComponent m_abilityDetailInfoPanelCom	= null;
		
		//--------------------------------------------------------------------
		//!	能力セット情報
		//--------------------------------------------------------------------
		private sSetAbilityInfo				m_setAbiInfo;
		
		//--------------------------------------------------------------------
		//!	ソートタイプ
		//--------------------------------------------------------------------
		private int				m_sortType;
		/// <summary>
		/// Parallel to sortIdList: entry i here is the sort menu button for the sort key at entry i
		/// there, and both are indexed by m_sortType.
		/// </summary>
		private AppSortMenu.eType[] sortTypeList = new AppSortMenu.eType[]{
			AppSortMenu.eType.AddParam,
			AppSortMenu.eType.Rarity,
			AppSortMenu.eType.Obtain,
		};
		/// <summary>
		/// Sort keys passed to AppSort.Ability, indexed by m_sortType; the tutorial start uses the
		/// position of Obtain here, which is 2.
		/// </summary>
		private AppSort.eAbilitySort[] sortIdList= new AppSort.eAbilitySort[]{
			AppSort.eAbilitySort.AddNum,
			AppSort.eAbilitySort.Rarity,
			AppSort.eAbilitySort.Obtain,
		};
		
		/// <summary>
		/// Built in InitSortMenu; its selIndex mirrors m_sortType when the menu is set up.
		/// </summary>
		private AppSortMenu.sSettingInfo m_sortMenuSettingInfo;
		
		//--------------------------------------------------------------------
		//!	能力強化フロー
		//--------------------------------------------------------------------
		private AppAbilityStrengthenFlow		m_abilityStrengthenFlow;
		
		//--------------------------------------------------------------------
		//!	能力セットフロー
		//--------------------------------------------------------------------
		private AppSetCharacterAbiFlow			m_setCharacterAbiFlow;
		
		//--------------------------------------------------------------------
		//!	能力解除フロー
		//--------------------------------------------------------------------
		private AppReleaseCharacterAbiFlow		m_releaseCharacterAbiFlow;
		
		//--------------------------------------------------------------------
		//!	パラメータパネル.
		//--------------------------------------------------------------------
		private AppMenuUnitParameterComponent	m_parameterPanelCom;
		
		//--------------------------------------------------------------------
		//!	ショップメニュー.
		//--------------------------------------------------------------------
		private GameObject						m_shopObj;
		private AppMenuModuleShop				m_shopCom;
		
		/// <summary>
		/// Index in the Indep ability list of an ability with the same ID as the slot's current
		/// one, or -1. Set by DetachAbility and OnOverWriteWinEnd, read by
		/// SetDispAbilityReleaseCompWindow to choose its completion text.
		/// </summary>
		private int								m_isExistInIndepAbilityList;
		
		#region function

		//--------------------------------------------------------------------
		//!	更新処理関連.
		//--------------------------------------------------------------------
		void Start()
		{

		}

		//--------------------------------------------------------------------
		//!	更新処理.
		//--------------------------------------------------------------------
		void Update()
		{
			// Queued requests are handled before the state switch, so a state set by InitFirst or
			// Initialize is acted on in the same frame.
			UpdateRequest();
			
			switch( (eStatusID)m_rno0 )
			{
			case eStatusID.Invalid:				//! 無効.
				break;
				
			case eStatusID.WaitStandby:			//! 初期化待ち
				break;

			case eStatusID.WaitInitialized:		//! 初期化待ち
				break;
				
			case eStatusID.ActionSelSlot:		//! セルを選択中.
				break;

			// Rebuild after a completed request: the table is reset, any spring animation on the
			// scroll panel is stopped with a zero target, and the clip offset and local position
			// are put back so the rebuilt list starts from its top.
			case eStatusID.UpdateWait:
				m_abilityListCom.Reset(true);
				var drag_scroll = aeGameObject.GetComponent<SpringPanel>(m_abilityListObj);
				if (drag_scroll != null)
				{
					drag_scroll.enabled = false;
					drag_scroll.target = new Vector3(0f, 0f, 0f);
				}
				var panel = aeGameObject.GetComponent<UIPanel>(m_abilityListObj);
				panel.clipOffset = new Vector2(0f, 0f);
				aeGameObject.SetLocalPosition(m_abilityListObj, new Vector3(10f, 0f, 0f));
				// -1 makes WaitUpdateAbilityList2 take the full refresh path, which rebuilds the
				// unit panel and returns to slot selection.
				m_setAbiInfo.setSlotIndex = -1;
				// The new asset list is built before checking for icons without a handle; if none
				// lack one the state moves straight to WaitUpdateAbilityList1, otherwise
				// OnEndAssetsLoad changes it once the load finishes.
				CreateAbilityAssetsList();
				RequestAssetsIfNeeded();
				break;

			case eStatusID.WaitUpdateAbilityList1:
				// One extra frame passes here before the list is redrawn in
				// WaitUpdateAbilityList2.
				SetRno((int)eStatusID.WaitUpdateAbilityList2);
				break;

			case eStatusID.WaitUpdateAbilityList2:
				// After a page or sort change the slot is still chosen, so only the list is
				// redrawn and ability selection resumes; after UpdateWait the index is -1, so the
				// unit panel and detail area are rebuilt too and slot selection resumes.
				if (m_setAbiInfo.setSlotIndex != -1)
				{
					UpdateAbilityInfoWithoutSetSelectSlotMode();
					SetRno((int)eStatusID.ActionSelAbility);
				}
				else
				{
					UpdateAbilityInfo();
					SetRno((int)eStatusID.ActionSelSlot);
				}
				break;
			case eStatusID.UpdateAbilityInfo:	//! 能力情報の作成処理中.
				break;
				
			case eStatusID.MenuEnd:				//! メニュー終了中.
				break;
			}
		}
		
		//--------------------------------------------------------------------
		//!	終了検知.
		//--------------------------------------------------------------------
		public override void OnDestroy()
		{
			base.OnDestroy();
		}
		
		//--------------------------------------------------------------------
		//!	破棄.
		//--------------------------------------------------------------------
		public void Release()
		{
			//! 初期化判定
			m_isInitialized = false;
			
			//! 各種データのクリアと待機状態へ
			SetRno( (int)eStatusID.Invalid );
			// Undoes InitFirst and the load work: the state returns to Invalid, the button group
			// and back handler are removed, instantiated panels are released and destroyed, the
			// shop object goes back to the shared cache, and the open bundle request is deleted.
			// InitFirst and Initialize call it when a step fails.
			SetMenuStatusID( eMenuStatusID.Invalid );
			
			//! ボタンイベント削除
			DeleteButtonEvent();

			// Pairs with the registration at the end of InitializeAssetsEnd, so back presses stop
			// reaching a released menu.
			AppGlobalMenu.ReleaseBackButtonEvent( OnSelBackButton );
			
			//! ユニットパネルスクリプトの破棄
			if( m_unitPanelCom != null )
			{
				m_unitPanelCom.Release();
				m_unitPanelCom = null;
			}
			
			//! ユニットパネルオブジェクトの削除
			if( m_unitPanelObj != null )
			{
				// Unparenting takes the panel out of the hierarchy at once, since Unity's Destroy
				// only removes the object at the end of the frame.
				m_unitPanelObj.transform.parent = null;
				Destroy(m_unitPanelObj);
				m_unitPanelObj = null;
			}
			
			//! 能力情報パネルスクリプトの破棄
			if( m_abilityDetailInfoPanelCom != null )
			{
				m_abilityDetailInfoPanelCom.Release();
				m_abilityDetailInfoPanelCom = null;
			}
			
			//! 能力情報パネルオブジェクトの削除
			if( m_abilityDetailInfoPanelObj != null )
			{
				m_abilityDetailInfoPanelObj.transform.parent = null;
				Destroy(m_abilityDetailInfoPanelObj);
				m_abilityDetailInfoPanelObj = null;
			}

			// The table view lives on the serialized m_abilityListObj, so it is only reset here,
			// not destroyed.
			if (m_abilityListCom != null)
			{
				m_abilityListCom.Reset(true);
			}

			//! ショップメニュー.
			if(m_shopCom != null)
			{
				m_shopCom.Release();
				m_shopCom = null;
			}
			
			if( m_shopObj != null )
			{
				// The shop object came from AppShareCacheObject in CreateShop, so it is handed
				// back there rather than destroyed.
				AppShareCacheObject.Instance().DeleteObject(m_shopObj);
				m_shopObj = null;
			}

			// Drops any asset bundle request still open under this menu's name.
			AppMenuAssetBundleRequest.Instance().DeleteRequest(REQUEST_NAME);
		}
		
		//--------------------------------------------------------------------
		//!	リクエスト通知の反応(Update中に行われる)
		//--------------------------------------------------------------------
		private void UpdateRequest()
		{
			//! update requests.
			AppRequestInfoFactory.stRequestInfo ret_request = new AppRequestInfoFactory.stRequestInfo();
			// Keeps fetching until no request remains under REQUEST_NAME, so several requests
			// posted in one frame are all handled in this frame.
			while(AppRequestInfo.Instance().Get(REQUEST_NAME, ref ret_request))
			{
				eRequestID request_id = (eRequestID)ret_request.detail.req_id;
				
				//! 初回初期化.
				sInitializeInfo initialize;
				
				switch(request_id)
				{
				case eRequestID.InitFirst:		//! 初回初期化情報通知.
					InitFirst(ret_request.detail.data);
					break;
					
				case eRequestID.Initialize:		//! 初期化情報通知.
					// The Initialize request carries an sInitializeInfo; only its unitInfo and
					// callback are passed on.
					initialize   = (sInitializeInfo)ret_request.detail.data;
					Initialize( initialize.unitInfo, initialize.callback );
					break;
				}
			}
		}

		private void UpdateAbilityInfoWithoutSetSelectSlotMode()
		{
			// Until this tutorial step is finished the list is not rebuilt; instead the back
			// handler is removed and the global menu changes room, leaving this screen.
			if (false == AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.afterIg"))
			{
				AppGlobalMenu.ReleaseBackButtonEvent(OnSelBackButton);
				AppGlobalMenu.Instance().ChangeRoom(2);
				return;
			}

			InitAbilityList();
		}
		
		/// <summary>
		/// Full refresh after UpdateWait: rebuilds the list, the unit panel and the detail area,
		/// hides the front filter shown by the completion dialogs, and returns to slot selection
		/// with all frames cleared.
		/// </summary>
		private void UpdateAbilityInfo()
		{
			UpdateAbilityInfoWithoutSetSelectSlotMode();
			InitUnitInfoPanel();
			InitAbilityDetailInfo();

			AppGlobalMenu.Instance().HideFrontFilter(eFrontFilterFlgID.Normal);
			SetSelectSlotMode(true, false);
		}
		
		//--------------------------------------------------------------------
		//!	初回初期化.
		//!	ロードしたアセットを画面へ送信する際に使用する.
		//--------------------------------------------------------------------
		public override void InitFirst(object data=null)
		{
			// Skipped once the screen has finished a full build; m_isInitialized turns true only
			// near the end of InitializeAssetsEnd.
			if( m_isInitialized ) return;

			//! 設定情報の取得.
			m_settingInfo.Set( (sSettingInfo)data );
			
			//! ボタンイベントの登録.
			RegistButtonEvent();
			
			//! 外部アクセス可能にする
			SetRno( (int)eStatusID.Standby );
			// Standby is set before the checks below, so the menu reports itself ready; if any
			// check fails, Release sets both states back to Invalid.
			SetMenuStatusID( eMenuStatusID.Standby );
			
			//! 不正チェック.
			if( m_cam == null ) goto FAILED;
			
			//! カメラ停止.
			m_cam.enabled = false;

			// Each step returns false on a missing serialized reference, prefab or component; the
			// first failure jumps to Release, and onStandby is raised only when all succeed.
			if (false == InitPager() ) goto FAILED;
			
			//! ユニットパネルの初期化
			if( false == InitFirstUnitPanel() ) goto FAILED;

			//! 能力リストの初期化
			if( false == InitFirstTableView() ) goto FAILED;

			//! 能力情報パネルの初期化
			if( false == InitFirstAbilityDetailInfoPanel() ) goto FAILED;
			
			//! HTTP通信の初期化
			if( false == InitFirstHttpRequestFlow() ) goto FAILED;
			
			if( m_settingInfo.callback.onStandby != null ) m_settingInfo.callback.onStandby( this );
			
			return;
			
		FAILED:
			Release();
		}
		
		//--------------------------------------------------------------------
		//!	初回初期化(ユニットパネル).
		//--------------------------------------------------------------------
		private bool InitFirstUnitPanel()
		{
			// Loads the unit panel prefab once and parents it under m_unitInfoPanelObj with zero
			// local position and unit scale; a panel kept from an earlier call is reused as it is.
			if( m_unitInfoPanelObj == null ) return false;
			
			//! ユニットパネルのオブジェクトが作成済みならそれを使用できるか試みる
			if( m_unitPanelObj != null ) goto SUCCEEDED;
						
			//! ユニットパネルのオブジェクトを生成
			m_unitPanelObj = aeResource.Load<GameObject>( (int)Environment.eResourceTag.UIMenu, "Prefabs/Menu/CharacterDetail/AbilitySet/AbilitySetUnitPanel", true );
			if( m_unitPanelObj == null ) goto FAILED;
			
			//! ユニットパネルのスクリプトを取得
			m_unitPanelCom = m_unitPanelObj.GetComponent<AppMenuAbilitySetUnitPanelComponent>();
			if( m_unitPanelCom == null ) goto FAILED;
			
			//! ユニットパネルの初期化
			m_unitPanelCom.SetDefault();
			
			//! ユニットパネルを配置
			m_unitPanelObj.transform.parent = m_unitInfoPanelObj.transform;
			m_unitPanelObj.transform.localPosition = Vector3.zero;
			m_unitPanelObj.transform.localScale = Vector3.one;
			
		SUCCEEDED:
			return true;
			
		FAILED:
			return false;
		}
		
		//--------------------------------------------------------------------
		//!	リストの初回設定
		//--------------------------------------------------------------------
		private bool InitFirstTableView()
		{
			if( m_abilityListObj == null )	return false;
			
			//! 能力リストの管理データの生成
			if( m_abilityListInterface == null )
			{
				// Created once and kept across Initialize calls; InitAbilityList hands it new
				// settings each time the list is rebuilt.
				m_abilityListInterface = new AppMenuAbilitySetListInterface();
				m_abilityListInterface.Reset();
			}
			
			//! 能力リストの初期化
			m_abilityListCom = m_abilityListObj.GetComponent<aeUITableViewComponent>();
			if( m_abilityListCom == null ) goto FAILED;
			
			return true;
			
		FAILED:
			return false;
		}
		
		//--------------------------------------------------------------------
		//!	能力情報パネルの初回設定
		//--------------------------------------------------------------------
		private bool InitFirstAbilityDetailInfoPanel()
		{
			// Loads and parents the detail panel once, the same way as InitFirstUnitPanel, and
			// leaves it hidden until an icon with an ability is shown.
			if( m_abilityDetailPanelObj == null ) return false;
			
			//! 能力情報パネルのオブジェクトが作成済みならそれを使用できるか試みる
			if( m_abilityDetailInfoPanelObj != null ) goto SUCCEEDED;
						
			//! 能力情報パネルのオブジェクトを生成
			m_abilityDetailInfoPanelObj = aeResource.Load<GameObject>( (int)Environment.eResourceTag.UIMenu, "Prefabs/Menu/CharacterDetail/AbilitySet/AbilityDetailPanel", true );
			if( m_abilityDetailInfoPanelObj == null ) return false;
			
			//! 能力情報パネルのスクリプトを取得
			m_abilityDetailInfoPanelCom = m_abilityDetailInfoPanelObj.GetComponent<AppMenuAbilitySetAbilityDetailPanelComponent>();
			if( m_abilityDetailInfoPanelCom == null ) return false;
			
			//! 能力情報パネルを配置
			m_abilityDetailInfoPanelObj.transform.parent = m_abilityDetailPanelObj.transform;
			m_abilityDetailInfoPanelObj.transform.localPosition = Vector3.zero;
			m_abilityDetailInfoPanelObj.transform.localScale = Vector3.one;
			
			//! 情報パネルを非表示へ
			m_abilityDetailInfoPanelCom.Hide();
			
		SUCCEEDED:
			return true;
		}
		
		//--------------------------------------------------------------------
		//!	HTTP通信の初回設定
		//--------------------------------------------------------------------
		private bool InitFirstHttpRequestFlow()
		{
			//! 能力強化フローの初期化
			if( m_abilityStrengthenFlow == null )
			{
				// The three flows are created once and reused for every set, release and
				// strengthen request; their error callbacks read GetErrorType from these same
				// instances.
				m_abilityStrengthenFlow = new AppAbilityStrengthenFlow();
			}
			
			//! 能力セットフローの初期化.
			if( m_setCharacterAbiFlow == null )
			{
				m_setCharacterAbiFlow = new AppSetCharacterAbiFlow();
			}
			
			//! 能力解除フローの初期化.
			if( m_releaseCharacterAbiFlow == null )
			{
				m_releaseCharacterAbiFlow = new AppReleaseCharacterAbiFlow();
			}
			
			return true;
		}
		
		//--------------------------------------------------------------------
		//!	初期化.
		//--------------------------------------------------------------------
		public override void Initialize( object data=null, AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo callback=null )
		{
			// Without the root panel nothing can be shown, so the call returns without calling
			// Release.
			if( m_rootMenuPanelObj == null ) return;
			
			//! デリゲート
			if( callback != null )
			{
				// m_settingInfo.callback exists only after InitFirst has run sSettingInfo.Set, so
				// InitFirst must come before Initialize.
				m_settingInfo.callback.Set(callback);
			}
			
			//! 設定情報
			if( data == null ) goto FAILED;

			//! ページャの初期化.
			m_page_index = 0;
			
			//! ユニット詳細情報の初期化
			m_unitDetailInfo.unitInfo = (AppMenuCharacterDetailComponent.sUnitDetailInfo)data;
			// DropUnitNew is called only when the unit's owner ID equals the current user's ID.
			if (m_unitDetailInfo.unitInfo.unitInfo.playerData.GetUserId() == AppApplicationManager.GetUserDataInstance().GetUserId())
			{
				m_unitDetailInfo.unitInfo.unitInfo.unitData.DropUnitNew();
			}

			// The asset list must exist before RequestAssets, which requests icons for its
			// entries; passing true routes the load completion to InitializeAssetsEnd.
			CreateAbilityAssetsList();
			if( false == RequestAssets( true ) ) goto FAILED;
			
			return;
			
		FAILED:
			Release();
		}
		
		//--------------------------------------------------------------------
		//!	アセットの読み込み完了イベント.
		//--------------------------------------------------------------------
		private void InitializeAssetsEnd()
		{
			//! カメラ設定;
			m_cam.enabled = true;
			
			//! ルートパネルのアクティブ化
			m_rootMenuPanelObj.SetActive(true);
			
			//! ユニットパネルの初期化
			if( false == InitUnitInfoPanel() ) goto FAILED;
			
			//! パラメータの初期化.
			if( false == InitParameter() ) goto FAILED;

			//! 能力セット顔アイコンの初期化.
			if( false == InitFaceIcon() ) goto FAILED;
			
			//! ソートメニューの初期化
			if (false == InitSortMenu()) goto FAILED;
			
			//! 能力リストの初期化
			if( false == InitAbilityList() ) goto FAILED;

			//! 能力情報パネルの初期化
			if( false == InitAbilityDetailInfo() ) goto FAILED;
			
			//! 管理変数クリア
			m_setAbiInfo.Clear();
			
			// The build order above matters: the face icon uses the image stored by
			// OnEndLoadAsset, and InitSortMenu sets m_sortType before InitAbilityList sorts with
			// it. Slot selection mode then clears frames and choices before m_isInitialized turns
			// true, which also stops InitSortMenu reloading the sort type on later calls.
			SetSelectSlotMode(true, false);
			m_isInitialized = true;

			// While this tutorial step is unfinished the sort button is disabled and the tutorial
			// asset is loaded, and onInitialized is raised from OnLoadTutorialAssetEnd instead of
			// below.
			if (false == AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.afterIg"))
			{
				this.m_sortBtnObj.SetEnableButton(false);
				this.m_sortBtnObj.SetButtonModeColor(AppButtonStyleComponent.eButtonMode.Negative, false);

				LoadTutorialAsset();
			}
			else
			{
				SetRno((int)eStatusID.ActionSelSlot);

				if( m_settingInfo.callback.onInitialized != null ) m_settingInfo.callback.onInitialized( this );
				AppGlobalMenu.Instance().ShowBackButton();
			}

			// Registered on both paths; removed again in Release, OnSelBackButton and
			// UpdateAbilityInfoWithoutSetSelectSlotMode.
			AppGlobalMenu.Instance().RegistBackButtonEvent(OnSelBackButton);
			
			return;

			FAILED:
			return;
		}

		//--------------------------------------------------------------------
		//!	初期化(パラメータ)
		//--------------------------------------------------------------------
		private bool InitParameter()
		{
			if( m_parameterPanelObj == null ) return false;
			
			// The component is looked up once and cached; the unit data is passed again on every
			// call.
			if( m_parameterPanelCom == null )
			{
				m_parameterPanelCom = m_parameterPanelObj.GetComponent<AppMenuUnitParameterComponent>();
				if( m_parameterPanelCom == null ) goto FAILED;
			}
			
			AppMenuUnitParameterComponent.sSettingInfo setInfo = new AppMenuUnitParameterComponent.sSettingInfo();
				setInfo.unitInfo				= m_unitDetailInfo.unitInfo.unitInfo;
			
			return m_parameterPanelCom.InitItem(setInfo);
			
		FAILED:
			return false;
		}

		/// <summary>
		/// ボタン用の初期化
		/// </summary>
		private bool InitPager()
		{
			// Both page buttons start hidden and the page text empty; UpdatePager fills them in
			// once the list exists.
			RECENT_BUTTON.SetActive(false);
			LATEST_BUTTON.SetActive(false);
			this.PAGE_TEXT.text = string.Empty;
			this.PAGE_TEXT.SetDimensions();

			return true;
		}

		private void UpdatePager(int max_page)
		{
			var ready = false;

			// With max_page 2 and m_page_index 0 only the next button can show; at index 2 only
			// the previous button can show.
			var recent_button_enbale = this.m_page_index > 0;
			var latest_button_enable = this.m_page_index < max_page;

			// Page buttons are allowed only while picking an ability or while the list is being
			// rebuilt; in any other state both stay hidden even when more pages exist.
			switch ((eStatusID)m_rno0)
			{
				case eStatusID.ActionSelAbility:
				case eStatusID.WaitUpdateAbilityList1:
				case eStatusID.WaitUpdateAbilityList2:
					ready = true;
					break;
			}
			if (false == ready)
			{
				recent_button_enbale = false;
				latest_button_enable = false;
			}

			this.RECENT_BUTTON.SetActive(recent_button_enbale);
			if (recent_button_enbale)
			{
				AppModuleSpriteHelper.SetActiveButtonStyle(this.RECENT_BUTTON, true);
			}

			this.LATEST_BUTTON.SetActive(latest_button_enable);
			if (latest_button_enable)
			{
				AppModuleSpriteHelper.SetActiveButtonStyle(this.LATEST_BUTTON, true);
			}

			// index は 0 からだけど表記は 1 からだよってことにする
			this.PAGE_TEXT.text = string.Format("{0}{1}{2}", this.m_page_index + 1, AppLocalize.GetInstance().GetMsg(213), max_page + 1);
			this.PAGE_TEXT.SetDimensions();
		}

		//--------------------------------------------------------------------
		//!	顔アイコン表示.
		//--------------------------------------------------------------------
		private bool InitFaceIcon()
		{
			if(m_faceIconObj == null) return false;
			
			AppMenuUnitFaceIcon faceIconCom = m_faceIconObj.GetComponent<AppMenuUnitFaceIcon>();
			if(faceIconCom == null) goto FAILED;
			
			AppMenuUnitFaceIcon.sSettingInfo setInfo = new AppMenuUnitFaceIcon.sSettingInfo();
				// Uses the image OnEndLoadAsset stored for the face icon handle; it is null if
				// that load has not delivered.
				setInfo.iconObj				= m_unitDetailInfo.assetsFaceIconInfo.data as GameObject;
				setInfo.unitInfo			= m_unitDetailInfo.unitInfo.unitInfo;

			return faceIconCom.InitItem(setInfo);

			FAILED:
			return false;
		}
		//--------------------------------------------------------------------
		//!	初期化(ユニット情報パネル)
		//--------------------------------------------------------------------
		private bool InitUnitInfoPanel()
		{
			if( m_unitInfoPanelObj == null ) return false;
			if( m_unitPanelObj == null ) return false;
			if( m_unitPanelCom == null ) return false;

			//! 設定情報
			AppMenuAbilitySetUnitPanelComponent.sSettingInfo setInfo = new AppMenuAbilitySetUnitPanelComponent.sSettingInfo();
				// The unit panel gets this menu's button group and eButtonID.AbilitySetList as its
				// starting ID; OnSelButton later tells its slots apart with IsAbilityIcon.
				setInfo.btnGpPri			= (int)AppBtnEventGpPri.ePri.CharacterDetailAbilitySet;
				setInfo.btnPriTop			= (int)eButtonID.AbilitySetList;
				setInfo.unitDetailInfo.Set(m_unitDetailInfo);
			
			//! 初期化
			if( false == m_unitPanelCom.Initialize( setInfo ) ) goto FAILED;
			
			return true;
			
		FAILED:
			return false;
		}
		
		//--------------------------------------------------------------------
		//!	初期化(能力リスト)(ボタンの状態更新無し現在の状態を維持するだけ).
		//--------------------------------------------------------------------
		private bool InitAbilityList()
		{
			//! 不正チェック.
			if( m_abilityListObj == null ) return false;
			
			//! 能力リストの作成
			var all_abilitys		= AppApplicationManager.GetUserDataInstance().GetIndepAbilityList();
			// The Indep abilities are sorted by the key at m_sortType and then cut down to one
			// page.
			var sorted_all_abilitys	= AppSort.Ability(all_abilitys, this.sortIdList[m_sortType]);

			int UNIT_ABILITY_LIST_ITEMS = AppModuleConstHelper.GetUnitAbilityListItems();

			// Last page index, counted from 0: if the page size were 10, 25 abilities give 24 / 10
			// = 2, and an empty list gives -1 / 10, which C# truncates to 0.
			var max_size	= ((sorted_all_abilitys.Count - 1) / AppModuleConstHelper.GetUnitAbilityListItems());

			if (m_page_index > max_size)
			{
				m_page_index = max_size;
			}

			// First item of the page: page 2 with 10 per page starts at item 20, and the loop
			// stops after item 29 or at the end of the list.
			var index = m_page_index * UNIT_ABILITY_LIST_ITEMS;
			
			// A new page list replaces the unit's abilityList on each call; the same list object
			// is handed to the list interface below.
			m_unitDetailInfo.unitInfo.abilityList = new System.Collections.Generic.List<AppAbilityUserData>();
			for (var i = index; i < sorted_all_abilitys.Count && i < index + UNIT_ABILITY_LIST_ITEMS; i++)
			{
				m_unitDetailInfo.unitInfo.abilityList.Add(sorted_all_abilitys[i]);
			}
			// Called after the clamp so the page buttons and text match the page actually shown.
			this.UpdatePager(max_size);

			//! 能力リストの設定.
			var listInterfaceSettingInfo = new AppMenuAbilitySetListInterface.sSettingInfo();
			{
				listInterfaceSettingInfo.btnGpPri 		= (int)AppBtnEventGpPri.ePri.CharacterDetailAbilitySet;
				listInterfaceSettingInfo.btnPri			= (int)eButtonID.AbilityList;
				listInterfaceSettingInfo.btnPriMax		= (int)eButtonID.AbilityList;
				listInterfaceSettingInfo.abilityList	= m_unitDetailInfo.unitInfo.abilityList;
				listInterfaceSettingInfo.iconType		= AppMenuAbilityIcon.eType.abilityEdit;
				// The list interface also gets abilityAssetsList, whose icon images are filled in
				// by OnAbilityIconLoadEnd.
				listInterfaceSettingInfo.abilityInfoList = m_unitDetailInfo.abilityAssetsList;
			}
			if( false == m_abilityListInterface.Initialize( listInterfaceSettingInfo ) ) goto FAILED;

			//! リストの更新.
			var scroll_view = new aeUITableViewComponent.stSetting();
			{
				scroll_view.target	= m_abilityListInterface;
			}

			// The table view is pointed at the reinitialised interface and rebuilt from it.
			m_abilityListCom.Initialize( scroll_view, true );
			
			return true;
			
		FAILED:
			return false;
		}
		
		//--------------------------------------------------------------------
		//!	初期化(能力情報エリア)
		//--------------------------------------------------------------------
		private bool InitAbilityDetailInfo()
		{
			//! デフォルトテキストを表示
			if( m_abilityDetailDefTexObj == null ) return false;
			
			//! 能力情報パネルを不正チェック
			if( m_abilityDetailInfoPanelCom == null ) return false;
			
			//! デフォルトテキストを表示
			m_abilityDetailDefTexObj.SetActive(true);
			
			//! 能力情報パネルを非表示
			m_abilityDetailInfoPanelCom.Hide();
			
			return true;
		}
		
		//--------------------------------------------------------------------
		//!	初期化(並び順ボタン設定)
		//--------------------------------------------------------------------
		private bool InitSortMenu()
		{
			if (m_sortPanelObj == null) return false;

			if (m_sortBtnObj == null) goto FAILED;

			// The sort type is chosen only before the first full build; later calls keep
			// m_sortType as the user left it.
			if (false == m_isInitialized)
			{
				if (false == AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.afterIg"))
				{
					// During the tutorial the sort is forced to Obtain: the loop counts the
					// entries before Obtain in sortIdList, which is 2 for the current array, so
					// the tutorial list starts in Obtain order.
					int saveCount = 0;
					
					var sortIds = this.sortIdList;
					for (var i = 0; i < sortIds.Length; i++)
					{
						var sortId = sortIds[i];

						if (sortId == AppSort.eAbilitySort.Obtain)
						{
							break;
						}
						saveCount++;
					}
					this.m_sortType = saveCount;
				}
				else
				{
					// Otherwise the last sort saved by OnSelectSortButton is restored.
					this.m_sortType = AppLocalDataContainer.GetInstance().GetSortType(AppLocalDataContainer.eSortType.AbilitySet);
				}
			}

			this.m_sortMenuSettingInfo.rootPos = this.m_sortPanelObj.transform.localPosition;
			this.m_sortMenuSettingInfo.typeList = this.sortTypeList;
			this.m_sortMenuSettingInfo.selIndex = this.m_sortType;
			this.m_sortMenuSettingInfo.space = 10.0f;
			// Height is iconSize.y times the number of sort types plus space times that number,
			// then minus 1: with three types and space 10 that is 3 × iconSize.y + 29. iconSize is
			// whatever the settings struct already holds, since it is not set here.
			this.m_sortMenuSettingInfo.clipSize = new Vector2(this.m_sortMenuSettingInfo.iconSize.x, this.m_sortMenuSettingInfo.iconSize.y * this.sortTypeList.Length + this.m_sortMenuSettingInfo.space * this.sortTypeList.Length - 1);
			// The sort menu reports the picked index through OnSelectSortButton.
			this.m_sortMenuSettingInfo.prg = this.OnSelectSortButton;

			AppSortMenu.Instance().Initialize(this.m_sortMenuSettingInfo);
			
			this.m_sortBtnObj.SetEnableButton(true);
			this.m_sortBtnObj.SetButtonModeColorAndText(AppButtonStyleComponent.eButtonMode.Positive, AppSortMenu.Instance().GetNowSelBtnText());

			return true;
			
		FAILED:
			return false;
		}
		
		//--------------------------------------------------------------------
		//!	ショップメニューの生成.
		//--------------------------------------------------------------------
		private bool CreateShop()
		{
			//! 既に生成済みなら無駄な処理をしない.
			if(m_shopObj != null && m_shopCom != null)	return true;
			
			//! プレハブからオブジェクトの生成を試みる.
			if(m_shopObj == null)
			{
				// Shop objects come from the shared cache and are handed back to it in Release.
				m_shopObj = AppShareCacheObject.Instance().GetMenuObject("Prefabs/Menu/Shop/ShopMenuRoot");
				if(m_shopObj == null) goto FAILED;
			}
			
			//! コンポーネントの取得を試みる.
			m_shopCom = m_shopObj.GetComponent<AppMenuModuleShop>();
			
			m_shopCom.SetDefault();
			m_shopObj.SetActive(true);
			
			return true;
			
			FAILED:
			return false;
		}
		
		//--------------------------------------------------------------------
		//!	スロットセントモード.
		//--------------------------------------------------------------------
		private bool SetSelectSlotMode(bool isClearSlotFrame, bool on_back)
		{
			// On a back press while a list icon is picked, only that pick is dropped and the
			// buttons reset; the state stays in ability selection, so a second back press returns
			// to slot selection.
			if (on_back &&  m_setAbiInfo.setAbiListIndex != -1)
			{
				this.InitAbilityListWithButton();
				return true;
			}
			//! 管理対象を確認
			if( m_setAbiInfo.setAbiListIndex != -1 )
			{
				// The old list frame is hidden here, while setAbiListIndex still locates it,
				// before the index is cleared below.
				var obj = m_abilityListCom.GetItemObject( m_setAbiInfo.setAbiListIndex );
				if( obj != null )
				{
					var abiCom = obj.GetComponent<AppMenuAbilityIcon>();
					if( abiCom != null )
					{
						abiCom.HideSelectFrameObj();
					}
				}
			}
			
			//! リストエリアを非表示.
			if( HideAbilityListArea() == false ) return false;
			
			//! リストの選択を解除.
			m_abilityListInterface.SetSelItemIndex( -1 );
			
			//! セルのフレームを非表示
			//! セット管理のクリア.
			if(isClearSlotFrame)
			{
				// isClearSlotFrame true clears both choices and every slot frame; false keeps the
				// chosen slot and drops only the list pick.
				m_unitPanelCom.HideIconFrameAll();

				m_setAbiInfo.Clear();
			}
			else
			{
				m_setAbiInfo.ClearSetInfo();
			}

			//! テキスト設定
			aeNGUILabelExtend defLabel = m_abilityDetailDefTexObj.GetComponent<aeNGUILabelExtend>();
			if( defLabel != null )
			{
				defLabel.text = AppLocalize.GetInstance().GetMsg(1631);
			}

			//! デフォルトテキストを表示
			m_abilityDetailDefTexObj.SetActive(true);

			//! 能力情報パネルを非表示
			m_abilityDetailInfoPanelCom.Hide();
			
			//! 矢印の消去
			m_arrowPanelObj.SetActive( false );

			// The state changes before UpdatePager, which hides both page buttons in
			// ActionSelSlot.
			SetRno((int)eStatusID.ActionSelSlot);
			
			var all_abilitys		= AppApplicationManager.GetUserDataInstance().GetIndepAbilityList();

			// Same last-page formula as InitAbilityList, computed on the unsorted list; sorting
			// does not change the count, so the result matches.
			var max_size	= ((all_abilitys.Count - 1) / AppModuleConstHelper.GetUnitAbilityListItems());
			this.UpdatePager(max_size);

			return true;
		}

		//--------------------------------------------------------------------
		//!	能力選択モード.
		//--------------------------------------------------------------------
		private bool SetSelectAbilityMode(bool isClearAbiFrame)
		{
			//! リストエリアを表示.
			if( ShowAbilityListArea(isClearAbiFrame) == false ) return false;

			// During the tutorial, until its ability set phase ends, a guide with an arrow points
			// at the list item whose ability ID is TUTORIAL_SET_ABILITY_ID.
			if (false == AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.afterIg"))
				{
					bool nava_flag = AppMenuTutorialStateHelper.IsAbilitySetTutorialPhaseEnd();
				if (false == nava_flag)
				{

					int index = 0;
					// Scans the visible table items; index ends as the matching item's position,
					// or 0 when none matches because it is reset to 0 after each miss.
					for (int i = 0; i < m_abilityListInterface.GetTableItemCount(m_abilityListCom); i++)
					{
						index = m_abilityListCom.GetItemObject(i).gameObject.GetComponent<AppMenuAbilityIcon>().GetSettingInfo().abilityData.GetAbilityId();
						if (index == AppApplicationManager.TUTORIAL_SET_ABILITY_ID)
						{
							index = i;
							break;
						}
						index = 0;
					}

					Vector3 initPos = new Vector3(-382.5f, -150f, 0f);
			        Vector2 space = new Vector2(187.5f, 0f);
			        {

			            aeList<string> naviText = new aeList<string>(32);
			            naviText.Add(AppLocalize.GetInstance().GetMsg(3017));

			            var naviInfo = new AppModuleNavi.stNaviInfo(AppModuleNavi.eNaviIconType.CharacterA, AppModuleNavi.eNaviMessageType.Right, naviText.ToArray(), new Vector3(-330f, -320f, 0f));

			            // The arrow's x is -382.5 plus 187.5 times (index % 5): item 7 gives 7 % 5
			            // = 2 and x = -382.5 + 375 = -7.5, while y stays -150.
			            var arrowInfo = new AppModuleNavi.stArrowInfo(true, AppModuleNavi.eArrowIconType.Default, initPos + new Vector3(space.x * (index % 5), 0, 0), new Vector3(0f, 0f, 90f));
			          
			            AppModuleNavi.ShowStayNavi(naviInfo, new AppModuleNavi.stFilterInfo(false), arrowInfo);
			        }
				}
			}


			// State first, then UpdatePager, so the page buttons can show in ability selection.
			SetRno((int)eStatusID.ActionSelAbility);
			var all_abilitys		= AppApplicationManager.GetUserDataInstance().GetIndepAbilityList();

			var max_size	= ((all_abilitys.Count - 1) / AppModuleConstHelper.GetUnitAbilityListItems());
			this.UpdatePager(max_size);

			return true;
		}
		
		//--------------------------------------------------------------------
		//!	能力リストエリアを表示.
		//--------------------------------------------------------------------
		private bool ShowAbilityListArea(bool isClearAbiFrame)
		{
			//! リストの不正チェック.
			if( m_abilityListCom == null ) return false;
			if( m_abilityListInterface == null ) goto FAILED;
			
			// The filter panel that HideAbilityListArea turns on is turned off to expose the list.
			m_abilityListAreaFilterPanelObj.SetActive(false);
			m_abilityListAreaPanelObj.SetActive(true);
			
			//! 管理対象を確認
			if(m_abilityListInterface.GetTableItemCount(m_abilityListCom) > 0)
			{
				// The pick is cleared only when the table has items; its frame is hidden before
				// the index is cleared.
				if( isClearAbiFrame )
				{
					//! 強調表示のクリア
					if( m_setAbiInfo.setAbiListIndex != -1 )
					{
						var obj = m_abilityListCom.GetItemObject( m_setAbiInfo.setAbiListIndex );
						if( obj != null )
						{
							var abiCom = obj.GetComponent<AppMenuAbilityIcon>();
							if( abiCom != null )
							{
								abiCom.HideSelectFrameObj();
							}
						}
					}

					//! 管理データのクリア
					m_setAbiInfo.ClearSetInfo();

					//! リストの選択を解除.
					m_abilityListInterface.SetSelItemIndex( -1 );
				}
			}
			
			//! ボタンの表示.
			m_setAbiBtnObj.SetActive(true);
			// The set button is dimmed only when the pick was cleared; with isClearAbiFrame false
			// an earlier pick keeps its style. Detach is always dimmed here.
			if(isClearAbiFrame)
			{
				AppModuleSpriteHelper.SetActiveButtonStyle(m_setAbiBtnObj.gameObject, false);
			}
			m_detachBtnObj.SetActive(true);
			AppModuleSpriteHelper.SetActiveButtonStyle(m_detachBtnObj.gameObject, false);

			//! 矢印の表示
			m_arrowPanelObj.SetActive( true );
			
			return true;
			
		FAILED:
			return false;
		}
		
		//--------------------------------------------------------------------
		//!	能力リストエリアを非表示.
		//--------------------------------------------------------------------
		private bool HideAbilityListArea()
		{
			//! リストの不正チェック.
			if( m_abilityListCom == null ) return false;
			
			// Both action buttons stay visible but dimmed, and the filter panel is turned on over
			// the list area; the list area object itself stays active.
			m_setAbiBtnObj.SetActive(true);
			AppModuleSpriteHelper.SetActiveButtonStyle(m_setAbiBtnObj.gameObject, false);
			m_detachBtnObj.SetActive(true);
			AppModuleSpriteHelper.SetActiveButtonStyle(m_detachBtnObj.gameObject, false);
			
			m_abilityListAreaFilterPanelObj.SetActive(true);
			
			return true;
		}
		
		//--------------------------------------------------------------------
		//!	ボタンイベントの登録.
		//--------------------------------------------------------------------
		private void RegistButtonEvent()
		{
			//! 念のため.
			if( AppButtonEventManager.Instance().IsRegistGroupPri((int)AppBtnEventGpPri.ePri.CharacterDetailAbilitySet) )
			{
				// Any group already registered under this priority is removed first, so the group
				// is always created fresh.
				AppButtonEventManager.Instance().DeleteGroup( (int)AppBtnEventGpPri.ePri.CharacterDetailAbilitySet );
			}
			
			//! ボタングループの作成.
			AppButtonEventManager.Instance().CreateGroup(
					(int)AppBtnEventGpPri.ePri.CharacterDetailAbilitySet,
					OnSelButton,
					OnLongPressButton,
					0.6f );
			// Presses in this group go to OnSelButton and long presses to OnLongPressButton.
			if( m_sortBtnObj != null )
			{
				AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.CharacterDetailAbilitySet, (int)eButtonID.SortButton, m_sortBtnObj.gameObject);
			}

			if( m_detachBtnObj != null )
			{
				AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.CharacterDetailAbilitySet, (int)eButtonID.DetachButton, m_detachBtnObj.gameObject);
			}

			if( m_setAbiBtnObj != null )
			{
				AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.CharacterDetailAbilitySet, (int)eButtonID.SetAbiBtn, m_setAbiBtnObj.gameObject);
			}
			
			// The page buttons are registered even while hidden; UpdatePager only toggles their
			// active state.
			AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.CharacterDetailAbilitySet, (int)eButtonID.Recent, this.RECENT_BUTTON);
			AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.CharacterDetailAbilitySet, (int)eButtonID.Latest, this.LATEST_BUTTON);
		}
		
		//--------------------------------------------------------------------
		//!	ボタンイベントの削除.
		//--------------------------------------------------------------------
		private void DeleteButtonEvent()
		{
			AppButtonEventManager.Instance().DeleteGroup( (int)AppBtnEventGpPri.ePri.CharacterDetailAbilitySet );
			
		}
		
		
		#endregion
		
		#region inside
		
		//--------------------------------------------------------------------
		//!	初期設定.
		//--------------------------------------------------------------------
		public void SetDefault()
		{
			//! カメラの最適化.
			if( m_cam != null )
			{
				// Puts the screen in its hidden idle look: camera off and root panel inactive
				// until InitializeAssetsEnd turns both on.
				m_cam.enabled = false;
			}
			
			//! 表示/非表示の初期化
			if( m_rootMenuPanelObj != null )
			{
				m_rootMenuPanelObj.SetActive(false);
			}
		}
		
		//--------------------------------------------------------------------
		//!	能力セットエラー後処理.
		//--------------------------------------------------------------------
		private void SetAbilitySetReqErrAfterReset()
		{
			//! 現在のスロットの初期化.
			SetSelectSlotMode(true, false);
			
		}

		//--------------------------------------------------------------------
		//!	アイコンの選択.
		//--------------------------------------------------------------------
		private bool SelectUnitPanelAbilitySlot(GameObject button)
		{
			//! 不正チェック.
			if(button == null) return false;
			if(m_unitPanelCom == null) goto FAILED;
			
			//! 能力アイコンを取得.
			AppMenuAbilityIcon abilityIconCom = button.GetComponent<AppMenuAbilityIcon>();
			if(abilityIconCom == null) goto FAILED;
			AppMenuAbilityIcon.sSettingInfo setInfo = abilityIconCom.GetSettingInfo();
			
			//! ロックされているものかのチェック
			if(setInfo.isLock)
			{
				// A locked slot plays the cancel sound; the explanatory message appears only after
				// the tutorial step is finished, and returning false keeps OnSelButton from
				// entering ability selection.
				aeSoundManager.GetSE().Play(aeSoundFileName.eList.SeCancel);

				if (AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.afterIg"))
				{
					AppMessageBox.ShowOK(AppLocalize.GetInstance().GetMsg(1608), AppLocalize.GetInstance().GetMsg(1609), new AppMessageBox.stButton(OnAbilityLockSlotWin,	AppMessageBox.stButton.eType.OK), new AppMessageBox.stBoxState("ScaleStart", true));
				}

				return false;
			}
			
			aeSoundManager.GetSE().Play(aeSoundFileName.eList.SeOk);

			//! 以前選択されていた能力アイコンの表示選択フレームを消去
			if(m_setAbiInfo.slotInfo.obj != null)
			{
				// Only one slot frame shows at a time: the previous slot's frame is hidden before
				// the new slot is stored.
				m_unitPanelCom.HideIconFrame(m_setAbiInfo.slotInfo.obj);
			}
			
			//! セットスロットの選択管理を更新
			m_setAbiInfo.slotInfo.obj			= button;
			m_setAbiInfo.slotInfo.abiCom		= abilityIconCom;
			m_setAbiInfo.slotInfo.abilityData	= setInfo.abilityData;
			// GetSlotIndex gives the slot's position on the unit panel; a negative value returns
			// false after the slot fields are already stored and without showing a frame.
			m_setAbiInfo.setSlotIndex			= m_unitPanelCom.GetSlotIndex(button);
			if(m_setAbiInfo.setSlotIndex < 0) goto FAILED;
			
			//! 能力アイコンの表示選択フレームの表示
			m_unitPanelCom.ShowIconFrame(m_setAbiInfo.slotInfo.obj);
			
			//! 能力セットリストの選択が行われていたら選択解除.
			if( m_setAbiInfo.setAbiListIndex != -1 )
			{
				// A list pick left from the previous slot is unframed and cleared, so the set
				// button never pairs the new slot with it.
				var obj = m_abilityListCom.GetItemObject( m_setAbiInfo.setAbiListIndex );
				if( obj != null )
				{
					var abiCom = obj.GetComponent<AppMenuAbilityIcon>();
					if( abiCom != null )
					{
						abiCom.HideSelectFrameObj();
					}
				}
				
				//! 管理データのクリア
				m_setAbiInfo.ClearSetInfo();
			}
			
			//! リストの選択を解除.
			m_abilityListInterface.SetSelItemIndex( -1 );
			
			//! ボタンの状態更新
			m_setAbiBtnObj.SetActive(true);
			// The set button stays visible but dimmed until a list icon is picked.
			AppModuleSpriteHelper.SetActiveButtonStyle(m_setAbiBtnObj.gameObject, false);
			
			return true;
			
		FAILED:
			return false;
		}
		
		//--------------------------------------------------------------------
		//!	能力情報のボタンの更新.
		//--------------------------------------------------------------------
		private bool SelectAbilityListIcon(GameObject button)
		{
			//! 不正チェック.
			if(button == null) return false;
			
			//! 能力アイコンを取得.
			AppMenuAbilityIcon abilityIconCom = button.GetComponent<AppMenuAbilityIcon>();
			if(abilityIconCom == null) goto FAILED;
			// A locked list icon returns true without changing the pick.
			AppMenuAbilityIcon.sSettingInfo setInfo = abilityIconCom.GetSettingInfo();
			
			//! ロックされているものかのチェック
			if(setInfo.isLock) return true;
			
			//! 以前選択されていた能力アイコンの表示選択フレームを消去
			if( m_setAbiInfo.setAbiListIndex != -1 )
			{
				var obj = m_abilityListCom.GetItemObject( m_setAbiInfo.setAbiListIndex );
				if( obj != null )
				{
					var abiCom = obj.GetComponent<AppMenuAbilityIcon>();
					if( abiCom != null )
					{
						abiCom.HideSelectFrameObj();
					}
				}
			}
			
			//! セットスロットの選択管理を更新
			m_setAbiInfo.setInfo.obj			= button;
			m_setAbiInfo.setInfo.abiCom			= abilityIconCom;
			m_setAbiInfo.setInfo.abilityData	= setInfo.abilityData;
			// GetIndex gives the table position used by later GetItemObject calls and by the list
			// interface's selected item.
			m_setAbiInfo.setAbiListIndex		= m_abilityListCom.GetIndex(button);
			
			//! 能力アイコンの表示選択フレームの表示
			m_setAbiInfo.setInfo.abiCom.ShowSelectFrameObj();
			
			//! リストの選択を設定.
			m_abilityListInterface.SetSelItemIndex( m_setAbiInfo.setAbiListIndex );
			
			//! ボタンの状態更新
			m_setAbiBtnObj.SetActive(true);
			// The set button lights only when CanSetAbility allows it, and detach is dimmed while
			// a list icon is picked.
			AppModuleSpriteHelper.SetActiveButtonStyle(m_setAbiBtnObj.gameObject, CanSetAbility());
			AppModuleSpriteHelper.SetActiveButtonStyle(m_detachBtnObj.gameObject, false);

			return true;

		FAILED:
			return false;
		}

		//--------------------------------------------------------------------
		//!	能力セット.
		//--------------------------------------------------------------------
		private bool SetAbility()
		{
			//! 確認対象は受入側.
			
			//! 重複する能力がスロットに無いかチェック
			int repeatSlotIndex = this.IsExistSetAbilityList(m_setAbiInfo.setInfo.abilityData);
			//! 重複能力有り
			if(repeatSlotIndex >= 0)
			{
				// The picked ability is already set on the unit, so this becomes a strengthen
				// request: setSlotIndex is replaced by the duplicate's index in the set ability
				// list, which OnLvUpAbilityWinYes reads and OnLvUpAbilityWinNo undoes.
				m_setAbiInfo.setSlotIndex = repeatSlotIndex;
				
				AppMessageBox.ShowConfirm(AppLocalize.GetInstance().GetMsg(1602), AppLocalize.GetInstance().GetMsg(1603),
					new AppMessageBox.stButton(OnLvUpAbilityWinYes, AppMessageBox.stButton.eType.Yes),
					new AppMessageBox.stButton(OnLvUpAbilityWinNo,	AppMessageBox.stButton.eType.No),
					new AppMessageBox.stBoxState("ScaleStart", true));
				SetRno((int)eStatusID.ActionLvUpAbilityWin);
			}
			//! 重複能力無し
			else
			{
				// No duplicate: the slot's current settings decide between a direct add for an
				// empty slot and an overwrite confirmation for an occupied one; a locked slot does
				// nothing.
				AppMenuAbilityIcon.sSettingInfo setInAbiInfo = m_setAbiInfo.slotInfo.abiCom.GetSettingInfo();
				if(setInAbiInfo.isLock == false)
				{
					//! コストを消費できるかチェック.
					if(CheckCost() == true)
					{

						//! 対象が空かどうか判定.
						if(setInAbiInfo.abilityData == null)
						{
							// An empty slot skips confirmation: the add request is sent at once
							// and the state is set to ActionAddAbilityWin afterwards.
							OnSelAddAbilityWinYes();
							this.SetRno((int)eStatusID.ActionAddAbilityWin);
						}
						else
						{
							// Forget name comes from the slot's ability, learn name from the list
							// pick.
							CreateOverWriteWin(m_setAbiInfo.slotInfo.abilityData, m_setAbiInfo.setInfo.abilityData);
							this.SetRno((int)eStatusID.ActionOverWriteWin);
						}
					}
					else
					{
						var errorMessage = string.Format(AppLocalize.GetInstance().GetMsg(1630), AppModuleConstHelper.GetChangeAbilityCost());
						AppMessageBox.ShowOK(string.Empty, errorMessage, new AppMessageBox.stButton(null, AppMessageBox.stButton.eType.OK), new AppMessageBox.stBoxState("ScaleStart", true));
					}
				}
			}
			
			return true;
		}

		//--------------------------------------------------------------------
		//!	能力セット時のコスト消費チェック.
		//--------------------------------------------------------------------
		private bool CheckCost()
		{
			//! 現在、所有ゴールドは無視する. 該当メニューを開いた時点でこの処理がスキップ しているから.
			
			return true;
		}

		private void OnOverWriteWinYes()
		{
			this.OnOverWriteWinEnd(true);
		}
		private void OnOverWriteWinNo()
		{
			this.OnOverWriteWinEnd(false);
		}

		/// <summary>
		/// Both buttons of both overwrite dialogs land here; the current state tells which dialog
		/// was answered.
		/// </summary>
		private void OnOverWriteWinEnd(bool isYes)
		{
			switch((eStatusID)m_rno0)
			{
				//! 能力置き換え確認ウィンドウ表示中.
				case eStatusID.ActionOverWriteWin:
					if( isYes )
					{
						if(CheckCost() == true)
						{

							// Checks whether an ability with the slot's current ability ID also
							// sits in the Indep list; the answer chooses between a second
							// confirmation and sending the request now.
							m_isExistInIndepAbilityList	= -1;
														
							AppMenuAbilityIcon.sSettingInfo setInAbiInfo = m_setAbiInfo.slotInfo.abiCom.GetSettingInfo();
							if( setInAbiInfo.abilityData != null )
							{
								m_isExistInIndepAbilityList	= IsExistInAbilityList( setInAbiInfo.abilityData );
							}
							if(m_isExistInIndepAbilityList >= 0)
							{
								// The second dialog is the repeat variant of CreateOverWriteWin;
								// its Yes returns here in ActionOverWriteWinRepeat.
								CreateOverWriteWin(m_setAbiInfo.slotInfo.abilityData, m_setAbiInfo.setInfo.abilityData, true);
								SetRno((int)eStatusID.ActionOverWriteWinRepeat);
							}
							else
							{
								// No second dialog is needed: the state is moved to
								// ActionOverWriteWinRepeat first so the recursive call takes the
								// request branch below.
								SetRno((int)eStatusID.ActionOverWriteWinRepeat);
								OnOverWriteWinEnd(true);
							}

						}
						else
						{
							//! コスト不足通知
							AppMessageBox.ShowOK(AppLocalize.GetInstance().GetMsg(1606), AppLocalize.GetInstance().GetMsg(1607),
								new AppMessageBox.stButton(OnOverWriteNoMoneyWin, AppMessageBox.stButton.eType.OK),
								new AppMessageBox.stBoxState("ScaleStart", true));
						}
					}
					else
					{
						// No keeps the slot and re-enters ability selection without clearing the
						// list pick.
						SetSelectAbilityMode(false);
					}
					break;
					
				//! 置き換え能力重複ウィンドウ表示中.
				case eStatusID.ActionOverWriteWinRepeat:
					if( isYes )
					{
						// Second Yes: DropAbilityNew is called on the picked ability and a set
						// request is sent for the chosen slot; the reply arrives in
						// OnEndOverWriteAbilityReq or OnEndErrOverWriteAbilityReq.
						m_setAbiInfo.setInfo.abilityData.DropAbilityNew();

						var req = new AppSetCharacterAbiFlow.sRequestInfo();

						{
							req.userAbilityId	= m_setAbiInfo.setInfo.abilityData.GetUserAbilityId();
							req.userUnitId		= m_unitDetailInfo.unitInfo.unitInfo.unitData.GetUserUnitId();
							req.slot			= m_setAbiInfo.setSlotIndex;
						}

						m_setCharacterAbiFlow.Request(req, this.OnEndOverWriteAbilityReq, this.OnEndErrOverWriteAbilityReq);
					}
					else
					{
						SetSelectAbilityMode(false);
					}
					break;
			}
		}
		
		//--------------------------------------------------------------------
		//!	能力置き換え完了通知ウィンドウ表示.
		//--------------------------------------------------------------------
		private void OnEndOverWriteAbilityReq(object obj)
		{
			// The completion text is chosen from slotInfo.abilityData, which still holds the
			// slot's ability from before the request.
			SetDispAbilitySetCompWindow();
			SetRno((int)eStatusID.ActionOverWriteCmpWin);
		}
		
		//--------------------------------------------------------------------
		//!	能力置き換え失敗通知ウィンドウ表示.
		//--------------------------------------------------------------------
		private void OnEndErrOverWriteAbilityReq(object obj)
		{
			// Before-type errors only reset the screen to slot selection; every other type,
			// including ChangeTitleRoom, is passed to the flow's ExeErrorAfter.
			switch(m_setCharacterAbiFlow.GetErrorType())
			{
			case AppMenuReqHttpSeqFlowBase.eErrTypeID.ChangeTitleRoom:
			default:
				m_setCharacterAbiFlow.ExeErrorAfter();
				break;
			case AppMenuReqHttpSeqFlowBase.eErrTypeID.Before:
				SetAbilitySetReqErrAfterReset();
				break;
			}
		}
		
		//--------------------------------------------------------------------
		//!	置き換え能力不足ウィンドウ.
		//--------------------------------------------------------------------
		private void OnOverWriteNoMoneyWin()
		{
			SetSelectAbilityMode(false);
		}
		
		//--------------------------------------------------------------------
		//!	能力からはずす.
		//--------------------------------------------------------------------
		private void DetachAbility()
		{
			// Detach applies only to an unlocked, occupied slot. If the same ability ID is also in
			// the Indep list, a confirmation formatted with the add limit is shown first;
			// otherwise the release request goes out at once.
			AppMenuAbilityIcon.sSettingInfo setInAbiInfo = m_setAbiInfo.slotInfo.abiCom.GetSettingInfo();
			if(setInAbiInfo.isLock == false
			&& setInAbiInfo.abilityData != null)
			{
				m_isExistInIndepAbilityList	= IsExistInAbilityList( setInAbiInfo.abilityData );
				if(m_isExistInIndepAbilityList >= 0)
				{
					AppMessageBox.ShowConfirm(AppLocalize.GetInstance().GetMsg(1635), string.Format(AppLocalize.GetInstance().GetMsg(1636), AppModuleConstHelper.GetAddAbilityLimit()),
						new AppMessageBox.stButton(OnReleaseAbilityWinYes,	AppMessageBox.stButton.eType.Yes),
						new AppMessageBox.stButton(OnReleaseAbilityWinNo,	AppMessageBox.stButton.eType.No),
						new AppMessageBox.stBoxState("ScaleStart", true));
					SetRno((int)eStatusID.ActionReleaseAbilityWin);
				}
				else
				{
					RequestReleaseAbility();
				}
			}
		}

		private void OnReleaseAbilityWinYes()
		{
			RequestReleaseAbility();
		}

		private void OnReleaseAbilityWinNo()
		{
			SetSelectAbilityMode(false);
		}
		
		//--------------------------------------------------------------------
		//!	能力解除リクエスト.
		//--------------------------------------------------------------------
		private void RequestReleaseAbility()
		{
			// Release request for the ability now in the chosen slot; DetachAbility has already
			// checked that it is not null.
			AppMenuAbilityIcon.sSettingInfo setInAbiInfo = m_setAbiInfo.slotInfo.abiCom.GetSettingInfo();
			var req = new AppReleaseCharacterAbiFlow.sRequestInfo();
			{
				req.userAbilityId	= setInAbiInfo.abilityData.GetUserAbilityId();
				req.userUnitId		= m_unitDetailInfo.unitInfo.unitInfo.unitData.GetUserUnitId();
			}
			
			m_releaseCharacterAbiFlow.Request(req, this.OnEndReleaseAbilityReq, this.OnEndErrReleaseAbilityReq);
		}
		
		//--------------------------------------------------------------------
		//!	能力解除完了時のコールバック.
		//--------------------------------------------------------------------
		private void OnEndReleaseAbilityReq(object obj)
		{
			// The state is set before the completion window, whose OK leads to UpdateWait.
			SetRno((int)eStatusID.ActionReleaseAbilityCmpWin);
			
			SetDispAbilityReleaseCompWindow();
		}
		
		//--------------------------------------------------------------------
		//!	能力解除失敗時のコールバック.
		//--------------------------------------------------------------------
		private void OnEndErrReleaseAbilityReq(object obj)
		{
			// Same error split as OnEndErrOverWriteAbilityReq, using the release flow.
			switch(m_releaseCharacterAbiFlow.GetErrorType())
			{
			case AppMenuReqHttpSeqFlowBase.eErrTypeID.ChangeTitleRoom:
			default:
				m_releaseCharacterAbiFlow.ExeErrorAfter();
				break;
			case AppMenuReqHttpSeqFlowBase.eErrTypeID.Before:
				SetAbilitySetReqErrAfterReset();
				break;
			}
		}

		//--------------------------------------------------------------------
		//!	解除完了通知を表示.
		//--------------------------------------------------------------------
		void SetDispAbilityReleaseCompWindow()
		{
			// m_isExistInIndepAbilityList, set by DetachAbility, chooses between two completion
			// texts; both OK buttons go to OnAbilitySetCompWin.
			if( m_isExistInIndepAbilityList >= 0 )
			{
				AppMessageBox.ShowOK(AppLocalize.GetInstance().GetMsg(1610), AppLocalize.GetInstance().GetMsg(1611),
					new AppMessageBox.stButton(OnAbilitySetCompWin,	AppMessageBox.stButton.eType.OK),
					new AppMessageBox.stBoxState("ScaleStart", true));
			}
			else
			{
				AppMessageBox.ShowOK(AppLocalize.GetInstance().GetMsg(1633), AppLocalize.GetInstance().GetMsg(1634),
					new AppMessageBox.stButton(OnAbilitySetCompWin,	AppMessageBox.stButton.eType.OK),
					new AppMessageBox.stBoxState("ScaleStart", true));
			}
		}
		
		//--------------------------------------------------------------------
		//!	ボタンの反応.
		//--------------------------------------------------------------------
		private void OnSelButton( GameObject button )
		{
			AppMenuAbilityIcon abilityIconCom;
			
			// Presses are routed by state; in any state not listed, including dialogs, loading and
			// the tutorial wait, presses do nothing.
			switch((eStatusID)m_rno0)
			{
				case eStatusID.ActionSelSlot:	//! セルを選択中.
					// Any ability icon shows its details here, but only unit panel icons are
					// selected; a successful selection moves to ability selection.
					abilityIconCom = button.GetComponent<AppMenuAbilityIcon>();
					if(abilityIconCom != null)
					{
						//! ユニットパネル上のスロットのみ処理を行う.
						if(m_unitPanelCom.IsAbilityIcon(button))
						{
							if(SelectUnitPanelAbilitySlot(button) == true)
							{
								//! 能力選択モードへ.
								SetSelectAbilityMode(true);
							}
						}
						SetDispAbilityDetail(abilityIconCom);
					}
					break;
					
				case eStatusID.ActionSelAbility:	//! 能力を選択中.
					// In ability selection the sort, page, set and detach buttons are checked
					// first; any other press is treated as an icon.
					if (m_sortBtnObj.gameObject.Equals(button))
					{
						AppSortMenu.Instance().Show();
					}
					else if (this.RECENT_BUTTON.Equals(button))
					{
						// The previous button is shown only above page 0. After the page moves,
						// the asset list is rebuilt, the table reset, the list pick dropped and
						// missing icons loaded; the list is redrawn later in
						// WaitUpdateAbilityList2, which stays in ability selection because the
						// slot is still chosen.
						m_page_index--;

						this.CreateAbilityAssetsList();

						m_abilityListCom.Reset(false);
						this.InitAbilityListWithButton();
						this.RequestAssetsIfNeeded();
					} 
					else if (this.LATEST_BUTTON.Equals(button))
					{
						// The next button is shown only below the last page, and
						// CreateAbilityAssetsList clamps the index again if the list has shrunk.
						m_page_index++;
						this.CreateAbilityAssetsList();

						m_abilityListCom.Reset(false);
						this.InitAbilityListWithButton();
						this.RequestAssetsIfNeeded();
					} 
									else if (m_setAbiBtnObj.gameObject.Equals(button))
					{

							// During the tutorial the guide is closed before the set is attempted.
							if (false == AppModuleTutorialHelper.IsEnd_Tutorial ("tutorial.renewal_st.afterIg"))
							{
								AppModuleNavi.HideStayNavi();
							}

							// セット
							SetAbility();

					}
					else if (m_detachBtnObj.gameObject.Equals(button))
					{

						// 解除
						DetachAbility();

					}
					else
					{

						// 詳細もしくは選択など
						abilityIconCom = button.GetComponent<AppMenuAbilityIcon>();

						// これはスロットの選択状態の変更か？
						bool isUnitPanelAbilityIcon = false;

						// A unit panel icon is a slot; any other icon with this component is a
						// list item.
						if (abilityIconCom != null)
						{
							if(m_unitPanelCom.IsAbilityIcon(button))
							{
								isUnitPanelAbilityIcon = true;

								// During the tutorial, slot presses in ability selection are
								// ignored.
								if (false == AppModuleTutorialHelper.IsEnd_Tutorial ("tutorial.renewal_st.afterIg"))
								{
									// チュートリアル中は、つけ改め画面に遷移したら反応しないように。
									return;
								}

								// 同じボタン押下で元に戻るように
								if (abilityIconCom.IsActiveFrame())
								{
									// Pressing the slot whose frame already shows goes back to
									// slot selection and clears all frames.
									SetSelectSlotMode(true, false);
									return;
								}
							}
							
							// During the tutorial only the tutorial ability can be picked, and
							// only while nothing is picked yet; picking it shows a guide with an
							// arrow at a fixed position.
							if (false == AppModuleTutorialHelper.IsEnd_Tutorial ("tutorial.renewal_st.afterIg"))
							{
								if (null != this.m_setAbiInfo.setInfo.obj)
								{
									return;
								}

								AppMenuAbilityIcon.sSettingInfo setInAbiInfo = abilityIconCom.GetSettingInfo();
								if (setInAbiInfo.abilityData.GetAbilityId() != AppApplicationManager.TUTORIAL_SET_ABILITY_ID)
								{
									return;
								}

								aeList<string> naviText = new aeList<string>(32);
								naviText.Add(AppLocalize.GetInstance().GetMsg(3018));

								var naviInfo = new AppModuleNavi.stNaviInfo(AppModuleNavi.eNaviIconType.CharacterA, AppModuleNavi.eNaviMessageType.Right, naviText.ToArray(), new Vector3(-330f, -360f, 0));
								var arrowInfo = new AppModuleNavi.stArrowInfo(true, AppModuleNavi.eArrowIconType.Default, new Vector3(220f, -560f, 0), new Vector3(0f, 0f, -90f));
								AppModuleNavi.ShowStayNavi(naviInfo, new AppModuleNavi.stFilterInfo(false),arrowInfo);
							}

							// ここから情報更新
							if (abilityIconCom.GetSettingInfo().isLock == false)
							{
								// Unlocked icons update the detail area; only list icons play a
								// sound here, since SelectUnitPanelAbilitySlot plays its own.
								SetDispAbilityDetail(abilityIconCom);
								
								if (isUnitPanelAbilityIcon == false)
								{
									aeSoundManager.GetSE().Play(aeSoundFileName.eList.SeOk);
								}

							}
							else
							{
								if (isUnitPanelAbilityIcon == false)
								{
									aeSoundManager.GetSE().Play(aeSoundFileName.eList.SeCancel);
								}

							}

							// Slot presses reselect the slot and list presses set the list pick.
							if (isUnitPanelAbilityIcon)
							{
								SelectUnitPanelAbilitySlot(button);
							}
							else
							{
								SelectAbilityListIcon(button);
							}
						}
					}

					break;

				case eStatusID.ActionOverWriteWin:
				case eStatusID.ActionOverWriteWinRepeat:
					break;
			}
		}
		//--------------------------------------------------------------------
		//!	長押し時の反応 (★継続できた場合相性をよくしておく).
		//--------------------------------------------------------------------
		private void OnLongPressButton( GameObject button )
		{
			// Long presses are received in the two selection states but have no effect.
			switch((eStatusID)m_rno0)
			{
				case eStatusID.ActionSelSlot:	//! セルを選択中.
				case eStatusID.ActionSelAbility:	//! 能力を選択中.
					break;
			}
		}
		
		//--------------------------------------------------------------------
		//!	戻るボタンが押下された時.
		//--------------------------------------------------------------------
		private void OnSelBackButton()
		{
			switch((eStatusID)m_rno0)
			{
				//! リストの選択モード中のみ有効.
				case eStatusID.ActionSelSlot:				//! スロットを選択中.
					
					// Back from slot selection closes the screen: state to Standby, unit panel
					// hidden, camera and root panel off, back button hidden, onSelBackEnd raised
					// and the back handler removed.
					SetRno( (int)eStatusID.Standby );
					
					//! ユニットパネルのアイコンを全て非表示に.
					if( m_unitPanelCom != null ) m_unitPanelCom.Hide();
					
					m_cam.enabled = false;
					
					//! ルートパネルを非表示.
					m_rootMenuPanelObj.SetActive(false);
					
					SetMenuStatusID( eMenuStatusID.Standby );
					
					//! バックボタンを非表示にする
					AppGlobalMenu.Instance().HideBackButton();
					
					if( m_settingInfo.callback.onSelBackEnd != null ) m_settingInfo.callback.onSelBackEnd( this );
					AppGlobalMenu.ReleaseBackButtonEvent( OnSelBackButton );
					break;
					
				case eStatusID.ActionSelAbility:			//! 能力を選択中.
					
					// Back from ability selection returns to slot selection, or only drops the
					// list pick if one is set (see SetSelectSlotMode), and then rebuilds the list
					// for the current page.
					SetSelectSlotMode(true, true);
					InitAbilityList ();

					break;
			}
		}
		/// <summary>
		/// Picking the current sort again only shows the sort button again. A new sort is saved
		/// locally, relabels the button, and rebuilds the asset list and list pick like a page
		/// change, keeping the current page index.
		/// </summary>
		private void OnSelectSortButton(int index)
		{
			//! 以前と同じなら何もしない.
			if(m_sortType == index)
			{
				m_sortBtnObj.SetActive(true);
				return;
			}
			
			m_sortType = index;

			//! ソート種類を保存.
			AppLocalDataContainer.GetInstance().SetSortType(AppLocalDataContainer.eSortType.AbilitySet, index);
			AppLocalDataContainer.GetInstance().SaveData();
			
			m_sortBtnObj.SetButtonModeColorAndText(AppButtonStyleComponent.eButtonMode.Positive, AppSortMenu.Instance().GetNowSelBtnText());
			m_sortBtnObj.SetActive(true);

			this.CreateAbilityAssetsList();

			this.InitAbilityListWithButton();
			this.RequestAssetsIfNeeded();
		}

		/// <summary>
		/// Resets the detail area and action buttons for the chosen slot: set dimmed, detach lit
		/// only when the slot holds an ability, list pick dropped. It reads the slot's icon, so a
		/// slot must be chosen; the list itself is redrawn by InitAbilityList or the
		/// WaitUpdateAbilityList states.
		/// </summary>
		private void InitAbilityListWithButton()
		{
			AppMenuAbilityIcon.sSettingInfo setInAbiInfo = m_setAbiInfo.slotInfo.abiCom.GetSettingInfo();

			//! 能力情報エリアの表示
			InitAbilityDetailInfo();
			
			//! ボタンの状態更新
			m_setAbiBtnObj.SetActive(true);
			AppModuleSpriteHelper.SetActiveButtonStyle(m_setAbiBtnObj.gameObject, false);
			m_detachBtnObj.SetActive(true);
			
			if(setInAbiInfo.abilityData == null)
			{
				AppModuleSpriteHelper.SetActiveButtonStyle(m_detachBtnObj.gameObject, false);
			}
			else
			{
				AppModuleSpriteHelper.SetActiveButtonStyle(m_detachBtnObj.gameObject, true);
			}
			
			//! 管理データのクリア
			m_setAbiInfo.ClearSetInfo();
		}

		/// <summary>
		/// Restores the screen after the shop: root panel on, table view enabled,
		/// RestrictWithinBounds called with false, and ability selection resumed.
		/// </summary>
		private void OnShopEnd(object obj=null)
		{
			m_rootMenuPanelObj.SetActive(true);
			
			//! 再度設定.
			m_abilityListCom.enabled = true;
			m_abilityListCom.RestrictWithinBounds(false);
			
			SetRno((int)eStatusID.ActionSelAbility);
		}
		
		//--------------------------------------------------------------------
		//!	能力追加フローの確認ペインのYesコールバック
		//--------------------------------------------------------------------
		private void OnSelAddAbilityWinYes()
		{
			// Add request for an empty slot, built from the list pick's user ability ID, the
			// unit's user unit ID and the chosen slot index.
			m_setAbiInfo.setInfo.abilityData.DropAbilityNew();

			var req = new AppSetCharacterAbiFlow.sRequestInfo();
			{
				req.userAbilityId	= m_setAbiInfo.setInfo.abilityData.GetUserAbilityId();
				req.userUnitId		= m_unitDetailInfo.unitInfo.unitInfo.unitData.GetUserUnitId();
				req.slot			= m_setAbiInfo.setSlotIndex;
			}
			
			m_setCharacterAbiFlow.Request(req, this.OnEndAddAbilityReq, this.OnEndErrAddAbilityReq);
		}
		
		//--------------------------------------------------------------------
		//!	能力追加フローの確認ペインのNoコールバック
		//--------------------------------------------------------------------
		private void OnSelAddAbilityWinNo()
		{
			SetSelectAbilityMode(false);
		}
		
		//--------------------------------------------------------------------
		//!	能力追加完了時のコールバック.
		//--------------------------------------------------------------------
		private void OnEndAddAbilityReq(object obj)
		{
			SetRno((int)eStatusID.ActionAddAbilityCmpWin);
			
			SetDispAbilitySetCompWindow();
		}
		
		//--------------------------------------------------------------------
		//!	能力追加失敗時のコールバック.
		//--------------------------------------------------------------------
		private void OnEndErrAddAbilityReq(object obj)
		{
			// Same error split as OnEndErrOverWriteAbilityReq, for the add request.
			switch(m_setCharacterAbiFlow.GetErrorType())
			{
			case AppMenuReqHttpSeqFlowBase.eErrTypeID.ChangeTitleRoom:
			default:
				m_setCharacterAbiFlow.ExeErrorAfter();
				break;
			case AppMenuReqHttpSeqFlowBase.eErrTypeID.Before:
				SetAbilitySetReqErrAfterReset();
				break;
			}
		}
		
		//--------------------------------------------------------------------
		//!	能力枠改装フローの確認ペインのYesコールバック
		//--------------------------------------------------------------------
		private void OnLvUpAbilityWinYes()
		{
			// setSlotIndex here is the duplicate's index in the set ability list, stored by
			// SetAbility. If it is inside the list, a strengthen request goes out with the set
			// ability's user ID first and the picked ability's second; otherwise the error handler
			// runs directly with whatever error type the flow reports.
			var setAbiInfo = m_unitDetailInfo.unitInfo.unitInfo.unitData.GetSetAbilityList();

			if (setAbiInfo.Count > m_setAbiInfo.setSlotIndex)
			{

				//! 能力強化リクエスト.
				m_setAbiInfo.setInfo.abilityData.DropAbilityNew();
				m_abilityStrengthenFlow.Request(setAbiInfo[m_setAbiInfo.setSlotIndex].GetUserAbilityId(), m_setAbiInfo.setInfo.abilityData.GetUserAbilityId(), this.OnEndLvUpAbilityReq, this.OnEndErrLvUpAbilityReq);
			}
			else
			{
				this.OnEndErrLvUpAbilityReq(this);
			}
		}
		
		//--------------------------------------------------------------------
		//!	能力枠改装フローの確認ペインのNoコールバック
		//--------------------------------------------------------------------
		private void OnLvUpAbilityWinNo()
		{
			// SetAbility replaced setSlotIndex with a set ability list index; it is set back to
			// the chosen slot's panel index before returning to ability selection.
			m_setAbiInfo.setSlotIndex = m_unitPanelCom.GetSlotIndex(m_setAbiInfo.slotInfo.obj);
			SetSelectAbilityMode(false);
		}
		
		//--------------------------------------------------------------------
		//!	能力強化完了時のコールバック.
		//--------------------------------------------------------------------
		private void OnEndLvUpAbilityReq(object obj)
		{
			CreateAbilityLvUpCompWin();
			SetRno((int)eStatusID.ActionLvUpAbilityCmpWin);
		}
		
		//--------------------------------------------------------------------
		//!	能力強化失敗時のコールバック.
		//--------------------------------------------------------------------
		private void OnEndErrLvUpAbilityReq(object obj)
		{
			// Same error split as OnEndErrOverWriteAbilityReq, using the strengthen flow.
			switch(m_abilityStrengthenFlow.GetErrorType())
			{
			case AppMenuReqHttpSeqFlowBase.eErrTypeID.ChangeTitleRoom:
			default:
				m_abilityStrengthenFlow.ExeErrorAfter();
				break;
			case AppMenuReqHttpSeqFlowBase.eErrTypeID.Before:
				SetAbilitySetReqErrAfterReset();
				break;
			}
		}
		
		/// <summary>
		/// Shows the front filter and enters UpdateWait, so Update rebuilds the list and unit
		/// panel; UpdateAbilityInfo hides the filter again.
		/// </summary>
		private void OnLvUpAbilityCompWin()
		{
			AppGlobalMenu.Instance().ShowFrontFilter(eFrontFilterFlgID.Normal);
			//! ステータスを更新.
			SetRno((int)eStatusID.UpdateWait);
		}
		
		//--------------------------------------------------------------------
		//!	能力情報エリア表示.
		//--------------------------------------------------------------------
		private bool SetDispAbilityDetail(AppMenuAbilityIcon abilityIconCom)
		{
			// An empty unlocked icon shows the default text for the current state and dims detach;
			// an empty locked icon changes nothing; an icon with an ability hides the default
			// text, lights detach, and fills and shows the detail panel.
			if(abilityIconCom == null) return false;
			
			AppMenuAbilityIcon.sSettingInfo setInAbiInfo = abilityIconCom.GetSettingInfo();
			
			if(setInAbiInfo.abilityData == null)
			{
				//! ロック中のテキスト更新.
				if(setInAbiInfo.isLock) return true;
				
				//! 情報エリアの表示中の内容を更新.
				aeNGUILabelExtend defLabel = m_abilityDetailDefTexObj.GetComponent<aeNGUILabelExtend>();
				if( defLabel != null )
				{
					// Only the two selection states have default texts; in any other state the
					// label keeps its previous text.
					switch(m_rno0)
					{
						case (int)eStatusID.ActionSelSlot:
							defLabel.text = AppLocalize.GetInstance().GetMsg(1631);
							break;
						case (int)eStatusID.ActionSelAbility:
							defLabel.text = AppLocalize.GetInstance().GetMsg(1619);
							break;
					}
				}
				
				//! デフォルトテキストを表示
				m_abilityDetailDefTexObj.SetActive(true);
				
				//! 能力情報パネルを非表示
				m_abilityDetailInfoPanelCom.Hide();

				if (m_detachBtnObj != null)
				{
					AppModuleSpriteHelper.SetActiveButtonStyle(m_detachBtnObj.gameObject, false);
				}
				
				return true;
			}
			else
			{
				//! デフォルトテキストを非表示
				if(m_abilityDetailDefTexObj != null)
				{
					m_abilityDetailDefTexObj.SetActive(false);
				}
				if(m_detachBtnObj != null)
				{
					m_detachBtnObj.SetActive(true);
					AppModuleSpriteHelper.SetActiveButtonStyle(m_detachBtnObj.gameObject, true);
				}
			}
			
			//! 能力情報パネルが無ければ処理を終了.
			if( m_abilityDetailInfoPanelCom == null ) return false;
			
			//! 設定.
			AppMenuAbilitySetAbilityDetailPanelComponent.sSettingInfo setInfo
					= new AppMenuAbilitySetAbilityDetailPanelComponent.sSettingInfo();
				setInfo.abilityData		= setInAbiInfo.abilityData;
				setInfo.iconObj			= setInAbiInfo.iconObj;
			
			if( m_abilityDetailInfoPanelCom.Initialize( setInfo ) == false ) return false;
			
			//! 情報パネルを表示
			m_abilityDetailInfoPanelCom.Show();
			
			return true;
		}
		
		private void OnAbilityLockSlotWin()
		{
		}
		
		/// <summary>
		/// Same as OnLvUpAbilityCompWin: front filter on and UpdateWait, used after set and release
		/// completions.
		/// </summary>
		private void OnAbilitySetCompWin()
		{
			AppGlobalMenu.Instance().ShowFrontFilter(eFrontFilterFlgID.Normal);

			//! ステータスを更新.
			SetRno((int)eStatusID.UpdateWait);
		}
		
		//--------------------------------------------------------------------
		//!	管理対象の配列の中に既に登録されている能力が無いかのチェック.
		//--------------------------------------------------------------------
		private int IsExistInAbilityList(AppAbilityUserData abilityData)
		{
			// Linear search by ability ID, not user ability ID, so any entry of the same ability
			// matches; returns the first index or -1. abilityData must not be null.
			var abilityDatas		= AppApplicationManager.GetUserDataInstance().GetIndepAbilityList();

			for(int i = 0;i < abilityDatas.Count;++i)
			{
				if(abilityData.GetAbilityId() == abilityDatas[i].GetAbilityId())
				{
					return i;
				}
			}
			
			return -1;
		}
		
		//--------------------------------------------------------------------
		//!	既に装着中の能力に同じ能力が無いかのチェック.
		//--------------------------------------------------------------------
		private int IsExistSetAbilityList(AppAbilityUserData abilityData)
		{
			// Returns the index, in the unit's set ability list, of the first entry with the same
			// ability ID, or -1; SetAbility stores that index in setSlotIndex.
			var setAbiInfo = m_unitDetailInfo.unitInfo.unitInfo.unitData.GetSetAbilityList();

			if (setAbiInfo.Count <= 0) return -1;
			
			for(int i = 0;i < setAbiInfo.Count;++i)
			{
				var setAbil = setAbiInfo[i].GetAbilityFromRefOrRetain();
				if (setAbil.GetAbilityId() != abilityData.GetAbilityId())
				{
					continue;
				}

				return i;
			}
			
			return -1;
		}
		
		//--------------------------------------------------------------------
		//!	セットできる状態であるかどうかのチェック
		//--------------------------------------------------------------------
		private bool CanSetAbility()
		{
			//! 重複出来るかのチェックを行う必要がある.
			bool reulst = true;
			
			//! 能力のAddNumが上限になっていないことを確認.
			var repeatSlotIndex = this.IsExistSetAbilityList(m_setAbiInfo.setInfo.abilityData);
			//! 重複能力有り
			if(repeatSlotIndex >= 0)
			{
				// Setting is refused only when the same ability is already set and its AddNum has
				// reached the limit: with a limit of 5, a set copy at 5 dims the set button and
				// one at 4 leaves it lit.
				var abiNumMax	= AppModuleConstHelper.GetAddAbilityLimit();

				var setAbiInfo	= m_unitDetailInfo.unitInfo.unitInfo.unitData.GetSetAbilityList();
				var abilitys	= setAbiInfo[repeatSlotIndex].GetAbilityFromRefOrRetain();
				if(abilitys.GetAddNum() >= abiNumMax)
				{
					reulst = false;
				}
			}
			
			return reulst;
		}
		
		//--------------------------------------------------------------------
		//!	能力解放の余裕があるかどうか.
		//--------------------------------------------------------------------
		private bool IsOpenSlotFree()
		{
			// True while the unit has fewer set abilities than GetAbilityNumMax: 2 of 3 gives
			// true, 3 of 3 gives false.
			int maxSlotNum = m_unitDetailInfo.unitInfo.unitInfo.unitData.GetAbilityNumMax();
			var setAbiInfo = m_unitDetailInfo.unitInfo.unitInfo.unitData.GetSetAbilityList();
			if(maxSlotNum <= setAbiInfo.Count) return false;
			
			return true;
		}
		
		//--------------------------------------------------------------------
		//!	ロック中の能力スロットがあるかどうか.
		//--------------------------------------------------------------------
		private bool IsExistLockSlot()
		{
			int openMaxSlotNum = m_unitDetailInfo.unitInfo.unitInfo.unitData.GetAbilityNumMaxBy(int.MaxValue);
			int maxSlotNum = m_unitDetailInfo.unitInfo.unitInfo.unitData.GetAbilityNumMax();
			if(openMaxSlotNum <= maxSlotNum) return false;
			
			return true;
		}

		//--------------------------------------------------------------------
		//!	枠改造完了通知ウィンドウ表示.
		//--------------------------------------------------------------------
		private void CreateAbilityLvUpCompWin()
		{
			// OK leads to OnLvUpAbilityCompWin and from there to UpdateWait.
			AppMessageBox.ShowOK(AppLocalize.GetInstance().GetMsg(1610), AppLocalize.GetInstance().GetMsg(1611),
				new AppMessageBox.stButton(OnLvUpAbilityCompWin,	AppMessageBox.stButton.eType.OK),
				new AppMessageBox.stBoxState("ScaleStart", true));
		}
		
		//--------------------------------------------------------------------
		//!	能力置き換え確認ウィンドウ表示.
		//!	@param	forgetItemData		忘れるスキル.
		//!	@param	learningItemData	覚えるスキル.
		//--------------------------------------------------------------------
		private bool CreateOverWriteWin(AppAbilityUserData forgetItemData, AppAbilityUserData learningItemData, bool isRepeat=false)
		{
			// Returns false and shows nothing when either ability is missing. The normal variant
			// names both skills, the repeat variant only the forgotten one; both wire the same Yes
			// and No handlers, which tell the dialogs apart by state.
			if(forgetItemData == null || learningItemData == null) return false;
			
			string forgetSkillLabel = forgetItemData.GetSkillUserData().GetName();
			string learningSkillLabel = learningItemData.GetSkillUserData().GetName();
			string message;
			AppMessageBox.stButton[] messageButton;
			if(isRepeat == false)
			{
				message = AppLocalize.GetInstance().GetMsg(1637);
				message = String.Format( message, forgetSkillLabel, learningSkillLabel );
				messageButton = new AppMessageBox.stButton[]{
					new AppMessageBox.stButton(	OnOverWriteWinYes,	AppMessageBox.stButton.eType.Yes),
					new AppMessageBox.stButton(	OnOverWriteWinNo,	AppMessageBox.stButton.eType.No)
				};
			}
			else
			{
				message = AppLocalize.GetInstance().GetMsg(1638);
				message = String.Format( message, forgetSkillLabel );
				messageButton = new AppMessageBox.stButton[]{
					new AppMessageBox.stButton(	OnOverWriteWinYes,	AppMessageBox.stButton.eType.Yes),
					new AppMessageBox.stButton(	OnOverWriteWinNo,	AppMessageBox.stButton.eType.No)
				};
			}
			
			AppMessageBox.ShowWide(string.Empty, message, messageButton, new AppMessageBox.stBoxState("ScaleStart", true));
			return true;
		}
		
		//--------------------------------------------------------------------
		//!	能力セット完了通知ウィンドウ表示.
		//--------------------------------------------------------------------
		private void SetDispAbilitySetCompWindow()
		{
			// Chooses the completion text from the slot's state before the request: an empty slot
			// gives one text; otherwise a free slot, then a locked slot, then neither each give
			// their own. Every variant leads to OnAbilitySetCompWin.
			if(m_setAbiInfo.slotInfo.abilityData == null)
			{
				AppMessageBox.ShowOK(AppLocalize.GetInstance().GetMsg(1614), AppLocalize.GetInstance().GetMsg(1615),
					new AppMessageBox.stButton(OnAbilitySetCompWin,	AppMessageBox.stButton.eType.OK),
					new AppMessageBox.stBoxState("ScaleStart", true));
			}
			else if(IsOpenSlotFree())
			{
				AppMessageBox.ShowOK(string.Empty, AppLocalize.GetInstance().GetMsg(1628),
					new AppMessageBox.stButton(OnAbilitySetCompWin,	AppMessageBox.stButton.eType.OK),
					new AppMessageBox.stBoxState("ScaleStart", true));
			}
			else if(IsExistLockSlot())
			{
				AppMessageBox.ShowOK(AppLocalize.GetInstance().GetMsg(1616), AppLocalize.GetInstance().GetMsg(1617),
					new AppMessageBox.stButton(OnAbilitySetCompWin,	AppMessageBox.stButton.eType.OK),
					new AppMessageBox.stBoxState("ScaleStart", true));
			}
			else
			{
				AppMessageBox.ShowOK(AppLocalize.GetInstance().GetMsg(1616), AppLocalize.GetInstance().GetMsg(1618),
					new AppMessageBox.stButton(OnAbilitySetCompWin,	AppMessageBox.stButton.eType.OK),
					new AppMessageBox.stBoxState("ScaleStart", true));
			}
		}
		
		#endregion

		//--------------------------------------------------------------------
		//!	アビリティ情報を取得.
		//--------------------------------------------------------------------
		public aeList<AppStateInfo.stAbilityInfo> GetAbilityInfoList()
		{
			return m_unitDetailInfo.abilityAssetsList;
		}

		/// <summary>
		/// Both branches end in WaitUpdateAbilityList1: directly when every entry already has a
		/// handle, or through OnEndAssetsLoad after the load.
		/// </summary>
		private void RequestAssetsIfNeeded()
		{
			if (false == this.ShouldRequestAssets())
			{
				this.SetRno((int)eStatusID.WaitUpdateAbilityList1);
				return;
			}
			this.RequestAssets(false);
		}

		/// <summary>
		/// True as soon as any entry in abilityAssetsList has no handle yet.
		/// </summary>
		private bool ShouldRequestAssets()
		{
			for (var i = 0; i < m_unitDetailInfo.abilityAssetsList.GetCount(); i++)
			{
				var info = m_unitDetailInfo.abilityAssetsList[i];
				if (false == info.assetsInfo.IsHandleSet())
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Records which completion path OnEndAssetsLoad takes, shows the front filter, and opens
		/// one request batch for the face icon and every ability icon without a handle.
		/// </summary>
		private bool RequestAssets(bool call_InitializeAssetsEnd)
		{
			this.m_call_InitializeAssetsEnd = call_InitializeAssetsEnd;

			AppGlobalMenu.Instance().ShowFrontFilter(eFrontFilterFlgID.Normal);

			//! 音声以外のアセットを全てロードする。
			AppMenuAssetBundleRequest.Instance().BeginRequest(REQUEST_NAME, OnEndAssetsLoad, OnEndLoadAsset);
			
			//! キャラの顔アイコンリクエストする。
			if( RequestAssetsFaceIcon() == false ) return false;
			
			//! 能力アイコンをリクエストする。
			if(RequestAssetsAbilityIcon() == false) return false;
			
			//! エンドリクエストする。
			AppMenuAssetBundleRequest.Instance().EndRequest(REQUEST_NAME);

			return true;
		}
		
		//--------------------------------------------------------------------
		//!	キャラクタの顔アイコン画像のロード.
		//--------------------------------------------------------------------
		private bool RequestAssetsFaceIcon()
		{
			// The face icon is requested on every call, including page and sort changes; its
			// handle lets OnEndLoadAsset tell its result apart from ability icons.
			m_unitDetailInfo.assetsFaceIconInfo.handle = AppMenuAssetBundleRequest.Instance().
						RequestUnitIconChangeDownLoad(REQUEST_NAME, m_unitDetailInfo.unitInfo.unitInfo.unitData.GetMasterData(), false, false);
			
			return true;
		}


		/// <summary>
		/// Builds the entries used for icon loading: the unit's set abilities first, then the
		/// current page of the sorted Indep list. Entries whose ability ID was already in the old
		/// list are carried over with their handle and image, so only new abilities need loading.
		/// </summary>
		private bool CreateAbilityAssetsList()
		{
			//! 作成する新リスト.
			aeList<AppStateInfo.stAbilityInfo> newAssetsList = new aeList<AppStateInfo.stAbilityInfo>(32);
			newAssetsList.Clear();
			
			// Set abilities come first, one entry each, in the order GetSetAbilityList returns
			// them.
			var setAbilityData = m_unitDetailInfo.unitInfo.unitInfo.unitData.GetSetAbilityList();
			if (setAbilityData != null)
			{
				for(int i = 0;i < setAbilityData.Count;++i)
				{
					var assetsInfo = new AppStateInfo.stAbilityInfo();
					assetsInfo.Clear();
					
					assetsInfo.abilityData = setAbilityData[i].GetAbilityFromRefOrRetain();

					newAssetsList.Add(assetsInfo);
				}
				
			}
			
			var allAbilitys		= AppApplicationManager.GetUserDataInstance().GetIndepAbilityList();
			if (allAbilitys != null)
			{
				var sorted_all_abilitys = AppSort.Ability(allAbilitys, this.sortIdList[m_sortType]);

			int UNIT_ABILITY_LIST_ITEMS = AppModuleConstHelper.GetUnitAbilityListItems();

				// Same page clamp as InitAbilityList, so both agree on m_page_index.
				var max_size	= ((sorted_all_abilitys.Count - 1) / AppModuleConstHelper.GetUnitAbilityListItems());
				
				if (m_page_index > max_size)
				{
					m_page_index = max_size;
				}

				var index = m_page_index * UNIT_ABILITY_LIST_ITEMS;
				
				for(int i = index; i < sorted_all_abilitys.Count && i < index + UNIT_ABILITY_LIST_ITEMS; ++i)
				{
					var assetsInfo = new AppStateInfo.stAbilityInfo();
					assetsInfo.Clear();
					
					assetsInfo.abilityData = sorted_all_abilitys[i];

					newAssetsList.Add(assetsInfo);
				}
			}

			// On the first call there is nothing to carry over.
			if (null == m_unitDetailInfo.abilityAssetsList)
			{
				m_unitDetailInfo.abilityAssetsList = newAssetsList;
				return true;
			}
			
			// For each old entry, the first new entry with the same ability ID is replaced by the
			// old entry, updated with the new ability data; old entries with no match are cleared.
			// Example: old IDs A and B with new IDs B and C keep B with its handle, leave C
			// without one, and clear A.
			for (var i = 0; i < m_unitDetailInfo.abilityAssetsList.GetCount(); i++)
			{
				var found_index = -1;

				for (var j = 0; j < newAssetsList.GetCount(); j++)
				{
					var info = m_unitDetailInfo.abilityAssetsList[i];
					if (info.abilityData.GetAbilityId() == newAssetsList[j].abilityData.GetAbilityId())
					{
						found_index = j;
						break;
					}
				}
				if (found_index >= 0)
				{
					var old_info = m_unitDetailInfo.abilityAssetsList[i];
					old_info.SetAbilityData(newAssetsList[found_index].abilityData);

					newAssetsList[found_index] = old_info;
				}
				else
				{
					//! リストから外れていたらアビリティ情報を削除してアセットが残っているのを消す
					m_unitDetailInfo.abilityAssetsList[i].Clear();
				}
			}

			// The old list is emptied before the new one takes its place.
			m_unitDetailInfo.abilityAssetsList.Clear();
			m_unitDetailInfo.abilityAssetsList = newAssetsList;
			return true;
		}

		private bool RequestAssetsAbilityIcon()
		{
			// Only entries without a handle get a request; OnAbilityIconLoadEnd later matches the
			// loaded asset to the entry by this handle.
			for( int i = 0; i < m_unitDetailInfo.abilityAssetsList.GetCount(); ++i )
			{
				var assetInfo = m_unitDetailInfo.abilityAssetsList[i];
				if (true == assetInfo.assetsInfo.IsHandleSet())
				{
					continue;
				}

                var info = m_unitDetailInfo.abilityAssetsList[i];
				info.assetsInfo.handle = AppMenuAssetBundleRequest.Instance().
						RequestAbilityIcon(REQUEST_NAME, assetInfo.abilityData.GetMasterData(), false);
                // Written back into the list so the new handle is kept in the list entry.
                m_unitDetailInfo.abilityAssetsList[i] = info;
            }
			
			return true;
		}

		/// <summary>
		/// Each loaded asset is routed by handle: the face icon handle stores its image directly,
		/// and any other handle goes to the ability icon search.
		/// </summary>
		private void OnEndLoadAsset(GameObject data, long handle_id, aeAssetBundleManager.eDownLoadState state , string error )
		{
			if (m_unitDetailInfo.assetsFaceIconInfo.handle == handle_id)
			{
				m_unitDetailInfo.assetsFaceIconInfo.data = data;
			}
			else
			{
				this.OnAbilityIconLoadEnd(data, handle_id, state, error);
			}
		}

		//--------------------------------------------------------------------
		//!	キャラ属性アイコンテクスチャのロード完了イベント.
		//--------------------------------------------------------------------
		private void OnAbilityIconLoadEnd<T>(T data, long handle_id, aeAssetBundleManager.eDownLoadState state , string error )
		{
			// A failed icon load is only logged, and the entry gets no image.
			if( state != aeAssetBundleManager.eDownLoadState.Success )
			{
                //! エラー画面管理ができないので、画像のロードに失敗 は、いったん考慮しない。
                aeDebug.Log(error);
				return;
			}
			
			for( int i = 0;i < m_unitDetailInfo.abilityAssetsList.GetCount();++i )
			{
				//! アセットを受信したハンドルを確認.
				var assetInfo = m_unitDetailInfo.abilityAssetsList[i];
				// The first entry with the same handle receives the image and is written back.
				if( assetInfo.assetsInfo.handle != handle_id ) continue;

				assetInfo.assetsInfo.data = data as GameObject;

                m_unitDetailInfo.abilityAssetsList[i] = assetInfo;
                break;
			} 
		}

		/// <summary>
		/// Runs once the whole batch has loaded: the request is deleted, the filter hidden, and
		/// either the full screen build runs or, for list-only loads, the state becomes 20, which
		/// is WaitUpdateAbilityList1 by eStatusID order (7 - 7 + 20 = 20).
		/// </summary>
		private void OnEndAssetsLoad()
		{
			//! キャッシュ初期化.
			AppMenuAssetBundleRequest.Instance().DeleteRequest(REQUEST_NAME);
			
			// フィルターを消くす.
			AppGlobalMenu.Instance().HideFrontFilter(eFrontFilterFlgID.Normal);

			if (true == this.m_call_InitializeAssetsEnd)
			{
				//! 全てのアセットがロード出来たら画面初期化.
				this.InitializeAssetsEnd();
			}
			else
			{
				// リストのみの更新で完了
				this.SetRno(7 - 7 + 20);
			}
		}

		#region tutorial

		/// <summary>
		/// チュートリアルアセットの初回読み込み
		/// </summary>
		public void LoadTutorialAsset()
		{
			// フィルターを表示
			AppGlobalMenu.Instance().ShowFrontFilter(eFrontFilterFlgID.Tutorial);
			// WaitTutorial has no Update case and no button or back handling, so the screen stays
			// inactive until the tutorial ends.
			SetRno((int)eStatusID.WaitTutorial);
			
			// アセットの読み込みリクエスト
			AppAssetBundleManager.RequestTutorial<GameObject>(31, OnLoadTutorialAssetEnd, false);
		}
		
		/// <summary>
		/// On failure the tutorial is skipped: the screen goes straight to slot selection and
		/// onInitialized is raised. On success the first entry of the asset's location list is
		/// shown as tutorial pages, which call OnTutorialEnd when closed.
		/// </summary>
		private void OnLoadTutorialAssetEnd<T>(T data,
			long handle_id, aeAssetBundleManager.eDownLoadState state, string error)
		{
			if (state != aeAssetBundleManager.eDownLoadState.Success)
			{
				aeDebug.Log(error);
				OnTutorialEnd();
				if( m_settingInfo.callback.onInitialized != null ) m_settingInfo.callback.onInitialized( this );
				return;
			}
			var asset = data as GameObject;
			var locationList = aeGameObject.GetComponent<AppModuleTutorialAtlasLocation>(asset);
			if (locationList != null)
			{
				var inputTipsData = locationList.INFO_LIST[0].DATA;
				AppModuleTutorial.Show(inputTipsData, new AppModuleTutorial.stTutorialState(AppModuleTutorial.stTutorialState.eViewType.Page, "ScaleStart", false), OnTutorialEnd);
			}
			// Raised even when the asset has no location component.
			if( m_settingInfo.callback.onInitialized != null ) m_settingInfo.callback.onInitialized( this );
		}

		/// <summary>
		/// チュートリアル終了時
		/// </summary>
		private void OnTutorialEnd()
		{
			// 解放モードへ
			SetRno((int)eStatusID.ActionSelSlot);
			// Slot selection is set first, then the tutorial filter is hidden; while the ability
			// set tutorial phase is unfinished a guide with an arrow at fixed positions is shown.
			AppGlobalMenu.Instance().HideFrontFilter(eFrontFilterFlgID.Tutorial);
			
			if (false == AppMenuTutorialStateHelper.IsAbilitySetTutorialPhaseEnd())
			{
				aeList<string> naviText = new aeList<string>(32);
				naviText.Add(AppLocalize.GetInstance().GetMsg(3016));

				var naviInfo = new AppModuleNavi.stNaviInfo(AppModuleNavi.eNaviIconType.CharacterA, AppModuleNavi.eNaviMessageType.Right, naviText.ToArray(), new Vector3(-330f, 450f, 0f));
				var arrowInfo = new AppModuleNavi.stArrowInfo(true, AppModuleNavi.eArrowIconType.Default, new Vector3(-85f, 620f, 0f), new Vector3(0f, 0f, 90f));

				AppModuleNavi.ShowStayNavi(naviInfo, new AppModuleNavi.stFilterInfo(false), arrowInfo);
			}
		}

		#endregion
	}
}
