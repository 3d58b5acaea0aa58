/*
 * Builds and runs the ability detail panel. InitFirst registers the back-button handler and the
 * button group, places the card panel prefab under PICTURE_PANEL_OBJ and creates the favorite
 * request flow. Initialize stores the info and callbacks, and may first download the icon asset;
 * CompleteAssetsRequest then fills in names, description, picture, screen-touch and favorite
 * buttons, shows BASE_OBJ and enters Action. OnSelButton dispatches taps: the zoom and card
 * buttons change the picture zoom, screen touch ends the menu through the owner's callback, and
 * favorite sends a request whose callbacks return the status to Action. Release destroys the
 * placed prefab and removes both event registrations.
 */
using System;
using UnityEngine;

public class AppMenuAbilityDetailRootComponent : AppMonoBehaviourBaseMenuBaseExtend
{
    /// <summary>
    /// InitFirstButtonEvent registers Voice, Zoom, ScreenTouch and Favorite. The card panel is
    /// given the same group, and its buttons land in the last branch of OnSelButton.
    /// </summary>
    public enum eButtonID
    {
        Voice,
        Zoom,
        Picture,
        PictureDatail,
        ScreenTouch,
        Favorite,
    }

    /// <summary>
    /// The back button responds only in Action; WaitRequestAssets covers the icon download, and
    /// WaitReqFavoriteFlg covers the favorite request.
    /// </summary>
    public enum eStatusID
    {
        Invalid,
        WaitStanby,
        Stanby,
        WaitInitialized,
        WaitRequestAssets,
        Action,
        WaitReqFavoriteFlg,
        MenuEnd,
    }

    public enum eRequestID
    {
        InitFirst,
        Initialize,
        BackMenu,
    }

    public struct sAbilityInfo
    {
        public AppAbilityUserData abilityData;
        public GameObject iconAtras;

        public void Set(sAbilityInfo info)
        {
            abilityData = info.abilityData;
            iconAtras = info.iconAtras;
        }
    }

    public struct sDetailInfo
    {
        public sAbilityInfo abilityInfo;
        public AppMenuAbilityDetailComponent.eMode mode;
        public bool inVisibleFavorite;

        public void Set(sDetailInfo info)
        {
            abilityInfo.Set(info.abilityInfo);
            mode = info.mode;
            inVisibleFavorite = info.inVisibleFavorite;
        }
    }

    public const string REQUEST_NAME = "AppMenuAbilityDetailRootComponent";

    [SerializeField]
    private GameObject BASE_OBJ;

    [SerializeField]
    private GameObject BUTTON_ROOT_OBJ;

    [SerializeField]
	private GameObject FAVORITE_BTN_OBJ;

    [SerializeField]
    private GameObject ABILITY_ROOT_OBJ;

    /* detail */
    [SerializeField]
    private GameObject ZOOM_BTN_OBJ;
    
    [SerializeField]
    private GameObject VOICE_BTN_OBJ;

    [SerializeField]
    private AppMenuUnitParameterComponent PARAMETER_COM;

    [SerializeField]
    private GameObject PICTURE_OBJ;

    [SerializeField]
    private GameObject BG_OBJ;

    [SerializeField]
    private GameObject ABILITY_NAME1_OBJ;

    [SerializeField]
    private GameObject ABILITY_NAME2_OBJ;

    [SerializeField]
    private GameObject SCREEN_TOUCH_EVENT_BUTTON;

    [SerializeField]
    private GameObject SKILL_NAME_OBJ;

    [SerializeField]
    private GameObject SKILL_DESCRIPTION_OBJ;

    [SerializeField]
    private GameObject RARITY_OBJ;

    [SerializeField]
    private GameObject PICTURE_PANEL_OBJ;

    /// <summary>
    /// Loaded once by InitFirstPicture, reused on later InitFirst calls, and destroyed only in
    /// Release.
    /// </summary>
    private GameObject m_pictureObj;
    private AppMenuCardPanel m_pictureCom;

    private sDetailInfo m_detail_info;
    private sAbilityInfo m_ability_info;
    private AppMenuAbilityDetailComponent.eMode m_mode;

    /// <summary>
    /// Created the first time InitFirst gets past its earlier steps; Release keeps it.
    /// </summary>
    private AppMenuSetAbiFavoriteFlagFlow m_reqFavoriteFlg;

    /// <summary>
    /// float.MinValue means the label's starting size has not been captured yet. The first
    /// InitializeDetail records it, and each later call restores it before TextAdjust, so every
    /// description is fitted from the same starting size.
    /// </summary>
    Vector2 m_skill_label_size = new Vector2(float.MinValue, float.MinValue);

