/*
 * Draws one support candidate row and supplies those rows to a table view. The interface receives
 * a base priority and the support list from the select component. It loads a Support prefab per
 * row, fills it through SetData and registers the row's background sprite in the
 * TutorialSelSupport group. Each row reserves eButtonID.Max ids, so row 2 with base 0 gets base 4
 * and registers its background as id 5. The select component later finds the row from a tapped
 * object and reads its unit info and icon.
 */
namespace AppMenuTutorial
{
    public class AppMenuTutorialSupportSelectItemComponent : aeMonoBehaviourBase
    {
        public enum eButtonID
        {
            Icon = 0,
            BG,
            Max,
        }

        [UnityEngine.SerializeField]
        public aeNGUISpriteExtend BG_SPRITE;
        [UnityEngine.SerializeField]
        public aeNGUILabelExtend USER_NAME_LABEL;
        [UnityEngine.SerializeField]
        public AppMenuNumberSpriteComponent FRIEND_POINT_SPRIE;
        [UnityEngine.SerializeField]
        public AppMenuUnitFaceIcon CHARACTER_ICON;
        [UnityEngine.SerializeField]
        public aeNGUISpriteExtend FRIEND_POINT_TYPE_SPRITE;
        [UnityEngine.SerializeField]
        public AppMenuNumberSpriteComponent ATK_SPRITES;
        [UnityEngine.SerializeField]
        public aeNGUISpriteExtend[] FAVORITE;
        [UnityEngine.SerializeField]
        public UnityEngine.GameObject PLAYER_TITLE_PARENT;
        [UnityEngine.SerializeField]
        public aeNGUILabelExtend PLAYER_TITLE_TEXT;
        [UnityEngine.SerializeField]
        public AppMenuNumberSpriteComponent LEVEL;
        [UnityEngine.SerializeField]
        public AppMenuNumberSpriteComponent ADD_POINT;

        /// <summary>
        /// Holds the entry as SetData received it; GetSupportInfo returns it unchanged.
        /// </summary>
        private AppMenuTutorialSupportSelectComponent.stSupportInfo m_info;

        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        /// <summary>
        /// Expects user_data and unit_data to be non-null and every serialized reference to be
        /// assigned. Friend status chooses the background and point-type sprite names and whether
        /// the friend or guest point value is drawn.
        /// </summary>
        public void SetData(AppMenuTutorialSupportSelectComponent.stSupportInfo info)
        {
            m_info = info;
            this.BG_SPRITE.spriteName = info.user_data.IsFriend() ? "ufr_fifr" : "ufr_fige";
            this.FRIEND_POINT_TYPE_SPRITE.spriteName = info.user_data.IsFriend() ? "uic_plfr" : "uic_plgs";
            AppRanknameMasterData rank = AppDataUtil.QueryRanknameMasterData(info.user_data.GetCurRanknameId());
            // If the user's rank title id has no master record, both the title parent and the
            // title text are hidden.
            if (rank != null)
            {
                aeGameObject.SetActive(this.PLAYER_TITLE_PARENT.gameObject, true);
                this.PLAYER_TITLE_TEXT.text = rank.GetName();
                this.PLAYER_TITLE_TEXT.SetDimensions();
                aeGameObject.SetActive(this.PLAYER_TITLE_TEXT.gameObject, true);
            }
            else
            {
                aeGameObject.SetActive(this.PLAYER_TITLE_PARENT.gameObject, false);
                aeGameObject.SetActive(this.PLAYER_TITLE_TEXT.gameObject, false);
            }
            // DisposeData is called on rank in both branches, including when it is null.
            AppDataUtil.DisposeData(rank);
            this.USER_NAME_LABEL.text = info.user_data.GetPlayerName();
            this.USER_NAME_LABEL.SetDimensions();
            AppMenuUnitFaceIcon.sSettingInfo unit_icon = new AppMenuUnitFaceIcon.sSettingInfo();
            unit_icon.unitInfo.playerData = info.user_data;
            unit_icon.unitInfo.unitData = info.unit_data;
            // The object downloaded in OnLoadEnd becomes the source object for the face icon.
            unit_icon.iconObj = info.atlas;
            this.CHARACTER_ICON.InitItem(unit_icon);
            this.LEVEL.CreateSprite(info.unit_data.GetLevel());
            // An add count of zero or less hides ADD_POINT instead of drawing a number.
            if (info.unit_data.GetAddNum() <= 0)
            {
                this.ADD_POINT.SetActive(false);
            }
            else
            {
                this.ADD_POINT.SetActive(true);
                this.ADD_POINT.CreateSprite(info.unit_data.GetAddNum());
            }
            this.FRIEND_POINT_SPRIE.CreateSprite(info.user_data.IsFriend() ? AppModuleConstHelper.GetSupportFriendPoint() : AppModuleConstHelper.GetSupportGuestPoint());
            this.ATK_SPRITES.CreateSprite(info.unit_data.GetAtk());
            AppModuleUnitHelper.SetFoodIcon(this.FAVORITE, info.unit_data.GetMasterData(), null, null);
        }

