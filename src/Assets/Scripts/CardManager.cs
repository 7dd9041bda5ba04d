/*
 * Runs the card reward screen. OnEnable reads the close action stored by ClearBoard, finds the
 * card event row for the current chapter and stage, rolls how many of the four cards are angels,
 * picks the matching reward, and marks that many distinct random slots. After the intro animation,
 * SetCardPos turns each card into its angel or death face with staggered flips. Result text
 * appears 0.7 s later and the reward popup 3 s later; the popup also credits the gold or gems. A
 * popup click then loads the scene that the close action names.
 */
using UnityEngine;
using System.Collections;

public class CardManager : MonoBehaviour {

	/// <summary>
	/// Pay types double as the popup symbol's sprite frame (0 gold, 1 gem); ShowPopup shows a price
	/// only for values below payNone.
	/// </summary>
	const int payNone = 2;
	const int payGold = 0;
	const int payGem = 1;
	/// <summary>
	/// Same values that ClearBoard stores under the "CloseAction" key before it loads this scene.
	/// </summary>
	const int closeEquip = 0;
	const int closeRetry = 1;
	const int closeNextStage = 2;

	const int modeStage = 0;
	const int modeUpgrade = 1;
	const int modeShop = 2;
	const int modeInven = 3;


	/// <summary>
	/// Set by SetTypeValue from the reward string and used by PopupVisible for the popup and the
	/// credit.
	/// </summary>
	int payType;
	int payValue;
	public GameObject[] ObjCard;
	public GameObject[] ObjAngel;
	public GameObject[] ObjDeath;
	/// <summary>
	/// Filled by SetCardPos: each slot takes either the angel or the death object.
	/// </summary>
	public GameObject[] ObjChoice = new GameObject[4];

	/// <summary>
	/// One flag per card; true means that slot shows an angel. The length of 4 bounds the angel
	/// count.
	/// </summary>
	bool[] bCardStatus = new bool[4];

	float m_fAniTime;
	int m_iAngelCardCount;
	int iInfoIdex;

	/// <summary>
	/// Percent bands from the card event row, consumed in order from 4 angels down to 1 by
	/// SetCardCount.
	/// </summary>
	int iRate4Card;
	int iRate3Card;
	int iRate2Card;
	int iRate1Card;

	public GameObject Cards;
	public GameObject BG;


	public GameObject g_ObjCamPopup;
	public GameObject g_ObjPopup;
	public GameObject[] g_ObjPopupClick;
	public GameObject[] g_ObjPopupText;
	public GameObject g_ObjPopupSimbol;
	public GameObject g_ObjPopupPrice;
	public GameObject g_ObjPopupPriceBG;

	/// <summary>
	/// Acts on the close action read in OnEnable. Stages 3, 8, 13 and 18 load _InGame0 with the
	/// extra arguments false and true. If no action was stored (-1), no branch runs and the popup
	/// is only hidden.
	/// </summary>
	void OnCardPopupClick(AuiButton sender) {

		if (g_iCloseAction == closeEquip) {
			PlayerprefManager.stageMode = modeInven;
			PlayerprefManager.LoadScene("_Stage");
			AuiButton.modalActive = false;
		}
		if (g_iCloseAction == closeRetry) {
			// Retry calls SetNextLevel, while the next-stage branch below calls SetNextStage; each
			// branch then reads szStage after the call.
			PlayerprefManager.SetNextLevel();
			int iStage = int.Parse(PlayerprefManager.szStage);
			
			if (iStage == 3
			    || iStage == 8
			    || iStage == 13
			    || iStage == 18) {
				PlayerprefManager.LoadScene("_InGame0", false, true);
			}
			else {
				PlayerprefManager.LoadScene("_InGame0");
			}
			AuiButton.modalActive = false;
		}
		
		if (g_iCloseAction == closeNextStage) {
			PlayerprefManager.SetNextStage();
			int iStage = int.Parse(PlayerprefManager.szStage);
			
			if (iStage == 3
			    || iStage == 8
			    || iStage == 13
			    || iStage == 18) {
				PlayerprefManager.LoadScene("_InGame0", false, true);
			}
			else {
				PlayerprefManager.LoadScene("_InGame0");
			}
			AuiButton.modalActive = false;
		}

		// Runs in every case, after any scene load request.
		g_ObjPopup.gameObject.SetActiveRecursively(false);
	}
	public TextMesh[] g_textInfo;

	int g_iCloseAction;


