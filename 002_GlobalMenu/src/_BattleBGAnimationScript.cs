/*
 * Loads and hands out background animation prefabs for the battle units of the current wave. Load
 * walks the wave's phrase data and gives each non-zero marker trigger of a unit with an effect id
 * a link number. It then queues one AppBattleBGAnimationData download per distinct effect id and
 * link. m_link keeps each trigger-to-link choice, so later lookups reach the same download. Once
 * IsLoadEnd is true, GetCurrentObject fills a view component with per-download copies of the
 * prefabs for the current process, and ReleaseCurrentObject removes them again. Both re-read the
 * phrase data with the current wave and process index and look up links recorded by Load.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Owns the animation downloads in m_data, the trigger-to-link map in m_link and one holder
/// GameObject that carries the view component; Dispose tears all three down.
/// </summary>
public class AppBattleBGAnimation : aeBase
{
    /// <summary>
    /// Created by the first GetCurrentObject call, reused by later calls and deleted only in
    /// Dispose.
    /// </summary>
    private GameObject m_managed_obj;
    private aeList<AppBattleBGAnimationData> m_data;

    /// <summary>
    /// Maps effect id plus raw trigger index (see GetLinkKey) to the link number the download was
    /// queued under. The first value stored for a key wins, so a random pick is made only once per
    /// key and Load.
    /// </summary>
    private Dictionary<string, int> m_link;
    
    public AppBattleBGAnimation()
    {
    }

    public override void  Dispose()
    {
        base.Dispose();

        if (m_link != null)
        {
            m_link.Clear();
            m_link = null;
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

        if (m_managed_obj != null)
        {
            aeGameObject.Delete(m_managed_obj);
            m_managed_obj = null;
        }
    }

    public void Load( AppBattleResumeDataContainer.eResumeLocation location )
    {
        // Load creates the shared rack generator and random source on demand when they do not
        // exist yet.
        if( AppBattleObject.GetRackGenerator() == null )
        {
            AppBattleObject.CreateRackGenerator();
        }
        if( AppBattleObject.GetRandom() == null )
        {
            AppBattleObject.CreateRandom();
        }

        m_data = new aeList<AppBattleBGAnimationData>(32);
        m_link = new Dictionary<string, int>();

        AppBattleUnit ownUnit = AppBattleObject.GetUnitController().GetUnit(0);

        int waveIndex = AppBattleData.GetWaveIndex();
        // Phrase data is computed for unit 0 and the theme of the current wave; each element is
        // one process, mapped to a unit through GetUnit.
        AppBattleRackPhraseGenerator.stPhraseWorkData [] workdatas = AppBattleObject.GetRackGenerator().GetPhraseData( ownUnit , AppBattleData.GetCookThemeMasterData( waveIndex ).GetId() , waveIndex );

        for( int i = 0; i < workdatas.Length; i++ )
        {
            // GetUnit reverses the order: element 0 uses unit 2, element 1 uses unit 1 and element
            // 2 uses unit 0.
            AppBattleUnit unit = GetUnit(i);

            // A unit without an effect id gets no link and no download, and GetObject later
            // returns null for it.
            if (unit.GetUnitUserData().GetMasterData().GetBgeffIdstr() == string.Empty
             || unit.GetUnitUserData().GetMasterData().GetBgeffIdstr() == null)
            {
                continue;
            }

            for(int j = 0;j < workdatas[i].lines.Length;j ++)
            {
                for(int k = 0;k < workdatas[i].lines[j].markers.Length;k ++)
                {
                    // Trigger index 0 never produces a link or a request.
                    if( workdatas[i].lines[j].markers[k].trigger_index == 0 )
                    {
                        continue;
                    }
                    string key = GetLinkKey(unit, workdatas[i].lines[j].markers[k].trigger_index);

                    if (!m_link.ContainsKey(key))
                    {
                        int link = workdatas[i].lines[j].markers[k].trigger_index;
                        // Triggers above 6 are folded into 1..6: the random draw is reduced with %
                        // 6 and shifted by one, so a draw of 5 gives 5 % 6 + 1 = 6 and a draw of 6
                        // gives 0 + 1 = 1. Triggers 1 to 6 keep their own value.
                        if( link > 6 )
                        {
                            link = (int)(AppBattleObject.GetRandom().Range(1u,6u) );
                            link %= 6;
                            link ++;
                        }
                        m_link.Add(key, link);
                    }

                    // The request uses the link number, not the raw trigger. Triggers 7 and 9 of
                    // one unit that drew the same link therefore share one download, and
                    // AddDownLoadRequest drops the repeat.
                    AddDownLoadRequest(location, unit.GetUnitUserData().GetMasterData().GetBgeffIdstr(), m_link[key]);
                }
            }
        }
    }

    private AppBattleUnit GetUnit(int process_index)
    {
        // Maps a process index to a unit slot as 2 - index; for example, process 2 reads unit 0.
        return AppBattleObject.GetUnitController().GetUnit(2 - process_index);
    }

    private string GetLinkKey(AppBattleUnit unit, int trigger_index)
    {
        // Plain concatenation: effect id ab with trigger 7 gives ab7.
        return string.Format("{0}{1}", unit.GetUnitUserData().GetMasterData().GetBgeffIdstr(), trigger_index);
    }

    private void AddDownLoadRequest(AppBattleResumeDataContainer.eResumeLocation location, string genre_name, int trigger_index)
    {
        // Requests are queued only for in-game locations other than the wave result. At any other
        // location m_data stays empty, IsLoadEnd is true at once and GetObject finds nothing.
        if (AppBattleResumeDataContainer.IsInGame(location) == true
         && AppBattleResumeDataContainer.IsWaveResult(location) == false)
        {
            bool isChack = false;

            if (genre_name != string.Empty && genre_name != null)
            {
                // This linear scan keeps m_data free of duplicates for the same effect id and
                // link.
                for (int i = 0; i < m_data.GetCount(); i++)
                {
                    if (m_data[i].IsRequest(genre_name, trigger_index) == true)
                    {
                        isChack = true;
                        break;
                    }
                }
            }
            else
            {
                // An empty or null id counts as already requested, so no download is made.
                isChack = true;
            }

            if (isChack == false)
            {
                AppBattleBGAnimationData data = new AppBattleBGAnimationData();
                data.Load(genre_name, trigger_index);
                m_data.Add(data);
            }
        }
    }

    public bool IsLoadEnd()
    {
        // Before Load nothing is pending, so this reports done.
        if (m_data == null)
        {
            return true;
        }

        // Done only when every queued download has delivered its prefab; see
        // AppBattleBGAnimationData.IsLoadEnd.
        for (int i = 0; i < m_data.GetCount(); i++)
        {
            if (m_data[i].IsLoadEnd() == false)
            {
                return false;
            }
        }

        return true;
    }

    private GameObject GetObject(AppBattleUnit unit, int trigger_index)
    {
        if (unit.GetUnitUserData().GetMasterData().GetBgeffIdstr() == string.Empty
         || unit.GetUnitUserData().GetMasterData().GetBgeffIdstr() == null)
        {
            return null;
        }

       string key = GetLinkKey(unit, trigger_index);

        // The key uses the raw trigger index, and the stored value is the link the download was
        // queued under. A missing key means Load saw no such marker for this unit.
        if (m_link.ContainsKey(key))
        {
            for (int i = 0; i < m_data.GetCount(); i++)
            {
                if (m_data[i].IsRequest(unit.GetUnitUserData().GetMasterData().GetBgeffIdstr(), m_link[key]) == true)
                {
                    // Returns that entry's own copy of the prefab, made on the first call and
                    // shared by later calls until ReleaseObject deletes it.
                    return m_data[i].GetObject();
                }
            }
        }

        return null;
    }

    public GameObject GetCurrentObject()
    {
        if (m_data == null)
        {
            return null;
        }

        // The holder and its view component are created on the first call and reused on every
        // later call.
        if (m_managed_obj == null)
        {
            m_managed_obj = aeGameObject.Create("managed");
        }

        AppBattleCFSSViewComponent component = m_managed_obj.GetComponent<AppBattleCFSSViewComponent>();

        if (component == null)
        {
            component = m_managed_obj.AddComponent<AppBattleCFSSViewComponent>();
        }


        int waveIndex   = AppBattleData.GetWaveIndex();
        int processIndex= AppBattleData.GetProcessIndex();

        AppBattleRackPhraseGenerator.stPhraseWorkData [] workdatas = AppBattleObject.GetRackGenerator().GetPhraseData( AppBattleObject.GetUnitController().GetUnit(0) , AppBattleData.GetCookThemeMasterData( waveIndex ).GetId() , waveIndex );

        // Only the markers of the current process are used; the unit comes from the same reversed
        // mapping as in Load.
        for( int j = 0;j < workdatas[processIndex].lines.Length;j ++ )
        {
            for( int k = 0;k < workdatas[processIndex].lines[j].markers.Length;k ++)
            {
                if( workdatas[processIndex].lines[j].markers[k].trigger_index == 0 )
                {
                    continue;
                }
                AppBattleUnit unit = GetUnit(processIndex);

                // The component is keyed by the raw trigger index. The object passed in is null
                // when the unit has no effect id or no download was queued.
                component.Create( workdatas[processIndex].lines[j].markers[k].trigger_index , 
                              GetObject( unit , workdatas[processIndex].lines[j].markers[k].trigger_index ) );

            }
        }

        return m_managed_obj;
    }

    private void ReleaseObject( AppBattleUnit unit , int trigger_index )
    {
        if (unit.GetUnitUserData().GetMasterData().GetBgeffIdstr() == string.Empty
         || unit.GetUnitUserData().GetMasterData().GetBgeffIdstr() == null)
        {
            return;
        }

        string key = GetLinkKey(unit, trigger_index);

        if (m_link.ContainsKey(key))
        {
            for (int i = 0; i < m_data.GetCount(); i++)
            {
                // Unlike GetObject, this does not stop at the first match; it releases every
                // matching entry.
                if (m_data[i].IsRequest(unit.GetUnitUserData().GetMasterData().GetBgeffIdstr(), m_link[key]) == true)
                {
                    m_data[i].ReleaseObject();
                }
            }
        }
    }

    public void ReleaseCurrentObject()
    {
        // Nothing is released before Load or once the unit controller is gone.
        if (m_data == null ||
          AppBattleObject.GetUnitController() == null)
        {
            return;
        }
        // m_managed_obj is read without a null check, so this relies on GetCurrentObject having
        // run first.
        AppBattleCFSSViewComponent component = m_managed_obj.GetComponent<AppBattleCFSSViewComponent>();
        int waveIndex = AppBattleData.GetWaveIndex();
        int processIndex = AppBattleData.GetProcessIndex();

        AppBattleRackPhraseGenerator.stPhraseWorkData[] workdatas = AppBattleObject.GetRackGenerator().GetPhraseData(
                                                                                                                    AppBattleObject.GetUnitController().GetUnit(0),
                                                                                                                    AppBattleData.GetCookThemeMasterData(waveIndex).GetId(),
                                                                                                                    waveIndex);
        AppBattleUnit ownUnit = GetUnit(processIndex);

        // When the unit has no effect id, the component entries are left untouched as well.
        if (ownUnit.GetUnitUserData().GetMasterData().GetBgeffIdstr() == string.Empty
            || ownUnit.GetUnitUserData().GetMasterData().GetBgeffIdstr() == null)
        {
            return;
        }

        for (int j = 0; j < workdatas[processIndex].lines.Length; j++)
        {
            for (int k = 0; k < workdatas[processIndex].lines[j].markers.Length; k++)
            {
                if (workdatas[processIndex].lines[j].markers[k].trigger_index == 0)
                {
                    continue;
                }
                component.Release( workdatas[processIndex].lines[j].markers[k].trigger_index);

                // Deletes only the per-download copy; the loaded prefab stays, so a later
                // GetCurrentObject can copy it again.
                ReleaseObject( ownUnit , workdatas[processIndex].lines[j].markers[k].trigger_index);
            }
        }
        
    }


};

/// <summary>
/// One download keyed by effect id and link number: it holds the loaded prefab, a copy of it made
/// on first request and the atlases delivered with it.
/// </summary>
public class AppBattleBGAnimationData : aeBase
{
    private string       m_index;
    private int          m_trigger_index;
    /// <summary>
    /// The prefab as delivered by the download callback; it is never deleted here, only dropped in
    /// Dispose.
    /// </summary>
    private GameObject   m_object_instance;
    private GameObject   m_object;
    private aeList<UIAtlas>   m_atlas;
    /// <summary>
    /// Reset to zero by Load and compared in IsLoadEnd against the number of atlases collected.
    /// </summary>
    private int          m_load_atlas_count;

    public AppBattleBGAnimationData()
    {
        
    }

    public void  ReleaseObject()
    {
        if( m_object != null )
        {
            aeGameObject.Delete( m_object );
            m_object = null;
        }
    }

    public override void  Dispose()
    {
        base.Dispose();

        if( m_object_instance != null )
        {
            m_object_instance = null;
        }

        if( m_object != null )
        {
            aeGameObject.Delete( m_object );
            m_object = null;
        }

        if (m_atlas != null)
        {
            for (int i = 0; i < m_atlas.GetCount(); i++)
            {
                m_atlas[i] = null;
            }

            m_atlas.Clear();
            m_atlas.Dispose();
            m_atlas = null;
        }
    }

    public bool IsRequest(string genre_name ,int trigger_index)
    {
        return (m_index == genre_name && m_trigger_index == trigger_index);
    }
   
    public bool IsLoadEnd()
    {
        // The && stops before m_atlas is read while the prefab has not arrived.
        return (m_object_instance != null &&
                m_load_atlas_count == (m_atlas.GetCount()));
    }

    public void Load(string genre_name,int trigger_index)
    {
        m_index         = genre_name;
        m_trigger_index = trigger_index;

        m_load_atlas_count = 0;

        if (m_atlas == null)
        {
            m_atlas = new aeList<UIAtlas>(32);
        }

        // The bundle name is the id followed by the link, so ab with link 3 gives ab3. The main
        // asset and each attached asset report back through separate callbacks.
        AppAssetBundleManager.RequestCF<GameObject>(string.Format("{0}{1}", m_index,m_trigger_index), OnLoadEnd<GameObject>, 
            OnAttachedLoadEnd<GameObject>, false);
    }

    private void OnLoadEnd<T>(T data, long handle_id, aeAssetBundleManager.eDownLoadState state, string error)
    {
        // A result that is not a GameObject leaves the instance null, so IsLoadEnd stays false.
        m_object_instance = data as GameObject;
    }

    private void OnAttachedLoadEnd<T>(T data, long handle_id, aeAssetBundleManager.eDownLoadState state, string error)
    {
        GameObject gameObject = data as GameObject;
       
        // Runs once per attached asset and adds the UIAtlas taken from it.
        m_atlas.Add(aeGameObject.GetComponent<UIAtlas>(gameObject));

    }
    
    public GameObject GetObject()
    {
        if (m_object == null)
        {
            // Copies the prefab once; later calls return the same copy until ReleaseObject or
            // Dispose deletes it.
            m_object = aeGameObject.Copy<GameObject>(m_object_instance);
        }

        return m_object;
    }

    public aeList<UIAtlas> GetAltas()
    {
        return m_atlas;
    }
};
