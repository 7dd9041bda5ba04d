// Stand-in for the Unity engine: the player loop that Unity runs and the host steps.
// Life cycle (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy), coroutines,
// Destroy, Instantiate, scene loading, and blank placeholders for missing scene content.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>The number of placeholders a null array field gets: the highest index the game uses on such a field is 26.</summary>
		public const int PlaceholderArrayLength = 27;
		/// <summary>Frames per game second.</summary>
		public const float FrameTime = 1f / 60f;

		static readonly List<GameObject> s_objects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> s_destroyQueue = new List<KeyValuePair<Object, float>>();
		static List<MonoBehaviour> s_deferred;
		static string s_pendingLevel;
		static int s_loadFrame = -1;

		/// <summary>Builds a scene by name (the host's scene list).</summary>
		public static Action<string> SceneBuilder;
		/// <summary>Builds a prefab by Resources path (the host's prefab list), or null.</summary>
		public static Func<string, GameObject> PrefabBuilder;
		/// <summary>Every exception a game script threw; Unity logs it and goes on, and so does the stand-in.</summary>
		public static readonly List<Exception> Errors = new List<Exception>();

		internal static bool AssetMode;
		/// <summary>Every object of the running scenes, in the order they were made.</summary>
		public static IEnumerable<GameObject> Objects { get { return s_objects.ToArray(); } }
		internal static List<GameObject> Live { get { return s_objects; } }

		/// <summary>A fresh engine: no objects, time zero, no input, settings read again from the PlayerPrefs file.</summary>
		public static void Reset()
		{
			foreach (GameObject go in s_objects)
				go.m_destroyed = true;
			s_objects.Clear();
			s_behaviours.Clear();
			s_coroutines.Clear();
			s_destroyQueue.Clear();
			s_deferred = null;
			s_pendingLevel = null;
			s_loadFrame = -1;
			Errors.Clear();
			Time.Reset();
			Input.Reset();
			Resources.Reset();
			PlayerPrefs.Reload();
			Application.Reset();
			Random.seed = 1;
		}

		internal static void Register(GameObject go)
		{
			if (!go.m_asset)
				s_objects.Add(go);
		}

		internal static void Report(Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null)
				e = e.InnerException;
			Errors.Add(e);
			Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		// ---------------------------------------------------------------- messages

		static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();

		static MethodInfo FindMethod(Type type, string name)
		{
			if (s_methods.TryGetValue((type, name), out MethodInfo found))
				return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1)
					{
						found = m;
						break;
					}
				if (found != null)
					break;
			}
			s_methods[(type, name)] = found;
			return found;
		}

		/// <summary>Calls a method by name, private ones too, as Unity's messages do; returns what it returned.</summary>
		internal static object CallMessage(MonoBehaviour b, string name, object arg)
		{
			MethodInfo m = FindMethod(b.GetType(), name);
			if (m == null)
				return null;
			try
			{
				return m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
			}
			catch (Exception e)
			{
				Report(e);
				return null;
			}
		}

		static void Message(MonoBehaviour b, string name)
		{
			if (CallMessage(b, name, null) is IEnumerator routine)
				StartCoroutine(b, routine, null);
		}

		// ---------------------------------------------------------------- components and activation

		internal static Type Concrete(Type type)
		{
			if (type == typeof(Renderer))
				return typeof(MeshRenderer);
			if (type == typeof(Collider))
				return typeof(BoxCollider);
			return type;
		}

		internal static Component AddComponent(GameObject go, Type type, bool sceneContent)
		{
			if (type == typeof(Transform))
				return go.transform;
			// Nothing here honours RequireComponent or DisallowMultipleComponent, unlike Unity's
			// AddComponent, which adds the required components and refuses a disallowed duplicate.
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_go = go;
			go.m_components.Add(c);
			if (sceneContent)
				Fill(c);
			if (c is MonoBehaviour b && !go.m_asset)
			{
				s_behaviours.Add(b);
				if (s_deferred != null)
					s_deferred.Add(b);
				else if (go.activeInHierarchy)
					Activate(b);
			}
			return c;
		}

		static void Activate(MonoBehaviour b)
		{
			if (b.m_destroyed || !b.gameObject.activeInHierarchy)
				return;
			if (!b.m_awoken)
			{
				b.m_awoken = true;
				Message(b, "Awake");
			}
			if (b.enabled && !b.m_onEnabled && b.gameObject.activeInHierarchy)
			{
				b.m_onEnabled = true;
				Message(b, "OnEnable");
			}
		}

		static void Deactivate(MonoBehaviour b)
		{
			if (b.m_onEnabled)
			{
				b.m_onEnabled = false;
				Message(b, "OnDisable");
			}
		}

		internal static void EnabledChanged(MonoBehaviour b)
		{
			if (b.m_go.m_asset || s_deferred != null || !b.gameObject.activeInHierarchy)
				return;
			if (b.enabled)
				Activate(b);
			else
				Deactivate(b);
		}

		internal static void SetActive(GameObject go, bool value, bool recursive)
		{
			go.m_activeSelf = value;
			if (recursive)
				foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
					t.gameObject.m_activeSelf = value;
			if (go.m_asset || s_deferred != null)
				return;
			foreach (MonoBehaviour b in go.GetComponentsInChildren<MonoBehaviour>(true))
			{
				if (b.gameObject.activeInHierarchy)
					Activate(b);
				else
				{
					Deactivate(b);
					StopCoroutines(b, null);
				}
			}
		}

		// ---------------------------------------------------------------- placeholders

		static bool Serialized(FieldInfo f)
		{
			return !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false)
				&& (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
				&& !typeof(Delegate).IsAssignableFrom(f.FieldType);
		}

		static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Serialized(f))
						yield return f;
		}

		/// <summary>Gives each null serialized object field of a scene component a blank placeholder, as its scene had it.</summary>
		internal static void Fill(Component c)
		{
			foreach (FieldInfo f in SerializedFields(c.GetType()))
			{
				Type ft = f.FieldType;
				if (typeof(Object).IsAssignableFrom(ft))
				{
					if ((Object)f.GetValue(c) == null)
						f.SetValue(c, MakePlaceholder(c, f.Name, ft));
				}
				else if (ft.IsArray && typeof(Object).IsAssignableFrom(ft.GetElementType()))
				{
					Array arr = (Array)f.GetValue(c) ?? Array.CreateInstance(ft.GetElementType(), PlaceholderArrayLength);
					for (int i = 0; i < arr.Length; i++)
						if ((Object)arr.GetValue(i) == null)
							arr.SetValue(MakePlaceholder(c, f.Name + "[" + i + "]", ft.GetElementType()), i);
					f.SetValue(c, arr);
				}
			}
		}

		static Object MakePlaceholder(Component owner, string name, Type type)
		{
			if (type == typeof(Material))
				return new Material(Shader.Find("Blank")) { name = name };
			if (type == typeof(Texture) || type == typeof(Texture2D))
				return new Texture2D(1, 1) { name = name };
			if (type == typeof(AudioClip))
				return new AudioClip { name = name };
			if (type == typeof(Shader))
				return Shader.Find(name);
			if (!typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject) && type != typeof(Object))
				return null;
			GameObject go = Placeholder(name, owner.gameObject.m_sceneRoot ? null : owner.transform).gameObject;
			if (type == typeof(GameObject) || type == typeof(Object))
				return go;
			return go.GetComponent(type);
		}

		/// <summary>A blank scene object named as the field or child it stands for.</summary>
		internal static Transform Placeholder(string name, Transform parent)
		{
			bool asset = AssetMode;
			AssetMode = parent != null && parent.gameObject.m_asset;
			GameObject go = new GameObject(name) { m_placeholder = true };
			AssetMode = asset;
			go.transform.SetParentRaw(parent);
			if (parent != null)
				go.layer = parent.gameObject.layer;
			return go.transform;
		}

		// ---------------------------------------------------------------- scenes and assets

		/// <summary>Runs a builder of scene content: Awake and OnEnable come once everything in it exists, as at a scene load.</summary>
		internal static void BuildScene(Action build)
		{
			List<MonoBehaviour> outer = s_deferred;
			s_deferred = new List<MonoBehaviour>();
			try
			{
				build();
			}
			finally
			{
				List<MonoBehaviour> list = s_deferred;
				s_deferred = outer;
				foreach (MonoBehaviour b in list)
					if (outer != null)
						outer.Add(b);
					else
						Activate(b);
			}
		}

		/// <summary>A root object of a scene, with the game components that sit on it; it answers like a placeholder.</summary>
		public static GameObject SceneObject(string name, params Type[] components)
		{
			GameObject go = new GameObject(name) { m_placeholder = true, m_sceneRoot = true };
			foreach (Type t in components)
				AddComponent(go, t, true);
			return go;
		}

		/// <summary>Adds a game component to scene content and gives its empty fields their placeholders.</summary>
		public static Component AddSceneComponent(GameObject go, Type type) { return AddComponent(go, type, true); }

		/// <summary>Builds a prefab: its objects stay outside the scene until instantiated.</summary>
		public static GameObject Asset(Func<GameObject> build)
		{
			bool outer = AssetMode;
			AssetMode = true;
			try
			{
				return build();
			}
			finally
			{
				AssetMode = outer;
			}
		}

		internal static void RequestLevel(string name)
		{
			s_pendingLevel = name;
		}

		internal static bool IsLoadingLevel { get { return s_pendingLevel != null || s_loadFrame == Time.frameCount + 1 || s_loadFrame == Time.frameCount; } }

		static void LoadPendingLevel()
		{
			string name = s_pendingLevel;
			s_pendingLevel = null;
			foreach (GameObject go in s_objects.ToArray())
				if (go.transform.parent == null && !go.m_keep && !go.m_destroyed)
					DestroyNow(go);
			Application.m_loadedLevelName = name;
			s_loadFrame = Time.frameCount + 1;
			BuildScene(() => SceneBuilder?.Invoke(name));
		}

		/// <summary>Loads a scene at once (the host's start), as Application.LoadLevel does at the end of a frame.</summary>
		public static void LoadLevel(string name)
		{
			s_pendingLevel = name;
			LoadPendingLevel();
		}

		// ---------------------------------------------------------------- Instantiate and Destroy

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is Material mat)
				return new Material(mat);
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
				return original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			bool asset = AssetMode;
			AssetMode = true;
			GameObject copy;
			try
			{
				copy = CopyTree(src, null, map);
			}
			finally
			{
				AssetMode = asset;
			}
			copy.name = src.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component from && !(from is Transform))
					CopyFields(from, (Component)pair.Value, map);
			if (position.HasValue)
				copy.transform.position = position.Value;
			if (rotation.HasValue)
				copy.transform.rotation = rotation.Value;
			List<MonoBehaviour> added = new List<MonoBehaviour>();
			foreach (Transform t in copy.GetComponentsInChildren<Transform>(true))
			{
				t.gameObject.m_asset = AssetMode;
				Register(t.gameObject);
				foreach (Component c in t.gameObject.m_components)
					if (c is MonoBehaviour b)
						added.Add(b);
			}
			if (!AssetMode)
			{
				s_behaviours.AddRange(added);
				foreach (MonoBehaviour b in added)
					if (s_deferred != null)
						s_deferred.Add(b);
					else
						Activate(b);
			}
			return original is Component oc ? map[oc] : copy;
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name)
			{
				m_activeSelf = src.m_activeSelf, m_placeholder = src.m_placeholder, tag = src.tag, layer = src.layer
			};
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.SetParentRaw(parent);
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.m_components)
			{
				if (c is Transform)
					continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.m_go = go;
				go.m_components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in src.transform.m_children)
				CopyTree(child.gameObject, go.transform, map);
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour fb)
				((Behaviour)to).enabled = fb.enabled;
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// engine components copy their plain state; game components their serialized fields, as Unity does
					bool copy = t.Assembly == typeof(Engine).Assembly
						? !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.FieldType.IsValueType || f.FieldType == typeof(string) || typeof(Object).IsAssignableFrom(f.FieldType) || f.FieldType.IsArray)
						: Serialized(f);
					if (copy)
						f.SetValue(to, Remap(f.GetValue(from), map));
				}
			if (from is Animation clips)
				((Animation)to).CopyClips(clips);
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o)
				return map.TryGetValue(o, out Object mapped) ? mapped : o;
			if (value is Array arr)
			{
				Array copy = (Array)arr.Clone();
				for (int i = 0; i < copy.Length; i++)
					copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			return value;
		}

		internal static void Destroy(Object obj, float t)
		{
			if (obj == null)
				return;
			s_destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		static void DestroyNow(Object obj)
		{
			if (obj == null)
				return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.m_children.ToArray())
					DestroyNow(child.gameObject);
				foreach (Component c in go.m_components.ToArray())
					if (!(c is Transform))
						DestroyNow(c);
				go.transform.SetParentRaw(null);
				go.m_destroyed = go.transform.m_destroyed = true;
				s_objects.Remove(go);
			}
			else if (obj is Transform tr)
			{
				DestroyNow(tr.gameObject);
			}
			else if (obj is Component c)
			{
				if (c is MonoBehaviour b)
				{
					Deactivate(b);
					StopCoroutines(b, null);
					if (b.m_awoken)
						Message(b, "OnDestroy");
					s_behaviours.Remove(b);
				}
				c.m_go.m_components.Remove(c);
				c.m_destroyed = true;
			}
			else
				obj.m_destroyed = true;
		}

		// ---------------------------------------------------------------- coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			Coroutine co = new Coroutine { m_owner = owner, m_routine = routine, m_methodName = methodName };
			s_coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			bool more;
			try
			{
				more = co.m_routine.MoveNext();
			}
			catch (Exception e)
			{
				Report(e);
				more = false;
			}
			if (!more)
			{
				co.m_done = true;
				s_coroutines.Remove(co);
				return;
			}
			object current = co.m_routine.Current;
			co.m_readyFrame = Time.frameCount + 1;
			co.m_resumeTime = 0f;
			co.m_waitFor = null;
			// Any other yielded value, such as WaitForEndOfFrame, only waits for the next frame
			// here, whereas Unity resumes after WaitForEndOfFrame later in the same frame.
			if (current is WaitForSeconds w)
				co.m_resumeTime = Time.time + w.m_seconds;
			else if (current is Coroutine other)
				co.m_waitFor = other;
			else if (current is IEnumerator nested)
				co.m_waitFor = StartCoroutine(co.m_owner, nested, null);
		}

		internal static void StopCoroutines(MonoBehaviour owner, object which)
		{
			foreach (Coroutine co in s_coroutines.ToArray())
				if (co.m_owner == (object)owner && (which == null || Equals(which, co.m_methodName) || which == co.m_routine))
				{
					co.m_done = true;
					s_coroutines.Remove(co);
				}
		}

		// ---------------------------------------------------------------- the frame

		static bool Running(MonoBehaviour b)
		{
			return !b.m_destroyed && b.enabled && b.gameObject.activeInHierarchy;
		}

		/// <summary>One frame of game time: Start, Update, coroutines, LateUpdate, then destruction and a pending scene load.</summary>
		public static void Frame()
		{
			// Game time moves on by the fixed FrameTime each frame, with no tie to real elapsed
			// time, unlike Unity. This loop also sends no FixedUpdate or OnGUI, which Unity's
			// player loop does.
			Time.Advance(FrameTime);
			Input.BeginFrame();

			for (int pass = 0; pass < 10; pass++)
			{
				bool any = false;
				foreach (MonoBehaviour b in s_behaviours.ToArray())
					if (!b.m_started && b.m_awoken && Running(b))
					{
						any = true;
						b.m_started = true;
						Message(b, "Start");
					}
				if (!any)
					break;
			}

			foreach (MonoBehaviour b in s_behaviours.ToArray())
				if (b.m_started && Running(b))
					CallMessage(b, "Update", null);

			foreach (Coroutine co in s_coroutines.ToArray())
			{
				if (co.m_done)
					continue;
				if (co.m_owner.m_destroyed || !co.m_owner.gameObject.activeInHierarchy)
				{
					co.m_done = true;
					s_coroutines.Remove(co);
					continue;
				}
				if (co.m_readyFrame > Time.frameCount || co.m_resumeTime > Time.time || (co.m_waitFor != null && !co.m_waitFor.m_done))
					continue;
				Advance(co);
			}

			foreach (MonoBehaviour b in s_behaviours.ToArray())
				if (b.m_started && Running(b))
					CallMessage(b, "LateUpdate", null);

			foreach (KeyValuePair<Object, float> d in s_destroyQueue.ToArray())
				if (d.Value <= Time.time)
				{
					s_destroyQueue.Remove(d);
					DestroyNow(d.Key);
				}

			if (s_pendingLevel != null)
				LoadPendingLevel();
		}

		/// <summary>Runs frames for the given seconds of game time.</summary>
		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / FrameTime);
			for (int i = 0; i < frames; i++)
				Frame();
		}
	}
}
