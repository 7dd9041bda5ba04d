/*
 * Runs the ending cutscene. Awake loads settings and builds the parallax background for the saved
 * chapter. Start shows each character's equipped gear, starts the music and enables the scene
 * logic after 3 seconds. From then on Update fades in the goodbye image, hides the loading overlay
 * once level loading ends, and advances IntroAction, a small state machine keyed on CurIntroNum.
 * State 0 schedules the timed dialogue, the ending panel and a coroutine chain. That chain later
 * moves to state 2, which plays the clear animation, and then loads the "_Card" scene.
 */
using UnityEngine;
using System.Collections;


public class EndingManager : MonoBehaviour
{
    public GameObject[] m_gObjMoveBG;
    public Material[] g_matBG;
    public Texture[] g_TexBG0;
    public Texture[] g_TexBG1;
    /// <summary>
    /// Number of background pieces. It sets the camera's right limit, (40 - 1) * 1440 - 150 =
    /// 56010, and CreateBG builds one more column than this.
    /// </summary>
    private int m_iCurStagePieceCount = 40;

    private float m_fStartPlayerPosX = 0.0f;
    private float m_fCamPosAddX = 150;
    private int m_iCamRightLimite;

    //캐릭터
    private const int chaHero = 0;
    /// <summary>
    /// Character constants index both m_ObjCharacter and m_scIntroTxtBox, so each array needs at
    /// least 5 entries for chaBook.
    /// </summary>
    private const int chaSword = 1;
    private const int chaArcher = 2;
    private const int chaWizard = 3;
    private const int chaBook = 4;

    public Vector3 m_vCamTargetPos;
    public GameObject[] m_ObjCharacter;
    public IntroTxtBox[] m_scIntroTxtBox;
    private Animation[] m_Ani;
    private string[] m_szCurAniName;

    /// <summary>
    /// Animation constants index m_szAniList; for example, aniClear 8 selects "clear".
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
    /// Cutscene state. 0 schedules everything and immediately becomes 1. 1 waits until
    /// ObjVisibleFalse's chain raises it to 2. 2 plays clear animations and becomes 3. Later values
    /// match no case.
    /// </summary>
    private int CurIntroNum;

    const int flagSay = 0;
    const int flagHold = 1;
    const int floagClear = 2;

    //사운드 볼륨 컨트롤
    float m_fEffectVolume;
    float m_fMusicVolume;

    string[] m_szCharRightItemName = new string[]{string.Empty, "msh_cha1_weapon", "msh_cha2_weapon", "msh_cha3_weapon", "msh_cha4_weapon"};
    /// <summary>
    /// Left-hand mesh prefixes per character. Index 0 is empty because the hero's gear is handled
    /// by the one-argument SetCurEquippedItem.
    /// </summary>
    string[] m_szCharLeftItemName = new string[]{string.Empty, "msh_cha1_shield", "msh_cha2_helmet", "msh_cha3_helmet", "msh_cha4_weapon"};
    string[] m_szAniList = new string[]{ "idle0", "walk0", "run0", "idle_event0", "damage0", "knockback0", "miss0", "die0", "clear", "attack0", "attack1", "attack2", "run_jump01", "run_jump02" };

    public GameObject g_ObjEndingBG;
    public TextMesh g_txtEnding;
    public GameObject g_ObjGoodbye;
    public Material g_matGoodBye;
    private bool m_bStart;

    /// <summary>
    /// Stays true until the first Update that runs after level loading has finished.
    /// </summary>
    private bool m_bSceneLoading = true;

    /// <summary>
    /// Only runs once m_bStart is true, so the earliest check is 3 seconds in. On the first check
    /// with no level loading, it starts hiding the loading overlay after
    /// PlayerprefManager.timeLoading. The flag then becomes false and later calls return at once.
    /// </summary>
    void CheckSceneLoading()
    {
        if(m_bSceneLoading == false)
            return;
        if(Application.isLoadingLevel == false && m_bSceneLoading == true)
        {
            //밝기 처리 효과. 시간조정
            StartCoroutine(SetLoadingVisibleFalse(PlayerprefManager.timeLoading));
        }
        m_bSceneLoading = Application.isLoadingLevel;
    }

    IEnumerator SetLoadingVisibleFalse(float fTime)
    {
        yield return new WaitForSeconds(fTime);

        PlayerprefManager.SetLoadingVisible(false);
    }

