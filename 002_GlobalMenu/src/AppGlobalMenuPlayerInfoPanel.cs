/*
 * Shows the player's name, rank title, level, experience bar and both currency amounts, and turns
 * a tap on the virtual money area into a move to the shop. Initialize stores the settings,
 * registers that tap with the shared button event manager and marks the panel Active. The labels
 * are filled only when UpdateInfo supplies user data and runs the chained Init steps. Taps are
 * acted on only in the Active state. When the deck edit room is open, the shop move is deferred
 * through the owner's WaitChangeRoom event, and OnWaitChangeRoom finishes it.
 */
using GlobalMenu;
using UnityEngine;

public class AppGlobalMenuPlayerInfoPanel : aeMonoBehaviourBaseExtend
{
	/// <summary>
	/// Values handed in by the owning menu; userData feeds every label and onEventPrg is the route
	/// for deferred room changes.
	/// </summary>
	public struct sSettingInfo
	{
		public AppUserData userData;

		public AppGlobalMenu.OnEvent onEventPrg;

		public void Set(AppGlobalMenuPlayerInfoPanel.sSettingInfo info)
		{
			this.userData = info.userData;
			this.onEventPrg = info.onEventPrg;
		}
	}

	private enum eButtonID
	{
		NonVirtualMoney
	}

	/// <summary>
	/// Held in the base class's m_rno0; only Active lets OnSelectButton act.
	/// </summary>
	private enum eStatusID
	{
		Invalid,
		Active,
		Wait
	}

	[SerializeField]
	private GameObject m_rootPanel;

	[SerializeField]
	private GameObject m_playerNameTextObj;

	[SerializeField]
	private GameObject m_cognomenTextObj;

	[SerializeField]
	private GameObject m_rankNumObj;

	[SerializeField]
	private aeNGUISpriteExtend EXP_BAR_BACK;

	[SerializeField]
	private aeNGUISpriteExtend EXP_BAR_FRONT;

	[SerializeField]
	private GameObject EXP_NUMBER_PANEL;

	[SerializeField]
	private AppLabelLineConnectComponent EXP_DENOMINATOR;

	[SerializeField]
	private AppLabelLineConnectComponent EXP_NUMERATOR;

	[SerializeField]
	private GameObject EXP_MAX;

	[SerializeField]
	private aeNGUILabelExtend EXP_TITLE;

	[SerializeField]
	private GameObject m_nonVirtualMoneyTextObj;

	[SerializeField]
	private GameObject m_virtualMoneyTextObj;

	[SerializeField]
	private GameObject m_virtualMoneyHitObj;

	[SerializeField]
	private AppButtonStyleComponent VIRTUAL_MONEY_BUTTON;

	[SerializeField]
	private GameObject m_staminaInfoObj;

	[SerializeField]
	private GameObject m_pvpParamRootObj;

	[SerializeField]
	private GameObject[] m_pvpParamObjList;

	/// <summary>
	/// Set by Initialize; UpdateInfo later replaces only userData and keeps onEventPrg.
	/// </summary>
	private AppGlobalMenuPlayerInfoPanel.sSettingInfo m_setting;

	/// <summary>
	/// Both vectors start at the lowest float value. m_bar_invalid_size stays at that value so
	/// InitExp can tell whether the bar size has been captured yet.
	/// </summary>
	private Vector2 m_bar_invalid_size = new Vector2(-3.40282347E+38f, -3.40282347E+38f);

	private Vector2 m_exp_bar_size = new Vector2(-3.40282347E+38f, -3.40282347E+38f);

	/// <summary>
	/// The root panel and the stamina gauge are switched together; with no root panel nothing
	/// changes, even if the stamina object exists.
	/// </summary>
	public void Show()
	{
		if (this.m_rootPanel == null)
		{
			return;
		}
		if (this.m_staminaInfoObj != null)
		{
			this.m_staminaInfoObj.SetActive(true);
		}
		this.m_rootPanel.SetActive(true);
	}

	public void Hide()
	{
		if (this.m_rootPanel == null)
		{
			return;
		}
		if (this.m_staminaInfoObj != null)
		{
			this.m_staminaInfoObj.SetActive(false);
		}
		this.m_rootPanel.SetActive(false);
	}

