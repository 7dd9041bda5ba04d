using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Plays the intro cutscene as a state machine in CurIntroNum. The cha constants index
/// m_ObjCharacter, m_Ani, m_scIntroTxtBox and the item name tables alike. Move states advance when
/// a distance check passes. Talk states advance once straight away and again when a NextActionFalg
/// timer fires.
/// </summary>
public class IntroManager : MonoBehaviour {
	
	// 캐릭터 종류(캐릭터 순서 중요 각 번호에 맞게 제작된 코드)
	private const int chaHero		= 0;	// 용사 
	private const int chaSword		= 1;	// 기사 	
	private const int chaArcher		= 2;	// 궁수
	private const int chaWizard		= 3;	// 마법사
	private const int chaBook		= 4;	// 책
		
	// 애니메이션 인덱스 
	private const int aniIdle		= 0;
	private const int aniWalk		= 1;
	private const int aniRun		= 2;
	private const int aniIdleEvent	= 3;
	private const int aniDamage		= 4;
	private const int aniKnockback	= 5;
	private const int aniMiss		= 6;
	private const int aniDie		= 7;
	private const int aniClear		= 8;
	private const int aniAttack		= 9;
	private const int aniAttack2	= 10;
	private const int aniAttack3	= 11;
	private const int aniRunJump1	= 12;
	private const int aniRunJump2	= 13;
		
	private const int HeroRunFront			= 0;
	private const int HeroMeetBook			= 1;
	
	/// <summary>
	/// Hold states have no case in IntroAction, so nothing moves and the scroll gets zero while a
	/// NextActionFalg timer runs. The timer then steps on to the next move state.
	/// </summary>
	private const int Hold					= 2;
	private const int MoveToTanker			= 3;
	private const int MeetTanker            = 4; 
	
	private const int Hold2					= 5;
	private const int MoveToArcher			= 6;
	private const int MeetArcher            = 7;
	
	private const int Hold3					= 8;
	private const int MoveToDragon			= 9;
	private const int LoadNextScene			= 10;
	// BG
	public GameObject[]		m_gObjMoveBG;
	public Material[]		g_matBG;
	public Texture[]		g_TexBG0;
	public Texture[]		g_TexBG1;
	// 카메라
	private float			m_fStartPlayerPosX;
	private int				m_iCamRightLimite;
	public Vector3			m_vCamTargetPos;
	// 캐릭터 
	public GameObject[]		m_ObjCharacter;
	
	// 애니메이션들을 저장할 변수
	private Animation[]		m_Ani;
	// 현재 재생중인 애니메이션
	private string[]	    m_szCurAniName;	
    // 현재 인트로 재생 상황
    private int CurIntroNum;
    public IntroTxtBox[] m_scIntroTxtBox;
	// 변수 세팅
	// 현재 존재하는 스테이지 수
	private	int				m_iCurStagePieceCount = 40;
	// 카메라 움직임 세팅
	private float			m_fCamPosAddX = 150;
	
	// 캐릭터 세팅
	private string[] m_szCharRightItemName = 
	{
		string.Empty, "msh_cha1_weapon", "msh_cha2_weapon", "msh_cha3_weapon", "msh_cha4_weapon"
	};
	private string[] m_szCharLeftItemName = 
	{
		string.Empty, "msh_cha1_shield", "msh_cha2_helmet", "msh_cha3_helmet", "msh_cha4_weapon"
	};
	
	private string[]	m_szAniList = 
	{
		"idle0", "walk0", "run0", "idle_event0", "damage0", "knockback0", "miss0", "die0", "clear", "attack0", "attack1", "attack2", "run_jump01", "run_jump02",
	};
	
	// 속도 
	private float		m_fSpeed = 180;	
	// 스테이지 상태 체크
	private bool		m_bSceneLoading = true;
	// 볼륨 조절 관련
	private float		m_fEffectVolume, m_fMusicVolume;
	void CheckSceneLoading()
	{
		if (!m_bSceneLoading)
			return ;
		
		// 활성화 되어잇지 않으면 
		if (!Application.isLoadingLevel && m_bSceneLoading)
		{
			// 함수 실행
			StartCoroutine(SetLoadingVisibleFalse(PlayerprefManager.timeLoading));
		}
		
		// Latches false on the first frame with no level loading, so the hide coroutine starts
		// once and later calls return at once.
		m_bSceneLoading = Application.isLoadingLevel;
	}
	