    IEnumerator SetEndingStart()
    {
        yield return new WaitForSeconds(3.0f);
        m_bStart = true;
    }

    void Awake()
    {

        // Both volumes default to 0.8 when no preference is saved.
        m_fEffectVolume = PlayerPrefs.GetFloat("EffectVolume", 0.8f);
        m_fMusicVolume = PlayerPrefs.GetFloat("MusicVolume", 0.8f);

        string szTexIdx = string.Empty;
        szTexIdx = "b";
        // PlayerprefManager and GameData are initialised before CreateBG and SetBG read the
        // chapter from PlayerprefManager.szChapter.
        PlayerprefManager.Init();
        GameData.Init();
        m_bStart = false;

        // Reset to empty before use, so both calls below use the empty-suffix background set.
        szTexIdx = string.Empty;
        CreateBG(szTexIdx);
        SetBG(szTexIdx);
    }

    void Start()
    {
        ScreenSize.ConvertGUISize();

        AuiButton.topWindowNum = 0;
        AuiButton.modalActive = false;

        // The goodbye material starts fully transparent; Update fades it in once the goodbye
        // object is active.
        g_matGoodBye.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        int i = 0;

        m_fStartPlayerPosX = 0;
        m_iCamRightLimite = (m_iCurStagePieceCount - 1)* 1440 - 150;


        m_Ani = new Animation[m_ObjCharacter.Length];
        // Current animation names start null, so the first SetAnimation for each character always
        // crossfades.
        m_szCurAniName = new string[m_ObjCharacter.Length];

        for(i=0; i < m_ObjCharacter.Length; i++)
        {
            SetCurItemTexture(m_ObjCharacter[i].transform, i);
            m_Ani[i] = m_ObjCharacter[i].GetComponent<Animation>();
        }

        PlayerprefManager.scSp.SoundPlayerPlay(ConstList.SL_bgm_battle1, m_fMusicVolume, true);

        for(i=0; i < m_ObjCharacter.Length; i++)
        {
            SetCurItemTexture(m_ObjCharacter[i].transform, i);
        }
        // The scene logic in Update stays idle for the first 3 seconds.
        StartCoroutine(SetEndingStart());
    }

    IEnumerator NextScene(float fWait)
    {
        yield return new WaitForSeconds(fWait);
        Application.LoadLevel("_Card");
    }


    /// <summary>
    /// Runs at the end of the dialogue. It hides the panel and shows the goodbye object. 0.1
    /// seconds later it raises the state from 1 to 2, and 5 seconds later it loads the next scene.
    /// </summary>
    IEnumerator ObjVisibleFalse(GameObject Obj, float fWait)
    {
        yield return new WaitForSeconds(fWait);
        Obj.SetActiveRecursively(false);

        g_ObjGoodbye.active = true;
        StartCoroutine(NextActionFalg(0.1f));

        StartCoroutine(NextScene(5.0f));
    }
    IEnumerator ObjVisibleTrue(GameObject Obj, float fWait)
    {
        yield return new WaitForSeconds(fWait);
        Obj.SetActiveRecursively(true);
    }



