/*
 * Typed accessors for constants held by AppConstContainer. Numeric getters substitute a built-in
 * default when the stored value is unset or out of range. Most int getters treat any value at or
 * below 0 as unset, the float getters accept only values above 0, and a few getters treat only
 * exactly 0 as unset. Boolean switches are true for any positive value, string getters pass the
 * stored text through, and download_flg is read as a bit set. Every call queries the container
 * again; nothing is cached in this class.
 */
using System;

public class AppModuleConstHelper
{
    /// <summary>
    /// Bit masks within the download_flg constant; each check tests one bit. A stored value of 6
    /// turns on CF and CIcon while Demo and Lump stay off.
    /// </summary>
    private enum eDLFlg
    {
        Demo = 1,
        CF = 2,
        CIcon = 4,
        Lump = 8
    }

    public static int GetStaminaRecoverCount()
    {
        int _count = AppConstContainer.GetInstance().GetConstIntValue("stamina_recover_count");
        // A stored 0 or any negative value falls back to 3, so -5 gives 3 and 7 gives 7. The other
        // int limits below follow the same rule with their own defaults.
        return (_count <= 0)? 3 : _count;
    }
    
    public static int GetPvpStaminaRecoverCount()
    {
        int _count = AppConstContainer.GetInstance().GetConstIntValue("pvp_stamina_recover_count");
        return (_count <= 0)? 60 : _count;
    }

    public static int GetApRecoverCost()
    {
        int _count = AppConstContainer.GetInstance().GetConstIntValue("recover_ap_cost");
        return(_count <= 0)? 3 : _count;
    }
    
    public static int GetDiamondMax()
    {
        int _max = AppConstContainer.GetInstance().GetConstIntValue("diamond_limit");
        return(_max <= 0)? 9999: _max;
    }
    
    public static int GetGoldMax()
    {
        int _max = AppConstContainer.GetInstance().GetConstIntValue("gold_limit");
        // The gold and pool exp defaults of 999999999 stay below int.MaxValue (2147483647).
        return(_max <= 0)? 999999999: _max;
    }
    
    public static int GetFriendPointMax()
    {
        int _max = AppConstContainer.GetInstance().GetConstIntValue("friend_point_limit");
        return(_max <= 0)? 20000: _max;
    }
    
    public static int GetPoolExpMax()
    {
        int _max = AppConstContainer.GetInstance().GetConstIntValue("pool_exp_limit");
        return(_max <= 0)? 999999999: _max;
    }
    
    public static int GetPieceMax()
    {
        int _max = AppConstContainer.GetInstance().GetConstIntValue("piece_life_limit");
        return(_max <= 0)? 99: _max;
    }
    
    public static int GetItemMax()
    {
        int _max = AppConstContainer.GetInstance().GetConstIntValue("item_num_limit");
        return(_max <= 0)? 999: _max;
    }

    public static int GetGashaTicketLimit()
    {
        int _max = AppConstContainer.GetInstance().GetConstIntValue("gasha_ticket_num_limit");
        return (_max <= 0) ? 99 : _max;
    }

    public static int GetRaidTicketLimit()
    {
        int _max = AppConstContainer.GetInstance().GetConstIntValue("raid_ticket_num_limit");
        return (_max <= 0) ? 99 : _max;
    }

    public static int GetOriginTime()
    {
        int _max = AppConstContainer.GetInstance().GetConstIntValue("origin_time");
        return(_max <= 0)? 3: _max;
    }
    
    /// <summary>
    /// The unit add limit, ability add limit and ability change cost all default to 100 when unset.
    /// </summary>
    public static int GetAddUnitLimit()
    {
        int limit = AppConstContainer.GetInstance().GetConstIntValue("unit_add_num_limit");
        return(limit <= 0)? 100: limit;
    }
    
    public static int GetChangeAbilityCost()
    {
        int change_abil_cost = AppConstContainer.GetInstance().GetConstIntValue("set_ability");
        return(change_abil_cost <= 0)? 100: change_abil_cost;
    }
    
    public static int GetAddAbilityLimit()
    {
        int limit = AppConstContainer.GetInstance().GetConstIntValue("ability_add_num_limit");
        return(limit <= 0)? 100: limit;
    }
    
    public static int GetSupportSelectInterval()
    {
        int _value = AppConstContainer.GetInstance().GetConstIntValue("support_select_interval");
        return (_value <= 0)? 1440:_value;
    }

