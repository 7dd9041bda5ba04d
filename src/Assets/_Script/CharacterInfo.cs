/*
 * Sets up the player's party of up to five characters and answers queries about where each one
 * stands. CharacterDefaultSetup reads saved preferences to decide which characters exist, then
 * computes start slots, the camera offset and the materials. It then calls CreatePlayerTeam, which
 * spawns each present character into InGameManager.m_gObjCharacter and links each one to the
 * character it follows. GetPositionIndex and CreatePlayerTeam read the shared g_bExist flags, so
 * they give correct results only after CharacterDefaultSetup has run.
 */
using UnityEngine;

public class CharacterInfo : MonoBehaviour
{
	public static GameObject g_gObjTopEnemy;

	public static float g_fMinWalkSpeed;
	public static float g_fPlayerStartX;

	public static int g_iActionFlag;

	public static Material[] g_matOri;
	public static Material[] g_matDie;

	public static int g_iMoveActionCamX;

///----------------------------------------------------------------
///Character Army
///----------------------------------------------------------------
	private const int chaHero = 0;
	private const int chaSword = 1;
	private const int chaArcher = 2;
	private const int chaWizard = 3;
	private const int chaBook = 4;
	private const int maxCharacterKind = 5;

	public static bool[] g_bExist = new bool[maxCharacterKind];
	private static Vector3[] g_vStartPos = new Vector3[maxCharacterKind];
	public static bool m_bDefaultSetup = false;

	public static bool g_bUpdateReturn = false;
    public static void CharacterDefaultSetup()
	{
		int iGabX = 0;
		float fPosX = -150f;
		// Evaluates to 138, the same ground height EnemyInfo gives to coins and walking enemies.
		float fPosY = 0.000f * 1000f + 138f;
	
	//----------------------------------------
	//Character Existence Init
	//----------------------------------------
		for(int i = 0; i < maxCharacterKind; i++)
		{
			g_bExist[i] = false;
			g_vStartPos[i] = new Vector3(0, 0, 0);	
		}
		
		// After fPosX is added, slot x values are -220, -310, -400, -500 and -580. Each z comes
		// from the table entry whose index equals the slot, so with the archer absent, the wizard
		// in slot 2 gets the archer's z.
		g_vStartPos[0] = new Vector3(-70 + fPosX, fPosY, GameData.g_xCharacterInfo[0].fPosZ*40);
		g_vStartPos[1] = new Vector3(-160 + fPosX, fPosY, GameData.g_xCharacterInfo[1].fPosZ*40);
		g_vStartPos[2] = new Vector3(-250 + fPosX, fPosY, GameData.g_xCharacterInfo[2].fPosZ*40);
		g_vStartPos[3] = new Vector3(-350 + fPosX, fPosY, GameData.g_xCharacterInfo[3].fPosZ*40);
		g_vStartPos[4] = new Vector3(-430 + fPosX, fPosY, GameData.g_xCharacterInfo[4].fPosZ*40);
		
	//----------------------------------------
	//Character Existence Check
	//----------------------------------------
		g_bExist[chaHero] = true;
		g_bExist[chaSword] = true;
		// Only a stored string equal to "0" marks the archer or wizard absent; hero, swordsman and
		// book are always present.
		g_bExist[chaArcher] = PlayerprefManager.GetValue("ArcherExist").Equals("0") ? false : true;
		g_bExist[chaWizard] = PlayerprefManager.GetValue("MageExist").Equals("0") ? false : true; 
		g_bExist[chaBook] = true;

		for(int i = 0; i < g_bExist.Length; i ++)
		{
			if(g_bExist[i])
				iGabX ++;
		}

		// With n present characters this is -(200 - 100*(5 - n)): 5 gives -200, 4 gives -100 and 3
		// gives 0.
		g_iMoveActionCamX = (200 - 100*(maxCharacterKind-iGabX))*(-1) ;
		// The hero's slot x is -220, so this stores 220.
		g_fPlayerStartX = g_vStartPos[0].x * -1;

		m_bDefaultSetup = true;

		g_iActionFlag = 0;
	//----------------------------------------
	//Character Material
	//----------------------------------------
		g_matOri = new Material[maxCharacterKind];
		g_matDie = new Material[maxCharacterKind];

		for(int i = 0; i < maxCharacterKind; i++)
		{
			g_matOri[i] = Resources.Load("character/cha" + i + "/material/mtr_cha" + i) as Material;
			// Each death material is a new TransparentSprite material that shares the original's
			// texture; a failed resource load leaves g_matOri[i] null and the next line throws.
			g_matDie[i] = new Material(Shader.Find("TransparentSprite"));
			g_matDie[i].mainTexture = g_matOri[i].mainTexture;
		}
		CreatePlayerTeam();
	}	

