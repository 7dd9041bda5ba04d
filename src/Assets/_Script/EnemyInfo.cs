/*
 * Spawns the current stage's enemies, coins and stone objects from GameData tables and releases
 * them into play as the camera advances. CreateEnemy picks the campaign or survival builder, which
 * fills m_EnemyArray, m_EnemyTrans and m_scEnemy at the same index for each object and records its
 * spot and start position. SetEnemyPosition reads m_scEnemy, so it must run after CreateEnemy; it
 * re-randomises each start x within its spot's range. Move is called with the camera x, activates
 * objects in array order and keeps its progress in g_iTrueIndex.
 */
using UnityEngine;

public class EnemyInfo : MonoBehaviour
{
	private const int maxEnemyKind = 4;
	
	public static UnityEngine.Vector3 g_vDir = new Vector3(-1, 0, 0);

	/// <summary>
	/// Length of the three per-object arrays, taken from GameData for the current stage.
	/// </summary>
	public static int g_iMaxCount = 0;
	public static GameObject[] m_EnemyArray;
	public static Transform[] m_EnemyTrans;
	public static GameObject m_gObjEnemyMover;
	/// <summary>
	/// Left edge of the last spot holding any object; only the campaign layout sets it.
	/// </summary>
	public static int g_iFlagPosX = 0;
	/// <summary>
	/// Same index as m_EnemyArray; each entry carries that object's spot and start position.
	/// </summary>
	public static SetStartPos[] m_scEnemy;
	
	/// <summary>
	/// These three totals are only ever increased, by the create methods; nothing in this class
	/// resets them.
	/// </summary>
	public static int g_iCoinCount = 0;
	public static int g_iEnemyCount = 0;
	public static float g_fMaxVisualField = 0;

	/// <summary>
	/// First array index Move has not yet activated; each create call resets it to 0.
	/// </summary>
	public static int g_iTrueIndex; //move

	private void Update()
	{
	}

    public static void SetEnemyPosition()
	{
		if(InGameManager.GameMode == InGameManager.GameModeCampaign)
			SetEnemyPosInCampaign();
		else
			SetEnemyPosInSurvival();
	}

	public static void CreateEnemy()
	{
		if(InGameManager.GameMode == InGameManager.GameModeCampaign)
			CreateEnemyInCampaign();
		else
			CreateEnemyInSurvival();
	}

	/// <summary>
	/// Counts non-null entries in the given spot; the layout methods call it once per spot.
	/// </summary>
	public static int GetSpotEnemyCount(int iSpot)
	{
		int iRet = 0;

		for(int i = 0; i < m_scEnemy.Length; i ++)
		{
			if(m_scEnemy[i] == null)
				continue;
			
			if(iSpot == m_scEnemy[i].g_iSpot)
			{
				iRet ++;
			}
		}

		return iRet;
	}

	/// <summary>
	/// Finds the battle-time row for the current stage, keyed "chapter_stage" in campaign and by
	/// the wave string in survival. It returns the first match, or 0 when nothing matches, so an
	/// unknown stage uses row 0.
	/// </summary>
	public static int GetBattleTimeIdx()
	{
		int i, iIdx = 0;
		string szVal = PlayerprefManager.szChapter + "_" + PlayerprefManager.szStage;

		if(InGameManager.GameMode == InGameManager.GameModeCampaign)
		{
			for(i = 0; i < GameData.g_xNewBattleTime.Length; i++)
			{
				if(GameData.g_xNewBattleTime[i].szStage.Equals(szVal))
				{
					iIdx = i;
					break;
				}
			}
		}
		else
		{
			for(i = 0; i < GameData.g_xNewBattleTimeSurvival.Length; i++)
			{
				if(GameData.g_xNewBattleTimeSurvival[i].szStage.Equals(PlayerprefManager.szSurvivalWave))
				{
					iIdx = i;
					break;
				}
			}
		}

		return iIdx;
	}

