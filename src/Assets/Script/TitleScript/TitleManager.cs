/*
 * Runs the title screen: the intro animation, the start button, the info buttons, and a
 * drag-to-scroll list for the ranking and achievement panels. Awake plays a longer intro when
 * Time.time is 0 and a shorter one otherwise. Its coroutines chain ShowAni into ShowStartBt, which
 * sets m_bSceneStart. Start sets up the shared managers, pre-builds hidden list rows and hooks the
 * title buttons to OnTitleClick. Each frame, Update fades the cover background and then, unless
 * the guide is open, hides the loading screen once, drives scrolling through CheckButton,
 * ScrollMove and CheckTouchScroll, and blinks the tap prompt.
 */
using UnityEngine;
using System.Collections;

public class TitleManager : MonoBehaviour{
	public GameObject[]		g_ObjTitleClick;

	private GameObject		m_ObjRankingParent;
	private GameObject[]	m_ObjRankingArray;
	public GameObject		g_ObjRankingWindow;
	public GameObject		g_ObjRankingCam;
	private const int		maxRankingBlock			= 10;

	private GameObject		m_ObjAchieveParent;
	private GameObject[]	m_ObjAchieveArray;
	public GameObject		g_ObjAchieveWindw;
	public GameObject		g_ObjAchieveCam;
	private const int		maxAchieveBlock			= 20;

	public GameObject		g_ObjOption;
	private GameObject		m_ObjCurSelectParent;
	private string			m_szMenuName;
	public GameObject		g_ObjScrollBt;
	private bool			m_bScroll;
	private float			m_fDownGabY;
	private float			m_fMoveLength;
	private float			m_fMoveRateY;
	private bool			m_bTouchScroll;
	private Vector3			m_vMouseDownPos;
	private Vector3			m_vMouseUpPos;
	private float			m_fTouchMovePower;
	private float			m_fDownTime;
	private bool			m_bMouseDown;
	private Vector3			m_vMouseMovePos;
	public GameObject		g_ObjTouchStart;
	private float			m_fTouchStartAlpha;
	public GameObject		g_ObjGuide;
	public GameObject		g_BtStart;
	private bool			m_bSceneStart;

	public GameObject		m_ObjBG0;
	public Material			m_matBG0;
	public GameObject		m_ObjAllUserSimbol;
	public GameObject		ObjAni;
	public GameObject		ObjExit;
	public GameObject[]		ObjEff;

	public AuiButton		buttonMoreGame;
	public AuiButton		buttonAboutGame;
	public GameObject		gAboutGamePic;
	public AuiButton		buttonExitAboutGamePic;




	private void InitGameInfoButtons()
	{
		buttonMoreGame.onButtonClick = ButtonMoreGame;
		buttonAboutGame.onButtonClick = ShowAboutGamePic;
		buttonExitAboutGamePic.onButtonClick = HideAboutGamePic;
	}

	/// <summary>
	/// The title buttons are disabled while the about picture is shown and re-enabled by
	/// HideAboutGamePic.
	/// </summary>
	void ShowAboutGamePic(AuiButton sender)
	{
		gAboutGamePic.SetActive(true);
		this.ButtonDisableAll();
	}

	void HideAboutGamePic(AuiButton sender)
	{
		Debug.Log("Hid AboutGame pCI");
		gAboutGamePic.SetActive(false);
		this.ButtonEnableAll();
	}

	void ButtonEnableAll()
	{
		buttonMoreGame.enabled = true;
		buttonAboutGame.enabled = true;
		for (int i = 0; i < g_ObjTitleClick.Length; i++)
		{
			g_ObjTitleClick[i].GetComponent<AuiButton>().enabled = true;
		}
	}

	void ButtonDisableAll()
	{
		buttonMoreGame.enabled = false;
		buttonAboutGame.enabled = false;
		for (int i = 0; i < g_ObjTitleClick.Length; i++)
		{
			g_ObjTitleClick[i].GetComponent<AuiButton>().enabled = false;
		}
	}

	public static string AndroidClassName = "com.zenlerix.monstergeeks.CustomUnityPlayerActivity";

	/// <summary>
	/// Calls Unity_MoreGame on the static payWrapper object of the Android class named by
	/// AndroidClassName. The using blocks dispose both Java references afterwards.
	/// </summary>
	void ButtonMoreGame(AuiButton sender)
	{
		using (AndroidJavaClass javaClass = new AndroidJavaClass(AndroidClassName))
		{
			using (AndroidJavaObject obj = javaClass.GetStatic<AndroidJavaObject>("payWrapper"))
			{
				obj.Call("Unity_MoreGame");
			}
		}
	}


