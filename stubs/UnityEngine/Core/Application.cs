// Stand-in for UnityEngine's Application, Time, Debug, PlayerPrefs, Resources and TextAsset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
	public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Icelandic = 19, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown = 43 }
	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		static LogCallback s_log;
		internal static Action<string, object[]> externalCall;

		public static RuntimePlatform platform = RuntimePlatform.WindowsWebPlayer;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static int targetFrameRate = -1;
		public static bool isPlaying { get { return true; } }
		public static string loadedLevelName { get; private set; } = "";
		public static int loadedLevel { get; private set; }
		public static string dataPath { get { return PlayerLoop.sourcePath; } }
		public static string persistentDataPath { get { Directory.CreateDirectory(PlayerLoop.dataPath); return PlayerLoop.dataPath; } }
		public static string streamingAssetsPath { get { return Path.Combine(PlayerLoop.sourcePath, "StreamingAssets"); } }

		internal static void Reset() { loadedLevelName = ""; loadedLevel = 0; externalCall = null; }
		internal static void SetLevel(string name, int index) { loadedLevelName = name; loadedLevel = index; }

		public static void RegisterLogCallback(LogCallback handler) { s_log = handler; }
		internal static void Log(string message, string trace, LogType type)
		{
			Console.WriteLine((type == LogType.Log ? "" : type + ": ") + message + (type == LogType.Exception ? "\n" + trace : ""));
			s_log?.Invoke(message, trace, type);
		}

		public static void LoadLevel(string name) { Load(name, false, true); }
		public static void LoadLevel(int index) { Load(PlayerLoop.levels[index], false, true); }
		public static void LoadLevelAdditive(string name) { Load(name, true, true); }
		public static void LoadLevelAdditive(int index) { Load(PlayerLoop.levels[index], true, true); }
		public static AsyncOperation LoadLevelAsync(string name) { return Load(name, false, false); }
		public static AsyncOperation LoadLevelAsync(int index) { return Load(PlayerLoop.levels[index], false, false); }
		static AsyncOperation Load(string name, bool additive, bool immediate)
		{
			return PlayerLoop.s_pendingLoad = new AsyncOperation { m_level = name, m_additive = additive, m_immediate = immediate };
		}

		public static void ExternalCall(string functionName, params object[] args) { externalCall?.Invoke(functionName, args); }
		public static void ExternalEval(string script) { externalCall?.Invoke("eval", new object[] { script }); }
		public static void Quit()
		{
			foreach (GameObject go in GameObject.all.ToArray())
				foreach (Component c in go.m_components.ToArray())
					if (c is MonoBehaviour mb) Messages.Call(mb, "OnApplicationQuit");
		}
	}

	public static class Time
	{
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : s_delta; } }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
		internal static bool inFixedStep;
		static float s_delta;

		internal static void BeginFrame(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			s_delta = dt * timeScale;
			time += s_delta;
			unscaledTime += dt;
			realtimeSinceStartup += dt;
		}
		internal static void Reset() { time = unscaledTime = realtimeSinceStartup = s_delta = 0f; frameCount = 0; timeScale = 1f; }
	}

	public static class Debug
	{
		public static void Log(object message) { Application.Log(message?.ToString() ?? "Null", "", LogType.Log); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Application.Log(message?.ToString() ?? "Null", "", LogType.Warning); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Application.Log(message?.ToString() ?? "Null", "", LogType.Error); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception exception) { Application.Log(exception.GetType().Name + ": " + exception.Message, exception.StackTrace, LogType.Exception); }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
		public static void Break() { }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> s_prefs;
		static string s_file;

		static Dictionary<string, string> Prefs()
		{
			string file = Path.Combine(PlayerLoop.dataPath, "PlayerPrefs.txt");
			if (s_prefs != null && s_file == file) return s_prefs;
			s_file = file;
			s_prefs = new Dictionary<string, string>();
			if (File.Exists(file))
				foreach (string line in File.ReadAllLines(file))
				{
					int tab = line.IndexOf('\t');
					if (tab > 0) s_prefs[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
				}
			return s_prefs;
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

		public static void Save()
		{
			Directory.CreateDirectory(PlayerLoop.dataPath);
			File.WriteAllLines(Path.Combine(PlayerLoop.dataPath, "PlayerPrefs.txt"), Prefs().Select(p => Escape(p.Key) + "\t" + Escape(p.Value)));
		}
		static void Set(string key, string value) { Prefs()[key] = value; Save(); }

		public static void SetString(string key, string value) { Set(key, value); }
		public static void SetInt(string key, int value) { Set(key, value.ToString()); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Prefs().TryGetValue(key, out string v) ? v : defaultValue; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Prefs().TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Prefs().TryGetValue(key, out string v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float f) ? f : defaultValue; }
		public static bool HasKey(string key) { return Prefs().ContainsKey(key); }
		public static void DeleteKey(string key) { if (Prefs().Remove(key)) Save(); }
	}

	public class TextAsset : Object
	{
		internal byte[] m_bytes = new byte[0];
		public TextAsset() { }
		internal TextAsset(string name, byte[] bytes) { this.name = name; m_bytes = bytes; }
		public string text { get { return Encoding.UTF8.GetString(m_bytes).TrimStart('\uFEFF'); } }
		public byte[] bytes { get { return m_bytes; } }
		public override string ToString() { return text; }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();

		static IEnumerable<string> Folders()
		{
			return Directory.Exists(PlayerLoop.sourcePath) ? Directory.GetDirectories(PlayerLoop.sourcePath, "Resources", SearchOption.AllDirectories) : new string[0];
		}

		static TextAsset LoadText(string path)
		{
			foreach (string folder in Folders())
			{
				string dir = Path.GetDirectoryName(Path.Combine(folder, path));
				if (!Directory.Exists(dir)) continue;
				string file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault(f => !f.EndsWith(".meta"));
				if (file != null) return new TextAsset(Path.GetFileName(path), File.ReadAllBytes(file));
			}
			return null;
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = systemTypeInstance.Name + ":" + path;
			if (s_loaded.TryGetValue(key, out Object o) && o != null) return o;
			TextAsset text = LoadText(path);
			if (text != null && systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) o = text;
			else if (systemTypeInstance == typeof(TextAsset)) return null;
			else if (systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(GameObject)) o = PlayerLoop.CreateAsset(Path.GetFileName(path));
			else if (typeof(Component).IsAssignableFrom(systemTypeInstance)) o = PlayerLoop.CreateAsset(Path.GetFileName(path), systemTypeInstance).GetComponent(systemTypeInstance);
			else { o = (Object)Activator.CreateInstance(systemTypeInstance); o.name = Path.GetFileName(path); }
			return s_loaded[key] = o;
		}

		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			var found = new List<Object>();
			if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
				foreach (string folder in Folders())
				{
					string dir = Path.Combine(folder, path);
					if (Directory.Exists(dir))
						foreach (string f in Directory.GetFiles(dir).Where(f => !f.EndsWith(".meta")))
							found.Add(new TextAsset(Path.GetFileNameWithoutExtension(f), File.ReadAllBytes(f)));
				}
			return found.ToArray();
		}
		public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { m_done = true, progress = 1f }; }
	}
}
