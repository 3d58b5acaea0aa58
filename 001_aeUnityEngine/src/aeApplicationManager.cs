/*
 * Creates one persistent manager object on first request, sets the frame rate and runs the
 * overridable Prepare hook through Initialize. Once attached, it drives the touch, scene and task
 * managers each frame in that order, so input is processed before scene and task logic. It also
 * forwards Unity's background and foreground pause events to the scene manager.
 */
using UnityEngine;


public class aeApplicationManager : aeMonoBehaviourBase
{
    /// <summary>
    /// デフォルトフレームレート
    /// </summary>
    protected static int DEFAULT_FRAME_RATE = 30;


    /// <summary>
    /// ゲームオブジェクトインスタンス
    /// </summary>
    protected static aeApplicationManager m_instance;

	/// <summary>
	/// インスタンスの取得
	/// </summary>
	/// <returns>The instance.</returns>
	public static aeApplicationManager Instance()
	{
        // インスタンスが登録されていなければ作る。
		if (m_instance == null)
		{
			// The object is kept across scene loads, so this single manager outlives every scene
			// change.
			GameObject obj = new GameObject("__aeApplicationManager");
			aeGameObject.DontDeleteOnLoad(obj);


            // The instance is stored before Initialize runs, so a Prepare override that calls
            // Instance() gets this object instead of creating a second one.
            m_instance = aeGameObject.AddComponent<aeApplicationManager>(obj);

            // フレームレートの設定
            aeUnityEngine.aeApplication.SetTargetFrameRate(DEFAULT_FRAME_RATE);

            // 初期化
            m_instance.Initialize();
		}

		return m_instance;
	}

    /// <summary>
    /// 初期化
    /// </summary>
    public virtual void Initialize()
    {
        // 準備
        Prepare();

    }

    /// <summary>
    /// フレーム更新イベント
    /// </summary>
    protected virtual void Update()
    {
        // タッチマネージャの実行
        aeTouchManager.GetInstance().Execution();

        // シーンマネージャの実行
        aeSceneManager.GetInstance().Execution();

        // タスクマネージャの実行
        aeObjectTaskManager.GetInstance().Execution();
    }

    /// <summary>
    /// シーンの変更
    /// </summary>
    /// <returns></returns>
    private bool ChangeScene()
    {
        // A null result means no scene was requested; otherwise the scene is switched, all tasks
        // are unregistered and the object cache is cleared, in that order.
        aeUIEventData data = aeUIEventManager.GetInstance().GetSceneChangeData();
        // シーンの要求があったか
        if (data != null)
        {
            // シーンの変更
            aeSceneManager.GetInstance().ChangeScene(data.SCENE_NAME, false);

            // タスクの全解除
            aeObjectTaskManager.GetInstance().UnRegistAll();

            // キャッシュの削除
            aeGameObjectCache.Delete();

            // True tells the caller that a scene change was started.
            return true;
        }
                
        return false;
    }

    /// <summary>
    /// 準備
    /// </summary>
    protected virtual void Prepare()
    {
    }

    /// <summary>
    /// シーンが読み込み終了通知
    /// </summary>
    /// <param name="lv"></param>
    protected virtual void OnLevelWasLoaded(int lv)
	{
	}

    /// <summary>
    /// ポーズメソッド
    /// バックグランド/フォアグランド遷移時に呼び出される
    /// </summary>
    /// <param name="pauseStatus"></param>
    protected virtual void OnApplicationPause(bool pauseStatus)
    {
        // Unity passes true when the application goes to the background and false when it returns.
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
