// Stands in for the Unity engine's API: Application, Time, Screen, SystemInfo, Debug, Resources,
// Input/Touch, Caching, TouchScreenKeyboard, TextAsset and the enums they use.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }
	public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown }
	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }
	public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }
	public enum UserAuthorization { WebCam = 1, Microphone = 2 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum DeviceType { Unknown, Handheld, Console, Desktop }
	public enum NPOTSupport { None, Restricted, Full }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32 }

	public sealed class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		internal static LogCallback s_LogCallback;
		internal static LogCallback s_LogCallbackThreaded;
		static int s_TargetFrameRate = -1;
		static bool s_RunInBackground;
		static ThreadPriority s_BackgroundLoadingPriority = ThreadPriority.BelowNormal;

		/// <summary>
		/// Fixed at LinuxPlayer in this stub, whatever machine runs it; Unity reports the platform
		/// the player actually runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static bool isWebPlayer { get { return false; } }
		public static bool isLoadingLevel { get { return false; } }
		public static string unityVersion { get { return "5.6.0f3"; } }
		public static string absoluteURL { get { return ""; } }
		public static string srcValue { get { return ""; } }
		public static int streamedBytes { get { return 0; } }
		public static string webSecurityHostUrl { get { return ""; } }
		public static bool webSecurityEnabled { get { return false; } }
		/// No genuineness check is available to a stand-in, and none is passed.
		public static bool genuineCheckAvailable { get { return false; } }
		public static bool genuine { get { return false; } }
		/// <summary>
		/// Fixed at Japanese in this stub, where Unity reports the device's language setting.
		/// </summary>
		public static SystemLanguage systemLanguage { get { return SystemLanguage.Japanese; } }
		/// <summary>
		/// Always reports a local network connection here; Unity reports the device's current
		/// connection.
		/// </summary>
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static int targetFrameRate { get { return s_TargetFrameRate; } set { s_TargetFrameRate = value; } }
		public static bool runInBackground { get { return s_RunInBackground; } set { s_RunInBackground = value; } }
		public static ThreadPriority backgroundLoadingPriority { get { return s_BackgroundLoadingPriority; } set { s_BackgroundLoadingPriority = value; } }

		public static string persistentDataPath { get { return EngineLoop.PersistentDataPath; } }
		public static string temporaryCachePath
		{
			get
			{
				string path = Path.Combine(Path.GetDirectoryName(EngineLoop.PersistentDataPath.TrimEnd('/', '\\')) ?? EngineLoop.PersistentDataPath, "cache");
				Directory.CreateDirectory(path);
				return path;
			}
		}
		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
		public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }

		public static int loadedLevel { get { return EngineLoop.s_LoadedSceneIndex; } }
		public static string loadedLevelName { get { return EngineLoop.s_LoadedScene; } }
		public static int levelCount { get { return EngineLoop.SceneCount; } }

		public static void Quit() { EngineLoop.RequestQuit(); }
		public static void CancelQuit() { EngineLoop.s_QuitRequested = false; }
		/// <summary>
		/// Only writes the address to the log; Unity opens it in the system browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("[Application.OpenURL] " + url); }
		public static void CaptureScreenshot(string filename) { }
		public static void CaptureScreenshot(string filename, int superSize) { }
		public static void ExternalCall(string functionName, params object[] args) { }
		public static void ExternalEval(string script) { }
		public static bool HasProLicense() { return false; }
		public static bool HasUserAuthorization(UserAuthorization mode) { return false; }
		/// <summary>
		/// Finishes at once without asking anything, and HasUserAuthorization stays false
		/// afterwards; Unity asks the user.
		/// </summary>
		public static AsyncOperation RequestUserAuthorization(UserAuthorization mode) { AsyncOperation op = new AsyncOperation(); op.m_Done = true; return op; }
		public static bool CanStreamedLevelBeLoaded(int levelIndex) { return EngineLoop.SceneName(levelIndex) != null; }
		public static bool CanStreamedLevelBeLoaded(string levelName) { return EngineLoop.HasScene(levelName); }
		public static float GetStreamProgressForLevel(int levelIndex) { return CanStreamedLevelBeLoaded(levelIndex) ? 1f : 0f; }
		public static float GetStreamProgressForLevel(string levelName) { return CanStreamedLevelBeLoaded(levelName) ? 1f : 0f; }

		public static void LoadLevel(int index) { EngineLoop.RequestLoad(EngineLoop.SceneName(index), false); }
		public static void LoadLevel(string name) { EngineLoop.RequestLoad(name, false); }
		public static AsyncOperation LoadLevelAsync(int index) { return EngineLoop.RequestLoad(EngineLoop.SceneName(index), false); }
		public static AsyncOperation LoadLevelAsync(string levelName) { return EngineLoop.RequestLoad(levelName, false); }
		public static void LoadLevelAdditive(int index) { EngineLoop.RequestLoad(EngineLoop.SceneName(index), true); }
		public static void LoadLevelAdditive(string name) { EngineLoop.RequestLoad(name, true); }
		public static AsyncOperation LoadLevelAdditiveAsync(int index) { return EngineLoop.RequestLoad(EngineLoop.SceneName(index), true); }
		public static AsyncOperation LoadLevelAdditiveAsync(string levelName) { return EngineLoop.RequestLoad(levelName, true); }

		public static void RegisterLogCallback(LogCallback handler) { s_LogCallback = handler; }
		public static void RegisterLogCallbackThreaded(LogCallback handler) { s_LogCallbackThreaded = handler; }
	}

	public sealed class Time
	{
		static float s_Time;
		static float s_DeltaTime = 1f / 30f;
		static float s_TimeScale = 1f;
		static float s_FixedDeltaTime = 0.02f;
		static float s_MaximumDeltaTime = 0.3333333f;
		static int s_CaptureFramerate;
		static int s_FrameCount;
		internal static float s_LevelLoadTime;
		static Stopwatch s_Clock = Stopwatch.StartNew();

		public static float time { get { return s_Time; } }
		public static float deltaTime { get { return s_DeltaTime; } }
		/// <summary>
		/// No smoothing in this stub: it equals deltaTime, where Unity averages recent frame times.
		/// </summary>
		public static float smoothDeltaTime { get { return s_DeltaTime; } }
		/// <summary>
		/// Same as time here; Unity advances fixedTime in fixedDeltaTime steps.
		/// </summary>
		public static float fixedTime { get { return s_Time; } }
		public static float timeSinceLevelLoad { get { return s_Time - s_LevelLoadTime; } }
		public static float realtimeSinceStartup { get { return (float)s_Clock.Elapsed.TotalSeconds; } }
		public static int frameCount { get { return s_FrameCount; } }
		public static int renderedFrameCount { get { return s_FrameCount; } }
		public static float timeScale { get { return s_TimeScale; } set { s_TimeScale = value; } }
		public static float fixedDeltaTime { get { return s_FixedDeltaTime; } set { s_FixedDeltaTime = value; } }
		public static float maximumDeltaTime { get { return s_MaximumDeltaTime; } set { s_MaximumDeltaTime = value; } }
		public static int captureFramerate { get { return s_CaptureFramerate; } set { s_CaptureFramerate = value; } }

		/// The step one frame advances the clock: 1/captureFramerate, else 1/targetFrameRate, else 1/30 s.
		internal static float FrameStep
		{
			get
			{
				if (s_CaptureFramerate > 0) return 1f / s_CaptureFramerate;
				int rate = Application.targetFrameRate;
				return rate > 0 ? 1f / rate : 1f / 30f;
			}
		}

		/// <summary>
		/// deltaTime is a fixed step, not the measured frame time as in Unity: with targetFrameRate
		/// 60 and timeScale 1 it is 1/60, about 0.0167 s.
		/// </summary>
		internal static void BeginFrame()
		{
			s_DeltaTime = Math.Min(FrameStep, s_MaximumDeltaTime) * s_TimeScale;
		}

		internal static void EndFrame()
		{
			// time also runs by that fixed step rather than the wall clock; a step above
			// maximumDeltaTime is cut to it, so targetFrameRate 2 gives 0.3333 s a frame, not 0.5.
			s_Time += Math.Min(FrameStep, s_MaximumDeltaTime) * s_TimeScale;
			s_FrameCount++;
		}

		internal static void Reset()
		{
			s_Time = 0f; s_DeltaTime = 1f / 30f; s_FrameCount = 0; s_LevelLoadTime = 0f; s_TimeScale = 1f;
		}
	}

	public sealed class Screen
	{
		static bool s_AutoLandscapeLeft = true, s_AutoLandscapeRight = true, s_AutoPortrait = true, s_AutoPortraitUpsideDown = true;
		static bool s_FullScreen = true, s_LockCursor, s_ShowCursor = true;
		static ScreenOrientation s_Orientation = ScreenOrientation.Portrait;
		static int s_SleepTimeout = -2;
		static int s_Width = 640, s_Height = 1136;

		public static int width { get { return s_Width; } }
		public static int height { get { return s_Height; } }
		/// <summary>
		/// A fixed value here; Unity reads the device's screen density.
		/// </summary>
		public static float dpi { get { return 326f; } }
		public static Resolution currentResolution { get { Resolution r = new Resolution(); r.width = s_Width; r.height = s_Height; r.refreshRate = 60; return r; } }
		public static Resolution[] resolutions { get { return new Resolution[] { currentResolution }; } }
		public static bool autorotateToLandscapeLeft { get { return s_AutoLandscapeLeft; } set { s_AutoLandscapeLeft = value; } }
		public static bool autorotateToLandscapeRight { get { return s_AutoLandscapeRight; } set { s_AutoLandscapeRight = value; } }
		public static bool autorotateToPortrait { get { return s_AutoPortrait; } set { s_AutoPortrait = value; } }
		public static bool autorotateToPortraitUpsideDown { get { return s_AutoPortraitUpsideDown; } set { s_AutoPortraitUpsideDown = value; } }
		public static bool fullScreen { get { return s_FullScreen; } set { s_FullScreen = value; } }
		public static bool lockCursor { get { return s_LockCursor; } set { s_LockCursor = value; } }
		public static bool showCursor { get { return s_ShowCursor; } set { s_ShowCursor = value; } }
		public static ScreenOrientation orientation { get { return s_Orientation; } set { s_Orientation = value; } }
		public static int sleepTimeout { get { return s_SleepTimeout; } set { s_SleepTimeout = value; } }
		public static void SetResolution(int width, int height, bool fullscreen) { SetResolution(width, height, fullscreen, 0); }
		/// <summary>
		/// preferredRefreshRate is ignored; currentResolution keeps reporting 60 Hz.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate) { s_Width = width; s_Height = height; s_FullScreen = fullscreen; }
	}

	public sealed class SystemInfo
	{
		/// <summary>
		/// Fixed values in this stub, not read from the hardware as Unity does; only
		/// operatingSystem and processorCount come from the running .NET environment.
		/// </summary>
		public static string deviceModel { get { return "Stand-in Device"; } }
		public static string deviceName { get { return "stand-in"; } }
		public static DeviceType deviceType { get { return DeviceType.Handheld; } }
		public static string deviceUniqueIdentifier { get { return "00000000000000000000000000000000"; } }
		public static int graphicsDeviceID { get { return 0; } }
		public static string graphicsDeviceName { get { return "Null Device"; } }
		public static string graphicsDeviceVendor { get { return "Null"; } }
		public static int graphicsDeviceVendorID { get { return 0; } }
		public static string graphicsDeviceVersion { get { return "NULL 1.0 [1.0]"; } }
		public static int graphicsMemorySize { get { return 512; } }
		public static int graphicsPixelFillrate { get { return -1; } }
		public static int graphicsShaderLevel { get { return 30; } }
		public static int maxTextureSize { get { return 4096; } }
		public static NPOTSupport npotSupport { get { return NPOTSupport.Full; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
		public static int processorCount { get { return Environment.ProcessorCount; } }
		public static string processorType { get { return "stand-in"; } }
		public static int supportedRenderTargetCount { get { return 1; } }
		public static bool supports3DTextures { get { return false; } }
		public static bool supportsAccelerometer { get { return false; } }
		public static bool supportsComputeShaders { get { return false; } }
		public static bool supportsGyroscope { get { return false; } }
		public static bool supportsImageEffects { get { return false; } }
		public static bool supportsInstancing { get { return false; } }
		public static bool supportsLocationService { get { return false; } }
		public static bool supportsRenderTextures { get { return false; } }
		public static bool supportsRenderToCubemap { get { return false; } }
		public static bool supportsShadows { get { return false; } }
		public static int supportsStencil { get { return 0; } }
		public static bool supportsVertexPrograms { get { return true; } }
		public static bool supportsVibration { get { return false; } }
		public static int systemMemorySize { get { return 2048; } }
		/// <summary>
		/// Always false here, whatever the format.
		/// </summary>
		public static bool SupportsRenderTextureFormat(RenderTextureFormat format) { return false; }
	}

	public sealed class Debug
	{
		public static void Log(object message) { Write(message, LogType.Log); }
		public static void LogError(object message) { Write(message, LogType.Error); }
		public static void LogException(Exception exception) { Write(exception, LogType.Exception); }
		public static void Assert(bool condition) { if (!condition) Write("Assertion failed", LogType.Assert); }

		static void Write(object message, LogType type)
		{
			string text = message == null ? "Null" : message.ToString();
			// Only an exception carries a stack trace here; other messages reach the callbacks
			// with an empty one, where Unity passes the calling stack.
			string stack = "";
			Exception e = message as Exception;
			if (e != null) { text = e.GetType().Name + ": " + e.Message; stack = e.StackTrace ?? ""; }
			if (type == LogType.Log) Console.WriteLine(text);
			else Console.WriteLine(type + ": " + text + (stack.Length > 0 ? "\n" + stack : ""));
			Application.LogCallback cb = Application.s_LogCallback;
			if (cb != null) cb(text, stack, type);
			cb = Application.s_LogCallbackThreaded;
			if (cb != null) cb(text, stack, type);
		}
	}

	public sealed class Resources
	{
		/// Reads path (without extension) under EngineLoop.ResourcesPath; null when no file holds it
		/// (a prefab that no file holds stays null, as the engine does).
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (string.IsNullOrEmpty(path)) return null;
			string dir = Path.Combine(EngineLoop.ResourcesPath, Path.GetDirectoryName(path) ?? "");
			if (!Directory.Exists(dir)) return null;
			string file = null;
			foreach (string f in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
			{
				if (f.EndsWith(".meta")) continue;
				file = f;
				break;
			}
			if (file == null) return null;
			string ext = Path.GetExtension(file).ToLowerInvariant();
			Object result = null;
			// An image gives a blank 2x2 texture: its pixels are not read from the file, unlike
			// Unity.
			if (ext == ".png" || ext == ".jpg" || ext == ".jpeg")
			{
				if (systemTypeInstance.IsAssignableFrom(typeof(Texture2D))) result = new Texture2D(2, 2);
			}
			else if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
			{
				result = new TextAsset(File.ReadAllBytes(file));
			}
			if (result != null) result.name = Path.GetFileNameWithoutExtension(file);
			return result;
		}
		/// <summary>
		/// Reports finished at once and unloads nothing.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { AsyncOperation op = new AsyncOperation(); op.m_Done = true; return op; }
		public static void UnloadAsset(Object assetToUnload) { }
		/// The engine's built-in assets are not here: a material is a blank one, anything else is null.
		public static Object GetBuiltinResource(Type type, string path)
		{
			if (type == typeof(Material)) { Material m = new Material(Shader.Find("Sprites/Default")); m.name = System.IO.Path.GetFileNameWithoutExtension(path); return m; }
			return null;
		}
		public static T GetBuiltinResource<T>(string path) where T : Object { return (T)GetBuiltinResource(typeof(T), path); }
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public struct Gyroscope
	{
	}

	public sealed class Input
	{
		static List<Touch> s_Touches = new List<Touch>();
		static bool s_MultiTouchEnabled = true;
		static HashSet<KeyCode> s_KeysUp = new HashSet<KeyCode>();
		static HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
		static bool[] s_MouseButtons = new bool[3];
		static Vector3 s_MousePosition;

		public static int touchCount { get { return s_Touches.Count; } }
		public static Touch[] touches { get { return s_Touches.ToArray(); } }
		public static Touch GetTouch(int index) { return s_Touches[index]; }
		public static bool multiTouchEnabled { get { return s_MultiTouchEnabled; } set { s_MultiTouchEnabled = value; } }
		public static Vector3 mousePosition { get { return s_MousePosition; } }
		public static bool GetMouseButton(int button) { return button >= 0 && button < s_MouseButtons.Length && s_MouseButtons[button]; }
		public static bool GetKeyUp(KeyCode key) { return s_KeysUp.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_KeysDown.Contains(key); }
		public static Gyroscope gyro { get { return new Gyroscope(); } }

		/// For tests: the touches the next frames report (nothing is pressed until a test feeds it).
		public static void SetTouches(params Touch[] touches) { s_Touches.Clear(); s_Touches.AddRange(touches); }
		/// For tests: the mouse button state and position.
		public static void SetMouse(int button, bool pressed, Vector3 position) { s_MouseButtons[button] = pressed; s_MousePosition = position; }
		/// For tests: a key released this frame.
		public static void SetKeyUp(KeyCode key, bool up) { if (up) s_KeysUp.Add(key); else s_KeysUp.Remove(key); }
		/// For tests: a key pressed this frame.
		public static void SetKeyDown(KeyCode key, bool down) { if (down) s_KeysDown.Add(key); else s_KeysDown.Remove(key); }
		internal static void ClearTouches()
		{
			s_Touches.Clear();
			s_KeysUp.Clear();
			s_KeysDown.Clear();
			s_MouseButtons = new bool[3];
			s_MousePosition = Vector3.zero;
		}
	}

	public sealed class Caching
	{
		public static bool ready { get { return true; } }
		/// <summary>
		/// Deletes nothing, yet reports success.
		/// </summary>
		public static bool CleanCache() { return true; }
		public static bool IsVersionCached(string url, int version) { return false; }
	}

	public class TouchScreenKeyboard
	{
		public static bool visible { get { return false; } }
	}

	public class TextAsset : Object
	{
		byte[] m_Bytes;
		public TextAsset() { m_Bytes = new byte[0]; }
		internal TextAsset(byte[] bytes) { m_Bytes = bytes; }
		public string text { get { return System.Text.Encoding.UTF8.GetString(m_Bytes); } }
		public byte[] bytes { get { return m_Bytes; } }
	}
}
