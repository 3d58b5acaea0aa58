/*
 * Fills a menu's NGUI labels, sprites and number-sprite objects with one unit's or one ability's
 * parameters. The inspector-set m_parameterType decides both which widgets are filled and whether
 * they read the unit or the ability data. InitItem stores the given settings in m_settingInfo and
 * then runs one mode-specific Init method. That method calls a chain of per-widget helpers and
 * stops at the first one that returns false. In UpgradeMenu and LimitBreak modes, InitNewUnitData
 * first builds m_newUnitData, a copy of the unit with its level or limit-break count raised, and
 * the "certain" widgets show that projected state next to the current one; InitByNum later
 * refreshes only those projected widgets for a new experience amount, so InitItem must run first.
 */
using System;
using UnityEngine;

/// <summary>
/// ユニットのパラメータ表示を管理するコンポーネント.
/// </summary>
public class AppMenuUnitParameterComponent : aeMonoBehaviourBaseExtend
{
    /// <summary>
    /// 表示を制御するモード.
    /// </summary>
    public enum eParameterType
    {
        /// <summary>
        /// Values 0 to 6 run in declaration order, and InitItem maps each to exactly one Init
        /// method.
        /// </summary>
        UpgradeMenu = 0,	// 強化メイン演出用
        CharacterDetail,	// 詳細
        LimitBreak,			// 限界突破
        ChangeToAbility,	// スキル変換
        AbilityDetail,		// スキル詳細
        UnitNameAddNew,		// ユニット名
        AbilityNameAddNew,	// スキル名

        /// <summary>
        /// InitItem sends this value to InitAll, which only checks that unit data is present and
        /// fills no widget.
        /// </summary>
        All = 100,			// 非推奨
    }

    /// <summary>
    /// Read by InitItem, InitByNum and many helpers. It picks which helpers run and, in the ability
    /// modes, makes name, point and rarity helpers read abilityInfo instead of unitInfo.
    /// </summary>
    public eParameterType m_parameterType;

    /// <summary>
    /// The name label gets element 1 of the split name and the nickname label gets element 0; see
    /// InitNameText and InitNickNameText.
    /// </summary>
    public GameObject m_nameTextObj;
    public GameObject m_nickNameTextObj;
    public GameObject m_growthTextObj;
    /// <summary>
    /// Gets a rarity sprite name from the unit helper or the ability helper, depending on the mode.
    /// </summary>
    public GameObject m_rarityTypeObj;

    /// <summary>
    /// Holds an AppLabelLineConnectComponent that shows the add count; InitPointObj hides it when
    /// the count is zero.
    /// </summary>
    public GameObject m_pointObj;

    /// <summary>
    /// The current-state widgets in this group are filled from m_settingInfo's unit, not from the
    /// projected copy.
    /// </summary>
    public GameObject m_levelFractionObj;
    public GameObject m_levelObj;
    public GameObject m_levelNumObj;
    public GameObject m_maxLevelObj;
    public GameObject m_maxLevelNumObj;
    public GameObject m_cookingNumObj;
    /// <summary>
    /// m_nowExpText and m_nowGoldText get both a number and a colour, while m_nowExp and m_nowGold
    /// are only recoloured.
    /// </summary>
    public GameObject m_nowExpText;
    public GameObject m_nowGoldText;

    /// <summary>
    /// The "certain" widgets show the projected unit held in m_newUnitData, and only the
    /// UpgradeMenu and LimitBreak branches of their helpers write to them.
    /// </summary>
    public GameObject m_certainLevelFractionObj;
    public GameObject m_certainLevelObj;
    public GameObject m_certainLevelNumObj;
    public GameObject m_certainMaxLevelObj;
    public GameObject m_certainMaxLevelNumObj;
    public GameObject m_certainCookingNumObj;
    public GameObject m_needExpText;
    public GameObject m_needGoldText;

    /// <summary>
    /// Each child of these parents is one ability slot, and InitAbilityObj and
    /// InitCertainAbilityObj switch the children on or off in order.
    /// </summary>
    public GameObject m_abilityParent;
    public GameObject m_certainAbilityParent;

    /// <summary>
    /// InitExpObj resizes m_expBarObj to a share of m_expBaseBarObj's width, and it skips when
    /// either object is unassigned.
    /// </summary>
    public GameObject m_expBaseBarObj;
    public GameObject m_expBarObj;

    /// <summary>
    /// The current diamond label shows a lottery cost looked up from master data, and the needed
    /// label shows whatever number InitNeedDiamondText is given.
    /// </summary>
    public GameObject m_nowDiamondText;
    public GameObject m_needDiamondText;

    /// <summary>
    /// Projected copy of the unit, rebuilt by InitNewUnitData, which disposes the previous instance
    /// each time. Any value put here from outside is replaced on the next InitItem call in
    /// UpgradeMenu or LimitBreak mode.
    /// </summary>
    public AppUnitUserData m_newUnitData;


    /// <summary>
    /// Both personal sprites take their name from the current unit's master data, so they show the
    /// same sprite.
    /// </summary>
    public GameObject m_nowPersonalObj;
    public GameObject m_certainPersonalObj;
    /// <summary>
    /// In UpgradeMenu mode this must be assigned, because InitNeedNextExpObj returns false when it
    /// is missing and that fails the whole chain.
    /// </summary>
    public GameObject m_needNextExpObj;


    public GameObject m_skillTextObj;

    public GameObject m_nowGold;
    public GameObject m_nowExp;

    /// <summary>
    /// Shows the add count as a number sprite. Unlike m_pointObj, it stays visible when the count
    /// is zero.
    /// </summary>
    public GameObject m_syntheticNumObj;

    /// <summary>
    /// Only SetSkillPanelActive touches it, and the AbilityNameAddNew path switches it on before
    /// any text is filled.
    /// </summary>
    public GameObject m_skillPanelObj;

    // 設定内容格納用.
    private sSettingInfo m_settingInfo;

    /// <summary>
    /// 設定情報構造体
    /// </summary>
    public struct sSettingInfo
    {
        /// <summary>
        /// InitItem's dispatch checks unitData on this field for unit modes and abilityData on
        /// abilityInfo for ability modes.
        /// </summary>
        public AppStateInfo.stUnitInfo unitInfo;
        public AppStateInfo.stAbilityInfo abilityInfo;

        public void Set( AppMenuUnitParameterComponent.sSettingInfo info )
        {
            // Both fields are replaced together, so nothing from a previous InitItem call survives
            // the Set.
            this.unitInfo = info.unitInfo;
            this.abilityInfo = info.abilityInfo;
        }

        public void Clear()
        {
            // InitItem calls this right before Set, on the contents left from the previous call.
            unitInfo.Clear();
            abilityInfo.Clear();
        }
    }

