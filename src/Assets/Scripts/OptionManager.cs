/*
 * Runs a pause menu and its options screens. Enabling it pauses the game through PlayerprefManager
 * and points every button in the four click arrays at one of four handlers, using camMain as the
 * UI camera; disabling it unpauses. Menu buttons open the option window, quit or restart. Option
 * buttons open the sound, language or graphics sub-window, each of which sets
 * AuiButton.modalActive and hides the option window. Volume, language and graphics choices are
 * saved in PlayerPrefs and shown as sprite frames. Close buttons deactivate the root object, clear
 * modalActive, set Time.timeScale to 1 and call ShowAd when inGameManager is set.
 */
using UnityEngine;
using System.Collections;

public class OptionManager : MonoBehaviour 
{
    /// <summary>
    /// Language codes. The same values are written to the "Language" PlayerPrefs key and passed to
    /// GameData.SetLanguage.
    /// </summary>
    const int lanKor = 0;
    const int lanEng = 1;
    const int lanJpn = 2;
    /// <summary>
    /// Graphics codes compared against the "LowLevelRender" PlayerPrefs key in SetGraBtStatus.
    /// </summary>
    const int graLow = 0;
    const int graHigh = 1;
    /// <summary>
    /// Compared with InGameManager.GameMode when quitting or restarting; only the survival value is
    /// tested, and every other mode takes the campaign path.
    /// </summary>
    const int GameModeCampaign = 0;
    const int GameModeSurvival = 1;
    
    public GameObject g_ObjMenuWindow;
    public GameObject g_ObjOptionWindow;
    public GameObject g_ObjVolumeWindow;
    public GameObject g_ObjLanguageWindow;
    public GameObject g_ObjGraphckWindow;
    public GameObject[] g_ObjOptionClick;
    public GameObject[] g_ObjMenuClick;
    public GameObject[] g_ObjLanClick;
    public GameObject[] g_ObjGraphicClick;
    public GameObject[] g_ObjSoundBt;
	public Camera camMain;
	public GameObject g_ObjMusicBlockParent;
	public GameObject g_ObjEffectBlockParent;
	public GameObject[] g_ObjLanSp;
    public GameObject[] g_ObjLanSpText;
    public GameObject[] g_ObjGraSp;
    public GameObject[] g_ObjGraSpText;

    /// <summary>
    /// Real-time stamp of the last AlphaTimer pass. It is reset whenever a highlight starts, so the
    /// first fade step measures from that moment.
    /// </summary>
    private float  m_fOldSceneTimer = 0.0f;
    public InGameManager inGameManager = null;
    /// <summary>
    /// Z rotations in degrees, one per option button, applied by SetOptionBtRot; indexed in step
    /// with g_ObjOptionClick.
    /// </summary>
    private float[] m_fBtRot = new float[3];
    /// <summary>
    /// Z rotations in degrees for the four menu buttons, indexed in step with g_ObjMenuClick.
    /// </summary>
    private float[] m_fMenuBtRot = new float[4];

    /// <summary>
    /// Name of the object hit on mouse press. A release counts as a click only if it hits an object
    /// with the same name.
    /// </summary>
    string m_szMenuName = string.Empty;
    /// <summary>
    /// Remaining alpha of the highlight on each of the six music blocks. AlphaTimer lowers it by
    /// elapsed real seconds, so a value of 1.0 fades out in about one second.
    /// </summary>
    private float[] m_fSoundMusicBtAlpha = new float[6];
    private float[] m_fSoundEffectBtAlpha = new float[6];
	/// <summary>
	/// Runs on every activation, so handlers, rotations and fade state are rebuilt each time the
	/// menu opens. Assigning onButtonClick replaces any earlier handler rather than adding one.
	/// </summary>
	private void OnEnable()
	{
		PlayerprefManager.InGamePause(true);
        int i = 0;
        i = 0;
        for (; i < g_ObjOptionClick.Length; i++)
        {
            g_ObjOptionClick[i].GetComponent<AuiButton>().onButtonClick = OptionBtClick;
            g_ObjOptionClick[i].GetComponent<AuiButton>().uiCamera = camMain;
        }

        i = 0;
        for (; i < g_ObjMenuClick.Length; i++)
        {
            g_ObjMenuClick[i].GetComponent<AuiButton>().onButtonClick = MenuClick;
            g_ObjMenuClick[i].GetComponent<AuiButton>().uiCamera = camMain;
        }

        i = 0;
        for (; i < g_ObjLanClick.Length; i++)
        {
            g_ObjLanClick[i].GetComponent<AuiButton>().onButtonClick = LanBtClick;
            g_ObjLanClick[i].GetComponent<AuiButton>().uiCamera = camMain;
        }

        i = 0;
        for (; i < g_ObjGraphicClick.Length; i++)
        {
            g_ObjGraphicClick[i].GetComponent<AuiButton>().onButtonClick = GraphicClick;
            g_ObjGraphicClick[i].GetComponent<AuiButton>().uiCamera = camMain;
        }
        m_fBtRot[0] = 0.0f;
        m_fBtRot[1] = 5.0f;
        m_fBtRot[2] = 4.0f;

        m_fMenuBtRot[0] = 6.0f;
        m_fMenuBtRot[1] = 4.0f;
        m_fMenuBtRot[2] = 6.0f;
        m_fMenuBtRot[3] = 8.0f;

        // Clears all fades, so a highlight left over from the last opening does not keep counting
        // down.
        for (i = 0; i < 6; i++)
        {
            m_fSoundMusicBtAlpha[i] = 0.0f;
            m_fSoundEffectBtAlpha[i] = 0.0f;
        }
	}
	
