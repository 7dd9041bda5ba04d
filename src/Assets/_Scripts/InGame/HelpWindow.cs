/*
 * Help panel. On the first Update after each enable, it reads the saved language, sets every info
 * sprite to that frame, wires each close button to deactivate the panel and shows only the close
 * button whose index equals the language number.
 */
using UnityEngine;

//####################################################################################################
//USER FUNCTIONS AREA
//####################################################################################################

///<remarks>
/// HelpWindow
///</remarks>
#region TYPE: class, CLASS: HelpWindow(Auto gen info)
public class HelpWindow : MonoBehaviour {
	public AuiButton[] BtClose;
	public AuiSprite[] SpInfo;
	
	private int m_iLanguage;
	
	private bool m_bSet;
	
	void OnEnable(){
		m_bSet = false;
	}
	
	void OnHelpWindowClose(AuiButton sender){
		this.gameObject.SetActiveRecursively(false);
	}
	
	void Update(){
		InitSet();
	}
	
	void InitSet(){
		if(m_bSet){
			return;
		}
		m_bSet = true;
		
		int iIndex = 0;
		
		m_iLanguage = PlayerPrefs.GetInt ("Language", 0);
		
		// Bounded by BtClose.Length, so SpInfo needs at least as many entries.
		for(iIndex = 0; iIndex < BtClose.Length; iIndex++){
			SpInfo[iIndex].SetFrame( m_iLanguage );
			BtClose[iIndex].onButtonClick = new AuiButton.OnButtonClick( this.OnHelpWindowClose );
			if(iIndex == m_iLanguage){
				BtClose[iIndex].gameObject.SetActiveRecursively(true);
			}else{
				BtClose[iIndex].gameObject.SetActiveRecursively(false);
			}
		}
	}
}
#endregion