	/// <summary>
	/// 初期化処理.
	/// </summary>
	private void Start()
	{
		
	}

	/// <summary>
	/// 更新処理.
	/// </summary>
	private void Update()
	{
	}

	/// <summary>
    /// 表示用情報登録.
	/// </summary>
	/// <param name="info">コンポーネントの各設定情報</param>
	/// <returns>表示用情報登録の成否.</returns>
    public bool InitItem( AppMenuUnitParameterComponent.sSettingInfo info )
    {
        // Stays false for any m_parameterType value outside the switch cases, so an unknown mode
        // reports failure.
        bool ret = false;

        // The settings must be stored before the switch, because every Init method and helper
        // reads m_settingInfo rather than taking parameters.
        m_settingInfo.Clear();
        m_settingInfo.Set( info );

        switch( m_parameterType )
        {
            case eParameterType.UpgradeMenu:
                ret = InitUpgradeMenu();
                break;

            case eParameterType.CharacterDetail:
                ret = InitCharacterDetail();
                break;

            case eParameterType.LimitBreak:
                ret = InitLimitBreak();
                break;

            case eParameterType.ChangeToAbility:
                ret = InitChangeToAbility();
                break;

            case eParameterType.AbilityDetail:
                ret = InitAbilityDetail();
                break;

            case eParameterType.UnitNameAddNew:
                ret = InitUnitNameRarityAddNew();
                break;

            case eParameterType.AbilityNameAddNew:
                ret = InitAbilityNameRarityAddNew();
                break;

            case eParameterType.All:
                ret = InitAll();
                break;

            default:
                break;
        }

        return ret;
    }

    /// <summary>
    /// Builds the full upgrade view: current level, cap, experience and gold beside the projected
    /// values in m_newUnitData. Every step except the nickname stops the chain on failure, and
    /// widgets filled before a failure keep their new contents.
    /// </summary>
    private bool InitUpgradeMenu()
    {
        if ( m_settingInfo.unitInfo.unitData != null )
        {
            // Zero experience is added here, and InitByNum later rebuilds the projection with a
            // real amount. This call must come before the certain helpers below, which read
            // m_newUnitData.
            if ( !InitNewUnitData(0) )
            {
                return false;
            }

            if ( !InitNameText() )
            {
                return false;
            }
            // The result is ignored because InitNickNameText returns false whenever the nickname
            // object is unassigned, and a layout without that label should still succeed.
            InitNickNameText();

            if ( !InitPointObj() )
            {
                return false;
            }

            if ( !InitGrowthText() )
            {
                return false;
            }

            if ( !InitNowPersonal() )
            {
                return false;
            }

            if ( !InitCertainPersonal() )
            {
                return false;
            }


            if ( !InitLevelNumObj() )
            {
                return false;
            }

            if ( !InitMaxLevelNumObj() )
            {
                return false;
            }

            if ( !InitLevelFractionObj() )
            {
                return false;
            }

            if ( !InitMaxLevelObj() )
            {
                return false;
            }

            // From here on the helpers read m_newUnitData, which InitNewUnitData filled at the top
            // of this method.
            if ( !InitCertainLevelNumObj() )
            {
                return false;
            }

            if ( !InitCertainMaxLevelObj() )
            {
                return false;
            }

            if ( !InitCertainMaxLevelNumObj() )
            {
                return false;
            }

            if ( !InitCertainLevelFractionObj() )
            {
                return false;
            }


            // With an amount of 0, the "enough" check passes whenever the pooled experience is at
            // least 0, so the default colour is chosen.
            if ( !InitNowExpColor(0) )
            {
                return false;
            }

            if ( !InitNowExpText() )
            {
                return false;
            }

            if ( !InitNowExpTextColor(0) )
            {
                return false;
            }

            // The needed-experience label starts at "0" and InitByNum overwrites it with the
            // chosen amount.
            if ( !InitNeedExpText(0) )
            {
                return false;
            }


            if ( !InitNowGoldColor(0) )
            {
                return false;
            }

            if ( !InitNowGoldText() )
            {
                return false;
            }

            if ( !InitNowGoldTextColor(0) )
            {
                return false;
            }

            if ( !InitNeedGoldText(0) )
            {
                return false;
            }


            if ( !InitCookingNumObj() )
            {
                return false;
            }

            if ( !InitCertainCookingNumObj() )
            {
                return false;
            }


            if ( !InitRarityType() )
            {
                return false;
            }


            if( !InitExpObj() )
            {
                return false;
            }

            // Last step, so all other widgets are already filled even when this returns false for
            // a missing m_needNextExpObj.
            if( !InitNeedNextExpObj() )
            {
                return false;
            }
        }
        else
        {
            return false;
        }


        return true;
    }

    /// <summary>
    /// Shows only the current unit: name, synthetic number, growth, level, cap, experience bar,
    /// attack number and rarity. It builds no projected copy, so none of the certain widgets are
    /// touched.
    /// </summary>
    private bool InitCharacterDetail()
    {
        if ( m_settingInfo.unitInfo.unitData != null )
        {
            if ( !InitNameText() )
            {
                return false;
            }
            InitNickNameText();

            // Used here in place of InitPointObj, so the add count is shown as a number sprite
            // even when it is zero.
            if ( !InitSyntheticNumberObj() )
            {
                return false;
            }

            if ( !InitGrowthText() )
            {
                return false;
            }

            if ( !InitLevelNumObj() )
            {
                return false;
            }

            if ( !InitMaxLevelNumObj() )
            {
                return false;
            }

            if ( !InitLevelFractionObj() )
            {
                return false;
            }

            if ( !InitMaxLevelObj() )
            {
                return false;
            }

            if( !InitExpObj() )
            {
                return false;
            }


            if ( !InitCookingNumObj() )
            {
                return false;
            }

            if ( !InitRarityType() )
            {
                return false;
            }
        }
        else
        {
            return false;
        }


        return true;
    }

