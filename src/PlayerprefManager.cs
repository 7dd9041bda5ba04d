using UnityEngine;
using System.Collections;

/// <summary>
/// 게임 진행 정보. 슬롯 저장값(GetValue/SetValue), 씬 이동, 사운드, 로딩 화면, 아이템 정보를 담당한다.
/// 저장값은 DataRegistry.SetSlot으로 고른 슬롯에, 설정값(Language, MusicVolume, EffectVolume, LowLevelRender)은 PlayerPrefs에 있다.
/// </summary>
public class PlayerprefManager
{
	private const int chaHero		= 0;
	private const int chaSword		= 1;
	private const int chaArcher		= 2;
	private const int chaWizard		= 3;
	private const int chaBook		= 4;

	private const int atkKindFire		= 0;
	private const int atkKindIce		= 1;
	private const int atkKindPhysical	= 2;

	private const int maxGameLevel	= 3;
	private const int maxStage		= 20;
	private const int maxChapter	= 4;
	private const int maxWave		= 30;

	private const int giftTexIndex	= 5;
	private const int maxHelmetTex	= 9;

	/// <summary>
	/// 공격 종류(불, 얼음, 물리)별 무기 메쉬 번호 (CharacterManager.SetCurAttackKind)
	/// </summary>
	private static readonly int[][] weaponTexIndex = { new int[] { 2, 5, 7 }, new int[] { 3, 6, 8 }, new int[] { 0, 1, 4 } };

	/// <summary>
	/// 사운드 재생기 (씬이 바뀌어도 남는다)
	/// </summary>
	public static SoundPlayer	scSp;

	/// <summary>
	/// 로딩 화면 (씬이 바뀌어도 남는다)
	/// </summary>
	public static GameObject	ObjLoading;

	/// <summary>
	/// 씬 로딩이 끝난 뒤 로딩 화면을 닫기까지의 시간
	/// </summary>
	public static float			timeLoading = 0.5f;

	public static string		szChapter = "1";
	public static string		szStage = "1";
	public static string		szSurvivalWave = "1";

	/// <summary>
	/// 스테이지 화면의 처음 모드 (0 지도, 1 유닛, 2 상점, 3 인벤)
	/// </summary>
	public static int			stageMode;
	public static int			curSelectSlot;

	/// <summary>
	/// 서바이벌을 시작한 뒤 지난 시간
	/// </summary>
	public static float			fSurvivalTimer;

	/// <summary>
	/// 서바이벌 이어하기에 드는 보석
	/// </summary>
	public static int			survivalContinueGem = 10;

	public static float			EffectVolume = 0.8f;
	public static string		testShader = "TransparentSprite";
	public static bool			bLowLevelRender;

	public static int			curHeroAtk;
	public static int			curHeroDef;
	public static int			curPlayerAtkType;

	/// <summary>
	/// 캐릭터별 장착 무기 / 갑옷 텍스쳐 번호
	/// </summary>
	public static int[]			charEquipRight = new int[5];
	public static int[]			charEquipLeft = new int[5];

	/// <summary>
	/// 레벨업 스킬의 저장 키 (levelup_reward 순서)
	/// </summary>
	public static string[]		SkillName = { "SkillHealing", "SkillIcebolt", "SkillEarthquake", "SkillMeteor", "SkillAtk", "SkillDef", "SkillCri", "SkillHpMax" };

	public static void Init()
	{
		if (scSp == null)
		{
			GameObject ObjSound = new GameObject("SoundPlayer");
			Object.DontDestroyOnLoad(ObjSound);
			scSp = ObjSound.AddComponent<SoundPlayer>();
		}

		if (ObjLoading == null)
		{
			ObjLoading = new GameObject("Loading");
			Object.DontDestroyOnLoad(ObjLoading);
			ObjLoading.SetActive(false);
		}

		EffectVolume = PlayerPrefs.GetFloat("EffectVolume", 0.8f);
		ResetLowLevelRender();
	}

	public static void SetTimeValues()
	{
		SetTimeValues(false);
	}