	/// <summary>
	/// Fills no label, so the display stays as authored until UpdateInfo runs. Stamina is hidden
	/// here and is shown again only by Show.
	/// </summary>
	public bool Initialize(AppGlobalMenuPlayerInfoPanel.sSettingInfo info)
	{
		this.m_setting.Set(info);
		if (!this.InitButtonEvent())
		{
			return false;
		}
		if (this.m_staminaInfoObj != null)
		{
			this.m_staminaInfoObj.SetActive(false);
		}
		base.SetRno((int)AppGlobalMenuPlayerInfoPanel.eStatusID.Active, 0, 0);
		return true;
	}

	/// <summary>
	/// Both checks make repeated calls harmless: the group is created once and the hit object is
	/// registered once. If the group already exists, it keeps the select callback it was created
	/// with. Always returns true.
	/// </summary>
	private bool InitButtonEvent()
	{
		if (!AppButtonEventManager.Instance().IsRegistGroupPri((int)AppBtnEventGpPri.ePri.GlobalMenuPlayerInfo))
		{
			AppButtonEventManager.Instance().CreateGroup((int)AppBtnEventGpPri.ePri.GlobalMenuPlayerInfo, new AppButtonEvent.OnSelect(this.OnSelectButton), null, 0.6f);
		}
		if (this.m_virtualMoneyHitObj != null && !AppButtonEventManager.Instance().IsRegistButton((int)AppBtnEventGpPri.ePri.GlobalMenuPlayerInfo, this.m_virtualMoneyHitObj))
		{
			AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.GlobalMenuPlayerInfo, (int)AppGlobalMenuPlayerInfoPanel.eButtonID.NonVirtualMoney, this.m_virtualMoneyHitObj);
		}
		return true;
	}

	/// <summary>
	/// The &amp;&amp; chain stops at the first step that fails. For example, a missing name label
	/// leaves rank, experience and currencies unrefreshed, and the whole update reports false.
	/// InitPvpParam never fails; it only hides the PvP root.
	/// </summary>
	private bool InitInfo()
	{
		return this.InitPlayerName() && this.InitCognomen() && this.InitRank() && this.InitExp() && this.InitNonVirtualMoney() && this.InitVirtualMoney(-1) && this.InitPvpParam();
	}

	private bool InitPlayerName()
	{
		if (this.m_playerNameTextObj == null)
		{
			return false;
		}
		aeNGUILabelExtend component = this.m_playerNameTextObj.GetComponent<aeNGUILabelExtend>();
		if (component == null)
		{
			return false;
		}
		component.text = this.m_setting.userData.GetPlayerName();
		return true;
	}

	private bool InitCognomen()
	{
		if (this.m_cognomenTextObj == null)
		{
			return false;
		}
		aeNGUILabelExtend component = this.m_cognomenTextObj.GetComponent<aeNGUILabelExtend>();
		if (component == null)
		{
			return false;
		}
		// The looked-up record is released right after its name is read; a missing record gives an
		// empty title.
		AppRanknameMasterData appRanknameMasterData = AppDataUtil.QueryRanknameMasterData(this.m_setting.userData.GetCurRanknameId());
		component.text = ((appRanknameMasterData != null) ? appRanknameMasterData.GetName() : string.Empty);
		AppDataUtil.DisposeData(appRanknameMasterData);
		return true;
	}

	private bool InitRank()
	{
		if (this.m_rankNumObj == null)
		{
			return false;
		}
		AppMenuNumberSpriteComponent component = this.m_rankNumObj.GetComponent<AppMenuNumberSpriteComponent>();
		if (component == null)
		{
			return false;
		}
		component.CreateSprite(this.m_setting.userData.GetLevel());
		return true;
	}

	private bool InitExp()
	{
		if (this.EXP_BAR_BACK == null)
		{
			return false;
		}
		if (this.EXP_BAR_FRONT == null)
		{
			return false;
		}
		if (this.EXP_NUMBER_PANEL == null)
		{
			return false;
		}
		if (this.EXP_DENOMINATOR == null)
		{
			return false;
		}
		if (this.EXP_NUMERATOR == null)
		{
			return false;
		}
		// Captured only on the first call, so every later gauge update uses the width read at that
		// time rather than whatever the bar reports afterwards.
		if (this.m_exp_bar_size == this.m_bar_invalid_size)
		{
			this.m_exp_bar_size = new Vector2((float)this.EXP_BAR_FRONT.width, (float)this.EXP_BAR_FRONT.height);
		}
		this.m_setting.userData.ReflectFromMasterData();
		// Below the level cap the next threshold and the current experience go to the two number
		// labels and the max marker is hidden. At the cap the marker shows and the whole number
		// panel is hidden. The gauge is set in both cases.
		if (this.m_setting.userData.GetLevel() != this.m_setting.userData.GetLevelMax())
		{
			this.EXP_DENOMINATOR.SetText(this.m_setting.userData.GetUserselfExpNext().ToString());
			this.EXP_NUMERATOR.SetText(this.m_setting.userData.GetExp().ToString());
			if (this.EXP_MAX != null)
			{
				this.EXP_MAX.SetActive(false);
			}
		}
		else
		{
			if (this.EXP_MAX != null)
			{
				this.EXP_MAX.SetActive(true);
			}
			this.EXP_NUMBER_PANEL.SetActive(false);
		}
		// Current experience, the next threshold and the width captured above are passed to the
		// gauge helper.
		AppModuleSpriteHelper.SetGauge(this.EXP_BAR_FRONT, this.m_setting.userData.GetExp(), this.m_setting.userData.GetUserselfExpNext(), this.m_exp_bar_size.x);
		return true;
	}

	private bool InitNonVirtualMoney()
	{
		if (this.m_nonVirtualMoneyTextObj == null)
		{
			return false;
		}
		aeNGUILabelExtend component = aeGameObject.GetComponent<aeNGUILabelExtend>(this.m_nonVirtualMoneyTextObj);
		if (component == null)
		{
			return false;
		}
		// N0 groups thousands in the current culture and shows no decimals; for example, 12345
		// becomes 12,345 under comma grouping.
		component.text = string.Format("{0:N0}", this.m_setting.userData.GetGold());
		return true;
	}

	/// <summary>
	/// -1 marks "read from user data": InitInfo passes it so the diamond count comes from userData,
	/// while SetVirtualMoney can show any other explicit amount.
	/// </summary>
	private bool InitVirtualMoney(int value = -1)
	{
		if (this.m_virtualMoneyTextObj == null)
		{
			return false;
		}
		aeNGUILabelExtend component = aeGameObject.GetComponent<aeNGUILabelExtend>(this.m_virtualMoneyTextObj);
		if (component == null)
		{
			return false;
		}
		int diamond = value;
		if (diamond == -1)
		{
			diamond = this.m_setting.userData.GetDiamond();
		}
		component.text = string.Format("{0:N0}", diamond);
		return true;
	}

	/// <summary>
	/// A missing PvP root counts as success so it never stops the InitInfo chain.
	/// </summary>
	private bool InitPvpParam()
	{
		if (this.m_pvpParamRootObj == null)
		{
			return true;
		}
		this.m_pvpParamRootObj.SetActive(false);
		return true;
	}

	/// <summary>
	/// Replaces only the user data and redraws every part in order; returns false at the first part
	/// that lacks its label or component.
	/// </summary>
	public bool UpdateInfo(AppUserData data)
	{
		this.m_setting.userData = data;
		return this.InitInfo();
	}

	public bool SetVirtualMoney(int value)
	{
		return this.InitVirtualMoney(value);
	}

	/// <summary>
	/// Switches only the BoxCollider on the hit object, so the money area stays visible while its
	/// collider is off.
	/// </summary>
	public void SetActiveVirtualMoneyBtnEvent(bool state)
	{
		if (this.m_virtualMoneyHitObj == null)
		{
			return;
		}
		BoxCollider component = this.m_virtualMoneyHitObj.GetComponent<BoxCollider>();
		if (component == null)
		{
			return;
		}
		component.enabled = state;
	}

	/// <summary>
	/// Returns false without touching the button when it is unassigned or the text is null or
	/// empty; otherwise returns the button's own result.
	/// </summary>
	public bool SetVirtualMoneyBtnText(string str)
	{
		return !(this.VIRTUAL_MONEY_BUTTON == null) && !string.IsNullOrEmpty(str) && this.VIRTUAL_MONEY_BUTTON.SetLabelTextAndDimensions(0, str);
	}

	public bool SetStaminaTitleText(string str)
	{
		if (this.m_staminaInfoObj == null)
		{
			return false;
		}
		AppGlobalMenuQuestStaminaGaugeComponent component = this.m_staminaInfoObj.GetComponent<AppGlobalMenuQuestStaminaGaugeComponent>();
		return !(component == null) && !string.IsNullOrEmpty(str) && component.SetStaminaTitleText(str);
	}

	public bool SetExpTitleText(string str)
	{
		if (this.EXP_TITLE == null)
		{
			return false;
		}
		if (string.IsNullOrEmpty(str))
		{
			return false;
		}
		this.EXP_TITLE.text = str;
		return true;
	}

	/// <summary>
	/// A tap passes through the tutorial gate, the forced first story quest check and an
	/// already-open shop check before anything happens; any one of them drops the tap silently.
	/// </summary>
	private void OnSelectButton(GameObject button)
	{
		if (base.m_rno0 != (int)AppGlobalMenuPlayerInfoPanel.eStatusID.Active)
		{
			return;
		}
		if (this.m_virtualMoneyHitObj.Equals(button))
		{
			if (!AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.afterIg"))
			{
				return;
			}
			if (AppMenuMyPageControlComponent.IsActiveForceFirstStoryQuest())
			{
				return;
			}
			if (aeRoomManager.GetInstance().IsActiveRoom(AppRoomManager.ROOM_ID_SHOP))
			{
				return;
			}
			// Outside deck edit, the sell-only shop request is queued and the room changes at
			// once. Inside deck edit, the deck editor is first asked to end its menu and the owner
			// gets a WaitChangeRoom event whose callback finishes the move. With no onEventPrg,
			// nothing happens.
			if (!aeRoomManager.GetInstance().IsActiveRoom(AppRoomManager.ROOM_ID_DECK_EDIT))
			{
				AppRequestInfo.Instance().Add("AppGlobalMenu", "AppRoomShop", (int)AppRoomShop.eRequestID.SellOnly, null);
				AppGlobalMenu.Instance().ChangeRoom(AppRoomManager.CONNECTOR_ID_TO_SHOP);
			}
			else if (this.m_setting.onEventPrg != null)
			{
				AppRequestInfo.Instance().Add("AppGlobalMenu", "AppMenuDeckEditRootComponent", (int)AppMenuDeckEdit.AppMenuDeckEditRootComponent.eRequestID.EndMenu, null);
				// Only prg is set; info keeps its default, and OnWaitChangeRoom does not read it.
				AppGlobalMenu.sWaitModeChangeRoomInfo value = default(AppGlobalMenu.sWaitModeChangeRoomInfo);
				value.prg = new AppGlobalMenu.OnWaitChangeRoom(this.OnWaitChangeRoom);
				this.m_setting.onEventPrg(AppGlobalMenu.eEventType.WaitChangeRoom, value);
			}
		}
	}

	/// <summary>
	/// Returns the panel to Active in either case so taps work again. Only when isAction is true is
	/// the sell-only shop request queued and the room changed, here through aeRoomManager directly.
	/// </summary>
	private void OnWaitChangeRoom(bool isAction, object info)
	{
		base.SetRno((int)AppGlobalMenuPlayerInfoPanel.eStatusID.Active, 0, 0);
		if (!isAction)
		{
			return;
		}
		AppRequestInfo.Instance().Add("AppGlobalMenu", "AppRoomShop", (int)AppRoomShop.eRequestID.SellOnly, null);
		aeRoomManager.GetInstance().ChangeRoom(AppRoomManager.CONNECTOR_ID_TO_SHOP);
	}
}
