/*
 * Gathers the unit and ability master data a battle will show and queues two kinds of atlas
 * downloads for it. Icon atlases are keyed by GetDlrIdstr2 in m_icnos, and card atlases by
 * GetDlrIdstr in m_data. The public Load overloads build four lists from the live unit controllers
 * or from lists the caller supplies. The private Load adds drop rewards and per-wave enemy
 * abilities, registers newly queried master data in AppBattleData and creates one request per
 * distinct key. Callers poll IsLoadEnd, then fetch atlases with GetAtlas or GetIconAtlas, which
 * return null until the matching download has delivered one.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the two request lists; the private Load fills them and Dispose disposes every entry.
/// </summary>
public class AppBattleCard : aeBase
{
    /// <summary>
    /// Icon requests, one per distinct GetDlrIdstr2 value.
    /// </summary>
    private aeList<AppBattleIconData> m_icnos;
    /// <summary>
    /// Card requests, one per distinct GetDlrIdstr value; only these are checked by IsLoadEnd.
    /// </summary>
    private aeList<AppBattleCardData> m_data;

    public AppBattleCard()
    {
    }

    public override void Dispose()
    {
        base.Dispose();

        if (m_icnos != null)
        {
            for (int i = 0; i < m_icnos.GetCount(); i++)
            {
                m_icnos[i].Dispose();
                m_icnos[i] = null;
            }

            m_icnos.Dispose();
            m_icnos = null;
        }



        if (m_data != null)
        {
            for (int i = 0; i < m_data.GetCount(); i++)
            {
                m_data[i].Dispose();
                m_data[i] = null;
            }

            m_data.Dispose();
            m_data = null;
        }
    }

    public void Load()
    {
        // Builds the lists from the units already in the battle. Own units feed both unit lists,
        // enemy units feed only the detail list and set abilities feed only the icon list, so
        // ability_detail_list stays empty on this path until drops are added.
        List<AppUnitMasterData>     unit_icon_list      = new List<AppUnitMasterData>();
        List<AppUnitMasterData>     unit_detail_list    = new List<AppUnitMasterData>();
        List<AppAbilityMasterData>  ability_icon_list   = new List<AppAbilityMasterData>();
        List<AppAbilityMasterData>  ability_detail_list = new List<AppAbilityMasterData>();

        for (int i = 0; i < AppBattleObject.GetUnitController().GetUnitCount(); i++)
        {
            AppUnitMasterData data = AppBattleObject.GetUnitController().GetUnit(i).GetUnitUserData().GetMasterData();

            // Own units with master data get both an icon and a card.
            if (data != null)
            {
                unit_icon_list.Add(data);
                unit_detail_list.Add(data);
            }

            //進行報酬の味方と敵が同じのを効率化でスキップ
            if( i == 3 )
            {
                continue;
            }
            // For each ability slot, the referenced ability is used when present and the retained
            // one only otherwise; null slots are skipped.
            List<AppSetAbilityUserData> list = AppBattleObject.GetUnitController().GetUnit(i).GetUnitUserData().GetSetAbilityList();

            for (int j = 0; j < list.Count; j++)
            {
                AppSetAbilityUserData ability = list[j];

                if (ability != null)
                {
                    if (ability.GetRefAbility() != null)
                    {
                        ability_icon_list.Add(ability.GetRefAbility().GetMasterData());
                    }
                    else if (ability.GetRetainAbility() != null)
                    {
                        ability_icon_list.Add(ability.GetRetainAbility().GetMasterData());
                    }
                }
            }
        }

        // In PvP the enemies come from the enemy controller, otherwise from the wave master data;
        // either way enemy units get a card but no unit icon.
        if (AppBattleData.IsPVP() == true)
        {
            for (int i = 0; i < AppBattleObject.GetEnemyUnitController().GetUnitCount(); i++)
            {
                AppUnitMasterData data = AppBattleObject.GetEnemyUnitController().GetUnit(i).GetUnitUserData().GetMasterData();

                if (data != null)
                {
                    unit_detail_list.Add(data);

                }

                List<AppSetAbilityUserData> list = AppBattleObject.GetEnemyUnitController().GetUnit(i).GetUnitUserData().GetSetAbilityList();

                for (int j = 0; j < list.Count; j++)
                {
                    AppSetAbilityUserData ability = list[j];

                    if (ability != null)
                    {
                        if (ability.GetRefAbility() != null)
                        {
                            ability_icon_list.Add(ability.GetRefAbility().GetMasterData());
                        }
                        else if (ability.GetRetainAbility() != null)
                        {
                            ability_icon_list.Add(ability.GetRetainAbility().GetMasterData());
                        }
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < AppBattleData.GetWaveMasterData().Count; i++)
            {
                // Outside PvP the enemy unit is looked up from wave i's enemy id, while its
                // abilities are read from enemy controller unit i, so wave i is paired with enemy
                // unit i.
                AppUnitMasterData data = AppBattleData.GetUnitMasterData(AppBattleData.GetWaveMasterData()[i].GetEnemyUnitId());

                if (data != null)
                {
                    unit_detail_list.Add(data);

                }

                List<AppSetAbilityUserData> list = AppBattleObject.GetEnemyUnitController().GetUnit(i).GetUnitUserData().GetSetAbilityList();

                for (int j = 0; j < list.Count; j++)
                {
                    AppSetAbilityUserData ability = list[j];

                    if (ability != null)
                    {
                        if (ability.GetRefAbility() != null)
                        {
                            ability_icon_list.Add(ability.GetRefAbility().GetMasterData());
                        }
                        else if (ability.GetRetainAbility() != null)
                        {
                            ability_icon_list.Add(ability.GetRetainAbility().GetMasterData());
                        }
                    }
                }
            }
        }

        // Drops and wave enemy abilities are added by the private Load.
        Load(unit_icon_list, unit_detail_list, ability_icon_list, ability_detail_list);
    }

    /// <summary>
    /// Same as the next overload, with no extra abilities.
    /// </summary>
    public void Load(List<AppWaveMasterData> list, List<AppUnitMasterData> unit_list, List<AppUnitMasterData> pvp_enemy_list = null)
    {
        Load(list, unit_list, null, pvp_enemy_list);
    }

    /// <summary>
    /// Builds the lists from data the caller supplies instead of the live controllers. Own units
    /// feed icons and cards, given abilities feed icons only, and PvP enemies plus the enemy of
    /// each given wave feed cards only. Null entries in every list are skipped.
    /// </summary>
    public void Load(List<AppWaveMasterData> list, List<AppUnitMasterData> unit_list, List<AppAbilityMasterData> ability_list, List<AppUnitMasterData> pvp_enemy_list = null)
    {
        List<AppUnitMasterData>     unit_icon_list  = new List<AppUnitMasterData>();
        List<AppUnitMasterData>     unit_detail_list= new List<AppUnitMasterData>();
        List<AppAbilityMasterData>  ability_icon_list = new List<AppAbilityMasterData>();
        List<AppAbilityMasterData>  ability_detail_list = new List<AppAbilityMasterData>();

        for (int i = 0; i < unit_list.Count; i++)
        {
            AppUnitMasterData data = unit_list[i];

            if (data != null)
            {
                unit_icon_list.Add(data);
                unit_detail_list.Add(data);
            }
        }

        if( ability_list != null )
        {
            for (int i = 0; i < ability_list.Count; i++)
            {
                if (ability_list[i] == null)
                {
                    continue;
                }
                ability_icon_list.Add(ability_list[i]);
            }
        }

        if( pvp_enemy_list != null )
        {
            
            for( int i = 0;i < pvp_enemy_list.Count;i ++ )
            {
                AppUnitMasterData data = pvp_enemy_list[i];

                if (data != null)
                {
                    unit_detail_list.Add(data);
                }
            }
        }

        // Enemies come from the list passed in, while the private Load reads drops and enemy
        // abilities through AppBattleData.GetWaveMasterData.
        for (int i = 0; i < list.Count; i++) 
        {
            AppUnitMasterData data = AppBattleData.GetUnitMasterData(list[i].GetEnemyUnitId());

            if( data != null )
            {
                unit_detail_list.Add(data);
            }
        }

        Load(unit_icon_list, unit_detail_list, ability_icon_list, ability_detail_list);
    }

    private void Load(List<AppUnitMasterData> unit_icon_list, List<AppUnitMasterData> unit_detail_list, List<AppAbilityMasterData> ability_icon_list, List<AppAbilityMasterData> ability_detail_list)
    {
        // Both request lists are created anew on each call.
        m_icnos = new aeList<AppBattleIconData>(32);
        m_data = new aeList<AppBattleCardData>(32);

        List<AppAbilityMasterData>  queried_drop_ability = null;
        List<AppUnitMasterData>      queried_drop_unit    = null;
        List<AppAbilityMasterData>  queried_enemy_ability= null;

        List<AppAbilityMasterData> exit_ability_icon_list = new List<AppAbilityMasterData>();
        List<AppUnitMasterData>     exit_unit_icon_list     = new List<AppUnitMasterData>();
        List<AppWaveMasterData> wavemaster = AppBattleData.GetWaveMasterData();

        // The drop lists are read without a wave argument, so the same drops are queried and
        // appended once per wave; the IsRequest checks below collapse the repeats. For example,
        // three waves with one drop ability add it three times to each ability list but create one
        // icon request and one card request.
        for (int i = 0; i < wavemaster.Count; i++)
        {
            aeList<int> ability_id_list = AppBattleData.GetDropAbilityList();

            if (ability_id_list.GetCount() > 0)
            {
                queried_drop_ability = AppDataUtil.QueryAbilityMasterData(ability_id_list.ToArray());

                for (int j = 0; j < queried_drop_ability.Count; j++)
                {
                    if (queried_drop_ability[j] != null)
                    {
                        // New master data is stored in AppBattleData. When an entry for the id
                        // already exists, the queried object goes to an exit list instead and is
                        // disposed only after the request loops below have read its keys.
                        if (AppBattleData.IsExistAbilityMasterData(queried_drop_ability[j].GetId()) == false)
                        {
                            AppBattleData.SetAbilityMasterData(queried_drop_ability[j].GetId(), queried_drop_ability[j]);
                        }
                        else
                        {
                            exit_ability_icon_list.Add(queried_drop_ability[j]);
                        }

                        // Drop abilities need both an icon and a card.
                        ability_icon_list.Add(queried_drop_ability[j]);
                        ability_detail_list.Add(queried_drop_ability[j]);
                    }
                }
            }

            aeList<int> unit_id_list = AppBattleData.GetDropUnitList();

            if( unit_id_list.GetCount() > 0 )
            {
                queried_drop_unit = AppDataUtil.QueryUnitMasterData(unit_id_list.ToArray());

                for(int j = 0;j < queried_drop_unit.Count;j ++)
                {
                    if( queried_drop_unit[j] != null )
                    {
                        if (AppBattleData.IsExistUnitMasterData(queried_drop_unit[j].GetId()) == false)
                        {
                            AppBattleData.SetUnitMasterData(queried_drop_unit[j].GetId(), queried_drop_unit[j]);
                        }
                        else
                        {
                            exit_unit_icon_list.Add(queried_drop_unit[j]);
                        }

                        // Drop units likewise need both an icon and a card.
                        unit_icon_list.Add(queried_drop_unit[j]);
                        unit_detail_list.Add(queried_drop_unit[j]);
                    }
                }
            }

            //メビの反射みたいな
            aeList<int> enemy_ability_id_list = new aeList<int>(32);

            // Zero ids are skipped; the remaining enemy abilities are queried together and feed
            // icons only.
            for (int j = 0; j < wavemaster[i].GetEnemyAbilityIds().Count; j++)
            {
                if ( wavemaster[i].GetEnemyAbilityIds()[j] == 0)
                {
                    continue;
                }
                enemy_ability_id_list.Add(wavemaster[i].GetEnemyAbilityIds()[j] );
            }

            if (enemy_ability_id_list.GetCount() > 0)
            {
                queried_enemy_ability = AppDataUtil.QueryAbilityMasterData(enemy_ability_id_list.ToArray());

                for( int j = 0;j < queried_enemy_ability.Count;j ++ )
                {
                    if( queried_enemy_ability[j] != null )
                    {
                        if (AppBattleData.IsExistAbilityMasterData(queried_enemy_ability[j].GetId()) == false)
                        {
                            AppBattleData.SetAbilityMasterData(queried_enemy_ability[j].GetId(), queried_enemy_ability[j]);
                        }
                        else
                        {
                            exit_ability_icon_list.Add(queried_enemy_ability[j]);
                        }

                        ability_icon_list.Add(queried_enemy_ability[j]);
                    }
                }
            }
        }

        // Icons come first, then cards; within each group the first entry for a key makes the
        // request, and later entries with the same key are dropped.
        if (unit_icon_list != null)
        {
            for (int i = 0; i < unit_icon_list.Count; i++)
            {
                if (IsRequestIcon(unit_icon_list[i]) == false)
                {
                    AppBattleIconData data = new AppBattleIconData();
                    data.Load(unit_icon_list[i]);
                    m_icnos.Add(data);
                }
            }
        }

        if (ability_icon_list != null)
        {
            for (int i = 0; i < ability_icon_list.Count; i++)
            {
                if (IsRequestIcon(ability_icon_list[i]) == false)
                {
                    AppBattleIconData data = new AppBattleIconData();
                    data.Load(ability_icon_list[i]);
                    m_icnos.Add(data);
                }
            }
        }

        if (unit_detail_list != null)
        {
            for (int i = 0; i < unit_detail_list.Count; i++)
            {
                if (IsRequestDetail(unit_detail_list[i]) == false)
                {
                    AppBattleCardData data = new AppBattleCardData();
                    data.Load(unit_detail_list[i]);
                    m_data.Add(data);
                }
            }
        }

        if (ability_detail_list != null)
        {
            for (int i = 0; i < ability_detail_list.Count; i++)
            {
                if (IsRequestDetail(ability_detail_list[i]) == false)
                {
                    AppBattleCardData data = new AppBattleCardData();
                    data.Load(ability_detail_list[i]);
                    m_data.Add(data);
                }
            }
        }
      
        // Disposal comes after the request loops, which read their keys from these same objects.
        for (int i = 0; i < exit_ability_icon_list.Count; i++)
        {
            AppDataUtil.DisposeData(exit_ability_icon_list[i]);
        }
        exit_ability_icon_list.Clear();
        exit_ability_icon_list = null;

        for (int i = 0; i < exit_unit_icon_list.Count; i++)
        {
            AppDataUtil.DisposeData(exit_unit_icon_list[i]);
        }
        exit_unit_icon_list.Clear();
        exit_unit_icon_list = null;


        if (queried_drop_ability != null) { queried_drop_ability.Clear(); queried_drop_ability = null; }
        if (queried_drop_unit != null) { queried_drop_unit.Clear(); queried_drop_unit = null; }
        if (queried_enemy_ability != null) { queried_enemy_ability.Clear(); queried_enemy_ability = null; }
    }

    /// <summary>
    /// Linear search; a null argument never matches, so this returns false.
    /// </summary>
    public bool IsRequestIcon(AppAbilityMasterData ability)
    {
        for (int i = 0; i < m_icnos.GetCount(); i++)
        {
            if (m_icnos[i].IsRequest(ability) == true)
            {
                return true;
            }
        }

        return false;
    }

    public bool IsRequestIcon(AppUnitMasterData unit)
    {
        for (int i = 0; i < m_icnos.GetCount(); i++)
        {
            if (m_icnos[i].IsRequest(unit) == true)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Same search over card entries, matched by GetDlrIdstr.
    /// </summary>
    public bool IsRequestDetail(AppAbilityMasterData ability)
    {
        for (int i = 0; i < m_data.GetCount(); i++)
        {
            if (m_data[i].IsRequest(ability) == true)
            {
                return true;
            }
        }

        return false;
    }

    public bool IsRequestDetail(AppUnitMasterData unit)
    {
        for (int i = 0; i < m_data.GetCount(); i++)
        {
            if (m_data[i].IsRequest(unit) == true)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Only card requests decide completion; icon requests in m_icnos are not checked, so icons may
    /// still be missing when this returns true.
    /// </summary>
    public bool IsLoadEnd()
    {
        // Before Load nothing is pending, so this reports done.
        if (m_data == null)
        {
            return true;
        }

        for (int i = 0; i < m_data.GetCount(); i++)
        {
            if (m_data[i].IsLoadEnd() == false)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Returns the atlas of the first card entry with the same GetDlrIdstr; it is null while that
    /// download is still pending.
    /// </summary>
    public UIAtlas GetAtlas(AppAbilityMasterData ability_master)
    {
        if (m_data == null)
        {
            return null;
        }

        for (int i = 0; i < m_data.GetCount(); i++)
        {
            if (m_data[i].IsRequest(ability_master))
            {
                return m_data[i].GetAtlas();
            }
        }

        return null;
    }

    public UIAtlas GetAtlas(AppUnitMasterData unit_master)
    {
        if (m_data == null)
        {
            return null;
        }

        for (int i = 0; i < m_data.GetCount(); i++)
        {
            if (m_data[i].IsRequest(unit_master))
            {
                return m_data[i].GetAtlas();
            }
        }

        return null;
    }

    /// <summary>
    /// Same search over icon entries, matched by GetDlrIdstr2.
    /// </summary>
    public UIAtlas GetIconAtlas(AppAbilityMasterData ability_master)
    {
        if (m_icnos == null)
        {
            return null;
        }

        for (int i = 0; i < m_icnos.GetCount(); i++)
        {
            if (m_icnos[i].IsRequest(ability_master))
            {
                return m_icnos[i].GetAtlas();
            }
        }

        return null;
    }

    public UIAtlas GetIconAtlas(AppUnitMasterData unit_master)
    {
        if (m_icnos == null)
        {
            return null;
        }

        for (int i = 0; i < m_icnos.GetCount(); i++)
        {
            if (m_icnos[i].IsRequest(unit_master))
            {
                return m_icnos[i].GetAtlas();
            }
        }

        return null;
    }
};

/// <summary>
/// One card atlas download keyed by the master data's GetDlrIdstr.
/// </summary>
public class AppBattleCardData : aeBase
{
    private string      m_index;
    private UIAtlas     m_atlas;
    private bool        m_isLoadEnd;

    public AppBattleCardData()
    {
    }

    public override void Dispose()
    {
        base.Dispose();

        if (m_atlas != null)
        {
            m_atlas = null;
        }
    }

    public bool IsRequest(AppAbilityMasterData ability)
    {
        // A null argument never matches.
        return (ability == null) == false && m_index == ability.GetDlrIdstr();
    }

    public bool IsRequest(AppUnitMasterData unit)
    {
        return (unit == null) == false && m_index == unit.GetDlrIdstr();
    }

    public bool IsLoadEnd()
    {
        // Done once the callback has run, even if it produced no atlas, or once an atlas is
        // present.
        return m_isLoadEnd || (m_atlas != null);
    }

    public void Load(AppAbilityMasterData ability)
    {
        m_index = ability.GetDlrIdstr();
        AppAssetBundleManager.RequestAbility<GameObject>(ability, OnLoadEnd<GameObject>, false);
    }

    public void Load(AppUnitMasterData unit)
    {
        m_index = unit.GetDlrIdstr();

        // Unit cards go through RequestUnit and ability cards through RequestAbility; both report
        // to OnLoadEnd.
        AppAssetBundleManager.RequestUnit<GameObject>(unit, OnLoadEnd<GameObject>, false, false);
    }

    private void OnLoadEnd<T>(T data, long handle_id, aeAssetBundleManager.eDownLoadState state, string error)
    {
        // Set before the data is read, so a download that yields no UIAtlas still counts as
        // finished.
        m_isLoadEnd = true;
        GameObject gameObject = data as GameObject;

        m_atlas = aeGameObject.GetComponent<UIAtlas>(gameObject);
    }

    public UIAtlas GetAtlas()
    {
        return m_atlas;
    }
};

/// <summary>
/// One icon atlas download keyed by GetDlrIdstr2; unlike the card data, it has no finished flag.
/// </summary>
public class AppBattleIconData : aeBase
{
    private string m_index;
    private UIAtlas  m_atlas;

    public AppBattleIconData()
    {

    }

    public override void Dispose()
    {
        base.Dispose();

        if (m_atlas != null)
        {
            m_atlas = null;
        }
    }

    public bool IsRequest(AppAbilityMasterData ability)
    {
        return (ability == null) == false && m_index == ability.GetDlrIdstr2();
    }

    public bool IsRequest(AppUnitMasterData unit)
    {
        return (unit == null) == false && m_index == unit.GetDlrIdstr2();
    }

    public bool IsLoadEnd()
    {
        // True only once an atlas exists: a callback that yields no UIAtlas, or a request that was
        // never made, keeps this false.
        return (m_atlas != null);
    }

    public void Load(AppAbilityMasterData ability)
    {
        m_index = ability.GetDlrIdstr2();

        // A download is requested only when AppModuleConstHelper.IsChangeDownLoadCIconUrl returns
        // true. Otherwise m_index is set but m_atlas stays null, and GetIconAtlas returns null for
        // this key.
        if (AppModuleConstHelper.IsChangeDownLoadCIconUrl() == true)
        {
            AppAssetBundleManager.RequestAbilityIcon<GameObject>(ability, OnIconLoadEnd<GameObject>, false);
        }
    }

    public void Load(AppUnitMasterData unit)
    {
        m_index = unit.GetDlrIdstr2();

        if (AppModuleConstHelper.IsChangeDownLoadCIconUrl() == true)
        {
            AppAssetBundleManager.RequestUnitIcon<GameObject>(unit, OnIconLoadEnd<GameObject>, false, false);
        }
    }

    private void OnIconLoadEnd<T>(T data, long handle_id, aeAssetBundleManager.eDownLoadState state, string error)
    {
        GameObject gameObject = data as GameObject;

        // This is the only place m_atlas is set.
        m_atlas = aeGameObject.GetComponent<UIAtlas>(gameObject);
    }

    public UIAtlas GetAtlas()
    {
        return m_atlas;
    }
};
