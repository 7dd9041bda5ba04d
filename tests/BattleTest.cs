using System;
using System.Reflection;
using Play;
using UnityEngine;

/// <summary>A battle as the host plays it: a save in slot 0 with a hero, then _InGame0 at a stage.</summary>
public abstract class BattleTest : GameTest
{
	/// <summary>
	/// Looked up each time: a restart brings a new InGameManager, which the NotSame checks rely on.
	/// </summary>
	protected static InGameManager Game { get { return GameObject.Find("CameraInGame").GetComponent<InGameManager>(); } }

	protected static CharacterManager Unit(int index) { return InGameManager.m_scChaManager[index]; }

	/// <summary>Saves slot 0 with a hero and the given "Key=Value"s, then starts the battle at "chapter_stage".</summary>
	protected static InGameManager Battle(string stage, params string[] save)
	{
		// The hero's InfoExist and HeroName come first, so given pairs can override them.
		Save(save);
		// "1_1" gives chapter "1" and stage "1".
		PlayerprefManager.szChapter = stage.Split('_')[0];
		PlayerprefManager.szStage = stage.Split('_')[1];
		Start("_InGame0");
		Wait(1f);
		return Game;
	}

	protected static void Save(params string[] save)
	{
		DataRegistry.SetSlot(0);
		PlayerprefManager.SetValue("InfoExist", "1");
		PlayerprefManager.SetValue("HeroName", "0");
		foreach (string kv in save)
			PlayerprefManager.SetValue(kv.Split('=')[0], kv.Split('=')[1]);
		PlayerPrefs.Save();
	}

	/// <summary>Plays on, taking the first skill whenever the level-up board asks, until done or the game seconds pass.</summary>
	protected static bool PlayUntil(Func<bool> done, float seconds)
	{
		// Steps of 0.25 game seconds, done checked before each step and once at the end; 1 s
		// allows at most 4 steps.
		for (float t = 0f; t < seconds && !done(); t += 0.25f)
		{
			// CameraInGame is looked for only in _InGame0; the board stops time, so the first
			// skill is taken for the play to go on.
			if (Application.loadedLevelName == "_InGame0" && Game.g_ObjLevelUpBoard.activeInHierarchy)
				Host.Click(Game.g_ObjLevelUpBoard.GetComponent<LevelUp>().BtSkillUp[0].gameObject);
			Wait(0.25f);
		}
		return done();
	}

	/// <summary>A touch in one of the battle's touch areas (Scenes.BattleTouchAreas).</summary>
	protected static void TouchArea(int area)
	{
		Rect r = Scenes.BattleTouchAreas[area];
		// The centre of the area's rectangle.
		Host.Touch(r.x + r.width / 2, r.y + r.height / 2);
	}

	protected static T Private<T>(object owner, string field)
	{
		// Public fields too; a wrong name makes GetField return null and the read throw.
		return (T)owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
	}

	/// <summary>Touches a button by the name its scene gives it, a moment after it shows.</summary>
	protected static void Click(string sceneName)
	{
		Wait(0.5f);
		Host.Click(sceneName);
	}
}