	public static void SetTimeValues(bool bInGame)
	{
		timeLoading = bInGame ? 1.0f : 0.5f;
	}

	public static void SetLoadingVisible(bool bVisible)
	{
		if (ObjLoading != null)
			ObjLoading.SetActive(bVisible);
	}

	public static void LoadScene(string szScene)
	{
		LoadScene(szScene, false, false);
	}

	/// <summary>
	/// 로딩 화면을 띄우고 씬을 읽는다. 서바이벌 / 보너스 달리기 여부를 InGameManager에 넘긴다.
	/// </summary>
	public static void LoadScene(string szScene, bool bSurvival, bool bBonusRun)
	{
		InGameManager.GameMode = bSurvival ? 1 : 0;
		InGameManager.BonusGameRun = bBonusRun;
		SetLoadingVisible(true);
		Application.LoadLevel(szScene);
	}

	public static void InGamePause(bool bPause)
	{
		Time.timeScale = bPause ? 0f : 1f;
	}

	public static void ResetLowLevelRender()
	{
		bLowLevelRender = PlayerPrefs.GetInt("LowLevelRender", 0) == 1;
	}

	public static string GetValue(string szKey)
	{
		string szDefault = "0";

		if (szKey == "HeroName")
			szDefault = "-1";
		else if (szKey == "HeroLevel" || szKey == "SwordLevel" || szKey == "ArcherLevel" || szKey == "MageLevel" || szKey == "BookLevel")
			szDefault = "1";

		return DataRegistry.GetValue(szKey, szDefault);
	}

	public static void SetValue(string szKey, string szValue)
	{
		DataRegistry.SetValue(szKey, szValue);
	}

	/// <summary>
	/// 지운 슬롯을 빈 슬롯으로 만든다.
	/// </summary>
	public static void ResetSlotInfo(int iSlot)
	{
		DataRegistry.SetSlot(iSlot);
		SetValue("InfoExist", "0");
		SetValue("HeroName", "-1");
	}

	public static int GetCharLevel(int iCharIndex)
	{
		switch (iCharIndex)
		{
		case chaSword:	return int.Parse(GetValue("SwordLevel"));
		case chaArcher:	return int.Parse(GetValue("ArcherLevel"));
		case chaWizard:	return int.Parse(GetValue("MageLevel"));
		case chaBook:	return int.Parse(GetValue("BookLevel"));
		}
		return int.Parse(GetValue("HeroLevel"));
	}

	/// <summary>
	/// 레벨업 스킬의 추가값 (스킬 레벨 x levelup_reward 추가값)
	/// </summary>
	public static int GetSkillValue(string szSkillName)
	{
		int iSkill = System.Array.IndexOf(SkillName, szSkillName);
		return int.Parse(GetValue(szSkillName)) * GameData.g_xLevelReward[iSkill].iAddValue;
	}

	/// <summary>
	/// 다음 스테이지. 20 스테이지 다음은 다음 챕터의 1 스테이지, 마지막 스테이지는 그대로.
	/// </summary>
	public static void SetNextStage()
	{
		int iChapter = int.Parse(szChapter);
		int iStage = int.Parse(szStage) + 1;

		if (iStage > maxStage)
		{
			if (iChapter < maxChapter)
			{
				iChapter++;
				iStage = 1;
			}
			else
			{
				iStage = maxStage;
			}
		}

		szChapter = iChapter.ToString();
		szStage = iStage.ToString();
	}

	/// <summary>
	/// 다음 난이도 (지옥까지)
	/// </summary>
	public static void SetNextLevel()
	{
		SetValue("GameLevel", Mathf.Min(int.Parse(GetValue("GameLevel")) + 1, maxGameLevel).ToString());
	}

	public static void InitSurvival()
	{
		szSurvivalWave = "1";
		fSurvivalTimer = 0f;
		InGameManager.m_iSurvivalTotalKills = 0;
	}

	public static void SetNextWave()
	{
		szSurvivalWave = Mathf.Min(int.Parse(szSurvivalWave) + 1, maxWave).ToString();
	}

