/*
 * Loads the game's balance and text tables from Unity Resources text assets into static arrays,
 * and offers a few lookups over them. Init runs each reader once, in an order that matters. Each
 * reader loads "GameData/<name>", passes the text through CryptoDecode, then reads line by line:
 * it splits on tabs, trims each field and parses columns by fixed position into a new row object.
 * Reading stops at a blank line, at the end of the text, or when the table's capacity is reached.
 * The monster table has to exist before the spot tables, because their rows resolve monster names
 * through GetMonIndex. All three message tables have to exist before SetLanguage copies one of
 * them into the active table.
 */
using UnityEngine;

public class GameData : MonoBehaviour {
	
	private const bool useCrypto = true;
	
	private const int gameLvEasy = 0;
	private const int gameLvNormal = 1;
	private const int gameLvHard = 2;
	private const int gameLvHell = 3;
	
	private const int chaHero = 0;
	private const int chaSword = 1;
	private const int chaArcher = 2;
	private const int chaWizard = 3;
	private const int chaBook = 4;
	
	private const int msgBuy = 0;
	private const int msgBuyFailGold = 1;
	
	/// <summary>
	/// The first MAX_CHARACTERCOUNT rows of Unit_default become g_xCharacterInfo and every later
	/// row becomes a monster, so this count also offsets monster slots. The two derived sizes below
	/// work out to 5+53 = 58 and 5+35 = 40.
	/// </summary>
	public const int MAX_CHARACTERCOUNT = 5;
	public const int MAX_MONSTERKIND = MAX_CHARACTERCOUNT+53;
	public const int MAX_GIFTLIST = MAX_CHARACTERCOUNT+35;
	
	/// <summary>
	/// Each MAX_ constant here is the capacity of the matching table array. Its reader stops after
	/// that many rows, and any slots it does not reach stay null.
	/// </summary>
	public const int MAX_SKILLINFO = 99;
	public const int MAX_BATTLETIME = 3;
	public const int MAX_NEW_BATTLETIME = 80;
	public const int MAX_NEW_BATTLETIME_SURVIVAL = 30;
	public const int MAX_HERO_LEVEL = 299;
	public const int MAX_UNIT_LEVELTABLE = 99;
	public const int MAX_STAGE_REWARD = 80;
	public const int MAX_STAGE_REWARD_SURVIVAL = 30;
	public const int MAX_LEVELUP_REWARD = 8;
	public const int MAX_MESSAGE_COUNT = 73;
	public const int MAX_ITEM_COUNT = 186;
	
	/// <summary>
	/// Compared with InGameManager.GameMode in GetStageMaxMonCount. Any mode value other than
	/// GameModeCampaign selects the survival spot table.
	/// </summary>
	const int GameModeCampaign = 0;
	const int GameModeSurvival = 1;
	
	/// <summary>
	/// Capacity of g_xCardEvent; ReadCardEventValue stops after this many rows.
	/// </summary>
	const int MAX_CARDEVENTSTAGE = 20;
	
	/// <summary>
	/// Number of rows counted by ReadStageMonCount's first pass over the campaign spot file.
	/// ReadSurvivalMonCount does not change it.
	/// </summary>
	public static int maxCreateMonsterCount = 0;
	
	/// <summary>
	/// One playable-unit row from Unit_default, filled by ReadUnitStatus. The three-element arrays
	/// are parallel, and each entry is read from its own column. fWalkSpeed and fMinLength are
	/// computed from other columns rather than read.
	/// </summary>
	public class CharacterInfo{
		public int 		iIndex;
		public string	szLoadName = null;
		public string	szMonsterName = null;
		public int		iLevel = 0;
		public int		iHp = 0;
		public int		iDef = 0;
		public float	fWalkSpeed = 0;
		public float	fRunSpeed = 0;
		public float	fVisualField = 0;
		public float	fMinLength = 0;
		public float	fMaxLength = 0;
		public int		iAtkType = 0;
		public int		iAtkRangeWidth = 0;
		public int		iAtkRangeHeight = 0;
		public int[]	iAtk = new int[3]{0,0,0};
		public float[]	fFireDelay = new float[3]{0,0,0};
		public float[]	fFireTime = new float[3]{0,0,0};
		public float	fScale = 0;
		public float	fPosZ = 0;
		public int		iCriticalRate = 0;
	}
	
	/// <summary>
	/// One monster row from Unit_default, with the same column layout as CharacterInfo. It also
	/// keeps iTexIndex from column 20 and iKnockPersent from column 22, and its fMinLength is fixed
	/// rather than derived.
	/// </summary>
	public class MonsterInfo{
		public int 		iIndex;
		public string	szLoadName = null;
		public string	szMonsterName = null;
		public int		iLevel = 0;
		public int		iHp = 0;
		public int		iDef = 0;
		public float	fWalkSpeed = 0;
		public float	fRunSpeed = 0;
		public float	fVisualField = 0;
		public float	fMinLength = 0;
		public float	fMaxLength = 0;
		public int		iAtkType = 0;
		public int		iAtkRangeWidth = 0;
		public int		iAtkRangeHeight = 0;
		public int[]	iAtk = new int[3]{0,0,0};
		public float[]	fFireDelay = new float[3]{0,0,0};
		public float[]	fFireTime = new float[3]{0,0,0};
		public int		iTexIndex = 0;
		public float	fScale = 0;
		public float	fPosZ = 0;
		public int		iKnockPersent = 0;
	}
	
	
	public class CreateMonsterList{
		public int  	iCreateIndex = 0;
		public float	fPosX = 0;
		public float	fPosZ = 0;
	}
	
	/// <summary>
	/// One row of CardEventValue: chapter and stage names, four integer rates and five reward
	/// fields, which are kept as text without being parsed.
	/// </summary>
	public class CardEvent{
		public string	szChapter;
		public string	szStage;
		public int		iRate4Card;
		public int		iRate3Card;
		public int		iRate2Card;
		public int		iRate1Card;
		public string	szReward4Card;
		public string	szReward3Card;
		public string	szReward2Card;
		public string	szReward1Card;
		public string	szReward0Card;
	}
	
	/// <summary>
	/// One row of gift_list. The four codes in iTemCode come from columns 4 to 7 in order.
	/// </summary>
	public class GiftList{
		public int 		iIndex = 0;
		public string	szLoadName = null;
		public string	szMonsterName = null;
		public int		iDropPersent = 0;
		public int[]	iTemCode = new int[4]{0,0,0,0};
	}
	
	/// <summary>
	/// One spawn-spot row, used by both the campaign and the survival tables. iIndex is not read
	/// from the file; it is resolved from szMonName through GetMonIndex and is 0 when no monster
	/// name matches.
	/// </summary>
	public class StageMonCount{
		public string	szStage = null;
		public int		iSpot = 0;
		public string	szMonName = null;
		public int  	iMonCount = 0;
		public int		iIndex = 0;
	}
	
	/// <summary>
	/// One row of skill_list. The file's column order is heal, blizzard, earth, meteor, each as an
	/// mp and damage pair, which differs from the order the fields are declared in.
	/// </summary>
	public class SkillList{
		public int		iLevel = 0;
		
		public int		iBlizzardMp = 0;
		public int		iBlizzardDamage = 0;
		public int		iHealMp = 0;
		public int		iHealDamage = 0;
		public int		iEarthMp = 0;
		public int		iEarthDamage = 0;
		public int		iMeteorMp = 0;
		public int		iMeteorDamage = 0;		
	}
	
