/*
 * Shows one material slot of a limit-break menu. A caller passes a sSettingInfo to InitItem, which
 * copies it into m_settingInfo and then sets up the icon, the secret marker, the shortage filter,
 * the held count and the needed count from that copy. The needed count is looked up from the
 * unit's master cap list at its current limit-break number, indexed by itemCapIndex, and compared
 * with the held count from itemUserData. IsEnough repeats this comparison for callers and for the
 * count colour.
 */
using UnityEngine;

namespace AppMenuLimitBreak
{
    /**
     * @file AppMenuLimitBreakMenuItemComponent.cs
     * @brief メニュー画面用のクラス
    **/
    public class AppMenuLimitBreakMenuItemComponent : MonoBehaviour
    {
        public const string REQUEST_NAME = "AppMenuLimitBreakMenuItemComponent";

        [SerializeField] private GameObject m_filterObj;
        [SerializeField] private GameObject m_iconObj;
        [SerializeField] private GameObject m_secretObj;
        [SerializeField] private GameObject m_itemNumText;
        [SerializeField] private GameObject m_needItemNumText;

        /// <summary>
        /// Holds the slot state for every later call. Before InitItem runs it is the default
        /// struct, so itemCapIndex is 0 and all references are null.
        /// </summary>
        private sSettingInfo m_settingInfo;
        #region public


        /**
         * @brief 初期化処理
         * @return 成功, 失敗
         */
        public bool InitItem(sSettingInfo info)
        {
            m_settingInfo.Clear();
            m_settingInfo.Set(info);

            // 初期化処理実行
            if (m_settingInfo.itemMasterData != null)
            {
                // These steps run only when master data is present; with null master data the
                // child objects keep whatever state they had. The icon and secret steps toggle
                // complementary objects, so a secret item shows only its secret marker.
                InitItemIcon();
                InitSecretObj();
                InitFilter();
                InitItemNumText();
                InitNeedItemNumText();
            }

            // Returns true even when a step returned false for a missing component, because the
            // step results are not checked.
            return true;
        }

        #endregion
        #region private

        /// <summary>
        /// Returns false only when the icon object lacks its sprite component; a missing icon
        /// object counts as success.
        /// </summary>
        private bool InitItemIcon()
        {
            if (m_iconObj != null)
            {
                // シークレットアイテムの場合
                if (AppModuleItemHelper.IsSecretItem(m_settingInfo.itemMasterData))
                {
                    m_iconObj.SetActive(false);
                    return true;
                }

                aeNGUISpriteExtend sprite_extend = m_iconObj.GetComponent<aeNGUISpriteExtend>();
                if (sprite_extend == null)
                {
                    return false;
                }

                // アイコングラフィックセット
                m_iconObj.SetActive(true);
                // The atlas is loaded by the name the helper derives from the master data, and the
                // sprite name then picks the image within that atlas.
                sprite_extend.atlas = aeResource.Load<UIAtlas>((int)aeResource.eTag.UIAtlas, AppModuleItemHelper.GetAtlasName(m_settingInfo.itemMasterData));
                sprite_extend.spriteName = AppModuleItemHelper.GetSpriteName(m_settingInfo.itemMasterData);
            }
            return true;
        }

        /// <summary>
        /// Shows the secret object exactly when InitItemIcon hides the icon.
        /// </summary>
        private bool InitSecretObj()
        {
            if (m_secretObj != null)
            {
                // シークレットアイテムの場合
                if (AppModuleItemHelper.IsSecretItem(m_settingInfo.itemMasterData))
                {
                    m_secretObj.SetActive(true);
                }
                else
                {
                    m_secretObj.SetActive(false);
                }
            }
            return true;
        }

        /// <summary>
        /// Shows the shortage filter when the item is not held or the needed count exceeds the held
        /// count. For example, needing 5 and holding 3 shows it, while needing 5 and holding 5
        /// hides it, since the test is strict.
        /// </summary>
        private bool InitFilter()
        {
            if (m_filterObj != null)
            {
                // 素材を保持してる場合
                if (m_settingInfo.isHave)
                {
                    // 素材足りない
                    if (m_settingInfo.unitData.GetMasterData().GetCapList()[m_settingInfo.unitData.GetLimitBreakNum()].GetCapItemNums()[m_settingInfo.itemCapIndex] > m_settingInfo.itemUserData.GetItemNum())
                    {
                        m_filterObj.SetActive(true);
                    }
                    else // 素材十分
                    {
                        m_filterObj.SetActive(false);
                    }
                }
                else // 素材持ってない
                {
                    m_filterObj.SetActive(true);
                }
            }
            return true;
        }

