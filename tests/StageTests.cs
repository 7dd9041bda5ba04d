/*
 * Drives the _Stage scene through named button clicks and checks the results in slot 0's save
 * keys, in shown texts and in sprite states. Open starts the scene, selects the slot, writes the
 * given keys and waits past the loading screen; the helpers find objects by name or path. Says
 * checks the popup against a g_xMessage entry, so it follows the current language. Most tests end
 * by asserting that the engine logged no errors, so a failing script shows even when the saved
 * values are right.
 */
using System.Linq;
using Play;
using UnityEngine;
using Xunit;

/// <summary>The stage screen and its gem shop (J14-J21, J37-J39), driven through the scene as the host builds it.</summary>
public class StageTests : GameTest
{
	/// <summary>The stage screen on a save of slot 0 ("Key=Value"), after the loading screen.</summary>
	static void Open(params string[] save)
	{
		Start("_Stage");
		// The keys are written before the wait, so values such as Clear1_1 are in place when the
		// screen shows.
		DataRegistry.SetSlot(0);
		foreach (string kv in save)
			PlayerprefManager.SetValue(kv.Split('=')[0], kv.Split('=')[1]);
		Wait(1f);
	}

	static void Click(params string[] names)
	{
		foreach (string n in names)
			Host.Click(n);
	}

	/// <summary>A touch on a shop or inventory cell by its item name.</summary>
	static void Pick(string item)
	{
		// Only active objects count, so a cell on a hidden tab is never picked; the touch goes to
		// its ItemBt child.
		Host.Click(Engine.Objects.First(g => g.name == item && g.activeInHierarchy).transform.Find("ItemBt").gameObject);
		Wait(0.1f);
	}

	static string Save(string key) { return PlayerprefManager.GetValue(key); }

	/// <summary>
	/// activeInHierarchy also reports false when a parent is hidden.
	/// </summary>
	static bool Active(string name) { return Host.Find(name, false).activeInHierarchy; }

	static string Shown(string name) { return Host.Find(name, false).GetComponent<TextMesh>().text; }

	static void Says(int msg)
	{
		// Popup text slot 0 must be shown and hold exactly that message's text.
		Assert.True(Active("g_ObjPopupText[0]"));
		Assert.Equal(GameData.g_xMessage[msg].szMain, Shown("g_ObjPopupText[0]"));
	}

	/// <summary>
	/// For example, chapter 2 stage 1 is ChapterListParent/Chapter_2/ChapterBlock_1.
	/// </summary>
	static GameObject Block(int ch, int st) { return Host.Find("ChapterListParent/Chapter_" + ch + "/ChapterBlock_" + st, false); }

	/// <summary>
	/// A part counts as shown by its AuiSprite visible flag, not by the object being active.
	/// </summary>
	static bool Visible(GameObject block, string part) { return block.transform.Find(part).GetComponent<AuiSprite>().visible; }

	[Fact]
	public void MapLocksStagesUntilThePreviousIsClearedAndShowsStars()
	{
		Open("Clear1_1=2", "Clear1_2=1", "Clear1_20=1");
		// With Clear1_1=2, Star[1] shows and Star[2] does not, and unplayed stage 1-3 shows no
		// Star[0].
		Assert.False(Visible(Block(1, 1), "LockSp"));
		Assert.True(Visible(Block(1, 1), "Star[1]"));
		Assert.False(Visible(Block(1, 1), "Star[2]"));
		// Stage 1-3 opens because 1-2 is cleared, 1-4 stays locked since 1-3 is not, chapter 2
		// stage 1 opens from Clear1_20, and 2-2 stays locked.
		Assert.False(Visible(Block(1, 3), "LockSp"));
		Assert.False(Visible(Block(1, 3), "Star[0]"));
		Assert.True(Visible(Block(1, 4), "LockSp"));
		Assert.False(Visible(Block(2, 1), "LockSp"));
		Assert.True(Visible(Block(2, 2), "LockSp"));
		// One move right gives the second chapter circle frame 1 and the first frame 0, after a
		// second for the move.
		Click("ChapterMoveRight");
		Wait(1f);
		Assert.Equal(1, Host.Find("g_ChapterCircle[1]", false).GetComponent<AuiSprite>().curFrame);
		Assert.Equal(0, Host.Find("g_ChapterCircle[0]", false).GetComponent<AuiSprite>().curFrame);
		Assert.Empty(Engine.Errors);
	}