    public static int GetSupportListFriendNum()
    {
        int _value = AppConstContainer.GetInstance().GetConstIntValue("support_list_friend_num");
        return (_value <= 0)? 15:_value;
    }
    
    /// <summary>
    /// The three probability defaults 60, 25 and 15 add up to 100. Each is replaced independently,
    /// however, so configured values are not checked against one another.
    /// </summary>
    public static int GetNomalResProb()
    {
        int _value = AppConstContainer.GetInstance().GetConstIntValue("normal_res_prob");
        return (_value <= 0)? 60: _value;
    }
    
    public static int GetSuperResProb()
    {
        int _value = AppConstContainer.GetInstance().GetConstIntValue("super_res_prob");
        return (_value <= 0)? 25:_value;
    }
    
    public static int GetSuper2ResProb()
    {
        int _value = AppConstContainer.GetInstance().GetConstIntValue("super2_res_prob");
        return (_value <= 0)? 15:_value;
    }
    
    /// <summary>
    /// With the defaults, the three power values rise from 100 to 150 to 200 across the normal,
    /// super and super2 keys.
    /// </summary>
    public static int GetNomalResPow()
    {
        int _value = AppConstContainer.GetInstance().GetConstIntValue("normal_res_pow");
        
        return (_value <= 0)? 100:_value;
    }
    
    public static int GetSuperResPow()
    {
        int _value = AppConstContainer.GetInstance().GetConstIntValue("super_res_pow");
        return (_value <= 0)? 150:_value;
    }
    
    public static int GetSuper2ResPow()
    {
        int _value = AppConstContainer.GetInstance().GetConstIntValue("super2_res_pow");
        return (_value <= 0)? 200: _value;
    }
    
    public static int GetContinueDaiamondCount()
    {
        int _value = AppConstContainer.GetInstance().GetConstIntValue("continue_diamond_count");
        return (_value <= 0)? 1: _value;
    }
    
    /// <summary>
    /// Support points default to 50 on the friend key and 5 on the guest key.
    /// </summary>
    public static int GetSupportFriendPoint()
    {
        int _value = AppConstContainer.GetInstance().GetConstIntValue("support_friend_point");
        return (_value <= 0)? 50 : _value;
    }
    
    public static int GetSupportGuestPoint()
    {
        int _value = AppConstContainer.GetInstance().GetConstIntValue("support_guest_friend_point");
        return (_value <= 0)? 5 : _value;
    }
    
    public static int GetToAbilityEventFlag()
    {
        int _value = AppConstContainer.GetInstance().GetConstIntValue("to_ability_event_flg");
        // Negative stored values map to 0, so this flag is never negative; positive values pass
        // through unchanged.
        return (_value <= 0)? 0 : _value;
    }
    
    public static float GetPersonPositivePow1()
    {
        float _value = AppConstContainer.GetInstance().GetConstFloatValue("person_positive_pow_1");
        // A stored 0 or negative value gives 1.5 for every positive factor and 0.5 for every
        // negative one, for indices 1 through 5 alike.
        return (_value > 0)? _value : 1.5f;
    }
    
    public static float GetPersonNegativePow1()
    {
        float _value = AppConstContainer.GetInstance().GetConstFloatValue("person_negative_pow_1");
        return (_value > 0)? _value : 0.5f;
    }
    
    public static float GetPersonPositivePow2()
    {
        float _value = AppConstContainer.GetInstance().GetConstFloatValue("person_positive_pow_2");
        return (_value > 0)? _value : 1.5f;
    }
    
    public static float GetPersonNegativePow2()
    {
        float _value = AppConstContainer.GetInstance().GetConstFloatValue("person_negative_pow_2");
        return (_value > 0)? _value : 0.5f;
    }
    
    public static float GetPersonPositivePow3()
    {
        float _value = AppConstContainer.GetInstance().GetConstFloatValue("person_positive_pow_3");
        return (_value > 0)? _value : 1.5f;
    }
    
    public static float GetPersonNegativePow3()
    {
        float _value = AppConstContainer.GetInstance().GetConstFloatValue("person_negative_pow_3");
        return (_value > 0)? _value : 0.5f;
    }
    
    public static float GetPersonPositivePow4()
    {
        float _value = AppConstContainer.GetInstance().GetConstFloatValue("person_positive_pow_4");
        return (_value > 0)? _value : 1.5f;
    }
    
