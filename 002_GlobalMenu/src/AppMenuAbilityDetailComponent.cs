/*
 * Shows an ability detail screen and forwards its work to the AppMenuAbilityDetailRootComponent
 * found on ROOT_PANEL. Other code drives it by queueing requests under REQUEST_NAME, and Update
 * drains that queue before it ticks the child. InitFirst must come before Initialize: InitFirst
 * stores the callbacks and camera position and sets up the child, then Initialize turns on the
 * camera, hides parts of the global menu and hands the ability data to the child. The child
 * reports back or end through OnSelBackMenu and OnSelEndMenu, which hide the child, disable the
 * camera and notify the owner's back_end_prg.
 */
using System;
using UnityEngine;

public class AppMenuAbilityDetailComponent : AppMonoBehaviourBaseMenuExtend
{
    public enum eStatusID
    {
        Invalid,
        WaitStanby,
        Stanby,
        WaitInitialized,
        Action,
        EndMenu,
    }

    public enum eRequestID
    {
        InitFirst,
        Initialize,
        BackMenu,
    }

    /// <summary>
    /// Key that UpdateRequest uses to pull requests from AppRequestInfo, so senders must queue
    /// under this exact string.
    /// </summary>
    public const string REQUEST_NAME = "AppMenuAbilityDetailComponent";
    
    /// <summary>
    /// Filled from InitFirst's data, overwritten one handler at a time by a non-null callback in
    /// Initialize, and cleared by Release.
    /// </summary>
    private sSettingInfo m_setting_info;
    private sAbilityInfo m_ability_info;

    [SerializeField]
    private Camera CAMERA_OBJ;

    [SerializeField]
    private GameObject ROOT_OBJ;

    [SerializeField]
    private GameObject ROOT_PANEL;

    /// <summary>
    /// Taken from ROOT_PANEL in InitFirstAbilityDetail; it stays null when ROOT_PANEL is
    /// unassigned, and Update and InitializeAbilityDetail then skip the child.
    /// </summary>
    private AppMenuAbilityDetailRootComponent m_ability_detail_com;
    /// <summary>
    /// Starts as Normal, the first enum value; an Initialize call with null data keeps the mode
    /// from the previous call.
    /// </summary>
    private eMode m_mode;

    /// <summary>
    /// Expected as the boxed data object of InitFirst; the cast there unboxes a copy, and Set
    /// copies its fields in.
    /// </summary>
    public struct sSettingInfo
    {
        public Vector3 camPos;

        public OnStandby stanby_prg;
        public OnInitialized initialized_prg;
        public OnSelectBackEnd back_end_prg;
        public OnSelectEnd end_prg;

        public void Set(sSettingInfo info)
        {
            camPos = info.camPos;
            stanby_prg = info.stanby_prg;
            initialized_prg = info.initialized_prg;
            back_end_prg = info.back_end_prg;
            end_prg = info.end_prg;
        }

        public void Clear()
        {
            camPos = Vector3.zero;
            stanby_prg = null;
            initialized_prg = null;
            back_end_prg = null;
            end_prg = null;
        }
    }

    public struct sAbilityInfo
    {
        public AppAbilityUserData abilityUserData;
        public GameObject iconAtlas;

        public void Set(sAbilityInfo info)
        {
            abilityUserData = info.abilityUserData;
            iconAtlas = info.iconAtlas;
        }

        public void Clear()
        {
            abilityUserData = null;
            iconAtlas = null;
        }
    }

    public enum eMode
    {
        Normal,
        MasterData,
        Gasha,
        Battle,
        CharDetail,
    }

    /// <summary>
    /// Expected as the boxed data object of Initialize; rootPanelDepth goes to ROOT_PANEL's
    /// UIPanel, and the other fields are passed on to the child.
    /// </summary>
    public struct sDetailInfo
    {
        public sAbilityInfo abilityInfo;
        public eMode mode;
        public int rootPanelDepth;
        public bool inVisibleFavorite;