	[Theory]
	[InlineData(1, false, "2")]
	[InlineData(3, true, "0")]
	public void PickedStageStartsTheBattle(int stage, bool bonus, string level)
	{
		Open("Clear1_1=2", "Clear1_2=1");
		// A locked stage 1-4 followed by BtStart must leave the scene at _Stage; BtMap then
		// returns to the map for the real pick.
		Host.Click(Block(1, 4));
		Click("BtStart");
		Assert.Equal("_Stage", Application.loadedLevelName);
		Click("BtMap");
		Host.Click(Block(1, stage));
		Assert.Empty(Engine.Errors);
		// BtStart is pressed through Input rather than Host.Click, and one frame runs before the
		// level name is checked.
		Input.Press(Vector3.zero, Host.Find("BtStart", true));
		Engine.Frame();
		Assert.Equal("_InGame0", Application.loadedLevelName);
		// Stage 1 gives GameLevel "2" and no bonus run, while stage 3 gives a bonus run and
		// GameLevel "0".
		Assert.Equal(("1", stage.ToString()), (PlayerprefManager.szChapter, PlayerprefManager.szStage));
		Assert.Equal(bonus, InGameManager.BonusGameRun);
		Assert.Equal(level, Save("GameLevel"));
	}

	[Fact]
	public void UnitUpgradeRaisesTheUnitsLevelForTheTablesPrice()
	{
		// MageLevel is not written, so one upgrade from its default gives "2"; SwordLevel=99 is
		// refused with upgradeMaxLv.
		Open("GoldCount=2000", "ArcherExist=1", "ArcherLevel=2", "MageExist=1", "SwordLevel=99");
		Click("BtUnit", "UnitArcherBt", "UpgradeBt", "PopupYes", "UnitMageBt", "UpgradeBt", "PopupYes");
		Assert.Equal(("3", "2"), (Save("ArcherLevel"), Save("MageLevel")));
		// Both prices are read from g_xUnitLevelTable and taken from the starting 2000 gold.
		int[] price = { GameData.g_xUnitLevelTable[1].iCostGold[2], GameData.g_xUnitLevelTable[0].iCostGold[3] };
		Assert.Equal((2000 - price[0] - price[1]).ToString(), Save("GoldCount"));
		Click("UnitSwordBt", "UpgradeBt");
		Says(Msg.upgradeMaxLv);
		Assert.Equal("99", Save("SwordLevel"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ArcherAndMageAreRecruitedForGems()
	{
		// With 1000 gems the archer costs 400, leaving "600"; the mage is not bought from that,
		// the gem shop opens and nothing is spent.
		Open("GemCount=1000");
		Click("BtUnit", "UnitArcherBt");
		Says(Msg.buyArcher);
		Click("PopupYes");
		Assert.Equal(("1", "600"), (Save("ArcherExist"), Save("GemCount")));
		Click("UnitMageBt", "PopupYes");
		Assert.True(Active("g_ObjGemShop"));
		Assert.Equal(("0", "600"), (Save("MageExist"), Save("GemCount")));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ShopSellsEachItemOnce()
	{
		// The sword and armor together cost 260, so 300 gold leaves "40".
		Open("GoldCount=300");
		Click("BtShop");
		Assert.Equal("WoodSword+1", Shown("ShopInvenItemName"));
		// Each tab opens with its first item selected, so BtItemBuy buys WoodSword+1 and then item
		// 4011 without a Pick.
		Click("BtItemBuy", "PopupYes", "_BtTabShopArmor", "BtItemBuy", "PopupYes");
		Assert.Equal(("1", "1", "40"), (Save("ItemCount1011"), Save("ItemCount4011"), Save("GoldCount")));
		// Buying an owned item again is refused with inInvenItem, and neither count nor gold
		// changes.
		Click("_BtTabShopWeapon", "BtItemBuy");
		Says(Msg.inInvenItem);
		Assert.Equal(("1", "40"), (Save("ItemCount1011"), Save("GoldCount")));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void InventoryEquipsWeaponsByKindAndArmor()
	{
		Open("ItemCount1011=1", "ItemCount2011=1", "ItemCount4011=1");
		Click("BtEquip");
		Pick("WoodSword+1");
		Click("BtItemEquip", "_BtTabInvenWeaponFire");
		Pick("FireWand+1");
		Click("BtItemEquip", "_BtTabInvenArmor");
		Pick("ClothArmor+1");
		Click("BtItemEquip");
		// The fire wand fills both HeroWeaponFireIdx and HeroWeaponIdx, the weapon equipped last
		// here; the ice slot stays "0".
		Assert.Equal(("1011", "2011", "0", "2011", "4011"),
			(Save("HeroWeaponNorIdx"), Save("HeroWeaponFireIdx"), Save("HeroWeaponIceIdx"), Save("HeroWeaponIdx"), Save("HeroArmorIdx")));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void InventorySellsAllCopiesForGold()
	{
		// Selling the single IceWand+4 and all three 5001 items empties both counts and raises
		// gold from its default "0" to "330".
		Open("ItemCount3014=1", "ItemCount5001=3");
		Click("BtEquip", "_BtTabInvenWeaponIce");
		Pick("IceWand+4");
		Click("BtItemSell", "PopupYes", "_BtTabInvenItem", "BtItemSell", "PopupYes");
		Assert.Equal(("0", "0", "330"), (Save("ItemCount3014"), Save("ItemCount5001"), Save("GoldCount")));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TabsMoveBetweenMapUnitsShopAndInventoryAndCloseGoesToTheSlots()
	{
		Open();
		// BtClose while the shop is open keeps g_ObjShopInvenParent active, and only the final
		// BtClose on the map leaves for _SelectSlot.
		Click("BtShop", "BtClose");
		Assert.True(Active("g_ObjShopInvenParent"));
		Click("BtCloseShopInven", "BtUnit");
		Assert.True(Active("g_ObjUpgradeParent"));
		Click("BtCloseUpgrade", "BtEquip");
		Assert.True(Active("g_ObjShopInvenParent"));
		Click("BtMap");
		Assert.True(Active("ChapterListParent"));
		Assert.Empty(Engine.Errors);
		Click("BtClose");
		Assert.Equal("_SelectSlot", Application.loadedLevelName);
	}

	[Fact]
	public void GemShopShowsItsBlocksForTheLanguage()
	{
		Open();
		// Block 0 shows 30 and 1100; after Language is set to 1 in PlayerPrefs and the shop
		// reopened, block 2 shows frame 9 and 99, so the language is read when the gem shop opens.
		Click("BtShop", "ShopBtGemShop");
		Wait(0.1f);
		Assert.Equal(30, Host.Find("g_ObjGemShop/GemShopBlock_0/CountNum", false).GetComponent<AuiSpriteNumber>().shownValue);
		Assert.Equal(1100, Host.Find("g_ObjGemShop/GemShopBlock_0/GetMoney1", false).GetComponent<AuiSpriteNumber>().shownValue);
		Click("GemShopClose");
		PlayerPrefs.SetInt("Language", 1);
		Click("ShopBtGemShop");
		Wait(0.1f);
		Assert.Equal(9, Host.Find("g_ObjGemShop/GemShopBlock_2/GetMoney0", false).GetComponent<AuiSprite>().curFrame);
		Assert.Equal(99, Host.Find("g_ObjGemShop/GemShopBlock_2/GetMoney1", false).GetComponent<AuiSpriteNumber>().shownValue);
		Assert.Empty(Engine.Errors);
	}

	[Theory]
	[InlineData(false, "0", "0")]
	[InlineData(true, "100", "35000")]
	public void GemShopCreditsTheBlockOnlyWhenTheStorePays(bool paid, string gems, string gold)
	{
		Open();
		// AnswerPaid sets the store's reply: unpaid leaves both counts at "0", paid credits 100
		// gems and 35000 gold for these two clicks.
		StoreLib.AnswerPaid = paid;
		Click("BtShop", "ShopBtGemShop", "btShop[1]", "btShop[4]");
		Assert.Equal((gems, gold), (Save("GemCount"), Save("GoldCount")));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void GemShopCloseHandsTheScreenBack()
	{
		Open("GoldCount=100");
		// With 100 gold the sword upgrade is refused, PopupYes opens the gem shop instead and
		// nothing is spent.
		Click("BtUnit", "UpgradeBt", "PopupYes");
		Assert.True(Active("g_ObjGemShop"));
		Assert.Equal(("1", "100"), (Save("SwordLevel"), Save("GoldCount")));
		Click("GemShopClose");
		Assert.False(Active("g_ObjGemShop"));
		// Closing must reset topWindowNum to 0 and clear modalActive, and the map click after it
		// checks that the screen takes input again.
		Assert.Equal((0, false), (AuiButton.topWindowNum, AuiButton.modalActive));
		Click("BtMap");
		Assert.True(Active("ChapterListParent"));
		Assert.Empty(Engine.Errors);
	}

	[Theory]
	[InlineData("SwordLevel=1", "GoldCount", 159)]
	[InlineData("SwordLevel=1", "GoldCount", 160)]
	[InlineData("SwordLevel=1", "GoldCount", 161)]
	[InlineData("BookLevel=10", "GemCount", 4)]
	[InlineData("BookLevel=10", "GemCount", 5)]
	[InlineData("BookLevel=10", "GemCount", 6)]
	public void PayStatusAllowsAPriceUpToWhatIsHeld(string unit, string money, int held)
	{
		// Consecutive held amounts test the boundary of pays = held >= price below, at and above
		// it.
		Open(unit, money + "=" + held);
		Click("BtUnit", unit.StartsWith("Book") ? "UnitBookBt" : "UnitSwordBt", "UpgradeBt");
		// The price is read from the popup before PopupYes, so the expectations follow whatever
		// the table gives.
		int price = Host.Find("g_ObjPopupPrice", false).GetComponent<AuiSpriteNumber>().shownValue;
		Click("PopupYes");
		string key = unit.Split('=')[0];
		int level = int.Parse(unit.Split('=')[1]);
		// For example, held 160 with a shown price of 160 pays, giving level plus one and "0";
		// held below the price keeps both values and opens the gem shop.
		bool pays = held >= price;
		Assert.Equal((level + (pays ? 1 : 0)).ToString(), Save(key));
		Assert.Equal((pays ? held - price : held).ToString(), Save(money));
		Assert.Equal(!pays, Active("g_ObjGemShop"));
		Assert.Empty(Engine.Errors);
	}

	[Theory]
	[InlineData(3, false)]
	[InlineData(4, true)]
	public void BuyingAndEquippingNeedTheItemsLevel(int heroLevel, bool allowed)
	{
		// Hero level 3 is refused both buying WoodSword+2 and equipping the owned FireWand+2,
		// while level 4 is allowed both.
		Open("HeroLevel=" + heroLevel, "GoldCount=1000", "ItemCount2012=1");
		Click("BtShop");
		Pick("WoodSword+2");
		Click("BtItemBuy");
		if (!allowed)
			Says(Msg.needmoreLvForBuy);
		// A refused buy is closed with PopupClose, so ItemCount1012 stays "0".
		Click(allowed ? "PopupYes" : "PopupClose", "BtEquip", "_BtTabInvenWeaponFire");
		Pick("FireWand+2");
		Click("BtItemEquip");
		if (!allowed)
			Says(Msg.needmoreLv);
		Assert.Equal((allowed ? "1" : "0", allowed ? "2012" : "0"), (Save("ItemCount1012"), Save("HeroWeaponFireIdx")));
		Assert.Empty(Engine.Errors);
	}

	[Theory]
	[InlineData("HeroWeaponNorIdx")]
	[InlineData("HeroWeaponFireIdx")]
	[InlineData("HeroWeaponIceIdx")]
	[InlineData("HeroArmorIdx")]
	public void EquippedItemIsNotSold(string key)
	{
		// Two copies of 3011 are held and one key marks 3011 as equipped; each of the four keys
		// blocks the sale.
		Open("ItemCount3011=2", key + "=3011");
		Click("BtEquip", "_BtTabInvenWeaponIce");
		Pick("IceWand+1");
		Click("BtItemSell");
		Says(Msg.shopEquippedSell);
		// No confirm button is shown, so the count stays "2" and gold stays "0".
		Assert.False(Active("PopupYes"));
		Assert.Equal(("2", "0"), (Save("ItemCount3011"), Save("GoldCount")));
		Assert.Empty(Engine.Errors);
	}
}