	/// <summary>
	/// Showing the option window hides the volume window first. modalActive follows bVisible in
	/// both directions.
	/// </summary>
	public void OptionWindowVisible(bool bVisible)
	{
		if(bVisible)
		{
			g_ObjVolumeWindow.gameObject.SetActiveRecursively(!bVisible);
		}
		AuiButton.modalActive = bVisible;
		g_ObjOptionWindow.gameObject.SetActiveRecursively(bVisible);
	}
	
	/// <summary>
	/// Opening redraws both volume bars with a zero step, which shows the stored levels without
	/// saving them, and sets every sound button to frame 0.
	/// </summary>
	public void VolumeWindowVisible(bool bVisible)
	{
		AuiButton.modalActive = bVisible;
		g_ObjVolumeWindow.gameObject.SetActiveRecursively(bVisible);
		if(bVisible)
		{
			g_ObjOptionWindow.gameObject.SetActiveRecursively(!bVisible);
			SetMusicVolume();
			SetEffectVolume();
			SetVolumeBtStatus("All",0);
		}
	}
	
    public void LanguageWindowVisible(bool bVisible)
    {
        AuiButton.modalActive = bVisible;
        g_ObjLanguageWindow.gameObject.SetActiveRecursively(bVisible);
        if (bVisible)
        {
            g_ObjOptionWindow.gameObject.SetActiveRecursively(!bVisible);
            SetLanBtStatus();
        }
    }
    public void GraphicWindowVisible(bool bVisible)
    {
        AuiButton.modalActive = bVisible;
        g_ObjGraphckWindow.gameObject.SetActiveRecursively(bVisible);
        if (bVisible)
        {
            g_ObjOptionWindow.gameObject.SetActiveRecursively(!bVisible);
            SetGraBtStatus();
        }
    }
    /// <summary>
    /// Frame 1 marks the selected entry in both arrays. A stored 0, which GraHigh writes, selects
    /// element 1; a stored 1, which GraLow writes, selects element 0. Any other value leaves the
    /// sprites unchanged.
    /// </summary>
    private void SetGraBtStatus()
    {
        if (PlayerPrefs.GetInt("LowLevelRender") == graLow)
        {
            g_ObjGraSp[0].GetComponent<AuiSprite>().SetFrame(0);
            g_ObjGraSp[1].GetComponent<AuiSprite>().SetFrame(1);
            g_ObjGraSpText[0].GetComponent<AuiSprite>().SetFrame(0);
            g_ObjGraSpText[1].GetComponent<AuiSprite>().SetFrame(1);
        }
        if (PlayerPrefs.GetInt("LowLevelRender") == graHigh)
        {
            g_ObjGraSp[0].GetComponent<AuiSprite>().SetFrame(1);
            g_ObjGraSp[1].GetComponent<AuiSprite>().SetFrame(0);
            g_ObjGraSpText[0].GetComponent<AuiSprite>().SetFrame(1);
            g_ObjGraSpText[1].GetComponent<AuiSprite>().SetFrame(0);
        }

    }
    /// <summary>
    /// Lights element 0, 1 or 2 of both arrays for stored value 0, 1 or 2. PlayerPrefs.GetInt
    /// returns 0 for a missing key, so an unset language shows element 0. Other values change
    /// nothing.
    /// </summary>
    private void SetLanBtStatus()
    {
        if (PlayerPrefs.GetInt("Language") == lanKor)
        {
            g_ObjLanSp[0].GetComponent<AuiSprite>().SetFrame(1);
            g_ObjLanSp[1].GetComponent<AuiSprite>().SetFrame(0);
            g_ObjLanSp[2].GetComponent<AuiSprite>().SetFrame(0);
            g_ObjLanSpText[0].GetComponent<AuiSprite>().SetFrame(1);
            g_ObjLanSpText[1].GetComponent<AuiSprite>().SetFrame(0);
            g_ObjLanSpText[2].GetComponent<AuiSprite>().SetFrame(0);
        }
        if (PlayerPrefs.GetInt("Language") == lanEng)
        {
            g_ObjLanSp[0].GetComponent<AuiSprite>().SetFrame(0);
            g_ObjLanSp[1].GetComponent<AuiSprite>().SetFrame(1);
            g_ObjLanSp[2].GetComponent<AuiSprite>().SetFrame(0);
            g_ObjLanSpText[0].GetComponent<AuiSprite>().SetFrame(0);
            g_ObjLanSpText[1].GetComponent<AuiSprite>().SetFrame(1);
            g_ObjLanSpText[2].GetComponent<AuiSprite>().SetFrame(0);
        }
        if (PlayerPrefs.GetInt("Language") == lanJpn)
        {
            g_ObjLanSp[0].GetComponent<AuiSprite>().SetFrame(0);
            g_ObjLanSp[1].GetComponent<AuiSprite>().SetFrame(0);
            g_ObjLanSp[2].GetComponent<AuiSprite>().SetFrame(1);
            g_ObjLanSpText[0].GetComponent<AuiSprite>().SetFrame(0);
            g_ObjLanSpText[1].GetComponent<AuiSprite>().SetFrame(0);
            g_ObjLanSpText[2].GetComponent<AuiSprite>().SetFrame(1);
        }
    }
    /// <summary>
    /// Uses realtimeSinceStartup rather than Time.deltaTime, so the fade runs at the same speed
    /// whatever Time.timeScale is.
    /// </summary>
    private void AlphaTimer()
    {
        int i = 0;
        GameObject objTemp = null;
        float delta = Time.realtimeSinceStartup - m_fOldSceneTimer;
        m_fOldSceneTimer = Time.realtimeSinceStartup;
        for (i = 0; i < 6; i++)
        {
            if (m_fSoundMusicBtAlpha[i] > 0.0f)
            {
                m_fSoundMusicBtAlpha[i] -= delta;
                objTemp = g_ObjMusicBlockParent.transform.FindChild("SpSoundLight" + i.ToString()).gameObject;
                objTemp.GetComponent<AuiSprite>().SetAlpha(m_fSoundMusicBtAlpha[i]);
                objTemp.GetComponent<AuiSprite>().SetFrame(0);
                // A step can overshoot below zero. The alpha is clamped to zero and the light is
                // deactivated, which also stops later passes from touching it.
                if (m_fSoundMusicBtAlpha[i] < 0.0f)
                {
                    m_fSoundMusicBtAlpha[i] = 0.0f;
                    objTemp.gameObject.SetActiveRecursively(false);
                }
            }
            if (m_fSoundEffectBtAlpha[i] > 0.0f)
            {
                m_fSoundEffectBtAlpha[i] -= delta;
                objTemp = g_ObjEffectBlockParent.transform.FindChild("SpSoundLight" + i.ToString()).gameObject;
                objTemp.GetComponent<AuiSprite>().SetAlpha(m_fSoundEffectBtAlpha[i]);
                objTemp.GetComponent<AuiSprite>().SetFrame(0);
                if (m_fSoundEffectBtAlpha[i] < 0.0f)
                {
                    m_fSoundEffectBtAlpha[i] = 0.0f;
                    objTemp.gameObject.SetActiveRecursively(false);
                }
            }
        }
    }
	/// <summary>
	/// Zero step: redraws the bar from the stored level and hides all lights, without writing
	/// PlayerPrefs.
	/// </summary>
	private void SetMusicVolume()
	{
		SetMusicVolume(0);
	}
	
