/*
 * Runs the character detail screen for one unit, driven by requests queued under REQUEST_NAME and
 * drained each frame in UpdateRequest. The usual order is InitFirst, which stores settings,
 * registers buttons and builds the card panel; then Initialize, which sets up the unit data,
 * starts a multi-asset load and shows a front filter; then OnEndAssetsLoad, which builds every
 * panel and enters Action. From Action the screen can switch to a full unit picture, hand off to
 * ability set or ability detail screens and be restored by a ReversMenu request, or toggle the
 * favorite flag over a request flow. The current step lives in m_rno0 as an eStatusID, and button
 * handlers and request handlers both check it before acting.
 */
using System.Collections.Generic;
using UnityEngine;
using GlobalMenu;

public class AppMenuCharacterDetailRootComponent : AppMonoBehaviourBaseMenuBaseExtend
{
	public const string REQUEST_NAME = "AppMenuCharacterDetailRootComponent";

	/// <summary>
	/// Request ids read from the queued request's req_id; before initialization only InitFirst and
	/// Initialize are honoured, and only in the matching state.
	/// </summary>
	public enum eRequestID
	{
		InitFirst,
		Initialize,
		BackMenu,

		ReversMenu,
	}
	/// <summary>
	/// Screen states kept in m_rno0; the Action* values record which sub-screen is open, so
	/// ReqReversMenu can tell how to come back.
	/// </summary>
	public enum eStatusID
	{
		Invalid,

		Standby,
		WaitAssetsLoad,
		WaitInitialize,

		Action,
		ActionRecipes,
        ActionAbilitySet,
		ActionUnitPicture,
		ActionAbilityDetail,

		WaitReqFavoriteFlg,

		EndMenu,
	}

	/// <summary>
	/// Ids registered with the CharacterDetail button group; the explicit values leave gaps after
	/// VoiceBtn for Ability and SupportSkill.
	/// </summary>
	public enum eButtonID
	{
		Profile = 0,
		Recipes,
		SkillWinClose,
		MainSkill,
		AbilitySet,
		ChangeDetailPanel,
		UnitPictureBtn,
		FaceIcon,
		UnitPicture,
		ScreenTouchBtn,
		FavoriteBtn,
		ProfileBtn,
		VoiceBtn,

		Ability			= 20,

		SupportSkill	= 30,
	}
	/// <summary>
	/// Camera, parent and callbacks handed in with the InitFirst request; the camera must not be
	/// null, or InitFirst releases the screen.
	/// </summary>
	public struct sSettingInfo
	{
		public UnityEngine.Camera cam;
		public UnityEngine.GameObject parent;

		public OnStandby standbyPrg;
		public OnInitialized initializedPrg;
		public OnSelectBackEnd backEndPrg;
		public OnSelectEnd endPrg;


		/// <summary>
		/// Copies every field of info into this instance one at a time.
		/// </summary>
		public void Set(sSettingInfo info)
		{
			cam = info.cam;
			parent = info.parent;

			standbyPrg = info.standbyPrg;
			initializedPrg = info.initializedPrg;
			backEndPrg = info.backEndPrg;
			endPrg = info.endPrg;
		}
	}

	[SerializeField]
	GameObject				m_rootPanelObj = null;

	[SerializeField]
	GameObject				m_faceIconObj = null;						// デフォルトのアイコン


	[SerializeField]
	GameObject				m_parameterPanelObj = null;					// ステータスパネル
	[SerializeField]
	GameObject				m_parameterPanelNameObj = null;				// ステータスパネルの名前パネル
	[SerializeField]
	GameObject				m_parameterPanelNowParamObj = null;			// ステータスパネルの今のパラメーターパネル
	[SerializeField]
	GameObject				m_parameterPanelGrowthObj = null;			// ステータスパネルの成長率パネル
	[SerializeField]
	GameObject				m_parameterPanelSpecialObj = null;			// ステータス特殊情報


	[SerializeField]
	GameObject				m_detailPanelObj = null;					// スキルパネル


	[SerializeField]
	GameObject				m_specialListObj = null;					// 特殊ユニットリストパネル


	[SerializeField]
	GameObject				m_unitPicturePanelObj = null;				// 立ち絵ビューパネル
	[SerializeField]
	AppButtonStyleComponent	m_unitPictureBtn;


	[SerializeField]
	GameObject				m_screenTouchBtnObj = null;					// 画面タッチ用ボタン


	[SerializeField]
	GameObject				m_parameterBasePanelObj = null;				// パラメーターパネル

	[SerializeField]
	GameObject				m_rebirthTextObj = null;					// 再生成直後用のテキスト

	[SerializeField]
	GameObject				m_attributeObj = null;						// ユニット属性


	[SerializeField]
	AppButtonStyleComponent	m_favoriteBtn;								// お気に入りボタン
	[SerializeField]
	AppButtonStyleComponent m_profileBtn;								// プロフィールボタン


	[SerializeField]
	AppMenuCharacterDetailMainSkillPanelComponent
							MAIN_SKILL_PANEL;
	[SerializeField]
	AppMenuCharacterDetailSpSkillPanelComponent
							SUPPORT_SKILL_PANEL;

	[SerializeField]
	GameObject VOICE_BUTTON;

	/// <summary>
	/// m_settingInfo is filled once in InitFirst; m_unitInfo and the skill data are replaced on
	/// each Initialize request and refreshed after ability set or favorite changes.
	/// </summary>
	sSettingInfo					m_settingInfo;
	AppMenuCharacterDetailComponent.sUnitDetailInfo	m_unitInfo;
	AppSkillUserData						m_mainSkillData;
	List<AppSkillUserData>					m_supportSkillData;

	GameObject							m_mainSkillPanelObj;
	/// <summary>
	/// Objects held in these two lists are destroyed in Release and the lists set to null.
	/// </summary>
	aeList<GameObject>					m_supportSkillPanelObjList;
	aeList<GameObject>					m_abilityIconList;

	AppMenuUnitFaceIcon.sSettingInfo	m_faceIconInfo;
	public AppMenuAssets.sAssetsLoadInfo	m_faceIconAssetsInfo;		// アイコン画像.

	GameObject								m_abilitySetBtnObj;
	AppMenuCharacterDetailComponent.eMode	m_mode;
	/// <summary>
	/// One entry per set ability that resolves to data, each with its icon load handle and, once
	/// loaded, the icon object.
	/// </summary>
	aeList<AppStateInfo.stAbilityInfo>		m_abilityInfoList;

