using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 초기화를 담당한다.
/// </summary>
public class InitManager : MonoBehaviour
{
	/// <summary>
	/// 초기화 완료 여부
	/// </summary>
	private bool		bStart;

	/// <summary>
	/// 배경 이미지
	/// </summary>
	public Material[]	matBG = new Material[2];

	/// <summary>
	/// 타이머
	/// </summary>
	private float		fTimer = 1.0f;

	void Start()
	{
		// Gui 크기 설정
		ScreenSize.ConvertGUISize();

		matBG[0].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		matBG[1].color = new Color(1.0f, 1.0f, 1.0f, 0.0f);

		StartCoroutine("SetStart");
	}
		
	private IEnumerator SetStart()
	{
		yield return new WaitForSeconds(0.3f);

		bStart = true;
		fTimer = 1.0f;
	}

	// Update is called once per frame
	void Update() 
	{	
		if (!bStart)
			return;

		// Timer starts at 1 and loses 1.5 per second, so the crossfade lasts about 0.67 s after
		// the 0.3 s delay.
		float fTime = Time.deltaTime * 1.5f;

		matBG[0].color += new Color(0.0f, 0.0f, 0.0f, -fTime);
		matBG[1].color += new Color(0.0f, 0.0f, 0.0f, fTime);

		fTimer -= fTime;

		if (fTimer <= 0.0f)
		{
			// Cleared first so LoadLevel is requested only once.
			bStart = false;
			Application.LoadLevel("_Title");
		}
	}
}