	/// <summary>
	/// Adds fAddValue to the stored music level (default 0.8) and clamps it to 0..1, then lights
	/// ReturnVolumeIndex of the six blocks. Anything above 0.965 snaps to 1.0, so five +0.166 steps
	/// from 0 (0.83) plus one more (0.996) reach exactly 1.0.
	/// </summary>
	private void SetMusicVolume(float fAddValue)
	{
		int i = 0;
		float fMusicVol = PlayerPrefs.GetFloat("MusicVolume",0.8f);
		GameObject objtemp = null;
		
		fMusicVol += fAddValue;
		if(fMusicVol < 0)
		{
			fMusicVol = 0.0f;
		}
		if (fMusicVol > 0.965f)
		{
			fMusicVol = 1.0f;
		}
		// Only a real step is saved and pushed to the sound player, so merely opening the window
		// leaves the stored value as it is.
		if (fAddValue != 0)
		{
			PlayerPrefs.SetFloat("MusicVolume", fMusicVol);
			PlayerprefManager.scSp.VolumeReset(fMusicVol);

		}

        int iOnCount = ReturnVolumeIndex(fMusicVol, 6);
		for( i = 0; i < 6; i++)
		{
			if( fAddValue == 0)
			{
				g_ObjMusicBlockParent.transform.FindChild("SpSoundLight"+i.ToString()).gameObject.SetActiveRecursively(false);
			}
            g_ObjMusicBlockParent.transform.FindChild("SpSoundOnOFF_" + i.ToString()).gameObject.GetComponent<AuiSprite>().SetFrame(0);
		}
        // Every block is first set to frame 0, and then the first iOnCount blocks are set to frame
        // 1. At the default 0.8 that lights blocks 0 to 4.
        for (i = 0; i < iOnCount; i++)
        {
            g_ObjMusicBlockParent.transform.FindChild("SpSoundOnOFF_" + i.ToString()).gameObject.GetComponent<AuiSprite>().SetFrame(1);
        }

		// On an increase, the topmost lit block gets a full-alpha highlight that AlphaTimer then
		// fades. A positive step always leaves at least 0.166, so iOnCount is at least 1 and the
		// index is never negative.
		if(fAddValue > 0)
		{
			objtemp = g_ObjMusicBlockParent.transform.FindChild("SpSoundLight"+(iOnCount-1).ToString()).gameObject;
			objtemp.gameObject.SetActiveRecursively(true);
			objtemp.GetComponent<AuiSprite>().SetAlpha(1.0f);
			objtemp.GetComponent<AuiSprite>().SetFrame(0);
			m_fSoundMusicBtAlpha[iOnCount - 1] = 1.0f;
			m_fOldSceneTimer = Time.realtimeSinceStartup;
		}
	}
	
