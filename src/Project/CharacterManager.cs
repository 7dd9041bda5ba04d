/*
 * Runs one party character in a side-scrolling battle. Each instance takes its character index
 * from the leading number of its GameObject name and loads its stats from GameData. Every frame it
 * runs the AI, movement and a set of countdown timers. An attack starts in SetAttackAction, which
 * arms timers; CharacterTimer2 later calls FireWeapon and then SetDefaultAni to return to idle,
 * while the CharacterTimer coroutine ends the attack cooldown. Incoming hits go through SetDamage
 * to a knockback, a damage animation or SetDie. Instances share state through statics here and in
 * CharacterInfo (action flag, follower walk speed, death materials), and Start relies on values
 * that OnEnable sets first.
 */
using UnityEngine;
using System.Collections;

public class CharacterManager : MonoBehaviour {
	/// <summary>
	/// Indexes into m_szAniList, so the order must match that array. aniAttack, aniAttack2 and
	/// aniAttack3 are consecutive, which lets SetAttackAction add the hero's attack kind (0 to 2)
	/// to aniAttack to pick the clip.
	/// </summary>
	private const int aniIdle = 0;
	private const int aniWalk = 1;
	private const int aniRun = 2;
	private const int aniIdleEvent = 3;
	private const int aniDamage = 4;
	private const int aniKnockback = 5;
	private const int aniMiss = 6;
	private const int aniDie = 7;
	private const int aniClear = 8;
	private const int aniAttack = 9;
	private const int aniAttack2 = 10;
	private const int aniAttack3 = 11;
	private const int aniRunJump1 = 12;
	private const int aniRunJump2 = 13;

	/// <summary>
	/// Play modes for SetAnimation: playNew crossfades at once, playQueue crossfades after the
	/// current clip.
	/// </summary>
	private const int playNew = 0;
	private const int playQueue = 1;

	/// <summary>
	/// Compared with the "Language" PlayerPrefs value to choose which message frame table
	/// ChaMsgVisible uses.
	/// </summary>
	private const int langKor = 0;
	private const int langEng = 1;
	private const int langJpn = 2;

	/// <summary>
	/// The movement mode in m_iActionFlag: actionMove walks or follows, actionAttack runs toward
	/// the target or fights it. The enemy-polling coroutines switch between the two.
	/// </summary>
	private const int actionMove = 0;
	private const int actionAttack = 1;

	/// <summary>
	/// Character indices. They match the leading number of the object name ("0_Player",
	/// "1_Swordman") and index the GameData and CharacterInfo per-character tables.
	/// </summary>
	private const int chaHero = 0;
	private const int chaSword = 1;
	private const int chaArcher = 2;
	private const int chaWizard = 3;
	private const int chaBook = 4;

	/// <summary>
	/// Attack kinds. Besides naming the element, each value indexes m_iAttackDamage, m_fFireTime
	/// and m_fFireDelay and is the clip offset from aniAttack.
	/// </summary>
	private const int atkKindPhysical = 2;
	private const int atkKindIce = 1;
	private const int atkKindFire = 0;

	/// <summary>
	/// Commands accepted by HeroMove.
	/// </summary>
	private const int commLeft = 0;
	private const int commRight = 1;
	private const int commAtk = 2;
	
	/// <summary>
	/// Stays -1 until OnEnable parses the object name. Anything that indexes tables with it has to
	/// run after that.
	/// </summary>
	int m_iIndex = -1;

	Transform m_trans = null;
	GameObject m_gObjMainCam = null;
	
	GameObject m_gObjShield = null;
	Animation m_Ani = null;
	AudioSource m_audioSource = null;

	
	/// <summary>
	/// Clip names on this object's Animation component. Start sets idle, walk, run and clear to
	/// loop and every other clip to play once.
	/// </summary>
	private string[] m_szAniList = {
		"idle0",
		"walk0",
		"run0",
		"idle_event0",

		"damage0",
		"knockback0",
		"miss0",
		"die0",
		"clear",

		"attack0",
		"attack1",
		"attack2",
		"run_jump01",
		"run_jump02"
	};
	/// <summary>
	/// Set by SetClear. After that HeroMove only re-requests the clear clip and refuses input, and
	/// SetAnimation lets any clip through even during a jump.
	/// </summary>
	bool m_bActionStop = false;
	int m_iLevel = 1;
	
	/// <summary>
	/// True from a successful SetAttackAction until SetDefaultAni. While set, left and right moves,
	/// new attacks, the damage clip and the hero's pending weapon swap are all held back.
	/// </summary>
	public bool m_bAttack = false;
	bool m_bFire = false;
	
	/// <summary>
	/// Units per second that Move applies along m_vDir. Its sign carries direction, so commLeft and
	/// commRight pass opposite signs.
	/// </summary>
	[HideInInspector] float m_fCurSpeed = 0f;
	float m_fRunSpeed = 0f;
	float m_fWalkSpeed = 0f;
	/// <summary>
	/// Length of the one-shot clip now playing, or 0. While it is non-zero, moves, idle events and
	/// attacks are refused and misses are deferred. SetDefaultAni clears it.
	/// </summary>
	float m_fActionTime = 0f;
	
	int m_iAttackKind = atkKindPhysical;
	public int HeroCriticalAddDamage = 0;
	/// <summary>
	/// Base critical value that ResetCri adds to its bonus.
	/// </summary>
	int m_iCriticalDefault = 30;
	
	/// <summary>
	/// Direction for Translate. Start sets it to -x, and knockback moves against it.
	/// </summary>
	Vector3 m_vDir = new Vector3(0f, 0f, 0f);
	
	/// <summary>
	/// Per attack kind. m_fFireTime is the delay from the start of the attack clip to FireWeapon;
	/// m_fFireDelay is the cooldown added after the clip.
	/// </summary>
	float[] m_fFireTime = new float[3];
	float[] m_fFireDelay = new float[3];
	/// <summary>
	/// Frame-based countdown. When it reaches zero, CharacterTimer2 calls SetDefaultAni.
	/// </summary>
	float m_fSetDefaultAniTime = 0f;
	/// <summary>
	/// Attack cooldown remaining. The current maximum is kept next to it so the hero's attack
	/// button can show progress as a ratio.
	/// </summary>
	float m_fResetAttackDelayTime = 0f;
	float m_fCurMaxResetAttackDelayTime = 0f;
	/// <summary>
	/// Countdown to the projectile or hit inside an attack clip, handled by CharacterTimer2.
	/// </summary>
	float m_fFireWeaponTime = 0f;

	/// <summary>
	/// Set when a miss arrives while another action is running. SetDefaultAni plays the miss once
	/// that action ends.
	/// </summary>
	bool m_bNextisMiss = false;

	bool m_bNockBack = false;
	/// <summary>
	/// Time.time when the knockback started. Move slows the push-back speed from this moment.
	/// </summary>
	float m_fNockBackTime = 0f;
	
	public int m_iHp = 0;
	public int m_iMaxHp = 0;
	/// <summary>
	/// Hero only: right-hand item indices for the fire, ice and physical weapons, in attack-kind
	/// order. ChangeWeapon picks from it.
	/// </summary>
	int[] m_iWeaponKindArray = new int[3];
	/// <summary>
	/// Damage per attack kind (fire, ice, physical). Non-hero characters use slot 0 only.
	/// </summary>
	int[] m_iAttackDamage = new int[3];
	/// <summary>
	/// Attack cooldown flag. SetAttackAction refuses while it is true, and ResetAttackDelay clears
	/// it.
	/// </summary>
	public bool m_bFireDelay = false;
	
	/// <summary>
	/// The last clip SetAnimation accepted. Update compares it with m_szOldAniName so PlayEfSound
	/// runs once per clip change.
	/// </summary>
	string m_szCurAniName = string.Empty;
	string m_szOldAniName = string.Empty;
	
	/// <summary>
	/// Attack band: an enemy strictly between min and max distance ahead can be attacked.
	/// m_fDamageLength (1.3 times max, and 1.2 times more for the hero) is the reach for
	/// direct-damage hits.
	/// </summary>
	float m_fAttackMinLength = 0f;
	float m_fAttackMaxLength = 0f;
	float m_fDamageLength = 0f;
	/// <summary>
	/// Shared by all characters. OnEnable sets it to false, and it switches the targeting and
	/// spacing rules in CheckEnemyInCurLength, AI and CheckEnemyExist.
	/// </summary>
	public static bool g_bKeepInitSpace = false;
	/// <summary>
	/// Turns AI() on or off. One-shot actions save it into m_bAImodeTemp and switch it off;
	/// SetDefaultAni restores the saved value.
	/// </summary>
	public bool m_bAImode = false;
	bool m_bAImodeTemp = false;
	
	/// <summary>
	/// Followers keep a reference to the hero's object and component. m_fInitLength is the hero x
	/// minus this character's x at enable time, and followers try to keep that offset.
	/// </summary>
	GameObject m_gObjHero = null;
	CharacterManager m_scChaManagerHero = null;
	GameObject m_ObjSwordman = null;
	float m_fInitLength = 0f;
	
	/// <summary>
	/// UI children created once in OnEnable: HP bar, level text, message board and message text.
	/// </summary>
	GameObject m_ObjHpBar = null;
	GameObject m_ObjTxtLevel = null;
	GameObject m_ObjMsgBoard = null;
	GameObject m_ObjMsgText = null;
	public int m_iActionFlag = actionMove;
	public GameObject m_gObjEnemy = null;
	GameObject m_gObjTest = null;

	/// <summary>
	/// Item objects. The equipped index picks the single active entry, and m_gObjMissile uses the
	/// same right-hand index.
	/// </summary>
	public GameObject[] m_gObjItemListRight = null;		// 오른손 무기 리스트
	public GameObject[] m_gObjItemListLeft = null;		// 왼손 무기 리스트
	
	public GameObject[] m_gObjMissile = null;
	int m_iCurEquippedRight = 0;						// 오른손 무기의 착용 인덱스
	int m_iChangeEquippedRight = 0;						// 바뀔 오른손 무기의 착용 인덱스
	
	/// <summary>
	/// Each entry must have a SkinnedMeshRenderer, because SetDie and CharacterReset swap its
	/// material. OnEnable fills slots 1 and 2 with the equipped left and right items.
	/// </summary>
	public GameObject[] m_ObjAlpha = new GameObject[3];	// 캐릭터 3D 모델링 구성요소 컨테이너
	
	int m_iCurEquippedLeft = 0;							// 왼손 무기의 착용 인덱스
	/// <summary>
	/// Largest signed distance ahead at which FindEnemy will accept an enemy.
	/// </summary>
	float m_fVisualField = 0.0f;
	/// <summary>
	/// Character whose position and speed are checked for spacing while g_bKeepInitSpace is on. If
	/// it is dead, CharacterInfo.GetFrontCharacter supplies a replacement.
	/// </summary>
	public GameObject g_gObjFrontCharacter = null;

	/// <summary>
	/// Start halves both values to 40 during the bonus game.
	/// </summary>
	public float g_fWidth = 80f;
	public float g_fHeight = 80f;
	
	/// <summary>
	/// Defence subtracted from each incoming hit in SetDamage.
	/// </summary>
	int m_iDef = 0;
	/// <summary>
	/// -1 means the hero's armor has not been read yet. ResetDef caches it on the first call.
	/// </summary>
	int m_iHeroArmor = -1;
	/// <summary>
	/// Set once the death clip has finished. Update then fades the shared death material's alpha
	/// each frame.
	/// </summary>
	bool m_bMinAlpha = false;


	/// <summary>
	/// Effect objects per animation, shown and hidden by SetVisibleEffect. OnEnable puts them on
	/// layer 20.
	/// </summary>
	public GameObject[] g_ObjEfWalk;
	public GameObject[] g_ObjEfRun;
	public GameObject[] g_ObjEfAttack;
	public GameObject[] g_ObjEfAttack2;
	public GameObject[] g_ObjEfAttack3;
	public GameObject[] g_ObjEfDamage;
	public GameObject[] g_ObjEfDie;
	public GameObject[] g_ObjEfIdle;
	public GameObject[] g_ObjEfKnock;
	public GameObject[] g_ObjEfMiss;
	public GameObject[] g_ObjEfClear;

	/// <summary>
	/// Walk and run clip lengths. HeroMove uses them to return to idle after a fifth of a cycle.
	/// </summary>
	private float m_fWalkTime;
	private float m_fRunTime;
	
	InGameManager m_scInGameManager = null;
	
	/// <summary>
	/// 0.3 s window in which a hit equal to m_iBefDamage is ignored. When the window expires,
	/// CharacterTimer resets m_iBefDamage to 0.
	/// </summary>
	float m_fDamageDelay;
	int m_iBefDamage = 0;

	/// <summary>
	/// Stats read from the hero's saved equipment by ResetAtk and ResetDef.
	/// </summary>
	int m_iHeroEquippedAtkFire = 0;			// 사용자의 파이어 스태프 공격력
	int m_iHeroEquippedAtkIce = 0;			// 사용자의 아이스 스태프 공격력
	int m_iHeroEquippedAtkNor = 0;			// 사용자의 Adamant Sword 공격력
	int m_iHeroEquippedDef = 0;				// 사용자의 방어구 방어력
	
	// 이펙트 관련
	GameObject m_ObjHeal = null;
	/// <summary>
	/// Heal and level-up effects, created in Start as hidden children and shown for one clip
	/// length.
	/// </summary>
	GameObject m_ObjLevelUp = null;
	/// <summary>
	/// Arrows per archer shot, taken from the level by GetArrowCount.
	/// </summary>
	int m_iArcherArrowCount = 1;	// 궁수가 발사하는 화살 갯수

	
	// 사운드 관련
	int sndCurIndex = -1;			// 사운드의 고유번호
	/// <summary>
	/// Sound constants chosen in Start by character. sndCurIndex holds the clip PlayEfSound last
	/// started, so the same clip is not restarted; SetDefaultAni resets it to -1.
	/// </summary>
	int sndDamageIndex = -1;		// 데미지-공격 받았을 때 사운드
	int sndDeathIndex = -1;			// 데스-캐릭터 사망 사운드

