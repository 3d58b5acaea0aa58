/*
 * Runs a menu where the user picks how much to spend, with a slider or with plus, minus and max
 * buttons, to convert one unit into an ability drawn from up to three candidates; it shows the
 * odds of each success tier and sends the conversion to the server. Control is a state machine
 * held in m_rno0 with eStatusID values. Requests queued under REQUEST_NAME drive InitFirst, which
 * moves to Standby, and Initialize, which starts asset loads and waits in WaitAssetsLoad; the
 * counter group then calls OnEndAssetsLoad, which fills the panels and enters Action. From Action
 * the confirm button passes through PopUpAction, WaitSendTransmission, WaitDirection and possibly
 * AutoEnhanceAction, which Update polls, before returning to Standby and calling endPrg.
 * m_consumeGoldIndex is the shared 1-based step that the slider, buttons, parameter panel, odds
 * and request all read.
 */
using System.Collections.Generic;

namespace AppMenuChangeToAbility
{
	/// <summary>
	/// Input handlers check that m_rno0 holds the state they expect before acting, so taps arriving
	/// during loads, popups or server waits are ignored.
	/// </summary>
	public class AppMenuChangeToAbilityMenuComponent : AppMonoBehaviourBaseMenuExtend
	{
		/// <summary>
		/// IDs passed when registering buttons in InitButtonEventGroup; OnSelectButton and
		/// OnLongPressButton identify buttons by comparing GameObjects rather than by these IDs.
		/// </summary>
		public enum eButtonID
		{
			Plus = 0,
			Minus,
			PlusMax,
			ChangeToAbility,
			Character,
			
			AbilityR,
			AbilitySR,
			AbilitySSR,
			AbilityRDetail,
			AbilitySRDetail,
			AbilitySSRDetail,
			
			PopUp = 100,
		}
		
		/// <summary>
		/// Request IDs read by UpdateRequest from the queue under REQUEST_NAME; InitFirst must come
		/// before Initialize, and BackMenu is accepted but does nothing.
		/// </summary>
		public enum eRequestID
		{
			InitFirst = 0,
			Initialize,
			BackMenu,
		}
		
		/// <summary>
		/// States kept in m_rno0. Normal flow: Invalid, Standby after InitFirst, WaitAssetsLoad
		/// after Initialize, Action once assets load, then PopUpAction, WaitSendTransmission,
		/// WaitDirection and AutoEnhanceAction during a conversion, and back to Standby.
		/// ActionDetail covers the character detail screen.
		/// </summary>
		public enum eStatusID
		{
			Invalid = 0,
			Standby,
			WaitAssetsLoad,
			Action,
			ActionDetail,
			PopUpAction,
			AutoEnhanceAction,
			
			WaitSendTransmission,
			WaitDirection,
			
			MenuEnd,
		}
		
		/// <summary>
		/// Settings handed to InitFirst as a boxed value. The callbacks receive this component when
		/// it reaches Standby (standbyPrg), when the user backs out (backEndPrg) and when a
		/// conversion finishes (endPrg); initializedPrg is copied but not called in this class.
		/// </summary>
		public struct sSettingInfo
		{
			public UnityEngine.Camera cam;
			
			public UnityEngine.GameObject parent;
			public int panelDepth;
			
			public AppMonoBehaviourBaseMenuBaseExtend.OnStandby standbyPrg;
			public AppMonoBehaviourBaseMenuBaseExtend.OnInitialized initializedPrg;
			
			public AppMonoBehaviourBaseMenuBaseExtend.OnSelectBackEnd backEndPrg;
			public AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd endPrg;
			
			public void Set(AppMenuChangeToAbilityMenuComponent.sSettingInfo info)
			{
				cam = info.cam;
				parent = info.parent;
				panelDepth = info.panelDepth;
				standbyPrg = info.standbyPrg;
				initializedPrg = info.initializedPrg;
				backEndPrg = info.backEndPrg;
				endPrg = info.endPrg;
			}
			
			/// <summary>
			/// Only references are dropped; panelDepth keeps its value.
			/// </summary>
			public void Clear()
			{
				cam = null;
				parent = null;
				
				standbyPrg = null;
				initializedPrg = null;
				
				backEndPrg = null;
				endPrg = null;
			}
		}
		
		/// <summary>
		/// Data passed to Initialize: the unit to convert, plus two load slots filled by
		/// RequestAssets, one for the unit asset (later read as a UIAtlas) and one for its icon.
		/// </summary>
		public struct sUnitDetailInfo
		{
			public AppStateInfo.stUnitInfo unitInfo;
			
			public AppMenuAssets.sAssetsLoadInfo assetInfo;
			public AppMenuAssets.sAssetsLoadInfo iconAssetInfo;
			
			public void Set(AppMenuChangeToAbilityMenuComponent.sUnitDetailInfo info)
			{
				unitInfo = info.unitInfo;
				
				assetInfo = info.assetInfo;
				iconAssetInfo = info.iconAssetInfo;
			}
			
			public void Clear()
			{
				unitInfo.Clear();
				
				assetInfo.Clear();
				iconAssetInfo.Clear();
			}
		}
		
		/// <summary>
		/// One entry per candidate ability, in the order of the unit master's ToAbilityIds; indexes
		/// 0, 1 and 2 feed the R, SR and SSR icons and detail buttons.
		/// </summary>
		public struct sAbilityDetailInfo
		{
			public AppAbilityMasterData abilityInfo;
			
			public AppMenuAssets.sAssetsLoadInfo assetInfo;
			
			public void Set(AppMenuChangeToAbilityMenuComponent.sAbilityDetailInfo info)
			{
				abilityInfo = info.abilityInfo;
				
				assetInfo = info.assetInfo;
			}
			
			/// <summary>
			/// Disposes the master record queried in Initialize; a second call skips the dispose
			/// because the reference has been nulled.
			/// </summary>
			public void Clear()
			{
				if(abilityInfo != null)
				{
					AppDataUtil.DisposeData(abilityInfo);
					abilityInfo = null;
				}
				
				assetInfo.Clear();
			}
		}
		
		public enum eSuccess
		{
			Normal = 0,
			Great,
			SuperGreat,
		}
		
		/// <summary>
		/// Key for both the request queue polled in UpdateRequest and the AppCounterReport group
		/// that counts pending asset loads.
		/// </summary>
		public const string REQUEST_NAME = "AppMenuChangeToAbilityMenuComponent";
		
		/////////////////////////////////////////////////////////////
		// セレクターで設定
		/////////////////////////////////////////////////////////////
		[UnityEngine.SerializeField]
		UnityEngine.GameObject m_rootPanelObj = null;
		
		[UnityEngine.SerializeField]
		UnityEngine.GameObject m_abilityRObj = null;
		[UnityEngine.SerializeField]
		UnityEngine.GameObject m_abilitySRObj = null;
		[UnityEngine.SerializeField]
		UnityEngine.GameObject m_abilitySSRObj = null;

        [UnityEngine.SerializeField]
        AppButtonStyleComponent m_plusBtn = null;
        [UnityEngine.SerializeField]
        AppButtonStyleComponent m_plusMaxBtn = null;
        [UnityEngine.SerializeField]
        AppButtonStyleComponent m_minusBtn = null;
        [UnityEngine.SerializeField]
		AppButtonStyleComponent m_changeToAbilityBtn = null;
		[UnityEngine.SerializeField]
		AppButtonStyleComponent m_detailRBtn = null;
		[UnityEngine.SerializeField]
		AppButtonStyleComponent m_detailSRBtn = null;
		[UnityEngine.SerializeField]
		AppButtonStyleComponent m_detailSSRBtn = null;
		[UnityEngine.SerializeField]
		aeNGUILabelExtend m_skillNameText = null;
		[UnityEngine.SerializeField]
		aeNGUILabelExtend m_skillDetailText = null;
		
		[UnityEngine.SerializeField]
		UnityEngine.GameObject m_iconParentObj = null;

		[UnityEngine.SerializeField]
		UnityEngine.GameObject m_abilityIconR = null;
		[UnityEngine.SerializeField]
		UnityEngine.GameObject m_abilityIconSR = null;
		[UnityEngine.SerializeField]
		UnityEngine.GameObject m_abilityIconSSR = null;
		