        /// <summary>
        /// Writes the held count, or 0 when the item is not held. If the object also has a colour
        /// component, it uses the default colours when IsEnough is true and the over colours
        /// otherwise, so an unheld item is always shown in the over colours.
        /// </summary>
        private bool InitItemNumText()
        {
            if (m_itemNumText != null)
            {
                aeNGUILabelExtend num_label = m_itemNumText.GetComponent<aeNGUILabelExtend>();
                AppMenuParameterColorComponent color_man = m_itemNumText.GetComponent<AppMenuParameterColorComponent>();

                if (num_label == null)
                {
                    return false;
                }

                // アイテムを持っている場合
                if (m_settingInfo.isHave)
                {
                    // itemUserData is read only on this branch, so it is used only when isHave is
                    // true.
                    num_label.text = m_settingInfo.itemUserData.GetItemNum().ToString();
                    num_label.SetDimensions();

                    // 色管理オブジェクトがセットされている場合
                    if (color_man != null)
                    {
                        if (IsEnough())
                        {
                            num_label.color = color_man.GetDefaultInfo().base_color;
                            num_label.effectColor = color_man.GetDefaultInfo().effect_color;
                        }
                        else
                        {
                            num_label.color = color_man.GetOverInfo().base_color;
                            num_label.effectColor = color_man.GetOverInfo().effect_color;
                        }

                    }
                    m_itemNumText.SetActive(true);
                }
                else // アイテム保持してない場合
                {
                    num_label.text = "0";
                    num_label.SetDimensions();

                    // 色管理オブジェクトがセットされている場合
                    if (color_man != null)
                    {
                        num_label.color = color_man.GetOverInfo().base_color;
                        num_label.effectColor = color_man.GetOverInfo().effect_color;
                    }

                    m_itemNumText.SetActive(true);
                }
            }
            return true;
        }

        /// <summary>
        /// Displays the needed count from the same cap-list lookup used by InitFilter and IsEnough.
        /// Unlike the icon, this count is shown for secret items too.
        /// </summary>
        private bool InitNeedItemNumText()
        {
            if (m_needItemNumText != null)
            {
                aeNGUILabelExtend num_label = m_needItemNumText.GetComponent<aeNGUILabelExtend>();
                if (num_label == null)
                {
                    return false;
                }

                num_label.text = m_settingInfo.unitData.GetMasterData().GetCapList()[m_settingInfo.unitData.GetLimitBreakNum()].GetCapItemNums()[m_settingInfo.itemCapIndex].ToString();
                num_label.SetDimensions();

                m_needItemNumText.SetActive(true);
            }
            return true;
        }

        /// <summary>
        /// Returns false without master data or without the item. Otherwise it returns true when
        /// held is at least needed, so needing 3 and holding 3 is enough.
        /// </summary>
        public bool IsEnough()
        {
            if (m_settingInfo.itemMasterData == null)
            {
                return false;
            }

            if (!m_settingInfo.isHave)
            {
                return false;
            }

            if (m_settingInfo.unitData.GetMasterData().GetCapList()[m_settingInfo.unitData.GetLimitBreakNum()].GetCapItemNums()[m_settingInfo.itemCapIndex] > m_settingInfo.itemUserData.GetItemNum())
            {
                return false;
            }

            return true;
        }


        public GameObject GetIcon()
        {
            return m_iconObj;
        }

        /// <summary>
        /// Returns the cap slot index from the settings, not the held count.
        /// </summary>
        public int GetItemNum()
        {
            return m_settingInfo.itemCapIndex;
        }

        public AppItemMasterData GetItemMasterData()
        {
            return m_settingInfo.itemMasterData;
        }

        #endregion

        #region struct

        /// <summary>
        /// Describes one slot. itemCapIndex selects the needed count within the cap item list of
        /// the unit's current limit-break entry, and isHave decides whether itemUserData is read.
        /// </summary>
        public struct sSettingInfo
        {
            public AppUnitUserData unitData;
            public AppItemMasterData itemMasterData;
            public AppItemUserData itemUserData;
            public GameObject iconObj;
            public bool isHave;
            public int itemCapIndex;
            /// <summary>
            /// Copies all six fields, so after Set the copy matches info exactly.
            /// </summary>
            public void Set(sSettingInfo info)
            {
                this.unitData = info.unitData;
                this.itemMasterData = info.itemMasterData;
                this.itemUserData = info.itemUserData;
                this.iconObj = info.iconObj;
                this.isHave = info.isHave;
                this.itemCapIndex = info.itemCapIndex;
            }

            public void Clear()
            {
                unitData = null;
                itemMasterData = null;
                itemUserData = null;
                iconObj = null;
                isHave = false;
                // Uses -1 as the cleared index. In InitItem it is replaced at once by Set.
                itemCapIndex = -1;
            }
        }
        #endregion
    }
}
