using UnityEngine;

/// <summary>
/// UIオブジェクト
/// aeUIManager が実行順のリスト(前後のID)でつないで毎フレーム Execution を呼ぶ、UI一つ分の GameObject.
/// </summary>
public class aeUIObject : aeBase
{
    /// <summary>
    /// This marks that there is no neighbour in the execution list.
    /// </summary>
    private const int NONE_ID = -1;

    private GameObject  m_game_object = null;       //管理する GameObject
    private bool        m_is_created = false;       //プレハブから作ったか(破棄時に消す)
    private int         m_next_id = NONE_ID;        //次のUIオブジェクトのID
    private int         m_previous_id = NONE_ID;    //前のUIオブジェクトのID
    /// <summary>
    /// Pause stops this object only when the manager's pause level is greater than this value. A
    /// level of 1 stops at pause 2 but not at pause 1.
    /// </summary>
    private int         m_pause_level = 0;          //このレベル未満のポーズで止まる
    private bool        m_is_pause = false;         //ポーズ中

    /// <summary>
    /// プレハブを複製して生成する
    /// </summary>
    public virtual void Create(GameObject prefab)
    {
        if (prefab == null)
        {
            // A null prefab leaves the previous GameObject and m_is_created as they were.
            return;
        }
        m_game_object = aeGameObject.Copy<GameObject>(prefab);
        m_is_created = true;
    }

    /// <summary>
    /// シーン上にあるオブジェクトをそのまま使う(破棄時に消さない)
    /// </summary>
    public virtual void CreateFromInstanceObject(GameObject game_object)
    {
        m_game_object = game_object;
        // Because this is false, Dispose leaves the scene object in place and only drops the
        // reference.
        m_is_created = false;
    }

    /// <summary>
    /// GameObject を手放す. プレハブから作ったものは消す. 前後のIDはリストの付け替えに使うので残す.
    /// </summary>
    public override void Dispose()
    {
        // The ids are not reset here, so the manager can still unlink this object after Dispose.
        base.Dispose();
        if (m_game_object != null && m_is_created)
        {
            aeGameObject.Delete(m_game_object);
        }
        m_game_object = null;
        m_is_created = false;
        m_is_pause = false;
    }

    /// <summary>
    /// 使用中か(GameObject を持っているか)
    /// </summary>
    public bool IsActive()
    {
        return m_game_object != null;
    }

    public GameObject GetGameObject()
    {
        return m_game_object;
    }

    public void SetPauseLevel(int pause_level)
    {
        m_pause_level = pause_level;
    }

    public int GetNextID()                  { return m_next_id; }
    public void SetNextID(int id)           { m_next_id = id; }
    public int GetPreviousID()              { return m_previous_id; }
    public void SetPreviousID(int id)       { m_previous_id = id; }

    /// <summary>
    /// 毎フレームの更新
    /// </summary>
    public virtual void Execution()
    {
    }

    /// <summary>
    /// ポーズ開始: タスクマネージャーのポーズレベルが自分のレベルより上なら、UI部品(aeUIComponent)を止める
    /// </summary>
    public virtual void Pause()
    {
        if (m_game_object == null || m_pause_level >= aeObjectTaskManager.GetInstance().GetPause())
        {
            return;
        }
        m_is_pause = true;
        SetPauseStatus(true);
    }

    /// <summary>
    /// ポーズ終了
    /// </summary>
    public virtual void Resume()
    {
        // Only objects that Pause actually stopped are resumed. Objects skipped because of their
        // pause level are left alone.
        if (m_game_object == null || m_is_pause == false)
        {
            return;
        }
        m_is_pause = false;
        SetPauseStatus(false);
    }

    private void SetPauseStatus(bool pause)
    {
        // Passing true includes inactive children, so components hidden during the pause are also
        // released on resume.
        foreach (aeUIComponent component in m_game_object.GetComponentsInChildren<aeUIComponent>(true))
        {
            component.SetPauseStatus(pause);
        }
    }
}
