/*
 * Runs a friend-search panel. Each frame it enables the search button only while the input label
 * holds text, then handles any queued InitFirst or Initialize requests posted under REQUEST_NAME.
 * InitFirst takes the setting data, clears the input, registers the Search and Back buttons in
 * button group 164 and sets Standby. Initialize takes the menu callback, shows the player's own ID
 * and sets Action. Search sends the typed ID as an HTTP request behind the Http front filter. On
 * success it runs the menu callback and resets the input; on error it shows a window chosen by the
 * error code and returns to Action.
 */
using System;
using UnityEngine;

public class AppMenuFriendSearchPanelComponent : AppMonoBehaviourBaseMenuExtend
{
	public enum eButtonID
	{
		Search,
		Back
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
		Standby,
		Action,
		WaitRequest,
		MenuEnd
	}

	/// <summary>
	/// Setting data handed in through InitFirst, where Set copies every field from the boxed value.
	/// Of these fields, only backEndPrg is read in this class, by BackMenu.
	/// </summary>
	public struct sSettingInfo
	{
		public Camera camera;

		public GameObject rootObj;

		public AppMonoBehaviourBaseMenuBaseExtend.OnStandby standbyPrg;

		public AppMonoBehaviourBaseMenuBaseExtend.OnInitialized initializePrg;

		public AppMonoBehaviourBaseMenuBaseExtend.OnSelectBackEnd backEndPrg;

		public AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd endPrg;

		public void Set(AppMenuFriendSearchPanelComponent.sSettingInfo info)
		{
			this.camera = info.camera;
			this.rootObj = info.rootObj;
			this.standbyPrg = info.standbyPrg;
			this.initializePrg = info.initializePrg;
			this.backEndPrg = info.backEndPrg;
			this.endPrg = info.endPrg;
		}
	}

	/// <summary>
	/// Menu data handed in through Initialize; callback runs after a search request succeeds.
	/// </summary>
	public struct sMenuInfo
	{
		public AppMenuFriendSearchComponent.NextSeqCallback callback;

		public void Set(AppMenuFriendSearchPanelComponent.sMenuInfo info)
		{
			this.callback = info.callback;
		}
	}

	/// <summary>
	/// Key that UpdateRequest polls; other components queue InitFirst and Initialize requests under
	/// this name.
	/// </summary>
	public const string REQUEST_NAME = "AppMenuFriendSearchPanelComponent";

	[SerializeField]
	private GameObject INPUT_LABEL_OBJ;

	[SerializeField]
	private GameObject INPUT_TEXT_OBJ;

	[SerializeField]
	private GameObject SEARCH_BTN_OBJ;

	[SerializeField]
	private GameObject BACK_BTN_OBJ;

	[SerializeField]
	private GameObject MY_ID_OBJ;

	private AppMenuFriendSearchPanelComponent.sSettingInfo m_setting_info;

	private AppMenuFriendSearchPanelComponent.sMenuInfo m_menu_info;

	/// <summary>
	/// Stays -1 until RequestCom461 stores the sequencer handle, which OnCompleteRequestCom461 uses
	/// to ask for the error state.
	/// </summary>
	private int m_http_handle = -1;

	private void Start()
	{
	}

	private void Update()
	{
		// The lookup runs every frame; if the label is missing, returning here also skips
		// UpdateRequest, so queued requests wait.
		aeNGUILabelExtend component = this.INPUT_TEXT_OBJ.GetComponent<aeNGUILabelExtend>();
		if (component == null)
		{
			return;
		}
		// Only empty or null text dims and deactivates Search; any other text, even spaces,
		// enables it.
		if (component.text == string.Empty || component.text == null)
		{
			AppModuleSpriteHelper.SetButtonColor(this.SEARCH_BTN_OBJ, AppModuleSpriteHelper.eButtonColor.HalfColor);
			AppModuleSpriteHelper.SetButtonActive(this.SEARCH_BTN_OBJ, false);
		}
		else
		{
			AppModuleSpriteHelper.SetButtonColor(this.SEARCH_BTN_OBJ, AppModuleSpriteHelper.eButtonColor.ClearColor);
			AppModuleSpriteHelper.SetButtonActive(this.SEARCH_BTN_OBJ, true);
		}
		this.UpdateRequest();
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
	}

	public void Release()
	{
		this.DeleteButtonEvent();
		AppModuleSpriteHelper.SetButtonColor(this.SEARCH_BTN_OBJ, AppModuleSpriteHelper.eButtonColor.HalfColor);
		AppModuleSpriteHelper.SetButtonActive(this.SEARCH_BTN_OBJ, false);
	}

	private void UpdateRequest()
	{
		AppRequestInfoFactory.stRequestInfo stRequestInfo = default(AppRequestInfoFactory.stRequestInfo);
		// Drains every pending request in one frame; a BackMenu request is taken off the queue but
		// does nothing.
		while (AppRequestInfo.Instance().Get(AppMenuFriendSearchPanelComponent.REQUEST_NAME, ref stRequestInfo))
		{
			AppMenuFriendSearchPanelComponent.eRequestID req_id = (AppMenuFriendSearchPanelComponent.eRequestID)stRequestInfo.detail.req_id;
			switch (req_id)
			{
			case AppMenuFriendSearchPanelComponent.eRequestID.InitFirst:
				this.InitFirst(stRequestInfo.detail.data);
				break;
			case AppMenuFriendSearchPanelComponent.eRequestID.Initialize:
				this.Initialize(stRequestInfo.detail.data, null);
				break;
			case AppMenuFriendSearchPanelComponent.eRequestID.BackMenu:
				break;
			}
		}
	}