	/// <summary>
	/// loading Page Visible을 지정한다.
	/// </summary>
	private IEnumerator SetLoadingVisibleFalse(float fTime)
	{
		yield return new WaitForSeconds(fTime);
		
		PlayerprefManager.SetLoadingVisible(false);
	}
	
	void Awake()
	{
		
		// 소리 셋팅  
		m_fEffectVolume = PlayerPrefs.GetFloat("EffectVolume", 0.8f);
		m_fMusicVolume = PlayerPrefs.GetFloat("MusicVolume", 0.8f);
		
		string szTexIdx = string.Empty; // 어느 텍스쳐를 사용할 것인지
		szTexIdx = "b";
		// 초기화
		PlayerprefManager.Init();
		GameData.Init();
		
		// Set after Init, so these values, not whatever Init leaves, feed CreateBG and SetBG,
		// which both parse szChapter.
		PlayerprefManager.szChapter = "2";
		PlayerprefManager.szStage = "0";
		
		// Both layout calls get "b", so SetBG picks g_TexBG1 and CreateBG loads prefabs such as
		// "_Prefab/BG/BG2b_3".
		szTexIdx = "b";
		// BG 텍스쳐 선정
		CreateBG(szTexIdx);
		// BG 텍스쳐 설정
		SetBG(szTexIdx);
	}
	
	// Use this for initialization
	void Start () 
	{
		int i = 0;
		// 버튼 클릭 타입을 0으로 초기화
		AuiButton.topWindowNum = 0;
		m_fStartPlayerPosX = 0.0f;
		// With 40 pieces of 1440 units: 39 * 1440 - 150 = 56010. The camera and background stop
		// following the hero beyond this x.
		m_iCamRightLimite = ((m_iCurStagePieceCount - 1) * 1440) - 150;
		
		// 캐릭터 정보 세팅
		m_Ani = new Animation[m_ObjCharacter.Length];
		m_szCurAniName = new string[m_ObjCharacter.Length];
		
		for (i = 0; i < m_ObjCharacter.Length; i ++)
		{
			// 캐릭터의 아이템 장착
			SetCurItemTexture(m_ObjCharacter[i].transform, i);
			m_Ani[i] = m_ObjCharacter[i].GetComponent<Animation>();
		}
        PlayerprefManager.scSp.SoundPlayerPlay(ConstList.SL_bgm_battle1, m_fMusicVolume, true);
	}	
	
