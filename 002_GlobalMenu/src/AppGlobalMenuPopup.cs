/*
 * Runs a global menu popup whose buttons each open a room listed in TransRoomInfo, plus a close
 * button. A tap in the Action state either changes room at once or, when deck edit is open, hands
 * the change to the owner's WaitChangeRoom event, which later calls OnWaitChangeRoom. After a
 * change, Update polls in the ChangeRoom state until the target room is active, then clears the
 * front filter, notifies onSelEnd and returns to Action. Show restyles the buttons according to
 * tutorial progress or to which room is already open. Hide, Close and Release end the popup's
 * state and its input hooks.
 */
using GlobalMenu;
using System;
using UnityEngine;

public class AppGlobalMenuPopup : AppMonoBehaviourBaseMenuBaseExtend
{
	public enum eButtonID
	{
		CharaList,
		AbilityList,
		DeckList,
		UpGrade,
		LimitBreak,
		Sell,
		ChangeToAbility,
		Close,
		AbilitySet,
		Max
	}

	public enum eRequestID
	{
		InitFirst,
		Initialize,
		BackMenu
	}

	public enum eStatusID
	{
		Invalid,
		Action,
		ChangeRoom,
		EndMenu
	}

	public const string REQUEST_NAME = "AppGlobalMenuPopup";

	[SerializeField]
	private GameObject ROOT_PANEL_OBJ;

	[SerializeField]
	private GameObject[] BUTTON_OBJ;

	private AppGlobalMenu.OnEvent m_onEventPrg;

	/// <summary>
	/// The row index equals the button index from eButtonID. Column 0 is the room the button leads
	/// to and column 1 is the connector that reaches it. The Close row repeats the AbilitySet row,
	/// and the connector lookups skip Close, so that connector resolves to AbilitySet.
	/// </summary>
	private readonly int[,] TransRoomInfo = new int[,]
	{
		{
			AppRoomManager.ROOM_ID_CHARACTER_LIST_DETAIL,
			AppRoomManager.CONNECTOR_ID_TO_CHARACTER_LIST_DETAIL
		},
		{
			AppRoomManager.ROOM_ID_ABILITY_LIST_DETAIL,
			AppRoomManager.CONNECTOR_ID_TO_ABILITY_LIST_DETAIL
		},
		{
			AppRoomManager.ROOM_ID_DECK_EDIT,
			AppRoomManager.CONNECTOR_ID_TO_DECK_EDIT
		},
		{
			AppRoomManager.ROOM_ID_CHARACTER_UPGRADE,
			AppRoomManager.CONNECTOR_ID_TO_CHARACTER_UPGRADE
		},
		{
			AppRoomManager.ROOM_ID_LIMIT_BREAK,
			AppRoomManager.CONNECTOR_ID_TO_LIMIT_BREAK
		},
		{
			AppRoomManager.ROOM_ID_SELL_MENU,
			AppRoomManager.CONNECTOR_ID_TO_SELL_MENU
		},
		{
			AppRoomManager.ROOM_ID_CHANGE_TO_ABILITY,
			AppRoomManager.CONNECTOR_ID_TO_CHANGE_TO_ABILITY
		},
		{
			AppRoomManager.ROOM_ID_CHARACTER_LIST_ABISET,
			AppRoomManager.CONNECTOR_ID_TO_CHARACTER_LIST_ABISET
		},
		{
			AppRoomManager.ROOM_ID_CHARACTER_LIST_ABISET,
			AppRoomManager.CONNECTOR_ID_TO_CHARACTER_LIST_ABISET
		}
	};

	/// <summary>
	/// The room awaited after ChangeRoom; -1 means no change is pending.
	/// </summary>
	private int m_change_room_id = -1;

	private void Start()
	{
	}

