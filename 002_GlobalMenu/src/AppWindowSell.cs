/*
 * Runs a sell confirmation and sale sequence for a menu. Callers queue requests under
 * REQUEST_NAME, and UpdateRequest drains them each frame. InitFirst stores the setting callbacks,
 * and Initialize takes the selected characters and abilities as three parallel arrays. Initialize
 * picks the first window step, Update opens that window while the status is OpenWindow, and each
 * Yes moves from the rarity warning to the ability-set warning to the price confirmation. After
 * the overflow check, characters are sold over HTTP first, then abilities, through self-posted
 * requests, and the gold and exp actually gained are shown at the end.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GlobalMenu;

/// <summary>
/// Message-box based sell window whose state lives in the sUnitInfo selection, the current
/// eWindowStep and the status number set through SetRno, which Update reads back from m_rno0.
/// </summary>
public class AppWindowSell : AppMonoBehaviourBaseMenuExtend
{
	//!< 相手先セクション名.
	public const string REQUEST_NAME = "AppWindowSell";	

	/// <summary>
	/// Status numbers passed to SetRno; Update acts on OpenWindow by opening the window for
	/// m_window_step and then moving to Standby.
	/// </summary>
	public enum eStatusID
	{
		Invalid = 0,
		Standby,
		OpenWindow,
		WaitRequest,
		DispPopupWindow,
		EndMenu,
	}

	/// <summary>
	/// Request IDs read from the queue in UpdateRequest; RequestSellUnit and RequestSellAbility are
	/// also posted by this class to itself to chain the two HTTP sales, and BackMenu is accepted
	/// but does nothing.
	/// </summary>
	public enum eRequestID
	{
		InitFirst = 0,
		Initialize,
		RequestSellUnit,
		RequestSellAbility,
		BackMenu,
	}

	/// <summary>
	/// IDs under which the Yes, No and OK buttons are registered in the group created by
	/// InitButtonEvent.
	/// </summary>
	public enum eButtonID
	{
		Yes = 0,
		No,
		OK,
	}

	/// <summary>
	/// Selects which message box OpenWindow shows next; the two confirm steps come before Sell, and
	/// Sold follows a successful sale.
	/// </summary>
	public enum eWindowStep
	{
		RareConfirm = 0,	// レア以上売却確認
		AbilitySetConfirm,	// アビリティセットキャラクター売却確認
		Sell,				// 売却確認
		Error,				// 売却エラー
		Sold,				// 売却完了
		SellFailed,			// 売却失敗
	}

	/// <summary>
	/// Read by OpenSellErrorWindow to pick its message; CanSell sets the two missing-data values.
	/// </summary>
	public enum eSellErrorType
	{
		NoError = 0,
		NoCharacterData,
		NoAbilityData,
		OverflowGold,
		OverflowExp
	}

	/// <summary>
	/// Settings passed through InitFirst: gpPri is the button group priority used by
	/// InitButtonEvent, initializedPrg runs at the end of Initialize and endPrg runs in EndMenu.
	/// </summary>
	public struct sSettingInfo
	{
		public int gpPri;		

		public OnStandby standbyPrg;
		public OnInitialized initializedPrg;
		public OnSelectBackEnd backEndPrg;
		public OnSelectEnd endPrg;

		/// <summary>
		/// Copies field by field, so the delegates stored here are the caller's own callbacks.
		/// </summary>
		public void Set(sSettingInfo info)
		{
			this.gpPri = info.gpPri;
			this.standbyPrg = info.standbyPrg;
			this.initializedPrg = info.initializedPrg;
			this.backEndPrg = info.backEndPrg;
			this.endPrg = info.endPrg;

		}
	}

	/// <summary>
	/// The selection to sell: user_data_list, iconObj and typeList are parallel arrays read with
	/// the same index, a Character entry is cast to AppUnitUserData and an Ability entry to
	/// AppAbilityUserData.
	/// </summary>
	public struct sUnitInfo
	{
		public System.Object[] user_data_list;
		public GameObject[] iconObj;
		public AppMenuSellRootComponent.eIconType[] typeList;
		public AppMenuSellRootComponent.eSellType sellType;

		/// <summary>
		/// The arrays are copied as references, so EndMenu nulling these fields leaves the caller's
		/// arrays untouched.
		/// </summary>
		public void Set(sUnitInfo info)
		{
			this.user_data_list = info.user_data_list;
			this.iconObj = info.iconObj;
			this.typeList = info.typeList;
			this.sellType = info.sellType;
		}
	}

	private sSettingInfo	 			m_setting_info;
	private sUnitInfo 					m_unit_info;
	/// <summary>
	/// Set by Initialize, SelectYesButton and the sale completions; OpenWindow switches on it and
	/// CreateWindowIconList filters icons by it.
	/// </summary>
	private eWindowStep 				m_window_step;
	private eSellErrorType 				m_error_type;
	private bool						m_is_sold;

	/// <summary>
	/// Icon objects built by CreateWindowIconList and passed to AppMessageBox.ShowConfirm; each
	/// rebuild destroys the previous set and Release destroys the last one.
	/// </summary>
	private GameObject[]				m_menu_icon_list;

	/// <summary>
	/// Price totals summed by OpenSellWindow before the sale, shown in message 302 and passed to
	/// the overflow check as addGold and addExp.
	/// </summary>
	private int 						m_sell_gold;
	private int 						m_sell_exp;

	/// <summary>
	/// Gold and exp actually gained, accumulated from user data after each successful HTTP sale and
	/// shown by OpenSellAbilitySuccessWindow; Initialize resets them to zero.
	/// </summary>
	private int							m_res_gold;
	private int							m_res_exp;

	/// <summary>
	/// 過剰、万歳チェックフロー
	/// </summary>
	private AppModuleOverAndWarningCheckFlow m_over_check_flow; 

	/// <summary>
	/// The three buttons are registered only when assigned, and ROOT_PANEL_OBJ is toggled by Show
	/// and Hide.
	/// </summary>
	[SerializeField]
	private GameObject					ROOT_PANEL_OBJ;
	[SerializeField]
	private GameObject					YES_BTN_OBJ;
	[SerializeField]
	private GameObject					NO_BTN_OBJ;
	[SerializeField]
	private GameObject					OK_BTN_OBJ;
	[SerializeField]
	private GameObject					MESSAGE_OBJ;
	[SerializeField]
	private GameObject					ICON_LIST_OBJ;

	//ここからModel
	private int							m_Com101_handle = -1;
	/// <summary>
	/// Handle of the ability sell request, while m_Com101_handle holds the character sell request;
	/// both start at -1 and are read in the completion callbacks to query the error state and
	/// request info.
	/// </summary>
	private int							m_Com102_handle = -1;
	//ここまで

	#region !![Extension]Initialize
	/// <summary>
	/// 初期化要求. 都度バトル前のデータ更新などで呼び出される.
	/// </summary>
	/// <param name="data"></param>
	/// <param name="callback"></param>
	public override void Initialize(System.Object data, cCallbackInfo callback = null)
	{
		// Unboxing to sUnitInfo throws if data is null or of another type, so callers must post a
		// boxed sUnitInfo.
		m_unit_info.Set((sUnitInfo)data);
		// Resets totals and the sold flag so a reused window carries nothing over from the
		// previous sale.
		m_sell_gold = 0;
		m_sell_exp = 0;
		m_res_exp = 0;
		m_res_gold = 0;
		m_is_sold = false;

		// Reactivates each source icon; null entries are skipped, but iconObj itself must not be
		// null.
		for(int i = 0;i<m_unit_info.iconObj.Length;i++)
		{
			if(m_unit_info.iconObj[i] == null)
			{
				continue;
			}

			m_unit_info.iconObj[i].SetActive(true);
		}

		// Rebuilds the button group with gpPri from InitFirst, so InitFirst must have run before
		// this.
		InitButtonEvent();
		// Update sees OpenWindow on its next pass and shows the window for the step chosen below.
		SetRno((int)eStatusID.OpenWindow);
		SetMenuStatusID(eMenuStatusID.Active);

		// Picks the first warning that applies; a selection with an R-rarity ability and a
		// character with abilities set starts at RareConfirm, and a Yes there moves it to
		// AbilitySetConfirm.
		if(IsNeedRarityConfirm())
		{
			m_window_step = eWindowStep.RareConfirm;
		}
		else if(IsNeedAbilitySetConfirm())
		{
			m_window_step = eWindowStep.AbilitySetConfirm;
		}
		else
		{
			m_window_step = eWindowStep.Sell;
		}

		if (m_setting_info.initializedPrg != null)
		{
			m_setting_info.initializedPrg(null);
		}

	}
	#endregion

	#region AppMonoBehaviourBaseMenu Function
	/// <summary>
	/// 開始時の処理.
	/// </summary>
	void Start()
	{
	}
	
	/// <summary>
	/// 更新時の処理.
	/// </summary>
	void Update()
	{
		// 各種リクエスト取得.
		UpdateRequest();
	
		// OpenWindow shows the box once and the status drops to Standby so it is not reopened
		// every frame; WaitRequest and DispPopupWindow idle until a callback changes the status.
		switch( m_rno0 )
		{
		case (int)eStatusID.OpenWindow://!< ウィンドウ表示.
			OpenWindow();
			SetRno((int)eStatusID.Standby);
			break;
		case (int)eStatusID.WaitRequest://!< リクエスト受付待ち.
			break;
		case (int)eStatusID.DispPopupWindow://!< ポップアップ表示.
			break;
		}
	}


	public override void OnDestroy()
	{
		base.OnDestroy();
	}

	/// <summary>
	/// Destroys the icon objects, clears the initialized flag so a later InitFirst request is
	/// accepted again, and drops the overflow check flow.
	/// </summary>
	public void Release()
	{
		DestroyWindowIconList();
		//!< 基本
		m_isInitialized = false;

		SetRno((int)eStatusID.Invalid);
		SetMenuStatusID(eMenuStatusID.Invalid);

		//!< 専用
		if(m_over_check_flow != null)
		{
			m_over_check_flow.Release();
			m_over_check_flow = null;
		}
	}
	#endregion

	/// <summary>
	/// リクエスト取り出し.
	/// </summary>
	private void UpdateRequest()
	{
		// One buffer refilled by Get for each pending request.
		AppRequestInfoFactory.stRequestInfo _info = new AppRequestInfoFactory.stRequestInfo();
		// リクエスト要求があれば取り出す.
		while (AppRequestInfo.Instance().Get(REQUEST_NAME, ref _info))
		{
			// リクエストIDによって相手先から取り出した情報を変換して取得.
			eRequestID req_id = (eRequestID)_info.detail.req_id;
			// Every queued request for this window is handled here before the status switch in
			// Update runs.
			switch (req_id)
			{
			case eRequestID.InitFirst:
				// Repeated InitFirst requests are ignored until Release clears m_isInitialized.
				if (!m_isInitialized)
				{
					InitFirst(_info.detail.data);
				}
				break;
			case eRequestID.Initialize:
				Initialize(_info.detail.data);
				break;
			case eRequestID.RequestSellUnit:
				RequestSellCharacter();
				break;
			case eRequestID.RequestSellAbility:
				RequestSellAbility();
				break;
			case eRequestID.BackMenu:
				break;
			}
		}
	}
	#region !![Extension]InitFirst
	/// <summary>
	/// 先頭初期化. 固有のデータを永続して残す際にも使用される.
	/// </summary>
	/// <param name="data"></param>
	public override void InitFirst(System.Object data)
	{
		// シーン遷移情報のセット.
		m_setting_info.Set((sSettingInfo)data);

		// Marks setup done so UpdateRequest skips later InitFirst requests.
		m_isInitialized = true;
		SetMenuStatusID(eMenuStatusID.Standby);
	}
	#endregion

	/// <summary>
	/// Deletes any group already registered at this priority so repeated Initialize calls do not
	/// stack registrations; returns true in every case.
	/// </summary>
	private bool InitButtonEvent()
	{
		int group_pri = m_setting_info.gpPri;

		if (AppButtonEventManager.Instance().IsRegistGroupPri(group_pri))
		{
			AppButtonEventManager.Instance().DeleteGroup(group_pri);
		}

		AppButtonEventManager.Instance().CreateGroup(group_pri, OnSelectButton, null, 0.6f);

		if(YES_BTN_OBJ != null)
		{
			AppButtonEventManager.Instance().RegistButton(group_pri,(int)eButtonID.Yes,YES_BTN_OBJ);
		}
		if (NO_BTN_OBJ != null)
		{
			AppButtonEventManager.Instance().RegistButton(group_pri,(int)eButtonID.No,NO_BTN_OBJ);
		}
		if (OK_BTN_OBJ != null)
		{
			AppButtonEventManager.Instance().RegistButton(group_pri,(int)eButtonID.OK,OK_BTN_OBJ);
		}

		return true;

	}

	private void SetButtonType(eWindowStep windowStep)
	{

	}

	/// <summary>
	/// Called from Update while the status is OpenWindow; each branch shows one message box for the
	/// current step.
	/// </summary>
	private void OpenWindow()
	{
		switch(m_window_step)
		{
			case eWindowStep.RareConfirm:
				OpenRareSellWarningWindow();
				break;
			case eWindowStep.AbilitySetConfirm:
				OpenAbilitySetSellWarningWindow();
				break;
			case eWindowStep.Sell:
				OpenSellWindow();
				break;
			case eWindowStep.Error:
				OpenSellErrorWindow();
				break;
			case eWindowStep.Sold:
				OpenSellAbilitySuccessWindow();
				break;
			case eWindowStep.SellFailed:
				OpenSellAbilityFailedWindow();
				break;
		}
	}

	/// <summary>
	/// Returns false with no window for a null or empty selection.
	/// </summary>
	private bool OpenSellWindow()
	{
		if(m_unit_info.user_data_list == null)
		{
			return false;
		}

		if(m_unit_info.user_data_list.Length <= 0)
		{
			return false;
		}

		// Totals are recomputed each time; a unit worth 100 gold and 10 exp plus an ability worth
		// 50 gold and 5 exp give 150 gold and 15 exp.
		m_sell_gold = 0;
		m_sell_exp = 0;

		for(int i = 0 ; i < m_unit_info.user_data_list.Length; i++)
		{
			if(m_unit_info.typeList[i] == AppMenuSellRootComponent.eIconType.Character)
			{
				AppUnitUserData pUnitData = (AppUnitUserData)m_unit_info.user_data_list[i];
				m_sell_gold += pUnitData.GetGoldSell();
				m_sell_exp += pUnitData.GetExpSell();						
			}
			else if(m_unit_info.typeList[i] == AppMenuSellRootComponent.eIconType.Ability)
			{
				AppAbilityUserData pAbilityData = (AppAbilityUserData)m_unit_info.user_data_list[i];
				m_sell_gold += pAbilityData.GetGoldSell();
				m_sell_exp += pAbilityData.GetExpSell();
			}
		}

		// Icons are built before ShowConfirm, which receives m_menu_icon_list.
		CreateWindowIconList();
		
		// Message 302 is formatted with the gold total as argument 0 and the exp total as argument
		// 1.
		string sell_message = string.Format(AppLocalize.GetInstance().GetMsg(302),m_sell_gold,m_sell_exp);

		bool message_navi_flg = false;
		// While the tutorial with this key is unfinished, a stay arrow is shown at a fixed
		// position and the flag is passed to the No button.
		if (!AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.afterIg"))
		{
			AppModuleNavi.stArrowInfo arrow_info = new AppModuleNavi.stArrowInfo(
				true, AppModuleNavi.eArrowIconType.Default,
				new Vector3(190f, -470f, 0f),
				new Vector3(0f, 0f, 90f)
				);
			AppModuleNavi.ShowStayArrow(new AppModuleNavi.stFilterInfo(false), arrow_info);
			message_navi_flg = true;
		}

		// Yes reaches SelectYesButton through OnPushedYesButton; No is bound to OnPushedOkButton,
		// which ends the menu.
		AppMessageBox.ShowConfirm(string.Empty,sell_message,new AppMessageBox.stButton(OnPushedYesButton,AppMessageBox.stButton.eType.Yes),new AppMessageBox.stButton(OnPushedOkButton,AppMessageBox.stButton.eType.No, message_navi_flg),new AppMessageBox.stBoxState("ScaleStart",true),m_menu_icon_list);
		return true;
	}

	/// <summary>
	/// Scans for entries that trip the rarity rule and opens the warning only when at least one
	/// does.
	/// </summary>
	private bool OpenRareSellWarningWindow()
	{
		if(m_unit_info.user_data_list == null)
		{
			return false;
		}

		if(m_unit_info.user_data_list.Length <= 0)
		{
			return false;
		}

		int warning_num = 0;
		// Holds up to ten matching indexes and the loop stops once ten are found; only whether any
		// matched decides the result.
		int [] warning_list = new int[10];
		for(int i = 0 ; i < m_unit_info.user_data_list.Length; i++)
		{
			int rarity = 0;
			int addnum = 0;
			
			if(m_unit_info.typeList[i] == AppMenuSellRootComponent.eIconType.Character)
			{
				AppUnitUserData pUnitData = (AppUnitUserData)m_unit_info.user_data_list[i];
				rarity = pUnitData.GetMasterData().GetRarity();
				addnum = pUnitData.GetAddNum();
			}
			else if(m_unit_info.typeList[i] == AppMenuSellRootComponent.eIconType.Ability)
			{
				AppAbilityUserData pAbilityData = (AppAbilityUserData)m_unit_info.user_data_list[i];
				rarity = pAbilityData.GetMasterData().GetRarity();
				addnum = pAbilityData.GetAddNum();
			}

			// An entry warns when its rarity is R or above or its add count is positive, so a
			// low-rarity entry with addnum 1 still warns.
			if(rarity >= (int)AppDataConst.eRarity.R || addnum > 0)
			{
				warning_list[warning_num] = i;
				warning_num++;
			}

			if(warning_num >= 10)
			{
				break;
			}
		}

		if(warning_num <= 0)
		{
			return false;
		}

		CreateWindowIconList();
		
		string sell_message = string.Empty;

		// Only Normal uses message 708. Every other sell type gets 709.
		if(m_unit_info.sellType == AppMenuSellRootComponent.eSellType.Normal)
		{
			sell_message = AppLocalize.GetInstance().GetMsg(708);
		}
		else
		{
			sell_message = AppLocalize.GetInstance().GetMsg(709);		
		}

		bool message_navi_flg = false;
		if (!AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.afterIg"))
		{
			AppModuleNavi.stArrowInfo arrow_info = new AppModuleNavi.stArrowInfo(
				true, AppModuleNavi.eArrowIconType.Default,
				new Vector3(190f, -470f, 0f),
				new Vector3(0f, 0f, 90f)
				);
			AppModuleNavi.ShowStayArrow(new AppModuleNavi.stFilterInfo(false), arrow_info);
			message_navi_flg = true;
		}

		AppMessageBox.ShowConfirm(string.Empty,sell_message,new AppMessageBox.stButton(OnPushedYesButton,AppMessageBox.stButton.eType.Yes),new AppMessageBox.stButton(OnPushedOkButton,AppMessageBox.stButton.eType.No,message_navi_flg),new AppMessageBox.stBoxState("ScaleStart",true),m_menu_icon_list);
		// Keeps the step matching the shown window so the next Yes takes the RareConfirm branch.
		m_window_step = eWindowStep.RareConfirm;
		return true;
	}

	/// <summary>
	/// Same rule as the warning window but returns on the first match; Initialize and the step
	/// order rely on it.
	/// </summary>
	private bool IsNeedRarityConfirm()
	{
		if(m_unit_info.user_data_list == null)
		{
			return false;
		}

		if(m_unit_info.user_data_list.Length <= 0)
		{
			return false;
		}

		for (int i = 0; i < m_unit_info.user_data_list.Length; i++)
		{
			int rarity = 0;
			int addnum = 0;
			
			if(m_unit_info.typeList[i] == AppMenuSellRootComponent.eIconType.Character)
			{
				AppUnitUserData pUnitData = (AppUnitUserData)m_unit_info.user_data_list[i];
				rarity = pUnitData.GetMasterData().GetRarity();
				addnum = pUnitData.GetAddNum();
			}
			else if(m_unit_info.typeList[i] == AppMenuSellRootComponent.eIconType.Ability)
			{
				AppAbilityUserData pAbilityData = (AppAbilityUserData)m_unit_info.user_data_list[i];
				rarity = pAbilityData.GetMasterData().GetRarity();
				addnum = pAbilityData.GetAddNum();
			}

			if(rarity >= (int)AppDataConst.eRarity.R || addnum > 0)
			{
				return true;
			}
		}
	
		return false;
	}

	/// <summary>
	/// Shows a confirmation for any non-empty selection; IsNeedAbilitySetConfirm has already
	/// decided whether this step is reached.
	/// </summary>
	private bool OpenAbilitySetSellWarningWindow()
	{
		if(m_unit_info.user_data_list == null)
		{
			return false;
		}

		if(m_unit_info.user_data_list.Length <= 0)
		{
			return false;
		}

		// m_window_step is already AbilitySetConfirm here, so the icon list keeps only characters
		// with set abilities.
		CreateWindowIconList();

		// The text is a literal string rather than a localized message ID like the other windows.
		string sell_message = "アビリティがセットされた\nキャラクターが含まれています。\n本当に退学させて\nよろしいですか？\n";
		AppMessageBox.ShowConfirm(string.Empty, sell_message, new AppMessageBox.stButton(OnPushedYesButton, AppMessageBox.stButton.eType.Yes), new AppMessageBox.stButton(OnPushedOkButton, AppMessageBox.stButton.eType.No), new AppMessageBox.stBoxState("ScaleStart", true), m_menu_icon_list);
		m_window_step = eWindowStep.AbilitySetConfirm;
		return true;
	}
	
	

	/// <summary>
	/// True as soon as any Character entry has at least one ability set; Ability entries are not
	/// checked.
	/// </summary>
	private bool IsNeedAbilitySetConfirm()
	{
		if(m_unit_info.user_data_list == null)
		{
			return false;
		}

		if(m_unit_info.user_data_list.Length <= 0)
		{
			return false;
		}	

		for(int i = 0 ; i < m_unit_info.user_data_list.Length ; i++)
		{
			if(m_unit_info.typeList[i] == AppMenuSellRootComponent.eIconType.Character)
			{
				AppUnitUserData pUnitData = (AppUnitUserData)m_unit_info.user_data_list[i];
				if(pUnitData.GetSetAbilityList().Count > 0)
				{
					return true;
				}
			}
		}

		return false;
	}
	
	/// <summary>
	/// RareConfirm moves to AbilitySetConfirm or straight to Sell, AbilitySetConfirm moves to Sell,
	/// and each sets OpenWindow so Update shows the next box.
	/// </summary>
	private void SelectYesButton()
	{
		if(m_window_step == eWindowStep.RareConfirm)
		{
			if(IsNeedAbilitySetConfirm())
			{
				m_window_step = eWindowStep.AbilitySetConfirm;
			}
			else
			{
				m_window_step = eWindowStep.Sell;				
			}
				
			SetRno((int)eStatusID.OpenWindow);
		}
		else if(m_window_step == eWindowStep.AbilitySetConfirm)
		{
			m_window_step = eWindowStep.Sell;				
			SetRno((int)eStatusID.OpenWindow);
		}
		else if(m_window_step == eWindowStep.Sell)
		{
			// Created on first use and reused afterwards; Release drops it.
			if(m_over_check_flow == null) 
			{
				m_over_check_flow =  new AppModuleOverAndWarningCheckFlow();
			}
			
			AppModuleOverAndWarningCheckFlow.stCheckInfo info = new AppModuleOverAndWarningCheckFlow.stCheckInfo();
			
			// The check gets the totals from OpenSellWindow and SellRequest as its close callback,
			// which starts the sale.
			info.checkFlg		= m_over_check_flow.GetCheckOverBit();
			info.closeCallBack	= new AppModuleOverAndWarningCheckFlow.OnCloseCallBack(this.SellRequest);
			info.addGold		= m_sell_gold;
			info.addExp			= m_sell_exp;
			info.m_menuType		= AppModuleOverAndWarningCheckFlow.eMenuType.Normal;
			
			m_over_check_flow.Check(info);
		}
	}
	
	private void OnSelectNoButton()
	{
		GlobalMenu.AppGlobalMenu.Instance().ShowBackButton();
		GlobalMenu.AppGlobalMenu.Instance().SetRootActive(true);
		// Sends CloseWindow to the ability list detail component after showing the global back
		// button and root again.
		AppRequestInfo.Instance().Add(
		                              REQUEST_NAME,
		                              "AppMenuAbilityListDetailRootComponet",
		                              (int)AppMenuAbilityListDetailRootComponet.eRequestID.CloseWindow );
		SetRno((int)eStatusID.EndMenu);
	}

	/// <summary>
	/// Posts RequestSellUnit to this window's own queue so the character sale starts from
	/// UpdateRequest, and WaitRequest keeps Update idle meanwhile.
	/// </summary>
	private void SellRequest(System.Object data = null)
	{
		AppRequestInfo.Instance().Add(
		                              REQUEST_NAME,
		                              REQUEST_NAME,
		                              (int)eRequestID.RequestSellUnit);
		SetRno((int)eStatusID.WaitRequest);
	}
	
	#region 売却通信処理

	/// <summary>
	/// Handler for the button group: Yes advances the chain, while No and OK both end the menu.
	/// </summary>
	private void OnSelectButton(GameObject button)
	{
		if(YES_BTN_OBJ.Equals(button))
		{
			SelectYesButton();
		}
		else if(NO_BTN_OBJ.Equals(button))
		{
			EndMenu();
			SetRno((int)eStatusID.EndMenu);
		}
		else if(OK_BTN_OBJ.Equals(button))
		{
			EndMenu();
			SetRno((int)eStatusID.EndMenu);
		}
	}

	/// <summary>
	/// Collects the user unit IDs of all Character entries into one request; with none it skips
	/// HTTP and posts RequestSellAbility directly.
	/// </summary>
	private void RequestSellCharacter()
	{
		AppSellUnitRequest request = new AppSellUnitRequest();
		int count = 0;
		
		for(int i = 0 ; i < m_unit_info.user_data_list.Length ; i++)
		{
			if(m_unit_info.typeList[i] == AppMenuSellRootComponent.eIconType.Character)
			{
				AppUnitUserData p_unitdata = (AppUnitUserData)m_unit_info.user_data_list[i];
				p_unitdata.DropUnitNew();
				request.AddUserUnitId(p_unitdata.GetUserUnitId());
				count++;
			}
		}

		if(count > 0)
		{
			m_Com101_handle = AppMenuReqHttpSequencer.Instance().Request( request, AppHttpSequencer.eSequenceType.Default, OnCompleteRequestSellCharacter, true);

			// The HTTP filter stays up through the ability request and is hidden in
			// OnCompleteRequestSellAbility or in RequestSellAbility.
			AppGlobalMenu.Instance().ShowFrontFilter(eFilterType.Alpha, eFrontFilterFlgID.Http);
		}
		else 
		{
			AppRequestInfo.Instance().Add(
			                              REQUEST_NAME,
			                              REQUEST_NAME,
			                              (int)eRequestID.RequestSellAbility);
		}
	}

	/// <summary>
	/// Second half of the chain, reached after the character sale or directly when there were no
	/// characters; with no abilities it goes straight to the Sold window.
	/// </summary>
	private void RequestSellAbility()
	{
		AppSellAbilityRequest request = new AppSellAbilityRequest();
		int count = 0;
		
		for(int i = 0 ; i < m_unit_info.user_data_list.Length ; i++)
		{
			if(m_unit_info.typeList[i] == AppMenuSellRootComponent.eIconType.Ability)
			{
				AppAbilityUserData p_abilitydata = (AppAbilityUserData)m_unit_info.user_data_list[i];
				p_abilitydata.DropAbilityNew();
				request.AddUserAbilityId(p_abilitydata.GetUserAbilityId());
				count++;
			}
		}

		if(count > 0)
		{
			m_Com102_handle = AppMenuReqHttpSequencer.Instance().Request( request, AppHttpSequencer.eSequenceType.Default, OnCompleteRequestSellAbility, true);

			AppGlobalMenu.Instance().ShowFrontFilter(eFilterType.Alpha, eFrontFilterFlgID.Http);
		}
		else 
		{
			// Http消してから、sold & error, の順番!!!! 
			AppGlobalMenu.Instance().HideFrontFilter(eFrontFilterFlgID.Http);
				
			m_window_step = eWindowStep.Sold;
			SetRno((int)eStatusID.OpenWindow);
		}
	}
	
	/// <summary>
	/// On error it hides the filter and routes the error code through OpenCom101ErrorMessage; on
	/// success it leaves the filter up and posts RequestSellAbility.
	/// </summary>
	private void OnCompleteRequestSellCharacter()
	{
		if(AppMenuReqHttpSequencer.Instance().IsError(m_Com101_handle))
		{
			AppGlobalMenu.Instance().HideFrontFilter(eFrontFilterFlgID.Http);

			AppMenuReqHttpSequencer.sReqInfo info = new AppMenuReqHttpSequencer.sReqInfo();
			AppMenuReqHttpSequencer.Instance().GetRequestInfo(m_Com101_handle, out info);

			OpenCom101ErrorMessage( info );
		}
		else
		{
			//resのレスポンスがちゃんと帰って来るまで通信を続ける
			if(AppApplicationManager.GetComUpdUserDataList().Count != 0)
			{
				// Adds current user data minus the last entry of the updated-user-data list; 1500
				// gold now against 1000 in that entry adds 500. Nothing is added when the list is
				// empty.
				m_res_gold += AppApplicationManager.GetUserDataInstance().GetGold() - AppApplicationManager.GetComUpdUserDataList()[AppApplicationManager.GetComUpdUserDataList().Count - 1].GetGold();
				m_res_exp += AppApplicationManager.GetUserDataInstance().GetPoolingExpUnit() - AppApplicationManager.GetComUpdUserDataList()[AppApplicationManager.GetComUpdUserDataList().Count - 1].GetPoolingExpUnit();
			}
			AppRequestInfo.Instance().Add(
			                              REQUEST_NAME, REQUEST_NAME, (int)eRequestID.RequestSellAbility);
		}
	}
	
	/// <summary>
	/// Hides the filter before either outcome so the error popup or Sold window is not covered.
	/// </summary>
	private void OnCompleteRequestSellAbility()
	{
		AppGlobalMenu.Instance().HideFrontFilter(eFrontFilterFlgID.Http);
		
		if(AppMenuReqHttpSequencer.Instance().IsError(m_Com102_handle))
		{

			AppMenuReqHttpSequencer.sReqInfo info = new AppMenuReqHttpSequencer.sReqInfo();
			AppMenuReqHttpSequencer.Instance().GetRequestInfo(m_Com102_handle, out info);
			
			OpenCom102ErrorMessage( info );
		}
		else
		{
			//resのレスポンスがちゃんと帰って来るまで通信を続ける
			if(AppApplicationManager.GetComUpdUserDataList().Count != 0)
			{
				// Same calculation as the character completion; both results add up, so m_res_gold
				// ends as the total for the two requests.
				m_res_gold += AppApplicationManager.GetUserDataInstance().GetGold() - AppApplicationManager.GetComUpdUserDataList()[AppApplicationManager.GetComUpdUserDataList().Count - 1].GetGold();
				m_res_exp += AppApplicationManager.GetUserDataInstance().GetPoolingExpUnit() - AppApplicationManager.GetComUpdUserDataList()[AppApplicationManager.GetComUpdUserDataList().Count - 1].GetPoolingExpUnit();
			}

			// OpenWindow then shows the success window with m_res_gold and m_res_exp.
			m_window_step = eWindowStep.Sold;
			SetRno((int)eStatusID.OpenWindow);
		}
	}

	/// <summary>
	/// Checks abilities before characters, so when both are missing m_error_type ends as
	/// NoAbilityData.
	/// </summary>
	private bool CanSell()
	{
		if(!HasAbilityData())
		{
			m_error_type = eSellErrorType.NoAbilityData;
			return false;
		}

		if(!HasCharacterData())
		{
			m_error_type = eSellErrorType.NoCharacterData;
			return false;
		}

		return true;
	}

	/// <summary>
	/// True when each non-Character entry has a matching user ability ID in the user's current
	/// list; false outright when the user owns no abilities. Two characters and one owned ability
	/// give max 1 and count 1, so true.
	/// </summary>
	private bool HasAbilityData()
	{
		AppUserData userdata = AppApplicationManager.GetUserDataInstance();
		List<AppAbilityUserData> ability = userdata.GetAbilityList();
		
		if(ability.Count <= 0) 
		{
			return false;
		}

		int count = 0;
		int max = 0;
		
		for(int i = 0 ; i < m_unit_info.user_data_list.Length ; i++)
		{
			if(m_unit_info.typeList[i] == AppMenuSellRootComponent.eIconType.Character)
			{
				continue;
			}

			max += 1;

			foreach(AppAbilityUserData ability_data in ability)
			{
				if(ability_data.GetUserAbilityId() == ((AppAbilityUserData)m_unit_info.user_data_list[i]).GetUserAbilityId())
				{
					count += 1;
					break;
				}
			}
		}
		
		return (count == max);
	
	}
	
	/// <summary>
	/// Mirror of HasAbilityData for Character entries against the user's unit list, skipping
	/// Ability entries.
	/// </summary>
	private bool HasCharacterData()
	{
		AppUserData userdata = AppApplicationManager.GetUserDataInstance();
		List<AppUnitUserData> units = userdata.GetUnitList();
		
		if(units.Count <= 0) 
		{
			return false;
		}
		
		int count = 0;
		int max = 0;
		
		for(int i = 0 ; i < m_unit_info.user_data_list.Length ; i++)
		{
			if(m_unit_info.typeList[i] == AppMenuSellRootComponent.eIconType.Ability)
			{
				continue;
			}
			
			max += 1;
			
			foreach(AppUnitUserData unit_data in units)
			{
				if(unit_data.GetUserUnitId() == ((AppUnitUserData)m_unit_info.user_data_list[i]).GetUserUnitId())
				{
					count += 1;
					break;
				}
			}
		}
		
		return (count == max);
	}


	/// <summary>
	/// Shows the actual gains, not the prices from OpenSellWindow, and sets m_is_sold, which IsSold
	/// reports.
	/// </summary>
	private void OpenSellAbilitySuccessWindow()
	{
		string sell_message = string.Format(AppLocalize.GetInstance().GetMsg(306),m_res_gold,m_res_exp);
		AppMessageBox.ShowOK(string.Empty,sell_message,new AppMessageBox.stButton(OnPushedOkButton,AppMessageBox.stButton.eType.OK),new AppMessageBox.stBoxState("ScaleStart",true));	
		m_is_sold = true;	
		SetRno((int)eStatusID.DispPopupWindow);
	}

	/// <summary>
	/// Shows message 404 with an OK that ends the menu.
	/// </summary>
	private void OpenSellAbilityFailedWindow()
	{
		string sell_message = AppLocalize.GetInstance().GetMsg(404);
		AppMessageBox.ShowOK(string.Empty,sell_message,new AppMessageBox.stButton(OnPushedOkButton,AppMessageBox.stButton.eType.OK),new AppMessageBox.stBoxState("ScaleStart",true));		
		SetRno((int)eStatusID.DispPopupWindow);
	}
	
	/// <summary>
	/// Maps both missing-data errors to message 405 and each overflow type to its own message with
	/// an error code string; NoError leaves the message empty.
	/// </summary>
	private void OpenSellErrorWindow()
	{
		string sell_message = string.Empty;

		if(m_error_type == eSellErrorType.NoAbilityData ||m_error_type == eSellErrorType.NoCharacterData)
		{
			sell_message = AppLocalize.GetInstance().GetMsg(405);
		}
		else if(m_error_type == eSellErrorType.OverflowExp)
		{
			sell_message =  string.Format(AppLocalize.GetInstance().GetMsg(712),AppApplicationManager.eErrorCode.SE0002.ToString());
		}
		else if(m_error_type == eSellErrorType.OverflowGold)
		{
			sell_message =  string.Format(AppLocalize.GetInstance().GetMsg(713),AppApplicationManager.eErrorCode.SE0001.ToString());
		}
		AppMessageBox.ShowOK(string.Empty,sell_message,new AppMessageBox.stButton(OnPushedOkButton,AppMessageBox.stButton.eType.OK),new AppMessageBox.stBoxState("ScaleStart",true));
		SetRno((int)eStatusID.DispPopupWindow);
	}
	#endregion

	/// <summary>
	/// Hides the tutorial navi shown by the confirm windows before advancing.
	/// </summary>
	private void OnPushedYesButton()
	{
		if(!AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.afterIg"))
		{
			AppModuleNavi.HideStayNavi();
		}

		SelectYesButton();
	}

	private void OnPushedNoButton()
	{
		EndMenu();
		SetRno((int)eStatusID.EndMenu);
	}
	
	/// <summary>
	/// Bound to the No button of the confirm boxes and the OK button of the result boxes, so both
	/// end the menu.
	/// </summary>
	private void OnPushedOkButton()
	{
		EndMenu();
		SetRno((int)eStatusID.EndMenu);
	}

	/// <summary>
	/// Clears the selection references before calling endPrg; the icon objects in m_menu_icon_list
	/// are left for Release.
	/// </summary>
	private void EndMenu()
	{
		m_unit_info.iconObj = null;
		m_unit_info.typeList = null;
		m_unit_info.user_data_list = null;

		if (m_setting_info.endPrg != null)
		{
			m_setting_info.endPrg(null);
		}
	}

	/// <summary>
	/// Reset by Initialize and set by OpenSellAbilitySuccessWindow.
	/// </summary>
	public bool IsSold()
	{
		return m_is_sold;
	}

	/// <summary>
	/// Does nothing when the root panel is not assigned.
	/// </summary>
	public void Show()
	{
		if(ROOT_PANEL_OBJ == null)
		{
			return;
		}
		
		ROOT_PANEL_OBJ.SetActive(true);
	}
	
	public void Hide()
	{
		if(ROOT_PANEL_OBJ == null)
		{
			return;
		}
		
		ROOT_PANEL_OBJ.SetActive(false);
	}

	/// <summary>
	/// E0704 and E0711 from the ability sale get their own error windows; any other code goes to
	/// BackTitleCom.
	/// </summary>
	private void OpenCom102ErrorMessage( AppMenuReqHttpSequencer.sReqInfo info )
	{
		string errCode = info.httpInfo.httpSeq.GetErrCode();
		if(errCode == aeHttpResult.eCode.E0704.ToString()){
			AppSellErrorMessage.OpenRequestErrorWndE0704(errCode,null);
		}else if(errCode == aeHttpResult.eCode.E0711.ToString()){
			AppSellErrorMessage.OpenRequestErrorWndE0711(errCode,null);
		}else
		{
			BackTitleCom(m_Com102_handle);
		}
	}

	
	/// <summary>
	/// E0430, E0431 and E0462 from the character sale get their own windows; other codes go to
	/// BackTitleCom.
	/// </summary>
	private void OpenCom101ErrorMessage( AppMenuReqHttpSequencer.sReqInfo info )
	{
		string errCode = info.httpInfo.httpSeq.GetErrCode();
		if(errCode == aeHttpResult.eCode.E0430.ToString()){
			AppSellErrorMessage.OpenRequestErrorWndE0430(errCode,null);
		}else if(errCode == aeHttpResult.eCode.E0431.ToString()){
			AppSellErrorMessage.OpenRequestErrorWndE0431(errCode,null);
		}else if(errCode == aeHttpResult.eCode.E0462.ToString()){
			AppSellErrorMessage.OpenRequestErrorWndE0462(errCode,null);
		}else
		{
			BackTitleCom(m_Com101_handle);
		}
	}
	
	/// <summary>
	/// Re-reads the request info by handle and returns with no window when there is no HTTP
	/// sequence; INNER_RES_TO_TITLE changes room at once, other codes show the common popup first.
	/// </summary>
	private void BackTitleCom(int handle)
	{
		AppMenuReqHttpSequencer.sReqInfo info = new AppMenuReqHttpSequencer.sReqInfo();
		AppMenuReqHttpSequencer.Instance().GetRequestInfo(handle, out info);

		if(info.httpInfo.httpSeq == null){
			return;
		}

		if(info.httpInfo.httpSeq.GetErrCode() == aeHttpResult.eCode.INNER_RES_TO_TITLE.ToString()){
			aeRoomManager.GetInstance().ChangeRoom( AppRoomManager.CONNECTOR_ID_TO_TRANS_CAUTION );
		}else{
			CommonErrorPopUp(info);
		}
	}
	
	private void CommonErrorPopUp( AppMenuReqHttpSequencer.sReqInfo data )
	{
		// Message 1901 is formatted with the raw error code, and OK runs CommonErrorPopUpSelOK.
		AppMessageBox.ShowOK(string.Empty,string.Format(AppLocalize.GetInstance().GetMsg((int)eLocalizeID.MSG_ID_1901), data.httpInfo.httpSeq.GetErrCode()),new AppMessageBox.stButton(CommonErrorPopUpSelOK,AppMessageBox.stButton.eType.OK),new AppMessageBox.stBoxState("ScaleStart",true));
	}
	
	private void CommonErrorPopUpSelOK()
	{
		// Hides the filter under the Normal flag, then moves to the same room as the
		// INNER_RES_TO_TITLE path.
		AppGlobalMenu.Instance().HideFrontFilter(eFrontFilterFlgID.Normal);
		aeRoomManager.GetInstance().ChangeRoom( AppRoomManager.CONNECTOR_ID_TO_TRANS_CAUTION );
	}
	#region MENU_ICON_LIST
	/// <summary>
	/// Loads the ability list item prefab and sets it up from entry index; returns null when
	/// loading fails or the object lacks AppMenuAbilityIcon.
	/// </summary>
	private GameObject CreateAppMenuAbilityIcon(int index)
	{
		GameObject obj = aeResource.Load<GameObject>((int)aeResource.eTag.None,"Prefabs/Menu/Sell/MsgBoxSellAbilityListItem",true);

		if(obj == null)
		{
			return null;
		}
		
		AppMenuAbilityIcon component = obj.GetComponent<AppMenuAbilityIcon>();
		
		if(component == null)
		{
			return null;
		}	
		
		AppMenuAbilityIcon.sSettingInfo info = new AppMenuAbilityIcon.sSettingInfo();

		// The as cast gives null if the entry is not an AppAbilityUserData.
		info.abilityData = m_unit_info.user_data_list[index] as AppAbilityUserData;
		info.iconObj = m_unit_info.iconObj[index];

		component.InitItem(info);
		
		return obj;
	}

	/// <summary>
	/// Character counterpart of CreateAppMenuAbilityIcon, using the character list item prefab and
	/// AppMenuUnitFaceIcon.
	/// </summary>
	private GameObject CreateAppMenuUnitFaceIcon(int index)
	{
		GameObject obj = aeResource.Load<GameObject>((int)aeResource.eTag.None, "Prefabs/Menu/Sell/MsgBoxSellCharacterListItem",true);

		if(obj == null)
		{
			return null;
		}
		
		AppMenuUnitFaceIcon component = obj.GetComponent<AppMenuUnitFaceIcon>();
		
		if(component == null)
		{
			return null;
		}	
		
		AppMenuUnitFaceIcon.sSettingInfo info = new AppMenuUnitFaceIcon.sSettingInfo();

		info.unitInfo.unitData = m_unit_info.user_data_list[index] as AppUnitUserData;
		info.iconObj = m_unit_info.iconObj[index];

		component.InitItem(info);
		
		return obj;	
	}

	/// <summary>
	/// Builds icons filtered by the current step: RareConfirm keeps entries that trip the rarity
	/// rule, AbilitySetConfirm keeps characters with set abilities, other steps keep every
	/// Character and Ability entry.
	/// </summary>
	private void CreateWindowIconList()
	{
		// A non-null but empty array returns early and keeps the previous icon list.
		if(m_unit_info.iconObj != null && m_unit_info.iconObj.Length <= 0)
		{
			return;
		}
		
		if(m_unit_info.typeList != null && m_unit_info.typeList.Length <= 0)
		{
			return;
		}
		
		if(m_unit_info.user_data_list != null && m_unit_info.user_data_list.Length <= 0)
		{
			return;
		}
		
		// Destroys the previous set, since each window open rebuilds it.
		if(m_menu_icon_list != null && m_menu_icon_list.Length > 0)
		{
			DestroyWindowIconList();
		}
		
		List<GameObject> icon_list = new List<GameObject>();
		
		// Loops over iconObj.Length and indexes typeList and user_data_list with the same i,
		// relying on the parallel arrays matching in length.
		for(int i = 0 ; i < m_unit_info.iconObj.Length ; i++)
		{
			if(m_window_step == eWindowStep.RareConfirm)
			{
				int rarity = 0;
				int addnum = 0;

				if(m_unit_info.typeList[i] == AppMenuSellRootComponent.eIconType.Character)
				{
					AppUnitUserData pUnitData = (AppUnitUserData)m_unit_info.user_data_list[i];
					rarity = pUnitData.GetMasterData().GetRarity();
					addnum = pUnitData.GetAddNum();

					if(rarity >= (int)AppDataConst.eRarity.R || addnum > 0)
					{
						icon_list.Add(this.CreateAppMenuUnitFaceIcon(i));						
					}
				}
				else if(m_unit_info.typeList[i] == AppMenuSellRootComponent.eIconType.Ability)
				{
					AppAbilityUserData pAbilityData = (AppAbilityUserData)m_unit_info.user_data_list[i];
					rarity = pAbilityData.GetMasterData().GetRarity();
					addnum = pAbilityData.GetAddNum();

					if(rarity >= (int)AppDataConst.eRarity.R || addnum > 0)
					{
						icon_list.Add(this.CreateAppMenuAbilityIcon(i));					
					}
				}
			}
			else if(m_window_step == eWindowStep.AbilitySetConfirm)
			{
				if(m_unit_info.typeList[i] == AppMenuSellRootComponent.eIconType.Character)
				{
					AppUnitUserData pUnitData = (AppUnitUserData)m_unit_info.user_data_list[i];
					if(pUnitData.GetSetAbilityList().Count > 0)
					{
						icon_list.Add(this.CreateAppMenuUnitFaceIcon(i));
					}
				}
			}
			else 
			{		
				if(m_unit_info.typeList[i] == AppMenuSellRootComponent.eIconType.Character)
				{
					icon_list.Add(this.CreateAppMenuUnitFaceIcon(i));			
				}
				else if(m_unit_info.typeList[i] == AppMenuSellRootComponent.eIconType.Ability)
				{
					icon_list.Add(this.CreateAppMenuAbilityIcon(i));					
				}
			}
		}
		// A failed icon creation leaves a null element in the array.
		m_menu_icon_list = icon_list.ToArray();
	}
	
	/// <summary>
	/// Destroys each non-null icon object and then drops the array, so a second call does nothing.
	/// </summary>
	private void DestroyWindowIconList()
	{
		if(m_menu_icon_list != null && m_menu_icon_list.Length > 0)
		{
			for (int i = 0; i < m_menu_icon_list.Length; i++)
			{
				if (m_menu_icon_list[i] != null)
				{
					Destroy(m_menu_icon_list[i]);
					m_menu_icon_list[i] = null;
				}
			}

			m_menu_icon_list = null;
		}	
	}
	#endregion
}
