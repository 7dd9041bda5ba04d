// The battle, _InGame0: InGameManager on the camera the code finds as "CameraInGame", its boards and windows with
// their scripts, hidden until the battle opens them; the boards and the pause menu point at the scene's
// InGameManager; the array sizes, the objects the code finds by name, and the touch areas as the scene laid them out.
//
// The names a user clicks: BtPause; the pause menu: BtResume, BtReStart, BtGiveUp, BtOption (the options window, as on
// the title); the clear board: StageClearBtEquip, StageClearBtNextStage, StageClearBtRetry; the failed board:
// _BtFailedRetry, _BtFailedUpgrade (each board's _BtShop buys through the carrier, Android only); the survival board:
// _BtSurvivalResultNextBattle, _BtSurvivalResultContinue, _BtSurvivalResultGiveUp, _BtSurvivalResultAllClear; the
// level-up board: BtSkillUp[0..2] in its columns _Left, _Center, _Right; the popup: PopupYes, PopupNo, PopupClose; the
// help window: the BtClose[0..2] of the language; the bonus run: g_BtJump; the gem shop as on _Stage. The rest is
// touched at screen points (BattleTouchAreas).
//
// The names whose show reads a window's result: the clock Limite_m (minutes), Limite_s and Limite_s2 (the seconds' two
// digits); the hero 0_Player and his weapons 0_Player/m_gObjItemListRight[0..8] (the held one active); the level-up board
// g_ObjLevelUpBoard; the clear board: Crown[0..2], ClearGold, ClearGoldBonus; the survival board:
// g_ObjSurvivalBoard/numWave, numKills, Title, clearGold, continueGem; the popup: g_ObjPopupText[0..2],
// g_ObjPopupPrice; a drop: its block, named by the item's code (5001/g_txtName); the rising damage and heal numbers
// TextDamage(Clone) with graphics Low.
using UnityEngine;

namespace Play
{
	public static partial class Scenes
	{
		/// <summary>The battle's touch areas as the scene laid them out (screen points, left-bottom to right-top):
		/// 0 left, 1 right, 2 meteor, 3 earthquake, 4 icebolt, 5 heal, 6 attack, 7 weapon change.</summary>
		public static readonly Rect[] BattleTouchAreas =
		{
			new Rect(20, 20, 120, 120), new Rect(160, 20, 120, 120), new Rect(400, 20, 80, 80), new Rect(490, 20, 80, 80),
			new Rect(580, 20, 80, 80), new Rect(670, 20, 80, 80), new Rect(820, 20, 120, 120), new Rect(820, 160, 120, 100),
		};

