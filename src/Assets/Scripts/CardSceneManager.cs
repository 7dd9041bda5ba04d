/*
 * Runs a card scene. Start resets the AuiButton window state, initializes player prefs and game
 * data, and starts the background music. It fills three text meshes from the cardSceneInfo message
 * and plays an intro sound after one second. Pressing BtDown while the card is hidden shows the
 * card with a click animation and sound, makes the matAlpha materials transparent and restores
 * them six seconds later. Update keeps pulsing the alpha of the additive material.
 */
using UnityEngine;
using System.Collections;

public class CardSceneManager : MonoBehaviour
{
    public GameObject ObjCard;
    public TextMesh[] g_ObjTextInfo;

    AudioSource m_audio;
    private float m_fEffectVolume;

    public AuiSpriteAnimation AniIdle;
    public AuiSpriteAnimation AniClick;
    public Material matAddtive;
    bool alphaDown = true;

    public AuiButton BtDown;

    public Material[] matAlpha;

    void OnBtClick(AuiButton sender)
    {
        // Only a press made while ObjCard is inactive does anything; this script never hides the
        // card again, so later presses do nothing.
        if (ObjCard.gameObject.active == true)
        {

        }
        else
        {
            AniClick.visible = true;
            AniClick.isPlaying = true;
            AniClick.isAutoHide = true;
            AniClick.SetFrame(0);

            PlayerprefManager.scSp.SoundPlayOneshot(ConstList.SL_teller_button, m_fEffectVolume);
            
            ObjCard.gameObject.SetActiveRecursively(true);
            AniIdle.visible = false;

            for (int i = 0; i < matAlpha.Length; ++i)
            {
                matAlpha[i].color = new Color(1f, 1f, 1f, 0f);
            }

            // ResetMat sets every matAlpha material back to full alpha after 6 seconds.
            StartCoroutine("ResetMat", 6f);
        }
    }
    
    void Start()
    {
        AuiButton.topWindowNum = 0;
        AuiButton.modalActive = false;

        ScreenSize.ConvertGUISize();

        // PlayerprefManager and GameData are initialized before scSp and g_xMessage are used
        // below.
        PlayerprefManager.Init();

        GameData.Init();

        PlayerprefManager.scSp.SoundPlayerPlay(ConstList.SL_teller_bgm, PlayerPrefs.GetFloat("MusicVolume", 0.8f), true);

        // Read once and cached for every one-shot sound this scene plays.
        m_fEffectVolume = PlayerPrefs.GetFloat("EffectVolume", 0.8f);

        g_ObjTextInfo[0].text = GameData.g_xMessage[Msg.cardSceneInfo].szMain;
        g_ObjTextInfo[1].text = GameData.g_xMessage[Msg.cardSceneInfo].szSub0;
        g_ObjTextInfo[2].text = GameData.g_xMessage[Msg.cardSceneInfo].szSub1;

        StartCoroutine("PlayInfoSnd", 1f);

        AuiButton.modalActive = false;
        BtDown.onButtonClick = OnBtClick;
    }

    IEnumerator PlayInfoSnd(float fWait)
    {
        yield return new WaitForSeconds(fWait);

        PlayerprefManager.scSp.SoundPlayOneshot(ConstList.SL_teller_intro, m_fEffectVolume);
    }

    IEnumerator ResetMat(float fWait)
    {
        yield return new WaitForSeconds(fWait);

        for (int i = 0; i < matAlpha.Length; ++i)
        {
            matAlpha[i].color = new Color(1f, 1f, 1f, 1f);
        }
    }

    void Update()
    {
        // Alpha swings between 0 and 1 at 0.5 per second, so each fade takes about two seconds.
        // Color arithmetic does not clamp, so alpha can pass 0 or 1 slightly before the direction
        // flips.
        if(alphaDown)
        {
            matAddtive.color -= new Color(0f, 0f, 0f, Time.deltaTime * 0.5f);

            if(matAddtive.color.a <= 0f)
            {
                alphaDown = false;
            }
        }
        else
        {
            matAddtive.color += new Color(0f, 0f, 0f, Time.deltaTime * 0.5f);

            if(matAddtive.color.a >= 1f)
            {
                alphaDown = true;
            }
        }

        if(Input.GetMouseButtonDown(0))
        {
        }
    }
}
