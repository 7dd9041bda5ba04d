/*
 * Shows a floating label for a dropped item. On Start it takes the item code from this
 * GameObject's name and looks up that item's name and kind in GameData.g_xItemList. It then shows
 * the matching sprite frame, hides the other two sprites and adds one to a saved counter through
 * PlayerprefManager. Each frame after that it drifts upward, and a coroutine destroys it three
 * seconds after Start.
 */
using System;
using UnityEngine;
using System.Collections;


//####################################################################################################
//USER FUNCTIONS AREA
//####################################################################################################

///<remarks>
/// DropItemBlock
///</remarks>
#region TYPE: class, CLASS: DropItemBlock(Auto gen info)
public class DropItemBlock : MonoBehaviour {
	/// <summary>
	/// Kind indices passed to PlayerprefManager.GetItemTexIndex. The "Gift" branch reuses siHunting
	/// and the hunting sprite.
	/// </summary>
	private const int siWeapon = 0;
	private const int siArmor = 1;
	private const int siHunting = 2;

	public AuiSprite g_spWeapon;
    public AuiSprite g_spArmor;
    public AuiSprite g_spHunting;
    public TextMesh g_txtName;

	private int m_iCode = 0;
	private int m_iTexIndex = 0;
		
	void Start(){
		int iIndex = 0;
		System.String Name = System.String.Empty;
		System.String Kind = System.String.Empty;
		int iKind = 0;
		int iTemp = 0;
		
		// The GameObject name must be a plain integer string, because int.Parse throws on anything
		// else.
		m_iCode = int.Parse(this.name);
		
		// The loop never breaks, so if two entries share a code the last one wins. If no entry
		// matches, Name and Kind stay empty, no branch below runs, all three sprites stay visible
		// and the label is blank.
		for(iIndex = 0; iIndex < GameData.g_xItemList.Length; iIndex++){
			if(GameData.g_xItemList[iIndex].iCode == m_iCode ){
				Name = GameData.g_xItemList[iIndex].szFixedItemName;
				Kind = GameData.g_xItemList[iIndex].szKind;
			}
		}
		
		// Kind is compared case-sensitively: "weapon" and "cloth" are lowercase, while "Hunting"
		// and "Gift" are capitalised.
		if(Kind.Equals("weapon")){
			iKind = siWeapon;
			m_iTexIndex = PlayerprefManager.GetItemTexIndex( iKind, Name );
			g_spWeapon.SetFrame(m_iTexIndex);
			g_spArmor.visible = false;
			g_spHunting.visible = false;
			// The per-item counter key is "ItemCount" followed by the code, so code 12 uses
			// "ItemCount12". The stored value must parse as an int.
			iTemp = int.Parse( PlayerprefManager.GetValue( "ItemCount" + this.name ) );
			PlayerprefManager.SetValue("ItemCount" + this.name, (iTemp+1).ToString() );
		}
		
		if(Kind.Equals("cloth")){
			iKind = siArmor;
			m_iTexIndex = PlayerprefManager.GetItemTexIndex( iKind, Name );
			g_spArmor.SetFrame(m_iTexIndex);
			g_spWeapon.visible = false;
			g_spHunting.visible = false;
			iTemp = int.Parse( PlayerprefManager.GetValue( "ItemCount" + this.name ) );
			PlayerprefManager.SetValue("ItemCount" + this.name, (iTemp+1).ToString() );
		}
		
		if(Kind.Equals("Hunting")){
			iKind = siHunting;
			m_iTexIndex = PlayerprefManager.GetItemTexIndex( iKind, Name );
			g_spHunting.SetFrame(m_iTexIndex);
			g_spWeapon.visible = false;
			g_spArmor.visible = false;
			iTemp = int.Parse( PlayerprefManager.GetValue( "ItemCount" + this.name ) );
			PlayerprefManager.SetValue("ItemCount" + this.name, (iTemp+1).ToString() );
		}
		
		// Gift always uses frame 5 of the hunting sprite and adds to the shared "GemCount" instead
		// of a per-item count.
		if(Kind.Equals("Gift")){
			iKind = siHunting;
			m_iTexIndex = 5;
			g_spHunting.SetFrame(m_iTexIndex);
			g_spWeapon.visible = false;
			g_spArmor.visible = false;
			iTemp = int.Parse( PlayerprefManager.GetValue( "GemCount" ) );
			PlayerprefManager.SetValue("GemCount", (iTemp+1).ToString() );
		}
		
		g_txtName.text = Name;
		
		StartCoroutine(DestroyTimer(3f) );
		transform.localScale = new Vector3(0.7f, 0.7f, 1f);
	}
	
	void Update(){
		// Rises 100 units per second independent of frame rate, which is about 300 units over the
		// three-second lifetime.
		transform.position += new Vector3(0f, 1f, 0f) * 100f * Time.deltaTime;
	}
	
	IEnumerator DestroyTimer(float fWait){
		yield return new WaitForSeconds(fWait);
		Destroy(gameObject);
	}
}
#endregion