	/// <summary>
	/// Filled only by ReadBattleTime.
	/// </summary>
	public class BattleTime{
		public int		iClearSec = 0;
		public int		iStarCount = 0;
		public int		iRewardRate = 0;
	}
	
	
	/// <summary>
	/// Row type shared by the campaign and survival battle-time tables. The three limit and rate
	/// pairs come from columns 2 to 7, with the 3 pair first.
	/// </summary>
	public class NewBattleTime{
		public string	szStage = null;
		public int		iFullTime = 0;
		public int		iTimeLimit3 = 0;
		public int		iRewordRate3 = 0;
		public int		iTimeLimit2 = 0;
		public int		iRewordRate2 = 0;
		public int		iTimeLimit1 = 0;
		public int		iRewordRate1 = 0;
		public int		iSpotLength = 0;
		public int		iSpotGab = 0;
	}
	/// <summary>
	/// One level and xp pair from hero_xp.
	/// </summary>
	public class HeroXp{
		public int		iLevel = 0;
		public int		iXp = 0;
	}
	
	/// <summary>
	/// Per-level costs and stats, with each array indexed by the cha constants. ReadUnitLevelTable
	/// fills only slots 1 to 4, so slot 0 stays 0. iSkillLevel is set only for chaBook, and iAtk is
	/// never set for chaBook.
	/// </summary>
	public class UnitLevelTable{
		public int		iLevel = 0;
		public int[]	iCostGold = new int[5]{0,0,0,0,0};
		public int[]	iCostGem = new int[5]{0,0,0,0,0};
		public int[]	iSkillLevel = new int[5]{0,0,0,0,0};
		public int[]	iHp = new int[5]{0,0,0,0,0};
		public int[]	iAtk = new int[5]{0,0,0,0,0};
		public int[]	iDef = new int[5]{0,0,0,0,0};
	}
	
	/// <summary>
	/// Per-stage rewards in four column groups. Array slot k holds the gold, bonus and gem values
	/// of group k.
	/// </summary>
	public class StageReward{
		public string	szStage = null;
		public int[]	iGoldReward = new int[4]{0,0,0,0};
		public int[]	iGoldBonus = new int[4]{0,0,0,0};
		public int[]	iGemReward = new int[4]{0,0,0,0};
	}
	
	public class StageRewardSurvival{
		public string	szStage = null;
		public int		iGoldReward = 0;
		public int		iGoldBonus = 0;
		public int		iGemBonus = 0;
	}
	
	/// <summary>
	/// A single instance rather than an array. Each of its three arrays gets four slots from the
	/// twelve rows of stage_difficulty.
	/// </summary>
	public class StageDifficulty{
		public int[]	iXpAddRate = new int[4]{0,0,0,0};
		public int[]	iMonAddRate = new int[4]{0,0,0,0};
		public int[]	iGiftAddRate = new int[4]{0,0,0,0};
	}
	
	/// <summary>
	/// One row of levelup_reward. iCurAddLevel is not read from the file and starts at 0.
	/// </summary>
	public class LevelupReward{
		public string	szSkillName = null;
		public int		iActiveRate = 0;
		public int		iAddValue = 0;
		public int		iLimiteAddLevel = 0;
		public int		iCurAddLevel = 0;
	}
	
	/// <summary>
	/// One message split into at most four display lines. iLineCount is one more than the number of
	/// '^' characters in the raw text.
	/// </summary>
	public class Message{
		public int		iLineCount = 0;
		public string	szMain = null;
		public string	szSub0 = null;
		public string	szSub1 = null;
		public string	szSub2 = null;
	}
	
	/// <summary>
	/// One row of item_list, made of thirteen tab-separated columns.
	/// </summary>
	public class ItemList{
		public string	szKind = null;
		public string	szName = null;
		public string	szDetailType = null;
		public int		iCode = 0;
		public int		iRequiresLv = 0;
		public int  	iCostGold = 0;
		public int  	iCostGem = 0;
		public int  	iSellGold = 0;
		public int		iAttack = 0;
		public int  	iDepense = 0;
		public int  	iShopLvMin = 0;
		public int  	iShopLvMax = 0;
		public string	szFixedItemName = null;
	}
	
	
	/// <summary>
	/// Tables shared with the rest of the game. Each one is null until its reader runs, and a later
	/// run of that reader replaces the whole array rather than updating it.
	/// </summary>
	public static CharacterInfo[] 	g_xCharacterInfo;
	public static MonsterInfo[] 	g_xMonsterInfo;
	public static CreateMonsterList[] 	g_xCreateMonsterList;
	public static CardEvent[] 		g_xCardEvent;
	public static GiftList[] 		g_xGiftList;
	public static StageMonCount[] 	g_xStageMonCount;
	public static StageMonCount[] 	g_xSurvivalMonCount;
	public static SkillList[] 		g_xSkillList;
	public static BattleTime[]		g_xBattleTime;
	public static NewBattleTime[]	g_xNewBattleTime;
	public static NewBattleTime[]	g_xNewBattleTimeSurvival;
	public static HeroXp[]			g_xHeroXp;
	public static UnitLevelTable[]	g_xUnitLevelTable;
	public static StageReward[]		g_xStageReward;
	public static StageRewardSurvival[]		g_xStageRewardSurvival;
	public static StageDifficulty	g_xStageDifficulty;
	public static LevelupReward[]	g_xLevelReward;
	/// <summary>
	/// The active message table. After Init it holds the objects built by the last ReadMessage
	/// call, and SetLanguage overwrites their fields from one of the three per-language copies
	/// below.
	/// </summary>
	public static Message[]			g_xMessage;
	public static Message[]			g_xMessageKor;
	public static Message[]			g_xMessageEng;
	public static Message[]			g_xMessageJpn;
	public static ItemList[]		g_xItemList;
	
	/// <summary>
	/// Set by Init before any table is read, so a second call to Init returns at once.
	/// </summary>
	public static bool g_bSetup = false;
	
	/// <summary>
	/// Decodes an asset's text with the library's default key. When the decoder returns an empty
	/// string, the input is returned unchanged, and the readers then parse that raw text.
	/// </summary>
	public static string CryptoDecode(string szTemp){
		string szOutput;
		szOutput = AlphaCrypto.Crypto.Decode(AlphaCrypto.Crypto.DefaultKey,szTemp);
		if(szOutput.Length>0){
			return szOutput;
		}
		return szTemp;
	}
	
	/// <summary>
	/// Copies the line count and the four strings of every message from the chosen language table
	/// into the existing g_xMessage objects; 0, 1 and 2 select the Kor, Eng and Jpn tables. The
	/// array and its objects are not replaced, so the per-language copies stay untouched. Any other
	/// value leaves g_xMessage as it is.
	/// </summary>
	public static void SetLanguage(int iLan){
		if(iLan == 0){
			for(int i0=0; i0<g_xMessage.Length; i0++){
				g_xMessage[i0].iLineCount 	= g_xMessageKor[i0].iLineCount;
				g_xMessage[i0].szMain 		= g_xMessageKor[i0].szMain;
				g_xMessage[i0].szSub0 		= g_xMessageKor[i0].szSub0;
				g_xMessage[i0].szSub1 		= g_xMessageKor[i0].szSub1;
				g_xMessage[i0].szSub2 		= g_xMessageKor[i0].szSub2;
			}
		}
		if(iLan == 1){
			for(int i0=0; i0<g_xMessage.Length; i0++){
				g_xMessage[i0].iLineCount 	= g_xMessageEng[i0].iLineCount;
				g_xMessage[i0].szMain 		= g_xMessageEng[i0].szMain;
				g_xMessage[i0].szSub0 		= g_xMessageEng[i0].szSub0;
				g_xMessage[i0].szSub1 		= g_xMessageEng[i0].szSub1;
				g_xMessage[i0].szSub2 		= g_xMessageEng[i0].szSub2;
			}
		}
		if(iLan == 2){
			for(int i0=0; i0<g_xMessage.Length; i0++){
				g_xMessage[i0].iLineCount 	= g_xMessageJpn[i0].iLineCount;
				g_xMessage[i0].szMain 		= g_xMessageJpn[i0].szMain;
				g_xMessage[i0].szSub0 		= g_xMessageJpn[i0].szSub0;
				g_xMessage[i0].szSub1 		= g_xMessageJpn[i0].szSub1;
				g_xMessage[i0].szSub2 		= g_xMessageJpn[i0].szSub2;
			}
		}
	}	
	