    /// <summary>
    /// Shows the unit before and after one limit break: level, cap, ability slots and the gold
    /// needed against the gold held.
    /// </summary>
    private bool InitLimitBreak()
    {
        if ( m_settingInfo.unitInfo.unitData != null )
        {
            // Projects one limit break past the current count. This fails when that would go past
            // GetLimitBreakNumMax, and then nothing further is filled.
            if ( !InitNewUnitData(1) )
            {
                return false;
            }

            if ( !InitNameText() )
            {
                return false;
            }
            InitNickNameText();

            if ( !InitPointObj() )
            {
                return false;
            }

            if ( !InitLevelNumObj() )
            {
                return false;
            }

            if ( !InitMaxLevelNumObj() )
            {
                return false;
            }

            if ( !InitLevelFractionObj() )
            {
                return false;
            }

            if ( !InitMaxLevelObj() )
            {
                return false;
            }


            // In LimitBreak mode the projected level label shows the current level, because a
            // limit break raises only the cap.
            if ( !InitCertainLevelNumObj() )
            {
                return false;
            }

            if ( !InitCertainMaxLevelObj() )
            {
                return false;
            }

            if ( !InitCertainMaxLevelNumObj() )
            {
                return false;
            }

            if ( !InitCertainLevelFractionObj() )
            {
                return false;
            }


            if ( !InitRarityType() )
            {
                return false;
            }

            if ( !InitAbilityObj() )
            {
                return false;
            }

            if ( !InitCertainAbilityObj() )
            {
                return false;
            }

            // The required amount is the cap cost stored at the current limit-break index of the
            // cap list, the same entry that InitNeedGoldText adds up for a single-step projection.
            if (!InitNowGoldColor(m_settingInfo.unitInfo.unitData.GetMasterData().GetCapList()[(m_settingInfo.unitInfo.unitData.GetLimitBreakNum())].GetCapCost()))
            {
                return false;
            }

            if ( !InitNowGoldText() )
            {
                return false;
            }

            if ( !InitNowGoldTextColor(m_settingInfo.unitInfo.unitData.GetMasterData().GetCapList()[(m_settingInfo.unitInfo.unitData.GetLimitBreakNum())].GetCapCost()) )
            {
                return false;
            }

            // The argument is unused in LimitBreak mode. InitNeedGoldText works out the total from
            // the current and projected limit-break counts instead.
            if ( !InitNeedGoldText(0) )
            {
                return false;
            }
        }
        else
        {
            return false;
        }


        return true;
    }

    /// <summary>
    /// Shows the current unit with its ability slots and the diamond counts. It does not call
    /// InitNewUnitData, so no certain widget is filled.
    /// </summary>
    private bool InitChangeToAbility()
    {
        if ( m_settingInfo.unitInfo.unitData != null )
        {
            if ( !InitNameText() )
            {
                return false;
            }
            InitNickNameText();

            if ( !InitPointObj() )
            {
                return false;
            }

            if ( !InitLevelNumObj() )
            {
                return false;
            }

            if ( !InitMaxLevelNumObj() )
            {
                return false;
            }

            if ( !InitLevelFractionObj() )
            {
                return false;
            }

            if ( !InitMaxLevelObj() )
            {
                return false;
            }


            if ( !InitRarityType() )
            {
                return false;
            }

            if ( !InitAbilityObj() )
            {
                return false;
            }


            if ( !InitNowDiamondText() )
            {
                return false;
            }

            // The default argument 1 is written straight into the label, so the needed-diamond
            // label reads "1".
            if ( !InitNeedDiamondText() )
            {
                return false;
            }
        }
        else
        {
            return false;
        }


        return true;
    }

    /// <summary>
    /// Requires only the ability data. Name, point and rarity read abilityInfo because the helpers
    /// branch on AbilityDetail, and no nickname is set.
    /// </summary>
    private bool InitAbilityDetail()
    {
        if ( m_settingInfo.abilityInfo.abilityData != null )
        {
            if ( !InitNameText() )
            {
                return false;
            }

            if ( !InitPointObj() )
            {
                return false;
            }


            if ( !InitRarityType() )
            {
                return false;
            }
        }
        else
        {
            return false;
        }


        return true;
    }

    /// <summary>
    /// The unit-data check sits at the top instead of wrapping the body, but it has the same effect
    /// as in the other unit modes.
    /// </summary>
    private bool InitUnitNameRarityAddNew()
    {
        if ( m_settingInfo.unitInfo.unitData == null )
        {
            return false;
        }

        if ( !InitNameText() )
        {
            return false;
        }
        InitNickNameText();

        if ( !InitPointObj() )
        {
            return false;
        }

        // Both results are ignored, so a missing sprite component on the rarity or personal object
        // does not fail this mode.
        InitRarityType();
        InitNowPersonal();


        return true;
    }

    /// <summary>
    /// Fills the ability name view and opens the skill panel. It is the only path that throws
    /// instead of returning false.
    /// </summary>
    private bool InitAbilityNameRarityAddNew()
    {
        if ( m_settingInfo.abilityInfo.abilityData == null )
        {
            return false;
        }

        // The panel is switched on before the name check, so it stays active if the exception
        // below is thrown.
        SetSkillPanelActive(true);

        if ( !InitNameText() )
        {
            // InitNameText fails only when m_nameTextObj has no aeNGUILabelExtend, and this mode
            // treats that as an exception rather than a false result.
            throw new System.ApplicationException();
        }
        InitNickNameText();

        if ( !InitPointObj() )
        {
            return false;
        }

        // The result is ignored, so a skill label without a label component leaves the skill text
        // unset without failing.
        InitSkillText();


        return true;
    }

    private bool InitAll()
    {
        if ( m_settingInfo.unitInfo.unitData == null )
        {
            return false;
        }

        return true;
    }
    

    /// <summary>
    /// Re-projects the upgrade for a chosen experience amount after InitItem has stored the unit.
    /// Only UpgradeMenu mode does anything. Other modes return true as long as unit data is
    /// present.
    /// </summary>
    public bool InitByNum( int add_num )
    {
        if ( m_settingInfo.unitInfo.unitData != null )
        {
            switch( m_parameterType )
            {
                case eParameterType.UpgradeMenu:
                    {
                        // add_num is an experience amount here. The projected level becomes the
                        // current level plus the levels that CalcAddLevelFromCertainExp derives
                        // from it.
                        if ( !InitNewUnitData(add_num) )
                        {
                            return false;
                        }

                        AppModuleCalcExpAndGoldHelper.stUpgradeInfo info = new AppModuleCalcExpAndGoldHelper.stUpgradeInfo();
                        // max_consume_gold from this result drives the gold colours and the
                        // needed-gold label below.
                        info = AppModuleCalcExpAndGoldHelper.GetUpgradeInfoByExp(add_num, m_settingInfo.unitInfo.unitData);

                        // The current-state widgets and the certain cap number are not refreshed,
                        // because in UpgradeMenu mode they read only the stored unit, which
                        // add_num does not change.
                        if ( !InitCertainLevelNumObj() )
                        {
                            return false;
                        }

                        if ( !InitCertainMaxLevelObj() )
                        {
                            return false;
                        }

                        if ( !InitCertainLevelFractionObj() )
                        {
                            return false;
                        }

                        // Both experience colours switch to the "over" style when the pooled
                        // experience in the global user data is below add_num.
                        if ( !InitNowExpColor(add_num) )
                        {
                            return false;
                        }

                        if ( !InitNowExpTextColor(add_num) )
                        {
                            return false;
                        }

                        if ( !InitNeedExpText(add_num) )
                        {
                            return false;
                        }

                        if ( !InitCertainCookingNumObj() )
                        {
                            return false;
                        }

                        if ( !InitNowGoldColor(info.max_consume_gold) )
                        {
                            return false;
                        }

                        if ( !InitNowGoldTextColor(info.max_consume_gold) )
                        {
                            return false;
                        }

                        // In UpgradeMenu mode the label shows the given amount as is, for example
                        // "1500" for max_consume_gold 1500.
                        if ( !InitNeedGoldText(info.max_consume_gold) )
                        {
                            return false;
                        }
                    }
                    break;


                default:
                    break;
            }
        }
        else
        {
            return false;
        }


        return true;
    }


