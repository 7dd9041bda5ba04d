// The host's scene list: for each scene, the game components on its root objects and on the named
// placeholders that nothing in the code adds or looks up, as the missing scene files had them.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Play
{
	public static partial class Scenes
	{
		static readonly Dictionary<string, Action> s_list = new Dictionary<string, Action>();

		static Scenes()
		{
			s_list["_Init"] = () => Root("InitManager");
			AroundBattleScenes();
			StageScenes();
			BattleScenes();
		}

		/// <summary>_Title, _SelectSlot, _Intro, _IntroOut, _Card, _Ending (Scenes/AroundBattle.cs).</summary>
		static partial void AroundBattleScenes();
		/// <summary>_Stage (Scenes/Stage.cs).</summary>
		static partial void StageScenes();
		/// <summary>_InGame0 (Scenes/Battle.cs).</summary>
		static partial void BattleScenes();

		public static IEnumerable<string> Names { get { return s_list.Keys; } }

		/// <summary>Builds a scene by name; a scene whose scripts are not in the build yet is reported, not built.</summary>
		public static void Build(string name)
		{
			Console.WriteLine("scene " + name);
			if (!s_list.TryGetValue(name, out Action build))
			{
				Console.WriteLine("scene " + name + " is not in the build yet");
				return;
			}
			try
			{
				build();
			}
			catch (MissingScript e)
			{
				Console.WriteLine("scene " + name + " is not in the build yet: " + e.Message + " is missing");
			}
		}

		class MissingScript : Exception
		{
			public MissingScript(string name) : base(name) { }
		}

		/// <summary>A game script by name, from the game's build.</summary>
		internal static Type Script(string name)
		{
			return typeof(ScreenSize).Assembly.GetType(name) ?? throw new MissingScript(name);
		}

		/// <summary>A root object of the scene carrying the named script (and others), named after the first.</summary>
		static GameObject Root(string script, params string[] more)
		{
			GameObject go = Engine.SceneObject(script, Script(script));
			foreach (string s in more)
				Engine.AddSceneComponent(go, Script(s));
			return go;
		}

		/// <summary>The object behind a component's field (a placeholder unless the code set it).</summary>
		static GameObject Field(GameObject owner, string script, string field)
		{
			Component c = owner.GetComponent(Script(script));
			string[] parts = field.Split('[', ']');
			object value = c.GetType().GetField(parts[0], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(c);
			if (parts.Length > 1)
				value = ((System.Array)value).GetValue(int.Parse(parts[1]));
			return value as GameObject ?? ((Component)value).gameObject;
		}

		/// <summary>Puts a script on a scene object.</summary>
		static Component On(GameObject go, string script) { return Engine.AddSceneComponent(go, Script(script)); }
	}
}
