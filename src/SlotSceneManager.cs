/*
 * Runs the save-slot screen. It shows up to three slots from stored preferences and lets the
 * player open, start or delete a slot and pick a hero name. It then plays a mode-select animation
 * that leads to the campaign or survival scenes, and it can fetch a survival ranking list into a
 * scrollable window. Start wires the button callbacks, and Update polls scene loading, mirrors
 * keyboard text and runs raycast touch handling for the scroll. Slot values are read through
 * PlayerprefManager after DataRegistry.SetSlot picks a slot, and the shared popup's object name
 * records which action its Yes button confirms.
 */
using UnityEngine;
using System.Collections;

public class SlotSceneManager : MonoBehaviour
{
	/// <summary>
	/// modeStage is written to PlayerprefManager.stageMode when the campaign is started.
	/// </summary>
	const int modeStage= 0;
	const int modeUpgrade	= 1;
	const int modeShop		= 2;
	const int modeInven		= 3;
	/// <summary>
	/// Pay types passed to ShowPopup. Gold and gem are below payNone, which is how ShowPopup
	/// decides to show a price, and their values also pick the currency symbol frame.
	/// </summary>
	const int payNone		= 2;
	const int payGold		= 0;
	const int payGem		= 1;
	/// <summary>
	/// Number of ranking rows CreateRankingBlock builds, and the count requested from the ranking
	/// service.
	/// </summary>
	const int maxRankingBlock = 10;
	
	public AlphaAdManager	g_scAlphaAdManager;
	/// <summary>
	/// Indexed in parallel with g_ObjSlotBlockBtSub, g_ObjSlotOn and the two slot position arrays,
	/// which hold three entries; SelectGameMode hides indices 0 to 2 directly.
	/// </summary>
	public GameObject[] 	g_ObjSlotBlock;
	public GameObject[] 	g_ObjSlotBlockBtSub;
	public GameObject[]		g_ObjBtClick;
	public GameObject		g_ObjSelectMode;
	public GameObject		g_ObjSelectModeTitle;
	public GameObject		g_ObjSelectModeTitleInverse;
	public GameObject		g_ObjAniBackBlue;
	public GameObject[]		g_ObjAniTextBlue;
	public GameObject		g_ObjBtCampain;
	public GameObject		g_ObjAniBackRed;
	public GameObject[]		g_ObjAniTextRed;
	public GameObject		g_ObjBtSurvival;
	
	public TextMesh 		g_ObjTitleTxt;
	public TextMesh 		g_ObjInputTxt;
	public AuiButton[]  	g_ObjBtInputWin;
	public AuiButton[]  	g_ObjBtRanking;
	
	public GameObject 		g_ObjKeyBoard;
	UIKeyBoard				m_scKeyBoard;
	public GameObject 		g_ObjInputNameWindw;
	public GameObject[] 	g_ObjSlotOn;
	/// <summary>
	/// Static, so it keeps its value across scene loads. When true, mode select opens as soon as
	/// the loading overlay is hidden.
	/// </summary>
	public static bool 		bInitModeSelect;
	
	public GameObject g_ObjCamPopup;
	public GameObject g_ObjPopup;
	public GameObject[] g_ObjPopupClick;
	public GameObject[] g_ObjPopupText;	
	public GameObject g_ObjPopupSimbol;
	public GameObject g_ObjPopupPrice;
	public GameObject g_ObjPopupPriceBG;
	
	
	GameObject m_ObjRankingParent;
	GameObject[] m_ObjRankingArray;
	public GameObject g_ObjRankingWindow;
	public GameObject g_ObjRankingCam;
	
	/// <summary>
	/// Resting and shifted positions of each slot panel. A panel sits at its shifted spot, 80 units
	/// left, while its sub-buttons are shown.
	/// </summary>
	Vector3[] m_vSlotOriPos = new Vector3[3];
	Vector3[] m_vSlotMovPos = new Vector3[3];
	/// <summary>
	/// Stays true until the level has finished loading, so CheckSceneLoading starts the
	/// hide-loading coroutine once.
	/// </summary>
	private bool	m_bSceneLoading		= true;
	/// <summary>
	/// Name text seen in the previous frame; a difference tells Update to restore the title prompt.
	/// </summary>
	private string	m_szOld				= string.Empty;
	
	
	/// <summary>
	/// Content object the scroll handle moves; SetRankingScroll points it at the ranking rows.
	/// </summary>
	GameObject m_ObjCurSelectParent;
	string m_szMenuName;
	
	public GameObject g_ObjScrollBt;	
	
	private bool			m_bScroll;
	/// <summary>
	/// Vertical offset between the handle and the pointer at press time, so the handle keeps its
	/// grip point instead of jumping to the pointer.
	/// </summary>
	private float			m_fDownGabY	= 0;
	private float			m_fMoveLength;
	private float			m_fMoveRateY;
	private bool			m_bTouchScroll;
	private Vector3			m_vMouseDownPos;
	private Vector3			m_vMouseUpPos;
	/// <summary>
	/// Flick momentum applied each frame after release; CheckTouchScroll decays it toward zero.
	/// </summary>
	private float			m_fTouchMovePower = 0;
	private float			m_fDownTime = 0;
	private bool			m_bMouseDown = false;
	private Vector3			m_vMouseMovePos;
	
	TextMesh[] 				m_txtRanking 	= new TextMesh[maxRankingBlock];
	TextMesh[] 				m_txtRankName 	= new TextMesh[maxRankingBlock];
	TextMesh[] 				m_txtRankWave 	= new TextMesh[maxRankingBlock];
	TextMesh[] 				m_txtRankKill	= new TextMesh[maxRankingBlock];
	TextMesh[] 				m_txtRankTime 	= new TextMesh[maxRankingBlock];
	public TextMesh 		m_UserRank;
	public TextMesh 		m_UserName;
	public TextMesh 		m_UserWave;
	public TextMesh 		m_UserKill;
	public TextMesh 		m_UserTime;

	
	/// <summary>
	/// Message index of the popup last shown. OnRankingList uses it to drop replies that arrive
	/// after the wait popup was replaced.
	/// </summary>
	int m_iCurPopupMsgIdx;
	