		/// <summary>
		/// Receives the unit info and the current step each time m_consumeGoldIndex changes.
		/// </summary>
		[UnityEngine.SerializeField]
		AppMenuCTAParameterComponent m_parameterParentObj = null;
		
		/// <summary>
		/// Show the chance of each success tier, filled by InitSuccessRate in lottery-entry order.
		/// </summary>
		[UnityEngine.SerializeField]
		aeNGUILabelExtend m_successObj = null;
		[UnityEngine.SerializeField]
		aeNGUILabelExtend m_greatSuccessObj = null;
		[UnityEngine.SerializeField]
		aeNGUILabelExtend m_superGreatSuccessObj = null;
		
        /// <summary>
        /// Slider over the spend steps; its step count is list_r.Count - 1, so positions map to
        /// m_consumeGoldIndex values 1 to SLIDER_STEP + 1.
        /// </summary>
        [UnityEngine.SerializeField]
        AppUISlider m_sliderObj = null;
		
		[UnityEngine.SerializeField]
		UnityEngine.GameObject m_gaugeParentObj = null;
		
		[UnityEngine.SerializeField]
		aeNGUISpriteExtend m_bottomBgObj = null;
		[UnityEngine.SerializeField]
		aeNGUISpriteExtend m_bottomFrameObj = null;
		
		[UnityEngine.SerializeField]
		UnityEngine.GameObject m_toAbilityParentObj = null;

		sSettingInfo m_settingInfo;
		
		sUnitDetailInfo m_unitInfo;
		/// <summary>
		/// Candidate abilities, created in Initialize and nulled in Release; methods that read its
		/// Length assume Initialize has run.
		/// </summary>
		sAbilityDetailInfo[] m_abilityInfo;
		
		/// <summary>
		/// Original size of the skill description label, captured on the first InitSkillPanel call;
		/// float.MinValue means it has not been captured yet.
		/// </summary>
		UnityEngine.Vector2 m_skill_label_size = new UnityEngine.Vector2(float.MinValue, float.MinValue);

		int m_isFirstInit = 0;
		/// <summary>
		/// 1-based spend step, kept between 1 and SLIDER_STEP + 1 by the plus and minus buttons;
		/// the actual amount is GetToAbilityConsumeGold(unit, index - 1). Initialize resets it to
		/// 1.
		/// </summary>
		int m_consumeGoldIndex = 0;

		/// <summary>
		/// Copy of the unit taken just before the request is sent, used as the before side of the
		/// result direction.
		/// </summary>
		AppUnitUserData m_prevUnit = null;
		/// <summary>
		/// Ability built from the server reply, shown as the after side of the direction and then
		/// handed to the auto-enhance gimmick.
		/// </summary>
		AppAbilityUserData m_getAbility = null;

		AppModuleGimmickAutoEnhance m_auto_enhance = null;

		/// <summary>
		/// Kept after the reply because OnDataTransmissionComp reads the added ability from it;
		/// disposed in Release.
		/// </summary>
		AppConvertToAbilityRequest m_request = null;

		void Start()
		{
		}
		
		/// <summary>
		/// Pending requests are handled first each frame. Only AutoEnhanceAction does per-frame
		/// work; the other wait states are ended by callbacks.
		/// </summary>
		void Update()
		{
			UpdateRequest();
			
			switch((eStatusID)m_rno0)
			{
				case eStatusID.WaitSendTransmission:
					
					break;
				case eStatusID.WaitDirection:
					
					break;
				case eStatusID.AutoEnhanceAction:
					
					// Polls the gimmick started in OnDirectionEnd. When it ends, the menu follows
					// the same finish as OnDirectionEnd's fallback: back to Standby, hide the root
					// panel, report to endPrg.
					if(m_auto_enhance.IsPlayEnd())
					{
						SetRno((int)eStatusID.Standby);
						SetMenuStatusID(eMenuStatusID.Standby);
						
						SetDefault();
						
						if(m_settingInfo.endPrg != null)
						{
							m_settingInfo.endPrg(this);
						}
					}
					
					break;
			}
		}
		
		public override void OnDestroy()
		{
			base.OnDestroy();
		}
		
		/// <summary>
		/// Undoes setup: the button and counter groups from InitFirst, the request and gimmick from
		/// a conversion, the data from Initialize, and the back-button handler. Afterwards
		/// InitFirst can run again, because m_rno0 is Invalid and m_isInitialized is false.
		/// </summary>
		public void Release()
		{
			// 初期化フラグ
			m_isInitialized = false;
			
			SetRno((int)eStatusID.Invalid);
			SetMenuStatusID(eMenuStatusID.Invalid);
			
			m_prevUnit = null;
			m_getAbility = null;
			
			DeleteButtonEventGroup();
			
			if(AppCounterReport.Instance().IsExistGroup(REQUEST_NAME))
			{
				AppCounterReport.Instance().DeleteGroup(REQUEST_NAME);
			}
			
			if(m_request != null){
				m_request.Dispose();
				
				m_request = null;
			}
			
			if(m_auto_enhance != null){
				m_auto_enhance.Dispose();
				
				m_auto_enhance = null;
			}
			
			// Each ability entry disposes its master data before the array is dropped.
			m_unitInfo.Clear();
			if(m_abilityInfo != null)
			{
				for(int ii = 0;ii < m_abilityInfo.Length;ii++)
				{
					m_abilityInfo[ii].Clear();
				}
				m_abilityInfo = null;
			}
			
			m_settingInfo.Clear();
			
			GlobalMenu.AppGlobalMenu.ReleaseBackButtonEvent(OnSelBackButton);
			
			// IsExistInstance is checked first, so GetInstance is only called on an existing
			// instance.
			if(AppModuleGimmickModifyAbilityComponent.IsExistInstance()){
				AppModuleGimmickModifyAbilityComponent.GetInstance().Release();
			}
			
			if(AppModuleGimmickAutoEnhanceComponent.IsExistInstance()){
				AppModuleGimmickAutoEnhanceComponent.GetInstance().Release();
			}
		}
		
		/// <summary>
		/// Consumes every queued request for REQUEST_NAME; the same info struct is reused and
		/// refilled by each Get call.
		/// </summary>
		void UpdateRequest()
		{
			AppRequestInfoFactory.stRequestInfo info = new AppRequestInfoFactory.stRequestInfo();
			while(AppRequestInfo.Instance().Get(REQUEST_NAME, ref info))
			{
				eRequestID reqType = (eRequestID)info.detail.req_id;
			
				switch(reqType)
				{
				case eRequestID.InitFirst:
				
					this.InitFirst(info.detail.data);
					
					break;
				case eRequestID.Initialize:
					
					this.Initialize(info.detail.data);
					
					break;
				case eRequestID.BackMenu:
					
					break;
				}
			}
		}
		
		/// <summary>
		/// Entry point for the InitFirst request. data must be a boxed sSettingInfo; a null or
		/// another type fails at the unboxing cast. It runs only once, returning early if the menu
		/// is already initialized or not Invalid.
		/// </summary>
		public override void InitFirst(object data = null)
		{
			// 初期化済み
			if(m_isInitialized)
			{
				return;
			}
			
			if(m_rno0 != (int)eStatusID.Invalid)
			{
				return;
			}
			
			GlobalMenu.AppGlobalMenu.Instance().RegistBackButtonEvent(OnSelBackButton);
			
			this.InitButtonEventGroup();
			SetSliderCallbackUserAction();
			m_settingInfo.Set((sSettingInfo)data);
			
			// OnEndAssetsLoad is this group's completion callback; RequestAssets later adds one
			// count per asset load.
			AppCounterReport.Instance().CreateGroup(REQUEST_NAME, OnEndAssetsLoad, 0);

			// ルートパネルセットアップ
			if(!InitFirstRootMenu())
			{
				// Without a root panel the menu stays Invalid and standbyPrg is never called.
				return;
			}
			
			if(m_settingInfo.standbyPrg != null)
			{
				m_settingInfo.standbyPrg(this);
			}
			
			SetRno((int)eStatusID.Standby);
			SetMenuStatusID(eMenuStatusID.Standby);
		}
		
		bool InitFirstRootMenu()
		{
			if(m_rootPanelObj == null)
			{
				return false;
			}
			
			m_rootPanelObj.SetActive(false);
			
			return true;
		}
		
