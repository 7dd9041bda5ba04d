// The UI prefabs and the backgrounds that the scenes around the battle load (the battle's own scene loads
// the backgrounds too): each root with the game components it carries and the named children the code looks up.
using UnityEngine;

namespace Play
{
	public static partial class Prefabs
	{
		static partial void UiPrefabs()
		{
			// ranking rows of the slot scene (and the title's unused ranking window): five texts looked up by name
			s_list["_Prefab/UI/RankingBar"] = () => Texts(new GameObject("RankingBar"), "txtRankingNum", "txtNickName", "txtKill", "txtTime", "txtWave");
			// rows of the title's unused achievement window: nothing is looked up in them
			s_list["_Prefab/UI/AchievementBar"] = () => new GameObject("AchievementBar");
			// the nearest background layer of the intro, the ending and the battle
			s_list["_Prefab/Public/BgBlock0"] = () => Prefab("BgBlock0", typeof(BgBlock));
			// the far background layers, by chapter and variant ("" or "b"): placed and scaled only
			for (int ch = 1; ch <= 4; ch++)
				foreach (string v in new[] { "", "b" })
					for (int layer = 2; layer <= 4; layer++)
					{
						string name = "BG" + ch + v + "_" + layer;
						s_list["_Prefab/BG/" + name] = () => new GameObject(name);
					}
		}

		static GameObject Texts(GameObject root, params string[] names)
		{
			foreach (string n in names)
				With(Child(root, n), typeof(TextMesh));
			return root;
		}
	}
}
