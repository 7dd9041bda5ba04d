// Stand-in for the Unity engine: rendering, camera, animation, audio and assets keep their state only; nothing is drawn or heard.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();

		public static Shader Find(string name)
		{
			if (name == null)
				return null;
			// Any name gives a shader here, while Unity's Find gives null for a shader it does not
			// have.
			if (!s_shaders.TryGetValue(name, out Shader s))
				s_shaders[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Texture : Object
	{
		public int width = 1, height = 1;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset = Vector2.zero;
		public Vector2 mainTextureScale = new Vector2(1f, 1f);

		public Material(Shader shader) { this.shader = shader; }

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			color = source.color;
			mainTexture = source.mainTexture;
			mainTextureOffset = source.mainTextureOffset;
			mainTextureScale = source.mainTextureScale;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material m_shared;
		[System.NonSerialized] bool m_instanced;

		/// <summary>This renderer's own material, copied from the shared one at first use as Unity does.</summary>
		public Material material
		{
			get
			{
				if (!m_instanced)
				{
					m_shared = new Material(m_shared ?? new Material(Shader.Find("Blank")));
					m_instanced = true;
				}
				return m_shared;
			}
			set { m_shared = value; m_instanced = true; }
		}

		/// <summary>The material the renderer shares with others, not copied.</summary>
		public Material sharedMaterial { get { return m_shared ?? (m_shared = new Material(Shader.Find("Blank"))); } }

	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer { }

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider { }

	/// <summary>Screen and world are one to one in the stand-in.</summary>
	public class Camera : Behaviour
	{
		/// <summary>
		/// Unity's default size is 5.
		/// </summary>
		public float orthographicSize = 320f;
		public float depth;

		public Ray ScreenPointToRay(Vector3 position) { return new Ray(new Vector3(position.x, position.y, -10000f), Vector3.forward); }

		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }

		public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class TextAsset : Object
	{
		public string text { get; }

		public TextAsset(string text) { this.text = text; }
	}

	public class AudioClip : Object
	{
		public float length = 1f;
	}

	/// <summary>Keeps which clip plays, at what volume, looped or not, and for how long in game time.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		float m_startTime = -1f;
		/// <summary>The last clip played once through PlayOneShot, and at what volume.</summary>
		public AudioClip lastOneShot;
		public float lastOneShotVolume;

		public void Play() { m_startTime = Time.time; }

		public void Stop() { m_startTime = -1f; }

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			lastOneShot = clip;
			lastOneShotVolume = volume * volumeScale;
		}

		public bool isPlaying
		{
			// This ends by scaled game time, while Unity's audio ignores Time.timeScale.
			get { return clip != null && m_startTime >= 0f && (loop || Time.time - m_startTime < clip.length); }
		}

		public float time
		{
			get { return isPlaying ? (Time.time - m_startTime) % clip.length : 0f; }
			set { if (m_startTime >= 0f) m_startTime = Time.time - value; }
		}
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationClip : Object
	{
		/// <summary>The clip's art is missing; every clip lasts one game second.</summary>
		public float length = 1f;
		public WrapMode wrapMode = WrapMode.Once;
	}

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float speed = 1f;
		public float time;
		public bool enabled;

		/// <summary>
		/// This sets the clip, which CopyClips shares with the original, while Unity keeps wrap
		/// mode on each state.
		/// </summary>
		public WrapMode wrapMode { get { return clip.wrapMode; } set { clip.wrapMode = value; } }
		public float length { get { return clip.length; } }
	}

	/// <summary>Plays named clips in game time; the prefab's clips are blank ones made when first named.</summary>
	public class Animation : Behaviour, IEnumerable
	{
		public WrapMode wrapMode = WrapMode.Default;
		Dictionary<string, AnimationState> m_states;
		string m_current;
		float m_startTime;
		string m_queued;

		Dictionary<string, AnimationState> States { get { return m_states ?? (m_states = new Dictionary<string, AnimationState>()); } }

		public AnimationState this[string name]
		{
			get
			{
				// An unknown name makes a blank clip here, while Unity's indexer gives null.
				if (!States.TryGetValue(name, out AnimationState s))
				{
					AnimationClip c = new AnimationClip { name = name };
					if (wrapMode != WrapMode.Default)
						c.wrapMode = wrapMode;
					States[name] = s = new AnimationState { name = name, clip = c };
				}
				return s;
			}
		}

		public AnimationClip GetClip(string name) { return this[name].clip; }

		/// <summary>An instance starts with its original's clips (their length and wrap mode), as Unity copies them.</summary>
		internal void CopyClips(Animation from)
		{
			foreach (AnimationState s in from.States.Values)
				States[s.name] = new AnimationState { name = s.name, clip = s.clip };
		}

		AnimationClip m_clip;

		/// <summary>The default clip, which Play() plays; the prefab's own is a blank one too.</summary>
		public AnimationClip clip { get { return m_clip ?? (m_clip = GetClip("default")); } set { m_clip = value; } }

		public bool Play() { return clip != null && Play(clip.name); }

		public IEnumerator GetEnumerator() { return new List<AnimationState>(States.Values).GetEnumerator(); }

		public bool Play(string name)
		{
			Settle();
			m_current = name;
			m_queued = null;
			m_startTime = Time.time;
			this[name].enabled = true;
			return true;
		}

		/// <summary>
		/// This switches at once, while Unity fades over 0.3 seconds.
		/// </summary>
		public void CrossFade(string name) { Play(name); }

		/// <summary>Plays the clip once the one playing has ended.</summary>
		public void CrossFadeQueued(string name)
		{
			Settle();
			if (m_current == null || !IsPlaying(m_current))
				Play(name);
			else
				m_queued = name;
		}

		public void Stop()
		{
			// States stay enabled here, while Unity's Stop also rewinds them.
			m_current = null;
			m_queued = null;
		}

		/// <summary>A queued clip starts when the one before it has ended.</summary>
		void Settle()
		{
			if (m_current == null || m_queued == null)
				return;
			AnimationState s = this[m_current];
			float end = m_startTime + s.length / (s.speed == 0f ? 1f : System.Math.Abs(s.speed));
			if (s.wrapMode != WrapMode.Loop && Time.time >= end)
			{
				m_current = m_queued;
				m_queued = null;
				m_startTime = end;
			}
		}

		public bool IsPlaying(string name)
		{
			Settle();
			if (m_current != name)
				return false;
			AnimationState s = this[name];
			if (s.wrapMode == WrapMode.Loop || s.wrapMode == WrapMode.PingPong || s.wrapMode == WrapMode.ClampForever)
				return true;
			return (Time.time - m_startTime) * System.Math.Abs(s.speed) < s.length;
		}

		public bool isPlaying { get { return m_current != null && IsPlaying(m_current); } }
	}
}