		/// <summary>
		/// Needs Standby, so InitFirst must have run first. data must be a boxed sUnitDetailInfo.
		/// Builds the candidate list and the slider, starts the asset loads and leaves the menu in
		/// WaitAssetsLoad; the panels are filled later by InitializeAssetsComp.
		/// </summary>
		public override void Initialize(object data = null, cCallbackInfo callback = null)
		{
			if(m_rno0 != (int)eStatusID.Standby)
			{
				return;
			}

			GlobalMenu.AppGlobalMenu.Instance().ShowPlayerInfo();
			GlobalMenu.AppGlobalMenu.Instance().ShowHelp(AppLocalize.GetInstance().GetMsg(809));
			GlobalMenu.AppGlobalMenu.Instance().ShowPhoneInfo();
			GlobalMenu.AppGlobalMenu.Instance().HideMainButton();
			
			m_unitInfo.Set((sUnitDetailInfo)data);
			
			m_unitInfo.unitInfo.unitData.DropUnitNew();
			
			m_isInitialized = true;
			
			// Each list is queried with the lottery ID at the unit's limit-break count and a
			// different last argument (0, 1, 2). Only their counts are used below: list_r sizes
			// the slider, and each count shows or hides its rarity row.
			List<AppToabilityLotteryParamMasterData> list_r = AppDataUtil.QueryToabilityLotteryParamMasterDataList(
				m_unitInfo.unitInfo.unitData.GetMasterData().GetToabilityLotteryIds()[m_unitInfo.unitInfo.unitData.GetLimitBreakNum()], -1, 0);
			List<AppToabilityLotteryParamMasterData> list_sr = AppDataUtil.QueryToabilityLotteryParamMasterDataList(
				m_unitInfo.unitInfo.unitData.GetMasterData().GetToabilityLotteryIds()[m_unitInfo.unitInfo.unitData.GetLimitBreakNum()], -1, 1);
			List<AppToabilityLotteryParamMasterData> list_ssr = AppDataUtil.QueryToabilityLotteryParamMasterDataList(
				m_unitInfo.unitInfo.unitData.GetMasterData().GetToabilityLotteryIds()[m_unitInfo.unitInfo.unitData.GetLimitBreakNum()], -1, 2);
			
			// Array length follows ToAbilityIds and does not depend on the three lottery lists.
			m_abilityInfo = new sAbilityDetailInfo[m_unitInfo.unitInfo.unitData.GetMasterData().GetToAbilityIds().Count];
			for(int ii = 0;ii < m_abilityInfo.Length;ii++)
			{
				AppAbilityMasterData master = AppDataUtil.QueryAbilityMasterData(m_unitInfo.unitInfo.unitData.GetMasterData().GetToAbilityIds()[ii]);
				m_abilityInfo[ii].abilityInfo = master;
			}
			
			m_consumeGoldIndex = 1;
			
			// One step per R lottery entry. For example, 5 entries give maxGauge 4, a 4-step
			// slider and spend indexes 1 to 5. With one entry or none, the slider is pinned,
			// dimmed to half brightness and the bottom panel is shortened.
			int maxGauge = list_r.Count - 1;
			if(maxGauge >= 1)
			{
				m_sliderObj.SLIDER_STEP = maxGauge;
				m_sliderObj.SetValueToRate(0.0f, 1.0f, 0.0f);
				m_sliderObj.LOW_RANGE = 0.0f;
				m_sliderObj.Initialize();
				((UIProgressBar)m_sliderObj.gameObject.GetComponent<UISlider>()).thumb.GetComponent<aeNGUISpriteExtend>().color = new UnityEngine.Color(1.0f, 1.0f, 1.0f, 1.0f);
				((UIProgressBar)m_sliderObj.gameObject.GetComponent<UISlider>()).foregroundWidget.color = new UnityEngine.Color(1.0f, 1.0f, 1.0f, 1.0f);
			}
			else
			{
				m_sliderObj.SLIDER_STEP = 0;
				m_sliderObj.SetValueToRate(0.0f, 1.0f, 1.0f);
				m_sliderObj.LOW_RANGE = 1.0f;
				m_sliderObj.Initialize();
				((UIProgressBar)m_sliderObj.gameObject.GetComponent<UISlider>()).thumb.GetComponent<aeNGUISpriteExtend>().color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 1.0f);
				((UIProgressBar)m_sliderObj.gameObject.GetComponent<UISlider>()).foregroundWidget.color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 1.0f);
			}
			
			// A rarity row whose lottery list is empty is hidden.
			m_abilityRObj.SetActive((list_r.Count > 0) ? true : false);
			m_abilitySRObj.SetActive((list_sr.Count > 0) ? true : false);
			m_abilitySSRObj.SetActive((list_ssr.Count > 0) ? true : false);
			
			InitBottomPanel((maxGauge >= 1) ? true : false);
			
			// RequestAssets moves to WaitAssetsLoad; input stays blocked until the Action state.
			RequestAssets();
			
			SetMenuStatusID(eMenuStatusID.Active);
			
			// The lists were only needed for their counts, so each entry is disposed here.
			for(int ii = 0;ii < list_r.Count;ii++)
			{
				AppDataUtil.DisposeData(list_r[ii]);
				list_r[ii] = null;
			}
			list_r.Clear();
			list_r = null;
			
			for(int ii = 0;ii < list_sr.Count;ii++)
			{
				AppDataUtil.DisposeData(list_sr[ii]);
				list_sr[ii] = null;
			}
			list_sr.Clear();
			list_sr = null;
			