	/// <summary>
	/// Action needs no per-frame work; only ChangeRoom polls.
	/// </summary>
	private void Update()
	{
		switch (this.m_rno0)
		{
		case (int)AppGlobalMenuPopup.eStatusID.Action:
			break;
		case (int)AppGlobalMenuPopup.eStatusID.ChangeRoom:
			// Only the listed room ids are watched. Any other pending id leaves the popup in
			// ChangeRoom until another call sets a new state.
			if (this.m_change_room_id == 7 || this.m_change_room_id == 13 || this.m_change_room_id == 9 || this.m_change_room_id == 10 || this.m_change_room_id == 11 || this.m_change_room_id == 12 || this.m_change_room_id == 15 || this.m_change_room_id == 21)
			{
				// Completion waits for the target room to be active. Then the quest buttons are
				// refreshed, the front filter shown by ChangeRoom is hidden and onSelEnd runs, all
				// before the pending id is cleared.
				if (aeRoomManager.GetInstance().IsActiveRoom(this.m_change_room_id))
				{
					AppGlobalMenu.Instance().UpdateQuestButtonEventBatch();
					AppGlobalMenu.Instance().HideFrontFilter(eFrontFilterFlgID.GlobalMenu);
					if (this.m_callbackInfo.onSelEnd != null)
					{
						this.m_callbackInfo.onSelEnd(this);
					}
					this.m_change_room_id = -1;
					base.SetRno((int)AppGlobalMenuPopup.eStatusID.Action, 0, 0);
				}
			}
			break;
		}
	}

	/// <summary>
	/// Release drops the button group and the back-key hook, so neither keeps calling into the
	/// destroyed popup.
	/// </summary>
	public override void OnDestroy()
	{
		this.Release();
		base.OnDestroy();
	}

	public void Release()
	{
		this.DeleteButtonEvent();
		AppApplicationManager.ReleaseBackKeyCallback(AppBackKey.eProcessPriId.GlobalMenuPopup);
	}

	/// <summary>
	/// data must be an AppGlobalMenu.OnEvent or null; any other type makes the cast throw
	/// InvalidCastException. A null callback keeps the previous callback info.
	/// </summary>
	public override void Initialize(object data = null, AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo callback = null)
	{
		this.m_onEventPrg = (AppGlobalMenu.OnEvent)data;
		if (callback != null)
		{
			this.m_callbackInfo = callback;
		}
		this.InitButtonEvent();
	}

	/// <summary>
	/// The group is deleted and rebuilt so its select callback points at this instance. Each button
	/// is registered with its array index as its id, and OnSelButton and TransRoomInfo read that
	/// index as eButtonID. Null slots are skipped but keep their index.
	/// </summary>
	private void InitButtonEvent()
	{
		int gpPri = (int)AppBtnEventGpPri.ePri.GlobalMenuPopup;
		if (AppButtonEventManager.Instance().IsRegistGroupPri(gpPri))
		{
			AppButtonEventManager.Instance().DeleteGroup(gpPri);
		}
		AppButtonEventManager.Instance().CreateGroup(gpPri, new AppButtonEvent.OnSelect(this.OnSelButton), null, 0.6f);
		for (int i = 0; i < this.BUTTON_OBJ.Length; i++)
		{
			if (!(this.BUTTON_OBJ[i] == null))
			{
				AppButtonEventManager.Instance().RegistButton(gpPri, i, this.BUTTON_OBJ[i]);
			}
		}
	}

	private void DeleteButtonEvent()
	{
		int gpPri = (int)AppBtnEventGpPri.ePri.GlobalMenuPopup;
		if (AppButtonEventManager.Instance().IsRegistGroupPri(gpPri))
		{
			AppButtonEventManager.Instance().DeleteGroup(gpPri);
		}
	}