    public void Execute()
    {
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
    }

    /// <summary>
    /// Destroys the placed card panel and removes the back-button handler and the button group, so
    /// a new InitFirst starts from nothing.
    /// </summary>
    public void Release()
    {
        if(m_pictureObj != null)
        {
            GameObject.Destroy(m_pictureObj);
            m_pictureObj = null;
            m_pictureCom = null;
        }

        GlobalMenu.AppGlobalMenu.ReleaseBackButtonEvent(OnSelectBackButton);
        DeleteButtonEvent();

        SetRno((int)eStatusID.Invalid);

        SetMenuStatusID(eMenuStatusID.Invalid);
    }

    /// <summary>
    /// Runs only from Invalid. The back-button handler is registered before the steps that can
    /// fail, so Release should still be called if setup stops early.
    /// </summary>
    public override void InitFirst(object data = null)
    {
        if (GetMenuStatusID() != eMenuStatusID.Invalid)
            return;

        // BASE_OBJ stays hidden until CompleteAssetsRequest has filled the screen.
        SetDefault();

        GlobalMenu.AppGlobalMenu.Instance().RegistBackButtonEvent(OnSelectBackButton);

        if (InitFirstButtonEvent() == false)
            return;

        if (InitFirstPicture() == false)
            return;

        if (m_reqFavoriteFlg == null)
        {
            m_reqFavoriteFlg = new AppMenuSetAbiFavoriteFlagFlow();
        }

        SetRno((int)eStatusID.Stanby);

        SetMenuStatusID(eMenuStatusID.Standby);
    }

    /// <summary>
    /// Resets the zoom first, which needs m_pictureCom, so InitFirst must have succeeded. data must
    /// be this class's sDetailInfo.
    /// </summary>
    public override void Initialize(object data = null, cCallbackInfo callback = null)
    {
        SetAbirityZoom(false);

        if (data != null)
        {
            m_detail_info.Set((sDetailInfo)data);
            m_mode = ((sDetailInfo)data).mode;
            m_ability_info.Set(((sDetailInfo)data).abilityInfo);
        }

        if (callback != null)
        {
            m_callbackInfo.Set(callback);
        }

        // When true, the icon is fetched as an asset bundle and CompleteAssetsRequest runs from
        // the load callback; otherwise the icon passed in by the owner is used at once.
        if (AppModuleConstHelper.IsChangeDownLoadCIconUrl())
        {
            RequestAssets();
        }
        else
        {
            CompleteAssetsRequest();
        }
    }

    /// <summary>
    /// Each Initialize step below returns quietly when its objects or data are missing, so the
    /// screen still opens with those parts left unset.
    /// </summary>
    void CompleteAssetsRequest()
    {
        InitializeAbilityName();
        InitializeDetail();
        InitializePicture();
        InitScreenTouchButton();
        InitFavoriteButton();

        BASE_OBJ.SetActive(true);

        SetRno((int)eStatusID.Action);

        SetMenuStatusID(eMenuStatusID.Active);
    }

    /// <summary>
    /// Deletes any existing group with this priority before creating it, so registrations from an
    /// earlier run are dropped; it always returns true.
    /// </summary>
    private bool InitFirstButtonEvent()
    {
        int groupPri = (int)AppBtnEventGpPri.ePri.AbilityProfileDetail;
        if (AppButtonEventManager.Instance().IsRegistGroupPri(groupPri))
        {
            AppButtonEventManager.Instance().DeleteGroup(groupPri);
        }
        AppButtonEventManager.Instance().CreateGroup(groupPri, OnSelButton, null, 0.6f);

        //音声再生ボタン
        if (VOICE_BTN_OBJ != null)
            AppButtonEventManager.Instance().RegistButton(groupPri, (int)eButtonID.Voice,
                VOICE_BTN_OBJ);

        //拡大表示ボタン
        if (ZOOM_BTN_OBJ != null)
            AppButtonEventManager.Instance().RegistButton(groupPri, (int)eButtonID.Zoom,
                ZOOM_BTN_OBJ);

        //画面タッチボタンを登録
        if (SCREEN_TOUCH_EVENT_BUTTON != null)
            AppButtonEventManager.Instance().RegistButton(groupPri, (int)eButtonID.ScreenTouch,
                SCREEN_TOUCH_EVENT_BUTTON);

        //お気に入り登録
        if (FAVORITE_BTN_OBJ != null)
            AppButtonEventManager.Instance().RegistButton(groupPri, (int)eButtonID.Favorite,
                FAVORITE_BTN_OBJ);

        return true;
    }