			for(int ii = 0;ii < list_ssr.Count;ii++)
			{
				AppDataUtil.DisposeData(list_ssr[ii]);
				list_ssr[ii] = null;
			}
			list_ssr.Clear();
			list_ssr = null;
		}
		
		/// <summary>
		/// Called from OnEndAssetsLoad once every load has reported. The skill panel starts on the
		/// first candidate, the root panel is shown only after all panels are filled, and input
		/// opens in Action.
		/// </summary>
		void InitializeAssetsComp()
		{
			this.InitIconPanel();
			this.InitAbilityIconPanel();
			
			if(m_abilityInfo.Length > 0)
			{
				this.InitSkillPanel(m_abilityInfo[0].abilityInfo);
			}
			
			this.InitParameterPanel();
			this.InitButtonActive();
			this.InitSuccessRate();
			
			m_rootPanelObj.SetActive(true);
			
			SetRno((int)eStatusID.Action);
		}
		
		/// <summary>
		/// Switches the bottom area between two layouts. With a gauge, the controls sit at y 0 and
		/// the background and frame are 629 and 350 high. Without one, the controls move up by 130,
		/// both sprites lose 170, and the max button and gauge are hidden. Missing references are
		/// skipped, and the method always returns true.
		/// </summary>
		bool InitBottomPanel(bool is_need_gauge)
		{
			if(m_toAbilityParentObj != null)
			{
				if(is_need_gauge){
					m_toAbilityParentObj.SetLocalPosition(new UnityEngine.Vector3(0.0f, 0.0f, 0.0f));
				}
				else{
					m_toAbilityParentObj.SetLocalPosition(new UnityEngine.Vector3(0.0f, 130.0f, 0.0f));
				}
			}
			
			if(m_bottomBgObj != null)
			{
				if(is_need_gauge){
					m_bottomBgObj.height = 629;
				}
				else{
					m_bottomBgObj.height = 459;
				}
			}
			
			if(m_bottomFrameObj != null)
			{
				if(is_need_gauge){
					m_bottomFrameObj.height = 350;
				}
				else{
					m_bottomFrameObj.height = 180;
				}
			}
			
			if(m_plusMaxBtn != null)
			{
				if(is_need_gauge){
					m_plusMaxBtn.SetActive(true);
				}
				else{
					m_plusMaxBtn.SetActive(false);
				}
			}
			
			if(m_gaugeParentObj != null)
			{
				if(is_need_gauge){
					m_gaugeParentObj.SetActive(true);
				}
				else{
					m_gaugeParentObj.SetActive(false);
				}
			}
			
			return true;
		}
		
		/// <summary>
		/// Builds the unit face icon from the icon asset loaded in RequestAssets; returns false if
		/// the object, its component or InitItem fails.
		/// </summary>
		bool InitIconPanel()
		{
			if(m_iconParentObj == null)
			{
				return false;
			}
			
			var parent = m_iconParentObj.GetComponent<AppMenuUnitFaceIcon>();
			if(parent == null)
			{
				return false;
			}
			
			AppMenuUnitFaceIcon.sSettingInfo item = new AppMenuUnitFaceIcon.sSettingInfo();
			item.unitInfo = m_unitInfo.unitInfo;
			item.iconObj = (UnityEngine.GameObject)m_unitInfo.iconAssetInfo.data;
			if(!parent.InitItem(item))
			{
				return false;
			}
			
			return true;
		}
		
		/// <summary>
		/// Fills up to three ability icons from candidate slots 0, 1 and 2; a slot past the array
		/// length is left untouched. Each icon gets a new AppAbilityUserData built from the master
		/// ID. The first missing component or failed InitItem returns false and skips the remaining
		/// icons.
		/// </summary>
		bool InitAbilityIconPanel()
		{
			if(m_abilityIconR != null && m_abilityInfo.Length > 0)
			{
				var parent = m_abilityIconR.GetComponent<AppMenuAbilityIcon>();
				if(parent == null)
				{
					return false;
				}
				
				AppMenuAbilityIcon.sSettingInfo item = new AppMenuAbilityIcon.sSettingInfo();
				
				var info = new AppAbilityUserData();
				info.SetAbilityId(m_abilityInfo[0].abilityInfo.GetId());
				info.ReflectFromMasterData();
				
				item.abilityData = info;
				item.iconObj = (UnityEngine.GameObject)m_abilityInfo[0].assetInfo.data;
				
				if(!parent.InitItem(item))
				{
					return false;
				}
			}
			
			if(m_abilityIconSR != null && m_abilityInfo.Length > 1)
			{
				var parent = m_abilityIconSR.GetComponent<AppMenuAbilityIcon>();
				if(parent == null)
				{
					return false;
				}
				
				AppMenuAbilityIcon.sSettingInfo item = new AppMenuAbilityIcon.sSettingInfo();
				
				var info = new AppAbilityUserData();
				info.SetAbilityId(m_abilityInfo[1].abilityInfo.GetId());
				info.ReflectFromMasterData();
				
				item.abilityData = info;
				item.iconObj = (UnityEngine.GameObject)m_abilityInfo[1].assetInfo.data;
				
				if(!parent.InitItem(item))
				{
					return false;
				}
			}
			
			if(m_abilityIconSSR != null && m_abilityInfo.Length > 2)
			{
				var parent = m_abilityIconSSR.GetComponent<AppMenuAbilityIcon>();
				if(parent == null)
				{
					return false;
				}
				
				AppMenuAbilityIcon.sSettingInfo item = new AppMenuAbilityIcon.sSettingInfo();
				
				var info = new AppAbilityUserData();
				info.SetAbilityId(m_abilityInfo[2].abilityInfo.GetId());
				info.ReflectFromMasterData();
				
				item.abilityData = info;
				item.iconObj = (UnityEngine.GameObject)m_abilityInfo[2].assetInfo.data;
				
				if(!parent.InitItem(item))
				{
					return false;
				}
			}
			
			return true;
		}
		
		bool InitParameterPanel()
		{
			if(m_parameterParentObj == null)
			{
				return false;
			}
			
			// The panel recomputes its figures from the unit and the 1-based step on every call.
			AppMenuUnitParameterBase.sSettingInfo info = new AppMenuUnitParameterBase.sSettingInfo();
			info.unitInfo = m_unitInfo.unitInfo;
			
			m_parameterParentObj.InitParameter(info, m_consumeGoldIndex);
			
			return true;
		}
		
		/// <summary>
		/// Shows the name and description of the ability's skill. The description label is reset to
		/// its first-seen size before TextAdjust, so sizing done for one ability does not carry
		/// over to the next.
		/// </summary>
		bool InitSkillPanel(AppAbilityMasterData data)
		{
			var skill = AppDataUtil.QuerySkillMasterData(data.GetSkillId());
			
			m_skillNameText.text = skill.GetName();
			m_skillNameText.SetDimensions();
			
			if(m_skill_label_size.x == float.MinValue)
			{
				m_skill_label_size = new UnityEngine.Vector2(m_skillDetailText.width, m_skillDetailText.height);
			}
			
			m_skillDetailText.width = (int)m_skill_label_size.x;
			m_skillDetailText.height = (int)m_skill_label_size.y;
			
			
			// If the helper is missing, the name has already been updated but the description
			// keeps its previous text.
			var adjuster = m_skillDetailText.GetComponent<AppModuleTextAdjustHelper>();
			if(adjuster == null)
			{
				return false;
			}
			
			m_skillDetailText.text = adjuster.TextAdjust(m_skillDetailText, AppModuleSkillHelper.GetDescription(skill));
			
			AppDataUtil.DisposeData(skill);
			
			return true;
		}
		
		/// <summary>
		/// Recomputes the enabled state and colour of every button from m_consumeGoldIndex. Plus is
		/// on below SLIDER_STEP + 1, minus above 1, max whenever the index differs from the helper
		/// maximum, confirm while that maximum is at least the index, and each detail button when
		/// its slot exists. Example: SLIDER_STEP 4, max 3, index 3 gives plus on, minus on, max
		/// off, confirm on; index 4 turns confirm off and max on.
		/// </summary>
		void InitButtonActive()
		{
			bool is_plus = false;
			bool is_plus_max = false;
			bool is_minus = false;
			bool is_to_ability = false;
			bool is_detail_r = false;
			bool is_detail_sr = false;
			bool is_detail_ssr = false;
			
			if(m_plusBtn != null && m_consumeGoldIndex < m_sliderObj.SLIDER_STEP + 1)
			{
				is_plus = true;
			}
			
			if(m_plusMaxBtn != null)
			{
				int max = 0;
				// The result is on the same 1-based scale as m_consumeGoldIndex, since the max
				// button writes it directly into the index.
				AppModuleCalcExpAndGoldHelper.GetToAbilityMaxConsumeGold(m_unitInfo.unitInfo.unitData, ref max);
				
				if(m_consumeGoldIndex != max)
				{
					is_plus_max = true;
				}
			}
			
			if(m_minusBtn != null && m_consumeGoldIndex > 1)
			{
				is_minus = true;
			}
			
			if(m_changeToAbilityBtn != null)
			{
				int max = 0;
				AppModuleCalcExpAndGoldHelper.GetToAbilityMaxConsumeGold(m_unitInfo.unitInfo.unitData, ref max);
				
				if(max >= m_consumeGoldIndex)
				{
					is_to_ability = true;
				}
			}
			
			if(m_detailRBtn != null && m_abilityInfo.Length > 0)
			{
				is_detail_r = true;
			}
			
			if(m_detailSRBtn != null && m_abilityInfo.Length > 1)
			{
				is_detail_sr = true;
			}
			
			if(m_detailSSRBtn != null && m_abilityInfo.Length > 2)
			{
				is_detail_ssr = true;
			}
			
			AppModuleSpriteHelper.SetButtonActive(m_plusBtn.GetSprite(0).gameObject, is_plus);
			if(!is_plus)
			{
				m_plusBtn.SetButtonModeColor(AppButtonStyleComponent.eButtonMode.Negative, false);
			}
			else
			{
				m_plusBtn.SetButtonModeColor(AppButtonStyleComponent.eButtonMode.Positive, false);
			}
			
			AppModuleSpriteHelper.SetButtonActive(m_minusBtn.GetSprite(0).gameObject, is_minus);
			if(!is_minus)
			{
				m_minusBtn.SetButtonModeColor(AppButtonStyleComponent.eButtonMode.Negative, false);
			}
			else
			{
				m_minusBtn.SetButtonModeColor(AppButtonStyleComponent.eButtonMode.Positive, false);
			}
			
			AppModuleSpriteHelper.SetButtonActive(m_plusMaxBtn.GetSprite(0).gameObject, is_plus_max);
			if(!is_plus_max)
			{
				m_plusMaxBtn.SetButtonModeColor(AppButtonStyleComponent.eButtonMode.Negative, false);
			}
			else
			{
				m_plusMaxBtn.SetButtonModeColor(AppButtonStyleComponent.eButtonMode.Positive, false);
			}
			
			AppModuleSpriteHelper.SetButtonActive(m_changeToAbilityBtn.GetSprite(0).gameObject, is_to_ability);
			if(!is_to_ability)
			{
				m_changeToAbilityBtn.SetButtonModeColor(AppButtonStyleComponent.eButtonMode.Negative, false);
			}
			else
			{
				m_changeToAbilityBtn.SetButtonModeColor(AppButtonStyleComponent.eButtonMode.Positive, false);
			}
			
			AppModuleSpriteHelper.SetButtonActive(m_detailRBtn.GetSprite(0).gameObject, is_detail_r);
			if(!is_detail_r)
			{
				m_detailRBtn.SetButtonModeColor(AppButtonStyleComponent.eButtonMode.Negative, false);
			}
			else
			{
				m_detailRBtn.SetButtonModeColor(AppButtonStyleComponent.eButtonMode.Positive, false);
			}
			
			AppModuleSpriteHelper.SetButtonActive(m_detailSRBtn.GetSprite(0).gameObject, is_detail_sr);
			if(!is_detail_sr)
			{
				m_detailSRBtn.SetButtonModeColor(AppButtonStyleComponent.eButtonMode.Negative, false);
			}
			else
			{
				m_detailSRBtn.SetButtonModeColor(AppButtonStyleComponent.eButtonMode.Positive, false);
			}
			
			AppModuleSpriteHelper.SetButtonActive(m_detailSSRBtn.GetSprite(0).gameObject, is_detail_ssr);
			if(!is_detail_ssr)
			{
				m_detailSSRBtn.SetButtonModeColor(AppButtonStyleComponent.eButtonMode.Negative, false);
			}
			else
			{
				m_detailSSRBtn.SetButtonModeColor(AppButtonStyleComponent.eButtonMode.Positive, false);
			}
		}
		
		/// <summary>
		/// Shows the chance of each success tier for the current spend. Lottery entries for the
		/// limit-break lottery ID and the amount at index - 1 are summed by weight, and each of the
		/// first three becomes round(weight / sum * 100). Example: weights 70, 25, 5 give 70, 25
		/// and 5; weights 1 and 2 give 33, 67, and 0 for the missing third. A rate of 100 or more
		/// uses the OVER colour.
		/// </summary>
		void InitSuccessRate()
		{
			if(m_successObj == null)
			{
				return;
			}
			if(m_greatSuccessObj == null)
			{
				return;
			}
			if(m_superGreatSuccessObj == null)
			{
				return;
			}
			
			var list = AppDataUtil.QueryToabilityLotteryParamMasterDataList(
				m_unitInfo.unitInfo.unitData.GetMasterData().GetToabilityLotteryIds()[m_unitInfo.unitInfo.unitData.GetLimitBreakNum()], AppModuleCalcExpAndGoldHelper.GetToAbilityConsumeGold(m_unitInfo.unitInfo.unitData, m_consumeGoldIndex - 1), -1);
			float sum = 0.0f;
			for(int ii = 0;ii < list.Count;ii++){
				sum += list[ii].GetWeight();
			}
			
			if(list.Count > 0)
			{
				int rate = UnityEngine.Mathf.RoundToInt((list[0].GetWeight() / sum) * 100.0f);
				m_successObj.text = rate + AppLocalize.GetInstance().GetMsg(131);
				if(rate >= 100)
				{
					m_successObj.color = m_successObj.GetComponent<AppMenuParameterColorComponent>().OVER.base_color;
				}
				else
				{
					m_successObj.color = m_successObj.GetComponent<AppMenuParameterColorComponent>().DEFAULT.base_color;
				}
				m_successObj.SetDimensions();
			}
			else
			{
				// With no entries, every label reads 0 and keeps its previous colour.
				m_successObj.text = 0 + AppLocalize.GetInstance().GetMsg(131);
				m_successObj.SetDimensions();
			}
			
			if(list.Count > 1)
			{
				int rate = UnityEngine.Mathf.RoundToInt((list[1].GetWeight() / sum) * 100.0f);
				m_greatSuccessObj.text = rate + AppLocalize.GetInstance().GetMsg(131);
				if(rate >= 100)
				{
					m_greatSuccessObj.color = m_greatSuccessObj.GetComponent<AppMenuParameterColorComponent>().OVER.base_color;
				}
				else
				{
					m_greatSuccessObj.color = m_greatSuccessObj.GetComponent<AppMenuParameterColorComponent>().DEFAULT.base_color;
				}
				m_greatSuccessObj.SetDimensions();
			}
			else
			{
				m_greatSuccessObj.text = 0 + AppLocalize.GetInstance().GetMsg(131);
				m_greatSuccessObj.SetDimensions();
			}
			
			if(list.Count > 2)
			{
				int rate = UnityEngine.Mathf.RoundToInt((list[2].GetWeight() / sum) * 100.0f);
				m_superGreatSuccessObj.text = rate + AppLocalize.GetInstance().GetMsg(131);
				if(rate >= 100)
				{
					m_superGreatSuccessObj.color = m_superGreatSuccessObj.GetComponent<AppMenuParameterColorComponent>().OVER.base_color;
				}
				else
				{
					m_superGreatSuccessObj.color = m_superGreatSuccessObj.GetComponent<AppMenuParameterColorComponent>().DEFAULT.base_color;
				}
				m_superGreatSuccessObj.SetDimensions();
			}
			else
			{
				m_superGreatSuccessObj.text = 0 + AppLocalize.GetInstance().GetMsg(131);
				m_superGreatSuccessObj.SetDimensions();
			}
			
			// The queried entries are disposed once the rates are shown.
			for(int ii = 0;ii < list.Count;ii++)
			{
				AppDataUtil.DisposeData(list[ii]);
				list[ii] = null;
			}
			list.Clear();
			list = null;
		}
		
		/// <summary>
		/// The group is created only if its priority is not registered yet; the buttons are then
		/// registered under it.
		/// </summary>
		void InitButtonEventGroup()
		{
			if(!AppButtonEventManager.Instance().IsRegistGroupPri((int)AppBtnEventGpPri.ePri.ChangeToAbilityMenu))
			{
				AppButtonEventManager.Instance().CreateGroup((int)AppBtnEventGpPri.ePri.ChangeToAbilityMenu, OnSelectButton, OnLongPressButton, 0.6f);
			}
			
			if(m_changeToAbilityBtn != null)
			{
				AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.ChangeToAbilityMenu, (int)eButtonID.ChangeToAbility, m_changeToAbilityBtn.GetGameObject());
			}
			
			if(m_plusBtn != null)
			{
				AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.ChangeToAbilityMenu, (int)eButtonID.Plus, m_plusBtn.GetGameObject());
			}
			
			if(m_plusMaxBtn != null)
			{
				AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.ChangeToAbilityMenu, (int)eButtonID.PlusMax, m_plusMaxBtn.GetGameObject());
			}
			
			if(m_minusBtn != null)
			{
				AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.ChangeToAbilityMenu, (int)eButtonID.Minus, m_minusBtn.GetGameObject());
			}
			
			if(m_iconParentObj != null)
			{
				AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.ChangeToAbilityMenu, (int)eButtonID.Character, m_iconParentObj);
			}
			
			if(m_detailRBtn != null)
			{
				AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.ChangeToAbilityMenu, (int)eButtonID.AbilityRDetail, m_detailRBtn.GetGameObject());
			}
			
			if(m_detailSRBtn != null)
			{
				AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.ChangeToAbilityMenu, (int)eButtonID.AbilitySRDetail, m_detailSRBtn.GetGameObject());
			}
			
			if(m_detailSSRBtn != null)
			{
				AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.ChangeToAbilityMenu, (int)eButtonID.AbilitySSRDetail, m_detailSSRBtn.GetGameObject());
			}
			
			if(m_abilityIconR != null)
			{
				AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.ChangeToAbilityMenu, (int)eButtonID.AbilityR, m_abilityIconR);
			}
			
			if(m_abilityIconSR != null)
			{
				AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.ChangeToAbilityMenu, (int)eButtonID.AbilitySR, m_abilityIconSR);
			}
			
			if(m_abilityIconSSR != null)
			{
				AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.ChangeToAbilityMenu, (int)eButtonID.AbilitySSR, m_abilityIconSSR);
			}
		}
		
		/// <summary>
		/// Normal slider handler, installed in InitFirst and restored after each programmatic
		/// slider move.
		/// </summary>
		void SetSliderCallbackUserAction()
		{
			m_sliderObj.ON_CHANGE.Clear();
			m_sliderObj.ON_CHANGE.Add(new EventDelegate(OnSliderChangeValue));
		}
		
		/// <summary>
		/// Installs the empty handler so that a programmatic SetValueToRate does not run
		/// OnSliderChangeValue, which would recompute m_consumeGoldIndex from the slider position.
		/// </summary>
		void SetSliderCallbackDirectValue()
		{
			m_sliderObj.ON_CHANGE.Clear();
			m_sliderObj.ON_CHANGE.Add(new EventDelegate(OnSliderChangeDirectValue));
		}
		
		void DeleteButtonEventGroup()
		{
			AppButtonEventManager.Instance().DeleteGroup((int)AppBtnEventGpPri.ePri.ChangeToAbilityMenu);
		}
		
		/// <summary>
		/// Maps the slider position onto 1 to SLIDER_STEP + 1 and truncates with the int cast, so a
		/// reading of 2.999 becomes index 2. It then refreshes the parameters, odds and buttons.
		/// </summary>
		void OnSliderChangeValue()
		{
			if(m_rno0 != (int)eStatusID.Action)
			{
				return;
			}
			
			// ロードが終わっていない
			if(m_parameterParentObj == null)
			{
				return;
			}
			
			float number = 0;
			
			m_sliderObj.GetRateToValue(1.0f, m_sliderObj.SLIDER_STEP + 1, ref number);

			m_consumeGoldIndex = (int)number;
			
			this.InitParameterPanel();
			this.InitSuccessRate();
			this.InitButtonActive();
		}
		
		void OnSliderChangeDirectValue()
		{
			
		}

		/// <summary>
		/// Dispatches taps by comparing the tapped GameObject with each button in turn. Plus, minus
		/// and max change the index, move the slider with its callback swapped out, and refresh the
		/// panels. An ability icon or detail button shows that candidate's skill, and the confirm
		/// button opens a popup.
		/// </summary>
		void OnSelectButton(UnityEngine.GameObject button)
		{
			// ロードが終わっていない
			if(m_parameterParentObj == null)
			{
				return;
			}
			
			if(button == null)
			{
				return;
			}
			
			if(m_rno0 != (int)eStatusID.Action)
			{
				return;
			}
			
			if(m_plusBtn.GetGameObject().Equals(button))
			{
				m_consumeGoldIndex++;
				// Clamp example: with SLIDER_STEP 4, a plus at index 5 stays at 5.
				if(m_consumeGoldIndex > m_sliderObj.SLIDER_STEP + 1)
				{
					m_consumeGoldIndex = m_sliderObj.SLIDER_STEP + 1;
				}
				
				SetSliderCallbackDirectValue();
				m_sliderObj.SetValueToRate(1.0f, m_sliderObj.SLIDER_STEP + 1, m_consumeGoldIndex);
				SetSliderCallbackUserAction();
				
				this.InitButtonActive();
				this.InitSuccessRate();
				this.InitParameterPanel();
			}
			else if(m_minusBtn.GetGameObject().Equals(button))
			{
				m_consumeGoldIndex--;
				if(m_consumeGoldIndex < 1)
				{
					m_consumeGoldIndex = 1;
				}
				
				SetSliderCallbackDirectValue();
				m_sliderObj.SetValueToRate(1.0f, m_sliderObj.SLIDER_STEP + 1, m_consumeGoldIndex);
				SetSliderCallbackUserAction();
				
				this.InitButtonActive();
				this.InitSuccessRate();
				this.InitParameterPanel();
			}
			else if(m_plusMaxBtn.GetGameObject().Equals(button))
			{
				// The helper writes the index directly, and the slider is then moved to match it.
				AppModuleCalcExpAndGoldHelper.GetToAbilityMaxConsumeGold(m_unitInfo.unitInfo.unitData, ref m_consumeGoldIndex);
				
				SetSliderCallbackDirectValue();
				m_sliderObj.SetValueToRate(1.0f, m_sliderObj.SLIDER_STEP + 1, m_consumeGoldIndex);
				SetSliderCallbackUserAction();
				
				this.InitButtonActive();
				this.InitSuccessRate();
				this.InitParameterPanel();
			}
			else if(m_detailRBtn.GetGameObject().Equals(button) || m_abilityIconR.Equals(button))
			{
				if(m_abilityInfo.Length > 0)
				{
					this.InitSkillPanel(m_abilityInfo[0].abilityInfo);
				}
				
				this.InitButtonActive();
			}
			else if(m_detailSRBtn.GetGameObject().Equals(button) || m_abilityIconSR.Equals(button))
			{
				if(m_abilityInfo.Length > 1)
				{
					this.InitSkillPanel(m_abilityInfo[1].abilityInfo);
				}
				
				this.InitButtonActive();
			}
			else if(m_detailSSRBtn.GetGameObject().Equals(button) || m_abilityIconSSR.Equals(button))
			{
				if(m_abilityInfo.Length > 2)
				{
					this.InitSkillPanel(m_abilityInfo[2].abilityInfo);
				}
				
				this.InitButtonActive();
			}
			else if(m_changeToAbilityBtn.GetGameObject().Equals(button))
			{
				// Set before any popup, so only the popup handlers, which require PopUpAction,
				// accept the reply; all other input is blocked.
				SetRno((int)eStatusID.PopUpAction);
				
				// Favourite and deck-attached units are refused with a single OK popup, whose
				// button returns to Action through OnSelPopUpNo.
				if(m_unitInfo.unitInfo.unitData.GetFavFlg() == (int)AppDataConst.eFavFlg.Favorite)
				{
					AppMessageBox.ShowOK(string.Empty, AppLocalize.GetInstance().GetMsg(807), new AppMessageBox.stButton(OnSelPopUpNo, AppMessageBox.stButton.eType.OK),
						new AppMessageBox.stBoxState("ScaleStart", true));
				}
				else if(m_unitInfo.unitInfo.unitData.GetIsAttachedDeck())
				{
					AppMessageBox.ShowOK(string.Empty, AppLocalize.GetInstance().GetMsg(808), new AppMessageBox.stButton(OnSelPopUpNo, AppMessageBox.stButton.eType.OK),
						new AppMessageBox.stBoxState("ScaleStart", true));
				}
				else
				{
					// Otherwise a confirmation shows the unit icon and the amount at index - 1
					// formatted into the message; Yes goes to OnSelPopUpYes.
					var prefab = aeResource.Load<UnityEngine.GameObject>("Prefabs/UI/MessageBoxUnitItem", true);

					AppMenuUnitFaceIcon.sSettingInfo item = new AppMenuUnitFaceIcon.sSettingInfo();
					item.iconObj = (UnityEngine.GameObject)m_unitInfo.iconAssetInfo.data;
					item.unitInfo = m_unitInfo.unitInfo;
					prefab.GetComponent<AppMenuUnitFaceIcon>().InitItem(item);
					
					AppMessageBox.ShowWide(string.Empty, string.Format(AppLocalize.GetInstance().GetMsg(802), AppModuleCalcExpAndGoldHelper.GetToAbilityConsumeGold(m_unitInfo.unitInfo.unitData, m_consumeGoldIndex - 1)), new AppMessageBox.stButton[]{new AppMessageBox.stButton(OnSelPopUpYes, AppMessageBox.stButton.eType.Yes), new AppMessageBox.stButton(OnSelPopUpNo, AppMessageBox.stButton.eType.No)},
						new AppMessageBox.stBoxState("ScaleStart", true), prefab);
				}
			}
		}
		
		/// <summary>
		/// A long press on the character icon hides this menu, enters ActionDetail and asks the
		/// root component for the detail screen. OnSelBackDetail is passed as the back callback and
		/// reopens this menu.
		/// </summary>
		void OnLongPressButton(UnityEngine.GameObject button)
		{
			if(m_rno0 != (int)eStatusID.Action)
			{
				return;
			}

			if(button == null)
			{
				return;
			}
			
			// ロードが終わっていない
			if(m_parameterParentObj == null)
			{
				return;
			}
			
			if(m_iconParentObj.Equals(button))
			{
				var icon = button.GetComponent<AppMenuUnitFaceIcon>();
				if(icon != null)
				{
					SetActive(false);
					SetRno((int)eStatusID.ActionDetail);
					
					AppMenuChangeToAbilityRootComponent.sCharacterDetailInfo info = new AppMenuChangeToAbilityRootComponent.sCharacterDetailInfo();
					info.unit = icon.GetUnitInfo();
					info.callback = new cCallbackInfo();
					info.callback.onSelBackEnd = OnSelBackDetail;
					
					AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuChangeToAbilityRootComponent", (int)AppMenuChangeToAbilityRootComponent.eRequestID.TransCharacterDetail, info);
				}
			}
		}
		
		/// <summary>
		/// Hides the root panel only; state and data are left to the caller.
		/// </summary>
		public bool SetDefault()
		{
			if(m_rootPanelObj != null)
			{
				m_rootPanelObj.SetActive(false);
			}
			
			return true;
		}
		
		
		
		/// <summary>
		/// Back is only accepted in Action. It returns to Standby, shows the global main button
		/// that Initialize hid, and hands control to backEndPrg.
		/// </summary>
		void OnSelBackButton()
		{
			if((eStatusID)m_rno0 != eStatusID.Action)
			{
				return;
			}

			SetRno((int)eStatusID.Standby);
			SetMenuStatusID(eMenuStatusID.Standby);
			
			this.SetDefault();
			
			GlobalMenu.AppGlobalMenu.Instance().ShowMainButton();
			if(m_settingInfo.backEndPrg != null){
				m_settingInfo.backEndPrg(this);
			}
		}
		
		/// <summary>
		/// Repeats the global header setup from Initialize before reopening this menu in Action.
		/// </summary>
		void OnSelBackDetail(object data = null)
		{
			if((eStatusID)m_rno0 != eStatusID.ActionDetail)
			{
				return;
			}

			GlobalMenu.AppGlobalMenu.Instance().ShowPlayerInfo();
			GlobalMenu.AppGlobalMenu.Instance().ShowHelp(AppLocalize.GetInstance().GetMsg(809));
			GlobalMenu.AppGlobalMenu.Instance().ShowPhoneInfo();
			GlobalMenu.AppGlobalMenu.Instance().HideMainButton();
			
			SetActive(true);
			SetRno((int)eStatusID.Action);
		}

		void OnSelPopUpYes()
		{
			if(m_rno0 != (int)eStatusID.PopUpAction)
			{
				return;
			}
			
			// A second confirmation routes Yes through OnSelRePopUpYes, which sends the request,
			// and No back to Action.
			if(m_unitInfo.unitInfo.unitData.GetSetAbilityList().Count > 0)
			{
				// 能力をセットした状態肝煎りは本当に実行しますか？
				AppMessageBox.ShowConfirm(string.Empty, AppLocalize.GetInstance().GetMsg(810),
					new AppMessageBox.stButton(OnSelRePopUpYes, AppMessageBox.stButton.eType.Yes),
					new AppMessageBox.stButton(OnSelPopUpNo, AppMessageBox.stButton.eType.No),
					new AppMessageBox.stBoxState("ScaleStart", true));
			}
			else
			{
				RequestDataTransmission();
			}
		}
		
		/// <summary>
		/// Reached only from the second confirmation.
		/// </summary>
		void OnSelRePopUpYes()
		{
			if(m_rno0 != (int)eStatusID.PopUpAction)
			{
				return;
			}
			
			RequestDataTransmission();
		}
		
		/// <summary>
		/// Shared cancel and OK handler for the confirm flow; it reopens input.
		/// </summary>
		void OnSelPopUpNo()
		{
			if(m_rno0 != (int)eStatusID.PopUpAction)
			{
				return;
			}
			
			SetRno((int)eStatusID.Action);
			SetMenuStatusID(eMenuStatusID.Active);
		}
		
		/// <summary>
		/// Called when the modify-ability direction ends. Wraps the obtained ability as one item
		/// for the auto-enhance gimmick, using the unit asset's UIAtlas. If Prepare succeeds, the
		/// gimmick plays and Update waits for it; otherwise the menu finishes at once.
		/// </summary>
		void OnDirectionEnd()
		{
			if(m_auto_enhance == null){
				m_auto_enhance = new AppModuleGimmickAutoEnhance();
			}
			
			var list = new aeList<AppModuleGimmickAutoEnhance.stItemInfo>(32);
			AppModuleGimmickAutoEnhance.stItemInfo item = new AppModuleGimmickAutoEnhance.stItemInfo();
			item.item_atlas = ((UnityEngine.GameObject)m_unitInfo.assetInfo.data).GetComponent<UIAtlas>();
			item.item_id = m_getAbility.GetAbilityId();
			item.item_type = m_getAbility.GetMasterData().GetItemKind();
			list.Add(item);
			
			if(m_auto_enhance.Prepare(list, null)){
				m_auto_enhance.Play();
				
				SetRno((int)eStatusID.AutoEnhanceAction);
			} else {
				SetRno((int)eStatusID.Standby);
				SetMenuStatusID(eMenuStatusID.Standby);
						
				SetDefault();
						
				if(m_settingInfo.endPrg != null )
				{
					m_settingInfo.endPrg(this);
				}
			}
		}
		
		/// <summary>
		/// Same finishing sequence as in Update and OnDirectionEnd: Standby, hide the root panel,
		/// call endPrg.
		/// </summary>
		void OnAutoEnhanceEnd()
		{
			SetRno((int)eStatusID.Standby);
			SetMenuStatusID(eMenuStatusID.Standby);
						
			SetDefault();
						
			if(m_settingInfo.endPrg != null )
			{
				m_settingInfo.endPrg(this);
			}
		}
		
		/// <summary>
		/// Shows the Http front filter, which OnDataTransmissionComp hides, and enters
		/// WaitSendTransmission. The unit is copied before sending so the direction can compare it
		/// with the result. m_rno1 keeps the sequencer ID used to read the reply.
		/// </summary>
		void RequestDataTransmission()
		{
			GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);
			
			SetRno((int)eStatusID.WaitSendTransmission);
			
			m_request = new AppConvertToAbilityRequest();
			
			m_request.SetUserUnitId(m_unitInfo.unitInfo.unitData.GetUserUnitId());
			m_request.SetUseGoldNum(AppModuleCalcExpAndGoldHelper.GetToAbilityConsumeGold(m_unitInfo.unitInfo.unitData, m_consumeGoldIndex - 1));
			
			m_prevUnit = null;
			m_prevUnit = new AppUnitUserData();
			m_prevUnit.CopyFrom(m_unitInfo.unitInfo.unitData);
			
			m_rno1 = AppMenuReqHttpSequencer.Instance().Request(m_request, AppHttpSequencer.eSequenceType.Default, OnDataTransmissionComp, true);
		}
		
		/// <summary>
		/// Handles the conversion reply. On error, the title-return code goes straight to the
		/// title; E0450 and E0451 show a message and then go to the title; E0461 and E0708 show a
		/// message and return to Action; any other code shows a generic message and goes to the
		/// title. On success, the result direction is prepared with the unit before and the new
		/// ability after.
		/// </summary>
		void OnDataTransmissionComp()
		{
			GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);
			
			AppMenuReqHttpSequencer.sReqInfo httpData;
			
			AppMenuReqHttpSequencer.Instance().GetRequestInfo(m_rno1, out httpData);
			
			if(httpData.httpInfo.httpSeq.IsError())
			{
				if(CheckCommonErrorCode(httpData))
				{
					return;
				}
				
				if(httpData.httpInfo.httpSeq.GetErrCode() == aeHttpResult.eCode.E0450.ToString())
				{
					AppMessageBox.ShowOK(string.Empty, string.Format(AppLocalize.GetInstance().GetMsg(713), httpData.httpInfo.httpSeq.GetErrCode()), new AppMessageBox.stButton(CommonErrorPopUpSelOK, AppMessageBox.stButton.eType.OK),
						new AppMessageBox.stBoxState("ScaleStart", true));
				}
				else if(httpData.httpInfo.httpSeq.GetErrCode() == aeHttpResult.eCode.E0451.ToString())
				{
					AppMessageBox.ShowOK(string.Empty, string.Format(AppLocalize.GetInstance().GetMsg(712), httpData.httpInfo.httpSeq.GetErrCode()), new AppMessageBox.stButton(CommonErrorPopUpSelOK, AppMessageBox.stButton.eType.OK),
						new AppMessageBox.stBoxState("ScaleStart", true));
				}
				else if(httpData.httpInfo.httpSeq.GetErrCode() == aeHttpResult.eCode.E0461.ToString())
				{
					AppMessageBox.ShowOK(string.Empty, string.Format(AppLocalize.GetInstance().GetMsg(807), httpData.httpInfo.httpSeq.GetErrCode()), new AppMessageBox.stButton(NormalProcessing, AppMessageBox.stButton.eType.OK),
						new AppMessageBox.stBoxState("ScaleStart", true));
				}
				else if(httpData.httpInfo.httpSeq.GetErrCode() == aeHttpResult.eCode.E0708.ToString())
				{
					AppMessageBox.ShowOK(string.Empty, string.Format(AppLocalize.GetInstance().GetMsg(1626), httpData.httpInfo.httpSeq.GetErrCode()), new AppMessageBox.stButton(NormalProcessing, AppMessageBox.stButton.eType.OK),
						new AppMessageBox.stBoxState("ScaleStart", true));
				}
				else{
					CommonErrorPopUp(httpData);
				}
			}
			else
			{
				GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Normal);
				
				SetRno((int)eStatusID.WaitDirection);
				
				m_rootPanelObj.SetActive(false);
				
				AppModuleGimmickModifyAbilityComponent.stModifyAbilityInfo info = new AppModuleGimmickModifyAbilityComponent.stModifyAbilityInfo();
				{
					// Maps the new ability's rarity to the direction mode: R to 1, SR to 2, SSR to
					// 3; any other rarity leaves 0.
					int mode = 0;
					switch(m_request.GetAddedUserAbility().GetMasterData().GetRarity())
					{
						case (int)AppDataConst.eRarity.R:
							mode = 1;	// AfterR
							break;
						case (int)AppDataConst.eRarity.SR:
							mode = 2;	// AfterSR
							break;
						case (int)AppDataConst.eRarity.SSR:
							mode = 3;	// AfterSSR
							break;
					}
					info.mode = mode;
				}
				// Same amount as sent in the request, recomputed from the unchanged index.
				info.use_diamond_num = AppModuleCalcExpAndGoldHelper.GetToAbilityConsumeGold(m_unitInfo.unitInfo.unitData, m_consumeGoldIndex - 1);
				info.func_end = OnDirectionEnd;
				info.atlas = ((UnityEngine.GameObject)m_unitInfo.assetInfo.data).GetComponent<UIAtlas>();
				info.before_data = m_prevUnit;
				m_getAbility = new AppAbilityUserData();
				m_getAbility.SetAbilityId(m_request.GetAddedUserAbility().GetAbilityId());
				m_getAbility.ReflectFromMasterData();
				info.after_data = m_getAbility;
				// The gimmick calls OnDirectionEnd through func_end when the direction finishes.
				AppModuleGimmickModifyAbilityComponent.GetInstance().Prepare(info);
			}
		}
		
		/// <summary>
		/// Returns true only for the title-return code, after starting the room change, so the
		/// caller stops there.
		/// </summary>
		bool CheckCommonErrorCode(AppMenuReqHttpSequencer.sReqInfo data)
		{
			if(data.httpInfo.httpSeq.GetErrCode() == aeHttpResult.eCode.INNER_RES_TO_TITLE.ToString())
			{
				aeRoomManager.GetInstance().ChangeRoom(AppRoomManager.CONNECTOR_ID_TO_TITLE);
				return true;
			}
			
			return false;
		}
		
		void CommonErrorPopUp(AppMenuReqHttpSequencer.sReqInfo data)
		{
			AppMessageBox.ShowOK(string.Empty, string.Format(AppLocalize.GetInstance().GetMsg(1901), data.httpInfo.httpSeq.GetErrCode()), new AppMessageBox.stButton(CommonErrorPopUpSelOK, AppMessageBox.stButton.eType.OK),
				new AppMessageBox.stBoxState("ScaleStart", true));
		}

		/// <summary>
		/// OK handler for fatal errors: hides the Normal filter and returns to the title.
		/// </summary>
		void CommonErrorPopUpSelOK()
		{
			GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Normal);

			aeRoomManager.GetInstance().ChangeRoom(AppRoomManager.CONNECTOR_ID_TO_TITLE);
		}

		/// <summary>
		/// OK handler for recoverable errors: hides the Http filter and lets the user keep using
		/// the menu in Action.
		/// </summary>
		void NormalProcessing()
		{
			GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);
			
			SetRno((int)eStatusID.Action);
		}

		/// <summary>
		/// Starts 2 + m_abilityInfo.Length loads: the unit asset, its icon and one icon per
		/// candidate, all reporting to OnFaceIconLoadEnd. Each Add comes right before its request,
		/// so the count never lags behind the loads already started. The Normal filter shown here
		/// is hidden in OnEndAssetsLoad.
		/// </summary>
		void RequestAssets()
		{
			GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFrontFilterFlgID.Normal);
			
			AppCounterReport.Instance().SetNotReport(REQUEST_NAME, true);
			
			AppCounterReport.Instance().Add(REQUEST_NAME);
			m_unitInfo.assetInfo.handle = AppAssetBundleManager.RequestUnit<UnityEngine.GameObject>(m_unitInfo.unitInfo.unitData.GetMasterData(), OnFaceIconLoadEnd<UnityEngine.GameObject>, false, false);
			AppCounterReport.Instance().Add(REQUEST_NAME);
			m_unitInfo.iconAssetInfo.handle = AppAssetBundleManager.RequestUnitIcon<UnityEngine.GameObject>(m_unitInfo.unitInfo.unitData.GetMasterData(), OnFaceIconLoadEnd<UnityEngine.GameObject>, false, false);
			
			for(int ii = 0;ii < m_abilityInfo.Length;ii++)
			{
				AppCounterReport.Instance().Add(REQUEST_NAME);
				m_abilityInfo[ii].assetInfo.handle = AppAssetBundleManager.RequestAbilityIcon<UnityEngine.GameObject>(m_abilityInfo[ii].abilityInfo, OnFaceIconLoadEnd<UnityEngine.GameObject>, false);
			}
			
			SetRno((int)eStatusID.WaitAssetsLoad);
			
			// Reporting is re-enabled only after all 2 + m_abilityInfo.Length requests are
			// counted. OnEndAssetsLoad fires once each load has called Sub.
			AppCounterReport.Instance().SetNotReport(REQUEST_NAME, false);
			
			AppAssetBundleManager.GetInstance().RunningLocalCache();
		}
		
		/// <summary>
		/// Stores the loaded GameObject in the slot whose handle matches, then counts one load as
		/// done. On failure, the error is logged and the slot's data is left as it was.
		/// </summary>
		void OnFaceIconLoadEnd<T>(T data, long handle_id, aeAssetBundleManager.eDownLoadState state, string error)
		{
			if(state != aeAssetBundleManager.eDownLoadState.Success)
			{
				aeDebug.Log(error);
				
				AppCounterReport.Instance().Sub(REQUEST_NAME);
				
				return;
			}
			
			// The handles tell the loads apart because all of them share this callback. A failed
			// load is also counted down, so the wait still ends.
			if(m_unitInfo.iconAssetInfo.handle == handle_id)
			{
				m_unitInfo.iconAssetInfo.data = (object)data as UnityEngine.GameObject;
			}
			else if(m_unitInfo.assetInfo.handle == handle_id)
			{
				m_unitInfo.assetInfo.data = (object)data as UnityEngine.GameObject;
			}
			else
			{
				for(int ii = 0;ii < m_abilityInfo.Length;ii++)
				{
					if(m_abilityInfo[ii].assetInfo.handle == handle_id)
					{
						m_abilityInfo[ii].assetInfo.data = (object)data as UnityEngine.GameObject;
					}
				}
			}
			
			AppCounterReport.Instance().Sub(REQUEST_NAME);
		}
		
		/// <summary>
		/// Completion callback of the counter group created in InitFirst; runs after every
		/// requested load has been counted down.
		/// </summary>
		void OnEndAssetsLoad()
		{
			GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Normal);
			
			InitializeAssetsComp();
		}
	}
}