    /// <summary>
    /// In state 0 each speech starts 3 seconds after the previous one: at 0.1, 3.1, 6.1, 9.1, 12.1
    /// and 15.1 seconds. The ending panel appears at 18.1 and hides at 18.1 + 2 * 2.5 = 23.1, which
    /// starts the goodbye, state 2 at 23.2 and the scene change at 28.1.
    /// </summary>
    void IntroAction()
    {
        switch(CurIntroNum)
        {
            case 0:
                {
                    float fTalkGap = 3.0f;
                    int iCurWaitCount = 0;
                    float fShowTime = 2.5f;

                    StartCoroutine(ShowIntroTxt(chaBook, Msg.ending1, ConstList.SL_intro_ment5, fShowTime, 0.1f + fTalkGap*iCurWaitCount));
                    iCurWaitCount++;

                    StartCoroutine(ShowIntroTxt(chaSword, Msg.ending2, ConstList.SL_intro_ment5, fShowTime, 0.1f + fTalkGap*iCurWaitCount));
                    iCurWaitCount++;

                    StartCoroutine(ShowIntroTxt(chaArcher, Msg.ending3, ConstList.SL_intro_ment5, fShowTime, 0.1f + fTalkGap*iCurWaitCount));
                    iCurWaitCount++;

                    StartCoroutine(ShowIntroTxt(chaWizard, Msg.ending4, ConstList.SL_intro_ment5, fShowTime, 0.1f + fTalkGap*iCurWaitCount));
                    iCurWaitCount++;

                    StartCoroutine(ShowIntroTxt(chaSword, Msg.ending5, ConstList.SL_intro_ment5, fShowTime, 0.1f + fTalkGap*iCurWaitCount));
                    iCurWaitCount++;

                    StartCoroutine(ShowIntroTxt(chaHero, Msg.ending6, ConstList.SL_intro_ment5, fShowTime, 0.1f + fTalkGap*iCurWaitCount));
                    iCurWaitCount++;

                    StartCoroutine(ObjVisibleTrue(g_ObjEndingBG, 0.1f + fTalkGap*iCurWaitCount));

                    // The panel text is set now, while the panel itself only becomes visible after
                    // the dialogue.
                    g_txtEnding.text = GameData.g_xMessage[Msg.ending7].szMain;
                    StartCoroutine(ObjVisibleFalse(g_ObjEndingBG, 0.1f + fTalkGap*iCurWaitCount + fShowTime*2));
                    iCurWaitCount++;

                    iCurWaitCount++;

                    CurIntroNum++;
                }
                break;
            case 1:
                break;
            case 2:
                {
                    int i = 0;
                    // Runs once because the state moves past 2 immediately.
                    for(i = 0; i < m_Ani.Length; i++)
                    {
                        SetAnimation(i, m_szAniList[aniClear]);
                    }
                    CurIntroNum++;
                }
                break;
        }


    }

    IEnumerator NextActionFalg(float fWait)
    {
        yield return new WaitForSeconds(fWait);
        CurIntroNum++;
    }

    /// <summary>
    /// Returns the unit direction from vPos toward vTarget along x only; y and z are ignored.
    /// </summary>
    Vector3 GetDir(Vector3 vTarget, Vector3 vPos)
    {
        Vector3 vDir = new Vector3(0, 0, 0);
        Vector3 vFromPos = new Vector3(vPos.x, 0, 0);
        Vector3 vToPos = new Vector3(vTarget.x, 0, 0);

        vDir = Vector3.Normalize(vToPos - vFromPos);

        return vDir;
    }



    /// <summary>
    /// After the delay, plays the sound and hands the message index and display time to the
    /// speaking character's text box, then activates it.
    /// </summary>
    IEnumerator ShowIntroTxt(int ChaIdx, int TxtIdx, int iSndIdx, float fShowTime, float fWait)
    {
        yield return new WaitForSeconds(fWait);

        PlayerprefManager.scSp.SoundPlayOneshot(iSndIdx, m_fEffectVolume);
        m_scIntroTxtBox[ChaIdx].iTxtIndex = TxtIdx;
        m_scIntroTxtBox[ChaIdx].fLimiteTimer = fShowTime;
        m_scIntroTxtBox[ChaIdx].gameObject.SetActiveRecursively(true);

    }
    void Update()
    {
        if(m_bStart == false)
            return;

        if(g_ObjGoodbye.active)
        {
            if(g_matGoodBye.color.a < 1.0f)
            {
                // Alpha rises 0.3 per second, so a fade from 0 takes about 3.3 seconds. It is then
                // clamped to opaque white.
                g_matGoodBye.color += new Color(0, 0, 0, Time.deltaTime * 0.3f);
                if(g_matGoodBye.color.a > 1.0f)
                {
                    g_matGoodBye.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                }
            }
        }


        CheckSceneLoading();
        IntroAction();
    }

    //배경 움직임 처리
    public void ScrollMove(float fMove)
    {
        if(m_ObjCharacter[chaHero].transform.position.x > -1200)
        {
            if(m_ObjCharacter[chaHero].transform.position.x < m_iCamRightLimite)
            {
                m_vCamTargetPos = new Vector3(m_ObjCharacter[chaHero].transform.position.x + m_fStartPlayerPosX + m_fCamPosAddX, transform.position.y, transform.position.z);

                m_gObjMoveBG[1].transform.position += new Vector3(fMove * 0.3f, 0, 0);
                m_gObjMoveBG[2].transform.position += new Vector3(fMove * 0.6f, 0, 0);
                m_gObjMoveBG[0].transform.position += new Vector3(fMove * 0.9f, 0, 0);
            }
        }
    }

