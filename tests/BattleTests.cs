/*
 * Plays campaign stages through BattleTest's helpers, from the set-up read from the save and
 * tables, through movement, fighting and damage, to the clear board, the failed board and the
 * pause menu. Some tests let the battle run with PlayUntil. Others force an outcome by writing
 * private fields such as the time left or the game level, then invoking the private StageClear.
 * The board buttons are then pressed with Click, which waits half a second before touching.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Play;
using Xunit;

/// <summary>A campaign battle from its set-up to the clear or the time-out (J22-J24, J28-J31, J43).</summary>
public class BattleTests : BattleTest
{
	[Fact]
	public void SetUpTakesTheTeamEnemiesTimeSkillsAndMusicFromTheSaveAndTables()
	{
		// ArcherExist 1 fills character slot 2, and slot 3 stays null.
		InGameManager game = Battle("1_1", "ArcherExist=1", "BookLevel=3");
		Assert.NotNull(InGameManager.m_gObjCharacter[2]);
		Assert.Null(InGameManager.m_gObjCharacter[3]);
		// Enemy count, time limit and skill recharge all come from the tables. The limit is row
		// 0's full time plus one second. With BookLevel 3, the first regen time is the heal cost
		// of g_xSkillList[2].
		Assert.Equal(GameData.g_xStageMonCount.Where(r => r.szStage == "1_1").Sum(r => r.iMonCount), EnemyInfo.m_EnemyArray.Length);
		Assert.Equal(GameData.g_xNewBattleTime[0].iFullTime + 1f, Private<float>(game, "m_fInitTimeLimite"));
		Assert.Equal(GameData.g_xSkillList[2].iHealMp, Private<float[]>(game, "m_fMaxSkillRegenTime")[0]);
		// The music clip's name must parse as a number inside the battle-music range.
		Assert.InRange(int.Parse(PlayerprefManager.scSp.m_audioMusic.clip.name), ConstList.SL_bgm_battle1, ConstList.SL_bgm_battle5);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheHeroMovesAttacksAndCyclesWeaponsByTouch()
	{
		InGameManager game = Battle("1_1", "HeroWeaponFireIdx=2011", "HeroWeaponIceIdx=3011");
		Assert.True(PlayUntil(() => Private<int>(game, "m_iCurActionFlag") == 1, 10f));
		CharacterManager hero = Unit(0);
		float x = hero.transform.position.x;
		// Five touches in area 1 must move the hero right by more than 20 units.
		for (int i = 0; i < 5; i++)
			TouchArea(1);
		Assert.True(hero.transform.position.x > x + 20f);
		Wait(1.5f);
		// An attack touch in area 6 hides skill button 4 and puts a missile in the scene within a
		// second.
		TouchArea(6);
		Assert.True(hero.m_bAttack);
		Assert.False(game.g_BtSkill[4].activeSelf);
		Assert.True(PlayUntil(() => Object.FindObjectsOfType(typeof(missile)).Length > 0, 1f));
		// the fire wand throws fire, the ice wand ice (CharacterManager's atkKindFire 0, atkKindIce 1)
		TouchArea(7);
		// Each touch in area 7 moves to the next weapon sprite and sets the matching attack kind.
		Assert.True(game.g_SpChangeWeapon[0].isVisible && !game.g_SpChangeWeapon[2].isVisible);
		Assert.True(PlayUntil(() => Private<int>(hero, "m_iAttackKind") == 0, 2f));
		TouchArea(7);
		Assert.True(game.g_SpChangeWeapon[1].isVisible);
		Assert.True(PlayUntil(() => Private<int>(hero, "m_iAttackKind") == 1, 2f));
	}

	[Fact]
	public void AUnitsSpeechBubbleShowsWhileThePartyWalksAndHidesAgain()
	{
		Battle("1_1");
		Assert.True(PlayUntil(() => GameObject.Find("ChaMsgBoard(Clone)") != null && GameObject.Find("ChaMsgImgText(Clone)") != null, 20f));
		Assert.True(PlayUntil(() => GameObject.Find("ChaMsgBoard(Clone)") == null, 2f));
	}

	[Fact]
	public void AlliesFollowFightAndReviveAfterTheirResetTime()
	{
		Battle("1_1");
		CharacterManager sword = Unit(1);
		// Waits until the sword unit is past x 200 and some enemies are down, so it is in the
		// fight before being killed.
		Assert.True(PlayUntil(() => sword.transform.position.x > 200f && EnemyInfo.g_iEnemyCount < 5, 20f));
		sword.SetDamage(100000);
		Wait(1f);
		Assert.Equal("Die", sword.tag);
		// The unit must stay dead for characterResetTime[1] minus 2 seconds, be back within 4
		// more, and return with full hp.
		Assert.False(PlayUntil(() => sword.tag != "Die", InGameManager.characterResetTime[1] - 2f));
		Assert.True(PlayUntil(() => sword.tag != "Die", 4f));
		Assert.Equal(sword.m_iMaxHp, sword.m_iHp);
	}

	[Fact]
	public void EnemiesComeAttackAndDie()
	{
		Battle("1_1");
		CharacterManager sword = Unit(1);
		// The first enemy is the one that starts furthest left, and it stays inactive until its
		// time comes.
		EnemyManager first = EnemyInfo.m_EnemyArray.Select(e => e.GetComponent<EnemyManager>()).OrderBy(e => e.g_vInitPos.x).First();
		Assert.False(first.gameObject.activeSelf);
		Assert.True(PlayUntil(() => first.gameObject.activeSelf, 10f));
		float x = first.transform.position.x;
		Assert.True(PlayUntil(() => first.tag == "Die", 30f));
		// it walked on (its walk and run loop) until the party was in its reach
		Assert.True(first.transform.position.x < x - 300f);
		Assert.True(sword.m_iHp < sword.m_iMaxHp);
		Assert.True(EnemyInfo.g_iEnemyCount < 5);
	}

	[Fact]
	public void CollidersHurtEnemiesAndThePartyThroughColliderManager()
	{
		Battle("1_1");
		EnemyManager enemy = EnemyInfo.m_EnemyArray[0].GetComponent<EnemyManager>();
		Assert.True(PlayUntil(() => enemy.gameObject.activeInHierarchy, 15f));
		Wait(0.1f);
		int hp = Private<int>(enemy, "m_iHp");
		// The name "40" and the PlayerCollider tag make this object hit the enemy, whose hp must
		// drop by 40 less its defence.
		GameObject hit = new GameObject("40") { tag = "PlayerCollider" };
		hit.transform.position = enemy.g_gObjCenter.transform.position;
		DamageInfo damage = hit.AddComponent<DamageInfo>();
		damage.iDamage = 40;
		damage.iWidth = damage.iHeight = 100;
		CharacterManager hero = Unit(0);
		// The EnemyCollider tag and the name ending in 60 make this object hit the hero for 60
		// less the hero's defence. Afterwards its tag must read Untagged.
		GameObject blow = new GameObject("HitOne^100^100^60") { tag = "EnemyCollider" };
		blow.transform.position = hero.transform.position;
		Wait(0.5f);
		Assert.Equal(hp - (40 - Private<int>(enemy, "m_iDef")), Private<int>(enemy, "m_iHp"));
		Assert.Equal(hero.m_iMaxHp - (60 - Private<int>(hero, "m_iDef")), hero.m_iHp);
		Assert.Equal("Untagged", blow.tag);
	}

	[Fact]
	public void DamageLosesTheDefenceAndLeavesAtLeastOneOnBothSides()
	{
		Battle("1_1");
		CharacterManager hero = Unit(0);
		int def = Private<int>(hero, "m_iDef");
		// Damage above the defence loses the defence: def + 30 takes 30. Damage below the defence
		// still takes 1: def - 5 takes 1. The total is 31.
		hero.SetDamage(def + 30);
		hero.SetDamage(def - 5);
		Assert.Equal(hero.m_iMaxHp - 31, hero.m_iHp);
		EnemyManager enemy = EnemyInfo.m_EnemyArray[0].GetComponent<EnemyManager>();
		Assert.True(PlayUntil(() => enemy.gameObject.activeInHierarchy, 15f));
		Wait(0.1f);
		int hp = Private<int>(enemy, "m_iHp");
		int enemyDef = Private<int>(enemy, "m_iDef");
		// The enemy works the same way: def + 20 takes 20 and def - 1 takes 1, 21 in all.
		enemy.SetDamage(-1, enemyDef + 20, 1, false, false);
		enemy.SetDamage(-1, enemyDef - 1, 1, false, false);
		Assert.Equal(hp - 21, Private<int>(enemy, "m_iHp"));
	}

	[Fact]
	public void ClearingSavesTheStageRewardsAndTheBoardGoesToTheNextStage()
	{
		Battle("1_1", "GoldCount=5");
		InGameManager game = Game;
		Assert.True(PlayUntil(() => game.g_ObjClearBoard.activeInHierarchy, 90f));
		Assert.Equal("1", PlayerprefManager.GetValue("Clear1_1"));
		// The 5 seeded gold plus 120 and 20 matches the first row of the crown test: full time,
		// level 0, three crowns.
		Assert.Equal(5 + 120 + 20, int.Parse(PlayerprefManager.GetValue("GoldCount")));
		Assert.All(game.g_ObjClearBoard.GetComponent<ClearBoard>().Crown, c => Assert.Equal(1, c.curFrame));
		Click("StageClearBtNextStage");
		Assert.Equal(("1", "2"), (PlayerprefManager.szChapter, PlayerprefManager.szStage));
		Assert.NotSame(game, Game);
		Assert.Empty(Engine.Errors);
	}

	[Theory]
	[InlineData(60f, 0, 3, 120 + 20, 0)]
	[InlineData(30f, 2, 2, 230 * 75 / 100 + 50, 1)]
	[InlineData(10f, 3, 1, 340 * 50 / 100 + 80, 2)]
	public void CrownsAndRewardsFollowTheTimeLeftAndTheDifficulty(float timeLeft, int level, int crowns, int gold, int gems)
	{
		InGameManager game = Battle("1_1");
		typeof(InGameManager).GetField("m_fCurTimeLimite", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(game, timeLeft);
		typeof(InGameManager).GetField("m_iGameLevel", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(game, level);
		typeof(InGameManager).GetMethod("StageClear", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(game, null);
		ClearBoard board = game.g_ObjClearBoard.GetComponent<ClearBoard>();
		Assert.Equal(crowns, board.Crown.Count(c => c.curFrame == 1));
		Assert.Equal(gold, int.Parse(PlayerprefManager.GetValue("GoldCount")));
		Assert.Equal(gems, int.Parse(PlayerprefManager.GetValue("GemCount")));
		// The clear key stores the difficulty plus one: level 2 saves "3".
		Assert.Equal((level + 1).ToString(), PlayerprefManager.GetValue("Clear1_1"));
	}

	[Fact]
	public void BossAndFinalClearsGoToTheCardSceneAndTheEndingWithTheChoice()
	{
		// Stage 1_5 with retry goes to _Card with CloseAction 1. Stage 4_20 with equip goes to
		// _Ending with CloseAction 0.
		foreach (var (stage, button, scene, action) in new[] { ("1_5", "StageClearBtRetry", "_Card", 1), ("4_20", "StageClearBtEquip", "_Ending", 0) })
		{
			InGameManager game = Battle(stage);
			typeof(InGameManager).GetMethod("StageClear", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(game, null);
			Click(button);
			Assert.Equal(scene, Application.loadedLevelName);
			Assert.Equal(action, PlayerPrefs.GetInt("CloseAction"));
		}
	}

	[Fact]
	public void RetryPlaysTheStageAgainAtTheNextDifficulty()
	{
		InGameManager game = Battle("1_2", "Clear1_2=1", "GameLevel=1");
		typeof(InGameManager).GetMethod("StageClear", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(game, null);
		Click("StageClearBtRetry");
		// From Clear1_2 at 1 and level 1, retry saves "2", keeps stage 1_2, and plays the reloaded
		// battle at level 2.
		Assert.Equal("2", PlayerprefManager.GetValue("Clear1_2"));
		Assert.Equal(("1", "2"), (PlayerprefManager.szChapter, PlayerprefManager.szStage));
		Wait(1f);
		Assert.Equal(2, Private<int>(Game, "m_iGameLevel"));
	}

	[Fact]
	public void RunningOutOfTimeEndsInTheFailedBoard()
	{
		InGameManager game = Battle("1_6");
		// Stage 1_6 must run out of time within 130 seconds. The failed board then shows the
		// time-out sign, and Clear1_6 stays "0".
		Assert.True(PlayUntil(() => game.g_ObjFailedBoard.activeInHierarchy, 130f));
		Assert.True(game.g_ObjTimeOut.activeInHierarchy);
		Assert.Equal("0", PlayerprefManager.GetValue("Clear1_6"));
		Click("_BtFailedRetry");
		Assert.Equal("_InGame0", Application.loadedLevelName);
		Assert.NotSame(game, Game);
		Assert.Equal(("1", "6"), (PlayerprefManager.szChapter, PlayerprefManager.szStage));
	}

	[Fact]
	public void TheFailedBoardAfterTheHeroFallsOffersTheUnitUpgrade()
	{
		InGameManager game = Battle("1_1");
		// When the hero dies, the failed board shows without the time-out sign, and its upgrade
		// button leads to _Stage in mode 1.
		Unit(0).SetDamage(100000);
		Assert.True(PlayUntil(() => game.g_ObjFailedBoard.activeInHierarchy, 15f));
		Assert.False(game.g_ObjTimeOut.activeInHierarchy);
		Click("_BtFailedUpgrade");
		Assert.Equal("_Stage", Application.loadedLevelName);
		Assert.Equal(1, PlayerprefManager.stageMode);
	}

	[Fact]
	public void ThePauseMenuResumesRestartsAndGivesUp()
	{
		InGameManager game = Battle("1_1");
		// Pause stops time and shows the menu, and resume starts time again. Restart loads a new
		// InGameManager, and give up leads to _Stage.
		Host.Click("BtPause");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(game.g_ObjMenu.activeInHierarchy);
		Click("BtResume");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(game.g_ObjMenu.activeInHierarchy);
		Host.Click("BtPause");
		Click("BtReStart");
		Assert.NotSame(game, Game);
		Wait(1f);
		Host.Click("BtPause");
		Click("BtGiveUp");
		Assert.Equal("_Stage", Application.loadedLevelName);
	}
}