	// 로딩 종료 체크
	bool m_bSceneLoading		= true;
	/// <summary>
	/// m_bSceneLoading starts true, so the first frame with no level loading starts the coroutine
	/// that hides the loading screen after PlayerprefManager.timeLoading seconds. After that the
	/// flag tracks Application.isLoadingLevel, so the hide runs once per finished load, not every
	/// frame.
	/// </summary>
	void CheckSceneLoading()
	{
		if(!m_bSceneLoading)
			return;

		if((Application.isLoadingLevel == false) && (m_bSceneLoading == true))
		{
			StartCoroutine(SetLoadingVisibleFalse(PlayerprefManager.timeLoading));
		}

		m_bSceneLoading				= Application.isLoadingLevel;
	}

	/**
	 * 로딩화면 종료 처리
	 */
	IEnumerator SetLoadingVisibleFalse(float fTime)
	{
		yield return new WaitForSeconds(fTime);
		
		PlayerprefManager.SetLoadingVisible(false);
	}

	/// <summary>
	/// Sets the speed of every animation state on every Animation under tRootParent. For example,
	/// 0.25 plays clips at a quarter of normal speed.
	/// </summary>
	public void SetAnimationSpeed(Transform tRootParent, float fSpeed)
	{
		Animation[] AniArray	= tRootParent.GetComponentsInChildren<Animation>();

		for(int i = 0; i< AniArray.Length; i++)
		{
			foreach(AnimationState state in AniArray[i].animation)
			{
				state.speed		= fSpeed;
			}
		}
	}

	void Awake() {
		Application.targetFrameRate	= 60;

		g_BtStart.active			= false;
		ObjAni.SetActiveRecursively(false);

		Animation	ani				= null;
		// Each effect is switched on before SetAnimationSpeed and off after it.
		// GetComponentsInChildren skips inactive objects by default, so the speed would not reach
		// them otherwise.
		for(int i = 0; i< ObjEff.Length; i++)
		{
			ObjEff[i].SetActiveRecursively(true);
			SetAnimationSpeed(ObjEff[i].transform, 0.25f);
			ObjEff[i].SetActiveRecursively(false);
		}

		// 앱이 실행됐을 때에만(메인스레드) 연출
		if(Time.time == 0)
		{
			// 바로 보여지지않고 자연스럽게 보여짐
			m_matBG0.color			= new Color(1,1,1,1);

			// On first launch, the character appears at 2 s, the effects begin at 2.5 s and the
			// start button appears at 3.5 s. The cover background starts fully opaque, and Update
			// fades it out.
			StartCoroutine("ShowAni", 2f);
			StartCoroutine("ShowEff", 2.5f);
		}
		else //앱을 실행했다가 메인으로 돌아와서.... 재실행
		{
			// On a later return, the same sequence runs earlier (1.2 s, 1.7 s and 2.7 s), and the
			// cover background is switched off at once.
			StartCoroutine("ShowAni", 1.2f);
			StartCoroutine("ShowEff", 1.7f);
			m_ObjBG0.active			= false;
		}
	}

	/// <summary>
	/// Turns the effects on one after another: 0.2 s after the first, 0.5 s after the second, and
	/// 0.5 s after each later one because fTime keeps its last value.
	/// </summary>
	IEnumerator ShowEff(float fWait)
	{
		float fTime				= 0.5f;

		yield return new WaitForSeconds(fWait);

		for(int i =0; i< ObjEff.Length; i++)
		{
			ObjEff[i].SetActiveRecursively(true);
			ObjEff[i].GetComponent<Animation>().Play();

			if(i == 0)
				fTime			= 0.2f;															// 빛구슬 나타나는 시간
			if(i == 1)
				fTime			= 0.5f;															// 아래버튼 나타나는 시간

			yield return new WaitForSeconds(fTime);
		}
	}

	IEnumerator ShowAni(float fWait)
	{	// 캐릭터 등장까지의 시간
		yield return new WaitForSeconds(fWait);

		float	fEfVolume	= PlayerPrefs.GetFloat("EffectVolume", 0.7f);

		ObjAni.SetActiveRecursively(true);

		StartCoroutine(ShowStartBt());
	}

	IEnumerator ShowStartBt()
	{
		yield return new WaitForSeconds(1.5f);
		g_BtStart.active		= true;

		m_bSceneStart			= true;
	}