    /// <summary>
    /// Returns false if PICTURE_PANEL_OBJ is unassigned, the prefab fails to load, or it has no
    /// AppMenuCardPanel. When the object already exists, it is only reactivated.
    /// </summary>
    private bool InitFirstPicture() {

        if (!PICTURE_PANEL_OBJ) {
            return false;
        }
        if (m_pictureObj == null)
        {
			m_pictureObj = aeResource.Load<GameObject>((int)aeResource.eTag.None, "Prefabs/Menu/Common/CardPanelAb", true);

			if (m_pictureObj == null) {
                return false;
            }

            // Setting transform.parent keeps the world transform, so local position and scale are
            // reset afterward to sit the panel at the parent's origin.
            m_pictureObj.transform.parent = PICTURE_PANEL_OBJ.transform;
            m_pictureObj.transform.localPosition = Vector3.zero;
            m_pictureObj.transform.localScale = Vector3.one;

            m_pictureCom = m_pictureObj.GetComponent<AppMenuCardPanel>();
            if (m_pictureCom == null) {
                return false;
            }
        }

        m_pictureObj.SetActive(true);

        return true;
    }

    private void DeleteButtonEvent()
    {
        int groupPri = (int)AppBtnEventGpPri.ePri.AbilityProfileDetail;
        if (AppButtonEventManager.Instance().IsRegistGroupPri(groupPri))
        {
            AppButtonEventManager.Instance().DeleteGroup(groupPri);
        }
    }

    /// <summary>
    /// Passes only the ability data to PARAMETER_COM; does nothing if it is unassigned.
    /// </summary>
    private void InitializeParameter()
    {
        if (PARAMETER_COM == null)
            return;

        AppMenuUnitParameterComponent.sSettingInfo setting_info = new AppMenuUnitParameterComponent.sSettingInfo();

        setting_info.abilityInfo.abilityData = m_ability_info.abilityData;

        PARAMETER_COM.InitItem(setting_info);
    }

    private void InitializeAbilityName()
    {
        if(ABILITY_NAME1_OBJ == null)
        {
            return;
        }

        if (ABILITY_NAME2_OBJ == null)
        {
            return;
        }

        if (RARITY_OBJ == null)
        {
            return;
        }

        AppAbilityUserData abilityData = m_ability_info.abilityData;
        if(abilityData == null)
        {
            return;
        }

        aeNGUISpriteExtend ngui_sprite = RARITY_OBJ.GetComponent<aeNGUISpriteExtend>();
        if(ngui_sprite == null)
        {
            return;
        }

        // The rarity sprite and the second name come from the master data, and the first name
        // comes from the skill user data. A missing label component stops every assignment after
        // it.
        ngui_sprite.spriteName = AppModuleAbilityHelper.GetRaritySpriteNameInMenu(abilityData.GetMasterData());

        aeNGUILabelExtend ngui_label = ABILITY_NAME1_OBJ.GetComponent<aeNGUILabelExtend>();
        if (ngui_label == null)
        {
            return;
        }

        ngui_label.text = abilityData.GetSkillUserData().GetName();

        ngui_label = ABILITY_NAME2_OBJ.GetComponent<aeNGUILabelExtend>();
        if (ngui_label == null)
        {
            return;
        }

        ngui_label.text = abilityData.GetMasterData().GetName();
    }

    private void InitializeDetail()
    {
        if (SKILL_DESCRIPTION_OBJ == null)
        {
            return;
        }

        if (SKILL_NAME_OBJ == null)
        {
            return;
        }

        if(m_ability_info.abilityData == null)
        {
            return;
        }

        AppAbilityMasterData masterData = m_ability_info.abilityData.GetMasterData();

        aeNGUILabelExtend ngui_label = SKILL_DESCRIPTION_OBJ.GetComponent<aeNGUILabelExtend>();
        if (ngui_label == null)
        {
            return;
        }
        // Sentinel check; see m_skill_label_size.
        if (m_skill_label_size.x == float.MinValue)
        {
            m_skill_label_size = new Vector2(ngui_label.width, ngui_label.height);
        }
        ngui_label.width = (int)(m_skill_label_size.x);
        ngui_label.height = (int)(m_skill_label_size.y);

        AppModuleTextAdjustHelper adjust_text_comp = SKILL_DESCRIPTION_OBJ.GetComponent<AppModuleTextAdjustHelper>();
        // Without an AppModuleTextAdjustHelper, the description label keeps its previous text.
        if (adjust_text_comp != null)
        {
            ngui_label.text = adjust_text_comp.TextAdjust(ngui_label,
                AppModuleSkillHelper.GetDescription(m_ability_info.abilityData.GetSkillUserData()));
        }

        ngui_label = SKILL_NAME_OBJ.GetComponent<aeNGUILabelExtend>();
        if (ngui_label == null)
        {
            return;
        }

        ngui_label.text = masterData.GetName();
    }