	void OnEnable() {

		int iAngelLeft = 0;
		int n = 0;
		iAngelLeft = 0;

		// -1 when the key was never written, which matches no close action.
		g_iCloseAction = PlayerPrefs.GetInt("CloseAction", -1);

		for (n = 0; n < g_ObjPopupClick.Length; n++) {
			g_ObjPopupClick[n].GetComponent<AuiButton>().onButtonClick = OnCardPopupClick;	
		}


		// The intro clip length is the delay before the cards are revealed.
		m_fAniTime = GetComponent<Animation>().clip.length;
		GetComponent<Animation>().Play();

		// Falls back to row 0 when no row matches the current chapter and stage.
		iInfoIdex = GetInfoIndex();

		iRate4Card = GameData.g_xCardEvent[iInfoIdex].iRate4Card;
		iRate3Card =  GameData.g_xCardEvent[iInfoIdex].iRate3Card;
		iRate2Card =  GameData.g_xCardEvent[iInfoIdex].iRate2Card;
		iRate1Card = GameData.g_xCardEvent[iInfoIdex].iRate1Card;

		SetCardCount();
		
		// A working copy, so that m_iAngelCardCount keeps the rolled value for the sound choice in
		// SetText.
		iAngelLeft = m_iAngelCardCount;
		
		SetTypeValue(iInfoIdex, m_iAngelCardCount);

		for (n = 0; n < bCardStatus.Length; n++) {
			bCardStatus[n] = false;
		}
		
		// Draws random slots and skips ones already taken until the copy reaches zero. For
		// example, with 2 angels, draws of 3, 3 and 0 mark slots 3 and 0. This ends because the
		// count is at most 4, the number of slots.
		while (true) {
			if (iAngelLeft > 0) {
				int iRandom = Random.Range(0, bCardStatus.Length);
				if (bCardStatus[iRandom]) {
					continue;
				}
				bCardStatus[iRandom] = true;
				iAngelLeft--;
			}
			else {
				break;
			}
		}

		m_fEffectVolume = PlayerPrefs.GetFloat("EffectVolume", 0.8f);

		StartCoroutine(SetCardPos(m_fAniTime));
	}

	/// <summary>
	/// Message row chosen by SetTypeValue and read later by SetText.
	/// </summary>
	int iTextIdx;

	float m_fEffectVolume;
	
	/// <summary>
	/// The reward string has the form Type_Value, for example "Gold_500", which gives payGold and
	/// 500. It needs an underscore followed by an integer, or the index or int.Parse throws. A type
	/// other than Gem or Gold leaves payType unchanged.
	/// </summary>
	void SetTypeValue(int iDataIdx, int iAngelCount) {
		string szReward = string.Empty;
		string szType = string.Empty;
		
		if (iAngelCount == 4) {
			szReward = GameData.g_xCardEvent[iDataIdx].szReward4Card;
			iTextIdx = Msg.cardSceneResult4;
		}
		
		if (iAngelCount == 3) {
			szReward = GameData.g_xCardEvent[iDataIdx].szReward3Card;
			iTextIdx = Msg.cardSceneResult3;
		}
		
		if (iAngelCount == 2) {
			szReward = GameData.g_xCardEvent[iDataIdx].szReward2Card;
			iTextIdx = Msg.cardSceneResult2;
		}
		if (iAngelCount == 1) {
			szReward = GameData.g_xCardEvent[iDataIdx].szReward1Card;
			iTextIdx = Msg.cardSceneResult1;
		}
		
		if (iAngelCount == 0) {
			szReward = GameData.g_xCardEvent[iDataIdx].szReward0Card;
			iTextIdx = Msg.cardSceneResult0;
		}
		
		szType = szReward.Split("_".ToCharArray())[0];


		payValue = int.Parse(szReward.Split("_".ToCharArray())[1].ToString());

		if (szType.Equals("Gem")) {
			payType = payGem;
		}
		if (szType.Equals("Gold")) {
			payType = payGold;
		}
	}

	/// <summary>
	/// Draws 1 to 100 and walks the bands in turn. With rates 10/20/30/40, a roll of 25 gives 25
	/// &gt; 10, then 15 ≤ 20, so 3 angels. A roll of 75 gives 65, then 45, then 15 ≤ 40, so 1
	/// angel. A roll past all four bands leaves m_iAngelCardCount as it was.
	/// </summary>
	void SetCardCount() {
		int iRandom = 0;
		iRandom = Random.Range(1, 101);

		if (iRandom <= iRate4Card) {
			m_iAngelCardCount = 4;
			return;
		}
		else {
			iRandom = iRandom - iRate4Card;
		}
		if (iRandom <= iRate3Card) {
			m_iAngelCardCount = 3;
			return;
		}
		else {
			iRandom = iRandom - iRate3Card;
		}
		if (iRandom <= iRate2Card) {
			m_iAngelCardCount = 2;
			return;
		}
		else {
			iRandom = iRandom - iRate2Card;
		}
		
		if (iRandom <= iRate1Card) {
			m_iAngelCardCount = 1;
			return;
		}
		else {
			iRandom = iRandom - iRate1Card;
		}
	}