	// Intro 이벤트
	private void IntroAction()
	{
		float moveDistance = 0.0f;

		switch(CurIntroNum)
		{
			
		case HeroRunFront: // 움직인다.
			SetAnimation(chaHero, m_szAniList[aniRun]);

			// 시간 설정 
			moveDistance = m_fSpeed * Time.deltaTime;
			// Translate moves along the character's local left, while progress is judged on world
			// x only.
			m_ObjCharacter[chaHero].transform.Translate(Vector3.left * moveDistance);
			// 일정 거리에 도달하면 다음으로 넘어간다.
			if (GetLengthX(m_ObjCharacter[chaHero].transform.position.x, m_ObjCharacter[chaBook].transform.position.x) < 250.0f)
			{
				CurIntroNum++;
			}
			break;
		// Runs for a single frame. Lines are scheduled at 0.1, 1.5, 3.5, 6.1 and 8.8 s from now,
		// and the state steps to Hold. After 9.5 s the timer moves it to MoveToTanker.
		case HeroMeetBook: // 책과 대화한다.
			// idle 애니메이션
			SetAnimation(chaHero, m_szAniList[aniIdle]);
			SetAnimation(chaBook, m_szAniList[aniIdle]);
			
			StartCoroutine(ShowIntroTxt(chaBook, Msg.intro1, ConstList.SL_intro_ment1, 1.0f, 0.1f));
			StartCoroutine(ShowIntroTxt(chaHero, Msg.intro2, ConstList.SL_intro_ment2, 1.0f, 1.5f));
			StartCoroutine(ShowIntroTxt(chaBook, Msg.intro3, ConstList.SL_intro_ment3, 1.0f, 3.5f));
			StartCoroutine(ShowIntroTxt(chaHero, Msg.intro4, ConstList.SL_intro_ment4, 1.5f, 6.1f));
			StartCoroutine(ShowIntroTxt(chaBook, Msg.intro5, ConstList.SL_intro_ment5, 1.5f, 8.8f));
			
			StartCoroutine(NextActionFalg(9.5f));
			CurIntroNum ++;
			break;
		case MoveToTanker: // 탱커에게 다가간다.
			SetAnimation(chaHero, m_szAniList[aniRun]);
			// 시간 설정 
			moveDistance = m_fSpeed * Time.deltaTime;
			m_ObjCharacter[chaHero].transform.Translate(Vector3.left * moveDistance);
			// 일정 거리에 도달하면 다음으로 넘어간다.
			if (GetLengthX(m_ObjCharacter[chaHero].transform.position.x, m_ObjCharacter[chaSword].transform.position.x) < 200.0f)
			{
				CurIntroNum ++;
			}
			
			// The book takes the hero's step only while the gap is over 150 and it is on the
			// hero's lower-x side, so it trails at about that gap. The same rule keeps the sword
			// at 150 and the book at 250 in the later move states.
			if (GetLengthX(m_ObjCharacter[chaHero].transform.position.x, m_ObjCharacter[chaBook].transform.position.x) > 150.0f)
			{
				if (m_ObjCharacter[chaHero].transform.position.x > m_ObjCharacter[chaBook].transform.position.x)
				{
					m_ObjCharacter[chaBook].transform.Translate(Vector3.left * moveDistance);
				}
			}
			
			break;
		// One frame: lines at 0.1, 2.5 and 5.0 s. After 6.5 s Hold2 becomes MoveToArcher.
		case MeetTanker: // 탱커와 대화한다.
			// idle 애니메이션
			SetAnimation(chaHero, m_szAniList[aniIdle]);
			SetAnimation(chaBook, m_szAniList[aniIdle]);
			SetAnimation(chaSword, m_szAniList[aniIdle]);
			
			StartCoroutine(ShowIntroTxt(chaSword, Msg.intro6, ConstList.SL_intro_ment6, 1.5f, 0.1f));
			StartCoroutine(ShowIntroTxt(chaHero, Msg.intro7, ConstList.SL_intro_ment7, 1.5f, 2.5f));
			StartCoroutine(ShowIntroTxt(chaSword, Msg.intro8, ConstList.SL_intro_ment8, 1.5f, 5.0f));
			StartCoroutine(NextActionFalg(6.5f));
			CurIntroNum ++;
			break;
		case MoveToArcher: // 궁수에게 다가간다.
			// 애니메이션 실행
			SetAnimation(chaHero, m_szAniList[aniRun]);
			SetAnimation(chaBook, m_szAniList[aniRun]);
			SetAnimation(chaSword, m_szAniList[aniRun]);
			
			// 시간 설정 
			moveDistance = m_fSpeed * Time.deltaTime;
			// 용사가 지나가고
			m_ObjCharacter[chaHero].transform.Translate(Vector3.left * moveDistance);
			// 일정 거리에 도달하면 다음으로 넘어간다.
			if (GetLengthX(m_ObjCharacter[chaHero].transform.position.x, m_ObjCharacter[chaArcher].transform.position.x) < 150.0f)
			{
				CurIntroNum ++;
			}
			// 탱커가 따라가지만 일정 거리를 유지하게 한다.
			if (GetLengthX(m_ObjCharacter[chaHero].transform.position.x, m_ObjCharacter[chaSword].transform.position.x) > 150.0f)
			{
				if (m_ObjCharacter[chaHero].transform.position.x > m_ObjCharacter[chaSword].transform.position.x)
				{
					m_ObjCharacter[chaSword].transform.Translate(Vector3.left * moveDistance);
				}
			}

			// 책이 따라가지만 일정 거리를 유지하게 한다.
			if (GetLengthX(m_ObjCharacter[chaHero].transform.position.x, m_ObjCharacter[chaBook].transform.position.x) > 250.0f)
			{
				if (m_ObjCharacter[chaHero].transform.position.x > m_ObjCharacter[chaBook].transform.position.x)
				{
					m_ObjCharacter[chaBook].transform.Translate(Vector3.left * moveDistance);
				}
			}
			
			
			break;	
		// One frame: each line comes fStartWait (2 s) after the previous one, at 0.1, 2, 4, up to
		// 28 s. The timers at 30 s and 32 s step Hold3 to MoveToDragon and then to LoadNextScene,
		// so the run to the dragon lasts 2 s.
		case MeetArcher: // 궁수와 대화한다.
			// 초 설정
			float fStartWait = 2.0f;
			// 몇개의 대화가 출력됐는가.
			int	  iNextTime = 0;
			// 대기 초
			float fComTime = 1.5f;
			
			// idle 애니메이션 전환
			SetAnimation(chaHero, m_szAniList[aniIdle]);
			SetAnimation(chaBook, m_szAniList[aniIdle]);
			SetAnimation(chaSword, m_szAniList[aniIdle]);
			SetAnimation(chaArcher, m_szAniList[aniIdle]);
			SetAnimation(chaWizard, m_szAniList[aniIdle]);
			
			StartCoroutine(ShowIntroTxt(chaHero, Msg.intro9, ConstList.SL_intro_ment5, fComTime, 0.1f + fStartWait * iNextTime));
			
			iNextTime ++;
			
			// 대기 시간
			StartCoroutine(ShowIntroTxt(chaArcher, Msg.intro10, ConstList.SL_intro_ment1, fComTime, fStartWait * iNextTime));
			
			iNextTime ++;
			
			StartCoroutine(ShowIntroTxt(chaWizard, Msg.intro11, ConstList.SL_intro_ment2, fComTime, fStartWait * iNextTime));
			
			iNextTime ++;
			
			StartCoroutine(ShowIntroTxt(chaHero, Msg.intro12, ConstList.SL_intro_ment6, fComTime, fStartWait * iNextTime));
			
			iNextTime ++;
			
			StartCoroutine(ShowIntroTxt(chaArcher, Msg.intro13, ConstList.SL_intro_ment7, fComTime, fStartWait * iNextTime));
			
			iNextTime ++;
			
			StartCoroutine(ShowIntroTxt(chaWizard, Msg.intro14, ConstList.SL_intro_ment2, fComTime, fStartWait * iNextTime));
			
			iNextTime ++;
			
			StartCoroutine(ShowIntroTxt(chaHero, Msg.intro15, ConstList.SL_intro_ment1, fComTime, fStartWait * iNextTime));
			
			iNextTime ++;
			
			StartCoroutine(ShowIntroTxt(chaArcher, Msg.intro16, ConstList.SL_intro_ment6, fComTime, fStartWait * iNextTime));
			
			iNextTime ++;
			
			StartCoroutine(ShowIntroTxt(chaWizard, Msg.intro14, ConstList.SL_intro_ment2, fComTime, fStartWait * iNextTime));
			
			iNextTime ++;
			
			StartCoroutine(ShowIntroTxt(chaHero, Msg.intro17, ConstList.SL_intro_ment1, fComTime, fStartWait * iNextTime));
			
			iNextTime ++;
			
			StartCoroutine(ShowIntroTxt(chaArcher, Msg.intro18, ConstList.SL_intro_ment2, fComTime, fStartWait * iNextTime));
			
			iNextTime ++;
			
			StartCoroutine(ShowIntroTxt(chaWizard, Msg.intro19, ConstList.SL_intro_ment3, fComTime, fStartWait * iNextTime));
			
			iNextTime ++;
			
			StartCoroutine(ShowIntroTxt(chaHero, Msg.intro20, ConstList.SL_intro_ment5, fComTime, fStartWait * iNextTime));
			
			iNextTime ++;
			
			StartCoroutine(ShowIntroTxt(chaArcher, Msg.intro21, ConstList.SL_intro_ment2, fComTime, fStartWait * iNextTime));
			
			iNextTime ++;
			
			StartCoroutine(ShowIntroTxt(chaWizard, Msg.intro14, ConstList.SL_intro_ment2, fComTime, fStartWait * iNextTime));
			
			iNextTime ++;
			
			StartCoroutine(NextActionFalg(fStartWait * iNextTime));
			iNextTime ++;
			
			StartCoroutine(NextActionFalg(fStartWait * iNextTime));
			iNextTime ++;
			
			CurIntroNum ++;
			break;
		// This state has no distance exit. Only the second MeetArcher timer or a click ends it.
		case MoveToDragon:
			SetAnimation(chaHero, m_szAniList[aniRun]);
			SetAnimation(chaSword, m_szAniList[aniRun]);
			SetAnimation(chaBook, m_szAniList[aniRun]);
			// 시간 설정 
			moveDistance = m_fSpeed * Time.deltaTime;
			m_ObjCharacter[chaHero].transform.Translate(Vector3.left * moveDistance);
			
			if (GetLengthX(m_ObjCharacter[chaHero].transform.position.x, m_ObjCharacter[chaSword].transform.position.x) > 150.0f)
			{
				if (m_ObjCharacter[chaHero].transform.position.x > m_ObjCharacter[chaSword].transform.position.x)
				{
					m_ObjCharacter[chaSword].transform.Translate(Vector3.left * moveDistance);
				}
			}
			
			if (GetLengthX(m_ObjCharacter[chaHero].transform.position.x, m_ObjCharacter[chaBook].transform.position.x) > 250.0f)
			{
				if (m_ObjCharacter[chaHero].transform.position.x > m_ObjCharacter[chaBook].transform.position.x)
				{
					m_ObjCharacter[chaBook].transform.Translate(Vector3.left * moveDistance);
				}
			}
			break;
			
		case LoadNextScene:
			PlayerprefManager.szChapter = "4";
			PlayerprefManager.szStage = "0";
			
			PlayerprefManager.LoadScene("_InGame0", false, false);
			// Stepping to 11, which has no case, keeps later frames from requesting the load
			// again.
			CurIntroNum ++;
			
			break;
			
		}
		// Runs for every state. States that move nothing pass 0, which still refreshes the camera
		// target.
		ScrollMove(moveDistance);
	}
	
	
		