    /// <summary>
    /// Setting btnGpPri to this class's group routes the card panel's buttons into OnSelButton.
    /// </summary>
    private void InitializePicture()
    {
        if(m_pictureCom == null)
        {
            return;
        }

        m_pictureCom.m_cardType = AppMenuCardPanel.eCardType.Ability;

        AppMenuCardPanel.sSettingInfo info = new AppMenuCardPanel.sSettingInfo();
        info.abilityData = m_ability_info.abilityData;
		info.iconObj = m_ability_info.iconAtras;
        info.pictureSize = new Vector2(1020, 1492);
        info.raritySize = new Vector2(300, 300);
        info.parameterType = AppMenuCardPanel.eParameterType.DetailAdd;
        info.isBtnEvent = true;
        info.btnGpPri = (int)AppBtnEventGpPri.ePri.AbilityProfileDetail;
        info.btnPri = 3;

        m_pictureCom.InitItem(info);
    }

    /// <summary>
    /// Gasha shows the full-screen touch button, whose tap ends the menu. Normal, MasterData and
    /// CharDetail hide it, and Battle leaves it as it was.
    /// </summary>
    private bool InitScreenTouchButton()
    {
        if (SCREEN_TOUCH_EVENT_BUTTON == null)
        {
            return false;
        }

        switch (m_mode)
        {
            case AppMenuAbilityDetailComponent.eMode.Normal:
            case AppMenuAbilityDetailComponent.eMode.MasterData:
            case AppMenuAbilityDetailComponent.eMode.CharDetail:
                SCREEN_TOUCH_EVENT_BUTTON.SetActive(false);
                break;
            case AppMenuAbilityDetailComponent.eMode.Gasha:
                SCREEN_TOUCH_EVENT_BUTTON.SetActive(true);
                break;
        }

        return true;
    }

    /// <summary>
    /// お気に入りボタンの初期化
    /// </summary>
    private bool InitFavoriteButton()
    {
        // Also called after a favorite request succeeds, to refresh the button from the re-fetched
        // data.
        if(m_ability_info.abilityData == null)
        {
            return false;
        }

        if (FAVORITE_BTN_OBJ == null)
        {
            return false;
        }

        //非表示
        if(m_detail_info.inVisibleFavorite)
        {
            FAVORITE_BTN_OBJ.SetActive(false);
            return true;
        }

        // An ability that is already a favorite gets the Negative style with one message;
        // otherwise it gets the Positive style with the other message.
        AppButtonStyleComponent buttonStyle = FAVORITE_BTN_OBJ.GetComponent<AppButtonStyleComponent>();
        if (buttonStyle == null)
        {
            return false;
        }

        if(m_ability_info.abilityData.IsFavorite())
        {
            buttonStyle.SetSpriteButtonModeAndText(AppButtonStyleComponent.eButtonMode.Negative, AppLocalize.GetInstance().GetMsg(2609), 0);
        }
        else
        {
            buttonStyle.SetSpriteButtonModeAndText(AppButtonStyleComponent.eButtonMode.Positive, AppLocalize.GetInstance().GetMsg(2608), 0);
        }

        FAVORITE_BTN_OBJ.SetActive(true);

        return true;
    }

    /// <summary>
    /// true enlarges the picture and hides the skill panel, the ability root and the buttons; false
    /// reverses it. Whether ABILITY_ROOT_OBJ is active is how other methods tell the current zoom
    /// state.
    /// </summary>
    private void SetAbirityZoom(bool zoom)
    {
        m_pictureCom.SetPicturePanelZoom(zoom);

        m_pictureCom.SetSkillPanelActive(!zoom);
        ABILITY_ROOT_OBJ.SetActive(!zoom);

        BUTTON_ROOT_OBJ.SetActive(!zoom);
    }

    /// <summary>
    /// ボタンイベント処理
    /// </summary>
    /// <param name="button"></param>
    private void OnSelButton(GameObject button)
    {
        // Equals is called on the serialized fields, so each of the four must be assigned.
        if (VOICE_BTN_OBJ.Equals(button))
        {
        }
        else if (ZOOM_BTN_OBJ.Equals(button))
        {
            SetAbirityZoom(true);
        }
        else if (SCREEN_TOUCH_EVENT_BUTTON.Equals(button))
        {
            if (m_callbackInfo.onSelEnd != null)
            {
                m_callbackInfo.onSelEnd(null);
            }
        }
        else if (FAVORITE_BTN_OBJ.Equals(button))
        {
            OnSelFavorite();
        }
        else
        {
            // Handles buttons owned by the card panel. When it handles one, ABILITY_ROOT_OBJ
            // active (not zoomed) passes true and inactive passes false, which toggles the zoom.
            if(m_pictureCom.OnSelButton(button))
                SetAbirityZoom(aeGameObject.IsActive(ABILITY_ROOT_OBJ));
        }
    }

