/*
 * Runs the limit-break screen. It shows a paged, sortable unit list and an item list under two
 * tabs, and it loads and drives character detail, limit-break and item profile sub-screens. Work
 * arrives as named requests that UpdateRequest drains every frame. InitFirst loads four sub-menus,
 * and each reports back through OnStandbyMenu; only when all four have reported does the screen
 * reach Standby and accept an Initialize request. Button taps and long presses act according to
 * the status in m_rno0. Sub-screens come back through OnSelBackMenu or OnSelEndMenu, which refresh
 * the touched unit icon and return to unit selection.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AppMenuLimitBreak
{
	/// <summary>
	/// 限界突破画面
	/// </summary>
	public class AppMenuLimitBreakRootComponent : AppMonoBehaviourBaseMenuExtend
	{
		/// <summary>
		/// リクエスト名
		/// </summary>
		public const string REQUEST_NAME = "AppMenuLimitBreakRootComponent";

		//! ボタンイベントグループ優先度
		private const int BUTTON_GROUP_PRI = (int)AppBtnEventGpPri.ePri.LimitBreakBase;

		/// <summary>
		/// リクエストID
		/// </summary>
		public enum eRequestID
		{
			/// <summary>
			/// Request ids this screen accepts through AppRequestInfo under REQUEST_NAME;
			/// UpdateRequest switches on info.detail.req_id cast to this enum.
			/// </summary>
			InitFirst = 0,                              //! 初期化
			Initialize,                                 //! 起動
			TransCharacterDetail,                       //! キャラクター詳細画面へ
			TransLimitBreakMenu,                        //! 限界解放画面へ
			TransItemProfile,                           //! アイテムプロフィールへ

			BackMenu,                           //! 戻る
		};

		/// <summary>
		/// ボタンID
		/// </summary>
		public enum eButtonID
		{
			/// <summary>
			/// Ids registered with AppButtonEventManager under BUTTON_GROUP_PRI; CharacterList and
			/// ItemList are handed to the two sub-lists as their btnPri.
			/// </summary>
			CharacterListBtn = 0,	//! キャラクター一覧
			ItemListBtn,	//! アイテム一覧

			NextBtn,	//! 次ページ
			PrevBtn,	// 前ページ

			SortBtn = 100,	//! ソートボックスを開く/閉じるの

			CharacterList = 101,	//! キャラクター一覧ソート

			ItemSortBtn = 5000,	//! ソートボタン
			ItemList = 5001,		//! アイテム一覧		
		};

		/// <summary>
		/// ステータスID
		/// </summary>
		public enum eStatusID
		{
			/// <summary>
			/// Status kept in m_rno0 through SetRno; OnSelectButton acts only in ActionSelUnit, and
			/// each return callback checks for its matching Action status before going back to the
			/// list.
			/// </summary>
			Invalid = 0,                //! 無効
			WaitStanby,
			Standby,
			ActionSelUnit,          //! ユニット選択中
			ActionCharacterDetail,      //! 
			ActionLimitBreakMenu,		//! ユニット限界突破系動作中
			ActionItemProfile,

			EndMenu,
			WaitAssetLoad,
		};

		/// <summary>
		/// メニューID
		/// </summary>
		private enum eMenuID
		{
			/// <summary>
			/// Bit positions in m_isFirstInit; MaxMenu is the number of sub-menus, 4, that must
			/// report standby before the screen is ready.
			/// </summary>
			CharacterListMenu = 0,
			LimitBreakMenu,     //! 
			CharacterDetail,
			ItemListMenu,

			MaxMenu,
		};

		/// <summary>
		/// 表示モード
		/// </summary>
		public enum eTabMode
		{
			/// <summary>
			/// Tab indices passed to ChangeTab by the tab group; OnInitializedMenu sets
			/// CharacterList as the first selected tab.
			/// </summary>
			CharacterList,
			ItemList,
		}

		/// <summary>パラメータ設定構造体</summary>
		public struct sSettingInfo
		{
			public Camera cam;						//! リストを表示するカメラ
			public GameObject parent;			//! リスト群の親オブジェクト
			public AppMonoBehaviourBaseMenuBaseExtend.OnStandby standbyPrg;			//! 待機プログレス(OnStanby)
			public AppMonoBehaviourBaseMenuBaseExtend.OnInitialized initializedPrg;	//! 起動完了プログレス(OnInitialized)
			public AppMonoBehaviourBaseMenuBaseExtend.OnSelectBackEnd backEndPrg;   //! 項目戻り時プログレス(OnSelectBackEnd)
			public AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd endPrg;           //! 項目選択完了時プログレス(OnSelectEnd)
			public OnTransMenu transMenuPrg; //! 別画面への遷移(OnStandby)

			/// <summary>
			/// Copies every field of info, transMenuPrg included.
			/// </summary>
			public void Set(sSettingInfo info)
			{
				cam = info.cam;
				parent = info.parent;
				standbyPrg = info.standbyPrg;
				initializedPrg = info.initializedPrg;
				backEndPrg = info.backEndPrg;
				endPrg = info.endPrg;
				transMenuPrg = info.transMenuPrg;
			}

			public void Clear()
			{
				cam = null;
				parent = null;
				standbyPrg = null;
				initializedPrg = null;
				backEndPrg = null;
				endPrg = null;
			}
		};

		/// <summary>開始プログレス型</summary>
		public delegate void OnTransMenu(object obj = null);

		/// <summary>
		/// キャラクター詳細情報
		/// </summary>
		public struct sCharacterDetailInfo
		{
			public AppStateInfo.stUnitInfo unit;
			public AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo callback;
		};

		/// <summary>
		/// アイテムプロフィール情報
		/// </summary>
		public struct sItemProfileInfo
		{
			public AppItemUserData item;
			public AppMenuItemProfileWindowComponent.OnClose callback;
		};

		/// <summary>
		/// インスペクタ登録
		/// </summary>
		[SerializeField]
		private GameObject m_rootPanelObj;

		[SerializeField]
		private GameObject m_characterListParentObj;
		[SerializeField]
		private GameObject m_menuListObj;
		[SerializeField]
		private GameObject m_itemMenuListObj;
		[SerializeField]
		private GameObject m_limitBreakParentObj;
		[SerializeField]
		private AppButtonStyleComponent m_sortBtnObj;	//! ソート採用ボタン
		[SerializeField]
		private GameObject m_sortListPosObj;			//! ソートリスト表示位置
		[SerializeField]
		private GameObject m_sortPanelObj;
		[SerializeField]
		private AppMenuLimitBreakTabGroup m_tabGroup;
		[SerializeField]
		private GameObject m_pagerObj;
		[SerializeField]
		private aeNGUILabelExtend m_pageIndexLabel;

		[SerializeField]
		private GameObject m_nextButton;
		[SerializeField]
		private GameObject m_prevButton;

		private GameObject m_characterListObj;
		private AppMenuCharacterListComponent m_characterListCom;

		/// <summary>
		/// Index into both sortTypeList and sortIdList. InitSortMenu loads it from local data and
		/// OnSelSortButton saves it, so the two arrays must keep the same length and order.
		/// </summary>
		private int m_sortType;
		private AppSortMenu.sSettingInfo m_sortMenuSettingInfo;
		/// <summary>
		/// Sort menu entries shown to the player; entry i is paired with sortIdList[i].
		/// </summary>
		private AppSortMenu.eType[] sortTypeList =
		{
			AppSortMenu.eType.CookingPow,
			AppSortMenu.eType.PersonAttr,
			AppSortMenu.eType.Level,
			AppSortMenu.eType.Rarity,
			AppSortMenu.eType.Obtain
		};

		/// <summary>
		/// Unit sort keys for AppSort.Unit; entry i matches sortTypeList[i], so index 2 selects
		/// Level in both arrays.
		/// </summary>
		private AppSort.eUnitSort[] sortIdList =
		{
			AppSort.eUnitSort.Atk,
			AppSort.eUnitSort.PersonAttr,
			AppSort.eUnitSort.Level,
			AppSort.eUnitSort.Rarity,
			AppSort.eUnitSort.Obtain,
		};

		private GameObject m_itemListObj;
		private AppMenuItemListComponent m_itemListCom;

		/// <summary>
		/// Camera and callbacks from the caller, copied in InitFirst and read by the sub-menu
		/// setups and the transition methods.
		/// </summary>
		private sSettingInfo m_settingInfo;


		private GameObject m_characterDetailMenuObj;
		private AppMenuCharacterDetailComponent m_characterDetailMenuCom;

		/// <summary>
		/// Icon button of the unit whose detail or limit-break screen was opened last. The return
		/// callbacks refresh that one icon, so it must be set before either screen opens.
		/// </summary>
		private GameObject m_updateCharacter;

		private GameObject m_limitBreakMenuObj;
		private AppMenuLimitBreakMenuComponent m_limitBreakMenuCom;

		private GameObject m_itemProfileObj;
		private AppMenuItemProfileWindowComponent m_itemProfileCom;

		/// <summary>
		/// Bit mask of the sub-menus that have reached standby, one bit per eMenuID value.
		/// </summary>
		private int m_isFirstInit;
		/// <summary>
		/// 1-based current page of the unit list, kept in range by SetPageIndexAndButtonActive.
		/// </summary>
		private int m_pageIndex;

		/// <summary>
		/// Name prefixes used by ConvertItemNameToIndex; an item's sort group is its position in
		/// this table.
		/// </summary>
		private static string[] itemNameList =
		{
			"赤の",
			"青の",
			"緑の",
			"黄の",
			"紫の",
		};

		/// <summary>
		/// 初期化
		/// </summary>
		void Start()
		{

		}

		/// <summary>
		/// アップデート
		/// </summary>
		private void Update()
		{
			//! リクエスト新メソッド
			UpdateRequest();

			//! 常時実行系状態
			switch ((eStatusID)m_rno0)
			{
				case eStatusID.Invalid:
					break;
				// AppMenuCheckDateLine.Check runs every frame while the player is selecting units,
				// and in no other status.
				case eStatusID.ActionSelUnit:
					AppMenuCheckDateLine.Check(false);
					break;
				case eStatusID.EndMenu:
					break;
			}
		}

		/// <summary>
		/// デストロイ
		/// </summary>
		public override void OnDestroy()
		{
			//! 基底クラスを呼ぶ（推奨）
			base.OnDestroy();
		}


		/// <summary>
		/// リソース解放
		/// </summary>
		public void Release()
		{
			//! 初期化フラグをオフ
			m_isInitialized = false;
			//! 状態のリセット（推奨）
			SetRno((int)eStatusID.Invalid);
			//! メニュー状態のオフ
			SetMenuStatusID(eMenuStatusID.Invalid);
			//! ボタンイベントグループの削除
			DeleteButtonEventGroup();

			// Each component is released before its GameObject is deleted, and each field is
			// nulled, so a second Release skips it.
			if (m_characterListCom != null)
			{
				m_characterListCom.Release();
				m_characterListCom = null;
			}
			if (m_characterDetailMenuCom != null)
			{
				m_characterDetailMenuCom.Release();
				m_characterDetailMenuCom = null;
			}
			if (m_limitBreakMenuCom != null)
			{
				m_limitBreakMenuCom.Release();
				m_limitBreakMenuCom = null;
			}

			if (m_itemListCom != null)
			{
				m_itemListCom.Release();
				m_itemListCom = null;
			}

			if (m_itemProfileCom != null)
			{
				m_itemProfileCom.Release();
				m_itemProfileCom = null;
			}

			// Objects taken from AppShareCacheObject go back through DeleteObject, while those
			// loaded with aeResource.Load are removed with aeGameObject.Delete. Each object must
			// be freed the same way it was obtained.
			if (m_limitBreakMenuObj != null)
			{
				aeGameObject.Delete(m_limitBreakMenuObj);
				m_limitBreakMenuObj = null;
			}
			if (m_characterListObj != null)
			{
				AppShareCacheObject.Instance().DeleteObject(m_characterListObj);
				m_characterListObj = null;
			}

			if (m_itemListObj != null)
			{
				aeGameObject.Delete(m_itemListObj);
				m_itemListObj = null;
			}
			if (m_characterDetailMenuObj != null)
			{
				//! シェアオブジェクト削除
				AppShareCacheObject.Instance().DeleteObject(m_characterDetailMenuObj);
				m_characterDetailMenuObj = null;
			}
			if (m_itemProfileObj != null)
			{
				aeGameObject.Delete(m_itemProfileObj);
				m_itemProfileObj = null;
			}

			// Only the reference is dropped, because the icon belongs to the character list.
			if (m_updateCharacter != null)
			{
				m_updateCharacter = null;
			}

		}

		/// <summary>
		/// リクエスト解析
		/// </summary>
		void UpdateRequest()
		{
			// One info struct is reused for every request drained in this frame.
			AppRequestInfoFactory.stRequestInfo info = new AppRequestInfoFactory.stRequestInfo();

			// Reads every request queued for REQUEST_NAME, one per loop pass.
			while (AppRequestInfo.Instance().Get(REQUEST_NAME, ref info))
			{
				eRequestID reqID = (eRequestID)info.detail.req_id;

				switch (reqID)
				{
					case eRequestID.InitFirst:		//! 初回起動リクエスト
						InitFirst(info.detail.data);
						break;

					case eRequestID.Initialize:		//! 起動リクエスト
						{
							// Initialize is accepted only after all four sub-menus have reported
							// standby. Otherwise the method returns outright, so no later request
							// is read until a following frame.
							if (m_rno0 != (int)eStatusID.Standby)
							{
								return;
							}

							Initialize(info.detail.data);
							break;
						}

					case eRequestID.BackMenu:		//戻る
						{
							// Transition requests are ignored until the first Initialize has set
							// m_isInitialized.
							if (!m_isInitialized)
							{
								break;
							}
							m_rootPanelObj.SetActive(false);
							// Hides this screen, then hands the back action to
							// AppMenuLimitBreakComponent.
							AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuLimitBreakComponent", (int)AppMenuLimitBreakComponent.eRequestID.BackMenu, null);
							break;
						}
					case eRequestID.TransCharacterDetail:		//! キャラクター詳細画面へ遷移
						{
							if (!m_isInitialized)
							{
								break;
							}

							// info.detail.data must be a boxed sCharacterDetailInfo; the cast
							// throws for null or any other type.
							TransCharacterDetailMenu(((sCharacterDetailInfo)info.detail.data).unit, ((sCharacterDetailInfo)info.detail.data).callback);

							break;
						}

					case eRequestID.TransItemProfile:
						{
							if (!m_isInitialized)
							{
								break;
							}
							ShowItemProfile(((sItemProfileInfo)info.detail.data).item, ((sItemProfileInfo)info.detail.data).callback);
							break;
						}
				}
			}
		}

		/// <summary>
		///  初回起動
		/// </summary>
		public override void InitFirst(System.Object data = null)
		{
			// Skipped once Initialize has set the flag; Release clears it so the screen can be set
			// up again.
			if (m_isInitialized)
			{
				return;
			}
			// Without the root panel nothing is set up. data must be a boxed sSettingInfo, because
			// the cast below throws for null or another type. It must be stored before the Init
			// calls, which copy m_settingInfo.cam.
			if (m_rootPanelObj == null)
			{
				return;
			}

			//! 渡されてきた情報を空の構造体にのせる
			m_settingInfo.Set((sSettingInfo)data);
			//! ボタンイベントの初期化
			InitButtonEvent();

			//! キャラクター一覧画面の初期化
			InitCharacterList();
			//! キャラクター詳細画面初期化
			InitFirstCharacterDetailMenu();
			//! 限界突破画面初期化
			InitFirstLimitBreakMenu();

			// The pager starts on page 1 and stays hidden until Initialize shows it.
			m_pageIndex = 1;
			m_pagerObj.SetActive(false);

			//! アイテム一覧画面初期化
			InitItemList();

			//! ステータス設定
			SetRno((int)eStatusID.WaitStanby);
		}

		/// <summary>
		/// 起動
		/// </summary>
		public override void Initialize(System.Object data, AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo callback = null)
		{
			if (m_rootPanelObj == null)
			{
				return;
			}

			// Every start resets the panels and both lists to their defaults and hides the sort
			// panel before the unit list is rebuilt.
			m_rootPanelObj.SetActive(true);
			m_characterListParentObj.SetActive(true);
			m_limitBreakParentObj.SetActive(true);
			m_characterListCom.SetDefault();
			m_itemListCom.SetDefault();
			m_menuListObj.SetActive(true);
			m_itemMenuListObj.SetActive(true);
			m_sortPanelObj.SetActive(false);

			// The two list objects are moved under their holders only on the first start after
			// InitFirst.
			if (!m_isInitialized)
			{
				m_isInitialized = true;

				m_characterListObj.transform.parent = m_menuListObj.transform;
				m_characterListObj.transform.localPosition = Vector3.zero;
				m_characterListObj.transform.localScale = Vector3.one;
				m_itemListObj.transform.parent = m_itemMenuListObj.transform;
				m_itemListObj.transform.localPosition = Vector3.zero;
				m_itemListObj.transform.localScale = Vector3.one;
			}
			// Reloads the saved sort index, so the list built below uses it.
			InitSortMenu();
			m_pagerObj.SetActive(true);
			int page_max;
			// Clamps the kept page against the current unit count; if the user was on page 3 and
			// the count now gives 2 pages, page 2 is shown.
			SetPageIndexAndButtonActive(m_pageIndex, out page_max);
			// The label is the page, a localized separator, then the page count.
			m_pageIndexLabel.text = m_pageIndex + AppLocalize.GetInstance().GetMsg(213) + page_max;
			m_pageIndexLabel.SetDimensions();

			CharacterListComInitialize();

			//! 有効ステータス設定
			SetMenuStatusID(eMenuStatusID.Active);
		}

		// 何ページ目に何ページが限界突破画面の「3ページ目/5ページ」をセットしている
		private void SetPageIndexAndButtonActive(int index, out int page_max)
		{
			int page_min = 1;
			// page_max is the unit count divided by the page size, rounded up. With 10 per page,
			// 23 units give 2 + 1 = 3 pages, 20 units give exactly 2, and 0 units give 0.
			page_max = AppApplicationManager.GetUserDataInstance().GetUnitList().Count / AppModuleConstHelper.GetUnitAbilityListItems()
								+ ((AppApplicationManager.GetUserDataInstance().GetUnitList().Count % AppModuleConstHelper.GetUnitAbilityListItems()) > 0 ? 1 : 0);
			// The index is clamped into [1, page_max]. When page_max is 0, the second branch still
			// leaves the page at 1.
			if (index < page_min)
			{
				m_pageIndex = page_min;
			}
			else if (index > page_max)
			{
				m_pageIndex = Mathf.Max(page_max, page_min);
			}
			else
			{
				m_pageIndex = index;
			}

			// Prev shows only after page 1 and Next only before the last page, so with one page,
			// or none, both are hidden.
			if (m_prevButton != null)
			{
				m_prevButton.SetActive(m_pageIndex > 1);
			}

			if (m_nextButton != null)
			{
				m_nextButton.SetActive(m_pageIndex < page_max);
			}
		}

		private void CharacterListComInitialize()
		{
			// With no user data, the list is left as it is.
			AppUserData user_data = AppApplicationManager.GetUserDataInstance();
			if (user_data == null)
			{
				return;
			}

			List<AppUnitUserData> list = new List<AppUnitUserData>();
			// Sorts the full unit list by the saved key, then takes one page of it.
			List<AppUnitUserData> sortlist = AppSort.Unit(RestrictUnit(), sortIdList[m_sortType]);
			// Start is pageSize*(page-1). Length is a full page when the list reaches the end of
			// this page, else the remainder. With 23 units at 10 per page, page 3 gives
			// GetRange(20, 3), page 2 gives GetRange(10, 10), and an empty list gives GetRange(0,
			// 0).
			list.AddRange(sortlist.GetRange((AppModuleConstHelper.GetUnitAbilityListItems() * (m_pageIndex - 1)),
				sortlist.Count >= (AppModuleConstHelper.GetUnitAbilityListItems() * m_pageIndex) ?
				AppModuleConstHelper.GetUnitAbilityListItems() : sortlist.Count % AppModuleConstHelper.GetUnitAbilityListItems()));

			//! リストの初期化
			AppMenuCharacterListComponent.sSortInfo info = new AppMenuCharacterListComponent.sSortInfo();
			info.sortType = sortIdList[m_sortType];
			info.unitList = list;
			info.is_force_download = true;
			m_characterListCom.Initialize(info);
		}


		/// <summary>
		/// ボタンイベントの初期化
		/// </summary>
		private void InitButtonEvent()
		{
			// The group is created only when that priority is not yet registered, so a repeated
			// call adds no second group.
			if (!AppButtonEventManager.Instance().IsRegistGroupPri(BUTTON_GROUP_PRI))
			{
				//! メニューイベントグループの作成
				AppButtonEventManager.Instance().CreateGroup(
					BUTTON_GROUP_PRI,
					OnSelectButton,
					OnPressButton,
					0.6f);
			}
			m_tabGroup.InitializeButtonEventGroup();

			if (m_sortBtnObj != null)
			{
				AppButtonEventManager.Instance().RegistButton(BUTTON_GROUP_PRI, (int)eButtonID.SortBtn, m_sortBtnObj.gameObject);
			}

			if (m_prevButton != null)
			{
				AppButtonEventManager.Instance().RegistButton(BUTTON_GROUP_PRI, (int)eButtonID.NextBtn, m_prevButton);
			}
			
			if (m_nextButton != null)
			{
				AppButtonEventManager.Instance().RegistButton(BUTTON_GROUP_PRI, (int)eButtonID.PrevBtn, m_nextButton);
			}
		}

		/// <summary>
		/// Called by Release to drop both this screen's button group and the tab group's.
		/// </summary>
		public void DeleteButtonEventGroup()
		{
			AppButtonEventManager.Instance().DeleteGroup(BUTTON_GROUP_PRI);
			m_tabGroup.DeleteButtonEventGroup();
		}

		/// <summary>
		/// キャラクターリストの初期化
		/// </summary>
		private void InitCharacterList()
		{
			//! 直にGameObjectのロードをしないようにする。
			m_characterListObj = AppShareCacheObject.Instance().GetMenuObject("Prefabs/Menu/LimitBreak/CharacterListRoot");

			// If the shared object is missing, no InitFirst request goes out for the list and its
			// component stays null.
			if (m_characterListObj == null)
			{
				return;
			}

			//! オブジェクトからコンポーネントを引っ張ってくる。
			m_characterListCom = m_characterListObj.GetComponent<AppMenuCharacterListComponent>();

			//! オブジェクトのアクティベート
			m_characterListObj.SetActive(true);

			//! コンポーネントの初期化
			m_characterListCom.SetDefault();
			// The list is placed under m_menuListObj with this screen's button group, and it
			// reports standby, start, back and end through the same callbacks the other sub-menus
			// use.
			AppMenuCharacterListComponent.sSettingInfo info = new AppMenuCharacterListComponent.sSettingInfo();

			info.cam = m_settingInfo.cam;
			info.parent = m_menuListObj;
			info.panelDepth = 1;
			info.btnGpPri = BUTTON_GROUP_PRI;
			info.btnPri = (int)eButtonID.CharacterList;
			info.standbyPrg = new AppMonoBehaviourBaseMenuBaseExtend.OnStandby(OnStandbyMenu);
			info.initializedPrg = new AppMonoBehaviourBaseMenuBaseExtend.OnInitialized(OnInitializedMenu);
			info.backEndPrg = new AppMonoBehaviourBaseMenuBaseExtend.OnSelectBackEnd(OnSelBackMenu);
			info.endPrg = new AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd(OnSelEndMenu);

			//! ユニット限界突破の状態をアイコンに渡す。
			info.iconType = AppMenuUnitFaceIcon.eIconType.LimitBreak;

			// The list starts through a request and answers later through OnStandbyMenu.
			AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuCharacterListComponent", (int)AppMenuCharacterListComponent.eRequestID.InitFirst, info);
		}

		/// <summary>
		/// アイテムリスト初期化
		/// </summary>
		private void InitItemList()
		{
			// Unlike the character list, this object is loaded directly and is removed with
			// aeGameObject.Delete in Release.
			m_itemListObj = aeResource.Load<GameObject>((int)aeResource.eTag.None,
				"Prefabs/Menu/LimitBreak/ItemListRoot", true);
			if (m_itemListObj == null)
			{
				return;
			}

			m_itemListCom = m_itemListObj.GetComponent<AppMenuItemListComponent>();
			m_itemListObj.SetActive(true);

			m_itemListCom.SetDefault();
			AppMenuItemListComponent.sSettingInfo info = new AppMenuItemListComponent.sSettingInfo();

			info.cam = m_settingInfo.cam;
			info.parent = m_itemMenuListObj;
			info.panelDepth = 1;
			info.btnGpPri = BUTTON_GROUP_PRI;
			info.btnPri = (int)eButtonID.ItemList;
			info.standbyPrg = new AppMonoBehaviourBaseMenuBaseExtend.OnStandby(OnStandbyMenu);
			info.initializedPrg = new AppMonoBehaviourBaseMenuBaseExtend.OnInitialized(OnInitializedMenu);
			info.backEndPrg = new AppMonoBehaviourBaseMenuBaseExtend.OnSelectBackEnd(OnSelBackMenu);
			info.endPrg = new AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd(OnSelEndMenu);

			info.iconPath = "Prefabs/Menu/LimitBreak/ItemListItem";

			AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuItemListComponent", (int)AppMenuItemListComponent.eRequestID.InitFirst, info);
		}

		private bool InitFirstCharacterDetailMenu()
		{
			//! ローカル管理であるほうが基本的に良いと思います。
			if (m_characterDetailMenuObj == null)
			{
				m_characterDetailMenuObj = AppShareCacheObject.Instance().GetMenuObject("Prefabs/Menu/CharacterDetail/CharacterDetailRoot");
				m_characterDetailMenuObj.SetActive(true);

				//! コンポーネントの取得
				m_characterDetailMenuCom = m_characterDetailMenuObj.GetComponent<AppMenuCharacterDetailComponent>();
				//! デフォルト設定
				m_characterDetailMenuCom.SetDefault();

				//! 設定構造体の作成
				AppMenuCharacterDetailComponent.sSettingInfo info = new AppMenuCharacterDetailComponent.sSettingInfo();

				info.standbyPrg = new AppMonoBehaviourBaseMenuBaseExtend.OnStandby(OnStandbyMenu);
				// No started callback is given, so the detail menu reports only standby, back and
				// end.
				info.initializedPrg = null;
				info.backEndPrg = new AppMonoBehaviourBaseMenuBaseExtend.OnSelectBackEnd(OnSelBackMenu);
				info.endPrg = new AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd(OnSelEndMenu);

				//! 設定構造体を渡すリクエスト登録
				AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuCharacterDetailComponent", (int)AppMenuCharacterDetailComponent.eRequestID.InitFirst, info);
			}
			// The result is always true, and InitFirst ignores it.
			return true;
		}

		private bool InitFirstLimitBreakMenu()
		{
			// Loaded once, like the detail menu; the object is moved under m_limitBreakParentObj
			// only later, when it reports standby in OnStandbyMenu.
			if (m_limitBreakMenuObj == null)
			{
				m_limitBreakMenuObj = aeResource.Load<GameObject>((int)aeResource.eTag.None,
						"Prefabs/Menu/LimitBreak/LimitBreakMenu", true);

				m_limitBreakMenuObj.SetActive(true);

				m_limitBreakMenuCom = m_limitBreakMenuObj.GetComponent<AppMenuLimitBreakMenuComponent>();

				//! デフォルト設定
				m_limitBreakMenuCom.SetDefault();
				//! 設定構造体の作成
				AppMenuLimitBreakMenuComponent.sSettingInfo Info = new AppMenuLimitBreakMenuComponent.sSettingInfo();

				Info.cam = m_settingInfo.cam;
				Info.parent = m_limitBreakParentObj;
				Info.panelDepth = 1;

				Info.standbyPrg = new AppMonoBehaviourBaseMenuBaseExtend.OnStandby(OnStandbyMenu);
				Info.initializedPrg = null;
				Info.backEndPrg = new AppMonoBehaviourBaseMenuBaseExtend.OnSelectBackEnd(OnSelBackMenu);
				Info.endPrg = new AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd(OnSelEndMenu);

				//! 設定構造体を渡すリクエスト登録
				AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuLimitBreakMenuComponent", (int)AppMenuLimitBreakMenuComponent.eRequestID.InitFirst, Info);
			}

			return true;
		}

		/// <summary>
		/// ソート初期化
		/// </summary>
		private bool InitSortMenu()
		{
			// Without the position marker, the sort menu is not set up and m_sortType keeps its
			// previous value.
			if (m_sortListPosObj == null)
			{
				return false;
			}

			// The saved index selects the entry in both sortTypeList and sortIdList.
			m_sortType = AppLocalDataContainer.GetInstance().GetSortType(AppLocalDataContainer.eSortType.LimitBreak);

			m_sortMenuSettingInfo.rootPos = m_sortListPosObj.transform.localPosition;
			m_sortMenuSettingInfo.typeList = sortTypeList;
			m_sortMenuSettingInfo.selIndex = m_sortType;
			m_sortMenuSettingInfo.space = 10; //! ソートメニューの退避の隙間です。
			// The clip area is one icon wide and grows in height with the number of sort types.
			m_sortMenuSettingInfo.clipSize = new Vector2(m_sortMenuSettingInfo.iconSize.x,
				(m_sortMenuSettingInfo.iconSize.y * sortTypeList.Length) + (m_sortMenuSettingInfo.space * sortTypeList.Length - 1));

			// The sort menu calls OnSelSortButton with the picked index.
			m_sortMenuSettingInfo.prg = OnSelSortButton;
			AppSortMenu.Instance().Initialize(m_sortMenuSettingInfo);

			m_sortBtnObj.SetButtonModeColorAndText(AppButtonStyleComponent.eButtonMode.Positive, AppSortMenu.Instance().GetNowSelBtnText());

			return true;
		}

		/// <summary>
		///  キャラクター詳細画面への遷移
		/// </summary>
		/// <param name="data"></param>
		private void TransCharacterDetailMenu(AppStateInfo.stUnitInfo data, AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo callback)
		{
			// The callback is invoked with its default null argument before the detail screen
			// opens.
			if (m_settingInfo.transMenuPrg != null)
			{
				m_settingInfo.transMenuPrg();
			}

			m_characterDetailMenuObj.SetActive(true);

			AppMenuCharacterDetailComponent.sDetailInfo detailInfo = new AppMenuCharacterDetailComponent.sDetailInfo();
			detailInfo.unitDetailInfo.unitInfo = data;
			detailInfo.unitDetailInfo.abilityList = AppApplicationManager.GetUserDataInstance().GetIndepAbilityList();
			detailInfo.mode = AppMenuCharacterDetailComponent.eMode.OtherMenu;

			// The caller's callback decides who gets the detail screen's reports: this screen's
			// own handlers when opened from OnPressButton, or those sent in a TransCharacterDetail
			// request.
			m_characterDetailMenuCom.Initialize(detailInfo, callback);
		}


		/// <summary>
		/// 限界突破画面へ
		/// </summary>
		private void TransLimitBreakMenu(AppStateInfo.stUnitInfo data)
		{
			if (m_settingInfo.transMenuPrg != null)
			{
				m_settingInfo.transMenuPrg();
			}

			// Only the character list is hidden; the limit-break menu sits under
			// m_limitBreakParentObj, which stays active.
			m_characterListParentObj.SetActive(false);
			
			//! ユニットの情報をコンポーネントに渡す。
			AppMenuLimitBreakMenuComponent.sUnitDetailInfo transInfo =
				new AppMenuLimitBreakMenuComponent.sUnitDetailInfo();
			transInfo.unitInfo = data;

			//! 遷移先（AppMenuLimitBreakMenu)にユニット情報を渡す。
			AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuLimitBreakMenuComponent", (int)AppMenuLimitBreakMenuComponent.eRequestID.Initialize, transInfo);

			// This status lets OnSelBackMenu accept the menu's return.
			SetRno((int)eStatusID.ActionLimitBreakMenu);
		}

		/// <summary>
		/// Itemプロフィール表示
		/// </summary>
		/// <param name="item"></param>
		/// <param name="callback"></param>
		private void ShowItemProfile(AppItemUserData item, AppMenuItemProfileWindowComponent.OnClose callback)
		{
			// The profile window is loaded and set up on first use, then reused for every later
			// item.
			if (m_itemProfileObj == null)
			{
				m_itemProfileObj = aeResource.Load<GameObject>((int)aeResource.eTag.None,
						"Prefabs/Menu/LimitBreak/ItemProfile/ItemProfileRoot", true);
				m_itemProfileCom = m_itemProfileObj.GetComponent<AppMenuItemProfileWindowComponent>();

				m_itemProfileCom.InitFirst();
			}

			if (m_settingInfo.transMenuPrg != null)
			{
				m_settingInfo.transMenuPrg();
			}

			m_itemProfileCom.Show(item, callback);
		}

		private void ChangeTab(int index)
		{
			// Switching tabs hides one list, tells it to back out, and shows the other list with
			// its own help text.
			switch (index)
			{
				case (int)eTabMode.CharacterList:
					{
						m_itemMenuListObj.SetActive(false);
						m_itemListCom.OnBackMenu();

						m_sortBtnObj.SetActive(true);
						m_menuListObj.SetActive(true);
						m_pagerObj.SetActive(true);

						GlobalMenu.AppGlobalMenu.Instance().ShowHelp(AppLocalize.GetInstance().GetMsg(601));
						break;
					}
				case (int)eTabMode.ItemList:
					{
						m_menuListObj.SetActive(false);
						m_characterListCom.OnBackMenu();

						// The sort button and pager apply only to the unit list.
						m_sortBtnObj.SetActive(false);
						m_pagerObj.SetActive(false);
						m_itemMenuListObj.SetActive(true);

						// The item list is filled only while it is in Standby, so switching tabs
						// back and forth keeps the list already built.
						if (m_itemListCom.GetMenuStatusID() == eMenuStatusID.Standby)
						{
							m_itemListCom.Initialize(RestrictItem());
						}

						GlobalMenu.AppGlobalMenu.Instance().ShowHelp(AppLocalize.GetInstance().GetMsg(617));

						break;
					}
			}
		}



		/// <summary>
		/// デフォルトにセットしておくことが推奨です。
		/// </summary>
		public void SetDefault()
		{
			if (m_sortPanelObj != null)
				m_sortPanelObj.SetActive(false);
		}

		/// <summary>
		/// ボタンのコールバック
		/// </summary>
		/// <param name="button"></param>
		private void OnSelectButton(GameObject button)
		{
			// Taps count only while units are selectable; during sub-screens, asset loading or the
			// tutorial they are dropped.
			if (m_rno0 != (int)eStatusID.ActionSelUnit)
			{
				return;
			}

			if (button == null)
			{
				return;
			}

			// The sort button, the two pager buttons, unit icons and item icons are checked in
			// that order.
			if (m_sortBtnObj.gameObject.Equals(button))
			{
				//! ソートボックス表示
				AppSortMenu.Instance().Show();
			}
			else if (m_prevButton.Equals(button))
			{
				int page_max;
				// A page move goes through the same clamp, label update and list rebuild that
				// Initialize uses.
				SetPageIndexAndButtonActive(m_pageIndex - 1, out page_max);
				m_pageIndexLabel.text = m_pageIndex + AppLocalize.GetInstance().GetMsg(213) + page_max;
				m_pageIndexLabel.SetDimensions();
				CharacterListComInitialize();
			}
			else if (m_nextButton.Equals(button))
			{
				int page_max;
				SetPageIndexAndButtonActive(m_pageIndex + 1, out page_max);
				m_pageIndexLabel.text = m_pageIndex + AppLocalize.GetInstance().GetMsg(213) + page_max;
				m_pageIndexLabel.SetDimensions();
				CharacterListComInitialize();
			}
			else
			{

				//! アイコンのコンポーネントを取得
				AppMenuUnitFaceIcon icon = button.GetComponent<AppMenuUnitFaceIcon>();

				//! キャラのアイコンなら
				if (icon != null)
				{
					AppStateInfo.stUnitInfo iconInfo = icon.GetUnitInfo();
					//! 限界突破数が最大値に達していたら
					if (iconInfo.unitData.GetLimitBreakNum() >= icon.GetUnitInfo().unitData.GetLimitBreakNumMax())
					{
						aeSoundManager.GetSE().Play(aeSoundFileName.eList.SeCancel);
						return;
					}

					aeSoundManager.GetSE().Play(aeSoundFileName.eList.SeOk);

					//! アップデートすべきユニットの情報をボタンに渡す。
					m_updateCharacter = button;

					// The button was stored just above, so the return callbacks can refresh its
					// icon.
					TransLimitBreakMenu(icon.GetUnitInfo());

					return;
				}

				//! キャラのアイコンでなかった場合
				AppMenuItemIcon itemObject = button.GetComponent<AppMenuItemIcon>();

				if (itemObject != null)
				{
					// The status is set before the profile opens, so OnItemProfileEnd accepts the
					// close.
					SetRno((int)eStatusID.ActionItemProfile);
					ShowItemProfile(itemObject.GetItemInfo(), OnItemProfileEnd);
					return;
				}
			}
		}

		/// <summary>
		/// ボタン長押し
		/// </summary>
		void OnPressButton(GameObject button)
		{
			// Long presses have no status check; they open the character detail for a unit icon
			// and ignore any other button.
			if (button == null)
			{
				return;
			}

			//! ユニットのアイコンまで飛ぶ
			AppMenuUnitFaceIcon icon = button.GetComponent<AppMenuUnitFaceIcon>();

			//! キャラのアイコンなら
			if (icon != null)
			{
				//! アップデートすべきユニットの情報をボタンに渡す。
				m_updateCharacter = button;

				// These callbacks route the detail screen's reports back to this screen's
				// handlers.
				AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo callback = new AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo();
				callback.onStandby = new AppMonoBehaviourBaseMenuBaseExtend.OnStandby(OnStandbyMenu);
				callback.onInitialized = null;
				callback.onSelBackEnd = new AppMonoBehaviourBaseMenuBaseExtend.OnSelectBackEnd(OnSelBackMenu);
				callback.onSelEnd = new AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd(OnSelEndMenu);

				// ActionCharacterDetail lets OnSelBackMenu accept the detail screen's return.
				SetRno((int)eStatusID.ActionCharacterDetail);

				m_rootPanelObj.SetActive(false);

				TransCharacterDetailMenu(icon.GetUnitInfo(), callback);
			}
		}

		/// <summary>
		/// ソートボタンのコールバック
		/// </summary>
		/// <param name="index"></param>
		private void OnSelSortButton(int index)
		{
			//! 選ばれたのが既に選択されていた筈のものだったら、そのままリストを消して終了。
			if (m_sortType == index)
			{
				m_sortBtnObj.SetActive(true);
				return;
			}

			//! ソートタイプを選ばれた物にして
			m_sortType = index;
			//! 選択したソートタイプを保存する。
			AppLocalDataContainer.GetInstance().SetSortType(AppLocalDataContainer.eSortType.LimitBreak, index);
			// The new index is saved at once, so the next InitSortMenu loads it.
			AppLocalDataContainer.GetInstance().SaveData();

			m_sortBtnObj.SetButtonModeColorAndText(AppButtonStyleComponent.eButtonMode.Positive, AppSortMenu.Instance().GetNowSelBtnText());

			// The unit list is then rebuilt on the same page in the new order.
			m_sortBtnObj.SetActive(true);

			//! List作り直し
			CharacterListComInitialize();
		}

		void OnSelItemSortButton(int index)
		{

		}

		/// <summary>
		/// メニュー待機状態遷移時プログレス
		/// </summary>
		private void OnStandbyMenu(System.Object obj)
		{
			//! 待機状態になったのが誰かを判定
			if (m_characterDetailMenuCom.Equals(obj))
			{
				// Each sub-menu sets its own bit: character list bit 0, limit break bit 1, detail
				// bit 2, item list bit 3.
				m_isFirstInit = m_isFirstInit | (1 << ((int)eMenuID.CharacterDetail));
			}
			else if (m_characterListCom.Equals(obj))
			{
				m_isFirstInit = m_isFirstInit | (1 << ((int)eMenuID.CharacterListMenu));
			}
			else if (m_limitBreakMenuCom.Equals(obj))
			{
				m_isFirstInit = m_isFirstInit | (1 << ((int)eMenuID.LimitBreakMenu));
				//! 親オブジェクト変更
				m_limitBreakMenuObj.transform.parent = m_limitBreakParentObj.transform;
				//! 座標調整
				m_limitBreakMenuObj.transform.localPosition = Vector3.zero;
				//! 倍率調整
				m_limitBreakMenuObj.transform.localScale = Vector3.one;
			}
			else if (m_itemListCom.Equals(obj))
			{
				m_isFirstInit = m_isFirstInit | (1 << ((int)eMenuID.ItemListMenu));
			}

			// endFlg counts set bits from bit 0 up to the first gap. All four set (15) gives 4,
			// while 11, with bits 0, 1 and 3 set, stops at bit 2 and gives 2.
			int endFlg = 0;

			//! 全てのフラグが整ったか
			for (int i = 0; i < (int)eMenuID.MaxMenu; i++)
			{
				if (((m_isFirstInit >> i) & 0x01) == 0)
				{
					break;
				}
				++endFlg;
			}

			// Until all four sub-menus have reported, the status stays where InitFirst left it.
			if (endFlg != (int)eMenuID.MaxMenu)
			{
				return;
			}

			//! メニュー状態を待機状態にして
			SetMenuStatusID(eMenuStatusID.Standby);

			//! ステータスフラグを起動待待機状態に切り替える
			SetRno((int)eStatusID.Standby);

			// standbyPrg receives this component.
			if (m_settingInfo.standbyPrg != null)
			{
				m_settingInfo.standbyPrg(this);
			}

		}

		/// <summary>
		/// メニュー起動完了時プログレス
		/// </summary>
		private void OnInitializedMenu(System.Object obj)
		{
			// Acts only in Standby. When initializedPrg is set, the first report moves the status
			// on, so later reports do nothing.
			if (m_rno0 != (int)eStatusID.Standby)
			{
				return;
			}

			//! ソート画面出す
			m_sortPanelObj.SetActive(true);

			// Without initializedPrg, the tab group is not set up and the status stays Standby.
			if (m_settingInfo.initializedPrg != null)
			{
				AppModuleTabGroup.stSettingInfo Info = new AppModuleTabGroup.stSettingInfo();
				Info.first_select_index = (int)eTabMode.CharacterList;
				Info.call_back_select = null;
				Info.call_back_change = ChangeTab;
				Info.call_back_error = null;
				m_tabGroup.Initialize(Info);

                // While the limit-break tutorial is unfinished, its asset is loaded first and
                // initializedPrg is called from OnLoadTutorialAssetEnd instead.
                if ( !AppModuleTutorialHelper.IsEnd( "tutorial.ftt.limitBreak" ) )
				{
					LoadTutorialAsset();
				}
				else
				{
					SetRno((int)eStatusID.ActionSelUnit);

					//! 初期化成功完了 シーンに通知
					m_settingInfo.initializedPrg(null);
				}
			}
		}

		/// <summary>
		/// アイテムプロフィール画面終了(OKボタンオンリー)
		/// </summary>
		void OnItemProfileEnd()
		{
			// Acts only when the profile was opened from an item tap in OnSelectButton.
			if (m_rno0 != (int)eStatusID.ActionItemProfile)
			{
				return;
			}

			if (m_settingInfo.backEndPrg != null)
			{
				m_settingInfo.backEndPrg(null);
			}

			//! ステータスを選択中に設定
			SetRno((int)eStatusID.ActionSelUnit);

			//! メニュー状態変更
			SetMenuStatusID(eMenuStatusID.Active);
		}

		/// <summary>
		/// メニュー項目戻り時プログレス
		/// </summary>
		private void OnSelBackMenu(System.Object obj)
		{
			//! 呼ばれたのがキャラクター詳細画面の場合
			if (m_characterDetailMenuCom.Equals(obj))
			{
				//! 戻っていいステータスになっているか
				if (m_rno0 != (int)eStatusID.ActionCharacterDetail)
				{
					return;
				}

				// backEndPrg is told first, then the global menu is restored before the list comes
				// back.
				if (m_settingInfo.backEndPrg != null)
				{
					m_settingInfo.backEndPrg(null);
				}

				//! 先にゲローバルメニューを戻しておくのがポイント
				InitGlobalMenuInfo();

				//! 更新されたキャラクターをアイコン単位でアップデート
				m_characterListCom.UpdateItem(m_updateCharacter, AppModuleUnitHelper.GetUnitUserData(m_updateCharacter.GetComponent<AppMenuUnitFaceIcon>().GetSettingInfo().unitInfo.unitData.GetMasterData()));

				// OnPressButton hid the root panel before opening the detail screen, so it is
				// shown again here.
				m_rootPanelObj.SetActive(true);

				//! キャラクターリストを有効に
				m_characterListParentObj.SetActive(true);
				// The list returns on the unit view, with the item list hidden.
				m_menuListObj.SetActive(true);
				m_itemMenuListObj.SetActive(false);

				//! 選択中に戻す
				SetRno((int)eStatusID.ActionSelUnit);

				//! メニューのステータスを更新
				SetMenuStatusID(eMenuStatusID.Active);
			}
			else if (m_limitBreakMenuCom.Equals(obj))
			{
				//! 戻っていいステータスになっているか
				if (m_rno0 != (int)eStatusID.ActionLimitBreakMenu)
				{
					return;
				}

				if (m_settingInfo.backEndPrg != null)
				{
					m_settingInfo.backEndPrg(null);
				}

				//!<上げたキャラのレベルを反映
				m_characterListCom.UpdateItem(m_updateCharacter, AppModuleUnitHelper.GetUnitUserData(m_updateCharacter.GetComponent<AppMenuUnitFaceIcon>().GetSettingInfo().unitInfo.unitData.GetMasterData()));

				//! 先にゲローバルメニューを戻しておくのがポイント
				GlobalMenu.AppGlobalMenu.Instance().Show();
				// The same global-menu restore that InitGlobalMenuInfo performs, written out
				// inline.
				GlobalMenu.AppGlobalMenu.Instance().SetActiveMainButtonAnim(GlobalMenu.eButtonTypeID.Deck);
				GlobalMenu.AppGlobalMenu.Instance().ShowPhoneInfo();
				GlobalMenu.AppGlobalMenu.Instance().ShowHelp(AppLocalize.GetInstance().GetMsg(601));

				// Only the list parts are shown again; the root panel stayed visible while this
				// menu was open.
				m_characterListParentObj.SetActive(true);
				m_menuListObj.SetActive(true);
				m_itemMenuListObj.SetActive(false);

				//! 選択中に戻す
				SetRno((int)eStatusID.ActionSelUnit);

				//! メニューのステータスを更新
				SetMenuStatusID(eMenuStatusID.Active);
			}
		}

		/// <summary>
		/// メニュー選択完了時プログレス
		/// </summary>
		private void OnSelEndMenu(System.Object obj = null)
		{
			// Handles only the limit-break menu's end. It refreshes the player info, the global
			// menu and the icon of the unit in m_updateCharacter.
			if (m_limitBreakMenuCom.Equals(obj))
			{
				if (m_settingInfo.endPrg != null)
				{
					m_settingInfo.endPrg(null);
				}

				GlobalMenu.AppGlobalMenu.Instance().UpdatePlayerInfo();

				//! 先にゲローバルメニューを戻しておくのがポイント
				InitGlobalMenuInfo();

				m_characterListParentObj.SetActive(true);
				m_menuListObj.SetActive(true);
				m_itemMenuListObj.SetActive(false);

				//! メニューのステータスを更新
				SetRno((int)eStatusID.ActionSelUnit);

				//! メニューをActiveにステータスを戻す
				SetMenuStatusID(eMenuStatusID.Active);

				//! アイテム一覧は次回表示時に再初期化
				m_itemListCom.SetWaitInitialize();

				//! 限界突破したキャラクターのアイコンを更新
				m_characterListCom.UpdateItem(m_updateCharacter, AppModuleUnitHelper.GetUnitUserData(m_updateCharacter.GetComponent<AppMenuUnitFaceIcon>().GetSettingInfo().unitInfo.unitData.GetMasterData()));
			}
		}


		/// <summary>
		/// 表示するユニットのリストを作る。
		/// </summary>
		/// <returns>ユニットのリスト</returns>
		private List<AppUnitUserData> RestrictUnit()
		{
			List<AppUnitUserData> newList = new List<AppUnitUserData>();
			// Copies the whole unit list with no filter, so the caller gets its own list to sort
			// and page.
			newList.AddRange(AppApplicationManager.GetUserDataInstance().GetUnitList());

			return newList;
		}

		private List<AppItemUserData> RestrictItem()
		{
			//! リストの中身を制限する。
			List<AppItemUserData> newList = new List<AppItemUserData>();

			// Items with a count of zero or less are left out.
			for (int i = 0; i < AppApplicationManager.GetUserDataInstance().GetItemList().Count; i++)
			{
				//! 所持数0は除外
				if (AppApplicationManager.GetUserDataInstance().GetItemList()[i].GetItemNum() <= 0)
				{
					continue;
				}
				newList.Add(AppApplicationManager.GetUserDataInstance().GetItemList()[i]);
			}

			// Items are ordered by name-prefix group, then by master id.
			newList.Sort(ItemSort);

			return newList;
		}


		private void InitGlobalMenuInfo()
		{
			// Shows the global menu with the Deck button state, phone info and help message 601,
			// the same text ChangeTab shows for the unit tab.
			GlobalMenu.AppGlobalMenu.Instance().Show();
			GlobalMenu.AppGlobalMenu.Instance().SetActiveMainButtonAnim(GlobalMenu.eButtonTypeID.Deck);
			GlobalMenu.AppGlobalMenu.Instance().ShowPhoneInfo();
			GlobalMenu.AppGlobalMenu.Instance().ShowHelp(AppLocalize.GetInstance().GetMsg(601));
		}

		//! チュートリアルの終了通知
		void OnTutorialEnd()
		{
			// Returns to unit selection, records the tutorial as done so OnInitializedMenu skips
			// it later, and hides the filter that LoadTutorialAsset showed.
			SetRno((int)eStatusID.ActionSelUnit);
			AppModuleTutorialHelper.SetEndStatusDone( "tutorial.ftt.limitBreak" );
			GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Tutorial);
		}


		//! アイテムリストの並び順判定
		private static int ItemSort(AppItemUserData x, AppItemUserData y)
		{
			// Equal references give 0 without reading any names.
			if (x == y)
				return 0;

			int xIndex = ConvertItemNameToIndex(x.GetMasterData().GetName());
			int yIndex = ConvertItemNameToIndex(y.GetMasterData().GetName());

			// An item whose prefix matches table entry 1 sorts after one matching entry 0; items
			// in the same group are ordered by master id.
			int ret = xIndex.CompareTo(yIndex);
			if (ret != 0)
				return ret;

			return x.GetMasterData().GetId().CompareTo(y.GetMasterData().GetId());
		}

		private static int ConvertItemNameToIndex(string name)
		{
			// Only the first two characters of the name are kept. A prefix that matches no entry falls
			// into index 0 and sorts with the first group.
			string colorWord = name.Length >= 2 ? name.Remove(2) : name;
			// The first matching entry wins, so an earlier entry shadows any later duplicate.
			for (int i = 0; i < itemNameList.Length; ++i)
			{
				if (colorWord == itemNameList[i])
					return i;
			}
			return 0;
		}

		
		public void LoadTutorialAsset()
		{
			// The filter covers the menu, and WaitAssetLoad stops taps until the tutorial ends.
			GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFrontFilterFlgID.Tutorial);
			SetRno((int)eStatusID.WaitAssetLoad);

			// The asset is requested asynchronously, and OnLoadTutorialAssetEnd carries on when it
			// arrives.
			AppAssetBundleManager.RequestTutorial<GameObject>((int)AppAssetBundleConstHelper.eAssetBundleListType.GAME_MENU_LIMIT_BREAK, OnLoadTutorialAssetEnd<GameObject>, false);

		}

		private void OnLoadTutorialAssetEnd<T>(T data, long handle_id, aeAssetBundleManager.eDownLoadState state, string error)
		{
			// On any state other than Success, nothing is shown, initializedPrg is not called and
			// the status stays WaitAssetLoad.
			if (state != aeAssetBundleManager.eDownLoadState.Success)
			{
				return;
			}

			//! 取得呼び出し
			GameObject tutorialObj = data as GameObject;
			// The loaded object must carry AppModuleTutorialAtlas, whose atlases supply the
			// tutorial pages.
			UIAtlas[] atlasList = aeGameObject.GetComponent<AppModuleTutorialAtlas>(tutorialObj).ATLAS;

			// OnTutorialEnd runs when the tutorial closes.
			AppModuleTutorial.Show(atlasList, new AppModuleTutorial.stTutorialState(AppModuleTutorial.stTutorialState.eViewType.Page, "ScaleStart", false), OnTutorialEnd);

			// The caller is told the screen is ready as soon as the tutorial is shown, before the
			// tutorial ends.
			if (m_settingInfo.initializedPrg != null)
			{
				m_settingInfo.initializedPrg(null);
			}
		}
	}
}
