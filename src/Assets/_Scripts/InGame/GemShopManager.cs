/*
 * Runs the gem shop window. OnEnable, or the identical SetEnable, wires the tile buttons to window
 * 10 and the popup buttons to window 11, redraws saved gold and gems and hides the popup. A tile
 * tap stores its Index in the popup object's name and calls ItemBuyCommand, which calls
 * StoreLib.BuyItem. LianTongBuyItem instead pays through scPay on Android and keeps the item in
 * CurSelectItem until the result arrives. Both paths end in BuyResult, which finds the tile with
 * that Index and adds its rewards to the saved totals. Closing resets bVisible, the window layer
 * and the time scale, and calls onDisable.
 */
using System;
using UnityEngine;

//####################################################################################################
//USER FUNCTIONS AREA
//####################################################################################################

///<remarks>
/// GemShopManager
///</remarks>
#region TYPE: class, CLASS: GemShopManager(Auto gen info)
public class GemShopManager : MonoBehaviour {
	/// <summary>
	/// Values below payNone double as frames of the popup price symbol.
	/// </summary>
	private const int payNone = 2;
	private const int payGold = 0;
	private const int payGem = 1;
	
	public delegate void OnFreeClick();
	public OnFreeClick onFreeClick;
	public delegate void OnDisable();
	public OnDisable onDisable;
	
	public Camera camUI;
	public AuiButton[] btShop;
	public AuiSpriteNumber GoldNumber;
	public AuiSpriteNumber GemNumber;
	
	public GameObject g_ObjCamPopup;
	public GameObject g_ObjPopup;
	public GameObject[] g_ObjPopupClick;
	public GameObject[] g_ObjPopupText;
	
	public GameObject g_ObjPopupSimbol;
	public GameObject g_ObjPopupPrice;
	public GameObject g_ObjPopupPriceBG;
	
	/// <summary>
	/// Wait-popup timeout measured in real seconds. A m_fWaitServerRcv of 0 means nothing is
	/// pending.
	/// </summary>
	private float m_fWaitStart;
	private float m_fWaitServerRcv;
	
	public bool m_bIsFree = false;
	
	/// <summary>
	/// -1 means no scPay purchase is in flight.
	/// </summary>
	public int CurSelectItem;
	
	public Pay scPay;
	
	/// <summary>
	/// Static, so it is shared across instances and readable without a reference.
	/// </summary>
	public static bool bVisible = false;
 	
 	// 테스트용
 	private bool isTestIAP = false;

	void Start(){
		Debug.Log ("Start");
		if(Application.platform == RuntimePlatform.Android){
			// scPay is initialised only on Android, which matches the platform guard in
			// LianTongBuyItem.
			scPay.init();
		}
	}

	/// <summary>
	/// Performs the same teardown as the GemShopClose button.
	/// </summary>
	public void SetClose(){
		Debug.Log ("SetClose");
		bVisible = false;
		AuiButton.topWindowNum = 0;
		if(onDisable != null){
			onDisable();
		}
		Time.timeScale = 1f;
		this.gameObject.SetActiveRecursively(false);
	}
	
	public void SetEnable(){
		Debug.Log ("SetEnable");
		int i = 0;
		CurSelectItem = -1;
		
		for(i = 0; i < btShop.Length; i++){
			btShop[i].onButtonClick = new AuiButton.OnButtonClick(this.OnShopBtClick);
			btShop[i].uiCamera = camUI;
			btShop[i].thisWindowNum = 10;
			btShop[i].isModal = true;
			btShop[i].enabled = true;
		}
		
		bVisible = true;
		AuiButton.topWindowNum = 10;
		
		// Passing false only hides the popup and clears AuiButton.modalActive.
		ShowPopup(false, 0, 0, false, 0);
		
		// Adding 0 still rewrites the saved value, clamped at 0, and redraws the number.
		ResetGold(0);
		ResetGem(0);

		for(i = 0; i < g_ObjPopupClick.Length; i++){
			g_ObjPopupClick[i].GetComponent<AuiButton>().onButtonClick = new AuiButton.OnButtonClick( this.OnGemShopPopupClick );
			g_ObjPopupClick[i].GetComponent<AuiButton>().isModal = true;
			g_ObjPopupClick[i].GetComponent<AuiButton>().thisWindowNum = 11;
			g_ObjPopupClick[i].GetComponent<AuiButton>().uiCamera = camUI;
		}
		
		m_bIsFree = false;
	}