    /// <summary>
    /// Scans every character except the swordsman that has a manager registered. It returns the
    /// highest-index one whose x exceeds fCurPosX, which is not necessarily the one farthest ahead,
    /// or null when none qualifies.
    /// </summary>
    public static GameObject GetFrontCharacter(float fCurPosX)
    {
        GameObject gObj = null;

        for(int i = 0; i < maxCharacterKind; i++)
        {
            if(i == chaSword) continue;
            if(InGameManager.m_scChaManager[i] == null)
                continue;

            if(InGameManager.m_gObjCharacter[i].transform.position.x > fCurPosX)
            {
                gObj = InGameManager.m_gObjCharacter[i];
            }
        }

        return gObj;
    }

    /// <summary>
    /// Maps a character index to the slot CreatePlayerTeam placed it in. Hero and swordsman keep 0
    /// and 1, and the wizard moves to 2 when the archer is absent. The book goes to 2 when archer
    /// and wizard are both absent, 3 when exactly one is absent, and 4 when both are present.
    /// </summary>
    public static int GetPositionIndex(int iCurIdx)
    {
        if (iCurIdx < chaArcher)
            return iCurIdx;

        int iRet = iCurIdx;

        switch (iCurIdx)
        {
        case chaWizard:
            if (!g_bExist[chaArcher])
                iRet = chaArcher;
            break;
        case chaBook:
            if (!g_bExist[chaArcher] && !g_bExist[chaWizard])
                iRet = chaArcher;
            else
            {
                if (g_bExist[chaArcher] != g_bExist[chaWizard])
                    iRet = chaWizard;
            }
            break;
        }

        return iRet;
    }
//----------------------------------------------------------------
	/// Make Character Team
//----------------------------------------------------------------
    public static void CreatePlayerTeam()
	{
		int i = 0;
		int iGab = 0;
		string[] szChaName = new string[] {"0_Player", "1_Swordman","2_Archer", "3_Wizard", "4_Book"};
	 	GameObject gObj = null;	
		float fChaScale = 1.0f;
		
		for(i = 0; i < maxCharacterKind; i ++)
		{
			if(!g_bExist[i]) continue;

			fChaScale = GameData.g_xCharacterInfo[i].fScale;
			
			// iGab counts only characters already placed, so present characters fill slots 0, 1, 2
			// and so on in index order, leaving no gaps.
			gObj = Instantiate(Resources.Load("_Prefab/CharacterSave/" + szChaName[i]), g_vStartPos[iGab], Quaternion.Euler(0, 180, 0)) as GameObject;
			gObj.name = szChaName[i];
			gObj.tag = "Untagged";
			gObj.GetComponent<CharacterManager>().g_fWidth *= fChaScale;
			gObj.GetComponent<CharacterManager>().g_fHeight *= fChaScale;
			InGameManager.m_gObjCharacter[i] = gObj;			

			iGab ++;
		}

		// Links are made only after every present character exists, since each link points at
		// another entry. Hero follows the swordsman; archer follows the wizard, else the hero;
		// wizard follows the hero; book follows the archer, else the wizard, else the hero. The
		// swordsman gets no link.
		for(i = 0; i < maxCharacterKind; i ++)
		{
			if(!g_bExist[i]) continue;
			
			if(i == chaHero)
			{	
				InGameManager.m_gObjCharacter[i].GetComponent<CharacterManager>().g_gObjFrontCharacter = InGameManager.m_gObjCharacter[chaSword];
			}

			if(i == chaSword)
			{
				continue;
			}
				
			if(i == chaArcher)
			{
				if(g_bExist[chaWizard])
					InGameManager.m_gObjCharacter[i].GetComponent<CharacterManager>().g_gObjFrontCharacter = InGameManager.m_gObjCharacter[chaWizard];
				else
					InGameManager.m_gObjCharacter[i].GetComponent<CharacterManager>().g_gObjFrontCharacter = InGameManager.m_gObjCharacter[chaHero];
			}

			if(i == chaWizard)
			{
				InGameManager.m_gObjCharacter[i].GetComponent<CharacterManager>().g_gObjFrontCharacter = InGameManager.m_gObjCharacter[chaHero];
			}

			if(i == chaBook)
			{
				if(g_bExist[chaArcher])
					InGameManager.m_gObjCharacter[i].GetComponent<CharacterManager>().g_gObjFrontCharacter = InGameManager.m_gObjCharacter[chaArcher];
				else if(g_bExist[chaWizard])
					InGameManager.m_gObjCharacter[i].GetComponent<CharacterManager>().g_gObjFrontCharacter = InGameManager.m_gObjCharacter[chaWizard];
				else
					InGameManager.m_gObjCharacter[i].GetComponent<CharacterManager>().g_gObjFrontCharacter = InGameManager.m_gObjCharacter[chaHero];
			}
		}
	}	

	public static int PlayerTeamActionStatus()
	{
		return 0;
	}
}