    /// <summary>
    /// Spot i (1 to 49) spans x from (i-1)*(length+gap) to that plus length, with both ends
    /// inclusive; with length 500 and gap 200, spot 3 spans 1400 to 1900. Each object in the spot
    /// gets a random integer x in that span and keeps its y and z. Spot numbers outside 1 to 49 are
    /// left untouched.
    /// </summary>
    public static void SetEnemyPosInCampaign()
    {
		int i, j, iPosX = 0, iSpotCount = 0, iMaxPosX = 0, iMinPosX = 0;
		int iBattleTimeIdx = 0, iSpotLength = 0, iSpotGab = 0, iArrayIdx = 0;
		int iPosGab = 0, iFlagIdx = 1;
		Vector3 vTemp = new Vector3(0, 0, 0);
		SetStartPos[] scTemp = null;

		iBattleTimeIdx = GetBattleTimeIdx();
		
		iSpotLength = GameData.g_xNewBattleTime[iBattleTimeIdx].iSpotLength;
		iSpotGab = GameData.g_xNewBattleTime[iBattleTimeIdx].iSpotGab;

		for(i = 1; i < 50; i ++)
		{
			iMinPosX = (i - 1) * iSpotLength + (i - 1)*iSpotGab;
			iMaxPosX = iMinPosX + iSpotLength;

			iSpotCount = GetSpotEnemyCount(i);

			if(iSpotCount == 0)
				continue;

			iFlagIdx = i;

			// Gathers the spot's objects in array order; the array is sized by the count just
			// taken, so every element is filled.
			scTemp = new SetStartPos[iSpotCount];
			iArrayIdx = 0;
			for(j = 0; j < m_scEnemy.Length; j++)
			{
				if(m_scEnemy[j] == null)
					continue;
				
				if(m_scEnemy[j].g_iSpot == i)
				{
					scTemp[iArrayIdx] = m_scEnemy[j];
					iArrayIdx ++;
				}
			}

			for(j = 0; j < iSpotCount; j ++)
			{	
				// The int overload of Random.Range excludes its upper bound, hence the +1.
				iPosX = Random.Range(iMinPosX, iMaxPosX + 1);

				vTemp = scTemp[j].g_vInitPos;
				// Only the SetStartPos start position changes; the transform does not move here.
				scTemp[j].g_vInitPos = new Vector3(iPosX + iPosGab, vTemp.y, vTemp.z);
			}
		}
		// If no spot had objects, iFlagIdx stays 1 and the flag sits at 0.
		g_iFlagPosX = (iFlagIdx - 1) * iSpotLength + (iFlagIdx - 1)*iSpotGab;
	}

    /// <summary>
    /// Uses the same spot layout as the campaign version but reads the survival table and leaves
    /// g_iFlagPosX unchanged.
    /// </summary>
    public static void SetEnemyPosInSurvival()
    {
		int i, j, iPosX = 0, iSpotCount = 0, iMaxPosX = 0, iMinPosX = 0;
		int iBattleTimeIdx = 0, iSpotLength = 0, iSpotGab = 0, iArrayIdx = 0;
		int iPosGab = 0;
		Vector3 vTemp = new Vector3(0, 0, 0);
		SetStartPos[] scTemp = null;

		iBattleTimeIdx = GetBattleTimeIdx();
		
		iSpotLength = GameData.g_xNewBattleTimeSurvival[iBattleTimeIdx].iSpotLength;
		iSpotGab = GameData.g_xNewBattleTimeSurvival[iBattleTimeIdx].iSpotGab;

		for(i = 1; i < 50; i ++)
		{
			iMinPosX = (i - 1) * iSpotLength + (i - 1)*iSpotGab;
			iMaxPosX = iMinPosX + iSpotLength;

			iSpotCount = GetSpotEnemyCount(i);

			if(iSpotCount == 0)
				continue;

			scTemp = new SetStartPos[iSpotCount];
			iArrayIdx = 0;
			for(j = 0; j < m_scEnemy.Length; j++)
			{
				if(m_scEnemy[j] == null)
					continue;
				
				if(m_scEnemy[j].g_iSpot == i)
				{
					scTemp[iArrayIdx] = m_scEnemy[j];
					iArrayIdx ++;
				}
			}

			for(j = 0; j < iSpotCount; j ++)
			{	
				iPosX = Random.Range(iMinPosX, iMaxPosX + 1);

				vTemp = scTemp[j].g_vInitPos;
				scTemp[j].g_vInitPos = new Vector3(iPosX + iPosGab, vTemp.y, vTemp.z);
			}
		}
	}