    /// <summary>
    /// Returns false only when obj has no AppMenuNumberSpriteComponent. It does not change the
    /// object's active state, so callers switch it on themselves.
    /// </summary>
    private bool CreateSpriteHelper( GameObject obj, int score )
    {
        AppMenuNumberSpriteComponent ns = obj.GetComponent<AppMenuNumberSpriteComponent>();
        if ( ns == null )
        {
            return false;
        }

        ns.CreateSprite(score);

        return true;
    }

    /// <summary>
    /// Returns true without doing anything when the name object is unassigned, and false only when
    /// it lacks a label component.
    /// </summary>
    private bool InitNameText()
    {
        if ( m_nameTextObj != null )
        {
            aeNGUILabelExtend label = m_nameTextObj.GetComponent<aeNGUILabelExtend>();
            if ( label == null )
            {
                return false;
            }

            string[] name_split = null;

            switch( m_parameterType )
            {
                case eParameterType.AbilityDetail:
                case eParameterType.AbilityNameAddNew:
                    {
                        string button_name = m_settingInfo.abilityInfo.abilityData.GetMasterData().GetName();
                        if ( button_name != null && button_name != string.Empty )
                        {
                            // The split name puts the part shown here at index 1. A name that
                            // splits into a single part leaves this label empty, and
                            // InitNickNameText shows that part instead.
                            name_split = AppModuleAbilityHelper.GetNameSplit(m_settingInfo.abilityInfo.abilityData.GetMasterData());
                            if ( name_split != null && name_split.Length > 1 )
                            {
                                label.text = name_split[1];
                                // SetDimensions runs only when text was set, so the empty-text
                                // branches keep the label's previous size.
                                label.SetDimensions();
                            }
                            else
                            {
                                label.text = string.Empty;
                            }
                        }
                        else
                        {
                            label.text = string.Empty;
                        }

                        // The object is shown even when the label text was cleared to empty.
                        m_nameTextObj.SetActive(true);
                    }
                    break;

                default:
                    {
                        string button_name = m_settingInfo.unitInfo.unitData.GetMasterData().GetName();
                        if ( button_name != null && button_name != string.Empty )
                        {
                            // Unit modes use the unit helper's split, with the same index rule as
                            // the ability branch above.
                            name_split = AppModuleUnitHelper.GetNameSplit(m_settingInfo.unitInfo.unitData.GetMasterData());
                            if ( name_split != null && name_split.Length > 1 )
                            {
                                label.text = name_split[1];
                                label.SetDimensions();
                            }
                            else
                            {
                                label.text = string.Empty;
                            }
                        }
                        else
                        {
                            label.text = string.Empty;
                        }

                        m_nameTextObj.SetActive(true);
                    }
                    break;
            }
        }


        return true;
    }

    /// <summary>
    /// Unlike InitNameText, an unassigned nickname object returns false, which is why every caller
    /// ignores this result.
    /// </summary>
    private bool InitNickNameText()
    {
        if ( m_nickNameTextObj != null )
        {
            aeNGUILabelExtend label = m_nickNameTextObj.GetComponent<aeNGUILabelExtend>();
            if ( label == null )
            {
                return false;
            }


            string[] name_split = null;
            switch( m_parameterType )
            {
                case eParameterType.AbilityDetail:
                case eParameterType.AbilityNameAddNew:
                    {
                        string button_name = m_settingInfo.abilityInfo.abilityData.GetMasterData().GetName();
                        if ( button_name != null && button_name != string.Empty )
                        {
                            name_split = AppModuleAbilityHelper.GetNameSplit(m_settingInfo.abilityInfo.abilityData.GetMasterData());
                            // Needs only one part, so for a two-part split like ["A","B"] this
                            // label gets "A" while the name label gets "B".
                            if ( name_split != null && name_split.Length > 0 )
                            {
                                label.text = name_split[0];
                                label.SetDimensions();
                            }
                            else
                            {
                                label.text = string.Empty;
                            }
                        }
                        else
                        {
                            label.text = string.Empty;
                        }

                        m_nickNameTextObj.SetActive(true);
                    }
                    break;

                default:
                    {
                        string button_name = m_settingInfo.unitInfo.unitData.GetMasterData().GetName();
                        if ( button_name != null && button_name != string.Empty )
                        {
                            name_split = AppModuleUnitHelper.GetNameSplit(m_settingInfo.unitInfo.unitData.GetMasterData());
                            if ( name_split != null && name_split.Length > 0 )
                            {
                                label.text = name_split[0];
                                label.SetDimensions();
                            }
                            else
                            {
                                label.text = string.Empty;
                            }
                        }
                        else
                        {
                            label.text = string.Empty;
                        }

                        m_nickNameTextObj.SetActive(true);
                    }
                    break;
            }
        }
        else
        {
            return false;
        }


        return true;
    }

    /// <summary>
    /// The object is switched on before the label check, so it becomes visible even when this
    /// returns false.
    /// </summary>
    private bool InitGrowthText()
    {
        if ( m_growthTextObj != null )
        {
            m_growthTextObj.SetActive(true);

            aeNGUILabelExtend label = m_growthTextObj.GetComponent<aeNGUILabelExtend>();
            if ( label == null )
            {
                return false;
            }

            // The text comes from the growth master data, not from the unit's own master data.
            label.text = m_settingInfo.unitInfo.unitData.GetGrowthMasterData().GetName();
            label.SetDimensions();
        }


        return true;
    }

    private bool InitNowPersonal()
    {
        if ( m_nowPersonalObj != null )
        {
            // Activated before the component check, as in InitGrowthText.
            m_nowPersonalObj.SetActive(true);

            aeNGUISpriteExtend sprite = m_nowPersonalObj.GetComponent<aeNGUISpriteExtend>();
            if ( sprite == null )
            {
                return false;
            }

            // The sprite name comes from GetAttrSpriteName on the current unit's master data.
            sprite.spriteName = AppModuleUnitHelper.GetAttrSpriteName(m_settingInfo.unitInfo.unitData.GetMasterData());
        }


        return true;
    }

