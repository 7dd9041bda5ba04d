/*
 * Shows the survival-mode result board and handles its four buttons. Enabling the board pauses the
 * game, sends every button to OnSurvivalResultBtClick on window layer 3, and starts a coroutine
 * that redraws the stored gold and gem totals twice a second. Disabling it resumes play.
 * SetFailedBoard is called from outside to switch the board to its failure layout. Spending gems
 * goes through CheckContinueGem and then ResetGem, and both read the "GemCount" preference as a
 * decimal string.
 */
using UnityEngine;
using System.Collections;

public class SurvivalClearBoard : MonoBehaviour {
			private const int payNone = 2;
			private const int payGold = 0;
			private const int payGem = 1;

			private const int GameModeCampaign = 0;
			private const int GameModeSurvival = 1;
			public AuiSprite Title;
			public AuiSpriteNumber numWave;
			public AuiSpriteNumber numKills;
			public AuiSpriteNumber[] ClearTime;
			public GameObject[] ObjCrown;
			public AuiSpriteNumber clearGold;
			public AuiSpriteNumber bonusGold;
			public AuiSpriteNumber continueGem;
			public GameObject CrownBG;
			public GameObject LineBG;
			public AuiSpriteNumber totalAddGold;
			public AuiSpriteNumber totalAddGem;
			public AuiButton SuvivalClearBtNextStage;
			public AuiButton SuvivalClearGiveUp;
			public AuiButton SuvivalFailedContinue;
			public AuiButton SuvivalAllClear;
			public InGameManager scInGame;

			void Start()
			{

			}

			/// <summary>
			/// Polls every 0.5 s instead of reacting to changes, so totals changed elsewhere appear
			/// within half a second. int.Parse throws if either stored value is not a number.
			/// </summary>
			IEnumerator RefreshCurrentGem()
			{
				while (true)
				{
					yield return new WaitForSeconds(0.5f);
					totalAddGold.SetValue(int.Parse(PlayerprefManager.GetValue("GoldCount")));
					totalAddGem.SetValue(int.Parse(PlayerprefManager.GetValue("GemCount")));
				}
			}
	
			void Update() {
	
			}
	
			void OnEnable() {
				PlayerprefManager.InGamePause(true);

				SuvivalClearBtNextStage.onButtonClick	= OnSurvivalResultBtClick;
				SuvivalClearGiveUp.onButtonClick		= OnSurvivalResultBtClick;
				SuvivalFailedContinue.onButtonClick		= OnSurvivalResultBtClick;
				SuvivalAllClear.onButtonClick			= OnSurvivalResultBtClick;

				AuiButton.topWindowNum = 3;
				SuvivalClearBtNextStage.thisWindowNum		= 3;
				SuvivalClearGiveUp.thisWindowNum			= 3;
				SuvivalFailedContinue.thisWindowNum			= 3;
				SuvivalAllClear.thisWindowNum				= 3;

				StartCoroutine("RefreshCurrentGem");
			}

			void OnDisable() {
				PlayerprefManager.InGamePause(false);
				AuiButton.topWindowNum = 3;
			}