	public override void InitFirst(object data = null)
	{
		// Unboxing requires data to be an sSettingInfo; null or another type throws before
		// anything is set.
		this.m_setting_info.Set((AppMenuFriendSearchPanelComponent.sSettingInfo)data);
		// Each step short-circuits, so if one fails the panel never reaches Standby.
		if (!this.InitFirstInputLabel())
		{
			return;
		}
		if (!this.InitFirstButtonEvent())
		{
			return;
		}
		if (!this.InitFirstWindow())
		{
			return;
		}
		AppModuleSpriteHelper.SetButtonColor(this.SEARCH_BTN_OBJ, AppModuleSpriteHelper.eButtonColor.HalfColor);
		AppModuleSpriteHelper.SetButtonActive(this.SEARCH_BTN_OBJ, false);
		base.SetRno((int)eStatusID.Standby, 0, 0);
		this.SetMenuStatusID(AppMonoBehaviourBaseMenuBaseExtend.eMenuStatusID.Standby);
	}

	private bool InitFirstWindow()
	{
		return true;
	}

	/// <summary>
	/// Resets both the UIInput value and the shown label, greys the text, dims Search and disables
	/// its BoxCollider. It returns false if either object or its component is missing. It runs at
	/// InitFirst, at Initialize and after a successful search.
	/// </summary>
	private bool InitFirstInputLabel()
	{
		if (this.INPUT_LABEL_OBJ == null)
		{
			return false;
		}
		if (this.INPUT_TEXT_OBJ == null)
		{
			return false;
		}
		UIInput component = this.INPUT_LABEL_OBJ.GetComponent<UIInput>();
		if (component == null)
		{
			return false;
		}
		component.value = string.Empty;
		aeNGUILabelExtend textLabel = this.INPUT_TEXT_OBJ.GetComponent<aeNGUILabelExtend>();
		if (textLabel == null)
		{
			return false;
		}
		textLabel.text = string.Empty;
		textLabel.color = new Color(0.5f, 0.5f, 0.5f);
		AppModuleSpriteHelper.SetButtonColor(this.SEARCH_BTN_OBJ, AppModuleSpriteHelper.eButtonColor.HalfColor);
		UnityEngine.BoxCollider searchCollider = aeGameObject.GetComponent<BoxCollider>(this.SEARCH_BTN_OBJ);
		searchCollider.enabled = false;
		return true;
	}

	private bool InitFirstButtonEvent()
	{
		// Group 164 is also the group DeleteButtonEvent removes. It is created only if not yet
		// registered, so a later InitFirst reuses the existing group and its handler.
		int num = 164;
		if (!AppButtonEventManager.Instance().IsRegistGroupPri(num))
		{
			AppButtonEventManager.Instance().CreateGroup(num, new AppButtonEvent.OnSelect(this.OnSelButton), null, 0.6f);
		}
		if (this.SEARCH_BTN_OBJ != null)
		{
			AppButtonEventManager.Instance().RegistButton(num, (int)eButtonID.Search, this.SEARCH_BTN_OBJ);
		}
		if (this.BACK_BTN_OBJ != null)
		{
			AppButtonEventManager.Instance().RegistButton(num, (int)eButtonID.Back, this.BACK_BTN_OBJ);
		}
		return true;
	}

	private void DeleteButtonEvent()
	{
		int num = 164;
		AppButtonEventManager.Instance().DeleteGroup(num);
	}

	public override void Initialize(object data = null, AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo callback = null)
	{
		// data must be a boxed sMenuInfo; the result of the label reset below is ignored.
		this.m_menu_info.Set((AppMenuFriendSearchPanelComponent.sMenuInfo)data);
		this.InitFirstInputLabel();
		// Without a label on MY_ID_OBJ the method stops here and the status stays as it was.
		aeNGUILabelExtend component = this.MY_ID_OBJ.GetComponent<aeNGUILabelExtend>();
		if (component == null)
		{
			return;
		}
		component.text = AppNetDataContainer.GetInstance().GetPlayerId();
		base.SetRno((int)eStatusID.Action, 0, 0);
		this.SetMenuStatusID(AppMonoBehaviourBaseMenuBaseExtend.eMenuStatusID.Active);
	}

	private void BackMenu()
	{
		if (this.m_setting_info.backEndPrg != null)
		{
			this.m_setting_info.backEndPrg(null);
		}
	}