	/// <summary>
	/// Counts display lines as one plus the number of '^' characters. For example, "a^b^c" gives 3,
	/// and an empty string gives 1.
	/// </summary>
	public static int GetLineCount(string szTemp){
		int iCount;
		
		iCount = 1;
		for(int i0=0; i0<szTemp.Length; i0++){
			if(szTemp[i0].ToString().Equals("^")){
				iCount++;
			}
		}
		return iCount;
	}

	/// <summary>
	/// Loads every table once per process. ReadBattleTime is not part of this sequence.
	/// </summary>
	public static void Init(){
		if(g_bSetup) return;
		
		g_bSetup = true;
		// Must run before the two spot-table readers, because their GetMonIndex lookups scan
		// g_xMonsterInfo.
		ReadUnitStatus();
		ReadStageMonCount();
		ReadSurvivalMonCount();
		ReadSkillInfo();
		ReadNewBattleTime();	
		ReadNewBattleTimeSurvival();
		ReadHeroXp();
		ReadUnitLevelTable();
		ReadStageReward();
		ReadStageRewardSurvival();
		ReadStageDifficulty();
		ReadLevelupReward();
		
		// Each call rebuilds g_xMessage and saves a copy for its language. All three copies must
		// exist before SetLanguage reads them, and the stored Language preference defaults to 0
		// when unset.
		ReadMessage("messageKor");
		ReadMessage("messageEng");
		ReadMessage("messageJpn");
		SetLanguage(PlayerPrefs.GetInt("Language",0));
		
		ReadItemList();
		ReadGiftList();
		
		ReadCardEventValue();
	}
	
	/// <summary>
	/// Reads up to MAX_CARDEVENTSTAGE rows of CardEventValue into g_xCardEvent.
	/// </summary>
	public static void ReadCardEventValue(){
		g_xCardEvent = new CardEvent[MAX_CARDEVENTSTAGE];

		// Resources.Load returns null when the asset is missing, so the cast and the .text access
		// then throw. This applies to every reader below.
		TextAsset textAsset = (TextAsset)Resources.Load("GameData/CardEventValue");
		string szTemp = CryptoDecode(textAsset.text);
		System.IO.StringReader stringReader = new System.IO.StringReader(szTemp);
		
		string text;
		int iIndex = 0;
		while ((text = stringReader.ReadLine()) != null) {
			// A whitespace-only line ends the whole table. Rows after it are never read, and the
			// slots past it stay null; the other readers follow the same rule.
			if (text.Trim().Length == 0){
				return;
			}
			
			char[] charSplit = new char[] { '\t' };
            // Columns are read by fixed position. A short row throws IndexOutOfRangeException, and
            // int.Parse throws FormatException on a non-numeric field.
            string[] strData = text.Split(charSplit);
			
			g_xCardEvent[iIndex] = new CardEvent();
			g_xCardEvent[iIndex].szChapter		= strData[ 0].Trim();
			g_xCardEvent[iIndex].szStage			= strData[ 1].Trim();
			g_xCardEvent[iIndex].iRate4Card		= int.Parse(strData[ 2].Trim());
			g_xCardEvent[iIndex].iRate3Card		= int.Parse(strData[ 3].Trim());
			g_xCardEvent[iIndex].iRate2Card		= int.Parse(strData[ 4].Trim());
			g_xCardEvent[iIndex].iRate1Card		= int.Parse(strData[ 5].Trim());
			g_xCardEvent[iIndex].szReward4Card	= strData[ 6].Trim();
			g_xCardEvent[iIndex].szReward3Card	= strData[ 7].Trim();
			g_xCardEvent[iIndex].szReward2Card	= strData[ 8].Trim();
			g_xCardEvent[iIndex].szReward1Card	= strData[ 9].Trim();
			g_xCardEvent[iIndex].szReward0Card	= strData[10].Trim();
			
			iIndex++;
			// Rows beyond the capacity are ignored instead of overflowing the array.
			if(iIndex == MAX_CARDEVENTSTAGE) break;
		}		
	}
	
	/// <summary>
	/// Reads up to MAX_GIFTLIST (40) rows of gift_list. The row layout is index, two names, a drop
	/// value and four codes.
	/// </summary>
	public static void ReadGiftList(){
		g_xGiftList = new GiftList[MAX_GIFTLIST];

		TextAsset textAsset = (TextAsset)Resources.Load("GameData/gift_list");
		string szTemp = CryptoDecode(textAsset.text);
		System.IO.StringReader stringReader = new System.IO.StringReader(szTemp);
		
		string text;
		int iIndex = 0;
		while ((text = stringReader.ReadLine()) != null) {
			if (text.Trim().Length == 0){
				return;
			}
			
			char[] charSplit = new char[] { '\t' };
            string[] strData = text.Split(charSplit);
			
			g_xGiftList[iIndex] = new GiftList();
			g_xGiftList[iIndex].iIndex			= int.Parse(strData[ 0].Trim());
			g_xGiftList[iIndex].szLoadName		= strData[ 1].Trim();
			g_xGiftList[iIndex].szMonsterName	= strData[ 2].Trim();
			g_xGiftList[iIndex].iDropPersent	= int.Parse(strData[ 3].Trim());
			g_xGiftList[iIndex].iTemCode[0]		= int.Parse(strData[ 4].Trim());
			g_xGiftList[iIndex].iTemCode[1]		= int.Parse(strData[ 5].Trim());
			g_xGiftList[iIndex].iTemCode[2]		= int.Parse(strData[ 6].Trim());
			g_xGiftList[iIndex].iTemCode[3]		= int.Parse(strData[ 7].Trim());
			
			iIndex++;
			
			if(iIndex == MAX_GIFTLIST) break;
		}		
	}	
	
	/// <summary>
	/// Reads up to MAX_ITEM_COUNT (186) rows of item_list. The columns run in the same order as the
	/// ItemList fields.
	/// </summary>
	public static void ReadItemList(){
		g_xItemList = new ItemList[MAX_ITEM_COUNT];

		TextAsset textAsset = (TextAsset)Resources.Load("GameData/item_list");
		string szTemp = CryptoDecode(textAsset.text);
		System.IO.StringReader stringReader = new System.IO.StringReader(szTemp);
		
		string text;
		int iIndex = 0;
		while ((text = stringReader.ReadLine()) != null) {
			if (text.Trim().Length == 0){
				return;
			}
			
			char[] charSplit = new char[] { '\t' };
            string[] strData = text.Split(charSplit);
			
			g_xItemList[iIndex] = new ItemList();
			
			g_xItemList[iIndex].szKind			= strData[ 0].Trim();
			g_xItemList[iIndex].szName			= strData[ 1].Trim();
			g_xItemList[iIndex].szDetailType	= strData[ 2].Trim();
			g_xItemList[iIndex].iCode			= int.Parse(strData[ 3].Trim());
			g_xItemList[iIndex].iRequiresLv		= int.Parse(strData[ 4].Trim());
			g_xItemList[iIndex].iCostGold		= int.Parse(strData[ 5].Trim());
			g_xItemList[iIndex].iCostGem		= int.Parse(strData[ 6].Trim());
			g_xItemList[iIndex].iSellGold		= int.Parse(strData[ 7].Trim());
			g_xItemList[iIndex].iAttack			= int.Parse(strData[ 8].Trim());
			g_xItemList[iIndex].iDepense		= int.Parse(strData[ 9].Trim());
			g_xItemList[iIndex].iShopLvMin		= int.Parse(strData[10].Trim());
			g_xItemList[iIndex].iShopLvMax		= int.Parse(strData[11].Trim());
			g_xItemList[iIndex].szFixedItemName	= strData[12].Trim();
			
			iIndex++;
			
			if(iIndex == MAX_ITEM_COUNT) break;
		}		
	}	
	
