/*
 * Drives one enemy in the battle scene. Start reads its stats from GameData, scales them by
 * difficulty and builds its ice effect, audio source and critical image. After that, Update runs
 * timers, movement and AI every frame until the enemy is tagged Die. CheckEnemy picks a
 * Player-tagged target every second, and AI then idles or calls SetAttackAction and SetMoveAction;
 * both start clips through SetAnimation, whose clip name also selects effects and sounds. An
 * attack sets countdowns that call FireWeapon at the fire time and SetDefaultAni at the clip end,
 * while a half-second coroutine runs the cooldown, freeze and repeat-hit windows. SetDamage takes
 * incoming hits and leads to SetIce, knockback or SetDie, which fades and destroys the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyManager : MonoBehaviour {
	
	/// <summary>
	/// Compared with InGameManager.GameMode: survival forces the hardest difficulty in Start and
	/// counts kills in SetDie.
	/// </summary>
	private const int GameModeCampaign = 0;
	private const int GameModeSurvival = 1;
	
	// Animation List
	private const int  aniIdle = 0;
	private const int  aniWalk = 1;
	private const int  aniRun  = 2;
	/// <summary>
	/// These values index m_szAniList. The two attacks are consecutive, so SetAttackAction picks
	/// its clip by adding the attack type, 0 or 1, to aniAttack.
	/// </summary>
	private const int aniAttack = 3;
	private const int aniAttack2 = 4;
	private const int aniIdleEvent = 5;	
	private const int aniDamage = 6;
	private const int aniDie = 7;
	
	// キャラ種類
	private const int     chaHero = 0;
	private const int      chaSword = 1;
	private const int      chaArcher = 2;
	private const int      chaWizard = 3;
	private const int      chaBook = 4;
	
	// System-Flag
	private const int playNew = 0;
	private const int playQueue = 1;
	/// <summary>
	/// Values of m_iActionFlag. CheckEnemy switches between actionHold and actionAttack each
	/// second; AI idles on hold and chases or attacks on attack.
	/// </summary>
	private const int actionMove = 0;
	private const int actionAttack = 1;
	private const int actionHold = 2;
	
	//Game Level
	private const int gameLvEasy = 0;
	/// <summary>
	/// Index into the per-difficulty rate arrays of GameData.g_xStageDifficulty, used for monster
	/// stats, gift chance and XP.
	/// </summary>
	private const int gameLvNormal = 1;
	private const int gameLvHard = 2;
	private const int gameLvHell = 3;
	
	// AttackType
	private int m_iCurAttackType;
	/// <summary>
	/// Set by FireWeapon once the current attack has struck. ResetBossCollider repeats hits only
	/// after this is set, and SetDefaultAni clears it.
	/// </summary>
	private bool m_bFire;		
	
	// 移動変数
	private Transform      thisTrans;           // object Transform Cashe Data
	private float          m_fMoveSpeed;
	private float          m_fWalkSpeed;
	private float          m_fRunSpeed;

	// キャラメッシュ
	public GameObject      m_gObjEnemy;
	public bool            m_bAImode;
	/// <summary>
	/// Copy of m_bAImode taken before an attack, hit reaction or death switches AI control off.
	/// </summary>
	private bool m_bAImodeTemp;
	private Animation      m_Ani;               // objAni
	/// <summary>
	/// Length of the clip of the current attack or hit reaction. While it is non-zero,
	/// SetAttackAction and SetMoveAction refuse to start new actions; SetDefaultAni zeroes it.
	/// </summary>
	private float          m_fActionTime;
	private int	           m_iActionFlag;
	/// <summary>
	/// Direction for every Translate in Move. It is multiplied by a signed speed from AI, so a
	/// negative speed moves against this vector.
	/// </summary>
	private Vector3        m_vDir= new Vector3(0, 0, 0);
	private float          m_fVisualField;
	private AudioSource    m_audioSource;
	private Material       m_matDie;
	//InGameManager 
	private InGameManager g_scInGameManager;
	public Vector3 g_vInitPos;
	public int iSpot;
	private GameObject  m_ObjCirImg;
	/// <summary>
	/// While true, Move only pushes the enemy along the rush path and skips knockback and normal
	/// walking.
	/// </summary>
	private bool       m_bRush;
	private Vector3    m_vBefRushPos;
	private float      m_fColliderResetTimer;
	/// <summary>
	/// Repeat intervals in seconds for the hit colliders of the Enemy_j rush and the Enemy_p first
	/// attack, counted by ResetBossCollider.
	/// </summary>
	private const float bossColliderTimerJ = 0.4f;
	private const float bossColliderTimerP = 1f;

	/// <summary>
	/// Current and previous clip names. Update compares them each frame to start the matching sound
	/// once per change, and SetAnimation uses the current name to skip repeats.
	/// </summary>
	private string         m_szCurAniName = string.Empty;
	private string         m_szOldAniName = string.Empty;
	private bool m_bAttack;
	/// <summary>
	/// True from the start of an attack until m_fResetAttackDelayTime runs out; while true,
	/// SetAttackAction does nothing.
	/// </summary>
	public bool  m_bFireDelay;
	private float m_fAttackMinLength;
	private float m_fAttackMaxLength;
	/// <summary>
	/// Reach of a direct melee hit, set in Start to 1.3 times the maximum attack distance.
	/// </summary>
	private float m_fDamageLength;
	private int   m_iCurGameLevel;
	/// <summary>
	/// Countdowns in seconds. The default-animation and fire-weapon timers tick each frame in
	/// EnemyTimer2; the attack reset delay and ice time tick in half-second steps in EnemyTimer.
	/// </summary>
	private float m_fSetDefaultAniTime;
	private float m_fResetAttackDelayTime;
	private float m_fFireWeaponTime;
	private float m_fIceTime;
	
	/// <summary>
	/// Scaled attack values per attack type. SetAttackAction copies the chosen one into
	/// m_iCurAttackDamage.
	/// </summary>
	private int[]         m_iAttackDamage = new int[3]; // dElement 0: Attack 1 damage value 1: Attack2 damagevalue	
	public Material[]     m_matMain = new Material[2];
	public GameObject     g_gObjCenter;
	private GameObject    m_ObjTop;
	private string[]      m_szAniList = new string[]{
		"idle0", "walk0", "run0", "attack0", "attack1", "idle_event0", "damage0", "die0",
	};
	
	public string[]       g_szHitPositionName;
	public GameObject[]   m_ObjHit;
	
	/// <summary>
	/// Per attack type: the extra cooldown after the clip ends, and the delay from the start of the
	/// clip until FireWeapon runs.
	/// </summary>
	private float[]       m_fFireDelay = new float[2]; // Element => 0: Attack1, 1: Attack2
	private float[]       m_fFireTime = new float[2];
	
	public GameObject[] g_ObjEfWalk;
	public GameObject[]      g_ObjEfAttack;
	public GameObject[]      g_ObjEfAttack2;
	public GameObject[]      g_ObjEfDamage;
	public GameObject[]      g_ObjEfDie;
	public GameObject[]      g_ObjEfIdle;
	
	private int           m_iLevel;
	private int           m_iHp;
	private int           m_iDef;
	public int            g_iIndex;
	public string         g_szLoadName;
	public string	      g_szMonName;
	public int            g_iMonType;			
	public float          g_fWidth;
	public float          g_fHeight;
	private int           m_iCurAttackDamage;
	public int	          g_iAtkWidth;
	public int            g_iAtkHeight;
	
	/// <summary>
	/// Item to drop on death, rolled once in Start. A value of -1 means nothing, and SetDie spawns
	/// only codes above zero.
	/// </summary>
	private int		      m_iDropItemCode = -1;
	/// <summary>
	/// Set by SetMinAlpha once the death clip is over; from then on Update fades m_matDie.
	/// </summary>
	private bool          m_bMinAlpha = false;
	public GameObject     g_ObjRenderMesh;
	private float         m_fDamageDelay;
	/// <summary>
	/// Last damage taken, kept until m_fDamageDelay runs out so that an identical repeated hit can
	/// be ignored.
	/// </summary>
	private int           m_iBefDamage;
	public bool           g_bCurStatusIce;
	/// <summary>
	/// Set to 2500 by an earthquake hit. Move spends it as knockback and lets it decay to zero.
	/// </summary>
	public float          g_fKnockBackPower;
	private GameObject    m_ObjIce;
	/// <summary>
	/// Index of the clip now loaded in the audio source. PlayEfSound skips a request for the same
	/// index, and SetDefaultAni sets it to -1 so the next request plays again.
	/// </summary>
	private int           sndCurIndex;
	private int           m_iXp;
	private float         fSndMove;
	private bool		  m_bHold;
	private GameObject    m_ObjMainCam;
	/// <summary>
	/// Shared by all enemies. It is read from PlayerPrefs in Start and again whenever ResetEfVolume
	/// sees the game resume.
	/// </summary>
	public static float	  g_fEfVolume;
	private int           m_iDeathSndIndex;
	/// <summary>
	/// Guards Start so that its setup runs only once.
	/// </summary>
	private bool		  m_bSetup;
	private float		  m_fBefTimeScale;
	private bool m_bAttackEffectVisible;
	
	/// <summary>
	/// Detects a step of Time.timeScale from 0 to 1, such as leaving a pause, and reloads the
	/// effect volume (default 0.8). Because the stored scale starts at 0, the first frame at normal
	/// speed also reloads it.
	/// </summary>
	public void ResetEfVolume(){

		if(m_fBefTimeScale == 0 && Time.timeScale == 1){
			g_fEfVolume = PlayerPrefs.GetFloat("EffectVolume", 0.8f);
		}
		m_fBefTimeScale = Time.timeScale;
	}
	/// <summary>
	/// Tags the object as an enemy. In the bonus game, Enemy_a becomes the held run-flag enemy: its
	/// start position moves 10000 on x and z, and m_bHold makes Start zero its speeds. Held enemies
	/// also skip the forced hero target in FindEnemy. This must run before Start for the hold to
	/// reach the speeds.
	/// </summary>
	public void SetInitPos(){
		tag = "Enemy";
		if(InGameManager.BonusGameRun){
			if(g_szLoadName.Equals("Enemy_a")){
				GetComponent<SetStartPos>().g_vInitPos = GetComponent<SetStartPos>().g_vInitPos + new Vector3(10000, 0, 10000);
				InGameManager.g_ObjRunFlagEmemy = gameObject;
				m_bHold = true;
			}else{
				m_bHold = false;
			}
		}
	}

	// Drop Item Setting	
	private int SetDropItemCode(){		

		// Looks this monster up in the gift list. With duplicate names the last match wins; with
		// no match the chance stays 0, so nothing drops and no roll is made.
		int i = 0;
		int iPercent = 0;
		int[] iGiftCode = new int[4];
		int iRandom = 0;

		for(i = 0; i < GameData.g_xGiftList.Length; i++){
			if(g_szMonName.Equals(GameData.g_xGiftList[i].szMonsterName)){
				iPercent = GameData.g_xGiftList[i].iDropPersent;
				iGiftCode[0] = GameData.g_xGiftList[i].iTemCode[0];
				iGiftCode[1] = GameData.g_xGiftList[i].iTemCode[1];
				iGiftCode[2] = GameData.g_xGiftList[i].iTemCode[2];
				iGiftCode[3] = GameData.g_xGiftList[i].iTemCode[3];
			}
		}
		
		// The difficulty bonus is added only for monsters that have a base chance. For example,
		// base 10 plus bonus 5 gives 15, so a roll of 1 to 15 drops an item.
		if(iPercent != 0){
			iPercent = iPercent + GameData.g_xStageDifficulty.iGiftAddRate[m_iCurGameLevel];
		}else{
			return -1;
		}

		// Random.Range with ints excludes the upper bound, so this roll is 1 to 100.
		iRandom = Random.Range(1, 101);
		
		if(iRandom > iPercent){
			return  -1;
		}
		
		// A second roll picks the slot: 1-50 gives slot 0 (50%), 51-85 slot 1 (35%), 86-95 slot 2
		// (10%) and 96-100 slot 3 (5%).
		iRandom = Random.Range(1, 101);
		if(iRandom <= 50){			
			return iGiftCode[0];
		}else if(iRandom <= 85){			
			return iGiftCode[1];
		}else if(iRandom <= 95){			
			return iGiftCode[2];
		}else{						
			return iGiftCode[3];
		}		
	}

	// Get Add Value By Campagin Level
	private int GetAddValueResult(int iOri, int iRate){		
		// Scales a base stat by a percentage and truncates the result. For example, 120 at rate
		// 150 gives 180, and 7 at rate 50 gives 3.
		float fOri = iOri;
		float fRate = iRate;
		
		fRate = fRate * 0.01f;
		
		fOri = fOri * fRate;		
		
		return (int)fOri;
	}

	/// <summary>
	/// Absolute distance on x. Unlike GetTargetLengthX, the order of the arguments does not matter.
	/// </summary>
	private float GetLengthX(float fp, float ft){
		if(fp > ft){
			return fp - ft;
		}else{
			return ft - fp;
		}
	}
	
	// Check-Valume
	private bool CheckVolume(){
		// Enemies more than 2000 units on x from the main camera play their effect sounds at
		// volume 0.
		if(GetLengthX( m_ObjMainCam.transform.position.x, thisTrans.position.x) < 2000f){ return true;}return false;
	}
	
	/// <summary>
	/// Plays the sound for an animation change, or the given clip index when bColl is true. The
	/// monster letter after the underscore in g_szLoadName selects the clip set; Enemy_a gives "a".
	/// Each branch returns early when its clip is already current, which keeps a looping move sound
	/// from restarting when walk and run alternate.
	/// </summary>
	private void PlayEfSound(bool bColl, string szAniName, int sndIndex){
		// Stops the sound and returns if this enemy or the hero is dead.
		if(tag.Equals("Die") || InGameManager.m_gObjCharacter[chaHero].tag.Equals("Die")){
			m_audioSource.Stop();
			return;
		}
		
		if(g_bCurStatusIce){ m_audioSource.Stop();	}
		
		// The load name must contain an underscore; element 1 is the letter that picks the case
		// below.
		string[] szLoadName = g_szLoadName.Split("_"[0]);
		
		if(CheckVolume()){
			m_audioSource.volume = g_fEfVolume;
		}else{
			m_audioSource.volume = 0;
		}
		
		if(szAniName == null){ return; }
		
		// Direct request: the given index replaces the current clip once and plays without
		// looping.
		if(bColl){ 
			if(sndCurIndex == sndIndex){ return;}
			sndCurIndex = sndIndex;
			m_audioSource.clip = PlayerprefManager.scSp.GetAudioClip(sndCurIndex);
			m_audioSource.loop = false;
			m_audioSource.Play();
			return;
		}		
		
		switch(szLoadName[1]){
			case "a":
				if(szAniName.Equals(m_szAniList[aniAttack])){
					if(sndCurIndex == ConstList.SL_mon_a_attack){ return;}
					sndCurIndex = ConstList.SL_mon_a_attack;
					m_audioSource.clip = PlayerprefManager.scSp.GetAudioClip(sndCurIndex);
					m_audioSource.loop = false;
					m_audioSource.Play();
				}
				// Only this case checks isPlaying before starting the looping move sound; the
				// other cases call Play right after a clip change.
				if(szAniName.Equals(m_szAniList[aniWalk]) || szAniName.Equals(m_szAniList[aniRun])){
					if(sndCurIndex == ConstList.SL_mon_a_move){ return;}
					sndCurIndex = ConstList.SL_mon_a_move;					
					m_audioSource.clip = PlayerprefManager.scSp.GetAudioClip(sndCurIndex);
					m_audioSource.loop = true;
					if(!m_audioSource.isPlaying)m_audioSource.Play();
				}
				break;
			case "b":
				if(szAniName.Equals(m_szAniList[aniAttack])){
					if(sndCurIndex == ConstList.SL_mon_b_attack){ return;}
					sndCurIndex = ConstList.SL_mon_b_attack;
					m_audioSource.clip = PlayerprefManager.scSp.GetAudioClip(sndCurIndex);
					m_audioSource.loop = false;
					m_audioSource.Play();
				}
				if(szAniName.Equals(m_szAniList[aniWalk]) || szAniName.Equals(m_szAniList[aniRun])){
					if(sndCurIndex == ConstList.SL_mon_b_move){ return;}
					sndCurIndex = ConstList.SL_mon_b_move;					
					m_audioSource.clip = PlayerprefManager.scSp.GetAudioClip(sndCurIndex);
					m_audioSource.loop = true;
					m_audioSource.Play();
				}
				break;		
			case "c":
				if(szAniName.Equals(m_szAniList[aniAttack])){
					if(sndCurIndex == ConstList.SL_mon_c_attack){ return;}
					sndCurIndex = ConstList.SL_mon_c_attack;
					m_audioSource.clip = PlayerprefManager.scSp.GetAudioClip(sndCurIndex);
					m_audioSource.loop = false;
					m_audioSource.Play();
				}
				if(szAniName.Equals(m_szAniList[aniWalk]) || szAniName.Equals(m_szAniList[aniRun])){
					if(sndCurIndex == ConstList.SL_mon_c_move){ return;}
					sndCurIndex = ConstList.SL_mon_c_move;					
					m_audioSource.clip = PlayerprefManager.scSp.GetAudioClip(sndCurIndex);
					m_audioSource.loop = true;
					m_audioSource.Play();
				}
				break;		
			case "d":
				if(szAniName.Equals(m_szAniList[aniAttack])){
					if(sndCurIndex == ConstList.SL_mon_d_attack){ return;}
					sndCurIndex = ConstList.SL_mon_d_attack;
					m_audioSource.clip = PlayerprefManager.scSp.GetAudioClip(sndCurIndex);
					m_audioSource.loop = false;
					m_audioSource.Play();
				}
				if(szAniName.Equals(m_szAniList[aniWalk]) || szAniName.Equals(m_szAniList[aniRun])){
					if(sndCurIndex == ConstList.SL_mon_d_move){ return;}
					sndCurIndex = ConstList.SL_mon_d_move;					
					m_audioSource.clip = PlayerprefManager.scSp.GetAudioClip(sndCurIndex);
					m_audioSource.loop = true;
					m_audioSource.Play();
				}
				break;		
			case "e":
				if(szAniName.Equals(m_szAniList[aniAttack])){
					if(sndCurIndex == ConstList.SL_mon_e_attack1){ return;}
					sndCurIndex = ConstList.SL_mon_e_attack1;
					m_audioSource.clip = PlayerprefManager.scSp.GetAudioClip(sndCurIndex);
					m_audioSource.loop = false;
					m_audioSource.Play();
				}
				if(szAniName.Equals(m_szAniList[aniAttack2])){
					if(sndCurIndex == ConstList.SL_mon_e_attack2){ return;}
					sndCurIndex = ConstList.SL_mon_e_attack2;
					m_audioSource.clip = PlayerprefManager.scSp.GetAudioClip(sndCurIndex);
					m_audioSource.loop = false;
					m_audioSource.Play();
				}
				if(szAniName.Equals(m_szAniList[aniWalk]) || szAniName.Equals(m_szAniList[aniRun])){
					if(sndCurIndex == ConstList.SL_mon_e_move){ return;}
					sndCurIndex = ConstList.SL_mon_e_move;					
					m_audioSource.clip = PlayerprefManager.scSp.GetAudioClip(sndCurIndex);
					m_audioSource.loop = true;
					m_audioSource.Play();
				}
				break;		
			case "f":
				if(szAniName.Equals(m_szAniList[aniAttack])){
					if(sndCurIndex == ConstList.SL_mon_f_bomb){ return;}
					sndCurIndex = ConstList.SL_mon_f_bomb;
					m_audioSource.clip = PlayerprefManager.scSp.GetAudioClip(sndCurIndex);
					m_audioSource.loop = false;
					m_audioSource.Play();
				}
				if(szAniName.Equals(m_szAniList[aniWalk]) || szAniName.Equals(m_szAniList[aniRun])){
					if(sndCurIndex == ConstList.SL_mon_f_move){ return;}
					sndCurIndex = ConstList.SL_mon_f_move;					
					m_audioSource.clip = PlayerprefManager.scSp.GetAudioClip(sndCurIndex);
					m_audioSource.loop = true;
					m_audioSource.Play();
				}
				break;					
			// Enemy_s shares the bomb and move sounds of Enemy_f.
			case "s":
				if(szAniName.Equals(m_szAniList[aniAttack])){
					if(sndCurIndex == ConstList.SL_mon_f_bomb){ return;}
					sndCurIndex = ConstList.SL_mon_f_bomb;
					m_audioSource.clip = PlayerprefManager.scSp.GetAudioClip(sndCurIndex);
					m_audioSource.loop = false;
					m_audioSource.Play();
				}
				if(szAniName.Equals(m_szAniList[aniWalk]) || szAniName.Equals(m_szAniList[aniRun])){
					if(sndCurIndex == ConstList.SL_mon_f_move){ return;}
					sndCurIndex = ConstList.SL_mon_f_move;					
					m_audioSource.clip = PlayerprefManager.scSp.GetAudioClip(sndCurIndex);
					m_audioSource.loop = true;
					m_audioSource.Play();
				}
				break;	
			case "g":
				if(szAniName.Equals(m_szAniList[aniAttack])){
					if(sndCurIndex == ConstList.SL_mon_g_attack){ return;}
					sndCurIndex = ConstList.SL_mon_g_attack;
					m_audioSource.clip = PlayerprefManager.scSp.GetAudioClip(sndCurIndex);
					m_audioSource.loop = false;
					m_audioSource.Play();
				}
				if(szAniName.Equals(m_szAniList[aniWalk]) || szAniName.Equals(m_szAniList[aniRun])){
					if(sndCurIndex == ConstList.SL_mon_g_move){ return;}
					sndCurIndex = ConstList.SL_mon_g_move;					
					m_audioSource.clip = PlayerprefManager.scSp.GetAudioClip(sndCurIndex);
					m_audioSource.loop = true;
					m_audioSource.Play();
				}
				break;	
			case "h":
				if(szAniName.Equals(m_szAniList[aniAttack])){
					if(sndCurIndex == ConstList.SL_mon_h_attack){ return;}
					sndCurIndex = ConstList.SL_mon_h_attack;
					m_audioSource.clip = PlayerprefManager.scSp.GetAudioClip(sndCurIndex);
					m_audioSource.loop = false;
					m_audioSource.Play();
				}
				if(szAniName.Equals(m_szAniList[aniWalk]) || szAniName.Equals(m_szAniList[aniRun])){
					if(sndCurIndex == ConstList.SL_mon_h_move){ return;}
					sndCurIndex = ConstList.SL_mon_h_move;					
					m_audioSource.clip = PlayerprefManager.scSp.GetAudioClip(sndCurIndex);
					m_audioSource.loop = true;
					m_audioSource.Play();
				}
				break;
			// Enemy_i plays a one-shot idle sound and has no move sound.
			case "i":
				if(szAniName.Equals(m_szAniList[aniAttack])){
					if(sndCurIndex == ConstList.SL_mon_i_attack1){ return;}
					sndCurIndex = ConstList.SL_mon_i_attack1;
					m_audioSource.clip = PlayerprefManager.scSp.GetAudioClip(sndCurIndex);
					m_audioSource.loop = false;
					m_audioSource.Play();
				}
				if(szAniName.Equals(m_szAniList[aniAttack2])){
					if(sndCurIndex == ConstList.SL_mon_i_attack2){ return;}
					sndCurIndex = ConstList.SL_mon_i_attack2;
					m_audioSource.clip = PlayerprefManager.scSp.GetAudioClip(sndCurIndex);
					m_audioSource.loop = false;
					m_audioSource.Play();
				}
				if(szAniName.Equals(m_szAniList[aniIdle])){
					if(sndCurIndex == ConstList.SL_mon_i_idle){ return;}
					sndCurIndex = ConstList.SL_mon_i_idle;
					m_audioSource.clip = PlayerprefManager.scSp.GetAudioClip(sndCurIndex);
					m_audioSource.loop = false;
					m_audioSource.Play();
				}				
				break;
			case "j":
				if(szAniName.Equals(m_szAniList[aniAttack])){
					if(sndCurIndex == ConstList.SL_mon_j_attack1){ return;}
					sndCurIndex = ConstList.SL_mon_j_attack1;
					m_audioSource.clip = PlayerprefManager.scSp.GetAudioClip(sndCurIndex);
					m_audioSource.loop = false;
					m_audioSource.Play();
				}
				if(szAniName.Equals(m_szAniList[aniAttack2])){
					if(sndCurIndex == ConstList.SL_mon_j_attack2){ return;}
					sndCurIndex = ConstList.SL_mon_j_attack2;
					m_audioSource.clip = PlayerprefManager.scSp.GetAudioClip(sndCurIndex);
					m_audioSource.loop = false;
					m_audioSource.Play();
				}				
				if(szAniName.Equals(m_szAniList[aniWalk]) || szAniName.Equals(m_szAniList[aniRun])){
					if(sndCurIndex == ConstList.SL_mon_j_move){ return;}
					sndCurIndex = ConstList.SL_mon_j_move;					
					m_audioSource.clip = PlayerprefManager.scSp.GetAudioClip(sndCurIndex);
					m_audioSource.loop = true;
					m_audioSource.Play();
				}
				break;
			case "k":
				if(szAniName.Equals(m_szAniList[aniAttack])){
					if(sndCurIndex == ConstList.SL_mon_k_attack){ return;}
					sndCurIndex = ConstList.SL_mon_k_attack;
					m_audioSource.clip = PlayerprefManager.scSp.GetAudioClip(sndCurIndex);
					m_audioSource.loop = false;
					m_audioSource.Play();
				}				
				if(szAniName.Equals(m_szAniList[aniWalk]) || szAniName.Equals(m_szAniList[aniRun])){
					if(sndCurIndex == ConstList.SL_mon_k_move){ return;}
					sndCurIndex = ConstList.SL_mon_k_move;					
					m_audioSource.clip = PlayerprefManager.scSp.GetAudioClip(sndCurIndex);
					m_audioSource.loop = true;
					m_audioSource.Play();
				}
				break;
			case "l":
				if(szAniName.Equals(m_szAniList[aniAttack])){
					if(sndCurIndex == ConstList.SL_mon_l_attack){ return;}
					sndCurIndex = ConstList.SL_mon_l_attack;
					m_audioSource.clip = PlayerprefManager.scSp.GetAudioClip(sndCurIndex);
					m_audioSource.loop = false;
					m_audioSource.Play();
				}				
				if(szAniName.Equals(m_szAniList[aniWalk]) || szAniName.Equals(m_szAniList[aniRun])){
					if(sndCurIndex == ConstList.SL_mon_l_move){ return;}
					sndCurIndex = ConstList.SL_mon_l_move;					
					m_audioSource.clip = PlayerprefManager.scSp.GetAudioClip(sndCurIndex);
					m_audioSource.loop = true;
					m_audioSource.Play();
				}
				break;	
			case "m":
				if(szAniName.Equals(m_szAniList[aniAttack])){
					if(sndCurIndex == ConstList.SL_mon_m_attack){ return;}
					sndCurIndex = ConstList.SL_mon_m_attack;
					m_audioSource.clip = PlayerprefManager.scSp.GetAudioClip(sndCurIndex);
					m_audioSource.loop = false;
					m_audioSource.Play();
				}				
				if(szAniName.Equals(m_szAniList[aniWalk]) || szAniName.Equals(m_szAniList[aniRun])){
					if(sndCurIndex == ConstList.SL_mon_m_move){ return;}
					sndCurIndex = ConstList.SL_mon_m_move;					
					m_audioSource.clip = PlayerprefManager.scSp.GetAudioClip(sndCurIndex);
					m_audioSource.loop = true;
					m_audioSource.Play();
				}
				break;
			case "n":
				if(szAniName.Equals(m_szAniList[aniAttack])){
					if(sndCurIndex == ConstList.SL_mon_n_attack){ return;}
					sndCurIndex = ConstList.SL_mon_n_attack;
					m_audioSource.clip = PlayerprefManager.scSp.GetAudioClip(sndCurIndex);
					m_audioSource.loop = false;
					m_audioSource.Play();
				}				
				if(szAniName.Equals(m_szAniList[aniWalk]) || szAniName.Equals(m_szAniList[aniRun])){
					if(sndCurIndex == ConstList.SL_mon_n_move){ return;}
					sndCurIndex = ConstList.SL_mon_n_move;					
					m_audioSource.clip = PlayerprefManager.scSp.GetAudioClip(sndCurIndex);
					m_audioSource.loop = true;
					m_audioSource.Play();
				}
				break;	
			case "o":
				if(szAniName.Equals(m_szAniList[aniAttack])){
					if(sndCurIndex == ConstList.SL_mon_o_attack1){ return;}
					sndCurIndex = ConstList.SL_mon_o_attack1;
					m_audioSource.clip = PlayerprefManager.scSp.GetAudioClip(sndCurIndex);
					m_audioSource.loop = false;
					m_audioSource.Play();
				}
				if(szAniName.Equals(m_szAniList[aniAttack2])){
					if(sndCurIndex == ConstList.SL_mon_o_attack2){ return;}
					sndCurIndex = ConstList.SL_mon_o_attack2;
					m_audioSource.clip = PlayerprefManager.scSp.GetAudioClip(sndCurIndex);
					m_audioSource.loop = false;
					m_audioSource.Play();
				}				
				if(szAniName.Equals(m_szAniList[aniWalk]) || szAniName.Equals(m_szAniList[aniRun])){
					if(sndCurIndex == ConstList.SL_mon_o_move){ return;}
					sndCurIndex = ConstList.SL_mon_o_move;					
					m_audioSource.clip = PlayerprefManager.scSp.GetAudioClip(sndCurIndex);
					m_audioSource.loop = true;
					m_audioSource.Play();
				}
				break;	
			case "p":
				if(szAniName.Equals(m_szAniList[aniAttack])){
					if(sndCurIndex == ConstList.SL_mon_p_attack1){ return;}
					sndCurIndex = ConstList.SL_mon_p_attack1;
					m_audioSource.clip = PlayerprefManager.scSp.GetAudioClip(sndCurIndex);
					m_audioSource.loop = false;
					m_audioSource.Play();
				}
				if(szAniName.Equals(m_szAniList[aniAttack2])){
					if(sndCurIndex == ConstList.SL_mon_p_attack2){ return;}
					sndCurIndex = ConstList.SL_mon_p_attack2;
					m_audioSource.clip = PlayerprefManager.scSp.GetAudioClip(sndCurIndex);
					m_audioSource.loop = false;
					m_audioSource.Play();
				}				
				if(szAniName.Equals(m_szAniList[aniWalk]) || szAniName.Equals(m_szAniList[aniRun])){
					if(sndCurIndex == ConstList.SL_mon_p_move){ return;}
					sndCurIndex = ConstList.SL_mon_p_move;					
					m_audioSource.clip = PlayerprefManager.scSp.GetAudioClip(sndCurIndex);
					m_audioSource.loop = true;
					m_audioSource.Play();
				}
				break;	
		}
	}
		
	/// <summary>
	/// Waits one frame, then looks up the child named center again if it is still unset.
	/// </summary>
	IEnumerator SetCenterObj(){
		yield return(1);
		if(g_gObjCenter == null){
			g_gObjCenter = FindChildAll(thisTrans, "center").gameObject;
		}
	}
	
    void Awake () {
        // Caches the transform; Update, Move and the coroutines read it often.
        thisTrans = this.transform;		
	}
    
    void Start(){

		// Returns at once when Start has already run.
		if(m_bSetup) { return; }
		m_bSetup = true;
		int i = 0;
		// The InGameManager is read from the object named CameraInGame. That object is also the
		// camera used for the sound and hold distance checks.
		m_ObjMainCam = GameObject.Find("CameraInGame").gameObject;
		g_scInGameManager = m_ObjMainCam.GetComponent<InGameManager>();
		
		// The child named center is the reference point for targeting, projectiles and damage
		// text. FindChildAll returns null when there is no such child and this line dereferences
		// the result, so every enemy prefab needs one.
		g_gObjCenter = FindChildAll(thisTrans, "center").gameObject;
		
		// GameLevel is stored as text. Survival always uses the hell level for the stat, gift and
		// XP rates.
		m_iCurGameLevel = int.Parse(PlayerprefManager.GetValue("GameLevel"));		
		if(InGameManager.GameMode == GameModeSurvival){
			m_iCurGameLevel = gameLvHell;
		}
		// All enemies take their direction from the shared EnemyInfo.g_vDir.
		m_vDir = EnemyInfo.g_vDir;
		m_bAImode = true;
		m_Ani = GetComponent<Animation>();
		// Starts on hold; CheckEnemy switches to attack within a second once it finds a target.
		m_iActionFlag = actionHold;
		m_fWalkSpeed = GameData.g_xMonsterInfo[g_iIndex].fWalkSpeed;
		m_fRunSpeed = GameData.g_xMonsterInfo[g_iIndex].fRunSpeed;
		
		// Held enemies (see SetInitPos) never move on their own.
		if(m_bHold){
			m_fWalkSpeed = 0f;
			m_fRunSpeed = 0f;
		}
		
		m_fVisualField = GameData.g_xMonsterInfo[g_iIndex].fVisualField;
		m_fAttackMinLength = GameData.g_xMonsterInfo[g_iIndex].fMinLength;
		// Only the maximum range scales with monster size. For example, range 200 at scale 1.5
		// gives 300, and the direct-hit reach below becomes 390.
		m_fAttackMaxLength = GameData.g_xMonsterInfo[g_iIndex].fMaxLength * GameData.g_xMonsterInfo[g_iIndex].fScale;		
		m_fDamageLength = m_fAttackMaxLength * 1.3f;
				
		for(i = 0; i < 2; i++){
			m_fFireDelay[i] = GameData.g_xMonsterInfo[g_iIndex].fFireDelay[i];
			m_fFireTime[i] = GameData.g_xMonsterInfo[g_iIndex].fFireTime[i];
		}	
				
		m_iLevel = GameData.g_xMonsterInfo[g_iIndex].iLevel;
		// Attack, defense and HP all use the same monster add rate for the current difficulty,
		// through GetAddValueResult.
		m_iAttackDamage[0] = GetAddValueResult(GameData.g_xMonsterInfo[g_iIndex].iAtk[0], GameData.g_xStageDifficulty.iMonAddRate[m_iCurGameLevel]);
		m_iAttackDamage[1] = GetAddValueResult(GameData.g_xMonsterInfo[g_iIndex].iAtk[1], GameData.g_xStageDifficulty.iMonAddRate[m_iCurGameLevel]);
		m_iAttackDamage[2] = GetAddValueResult(GameData.g_xMonsterInfo[g_iIndex].iAtk[2], GameData.g_xStageDifficulty.iMonAddRate[m_iCurGameLevel]);
		m_iDef = GetAddValueResult(GameData.g_xMonsterInfo[g_iIndex].iDef, GameData.g_xStageDifficulty.iMonAddRate[m_iCurGameLevel]);
		m_iHp = GetAddValueResult(GameData.g_xMonsterInfo[g_iIndex].iHp, GameData.g_xStageDifficulty.iMonAddRate[m_iCurGameLevel]);

		// Hit colliders are found by name. FireWeapon later rewrites their tag and name, and
		// SetDefaultAni resets the tag.
		m_ObjHit = new GameObject[g_szHitPositionName.Length];
		for(i = 0; i < g_szHitPositionName.Length; i++){
			m_ObjHit[i] = FindChildAll(thisTrans, g_szHitPositionName[i]).gameObject;
		}
					
		// The ice effect is created once per enemy and parented to it. It is placed 10 units
		// toward -z, scaled to the enemy (a fixed 30 for Enemy_p) and kept hidden until SetIce
		// shows it.
		m_ObjIce = Instantiate(Resources.Load("skill_effect/ice/prefep/feb_ice") as GameObject,
		            (thisTrans.position + new Vector3(0, 0, -10)),
					Quaternion.Euler(270f, 0, 0)) as GameObject;
		m_ObjIce.transform.parent = thisTrans;
		if(g_szLoadName.Equals("Enemy_p"))
			m_ObjIce.transform.localScale = new Vector3(30f, 30f, 30f);
		else
			m_ObjIce.transform.localScale = new Vector3(thisTrans.localScale.x, thisTrans.localScale.x, thisTrans.localScale.x);
			
		m_ObjIce.layer = gameObject.layer;
		m_ObjIce.gameObject.active = false;
				
		// CheckEnemy picks targets every second; SetCenterObj retries the center lookup after one
		// frame.
		StartCoroutine(CheckEnemy());	
		StartCoroutine(SetCenterObj());
		
		m_bAttack = false;
		
        m_fMoveSpeed = m_fWalkSpeed;
				
		// Every effect object moves to layer 20 here. This happens before ReturnTopObj runs, so
		// effects are left out of the search for the highest body part.
		for(i = 0; i < g_ObjEfAttack.Length; i++){
			g_ObjEfAttack[i].layer = 20;
		}
		
		for(i = 0; i < g_ObjEfAttack2.Length; i++){
			g_ObjEfAttack2[i].layer = 20;
		}
				
		for(i = 0; i < g_ObjEfDamage.Length; i++){
			g_ObjEfDamage[i].layer = 20;
		}		
		for(i = 0; i < g_ObjEfDie.Length; i++){
			g_ObjEfDie[i].layer = 20;
		}
		
		for(i = 0; i < g_ObjEfWalk.Length; i++){
			g_ObjEfWalk[i].layer = 20;
		}
		
		for(i = 0; i < g_ObjEfIdle.Length; i++){
			g_ObjEfIdle[i].layer = 20;
		}
				
		// Enemy_p keeps attack effects 25 and 26 on layer 0, so its array needs at least 27
		// entries. On stage 0 of chapter 4 its sight range is halved.
		if(g_szLoadName.Equals("Enemy_p")){
			g_ObjEfAttack[25].layer = 0;
			g_ObjEfAttack[26].layer = 0;
			
			if(PlayerprefManager.szStage.Equals("0") && PlayerprefManager.szChapter.Equals("4")){
				m_fVisualField *= 0.5f;
			}
		}
		
		// Bomb monsters play attack0 at half speed. Both fire times are doubled so the hit lands
		// on the same point of the slower clip.
		if(g_szLoadName.Equals("Enemy_f") || g_szLoadName.Equals("Enemy_s")){ // Bomb Speed Setting
			m_Ani["attack0"].speed = 0.5f;
			m_fFireTime[0] = m_fFireTime[0] * 2;
			m_fFireTime[1] = m_fFireTime[1] * 2;
		}
		
		// Mon_ss gets a fixed 30 by 30 size, which also sets the height offsets for its critical
		// image and damage text.
		if(g_szMonName.Equals("Mon_ss")){
			g_fWidth = 30f;
			g_fHeight = 30f;
		}
		// The audio source is added at run time and kept stopped until PlayEfSound starts a clip.
		gameObject.AddComponent<AudioSource>();
		
		m_audioSource = GetComponent<AudioSource>();
		m_audioSource.loop = true;
		m_audioSource.Stop();		
		// Order matters here: the top object depends on the layer change above, XP needs m_iLevel,
		// and the drop roll needs the difficulty level.
		m_ObjTop = ReturnTopObj(thisTrans);
		m_iXp = SetXp();
		m_iDropItemCode = SetDropItemCode();		
		g_fEfVolume = PlayerPrefs.GetFloat("EffectVolume", 0.8f);
		
		// The critical image sits above the highest body part at 1.2 times the height, 10 units
		// toward -z, and stays hidden until a critical hit.
		m_ObjCirImg =  Instantiate(Resources.Load("ImgCri") as GameObject,
		               new Vector3(g_gObjCenter.transform.position.x, m_ObjTop.transform.position.y + (g_fHeight * 1.2f), g_gObjCenter.transform.position.z - 10),
					   Quaternion.identity) as GameObject;
		m_ObjCirImg.transform.parent = thisTrans;
		m_ObjCirImg.gameObject.active = false;
		
        m_iDeathSndIndex = GetDeathSndIdx();
		// Starts the half-second timer for the damage delay, the thaw and the attack cooldown.
		StartCoroutine("EnemyTimer", 0.5f);
		
		// With low-level rendering, only the listed monsters show attack effects; otherwise all
		// monsters do.
		if(PlayerprefManager.bLowLevelRender){
			if(g_szLoadName.Equals("Enemy_d") || g_szLoadName.Equals("Enemy_f") || 
				g_szLoadName.Equals("Enemy_h") || g_szLoadName.Equals("Enemy_i") || 
				g_szLoadName.Equals("Enemy_m") || g_szLoadName.Equals("Enemy_j") || 
				g_szLoadName.Equals("Enemy_o") || g_szLoadName.Equals("Enemy_p")){
				m_bAttackEffectVisible = true;
			}else{
				m_bAttackEffectVisible = false;
			}
		}else{
			m_bAttackEffectVisible = true;
		}		
    }
	
	/// <summary>
	/// Maps the monster letter to its death sound, as PlayEfSound does for other sounds. Enemy_f
	/// returns -1, and unknown letters fall back to the Enemy_a sound.
	/// </summary>
	private int GetDeathSndIdx(){
		
		string[] szTemp = g_szLoadName.Split("_"[0]);
		int iSndIndex;
		
		switch(szTemp[1]){
			case "a":
				iSndIndex = ConstList.SL_mon_a_death;
				break;
			case "b":
				iSndIndex = ConstList.SL_mon_b_death;
				break;
			case "c":
				iSndIndex = ConstList.SL_mon_c_death;
				break;
			case "d":
				iSndIndex = ConstList.SL_mon_d_death;
				break;
			case "e":
				iSndIndex = ConstList.SL_mon_e_death;
				break;
			case "f":
				iSndIndex = -1;
				break;
			case "g":
				iSndIndex = ConstList.SL_mon_g_death;
				break;
			case "h":
				iSndIndex = ConstList.SL_mon_h_death;
				break;
			case "i":
				iSndIndex = ConstList.SL_mon_i_death;
				break;
			case "j":
				iSndIndex = ConstList.SL_mon_j_death;
				break;
			case "k":
				iSndIndex = ConstList.SL_mon_k_death;
				break;
			case "l":
				iSndIndex = ConstList.SL_mon_l_death;
				break;
			case "m":
				iSndIndex = ConstList.SL_mon_m_death;
				break;
			case "n":
				iSndIndex = ConstList.SL_mon_n_death;
				break;
			case "o":
				iSndIndex = ConstList.SL_mon_o_death;
				break;
			case "p":
				iSndIndex = ConstList.SL_mon_p_death;
				break;
			default:
				iSndIndex = ConstList.SL_mon_a_death;
				break;
		}
		return iSndIndex;
	}

	/// <summary>
	/// Returns the object with the highest world y among the parent and its descendants, skipping
	/// layer 20. Ties keep the first one found. It returns null only when every object is on layer
	/// 20 or below -10000 in y.
	/// </summary>
	private GameObject ReturnTopObj(Transform parent){
		
		float fPosY = -10000;
		int iNum = -1;
		Transform[] objList = null;
		
        objList= parent.GetComponentsInChildren<Transform>();
        for (int i=0; i<objList.Length; i++)
        {
            if (fPosY < objList[i].transform.position.y && objList[i].gameObject.layer != 20)
            {				
				iNum = i;
                fPosY = objList[i].transform.position.y;
            }
        }
		
		if(iNum == -1){
			return null;
		}else{
        	return objList[iNum].gameObject;
		}
	}
	
	/// <summary>
	/// Replaces the shader of the render mesh with the one named in PlayerprefManager.testShader.
	/// </summary>
	public void SetMaterialShader(){
		g_ObjRenderMesh.renderer.material.shader = Shader.Find(PlayerprefManager.testShader);
	}
	
    /// <summary>
    /// Searches the parent and its active descendants and returns the last object whose name
    /// matches, or null if none does.
    /// </summary>
    private Transform FindChildAll(Transform parent, string findeName){
        Transform[]   _objList = parent.GetComponentsInChildren<Transform>();
        Transform findTransform = null;

        foreach (Transform obj in _objList){
            if (obj.name.Equals(findeName)){
                findTransform = obj;
            }
        }
        return findTransform;
    }
	
	/// <summary>
	/// Every second, picks the target again and sets the action flag: hold when there is none,
	/// attack when there is one. The loop runs for the enemy's whole life.
	/// </summary>
	IEnumerator CheckEnemy(){
        while(true){				
            yield return(new WaitForSeconds(1));            
            		
			m_gObjEnemy = FindEnemy();			
			
			if(m_gObjEnemy == null){
				m_iActionFlag = actionHold;
			}else{
				m_iActionFlag = actionAttack;
			}
		}		
	}
		
	/// <summary>
	/// Per-frame order: volume refresh, rise of the critical image, death fade, sound on clip
	/// change, and then, for living enemies only, the boss collider repeat, the frame timers,
	/// movement and AI.
	/// </summary>
	void Update () {
		
		ResetEfVolume();
			
		if(m_ObjCirImg.gameObject.active){
			// The critical image rises 150 units per second while it is shown.
			m_ObjCirImg.transform.Translate(Vector3.up * 150 * Time.deltaTime);
		}
		
		if(m_bMinAlpha && g_ObjRenderMesh != null){
			if(m_matDie.color.a > 0){
				// Alpha drops by the frame time, so a full alpha of 1 fades out in about one
				// second, within the 1.1 seconds SetDie waits before destroying the object.
				m_matDie.color += new Color(0, 0, 0, -Time.deltaTime);
			}
		}
		
		// Sound follows the animation: each change of m_szCurAniName starts the matching sound
		// once.
		if(!m_szOldAniName.Equals(m_szCurAniName)){
			PlayEfSound(false, m_szCurAniName, -1);
			m_szOldAniName = m_szCurAniName;
		}
		
		if(tag == "Die"){
			// A dead Enemy_c falls along (0, -0.7, 0.2) until its y is at most 100. Its speed is
			// reset to run speed each frame and raised by the frame-time share, so 300 at a 0.02 s
			// frame gives 306. Other dead enemies stand still.
			if(g_szLoadName.Equals("Enemy_c")){
   				m_vDir = new Vector3(0, -0.7f, 0.2f);
				m_fMoveSpeed = m_fRunSpeed;
				m_fMoveSpeed = m_fMoveSpeed + (m_fMoveSpeed * Time.deltaTime);
				if(thisTrans.position.y > 100){
					thisTrans.Translate(m_vDir * m_fMoveSpeed * Time.deltaTime);
				}
			}			
			return;
		}
				
		ResetBossCollider();
		EnemyTimer2(Time.deltaTime);
		Move();
		AI();		
	}
	
	/// <summary>
	/// Freezing stops the clip and clears the clip name so the next SetAnimation is not skipped as
	/// a repeat. It also turns AI off and shows the ice. Enemy_p cannot freeze, and a second freeze
	/// does not extend the time. Thawing schedules SetDefaultAni after 0.1 s, which hides the ice
	/// and restores idle and AI.
	/// </summary>
	private void SetIce(bool bActive, float fTime){		
		if(bActive){			
			if(g_szLoadName.Equals("Enemy_p")){ return; }
			if(g_bCurStatusIce){ return;	}
			
			m_Ani.Stop();
			m_szCurAniName = string.Empty;
			m_bAImode = false;
			g_bCurStatusIce = true;
			m_ObjIce.gameObject.active = true;
			m_fIceTime = fTime;
		}else{
			g_bCurStatusIce = false;
			m_fIceTime = 0;
			m_fSetDefaultAniTime = 0.1f;			
		}
	}
	
	/// <summary>
	/// After the first FireWeapon of an attack, repeats it while the attack lasts: every 0.4 s for
	/// the Enemy_j rush (attack type 1) and every 1 s for the Enemy_p first attack. Other monsters
	/// return at once.
	/// </summary>
	private void ResetBossCollider(){
		
		if(!g_szLoadName.Equals("Enemy_j") && !g_szLoadName.Equals("Enemy_p")){return;}
		if(!m_bAttack){ return;}
		if(!m_bFire){ return;}
				
		m_fColliderResetTimer += Time.deltaTime;
		if(g_szLoadName.Equals("Enemy_j") && m_iCurAttackType == 1 && m_fColliderResetTimer > bossColliderTimerJ){ 
			m_fColliderResetTimer = 0;
			FireWeapon();
		}
		
		if(g_szLoadName.Equals("Enemy_p") && m_iCurAttackType == 0 && m_fColliderResetTimer > bossColliderTimerP){
			m_fColliderResetTimer = 0;
			FireWeapon();
		}
	}
		
	/// <summary>
	/// Per-frame countdowns: one fires the weapon at the fire time, the other ends the action at
	/// the clip length. Both pause while the enemy is frozen.
	/// </summary>
	private void EnemyTimer2(float fDelta){	// Call In Update		
		if(g_bCurStatusIce){ return;}
		
		if(m_fFireWeaponTime > 0){
			m_fFireWeaponTime -= fDelta;
			if(m_fFireWeaponTime <= 0){
				m_fFireWeaponTime = 0;
				FireWeapon();
			}
		}
		if(m_fSetDefaultAniTime > 0){
			m_fSetDefaultAniTime -= fDelta;
			if(m_fSetDefaultAniTime <= 0){
				m_fSetDefaultAniTime = 0;
				SetDefaultAni();
			}
		}	
	}
	
	/// <summary>
	/// Every fDelta seconds, puts an enemy that is not attacking on hold when it is more than 1500
	/// units on x from the camera.
	/// </summary>
	IEnumerator EnemyTimer3(float fDelta){
		while(true){
			yield return(new WaitForSeconds(fDelta));
			if(!m_bAttack){
				if(GetLengthX(m_ObjMainCam.transform.position.x, thisTrans.position.x) > 1500f){
					m_iActionFlag = actionHold; // Monster Hold
				}
			}
		}
	}
	
	/// <summary>
	/// Coarse timers ticked in fDelta steps (0.5 s from Start), so times are rounded to the step. A
	/// 3 s freeze ends on the sixth tick, 2.5 to 3 s after it began; the 0.3 s damage delay clears
	/// on the first tick.
	/// </summary>
	IEnumerator EnemyTimer(float fDelta){	// Call In Start		
		while(true){
			yield return(new WaitForSeconds(fDelta));
			
			if(m_fDamageDelay > 0){
				m_fDamageDelay -= fDelta;
				if(m_fDamageDelay <= 0){
					m_fDamageDelay = 0;
					m_iBefDamage = 0;
				}
			}
			
			if(g_bCurStatusIce){
				if(m_fIceTime > 0){
					m_fIceTime -= fDelta;
					if(m_fIceTime <= 0){
						SetIce(false, 0);
					}
				}
			}
			// The attack cooldown does not run while the enemy is frozen.
			if(!g_bCurStatusIce){ // Not Ice Status Only
				if(m_fResetAttackDelayTime > 0){
					m_fResetAttackDelayTime -= fDelta;
					if(m_fResetAttackDelayTime <= 0){
						m_fResetAttackDelayTime = 0;
						ResetAttackDelay();
					}
				}
			}
		}	
	}
	
	/// <summary>
	/// Shows only the effect group that belongs to the new clip and hides the others. Attack
	/// effects follow m_bAttackEffectVisible, while damage, die and walk effects show only when
	/// low-level rendering is off. Idle effects are not touched here.
	/// </summary>
	private void SetVisibleEffect(string szAniName){
		
		int i = 0;
		bool bLow = true;
		
		if(PlayerprefManager.bLowLevelRender){ bLow = false;	}		
		
		if(szAniName.Equals("attack0")){
			// Atk Ef
			for(i = 0; i < g_ObjEfAttack.Length; i++){
				g_ObjEfAttack[i].SetActiveRecursively(m_bAttackEffectVisible);
			}
		}else{
			// Atk Ef
			for(i = 0; i < g_ObjEfAttack.Length; i++){
				g_ObjEfAttack[i].SetActiveRecursively(false);
			}
		}
		
		if(szAniName.Equals("attack1")){
			// Atk2 Ef
			for(i = 0; i < g_ObjEfAttack2.Length; i++){
				g_ObjEfAttack2[i].SetActiveRecursively(m_bAttackEffectVisible);
			}
		}else{
		
		// Atk2 Ef
			for(i = 0; i < g_ObjEfAttack2.Length; i++){
				g_ObjEfAttack2[i].SetActiveRecursively(false);
			}
		}
		
		if(szAniName.Equals("damage0")){
			for(i = 0; i < g_ObjEfDamage.Length; i++){
				g_ObjEfDamage[i].SetActiveRecursively(bLow);
			}
		}else{		
			for(i = 0; i < g_ObjEfDamage.Length; i++){
				g_ObjEfDamage[i].SetActiveRecursively(false);
			}
		}
		
		if(szAniName.Equals("die0")){
			for(i = 0; i < g_ObjEfDie.Length; i++){
				g_ObjEfDie[i].SetActiveRecursively(bLow);
			}
		}else{		
			for(i = 0; i < g_ObjEfDie.Length; i++){
				g_ObjEfDie[i].SetActiveRecursively(false);
			}
		}
		
		if(szAniName.Equals("walk0") || szAniName.Equals("run0")){
			for(i = 0; i < g_ObjEfWalk.Length; i++){
				g_ObjEfWalk[i].SetActiveRecursively(bLow);
			}
		}else{		
			for(i = 0; i < g_ObjEfWalk.Length; i++){
				g_ObjEfWalk[i].SetActiveRecursively(false);
			}
		}
	}
	
	/// <summary>
	/// Priority is rush, then knockback, then normal walking; each earlier case returns before the
	/// later ones. Normal walking waits while attacking and moves only while a walk or run clip is
	/// playing.
	/// </summary>
	private void Move(){		
		float fTime = Time.deltaTime;
		
		if(m_bRush){
			if(g_szLoadName.Equals("Enemy_p")){
				// Enemy_p rushes along m_vDir at 0.8 times run speed; other monsters rush against
				// it at 15 times run speed.
				thisTrans.Translate(m_vDir * (m_fRunSpeed * 0.8f) * fTime);
			}else{
				thisTrans.Translate(m_vDir * (- m_fRunSpeed * 15) * fTime);				
			}
			return;
		}
			
		if(g_fKnockBackPower > 0){
			thisTrans.Translate(m_vDir * g_fKnockBackPower * fTime);
			// With power 2500 and a 0.02 s frame, the power drops by 2500*8*0.02 + 0.02, to
			// 2099.98. The extra frame-time term lets it reach zero rather than shrink without
			// end.
			g_fKnockBackPower -= (g_fKnockBackPower * 8 * fTime) + fTime;
			return;
		}else{
			g_fKnockBackPower = 0;
		}
		
		if(m_gObjEnemy == null){
			// Looks for a target here as well, so movement can start before CheckEnemy's next
			// one-second tick.
			m_gObjEnemy = FindEnemy();
		}	
		
		if(m_bAttack){ return; }
		
		if(!CurAniMoveStatus()){
			// Speed is zeroed when the clip is not a move clip, so moving again needs a new
			// SetMoveAction.
			m_fMoveSpeed = 0;
			return;
		}
				
		if(m_fMoveSpeed != 0){
			thisTrans.Translate(m_vDir * m_fMoveSpeed * + Time.deltaTime);
		}		
	}
	
	/// <summary>
	/// Cancels a pending weapon fire and the attack cooldown, so a new attack may start.
	/// </summary>
	private void AttackReset(){
		m_fFireWeaponTime = 0;
		m_fResetAttackDelayTime = 0;
		m_bFireDelay = false;
	}
	
	/// <summary>
	/// Ends the Enemy_j rush after fWait seconds and places the enemy 150 units on x from where it
	/// started.
	/// </summary>
	IEnumerator RushStop(float fWait){
		yield return(new WaitForSeconds(fWait));
		m_bRush = false;
		thisTrans.position = m_vBefRushPos + new Vector3(150, 0, 0);
	}
	
	/// <summary>
	/// Hides the renderers of all hit colliders after fWait seconds.
	/// </summary>
	IEnumerator MaterialFalse(float fWait){
		yield return(new WaitForSeconds(fWait));
		for(int i = 0; i <  m_ObjHit.Length; i++){
			m_ObjHit[i].renderer.enabled = false;
		}
	}
	/// <summary>
	/// Part of the Enemy_p second attack. After fWait seconds it moves to the target's x, keeping
	/// its own y and z, and shows the hit colliders; with no target it stays put.
	/// </summary>
	IEnumerator MoveFront(float fWait){		
		yield return(new WaitForSeconds(fWait));
		if(m_gObjEnemy == null){
			m_gObjEnemy = FindEnemy();
		}
		if(m_gObjEnemy != null){
			thisTrans.position = new Vector3(m_gObjEnemy.transform.position.x, thisTrans.position.y, thisTrans.position.z);
		}else{
			thisTrans.position = new Vector3(this.transform.position.x, thisTrans.position.y, thisTrans.position.z);	
		}
		for(int i = 0; i <  m_ObjHit.Length; i++){
			m_ObjHit[i].renderer.enabled = true;
		}
	}
	/// <summary>
	/// Ends the Enemy_p second attack 400 units on x from its start and shows the hit colliders.
	/// </summary>
	IEnumerator MoveBack(float fWait){		
		yield return(new WaitForSeconds(fWait));
		thisTrans.position = m_vBefRushPos + new Vector3(400f, 0, 0);
		for(int i = 0; i <  m_ObjHit.Length; i++){
			m_ObjHit[i].renderer.enabled = true;
		}
	}
	/// <summary>
	/// Starts the Enemy_p rush after fWait seconds; SetDefaultAni clears m_bRush again.
	/// </summary>
	IEnumerator RushBack(float fWait){
		yield return(new WaitForSeconds(fWait));
		m_bRush = true;		
	}
		
	/// <summary>
	/// True for monsters that use only their first attack; the five listed here may also roll the
	/// second.
	/// </summary>
	private bool CheckAttackFixed(){
		if(g_szLoadName.Equals("Enemy_e")){ return false;}
		if(g_szLoadName.Equals("Enemy_i")){ return false;}
		if(g_szLoadName.Equals("Enemy_j")){ return false;}
		if(g_szLoadName.Equals("Enemy_o")){ return false;}
		if(g_szLoadName.Equals("Enemy_p")){ return false;}
		return true;
	}
	
	/// <summary>
	/// Starts an attack only when no attack, cooldown or other action is running. The type picks
	/// the clip, damage and fire timing. For example, a 1.2 s clip with a 0.4 s fire time and 0.5 s
	/// delay fires at 0.4 s and returns to idle at 1.2 s. It may attack again once the half-second
	/// timer sees the 1.7 s cooldown run out.
	/// </summary>
	private void SetAttackAction(){ // Random 1 or 2
		if(m_bAttack){ return; }
		if(m_bFireDelay){ return; }
		if(m_fActionTime != 0){ return; }
				
		// Random.Range with ints excludes the upper bound, so this is 0 or 1.
		int iAtkType = Random.Range(0, 2);		
		
		if(CheckAttackFixed()){
			iAtkType = 0;
		}
		// Stage 0 always uses the first attack.
		if(PlayerprefManager.szStage.Equals("0")){ // in Tutorial
			iAtkType = 0;
		}

		m_iCurAttackType = iAtkType;
		m_iCurAttackDamage = m_iAttackDamage[iAtkType];
		
		// Enemy_i switches its weapon mode: type 0 hits the target directly in FireWeapon, and
		// type 1 arms its hit colliders.
		if(g_szLoadName.Equals("Enemy_i")){			
			if(iAtkType == 0){
				g_iMonType = 0;
			}else{
				g_iMonType = 1;
			}
		}		
		// The Enemy_j second attack is a rush that lasts 0.8 s.
		if(g_szLoadName.Equals("Enemy_j") && iAtkType == 1){
			m_bRush = true;
			m_vBefRushPos = thisTrans.position;
			StartCoroutine(RushStop(0.8f));			
		}
		// The Enemy_p second attack runs on timers from now: it jumps to the target at 5.5 s,
		// rushes at 7.5 s and returns at 11 s.
		if(g_szLoadName.Equals("Enemy_p") && iAtkType == 1){
			m_vBefRushPos = thisTrans.position;
			StartCoroutine(MoveFront(5.5f));
			StartCoroutine(RushBack(7.5f));
			StartCoroutine(MoveBack(11f));
		}
		
		SetAnimation(m_szAniList[(iAtkType + aniAttack)]);
		m_fActionTime = m_Ani.GetClip(m_szAniList[(iAtkType + aniAttack)]).length;
		m_fSetDefaultAniTime = m_fActionTime;
		m_fFireWeaponTime = m_fFireTime[iAtkType];
		m_bAttack = true;
		m_bFire = false;
		m_bAImodeTemp = m_bAImode;
		m_bFireDelay = true;
		m_fResetAttackDelayTime = m_fActionTime + m_fFireDelay[iAtkType];
	}
	
	/// <summary>
	/// Returns false for a dead enemy or for the clip that is already current; SetDamage uses this
	/// to skip its hit reaction. Effects switch before the cross-fade.
	/// </summary>
	private bool SetAnimation(string szAniName){
		if(tag == "Die"){ return false;}
		if(m_szCurAniName == szAniName){ return false;}
		
		SetVisibleEffect(szAniName);
		m_szCurAniName = szAniName;
		
		m_Ani.CrossFade(szAniName);
		return true;
	}
	
	/// <summary>
	/// Type 0 picks a fire-hit sound offset by the player's current attack type. Other types are
	/// offsets from the ice-hit sound.
	/// </summary>
	private void HitSound(int iSoundIdx){
		if(iSoundIdx == 0){
			PlayerprefManager.scSp.SoundPlayOneshot(iSoundIdx + ConstList.SL_mon_damage_hero_fire + PlayerprefManager.curPlayerAtkType, g_fEfVolume);
		}else{
			PlayerprefManager.scSp.SoundPlayOneshot(iSoundIdx + ConstList.SL_mon_damage_hero_ice, g_fEfVolume);
		}
	}
	
	/// <summary>
	/// Applies defense with a minimum of 1: 30 against 12 defense gives 18, and 10 against 12 gives
	/// 1. A hit equal to the last damage is dropped while the delay runs, if iColliderIdx is -1 and
	/// iSoundIdx is not 2. Surviving enemies may freeze (collider 0 hits: 25% for 3 s; icebolts:
	/// 10% for 4 s), get knocked back and play the hit clip. At 0 HP or less they die.
	/// </summary>
	public void SetDamage(int iColliderIdx, int iDamage, int iSoundIdx, bool bIcebolt, bool bEarthQuake){
		
		int iCritical = 9;
		bool bCritical = false;
		iDamage = iDamage - m_iDef;
		
		if(iDamage <= 0){ iDamage = 1; }
		if(iDamage == m_iBefDamage && iColliderIdx == -1 && iSoundIdx != 2){ return;}
		
		// Type 0 hits on collider 0 can be critical: rolls 0 to 2 of 0 to 9 (30%) add the hero's
		// bonus. Enemy_c ignores these hits entirely, before any HP loss.
		if(iSoundIdx == 0 && iColliderIdx == 0){
			
			if(g_szLoadName.Equals("Enemy_c")){return;}
			iCritical = Random.Range(0, 10);
			if(iCritical <= 2){
				bCritical = true;
				iDamage = iDamage + InGameManager.m_gObjCharacter[chaHero].GetComponent<CharacterManager>().HeroCriticalAddDamage;
			}
		}
		m_iHp = m_iHp - iDamage;
		m_iBefDamage = iDamage;
		// Opens the window in which an identical hit is ignored; EnemyTimer clears it at its next
		// tick.
		m_fDamageDelay = 0.3f;		
		ShowDamageText(iDamage, bCritical);		
		
		if(m_iHp > 0){
			// Sound
			HitSound(iSoundIdx);		
			// Ice Setting			
			if(iColliderIdx == 0 && Random.Range(1, 101) <= 25){SetIce(true, 3);}
			// Ice Arrow
			if(bIcebolt && Random.Range(1, 11) == 1){ SetIce(true, 4);}			
			// Earth
			if(bEarthQuake){
				g_fKnockBackPower = 2500f;
			}
			
			// ================================================================
			if(g_bCurStatusIce){ return; }
			// No hit clip while frozen or attacking, but the damage, freeze and knockback above
			// still apply.
			if(m_bAttack){ return; }			
			if(!SetAnimation(m_szAniList[aniDamage])){ return; } // you cannot set a aniamation. so return;		

			// The hit clip blocks new actions and AI until SetDefaultAni runs at its end.
			m_fActionTime = m_Ani.GetClip(m_szAniList[aniDamage]).length;								
			m_bAImodeTemp = m_bAImode;
			m_bAImode = false;
			
			m_fSetDefaultAniTime = m_fActionTime;
		}else{
			g_bCurStatusIce = false; // is die. don't ice iamtion
			SetDie(true);
		}		
	}
	
	/// <summary>
	/// XP is ((level + 5) * level / 2 + level) * rate / 100, truncated. Level 10 at rate 100 gives
	/// 15 * 5 + 10 = 85.
	/// </summary>
	private int SetXp(){
		float ifLv = m_iLevel;
		float ifXpRate = GameData.g_xStageDifficulty.iXpAddRate[m_iCurGameLevel]; // xp add percent			
		ifXpRate = ifXpRate * 0.01f;
		
		return (int)(((ifLv + 5) * (ifLv * 0.5f) + ifLv) * ifXpRate);
	}
	
	/// <summary>
	/// The Die tag makes this run once per enemy. With bDie true it is a kill: death sound, XP for
	/// the hero, the die clip, and a 3.4 s wait for Enemy_c. With false, as the bomb attack calls
	/// it, the wait is 0.7 s. The body fades after the wait and is destroyed 1.1 s later.
	/// </summary>
	public void SetDie(bool bDie){
		if(tag == "Die"){
			return;
		}

		GameObject objDropItem = null;		
		
		if(g_ObjRenderMesh != null){
			// A new transparent material with the current texture replaces the mesh material, so
			// Update can fade its alpha; OnDestroy destroys it.
			m_matDie = new Material(Shader.Find("TransparentSprite"));
			m_matDie.mainTexture = g_ObjRenderMesh.renderer.material.mainTexture;
			g_ObjRenderMesh.renderer.material = m_matDie;
			m_bMinAlpha = false;
		}
		
		// Remove Enemy Count
		EnemyInfo.g_iEnemyCount--;
		
		float fCallbackTime;
		
		fCallbackTime = m_Ani.GetClip(m_szAniList[aniDie]).length;
		
		if(bDie){
			PlayerprefManager.scSp.SoundPlayOneshot(m_iDeathSndIndex, g_fEfVolume);
			
			g_scInGameManager.ResetHeroXp(m_iXp);
			SetAnimation(m_szAniList[aniDie]);
			if(g_szLoadName.Equals("Enemy_c")){
				fCallbackTime = 3.4f;
			}
		}else{
			fCallbackTime = 0.7f;
		}
		
		// Once tagged Die, Update stops movement and AI, SetAnimation refuses clips and
		// PlayEfSound stops the sound.
		tag = "Die";	
		
		if(InGameManager.GameMode == GameModeSurvival){
			InGameManager.m_iSurvivalTotalKills++;
		}
				
		m_bAImodeTemp = m_bAImode;
		m_bAImode = false;
		
		StartCoroutine(DieCallback(fCallbackTime + 1.1f));
		StartCoroutine(SetMinAlpha(fCallbackTime));
				
		// The drop is spawned at a fixed position and named after its item code.
		if(m_iDropItemCode > 0){
			objDropItem = Instantiate(Resources.Load("_Prefab/UI/DropItemBlock") as GameObject,
			              new Vector3(370, 218, 300),
						  Quaternion.identity) as GameObject;
			objDropItem.name = m_iDropItemCode.ToString();
		}		
	}
	
	IEnumerator SetMinAlpha(float fWait){
		yield return(new WaitForSeconds(fWait));
		m_bMinAlpha = true;
	}
	
	IEnumerator DieCallback(float fWait){
		yield return(new WaitForSeconds(fWait));
		Destroy(gameObject);		
	}
	
	/// <summary>
	/// Frees the material made in SetDie.
	/// </summary>
	void OnDestroy(){
		Destroy(m_matDie);
	}
	
	/// <summary>
	/// Ends the running action. It clears rush, collider timer, action time and attack flags, goes
	/// idle and gives control back to AI. It also untags every hit collider so it no longer counts
	/// as an enemy attack. The ice is hidden unless the enemy is still frozen, and sndCurIndex -1
	/// lets the next sound play even if it matches the last.
	/// </summary>
	private void SetDefaultAni(){
		sndCurIndex = -1;
		int i = 0;
		
		m_bRush = false;
		m_fColliderResetTimer = 0f;
		m_fActionTime = 0f;
		
		if(m_bAttack){
			m_bAttack = false;
			m_bFire = false;
		}
				
		SetAnimation(m_szAniList[aniIdle]); // Default Ani (HoldState)
		m_bAImode = m_bAImodeTemp;
		m_bAImode = true;
		for(i = 0; i < m_ObjHit.Length; i++){
			m_ObjHit[i].tag = "Untagged"; // Enemy Attack Deactivate
		}
		
		if(!g_bCurStatusIce){
            m_ObjIce.gameObject.active = false;
		}
	}
	
	/// <summary>
	/// Ends the attack cooldown; EnemyTimer calls this when m_fResetAttackDelayTime runs out.
	/// </summary>
	private void ResetAttackDelay(){
		m_bFireDelay = false;
	}

	/// <summary>
	/// Ignored while an action clip runs. The speed sign comes from CheckEnemyInCurLength: -1 moves
	/// against m_vDir, 1 moves along it.
	/// </summary>
	private void SetMoveAction(bool bIsWalk, float fSpeed){
		if(m_fActionTime != 0){ return; }
		
		m_fMoveSpeed = fSpeed;
		if(bIsWalk){
			SetAnimation(m_szAniList[aniWalk]);
		}else{
			SetAnimation(m_szAniList[aniRun]);
		}
	}
	
	/// <summary>
	/// On hold the enemy stands idle. On attack it retargets when the target is gone or dead,
	/// attacks inside the attack band, and otherwise runs toward or away at run speed. When an
	/// attack cannot start, for example during the cooldown, it stays idle.
	/// </summary>
	private void AI(){
		if(m_bAImode == false){ return; }
		
		float fCurLength = 0;

		if(m_iActionFlag == actionHold){
			m_fMoveSpeed = 0;
			SetAnimation(m_szAniList[aniIdle]); // Idle
		}
		if(m_iActionFlag == actionAttack){

			if(m_gObjEnemy != null){
				if(m_gObjEnemy.tag == "Die"){
					m_gObjEnemy = FindEnemy();
				}
			}else{
				m_gObjEnemy = FindEnemy();
			}
			
			fCurLength = CheckEnemyInCurLength();			
			if(fCurLength == 0){
				SetAttackAction();
				if(!m_bAttack){
					SetAnimation(m_szAniList[aniIdle]); // Idle
					m_fActionTime = 0;
				}
			}else{
				SetMoveAction(false, m_fRunSpeed * fCurLength);
			}			
		}
	}

	/// <summary>
	/// Uses the signed x difference, own x minus target x. With min 50 and max 300: 400 gives -1,
	/// 100 gives 0 (attack), 20 gives 1, and any negative difference also gives 1. Without a target
	/// it returns 1 and sets the shared CharacterInfo flag to move.
	/// </summary>
	private float CheckEnemyInCurLength(){

		if(m_gObjEnemy == null){
			CharacterInfo.g_iActionFlag = actionMove;	
			return 1;
		}
		
		float fFindLength = GetTargetLengthX(thisTrans.position.x, m_gObjEnemy.transform.position.x);

       if (fFindLength < m_fAttackMaxLength && fFindLength > m_fAttackMinLength)
        {
            return 0; // escape attack
        }else if (fFindLength > m_fAttackMaxLength)
        {
            return -1;  // forward
        }else{
            return 1; // backward
        }
	}	
	
	/// <summary>
	/// Move uses this to stop movement during the idle, attack, hit and death clips.
	/// </summary>
	private bool CurAniMoveStatus(){
		if(m_Ani.IsPlaying(m_szAniList[aniRun])){
			return true;
		} // run
		if(m_Ani.IsPlaying(m_szAniList[aniWalk])){
			return true;
		} // walk
		
		return false;
	}
	
	/// <summary>
	/// Picks the Player-tagged object with the smallest signed difference, center x minus player x,
	/// among those within m_fVisualField. Because the difference is signed, players at a larger x
	/// always pass the range test. Returns null when there are no players or none in range. In the
	/// bonus game, enemies that are not held take the hero directly.
	/// </summary>
	private GameObject FindEnemy(){
		
    	int   iKeepIndex = -1;	
    	float fLength = 100000;
    	float fCurLength = 0;
    	float targetPosX = g_gObjCenter.transform.position.x;
		
    	GameObject[] objPlayerList;
        objPlayerList = GameObject.FindGameObjectsWithTag("Player");	

		if(objPlayerList.Length <= 0){return null;}
		
		if(InGameManager.BonusGameRun && !m_bHold){
			return InGameManager.m_gObjCharacter[chaHero].gameObject;
		}		
		
        for (int i = 0; i < objPlayerList.Length; i++){           
		
			fCurLength = GetTargetLengthX(targetPosX, objPlayerList[i].transform.position.x);
	
			if(fCurLength > m_fVisualField) { continue; }
			if(fCurLength < fLength){
				fLength = fCurLength;
				iKeepIndex = i;
			}
	 	}
		
		if(iKeepIndex == -1){ return null;}
		
		return objPlayerList[iKeepIndex].gameObject;
	}
	
	// == MonsterWeapon ==
	private void FireWeapon(){
		
		// Delivers the current attack according to g_iMonType, then marks it as fired. Colliders
		// and projectiles carry their data in the object name as kind^width^height^damage, for
		// example HitOne^300^200^45.
		int i = 0;	
        int antingCount = 1;
		// Fixed width and height used for the Enemy_p first attack in place of g_iAtkWidth and
		// g_iAtkHeight.
		int iWidth = 2500;
		bool bBoss = false;
		GameObject clone = null;
        
		switch (g_iMonType){
            case 0:
                // == All Monster Class Collider ==
				if(m_gObjEnemy == null){break;}
				// A melee hit lands only when the signed x distance is within the reach of 1.3
				// times the attack range. The target's CharacterManager gets the damage and this
				// monster's index.
				if(GetTargetLengthX(this.transform.position.x, m_gObjEnemy.transform.position.x) <= m_fDamageLength){
					m_gObjEnemy.GetComponent<CharacterManager>().SetDamage(m_iCurAttackDamage, g_iIndex);
				}
                break;
            case 1:
                // == Mon_c ==
				if(g_szLoadName.Equals("Enemy_c")){
					// Missile count per Enemy_c variant: 1, 3, 3 and 4; any other name keeps 1.
					if(g_szMonName.Equals("Mon_c"))    { antingCount = 1;	}
					if(g_szMonName.Equals("Mon_cc"))   { antingCount = 3;	}
					if(g_szMonName.Equals("Mon_ccc"))  { antingCount = 3;	}
					if(g_szMonName.Equals("Mon_cccc")) { antingCount = 4;	}
				
					for(i = 0; i < antingCount; i++){
						clone = Instantiate(
							Resources.Load("_Prefab/EnemySave/Enemy_c_missile") as GameObject, 
							g_gObjCenter.transform.position, 
							Quaternion.identity) as GameObject;	
				
						clone.GetComponent<missile>().g_ObjTarget = m_gObjEnemy;
						clone.tag = "EnemyCollider";	
						clone.name = "HitOne^" + g_iAtkWidth.ToString() + "^" + g_iAtkHeight.ToString() + "^" + m_iCurAttackDamage.ToString();
					}
				}
				
				// == Mom_l ==
				if(g_szLoadName.Equals("Enemy_l")){				
					for(i = 0; i < 1; i++){
						clone = Instantiate(
							Resources.Load("_Prefab/EnemySave/Enemy_l_Atk") as GameObject, 
							g_gObjCenter.transform.position, 
							Quaternion.identity) as GameObject;						
						clone.GetComponent<EnemyTargetWeapon>().m_gObjTarget = m_gObjEnemy;
						clone.name = "HitOne^" + g_iAtkWidth.ToString() + "^" + g_iAtkHeight.ToString() + "^" + m_iCurAttackDamage.ToString();
					}
				}
				
				// == Mon_i ==
				if(g_szLoadName.Equals("Enemy_i")){
					// Enemy_i and Enemy_m arm their own hit colliders as single-target hits;
					// SetDefaultAni untags them at the end of the clip.
					for(i = 0; i < m_ObjHit.Length; i++){
						m_ObjHit[i].tag = "EnemyCollider";
            			m_ObjHit[i].name = "HitOne^" + g_iAtkWidth.ToString() + "^" + g_iAtkHeight.ToString() + "^" + m_iCurAttackDamage.ToString();							
					}
				}
				
				// == Mon_m ==
				if(g_szLoadName.Equals("Enemy_m")){
					for(i = 0; i < m_ObjHit.Length; i++){
						m_ObjHit[i].tag = "EnemyCollider";
            			m_ObjHit[i].name = "HitOne^" + g_iAtkWidth.ToString() + "^" + g_iAtkHeight.ToString() + "^" + m_iCurAttackDamage.ToString();
					}
				}
                break;
            case 2:
				if(g_szLoadName.Equals("Enemy_p")){
					if(m_iCurAttackType == 0){
						bBoss = true;
					}
				}
				
				for(i = 0; i < m_ObjHit.Length; i++){
					m_ObjHit[i].tag = "EnemyCollider";

					// Area hits use the monster's attack size; the Enemy_p first attack uses 2500
					// by 2500.
					if(!bBoss){
						m_ObjHit[i].name = "HitAll^" + g_iAtkWidth.ToString() + "^" + g_iAtkHeight.ToString() + "^" + m_iCurAttackDamage.ToString();
					}else{
						m_ObjHit[i].name = "HitAll^" + iWidth.ToString() + "^" + iWidth.ToString() + "^" + m_iCurAttackDamage.ToString();
					}
				}
                break;
            case 3:
                // bomb
				SetDie(false);
                for (i = 0; i < m_ObjHit.Length; i++){
                    m_ObjHit[i].tag = "EnemyCollider";
            		m_ObjHit[i].name = "HitAll^" + g_iAtkWidth.ToString() + "^" + g_iAtkHeight.ToString() + "^" + m_iCurAttackDamage.ToString();
                }
                break;
        }
				
		m_bFire = true;
	}
	
    /// <summary>
    /// Signed difference, fA minus fB, unlike GetLengthX; callers depend on the sign.
    /// </summary>
    private float GetTargetLengthX(float fA, float fB){
		float finalTargetPosX = 0;
		finalTargetPosX = fA - fB;
        return finalTargetPosX;
    }
	
	/// <summary>
	/// Places the number above the highest body part at 0.4 times the height, 50 units toward -z.
	/// Low-level rendering uses a blue text mesh such as "- 18"; otherwise an image-number prefab,
	/// the critical one for crits. Crits also show the critical image for 0.4 s, raised by half the
	/// y of the text position.
	/// </summary>
	private void ShowDamageText(int iDamage, bool bCritical){ // Damge Show Text
		GameObject clone = null;		
		Vector3 finalPos = new Vector3(g_gObjCenter.transform.position.x, m_ObjTop.transform.position.y + (g_fHeight * 0.4f), g_gObjCenter.transform.position.z - 50);
		if(PlayerprefManager.bLowLevelRender){				
			
			clone =  Instantiate(	Resources.Load("_Prefab/UI/_CharacterInfo/TextDamage") as GameObject, finalPos, Quaternion.identity) as GameObject;
			clone.GetComponent<TextMesh>().text = "- " + iDamage.ToString();
			clone.renderer.material.color = new Color(0, 0, 1, 1);
			if(bCritical){
				m_ObjCirImg.transform.position = finalPos + new Vector3(0, finalPos.y * 0.5f, 10);
            	m_ObjCirImg.gameObject.SetActiveRecursively(true);				
				StartCoroutine(CriImgVisibleFalse(0.4f));
			}					
		}else{
			if(bCritical){
				clone = Instantiate(Resources.Load(
					"_Prefab/UI/_InGameImgNum/ImgNumMonDamCri") as GameObject,
					finalPos,
						Quaternion.identity) as GameObject;
				m_ObjCirImg.transform.position = finalPos + new Vector3(0, finalPos.y * 0.5f, 10);
            	m_ObjCirImg.gameObject.SetActiveRecursively(true);
				StartCoroutine(CriImgVisibleFalse(0.4f));
			}else{
				clone = Instantiate(Resources.Load("_Prefab/UI/_InGameImgNum/ImgNumMonDam") as GameObject, finalPos, Quaternion.identity) as GameObject;							
			}
			clone.GetComponent<numManager>().numValue = iDamage;
		}
	}
	
	IEnumerator CriImgVisibleFalse(float fWait){
		yield return(new WaitForSeconds(fWait));
		// Hides the critical image again after fWait seconds; Update moves it up only while it is
		// active.
		m_ObjCirImg.gameObject.SetActiveRecursively(false);
	}
}