    private bool InitCertainPersonal()
    {
        if ( m_certainPersonalObj != null )
        {
            m_certainPersonalObj.SetActive(true);

            aeNGUISpriteExtend sprite = m_certainPersonalObj.GetComponent<aeNGUISpriteExtend>();
            if ( sprite == null )
            {
                return false;
            }

            // Reads the current unit, not m_newUnitData, so it always matches the sprite set by
            // InitNowPersonal.
            sprite.spriteName = AppModuleUnitHelper.GetAttrSpriteName(m_settingInfo.unitInfo.unitData.GetMasterData());
        }


        return true;
    }

    /// <summary>
    /// Never returns false. A missing object is skipped, and the add count decides whether the
    /// object is shown.
    /// </summary>
    private bool InitPointObj()
    {
        if ( m_pointObj != null )
        {
            int point = 0;

            switch( m_parameterType )
            {
                case eParameterType.AbilityDetail:
                case eParameterType.AbilityNameAddNew:
                    // The ability modes read the ability's add count and all other modes read the
                    // unit's.
                    point = m_settingInfo.abilityInfo.abilityData.GetAddNum();
                    break;

                default:
                    point = m_settingInfo.unitInfo.unitData.GetAddNum();
                    break;
            }

            // A zero count hides the whole object, so an add count of 0 shows nothing. A count of
            // 3 sets the text "3" and shows the object.
            if( point == 0 )
            {
                m_pointObj.SetActive(false);
            }
            else
            {
                m_pointObj.GetComponent<AppLabelLineConnectComponent>().SetText(point.ToString());

                m_pointObj.SetActive(true);
            }
        }


        return true;
    }

    /// <summary>
    /// Unlike InitPointObj, the count is always drawn, so 0 appears as a number sprite and the
    /// object is not hidden.
    /// </summary>
    private bool InitSyntheticNumberObj()
    {
        if ( m_syntheticNumObj == null )
        {
            return true;
        }
	

        int point = 0;

        switch( m_parameterType )
        {
            case eParameterType.AbilityDetail:
            case eParameterType.AbilityNameAddNew:
                point = m_settingInfo.abilityInfo.abilityData.GetAddNum();
                break;

            default:
                point = m_settingInfo.unitInfo.unitData.GetAddNum();
                break;
        }


        if ( !CreateSpriteHelper(m_syntheticNumObj, point) )
        {
            return false;
        }
        m_syntheticNumObj.SetActive(true);

        return true;
    }

    private bool InitLevelNumObj()
    {
        if ( m_levelNumObj != null )
        {
            // The level is drawn as a number sprite, and the level caption object m_levelObj is
            // switched on along with it.
            if ( !CreateSpriteHelper(m_levelNumObj, m_settingInfo.unitInfo.unitData.GetLevel()) )
            {
                return false;
            }

            m_levelNumObj.SetActive(true);
            m_levelObj.SetActive(true);
        }


        return true;
    }

    private bool InitMaxLevelObj()
    {
        if ( m_maxLevelObj != null )
        {
            // Shown only when the level equals the capped maximum. With a cap of 40, level 40
            // shows it and level 39 hides it.
            if ( m_settingInfo.unitInfo.unitData.GetLevel() == m_settingInfo.unitInfo.unitData.GetLevelMaxWithCap() )
            {
                m_maxLevelObj.SetActive(true);
            }
            else
            {
                m_maxLevelObj.SetActive(false);
            }
        }


        return true;
    }

	private bool InitMaxLevelNumObj()
	{
        if ( m_maxLevelNumObj != null )
        {
            // The number drawn is the capped maximum, so it changes after a limit break raises the
            // cap.
            if ( !CreateSpriteHelper(m_maxLevelNumObj, m_settingInfo.unitInfo.unitData.GetLevelMaxWithCap()) )
            {
                return false;
            }

            m_maxLevelNumObj.SetActive(true);
        }


        return true;
	}

    private bool InitLevelFractionObj()
    {
        if ( m_levelFractionObj != null )
        {
            AppMenuFractionComponent fraction_component = m_levelFractionObj.GetComponent<AppMenuFractionComponent>();
            if ( fraction_component == null )
            {
                return false;
            }

            // Called with no arguments, so this class passes no numbers to the fraction component.
            fraction_component.SetFraction();

            m_levelFractionObj.SetActive(true);
        }


        return true;
    }


    private bool InitExpObj()
    {
        // The bar is optional. When either part is missing, this skips and reports success.
        if( m_expBaseBarObj == null ||
            m_expBarObj == null )
        {
            return true;
        }


        // Fill ratio of the current experience to the experience for the next level. For example,
        // 30 of 120 gives 0.25.
        float per = (float)m_settingInfo.unitInfo.unitData.GetExp() / (float)m_settingInfo.unitInfo.unitData.GetExpNext();

        UIWidget bar_widget = m_expBaseBarObj.GetComponent<UIWidget>();
        UIWidget exp_widget = m_expBarObj.GetComponent<UIWidget>();

        // The width is truncated to an int. With a base width of 200 and a ratio of 0.25, the bar
        // becomes 50 wide.
        exp_widget.width = (int)((float)bar_widget.width * per);

        return true;
    }

    /// <summary>
    /// Returns false for an unassigned object, unlike most helpers here.
    /// </summary>
    private bool InitNeedNextExpObj()
    {
        if ( m_needNextExpObj == null )
        {
            return false;
        }

        // Draws the experience from the current level to the next one. The sprite helper's result
        // is ignored, and the object's active state is left as it is.
        CreateSpriteHelper(m_needNextExpObj, AppModuleCalcExpAndGoldHelper.CalcNeedExpToCertainLevel(m_settingInfo.unitInfo.unitData.GetLevel(),
                                                                                                       m_settingInfo.unitInfo.unitData.GetLevel() + 1,
                                                                                                       m_settingInfo.unitInfo.unitData));

        return true;
    }


    private bool InitCookingNumObj()
    {
        if ( m_cookingNumObj != null )
        {
            // The number shown comes from GetAtk on the current unit.
            if ( !CreateSpriteHelper(m_cookingNumObj, m_settingInfo.unitInfo.unitData.GetAtk()) )
            {
                return false;
            }

            m_cookingNumObj.SetActive(true);
        }


        return true;
    }

