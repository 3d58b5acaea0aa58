/*
 * Runs the global menu's sub-menu popup as a small state machine held in m_rno0. Initialize checks
 * the serialized references, copies the callbacks and registers every button in one button-event
 * group. OnShow builds m_active_button_list, which maps eButtonID values to button components,
 * enables each button according to the current room, sets the labels and binds Close to the back
 * key. OnSelectButton handles a press only while the popup is Active. It can change rooms
 * directly, ask the outer menu to close deck edit first, open the achievement web view (after a
 * tutorial on first use) or close the popup. A room change is finished by Update, which polls
 * until the target room is active and then fires onSelEnd.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GlobalMenu
{
    public class AppGlobalMenuSubMenuWindowComponent : AppMonoBehaviourBaseMenuBaseExtend
    {
        [SerializeField]
        private GameObject ROOT_PANEL;
        [SerializeField]
        private AppButtonStyleComponent[] BUTTON_LIST;
        [SerializeField]
        private AppButtonStyleComponent CLOSE_BUTTON;

        private sSettingInfo m_setting_info;
        private List<sButtonInfo> m_active_button_list;
        private AppMenuReqUserDiffDataFlow m_req_user_diff_data_flow;

        //遷移ルーム
        private int[,] TransRoomInfo =
        {
            {16, 17},
            {16, 17},
            {14, 15},
            {17, 18},
            {6, 7},
            {5, 6},
        };
        //ボタンラベルの登録
        private int[] ButtonLocalizeIdList =
        {
            3314, 3315, 3110, 12, 3316, 3317, 2603
        };

        /// <summary>
        /// -1 means no room change is pending.
        /// </summary>
        private int m_change_room_id = -1;

        /// <summary>
        /// 設定情報.
        /// </summary>
        public struct sSettingInfo
        {
            public AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo callback;

            /// <summary>
            /// Creates the callback holder on first use and then copies the callbacks from info
            /// into it. The target is a field of a struct held in m_setting_info, so the field
            /// itself is updated.
            /// </summary>
            public void Set(sSettingInfo info)
            {
                if (callback == null)
                {
                    callback = new AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo();
                }
                callback.Set(info.callback);
            }
        }

        /// <summary>
        /// The values index both TransRoomInfo and ButtonLocalizeIdList. Close is last, so OnShow's
        /// loop over normal buttons stops before it.
        /// </summary>
        private enum eButtonID
        {
            Information = 0,
            Achieve = 1,
            Piece = 2,
            Friend = 3,
            Etc = 4,
            Shop = 5,
            Close = 6,
        }

        /// <summary>
        /// Stored in m_rno0 through SetRno. Update acts only on ChangeRoom, and OnSelectButton
        /// accepts presses only in Active.
        /// </summary>
        private enum eStatusID
        {
            Invalid = 0,
            Initialized = 1,
            Active = 2,
            ChangeRoom = 3,
            WaitMode = 4,
            AchieveView = 5,
            EndMenu = 6,
        }

        private struct sButtonInfo
        {
            public eButtonID id;
            public AppButtonStyleComponent com;
        }

        /// <summary>
        /// 解放.
        /// </summary>
        public void Release()
        {
            // Removes the button group and the back-key binding, releases the request flow, and
            // marks the component uninitialised and Invalid.
            DeleteButtonEvent();
            AppApplicationManager.ReleaseBackKeyCallback(AppBackKey.eProcessPriId.GlobalMenuPopup);

            if (m_req_user_diff_data_flow != null)
            {
                m_req_user_diff_data_flow.Release();
                m_req_user_diff_data_flow = null;
            }

            m_isInitialized = false;
            SetMenuStatusID(eMenuStatusID.Invalid);
        }
        
        private void Update()
        {
            switch ((eStatusID)m_rno0)
            {
            case eStatusID.Active:
                break;
                
            case eStatusID.ChangeRoom:
                UpdateChangeRoom();
                break;
            }
        }
        
        /// <summary>
        /// ルーム切り替え更新処理
        /// </summary>
        public void UpdateChangeRoom()
        {
            // Each target room that TransRoomInfo column 0 can hold is listed. Until that room
            // reports active, nothing happens and the check repeats on the next frame.
            switch (m_change_room_id)
            {
            case 14:
            case 16:
            case 17:
            case 5:
            case 6:
                if (aeRoomManager.GetInstance().IsActiveRoom(m_change_room_id) == true)
                {
                    
                    AppGlobalMenu.Instance().UpdateQuestButtonEventBatch();
                    AppGlobalMenu.Instance().HideFrontFilter(eFrontFilterFlgID.GlobalMenu);

                    // The quest badge is refreshed and the filter hidden before onSelEnd runs, and
                    // the state then becomes EndMenu so this block runs once.
                    if (AppUIHelper.IsActiveDelegate(m_setting_info.callback.onSelEnd))
                    {
                        m_setting_info.callback.onSelEnd(this);
                    }
                    
                    m_change_room_id = -1;
                    SetRno((int)eStatusID.EndMenu);
                }
                break;
            }
        }
        
        /// <summary>
        /// 初期化
        /// </summary>
        public bool Initialize(sSettingInfo info)
        {
            // Missing references return false before any state changes, so the component stays
            // uninitialised.
            if (ROOT_PANEL == null)
            {
                return false;
            }
            if (BUTTON_LIST == null || BUTTON_LIST.Length <= 0)
            {
                return false;
            }
            if (CLOSE_BUTTON == null)
            {
                return false;
            }
            
            m_setting_info.Set(info);
            
            // The list is created here, so OnShow can only rely on it after a successful
            // Initialize.
            m_active_button_list = new List<sButtonInfo>();
            
            //ボタンのイベントを登録(初期値はNonActive)
            //※動的にメニューを表示するならShowで表示するボタンを切り替えることも可能。
            InitButtonEvent();
            
            m_change_room_id = -1;

            if (m_req_user_diff_data_flow == null)
            {
                m_req_user_diff_data_flow = new AppMenuReqUserDiffDataFlow();
            }

            m_isInitialized = true;
            SetMenuStatusID(eMenuStatusID.Active);
            SetRno((int)eStatusID.Initialized);
            return true;
        }

        private void InitButtonEvent()
        {
            if (AppButtonEventManager.Instance().IsRegistGroupPri((int)AppBtnEventGpPri.ePri.GlobalMenuSubPopup) == true)
            {
                // Any existing group is deleted first, so calling Initialize again does not
                // register the buttons twice.
                AppButtonEventManager.Instance().DeleteGroup((int)AppBtnEventGpPri.ePri.GlobalMenuSubPopup);
            }
            
            AppButtonEventManager.Instance().CreateGroup((int)AppBtnEventGpPri.ePri.GlobalMenuSubPopup, OnSelectButton, null, 0.6f);
            if (BUTTON_LIST == null)
            {
                return;
            }
            
            // Normal buttons get ids 0 to n-1 and Close gets n. OnSelectButton matches the pressed
            // GameObject, not this id.
            int index = 0;
            for (; index < BUTTON_LIST.Length; index++)
            {
                AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.GlobalMenuSubPopup, index, BUTTON_LIST[index].gameObject);
            }
            if (CLOSE_BUTTON != null)
            {
                AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.GlobalMenuSubPopup, index, CLOSE_BUTTON.gameObject);
            }
        }
        
        private void DeleteButtonEvent()
        {
            // No group is deleted when BUTTON_LIST is null.
            if (BUTTON_LIST == null)
            {
                return;
            }
            
            if (AppButtonEventManager.Instance().IsRegistGroupPri((int)AppBtnEventGpPri.ePri.GlobalMenuSubPopup) == true)
            {
                AppButtonEventManager.Instance().DeleteGroup((int)AppBtnEventGpPri.ePri.GlobalMenuSubPopup);
            }
        }

        /// <summary>
        /// ルームを変更する.
        /// </summary>
        /// <param name="id"></param>
        private void ChangeRoom(eButtonID id)
        {
            // ChangeRoom pushes a back entry, shows the filter and requests the column 1 room. It
            // records the column 0 room, which UpdateChangeRoom waits for, and hides the panel.
            AppMenuBackProgress.Instance().Push(null);
            AppGlobalMenu.Instance().ShowFrontFilter(eFrontFilterFlgID.GlobalMenu);
            aeRoomManager.GetInstance().ChangeRoom(TransRoomInfo[(int)id, 1]);
			
            m_change_room_id = TransRoomInfo[(int)id, 0];
            SetRno((int)eStatusID.ChangeRoom);
            
            ROOT_PANEL.SetActive(false);
        }
        
        /// <summary>
        /// メニューを戻る.
        /// </summary>
        private void BackMenu()
        {
            // BackMenu gives the owner the onSelBackEnd callback, if one is set, and ends the
            // menu.
            if (AppUIHelper.IsActiveDelegate(m_setting_info.callback.onSelBackEnd))
            {
                m_setting_info.callback.onSelBackEnd(this);
            }
            SetRno((int)eStatusID.EndMenu);
        }

        /// <summary>
        /// 実績を見る
        /// </summary>
        private void ShowAchieve()
        {
            OnHide();
            // SetRno comes after OnHide because OnHide sets EndMenu; this line replaces it with
            // AchieveView.
            SetRno((int)eStatusID.AchieveView);
            // The web view opens only after the tutorial is done; otherwise the tutorial is loaded
            // first, and OnEndTutorial calls this method again.
            if (AppModuleTutorialHelper.IsEnd("tutorial.ftt.achievement") == true)
            {
                AppGlobalMenu.Instance().ShowFrontFilter(eFrontFilterFlgID.GlobalMenu);
                AppMenuWebViewWindowComponent.stSettingInfo info = new AppMenuWebViewWindowComponent.stSettingInfo();
                info.end_prg = OnEndAchieveWebView;
                info.cancel_prg = OnCancelAchieveWebView;
                info.url = AppModuleConstHelper.GetWebViewDomain() + AppModuleConstHelper.GetAchievementURL();
                AppMenuWebViewWindowComponent.GetInstance().Show(info);
            }
            else
            {
                LoadTutorialAsset();
            }
        }
        
        /// <summary>
        /// 切り替えるルーム.
        /// </summary>
        /// <returns></returns>
        public int GetChangeRoomId()
        {
            return m_change_room_id;
        }

        /// <summary>
        /// 表示中フラグを判定する.
        /// </summary>
        /// <returns>表示中フラグ</returns>
        public bool isOpen()
        {
            return ROOT_PANEL.activeSelf;
        }

        /// <summary>
        /// メニューボタン選択.
        /// </summary>
        /// <param name="button"></param>
        private void OnSelectButton(GameObject button)
        {
            // Presses during a room change, a wait, the achievement view or after the menu ends
            // are ignored.
            if (m_rno0 != (int)eStatusID.Active)
            {
                return;
            }
            
            if (AppGlobalMenu.Instance().IsWaitMode() == true)
            {
                return;
            }
            if (BUTTON_LIST == null)
            {
                return;
            }
            if (m_active_button_list == null)
            {
                return;
            }
            
            for (int index = 0; index < m_active_button_list.Count; index++)
            {
                if (m_active_button_list[index].com == null)
                {
                    continue;
                }
                // The list is searched for the component whose GameObject is the pressed one;
                // components that are null are skipped.
                if (!m_active_button_list[index].com.gameObject.Equals(button))
                {
                    continue;
                }
                switch (m_active_button_list[index].id)
                {
                    // 情報
                    case eButtonID.Information:
                        // ピース
                    case eButtonID.Piece:
                        // フレンド
                    case eButtonID.Friend:
                        // その他
                    case eButtonID.Etc:
                        // ショップ
                    case eButtonID.Shop:
                        // If the target room is already current, the press does nothing; OnShow
                        // also disables that button.
                        if (aeRoomManager.GetInstance().IsActiveRoom(TransRoomInfo[(int)m_active_button_list[index].id, 0]) == true)
                        {
                            break;
                        }
                        
                    
                        //カード編集ルームがアクティブではない
                        if (aeRoomManager.GetInstance().IsActiveRoom(AppRoomManager.ROOM_ID_DECK_EDIT) == false)
                        {
                            ChangeRoom(m_active_button_list[index].id);
                            break;
                        }


                        // Deck edit has to end first. The outer menu's original callback must be
                        // an OnEvent; if it is not, the press is ignored and the popup stays
                        // Active.
                        AppGlobalMenu.OnEvent prg = m_setting_info.callback.original as AppGlobalMenu.OnEvent;
                        if (AppUIHelper.IsActiveDelegate(prg) == false)
                        {
                            break;
                        }
                        //ルーム変更用のパラメータが非常に微妙。
                        AppRequestInfo.Instance().Add("AppGlobalMenu", "AppMenuDeckEditRootComponent", (int)AppMenuDeckEdit.AppMenuDeckEditRootComponent.eRequestID.EndMenu, null);
                        AppGlobalMenu.sWaitModeChangeRoomInfo info = new AppGlobalMenu.sWaitModeChangeRoomInfo();
                        info.info = (object)m_active_button_list[index].id;
                        info.prg = OnWaitChangeRoom;
                        
                        OnHide();
                        SetRno((int)eStatusID.WaitMode);
                        prg(AppGlobalMenu.eEventType.WaitChangeRoom, info);
                        break;

                    // 実績
                    case eButtonID.Achieve:
                        ShowAchieve();
                        break;

                    // 戻る
                    case eButtonID.Close:
                        BackMenu();
                        break;
                }
                // Only the first matching button is handled.
                break;
            }
        }
        
        /// <summary>
        /// 表示.
        /// </summary>
        public override void OnShow()
        {
            if (m_isInitialized == false)
            {
                return;
            }
            if (ROOT_PANEL == null)
            {
                return;
            }
            if (BUTTON_LIST == null)
            {
                return;
            }
            
            ROOT_PANEL.SetActive(true);
            // The list is rebuilt on every show, so changes to the achievement setting take effect
            // on the next open.
            m_active_button_list.Clear();

            // 全部ボタンを非表示にしておく
            for (int i = 0; i < BUTTON_LIST.Length; ++i)
            {
                BUTTON_LIST[i].gameObject.SetActive(false);
            }
            
            //ボタン処理
            sButtonInfo tmpInfo = new sButtonInfo();
            int createButtonIndex = 0;
            
            // とじる以外のボタン
            for (int index = 0; index < (int)eButtonID.Close; index++)
            {
                bool isActivate = false;
                switch ((eButtonID)index)
                {
                    case eButtonID.Achieve:
                        // 指定時間以降は実績ボタンを押しても中身のLPに飛ばないので、非表示に
                        isActivate = AppModuleConstHelper.GetActivateAchieve();
                        break;
                    default:
                        isActivate = true;
                        break;
                }

                if(isActivate == false)
                {
                    continue;
                }

                tmpInfo.id = (eButtonID)index;
                tmpInfo.com = BUTTON_LIST[createButtonIndex];
                
                m_active_button_list.Add(tmpInfo);
                
                ++createButtonIndex;
            }

            // とじるはここで登録する
            tmpInfo.id = eButtonID.Close;
            tmpInfo.com = CLOSE_BUTTON;
            
            m_active_button_list.Add(tmpInfo);

            for (int index = 0; index < m_active_button_list.Count; index++)
            {
                switch (m_active_button_list[index].id)
                {
                        // 情報
                    case eButtonID.Information:
                        // ピース
                    case eButtonID.Piece:
                        // フレンド
                    case eButtonID.Friend:
                        // その他
                    case eButtonID.Etc:
                        // ショップ
                    case eButtonID.Shop:
                        if (m_active_button_list[index].com == null)
                        {
                            break;
                        }
                        
                        //通常
                        if (aeRoomManager.GetInstance().IsActiveRoom(TransRoomInfo[(int)m_active_button_list[index].id, 0]) == false)
                        {
                            m_active_button_list[index].com.SetButtonModeColor(AppButtonStyleComponent.eButtonMode.Normal, false);
                            m_active_button_list[index].com.SetEnableButton(true);
                        }
                        else//無効
                        {
                            m_active_button_list[index].com.SetButtonModeColor(AppButtonStyleComponent.eButtonMode.Negative, false);
                            m_active_button_list[index].com.SetEnableButton(false);
                        }
                        break;
                    //実績
                    case eButtonID.Achieve:
                        {
                            m_active_button_list[index].com.SetButtonModeColor(AppButtonStyleComponent.eButtonMode.Normal, false);
                            m_active_button_list[index].com.SetEnableButton(true);
                            break;
                        }
                    //とじる
                    case eButtonID.Close:
                        {
                            if (m_active_button_list[index].com == null)
                            {
                                break;
                            }
                            m_active_button_list[index].com.SetButtonModeColor(AppButtonStyleComponent.eButtonMode.Normal, false);
                            m_active_button_list[index].com.SetEnableButton(true);
                            // The back key presses the Close button through the sub-popup button
                            // group.
                            AppApplicationManager.RegistBackKeyCallbackButton(AppBackKey.eProcessPriId.GlobalMenuPopup, false, (int)AppBtnEventGpPri.ePri.GlobalMenuSubPopup, m_active_button_list[index].com.gameObject);
                            break;
                        }
                }

                // The label text comes from ButtonLocalizeIdList through the button's id.
                m_active_button_list[index].com.SetLabelText(0, AppLocalize.GetInstance().GetMsg(ButtonLocalizeIdList[(int)m_active_button_list[index].id]));

                if (m_active_button_list[index].com != null)
                {
                    m_active_button_list[index].com.gameObject.SetActive(true);
                }
            }

            // Any pending change is cleared and the popup accepts presses again.
            m_change_room_id = -1;
            SetRno((int)eStatusID.Active);
        }
        
        /// <summary>
        /// 非表示.
        /// </summary>
        public override void OnHide()
        {
            if (ROOT_PANEL != null)
            {
                ROOT_PANEL.SetActive(false);
            }
            
            // Hiding also removes the back-key binding and sets EndMenu, so presses are ignored
            // until the next OnShow.
            AppApplicationManager.ReleaseBackKeyCallback(AppBackKey.eProcessPriId.GlobalMenuPopup);
            SetRno((int)eStatusID.EndMenu);
        }
        
        /// <summary>
        /// ルーム切り替え終了待ち.
        /// </summary>
        /// <param name="isAction"></param>
        /// <param name="info"></param>
        private void OnWaitChangeRoom(bool isAction, object info)
        {
            // A null info ends the wait with no further action.
            if (info == null)
            {
                //終了
                return;
            }
            // A true isAction carries out the room change for the boxed eButtonID; otherwise the
            // popup closes through BackMenu.
            if (isAction == true)
            {
                ChangeRoom((eButtonID)info);
            }
            else
            {
                BackMenu();
            }
        }
        private void OnEndAchieveWebView()
        {
            // Closing the web view normally refreshes the user data; the result then goes to the
            // success or error handler.
            AppGlobalMenu.Instance().HideFrontFilter(eFrontFilterFlgID.GlobalMenu);
            //ユーザー情報を更新しお知らせ情報などを取り直す
            m_req_user_diff_data_flow.Request(OnEndReqUserDiffDataSuccess, OnEndReqUserDiffDataError);
        }
        private void OnCancelAchieveWebView()
        {
            AppGlobalMenu.Instance().HideFrontFilter(eFrontFilterFlgID.GlobalMenu);
            //メニューリセット
            OnHide();
        }

        /// <summary>
        /// On success the active My Page or Message room is sent an update request, and then the
        /// popup closes through BackMenu.
        /// </summary>
        private void OnEndReqUserDiffDataSuccess(object obj)
        {
            // マイページの場合なら更新
            if (aeRoomManager.GetInstance().IsActiveRoom(AppRoomManager.ROOM_ID_MY_PAGE) == true)
            {
                AppRequestInfo.Instance().Add("AppGlobalMenu", "AppMenuMyPageHomeComponent", (int)AppMenuMyPageHomeComponent.eRequestID.UpdateSubMenuBatch, null);
            }
            else if (aeRoomManager.GetInstance().IsActiveRoom(AppRoomManager.ROOM_ID_MESSAGE) == true)
            {
                AppRequestInfo.Instance().Add("AppGlobalMenu", "AppMenuMesssageComponent", (int)AppMenuMessageComponent.eRequestID.UpdateTab, null);
            }
            BackMenu();
        }

        private void OnEndReqUserDiffDataError(object obj)
        {
            OnHide();
            // When ExeErrorAfter returns false, the game moves to the caution transition room.
            if (m_req_user_diff_data_flow.ExeErrorAfter() == false)
            {
                aeRoomManager.GetInstance().ChangeRoom(AppRoomManager.CONNECTOR_ID_TO_TRANS_CAUTION);
            }
        }

        private void OnEndTutorial()
        {
            AppGlobalMenu.Instance().HideFrontFilter(eFrontFilterFlgID.Tutorial);
            // The tutorial is marked done before ShowAchieve runs, so that call opens the web view
            // instead of loading the tutorial again.
            AppModuleTutorialHelper.SetEndStatusDone("tutorial.ftt.achievement");
            ShowAchieve();
        }
        private void LoadTutorialAsset()
        {
            AppGlobalMenu.Instance().ShowFrontFilter(eFrontFilterFlgID.Tutorial);
            // The tutorial filter stays shown until OnEndLoadTutorialAsset or OnEndTutorial hides
            // it.
            AppAssetBundleManager.RequestTutorial<GameObject>(9, OnEndLoadTutorialAsset<GameObject>, false);
        }
        private void OnEndLoadTutorialAsset<T>(T data, long handle_id, aeAssetBundleManager.eDownLoadState state, string error)
        {
            switch (state)
            {
                case aeAssetBundleManager.eDownLoadState.Success:
                    // Only a finished download with data shows the tutorial; otherwise the
                    // tutorial filter is hidden and the menu ends.
                    if (data != null)
                    {
                        GameObject res = data as GameObject;
                        AppModuleTutorialAtlas com = aeGameObject.GetComponent<AppModuleTutorialAtlas>(res);
                        AppModuleTutorial.Show(com.ATLAS, new AppModuleTutorial.stTutorialState(AppModuleTutorial.stTutorialState.eViewType.Page, "ScaleStart", true), OnEndTutorial);
                    }
                    else
                    {
                        AppGlobalMenu.Instance().HideFrontFilter(eFrontFilterFlgID.Tutorial);
                        OnHide();
                    }
                    break;
                default:
                    AppGlobalMenu.Instance().HideFrontFilter(eFrontFilterFlgID.Tutorial);
                    OnHide();
                    break;
            }
        }
    }
}
