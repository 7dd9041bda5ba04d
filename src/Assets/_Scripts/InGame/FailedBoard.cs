/*
 * Drives the stage-failed board. Start activates the gem shop so its OnEnable runs, then one frame
 * later moves it far off-screen and resets the window layer. OnEnable shows the chapter and stage
 * from PlayerprefManager and routes every button to OnFailedBoardBtClick, which branches on the
 * button name. Shop buttons start a purchase and lock themselves for a frame, retry reloads
 * "_InGame0", and upgrade opens "_Stage" in upgrade mode. Disabling the board unpauses the game.
 */
using System;
using UnityEngine;
using System.Collections;

//####################################################################################################
//USER FUNCTIONS AREA
//####################################################################################################

///<remarks>
/// FailedBoard
///</remarks>
#region TYPE: class, CLASS: FailedBoard(Auto gen info)
public class FailedBoard : MonoBehaviour {
	/// <summary>
	/// Only modeUpgrade is used here, as the stageMode value written before loading "_Stage".
	/// </summary>
	private const int modeStage = 0;
	private const int modeUpgrade = 1;
	private const int modeShop = 2;
	private const int modeInven = 3;
	
	public Camera UICam;
	
	public AuiSprite ChapterNum;
	public AuiSpriteNumber StageNum;
	
	public AuiButton StageFailedBtUpgrade;
	public AuiButton StageFailedBtRetry;
	public AuiButton EventPopupYes;
	public AuiButton[] BtAddShop;
	
	public GameObject ObjEventPopup;
	public InGameManager scInGameManager;
	
	public GemShopManager xGemShopManager;
	
	public Camera ShopCam;
	
	void Start(){
		ShopCam.depth = 0f;
		xGemShopManager.gameObject.SetActive(true);
		// -1 clears the shop's pending-purchase marker so that LianTongBuyItem will accept a shop
		// tap.
		xGemShopManager.CurSelectItem = -1;
		StartCoroutine("ProcSetShopVisible");
	}
	
	IEnumerator ProcSetShopVisible(){
		// Waits one frame. GemShopManager.OnEnable sets topWindowNum to 10 when the shop is
		// activated in Start, and this resets it to 0 so the board's buttons keep working.
		yield return 1;
		AuiButton.topWindowNum = 0;
		xGemShopManager.transform.position = new Vector3(0f, 10000f, 0f);
	}
	
	void Update(){
		// Forces layer 0 every frame, which overrides the 10 or 11 that the shop writes while it
		// handles a purchase.
		AuiButton.topWindowNum = 0;
	}
	
	void OnDisable(){
		PlayerprefManager.InGamePause(false);
	}
	
	void OnEnable(){
		int i = 0;
		
		// szChapter and szStage must be integer strings. The chapter picks a sprite frame and the
		// stage is drawn as a number.
		ChapterNum.SetFrame( int.Parse( PlayerprefManager.szChapter ) );
		StageNum.numberValue = int.Parse( PlayerprefManager.szStage );
		// Start is called directly after numberValue is set, which is the same pattern used for
		// every AuiSpriteNumber in these files.
		StageNum.Start();
		
		StageFailedBtUpgrade.onButtonClick = new AuiButton.OnButtonClick(this.OnFailedBoardBtClick);
		StageFailedBtRetry.onButtonClick = new AuiButton.OnButtonClick(this.OnFailedBoardBtClick);
		EventPopupYes.onButtonClick = new AuiButton.OnButtonClick(this.OnFailedBoardBtClick);
		
		for(i = 0; i < BtAddShop.Length; i++){
			BtAddShop[i].onButtonClick = new AuiButton.OnButtonClick(this.OnFailedBoardBtClick);
		}		
		
		// Stays true until retry or upgrade clears it. A shop tap leaves it set.
		AuiButton.modalActive = true;
	}
	
	IEnumerator ProcResetShopBt(){
		int j = 0;
		yield return 1;
		for(j = 0; j < BtAddShop.Length; j++){
			BtAddShop[j].enabled = true;
		}
	}
	
	void OnFailedBoardBtClick(AuiButton sender){
		Debug.Log(sender.name);
		int k = 0;
		// All shop buttons are disabled before buying so that repeated taps start nothing extra.
		// ProcResetShopBt re-enables them one frame later.
		if( sender.name.Equals("_BtShop") ){
			
			for(k = 0; k < BtAddShop.Length; k++){
				BtAddShop[k].enabled = false;
			}
			// Random.Range with ints excludes the upper bound, so the item index is 4 or 5. On
			// non-Android platforms LianTongBuyItem returns without buying.
			xGemShopManager.LianTongBuyItem(UnityEngine.Random.Range(4,6));
			StartCoroutine("ProcResetShopBt");
			return;
		}
		
		if( sender.name.Equals("_BtFailedRetry") ){
			int iStageCount = int.Parse( PlayerprefManager.szStage );
			
			// Stages 3, 8, 13 and 18 reload with the extra arguments false and true. Every other
			// stage uses the plain overload.
			if(iStageCount == 3 || iStageCount == 8 || iStageCount == 13 || iStageCount == 18 ){
				PlayerprefManager.LoadScene( "_InGame0", false, true );
			}else{
				PlayerprefManager.LoadScene( "_InGame0" );
			}
			AuiButton.modalActive = false;
		}
		
		if(sender.name.Equals("_BtFailedUpgrade") ){
			PlayerprefManager.stageMode = modeUpgrade;
			PlayerprefManager.LoadScene( "_Stage" );
			AuiButton.modalActive = false;
		}
	}	
}
#endregion