    /// <summary>
    /// Stops within 5 units of the target. Otherwise it moves by distance times frame time, so it
    /// slows as it closes in. For example, 100 units away at 0.02 seconds per frame moves 2 units.
    /// </summary>
    void CamMove()
    {
        float fLengX = GetLengthX(transform.position.x, m_vCamTargetPos.x);
        if(fLengX < 5)
            return;

        Vector3 vDir = Vector3.Normalize(new Vector3(m_vCamTargetPos.x, 0, 0) - new Vector3(transform.position.x, 0, 0) );
        transform.Translate( vDir * Time.deltaTime * fLengX);
    }



    //배경 텍스처 변환
    void SetBG(string szTexIdx) //공백은	 0층과 4층. b는 1~3층.
    {
        int iLocalChap = int.Parse(PlayerprefManager.szChapter) - 1;
        if(iLocalChap < 0)
        {
            iLocalChap = 0;
        }

        if(szTexIdx.Equals(string.Empty))
        {
            g_matBG[0].mainTexture = g_TexBG0[iLocalChap];
        }
        else
        {
            g_matBG[0].mainTexture = g_TexBG1[iLocalChap];
        }
    }

    void CreateBG(string szTexIdx)
    {
        GameObject tempObj = null;

        // Used only as the name of the block objects, and unlike SetBG it is not clamped.
        int iLocalChap = int.Parse(PlayerprefManager.szChapter) - 1;

        float fSizeX = 1440;
        int i = 0;

        // The layers are parked at y 320 first so that pieces placed in world space get
        // predictable local offsets. The layers are moved to their final depths after the loop.
        m_gObjMoveBG[0].transform.position = new Vector3(0, 320, 0);
        m_gObjMoveBG[1].transform.position = new Vector3(0, 320, 0);
        m_gObjMoveBG[2].transform.position = new Vector3(0, 320, 0);

        // Builds 41 columns (0 to 40 inclusive) at x = -1440 + 1440 * i, covering -1440 to 56160.
        for(i=0; i<= m_iCurStagePieceCount; i++)
        {
            float fX = -1440;
            tempObj = Instantiate(Resources.Load("_Prefab/Public/BgBlock0") as GameObject, new Vector3(fX + 1440*i, 320, 0), Quaternion.identity ) as GameObject;
            tempObj.transform.parent = m_gObjMoveBG[0].transform;
            tempObj.name = iLocalChap.ToString();


            // Prefab paths join the chapter number, the suffix and a layer number; for example,
            // chapter "2" with an empty suffix loads "_Prefab/BG/BG2_4". This layer is not
            // parented, so it stays fixed when ScrollMove shifts the others.
            tempObj = Instantiate(Resources.Load("_Prefab/BG/BG" + int.Parse(PlayerprefManager.szChapter).ToString() + szTexIdx + "_4") as GameObject,
                                  new Vector3(fX + fSizeX * i, 138, 2000),
                                  Quaternion.Euler(270.0f, 180.0f, 0.0f)) as GameObject;
            tempObj.transform.localScale = new Vector3(100, 1, 110);

            tempObj = Instantiate(Resources.Load("_Prefab/BG/BG" + int.Parse(PlayerprefManager.szChapter).ToString() + szTexIdx + "_3") as GameObject,
                                  new Vector3(fX + fSizeX * i, 0, 0),
                                  Quaternion.Euler(270.0f, 180.0f, 0.0f)) as GameObject;
            tempObj.transform.parent = m_gObjMoveBG[1].transform;
            // Child pieces sit 282 units below their layer's origin.
            tempObj.transform.localPosition = new Vector3(tempObj.transform.localPosition.x, -282.0f, tempObj.transform.localPosition.z);
            tempObj.transform.localScale = new Vector3(100, 1, 100);

            tempObj = Instantiate(Resources.Load("_Prefab/BG/BG" + int.Parse(PlayerprefManager.szChapter).ToString() + szTexIdx + "_2") as GameObject,
                                  new Vector3(fX + fSizeX * i, 0, 0),
                                  Quaternion.Euler(270.0f, 180.0f, 0.0f)) as GameObject;
            tempObj.transform.parent = m_gObjMoveBG[2].transform;
            tempObj.transform.localPosition = new Vector3(tempObj.transform.localPosition.x, -282.0f, tempObj.transform.localPosition.z);
            tempObj.transform.localScale = new Vector3(100, 1, 100);
        }

        // Moving the layers carries all their children. Layer 1 ends 20 units and layer 2 ends 10
        // units in front of layer 0's depth of 3000.
        m_gObjMoveBG[0].transform.position = new Vector3(0, 400, 3000);
        m_gObjMoveBG[1].transform.position = new Vector3(0, 400, 3000 - 20);
        m_gObjMoveBG[2].transform.position = new Vector3(0, 400, 3000 - 10);
    }