	/// <summary>
	/// Parses the named message asset into a fresh g_xMessage array. It then copies every row into
	/// new Message objects for the table that szLan names, so later edits to g_xMessage do not
	/// reach the stored language copy.
	/// </summary>
	public static void ReadMessage(string szLan){
		// Replaced on every call, so after the three calls in Init this array belongs to the last
		// language read.
		g_xMessage = new Message[MAX_MESSAGE_COUNT];		
		
		TextAsset textAsset = (TextAsset)Resources.Load("GameData/"+szLan);
		string szTemp = CryptoDecode(textAsset.text);
		System.IO.StringReader stringReader = new System.IO.StringReader(szTemp);
		
		string text;
		int iIndex = 0;
		string szTempMain = string.Empty;
		while ((text = stringReader.ReadLine()) != null) {
			if (text.Trim().Length == 0){
				return;
			}
			
			char[] charSplit = new char[] { '\t' };
            string[] strData = text.Split(charSplit);
			
			g_xMessage[iIndex] = new Message();			
			// Only column 1 holds the text. Column 0 is not read.
			g_xMessage[iIndex].iLineCount 	= GetLineCount(strData[1].Trim());
			// Every sub-line starts empty, so lines that the text does not supply read as "" and
			// not null.
			g_xMessage[iIndex].szMain 		= string.Empty;
			g_xMessage[iIndex].szSub0 		= string.Empty;
			g_xMessage[iIndex].szSub1 		= string.Empty;
			g_xMessage[iIndex].szSub2 		= string.Empty;
			g_xMessage[iIndex].szMain 		= strData[1].Trim();
			// With 2 to 4 lines, the text is split on '^' into szMain and the sub-lines. For
			// example, "Buy?^Yes" gives szMain "Buy?" and szSub0 "Yes". With five or more lines no
			// branch matches, and szMain keeps the whole text including the carets.
			if(g_xMessage[iIndex].iLineCount == 2){
				szTempMain = g_xMessage[iIndex].szMain;
				g_xMessage[iIndex].szMain = szTempMain.Split("^".ToCharArray())[0];
				g_xMessage[iIndex].szSub0 = szTempMain.Split("^".ToCharArray())[1];
			}
			if(g_xMessage[iIndex].iLineCount == 3){
				szTempMain = g_xMessage[iIndex].szMain;
				g_xMessage[iIndex].szMain = szTempMain.Split("^".ToCharArray())[0];
				g_xMessage[iIndex].szSub0 = szTempMain.Split("^".ToCharArray())[1];
				g_xMessage[iIndex].szSub1 = szTempMain.Split("^".ToCharArray())[2];
			}
			if(g_xMessage[iIndex].iLineCount == 4){
				szTempMain = g_xMessage[iIndex].szMain;
				g_xMessage[iIndex].szMain = szTempMain.Split("^".ToCharArray())[0];
				g_xMessage[iIndex].szSub0 = szTempMain.Split("^".ToCharArray())[1];
				g_xMessage[iIndex].szSub1 = szTempMain.Split("^".ToCharArray())[2];
				g_xMessage[iIndex].szSub2 = szTempMain.Split("^".ToCharArray())[3];
			}
				
			iIndex++;
			
			if(iIndex == MAX_MESSAGE_COUNT) break;
		}
		
		// The per-language copy runs only when the loop ends by reaching MAX_MESSAGE_COUNT rows or
		// the end of the text; the blank-line return above skips it. The copy walks every slot of
		// g_xMessage.
		if(szLan.Equals("messageKor")){
			g_xMessageKor = new Message[MAX_MESSAGE_COUNT];
			for(int i0=0; i0<g_xMessage.Length; i0++){
				g_xMessageKor[i0] 				= new Message();
				g_xMessageKor[i0].iLineCount 	= g_xMessage[i0].iLineCount;
				g_xMessageKor[i0].szMain 		= g_xMessage[i0].szMain;
				g_xMessageKor[i0].szSub0 		= g_xMessage[i0].szSub0;
				g_xMessageKor[i0].szSub1 		= g_xMessage[i0].szSub1;
				g_xMessageKor[i0].szSub2 		= g_xMessage[i0].szSub2;
			}
		}		
		if(szLan.Equals("messageEng")){
			g_xMessageEng = new Message[MAX_MESSAGE_COUNT];
			for(int i0=0; i0<g_xMessage.Length; i0++){
				g_xMessageEng[i0] 				= new Message();
				g_xMessageEng[i0].iLineCount 	= g_xMessage[i0].iLineCount;
				g_xMessageEng[i0].szMain 		= g_xMessage[i0].szMain;
				g_xMessageEng[i0].szSub0 		= g_xMessage[i0].szSub0;
				g_xMessageEng[i0].szSub1 		= g_xMessage[i0].szSub1;
				g_xMessageEng[i0].szSub2 		= g_xMessage[i0].szSub2;
			}			
		}		
		if(szLan.Equals("messageJpn")){
			g_xMessageJpn = new Message[MAX_MESSAGE_COUNT];
			for(int i0=0; i0<g_xMessage.Length; i0++){
				g_xMessageJpn[i0] 				= new Message();
				g_xMessageJpn[i0].iLineCount 	= g_xMessage[i0].iLineCount;
				g_xMessageJpn[i0].szMain 		= g_xMessage[i0].szMain;
				g_xMessageJpn[i0].szSub0 		= g_xMessage[i0].szSub0;
				g_xMessageJpn[i0].szSub1 		= g_xMessage[i0].szSub1;
				g_xMessageJpn[i0].szSub2 		= g_xMessage[i0].szSub2;
			}			
		}
	}
	
	/// <summary>
	/// Reads up to MAX_LEVELUP_REWARD (8) rows: a name and three integers.
	/// </summary>
	public static void ReadLevelupReward(){
		g_xLevelReward = new LevelupReward[MAX_LEVELUP_REWARD];		
		
		TextAsset textAsset = (TextAsset)Resources.Load("GameData/levelup_reward");
		string szTemp = CryptoDecode(textAsset.text);
		System.IO.StringReader stringReader = new System.IO.StringReader(szTemp);
		
		string text;
		int iIndex = 0;
		while ((text = stringReader.ReadLine()) != null) {
			if (text.Trim().Length == 0){
				return;
			}
			
			char[] charSplit = new char[] { '\t' };
            string[] strData = text.Split(charSplit);
			
			g_xLevelReward[iIndex] = new LevelupReward();	
			g_xLevelReward[iIndex].szSkillName	= strData[0].Trim();
			g_xLevelReward[iIndex].iActiveRate = int.Parse(strData[1].Trim());
			g_xLevelReward[iIndex].iAddValue = int.Parse(strData[2].Trim());
			g_xLevelReward[iIndex].iLimiteAddLevel = int.Parse(strData[3].Trim());
				
			iIndex++;
			
			if(iIndex == MAX_LEVELUP_REWARD) break;
		}		
	}
	
