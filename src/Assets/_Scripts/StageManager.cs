/*
 * Runs the scene that sits between stage play and the title screen, with four modes: the chapter
 * map, unit upgrades, the item shop and the hero's inventory. SetCurMode switches between them by
 * toggling object trees, music and the main buttons. Start registers button callbacks and builds
 * the chapter blocks and shop item blocks from GameData, then enters the mode stored in
 * PlayerprefManager.stageMode. Update drives drag and flick scrolling of the shop list and the
 * chapter pages, which share the press, release and push-power fields. A purchase stores its pay
 * type and price on the popup; the Yes button then calls PopupBtDownYes, which dispatches on the
 * popup's name.
 */
using UnityEngine;
using System.Collections;

public  class StageManager : MonoBehaviour {

	/// <summary>
	/// Gem prices used by OnUpdateClick when the archer or mage is not yet owned; PopupBtDownYes
	/// reads them back from the Popup component, not from these constants.
	/// </summary>
	private const int ArcherCost 	= 400;
	private const int MageCost 		= 800;
	
	/// <summary>
	/// DownGab is the pointer travel, in screen pixels, below which a press counts as a tap: list
	/// drags start only beyond it, and CheckMousePos accepts a tap only below it. TouchDelay is how
	/// many seconds CheckMousePos waits before it measures that travel.
	/// </summary>
	private const float DownGab		= 8.0f;
	private const float TouchDelay	= 0.05f;
	
	/// <summary>
	/// Unit data indices. g_ObjChar, m_aniChar and the name arrays use the value minus one, so
	/// chaSword maps to slot 0 and chaBook to slot 3; the upgrade loops run from chaSword to
	/// chaBook.
	/// </summary>
	private const int chaHero		= 0;
	private const int chaSword		= 1;
	private const int chaArcher		= 2;
	private const int chaWizard		= 3;
	private const int chaBook		= 4;
	
	
	/// <summary>
	/// Shop and inventory tab values, stored in m_iSubMode. They also index g_ObjShopClick and pick
	/// the frame of g_ObjShopTopBtSp, so their order must match the button array and the sprite
	/// sheet.
	/// </summary>
	private const int   siWeapon	= 0;
	private const int 	siArmor		= 1;
	private const int   siHunting   = 2;
	
	private const int 	siInvenNor	= 6;
	private const int 	siInvenFire = 7;
	private const int 	siInvenIce	= 8;
	private const int 	siInvenArmor = 9;
	private const int 	siInvenItem	= 10;
	private const int 	siBtGemShop	= 11;
	
	/// <summary>
	/// Indices into g_ObjBtClick. SetBtPosX hides the entry for the current mode and places the
	/// other three.
	/// </summary>
	private const int   mainBtEquip	= 1;
	private const int   mainBtShop	= 2;
	private const int 	mainBtUnit	= 3;
	private const int 	mainBtMap	= 4;
	
	/// <summary>
	/// Indices into g_ObjShopClick for the hunting, buy, equip and sell buttons; btHunting has the
	/// same value as siHunting.
	/// </summary>
	private const int   btHunting = 2;
	private const int   btBuy= 3;
	private const int   btEquip= 4;
	private const int   btSell= 5;
	
	//--skill no for tooltip 
	private const int skillHealing = 0;
	/// <summary>
	/// Indices into PlayerprefManager.SkillName; this class reads only the attack, defense and
	/// max-HP entries. The atkKind values index g_xCharacterInfo[0].iAtk and also serve as the
	/// frame of ShopInvenCurChoiceSimbol.
	/// </summary>
	private const int skillIcebolt = 1;
	private const int skillEarthquake = 2;
	private const int skillMeteor = 3;
	private const int skillAtk = 4;
	private const int skillDef = 5;
	private const int skillCri = 6;
	private const int skillHpMax = 7;
	private const int atkKindPhysical = 2;
	private const int atkKindIce = 1;
	private const int atkKindFire = 0;
	
	
	/// <summary>
	/// Mode values shared with PlayerprefManager.stageMode, which Start reads to choose the mode to
	/// open.
	/// </summary>
	private const int modeStage		= 0;
	private const int modeUpgrade	= 1;
	private const int modeShop		= 2;
	private const int modeInven		= 3;
	
	/// <summary>
	/// payNone is the highest value, so ShowPopup's test payType &lt; payNone marks a priced popup.
	/// payGold and payGem also serve as sprite frames for the popup symbol and for UnitUpdateBG.
	/// </summary>
	private const int payNone		= 2;
	private const int payGold		= 0;
	private const int payGem		= 1;
	
	/// <summary>
	/// Current mode; SetBtPosX, SetItemPos, CheckInLv and the tab handlers branch on it.
	/// </summary>
	private int m_iCurMode;	
	
	public GameObject g_ObjUpgradeParent;
	public GameObject g_ObjChapterListParent;
	public GameObject g_ObjChapterBG;
	public GameObject g_ObjChapterSub;
	
	public GameObject g_ObjShopInvenParent;
	public AuiSprite g_ObjXpBar;
	
	/// <summary>
	/// One object per chapter. SetChapterBlock places them ScreenSize.Width apart under
	/// g_ObjChapterListParent, so each chapter fills one horizontal page.
	/// </summary>
	public GameObject [] g_ObjChapterList;
	
	/// <summary>
	/// Number of ChapterBlock_N children per chapter, and the total across all chapters, which is
	/// the length of m_ObjChapterBlockList.
	/// </summary>
	private int [] m_iStageCountList;
	private int maxChapterBlock;
	
	/// <summary>
	/// Every chapter block in chapter-then-stage order; TotalIdx on each block is its position
	/// here.
	/// </summary>
	public GameObject [] m_ObjChapterBlockList;
	
	//Ray가 충돌하면 맵이 Scroll되는걸 방지하기 위한 2중체크 코드
	public Rect m_rcCollisionBox;
	/// <summary>
	/// Screen-space rectangle built from the ShopInvenScrollLT and ShopInvenScrollRB markers; a
	/// press outside it does not start a drag of the shop list.
	/// </summary>
	public Rect m_rcShopInvenBox;
	
	/// <summary>
	/// Page indicator sprites; SetCircle puts frame 1 on the current page and frame 0 on the
	/// others.
	/// </summary>
	public AuiSprite [] g_ChapterCircle;
	
	//맵 이동을 위해 관련된 변수들
	private bool 				m_bMouseDown 	= false;
	/// <summary>
	/// World position of the dragged object at press time: the list root for list drags, the scroll
	/// thumb for thumb drags. The drag offset is added to this value each frame.
	/// </summary>
	private Vector3				m_vMoverDownPos;
	/// <summary>
	/// Screen positions captured by CheckButton on press and release; GetPushPower measures the
	/// flick from them.
	/// </summary>
	private Vector3 			m_vMouseDownPos;
	/// <summary>
	/// Set equal to the press position on press, so a release that never arrives leaves a
	/// zero-length flick.
	/// </summary>
	private Vector3 			m_vMouseUpPos;
	private float				m_fPushLimite 	= 30.0f;		//최대 밀침 한계
	/// <summary>
	/// m_fMoveAdd turns push power into units per second, and m_fMoveMinusAdd drains push power per
	/// second. Example: a power of 30 moves 2400 units per second at first and reaches zero after
	/// 0.75 s.
	/// </summary>
	private float				m_fMoveAdd		= 80.0f;
	private float 				m_fMoveMinusAdd	= 40.0f;
	
	/// <summary>
	/// Shared by the shop list and the chapter list, because only one of the two is active at a
	/// time.
	/// </summary>
	private float				m_fPushPower;					//해당 값만큼 스피드를 붙이고 
	/// <summary>
	/// Time.time at the press; GetPushPower divides the drag distance by the time held.
	/// </summary>
	private float				m_fDownTime;
	
	/// <summary>
	/// Name of the object the press ray hit. A release acts only on an object with the same name,
	/// and a drag past DownGab clears this name, so a drag never triggers a release action.
	/// </summary>
	private string				m_szMenuName;
	
	/// <summary>
	/// Snap target x computed by GetTargetPosX; the list eases toward it once push power is zero.
	/// </summary>
	private float 				m_fTargetX;
	
	/// <summary>
	/// Target page x for the chapter arrow buttons. While m_bInputMove is true,
	/// MoveChapterBlockBtInput moves the list and Update skips the drag logic.
	/// </summary>
	private float				m_fInputX;
	private bool				m_bInputMove = false;
	
	/// <summary>
	/// Chapter block pressed last; CheckButton calls SetUp on it at every release.
	/// </summary>
	private GameObject			m_ObjSelectStageBlock;
	
	//버튼을 업뎃하기 위한 변수들 
	public GameObject[]			g_ObjBtClick;
	public GameObject[]			g_ObjBtUpdateClick;
	
	/// <summary>
	/// Counters for the stored gold and gems, refreshed by ResetGold and ResetGem.
	/// </summary>
	public AuiSpriteNumber	GoldNumber;
	public AuiSpriteNumber 	GemNumber;
	
	public GameObject 		g_ObjCamPopup;
	/// <summary>
	/// g_ObjPopupClick[0] and [1] are the two buttons shown only for priced popups; g_ObjPopupText
	/// holds up to three message lines.
	/// </summary>
	public GameObject		g_ObjPopup;
	public GameObject[]		g_ObjPopupClick;
	public GameObject[]		g_ObjPopupText;
	public GameObject 		g_ObjPopupSimbol;
	public GameObject 		g_ObjPopupPrice;
	public GameObject 		g_ObjPopupPriceBG;
	
	public GameObject		g_ObjGemShop;
	/// <summary>
	/// True while the gem shop was open during the previous frame, so Update refreshes gold and
	/// gems once, on the first frame after the shop closes.
	/// </summary>
	private bool			m_bBefGemShopVisible = false;
	
	/// <summary>
	/// Current tab. It starts at 2, the same value as siHunting, until SetShopInvenMode assigns a
	/// tab.
	/// </summary>
	private int	m_iSubMode 			= modeShop;
	/// <summary>
	/// True until CheckSceneLoading sees that the level has finished loading; after that the
	/// loading check never runs again.
	/// </summary>
	private bool 		m_bSceneLoading 		= true;

	//캐릭터 Instantiate를 위해 변수 추가
	//char 0 weapon
	private	string[] m_szCharRightItemName = new string[]{"msh_cha1_weapon", 
		"msh_cha2_weapon","msh_cha3_weapon","msh_cha4_weapon"};
	//char 1 shield
	private string[] m_szCharLeftItemName  = new string[]{"msh_cha1_shield", 
		"msh_cha2_helmet","msh_cha3_helmet","msh_cha4_weapon"};
	//+ animation
	private Animation[] m_aniChar 					= new Animation[4];
	/// <summary>
	/// Upgrade-screen unit models, indexed by unit data index minus one. SetCurEquippedItem shows
	/// one numbered child per hand by appending 0 to 4 to the matching entry of
	/// m_szCharRightItemName or m_szCharLeftItemName.
	/// </summary>
	public GameObject[] g_ObjChar;
	
	//현재 캐릭터 업글 모드에서 클릭된 캐릭터의 인덱스
	private	int m_iCurSelectItem;
	
	/// <summary>
	/// UnitNameSp takes the unit data index minus one as its frame.
	/// </summary>
	public AuiSprite 		UnitNameSp;
	
	public AuiSpriteNumber 	UnitLevelNum;
	public AuiSpriteNumber 	UnitCurAtk;
	public AuiSpriteNumber 	UnitCurDef;
	public AuiSpriteNumber 	UnitCurHp;
	
	public AuiSpriteNumber 	UnitUpdateAtk;
	public AuiSpriteNumber 	UnitUpdateDef;
	public AuiSpriteNumber 	UnitUpdateHp;
	public AuiSpriteNumber 	UnitUpdateCost;
	
	public AuiSprite		UnitUpdateBG;
	public AuiSprite		UnitUpdateAtkPlus;
	public AuiSprite		UnitUpdateDefPlus;
	public AuiSprite		UnitUpdateHpPlus;
	
	public AuiSprite		UnitSimbolAtk;
	public AuiSprite		UnitSimbolDef;
	public AuiSprite		UnitAtkSimbol;
	
	/// <summary>
	/// Selected unit data index, from chaSword to chaBook; SetEquippedIndex and the upgrade popup
	/// both read it.
	/// </summary>
	private int				m_iCurSelectCharacter;
	/// <summary>
	/// Gear tiers, from 0 to 4, computed by SetEquippedIndex from a unit level and applied by
	/// SetCurEquippedItem(Transform, int, int).
	/// </summary>
	private int				m_iCurEquippedRight;
	private int				m_iCurEquippedLeft;
	
	//Shop 모드에서 아이템의 맵핑을 위한 데이터 
	public GameObject 	g_ObjItemListParent;
	/// <summary>
	/// The three list roots below are replaced by new objects in CreateShopItemList, so values
	/// assigned in the inspector are not kept.
	/// </summary>
	public GameObject 	g_ObjWeaponList;
	public GameObject 	g_ObjArmorList;
	public GameObject   g_ObjHuntingList;
	public GameObject[] g_ObjWeaponListArray;
	public GameObject[] g_ObjArmorListArray;
	public GameObject[] g_ObjHuntingListArray;
	/// <summary>
	/// Shop buttons, indexed by the si and bt constants; every entry gets OnShopClick as its
	/// callback.
	/// </summary>
	public GameObject[]	g_ObjShopClick;
	
	//아이템 구입, 판매시 소비될 돈
	public AuiSprite		g_ObjMoneyBG;
	/// <summary>
	/// Shows the sell value of the selected item (price times owned count) in inventory mode, and
	/// zero otherwise.
	/// </summary>
	public AuiSpriteNumber	g_ObjMoneyNum;

	//아이템 샵 아이템 분류 버튼 및 프래임 이미지
	public AuiSprite		g_ObjShopTopBtSp;

	/// <summary>
	/// Scroll thumb; its x stays between -30 and 430, and MoveScroll maps that range onto the list
	/// position.
	/// </summary>
	public GameObject		g_ObjScroll;
	
	public TextMesh			g_ObjRequireLv;
	
	/// <summary>
	/// Set when the press hits the object named SpScroll. While it is true, MoveItemBlock moves the
	/// thumb instead of the list; every release clears it.
	/// </summary>
	private bool 			m_bScrollDown 	= false;

	/// <summary>
	/// Block that buy, equip and sell act on. The tab handlers reset it to null, and CurChoiceBlock
	/// or ResetEquippedItemBlock sets it again.
	/// </summary>
	private ItemBlock 		g_scCurChoiceBlock;

	public AuiSpriteNumber 	ShopInvenCurAtk;
	public AuiSpriteNumber 	ShopInvenCurDef;
	public AuiSpriteNumber	ShopInvenCurHp;
	public AuiSpriteNumber	ShopInvenLevel;
	public AuiSprite		ShopInvenLv;
	public AuiSprite		ShopInvenUpgradeLv;
	
	public TextMesh			ShopInvenTexHp;
	public TextMesh			ShopInvenTexXp;
	public TextMesh			ShopInvenTexName;
	
	public AuiSprite		ShopInvenTexAtkSimbol;
	public AuiSprite		ShopInvenTitle;
	public AuiSprite		ShopInvenCurChoiceSimbol;
	public AuiSprite		ShopInvenCurChoiceType;
	public AuiSprite		ShopInvenUpDownArrow;
	public AuiSpriteNumber	ShopInvenCurItemValue;
	public AuiSpriteNumber 	ShopInvenCurChoiceValue;
	public TextMesh			ShopInvenItemName;
	public TextMesh			ShopInvenItemCount;
	/// <summary>
	/// Number of blocks SetItemPos shows in the current tab; the scroll limits use this count minus
	/// 3, times a block width of 150.
	/// </summary>
	private int				ShopInvenItemCurActiveCount;
	
	public AuiSprite	ShopInvenCurEquippedWeapon;
	public AuiSprite	ShopInvenCurEquippedArmor;
	public GameObject	ShopInvenCurEquippedBGRight;
	public GameObject	ShopInvenCurEquippedBGLeft;

	//선택된 캐릭터는 히어로이고 히어로의 번호는 고정이다.
	//레벨 업 시 아~주 약간의 변화만 주어주면 되기 때문에 
	//굳이 데이터를 갈아 엎어가며 복잡하게 바꿀 필요는 없다.

	
	public GameObject	g_ObjCharHero;
	
	//Ad 매니져
	public AlphaAdManager g_scAlphaAdManager;
	
	/// <summary>
	/// Raycast hit of the chapter block last released; the BtStart button loads the stage it names.
	/// </summary>
	private RaycastHit	SelectBlockHit;
	public GameObject	ObjBtStart;
	public AuiButton	btUnitMenu;
	public GameObject	MpveBG;
	
	/// <summary>
	/// Callback that the ad manager calls when a banner or list ad closes. A non-zero index opens
	/// that message as an unpriced popup; index 0 closes the gem shop if it is in its free state.
	/// Gold and gems are then reread and redrawn in every case.
	/// </summary>
	void OnBannerClose(int iPopupIdx)
	{
		// Keeps buttons outside the popup blocked if a popup is still showing when the ad closes.
		if(g_ObjPopup.gameObject.active)
		{
			AuiButton.modalActive = true;
		}
		
		if(iPopupIdx != 0)
		{
			ShowPopup(true, iPopupIdx, 2, 0);
		}
		else if(g_ObjGemShop.gameObject.active)
		{
			if(g_ObjGemShop.GetComponent<GemShopManager>().m_bIsFree)
			{
				g_ObjGemShop.gameObject.SetActiveRecursively(false);
			}
		}
		
		ResetGem(0);
		ResetGold(0);
	}
	
	/// <summary>
	/// Shows a list ad whose close handler is OnBannerClose, clears the window counter and resumes
	/// time at normal speed.
	/// </summary>
	void OnGemShopFreeClick()
	{
		g_scAlphaAdManager.ShowListAd(OnBannerClose);
		
		AuiButton.topWindowNum = 0;
		
		Time.timeScale = 1;
	}
	
	
	/// <summary>
	/// Called from Update every frame. On the first frame with no level loading, it starts the
	/// timed hide of the loading screen. Because m_bSceneLoading then takes the value false, the
	/// early return skips this method from then on.
	/// </summary>
	private void CheckSceneLoading()
	{
		if(!m_bSceneLoading)
		{
			return;
		}
		
		if(!Application.isLoadingLevel && m_bSceneLoading)
		{
			StartCoroutine(SetLoadingVisibleFalse(PlayerprefManager.timeLoading));
		}
		
		m_bSceneLoading = Application.isLoadingLevel;
	}
	
	/// <summary>
	/// Waits fTime seconds, hides the loading screen and then asks for a banner ad that reports
	/// back to OnBannerClose.
	/// </summary>
	private IEnumerator SetLoadingVisibleFalse(float fTime)
	{
		yield return new WaitForSeconds(fTime);
		
		PlayerprefManager.SetLoadingVisible(false);
		
		g_scAlphaAdManager.ShowListBanner(OnBannerClose);
	}
	