    /// <summary>
    /// Builds iMonCount objects for each GameData.g_xStageMonCount row whose stage key matches,
    /// writing them at consecutive k. The arrays are sized by GetStageMaxMonCount, so the matching
    /// rows' counts must not add up to more than that.
    /// </summary>
    public static void CreateEnemyInCampaign()
    {
		int i, j, k = 0;
		int iMonIdx = 0;
		float fPosX = 0, fPosZ = 0;
		string szStageIdx = PlayerprefManager.szChapter + "_" + PlayerprefManager.szStage;
		float fScale = 1;
		string szLoadName = string.Empty;
		Vector3 vTemp = new Vector3(0, 0, 0);
		g_iMaxCount = GameData.GetStageMaxMonCount(PlayerprefManager.szChapter + "_" + PlayerprefManager.szStage);

		m_gObjEnemyMover = GameObject.Find("EnemyMover");
		m_EnemyArray = new GameObject[g_iMaxCount];
		m_EnemyTrans = new Transform[g_iMaxCount];

		m_scEnemy = new SetStartPos[g_iMaxCount];

		g_iTrueIndex = 0;
		GameData.maxCreateMonsterCount = GameData.g_xStageMonCount.Length;
		for(i = 0; i < GameData.maxCreateMonsterCount; i++)
		{
			if(!GameData.g_xStageMonCount[i].szStage.Equals(szStageIdx))
				continue;

			iMonIdx = GameData.g_xStageMonCount[i].iIndex;
			szLoadName = GameData.g_xMonsterInfo[iMonIdx].szLoadName;
			fPosZ = GameData.g_xMonsterInfo[iMonIdx].fPosZ * 40;

			for(j = 0; j < GameData.g_xStageMonCount[i].iMonCount; j++)
			{
				// Spot s gives s*700 + 200 plus or minus up to 250; spot 2 gives 1350 to 1850.
				fPosX = GameData.g_xStageMonCount[i].iSpot * 700 + Random.Range(-250, 250 + 1) + 200;

				if(GameData.g_xMonsterInfo[iMonIdx].szLoadName.Equals("feb_coin") || 
				   GameData.g_xMonsterInfo[iMonIdx].szLoadName.Equals("Enemy_r"))
				{
					// Coins and Enemy_r spawn at their final position; 3*j pushes each copy from
					// the same row further along z.
					vTemp = new Vector3(fPosX, 138, fPosZ + 3*j);
				}
				else
				{
					// All other kinds spawn at this fixed point, and their intended start is
					// stored in g_vInitPos below.
					vTemp = new Vector3(100, 320, 3200);
				}

				m_EnemyArray[k] = Instantiate(Resources.Load("_Prefab/EnemySave/" + GameData.g_xMonsterInfo[iMonIdx].szLoadName), vTemp, Quaternion.Euler(0,180,0)) as GameObject;
				m_EnemyTrans[k] = m_EnemyArray[k].transform;
				m_EnemyArray[k].name = "EnemyKind_" + iMonIdx;
				
				fScale = GameData.g_xMonsterInfo[iMonIdx].fScale;
			
				// The added SetStartPos carries spot and start position for the layout pass.
				m_EnemyArray[k].AddComponent<SetStartPos>();
				m_scEnemy[k] = m_EnemyArray[k].GetComponent<SetStartPos>();
				m_scEnemy[k].g_iSpot = GameData.g_xStageMonCount[i].iSpot;

				if(szLoadName == "feb_coin")
				{
					m_EnemyArray[k].transform.localScale *= fScale;
					m_EnemyArray[k].tag = "objCoin";
					g_iCoinCount ++;
					// Coins record their spawned position, which SetEnemyPosition may later
					// replace.
					m_EnemyArray[k].GetComponent<SetStartPos>().g_vInitPos = m_EnemyArray[k].transform.position;
				}
				else if(szLoadName == "Enemy_r")
				{
					// Stone objects take speed, animation speed, scale, damage and view range from
					// the monster row, using only the first entry of fFireDelay and iAtk.
					StonManager scStonMgr = m_EnemyArray[k].GetComponent<StonManager>();
					scStonMgr.g_fSpeed = GameData.g_xMonsterInfo[iMonIdx].fRunSpeed;
					scStonMgr.g_fAniSpeed = GameData.g_xMonsterInfo[iMonIdx].fFireDelay[0];
					scStonMgr.g_fScale = GameData.g_xMonsterInfo[iMonIdx].fScale;
					scStonMgr.g_iDamage = GameData.g_xMonsterInfo[iMonIdx].iAtk[0];
					scStonMgr.g_iKindIndex = iMonIdx;
					scStonMgr.g_fVisualField = GameData.g_xMonsterInfo[iMonIdx].fVisualField;
					m_scEnemy[k].g_vInitPos = vTemp;
				}
				else
				{
					g_iEnemyCount ++;

					// Enemy_c, Enemy_cc and Enemy_ccc start at y 390; all other enemies start at
					// ground y 138.
					m_EnemyArray[k].GetComponent<EnemyManager>().g_vInitPos = new Vector3(fPosX, (szLoadName.Equals("Enemy_c") 
					                                                                                         || szLoadName.Equals("Enemy_cc")
					                                                                                         || szLoadName.Equals("Enemy_ccc"))
					                                          					? 390 : 138, fPosZ + 3 * j);
					m_scEnemy[k].g_vInitPos = m_EnemyArray[k].GetComponent<EnemyManager>().g_vInitPos;
					
					m_EnemyArray[k].GetComponent<EnemyManager>().g_iIndex = iMonIdx;
					m_EnemyArray[k].GetComponent<EnemyManager>().g_szLoadName = GameData.g_xMonsterInfo[iMonIdx].szLoadName;
					m_EnemyArray[k].GetComponent<EnemyManager>().g_szMonName = GameData.g_xMonsterInfo[iMonIdx].szMonsterName;
					m_EnemyArray[k].GetComponent<EnemyManager>().g_iMonType = GameData.g_xMonsterInfo[iMonIdx].iAtkType;
					m_EnemyArray[k].GetComponent<EnemyManager>().g_iAtkWidth = GameData.g_xMonsterInfo[iMonIdx].iAtkRangeWidth;
					m_EnemyArray[k].GetComponent<EnemyManager>().g_iAtkHeight = GameData.g_xMonsterInfo[iMonIdx].iAtkRangeHeight;
					
					// The material comes from the prefab's own m_matMain list, indexed by the
					// row's texture index.
					m_EnemyArray[k].GetComponent<EnemyManager>().g_ObjRenderMesh.renderer.material = m_EnemyArray[k].GetComponent<EnemyManager>().m_matMain[GameData.g_xMonsterInfo[iMonIdx].iTexIndex];
					m_EnemyArray[k].transform.localScale *= fScale;
					m_EnemyArray[k].GetComponent<EnemyManager>().g_fWidth *= fScale;
					m_EnemyArray[k].GetComponent<EnemyManager>().g_fHeight *= fScale;
					// Attack box sizes are scaled, then truncated toward zero: width 75 at scale
					// 1.5 becomes 112.
					m_EnemyArray[k].GetComponent<EnemyManager>().g_iAtkWidth = (int)(m_EnemyArray[k].GetComponent<EnemyManager>().g_iAtkWidth * fScale);
					m_EnemyArray[k].GetComponent<EnemyManager>().g_iAtkHeight = (int)(m_EnemyArray[k].GetComponent<EnemyManager>().g_iAtkHeight * fScale);

					m_EnemyArray[k].tag = "Untagged";
					// Regular enemies start inactive until Move reaches them.
					m_EnemyArray[k].gameObject.SetActiveRecursively(false);

					// Tracks the largest view range among regular enemies; coins and stones are
					// not counted.
					if(g_fMaxVisualField < GameData.g_xMonsterInfo[iMonIdx].fVisualField)
					{
						g_fMaxVisualField = GameData.g_xMonsterInfo[iMonIdx].fVisualField;
					}
				}


				k ++; //전체 적 iIndex
			}
		}
    }
	
