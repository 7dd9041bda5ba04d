/*
 * Runs the closing text sequence of the intro. A looping coroutine advances ActIndex every two
 * seconds, SetInfoText shows the matching message, and SetLine places its lines. Once the messages
 * are done, a first-time popup may set starting gold and gems. After that, a mouse click plays the
 * click animation and loads the stage scene, while Update keeps pulsing the alpha of matAddtive.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class IntroOut : MonoBehaviour 
{
	private const int modeStage = 0;
	private const int modeUpgrade = 1;
	private const int modeShop = 2;
	private const int modeInven = 3;
	
	// 표시할 텍스트
	public TextMesh[]	g_ObjTextInfo;
	
	// 클릭 모션 관련 
	public AuiSpriteAnimation	AniIdle;
	public AuiSpriteAnimation	AniClick;
	
	// 투명 페이지 
	public AuiButton			BtNext;
	
	// 캐릭터 감성을 위한 이벤트 텍스트 	
	private int ActIndex;
	
	// Volume 셋팅
	private float m_fMusicVolume;
	
    // 텍스트 깜빡임 
    public Material matAddtive;
    private bool alphaDown = true;

    // 다시 시작하기 부분 
    public AuiButton BtDown;
    public GameObject ObjEventPopup;
    
    public AuiButton	BtEventPopupYes;
    /// <summary>
    /// Shared handler for BtDown and BtEventPopupYes. Only a sender named PopupYes has an effect:
    /// it hides the popup, which lets Update accept the click that leaves the scene.
    /// </summary>
    void OnBtClick(AuiButton sender)
    {
        if (sender.name.Equals("PopupYes"))
        {
                ObjEventPopup.SetActiveRecursively(false);
                return ;
        }
    }
	// Use this for initialization
	void Start () 
	{
		// Gui 크기 설정
		ScreenSize.ConvertGUISize();
		
		// 초기화
		PlayerprefManager.Init();
		GameData.Init();

		BtNext.onButtonClick = new AuiButton.OnButtonClick(OnIntroOutClick);
		ActIndex = 1;
		SetInfoText();

		m_fMusicVolume = PlayerPrefs.GetFloat("MusicVolume", 0.8f);
		PlayerprefManager.scSp.SoundPlayerPlay(ConstList.SL_teller_bgm, m_fMusicVolume, true);

        // 첫 이벤트 처리 
        BtDown.onButtonClick = new AuiButton.OnButtonClick(OnBtClick);
        // The popup is active while its button handler is assigned, then hidden until BtNextAction
        // shows it.
        ObjEventPopup.SetActiveRecursively(true);
        BtEventPopupYes.onButtonClick = new AuiButton.OnButtonClick(OnBtClick);
        ObjEventPopup.SetActiveRecursively(false);
        
        AuiButton.topWindowNum = 0; 
		AuiButton.modalActive = false; // 모달창을 꺼준다. 
		// Started by name with one argument, so BtAction receives the 2-second period it repeats
		// with.
		StartCoroutine("BtAction", 2.0f);
	}
	
	// 시작
	private IEnumerator BtAction(float wait)
	{
        BtNext.gameObject.SetActiveRecursively(false);// 투명 버튼 OFF
        
        // Never exits, so ActIndex keeps growing past the last message, and SetInfoText ignores
        // any value above 3.
        while(true)
		{
			yield return new WaitForSeconds(wait);
			BtNextAction();
		}
	}
	
	// 투명 버튼 행동 이벤트.
	private void OnIntroOutClick(AuiButton sender)
	{
		ActIndex ++;
		SetInfoText();
	}
	
	// 투명 버튼 행동 함수 ( 자동 )
	private void BtNextAction() 
	{
		ActIndex ++;
		SetInfoText();
		// Trace: ActIndex is 1 at Start and 2 after 2 s. After 4 s it is 3, which case 3 bumps to
		// 4, and after 6 s it is 5, so the popup can first appear at 6 s. Setting FirstDie to 1
		// keeps this block from running again.
		if (ActIndex >= 5 && PlayerprefManager.GetValue("FirstDie").Equals("0"))
		{
            ObjEventPopup.SetActiveRecursively(true);
            PlayerprefManager.SetValue("SeeIntro", "1");
            PlayerprefManager.SetValue("GoldCount", "10000");
            PlayerprefManager.SetValue("GemCount", "25");
            
            PlayerprefManager.SetValue("FirstDie", "1");
            return ;
            
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
        // Requires ActIndex above 5, so leaving is possible from the 8-second step on, and only
        // while the popup is hidden.
        if (!ObjEventPopup.activeInHierarchy && ActIndex > 5)
		{
			if (Input.GetMouseButtonDown(0))
			{	
				AniClick.visible = true;
				AniClick.isPlaying = true;
				AniClick.isAutoHide = true;
				AniClick.SetFrame(0);
				AniIdle.gameObject.SetActiveRecursively(false);
				
				StartCoroutine(LoadNextScene());
			}
		}
        
        // ALPHA
        if (alphaDown)
        {
            // At 0.5 alpha per second, each fade between 0 and 1 takes about two seconds before
            // the direction flips.
            matAddtive.color -= new Color(0,0,0, Time.deltaTime * 0.5f);
            if (matAddtive.color.a <= 0)
            {
                alphaDown = false;
            }
        }
        else 
        {
            matAddtive.color += new Color(0,0,0, Time.deltaTime * 0.5f);
            if (matAddtive.color.a >= 1)
            {
                alphaDown = true;
            }	
        }
    }
	// 다음 스테이지로 넘어간다.
	private IEnumerator LoadNextScene()
	{
		// Gives the click animation a second to play before the scene changes.
		yield return new WaitForSeconds(1.0f);
		// 스테이지 모드 설정 
		PlayerprefManager.stageMode = modeStage;
		PlayerprefManager.LoadScene("_Stage");
	}
	
	/// <summary>
	/// 지정된 메세지 출력
	/// </summary>
	private void SetInfoText()
	{
		switch(ActIndex)
		{
		case 1:
			g_ObjTextInfo[0].text = GameData.g_xMessage[Msg.introEnd1].szMain;
			g_ObjTextInfo[1].text = GameData.g_xMessage[Msg.introEnd1].szSub0;
			g_ObjTextInfo[2].text = GameData.g_xMessage[Msg.introEnd1].szSub1;
			SetLine(GameData.g_xMessage[Msg.introEnd1].iLineCount);
			break;
		case 2:
			g_ObjTextInfo[0].text = GameData.g_xMessage[Msg.introEnd2].szMain;
			g_ObjTextInfo[1].text = GameData.g_xMessage[Msg.introEnd2].szSub0;
			g_ObjTextInfo[2].text = GameData.g_xMessage[Msg.introEnd2].szSub1;
			SetLine(GameData.g_xMessage[Msg.introEnd2].iLineCount);
			break;
		case 3:
			g_ObjTextInfo[0].text = GameData.g_xMessage[Msg.introEnd3].szMain;
			g_ObjTextInfo[1].text = GameData.g_xMessage[Msg.introEnd3].szSub0;
			g_ObjTextInfo[2].text = GameData.g_xMessage[Msg.introEnd3].szSub1;
			SetLine(GameData.g_xMessage[Msg.introEnd3].iLineCount);
			ActIndex++;		// 다음 단계는 실행하지 않기 때문에 따로 단계를 더 높여 준다. (Press 문구)
			BtNext.gameObject.SetActiveRecursively(false);
			
			break;
		}
	}
	
	private void SetLine(int iLeneCount)
	{
		// Two-line messages move the first two lines down, to -250 and -280 rather than -235 and
		// -265. The third line stays at -295 in both layouts.
		if (iLeneCount == 2)
		{
			g_ObjTextInfo[0].transform.position = new Vector3(0,-250f,2300);
			g_ObjTextInfo[1].transform.position = new Vector3(0,-280f,2300);
			g_ObjTextInfo[2].transform.position = new Vector3(0,-295f,2300);
		}
		else
		{
			g_ObjTextInfo[0].transform.position = new Vector3(0,-235f,2300);
			g_ObjTextInfo[1].transform.position = new Vector3(0,-265f,2300);
			g_ObjTextInfo[2].transform.position = new Vector3(0,-295f,2300);
		}
	}
}
