/*
 * Shows message iTxtIndex from GameData.g_xMessage in three TextMesh rows, placed vertically by
 * how many of its lines are non-empty. The text is set once per enable. Once fLimiteTimer seconds
 * have passed since enable, the box deactivates itself and clears the rows.
 */
using System;
using UnityEngine;

//####################################################################################################
//USER FUNCTIONS AREA
//####################################################################################################

///<remarks>
/// IntroTxtBox
///</remarks>
#region TYPE: class, CLASS: IntroTxtBox(Auto gen info)
public class IntroTxtBox : MonoBehaviour {
	public int iTxtIndex;
	private int iLineCount;
	
	public TextMesh[] txtMesh;
	
	private float fShowTimer;
	
	public float fLimiteTimer;
	
	private bool bTxtSet;
	
	private string[] szStr = new string[3];
	
	void OnEnable(){
		bTxtSet = false;
		fShowTimer = 0f;
	}
	
	void SetLocalPosY(Transform trans, float fY){
		trans.localPosition = new Vector3( trans.localPosition.x, fY, trans.localPosition.z );
	}
	
	void Update(){
		
		fShowTimer += Time.deltaTime;
		
		// Time.deltaTime accumulates, so this limit follows Time.timeScale.
		if( fShowTimer > fLimiteTimer ){
			this.gameObject.SetActiveRecursively(false);
			txtMesh[0].text = string.Empty;
			txtMesh[1].text = string.Empty;
			txtMesh[2].text = string.Empty;
		}
		
		if(bTxtSet){
			return;
		}
		
		int iIndex = 0;
		
		iLineCount = 0;
		
		szStr[0] = GameData.g_xMessage[iTxtIndex].szMain;
		szStr[1] = GameData.g_xMessage[iTxtIndex].szSub0;
		szStr[2] = GameData.g_xMessage[iTxtIndex].szSub1;
		
		for(iIndex = 0; iIndex < szStr.Length; iIndex++){
			txtMesh[iIndex].text = string.Empty;
			// Only the count of non-empty strings picks the layout. The rows are filled from
			// szMain onward.
			if( !szStr[iIndex].Equals( string.Empty ) ){
					iLineCount++;
			}
		}
		
		switch(iLineCount){
			
			// A single line goes in the middle row at y 10, between the 40 and -20 slots.
			case 1:
				txtMesh[1].text = szStr[0];
				txtMesh[0].text = string.Empty;
				txtMesh[2].text = string.Empty;
				
				SetLocalPosY(txtMesh[0].transform, 40f);
				SetLocalPosY(txtMesh[1].transform, 10f);
				SetLocalPosY(txtMesh[2].transform, -20f);
				break;
				
			// Two lines sit at 25 and -5, which is 30 apart and centred on 10. Row 2 keeps its
			// previous position.
			case 2:
				txtMesh[0].text = szStr[0];
				txtMesh[1].text = szStr[1];
				txtMesh[2].text = string.Empty;
				
				SetLocalPosY(txtMesh[0].transform, 25f);
				SetLocalPosY(txtMesh[1].transform, -5f);
				break;
				
			case 3:
				txtMesh[0].text = szStr[0];
				txtMesh[1].text = szStr[1];
				txtMesh[2].text = szStr[2];
				
				SetLocalPosY(txtMesh[0].transform, 40f);
				SetLocalPosY(txtMesh[1].transform, 10f);
				SetLocalPosY(txtMesh[2].transform, -20f);
				
				break;
				
		}
		
		// With a count of 0 no case runs, so every row stays empty.
		bTxtSet = true;
	}
}
#endregion
