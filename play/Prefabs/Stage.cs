// The stage screen's prefabs: the cells of the equipment shop and the inventory.
using UnityEngine;

namespace Play
{
	public static partial class Prefabs
	{
		static partial void StagePrefabs()
		{
			s_list["_Prefab/UI/ItemBlockWeapon"] = ItemCell;
			s_list["_Prefab/UI/ItemBlockArmor"] = ItemCell;
			s_list["_Prefab/UI/ItemBlockHunting"] = ItemCell;
		}

		/// <summary>A shop or inventory cell: ItemBlock on the root (its text fields serialized empty), the picture,
		/// the selection frame, the equipped mark, the button and the "+N" text that it and StageManager look up.</summary>
		static GameObject ItemCell()
		{
			GameObject root = new GameObject("ItemBlock");
			ItemBlock block = root.AddComponent<ItemBlock>();
			block.Name = block.Kind = block.szAddNumber = block.szDetailType = "";
			Child(root, "ItemBlockImg").AddComponent<AuiSprite>();
			Child(root, "ItemBlockBG").AddComponent<AuiSprite>();
			Child(root, "ItemEquipped").AddComponent<AuiSprite>();
			Child(root, "textAddNum").AddComponent<TextMesh>();
			block.m_ObjItemBt = Child(root, "ItemBt").AddComponent<AuiButton>();
			return root;
		}
	}
}