	/// <summary>
	/// Book character only. Tracks which of its two effect objects is shown and how long until
	/// SetIdleAni swaps them.
	/// </summary>
	bool m_bCurAniIsIdle = true;
	float m_fCurIdleAniTimer;
	GameObject m_ObjBookMpEf;
	GameObject m_ObjBookIdleEf;
	Animation m_AniMpEf;
	Animation m_AniIdleEf;

	/// <summary>
	/// Effect volume read in Start and applied to the AudioSource by PlayEfSound.
	/// </summary>
	public static float g_fEfVolume = 1.0f;

	/// <summary>
	/// Sprite frame numbers for the speech bubble, one table per language. ChaMsgVisible picks one
	/// entry at random.
	/// </summary>
	public int[] g_iChaMsgIdxKor;
	public int[] g_iChaMsgIdxEng;
	public int[] g_iChaMsgIdxJpn;
	
	/// <summary>
	/// Offset of the speech board and text from the character.
	/// </summary>
	private int g_iCharacterMsgWidth = 50;
	private int g_iCharacterMsgHeight = 150;
	/// <summary>
	/// Seconds left to show the speech bubble. CharacterTimer hides it when this reaches zero.
	/// </summary>
	private float m_fCharacterMsgTime;
	/// <summary>
	/// Makes sure the scale from GameData is applied once, even when OnEnable runs again.
	/// </summary>
	private bool m_bScaled = false;
	
	private int m_iLanguage = 0;

	/// <summary>
	/// Only the character whose index equals this value may open a speech bubble.
	/// </summary>
	public static int MsgCharIdx = -1;
	
	
	/* 
	 * 보너스 게임에서 필요한 변수들 
	 * 1. 보너스 게임 canvas는 따로 카메라와 플레인으로 덮어씌워진다.
	 * 2. 인게임 캐릭터와 동일하면서 표현이 더 쉬운 z 좌표를 사용해서 실제 캐릭터의 x 좌표값만 따로 받아오도록 구성.
	*/
	public bool g_bJump = false;
	/// <summary>
	/// Cached in Awake because OnEnable runs before Start, where m_trans is only assigned.
	/// </summary>
	Transform thisTrans;
	/// <summary>
	/// Bonus-game jump state. Move adds g_fJumpPower per second upward and lowers it faster as
	/// g_fJumpTime grows.
	/// </summary>
	public float g_fJumpPower = 0f;
	public float g_fJumpTime = 0f;
	/// <summary>
	/// Short lockout after landing, counted down by CharacterTimer, during which SetJump refuses.
	/// </summary>
	private float m_fJumpDelay = 0f;
	public float g_fGravity = 9.8f;
	
	void Awake()
	{
		// Awake runs before OnEnable, so thisTrans is ready for OnEnable's spawn positions and
		// offsets.
		thisTrans = transform;

	}
	
	void SetIdleAni()
	{
		// Only the book character alternates these effects. For the others the timer that calls
		// this is never set.
		if (m_iIndex != chaBook)
		{
			return;
		}
		
		if (m_bCurAniIsIdle)
		{
			// Switching to the second effect also reports to the scene manager through
			// AddSkillTimer(4). The timer is set to this clip's length, so CharacterTimer2 calls
			// back and the two effects keep alternating.
			m_ObjBookIdleEf.gameObject.SetActiveRecursively(false);
			m_ObjBookMpEf.gameObject.SetActiveRecursively(true);
			m_fCurIdleAniTimer= m_AniMpEf.clip.length;
			m_bCurAniIsIdle = false;
			
			m_scInGameManager.AddSkillTimer(4);
		}
		else
		{
			m_ObjBookIdleEf.gameObject.SetActiveRecursively(true);
			m_ObjBookMpEf.gameObject.SetActiveRecursively(false);
			m_fCurIdleAniTimer= m_AniIdleEf.clip.length;
			m_bCurAniIsIdle = true;
		}
		
	}
	
	public void SetMaxHp(int iValue)
	{
		// Changes only the cap. Current HP and the bar stay as they are until Start or SetHp use
		// the value.
		m_iMaxHp = iValue;
	}
	
	void AI(int iIndex)
	{
		// The hero steps back when an enemy is too close and applies a pending weapon swap only
		// outside an attack. Every other character uses the follower AI.
		switch (iIndex)
		{
		case chaHero:			// hero
			if (m_iActionFlag == actionAttack)
			{
				// A negative result means the target is inside the minimum distance or behind, so
				// the hero takes a walk or run step left.
				float fRet = CheckEnemyInCurLength();
				if (fRet < 0f)
				{
					HeroMove(commLeft, false);
				}
			}
			
			// The swap requested by ChangeWeapon waits until the current attack ends, so the clip,
			// timings and kind in use stay consistent.
			if (m_iChangeEquippedRight != m_iCurEquippedRight && !m_bAttack)
			{
				m_iCurEquippedRight = m_iChangeEquippedRight;
				SetCurrentEquippedItem();
				SetCurAttackKind();
			}
			break;
		default:		// ai
			AI();
			break;
		}
	}
	
	public bool HeroMove(int iComm, bool bConstRun)
	{
		// After SetClear no movement is accepted. The clear clip is requested again, and
		// SetAnimation ignores the repeat.
		if (m_bActionStop)
		{
			SetClear();
			return false;
		}
		
		float fSpeed = 0f;
		bool bIsWalk = false;
		float fTime = 0f;
		
		// An attack skips the action-time check here because SetAttackAction makes its own busy
		// checks.
		if (iComm == commAtk)
		{
			return SetAttackAction();
		}
		
		// bConstRun forces attack mode, so this move uses run speed and the run clip.
		if (bConstRun)
		{
			m_iActionFlag = actionAttack;
		}
		
		if (m_fActionTime > 0f)
		{
			return false;
		}
		
		// Attack mode runs, move mode walks. fTime is that clip's length.
		if (m_iActionFlag == actionAttack)
		{
			fSpeed = m_fRunSpeed;
			bIsWalk = false;
			fTime = m_fRunTime;
		}
		else
		{
			fSpeed = m_fWalkSpeed;
			bIsWalk = true;
			fTime = m_fWalkTime;
		}
		
		switch (iComm)
		{
		case commLeft:			// left
			if (m_bAttack)
			{
				return false;
			}
			
			SetMoveAction(bIsWalk, fSpeed * -1f);
			// Idle is scheduled after a fifth of the clip. For example, a 0.5 s run clip gives 0.1
			// s, after which SetDefaultAni zeroes the speed, so each command moves only briefly
			// and input must repeat.
			SetIdle(fTime * 0.2f);
			break;
		case commRight:			// right
			if (m_bAttack)
			{
				return false;
			}
			
			SetMoveAction(bIsWalk, fSpeed);
			SetIdle(fTime * 0.2f);
			break;
		}
		// Also true for a command that is neither left nor right, which does nothing.
		return true;
	}
	
	IEnumerator ResetEnemy()
	{
		// Swordman only: picks the nearest enemy again every 5 s, even if the current one is
		// alive. FindEnemy also resets the swordman's cooldown state.
		while (true)
		{
			yield return new WaitForSeconds(5f);
			
			m_gObjEnemy = FindEnemy();
		}
		
	}
	
	void AI()
	{
		// Follower AI. The hero never runs it, and it is skipped while a one-shot action has
		// switched m_bAImode off.
		if (!m_bAImode)
		{
			return;
		}
		
		float fRet = 0f;
		
		if (m_iActionFlag == actionMove)
		{
			// In move mode, follow at the hero's walk speed, or stand idle once the hero is dead.
			if (m_gObjHero.tag != "Die")
			{
				SetMoveAction(true, CharacterInfo.g_fMinWalkSpeed);
			}
			else
			{
				SetAnimation(playNew, m_szAniList[aniIdle]);
				return;
			}
			
			// When the hero stands still, stop once the offset is within 2 units of the initial
			// one. For example, initial offset 100 and current 99 gives 1, so idle. Otherwise keep
			// walking and let GetLineSpeed close the gap.
			if (m_scChaManagerHero.m_fCurSpeed == 0f)
			{
				{
					fRet = GetLengthX(m_fInitLength, m_gObjHero.transform.position.x - m_trans.position.x);
				}
				
				if (fRet < 2f)
				{
					SetAnimation(playNew, m_szAniList[aniIdle]);
					m_fCurSpeed = 0f;
				}
				
				return;
			}
		}
		
		if (m_iActionFlag == actionAttack)
		{
			// In keep-init-space mode a missing target stays missing here, because CheckEnemyExist
			// supplies targets in that mode.
			if (m_gObjEnemy == null)
			{
				if (g_bKeepInitSpace)
				{
					
				}
				else
				{
					m_gObjEnemy = FindEnemy();
				}
			}
			else if (m_gObjEnemy.tag == "Die")
			{
				m_gObjEnemy = FindEnemy();
			}
			
			// The swordman searches again when its target is an "Enemy_c". For that type FindEnemy
			// leaves the cooldown flag set with no timer, which blocks its attacks.
			if (m_iIndex == chaSword && m_gObjEnemy != null && m_gObjEnemy.GetComponent<EnemyManager>().g_szLoadName.Equals("Enemy_c"))
			{
				m_gObjEnemy = FindEnemy();
			}
			
			fRet = CheckEnemyInCurLength();
			
			// 0 means inside the attack band. If the attack did not start and no attack is
			// running, fall back to idle and clear the action time so movement can resume.
			if (fRet == 0f)
			{
				SetAttackAction();
				
				if (!m_bAttack)
				{
					SetAnimation(playNew, m_szAniList[aniIdle]);
					m_fActionTime = 0f;
				}
			}
			else
			{
				// Any other result scales run speed: 1 advances, -1 backs off, -2 backs off twice
				// as fast.
				SetMoveAction(false, m_fRunSpeed * fRet);
			}
			
		}
	}
	
	void CharacterTimer2(float fDelta)
	{
		// Countdowns that must follow real frame time. Each calls its handler once when it crosses
		// zero; a value already at 0 is inactive.
		if (m_fSetDefaultAniTime > 0f)
		{
			m_fSetDefaultAniTime -= fDelta;
			
			if (m_fSetDefaultAniTime <= 0f)
			{
				m_fSetDefaultAniTime = 0f;
				SetDefaultAni();
			}
		}

		if (m_fCurIdleAniTimer > 0f)
		{
			m_fCurIdleAniTimer -= fDelta;
			
			if (m_fCurIdleAniTimer <= 0f)
			{
				m_fCurIdleAniTimer = 0f;
				SetIdleAni();
			}
		}
		
		
		// Fires the projectile or hit partway through the attack clip, as set from m_fFireTime by
		// SetAttackAction.
		if (m_fFireWeaponTime > 0f)
		{
			m_fFireWeaponTime -= fDelta;
			
			if (m_fFireWeaponTime <= 0f)
			{
				m_fFireWeaponTime = 0f;
				FireWeapon();
			}
		}

	}
	
	IEnumerator CharacterTimer(float fDelta)
	{
		// Coarse countdowns polled every fDelta seconds (0.5 from Start). Each step subtracts
		// fDelta, not the real elapsed time.
		while(true)
		{
			yield return new WaitForSeconds(fDelta);
			
			if (m_fCharacterMsgTime > 0f)
			{
				m_fCharacterMsgTime -= fDelta;

				
				if (m_fCharacterMsgTime <= 0f)
				{
					m_fCharacterMsgTime = 0f;
					ChaMsgVisible(false);
				}
			}
			
			if (m_fDamageDelay > 0f)
			{
				m_fDamageDelay -= fDelta;
				
				if (m_fDamageDelay <= 0f)
				{
					m_fDamageDelay = 0f;
					// Clearing the remembered hit lets an identical damage value land again.
					m_iBefDamage = 0;
				}
			}
			
			if (m_fResetAttackDelayTime > 0f)
			{
				m_fResetAttackDelayTime -= fDelta;
				
				if (m_fResetAttackDelayTime <= 0f)
				{
					m_fResetAttackDelayTime = 0f;
					
					ResetAttackDelay();
				}
				
				// Attack button progress for the hero. For example, a maximum of 2 s with 1.5 s
				// left gives (2 - 1.5) / 2 = 0.25; expiry gives 1.
				if (m_iIndex == chaHero)
				{
					m_scInGameManager.SetAtkBtOffset((m_fCurMaxResetAttackDelayTime - m_fResetAttackDelayTime) / m_fCurMaxResetAttackDelayTime);
				}
			}
			
			if (m_fJumpDelay > 0f)
			{
				m_fJumpDelay -= fDelta;

				if (m_fJumpDelay <= 0f)
				{
					m_fJumpDelay = 0f;
				}
			}
		}
		
		
	}
	