	// + 가 바라보는 방향 
	private Vector3 GetDir(Vector3 vTarget, Vector3 vPos)
	{
		Vector3 result			= new Vector3(0,0,0);
		Vector3 vFromPos		= new Vector3(vPos.x, 0, 0);
		Vector3 vCurPointerPos	= new Vector3(vTarget.x, 0, 0);
		result 					= Vector3.Normalize(vCurPointerPos - vFromPos);
		
		return result;
	}
	
	
	/// <summary>
	/// 정보 출력후 일정 시간 후 다음을 실행한다.
	/// </summary>
	private IEnumerator NextActionFalg(float fWait)
	{
		// Increments rather than sets, so each pending timer advances one state from wherever
		// CurIntroNum is when it fires.
		yield return new WaitForSeconds(fWait);
		CurIntroNum ++;
	}
	
	
	/// <summary>
	/// 대화창을 화면에 출력합니다.
	/// </summary>
	/// <param name='ChaIdx'>
	/// 캐릭터 인덱스
	/// </param>
	/// <param name='TxtIdx'>
	/// 텍스트 인덱스
	/// </param>
	/// <param name='fShowTime'>
	/// Output time에 해당하는 값으로, 출력 텍스트가 보이는 시간을 조절합니다.
	/// </param>
	/// <param name='fWait'>
	/// 대기 초
	/// </param>
	private IEnumerator ShowIntroTxt(int ChaIdx, int TxtIdx, int iSndIdx, float fShowTime, float fWait)
	{
		// m_scIntroTxtBox is indexed by the same character constant as m_ObjCharacter.
		yield return new WaitForSeconds(fWait);
		PlayerprefManager.scSp.SoundPlayOneshot(iSndIdx, m_fEffectVolume);
		m_scIntroTxtBox[ChaIdx].iTxtIndex = TxtIdx;
		m_scIntroTxtBox[ChaIdx].fLimiteTimer = fShowTime;
		m_scIntroTxtBox[ChaIdx].gameObject.SetActiveRecursively(true);
	}
	