	private void SetEffectVolume()
	{
		SetEffectVolume(0);
	}
	
	/// <summary>
	/// Same clamping and drawing as SetMusicVolume, using the "EffectVolume" key (default 1.0).
	/// Here the level is written to PlayerPrefs and PlayerprefManager.EffectVolume on every call,
	/// and the lights are hidden on every call, including zero steps.
	/// </summary>
	private void SetEffectVolume(float fAddValue)
	{
		int i = 0;
        float fEffVol = PlayerPrefs.GetFloat("EffectVolume", 1.0f);
		GameObject objtemp = null;
		
        fEffVol += fAddValue;
		if(fEffVol < 0)
		{
            fEffVol = 0.0f;
		}
		if (fEffVol > 0.965f)
		{
            fEffVol = 1.0f;
		}
        PlayerPrefs.SetFloat("EffectVolume", fEffVol);
		PlayerprefManager.EffectVolume = fEffVol;

        int iOnCount = ReturnVolumeIndex(fEffVol, 6);
        int iMinCount = ReturnVolumeIndex(fEffVol, 6);

		for( i = 0; i < 6; i++)
		{
			g_ObjEffectBlockParent.transform.FindChild("SpSoundLight"+i.ToString()).gameObject.SetActiveRecursively(false);
            g_ObjEffectBlockParent.transform.FindChild("SpSoundOnOFF_" + i.ToString()).gameObject.GetComponent<AuiSprite>().SetFrame(0);
		}

        for (i = 0; i < iMinCount; i++)
        {
            g_ObjEffectBlockParent.transform.FindChild("SpSoundOnOFF_" + i.ToString()).gameObject.GetComponent<AuiSprite>().SetFrame(1);
        }

		if(fAddValue>0)
		{
			objtemp = g_ObjEffectBlockParent.transform.FindChild("SpSoundLight"+(iOnCount-1).ToString()).gameObject;
			objtemp.gameObject.SetActiveRecursively(true);
			objtemp.GetComponent<AuiSprite>().SetAlpha(1.0f);
			objtemp.GetComponent<AuiSprite>().SetFrame(0);
			m_fSoundEffectBtAlpha[iOnCount-1] = 1.0f;
			m_fOldSceneTimer = Time.realtimeSinceStartup;
		}
	}
	
