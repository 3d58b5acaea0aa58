/*
 * Keeps one lazily created sound manager that owns a persistent master GameObject, a child object
 * carrying the AudioListener, and the BGM, SE and voice sound groups. Any static accessor or
 * Execution builds everything on first use through GetInstance and Make. Release disposes it all
 * and clears the instance, so the next call builds a fresh set.
 */
using System;
using UnityEngine;
using aeSound;

/// <summary>
/// サウンド管理
/// </summary>
public class aeSoundManager : aeBase
{
  private const string MASTER_OBJECT_NAME    = "__aeSound";
  private const string LISTENER_OBJECT_NAME  = "listener";

  /// <summary>
  /// マスターボリューム
  /// </summary>
  public    const float          MASTER_VOLUME_RATE = 1.0f;

  /// <summary>
  /// グループ
  /// </summary>
  private enum eGroup
  {
    /// <summary>
    /// Values double as indexes into m_groups, and Max sets the array length. Adding a group needs
    /// a value before Max and a matching case in Make.
    /// </summary>
    Bgm = 0,
    Se,
    Voive,
    Max,
  }
  
  /// <summary>
  /// インスタンス
  /// </summary>
  private static aeSoundManager m_instance = null;
  /// <summary>
  /// マスターオブジェクト
  /// </summary>
  private GameObject m_master_object = null;
  /// <summary>
  /// リスナーオブジェクト
  /// </summary>
  private GameObject m_listener_object = null;
  /// <summary>
  /// Indexed by eGroup; filled in Make and set back to null in Dispose.
  /// </summary>
  private aeSoundGroupBase[] m_groups = null;
  
  /// <summary>
  /// コンストラクタ
  /// </summary>
  public aeSoundManager()
  {
  }
  
  /// <summary>
  /// インスタンス取得
  /// </summary>
  private static aeSoundManager GetInstance()
  {
    // Make runs right after construction, so the first caller receives an instance whose objects
    // and groups are already built.
    if(null == m_instance)
    {
      m_instance = new aeSoundManager();
      m_instance.Make();
    }
    return(m_instance);
  }
  
  /// <summary>
  /// 解放
  /// </summary>
  public static void Release()
  {
    if(null != m_instance)
    {
      // Dispose clears m_instance itself, so after Release the next accessor call rebuilds the
      // manager.
      m_instance.Dispose();
    }
  }

  /// <summary>
  /// 破棄
  /// </summary>
  public override void Dispose()
  {
    base.Dispose();

    // Groups are disposed before any object is deleted, and the listener child is deleted before
    // its master.
    if(null != m_groups)
    {
      for(int i = 0; i < m_groups.Length; i++)
      {
        m_groups[i].Dispose();
      }
      m_groups = null;
    }

    if(null != m_listener_object)
    {
      aeGameObject.Delete(m_listener_object);
      m_listener_object = null;
    }

    if(null != m_master_object)
    {
      aeGameObject.Delete(m_master_object);
      m_master_object = null;
    }

    m_instance = null;
  }

  /// <summary>
  /// 生成
  /// </summary>
  private void Make()
  {
    if(null == m_master_object)
    {
      // Master is made first because the listener is parented to it and every group is created
      // with it.
      m_master_object = aeGameObject.Create(MASTER_OBJECT_NAME);
      aeGameObject.DontDeleteOnLoad(m_master_object);
    }
    
    if(null == m_listener_object)
    {
      m_listener_object = aeGameObject.Create(LISTENER_OBJECT_NAME);
      aeGameObject.AddComponent<AudioListener>(m_listener_object);
      aeGameObject.AddChild(m_master_object, m_listener_object);
      aeGameObject.DontDeleteOnLoad(m_listener_object);
    }

    if(null == m_groups)
    {
      m_groups = new aeSoundGroupBase[(int)eGroup.Max];
      for(int i = 0; i < m_groups.Length; i++)
      {
        // Cases follow eGroup order, so each slot holds exactly the type that GetBGM, GetSE and
        // GetVoice cast it to.
        switch(i)
        {
        case (int)eGroup.Bgm:
          m_groups[i] = new aeSoundGroupBGM();
          break;
        case (int)eGroup.Se:
          m_groups[i] = new aeSoundGroupSE();
          break;
        case (int)eGroup.Voive:
          m_groups[i] = new aeSoundGroupVoice();
          break;
        }
        m_groups[i].Create(m_master_object);
      }
    }
  }

  /// <summary>
  /// グループ取得
  /// </summary>
  private aeSoundGroupBase GetSoundGroup(int index)
  {
    return((null == m_groups) ? null : (null == m_groups[index]) ? null : m_groups[index]);
  }
  
  /// <summary>
  /// ＢＧＭグループ取得
  /// </summary>
  /// <returns>ＢＧＭグループ</returns>
  public static aeSoundGroupBGM GetBGM()
  {
    aeSoundManager instance = GetInstance();
    aeSoundGroupBase group = (null == instance) ? null : instance.GetSoundGroup((int)eGroup.Bgm);
    // This cast holds only because Make places aeSoundGroupBGM in the Bgm slot.
    return((null == group) ? null : (aeSoundGroupBGM)group);
  }
  
  /// <summary>
  /// ＳＥグループ取得
  /// </summary>
  /// <returns>ＳＥグループ</returns>
  public static aeSoundGroupSE GetSE()
  {
    aeSoundManager instance = GetInstance();
    aeSoundGroupBase group = (null == instance) ? null : instance.GetSoundGroup((int)eGroup.Se);
    return((null == group) ? null : (aeSoundGroupSE)group);
  }

  /// <summary>
  /// ボイスグループ取得
  /// </summary>
  /// <returns>ボイスグループ</returns>
  public static aeSoundGroupVoice GetVoice()
  {
    aeSoundManager instance = GetInstance();
    aeSoundGroupBase group = (null == instance) ? null : instance.GetSoundGroup((int)eGroup.Voive);
    return((null == group) ? null : (aeSoundGroupVoice)group);
  }

  /// <summary>
  /// 実行
  /// </summary>
  public static void Execution()
  {
    // Calls Exection on every group in index order, creating the manager first if no instance
    // exists yet.
    GetInstance().Action();
  }

  /// <summary>
  /// 動作
  /// </summary>
  private void Action()
  {
    if(null != m_groups)
    {
      for(int i = 0; i < m_groups.Length; i++)
      {
        m_groups[i].Exection();
      }
    }
  }
}