	// Use this for initialization
	void Start () 
	{		
		// Start's order matters. GameData and PlayerprefManager are initialised first, because
		// everything after them reads their tables and stored values; the shop lists must exist
		// before SetCurMode runs.
		int iCycle = 0;
		ScreenSize.ConvertGUISize();
		GameData.Init();

		AuiButton.topWindowNum = 0;
		
		PlayerprefManager.Init();
		PlayerprefManager.SetTimeValues(false);
		
		//chapter list 초기화
		SetChapterBlock();
		
		iCycle = 0;
		// Every main button, upgrade button and shop button gets one handler per group, and each
		// handler dispatches on the clicked object's name.
		for(iCycle = 0; iCycle < g_ObjBtClick.Length; iCycle++)
		{
			g_ObjBtClick[iCycle].GetComponent<AuiButton>().onButtonClick = this.OnBtClick;
		}		
		
		
		//업그레이드 버튼 callback 등록
		for(iCycle = 0; iCycle < g_ObjBtUpdateClick.Length; iCycle++)
		{
			g_ObjBtUpdateClick[iCycle].GetComponent<AuiButton>().onButtonClick = this.OnUpdateClick;
		}

		//상점 버튼 callback 등록
		for(iCycle = 0; iCycle < g_ObjShopClick.Length; iCycle++)
		{
			g_ObjShopClick[iCycle].GetComponent<AuiButton>().onButtonClick = this.OnShopClick;
		}
				
		//전체 비활성화
		g_ObjChapterListParent.gameObject.SetActiveRecursively(false);
		// Hides all scene roots, so that only SetCurMode decides what is visible.
		g_ObjChapterSub.gameObject.SetActiveRecursively(false);
		g_ObjChapterBG.gameObject.SetActiveRecursively(false);
	
		g_ObjUpgradeParent.gameObject.SetActiveRecursively(false);
		
		// SetCharAni must run while the unit models are still active, because it caches their
		// Animation components and sets their layer; the models are hidden right after.
		SetCharAni();
		iCycle = 0;
		for(iCycle = 0; iCycle < g_ObjChar.Length; iCycle++)
		{
			g_ObjChar[iCycle].gameObject.SetActiveRecursively(false);
		}
		iCycle = 0;
		for(iCycle = 0; iCycle < g_ObjBtUpdateClick.Length; iCycle++)
		{
			g_ObjBtUpdateClick[iCycle].gameObject.SetActiveRecursively(false);
		}
		
		// Builds the shop blocks before any mode is entered, because the shop and inventory
		// branches of SetCurMode use the block arrays.
		CreateShopItemList();
		
		// Four separate checks on the stored mode. A stored value outside 0 to 3 enters no mode,
		// which leaves every root hidden.
		if(PlayerprefManager.stageMode == modeStage)
		{
			SetCurMode(modeStage);
		}
		
		if(PlayerprefManager.stageMode == modeUpgrade)
		{
			SetCurMode(modeUpgrade);
			Debug.Log(Time.time);
			// In upgrade mode the stage start button stays hidden until a chapter block is
			// released.
			SetBtStatus(ObjBtStart, false);
		}
		
		if(PlayerprefManager.stageMode == modeShop)
		{
			SetCurMode(modeShop);
		}
		
		if(PlayerprefManager.stageMode == modeInven)
		{
			SetCurMode(modeInven);
		}
		
		iCycle = 0;
		for(iCycle = 0; iCycle < g_ObjPopupClick.Length; iCycle++)
		{
			g_ObjPopupClick[iCycle].GetComponent<AuiButton>().onButtonClick = this.OnPopupClick;
			// Popup buttons are hit-tested against the popup camera rather than the scene camera.
			g_ObjPopupClick[iCycle].GetComponent<AuiButton>().uiCamera = g_ObjCamPopup.camera;
		}
		
		float fLevelSizeScale = 0.7f;
		
		// These scales are multiplied, so the 0.7 factor is applied once per Start.
		ShopInvenCurAtk.transform.localScale *= fLevelSizeScale;
		ShopInvenCurDef.transform.localScale *= fLevelSizeScale;
		ShopInvenCurHp.transform.localScale  *= fLevelSizeScale;
		ShopInvenLv.transform.localScale	 *= fLevelSizeScale;
		
		// Adding zero rereads the stored gold and gems and redraws the counters without changing
		// them.
		ResetGold(0);
		ResetGem(0);
		
		// The equipped-item icons are set to half the scale of their background frames.
		ShopInvenCurEquippedWeapon.transform.localScale = ShopInvenCurEquippedBGRight.transform.localScale * 0.5f;
		ShopInvenCurEquippedArmor.transform.localScale = ShopInvenCurEquippedBGLeft.transform.localScale * 0.5f;
		
		// The stored HeroName value is parsed as an integer and added to 68 to pick the message
		// that holds the hero's name.
		ShopInvenTexName.text = GameData.g_xMessage[68+int.Parse(PlayerprefManager.GetValue("HeroName"))].szMain;
		
		// Lets the gem shop's free option start an ad through this class.
		g_ObjGemShop.GetComponent<GemShopManager>().onFreeClick = this.OnGemShopFreeClick;
	}
	

	/// <summary>
	/// Shows the XP bar for the shop and inventory screens. Level N's threshold is
	/// g_xHeroXp[N].iXp; the previous threshold comes from N-1 for levels above 1 and is 0
	/// otherwise. Example: thresholds of 200 and 300 with 250 XP show "50 / 50" and a half-filled
	/// bar.
	/// </summary>
	private void SetHeroXp(bool bVisible)
	{
		if(!bVisible)
		{
			g_ObjXpBar.gameObject.SetActiveRecursively(false);
			return;
		}
		
		int iCurXp = int.Parse(PlayerprefManager.GetValue("HeroXp"));
		int iLevel = int.Parse(PlayerprefManager.GetValue("HeroLevel"));
		int iCurLvCheckXp = 0;
		int iNextLvCheckXp = GameData.g_xHeroXp[iLevel].iXp;
		int iDiff = 0;
		float fXpRate = 0;
		
		if(iLevel > 1)
		{
			iCurLvCheckXp = GameData.g_xHeroXp[iLevel-1].iXp;
		}
		
		iDiff = iNextLvCheckXp - iCurLvCheckXp; 
		
		// At level 298 and above, the text shows the raw XP and the bar is full.
		if(iLevel < 298)
		{
			ShopInvenTexXp.text = 
				(iCurXp - iCurLvCheckXp).ToString()+ " / " + (iNextLvCheckXp - iCurXp).ToString();
			if(iCurXp == 0)
			{
				fXpRate = 0;
			}
			else
			{
				// Fraction of the level's XP span already earned; it becomes the crop width of the
				// bar sprite.
				fXpRate = (iCurXp-iCurLvCheckXp) / (float)iDiff;
			}
			g_ObjXpBar.crop = new Rect(0, 0, fXpRate, 1);
			g_ObjXpBar.SetFrame(0);
		}
		else
		{
			ShopInvenTexXp.text = iCurXp.ToString();
			g_ObjXpBar.crop = new Rect(0, 0, 1, 1);
			g_ObjXpBar.SetFrame(0);
		}
		return;
	}
	
	/**
	 * 상점 관련 초기화
	 * */
	private void CreateShopItemList()
	{
		// Builds every shop block in two passes: the first counts each kind so the arrays can be
		// sized exactly, the second instantiates the blocks. Kinds are compared case-sensitively
		// against "weapon", "cloth" and "Hunting"; any other kind gets no block.
		int iCycle = 0;
		string szKind;
		GameObject item = null;
		
		// Each kind lays out its blocks from x = -150, one block every 150 units.
		float fWeaponPos 	= -150;
		float fArmorPos  	= -150;
		float fHuntingPos 	= -150;
		
		int iWeaponCount 	= 0;
		int iArmorCount  	= 0;
		int iHuntingCount	= 0;
		
		// The list roots start at z = -1000; SetShopInvenMode sends them back there whenever a
		// list is hidden.
		Vector3 vShopBaseY 	= new Vector3(0, 0 , -1000);
		
		g_ObjWeaponList   = new GameObject();
		g_ObjArmorList    = new GameObject();	
		g_ObjHuntingList  = new GameObject();
		
		g_ObjWeaponList.transform.position = vShopBaseY; 
		g_ObjArmorList.transform.position  = vShopBaseY; 
		g_ObjHuntingList.transform.position = vShopBaseY; 
		
		//갯수 확인용 루틴
		for(iCycle = 0; iCycle < GameData.g_xItemList.Length; iCycle++)
		{
			szKind = GameData.g_xItemList[iCycle].szKind;
			if(szKind.Equals("weapon"))
			{
				iWeaponCount++;
			}
			
			if(szKind.Equals("cloth"))
			{
				iArmorCount++;
			}
			
			if(szKind.Equals("Hunting"))
			{
				iHuntingCount++;
			}			
		}
		
		g_ObjWeaponListArray = new GameObject[iWeaponCount];
		g_ObjArmorListArray  = new GameObject[iArmorCount];
		g_ObjHuntingListArray = new GameObject[iHuntingCount];
		
		iWeaponCount = 0;
		iArmorCount  = 0;
		iHuntingCount = 0;
		
		iCycle = 0;
		for(iCycle = 0; iCycle < GameData.g_xItemList.Length; iCycle++)
		{
			szKind = GameData.g_xItemList[iCycle].szKind;
			if(szKind.Equals("weapon"))
			{
				// Weapon names must contain "+". The part before it picks the texture and the part
				// after it becomes szAddNumber, so a name without "+" makes the [1] index throw.
				item = Instantiate(Resources.Load(@"_Prefab/UI/ItemBlockWeapon") as GameObject,
				                                new Vector3( 0 ,0, 0), Quaternion.identity) as GameObject;	
				
				item.transform.name = GameData.g_xItemList[iCycle].szName;
				item.transform.tag = "weapon";
				item.transform.position += new Vector3(fWeaponPos, 0 , 0);
			    item.transform.parent = g_ObjWeaponList.transform;
				// The first argument of GetItemTexIndex is the category: 0 for weapons, 1 for
				// armor and 2 for hunting items.
				item.transform.FindChild("ItemBlockImg").GetComponent<AuiSprite>().SetFrame(
					PlayerprefManager.GetItemTexIndex(0, item.transform.name.Split("+".ToCharArray())[0]));
				
				item.GetComponent<ItemBlock>().Code = GameData.g_xItemList[iCycle].iCode;
				item.GetComponent<ItemBlock>().Kind = GameData.g_xItemList[iCycle].szKind;
				item.GetComponent<ItemBlock>().iCostGold = GameData.g_xItemList[iCycle].iCostGold;
				item.GetComponent<ItemBlock>().iCostGem  = GameData.g_xItemList[iCycle].iCostGem;
				item.GetComponent<ItemBlock>().iSellGold = GameData.g_xItemList[iCycle].iSellGold;
				item.GetComponent<ItemBlock>().iRequireLv= GameData.g_xItemList[iCycle].iRequiresLv;
				
				item.GetComponent<ItemBlock>().iLimiteLvMin= GameData.g_xItemList[iCycle].iShopLvMin;
				item.GetComponent<ItemBlock>().iLimiteLvMax= GameData.g_xItemList[iCycle].iShopLvMax;
					
					
				// CurIdx is the block's position inside its own kind's array, not inside
				// g_xItemList.
				item.GetComponent<ItemBlock>().CurIdx	 = iWeaponCount;
				
				// Example: a name of the form "Name+3" gives szAddNumber "+3".
				item.GetComponent<ItemBlock>().szAddNumber = "+"+item.transform.name.Split("+".ToCharArray())[1];
				item.GetComponent<ItemBlock>().szDetailType= GameData.g_xItemList[iCycle].szDetailType;
				
				item.transform.FindChild("ItemBt").GetComponent<AuiButton>().onButtonClick = this.OnItemClick;
				
				g_ObjWeaponListArray[iWeaponCount] = item;
			
				iWeaponCount++;
				fWeaponPos += 150;
			}
			
			if(szKind.Equals("cloth"))
			{
				item = Instantiate(Resources.Load(@"_Prefab/UI/ItemBlockArmor") as GameObject,
				                                new Vector3( 0 ,0, 0), Quaternion.identity) as GameObject;	
				
				item.transform.name = GameData.g_xItemList[iCycle].szName;
				item.transform.tag = "armor";	
				item.transform.position += new Vector3(fArmorPos, 0 , 0);
			    item.transform.parent = g_ObjArmorList.transform;
				item.transform.FindChild("ItemBlockImg").GetComponent<AuiSprite>().SetFrame(
					PlayerprefManager.GetItemTexIndex(1, item.transform.name.Split("+".ToCharArray())[0]));
				
				item.GetComponent<ItemBlock>().Code = GameData.g_xItemList[iCycle].iCode;
				item.GetComponent<ItemBlock>().Kind = GameData.g_xItemList[iCycle].szKind;
				item.GetComponent<ItemBlock>().iCostGold = GameData.g_xItemList[iCycle].iCostGold;
				item.GetComponent<ItemBlock>().iCostGem  = GameData.g_xItemList[iCycle].iCostGem;
				item.GetComponent<ItemBlock>().iSellGold = GameData.g_xItemList[iCycle].iSellGold;
				item.GetComponent<ItemBlock>().iRequireLv= GameData.g_xItemList[iCycle].iRequiresLv;
				
				item.GetComponent<ItemBlock>().iLimiteLvMin= GameData.g_xItemList[iCycle].iShopLvMin;
				item.GetComponent<ItemBlock>().iLimiteLvMax= GameData.g_xItemList[iCycle].iShopLvMax;
					
				item.GetComponent<ItemBlock>().CurIdx = iArmorCount;
				item.GetComponent<ItemBlock>().szAddNumber = "+"+item.transform.name.Split("+".ToCharArray())[1];
				item.GetComponent<ItemBlock>().szDetailType= GameData.g_xItemList[iCycle].szDetailType;
				
				item.transform.FindChild("ItemBt").GetComponent<AuiButton>().onButtonClick = this.OnItemClick;
				g_ObjArmorListArray[iArmorCount] = item;
				
				iArmorCount++;
				fArmorPos += 150;
			}
			
			if(szKind.Equals("Hunting"))
			{
				// Hunting items look up their texture by the full name and always get "+0" as
				// szAddNumber.
				item = Instantiate(Resources.Load(@"_Prefab/UI/ItemBlockHunting") as GameObject,
				                                new Vector3( 0 ,0, 0), Quaternion.identity) as GameObject;	
				
				item.transform.name = GameData.g_xItemList[iCycle].szName;
				item.transform.tag = "hunting";	
				item.transform.position += new Vector3(fHuntingPos, 0 , 0);
			    item.transform.parent = g_ObjHuntingList.transform;
				item.transform.FindChild("ItemBlockImg").GetComponent<AuiSprite>().SetFrame(
					PlayerprefManager.GetItemTexIndex(2, item.transform.name));
				
				item.GetComponent<ItemBlock>().Code = GameData.g_xItemList[iCycle].iCode;
				item.GetComponent<ItemBlock>().Kind = GameData.g_xItemList[iCycle].szKind;
				item.GetComponent<ItemBlock>().iCostGold = GameData.g_xItemList[iCycle].iCostGold;
				item.GetComponent<ItemBlock>().iCostGem  = GameData.g_xItemList[iCycle].iCostGem;
				item.GetComponent<ItemBlock>().iSellGold = GameData.g_xItemList[iCycle].iSellGold;
				item.GetComponent<ItemBlock>().iRequireLv= GameData.g_xItemList[iCycle].iRequiresLv;
				
				item.GetComponent<ItemBlock>().iLimiteLvMin= GameData.g_xItemList[iCycle].iShopLvMin;
				item.GetComponent<ItemBlock>().iLimiteLvMax= GameData.g_xItemList[iCycle].iShopLvMax;
					
				item.GetComponent<ItemBlock>().CurIdx = iHuntingCount;
				item.GetComponent<ItemBlock>().szAddNumber = "+0";
				item.GetComponent<ItemBlock>().szDetailType= GameData.g_xItemList[iCycle].szDetailType;
				
				item.transform.FindChild("ItemBt").GetComponent<AuiButton>().onButtonClick = this.OnItemClick;
				
				g_ObjHuntingListArray[iHuntingCount] = item;
				
				iHuntingCount++;
				fHuntingPos += 150;
			}			
		}
		
		// Parenting the three roots under g_ObjShopInvenParent lets one SetActiveRecursively call
		// show or hide every list.
		g_ObjWeaponList.transform.parent  = g_ObjShopInvenParent.transform;
		g_ObjArmorList.transform.parent   = g_ObjShopInvenParent.transform;
		g_ObjHuntingList.transform.parent = g_ObjShopInvenParent.transform;
	}
	
	/// <summary>
	/// Selects the active block with the lowest Code in the weapon or armor list, and only in shop
	/// mode. The search starts from 10000 and from index 0, so index 0 is passed to CurChoiceBlock
	/// when no active block has a lower code.
	/// </summary>
	private void SetChoiceFirstItem(int iMode)
	{
		//상점 모드중에서만 동작하도록 한다
		if(m_iCurMode != modeShop)
		{
			return;
		}
		
		int iCycle = 0;
		int iMinCode = 10000;
		int iChoicedItemIdx = 0;
		
		ItemBlock scItemBlock = null;

		if(iMode == siWeapon)
		{
			for(iCycle = 0; iCycle < g_ObjWeaponListArray.Length; iCycle++)
			{
				if(!g_ObjWeaponListArray[iCycle].gameObject.active)
				{
					continue;
				}
				
				scItemBlock = g_ObjWeaponListArray[iCycle].GetComponent<ItemBlock>();
				
				if(scItemBlock.Code < iMinCode)
				{
					iMinCode = scItemBlock.Code;
					iChoicedItemIdx = iCycle;
				}
			}
			
			CurChoiceBlock(g_ObjWeaponListArray[iChoicedItemIdx].GetComponent<ItemBlock>().GetAuiBt());
		}
		
		if(iMode == siArmor)
		{
			for(iCycle = 0; iCycle < g_ObjArmorListArray.Length; iCycle++)
			{
				if(!g_ObjArmorListArray[iCycle].gameObject.active)
				{
					continue;
				}
				
				scItemBlock = g_ObjArmorListArray[iCycle].GetComponent<ItemBlock>();
				
				if(scItemBlock.Code < iMinCode)
				{
					iMinCode = scItemBlock.Code;
					iChoicedItemIdx = iCycle;
				}
			}
			
			CurChoiceBlock(g_ObjArmorListArray[iChoicedItemIdx].GetComponent<ItemBlock>().GetAuiBt());
		}		
	}
	
	//상점 리스트에서 아이템 block 클릭시 동작하는 코드
	private void CurChoiceBlock(AuiButton sender)
	{
		// Handles a block selection. sender is the ItemBt child, so the ItemBlock sits on its
		// parent. SetCurHeroInfo runs before SetShopInvenInfo because it stores the hero's current
		// attack and defense, which the comparison reads.
		int iCycle = 0;
		int nSelectedWeapon = 0;
		
		//버튼이 눌리고 난뒤 블럭의 상태에 따라 callback의 다시호출을 방지하기 위한 코드
		m_bMouseDown = false;
		
		ItemBlock[] stItemBlockList = null;
		ItemBlock scItemBlock 		= sender.transform.parent.GetComponent<ItemBlock>();
		
		// Only blocks under the current list root are cleared; blocks in the other lists keep
		// their background state.
		stItemBlockList = g_ObjItemListParent.transform.GetComponentsInChildren<ItemBlock>();
		
		//모든 선택된 아이템 블록을 Off
		for (iCycle = 0; iCycle < stItemBlockList.Length; iCycle++)
		{	
			stItemBlockList[iCycle].SetBG(0);
		}
			
		//선택된 블록 On 
		scItemBlock.SetBG(1);
			
		SetCurHeroInfo(scItemBlock.szDetailType);
		SetShopInvenInfo(scItemBlock.Code);
		g_scCurChoiceBlock = scItemBlock;
		
		// In the shop's weapon tab, the equipped icon shows the hero's weapon of the same element
		// as the selected block.
		if(m_iCurMode == modeShop && m_iSubMode == siWeapon)
		{
			if (scItemBlock.szDetailType.Equals("normal"))
			{
				nSelectedWeapon = int.Parse(PlayerprefManager.GetValue("HeroWeaponNorIdx"));
			}
			if (scItemBlock.szDetailType.Equals("Fire"))
			{
				nSelectedWeapon = int.Parse(PlayerprefManager.GetValue("HeroWeaponFireIdx"));
			}
			if (scItemBlock.szDetailType.Equals("Ice"))
			{
				nSelectedWeapon = int.Parse(PlayerprefManager.GetValue("HeroWeaponIceIdx"));
			}
			
			ShopInvenCurEquippedWeapon.SetFrame(PlayerprefManager.GetItemTexIndex(nSelectedWeapon));			
		}	
	}
	
