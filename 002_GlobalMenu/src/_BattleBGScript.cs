/*
 * Loads the battle background atlas for the current quest and applies it to the background sprite.
 * Load queues one AppBattleBGData request for the quest's id, falling back to DEFAULT_INDEX when
 * that id is null or empty. IsLoadEnd waits for the request's callback, and SetBg then puts the
 * matching atlas, plus a sprite named after the same id, onto the background object.
 */
using UnityEngine;

public class AppBattleBG : aeBase
{
    public const string DEFAULT_INDEX = "001";

    private aeList<AppBattleBGData> m_data;

    public AppBattleBG()
    {
    }

    public override void  Dispose()
    {
        base.Dispose();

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

    private string GetId()
    {
        string id = AppBattleData.GetQuestMasterData().GetDlrIdstr();

        // A null or empty quest id falls back to 001, so the download asks for BB001.
        if (id == null
         || id == string.Empty)
        {
            id = DEFAULT_INDEX;
        }

        return id;
    }

    public void Load()
    {
        m_data = new aeList<AppBattleBGData>(32);

        AppBattleBGData data = new AppBattleBGData();
        data.Load(GetId());

        m_data.Add(data);
    }

    public bool IsLoadEnd()
    {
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

    private UIAtlas GetCurrentAtlas()
    {
        if (m_data == null)
        {
            return null;
        }

        // The id is read again, not stored; if it differs from the id used at Load time, no entry
        // matches and null is returned.
        string bgIndex = GetId();
        for (int i = 0; i < m_data.GetCount(); i++)
        {
            if (m_data[i].IsRequest(bgIndex) == true)
            {
                return m_data[i].GetAtlas();
            }
        }

        return null;
    }

    public void SetBg()
    {
        aeGameObject.GetComponent<aeNGUISpriteExtend>(AppBattleObject.GetBgObject()).atlas = this.GetCurrentAtlas();

        // The sprite name is the id itself, so quest id 001 selects sprite 001 from atlas BB001.
        aeGameObject.GetComponent<aeNGUISpriteExtend>(AppBattleObject.GetBgObject()).spriteName = GetId();
    }
};

/// <summary>
/// One background request; complete once the download has reported back.
/// </summary>
public class AppBattleBGData : aeBase
{
    private string   m_name;
    private UIAtlas  m_atlas;
    private bool     m_load_end;

    public AppBattleBGData()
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

    public bool IsRequest(string name)
    {
        return (m_name == name);
    }

    public bool IsLoadEnd()
    {
        // Stays false until the download callback runs, which keeps AppBattleBG.IsLoadEnd false;
        // a prefab without a UIAtlas still ends the load.
        return m_load_end;
    }

    public void Load(string name)
    {
        m_name = name;

        // The bundle name is BB followed by the id.
        AppAssetBundleManager.RequestBG<GameObject>("BB" + name, OnLoadEnd<GameObject>, false);
    }

    private void OnLoadEnd<T>(T data, long handle_id, aeAssetBundleManager.eDownLoadState state, string error)
    {
        // The flag is set before the data is read. The load therefore completes even when the
        // result is not a GameObject or has no UIAtlas, and m_atlas is then null.
        m_load_end = true;
        GameObject gameObject = data as GameObject;

        m_atlas = aeGameObject.GetComponent<UIAtlas>(gameObject);
    }

    public UIAtlas GetAtlas()
    {
        return m_atlas;
    }
};
