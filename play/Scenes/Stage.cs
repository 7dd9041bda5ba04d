// _Stage: the stage screen (chapter map, units, equipment shop, inventory) and its gem shop, as the scene file had them.
//
// The names a user clicks: the tabs BtMap, BtUnit, BtShop, BtEquip and BtClose (back to the slots, from the map);
// the map: a stage block Chapter_C/ChapterBlock_S (C 1..4, S 1..20), then the units' BtStart; ChapterMoveLeft,
// ChapterMoveRight; the units: UnitSwordBt, UnitArcherBt, UnitMageBt, UnitBookBt, UpgradeBt, BtCloseUpgrade;
// the shop: _BtTabShopWeapon, _BtTabShopArmor, an item by its name (WoodSword+2/ItemBt), BtItemBuy, ShopBtGemShop,
// BtCloseShopInven; the inventory: _BtTabInvenWeaponNor, _BtTabInvenWeaponFire, _BtTabInvenWeaponIce, _BtTabInvenArmor,
// _BtTabInvenItem, an item, BtItemEquip, BtItemSell; the popup: PopupYes, PopupNo, PopupClose; the gem shop: each
// block's buy button GemShopBlock_0..5/btShop[0..5], GemShopClose.
//
// The names whose show reads a window's result: the gold and gems GoldNumber, GemNumber (the stage's first, then the
// gem shop's: g_ObjGemShop/GoldNumber); the units: UnitLevelNum, UnitCurAtk, UnitCurDef, UnitCurHp, UnitUpdateCost;
// the shop and inventory: ShopInvenItemName, ShopInvenItemCount, g_ObjRequireLv, ShopInvenCurItemValue; the popup:
// g_ObjPopupText[0..2], g_ObjPopupPrice; the gem shop: GemShopBlock_0..5/CountNum, GetMoney1.
using System.Linq;
using UnityEngine;

namespace Play
{
	public static partial class Scenes
	{
		static partial void StageScenes()
		{
			s_list["_Stage"] = () =>
			{
				StageManager stage = Root("StageManager").GetComponent<StageManager>();
				// the map's root, which the touch on a stage block asks for
				stage.g_ObjChapterListParent.name = "ChapterListParent";

				// 4 chapter pages of 20 stages; CountChildAll counts a page's blocks, so the pages are no placeholders
				Cut(stage.g_ObjChapterList, 0);
				stage.g_ObjChapterList = new GameObject[4];
				for (int ch = 0; ch < 4; ch++)
				{
					GameObject page = new GameObject("Chapter_" + (ch + 1));
					Prefabs.Child(page, "SpChapterTitle").AddComponent<AuiSprite>();
					for (int st = 1; st <= 20; st++)
					{
						ChapterBlock block = (ChapterBlock)Engine.AddSceneComponent(Prefabs.Child(page, "ChapterBlock_" + st), typeof(ChapterBlock));
						block.Star = Cut(block.Star, 4);
						block.BlockSp.name = "SpChapter";
						block.numOn.name = "Num_on";
						block.numOff.name = "Num_off";
					}
					stage.g_ObjChapterList[ch] = page;
				}
				stage.g_ChapterCircle = Cut(stage.g_ChapterCircle, 4);
				// lists the code fills itself
				stage.m_ObjChapterBlockList = Cut(stage.m_ObjChapterBlockList, 0);
				stage.g_ObjWeaponListArray = Cut(stage.g_ObjWeaponListArray, 0);
				stage.g_ObjArmorListArray = Cut(stage.g_ObjArmorListArray, 0);
				stage.g_ObjHuntingListArray = Cut(stage.g_ObjHuntingListArray, 0);

				// the corners of the map's and the shop list's swipe areas, found by name
				Engine.SceneObject("ScrollLeftTop").transform.position = new Vector3(-480f, 320f, 0f);
				Engine.SceneObject("ScrollLeftButtom").transform.position = new Vector3(480f, -120f, 0f);
				Engine.SceneObject("ShopInvenScrollLT").transform.position = new Vector3(-300f, 100f, 0f);
				Engine.SceneObject("ShopInvenScrollRB").transform.position = new Vector3(450f, -100f, 0f);

				// Close, Equip, Shop, Unit, Map, chapter left and right, the shop's and the units' close
				stage.g_ObjBtClick = Named(Cut(stage.g_ObjBtClick, 9), "BtClose", "BtEquip", "BtShop", "BtUnit", "BtMap",
					"ChapterMoveLeft", "ChapterMoveRight", "BtCloseShopInven", "BtCloseUpgrade");
				Object.Destroy(stage.btUnitMenu.gameObject);
				stage.btUnitMenu = stage.g_ObjBtClick[3].GetComponent<AuiButton>();
				// Sword, Archer, Mage, Book, Start, Upgrade
				stage.g_ObjBtUpdateClick = Named(Cut(stage.g_ObjBtUpdateClick, 6), "UnitSwordBt", "UnitArcherBt", "UnitMageBt", "UnitBookBt", "BtStart", "UpgradeBt");
				Object.Destroy(stage.ObjBtStart);
				stage.ObjBtStart = stage.g_ObjBtUpdateClick[4];
				// shop weapon, armor, hunting tabs (the hunting tab's name is never read); buy, equip, sell; inventory normal,
				// fire, ice, armor, item tabs; gem shop
				stage.g_ObjShopClick = Named(Cut(stage.g_ObjShopClick, 12), "_BtTabShopWeapon", "_BtTabShopArmor", null, "BtItemBuy", "BtItemEquip",
					"BtItemSell", "_BtTabInvenWeaponNor", "_BtTabInvenWeaponFire", "_BtTabInvenWeaponIce", "_BtTabInvenArmor", "_BtTabInvenItem", "ShopBtGemShop");

				// sword, archer, mage, book, with their equipment meshes by level; the hero with his weapons and helmets
				string[] right = { "msh_cha1_weapon", "msh_cha2_weapon", "msh_cha3_weapon", "msh_cha4_weapon" };
				string[] left = { "msh_cha1_shield", "msh_cha2_helmet", "msh_cha3_helmet" };
				stage.g_ObjChar = Cut(stage.g_ObjChar, 4);
				for (int i = 0; i < 4; i++)
					for (int k = 0; k < 5; k++)
					{
						stage.g_ObjChar[i].transform.Find(right[i] + k);
						if (i < 3)
							stage.g_ObjChar[i].transform.Find(left[i] + k);
					}
				for (int k = 0; k < 9; k++)
				{
					stage.g_ObjCharHero.transform.Find("msh_cha0_weapon" + k);
					stage.g_ObjCharHero.transform.Find("msh_cha0_helmet" + k);
				}

				// the message popup with its buttons (yes, no, close; working over the modal state), three lines and price,
				// hidden; ShowPopup hides the price parts and shows them again only by showing the popup
				stage.g_ObjPopupClick = Named(Cut(stage.g_ObjPopupClick, 3), "PopupYes", "PopupNo", "PopupClose");
				stage.g_ObjPopupText = Cut(stage.g_ObjPopupText, 3);
				foreach (GameObject bt in stage.g_ObjPopupClick)
					bt.GetComponent<AuiButton>().isModal = true;
				foreach (GameObject part in stage.g_ObjPopupClick.Concat(stage.g_ObjPopupText)
					.Concat(new[] { stage.g_ObjPopupSimbol, stage.g_ObjPopupPrice, stage.g_ObjPopupPriceBG }))
					part.transform.parent = stage.g_ObjPopup.transform;
				stage.g_ObjPopup.SetActive(false);

				GemShop(stage.g_ObjGemShop);
			};
		}

