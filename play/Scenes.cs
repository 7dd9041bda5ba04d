// The host's scene list: for each scene, the game components on its root objects and on the named
// placeholders that nothing in the code adds or looks up, as the missing scene files had them.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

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
		static GameObject Field(GameObject owner, string script, string field) { return Obj(Get(owner, script, field)); }

		/// <summary>Puts a script on a scene object.</summary>
		static Component On(GameObject go, string script) { return Engine.AddSceneComponent(go, Script(script)); }

		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		static object Get(GameObject owner, string script, string field)
		{
			Component c = owner.GetComponent(Script(script));
			return c.GetType().GetField(field, Fields).GetValue(c);
		}

		static void Set(GameObject owner, string script, string field, object value)
		{
			Component c = owner.GetComponent(Script(script));
			c.GetType().GetField(field, Fields).SetValue(c, value);
		}

		/// <summary>The scene object behind a field's value; none for an asset (a material, a texture).</summary>
		static GameObject Obj(object value) { return value as GameObject ?? (value as Component)?.gameObject; }

		/// <summary>Cuts an array field of placeholders to the scene's size; those past it go. Returns its objects.</summary>
		static GameObject[] Size(GameObject owner, string script, string field, int n)
		{
			Array sized = Cut((Array)Get(owner, script, field), n);
			Set(owner, script, field, sized);
			GameObject[] objects = new GameObject[n];
			for (int i = 0; i < n; i++)
				objects[i] = Obj(sized.GetValue(i));
			return objects;
		}

		static T[] Cut<T>(T[] placeholders, int n) where T : Object { return (T[])Cut((Array)placeholders, n); }

		/// <summary>An array of placeholders cut to the size its scene had; those past it are hidden and go.</summary>
		static Array Cut(Array all, int n)
		{
			Array sized = Array.CreateInstance(all.GetType().GetElementType(), n);
			Array.Copy(all, sized, Math.Min(n, all.Length));
			for (int i = n; i < all.Length; i++)
			{
				Object extra = (Object)all.GetValue(i);
				if (Obj(extra) != null)
					Obj(extra).SetActive(false);
				Object.Destroy(Obj(extra) ?? extra);
			}
			return sized;
		}

		/// <summary>Puts another scene object in an array field's place (the scene referred to one object from two fields).</summary>
		static GameObject Replace(GameObject owner, string script, string field, int index, GameObject go)
		{
			Array arr = (Array)Get(owner, script, field);
			Object.Destroy(Obj(arr.GetValue(index)));
			arr.SetValue(go, index);
			return go;
		}

		static void Under(GameObject parent, params GameObject[] children)
		{
			foreach (GameObject child in children)
				child.transform.parent = parent.transform;
		}

		/// <summary>Gives scene objects, in order, the names the scene file gave them and the code compares; null keeps the field's name.</summary>
		static GameObject[] Named(GameObject[] objects, params string[] names)
		{
			for (int i = 0; i < names.Length; i++)
				objects[i].name = names[i] ?? objects[i].name;
			return objects;
		}

		static void Hide(params GameObject[] objects)
		{
			foreach (GameObject go in objects)
				go.SetActive(false);
		}

		static void Modal(params GameObject[] buttons)
		{
			foreach (GameObject go in buttons)
				go.GetComponent<AuiButton>().isModal = true;
		}
	}
}