    public static float GetPersonNegativePow4()
    {
        float _value = AppConstContainer.GetInstance().GetConstFloatValue("person_negative_pow_4");
        return (_value > 0)? _value : 0.5f;
    }
    
    public static float GetPersonPositivePow5()
    {
        float _value = AppConstContainer.GetInstance().GetConstFloatValue("person_positive_pow_5");
        return (_value > 0)? _value : 1.5f;
    }
    
    public static float GetPersonNegativePow5()
    {
        float _value = AppConstContainer.GetInstance().GetConstFloatValue("person_negative_pow_5");
        return (_value > 0)? _value : 0.5f;
    }
    
    public static bool GetActivateRewardInput()
    {
        int _value = AppConstContainer.GetInstance().GetConstIntValue("activate_reward_input");
        // A switch is on only for a stored value above 0; 0 and negative values both read as off.
        return (_value > 0)? true : false;
    }
    
    public static bool GetActivateTransitDevice()
    {
        int _value = AppConstContainer.GetInstance().GetConstIntValue("activate_transit_device");
        return (_value > 0)? true : false;
    }

    public static bool GetActivateJumpToSite()
    {
        int _value = AppConstContainer.GetInstance().GetConstIntValue("activate_jump_to_site");
        return (_value > 0)? true : false;
    }
    
    public static bool GetActivateTitleBanner()
    {
        int _value = AppConstContainer.GetInstance().GetConstIntValue("activate_title_banner");
        return (_value > 0)? true : false;
    }
    
    public static bool GetActivateMypageBanner()
    {
        int _value = AppConstContainer.GetInstance().GetConstIntValue("activate_mypage_banner");
        return (_value > 0)? true : false;
    }
    
    public static bool GetActivateInquiry()
    {
        int _value = AppConstContainer.GetInstance().GetConstIntValue("activate_inquiry");
        return (_value > 0)? true : false;
    }
    
    public static bool GetActivateCacheClear()
    {
        int _value = AppConstContainer.GetInstance().GetConstIntValue("activate_cache_clear");
        return (_value > 0)? true : false;
    }
    
    public static bool GetActivateFriendInvite()
    {
        int _value = AppConstContainer.GetInstance().GetConstIntValue("activate_friend_invite");
        return (_value > 0)? true : false;
    }
    
    public static string GetWebViewDomain()
    {
        // String getters have no default; callers receive whatever the container returns for the
        // key.
        return AppConstContainer.GetInstance().GetConstStringValue("webview_domain");
    }

    public static string GetAssetBundleDomain()
    {
        return AppConstContainer.GetInstance().GetConstStringValue("asset_bundle_domain");
    }

    public static string GetInquiryURL()
    {
        return AppConstContainer.GetInstance().GetConstStringValue("android_inquiry_url");
    }

    public static string GetOfficialURL()
    {
        return AppConstContainer.GetInstance().GetConstStringValue("official_url");
    }
    
    public static int GetFriendApplyLimit()
    {
        int _value = AppConstContainer.GetInstance().GetConstIntValue("frined_apply_limit");
        return (_value <= 0)? 100: _value;
    }

    public static bool GetActivateAchieve()
    {
        int _value = AppConstContainer.GetInstance().GetConstIntValue("activate_achieve");
        return (_value > 0)? true : false;
    }

    public static int GetMsgGetRankname()
    {
        int _value = AppConstContainer.GetInstance().GetConstIntValue("msg_get_rankname");
		return (_value <= 0)? 25: _value;
    }

    public static int GetMsgAchieved()
    {
        int _value = AppConstContainer.GetInstance().GetConstIntValue("msg_achieved");
		return (_value <= 0)? 26: _value;
    }
    
    public static string GetSerialCodeURL()
    {
        return AppConstContainer.GetInstance().GetConstStringValue("serial_code_url");
    }
    
    public static bool GetActivateHelp()
    {
        int _value = AppConstContainer.GetInstance().GetConstIntValue("activate_help");
        return (_value > 0)? true : false;
    }
    
    public static string GetAppAndroidID()
    {
        return AppConstContainer.GetInstance().GetConstStringValue("app_android_id");
    }
    
    public static string GetAppIOSID()
    {
        return AppConstContainer.GetInstance().GetConstStringValue("app_ios_id");
    }
    