	AppRankingSystem m_AppRanking;

	bool m_bSelectMode = false;
	
	public TextMesh[] txtPlayerName;
	/// <summary>
	/// Chosen preset name index kept as a string; "-1" means nothing chosen yet.
	/// </summary>
	private string szSelectNameIdx;
	
	/// <summary>
	/// Called when the start ad closes. A non-zero index is shown as a popup message, and the
	/// zero-amount resets re-save gold and gem with any negative stored value clamped to zero.
	/// </summary>
	void OnBannerClose(int iPopupIdx)
	{
		if (iPopupIdx != 0)
		{
			ShowPopup(true, iPopupIdx, payNone, false, 0);
		}

		ResetGem(0);
		ResetGold(0);
	}
	
	/// <summary>
	/// Runs after the player's survival record upload. On success it chains to the list request, so
	/// the list fetched includes the uploaded score.
	/// </summary>
	void OnUpdateRankingResult(bool isError)
	{
		if (isError) {
			ShowPopup(true,Msg.rcvTimeout, payNone, false, 0);
			return;
		}

		m_AppRanking.RankingList(PlayerprefManager.GetValue("HeroName"), 0, maxRankingBlock, OnRankingList);			
	}
	
	/// <summary>
	/// Adds iAdd to the current slot's stored gold, clamps at zero and saves it back as a string;
	/// stored 30 with iAdd -50 saves 0. int.Parse throws if the stored text is not a number.
	/// </summary>
	void ResetGold(int iAdd)
	{
		// Gold	
		int iGold = int.Parse(PlayerprefManager.GetValue("GoldCount"));
		iGold += iAdd;
		if (iGold < 0) { iGold = 0; }
		PlayerprefManager.SetValue("GoldCount",iGold.ToString());
	}

	void ResetGem(int iAdd)
	{
		// Gem
		int iGem = int.Parse(PlayerprefManager.GetValue("GemCount"));
		iGem += iAdd;
		if (iGem < 0) { iGem = 0; }
		PlayerprefManager.SetValue("GemCount",iGem.ToString());
	}
	
	/// <summary>
	/// Splits seconds into hours, minutes and seconds; 3725 gives 1, 2 and 5, so "01:02:05". Hours
	/// are not wrapped, so 90000 gives "25:00:00".
	/// </summary>
	string GetTimeString(int iTime)
	{
		int hour    = iTime / 3600;
		int minute  = (iTime / 60) % 60;
		int sec     = iTime % 60;
		return string.Format("{0:00}:{1:00}:{2:00}", hour, minute, sec);
		
	}
	/// <summary>
	/// Fills the ranking window from the service reply. Entry 0 is the player's own record and goes
	/// to the m_User fields. Entries 1 onward go to rows 0 onward, one row below their entry index.
	/// </summary>
	void OnRankingList(bool isError, int count,int[] row, int[] rank, string[] uid, string[] nickname, string[] lang, int[] score, int[] wave, int[] playtime, string[] date, float[] percent)
	{
		int index = 0;
		// Ignores the reply unless the wait popup is still the active popup, for example after the
		// user closed it.
		if (m_iCurPopupMsgIdx != Msg.plzWait || !g_ObjPopup.gameObject.active) { return; }
		
		if (isError) {
			ShowPopup(true,Msg.rcvTimeout, payNone, false, 0);
			return;
		}
		
		ShowPopup(false, 0, 0, false, 0);
		// Clears every row first, so a shorter list leaves no stale entries from an earlier
		// request.
		for (index = 0; index < maxRankingBlock; index++) {
			m_txtRanking[index].text = m_txtRankName[index].text = m_txtRankKill[index].text = m_txtRankWave[index].text = m_txtRankTime[index].text = string.Empty;
		}
		for (index = 0; index < row.Length; index++) {
	
			if (index == 0) {
				m_UserRank.text = rank[index].ToString();
				m_UserName.text = nickname[index].ToString();
				m_UserKill.text = score[index].ToString();
				m_UserWave.text = wave[index].ToString();
				m_UserTime.text = GetTimeString(playtime[index]);
				// A zero value means the player has no record yet and is shown as "-"; play time
				// is checked on the raw number because the formatted text would be "00:00:00".
				if (m_UserRank.text.Equals("0")) { m_UserRank.text = "-";}
				if (m_UserName.text.Equals("0")) { m_UserName.text = "-";}
				if (m_UserKill.text.Equals("0")) { m_UserKill.text = "-";}
				if (m_UserWave.text.Equals("0")) { m_UserWave.text = "-";}
				if (playtime[index] == 0) { m_UserTime.text = "-";}
			}
			else {
				m_txtRanking[index-1].text = rank[index].ToString();
				m_txtRankName[index-1].text = nickname[index].ToString();
				m_txtRankKill[index-1].text = score[index].ToString();
				m_txtRankWave[index-1].text = wave[index].ToString();
				m_txtRankTime[index-1].text = GetTimeString(playtime[index]);
			}
			
		}

		// Showing the window and turning on modal mode blocks buttons behind it until
		// BtRankingClose clears it.
		g_ObjRankingWindow.gameObject.SetActiveRecursively(true);
		m_ObjRankingParent.gameObject.SetActiveRecursively(true);
		g_ObjScrollBt.gameObject.SetActiveRecursively(true);


		g_ObjRankingCam.gameObject.SetActiveRecursively(true);
		
		// Binds the scroll to the ranking rows and puts the handle at the top before the user can
		// drag.
		SetRankingScroll();
		
		AuiButton.modalActive = true;
		
	}


	/// <summary>
	/// Called every frame. On the first frame the level is no longer loading it starts the hide
	/// coroutine; m_bSceneLoading then becomes false, so later calls return at once.
	/// </summary>
	void CheckSceneLoading() 
	{
		if(!m_bSceneLoading){ return; }
		if(!Application.isLoadingLevel && m_bSceneLoading) {
			StartCoroutine(SetLoadingVisibleFalse(PlayerprefManager.timeLoading));
		}
		m_bSceneLoading = Application.isLoadingLevel;
	}
	