	void Start()
	{
		InitGameInfoButtons();
		int		i	= 0;
		ScreenSize.ConvertGUISize();
		PlayerprefManager.SetTimeValues();
		PlayerprefManager.Init();
		GameData.Init();
		PlayerprefManager.Init();

		AuiButton.topWindowNum	= 0;

		CreateRankingBlock();			// 더미 블럭 생성
		CreateAchieveBlock();
		float	fMusic		= PlayerPrefs.GetFloat("MusicVolume", 0.85f);
		PlayerprefManager.scSp.SoundPlayerPlay(ConstList.SL_bgm_title, fMusic, true);

		g_ObjScrollBt.SetActiveRecursively(false);

		for (i = 0; i < g_ObjTitleClick.Length; i++)
		{
			g_ObjTitleClick[i].GetComponent<AuiButton>().onButtonClick = new AuiButton.OnButtonClick(OnTitleClick);
		}

		// Off Android, the sixth title button and the exit object are hidden, so g_ObjTitleClick
		// needs at least six entries.
		if(Application.platform != RuntimePlatform.Android)
		{
			g_ObjTitleClick[5].SetActiveRecursively(false);
			ObjExit.SetActiveRecursively(false);
		}
		
		m_fTouchStartAlpha		= Time.deltaTime;

		SetSimbol();
	}
	/// <summary>
	/// The symbol is shown only for language 0, which is also the default when no language is
	/// stored.
	/// </summary>
	void SetSimbol()
	{
		if(PlayerPrefs.GetInt("Language", 0) == 0)
		{
			m_ObjAllUserSimbol.active			= true;
		}
		else
		{
			m_ObjAllUserSimbol.active			= false;
		}
	}
	
	void Update()
	{
		if(m_ObjBG0.active)
		{	// 배경 알파 표현
			// Alpha drops by 0.6 per second, so the opaque cover is gone after about 1.7 s.
			// OnTitleClick ignores clicks until then.
			m_matBG0.color			-= new Color(0,0,0, Time.deltaTime*0.6f);
			if(m_matBG0.color.a <= 0)
			{
				m_ObjBG0.active		= false;
			}
		}

		// While the guide is open, nothing below runs: no loading check, scrolling, picking or
		// prompt blinking.
		if(g_ObjGuide.gameObject.active) return;

		// 로딩 실행여부 체크 enabled = false 로 만들 경우 이전 스테이지로 돌아갈때 오류발생
		CheckSceneLoading();

		if(g_ObjScrollBt.gameObject.active)
		{
			g_ObjScrollBt.GetComponent<AuiSprite>().SetFrame(0);
			ScrollMove();
			CheckTouchScroll();
		}

		CheckButton(0);

		// Touch 깜빡이기
		if(g_ObjTouchStart.renderer.material.color.a >= 1f)
			m_fTouchStartAlpha		= Time.deltaTime * -1;
		if(g_ObjTouchStart.renderer.material.color.a <= 0f)
			m_fTouchStartAlpha		= Time.deltaTime;

		// The step is plus or minus Time.deltaTime per frame and flips at alpha 1 and at alpha 0,
		// so each fade takes about one second.
		g_ObjTouchStart.renderer.material.color	+= new Color(0,0,0, m_fTouchStartAlpha);

		if(!m_bSceneStart)
			return;

		if(AuiButton.modalActive)
		{
			g_ObjTouchStart.SetActiveRecursively(false);
		}
		else
		{
			g_ObjTouchStart.SetActiveRecursively(true);
		}
	}

	void OnTitleClick(AuiButton sender) {
		if(m_ObjBG0.active) return;

		// Buttons are told apart by their object names. Opening the guide or the options sets
		// modalActive, and the two close buttons clear it and hide the scroll bar again.
		if(sender.name == "BtAchievements")													// Achievements
		{
			g_ObjGuide.SetActiveRecursively(true);
			AuiButton.modalActive	= true;
		}
		if(sender.name == "BtFaceBook")
		{
			Application.OpenURL("http://social.example/gamepage");
		}

		if(sender.name == "BtSetting")														// Setting
		{
			g_ObjOption.SetActiveRecursively(true);
			g_ObjOption.transform.root.gameObject.active	= true;
			g_ObjOption.transform.root.GetComponent<OptionManager>().SetBtOption();
			AuiButton.modalActive	= true;
		}
		
		if(sender.name == "BtRankingClose")														// Ranking 화면 나가기 버튼
        {
			g_ObjRankingWindow.SetActiveRecursively(false);
            m_ObjRankingParent.SetActiveRecursively(false);
			g_ObjScrollBt.SetActiveRecursively(false);
			AuiButton.modalActive	= false;
        }

		if(sender.name == "BtAchieveClose")													// Achieve 화면 나가기 버튼
        {
			g_ObjAchieveWindw.SetActiveRecursively(false);
			m_ObjAchieveParent.SetActiveRecursively(false);
			g_ObjScrollBt.SetActiveRecursively(false);
			AuiButton.modalActive	= false;
        }

		if(sender.name == "BtExit")															// Exit 버튼
		{
			using (AndroidJavaClass javaClass = new AndroidJavaClass(AndroidClassName))
			{
				using (AndroidJavaObject obj = javaClass.GetStatic<AndroidJavaObject>("payWrapper"))
				{
					obj.Call("Unity_Exit");
				}
			}
		}
    }