    /// <summary>
    /// Survival counterpart: keys on the wave string and reads GameData.g_xSurvivalMonCount,
    /// otherwise building each object the same way as the campaign version.
    /// </summary>
    public static void CreateEnemyInSurvival()
    {
		int i, j, k = 0;
		int iMonIdx = 0;
		float fPosX = 0, fPosZ = 0;
		string szStageIdx = PlayerprefManager.szSurvivalWave;
		float fScale = 1;
		string szLoadName = string.Empty;
		Vector3 vTemp = new Vector3(0, 0, 0);
		g_iMaxCount = GameData.GetStageMaxMonCount(szStageIdx);

		m_gObjEnemyMover = GameObject.Find("EnemyMover");
		m_EnemyArray = new GameObject[g_iMaxCount];
		m_EnemyTrans = new Transform[g_iMaxCount];

		m_scEnemy = new SetStartPos[g_iMaxCount];

		g_iTrueIndex = 0;

		for(i = 0; i < GameData.g_xSurvivalMonCount.Length; i ++)
		{
			if(!GameData.g_xSurvivalMonCount[i].szStage.Equals(szStageIdx))
				continue;
			
			iMonIdx = GameData.g_xSurvivalMonCount[i].iIndex;
			szLoadName = GameData.g_xMonsterInfo[iMonIdx].szLoadName;
			fPosZ = GameData.g_xMonsterInfo[iMonIdx].fPosZ * 40;

			for(j = 0; j < GameData.g_xSurvivalMonCount[i].iMonCount; j++)
			{
				// Same spot formula as in campaign: spot s lands within 250 of s*700 + 200.
				fPosX = GameData.g_xSurvivalMonCount[i].iSpot * 700 + Random.Range(-250, 250 + 1) + 200;
				
				if(GameData.g_xMonsterInfo[iMonIdx].szLoadName.Equals("feb_coin") || 
				   GameData.g_xMonsterInfo[iMonIdx].szLoadName.Equals("Enemy_r"))
				{
					vTemp = new Vector3(fPosX, 138, fPosZ + 3*j);
				}
				else
				{
					vTemp = new Vector3(100, 320, 3200);
				}
				
				m_EnemyArray[k] = Instantiate(Resources.Load("_Prefab/EnemySave/" + GameData.g_xMonsterInfo[iMonIdx].szLoadName), vTemp, Quaternion.Euler(0,180,0)) as GameObject;
				m_EnemyTrans[k] = m_EnemyArray[k].transform;
				m_EnemyArray[k].name = "EnemyKind_" + iMonIdx;
				
				fScale = GameData.g_xMonsterInfo[iMonIdx].fScale;
				
				m_EnemyArray[k].AddComponent<SetStartPos>();
				m_scEnemy[k] = m_EnemyArray[k].GetComponent<SetStartPos>();
				m_scEnemy[k].g_iSpot = GameData.g_xSurvivalMonCount[i].iSpot;
				
				if(szLoadName == "feb_coin")
				{
					m_EnemyArray[k].transform.localScale *= fScale;
					m_EnemyArray[k].tag = "objCoin";
					g_iCoinCount ++;
					m_EnemyArray[k].GetComponent<SetStartPos>().g_vInitPos = m_EnemyArray[k].transform.position;
				}
				else if(szLoadName == "Enemy_r")
				{
					StonManager scStonMgr = m_EnemyArray[k].GetComponent<StonManager>();
					scStonMgr.g_fSpeed = GameData.g_xMonsterInfo[iMonIdx].fRunSpeed;
					scStonMgr.g_fAniSpeed = GameData.g_xMonsterInfo[iMonIdx].fFireDelay[0];
					scStonMgr.g_fScale = GameData.g_xMonsterInfo[iMonIdx].fScale;
					scStonMgr.g_iDamage = GameData.g_xMonsterInfo[iMonIdx].iAtk[0];
					scStonMgr.g_iKindIndex = iMonIdx;
					scStonMgr.g_fVisualField = GameData.g_xMonsterInfo[iMonIdx].fVisualField;
					m_scEnemy[k].g_vInitPos = vTemp;
				}
				else
				{
					g_iEnemyCount ++;

					m_EnemyArray[k].GetComponent<EnemyManager>().g_vInitPos = new Vector3(fPosX, (szLoadName.Equals("Enemy_c") 
					                                                                                         || szLoadName.Equals("Enemy_cc")
					                                                                                         || szLoadName.Equals("Enemy_ccc"))
					                                          									? 390 : 138, fPosZ + 3 * j);
					m_scEnemy[k].g_vInitPos = m_EnemyArray[k].GetComponent<EnemyManager>().g_vInitPos;

					m_EnemyArray[k].GetComponent<EnemyManager>().g_iIndex = iMonIdx;
					m_EnemyArray[k].GetComponent<EnemyManager>().g_szLoadName = GameData.g_xMonsterInfo[iMonIdx].szLoadName;
					m_EnemyArray[k].GetComponent<EnemyManager>().g_szMonName = GameData.g_xMonsterInfo[iMonIdx].szMonsterName;
					m_EnemyArray[k].GetComponent<EnemyManager>().g_iMonType = GameData.g_xMonsterInfo[iMonIdx].iAtkType;
					m_EnemyArray[k].GetComponent<EnemyManager>().g_iAtkWidth = GameData.g_xMonsterInfo[iMonIdx].iAtkRangeWidth;
					m_EnemyArray[k].GetComponent<EnemyManager>().g_iAtkHeight = GameData.g_xMonsterInfo[iMonIdx].iAtkRangeHeight;

					m_EnemyArray[k].GetComponent<EnemyManager>().g_ObjRenderMesh.renderer.material = m_EnemyArray[k].GetComponent<EnemyManager>().m_matMain[GameData.g_xMonsterInfo[iMonIdx].iTexIndex];
					m_EnemyArray[k].transform.localScale *= fScale;
					m_EnemyArray[k].GetComponent<EnemyManager>().g_fWidth *= fScale;
					m_EnemyArray[k].GetComponent<EnemyManager>().g_fHeight *= fScale;
					m_EnemyArray[k].GetComponent<EnemyManager>().g_iAtkWidth = (int)(m_EnemyArray[k].GetComponent<EnemyManager>().g_iAtkWidth * fScale);
					m_EnemyArray[k].GetComponent<EnemyManager>().g_iAtkHeight = (int)(m_EnemyArray[k].GetComponent<EnemyManager>().g_iAtkHeight * fScale);

					m_EnemyArray[k].tag = "Untagged";
					m_EnemyArray[k].gameObject.SetActiveRecursively(false);

					
					if(g_fMaxVisualField < GameData.g_xMonsterInfo[iMonIdx].fVisualField)
					{
						g_fMaxVisualField = GameData.g_xMonsterInfo[iMonIdx].fVisualField;
					}
				}
				
				k ++; //전체 적 iIndex
			}
		}
    }
	
	/// <summary>
	/// Walks forward from g_iTrueIndex, activating each object whose x is less than 1000 ahead of
	/// fCamPosX and detaching it from any parent. It stops at the first object still farther away,
	/// so later objects wait even when closer. With the camera at 0, an object at 900 activates and
	/// one at 1500 ends the scan.
	/// </summary>
	public static void Move(float fCamPosX)
	{
		for(int i = g_iTrueIndex; i < g_iMaxCount; i ++)
		{
			if(m_EnemyTrans[i].position.x - fCamPosX < 1000)
			{
				// Advanced before activation, so the next call resumes just past this object.
				g_iTrueIndex = i + 1;
				m_EnemyArray[i].transform.parent = null;
				m_EnemyArray[i].gameObject.SetActiveRecursively(true);
			}
			else
			{
				break;
			}
		}	
	}
}