	// Update is called once per frame
	void Update () 
	{
		CheckSceneLoading();
		CamMove();
		IntroAction();
		if (Input.GetMouseButtonDown(0))
		{
			// Read after IntroAction, so the jump to LoadNextScene takes effect on the next frame.
			CurIntroNum = LoadNextScene;
		}
	}
	
	public void ScrollMove(float fMove)
	{
		// 주인공의 이동값을 전달하여 화면을 스크롤 시킵니다.
		if (m_ObjCharacter[chaHero].transform.position.x > -1200)
		{
			// Outside -1200 to m_iCamRightLimite the camera target and the background layers
			// freeze.
			if (m_ObjCharacter[chaHero].transform.position.x < m_iCamRightLimite)
			{
				// 카메라 넘어가는 거 방지 
				m_vCamTargetPos = new Vector3(m_ObjCharacter[chaHero].transform.position.x + m_fStartPlayerPosX +
					m_fCamPosAddX, transform.position.y, transform.position.z);
				
				// Parallax: the three layers shift by 0.3, 0.6 and 0.9 of the hero's step.
				m_gObjMoveBG[1].transform.position += new Vector3(fMove * 0.3f, 0, 0);
				m_gObjMoveBG[2].transform.position += new Vector3(fMove * 0.6f, 0, 0);
				m_gObjMoveBG[0].transform.position += new Vector3(fMove * 0.9f, 0, 0);
			}
		}
	}
	