	GameObject								m_pictureObj;
	AppMenuCardPanel						m_pictureCom;

	AppMenuSetCharFavoriteFlagFlow			m_reqFavoriteFlg;

	AppMenuAssets.sAssetsLoadInfo 			m_voiceAssetInfo;
	/// <summary>
	/// long.MinValue means no voice has been started since the last RequestVoiceAsset; any other
	/// value is a handle from the voice player.
	/// </summary>
	long									m_voice_play_handle;

	/// <summary>
	/// Background active before this screen first switched to CharacterList; ReqBackMenu restores
	/// it on leaving.
	/// </summary>
	AppBGComponent.eBgId					m_beforeBgId;


    void Start ()
    {

    }

	/// <summary>
	/// Requests are drained first so a state change made by a request is seen by the switch in the
	/// same frame.
	/// </summary>
	void Update()
	{
		UpdateRequest();
		switch(m_rno0)
		{
		case (int)eStatusID.Action:
			UpdateActive();
			break;
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
	}

	/// <summary>
	/// Returns the screen to Invalid, so the next InitFirst request is accepted again, and frees
	/// what InitFirst, Initialize and the asset request created.
	/// </summary>
	public void Release()
	{
		m_isInitialized				= false;

		SetRno((int)eStatusID.Invalid);

		if (m_mainSkillPanelObj != null)
		{
			Destroy(m_mainSkillPanelObj);
			m_mainSkillPanelObj			= null;
		}
		if (m_supportSkillPanelObjList != null)
		{
			for(int i = 0; i < m_supportSkillPanelObjList.GetCount(); i++)
			{
				Destroy(m_supportSkillPanelObjList[i]);
			}
			m_supportSkillPanelObjList = null;
		}
		if (m_abilityIconList != null)
		{
			for(int i = 0; i < m_abilityIconList.GetCount(); i++)
			{
				Destroy(m_abilityIconList[i]);
			}
			m_abilityIconList = null;
		}
		if (MAIN_SKILL_PANEL != null)
			MAIN_SKILL_PANEL.Release();
		if (SUPPORT_SKILL_PANEL != null)
			SUPPORT_SKILL_PANEL.Release();

		if (m_pictureObj != null)
		{
			Destroy(m_pictureObj);
			m_pictureObj				= null;

			m_pictureCom				= null;
		}

		StopVoice();
		m_voiceAssetInfo.Clear();

		AppMenuAssetBundleRequest.Instance().DeleteRequest(REQUEST_NAME);
	}

	/// <summary>
	/// Drains every queued request for REQUEST_NAME in one frame, dispatching on the request id
	/// and, before initialization, on the current state.
	/// </summary>
	void UpdateRequest()
	{
		AppRequestInfoFactory.stRequestInfo		reqInfo;
		reqInfo					= new AppRequestInfoFactory.stRequestInfo();
		while(AppRequestInfo.Instance().Get(REQUEST_NAME, ref reqInfo))
		{
			eRequestID	reqID	= (eRequestID)reqInfo.detail.req_id;
			// Until Initialize has finished, any request not matching the state (InitFirst in
			// Invalid, Initialize in Standby) is consumed and dropped, not kept for later.
			if (m_isInitialized == false)
			{
				switch((eStatusID)m_rno0)
				{
				case eStatusID.Invalid:
					if (reqID == eRequestID.InitFirst)
						InitFirst((sSettingInfo)reqInfo.detail.data);
					break;
				case eStatusID.Standby:
					if (reqID == eRequestID.Initialize)
						InitializeBegin((AppMenuCharacterDetailComponent.sDetailInfo)reqInfo.detail.data);
					break;
				}
				// Skips the post-initialization switch, so an Initialize request is never handled
				// twice in one pass.
				continue;
			}
			switch(reqID)
			{
			// Once initialized, an Initialize request reloads the screen for new unit data
			// whatever the current state is.
			case eRequestID.Initialize:
				InitializeBegin((AppMenuCharacterDetailComponent.sDetailInfo)reqInfo.detail.data);
				break;
			case eRequestID.BackMenu:
				if (m_isInitialized == false)
					continue;
				ReqBackMenu();
				break;
			case eRequestID.ReversMenu:
				if (m_isInitialized == false)
					continue;
				ReqReversMenu(reqInfo.detail.data);
				break;
			}
		}
	}

	void UpdateActive()
	{

	}

	/// <summary>
	/// Re-reads player data, the ability list and the unit's user data after the ability set
	/// screen, then sends the refreshed info to the parent component with an UpdateUnitInfo
	/// request.
	/// </summary>
	void UpdateUnitInfo()
	{
		m_unitInfo.unitInfo.playerData	= AppApplicationManager.GetUserDataInstance();
		m_unitInfo.abilityList		= AppApplicationManager.GetUserDataInstance().GetIndepAbilityList();

		// Unit data is fetched again by its master data, so changes made elsewhere to this unit's
		// user data are picked up.
		m_unitInfo.unitInfo.unitData	= AppModuleUnitHelper.GetUnitUserData(m_unitInfo.unitInfo.unitData.GetMasterData());

		m_mainSkillData					= m_unitInfo.unitInfo.unitData.GetMainSkillUserData();
		m_supportSkillData				= m_unitInfo.unitInfo.unitData.GetSupportSkillUserDataList();

		m_faceIconInfo.unitInfo			= m_unitInfo.unitInfo;

		AppMenuCharacterDetailComponent.sUnitDetailInfo data
								= new AppMenuCharacterDetailComponent.sUnitDetailInfo();
		data.abilityList		= m_unitInfo.abilityList;
		data.unitInfo			= m_unitInfo.unitInfo;

		AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuCharacterDetailComponent", (int)AppMenuCharacterDetailComponent.eRequestID.UpdateUnitInfo, data);
	}

	/// <summary>
	/// First-time setup; it does nothing once initialized or when the root panel is unassigned, and
	/// leaves the screen hidden in Standby, waiting for an Initialize request.
	/// </summary>
	void InitFirst(sSettingInfo data)
	{
		if(m_isInitialized == true)
		    return;

		if (m_rootPanelObj == null)
			return;

		m_settingInfo.Set(data);
		if (m_settingInfo.cam == null)
		{
			Release();
			return;
		}

		// Camera and root stay off until Initialize has built the panels.
		m_settingInfo.cam.enabled	= false;
		m_rootPanelObj.SetActive(false);

		InitButtonEvent();

		SetRno((int)eStatusID.Standby);

		// The card panel prefab is required; on failure the screen is released back to Invalid and
		// standbyPrg is not called.
		if (InitFirstUnitPicture() == false)
		{
			Release();
			return;
		}

		// The favorite request flow is created once and reused for every toggle.
		if (m_reqFavoriteFlg == null)
			m_reqFavoriteFlg		= new AppMenuSetCharFavoriteFlagFlow();

		SUPPORT_SKILL_PANEL.InitFirst(null);
		if (m_rebirthTextObj != null)				m_rebirthTextObj.SetActive(false);

		if(m_settingInfo.standbyPrg != null)
		    m_settingInfo.standbyPrg(this);
	}

	/// <summary>
	/// Loads and parents the card panel prefab under the picture panel only once; returns false if
	/// the panel, the prefab or its AppMenuCardPanel component is missing.
	/// </summary>
	bool InitFirstUnitPicture()
	{
		if (m_unitPicturePanelObj == null)		return false;

		m_unitPicturePanelObj.SetActive(false);


		if (m_pictureObj == null)
		{
			m_pictureObj			= aeResource.Load<GameObject>((int)aeResource.eTag.None, "Prefabs/Menu/Common/CardPanel", true);

			if (m_pictureObj == null)				return false;

			// Zero local position and unit scale place the card at the panel's origin at the
			// panel's scale.
			m_pictureObj.transform.parent
									= m_unitPicturePanelObj.transform;
			m_pictureObj.transform.localPosition
									= UnityEngine.Vector3.zero;
			m_pictureObj.transform.localScale
									= UnityEngine.Vector3.one;

			m_pictureCom			= m_pictureObj.GetComponent<AppMenuCardPanel>();
			if (m_pictureCom == null)				return false;
		}

		return true;
	}

	/// <summary>
	/// Stores mode and unit data, adjusts the global menu, then enters WaitAssetsLoad and starts
	/// the asset requests; Initialize runs later from OnEndAssetsLoad.
	/// </summary>
	void InitializeBegin(AppMenuCharacterDetailComponent.sDetailInfo data)
	{
		if (m_rootPanelObj == null)
			return;

		m_mode						= data.mode;
		m_unitInfo.Set(data.unitDetailInfo);
		m_mainSkillData				= m_unitInfo.unitInfo.unitData.GetMainSkillUserData();
		m_supportSkillData			= m_unitInfo.unitInfo.unitData.GetSupportSkillUserDataList();

		{
			GlobalMenu.AppGlobalMenu.Instance().HidePhoneInfo();
			GlobalMenu.AppGlobalMenu.Instance().HidePlayerInfo();

			// When the loaded scene index is 3 the main button is force-hidden instead of shown;
			// the same test recurs wherever the main button is restored.
			if (Application.loadedLevel != 3)
			{
				GlobalMenu.AppGlobalMenu.Instance().ShowMainButton();
				GlobalMenu.AppGlobalMenu.Instance().SetActiveNowMainButtonAnim();
			}
			else
			{
				GlobalMenu.AppGlobalMenu.Instance().HideMainButtonForce();
			}
		}

		InitFavoriteBtn();

		// Hidden until InitVoiceButton knows whether a voice clip loaded.
		if (VOICE_BUTTON != null)
			VOICE_BUTTON.SetActive(false);

		SetRno((int)eStatusID.WaitAssetsLoad);

		RequestAssets();
	}

	/// <summary>
	/// Builds and shows every panel and enters Action; isCallback is false when re-run from
	/// ReqReversMenu after ability set, so initializedPrg only fires on a fresh load.
	/// </summary>
	void Initialize(bool isCallback)
	{
		if (m_rootPanelObj == null)
			return;

		{
            // Coming back from ability set, the background is already CharacterList, so saving it
            // again would lose the background ReqBackMenu must restore.
            if (m_rno0 != (int)eStatusID.ActionAbilitySet)
                m_beforeBgId= AppBGComponent.GetActiveBgId();
            AppBGComponent.SetInActiveBg(AppBGComponent.eBgId.CharacterList, null);
            AppBGComponent.ChangeActiveBg();
		}

		InitParameter();

		m_settingInfo.cam.enabled		= true;
		m_rootPanelObj.SetActive(true);

		// Passes true when this run follows the ability set screen.
		InitUnitDetailTab(m_rno0 == (int)eStatusID.ActionAbilitySet);

		InitScreenTouchBtnObj();

		// ユニット情報の表示
		InitFaceIcon();
		InitUnitPicture();

		CreateSpecialIcon();

		InitUnitAttribute();

		InitVoiceButton();


		// While the tutorial is unfinished and the ability set phase has not ended, the buttons
		// are disabled and a navi points the player on; if the tutorial is unfinished but the
		// phase has ended, the buttons keep their previous state.
		if (AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.afterIg") == false)
		{
			if (AppMenuTutorialStateHelper.IsAbilitySetTutorialPhaseEnd() == false)
			{
				m_favoriteBtn.SetEnableButton(false);
				m_favoriteBtn.SetButtonModeColor(AppButtonStyleComponent.eButtonMode.Negative, false);
				m_profileBtn.SetEnableButton(false);
				m_profileBtn.SetButtonModeColor(AppButtonStyleComponent.eButtonMode.Negative, false);
				m_unitPictureBtn.SetEnableButton(false);
				m_unitPictureBtn.SetButtonModeColor(AppButtonStyleComponent.eButtonMode.Negative, false);
				AppModuleSpriteHelper.SetButtonActive(m_faceIconObj, false);
				// ナビ表示.
				aeList<string>	umeWindowString = new aeList<string>(32);
				umeWindowString.Add(AppLocalize.GetInstance().GetMsg(3015));
				AppModuleNavi.stNaviInfo		umeWindowNavi
					= new AppModuleNavi.stNaviInfo(AppModuleNavi.eNaviIconType.CharacterA,
					AppModuleNavi.eNaviMessageType.Right, umeWindowString.ToArray(),
					new UnityEngine.Vector3(-330.0f, -450.0f, 0.0f));
				AppModuleNavi.stArrowInfo umeArrow1Navi = new AppModuleNavi.stArrowInfo(
					true, AppModuleNavi.eArrowIconType.Default,
					new UnityEngine.Vector3(70.0f, -640.0f, 0.0f), new UnityEngine.Vector3(0.0f, 0.0f, -90.0f));
				AppModuleNavi.ShowStayNavi(umeWindowNavi,
					new AppModuleNavi.stFilterInfo(false), umeArrow1Navi);
			}
		}
		else
		{
			m_favoriteBtn.SetEnableButton(true);
			m_favoriteBtn.SetButtonModeColor(AppButtonStyleComponent.eButtonMode.Positive, false);
			m_profileBtn.SetEnableButton(true);
			m_profileBtn.SetButtonModeColor(AppButtonStyleComponent.eButtonMode.Positive, false);
			m_unitPictureBtn.SetEnableButton(true);
			m_unitPictureBtn.SetButtonModeColor(AppButtonStyleComponent.eButtonMode.Positive, false);
			AppModuleSpriteHelper.SetButtonActive(m_faceIconObj, true);
		}

		// Set last, so UpdateRequest starts handling BackMenu and ReversMenu only after the panels
		// exist.
		m_isInitialized = true;
		SetRno((int)eStatusID.Action);

		if(isCallback == true && m_settingInfo.initializedPrg != null)
		    m_settingInfo.initializedPrg(this);
	}

	/// <summary>
	/// All three asset kinds are queued between BeginRequestMulti and EndRequest; each finished
	/// asset goes to OnAssetDataLoadEndMulti and completion of the batch to OnEndAssetsLoad.
	/// </summary>
	void RequestAssets()
	{
		AppMenuAssetBundleRequest.Instance().BeginRequestMulti(REQUEST_NAME, OnEndAssetsLoad, OnAssetDataLoadEndMulti);

		GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFrontFilterFlgID.Normal);

		RequestFaceIconAssets();

		RequestAbilityIconAssets();

		RequestVoiceAsset();

		AppMenuAssetBundleRequest.Instance().EndRequest(REQUEST_NAME);
	}

	/// <summary>
	/// Stores the handle so OnAssetDataLoadEndMulti can tell the face icon apart from the other
	/// assets.
	/// </summary>
	void RequestFaceIconAssets()
	{
		m_faceIconInfo.unitInfo			= m_unitInfo.unitInfo;

		m_faceIconAssetsInfo.handle		= AppMenuAssetBundleRequest.Instance().
			RequestUnit(REQUEST_NAME, m_unitInfo.unitInfo.unitData.GetMasterData(), false, false);
	}

	/// <summary>
	/// Rebuilds m_abilityInfoList from the unit's set abilities, skipping those whose data is null,
	/// then requests one icon per remaining entry.
	/// </summary>
	void RequestAbilityIconAssets()
	{
		if (m_abilityInfoList == null)
			m_abilityInfoList		= new aeList<AppStateInfo.stAbilityInfo>(32);
		m_abilityInfoList.Clear();

		List<AppSetAbilityUserData> setAbilityList
									= m_unitInfo.unitInfo.unitData.GetSetAbilityList();

		if (setAbilityList != null)
		{
			for(int i = 0; i < setAbilityList.Count; i++)
			{
				AppStateInfo.stAbilityInfo info	= new AppStateInfo.stAbilityInfo();

				info.abilityData
									= setAbilityList[i].GetAbilityFromRefOrRetain();
				if (info.abilityData == null)				continue;

				m_abilityInfoList.Add(info);
			}
		}

		// The list is complete before handles are requested, so list order and handles match.
		for(int i = 0; i < m_abilityInfoList.GetCount(); i++)
		{
			AppStateInfo.stAbilityInfo info	= m_abilityInfoList[i];

			info.assetsInfo.handle			= AppMenuAssetBundleRequest.Instance().
				RequestAbilityIcon(REQUEST_NAME, info.abilityData.GetMasterData(), false);

			// The edited copy is written back so the stored entry keeps its handle.
			m_abilityInfoList[i]			= info;
		}
	}

	/// <summary>
	/// Clears the previous voice state and requests the detail voice only when there is a file name
	/// and the unit belongs to the current user; otherwise no voice loads and the voice button
	/// stays hidden.
	/// </summary>
	void RequestVoiceAsset()
	{
		// 初期化.
		{
			m_voice_play_handle				= long.MinValue;
			m_voiceAssetInfo.Clear();
		}

		if (AppApplicationManager.GetUserDataInstance().GetUserId() != m_unitInfo.unitInfo.unitData.GetUserId())	return;

		string file_name					= AppAssetBundleManager.GetVoiceFileName(AppAssetBundleManager.eVoiceType.UnitDetail,
																	m_unitInfo.unitInfo.unitData.GetMasterData());
		if (file_name == null || file_name == string.Empty)	return;

		m_voiceAssetInfo.handle				= AppMenuAssetBundleRequest.Instance().RequestVoice(REQUEST_NAME, file_name, false);
	}

	/// <summary>
	/// Creates the CharacterDetail button group once, routed to OnSelectButton, and registers each
	/// assigned button with its eButtonID.
	/// </summary>
	void InitButtonEvent()
	{
		if(AppButtonEventManager.Instance().IsRegistGroupPri((int)AppBtnEventGpPri.ePri.CharacterDetail) == false)
		{
            AppButtonEventManager.Instance().CreateGroup((int)AppBtnEventGpPri.ePri.CharacterDetail, OnSelectButton, null, 0.6f);
		}

		if(m_unitPictureBtn != null)
			AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.CharacterDetail,
					(int)eButtonID.UnitPictureBtn, m_unitPictureBtn.gameObject);

		if(m_screenTouchBtnObj != null)
			AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.CharacterDetail,
					(int)eButtonID.ScreenTouchBtn, m_screenTouchBtnObj);

