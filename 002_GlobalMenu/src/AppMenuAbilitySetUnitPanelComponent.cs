/*
 * Fills one unit's panel in the ability set screen with a face icon, a row of ability slot icons
 * and a number sprite, then shows the root panel. Initialize copies the settings, which every
 * helper reads, and runs the three builders in order, stopping at the first failure.
 * CreateAbilityIcon places each equipped ability in its slot by the unit sequence stored on the
 * ability. It reuses serialized icon objects, registers each one as a button once, and marks every
 * slot as equipped, open or locked. The remaining public methods find icons by GameObject identity
 * in the list built there, to read slot indices or show and hide selection frames.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// アビリティセット画面のユニットのパネルコンポーネント.
/// </summary>
public class AppMenuAbilitySetUnitPanelComponent : AppMonoBehaviourBaseMenuBaseExtend
{
    // =========================================
    // 定数.

    private const string TUTORIAL_AFTER_FLAG = "tutorial.renewal_st.afterIg"; // チュートリアル終了判定フラグ.

    // =========================================
    // メンバ変数.

    [SerializeField]
    private GameObject m_rootPanelObj = null; // ルートパネルオブジェクト.

    [SerializeField]
    private GameObject m_faceIconObj = null; // 顔アイコンオブジェクト.

    [SerializeField]
    private GameObject m_abilityIconListObj = null; // アビリティリストのルートオブジェクト.

    [SerializeField]
    private GameObject m_cookingNumObj = null; // 調理数オブジェクト.

    [SerializeField]
    private GameObject m_personalTypeObj = null; // 個性タイプオブジェクト.

    /// <summary>
    /// Fixed pool of slot icon objects, indexed by slot number; it needs at least as many entries
    /// as the slots displayed, and entries beyond them are hidden.
    /// </summary>
    [SerializeField]
    private GameObject[] m_abilityIcons = null; // アビリティアイコンリスト.

    /// <summary>
    /// 設定情報構造体.
    /// </summary>
    public struct sSettingInfo
    {
        /// <summary>
        /// Group used to register the slot icon buttons.
        /// </summary>
        public int btnGpPri;                                        // ボタンプライオリティグループ.
        /// <summary>
        /// Slot i is registered at btnPriTop + i.
        /// </summary>
        public int btnPriTop;                                       // ボタンプライオリティ先頭.
        public AppMenuAbilitySet.sUnitDetailInfo unitDetailInfo;    // ユニット詳細情報.

        /// <summary>
        /// 設定.
        /// </summary>
        public void Set(AppMenuAbilitySetUnitPanelComponent.sSettingInfo info)
        {
            this.btnGpPri = info.btnGpPri;
            this.btnPriTop = info.btnPriTop;
            // The detail info is copied through its own Set rather than assigned.
            this.unitDetailInfo.Set(info.unitDetailInfo);
        }
    }

    private sSettingInfo m_settingInfo; // 設定情報.

    /// <summary>
    /// アビリティアイコンリスト.
    /// </summary>
    private aeList<GameObject> m_abilityIconList = null;

    // =========================================
    // メソッド(Unity).

    /// <summary>
    /// Start().
    /// </summary>
    private void Start()
    {
    }

    /// <summary>
    /// Update()
    /// </summary>
    private void Update()
    {
    }

    /// <summary>
    /// OnDestroy()の置き換えメソッド.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();
    }

    // =========================================
    // メソッド.

    /// <summary>
    /// リソースの解放.
    /// </summary>
    public void Release()
    {
        // Clearing the list means the next CreateAbilityIcon takes its icons from the pool and
        // registers them again.
        m_isInitialized = false;

        if (m_abilityIconList != null)
        {
            m_abilityIconList.Clear();
            m_abilityIconList = null;
        }
    }

    /// <summary>
    /// 初期化.
    /// </summary>
    public bool Initialize(AppMenuAbilitySetUnitPanelComponent.sSettingInfo info)
    {
        // Without a root panel nothing is built.
        if (m_rootPanelObj == null) { return false; }

        // Stored first because every builder below reads these settings.
        m_settingInfo.Set(info);

        // 顔アイコンを生成.
        if (!InitFaceIcon()) { return false; }

        // アビリティアイコンを生成.
        if (!CreateAbilityIcon()) { return false; }

        // 調理数.
        if (!InitCookingNum()) { return false; }

        // Shown only after all builders succeed; on failure the root's active state is left as it
        // was.
        m_rootPanelObj.SetActive(true);

        return true;
    }

    /// <summary>
    /// 顔アイコンを初期化.
    /// </summary>
    private bool InitFaceIcon()
    {
        if (m_faceIconObj == null) { return false; }

        AppMenuUnitFaceIcon faceIcon = m_faceIconObj.GetComponent<AppMenuUnitFaceIcon>();
        if (faceIcon == null) { return false; }

        // The face icon is given only the unit info.
        AppMenuUnitFaceIcon.sSettingInfo iconInfo = new AppMenuUnitFaceIcon.sSettingInfo();
        // アイコン情報セット.
        iconInfo.unitInfo = m_settingInfo.unitDetailInfo.unitInfo.unitInfo;
        if (!faceIcon.InitItem(iconInfo)) { return false; }

        return true;
    }

    /// <summary>
    /// アビリティアイコンを生成.
    /// </summary>
    /// <returns></returns>
    private bool CreateAbilityIcon()
    {
        if (m_abilityIconListObj == null) { return false; }

        // Equipped abilities, and the number of slots the unit can use now.
        List<AppSetAbilityUserData> abilitList = m_settingInfo.unitDetailInfo.unitInfo.unitInfo.unitData.GetSetAbilityList();
        int abilityNum = m_settingInfo.unitDetailInfo.unitInfo.unitInfo.unitData.GetAbilityNumMax();

        if (m_abilityIconList == null)
        {
            // Created once and kept across calls until Release.
            m_abilityIconList = new aeList<GameObject>(32);
        }

        if (abilitList == null || abilityNum <= 0)
        {
            // 持てるアビリティが無い.

            for (int i = 0; i < m_abilityIcons.Length; ++i)
            {
                // All pool icons and the list root are hidden, and this still counts as success.
                m_abilityIcons[i].SetActive(false);
            }

            m_abilityIconListObj.SetActive(false);

            return true;
        }

        // setNum below, from GetAbilityNumMaxBy(int.MaxValue), is the number of slots displayed
        // and can exceed abilityNum; the extra slots are shown as locked.
        m_abilityIconListObj.SetActive(true);

        // 表示するスロット数を取得.
        int setNum = m_settingInfo.unitDetailInfo.unitInfo.unitInfo.unitData.GetAbilityNumMaxBy(int.MaxValue);

        // idx is declared outside the loops so the last loop can hide the remaining icons starting
        // where the slot loop stopped.
        int idx;

        // 装備してるアビリティアイコン生成.
        AppMenuAbilityIcon.sSettingInfo abilityIconInfo = new AppMenuAbilityIcon.sSettingInfo();

        // アビリティ.
        AppSetAbilityUserData[] setAbilityList = new AppSetAbilityUserData[setNum];
        // Each equipped ability goes to the slot given by its unit sequence, e.g. sequence 2 fills
        // setAbilityList[2]. A sequence outside 0 to setNum-1 fails the whole build, and slots
        // left unfilled stay null, which marks them as not equipped.
        for (idx = 0; idx < abilitList.Count; ++idx)
        {
            AppAbilityUserData data = abilitList[idx].GetRefAbility();
            int seq = data.GetUnitSeq();
            if (seq < 0 || seq >= setAbilityList.Length)
            {
                return false;
            }
            setAbilityList[seq] = abilitList[idx];
        }

        // スキルスロットの解放数.
        int[] SlotLimitBreakNum = AppModuleUnitHelper.GetAbilitySlotLimitBreakNum(m_settingInfo.unitDetailInfo.unitInfo.unitInfo.unitData);

        // セットしてる分.
        for (idx = 0; idx < setNum; ++idx)
        {
            GameObject abilityIcon;

            // A new slot index takes the pool icon with the same index and registers it once; on
            // later calls the listed icon is reused without registering again.
            if (m_abilityIconList.GetCount() <= idx)
            {
                abilityIcon = m_abilityIcons[idx];
                abilityIcon.SetActive(true);
                m_abilityIconList.Add(abilityIcon);
                AppButtonEventManager.Instance().RegistButton(
                    m_settingInfo.btnGpPri,
                    m_settingInfo.btnPriTop + idx,
                    this.m_abilityIconList[idx]);
            }

            if (m_abilityIconList[idx] == null) { return false; }

            AppMenuAbilityIcon abilityIconItem = m_abilityIconList[idx].GetComponent<AppMenuAbilityIcon>();
            // An icon without AppMenuAbilityIcon is skipped and keeps its previous look.
            if (abilityIconItem == null) { continue; }

            // The shared info struct is cleared for each slot so values from the previous slot do
            // not carry over.
            abilityIconInfo.Clear();
            if (setAbilityList[idx] != null) // 装備中
            {
                abilityIconInfo.abilityData = setAbilityList[idx].GetRefAbility();
                abilityIconInfo.iconObj = GetAbilityIconAsset(abilityIconInfo.abilityData);
            }
            else if (idx < abilityNum) // 装備可能だけど装備してない。つまり空いてる.
            {
                // Until the tutorial flag is done, open slots other than the first are made
                // inactive and half-colored.
                if (!AppModuleTutorialHelper.IsEnd_Tutorial(TUTORIAL_AFTER_FLAG))
                {
                    if (idx > 0)
                    {
                        AppModuleSpriteHelper.SetButtonActive(m_abilityIconList[idx], false);
                        AppModuleSpriteHelper.SetButtonColor(m_abilityIconList[idx], AppModuleSpriteHelper.eButtonColor.HalfColor);
                    }
                }
            }
            else // ロック.
            {
                // With setNum 4 and abilityNum 2, slots 2 and 3 land here; limitNum is the number
                // of limit breaks still needed, e.g. SlotLimitBreakNum[3] = 4 with the unit at 1
                // gives 3.
                abilityIconInfo.isLock = true;
                abilityIconInfo.limitNum = SlotLimitBreakNum[idx] - m_settingInfo.unitDetailInfo.unitInfo.unitInfo.unitData.GetLimitBreakNum();
                if (!AppModuleTutorialHelper.IsEnd_Tutorial(TUTORIAL_AFTER_FLAG))
                {
                    AppModuleSpriteHelper.SetButtonActive(m_abilityIconList[idx], false);
                    AppModuleSpriteHelper.SetButtonColor(m_abilityIconList[idx], AppModuleSpriteHelper.eButtonColor.HalfColor);
                }
            }

            // Any icon that fails InitItem stops the build; otherwise its frame is hidden and the
            // icon shown.
            if (!abilityIconItem.InitItem(abilityIconInfo)) { return false; }
            abilityIconItem.HideSelectFrameObj();
            m_abilityIconList[idx].SetActive(true);
        }

        // idx continues from setNum, hiding the pool icons beyond the displayed slots.
        for (; idx < m_abilityIcons.Length; ++idx)
        {
            GameObject notAbility = m_abilityIcons[idx];
            notAbility.SetActive(false);
        }


        return true;
    }

    /// <summary>
    /// 調理数の生成.
    /// </summary>
    /// <returns></returns>
    private bool InitCookingNum()
    {
        if (m_cookingNumObj == null) { return false; }

        AppMenuNumberSpriteComponent cookingNumSprite = m_cookingNumObj.GetComponent<AppMenuNumberSpriteComponent>();
        if (cookingNumSprite == null) { return false; }

        // The number drawn is the unit's GetAtk value.
        cookingNumSprite.CreateSprite(m_settingInfo.unitDetailInfo.unitInfo.unitInfo.unitData.GetAtk());

        return true;
    }

    /// <summary>
    /// 個性スキルアイコンを生成.
    /// </summary>
    /// <returns></returns>
    private bool InitPersonal()
    {
        if (m_personalTypeObj == null) { return false; }

        aeNGUISpriteExtend icon = m_personalTypeObj.GetComponent<aeNGUISpriteExtend>();
        if (icon == null) { return false; }

        // The sprite is chosen by the personal skill master id; any id other than the three listed
        // gets the same sprite as the middle case.
        switch (m_settingInfo.unitDetailInfo.unitInfo.unitInfo.unitData.GetPersonalSkillMasterData().GetId())
        {
            case 1000:
                icon.spriteName = "uco_shbe";
                break;
            case 1001:
                icon.spriteName = "uco_shus";
                break;
            case 1002:
                icon.spriteName = "uco_shbu";
                break;
            default:
                icon.spriteName = "uco_shus";
                break;
        }

        return true;
    }

    /// <summary>
    /// 非表示.
    /// </summary>
    public void Hide()
    {
        if (m_rootPanelObj == null) { return; }
        m_rootPanelObj.SetActive(false);
    }

    /// <summary>
    /// デフォルト状態(非表示)に設定.
    /// </summary>
    public void SetDefault()
    {
        // Same effect as Hide.
        if (m_rootPanelObj != null)
        {
            m_rootPanelObj.SetActive(false);
        }
    }

    /// <summary>
    /// アビリティアイコンリストの取得.
    /// </summary>
    /// <returns></returns>
    public GameObject[] GetAbilityIconList()
    {
        if (m_abilityIconList == null)
        {
            return null;
        }

        // Returns a new array from the list, or null before the first build and after Release.
        return m_abilityIconList.ToArray();
    }

    /// <summary>
    /// アビリティのアセット情報を取得(無ければnull).
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    private GameObject GetAbilityIconAsset(AppAbilityUserData data)
    {
        // Searches the unit's asset list by ability id; the first match wins and null is returned
        // if none matches.
        for (int i = 0; i < m_settingInfo.unitDetailInfo.abilityAssetsList.GetCount(); ++i)
        {
            if (m_settingInfo.unitDetailInfo.abilityAssetsList[i].abilityData.GetAbilityId() != data.GetAbilityId())
            {
                continue;
            }

            AppStateInfo.stAbilityInfo abilityInfo = m_settingInfo.unitDetailInfo.abilityAssetsList[i];
            return (GameObject)abilityInfo.assetsInfo.data;
        }

        return null;
    }

    /// <summary>
    /// objが所持しているアイコンならtrue.
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public bool IsAbilityIcon(GameObject obj)
    {
        if (m_abilityIconList == null)
        {
            return false;
        }

        // Matching uses Equals on the GameObject, so only the same icon object counts.
        foreach (GameObject item in m_abilityIconList)
        {
            if (!item.Equals(obj))
            {
                continue;
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// アビリティアイコンに選択枠を表示.
    /// </summary>
    /// <param name="obj"></param>
    public bool ShowIconFrame(GameObject obj)
    {
        if (m_abilityIconList == null)
        {
            return false;
        }

        foreach (GameObject item in m_abilityIconList)
        {
            if (!item.Equals(obj))
            {
                continue;
            }

            // If the matching icon lacks AppMenuAbilityIcon, the loop stops and false is returned.
            AppMenuAbilityIcon icon = item.GetComponent<AppMenuAbilityIcon>();
            if (icon == null)
            {
                break;
            }

            icon.ShowSelectFrameObj();
            return true;
        }

        return false;
    }

    /// <summary>
    /// アビリティアイコンに選択枠を非表示.
    /// </summary>
    /// <param name="obj"></param>
    public bool HideIconFrame(GameObject obj)
    {
        if (m_abilityIconList == null)
        {
            return false;
        }

        foreach (GameObject item in m_abilityIconList)
        {
            if (!item.Equals(obj))
            {
                continue;
            }

            AppMenuAbilityIcon icon = item.GetComponent<AppMenuAbilityIcon>();
            if (icon == null)
            {
                break;
            }

            icon.HideSelectFrameObj();
            return true;
        }

        return false;
    }

    /// <summary>
    /// すべてのアビリティアイコンに選択枠を非表示.
    /// </summary>
    /// <returns></returns>
    public bool HideIconFrameAll()
    {
        if (m_abilityIconList == null)
        {
            return false;
        }

        foreach (GameObject item in m_abilityIconList)
        {
            AppMenuAbilityIcon icon = item.GetComponent<AppMenuAbilityIcon>();
            if (icon == null)
            {
                continue;
            }

            // Icons without the component are skipped; true is returned whenever the list exists,
            // even when it is empty.
            icon.HideSelectFrameObj();
        }

        return true;
    }

    /// <summary>
    /// アビリティスロットのindex取得(なければ-1).
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public int GetSlotIndex(GameObject obj)
    {
        if (m_abilityIconList == null)
        {
            return -1;
        }

        // The list position equals the slot number, because slot i is added at position i.
        for (int i = 0; i < m_abilityIconList.GetCount(); ++i)
        {
            if (!m_abilityIconList[i].Equals(obj))
            {
                continue;
            }

            return i;
        }

        return -1;
    }
}