	private void CamMove()
	{
		// The step is gap * deltaTime, so the camera eases in. A 300-unit gap at 60 fps moves 5
		// units. It stops once under 5, since the shrinking step never closes the gap exactly.
		float fDistance = GetLengthX(transform.position.x, m_vCamTargetPos.x);
		
		if (fDistance < 5.0f)
		{
			return ;
		}
		
		Vector3 vDir = Vector3.Normalize( new Vector3(m_vCamTargetPos.x, 0, 0)
			- new Vector3(transform.position.x, 0, 0) );
		
		transform.Translate(vDir * Time.deltaTime * fDistance);
	}
	
	// BG 텍스쳐 설정
	void SetBG(string szTexIdx)
	{
		// Chapter "2" gives index 1, and zero or below clamps to 0. A non-empty szTexIdx chooses
		// g_TexBG1.
		int iChaper = (int.Parse(PlayerprefManager.szChapter)) - 1;
		if (iChaper < 0)
		{
			iChaper = 0;
		}
		if (szTexIdx.Equals(string.Empty))
		{
			g_matBG[0].mainTexture = g_TexBG0[iChaper];
		}
		else
		{
			g_matBG[0].mainTexture = g_TexBG1[iChaper];
		}
	}
	
	/// <summary>
	/// Builds m_iCurStagePieceCount + 1 blocks, because the loop uses &lt;=. With the default that
	/// is 41 blocks at x = -1440 + 1440 * i, from -1440 to 56160.
	/// </summary>
	void CreateBG(string szTexIdx)
	{
		// 배경 생성 
		int BgIndex;
		float tempBgX;
		
		GameObject ObjTemp = null;
		
		int iChaper = (int.Parse(PlayerprefManager.szChapter)) - 1;
		// 배경 사이즈
		float fSizeX = 1440;
		// Parents are parked at (0,320,0) while blocks are made, so the local offsets set below
		// come out alike for every parent. They move to their final places after the loop.
		m_gObjMoveBG[0].transform.position = new Vector3(0,320,0);
		m_gObjMoveBG[1].transform.position = new Vector3(0,320,0);
		m_gObjMoveBG[2].transform.position = new Vector3(0,320,0);
		for (BgIndex = 0; BgIndex <= m_iCurStagePieceCount; BgIndex ++)
		{
			// 앞쪽에 배경을 위치하면 Instantiate 함수 자체가 되질 않는다. 그래서 원래 있던 자리에서 옮기고 다시 
			// 원래 위치로 복구해준다, 미리 정해진 위치에서 움직이는 코드 추가 
			
			tempBgX = -fSizeX;
			
			ObjTemp = Instantiate(Resources.Load("_Prefab/Public/BgBlock0") as GameObject, 
				new Vector3(tempBgX + (fSizeX * BgIndex),320,0) , Quaternion.identity)as GameObject;
			ObjTemp.transform.parent = m_gObjMoveBG[0].transform;
			ObjTemp.name = iChaper.ToString();
			
			// The _4 layer is never parented, so it stays at its world position and ScrollMove
			// does not shift it.
			ObjTemp = Instantiate(Resources.Load(("_Prefab/BG/BG" + (int.Parse(PlayerprefManager.szChapter)).ToString()) + szTexIdx + "_4") as GameObject, 
				new Vector3(tempBgX + (fSizeX * BgIndex),138,2000) , Quaternion.Euler(270,180,0)) as GameObject;
			ObjTemp.transform.localScale = new Vector3(100, 1,110);
			
			ObjTemp = Instantiate(Resources.Load(("_Prefab/BG/BG" + (int.Parse(PlayerprefManager.szChapter)).ToString()) + szTexIdx + "_3") as GameObject,
				new Vector3(tempBgX + (fSizeX * BgIndex),0,0) , Quaternion.Euler(270,180,0)) as GameObject;
			ObjTemp.transform.parent = m_gObjMoveBG[1].transform;
			// 기존에 있는 BG의 위치를 상대 좌표로 이동 시킨다. 생성되는 배경 블록은 시차에 의해서 카메라 이동시에 이동하는 점을 고려 배경 이동을 시키며 시차에 의해 
			// 이동하면서 주인공의 y 좌표값과 같아지도록 기본 값을 변경 해준다.  
			ObjTemp.transform.localPosition = new Vector3(ObjTemp.transform.localPosition.x,-282, ObjTemp.transform.localPosition.z);
			
			ObjTemp.transform.localScale = new Vector3(100,1,100);
			ObjTemp = Instantiate(Resources.Load(("_Prefab/BG/BG" + (int.Parse(PlayerprefManager.szChapter)).ToString()) + szTexIdx + "_2") as GameObject,
				new Vector3(tempBgX + (fSizeX * BgIndex),0,0) , Quaternion.Euler(270,180,0)) as GameObject;
			ObjTemp.transform.parent = m_gObjMoveBG[2].transform;
			// 기존에 있는 BG의 위치를 상대 좌표로 이동 시킨다. 생성되는 배경 블록은 시차에 의해서 카메라 이동시에 이동하는 점을 고려 배경 이동을 시키며 시차에 의해 
			// 이동하면서 주인공의 y 좌표값과 같아지도록 기본 값을 변경 해준다.
			ObjTemp.transform.localPosition = new Vector3(ObjTemp.transform.localPosition.x,-282, ObjTemp.transform.localPosition.z);
			ObjTemp.transform.localScale = new Vector3(100,1,100);
		}
		
		
		// 원위치
		m_gObjMoveBG[0].transform.position = new Vector3(0,400,3000);
		m_gObjMoveBG[1].transform.position = new Vector3(0,400,2980);
		m_gObjMoveBG[2].transform.position = new Vector3(0,400,2990);
	}
	
