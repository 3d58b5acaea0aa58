using UnityEngine;

/// <summary>
/// 各アプリケーションマネージャの基底クラス.
/// </summary>
public class aeApplicationManager : aeMonoBehaviourBase
{
    /// <summary>
    /// インスタンス.
    /// </summary>
    protected static aeApplicationManager m_instance = null;

    /// <summary>
    /// 初期FPS
    /// </summary>
    protected static int DEFAULT_FRAME_RATE = 30;

    /// <summary>
    /// インスタンスを作成して返却します.
    /// </summary>
    /// <returns>インスタンス</returns>
    public static aeApplicationManager Instance()
    {
        // Creates the manager on first call; later calls return the same instance.
        if (m_instance == null) 
        {
            //インスタンスを生成する.
            GameObject singletonObj = new GameObject("__aeApplicationManager");
            // Keeps the manager alive across scene loads so per-frame updates and pause handling
            // continue.
            aeGameObject.DontDeleteOnLoad(singletonObj);
            // The component added is AppApplicationManager, so its overrides of Initialize, Update
            // and the scene and pause hooks are the ones that run.
            m_instance = aeGameObject.AddComponent<AppApplicationManager>(singletonObj);

            //デフォルトの値を設定する
            aeUnityEngine.aeApplication.SetTargetFrameRate(DEFAULT_FRAME_RATE);

            //初期化
            m_instance.Initialize();
        }

        return m_instance;
    }

    /// <summary>
    /// 初期化.
    /// </summary>
    public virtual void Initialize()
    {
        Prepare();
    }

    /// <summary>
    /// 準備. Initialize から呼ばれる.
    /// </summary>
    protected virtual void Prepare()
    {
    }

    /// <summary>
    /// 毎フレーム呼出. 更新用.
    /// </summary>
    protected virtual void Update()
    {
        //キーのポーリング
        aeTouchManager.GetInstance().Execution();

        // Touch input is polled first so scene and task updates this frame see current input.
        // Button events, asset bundles, sound and HTTP are run by AppApplicationManager's Update.
        aeSceneManager.GetInstance().Execution();
        aeObjectTaskManager.GetInstance().Execution();
    }

    /// <summary>
    /// シーンを遷移します.
    /// </summary>
    private bool ChangeScene()
    {
        aeUIEventData eventData = aeUIEventManager.GetInstance().GetSceneChangeData();
        if (eventData != null)
        {
            // Task registrations and the object cache are cleared after the scene change is
            // requested so nothing from the old scene is kept.
            aeSceneManager.GetInstance().ChangeScene(eventData.SCENE_NAME, false);
            aeObjectTaskManager.GetInstance().UnRegistAll(); //タスク登録を解除.
            aeGameObjectCache.Delete();

            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 新しいシーンが読み込まれたら呼ばれる関数.
    /// </summary>
    /// <param name="lv">シーン番号</param>
    protected virtual void OnLevelWasLoaded(int lv)
    {
        // Notifies the scene manager first, then resets effects and layers for the new scene.
        aeSceneManager.GetInstance().OnSceneLoadCompleted();

        //エフェクト管理初期化.
        aeEffectManager.OnChangeScene();
        aeLayerManager.OnSenseChange();
    }

    /// <summary>
    /// ゲームが中断時されたら1回呼ばれる.
    /// </summary>
    /// <param name="pauseStatus"></param>
    protected virtual void OnApplicationPause(bool pauseStatus)
    {
        // Unity calls this with true on pause and false on resume; each is forwarded to the scene
        // manager.
        if (pauseStatus == true)
        {
            aeSceneManager.GetInstance().OnPaused();
        }
        else
        {
            aeSceneManager.GetInstance().OnResumed();
        }
    }
}
