using UnityEngine;
using System.Collections;

/// <summary>
/// 날아가는 공격. 방향(g_vDir)으로 떨어지거나, 대상(g_ObjTarget)을 따라간다.
/// 맞아서 태그가 바뀌면 szKeepTag는 태그를 되돌리고(계속 때린다), szDestroy는 사라진다.
/// </summary>
public class missile : MonoBehaviour
{
	private const float lifeTime = 5f;
	private const float groundY = -100f;

	/// <summary>
	/// 따라갈 대상
	/// </summary>
	public GameObject	g_ObjTarget;

	/// <summary>
	/// 대상을 향해 날아간다
	/// </summary>
	public bool			MoveToTarget;

	/// <summary>
	/// 날아가는 방향을 바라본다
	/// </summary>
	public bool			TargetAngle;

	/// <summary>
	/// 떨어지면서 돈다 (초당 g_fDownRot 도)
	/// </summary>
	public bool			DownRot;
	public float		g_fDownRot;

	/// <summary>
	/// 대상이 없을 때 날아가는 방향
	/// </summary>
	public Vector3		g_vDir;

	/// <summary>
	/// 초당 속도
	/// </summary>
	public float		g_fSpeed;

	public string		szKeepTag = string.Empty;
	public string		szDestroy = string.Empty;

	private float		m_fTime;

	void Start()
	{
		if (!szKeepTag.Equals(string.Empty))
			StartCoroutine(CheckKeepTag());
	}

	IEnumerator CheckKeepTag()
	{
		while (true)
		{
			yield return new WaitForSeconds(1.0f);

			if (!tag.Equals(szKeepTag))
				tag = szKeepTag;
		}
	}

	void Update()
	{
		if (!szDestroy.Equals(string.Empty) && !tag.Equals(szDestroy))
		{
			Destroy(gameObject);
			return;
		}

		m_fTime += Time.deltaTime;

		if (m_fTime > lifeTime || transform.position.y < groundY)
		{
			Destroy(gameObject);
			return;
		}

		Vector3 vDir = g_vDir;

		if (MoveToTarget && g_ObjTarget != null)
		{
			vDir = g_ObjTarget.transform.position - transform.position;
			vDir.z = 0f;
		}

		vDir = Vector3.Normalize(vDir);

		float fMove = g_fSpeed * Time.deltaTime;

		if (MoveToTarget && g_ObjTarget != null && Vector3.Distance(transform.position, g_ObjTarget.transform.position) < fMove)
			transform.position = g_ObjTarget.transform.position;
		else
			transform.position += vDir * fMove;

		if (TargetAngle && vDir != Vector3.zero)
			transform.rotation = Quaternion.Euler(0f, 0f, Mathf.Atan2(vDir.y, vDir.x) * Mathf.Rad2Deg);

		if (DownRot)
			transform.Rotate(0f, 0f, g_fDownRot * Time.deltaTime);
	}
}