    private bool InitAbilityObj()
    {
        // Uses UnityEngine.Object's bool conversion, which is false for an unassigned or destroyed
        // object.
        if ( m_abilityParent )
        {
            int ability_set_num = m_settingInfo.unitInfo.unitData.GetSetAbilityList().Count;
            int ability_num = m_settingInfo.unitInfo.unitData.GetAbilityNumMax();

            int child_count = m_abilityParent.transform.childCount;
            // Each child is a slot. With 1 ability set, a maximum of 3 and 5 children, child 0
            // gets the set sprite, children 1 and 2 get the other sprite, and children 3 and 4 are
            // hidden.
            for ( int i = 0; i < child_count; ++i )
            {
                if ( i < ability_set_num )
                {
                    m_abilityParent.transform.GetChild(i).gameObject.SetActive(true);
                    m_abilityParent.transform.GetChild(i).gameObject.GetComponent<aeNGUISpriteExtend>().spriteName = "uic_abi1";
                }
                else if ( i < ability_num )
                {
                    m_abilityParent.transform.GetChild(i).gameObject.SetActive(true);
                    m_abilityParent.transform.GetChild(i).gameObject.GetComponent<aeNGUISpriteExtend>().spriteName = "uic_abi0";
                }
                else
                {
                    m_abilityParent.transform.GetChild(i).gameObject.SetActive(false);
                }
            }
        }


        return true;
    }

    private bool InitNowExpText()
    {
        if ( m_nowExpText != null )
        {
            aeNGUILabelExtend label = m_nowExpText.GetComponent<aeNGUILabelExtend>();
            if ( label == null )
            {
                return false;
            }

            // The text reads the player data passed in the settings, while the colour helpers
            // compare against the global user-data instance.
            label.text = m_settingInfo.unitInfo.playerData.GetPoolingExpUnit().ToString();
            label.SetDimensions();

            m_nowExpText.SetActive(true);
        }


        return true;
    }

    /// <summary>
    /// Recolours the m_nowExp label without changing its text. This object needs no text of its
    /// own.
    /// </summary>
    private bool InitNowExpColor(int add_num)
    {
        if( m_nowExp != null )
        {
            aeNGUILabelExtend label = m_nowExp.GetComponent<aeNGUILabelExtend>();
            if ( label == null )
            {
                return false;
            }

            AppMenuParameterColorComponent color = m_nowExp.GetComponent<AppMenuParameterColorComponent>();
            // A missing colour component leaves the label's colour as it was and still reports
            // success.
            if( color != null )
            {
                // 足りていたら.
                if( AppApplicationManager.GetUserDataInstance().GetPoolingExpUnit() >=
                    add_num )
                {
                    // The default style is used when the pooled experience is at least add_num.
                    // For example, 500 against 400 gets the default style, and 500 against 600
                    // gets the over style.
                    label.color = color.GetDefaultInfo().base_color;
                    label.effectColor = color.GetDefaultInfo().effect_color;
                }
                else
                {
                    label.color = color.GetOverInfo().base_color;
                    label.effectColor = color.GetOverInfo().effect_color;
                }
            }
        }


        return true;
    }


    /// <summary>
    /// Same rule as InitNowExpColor, applied to the label that InitNowExpText fills with the pooled
    /// value.
    /// </summary>
    private bool InitNowExpTextColor(int add_num)
    {
        if ( m_nowExpText != null )
        {
            aeNGUILabelExtend label = m_nowExpText.GetComponent<aeNGUILabelExtend>();
            if ( label == null )
            {
                return false;
            }

            AppMenuParameterColorComponent color = m_nowExpText.GetComponent<AppMenuParameterColorComponent>();
            if ( color != null )
            {
                // 足りていたら.
                if ( AppApplicationManager.GetUserDataInstance().GetPoolingExpUnit() >=
                    add_num )
                {
                    label.color = color.GetDefaultInfo().base_color;
                    label.effectColor = color.GetDefaultInfo().effect_color;
                }
                else
                {
                    label.color = color.GetOverInfo().base_color;
                    label.effectColor = color.GetOverInfo().effect_color;
                }
            }
        }


        return true;
    }

	
    private bool InitNowGoldText()
    {
        if ( m_nowGoldText != null )
        {
            aeNGUILabelExtend label = m_nowGoldText.GetComponent<aeNGUILabelExtend>();
            if ( label == null )
            {
                return false;
            }

            // Shows the gold held, taken from the player data in the settings.
            label.text = m_settingInfo.unitInfo.playerData.GetGold().ToString();
            label.SetDimensions();

            m_nowGoldText.SetActive(true);
        }


        return true;
    }

    /// <summary>
    /// The default style is used when the global gold is at least add_num. For example, 1000 held
    /// against a cost of 1200 gets the over style.
    /// </summary>
    private bool InitNowGoldColor(int add_num)
    {
        if ( m_nowGold != null )
        {
            aeNGUILabelExtend label = m_nowGold.GetComponent<aeNGUILabelExtend>();
            if ( label == null )
            {
                return false;
            }

            AppMenuParameterColorComponent color = m_nowGold.GetComponent<AppMenuParameterColorComponent>();
            if ( color != null )
            {
                // 足りていたら.
                if ( AppApplicationManager.GetUserDataInstance().GetGold() >=
                    add_num )
                {
                    label.color = color.GetDefaultInfo().base_color;
                    label.effectColor = color.GetDefaultInfo().effect_color;
                }
                else
                {
                    label.color = color.GetOverInfo().base_color;
                    label.effectColor = color.GetOverInfo().effect_color;
                }
            }
        }


        return true;
    }

    /// <summary>
    /// Same comparison as InitNowGoldColor, applied to the label that shows the gold held.
    /// </summary>
    private bool InitNowGoldTextColor(int add_num)
    {
        if ( m_nowGoldText != null )
        {
            aeNGUILabelExtend label = m_nowGoldText.GetComponent<aeNGUILabelExtend>();
            if ( label == null )
            {
                return false;
            }

            AppMenuParameterColorComponent color = m_nowGoldText.GetComponent<AppMenuParameterColorComponent>();
            if ( color != null )
            {
                // 足りていたら.
                if ( AppApplicationManager.GetUserDataInstance().GetGold() >=
                    add_num )
                {
                    label.color = color.GetDefaultInfo().base_color;
                    label.effectColor = color.GetDefaultInfo().effect_color;
                }
                else
                {
                    label.color = color.GetOverInfo().base_color;
                    label.effectColor = color.GetOverInfo().effect_color;
                }
            }
        }


        return true;
    }

