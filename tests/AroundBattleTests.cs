/*
 * Drives the scenes around the battle (title, slot choice, intro, intro-out, card, ending and the
 * prologue's help window) with the host's clicks, touches and waits, then checks saved values, the
 * loaded scene and the texts shown. The helpers seed PlayerPrefs slots before a scene starts, read
 * one slot's key back, and find objects and their TextMesh text by the paths the scenes give.
 * Saves and Value both switch the active slot through DataRegistry.SetSlot, and the switch
 * outlasts the call: Saves ends on slot 0, while Value leaves the slot it read. Most tests end by
 * asserting that Engine.Errors stayed empty.
 */
using Play;
using UnityEngine;
using Xunit;

/// <summary>The jobs of the scenes around the battle, driven as the host does: touch the names the scenes give, wait.</summary>
public class AroundBattleTests : GameTest
{
	// ------------------------------------------------------------ helpers

	/// <summary>Saves in the PlayerPrefs file before the game starts: one "key=value ..." string a slot, "" for an empty slot.</summary>
	static void Saves(params string[] slots)
	{
		PlayerPrefs.Reload();
		// Called with no slots, the loop never runs and only the reselection of slot 0 and the
		// Save happen, so a test can start from no seeded save and then set plain PlayerPrefs keys
		// itself.
		for (int i = 0; i < slots.Length; i++)
		{
			// The slot is chosen before its pairs are written, so PlayerprefManager.SetValue files
			// them under slot i. An empty string gives no pairs because of RemoveEmptyEntries, so
			// that slot gets no keys. For example, "HeroLevel=7 GoldCount=120" makes two calls:
			// ("HeroLevel","7") and ("GoldCount","120").
			DataRegistry.SetSlot(i);
			// Each pair must hold an '='. Without one, index 1 of the split does not exist and the
			// call throws.
			foreach (string pair in slots[i].Split(' ', System.StringSplitOptions.RemoveEmptyEntries))
				PlayerprefManager.SetValue(pair.Split('=')[0], pair.Split('=')[1]);
		}
		// Slot 0 is chosen again so that the scene starts on the first slot however many slots
		// were seeded. Only then are the prefs written out.
		DataRegistry.SetSlot(0);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Switches the active slot to read the key and leaves it switched, so any later SetValue
	/// without a SetSlot lands in that slot.
	/// </summary>
	static string Value(int slot, string key)
	{
		DataRegistry.SetSlot(slot);
		return PlayerprefManager.GetValue(key);
	}

	/// <summary>
	/// Paths are the names the scenes give, with '/' between a parent and a child, as in
	/// "g_ObjSlotBlock[0]/BtSlotMain".
	/// </summary>
	static GameObject Obj(string path) { return Host.Find(path, false); }

	static string Text(string path) { return Obj(path).GetComponent<TextMesh>().text; }

	/// <summary>
	/// Reads the current-language table g_xMessage. Tests compare it with the fixed per-language
	/// tables g_xMessageJpn, g_xMessageEng and g_xMessageKor.
	/// </summary>
	static string Message(int idx) { return GameData.g_xMessage[idx].szMain; }

	/// <summary>The slot scene with slot i's start and delete buttons shown.</summary>
	static void OpenSlot(int i) { Host.Click("g_ObjSlotBlock[" + i + "]/BtSlotMain"); }

	/// <summary>The title, its background faded so that its buttons answer.</summary>
	static void Title()
	{
		Start("_Title");
		Wait(2f);
	}

	// ------------------------------------------------------------ _Title

	[Fact]
	public void J2_StartButtonLoadsSlotScene()
	{
		// Starts from _Init rather than _Title so that the whole boot path runs. After three
		// seconds the start button must still be hidden, and after one more second it answers.
		Start("_Init");
		Wait(3f);
		Assert.False(Obj("BtStart").activeInHierarchy);
		Wait(1f);
		Host.Click("BtStart");
		// Besides loading _SelectSlot, the boot path must have left g_bSetup true.
		Assert.Equal("_SelectSlot", Application.loadedLevelName);
		Assert.True(GameData.g_bSetup);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void J3_J40_VolumesChangeSaveAndReachSoundPlayer()
	{
		Title();
		// Opening the settings pauses the game, with timeScale at 0 while the option window is up.
		// Closing the window must bring it back to 1.
		Host.Click("BtSetting");
		Assert.Equal(0f, Time.timeScale);
		Host.Click("BtOptionSound");
		Host.Click("SoundControl_MusicPlus");
		Host.Click("SoundControl_MusicPlus");
		Host.Click("SoundControl_EffectMinus");
		// Each value is checked twice: in the stored PlayerPrefs float and in what
		// PlayerprefManager and its sound player hold. A change that is saved but not applied, or
		// applied but not saved, fails here.
		Assert.Equal(1f, PlayerPrefs.GetFloat("MusicVolume"));
		Assert.Equal(1f, PlayerprefManager.scSp.m_audioMusic.volume);
		Assert.Equal(0.834f, PlayerPrefs.GetFloat("EffectVolume"), 3);
		Assert.Equal(0.834f, PlayerprefManager.EffectVolume, 3);
		Host.Click("BtOptionSoundClose");
		Assert.False(Obj("g_ObjOption").activeSelf);
		Assert.Equal(1f, Time.timeScale);
		// modalActive must be cleared when the window closes. While it stays set, the title's own
		// buttons would not answer.
		Assert.False(AuiButton.modalActive);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void J41_LanguageSwitchesMessagesAndIsSaved()
	{
		Title();
		Host.Click("BtSetting");
		Host.Click("BtOptionLanguage");
		// The Japanese choice must act at once: message 68 in g_xMessage already equals the
		// Japanese table's entry.
		Host.Click("LanguageBtJpn");
		Assert.Equal(GameData.g_xMessageJpn[68].szMain, Message(68));
		Host.Click("LanguageBtEng");
		// English is stored as Language 1, and the language sprite shows frame 1 to match.
		Assert.Equal(1, PlayerPrefs.GetInt("Language"));
		Assert.Equal(1, Obj("g_ObjLanSp[1]").GetComponent<AuiSprite>().curFrame);
		Host.Click("BtLanClose");
		Wait(2f);
		Host.Click("BtStart");
		Wait(0.1f);
		// After the window closes and the title settles, BtStart leads on to a screen whose
		// txtPlayerName[0] shows message 68 from the English table.
		Assert.Equal(GameData.g_xMessageEng[68].szMain, Text("txtPlayerName[0]"));
		// The English and Korean entries must differ, or the text check above would pass even if
		// the switch had done nothing.
		Assert.NotEqual(GameData.g_xMessageKor[68].szMain, GameData.g_xMessageEng[68].szMain);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void J42_GraphicsLowAndHighSetLowLevelRender()
	{
		Title();
		Host.Click("BtSetting");
		Host.Click("BtOptionHelp");
		Host.Click("GraLow");
		// GraLow writes 1 both to the stored LowLevelRender key and to PlayerprefManager's flag,
		// and GraHigh writes 0 to both.
		Assert.Equal(1, PlayerPrefs.GetInt("LowLevelRender"));
		Assert.True(PlayerprefManager.bLowLevelRender);
		Host.Click("GraHigh");
		Assert.Equal(0, PlayerPrefs.GetInt("LowLevelRender"));
		Assert.False(PlayerprefManager.bLowLevelRender);
		Host.Click("BtGraClose");
		Assert.False(Obj("g_ObjOption").activeSelf);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void J4_GuideShowsPagesForLanguageAndCloses()
	{
		// No slot is seeded. Language is set to 1 in PlayerPrefs directly and saved before the
		// title starts, so the guide picks the English pictures from its first page.
		Saves();
		PlayerPrefs.SetInt("Language", 1);
		PlayerPrefs.Save();
		Title();
		Host.Click("BtAchievements");
		GameObject guide = Obj("g_ObjGuide");
		Assert.True(guide.activeSelf);
		Assert.Equal("bgi_toto_1_eng", guide.renderer.material.mainTexture.name);
		// The button named "3" brings up the picture ending in 4: page buttons count from 0 and
		// picture names count from 1.
		Host.Click("3");
		Assert.Equal("bgi_toto_4_eng", guide.renderer.material.mainTexture.name);
		Host.Click("BtTutorialClose");
		Assert.False(guide.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void J5_AboutPictureBlocksTitleButtonsUntilClosed()
	{
		Title();
		Host.Click("buttonAboutGame");
		Assert.True(Obj("gAboutGamePic").activeSelf);
		// While the about picture is up, BtSetting does nothing and the option window stays
		// hidden. After the picture closes, the same click opens it.
		Host.Click("BtSetting");
		Assert.False(Obj("g_ObjOption").activeSelf);
		Host.Click("buttonExitAboutGamePic");
		Assert.False(Obj("gAboutGamePic").activeSelf);
		Host.Click("BtSetting");
		Assert.True(Obj("g_ObjOption").activeSelf);
		// buttonMoreGame is only required to answer without raising an error.
		Host.Click("buttonMoreGame");
		Assert.Empty(Engine.Errors);
	}

	/// <summary>The UI kit's rule the windows rest on: while a modal window is open only its buttons answer, and none of a lower window.</summary>
	[Fact]
	public void AuiButtonAnswersOnlyInModalWindowAndTopWindow()
	{
		Title();
		Host.Click("BtAchievements");
		// The guide opened by BtAchievements is modal, so BtSetting underneath it must not open
		// the options.
		Host.Click("BtSetting");
		Assert.False(Obj("g_ObjOption").activeSelf);
		Host.Click("BtTutorialClose");
		// With topWindowNum raised to 10, the title's buttons no longer belong to the top window
		// and stay silent. Setting it back to 0 lets BtSetting answer again.
		AuiButton.topWindowNum = 10;
		Host.Click("BtSetting");
		Assert.False(Obj("g_ObjOption").activeSelf);
		AuiButton.topWindowNum = 0;
		Host.Click("BtSetting");
		Assert.True(Obj("g_ObjOption").activeSelf);
		// The option window opens as modal, and its own BtOptionLanguage still answers, opening
		// the language window.
		Assert.True(AuiButton.modalActive);
		Host.Click("BtOptionLanguage");
		Assert.True(Obj("g_ObjLanguageWindow").activeSelf);
	}

	// ------------------------------------------------------------ _SelectSlot

	[Fact]
	public void J6_J11_SlotsShowTheirSavesThenCloseBackToTitle()
	{
		// Slot 0 is fully seeded, slot 1 gets no keys at all, and slot 2 has only a name and gold.
		Saves("HeroLevel=7 GoldCount=120 GemCount=9 HeroName=2 InfoExist=1", "", "HeroName=0 GoldCount=3 InfoExist=1");
		Start("_SelectSlot");
		Wait(0.1f);
		Assert.Equal(7, Obj("g_ObjSlotBlock[0]/g_ObjSlotOn[0]/NumLv").GetComponent<AuiSpriteNumber>().shownValue);
		Assert.Equal(120, Obj("g_ObjSlotBlock[0]/g_ObjSlotOn[0]/NumGold").GetComponent<AuiSpriteNumber>().shownValue);
		Assert.Equal(9, Obj("g_ObjSlotBlock[0]/g_ObjSlotOn[0]/NumGem").GetComponent<AuiSpriteNumber>().shownValue);
		// HeroName is shown as message 68 plus its value: name 2 shows message 70, name 0 shows
		// message 68, and name 1 (in the new-game test) shows message 69.
		Assert.Equal(Message(70), Text("g_ObjSlotBlock[0]/g_ObjSlotOn[0]/txtHeroName"));
		Assert.Equal(Message(68), Text("g_ObjSlotBlock[2]/g_ObjSlotOn[2]/txtHeroName"));
		Assert.False(Obj("g_ObjSlotBlock[0]/SpEmpty").activeInHierarchy);
		// A slot without keys shows SpEmpty and hides its g_ObjSlotOn block.
		Assert.True(Obj("g_ObjSlotBlock[1]/SpEmpty").activeInHierarchy);
		Assert.False(Obj("g_ObjSlotOn[1]").activeInHierarchy);
		Host.Click("BtSlotClose");
		Assert.Equal("_Title", Application.loadedLevelName);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void J7_NewGameSavesPickedNameOrAsksForOne()
	{
		Start("_SelectSlot");
		Wait(0.1f);
		// Slots 0 and 2 each start a new game. Slot 0 first confirms with no name picked, which
		// must show the minimum-name-length message and leave InfoExist at "0".
		foreach (int slot in new[] { 0, 2 })
		{
			OpenSlot(slot);
			Host.Click("BtStart");
			Assert.True(Obj("g_ObjInputNameWindw").activeSelf);
			if (slot == 0)
			{
				Host.Click("PopupYes");
				Assert.Equal(Message(Msg.minHeronameLength), Text("g_ObjTitleTxt"));
				Assert.Equal("0", Value(slot, "InfoExist"));
			}
			// slot / 2 chooses the name button: 0 for slot 0 and 1 for slot 2. The pressed number
			// is what gets saved as HeroName.
			Host.Click((slot / 2).ToString());
			Host.Click("PopupYes");
			Assert.False(Obj("g_ObjInputNameWindw").activeSelf);
			Assert.Equal((slot / 2).ToString(), Value(slot, "HeroName"));
			Assert.Equal("1", Value(slot, "InfoExist"));
		}
		// Slot 1 was never opened, so it still reads InfoExist "0".
		Assert.Equal("0", Value(1, "InfoExist"));
		Assert.Equal(Message(69), Text("g_ObjSlotBlock[2]/g_ObjSlotOn[2]/txtHeroName"));
		Assert.Empty(Engine.Errors);
	}

	/// <summary>
	/// Campaign with SeeIntro 0 plays _Intro, campaign with SeeIntro 1 goes to _Stage, and survival
	/// goes straight to _InGame0. Survival sets GameMode to 1, and campaign leaves it at 0.
	/// </summary>
	[Theory]
	[InlineData("BtCampain", "0", "_Intro")]
	[InlineData("BtCampain", "1", "_Stage")]
	[InlineData("BtSurvival", "0", "_InGame0")]
	public void J8_UsedSlotGoesToChosenMode(string button, string seeIntro, string scene)
	{
		Saves("", "HeroName=1 InfoExist=1 SeeIntro=" + seeIntro);
		Start("_SelectSlot");
		Wait(0.1f);
		OpenSlot(1);
		Host.Click("BtStart");
		Assert.True(Obj("g_ObjSelectMode").activeSelf);
		// Opening slot 1 records it as the current slot before a mode is chosen.
		Assert.Equal(1, PlayerprefManager.curSelectSlot);
		Wait(4f);
		Host.Click(button);
		Assert.Equal(scene, Application.loadedLevelName);
		Assert.Equal(button == "BtSurvival" ? 1 : 0, InGameManager.GameMode);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void J9_DeleteClearsThatSlotOnlyAndSkipsAnEmptyOne()
	{
		// Two used slots are seeded. Deleting slot 1 must reset its keys and leave slot 0's 50
		// gold untouched.
		Saves("HeroName=0 InfoExist=1 GoldCount=50", "HeroName=1 InfoExist=1 GoldCount=70");
		Start("_SelectSlot");
		Wait(0.1f);
		OpenSlot(1);
		Host.Click("BtDelete");
		Assert.Equal(Message(Msg.deleteSlotData), Text("g_ObjPopupText[0]"));
		Host.Click("PopupYes");
		Assert.Equal("0", Value(1, "InfoExist"));
		// A deleted slot reads HeroName "-1" and GoldCount "0", not an empty value.
		Assert.Equal("-1", Value(1, "HeroName"));
		Assert.Equal("0", Value(1, "GoldCount"));
		Assert.Equal("50", Value(0, "GoldCount"));
		Assert.True(Obj("g_ObjSlotBlock[1]/SpEmpty").activeInHierarchy);
		Assert.Equal(1f, Time.timeScale);
		// Slot 2 was never saved. Deleting it still goes through the popup, and no SaveSlot2 key
		// may appear afterwards.
		OpenSlot(2);
		Host.Click("BtDelete");
		Host.Click("PopupYes");
		Assert.False(PlayerPrefs.HasKey("SaveSlot2"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void J10_RankingShowsTheRecordOrAsksForNetwork()
	{
		// Only slot 2 has a survival record: 40 kills, wave 3 and 125 seconds.
		Saves("", "", "HeroName=1 InfoExist=1 SurvivalTotalKills=40 SurvivalWave=3 SurvivalPlayTime=125");
		Start("_SelectSlot");
		Wait(0.1f);
		Host.Click("BtShowRanking");
		Host.Click("PopupYes");
		Assert.Equal(Message(Msg.plzWait), Text("g_ObjPopupText[0]"));
		Wait(0.1f);
		Assert.True(Obj("g_ObjRankingWindow").activeSelf);
		Assert.Equal("1", Text("m_UserRank"));
		Assert.Equal("40", Text("m_UserKill"));
		// The 125 seconds are shown as hours, minutes and seconds: 2 minutes and 5 seconds gives
		// "00:02:05".
		Assert.Equal("00:02:05", Text("m_UserTime"));
		Assert.Equal("40", Text("txtKill"));
		Host.Click("BtRankingClose");
		Assert.False(Obj("g_ObjRankingWindow").activeSelf);
		Application.internetReachability = NetworkReachability.NotReachable;
		// With the network unreachable, the same two clicks give the check-network message instead
		// of the wait message.
		Host.Click("BtShowRanking");
		Host.Click("PopupYes");
		Assert.Equal(Message(Msg.checkNetwork), Text("g_ObjPopupText[0]"));
		// the network drops before the server answers the record's upload: the wait gives way to the timeout message
		Host.Click("PopupClose");
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		AppRankingSystem server = (AppRankingSystem)Object.FindObjectsOfType(typeof(AppRankingSystem))[0];
		// The disabled ranking server cannot answer while the network is still reachable, so the
		// request stops at the wait message.
		server.enabled = false;
		Host.Click("BtShowRanking");
		Host.Click("PopupYes");
		Assert.Equal(Message(Msg.plzWait), Text("g_ObjPopupText[0]"));
		// The network drops first and only then is the server let run again. This order produces
		// the receive-timeout message rather than the ranking window.
		Application.internetReachability = NetworkReachability.NotReachable;
		server.enabled = true;
		Wait(0.1f);
		Assert.Equal(Message(Msg.rcvTimeout), Text("g_ObjPopupText[0]"));
		Assert.Empty(Engine.Errors);
	}

	// ------------------------------------------------------------ _Intro, _IntroOut

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void J12_IntroEndsInPrologueBattle(bool skip)
	{
		Start("_Intro");
		Wait(0.5f);
		// Half a second in, the fifth intro text box shows the first intro line.
		Assert.Equal(Message(Msg.intro1), Text("m_scIntroTxtBox[4]/txtMesh[0]"));
		// A single touch anywhere ends the intro at once. Without it, the intro is still on after
		// 47 seconds and over by 50.
		if (skip)
			Host.Touch(0f, 0f);
		else
		{
			Wait(47f);
			Assert.Equal("_Intro", Application.loadedLevelName);
			Wait(3f);
		}
		Assert.Equal("_InGame0", Application.loadedLevelName);
		// Both ways, the intro sets chapter "4", stage "0" and campaign mode 0 before loading the
		// battle.
		Assert.Equal("4", PlayerprefManager.szChapter);
		Assert.Equal("0", PlayerprefManager.szStage);
		Assert.Equal(0, InGameManager.GameMode);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void J13_AfterPrologueStarterFundsComeOnce()
	{
		// Slot 0 is seeded with 40 gold and no SeeIntro key.
		Saves("HeroName=0 InfoExist=1 GoldCount=40");
		Start("_IntroOut");
		Wait(6.5f);
		Assert.True(Obj("ObjEventPopup").activeSelf);
		// On the first visit gold becomes exactly 10000, not 10040, so the starter funds replace
		// the old amount. Gems become 25 and SeeIntro becomes 1.
		Assert.Equal("10000", Value(0, "GoldCount"));
		Assert.Equal("25", Value(0, "GemCount"));
		Assert.Equal("1", Value(0, "SeeIntro"));
		Host.Click("PopupYes");
		Assert.False(Obj("ObjEventPopup").activeSelf);
		Wait(2f);
		// The scene is still waiting two seconds after the popup closes. Only a touch, followed by
		// 1.1 seconds, leads to _Stage.
		Assert.Equal("_IntroOut", Application.loadedLevelName);
		Host.Touch(0f, 0f);
		Wait(1.1f);
		Assert.Equal("_Stage", Application.loadedLevelName);
		// Gold is set to 300 so that a second grant would show. On a second visit SeeIntro is
		// already 1, so neither the popup nor the funds come back.
		PlayerprefManager.SetValue("GoldCount", "300");
		PlayerPrefs.Save();
		Start("_IntroOut");
		Wait(10f);
		Assert.False(Obj("ObjEventPopup").activeSelf);
		Assert.Equal("300", Value(0, "GoldCount"));
		Host.Touch(0f, 0f);
		Wait(1.1f);
		Assert.Equal("_Stage", Application.loadedLevelName);
		Assert.Equal(0, PlayerprefManager.stageMode);
		Assert.Empty(Engine.Errors);
	}

	// ------------------------------------------------------------ _Card, _Ending

	[Theory]
	[InlineData(0, "_Stage")]
	[InlineData(2, "_InGame0")]
	public void J35_CardRollAddsRewardOnceThenGoesOnByCloseAction(int closeAction, string scene)
	{
		Saves("HeroName=0 InfoExist=1 GoldCount=100 GemCount=5");
		// CloseAction is chosen before the card scene starts, and the stage is set directly to
		// "5".
		PlayerPrefs.SetInt("CloseAction", closeAction);
		PlayerPrefs.Save();
		PlayerprefManager.szStage = "5";
		Start("_Card");
		Wait(0.1f);
		Assert.Equal(Message(Msg.cardSceneInfo), Text("g_ObjTextInfo[0]"));
		Host.Click("BtDown");
		Host.Click("BtDown");
		Wait(5f);
		int price = Obj("g_ObjPopupPrice").GetComponent<AuiSpriteNumber>().shownValue;
		Assert.True(price > 0);
		// The shown price must equal the combined gain in gold and gems over the seeded 100 and 5,
		// so the reward lands once. For example, a price of 30 matches 130 gold with 5 gems.
		Assert.Equal(price, int.Parse(Value(0, "GoldCount")) - 100 + int.Parse(Value(0, "GemCount")) - 5);
		Host.Click("PopupClose");
		Assert.Equal(scene, Application.loadedLevelName);
		// CloseAction 0 goes to _Stage with stageMode 3 and keeps stage "5". CloseAction 2 goes to
		// _InGame0 with stageMode 0 and moves on to stage "6".
		Assert.Equal(closeAction == 0 ? 3 : 0, PlayerprefManager.stageMode);
		Assert.Equal(closeAction == 2 ? "6" : "5", PlayerprefManager.szStage);
		Assert.False(AuiButton.modalActive);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void J36_EndingLinesThenGoodbyeThenCard()
	{
		Start("_Ending");
		// The first ending line shows at 3.3 seconds and the last at 23.3. The goodbye picture
		// follows at 26.3, and _Card loads by 31.3.
		Wait(3.3f);
		Assert.Equal(Message(Msg.ending1), Text("m_scIntroTxtBox[4]/txtMesh[0]"));
		Wait(20f);
		Assert.Equal(Message(Msg.ending7), Text("g_txtEnding"));
		Wait(3f);
		Assert.True(Obj("g_ObjGoodbye").activeSelf);
		Assert.Equal("_Ending", Application.loadedLevelName);
		Wait(5f);
		Assert.Equal("_Card", Application.loadedLevelName);
		Assert.Empty(Engine.Errors);
	}

	// ------------------------------------------------------------ help window (in the prologue battle)

	[Theory]
	[InlineData(0)]
	[InlineData(2)]
	public void J44_HelpWindowShowsPageForLanguageAndCloses(int language)
	{
		// The language comes from the test data, and the prologue battle 4_0 is set directly, with
		// no seeded slot.
		Saves();
		PlayerPrefs.SetInt("Language", language);
		PlayerPrefs.Save();
		PlayerprefManager.szChapter = "4";
		PlayerprefManager.szStage = "0";
		Start("_InGame0");
		Wait(0.5f);
		GameObject help = GameObject.Find("CameraInGame").GetComponent<InGameManager>().g_ObjHelpWindow;
		Assert.True(help.activeSelf);
		// The info sprite's frame equals the language number. Of the close buttons, the one at 2
		// minus the language stays hidden: BtClose[2] for language 0 and BtClose[0] for language
		// 2.
		Assert.Equal(language, Obj("SpInfo[0]").GetComponent<AuiSprite>().curFrame);
		Assert.False(Obj("BtClose[" + (2 - language) + "]").activeSelf);
		Host.Click("BtClose[" + language + "]");
		Assert.False(help.activeSelf);
		Assert.Empty(Engine.Errors);
	}
}