	void OnEnable(){
		Debug.Log ("OnEnable");
		int i = 0;
		CurSelectItem = -1;
		
		for(i = 0; i < btShop.Length; i++){
			btShop[i].onButtonClick = new AuiButton.OnButtonClick(this.OnShopBtClick);
			btShop[i].uiCamera = camUI;
			btShop[i].thisWindowNum = 10;
			btShop[i].isModal = true;
			btShop[i].enabled = true;
		}
		
		
		bVisible = true;
		AuiButton.topWindowNum = 10;
		
		ShowPopup(false, 0, 0, false, 0);
		
		ResetGold(0);
		ResetGem(0);

		for(i = 0; i < g_ObjPopupClick.Length; i++){
			g_ObjPopupClick[i].GetComponent<AuiButton>().onButtonClick = new AuiButton.OnButtonClick( this.OnGemShopPopupClick );
			g_ObjPopupClick[i].GetComponent<AuiButton>().isModal = true;
			g_ObjPopupClick[i].GetComponent<AuiButton>().thisWindowNum = 11;
			g_ObjPopupClick[i].GetComponent<AuiButton>().uiCamera = camUI;
		}
		
		m_bIsFree = false;
	}
	
	void OnGemShopPopupClick(AuiButton sender){
		Debug.Log ("OnGemShopPopupClick");
		int iIndex = -1;
		if( sender.name.Equals("PopupYes") ){
			ItemBuyCommand();
		}
		
		if( sender.name.Equals("PopupNo") ){
			// 팝업 닫기
			ShowPopup(false, 0, 0, false, 0);
			AuiButton.topWindowNum = 10;
		}
		
		if( sender.name.Equals("PopupClose") ){
			// 팝업 닫기
			ShowPopup(false, 0, 0, false, 0);
			AuiButton.topWindowNum = 10;
		}
	}
	
	void ItemBuyCommand(){
		Debug.Log ("ItemBuyCommand");
		int iIndex = -1;
		// The popup object's name carries the tile Index set in OnShopBtClick.
		iIndex = int.Parse(g_ObjPopup.name);
		
		if(isTestIAP){
			// 주입
			BuyResult(true, iIndex);
			ShowPopup(false, 0, 0, false, 0);
			AuiButton.topWindowNum = 10;
			return;
		}
		
		// StoreLib reports back through OnResultRecharge with the success flag and the item index.
		StoreLib.BuyItem(iIndex, this.OnResultRecharge);
		
	}
	
	public void LianTongBuyItem(int iItemIdx){
		Debug.Log ("LianTongBuyItem");
		if( Application.platform != RuntimePlatform.Android)
			return;
		
		// Ignores the call while a purchase is pending. OnResultRecharge, OnEnable and SetEnable
		// set CurSelectItem back to -1.
		if(CurSelectItem != -1 ){
			Debug.Log("CurSelectItem : return");
			return;
		}
		CurSelectItem = iItemIdx;
		
		// scPay returns only a bool, so OnLianTongResultRecharge adds CurSelectItem as the index.
		scPay.onResult = this.OnLianTongResultRecharge;
        scPay.pay(iItemIdx);
	}

	void Disable(){
		Debug.Log ("Disable");
		bVisible = false;
		Time.timeScale = 1f;
	}

	void Update(){
		if(m_fWaitServerRcv > 0f){
			// realtimeSinceStartup ignores Time.timeScale. A wait started at 100.0 with a
			// 10-second limit closes on the first frame after 110.0.
			if( Time.realtimeSinceStartup - m_fWaitStart > m_fWaitServerRcv){
				ShowPopup(false, 0, 0, false, 0);
				AuiButton.topWindowNum = 10;
				m_fWaitServerRcv = 0f;
			}
		}
	}
	