	/// <summary>
	/// Waits fTime, then hides the loading overlay. When returning with bInitModeSelect set, it
	/// goes straight to mode selection.
	/// </summary>
	IEnumerator SetLoadingVisibleFalse(float fTime)
	{				
		yield return new WaitForSeconds(fTime);
		PlayerprefManager.SetLoadingVisible(false);
		if (bInitModeSelect) {
			SelectGameMode();
		}
	}
	
	
	/// <summary>
	/// For each slot it calls DataRegistry.SetSlot so that PlayerprefManager reads that slot's
	/// keys. It shows the filled panel (level, gold, gem, hero name) when "InfoExist" is "1", and
	/// the empty marker otherwise. The last SetSlot call is for the final slot, so callers that
	/// need another slot must set it again.
	/// </summary>
	void ResetSlot()
	{
		int i = 0;
		string szData = string.Empty;
		
		for (i = 0; i < g_ObjSlotBlock.Length; i++) {
			DataRegistry.SetSlot(i);
			szData = PlayerprefManager.GetValue("InfoExist");
			if (szData == "1") {
				g_ObjSlotOn[i].gameObject.SetActiveRecursively(true);
				g_ObjSlotBlock[i].transform.FindChild("SpEmpty").gameObject.SetActiveRecursively(false);
				// The slot number sprite shows frame i, matching the slot's zero-based index.
				FindChildAll(g_ObjSlotBlock[i].transform, "SpSlotNum").GetComponent<AuiSprite>().SetFrame(i);
				FindChildAll(g_ObjSlotBlock[i].transform, "NumLv").GetComponent<AuiSpriteNumber>().numberValue	= int.Parse(PlayerprefManager.GetValue("HeroLevel"));
				// Start is called again so the number sprite redraws with the new value.
				FindChildAll(g_ObjSlotBlock[i].transform, "NumLv").GetComponent<AuiSpriteNumber>().Start();
				
				FindChildAll(g_ObjSlotBlock[i].transform, "NumGold").GetComponent<AuiSpriteNumber>().numberValue		= int.Parse(PlayerprefManager.GetValue("GoldCount"));
				FindChildAll(g_ObjSlotBlock[i].transform, "NumGold").GetComponent<AuiSpriteNumber>().Start();
				
				FindChildAll(g_ObjSlotBlock[i].transform, "NumGem").GetComponent<AuiSpriteNumber>().numberValue		= int.Parse(PlayerprefManager.GetValue("GemCount"));
				FindChildAll(g_ObjSlotBlock[i].transform, "NumGem").GetComponent<AuiSpriteNumber>().Start();

				// HeroName stores a preset index, and names start at message 68, the same offset
				// Start uses for txtPlayerName.
				FindChildAll(g_ObjSlotBlock[i].transform, "txtHeroName").GetComponent<TextMesh>().text				= GameData.g_xMessage[68 + int.Parse(PlayerprefManager.GetValue("HeroName"))].szMain;

			}
			else {				
				g_ObjSlotBlock[i].transform.FindChild("SpEmpty").gameObject.SetActiveRecursively(true);
				g_ObjSlotOn[i].gameObject.SetActiveRecursively(false);
				
			}
		}
	}
	
	// Use this for initialization
	void Start () 
	{
		// GameData.Init runs before any g_xMessage lookup, and PlayerprefManager.Init runs before
		// any slot value is read by ResetSlot.
		ScreenSize.ConvertGUISize();
		GameData.Init();
		szSelectNameIdx = "-1";
		
		int i = 0;

		for (i = 0; i < txtPlayerName.Length; i++) {
			txtPlayerName[i].text = GameData.g_xMessage[68 + i].szMain;
		}

		g_ObjTitleTxt.text = GameData.g_xMessage[Msg.inputHeroname].szMain;
		
		PlayerprefManager.Init();
		PlayerprefManager.SetTimeValues(false);
		// Builds the hidden ranking rows once; OnRankingList later only changes their text.
		CreateRankingBlock();
		
		m_AppRanking			= GetComponent<AppRankingSystem>();
		
		AuiButton.topWindowNum	= 0;
		PlayerprefManager.scSp.SoundPlayerPlay(ConstList.SL_bgm_title, PlayerPrefs.GetFloat("MusicVolume", 0.8f), true);
		
		// Records each panel's resting position and the spot 80 units to the left used when its
		// sub-buttons open.
		for (i = 0; i < g_ObjSlotBlock.Length; i++) {
			g_ObjSlotBlock[i].gameObject.SetActiveRecursively(true);
			m_vSlotOriPos[i] = g_ObjSlotBlock[i].transform.position;
			m_vSlotMovPos[i] = m_vSlotOriPos[i] + new Vector3(-80, 0,0);
		}
		
		ResetSlot();
		
		for (i = 0; i < g_ObjSlotBlockBtSub.Length; i++) {
			g_ObjSlotBlockBtSub[i].gameObject.SetActiveRecursively(false);
		}
		
		for (i = 0; i < g_ObjBtClick.Length; i++) {
			g_ObjBtClick[i].GetComponent<AuiButton>().onButtonClick = SlotManagerBtClick;
		}

		for (i = 0; i < g_ObjBtInputWin.Length; i++) {
			g_ObjBtInputWin[i].onButtonClick = OnInputNameWindowClick;
		}		

		for (i = 0; i < g_ObjBtRanking.Length; i++) {
			g_ObjBtRanking[i].onButtonClick = OnRankingClick;
		}		
		
		
		// Registers AniCallBack for animation events 2 through 12 on both mode backgrounds, the
		// exact range AniCallBack switches on.
		for (i = 2; i <= 12; i++) {
			g_ObjAniBackRed.GetComponent<AuiSpriteAnimation>().SetEvent(AniCallBack, i);
			g_ObjAniBackBlue.GetComponent<AuiSpriteAnimation>().SetEvent(AniCallBack, i);
		}

		m_scKeyBoard = g_ObjKeyBoard.GetComponent<UIKeyBoard>();
		// When mode select reopens after a load, the previously chosen slot is made active again;
		// -1 means no slot was chosen.
		if (bInitModeSelect) {
			if (PlayerprefManager.curSelectSlot != -1) {
				DataRegistry.SetSlot(PlayerprefManager.curSelectSlot);
			}
		}
		
		// Popup buttons hit-test through the popup camera.
		for (i = 0; i < g_ObjPopupClick.Length; i++) {
			g_ObjPopupClick[i].GetComponent<AuiButton>().onButtonClick = OnPopupClick;
			g_ObjPopupClick[i].GetComponent<AuiButton>().uiCamera = g_ObjCamPopup.camera;
		}
		
		// The scroll handle stays hidden until a ranking is shown; Update runs scroll logic only
		// while it is active.
		g_ObjScrollBt.gameObject.SetActiveRecursively(false);
    }	
	
