/*
 * Drives one item slot in a list of shop or inventory items. OnEnable caches the slot's child
 * sprites and button, fills the add-number label, and hides the equipped mark. Callers then use
 * CheckVisible to show or hide that mark, SetBG to pick the background frame, GetAuiBt to reach
 * the slot's button, and CheckInLv to decide whether the item applies in a given list mode.
 */
using UnityEngine;

public class ItemBlock : MonoBehaviour {

	const int modeStage = 0;
	const int modeUpgrade = 1;
	const int modeShop = 2;
	const int modeInven = 3;

	public int CurIdx = 0;
	public int Code;
	public int iCostGold;
	public int iCostGem;
	public int iSellGold;
	public int iCount;
	
	public string Name;
	public string Kind;
	public int iLimiteLvMin;
	public int iLimiteLvMax;
	public int iRequireLv;
	
	//	\xAVB8\xACD1 : x2 \xBE33 \xC0BE \xC0B0
	public string szAddNumber;
	public string szDetailType;
	
	private AuiSprite      m_ObjCheckBoxSp  	= null;
	private AuiSprite      m_ObjChoiceSp    	= null;
	public  AuiButton      m_ObjItemBt      	= null;
	
	void OnEnable()
	{
		Name = gameObject.name;
		// The children "ItemEquipped", "ItemBlockBG", "ItemBt" and "textAddNum" must exist under
		// this object; FindChild and GetComponent are chained with no null check.
		m_ObjCheckBoxSp  	   = transform.FindChild("ItemEquipped").GetComponent<AuiSprite>();
		m_ObjChoiceSp    	   = transform.FindChild("ItemBlockBG") .GetComponent<AuiSprite>();
		m_ObjItemBt      	   = transform.FindChild("ItemBt")      .GetComponent<AuiButton>();
		
		// Kind must be set before the object is enabled, because Equals is called on it directly;
		// "Hunting" items show an empty label instead of szAddNumber.
		if( Kind.Equals("Hunting") == true )
		{
			transform.FindChild("textAddNum").GetComponent<TextMesh>().text = string.Empty;
		}
		else
		{
			transform.FindChild("textAddNum").GetComponent<TextMesh>().text = szAddNumber;
		}
		
		CheckVisible( false );
	}

	public AuiButton GetAuiBt()
	{
		return m_ObjItemBt;
	}
		
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Besides toggling isVisible, the mark is scaled to zero when hidden and back to one when
	/// shown, and its frame is reset to 0 either way.
	/// </summary>
	public void CheckVisible( bool bVisble )
	{
	    m_ObjCheckBoxSp.isVisible = bVisble;
		m_ObjCheckBoxSp.SetFrame( 0 );
		
		if( bVisble == true )
		{
			m_ObjCheckBoxSp.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
		}
		else
		{
			m_ObjCheckBoxSp.transform.localScale = new Vector3( 0.0f, 0.0f, 0.0f );
		}
	}
	
	public void SetBG( int iFrame )
	{
		m_ObjChoiceSp.SetFrame( iFrame );

	    // If the background's parent is inactive, the background is deactivated along with its
	    // children after its frame is set.
	    if(m_ObjChoiceSp.transform.parent.gameObject.active == false)
	    {
		    m_ObjChoiceSp.gameObject.SetActiveRecursively(false);
	    }
	}
	
	/// <summary>
	/// Shop mode passes when the hero level is inside the inclusive range, so min 5, max 10 and
	/// level 10 returns true. Inventory mode ignores the level and passes when the stored
	/// "ItemCount"+Code value is neither "0" nor empty. Every other mode returns false.
	/// </summary>
	public bool CheckInLv( int mode, int iCurHeroLv)
	{
		string szValue = string.Empty;
		if( mode == modeShop )	// \xBB\xF3\xC1\xA1\xB8\xF0\xB5\xE5
		{
		if( iCurHeroLv >= iLimiteLvMin && iCurHeroLv <= iLimiteLvMax )
			return true;
		
		return false;
		}
		
		if( mode == modeInven )	// inven\xB8\xF0\xB5\xE5
		{
			szValue = PlayerprefManager.GetValue("ItemCount"+Code.ToString());
			
			if(szValue.Equals("0") == true || szValue.Equals(string.Empty) == true)
				return false;
			else
				return true;
		}
		
		return false;
	}
}
