// The host's prefab list: for each prefab path the code loads, the game components on its root and the
// named children the code looks up. Art stays blank.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Play
{
	public static partial class Prefabs
	{
		static readonly Dictionary<string, Func<GameObject>> s_list = new Dictionary<string, Func<GameObject>>();

		static Prefabs()
		{
			UiPrefabs();
			StagePrefabs();
			BattlePrefabs();
		}

		/// <summary>The UI prefabs of the scenes around the battle and of the stage screen (Prefabs/Ui.cs).</summary>
		static partial void UiPrefabs();
		/// <summary>The stage screen's shop and inventory cells (Prefabs/Stage.cs).</summary>
		static partial void StagePrefabs();
		/// <summary>The battle's prefabs (Prefabs/Battle.cs).</summary>
		static partial void BattlePrefabs();

		/// <summary>The prefab at a Resources path, or null when the list has none.</summary>
		public static GameObject Build(string path)
		{
			return s_list.TryGetValue(path, out Func<GameObject> build) ? Engine.Asset(build) : null;
		}

		/// <summary>A prefab root carrying the game's scripts, their empty fields given placeholders.</summary>
		static GameObject Prefab(string name, params Type[] scripts)
		{
			GameObject go = new GameObject(name);
			foreach (Type t in scripts)
				Engine.AddSceneComponent(go, t);
			return go;
		}

		/// <summary>A child of a prefab (or of a scene object) carrying the game's scripts.</summary>
		internal static GameObject Child(GameObject parent, string name, params Type[] scripts)
		{
			GameObject go = Prefab(name, scripts);
			go.transform.parent = parent.transform;
			return go;
		}

		/// <summary>Adds the engine components a prefab carries (animations, renderers, text).</summary>
		static GameObject With(GameObject go, params Type[] components)
		{
			foreach (Type t in components)
				go.AddComponent(t);
			return go;
		}
	}
}
