using System;
using System.Linq;
using System.Reflection;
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
				GameObject cam = Engine.SceneObject("CameraInGame");
				InGameManager game = (InGameManager)Engine.AddSceneComponent(cam, typeof(InGameManager), c => Sized(c,
					("g_BtSkill", 5), ("g_SpSkill", 5), ("g_ObjSkillRegen", 5), ("g_ObjCharResetImg", 5), ("g_ObjCharResetImgOff", 5),
					("g_SpChangeWeapon", 3), ("m_gObjMoveBG", 3), ("g_matBG", 1), ("g_TexBG0", 4), ("g_TexBG1", 4), ("matSkill", 2),
					("g_ObjPopupClick", 3), ("g_ObjPopupText", 3), ("m_gObjAuiBt", 1), ("g_ObjUI", 1), ("g_ObjBonusUI", 1), ("g_ObjMoveUI", 1)));
				// the boards and the menu point at the scene's InGameManager, as the scene set them
				ClearBoard clear = Window<ClearBoard>(game.g_ObjClearBoard, b => Sized(b, ("Crown", 3), ("Star", 3), ("ClearTime", 3), ("BtAddShop", 1)));
				FailedBoard failed = Window<FailedBoard>(game.g_ObjFailedBoard, b => { b.scInGameManager = game; Sized(b, ("BtAddShop", 1)); });
				// the result boards' buttons work while the board is modal
				foreach (AuiButton bt in new[] { clear.StageClearBtEquip, clear.StageClearBtNextStage, clear.StageClearBtRetry,
					failed.StageFailedBtUpgrade, failed.StageFailedBtRetry, failed.EventPopupYes })
					bt.isModal = true;
				LevelUp levelUp = Window<LevelUp>(game.g_ObjLevelUpBoard, b => { b.inGameManager = game; Sized(b, ("TitleImg", 3), ("SkillImg", 3),
					("BtSkillUp", 3), ("txtCurLevel", 3), ("txtUpLevel", 3), ("ObjTextBar", 3), ("ObjUpSp", 3)); });
				// the level-up board's three columns, each skill's button in its own
				string[] columns = { "_Left", "_Center", "_Right" };
				for (int i = 0; i < columns.Length; i++)
				{
					GameObject column = Engine.Placeholder(columns[i], levelUp.transform).gameObject;
					levelUp.BtSkillUp[i].transform.parent = column.transform;
					levelUp.BtSkillUp[i].isModal = true;
					levelUp.BtSkillUp[i].thisWindowNum = 4;
				}
				Window<SurvivalClearBoard>(game.g_ObjSurvivalBoard, b => { b.scInGame = game; Sized(b, ("ClearTime", 3), ("ObjCrown", 3)); });
				OptionManager menu = Window<OptionManager>(game.g_ObjMenu, b => b.inGameManager = game);
				// the pause menu and the popup are modal windows
				foreach (GameObject bt in menu.g_ObjMenuClick.Concat(menu.g_ObjOptionClick).Concat(game.g_ObjPopupClick))
					bt.GetComponent<AuiButton>().isModal = true;
				Window<GemShopManager>(game.g_ObjGemShop, null);
				Window<HelpWindow>(game.g_ObjHelpWindow, null);
				Window<Popup>(game.g_ObjPopup, null);
				On(game.m_ObjItroTxtBox, "IntroTxtBox");
				On(game.ObjMonsterCam, "CameraMonster");
				// shown only when the battle calls for them
				foreach (Component hidden in new Component[] { game.g_ObjTimeOut.transform, game.g_AniGameClear.transform, game.g_AniGameOver.transform,
					game.m_spCongratulation, game.g_AniHealEf, game.g_AniIceBoltEf, game.g_AniEarthEf, game.g_AniMeteorEf })
					hidden.gameObject.SetActive(false);
				game.m_gObjAuiBt[0].name = "BtPause";
				game.g_BtJump.transform.parent = game.g_ObjBonusUI[0].transform;
				for (int i = 0; i < BattleTouchAreas.Length; i++)
				{
					game.transIconPosLT[i].position = new Vector3(BattleTouchAreas[i].xMin, BattleTouchAreas[i].yMax, 0f);
					game.transIconPosRB[i].position = new Vector3(BattleTouchAreas[i].xMax, BattleTouchAreas[i].yMin, 0f);
				}
				new GameObject("EnemyMover");
				foreach (string txt in new[] { "txtSkillLvHeal", "txtSkillLvIce", "txtSkillLvEarth", "txtSkillLvMeteor" })
					Engine.SceneObject(txt).AddComponent<TextMesh>();
			};
		}

		/// <summary>A window of the scene carrying its script (with the values the scene gave it), hidden until the game opens it.</summary>
		static T Window<T>(GameObject go, Action<T> setup) where T : Component
		{
			T script = (T)Engine.AddSceneComponent(go, typeof(T), c => setup?.Invoke((T)c));
			go.SetActive(false);
			return script;
		}

		/// <summary>Gives array fields the lengths their scene had; their elements become placeholders.</summary>
		static void Sized(Component c, params (string field, int length)[] arrays)
		{
			foreach (var (field, length) in arrays)
			{
				FieldInfo f = c.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), length));
			}
		}
	}
}