	//해당 아이템을 선택했을 때 장착되었을 때의 Hero의 상태를 예측해주는 코드 
	private void SetCurHeroInfo(string szType)
	{
		// Computes the hero's current stats and stores attack and defense in
		// PlayerprefManager.curHeroAtk and curHeroDef. Attack is base attack for the weapon's
		// attack type plus weapon attack plus the attack skill; defense is base plus armor plus
		// the defense skill. Example: base 10, weapon 5 and skill 2 give an attack of 17.
		int iWeaponAtk	= 0;
		int iArmorDef	= 0;
		int iCurAtk		= 0;
		int iCurDef		= 0;
		int iCurHp		= 0;
		int iCurHeroLv	= 0;
		int nEquippedWeaponIdx	= 0;
		int nEquippedArmorIdx = int.Parse(PlayerprefManager.GetValue("HeroArmorIdx"));
		
		int iItemTextureIdx = 0;
		
		//제작 진행중 Kit라고 되어 있는 건에 대한 예외 처리 normal 형식과 같은 형식으로 
		if(szType.Equals("Kit") || szType.Equals(string.Empty))
		{
			szType = "normal";
		}
		
		if (szType.Equals("normal"))
		{
			nEquippedWeaponIdx	= int.Parse(PlayerprefManager.GetValue("HeroWeaponNorIdx"));
		}
		if (szType.Equals("Fire"))
		{
			nEquippedWeaponIdx	= int.Parse(PlayerprefManager.GetValue("HeroWeaponFireIdx"));
		}
		if (szType.Equals("Ice"))
		{
			nEquippedWeaponIdx	= int.Parse(PlayerprefManager.GetValue("HeroWeaponIceIdx"));
		}
		
		// The attack type returned for the weapon picks both the base attack column and the symbol
		// frame.
		iItemTextureIdx = PlayerprefManager.GetItemAtkType(nEquippedWeaponIdx);

		iWeaponAtk	= PlayerprefManager.GetItemAtk(nEquippedWeaponIdx);
		iArmorDef	= PlayerprefManager.GetItemDef(nEquippedArmorIdx);
		
		iCurHeroLv	= int.Parse(PlayerprefManager.GetValue("HeroLevel"));
		
		iCurAtk   = GameData.g_xCharacterInfo[0].iAtk[iItemTextureIdx] + iWeaponAtk 
					+ PlayerprefManager.GetSkillValue(PlayerprefManager.SkillName[skillAtk]);
		iCurDef   = GameData.g_xCharacterInfo[0].iDef + iArmorDef 
					+ PlayerprefManager.GetSkillValue(PlayerprefManager.SkillName[skillDef]);
		iCurHp    = GameData.g_xCharacterInfo[0].iHp 
					+ PlayerprefManager.GetSkillValue(PlayerprefManager.SkillName[skillHpMax]);
		
		ShopInvenCurAtk.numberValue = iCurAtk;
		ShopInvenCurDef.numberValue = iCurDef; 
		ShopInvenCurHp.numberValue = iCurHp;
		ShopInvenLevel.numberValue = iCurHeroLv;
		
		ShopInvenTexAtkSimbol.SetFrame(iItemTextureIdx);
		
		ShopInvenCurAtk.Start();
		ShopInvenCurDef.Start();
		ShopInvenCurHp.Start();
		ShopInvenLevel.Start();
		
		// SetShopInvenInfo(int) compares candidate items against these stored values, so this
		// method must run first.
		PlayerprefManager.curHeroAtk = iCurAtk;
		PlayerprefManager.curHeroDef = iCurDef;
		
		ShopInvenTexHp.text = iCurHp.ToString();
				
	}
	
	
	/// <summary>
	/// Clears the comparison panel when bInit is true; a false argument does nothing. The hunting
	/// tab hides its value fields instead of zeroing them.
	/// </summary>
	private void SetShopInvenInfo(bool bInit)
	{
		if(bInit)
		{
			ShopInvenCurChoiceSimbol.gameObject.SetActiveRecursively(false);
			if(m_iSubMode == siWeapon)
			{
				ShopInvenCurChoiceType.SetFrame(0);	
			}
			if(m_iSubMode == siArmor)
			{
				ShopInvenCurChoiceType.SetFrame(1);	
			}
			ShopInvenUpDownArrow.gameObject.SetActiveRecursively(false);
			
			if(m_iSubMode == siHunting)
			{
				ShopInvenCurChoiceType.gameObject.SetActiveRecursively(false);
				ShopInvenCurChoiceValue.gameObject.SetActiveRecursively(false);
				ShopInvenCurItemValue.gameObject.SetActiveRecursively(false);
			}
			else
			{
				ShopInvenCurItemValue.numberValue = 0; 
				ShopInvenCurItemValue.Start();
				
				ShopInvenCurChoiceValue.numberValue = 0;
				ShopInvenCurChoiceValue.Start();
			}
			
			ShopInvenItemName.text = string.Empty;
			ShopInvenItemCount.text = string.Empty;
			g_ObjRequireLv.text    = string.Empty;
			
		}//if(bInit)
	}
	/**
	 * 현재 선택한 Block의 정보를 상단 비교창에 표시 비교해준다 아이템, 방패
	 **/
	private void SetShopInvenInfo(int Code)
	{
		// Fills the comparison panel for the item with this code. The search runs to the end of
		// g_xItemList, so the last entry with a matching code wins; an unknown code leaves the
		// name and kind empty, and no kind branch runs. The stored count for the code must parse
		// as an integer.
		int iCycle = 0;
		string szKind = string.Empty;
		string szName = string.Empty;
		string szKindType = string.Empty;
		int iAtkKind = 0;
		
		int iCurAtk ;
		int iCurDef ;
		
		int	iSellGold = 0;
		int iItemCount = 0;
		int iRequireLv = 0;
		int iGab = 0;
		
		int curHeroAtk = PlayerprefManager.curHeroAtk;
		int curHeroDef = PlayerprefManager.curHeroDef;
		
		for(iCycle = 0; iCycle < GameData.g_xItemList.Length; iCycle++)
		{
			if(GameData.g_xItemList[iCycle].iCode == Code)
			{
				Debug.Log(szName);
				szKind = GameData.g_xItemList[iCycle].szKind;
				szName = GameData.g_xItemList[iCycle].szFixedItemName;
				szKindType = GameData.g_xItemList[iCycle].szDetailType;
				iSellGold = GameData.g_xItemList[iCycle].iSellGold;
				iRequireLv = GameData.g_xItemList[iCycle].iRequiresLv;
			}
		}
		
		ShopInvenItemName.text = szName;
		g_ObjRequireLv.text    = GameData.g_xMessage[71].szMain + " " + iRequireLv.ToString();
		
		iItemCount = int.Parse(PlayerprefManager.GetValue("ItemCount"+Code.ToString()));
		ShopInvenItemCount.text = iItemCount.ToString();
		
		if(m_iCurMode == modeInven)
		{
			// In inventory mode the money field shows the full sell value. Example: a sell price
			// of 50 with 3 owned shows 150.
			g_ObjMoneyNum.numberValue = iSellGold * iItemCount;
			g_ObjMoneyNum.Start();
		}
		
		// The detail type maps to an attack column; a type that is not normal, Ice or Fire stays
		// at 0, the fire column.
		if (szKindType.Equals("normal"))
		{
			iAtkKind = atkKindPhysical;
		}
		if (szKindType.Equals("Ice"))
		{
			iAtkKind = atkKindIce;
		}
		if (szKindType.Equals("Fire"))
		{
			iAtkKind = atkKindFire;
		}	
		
		 // Stats the hero would have with this item, built the same way as in SetCurHeroInfo but
		 // with this item's attack and defense.
		 iCurAtk = GameData.g_xCharacterInfo[0].iAtk[iAtkKind]
									+ PlayerprefManager.GetItemAtk(Code) + PlayerprefManager.GetSkillValue(PlayerprefManager.SkillName[skillAtk]);//스킬에 의한 증가치
		 iCurDef = GameData.g_xCharacterInfo[0].iDef 
									+ PlayerprefManager.GetItemDef(Code) + PlayerprefManager.GetSkillValue(PlayerprefManager.SkillName[skillDef]);	//스킬에 의한 증가치
		
		if(szKind.Equals("weapon"))
		{
			// Previews the weapon on the hero model; -1 leaves the armor as it is.
			SetCurEquippedItem(PlayerprefManager.GetItemTexIndex(0, szName.Split("+".ToCharArray())[0]), -1);
			ShopInvenCurChoiceType.SetFrame(0);
			
			// Gap is current minus candidate. Example: current 17 and candidate 20 give -3, so the
			// panel shows 3 with arrow frame 0; a positive gap uses frame 1, and zero hides the
			// arrow.
			iGab = curHeroAtk - iCurAtk;
			
			ShopInvenCurItemValue.numberValue = iCurAtk;
			ShopInvenCurItemValue.Start();
			
			ShopInvenCurChoiceValue.numberValue = Mathf.Abs(iGab);
			ShopInvenCurChoiceValue.Start();
			
			ShopInvenCurChoiceSimbol.gameObject.SetActiveRecursively(true);
			ShopInvenCurChoiceSimbol.SetFrame(iAtkKind);
			
			if(iGab == 0)
			{
				ShopInvenUpDownArrow.gameObject.SetActiveRecursively(false);
			}
			else
			{
				ShopInvenUpDownArrow.gameObject.SetActiveRecursively(true);
			}
			
			if(iGab > 0)
			{
				ShopInvenUpDownArrow.SetFrame(1);
			}
			
			if(iGab < 0)
			{
				ShopInvenUpDownArrow.SetFrame(0);
			}
		}
		if(szKind.Equals("cloth"))
		{
			// Armor preview: -1 leaves the weapon as it is, and the element symbol is hidden
			// because armor has no attack type.
			SetCurEquippedItem(-1, PlayerprefManager.GetItemTexIndex(1, szName.Split("+".ToCharArray())[0]));
			ShopInvenCurChoiceType.SetFrame(1);
			
			iGab = curHeroDef - iCurDef;
			
			ShopInvenCurItemValue.numberValue = iCurDef;
			ShopInvenCurItemValue.Start();
			ShopInvenCurChoiceValue.numberValue = Mathf.Abs(iGab);
			ShopInvenCurChoiceValue.Start();
			
			ShopInvenCurChoiceSimbol.gameObject.SetActiveRecursively(false);
			
			if(iGab == 0)
			{
				ShopInvenUpDownArrow.gameObject.SetActiveRecursively(false);
			}
			else
			{
				ShopInvenUpDownArrow.gameObject.SetActiveRecursively(true);
			}
			
			if(iGab > 0)
			{
				ShopInvenUpDownArrow.SetFrame(1);
			}
			
			if(iGab < 0)
			{
				ShopInvenUpDownArrow.SetFrame(0);
			}
		}
		if(szKind.Equals("Hunting"))
		{
			ShopInvenCurChoiceSimbol.gameObject.SetActiveRecursively(false);
		}	
	}
	/**
	 * 상점의 아이템 블럭에 대한 클릭 발생시 처리하는 이벤트 핸들러
	 * */
	private void OnItemClick(AuiButton sender)
	{
		// Blocks whose world x is at -300 or less ignore clicks. Selection is deferred to
		// CheckMousePos so that a drag can still cancel it.
		if(sender.transform.position.x > -300.0f)
		{
			StartCoroutine(CheckMousePos(Input.mousePosition, sender));	
		}
	}
	
	//마우스 다운 이벤트에서의 마우스 좌표를 받아서 TouchDelay의 시간 이후에 GameObject가 움직였는지 체크
	private IEnumerator CheckMousePos(Vector3 vPos, AuiButton sender)
	{
		// After TouchDelay seconds the press counts as a tap if the pointer moved less than
		// DownGab pixels, or if the button was released on that frame.
		yield return new WaitForSeconds(TouchDelay);
		
		if(Vector2.Distance(new Vector2(Input.mousePosition.x, Input.mousePosition.y), 
			new Vector2(vPos.x, vPos.y)) < DownGab || Input.GetMouseButtonUp(0))
		{
			CurChoiceBlock(sender);
		}
	}

	private void OnItemClickUp(AuiButton sender)
	{
		
	}
		
	/**
	 * 상점에 대한 버튼 클릭 발생시 처리하는 이벤트 핸들러 
	 * */
	private void OnShopClick(AuiButton sender)
	{
		// Dispatches on the button's name; each branch is a separate if, and only the branch
		// matching the name runs. The equipped indices are read before any branch, and every
		// stored value used must parse as an integer.
		int 		iMinCod 	= 99999;
		int			iSelectedItem	= 1000;
		int			iCycle			= 0;
		bool		isFind			= false;
		
		ItemBlock scItemBlock = null;

		int nEquippedWeapon		= int.Parse(PlayerprefManager.GetValue("HeroWeaponNorIdx"));
		int nEquippedArmor  	= int.Parse(PlayerprefManager.GetValue("HeroArmorIdx"));
		int	nEquippedWeaponIdx	= int.Parse(PlayerprefManager.GetValue("HeroWeaponNorIdx"));
		int	n2EquippedWeaponIdx	= int.Parse(PlayerprefManager.GetValue("HeroWeaponFireIdx"));
		int	n3EquippedWeaponIdx	= int.Parse(PlayerprefManager.GetValue("HeroWeaponIceIdx"));
		
		//보석상점 버튼 클릭시 혀재 Popup를 off후 보석상점 UI open
		if(sender.name.Equals("ShopBtGemShop"))
		{
			g_ObjPopup.gameObject.SetActiveRecursively(false);
			g_ObjGemShop.gameObject.SetActiveRecursively(true);
		}
		
		//장비창, 노말무기창을 클릭한 경우
		if(sender.name.Equals("_BtTabInvenWeaponNor"))
		{
			// Each inventory tab clears the selection, switches the list and previews the equipped
			// gear. It then shows the comparison for the weapon of that element.
			nEquippedWeapon	= int.Parse(PlayerprefManager.GetValue("HeroWeaponNorIdx"));
			
			if(g_scCurChoiceBlock != null) { g_scCurChoiceBlock.SetBG(0); } 
			
			g_scCurChoiceBlock = null;
			
			SetShopInvenMode(siInvenNor);
			SetCurEquippedItem(PlayerprefManager.GetItemTexIndex(nEquippedWeapon),
			                   PlayerprefManager.GetItemTexIndex(nEquippedArmor));
			SetShopInvenInfo(nEquippedWeapon);			
		}
		
		//장비창, 불무기창을 클릭한 경우
		if(sender.name.Equals("_BtTabInvenWeaponFire"))
		{
			nEquippedWeapon	= int.Parse(PlayerprefManager.GetValue("HeroWeaponFireIdx"));
			
			if(g_scCurChoiceBlock != null) { g_scCurChoiceBlock.SetBG(0); } 
			
			g_scCurChoiceBlock = null;
			
			SetShopInvenMode(siInvenFire);
			SetCurEquippedItem(PlayerprefManager.GetItemTexIndex(nEquippedWeapon),
			                   PlayerprefManager.GetItemTexIndex(nEquippedArmor));	
			SetShopInvenInfo(nEquippedWeapon);		
		}

		//장비창, 얼음무기창을 클릭한 경우
		if(sender.name.Equals("_BtTabInvenWeaponIce"))
		{
			nEquippedWeapon	= int.Parse(PlayerprefManager.GetValue("HeroWeaponIceIdx"));
			
			if(g_scCurChoiceBlock != null) { g_scCurChoiceBlock.SetBG(0); } 
			
			g_scCurChoiceBlock = null;
			
			SetShopInvenMode(siInvenIce);
			SetCurEquippedItem(PlayerprefManager.GetItemTexIndex(nEquippedWeapon),
			                   PlayerprefManager.GetItemTexIndex(nEquippedArmor));
			SetShopInvenInfo(nEquippedWeapon);			
		}				
		
		//장비창, 갑옷 탭을 클릭한 경우
		if(sender.name.Equals("_BtTabInvenArmor"))
		{
			if(g_scCurChoiceBlock != null) { g_scCurChoiceBlock.SetBG(0); } 
			
			g_scCurChoiceBlock = null;
			// Sets the frame before SetShopInvenMode, which sets it again from the tab value.
			g_ObjShopTopBtSp.SetFrame(1);
			
			SetShopInvenMode(siInvenArmor);
			SetCurEquippedItem(PlayerprefManager.GetItemTexIndex(nEquippedWeapon),
			                   PlayerprefManager.GetItemTexIndex(nEquippedArmor));
			SetShopInvenInfo(nEquippedArmor);
		}
		
		//상점의 무기 탭 클릭시 처리
		if(sender.name.Equals("_BtTabShopWeapon"))
		{
			if(g_scCurChoiceBlock != null) { g_scCurChoiceBlock.SetBG(0); }
			
			g_scCurChoiceBlock = null;
			
			g_ObjShopTopBtSp.SetFrame(0);
			
			SetCurEquippedItem(PlayerprefManager.GetItemTexIndex(nEquippedWeapon),
			                   PlayerprefManager.GetItemTexIndex(nEquippedArmor));
			
			// Shop tabs pick their first item through SetChoiceFirstItem, which does nothing
			// outside shop mode.
			SetShopInvenMode(siWeapon);	
			SetChoiceFirstItem(siWeapon);	
		}
		
		//상점의 방어구역 탭 클릭시 처리
		if(sender.name.Equals("_BtTabShopArmor"))
		{
			if(g_scCurChoiceBlock != null) { g_scCurChoiceBlock.SetBG(0); }
			
			g_scCurChoiceBlock = null;
			g_ObjShopTopBtSp.SetFrame(1);
			
			SetShopInvenMode(siArmor);			
			SetCurEquippedItem(PlayerprefManager.GetItemTexIndex(nEquippedWeapon),
			                   PlayerprefManager.GetItemTexIndex(nEquippedArmor));
			SetChoiceFirstItem(siArmor);
		}
		
		if(sender.name.Equals("_BtTabInvenItem"))
		{
			g_ObjMoneyNum.numberValue = 0;
			g_ObjMoneyNum.Start();
			g_ObjShopTopBtSp.SetFrame(2);
			
			SetShopInvenMode(siInvenItem);
			SetShopInvenInfo(true);
			SetCurEquippedItem(PlayerprefManager.GetItemTexIndex(nEquippedWeapon),
			                   PlayerprefManager.GetItemTexIndex(nEquippedArmor));
			
			// Picks the active hunting item with the lowest code; isFind keeps an empty tab from
			// indexing the array.
			for(iCycle = 0; iCycle < g_ObjHuntingListArray.Length; iCycle++)
			{
				if(!g_ObjHuntingListArray[iCycle].gameObject.active)
				{
					continue;
				}
				
				scItemBlock = g_ObjHuntingListArray[iCycle].GetComponent<ItemBlock>();
				
				if(scItemBlock.Code < iMinCod)
				{
					iMinCod = scItemBlock.Code;
					iSelectedItem = iCycle;
					isFind = true;
				}
			}
			if(isFind)
			{
				scItemBlock = g_ObjHuntingListArray[iSelectedItem].GetComponent<ItemBlock>();
				scItemBlock.SetBG(1);
				SetShopInvenInfo(scItemBlock.Code);
				CurChoiceBlock(scItemBlock.GetAuiBt());
			}
		}
		
		if(sender.name.Equals("BtItemBuy"))
		{
			if(g_scCurChoiceBlock != null)
			{
				// Buying needs the required level and a stored count of exactly "0", so each item
				// can be owned once. Renaming the popup to ItemBuy routes its Yes button to the
				// purchase branch.
				if(g_scCurChoiceBlock.iRequireLv > int.Parse(PlayerprefManager.GetValue("HeroLevel")))
				{
					ShowPopup(true, Msg.needmoreLvForBuy, 2, 0);
					return;
				}
				
				if(!PlayerprefManager.GetValue("ItemCount" + g_scCurChoiceBlock.Code.ToString()).Equals("0"))
				{
					ShowPopup(true, Msg.inInvenItem, 2, 0);
					return;
				}
				
				g_ObjPopup.name = "ItemBuy";
				// An item with no gold cost is priced in gems.
				if(g_scCurChoiceBlock.iCostGold == 0)
				{
					ShowPopup(true, Msg.shopBuy, 1, g_scCurChoiceBlock.iCostGem);
				}
				else
				{
					ShowPopup(true, Msg.shopBuy, 0 , g_scCurChoiceBlock.iCostGold);
				}
			}
		}
		
		if(sender.name.Equals("BtItemEquip"))
		{
			if(g_scCurChoiceBlock == null)
			{
				return;
			}
			int nItemCode = g_scCurChoiceBlock.Code;
			
			//장착 레벨이 넘는 경우 처리
			if(g_scCurChoiceBlock.iRequireLv > 
				int.Parse(PlayerprefManager.GetValue("HeroLevel")))
			{
				ShowPopup(true, Msg.needmoreLv, 2, 0);
				return;
			}
			
			//무기의 경우 
			//착용에 대한 처리
			if(m_iSubMode == siWeapon
				|| m_iSubMode == siInvenNor
				|| m_iSubMode == siInvenFire
				|| m_iSubMode == siInvenIce
			  )
			{
				// Equipping from any weapon tab updates HeroWeaponIdx; the inventory element tabs
				// also update their own element's slot.
				PlayerprefManager.SetValue("HeroWeaponIdx",nItemCode.ToString());
				
				if(m_iSubMode == siInvenNor)
				{
					PlayerprefManager.SetValue("HeroWeaponNorIdx",nItemCode.ToString());
				}
				
				if(m_iSubMode == siInvenFire)
				{
					PlayerprefManager.SetValue("HeroWeaponFireIdx",nItemCode.ToString());
				}
				
				if(m_iSubMode == siInvenIce)
				{
					PlayerprefManager.SetValue("HeroWeaponIceIdx",nItemCode.ToString());
				}
				
				// Re-marks the equipped block and refreshes the hero stats after the change.
				ResetEquippedItemBlock(siWeapon);
			}
			
			//갑옷의 경우 
			if(m_iSubMode == siArmor
				|| m_iSubMode == siInvenArmor)
			{
				PlayerprefManager.SetValue("HeroArmorIdx",nItemCode.ToString());
				//방어구 아이템의 경우 
				ResetEquippedItemBlock(siArmor);
			}
		}
		
		if(sender.name.Equals("BtItemSell"))
		{
			// An item held in any equipped slot cannot be sold. Otherwise the offer is the sell
			// price times the owned count, paid in gold.
			if(g_scCurChoiceBlock != null && (g_scCurChoiceBlock.Code == nEquippedWeaponIdx || g_scCurChoiceBlock.Code == n2EquippedWeaponIdx 
				|| g_scCurChoiceBlock.Code == n3EquippedWeaponIdx || g_scCurChoiceBlock.Code == nEquippedArmor))
			{
				ShowPopup(true, Msg.shopEquippedSell, 2, 0);
				return;
			}
			if(g_scCurChoiceBlock != null)
			{
				g_ObjPopup.name = "ItemSell";
				int iCurItemCount = 
					int.Parse(PlayerprefManager.GetValue("ItemCount"+g_scCurChoiceBlock.Code.ToString()));
				ShowPopup(true, Msg.shopSell, 0, g_scCurChoiceBlock.iSellGold * iCurItemCount);
			}
		}
	}
	