		static partial void BattleScenes()
		{
			s_list["_InGame0"] = () =>
			{
				const string G = "InGameManager";
				GameObject cam = Root(G);
				cam.name = "CameraInGame";
				InGameManager game = cam.GetComponent<InGameManager>();
				Size(cam, G, "g_BtSkill", 5);
				Size(cam, G, "g_SpSkill", 5);
				Size(cam, G, "g_ObjSkillRegen", 5);
				Size(cam, G, "g_ObjCharResetImg", 5);
				Size(cam, G, "g_ObjCharResetImgOff", 5);
				Size(cam, G, "g_SpChangeWeapon", 3);
				Size(cam, G, "m_gObjMoveBG", 3);
				Size(cam, G, "matSkill", 2);
				Size(cam, G, "g_TexBG0", 4);
				Size(cam, G, "g_TexBG1", 4);
				Size(cam, G, "m_gObjAuiBt", 1)[0].name = "BtPause";
				// the jump button is part of the bonus run's UI
				Under(Size(cam, G, "g_ObjBonusUI", 1)[0], game.g_BtJump.gameObject);
				Size(cam, G, "g_ObjUI", 1);
				for (int i = 0; i < BattleTouchAreas.Length; i++)
				{
					game.transIconPosLT[i].position = new Vector3(BattleTouchAreas[i].xMin, BattleTouchAreas[i].yMax, 0f);
					game.transIconPosRB[i].position = new Vector3(BattleTouchAreas[i].xMax, BattleTouchAreas[i].yMin, 0f);
				}

				// the boards and the popup: modal windows with their buttons in them, pointing at this InGameManager
				ClearBoard clear = Board<ClearBoard>(game.g_ObjClearBoard, null, game);
				Size(clear.gameObject, "ClearBoard", "Crown", 3);
				Size(clear.gameObject, "ClearBoard", "Star", 3);
				Size(clear.gameObject, "ClearBoard", "ClearTime", 3);
				Named(Size(clear.gameObject, "ClearBoard", "BtAddShop", 1), "_BtShop");
				Modal(clear.StageClearBtEquip.gameObject, clear.StageClearBtNextStage.gameObject, clear.StageClearBtRetry.gameObject);
				FailedBoard failed = Board<FailedBoard>(game.g_ObjFailedBoard, "scInGameManager", game);
				Named(Size(failed.gameObject, "FailedBoard", "BtAddShop", 1), "_BtShop");
				failed.StageFailedBtRetry.name = "_BtFailedRetry";
				failed.StageFailedBtUpgrade.name = "_BtFailedUpgrade";
				Modal(failed.StageFailedBtRetry.gameObject, failed.StageFailedBtUpgrade.gameObject, failed.EventPopupYes.gameObject);
				SurvivalClearBoard survival = Board<SurvivalClearBoard>(game.g_ObjSurvivalBoard, "scInGame", game);
				Size(survival.gameObject, "SurvivalClearBoard", "ClearTime", 3);
				Size(survival.gameObject, "SurvivalClearBoard", "ObjCrown", 3);
				Modal(Named(new[] { survival.SuvivalClearBtNextStage.gameObject, survival.SuvivalFailedContinue.gameObject,
					survival.SuvivalClearGiveUp.gameObject, survival.SuvivalAllClear.gameObject },
					"_BtSurvivalResultNextBattle", "_BtSurvivalResultContinue", "_BtSurvivalResultGiveUp", "_BtSurvivalResultAllClear"));
				LevelUp levelUp = Board<LevelUp>(game.g_ObjLevelUpBoard, "inGameManager", game);
				foreach (string f in new[] { "TitleImg", "SkillImg", "txtCurLevel", "txtUpLevel", "ObjTextBar", "ObjUpSp" })
					Size(levelUp.gameObject, "LevelUp", f, 3);
				GameObject[] skillUp = Size(levelUp.gameObject, "LevelUp", "BtSkillUp", 3);
				string[] columns = { "_Left", "_Center", "_Right" };
				for (int i = 0; i < 3; i++)
				{
					// each skill's button in its column; the board is window 4
					Under(levelUp.transform.Find(columns[i]).gameObject, skillUp[i]);
					skillUp[i].GetComponent<AuiButton>().thisWindowNum = 4;
				}
				Modal(skillUp);
				// the popup is window 5 (ShowPopup raises the top window to it)
				GameObject[] popupClicks = Named(Size(cam, G, "g_ObjPopupClick", 3), "PopupYes", "PopupNo", "PopupClose");
				Under(game.g_ObjPopup, popupClicks);
				Under(game.g_ObjPopup, Size(cam, G, "g_ObjPopupText", 3));
				Modal(popupClicks);
				foreach (GameObject bt in popupClicks)
					bt.GetComponent<AuiButton>().thisWindowNum = 5;
				On(game.g_ObjPopup, "Popup");
				GemShop(game.g_ObjGemShop);
				// the help window: a page and a close button for each language
				On(game.g_ObjHelpWindow, "HelpWindow");
				Size(game.g_ObjHelpWindow, "HelpWindow", "BtClose", 3);
				Size(game.g_ObjHelpWindow, "HelpWindow", "SpInfo", 3);
				Hide(game.g_ObjPopup, game.g_ObjHelpWindow);

				// the pause menu: the options root above the menu window that the battle opens
				GameObject menuRoot = game.g_ObjMenu;
				Options(menuRoot);
				Set(menuRoot, "OptionManager", "inGameManager", game);
				game.g_ObjMenu = Field(menuRoot, "OptionManager", "g_ObjMenuWindow");
				Hide(menuRoot);

				On(game.m_ObjItroTxtBox, "IntroTxtBox");
				On(game.ObjMonsterCam, "CameraMonster");
				// shown only when the battle calls for them
				Hide(game.g_ObjTimeOut, game.g_AniGameClear, game.g_AniGameOver, game.m_spCongratulation.gameObject,
					game.g_AniHealEf.gameObject, game.g_AniIceBoltEf.gameObject, game.g_AniEarthEf.gameObject, game.g_AniMeteorEf.gameObject);

				// what the code finds by name
				new GameObject("EnemyMover");
				foreach (string txt in new[] { "txtSkillLvHeal", "txtSkillLvIce", "txtSkillLvEarth", "txtSkillLvMeteor" })
					Engine.SceneObject(txt).AddComponent<TextMesh>();
			};
		}

		/// <summary>A result board: its script, pointing at the scene's InGameManager by the named field, hidden until the battle ends.</summary>
		static T Board<T>(GameObject go, string managerField, InGameManager game) where T : Component
		{
			On(go, typeof(T).Name);
			if (managerField != null)
			{
				Object.Destroy(Field(go, typeof(T).Name, managerField));
				Set(go, typeof(T).Name, managerField, game);
			}
			Hide(go);
			return go.GetComponent<T>();
		}
	}
}