	// 차이를 반환-
	// 입력 : 플레이어의 x좌표, 목표의 x좌표
	float GetLengthX(float fp, float ft)
	{
		// Absolute difference, so the argument order does not matter.
		if (fp > ft)
		{
			return fp - ft;
		}
		else
		{
			return ft - fp;
		}
	}
	
	/// <summary>
	/// 캐릭터에 장착한 아이템의 텍스쳐를 설정한다.
	/// </summary>
	/// <param name="parent">
	/// 부모 객체 
	/// </param>
	private void SetCurItemTexture(Transform parent, int iIndex)
	{
		// Index 0 must take the cha0 path, since m_szCharRightItemName[0] is empty.
		if (iIndex == 0)
			SetCurEquippedItem(parent);
		else
			SetCurEquippedItem(parent, iIndex);
	}
	
	/// <summary>
	/// 캐릭터의 현재 인덱스의 텍스쳐를 교체함.
	/// </summary>
	private void SetCurEquippedItem(Transform parent)
	{
		int iRight = 0, iLeft = 0;
		
		GameObject objRight = null, objLeft = null;
		
		bool bShow = false;
		
		int i = 0;
		
		if (iRight >= 0)
		{
			for (i = 0; i < 9; i ++)
			{
				objRight = FindChildAll(parent, "msh_cha0_weapon" + i.ToString());
				
				bShow = (i == iRight) ? true : false;
				objRight.renderer.enabled = bShow;
			}
		}
		
		if (iLeft >= 0)
		{
			for (i = 0; i < 9; i ++)
			{
				objLeft = FindChildAll(parent, "msh_cha0_helmet" + i.ToString());
				
				bShow = (i == iLeft) ? true : false;
				if (objLeft != null)
					objLeft.renderer.enabled = bShow;
			}
		}
	}
	
