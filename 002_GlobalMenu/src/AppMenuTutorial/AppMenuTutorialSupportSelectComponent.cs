/*
 * Runs the tutorial step where the player picks a support unit from a list supplied by the server.
 * Initialize registers a button group and requests the support list over HTTP. On success, SetList
 * builds one entry per user from the first unit in that user's current deck and starts a download
 * for each unit. OnLoadEnd stores each downloaded object in its entry, and once every entry has
 * one, Setup fills the table and shows a tutorial page; when that page ends, or if there is none,
 * the state becomes ActionRoot. Tapping a row then opens a Yes/No box: Yes reports through
 * onSelEnd, and No returns to ActionRoot.
 */
using System.Collections.Generic;

namespace AppMenuTutorial
{
    /// <summary>
    /// The step is tracked in m_rno0 through SetRno, using eStatus values. m_rno1 holds the HTTP
    /// request id from RequestDataLoading until its callback reads it.
    /// </summary>
    public class AppMenuTutorialSupportSelectComponent : AppMonoBehaviourBaseMenuBaseExtend
    {
        [UnityEngine.SerializeField]
        UnityEngine.GameObject BASE;
        [UnityEngine.SerializeField]
        aeUITableViewComponent LIST;

        /// <summary>
        /// The handle matches OnLoadEnd calls to this entry. The atlas stays null until that
        /// entry's download has finished.
        /// </summary>
        public struct stSupportInfo
        {
            public long handle;
            public AppUserData user_data;
            public AppUnitUserData unit_data;
            public UnityEngine.GameObject atlas;

            public void Set(stSupportInfo info)
            {
                this.handle = info.handle;
                this.user_data = info.user_data;
                this.unit_data = info.unit_data;
                this.atlas = info.atlas;
            }

            /// <summary>
            /// Only the references are cleared; handle keeps its value.
            /// </summary>
            public void Clear()
            {
                this.user_data = null;
                this.unit_data = null;
                this.atlas = null;
            }
        }

        public enum eRequestID
        {
            /// <summary>
            /// This has the same value, 0, as eStatus.Invalid, so Initialize proceeds only in the
            /// starting state or after Release.
            /// </summary>
            Initialize = 0,
        }

        private enum eStatus
        {
            Invalid = 0,
            WaitTransmission,
            WaitAssetsLoad,
            WaitTutorial,
            ActionRoot,
            PopUp,
            End,
        }

        private enum eButtonPrio
        {
            /// <summary>
            /// Item = 0 is the base priority handed to the item interface, so row button ids start
            /// from 0.
            /// </summary>
            Item,
        }

        private aeList<stSupportInfo> m_list;
        private AppMenuTutorialSupportSelectItemInterface m_interface;
        private UnityEngine.GameObject m_tutorial_obj;

        void Start()
        {
        }

        void Update()
        {
            switch ((eStatus)m_rno0)
            {
                case eStatus.Invalid:
                    break;
                case eStatus.ActionRoot:
                    break;
            }
        }

