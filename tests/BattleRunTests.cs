/*
 * Plays campaign stages, the bonus run, survival waves and the prologue through BattleTest's
 * helpers, then checks what the battle writes to the save and shows on its boards. A test starts a
 * battle with Battle or Survival and moves game time on with PlayUntil or Wait. It reaches into
 * private fields and methods by reflection, either to read state or to force an outcome such as a
 * wave's result. Survival sets the static game mode and wave before the scene loads, and the
 * battle reads them while it sets up.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Play;
using Xunit;

/// <summary>The battle's other jobs: skills, coins and drops, XP and level-up, the bonus run, survival, the prologue (J25-J27, J32-J34).</summary>
public class BattleRunTests : BattleTest
{
	/// <summary>Starts a survival wave as the slot scene's BtSurvival and the result board's next wave do.</summary>
	static InGameManager Survival(string wave, params string[] save)
	{
		// GameMode and szSurvivalWave are statics, and they are set before Battle loads _InGame0.
		// Battle still needs a "chapter_stage" string, and "1_1" fills it.
		InGameManager.GameMode = 1;
		PlayerprefManager.InitSurvival();
		PlayerprefManager.szSurvivalWave = wave;
		return Battle("1_1", save);
	}

	static void Invoke(object owner, string method, params object[] args)
	{
		// Looks the method up by name among both public and non-public instance methods. An
		// unknown name makes GetMethod return null, and the call then throws.
		owner.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(owner, args);
	}

	[Fact]
	public void SkillsFireWhenChargedHurtOrHealAndRechargeFromTheBook()
	{
		InGameManager game = Battle("1_1");
		// PlayUntil gives the battle up to 10 game seconds to reach action flag 1, the state the
		// skill touches are tried from.
		Assert.True(PlayUntil(() => Private<int>(game, "m_iCurActionFlag") == 1, 10f));
		// the icebolt's and the meteor's hit boxes come on after a second: an enemy takes each one's own damage
		EnemyManager[] enemies = GameObject.FindGameObjectsWithTag("Enemy").Select(e => e.GetComponent<EnemyManager>()).ToArray();
		// Each pair is a touch area and the damage of the skill it fires. Some enemy's
		// m_iBefDamage must show that damage less its own defence: damage 50 against defence 10
		// shows 40.
		foreach ((int area, int damage) in new[] { (4, GameData.g_xSkillList[0].iBlizzardDamage), (2, GameData.g_xSkillList[0].iMeteorDamage) })
		{
			TouchArea(area);
			Assert.True(PlayUntil(() => enemies.Any(e => Private<int>(e, "m_iBefDamage") == damage - Private<int>(e, "m_iDef")), 2f));
		}
		// Area 3 opens the skill panel g_ObjSkill[1] and hides skill buttons 1 to 3.
		TouchArea(3);
		Assert.True(game.g_ObjSkill[1].activeSelf);
		Assert.False(game.g_BtSkill[1].activeSelf || game.g_BtSkill[2].activeSelf || game.g_BtSkill[3].activeSelf);
		CharacterManager sword = Unit(1);
		sword.SetDamage(150);
		int hurt = sword.m_iHp;
		TouchArea(5);
		// Healing adds iHealDamage to the hurt hp but never goes past m_iMaxHp.
		Assert.Equal(System.Math.Min(sword.m_iMaxHp, hurt + GameData.g_xSkillList[0].iHealDamage), sword.m_iHp);
		Assert.False(game.g_BtSkill[0].activeSelf);
		// The heal button comes back after iHealMp / 4 * 2 seconds; an iHealMp of 20 gives 10. It
		// must still be gone 3 seconds before that and must be back within 2 seconds after it.
		float charge = GameData.g_xSkillList[0].iHealMp / 4f * 2f;
		Assert.False(PlayUntil(() => game.g_BtSkill[0].activeSelf, charge - 3f));
		Assert.True(PlayUntil(() => game.g_BtSkill[0].activeSelf, 5f));
	}

	[Fact]
	public void CoinsAddOneGoldEachWhenTheHeroReachesThem()
	{
		InGameManager game = Battle("1_2");
		// Gold starts at "0" and the clear board must not be up yet, so any gold gained came from
		// coins, not the clear reward.
		Assert.True(PlayUntil(() => PlayerprefManager.GetValue("GoldCount") != "0", 45f));
		Assert.False(game.g_ObjClearBoard.activeInHierarchy);
		Assert.InRange(int.Parse(PlayerprefManager.GetValue("GoldCount")), 1, 3);
	}

	[Fact]
	public void ADeadEnemysDropAddsTheItemOrAGemForAGift()
	{
		Battle("1_1", "GemCount=3");
		Assert.True(PlayUntil(() => GameObject.FindGameObjectsWithTag("Enemy").Count(e => e.activeInHierarchy) >= 2, 20f));
		Wait(0.1f);
		EnemyManager[] enemies = GameObject.FindGameObjectsWithTag("Enemy").Where(e => e.activeInHierarchy).Select(e => e.GetComponent<EnemyManager>()).Take(2).ToArray();
		// Drop codes are set directly on two active enemies. Code 5001 must add one ItemCount5001,
		// and code 6001 must add a gem, taking 3 to 4.
		typeof(EnemyManager).GetField("m_iDropItemCode", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(enemies[0], 5001);
		typeof(EnemyManager).GetField("m_iDropItemCode", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(enemies[1], 6001);
		foreach (EnemyManager e in enemies)
			e.SetDamage(-1, 100000, 1, false, false);
		Wait(0.5f);
		Assert.Equal("1", PlayerprefManager.GetValue("ItemCount5001"));
		Assert.Equal("4", PlayerprefManager.GetValue("GemCount"));
	}

	[Fact]
	public void KillsRaiseTheHeroLevelAtTheXpThresholdAndTheBoardRaisesTheChosenSkill()
	{
		InGameManager game = Battle("1_1");
		// next is the XP needed for level 2.
		int next = GameData.g_xHeroXp[1].iXp;
		game.ResetHeroXp(next - 1);
		Assert.Equal(("1", (next - 1).ToString()), (PlayerprefManager.GetValue("HeroLevel"), PlayerprefManager.GetValue("HeroXp")));
		// Adding next - 1 keeps level 1. Adding 5 more reaches level 2 with HeroXp at exactly
		// next, so the 4 beyond it are dropped. With next at 100: 99, then 100.
		game.ResetHeroXp(5);
		Assert.Equal(("2", next.ToString()), (PlayerprefManager.GetValue("HeroLevel"), PlayerprefManager.GetValue("HeroXp")));
		// A further 5 gained before the level-up board has been dealt with leaves HeroXp at next.
		game.ResetHeroXp(5);
		Assert.Equal(next.ToString(), PlayerprefManager.GetValue("HeroXp"));
		Wait(1.2f);
		LevelUp board = game.g_ObjLevelUpBoard.GetComponent<LevelUp>();
		Assert.True(board.gameObject.activeInHierarchy);
		Assert.Equal(0f, Time.timeScale);
		// selectResult holds the skill indexes on offer, and index 1 is the middle button's skill.
		int center = Private<int[]>(board, "selectResult")[1];
		Host.Click(board.BtSkillUp[1].gameObject);
		Assert.Equal("1", PlayerprefManager.GetValue(PlayerprefManager.SkillName[center]));
		// Exactly one skill name reads "1" afterwards: the chosen one.
		Assert.Equal(1, PlayerprefManager.SkillName.Count(k => PlayerprefManager.GetValue(k) == "1"));
		Assert.False(board.gameObject.activeInHierarchy);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void AMaxedSkillIsNotOfferedAndXpGoesOnOnceAllAre()
	{
		// The tables are loaded first because the save strings below read g_xLevelReward.
		GameData.Init();
		// Each of the eight skills is set to its limit, except skill 0, which is one below it. So
		// only skill 0 can be offered: selectResult is {0, -1, -1}, and one button shows.
		string[] maxed = Enumerable.Range(0, 8).Select(i => PlayerprefManager.SkillName[i] + "=" + (GameData.g_xLevelReward[i].iLimiteAddLevel - (i == 0 ? 1 : 0))).ToArray();
		InGameManager game = Battle("1_1", maxed);
		game.ResetHeroXp(GameData.g_xHeroXp[1].iXp);
		Wait(1.2f);
		LevelUp board = game.g_ObjLevelUpBoard.GetComponent<LevelUp>();
		Assert.Equal(new[] { 0, -1, -1 }, Private<int[]>(board, "selectResult"));
		Assert.Equal(1, board.BtSkillUp.Count(b => b.gameObject.activeInHierarchy));
		Host.Click(board.BtSkillUp[0].gameObject);
		Assert.Equal(GameData.g_xLevelReward[0].iLimiteAddLevel.ToString(), PlayerprefManager.GetValue(PlayerprefManager.SkillName[0]));
		// every skill is maxed: the next board closes at once, and later kills still count
		game.ResetHeroXp(GameData.g_xHeroXp[2].iXp - GameData.g_xHeroXp[1].iXp);
		Wait(1.2f);
		Assert.Equal(("3", 1f), (PlayerprefManager.GetValue("HeroLevel"), Time.timeScale));
		Assert.False(board.gameObject.activeInHierarchy);
		game.ResetHeroXp(5);
		// Now that every skill is maxed, the 5 extra XP is kept on top of the level-3 threshold.
		Assert.Equal((GameData.g_xHeroXp[2].iXp + 5).ToString(), PlayerprefManager.GetValue("HeroXp"));
	}

	[Fact]
	public void TheBonusRunJumpsTakesCoinsAndClearsAtTheFlag()
	{
		InGameManager.BonusGameRun = true;
		InGameManager game = Battle("1_3");
		Assert.True(PlayUntil(() => InGameManager.m_bGameStart, 5f));
		Wait(0.5f);
		CharacterManager hero = Unit(0);
		// One jump press must lift the hero more than 20 units within 0.2 seconds. A second press
		// in the air must play the double-jump sound as the last one-shot.
		float ground = hero.transform.position.y;
		Host.Click("g_BtJump");
		Assert.True(hero.g_bJump);
		Wait(0.2f);
		Assert.True(hero.transform.position.y > ground + 20f);
		Host.Click("g_BtJump");
		Assert.Equal(ConstList.SL_hero_Doublejump.ToString(), PlayerprefManager.scSp.m_audioEffect.lastOneShot.name);
		Assert.True(PlayUntil(() => game.g_ObjClearBoard.activeInHierarchy, 60f));
		Assert.Equal("1", PlayerprefManager.GetValue("Clear1_3"));
		// the rolling stones on the way hit the hero
		Assert.True(hero.m_iHp < hero.m_iMaxHp);
		ClearBoard board = game.g_ObjClearBoard.GetComponent<ClearBoard>();
		// Coins taken is the saved gold minus the board's clear gold and bonus. It must be at
		// least 1 and at most the number of coins 1_3's table places.
		int coinsTaken = int.Parse(PlayerprefManager.GetValue("GoldCount")) - board.ClearGold.shownValue - board.ClearGoldBonus.shownValue;
		Assert.InRange(coinsTaken, 1, GameData.g_xStageMonCount.Where(r => r.szStage == "1_3" && r.szMonName == "Mon_coin").Sum(r => r.iMonCount));
	}

	[Fact]
	public void ASurvivalWaveClearSavesTheRecordAndTheBoardGoesToTheNextWave()
	{
		InGameManager game = Survival("1");
		Assert.True(PlayUntil(() => game.g_ObjSurvivalBoard.activeInHierarchy, 100f));
		// The kill count for wave 1 is every monster of that wave in the table except coins.
		int kills = GameData.g_xSurvivalMonCount.Where(r => r.szStage == "1" && r.szMonName != "Mon_coin").Sum(r => r.iMonCount);
		Assert.Equal(("1", kills.ToString()), (PlayerprefManager.GetValue("SurvivalWave"), PlayerprefManager.GetValue("SurvivalTotalKills")));
		Assert.NotEqual("0", PlayerprefManager.GetValue("SurvivalPlayTime"));
		// The next-wave button moves the wave to "2", keeps survival mode and loads a new
		// InGameManager.
		Click("_BtSurvivalResultNextBattle");
		Assert.Equal("2", PlayerprefManager.szSurvivalWave);
		Assert.Equal(1, InGameManager.GameMode);
		Assert.NotSame(game, Game);
	}

	[Fact]
	public void ASurvivalWaveTakesItsSpotsFromItsOwnTimeRow()
	{
		Survival("5");
		// EnemyInfo's battle-time index must point to the survival time row of wave 5, not to a
		// campaign row.
		Assert.Equal("5", GameData.g_xNewBattleTimeSurvival[EnemyInfo.GetBattleTimeIdx()].szStage);
	}

	/// <summary>
	/// The saved record is wave 2 with 10 kills in 100 seconds. More kills win (12 in 200), and
	/// equal kills in less time win (10 in 80). Equal kills in more time, or fewer kills, keep 10
	/// and 100. The wave becomes "3" in every row.
	/// </summary>
	[Theory]
	[InlineData(12, 200, "12", "200")]
	[InlineData(10, 80, "10", "80")]
	[InlineData(10, 120, "10", "100")]
	[InlineData(8, 50, "10", "100")]
	public void SurvivalRecordsKeepMoreKillsOrEqualKillsInLessTime(int kills, int time, string savedKills, string savedTime)
	{
		InGameManager game = Survival("3", "SurvivalWave=2", "SurvivalTotalKills=10", "SurvivalPlayTime=100");
		InGameManager.m_iSurvivalTotalKills = kills;
		PlayerprefManager.fSurvivalTimer = time;
		typeof(InGameManager).GetField("m_fCurTimeLimite", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(game, Private<float>(game, "m_fInitTimeLimite"));
		Invoke(game, "SurvivalResult", true);
		Assert.Equal(("3", savedKills, savedTime), (PlayerprefManager.GetValue("SurvivalWave"), PlayerprefManager.GetValue("SurvivalTotalKills"), PlayerprefManager.GetValue("SurvivalPlayTime")));
	}

	[Fact]
	public void TheLastWaveEndsInAllClearAndGoesBackToTheModeChoice()
	{
		// Wave 30 shows the all-clear sprite and hides the next-stage button. Its button leads
		// back to _SelectSlot with the mode choice flagged.
		InGameManager game = Survival("30");
		Invoke(game, "SurvivalResult", true);
		SurvivalClearBoard board = game.g_ObjSurvivalBoard.GetComponent<SurvivalClearBoard>();
		Assert.True(board.SuvivalAllClear.gameObject.activeInHierarchy && board.SuvivalAllClear.isVisible);
		Assert.False(board.SuvivalClearBtNextStage.gameObject.activeInHierarchy);
		Click("_BtSurvivalResultAllClear");
		Assert.Equal("_SelectSlot", Application.loadedLevelName);
		Assert.True(SlotSceneManager.bInitModeSelect);
	}

	[Fact]
	public void ContinuingALostWaveCostsGemsOrOffersTheGemShop()
	{
		// Runs once with one gem too few and once with five gems to spare.
		foreach (int gems in new[] { PlayerprefManager.survivalContinueGem - 1, PlayerprefManager.survivalContinueGem + 5 })
		{
			InGameManager game = Survival("4", "GemCount=" + gems);
			Unit(0).SetDamage(100000);
			Assert.True(PlayUntil(() => game.g_ObjSurvivalBoard.activeInHierarchy, 15f));
			Click("_BtSurvivalResultContinue");
			if (gems < PlayerprefManager.survivalContinueGem)
			{
				// Too few gems: a popup shows, the gems stay as they were, and the yes button
				// opens the gem shop.
				Assert.True(game.g_ObjPopup.activeInHierarchy);
				Assert.Equal(gems.ToString(), PlayerprefManager.GetValue("GemCount"));
				Click("PopupYes");
				Assert.True(game.g_ObjGemShop.activeInHierarchy);
			}
			else
			{
				// Enough gems: the cost is taken, leaving 5, and wave 4 loads again in a new
				// InGameManager.
				Assert.Equal("5", PlayerprefManager.GetValue("GemCount"));
				Assert.NotSame(game, Game);
				Assert.Equal("4", PlayerprefManager.szSurvivalWave);
			}
		}
	}

	[Fact]
	public void ThePrologueShowsItsHelpAndTheBossLinesThenLosesToIntroOut()
	{
		InGameManager game = Battle("4_0");
		// The prologue opens its help window, and its enemies include EnemyKind_39.
		Assert.True(game.g_ObjHelpWindow.activeInHierarchy);
		Assert.Contains(EnemyInfo.m_EnemyArray, e => e.name == "EnemyKind_39");
		Assert.True(PlayUntil(() => !game.g_ObjHelpWindow.activeInHierarchy, 40f));
		// After the help window closes by itself, the text box comes up with the introDie1 line
		// while the scene is still _InGame0. Then _IntroOut follows within 10 seconds.
		Assert.True(PlayUntil(() => game.m_ObjItroTxtBox.activeInHierarchy, 120f));
		Assert.Equal(Msg.introDie1, game.m_ObjItroTxtBox.GetComponent<IntroTxtBox>().iTxtIndex);
		Assert.Equal("_InGame0", Application.loadedLevelName);
		Assert.True(PlayUntil(() => Application.loadedLevelName == "_IntroOut", 10f));
	}

	[Fact]
	public void ThePrologueLostBeforeItsBossShowsEndsWithoutError()
	{
		Battle("4_0");
		// EnemyKind_39 is still inactive when the hero is killed, and the loss must raise no
		// error.
		Assert.False(EnemyInfo.m_EnemyArray.First(e => e.name == "EnemyKind_39").activeSelf);
		Unit(0).SetDamage(100000);
		Wait(1f);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ASurvivalStoneStartsAtItsSpotAsInTheCampaign()
	{
		// Tables are loaded before a Mon_r row is appended for survival wave 1 at spot 2.
		GameData.Init();
		int stone = GameData.GetMonIndex("Mon_r");
		GameData.g_xSurvivalMonCount = GameData.g_xSurvivalMonCount.Append(new GameData.StageMonCount { szStage = "1", iSpot = 2, szMonName = "Mon_r", iMonCount = 1, iIndex = stone }).ToArray();
		Survival("1");
		// The stone's start height must be 138.
		Assert.Equal(138f, EnemyInfo.m_scEnemy.First(s => s.name == "EnemyKind_" + stone).g_vInitPos.y);
		Assert.Empty(Engine.Errors);
	}
}
