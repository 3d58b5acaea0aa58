/*
 * Shows a tutorial confirmation window for a chosen leader unit, and also defines the list rows
 * and table-view data source for leader candidates. InitFirst registers the window's Yes and No
 * buttons in one button-event group. Initialize fills the icon, name and detail text from an
 * sSettingInfo and sets state Wait. Update then moves Wait to Anim to Idling as the open animation
 * plays. Presses are accepted only in Idling and end in Close, which hides the window and reports
 * Yes or No to the stored callback. The item interface loads one prefab per table row, fills it
 * from its itemList entry and registers it as a button with id btnPri plus the row index.
 */
using System;

namespace AppMenuTutorial
{
    /// <summary>
    /// InitFirst creates the button group and Release removes it. Initialize can be called any
    /// number of times between those two to reopen the window for another unit.
    /// </summary>
    public class AppMenuTutorialSelectLeaderConfirmWindowComponent : aeMonoBehaviourBase
    {
        [UnityEngine.SerializeField]
        aeAnimationEngine.ae2DAnimatorComponent WINDOW_PANEL_OBJ;
        [UnityEngine.SerializeField]
        UnityEngine.GameObject ELSE;
        [UnityEngine.SerializeField]
        aeNGUISpriteExtend ICON;
        [UnityEngine.SerializeField]
        aeNGUILabelExtend NAME;
        [UnityEngine.SerializeField]
        aeNGUILabelExtend DETAIL;
        [UnityEngine.SerializeField]
        AppButtonStyleComponent YES_BUTTON;
        [UnityEngine.SerializeField]
        AppButtonStyleComponent NO_BUTTON;

        /// <summary>
        /// These values are also the button ids registered with the group, so Yes is id 0 and No is
        /// id 1. Max is never registered.
        /// </summary>
        public enum eButtonType
        {
            Yes,
            No,
            Max,
        };

        /// <summary>
        /// None follows InitFirst or Release, Wait is set by Initialize, Anim lasts while the open
        /// clip plays, Idling starts when the clip ends, and End follows Close. Only Idling lets
        /// OnSelButton act.
        /// </summary>
        public enum eState
        {
            None,
            Wait,
            Anim,
            Idling,
            End,
        };

        public delegate void OnSelClose(eButtonType type);

        /// <summary>
        /// Initialize copies this struct field by field. The window keeps the atlas, unit and
        /// callback references until Release clears them.
        /// </summary>
        public struct sSettingInfo
        {
            public UIAtlas atlas;
            public AppUnitMasterData unit;
            public OnSelClose close_callback;

            public void Set(sSettingInfo info)
            {
                this.atlas = info.atlas;
                this.unit = info.unit;
                this.close_callback = info.close_callback;
            }

            public void Clear()
            {
                this.atlas = null;
                this.unit = null;
                this.close_callback = null;
            }
        }

        private sSettingInfo m_setting_info;
        private eState m_anim_state;

        /// <summary>
        /// The panel animator runs every frame whatever the state, and the switch then advances the
        /// open sequence by one step.
        /// </summary>
        void Update()
        {
            this.WINDOW_PANEL_OBJ.Execution();

            switch (m_anim_state)
            {
                // On the first frame after Initialize, the panel is shown, the ScaleStart clip is
                // restarted and sampled at time zero so the first drawn frame matches the clip
                // start, and the show sound plays once.
                case eState.Wait:
                    m_anim_state = eState.Anim;
                    this.WINDOW_PANEL_OBJ.SetActive(true);
                    this.WINDOW_PANEL_OBJ.RePlay("ScaleStart", false);
                    this.WINDOW_PANEL_OBJ.Sampling(0.0f);
                    aeSoundManager.GetSE().Play(aeSoundFileName.eList.SePwinShow);
                    break;
                case eState.Anim:
                    // Idling is reached only when the animator reports the clip finished. Until
                    // then every press is ignored.
                    if (this.WINDOW_PANEL_OBJ.IsPlayEnd())
                        m_anim_state = eState.Idling;
                    break;
                case eState.Idling:
                    break;
                case eState.End:
                    break;
            }
        }

        /// <summary>
        /// Call this once before any Initialize. It leaves the root hidden with state None, so
        /// Update does nothing until Initialize sets Wait.
        /// </summary>
        public void InitFirst()
        {
            this.RegistButtonEvent();
            m_anim_state = eState.None;
            this.SetActive(false);
            this.ELSE.SetActive(true);
        }