	public static bool CheckNextWave()
	{
		return int.Parse(szSurvivalWave) < maxWave;
	}

	private static GameData.ItemList GetItem(int iCode)
	{
		for (int i = 0; i < GameData.g_xItemList.Length; i++)
		{
			if (GameData.g_xItemList[i].iCode == iCode)
				return GameData.g_xItemList[i];
		}
		return null;
	}

	public static int GetItemAtk(int iCode)
	{
		GameData.ItemList xItem = GetItem(iCode);
		return xItem == null ? 0 : xItem.iAttack;
	}

	public static int GetItemDef(int iCode)
	{
		GameData.ItemList xItem = GetItem(iCode);
		return xItem == null ? 0 : xItem.iDepense;
	}

	/// <summary>
	/// 무기의 공격 종류 (0 불, 1 얼음, 2 물리)
	/// </summary>
	public static int GetItemAtkType(int iCode)
	{
		GameData.ItemList xItem = GetItem(iCode);

		if (xItem != null && xItem.szDetailType.Equals("Fire"))
			return atkKindFire;
		if (xItem != null && xItem.szDetailType.Equals("Ice"))
			return atkKindIce;
		return atkKindPhysical;
	}

	/// <summary>
	/// 아이템 코드의 텍스쳐 번호. 장착하지 않은 코드(0)는 기본 장비 0번.
	/// </summary>
	public static int GetItemTexIndex(int iCode)
	{
		GameData.ItemList xItem = GetItem(iCode);

		if (xItem == null)
			return 0;
		if (xItem.szKind.Equals("Gift"))
			return giftTexIndex;
		return GetItemTexIndex(GetItemKind(xItem.szKind), xItem.szName);
	}

	/// <summary>
	/// 종류(0 무기, 1 갑옷, 2 사냥 아이템)와 이름의 텍스쳐 번호. 강화 단계("+N")는 같은 텍스쳐를 쓴다.
	/// 무기는 item_list에서 같은 공격 종류의 몇 번째 이름인지를 그 종류의 무기 메쉬 셋(msh_cha0_weapon0..8) 중 하나로,
	/// 갑옷은 몇 번째 이름인지를 투구 메쉬 아홉(msh_cha0_helmet0..8) 중 하나로 나눈다.
	/// 사냥 아이템은 몇 번째 이름인지이고, 그림의 5번은 선물(보석) 그림이다.
	/// </summary>
	public static int GetItemTexIndex(int iKind, string szName)
	{
		string szBase = szName.Split('+')[0];
		GameData.ItemList xItem = null;
		System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();

		for (int i = 0; i < GameData.g_xItemList.Length; i++)
		{
			if (GetItemKind(GameData.g_xItemList[i].szKind) == iKind && GameData.g_xItemList[i].szName.Split('+')[0].Equals(szBase))
				xItem = GameData.g_xItemList[i];
		}
		if (xItem == null)
			return 0;

		for (int i = 0; i < GameData.g_xItemList.Length; i++)
		{
			string szItemBase = GameData.g_xItemList[i].szName.Split('+')[0];

			if (GetItemKind(GameData.g_xItemList[i].szKind) != iKind || names.Contains(szItemBase)
				|| (iKind == 0 && !GameData.g_xItemList[i].szDetailType.Equals(xItem.szDetailType)))
				continue;
			names.Add(szItemBase);
		}

		int iIndex = names.IndexOf(szBase);

		if (iKind == 0)
			return weaponTexIndex[GetItemAtkType(xItem.iCode)][iIndex * weaponTexIndex[0].Length / names.Count];
		if (iKind == 1)
			return iIndex * maxHelmetTex / names.Count;
		return (iIndex >= giftTexIndex) ? iIndex + 1 : iIndex;
	}

	private static int GetItemKind(string szKind)
	{
		if (szKind.Equals("weapon"))
			return 0;
		if (szKind.Equals("cloth"))
			return 1;
		if (szKind.Equals("Hunting"))
			return 2;
		return -1;
	}
}
