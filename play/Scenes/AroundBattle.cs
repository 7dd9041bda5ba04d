// The scenes around the battle: _Title, _SelectSlot, _Intro, _IntroOut, _Card, _Ending. Each sets up what the
// scene file had and the code does not: the components nothing adds, the windows the scene had hidden, the
// array sizes, the objects' places in windows, the names and tags the code reads (the names its click handlers
// compare among them), and isModal on the buttons of windows that set AuiButton.modalActive.
//
// The names a user clicks, window by window:
//   _Title       BtStart (once it shows), BtAchievements (the guide), BtSetting (the options), BtFaceBook, buttonAboutGame,
//                buttonMoreGame (BtExit is hidden off Android); the about picture: buttonExitAboutGamePic;
//                the options window: BtOptionSound, BtOptionLanguage, BtOptionHelp (the graphics window), BtOptionClose;
//                the volume window: SoundControl_MusicMinus, SoundControl_MusicPlus, SoundControl_EffectMinus,
//                SoundControl_EffectPlus, BtOptionSoundClose; the language window: LanguageBtKor, LanguageBtEng,
//                LanguageBtJpn, BtLanClose; the graphics window: GraHigh, GraLow, BtGraClose;
//                the guide: 0, 1, 2, 3, 4 (its pages), BtTutorialClose.
//   _SelectSlot  each slot g_ObjSlotBlock[0..2]: BtSlotMain, which shows that slot's BtStart and BtDelete (a path picks the
//                slot: g_ObjSlotBlock[2]/BtSlotMain); BtShowRanking, BtSlotClose; the name window: 0, 1, 2 (the preset
//                names), PopupYes, PopupClose; the popup: PopupYes, PopupNo, PopupClose; the mode choice: BtCampain,
//                BtSurvival; the ranking window: BtRankingClose. BtShowRanking sends the survival record of the slot
//                that BtStart picked; before one is picked, of the last slot.
//   _Intro       a touch anywhere skips (touch X Y).
//   _IntroOut    the event popup: PopupYes; then a touch anywhere.
//   _Card        BtDown, then the popup's PopupClose (PopupYes and PopupNo are hidden for a reward).
//   _Ending      nothing; it goes on to _Card.
//
// The names whose show reads a window's result (show prints each object a name reaches, in the order they were made):
//   _Title       the guide: g_ObjGuide (its page's texture); the volume: SoundPlayer (music, then effects); the
//                language and graphics are read by prefs (Language, LowLevelRender).
//   _SelectSlot  each slot g_ObjSlotOn[0..2] (inactive for an empty slot): txtHeroName, NumLv, NumGold, NumGem; the popup:
//                g_ObjPopupText[0..2], g_ObjPopupPrice; the ranking window: the player's own row m_UserRank, m_UserName,
//                m_UserKill, m_UserWave, m_UserTime, and the ten rows from the top, RankingBar(Clone)/txtRankingNum,
//                txtNickName, txtKill, txtWave, txtTime (show RankingBar(Clone)/txtKill prints the ten rows in order).
//   _Intro       the speech boxes m_scIntroTxtBox[0..4]/txtMesh[0..2] (show txtMesh[1] reads every box).
//   _IntroOut    g_ObjTextInfo[0..2].
//   _Card        the teller: g_ObjTextInfo[0..2]; the cards turned: g_textInfo[0..2]; the reward popup: g_ObjPopupSimbol
//                (its kind), g_ObjPopupPrice (how much).
//   _Ending      the speech boxes as in _Intro; the last line g_txtEnding, on its picture g_ObjEndingBG.
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Play
{
	public static partial class Scenes
	{
		static partial void AroundBattleScenes()
		{
			s_list["_Title"] = () =>
			{
				GameObject title = Root("TitleManager");
				Field(title, "TitleManager", "g_BtStart").name = "BtStart";
				GameObject[] clicks = Named(Size(title, "TitleManager", "g_ObjTitleClick", 6),
					"BtAchievements", "BtFaceBook", "BtSetting", "BtRankingClose", "BtAchieveClose", "BtExit");
				// the ranking and achievement windows, each with its close button, hidden
				Under(Field(title, "TitleManager", "g_ObjRankingWindow"), clicks[3]);
				Under(Field(title, "TitleManager", "g_ObjAchieveWindw"), clicks[4]);
				Hide(Field(title, "TitleManager", "g_ObjRankingWindow"), Field(title, "TitleManager", "g_ObjAchieveWindw"));
				GameObject about = Field(title, "TitleManager", "gAboutGamePic");
				Under(about, Field(title, "TitleManager", "buttonExitAboutGamePic"));
				Hide(about);
				// the options: OptionManager on the root above the options window that the title opens
				GameObject option = Field(title, "TitleManager", "g_ObjOption");
				Set(title, "TitleManager", "g_ObjOption", Options(option));
				Hide(option);
				// the guide: the tutorial pages, its buttons work while it holds the modal flag
				GameObject guide = Field(title, "TitleManager", "g_ObjGuide");
				On(guide, "Tutorial");
				Modal(Named(Size(guide, "Tutorial", "TutorialBtArray", 6), "0", "1", "2", "3", "4", "BtTutorialClose"));
				Hide(guide);
			};

			s_list["_SelectSlot"] = () =>
			{
				GameObject slot = Root("SlotSceneManager");
				const string S = "SlotSceneManager";
				GameObject[] blocks = Size(slot, S, "g_ObjSlotBlock", 3);
				GameObject[] subs = Size(slot, S, "g_ObjSlotBlockBtSub", 3);
				GameObject[] ons = Size(slot, S, "g_ObjSlotOn", 3);
				GameObject[] clicks = Size(slot, S, "g_ObjBtClick", 12);
				// the mode buttons are the clicks [1] and [2]
				clicks[1] = Replace(slot, S, "g_ObjBtClick", 1, Field(slot, S, "g_ObjBtCampain"));
				clicks[2] = Replace(slot, S, "g_ObjBtClick", 2, Field(slot, S, "g_ObjBtSurvival"));
				for (int i = 0; i < 3; i++)
				{
					string tag = (i + 1).ToString();
					blocks[i].tag = tag;
					Under(blocks[i], subs[i], ons[i], clicks[3 + i]);
					Under(subs[i], clicks[6 + i], clicks[9 + i]);
					clicks[6 + i].tag = clicks[9 + i].tag = tag;
					Named(new[] { clicks[3 + i], clicks[6 + i], clicks[9 + i] }, "BtSlotMain", "BtStart", "BtDelete");
					foreach (string n in new[] { "SpSlotNum", "NumLv", "NumGold", "NumGem", "txtHeroName" })
						ons[i].transform.Find(n);
				}
				Named(clicks, "BtSlotClose", "BtCampain", "BtSurvival");
				Hide(clicks[1], clicks[2]);
				Size(slot, S, "txtPlayerName", 3);
				GameObject nameWindow = Field(slot, S, "g_ObjInputNameWindw");
				Under(nameWindow, Named(Size(slot, S, "g_ObjBtInputWin", 5), "PopupClose", "PopupYes", "0", "1", "2"));
				Hide(nameWindow, Field(slot, S, "g_ObjKeyBoard"));
				// the popup and the ranking window take touches while they hold the modal flag
				GameObject popup = Field(slot, S, "g_ObjPopup");
				GameObject[] popupClicks = Named(Size(slot, S, "g_ObjPopupClick", 3), "PopupYes", "PopupNo", "PopupClose");
				Under(popup, popupClicks);
				Under(popup, Size(slot, S, "g_ObjPopupText", 3));
				Under(popup, Field(slot, S, "g_ObjPopupSimbol"), Field(slot, S, "g_ObjPopupPrice"), Field(slot, S, "g_ObjPopupPriceBG"));
				Modal(popupClicks);
				GameObject ranking = Field(slot, S, "g_ObjRankingWindow");
				GameObject[] rankingClicks = Named(Size(slot, S, "g_ObjBtRanking", 2), "BtShowRanking", "BtRankingClose");
				Under(ranking, rankingClicks[1]);
				Modal(rankingClicks[1]);
				Hide(popup, ranking, Field(slot, S, "g_ObjRankingCam"));
				// the mode choice: its animations call back by their names
				Field(slot, S, "g_ObjAniBackBlue").name = "modeBG_blue";
				Field(slot, S, "g_ObjAniBackRed").name = "modeBG_red";
				Hide(Field(slot, S, "g_ObjSelectMode"), Field(slot, S, "g_ObjSelectModeTitle"), Field(slot, S, "g_ObjSelectModeTitleInverse"),
					Field(slot, S, "g_ObjAniBackBlue"), Field(slot, S, "g_ObjAniBackRed"));
				Hide(Size(slot, S, "g_ObjAniTextBlue", 2));
				Hide(Size(slot, S, "g_ObjAniTextRed", 2));
			};

			s_list["_Intro"] = () => Story(Root("IntroManager"), "IntroManager");

			s_list["_Ending"] = () =>
			{
				GameObject ending = Story(Root("EndingManager"), "EndingManager");
				// the last line is written on the ending picture
				Under(Field(ending, "EndingManager", "g_ObjEndingBG"), Field(ending, "EndingManager", "g_txtEnding"));
				Hide(Field(ending, "EndingManager", "g_ObjEndingBG"), Field(ending, "EndingManager", "g_ObjGoodbye"));
			};

			s_list["_IntroOut"] = () =>
			{
				GameObject outro = Root("IntroOut");
				Size(outro, "IntroOut", "g_ObjTextInfo", 3);
				GameObject popup = Field(outro, "IntroOut", "ObjEventPopup");
				GameObject yes = Field(outro, "IntroOut", "BtEventPopupYes");
				yes.name = "PopupYes";
				Under(popup, yes);
				Hide(popup);
			};

			s_list["_Card"] = () =>
			{
				GameObject scene = Root("CardSceneManager");
				Size(scene, "CardSceneManager", "g_ObjTextInfo", 3);
				// the cards: CardManager on ObjCard, shown by the teller's button; their turning animation
				GameObject card = Field(scene, "CardSceneManager", "ObjCard");
				card.GetComponent<Animation>().clip = new AnimationClip { name = "card" };
				On(card, "CardManager");
				const string C = "CardManager";
				Size(card, C, "ObjCard", 4);
				Size(card, C, "ObjAngel", 4);
				Size(card, C, "ObjDeath", 4);
				Size(card, C, "g_textInfo", 3);
				// the reward popup is a window of its own, not part of the cards
				GameObject popup = Field(card, C, "g_ObjPopup");
				popup.transform.parent = null;
				Field(card, C, "g_ObjCamPopup").transform.parent = null;
				GameObject[] popupClicks = Named(Size(card, C, "g_ObjPopupClick", 3), "PopupYes", "PopupNo", "PopupClose");
				Under(popup, popupClicks);
				Under(popup, Size(card, C, "g_ObjPopupText", 3));
				Under(popup, Field(card, C, "g_ObjPopupSimbol"), Field(card, C, "g_ObjPopupPrice"), Field(card, C, "g_ObjPopupPriceBG"));
				Modal(popupClicks);
				Hide(popup, card);
			};
		}

		/// <summary>The options root: OptionManager and its windows, hidden, with their buttons in them; returns the options window.</summary>
		static GameObject Options(GameObject root)
		{
			const string O = "OptionManager";
			On(root, O);
			// the pause menu sets inGameManager; the title's menu has none
			GameObject none = Field(root, O, "inGameManager");
			Set(root, O, "inGameManager", null);
			Hide(none);
			Object.Destroy(none);
			GameObject options = Field(root, O, "g_ObjOptionWindow");
			GameObject volume = Field(root, O, "g_ObjVolumeWindow");
			GameObject language = Field(root, O, "g_ObjLanguageWindow");
			GameObject graphics = Field(root, O, "g_ObjGraphckWindow");
			GameObject menu = Field(root, O, "g_ObjMenuWindow");
			GameObject[] optionClicks = Named(Size(root, O, "g_ObjOptionClick", 5),
				"BtOptionSound", "BtOptionLanguage", "BtOptionHelp", "BtOptionClose", "BtOptionSoundClose");
			Under(options, optionClicks[0], optionClicks[1], optionClicks[2], optionClicks[3]);
			Under(volume, optionClicks[4], Field(root, O, "g_ObjMusicBlockParent"), Field(root, O, "g_ObjEffectBlockParent"));
			Under(volume, Named(Size(root, O, "g_ObjSoundBt", 4),
				"SoundControl_MusicMinus", "SoundControl_MusicPlus", "SoundControl_EffectMinus", "SoundControl_EffectPlus"));
			// four buttons for the five names MenuClick compares; BtMenuClose does nothing there
			Under(menu, Named(Size(root, O, "g_ObjMenuClick", 4), "BtOption", "BtResume", "BtGiveUp", "BtReStart"));
			Under(language, Named(Size(root, O, "g_ObjLanClick", 4), "LanguageBtKor", "LanguageBtEng", "LanguageBtJpn", "BtLanClose"));
			Under(language, Size(root, O, "g_ObjLanSp", 3));
			Under(language, Size(root, O, "g_ObjLanSpText", 3));
			Under(graphics, Named(Size(root, O, "g_ObjGraphicClick", 3), "GraHigh", "GraLow", "BtGraClose"));
			Under(graphics, Size(root, O, "g_ObjGraSp", 2));
			Under(graphics, Size(root, O, "g_ObjGraSpText", 2));
			foreach (string f in new[] { "g_ObjOptionClick", "g_ObjMenuClick", "g_ObjLanClick", "g_ObjGraphicClick" })
				Modal((GameObject[])Get(root, O, f));
			Hide(options, volume, language, graphics, menu);
			return options;
		}

		/// <summary>The intro and the ending: five characters with the weapon and armour pieces looked up by name, their speech boxes hidden.</summary>
		static GameObject Story(GameObject go, string script)
		{
			string[][] pieces =
			{
				new[] { "msh_cha0_weapon", "msh_cha0_helmet" }, new[] { "msh_cha1_weapon", "msh_cha1_shield" },
				new[] { "msh_cha2_weapon", "msh_cha2_helmet" }, new[] { "msh_cha3_weapon", "msh_cha3_helmet" }, new[] { "msh_cha4_weapon" },
			};
			GameObject[] characters = Size(go, script, "m_ObjCharacter", 5);
			for (int i = 0; i < 5; i++)
				foreach (string piece in pieces[i])
					for (int k = 0; k < (i == 0 ? 9 : 5); k++)
						characters[i].transform.Find(piece + k);
			Size(go, script, "m_gObjMoveBG", 3);
			foreach (GameObject box in Size(go, script, "m_scIntroTxtBox", 5))
			{
				Size(box, "IntroTxtBox", "txtMesh", 3);
				Hide(box);
			}
			return go;
		}

	}
}