	/// <summary>
	/// Reads twelve rows and uses only column 1 of each. Row r goes to slot r/3 of one array, and
	/// r%3 picks which one: 0 for xp, 1 for monster, 2 for gift. For example, row 7 sets
	/// iMonAddRate[2].
	/// </summary>
	public static void ReadStageDifficulty(){
		g_xStageDifficulty = new StageDifficulty();		
		
		TextAsset textAsset = (TextAsset)Resources.Load("GameData/stage_difficulty");
		string szTemp = CryptoDecode(textAsset.text);
		System.IO.StringReader stringReader = new System.IO.StringReader(szTemp);
		
		string text;
		int iIndex = 0;
		while ((text = stringReader.ReadLine()) != null) {
			if (text.Trim().Length == 0){
				return;
			}
			
			char[] charSplit = new char[] { '\t' };
            string[] strData = text.Split(charSplit);
			
			if(iIndex == 0)		g_xStageDifficulty.iXpAddRate[0] = int.Parse(strData[1].Trim());
			if(iIndex == 1)		g_xStageDifficulty.iMonAddRate[0] = int.Parse(strData[1].Trim());
			if(iIndex == 2)		g_xStageDifficulty.iGiftAddRate[0] = int.Parse(strData[1].Trim());
			if(iIndex == 3)		g_xStageDifficulty.iXpAddRate[1] = int.Parse(strData[1].Trim());
			if(iIndex == 4)		g_xStageDifficulty.iMonAddRate[1] = int.Parse(strData[1].Trim());
			if(iIndex == 5)		g_xStageDifficulty.iGiftAddRate[1] = int.Parse(strData[1].Trim());
			if(iIndex == 6)		g_xStageDifficulty.iXpAddRate[2] = int.Parse(strData[1].Trim());
			if(iIndex == 7)		g_xStageDifficulty.iMonAddRate[2] = int.Parse(strData[1].Trim());
			if(iIndex == 8)		g_xStageDifficulty.iGiftAddRate[2] = int.Parse(strData[1].Trim());
			if(iIndex == 9)		g_xStageDifficulty.iXpAddRate[3] = int.Parse(strData[1].Trim());
			if(iIndex == 10)		g_xStageDifficulty.iMonAddRate[3] = int.Parse(strData[1].Trim());
			if(iIndex == 11)		g_xStageDifficulty.iGiftAddRate[3] = int.Parse(strData[1].Trim());
				
			iIndex++;
			
			if(iIndex == 12) break;
		}		
	}
	
	/// <summary>
	/// Reads up to MAX_STAGE_REWARD rows. After the stage name come four groups of gold, bonus and
	/// gem, so group k sits at columns 1+3k to 3+3k. For example, group 2 is read from columns 7, 8
	/// and 9.
	/// </summary>
	public static void ReadStageReward(){
		g_xStageReward = new StageReward[MAX_STAGE_REWARD];		
		
		TextAsset textAsset = (TextAsset)Resources.Load("GameData/stage_reward");
		string szTemp = CryptoDecode(textAsset.text);
		System.IO.StringReader stringReader = new System.IO.StringReader(szTemp);
		
		string text;
		int iIndex = 0;
		while ((text = stringReader.ReadLine()) != null) {
			if (text.Trim().Length == 0){
				return;
			}
			
			char[] charSplit = new char[] { '\t' };
            string[] strData = text.Split(charSplit);
			
			g_xStageReward[iIndex] = new StageReward();	
			g_xStageReward[iIndex].szStage			= strData[ 0].Trim();
			g_xStageReward[iIndex].iGoldReward[0]	= int.Parse(strData[ 1].Trim());
			g_xStageReward[iIndex].iGoldBonus[0]	= int.Parse(strData[ 2].Trim());
			g_xStageReward[iIndex].iGemReward[0]	= int.Parse(strData[ 3].Trim());
			
			g_xStageReward[iIndex].iGoldReward[1]	= int.Parse(strData[ 4].Trim());
			g_xStageReward[iIndex].iGoldBonus[1]	= int.Parse(strData[ 5].Trim());
			g_xStageReward[iIndex].iGemReward[1]	= int.Parse(strData[ 6].Trim());
			
			g_xStageReward[iIndex].iGoldReward[2]	= int.Parse(strData[ 7].Trim());
			g_xStageReward[iIndex].iGoldBonus[2]	= int.Parse(strData[ 8].Trim());
			g_xStageReward[iIndex].iGemReward[2]	= int.Parse(strData[ 9].Trim());
			
			g_xStageReward[iIndex].iGoldReward[3]	= int.Parse(strData[10].Trim());
			g_xStageReward[iIndex].iGoldBonus[3]	= int.Parse(strData[11].Trim());
			g_xStageReward[iIndex].iGemReward[3]	= int.Parse(strData[12].Trim());
				
			iIndex++;
			
			if(iIndex == MAX_STAGE_REWARD) break;
		}		
	}
	
	/// <summary>
	/// Reads up to MAX_STAGE_REWARD_SURVIVAL rows, each a stage name and three integers.
	/// </summary>
	public static void ReadStageRewardSurvival(){
		g_xStageRewardSurvival = new StageRewardSurvival[MAX_STAGE_REWARD_SURVIVAL];		
		
		TextAsset textAsset = (TextAsset)Resources.Load("GameData/stage_reward_survival");
		string szTemp = CryptoDecode(textAsset.text);
		System.IO.StringReader stringReader = new System.IO.StringReader(szTemp);
		
		string text;
		int iIndex = 0;
		while ((text = stringReader.ReadLine()) != null) {
			if (text.Trim().Length == 0){
				return;
			}
			
			char[] charSplit = new char[] { '\t' };
            string[] strData = text.Split(charSplit);
			
			g_xStageRewardSurvival[iIndex] = new StageRewardSurvival();	
			g_xStageRewardSurvival[iIndex].szStage		= strData[0].Trim();
			g_xStageRewardSurvival[iIndex].iGoldReward	= int.Parse(strData[1].Trim());
			g_xStageRewardSurvival[iIndex].iGoldBonus	= int.Parse(strData[2].Trim());
			g_xStageRewardSurvival[iIndex].iGemBonus	= int.Parse(strData[3].Trim());
			
			
			iIndex++;
			
			if(iIndex == MAX_STAGE_REWARD_SURVIVAL) break;
		}		
	}
	
	/// <summary>
	/// Reads up to MAX_UNIT_LEVELTABLE rows. After the level column come five-column groups in this
	/// order: chaBook, chaSword, chaArcher, chaWizard.
	/// </summary>
	public static void ReadUnitLevelTable(){
		g_xUnitLevelTable = new UnitLevelTable[MAX_UNIT_LEVELTABLE];		
		
		TextAsset textAsset = (TextAsset)Resources.Load("GameData/Unit_leveltable");
		string szTemp = CryptoDecode(textAsset.text);
		System.IO.StringReader stringReader = new System.IO.StringReader(szTemp);
		
		string text;
		int iIndex = 0;
		while ((text = stringReader.ReadLine()) != null) {
			if (text.Trim().Length == 0){
				return;
			}
			
			char[] charSplit = new char[] { '\t' };
            string[] strData = text.Split(charSplit);
			
			g_xUnitLevelTable[iIndex] = new UnitLevelTable();			
			g_xUnitLevelTable[iIndex].iLevel = int.Parse(strData[ 0].Trim());	
			
			// The chaBook group has a skill level where the other groups have attack, so chaBook's
			// iAtk and the other classes' iSkillLevel stay 0.
			g_xUnitLevelTable[iIndex].iCostGold[chaBook]		= int.Parse(strData[ 1].Trim());
			g_xUnitLevelTable[iIndex].iCostGem[chaBook]			= int.Parse(strData[ 2].Trim());
			g_xUnitLevelTable[iIndex].iSkillLevel[chaBook]		= int.Parse(strData[ 3].Trim());
			g_xUnitLevelTable[iIndex].iHp[chaBook]				= int.Parse(strData[ 4].Trim());
			g_xUnitLevelTable[iIndex].iDef[chaBook]				= int.Parse(strData[ 5].Trim());
			
			g_xUnitLevelTable[iIndex].iCostGold[chaSword]		= int.Parse(strData[ 6].Trim());
			g_xUnitLevelTable[iIndex].iCostGem[chaSword]		= int.Parse(strData[ 7].Trim());
			g_xUnitLevelTable[iIndex].iHp[chaSword]				= int.Parse(strData[ 8].Trim());
			g_xUnitLevelTable[iIndex].iAtk[chaSword]			= int.Parse(strData[ 9].Trim());
			g_xUnitLevelTable[iIndex].iDef[chaSword]			= int.Parse(strData[10].Trim());
			
			g_xUnitLevelTable[iIndex].iCostGold[chaArcher]		= int.Parse(strData[11].Trim());
			g_xUnitLevelTable[iIndex].iCostGem[chaArcher]		= int.Parse(strData[12].Trim());
			g_xUnitLevelTable[iIndex].iHp[chaArcher]			= int.Parse(strData[13].Trim());
			g_xUnitLevelTable[iIndex].iAtk[chaArcher]			= int.Parse(strData[14].Trim());
			g_xUnitLevelTable[iIndex].iDef[chaArcher]			= int.Parse(strData[15].Trim());
			
			g_xUnitLevelTable[iIndex].iCostGold[chaWizard]		= int.Parse(strData[16].Trim());
			g_xUnitLevelTable[iIndex].iCostGem[chaWizard]		= int.Parse(strData[17].Trim());
			g_xUnitLevelTable[iIndex].iHp[chaWizard]			= int.Parse(strData[18].Trim());
			g_xUnitLevelTable[iIndex].iAtk[chaWizard]			= int.Parse(strData[19].Trim());
			g_xUnitLevelTable[iIndex].iDef[chaWizard]			= int.Parse(strData[20].Trim());
			
			iIndex++;
			
			if(iIndex == MAX_UNIT_LEVELTABLE) break;
		}		
	}
	
