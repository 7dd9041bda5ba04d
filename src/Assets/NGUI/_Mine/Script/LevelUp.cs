/*
 * Runs the level-up skill choice as a modal window that stops game time. On enable it reads each
 * skill's stored level and its cap, marks which skills can still rise, and draws up to three
 * distinct skills at random, weighted by each skill's active rate. It then fills or hides the
 * three slots. The window closes at once if no skill can rise. Pressing a slot's button writes
 * that skill's level plus one to player prefs, notifies InGameManager, restores time and modal
 * state, and asks for an ad.
 */
using UnityEngine;

public class LevelUp : MonoBehaviour {

	public AuiSprite[] TitleImg;

	public AuiSprite[] SkillImg;
	
	public AuiButton[] BtSkillUp;

	public TextMesh[] txtCurLevel;

	public TextMesh[] txtUpLevel;

	public GameObject[] ObjTextBar;
	public GameObject[] ObjUpSp;
	
	/// <summary>
	/// Sized for eight skills; the loops run to PlayerprefManager.SkillName.Length, so that count
	/// must not exceed 8. true means the skill cannot be offered, either because it is capped or
	/// because it has already been drawn.
	/// </summary>
	bool[] bChoice = new bool[8];

	int[] m_iSkillCurLevel = new int[8];
	int[] m_iSkillMaxLevel = new int[8];
	
	/// <summary>
	/// One skill index per slot: left, center and right. -1 means the slot is empty and gets
	/// hidden.
	/// </summary>
	int[] selectResult = new int[3];

	int iLvRemainSkillCount;
	int iRand;
	
	public InGameManager inGameManager;
	// Use this for initialization
	void Start () {
	
	}
	
	/// <summary>
	/// The slot is identified by the name of the pressed button's parent. The stored level is
	/// rewritten as the level cached in OnEnable plus one.
	/// </summary>
	void OnSkillSelect( AuiButton sender )
	{
		if( sender.transform.parent.name.Equals("_Left") )
		{
			PlayerprefManager.SetValue(PlayerprefManager.SkillName[selectResult[0]],(m_iSkillCurLevel[selectResult[0]]+1).ToString());

			InGameManager.SetAddSkillLevel(selectResult[0]);
		}
		
		if( sender.transform.parent.name.Equals("_Center") )
		{
			PlayerprefManager.SetValue(PlayerprefManager.SkillName[selectResult[1]],(m_iSkillCurLevel[selectResult[1]]+1).ToString());

			InGameManager.SetAddSkillLevel(selectResult[1]);
		}

		if( sender.transform.parent.name.Equals("_Right") )
		{
			PlayerprefManager.SetValue(PlayerprefManager.SkillName[selectResult[2]],(m_iSkillCurLevel[selectResult[2]]+1).ToString());
			
			InGameManager.SetAddSkillLevel(selectResult[2]);
		}

		gameObject.SetActiveRecursively(false);
		AuiButton.modalActive = false;
		AuiButton.topWindowNum = 0;
		
		Time.timeScale = 1;

		if(inGameManager != null)
		{
			inGameManager.ShowAd();		
		}
		// \xC0\xCC\xB0\xB3 AUiWindow\xB6\xF3\xB0\xED? OnBackPress \xC2\x85\xAA\xABAuiButton\xBF\xF9? BackPress\xC2\x85 \xBB\xE7\xAF\x5A\xC0\xCC\xC4\xDD. "IMPORTANT!" AuiWindow.cs \xBF\xF5\xB1\xE8
	}