	/// <summary>
	/// Switches on m_iCurMode: it hides the button of the current mode and puts the other three at
	/// x 0, 160 and 320. The scroll thumb is shown only in shop and inventory modes.
	/// </summary>
	private void SetBtPosX(int mode)
	{
		int iCycle;
		
		Vector3 vPos0 = new Vector3(0, 262, -330);
		Vector3 vPos1 = new Vector3(160, 262, -330);
		Vector3 vPos2 = new Vector3(320, 262, -330);
		
		switch(m_iCurMode)
		{
			case modeStage:
			{
				for(iCycle = 0; iCycle < g_ObjBtClick.Length; iCycle++)
				{
					g_ObjBtClick[iCycle].gameObject.SetActiveRecursively(iCycle==mainBtMap?false:true);	
				}
				g_ObjBtClick[mainBtUnit].transform.position = vPos0;
				g_ObjBtClick[mainBtEquip].transform.position = vPos1;
				g_ObjBtClick[mainBtShop].transform.position = vPos2;
				
				g_ObjScroll.gameObject.SetActiveRecursively(false);
				break;
			}
			case modeUpgrade:
			{
				for(iCycle = 0; iCycle < g_ObjBtClick.Length; iCycle++)
				{
					g_ObjBtClick[iCycle].gameObject.SetActiveRecursively(iCycle==mainBtUnit?false:true);	
				}
				g_ObjBtClick[mainBtMap].transform.position = vPos0;
				g_ObjBtClick[mainBtEquip].transform.position= vPos1;
				g_ObjBtClick[mainBtShop].transform.position  = vPos2;
				
				g_ObjScroll.gameObject.SetActiveRecursively(false);
				break;
			}
			case modeShop:
			{
				for(iCycle = 0; iCycle < g_ObjBtClick.Length; iCycle++)
				{
					g_ObjBtClick[iCycle].gameObject.SetActiveRecursively(iCycle==mainBtShop?false:true);	
				}
				g_ObjBtClick[mainBtMap].transform.position = vPos0;
				g_ObjBtClick[mainBtUnit].transform.position= vPos1;
				g_ObjBtClick[mainBtEquip].transform.position = vPos2;
				
				g_ObjScroll.gameObject.SetActiveRecursively(true);
				break;
			}
			case modeInven:
			{
				for(iCycle = 0; iCycle < g_ObjBtClick.Length; iCycle++)
				{
					g_ObjBtClick[iCycle].gameObject.SetActiveRecursively(iCycle==mainBtEquip?false:true);	
				}
				g_ObjBtClick[mainBtMap].transform.position = vPos0;
				g_ObjBtClick[mainBtUnit].transform.position= vPos1;
				g_ObjBtClick[mainBtShop].transform.position = vPos2;

				g_ObjScroll.gameObject.SetActiveRecursively(true);
				break;
			}	
		}
	}
	
	/// <summary>
	/// Yielding a plain value resumes the coroutine on the next frame. The background therefore
	/// sits at z = -50 for one frame after the chapter map opens, and then moves to z = 900.
	/// </summary>
	private IEnumerator ResetPosBG()
	{
		yield return 2;
		
		g_ObjChapterBG.transform.position = new Vector3(0, 0, 900);
	}
	
	/// <summary>
	/// Shop mode shows buttons 0 and 1 and hides button 2 and the inventory tabs. Any other mode
	/// shows the inventory tabs and hides the first three.
	/// </summary>
	private void TabShopInvenBtVisible()
	{
		if(m_iCurMode == modeShop)
		{
			g_ObjShopClick[0].gameObject.SetActiveRecursively(true);
			g_ObjShopClick[1].gameObject.SetActiveRecursively(true);
			g_ObjShopClick[2].gameObject.SetActiveRecursively(false);
			
			g_ObjShopClick[siInvenNor].gameObject.SetActiveRecursively(false);
			g_ObjShopClick[siInvenFire].gameObject.SetActiveRecursively(false);
			g_ObjShopClick[siInvenIce].gameObject.SetActiveRecursively(false);
			g_ObjShopClick[siInvenArmor].gameObject.SetActiveRecursively(false);
			g_ObjShopClick[siInvenItem].gameObject.SetActiveRecursively(false);
		}
		else
		{
			g_ObjShopClick[0].gameObject.SetActiveRecursively(false);
			g_ObjShopClick[1].gameObject.SetActiveRecursively(false);
			g_ObjShopClick[2].gameObject.SetActiveRecursively(false);
			
			g_ObjShopClick[siInvenNor].gameObject.SetActiveRecursively(true);
			g_ObjShopClick[siInvenFire].gameObject.SetActiveRecursively(true);
			g_ObjShopClick[siInvenIce].gameObject.SetActiveRecursively(true);
			g_ObjShopClick[siInvenArmor].gameObject.SetActiveRecursively(true);
			g_ObjShopClick[siInvenItem].gameObject.SetActiveRecursively(true);
		}
	}
	
	/// <summary>
	/// Returns the zero-based index of the highest chapter whose first-stage clear flag is "1".
	/// Example: Clear3_1 set and Clear4_1 not set returns 2, which SetCurMode turns into a list x
	/// of -1920.
	/// </summary>
	private int CheckClearChapter()
	{
		int iCurrentChapter = 1;
		
		if(PlayerprefManager.GetValue("Clear4_1").Equals("1"))
		{
			iCurrentChapter = 4;
		}
		else if(PlayerprefManager.GetValue("Clear3_1").Equals("1"))
		{
			iCurrentChapter = 3;
		}
		else if(PlayerprefManager.GetValue("Clear2_1").Equals("1"))
		{
			iCurrentChapter = 2;
		}
		else
		{
			iCurrentChapter = 1;
		}
		
		return iCurrentChapter-1; 
	}
	
	/// <summary>
	/// Enters a mode. HeroWeaponIdx and HeroArmorIdx are parsed before the switch, so both must
	/// hold integers. Every branch ends by restarting the number sprites under the upgrade root.
	/// </summary>
	private void SetCurMode(int mode)
	{
		int iCycle;
		
		
		int hHeroWeaponIdx = int.Parse(PlayerprefManager.GetValue("HeroWeaponIdx"));
		int hHeroArmorIdx  = int.Parse(PlayerprefManager.GetValue("HeroArmorIdx"));
		
		
		m_iCurMode = mode;
			
		switch(m_iCurMode)
		{
			case modeStage:
			{	
				SetHeroXp(false);
				
				PlayerprefManager.scSp.SoundPlayerPlay(ConstList.SL_bgm_map
				    , PlayerPrefs.GetFloat("MusicVolume",0.8f), true); 
				
				SetBtPosX(m_iCurMode);
				
				//전체 활성화
				g_ObjChapterListParent.gameObject.SetActiveRecursively(true);
				g_ObjChapterListParent.transform.position = 
										new Vector3(-960 * CheckClearChapter(), 0, 0);
				g_ObjChapterSub.gameObject.SetActiveRecursively(true);
				g_ObjChapterBG.gameObject.SetActiveRecursively(true);
				g_ObjChapterBG.transform.position = new Vector3(0, 0, -50);
				// NumStart redraws the stage numbers one frame later.
				StartCoroutine(ResetPosBG());
				
				//캐릭터 업그레이드 비활성화
				g_ObjUpgradeParent.gameObject.SetActiveRecursively(false);
				
				for(iCycle = 0; iCycle < g_ObjChar.Length; iCycle++)
				{
					g_ObjChar[iCycle].gameObject.SetActiveRecursively(false);
				}
				iCycle = 0;
				for(iCycle = 0; iCycle < g_ObjBtUpdateClick.Length; iCycle++)
				{
					g_ObjBtUpdateClick[iCycle].gameObject.SetActiveRecursively(false);
				}
				
				g_ObjShopInvenParent.gameObject.SetActiveRecursively(false);
				
				StartCoroutine(NumStart());
				break;
			}
			case modeUpgrade:
			{
				SetHeroXp(false);
				
				PlayerprefManager.scSp.SoundPlayerPlay(ConstList.SL_bgm_inven
				    , PlayerPrefs.GetFloat("MusicVolume",0.8f), true); 
				
				SetBtPosX(m_iCurMode);
				
				//Stage Mode 초기화
				g_ObjChapterListParent.gameObject.SetActiveRecursively(false);
				g_ObjChapterSub.gameObject.SetActiveRecursively(false);
				g_ObjChapterBG.gameObject.SetActiveRecursively(false);
				
				//캐릭터 업그레이드 활성화
				g_ObjUpgradeParent.gameObject.SetActiveRecursively(true);
				
				for(iCycle = 0; iCycle < g_ObjChar.Length; iCycle++)
				{
					g_ObjChar[iCycle].gameObject.SetActiveRecursively(true);
				}
				
				
				// Applies each unit's gear tier to its model. SelectUpdateCharacter runs first
				// because SetEquippedIndex reads m_iCurSelectCharacter; the loop ends with the
				// book unit selected.
				for( iCycle = chaSword; iCycle <= chaBook; iCycle++ )
				{
					SelectUpdateCharacter(iCycle);
					SetEquippedIndex(GetSelectCharacterLevel(m_iCurSelectCharacter));
				
					SetCurEquippedItem(g_ObjChar[m_iCurSelectCharacter-1].transform, 
					                   m_iCurSelectCharacter-1,
					                   0);
				}
				
				SetStatusUpdateAni();
				
				iCycle = 0;
				for(iCycle = 0; iCycle < g_ObjBtUpdateClick.Length; iCycle++)
				{
					g_ObjBtUpdateClick[iCycle].gameObject.SetActiveRecursively(true);
				}
				
				// These scales are assigned from other objects, so entering the mode again does
				// not shrink them further.
				UnitCurAtk.transform.localScale = UnitUpdateAtk.transform.localScale * 0.8f;
				UnitCurDef.transform.localScale = UnitUpdateDef.transform.localScale * 0.8f;
				UnitCurHp.transform.localScale  = UnitUpdateHp.transform.localScale  * 0.8f;
				
				g_ObjShopInvenParent.gameObject.SetActiveRecursively(false);
				// Simulates a click on the first upgrade button, so the screen opens with that
				// button's unit selected.
				OnUpdateClick(g_ObjBtUpdateClick[0].GetComponent<AuiButton>());
				break;
			}
			case modeShop:
			{
				ShopInvenTitle.SetFrame(0);
				SetHeroXp(true);
				
				PlayerprefManager.scSp.SoundPlayerPlay(ConstList.SL_bgm_inven
				    , PlayerPrefs.GetFloat("MusicVolume",0.8f), true); 
				SetBtPosX(m_iCurMode);
				
				g_ObjShopInvenParent.gameObject.SetActiveRecursively(true);
				
				//Stage Mode 초기화
				g_ObjChapterListParent.gameObject.SetActiveRecursively(false);
				g_ObjChapterSub.gameObject.SetActiveRecursively(false);
				g_ObjChapterBG.gameObject.SetActiveRecursively(false);
				
				//캐릭터 업그레이드 비활성화
				g_ObjUpgradeParent.gameObject.SetActiveRecursively(false);
				
				for(iCycle = 0; iCycle < g_ObjChar.Length; iCycle++)
				{
					g_ObjChar[iCycle].gameObject.SetActiveRecursively(false);
				}
				iCycle = 0;
				for(iCycle = 0; iCycle < g_ObjBtUpdateClick.Length; iCycle++)
				{
					g_ObjBtUpdateClick[iCycle].gameObject.SetActiveRecursively(false);
				}
				
				// Selects the weapon list and then simulates a click on shop button 0, which runs
				// that button's name branch in OnShopClick.
				SetShopInvenMode(siWeapon);
				
				OnShopClick(g_ObjShopClick[0].GetComponent<AuiButton>()); //weapon button
				
				g_ObjMoneyBG.visible = false;
				g_ObjMoneyNum.visible = false;
				
				g_ObjShopClick[btBuy].gameObject.SetActiveRecursively(true);
				g_ObjShopClick[btEquip].gameObject.SetActiveRecursively(false);
				g_ObjShopClick[btSell].gameObject.SetActiveRecursively(false);
				g_ObjShopClick[btHunting].gameObject.SetActiveRecursively(false);
				
				TabShopInvenBtVisible();
				
				g_ObjShopClick[siBtGemShop].GetComponent<AuiButton>().visible = true;
				break;
			}
			case modeInven:
			{
				ShopInvenTitle.SetFrame(1);
				SetHeroXp(true);

				PlayerprefManager.scSp.SoundPlayerPlay(ConstList.SL_bgm_inven
				    , PlayerPrefs.GetFloat("MusicVolume",0.8f), true); 

				SetBtPosX(m_iCurMode);
				
				g_ObjBtClick[btHunting].gameObject.SetActiveRecursively(true);
				
				g_ObjShopInvenParent.gameObject.SetActiveRecursively(true);
				
				//Stage Mode 초기화
				g_ObjChapterListParent.gameObject.SetActiveRecursively(false);
				g_ObjChapterSub.gameObject.SetActiveRecursively(false);
				g_ObjChapterBG.gameObject.SetActiveRecursively(false);
				
				//캐릭터 업그레이드 비활성화
				g_ObjUpgradeParent.gameObject.SetActiveRecursively(false);
				
				for(iCycle = 0; iCycle < g_ObjChar.Length; iCycle++)
				{
					g_ObjChar[iCycle].gameObject.SetActiveRecursively(false);
				}
				iCycle = 0;
				for(iCycle = 0; iCycle < g_ObjBtUpdateClick.Length; iCycle++)
				{
					g_ObjBtUpdateClick[iCycle].gameObject.SetActiveRecursively(false);
				}
				
				// Fills the comparison panel for the equipped weapon and then the equipped armor;
				// the later call decides what stays visible.
				SetShopInvenInfo(hHeroWeaponIdx);
				SetShopInvenInfo(hHeroArmorIdx);
				
				g_ObjMoneyBG.visible = true;
				g_ObjMoneyNum.visible = true;
				
				g_ObjMoneyNum.numberValue = 0;
				g_ObjMoneyNum.Start();
				
				ResetEquippedItemBlock(siWeapon);
				ResetEquippedItemBlock(siArmor);
				// Opens on the normal-weapon inventory tab.
				OnShopClick(g_ObjShopClick[siInvenNor].GetComponent<AuiButton>());
				
				g_ObjShopClick[btBuy].gameObject.SetActiveRecursively(false);
				g_ObjShopClick[btEquip].gameObject.SetActiveRecursively(true);
				g_ObjShopClick[btSell].gameObject.SetActiveRecursively(true);
				g_ObjShopClick[btHunting].gameObject.SetActiveRecursively(true);

				TabShopInvenBtVisible();

				g_ObjShopClick[siBtGemShop].GetComponent<AuiButton>().visible = false;
				break;
			}
		}
		
		AuiSpriteNumber[] scNum;
		// Restarting every number sprite under the upgrade root makes them draw their new values.
		scNum = g_ObjUpgradeParent.transform.GetComponentsInChildren<AuiSpriteNumber>();
		iCycle = 0;
		for(iCycle = 0; iCycle < scNum.Length; iCycle++)
		{
			scNum[iCycle].Start();
		}
	}
	
	
	/// <summary>
	/// Makes a tab's list the current one. The old list root goes back to z = -1000 before
	/// g_ObjItemListParent is reassigned. All lists are then deactivated recursively and only the
	/// new root is reactivated, so SetItemPos alone decides which blocks show.
	/// </summary>
	private void SetShopInvenMode(int iSubMode)
	{
		Vector3 vHide = new Vector3(0, 0, -1000);
		
		// m_iSubMode must be set before SetItemPos and ResetEquippedItemBlock, because both read
		// it to choose the element filter.
		m_iSubMode = iSubMode;
		g_ObjShopTopBtSp.SetFrame(iSubMode);
		switch(iSubMode)
		{
			case siWeapon:
			case siInvenNor:
			case siInvenFire:
			case siInvenIce:
			{
				g_ObjWeaponList.transform.position = vHide;
				g_ObjItemListParent.transform.position = new Vector3(0, 0, -1000);
				g_ObjItemListParent = g_ObjWeaponList;
				g_ObjWeaponList.gameObject.SetActiveRecursively(false);
				g_ObjArmorList.gameObject.SetActiveRecursively(false);
				g_ObjHuntingList.gameObject.SetActiveRecursively(false);
				g_ObjWeaponList.gameObject.active = true;
			
				SetItemPos(siWeapon);
				ResetEquippedItemBlock(siWeapon);
				// The equip button shows only in inventory mode.
				g_ObjShopClick[btEquip].gameObject.SetActiveRecursively( m_iCurMode == modeInven ? true : false);
				break;
			}
			case siArmor:
			case siInvenArmor:
			{
				g_ObjArmorList.transform.position = vHide;
				g_ObjItemListParent.transform.position = vHide;
				g_ObjItemListParent = g_ObjArmorList;
				g_ObjWeaponList.gameObject.SetActiveRecursively(false);
				g_ObjArmorList.gameObject.SetActiveRecursively(false);
				g_ObjHuntingList.gameObject.SetActiveRecursively(false); 
				g_ObjArmorList.gameObject.active = true;
			
				SetItemPos(siArmor);
				ResetEquippedItemBlock(siArmor);
				g_ObjShopClick[btEquip].gameObject.SetActiveRecursively(m_iCurMode == modeInven ? true:false);
				break;
			}
			case siHunting:
			case siInvenItem:
			{
				g_ObjHuntingList.transform.position = vHide;
				g_ObjItemListParent.transform.position = vHide;
				g_ObjItemListParent = g_ObjHuntingList;
				g_ObjArmorList.gameObject.SetActiveRecursively(false);
				g_ObjWeaponList.gameObject.SetActiveRecursively(false);
				g_ObjHuntingList.gameObject.SetActiveRecursively(false); 
				g_ObjHuntingList.gameObject.active = true;
			
				SetItemPos(siHunting);
				ResetEquippedItemBlock(siHunting);
				g_ObjShopClick[btEquip].gameObject.SetActiveRecursively(false);
				break;
			}
		}
	}
	