		if(m_favoriteBtn != null)
			AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.CharacterDetail,
					(int)eButtonID.FavoriteBtn, m_favoriteBtn.gameObject);

		if(m_profileBtn != null)
			AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.CharacterDetail,
					(int)eButtonID.ProfileBtn, m_profileBtn.gameObject);

		if (VOICE_BUTTON != null)
			AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.CharacterDetail,
					(int)eButtonID.VoiceBtn, VOICE_BUTTON);
	}

	/// <summary>
	/// Shows the parameter sub-panels including the name, then fills them from the unit info;
	/// returns false if the panel or its component is missing.
	/// </summary>
	bool InitParameter()
	{
		if(m_parameterPanelObj == null)
			return false;

		SetActiveParameterPanel(true, true);

		// パラメーターパネル初期化
		AppMenuCharacterDetailParameterComponent component
								= m_parameterPanelObj.GetComponent<AppMenuCharacterDetailParameterComponent>();
		if(component == null)
			return false;

		AppMenuUnitParameterBase.sSettingInfo info;
		info					= new AppMenuUnitParameterBase.sSettingInfo();
		info.unitInfo			= m_unitInfo.unitInfo;

		component.InitParameter(info, 0);

		return true;
	}

	/// <summary>
	/// Sets the full-screen touch button by mode: hidden in Normal and Battle, shown in Gasha
	/// except while the full picture is open, untouched in other modes.
	/// </summary>
	bool InitScreenTouchBtnObj()
	{
		if (m_screenTouchBtnObj == null)	return false;

		switch(m_mode)
		{
		case AppMenuCharacterDetailComponent.eMode.Normal:
		case AppMenuCharacterDetailComponent.eMode.Battle:
			m_screenTouchBtnObj.SetActive(false);
			break;
		case AppMenuCharacterDetailComponent.eMode.Gasha:
			if (m_rno0 == (int)eStatusID.ActionUnitPicture)
				m_screenTouchBtnObj.SetActive(false);
			else
				m_screenTouchBtnObj.SetActive(true);
			break;
		default:
			break;
		}

		return true;
	}

	/// <summary>
	/// Builds the face icon from the loaded icon asset, which is null if that load failed.
	/// </summary>
	bool InitFaceIcon()
	{
		if(m_faceIconObj == null)
			return false;

		m_faceIconInfo.unitInfo		= m_unitInfo.unitInfo;

		m_faceIconInfo.iconObj		= (GameObject)m_faceIconAssetsInfo.data;

		AppMenuUnitFaceIcon component	= m_faceIconObj.GetComponent<AppMenuUnitFaceIcon>();
		if(component == null)
			return false;

		aeNGUISpriteExtend iconObj		= m_faceIconObj.GetComponent<aeNGUISpriteExtend>();
		if (iconObj == null)
			return false;
		// InitItem may change the sprite size; saving and restoring it keeps the size set on the
		// sprite before the call.
		int savWidth					= iconObj.width;
		int savHeight					= iconObj.height;

		if(component.InitItem(m_faceIconInfo) == false)
			return false;

		iconObj.width					= savWidth;
		iconObj.height					= savHeight;

		return true;
	}

	/// <summary>
	/// Fills the card panel with the unit and icon, registering its button under the
	/// CharacterDetail group as UnitPicture, then keeps it hidden until picture mode.
	/// </summary>
	bool InitUnitPicture()
	{
		if (m_unitPicturePanelObj == null)		return false;

		if (m_pictureCom == null)				return false;

		m_pictureCom.m_cardType		= AppMenuCardPanel.eCardType.Unit;

		AppMenuCardPanel.sSettingInfo	info = new AppMenuCardPanel.sSettingInfo();
		info.unitData				= m_faceIconInfo.unitInfo.unitData;
		info.iconObj				= m_faceIconInfo.iconObj;
		info.pictureSize			= new Vector2(1020.0f, 1492.0f);
		info.raritySize				= new Vector2(300.0f, 300.0f);
		info.parameterType			= AppMenuCardPanel.eParameterType.Detail;
		info.isBtnEvent				= true;
		info.btnGpPri				= (int)AppBtnEventGpPri.ePri.CharacterDetail;
		info.btnPri					= (int)eButtonID.UnitPicture;
		m_pictureCom.InitItem(info);

		m_unitPicturePanelObj.SetActive(false);

		return true;
	}

	/// <summary>
	/// Initializes the main skill panel hidden; InitUnitDetailTab shows it afterwards.
	/// </summary>
	bool InitUnitDetailMainSkillPanel()
	{
		if (MAIN_SKILL_PANEL == null)	return false;

		AppMenuCharacterDetailMainSkillPanelComponent.sSettingInfo sinfo
					= new AppMenuCharacterDetailMainSkillPanelComponent.sSettingInfo();
		sinfo.mainSkillData
					= m_mainSkillData;

		if (MAIN_SKILL_PANEL.Initialize(sinfo) == false)		return false;

		MAIN_SKILL_PANEL.OnHide();

		return true;
	}

	/// <summary>
	/// Passes unit, support skills and ability icons to the support skill panel, whose long tap on
	/// an ability calls OnSelectAbiTabLongTap.
	/// </summary>
	bool InitUnitDetailSupportSkillPanel()
	{
		if (SUPPORT_SKILL_PANEL == null)	return false;

		AppMenuCharacterDetailSpSkillPanelComponent.sSettingInfo sinfo
					= new AppMenuCharacterDetailSpSkillPanelComponent.sSettingInfo();
		sinfo.unitDetailInfo.unitInfo
					= m_unitInfo.unitInfo;
		sinfo.unitDetailInfo.abilityList
					= m_unitInfo.abilityList;
		sinfo.supportSkillData
					= m_supportSkillData;
		sinfo.abilityInfoList
					= m_abilityInfoList;
		sinfo.onSelAbiTap
					= OnSelectAbiTabLongTap;

		if (SUPPORT_SKILL_PANEL.Initialize(sinfo) == false)		return false;

		SUPPORT_SKILL_PANEL.OnHide();

		return true;
	}

	/// <summary>
	/// Both panels must initialize before either is shown; if the main panel fails, the support
	/// panel is not initialized at all.
	/// </summary>
	bool InitUnitDetailTab(bool isTabContinue)
	{
		if (InitUnitDetailMainSkillPanel() == false)	return false;
		if (InitUnitDetailSupportSkillPanel() == false)	return false;

		MAIN_SKILL_PANEL.OnShow();
		SUPPORT_SKILL_PANEL.OnShow();

		return true;
	}

	/// <summary>
	/// Sets the attribute sprite name from the unit's master data.
	/// </summary>
	bool InitUnitAttribute()
	{
		if (m_attributeObj == null)		return false;

		aeNGUISpriteExtend	sprite		= m_attributeObj.GetComponent<aeNGUISpriteExtend>();
		if (sprite == null)				return false;

		sprite.spriteName				= AppModuleUnitHelper.GetAttrSpriteName(m_unitInfo.unitInfo.unitData.GetMasterData());

		return true;
	}

	/// <summary>
	/// Outside Normal mode the favorite button is hidden; in Normal mode its color and text reflect
	/// the current favorite flag.
	/// </summary>
	bool InitFavoriteBtn()
	{
		if (m_favoriteBtn == null)
			return false;

		if(m_mode != AppMenuCharacterDetailComponent.eMode.Normal)
		{
			m_favoriteBtn.SetActive(false);
			return true;
		}

		// A unit already marked favorite gets the Negative style and message 2609, any other the
		// Positive style and message 2608.
		if(m_unitInfo.unitInfo.unitData.IsFavorite() == true)
			m_favoriteBtn.SetSpriteButtonModeAndText(AppButtonStyleComponent.eButtonMode.Negative, AppLocalize.GetInstance().GetMsg(2609));
		else
			m_favoriteBtn.SetSpriteButtonModeAndText(AppButtonStyleComponent.eButtonMode.Positive, AppLocalize.GetInstance().GetMsg(2608));
		m_favoriteBtn.SetActive(true);

		return true;
	}

	/// <summary>
	/// The voice button shows only when RequestVoiceAsset queued a voice and the clip loaded as an
	/// AudioClip.
	/// </summary>
	void InitVoiceButton()
	{
		if(VOICE_BUTTON == null)
			return;

		if(m_voiceAssetInfo.data != null)
		{
			VOICE_BUTTON.SetActive(true);
		}
		else
		{
			VOICE_BUTTON.SetActive(false);
		}
	}

	/// <summary>
	/// Plays the loaded clip; the first play stores a new handle, later plays reuse the handle
	/// through ChangePlay.
	/// </summary>
	void PlayVoice()
	{
		if(m_voiceAssetInfo.data == null)
			return;

		// 再生用にパラメーターを作る.
		aeSound.aeSoundData sound_data				= aeSoundManager.GetVoice().GetSoundData(m_voiceAssetInfo.data as AudioClip, 100.0f);
		if(m_voice_play_handle == long.MinValue)
		{
			// 初回
			m_voice_play_handle						= aeSoundManager.GetVoice().Play(sound_data);
		}
		else
		{
			// 2回目以降は空ければすぐ再生.
			m_voice_play_handle						= aeSoundManager.GetVoice().ChangePlay(m_voice_play_handle, sound_data);
		}
	}

	/// <summary>
	/// Stops only a voice this screen started that is still playing.
	/// </summary>
	void StopVoice()
	{
		if(m_voice_play_handle == long.MinValue)
			return;

		if(aeSoundManager.GetVoice().IsPlaying(m_voice_play_handle) == true)
		{
			// 再生中ならば止める.
			aeSoundManager.GetVoice().Stop(m_voice_play_handle);
		}
	}

	/// <summary>
	/// Resets the support skill panel's list when the screen closes.
	/// </summary>
	void ResetDetailInfoPanel()
	{
		SUPPORT_SKILL_PANEL.ResetList();
	}

	/// <summary>
	/// Fills the special unit icon panel with the unit's icons, using the icon prefab path, depth 2
	/// and no panel resize.
	/// </summary>
	bool CreateSpecialIcon()
	{
		AppMenuUnitSpecialPanel component
						= m_specialListObj.GetComponent<AppMenuUnitSpecialPanel>();
		if (component == null)		return false;

		AppMenuUnitSpecialPanel.sSettingInfo		settingInfo
						= new AppMenuUnitSpecialPanel.sSettingInfo();
		settingInfo.Clear();
		settingInfo.unitData
						= m_unitInfo.unitInfo.unitData;

		settingInfo.iconPath
						= "Prefabs/Menu/CharacterDetail/UnitSpecialPanelIcon";
		settingInfo.iconDepth
						= 2;
		settingInfo.isNotPanelResize
						= true;

		return component.InitPanel(settingInfo);
	}

	/// <summary>
	/// Switches between the main view and the full picture: true hides the main widgets and enters
	/// ActionUnitPicture, false restores them and returns to Action.
	/// </summary>
	void ChangeUnitPictureMode(bool isPicture)
	{
		if (isPicture == true)
		{
			SetActivePictureModePanel(false, true);
			SetRno((int)eStatusID.ActionUnitPicture);
		}
		else
		{
			SetActivePictureModePanel(true, true);
			SetRno((int)eStatusID.Action);
		}

		if (m_unitPicturePanelObj != null)
			m_unitPicturePanelObj.SetActive(isPicture);
	}

	/// <summary>
	/// Toggles the current and growth parameter panels; the name panel changes only when isName is
	/// true.
	/// </summary>
	void SetActiveParameterPanel(bool state, bool isName)
	{
		if(m_parameterPanelNowParamObj != null)
			m_parameterPanelNowParamObj.SetActive(state);

		if(m_parameterPanelGrowthObj != null)
			m_parameterPanelGrowthObj.SetActive(state);

		if(isName == true && m_parameterPanelNameObj != null)
			m_parameterPanelNameObj.SetActive(state);
	}

	/// <summary>
	/// Shows or hides the main view widgets around the full picture view; the global menu follows,
	/// with only the back button left when hiding.
	/// </summary>
	void SetActivePictureModePanel(bool state, bool isName)
	{
		if(m_faceIconObj != null)
			m_faceIconObj.SetActive(state);

		if(m_unitPictureBtn != null)
			m_unitPictureBtn.SetActive(state);

		if(m_detailPanelObj != null)
			m_detailPanelObj.SetActive(state);

		if(m_parameterBasePanelObj != null)
			m_parameterBasePanelObj.SetActive(state);

		if(m_parameterPanelSpecialObj != null)
			m_parameterPanelSpecialObj.SetActive(state);

		if(m_profileBtn != null)
			m_profileBtn.SetActive(state);

		// Only Normal mode may show the favorite button, matching InitFavoriteBtn.
		switch(m_mode)
		{
		case AppMenuCharacterDetailComponent.eMode.Normal:
			if(m_favoriteBtn != null)
				m_favoriteBtn.SetActive(state);
			break;
		default:
			if(m_favoriteBtn != null)
				m_favoriteBtn.SetActive(false);
			break;
		}

		if(state == true)
			SetActiveParameterPanel(state, isName);
		else
			SetActiveParameterPanel(state, isName);

		if (state == false)
		{
			GlobalMenu.AppGlobalMenu.Instance().HideAllNotSubjectBackBtn();
		}
		else
		{
			if (Application.loadedLevel != 3)
			{
				GlobalMenu.AppGlobalMenu.Instance().ShowMainButton();
				GlobalMenu.AppGlobalMenu.Instance().SetActiveNowMainButtonAnim();
			}
		}
	}

	/// <summary>
	/// Linear search by ability id over the loaded icons; returns the first match's icon object, or
	/// null if none matches.
	/// </summary>
	GameObject GetAbilityIconAsset(AppAbilityUserData data)
	{
		for(int i = 0; i < m_abilityInfoList.GetCount(); i++)
		{
			AppStateInfo.stAbilityInfo info	= m_abilityInfoList[i];

			if (info.abilityData.GetAbilityId() != data.GetAbilityId())		continue;

			return (GameObject)info.assetsInfo.data;
		}

		return null;
	}

	/// <summary>
	/// Back from the main view closes the screen and hands control to BackMenu; back from the full
	/// picture only returns to the main view.
	/// </summary>
	void ReqBackMenu()
	{
		switch((eStatusID)m_rno0)
		{
		case eStatusID.Action:
			SetRno((int)eStatusID.Standby);

			ResetDetailInfoPanel();

			m_rootPanelObj.SetActive(false);
			m_settingInfo.cam.enabled		= false;

			StopVoice();

			// 背景を元に戻しておく
            AppBGComponent.SetInActiveBg(m_beforeBgId, null);
            // The saved background was captured by Initialize on the first load of this screen.
            AppBGComponent.ChangeActiveBg();

			// Tells the parent component the screen has closed; this screen waits in Standby for
			// the next Initialize request.
			AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuCharacterDetailComponent", (int)AppMenuCharacterDetailComponent.eRequestID.BackMenu, null);
			break;
		// Back from the full picture only restores the main view and the touch button.
		case eStatusID.ActionUnitPicture:
			ChangeUnitPictureMode(false);
			InitScreenTouchBtnObj();
			break;
		}
	}

	/// <summary>
	/// Restores the screen when a sub-screen returns; obj carries the updated ability list only for
	/// the ability set case.
	/// </summary>
	void ReqReversMenu(object obj)
	{
		switch((eStatusID)m_rno0)
		{
		case eStatusID.ActionRecipes:
			m_rootPanelObj.SetActive(true);
			m_settingInfo.cam.enabled		= true;
			SetRno((int)eStatusID.Action);
			break;
		case eStatusID.ActionAbilitySet:
			// Entries are copied into the existing list one by one, so later changes to the
			// caller's list do not reach this screen.
			if (obj != null)
			{
				aeList<AppStateInfo.stAbilityInfo> abilityInfoList
									= (aeList<AppStateInfo.stAbilityInfo>)obj;
				m_abilityInfoList.Clear();

				for(int i = 0; i < abilityInfoList.GetCount(); i++)
				{
					AppStateInfo.stAbilityInfo info
									= abilityInfoList[i];

					m_abilityInfoList.Add(info);
				}
			}

			// The unit data is refreshed before Initialize(false) rebuilds every panel from it.
			UpdateUnitInfo();
			Initialize(false);
			break;
		case eStatusID.ActionAbilityDetail:
			if (Application.loadedLevel != 3)
			{
				GlobalMenu.AppGlobalMenu.Instance().ShowMainButton();
				GlobalMenu.AppGlobalMenu.Instance().SetActiveNowMainButtonAnim();
			}

			m_rootPanelObj.SetActive(true);
			m_settingInfo.cam.enabled		= true;
			SetRno((int)eStatusID.Action);
			break;
		}

		// The back button is shown for every state, including ones no case matched.
		GlobalMenu.AppGlobalMenu.Instance().ShowBackButton();
	}

	/// <summary>
	/// Acts only in Action or ActionUnitPicture, so taps during loading, a sub-screen or the
	/// favorite request are ignored.
	/// </summary>
	void OnSelectButton(GameObject button)
	{
		if (m_rno0 == (int)eStatusID.Action)
		{
			if (m_unitPictureBtn.gameObject.Equals(button))
			{
				ChangeUnitPictureMode(true);
				InitScreenTouchBtnObj();
			}
			else if (m_faceIconObj.Equals(button))
			{
				ChangeUnitPictureMode(true);
				InitScreenTouchBtnObj();
			}
			else if (m_screenTouchBtnObj.Equals(button))
			{
				// Back is queued to this screen's own request name, so it goes through
				// UpdateRequest like a back request from outside.
				AppRequestInfo.Instance().Add(REQUEST_NAME, REQUEST_NAME, (int)eRequestID.BackMenu, null);
			}
			else if (m_favoriteBtn.gameObject.Equals(button))
			{
				OnSelFavorite();
			}
			else if (m_profileBtn.gameObject.Equals(button))
			{
				AppMessageBox.ShowOK(AppLocalize.GetInstance().GetMsg(5826), m_unitInfo.unitInfo.unitData.GetMasterData().GetDescription(),
						new AppMessageBox.stButton(OnEndProfile, AppMessageBox.stButton.eType.OK),
						new AppMessageBox.stBoxState("ScaleStart", true));
			}
			else if (VOICE_BUTTON.Equals(button))
			{
				PlayVoice();
			}
		}
		else if (m_rno0 == (int)eStatusID.ActionUnitPicture)
		{
			// In picture mode the card panel decides whether the tapped button closes the picture.
			if (m_pictureCom != null && m_pictureCom.OnSelButton(button) == true)
			{
				ChangeUnitPictureMode(false);
				InitScreenTouchBtnObj();
			}
		}
	}

	/// <summary>
	/// Opens the ability set screen from Action, only when the unit has at least one ability slot.
	/// </summary>
	void OnSelectAbiTabPanel()
	{
		if (m_rno0 != (int)eStatusID.Action)			return;

		if(m_unitInfo.unitInfo.unitData.GetAbilityNumMaxBy(int.MaxValue) > 0)
		{
			if (AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.afterIg") == false)
			{
				if (AppMenuTutorialStateHelper.IsAbilitySetTutorialPhaseEnd() == false)
				{
					AppModuleNavi.HideStayNavi();
				}
			}

			// The screen is hidden and the state set before the parent is asked to switch, so
			// ReqReversMenu can rebuild the screen on return.
			m_rootPanelObj.SetActive(false);
			m_settingInfo.cam.enabled	= false;

			GlobalMenu.AppGlobalMenu.Instance().HideBackButton();

			SetRno((int)eStatusID.ActionAbilitySet);
			AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuCharacterDetailComponent", (int)AppMenuCharacterDetailComponent.eRequestID.TransAbilitySet, null);
		}
	}

	/// <summary>
	/// Opens the ability detail for a long-tapped ability; taps with no ability data are ignored.
	/// </summary>
	void OnSelectAbiTabLongTap(AppMenuAbilityIcon.sSettingInfo settingInfo)
	{
		if (settingInfo.abilityData == null)	return;

		AppMenuAbilityDetailComponent.sDetailInfo	data
													= new AppMenuAbilityDetailComponent.sDetailInfo();
		data.abilityInfo.abilityUserData			= settingInfo.abilityData;
		data.abilityInfo.iconAtlas					= settingInfo.iconObj;

		// The default label precedes Normal, so any mode not listed gets the Normal detail mode;
		// only Battle maps to Battle.
		switch(m_mode)
		{
		default:
		case AppMenuCharacterDetailComponent.eMode.Normal:
		case AppMenuCharacterDetailComponent.eMode.Gasha:
		case AppMenuCharacterDetailComponent.eMode.OtherMenu:
			data.mode				= AppMenuAbilityDetailComponent.eMode.Normal;
			break;
		case AppMenuCharacterDetailComponent.eMode.Battle:
			data.mode				= AppMenuAbilityDetailComponent.eMode.Battle;
			break;
		}

		// The detail screen hides its favorite control outside Normal mode, matching this screen's
		// favorite button.
		if(m_mode != AppMenuCharacterDetailComponent.eMode.Normal)
			data.inVisibleFavorite	= true;

		AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuCharacterDetailComponent", (int)AppMenuCharacterDetailComponent.eRequestID.TransAbilityDetail, data);

		GlobalMenu.AppGlobalMenu.Instance().HideAllNotSubjectBackBtn();

		m_rootPanelObj.SetActive(false);
		m_settingInfo.cam.enabled		= false;

		// ReqReversMenu uses this state to restore the main button and the screen on return.
		SetRno((int)eStatusID.ActionAbilityDetail);
	}

	void OnStandbyMenu(object obj)
	{

	}

	void OnInitializedMenu(object obj)
	{

	}

	void OnSelBackMenu(object obj)
	{

	}

	void OnSelEndMenu(object obj)
	{

	}

	void OnEndProfile()
	{

	}

	/// <summary>
	/// Requests the opposite of the current favorite flag; the state change blocks further button
	/// taps until a result callback runs.
	/// </summary>
	void OnSelFavorite()
	{
		AppMenuSetCharFavoriteFlagFlow.sReqUnitInfo	info
									= new AppMenuSetCharFavoriteFlagFlow.sReqUnitInfo();
		info.unitData				= m_unitInfo.unitInfo.unitData;
		info.flag					= !m_unitInfo.unitInfo.unitData.IsFavorite();

		// The unit's new mark is dropped before the request is sent.
		if (info.unitData.IsNewUnit() == true)			info.unitData.DropUnitNew();

		SetRno((int)eStatusID.WaitReqFavoriteFlg);

		m_reqFavoriteFlg.Request(info, OnReqSuccessEndFavoriteFlg, OnReqErrorEndFavoriteFlg);
	}

	/// <summary>
	/// Re-reads the unit data so the new flag is seen, updates the button style and text, and
	/// returns to Action.
	/// </summary>
	void OnReqSuccessEndFavoriteFlg(object obj = null)
	{
		// 更新
		m_unitInfo.unitInfo.unitData	= AppModuleUnitHelper.GetUnitUserData(m_unitInfo.unitInfo.unitData.GetMasterData());

		InitFavoriteBtn();

		SetRno((int)eStatusID.Action);
	}

	/// <summary>
	/// A Before error only returns to Action; any other error type is handed to the flow's
	/// ExeErrorAfter and the state stays WaitReqFavoriteFlg.
	/// </summary>
	void OnReqErrorEndFavoriteFlg(object obj = null)
	{
		switch(m_reqFavoriteFlg.GetErrorType())
		{
		case AppMenuReqHttpSeqFlowBase.eErrTypeID.Before:
			SetRno((int)eStatusID.Action);
		    break;
		case AppMenuReqHttpSeqFlowBase.eErrTypeID.ChangeTitleRoom:
		default:
			m_reqFavoriteFlg.ExeErrorAfter();
		    break;
		}
	}

	/// <summary>
	/// Routes each finished asset by handle: face icon, then voice, and anything else is treated as
	/// an ability icon.
	/// </summary>
	void OnAssetDataLoadEndMulti(object data, long handle_id,
		aeAssetBundleManager.eDownLoadState state, string error)
	{
		if (m_faceIconAssetsInfo.handle == handle_id)
		{
			OnFaceIconLoadEnd<GameObject>(data as GameObject, handle_id, state, error);
		}
		else if (m_voiceAssetInfo.handle == handle_id)
		{
			// The load state is not checked here; data that is not an AudioClip leaves the clip
			// null and the voice button hidden.
			m_voiceAssetInfo.data		= data as AudioClip;
		}
		else
		{
			// A handle matching no ability entry changes nothing.
			OnAbilityIconLoadEnd<GameObject>(data as GameObject, handle_id, state, error);
		}
	}

	/// <summary>
	/// On failure the error is logged and the face icon data stays unset.
	/// </summary>
	void OnFaceIconLoadEnd<T>(T data, long handle_id,
		aeAssetBundleManager.eDownLoadState state, string error)
	{
		if (state != aeAssetBundleManager.eDownLoadState.Success)
		{
			aeDebug.Log(error);
			return;
		}

		m_faceIconAssetsInfo.data	= (object)data as GameObject;
	}

	/// <summary>
	/// Stores a successful icon in the first entry whose handle matches; failures are logged and
	/// leave that entry without an icon.
	/// </summary>
	void OnAbilityIconLoadEnd<T>(T data, long handle_id,
		aeAssetBundleManager.eDownLoadState state, string error)
	{
		if (state != aeAssetBundleManager.eDownLoadState.Success)
		{
			aeDebug.Log(error);
			return;
		}

		for(int i = 0; i < m_abilityInfoList.GetCount(); i++)
		{
			AppStateInfo.stAbilityInfo info			= m_abilityInfoList[i];
			if (info.assetsInfo.handle != handle_id)	continue;

			info.assetsInfo.data			= (object)data as GameObject;

			// The edited copy is written back so the list entry keeps the icon.
			m_abilityInfoList[i]			= info;
			break;
		}
	}

	/// <summary>
	/// Runs once the whole batch has finished, after the per-asset callbacks; it clears the
	/// request, removes the loading filter and builds the screen with the initializedPrg callback
	/// enabled.
	/// </summary>
	void OnEndAssetsLoad()
	{
		AppMenuAssetBundleRequest.Instance().DeleteRequest(REQUEST_NAME);

		SetRno((int)eStatusID.WaitInitialize);

		GlobalMenu.AppGlobalMenu.Instance().HideFrontFilterAll();

		Initialize(true);
	}
}