	void ResetGold(int iAdd){
		Debug.Log ("ResetGold");
		// "GoldCount" must parse as an int. The total is clamped at 0, so a stored 30 with iAdd
		// -50 saves 0.
		int igold = int.Parse( PlayerprefManager.GetValue("GoldCount") );
		igold = igold + iAdd;
		if(igold < 0){
			igold = 0;
		}
		PlayerprefManager.SetValue("GoldCount", igold.ToString() );
		GoldNumber.numberValue = igold;
		GoldNumber.Start();
		
	}
	
	void ResetGem(int iAdd){
		Debug.Log ("ResetGem");
		int iGem = int.Parse( PlayerprefManager.GetValue("GemCount") );
		iGem = iGem + iAdd;
		if( iGem < 0 ){
			iGem = 0;
		}
		PlayerprefManager.SetValue("GemCount", iGem.ToString() );
		GemNumber.numberValue = iGem;
		GemNumber.Start();
	}
	
	// 구매한 내용 계산
	void BuyResult(bool succeed, int iSucceedIdx){
		Debug.Log ("BuyResult");
		GemShopBlock xBlock = null;
		int j = -1;
		
		if(!succeed){
			return;
		}
		
		// Scans every tile whose parent has a GemShopBlock. The last tile whose Index matches
		// decides j.
		for(int i = 0; i < btShop.Length; i++){
			GemShopBlock xBlockTemp = null;
			
			xBlockTemp = btShop[i].transform.parent.GetComponent<GemShopBlock>();
			
			if(xBlockTemp == null){
				continue;
			}
			
			if(xBlockTemp.Index == iSucceedIdx){
				j = i;
			}
		}
		
		xBlock = btShop[j].transform.parent.GetComponent<GemShopBlock>();
		
		// type and type2 are applied independently. A tile with gem 100 and gold 500 adds both
		// amounts, and one with gem twice adds gems twice.
		if(xBlock.type == GemShopBlock.PriceType.gold){
			ResetGold(xBlock.InputRewardCount);
		}
		
		if(xBlock.type == GemShopBlock.PriceType.gem){
			ResetGem(xBlock.InputRewardCount);
		}
		
		if(xBlock.type2 == GemShopBlock.PriceType.gold){
			ResetGold(xBlock.InputRewardCount2);
		}
		
		if(xBlock.type2 == GemShopBlock.PriceType.gem){
			ResetGem(xBlock.InputRewardCount2);
		}
		
	}
	
	
	
	void OnLianTongResultRecharge(bool succeed){
		Debug.Log ("OnLianTongResultRecharge");
		OnResultRecharge(succeed, this.CurSelectItem);
	}
	
	void OnResultRecharge(bool succeed, int idx){
		Debug.Log ("OnResultRecharge");
		
		Debug.Log( succeed );
		Debug.Log ( "idx : " + idx );
		
		BuyResult(succeed, idx);
		
		// Both outcomes close the popup and return input to the shop layer.
		if(succeed){
			
			
			ShowPopup(false, 0, 0, false, 0);
			AuiButton.topWindowNum = 10;
			
		}else{
			ShowPopup(false, 0, 0, false, 0);
			AuiButton.topWindowNum = 10;
		}
		
		// Cleared after each result so that LianTongBuyItem accepts the next purchase.
		CurSelectItem = -1;
	}
	
	void OnShopBtClick(AuiButton sender){
		Debug.Log ("OnShopBtClick");
		
		m_bIsFree = false;
		
		int iIndex = 0;
		// 경우에 따라 구매 시도
		if(sender.name.Equals("GemShopClose")){
			bVisible = false;
			AuiButton.topWindowNum = 0;
			if( onDisable != null ){
				onDisable();
			}
			
			Time.timeScale = 1f;
			
			this.gameObject.SetActiveRecursively(false);
			
		}else{
			// Tile taps are ignored while the popup is open.
			if(g_ObjPopup.gameObject.active){
				Debug.Log("popup true" );
				return;
			}
			
			if( !sender.transform.parent.GetComponent<GemShopBlock>() ){
				return;
			}
			
			// The tile's Index is stored in the popup's name, which ItemBuyCommand parses back
			// into an int.
			iIndex = sender.transform.parent.GetComponent<GemShopBlock>().Index;
			
			g_ObjPopup.name = iIndex.ToString();
			ItemBuyCommand();
		}
	}
	