	/// <summary>
	/// Runs only while the scroll bar is active. The bar spins and shows frame 1 while held. A
	/// fling keeps moving the bar while m_fTouchMovePower decays toward zero by 8 per second,
	/// clamped so it never changes sign.
	/// </summary>
	void CheckTouchScroll()
	{
		if(m_bMouseDown || m_bScroll)
		{
			g_ObjScrollBt.transform.Rotate(0, 0, 100*Time.deltaTime);
			g_ObjScrollBt.GetComponent<AuiSprite>().SetFrame(1);
		}

		// 터치 후에도 이동
		if(m_fTouchMovePower != 0)
		{
			TouchMove(m_fTouchMovePower);

			// 천천히 이동하는 느낌
			if(m_fTouchMovePower > 0)
			{				
				m_fTouchMovePower		-= Time.deltaTime * 8f;
				if(m_fTouchMovePower < 0)
				{
					m_fTouchMovePower	= 0;
				}
			}
			if(m_fTouchMovePower < 0)
			{				
				m_fTouchMovePower		+= Time.deltaTime * 8f;
				if(m_fTouchMovePower > 0)
				{
					m_fTouchMovePower	= 0;
				}
			}
		}

		// 마우스 누른 상태로 움직이기
		if(m_bMouseDown)
		{
			float	fStandard	= 8f;
			if(Vector3.Distance(Input.mousePosition, m_vMouseMovePos) > fStandard)
			{
				// Applies half the pointer's vertical change, inverted. For example, if the
				// pointer rose 20 px, fLength is -10, the bar moves down 10 and m_vMouseMovePos.y
				// rises by 10, halving the gap. Movement counts only while the pointer is more
				// than 8 px from the tracked point.
				float	fLength		= (Input.mousePosition.y - m_vMouseMovePos.y)*-0.5f;
				TouchMove(fLength);

				m_fTouchMovePower		= 0;
				m_bTouchScroll			= true;

				m_vMouseMovePos.y		-= fLength;
				// 마지막 체크
				if(Vector3.Distance(m_vMouseMovePos, Input.mousePosition) < 0.5f)
				{
					m_vMouseMovePos		= Input.mousePosition;
				}
			}
		}
	}

	/// <summary>
	/// Acts only when m_bTouchScroll is set by a drag or a fling. The bar's y is clamped to the
	/// range 195 to -225, a 420-unit track, and the list parent is placed at (195 - barY) *
	/// m_fMoveRateY.
	/// </summary>
	void TouchMove(float fMove)
	{
		if(!m_bTouchScroll) return;							// 드래그 버튼 이동만 이벤트 처리

		float		fY					= g_ObjScrollBt.transform.position.y + fMove;
		Vector3		vMove				= new Vector3(0, fY, 0);								// 스크롤바 Y축 이동

		// 맨 위
		if(vMove.y > 195)
		{
			vMove.y = 195;
		}
		// 맨 아래
		if(vMove.y < -225)
		{
			vMove.y = -225;
		}
		g_ObjScrollBt.transform.position		= new Vector3(
														g_ObjScrollBt.transform.position.x,
														vMove.y,
														g_ObjScrollBt.transform.position.z);


		// m_fMoveLength starts at 0, so this branch is skipped until SetRankingScroll or
		// SetAchieveScroll sets it along with m_ObjCurSelectParent.
		if(m_fMoveLength > 0)
		{
			m_ObjCurSelectParent.transform.position	= new Vector3(
															m_ObjCurSelectParent.transform.position.x,
															(195 - g_ObjScrollBt.transform.position.y) * m_fMoveRateY,
															m_ObjCurSelectParent.transform.position.z);
		}
	}