        void RegistButtonEvent()
        {
            // Every press on a registered button of this group is routed to OnSelButton.
            // DeleteButtonEvent removes the group by this same priority key.
            AppButtonEventManager.Instance().CreateGroup((int)AppBtnEventGpPri.ePri.TutorialSelectLeaderConfirm, new AppButtonEvent.OnSelect(this.OnSelButton), null, 0.6f);
            // A missing button reference is simply not registered, so that button can never raise
            // a press.
            if (this.YES_BUTTON != null)
            {
                AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.TutorialSelectLeaderConfirm, (int)eButtonType.Yes, this.YES_BUTTON.gameObject);
            }
            if (this.NO_BUTTON != null)
            {
                AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.TutorialSelectLeaderConfirm, (int)eButtonType.No, this.NO_BUTTON.gameObject);
            }
        }

        void DeleteButtonEvent()
        {
            AppButtonEventManager.Instance().DeleteGroup((int)AppBtnEventGpPri.ePri.TutorialSelectLeaderConfirm);
        }

        /// <summary>
        /// Undoes InitFirst and Initialize. It removes the button group, hides the root, resets the
        /// state to None and clears the settings, which drops the callback as well.
        /// </summary>
        public void Release()
        {
            this.DeleteButtonEvent();
            m_anim_state = eState.None;
            this.SetActive(false);
            m_setting_info.Clear();
        }

        /// <summary>
        /// Setting Wait here makes the next Update start the open animation. The panel stays
        /// inactive until then.
        /// </summary>
        public void Initialize(sSettingInfo data)
        {
            m_anim_state = eState.Wait;
            this.SetActive(true);
            this.ELSE.SetActive(true);
            this.WINDOW_PANEL_OBJ.SetActive(false);
            m_setting_info.Clear();
            m_setting_info.Set(data);
            this.ICON.atlas = m_setting_info.atlas;
            // The unit must not be null, because its sprite name, display name and id are all read
            // without a check.
            this.ICON.spriteName = AppModuleUnitHelper.GetCutInSpriteName(m_setting_info.unit);
            this.NAME.text = m_setting_info.unit.GetName();
            this.NAME.SetDimensions();
            string detail = string.Empty;
            // Only the three unit ids listed get a description message, for example id 5032 shows
            // message 2109. Any other unit leaves DETAIL empty.
            switch (m_setting_info.unit.GetId())
            {
                case 5006:
                    detail = AppLocalize.GetInstance().GetMsg(2108);
                    break;
                case 5032:
                    detail = AppLocalize.GetInstance().GetMsg(2109);
                    break;
                case 5043:
                    detail = AppLocalize.GetInstance().GetMsg(2110);
                    break;
            }
            this.DETAIL.text = detail;
        }

        /// <summary>
        /// Sets End, which Update leaves untouched, hides the root and then invokes the callback
        /// with the chosen button. Because hiding comes first, the callback can reopen the window
        /// through Initialize.
        /// </summary>
        public void Close(eButtonType type)
        {
            m_anim_state = eState.End;
            this.SetActive(false);
            if (m_setting_info.close_callback != null)
            {
                m_setting_info.close_callback(type);
            }
        }

        /// <summary>
        /// Filters presses from the group. A null object is dropped, and so is any press before the
        /// open clip has finished or after Close has left Idling, which also blocks a second press.
        /// </summary>
        void OnSelButton(UnityEngine.GameObject button)
        {
            if (button == null)
            {
                return;
            }
            if (m_anim_state != eState.Idling)
            {
                return;
            }
            // The match is by GameObject identity. A press on any other object is ignored.
            if (button.Equals(this.YES_BUTTON.gameObject))
            {
                this.Close(eButtonType.Yes);
            }
            else if (button.Equals(this.NO_BUTTON.gameObject))
            {
                this.Close(eButtonType.No);
            }
        }
    }
    /// <summary>
    /// One row of the leader list. It stores a unit and a GameObject that carries the icon atlas,
    /// then applies both to its ICON sprite.
    /// </summary>
    public class AppMenuTutorialSelectLeaderItem : aeMonoBehaviourBaseExtend
    {
        [UnityEngine.SerializeField]
        UnityEngine.GameObject ICON;
        [UnityEngine.SerializeField]
        UnityEngine.GameObject COLLIDER;

        public struct sSettingInfo
        {
            public AppUnitMasterData unit;
            public UnityEngine.GameObject icon;

            public void Set(sSettingInfo info)
            {
                this.unit = info.unit;
                this.icon = info.icon;
            }

            public void Clear()
            {
                this.unit = null;
                this.icon = null;
            }
        }

        [UnityEngine.SerializeField]
        private sSettingInfo m_setting_info;

        /// <summary>
        /// Returns false when unit or icon is null or when the sprite cannot be set. The info is
        /// stored before these checks, so GetUnitData returns it even after a failure.
        /// </summary>
        public bool InitItem(sSettingInfo info)
        {
            m_setting_info.Clear();
            m_setting_info.Set(info);
            if (m_setting_info.unit == null)
            {
                return false;
            }
            if (m_setting_info.icon == null)
            {
                return false;
            }
            if (this.InitIcon() == false)
            {
                return false;
            }
            return true;
        }

        private bool InitIcon()
        {
            if (this.ICON == null)
            {
                return false;
            }
            aeNGUISpriteExtend spr = this.ICON.GetComponent<aeNGUISpriteExtend>();
            if (spr == null)
            {
                return false;
            }
            // The atlas comes from a UIAtlas component on the icon object. If the object has none,
            // the sprite gets a null atlas and the method still returns true.
            spr.atlas = m_setting_info.icon.GetComponent<UIAtlas>();
            spr.spriteName = AppModuleUnitHelper.GetIconSpriteName(m_setting_info.unit);
            return true;
        }

        public sSettingInfo GetUnitData()
        {
            return m_setting_info;
        }

        public UnityEngine.GameObject GetIcon()
        {
            return aeGameObject.Copy<UnityEngine.GameObject>(this.ICON);
        }

        /// <summary>
        /// Uses the BoxCollider size of COLLIDER as the row size. The Vector3 converts implicitly
        /// to Vector2, so z is dropped. If the object or its collider is missing, the size is 1 by
        /// 1.
        /// </summary>
        public UnityEngine.Vector2 GetSize()
        {
            if (this.COLLIDER == null)
            {
                return UnityEngine.Vector2.one;
            }
            UnityEngine.BoxCollider col = this.COLLIDER.GetComponent<UnityEngine.BoxCollider>();
            if (col == null)
            {
                return UnityEngine.Vector2.one;
            }
            return col.size;
        }
    }
    /// <summary>
    /// Table-view data source for the leader rows. Initialize has to run before the table queries
    /// it, because it stores the settings and measures the row size.
    /// </summary>
    public class AppMenuTutorialSelectLeaderItemInterface : aeTableViewDataInterface
    {
        public struct sSettingInfo
        {
            public int btnGpPri;
            public int btnPri;
            public AppMenuTutorialSelectLeaderItem.sSettingInfo[] itemList;
            public string iconPath;

            public void Set(sSettingInfo info)
            {
                this.btnGpPri = info.btnGpPri;
                this.btnPri = info.btnPri;
                this.itemList = info.itemList;
                this.iconPath = info.iconPath;
            }

            /// <summary>
            /// Both priorities are set to int.MaxValue to mark them unset, and the list and path
            /// are emptied.
            /// </summary>
            public void Clear()
            {
                this.btnGpPri = int.MaxValue;
                this.btnPri = int.MaxValue;
                this.itemList = null;
                this.iconPath = string.Empty;
            }
        }

        private sSettingInfo m_settingInfo;
        /// <summary>
        /// Zero means not measured yet. Initialize measures only while the size is zero, and Reset
        /// sets it back to zero.
        /// </summary>
        private UnityEngine.Vector2 m_panelSize = UnityEngine.Vector2.zero;

        /// <summary>
        /// Loads the row prefab from iconPath, fills it for the given index and registers it in
        /// group btnGpPri with id btnPri + index; for example btnPri 10 and index 3 give id 13. An
        /// empty list returns null, and a row that cannot be filled is destroyed.
        /// </summary>
        public UnityEngine.GameObject GetTableItemObject(int index, aeUITableViewComponent table_view)
        {
            if (m_settingInfo.itemList == null || m_settingInfo.itemList.Length <= 0)
            {
                return null;
            }
            UnityEngine.GameObject obj = aeResource.Load<UnityEngine.GameObject>((int)AppPackManager.ePackID.Menu, m_settingInfo.iconPath, true);
            if (obj == null)
            {
                return null;
            }
            if (this.InitItem(index, obj) == false)
            {
                UnityEngine.Object.Destroy(obj);
                return null;
            }
            AppButtonEventManager.Instance().RegistButton(m_settingInfo.btnGpPri, m_settingInfo.btnPri + index, obj);
            return obj;
        }

        /// <summary>
        /// Every row reports the same size. It is zero if Initialize never ran or failed before
        /// measuring.
        /// </summary>
        public UnityEngine.Vector2 GetTableItemSize(int index, aeUITableViewComponent table_view)
        {
            return m_panelSize;
        }

        public UnityEngine.Vector2 GetTableItemScale(int index, aeUITableViewComponent table_view)
        {
            return new UnityEngine.Vector2(1.0f, 1.0f);
        }

        public int GetTableItemCount(aeUITableViewComponent table_view)
        {
            if (m_settingInfo.itemList == null || m_settingInfo.itemList.Length <= 0)
            {
                return 0;
            }
            return m_settingInfo.itemList.Length;
        }

        public int GetTableItemCacheType(int index, aeUITableViewComponent table_view)
        {
            return (int)aeGameObjectCache.eTag.Max;
        }

        /// <summary>
        /// All rows share this cache name, so a cached row can be reused for any index and is
        /// refilled through InitTableItemCacheObject.
        /// </summary>
        public string GetTableItemCacheName(int index, aeUITableViewComponent table_view)
        {
            return "ItemListItem";
        }

        /// <summary>
        /// Refills a reused row for its new index and registers it under the new id. The result of
        /// InitItem is ignored here, so registration happens even if filling failed.
        /// OnDeleteTableItemObject removes the registration by object.
        /// </summary>
        public void InitTableItemCacheObject(int index, UnityEngine.GameObject obj, aeUITableViewComponent table_view)
        {
            this.InitItem(index, obj);
            AppButtonEventManager.Instance().RegistButton(m_settingInfo.btnGpPri, m_settingInfo.btnPri + index, obj);
        }

        public void OnDeleteTableItemObject(int index, UnityEngine.GameObject obj, aeUITableViewComponent table_view)
        {
            AppButtonEventManager.Instance().DeleteButton(m_settingInfo.btnGpPri, obj);
        }

        /// <summary>
        /// Copies only icon and unit from the list entry into a fresh struct. The row's own
        /// InitItem result is not checked, so this returns true whenever the index is below the
        /// list length and the component exists.
        /// </summary>
        private bool InitItem(int index, UnityEngine.GameObject obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (m_settingInfo.itemList.Length <= index)
            {
                return false;
            }
            AppMenuTutorialSelectLeaderItem item = obj.GetComponent<AppMenuTutorialSelectLeaderItem>();
            if (item == null)
            {
                return false;
            }
            AppMenuTutorialSelectLeaderItem.sSettingInfo info = new AppMenuTutorialSelectLeaderItem.sSettingInfo();
            info.icon = m_settingInfo.itemList[index].icon;
            info.unit = m_settingInfo.itemList[index].unit;
            item.InitItem(info);
            return true;
        }

        /// <summary>
        /// Stores the settings without clearing them first. The row size is measured only on the
        /// first call after construction or Reset, so a later call with a different iconPath keeps
        /// the old size. Returns false if the prefab or its item component is missing.
        /// </summary>
        public bool Initialize(sSettingInfo info)
        {
            m_settingInfo.Set(info);
            if (m_panelSize == UnityEngine.Vector2.zero)
            {
                UnityEngine.GameObject obj = aeResource.Load<UnityEngine.GameObject>((int)AppPackManager.ePackID.Menu, m_settingInfo.iconPath, true);
                if (obj == null)
                {
                    return false;
                }
                AppMenuTutorialSelectLeaderItem item = obj.GetComponent<AppMenuTutorialSelectLeaderItem>();
                if (item == null)
                {
                    return false;
                }
                m_panelSize = item.GetSize();
                UnityEngine.Object.Destroy(obj);
            }
            return true;
        }

        public void Reset()
        {
            m_settingInfo.Clear();
            m_panelSize = UnityEngine.Vector2.zero;
        }
    }
}
