/*
 * Runs the character picker used while editing a deck. It shows a paged, sorted list of the
 * player's units and lets the player either fill all three slots at once or replace a single slot.
 * Work arrives as queued requests addressed to REQUEST_NAME, which Update drains every frame. The
 * expected order is: InitFirst loads the list prefab and asks the child list component to start.
 * The child reports standby, an Initialize request supplies the deck being edited, and the child
 * reports initialized, which moves the state to Action. Results go back to the deck edit root as
 * EndUnitList or CancelEndUnitList requests carrying m_deckEditInfo.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AppMenuDeckEdit
{
	public class AppMenuDeckEditCharacterListDetailRootComponent : AppMonoBehaviourBaseMenuExtend
	{
		/// <summary>
		/// Setup handed over with the InitFirst request: the camera, the parent object and the
		/// callbacks the owner wants told about standby, initialization, back navigation, end and
		/// transitions.
		/// </summary>
		public struct sSettingInfo
		{
			public Camera cam;

			public GameObject parent;

			public AppMonoBehaviourBaseMenuBaseExtend.OnStandby standbyPrg;

			public AppMonoBehaviourBaseMenuBaseExtend.OnInitialized initializedPrg;

			public AppMonoBehaviourBaseMenuBaseExtend.OnSelectBackEnd backEndPrg;

			public AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd endPrg;

			public AppMenuDeckEditCharacterListDetailRootComponent.OnTransMenu transPrg;

			/// <summary>
			/// Copies every field from info; the delegates and object references are shared with
			/// the source, not duplicated.
			/// </summary>
			public void Set(AppMenuDeckEditCharacterListDetailRootComponent.sSettingInfo info)
			{
				this.cam = info.cam;
				this.parent = info.parent;
				this.standbyPrg = info.standbyPrg;
				this.initializedPrg = info.initializedPrg;
				this.backEndPrg = info.backEndPrg;
				this.endPrg = info.endPrg;
				this.transPrg = info.transPrg;
			}
		}

		public delegate void OnTransMenu(object obj = null);

		/// <summary>
		/// Describes the deck being edited. In all-select mode isAllSel is true and the player
		/// fills up to three slots. Otherwise selDeckSeq names the one slot being replaced.
		/// deckUnitList holds one user unit id per slot, with 0 meaning empty.
		/// </summary>
		public struct sDeckEditInfo
		{
			public bool isAllSel;

			public int selDeckIndex;

			public int selDeckSeq;

			public long[] deckUnitList;

			/// <summary>
			/// deckUnitList is an array, so Set stores the sender's array reference. Slot edits
			/// made later in OnSelectButton change that same array.
			/// </summary>
			public void Set(AppMenuDeckEditCharacterListDetailRootComponent.sDeckEditInfo info)
			{
				this.isAllSel = info.isAllSel;
				this.deckUnitList = info.deckUnitList;
				this.selDeckIndex = info.selDeckIndex;
				this.selDeckSeq = info.selDeckSeq;
			}

			/// <summary>
			/// Uses -1 as the "no deck / no slot" sentinel for both indices.
			/// </summary>
			public void Clear()
			{
				this.isAllSel = false;
				this.deckUnitList = null;
				this.selDeckIndex = -1;
				this.selDeckSeq = -1;
			}
		}

		/// <summary>
		/// Per-slot flag in all-select mode telling whether that team slot currently holds a unit.
		/// </summary>
		public struct sMarkerInfo
		{
			public bool isSetting;

			public void Set(AppMenuDeckEditCharacterListDetailRootComponent.sMarkerInfo info)
			{
				this.isSetting = info.isSetting;
			}

			public void Clear()
			{
				this.isSetting = false;
			}
		}

		/// <summary>
		/// Values of m_rno0, the main state. The flow is Invalid, then WaitStandby after InitFirst,
		/// then Standby when the child list reports standby, then WaitInitializeTable after
		/// Initialize, then Action. ActionDetail is entered while the unit detail screen is open,
		/// and EndMenu after an EndMenu request.
		/// </summary>
		public enum eStatusID
		{
			Invalid,
			WaitStandby,
			Standby,
			WaitInitializeTable,
			Action,
			ActionDetail,
			EndMenu
		}

		public enum eRequestID
		{
			InitFirst,
			Initialize,
			EndUnitList,
			EndMenu
		}

		/// <summary>
		/// Ids used when registering buttons. MenuItem is also passed to the child list as the
		/// priority of its items.
		/// </summary>
		public enum eButtonID
		{
			SortBtn,
			DecideBtn,
			ClearBtn,
			NextBtn,
			PrevBtn,
			MenuItem
		}

		/// <summary>
		/// Queue name other components use to send requests to this component; UpdateRequest reads
		/// with the same literal.
		/// </summary>
		public const string REQUEST_NAME = "AppMenuDeckEditCharacterListDetailRootComponent";

		[SerializeField]
		private GameObject m_rootPanelObj;

		[SerializeField]
		private GameObject m_menuListObj;

		[SerializeField]
		private AppButtonStyleComponent m_sortBtnCom;

		[SerializeField]
		private GameObject m_sortListPosObj;

		[SerializeField]
		private GameObject m_sortPanelObj;

		[SerializeField]
		private GameObject m_decideBtnObj;

		[SerializeField]
		private GameObject m_clearBtnObj;

		/// <summary>
		/// Face icons for the deck members. Only SetDeckMemberFilter touches them, and an index
		/// beyond the array is ignored.
		/// </summary>
		[SerializeField]
		private AppMenuUnitFaceIcon[] m_deckMember;

		[SerializeField]
		private GameObject m_pagerObj;

		[SerializeField]
		private aeNGUILabelExtend m_pageIndexLabel;

		[SerializeField]
		private GameObject m_nextButton;

		[SerializeField]
		private GameObject m_prevButton;

		/// <summary>
		/// Copy of the InitFirst setup. Callbacks stored here are null-checked before each call.
		/// </summary>
		private AppMenuDeckEditCharacterListDetailRootComponent.sSettingInfo m_settingInfo;

		/// <summary>
		/// Instance of the list prefab, created in InitFirst and destroyed in Release.
		/// </summary>
		private GameObject m_characterListObj;

		private AppMenuDeckEditCharacterListComponent m_characterListCom;

		/// <summary>
		/// Index into both sortIdList and sortTypeList. It is loaded from local data on the first
		/// Initialize and saved again whenever the player picks a different sort.
		/// </summary>
		private int m_sortType;

		private AppSortMenu.sSettingInfo m_sortMenuSettingInfo;

		/// <summary>
		/// The face icon that was long-pressed. OnSelBackMenu refreshes it when the detail screen
		/// returns.
		/// </summary>
		private GameObject m_updateCharacter;

		private AppMenuDeckEditCharacterListDetailRootComponent.sDeckEditInfo m_deckEditInfo;

		/// <summary>
		/// Three slot flags, built by InitMarker only in all-select mode. It is set back to null
		/// whenever the list ends so the next Initialize rebuilds it from deckUnitList.
		/// </summary>
		private AppMenuDeckEditCharacterListDetailRootComponent.sMarkerInfo[] m_markerInfo;

		/// <summary>
		/// Current page, starting at 1. SetPageIndexAndButtonActive clamps it to the range
		/// 1..page_max.
		/// </summary>
		private int m_pageIndex;

		/// <summary>
		/// Sort keys used by AppSort, kept in the same order as sortTypeList so one index selects
		/// the matching sort key and menu label.
		/// </summary>
		private AppSort.eUnitSort[] sortIdList = new AppSort.eUnitSort[]
		{
			AppSort.eUnitSort.Atk,
			AppSort.eUnitSort.PersonAttr,
			AppSort.eUnitSort.Level,
			AppSort.eUnitSort.Rarity,
			AppSort.eUnitSort.Obtain
		};

		private AppSortMenu.eType[] sortTypeList = new AppSortMenu.eType[]
		{
			AppSortMenu.eType.CookingPow,
			AppSortMenu.eType.PersonAttr,
			AppSortMenu.eType.Level,
			AppSortMenu.eType.Rarity,
			AppSortMenu.eType.Obtain
		};

		private void Start()
		{
		}

		/// <summary>
		/// Requests are processed once per frame, so a request added during a frame is handled on a
		/// later Update.
		/// </summary>
		private void Update()
		{
			this.UpdateRequest();
		}

		public override void OnDestroy()
		{
			base.OnDestroy();
		}

		/// <summary>
		/// Returns the component to the Invalid state so a fresh InitFirst is accepted. It releases
		/// and destroys the list instance and drops the slot markers. The flag is cleared first
		/// because InitFirst returns early while m_isInitialized is true.
		/// </summary>
		public void Release()
		{
			this.m_isInitialized = false;
			this.SetRno((int)eStatusID.Invalid, 0, 0);
			this.SetMenuStatusID(AppMonoBehaviourBaseMenuBaseExtend.eMenuStatusID.Invalid);
			if (this.m_characterListCom != null)
			{
				this.m_characterListCom.Release();
				this.m_characterListCom = null;
			}
			if (this.m_characterListObj != null)
			{
				UnityEngine.Object.Destroy(this.m_characterListObj);
				this.m_characterListObj = null;
			}
			if (this.m_markerInfo != null)
			{
				for (int i = 0; i < this.m_markerInfo.Length; i++)
				{
					this.m_markerInfo[i].Clear();
				}
				this.m_markerInfo = null;
			}
			if (this.m_updateCharacter != null)
			{
				this.m_updateCharacter = null;
			}
		}

		/// <summary>
		/// Drains every pending request in one call. Before initialization only two requests are
		/// acted on: InitFirst while Invalid, and Initialize while Standby or EndMenu; others are
		/// dropped. EndMenu is handled in every state. It tells the child list to go back, clears
		/// the markers, moves to EndMenu and forwards the request data to endPrg.
		/// </summary>
		private void UpdateRequest()
		{
			AppRequestInfoFactory.stRequestInfo stRequestInfo = default(AppRequestInfoFactory.stRequestInfo);
			while (AppRequestInfo.Instance().Get("AppMenuDeckEditCharacterListDetailRootComponent", ref stRequestInfo))
			{
				AppMenuDeckEditCharacterListDetailRootComponent.eRequestID req_id = (AppMenuDeckEditCharacterListDetailRootComponent.eRequestID)stRequestInfo.detail.req_id;
				// m_isInitialized only becomes true inside Initialize. Until then, requests are
				// filtered by state rather than by request id alone.
				if (!this.m_isInitialized)
				{
					switch ((AppMenuDeckEditCharacterListDetailRootComponent.eStatusID)this.m_rno0)
					{
					case AppMenuDeckEditCharacterListDetailRootComponent.eStatusID.Invalid:
						if (req_id == AppMenuDeckEditCharacterListDetailRootComponent.eRequestID.InitFirst)
						{
							this.InitFirst(stRequestInfo.detail.data);
						}
						break;
					case AppMenuDeckEditCharacterListDetailRootComponent.eStatusID.Standby:
					case AppMenuDeckEditCharacterListDetailRootComponent.eStatusID.EndMenu:
						if (req_id == AppMenuDeckEditCharacterListDetailRootComponent.eRequestID.Initialize)
						{
							// The data must be an sDeckEditInfo here; the cast throws on any other
							// payload.
							this.Initialize((AppMenuDeckEditCharacterListDetailRootComponent.sDeckEditInfo)stRequestInfo.detail.data, null);
						}
						break;
					}
					if (req_id == AppMenuDeckEditCharacterListDetailRootComponent.eRequestID.EndMenu)
					{
						if (this.m_characterListCom != null)
						{
							this.m_characterListCom.OnBackMenu();
						}
						if (this.m_markerInfo != null)
						{
							for (int j = 0; j < this.m_markerInfo.Length; j++)
							{
								this.m_markerInfo[j].Clear();
							}
							this.m_markerInfo = null;
						}
						this.SetRno((int)eStatusID.EndMenu, 0, 0);
						if (this.m_settingInfo.endPrg != null)
						{
							this.m_settingInfo.endPrg(stRequestInfo.detail.data);
						}
					}
					// Skips the initialized handling below so a request is never processed twice
					// in one pass.
					continue;
				}
				AppMenuDeckEditCharacterListDetailRootComponent.eRequestID eRequestID = req_id;
				switch (eRequestID)
				{
				case AppMenuDeckEditCharacterListDetailRootComponent.eRequestID.Initialize:
					this.Initialize(stRequestInfo.detail.data, null);
					break;
				case AppMenuDeckEditCharacterListDetailRootComponent.eRequestID.EndUnitList:
					// Always true on this path, since the uninitialized case already continued
					// above.
					if (this.m_isInitialized)
					{
						// The payload must be a bool: true to confirm the selection, false to
						// cancel.
						this.ReqEndUnitList(stRequestInfo.detail.data);
					}
					break;
				default:
					if (eRequestID == AppMenuDeckEditCharacterListDetailRootComponent.eRequestID.EndMenu)
					{
						if (this.m_characterListCom != null)
						{
							this.m_characterListCom.OnBackMenu();
						}
						if (this.m_markerInfo != null)
						{
							for (int k = 0; k < this.m_markerInfo.Length; k++)
							{
								this.m_markerInfo[k].Clear();
							}
							this.m_markerInfo = null;
						}
						this.SetRno((int)eStatusID.EndMenu, 0, 0);
						if (this.m_settingInfo.endPrg != null)
						{
							this.m_settingInfo.endPrg(stRequestInfo.detail.data);
						}
					}
					break;
				}
			}
		}

		private void UpdateWaitStandby()
		{
		}

		private void UpdateWaitInitializeTable()
		{
		}

		/// <summary>
		/// Runs once, when the root panel exists and the supplied camera is not null. The camera
		/// object is activated but the camera stays disabled until Initialize. After the buttons
		/// are registered and the list prefab is loaded, the pager is hidden and the state becomes
		/// WaitStandby. If the prefab cannot be loaded, the state stays Invalid, so a later
		/// InitFirst can retry.
		/// </summary>
		public override void InitFirst(object data)
		{
			if (this.m_isInitialized)
			{
				return;
			}
			if (this.m_rootPanelObj == null)
			{
				return;
			}
			// The payload must be an sSettingInfo; a different type throws on the cast.
			this.m_settingInfo.Set((AppMenuDeckEditCharacterListDetailRootComponent.sSettingInfo)data);
			if (this.m_settingInfo.cam == null)
			{
				return;
			}
			this.m_settingInfo.cam.gameObject.SetActive(true);
			this.m_settingInfo.cam.enabled = false;
			this.InitButtonEvent();
			if (!this.InitCharacterListFirst())
			{
				return;
			}
			this.m_pagerObj.SetActive(false);
			AppBGComponent.SetInActiveBg(AppBGComponent.eBgId.CharacterList, null);
			this.SetRno((int)eStatusID.WaitStandby, 0, 0);
			this.SetMenuStatusID(AppMonoBehaviourBaseMenuBaseExtend.eMenuStatusID.Standby);
		}

		/// <summary>
		/// Loads the list prefab only if no instance exists yet. It configures the child with this
		/// component's camera, parent object, button priorities and callbacks, then queues the
		/// child's InitFirst. The child answers through OnStandbyMenu and OnInitializedMenu.
		/// </summary>
		private bool InitCharacterListFirst()
		{
			if (this.m_isInitialized)
			{
				return false;
			}
			if (this.m_menuListObj == null)
			{
				return false;
			}
			if (this.m_characterListObj == null)
			{
				this.m_characterListObj = aeResource.Load<GameObject>((int)Environment.eResourceTag.UIMenu, "Prefabs/Menu/DeckEdit/DeckEditCharacterListRoot", true);
				if (this.m_characterListObj == null)
				{
					return false;
				}
				this.m_characterListCom = this.m_characterListObj.GetComponent<AppMenuDeckEditCharacterListComponent>();
				this.m_characterListCom.SetDefault();
				AppMenuDeckEditCharacterListComponent.sSettingInfo sSetInfo = default(AppMenuDeckEditCharacterListComponent.sSettingInfo);
				sSetInfo.cam = this.m_settingInfo.cam;
				sSetInfo.parent = this.m_menuListObj;
				sSetInfo.panelDepth = 1;
				sSetInfo.btnGpPri = (int)AppBtnEventGpPri.ePri.DeckEditCharacterList;
				sSetInfo.btnPri = (int)eButtonID.MenuItem;
				sSetInfo.standbyPrg = new AppMonoBehaviourBaseMenuBaseExtend.OnStandby(this.OnStandbyMenu);
				sSetInfo.initializedPrg = new AppMonoBehaviourBaseMenuBaseExtend.OnInitialized(this.OnInitializedMenu);
				sSetInfo.backEndPrg = new AppMonoBehaviourBaseMenuBaseExtend.OnSelectBackEnd(this.OnSelBackMenu);
				sSetInfo.endPrg = new AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd(this.OnSelEndMenu);
				AppRequestInfo.Instance().Add("AppMenuDeckEditCharacterListDetailRootComponent", "AppMenuDeckEditCharacterListComponent", (int)AppMenuDeckEditCharacterListComponent.eRequestID.InitFirst, sSetInfo);
			}
			return true;
		}

		/// <summary>
		/// Shows the picker for the deck in info. It can be called again each time the picker
		/// reopens. The one-time setup reparents the list under m_menuListObj and sets
		/// m_isInitialized. The steps after that run on every call: reset to page 1, store the deck
		/// info, and rebuild markers, buttons, sort menu, pager and list. InitMarker must run
		/// before InitDecideButton, because the decide button reads m_markerInfo in all-select
		/// mode.
		/// </summary>
		public override void Initialize(object info, AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo callback = null)
		{
			if (this.m_rootPanelObj == null)
			{
				return;
			}
			if (this.m_characterListCom == null)
			{
				return;
			}
			if (this.m_sortPanelObj == null)
			{
				return;
			}
			this.m_rootPanelObj.SetActive(true);
			this.m_sortPanelObj.SetActive(true);
			this.SetMenuStatusID(AppMonoBehaviourBaseMenuBaseExtend.eMenuStatusID.Active);
			if (!this.m_isInitialized)
			{
				AppBGComponent.ChangeActiveBg();
				this.m_characterListObj.transform.parent = this.m_menuListObj.transform;
				this.m_characterListObj.transform.localPosition = Vector3.zero;
				this.m_characterListObj.transform.localScale = Vector3.one;
				this.m_isInitialized = true;
			}
			this.m_settingInfo.cam.enabled = true;
			this.m_pageIndex = 1;
			this.m_deckEditInfo.Clear();
			// Clear then Set gives the same result as Set alone, since Set overwrites every field
			// that Clear resets.
			this.m_deckEditInfo.Set((AppMenuDeckEditCharacterListDetailRootComponent.sDeckEditInfo)info);
			this.InitMarker();
			this.InitDecideButton();
			this.InitClearButton();
			// On failure the method returns before the list is requested and before the state
			// changes, so the state stays as it was.
			if (!this.InitSortMenu())
			{
				aeDebug.Warning(new object[]
				{
					"ソートメニュー初期化失敗"
				});
				return;
			}
			this.m_characterListCom.SetDefault();
			this.m_pagerObj.SetActive(true);
			int page_max;
			this.SetPageIndexAndButtonActive(this.m_pageIndex, out page_max);
			// The label reads current page, a localized separator, then the page count.
			this.m_pageIndexLabel.text = this.m_pageIndex + AppLocalize.GetInstance().GetMsg(213) + page_max;
			this.m_pageIndexLabel.SetDimensions();
			this.CharacterListComInitialize();
			if (this.m_settingInfo.initializedPrg != null)
			{
				this.m_settingInfo.initializedPrg(this);
			}
			// Stays in WaitInitializeTable until the child list calls OnInitializedMenu.
			this.SetRno((int)eStatusID.WaitInitializeTable, 0, 0);
		}

		/// <summary>
		/// Clamps the requested page and returns the page count. page_max is the unit count divided
		/// by the per-page size, rounded up. For example, 25 units at 10 per page gives 2 + 1 = 3.
		/// An index below 1 becomes 1. An index above page_max becomes page_max, but never less
		/// than 1, so with no units page_max is 0 and the page is still 1. Prev shows only past
		/// page 1, and Next only before the last page.
		/// </summary>
		private void SetPageIndexAndButtonActive(int index, out int page_max)
		{
			int num = 1;
			page_max = AppApplicationManager.GetUserDataInstance().GetUnitList().Count / AppModuleConstHelper.GetUnitAbilityListItems() + ((AppApplicationManager.GetUserDataInstance().GetUnitList().Count % AppModuleConstHelper.GetUnitAbilityListItems() <= 0) ? 0 : 1);
			if (index < num)
			{
				this.m_pageIndex = num;
			}
			else if (index > page_max)
			{
				this.m_pageIndex = Mathf.Max(page_max, num);
			}
			else
			{
				this.m_pageIndex = index;
			}
			if (this.m_prevButton != null)
			{
				this.m_prevButton.SetActive(this.m_pageIndex > 1);
			}
			if (this.m_nextButton != null)
			{
				this.m_nextButton.SetActive(this.m_pageIndex < page_max);
			}
		}

		/// <summary>
		/// Sorts every unit by the current key and sends the child the slice for the current page,
		/// plus the deck's unit ids and slot selection. With 25 units, 10 per page and page 3, the
		/// slice starts at 20. Because 25 is less than 30, its length is 25 % 10 = 5. When the
		/// count is an exact multiple, for example 20 units on page 2, the full 10 are taken.
		/// </summary>
		private void CharacterListComInitialize()
		{
			AppUserData userDataInstance = AppApplicationManager.GetUserDataInstance();
			if (userDataInstance == null)
			{
				return;
			}
			List<AppUnitUserData> list = new List<AppUnitUserData>();
			List<AppUnitUserData> sortedList = AppSort.Unit(this.RestrictUnit(), this.sortIdList[this.m_sortType]);
			list.AddRange(sortedList.GetRange(AppModuleConstHelper.GetUnitAbilityListItems() * (this.m_pageIndex - 1), (sortedList.Count >= AppModuleConstHelper.GetUnitAbilityListItems() * this.m_pageIndex) ? AppModuleConstHelper.GetUnitAbilityListItems() : (sortedList.Count % AppModuleConstHelper.GetUnitAbilityListItems())));
			AppMenuDeckEditCharacterListComponent.sSelDeckInfo sSelDeckInfo = default(AppMenuDeckEditCharacterListComponent.sSelDeckInfo);
			sSelDeckInfo.sortType = this.sortIdList[this.m_sortType];
			sSelDeckInfo.unitList = list;
			sSelDeckInfo.SelDeckUnit = this.m_deckEditInfo.deckUnitList;
			// In all-select mode SelDeckSeq is not set, so it keeps the struct default of 0.
			if (this.m_deckEditInfo.isAllSel)
			{
				sSelDeckInfo.SelDeckIndex = this.m_deckEditInfo.selDeckIndex;
			}
			else
			{
				sSelDeckInfo.SelDeckIndex = this.m_deckEditInfo.selDeckIndex;
				sSelDeckInfo.SelDeckSeq = this.m_deckEditInfo.selDeckSeq;
			}
			AppRequestInfo.Instance().Add("AppMenuDeckEditCharacterListDetailRootComponent", "AppMenuDeckEditCharacterListComponent", (int)AppMenuDeckEditCharacterListComponent.eRequestID.Initialize, sSelDeckInfo);
		}

		/// <summary>
		/// Shows or hides the filter on one deck member icon. A slot index at or beyond the icon
		/// array length is ignored.
		/// </summary>
		private void SetDeckMemberFilter(int deck_seq, bool flag)
		{
			if (this.m_deckMember == null)
			{
				return;
			}
			if (this.m_deckMember.Length > deck_seq)
			{
				if (flag)
				{
					this.m_deckMember[deck_seq].ShowFilter();
				}
				else
				{
					this.m_deckMember[deck_seq].HideFilter();
				}
			}
		}

		/// <summary>
		/// The clear button appears only in all-select mode.
		/// </summary>
		private void InitClearButton()
		{
			if (this.m_clearBtnObj == null)
			{
				return;
			}
			if (this.m_deckEditInfo.isAllSel)
			{
				this.m_clearBtnObj.SetActive(true);
			}
			else
			{
				this.m_clearBtnObj.SetActive(false);
			}
		}

		/// <summary>
		/// In all-select mode the decide button is shown, but it is enabled with full color only
		/// when all three markers are set. Otherwise it is disabled and half-colored. Outside that
		/// mode it is hidden.
		/// </summary>
		private void InitDecideButton()
		{
			if (this.m_decideBtnObj == null)
			{
				return;
			}
			if (this.m_deckEditInfo.isAllSel)
			{
				this.m_decideBtnObj.SetActive(true);
				aeButtonComponent component = this.m_decideBtnObj.GetComponent<aeButtonComponent>();
				if (component != null)
				{
					bool flag = true;
					for (int i = 0; i < this.m_markerInfo.Length; i++)
					{
						if (!this.m_markerInfo[i].isSetting)
						{
							flag = false;
						}
					}
					if (flag)
					{
						AppModuleSpriteHelper.SetButtonActive(this.m_decideBtnObj, true);
						AppModuleSpriteHelper.SetButtonColor(this.m_decideBtnObj, AppModuleSpriteHelper.eButtonColor.ClearColor);
					}
					else
					{
						AppModuleSpriteHelper.SetButtonActive(this.m_decideBtnObj, false);
						AppModuleSpriteHelper.SetButtonColor(this.m_decideBtnObj, AppModuleSpriteHelper.eButtonColor.HalfColor);
					}
				}
			}
			else
			{
				this.m_decideBtnObj.SetActive(false);
			}
		}

		/// <summary>
		/// Runs only in all-select mode, and only when no markers exist yet. This is why the end
		/// paths null m_markerInfo before the picker reopens.
		/// </summary>
		private void InitMarker()
		{
			if (!this.m_deckEditInfo.isAllSel)
			{
				return;
			}
			if (this.m_markerInfo == null)
			{
				// Three team slots. A slot counts as filled only when deckUnitList has more than i
				// entries and the id stored in that slot is not 0 (an empty slot).
				int num = 3;
				this.m_markerInfo = new AppMenuDeckEditCharacterListDetailRootComponent.sMarkerInfo[num];
				for (int i = 0; i < this.m_markerInfo.Length; i++)
				{
					// A deck list shorter than three leaves the remaining slots unset.
					if (this.m_deckEditInfo.deckUnitList.Length > i && this.m_deckEditInfo.deckUnitList[i] != 0L)
					{
						this.m_markerInfo[i].isSetting = true;
					}
				}
			}
		}

		/// <summary>
		/// Creates the button group only if that priority is not registered yet, so repeated
		/// InitFirst calls reuse it. Then each present button is registered. Clicks are routed to
		/// OnSelectButton and long presses to OnLongPressButton. Those handlers identify the button
		/// by its GameObject, not by the registered id.
		/// </summary>
		private void InitButtonEvent()
		{
			if (!AppButtonEventManager.Instance().IsRegistGroupPri((int)AppBtnEventGpPri.ePri.DeckEditCharacterList))
			{
				AppButtonEventManager.Instance().CreateGroup((int)AppBtnEventGpPri.ePri.DeckEditCharacterList, new AppButtonEvent.OnSelect(this.OnSelectButton), new AppButtonEvent.OnLongPress(this.OnLongPressButton), 0.6f);
			}
			if (this.m_sortBtnCom != null)
			{
				AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.DeckEditCharacterList, (int)eButtonID.SortBtn, this.m_sortBtnCom.gameObject);
			}
			if (this.m_decideBtnObj != null)
			{
				AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.DeckEditCharacterList, (int)eButtonID.DecideBtn, this.m_decideBtnObj);
			}
			if (this.m_clearBtnObj != null)
			{
				AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.DeckEditCharacterList, (int)eButtonID.ClearBtn, this.m_clearBtnObj);
			}
			if (this.m_prevButton != null)
			{
				AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.DeckEditCharacterList, 3, this.m_prevButton);
			}
			if (this.m_nextButton != null)
			{
				AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.DeckEditCharacterList, 4, this.m_nextButton);
			}
		}

		/// <summary>
		/// Fails only when the sort menu position object is missing. The clip height is iconSize.y
		/// times the item count, plus space times the item count, minus 1; the subtraction applies
		/// to the whole sum. With five items and space 10, that is 5·iconSize.y + 50 - 1. The
		/// selection handler is OnSelSortButton.
		/// </summary>
		private bool InitSortMenu()
		{
			if (this.m_sortListPosObj == null)
			{
				return false;
			}
			// The stored sort is read only before the first Initialize. After that, m_sortType
			// keeps whatever the player last chose.
			if (!this.m_isInitialized)
			{
				this.m_sortType = AppLocalDataContainer.GetInstance().GetSortType(AppLocalDataContainer.eSortType.DeckEdit);
			}
			this.m_sortMenuSettingInfo.rootPos = this.m_sortListPosObj.transform.localPosition;
			this.m_sortMenuSettingInfo.typeList = this.sortTypeList;
			this.m_sortMenuSettingInfo.selIndex = this.m_sortType;
			this.m_sortMenuSettingInfo.space = 10f;
			this.m_sortMenuSettingInfo.clipSize = new Vector2(this.m_sortMenuSettingInfo.iconSize.x, this.m_sortMenuSettingInfo.iconSize.y * (float)this.sortTypeList.Length + this.m_sortMenuSettingInfo.space * (float)this.sortTypeList.Length - 1f);
			this.m_sortMenuSettingInfo.prg = new AppSortMenu.OnSelSort(this.OnSelSortButton);
			AppSortMenu.Instance().Initialize(this.m_sortMenuSettingInfo);
			this.m_sortBtnCom.SetButtonModeColorAndText(AppButtonStyleComponent.eButtonMode.Positive, AppSortMenu.Instance().GetNowSelBtnText(), 0, false);
			return true;
		}

		/// <summary>
		/// A long press on a unit face icon opens that unit's detail screen. Other buttons are
		/// ignored. It enters ActionDetail, remembers the icon, and hides this panel and camera. It
		/// then asks the deck edit root to open the detail view, registering OnSelBackMenu as the
		/// callback so returning restores this screen.
		/// </summary>
		private void OnLongPressButton(GameObject button)
		{
			if (button == null)
			{
				return;
			}
			AppMenuUnitFaceIcon component = button.GetComponent<AppMenuUnitFaceIcon>();
			if (component != null)
			{
				this.SetRno((int)eStatusID.ActionDetail, 0, 0);
				if (this.m_settingInfo.transPrg != null)
				{
					this.m_settingInfo.transPrg(null);
				}
				this.m_updateCharacter = button;
				this.m_rootPanelObj.SetActive(false);
				this.m_settingInfo.cam.enabled = false;
				AppMenuCharacterDetailComponent.sDetailInfo sDetailInfo = default(AppMenuCharacterDetailComponent.sDetailInfo);
				sDetailInfo.mode = AppMenuCharacterDetailComponent.eMode.OtherMenu;
				sDetailInfo.unitDetailInfo.unitInfo = component.GetUnitInfo();
				sDetailInfo.unitDetailInfo.abilityList = AppApplicationManager.GetUserDataInstance().GetIndepAbilityList();
				AppMenuDeckEditRootComponent.sTransDetailInfo sSetInfo = default(AppMenuDeckEditRootComponent.sTransDetailInfo);
				AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo cCallbackInfo = new AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo();
				cCallbackInfo.onSelBackEnd = new AppMonoBehaviourBaseMenuBaseExtend.OnSelectBackEnd(this.OnSelBackMenu);
				sSetInfo.detailInfo = sDetailInfo;
				sSetInfo.callbackInfo = cCallbackInfo;
				AppRequestInfo.Instance().Add("AppMenuDeckEditCharacterListDetailRootComponent", "AppMenuDeckEditRootComponent", (int)AppMenuDeckEditRootComponent.eRequestID.TransUnitDetail, sSetInfo);
			}
		}

		/// <summary>
		/// Dispatches clicks by comparing GameObjects. The sort button opens the sort menu. Decide
		/// finishes only when every marker is set. Prev and next change the page and request the
		/// list again. Clear empties all slots. Any other button is treated as a unit icon when it
		/// carries AppMenuUnitFaceIcon.
		/// </summary>
		private void OnSelectButton(GameObject button)
		{
			if (this.m_sortBtnCom.gameObject.Equals(button))
			{
				AppSortMenu.Instance().Show();
				return;
			}
			if (this.m_decideBtnObj.Equals(button))
			{
				if (this.m_markerInfo != null)
				{
					for (int i = 0; i < this.m_markerInfo.Length; i++)
					{
						if (!this.m_markerInfo[i].isSetting)
						{
							return;
						}
					}
					// Ends the picker with a confirmed result. The selection itself is already
					// stored in m_deckEditInfo.deckUnitList.
					AppRequestInfo.Instance().Add("AppMenuDeckEditCharacterListDetailRootComponent", "AppMenuDeckEditCharacterListDetailComponent", (int)AppMenuDeckEditCharacterListDetailComponent.eRequestID.EndCharacterList, true);
					return;
				}
				return;
			}
			else if (this.m_prevButton.Equals(button))
			{
				int page_max;
				this.SetPageIndexAndButtonActive(this.m_pageIndex - 1, out page_max);
				this.m_pageIndexLabel.text = this.m_pageIndex + AppLocalize.GetInstance().GetMsg(213) + page_max;
				this.m_pageIndexLabel.SetDimensions();
				this.CharacterListComInitialize();
				return;
			}
			else if (this.m_nextButton.Equals(button))
			{
				int page_max;
				this.SetPageIndexAndButtonActive(this.m_pageIndex + 1, out page_max);
				this.m_pageIndexLabel.text = this.m_pageIndex + AppLocalize.GetInstance().GetMsg(213) + page_max;
				this.m_pageIndexLabel.SetDimensions();
				this.CharacterListComInitialize();
				return;
			}
			else
			{
				// Clear sets every slot id to 0, the empty value. The decide button is updated,
				// and the child removes all markers and filters. It acts only while markers exist,
				// that is, in all-select mode.
				if (this.m_clearBtnObj.Equals(button))
				{
					if (this.m_markerInfo != null)
					{
						for (int i = 0; i < this.m_markerInfo.Length; i++)
						{
							this.m_markerInfo[i].isSetting = false;
						}
						for (int j = 0; j < this.m_deckEditInfo.deckUnitList.Length; j++)
						{
							this.m_deckEditInfo.deckUnitList[j] = 0L;
						}
						this.InitDecideButton();
						this.m_characterListCom.AllClearMarkerAndFilter();
					}
					return;
				}
				AppMenuUnitFaceIcon component = button.GetComponent<AppMenuUnitFaceIcon>();
				if (component != null)
				{
					// Finds which slot already holds the tapped unit, or -1. If the id appears
					// more than once, the last match wins.
					int num = -1;
					for (int k = 0; k < this.m_deckEditInfo.deckUnitList.Length; k++)
					{
						if (this.m_deckEditInfo.deckUnitList[k] == component.GetUnitInfo().unitData.GetUserUnitId())
						{
							num = k;
						}
					}
					// All-select mode toggles the unit. Tapping a unit already in the deck empties
					// its slot. Tapping another unit puts it in the lowest-numbered empty slot and
					// shows that slot number (1 to 3) on the icon. When all three slots are full,
					// the tap changes nothing. The child then receives the updated slot array
					// either way.
					if (this.m_deckEditInfo.isAllSel)
					{
						if (num >= 0)
						{
							this.m_deckEditInfo.deckUnitList[num] = 0L;
							this.m_markerInfo[num].isSetting = false;
							aeSoundManager.GetSE().Play(aeSoundFileName.eList.SeCancel);
							component.HideMarker();
							component.HideFilter();
							this.InitDecideButton();
						}
						else
						{
							for (int l = 0; l < this.m_markerInfo.Length; l++)
							{
								if (!this.m_markerInfo[l].isSetting)
								{
									this.m_deckEditInfo.deckUnitList[l] = component.GetUnitInfo().unitData.GetUserUnitId();
									this.m_markerInfo[l].isSetting = true;
									component.ShowMarker(l + 1);
									component.ShowFilter();
									aeSoundManager.GetSE().Play(aeSoundFileName.eList.SeOk);
									this.InitDecideButton();
									break;
								}
							}
						}
						this.m_characterListCom.InitSelDeckUnit(this.m_deckEditInfo.deckUnitList);
					}
					else if (num >= 0)
					{
						if (num != this.m_deckEditInfo.selDeckSeq)
						{
							aeSoundManager.GetSE().Play(aeSoundFileName.eList.SeOk);
							this.m_deckEditInfo.deckUnitList[num] = this.m_deckEditInfo.deckUnitList[this.m_deckEditInfo.selDeckSeq];
							this.m_deckEditInfo.deckUnitList[this.m_deckEditInfo.selDeckSeq] = component.GetUnitInfo().unitData.GetUserUnitId();
							AppRequestInfo.Instance().Add("AppMenuDeckEditCharacterListDetailRootComponent", "AppMenuDeckEditCharacterListDetailComponent", (int)AppMenuDeckEditCharacterListDetailComponent.eRequestID.EndCharacterList, true);
						}
						else
						{
							aeSoundManager.GetSE().Play(aeSoundFileName.eList.SeCancel);
						}
					}
					else
					{
						// A unit not yet in the deck replaces the unit in the selected slot, and
						// the picker ends.
						aeSoundManager.GetSE().Play(aeSoundFileName.eList.SeOk);
						this.m_deckEditInfo.deckUnitList[this.m_deckEditInfo.selDeckSeq] = component.GetUnitInfo().unitData.GetUserUnitId();
						AppRequestInfo.Instance().Add("AppMenuDeckEditCharacterListDetailRootComponent", "AppMenuDeckEditCharacterListDetailComponent", (int)AppMenuDeckEditCharacterListDetailComponent.eRequestID.EndCharacterList, true);
					}
				}
				return;
			}
		}

		/// <summary>
		/// Child list callback for standby. It notifies the owner and moves to Standby, the state
		/// in which UpdateRequest accepts Initialize.
		/// </summary>
		private void OnStandbyMenu(object obj)
		{
			if (this.m_settingInfo.standbyPrg != null)
			{
				this.m_settingInfo.standbyPrg(this);
			}
			this.SetRno((int)eStatusID.Standby, 0, 0);
		}

		/// <summary>
		/// Child list callback after the list is built. It makes the sort panel visible and enters
		/// Action, the interactive state.
		/// </summary>
		private void OnInitializedMenu(object obj)
		{
			this.m_sortPanelObj.SetActive(true);
			this.SetRno((int)eStatusID.Action, 0, 0);
		}

		/// <summary>
		/// Back callback. It acts only in ActionDetail, when the unit detail screen returns. It
		/// tells the owner, and refreshes the long-pressed icon with the unit's current user data
		/// looked up from its master data. It then restores the global menu parts, camera and
		/// panel, and returns to Action. In other states it does nothing.
		/// </summary>
		private void OnSelBackMenu(object obj)
		{
			AppMenuDeckEditCharacterListDetailRootComponent.eStatusID rno = (AppMenuDeckEditCharacterListDetailRootComponent.eStatusID)this.m_rno0;
			if (rno != AppMenuDeckEditCharacterListDetailRootComponent.eStatusID.Action)
			{
				if (rno == AppMenuDeckEditCharacterListDetailRootComponent.eStatusID.ActionDetail)
				{
					if (this.m_settingInfo.backEndPrg != null)
					{
						this.m_settingInfo.backEndPrg(null);
					}
					AppMenuDeckEditCharacterListComponent listCom = this.m_characterListCom;
					GameObject updateCharacter = this.m_updateCharacter;
					AppMenuUnitFaceIcon.sSettingInfo settingInfo = this.m_updateCharacter.GetComponent<AppMenuUnitFaceIcon>().GetSettingInfo();
					listCom.UpdateItem(updateCharacter, AppModuleUnitHelper.GetUnitUserData(settingInfo.unitInfo.unitData.GetMasterData()));
					GlobalMenu.AppGlobalMenu.Instance().ShowPlayerInfo();
					GlobalMenu.AppGlobalMenu.Instance().ShowHelp(AppLocalize.GetInstance().GetMsg(202));
					GlobalMenu.AppGlobalMenu.Instance().ShowPhoneInfo();
					this.m_settingInfo.cam.enabled = true;
					this.m_rootPanelObj.SetActive(true);
					this.SetRno((int)eStatusID.Action, 0, 0);
				}
			}
		}

		private void OnSelEndMenu(object obj)
		{
		}

		/// <summary>
		/// Hides the picker by disabling the camera and the root panel. It leaves the state and the
		/// queued requests untouched.
		/// </summary>
		public override void OnHide()
		{
			if (this.m_settingInfo.cam != null)
			{
				this.m_settingInfo.cam.enabled = false;
			}
			if (this.m_rootPanelObj != null)
			{
				this.m_rootPanelObj.SetActive(false);
			}
		}

		/// <summary>
		/// Choosing the current sort again only re-shows the sort button. A new choice is saved to
		/// local data at once, relabels the button and re-requests the list. The current page index
		/// is kept.
		/// </summary>
		private void OnSelSortButton(int index)
		{
			if (this.m_sortType == index)
			{
				this.m_sortBtnCom.gameObject.SetActive(true);
				return;
			}
			this.m_sortType = index;
			AppLocalDataContainer.GetInstance().SetSortType(AppLocalDataContainer.eSortType.DeckEdit, index);
			AppLocalDataContainer.GetInstance().SaveData();
			this.m_sortBtnCom.SetButtonModeColorAndText(AppButtonStyleComponent.eButtonMode.Positive, AppSortMenu.Instance().GetNowSelBtnText(), 0, false);
			this.m_sortBtnCom.SetActive(true);
			this.CharacterListComInitialize();
		}

		/// <summary>
		/// Finishes the picker. It tells the child list to go back, drops the markers so the next
		/// Initialize rebuilds them, and returns to Standby while m_isInitialized stays true. The
		/// deck info, including the edited slot array, goes to the deck edit root as EndUnitList
		/// when info is true, or CancelEndUnitList when it is false.
		/// </summary>
		private void ReqEndUnitList(object info)
		{
			if (this.m_characterListCom != null)
			{
				this.m_characterListCom.OnBackMenu();
			}
			if (this.m_markerInfo != null)
			{
				for (int i = 0; i < this.m_markerInfo.Length; i++)
				{
					this.m_markerInfo[i].Clear();
				}
				this.m_markerInfo = null;
			}
			this.SetRno((int)eStatusID.Standby, 0, 0);
			if ((bool)info)
			{
				AppRequestInfo.Instance().Add("AppMenuDeckEditCharacterListDetailRootComponent", "AppMenuDeckEditRootComponent", (int)AppMenuDeckEditRootComponent.eRequestID.EndUnitList, this.m_deckEditInfo);
			}
			else
			{
				AppRequestInfo.Instance().Add("AppMenuDeckEditCharacterListDetailRootComponent", "AppMenuDeckEditRootComponent", (int)AppMenuDeckEditRootComponent.eRequestID.CancelEndUnitList, this.m_deckEditInfo);
			}
		}

		/// <summary>
		/// Returns a new list holding every unit the user owns. Its count therefore matches the one
		/// SetPageIndexAndButtonActive uses to compute the page count.
		/// </summary>
		private List<AppUnitUserData> RestrictUnit()
		{
			List<AppUnitUserData> list = new List<AppUnitUserData>();
			list.AddRange(AppApplicationManager.GetUserDataInstance().GetUnitList());
			return list;
		}
	}
}