	/// <summary>
	/// Sends UIInput.value, not the shown label text, as the player ID to search for. It then shows
	/// the Http filter and sets WaitRequest until the sequencer calls OnCompleteRequestCom461.
	/// </summary>
	private void RequestCom461()
	{
		UIInput component = this.INPUT_LABEL_OBJ.GetComponent<UIInput>();
		if (component == null)
		{
			return;
		}
		AppSearchFriendRequest appSearchFriendRequest = new AppSearchFriendRequest();
		appSearchFriendRequest.SetPlayerId(component.value);
		this.m_http_handle = AppMenuReqHttpSequencer.Instance().Request(appSearchFriendRequest, AppHttpSequencer.eSequenceType.Default, new AppMenuNetRequestBase.OnRequestEnd(this.OnCompleteRequestCom461), true);
		GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFilterType.Alpha, GlobalMenu.eFrontFilterFlgID.Http, null);
		base.SetRno((int)eStatusID.WaitRequest, 0, 0);
	}

	/// <summary>
	/// The Http filter is hidden first on both paths. On error the panel goes back to Action so the
	/// buttons work again. On success it shows the Normal filter, calls the menu callback, clears
	/// the input and drops to Standby.
	/// </summary>
	private void OnCompleteRequestCom461()
	{
		GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);
		if (AppMenuReqHttpSequencer.Instance().IsError(this.m_http_handle))
		{
			AppMenuReqHttpSequencer.sReqInfo sReqInfo = default(AppMenuReqHttpSequencer.sReqInfo);
			AppMenuReqHttpSequencer.Instance().GetRequestInfo(this.m_http_handle, out sReqInfo);
			this.OpenRequestErrorWindow(sReqInfo);
			base.SetRno((int)eStatusID.Action, 0, 0);
		}
		else
		{
			GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFrontFilterFlgID.Normal);
			if (this.m_menu_info.callback != null)
			{
				this.m_menu_info.callback(null);
			}
			this.InitFirstInputLabel();
			base.SetRno((int)eStatusID.Standby, 0, 0);
		}
	}

	/// <summary>
	/// Matches the pressed GameObject against the two serialized buttons; Back hands control to
	/// backEndPrg and then sets Standby.
	/// </summary>
	private void OnSelButton(GameObject button)
	{
		if (this.SEARCH_BTN_OBJ.Equals(button))
		{
			this.RequestCom461();
		}
		else if (this.BACK_BTN_OBJ.Equals(button))
		{
			this.BackMenu();
			base.SetRno((int)eStatusID.Standby, 0, 0);
		}
	}

	/// <summary>
	/// If the request info carries no httpSeq, no window opens. INNER_RES_TO_TITLE changes to room
	/// 24; E0320 formats message 1017 with the code and the shown label text; E0321 formats message
	/// 1025 with the code; other codes use the common popup.
	/// </summary>
	private void OpenRequestErrorWindow(AppMenuReqHttpSequencer.sReqInfo reqInfo)
	{
		if (reqInfo.httpInfo.httpSeq == null)
		{
			return;
		}
		string errCode = reqInfo.httpInfo.httpSeq.GetErrCode();
		if (errCode == aeHttpResult.eCode.INNER_RES_TO_TITLE.ToString())
		{
			aeRoomManager.GetInstance().ChangeRoom(24);
		}
		else if (errCode == aeHttpResult.eCode.E0320.ToString())
		{
			aeNGUILabelExtend component = this.INPUT_TEXT_OBJ.GetComponent<aeNGUILabelExtend>();
			string message = string.Empty;
			if (component != null)
			{
				// If the label is missing, message stays empty and the OK window still opens.
				message = string.Format(AppLocalize.GetInstance().GetMsg(1017), errCode, component.text);
			}
			this.ShowOKWindow(message);
		}
		else if (errCode == aeHttpResult.eCode.E0321.ToString())
		{
			aeNGUILabelExtend textLabel = this.INPUT_TEXT_OBJ.GetComponent<aeNGUILabelExtend>();
			string message = string.Empty;
			if (textLabel != null)
			{
				message = string.Format(AppLocalize.GetInstance().GetMsg(1025), errCode);
			}
			this.ShowOKWindow(message);
		}
		else
		{
			this.CommonErrorPopUp(reqInfo);
		}
	}

	/// <summary>
	/// Formats message 1900 with the error code; its OK callback does nothing, so the panel stays
	/// in Action.
	/// </summary>
	private void CommonErrorPopUp(AppMenuReqHttpSequencer.sReqInfo data)
	{
		string message = string.Format(AppLocalize.GetInstance().GetMsg(1900), data.httpInfo.httpSeq.GetErrCode());
		AppMessageBox.ShowOK(string.Empty, message, new AppMessageBox.stButton(new AppMessageBox.stButton.ButtonCallback(this.CommonErrorPopUpSelOK), AppMessageBox.stButton.eType.OK, false), new AppMessageBox.stBoxState("ScaleStart", true));
	}

	private void CommonErrorPopUpSelOK()
	{
	}

	private void ShowOKWindow(string message)
	{
		AppMessageBox.ShowOK(string.Empty, message, new AppMessageBox.stButton(new AppMessageBox.stButton.ButtonCallback(this.OnPushedOkButton), AppMessageBox.stButton.eType.OK, false), new AppMessageBox.stBoxState("ScaleStart", true));
	}

	private void OnPushedOkButton()
	{
	}
}