        public void Set(sDetailInfo info)
        {
            abilityInfo.Set(info.abilityInfo);
            mode = info.mode;
            rootPanelDepth = info.rootPanelDepth;
            inVisibleFavorite = info.inVisibleFavorite;
        }
    }

    private sDetailInfo m_detail_info;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Requests run before the child's Execute, so an InitFirst or Initialize queued this frame
        // takes effect in the same frame.
        UpdateRequest();

        if (m_ability_detail_com != null)
        {
            m_ability_detail_com.Execute();
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
    }

    /// <summary>
    /// Releases the child and drops the reference, then goes back to Invalid so the next InitFirst
    /// does the full setup again.
    /// </summary>
    public void Release()
    {
        if (m_ability_detail_com != null)
        {
            m_ability_detail_com.Release();
            m_ability_detail_com = null;
        }

        m_setting_info.Clear();

        SetRno((int)eStatusID.Invalid);

        SetMenuStatusID(eMenuStatusID.Invalid);
    }

    void UpdateRequest()
    {
        AppRequestInfoFactory.stRequestInfo reqData = new AppRequestInfoFactory.stRequestInfo();
        // Get fills reqData by ref and returns false once the queue for this name is empty, so all
        // pending requests run in order within one frame; BackMenu is accepted but does nothing.
        while (AppRequestInfo.Instance().Get(REQUEST_NAME, ref reqData))
        {
            eRequestID req_id = (eRequestID)reqData.detail.req_id;

            switch (req_id)
            {
                case eRequestID.InitFirst:
                    {
                        InitFirst(reqData.detail.data);
                    }
                    break;

                case eRequestID.Initialize:
                    {
                        Initialize(reqData.detail.data);
                    }
                    break;

                case eRequestID.BackMenu:
                    {

                    }
                    break;
            }
        }
    }

    /// <summary>
    /// When already set up (status not Invalid), this only calls the stanby_prg in the passed data
    /// and does not store that data, so a later caller still gets its standby notification.
    /// </summary>
    public override void InitFirst(object data = null)
    {
        if (GetMenuStatusID() != eMenuStatusID.Invalid)
        {
            if (data != null)
            {
                sSettingInfo info = (sSettingInfo)data;

                if(info.stanby_prg != null)
                {
                    info.stanby_prg(this);
                }
            }

            return;
        }


        if (data != null)
        {
            m_setting_info.Clear();
            m_setting_info.Set((sSettingInfo)data);
            CAMERA_OBJ.transform.localPosition = m_setting_info.camPos;
        }

        if (CAMERA_OBJ == null)
            return;

        // The camera stays off until Initialize turns it on.
        CAMERA_OBJ.enabled = false;

        // If the child component is missing, the status stays Invalid and no standby callback
        // fires.
        if (InitFirstAbilityDetail() == false)
            return;

        SetRno((int)eStatusID.Stanby);

        SetMenuStatusID(eMenuStatusID.Standby);

        if (AppUIHelper.IsActiveDelegate(m_setting_info.stanby_prg))
        {
            m_setting_info.stanby_prg(this);
        }
    }