    /// <summary>
    /// Does nothing outside Action, so it is ignored during asset loading and favorite requests.
    /// </summary>
    private void OnSelectBackButton()
    {
        int rno = m_rno0;

        if (rno != (int)eStatusID.Action)
            return;

        // Not zoomed: the menu ends through the owner. Zoomed: ABILITY_ROOT_OBJ is inactive, so
        // false is passed and the zoom is undone.
        if (aeGameObject.IsActive(ABILITY_ROOT_OBJ))
        {
            if (m_callbackInfo.onSelBackEnd != null)
            {
                m_callbackInfo.onSelBackEnd(null);
            }

            SetRno((int)eStatusID.MenuEnd);
        }
        else
        {
            SetAbirityZoom(aeGameObject.IsActive(ABILITY_ROOT_OBJ));
        }
    }

    //お気に入りのON/OFF
    private void OnSelFavorite()
    {
        // Requests the opposite of the current flag and drops the new mark first.
        // WaitReqFavoriteFlg blocks the back button until a callback returns.
        AppMenuSetAbiFavoriteFlagFlow.sReqAbiInfo info = new AppMenuSetAbiFavoriteFlagFlow.sReqAbiInfo();
        info.abiData = m_ability_info.abilityData;
        info.flag = !m_ability_info.abilityData.IsFavorite();

        //NEWは消す
        if(m_ability_info.abilityData.IsNewAbility())
        {
            m_ability_info.abilityData.DropAbilityNew();
        }

        SetRno((int)eStatusID.WaitReqFavoriteFlg);

        m_reqFavoriteFlg.Request(info, OnReqSuccessEndFavoriteFlg, OnReqErrorEndFavoriteFlg);
    }

    /// <summary>
    /// Re-fetches the user data by its master data so that the button shows the stored flag, then
    /// returns to Action.
    /// </summary>
    private void OnReqSuccessEndFavoriteFlg(object obj = null)
    {
        //データの再取得
        m_ability_info.abilityData = AppModuleAbilityHelper.GetAbilityUserData(m_ability_info.abilityData.GetMasterData());

        //ボタンに情報を反映
        InitFavoriteButton();

        SetRno((int)eStatusID.Action);
    }

    /// <summary>
    /// An error of type Before returns straight to Action; any other type is passed to
    /// ExeErrorAfter, and the status stays WaitReqFavoriteFlg here.
    /// </summary>
    private void OnReqErrorEndFavoriteFlg(object obj = null)
    {
        switch (m_reqFavoriteFlg.GetErrorType())
        {
            case AppMenuReqHttpSeqFlowBase.eErrTypeID.Before:
                {
                    SetRno((int)eStatusID.Action);
                }
                break;
            default:
                {
                    m_reqFavoriteFlg.ExeErrorAfter();
                }
                break;
        }
    }

    /// <summary>
    /// Hides BASE_OBJ; the owner calls this when the detail screen is left.
    /// </summary>
    public void SetDefault()
    {
        BASE_OBJ.SetActive(false);
    }

    /// <summary>
    /// The front filter stays up until OnAssetsLoadEnd. The icon is cleared first, so a failed load
    /// leaves the picture with no icon.
    /// </summary>
    private void RequestAssets()
    {
        GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFrontFilterFlgID.Normal);

        SetRno((int)eStatusID.WaitRequestAssets);

        m_ability_info.iconAtras = null;
        
        AppAssetBundleManager.RequestAbility<GameObject>(m_ability_info.abilityData.GetMasterData(), OnAssetsLoadEnd, false);
    }

    private void OnAssetsLoadEnd<T>(T data, long handle_id, aeAssetBundleManager.eDownLoadState state, string error)
    {
        GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Normal);

        // On failure the error is logged and the screen is shown without the icon. The front
        // filter has already been removed.
        if (state != aeAssetBundleManager.eDownLoadState.Success)
        {
            aeDebug.Log(error);
            CompleteAssetsRequest();
            return;
        }

        // A result that is not a GameObject becomes null through the as cast.
        m_ability_info.iconAtras = data as GameObject;

        CompleteAssetsRequest();
    }
}