    private bool InitNowDiamondText()
    {
        if ( m_nowDiamondText != null )
        {
            aeNGUILabelExtend label = m_nowDiamondText.GetComponent<aeNGUILabelExtend>();
            if ( label == null )
            {
                return false;
            }


            // The lottery id is taken from the master data's list at the current limit-break
            // index, so each limit-break stage can point to a different lottery entry.
            int add_num = m_settingInfo.unitInfo.unitData.GetMasterData().GetToabilityLotteryIds()[(m_settingInfo.unitInfo.unitData.GetLimitBreakNum())];
            AppToabilityLotteryMasterData data = AppDataUtil.QueryToabilityLotteryMasterData(add_num);

            // The value is read from the queried data before DisposeData below releases it.
            label.text = data.GetConsumeDiamMax().ToString();
            label.SetDimensions();

            m_nowDiamondText.SetActive(true);

            AppDataUtil.DisposeData(data);
        }


        return true;
    }

    /// <summary>
    /// UpgradeMenu shows the projected level from m_newUnitData. LimitBreak shows the current
    /// level, which a limit break does not change. Other modes leave the widget untouched.
    /// </summary>
    private bool InitCertainLevelNumObj()
    {
        if ( m_certainLevelNumObj != null )
        {
            switch( m_parameterType )
            {
                case eParameterType.UpgradeMenu:
                    if ( !CreateSpriteHelper(m_certainLevelNumObj, m_newUnitData.GetLevel()) )
                    {
                        return false;
                    }

                    m_certainLevelNumObj.SetActive(true);
                    // The certain level caption is switched on without a null check of its own, so
                    // it is expected to be assigned whenever the number object is.
                    m_certainLevelObj.SetActive(true);
                    break;

                case eParameterType.LimitBreak:
                    if ( !CreateSpriteHelper(m_certainLevelNumObj, m_settingInfo.unitInfo.unitData.GetLevel()) )
                    {
                        return false;
                    }

                    m_certainLevelNumObj.SetActive(true);
                    m_certainLevelObj.SetActive(true);
                    break;

                default:
                    break;
            }
        }


        return true;
    }

    private bool InitCertainMaxLevelObj()
    {
        if ( m_certainMaxLevelObj != null )
        {
            switch( m_parameterType )
            {
                case eParameterType.UpgradeMenu:
                    // Compares the projected level with the current cap. Leveling from 38 to 40
                    // under a cap of 40 shows the mark.
                    if ( m_newUnitData.GetLevel() == m_settingInfo.unitInfo.unitData.GetLevelMaxWithCap() )
                    {
                        m_certainMaxLevelObj.SetActive(true);
                    }
                    else
                    {
                        m_certainMaxLevelObj.SetActive(false);
                    }
                    break;

                case eParameterType.LimitBreak:
                    // Compares the current level with the projected cap. Level 40 at a cap of 40
                    // hides the mark once the projected cap is 50.
                    if ( m_settingInfo.unitInfo.unitData.GetLevel() == m_newUnitData.GetLevelMaxWithCap() )
                    {
                        m_certainMaxLevelObj.SetActive(true);
                    }
                    else
                    {
                        m_certainMaxLevelObj.SetActive(false);
                    }
                    break;

                default:
                    break;
            }
        }


        return true;
    }

    private bool InitCertainMaxLevelNumObj()
    {
        if ( m_certainMaxLevelNumObj != null )
        {
            switch( m_parameterType )
            {
                case eParameterType.UpgradeMenu:
                    // In UpgradeMenu mode the cap is unchanged by gaining experience, so the
                    // current unit's cap is drawn.
                    if ( !CreateSpriteHelper(m_certainMaxLevelNumObj, m_settingInfo.unitInfo.unitData.GetLevelMaxWithCap()) )
                    {
                        return false;
                    }

                    m_certainMaxLevelNumObj.SetActive(true);
                    break;

                case eParameterType.LimitBreak:
                    // In LimitBreak mode the raised cap of the projected unit is drawn.
                    if ( !CreateSpriteHelper(m_certainMaxLevelNumObj, m_newUnitData.GetLevelMaxWithCap()) )
                    {
                        return false;
                    }

                    m_certainMaxLevelNumObj.SetActive(true);
                    break;

                default:
                    break;
            }
        }


        return true;
    }

    private bool InitCertainLevelFractionObj()
    {
        if ( m_certainLevelFractionObj != null )
        {
            AppMenuFractionComponent fraction_component = m_certainLevelFractionObj.GetComponent<AppMenuFractionComponent>();
            if ( fraction_component == null )
            {
                return false;
            }

            // As in InitLevelFractionObj, no values are passed to the fraction component.
            fraction_component.SetFraction();

            m_certainLevelFractionObj.SetActive(true);
        }


        return true;
    }

    private bool InitCertainCookingNumObj()
    {
        if ( m_certainCookingNumObj != null )
        {
            // Only UpgradeMenu fills this, with the projected attack value from m_newUnitData.
            switch( m_parameterType )
            {
                case eParameterType.UpgradeMenu:
                    if ( !CreateSpriteHelper(m_certainCookingNumObj, m_newUnitData.GetAtk()) )
                    {
                        return false;
                    }

                    m_certainCookingNumObj.SetActive(true);
                    break;
            }
        }


        return true;
    }

    private bool InitCertainAbilityObj()
    {
        if ( m_certainAbilityParent )
        {
            // Only LimitBreak mode fills these slots.
            switch( m_parameterType )
            {
                case eParameterType.LimitBreak:
                    {
                        // The set-ability count comes from the current unit and the slot maximum
                        // from the projected one, so slots opened by the limit break show the
                        // unfilled sprite.
                        int ability_set_num = m_settingInfo.unitInfo.unitData.GetSetAbilityList().Count;
                        int ability_num = m_newUnitData.GetAbilityNumMax();

                        int child_count = m_certainAbilityParent.transform.childCount;
                        for ( int i = 0; i < child_count; ++i )
                        {
                            if ( i < ability_set_num )
                            {
                                m_certainAbilityParent.transform.GetChild(i).gameObject.SetActive(true);
                                m_certainAbilityParent.transform.GetChild(i).gameObject.GetComponent<aeNGUISpriteExtend>().spriteName = "uic_abi1";
                            }
                            else if ( i < ability_num )
                            {
                                m_certainAbilityParent.transform.GetChild(i).gameObject.SetActive(true);
                                m_certainAbilityParent.transform.GetChild(i).gameObject.GetComponent<aeNGUISpriteExtend>().spriteName = "uic_abi0";
                            }
                            else
                            {
                                m_certainAbilityParent.transform.GetChild(i).gameObject.SetActive(false);
                            }
                        }
                    }
                    break;
            }
        }


        return true;
    }

    /// <summary>
    /// Writes the given experience amount as it is, for example "0" from InitUpgradeMenu or the
    /// chosen amount from InitByNum.
    /// </summary>
    private bool InitNeedExpText(int consume_exp)
    {
        if ( m_needExpText != null )
        {
            aeNGUILabelExtend label = m_needExpText.GetComponent<aeNGUILabelExtend>();
            if ( label == null )
            {
                return false;
            }

            label.text = consume_exp.ToString();
            label.SetDimensions();

            m_needExpText.SetActive(true);
        }


        return true;
    }

