// Stand-in for the Unity engine: Time, Input, Physics, Application, PlayerPrefs, Resources, Debug and the Android bridge.
// Time is game time stepped by the host; input is what the host's commands set.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float timeScale = 1f;
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }

		internal static void Reset()
		{
			time = deltaTime = realtimeSinceStartup = 0f;
			timeScale = 1f;
			frameCount = 0;
		}

		internal static void Advance(float frame)
		{
			frameCount++;
			deltaTime = frame * timeScale;
			time += deltaTime;
			realtimeSinceStartup += frame;
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>Input set by the host: a press this frame, its release the next.</summary>
	public static class Input
	{
		static bool s_down, s_held, s_up, s_pressNext, s_releaseNext;

		public static Vector3 mousePosition;
		public static Touch[] touches = new Touch[0];
		/// <summary>The object the host's touch landed on (stand-in only: the scene has no geometry).</summary>
		public static GameObject touchObject;

		internal static void Reset()
		{
			s_down = s_held = s_up = s_pressNext = s_releaseNext = false;
			mousePosition = Vector3.zero;
			touches = new Touch[0];
			touchObject = null;
		}

		/// <summary>The host's touch: the button goes down in the next frame, on that point and object.</summary>
		public static void Press(Vector3 position, GameObject target)
		{
			mousePosition = position;
			touchObject = target;
			s_pressNext = true;
		}

		/// <summary>The host's release: the button goes up in the next frame.</summary>
		public static void Release() { s_releaseNext = true; }

		internal static void BeginFrame()
		{
			s_down = s_up = false;
			if (s_pressNext)
			{
				s_down = s_held = true;
				s_pressNext = false;
			}
			else if (s_releaseNext)
			{
				s_up = true;
				s_held = false;
				s_releaseNext = false;
			}
			else if (!s_held)
				touchObject = null;
		}

		public static bool GetMouseButtonDown(int button) { return button == 0 && s_down; }
		public static bool GetMouseButton(int button) { return button == 0 && s_held; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_up; }
		/// <summary>The device has no keyboard: the host's commands are touches.</summary>
		public static bool GetKeyDown(string name) { return false; }
	}

	public static class Physics
	{
		/// <summary>Hits the object the host's touch landed on, while it is active; the UI kit's buttons are not physics objects.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit();
			GameObject go = Input.touchObject;
			if (go == null || !go.activeInHierarchy || HasUiButton(go))
				return false;
			hit.transform = go.transform;
			hit.collider = go.GetComponent<Collider>();
			hit.point = go.transform.position;
			return true;
		}

		static bool HasUiButton(GameObject go)
		{
			foreach (Component c in go.m_components)
				if (c.GetType().Name == "AuiButton")
					return true;
			return false;
		}
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		internal static string m_loadedLevelName = "";

		public static string loadedLevelName { get { return m_loadedLevelName; } }
		public static bool isLoadingLevel { get { return Engine.IsLoadingLevel; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool isEditor { get { return false; } }
		public static int targetFrameRate = 60;
		/// <summary>Settable in the stand-in, so that a test can take the network away.</summary>
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		internal static void Reset()
		{
			m_loadedLevelName = "";
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}

		public static void LoadLevel(string name) { Engine.RequestLevel(name); }

		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }

		public static void Quit() { Console.WriteLine("Application.Quit"); }
	}

	/// <summary>The device screen: the game's 960 x 640 layout.</summary>
	public static class Screen
	{
		public static int width = 960;
		public static int height = 640;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	/// <summary>Settings and saves: in memory, kept in one plain text file (PLAYERPREFS, default playerprefs.txt).</summary>
	public static class PlayerPrefs
	{
		static readonly SortedDictionary<string, string> s_values = new SortedDictionary<string, string>(StringComparer.Ordinal);

		public static string FilePath { get { return Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt"; } }

		/// <summary>Reads the file again, dropping what was not saved.</summary>
		public static void Reload()
		{
			s_values.Clear();
			if (!File.Exists(FilePath))
				return;
			foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
			{
				int tab = line.IndexOf('\t');
				if (tab > 0)
					s_values[line.Substring(0, tab)] = line.Substring(tab + 1).Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\");
			}
		}

		public static void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, string> kv in s_values)
				sb.Append(kv.Key).Append('\t').Append(kv.Value.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n")).Append('\n');
			File.WriteAllText(FilePath, sb.ToString(), new UTF8Encoding(false));
		}

		public static IEnumerable<KeyValuePair<string, string>> All { get { return s_values; } }

		public static bool HasKey(string key) { return s_values.ContainsKey(key); }
		public static void DeleteKey(string key) { s_values.Remove(key); }

		public static void SetInt(string key, int value) { s_values[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static void SetFloat(string key, float value) { s_values[key] = value.ToString("R", CultureInfo.InvariantCulture); }
		public static void SetString(string key, string value) { s_values[key] = value; }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			return s_values.TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : defaultValue;
		}

		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue)
		{
			return s_values.TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : defaultValue;
		}

		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return s_values.TryGetValue(key, out string v) ? v : defaultValue; }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

		/// <summary>The Resources folder beside the program.</summary>
		public static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		internal static void Reset() { s_cache.Clear(); }

		public static Object Load(string path) { return Load(path, null); }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		/// <summary>A text file under Resources/, a prefab from the host's list, else a blank asset of the kind asked for.</summary>
		public static Object Load(string path, Type type)
		{
			string key = path + "|" + type;
			if (s_cache.TryGetValue(key, out Object found))
				return found;
			Object asset = null;
			if (type == null || type == typeof(GameObject) || type == typeof(Object))
				asset = Engine.PrefabBuilder?.Invoke(path);
			if (asset == null && (type == null || type == typeof(TextAsset)))
				foreach (string ext in new[] { ".txt", ".bytes", ".csv", "" })
				{
					string file = Path.Combine(Folder, path + ext);
					if (File.Exists(file))
					{
						asset = new TextAsset(File.ReadAllText(file, Encoding.UTF8)) { name = Path.GetFileName(path) };
						break;
					}
				}
			if (asset == null)
				asset = Blank(path, type);
			if (asset != null)
				asset.name = Path.GetFileName(path);
			s_cache[key] = asset;
			return asset;
		}

		static Object Blank(string path, Type type)
		{
			if (type == typeof(AudioClip))
				return new AudioClip();
			if (type == typeof(Material) || (type == null && path.ToLowerInvariant().Contains("material")))
				return new Material(Shader.Find("Blank"));
			if (type == null || typeof(Texture).IsAssignableFrom(type))
				return new Texture2D(1, 1);
			return null;
		}
	}

	/// <summary>The Android bridge: prints the call it would make.</summary>
	public class AndroidJavaObject : IDisposable
	{
		protected readonly string m_name;

		public AndroidJavaObject(string className) { m_name = className; }

		public void Call(string methodName, params object[] args) { Console.WriteLine("Android " + m_name + "." + methodName + "(" + string.Join(", ", args) + ")"); }

		public T GetStatic<T>(string fieldName)
		{
			Console.WriteLine("Android " + m_name + "." + fieldName);
			if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T)))
				return (T)(object)new AndroidJavaObject(m_name + "." + fieldName);
			return default(T);
		}

		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
