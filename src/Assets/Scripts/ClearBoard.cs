/*
 * Runs the stage-clear board. OnEnable fills in the chapter and stage numbers, wires the buttons,
 * marks the board modal, and on chapter 4 stage 20 flags the ending and swaps the next-stage
 * button for a sprite. Start turns the gem shop on and moves it far off screen one frame later.
 * After stage 5, 10, 15 or 20, a button stores its close action and loads _Card, or _Ending when
 * flagged, where CardManager reads the action. After other stages, the buttons act directly.
 */
using UnityEngine;
using System.Collections;

public class ClearBoard : MonoBehaviour {

	const int modeStage = 0;
	const int modeUpgrade = 1;
	const int modeShop = 2;
	const int modeInven = 3;

	const int closeEquip = 0;
	const int closeRetry = 1;
	const int closeNextStage = 2;

	public Camera UICam;
	public AuiSprite ChapterNum;
	public AuiSpriteNumber StageNum;
	public AuiButton StageClearBtEquip;
	public AuiButton StageClearBtNextStage;
	public AuiSprite StageClearSpNextStage;
	public AuiButton StageClearBtRetry;
	public AuiSprite[] Crown;
	public AuiSprite[] Star;
	public AuiSpriteNumber ClearGold;
	public AuiSpriteNumber ClearGoldBonus;
	public AuiSpriteNumber ClearGoldAddRate;
	public AuiSprite ClearLevel;
	public AuiSprite NextLevel;
	public AuiSprite SimbolXpUp;
	public AuiSpriteNumber[] ClearTime;

	bool m_bEnding;
	
	void Start() {
		ShopCam.depth = 0;
		
		xGemShopManager.gameObject.SetActive(true);
		xGemShopManager.CurSelectItem = -1;

		// The shop is activated first and only moved away after one frame has passed.
		StartCoroutine("ProcSetShopVisible");
	}

	IEnumerator ProcSetShopVisible() {
		yield return 1;
		AuiButton.topWindowNum = 0;
		xGemShopManager.transform.position = new Vector3(0, 10000, 0);
	}
	
	/// <summary>
	/// Resets the window number to 0 every frame, so the 3 set in OnEnable holds only until the
	/// first Update.
	/// </summary>
	void Update() {
		AuiButton.topWindowNum = 0;
	}
	
	void OnDisable() {
		PlayerprefManager.InGamePause(false);
		AuiButton.topWindowNum = 0;
	}


	public GemShopManager xGemShopManager;
	public AuiButton[] BtAddShop;
	public Camera ShopCam;


	void OnEnable() {	
		AuiButton.topWindowNum = 3;

		ChapterNum.SetFrame(int.Parse(PlayerprefManager.szChapter));
		StageNum.numberValue = int.Parse(PlayerprefManager.szStage);
		StageNum.Start();

		for (int i = 0; i < BtAddShop.Length; i++) {
			BtAddShop[i].onButtonClick = OnShopClick;
		}
		StageClearBtEquip.onButtonClick = OnClearBtClick;
		StageClearBtNextStage.onButtonClick = OnClearBtClick;
		StageClearBtRetry.onButtonClick = OnClearBtClick;


		// Window number 3 matches the topWindowNum set just above.
		StageClearBtEquip.thisWindowNum = 3;
		StageClearBtNextStage.thisWindowNum = 3;
		StageClearBtRetry.thisWindowNum = 3;

		AuiButton.modalActive = true;

		// Only the last stage of chapter 4 sets m_bEnding, which sends all three buttons to
		// _Ending on the boss path.
		if (PlayerprefManager.szChapter.Equals("4") && PlayerprefManager.szStage.Equals("20")) {
			m_bEnding = true;

			StageClearBtNextStage.isVisible = false;
			StageClearSpNextStage.isVisible = true;
		}
		else {
			StageClearSpNextStage.isVisible = false;
			StageClearSpNextStage.gameObject.SetActiveRecursively(false);
		}
	}

	IEnumerator ProcResetShopBt() {
		yield return 1;
		for (int i = 0; i < BtAddShop.Length; i++) {
			BtAddShop[i].enabled = true;
		}
	}
	
	/// <summary>
	/// Turns off all shop buttons, buys item 4 or 5 at random (Range excludes 6), and turns them
	/// back on one frame later. Clicks from other senders do nothing.
	/// </summary>
	void OnShopClick(AuiButton sender) {
		if (sender.name.Equals("_BtShop")) {
			for (int i = 0; i < BtAddShop.Length; i++) {
				BtAddShop[i].enabled = false;
			}
			
			xGemShopManager.LianTongBuyItem(Random.Range(4, 6));
			
			StartCoroutine("ProcResetShopBt");
			return;
		}
	}
	
	/// <summary>
	/// On a boss stage (for example 10), Equip stores closeEquip and loads _Card, and CardManager
	/// later opens _Stage in inventory mode. On stage 7, Equip opens _Stage at once.
	/// </summary>
	void OnClearBtClick(AuiButton sender) {

		int iStage = int.Parse(PlayerprefManager.szStage);
		bool b5_10_15_20 = false;

		if (iStage == 5 || iStage == 10 || iStage == 15 || iStage == 20) {
			b5_10_15_20 = true;
		}

		if (sender.name.Equals("StageClearBtEquip")) {
			if (b5_10_15_20) {
				PlayerPrefs.SetInt("CloseAction", closeEquip);
				if (m_bEnding) {
					Application.LoadLevel("_Ending");
				}
				else {
					Application.LoadLevel("_Card");
				}
			}
			else {
				PlayerprefManager.stageMode = modeInven;
				PlayerprefManager.LoadScene("_Stage");
				AuiButton.modalActive = false;
			}
		}
		
		if (sender.name.Equals("StageClearBtNextStage")) {
			if (b5_10_15_20) {
				PlayerPrefs.SetInt("CloseAction", closeNextStage);
				if (m_bEnding) {
					Application.LoadLevel("_Ending");
				}
				else {
					Application.LoadLevel("_Card");
				}
				AuiButton.modalActive = false;
			}
			else {
				// szStage is read after SetNextStage, so the 3/8/13/18 check applies to the stage
				// being entered.
				PlayerprefManager.SetNextStage();
				int iNextStage = int.Parse(PlayerprefManager.szStage);
				
				if (iNextStage == 3
				    || iNextStage == 8
				    || iNextStage == 13
				    || iNextStage == 18) {
					PlayerprefManager.LoadScene("_InGame0", false, true);
				}
				else {
					PlayerprefManager.LoadScene("_InGame0");
				}
				AuiButton.modalActive = false;
			}
		}
		
		if (sender.name.Equals("StageClearBtRetry")) {
			if (b5_10_15_20) {
				PlayerPrefs.SetInt("CloseAction", closeRetry);
				if (m_bEnding) {
					Application.LoadLevel("_Ending");
				}
				else {
					Application.LoadLevel("_Card");
				}
			}
			else {
				// Retry goes through SetNextLevel and then applies the same stage check for the
				// extra load arguments.
				PlayerprefManager.SetNextLevel();
				int iRetryStage = int.Parse(PlayerprefManager.szStage);
				
				if (iRetryStage == 3
				    || iRetryStage == 8
				    || iRetryStage == 13
				    || iRetryStage == 18) {
					PlayerprefManager.LoadScene("_InGame0", false, true);
				}
				else {
					PlayerprefManager.LoadScene("_InGame0");
				}
				AuiButton.modalActive = false;
			}
		}
	}
}