	/// <summary>
	/// Marks the equipped block in the weapon or armor list and makes it the selection. The element
	/// comes from m_iSubMode, while the argument only chooses which loop runs. Outside the three
	/// element tabs the type stays empty, so only weapon blocks with an empty detail type can
	/// match.
	/// </summary>
	private void ResetEquippedItemBlock(int iSubMode)
	{
		int iCycle = 0;
		ItemBlock scBlock = null;
		
		int nEquippedWeapon	= int.Parse(PlayerprefManager.GetValue("HeroWeaponIdx"));
		int nEquippedArmor	= int.Parse(PlayerprefManager.GetValue("HeroArmorIdx"));
		string szItemType		= string.Empty; 

		
		if(m_iSubMode == siInvenNor)
		{
			nEquippedWeapon	= int.Parse(PlayerprefManager.GetValue("HeroWeaponNorIdx"));
			szItemType = "normal";
		}
		
		if(m_iSubMode == siInvenFire)
		{
			nEquippedWeapon	= int.Parse(PlayerprefManager.GetValue("HeroWeaponFireIdx"));
			szItemType = "Fire";
		}
		
		if(m_iSubMode == siInvenIce)
		{
			nEquippedWeapon	= int.Parse(PlayerprefManager.GetValue("HeroWeaponIceIdx"));
			szItemType = "Ice";
		}
		
		// Refreshes the hero stats for the tab's element before the blocks are marked.
		SetCurHeroInfo(szItemType);
		
		for(iCycle = 0; iCycle < g_ObjWeaponListArray.Length; iCycle++)
		{
			if(iSubMode != siWeapon) { break; }
			if(!g_ObjWeaponListArray[iCycle].gameObject.active) { continue; }
			scBlock = g_ObjWeaponListArray[iCycle].GetComponent<ItemBlock>();
			
			if(!szItemType.Equals(scBlock.szDetailType))
			{
				continue;
			}

			if(scBlock.Code == nEquippedWeapon)
			{
				scBlock.SetBG(1);
				// Only the equipped block gets CheckVisible(true); every other active block in the
				// list gets false.
				scBlock.CheckVisible(true);
				g_scCurChoiceBlock = scBlock;
				ShopInvenCurEquippedWeapon.SetFrame(PlayerprefManager.GetItemTexIndex(nEquippedWeapon));
				SetCurEquippedItem(PlayerprefManager.GetItemTexIndex(nEquippedWeapon), -1);
			}
			else
			{
				scBlock.SetBG(0);
				scBlock.CheckVisible(false);
			}
		}
		
		// Armor blocks have no element filter, so the one whose code matches HeroArmorIdx is
		// marked.
		for(iCycle = 0; iCycle < g_ObjArmorListArray.Length; iCycle++)
		{
			if(iSubMode != siArmor) { break; }
			if(!g_ObjArmorListArray[iCycle].gameObject.active) { continue; }
			scBlock = g_ObjArmorListArray[iCycle].GetComponent<ItemBlock>();
			if(scBlock.Code == nEquippedArmor)
			{
				scBlock.SetBG(1);
				scBlock.CheckVisible(true);
				g_scCurChoiceBlock = scBlock;
				ShopInvenCurEquippedArmor.SetFrame(PlayerprefManager.GetItemTexIndex(nEquippedArmor));
			}
			else
			{
				scBlock.SetBG(0);
				scBlock.CheckVisible(false);
			}
		}
	}
	
	/// <summary>
	/// Places the blocks that pass ItemBlock.CheckInLv for the current mode and hero level from x =
	/// -150, one every 150 units relative to the list root, and counts them. The +1000 z undoes the
	/// root's hidden depth of -1000.
	/// </summary>
	private void SetItemPos(int iCurSelectList)
	{
		int iCycle;
		int iLv = int.Parse(PlayerprefManager.GetValue("HeroLevel"));
		float fBasePos = -150;
		
		ItemBlock scBlock = null;
		ShopInvenItemCurActiveCount = 0;
		
		string szCurItemType = string.Empty;
		
		if(m_iSubMode == siInvenNor)
		{
			szCurItemType = "normal";
		}
		
		if(m_iSubMode == siInvenFire)
		{
			szCurItemType = "Fire";
		}
		
		if(m_iSubMode == siInvenIce)
		{
			szCurItemType = "Ice";
		}
		
		
		switch(iCurSelectList)
		{
			case siWeapon:
			{
				for(iCycle = 0; iCycle < g_ObjWeaponListArray.Length; iCycle++)
				{
					scBlock = g_ObjWeaponListArray[iCycle].GetComponent<ItemBlock>();
					if(m_iCurMode == modeShop)
					{
						// In shop mode the required type is copied from the block itself, so the
						// type test always passes and only the level check filters.
						szCurItemType = scBlock.szDetailType;
					}
					
					if(scBlock.CheckInLv(m_iCurMode, iLv) && scBlock.szDetailType.Equals(szCurItemType))
					{
						g_ObjWeaponListArray[iCycle].transform.position 
							= g_ObjWeaponList.transform.position + new Vector3(fBasePos, 0, 1000);
						g_ObjWeaponListArray[iCycle].gameObject.SetActiveRecursively(true);
						fBasePos += 150;
						ShopInvenItemCurActiveCount++;
					}
					else
					{
						g_ObjWeaponListArray[iCycle].gameObject.SetActiveRecursively(false);
					}
				}
				break;
			}
			case siArmor:
			{
				for(iCycle = 0; iCycle < g_ObjArmorListArray.Length; iCycle++)
				{
					scBlock = g_ObjArmorListArray[iCycle].GetComponent<ItemBlock>();
					// Armor and hunting lists filter by level only.
					if(scBlock.CheckInLv(m_iCurMode, iLv))
					{
						//level 체크
						g_ObjArmorListArray[iCycle].transform.position 
							= g_ObjArmorList.transform.position + new Vector3(fBasePos, 0, 1000);
						g_ObjArmorListArray[iCycle].gameObject.SetActiveRecursively(true);
						fBasePos += 150;
						
						ShopInvenItemCurActiveCount++;
					}
					else
					//level 체크
					{
						g_ObjArmorListArray[iCycle].gameObject.SetActiveRecursively(false);
					}
				}
				break;
			}
			case siHunting:
			case siInvenItem:
			{
				for(iCycle = 0; iCycle < g_ObjHuntingListArray.Length; iCycle++)
				{
					scBlock = g_ObjHuntingListArray[iCycle].GetComponent<ItemBlock>();
					if(scBlock.CheckInLv(m_iCurMode, iLv))
					{
						g_ObjHuntingListArray[iCycle].transform.position 
							= g_ObjHuntingList.transform.position + new Vector3(fBasePos, 0, 1000);
						g_ObjHuntingListArray[iCycle].gameObject.SetActiveRecursively(true);
						fBasePos += 150;
						
						ShopInvenItemCurActiveCount++;
					}
					else
					{
						g_ObjHuntingListArray[iCycle].gameObject.SetActiveRecursively(false);
					}
				}
				break;
			}
		}
	}
		
	/**
	 * 업그레이드 화면에서의 캐릭터 들의 노출 여부에 따른 배치 상황
	 * */
	private void SetStatusUpdateAni()
	{
		// Buttons 0 and 3 are always moved to z = 150 with their animations stopped. The archer
		// and mage buttons go to z = 150 when owned; when not owned they go to z = -150 and their
		// models are hidden. PopupBtDownYes moves a bought unit's button back to z = 150.
		string bArcher = PlayerprefManager.GetValue("ArcherExist");
		string bWizard = PlayerprefManager.GetValue("MageExist");
		
		g_ObjBtUpdateClick[0].transform.position = MovePosZ(g_ObjBtUpdateClick[0].transform.position, 150f);
		m_aniChar[0].Stop();
		
		g_ObjBtUpdateClick[3].transform.position = MovePosZ(g_ObjBtUpdateClick[3].transform.position, 150f);
		m_aniChar[3].Stop();
		
		
		if(!bArcher.Equals("1"))
		{
			g_ObjBtUpdateClick[1].transform.position = MovePosZ(g_ObjBtUpdateClick[1].transform.position, -150f);
			g_ObjChar[1].gameObject.SetActiveRecursively(false);
		}
		else
		{
			g_ObjBtUpdateClick[1].transform.position = MovePosZ(g_ObjBtUpdateClick[1].transform.position, 150f);
		}
		
		if(!bWizard.Equals("1"))
		{
			g_ObjBtUpdateClick[2].transform.position = MovePosZ(g_ObjBtUpdateClick[2].transform.position, -150f);
			g_ObjChar[2].gameObject.SetActiveRecursively(false);
		}	
		else
		{
			g_ObjBtUpdateClick[2].transform.position = MovePosZ(g_ObjBtUpdateClick[2].transform.position, 150f);
		}		
	}
	
	//캐릭터들의 애니메이션 설정 및 초기 disable
	private void SetCharAni()
	{
		// m_aniChar has four slots, so g_ObjChar can hold at most four models. Each model gets
		// layer 31 and the current gear tiers, which are still both 0 here.
		int iCycle = 0;
		int iCount = g_ObjChar.Length;
		
		for(iCycle = 0; iCycle < iCount; iCycle++)
		{
			SetLayer(g_ObjChar[iCycle].transform, 31);
			SetCurEquippedItem(g_ObjChar[iCycle].transform, iCycle, 0);
			m_aniChar[iCycle] = g_ObjChar[iCycle].GetComponent<Animation>();
		}
	}
	
	/**
	 * Hero의 무기, 방패 착용하는 코드
	 * */
	private void SetCurEquippedItem(int iRight, int iLeft)
	{
		// Shows gear on the hero model: among children msh_cha0_weapon0 to msh_cha0_weapon8, only
		// the one numbered iRight keeps its renderer, and the helmets follow iLeft the same way. A
		// negative argument leaves that side unchanged. All nine weapon children must exist;
		// missing helmets are skipped.
		GameObject objRight	= null;
		GameObject objLeft	= null;
		
		bool bVisible = false;
		int iIdx = 0;
		
		if(iRight >= 0)
		{
			for(iIdx = 0; iIdx < 9; iIdx++)
			{
				objRight = FindChildAll(g_ObjCharHero.transform, "msh_cha0_weapon"+iIdx.ToString());
				bVisible = (iIdx == iRight) ? true : false;
				objRight.renderer.enabled = bVisible;
			}
		}
		
		if(iLeft >= 0)
		{
			for(iIdx = 0; iIdx < 9; iIdx++)
			{
				objLeft = FindChildAll(g_ObjCharHero.transform, "msh_cha0_helmet"+iIdx.ToString());
				bVisible = (iIdx == iLeft) ? true : false;
				if(objLeft != null)
				{
					objLeft.renderer.enabled = bVisible;
				}
			}
		}
	}
	
	//캐릭터의 아이템 장착 코드 
	private void SetCurEquippedItem(Transform parent, int iIndex, int iLevel)
	{		
		//parent의 child 중에서 장착된 인덱스에 해당하는
		//child만 visible 시킨다. 
		
		int iCurSelectedItem 		= m_iCurSelectItem;
		// Shows one tier per hand on a unit model using m_iCurEquippedRight and
		// m_iCurEquippedLeft. Example: with iIndex 1 and a right tier of 2, only msh_cha2_weapon2
		// stays visible among msh_cha2_weapon0 to msh_cha2_weapon4. All five right-hand children
		// must exist.
		GameObject objRight		= null;
		GameObject objLeft		= null;
		bool bVisible  			= false;
		int iCycle				= 0;
		
		iCurSelectedItem  = m_iCurEquippedRight;
		for(iCycle = 0; iCycle < 5; iCycle++)
		{
			objRight = FindChildAll(parent, m_szCharRightItemName[iIndex]+iCycle.ToString());
			bVisible = (iCycle == iCurSelectedItem) ? true : false;
			objRight.renderer.enabled = bVisible;
		}

		iCurSelectedItem  = m_iCurEquippedLeft;
		for(iCycle = 0; iCycle < 5; iCycle++)
		{
			objLeft = FindChildAll(parent, m_szCharLeftItemName[iIndex]+iCycle.ToString());
			bVisible = (iCycle == iCurSelectedItem) ? true : false;
			// Slot 3 has no left-hand gear, so its left loop changes nothing.
			if(iIndex == 3)
			{
				continue;
			}//마법사는 Left없으니깐 무시
			objLeft.renderer.enabled = bVisible;
		}
	}
	
	//캐릭터의 레벨에 따라 무슨 무기인지
	private void SetEquippedIndex(int iLv)
	{
		// Every ten levels the right hand moves up a tier, then the left. Example: level 35 gives
		// right 2 and left 1; level 80 and above gives 4 and 4.
		if(iLv < 10)
		{
			m_iCurEquippedRight = 0;
			m_iCurEquippedLeft = 0;
		}
		else if(iLv < 20)
		{
			m_iCurEquippedRight = 1;
			m_iCurEquippedLeft = 0;	
		}
		else if(iLv < 30)
		{
			m_iCurEquippedRight = 1;
			m_iCurEquippedLeft = 1;	
		}
		else if(iLv < 40)
		{
			m_iCurEquippedRight = 2;
			m_iCurEquippedLeft = 1;	
		}
		else if(iLv < 50)
		{
			m_iCurEquippedRight = 2;
			m_iCurEquippedLeft = 2;	
		}
		else if(iLv < 60)
		{
			m_iCurEquippedRight = 3;
			m_iCurEquippedLeft = 2;	
		}		
		else if(iLv < 70)
		{
			m_iCurEquippedRight = 3;
			m_iCurEquippedLeft = 3;	
		}
		else if(iLv < 80)
		{
			m_iCurEquippedRight = 4;
			m_iCurEquippedLeft = 3;	
		}		
		else
		{
			m_iCurEquippedRight = 4;
			m_iCurEquippedLeft = 4;	
		}
		
		
		// The book unit reads m_iCurSelectCharacter, so the selection must be set first. It moves
		// both hands together every twenty levels: level 35 gives 1 and 1.
		if(m_iCurSelectCharacter == 4)
		{
			if(iLv < 20)
			{
				m_iCurEquippedRight = 0;
			}
			else if(iLv < 40)
			{
				m_iCurEquippedRight = 1;
			}
			else if(iLv < 60)
			{
				m_iCurEquippedRight = 2;
			}
			else if(iLv < 80)
			{
				m_iCurEquippedRight = 3;
			}
			else
			{
				m_iCurEquippedRight = 4;
			}
			
			m_iCurEquippedLeft = m_iCurEquippedRight;
		}
	}
	