        void UpdateAction()
        {
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        /// <summary>
        /// Puts the state back to Invalid so a later Initialize is accepted again. It also resets
        /// the table, disposes the interface, drops the list and tutorial object, and removes the
        /// button group.
        /// </summary>
        public void Release()
        {
            m_isInitialized = false;
            this.SetRno((int)eStatus.Invalid, 0, 0);
            this.SetMenuStatusID(AppMonoBehaviourBaseMenuBaseExtend.eMenuStatusID.Invalid);
            this.LIST.Reset(true);
            if (m_interface != null)
            {
                m_interface.Dispose();
                m_interface = null;
            }
            if (m_list != null)
            {
                for (int i = 0; i < m_list.GetCount(); ++i)
                {
                    m_list[i].Clear();
                }
                m_list = null;
            }
            if (m_tutorial_obj != null)
            {
                m_tutorial_obj = null;
            }
            this.DeleteButtonEvent();
        }

        /// <summary>
        /// Any value that is not a GameObject becomes null, and Setup then skips the tutorial page.
        /// </summary>
        public void SetData(object tutorial_obj)
        {
            m_tutorial_obj = tutorial_obj as UnityEngine.GameObject;
        }

        /// <summary>
        /// Returns at once unless m_rno0 is 0. RequestDataLoading moves the state on, so a second
        /// call before Release does nothing. BASE stays hidden until Setup.
        /// </summary>
        public override void Initialize(object data = null, cCallbackInfo callback = null)
        {
            if (m_rno0 != (int)eRequestID.Initialize)
            {
                return;
            }
            this.BASE.SetActive(false);
            if (callback != null)
            {
                m_callbackInfo.Set(callback);
            }
            this.InitializeButtonEvent();
            this.RequestDataLoading();
        }

        /// <summary>
        /// Runs after every download has arrived. The state becomes WaitTutorial first, so row taps
        /// are ignored while the tutorial page is shown.
        /// </summary>
        void Setup()
        {
            this.SetRno((int)eStatus.WaitTutorial, 0, 0);
            if (m_interface == null)
            {
                m_interface = new AppMenuTutorialSupportSelectItemInterface();
            }
            this.BASE.SetActive(true);
            // The table reads entries straight from m_list, including the downloaded objects that
            // OnLoadEnd filled in.
            m_interface.SetSupportInfo((int)eButtonPrio.Item, m_list);
            aeUITableViewComponent.stSetting setting = new aeUITableViewComponent.stSetting();
            setting.target = m_interface;
            this.LIST.Initialize(setting, true);
            AppModuleTutorialAtlasLocation tut = aeGameObject.GetComponent<AppModuleTutorialAtlasLocation>(m_tutorial_obj);
            if (tut != null)
            {
                // Uses the second INFO_LIST entry, so that list needs at least two entries.
                AppModuleTutorialAtlasLocation.Data[] param = tut.INFO_LIST[1].DATA;
                AppModuleTutorial.Show(param, new AppModuleTutorial.stTutorialState(AppModuleTutorial.stTutorialState.eViewType.Page, "ScaleStart", false), new AppModuleTutorial.OnEndCallBack(this.OnTutorialEnd));
            }
            else
            {
                // Without a tutorial object the step moves straight to ActionRoot.
                this.OnTutorialEnd();
            }
        }

        public void InitializeButtonEvent()
        {
            // The check stops a repeated Initialize from creating the group twice.
            if (AppButtonEventManager.Instance().IsRegistGroupPri((int)AppBtnEventGpPri.ePri.TutorialSelSupport) == false)
            {
                AppButtonEventManager.Instance().CreateGroup((int)AppBtnEventGpPri.ePri.TutorialSelSupport, new AppButtonEvent.OnSelect(this.OnButtonEvent), null, 0.6f);
            }
        }

        public void DeleteButtonEvent()
        {
            if (AppButtonEventManager.Instance().IsRegistGroupPri((int)AppBtnEventGpPri.ePri.TutorialSelSupport))
            {
                AppButtonEventManager.Instance().DeleteGroup((int)AppBtnEventGpPri.ePri.TutorialSelSupport);
            }
        }

        /// <summary>
        /// Taps count only in ActionRoot. The tapped object is a row's BG sprite, so the row
        /// component is found by searching its parents.
        /// </summary>
        void OnButtonEvent(UnityEngine.GameObject obj)
        {
            if (m_rno0 != (int)eStatus.ActionRoot)
            {
                return;
            }
            if (obj == null)
            {
                return;
            }
            AppMenuTutorialSupportSelectItemComponent com = aeGameObject.GetParentComponent<AppMenuTutorialSupportSelectItemComponent>(obj);
            if (com != null)
            {
                // Moving to PopUp blocks further taps while the box is open. The unit is written
                // to AppStateInfo before the box appears, and OnSelNo clears it again.
                this.SetRno((int)eStatus.PopUp, 0, 0);
                AppStateInfo.Instance().m_selHelperInfo.unitInfo = com.GetUnitInfo();
                AppMessageBox.ShowWide(string.Empty, AppLocalize.GetInstance().GetMsg(2102), new AppMessageBox.stButton[2]{new AppMessageBox.stButton(new AppMessageBox.stButton.ButtonCallback(this.OnSelYes), AppMessageBox.stButton.eType.Yes, false), new AppMessageBox.stButton(new AppMessageBox.stButton.ButtonCallback(this.OnSelNo), AppMessageBox.stButton.eType.No, false)}, new AppMessageBox.stBoxState("ScaleStart", true), com.GetIcon());
            }
        }

        void OnSelYes()
        {
            // End is not left from here. The callback gets null, and the chosen unit stays in
            // AppStateInfo.
            this.SetRno((int)eStatus.End, 0, 0);
            if (m_callbackInfo != null && m_callbackInfo.onSelEnd != null)
            {
                m_callbackInfo.onSelEnd(null);
            }
        }

        void OnSelNo()
        {
            this.SetRno((int)eStatus.ActionRoot, 0, 0);
            AppStateInfo.Instance().m_selHelperInfo.unitInfo.Clear();
        }

        void OnTutorialEnd()
        {
            this.SetRno((int)eStatus.ActionRoot, 0, 0);
            // Hides the Normal front filter that SetList showed while the downloads ran.
            GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Normal);
        }