	/// <summary>
	/// Reads up to MAX_HERO_LEVEL rows, each a level and the xp value.
	/// </summary>
	public static void ReadHeroXp(){
		g_xHeroXp = new HeroXp[MAX_HERO_LEVEL];		
		
		TextAsset textAsset = (TextAsset)Resources.Load("GameData/hero_xp");
		string szTemp = CryptoDecode(textAsset.text);
		System.IO.StringReader stringReader = new System.IO.StringReader(szTemp);
		
		string text;
		int iIndex = 0;
		while ((text = stringReader.ReadLine()) != null) {
			if (text.Trim().Length == 0){
				return;
			}
			
			char[] charSplit = new char[] { '\t' };
            string[] strData = text.Split(charSplit);
			
			g_xHeroXp[iIndex] = new HeroXp();			
			g_xHeroXp[iIndex].iLevel = int.Parse(strData[0].Trim());			
			g_xHeroXp[iIndex].iXp = int.Parse(strData[1].Trim());	
			
			iIndex++;
			
			if(iIndex == MAX_HERO_LEVEL) break;
		}		
	}	

	/// <summary>
	/// Reads battle_time into g_xBattleTime. Unlike the other readers, it parses the asset text
	/// directly without CryptoDecode.
	/// </summary>
	public static void ReadBattleTime(){
		g_xBattleTime = new BattleTime[MAX_BATTLETIME];		
		
		TextAsset textAsset = (TextAsset)Resources.Load("GameData/battle_time");
		System.IO.StringReader stringReader = new System.IO.StringReader(textAsset.text);
		
		string text;
		int iIndex = 0;
		while ((text = stringReader.ReadLine()) != null) {
			if (text.Trim().Length == 0){
				return;
			}
			
			char[] charSplit = new char[] { '\t' };
            string[] strData = text.Split(charSplit);
			
			g_xBattleTime[iIndex] = new BattleTime();			
			g_xBattleTime[iIndex].iClearSec = int.Parse(strData[0].Trim());			
			g_xBattleTime[iIndex].iStarCount = int.Parse(strData[1].Trim());
			g_xBattleTime[iIndex].iRewardRate = int.Parse(strData[2].Trim());						
			
			iIndex++;
			
			if(iIndex == MAX_BATTLETIME) break;
		}		
	}
	
	/// <summary>
	/// Reads up to MAX_NEW_BATTLETIME rows of battle_time_Campaign. The columns are stage, full
	/// time, three limit and rate pairs, spot length and spot gap.
	/// </summary>
	public static void ReadNewBattleTime(){
		g_xNewBattleTime = new NewBattleTime[MAX_NEW_BATTLETIME];		
		
		TextAsset textAsset = (TextAsset)Resources.Load("GameData/battle_time_Campaign");
		string szTemp = CryptoDecode(textAsset.text);
		System.IO.StringReader stringReader = new System.IO.StringReader(szTemp);
		
		string text;
		int iIndex = 0;
		while ((text = stringReader.ReadLine()) != null) {
			if (text.Trim().Length == 0){
				return;
			}
			
			char[] charSplit = new char[] { '\t' };
            string[] strData = text.Split(charSplit);
			
			g_xNewBattleTime[iIndex] = new NewBattleTime();
			g_xNewBattleTime[iIndex].szStage			= strData[0].Trim();
			g_xNewBattleTime[iIndex].iFullTime 			= int.Parse(strData[1].Trim());
			
			g_xNewBattleTime[iIndex].iTimeLimit3	 	= int.Parse(strData[2].Trim());						
			g_xNewBattleTime[iIndex].iRewordRate3 	= int.Parse(strData[3].Trim());						
			
			g_xNewBattleTime[iIndex].iTimeLimit2 		= int.Parse(strData[4].Trim());						
			g_xNewBattleTime[iIndex].iRewordRate2 	= int.Parse(strData[5].Trim());						
			
			g_xNewBattleTime[iIndex].iTimeLimit1 		= int.Parse(strData[6].Trim());						
			g_xNewBattleTime[iIndex].iRewordRate1 	= int.Parse(strData[7].Trim());		
			
			g_xNewBattleTime[iIndex].iSpotLength 	= int.Parse(strData[8].Trim());	
			g_xNewBattleTime[iIndex].iSpotGab 		= int.Parse(strData[9].Trim());	
			
			
			iIndex++;
			
			if(iIndex == MAX_NEW_BATTLETIME) break;
		}		
	}
	
	/// <summary>
	/// Same column layout as ReadNewBattleTime, read from battle_time_survival into the survival
	/// table.
	/// </summary>
	public static void ReadNewBattleTimeSurvival(){
		g_xNewBattleTimeSurvival = new NewBattleTime[MAX_NEW_BATTLETIME_SURVIVAL];		
		
		TextAsset textAsset = (TextAsset)Resources.Load("GameData/battle_time_survival");
		string szTemp = CryptoDecode(textAsset.text);
		System.IO.StringReader stringReader = new System.IO.StringReader(szTemp);
		
		string text;
		int iIndex = 0;
		while ((text = stringReader.ReadLine()) != null) {
			if (text.Trim().Length == 0){
				return;
			}
			
			char[] charSplit = new char[] { '\t' };
            string[] strData = text.Split(charSplit);
			
			g_xNewBattleTimeSurvival[iIndex] = new NewBattleTime();
			g_xNewBattleTimeSurvival[iIndex].szStage			= strData[0].Trim();
			g_xNewBattleTimeSurvival[iIndex].iFullTime 			= int.Parse(strData[1].Trim());
			
			g_xNewBattleTimeSurvival[iIndex].iTimeLimit3	 	= int.Parse(strData[2].Trim());						
			g_xNewBattleTimeSurvival[iIndex].iRewordRate3 		= int.Parse(strData[3].Trim());						
			
			g_xNewBattleTimeSurvival[iIndex].iTimeLimit2 		= int.Parse(strData[4].Trim());						
			g_xNewBattleTimeSurvival[iIndex].iRewordRate2 		= int.Parse(strData[5].Trim());						
			
			g_xNewBattleTimeSurvival[iIndex].iTimeLimit1 		= int.Parse(strData[6].Trim());						
			g_xNewBattleTimeSurvival[iIndex].iRewordRate1 		= int.Parse(strData[7].Trim());		
			
			g_xNewBattleTimeSurvival[iIndex].iSpotLength 		= int.Parse(strData[8].Trim());	
			g_xNewBattleTimeSurvival[iIndex].iSpotGab 			= int.Parse(strData[9].Trim());	
			
			
			iIndex++;
			
			if(iIndex == MAX_NEW_BATTLETIME_SURVIVAL) break;
		}		
	}
	