        /// <summary>
        /// Only the BG sprite is registered, at prio plus 1. The Icon offset 0 stays unused here.
        /// </summary>
        public void RegistButton(int gpPrio, int prio)
        {
            AppButtonEventManager.Instance().RegistButton(gpPrio, prio + (int)eButtonID.BG, this.BG_SPRITE.gameObject);
        }

        /// <summary>
        /// Removes the button by object, so the id used at registration is not needed.
        /// </summary>
        public void DeleteButton(int gpPrio)
        {
            AppButtonEventManager.Instance().DeleteButton(gpPrio, this.BG_SPRITE.gameObject);
        }

        public AppMenuTutorialSupportSelectComponent.stSupportInfo GetSupportInfo()
        {
            return m_info;
        }

        /// <summary>
        /// Returns the unit info the face icon built from the user and unit data in SetData.
        /// OnButtonEvent writes it into AppStateInfo.
        /// </summary>
        public AppStateInfo.stUnitInfo GetUnitInfo()
        {
            return this.CHARACTER_ICON.GetUnitInfo();
        }

        public UnityEngine.GameObject GetIcon()
        {
            return aeGameObject.Copy<UnityEngine.GameObject>(this.CHARACTER_ICON.gameObject);
        }
    }
    /// <summary>
    /// Dispose also disposes the support list that was passed to SetSupportInfo.
    /// </summary>
    public class AppMenuTutorialSupportSelectItemInterface : aeBase, aeTableViewDataInterface
    {
        public const string OBJECT_NAME = "SupportList";
        private aeList<AppMenuTutorialSupportSelectComponent.stSupportInfo> m_supports;
        private int m_prio;

        public override void Dispose()
        {
            base.Dispose();
            if (m_supports != null)
            {
                m_supports.Dispose();
                m_supports = null;
            }
        }

        /// <summary>
        /// Loads the Support prefab. A row that cannot be filled is deleted, and the table gets
        /// null.
        /// </summary>
        public UnityEngine.GameObject GetTableItemObject(int index, aeUITableViewComponent table_view)
        {
            UnityEngine.GameObject obj = aeResource.Load<UnityEngine.GameObject>((int)AppPackManager.ePackID.Menu, "Prefabs/Menu/Tutorial/SupportSelect/Support", true);
            if (obj == null)
            {
                return null;
            }
            if (this.InitItem(index, obj) == false)
            {
                aeGameObject.Delete(obj);
                return null;
            }
            return obj;
        }

        public UnityEngine.Vector2 GetTableItemSize(int index, aeUITableViewComponent table_view)
        {
            // Every row has the same fixed size, 1000 by 268.
            return new UnityEngine.Vector2(1000.0f, 268.0f);
        }

        public UnityEngine.Vector2 GetTableItemScale(int index, aeUITableViewComponent table_view)
        {
            return new UnityEngine.Vector2(1.0f, 1.0f);
        }

        public int GetTableItemCount(aeUITableViewComponent table_view)
        {
            // SetSupportInfo must have supplied a list before the table asks for the count.
            return m_supports.GetCount();
        }

        public int GetTableItemCacheType(int index, aeUITableViewComponent table_view)
        {
            return (int)aeGameObjectCache.eTag.Max;
        }

        public string GetTableItemCacheName(int index, aeUITableViewComponent table_view)
        {
            return "Support";
        }

        /// <summary>
        /// A reused row is refilled and registered again for its new index; OnDeleteTableItemObject
        /// removed its old registration.
        /// </summary>
        public void InitTableItemCacheObject(int index, UnityEngine.GameObject obj, aeUITableViewComponent table_view)
        {
            this.InitItem(index, obj);
        }

        public void OnDeleteTableItemObject(int index, UnityEngine.GameObject obj, aeUITableViewComponent table_view)
        {
            AppMenuTutorialSupportSelectItemComponent item_component = aeGameObject.GetComponent<AppMenuTutorialSupportSelectItemComponent>(obj);
            item_component.DeleteButton((int)AppBtnEventGpPri.ePri.TutorialSelSupport);
        }

        /// <summary>
        /// Names each row SupportList plus its index, for example SupportList3. It registers the
        /// row's background with base m_prio + index * Max, which gives each row its own pair of
        /// ids.
        /// </summary>
        private bool InitItem(int index, UnityEngine.GameObject obj)
        {
            if (obj == null)
            {
                return false;
            }
            AppMenuTutorialSupportSelectItemComponent item_component = aeGameObject.GetComponent<AppMenuTutorialSupportSelectItemComponent>(obj);
            item_component.SetData(m_supports[index]);
            aeGameObject.SetName(obj, OBJECT_NAME + index);
            item_component.RegistButton((int)AppBtnEventGpPri.ePri.TutorialSelSupport, m_prio + index * (int)AppMenuTutorialSupportSelectItemComponent.eButtonID.Max);
            return true;
        }

        /// <summary>
        /// Setup calls this before the table is initialized.
        /// </summary>
        public void SetSupportInfo(int prio, aeList<AppMenuTutorialSupportSelectComponent.stSupportInfo> supports)
        {
            m_prio = prio;
            m_supports = supports;
        }
    }
}
