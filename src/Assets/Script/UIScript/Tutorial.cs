/*
 * Shows full-screen tutorial pages. Enabling the object pauses time, marks a modal window, loads
 * five page textures for the stored language and shows the first page. Numbered buttons swap
 * pages, and the close button restores time and hides the object.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour {

	public AuiButton[] TutorialBtArray;
	#region lanc const
	const int langKor		= 0;
	const int langEng		= 1;
	const int langJpn		= 2;
	#endregion
	
	public Texture[] texArray = new Texture[5];

	void OnEnable()
	{
		Time.timeScale			= 0f;
		AuiButton.modalActive	= true;
		SetTextureArray();
	}

	void OnDisable()
	{
		Time.timeScale			= 1f;
		AuiButton.modalActive	= false;
	}

	void Start () {
		for(int i = 0; i < TutorialBtArray.Length; i++)
		{
			TutorialBtArray[i].onButtonClick				= OnTutorialClick;
		}
	}

	void Update () {
	
	}

	public void SetTextureArray()
	{
		// texture array에 설정한 언어의 설명화면 이미지 추가
		int		iCount		= 0;
		// Languages 0, 1 and 2 load the _kor, _eng or _jpn images, files 1 to 5. Any other value
		// leaves texArray unchanged.
		int		iLang		= PlayerPrefs.GetInt("Language", 0);
		switch(iLang)
		{
		case langKor:

				for(iCount = 0; iCount< texArray.Length; iCount++)
				{	
					texArray[iCount]	= Resources.Load("Image/_Tutorial/bgi_toto_" + (iCount+1).ToString() + "_kor") as Texture;
				}

				break;

		case langEng:

				for(iCount = 0; iCount< texArray.Length; iCount++)
				{	
					texArray[iCount]	= Resources.Load("Image/_Tutorial/bgi_toto_" + (iCount+1).ToString() + "_eng") as Texture;
				}

				break;

		case langJpn:

				for(iCount = 0; iCount< texArray.Length; iCount++)
				{	
					texArray[iCount]	= Resources.Load("Image/_Tutorial/bgi_toto_" + (iCount+1).ToString() + "_jpn") as Texture;
				}

				break;
		}

		OnTutorialClick(TutorialBtArray[0].GetComponent<AuiButton>());
	}

	void OnTutorialClick(AuiButton sender)
	{
		int		iNum					= 0;

		if(sender.name.Equals("BtTutorialClose")) {
			Time.timeScale			= 1f;
			AuiButton.modalActive	= false;
			gameObject.SetActiveRecursively(false);
		}
		else
		{
			// Page buttons are named by index, so a button named "2" shows texArray[2], which was
			// loaded from file 3. A name that is not a number makes int.Parse throw.
			iNum						= int.Parse(sender.name);
			renderer.material.mainTexture	= texArray[iNum];
		}
	}
}