	void OnEnable()
	{
		// Sets the top window number and the modal flag, and pauses game time by setting timeScale
		// to 0. Both close paths restore these values.
		AuiButton.topWindowNum = 4;
		AuiButton.modalActive = true;
		
		Time.timeScale = 0;
		
		PlayerprefManager.InGamePause(true);

        for(int i = 0; i < 3; ++i)
		{
			// Buttons 0 to 2 map to the same order as selectResult.
			BtSkillUp[i].onButtonClick = this.OnSkillSelect;
		}
		 
		iLvRemainSkillCount = 0;

		// \xC0\xCF\xB4\xDC \xB9\xDD\xC0\xBB \xB4\xD5\xB4\xCF\xB4\xD9.
		for(int i = 0; i < PlayerprefManager.SkillName.Length; ++i)
		{
			// A skill is eligible only while its current level is below iLimiteAddLevel. An
			// unparsable stored value makes int.Parse throw.
			bChoice[i] = true;
			m_iSkillCurLevel[i] = int.Parse(PlayerprefManager.GetValue(PlayerprefManager.SkillName[i]));
			m_iSkillMaxLevel[i] = GameData.g_xLevelReward[i].iLimiteAddLevel;

			//\xC1\x80\xBC\xD2\xC0\xAF\xC5\xEB\xBC\xA8\xC0\xB8\xB7\xCE \xBC\xB3\xC1\xA4\xC7\xD1 \xC0\xB1\xBA\xB2\xC0\xBB \xB8\xB8\xB3\xBE\xB6\xA7\xB8\xF0\xB5\xE5 \xC1\xA6\xB0\xC5\xC7\xD5\xB4\xCF\xB4\xD9.
			if(m_iSkillCurLevel[i] < GameData.g_xLevelReward[i].iLimiteAddLevel)
			{
				++iLvRemainSkillCount;
				bChoice[i] = false;
			}
		}

		// When no skill can rise, the window closes before any draw. It also clears
		// InGameManager.g_bLevelUp.
		if(iLvRemainSkillCount == 0)
		{
			InGameManager.g_bLevelUp = false;
			gameObject.SetActiveRecursively(false);
			AuiButton.modalActive = false;
			AuiButton.topWindowNum = 0;
		
			Time.timeScale = 1;
			return;
		}

		// Weighted draw without replacement. For example, with eligible rates 3, 1 and 2 the total
		// is 6. A roll of 4 becomes 1 after the first skill, 0 after the second, and -2 after the
		// third, so the third skill wins. A drawn skill is marked in bChoice so later slots skip
		// it.
		for(int j = 0; j < selectResult.Length; ++j)
		{
			selectResult[j] = -1;

			iLvRemainSkillCount = 0;
			
			// \xB3\xB2\xBE\xC6 \xC0\xD6\xB4\xC2 \xBD\xBA\xC5\xB3 \xB8\xAE\xBD\xBA\xC6\xAE.
			for(int i = 0; i < PlayerprefManager.SkillName.Length; ++i)
			{
				if(bChoice[i]) continue;
				
				iLvRemainSkillCount += GameData.g_xLevelReward[i].iActiveRate;
			}
			
			// With no weight left, for instance fewer eligible skills than slots, the slot stays
			// -1.
			if(iLvRemainSkillCount == 0) continue;
			
			// \xB7\xA3\xB4\xFD\xC7\xD1 \xB0\xAA\xC0\xBB \xC3\xDF\xC3\xE2\xC7\xD5\xB4\xCF\xB4\xD9.
			iRand = Random.Range(0, iLvRemainSkillCount);
		
			// \xC1\xD6\xBE\xEE\xC1\xFA \xB0\xAA\xBF\xA1 \xC7\xE3\xB4\xE7\xC7\xCF\xB4\xC2 \xBD\xBA\xC5\xB3\xC0\xBB \xB8\xF0\xB3\xAA\xC1\xFC\xC4\xD2\xC7\xD5\xB4\xCF\xB4\xD9.
			for(int i = 0; i < PlayerprefManager.SkillName.Length; ++i)
			{
				if(bChoice[i]) continue;
				
				iRand -= GameData.g_xLevelReward[i].iActiveRate;
				
				// A zero-rate skill can never push iRand below zero, so it is never picked.
				if(iRand < 0)
				{
					iLvRemainSkillCount--;
					bChoice[i] = true;
					selectResult[j] = i;
					break;
				}
			}
		}

        for(int i = 0; i < selectResult.Length; ++i)
		{
			SetSkillInfo(i, selectResult[i]);
		}
	}

    void OnDisable()
    {
        // Resumes in-game pause state whenever the window is deactivated, whichever path closed
        // it.
        PlayerprefManager.InGamePause(false);
    }
	
	/// <summary>
	/// The skill index doubles as the sprite frame for both images. The second label shows the
	/// skill's cap from m_iSkillMaxLevel.
	/// </summary>
	void SetSkillInfo(int Idx, int iValue){
		if(iValue < 0)
		{
        TitleImg[Idx].gameObject.SetActiveRecursively(false);
        SkillImg[Idx].gameObject.SetActiveRecursively(false);
        BtSkillUp[Idx].gameObject.SetActiveRecursively(false);
        txtCurLevel[Idx].gameObject.SetActiveRecursively(false);
        txtUpLevel[Idx].gameObject.SetActiveRecursively(false);
        ObjTextBar[Idx].gameObject.SetActiveRecursively(false);
        ObjUpSp[Idx].gameObject.SetActiveRecursively(false);
			return;
		}
		
		TitleImg[Idx].SetFrame(iValue);
		SkillImg[Idx].SetFrame(iValue);
		txtCurLevel[Idx].text = m_iSkillCurLevel[iValue].ToString();
		txtUpLevel[Idx].text = m_iSkillMaxLevel[iValue].ToString();

        TitleImg[Idx].gameObject.SetActiveRecursively(true);
        SkillImg[Idx].gameObject.SetActiveRecursively(true);
        BtSkillUp[Idx].gameObject.SetActiveRecursively(true);
        txtCurLevel[Idx].gameObject.SetActiveRecursively(true);
        txtUpLevel[Idx].gameObject.SetActiveRecursively(true);
        ObjTextBar[Idx].gameObject.SetActiveRecursively(true);
        ObjUpSp[Idx].gameObject.SetActiveRecursively(true);

	}
}
