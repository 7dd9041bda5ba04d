using UnityEngine;

namespace Play
{
	public static partial class Scenes
	{
		static partial void AroundBattleScenes()
		{
			s_list["_Title"] = () =>
			{
				GameObject title = Root("TitleManager");
				GameObject option = Field(title, "TitleManager", "g_ObjOption");
				On(option, "OptionManager");
				option.SetActive(false);
				GameObject guide = Field(title, "TitleManager", "g_ObjGuide");
				On(guide, "Tutorial");
				guide.SetActive(false);
			};
		}
	}
}
