// Stand-in for the Unity engine's services: Time (fixed per frame), Random (seeded), Debug (to
// standard output), PlayerPrefs (kept in a file), Application (Android, scene loads), Screen,
// Input (set by the start or a test), SystemInfo. Only the members the project calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }
	public enum SystemLanguage { English = 10, Japanese = 22, Unknown = 42 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Time
	{
		static float scaled, unscaled;
		internal static float levelStart;
		public static float timeScale = 1f;
		/// <summary>
		/// Unity measures deltaTime from the real length of the last frame; here every frame gives
		/// the loop's set FrameTime, scaled by timeScale.
		/// </summary>
		public static float deltaTime { get { return EngineLoop.FrameTime * timeScale; } }
		public static float unscaledDeltaTime { get { return EngineLoop.FrameTime; } }
		public static float fixedDeltaTime { get { return EngineLoop.FrameTime; } }
		public static float time { get { return scaled; } }
		public static float unscaledTime { get { return unscaled; } }
		/// <summary>
		/// Follows the game time the loop advances, not the wall clock that Unity's
		/// realtimeSinceStartup reads.
		/// </summary>
		public static float realtimeSinceStartup { get { return unscaled; } }
		public static float timeSinceLevelLoad { get { return scaled - levelStart; } }
		public static int frameCount { get { return EngineLoop.Frame; } }
		internal static void Advance(float dt) { scaled += dt * timeScale; unscaled += dt; }
		internal static void Reset() { scaled = unscaled = levelStart = 0f; timeScale = 1f; }
	}

	public static class Random
	{
		static System.Random rng = new System.Random(Seed());
		static int Seed()
		{
			int seed;
			return int.TryParse(Environment.GetEnvironmentVariable("UNITY_RANDOM_SEED"), out seed) ? seed : 1;
		}
		public static void InitState(int seed) { rng = new System.Random(seed); }
		public static int seed { set { InitState(value); } }
		/// <summary>An int from min (inclusive) to max (exclusive); max itself when they meet.</summary>
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
		/// <summary>A float from min to max, both inclusive.</summary>
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
		public static float value { get { return (float)rng.NextDouble(); } }
	}

	public static class Debug
	{
		/// <summary>
		/// Always true here; in Unity it is false in a player built without the development option.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }
		static void Write(string prefix, object message, LogType type = LogType.Log)
		{
			string text = message == null ? "Null" : message.ToString();
			Console.Out.WriteLine(prefix + text);
			Console.Out.Flush();
			// The handler always gets an empty stack trace here, where Unity hands it the trace of
			// the logged message.
			if (Application.logCallback != null) Application.logCallback(text, string.Empty, type);
		}
		public static void Log(object message) { Write(string.Empty, message); }
		/// <summary>
		/// The context is dropped here; Unity uses it to point to the object in the editor when the
		/// console line is clicked.
		/// </summary>
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Write("Warning: ", message, LogType.Warning); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Write("Error: ", message, LogType.Error); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception e) { Write(string.Empty, e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace, LogType.Exception); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		/// <summary>
		/// Both do nothing here, where Unity pauses the editor and draws a line in the scene view.
		/// </summary>
		public static void Break() { }
		public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
	}

	/// <summary>Kept in the file that PLAYERPREFS_FILE names (default: UnityPlayerPrefs.txt in the temp folder).</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;

		public static string FilePath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
				return string.IsNullOrEmpty(path) ? Path.Combine(Path.GetTempPath(), "UnityPlayerPrefs.txt") : path;
			}
		}

		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, object>();
				if (!File.Exists(FilePath)) return values;
				foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
				{
					string[] parts = line.Split(new[] { '\t' }, 3);
					if (parts.Length < 3) continue;
					string key = Unescape(parts[1]), raw = Unescape(parts[2]);
					if (parts[0] == "i") values[key] = int.Parse(raw);
					else if (parts[0] == "f") values[key] = float.Parse(raw, System.Globalization.CultureInfo.InvariantCulture);
					else values[key] = raw;
				}
				return values;
			}
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}

		/// <summary>Forgets what was read, so that the file is read again (a new start of the application).</summary>
		public static void Reload() { values = null; }

		public static void Save()
		{
			var sb = new StringBuilder();
			foreach (var pair in Values)
			{
				string kind = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
				string raw = pair.Value is float ? ((float)pair.Value).ToString("R", System.Globalization.CultureInfo.InvariantCulture) : pair.Value.ToString();
				sb.Append(kind).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(raw)).Append('\n');
			}
			string dir = Path.GetDirectoryName(Path.GetFullPath(FilePath));
			Directory.CreateDirectory(dir);
			File.WriteAllText(FilePath, sb.ToString(), new UTF8Encoding(false));
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void DeleteAll() { Values.Clear(); }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value ?? string.Empty; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { object v; return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString(string key) { return GetString(key, string.Empty); }
		public static string GetString(string key, string defaultValue) { object v; return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		internal static LogCallback logCallback;
		/// <summary>The one handler that every Debug.Log line is also handed to.</summary>
		public static void RegisterLogCallback(LogCallback handler) { logCallback = handler; }
		/// <summary>
		/// Fixed answers here, whatever machine runs this; Unity reports the real platform,
		/// language and network.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.Japanese; } }
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static string loadedLevelName { get { return EngineLoop.LoadedScene; } }
		public static int loadedLevel { get { return EngineLoop.LoadedSceneIndex; } }
		public static string persistentDataPath { get { return Path.Combine(Path.GetTempPath(), "UnityPersistentData"); } }
		public static string temporaryCachePath { get { return Path.Combine(Path.GetTempPath(), "UnityCache"); } }
		public static int targetFrameRate { get; set; }

		public static void LoadLevel(string name) { EngineLoop.RequestLoad(name); }
		public static void LoadLevel(int index) { EngineLoop.RequestLoad(EngineLoop.SceneName(index)); }
		public static AsyncOperation LoadLevelAsync(string name) { return EngineLoop.RequestLoad(name); }
		/// <summary>
		/// Only logged here; Unity opens the address, and CaptureScreenshot below writes an image
		/// file there.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
		public static void CaptureScreenshot(string file) { Debug.Log("Application.CaptureScreenshot: " + file); }
		public static void Quit() { EngineLoop.Quit(); }
	}

	public static class Screen
	{
		public static int width = 640;
		public static int height = 1136;
		public static float dpi { get { return 320f; } }
		/// <summary>
		/// A bool here; Unity's sleepTimeout is an int, seconds or a SleepTimeout constant.
		/// </summary>
		public static bool sleepTimeout { get; set; }
	}

	/// <summary>Mouse and touch, as the start or a test sets them; a press or release counts in the frame that follows.</summary>
	public static class Input
	{
		static bool pressed, wasPressed, pendingPressed;
		static Vector3 pendingPosition;
		public static Vector3 mousePosition { get; private set; }
		public static bool anyKeyDown { get { return GetMouseButtonDown(0); } }

		/// <summary>Where the pointer will be and whether it is pressed, from the next frame on.</summary>
		public static void SetPointer(Vector3 position, bool isPressed)
		{
			pendingPosition = position;
			pendingPressed = isPressed;
		}

		internal static void BeginFrame()
		{
			wasPressed = pressed;
			pressed = pendingPressed;
			mousePosition = pendingPosition;
		}

		internal static void Reset() { pressed = wasPressed = pendingPressed = false; pendingPosition = mousePosition = Vector3.zero; }

		public static bool GetMouseButton(int button) { return button == 0 && pressed; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && pressed && !wasPressed; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !pressed && wasPressed; }
		/// <summary>
		/// No touches or keys ever register here, unlike Unity on a device or keyboard.
		/// </summary>
		public static int touchCount { get { return 0; } }
		public static bool GetKeyDown(string key) { return false; }
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get { return "standin-device-0001"; } }
		public static string deviceModel { get { return "Stand-in Android device"; } }
		public static string operatingSystem { get { return "Android OS 4.4"; } }
	}
}