	/// <summary>
	/// Returns the first row whose chapter and stage strings both equal the current ones, or 0 when
	/// none match.
	/// </summary>
	int GetInfoIndex() {
		int i = 0;
		int iIndex = 0;
		
		for (i = 0; i < GameData.g_xCardEvent.Length; i++) {
			if (GameData.g_xCardEvent[i].szChapter.Equals(PlayerprefManager.szChapter)
			    && GameData.g_xCardEvent[i].szStage.Equals(PlayerprefManager.szStage)) {
				iIndex = i;	
				break;
			}
		}
		return iIndex;
	}




	void Update() {

	}

	/// <summary>
	/// Waits out the intro animation. Each slot's unused face is hidden by scaling it to zero, and
	/// the chosen face takes the card's position and scale.
	/// </summary>
	IEnumerator SetCardPos(float fWait) {
		yield return new WaitForSeconds(fWait);
		int i = 0;
		for (i = 0; i < bCardStatus.Length; i++) {
			if (bCardStatus[i]) {
				
				ObjChoice[i] = ObjAngel[i];
				ObjDeath[i].transform.localScale = new Vector3(0,0,0);
			}
			else {
				ObjChoice[i] = ObjDeath[i];
				ObjAngel[i].transform.localScale = new Vector3(0,0,0);
			}
		}
		for (i = 0; i < 4; i++) {
			ObjChoice[i].transform.localPosition = ObjCard[i].transform.localPosition;
			ObjChoice[i].transform.localScale = ObjCard[i].transform.localScale;
			ObjChoice[i].gameObject.SetActiveRecursively(true);
			// Together with the 180-degree turn at the start of AniPlay, this makes a full turn
			// before the flip animation plays.
			ObjChoice[i].transform.Rotate(new Vector3(0, 180.0f, 0));
			ObjCard[i].gameObject.SetActiveRecursively(false);
			// Staggers the flips at 0, 0.2, 0.4 and 0.6 s.
			StartCoroutine(AniPlay(ObjChoice[i].gameObject, 0.2f * i));
		}

		// Both coroutines start together, so the text appears 0.7 s and the popup 3 s after the
		// reveal.
		StartCoroutine(SetText());
		StartCoroutine(PopupVisible());
	}

	IEnumerator SetText() {
		yield return new WaitForSeconds(0.7f);
		g_textInfo[0].text = GameData.g_xMessage[iTextIdx].szMain;
		g_textInfo[1].text = GameData.g_xMessage[iTextIdx].szSub0;
		g_textInfo[2].text = GameData.g_xMessage[iTextIdx].szSub1;		

		// Offsets the sound id by the angel count, so counts 0 to 4 select five consecutive clips.
		PlayerprefManager.scSp.SoundPlayOneshot(ConstList.SL_teller_good0 + m_iAngelCardCount, m_fEffectVolume);
	}

	IEnumerator PopupVisible() {
		yield return new WaitForSeconds(3.0f);	
		// Message type -1 makes ShowPopup clear the text lines and return early.
		ShowPopup(true, -1, payType, payValue);
		if (payType == CardManager.payGem) {
			ResetGem(payValue);	
		}
		if (payType == CardManager.payGold) {
			ResetGold(payValue);	
		}
	}