        void RequestDataLoading()
        {
            // The Http filter covers the screen until OnRequestEndDataLoading hides it, and that
            // callback looks up the request by the id stored in m_rno1.
            GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);
            this.SetRno((int)eStatus.WaitTransmission, 0, 0);
            AppGetSupportListRequest param = new AppGetSupportListRequest();
            m_rno1 = AppMenuReqHttpSequencer.Instance().Request(param, AppHttpSequencer.eSequenceType.Default, new AppMenuNetRequestBase.OnRequestEnd(this.OnRequestEndDataLoading), true);
        }

        void OnRequestEndDataLoading()
        {
            GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);
            AppMenuReqHttpSequencer.sReqInfo data;
            AppMenuReqHttpSequencer.Instance().GetRequestInfo(m_rno1, out data);
            // The title-redirect error code changes room straight away. Any other error code shows
            // message 1901 with the code, and its OK button also leads to the title.
            if (data.httpInfo.httpSeq.IsError())
            {
                if (this.CheckCommonErrorCode(data))
                    return;
                this.CommonErrorPopUp(data);
                return;
            }
            this.SetList(AppApplicationManager.GetSupportUserDataListInstance());
        }

        private bool CheckCommonErrorCode(AppMenuReqHttpSequencer.sReqInfo data)
        {
            if (data.httpInfo.httpSeq.GetErrCode() == aeHttpResult.eCode.INNER_RES_TO_TITLE.ToString())
            {
                aeRoomManager.GetInstance().ChangeRoom(AppRoomManager.CONNECTOR_ID_TO_TITLE);
                return true;
            }
            return false;
        }

        private void CommonErrorPopUp(AppMenuReqHttpSequencer.sReqInfo data)
        {
            AppMessageBox.ShowOK(string.Empty, string.Format(AppLocalize.GetInstance().GetMsg(1901), data.httpInfo.httpSeq.GetErrCode()), new AppMessageBox.stButton(new AppMessageBox.stButton.ButtonCallback(this.CommonErrorPopUpSelOK), AppMessageBox.stButton.eType.OK, false), new AppMessageBox.stBoxState("ScaleStart", true));
        }

        private void CommonErrorPopUpSelOK()
        {
            GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Normal);
            aeRoomManager.GetInstance().ChangeRoom(AppRoomManager.CONNECTOR_ID_TO_TITLE);
        }

        /// <summary>
        /// Shows the Normal filter, which stays up until OnTutorialEnd. The state is WaitAssetsLoad
        /// until the last download completes.
        /// </summary>
        public void SetList(System.Collections.Generic.List<AppUserData> supports)
        {
            GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFrontFilterFlgID.Normal);
            this.SetRno((int)eStatus.WaitAssetsLoad, 0, 0);
            // An existing list has its entries cleared and is disposed before new entries are
            // added. Otherwise a new list is created with the argument 32.
            if (m_list != null)
            {
                int i = 0;
                for (i = 0; i < m_list.GetCount(); ++i)
                {
                    m_list[i].Clear();
                }
                m_list.Dispose();
            }
            else
            {
                m_list = new aeList<stSupportInfo>(32);
            }
            // With no supports no download starts, so OnLoadEnd is called once directly with
            // Success and handle 0. The empty list leaves is_end true, and Setup runs at once.
            if (supports == null || supports.Count == 0)
            {
                this.OnLoadEnd<UnityEngine.GameObject>(null, 0, aeAssetBundleManager.eDownLoadState.Success, string.Empty);
            }
            else
            {
                int i = 0;
                for (i = 0; i < supports.Count; ++i)
                {
                    if (AppApplicationManager.IsFriend(supports[i]))
                    {
                        // Friends are marked on the user data itself with support type 1.
                        supports[i].SetSupportType(1);
                    }
                    stSupportInfo info = new stSupportInfo();
                    info.user_data = supports[i];
                    // Each user needs at least one set unit in the current deck, because slot 0 is
                    // read without a check.
                    info.unit_data = supports[i].GetCurDeck().GetSetUnitList()[0].GetRefUnit();
                    info.handle = AppAssetBundleManager.RequestUnit<UnityEngine.GameObject>(info.unit_data.GetMasterData(), new aeAssetBundleManager.CallBackDownload<UnityEngine.GameObject>(this.OnLoadEnd<UnityEngine.GameObject>), false, false);
                    m_list.Add(info);
                }
            }
        }

        /// <summary>
        /// Called once per finished download. A failed download shows an error box that returns
        /// to the title, and Setup does not run.
        /// </summary>
        void OnLoadEnd<T>(T data, long handle_id, aeAssetBundleManager.eDownLoadState state, string error)
        {
            // Only a failure while in WaitAssetsLoad shows the box. Moving to End makes any later
            // failure return silently.
            if (state != aeAssetBundleManager.eDownLoadState.Success)
            {
                if (m_rno0 == (int)eStatus.WaitAssetsLoad)
                {
                    this.SetRno((int)eStatus.End, 0, 0);
                    AppMessageBox.ShowOK(string.Empty, string.Format(AppLocalize.GetInstance().GetMsg(1901), error), new AppMessageBox.stButton(new AppMessageBox.stButton.ButtonCallback(this.CommonErrorPopUpSelOK), AppMessageBox.stButton.eType.OK, false), new AppMessageBox.stBoxState("ScaleStart", true));
                }
                return;
            }
            // T has no constraint, so the value is cast through object before the GameObject cast.
            UnityEngine.GameObject obj = (object)data as UnityEngine.GameObject;
            bool is_end = true;
            int i = 0;
            // Stores obj in the entry whose handle matches, and clears is_end as soon as any entry
            // still has no atlas. Example with three entries, entry 0 loaded and entry 2 matching:
            // entry 1 sets is_end false, entry 2 is filled and the loop breaks, so Setup waits. If
            // the match fills the last empty entry, is_end stays true.
            for (i = 0; i < m_list.GetCount(); ++i)
            {
                if (m_list[i].handle == handle_id)
                {
                    stSupportInfo info = new stSupportInfo();
                    info.Set(m_list[i]);
                    info.atlas = obj;
                    m_list[i] = info;
                    if (is_end == false)
                    {
                        break;
                    }
                }
                if (m_list[i].atlas == null)
                {
                    is_end = false;
                }
            }
            if (is_end)
            {
                this.Setup();
            }
        }
    }
}