    /// <summary>
    /// Both pvp timing values default to 30 when unset.
    /// </summary>
    public static int GetPvpSeqBattleTime()
    {
        int _value = AppConstContainer.GetInstance().GetConstIntValue("pvp_seq_battle_time");

        return ( _value <= 0 )? 30 : _value;
    }
    
    public static int GetPvpReBattleMinutes()
    {
        int _value = AppConstContainer.GetInstance().GetConstIntValue("pvp_rebattle_minutes");
        return ( _value <= 0 )? 30 : _value;
    }

    public static string GetAchievementURL()
    {
        return AppConstContainer.GetInstance().GetConstStringValue( "achievement_url" );
    }

    public static string GetPvpAchievementURL()
    {
        return AppConstContainer.GetInstance().GetConstStringValue( "pvp_achievement_url" );
    }

    public static string GetFriendInviteURL()
    {
        return AppConstContainer.GetInstance().GetConstStringValue( "friend_invite_url" );
    }
    
    public static string GetHelpTopURL()
    {
        return AppConstContainer.GetInstance().GetConstStringValue( "help_top_url" );
    }
    
    public static bool IsChangeDownLoadDemoUrl()
    {
        int value = AppConstContainer.GetInstance().GetConstIntValue("download_flg");
        // This is a bit test, not an equality test. Any value with bit 1 set returns true, so a
        // stored 9 turns on both Demo and Lump.
        return ( ( value & (int)eDLFlg.Demo ) == (int)eDLFlg.Demo );
    }

    public static bool IsChangeDownLoadCFUrl()
    {
        int value = AppConstContainer.GetInstance().GetConstIntValue("download_flg");
        return ( ( value & (int)eDLFlg.CF ) == (int)eDLFlg.CF );
    }

    public static bool IsLumpDownLoad()
    {
        int value = AppConstContainer.GetInstance().GetConstIntValue("download_flg");
        return ( ( value & (int)eDLFlg.Lump ) == (int)eDLFlg.Lump );
    }
    
	/// <summary>
	/// This is the bit that AppModuleAbilityHelper.GetIconSpriteName checks to choose between its
	/// two icon naming schemes.
	/// </summary>
	public static bool IsChangeDownLoadCIconUrl()
	{
        int value = AppConstContainer.GetInstance().GetConstIntValue("download_flg");
        return ( ( value & (int)eDLFlg.CIcon ) == (int)eDLFlg.CIcon );
	}

    public static string GetFirstUserName()
    {
        // The constant is a comma-separated list, and one entry is drawn with
        // UnityEngine.Random.Range. Its integer form excludes the upper bound, so the index is 0
        // to Length - 1 and the clamp below only guards out-of-range results.
        string[] name = AppConstContainer.GetInstance().GetConstStringValue("first_user_name").Split(new Char[] { ',' });
        int randm = UnityEngine.Random.Range(0, name.Length);
        if ((randm>= name.Length) || (randm < 0))
        {
            randm = name.Length - 1;
        }
        // An empty pick walks back to the nearest earlier non-empty entry. For "p,,q" a draw of 1
        // returns "p". For ",q" a draw of 0 returns an empty string, because nothing lies before
        // it.
        while (name[randm] == string.Empty || name[randm] == null)
        {
            --randm;
            if (randm < 0) return string.Empty;
        }

        return name[randm];
    }

    public static string GetMsgLumpDlMb()
    {
        return AppConstContainer.GetInstance().GetConstStringValue("msg_lump_dl_mb");
    }
    public static string GetMsgLumpDlGb()
    {
        return AppConstContainer.GetInstance().GetConstStringValue("msg_lump_dl_gb");
    }
    public static float GetLumpDlSize()
    {
        // No default here; whatever float the container returns, 0 included, is passed through.
        return AppConstContainer.GetInstance().GetConstFloatValue("lump_dl_size");
    }
    public static string GetMsgLumpDlTutorial()
    {
        return AppConstContainer.GetInstance().GetConstStringValue("msg_lump_dl_tutorial");
    }

    public static string GetMsgLumpDlComp()
    {
        return AppConstContainer.GetInstance().GetConstStringValue("msg_lump_dl_comp");
    }
    public static int GetPurposeTipsStId()
    {
        int val = AppConstContainer.GetInstance().GetConstIntValue("purpose_tips_st_id");
        // Only exactly 0 counts as unset, so negative values pass through. The coop and tips
        // getters below follow the same rule, with coop bases A and B falling back to 1.0.
        return val == 0 ? 10000 : val;
    }