	/// <summary>
	/// Reads up to MAX_SKILLINFO rows, each a level followed by four mp and damage pairs.
	/// </summary>
	public static void ReadSkillInfo(){
		g_xSkillList = new SkillList[MAX_SKILLINFO];		
		
		TextAsset textAsset = (TextAsset)Resources.Load("GameData/skill_list");
		string szTemp = CryptoDecode(textAsset.text);
		System.IO.StringReader stringReader = new System.IO.StringReader(szTemp);
		
		string text;
		int iIndex = 0;
		while ((text = stringReader.ReadLine()) != null) {
			if (text.Trim().Length == 0){
				return;
			}
			
			char[] charSplit = new char[] { '\t' };
            string[] strData = text.Split(charSplit);
			
			g_xSkillList[iIndex] = new SkillList();			
			g_xSkillList[iIndex].iLevel = int.Parse(strData[0].Trim());	
			
			// Heal is read before blizzard, which matches the file's column order, not the order
			// the fields are declared in.
			g_xSkillList[iIndex].iHealMp = int.Parse(strData[1].Trim());
			g_xSkillList[iIndex].iHealDamage = int.Parse(strData[2].Trim());
			g_xSkillList[iIndex].iBlizzardMp = int.Parse(strData[3].Trim());
			g_xSkillList[iIndex].iBlizzardDamage = int.Parse(strData[4].Trim());		
			g_xSkillList[iIndex].iEarthMp = int.Parse(strData[5].Trim());
			g_xSkillList[iIndex].iEarthDamage = int.Parse(strData[6].Trim());
			g_xSkillList[iIndex].iMeteorMp = int.Parse(strData[7].Trim());
			g_xSkillList[iIndex].iMeteorDamage = int.Parse(strData[8].Trim());			
			
			iIndex++;
			
			if(iIndex == MAX_SKILLINFO) break;
		}		
	}
	
	/// <summary>
	/// Reads Unit_default. The first MAX_CHARACTERCOUNT rows fill g_xCharacterInfo, and later rows
	/// fill g_xMonsterInfo from slot 0 onward, so row 5 lands in monster slot 0.
	/// </summary>
	public static void ReadUnitStatus(){
		g_xCharacterInfo		= new CharacterInfo[MAX_CHARACTERCOUNT];		
		g_xMonsterInfo			= new MonsterInfo[MAX_MONSTERKIND];

		TextAsset textAsset = (TextAsset)Resources.Load("GameData/Unit_default");
		string szTemp = CryptoDecode(textAsset.text);
		System.IO.StringReader stringReader = new System.IO.StringReader(szTemp);

		string text;
		int iIndex = 0;
		string[] szAtkType = null;
		while ((text = stringReader.ReadLine()) != null) {
			if (text.Trim().Length == 0){
				return;
			}
			
			char[] charSplit = new char[] { '\t' };
            string[] strData = text.Split(charSplit);
						
			if(iIndex < MAX_CHARACTERCOUNT){			
				g_xCharacterInfo[iIndex] = new CharacterInfo();				
				g_xCharacterInfo[iIndex].iIndex 			= int.Parse(strData[0].Trim());
				g_xCharacterInfo[iIndex].szLoadName			= strData[ 1].Trim();
				g_xCharacterInfo[iIndex].szMonsterName		= strData[ 2].Trim();			
				g_xCharacterInfo[iIndex].iLevel 			= int.Parse(strData[ 3].Trim());
				g_xCharacterInfo[iIndex].iHp 				= int.Parse(strData[ 4].Trim());
				g_xCharacterInfo[iIndex].iDef 				= int.Parse(strData[ 5].Trim());
				g_xCharacterInfo[iIndex].fRunSpeed			= float.Parse(strData[ 6].Trim());
				// Walk speed is 40 percent of run speed; for example, run 10 gives walk 4.
				g_xCharacterInfo[iIndex].fWalkSpeed			= g_xCharacterInfo[iIndex].fRunSpeed * 0.4f;
				g_xCharacterInfo[iIndex].fVisualField 		= float.Parse(strData[ 7].Trim());
				g_xCharacterInfo[iIndex].fMaxLength 			= float.Parse(strData[ 8].Trim());
				// The minimum range is 80 percent of the maximum; for example, max 150 gives min
				// 120.
				g_xCharacterInfo[iIndex].fMinLength 			= g_xCharacterInfo[iIndex].fMaxLength*0.8f;
				g_xCharacterInfo[iIndex].iAtk[0] 			= int.Parse(strData[ 9].Trim());
				g_xCharacterInfo[iIndex].fFireDelay[0] 		= float.Parse(strData[10].Trim());

				g_xCharacterInfo[iIndex].iAtk[1] 			= int.Parse(strData[11].Trim());
				g_xCharacterInfo[iIndex].fFireDelay[1] 		= float.Parse(strData[12].Trim());						
				g_xCharacterInfo[iIndex].iAtk[2] 			= int.Parse(strData[13].Trim());
				g_xCharacterInfo[iIndex].fFireDelay[2]		= float.Parse(strData[14].Trim());
				// Column 15 packs three integers joined by underscores: type, width and height.
				// For example, "1_30_20" gives type 1, width 30 and height 20, and a value with
				// fewer than three parts throws.
				szAtkType = strData[15].Trim().Split("_".ToCharArray());
				g_xCharacterInfo[iIndex].iAtkType 			= int.Parse(szAtkType[0]);
				g_xCharacterInfo[iIndex].iAtkRangeWidth 		= int.Parse(szAtkType[1]);
				g_xCharacterInfo[iIndex].iAtkRangeHeight 		= int.Parse(szAtkType[2]);
				g_xCharacterInfo[iIndex].fFireTime[0] 		= float.Parse(strData[16].Trim());					
				g_xCharacterInfo[iIndex].fFireTime[1] 		= float.Parse(strData[17].Trim());
				g_xCharacterInfo[iIndex].fFireTime[2] 		= float.Parse(strData[18].Trim());
				g_xCharacterInfo[iIndex].fScale 				= float.Parse(strData[19].Trim());
				// Characters skip column 20 and read fPosZ from column 21, and column 22 is not
				// used for them.
				g_xCharacterInfo[iIndex].fPosZ 				= float.Parse(strData[21].Trim());
			}else{
				g_xMonsterInfo[iIndex-MAX_CHARACTERCOUNT] = new MonsterInfo();			
		
				g_xMonsterInfo[iIndex-MAX_CHARACTERCOUNT].iIndex			= int.Parse(strData[0].Trim());			
				g_xMonsterInfo[iIndex-MAX_CHARACTERCOUNT].szLoadName		= strData[ 1].Trim();				
				g_xMonsterInfo[iIndex-MAX_CHARACTERCOUNT].szMonsterName		= strData[ 2].Trim();			
				g_xMonsterInfo[iIndex-MAX_CHARACTERCOUNT].iLevel			= int.Parse(strData[ 3].Trim());
				g_xMonsterInfo[iIndex-MAX_CHARACTERCOUNT].iHp				= int.Parse(strData[ 4].Trim());
				g_xMonsterInfo[iIndex-MAX_CHARACTERCOUNT].iDef				= int.Parse(strData[ 5].Trim());
				g_xMonsterInfo[iIndex-MAX_CHARACTERCOUNT].fRunSpeed			= float.Parse(strData[ 6].Trim());
				g_xMonsterInfo[iIndex-MAX_CHARACTERCOUNT].fWalkSpeed		= g_xMonsterInfo[iIndex-MAX_CHARACTERCOUNT].fRunSpeed * 0.4f;
				g_xMonsterInfo[iIndex-MAX_CHARACTERCOUNT].fVisualField		= float.Parse(strData[ 7].Trim());
				g_xMonsterInfo[iIndex-MAX_CHARACTERCOUNT].fMaxLength		= float.Parse(strData[ 8].Trim());
				// Monsters use a fixed minimum range of 70 instead of a fraction of fMaxLength.
				g_xMonsterInfo[iIndex-MAX_CHARACTERCOUNT].fMinLength		= 70f;
				g_xMonsterInfo[iIndex-MAX_CHARACTERCOUNT].iAtk[0]			= int.Parse(strData[ 9].Trim());
				g_xMonsterInfo[iIndex-MAX_CHARACTERCOUNT].fFireDelay[0]	= float.Parse(strData[10].Trim());

				g_xMonsterInfo[iIndex-MAX_CHARACTERCOUNT].iAtk[1]			= int.Parse(strData[11].Trim());
				g_xMonsterInfo[iIndex-MAX_CHARACTERCOUNT].fFireDelay[1]	= float.Parse(strData[12].Trim());						
				g_xMonsterInfo[iIndex-MAX_CHARACTERCOUNT].iAtk[2]			= int.Parse(strData[13].Trim());
				g_xMonsterInfo[iIndex-MAX_CHARACTERCOUNT].fFireDelay[2]	= float.Parse(strData[14].Trim());
				szAtkType = strData[15].Trim().Split("_".ToCharArray());
				g_xMonsterInfo[iIndex-MAX_CHARACTERCOUNT].iAtkType			= int.Parse(szAtkType[0]);
				g_xMonsterInfo[iIndex-MAX_CHARACTERCOUNT].iAtkRangeWidth	= int.Parse(szAtkType[1]);
				g_xMonsterInfo[iIndex-MAX_CHARACTERCOUNT].iAtkRangeHeight	= int.Parse(szAtkType[2]);
				g_xMonsterInfo[iIndex-MAX_CHARACTERCOUNT].fFireTime[0]		= float.Parse(strData[16].Trim());					
				g_xMonsterInfo[iIndex-MAX_CHARACTERCOUNT].fFireTime[1]		= float.Parse(strData[17].Trim());
				g_xMonsterInfo[iIndex-MAX_CHARACTERCOUNT].fFireTime[2]		= float.Parse(strData[18].Trim());
				g_xMonsterInfo[iIndex-MAX_CHARACTERCOUNT].fScale			= float.Parse(strData[19].Trim());
				g_xMonsterInfo[iIndex-MAX_CHARACTERCOUNT].iTexIndex		= int.Parse(strData[20].Trim());
				g_xMonsterInfo[iIndex-MAX_CHARACTERCOUNT].fPosZ			= float.Parse(strData[21].Trim());
				g_xMonsterInfo[iIndex-MAX_CHARACTERCOUNT].iKnockPersent	= int.Parse(strData[22].Trim());
			}
			
			iIndex++;
			
			// This limit is 5 + 58 = 63 rows, which covers the five characters plus the monster
			// slots.
			if(iIndex == (MAX_CHARACTERCOUNT + MAX_MONSTERKIND))	break;
		}
	}
	