    /// <summary>
    /// Each handler in a non-null callback replaces the one stored by InitFirst. CAMERA_OBJ must be
    /// assigned.
    /// </summary>
    public override void Initialize(object data = null, cCallbackInfo callback = null)
    {
        if (callback != null)
        {
            m_setting_info.stanby_prg = callback.onStandby;
            m_setting_info.initialized_prg = callback.onInitialized;
            m_setting_info.back_end_prg = callback.onSelBackEnd;
            m_setting_info.end_prg = callback.onSelEnd;
        }

        CAMERA_OBJ.enabled = true;

        GlobalMenu.AppGlobalMenu.Instance().HidePlayerInfo();
        GlobalMenu.AppGlobalMenu.Instance().HidePhoneInfo();
        GlobalMenu.AppGlobalMenu.Instance().HideHelp();
        GlobalMenu.AppGlobalMenu.Instance().HideMainButtonForce();

        // With null data, the detail info, mode and ability from the previous call are reused.
        if (data != null)
        {
            m_detail_info.Set((sDetailInfo)data);
            m_mode = m_detail_info.mode;
            m_ability_info.Set(m_detail_info.abilityInfo);

			UIPanel panel = ROOT_PANEL.GetComponent<UIPanel>();
			panel.depth = m_detail_info.rootPanelDepth;
        }

        // The new mark is dropped only in Normal mode and only for an ability owned by the current
        // user; in that mode abilityUserData must be non-null.
        if (m_mode != eMode.Gasha &&
            m_mode != eMode.Battle &&
            m_mode != eMode.MasterData &&
            m_mode != eMode.CharDetail)
        {
            if(m_ability_info.abilityUserData.GetUserId() == AppApplicationManager.GetUserDataInstance().GetUserId())
            {
                m_ability_info.abilityUserData.DropAbilityNew();
            }
        }

        InitializeAbilityDetail();

        SetRno((int)eStatusID.Action);

        SetMenuStatusID(eMenuStatusID.Active);

        if (AppUIHelper.IsActiveDelegate(m_setting_info.initialized_prg))
        {
            m_setting_info.initialized_prg(this);
        }

        return;
    }

    bool InitFirstAbilityDetail()
    {
        if (ROOT_PANEL != null)
        {
            m_ability_detail_com = ROOT_PANEL.GetComponent<AppMenuAbilityDetailRootComponent>();
            if (m_ability_detail_com == null)
                return false;

            m_ability_detail_com.InitFirst(null);
        }

        return true;
    }

    /// <summary>
    /// Converts the stored info into the child's sDetailInfo (rootPanelDepth is not passed on) and
    /// registers this object's handlers, so the child's back and end selections come back here.
    /// </summary>
    void InitializeAbilityDetail()
    {
        AppMenuAbilityDetailRootComponent.sDetailInfo inbound = new AppMenuAbilityDetailRootComponent.sDetailInfo();

        inbound.mode = m_mode;
        inbound.abilityInfo.abilityData = m_ability_info.abilityUserData;
        inbound.abilityInfo.iconAtras = m_ability_info.iconAtlas;
        inbound.inVisibleFavorite = m_detail_info.inVisibleFavorite;

        if (m_ability_detail_com == null)
            return;

        cCallbackInfo callback = new cCallbackInfo();
        callback.onStandby = OnStandbyMenu;
        callback.onInitialized = OnInitializedMenu;
        callback.onSelBackEnd = OnSelBackMenu;
        callback.onSelEnd = OnSelEndMenu;

        m_ability_detail_com.Initialize(inbound, callback);
    }

    void OnStandbyMenu(object obj = null)
    {
    }

    void OnInitializedMenu(object obj = null)
    {
    }

    /// <summary>
    /// Called by the child's back button, which only fires in the child's Action status. Hides the
    /// child, turns off the camera, notifies the owner and moves to EndMenu.
    /// </summary>
    void OnSelBackMenu(object obj = null)
    {
		m_ability_detail_com.SetDefault();
        CAMERA_OBJ.enabled = false;

        if (AppUIHelper.IsActiveDelegate(m_setting_info.back_end_prg))
        {
            m_setting_info.back_end_prg(null);
        }

        SetRno((int)eStatusID.EndMenu);
    }

    /// <summary>
    /// Acts only in Action. It notifies back_end_prg like OnSelBackMenu does, but it leaves the
    /// status unchanged.
    /// </summary>
    void OnSelEndMenu(object obj = null)
    {
        eStatusID no = (eStatusID)m_rno0;
        if (no != eStatusID.Action)
            return;

        m_ability_detail_com.SetDefault();

        CAMERA_OBJ.enabled = false;

        if (AppUIHelper.IsActiveDelegate(m_setting_info.back_end_prg))
        {
            m_setting_info.back_end_prg(null);
        }
    }

    /// <summary>
    /// Deactivates this component's own game object; always returns true.
    /// </summary>
    public bool SetDefault()
    {
        aeGameObject.SetActive(GetGameObject(), false);
        return true;
    }
}
