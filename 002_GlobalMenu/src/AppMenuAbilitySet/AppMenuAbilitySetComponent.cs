/*
 * Runs a character's ability-setting menu: a list of owned abilities, the unit's ability slots, a
 * detail panel and a sort menu, all driven by a per-frame status machine. Requests queued under
 * REQUEST_NAME are drained at the start of each Update. InitFirst must run first: it loads
 * prefabs, registers buttons and creates the HTTP flows. Initialize then binds one unit's data and
 * enters Action. A long press on an owned ability starts a drag handled by cFlickTarget, and a
 * drop on a slot opens a confirm box that leads to a strengthen, set or change request. The
 * completion window of that request moves the status to UpdateAbilityInfo, which rebuilds the data
 * and returns to Action.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using FlickTarget;
using GlobalMenu;
using AppMenuAbilitySet;

namespace AppMenuAbilitySet
{
    public class AppMenuAbilitySetComponent : AppMonoBehaviourBaseMenuExtend
    {
        /// <summary>
        /// Name under which AppRequestInfo queues requests for this menu; UpdateRequest takes every
        /// pending request with this name.
        /// </summary>
        public const string REQUEST_NAME = "AppMenuAbilitySetComponent";

        /// <summary>
        /// Request IDs read from reqInfo.detail.req_id. For InitFirst and Initialize,
        /// reqInfo.detail.data is passed on and must box an sSettingInfo or an sUnitDetailInfo
        /// respectively.
        /// </summary>
        public enum eRequestID : int
        {
            InitFirst = 0,      // 初期化(初回)
            Initialize,         // 初期化
            BackMenu,           // 戻る
        }

        /// <summary>
        /// Camera and callbacks handed in through InitFirst. standbyPrg fires at the end of
        /// InitFirst, initializedPrg at the end of Initialize and backEndPrg when RequestBackMenu
        /// closes the menu; each is skipped when null. cam goes into the flick target settings.
        /// </summary>
        public struct sSettingInfo
        {
            public Camera cam;                                          // カメラ
            public OnStandby standbyPrg;                                // スタンバイコールバック
            public OnInitialized initializedPrg;                        // 初期化終了コールバック
            public OnSelectBackEnd backEndPrg;                          // 選択終了後処理が終わった後コールバック

            /// <summary>
            /// Copies the four members from another instance; InitFirst uses it to take over the
            /// caller's settings.
            /// </summary>
            public void Set(sSettingInfo info)
            {
                cam = info.cam;
                standbyPrg = info.standbyPrg;
                initializedPrg = info.initializedPrg;
                backEndPrg = info.backEndPrg;
            }
        };

        // ステータスフラグ
        public enum eStatusID : int {
            /// <summary>
            /// Values of the menu status read back through m_rno0. Only Action, ActionFlick and
            /// UpdateAbilityInfo do work in Update; the window states just wait for a message box
            /// callback to move the status on.
            /// </summary>
            Invalid = 0,
            WaitStandby,                    // 待機完了待ち
            Standby,                        // 待機完了
            WaitInitialized,                // 初期化完了待ち
            Action,                         // アクション
            ActionFlick,                    // フリック
            ActionAddAbilityWin,            // アビリティ付け替え選択時ウィンドウ制御
            ActionAddAbilityCmpWin,         // アビリティ付け替え選択完了時ウィンドウ制御
            ActionLvUpAbilityWin,           // アビリティ強化確認ウィンドウ制御
            ActionLvUpAbilityCmpWin,        // アビリティ強化完了時ウィンドウ制御
            ActionOverWriteWin,             // 忘却確認ウィンドウ制御
            /// <summary>
            /// Second overwrite confirmation, reached only after the first was accepted and the
            /// gold check passed; a yes here sends the change request.
            /// </summary>
            ActionOverWriteWinRepeat,       // 同じアビへの忘却確認ウィンドウ制御
            ActionOverWriteCmpWin,          // 忘却完了時ウィンドウ制御
            ActionShop,                     // ショップへ
            UpdateAbilityInfo,              // アビリティ情報更新
            MenuEnd,                        // メニュー終了
        };

        // ボタンID
        private enum eButtonID : int
        {
            // 固定ボタン
            SortButton = 0,                                 // ソートボタン

            // ウィンドウボタン
            OverWriteWinYes = 1,                            // 忘却確認時はい
            OverWriteWinNo = 2,                             // 忘却確認時いいえ

            // アビリティセットリスト
            AbilitySetList = 50,                            // アビリティセットリストのアイコン

            // アビリティリスト
            AbilityList = 100,                              // アビリティリストのアイコン
            /// <summary>
            /// IDs within this menu's button group. RegistButtonEvent registers SortButton as 0,
            /// InitUnitInfoPanel gives the slots AbilitySetList (50) as their first priority and
            /// InitAbilityList gives the list AbilityList (100).
            /// </summary>
            AbilityListMax = 200,
        };

        // アイコンタイプ
        private enum eIconType
        {
            /// <summary>
            /// Used as the handle of the flick target group; Set marks the unit's slot icons as the
            /// drop area.
            /// </summary>
            Have = 0,           // 所持してあるアビリティ
            Set = 1,            // セットされているアビリティ
        };

        /// <summary>
        /// Inspector references. When a reference an Init helper needs is null, that helper returns
        /// false or throws, and InitFirst or Initialize aborts with ApplicationException; a null
        /// m_rootMenuPanelObj instead makes Initialize return without doing anything.
        /// </summary>
        [SerializeField]
        GameObject m_rootMenuPanelObj = null;

        [SerializeField]
        GameObject m_unitInfoPanelObj = null;

        [SerializeField]
        GameObject m_abilityListObj = null;

        [SerializeField]
        GameObject m_sortPanelObj = null;

        [SerializeField]
        GameObject m_sortBtnObj = null;

        [SerializeField]
        GameObject m_detachBtnObj = null;

        [SerializeField]
        GameObject m_upArrowObj = null;

        [SerializeField]
        GameObject m_downArrowObj = null;

        [SerializeField]
        GameObject m_dragIconPanelObj = null;

        [SerializeField]
        GameObject m_windowPanelObj = null;

        [SerializeField]
        GameObject m_abilityDetailPanelObj = null;

        /// <summary>
        /// Placeholder shown in the detail area while no ability is selected; it is shown and
        /// hidden opposite to m_abilityDetailInfoPanelCom.
        /// </summary>
        [SerializeField]
        GameObject m_abilityDetailDefTexObj = null;

        [SerializeField]
        GameObject m_parameterPanelObj = null;

        [SerializeField]
        GameObject m_faceIconObj = null;

        /// <summary>
        /// Copy of the caller's settings, filled once in InitFirst and used for the camera and the
        /// three callbacks.
        /// </summary>
        private sSettingInfo m_settingInfo;

        /// <summary>
        /// Unit being edited, replaced on each Initialize; UpdateAbilityInfo rewrites its player
        /// data, owned ability list and unit data after a successful request.
        /// </summary>
        private sUnitDetailInfo m_unitDetailInfo;

        private AppMenuAbilitySetListInterface m_abilityListInterface;

        /// <summary>
        /// Table view that shows the owned abilities, with m_abilityListInterface as its data
        /// source. Long presses disable it, and the reset paths and UpdateAbilityInfo enable it
        /// again.
        /// </summary>
        private aeUITableViewComponent m_abilityListCom;

        private GameObject m_unitPanelObj;
        private AppMenuAbilitySetUnitPanelComponent m_unitPanelCom;
        /// <summary>
        /// Slot icon objects taken from the unit panel and indexed by slot. The same index serves
        /// as the flick target handle and as the slot number sent in set requests.
        /// </summary>
        private GameObject[] m_unitPanelAbilityIconList;

        private GameObject m_dragIconObj;

        private FlickTarget.cFlickTarget m_flickTarget;
        /// <summary>
        /// Seconds a press must last to count as long; it is passed to the button group in
        /// RegistButtonEvent, so a later change only applies at the next registration.
        /// </summary>
        public float m_longPressTime = 0.6f;
        /// <summary>
        /// Kept as a field because ChangeDragIcon edits the drag return position and registers the
        /// whole setting again on each long press.
        /// </summary>
        private cFlickTarget.sFlickTargetSetting m_flickTargetSetting;

        /// <summary>
        /// Table row of the ability being dragged, saved in OnLongPressButton. UpdateAbilityInfo
        /// removes that row after a successful request.
        /// </summary>
        private int m_dragIconTableIndex;

        struct sFlickTargetInfo
        {
            public FlickTarget.sTargetInfo   targetInfo;
            public AppMenuAbilityIcon   targetIconCom;
            public AppAbilityUserData   abilityData;
        };

        struct sFlickDragInfo
        {
            public FlickTarget.sDragSpriteInfo dragInfo;
            public AppMenuAbilityIcon dragIconCom;
            public AppAbilityUserData abilityData;
        };

        /// <summary>
        /// Snapshot of one drop: the slot that was hit, the dragged icon, their abilities, and the
        /// slot index that the confirm windows act on. It lives in m_flickCompInfo between
        /// OnFlickTargetAttackSet and the later message box and request callbacks.
        /// </summary>
        struct sFlickCompInfo
        {
            public sFlickTargetInfo targetFlickInfo;
            public sFlickDragInfo dragFlickInfo;
            public int setAbilityIndex;

        }

        private sFlickCompInfo m_flickCompInfo;

        private GameObject m_abilityDetailInfoPanelObj;
        private AppMenuAbilitySetAbilityDetailPanelComponent m_abilityDetailInfoPanelCom;

        /// <summary>
        /// Icon whose selection frame is shown, kept so that the next selection can hide it;
        /// InitAbilityDetailInfo and Initialize clear it.
        /// </summary>
        private AppMenuAbilityIcon m_beforeSelIcon;

        /// <summary>
        /// Parallel to sortIdList: entry i of the sort menu selects sortIdList[i] for AppSort. For
        /// example, m_sortType 1 shows the Rarity button and sorts by AppSort.eAbilitySort.Rarity.
        /// </summary>
        private AppSortMenu.eType[] sortTypeList = {
            AppSortMenu.eType.AddParam,
            AppSortMenu.eType.Rarity,
            AppSortMenu.eType.Obtain
        };

        private AppSort.eAbilitySort[] sortIdList = {
            AppSort.eAbilitySort.AddNum,
            AppSort.eAbilitySort.Rarity,
            AppSort.eAbilitySort.Obtain
        };

        /// <summary>
        /// Index into both sort arrays. InitSortMenu resets it to 0 only while m_isInitialized is
        /// false, so it survives a second Initialize.
        /// </summary>
        private int m_sortType;

        private AppSortMenu.sSettingInfo m_sortMenuSettingInfo;

        /// <summary>
        /// HTTP flows created once in InitFirstHttpRequestFlow: strengthen for a drop of an ability
        /// that is already set, set for a free slot, and change for an overwrite.
        /// </summary>
        private AppAbilityStrengthenFlow m_abilityStrengthenFlow;
        private AppSetCharacterAbiFlow m_setCharacterAbiFlow;
        private AppChangeCharacterAbiFlow m_changeCharacterAbiFlow;

        private AppMenuUnitParameterComponent m_parameterPanelCom;

        /// <summary>
        /// Shop taken from the shared object cache by CreateShop and returned to the cache in
        /// Release.
        /// </summary>
        private GameObject m_shopObj;
        private AppMenuModuleShop m_shopCom;

        void Start()
        {
        }

        /// <summary>
        /// Pending requests are handled before the status switch, so a request that changes the
        /// status takes effect in the same frame.
        /// </summary>
        void Update()
        {
            UpdateRequest();

            switch ((eStatusID)m_rno0)
            {
                case eStatusID.Invalid:
                    break;
                case eStatusID.WaitStandby:
                    break;
                case eStatusID.WaitInitialized:
                    break;
                case eStatusID.Action:
                    UpdateActive();
                    break;
                // While dragging, the flick target gets both Update and LateUpdate. Its callbacks
                // OnFlickTargetAttackSet and OnFlickDragEndHaveIcon move the status away from
                // ActionFlick.
                case eStatusID.ActionFlick:
                    {
                        m_flickTarget.Update();
                    }
                    break;
                case eStatusID.UpdateAbilityInfo:
                    UpdateAbilityInfo();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Runs the flick target's late step only during a drag, after every Update of the frame.
        /// </summary>
        void LateUpdate()
        {
            switch ((eStatusID)m_rno0)
            {
                case eStatusID.ActionFlick:
                    {
                        m_flickTarget.LateUpdate();
                    }
                    break;
                default:
                    break;
            }
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        /// <summary>
        /// Undoes what InitFirst and Initialize built: the status goes back to Invalid, the button
        /// group is removed, the loaded panels are released and destroyed, the table is reset and
        /// the shop goes back to the cache. Clearing m_isInitialized lets InitFirst run in full
        /// again.
        /// </summary>
        public void Release()
        {
            m_isInitialized = false;

            SetRno((int)eStatusID.Invalid, 0, 0);
            SetMenuStatusID(eMenuStatusID.Invalid);

            DeleteButtonEvent();

            if (m_unitPanelCom != null)
            {
                m_unitPanelCom.Release();
                m_unitPanelCom = null;
            }

            if (m_unitPanelObj != null)
            {
                // Detaching before Destroy takes the panel out of the hierarchy at once, because
                // Unity destroys the object only at the end of the frame.
                m_unitPanelObj.transform.parent = null;
                Destroy(m_unitPanelObj);
                m_unitPanelObj = null;
            }

            if(m_abilityDetailInfoPanelCom != null)
            {
                m_abilityDetailInfoPanelCom.Release();
                m_abilityDetailInfoPanelCom = null;
            }

            if (m_abilityDetailInfoPanelObj != null)
            {
                m_abilityDetailInfoPanelObj.transform.parent = null;
                Destroy(m_abilityDetailInfoPanelObj);
                m_abilityDetailInfoPanelObj = null;
            }

            if(m_abilityListCom != null)
            {
                m_abilityListCom.Reset(true);
            }

            if(m_shopCom != null)
            {
                m_shopCom.Release();
                m_shopCom = null;
            }

            if(m_shopObj != null)
            {
                // The shop came from AppShareCacheObject, so it is handed back there rather than
                // destroyed.
                AppShareCacheObject.Instance().DeleteObject(m_shopObj);
                m_shopObj = null;
            }
        }

        // リクエスト受信
        void UpdateRequest()
        {
            // One info struct is reused. The loop keeps taking requests until Get reports none
            // left, so several requests queued in one frame all run, in order, within this Update.
            AppRequestInfoFactory.stRequestInfo reqInfo = new AppRequestInfoFactory.stRequestInfo();

            while (AppRequestInfo.Instance().Get(REQUEST_NAME, ref reqInfo))
            {
                eRequestID reqID = (eRequestID)reqInfo.detail.req_id;
                switch (reqID)
                {
                    case eRequestID.InitFirst:
                        {
                            InitFirst(reqInfo.detail.data);
                        }
                        break;
                    case eRequestID.Initialize:
                        {
                            Initialize(reqInfo.detail.data);
                        }
                        break;
                    case eRequestID.BackMenu:
                        {
                            RequestBackMenu();
                        }
                        break;
                }
            }
        }

        // 初回初期化
        public override void InitFirst(object data = null)
        {
            // Returns early once Initialize has completed. Only Initialize and Release change
            // m_isInitialized, so repeated calls before Initialize redo the setup, and the load
            // helpers keep objects they already hold.
            if(m_isInitialized == true)
            {
                return;
            }

            // Unboxing requires data to be a boxed sSettingInfo; null or another type makes this
            // cast throw.
            m_settingInfo.Set((sSettingInfo)data);

            RegistButtonEvent();

            // Standby is set before the loads, so a load failure throws with the status already at
            // Standby.
            SetRno((int)eStatusID.Standby, 0, 0);
            SetMenuStatusID(eMenuStatusID.Standby);

            // Each helper returns false when an inspector reference is missing; any failure throws
            // ApplicationException before standbyPrg is called.
            if (InitFirstUnitPanel() == false)
            {
                throw new ApplicationException();
            }

            if (InitFirstTableView() == false)
            {
                throw new ApplicationException();
            }

            if(InitFirstDragIcon() == false)
            {
                throw new ApplicationException();
            }

            if(InitFirstAbilityDetailInfoPanel() == false)
            {
                throw new ApplicationException();
            }

            if(InitFirstHttpRequestFlow() == false)
            {
                throw new ApplicationException();
            }

            if (m_settingInfo.standbyPrg != null)
            {
                m_settingInfo.standbyPrg(this);
            }
        }

        // ユニットパネル初回初期化
        private bool InitFirstUnitPanel()
        {
            if(m_unitInfoPanelObj == null)
            {
                return false;
            }

            // Already loaded: the existing panel is kept, so repeated InitFirst calls do not load
            // a second one.
            if (m_unitPanelObj != null)
            {
                return true;
            }

            m_unitPanelObj = aeResource.Load<GameObject>((int)aeResource.eTag.None, "Prefabs/Menu/" + "CharacterDetail/AbilitySet/AbilitySetUnitPanel", true);

            if (m_unitPanelObj == null)
            {
                throw new ApplicationException();
            }

            m_unitPanelCom = m_unitPanelObj.GetComponent<AppMenuAbilitySetUnitPanelComponent>();

            if (m_unitPanelCom == null)
            {
                throw new ApplicationException();
            }

            m_unitPanelCom.SetDefault();

            // The loaded panel is parented under m_unitInfoPanelObj with zero local position and
            // unit scale, so it takes the layout of that panel.
            m_unitPanelObj.transform.parent = m_unitInfoPanelObj.transform;
            m_unitPanelObj.transform.localPosition = Vector3.zero;
            m_unitPanelObj.transform.localScale = Vector3.one;

            return true;
        }

        // テーブルビュー初回初期化
        private bool InitFirstTableView()
        {
            if(m_abilityListObj == null)
            {
                return false;
            }

            // The list interface is created once and kept; InitAbilityList later fills it with
            // sorted data on each Initialize.
            if(m_abilityListInterface == null)
            {
                m_abilityListInterface = new AppMenuAbilitySetListInterface();
                m_abilityListInterface.Reset();
            }

            m_abilityListCom = m_abilityListObj.GetComponent<aeUITableViewComponent>();

            if(m_abilityListCom == null)
            {
                throw new ApplicationException();
            }

            return true;
        }

        /// <summary>
        /// Loads one list item prefab to act as the floating icon during drags. It starts hidden,
        /// and ChangeDragIcon fills it and shows it on each long press.
        /// </summary>
        private bool InitFirstDragIcon()
        {
            if(m_dragIconPanelObj == null)
            {
                return false;
            }

            if (m_dragIconObj != null)
            {
                return true;
            }

            m_dragIconObj = aeResource.Load<GameObject>((int)aeResource.eTag.None, "Prefabs/Menu/" + "CharacterDetail/AbilitySet/AbilitySetListItem", true);
            if(m_dragIconObj == null)
            {
                return false;
            }

            m_dragIconObj.transform.parent = m_dragIconPanelObj.transform;
            m_dragIconObj.transform.localPosition = Vector3.zero;
            m_dragIconObj.transform.localScale = Vector3.one;
            m_dragIconObj.SetActive(false);

            return true;
        }

        /// <summary>
        /// Loads the detail panel once, parents it under m_abilityDetailPanelObj and hides it. Any
        /// missing piece returns false, and InitFirst then throws.
        /// </summary>
        private bool InitFirstAbilityDetailInfoPanel()
        {
            if(m_abilityDetailPanelObj == null)
            {
                return false;
            }

            if(m_abilityDetailInfoPanelObj != null)
            {
                return true;
            }

            m_abilityDetailInfoPanelObj = aeResource.Load<GameObject>((int)aeResource.eTag.None, "Prefabs/Menu/" + "CharacterDetail/AbilitySet/AbilityDetailPanel", true);

            if(m_abilityDetailInfoPanelObj == null)
            {
                return false;
            }

            m_abilityDetailInfoPanelCom = m_abilityDetailInfoPanelObj.GetComponent<AppMenuAbilitySetAbilityDetailPanelComponent>();

            if(m_abilityDetailInfoPanelCom == null)
            {
                return false;
            }

            m_abilityDetailInfoPanelObj.transform.parent = m_abilityDetailPanelObj.transform;
            m_abilityDetailInfoPanelObj.transform.localPosition = Vector3.zero;
            m_abilityDetailInfoPanelObj.transform.localScale = Vector3.one;
            m_abilityDetailInfoPanelCom.Hide();

            return true;
        }

        /// <summary>
        /// Creates each request flow only when it is still null and returns true in every case.
        /// </summary>
        private bool InitFirstHttpRequestFlow()
        {
            if(m_abilityStrengthenFlow == null)
            {
                m_abilityStrengthenFlow = new AppAbilityStrengthenFlow();
            }

            if(m_setCharacterAbiFlow == null)
            {
                m_setCharacterAbiFlow = new AppSetCharacterAbiFlow();
            }

            if(m_changeCharacterAbiFlow == null)
            {
                m_changeCharacterAbiFlow = new AppChangeCharacterAbiFlow();
            }

            return true;
        }

        // 初期化
        public override void Initialize(object data = null, cCallbackInfo callback = null)
        {
            // Without the root panel, the unit data is not even read.
            if (m_rootMenuPanelObj == null)
            {
                return;
            }

            // data must box an sUnitDetailInfo, or this cast throws.
            m_unitDetailInfo = (sUnitDetailInfo)data;
        
            m_rootMenuPanelObj.SetActive(true);
                        
            // InitUnitInfoPanel must come before InitFlickTarget, which reads the slot icon list
            // that InitUnitInfoPanel fills.
            if(InitUnitInfoPanel() == false)
            {
                throw new ApplicationException();
            }

            if(InitParameter() == false)
            {
                throw new ApplicationException();
            }

            if(InitFaceIcon() == false)
            {
                throw new ApplicationException();
            }

            if (InitAbilityList() == false)
            {
                throw new ApplicationException();
            }

            if (InitAbilityDetailInfo() == false)
            {
                throw new ApplicationException();
            }

            if (InitFlickTarget() == false)
            {
                throw new ApplicationException();
            }

            if (InitSortMenu() == false)
            {
                throw new ApplicationException();
            }

            m_beforeSelIcon = null;

            // Set before the status moves to Action, so later InitFirst requests return early and
            // InitSortMenu keeps the sort index on the next Initialize.
            m_isInitialized = true;

            SetRno((int)eStatusID.Action, 0, 0);

            if (m_settingInfo.initializedPrg != null)
            {
                m_settingInfo.initializedPrg(this);
            }
        }

        /// <summary>
        /// Throws directly on a missing reference instead of returning false. The component is
        /// looked up once and reused, and its result is that of InitItem.
        /// </summary>
        private bool InitParameter()
        {
            if(m_parameterPanelObj == null)
            {
                throw new ApplicationException();
            }

            if (m_parameterPanelCom == null)
            {
                m_parameterPanelCom = m_parameterPanelObj.GetComponent<AppMenuUnitParameterComponent>();
                if (m_parameterPanelCom == null)
                {
                    throw new ApplicationException();
                }
            }

            AppMenuUnitParameterComponent.sSettingInfo setInfo = new AppMenuUnitParameterComponent.sSettingInfo();

            setInfo.unitInfo = m_unitDetailInfo.unitInfo.unitInfo;

            return m_parameterPanelCom.InitItem(setInfo);
        }

        /// <summary>
        /// Looks up the face icon component on each call and initializes it with the current unit's
        /// info; the result of InitItem is returned.
        /// </summary>
        private bool InitFaceIcon()
        {
            if(m_faceIconObj == null)
            {
                throw new ApplicationException();
            }

            AppMenuUnitFaceIcon iconCom = m_faceIconObj.GetComponent<AppMenuUnitFaceIcon>();

            if(iconCom == null)
            {
                throw new ApplicationException();
            }

            AppMenuUnitFaceIcon.sSettingInfo info = new AppMenuUnitFaceIcon.sSettingInfo();
            info.unitInfo = m_unitDetailInfo.unitInfo.unitInfo;

            return iconCom.InitItem(info);
        }


        // ユニットパネル初期化
        private bool InitUnitInfoPanel()
        {
            // Also called from UpdateAbilityInfo to redraw the slots with refreshed data. It
            // returns false when InitFirstUnitPanel did not load the panel.
            if(m_unitInfoPanelObj == null)
            {
                return false;
            }
            
            if(m_unitPanelObj == null)
            {
                return false;
            }
            
            if(m_unitPanelCom == null)
            {
                return false;
            }

            AppMenuAbilitySetUnitPanelComponent.sSettingInfo setInfo = new AppMenuAbilitySetUnitPanelComponent.sSettingInfo();

            setInfo.btnGpPri = (int)AppBtnEventGpPri.ePri.CharacterDetailAbilitySet;
            // Slot buttons go into this menu's button group with eButtonID.AbilitySetList (50) as
            // their first priority.
            setInfo.btnPriTop = (int)eButtonID.AbilitySetList;
            setInfo.unitDetailInfo.Set(m_unitDetailInfo);

            if (m_unitPanelCom.Initialize(setInfo) == false)
            {
                throw new ApplicationException();
            }

            // Taken again on each call, so the flick targets and slot lookups see the icons of the
            // current unit.
            m_unitPanelAbilityIconList = m_unitPanelCom.GetAbilityIconList();
            
            return true;
        }

        // アビリティリスト初期化
        private bool InitAbilityList()
        {
            if(m_abilityListObj == null)
            {
                return false;
            }

            AppMenuAbilitySetListInterface.sSettingInfo setInfo = new AppMenuAbilitySetListInterface.sSettingInfo();
            setInfo.btnGpPri = (int)AppBtnEventGpPri.ePri.CharacterDetailAbilitySet;
            setInfo.btnPri = (int)eButtonID.AbilityList;
            setInfo.btnPriMax = (int)eButtonID.AbilityList;
            // The owned abilities are sorted by the AppSort key paired with the current sort index
            // before they are handed to the interface.
            setInfo.abilityList = AppSort.Ability(m_unitDetailInfo.unitInfo.abilityList, this.sortIdList[m_sortType]);
            setInfo.iconType = AppMenuAbilityIcon.eType.abilityEdit;
            setInfo.abilityInfoList = m_unitDetailInfo.abilityAssetsList;

            if(m_abilityListInterface.Initialize(setInfo) == false)
            {
                throw new ApplicationException();
            }

            aeUITableViewComponent.stSetting settingInfo = new aeUITableViewComponent.stSetting();

            settingInfo.target = m_abilityListInterface;

            // Binds the table to the freshly filled interface, which replaces any list shown
            // before.
            m_abilityListCom.Initialize(settingInfo);

            return true;
        }

        // アビリティ詳細初期化
        private bool InitAbilityDetailInfo()
        {
            // Resets the detail area to the placeholder and forgets the selected icon. It is used
            // by Initialize, UpdateAbilityInfo and a sort change.
            if(m_abilityDetailDefTexObj == null)
            {
                return false;
            }

            if(m_abilityDetailInfoPanelCom == null)
            {
                return false;
            }

            m_abilityDetailDefTexObj.SetActive(true);
            m_abilityDetailInfoPanelCom.Hide();

            m_beforeSelIcon = null;

            return true;
        }

        // 並び替えメニュー初期化
        private bool InitSortMenu()
        {
            if(m_sortPanelObj == null)
            {
                return false;
            }

            if(m_sortBtnObj == null)
            {
                return false;
            }

            // Only before the first completed Initialize, or after Release, is the sort choice
            // reset to the first entry.
            if(m_isInitialized == false)
            {
                m_sortType = 0;
            }

            AppMenuSortButton sortBtnCom = m_sortBtnObj.GetComponent<AppMenuSortButton>();

            if(sortBtnCom == null)
            {
                throw new ApplicationException();
            }

            // The sort menu singleton is reconfigured on each call: it drops from the sort panel's
            // position, lists the sortTypeList entries with 10 units of spacing, and calls
            // OnSelectSortButton with the chosen index.
            m_sortMenuSettingInfo.rootPos = m_sortPanelObj.transform.localPosition;
            m_sortMenuSettingInfo.typeList = this.sortTypeList;
            m_sortMenuSettingInfo.selIndex = m_sortType;
            m_sortMenuSettingInfo.iconSize = sortBtnCom.GetSize();
            m_sortMenuSettingInfo.space = 10;
            m_sortMenuSettingInfo.clipSize = new Vector2(m_sortMenuSettingInfo.iconSize.x, m_sortMenuSettingInfo.iconSize.y * sortTypeList.Length + (m_sortMenuSettingInfo.space * sortTypeList.Length - 1));
            m_sortMenuSettingInfo.prg = OnSelectSortButton;
            AppSortMenu.Instance().Initialize(m_sortMenuSettingInfo);

            // アイコンを初期化
            sortBtnCom.InitButton(m_sortType, AppSortMenu.Instance().GetSortBtnAtlasName(), AppSortMenu.Instance().GetBtnSpriteName(m_sortType));

            return true;
        }

        // フリック初期化
        private bool InitFlickTarget()
        {
            // Without slot icons there is nothing to drop on, so the method returns false and
            // Initialize throws.
            if(m_unitPanelAbilityIconList == null)
            {
                return false;
            }

            // Created once, but Initialize and RegistTarget run on every call, so the targets
            // always match the current unit's slots.
            if (m_flickTarget == null)
            {
                m_flickTarget = new cFlickTarget();
            }
            
            m_flickTarget.Initialize();
            m_flickTarget.SetReleaseFriction(100f);

            m_flickTargetSetting.cam = m_settingInfo.cam;
            m_flickTargetSetting.dragSpInfo.handle = 0;
            m_flickTargetSetting.dragSpInfo.sprite = m_dragIconObj.GetComponent<aeNGUISpriteExtend>();
            m_flickTargetSetting.dragSpInfo.reversInfo.wdPos = Vector3.zero;
            m_flickTargetSetting.dragSpInfo.collision.box = m_dragIconObj.GetComponent<BoxCollider>();
            // The drag sprite is the shared drag icon; the end of its drag goes to
            // OnFlickDragEndHaveIcon, and drops on a slot go to the group callback
            // OnFlickTargetAttackSet.
            m_flickTargetSetting.dragSpInfo.prog = OnFlickDragEndHaveIcon;

            m_flickTargetSetting.targetAreaInfo.areaList = new FlickTarget.sTargetGroupInfo[1];
            m_flickTargetSetting.targetAreaInfo.areaList[0].targetList = new FlickTarget.sTargetInfo[m_unitPanelAbilityIconList.Length];
            m_flickTargetSetting.targetAreaInfo.areaList[0].handle = (int)eIconType.Set;
            m_flickTargetSetting.targetAreaInfo.areaList[0].prog = OnFlickTargetAttackSet;
            // A slot with no icon object or no aeNGUISpriteExtend keeps a default entry, so
            // targetList keeps the same length and indices as m_unitPanelAbilityIconList.
            for (int i = 0; i < m_unitPanelAbilityIconList.Length; i++)
            {
                if(m_unitPanelAbilityIconList[i] == null)
                {
                    continue;
                }

                aeNGUISpriteExtend sprite = m_unitPanelAbilityIconList[i].GetComponent<aeNGUISpriteExtend>();

                if(sprite == null)
                {
                    continue;
                }

                m_flickTargetSetting.targetAreaInfo.areaList[0].targetList[i].handle = i;
                m_flickTargetSetting.targetAreaInfo.areaList[0].targetList[i].sprite = sprite;
                m_flickTargetSetting.targetAreaInfo.areaList[0].targetList[i].collision.box = m_unitPanelAbilityIconList[i].GetComponent<BoxCollider>();
                m_flickTargetSetting.targetAreaInfo.areaList[0].targetList[i].reversInfo.sprite = sprite;
            }

            m_flickTargetSetting.isNoWaitPress = true;

            m_flickTarget.RegistTarget(m_flickTargetSetting);

            return true;
        }


        // ショップ作成
        private bool CreateShop()
        {
            // Reuses the shop when both the object and the component exist. Otherwise it takes the
            // shop from the shared cache, resets it and activates it.
            if(m_shopObj != null && m_shopCom != null)
            {
                return true;
            }

            if(m_shopObj == null)
            {
                m_shopObj = AppShareCacheObject.Instance().GetMenuObject("Prefabs/Menu/Shop/ShopMenuRoot");
                if (m_shopObj == null)
                {
                    throw new ApplicationException();
                }
            }


            m_shopCom = m_shopObj.GetComponent<AppMenuModuleShop>();
            m_shopCom.SetDefault();

            m_shopObj.SetActive(true);

            return true;
        }

        // ドラッグアイコンを差し替える
        private bool ChangeDragIcon(GameObject baseObj)
        {
            // Turns the hidden drag icon into a copy of the pressed icon, placed over it. It
            // returns false when either object lacks an AppMenuAbilityIcon.
            if(baseObj == null)
            {
                return false;
            }

            AppMenuAbilityIcon iconBaseComp = baseObj.GetComponent<AppMenuAbilityIcon>();

            if(iconBaseComp == null)
            {
                return false;
            }
            
            AppMenuAbilityIcon iconDragComp = m_dragIconObj.GetComponent<AppMenuAbilityIcon>();

            if(iconDragComp == null)
            {
                return false;
            }

            AppMenuAbilityIcon.sSettingInfo settingInfo = iconBaseComp.GetSettingInfo();

            iconDragComp.InitItem(settingInfo);
            m_dragIconObj.transform.position = baseObj.transform.position;
            m_dragIconObj.transform.localScale = baseObj.transform.localScale;
            m_dragIconObj.SetActive(true);
            // The pressed icon's world position becomes the return point for a cancelled drag, and
            // the settings are registered again so the flick target uses that position.
            m_flickTargetSetting.dragSpInfo.reversInfo.wdPos = baseObj.transform.position;
            m_flickTarget.RegistTarget(m_flickTargetSetting);

            return true;
        }

        // アップデート中処理
        private void UpdateActive()
        {
            // In Action, only the scroll arrows need per-frame work; taps and long presses arrive
            // through the button callbacks.
            UpdateAbilityListArrow();
        }

        // アビリティ情報を更新
        private void UpdateAbilityInfo()
        {
            // アビリティ一覧データ再組み立て
            m_unitDetailInfo.unitInfo.unitInfo.playerData = AppApplicationManager.GetUserDataInstance();
            // Entered from the completion windows after a successful request. It reloads the
            // player data and the owned ability list from the global user data, fetches fresh unit
            // data by the unit's master data, and redraws the slots.
            m_unitDetailInfo.unitInfo.abilityList = AppApplicationManager.GetUserDataInstance().GetIndepAbilityList();

            // ユニット情報再組み立て
            m_unitDetailInfo.unitInfo.unitInfo.unitData = AppModuleUnitHelper.GetUnitUserData(m_unitDetailInfo.unitInfo.unitInfo.unitData.GetMasterData());

            InitUnitInfoPanel();

            // The dragged ability is removed from both the interface data and the table, using the
            // row saved in OnLongPressButton, and the table disabled during the drag is enabled
            // again.
            m_abilityListInterface.DeleteListIndex(m_dragIconTableIndex);
            m_abilityListCom.enabled = true;
            m_abilityListCom.DeleteItem(m_dragIconTableIndex);

            InitAbilityDetailInfo();

            AppGlobalMenu.Instance().HideFrontFilter(eFrontFilterFlgID.Normal);

            SetRno((int)eStatusID.Action, 0, 0);
        }

        // アビリティリストの矢印表示制御
        private void UpdateAbilityListArrow()
        {
            // The up arrow shows while the table reports hidden rows at the minimum side and the
            // down arrow while it reports them at the maximum side, both with a zero margin. A
            // missing table or arrow skips the update.
            if(m_abilityListCom == null)
            {
                return;
            }

            if(m_upArrowObj == null)
            {
                return;
            }

            if(m_downArrowObj == null)
            {
                return;
            }

            if (m_abilityListCom.IsInvisibleRowMin(0f) == true)
            {
                m_upArrowObj.SetActive(true);
            }
            else
            {
                m_upArrowObj.SetActive(false);
            }

            if (m_abilityListCom.IsInvisibleRowMax(0f) == true)
            {
                m_downArrowObj.SetActive(true);
            }
            else
            {
                m_downArrowObj.SetActive(false);
            }
        }



        // ボタンイベント登録
        void RegistButtonEvent()
        {
            // An existing group with this priority is deleted first, so the group is created fresh
            // with this menu's tap and long-press handlers.
            if (AppButtonEventManager.Instance().IsRegistGroupPri((int)AppBtnEventGpPri.ePri.CharacterDetailAbilitySet) == true)
            {
                AppButtonEventManager.Instance().DeleteGroup((int)AppBtnEventGpPri.ePri.CharacterDetailAbilitySet);
            }

            AppButtonEventManager.Instance().CreateGroup((int)AppBtnEventGpPri.ePri.CharacterDetailAbilitySet, OnSelButton, OnLongPressButton, m_longPressTime);

            // 固定ボタン
            if (m_sortBtnObj != null)
            {
                // Only the sort button is registered here; slot and list icons are registered
                // through their own components with the priorities set in Initialize.
                AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.CharacterDetailAbilitySet, (int)eButtonID.SortButton, m_sortBtnObj);
            }
        }

        // ボタンイベント解除
        void DeleteButtonEvent()
        {
            AppButtonEventManager.Instance().DeleteGroup((int)AppBtnEventGpPri.ePri.CharacterDetailAbilitySet);
        }

        // 戻る
        void RequestBackMenu()
        {
            // The request has already been taken from the queue, so a back request that arrives
            // during a drag or an open window is dropped, not retried.
            if (m_rno0 != (int)eStatusID.Action)
            {
                return;   // リクエストを受け付けないステータス
            }

            // Moves to Standby, hides the unit panel and the root panel, then reports through
            // backEndPrg.
            SetRno((int)eStatusID.Standby, 0, 0);

            if(m_unitPanelCom != null)
            {
                m_unitPanelCom.Hide();
            }

            m_rootMenuPanelObj.SetActive(false);
            SetMenuStatusID(eMenuStatusID.Standby);

            if (m_settingInfo.backEndPrg != null)
            {
                m_settingInfo.backEndPrg(this);
            }
        }

        // デフォルト状態に
        public void SetDefault()
        {
            // Hides the whole menu without touching status or data.
            if (m_rootMenuPanelObj != null)
            {
                m_rootMenuPanelObj.SetActive(false);
            }
        }

        // アビリティ保存or忘却キャンセル
        void SetAbilitySetReqErrAfterReset()
        {
            // Shared return path to Action after a cancel or a Before error: it re-enables the
            // table disabled by the long press and calls RestrictWithinBounds(false) on it.
            m_abilityListCom.enabled = true;
            m_abilityListCom.RestrictWithinBounds(false);
            SetRno((int)eStatusID.Action, 0, 0);
        }

        // ボタン選択時
        void OnSelButton(GameObject button)
        {
            // Taps act only in Action. The sort button opens the sort menu, and any other button
            // carrying an AppMenuAbilityIcon shows its detail; taps while an overwrite window is
            // open do nothing.
            switch ((eStatusID)m_rno0)
            {
                case eStatusID.Action:
                    {
                        // ソートボタン
                        if (m_sortBtnObj.Equals(button) == true)
                        {
                            AppSortMenu.Instance().Show();
                        }
                        else
                        {
                            // アビリティ情報のセット
                            AppMenuAbilityIcon abilityIconCom = button.GetComponent<AppMenuAbilityIcon>();
                            if(abilityIconCom != null)
                            {
                                SetDispAbilityDetail(abilityIconCom);
                            }
                        }
                    }
                    break;
                case eStatusID.ActionOverWriteWin:
                case eStatusID.ActionOverWriteWinRepeat:
                    {
                       //  ウィンドウの制御（なにもしない）
                    }
                    break;
                default:
                    break;
            }
        }

        // ボタン長押し時
        void OnLongPressButton(GameObject button)
        {
            // A long press in Action starts a drag: the drag icon copies the pressed button and
            // the button's detail is shown.
            switch ((eStatusID)m_rno0)
            {
                case eStatusID.Action:
                    {

                        // アビリティ情報のセット
                        ChangeDragIcon(button);
                        AppMenuAbilityIcon abilityIconCom = button.GetComponent<AppMenuAbilityIcon>();
                        if (abilityIconCom != null)
                        {
                            SetDispAbilityDetail(abilityIconCom);
                        }

                        // The table row is saved for UpdateAbilityInfo, and the table component
                        // stays disabled until a reset path or UpdateAbilityInfo enables it again.
                        m_dragIconTableIndex = m_abilityListCom.GetIndex(button);

                        m_abilityListCom.enabled = false;

                        SetRno((int)eStatusID.ActionFlick, 0, 0);
                    }
                    break;
                default:
                    break;
            }
        }


        // フリックドラッグからの戻り専用処理(アビリティ付け替えで指定を間違えた時)
        void OnFlickDragEndHaveIcon(bool revers, int handle, aeNGUISpriteExtend sprite)
        {
            // Without a sprite, the callback does nothing.
            if (sprite == null)
            {
                return;
            }

            // When revers is true, the menu goes back to Action through the shared reset;
            // otherwise the status is left unchanged.
            if (revers == true)
            {
                SetAbilitySetReqErrAfterReset();
                return;
            }
        }

        // アビリティ付け替え時
        void OnFlickTargetAttackSet(int gpHandle, FlickTarget.sTargetInfo targetInfo, FlickTarget.sDragSpriteInfo attachInfo)
        {
            // Handles a drop on a slot, checking in this order. If the dragged ability is already
            // set, it asks to strengthen. Otherwise, if a free unlocked slot exists, it asks to
            // set the ability into the first free slot, whichever slot was hit. Otherwise it asks
            // to overwrite the hit slot if that slot is unlocked. Example: slots 0 and 1 hold
            // abilities and slot 2 is empty and unlocked; dropping on slot 0 asks to set the
            // ability into slot 2.
            int selIndex = GetSetAbilityIconIndex(targetInfo.sprite);

            // A sprite that is not a slot icon ends the drop here with the status still
            // ActionFlick.
            if (selIndex < 0)
            {
                return;
            }

            // Both sides of the drop are copied into m_flickCompInfo, because the confirm
            // callbacks run later and read them from there.
            m_flickCompInfo.targetFlickInfo.targetInfo.set(targetInfo);
            m_flickCompInfo.targetFlickInfo.targetIconCom = targetInfo.sprite.gameObject.GetComponent<AppMenuAbilityIcon>();
            m_flickCompInfo.targetFlickInfo.abilityData = m_flickCompInfo.targetFlickInfo.targetIconCom.GetSettingInfo().abilityData;

            m_flickCompInfo.dragFlickInfo.dragInfo.set(attachInfo);
            m_flickCompInfo.dragFlickInfo.dragIconCom = attachInfo.sprite.gameObject.GetComponent<AppMenuAbilityIcon>();
            m_flickCompInfo.dragFlickInfo.abilityData = m_flickCompInfo.dragFlickInfo.dragIconCom.GetSettingInfo().abilityData;

            // セットアビリティリストにドラッグしたアビリティと同じアビが存在するか
            int haveSameAbilitySetIndex = IsExistSetAbilityList(m_flickCompInfo.dragFlickInfo.abilityData);

            // 選択アビが同じだった場合の処理（アビリティ強化の確認メッセージ表示）
            if (haveSameAbilitySetIndex >= 0)
            {
                // Matching is by ability ID, so a different owned copy of an ability that is
                // already set still leads to the strengthen path, with the index of that set
                // entry.
                m_flickCompInfo.setAbilityIndex = haveSameAbilitySetIndex;

                // 今までのメッセージは全て強化メッセージを表示
                AppMessageBox.ShowConfirm(
                        AppLocalize.GetInstance().GetMsg(1602),
                        AppLocalize.GetInstance().GetMsg(1603),
                        new AppMessageBox.stButton(OnLvUpAbilityWinYes, AppMessageBox.stButton.eType.Yes),
                        new AppMessageBox.stButton(OnLvUpAbilityWinNo, AppMessageBox.stButton.eType.No),
                        new AppMessageBox.stBoxState("ScaleStart", true)
                );

                SetRno((int)eStatusID.ActionLvUpAbilityWin, 0, 0);
                return;
            }

            // 空きスロットに付けられる場合
            int openSlotFreeTopIndex = GetSetAbilityFreeAreaTopIndex();

            // 空きスロットに付ける場合
            if(openSlotFreeTopIndex >= 0)
            {
                // The set request later uses this first free slot index as its slot number.
                m_flickCompInfo.setAbilityIndex = openSlotFreeTopIndex;


                AppMessageBox.ShowConfirm(
                        AppLocalize.GetInstance().GetMsg(1604),
                        AppLocalize.GetInstance().GetMsg(1605),
                        new AppMessageBox.stButton(OnSelAddAbilityWinYes, AppMessageBox.stButton.eType.Yes),
                        new AppMessageBox.stButton(OnSelAddAbilityWinNo, AppMessageBox.stButton.eType.No),
                        new AppMessageBox.stBoxState("ScaleStart", true)
                );

                SetRno((int)eStatusID.ActionAddAbilityWin, 0, 0);
                return;
            }


            // その他
            m_flickCompInfo.setAbilityIndex = selIndex;

            // ロックされていたらいけない
            AppMenuAbilityIcon abilityIconCom = m_unitPanelAbilityIconList[selIndex].GetComponent<AppMenuAbilityIcon>();

            // 付けたいスロットがロックでないか
            if (abilityIconCom.GetSettingInfo().isLock == false)
            {
                // 選択肢を変える処理に行く
                CreateOverWriteWin(targetInfo.sprite.gameObject, attachInfo.sprite.gameObject, false);
                // Reached only when the ability is not already set and no free slot remains. When
                // the hit slot is locked, no window opens and the status stays ActionFlick.
                SetRno((int)eStatusID.ActionOverWriteWin, 0, 0);
                return;
            }
        }

        // 忘却確認時はい
        void OnOverWriteWinYes()
        {
            // Yes and No of both overwrite windows route here; OnOverWriteWinEnd uses the current
            // status to tell the two steps apart.
            OnOverWriteWinEnd(true);
        }

        // 忘却確認時いいえ
        void OnOverWriteWinNo()
        {
            OnOverWriteWinEnd(false);
        }

        /// <summary>
        /// Two-step overwrite. In ActionOverWriteWin, a yes checks gold against the change cost
        /// and, if there is enough, opens the repeat window; in ActionOverWriteWinRepeat, a yes
        /// sends the change request. A no at either step returns to Action. Example: 500 gold
        /// against a cost of 500 passes, because the check uses &gt;=.
        /// </summary>
        void OnOverWriteWinEnd(bool isYes)
        {
            // 評議会の提案とアビリティ忘却確認
            switch ((eStatusID)m_rno0)
            {
                case eStatusID.ActionOverWriteWin:      // アビリティ付け替えから忘却
                    if (isYes == true)
                    {
                        if(m_unitDetailInfo.unitInfo.unitInfo.playerData.GetGold() >= AppModuleConstHelper.GetChangeAbilityCost())
                        {
                            // 所持金が足りていれば
                            CreateOverWriteWin(m_flickCompInfo.targetFlickInfo.targetInfo.sprite.gameObject, m_flickCompInfo.dragFlickInfo.dragInfo.sprite.gameObject, true);
                            SetRno((int)eStatusID.ActionOverWriteWinRepeat, 0, 0);
                            return;
                        }
                        else
                        {
                            // With too little gold, an OK box is shown and the status stays
                            // ActionOverWriteWin until OnOverWriteNoMoneyWin resets it.
                            AppMessageBox.ShowOK(
                                AppLocalize.GetInstance().GetMsg(1606),
                                AppLocalize.GetInstance().GetMsg(1607),
                                new AppMessageBox.stButton(OnOverWriteNoMoneyWin, AppMessageBox.stButton.eType.OK),
                                new AppMessageBox.stBoxState("ScaleStart", true));
                            return;
                        }
                    }
                    else
                    {
                        // 終了
                        m_abilityListCom.enabled = true;
                        m_abilityListCom.RestrictWithinBounds(false);
                        SetRno((int)eStatusID.Action, 0, 0);
                    }
                    break;

                case eStatusID.ActionOverWriteWinRepeat:    // 評議会の提案から忘却
                    if(isYes)
                    {
                        AppChangeCharacterAbiFlow.sRequestInfo changeInfo = new AppChangeCharacterAbiFlow.sRequestInfo();
                        // The user ability in the hit slot is sent as the before ID and the
                        // dragged one as the after ID; success goes to OnEndOverWriteAbilityReq.
                        changeInfo.userAbiIdBefore = m_flickCompInfo.targetFlickInfo.abilityData.GetUserAbilityId();
                        changeInfo.userAbiIdAfter = m_flickCompInfo.dragFlickInfo.abilityData.GetUserAbilityId();
                        changeInfo.userUnitId = m_unitDetailInfo.unitInfo.unitInfo.unitData.GetUserUnitId();
 
                        m_changeCharacterAbiFlow.Request(changeInfo, OnEndOverWriteAbilityReq, OnEndErrOverWriteAbilityReq);
                    }
                    else
                    {
                        m_abilityListCom.enabled = true;
                        m_abilityListCom.RestrictWithinBounds(false);
                        SetRno((int)eStatusID.Action, 0, 0);
                    }
                    break;
            }
        }

        // 忘却完了時
        private void OnEndOverWriteAbilityReq(object obj)
        {
            // Shows the completion window; its OK goes through OnAbilitySetCompWin to
            // UpdateAbilityInfo.
            SetDispAbilitySetCompWindow();

            SetRno((int)eStatusID.ActionOverWriteCmpWin, 0, 0);
        }

        // 忘却エラー終了
        void OnEndErrOverWriteAbilityReq(object obj)
        {
            // A Before error returns to Action through the shared reset. ChangeTitleRoom and any
            // other error are left to the flow's ExeErrorAfter; the set and strengthen flows use
            // the same split.
            switch(m_changeCharacterAbiFlow.GetErrorType())
            {
                case AppMenuReqHttpSeqFlowBase.eErrTypeID.ChangeTitleRoom:
                    m_changeCharacterAbiFlow.ExeErrorAfter();
                    break;
                case AppMenuReqHttpSeqFlowBase.eErrTypeID.Before:
                    SetAbilitySetReqErrAfterReset();
                    break;
                default:
                    m_changeCharacterAbiFlow.ExeErrorAfter();
                    break;
            }
        }

        // 強化コインが足りないウィンドウ
        void OnOverWriteNoMoneyWin()
        {
            // Closing the not-enough-gold box cancels the overwrite and resumes Action.
            m_abilityListCom.enabled = true;
            m_abilityListCom.RestrictWithinBounds(false);
            SetRno((int)eStatusID.Action, 0, 0);
        }

        // 付ける時はいウィンドウ
        void OnSelAddAbilityWinYes()
        {
            // Sends the dragged user ability, the unit and the slot index chosen in
            // OnFlickTargetAttackSet; success goes to OnEndAddAbilityReq.
            AppSetCharacterAbiFlow.sRequestInfo addInfo = new AppSetCharacterAbiFlow.sRequestInfo();
            addInfo.userAbilityId = m_flickCompInfo.dragFlickInfo.abilityData.GetUserAbilityId();
            addInfo.userUnitId = m_unitDetailInfo.unitInfo.unitInfo.unitData.GetUserUnitId();
            addInfo.slot = m_flickCompInfo.setAbilityIndex;

            m_setCharacterAbiFlow.Request(addInfo, OnEndAddAbilityReq, OnEndErrAddAbilityReq);
        }

        // 付ける時のいいえウィンドウ
        void OnSelAddAbilityWinNo()
        {
            // Declining to set the ability resumes Action, as after a Before error.
            SetAbilitySetReqErrAfterReset();
        }

        // アビリティ付け替え時リクエスト終了時
        void OnEndAddAbilityReq(object obj)
        {
            // After a successful set, the same completion window as an overwrite is shown, but
            // with a status of its own.
            SetDispAbilitySetCompWindow();

            SetRno((int)eStatusID.ActionAddAbilityCmpWin, 0, 0);
        }

        // アビリティ付け替え時エラー終了
        void OnEndErrAddAbilityReq(object obj)
        {
            // Same error split as the overwrite flow, applied to m_setCharacterAbiFlow.
            switch(m_setCharacterAbiFlow.GetErrorType())
            {
                case AppMenuReqHttpSeqFlowBase.eErrTypeID.ChangeTitleRoom:
                    m_setCharacterAbiFlow.ExeErrorAfter();
                    break;
                case AppMenuReqHttpSeqFlowBase.eErrTypeID.Before:
                    SetAbilitySetReqErrAfterReset();
                    break;
                default:
                    m_setCharacterAbiFlow.ExeErrorAfter();
                    break;
            }
        }

        // 強化時はいウィンドウ
        void OnLvUpAbilityWinYes()
        {
            // setAbilityIndex came from IsExistSetAbilityList. The request pairs the user ability
            // ID in that set entry with the dragged ability's user ability ID.
            List<AppSetAbilityUserData> setAbilityList = m_unitDetailInfo.unitInfo.unitInfo.unitData.GetSetAbilityList();

            // エラー処理
            if (setAbilityList.Count <= m_flickCompInfo.setAbilityIndex)
            {
                // When the set list is now shorter than the saved index, the strengthen error
                // handler runs instead of a request; it reads only m_abilityStrengthenFlow's error
                // type.
                OnEndErrLvUpAbilityReq(this);
                return;
            }

            m_abilityStrengthenFlow.Request(setAbilityList[m_flickCompInfo.setAbilityIndex].GetUserAbilityId(), m_flickCompInfo.dragFlickInfo.abilityData.GetUserAbilityId(), OnEndLvUpAbilityReq, OnEndErrLvUpAbilityReq);
        }

        // 強化時のいいえウィンドウ 
        void OnLvUpAbilityWinNo()
        {
            SetAbilitySetReqErrAfterReset();
        }

        // アビリティ強化時リクエスト終了
        void OnEndLvUpAbilityReq(object obj)
        {
            // After a successful strengthen, its own completion window is shown, and its OK leads
            // to UpdateAbilityInfo.
            CreateAbilityLvUpCompWin();
            SetRno((int)eStatusID.ActionLvUpAbilityCmpWin, 0, 0);
        }

        // アビリティ強化エラー終了
        void OnEndErrLvUpAbilityReq(object obj)
        {
            switch (m_abilityStrengthenFlow.GetErrorType())
            {
                case AppMenuReqHttpSeqFlowBase.eErrTypeID.ChangeTitleRoom:
                    m_abilityStrengthenFlow.ExeErrorAfter();
                    break;
                case AppMenuReqHttpSeqFlowBase.eErrTypeID.Before:
                    SetAbilitySetReqErrAfterReset();
                    break;
                default:
                    m_abilityStrengthenFlow.ExeErrorAfter();
                    break;
            }
        }

        // アビリティ強化完了時
        void OnLvUpAbilityCompWin()
        {
            // The strengthen window's OK hands over to UpdateAbilityInfo in the next Update.
            SetRno((int)eStatusID.UpdateAbilityInfo, 0, 0);
        }

        // アビリティ付け替え時空きスロットロックウィンドウ
        void OnAbilityLockSlotWin()
        {
        }

        // アビリティセット完了時
        void OnAbilitySetCompWin()
        {
            // Used as the OK callback of all three set-completion messages.
            SetRno((int)eStatusID.UpdateAbilityInfo, 0, 0);
        }


        // ソートメニューでソートボタンが押されたかどうか
        void OnSelectSortButton(int index)
        {
            // 若干無駄ですが
            if (m_sortType == index)
            {
                // Picking the sort that is already active only reactivates the sort button.
                m_sortBtnObj.SetActive(true);
                return;
            }
            
            // The new index is stored first, because InitAbilityList reads it to choose the
            // AppSort key; for example, index 2 rebuilds the list sorted by Obtain.
            m_sortType = index;

            AppMenuSortButton sortBtnCom = m_sortBtnObj.GetComponent<AppMenuSortButton>();

            if(sortBtnCom == null)
            {
                return;
            }

            sortBtnCom.InitButton(m_sortType, AppSortMenu.Instance().GetSortBtnAtlasName(), AppSortMenu.Instance().GetNowSelBtnSpriteName() );
            m_sortBtnObj.SetActive(true);

            // The detail area is reset, and m_beforeSelIcon cleared, before the list is rebuilt.
            InitAbilityDetailInfo();
            InitAbilityList();    
        }

        // リクエストエラーメニュー終了時
        void OnReqErrMenuEnd()
        {
            // Goes through RequestBackMenu, so it closes the menu only while the status is Action.
            RequestBackMenu();
        }

        // ショップ終了時コールバック
        void OnShopEnd(object obj = null)
        {
            // Shows the menu again, re-enables the table and resumes Action.
            m_rootMenuPanelObj.SetActive(true);
            m_abilityListCom.enabled = true;
            m_abilityListCom.RestrictWithinBounds(false);
            SetRno((int)eStatusID.Action, 0, 0);
        }

        // アビリティ詳細情報表示
        private bool SetDispAbilityDetail(AppMenuAbilityIcon abilityIconCom)
        {
            // A null icon returns false with no change to the display.
            if(abilityIconCom == null)
            {
                return false;
            }

            AppMenuAbilityIcon.sSettingInfo getSettingInfo = abilityIconCom.GetSettingInfo();


            // An icon without ability data is an empty slot. The placeholder replaces the detail
            // panel and the previous highlight is hidden, but m_beforeSelIcon is not updated; a
            // locked empty slot also shows an OK message.
            if(getSettingInfo.abilityData == null)      // データが空の場合
            {
                m_abilityDetailDefTexObj.SetActive(true);
                m_abilityDetailInfoPanelCom.Hide();

                // 前回選択されたアビリティアイコンを非表示に
                if(m_beforeSelIcon != null && m_beforeSelIcon.Equals(abilityIconCom) == false)
                {
                    m_beforeSelIcon.HideSelectFrameObj();
                }

                if (getSettingInfo.isLock == true)
                {
                    AppMessageBox.ShowOK(
                                  AppLocalize.GetInstance().GetMsg(1608),
                                  AppLocalize.GetInstance().GetMsg(1609),
                                  new AppMessageBox.stButton(OnAbilityLockSlotWin, AppMessageBox.stButton.eType.OK),
                                  new AppMessageBox.stBoxState("ScaleStart", true)
                              );
                }

                return true;
            }

            // For an icon with data, the placeholder is hidden, the selection frame moves from the
            // previous icon to this one, and the detail panel is filled from the icon's ability
            // data and icon object.
            if(m_abilityDetailDefTexObj != null)
            {
                m_abilityDetailDefTexObj.SetActive(false);
            }

            if(m_abilityDetailInfoPanelCom == null)
            {
                return false;
            }

            // 前回選択されたアビリティアイコンを非表示に
            if (m_beforeSelIcon != null && m_beforeSelIcon.Equals(abilityIconCom) == false)
            {
                m_beforeSelIcon.HideSelectFrameObj();
            }

            // 今回選択されたアビリティを表示
            abilityIconCom.ShowSelectFrameObj();
            m_beforeSelIcon = abilityIconCom;

            AppMenuAbilitySetAbilityDetailPanelComponent.sSettingInfo setInfo = new AppMenuAbilitySetAbilityDetailPanelComponent.sSettingInfo();
            setInfo.abilityData = getSettingInfo.abilityData;
            setInfo.iconObj = getSettingInfo.iconObj;


            // If the panel's Initialize fails, false is returned without showing the panel, though
            // the highlight has already moved.
            if (m_abilityDetailInfoPanelCom.Initialize(setInfo) == false)
            {
                return false;
            }

            m_abilityDetailInfoPanelCom.Show();



            return true;
        }

        // セットアビリティに追加
        bool AddSetAbility(AppAbilityUserData addAbilityData)
        {
            // Appends a new set entry linked to the given user ability to the unit's set list,
            // then calls ReflectFromMasterData on the global user data; a null ability returns
            // false.
            if(addAbilityData == null)
            {
                return false;
            }

            List<AppSetAbilityUserData> setAbilityDataList = m_unitDetailInfo.unitInfo.unitInfo.unitData.GetSetAbilityList();
            AppSetAbilityUserData addSetAbilityData = new AppSetAbilityUserData();
            addSetAbilityData.SetUserAbilityId(addAbilityData.GetUserAbilityId());
            addSetAbilityData.SetRefAbility(addAbilityData);
            setAbilityDataList.Add(addSetAbilityData);          // 追加

            AppApplicationManager.GetUserDataInstance().ReflectFromMasterData();

            return true;
        }

        // アビリティを上書きする
        bool OverWriteSetAbility(AppAbilityUserData overWriteAbilityData, int index)
        {
            // Replaces the user ability and reference in set entry index, removes that ability ID
            // from the owned list and reflects master data; an index past the end returns false
            // without changes.
            List<AppSetAbilityUserData> setAbilityDataList = m_unitDetailInfo.unitInfo.unitInfo.unitData.GetSetAbilityList();
            if (setAbilityDataList.Count <= index)
            {
                return false;
            }

            setAbilityDataList[index].SetUserAbilityId(overWriteAbilityData.GetUserAbilityId());
            setAbilityDataList[index].SetRefAbility(overWriteAbilityData);

            DeleteIndepAbilityList(overWriteAbilityData);

            AppApplicationManager.GetUserDataInstance().ReflectFromMasterData();
            return true;
        }

        // アビリティレベルを上げる
        bool LevelUpAbility(AppAbilityUserData abilityData, int index)
        {
            // Same as OverWriteSetAbility but leaves the owned ability list untouched.
            List<AppSetAbilityUserData> setAbilityDataList = m_unitDetailInfo.unitInfo.unitInfo.unitData.GetSetAbilityList();

            if (setAbilityDataList.Count <= index)
            {
                return false;
            }

            setAbilityDataList[index].SetUserAbilityId(abilityData.GetUserAbilityId());
            setAbilityDataList[index].SetRefAbility(abilityData);

            AppApplicationManager.GetUserDataInstance().ReflectFromMasterData();

            return true;
        }

        // セットアビリティのアイコンインデックス取得
        int GetSetAbilityIconIndex(aeNGUISpriteExtend icon)
        {
            // Maps a sprite back to its slot by comparing its GameObject with each slot icon,
            // returning -1 when there is no match or no list. Example: a drop on the third slot
            // icon yields 2.
            if (m_unitPanelAbilityIconList == null)
            {
                return -1;
            }

            GameObject hasGameObject = icon.gameObject;

            for (int i = 0; i < m_unitPanelAbilityIconList.Length; i++)
            {
                if (m_unitPanelAbilityIconList[i].Equals(hasGameObject) == false)
                {
                    continue;
                }

                return i;
            }

            return -1;
        }

        // セットされていない空きスロットの先頭アイコンのIndex取得(ロック解除されているもの)
        int GetSetAbilityFreeAreaTopIndex()
        {
            // Scans the slots from 0 and returns the first one that is unlocked and holds no
            // ability data, skipping missing objects or components. Example: slot 0 filled, slot 1
            // locked, slot 2 empty gives 2; all slots filled or locked gives -1.
            if (m_unitPanelAbilityIconList == null)
            {
                return -1;
            }

            for (int i = 0; i < m_unitPanelAbilityIconList.Length; i++)
            {
                if(m_unitPanelAbilityIconList[i] == null)
                {
                    continue;
                }

                AppMenuAbilityIcon getAbilityIconCom = m_unitPanelAbilityIconList[i].GetComponent<AppMenuAbilityIcon>();

                if(getAbilityIconCom == null)
                {
                    continue;
                }

                AppMenuAbilityIcon.sSettingInfo getInfo = getAbilityIconCom.GetSettingInfo();

                // ロックされている
                if (getInfo.isLock == true)
                {
                    continue;
                }

                if (getInfo.abilityData != null)
                {
                    continue;   // ユーザーIDがnull以外の場合はすでに埋まっている
                }

                return i;
            }
            return -1;
        }

        // セットアビリティにすでに同じアビリティが存在するか
        int IsExistSetAbilityList(AppAbilityUserData abilityData)
        {
            // Returns the index of the first set entry whose referenced ability has the same
            // ability ID as abilityData, or -1 for an empty set list or no match.
            List<AppSetAbilityUserData> setUserData = m_unitDetailInfo.unitInfo.unitInfo.unitData.GetSetAbilityList();

            if (setUserData.Count <= 0)
            {
                return -1;
            }

            for (int i = 0; i < setUserData.Count; i++)
            {
                AppAbilityUserData abilityUserData = setUserData[i].GetRefAbility();

                if (abilityUserData.GetAbilityId() != abilityData.GetAbilityId())
                {
                    continue;
                }

                return i;
            }

            return -1;
        }

        // 開いているスロットに空きがあるかどうか
        bool IsOpenSlotFree()
        {
            // 開放されているスロット数
            int openAbilityNum = m_unitDetailInfo.unitInfo.unitInfo.unitData.GetAbilityNumMax();

            // 現在のセットしてあるアビリティ数
            List<AppSetAbilityUserData> setAbilityDataList = m_unitDetailInfo.unitInfo.unitInfo.unitData.GetSetAbilityList();


            // Compares the open slot count with the number of set entries: 3 open and 2 set gives
            // true, 3 and 3 gives false.
            if (openAbilityNum <= setAbilityDataList.Count)
            {
                return false;
            }

            return true;
        }

        // ロックされているスロットが存在するかどうか
        bool IsExistLockSlot()
        {
            // 本来開放できるかの総数
            int haveAbilityNum = m_unitDetailInfo.unitInfo.unitInfo.unitData.GetAbilityNumMaxBy(int.MaxValue);

            // 開放されているスロット数
            int openAbilityNum = m_unitDetailInfo.unitInfo.unitInfo.unitData.GetAbilityNumMax();
            // Compares the count from GetAbilityNumMaxBy(int.MaxValue) with the open count: 4
            // against 3 gives true, 3 against 3 gives false.
            if (haveAbilityNum <= openAbilityNum)
            {
                return false;
            }

            return true;
        }

        // 単体アビリティリストから削除
        bool DeleteIndepAbilityList(AppAbilityUserData abilityData)
        {
            // Removes only the first owned entry that shares abilityData's ability ID and returns
            // whether one was found.
            for (int i = 0; i < m_unitDetailInfo.unitInfo.abilityList.Count; i++)
            {
                if (m_unitDetailInfo.unitInfo.abilityList[i].GetAbilityId() != abilityData.GetAbilityId())
                {
                    continue;
                }

                m_unitDetailInfo.unitInfo.abilityList.RemoveAt(i);
                return true;
            }

            return false;
        }

        // 忘却確認ウィンドウ
        private bool CreateOverWriteWin(GameObject forgetItem, GameObject learningItem, bool isRepeat)
        {
            // forgetItem is the slot icon and learningItem the dragged icon, and both must carry
            // ability data. A null object returns false, and a missing icon component throws.
            if(forgetItem == null || learningItem == null)
            {
                return false;
            }

            string forgetName;
            string learningName;
            string message;

            AppMessageBox.stButton[] buttonInfoList;

            AppMenuAbilityIcon abilityIconCom = forgetItem.GetComponent<AppMenuAbilityIcon>();

            if(abilityIconCom == null)
            {
                throw new ApplicationException();
            }

            AppMenuAbilityIcon.sSettingInfo getInfo = abilityIconCom.GetSettingInfo();
            
            forgetName = getInfo.abilityData.GetMasterData().GetName();
            
            abilityIconCom = learningItem.GetComponent<AppMenuAbilityIcon>();

            if(abilityIconCom == null)
            {
                throw new ApplicationException();
            }
            
            learningName = abilityIconCom.GetSettingInfo().abilityData.GetMasterData().GetName();

            // isRepeat only chooses the localized message; both variants use the same yes and no
            // handlers, which rely on the status that the caller sets right after.
            if(isRepeat == false)
            {
                message = AppLocalize.GetInstance().GetMsg(1637);
                buttonInfoList = new AppMessageBox.stButton[2] { new AppMessageBox.stButton(OnOverWriteWinYes, AppMessageBox.stButton.eType.Yes), new AppMessageBox.stButton(OnOverWriteWinNo, AppMessageBox.stButton.eType.No) };
            }
            else
            {
                message = AppLocalize.GetInstance().GetMsg(1638);
                buttonInfoList = new AppMessageBox.stButton[2] { new AppMessageBox.stButton(OnOverWriteWinYes, AppMessageBox.stButton.eType.Yes), new AppMessageBox.stButton(OnOverWriteWinNo, AppMessageBox.stButton.eType.No) };
            }

            // The message is formatted with the forgotten ability's name, the learned ability's
            // name, the current gold and the change cost as arguments 0 to 3.
            message = string.Format(message, forgetName, learningName, m_unitDetailInfo.unitInfo.unitInfo.playerData.GetGold().ToString(), AppModuleConstHelper.GetChangeAbilityCost());

            // A wide box with an empty title is used so that the long formatted message fits.
            AppMessageBox.ShowWide(
                    string.Empty,
                    message,
                    buttonInfoList,
                    new AppMessageBox.stBoxState("ScaleStart", true)
                );

            return true;
        }

        // アビリティリミットブレイクウィンドウ
        void CreateAbilityLvUpCompWin()
        {
            // Completion box for a strengthen; its OK callback OnLvUpAbilityCompWin moves the
            // status to UpdateAbilityInfo.
            AppMessageBox.ShowOK(
                    AppLocalize.GetInstance().GetMsg(1610),
                    AppLocalize.GetInstance().GetMsg(1611),
                    new AppMessageBox.stButton(OnLvUpAbilityCompWin, AppMessageBox.stButton.eType.OK),
                    new AppMessageBox.stBoxState("ScaleStart", true));
        }

        // アビリティセットウィンドウ
        void SetDispAbilitySetCompWindow()
        {
            // 開いているスロットがまだ余っているか
            if (IsOpenSlotFree() == true)
            {
                // Chooses one of three OK messages after a set or overwrite: an open slot is still
                // free; no open slot is free but slots remain locked; or neither. Each OK leads
                // through OnAbilitySetCompWin to UpdateAbilityInfo.
                AppMessageBox.ShowOK(
                    AppLocalize.GetInstance().GetMsg(1614),
                    AppLocalize.GetInstance().GetMsg(1615),
                    new AppMessageBox.stButton(OnAbilitySetCompWin, AppMessageBox.stButton.eType.OK),
                    new AppMessageBox.stBoxState("ScaleStart", true));

                return;
            }

            // ロックされていないスロットがないかどうか
            if (IsExistLockSlot() == true)
            {
                AppMessageBox.ShowOK(
                    AppLocalize.GetInstance().GetMsg(1616),
                    AppLocalize.GetInstance().GetMsg(1617),
                    new AppMessageBox.stButton(OnAbilitySetCompWin, AppMessageBox.stButton.eType.OK),
                    new AppMessageBox.stBoxState("ScaleStart", true));

                return;
            }

            AppMessageBox.ShowOK(
                    AppLocalize.GetInstance().GetMsg(1616),
                    AppLocalize.GetInstance().GetMsg(1618),
                    new AppMessageBox.stButton(OnAbilitySetCompWin, AppMessageBox.stButton.eType.OK),
                    new AppMessageBox.stBoxState("ScaleStart", true));
        }
    }
}