    public static float GetCoopBaseA()
    {
        float val = AppConstContainer.GetInstance().GetConstFloatValue("coop_base_a");
        return val == 0.0f ? 1.0f : val;
    }
    public static float GetCoopBaseB()
    {
        float val = AppConstContainer.GetInstance().GetConstFloatValue("coop_base_b");
        return val == 0.0f ? 1.0f : val;
    }
    public static float GetCoopCompBonus()
    {
        float val = AppConstContainer.GetInstance().GetConstFloatValue("coop_comp_bonus");
        // Both branches yield the stored value, so an unset bonus stays 0.
        return val == 0.0f ? 0.0f : val;
    }
    public static int GetTipsLocalTexMax()
    {
        int val = AppConstContainer.GetInstance().GetConstIntValue("tips_local_tex_max");
        return val == 0 ? 1 : val;
    }

    public static int GetDiamondWarn()
    {
        int _max = AppConstContainer.GetInstance().GetConstIntValue("diamond_warn");
        // By default the warning thresholds sit below the matching limits: 9000 against 9999
        // diamonds, 900000000 against 999999999 for gold and pool exp, and 900 against 999 items.
        return (_max <= 0) ? 9000 : _max;
    }

    public static int GetGoldWarn()
    {
        int _max = AppConstContainer.GetInstance().GetConstIntValue("gold_warn");
        return (_max <= 0) ? 900000000 : _max;
    }

    public static int GetFriendPointWarn()
    {
        int _max = AppConstContainer.GetInstance().GetConstIntValue("friend_point_warn");
        return (_max <= 0) ? 90000 : _max;
    }

    public static int GetPoolExpWarn()
    {
        int _max = AppConstContainer.GetInstance().GetConstIntValue("pool_exp_warn");
        return (_max <= 0) ? 900000000 : _max;
    }

    public static int GetItemWarn()
    {
        int _max = AppConstContainer.GetInstance().GetConstIntValue("item_num_warn");
        return (_max <= 0) ? 900 : _max;
    }
    /// <summary>
    /// The PvP category id defaults to 301. The robbed list size and day count below both default
    /// to 30.
    /// </summary>
    public static int GetPvPCatId()
    {
        int _value = AppConstContainer.GetInstance().GetConstIntValue("pvp_cat_id");
        return (_value <= 0) ? 301 : _value;
    }
    public static int GetPvPRobbedListNum()
    {
        int _value = AppConstContainer.GetInstance().GetConstIntValue("pvp_robbed_list_num");
        return (_value <= 0) ? 30 : _value;
    }
    /// <summary>
    /// 奪われてから何日以内か
    /// </summary>
    public static int GetPvpRobbedListDay()
    {
        int _value = AppConstContainer.GetInstance().GetConstIntValue("pvp_robbed_list_day");
        return (_value <= 0) ? 30 : _value;
    }
    public static aeList<string> GetPieceDropPreInfo()
    {
        aeList<string> _list = new aeList<string>(5);
        string strList = AppConstContainer.GetInstance().GetConstStringValue("piece_drop_pre_info");
        // A null or empty string leaves the list empty. Otherwise each comma-separated entry is
        // added in order, with empty entries replaced by "0", so "3,,5" gives "3", "0", "5".
        if( strList != "" && strList != null )
        {
			string[] pieceDropPreInfo = strList.Split(',');
	        for (int i = 0; i < pieceDropPreInfo.Length; ++i)
	        {
				string typeId = "0";
				if( pieceDropPreInfo[i] != "" )
				{
					typeId = pieceDropPreInfo[i];
				}
                _list.Add(typeId);
	        }
		}
        return _list;
    }

    public static int GetUnitAbilityListItems()
    {
        int _max = AppConstContainer.GetInstance().GetConstIntValue("unit_ability_list_items");
        return (_max <= 0) ? 50 : _max;
    }
    
    /// <summary>
    /// デバッグ時の自動ボタンで使用
    /// 何日先からサーバーの所持時間ベースにするか
    /// </summary>
    public static int GetExpireDayTime()
    {
        int _max = AppConstContainer.GetInstance().GetConstIntValue("expire_day_time");
        // Unset or non-positive values return -1 rather than a positive default.
        return (_max <= 0) ? -1 : _max;
    }
}