    float GetLengthX(float fp, float ft)
    {
        if(fp > ft)
            return fp - ft;
        return ft - fp;
    }


    /// <summary>
    /// Index 0 is the hero, whose gear comes from the saved weapon and armor values. Other
    /// characters use the per-character equipment arrays.
    /// </summary>
    private void SetCurItemTexture(Transform parent, int iIndex)
    {
        if(iIndex == 0)
        {
            SetCurEquippedItem(parent);
        }
        else
        {
            SetCurEquippedItem(parent, iIndex);
        }
    }

    private void SetCurEquippedItem(Transform parent)
    {
        int Sidx = int.Parse(PlayerprefManager.GetValue("HeroWeaponIdx"));
        int Aidx = int.Parse(PlayerprefManager.GetValue("HeroArmorIdx"));
        // The saved item indices are mapped to mesh variant numbers. A negative result leaves that
        // slot's renderers as they are.
        int iCurWeapon = PlayerprefManager.GetItemTexIndex(Sidx);
        int iCurArmor = PlayerprefManager.GetItemTexIndex(Aidx);
        GameObject ItemObj = null;
        GameObject ArmorObj = null;
        bool bActive = false;
        int i = 0;

        if(iCurWeapon >= 0)
        {
            // Enables only the matching variant among 0 to 8 and hides the rest. The weapon loop
            // needs all nine children to exist, while the helmet loop below skips missing ones.
            for(i = 0; i < 9; i++)
            {
                ItemObj = FindChildAll(parent, "msh_cha0_weapon" + i.ToString());
                bActive = i == iCurWeapon ? true : false;
                ItemObj.renderer.enabled = bActive;
            }
        }

        if(iCurArmor >= 0)
        {
            for(i = 0; i < 9; i++)
            {
                ArmorObj = FindChildAll(parent, "msh_cha0_helmet" + i.ToString());
                bActive = i == iCurArmor ? true : false;
                if(ArmorObj != null)
                    ArmorObj.renderer.enabled = bActive;
            }
        }
    }

    private void SetCurEquippedItem(Transform parent, int iIndex)
    {
        GameObject RightItemObj = null;
        GameObject LeftItemObj = null;
        bool bActive = false;
        int i = 0;
        int iEquipIdx = 0;

        iEquipIdx = 0;

        iEquipIdx = PlayerprefManager.charEquipRight[iIndex];
        // Each of characters 1 to 4 has 5 mesh variants per hand, and only the saved index stays
        // visible.
        for(i=0; i < 5; i++)
        {
            RightItemObj = FindChildAll(parent, m_szCharRightItemName[iIndex] + i.ToString());
            bActive = i == iEquipIdx ? true : false;
            RightItemObj.renderer.enabled = bActive;
        }


        iEquipIdx = 0;

        // For index 4 both name lists hold the same prefix, so this pass sets the same meshes
        // again and its choice is the one that remains.
        iEquipIdx = PlayerprefManager.charEquipLeft[iIndex];
        for(i=0; i < 5; i++)
        {
            LeftItemObj = FindChildAll(parent, m_szCharLeftItemName[iIndex] + i.ToString());
            bActive = i == iEquipIdx ? true : false;
            LeftItemObj.renderer.enabled = bActive;
        }
    }

    /// <summary>
    /// Searches the parent and its descendants; when names repeat, the last match wins. Returns
    /// null if nothing matches.
    /// </summary>
    private GameObject FindChildAll(Transform parent, string findeName)
    {
        Transform[] children = parent.GetComponentsInChildren<Transform>();
        Transform result = null;

        foreach (Transform trans in children)
        {
            if (trans.name.Equals(findeName))
                result = trans;
        }

        if(result == null)
            return null;
        return result.gameObject;
    }

    void SetAnimation(int iIndex, string szAniName)
    {
        // Asking again for the clip already playing does nothing, so a clip is not restarted.
        if(m_szCurAniName[iIndex] == szAniName)
            return;
        m_szCurAniName[iIndex] = szAniName;
        m_Ani[iIndex].CrossFade(szAniName);
    }
}