	/// <summary>
	/// "All" sets the three child sprites of every active sound button to iSetFrame. Any other
	/// string affects only active buttons with that exact name. Inactive buttons are skipped in
	/// both cases.
	/// </summary>
	private void SetVolumeBtStatus(string szName, int iSetFrame)
	{
		int i = 0;

		if(szName.Equals("All"))
		{
			for(i = 0; i < g_ObjSoundBt.Length; i++)
			{
				if(!g_ObjSoundBt[i].gameObject.active)
				{	
					continue;
				}
				g_ObjSoundBt[i].transform.FindChild("SpSoundBtBG").gameObject.GetComponent<AuiSprite>().SetFrame(iSetFrame);
				g_ObjSoundBt[i].transform.FindChild("SpSoundOutLine").gameObject.GetComponent<AuiSprite>().SetFrame(iSetFrame);
				g_ObjSoundBt[i].transform.FindChild("SpSoundSimbol").gameObject.GetComponent<AuiSprite>().SetFrame(iSetFrame);
			}
		}
		else
		{
			for(i = 0; i < g_ObjSoundBt.Length; i++)
			{
				if(g_ObjSoundBt[i].name.Equals(szName))
				{
					if(!g_ObjSoundBt[i].gameObject.active)
					{	
						continue;
					}
					g_ObjSoundBt[i].transform.FindChild("SpSoundBtBG").gameObject.GetComponent<AuiSprite>().SetFrame(iSetFrame);
					g_ObjSoundBt[i].transform.FindChild("SpSoundOutLine").gameObject.GetComponent<AuiSprite>().SetFrame(iSetFrame);
					g_ObjSoundBt[i].transform.FindChild("SpSoundSimbol").gameObject.GetComponent<AuiSprite>().SetFrame(iSetFrame);
				}
			}
		}
	}
	/// <summary>
	/// Maps a volume to the number of lit blocks by rounding volume × iPiece to the nearest
	/// integer: it returns the first i with fVolume &lt; (i + 0.5) / iPiece. With iPiece 6, a
	/// volume of 0.8 fails the 0.75 threshold at i = 4 and passes 0.9167 at i = 5, so it returns 5.
	/// A volume of 0.166 returns 1. Values at or below 0 return 0, and values at or above 1 return
	/// iPiece.
	/// </summary>
	private int ReturnVolumeIndex(float fVolume, int iPiece)
	{
		int index = 0;
		float fPos = 1.0f / (float)iPiece;
		if(fVolume <= 0)
		{
			return 0;
		}
		else if(fVolume >= 1.0f)
		{
			return iPiece;
		}
        for (int i = 0; i <= iPiece; i++)
        {
            if (fVolume < fPos * ((float)i + 0.5f))
            {
                index = i;
                break;
            }
        }
		
		return index;
	}
    /// <summary>
    /// Dispatches on the clicked button's name. Several names exit the pause in the same way: root
    /// deactivated, modal cleared, time scale restored to 1.
    /// </summary>
    private void MenuClick(AuiButton sender)
    {
        if (sender.name == "BtOption")
        {
		
            g_ObjMenuWindow.gameObject.SetActiveRecursively(false);
            g_ObjOptionWindow.gameObject.SetActiveRecursively(true);
            SetBtOption();
        }
        if (sender.name == "BtMenuClose")
        {
		
		}
        if (sender.name == "BtResume")
        {

            sender.transform.root.gameObject.SetActiveRecursively(false);
            AuiButton.modalActive = false;
            Time.timeScale = 1.0f;
            if (inGameManager != null)
            {
                inGameManager.ShowAd();
            }
        }
        if (sender.name == "BtGiveUp")
        {

            sender.transform.root.gameObject.SetActiveRecursively(false);
            AuiButton.modalActive = false;
            Time.timeScale = 1.0f;
            // Survival returns to the slot scene with bInitModeSelect set. Every other mode
            // returns to the stage scene.
            if (InGameManager.GameMode == GameModeSurvival)
            {
                SlotSceneManager.bInitModeSelect = true;
                PlayerprefManager.LoadScene("_SelectSlot");
            }
            else
            {
                PlayerprefManager.LoadScene("_Stage");
            }
        }
        if (sender.name == "BtReStart")
        {
            sender.transform.root.gameObject.SetActiveRecursively(false);
            AuiButton.modalActive = false;
            Time.timeScale = 1.0f;
            if (InGameManager.GameMode == GameModeSurvival)
            {
                PlayerprefManager.InitSurvival();
                PlayerprefManager.LoadScene("_InGame0", true, false);
            }
            else
            {
                // szStage must hold an integer string, or int.Parse throws. Stages 3, 8, 13 and 18
                // reload _InGame0 with a different argument pair from the other stages.
                int iStage = int.Parse(PlayerprefManager.szStage);
                if (iStage == 3 || iStage == 8 || iStage == 13 || iStage == 18)
                {
                    PlayerprefManager.LoadScene("_InGame0", false, true);
                }
                else
                {
                    PlayerprefManager.LoadScene("_InGame0");
                }
            }
        }
	}
	/// <summary>
	/// Saves 0 for GraHigh and 1 for GraLow, then asks PlayerprefManager to re-apply the setting.
	/// The sprite frames match what SetGraBtStatus draws for those stored values.
	/// </summary>
	private void GraphicClick(AuiButton sender)
	{
		if(sender.name == "GraHigh")
		{
            g_ObjGraSp[1].GetComponent<AuiSprite>().SetFrame(1);
            g_ObjGraSp[0].GetComponent<AuiSprite>().SetFrame(0);
            g_ObjGraSpText[1].GetComponent<AuiSprite>().SetFrame(1);
            g_ObjGraSpText[0].GetComponent<AuiSprite>().SetFrame(0);
			PlayerPrefs.SetInt("LowLevelRender", 0);
			PlayerprefManager.ResetLowLevelRender();
		}
		if(sender.name == "GraLow")
		{
            g_ObjGraSp[1].GetComponent<AuiSprite>().SetFrame(0);
            g_ObjGraSp[0].GetComponent<AuiSprite>().SetFrame(1);
            g_ObjGraSpText[1].GetComponent<AuiSprite>().SetFrame(0);
            g_ObjGraSpText[0].GetComponent<AuiSprite>().SetFrame(1);
			PlayerPrefs.SetInt("LowLevelRender", 1);
			PlayerprefManager.ResetLowLevelRender();
		}
        if (sender.name == "BtGraClose")
        {
            sender.transform.root.gameObject.SetActiveRecursively(false);
            AuiButton.modalActive = false;
            Time.timeScale = 1.0f;
            if (inGameManager != null)
            {
                inGameManager.ShowAd();
            }
        }

	}
    /// <summary>
    /// Each language button updates the sprites, applies the language through GameData and stores
    /// its code, so SetLanBtStatus shows the same choice the next time the window opens.
    /// </summary>
    private void LanBtClick(AuiButton sender)
    {
        if (sender.name == "LanguageBtKor")
        {
            g_ObjLanSp[0].GetComponent<AuiSprite>().SetFrame(1);
            g_ObjLanSp[1].GetComponent<AuiSprite>().SetFrame(0);
            g_ObjLanSp[2].GetComponent<AuiSprite>().SetFrame(0);

            g_ObjLanSpText[0].GetComponent<AuiSprite>().SetFrame(1);
            g_ObjLanSpText[1].GetComponent<AuiSprite>().SetFrame(0);
            g_ObjLanSpText[2].GetComponent<AuiSprite>().SetFrame(0);
            GameData.SetLanguage(lanKor);
            PlayerPrefs.SetInt("Language", lanKor);
        }
        if (sender.name == "LanguageBtEng")
        {
            g_ObjLanSp[0].GetComponent<AuiSprite>().SetFrame(0);
            g_ObjLanSp[1].GetComponent<AuiSprite>().SetFrame(1);
            g_ObjLanSp[2].GetComponent<AuiSprite>().SetFrame(0);

            g_ObjLanSpText[0].GetComponent<AuiSprite>().SetFrame(0);
            g_ObjLanSpText[1].GetComponent<AuiSprite>().SetFrame(1);
            g_ObjLanSpText[2].GetComponent<AuiSprite>().SetFrame(0);
            GameData.SetLanguage(lanEng);
            PlayerPrefs.SetInt("Language", lanEng);
        }
        if (sender.name == "LanguageBtJpn")
        {
            g_ObjLanSp[0].GetComponent<AuiSprite>().SetFrame(0);
            g_ObjLanSp[1].GetComponent<AuiSprite>().SetFrame(0);
            g_ObjLanSp[2].GetComponent<AuiSprite>().SetFrame(1);

            g_ObjLanSpText[0].GetComponent<AuiSprite>().SetFrame(0);
            g_ObjLanSpText[1].GetComponent<AuiSprite>().SetFrame(0);
            g_ObjLanSpText[2].GetComponent<AuiSprite>().SetFrame(1);
            GameData.SetLanguage(lanJpn);
            PlayerPrefs.SetInt("Language", lanJpn);
        }
        if (sender.name == "BtLanClose")
        {
            sender.transform.root.gameObject.SetActiveRecursively(false);
            AuiButton.modalActive = false;
            Time.timeScale = 1.0f;
            if (inGameManager != null)
            {
                inGameManager.ShowAd();
            }
        }
    }
	/// <summary>
	/// The BtOptionHelp name opens the graphics window. The two close names share one exit path.
	/// </summary>
	private void OptionBtClick(AuiButton sender)
	{
		if(sender.name == "BtOptionSound")
		{
			VolumeWindowVisible(true);
		}
        if (sender.name == "BtOptionLanguage")
        {
            LanguageWindowVisible(true);
        }
        if (sender.name == "BtOptionHelp")
        {
            GraphicWindowVisible(true);
        }
		if(sender.name == "BtOptionClose")
		{
			sender.transform.root.gameObject.SetActiveRecursively(false);
			AuiButton.modalActive = false;
			Time.timeScale = 1.0f;
            if (inGameManager != null)
            {
                inGameManager.ShowAd();
            }
		}
        if (sender.name == "BtOptionSoundClose")
        {
            sender.transform.root.gameObject.SetActiveRecursively(false);
            AuiButton.modalActive = false;
            Time.timeScale = 1.0f;
            if (inGameManager != null)
            {
                inGameManager.ShowAd();
            }
        }
	}
    /// <summary>
    /// Requires at least 3 option buttons and 4 menu buttons. Each button is reset to identity
    /// rotation, alpha 0 and frame 0, and its active flag is read first and written back
    /// afterwards. The coroutine then fades the buttons back in on the next frame.
    /// </summary>
    public void SetBtOption()
    {
        int i = 0;
        bool bActivTemp = false;
        for (i = 0; i < 3; i++)
        {
            bActivTemp = g_ObjOptionClick[i].gameObject.active;
            g_ObjOptionClick[i].transform.rotation = Quaternion.identity;
            g_ObjOptionClick[i].GetComponent<AuiButton>().SetAlpha(0.0f);
            g_ObjOptionClick[i].GetComponent<AuiButton>().SetFrame(0);
            g_ObjOptionClick[i].gameObject.active = bActivTemp;
        }

        for (i = 0; i < 4; i++)
        {
            bActivTemp = g_ObjMenuClick[i].gameObject.active;
            g_ObjMenuClick[i].transform.rotation = Quaternion.identity;
            g_ObjMenuClick[i].GetComponent<AuiButton>().SetAlpha(0.0f);
            g_ObjMenuClick[i].GetComponent<AuiButton>().SetFrame(0);
            g_ObjMenuClick[i].gameObject.active = bActivTemp;
        }

        StartCoroutine(SetOptionBtRot());
    }
    IEnumerator SetOptionBtRot()
    {
        // Yielding any value waits one frame, so the hidden reset state is drawn before the
        // rotations and alpha are restored.
        yield return 1;
        int i = 0;
        for (i = 0; i < 3; i++)
        {
            // The option button at index 1 is skipped, so it keeps the identity rotation and alpha
            // 0 set by SetBtOption.
            if (i == 1)
            {
                continue;
            }
            if (!g_ObjOptionClick[i].gameObject.active)
            {
                continue;
            }

            // A button is tilted only when it has a child named after it plus "_sprite". Otherwise
            // it just becomes visible again, unrotated.
            if (g_ObjOptionClick[i].transform.FindChild(g_ObjOptionClick[i].name + "_sprite"))
            {
                g_ObjOptionClick[i].transform.rotation = Quaternion.Euler(0, 0, m_fBtRot[i]);
            }
            g_ObjOptionClick[i].GetComponent<AuiButton>().SetAlpha(1.0f);
            g_ObjOptionClick[i].GetComponent<AuiButton>().SetFrame(0);

        }
        for (i = 0; i < 4; i++)
        {
            if (!g_ObjMenuClick[i].gameObject.active)
            {
                continue;
            }
            if (g_ObjMenuClick[i].transform.FindChild(g_ObjMenuClick[i].name + "_sprite"))
            {
                g_ObjMenuClick[i].transform.rotation = Quaternion.Euler(0, 0, m_fMenuBtRot[i]);
            }
            g_ObjMenuClick[i].GetComponent<AuiButton>().SetAlpha(1.0f);
            g_ObjMenuClick[i].GetComponent<AuiButton>().SetFrame(0);
        }
        StopCoroutine("SetOptionBtRot");
    }