	//업뎃화면에서 차징터의 보이는 Layer를 옳바르게 표시하기 위해
	private void SetLayer(Transform parent, int iLayer)
	{
		// Sets the layer on the parent and on every transform GetComponentsInChildren returns.
		// Without the includeInactive argument that call skips inactive children.
		Transform[] ChildTra = null;
		parent.gameObject.layer = iLayer;
		
		ChildTra = parent.GetComponentsInChildren<Transform>();
		
		for(int iCycle = 0; iCycle < ChildTra.Length; iCycle++)
		{
			ChildTra[iCycle].gameObject.layer = iLayer;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		// While the gem shop is open, no input is processed. On the frame after it closes, gold
		// and gems are reread once, since purchases there may have changed them.
		if(g_ObjGemShop.gameObject.active)
		{
			m_bBefGemShopVisible = true;
			return;
		}
		if(m_bBefGemShopVisible)
		{
			ResetGem(0);
			ResetGold(0);
			m_bBefGemShopVisible = false;
		}
		
		CheckSceneLoading();
		
		// An open popup blocks list scrolling and chapter input.
		if(g_ObjPopup.gameObject.active)
		{
			return;
		}
	
		MoveItemBlock();
		// An arrow-button page move in progress takes precedence over dragging the chapter list.
		if(!MoveChapterBlockBtInput())
		{
			MoveChapterBlock();
		}
		MoveChapterBG();
	}
	
	/// <summary>
	/// Close and No hide the popup. Yes passes the root object's name to PopupBtDownYes, which
	/// picks the action. A gem shop in its free state is closed after any popup click.
	/// </summary>
	void OnPopupClick(AuiButton sender)
	{
		if(sender.name.Equals("PopupClose"))
		{
			ShowPopup(false, 0, payNone, 0);
		}
		
		if(sender.name.Equals("PopupNo"))
		{
			ShowPopup(false, 0, payNone, 0);
		}
		
		if(sender.name.Equals("PopupYes"))
		{
			PopupBtDownYes(sender.transform.root.name);
		}
		
		if(g_ObjGemShop.gameObject.active)
		{	
			
			if(g_ObjGemShop.GetComponent<GemShopManager>().m_bIsFree)
			{
				g_ObjGemShop.gameObject.SetActiveRecursively(false);
			}
		}
	}
	
	/// <summary>
	/// True when the stored gold or gems cover the price; payNone or any other type gives false.
	/// Example: 300 gold against a price of 400 fails.
	/// </summary>
	private bool CheckPayStatus(int payType, int iPrice)
	{
		bool bPayPossible = false;
		
		int iCurGold = int.Parse(PlayerprefManager.GetValue("GoldCount"));
		int iCurGem  = int.Parse(PlayerprefManager.GetValue("GemCount"));
		
		switch(payType)
		{
			case payGold:
			{
				if(iCurGold >= iPrice)
				{
					bPayPossible = true;
				}
				else
				{
					bPayPossible = false;
				}
				break;				
			}
			case payGem:
			{
				if(iCurGem >= iPrice)
				{
					bPayPossible = true;
				}
				else
				{
					bPayPossible = false;
				}
				break;
			}
		}
		
		return bPayPossible;
	}
				
	/// <summary>
	/// Opening first reactivates the whole popup tree, so elements hidden by an earlier call come
	/// back before this call decides again. The pay type and price are stored on the Popup
	/// component for PopupBtDownYes.
	/// </summary>
	private void ShowPopup(bool bVisible, int MessageType, int payType, int iPrice)
	{
		g_ObjPopup.gameObject.SetActiveRecursively(bVisible);
		
		AuiButton.modalActive = bVisible;
		
		if(!bVisible)
		{
			AuiButton.modalActive = false;
			return;
		}
		
		AuiButton.modalActive = true;
		
		g_ObjPopup.GetComponent<Popup>().CurPayType = payType;
		g_ObjPopup.GetComponent<Popup>().CurPrice   = iPrice;
		
		// Priced popups show the currency symbol (frame 0 for gold, 1 for gems), the price and
		// both buttons; unpriced popups hide them.
		if(payType < payNone)
		{
			g_ObjPopupSimbol.GetComponent<AuiSprite>().SetFrame(payType);
			
			g_ObjPopupPrice.GetComponent<AuiSpriteNumber>().numberValue = iPrice;
			g_ObjPopupPrice.GetComponent<AuiSpriteNumber>().Start();
			
			g_ObjPopupPriceBG.gameObject.SetActiveRecursively(true);
			
			g_ObjPopupClick[0].gameObject.SetActiveRecursively(true);
			g_ObjPopupClick[1].gameObject.SetActiveRecursively(true);	
		}
		else
		{
			g_ObjPopupSimbol.gameObject.SetActiveRecursively(false);
			g_ObjPopupPrice.gameObject.SetActiveRecursively(false);
			g_ObjPopupPriceBG.gameObject.SetActiveRecursively(false);
			
			g_ObjPopupClick[0].gameObject.SetActiveRecursively(false);
			g_ObjPopupClick[1].gameObject.SetActiveRecursively(false);
		}
		
		// The two gem-shop messages always show both buttons and rename the popup, so Yes opens
		// the gem shop.
		if(MessageType == Msg.loadGemShopNeedGold)
		{
			g_ObjPopupClick[0].gameObject.SetActiveRecursively(true);
			g_ObjPopupClick[1].gameObject.SetActiveRecursively(true);	
			g_ObjPopup.name = "loadGemShopNeedGold";
		}
		
		if(MessageType == Msg.loadGemShopNeedGem)
		{
			g_ObjPopupClick[0].gameObject.SetActiveRecursively(true);
			g_ObjPopupClick[1].gameObject.SetActiveRecursively(true);	
			g_ObjPopup.name = "loadGemShopNeedGem";
		}
			
		g_ObjPopupText[0].GetComponent<TextMesh>().text = GameData.g_xMessage[MessageType].szMain;
		g_ObjPopupText[0].gameObject.SetActiveRecursively(true);
		g_ObjPopupText[2].gameObject.SetActiveRecursively(false);
		// A message shows its second line when iLineCount is above 1 and its third when it is
		// above 2.
		if(GameData.g_xMessage[MessageType].iLineCount > 1)
		{
			g_ObjPopupText[1].GetComponent<TextMesh>().text = GameData.g_xMessage[MessageType].szSub0;
			g_ObjPopupText[1].gameObject.SetActiveRecursively(true);
		}
		else
		{
			g_ObjPopupText[1].gameObject.SetActiveRecursively(false);
		}
		
		if(GameData.g_xMessage[MessageType].iLineCount > 2)
		{
			g_ObjPopupText[2].GetComponent<TextMesh>().text = GameData.g_xMessage[MessageType].szSub1;
			g_ObjPopupText[2].gameObject.SetActiveRecursively(true);
		}
		else 
		{
			g_ObjPopupText[2].gameObject.SetActiveRecursively(false);
		}
				
		g_ObjPopup.GetComponent<Popup>().CurPrice   = iPrice;
		g_ObjPopup.GetComponent<Popup>().CurPayType = payType;
	}
	
	/// <summary>
	/// Performs the action named by szAction. Every paid branch checks funds first and, when they
	/// fall short, closes the popup and opens the gem shop whichever currency was asked. Costs are
	/// subtracted through ResetGold and ResetGem, which keep the totals at zero or above.
	/// </summary>
	private void PopupBtDownYes(string szAction)
	{
		int iCycle = 0;
		
		bool bPayableStatus = false;
		
		if(szAction.Equals("loadGemShopNeedGold") 
			|| szAction.Equals("loadGemShopNeedGem"))
		{
			g_ObjPopup.gameObject.SetActiveRecursively(false);
			g_ObjGemShop.gameObject.SetActiveRecursively(true);
		}	

		if(szAction.Equals("UpgradeBt"))
		{
			int CurPayType = g_ObjPopup.GetComponent<Popup>().CurPayType;
			int CurPrice   = g_ObjPopup.GetComponent<Popup>().CurPrice;
			
			bPayableStatus = CheckPayStatus(CurPayType, CurPrice);
			
			if(!bPayableStatus)
			{
				if(CurPayType == payGold)
				{
					g_ObjPopup.gameObject.SetActiveRecursively(false);
					g_ObjGemShop.gameObject.SetActiveRecursively(true);
				}
				
				if(CurPayType == payGem)
				{					
					g_ObjPopup.gameObject.SetActiveRecursively(false);
					g_ObjGemShop.gameObject.SetActiveRecursively(true);
				}
				return;
			}
			
			// Raises the selected unit's level by one, capped at 99 by SetSelectCharacterLevel,
			// and redraws its panel.
			for(iCycle = chaSword; iCycle <= chaBook; iCycle++)
			{
				if(iCycle == m_iCurSelectCharacter)
				{
					SetSelectCharacterLevel(iCycle, GetSelectCharacterLevel(iCycle) + 1);
					SelectUpdateCharacter(iCycle);
				}
			}
			
			ShowPopup(false, 0, payNone, 0);
			
			if(CurPayType == payGem)
			{
				ResetGem(-CurPrice);
			}
			
			if(CurPayType == payGold)
			{
				ResetGold(-CurPrice);
			}
			
			// Recomputes gear tiers from the new level and redraws the unit model.
			SetEquippedIndex(GetSelectCharacterLevel(m_iCurSelectCharacter));
			SetCurEquippedItem(g_ObjChar[m_iCurSelectCharacter-1].transform, 
					                   m_iCurSelectCharacter-1,
					                   0);
		}
		
		if(szAction.Equals("UnitArcherBt"))
		{
			int CurPayType = g_ObjPopup.GetComponent<Popup>().CurPayType;
			int CurPrice   = g_ObjPopup.GetComponent<Popup>().CurPrice;
			
			bPayableStatus = CheckPayStatus(CurPayType, CurPrice);
			
			if(!bPayableStatus)
			{
				if(CurPayType == payGold)
				{
					g_ObjPopup.gameObject.SetActiveRecursively(false);
					g_ObjGemShop.gameObject.SetActiveRecursively(true);
				}
				
				if(CurPayType == payGem)
				{					
					g_ObjPopup.gameObject.SetActiveRecursively(false);
					g_ObjGemShop.gameObject.SetActiveRecursively(true);
				}
				return;
			}

			if(CurPayType == payGem)
			{
				ResetGem(-CurPrice);
			}
			
			if(CurPayType == payGold)
			{
				ResetGold(-CurPrice);
			}
			
			// Marks the archer as owned, brings its button forward and selects it.
			PlayerprefManager.SetValue("ArcherExist","1");
			ShowPopup(false, 0, payNone, 0);
			g_ObjBtUpdateClick[1].transform.position = MovePosZ(g_ObjBtUpdateClick[1].transform.position, 150f);
			g_ObjChar[1].gameObject.SetActiveRecursively(true);
			SelectUpdateCharacter(2);
		}
		if(szAction.Equals("UnitMageBt"))
		{
			int CurPayType = g_ObjPopup.GetComponent<Popup>().CurPayType;
			int CurPrice   = g_ObjPopup.GetComponent<Popup>().CurPrice;
			
			bPayableStatus = CheckPayStatus(CurPayType, CurPrice);
			
			if(!bPayableStatus)
			{
				if(CurPayType == payGold)
				{
					g_ObjPopup.gameObject.SetActiveRecursively(false);
					g_ObjGemShop.gameObject.SetActiveRecursively(true);
				}
				
				if(CurPayType == payGem)
				{					
					g_ObjPopup.gameObject.SetActiveRecursively(false);
					g_ObjGemShop.gameObject.SetActiveRecursively(true);
				}
				return;
			}
			
			if(CurPayType == payGem)
			{
				ResetGem(-CurPrice);
			}
			
			if(CurPayType == payGold)
			{
				ResetGold(-CurPrice);
			}
			
			PlayerprefManager.SetValue("MageExist","1");
			ShowPopup(false, 0, payNone, 0);
			g_ObjBtUpdateClick[2].transform.position = MovePosZ(g_ObjBtUpdateClick[2].transform.position, 150f);
			g_ObjChar[2].gameObject.SetActiveRecursively(true);
			SelectUpdateCharacter(3);
		}
		
		if(szAction.Equals("ItemBuy"))
		{
			int CurPayType = g_ObjPopup.GetComponent<Popup>().CurPayType;
			int CurPrice   = g_ObjPopup.GetComponent<Popup>().CurPrice;
			
			bPayableStatus = CheckPayStatus(CurPayType, CurPrice);
			bPayableStatus = CheckPayStatus(CurPayType, CurPrice);
			
			if(!bPayableStatus)
			{
				if(CurPayType == payGold)
				{
					g_ObjPopup.gameObject.SetActiveRecursively(false);
					g_ObjGemShop.gameObject.SetActiveRecursively(true);
				}
				
				if(CurPayType == payGem)
				{					
					g_ObjPopup.gameObject.SetActiveRecursively(false);
					g_ObjGemShop.gameObject.SetActiveRecursively(true);
				}
				return;
			}
			
			if(CurPayType == payGem)
			{
				ResetGem(-CurPrice);
			}
			
			if(CurPayType == payGold)
			{
				ResetGold(-CurPrice);
			}
			
			// Buying adds one to the stored count of the selected block's item and redraws the
			// comparison panel.
			int iCode = g_scCurChoiceBlock.Code;
			int iCnt = int.Parse(PlayerprefManager.GetValue("ItemCount"+iCode.ToString()));
			
			iCnt++;
			PlayerprefManager.SetValue("ItemCount"+iCode.ToString(), iCnt.ToString());

			ShowPopup(false, 0, payNone, 0);
			SetShopInvenInfo(iCode);
			
			PlayerprefManager.scSp.SoundPlayOneshot(
				ConstList.SL_uiBtClickBuy, PlayerprefManager.EffectVolume);			
		}
		
		if(szAction.Equals("ItemSell"))
		{
			int iSellCostType = g_ObjPopup.GetComponent<Popup>().CurPayType;
			int iSellCost   = g_ObjPopup.GetComponent<Popup>().CurPrice;
			
			int iCode = g_scCurChoiceBlock.Code;
			
			// Selling sets the stored count to zero and pays out the price stored in the popup.
			// Re-clicking the current tab's button then refreshes the list.
			PlayerprefManager.SetValue("ItemCount"+iCode.ToString(), "0");

			ShowPopup(false, 0, payNone, 0);
			
			if(iSellCostType == payGem)
			{
				ResetGem(iSellCost);
			}
			
			if(iSellCostType == payGold)
			{
				ResetGold(iSellCost);
			}
			
			OnShopClick(g_ObjShopClick[m_iSubMode].GetComponent<AuiButton>());
		}
	}

	/// <summary>
	/// BtStart loads the stage of the last released chapter block. UpgradeBt looks up the cost in
	/// row level minus one, column unit index, and uses gems when the gold cost is 0. Example: a
	/// sword unit at level 5 reads g_xUnitLevelTable[4].iCostGold[1].
	/// </summary>
	void OnUpdateClick(AuiButton sender)
	{
		int iCycle = 0;
		
		Debug.Log(sender.name);
		
		if(sender.name.Equals("BtStart"))
		{
			LoadInGameScene(SelectBlockHit);
		}
		
		if(sender.name.Equals("UpgradeBt"))
		{
			// Level 99 is the cap, so an upgrade at or above it only shows a message.
			if(GetSelectCharacterLevel(m_iCurSelectCharacter) >= 99)
			{
				ShowPopup(true, Msg.upgradeMaxLv, payNone, 0);
				return;
			}
			iCycle = m_iCurSelectCharacter;
			g_ObjPopup.name = sender.name;
			int goldCost = GameData.g_xUnitLevelTable[GetSelectCharacterLevel(iCycle)-1].iCostGold[iCycle];
			int gemCost  = GameData.g_xUnitLevelTable[GetSelectCharacterLevel(iCycle)-1].iCostGem[iCycle];
			int CurPrice = 0;
			int CurPayType = 0;
			
			if(goldCost == 0)
			{
				CurPayType = payGem;
				CurPrice   = gemCost;
			}
			else
			{
				CurPayType = payGold;
				CurPrice   = goldCost;
			}
			
			ShowPopup(true, 0, CurPayType, CurPrice);
		}
		if(sender.name.Equals("UnitSwordBt"))
		{
			SelectUpdateCharacter(chaSword);
		}
		
		if(sender.name.Equals("UnitArcherBt"))
		{
			// Units not owned yet open a gem purchase popup instead of being selected.
			if(PlayerprefManager.GetValue("ArcherExist").Equals("1"))
			{
				SelectUpdateCharacter(chaArcher);
			}
			else
			{
				g_ObjPopup.name = sender.name;
				ShowPopup(true, Msg.buyArcher, payGem, ArcherCost);				
			}
		}
		
		if(sender.name.Equals("UnitMageBt"))
		{
			if(PlayerprefManager.GetValue("MageExist").Equals("1"))
			{
				SelectUpdateCharacter(chaWizard);
			}
			else
			{
				g_ObjPopup.name = sender.name;
				ShowPopup(true, Msg.buyMage, payGem, MageCost);				
			}
		}
		
		if(sender.name.Equals("UnitBookBt"))
		{
			SelectUpdateCharacter(chaBook);
		}
	}
	
	//업그레이드 버튼의 모션
	private void SelectUpdateCharacter(int DataIndex)
	{
		// Plays the animation in slot DataIndex minus one and stops the others; the selected
		// unit's stats are then redrawn.
		int iCycle = 0;
		
		for(iCycle = 0; iCycle < m_aniChar.Length; iCycle++)
		{
			if(iCycle == DataIndex-1)
			{
				m_aniChar[iCycle].Play();
			}
			else
			{
				m_aniChar[iCycle].Stop();
			}
		}
		
		m_iCurSelectCharacter = DataIndex;
		
		SetCharUpdateInfo(DataIndex);
	}
	
	/// <summary>
	/// Fills the upgrade panel from g_xUnitLevelTable. The current row is level minus one and the
	/// next row is level, so level 3 reads rows 2 and 3. On the last row the next stats stay 0 and
	/// the update numbers are hidden.
	/// </summary>
	private void SetCharUpdateInfo(int DataIndex)
	{
		int iIdx_Data 	= DataIndex;
		int iIdx_Icon   = DataIndex - 1;
		int CurLevel = GetSelectCharacterLevel(DataIndex);
		int NextLevel = CurLevel;
		const int GetObjRate = 24;
		
		int curAtk 		= 0;
		int curDef 		= 0;
		int curHp 		= 0;
		
		int nextAtk 	= 0;
		int nextDef 	= 0;
		int nextHp 		= 0;
		
		int CurAtkAdd 	= 0;
		int CurDefAdd 	= 0;
		int CurHpAdd 	= 0;
		
		int iUpgradePrice = 0;
		int iGoldPrice    = 0;
		int iGemPrice     = 0;
		
		int iPayType	  = payGold;
		
		// The book unit uses a different frame set for its stat symbols.
		if(DataIndex == chaBook)
		{
			UnitSimbolAtk.SetFrame(1);
			UnitSimbolDef.SetFrame(1);
		}
		else
		{
			UnitSimbolAtk.SetFrame(0);
			UnitSimbolDef.SetFrame(0);
		}
		
		if(DataIndex == chaBook)
		{
			UnitAtkSimbol.SetFrame(1);
		}
		else
		{
			UnitAtkSimbol.SetFrame(0);
		}
		
		iGoldPrice = GameData.g_xUnitLevelTable[CurLevel-1].iCostGold[iIdx_Data];
		iGemPrice  = GameData.g_xUnitLevelTable[CurLevel-1].iCostGem[iIdx_Data];
		
		if(iGoldPrice == 0)
		{
			iUpgradePrice = iGemPrice;
			iPayType = payGem;
		}
		else
		{
			iUpgradePrice = iGoldPrice;
			iPayType = payGold;
		}
		
		curAtk = GameData.g_xUnitLevelTable[CurLevel-1].iAtk[iIdx_Data];
		curDef = GameData.g_xUnitLevelTable[CurLevel-1].iDef[iIdx_Data];
		curHp  = GameData.g_xUnitLevelTable[CurLevel-1].iHp[iIdx_Data];
		
		if(NextLevel < GameData.g_xUnitLevelTable.Length)
		{
			nextAtk = GameData.g_xUnitLevelTable[NextLevel].iAtk[iIdx_Data];
			nextDef = GameData.g_xUnitLevelTable[NextLevel].iDef[iIdx_Data];
			nextHp  = GameData.g_xUnitLevelTable[NextLevel].iHp[iIdx_Data];
		}
		
		if(DataIndex == chaBook)
		{
			UnitSimbolAtk.SetFrame(2);
			
			// For the book unit the attack fields show the current and next level instead of
			// attack.
			curAtk = CurLevel;
			nextAtk = NextLevel + 1;
			
			ShopInvenLv.visible = true;
			ShopInvenUpgradeLv.visible = true;
		}
		else
		{
			ShopInvenLv.visible = false;
			ShopInvenUpgradeLv.visible = false;
		}
		
		UnitNameSp.SetFrame(iIdx_Icon);
		
		UnitUpdateCost.SetValue(iUpgradePrice);
		UnitUpdateBG.SetFrame(iPayType);
		
		UnitLevelNum.SetValue(GameData.g_xUnitLevelTable[CurLevel-1].iLevel);
		UnitCurAtk.SetValue(curAtk);
		UnitCurDef.SetValue(curDef);
		UnitCurHp.SetValue(curHp);
	
		CurAtkAdd = nextAtk;
		CurDefAdd = nextDef;
		CurHpAdd = nextHp;
		
		if(CurAtkAdd == 0)
		{
			UnitUpdateAtkPlus.gameObject.SetActiveRecursively(false);
		}
		else
		{
			UnitUpdateAtkPlus.gameObject.SetActiveRecursively(false);
			// Places the plus sign left of the number by half a digit width per digit, plus half a
			// digit. Example: a three-digit value moves it 48 units left.
			UnitUpdateAtkPlus.transform.position = 
				UnitUpdateAtk.transform.position - 
				new Vector3(CurAtkAdd.ToString().Length 
						   * GetObjRate* 0.5f + GetObjRate * 0.5f, 0, 0);
		}
		if(CurDefAdd == 0)
		{
			UnitUpdateDefPlus.gameObject.SetActiveRecursively(false);
		}
		else
		{
			UnitUpdateDefPlus.gameObject.SetActiveRecursively(false);
			UnitUpdateDefPlus.transform.position = 
				UnitUpdateDef.transform.position - 
				new Vector3(CurDefAdd.ToString().Length 
						    * GetObjRate *0.5f + GetObjRate * 0.5f, 0, 0);
		}
		
		if(CurHpAdd == 0)
		{
			UnitUpdateHpPlus.gameObject.SetActiveRecursively(false);
		}
		else
		{
			UnitUpdateHpPlus.gameObject.SetActiveRecursively(false);
			UnitUpdateHpPlus.transform.position = 
				UnitUpdateHp.transform.position - 
				new Vector3(CurHpAdd.ToString().Length 
						    * GetObjRate *0.5f + GetObjRate * 0.5f, 0, 0);
		}
		
		if(NextLevel < GameData.g_xUnitLevelTable.Length)
		{			
			UnitUpdateAtk.gameObject.SetActiveRecursively(true);
			UnitUpdateDef.gameObject.SetActiveRecursively(true);
			UnitUpdateHp.gameObject.SetActiveRecursively(true);
			
			UnitUpdateAtk.SetValue(CurAtkAdd);
			UnitUpdateDef.SetValue(CurDefAdd);
			UnitUpdateHp.SetValue(CurHpAdd);
		}
		else
		{
			UnitUpdateAtk.gameObject.SetActiveRecursively(false);
			UnitUpdateDef.gameObject.SetActiveRecursively(false);
			UnitUpdateHp.gameObject.SetActiveRecursively(false);
		}
	}
	
	/**
	 * 간격 측정하는 함수 A,B의 필요도 없어졌다. return을 양쪽으로 나누고 싶을떄 구분하는 차이 밖에 없는 것 같다
	 * **/
	private int GetTargetLengthX(int fA, int fB)
	{
		// Returns the absolute difference of the two values; (3, 10) and (10, 3) both give 7.
		int iLength = 0;
		
		if(fA > fB)
		{
			iLength = fA - fB;
		}
		else
		{
			iLength = fB - fA;
		}
		
		return iLength;
		
	}
	/**
	 * PlayerPrefs를 이용하여 인월드 유닛의 레벨을 가져온다
	 * **/
	private int GetSelectCharacterLevel(int DataIndex)
	{
		// Reads a unit level from storage; an empty stored value, or an index outside the four
		// units, gives 1.
		string szData = "1";
		switch(DataIndex)
		{
		case chaSword:
			szData = PlayerprefManager.GetValue("SwordLevel");
			if(szData.Length == 0){ szData = "1"; }
			break;
		case chaArcher:
			szData = PlayerprefManager.GetValue("ArcherLevel");
			if(szData.Length == 0){ szData = "1"; }
			break;
		case chaWizard:
			szData = PlayerprefManager.GetValue("MageLevel");
			if(szData.Length == 0){ szData = "1"; }
			break;
		case chaBook:
			szData = PlayerprefManager.GetValue("BookLevel");
			if(szData.Length == 0){ szData = "1"; }
			break;
		}
		
		return int.Parse(szData);
	}
	
	/// <summary>
	/// Levels above 99 are stored as 99; an index outside the four units stores nothing.
	/// </summary>
	private void SetSelectCharacterLevel(int DataIndex, int iLv)
	{
		if(iLv > 99)
		{ iLv = 99; }
		
		switch(DataIndex)
		{
		case chaSword:
			PlayerprefManager.SetValue("SwordLevel", iLv.ToString());
			break;
		case chaArcher:
			PlayerprefManager.SetValue("ArcherLevel", iLv.ToString());
			break;
		case chaWizard:
			PlayerprefManager.SetValue("MageLevel", iLv.ToString());
			break;
		case chaBook:
			PlayerprefManager.SetValue("BookLevel", iLv.ToString());
			break;
		}
	}
	
	/// <summary>
	/// Turns off every mesh renderer and AuiButton under the object, or back on, without changing
	/// whether the object is active.
	/// </summary>
	private void SetBtStatus(GameObject ObjParent, bool bActive)
	{
		int iCycle = 0;
		MeshRenderer[] objMeshRenderer = ObjParent.GetComponentsInChildren<MeshRenderer>();
		AuiButton[] objAuiBt = ObjParent.GetComponentsInChildren<AuiButton>();
		
		iCycle = 0;
		for(iCycle = 0; iCycle < objMeshRenderer.Length; iCycle++)
		{
			objMeshRenderer[iCycle].enabled = bActive;
		}
		
		iCycle = 0;
		for(iCycle = 0; iCycle < objAuiBt.Length; iCycle++)
		{
			objAuiBt[iCycle].enabled = bActive;
		}
	}
	
	/// <summary>
	/// Every click first hides the stage start button; BtAction shows it again after it calls this
	/// method. The branches then dispatch on the button name.
	/// </summary>
	void OnBtClick(AuiButton sender)
	{
		SetBtStatus(ObjBtStart, false);
		ObjBtStart.SetActiveRecursively(false);
		
		Debug.Log(sender.name);
		
		if(sender.name == "BtClose")
		{
			if(g_ObjChapterListParent.gameObject.active)
			{
				PlayerprefManager.LoadScene("_SelectSlot");
			}
		}
		
		if(sender.name == "BtCloseShopInven")
		{
			if(g_ObjShopInvenParent.gameObject.active)
			{
				SetCurMode(modeStage);
			}
		}
		
		if(sender.name == "BtCloseUpgrade")
		{
			//만약에 상점이나 업그레이드 화면에서 종료 버튼을 클릭하면 캠페인UI로 이동시킨다
			if(g_ObjUpgradeParent.gameObject.active)
			{
				SetCurMode(modeStage);
			}
		}
		
		if(sender.name == "BtUnit")
		{
			SetCurMode(modeUpgrade);
			SetBtStatus(ObjBtStart, false);
			ObjBtStart.SetActiveRecursively(false);
		}
		
		if(sender.name == "BtMap")
		{
			SetCurMode(modeStage);
		}
		
		if(sender.name == "BtEquip")
		{
			SetCurMode(modeInven);
		}
		if(sender.name == "BtShop")
		{
			SetCurMode(modeShop);
		}
		
		// Page moves go one screen width at a time, clamped between 0 and -3 widths for four
		// pages. Example: a width of 960 at page x -960 moves to 0.
		if(sender.name == "ChapterMoveLeft")
		{
			if(!g_ObjChapterListParent.gameObject.active)
			{
				return;
			}
			m_bInputMove = true;
			
			m_fInputX = m_fTargetX;
			m_fInputX += ScreenSize.Width;
			
			if(m_fInputX > 0)
			{
				m_fInputX = 0;
			}
		}
		
		if(sender.name == "ChapterMoveRight")
		{
			if(!g_ObjChapterListParent.gameObject.active)
			{
				return;
			}
			m_bInputMove = true;
			
			m_fInputX = m_fTargetX;
			m_fInputX -= ScreenSize.Width;
			
			if(m_fInputX < -ScreenSize.Width * 3)
			{
				m_fInputX = -ScreenSize.Width * 3;
			}
		}
	}
	
	/// <summary>
	/// Adds iAdd to the stored gold, stores at least zero and redraws the counter. Example: 100
	/// gold with -150 stores 0.
	/// </summary>
	private void ResetGold(int iAdd)
	{
		int getGold = int.Parse(PlayerprefManager.GetValue("GoldCount"));
		getGold += iAdd;

		if(getGold < 0)
		{
			getGold = 0;
		}
		PlayerprefManager.SetValue("GoldCount", getGold.ToString());
		
		GoldNumber.numberValue = getGold;
		GoldNumber.Start();
	}
	
	/// <summary>
	/// Same as ResetGold, but for the gem count.
	/// </summary>
	private void ResetGem(int iAdd)
	{
		int getGem = int.Parse(PlayerprefManager.GetValue("GemCount"));
		getGem += iAdd;
		
		if(getGem < 0)
		{
			getGem = 0;
		}
		
		PlayerprefManager.SetValue("GemCount", getGem.ToString());
		
		GemNumber.numberValue = getGem;
		GemNumber.Start();
	}

	/// <summary>
	/// Per-frame scrolling of the active shop list. A thumb drag moves only the thumb and maps it
	/// onto the list. Otherwise a press inside m_rcShopInvenBox starts a drag, and a release turns
	/// the flick into push power. Once push power reaches zero, the list eases toward the nearest
	/// block position.
	/// </summary>
	private void MoveItemBlock()
	{
		if(!g_ObjItemListParent.gameObject.active)
		{
			return;
		}
		
		CheckButton(0);
		float fMovePos;
		float fGetDis;
		
		Vector3 vCur 		= new Vector3(0, 0 , 0);
		float fTemp 		= 0;
				
		if(m_bScrollDown)
		{
			fGetDis = GetFloatToFloatDistance(Input.mousePosition.x, m_vMouseDownPos.x, true);
			fMovePos = m_vMoverDownPos.x + fGetDis;
			// The thumb is kept between -30 and 430, the same range MoveScroll uses.
			if(fMovePos < -30)
			{
				fMovePos = -30;
			}
			if(fMovePos > 430)
			{
				fMovePos = 430;
			}
			
			g_ObjScroll.transform.position = new Vector3(fMovePos, m_vMoverDownPos.y, m_vMoverDownPos.z);
			
			MoveScroll(false, g_ObjScroll.transform.position.x, ShopInvenItemCurActiveCount - 3, 150);
			
			g_ObjScroll.transform.Rotate(0, 0, 100 * Time.deltaTime);
			
			g_ObjScroll.GetComponent<AuiSprite>().SetFrame(1);
			return;
		}
		
		if(Input.GetMouseButtonDown(0))
		{
			if(!CheckIntersectRect(m_rcShopInvenBox))
			{
				return;
			}
			
			m_bMouseDown = true;
			m_vMoverDownPos = g_ObjItemListParent.transform.position;
		}
		
		if(Input.GetMouseButtonUp(0))
		{
			if(m_bMouseDown)
			{
				m_fPushPower = GetPushPower();
			}
			
			m_bMouseDown = false;
		
			// Push power is clamped to the range -30 to 30.
			if(m_fPushPower > m_fPushLimite)
			{
				m_fPushPower = m_fPushLimite;
			}
			
			if(m_fPushPower < -m_fPushLimite)
			{
				m_fPushPower = -m_fPushLimite;
			}
			
			if(m_fPushPower == 0)
			{
				m_fTargetX = GetTargetPosX(g_ObjItemListParent.transform.position.x, true);
			}
		}
		
		// fMovePos is the unsigned pointer travel used for the DownGab test; fGetDis is the signed
		// travel that actually moves the list.
		fMovePos = GetFloatToFloatDistance(Input.mousePosition.x, m_vMouseDownPos.x, false);
		fGetDis  = GetFloatToFloatDistance(Input.mousePosition.x, m_vMouseDownPos.x, true);
		
		if(m_bMouseDown)
		{
			if(fMovePos > DownGab)
			{
				g_ObjItemListParent.transform.position = m_vMoverDownPos + new Vector3(fGetDis, 0, 0);
				m_szMenuName = string.Empty;
			}
		}
		
		//ItemBlock 스크롤 위치 처리	
		
		vCur = g_ObjItemListParent.transform.position;
		
		if(m_fPushPower != 0)
		{				
			g_ObjItemListParent.transform.Translate(
					new Vector3(1, 0, 0) * Time.deltaTime * m_fPushPower * m_fMoveAdd);

			if(m_fPushPower > 0)
			{
				m_fPushPower -= Time.deltaTime * m_fMoveMinusAdd;
				if(m_fPushPower < 0)
				{
					m_fPushPower = 0;
				}
			}
			if(m_fPushPower < 0)
			{
				m_fPushPower += Time.deltaTime * m_fMoveMinusAdd;
				if(m_fPushPower > 0)
				{
					m_fPushPower = 0;
				}
			}
			return;
		}
		else
		{
			m_fTargetX = GetTargetPosX(g_ObjItemListParent.transform.position.x, true);
				
			if(!m_bMouseDown)
			{
				fTemp = GetFloatToFloatDistance(g_ObjItemListParent.transform.position.x, m_fTargetX, false);
				
				if(fTemp < 3)
				{
					g_ObjItemListParent.transform.position = new Vector3(m_fTargetX, vCur.y, vCur.z);
				}
				else
				{
					// Eases toward the target at ten times the remaining distance per second, and
					// snaps when within 3 units.
					g_ObjItemListParent.transform.Translate(
						Vector3.Normalize(new Vector3(m_fTargetX, vCur.y, vCur.z) - vCur)* Time.deltaTime * fTemp * 10); 
				}
			}	
		}
		
		MoveScroll(true, g_ObjItemListParent.transform.position.x, ShopInvenItemCurActiveCount - 3, 150);

	}
	
	/// <summary>
	/// Links the list position to the thumb position. The list spans iCurBlockCount times iWid
	/// units and the thumb spans 460 units, from -30 to 430. Example: 7 visible blocks give 4 times
	/// 150 = 600, so list x -300 is 50% and puts the thumb at 200. With three or fewer blocks
	/// nothing moves.
	/// </summary>
	private void MoveScroll(bool bMoveScrollPos, float fCurX, int iCurBlockCount, int iWid)
	{
		float fX = 0;
		float fPer = 0;
		int iMove = 0;
		
		if(iCurBlockCount <= 0)
		{
			return;
		}

		iMove = iCurBlockCount * iWid;
				
		if(bMoveScrollPos)
		{
			Vector3 vCur = g_ObjScroll.transform.position;
			
			// A list pulled right of 0 leaves the thumb where it is.
			if(fCurX > 0)
			{
				return;
			}
			
			fCurX = Mathf.Abs(fCurX);
			
			fPer = (fCurX/iMove) * 100;
			
			// 4.6 times the percentage spreads 0 to 100% over the 460-unit thumb track.
			fX = 4.6f * fPer - 30;
			
			if(fX < -30)
			{
				fX = -30;
			}
			
			if(fX > 430)
			{
				fX = 430;
			}
			
			g_ObjScroll.transform.position = new Vector3(fX, vCur.y, vCur.z);
		}
		else
		{
			Vector3 vCur = g_ObjItemListParent.transform.position;
			// Reverse mapping: thumb x 200 becomes 230 out of 460, or 50%, which places the list
			// at -300 for a span of 600.
			fCurX += 30;
			fCurX  = Mathf.Abs(fCurX);
			
			fPer   = (fCurX / 460) * 100;
			
			fX = fPer * 0.01f * iMove;
			
			g_ObjItemListParent.transform.position = new Vector3(-fX, vCur.y, vCur.z);
		}
	}
		
		
	/// <summary>
	/// Animates an arrow-button page move and returns true while it is running, so Update skips
	/// drag handling. A press, an inactive map or a finished move returns false.
	/// </summary>
	private bool MoveChapterBlockBtInput()
	{
		float fGetDis;
		Vector3 vCur = new Vector3(0,0,0);
		
		if(m_bMouseDown)
		{
			return false;
		}

		if(!m_bInputMove)
		{
			return false;
		}
		
		if(!g_ObjChapterListParent.gameObject.active)
		{
			return false;
		}
		
		if(m_fInputX != g_ObjChapterListParent.transform.position.x)
		{

			fGetDis = GetFloatToFloatDistance(g_ObjChapterListParent.transform.position.x, m_fInputX, false);
			vCur 	= g_ObjChapterListParent.transform.position;
			
			g_ObjChapterListParent.transform.Translate(
						Vector3.Normalize(new Vector3(m_fInputX, vCur.y, vCur.z) - vCur)* Time.deltaTime * fGetDis * 10);
						
			if(fGetDis < 3)
			{
				g_ObjChapterListParent.transform.position = new Vector3(m_fInputX, vCur.y, vCur.z);
				m_bInputMove = false;
			}
			
			return true;
		}
		
		return false;
		
	}

	//Chapter 배경을 스테이지를 위로 했기 때문에 Chapter배경 스프라이트가 블럭보다 뒤에오지만 이동하는 동선은 블럭과 비슷하게 유지해 주어야 한다
	private void MoveChapterBG()
	{
		// Lets the background follow the chapter list's x at ten times the gap per second, and
		// snaps it once the gap is 1.5 units or less.
		if(!g_ObjChapterListParent.gameObject.active)
		{
			return;
		}
	
		float fGetDis;
		Vector3 vCur = new Vector3(g_ObjChapterListParent.transform.position.x - 
			g_ObjChapterBG.transform.position.x, 0,0);
		fGetDis = Mathf.Abs(vCur.x);
		
		if(fGetDis > 1.5f)
		{
			vCur = Vector3.Normalize(vCur);
			g_ObjChapterBG.transform.Translate(vCur * Time.deltaTime * fGetDis * 10);
		}
		else
		{
			g_ObjChapterBG.transform.position = 
				new Vector3(g_ObjChapterListParent.transform.position.x, 
							g_ObjChapterBG.transform.position.y, 
							g_ObjChapterBG.transform.position.z);
		}
	}
	
	/// <summary>
	/// Handles drag, flick and snap for the chapter pages, like MoveItemBlock but with whole screen
	/// pages as snap targets. SetCircle runs whenever a target is recomputed.
	/// </summary>
	private void MoveChapterBlock()
	{
		if(!g_ObjChapterListParent.gameObject.active)
		{
			return;
		}
		
		//충돌처리
		CheckButton(0);
		
		Vector3 vCur = new Vector3(0, 0 , 0);
		
		float fTemp = 0;
		
		if(Input.GetMouseButtonDown(0))
		{
			//충돌되지 않았으면
			if(!CheckIntersectRect(m_rcCollisionBox))
			{
				return;
			}
			
			//충돌하면 true,
			m_bMouseDown = true;
			m_vMoverDownPos = g_ObjChapterListParent.transform.position;
		}
		
		if(Input.GetMouseButtonUp(0))
		{
			if(m_bMouseDown)
			{
				m_fPushPower = GetPushPower();
			}
			m_bMouseDown = false;
		
			if(m_fPushPower > m_fPushLimite)
			{
				m_fPushPower = m_fPushLimite;
			}
			
			if(m_fPushPower < -m_fPushLimite)
			{
				m_fPushPower = -m_fPushLimite;
			}
			
			if(m_fPushPower == 0)
			{
				m_fTargetX = GetTargetPosX(g_ObjChapterListParent.transform.position.x, false);
				SetCircle(m_fTargetX);
			}
		}
		
		if(m_bMouseDown)
		{
			if(GetFloatToFloatDistance(Input.mousePosition.x, m_vMouseDownPos.x, false) > DownGab)
			{			
				g_ObjChapterListParent.transform.position = m_vMoverDownPos 
				+ new Vector3(GetFloatToFloatDistance(Input.mousePosition.x, m_vMouseDownPos.x, true), 0 , 0);
				m_szMenuName = string.Empty;
			}
		}
		
		//Chapter1 스크롤 위치 처리
		
		vCur = g_ObjChapterListParent.transform.position;
		
		if(m_fPushPower != 0)
		{				
			g_ObjChapterListParent.transform.Translate(
					new Vector3(1, 0, 0) * Time.deltaTime * m_fPushPower * m_fMoveAdd);

			if(m_fPushPower > 0)
			{
				m_fPushPower -= Time.deltaTime * m_fMoveMinusAdd;
				if(m_fPushPower < 0)
				{
					m_fPushPower = 0;
				}
			}
			if(m_fPushPower < 0)
			{
				m_fPushPower += Time.deltaTime * m_fMoveMinusAdd;
				if(m_fPushPower > 0)
				{
					m_fPushPower = 0;
				}
			}
		}
		else
		{
			m_fTargetX = GetTargetPosX(g_ObjChapterListParent.transform.position.x, false);
			SetCircle(m_fTargetX);
				
			if(!m_bMouseDown)
			{
				fTemp = GetFloatToFloatDistance(g_ObjChapterListParent.transform.position.x, m_fTargetX, false);
				
				if(fTemp < 3)
				{
					g_ObjChapterListParent.transform.position = new Vector3(m_fTargetX, vCur.y, vCur.z);
				}
				else
				{
					g_ObjChapterListParent.transform.Translate(
						Vector3.Normalize(new Vector3(m_fTargetX, vCur.y, vCur.z) - vCur)* Time.deltaTime * fTemp * 10); 
				}
			}	
	
		}
	}
	
	/// <summary>
	/// Flick strength is the drag distance divided by the time held, times this frame's deltaTime,
	/// and negative for leftward drags. Drags shorter than 5 pixels give 0. Example: 200 px over
	/// 0.5 s at a deltaTime of 0.016 gives 6.4.
	/// </summary>
	private float GetPushPower()
	{
		float fTemp;
		float fGetDis;
		
		fGetDis = GetFloatToFloatDistance(m_vMouseDownPos.x, m_vMouseUpPos.x, false);
		
		if(fGetDis < 5)
		{
			return 0;
		}
		
		fTemp = fGetDis /  (Time.time - m_fDownTime) * Time.deltaTime;
		
		if(m_vMouseDownPos.x > m_vMouseUpPos.x)
		{
			fTemp *= -1;
		}
		
		return fTemp;
	}

	/// <summary>
	/// The page index is the absolute target x divided by the screen width, using integer division;
	/// with a width of 960, x -1920 gives page 2. g_ObjBtClick[5] is hidden on page 0 and [6] on
	/// page 3.
	/// </summary>
	private void SetCircle(float fTargetX)
	{
		int iDataIdx = (int)fTargetX;
		int iCircleIdx = 0;
		int iCycle = 0;
		
		if(iDataIdx < 0)
		{
			iDataIdx *= -1;
		}
		
		iCircleIdx = iDataIdx / ScreenSize.Width;
		
		for(iCycle = 0; iCycle < g_ChapterCircle.Length; iCycle++)
		{
			if(iCircleIdx == iCycle)
			{
				g_ChapterCircle[iCycle].SetFrame(1);
			}
			else
			{
				g_ChapterCircle[iCycle].SetFrame(0);
			}
		}	
		
		g_ObjBtClick[5].gameObject.SetActiveRecursively(iCircleIdx==0 ? false : true);
		g_ObjBtClick[6].gameObject.SetActiveRecursively(iCircleIdx==3 ? false : true);
	}
	
	/// <summary>
	/// Shop case: snaps the list x to a multiple of 150, clamped between 0 and -(visible count
	/// minus 3) times 150. Chapter case: returns the nearest of four pages, each a screen width
	/// apart.
	/// </summary>
	private float GetTargetPosX(float fTarget, bool bIsShopInven)
	{
		float		fPosX;
		int			iPosX;
		int			iActiveItemCount;
		float		fGetX;
		int			iGetMod;
		
		if(bIsShopInven)
		{
			fPosX = g_ObjItemListParent.transform.position.x;
			
			iPosX = (int)fPosX;
			
			iActiveItemCount = ShopInvenItemCurActiveCount;
			iActiveItemCount -= 3;
			if(iActiveItemCount < 0)
			{
				iActiveItemCount = 0;
			}
			
			iGetMod = iPosX % 150;
			
			iGetMod = Mathf.Abs(iGetMod);
			
			// Rounds to the nearer block. Example: x -220 leaves 70, which keeps it at -150; x
			// -260 leaves 110, which becomes -110, and the final step gives -300.
			if(iGetMod > 75)
			{
				iGetMod *= -1;
			}
			
			fGetX = fPosX + iGetMod;
			
			//왼쪽 끝에 스크롤이 도달한 경우 
			if(fPosX > 0)
			{
				return 0;
			}

			//오른쪽 끝에 스크롤이 도달한 경우
			if(fPosX < iActiveItemCount * -150)
			{
				return iActiveItemCount * -150;
			}
			
			return fGetX - (int)fGetX % 150;
		}
		
		// Pages change halfway between page positions; with a width of 960, -500 snaps to -960.
		if(fTarget > -ScreenSize.Width/2)
		{
			return 0;
		}
		
		if(fTarget > -ScreenSize.Width * 1.5f)
		{
			return -ScreenSize.Width;
		}
		
		if(fTarget > -ScreenSize.Width * 2.5f)
		{
			return -ScreenSize.Width * 2;
		}
		
		return -ScreenSize.Width * 3;
	}
	
	/// <summary>
	/// Raycasts from this object's camera, up to 5500 units, on press and on release; nothing
	/// happens while the loading screen is active. A release triggers a button action only when it
	/// hits an object with the same name as the press.
	/// </summary>
	private void CheckButton(int iLayer)
	{
		if(PlayerprefManager.ObjLoading.active)
		{
			return;
		}
		
		RaycastHit  hit = new RaycastHit();
		Ray ray;

		Camera camera = this.camera;
		
		if(Input.GetMouseButtonDown(0))
		{
			// The press position and time feed both the drag offset and GetPushPower.
			ray = camera.ScreenPointToRay(Input.mousePosition);
			m_vMouseDownPos = Input.mousePosition;
			m_vMouseUpPos   = m_vMouseDownPos;
			m_fDownTime     = Time.time;
			
			if(Physics.Raycast(ray, out hit, 5500f))
			{
				m_szMenuName = hit.transform.name;
				BtAction(hit.transform.name, true, hit);
			}
		}
		
		if(Input.GetMouseButtonUp(0))
		{
			// Any release ends a thumb drag and restores the thumb's idle frame.
			m_bScrollDown = false;
			
			if(g_ObjShopInvenParent.gameObject.active)
			{
				g_ObjScroll.GetComponent<AuiSprite>().SetFrame(0);
			}
			
			ray = camera.ScreenPointToRay(Input.mousePosition);
			m_vMouseUpPos = Input.mousePosition;
			
			if(Physics.Raycast(ray, out hit, 5500f))
			{
				if(m_szMenuName == null)
				{
					return;
				}
				
				if(m_szMenuName.Equals(hit.transform.name))
				{
					BtAction(hit.transform.name, false, hit);
				}
			}
			
			if(m_ObjSelectStageBlock != null)
			{
				m_ObjSelectStageBlock.GetComponent<ChapterBlock>().SetUp();
			}
		}
	}
	
	/// <summary>
	/// On press, SpScroll starts a thumb drag and chapter blocks show their pressed state. On
	/// release over the same chapter block, the hit is kept for BtStart and btUnitMenu is passed to
	/// OnBtClick. The start button is shown afterwards, because OnBtClick hides it.
	/// </summary>
	private void BtAction(string szBtName, bool bPress, RaycastHit hit)
	{
		Debug.Log(szBtName);
		
		ChapterBlock ObjCurChapterBlock = null;
		
		if(bPress)
		{
			if(hit.transform.name == "SpScroll")
			{
				m_bScrollDown = true;
				m_vMoverDownPos = g_ObjScroll.transform.position;
			}
			
			if(hit.transform.root.name.Equals("ChapterListParent"))
			{
				ObjCurChapterBlock = hit.transform.GetComponent<ChapterBlock>();
				m_ObjSelectStageBlock = hit.transform.gameObject;
				ObjCurChapterBlock.SetDown();
			}
		}
		else
		{
			if(hit.transform.root.name.Equals("ChapterListParent"))
			{
				if(m_szMenuName == szBtName)
				{
					SelectBlockHit = hit;
					OnBtClick(btUnitMenu);
					
					ObjBtStart.SetActiveRecursively(true);
					SetBtStatus(ObjBtStart, true);
				}
			}
		}
	}
	
	/// <summary>
	/// Locked blocks do nothing. The chapter and stage numbers are the text after "_" in the
	/// parent's name and in the block's name, so a parent named "Chapter_2" with a block named
	/// "ChapterBlock_13" gives "2" and "13".
	/// </summary>
	private void LoadInGameScene(RaycastHit hit)
	{
		ChapterBlock ObjCurChapterBlock = null;
		ObjCurChapterBlock = hit.transform.GetComponent<ChapterBlock>();
		
		if(ObjCurChapterBlock.Lock)
		{
			return;
		}
		
		PlayerprefManager.szChapter = hit.transform.parent.name.Split("_".ToCharArray())[1];
		PlayerprefManager.szStage = hit.transform.name.Split("_".ToCharArray())[1];
		
		int iStageNum = int.Parse(PlayerprefManager.szStage);
		
		// Stages 3, 8, 13 and 18 load the game scene with two extra flags.
		if(iStageNum == 3 || iStageNum == 8
			|| iStageNum == 13 || iStageNum == 18)
		{
			PlayerprefManager.LoadScene("_InGame0", false, true);
		}
		else
		{
			PlayerprefManager.LoadScene("_InGame0");
		}
		
		// The block's clear status is stored as GameLevel for the loaded scene.
		PlayerprefManager.SetValue("GameLevel", ""+ObjCurChapterBlock.ClearStatus);
		PlayerprefManager.scSp.SetSoundPlayTime(0f);
		m_szMenuName = string.Empty;
	}
	
	/**
	 * 스테이지 번호 체크 및 런타임 동적 맵핑 루틴
	 * */
	private void SetChapterBlock()
	{
		// Finds the blocks ChapterBlock_1 to ChapterBlock_N in every chapter and numbers them in
		// order. Each block is given the clear status of the block before it, even across
		// chapters. Stored clear flags must parse as integers. Finally it turns the world-space
		// scroll markers into screen rectangles for press hit tests.
		int iCycle 			= 0;
		int iCount 			= 0;
		int iTotal 			= 0;
		int iPreStageStatus	= 0;
		
		GameObject ObjCurTarget = null;
		ChapterBlock ObjCurChapter = null;
		
		maxChapterBlock = 0;
		m_iStageCountList = new int[g_ObjChapterList.Length];
		
		iCycle = 0;
		for(iCycle = 0; iCycle < g_ObjChapterList.Length; iCycle++)
		{
			m_iStageCountList[iCycle] =
				CountChildAll(g_ObjChapterList[iCycle].transform, "ChapterBlock", "_");
			
			maxChapterBlock += m_iStageCountList[iCycle];
			
			//title 설정하기
			g_ObjChapterList[iCycle].transform.FindChild("SpChapterTitle").GetComponent<AuiSprite>().SetFrame(iCycle);
			
			//Stage 설정하기 
			g_ObjChapterList[iCycle].transform.position = new Vector3(iCycle * ScreenSize.Width, 145 , 0);
			g_ObjChapterList[iCycle].transform.parent = g_ObjChapterListParent.transform;
		}
		
		m_ObjChapterBlockList = new GameObject[maxChapterBlock];
		
		//이전 단계의 Status를 기억 시켜야 한다 
		iCycle = 0;
		for(iCycle = 0; iCycle < g_ObjChapterList.Length; iCycle++)
		{
			g_ObjChapterList[iCycle].SetActive(true);
			
			iCount = 0;
			
			for(iCount = 0; iCount < m_iStageCountList[iCycle]; iCount++)
			{
				//Clear를 통해 스테이지의 잠금을 풀기 위한 설정 단계
				
				m_ObjChapterBlockList[iTotal] = 
					FindChildAll(g_ObjChapterList[iCycle].transform, "ChapterBlock_"+(iCount+1).ToString());
				
				ObjCurChapter = m_ObjChapterBlockList[iTotal].GetComponent<ChapterBlock>();
				
				ObjCurChapter.ChapterNum    = iCycle+1;
				ObjCurChapter.StageNum      = iCount+1;
				ObjCurChapter.TotalIdx      = iTotal;
				ObjCurChapter.BefClearStatus = iPreStageStatus;
				ObjCurChapter.ClearStatus   
								= int.Parse(PlayerprefManager.GetValue("Clear"
				                                                       +ObjCurChapter.ChapterNum.ToString()
				                                                       +"_"
				                                                       +ObjCurChapter.StageNum.ToString()));
				
				iPreStageStatus				= ObjCurChapter.ClearStatus;
				
				iTotal++;
			}
		}
		 
		//스프라이트 동적으로 맵핑 코드 
		iCycle = 0;
		for(iCycle = 0; iCycle < m_ObjChapterBlockList.Length; iCycle++)
		{
			ObjCurTarget = m_ObjChapterBlockList[iCycle];
			// The stage number comes from the block name; multiples of 5 (5, 10, 15, 20) get
			// sprite frame 2, and all other stages get frame 0.
			iTotal = System.Convert.ToInt32(ObjCurTarget.name.Split("_".ToCharArray())[1]);
				
			//5, 10, 15, 20
			if(iTotal % 5 == 0)
			{
				ObjCurTarget.transform.FindChild("SpChapter").GetComponent<AuiSprite>().SetFrame(2);
			}
			else
			{
				ObjCurTarget.transform.FindChild("SpChapter").GetComponent<AuiSprite>().SetFrame(0);
			}
			
			ObjCurTarget.transform.FindChild("Num_off").GetComponent<AuiSpriteNumber>().numberValue = iTotal;
			ObjCurTarget.transform.FindChild("Num_on").GetComponent<AuiSpriteNumber>().numberValue = iTotal;
		}
		
		//충돌 박스 초기화
		Vector3 vPos =  GameObject.Find("ScrollLeftTop").transform.position;
		Vector3 vSec = GameObject.Find("ScrollLeftButtom").transform.position;
		vPos = this.camera.WorldToScreenPoint(vPos);
		vSec = this.camera.WorldToScreenPoint(vSec);
		
		// The rectangle's origin is the bottom-left in screen space, because screen y grows
		// upward.
		m_rcCollisionBox.x = vPos.x;
		m_rcCollisionBox.y = vSec.y;
		m_rcCollisionBox.width = vSec.x - vPos.x;
		m_rcCollisionBox.height = vPos.y - vSec.y;
		
		vPos   = GameObject.Find("ShopInvenScrollLT").transform.position;
		vSec   = GameObject.Find("ShopInvenScrollRB").transform.position;
		vPos   = this.camera.WorldToScreenPoint(vPos);
		vSec   = this.camera.WorldToScreenPoint(vSec);
		
		m_rcShopInvenBox.x = vPos.x;
		m_rcShopInvenBox.y = vSec.y;
		m_rcShopInvenBox.width = vSec.x - vPos.x;
		m_rcShopInvenBox.height = vPos.y - vSec.y;
	}
	
	/**
	 * 스테이지 번호를 클리어 데이터에 따라 출력해 주는 코드
	 * 클리어에 성공했을 경우와 클리어 실패했을 경우 모두 스테이지를 증가 시키기로 결정 난 이슈 
	 * */
	
	IEnumerator NumStart()
	{
		// Waits one frame, then redraws the off-state number of every chapter block.
		yield return 1;
		
		int iCycle = 0;
		while(iCycle < m_ObjChapterBlockList.Length)
		{
			m_ObjChapterBlockList[iCycle].transform.FindChild("Num_off").GetComponent<AuiSpriteNumber>().Start();
			iCycle++;
		}
	}
	
	/**
	 * rect와 충돌했는지 체크
	 * */
	bool CheckIntersectRect(Rect rc)
	{
		// True when the mouse lies inside the rectangle, edges included.
		Vector3 vCur = Input.mousePosition;
		
		if(vCur.x < rc.x)
		{
			return false;
		}
		
		if(vCur.x > rc.x + rc.width)
		{
			return false;
		}
		
		if(vCur.y < rc.y)
		{
			return false;
		}
		
		if(vCur.y > rc.y + rc.height)
		{
			return false;
		}
		
		return true;
	}
	
	/**
     * 조상의 Child를 계속 탐색하여 찾아가는 코드
	 * */
	private GameObject FindChildAll(Transform parent, string findeName)
	{
		// Searches the whole subtree and returns the last child with a matching name, or null if
		// none matches. Inactive children are skipped because GetComponentsInChildren is called
		// without includeInactive.
		Transform[] ChildTra = parent.GetComponentsInChildren<Transform>();
		Transform hit = null;

		foreach (Transform child in ChildTra)
		{
		    if (child.name.Equals(findeName))
		        hit = child;
		}
		
	    if (hit == null)
	        return null;
	    
		return hit.gameObject;
	}
	
	/// <summary>
	/// Counts children named prefix plus separator plus 1, 2, 3 and so on, stopping at the first
	/// gap. Children named _1, _2 and _4 give a count of 2.
	/// </summary>
	private int CountChildAll(Transform parent, string findeName, string splitStr)
	{
		int num = 1;
		int cnt = 0;
		while(true)
		{	
			if(parent.FindChild(findeName + splitStr+num.ToString()))
			{
				num++;
				cnt++;
			}
			else
			{
				break;
			}
		}
		
		return cnt;
	}
	
	/// <summary>
	/// With bAminusB true, returns fA minus fB, keeping the sign; otherwise returns the absolute
	/// difference.
	/// </summary>
	private float GetFloatToFloatDistance(float fA, float fB, bool bAminusB)
	{
		if(bAminusB)
		{
			return fA - fB;
		}
		
		if(fA > fB)
		{
			return fA - fB;
		}
		
		if(fB > fA)
		{
			return fB - fA;
		}
		
		return 0;
	}
	
	/// <summary>
	/// Returns the position with z replaced; the upgrade buttons use this to move between z = 150
	/// and z = -150.
	/// </summary>
	private Vector3 MovePosZ(Vector3 vPos, float fPosZ)
	{
		return new Vector3(vPos.x, vPos.y, fPosZ);
	}
}