			/// <summary>
			/// Hides the reward numbers, the crowns and the crown background, and shows title frame
			/// 0. It also hides the next-stage button and moves the totals, the line and the
			/// remaining buttons to the fixed local heights of the failure layout.
			/// </summary>
			public void SetFailedBoard()
			{
				int iLoop			= 0;

				clearGold.visible				= false;
				bonusGold.visible				= false;
				for(iLoop = 0; iLoop < ObjCrown.Length; iLoop++)
					ObjCrown[iLoop].gameObject.active	= false;

				CrownBG.gameObject.SetActiveRecursively(false);
				Title.SetFrame(0);
				LineBG.transform.localPosition		= new Vector3(0f, -0.03f, -20);

				totalAddGold.transform.localPosition			= new Vector3(totalAddGold.transform.localPosition.x, -0.03f, totalAddGold.transform.localPosition.z);
				totalAddGem.transform.localPosition				= new Vector3(totalAddGem.transform.localPosition.x, -0.03f, totalAddGem.transform.localPosition.z);

				SuvivalClearBtNextStage.transform.localPosition	= new Vector3(SuvivalClearBtNextStage.transform.localPosition.x, -0.28f, SuvivalClearBtNextStage.transform.localPosition.z);
				SuvivalClearBtNextStage.gameObject.SetActiveRecursively(false);
				SuvivalClearGiveUp.transform.localPosition		= new Vector3(SuvivalClearGiveUp.transform.localPosition.x, -0.28f, SuvivalClearGiveUp.transform.localPosition.z);
				SuvivalFailedContinue.transform.localPosition	= new Vector3(SuvivalFailedContinue.transform.localPosition.x, -0.28f, SuvivalFailedContinue.transform.localPosition.z);
				continueGem.transform.localPosition				= new Vector3(continueGem.transform.localPosition.x, -0.3145958f, continueGem.transform.localPosition.z);

			}

			void OnSurvivalResultBtClick(AuiButton sender) {
				// Every click is ignored while an object named "feb_adview_list" exists in the
				// scene.
				if(GameObject.Find("feb_adview_list") != null)
						return;

				// Each branch sets Time.timeScale back to 1 because OnEnable paused the game. All
				// clear and give up both return to the slot scene with bInitModeSelect set.
				if(sender.name.Equals("_BtSurvivalResultAllClear")) {
						AuiButton.modalActive	= false;
						Time.timeScale			= 1f;

						SlotSceneManager.bInitModeSelect	= true;
						PlayerprefManager.LoadScene("_SelectSlot");
				}
				if(sender.name.Equals("_BtSurvivalResultGiveUp")) {
						AuiButton.modalActive	= false;
						Time.timeScale			= 1f;

						SlotSceneManager.bInitModeSelect	= true;
						PlayerprefManager.LoadScene("_SelectSlot");
				}
				if(sender.name.Equals("_BtSurvivalResultNextBattle")) {
						AuiButton.modalActive	= false;
						Time.timeScale			= 1f;

						// The wave is advanced before the in-game scene reloads, so the new load
						// starts from the next wave.
						PlayerprefManager.SetNextWave();
						PlayerprefManager.LoadScene("_InGame0", true, false);
				}
				if(sender.name.Equals("_BtSurvivalResultContinue")) {

						Time.timeScale			= 1f;
						// Gems are spent only when the stored total covers the cost shown in
						// continueGem. Otherwise the gem-shop prompt opens with payNone and this
						// board stays up. The time scale is reset either way.
						if(CheckContinueGem())
						{
							ResetGem(-continueGem.numberValue);
							PlayerprefManager.LoadScene("_InGame0", true, false);
						}
						else
						{
							scInGame.ShowPopup(true, Msg.loadGemShopNeedGem, payNone, true, 0);
						}
				}
			}

			/// <summary>
			/// Adds iAdd to the stored gem count (a negative value spends) and clamps at zero. For
			/// example, 5 gems with iAdd -8 stores "0".
			/// </summary>
			void ResetGem(int	iAdd)
			{
				int iTotalGem		= 0;
				iTotalGem			= int.Parse(PlayerprefManager.GetValue("GemCount"));

				iTotalGem			+= iAdd;

				if(iTotalGem < 0)
					iTotalGem		= 0;

				PlayerprefManager.SetValue("GemCount", iTotalGem.ToString());
			}

			/// <summary>
			/// Passes when stored gems are at least the continue cost, so an exact match passes: 10
			/// gems against a cost of 10 returns true.
			/// </summary>
			bool CheckContinueGem()
			{
				int iTotalGem		= 0;
				int	iContinueGem	= 0;
				iTotalGem			= int.Parse(PlayerprefManager.GetValue("GemCount"));
				iContinueGem		= continueGem.numberValue;
				if(iTotalGem < iContinueGem)
					return false;


				return true;
			}
}