	/// <summary>
	/// Show asks for confirmation first. Naming the popup "BtShowRanking" makes OnPopupClick's Yes
	/// start the request instead of a slot deletion.
	/// </summary>
	void OnRankingClick(AuiButton sender)
	{
		if (sender.name.Equals("BtShowRanking")) {
			ShowPopup(true, Msg.requsetRanking, payNone, true, 0);
			g_ObjPopup.name = "BtShowRanking";
		}		
	
		// Close hides the window, rows and handle and ends modal mode; the ranking camera is left
		// active.
		if (sender.name.Equals("BtRankingClose")) {
			g_ObjRankingWindow.gameObject.SetActiveRecursively(false);
			m_ObjRankingParent.gameObject.SetActiveRecursively(false);
			g_ObjScrollBt.gameObject.SetActiveRecursively(false);
			AuiButton.modalActive = false;
		}		
	}
	
	/// <summary>
	/// Close and No just hide the popup. Yes either requests the ranking or parses the popup's name
	/// as the one-based slot tag stored by BtDelete and deletes that slot.
	/// </summary>
	void OnPopupClick(AuiButton sender)
	{
		if (sender.name.Equals("PopupClose")) {
			ShowPopup(false, 0, 0, false, 0);
		}
		if (sender.name.Equals("PopupNo")) {
			ShowPopup(false, 0, 0, false, 0);
		}		

		if (sender.name.Equals("PopupYes")) {
			if (g_ObjPopup.name.Equals("BtShowRanking")) {
				RequestRanking();
			} else {
				DeleteSlot(int.Parse(g_ObjPopup.name));
				ShowPopup(false, 0, 0, false, 0);
			}
		}		
	}
	/// <summary>
	/// Without network it shows a message. If no survival kills are stored ("0"), it only fetches
	/// the list; otherwise it uploads the record, and that callback fetches the list. The wait
	/// popup then replaces the confirmation and sets m_iCurPopupMsgIdx to plzWait, which
	/// OnRankingList requires.
	/// </summary>
	void RequestRanking()
	{			
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			ShowPopup(true,Msg.checkNetwork, payNone, false, 0);
			return;
		}
		