	/// <summary>
	/// Builds g_xStageMonCount from StageMonSpot in two passes. The first pass counts lines up to
	/// the first blank one so the array can be sized exactly. The second pass reloads and parses
	/// those rows.
	/// </summary>
	public static void ReadStageMonCount(){
		TextAsset textAsset = (TextAsset)Resources.Load("GameData/StageMonSpot");
		string szTemp = CryptoDecode(textAsset.text);
		System.IO.StringReader stringReader = new System.IO.StringReader(szTemp);

		string text;
		int iCount = 0;
		int iMaxCount = 0;
		while ((text = stringReader.ReadLine()) != null) {
			if (text.Trim().Length == 0){
				break;
			}
			iMaxCount = iMaxCount+1;
			iCount++;
		}
		// Only the campaign spot count is published through this field.
		maxCreateMonsterCount = iMaxCount;
		
		g_xStageMonCount = new StageMonCount[iMaxCount];
		
		iCount = 0;
		textAsset = (TextAsset)Resources.Load("GameData/StageMonSpot");
		szTemp = CryptoDecode(textAsset.text);
		stringReader = new System.IO.StringReader(szTemp);	
		while ((text = stringReader.ReadLine()) != null) {
			if (text.Trim().Length == 0){
				return;
			}
			
			char[] charSplit = new char[] { '\t' };
            string[] strData = text.Split(charSplit);
			
			g_xStageMonCount[iCount] = new StageMonCount();
			
			g_xStageMonCount[iCount].szStage	= strData[0].Trim();
			g_xStageMonCount[iCount].iSpot		= int.Parse(strData[1].Trim());
			g_xStageMonCount[iCount].szMonName	= strData[2].Trim();
			g_xStageMonCount[iCount].iMonCount	= int.Parse(strData[3].Trim());
			// Stores the monster's index from the file, found by display name, not its array slot.
			g_xStageMonCount[iCount].iIndex 	= GetMonIndex(g_xStageMonCount[iCount].szMonName);
			
			iCount++;
			
			if(iCount == iMaxCount)	break;
		}
	}
	
	/// <summary>
	/// Same two-pass build as ReadStageMonCount, read from Survival_StageMon into
	/// g_xSurvivalMonCount.
	/// </summary>
	public static void ReadSurvivalMonCount(){
		TextAsset textAsset = (TextAsset)Resources.Load("GameData/Survival_StageMon");
		string szTemp = CryptoDecode(textAsset.text);
		System.IO.StringReader stringReader = new System.IO.StringReader(szTemp);
		
		string text;
		int iCount = 0;
		int iMaxCount = 0;
		while ((text = stringReader.ReadLine()) != null) {
			if (text.Trim().Length == 0){
				break;
			}
			iMaxCount = iMaxCount+1;
			iCount++;
		}
		
		g_xSurvivalMonCount = new StageMonCount[iMaxCount];
		
		iCount = 0;
		textAsset = (TextAsset)Resources.Load("GameData/Survival_StageMon");
		szTemp = CryptoDecode(textAsset.text);
		stringReader = new System.IO.StringReader(szTemp);    
		while ((text = stringReader.ReadLine()) != null) {
			if (text.Trim().Length == 0){
				return;
			}
			
			char[] charSplit = new char[] { '\t' };
            string[] strData = text.Split(charSplit);
			
			g_xSurvivalMonCount[iCount] = new StageMonCount();
			
			g_xSurvivalMonCount[iCount].szStage		= strData[0].Trim();
			g_xSurvivalMonCount[iCount].iSpot		= int.Parse(strData[1].Trim());
			g_xSurvivalMonCount[iCount].szMonName	= strData[2].Trim();
			g_xSurvivalMonCount[iCount].iMonCount	= int.Parse(strData[3].Trim());
			g_xSurvivalMonCount[iCount].iIndex 		= GetMonIndex(g_xSurvivalMonCount[iCount].szMonName);
			
			iCount++;
			
			if(iCount == iMaxCount)	break;
		}
 	}
	
	/// <summary>
	/// Scans g_xMonsterInfo in order and returns the iIndex column of the first monster whose
	/// szMonsterName equals szName exactly. It returns 0 when nothing matches, including an empty
	/// szName.
	/// </summary>
	public static int GetMonIndex(string szName){
		for(int i0=0; i0<g_xMonsterInfo.Length; i0++){
			if(szName.Equals(g_xMonsterInfo[i0].szMonsterName)){
				return g_xMonsterInfo[i0].iIndex;
			}
		}
		return 0;	
	}
	
	/// <summary>
	/// Sums iMonCount over every spot row whose stage name matches. Campaign mode uses
	/// g_xStageMonCount and any other mode uses g_xSurvivalMonCount. For example, two matching rows
	/// with counts 5 and 3 return 8, and an unknown stage returns 0.
	/// </summary>
	public static int GetStageMaxMonCount(string szStage){
		int iCount = 0;
		
		if(InGameManager.GameMode == GameData.GameModeCampaign){
			for(int i0=0; i0<g_xStageMonCount.Length; i0++){
				if(g_xStageMonCount[i0].szStage.Equals(szStage)){
					iCount += g_xStageMonCount[i0].iMonCount;
				}
			}
		}else{
			for(int i0=0; i0<g_xSurvivalMonCount.Length; i0++){
				if(g_xSurvivalMonCount[i0].szStage.Equals(szStage)){
					iCount += g_xSurvivalMonCount[i0].iMonCount;
				}
			}		
		}
		return iCount;
	}
}
