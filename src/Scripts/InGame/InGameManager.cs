/*
 * Runs one battle scene, a campaign stage or a survival wave picked by the static GameMode. Awake
 * builds the tiled parallax background and the three skill effect objects; Start loads stage,
 * difficulty and skill bonuses from PlayerprefManager, wires UI callbacks and starts coroutines;
 * GameStart, three seconds on, hands companions to AI and starts the loops that reveal enemies,
 * recount them, run the clock and revive fallen companions. Update moves and zooms the camera,
 * drives the hero and tests touches against screen rectangles cached at game start. Once
 * g_bGameSet, g_bGameClear or g_bGameOver is raised those loops stop, and rewards, records and XP
 * are written through PlayerprefManager.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Sits on the orthographic camera object: its own transform is the camera position that CamMove
/// and ResetCamScale move, and the camera component's orthographicSize is the zoom.
/// </summary>
public class InGameManager : MonoBehaviour
{
	/// <summary>
	/// Cached transform of this camera object; it is the camera position in CamMove and
	/// ResetCamScale, a reference point in CheckEnemyVisible, and is handed to the monster camera
	/// in Start.
	/// </summary>
	private Transform	thisTrans;
	/// <summary>
	/// Assigned at the end of Start from the sword character; CheckEnemyVisible reveals enemies
	/// near either this character or the camera.
	/// </summary>
	private Transform	tankerTrans;

	/// <summary>
	/// Number of finger ids tracked on mobile; touches with fingerId 3 or higher are ignored, and
	/// the three per-finger arrays below have this size.
	/// </summary>
	private const int	maxMultitouchCount =		3;

	// game mode
	private const int	modeStage =					0;
	private const int	modeUpgrade =				1;
	private const int	modeShop =					2;
	private const int	modeInven =					3;

	/// <summary>
	/// Weapon kinds, also used as indexes into g_SpChangeWeapon; ResetWeapon cycles physical (2) to
	/// fire (0) to ice (1) and back to physical.
	/// </summary>
	private const int	atkKindPhysical =			2;
	private const int	atkKindIce =				1;
	private const int	atkKindFire =				0;

	private const int	gameLvEasy =				0;
	private const int	gameLvNormal =				1;
	private const int	gameLvHard =				2;
	private const int	gameLvHell =				3;

	private const int	skillBtWid =				20;
	private const int	skillBtHei =				30;
	private const int	atkBtWid =					40;
	private const int	atkBtHei =					40;

	/// <summary>
	/// Compared with CharacterManager.m_iActionFlag; the team counts as attacking if any character
	/// reports actionAttack.
	/// </summary>
	private const int	actionMove =				0;
	private const int	actionAttack =				1;

	private const int	chaPlayer =					0;

	/// <summary>
	/// Commands passed to HeroMove; commLeft and commRight double as SetCenterUI states 0 and 1,
	/// with 2 as the neutral state.
	/// </summary>
	private const int	commLeft =					0;
	private const int	commRight =					1;
	private const int	commAtk =					2;

	public const int	GameModeCampaign =			0;
	private const int	GameModeSurvival =			1;

	// character idx
	private const int	chaHero =					0;
	private const int	chaSword =					1;
	private const int	chaArcher =					2;
	private const int	chaWizard =					3;
	private const int	chaBook =					4;

	// skill idx
	private const int	skillHealing =				0;
	private const int	skillIcebolt =				1;
	private const int	skillEarthquake =			2;
	private const int	skillMeteor =				3;
	private const int	skillAtk =					4;
	private const int	skillDef =					5;
	private const int	skillCri =					6;
	private const int	skillHpMax =				7;
	private const int	maxSkillCount =				8;

	/// <summary>
	/// ShowPopup treats any pay type below payNone as priced and shows its symbol frame and price;
	/// payNone hides both.
	/// </summary>
	private const int	payNone =					2;
	private const int	payGold =					0; 
	private const int	payGem =					1;

	public GameObject 	g_ObjEnemyMesh				= null;
	public Camera g_ObjCamUI = null;
	public GameObject g_ObjBtLeft = null;
	public GameObject g_ObjBtRight = null;
	public GameObject g_ObjBtCenter = null;
	public GameObject g_ObjSkillPosHeling = null;
	public GameObject g_ObjSkillPosIcebolt = null;
	public GameObject g_ObjSkillPosEarth = null;
	public GameObject g_ObjSkillPosMeteor = null;
	public GameObject g_ObjSkillPosAtk = null;

	private AuiSprite m_SpBtLeft = null;
	private AuiSprite m_SpBtRight = null;
	private AuiSprite m_SpBtCenter = null;

	public GameObject[] g_BtSkill = null;
	public AuiSprite[] g_SpSkill = null;

	/// <summary>
	/// Per-skill cooldown state indexed by skill index 0..4: the cost to refill, the progress so
	/// far (raised only through AddSkillTimer) and the time left on the refill effect.
	/// </summary>
	private float[] m_fMaxSkillRegenTime = new float[5];
	private float[] m_fCurSkillRegenTime = new float[5];
	private float[] m_fSkillRegenEndEfTime = new float[5];
	public GameObject[]	g_ObjSkillRegen	= null;

	/// <summary>
	/// Seconds a fallen character in each slot waits before CharacterReset; SetResetTimer starts at
	/// slot 1, so slot 0 is not read there.
	/// </summary>
	public static float[] characterResetTime = { 1000f, 15f, 22f, 27f, 40f };

	public static int GameMode = 0;
	public static bool BonusGameRun = false;

	// Camera Setting
	private int			m_iCurStagePieceCount =			80;
	private int			m_iCamRightLimite;

	public Material[] g_matBG = null;
	// for street
	public Texture[] g_TexBG0 = null;
	// for Boss street
	public Texture[] g_TexBG1 = null;


	public GameObject[]	m_gObjAuiBt = null;
	public GameObject[] m_gObjMoveBG = null;

	public float g_fZoomSpeed = 40f;

	public GameObject	g_ObjEffectCamera = null;
	private Transform	m_TransEffectCamera;

	public GameObject[] g_ObjCharResetImgOff = null;
	public GameObject[] g_ObjCharResetImg = null;

	// player character
	private float		m_fStartPlayerPosX;
	public static GameObject[]		m_gObjCharacter;
	public static CharacterManager[]	m_scChaManager;

	private float[]		m_fResetTimer;

	/// <summary>
	/// X positions for the companion revive icons, indexed by the running count of existing
	/// companions (1 to 4), so icons pack left to right without gaps.
	/// </summary>
	private float[] m_fCharResetImgGab = new float[]{ 0f, -455.625f, -404.697f, -348.7837f, -295.4048f };

	public static bool m_bGameStart;

	/// <summary>
	/// Point the camera eases toward in CamMove; ScrollMove recomputes it from the followed
	/// character's x plus the player start offset and m_fCamPosAddX.
	/// </summary>
	public Vector3 m_vCamTargetPos;

	/// <summary>
	/// True until the scene has finished loading; CheckSceneLoading clears it and then schedules
	/// hiding of the loading screen once.
	/// </summary>
	private bool m_bSceneLoading = true;

	public GameObject g_ObjMenu;
	public GameObject g_ObjOption;

	// mobile platform check ( android and IOS )
	private bool m_bMobile;
	/// <summary>
	/// m_bMouseDown holds this frame's pressed state per finger; m_bBefMouseDown stays set until
	/// the release is handled, which is how a lift is detected.
	/// </summary>
	private bool[]	m_bMouseDown = new bool[3];
	private bool[]	m_bBefMouseDown = new bool[3];

	/// <summary>
	/// Last touch seen per finger, kept so the release test in CheckKeyInputUp can use the position
	/// where the finger was.
	/// </summary>
	private Touch[]	m_Touch = new Touch[3];

	// battle sequencr
	public bool			g_bWaveClear =						false;
	/// <summary>
	/// g_bGameSet is raised first, when an outcome is decided by CheckGameClear or SetGameOver, and
	/// stops the clock and revive timers; g_bGameClear and g_bGameOver are raised when the matching
	/// result board is shown.
	/// </summary>
	public bool			g_bGameClear =						false;
	public bool			g_bGameOver =						false;
	private bool		g_bGameSet =						false;
	public static bool			g_bPause =						false;
	// stage level
	private int			m_iGameLevel =						0;

	// in game skill
	public GameObject[]	g_ObjSkill = null;
	/// <summary>
	/// Delay per skill effect between activation and its hitbox being switched on by tagging it
	/// PlayerCollider.
	/// </summary>
	private float[]	g_fSkillActiveTime = null;
	/// <summary>
	/// Four damage labels (heal, ice, earth, meteor) found by name in Start; their material
	/// switches between matSkill[0] while cooling and matSkill[1] when ready.
	/// </summary>
	public static TextMesh[]	txtSkillLv = null;

	public Material[]	matSkill = null;

	/// <summary>
	/// Zero-based row into GameData.g_xSkillList, from the book character's level minus one,
	/// clamped at 0.
	/// </summary>
	public static int	m_iBookLevel = 0;

	// clear result board ui
	public GameObject g_ObjClearBoard;
	public GameObject g_ObjFailedBoard;
	public GameObject g_ObjLevelUpBoard;
	public GameObject g_ObjSurvivalBoard;

	/// <summary>
	/// Horizontal lead of the camera target ahead of the followed character; m_fBefCamPosAddX is
	/// the last applied value, so ScrollMove only runs when the lead changes.
	/// </summary>
	private float		m_fCamPosAddX =						100;
	private float		m_fBefCamPosAddX =					100;
	/// <summary>
	/// Skill bonus amounts; SetAddSkillLevel overwrites each from the saved reward level times the
	/// per-level add value.
	/// </summary>
	public static int	addValueHealing =					0;
	public static int	addValueIcebolt =					1;
	public static int	addValueEarthquake =				2;
	public static int	addValueMeteor =					3;
	public static int	addValueAtk =						4;
	public static int	addValueDef =						5;
	public static int	addValueCri =						6;
	public static int	addValueHpMax =						7;

	// using this values at survival result, unbitrary total kills during all game
	public static int m_iSurvivalTotalKills = 0;

	/// <summary>
	/// Set by ResetHeroXp when a level is gained, which makes further XP gains return early;
	/// SetAddSkillLevel clears it.
	/// </summary>
	public static bool g_bLevelUp = false;

	// start ani
	private GameObject m_ObjStartAni = null;
	public GameObject g_ObjStartChapterNum = null;
	public GameObject g_ObjStartNumBar = null;
	public GameObject g_ObjStartStageNum = null;
	public GameObject g_ObjStartWaveImg = null;

	// check coin manager
	// only check out of both screen
	private CoinManager[] m_scCoinManager;

	// check curEnemyIndex;
	// array index -> range.bottom;
	private int	m_iCoinCheckIdx;
	// coin manager array count;
	private int	m_iCoinMaxCount;

	// skill animation
	public Animation g_AniAtkEf = null;
	public Animation g_AniHealEf = null;
	public Animation g_AniIceBoltEf = null;
	public Animation g_AniEarthEf = null;
	public Animation g_AniMeteorEf = null;
	public GameObject g_AniGameClear = null;
	public GameObject g_AniGameOver = null;
	public GameObject g_ObjTimeOut = null;

	/// <summary>
	/// Full time for the stage; m_fCurTimeLimite is the time remaining, so played time is the
	/// difference and the crown rating reads the remainder.
	/// </summary>
	private float m_fInitTimeLimite = 300.0f;
	// time nimite 5 min
	private float m_fCurTimeLimite = 300.0f;
	private float m_fPlayTime = 0f;

	public AuiSprite g_ObjXpBar = null;

	public AuiSpriteNumber Limite_m;
	public AuiSprite Limite_s;
	public AuiSprite Limite_s2;

	private int	m_icurWeaponIdx =						0;
	public AuiSprite[] g_SpChangeWeapon = null;

	/// <summary>
	/// Counted down to zero by InGameTimer.
	/// </summary>
	private float	m_fChangeDelay =						0f;

	// pay popup
	public GameObject g_ObjCamPopup = null;
	public GameObject g_ObjPopup = null;
	public GameObject[] g_ObjPopupClick = null;
	public GameObject[] g_ObjPopupText = null;
	public GameObject g_ObjPopupSimbol = null;
	public GameObject g_ObjPopupPrice = null;
	public GameObject g_ObjPopupPriceBG = null;
	public GameObject g_ObjGemShop = null;

	public AuiButton g_BtJump = null;
	// jump step move
	// chaPlayer move mode
	private int		m_iHeroStartX;
	/// <summary>
	/// Bonus run: hero start x and finish flag x, whose distance m_fRunTotalLength scales the
	/// progress bar in RunUI.
	/// </summary>
	private int		m_iFlagPosX;
	// chaPlayer run total length
	private float	m_fRunTotalLength;
	// bonus game status bar
	public AuiSprite g_spRunBar = null;
	public GameObject g_ObjRunIco = null;
	// mission Monster
	public static GameObject g_ObjRunFlagEmemy = null;

	// normal, bonus game UI group
	public GameObject[]	g_ObjUI = null; 
	public GameObject[]	g_ObjBonusUI = null;

	/// <summary>
	/// All enemies sorted by x; g_iEnemyVisibleIndex is the cursor up to which they have been
	/// revealed.
	/// </summary>
	private GameObject[] m_EnemyVisibleArray = null;
	private int		g_iEnemyVisibleIndex =				0;
	/// <summary>
	/// Reveal distance for enemies: 1.3 times EnemyInfo.g_fMaxVisualField, or 1500 in the bonus
	/// run.
	/// </summary>
	private float	m_fCurMaxVisualField =				1500f;

	public GameObject g_ObjHelpWindow = null;

	// boundary
	public GameObject m_ObjItroTxtBox = null;
	private IntroTxtBox m_scIntroTxtBox = null;
	private GameObject m_ObjBoss = null;
	/// <summary>
	/// Index of the character the camera follows in ScrollMove; 0 is the player.
	/// </summary>
	private int		CamTarget =							0;

	public AuiSprite m_spCongratulation = null;

	public AlphaAdManager g_scAlphaAdManager = null;

	/// <summary>
	/// Refreshed once a second by GetPlayerTeamActionStatus; drives zoom, camera lead, arrow
	/// buttons and hero auto-move.
	/// </summary>
	private int m_iCurActionFlag;
	private bool m_bInputRight;
	private bool m_bInputLeft;
	private bool m_bBefChangeBt;

	private int m_iInputFlag =					0; //2-> default; 0->Left; 1-> Right;

	public GameObject[]	g_ObjMoveUI = null;

	public bool isTablet = false;

	public GameObject ObjMonsterCam;

	void OnBannerClose(int iPopupIdx)
	{
		// A non-zero index from the ad manager is shown as a message popup without price.
		if (iPopupIdx != 0)
		{
			ShowPopup(true, iPopupIdx, payNone, false, 0);
		}

		// Adding zero re-reads and re-writes the stored counts, which also clamps a negative
		// stored value to 0.
		ResetGem(0);
		ResetGold(0);
	}

	void OnGemShopFreeClick()
	{
		// Closing the gem shop and opening the list ad; timeScale is set back to 1 because the
		// pause menu sets it to 0.
		g_ObjGemShop.gameObject.SetActiveRecursively(false);
		
		g_scAlphaAdManager.ShowListAd(new AlphaAdManager.OnBannerClose(OnBannerClose));

		// Recomputed so button input goes to whichever window is now on top.
		AuiButton.topWindowNum = CheckWindowTopIdx();
		Time.timeScale = 1.0f;
	}
	
	void OnGemShopDisable()
	{
		AuiButton.topWindowNum = CheckWindowTopIdx();
	}

	void CheckSceneLoading()
	{
		// After the first completed load this returns at once, so the loading screen is hidden a
		// single time.
		if(!m_bSceneLoading)
		{
			return;
        }
		
		if(!Application.isLoadingLevel && m_bSceneLoading)
		{
			// The loading screen stays up for PlayerprefManager.timeLoading seconds after loading
			// ends.
			StartCoroutine(SetLoadingVisibleFalse( PlayerprefManager.timeLoading));
		}
		m_bSceneLoading = Application.isLoadingLevel;
        
	}
	
	IEnumerator SetLoadingVisibleFalse(float fTime)
	{
		yield return new WaitForSeconds(fTime);
		PlayerprefManager.SetLoadingVisible( false );
	}

	
	public void AddSkillTimer(int iAdd)
	{
		// Adds cooldown progress to every skill whose button is inactive (cooling); the attack
		// skill is skipped because it refills through SetAtkBtOffset. SetResetTimer re-enables a
		// skill once progress reaches its maximum.
		for(int i = 0; i < g_BtSkill.Length; i++)
		{
			if(i == skillAtk)
			{
				continue;
			}

			if(g_BtSkill[i].gameObject.active)
			{
				continue;
			}

			m_fCurSkillRegenTime[i] += iAdd;
		}
	}

	/// <summary>
	/// Copies the enemy objects, sorts them by x ascending and pushes each 500 units right;
	/// GameStart then hides them all so CheckEnemyVisible can reveal them in order.
	/// </summary>
	private void InitEnemyVisibleArray()
	{
		m_EnemyVisibleArray = new GameObject[ EnemyInfo.m_scEnemy.Length ];

		for(int i = 0; i < EnemyInfo.m_EnemyArray.Length; i++)
		{
			m_EnemyVisibleArray[i] = EnemyInfo.m_EnemyArray[i];
		}

        GameObject TempObj = null;
		  
		// Exchange sort: each slot i is swapped with any later slot holding a smaller x, so slot i
		// ends with the smallest remaining x. Example: x values 300, 100, 200 become 100, 300, 200
		// after i = 0 and 100, 200, 300 after i = 1.
		for(int i = 0; i < m_EnemyVisibleArray.Length - 1; i++)
		{
			for(int j = i; j < m_EnemyVisibleArray.Length; j++)
			{
				if( m_EnemyVisibleArray[i].transform.position.x >
				    m_EnemyVisibleArray[j].transform.position.x)
				{
					TempObj = m_EnemyVisibleArray[i];
					m_EnemyVisibleArray[i] = m_EnemyVisibleArray[j];
					m_EnemyVisibleArray[j] = TempObj;
				}
			}
		}
		
		for(int i = 0; i < m_EnemyVisibleArray.Length; i++)
		{
			m_EnemyVisibleArray[i].transform.position += new Vector3(500f,0f,0f);
		}
	}

	private void InitCoinManagerArray()
	{
		// Sorted by x with the same exchange sort, so CheckCoinPos can advance a single cursor
		// through coins from left to right.
		m_scCoinManager = FindObjectsOfType(typeof(CoinManager)) as CoinManager[];

		CoinManager TempObj = null;
		  
		for(int i = 0; i < m_scCoinManager.Length-1 ; i++)
		{
			for(int j = i; j < m_scCoinManager.Length; j++)
			{
				if( m_scCoinManager[i].transform.position.x > m_scCoinManager[j].transform.position.x)
				{
					TempObj = m_scCoinManager[i];
					m_scCoinManager[i] = m_scCoinManager[j];
					m_scCoinManager[j] = TempObj;
				}
			}
		}

		m_iCoinCheckIdx = 0;
		m_iCoinMaxCount = m_scCoinManager.Length;
	}

	void Awake()
	{
		// Caps rendering at 60 frames per second.
		Application.targetFrameRate = 60;
		thisTrans = transform;

		m_TransEffectCamera = g_ObjEffectCamera.transform;

		string szTexIdx = string.Empty;
	
		szTexIdx = "b";

		// Even split between the default background set (empty suffix) and the alternate set "b";
		// chapter 4 stage 20 and stage 0 below always use the default.
		if ( Random.Range(0, 2) == 0 )
		{
			szTexIdx = string.Empty;
		}
		else
		{
			szTexIdx = "b";
		}

		if(PlayerprefManager.szChapter.Equals("4") && PlayerprefManager.szStage.Equals("20"))
		{
			szTexIdx = string.Empty;
		}

		if(PlayerprefManager.szStage.Equals("0"))
		{
			szTexIdx = string.Empty;
		}

		// Mobile platforms use the multi-touch path in CheckKeyInput; others use the mouse.
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer )
		{
			m_bMobile = true;
		}
		else
		{
			m_bMobile = false;
		}

		PlayerprefManager.SetTimeValues( true );

		m_bGameStart = false;

		if(InGameManager.GameMode == InGameManager.GameModeSurvival)
		{
			// Survival waves use a random chapter 1 to 4 for backgrounds, since the integer Range
			// excludes its upper bound.
			PlayerprefManager.szChapter = Random.Range(1, 5).ToString();
		}

		// CreateBG reads the chapter and suffix for prefab names and SetBG for the material
		// texture, so both must run after the chapter is fixed above.
		CreateBG( szTexIdx );
		SetBG( szTexIdx );

		StartCoroutine(CreateSkillObj());
	}
	
	/// <summary>
	/// Once a second, sets the camera lead from what the team is doing and refreshes the target
	/// when it changes; it stops for good when the hero is tagged Die, after zeroing the lead.
	/// </summary>
	IEnumerator CheckGameStatus()
	{
		while(true)
		{
			yield return new WaitForSeconds(1.0f);

			if(m_gObjCharacter[0].tag.Equals( "Die" ))
			{
				m_fCamPosAddX = 0;
				yield break;
			}
			
			if(m_iCurActionFlag == actionMove)
			{
				m_fCamPosAddX = CharacterInfo.g_iMoveActionCamX;

			}
			else
			{
				m_fCamPosAddX = 0f;
			}
			
			// The bonus run overrides the lead: 150 while moving, 250 otherwise.
			if(InGameManager.BonusGameRun)
			{
				if(m_iCurActionFlag == actionMove)
				{
					m_fCamPosAddX = 150f;
				}
				else
				{
					m_fCamPosAddX = 250f;
				}
			}
			
			if( m_fBefCamPosAddX != m_fCamPosAddX )
			{
				m_fBefCamPosAddX = m_fCamPosAddX;
				
				ScrollMove( 0f );
			}
		}
	}
	
	/// <summary>
	/// Every 5 seconds activates the next character slot, skipping slot 3.
	/// </summary>
	IEnumerator SetVisibleFalse()
	{
		for(int i = 0; i < m_gObjCharacter.Length; i++)
		{
			yield return new WaitForSeconds(5.0f);

			if(i == 3)
			{
				continue;
			}

			m_gObjCharacter[i].gameObject.SetActiveRecursively( true );
		}
	}

	/// <summary>
	/// Reads the saved reward level of one skill, multiplies it by the per-level add value, stores
	/// it in the matching addValue field, then updates either the damage label (heal, ice, earth,
	/// meteor) or the player's attack, defence, critical or max HP. Example: an add value of 5 at
	/// saved level 3 gives a bonus of 15. It also clears g_bLevelUp so XP gains resume.
	/// </summary>
	public static void SetAddSkillLevel(int iAddSkillIndex)
	{
		int iAddValue = 0;
		InGameManager.g_bLevelUp = false;

		switch(iAddSkillIndex)
		{
		case skillHealing:
			// int.Parse throws if the saved value is not a number.
			GameData.g_xLevelReward[skillHealing].iCurAddLevel = int.Parse(PlayerprefManager.GetValue(PlayerprefManager.SkillName[skillHealing]));
			
			iAddValue = GameData.g_xLevelReward[skillHealing].iAddValue * GameData.g_xLevelReward[skillHealing].iCurAddLevel;
			
			InGameManager.addValueHealing = iAddValue;
			
			// Label shows base damage for the current book level plus the bonus.
			InGameManager.txtSkillLv[skillHealing].text = (GameData.g_xSkillList[InGameManager.m_iBookLevel].iHealDamage + InGameManager.addValueHealing).ToString();
			break;
		case skillIcebolt:
			GameData.g_xLevelReward[skillIcebolt].iCurAddLevel = int.Parse(PlayerprefManager.GetValue(PlayerprefManager.SkillName[skillIcebolt]));
			
			iAddValue = GameData.g_xLevelReward[skillIcebolt].iAddValue * GameData.g_xLevelReward[skillIcebolt].iCurAddLevel;
			
			InGameManager.addValueIcebolt = iAddValue;
			
			InGameManager.txtSkillLv[skillIcebolt].text = (GameData.g_xSkillList[InGameManager.m_iBookLevel].iBlizzardDamage + InGameManager.addValueIcebolt).ToString();
			break;
		case skillEarthquake:
			GameData.g_xLevelReward[skillEarthquake].iCurAddLevel = int.Parse(PlayerprefManager.GetValue(PlayerprefManager.SkillName[skillEarthquake]));
			
			iAddValue = GameData.g_xLevelReward[skillEarthquake].iAddValue * GameData.g_xLevelReward[skillEarthquake].iCurAddLevel;
			
			InGameManager.addValueEarthquake = iAddValue;
			
			InGameManager.txtSkillLv[skillEarthquake].text = (GameData.g_xSkillList[InGameManager.m_iBookLevel].iEarthDamage + InGameManager.addValueEarthquake).ToString();
			break;
		case skillMeteor:
			GameData.g_xLevelReward[skillMeteor].iCurAddLevel = int.Parse(PlayerprefManager.GetValue(PlayerprefManager.SkillName[skillMeteor]));
			
			iAddValue = GameData.g_xLevelReward[skillMeteor].iAddValue * GameData.g_xLevelReward[skillMeteor].iCurAddLevel;
			
			InGameManager.addValueMeteor = iAddValue;
			InGameManager.txtSkillLv[skillMeteor].text = (GameData.g_xSkillList[InGameManager.m_iBookLevel].iMeteorDamage + InGameManager.addValueMeteor).ToString();
			break;
		case skillAtk:
			GameData.g_xLevelReward[skillAtk].iCurAddLevel = int.Parse(PlayerprefManager.GetValue(PlayerprefManager.SkillName[skillAtk]));
			
			iAddValue = GameData.g_xLevelReward[skillAtk].iAddValue * GameData.g_xLevelReward[skillAtk].iCurAddLevel;
			
			InGameManager.addValueAtk = iAddValue;

			InGameManager.m_scChaManager[InGameManager.chaPlayer].ResetAtk(InGameManager.addValueAtk);
			break;
		case skillDef:
			GameData.g_xLevelReward[skillDef].iCurAddLevel = int.Parse(PlayerprefManager.GetValue(PlayerprefManager.SkillName[skillDef]));
			iAddValue = GameData.g_xLevelReward[skillDef].iAddValue * GameData.g_xLevelReward[skillDef].iCurAddLevel;
			
			InGameManager.addValueDef = iAddValue;

			InGameManager.m_scChaManager[InGameManager.chaPlayer].ResetDef(InGameManager.addValueDef);
			break;
		case skillCri:
			GameData.g_xLevelReward[skillCri].iCurAddLevel = int.Parse(PlayerprefManager.GetValue(PlayerprefManager.SkillName[skillCri]));
			
			iAddValue = GameData.g_xLevelReward[skillCri].iAddValue * GameData.g_xLevelReward[skillCri].iCurAddLevel;
			
			InGameManager.addValueCri = iAddValue;

			InGameManager.m_scChaManager[InGameManager.chaPlayer].ResetCri(InGameManager.addValueCri);
			break;
		case skillHpMax:
			GameData.g_xLevelReward[skillHpMax].iCurAddLevel = int.Parse(PlayerprefManager.GetValue(PlayerprefManager.SkillName[skillHpMax]));
			
			iAddValue = GameData.g_xLevelReward[skillHpMax].iAddValue * GameData.g_xLevelReward[skillHpMax].iCurAddLevel;
			
			InGameManager.addValueHpMax = iAddValue;
			
			InGameManager.m_scChaManager[InGameManager.chaPlayer].ResetMaxHp(InGameManager.addValueHpMax);
			break;
		}
	}
	
	/// <summary>
	/// Returns true while the battle goes on, which lets InGameCoroutine run the clock; returns
	/// false once an outcome exists or when the enemy count reaches zero, where it decides the
	/// clear.
	/// </summary>
	bool CheckGameClear()
	{
		if(g_bGameOver || g_bGameClear || g_bGameSet)
		{
			return false;
		}
		
		// g_iEnemyCount is recomputed every 3 seconds by CheckRemainMonCount, and zeroed directly
		// when the bonus-run flag is passed.
		if (EnemyInfo.g_iEnemyCount <= 0 )
		{
			// Setting this first keeps later calls, the clock and SetGameOver from acting on the
			// same end.
			g_bGameSet = true;

			HideAd();

			for(int i = 0; i < m_scChaManager.Length; i++)
			{
				if(m_scChaManager[i] == null)
				{
					continue;
				}

				m_scChaManager[i].SetClear();
			}
			
			PlayerprefManager.scSp.SoundPlayOneshot(ConstList.SL_bgm_success, PlayerPrefs.GetFloat("EffectVolume", 0.8f));
			
			// Clearing survival wave 30 shows the congratulation sprite and waits 7 seconds; every
			// other clear waits 3 seconds.
			if(InGameManager.GameMode == InGameManager.GameModeSurvival && PlayerprefManager.szSurvivalWave.Equals("30"))
			{
				StartCoroutine(ShowGameResult(true, 7f));
				m_spCongratulation.gameObject.SetActiveRecursively( true );
			}
			else
			{
				g_AniGameClear.gameObject.SetActiveRecursively( true );
				StartCoroutine(ShowGameResult(true, 3f));
			}

			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Shows the result after fWait seconds; a clear becomes a failure if the hero has died
	/// meanwhile. The level-up board is hidden first so it does not cover the result.
	/// </summary>
	IEnumerator ShowGameResult(bool bClear, float fWait)
	{
		yield return new WaitForSeconds(fWait);

		g_ObjLevelUpBoard.gameObject.SetActiveRecursively(false);
		
		if(m_gObjCharacter[0].tag.Equals("Die"))
		{
			bClear = false;
		}

		if(bClear)
		{
			GameClear();
		}
		else
		{
			GameOver();
		}
	}
	
	/// <summary>
	/// Guarded so repeated calls show the board once; campaign shows the failed board, survival
	/// shows the survival board in its failed state.
	/// </summary>
	void GameOver()
	{
		if(g_bGameOver)
		{
			return;
		}

		// Picks one of two failure sounds: fail1 or the constant after it.
		PlayerprefManager.scSp.SoundPlayOneshot(ConstList.SL_bgm_fail1 + Random.Range(0, 2), PlayerPrefs.GetFloat("EffectVolume", 0.8f));

		if(InGameManager.GameMode == InGameManager.GameModeCampaign)
		{
			g_AniGameOver.gameObject.SetActiveRecursively(false);
			g_ObjFailedBoard.gameObject.SetActiveRecursively(true);
		}
		else
		{
			g_AniGameOver.gameObject.SetActiveRecursively(false);
			SurvivalResult( false );
		}

		g_bGameOver = true;
	}

	/// <summary>
	/// Campaign goes to StageClear, survival to SurvivalResult; the flag is set after, so both
	/// callees still pass their own g_bGameClear guard.
	/// </summary>
	void GameClear()
	{
		if(g_bGameClear)
		{
			return;
		}

		if(InGameManager.GameMode == InGameManager.GameModeCampaign)
		{
			StageClear();
		}
		else
		{
			SurvivalResult( true );

			m_spCongratulation.gameObject.SetActiveRecursively( false );
		}

		g_bGameClear = true;
	}

	/// <summary>
	/// Fills the survival result board. On failure it shows continue cost and current totals and
	/// returns without rewards; on a clear it updates the best record, rates the time into crowns,
	/// and adds gold and gems.
	/// </summary>
	void SurvivalResult(bool bClear)
	{
		if(g_bGameClear)
		{
			return;
		}
	
		g_AniGameClear.gameObject.SetActiveRecursively( false );

		// Played seconds; m_fCurTimeLimite is what is left.
		m_fPlayTime = m_fInitTimeLimite - m_fCurTimeLimite;

		int iPlayTotalTime = (int)m_fPlayTime;
		int iCrownCount = 0;
		int iGoldRate = 100;

		int level = m_iGameLevel;

		if(InGameManager.GameMode == InGameManager.GameModeSurvival)
		{
			level = 3;
		}

		string szCurWave = PlayerprefManager.szSurvivalWave;
		int iAddGoldCount = 0;
		int iAddgoldCountBonus = 0;
		int iAddGemCount = 0;

		int iTimeLimite1Survival = 0;
		int iTimeLimite2Survival = 0;
		int iUserTime = 0;
		int iAddGoldRate3 = 0;
		int iAddGoldRate2 = 0;
		int iAddGoldRate1 = 0;

		// Looks up time thresholds and reward rates for the current wave; if no row matches, all
		// stay 0.
		for(int i = 0; i < GameData.g_xNewBattleTimeSurvival.Length; i++)
		{
			if( GameData.g_xNewBattleTimeSurvival[i].szStage.Equals(szCurWave) )
			{
				iTimeLimite1Survival						= GameData.g_xNewBattleTimeSurvival[i].iTimeLimit3;
				iTimeLimite2Survival						= GameData.g_xNewBattleTimeSurvival[i].iTimeLimit2;

				iAddGoldRate3								= GameData.g_xNewBattleTimeSurvival[i].iRewordRate3;
				iAddGoldRate2								= GameData.g_xNewBattleTimeSurvival[i].iRewordRate2;
				iAddGoldRate1								= GameData.g_xNewBattleTimeSurvival[i].iRewordRate1;
				break;
			}
		}


		iUserTime = (int)m_fCurTimeLimite;
		g_ObjSurvivalBoard.gameObject.SetActiveRecursively(true);
		SurvivalClearBoard scComp = g_ObjSurvivalBoard.GetComponent<SurvivalClearBoard>();

		g_bGameClear = true;
		AuiButton.modalActive = true;

		for(int i = 0; i < m_scChaManager.Length; i++)
		{
			if(m_scChaManager[i] == null)
			{
				continue;
			}

			m_scChaManager[i].SetClear();
		}

		scComp.numWave.numberValue = int.Parse(szCurWave);
		scComp.numWave.Start();

		// Splits played seconds into hours, minutes and seconds. Example: 3725 s gives 1, 2 and 5.
		scComp.ClearTime[0].numberValue = iPlayTotalTime / 60 / 60;
		scComp.ClearTime[1].numberValue = (iPlayTotalTime / 60) % 60;
		scComp.ClearTime[2].numberValue = iPlayTotalTime % 60;
		
		scComp.ClearTime[0].Start();
		scComp.ClearTime[1].Start();
		scComp.ClearTime[2].Start();

		scComp.numKills.numberValue = InGameManager.m_iSurvivalTotalKills;
		scComp.numKills.Start();

		// Accumulated across waves and written as the record play time below.
		PlayerprefManager.fSurvivalTimer += m_fPlayTime;

		if( !bClear )
		{
			scComp.continueGem.numberValue = PlayerprefManager.survivalContinueGem;
			scComp.continueGem.Start();

			scComp.SetFailedBoard();
			
			scComp.totalAddGold.numberValue = int.Parse(PlayerprefManager.GetValue("GoldCount"));
			scComp.totalAddGem.numberValue = int.Parse(PlayerprefManager.GetValue("GemCount"));
			
			scComp.totalAddGold.Start();
			scComp.totalAddGem.Start();

			scComp.Title.SetFrame( 0 );
			
			scComp.SuvivalClearBtNextStage.gameObject.SetActiveRecursively( false );
			scComp.SuvivalAllClear.gameObject.SetActiveRecursively( true );
			scComp.SuvivalAllClear.isVisible = false;
			return;
		}


		// update survival campagin record
		if(int.Parse(PlayerprefManager.GetValue("SurvivalWave")) <= int.Parse(PlayerprefManager.szSurvivalWave))
		{
			PlayerprefManager.SetValue("SurvivalWave", PlayerprefManager.szSurvivalWave);

			if(int.Parse(PlayerprefManager.GetValue("SurvivalTotalKills")) < InGameManager.m_iSurvivalTotalKills)
			{
				PlayerprefManager.SetValue("SurvivalTotalKills", InGameManager.m_iSurvivalTotalKills.ToString());
				PlayerprefManager.SetValue("SurvivalPlayTime", ((int)PlayerprefManager.fSurvivalTimer).ToString());
			}
			else if(int.Parse(PlayerprefManager.GetValue("SurvivalTotalKills")) == InGameManager.m_iSurvivalTotalKills &&
			        int.Parse(PlayerprefManager.GetValue("SurvivalPlayTime")) > (int)PlayerprefManager.fSurvivalTimer)
			{
				PlayerprefManager.SetValue("SurvivalPlayTime", ((int)PlayerprefManager.fSurvivalTimer).ToString());
			}
		}

		scComp.Title.SetFrame( 1 );
		
		scComp.SuvivalFailedContinue.gameObject.SetActiveRecursively( false );


		// When no next wave exists the next-stage and give-up buttons are hidden and the all-clear
		// element shown.
		if( !PlayerprefManager.CheckNextWave() )
		{
			scComp.SuvivalClearBtNextStage.gameObject.SetActiveRecursively( false );
			scComp.SuvivalAllClear.gameObject.SetActiveRecursively( true );
			scComp.SuvivalClearGiveUp.gameObject.SetActiveRecursively( false );
			scComp.SuvivalAllClear.isVisible = true;
		}
		else
		{
			scComp.SuvivalAllClear.gameObject.SetActiveRecursively( false );
			scComp.SuvivalAllClear.isVisible = false;
		}

		scComp.continueGem.visible = false;

		// Stored best wave is capped at 30.
		if(int.Parse(PlayerprefManager.GetValue("SurvivalWave")) > 30 )
		{
			PlayerprefManager.SetValue("SurvivalWave", "30");
		}

		// Rating uses seconds left: at least the 3-crown threshold earns 3 crowns and rate 3, at
		// least the 2-crown threshold earns 2, anything else 1. Example: thresholds 120 and 60
		// with 90 s left give 2 crowns.
		if( iUserTime >= iTimeLimite1Survival )
		{
			iCrownCount = 3;
			iGoldRate = iAddGoldRate3;
		}
		else if( iUserTime >= iTimeLimite2Survival )
		{
			iCrownCount = 2;
			iGoldRate = iAddGoldRate2;
		}
		else
		{
			iCrownCount = 1;
			iGoldRate = iAddGoldRate1;
		}

		for(int i = 0; i < scComp.ObjCrown.Length; i++)
		{
			if(i < iCrownCount)
			{
				scComp.ObjCrown[i].gameObject.active = true;
			}
			else
			{
				scComp.ObjCrown[i].gameObject.active = false;
			}
		}

		// No break here, so if several rows match, the last one wins.
		for(int i = 0; i < GameData.g_xStageRewardSurvival.Length; i++)
		{
			if(szCurWave.Equals(GameData.g_xStageRewardSurvival[i].szStage))
			{
				iAddGoldCount =			GameData.g_xStageRewardSurvival[i].iGoldReward;
				iAddgoldCountBonus =		GameData.g_xStageRewardSurvival[i].iGoldBonus;
				iAddGemCount =			GameData.g_xStageRewardSurvival[i].iGemBonus;
			}
		}

		// Base gold scaled by the crown rate, then the flat bonus is added and both totals saved.
		int iResultClearGold = GetAddValueResult(iAddGoldCount, iGoldRate);

		scComp.clearGold.numberValue = GetAddValueResult(iAddGoldCount, iGoldRate);
		scComp.clearGold.Start();

		scComp.bonusGold.numberValue = iAddgoldCountBonus;
		scComp.bonusGold.Start();

		int iClearGold = iResultClearGold + iAddgoldCountBonus;

		ResetGold( iClearGold );
		ResetGem( iAddGemCount );

		scComp.totalAddGold.numberValue = int.Parse(PlayerprefManager.GetValue("GoldCount"));
		scComp.totalAddGem.numberValue = int.Parse(PlayerprefManager.GetValue("GemCount"));

		scComp.totalAddGold.Start();
		scComp.totalAddGem.Start();
	}

	// check single rating star, gold, gem
	void StageClear()
	{
		if(g_bGameClear)
		{
			return;
		}
	
		g_AniGameClear.gameObject.SetActiveRecursively( false );

		// Same time and crown logic as SurvivalResult, with thresholds from
		// GameData.g_xNewBattleTime keyed by chapter_stage.
		m_fPlayTime = m_fInitTimeLimite - m_fCurTimeLimite;

		int iPlayTotalTime = (int)m_fPlayTime;
		int iCrownCount = 0;
		int iGoldRate = 100;

		int level = m_iGameLevel;

		if(InGameManager.GameMode == InGameManager.GameModeSurvival)
		{
			level = 3;
		}

		string szCurChapter = PlayerprefManager.szChapter;
		string szCurStage = PlayerprefManager.szStage;
		// Reward rows are keyed by chapter-stage with a dash, time rows by chapter_stage with an
		// underscore.
		string szCurLevel = szCurChapter + "-" + szCurStage;
		int iAddGoldCount = 0;
		int iAddgoldCountBonus = 0;
		int iAddGemCount = 0;

		int iTimeLimite1 = 0;
		int iTimeLimite2 = 0;
		int iTimeLimite3 = 0;

		int iUserTime = 0;
		int iAddGoldRate3 = 0;
		int iAddGoldRate2 = 0;
		int iAddGoldRate1 = 0;

		string thisStageName = szCurChapter + "_" + szCurStage;

		for(int i = 0; i < GameData.g_xNewBattleTime.Length; i++)
		{
			if(GameData.g_xNewBattleTime[i].szStage.Equals(thisStageName))
			{
				iTimeLimite1				= GameData.g_xNewBattleTime[i].iTimeLimit3;
				iTimeLimite2				= GameData.g_xNewBattleTime[i].iTimeLimit2;

				iAddGoldRate3				= GameData.g_xNewBattleTime[i].iRewordRate3;
				iAddGoldRate2				= GameData.g_xNewBattleTime[i].iRewordRate2;
				iAddGoldRate1				= GameData.g_xNewBattleTime[i].iRewordRate1;
				break;
			}
		}

		iUserTime = (int)m_fCurTimeLimite;

		// Stores difficulty plus one; Start reads it back and caps it at 3, so each clear raises
		// the next play's difficulty. Example: clearing at level 1 stores 2.
		PlayerprefManager.SetValue("Clear" + PlayerprefManager.szChapter + "_" + PlayerprefManager.szStage, (level+1).ToString());


		g_ObjClearBoard.gameObject.SetActiveRecursively(true);
		ClearBoard scComp = g_ObjClearBoard.GetComponent<ClearBoard>();

		g_bGameClear = true;
		AuiButton.modalActive = true;

		for(int i = 0; i < m_scChaManager.Length; i++)
		{
			if(m_scChaManager[i] == null)
			{
				continue;
			}

			m_scChaManager[i].SetClear();
		}

		scComp.ChapterNum.SetFrame( int.Parse( szCurChapter ) );
		scComp.StageNum.numberValue = int.Parse( szCurStage );
		scComp.StageNum.Start();

		if( iUserTime >= iTimeLimite1 )
		{
			iCrownCount = 3;
			iGoldRate = iAddGoldRate3;
		}
		else if( iUserTime >= iTimeLimite2 )
		{
			iCrownCount = 2;
			iGoldRate = iAddGoldRate2;
		}
		else
		{
			iCrownCount = 1;
			iGoldRate = iAddGoldRate1;
		}

		scComp.ClearGoldAddRate.visible = false;
		// 1 -> star flaw, 0 -> empty
		for(int i = 0; i < scComp.Crown.Length; i++)
		{
			if(i < iCrownCount)
			{
				scComp.Crown[i].SetFrame( 1 );
			}
			else
			{
				scComp.Crown[i].SetFrame( 0 );
			}
		}

		// Difficulty 0..3 selects the frame; below 3 the next level frame and XP-up symbol are
		// shown, at 3 the next frame stays 3.
		scComp.ClearLevel.SetFrame( level );
		
		if(level < 3)
		{
			scComp.NextLevel.SetFrame( level + 1 );
			scComp.SimbolXpUp.visible = true;
		}
		else
		{
			scComp.NextLevel.SetFrame( 3 );
			scComp.SimbolXpUp.visible = false;
		}
	
		// Stars lit equal the difficulty just cleared, so level 0 lights none.
		for(int i = 0; i < scComp.Star.Length; i++)
		{
			if(i < level)
			{
				scComp.Star[i].SetFrame( 1 );
			}
			else
			{
				scComp.Star[i].SetFrame( 0 );
			}
		}

		for(int i = 0; i < GameData.g_xStageReward.Length; i++)
		{
			if(szCurLevel.Equals(GameData.g_xStageReward[i].szStage))
			{
				// Reward arrays are indexed by difficulty, so they need an entry for each level
				// 0..3.
				iAddGoldCount =			GameData.g_xStageReward[i].iGoldReward[level];
				iAddgoldCountBonus =		GameData.g_xStageReward[i].iGoldBonus[level];
				iAddGemCount =			GameData.g_xStageReward[i].iGemReward[level];
			}
		}

		int iResultClearGold = GetAddValueResult(iAddGoldCount, iGoldRate);

		scComp.ClearGold.numberValue = GetAddValueResult(iAddGoldCount, iGoldRate);
		scComp.ClearGold.Start();

		scComp.ClearGoldBonus.numberValue = iAddgoldCountBonus;
		scComp.ClearGoldBonus.Start();

		int iClearGold = iResultClearGold + iAddgoldCountBonus;

		ResetGold( iClearGold );
		ResetGem( iAddGemCount );

		scComp.ClearTime[0].numberValue = iPlayTotalTime / 60 / 60;
		scComp.ClearTime[1].numberValue = (iPlayTotalTime / 60) % 60;
		scComp.ClearTime[2].numberValue = iPlayTotalTime % 60;
		
		scComp.ClearTime[0].Start();
		scComp.ClearTime[1].Start();
		scComp.ClearTime[2].Start();
	}

	// apply a percent rate to a value
	int GetAddValueResult(int iOri, int iRate)
	{
		float fOri = iOri;
		float fRate = iRate;

		fRate *= 0.01f;
		fOri *= fRate;

		return (int)fOri;
	}
	
	/// <summary>
	/// Returns the full time for the current campaign stage or survival wave from the battle time
	/// tables, or 300 seconds when no row matches.
	/// </summary>
	int GetTimeLimite()
	{
		int iTimeLimite = 0;
		int iDefaultLimite = 300;;

		string szChapter = PlayerprefManager.szChapter;
		string szStage = PlayerprefManager.szStage;
		string szSurvivalWave = PlayerprefManager.szSurvivalWave;
		string szThisStageName = string.Empty;

		if(InGameManager.GameMode == InGameManager.GameModeCampaign)
		{
			szThisStageName = szChapter + "_" + szStage;

			for(int i = 0; i < GameData.g_xNewBattleTime.Length; i++)
			{
				if(GameData.g_xNewBattleTime[i].szStage.Equals(szThisStageName))
				{
					iDefaultLimite = GameData.g_xNewBattleTime[i].iFullTime;
					break;
				}
			}
		}
		else
		{
			szThisStageName = szSurvivalWave;

			for(int i = 0; i < GameData.g_xNewBattleTimeSurvival.Length; i++)
			{
				if(GameData.g_xNewBattleTimeSurvival[i].szStage.Equals(szThisStageName))
				{
					iDefaultLimite = GameData.g_xNewBattleTimeSurvival[i].iFullTime;
					break;
				}
			}
		}

		return iDefaultLimite;
	}

	/// <summary>
	/// Runs once: resets flags, loads difficulty and skill bonuses, sets music, time limit and
	/// characters, spawns enemies, waits one frame, then wires UI and starts the coroutines that
	/// lead to GameStart.
	/// </summary>
	IEnumerator Start()
	{
		AuiButton.topWindowNum = 0;
		
		g_bWaveClear = false;
		g_bGameClear = false;
		g_bGameOver = false;
		g_bGameSet = false;

		int iStageNum = int.Parse(PlayerprefManager.szStage);
		float fMusicVolume = PlayerPrefs.GetFloat("MusicVolume", 0.8f);

		// Difficulty for this stage saved by StageClear; 4 and above are capped at 3.
		m_iGameLevel = int.Parse( PlayerprefManager.GetValue( "Clear" + PlayerprefManager.szChapter + "_" + PlayerprefManager.szStage ) );

		if (m_iGameLevel >= 4)
		{
			m_iGameLevel = 3;
		}

		PlayerprefManager.SetValue("GameLevel", m_iGameLevel.ToString());

		txtSkillLv = new TextMesh[4];

		txtSkillLv[0] = GameObject.Find("txtSkillLvHeal").GetComponent<TextMesh>();
		txtSkillLv[1] = GameObject.Find("txtSkillLvIce").GetComponent<TextMesh>();
		txtSkillLv[2] = GameObject.Find("txtSkillLvEarth").GetComponent<TextMesh>();
		txtSkillLv[3] = GameObject.Find("txtSkillLvMeteor").GetComponent<TextMesh>();

		// Every label starts with the ready material.
		for(int i = 0; i < txtSkillLv.Length; i++)
		{
			txtSkillLv[i].renderer.material = matSkill[1];
		}

		g_AniAtkEf.gameObject.SetActiveRecursively(false);

		PlayerprefManager.InGamePause( false );
		ScreenSize.ConvertGUISize();
		PlayerprefManager.Init();
		GameData.Init();

		// Music: every fifth stage except 0 is a boss map, stages 3, 8, 13 and 18 use the running
		// track, others a random battle track; stage 0 of the campaign switches to battle3 below.
		if( iStageNum % 5 == 0 && iStageNum != 0 )
		{
			PlayerprefManager.scSp.SoundPlayerPlay(ConstList.SL_bgm_bossmap, fMusicVolume, true);
		}
		else if( iStageNum == 3 || iStageNum == 8 || iStageNum == 13 || iStageNum == 18 )
		{
			PlayerprefManager.scSp.SoundPlayerPlay(ConstList.SL_bgm_Running, fMusicVolume, true);
		}
		else
		{
			PlayerprefManager.scSp.SoundPlayerPlay(Random.Range(ConstList.SL_bgm_battle1, ConstList.SL_bgm_battle5 + 1), fMusicVolume, true);
		}
		
		if(iStageNum == 0 && InGameManager.GameMode == InGameManager.GameModeCampaign)
		{
			PlayerprefManager.scSp.SoundPlayerPlay(ConstList.SL_bgm_battle3, fMusicVolume, true);
			m_ObjItroTxtBox.gameObject.SetActiveRecursively(false);
			m_scIntroTxtBox = m_ObjItroTxtBox.GetComponent<IntroTxtBox>();
			g_ObjHelpWindow.gameObject.SetActiveRecursively(true);
			g_ObjHelpWindow.gameObject.active = true;
			// Hides the help window once the enemy named EnemyKind_39 exists in the scene.
			StartCoroutine(IntroEvent());
		}

		// One extra second so the first tick, which subtracts before drawing, shows the full time.
		// Example: 180 becomes 181.0 and reads 3:00 after the first second.
		m_fInitTimeLimite = GetTimeLimite() + 1.0f;
		m_fCurTimeLimite = GetTimeLimite() + 1.0f;

		
		m_iBookLevel = PlayerprefManager.GetCharLevel( chaBook );
		m_iBookLevel -= 1;

		if(m_iBookLevel < 0)
		{
			m_iBookLevel = 0;
		}

		// Allocated before CharacterDefaultSetup runs; the loop below reads an entry for every
		// slot flagged in CharacterInfo.g_bExist.
		m_gObjCharacter = new GameObject[5];
		m_scChaManager = new CharacterManager[5];
		m_fResetTimer = new float[5];	

		CharacterInfo.CharacterDefaultSetup();

		m_fStartPlayerPosX = CharacterInfo.g_fPlayerStartX;

		// Right edge for the followed character: (80 - 1) * 1440 - 150 = 113610.
		m_iCamRightLimite = (m_iCurStagePieceCount - 1) * 1440 - 150;

		for(int i = 0; i < m_gObjCharacter.Length; i++)
		{
			if(!CharacterInfo.g_bExist[i])
			{
				continue;
			}

			m_scChaManager[i] = m_gObjCharacter[i].GetComponent<CharacterManager>();
		}

		int iActiveCharCount = 0;

		for ( int i = 0; i < m_gObjCharacter.Length; i++ )
		{
			if(i == chaPlayer)
			{
				continue;
			}

			m_fResetTimer[i] = 0f;

			if(CharacterInfo.g_bExist[i])
			{
				iActiveCharCount ++;
				// Existing companions get consecutive icon positions; revive icons sit in front (z
				// -10) of their off images.
				g_ObjCharResetImg[i].transform.position = new Vector3( m_fCharResetImgGab[iActiveCharCount], 600f, -10f );
				g_ObjCharResetImgOff[i].transform.position = new Vector3( m_fCharResetImgGab[iActiveCharCount], 600f, 0f );
				g_ObjCharResetImg[i].gameObject.SetActiveRecursively( true );
				g_ObjCharResetImgOff[i].gameObject.SetActiveRecursively( true );
			}
			else
			{
				g_ObjCharResetImg[i].gameObject.SetActiveRecursively( false );
				g_ObjCharResetImgOff[i].gameObject.SetActiveRecursively( false );
			}
		}

		// Slot 0's image is cropped to a quarter per companion. Example: 3 companions give width
		// 0.75.
		g_ObjCharResetImg[0].GetComponent<AuiSprite>().crop = 
			new Rect(	0f,
				     	0f,
				     	iActiveCharCount * 0.25f,
				     	1f );
		g_ObjCharResetImg[0].GetComponent<AuiSprite>().SetFrame( 0 );

		for(int i = 0; i < GameData.g_xLevelReward.Length; i++)
		{
			SetAddSkillLevel( i );
		}

		for(int i = 0; i < g_ObjSkillRegen.Length; i++)
		{
			if(g_ObjSkillRegen[i] == null)
			{
				continue;
			}

			g_ObjSkillRegen[i].gameObject.SetActiveRecursively( false );
		}

		EnemyInfo.CreateEnemy();
		EnemyInfo.SetEnemyPosition();

		// Waits one frame after enemies are created before touching scene objects.
		yield return 1;

		if(PlayerprefManager.szStage.Equals("0") && GameObject.Find("BtPause"))
		{
			GameObject.Find("BtPause").SetActiveRecursively( false );
		}
		
		if(InGameManager.BonusGameRun)
		{
			int iExistCount = 0;

			for(int i = 1; i < m_gObjCharacter.Length; i++)
			{
				if(m_gObjCharacter[i] == null)
				{
					continue;
				}

				iExistCount ++;
			}

			// Bonus run: flag target 500 past the enemy flag, and companions pushed past the
			// finish by run length + 300 + 100 per companion so they wait ahead of the hero.
			m_iFlagPosX = EnemyInfo.g_iFlagPosX + 500;

			m_iHeroStartX = (int)m_scChaManager[0].transform.position.x;

			m_fRunTotalLength = GetLengthX( m_iFlagPosX, m_iHeroStartX );

			for(int i = 0; i < m_gObjCharacter.Length; i++)
			{
				if(m_gObjCharacter[i] == null)
				{
					continue;
				}

				if(i != chaPlayer)
				{
					m_gObjCharacter[i].transform.position += new Vector3(m_fRunTotalLength + 300 + iExistCount * 100, 0f, 0f);
				}
			}
		}

		StartCoroutine(SetMsgFlag());
		StartCoroutine(GameStart());
		StartCoroutine(StartAniTrue());
		StartCoroutine(CheckGameStatus());

		g_BtJump.onButtonClick = new AuiButton.OnButtonClick( OnBonusGameClick );

		for(int i = 0; i < g_ObjPopupClick.Length; i++)
		{
			g_ObjPopupClick[i].GetComponent<AuiButton>().onButtonClick = new AuiButton.OnButtonClick( OnPopupClick );
			g_ObjPopupClick[i].GetComponent<AuiButton>().uiCamera = g_ObjCamPopup.camera;
		}

		for(int i = 0; i < m_gObjAuiBt.Length; i++)
		{
			m_gObjAuiBt[i].GetComponent<AuiButton>().onButtonClick = new AuiButton.OnButtonClick( OnInGameClick );
			// The same handler is bound to both press and release.
			m_gObjAuiBt[i].GetComponent<AuiButton>().onButtonClickUp = new AuiButton.OnButtonClickUp( OnInGameClick );
		}

		for(int i = 0; i < g_BtSkill.Length; i++)
		{
			// Cooldown overlays start hidden; they appear when a skill is used.
			g_SpSkill[i].gameObject.SetActiveRecursively( false );
		}
		
		// Cooldown maximums are the mana costs at the current book level.
		m_fMaxSkillRegenTime[0] = GameData.g_xSkillList[InGameManager.m_iBookLevel].iHealMp;
		m_fMaxSkillRegenTime[1] = GameData.g_xSkillList[InGameManager.m_iBookLevel].iBlizzardMp;
		m_fMaxSkillRegenTime[2] = GameData.g_xSkillList[InGameManager.m_iBookLevel].iEarthMp;
		m_fMaxSkillRegenTime[3] = GameData.g_xSkillList[InGameManager.m_iBookLevel].iMeteorMp;

		// Matches the starting lead so CheckGameStatus only calls ScrollMove after a real change.
		m_fBefCamPosAddX = m_fCamPosAddX;

		m_ObjStartAni = Instantiate(Resources.Load("ui_ani/start/prefep/feb_ui_start"), g_ObjCamUI.transform.position + new Vector3(0,0,550), Quaternion.Euler(0, 180, 0)) as GameObject;
		m_ObjStartAni.transform.localScale = new Vector3(40, 40, 1);
		m_ObjStartAni.gameObject.SetActiveRecursively( false );

		SetHeroXp(true);

		// The player starts on the physical weapon, and only its icon is shown.
		m_scChaManager[InGameManager.chaPlayer].ChangeWeapon( atkKindPhysical );
		m_icurWeaponIdx = atkKindPhysical;

		for(int i = 0; i < g_SpChangeWeapon.Length; i++)
		{
			if(i == m_icurWeaponIdx)
			{
				g_SpChangeWeapon[i].isVisible = true;
			}
			else
			{
				g_SpChangeWeapon[i].isVisible = false;
			}

			g_SpChangeWeapon[i].SetFrame( 0 );
		}

		// Either the normal UI group or the bonus-run group is hidden, depending on the mode.
		if(InGameManager.BonusGameRun)
		{
			for(int i = 0; i < g_ObjUI.Length; i++)
			{
				g_ObjUI[i].gameObject.SetActiveRecursively( false );
			}
		}
		else
		{
			for(int i = 0; i < g_ObjBonusUI.Length; i++)
			{
				g_ObjBonusUI[i].gameObject.SetActiveRecursively( false );
			}
		}

		m_fCurMaxVisualField = EnemyInfo.g_fMaxVisualField * 1.3f;

		if(BonusGameRun)
		{
			m_fCurMaxVisualField = 1500;
		}

		StartCoroutine(CheckRemainMonCount());

		g_ObjGemShop.GetComponent<GemShopManager>().onFreeClick = new GemShopManager.OnFreeClick( OnGemShopFreeClick );
		g_ObjGemShop.GetComponent<GemShopManager>().onDisable = new GemShopManager.OnDisable( OnGemShopDisable );

		// Must be set before GameStart's loops call CheckEnemyVisible, which reads it.
		tankerTrans = m_gObjCharacter[chaSword].transform;
		ObjMonsterCam.GetComponent<CameraMonster>().SetInit( thisTrans, 0.5f );

		ShowAd();
	}

	public void ShowAd()
	{
	}
	
	public void HideAd()
	{
		StoreLib.HideAd();
	}

	/// <summary>
	/// Jump button of the bonus run; ignored before the game starts.
	/// </summary>
	void OnBonusGameClick(AuiButton sender)
	{
		if(!m_bGameStart)
		{
			return;
		}
		
		m_scChaManager[chaPlayer].SetJump(650f);
	}

	/// <summary>
	/// Plays the start animation, hides it 0.1 s after the clip ends, and shows the stage or wave
	/// number between 0.9 s and 1.8 s.
	/// </summary>
	void StartAniVisible(bool bVisible)
	{
		if(bVisible)
		{
			m_ObjStartAni.gameObject.SetActiveRecursively( bVisible );
			
			m_ObjStartAni.transform.FindChild("msh_ui_start").GetComponent<Animation>().Play();
			
			StartCoroutine(StartAniFalse( m_ObjStartAni.transform.FindChild("msh_ui_start").GetComponent<Animation>().clip.length + 0.1f) );
			StartCoroutine(StartNumTrue(0.9f));
			StartCoroutine(StartNumFalse(1.8f));
		}
	}

	/// <summary>
	/// Campaign shows chapter frame, stage number and bar; survival shows the wave image and
	/// number, placed further right.
	/// </summary>
	IEnumerator StartNumTrue(float fWait)
	{

		yield return new WaitForSeconds(fWait);

		if(InGameManager.GameMode == InGameManager.GameModeCampaign)
		{
			g_ObjStartChapterNum.GetComponent<AuiSprite>().SetFrame( int.Parse(PlayerprefManager.szChapter) );
			g_ObjStartStageNum.SetActive(true);
			g_ObjStartStageNum.GetComponent<AuiSpriteNumber>().numberValue = int.Parse(PlayerprefManager.szStage);
			g_ObjStartStageNum.GetComponent<AuiSpriteNumber>().Start();
			g_ObjStartNumBar.gameObject.SetActiveRecursively( true );
			g_ObjStartWaveImg.gameObject.SetActiveRecursively( false );
			g_ObjStartStageNum.transform.position = new Vector3(50f, 485f, 0);
		}
		else
		{
			g_ObjStartStageNum.GetComponent<AuiSpriteNumber>().numberValue = int.Parse(PlayerprefManager.szSurvivalWave);
			g_ObjStartStageNum.GetComponent<AuiSpriteNumber>().Start();
			g_ObjStartWaveImg.gameObject.SetActiveRecursively( true );
			g_ObjStartStageNum.transform.position = new Vector3(90f, 485f, 0);
		}
	}

	IEnumerator StartNumFalse(float fWait)
	{
		yield return new WaitForSeconds(fWait);
		
		g_ObjStartChapterNum.gameObject.SetActiveRecursively( false );
		g_ObjStartStageNum.gameObject.SetActiveRecursively( false );
		g_ObjStartNumBar.gameObject.SetActiveRecursively( false );
		g_ObjStartWaveImg.gameObject.SetActiveRecursively( false );
	}
	
	IEnumerator StartAniFalse(float fWait)
	{
		yield return new WaitForSeconds(fWait);
		
		m_ObjStartAni.gameObject.SetActiveRecursively( false );
	}


	/// <summary>
	/// Creates the ice, earth and meteor effects with a DamageInfo hitbox each (kind 3, 100 by 100,
	/// damage 50, meteor 500 tall), marks ice and earth, then after one frame untags and hides them
	/// until SkillActive uses them.
	/// </summary>
	IEnumerator CreateSkillObj()
	{
		int i = 0;
		g_ObjSkill = new GameObject[3];

		DamageInfo scDam = null;

		g_ObjSkill[0] = Instantiate(Resources.Load("skill_effect/icebolt/prefep/feb_icebolt"), new Vector3(0f, 0f, 0f),Quaternion.Euler(0, 180, 0)) as GameObject;
		g_ObjSkill[1] = Instantiate(Resources.Load("skill_effect/earthquake/prefep/feb_earthquake"), new Vector3(0f, 0f, 0f),Quaternion.Euler(0, 180, 0)) as GameObject;
		g_ObjSkill[2] = Instantiate(Resources.Load("skill_effect/meteor/prefep/feb_meteor"), new Vector3(0f, 0f, 0f),Quaternion.Euler(0, 180, 0)) as GameObject;

		for ( i = 0; i < g_ObjSkill.Length; i++ )
		{
			g_ObjSkill[i].transform.localScale = new Vector3(5f, 5f, 5f);
			g_ObjSkill[i].AddComponent<DamageInfo>();
			scDam = g_ObjSkill[i].GetComponent<DamageInfo>();
			scDam.iKind = 3;
			scDam.iWidth = 100;
			scDam.iHeight = 100;
			scDam.iDamage = 50;
			scDam.bSkill = true;

			if(i == 0)
			{
				scDam.bIce = true;
			}
			else
			{
				scDam.bIce = false;
			}
			
			if(i == 1)
			{
				scDam.bEarth = true;
			}
			else
			{
				scDam.bEarth = false;
			}
			
			if(i == 2)
			{
				scDam.iHeight = 500;
			}
		}

		g_fSkillActiveTime = new float[3];
		g_fSkillActiveTime[0] = 1.0f;
		g_fSkillActiveTime[1] = 0.3f;
		g_fSkillActiveTime[2] = 1.0f;

		yield return 1;

		SetTag( 0, "Untagged" );
		SetTag( 1, "Untagged" );
		SetTag( 2, "Untagged" );

		g_ObjSkill[0].gameObject.SetActiveRecursively( false );
		g_ObjSkill[1].gameObject.SetActiveRecursively( false );
		g_ObjSkill[2].gameObject.SetActiveRecursively( false );
	}

	/// <summary>
	/// Casts one area skill; the index is decremented first, so skillIcebolt (1), skillEarthquake
	/// (2) and skillMeteor (3) map to effects 0, 1 and 2. A cast while the effect is still active
	/// is ignored.
	/// </summary>
	void SkillActive(int iIndex, Vector3 vPos, int iDamage)
	{
		iIndex --;

		if ( iIndex >= g_ObjSkill.Length )
		{
			return;
		}

		if(g_ObjSkill[iIndex].gameObject.active)
		{
			return;
		}
		
		float fWait = g_ObjSkill[iIndex].GetComponent<Animation>().animation.clip.length;

		// The damage is written to the object name and to DamageInfo before activation.
		g_ObjSkill[iIndex].name = iDamage.ToString();
		g_ObjSkill[iIndex].GetComponent<DamageInfo>().iDamage = iDamage;
		g_ObjSkill[iIndex].transform.position = vPos;
		g_ObjSkill[iIndex].gameObject.SetActiveRecursively( true );
		g_ObjSkill[iIndex].GetComponent<Animation>().Play();

		// The hitbox turns on after the per-skill delay and everything is untagged and hidden when
		// the clip ends.
		StartCoroutine(ActiveSkillCollider( iIndex, g_fSkillActiveTime[iIndex]));
		StartCoroutine(SkillVisibleFalse( iIndex, fWait ));
	}

	IEnumerator ActiveSkillCollider(int iIndex, float fWait)
	{
		yield return new WaitForSeconds(fWait);
		SetTag( iIndex, "PlayerCollider" );
	}

	IEnumerator SkillVisibleFalse(int iIndex, float fWait)
	{
		yield return new WaitForSeconds(fWait);
		
		SetTag( iIndex, "Untagged" );

		g_ObjSkill[iIndex].gameObject.SetActiveRecursively( false );
	}

	// set skill tag
	void SetTag(int iIndex, string tag)
	{
		if(iIndex < 0 || iIndex >= g_ObjSkill.Length)
		{
			return;
		}

		if(g_ObjSkill[iIndex] == null)
		{
			return;
		}

		Transform[] ObjTransArray = null;
		
		g_ObjSkill[iIndex].tag = tag;
		ObjTransArray = g_ObjSkill[iIndex].transform.GetComponentsInChildren<Transform>();
		
		for (int i = 0; i < ObjTransArray.Length; i++)
		{
			if(iIndex == 0)
			{
				if(ObjTransArray[i].name.Equals("msh_icebolt19") || 
					ObjTransArray[i].name.Equals("msh_icebolt6") ||
						ObjTransArray[i].name.Equals("msh_icebolt3") )
				{
					ObjTransArray[i].tag = tag;
				}
			}
			else
			{
				ObjTransArray[i].tag = tag;
			}
		}
	}
	
	/// <summary>
	/// Picks a random enemy tagged Enemy within 400 units horizontally of the player and returns
	/// its center x at height 140; with none in range, a point 300 to 399 units ahead of the
	/// player.
	/// </summary>
	Vector3 GetTargetPos()
	{
		int i;
		int iEnemyNumsXRange	= 0;

		GameObject[] scEnemies;
		GameObject[] scEnemiesRange;

		scEnemies = GameObject.FindGameObjectsWithTag("Enemy");
		scEnemiesRange = new GameObject[scEnemies.Length];

		int ScAddValue = 0;
	
		
		for (i = 0; i < scEnemies.Length; i++)
		{
			if(GetLengthX( scEnemies[i].transform.position.x, m_gObjCharacter[chaPlayer].transform.position.x ) < 400)
			{
				scEnemiesRange[ScAddValue] = scEnemies[i];
				iEnemyNumsXRange++;
				ScAddValue++;
			}
		}

		if (iEnemyNumsXRange == 0)
		{
			return new Vector3(m_gObjCharacter[chaPlayer].transform.position.x + Random.Range(300, 400), 140f, 0f);
		}

		int iRandomIdx = Random.Range( 0, iEnemyNumsXRange );
		
		Vector3 vTemp = scEnemiesRange[iRandomIdx].GetComponent<EnemyManager>().g_gObjCenter.transform.position;

		return new Vector3( vTemp.x, 140f, 0f );
	}

	/// <summary>
	/// Every second the team counts as attacking if any existing character reports actionAttack,
	/// otherwise moving.
	/// </summary>
	IEnumerator GetPlayerTeamActionStatus()
	{
		while(true)
		{
			yield return new WaitForSeconds(1f);

			m_iCurActionFlag = actionMove;

			for(int i = 0; i < m_gObjCharacter.Length; i++)
			{
				if(m_scChaManager[i] == null)
				{
					continue;
				}

				if(m_scChaManager[i].m_iActionFlag == actionAttack)
				{
					m_iCurActionFlag = actionAttack;
				}
			}
		}
	}

	IEnumerator StartAniTrue()
	{
		yield return new WaitForSeconds(1.0f);
		StartAniVisible(true);
	}

	/// <summary>
	/// Three seconds after Start: flips AI on for companions, tags all characters Player, resets
	/// enemy positions, starts collision and coin tracking, caches touch rectangles, starts the
	/// game loops and hides all enemies for gradual reveal.
	/// </summary>
	IEnumerator GameStart()
	{
		yield return new WaitForSeconds(3f);

		int i;

		for(i = 0; i < m_gObjCharacter.Length; i++)
		{
			if(!CharacterInfo.g_bExist[i])
			{
				continue;
			}

			if(i != chaPlayer)
			{
				// This flips the flag rather than setting it, so it assumes companions start with
				// AI off.
				m_scChaManager[i].m_bAImode = !m_scChaManager[i].m_bAImode;
			}

			m_scChaManager[i].SetVisibleEffect("None");
		}

		for(i = 0; i < m_gObjCharacter.Length; i++)
		{
			if(m_gObjCharacter[i])
			{
				m_gObjCharacter[i].tag = "Player";
			}
		}
		
		for(i = 0; i < EnemyInfo.m_EnemyArray.Length; i++)
		{
			if(EnemyInfo.m_EnemyArray[i].GetComponent<EnemyManager>())
			{
				EnemyInfo.m_EnemyArray[i].GetComponent<EnemyManager>().SetInitPos();
			}
			
			EnemyInfo.m_scEnemy[i].SetInitPos();
		}

		ColliderManager.Init();
		InitCoinManagerArray();

		m_bGameStart = true;

		// Touch rectangles are cached as screen points here, so they match the screen layout at
		// game start.
		for(i = 0; i < m_vIconLT.Length; i++)
		{
			m_vIconLT[i] = g_ObjCamUI.WorldToScreenPoint(new Vector3(transIconPosLT[i].position.x, transIconPosLT[i].position.y, 0f));
			m_vIconRB[i] = g_ObjCamUI.WorldToScreenPoint(new Vector3(transIconPosRB[i].position.x, transIconPosRB[i].position.y, 0f));
		}

		StartCoroutine("GetPlayerTeamActionStatus");

		if(InGameManager.BonusGameRun)
		{
			// The clock and revive loop ticks every 0.2 s in the bonus run and every second
			// otherwise; the interval is also the amount subtracted per tick. Started by name, so
			// it can be stopped by name.
			StartCoroutine("InGameCoroutine", 0.2f);
		}
		else
		{
			StartCoroutine("InGameCoroutine", 1f);
		}

		StartCoroutine("InGameCoroutine2");
		StartCoroutine("InGameCoroutine3");

		Destroy(g_ObjEnemyMesh);

		StartCoroutine(ColliderManager.CheckCollision());

		m_SpBtLeft = g_ObjBtLeft.GetComponent<AuiSprite>();
		m_SpBtRight = g_ObjBtRight.GetComponent<AuiSprite>();
		m_SpBtCenter = g_ObjBtCenter.GetComponent<AuiSprite>();

		PlayerprefManager.scSp.SoundPlayOneshot(ConstList.SL_ingameStart, PlayerPrefs.GetFloat("EffectVolume", 0.8f));

		InitEnemyVisibleArray();

		for(i = 0; i < m_EnemyVisibleArray.Length; i++)
		{
			m_EnemyVisibleArray[i].gameObject.SetActiveRecursively( false );
		}
	}

	/// <summary>
	/// Reveals enemies from the cursor onward while each is within the reveal distance of the sword
	/// character or the camera; since the array is sorted by x, it stops at the first one out of
	/// range.
	/// </summary>
	void CheckEnemyVisible()
	{
		for(int i = g_iEnemyVisibleIndex; i < m_EnemyVisibleArray.Length; i++)
		{
			if(GetLengthX(m_EnemyVisibleArray[i].transform.position.x, tankerTrans.position.x) < m_fCurMaxVisualField || 
			   GetLengthX(m_EnemyVisibleArray[i].transform.position.x, thisTrans.position.x) < m_fCurMaxVisualField)
			{
				m_EnemyVisibleArray[i].gameObject.SetActiveRecursively( true );
				g_iEnemyVisibleIndex = (i+1);
			}
			else
			{
				break;
			}
		}
	}

	/// <summary>
	/// Per tick: fills revive icons of fallen companions and revives them when their time passes,
	/// shows cooldown fill for cooling skills and re-enables them when full, and runs the attack
	/// skill's short refill effect. Nothing runs once any outcome flag is set.
	/// </summary>
	void SetResetTimer(float fDelta)
	{
		if(g_bGameClear || g_bGameOver || g_bWaveClear || g_bGameSet)
		{
			return;
		}

		float fResult = 0.0f;
		float fTimer = fDelta;

		// reset chaPlayer
		for(int i = 1; i < m_gObjCharacter.Length; i++)
		{
			if(!CharacterInfo.g_bExist[i])
			{
				continue;
			}
			
			if(!m_gObjCharacter[i].tag.Equals("Die"))
			{
				continue;
			}

			m_fResetTimer[i] += fTimer;
			// Fraction of the revive wait used for the icon height. Example: the archer slot waits
			// 22 s, so after 11 s the crop is 0.5.
			fResult = m_fResetTimer[i] / characterResetTime[i];

			g_ObjCharResetImg[i].GetComponent<AuiSprite>().crop = 
				new Rect(	0f,
			     	0f,
			     	1f,
			     	fResult );
			g_ObjCharResetImg[i].GetComponent<AuiSprite>().SetFrame( 0 );

			if(m_fResetTimer[i] > characterResetTime[i])
			{
				m_scChaManager[i].CharacterReset();
				m_fResetTimer[i] = 0;
			}
		}

		for(int i = 0; i < g_BtSkill.Length; i++)
		{
			if(i == skillAtk)
			{
				continue;
			}

			if(g_BtSkill[i].gameObject.active)
			{
				continue;
			}

			// Fill fraction of the cooldown. Example: progress 15 of 30 crops to 0.5; at 30 the
			// button comes back and progress resets.
			fResult =  m_fCurSkillRegenTime[i] / m_fMaxSkillRegenTime[i];
			
			g_SpSkill[i].crop = 
				new Rect(	0f,
			     	0f,
			     	1f,
			     	fResult );
			g_SpSkill[i].SetFrame( 0 );

			if(m_fCurSkillRegenTime[i] >= m_fMaxSkillRegenTime[i])
			{
				g_SpSkill[i].gameObject.SetActiveRecursively( false );
				g_BtSkill[i].gameObject.active = true;
				m_fCurSkillRegenTime[i] = 0;
				txtSkillLv[i].renderer.material = matSkill[1];
			}
		}

		for(int i = 0; i < g_ObjSkillRegen.Length; i++)
		{
			if(g_ObjSkillRegen[i] == null)
			{
				continue;
			}

			if(m_fSkillRegenEndEfTime[i] > 0f)
			{
				m_fSkillRegenEndEfTime[i] -= fTimer;

				if(i == skillAtk)
				{
					// Spins the attack refill effect 1800 degrees per second, about 540 degrees
					// over its 0.3 s.
					g_ObjSkillRegen[i].transform.Rotate(0f, 0f, 1800f * fTimer);
				}

				if(m_fSkillRegenEndEfTime[i] <= 0f)
				{
					g_ObjSkillRegen[i].gameObject.SetActiveRecursively( false );
					g_BtSkill[skillAtk].gameObject.active = true;
					g_SpSkill[skillAtk].gameObject.SetActiveRecursively( false );
					m_fSkillRegenEndEfTime[i] = 0f;
				}
			}
		}
	}

	/// <summary>
	/// Shows the attack cooldown fill at the given fraction; at 1 or more it starts the 0.3 s
	/// refill effect, after which SetResetTimer re-enables the attack button. Ignored while that
	/// effect is running.
	/// </summary>
	public void SetAtkBtOffset(float fRate)
	{
		if(g_ObjSkillRegen[skillAtk].gameObject.active)
		{
			return;
		}

		g_SpSkill[skillAtk].GetComponent<AuiSprite>().crop = 
			new Rect(	0f,
		     	0f,
		     	1f,
		     	fRate );
		g_SpSkill[skillAtk].GetComponent<AuiSprite>().SetFrame( 0 );

		if(fRate >= 1)
		{
			g_ObjSkillRegen[skillAtk].gameObject.SetActiveRecursively( true );
			m_fSkillRegenEndEfTime[skillAtk] = 0.3f;
		}
	}

	/// <summary>
	/// Sets the camera target from the followed character and shifts the three background layers by
	/// 0.3, 0.6 and 0.9 of fMoveX; nothing changes while the character is at -1200 or left of it,
	/// or past the right limit.
	/// </summary>
	public void ScrollMove(float fMoveX)
	{
		if(m_gObjCharacter[CamTarget].transform.position.x > -1200f)
		{
			if(m_gObjCharacter[CamTarget].transform.position.x < m_iCamRightLimite)
			{
				m_vCamTargetPos = new Vector3(m_gObjCharacter[CamTarget].transform.position.x + m_fStartPlayerPosX + m_fCamPosAddX, thisTrans.position.y , thisTrans.position.z);

				m_gObjMoveBG[1].transform.position += new Vector3(fMoveX * 0.3f, 0f, 0f);
				m_gObjMoveBG[2].transform.position += new Vector3(fMoveX * 0.6f, 0f, 0f);
				m_gObjMoveBG[0].transform.position += new Vector3(fMoveX * 0.9f, 0f, 0f);
			}
		}
	}

	void OnApplicationPause()
	{
		SetPause();
	}

	/// <summary>
	/// Handles a skill press by index: plays its sound, casts it, disables its button (which starts
	/// its cooldown) and plays the UI effect, hidden 0.15 s before its clip ends; labels switch to
	/// the cooling material.
	/// </summary>
	void OnInGameSkillClick(int sender)
	{
		float fEffectVolume = PlayerPrefs.GetFloat("EffectVolume", 1.0f);

		if(sender == skillMeteor)
		{
			PlayerprefManager.scSp.SoundPlayOneshot(ConstList.SL_skill_meteor, fEffectVolume);
			SkillActive(skillMeteor, GetTargetPos(), GameData.g_xSkillList[m_iBookLevel].iMeteorDamage + InGameManager.addValueMeteor);
			g_BtSkill[skillMeteor].active = false;
			g_AniMeteorEf.gameObject.SetActiveRecursively( true );
			g_AniMeteorEf.Play();
			StartCoroutine(ObjVisibleFalse(g_AniMeteorEf.gameObject, g_AniMeteorEf.clip.length - 0.15f));

		   	txtSkillLv[skillMeteor].renderer.material = matSkill[0];
		}

		if(sender == skillIcebolt)
		{
			PlayerprefManager.scSp.SoundPlayOneshot(ConstList.SL_skill_blizzard, fEffectVolume);
			SkillActive(skillIcebolt, GetTargetPos(), GameData.g_xSkillList[m_iBookLevel].iBlizzardDamage + InGameManager.addValueIcebolt);
			
			g_BtSkill[skillIcebolt].active = false;
			g_AniIceBoltEf.gameObject.SetActiveRecursively( true );
			g_AniIceBoltEf.Play();
			StartCoroutine(ObjVisibleFalse(g_AniIceBoltEf.gameObject, g_AniIceBoltEf.clip.length - 0.15f));
			
			txtSkillLv[skillIcebolt].renderer.material = matSkill[0];
		}

		if(sender == skillEarthquake)
		{
			PlayerprefManager.scSp.SoundPlayOneshot(ConstList.SL_skill_earth, fEffectVolume);
			SkillActive(skillEarthquake, GetTargetPos(), GameData.g_xSkillList[m_iBookLevel].iEarthDamage + InGameManager.addValueEarthquake);
			g_BtSkill[skillEarthquake].active = false;
			g_AniEarthEf.gameObject.SetActiveRecursively( true );
			g_AniEarthEf.Play();
			StartCoroutine(ObjVisibleFalse(g_AniEarthEf.gameObject, g_AniEarthEf.clip.length - 0.15f));

			txtSkillLv[skillEarthquake].renderer.material = matSkill[0];
		}

		if(sender == skillHealing )
		{
			PlayerprefManager.scSp.SoundPlayOneshot(ConstList.SL_skill_heal, fEffectVolume);
			
			g_BtSkill[skillHealing].active = false;
			
			for(int i = 0; i < m_scChaManager.Length; i++)
			{
				if(m_scChaManager[i] != null)
				{
					m_scChaManager[i].ActiveHeal(GameData.g_xSkillList[m_iBookLevel].iHealDamage + InGameManager.addValueHealing);
				}
			}

			g_AniHealEf.gameObject.SetActiveRecursively( true );
			g_AniHealEf.Play();
			StartCoroutine(ObjVisibleFalse(g_AniHealEf.gameObject, g_AniHealEf.clip.length - 0.15f));

			txtSkillLv[skillHealing].renderer.material = matSkill[0];
		}

		if(sender == skillAtk)
		{
			g_AniAtkEf.gameObject.SetActiveRecursively( true );
			g_AniAtkEf.Play();

			StartCoroutine(ObjVisibleFalse(g_AniAtkEf.gameObject, g_AniAtkEf.clip.length - 0.55f));

			bool bDelay = false;

			// HeroMove reports whether the attack was used; only then does the attack button go
			// into cooldown.
			bDelay = m_scChaManager[chaPlayer].HeroMove(commAtk, false);

			if(bDelay)
			{
				g_BtSkill[skillAtk].active = false;
				g_SpSkill[skillAtk].gameObject.SetActiveRecursively( true );
			}
		}
	}

	IEnumerator ObjVisibleTrue(GameObject Obj, float fWait)
	{
		yield return new WaitForSeconds(fWait);

		Obj.SetActiveRecursively( true );
	}

	IEnumerator ObjVisibleFalse(GameObject Obj, float fWait)
	{
		yield return new WaitForSeconds(fWait);

		Obj.SetActiveRecursively( false );
	}

	void OnInGameClick(AuiButton sender)
	{
		if(sender.name.Equals("BtPause"))
		{
			SetPause();
		}
	}

	/// <summary>
	/// Opens the in-game menu, passes this manager to OptionManager, blocks other buttons and
	/// freezes time with timeScale 0.
	/// </summary>
	void SetPause()
	{
		g_ObjMenu.gameObject.SetActiveRecursively( true );
		g_ObjMenu.transform.root.gameObject.active = true;
		g_ObjMenu.transform.root.GetComponent<OptionManager>().SetBtOption();
		g_ObjMenu.transform.root.GetComponent<OptionManager>().inGameManager = this;

		AuiButton.modalActive = true;
		Time.timeScale = 0;

		HideAd();
	}

	void ChangeWeaponClick(AuiButton sender)
	{
		return ;
	}

	void InGameAuiBtClickUp(AuiButton sender)
	{
		PlayerprefManager.LoadScene("_InGame0");
		sender.gameObject.SetActiveRecursively( false );
	}

	/// <summary>
	/// Absolute horizontal distance between two x values; ReturnfloatLength computes the same.
	/// </summary>
	float GetLengthX(float fp, float ft)
	{
		if( fp > ft )
		{
			return fp - ft;
		}
		else
		{
			return ft - fp;
		}
	}
	
	/// <summary>
	/// Moves the camera toward the target x by distance times deltaTime per frame, so it slows as
	/// it closes and stops within 5 units. Example: 100 units away at 60 fps moves about 1.67
	/// units.
	/// </summary>
	void CamMove()
	{

		float fLength = GetLengthX(thisTrans.position.x, m_vCamTargetPos.x);

		if(fLength < 5)
		{
			return;
		}

		Vector3 Direction = Vector3.Normalize( new Vector3(m_vCamTargetPos.x, 0, 0) 
											- new Vector3(thisTrans.position.x, 0, 0) );
		
		thisTrans.Translate(Direction * Time.deltaTime * fLength);
	}
	
	IEnumerator SetMsgFlag()
	{
		while(true)
		{
			yield return new WaitForSeconds(0.8f);
			
			// Every 0.8 s picks a random index 0 to 3 shared by all CharacterManager instances.
			CharacterManager.MsgCharIdx = Random.Range(0, 4);
		}
	}

	/// <summary>
	/// Checks one coin per call, in x order, and moves to the next when the current coin's CheckPos
	/// reports true; skipped in the bonus run.
	/// </summary>
	void CheckCoinPos()
	{
		if(InGameManager.BonusGameRun)
		{
			return;
		}

		if(m_iCoinCheckIdx >= m_iCoinMaxCount)
		{
			return;
		}

		if(m_scCoinManager[m_iCoinCheckIdx].CheckPos())
		{
			m_iCoinCheckIdx ++;
		}
	}

	/// <summary>
	/// Counts the clock down by fDelta, ends the game when the whole seconds reach 0, and draws
	/// minutes plus two second digits. Example: 125 s shows 2 and digits 0 and 5.
	/// </summary>
	void SetTimeLimite(float fDelta)
	{
		if(g_bGameClear || g_bGameOver || g_bGameSet)
		{
			return;
		}

		int iTotal = 0;
		int mm = 0;
		int ss = 0;

		m_fCurTimeLimite -= fDelta;

		if(m_fCurTimeLimite <= 0.0f)
		{
			m_fCurTimeLimite = 0.0f;
		}

		iTotal = (int)m_fCurTimeLimite;

		if(iTotal == 0)
		{
			m_fCurTimeLimite = 0f;
			SetGameOver();
		}

		mm = iTotal / 60;

		Limite_m.numberValue = mm;
		Limite_m.Start();

		ss = iTotal - mm * 60;

		Limite_s.SetFrame( ss / 10 );
		Limite_s2.SetFrame( ss % 10 );
	}

	void ShowCharacterMsg(bool bVisible)
	{
		for(int i = 0; i < m_scChaManager.Length; i++)
		{
			if(m_scChaManager[i] != null)
			{
				m_scChaManager[i].ChaMsgVisible( bVisible );
			}
		}
	}

	/// <summary>
	/// Bonus run progress: distance run over total length, clamped to 0..1, crops the bar and
	/// places the icon between x -170 and 420.
	/// </summary>
	void RunUI()
	{
		if(!InGameManager.BonusGameRun)
		{
			return;
		}

		float fper = 0f;
		int iAddValue = (int)GetLengthX( m_iHeroStartX , m_scChaManager[chaPlayer].transform.position.x);

		fper = iAddValue / m_fRunTotalLength;

		if(fper < 0f)
		{
			fper  = 0f;
		}

		if (fper > 1f)
		{
			fper = 1f;
		}

		g_spRunBar.crop =
			new Rect(
				0f,	0f,
				fper,
				1f );
		g_spRunBar.SetFrame(0);

		g_ObjRunIco.transform.position = new Vector3(-170 + fper * 590, 75, 0);
	}


	void InGameTimer()
	{
		float fDeltaTime = Time.deltaTime;

		if(m_fChangeDelay > 0)
		{
			m_fChangeDelay -= fDeltaTime;

			if(m_fChangeDelay <= 0f)
			{
				m_fChangeDelay = 0f;
			}
		}
	}

	/// <summary>
	/// Every 3 seconds recounts enemies still tagged Enemy; CheckGameClear ends the battle when
	/// this reaches zero.
	/// </summary>
	IEnumerator CheckRemainMonCount()
	{
		while(true)
		{
			yield return new WaitForSeconds(3.0f);

			EnemyInfo.g_iEnemyCount = 0;

			for(int i = 0; i < m_EnemyVisibleArray.Length; i++)
			{
				if(m_EnemyVisibleArray[i] == null)
				{
					continue;
				}

				if(m_EnemyVisibleArray[i].tag.Equals("Enemy"))
				{
					EnemyInfo.g_iEnemyCount++;
				}
			}
		}
	}

	IEnumerator IntroEvent()
	{
		while(true)
		{
			yield return new WaitForSeconds(0.3f);

			if(GameObject.Find("EnemyKind_39"))
			{
				g_ObjHelpWindow.gameObject.SetActiveRecursively(false);
			}
		}
	}

	/// <summary>
	/// Runs the clock only while CheckGameClear says the battle continues, and the revive and
	/// cooldown timers on every tick.
	/// </summary>
	IEnumerator InGameCoroutine(float fDelta)
	{
		while(true)
		{
			yield return new WaitForSeconds(fDelta);
			
			if(CheckGameClear())
			{
				SetTimeLimite( fDelta );
			}
			
			SetResetTimer( fDelta );
		}
	}

	IEnumerator InGameCoroutine2()
	{
		while(true)
		{
			yield return new WaitForSeconds(0.3f);

			CheckEnemyVisible();

			// Normal mode shows the left and right arrows only while attacking, and character
			// messages only while moving.
			if(!InGameManager.BonusGameRun)
			{
				if(m_iCurActionFlag == actionMove)
				{
					g_ObjBtLeft.gameObject.SetActiveRecursively( false );
					g_ObjBtRight.gameObject.SetActiveRecursively( false );
					// character msg visible
					ShowCharacterMsg(true);
				}
				else
				{
					g_ObjBtLeft.gameObject.SetActiveRecursively( true );
					g_ObjBtRight.gameObject.SetActiveRecursively( true );
					ShowCharacterMsg(false);
				}
			}
			else
			{
				g_ObjBtLeft.gameObject.SetActiveRecursively( false );
				g_ObjBtRight.gameObject.SetActiveRecursively( false );
				ShowCharacterMsg(false);
				
				// Bonus run ends when the hero is past the flag and below height 381: the flag
				// enemy is hidden and the count zeroed, so CheckGameClear clears the stage.
				if( m_gObjCharacter[chaPlayer].transform.position.x > m_iFlagPosX )
				{
					if(m_gObjCharacter[chaPlayer].transform.position.y < 381f)
					{
						if(InGameManager.g_ObjRunFlagEmemy != null)
						{
							InGameManager.g_ObjRunFlagEmemy.gameObject.SetActiveRecursively( false );
							EnemyInfo.g_iEnemyCount = 0;
						}
					}
				}
			}
		}
	}

	IEnumerator InGameCoroutine3()
	{
		while(true)
		{
			yield return new WaitForSeconds(0.05f);
			
			CheckCoinPos();
		}
	}

	/// <summary>
	/// Before game start only scene loading and camera easing run; afterwards zoom, hero auto-move,
	/// input and run UI are updated every frame.
	/// </summary>
	void Update () 
	{
		CheckSceneLoading();

		CamMove();

		if(!m_bGameStart)
		{
			return ;
		}

		// Zooms out toward about 458 while attacking and back to 320 while moving.
		if ( m_iCurActionFlag == actionAttack && camera.orthographicSize < 458)
		{
			ResetCamScale(g_fZoomSpeed * Time.deltaTime);
		}
		if ( m_iCurActionFlag == actionMove && camera.orthographicSize > 320)
		{
			ResetCamScale(g_fZoomSpeed * -1.0f * Time.deltaTime);
		}

		if(!InGameManager.BonusGameRun)
		{
			if(m_iCurActionFlag == actionMove)
			{
				// The hero walks right on its own while the team is moving; in the bonus run it
				// always runs right.
				m_scChaManager[chaPlayer].HeroMove( commRight, false );
			}
		}
		else
		{
			m_scChaManager[chaPlayer].HeroMove( commRight, true );
		}
		
		// Keeps the effect camera aligned with this camera.
		m_TransEffectCamera.position = thisTrans.position;

		CheckKeyInput();
		
		RunUI();
	}
	
	/// <summary>
	/// Changes the zoom clamped to 320..640 and raises the camera so the ground stays in view: y =
	/// 320 + (size - 320) * 0.57, using the size before the clamp. Example: size 458 gives y about
	/// 398.7.
	/// </summary>
	void ResetCamScale(float fAddValue)
	{
		camera.orthographicSize += fAddValue;
		g_ObjEffectCamera.camera.orthographicSize = camera.orthographicSize;

		float fCamSize = camera.orthographicSize;

		if(camera.orthographicSize > 640)
		{
			camera.orthographicSize = 640;
		}
		
		if(camera.orthographicSize < 320)
		{
			camera.orthographicSize = 320;
		}
		
		float fCamAddY = (fCamSize - 320) * 0.57f;
		
		
		
		thisTrans.position = new Vector3(thisTrans.position.x,
			320 + fCamAddY,
			thisTrans.position.z);
	}
	
	IEnumerator ShowIntroTxt(int TxtIdx, float fShowTime, float fWait)
	{
		yield return new WaitForSeconds(fWait);

		m_scIntroTxtBox.iTxtIndex = TxtIdx;
		m_scIntroTxtBox.fLimiteTimer = fShowTime;
		m_scIntroTxtBox.gameObject.SetActiveRecursively(true);
	}
	
	IEnumerator LoadIntroOut(float fWait)
	{
		yield return new WaitForSeconds(fWait);
		Application.LoadLevel("_IntroOut");
	}

	/// <summary>
	/// Ends the battle as a loss: kills every living character, then either plays the tutorial
	/// ending (stage 0 campaign) or shows time-out or game-over art after 2 s and the result after
	/// 5 s. Runs once per battle.
	/// </summary>
	public void SetGameOver()
	{
		if(g_bGameSet)
		{
			return ;
		}

		g_bGameSet = true;
		HideAd();
		for(int i = 0; i < m_gObjCharacter.Length; i++)
		{
			if(m_scChaManager[i] == null)
			{
				continue;
			}

			if(!m_gObjCharacter[i].tag.Equals("Die"))
			{
				m_scChaManager[i].SetDie();
			}	
		}

		// Tutorial: two intro texts above the enemy named EnemyKind_39 at 0.5 s and 4 s, then the
		// _IntroOut scene at 7.5 s; if that enemy is not found, nothing further is shown.
		if(PlayerprefManager.szStage.Equals("0") && InGameManager.GameMode == InGameManager.GameModeCampaign)
		{
			if(m_ObjBoss == null)
			{
				m_ObjBoss = GameObject.Find("EnemyKind_39");
			}

			if(m_ObjBoss == null)
			{
				return;
			}

			PlayerprefManager.scSp.SoundPlayOneshot(ConstList.SL_intro_ment_D, PlayerPrefs.GetFloat("EffectVolume", 0.8f));

			m_ObjItroTxtBox.transform.position = m_ObjBoss.GetComponent<EnemyManager>().g_gObjCenter.transform.position;
			m_ObjItroTxtBox.transform.position += new Vector3(0, 150, 0);
			
			StartCoroutine(ShowIntroTxt( Msg.introDie1, 3.0f, 0.5f));
			StartCoroutine(ShowIntroTxt( Msg.introDie2, 3.0f, 4.0f));
			StartCoroutine(LoadIntroOut(7.5f));
		}
		else
		{
			// The clock sets the time to exactly 0 before calling here, which selects the time-out
			// image.
			if(m_fCurTimeLimite == 0f)
			{
				StartCoroutine(ObjVisibleTrue(g_ObjTimeOut.gameObject, 2.0f));
			}
			else
			{
				StartCoroutine(ObjVisibleTrue(g_AniGameOver.gameObject, 2.0f));
			}

			StartCoroutine(ShowGameResult(false, 5));
		}
	}

	void SetBG(string szTexIdx)
	{
		// Chapter 1 uses texture index 0; lower values are clamped to 0. Only material 0 is
		// changed.
		int iChapterIdx = int.Parse( PlayerprefManager.szChapter ) - 1;
		
		if(iChapterIdx < 0)
		{
			iChapterIdx = 0;
		}
		
		if(szTexIdx.Equals(string.Empty))
		{
			g_matBG[chaPlayer].mainTexture = g_TexBG0[iChapterIdx];
		}
		else
		{
			g_matBG[chaPlayer].mainTexture = g_TexBG1[iChapterIdx];
		}
	}

	/// <summary>
	/// Builds m_iCurStagePieceCount + 1 tiles, 1440 wide, starting at x -50000: per tile a block
	/// and two parallax layers under the three layer roots, plus an unparented far layer. The roots
	/// are then set to their final depths.
	/// </summary>
	void CreateBG(string szTexIdx)
	{
		GameObject Temp;

		int i;
		int iChapterIdx = int.Parse( PlayerprefManager.szChapter ) - 1;

		float fStartX;
		float fWidth = 1440f;

		m_gObjMoveBG[0].transform.position = new Vector3(0f, 320f, 0f);
		m_gObjMoveBG[1].transform.position = new Vector3(0f, 320f, 0f);
		m_gObjMoveBG[2].transform.position = new Vector3(0f, 320f, 0f);

		for(i = 0; i <= m_iCurStagePieceCount; i++)
		{
			fStartX = -50000f;
			Temp = Instantiate(Resources.Load("_Prefab/Public/BgBlock0"), new Vector3(fStartX + 1440 * i, 320f, 0f), Quaternion.identity) as GameObject;
			Temp.transform.parent = m_gObjMoveBG[0].transform;
			Temp.name = iChapterIdx.ToString();

			// Prefab names combine the chapter number, the optional "b" suffix and the layer
			// number.
			Temp = Instantiate(Resources.Load("_Prefab/BG/BG" + int.Parse( PlayerprefManager.szChapter ).ToString() + szTexIdx + "_4"), 
			                   new Vector3(fStartX + fWidth * i, 138f, 2000f), 
			                   Quaternion.Euler(270f, 180f, 0f)) as GameObject;
			Temp.transform.localScale = new Vector3(100f, 1f, 110f);
			
			Temp = Instantiate(Resources.Load("_Prefab/BG/BG" + int.Parse( PlayerprefManager.szChapter ).ToString() + szTexIdx + "_3"), 
			                   new Vector3(fStartX + fWidth * i, 0f, 0f), 
			                   Quaternion.Euler(270f, 180f, 0f)) as GameObject;
			Temp.transform.parent = m_gObjMoveBG[1].transform;
			Temp.transform.localPosition = new Vector3(Temp.transform.localPosition.x, -282f, Temp.transform.localPosition.z);
			Temp.transform.localScale = new Vector3(100f, 1f, 100f);
			
			Temp = Instantiate(Resources.Load("_Prefab/BG/BG" + int.Parse( PlayerprefManager.szChapter ).ToString() + szTexIdx + "_2"), 
			                   new Vector3(fStartX + fWidth * i, 0f, 0f), 
			                   Quaternion.Euler(270f, 180f, 0f)) as GameObject;
			Temp.transform.parent = m_gObjMoveBG[2].transform;
			Temp.transform.localPosition = new Vector3(Temp.transform.localPosition.x, -282f, Temp.transform.localPosition.z);
			Temp.transform.localScale = new Vector3(100f, 1f, 100f);
		}

		m_gObjMoveBG[0].transform.position = new Vector3(0f, (400), 3000 + 0);
		m_gObjMoveBG[1].transform.position = new Vector3(0f, (400), 2980 + 0);
		m_gObjMoveBG[2].transform.position = new Vector3(0f, (400), 2990 + 0);
	}

	/// <summary>
	/// Cycles the weapon physical, fire, ice, physical, shows only the matching icon and tells the
	/// player; ignored in the bonus run.
	/// </summary>
	void ResetWeapon()
	{
		if(InGameManager.BonusGameRun)
		{
			return;
		}

		if ( m_icurWeaponIdx == 2 )
		{
			m_icurWeaponIdx = 0;
		}
		else if ( m_icurWeaponIdx == 0 )
		{
			m_icurWeaponIdx = 1;
		}
		else if ( m_icurWeaponIdx == 1 )
		{
			m_icurWeaponIdx = 2;
		}

		for(int i = 0; i < g_SpChangeWeapon.Length; i++)
		{
			if(i == m_icurWeaponIdx)
			{
				g_SpChangeWeapon[i].isVisible = true;
			}
			else
			{
				g_SpChangeWeapon[i].isVisible = false;
			}

			g_SpChangeWeapon[i].SetFrame( 0 );
		}
		
		Debug.Log(m_icurWeaponIdx);
		
		m_scChaManager[chaPlayer].ChangeWeapon( m_icurWeaponIdx );
	}
	
	/// <summary>
	/// On release: if the finger or mouse lifted inside the weapon icon (rectangle 7) the weapon
	/// changes, otherwise the icon's pressed frame is reset. An index of -1 means the mouse.
	/// </summary>
	void CheckKeyInputUp(int iIndex)
	{
		
		if(InGameManager.BonusGameRun)
		{
			return ;
		}
		
		if(AuiButton.modalActive)
		{
			return ;
		}
		
		if(iIndex < 0)
		{
			if(PosInTouch(7, Input.mousePosition))
			{
				ResetWeapon();
			}
			return ;
		}

		if(PosInTouch(7, m_Touch[iIndex].position))
		{
			ResetWeapon();
		}
		else
		{
			g_SpChangeWeapon[m_icurWeaponIdx].SetFrame( 0 );
		}
	}

	/// <summary>
	/// Mobile: rebuilds pressed state per finger each frame, acts on pressed fingers and handles
	/// releases through m_bBefMouseDown; with no arrow held the center UI goes neutral. Desktop:
	/// the left button acts while held and handles release on button up. All input is ignored while
	/// a modal window is up.
	/// </summary>
	void CheckKeyInput()
	{
		int i;
		
		if(AuiButton.modalActive)
		{
			return ;
		}
		
		if(m_bMobile)
		{
			m_bInputLeft = false;
			m_bInputRight = false;

			// Clearing first means a finger absent this frame counts as released.
			for(i = 0; i < maxMultitouchCount; i++)
			{
				m_bMouseDown[i] = false;
			}

			foreach (Touch touch in Input.touches)
			{
				if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
				{
					if(touch.fingerId < maxMultitouchCount)
					{
						m_bMouseDown[touch.fingerId] = false;
					}
				}
				else
				{
					if(touch.fingerId < maxMultitouchCount)
					{
						m_bMouseDown[touch.fingerId] = true;
						m_bBefMouseDown[touch.fingerId] = true;
						m_Touch[touch.fingerId] = touch;
					}
				}
			}
			
			for(i = 0; i < maxMultitouchCount; i++)
			{
				if(m_bMouseDown[i])
				{
					InputAction( true, m_Touch[i].position );
				}
				else if(m_bBefMouseDown[i])
				{
					m_bBefMouseDown[i] = false;
					CheckKeyInputUp(i);
				}
			}
			
			if(!m_bInputLeft && !m_bInputRight)
			{
				InputAction( false );
			}
		}
		else
		{
			if (Input.GetMouseButton(0))
			{
				InputAction( true, Input.mousePosition );
			}
			
			if (Input.GetMouseButtonUp(0))
			{
				InputAction( false );
				CheckKeyInputUp(-1);
			}
		}
	}
	
	IEnumerator InputLeftFalse()
	{
		yield return new WaitForSeconds(1.4f);
		m_bInputLeft = false;
	}
	
	IEnumerator InputRightFalse()
	{
		yield return new WaitForSeconds(1.4f);
		m_bInputRight = false;
	}

	/// <summary>
	/// Release: shows the neutral center UI and clears both arrow flags.
	/// </summary>
	void InputAction(bool bDown)
	{
		if(bDown)
		{
			return ;
		}
		
		SetCenterUI( 2 );

		m_bInputLeft = false;
		m_bInputRight = false;
	}
	
	Vector3[] m_vIconLT = new Vector3[8];
	Vector3[] m_vIconRB = new Vector3[8];
	
	public Transform[] transIconPosLT = new Transform[8];
	public Transform[] transIconPosRB = new Transform[8];
	
	/// <summary>
	/// Tests a screen point against cached rectangle iArrayIdx: 0 left, 1 right, 2 meteor, 3 earth,
	/// 4 ice, 5 heal, 6 attack, 7 weapon. Screen y grows upward, so the LT corner gives the top and
	/// RB the bottom.
	/// </summary>
	bool PosInTouch(int iArrayIdx, Vector3 vMousePos)
	{
		if( vMousePos.x < m_vIconLT[iArrayIdx].x )
		{
			return false;
		}
		if( vMousePos.x > m_vIconRB[iArrayIdx].x )
		{
			return false;
		}
		
		if( vMousePos.y < m_vIconRB[iArrayIdx].y )
		{
			return false;
		}
		if( vMousePos.y > m_vIconLT[iArrayIdx].y )
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Pressed point: while attacking, an arrow moves the hero unless the opposite arrow is already
	/// held; any ready skill under the point is cast; the weapon icon shows its pressed frame.
	/// </summary>
	void InputAction(bool bDown, Vector3 vDownPos)
	{
		if(InGameManager.BonusGameRun)
		{
			return ;
		}
		
		if(!bDown)
		{
			return ;
		}

		Vector3 vecTemp = vDownPos;
		
		if(m_iCurActionFlag == actionAttack)
		{
			if(PosInTouch( 0,  vecTemp ))
			{
				if(g_ObjBtLeft.gameObject.active)
				{
					if(!m_bInputRight)
					{
						m_scChaManager[chaPlayer].HeroMove( commLeft, true );
						SetCenterUI( commLeft );

						m_bInputLeft = true;
						m_bInputRight = false;
					}
				}
			}
			
			if(PosInTouch( 1,  vecTemp ))
			{
				if(g_ObjBtRight.gameObject.active)
				{
					if(!m_bInputLeft)
					{
						m_scChaManager[chaPlayer].HeroMove( commRight, true );
						SetCenterUI( commRight );

						m_bInputLeft = false;
						m_bInputRight = true;
					}
				}
			}
		}
		
		if(g_BtSkill[0].active)
		{
			if( PosInTouch( 5,  vecTemp ) )
			{
				OnInGameSkillClick( skillHealing );
			}
		}

		if(g_BtSkill[1].active)
		{
			if( PosInTouch( 4,  vecTemp ) )
			{
				OnInGameSkillClick( skillIcebolt );
			}
		}
		
		if(g_BtSkill[2].active)
		{
			if( PosInTouch( 3,  vecTemp ) )
			{
				OnInGameSkillClick( skillEarthquake );
			}
		}
		
		if(g_BtSkill[3].active)
		{
			if( PosInTouch( 2,  vecTemp ) )
			{
				OnInGameSkillClick( skillMeteor );
			}
		}
		
		if(g_BtSkill[4].active)
		{
			if( PosInTouch( 6,  vecTemp ) )
			{
				OnInGameSkillClick( skillAtk );
			}
		}

		if(PosInTouch(7, vecTemp ))
		{
			g_SpChangeWeapon[m_icurWeaponIdx].SetFrame( 1 );
		}
	}
	
	/// <summary>
	/// Sets arrow and center sprites for neutral (2), left (0) or right (1); repeated states are
	/// skipped so frames only change on a new state.
	/// </summary>
	void SetCenterUI(int iCurStatus)
	{
		if(InGameManager.BonusGameRun)
		{
			return;
		}

		if(iCurStatus == m_iInputFlag)
		{
			return ;
		}

		m_iInputFlag = iCurStatus;
		
		if(iCurStatus == 2)
		{
			m_SpBtLeft.SetFrame(0);
			m_SpBtRight.SetFrame(0);
			m_SpBtCenter.SetFrame(0);
		}

		if(iCurStatus == 0)
		{
			m_SpBtLeft.SetFrame(1);
			m_SpBtRight.SetFrame(0);
			m_SpBtCenter.SetFrame(1);
		}

		if(iCurStatus == 1)
		{
			m_SpBtLeft.SetFrame(0);
			m_SpBtRight.SetFrame(1);
			m_SpBtCenter.SetFrame(2);
		}
	}

	float ReturnfloatLength(float fa, float fb)
	{
		float fTemp;
		
		if(fa > fb)
		{
			fTemp = fa - fb;
		}
		else
		{
			fTemp = fb - fa;
		}
		
		return fTemp;
	}

	/// <summary>
	/// Adds to the saved gold count, clamping the total at 0; ResetGem does the same for gems.
	/// </summary>
	public void ResetGold(int iAdd)
	{
		int iTemp = int.Parse(PlayerprefManager.GetValue("GoldCount"));
		iTemp += iAdd;

		if(iTemp < 0)
		{
			iTemp = 0;
		}

		PlayerprefManager.SetValue("GoldCount", iTemp.ToString());
	}

	public void ResetGem(int iAdd)
	{
		int iTemp = int.Parse(PlayerprefManager.GetValue("GemCount"));
		iTemp += iAdd;

		if(iTemp < 0)
		{
			iTemp = 0;
		}

		PlayerprefManager.SetValue("GemCount", iTemp.ToString());
	}

	/// <summary>
	/// Adds XP unless the hero is dead, a level-up is pending or the amount is not positive. Level
	/// 298 only stores XP. Otherwise the level whose threshold is just below the new total is
	/// found; if above the current level the hero gains exactly one level, XP is set to that
	/// level's threshold and the level-up board appears after 1 s.
	/// </summary>
	public void ResetHeroXp(int iAddXp)
	{
		if(m_gObjCharacter[0].tag.Equals("Die"))
		{
			return;
		}

		if(g_bLevelUp)
		{
			return ;
		}


		int i = 0;
		
		if(iAddXp <= 0)
		{
			return;
		}
		
		int iHeroLevel = int.Parse(PlayerprefManager.GetValue("HeroLevel"));
		int iHeroXp = int.Parse(PlayerprefManager.GetValue("HeroXp"));
		int iMaxLevel = 0;
		int iTemp = 0;
		
		iHeroXp += iAddXp;
		
		// maxlevel -> skip
		if(iHeroLevel == 298)
		{
			PlayerprefManager.SetValue("HeroXp", iHeroXp.ToString());
			return ;
		}
		
		for(i = 0; i < GameData.g_xHeroXp.Length; i++)
		{
			if( iHeroXp < GameData.g_xHeroXp[i].iXp )
			{
				iMaxLevel = GameData.g_xHeroXp[i - 1].iLevel;
				break;
			}
		}

		if(iAddXp == 93340)
		{
			iMaxLevel = iHeroLevel + 1;
		}
		
		// curLevel < levelUpLevel
		if(iHeroLevel < iMaxLevel)
		{
			iTemp = iHeroLevel + 1;
			
			// Level is capped at 299.
			if(iTemp > 299)
			{
				iTemp = 299;
			}
			
			PlayerprefManager.SetValue("HeroLevel", iTemp.ToString());
			
			for(i = 0; i < GameData.g_xHeroXp.Length; i++)
			{
				if( iTemp == GameData.g_xHeroXp[i].iLevel)
				{
					PlayerprefManager.SetValue("HeroXp", GameData.g_xHeroXp[i].iXp.ToString());
				}
			}
			
			g_bLevelUp = true;
			
			PlayerprefManager.scSp.SoundPlayOneshot(ConstList.SL_bgm_levelup, PlayerPrefs.GetFloat("EffectVolume", 0.8f));
			
			m_scChaManager[chaPlayer].ActiveLevelUp();
			
			g_ObjLevelUpBoard.GetComponent<LevelUp>().inGameManager = this;

			HideAd();
			StartCoroutine(ObjVisibleTrue(g_ObjLevelUpBoard.gameObject, 1.0f));
		}
		else
		{
			PlayerprefManager.SetValue("HeroXp", iHeroXp.ToString());
		}


		SetHeroXp( true );
	}

	/// <summary>
	/// XP bar fraction within the current level: (xp - threshold of level-1) / (threshold of level
	/// - threshold of level-1). Example: thresholds 400 and 600 with 500 XP give 0.5. At level 299
	/// or more the bar is full.
	/// </summary>
	void SetHeroXp(bool bVisible)
	{
		if(!bVisible)
		{
			g_ObjXpBar.gameObject.SetActiveRecursively( false );
			return;
		}

		int iHeroXp = int.Parse(PlayerprefManager.GetValue("HeroXp"));
		int iHeroLevel = int.Parse(PlayerprefManager.GetValue("HeroLevel"));
		int iMinXp = 0;
		int iMaxXp = GameData.g_xHeroXp[iHeroLevel].iXp;
		int iDefXp = 0;
		float per = 0.0f;

		if(iHeroLevel > 1)
		{
			iMinXp = GameData.g_xHeroXp[iHeroLevel - 1].iXp;
		}

		iDefXp = iMaxXp - iMinXp ;

		if(iHeroLevel < 299)
		{
			if(iHeroXp == 0)
			{
				per = 0.0f;
			}
			else
			{
				per = (float)(iHeroXp - iMinXp) / (float)iDefXp;
			}

			g_ObjXpBar.crop =
				new Rect(0f, 0f, per, 1f );
			g_ObjXpBar.SetFrame(0);
		}
		else
		{
			g_ObjXpBar.crop =
				new Rect(0f, 0f, 1, 1f );
			g_ObjXpBar.SetFrame(0);
		}
	}

	/// <summary>
	/// Top window value for button input: 5 for the popup, 3 for either result board, 0 otherwise.
	/// </summary>
	private int CheckWindowTopIdx()
	{
		if(g_ObjPopup.gameObject.active)
		{
			return 5;
		}

		if(g_ObjClearBoard.gameObject.active)
		{
			return 3;
		}

		if(g_ObjSurvivalBoard.gameObject.active)
		{
			return 3;
		}

		return 0;
	}
	
	/// <summary>
	/// Shows or hides the message popup; showing sets it as top modal window, stores pay type and
	/// price, shows price only for gold or gem, and fills up to three text lines from the message's
	/// line count.
	/// </summary>
	public void ShowPopup(bool bVisible, int MessageType, int payType, bool bBtYesNo, int iPrice)
	{
		g_ObjPopup.gameObject.SetActiveRecursively( bVisible );
		AuiButton.modalActive = bVisible;

		if(!bVisible)
		{
			AuiButton.topWindowNum = CheckWindowTopIdx();
			return ;
		}

		AuiButton.topWindowNum = 5;

		g_ObjPopup.GetComponent<Popup>().CurPayType = payType;
		g_ObjPopup.GetComponent<Popup>().CurPrice = iPrice;

		if(payType < payNone )
		{
			g_ObjPopupSimbol.GetComponent<AuiSprite>().SetFrame( payType );
			g_ObjPopupPrice.GetComponent<AuiSpriteNumber>().numberValue = iPrice;
			g_ObjPopupPrice.GetComponent<AuiSpriteNumber>().Start();
			g_ObjPopupPriceBG.gameObject.SetActiveRecursively( true );
			g_ObjPopupClick[0].gameObject.SetActiveRecursively( bBtYesNo );
			g_ObjPopupClick[1].gameObject.SetActiveRecursively( bBtYesNo );
		}
		else
		{
			g_ObjPopupSimbol.gameObject.SetActiveRecursively( false );
			g_ObjPopupPrice.gameObject.SetActiveRecursively( false );
			g_ObjPopupPriceBG.gameObject.SetActiveRecursively( false );

			g_ObjPopupClick[0].gameObject.SetActiveRecursively( bBtYesNo );
			g_ObjPopupClick[1].gameObject.SetActiveRecursively( bBtYesNo );
		}

		g_ObjPopupText[0].GetComponent<TextMesh>().text = GameData.g_xMessage[MessageType].szMain;
		g_ObjPopupText[0].gameObject.SetActiveRecursively( true );
		g_ObjPopupText[2].gameObject.SetActiveRecursively( false );
		
		if(GameData.g_xMessage[MessageType].iLineCount > 1)
		{
			g_ObjPopupText[1].GetComponent<TextMesh>().text = GameData.g_xMessage[MessageType].szSub0;
			g_ObjPopupText[1].gameObject.SetActiveRecursively( true );
		}
		else
		{
			g_ObjPopupText[1].gameObject.SetActiveRecursively( false );
		}
		
		if(GameData.g_xMessage[MessageType].iLineCount > 2)
		{
			g_ObjPopupText[2].GetComponent<TextMesh>().text = GameData.g_xMessage[MessageType].szSub1;
			g_ObjPopupText[2].gameObject.SetActiveRecursively( true );
		}
		else
		{
			g_ObjPopupText[2].gameObject.SetActiveRecursively( false );
		}


		g_ObjPopup.GetComponent<Popup>().CurPrice = iPrice;
		g_ObjPopup.GetComponent<Popup>().CurPayType = payType;
	}
	
	/// <summary>
	/// Close and No hide the popup; Yes hides it and opens the gem shop.
	/// </summary>
	void OnPopupClick(AuiButton sender)
	{
		if(sender.name.Equals( "PopupClose" ))
		{
			ShowPopup(false, 0, 0, false, 0);
		}
		
		if(sender.name.Equals( "PopupNo" ))
		{
			ShowPopup(false, 0, 0, false, 0);
		}
		
		if(sender.name.Equals( "PopupYes" ))
		{
			ShowPopup(false, 0, 0, false, 0);
			g_ObjGemShop.gameObject.SetActiveRecursively( true );
		}
	}
}