    /// <summary>
    /// Scans parent and all its descendants, and the last Transform with that exact name wins.
    /// Callers must pass a name that exists under parent, because objTemp is dereferenced without a
    /// check.
    /// </summary>
    private GameObject FindChildAll(Transform parent, string findeName)
    {
        Transform[] Child = parent.GetComponentsInChildren<Transform>();
        Transform objTemp = null;
        foreach (Transform child in Child)
        {
            if (child.name.Equals(findeName))
            {
                objTemp = child;
            }
        }
        return objTemp.gameObject;
    }
	/// <summary>
	/// Polls the mouse directly instead of relying on AuiButton, raycasting from camMain up to 5500
	/// units. A press records the hit name and highlights that button. A release acts only when it
	/// hits an object with the same name, and it always resets every sound button to frame 0, even
	/// when the release misses.
	/// </summary>
	private void CheckButton(int iLayer)
	{
		RaycastHit stHit;
		stHit = new RaycastHit();
		Ray ray;
		Camera camUI = camMain;
		
		if(Input.GetMouseButtonDown(0))
		{
			ray = camUI.ScreenPointToRay(Input.mousePosition)	;
			if(Physics.Raycast(ray,out stHit,5500))
			{
				m_szMenuName = stHit.transform.name;
				BtAction(m_szMenuName,true,stHit);
			}
		}
		if(Input.GetMouseButtonUp(0))
		{
			ray = camUI.ScreenPointToRay(Input.mousePosition)	;
			if(Physics.Raycast(ray,out stHit,5500))
			{
				if(m_szMenuName.Equals(stHit.transform.name))
				{
					BtAction(stHit.transform.name,false,stHit);
				}
			}
			SetVolumeBtStatus("All",0);
		}
	}
	/// <summary>
	/// A press sets the matching sound button to frame 1. A release maps the four control names to
	/// a ±0.166 step, about one sixth of the range, and other names do nothing.
	/// </summary>
	private void BtAction(string szBtName,bool bPress,RaycastHit hit)
	{
		if(bPress)
		{
			SetVolumeBtStatus(szBtName,1);
		}
		else
		{
			if(szBtName == "SoundControl_MusicMinus")
			{
				SetMusicVolume(-0.166f);
			}
			if(szBtName == "SoundControl_MusicPlus")
			{
				SetMusicVolume(0.166f);
			}
			if(szBtName == "SoundControl_EffectMinus")
			{
				SetEffectVolume(-0.166f);
			}
			if(szBtName == "SoundControl_EffectPlus")
			{
				SetEffectVolume(0.166f);
			}
		}
	}
	// Use this for initialization
	void Start () 
	{	
	}

	// Update is called once per frame
	void Update ()
	{
		// Volume input is checked only while the volume window is active. The highlight fade runs
		// every frame regardless.
		if(g_ObjVolumeWindow.gameObject.active)
		{
			CheckButton(0);
		}
        AlphaTimer();
	}
	/// <summary>
	/// Pairs with the pause in OnEnable, so deactivating the menu root through any close button
	/// resumes the game.
	/// </summary>
	private void OnDisable()
	{
		PlayerprefManager.InGamePause(false);
	}
}
