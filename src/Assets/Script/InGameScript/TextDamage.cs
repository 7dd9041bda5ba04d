using UnityEngine;

public class TextDamage : MonoBehaviour
{
	private Material	m_matThis;			// 자신의 마테리얼

	private float		m_fPower;			// 텍스트 상승 파워
	private Vector3		m_vStart;			// 텍스트 상승 시작 위치
	private Vector3		m_vEnd;



	void OnEnable()
	{
		// Each instance gets its own copy of the material so the red colour does not touch the
		// shared one; OnDestroy releases it.
		m_matThis		= new Material(Shader.Find("GUI/Text Shader"));
		m_matThis.mainTexture	= renderer.sharedMaterial.mainTexture;
		renderer.material		= m_matThis;
		// 마테리얼 색상 적용
		renderer.material.color	= new Color(1, 0, 0, 1);

		m_vStart		= SetStartPos();
		m_vEnd			= m_vStart + new Vector3(0, 80, 0);

		transform.position	= m_vStart;
		// The random offset lifts the text 0 to 30 units above the start, so it rises 50 to 80
		// units before the 80-unit end height removes it.
		transform.position	+= new Vector3(Random.Range(-30, 30), Random.Range(0, 31));

		m_fPower		= Random.Range(50f, 80f);
	}

	void Update()
	{
		transform.Translate(Vector3.up * m_fPower * Time.deltaTime);

		if(transform.position.y >= m_vEnd.y)
		{
			Destroy(gameObject);
		}
	}

	void OnDestroy()
	{
		Destroy(m_matThis);
	}

	// 상승상 시작 위치를 기준으로하여 Y좌표 랜덤
	Vector3 SetStartPos()
	{
		Vector3 vReturn			= transform.position;
		int iCount				= 0;

		while(true)
		{
			iCount++;

			// Y값이 최대를 넘었으면 낮추고 계산 반복
			if(vReturn.y > 760)
			{
				// The height is scaled by 0.9 each pass, at most five times. For example, 1000
				// becomes 900, then 810, then 729, and stops there.
				vReturn	= new Vector3(vReturn.x, vReturn.y*0.9f, vReturn.z);
			}else break;

			// 무한 반복 방지
			if(iCount == 5) break;
		}

		return vReturn;
	}
}
