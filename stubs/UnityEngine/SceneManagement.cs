// Stands in for the Unity engine's API: UnityEngine.SceneManagement (scenes the Player registers with
// EngineLoop.RegisterScene, loaded by name at the end of the frame).
using System;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public class SceneManager
	{
		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
		public static void LoadScene(string sceneName, LoadSceneMode mode) { EngineLoop.RequestLoad(sceneName, mode == LoadSceneMode.Additive); }
		public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return EngineLoop.RequestLoad(sceneName, mode == LoadSceneMode.Additive); }
	}
}
