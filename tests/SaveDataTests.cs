/*
 * Checks GameData tables and PlayerprefManager helpers by calling them directly, and starts a
 * scene only for the scene-loading test.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The save slots, scene loading, stage/level/wave steps and the data tables that every scene rests on.</summary>
public class SaveDataTests : GameTest
{
	[Fact]
	public void EveryTableLoadsWithTheSizesItsReadersUse()
	{
		// Only filled entries are counted, so the character and monster arrays may hold null
		// slots.
		GameData.Init();
		Assert.Equal(5, GameData.g_xCharacterInfo.Count(c => c != null));
		Assert.Equal(58, GameData.g_xMonsterInfo.Count(m => m != null));
		Assert.All(new object[][] { GameData.g_xSkillList, GameData.g_xNewBattleTime, GameData.g_xNewBattleTimeSurvival,
			GameData.g_xHeroXp, GameData.g_xUnitLevelTable, GameData.g_xStageReward, GameData.g_xStageRewardSurvival,
			GameData.g_xLevelReward, GameData.g_xMessageKor, GameData.g_xMessageEng, GameData.g_xMessageJpn,
			GameData.g_xItemList, GameData.g_xGiftList, GameData.g_xCardEvent }, table => Assert.DoesNotContain(null, table));
		// Expected lengths match the arrays in the second list, in order; the shown g_xMessage is
		// checked rather than a language table.
		Assert.Equal(new[] { 99, 80, 30, 299, 99, 80, 30, 8, 73, 186, 40, 20 }, new[] { GameData.g_xSkillList.Length,
			GameData.g_xNewBattleTime.Length, GameData.g_xNewBattleTimeSurvival.Length, GameData.g_xHeroXp.Length,
			GameData.g_xUnitLevelTable.Length, GameData.g_xStageReward.Length, GameData.g_xStageRewardSurvival.Length,
			GameData.g_xLevelReward.Length, GameData.g_xMessage.Length, GameData.g_xItemList.Length,
			GameData.g_xGiftList.Length, GameData.g_xCardEvent.Length });
		// Stage rows are keyed as chapter_stage text, such as "2_7"; survival rows below use the
		// bare wave number.
		for (int ch = 1; ch <= 4; ch++)
			for (int st = 1; st <= 20; st++)
				Assert.Contains(GameData.g_xStageMonCount, r => r.szStage == ch + "_" + st);
		for (int wave = 1; wave <= 30; wave++)
			Assert.Contains(GameData.g_xSurvivalMonCount, r => r.szStage == wave.ToString());
		Assert.Contains(GameData.g_xStageMonCount, r => r.szStage == "4_0" && r.iIndex == 39);
	}

	[Fact]
	public void TheSpotTablesKeepTheirRowsBeforeABlankLine()
	{
		// These are the real resource files, so their text is kept here and written back in
		// finally, even when an assertion fails.
		string[] files = { Path.Combine(Resources.Folder, "GameData", "StageMonSpot.txt"), Path.Combine(Resources.Folder, "GameData", "Survival_StageMon.txt") };
		string[] texts = files.Select(File.ReadAllText).ToArray();
		try
		{
			foreach (string file in files)
				File.AppendAllText(file, "\n");
			GameData.Init();
			// Trim removes the blank line the appended newline made, so the expected row count is
			// the file's own line count: three lines plus the newline still expect three rows.
			Assert.Equal(texts[0].Trim().Split('\n').Length, GameData.g_xStageMonCount.Length);
			Assert.Equal(texts[1].Trim().Split('\n').Length, GameData.g_xSurvivalMonCount.Length);
		}
		finally
		{
			for (int i = 0; i < files.Length; i++)
				File.WriteAllText(files[i], texts[i]);
		}
	}

	[Fact]
	public void EachSlotKeepsItsOwnSaveAndDeletingClearsOnlyThatSlot()
	{
		// Reads and writes go to the selected slot, and a fresh slot gives defaults such as "-1"
		// and "1".
		DataRegistry.SetSlot(0);
		Assert.Equal("-1", PlayerprefManager.GetValue("HeroName"));
		Assert.Equal("1", PlayerprefManager.GetValue("BookLevel"));
		PlayerprefManager.SetValue("GoldCount", "120");
		PlayerprefManager.SetValue("HeroName", "2");
		DataRegistry.SetSlot(1);
		Assert.Equal("0", PlayerprefManager.GetValue("GoldCount"));
		PlayerprefManager.SetValue("GoldCount", "7");
		PlayerprefManager.SetValue("InfoExist", "1");

		// After both calls for slot 0 the reads give defaults, not slot 1's "7"; selecting slot 1
		// again shows its values survived.
		DataRegistry.DeleteSlot(0);
		PlayerprefManager.ResetSlotInfo(0);
		Assert.Equal("0", PlayerprefManager.GetValue("GoldCount"));
		Assert.Equal("-1", PlayerprefManager.GetValue("HeroName"));
		DataRegistry.SetSlot(1);
		Assert.Equal("7", PlayerprefManager.GetValue("GoldCount"));
		Assert.Equal("1", PlayerprefManager.GetValue("InfoExist"));
	}

	[Fact]
	public void LoadSceneSetsTheSurvivalAndBonusFlagsAndShowsTheLoadingScreen()
	{
		Start("_Init");
		PlayerprefManager.Init();
		// The second argument sets GameMode 1 and the third sets BonusGameRun; a call with only a
		// scene name clears both.
		PlayerprefManager.LoadScene("_InGame0", true, false);
		Assert.True(InGameManager.GameMode == 1 && !InGameManager.BonusGameRun);
		Assert.True(PlayerprefManager.ObjLoading.activeSelf);
		PlayerprefManager.LoadScene("_InGame0", false, true);
		Assert.True(InGameManager.GameMode == 0 && InGameManager.BonusGameRun);
		PlayerprefManager.LoadScene("_Stage");
		Assert.True(InGameManager.GameMode == 0 && !InGameManager.BonusGameRun);
		// One engine frame runs before the level name is checked.
		Engine.Frame();
		Assert.Equal("_Stage", Application.loadedLevelName);
	}

	[Fact]
	public void StageLevelAndWaveStepsStopAtTheirEnds()
	{
		PlayerprefManager.szChapter = "1";
		PlayerprefManager.szStage = "20";
		// Stage 20 ends a chapter, so 1-20 steps to 2-1, while 4-20 has no next stage and stays.
		PlayerprefManager.SetNextStage();
		Assert.Equal(("2", "1"), (PlayerprefManager.szChapter, PlayerprefManager.szStage));
		PlayerprefManager.szChapter = "4";
		PlayerprefManager.szStage = "20";
		PlayerprefManager.SetNextStage();
		Assert.Equal(("4", "20"), (PlayerprefManager.szChapter, PlayerprefManager.szStage));

		// Two steps from level 2 give 3, so the level stops at 3.
		PlayerprefManager.SetValue("GameLevel", "2");
		PlayerprefManager.SetNextLevel();
		PlayerprefManager.SetNextLevel();
		Assert.Equal("3", PlayerprefManager.GetValue("GameLevel"));

		PlayerprefManager.InitSurvival();
		// After InitSurvival, 28 steps still allow a next wave, the 29th ends that, and a further
		// step leaves the wave at "30".
		for (int i = 0; i < 28; i++)
			PlayerprefManager.SetNextWave();
		Assert.True(PlayerprefManager.CheckNextWave());
		PlayerprefManager.SetNextWave();
		Assert.False(PlayerprefManager.CheckNextWave());
		PlayerprefManager.SetNextWave();
		Assert.Equal("30", PlayerprefManager.szSurvivalWave);
	}

	[Fact]
	public void SetLanguageSwitchesTheShownMessages()
	{
		GameData.Init();
		GameData.SetLanguage(1);
		// Message 68 differs between the two tables, so each assertion shows which table
		// g_xMessage now reads from.
		Assert.Equal(GameData.g_xMessageEng[68].szMain, GameData.g_xMessage[68].szMain);
		GameData.SetLanguage(0);
		Assert.Equal(GameData.g_xMessageKor[68].szMain, GameData.g_xMessage[68].szMain);
		Assert.NotEqual(GameData.g_xMessageEng[68].szMain, GameData.g_xMessage[68].szMain);
	}
}