	void SetInAppInfo(bool Visible){
		Debug.Log ("SetInAppInfo");
		
		// Shows the wait message without a price or yes/no buttons, raises input to layer 11 and
		// starts the 10-second timeout that Update checks.
		if(Visible){
			ShowPopup(true, Msg.plzWait, payNone, false, 0);
			m_fWaitServerRcv = 10f;
			AuiButton.topWindowNum = 11;
			
			m_fWaitStart = Time.realtimeSinceStartup;
			
		}else{
			ShowPopup(false, 0, 0, false, 0);
			m_fWaitServerRcv = 0f;
			AuiButton.topWindowNum = 10;
			
			m_fWaitStart = 0;
		}
		
	}
	
	/// <summary>
	/// The bVisible parameter shadows the static field. iMessageType indexes GameData.g_xMessage,
	/// and its iLineCount of 1 to 3 decides which text rows show. g_ObjPopupClick and
	/// g_ObjPopupText each need at least three entries.
	/// </summary>
	public void ShowPopup(bool bVisible, int iMessageType, int payType, bool bBtYesNo, int iPrice){
		Debug.Log ("ShowPopup");
		g_ObjPopup.gameObject.SetActiveRecursively(bVisible);
		AuiButton.modalActive = bVisible;
		
		if(!bVisible){
			return;
		}
		
		g_ObjPopup.GetComponent<Popup>().CurPayType = payType;
		g_ObjPopup.GetComponent<Popup>().CurPrice = iPrice;
		
		// A price and symbol are shown only for gold (0) and gem (1).
		if( payType < payNone ){
			g_ObjPopupSimbol.GetComponent<AuiSprite>().SetFrame(payType);
			g_ObjPopupPrice.GetComponent<AuiSpriteNumber>().numberValue = iPrice;
			g_ObjPopupPrice.GetComponent<AuiSpriteNumber>().Start();
			g_ObjPopupPriceBG.gameObject.SetActiveRecursively(true);
			
			g_ObjPopupClick[0].gameObject.SetActiveRecursively(bBtYesNo);
			g_ObjPopupClick[1].gameObject.SetActiveRecursively(bBtYesNo);

		}else{
			g_ObjPopupSimbol.gameObject.SetActiveRecursively(false);
			g_ObjPopupPrice.gameObject.SetActiveRecursively(false);
			g_ObjPopupPriceBG.gameObject.SetActiveRecursively(false);
			g_ObjPopupClick[0].gameObject.SetActiveRecursively(bBtYesNo);
			g_ObjPopupClick[1].gameObject.SetActiveRecursively(bBtYesNo);
		}
		
		
		// Only the wait message hides the third click object. Other messages leave it as it was.
		if( iMessageType == Msg.plzWait ){
			g_ObjPopupClick[2].gameObject.SetActiveRecursively(false);
		}
		
		g_ObjPopupText[0].GetComponent<TextMesh>().text = GameData.g_xMessage[iMessageType].szMain;
		g_ObjPopupText[0].gameObject.SetActiveRecursively(true);
		g_ObjPopupText[2].gameObject.SetActiveRecursively(false);
		
		// Row 2 is hidden first and then shown again below only for three-line messages.
		if( GameData.g_xMessage[iMessageType].iLineCount > 1){
			g_ObjPopupText[1].GetComponent<TextMesh>().text = GameData.g_xMessage[iMessageType].szSub0;
			g_ObjPopupText[1].gameObject.SetActiveRecursively(true);
		}else{
			g_ObjPopupText[1].gameObject.SetActiveRecursively(false);
		}
		
		if( GameData.g_xMessage[iMessageType].iLineCount > 2){
			g_ObjPopupText[2].GetComponent<TextMesh>().text = GameData.g_xMessage[iMessageType].szSub1;
			g_ObjPopupText[2].gameObject.SetActiveRecursively(true);
		}else{
			g_ObjPopupText[2].gameObject.SetActiveRecursively(false);
		}
		
		// PopUp 이용 패러메타 입력
		g_ObjPopup.GetComponent<Popup>().CurPrice = iPrice;
		g_ObjPopup.GetComponent<Popup>().CurPayType = payType;
	}
}
#endregion