	/// <summary>
	/// Handles direct dragging of the bar, active only while m_bScroll is set by pressing
	/// "SpScroll". The bar follows the pointer's world y plus m_fDownGabY, the offset recorded when
	/// "_ScrollBt" was pressed, with the same clamp and list mapping as TouchMove.
	/// </summary>
	void ScrollMove()
	{
		if(!m_bScroll) return;

		Vector3		vScrollPos			= new Vector3(0, 0, 0);
		vScrollPos	= camera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, -1));		// 스크롤바 Y축 이동

		vScrollPos	+= new Vector3(0, m_fDownGabY, 0);
		// 맨 위
		if(vScrollPos.y > 195)
		{
			vScrollPos.y = 195;
		}
		// 맨 아래
		if(vScrollPos.y < -225)
		{
			vScrollPos.y = -225;
		}
		g_ObjScrollBt.transform.position		= new Vector3(
														g_ObjScrollBt.transform.position.x,
														vScrollPos.y,
														g_ObjScrollBt.transform.position.z);

		if(m_fMoveLength > 0)
		{
			m_ObjCurSelectParent.transform.position	= new Vector3(
															m_ObjCurSelectParent.transform.position.x,
															(195 - g_ObjScrollBt.transform.position.y) * m_fMoveRateY,
															m_ObjCurSelectParent.transform.position.z);
		}
	}

	/// <summary>
	/// Casts a ray up to 5500 units when the left button is pressed and when it is released. A
	/// press records the positions and the time and clears m_bTouchScroll. The start button works
	/// even when the scroll bar is hidden, but all other picking stops there. Returns true when a
	/// ray hit counted as a click.
	/// </summary>
	bool CheckButton(int iLayer) {
		RaycastHit			hit;
		hit					= new RaycastHit();
		bool				bClick = false;

		Ray				ray;
		Camera			cam	= camera;

		// 마우스 버튼을 누르고 있을 때
		if( Input.GetMouseButtonDown(0) )
		{
			ray					= cam.ScreenPointToRay(Input.mousePosition);
			m_vMouseDownPos		= Input.mousePosition;
			m_vMouseMovePos		= Input.mousePosition;
			m_vMouseUpPos		= m_vMouseDownPos;
			m_bTouchScroll		= false;
			m_fDownTime			= Time.time;

			if (Physics.Raycast(ray, out hit, 5500)) {
				
				// 게임 시작 버튼
				if(hit.transform.name == "BtStart")
				{
					PlayerprefManager.LoadScene("_SelectSlot");
				}

				if(!g_ObjScrollBt.gameObject.active) return false;

				bClick				= true;
				m_szMenuName		= hit.transform.name;

				if(m_szMenuName == "RankingCollider" || m_szMenuName == "AchievementsCollider")
				{
					m_bMouseDown	= true;
				}

				// 이펙트 피킹을 막기 위해 게임플레이 버튼일때 false 시켜줌
				if(m_szMenuName == "Bt_Pause")
				{
					return false;
				}

				if(m_szMenuName == "_ScrollBt")
				{
					m_fDownGabY		= hit.transform.position.y - camera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, -1)).y;
				}

				BtAction(m_szMenuName, true, hit);

				if(m_szMenuName.Length <= 1) return false;
			}
		}

		// 마우스를 클릭했다 뗄 때
		if( Input.GetMouseButtonUp(0) )
		{
			ray					= cam.ScreenPointToRay(Input.mousePosition);
			m_vMouseUpPos		= Input.mousePosition;
			float		fDist	= Vector3.Distance(m_vMouseDownPos, m_vMouseUpPos);
			float		fDrag	= 0;
			m_bMouseDown		= false;
			m_bScroll			= false;

			if (Physics.Raycast(ray, out hit, 5500)) {
				
				bClick = true;
				// A release acts only when it lands on the same object that was pressed.
				if(hit.transform.name == m_szMenuName)
				{					
					BtAction(m_szMenuName, false, hit);
				}
			}

			// 터치로 인한 스크롤
			// 일정 거리 이상 움직임
			// + 스크롤바는 이벤트 하지 않음
			if(fDist > 30 && m_szMenuName != "_ScrollBt")
			{
				m_bTouchScroll			= true;
				fDrag					= Time.time - m_fDownTime;
				// Power is the drag distance over the hold time, scaled by this frame's deltaTime.
				// For example, 100 px in 0.2 s at 60 fps gives 500 * 0.0167 ≈ 8.3. The power is
				// positive when the pointer moved down, and it is zeroed when the hold lasted
				// longer than 0.25 s.
				m_fTouchMovePower		= (fDist/(Time.time - m_fDownTime))*Time.deltaTime;

				// 위치에 따라 플러스, 마이너스 전환
				if(m_vMouseDownPos.y > m_vMouseUpPos.y)
				{
				}
				else
				{
					m_fTouchMovePower		*= -1;
				}

				// 이동 파워 제한
				if(fDrag > 0.25f)
				{
					m_fTouchMovePower		= 0;
				}
			}
		}

		return bClick;
		
	}

	/// <summary>
	/// Ignored while a drag or fling is scrolling, so a swipe does not also press anything. Only
	/// "SpScroll" does something: a press starts bar dragging with frame 1, and a release restores
	/// frame 0.
	/// </summary>
	void BtAction(string szBtName, bool bPress, RaycastHit hit) {

		if(m_bTouchScroll) return;									// 콜라이더가 있는 곳만 터치했을 때, 

		if(bPress)
		{
			if(szBtName == "SpScroll")
			{
				m_bScroll			= true;
				g_ObjScrollBt.GetComponent<AuiSprite>().SetFrame(1);
			}
		}
		else
		{
			if(szBtName == "SpScroll")
			{
				g_ObjScrollBt.GetComponent<AuiSprite>().SetFrame(0);
			}
		}
	}

	/// <summary>
	/// 랭킹 화면 아이템 블럭 생성 관련
	/// </summary>
	void CreateRankingBlock()														// 프리팹 미리 등록
	{
		int		i						= 0;

		// Builds 10 hidden ranking rows under a new parent, 62 units apart, from y 125 down to
		// -433.
		m_ObjRankingParent				= new GameObject();
		m_ObjRankingParent.transform.position	= new Vector3(0,0,0);
		m_ObjRankingArray				= new GameObject[maxRankingBlock];

		for(i = 0; i < m_ObjRankingArray.Length; i++)
		{
			m_ObjRankingArray[i]		= (GameObject)Instantiate( Resources.Load("_Prefab/UI/RankingBar") as GameObject, new Vector3(-2f, 125+i*-62, 0), Quaternion.identity );

			m_ObjRankingArray[i].transform.parent	= m_ObjRankingParent.transform;
		}

		m_ObjRankingParent.SetActiveRecursively(false);
	}

	/// <summary>
	/// The list travels 372 units (420 - 48) over the bar's 420-unit track, a rate of about 0.886.
	/// With the bar at 195 the parent sits at 0, and with the bar at -225 it sits at 420 * 0.886 =
	/// 372. The bar is reset to the top.
	/// </summary>
	void SetRankingScroll()
	{
		m_ObjCurSelectParent		= m_ObjRankingParent;

		m_fMoveLength				= 420-48;
		m_fMoveRateY				= m_fMoveLength/420f;

		g_ObjScrollBt.transform.position	= new Vector3(447, 195, 400);
	}

	/// <summary>
	/// Builds 20 hidden achievement rows, 110 units apart, from y 160 down to -1930.
	/// </summary>
	void CreateAchieveBlock()														// 프리팹 미리 등록
	{
		int		i						= 0;

		m_ObjAchieveParent				= new GameObject();
		m_ObjAchieveParent.transform.position	= new Vector3(0,0,0);
		m_ObjAchieveArray				= new GameObject[maxAchieveBlock];

		for(i = 0; i< m_ObjAchieveArray.Length; i++)
		{
			m_ObjAchieveArray[i]		= (GameObject)Instantiate( Resources.Load("_Prefab/UI/AchievementBar") as GameObject, new Vector3(0, 160+i*-110, 0), Quaternion.identity );

			m_ObjAchieveArray[i].transform.parent	= m_ObjAchieveParent.transform;
		}

		m_ObjAchieveParent.SetActiveRecursively(false);
	}

	/// <summary>
	/// The rate here is 1870 / 420 ≈ 4.45, so moving the bar from top to bottom raises the parent
	/// from 0 to 1870.
	/// </summary>
	void SetAchieveScroll()
	{
		m_ObjCurSelectParent		= m_ObjAchieveParent;

		m_fMoveLength				= 1870f;
		m_fMoveRateY				= m_fMoveLength/420f;

		g_ObjScrollBt.transform.position	= new Vector3(447, 195, 400);
	}
}
