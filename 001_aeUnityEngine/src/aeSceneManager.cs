/*
 * Lazily created singleton that holds one current scene object and starts Unity level loads.
 * RegistSceneClass sets the scene and starts it. ChangeScene ends and drops that scene, then loads
 * a level either at once or asynchronously. AddScene loads a level additively and leaves the scene
 * object alone. Both skip the load when the name equals the loaded level's name. m_load_completed
 * is set only by OnSceneLoadCompleted, and the async getters report on the last async load
 * started.
 */
using UnityEngine;

/// <summary>
/// シーン管理クラス
/// </summary>
public class aeSceneManager : aeBase
{
	private static aeSceneManager m_instance = null;
	private aeSceneBase m_now_scene = null;
	private AsyncOperation m_async_operation = null;
	private bool m_load_completed = false;

	/// <summary>
	/// インスタンスを取得する
	/// </summary>
	/// <returns>インスタンス</returns>
	public static aeSceneManager GetInstance()
	{
		if (m_instance == null)
		{
			m_instance = new aeSceneManager();
		}

		return m_instance;
	}

	/// <summary>
	/// プライベートコンストラクタ
	/// </summary>
	private aeSceneManager()
	{
		m_now_scene = null;
		m_async_operation = null;
	}

	/// <summary>
	/// ユーザ定義シーンクラスを登録する
	/// </summary>
	/// <param name="scene">シーンクラス</param>
	public void RegistSceneClass( aeSceneBase scene )
	{
		Regist( scene );
	}

	/// <summary>
	/// シーンクラスを登録する
	/// </summary>
	/// <param name="scene">シーンクラス</param>
	private void Regist( aeSceneBase scene)
	{
		// Any previous scene is replaced without EndExecution being called on it.
		m_now_scene = scene;

		m_now_scene.StartExecution();
	}

	/// <summary>
	/// 実行フレーム
	/// </summary>
	public void Execution()
	{
		if (m_now_scene != null)
		{
			m_now_scene.Execution();
		}
	}

	/// <summary>
	/// シーン遷移を行う
	/// </summary>
	public void ChangeScene( string name, bool sync)
	{
		string now = aeUnityEngine.aeApplication.GetLoadedLevelName(); 

		// If the name equals the level already loaded, nothing happens: the scene and the load
		// flag stay as they were.
		if( name != now )
		{
			if (m_now_scene != null)
			{
				m_now_scene.EndExecution();
				m_now_scene = null;
			}

			// After a change, Execution does nothing until a new scene is registered, and
			// HasSceneLoadCompleted is false until OnSceneLoadCompleted is called.
			m_load_completed = false;

			if( sync)
			{
				// Clearing this makes both async getters report -1 after a synchronous load.
				m_async_operation = null;
				aeUnityEngine.aeApplication.LoadLevel(name);
			}
			else
			{
				m_async_operation = aeUnityEngine.aeApplication.LoadLevelAsync(name);
			}
		}
	}

	/// <summary>
	/// シーンを加算する
	/// </summary>
	/// <param name="name">シーン名称</param>
	/// <param name="sync">同期するかどうか</param>
	public void AddScene( string name, bool sync)
	{
		string now = aeUnityEngine.aeApplication.GetLoadedLevelName(); 

		if( name != now )
		{
			// Unlike ChangeScene, this does not reset m_load_completed or touch the current scene.
			if( sync)
			{
				m_async_operation = null;
				aeUnityEngine.aeApplication.LoadLevelAdditive(name);
			}
			else
			{
				m_async_operation = aeUnityEngine.aeApplication.LoadLevelAdditiveAsync(name);
			}
		}
	}

	/// <summary>
	/// シーンロード完了を伝える
	/// </summary>
	public void OnSceneLoadCompleted()
	{
		m_load_completed = true;
	}

	/// <summary>
	/// アプリケーション中断フレーム
	/// </summary>
	public void OnPaused()
	{
		if (m_now_scene == null)
		{
			return;
		}

		m_now_scene.OnPaused();
	}

	/// <summary>
	/// フォーカス開始フレーム
	/// </summary>
	public void OnResumed()
	{
		if (m_now_scene == null)
		{
			return;
		}

		m_now_scene.OnResumed();
	}

	/// <summary>
	/// シーンロードが完了したかどうかを取得する
	/// </summary>
	/// <returns></returns>
	public bool HasSceneLoadCompleted()
	{
		return m_load_completed;
	}

	/// <summary>
	/// 非同期シーン読み込み完了状態
	/// </summary>
	/// <returns>-1:非同期シーン読み込みしていない 0:まだ完了していない 1:完了した</returns>
	public int GetAsyncLoadCompleted()
	{
		if (m_async_operation == null)
		{
			return -1;
		}

		if( m_async_operation.isDone)
		{
			return 1;
		}

		return 0;
	}

	/// <summary>
	/// 非同期シーン読み込み進捗状態
	/// </summary>
	/// <returns>-1:非同期シーン読み込みしていない それ以外:0.0～1.0</returns>
	public float GetAsyncLoadProgress()
	{
		if (m_async_operation == null)
		{
			return -1.0f;
		}

		// Reads Unity's AsyncOperation.progress for the last async load started.
		return m_async_operation.progress;
	}


}