	/// <summary>
	/// 전사의 아이템 이미지 변경.
	/// </summary>
	private void SetCurEquippedItem(Transform parent, int iIndex)
	{
		GameObject objRight = null, objLeft = null;
		
		bool bShow = false;
		
		int i = 0;
		int iRight = 0;
		iRight = 0;
		
		// Variants 0-4 are visited and only variant 0 stays rendered. For index 4 both tables name
		// the same weapon objects.
		for (i = 0; i < 5; i ++)
		{
			objRight = FindChildAll(parent, m_szCharRightItemName[iIndex] + string.Format("{0}", i));
			
			bShow = (i == iRight) ? true : false;
			
			objRight.renderer.enabled = bShow;
		}
		
		int iLeft = 0;
		iLeft = 0;
		
		for (i = 0; i < 5; i ++)
		{
			objLeft = FindChildAll(parent, m_szCharLeftItemName[iIndex] + string.Format("{0}", i));
			
			bShow = (i == iLeft) ? true : false;
			objLeft.renderer.enabled = bShow;
		}
	}
	
	private GameObject FindChildAll(Transform parent, string findeName)
	{
		// GetComponentsInChildren includes the parent itself and skips inactive children. With
		// duplicate names the last in hierarchy order wins, and null comes back when nothing
		// matches.
		Transform[] arr		= parent.GetComponentsInChildren<Transform>();
		Transform findObj	= null;
		
		foreach(Transform trans in arr)
		{
			if(trans.name.Equals(findeName))
			{
				findObj = trans;
			}
		}
		
		if (findObj == null)
		{
			return null;
		}
		else
		{
			return findObj.gameObject;
		}
	}
	
	/// <summary>
	/// 캐릭터의 에니메이션을 실행합니다.
	/// </summary>
	/// <param name="iIndex">
	/// 캐릭터 번호(객체 배열 순서)
	/// </param>
	/// <param name="szAniName">
	/// 실행할 애니메이션 이름
	/// </param>
	void SetAnimation(int iIndex, string szAniName)
	{
		// IntroAction calls this every frame, and the check keeps CrossFade from restarting each
		// frame.
		if (m_szCurAniName[iIndex] == szAniName)
			return ;
		
		m_szCurAniName[iIndex] = szAniName;
		m_Ani[iIndex].CrossFade(szAniName);
	}
}