	float GetLengthX(float fp, float ft)
	{
		// Absolute difference. For example, (3, 5) and (5, 3) both give 2. Unlike GetTargetLengthX
		// it has no sign.
		if (fp > ft)
		{
			return fp - ft;
		}
		
		return ft - fp;
	}
	
	
	bool CheckSwordmanIsTrue()
	{
		// Decides whether this character may use its own minimum attack distance. When it returns
		// false, CheckEnemyInCurLength uses 100 instead.
		if (m_iIndex == chaSword)
		{
			return false;
		}
		
		// The hero qualifies only while the swordman is alive and at or ahead of the hero's x.
		if (m_iIndex == chaHero)
		{
			if (m_ObjSwordman.tag.Equals("Die"))
			{
				return false;
			}
			
			if (m_ObjSwordman.transform.position.x < m_trans.position.x)
			{
				return false;
			}
		}
		else if (m_iIndex != chaHero)
		{
			// Other characters qualify unless the swordman and the hero are both dead, or both are
			// behind this character.
			if (m_ObjSwordman.tag.Equals("Die") && m_gObjHero.tag.Equals("Die"))
			{
				return false;
			}
			
			if (m_ObjSwordman.transform.position.x < m_trans.position.x)
			{
				if (m_gObjHero.transform.position.x < m_trans.position.x)
				{
					return false;
				}
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Returns 0 inside the attack band, 1 to advance, -1 to back off, or -2 to back off quickly in
	/// keep-init-space mode. For example, with min 100 and max 300, an enemy 250 ahead gives 0, 400
	/// gives 1, and 80 or one behind gives -1.
	/// </summary>
	float CheckEnemyInCurLength()
	{
		// 보너스 게임에서는 검사할 필요 없슴
		if (InGameManager.BonusGameRun)
		{ return 1f; }
		
		// The bonus game has no enemy check and always advances.
		float fLength = 0f;
		float fEnemyPos = m_trans.position.x;
		GameObject gObjFrontChar = null;
		float fRetSwordman = 70f;
		
		// With no target the character also drops back to move mode.
		if (m_gObjEnemy == null)
		{
			m_iActionFlag = actionMove;
			return 1f;
		}
		
		if (g_gObjFrontCharacter != null)
		{
			if (g_gObjFrontCharacter.tag.Equals("Die"))
			{
				gObjFrontChar = CharacterInfo.GetFrontCharacter(m_trans.position.x);
			}
			else
			{
				gObjFrontChar = g_gObjFrontCharacter;
			}
		}
		
		if (m_gObjEnemy != null)
		{
			fEnemyPos = m_gObjEnemy.GetComponent<EnemyManager>().g_gObjCenter.transform.position.x;
		}
		
		// Minimum distance is this character's own when a living swordman or hero is ahead,
		// otherwise 100. When max is 100 or less, the band is empty.
		fRetSwordman = CheckSwordmanIsTrue() ? m_fAttackMinLength : 100f;
		
		// Signed distance to the enemy's centre object, negative when the enemy is behind.
		fLength = GetTargetLengthX(m_trans.position.x, fEnemyPos);
		
		if (fLength < m_fAttackMaxLength && fLength > fRetSwordman)
		{
			// In keep-init-space mode, back off fast when the front character is within 50 units
			// and moving no faster than this character's walk speed; otherwise attack.
			if (g_bKeepInitSpace)
			{
				if (m_iIndex == chaSword)
				{
					return 0f;
				}
				
				if (gObjFrontChar == null)
				{
					return 0f;
				}
				
				if (GetTargetLengthX(m_trans.position.x, gObjFrontChar.transform.position.x) > 50f)
				{
					return 0f;
				}
				
				if (gObjFrontChar.GetComponent<CharacterManager>().GetCurSpeed() <= m_fWalkSpeed)
				{
					return -2f;
				}
				return 0f;
			}
			else
			{
				return 0f;
			}
			
		}
		else if (fLength > m_fAttackMaxLength)
		{
			// A distance exactly equal to max falls through to -1.
			return 1f;
		}
		else
		{
			return -1f;
		}
	}
	
	public float GetCurSpeed()
	{
		// Read by other characters' spacing checks and by followers to see whether the hero has
		// stopped.
		return m_fCurSpeed;
	}
	
	IEnumerator CheckEnemyExist()
	{
		// Every second, sets attack or move mode from whether a target exists and publishes the
		// flag to CharacterInfo. Every character runs this, so the shared flag holds whichever
		// wrote last.
		while (true)
		{
			yield return new WaitForSeconds(1f);
			
			if (g_bKeepInitSpace)
			{
				// In keep-init-space mode the result becomes the shared top enemy, not this
				// character's own target.
				CharacterInfo.g_gObjTopEnemy = FindEnemy();
				if (CharacterInfo.g_gObjTopEnemy != null)
				{
					m_iActionFlag = actionAttack;
				}
				else
				{
					m_iActionFlag = actionMove;
				}
			}
			else
			{
				if (m_gObjEnemy == null)
				{
					m_gObjEnemy = FindEnemy();
				}
				
				if (m_gObjEnemy != null && m_gObjEnemy.tag.Equals("Die"))
				{
					m_gObjEnemy = FindEnemy();
				}
				
				if (m_gObjEnemy != null)
				{
					m_iActionFlag = actionAttack;
				}
				else
				{
					m_iActionFlag = actionMove;
				}
			}
			
			CharacterInfo.g_iActionFlag = m_iActionFlag;
		}
	}
	
	IEnumerator HeroCheckEnemy()
	{
		// Hero polling, every 0.5 s: keep a living target or find a new one, and choose attack or
		// move mode from the result.
		while (true)
		{
			yield return new WaitForSeconds(0.5f);
			
			if (m_gObjEnemy == null || m_gObjEnemy.tag.Equals("Die"))
			{
				m_gObjEnemy = FindEnemy();
			}
			
			if (m_gObjEnemy == null)
			{
				m_iActionFlag = actionMove;
			}
			else
			{
				m_iActionFlag = actionAttack;
			}
		}
	}
	
	GameObject FindEnemy()
	{
		// Picks the enemy with the smallest signed distance, measured to its centre object or to
		// its transform when it has none. Enemies beyond m_fVisualField are skipped. Distances
		// behind are negative, so an enemy behind wins over any ahead.
		int iKeepIndex = -1;
		float fMinLength = 100000f;
		float fLength = 0f;
		float fPos = m_trans.position.x;

		GameObject[] gObjListEnemy = GameObject.FindGameObjectsWithTag("Enemy");
		
		// No objects tagged "Enemy" means no target.
		if (gObjListEnemy.Length <= 0)
		{
			return null;
		}

		for (int i=0; i<gObjListEnemy.Length; i++)
		{
			if (gObjListEnemy[i].GetComponent<EnemyManager>().g_gObjCenter == null)
			{
				fLength = GetTargetLengthX(fPos, gObjListEnemy[i].transform.position.x);
			}
			else
			{
				fLength = GetTargetLengthX(fPos, gObjListEnemy[i].GetComponent<EnemyManager>().g_gObjCenter.transform.position.x);
			}
			
			if (fLength > m_fVisualField)
			{
				continue;
			}
			
			if (fLength < fMinLength)
			{
				fMinLength = fLength;
				iKeepIndex = i;
			}
		}
		
		// For the swordman, an "Enemy_c" leaves the cooldown flag set with no timer to clear it;
		// any other type clears it. Both reset the cooldown timer.
		if (m_iIndex == chaSword)
		{
			if (iKeepIndex == -1)
			{
				return null;
			}
			
			if (gObjListEnemy[iKeepIndex].GetComponent<EnemyManager>().g_szLoadName.Equals("Enemy_c"))
			{
				m_bFireDelay = true;
				m_fResetAttackDelayTime = 0f;
			}
			else
			{
				m_bFireDelay = false;
				m_fResetAttackDelayTime = 0f;
			}
		}
		
		if (iKeepIndex == -1) return null;
		return gObjListEnemy[iKeepIndex].gameObject;
	}
	
	public void SetVisibleEffect(string szAniName)
	{
		// Shows the effect group whose name matches szAniName and hides all the others. Low-level
		// rendering hides even the matching group. A name that matches no group, such as
		// "VisibleFalse", hides everything.
		int i = 0;
		bool bVisible = true;
		if (PlayerprefManager.bLowLevelRender)
		{
			bVisible = false;
		}
		
		if (szAniName.Equals("attack0"))
		{
			for (i = 0; i < g_ObjEfAttack.Length; i++)
			{
				g_ObjEfAttack[i].SetActiveRecursively(bVisible);
			}
		}
		else
		{
			for (i = 0; i < g_ObjEfAttack.Length; i++)
			{
				g_ObjEfAttack[i].SetActiveRecursively(false);
			}
		}
		
		if (szAniName.Equals("attack1"))
		{
			for (i = 0; i < g_ObjEfAttack2.Length; i++)
			{
				g_ObjEfAttack2[i].SetActiveRecursively(bVisible);
			}
		}
		else
		{
			for (i = 0; i < g_ObjEfAttack2.Length; i++)
			{
				g_ObjEfAttack2[i].SetActiveRecursively(false);
			}
		}
		
		if (szAniName.Equals("attack2"))
		{
			for (i = 0; i < g_ObjEfAttack3.Length; i++)
			{
				g_ObjEfAttack3[i].SetActiveRecursively(bVisible);
			}
		}
		else
		{
			for (i = 0; i < g_ObjEfAttack3.Length; i++)
			{
				g_ObjEfAttack3[i].SetActiveRecursively(false);
			}
		}
		
		if (szAniName.Equals("damage0"))
		{
			for (i = 0; i < g_ObjEfDamage.Length; i++)
			{
				g_ObjEfDamage[i].SetActiveRecursively(bVisible);
			}
		}
		else
		{
			for (i = 0; i < g_ObjEfDamage.Length; i++)
			{
				g_ObjEfDamage[i].SetActiveRecursively(false);
			}
		}
		
		if (szAniName.Equals("die0"))
		{
			for (i = 0; i < g_ObjEfDie.Length; i++)
			{
				// The hero's eighth death effect is shown 2 s later through a coroutine, whatever
				// the low-level render setting.
				if (m_iIndex == chaHero && i == 7)
				{
					StartCoroutine(ObjVisibleTrue(g_ObjEfDie[i].gameObject, 2f));
				}
				else
				{
					g_ObjEfDie[i].SetActiveRecursively(bVisible);
				}
			}
		}
		else
		{
			for (i = 0; i < g_ObjEfDie.Length; i++)
			{
				g_ObjEfDie[i].SetActiveRecursively(false);
			}
		}
		
		if (szAniName.Equals("walk0"))
		{
			for (i = 0; i < g_ObjEfWalk.Length; i++)
			{
				g_ObjEfWalk[i].SetActiveRecursively(bVisible);
			}
		}
		else
		{
			for (i = 0; i < g_ObjEfWalk.Length; i++)
			{
				g_ObjEfWalk[i].SetActiveRecursively(false);
			}
		}
		
		if (szAniName.Equals("run0"))
		{
			for (i = 0; i < g_ObjEfRun.Length; i++)
			{
				g_ObjEfRun[i].SetActiveRecursively(bVisible);
			}
		}
		else
		{
			for (i = 0; i < g_ObjEfRun.Length; i++)
			{
				g_ObjEfRun[i].SetActiveRecursively(false);
			}
		}
		
		if (szAniName.Equals("knockback0"))
		{
			for (i = 0; i < g_ObjEfKnock.Length; i++)
			{
				g_ObjEfKnock[i].SetActiveRecursively(bVisible);
			}
		}
		else
		{
			for (i = 0; i < g_ObjEfKnock.Length; i++)
			{
				g_ObjEfKnock[i].SetActiveRecursively(false);
			}
		}
		
		if (szAniName.Equals("miss0"))
		{
			for (i = 0; i < g_ObjEfMiss.Length; i++)
			{
				g_ObjEfMiss[i].SetActiveRecursively(bVisible);
			}
		}
		else
		{
			for (i = 0; i < g_ObjEfMiss.Length; i++)
			{
				g_ObjEfMiss[i].SetActiveRecursively(false);
			}
		}
		
		if (szAniName.Equals("clear"))
		{
			for (i = 0; i < g_ObjEfClear.Length; i++)
			{
				g_ObjEfClear[i].SetActiveRecursively(bVisible);
			}
		}
		else
		{
			for (i = 0; i < g_ObjEfClear.Length; i++)
			{
				g_ObjEfClear[i].SetActiveRecursively(false);
			}
		}
		
		if (szAniName.Equals("idle0"))
		{
			for (i = 0; i < g_ObjEfIdle.Length; i++)
			{
				g_ObjEfIdle[i].SetActiveRecursively(bVisible);
			}
		}
		else
		{
			for (i = 0; i < g_ObjEfIdle.Length; i++)
			{
				g_ObjEfIdle[i].SetActiveRecursively(false);
			}
		}
	}
	
	public void ChangeWeapon(int iTagetWeapon)
	{
		// Only records the item to equip. AI applies it once no attack is running, and an unknown
		// kind leaves the pending item as it was.
		if (iTagetWeapon == atkKindPhysical)
		{
			m_iChangeEquippedRight = m_iWeaponKindArray[2];
		}
		if (iTagetWeapon == atkKindFire)
		{
			m_iChangeEquippedRight = m_iWeaponKindArray[0];
		}
		if (iTagetWeapon == atkKindIce)
		{
			m_iChangeEquippedRight = m_iWeaponKindArray[1];
		}
	}
	void OnEnable()
	{
		// Runs on every enable. It parses the index, reads the hero's saved equipment, finds the
		// hero and swordman references, and creates the UI children once.
		m_iCurEquippedRight = 0;
		m_iCurEquippedLeft = 0;
		
		float fCurWidth = 0f;
		float fCurHeight = 0f;
		
		#region Texture Split 관련
		m_ObjAlpha[1] = m_gObjItemListLeft[m_iCurEquippedLeft];
		m_ObjAlpha[2] = m_gObjItemListRight[m_iCurEquippedRight];
		#endregion
		
		g_bKeepInitSpace = false;
		
		// The index is the text before the first underscore, so "1_Swordman" gives 1. A name
		// without a numeric prefix makes Convert throw.
		m_iIndex = System.Convert.ToInt32(name.Split("_".ToCharArray())[0]);
		if (m_iIndex == chaHero)
		{
			// The hero's three weapons are stored in attack-kind order: fire, ice, physical. It
			// starts with the physical one and the saved armor.
			m_iWeaponKindArray[0] = PlayerprefManager.GetItemTexIndex(System.Int32.Parse(PlayerprefManager.GetValue("HeroWeaponFireIdx")));
			m_iWeaponKindArray[1] = PlayerprefManager.GetItemTexIndex(System.Int32.Parse(PlayerprefManager.GetValue("HeroWeaponIceIdx")));
			m_iWeaponKindArray[2] = PlayerprefManager.GetItemTexIndex(System.Int32.Parse(PlayerprefManager.GetValue("HeroWeaponNorIdx")));
			
			m_iCurEquippedRight = m_iWeaponKindArray[2];
			m_iCurEquippedLeft = PlayerprefManager.GetItemTexIndex(System.Int32.Parse(PlayerprefManager.GetValue("HeroArmorIdx")));
			
			m_gObjHero = gameObject;
			m_fInitLength = 0f;
			
			if (g_bKeepInitSpace)
			{
				StartCoroutine(CheckEnemyExist());
			}
		}
		else
		{
			// Followers locate the hero by its fixed object name and record their starting offset
			// from it.
			m_gObjHero = GameObject.Find("0_Player").gameObject;
			m_fInitLength = m_gObjHero.transform.position.x - thisTrans.position.x;
		}
		m_scChaManagerHero = m_gObjHero.GetComponent<CharacterManager>();

		// localScale is multiplied, so the flag stops it from compounding when the object is
		// enabled again.
		if (!m_bScaled)
		{
			m_bScaled = true;
			transform.localScale *= GameData.g_xCharacterInfo[m_iIndex].fScale;
		}
		
		if (!g_bKeepInitSpace)
		{
			StartCoroutine(CheckEnemyExist());
		}
		
		{	// ui 구성요소
			// Each UI piece is created only when missing, so re-enabling reuses the existing
			// children.
			if (m_ObjHpBar == null)
			{
				m_ObjHpBar = (GameObject)Instantiate(Resources.Load("_Prefab/UI/_CharacterInfo/HpBar"), thisTrans.position + new Vector3(10f, -20f, 0f), Quaternion.identity);
				m_ObjHpBar.transform.parent = thisTrans;
				m_ObjHpBar.GetComponent<AuiSprite>().SetFrame(0);
			}
			
			if (m_ObjTxtLevel == null)
			{
				m_ObjTxtLevel = (GameObject)Instantiate(Resources.Load("_Prefab/UI/_CharacterInfo/TextLevel"), thisTrans.position + new Vector3(-10f, -15f, 0f), Quaternion.identity);
				m_ObjTxtLevel.transform.parent = thisTrans;
			}
			
			if (m_ObjMsgBoard == null)
			{
				// The board and text share an offset but get different z values. Both start hidden
				// until ChaMsgVisible.
				m_ObjMsgBoard = (GameObject)Instantiate(Resources.Load("_Prefab/UI/_CharacterInfo/ChaMsgBoard"), thisTrans.position + new Vector3(g_iCharacterMsgWidth, g_iCharacterMsgHeight, -100), Quaternion.identity);
				m_ObjMsgBoard.transform.parent = thisTrans;
				m_ObjMsgBoard.gameObject.SetActiveRecursively(false);
			}
			
			if (m_ObjMsgText == null)
			{
				m_ObjMsgText = (GameObject)Instantiate(Resources.Load("_Prefab/UI/_CharacterInfo/ChaMsgImgText"), thisTrans.position + new Vector3(g_iCharacterMsgWidth, g_iCharacterMsgHeight, -110), Quaternion.identity);
				m_ObjMsgText.transform.parent = thisTrans;
				m_ObjMsgText.gameObject.SetActiveRecursively(false);
			}
		}
		
		if (m_iIndex == chaBook)	// bookman
		{
			// The book effects are placed relative to the current scale, which is why they are
			// created after the scaling above.
			fCurWidth = thisTrans.localScale.x;
			fCurHeight = thisTrans.localScale.y;
			
			m_ObjBookMpEf = (GameObject)Instantiate(Resources.Load("character/cha4/prefep/feb_cha4_eff02"), thisTrans.position, Quaternion.Euler(0, 180, 0));
			m_ObjBookMpEf.transform.localScale = thisTrans.localScale * 0.7f;
			m_ObjBookMpEf.transform.position += new Vector3(fCurWidth * -2f, fCurHeight * 12f, 0f);
			m_ObjBookMpEf.transform.parent = thisTrans;
			m_AniMpEf = m_ObjBookMpEf.transform.FindChild("feb_cha4_eff2").GetComponent<Animation>();
			
			m_ObjBookIdleEf = (GameObject)Instantiate(Resources.Load("character/cha4/prefep/feb_cha4_eff01"), thisTrans.position, Quaternion.Euler(0, 180, 0));
			m_ObjBookIdleEf.transform.localScale = thisTrans.localScale;
			m_ObjBookIdleEf.transform.position += new Vector3(fCurWidth * -2f, fCurHeight * 10f, 0f);
			m_ObjBookIdleEf.transform.parent = thisTrans;
			m_AniIdleEf = m_ObjBookIdleEf.GetComponent<Animation>();
		}
		
		int i = 0;
		
		// 2015.03.16 게임 오브젝트 layer 설정
		
		for (i = 0; i < g_ObjEfWalk.Length; i++)
		{
			// Effects go to layer 20, the same layer used for the heal and level-up effects and
			// the spawned missiles.
			g_ObjEfWalk[i].layer = 20;
		}
		for (i = 0; i < g_ObjEfRun.Length; i++)
		{
			g_ObjEfRun[i].layer = 20;
		}
		for (i = 0; i < g_ObjEfAttack.Length; i++)
		{
			g_ObjEfAttack[i].layer = 20;
		}
		for (i = 0; i < g_ObjEfAttack2.Length; i++)
		{
			g_ObjEfAttack2[i].layer = 20;
		}
		for (i = 0; i < g_ObjEfAttack3.Length; i++)
		{
			g_ObjEfAttack3[i].layer = 20;
		}
		for (i = 0; i < g_ObjEfDamage.Length; i++)
		{
			g_ObjEfDamage[i].layer = 20;
		}
		for (i = 0; i < g_ObjEfDie.Length; i++)
		{
			g_ObjEfDie[i].layer = 20;
		}
		for (i = 0; i < g_ObjEfIdle.Length; i++)
		{
			g_ObjEfIdle[i].layer = 20;
		}
		for (i = 0; i < g_ObjEfKnock.Length; i++)
		{
			g_ObjEfKnock[i].layer = 20;
		}
		for (i = 0; i < g_ObjEfMiss.Length; i++)
		{
			g_ObjEfMiss[i].layer = 20;
		}
		for (i = 0; i < g_ObjEfClear.Length; i++)
		{
			g_ObjEfClear[i].layer = 20;
		}
		
	}
	
	void SetCurrentEquippedItem()	// 현재 무기 착용 상태를 변경해주는 역할
	{
		// Activates only the entries at the current indices and deactivates the rest. An index out
		// of range leaves that hand with nothing active.
		int i = 0;
		int iCurRight = m_iCurEquippedRight;
		int iCurLeft = m_iCurEquippedLeft;
		
		for (i = 0; i < m_gObjItemListRight.Length; i++)
		{
			if (i == iCurRight)
			{
				m_gObjItemListRight[i].gameObject.SetActive(true);
			}
			else
			{
				m_gObjItemListRight[i].gameObject.SetActive(false);
			}
		}

		for (i = 0; i < m_gObjItemListLeft.Length; i++)
		{
			if (i == iCurLeft)
			{
				m_gObjItemListLeft[i].gameObject.SetActive(true);
			}
			else
			{
				m_gObjItemListLeft[i].gameObject.SetActive(false);
			}
		}
	}
	
	void SetCharacterStatus()
	{
		// Non-hero only: adds the level table row to the base stats set in Start. The additions
		// stack, so it must run once per Start. For example, base HP 100 with a table value of 40
		// gives 140 for both HP and max HP.
		int i = 0;
		
		// Level 1 uses table row 0.
		int iCurLevel = m_iLevel - 1;

		if (m_iIndex == chaHero)
		{
			return;
		}
		
		m_iHp += GameData.g_xUnitLevelTable[iCurLevel].iHp[m_iIndex];
		m_iMaxHp = m_iHp;
		
		
		m_iDef += GameData.g_xUnitLevelTable[iCurLevel].iDef[m_iIndex];
		
		for (i = 0; i < m_iAttackDamage.Length; i++)
		{
			m_iAttackDamage[i] += GameData.g_xUnitLevelTable[iCurLevel].iAtk[m_iIndex];
		}
	}

	void SetEquippedIndex(int iLv)
	{
		// Non-hero gear rises in 10-level bands, right hand before left. For example, level 35
		// gives right 2 and left 1, and level 80 or more gives 4 and 4.
		if (m_iIndex == chaHero)
		{
			return;
		}
		#region 장착하는 무기
		if (iLv < 10)
		{
			m_iCurEquippedRight = 0;
			m_iCurEquippedLeft = 0;
		}
		else if (iLv < 20)
		{
			m_iCurEquippedRight = 1;
			m_iCurEquippedLeft = 0;
		}
		else if (iLv < 30)
		{
			m_iCurEquippedRight = 1;
			m_iCurEquippedLeft = 1;
		}
		else if (iLv < 40)
		{
			m_iCurEquippedRight = 2;
			m_iCurEquippedLeft = 1;
		}
		else if (iLv < 50)
		{
			m_iCurEquippedRight = 2;
			m_iCurEquippedLeft = 2;
		}
		else if (iLv < 60)
		{
			m_iCurEquippedRight = 3;
			m_iCurEquippedLeft = 2;
		}
		else if (iLv < 70)
		{
			m_iCurEquippedRight = 3;
			m_iCurEquippedLeft = 3;
		}
		else if (iLv < 80)
		{
			m_iCurEquippedRight = 4;
			m_iCurEquippedLeft = 3;
		}
		else
		{
			m_iCurEquippedRight = 4;
			m_iCurEquippedLeft = 4;
		}
		
		// The book character instead uses 20-level bands and the same index in both hands. For
		// example, level 45 gives 2 and 2.
		if (m_iIndex == chaBook)
		{
			if (iLv < 20)
			{
				m_iCurEquippedRight = 0;
			}
			else if (iLv < 40)
			{
				m_iCurEquippedRight = 1;
			}
			else if (iLv < 60)
			{
				m_iCurEquippedRight = 2;
			}
			else if (iLv < 80)
			{
				m_iCurEquippedRight = 3;
			}
			else
			{
				m_iCurEquippedRight = 4;
			}
			
			m_iCurEquippedLeft = m_iCurEquippedRight;
		}
		
		// Writes the result to PlayerprefManager's shared equipment arrays.
		PlayerprefManager.charEquipRight[m_iIndex] = m_iCurEquippedRight;
		PlayerprefManager.charEquipLeft[m_iIndex] = m_iCurEquippedLeft;
		
		#endregion
	}
	
	// 캐릭터 공격력을 재계산하는 함수
	public void ResetAtk(int iAddValue)
	{
		// Recomputes all three attack kinds as base + iAddValue + the saved item's attack, reading
		// all three saved weapon indices on each call.
		m_iHeroEquippedAtkFire = PlayerprefManager.GetItemAtk(System.Int32.Parse(PlayerprefManager.GetValue("HeroWeaponFireIdx")));
		m_iHeroEquippedAtkIce = PlayerprefManager.GetItemAtk(System.Int32.Parse(PlayerprefManager.GetValue("HeroWeaponIceIdx")));
		m_iHeroEquippedAtkNor = PlayerprefManager.GetItemAtk(System.Int32.Parse(PlayerprefManager.GetValue("HeroWeaponNorIdx")));
		
		m_iAttackDamage[0] = GameData.g_xCharacterInfo[m_iIndex].iAtk[0] + iAddValue + m_iHeroEquippedAtkFire;
		m_iAttackDamage[1] = GameData.g_xCharacterInfo[m_iIndex].iAtk[1] + iAddValue + m_iHeroEquippedAtkIce;
		m_iAttackDamage[2] = GameData.g_xCharacterInfo[m_iIndex].iAtk[2] + iAddValue + m_iHeroEquippedAtkNor;
	}
	
	// 캐릭터 방어력 재계산 함수
	public void ResetDef(int iAddValue)
	{
		// Armor defence is read once and cached. Later calls reuse it and only change iAddValue.
		if (m_iHeroArmor == -1)
		{
			m_iHeroArmor = System.Int32.Parse(PlayerprefManager.GetValue("HeroArmorIdx"));
			m_iHeroEquippedDef = PlayerprefManager.GetItemDef(m_iHeroArmor);
		}
		
		m_iDef = GameData.g_xCharacterInfo[m_iIndex].iDef + iAddValue + m_iHeroEquippedDef;
	}
	
	// 캐릭터 크리티컬 재계산 함수
	public void ResetCri(int iAddValue)
	{
		// For example, a bonus of 5 gives 35 with the default of 30.
		HeroCriticalAddDamage = iAddValue + m_iCriticalDefault;
	}
	
	// 캐릭터 체력 재계산 함수
	public void ResetMaxHp(int iAddValue)
	{
		// Sets only the cap from base + bonus. Current HP and the bar are left as they are.
		m_iMaxHp = GameData.g_xCharacterInfo[m_iIndex].iHp + iAddValue;
	}
	
	void Start()
	{
		
		// Start runs after OnEnable, so m_iIndex and the UI children exist. The order below
		// matters: base stats before SetCharacterStatus, equipment indices before activating
		// items, the scene manager before SetIdleAni, and m_Ani before the clip loops.
		m_iLanguage = PlayerPrefs.GetInt("Language", langKor);
		g_fEfVolume = PlayerPrefs.GetFloat("EffectVolume", 0.8f);
		m_iLevel = PlayerprefManager.GetCharLevel(m_iIndex);
		
		#region 데이터 init
		m_fWalkSpeed = GameData.g_xCharacterInfo[m_iIndex].fWalkSpeed;
		m_fRunSpeed = GameData.g_xCharacterInfo[m_iIndex].fRunSpeed;
		
		m_fFireTime[0] = GameData.g_xCharacterInfo[m_iIndex].fFireTime[0];
		m_fFireTime[1] = GameData.g_xCharacterInfo[m_iIndex].fFireTime[1];
		m_fFireTime[2] = GameData.g_xCharacterInfo[m_iIndex].fFireTime[2];
		
		m_fFireDelay[0] = GameData.g_xCharacterInfo[m_iIndex].fFireDelay[0];
		m_fFireDelay[1] = GameData.g_xCharacterInfo[m_iIndex].fFireDelay[1];
		m_fFireDelay[2] = GameData.g_xCharacterInfo[m_iIndex].fFireDelay[2];
		
		m_fAttackMinLength = GameData.g_xCharacterInfo[m_iIndex].fMinLength;
		// Maximum attack distance grows with the character's scale.
		m_fAttackMaxLength = GameData.g_xCharacterInfo[m_iIndex].fMaxLength * GameData.g_xCharacterInfo[m_iIndex].fScale;
		m_fDamageLength = m_fAttackMaxLength * 1.3f;
		
		m_fVisualField = GameData.g_xCharacterInfo[m_iIndex].fVisualField;

		m_vDir = new Vector3(-1, 0, 0);
		
		m_szCurAniName = string.Empty;
		
		// Followers take HP, attack, defence and critical from GameData. The hero keeps whatever
		// max HP was set before Start, and its damage reach grows by 1.2 more.
		if (m_iIndex != chaHero)
		{
			m_iHp = GameData.g_xCharacterInfo[m_iIndex].iHp;
			m_iMaxHp = m_iHp;
			
			m_iAttackDamage[0] = GameData.g_xCharacterInfo[m_iIndex].iAtk[0];
			m_iAttackDamage[1] = GameData.g_xCharacterInfo[m_iIndex].iAtk[1];
			m_iAttackDamage[2] = GameData.g_xCharacterInfo[m_iIndex].iAtk[2];
			
			m_iDef = GameData.g_xCharacterInfo[m_iIndex].iDef;
			HeroCriticalAddDamage = GameData.g_xCharacterInfo[m_iIndex].iCriticalRate;
		}
		else
		{
			m_iHp = m_iMaxHp;
			m_fDamageLength *= 1.2f;
		}
		
		// For non-hero characters SetCurAttackKind returns fire without writing the field, so it
		// is assigned here.
		m_iAttackKind = SetCurAttackKind();
		PlayerprefManager.curPlayerAtkType = m_iAttackKind;
		
		#endregion
		
		#region 캐릭터 레벨업, 채력회복 오브젝트 생성
		// 캐릭터 레벨업, 채력회복 오브젝트 생성 2016.03.09
		m_ObjHeal = (GameObject)Instantiate(Resources.Load("ui_ani/heal/prefep/feb_ui_heal"), thisTrans.position, Quaternion.Euler(0, 180, 0));
		m_ObjHeal.transform.localScale = thisTrans.localScale;
		m_ObjHeal.transform.parent = thisTrans;
		m_ObjHeal.gameObject.SetActiveRecursively(false);
		m_ObjHeal.layer = 20;
		
		m_ObjLevelUp = (GameObject)Instantiate(Resources.Load("ui_ani/levelup/prefep/feb_levelup"), thisTrans.position, Quaternion.Euler(0, 180, 0));
		m_ObjLevelUp.transform.localScale = thisTrans.localScale;
		m_ObjLevelUp.transform.parent = thisTrans;
		m_ObjLevelUp.gameObject.SetActiveRecursively(false);
		m_ObjLevelUp.layer = 20;
		#endregion
		
		#region 캐릭터 인덱스 별 기본 사운드 설정
		// 캐릭터 인덱스 별 기본 사운드 설정 2016.03.09
		if (m_iIndex == chaHero)	// 물귀신 캐릭터의 기본 사운드 참조
		{
			sndDamageIndex = ConstList.SL_hero_damage;		// 공격 받았을 때
			sndDeathIndex = ConstList.SL_hero_death;		// 사망했을 때
		}
		
		if (m_iIndex == chaSword)	// 완력 캐릭터의 기본 사운드 참조
		{
			sndDamageIndex = ConstList.SL_tanker_damage;	// 공격 받았을 때
			sndDeathIndex = ConstList.SL_tanker_death;		// 사망했을 때
		}
		
		if (m_iIndex == chaArcher)	// 궁예 캐릭터의 기본 사운드 참조
		{
			sndDamageIndex = ConstList.SL_archer_damage;	// 공격 받았을 때
			sndDeathIndex = ConstList.SL_archer_death;		// 사망했을 때
		}
		
		if (m_iIndex == chaWizard)	// 법강시 캐릭터의 기본 사운드 참조
		{
			sndDamageIndex = ConstList.SL_mage_damage;		// 공격 받았을 때
			sndDeathIndex = ConstList.SL_mage_death;		// 사망했을 때
		}
		
		if (m_iIndex == chaBook)	// 무당 캐릭터의 기본 사운드 참조
		{
			sndDamageIndex = ConstList.SL_shaman_damage;	// 공격 받았을 때
			sndDeathIndex = ConstList.SL_shaman_death;		// 사망했을 때
		}
		
		#endregion
		
		m_bActionStop = false;
		
		SetCharacterStatus();
		
		SetEquippedIndex(m_iLevel);
		SetCurrentEquippedItem();
		
		// The added source is stopped until PlayEfSound assigns and plays a clip.
		gameObject.AddComponent<AudioSource>();
		m_audioSource = GetComponent<AudioSource>();
		m_audioSource.loop = true;
		m_audioSource.Stop();
		
		m_scInGameManager = GameObject.Find("CameraInGame").GetComponent<InGameManager>();
		
		if (m_iIndex == chaHero)
		{
			// Followers walk at the hero's walk speed. The hero's own minimum distance is fixed at
			// 10, overriding GameData.
			CharacterInfo.g_fMinWalkSpeed = m_fWalkSpeed;
			StartCoroutine(HeroCheckEnemy());
			m_fAttackMinLength = 10f;
		}
		
		if (m_iIndex == chaSword)
		{
			StartCoroutine(ResetEnemy());
		}
		
		// m_trans is only assigned here, so Move, FindEnemy and the AI must not run before Start.
		m_trans = transform;
		m_gObjMainCam= GameObject.Find("CameraInGame");
		
		
		m_Ani = GetComponent<Animation>();
		
		for (int i = 0; i < m_szAniList.Length; i++)
		{
			if (m_Ani.GetClip(m_szAniList[i]))
			{
				// Idle, run, walk and clear loop; every other clip plays once, so one-shot actions
				// end and the timers return to idle.
				if (!(m_szAniList[i] == m_szAniList[aniIdle] || m_szAniList[i] == m_szAniList[aniRun] || m_szAniList[i] == m_szAniList[aniWalk] || m_szAniList[i] == m_szAniList[aniClear]))
				{
					m_Ani.GetClip(m_szAniList[i]).wrapMode = WrapMode.Once;
				}
				else
				{
					m_Ani.GetClip(m_szAniList[i]).wrapMode = WrapMode.Loop;
				}
			}
		}
		
		// 보너스 게임에서 변경되는 캐릭터와 그래픽의 상수 값 초기화
		// 이 값만 바꿔주면된다. 어차피 어떤 수치를 바라는 것은 아님.
		if (InGameManager.BonusGameRun)
		{
			g_fWidth = 40f;					// 인게임 보다 작은 보너스 게임에 맞게 폭 변경
			g_fHeight = 40f;				// 인게임 보다 작은 보너스 게임에 맞게 높이 변경		
		}
		
		if (m_iIndex == chaHero)
		{
			// The hero's first jump clip plays at 0.65 speed.
			m_Ani["run_jump01"].speed = 0.65f;
		}
		
		if (m_iIndex == chaSword)
		{
			// Non-swordman characters find the swordman by its fixed object name.
			// CheckSwordmanIsTrue needs it.
			m_ObjSwordman = gameObject;
		}
		else
		{
			m_ObjSwordman = GameObject.Find("1_Swordman").gameObject;
		}
		
		SetLevel();
		SetHp();
		SetIdleAni();
		
		// Clip lengths used by HeroMove's idle delay.
		m_fWalkTime = m_Ani.GetClip(m_szAniList[aniWalk]).length;
		m_fRunTime = m_Ani.GetClip(m_szAniList[aniRun]).length;
		
		// Started by name so it can be stopped by name. The 0.5 s step is also what CharacterTimer
		// subtracts each time.
		StartCoroutine("CharacterTimer", 0.5f);
	}
	
	int SetCurAttackKind()
	{
		// Only the hero has several kinds. Others return fire, and their attacks use slot 0.
		if (m_iIndex != chaHero)
		{
			return atkKindFire;
		}
		
		// Maps the right-hand item index to a kind. For example, index 3 gives ice, so the hero
		// plays "attack1" and uses slot 1 timings. Indices outside 0 to 8 keep the previous kind.
		switch (m_iCurEquippedRight)
		{
		case 0:
			m_iAttackKind = atkKindPhysical;
			break;
		case 1:
			m_iAttackKind = atkKindPhysical;
			break;
		case 3:
			m_iAttackKind = atkKindIce;
			break;
		case 2:
			m_iAttackKind = atkKindFire;
			break;
		case 4:
			m_iAttackKind = atkKindPhysical;
			break;
		case 5:
			m_iAttackKind = atkKindFire;
			break;
		case 6:
			m_iAttackKind = atkKindIce;
			break;
		case 7:
			m_iAttackKind = atkKindFire;
			break;
		case 8:
			m_iAttackKind = atkKindIce;
			break;
		}
		
		return m_iAttackKind;
	}
	
	void Move()
	{
		float fPlus = 0f;

		// Knockback slides the character against m_vDir, starting at run speed and losing half of
		// it per second. For example, at run speed 200 it is 100 after 1 s and stops at 2 s.
		if (m_bNockBack)
		{
			m_fCurSpeed = m_fRunSpeed - ((Time.time - m_fNockBackTime) * m_fRunSpeed * 0.5f);
			if (m_fCurSpeed < 0f)
			{
				m_fCurSpeed = 0f;
			}
			
			m_trans.Translate(m_vDir * -m_fCurSpeed * Time.deltaTime);
			return;
		}
		
		if (m_fCurSpeed == 0f)
		{
			return;
		}
		
		// Speed applies only while a walk or run clip plays, during knockback, or in the bonus
		// game. Otherwise it is zeroed.
		if (!CurAniMoveStatus())
		{
			m_fCurSpeed = 0f;
			return;
		}
		
		// In the bonus game an extra push is added: the full speed on the ground, half while
		// jumping.
		if (InGameManager.BonusGameRun)
		{
			if (!g_bJump)
			{
				fPlus = m_fCurSpeed;
			}
			else
			{
				fPlus = m_fCurSpeed * 0.5f;
			}
		}
							 
		// Follower catch-up is ignored in attack mode.
		float fLineSpeed = GetLineSpeed(m_fCurSpeed);
		
		if (m_iActionFlag == actionAttack)
		{
			fLineSpeed = 0f;
		}
		
		// 최종적으로 이동하는 로직의 픽셀
		// 기존 이동은 x 만 변하므로 * Time.timeScale은 없었으나
		// 보너스 게임의 경우 jump 에 의해 배속했을 때 높아지는 속도까지 반영하기 때문에 * Time.timeScale 을 추가하여야한다
		float fCurPlus = (m_fCurSpeed + fLineSpeed + fPlus) * Time.deltaTime * Time.timeScale;	// 기본 이동 픽셀, 보너스 게임에서는 추가 픽셀
		
		if (m_bNockBack)
		{
			fCurPlus *= -1;
		}
		
		// The total includes Time.timeScale as well as deltaTime, so a sped-up game also speeds up
		// this movement.
		m_trans.Translate(m_vDir * fCurPlus);
		
		// 이동하다가 맵 상의 벽을 뚫고 못가게 하기 위한 로직
		// 튕겨나갔다가 도로 들어오기 때문에 다시 일부러 벽 쪽으로 이동하면 된다.
		if (m_trans.position.x < -500)
		{
			// Snaps back inside -500 and reports no movement for this frame, so the camera does
			// not scroll.
			m_trans.position = new Vector3(-499, m_trans.position.y, m_trans.position.z);
			fCurPlus = 0;
		}
		
		// The hero scrolls the camera by the same distance it moved.
		if (m_iIndex == chaHero)
		{
			// 스크롤 이동 로직
			m_gObjMainCam.GetComponent<InGameManager>().ScrollMove(fCurPlus);
		}
		
		if (InGameManager.BonusGameRun && g_bJump)
		{
			// 새로운 jump
			// 점프 파워 만큼 위쪽으로 짐프
			m_trans.position += (new Vector3(0f, 1f, 0f) * g_fJumpPower * Time.deltaTime);
			// Power falls by time × gravity × 600 each second, so the fall speeds up the longer
			// the jump lasts.
			g_fJumpPower -= g_fJumpTime * g_fGravity * 600.0f * Time.deltaTime;
			g_fJumpTime += Time.deltaTime;
			
			// 점프 하한선
			if (m_trans.position.y < 138f)
			{
				// Landing is at y 138, the same ground height that SetDie, SetClear and knockback
				// snap to. A delay of 15% of the run clip blocks the next jump.
				g_bJump = false;
				g_fJumpTime = 0f;
				g_fJumpPower = 0f;
				m_fJumpDelay = m_Ani.GetClip(m_szAniList[aniRun]).length * 0.15f;
				
				// 정 위치 기억시키기
				m_trans.position = new Vector3(m_trans.position.x, 138, m_trans.position.z); 
			}
		}
	}
	
	// jump 동작구현
	public void SetJump(float fPower)
	{
		// Bonus game only. A jump starts from the run clip or chains once from the first jump
		// clip. The second jump clip cannot chain further.
		if (!InGameManager.BonusGameRun)
		{ return; }
		// 점프 도중에는 또 점프할 수 없기 때문에 막는다.
		if (m_fJumpDelay > 0f)
		{ return; }

		if (!m_szCurAniName.Equals(m_szAniList[aniRun]) && !m_szCurAniName.Equals(m_szAniList[aniRunJump1]))
		{ return; }
		
		if (m_szCurAniName.Equals(m_szAniList[aniRunJump2]))
		{ return; }
		
		// 뛰어다니는 상황을 기준으로 jump 동작 구현

		if (m_szCurAniName.Equals(m_szAniList[aniRunJump1]))	// 2단 JUMP
		{
			// A double jump restarts the jump time and replaces the power with 1.2 times fPower.
			// For example, 500 becomes 600.
			SetAnimation(playNew, m_szAniList[aniRunJump2]);
			g_fJumpTime = 0f;
			fPower *= 1.2f;
			PlayerprefManager.scSp.SoundPlayOneshot(ConstList.SL_hero_Doublejump, PlayerPrefs.GetFloat("EffectVolume", 0.8f));
		}
		else	// 1단 JUMP
		{
			SetAnimation(playNew, m_szAniList[aniRunJump1]);
			PlayerprefManager.scSp.SoundPlayOneshot(ConstList.SL_hero_jump, PlayerPrefs.GetFloat("EffectVolume", 0.8f));
		}
		
		// 보너스 게임의 JUMP 구현에 필요한 수치
		// 초기 점프파워 초기화
		// Jump를 시작했음을 알림
		g_fJumpPower = fPower;
		g_bJump = true;
	}
	
	float GetLineSpeed(float fCurSpeed)
	{
		// Extra follower speed that restores the initial offset from the hero. It is zero while
		// the shared flag is attack (except for the book character) and always zero for the hero.
		if (CharacterInfo.g_iActionFlag == actionAttack && m_iIndex != chaBook)
		{
			return 0f;
		}

		if (m_iIndex  == chaHero)
		{
			return 0f;
		}
		
		float fPosX = m_gObjHero.transform.position.x - m_trans.position.x;
		
		// Acts only when the offset drifts by more than 10. For example, initial 100 and current
		// 80 gives -2.5 times speed, a net of -1.5 times, while 130 gives +2.5 times, a net of 3.5
		// times.
		if (GetLengthX(m_fInitLength, fPosX) > 10f)
		{
			if (fPosX < m_fInitLength)
			{
				return fCurSpeed * -2.5f;
			}
			else
			{
				return fCurSpeed * 2.5f;
			}
		}
		
		return 0f;
		
	}
	
	bool CurAniMoveStatus()
	{
		// Move applies speed only when this returns true.
		if (m_Ani.IsPlaying(m_szAniList[aniRun]))
		{
			return true;
		}
		
		if (m_Ani.IsPlaying(m_szAniList[aniWalk]))
		{
			return true;
		}
		
		if (m_bNockBack)
		{
			return true;
		}
		
		// 보너스 게임에서는 특수한 애니 상황이 아니므로 그대로 움직여야한다
		if (InGameManager.BonusGameRun)
		{
			return true;
		}
		
		return false;
	}
	
	// Update is called once per frame
	void Update()
	{
		if (Input.GetKeyDown("space"))
		{
			m_iHp -= 1000;
		}
		
		// Order each frame: a global stop flag, the bonus-game restriction to the hero, the death
		// fade, the sound on clip change, and then, only while alive, AI, Move and the frame
		// timers.
		if (CharacterInfo.g_bUpdateReturn){ return; }
		
		// 보너스 게임에서는 에너미가 없으므로 전부 실행되지 않아도 된다
		if (InGameManager.BonusGameRun)
		{
			if (m_iIndex != chaHero)
			{ return; }
		}
		
		if (m_bMinAlpha)
		{
			if (CharacterInfo.g_matDie[m_iIndex].color.a > 0f)
			{
				// Alpha drops by deltaTime each frame, so the shared death material fades from 1
				// to 0 in about one second.
				CharacterInfo.g_matDie[m_iIndex].color += new Color(0f, 0f, 0f, -Time.deltaTime);
			}
		}
		
		// The sound check runs before the death check. PlayEfSound itself stays silent once HP is
		// 0.
		if (!m_szOldAniName.Equals(m_szCurAniName))
		{
			PlayEfSound(m_szCurAniName);
			m_szOldAniName = m_szCurAniName;
		}
		
		if (tag == "Die")
		{
			return;
		}
		
		AI(m_iIndex);
		Move();
		
		CharacterTimer2(Time.deltaTime);
	}
	
	public void ChaMsgVisible(bool bVisible)
	{
		// Dead characters and the book character never show a bubble.
		if (tag.Equals("Die"))
		{
			bVisible = false;
		}
		if (m_iIndex == chaBook)
		{
			bVisible = false;
		}
		float fVolume = PlayerPrefs.GetFloat("EffectVolume", 0.8f);
		int iPlaySndIdx = -1;
		if (m_iIndex == chaHero)	{ iPlaySndIdx = ConstList.SL_say_hero_comeon; }
		if (m_iIndex == chaSword)	{ iPlaySndIdx = ConstList.SL_say_tanker_poop; }
		if (m_iIndex == chaArcher)	{ iPlaySndIdx = ConstList.SL_say_archer_boring; }
		if (m_iIndex == chaWizard)	{ iPlaySndIdx = ConstList.SL_say_mage_sleepy; }
		
		
		m_iLanguage = PlayerPrefs.GetInt("Language", langKor);
		int i = 0;
		
		if (bVisible)
		{
			// Opening is skipped while a bubble is already up, and also unless MsgCharIdx names
			// this character.
			if (m_ObjMsgText.gameObject.active)
			{
				return;
			}
			
			if (MsgCharIdx != m_iIndex) { return; }
			
			if (m_iLanguage == langKor)
			{
				// Picks a random frame from the language's table. The same index later offsets the
				// voice constant, so voice clips pair with message frames by position.
				i = Random.Range(0, g_iChaMsgIdxKor.Length);
				m_ObjMsgText.GetComponent<AuiSprite>().SetFrame(g_iChaMsgIdxKor[i]);
			}
			if (m_iLanguage == langEng)
			{
				i = Random.Range(0, g_iChaMsgIdxEng.Length);
				m_ObjMsgText.GetComponent<AuiSprite>().SetFrame(g_iChaMsgIdxEng[i]);
			}
			if (m_iLanguage == langJpn)
			{
				i = Random.Range(0, g_iChaMsgIdxJpn.Length);
				m_ObjMsgText.GetComponent<AuiSprite>().SetFrame(g_iChaMsgIdxJpn[i]);
			}
			
			if (m_iIndex == chaHero)	// hero
			{
				m_ObjMsgBoard.GetComponent<AuiSprite>().SetFrame(0);
			}
			else
			{
				m_ObjMsgBoard.GetComponent<AuiSprite>().SetFrame(1);
			}
			
			m_ObjMsgBoard.gameObject.SetActiveRecursively(true);
			m_ObjMsgText.gameObject.SetActiveRecursively(true);
			// Shown for 1 s. CharacterTimer hides it in 0.5 s steps.
			m_fCharacterMsgTime = 1f;
			// The book character has no voice constant and stays at -1, so nothing plays.
			if (iPlaySndIdx > 0)	PlayerprefManager.scSp.SoundPlayOneshot(iPlaySndIdx + i, fVolume);
		}
		else
		{
			m_fCharacterMsgTime = 0f;
			m_ObjMsgBoard.gameObject.SetActiveRecursively(false);
			m_ObjMsgText.gameObject.SetActiveRecursively(false);
		}
	}
	
	public void ActiveLevelUp()
	{
		// Shows the effect for one clip length, then refreshes the level label and the archer's
		// arrow count from saved data.
		m_ObjLevelUp.gameObject.SetActiveRecursively(true);
		m_ObjLevelUp.GetComponent<Animation>().Play();
		StartCoroutine(ObjVisibleFalse(m_ObjLevelUp.gameObject, m_ObjLevelUp.GetComponent<Animation>().clip.length));
		SetLevel();
	}
	
	public void ActiveHeal(int iAddHp)
	{
		// Dead characters cannot be healed.
		if (tag.Equals("Die"))
		{
			return;
		}
		
		m_ObjHeal.gameObject.SetActiveRecursively(true);
		m_ObjHeal.GetComponent<Animation>().Play();
		StartCoroutine(ObjVisibleFalse(m_ObjHeal.gameObject, m_ObjHeal.GetComponent<Animation>().clip.length));
		
		// Clamped to max. For example, 80 + 50 with max 100 gives 100, while the text still shows
		// +50.
		m_iHp += iAddHp;
		if (m_iHp > m_iMaxHp)
		{
			m_iHp = m_iMaxHp;
		}
		SetHp();
		ShowDamageText(iAddHp, false);
	}
	
	IEnumerator ObjVisibleFalse(GameObject Obj, float fWait)
	{
		yield return new WaitForSeconds(fWait);
		
		Obj.SetActiveRecursively(false);
	}
	
	IEnumerator ObjVisibleTrue(GameObject Obj, float fWait)
	{
		yield return new WaitForSeconds(fWait);
		
		Obj.SetActiveRecursively(true);
	}
	
	Transform FindChildAll(Transform parent, string findeName)
	{
		// Searches the whole hierarchy, including parent. The last match wins, and null is
		// returned when there is none.
		Transform[] childTrans = parent.GetComponentsInChildren<Transform>();
		Transform retObj = null;
		foreach(Transform child in childTrans)
		{
			if(child.name.Equals(findeName))
			{retObj = child;}
		}
		
		return retObj;
	}
	
	void SetDefaultAni()
	{
		// Ends any one-shot action: clears the action time and the attack flags, picks idle or
		// walk, and restores AI.
		sndCurIndex = -1;
		m_fActionTime = 0f;

		
		if (m_bAttack)
		{
			m_bAttack = false;
			m_bFire = false;
		}
		
		// After a knockback the hero goes idle, while followers resume walking with AI forced on.
		if (m_bNockBack)
		{
			m_bNockBack = false;
			m_fNockBackTime = 0f;
			m_bAImode = true;
			
			
			if (m_iIndex == chaHero)
			{
				SetAnimation(playNew, m_szAniList[aniIdle]);
			}
			else
			{
				SetMoveAction(true, CharacterInfo.g_fMinWalkSpeed);
			}
		}
		else
		{
			// After other actions the AI state saved when the action began is restored.
			SetAnimation(playNew, m_szAniList[aniIdle]);
			
			m_bAImode = m_bAImodeTemp;
		}
		
		// The action time is already 0 here, so a deferred miss plays at once.
		if (m_bNextisMiss)
		{
			SetMiss();
			m_bNextisMiss = false;
		}
		
		// Speed is zeroed last. A follower leaving knockback shows the walk clip and moves only
		// once AI sets a speed on a later frame.
		m_fCurSpeed = 0f;
		if (m_iIndex == chaHero)
		{
			// The hero never runs AI, whatever was restored above.
			m_bAImode = false;
		}
	}
	
	void SetBullet(int iCurAtkType)
	{
		GameObject Obj = null;
		GameObject ObjTarget = null;
		DamageInfo scDamageInfo = null;
		EnemyManager scEnemyManager = null;
		TargetWeapon scTargetWeapon = null;
		missile scMissileBullet = null;
		
		// The hero's shot per kind. Fire and physical spawn objects 70 units ahead of the weapon
		// bone and carry the damage as the object's name; ice hits at once with no projectile.
		switch(iCurAtkType)
		{
		case atkKindFire:				// 화염공격; 알림, 표시만
			// Fire spawns the hero's "Atk" prefab, which is given the missile prefab and no
			// target. Its tag holds the character index.
			Obj = (GameObject)Instantiate(Resources.Load("_Prefab/Bullet/Atk" + m_iIndex.ToString()), FindChildAll(m_trans, "bn_weapon").transform.position + new Vector3(70f, 0f, 0f), Quaternion.identity);
			scTargetWeapon = Obj.GetComponent<TargetWeapon>();
			scTargetWeapon.g_WeaponPrefab = m_gObjMissile[m_iCurEquippedRight];
			
			scTargetWeapon.m_gObjTarget = null;
			
			scTargetWeapon.g_vArrowPlaneSize = m_trans.localScale * m_gObjMissile[m_iCurEquippedRight].transform.localScale.x;
			scTargetWeapon.g_fPosRandMin = 0f;
			scTargetWeapon.g_fPosRandMax = 1f;
			
			Obj.tag = m_iIndex.ToString();
			Obj.name = m_iAttackDamage[atkKindFire].ToString();
			
			m_bFire = true;
			break;
		case atkKindPhysical:				// 물리공격; 날아가는 타입
			
			// Physical clones the equipped missile and sends it downward at 800, tagged
			// "PlayerCollider" on layer 20, with a DamageInfo holding the physical damage.
			Obj = (GameObject)Instantiate(m_gObjMissile[m_iCurEquippedRight], FindChildAll(m_trans, "bn_weapon").transform.position + new Vector3(70f, 0f, 0f), Quaternion.Euler(0f, 0f, 100f));
			Obj.transform.localScale = m_trans.localScale * m_gObjMissile[m_iCurEquippedRight].transform.localScale.x;
			Obj.name = m_iAttackDamage[atkKindPhysical].ToString();
			Obj.AddComponent<missile>();
			
			scMissileBullet = Obj.GetComponent<missile>();
			scMissileBullet.DownRot = true;
			scMissileBullet.TargetAngle = false;
			
			scMissileBullet.g_vDir = -Vector3.up;
			scMissileBullet.g_fSpeed = 800f;
			
			scMissileBullet.g_fDownRot = -30f;
			
			Obj.tag = "PlayerCollider";
			Obj.GetComponent<missile>().szKeepTag = Obj.tag;
			Obj.layer = 20;
			
			Obj.AddComponent<DamageInfo>();
			scDamageInfo = Obj.GetComponent<DamageInfo>();
			scDamageInfo.iKind = 0;
			scDamageInfo.iWidth = 100;
			scDamageInfo.iHeight = 100;
			scDamageInfo.iDamage = m_iAttackDamage[atkKindPhysical];
			scDamageInfo.bSkill = true;
			
			break;
		case atkKindIce:				// 얼음공격; 범위 타입
			
			// Ice damages the nearest enemy directly when its signed distance is below the damage
			// reach, so enemies behind qualify as well.
			ObjTarget = FindEnemy();					// 존재하는 에너미 중 가장 가까운 적의 정보를 가져온다
			
			// 범위 공격으로 존재하지 않으면 공격하지 않지만
			// 원거리에서 이미 에너미가 아닌데 Die 안해서 걸릴 수 있으니 여기서 한번 더 체크해보자
			if (ObjTarget)
			{
				scEnemyManager = ObjTarget.GetComponent<EnemyManager>();
				
				// 해당 레이인지를 검사하자
				if (scEnemyManager.g_gObjCenter.transform.position.x - m_trans.position.x < m_fDamageLength)
				{
					scEnemyManager.SetDamage(0, m_iAttackDamage[atkKindIce], 0, false, false);
				}
			}
			break;
		}
	}
	
	void FireWeapon()
	{
		DamageInfo scDamageInfo = null;					// 공격 범위 체크를 위한 변수
		GameObject Obj = null;
		EnemyManager scEnemyManager = null;
		TargetWeapon scTargetWeapon = null;
		missile scMissileBullet = null;
		
		// Called once per attack when m_fFireWeaponTime expires. Each character index has its own
		// kind of hit.
		switch (m_iIndex)	// hero
		{
		case chaHero:				// 물귀신
			SetBullet(m_iAttackKind);
			break;
		case chaSword:				// 완력
			// The swordman hits its current target directly when the target's centre is below y
			// 600 and within damage reach.
			if (m_gObjEnemy == null)
			{
				return;
			}
			scEnemyManager = m_gObjEnemy.GetComponent<EnemyManager>();
			
			#region 물리공격
			Vector3 vEnemyPos = scEnemyManager.g_gObjCenter.transform.position;
			if (vEnemyPos.y < 600f)
			{
				if (scEnemyManager.g_gObjCenter.transform.position.x - m_trans.position.x <= m_fDamageLength)
				{
					scEnemyManager.SetDamage(1, m_iAttackDamage[0], 1, false, false);
				}
			} // end vEnemyPos.y < 600.0
			#endregion
			
			m_bFire = true;
			break;
		case chaArcher:				// 궁예; 수에 따라 발사하는 화살 차이
			
			// The archer spawns one targeted arrow per level-based count. The spread range uses
			// integer division: 3 arrows give min -70 × (4 / 2) = -140 and max 213, while 2 arrows
			// give -70 and 142.
			for (int i = 0; i < m_iArcherArrowCount; i++)
			{
				Obj = (GameObject)Instantiate(Resources.Load("_Prefab/Bullet/Atk" + m_iIndex.ToString()), FindChildAll(m_trans, "bn_weapon").transform.position + new Vector3(35f, 70f, 0f), Quaternion.identity);
				scTargetWeapon = Obj.GetComponent<TargetWeapon>();
				scTargetWeapon.g_WeaponPrefab = m_gObjMissile[m_iCurEquippedRight];
				scTargetWeapon.m_gObjTarget = m_gObjEnemy;
				scTargetWeapon.g_vArrowPlaneSize = m_trans.localScale * m_gObjMissile[m_iCurEquippedRight].transform.localScale.x;
				
				scTargetWeapon.g_fPosRandMin = (-70 * ((m_iArcherArrowCount + 1) / 2));
				scTargetWeapon.g_fPosRandMax = (71 * m_iArcherArrowCount);
				
				Obj.tag = m_iIndex.ToString();
				Obj.name = m_iAttackDamage[0].ToString();
			}
			
			m_bFire = true;
			break;
		case chaWizard:				// 법강시
			
			// The wizard launches a bolt that homes on its current target at speed 300, with layer
			// 20 set on the bolt and its direct children.
			Obj = (GameObject)Instantiate(Resources.Load("character/cha3/prefep/feb_cha3_energybolt"), FindChildAll(m_trans, "bn_weapon").transform.position + new Vector3(70f, 0f, 0f), Quaternion.Euler(0f, 180f, 90f));
			Obj.transform.localScale = m_trans.localScale;
			
			Obj.name = m_iAttackDamage[0].ToString();
			Obj.AddComponent<missile>();
			
			scMissileBullet = Obj.GetComponent<missile>();
			scMissileBullet.g_ObjTarget = m_gObjEnemy;
			scMissileBullet.MoveToTarget = true;
			scMissileBullet.TargetAngle = false;
			scMissileBullet.g_fSpeed = 300f;

			Obj.tag = "PlayerCollider";
			scMissileBullet.szDestroy = Obj.tag;
			Obj.gameObject.layer = 20;
			
			for (int i = 0; i < Obj.transform.GetChildCount(); i++)
			{
				Obj.transform.GetChild(i).gameObject.layer = 20;
			}
			
			Obj.AddComponent<DamageInfo>();
			scDamageInfo = Obj.GetComponent<DamageInfo>();
			scDamageInfo.iKind = 3;
			scDamageInfo.iWidth = 100;
			scDamageInfo.iHeight = 100;
			scDamageInfo.iDamage = m_iAttackDamage[0];
			break;
		// The book character has no hit here.
		case chaBook:				// 무당
			break;
		}
	}
	
	bool SetAnimation(int iMode, string szAniName)
	{
		// While jumping, only the second jump, knockback and death clips are accepted, unless
		// actions are stopped.
		if (g_bJump && !szAniName.Equals(m_szAniList[aniRunJump2]) && !szAniName.Equals(m_szAniList[aniKnockback]) && !szAniName.Equals(m_szAniList[aniDie]) && !m_bActionStop)
		{ return false; }

		// Once tagged "Die", every request is refused. SetDie therefore plays the death clip
		// before setting the tag.
		if (tag == "Die")
		{
			return false;
		}
		
		// Asking again for the current clip is refused and returns false. A one-shot clip only
		// restarts after some other clip has been requested.
		if (m_szCurAniName == szAniName)
		{
			return false;
		}

		// The name is recorded and effects are switched before the crossfade. Update uses the
		// recorded name to trigger sounds.
		m_szCurAniName = szAniName;
		
		SetVisibleEffect(szAniName);
		
		if (iMode == playNew)
		{
			m_Ani.CrossFade(szAniName);
		}
		
		if (iMode == playQueue)
		{
			m_Ani.CrossFadeQueued(szAniName);
		}
		
		return true;
	}
	
	void PlayEfSound(string szAniName)
	{
		// Plays the sound for a newly started clip according to the table for this character. It
		// is silent once HP is 0.
		if (m_iHp <= 0)
		{
			return;
		}
		
		m_audioSource.volume = g_fEfVolume;
		
		switch (m_iIndex)
		{
		case chaHero:				// hero
			if (szAniName.Equals(m_szAniList[aniAttack]))
			{
				// The early return leaves the whole method when that clip is already current.
				// SetDefaultAni resets sndCurIndex so the next attack plays it again.
				if (sndCurIndex == ConstList.SL_hero_atk_fire)
				{
					return;
				}
				
				sndCurIndex = ConstList.SL_hero_atk_fire;
				
				m_audioSource.clip = PlayerprefManager.scSp.GetAudioClip(sndCurIndex);
				m_audioSource.loop = false;
				m_audioSource.Play();
			}
			if (szAniName.Equals(m_szAniList[aniAttack2]))
			{
				if (sndCurIndex == ConstList.SL_hero_atk_ice)
				{
					return;
				}
				
				sndCurIndex = ConstList.SL_hero_atk_ice;
				
				m_audioSource.clip = PlayerprefManager.scSp.GetAudioClip(sndCurIndex);
				m_audioSource.loop = false;
				m_audioSource.Play();
			}
			if (szAniName.Equals(m_szAniList[aniAttack3]))
			{
				if (sndCurIndex == ConstList.SL_hero_atk_physcal)
				{
					return;
				}
				
				sndCurIndex = ConstList.SL_hero_atk_physcal;
				
				m_audioSource.clip = PlayerprefManager.scSp.GetAudioClip(sndCurIndex);
				m_audioSource.loop = false;
				m_audioSource.Play();
			}
			if (szAniName.Equals(m_szAniList[aniRun]))
			{
				if (sndCurIndex == ConstList.SL_hero_run)
				{
					return;
				}
				
				sndCurIndex = ConstList.SL_hero_run;
				
				m_audioSource.clip = PlayerprefManager.scSp.GetAudioClip(sndCurIndex);
				m_audioSource.loop = false;
				m_audioSource.Play();
			}
			break;
		case chaSword:				// sword
			if (szAniName.Equals(m_szAniList[aniAttack]))
			{
				if (sndCurIndex == ConstList.SL_tanker_atk)
				{
					return;
				}
				
				sndCurIndex = ConstList.SL_tanker_atk;
				
				m_audioSource.clip = PlayerprefManager.scSp.GetAudioClip(sndCurIndex);
				m_audioSource.loop = false;
				m_audioSource.Play();
			}
			if (szAniName.Equals(m_szAniList[aniRun]))
			{
				if (sndCurIndex == ConstList.SL_tanker_run)
				{
					return;
				}
				
				sndCurIndex = ConstList.SL_tanker_run;
				
				m_audioSource.clip = PlayerprefManager.scSp.GetAudioClip(sndCurIndex);
				m_audioSource.loop = false;
				m_audioSource.Play();
			}
			if (szAniName.Equals(m_szAniList[aniDamage]))
			{
				if (sndCurIndex == ConstList.SL_tanker_damage)
				{
					return;
				}
				
				sndCurIndex = ConstList.SL_tanker_damage;
				
				m_audioSource.clip = PlayerprefManager.scSp.GetAudioClip(sndCurIndex);
				m_audioSource.loop = false;
				m_audioSource.Play();
			}
			break;
		case chaArcher:				// archer
			if (szAniName.Equals(m_szAniList[aniAttack]))
			{
				if (sndCurIndex == ConstList.SL_archer_atk)
				{
					return;
				}
				
				sndCurIndex = ConstList.SL_archer_atk;
				
				m_audioSource.clip = PlayerprefManager.scSp.GetAudioClip(sndCurIndex);
				m_audioSource.loop = false;
				m_audioSource.Play();
			}
			if (szAniName.Equals(m_szAniList[aniDamage]))
			{
				if (sndCurIndex == ConstList.SL_archer_damage)
				{
					return;
				}
				
				sndCurIndex = ConstList.SL_archer_damage;
				
				m_audioSource.clip = PlayerprefManager.scSp.GetAudioClip(sndCurIndex);
				m_audioSource.loop = false;
				m_audioSource.Play();
			}
			break;
		case chaWizard:				// mage
			if (szAniName.Equals(m_szAniList[aniAttack]))
			{
				if (sndCurIndex == ConstList.SL_mage_atk)
				{
					return;
				}
				
				sndCurIndex = ConstList.SL_mage_atk;
				
				m_audioSource.clip = PlayerprefManager.scSp.GetAudioClip(sndCurIndex);
				m_audioSource.loop = false;
				m_audioSource.Play();
			}
			if (szAniName.Equals(m_szAniList[aniDamage]))
			{
				if (sndCurIndex == ConstList.SL_mage_damage)
				{
					return;
				}
				
				sndCurIndex = ConstList.SL_mage_damage;
				
				m_audioSource.clip = PlayerprefManager.scSp.GetAudioClip(sndCurIndex);
				m_audioSource.loop = false;
				m_audioSource.Play();
			}
			
			break;
		case chaBook:				// shaman
			if (szAniName.Equals(m_szAniList[aniAttack]))
			{
				if (sndCurIndex == ConstList.SL_shaman_atk)
				{
					return;
				}
				
				sndCurIndex = ConstList.SL_shaman_atk;
				
				m_audioSource.clip = PlayerprefManager.scSp.GetAudioClip(sndCurIndex);
				// The shaman's attack and walk sounds loop. The others play once.
				m_audioSource.loop = true;
				m_audioSource.Play();
			}
			if (szAniName.Equals(m_szAniList[aniWalk]))
			{
				if (sndCurIndex == ConstList.SL_shaman_walk)
				{
					return;
				}
				
				sndCurIndex = ConstList.SL_shaman_walk;
				
				m_audioSource.clip = PlayerprefManager.scSp.GetAudioClip(sndCurIndex);
				m_audioSource.loop = true;
				m_audioSource.Play();
			}
			if (szAniName.Equals(m_szAniList[aniDamage]))
			{
				if (sndCurIndex == ConstList.SL_shaman_damage)
				{
					return;
				}
				
				sndCurIndex = ConstList.SL_shaman_damage;
				
				m_audioSource.clip = PlayerprefManager.scSp.GetAudioClip(sndCurIndex);
				m_audioSource.loop = false;
				m_audioSource.Play();
			}
			break;
		}
	}
	
	public void SetMoveAction(bool bIsWalk, float fSpeed)
	{
		// Ignored while a one-shot action runs, so movement cannot cut an attack, hit or miss
		// short.
		if (m_fActionTime != 0f)
		{
			return;
		}
		
		m_fCurSpeed = fSpeed;
		if (bIsWalk)
		{
			SetAnimation(playNew, m_szAniList[aniWalk]);
		}
		else
		{
			SetAnimation(playNew, m_szAniList[aniRun]);
		}
	}
	
	public void SetIdleEvent()
	{
		// Plays the idle-event clip as a one-shot action that suspends AI and returns to idle when
		// it ends.
		if (m_bAttack)
		{
			return;
		}
		
		if (m_fActionTime != 0f)
		{
			return;
		}
		
		SetAnimation(playNew, m_szAniList[aniIdleEvent]);
		m_fActionTime = m_Ani.GetClip(m_szAniList[aniIdleEvent]).length;
		m_bAImodeTemp = m_bAImode;
		m_bAImode = false;
		m_fSetDefaultAniTime = m_fActionTime;
	}
	
	public void SetDie()
	{
		// Runs once. It clears the target, swaps every renderer to the shared death material at
		// full alpha, zeroes HP and plays the death clip before tagging "Die".
		if (tag.Equals("Die"))
		{
			return;
		}
		
		int i = 0;
		m_gObjEnemy = null;
		m_iActionFlag = actionAttack;

		CharacterInfo.g_matDie[m_iIndex].color = new Color(1f, 1f, 1f, 1f);
		for (i = 0; i < m_ObjAlpha.Length; i++)
		{
			{
				m_ObjAlpha[i].GetComponent<SkinnedMeshRenderer>().material = CharacterInfo.g_matDie[m_iIndex];
				m_bMinAlpha = false;
			}
		}
		m_iHp = 0;
		
		ChaMsgVisible(false);

		if (m_iIndex == chaBook)		// bookman
		{
			m_ObjBookIdleEf.gameObject.SetActiveRecursively(false);
			m_ObjBookMpEf.gameObject.SetActiveRecursively(false);
		}
		
		SetHp();
		SetAnimation(playNew, m_szAniList[aniDie]);
		tag = "Die";
		// Snaps to ground level in case death happened mid-jump or during knockback.
		thisTrans.position = new Vector3(thisTrans.position.x, 138f, thisTrans.position.z);
		
		if (m_iIndex == chaHero)
		{
			PlayerprefManager.scSp.SoundPlayOneshot(sndDeathIndex, PlayerPrefs.GetFloat("EffectVolume", 0.8f));
		}
		else
		{
			// A follower's death sound plays only while the hero is alive.
			if (!m_gObjHero.tag.Equals("Die"))
			{
				PlayerprefManager.scSp.SoundPlayOneshot(sndDeathIndex, PlayerPrefs.GetFloat("EffectVolume", 0.8f));
			}
		}
		
		m_fActionTime = m_Ani.GetClip(m_szAniList[aniDie]).length;
		
		// Followers are moved off-screen 1.1 s after the clip. Every character starts fading once
		// the clip ends.
		if (m_iIndex != chaHero)
		{
			StartCoroutine(DieCallback(m_fActionTime + 1.1f));
		}
		
		m_bAImodeTemp = m_bAImode;
		m_bAImode = false;
		
		StartCoroutine(SetMinAlpha(m_fActionTime));
	}
	
	private void AttackReset()
	{
		// Cancels a pending shot and the attack cooldown at once.
		m_fFireWeaponTime = 0f;
		m_fResetAttackDelayTime = 0f;
		m_bFireDelay = false;
	}
	
	public void SetDamage(int iDamage)
	{
		// With no monster index there is no knockback chance.
		SetDamage(iDamage, -1);
	}
	
	
	public void SetDamage(int iDamage, int iMonIndex)
	{
		bool bIsKnockBack = false;
		int iKnockBackRnd = 0;
		// Monster indices 1 to 57 supply a knockback percentage; other values give 0%.
		if (iMonIndex > 0 && iMonIndex < 58)
		{
			iKnockBackRnd = GameData.g_xMonsterInfo[iMonIndex].iKnockPersent;
		}
		
		// Defence is subtracted first. For example, 50 against 20 gives 30, and 50 against 60
		// gives -10, which is raised to 1. The jump is also cut short, even when the hit is later
		// ignored.
		iDamage -= m_iDef;
		g_fJumpPower = 0f;
		g_fJumpTime = 0f;
		
		if (iDamage < 0)
		{
			iDamage = 1;
		}
		
		// A hit equal to the previous one inside the 0.3 s window is ignored. A different value
		// still lands.
		if (iDamage == m_iBefDamage)
		{
			return;
		}
		
		m_iHp -= iDamage;
		m_fDamageDelay = 0.3f;
		m_iBefDamage = iDamage;
		
		ShowDamageText(iDamage, true);
		
		SetHp();
		
		// 넉백 뽑기
		if (Random.Range(0, 100) < iKnockBackRnd)
		{
			// For example, a percentage of 25 succeeds when the roll of 0 to 99 is below 25, a 25%
			// chance.
			bIsKnockBack = true;
		}
		
		if (m_iHp > 0)
		{
			PlayerprefManager.scSp.SoundPlayOneshot(sndDamageIndex, PlayerPrefs.GetFloat("EffectVolume", 0.8f));
			
			// 넉백 여부 체크
			if (bIsKnockBack && !m_bNockBack)
			{
				// Knockback applies only when not already knocked back. It snaps to ground height
				// and skips the damage clip.
				SetKnockback();
				m_trans.position = new Vector3(m_trans.position.x, 138, m_trans.position.z); 
				return;
			}
			
			// An attacking character takes the damage but keeps its attack clip.
			if (m_bAttack)
			{
				return;
			}
			if (!SetAnimation(playNew, m_szAniList[aniDamage]))
			{
				return;
			}
			
			m_fActionTime = m_Ani.GetClip(m_szAniList[aniDamage]).length;
			// After the damage clip, AI is switched back on, whatever it was before the hit.
			m_bAImodeTemp = true;
			m_bAImode = false;
			m_fSetDefaultAniTime = m_fActionTime;
		}
		else
		{
			// At 0 HP or below the character dies, and the hero's death ends the game.
			SetDie();
			
			if (m_iIndex == chaHero)
			{
				m_scInGameManager.SetGameOver();
			}
		}
	}
	
	public void SetKnockback()
	{
		// Move reads the flag and the start time to slide the character back until SetDefaultAni
		// clears them.
		SetAnimation(playNew, m_szAniList[aniKnockback]);
		m_fActionTime = m_Ani.GetClip(m_szAniList[aniKnockback]).length;
		m_fSetDefaultAniTime = m_fActionTime;
		m_bAImodeTemp = m_bAImode;
		m_bAImode = false;
		
		m_bNockBack = true;
		m_fNockBackTime = Time.time;
		
	}
	
	public void SetMiss()
	{
		// A miss during another action is deferred until SetDefaultAni.
		if (m_fActionTime != 0f)
		{
			m_bNextisMiss = true;
			
			return;
		}
		
		m_bNextisMiss = false;
		SetAnimation(playNew, m_szAniList[aniMiss]);
		m_fActionTime = m_Ani.GetClip(m_szAniList[aniMiss]).length;
		m_bAImodeTemp = m_bAImode;
		m_bAImode = false;
		m_fSetDefaultAniTime = m_fActionTime;
	}
	
	public void SetClear()
	{
		// Stops further movement and attacks, plays the clear clip and snaps to ground height.
		// Nothing schedules a return to idle.
		m_bActionStop = true;
		SetAnimation(playNew, m_szAniList[aniClear]);
		m_fActionTime = m_Ani.GetClip(m_szAniList[aniClear]).length;
		m_bAImodeTemp = m_bAImode;
		m_bAImode = false;
		
		thisTrans.position = new Vector3(thisTrans.position.x, 138, thisTrans.position.z);
	}
	
	public void SetIdle(float fWait)
	{
		// Schedules SetDefaultAni after fWait seconds and replaces any pending schedule.
		m_fSetDefaultAniTime = fWait;
	}
	
	public bool SetAttackAction()
	{
		// Starts the attack clip and arms three timers: the shot at fFireTime, idle at the clip
		// length + 0.1, and the cooldown at the clip length + fFireDelay. For example, a 1.0 s
		// clip with 0.4 and 0.5 fires at 0.4 s, idles at 1.1 s and frees the next attack about 1.5
		// s in.
		if (m_bAttack)
		{
			return false;
		}
		
		int iPlus = 0;
		
		// Only the hero offsets the clip and timing by attack kind. The others always use
		// "attack0" and slot 0.
		if (m_iIndex == chaHero)
		{
			iPlus = m_iAttackKind;
		}
		
		if (m_bFireDelay)
		{
			return false;
		}
		
		if (m_fActionTime != 0f)
		{
			return false;
		}
		
		// Restores the "Player" tag, for example after CharacterReset set "Reset".
		tag = "Player";
		SetAnimation(playNew, m_szAniList[aniAttack + iPlus]);
		m_fActionTime = m_Ani.GetClip(m_szAniList[aniAttack + iPlus]).length;
		m_fSetDefaultAniTime = m_fActionTime + 0.1f;
		m_fFireWeaponTime = m_fFireTime[iPlus];
		m_bAttack = true;
		m_bFire = false;
		
		m_bAImodeTemp = m_bAImode;
		
		m_bFireDelay = true;
		m_fResetAttackDelayTime = m_fActionTime + m_fFireDelay[iPlus];
		
		m_fCurMaxResetAttackDelayTime = m_fActionTime + m_fFireDelay[iPlus];
		
		return true;
	}
	
	IEnumerator SetTagToPlayer(float fWait)
	{
		yield return new WaitForSeconds(fWait);
		tag = "Player";
	}
	
	public void CharacterReset()
	{
		// Revives the character: full HP, idle in 0.1 s, and the "Reset" tag so it is no longer
		// treated as dead. Followers switch AI on and search for a target.
		m_iHp = m_iMaxHp;
		SetIdle(0.1f);
		tag = "Reset";
		m_bAImode = true;
		
		if (m_iIndex == chaHero)
		{
			m_bAImode = false;
		}
		else
		{
			m_gObjEnemy = FindEnemy();
		}
		
		m_bAImodeTemp = true;
		
		SetLevel();
		SetHp();
		
		// Restores the original materials at full alpha, undoing the death fade on the shared
		// materials.
		CharacterInfo.g_matOri[m_iIndex].color = new Color(1f, 1f, 1f, 1f);
		CharacterInfo.g_matDie[m_iIndex].color = new Color(1f, 1f, 1f, 1f);
		for (int i = 0; i < m_ObjAlpha.Length; i++)
		{
			m_ObjAlpha[i].GetComponent<SkinnedMeshRenderer>().material = CharacterInfo.g_matOri[m_iIndex];
		}
	}
	
	private void ShowDamageText(int iDamage, bool IsDamage)
	{
		GameObject ObjText = null;
		
		// Low-level rendering uses a text mesh ("- n" in red for damage, "+ n" in green for
		// healing). Otherwise it uses image-number prefabs. Both spawn 120 units above the
		// character.
		if (PlayerprefManager.bLowLevelRender)
		{
			ObjText = (GameObject)Instantiate(Resources.Load("_Prefab/UI/_CharacterInfo/TextDamage"), m_trans.position + new Vector3(0f, 120f, 0f), Quaternion.identity);

			if (IsDamage)
			{
				ObjText.GetComponent<TextMesh>().text = "- " + iDamage.ToString();
				ObjText.renderer.material.color = new Color(1f, 0f, 0f, 1f);
			}
			else
			{
				ObjText.GetComponent<TextMesh>().text = "+ " + iDamage.ToString();
				ObjText.renderer.material.color = new Color(0f, 1f, 0f, 1f);
			}
		}
		else
		{
			if (IsDamage)
			{
				ObjText = (GameObject)Instantiate(Resources.Load("_Prefab/UI/_InGameImgNum/ImgNumkidDam"), m_trans.position + new Vector3(0f, 120f, 0f), Quaternion.identity);
				ObjText.GetComponent<numManager>().numValue = iDamage;
			}
			else
			{
				ObjText = (GameObject)Instantiate(Resources.Load("_Prefab/UI/_InGameImgNum/ImgNumHeal"), m_trans.position + new Vector3(0f, 120f, 0f), Quaternion.identity);
				ObjText.GetComponent<numManager>().numValue = iDamage;
			}
		}
	}
	
	private void SetLevel()
	{
		string szLevel = string.Empty;
		// Re-reads the saved level for the label. For the archer it also updates the arrow count.
		m_iLevel = PlayerprefManager.GetCharLevel(m_iIndex);
		
		szLevel = m_iLevel.ToString();
		
		m_ObjTxtLevel.GetComponent<TextMesh>().text = szLevel;
		m_ObjTxtLevel.gameObject.active = true;
		
		if (m_iIndex == chaArcher)
		{
			m_iArcherArrowCount = GetArrowCount(m_iLevel);
		}
	}
	
	private int GetArrowCount(int iLevel)
	{
		// For example, level 10 gives 1 arrow, 11 gives 2, 45 gives 3 and 81 or more gives 5.
		int iRetCount = 1;
		
		if (iLevel <= 10)		// level ~ 10
		{
			iRetCount = 1;
		}
		else if (iLevel <= 30)	// level 11 ~ 30
		{
			iRetCount = 2;
		}
		else if (iLevel <= 60)	// level 31 ~ 60
		{
			iRetCount = 3;
		}
		else if (iLevel <= 80)	// level 61 ~ 80
		{
			iRetCount = 4;
		}
		else					// level 81 ~
		{
			iRetCount = 5;
		}
		
		return iRetCount;
	}
	
	private void SetHp()
	{
		// The HP bar is cropped to the HP ratio. Its frame changes at each quarter. For example,
		// 30 / 100 = 0.3 gives frame 2 and exactly 0.25 gives frame 3.
		float fCurMaxHp = (float)m_iMaxHp;
		float fCurHp = (float)m_iHp;
		float fCurValue = 0f;
		int iFrame = 0;
		
		if (fCurHp <= 0f)
		{
			fCurValue = 0f;
		}
		else
		{
			fCurValue = (fCurHp / fCurMaxHp);
		}
		
		if (fCurValue < 0f)
		{
			fCurValue = 0f;
		}
		
		m_ObjHpBar.GetComponent<AuiSprite>().crop = new Rect(0f, 0f, fCurValue, 1f);
		
		if (fCurValue <= 0.25f)
		{
			iFrame = 3;
		}
		else if (fCurValue <= 0.5f)
		{
			iFrame = 2;
		}
		else if (fCurValue <= 0.75f)
		{
			iFrame = 1;
		}
		else
		{
			iFrame = 0;
		}
		
		m_ObjHpBar.GetComponent<AuiSprite>().SetFrame(iFrame);
		
		// The level label hides while HP is 0 or below.
		if (m_iHp <= 0)
		{
			m_ObjTxtLevel.active = false;
		}
		else
		{
			m_ObjTxtLevel.active = true;
		}

	}

	public void SetAniStop()
	{
		m_Ani.Stop();
	}
	
	void ResetAttackDelay()
	{
		// Ends the attack cooldown when CharacterTimer's countdown expires, letting
		// SetAttackAction start a new attack.
		m_bFireDelay = false;
	}

	float GetTargetLengthX(float fA, float fB)
	{
		// Signed distance from fA to fB. For example, (10, 4) gives -6, whereas GetLengthX gives
		// 6.
		float fRet = 0f;
		
		fRet = fB - fA;
		
		return fRet;
	}
	
	IEnumerator SetMinAlpha(float fWait)
	{
		// Starts the death fade in Update after the death clip, and hides all effect groups
		// through a name that matches none.
		yield return new WaitForSeconds(fWait);
		
		m_bMinAlpha = true;
		
		SetVisibleEffect("VisibleFalse");
	}
	
	
	IEnumerator DieCallback(float fWait)
	{
		// Keeps y and z and moves the dead follower to x -1400.
		yield return new WaitForSeconds(fWait);
		{
			thisTrans.position = new Vector3(-1400f, thisTrans.position.y, thisTrans.position.z);
		}
	}
}
