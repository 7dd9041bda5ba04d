// The host: what Unity's player does around the game's scripts. A frame loop at 60 frames per game second,
// the scene and prefab lists, and the commands a user types.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Play
{
	public static class Host
	{
		/// <summary>A fresh engine with the host's scene and prefab lists, at the given scene.</summary>
		public static void Start(string scene)
		{
			Engine.Reset();
			Engine.SceneBuilder = Scenes.Build;
			Engine.PrefabBuilder = Prefabs.Build;
			Engine.LoadLevel(scene);
		}

		public static void Quit() { PlayerPrefs.Save(); }

		/// <summary>Runs one command line; false for quit.</summary>
		public static bool Command(string line)
		{
			string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#"))
				return true;
			try
			{
				switch (words[0])
				{
					case "wait":
						Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
						break;
					case "click":
						GameObject target = Find(words[1], true);
						if (target == null)
							Console.WriteLine("no active object " + words[1]);
						else
							Click(target);
						break;
					case "touch":
						Touch(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
						break;
					case "show":
						Console.WriteLine(Show(words[1]));
						break;
					case "prefs":
						foreach (var kv in PlayerPrefs.All)
							Console.WriteLine(kv.Key + " = " + kv.Value);
						break;
					case "quit":
						return false;
					default:
						Console.WriteLine("commands: wait S, click NAME, touch X Y, show NAME, prefs, quit");
						break;
				}
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
			{
				Console.WriteLine("bad command: " + line);
			}
			return true;
		}

		/// <summary>An object by name, or by a path that begins at any object; the first made wins.</summary>
		public static GameObject Find(string nameOrPath, bool activeOnly)
		{
			foreach (GameObject go in Engine.Objects)
				if ((!activeOnly || go.activeInHierarchy) && Matches(go.transform, nameOrPath))
					return go;
			return null;
		}

		static bool Matches(Transform t, string nameOrPath)
		{
			string[] parts = nameOrPath.Split('/');
			for (int i = parts.Length - 1; i >= 0; i--, t = t.parent)
				if (t == null || t.name != parts[i])
					return false;
			return true;
		}

		/// <summary>A touch on an object: down this frame, up the next.</summary>
		public static void Click(GameObject target)
		{
			Input.Press(target.transform.position, target);
			Engine.Frame();
			Input.Release();
			Engine.Frame();
		}

		public static void Click(string nameOrPath)
		{
			GameObject target = Find(nameOrPath, true);
			if (target == null)
				throw new ArgumentException("no active object " + nameOrPath);
			Click(target);
		}

		/// <summary>A touch at a screen point, on no object.</summary>
		public static void Touch(float x, float y)
		{
			Input.Press(new Vector3(x, y, 0f), null);
			Engine.Frame();
			Input.Release();
			Engine.Frame();
		}

		/// <summary>One line for each object the name or path reaches, in the order they were made: its active state,
		/// position and what it shows or plays: its text, number or frame, its texture, its sounds.</summary>
		public static string Show(string nameOrPath)
		{
			string[] lines = Engine.Objects.Where(go => Matches(go.transform, nameOrPath)).Select(go => Show(go, nameOrPath)).ToArray();
			return lines.Length == 0 ? nameOrPath + ": none" : string.Join(Environment.NewLine, lines);
		}

		static string Show(GameObject go, string nameOrPath)
		{
			string s = nameOrPath + ": " + (go.activeInHierarchy ? "active" : "inactive") + " at " + go.transform.position;
			TextMesh text = go.GetComponents<TextMesh>().FirstOrDefault();
			if (text != null)
				s += " text \"" + text.text + "\"";
			AuiSpriteNumber number = go.GetComponents<AuiSpriteNumber>().FirstOrDefault();
			AuiSprite sprite = go.GetComponents<AuiSprite>().FirstOrDefault();
			if (number != null)
				s += " number " + number.shownValue;
			else if (sprite != null)
				s += " frame " + sprite.curFrame + (sprite.visible ? "" : " hidden");
			Texture texture = go.GetComponents<Renderer>().FirstOrDefault()?.material.mainTexture;
			if (texture != null)
				s += " texture " + texture.name;
			foreach (AudioSource audio in go.GetComponents<AudioSource>())
				s += " sound " + (audio.clip != null ? audio.clip.name : "none") + " volume " + audio.volume.ToString("0.###", CultureInfo.InvariantCulture);
			return s;
		}
	}
}