	/// <summary>
	/// Ignored unless the popup is in Action and the global menu is not in wait mode. The tapped
	/// slot is found by comparing button objects; index 7 closes the popup and every other index is
	/// a room button.
	/// </summary>
	private void OnSelButton(GameObject button)
	{
		if (base.m_rno0 != (int)AppGlobalMenuPopup.eStatusID.Action)
		{
			return;
		}
		if (AppGlobalMenu.Instance().IsWaitMode())
		{
			return;
		}
		for (int i = 0; i < this.BUTTON_OBJ.Length; i++)
		{
			if (!(this.BUTTON_OBJ[i] == null) && !(this.BUTTON_OBJ[i] != button))
			{
				switch (i)
				{
				case 0:
				case 1:
				case 2:
				case 3:
				case 4:
				case 5:
				case 6:
				case 8:
					// A tap on the room that is already open does nothing.
					if (aeRoomManager.GetInstance().IsActiveRoom(this.TransRoomInfo[i, 0]))
					{
						return;
					}
					// Outside deck edit the room changes at once. Inside deck edit the popup
					// hides, the deck editor is asked to end its menu, and the button id travels
					// in the event's info so OnWaitChangeRoom can resume. With no event handler
					// the tap is dropped.
					if (!aeRoomManager.GetInstance().IsActiveRoom(AppRoomManager.ROOM_ID_DECK_EDIT))
					{
						this.ChangeRoom((AppGlobalMenuPopup.eButtonID)i);
					}
					else if (this.m_onEventPrg != null)
					{
						this.ROOT_PANEL_OBJ.SetActive(false);
						AppRequestInfo.Instance().Add("AppGlobalMenu", "AppMenuDeckEditRootComponent", (int)AppMenuDeckEdit.AppMenuDeckEditRootComponent.eRequestID.EndMenu, null);
						AppGlobalMenu.sWaitModeChangeRoomInfo value = default(AppGlobalMenu.sWaitModeChangeRoomInfo);
						value.info = (AppGlobalMenuPopup.eButtonID)i;
						value.prg = new AppGlobalMenu.OnWaitChangeRoom(this.OnWaitChangeRoom);
						this.m_onEventPrg(AppGlobalMenu.eEventType.WaitChangeRoom, value);
					}
					break;
				case 7:
					this.BackMenu();
					break;
				}
			}
		}
	}