		/// <summary>The gem shop's blocks as the scenes set them: index, reward, price in dollars and in won.</summary>
		static readonly (GemShopBlock.PriceType type, int reward, string price, string priceKor)[] s_gemShopBlocks =
		{
			(GemShopBlock.PriceType.gem, 30, "0.99", "1100"),
			(GemShopBlock.PriceType.gem, 100, "2.99", "3300"),
			(GemShopBlock.PriceType.gem, 350, "9.99", "11000"),
			(GemShopBlock.PriceType.gold, 10000, "0.99", "1100"),
			(GemShopBlock.PriceType.gold, 35000, "2.99", "3300"),
			(GemShopBlock.PriceType.gold, 130000, "9.99", "11000"),
		};

		/// <summary>The gem shop window (the stage screen's and the battle's): GemShopManager, a GemShopBlock on each
		/// block with its buy button under it, the close button last; hidden.</summary>
		internal static GemShopManager GemShop(GameObject window)
		{
			GemShopManager shop = (GemShopManager)Engine.AddSceneComponent(window, typeof(GemShopManager));
			shop.btShop = Cut(shop.btShop, s_gemShopBlocks.Length + 1);
			shop.btShop[s_gemShopBlocks.Length].name = "GemShopClose";
			shop.g_ObjPopupClick = Named(Cut(shop.g_ObjPopupClick, 3), "PopupYes", "PopupNo", "PopupClose");
			Under(shop.g_ObjPopup, shop.g_ObjPopupClick);
			shop.g_ObjPopupText = Cut(shop.g_ObjPopupText, 3);
			for (int i = 0; i < s_gemShopBlocks.Length; i++)
			{
				GameObject go = window.transform.Find("GemShopBlock_" + i).gameObject;
				GemShopBlock block = (GemShopBlock)Engine.AddSceneComponent(go, typeof(GemShopBlock));
				block.Index = i;
				block.type = s_gemShopBlocks[i].type;
				block.type2 = GemShopBlock.PriceType.none;
				block.InputRewardCount = s_gemShopBlocks[i].reward;
				block.Price = s_gemShopBlocks[i].price;
				block.PriceKor = s_gemShopBlocks[i].priceKor;
				block.PriceEng = block.PriceJpn = "";
				block.PriceTypeSimbol = Cut(block.PriceTypeSimbol, 2);
				block.Temp = Cut(block.Temp, 4);
				block.ObjFreeSet = Cut(block.ObjFreeSet, 1);
				shop.btShop[i].transform.parent = go.transform;
			}
			// the close button's parent is the window's frame, which carries no GemShopBlock (BuyResult and OnShopBtClick ask it)
			shop.btShop[s_gemShopBlocks.Length].transform.parent = Prefabs.Child(window, "GemShopFrame").transform;
			window.SetActive(false);
			return shop;
		}
	}
}
