// Stands in for the Unity engine's API: the player loop (frame loop), coroutines and yield instructions.
//
// Entry points for the Player and the tests (class UnityEngine.EngineLoop):
//   EngineLoop.RegisterScene(name, build)  registers a scene: build() makes its root objects
//                                          (scene index = registration order).
//   SceneManager.LoadScene(name) / Application.LoadLevel(name)  load a registered scene (at the end of
//                                          the frame; EngineLoop.LoadSceneNow(name) loads at once).
//   EngineLoop.RunFrame()                  one frame: Start of new behaviours, Update, coroutines,
//                                          LateUpdate, end-of-frame coroutines, destroy queue, scene
//                                          loads, then Time advances by one step (1/targetFrameRate,
//                                          1/30 s when unset).
//   EngineLoop.Run(frames)                 runs frames until Application.Quit; returns frames run.
//   EngineLoop.PaceToRealTime              true: each frame lasts its time step in real time.
//   EngineLoop.SendApplicationPause(bool)  calls OnApplicationPause on every active behaviour.
//   EngineLoop.Reset()                     drops every object, scene, coroutine and the clock (tests).
//   EngineLoop.PersistentDataPath          folder of Application.persistentDataPath (default: env
//                                          UNITY_PERSISTENT_DATA_PATH, else <temp>/unity-player/persistent).
//   EngineLoop.ResourcesPath               folder Resources.Load reads (default: env UNITY_RESOURCES_PATH,
//                                          else ./Resources).
//   Application.RegisterLogCallback(cb)    sees every Debug.Log* line (the engine's own hook).
//   Input.SetTouches(touches...), Input.SetMouse(button, pressed, pos), Input.SetKeyDown/SetKeyUp(key, on)
//                                          feed input for tests (nothing is pressed otherwise).
// An exception thrown by a script is logged with Debug.LogException and the loop goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction
	{
		/// True while a coroutine that yielded this must keep waiting.
		internal virtual bool KeepWaiting { get { return false; } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Root;
		internal Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal bool m_Done;
		internal int m_ResumeFrame;
		internal float m_ResumeTime;
		internal bool m_EndOfFrame;
		internal object m_WaitOn;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			m_Owner = owner;
			m_Root = routine;
			m_Stack.Push(routine);
		}

		internal override bool KeepWaiting { get { return !m_Done; } }

		internal void Stop()
		{
			m_Done = true;
			m_Stack.Clear();
			m_Owner.m_Coroutines.Remove(this);
		}

		internal bool Ready(bool endOfFrame)
		{
			if (m_Done) return false;
			if (m_EndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (Time.frameCount < m_ResumeFrame) return false;
			if (Time.time < m_ResumeTime) return false;
			if (m_WaitOn != null)
			{
				YieldInstruction yi = m_WaitOn as YieldInstruction;
				if (yi != null && yi.KeepWaiting) return false;
				WWW www = m_WaitOn as WWW;
				if (www != null && !www.isDone) return false;
			}
			return true;
		}

		/// Runs the coroutine until its next yield.
		internal void Step()
		{
			m_EndOfFrame = false;
			m_WaitOn = null;
			m_ResumeTime = 0f;
			m_ResumeFrame = 0;
			while (!m_Done)
			{
				if (m_Stack.Count == 0) { Stop(); return; }
				IEnumerator top = m_Stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e)
				{
					Debug.LogException(e);
					Stop();
					return;
				}
				if (m_Done) return;
				if (!more) { m_Stack.Pop(); continue; }
				object current = top.Current;
				if (current is IEnumerator) { m_Stack.Push((IEnumerator)current); continue; }
				Coroutine nested = current as Coroutine;
				if (nested != null)
				{
					if (nested.m_Done) continue;
					m_WaitOn = nested;
					return;
				}
				WaitForSeconds wfs = current as WaitForSeconds;
				if (wfs != null) { m_ResumeTime = Time.time + wfs.m_Seconds; m_ResumeFrame = Time.frameCount + 1; return; }
				if (current is WaitForEndOfFrame) { m_EndOfFrame = true; return; }
				if (current is YieldInstruction || current is WWW)
				{
					m_WaitOn = current;
					m_ResumeFrame = Time.frameCount + 1;
					return;
				}
				// null, a number or anything else: the next frame
				m_ResumeFrame = Time.frameCount + 1;
				return;
			}
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	/// The frame loop: plays the engine's part for the Player and the tests (entry points above).
	public static class EngineLoop
	{
		internal static List<GameObject> s_GameObjects = new List<GameObject>();
		internal static List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> s_Coroutines = new List<Coroutine>();
		static List<KeyValuePair<Object, float>> s_DestroyQueue = new List<KeyValuePair<Object, float>>();
		static Dictionary<Type, Dictionary<string, MethodInfo>> s_Messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		static List<string> s_SceneNames = new List<string>();
		static Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
		static List<KeyValuePair<string, AsyncOperation>> s_PendingLoads = new List<KeyValuePair<string, AsyncOperation>>();
		static List<bool> s_PendingAdditive = new List<bool>();
		internal static string s_LoadedScene = "";
		internal static int s_LoadedSceneIndex = -1;
		internal static bool s_QuitRequested;

		static string s_PersistentDataPath;
		static string s_ResourcesPath;

		/// Folder of Application.persistentDataPath (temporaryCachePath is its sibling "cache").
		public static string PersistentDataPath
		{
			get
			{
				if (s_PersistentDataPath == null)
				{
					string env = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
					s_PersistentDataPath = !string.IsNullOrEmpty(env) ? env : System.IO.Path.Combine(System.IO.Path.GetTempPath(), "unity-player", "persistent");
				}
				System.IO.Directory.CreateDirectory(s_PersistentDataPath);
				return s_PersistentDataPath;
			}
			set { s_PersistentDataPath = value; }
		}

		/// Folder that Resources.Load reads.
		public static string ResourcesPath
		{
			get
			{
				if (s_ResourcesPath == null)
				{
					string env = Environment.GetEnvironmentVariable("UNITY_RESOURCES_PATH");
					s_ResourcesPath = !string.IsNullOrEmpty(env) ? env : System.IO.Path.Combine(Environment.CurrentDirectory, "Resources");
				}
				return s_ResourcesPath;
			}
			set { s_ResourcesPath = value; }
		}

		/// Registers a scene by name; build makes its root objects when it loads.
		public static void RegisterScene(string name, Action build)
		{
			if (!s_Scenes.ContainsKey(name)) s_SceneNames.Add(name);
			s_Scenes[name] = build;
		}

		internal static bool HasScene(string name) { return name != null && s_Scenes.ContainsKey(name); }
		internal static int SceneCount { get { return s_SceneNames.Count; } }
		internal static string SceneName(int index) { return index >= 0 && index < s_SceneNames.Count ? s_SceneNames[index] : null; }
		internal static int SceneIndex(string name) { return s_SceneNames.IndexOf(name); }

		internal static AsyncOperation RequestLoad(string name, bool additive)
		{
			AsyncOperation op = new AsyncOperation();
			if (!HasScene(name))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				op.m_Done = true;
				return op;
			}
			s_PendingLoads.Add(new KeyValuePair<string, AsyncOperation>(name, op));
			s_PendingAdditive.Add(additive);
			return op;
		}

		/// Loads a registered scene at once: drops the old scene's objects (not the DontDestroyOnLoad
		/// ones) unless additive, builds the new one, then calls OnLevelWasLoaded (not for the first
		/// scene the player starts with, as the engine does).
		public static void LoadSceneNow(string name, bool additive = false)
		{
			Action build;
			if (!s_Scenes.TryGetValue(name, out build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			bool starting = s_LoadedSceneIndex < 0;
			if (!additive)
			{
				foreach (GameObject go in s_GameObjects.ToArray())
					if (!go.m_Destroyed && go.transform.m_Parent == null && !go.m_DontDestroyOnLoad) DestroyNow(go);
				s_LoadedScene = name;
				s_LoadedSceneIndex = SceneIndex(name);
				Time.s_LevelLoadTime = Time.time;
			}
			try { build(); }
			catch (Exception e) { Debug.LogException(e); }
			if (!additive && !starting)
			{
				int level = s_LoadedSceneIndex;
				foreach (MonoBehaviour mb in s_Behaviours.ToArray())
					if (!mb.m_Destroyed && mb.isActiveAndEnabled) CallMessage(mb, "OnLevelWasLoaded", level);
			}
		}

		internal static void Register(GameObject go, bool tree)
		{
			s_GameObjects.Add(go);
			if (!tree) return;
			foreach (Component c in go.m_Components)
				if (c is MonoBehaviour) s_Behaviours.Add((MonoBehaviour)c);
			foreach (Transform child in go.transform.m_Children) Register(child.gameObject, true);
		}

		/// When true, each frame lasts at least its time step in real time (as a device paces it);
		/// when false (the default) frames run back to back.
		public static bool PaceToRealTime;

		/// One frame of the engine.
		public static void RunFrame()
		{
			System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
			float step = Time.FrameStep;
			Time.BeginFrame();
			CallStarts();
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (mb.m_Started && !mb.m_Destroyed && mb.isActiveAndEnabled) CallMessage(mb, "Update");
			RunCoroutines(false);
			CallStarts();
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (mb.m_Started && !mb.m_Destroyed && mb.isActiveAndEnabled) CallMessage(mb, "LateUpdate");
			RunCoroutines(true);
			ProcessDestroyQueue();
			ProcessLoads();
			Time.EndFrame();
			if (PaceToRealTime)
			{
				double left = step - clock.Elapsed.TotalSeconds;
				if (left > 0) System.Threading.Thread.Sleep(TimeSpan.FromSeconds(left));
			}
		}

		/// Runs frames until Application.Quit is called or frames have run; returns the frames run.
		public static int Run(int frames)
		{
			int n = 0;
			while (n < frames && !s_QuitRequested)
			{
				RunFrame();
				n++;
			}
			return n;
		}

		/// Calls OnApplicationPause(paused) on every active, enabled behaviour.
		public static void SendApplicationPause(bool paused)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (!mb.m_Destroyed && mb.isActiveAndEnabled) CallMessage(mb, "OnApplicationPause", paused);
		}

		/// Drops every object, scene, pending load, coroutine and resets the clock (for tests).
		public static void Reset()
		{
			foreach (GameObject go in s_GameObjects.ToArray())
				if (!go.m_Destroyed && go.transform.m_Parent == null) DestroyNow(go);
			s_GameObjects.Clear();
			s_Behaviours.Clear();
			s_Coroutines.Clear();
			s_DestroyQueue.Clear();
			s_Scenes.Clear();
			s_SceneNames.Clear();
			s_PendingLoads.Clear();
			s_PendingAdditive.Clear();
			s_LoadedScene = "";
			s_LoadedSceneIndex = -1;
			s_QuitRequested = false;
			Time.Reset();
			Application.targetFrameRate = -1;
			Input.ClearTouches();
		}

		static void CallStarts()
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
			{
				if (mb.m_Started || mb.m_Destroyed || !mb.m_Awoken || !mb.isActiveAndEnabled) continue;
				mb.m_Started = true;
				CallMessage(mb, "Start");
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in s_Coroutines.ToArray())
			{
				if (c.m_Done || c.m_Owner.m_Destroyed) { c.m_Done = true; s_Coroutines.Remove(c); continue; }
				if (!c.m_Owner.m_GameObject.activeInHierarchy) continue;
				if (c.Ready(endOfFrame)) c.Step();
				if (c.m_Done) s_Coroutines.Remove(c);
			}
		}

		internal static void QueueDestroy(Object obj, float t)
		{
			s_DestroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		static void ProcessDestroyQueue()
		{
			float now = Time.time;
			List<KeyValuePair<Object, float>> due = new List<KeyValuePair<Object, float>>();
			foreach (KeyValuePair<Object, float> p in s_DestroyQueue)
				if (p.Value <= now) due.Add(p);
			foreach (KeyValuePair<Object, float> p in due)
			{
				s_DestroyQueue.Remove(p);
				DestroyNow(p.Key);
			}
		}

		static void ProcessLoads()
		{
			while (s_PendingLoads.Count > 0)
			{
				KeyValuePair<string, AsyncOperation> load = s_PendingLoads[0];
				bool additive = s_PendingAdditive[0];
				s_PendingLoads.RemoveAt(0);
				s_PendingAdditive.RemoveAt(0);
				LoadSceneNow(load.Key, additive);
				load.Value.m_Done = true;
			}
		}

		/// Destroys at once: OnDisable and OnDestroy of the behaviours, the children with their parent.
		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.m_Destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				DestroyTree(go);
				go.transform.SetParentInternal(null);
				return;
			}
			Component comp = obj as Component;
			if (comp != null)
			{
				if (comp is Transform) { Debug.LogError("Can't destroy Transform component of '" + comp.name + "'."); return; }
				MonoBehaviour mb = comp as MonoBehaviour;
				if (mb != null) DestroyBehaviour(mb);
				comp.m_Destroyed = true;
				if (comp.m_GameObject != null) comp.m_GameObject.m_Components.Remove(comp);
				return;
			}
			obj.m_Destroyed = true;
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.m_Destroyed) DestroyBehaviour(mb);
			}
			foreach (Transform child in go.transform.m_Children.ToArray())
				if (!child.m_Destroyed) DestroyTree(child.gameObject);
			foreach (Component c in go.m_Components) c.m_Destroyed = true;
			go.m_Destroyed = true;
			s_GameObjects.Remove(go);
		}

		static void DestroyBehaviour(MonoBehaviour mb)
		{
			mb.Deactivate(true);
			if (mb.m_Awoken) CallMessage(mb, "OnDestroy");
			mb.m_Destroyed = true;
			s_Behaviours.Remove(mb);
		}

		internal static void RequestQuit()
		{
			if (s_QuitRequested) return;
			s_QuitRequested = true;
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (!mb.m_Destroyed && mb.isActiveAndEnabled) CallMessage(mb, "OnApplicationQuit");
		}

		/// Calls the message a behaviour declares under this name (any access level, inherited too);
		/// an IEnumerator result runs as a coroutine; an exception is logged and swallowed.
		internal static void CallMessage(MonoBehaviour mb, string name, params object[] args)
		{
			MethodInfo m = FindMessage(mb.GetType(), name);
			if (m == null) return;
			try
			{
				object[] callArgs = m.GetParameters().Length == 0 ? null : args;
				if (callArgs != null && callArgs.Length != m.GetParameters().Length) return;
				object result = m.Invoke(mb, callArgs);
				IEnumerator routine = result as IEnumerator;
				if (routine != null && !mb.m_Destroyed) mb.StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
		}

		static MethodInfo FindMessage(Type type, string name)
		{
			Dictionary<string, MethodInfo> byName;
			if (!s_Messages.TryGetValue(type, out byName))
			{
				byName = new Dictionary<string, MethodInfo>();
				s_Messages[type] = byName;
			}
			MethodInfo found;
			if (byName.TryGetValue(name, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition || m.GetParameters().Length > 1) continue;
					found = m;
					break;
				}
				if (found != null) break;
			}
			byName[name] = found;
			return found;
		}

		internal static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name, false);
				if (t != null) return t;
				try
				{
					foreach (Type x in a.GetTypes())
						if (x.Name == name) return x;
				}
				catch (ReflectionTypeLoadException) { }
			}
			return null;
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool m_Done;
		int m_Priority;
		public bool isDone { get { return m_Done; } }
		public float progress { get { return m_Done ? 1f : 0f; } }
		public int priority { get { return m_Priority; } set { m_Priority = value; } }
		internal override bool KeepWaiting { get { return !m_Done; } }
	}
}