	/// <summary>
	/// Example: DeckList (2) changes room through CONNECTOR_ID_TO_DECK_EDIT and stores
	/// ROOM_ID_DECK_EDIT as the room Update waits for. The front filter goes up before the room
	/// change and stays until Update sees that room active. The stay navi is hidden only while the
	/// renewal_st tutorial is unfinished.
	/// </summary>
	private void ChangeRoom(AppGlobalMenuPopup.eButtonID id)
	{
		AppMenuBackProgress.Instance().Push(null);
		AppGlobalMenu.Instance().ShowFrontFilter(eFrontFilterFlgID.GlobalMenu);
		aeRoomManager.GetInstance().ChangeRoom(this.TransRoomInfo[(int)id, 1]);
		this.m_change_room_id = this.TransRoomInfo[(int)id, 0];
		base.SetRno((int)AppGlobalMenuPopup.eStatusID.ChangeRoom, 0, 0);
		this.ROOT_PANEL_OBJ.SetActive(false);
		if (!AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st"))
		{
			AppModuleNavi.HideStayNavi();
		}
	}

	/// <summary>
	/// Notifies onSelBackEnd and sets EndMenu without hiding the panel itself.
	/// </summary>
	private void BackMenu()
	{
		if (this.m_callbackInfo.onSelBackEnd != null)
		{
			this.m_callbackInfo.onSelBackEnd(this);
		}
		base.SetRno((int)AppGlobalMenuPopup.eStatusID.EndMenu, 0, 0);
	}

	/// <summary>
	/// Before the afterIg tutorial ends, at most one button is enabled: the sell button during the
	/// sell phase, then upgrade, then ability set, and after those phases only close; every other
	/// button is greyed and disabled. The guide arrow sits 130 units above the sell and upgrade
	/// buttons and 130 below the ability set button, rotated to match. After the tutorial, each
	/// room button is enabled unless its room is already open, and close is also bound to the back
	/// key. Either way the popup ends in Action with no pending room.
	/// </summary>
	public void Show()
	{
		if (this.ROOT_PANEL_OBJ == null)
		{
			return;
		}
		this.ROOT_PANEL_OBJ.SetActive(true);
		for (int i = 0; i < this.BUTTON_OBJ.Length; i++)
		{
			if (!AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.afterIg"))
			{
				// In the tutorial branch, a null slot or a slot without a style component ends the
				// loop, so later buttons keep their previous style.
				if (this.BUTTON_OBJ[i] == null)
				{
					break;
				}
				AppButtonStyleComponent component = this.BUTTON_OBJ[i].GetComponent<AppButtonStyleComponent>();
				if (component == null)
				{
					break;
				}
				if (!AppMenuTutorialStateHelper.IsSellTutorialPhaseEnd())
				{
					if (i == 5)
					{
						AppModuleNavi.stArrowInfo stArrowInfo = new AppModuleNavi.stArrowInfo(true, AppModuleNavi.eArrowIconType.Default, aeGameObject.GetLocalPosition(this.BUTTON_OBJ[i]) + new Vector3(0f, 130f, 0f), new Vector3(0f, 0f, -90f));
						AppModuleNavi.ShowStayArrow(new AppModuleNavi.stFilterInfo(false), stArrowInfo);
						component.SetButtonModeColor(AppButtonStyleComponent.eButtonMode.Normal, false);
						component.SetEnableButton(true);
					}
					else
					{
						component.SetButtonModeColor(AppButtonStyleComponent.eButtonMode.Negative, false);
						component.SetEnableButton(false);
					}
				}
				else if (!AppMenuTutorialStateHelper.IsUpgradeTutorialPhaseEnd())
				{
					if (i == 3)
					{
						AppModuleNavi.stArrowInfo upgradeArrowInfo = new AppModuleNavi.stArrowInfo(true, AppModuleNavi.eArrowIconType.Default, aeGameObject.GetLocalPosition(this.BUTTON_OBJ[i]) + new Vector3(0f, 130f, 0f), new Vector3(0f, 0f, -90f));
						AppModuleNavi.ShowStayArrow(new AppModuleNavi.stFilterInfo(false), upgradeArrowInfo);
						component.SetButtonModeColor(AppButtonStyleComponent.eButtonMode.Normal, false);
						component.SetEnableButton(true);
					}
					else
					{
						component.SetButtonModeColor(AppButtonStyleComponent.eButtonMode.Negative, false);
						component.SetEnableButton(false);
					}
				}
				else if (!AppMenuTutorialStateHelper.IsAbilitySetTutorialPhaseEnd())
				{
					if (i == 8)
					{
						AppModuleNavi.stArrowInfo abilitySetArrowInfo = new AppModuleNavi.stArrowInfo(true, AppModuleNavi.eArrowIconType.Default, aeGameObject.GetLocalPosition(this.BUTTON_OBJ[i]) - new Vector3(0f, 130f, 0f), new Vector3(0f, 0f, 90f));
						AppModuleNavi.ShowStayArrow(new AppModuleNavi.stFilterInfo(false), abilitySetArrowInfo);
						component.SetButtonModeColor(AppButtonStyleComponent.eButtonMode.Normal, false);
						component.SetEnableButton(true);
					}
					else
					{
						component.SetButtonModeColor(AppButtonStyleComponent.eButtonMode.Negative, false);
						component.SetEnableButton(false);
					}
				}
				else if (i == 7)
				{
					component.SetButtonModeColor(AppButtonStyleComponent.eButtonMode.Normal, false);
					component.SetEnableButton(true);
				}
				else
				{
					component.SetButtonModeColor(AppButtonStyleComponent.eButtonMode.Negative, false);
					component.SetEnableButton(false);
				}
			}
			else
			{
				switch (i)
				{
				case 0:
				case 1:
				case 2:
				case 3:
				case 4:
				case 5:
				case 6:
				case 8:
					if (!(this.BUTTON_OBJ[i] == null))
					{
						AppButtonStyleComponent roomButtonStyle = this.BUTTON_OBJ[i].GetComponent<AppButtonStyleComponent>();
						if (!(roomButtonStyle == null))
						{
							if (!aeRoomManager.GetInstance().IsActiveRoom(this.TransRoomInfo[i, 0]))
							{
								roomButtonStyle.SetButtonModeColor(AppButtonStyleComponent.eButtonMode.Normal, false);
								roomButtonStyle.SetEnableButton(true);
							}
							else
							{
								roomButtonStyle.SetButtonModeColor(AppButtonStyleComponent.eButtonMode.Negative, false);
								roomButtonStyle.SetEnableButton(false);
							}
						}
					}
					break;
				case 7:
					if (this.BUTTON_OBJ[i] != null)
					{
						if (!(this.BUTTON_OBJ[i] == null))
						{
							AppButtonStyleComponent closeButtonStyle = this.BUTTON_OBJ[i].GetComponent<AppButtonStyleComponent>();
							if (!(closeButtonStyle == null))
							{
								closeButtonStyle.SetButtonModeColor(AppButtonStyleComponent.eButtonMode.Normal, false);
								closeButtonStyle.SetEnableButton(true);
								// The back key is bound to the close button only in the
								// non-tutorial branch; Hide and Release remove that binding.
								AppApplicationManager.RegistBackKeyCallbackButton(AppBackKey.eProcessPriId.GlobalMenuPopup, false, (int)AppBtnEventGpPri.ePri.GlobalMenuPopup, this.BUTTON_OBJ[7]);
							}
						}
					}
					break;
				}
			}
		}
		this.m_change_room_id = -1;
		base.SetRno((int)AppGlobalMenuPopup.eStatusID.Action, 0, 0);
	}

	/// <summary>
	/// Unlike Close, this hides the panel and releases the back key but does not run onSelBackEnd.
	/// </summary>
	public void Hide()
	{
		if (this.ROOT_PANEL_OBJ == null)
		{
			return;
		}
		this.ROOT_PANEL_OBJ.SetActive(false);
		AppApplicationManager.ReleaseBackKeyCallback(AppBackKey.eProcessPriId.GlobalMenuPopup);
		base.SetRno((int)AppGlobalMenuPopup.eStatusID.EndMenu, 0, 0);
	}

	/// <summary>
	/// Does nothing when the panel is not active in the hierarchy, so a popup that is already shut
	/// does not fire onSelBackEnd again.
	/// </summary>
	public void Close()
	{
		if (!this.ROOT_PANEL_OBJ.activeInHierarchy)
		{
			return;
		}
		this.BackMenu();
	}

	public int GetChangeRoomId()
	{
		return this.m_change_room_id;
	}

	/// <summary>
	/// The loop bound of 9 covers every TransRoomInfo row. The first non-Close row with this
	/// connector wins and starts the full ChangeRoom sequence. Returns false when no button uses
	/// the connector.
	/// </summary>
	public bool ChangeRoomConnector(int connectorId)
	{
		for (int i = 0; i < 9; i++)
		{
			AppGlobalMenuPopup.eButtonID eButtonID = (AppGlobalMenuPopup.eButtonID)i;
			if (eButtonID != AppGlobalMenuPopup.eButtonID.Close)
			{
				if (this.TransRoomInfo[i, 1] == connectorId)
				{
					this.ChangeRoom((AppGlobalMenuPopup.eButtonID)i);
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Same search as ChangeRoomConnector, but without changing room.
	/// </summary>
	public bool IsButtonConnectorId(int connectorId)
	{
		for (int i = 0; i < 9; i++)
		{
			AppGlobalMenuPopup.eButtonID eButtonID = (AppGlobalMenuPopup.eButtonID)i;
			if (eButtonID != AppGlobalMenuPopup.eButtonID.Close)
			{
				if (this.TransRoomInfo[i, 1] == connectorId)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// info carries the boxed eButtonID set in OnSelButton and is unboxed to int, which the runtime
	/// allows for an enum's underlying type. When isAction is true the change is finished; when it
	/// is false the popup closes through BackMenu. Null info is ignored.
	/// </summary>
	private void OnWaitChangeRoom(bool isAction, object info)
	{
		if (info == null)
		{
			return;
		}
		if (isAction)
		{
			this.ChangeRoom((AppGlobalMenuPopup.eButtonID)((int)info));
		}
		else
		{
			this.BackMenu();
		}
	}
}