	IEnumerator AniPlay(GameObject Obj, float fWait) {
		Obj.transform.Rotate(new Vector3(0, 180.0f, 0));
		yield return new WaitForSeconds(fWait);
		Obj.GetComponent<Animation>().Play();

		PlayerprefManager.scSp.SoundPlayOneshot(ConstList.SL_teller_flip, m_fEffectVolume);
	}
	/// <summary>
	/// Showing the popup also sets the static modal flag, and hiding it clears the flag. Click
	/// buttons 0 and 1 are hidden first and turned back on only for the two gem-shop messages.
	/// </summary>
	void ShowPopup(bool bVisible, int MessageType, int payType, int iPrice) 
	{
		g_ObjPopup.gameObject.SetActiveRecursively(bVisible);
		AuiButton.modalActive = bVisible;

		if (!bVisible) return;

		g_ObjPopup.GetComponent<Popup>().CurPayType = payType;
		g_ObjPopup.GetComponent<Popup>().CurPrice = iPrice;
		
		if (payType < CardManager.payNone) {
			g_ObjPopupSimbol.GetComponent<AuiSprite>().SetFrame(payType);
			
			g_ObjPopupPrice.GetComponent<AuiSpriteNumber>().numberValue = iPrice;
			g_ObjPopupPrice.GetComponent<AuiSpriteNumber>().Start();
			
			g_ObjPopupPriceBG.gameObject.SetActiveRecursively(true);

			g_ObjPopupClick[0].gameObject.SetActiveRecursively(false);
			g_ObjPopupClick[1].gameObject.SetActiveRecursively(false);

		}
		else {
			g_ObjPopupSimbol.gameObject.SetActiveRecursively(false);
			g_ObjPopupPrice.gameObject.SetActiveRecursively(false);
			
			g_ObjPopupPriceBG.gameObject.SetActiveRecursively(false);
			g_ObjPopupClick[0].gameObject.SetActiveRecursively(false);
			g_ObjPopupClick[1].gameObject.SetActiveRecursively(false);
		}
		
		
		if (MessageType == Msg.loadGemShopNeedGold) {
			g_ObjPopupClick[0].gameObject.SetActiveRecursively(true);
			g_ObjPopupClick[1].gameObject.SetActiveRecursively(true);
			g_ObjPopup.name = "loadGemShopNeedGold";
		}
		
		if (MessageType == Msg.loadGemShopNeedGem) {
			g_ObjPopupClick[0].gameObject.SetActiveRecursively(true);
			g_ObjPopupClick[1].gameObject.SetActiveRecursively(true);

			g_ObjPopup.name = "loadGemShopNeedGem";
		}
		
		g_ObjPopup.GetComponent<Popup>().CurPrice = iPrice;
		g_ObjPopup.GetComponent<Popup>().CurPayType = payType;
		
		
		// -1 means price only: the three text lines are blanked and the line-count logic is
		// skipped.
		if (MessageType == -1) {
			g_ObjPopupText[0].GetComponent<TextMesh>().text = string.Empty;
			g_ObjPopupText[1].GetComponent<TextMesh>().text = string.Empty;
			g_ObjPopupText[2].GetComponent<TextMesh>().text = string.Empty;
			return;
		}
		g_ObjPopupText[0].GetComponent<TextMesh>().text = GameData.g_xMessage[MessageType].szMain;
		
		g_ObjPopupText[0].gameObject.SetActiveRecursively(true);
		g_ObjPopupText[2].gameObject.SetActiveRecursively(false);
		
		// iLineCount 2 shows the main line and sub0 and hides sub1. A count of 1 shows only the
		// main line.
		if (GameData.g_xMessage[MessageType].iLineCount > 1) {
			g_ObjPopupText[1].GetComponent<TextMesh>().text = GameData.g_xMessage[MessageType].szSub0;
			g_ObjPopupText[1].gameObject.SetActiveRecursively(true);
			
		}
		else {
			g_ObjPopupText[1].gameObject.SetActiveRecursively(false);	
		}
		if (GameData.g_xMessage[MessageType].iLineCount > 2) {
			g_ObjPopupText[2].GetComponent<TextMesh>().text = GameData.g_xMessage[MessageType].szSub1;
			g_ObjPopupText[2].gameObject.SetActiveRecursively(true);
		}
		else {
			g_ObjPopupText[2].gameObject.SetActiveRecursively(false);
		}
	}


	/// <summary>
	/// The count is stored as a string; it is parsed, the signed amount is added, and the sum is
	/// clamped at zero. For example, 120 plus -200 is saved as "0". ResetGem follows the same steps
	/// for gems.
	/// </summary>
	void ResetGold(int iAdd) {
		int iData = int.Parse(PlayerprefManager.GetValue("GoldCount"));
		iData += iAdd;
		
		if (iData < 0) {
			iData = 0;
		}
		
		PlayerprefManager.SetValue("GoldCount", iData.ToString());
	}
	
	void ResetGem(int iAdd) {
		int iData = int.Parse(PlayerprefManager.GetValue("GemCount"));
		iData += iAdd;
		
		if (iData < 0) {
			iData = 0;
		}
		
		PlayerprefManager.SetValue("GemCount", iData.ToString());
	}
}