		if (PlayerprefManager.GetValue("SurvivalTotalKills").Equals("0")) {
			m_AppRanking.RankingList(PlayerprefManager.GetValue("HeroName"), 0, maxRankingBlock, OnRankingList);
		} else {
			m_AppRanking.UpdateRanking(	PlayerprefManager.GetValue("HeroName"), 
										int.Parse(PlayerprefManager.GetValue("SurvivalTotalKills")), 
										int.Parse(PlayerprefManager.GetValue("SurvivalWave")), 
										int.Parse(PlayerprefManager.GetValue("SurvivalPlayTime")), 
										OnUpdateRankingResult);			
		}
		ShowPopup(true,Msg.plzWait, payNone, false, 0);
		
	}

	
	/// <summary>
	/// The blue background appears after 0.2 s and the red after 1.2 s, staggering the two mode
	/// animations; each plays its own title sound.
	/// </summary>
	IEnumerator StartModeAniBlue() 
	{
		yield return new WaitForSeconds(0.2f);
		g_ObjAniBackBlue.gameObject.SetActiveRecursively(true);
		PlayerprefManager.scSp.SoundPlayOneshot(ConstList.SL_TitleCampaign, PlayerPrefs.GetFloat("EffectVolume", 0.8f));
	}

	IEnumerator StartModeAniRed() 
	{
		yield return new WaitForSeconds(1.2f);
		g_ObjAniBackRed.gameObject.SetActiveRecursively(true);
		PlayerprefManager.scSp.SoundPlayOneshot(ConstList.SL_TitleSurvival, PlayerPrefs.GetFloat("EffectVolume", 0.8f));
	}

	/// <summary>
	/// After 2.2 s, shows the first ranking button at frame 0.
	/// </summary>
	IEnumerator StartRank() 
	{
		yield return new WaitForSeconds(2.2f);
		g_ObjBtRanking[0].isVisible = true;
		g_ObjBtRanking[0].SetFrame(0);
	}


	/// <summary>
	/// Events 2 to 4 set frame delays 10, 12 and 14, and event 5 sets 7 and shows the back text.
	/// Events 6 to 10 pulse the front text alpha 0.3, 0.6, 1, 0.6, 0.3. Event 11 hides the front
	/// text, and event 12 hides both texts and enables the mode button.
	/// </summary>
	void AniCallBack(AuiSpriteAnimation sender, int iAniIndex) 
	{
		switch (iAniIndex) {
			case 2:
				sender.SetFrameDelay(10);
				break;
			case 3:
				sender.SetFrameDelay(12);
				break;
			case 4:
				sender.SetFrameDelay(14);
				break;

			case 5:
				sender.SetFrameDelay(7);
				SetModeAniAlpha(sender.name, 1, true, false, false);
				break;


			case 6:
				SetModeAniAlpha(sender.name, 0.3f, true, true, false);
				break;

			case 7:
				SetModeAniAlpha(sender.name, 0.6f, true, true, false);
				break;

			case 8:
				SetModeAniAlpha(sender.name, 1f, true, true, false);
				break;

			case 9:
				SetModeAniAlpha(sender.name, 0.6f, true, true, false);
				break;

			case 10:
				SetModeAniAlpha(sender.name, 0.3f, true, true, false);
				break;

			case 11:
				SetModeAniAlpha(sender.name, 1f, true, false, false);
				break;
	
			case 12:
				SetModeAniAlpha(sender.name, 1f, false, false, true);
				break;
					

		}
	}
	
	/// <summary>
	/// Chooses the blue set (campaign button) or red set (survival button) by the animation
	/// object's name. Index 0 is the back text and 1 the front. When the front is hidden it returns
	/// before setting alpha, and the button is only ever turned on here.
	/// </summary>
	void SetModeAniAlpha(string szName, float fAlpha, bool bBack, bool bFront, bool bBtOn)
	{
		if(szName == "modeBG_blue")	{			
			if (bBtOn) {
				g_ObjBtCampain.gameObject.SetActiveRecursively(bBtOn);
			}
			
			g_ObjAniTextBlue[0].gameObject.SetActiveRecursively(bBack);
			g_ObjAniTextBlue[1].gameObject.SetActiveRecursively(bFront);
			
			if (!bFront) {
				return;
			}

			g_ObjAniTextBlue[1].GetComponent<AuiSprite>().Alpha = fAlpha;
			g_ObjAniTextBlue[1].GetComponent<AuiSprite>().SetFrame(0);
		}

		if(szName == "modeBG_red")	{
			if (bBtOn) {
				g_ObjBtSurvival.gameObject.SetActiveRecursively(bBtOn);
			}
			g_ObjAniTextRed[0].gameObject.SetActiveRecursively(bBack);
			g_ObjAniTextRed[1].gameObject.SetActiveRecursively(bFront);

			if (!bFront) {
				return;
			}

			
			g_ObjAniTextRed[1].GetComponent<AuiSprite>().Alpha = fAlpha;
			g_ObjAniTextRed[1].GetComponent<AuiSprite>().SetFrame(0);
		}
	
	}

	/// <summary>
	/// Close hides the keyboard and window and clears the text. Buttons named "0", "1" and "2" pick
	/// a preset name: they show message 68 plus that number and remember the number.
	/// </summary>
	void OnInputNameWindowClick(AuiButton sender)
	{
		
		if(sender.name.Equals("PopupClose"))	{
			g_ObjKeyBoard.gameObject.SetActiveRecursively(false);
			g_ObjInputNameWindw.gameObject.SetActiveRecursively(false);
			
			if (m_scKeyBoard != null) {
				m_scKeyBoard.textValue = string.Empty;
			}
			
			g_ObjInputTxt.text = string.Empty;
		}
		
		
		if(sender.name.Equals("PopupYes"))	InputNameYes();	
		
		if(sender.name.Equals("0"))	{
			g_ObjInputTxt.text = GameData.g_xMessage[68 + int.Parse(sender.name)].szMain;
			szSelectNameIdx = "0";
		}
		
		if(sender.name.Equals("1"))	{
			g_ObjInputTxt.text = GameData.g_xMessage[68 + int.Parse(sender.name)].szMain;
			szSelectNameIdx = "1";
		}
		if(sender.name.Equals("2"))	{
			g_ObjInputTxt.text = GameData.g_xMessage[68 + int.Parse(sender.name)].szMain;
			szSelectNameIdx = "2";
		}
	}
	
	/// <summary>
	/// A preset must be chosen first; otherwise the title shows a warning and nothing is saved. The
	/// name and "InfoExist" are written to the slot selected by BtStart, then the slot panels are
	/// redrawn.
	/// </summary>
	public void InputNameYes() 
	{
		if (szSelectNameIdx.Equals("-1")) {
			g_ObjTitleTxt.text = GameData.g_xMessage[Msg.minHeronameLength].szMain;
			return;
		}
		PlayerprefManager.SetValue("HeroName", szSelectNameIdx);
		g_ObjKeyBoard.gameObject.SetActiveRecursively(false);
		g_ObjInputNameWindw.gameObject.SetActiveRecursively(false);
		PlayerprefManager.SetValue("InfoExist","1");
		ResetSlot();
	}
	
	
	/// <summary>
	/// Does nothing while name entry is open. m_bSelectMode lets only the first campaign or
	/// survival tap load a scene; SelectGameMode clears it.
	/// </summary>
	void SlotManagerBtClick(AuiButton sender)
	{
		if (g_ObjKeyBoard.gameObject.active || g_ObjInputNameWindw.gameObject.active) 
			return;

		int i = 0;
		int iSlotIdx = 0;

		
		if (sender.name == "BtSlotClose") {
			PlayerprefManager.LoadScene("_Title");
		}
		
		if (sender.name == "BtCampain") {
			if (m_bSelectMode) {
				return;
			}
			
			m_bSelectMode = true;
			// The intro scene plays first until "SeeIntro" is "1", except in the editor.
			if (!PlayerprefManager.GetValue("SeeIntro").Equals("1") && !Application.isEditor) {
				PlayerprefManager.LoadScene("_Intro");
				return;				
			}
			PlayerprefManager.stageMode = modeStage;
			PlayerprefManager.LoadScene("_Stage");						
		}
		
		if (sender.name == "BtSurvival") {
			if (m_bSelectMode) {
				return;
			}
			m_bSelectMode = true;
			PlayerprefManager.InitSurvival();
			PlayerprefManager.LoadScene("_InGame0", true, false);			
		}
		
		if (sender.name == "BtSlotMain") {
			// The root's tag is a one-based slot number, so tag "2" gives index 1. Opening one
			// slot's sub-buttons puts every other slot back and closes its sub-buttons; tapping an
			// open slot closes it.
			iSlotIdx = System.Convert.ToInt32(sender.transform.root.transform.tag) - 1;
			if (!g_ObjSlotBlockBtSub[iSlotIdx].gameObject.active) {
				g_ObjSlotBlock[iSlotIdx].transform.position = m_vSlotMovPos[iSlotIdx];
				g_ObjSlotBlockBtSub[iSlotIdx].gameObject.SetActiveRecursively(true);

				for (i = 0; i < g_ObjSlotBlock.Length; i++) {
					if (i == iSlotIdx) { continue; }
					g_ObjSlotBlock[i].transform.position = m_vSlotOriPos[i];
					g_ObjSlotBlockBtSub[i].gameObject.SetActiveRecursively(false);	
				}
				
			} else {
				g_ObjSlotBlock[iSlotIdx].transform.position = m_vSlotOriPos[iSlotIdx];
				g_ObjSlotBlockBtSub[iSlotIdx].gameObject.SetActiveRecursively(false);
			}			
		}

		// Start and Delete act only while mode select is hidden.
		if (!g_ObjSelectMode.gameObject.active) {
			if (sender.name == "BtStart") {
	
				if (m_scKeyBoard != null) {
					m_scKeyBoard.textValue = string.Empty;
				}
				
				g_ObjInputTxt.text = string.Empty;	
				
				// The button's tag is the one-based slot. A stored name of "-1" opens name entry;
				// otherwise the flow goes straight to mode select.
				PlayerprefManager.curSelectSlot = int.Parse(sender.tag) - 1;
				DataRegistry.SetSlot(PlayerprefManager.curSelectSlot);
				if (PlayerprefManager.GetValue("HeroName").Equals("-1")) {
					g_ObjKeyBoard.gameObject.SetActiveRecursively(true);
					g_ObjInputNameWindw.gameObject.SetActiveRecursively(true);
					
				} else {
					SelectGameMode();	
				}
				
			}			
			
			if (sender.name == "BtDelete") {
				ShowPopup(true, Msg.deleteSlotData, payNone, true, 0);
				// Stores the slot tag in the popup's name for OnPopupClick to parse when Yes is
				// pressed.
				g_ObjPopup.name = sender.tag;

			}
		}
	}
	
	/// <summary>
	/// Takes a one-based slot number, so 3 deletes index 2. It returns without deleting when the
	/// slot holds no data, and redraws the panels after a deletion.
	/// </summary>
	void DeleteSlot(int iInitSlot)
	{
		if (m_scKeyBoard != null) {
			m_scKeyBoard.textValue = string.Empty;
		}
		
		g_ObjInputTxt.text = string.Empty;	

		int idx = iInitSlot - 1;
		DataRegistry.SetSlot(idx);
		
		if (PlayerprefManager.GetValue("InfoExist").Equals("0")) {	return; }
		
		DataRegistry.DeleteSlot(idx);
		PlayerprefManager.ResetSlotInfo(idx);
		ResetSlot();
	}
	
	/// <summary>
	/// Clears m_bSelectMode so one mode button press is accepted, shows the start ad with
	/// OnBannerClose, starts the staggered animations and hides the three slot panels. Clearing
	/// bInitModeSelect stops the next load from reopening mode select.
	/// </summary>
	void SelectGameMode() 
	{
		m_bSelectMode = false;
		g_scAlphaAdManager.ShowStartAd(OnBannerClose);
		g_ObjSelectMode.gameObject.SetActiveRecursively(true);
		g_ObjSelectModeTitle.gameObject.SetActiveRecursively(true);
		g_ObjSelectModeTitleInverse.gameObject.SetActiveRecursively(true);		
		StartCoroutine(StartModeAniBlue());
		StartCoroutine(StartModeAniRed());
		g_ObjSlotBlock[0].gameObject.SetActiveRecursively(false);
		g_ObjSlotBlock[1].gameObject.SetActiveRecursively(false);
		g_ObjSlotBlock[2].gameObject.SetActiveRecursively(false);
		bInitModeSelect = false;
	}


	/// <summary>
	/// One popup serves every message. Showing it turns on modal mode and sets timeScale to 0, so
	/// WaitForSeconds coroutines such as the mode animations pause too; hiding restores 1.
	/// </summary>
	void	ShowPopup(bool bVisible, int MessageType, int payType, bool bYesNoBtVisible, int iPrice)
	{
 		// Recorded only on show, so after hiding the last index remains; OnRankingList also checks
 		// that the popup is active.
 		if (bVisible) { m_iCurPopupMsgIdx = MessageType; }
		
		g_ObjPopup.gameObject.SetActiveRecursively(bVisible);
		AuiButton.modalActive = bVisible;
		
		if (!bVisible) {
			Time.timeScale = 1;
			return;
		}
		
		Time.timeScale = 0;
		g_ObjPopup.GetComponent<Popup>().CurPayType = payType;
		g_ObjPopup.GetComponent<Popup>().CurPrice = iPrice;
		// Gold (0) or gem (1) shows that symbol frame and the price; payNone hides the price
		// parts. Yes/No follow bYesNoBtVisible in both branches.
		if (payType < payNone) {
			g_ObjPopupSimbol.GetComponent<AuiSprite>().SetFrame(payType);
			g_ObjPopupPrice.GetComponent<AuiSpriteNumber>().numberValue	= iPrice;
			g_ObjPopupPrice.GetComponent<AuiSpriteNumber>().Start();
			g_ObjPopupPriceBG.gameObject.SetActiveRecursively(true);
			g_ObjPopupClick[0].gameObject.SetActiveRecursively(bYesNoBtVisible);
			g_ObjPopupClick[1].gameObject.SetActiveRecursively(bYesNoBtVisible);

		} else {
			g_ObjPopupSimbol.gameObject.SetActiveRecursively(false);
			g_ObjPopupPrice.gameObject.SetActiveRecursively(false);
			g_ObjPopupPriceBG.gameObject.SetActiveRecursively(false);
			g_ObjPopupClick[0].gameObject.SetActiveRecursively(bYesNoBtVisible);
			g_ObjPopupClick[1].gameObject.SetActiveRecursively(bYesNoBtVisible);
		}	
		
		// The two gem-shop messages always show Yes/No and tag the popup name with the message.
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
		// iLineCount sets the shown lines: 1 shows only the main text, 2 adds szSub0 and 3 or more
		// adds szSub1.
		g_ObjPopupText[0].GetComponent<TextMesh>().text = GameData.g_xMessage[MessageType].szMain;
		g_ObjPopupText[0].gameObject.SetActiveRecursively(true);
		g_ObjPopupText[2].gameObject.SetActiveRecursively(false);
		if (GameData.g_xMessage[MessageType].iLineCount > 1) {
			g_ObjPopupText[1].GetComponent<TextMesh>().text = GameData.g_xMessage[MessageType].szSub0;
			g_ObjPopupText[1].gameObject.SetActiveRecursively(true);
		} else {
			g_ObjPopupText[1].gameObject.SetActiveRecursively(false);
		}
		if (GameData.g_xMessage[MessageType].iLineCount > 2) {
			g_ObjPopupText[2].GetComponent<TextMesh>().text = GameData.g_xMessage[MessageType].szSub1;
			g_ObjPopupText[2].gameObject.SetActiveRecursively(true);
		} else {
			g_ObjPopupText[2].gameObject.SetActiveRecursively(false);
		}
		
		g_ObjPopup.GetComponent<Popup>().CurPrice = iPrice;
		g_ObjPopup.GetComponent<Popup>().CurPayType = payType;
	}
	
	
	// Update is called once per frame
	void Update () {
		
		// Each frame it checks loading, syncs the name field, handles touch input, then runs
		// scroll movement only while the handle is shown.
		CheckSceneLoading();
		if (g_ObjInputNameWindw.gameObject.active) {
			if (m_scKeyBoard != null) {
				g_ObjInputTxt.text = m_scKeyBoard.textValue;
			}
			// Any change to the typed text restores the prompt, replacing the warning InputNameYes
			// shows.
			if (!g_ObjInputTxt.text.Equals(m_szOld)) {
				g_ObjTitleTxt.text = GameData.g_xMessage[Msg.inputHeroname].szMain;
			}
			m_szOld = g_ObjInputTxt.text;
		}

		CheckButton(0);
		if (g_ObjScrollBt.gameObject.active) {
			g_ObjScrollBt.GetComponent<AuiSprite>().SetFrame(0);
			ScrollMove();
			CheckTouchScroll();
		}
	}	
	
	/// <summary>
	/// The handle spins while held. Momentum moves the content and shrinks by 8 per second without
	/// crossing zero, so a power of 2 stops after 0.25 s.
	/// </summary>
	void CheckTouchScroll()
	{		

		if (m_bMouseDown || m_bScroll) {
			g_ObjScrollBt.transform.Rotate(0, 0, 100 * Time.deltaTime);
			g_ObjScrollBt.GetComponent<AuiSprite>().SetFrame(1);
		}

		if (m_fTouchMovePower != 0) {
			TouchMove(m_fTouchMovePower);
			if (m_fTouchMovePower > 0) {
				m_fTouchMovePower -= Time.deltaTime * 8f;
				if (m_fTouchMovePower < 0) {
					m_fTouchMovePower = 0;
				}
			}
			if (m_fTouchMovePower < 0) {
				m_fTouchMovePower += Time.deltaTime * 8f;
				if (m_fTouchMovePower > 0) {
					m_fTouchMovePower = 0;
				}
			}

		}


		// A drag over 8 pixels moves content by half the vertical distance with the sign flipped,
		// and the tracking point moves the same amount toward the pointer. A pointer 20 pixels
		// above gives -10: the handle moves down 10 and the tracking point up 10, snapping once
		// within 0.5.
		if (m_bMouseDown && Vector3.Distance(Input.mousePosition, m_vMouseMovePos) > 8f ) {
			float fGabY = (Input.mousePosition.y - m_vMouseMovePos.y) * -0.5f;
			TouchMove( fGabY );
			m_fTouchMovePower = 0;
			m_bTouchScroll = true;
			m_vMouseMovePos.y -= fGabY;
			if (Vector3.Distance(m_vMouseMovePos,Input.mousePosition) < 0.5f) {
				m_vMouseMovePos = Input.mousePosition;
			}
		}
	}

	/// <summary>
	/// Acts only once a drag or flick set m_bTouchScroll. The handle is clamped to y 195 down to
	/// -225, and content y is (195 minus handle y) times m_fMoveRateY. With the ranking rate
	/// 372/420, the top gives 0 and the bottom gives 372.
	/// </summary>
	void TouchMove(float fMove)
	{
		if (!m_bTouchScroll) { return; }
		float sy = g_ObjScrollBt.transform.position.y + fMove;
		Vector3 vWorldPos = new Vector3(0, sy, 0);
		if (vWorldPos.y > 195) { vWorldPos.y = 195; }
		if (vWorldPos.y < -225) { vWorldPos.y = -225; }
		g_ObjScrollBt.transform.position = new Vector3(g_ObjScrollBt.transform.position.x, vWorldPos.y, g_ObjScrollBt.transform.position.z);
		
		if (m_fMoveLength > 0) {
			m_ObjCurSelectParent.transform.position = new Vector3(	m_ObjCurSelectParent.transform.position.x,
																(195 - g_ObjScrollBt.transform.position.y ) * m_fMoveRateY,
																m_ObjCurSelectParent.transform.position.z);
		}		
	}
	
	/// <summary>
	/// Direct handle drag started by BtAction: the handle follows the pointer's world y plus the
	/// grab offset, with the same clamp and content mapping as TouchMove.
	/// </summary>
	void ScrollMove()
	{
		if (!m_bScroll) { return; }
		
		Vector3 vWorldPos = new Vector3(0, 0, 0);
		vWorldPos = camera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y, -1));
		vWorldPos = new Vector3(vWorldPos.x, vWorldPos.y + m_fDownGabY, vWorldPos.z);
		
		if (vWorldPos.y > 195) { vWorldPos.y = 195; }
		if (vWorldPos.y < -225) { vWorldPos.y = -225; }
		
		g_ObjScrollBt.transform.position = new Vector3(g_ObjScrollBt.transform.position.x, vWorldPos.y, g_ObjScrollBt.transform.position.z);
		if (m_fMoveLength > 0) {
			m_ObjCurSelectParent.transform.position = new Vector3(	m_ObjCurSelectParent.transform.position.x,
																(195 - g_ObjScrollBt.transform.position.y ) * m_fMoveRateY,
																m_ObjCurSelectParent.transform.position.z);
		}
	}
	


	/// <summary>
	/// On press it records position and time and clears the touch-scroll flag, then raycasts up to
	/// 5500 units. A "BtStart" hit loads the slot scene, and everything after that works only while
	/// the handle is shown. Ranking or achievement colliders enable dragging through m_bMouseDown.
	/// </summary>
	bool CheckButton(int iLayer)
	{
		RaycastHit hit;
		hit = new RaycastHit();		
		bool hitButton = false;
		Ray ray;
		Camera cTarget = camera;
		if(Input.GetMouseButtonDown(0))
		{
			ray = cTarget.ScreenPointToRay(Input.mousePosition);
			m_vMouseDownPos = Input.mousePosition;
			m_vMouseMovePos = Input.mousePosition;
			m_vMouseUpPos = m_vMouseDownPos;
			m_bTouchScroll = false;
			m_fDownTime = Time.time;

			if (Physics.Raycast(ray, out hit, 5500))
			{					
				if (hit.transform.name == "BtStart") {
					PlayerprefManager.LoadScene("_SelectSlot");
				}				
				
				if (!g_ObjScrollBt.gameObject.active) {	return false; }
				
				hitButton = true;
				m_szMenuName = hit.transform.name;
				if (m_szMenuName == "RankingCollider" || m_szMenuName == "AchievementsCollider") {
					m_bMouseDown = true;
				}
				if (m_szMenuName == "Bt_Pause") {	return false; }
				
				if (m_szMenuName.Equals("_ScrollBt")) {
					Vector3 vWorldPos = camera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y, -1));
					m_fDownGabY = hit.transform.position.y - vWorldPos.y;
				} 
				
				BtAction(m_szMenuName, true, hit);
				if (m_szMenuName.Length <= 1) { return false; }
			} 				
		}
		// On release, dragging stops and the release action fires only on the same object that was
		// pressed.
		if(Input.GetMouseButtonUp(0))
		{
			ray = cTarget.ScreenPointToRay(Input.mousePosition);
			m_vMouseUpPos = Input.mousePosition;
			float fDist = Vector3.Distance(m_vMouseDownPos, m_vMouseUpPos);
			float fTime = 0;
			
			m_bMouseDown = false;
			m_bScroll = false;
			if (Physics.Raycast(ray, out hit, 5500))
			{
				hitButton = true;
				if (hit.transform.name == m_szMenuName) {
					BtAction(m_szMenuName, false, hit);
				}
			}

			// A flick is a move over 30 pixels away from the handle: power is distance divided by
			// duration times deltaTime. 120 pixels in 0.1 s at deltaTime 0.016 gives 19.2, made
			// negative when released higher on screen. Presses longer than 0.25 s give no
			// momentum.
			if (fDist > 30 && m_szMenuName != "_ScrollBt") {
				m_bTouchScroll = true;
				fTime = Time.time - m_fDownTime;
				m_fTouchMovePower = fDist / (Time.time - m_fDownTime) * Time.deltaTime;
				if (m_vMouseDownPos.y > m_vMouseUpPos.y) {
				} else {
					m_fTouchMovePower *= -1;
				}
				if (fTime > 0.25f) { m_fTouchMovePower = 0; }
			}
		}
		return hitButton;		
	}

	/// <summary>
	/// Ignored once a drag or flick is under way. Pressing "SpScroll" starts direct handle dragging
	/// through m_bScroll, which CheckButton clears on release; release here only resets the frame.
	/// </summary>
	void BtAction(string szBtName, bool bPress, RaycastHit hit)
	{
		if ( m_bTouchScroll) { return; }
		if (bPress) {
			if (szBtName == "SpScroll") {
				m_bScroll = true;
				g_ObjScrollBt.GetComponent<AuiSprite>().SetFrame(1);
			}						
		} else {
			if (szBtName == "SpScroll") {
				g_ObjScrollBt.GetComponent<AuiSprite>().SetFrame(0);
			}						
		}
				
	}	
	
	

	/// <summary>
	/// Instantiates maxRankingBlock bars from the Resources prefab under one empty parent, 62 units
	/// apart from y 125 (the tenth at -433). It caches their text meshes, clears them and hides the
	/// parent.
	/// </summary>
	void CreateRankingBlock()
	{
		int i = 0;
		
		m_ObjRankingParent = new GameObject();
		m_ObjRankingParent.transform.position = new Vector3(0,0,0);
		m_ObjRankingArray = new GameObject[maxRankingBlock];
		
		for (i = 0; i < m_ObjRankingArray.Length; i++) {
			m_ObjRankingArray[i] = Instantiate(Resources.Load("_Prefab/UI/RankingBar") as GameObject, new Vector3(-2,125 + i * -62,0), Quaternion.identity) as GameObject;
			m_ObjRankingArray[i].transform.parent = m_ObjRankingParent.transform;
			m_txtRanking[i] = m_ObjRankingArray[i].transform.FindChild("txtRankingNum").GetComponent<TextMesh>();
			m_txtRankName[i] = m_ObjRankingArray[i].transform.FindChild("txtNickName").GetComponent<TextMesh>();
			m_txtRankKill[i] = m_ObjRankingArray[i].transform.FindChild("txtKill").GetComponent<TextMesh>();
			m_txtRankTime[i] = m_ObjRankingArray[i].transform.FindChild("txtTime").GetComponent<TextMesh>();
			m_txtRankWave[i] = m_ObjRankingArray[i].transform.FindChild("txtWave").GetComponent<TextMesh>();

			m_txtRanking[i].text = string.Empty;
			m_txtRankName[i].text = string.Empty;
			m_txtRankKill[i].text = string.Empty;
			m_txtRankTime[i].text = string.Empty;
			m_txtRankWave[i].text = string.Empty;
		}
		
		m_ObjRankingParent.gameObject.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Binds the scroll to the ranking rows: 372 units of content travel over the 420-unit handle
	/// track from 195 to -225. The handle starts at the top.
	/// </summary>
	void SetRankingScroll()
	{
		m_ObjCurSelectParent = m_ObjRankingParent;
		m_fMoveLength = 372f;
		m_fMoveRateY = m_fMoveLength / 420f;
		g_ObjScrollBt.transform.position = new Vector3(447, 195, -210);
	}
	
	/// <summary>
	/// Searches the whole hierarchy, the parent's own Transform included, and returns the last
	/// object whose name matches.
	/// </summary>
	GameObject FindChildAll(Transform parent, string findeName)
	{
		 Transform[] children = parent.GetComponentsInChildren<Transform>();
         Transform result = null;
         foreach (Transform child in children)
             if (child.name.Equals(findeName))
                 result = child;
         return result.gameObject;	
	}


}
