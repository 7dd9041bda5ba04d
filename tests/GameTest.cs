using System;
using System.IO;
using Play;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test: a fresh engine with the host's scene and prefab lists, an empty PlayerPrefs file of its own,
/// and the game's statics as a new start of the program has them.</summary>
public abstract class GameTest : IDisposable
{
	readonly string m_prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS", m_prefs);
		Engine.Reset();
		AuiButton.modalActive = false;
		AuiButton.topWindowNum = 0;
		SlotSceneManager.bInitModeSelect = false;
		InGameManager.GameMode = 0;
		InGameManager.BonusGameRun = false;
		InGameManager.g_bLevelUp = false;
		InGameManager.m_iSurvivalTotalKills = 0;
		PlayerprefManager.szChapter = "1";
		PlayerprefManager.szStage = "1";
		PlayerprefManager.szSurvivalWave = "1";
		PlayerprefManager.stageMode = 0;
		PlayerprefManager.curSelectSlot = 0;
		DataRegistry.SetSlot(0);
		StoreLib.AnswerPaid = false;
		Pay.AnswerPaid = false;
		if (GameData.g_bSetup)
			GameData.SetLanguage(0);
	}

	/// <summary>Starts the game at a scene, as the host does.</summary>
	protected static void Start(string scene) { Host.Start(scene); }

	protected static void Wait(float seconds) { Engine.Run(seconds); }

	public void Dispose()
	{
		File.Delete(m_prefs);
	}
}
