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
	}
}