	/// <summary>
	/// UpgradeMenu writes add_num as it is. LimitBreak ignores add_num and adds up cap costs
	/// between the current and projected limit-break counts. Other modes leave the label untouched.
	/// </summary>
	private bool InitNeedGoldText( int add_num = 0 )
	{
        int consume_gold = 0;

        AppUnitUserData unitData = new AppUnitUserData();

        switch( m_parameterType )
        {
            case eParameterType.UpgradeMenu:
                if ( m_needGoldText != null )
                {
                    aeNGUILabelExtend label = m_needGoldText.GetComponent<aeNGUILabelExtend>();
                    if ( label == null )
                    {
                        return false;
                    }

                    label.text = add_num.ToString();
                    label.SetDimensions();

                    m_needGoldText.SetActive(true);
                }
                break;

            case eParameterType.LimitBreak:
                // A scratch copy of the unit is stepped through each limit-break level so that its
                // master data matches each step.
                unitData.CopyFrom(m_settingInfo.unitInfo.unitData);
                // For each step from the current count up to the projected count, the cap cost at
                // that index is added. Going from 2 to 3 runs once with i = 2 and adds
                // GetCapList()[2].GetCapCost(). Equal counts add nothing and show "0".
                for( int i = m_settingInfo.unitInfo.unitData.GetLimitBreakNum(); i < m_newUnitData.GetLimitBreakNum(); ++i )
                {
                    unitData.SetLimitBreakNum(i);
                    unitData.ReflectFromMasterData();

                    consume_gold += unitData.GetMasterData().GetCapList()[i].GetCapCost();
                }

                if ( m_needGoldText != null )
                {
                    aeNGUILabelExtend label = m_needGoldText.GetComponent<aeNGUILabelExtend>();
                    if ( label == null )
                    {
                        return false;
                    }

                    label.text = consume_gold.ToString();
                    label.SetDimensions();

                    m_needGoldText.SetActive(true);
                }
                break;
        }


        return true;
	}

    /// <summary>
    /// Public, and the label simply shows index, so callers decide the number. InitChangeToAbility
    /// relies on the default 1.
    /// </summary>
    public bool InitNeedDiamondText( int index = 1 )
    {
        if ( m_needDiamondText != null )
        {
            aeNGUILabelExtend label = m_needDiamondText.GetComponent<aeNGUILabelExtend>();
            if ( label == null )
            {
                return false;
            }

            label.text = index.ToString();
            label.SetDimensions();

            m_needDiamondText.SetActive(true);
        }


        return true;
    }

    private bool InitRarityType()
    {
        if ( m_rarityTypeObj != null )
        {
            aeNGUISpriteExtend sprite = m_rarityTypeObj.GetComponent<aeNGUISpriteExtend>();
            if ( sprite == null )
            {
                return false;
            }

            switch( m_parameterType )
            {
                case eParameterType.AbilityDetail:
                case eParameterType.AbilityNameAddNew:
                    // Ability modes take the rarity sprite from the ability helper and all other
                    // modes from the unit helper, and both branches show the object.
                    sprite.spriteName = AppModuleAbilityHelper.GetRaritySpriteNameInMenu(m_settingInfo.abilityInfo.abilityData.GetMasterData());
                    m_rarityTypeObj.SetActive(true);
                    break;

                default:
                    sprite.spriteName = AppModuleUnitHelper.GetRaritySpriteNameInMenu(m_settingInfo.unitInfo.unitData.GetMasterData());
                    m_rarityTypeObj.SetActive(true);
                    break;
            }
        }


        return true;
    }

    private bool InitSkillText()
    {
        if ( m_skillTextObj != null )
        {
            aeNGUILabelExtend label = m_skillTextObj.GetComponent<aeNGUILabelExtend>();
            if ( label == null )
            {
                return false;
            }

            // The text is the name of the ability's skill user data, not the ability's own master
            // name.
            label.text = m_settingInfo.abilityInfo.abilityData.GetSkillUserData().GetName();
            label.SetDimensions();

            m_skillTextObj.SetActive(true);
        }


        return true;
    }

    /// <summary>
    /// Returns the unit info stored by the last InitItem call.
    /// </summary>
    public AppStateInfo.stUnitInfo GetUnitInfo()
    {
        return m_settingInfo.unitInfo;
    }

    /// <summary>
    /// Replaces m_newUnitData with a fresh copy of the stored unit and then adjusts it for the
    /// mode. Other modes keep a plain copy and return true.
    /// </summary>
    private bool InitNewUnitData( int add_num = 0 )
    {
        // The old projection is disposed before it is replaced, so each call leaves one live
        // projected unit.
        AppDataUtil.DisposeData(m_newUnitData);
        m_newUnitData = new AppUnitUserData();
        m_newUnitData.CopyFrom(m_settingInfo.unitInfo.unitData);
        if ( m_newUnitData == null )
        {
            return false;
        }

        switch( m_parameterType )
        {
            case eParameterType.UpgradeMenu:
                // add_num is an experience amount here. If the current level is 10 and this
                // returns 3, the projected level becomes 13.
                int level_to_add = AppModuleCalcExpAndGoldHelper.CalcAddLevelFromCertainExp(add_num,
                                                                                            m_settingInfo.unitInfo.unitData);

                m_newUnitData.SetLevel(m_settingInfo.unitInfo.unitData.GetLevel() + level_to_add);
                // ReflectFromMasterData runs after the level change so that values read later,
                // such as GetAtk, match the new level.
                m_newUnitData.ReflectFromMasterData();
                break;

            case eParameterType.LimitBreak:
                // add_num is a limit-break count here. With the current count at 2 and the maximum
                // at 3, adding 1 gives 3 and is accepted. With the current count already at 3,
                // adding 1 returns false, and the plain copy is left in m_newUnitData.
                if( m_settingInfo.unitInfo.unitData.GetLimitBreakNum() + add_num >
                    m_settingInfo.unitInfo.unitData.GetLimitBreakNumMax() )
                {
                    return false;
                }

                m_newUnitData.SetLimitBreakNum(m_settingInfo.unitInfo.unitData.GetLimitBreakNum() + add_num);
                m_newUnitData.ReflectFromMasterData();
                break;
        }


        return true;
    }

    /// <summary>
    /// Public and guarded against an unassigned panel, so calling it with no panel does nothing.
    /// </summary>
    public void SetSkillPanelActive( bool active )
    {
        if( m_skillPanelObj != null )
        {
            m_skillPanelObj.SetActive(active);
        }
    }
}
