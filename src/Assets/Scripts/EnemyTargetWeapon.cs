/*
 * Moves an enemy projectile in an arc, at 350 units per second, from where it starts to the
 * target's position as fixed at Start, or to 400 units left if there is no target; Update destroys
 * it once its tag is no longer EnemyCollider or the path is done.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 적이 던지는 무기. TargetWeapon(영웅 쪽)처럼 대상(m_gObjTarget)을 향해 포물선으로 날아간다.
/// 이름("HitOne^폭^높이^데미지")과 태그(EnemyCollider)로 ColliderManager가 맞았는지 본다.
/// 맞거나(태그가 바뀌면) 목표 지점에 닿으면 사라진다.
/// </summary>
public class EnemyTargetWeapon : MonoBehaviour
{
	private const float speed = 350f;
	private const float heightRate = 0.25f;

	public GameObject	m_gObjTarget;

	private Vector3		m_vStart;
	private Vector3		m_vTargetPos;
	private float		m_fTotalDist;
	private float		m_fDist;

	void Start()
	{
		tag = "EnemyCollider";
		m_vStart = transform.position;

		if (m_gObjTarget != null)
			m_vTargetPos = new Vector3(m_gObjTarget.transform.position.x, m_gObjTarget.transform.position.y, m_vStart.z);
		else
			m_vTargetPos = m_vStart + new Vector3(-400f, 0f, 0f);

		// At least 1, so the rate never divides by zero when the start and the target coincide.
		m_fTotalDist = Mathf.Max(Vector3.Distance(m_vStart, m_vTargetPos), 1f);
	}

	void Update()
	{
		if (!tag.Equals("EnemyCollider") || m_fDist >= m_fTotalDist)
		{
			Destroy(gameObject);
			return;
		}

		m_fDist = Mathf.Min(m_fDist + speed * Time.deltaTime, m_fTotalDist);

		float fRate = m_fDist / m_fTotalDist;
		// The term 4·r·(1−r) peaks at 1 halfway, so a 400-unit path rises 400 × 0.25 = 100 units
		// at r = 0.5 and is back to 0 at both ends.
		float fHeight = m_fTotalDist * heightRate * 4f * fRate * (1f - fRate);

		transform.position = Vector3.Lerp(m_vStart, m_vTargetPos, fRate) + new Vector3(0f, fHeight, 0f);
	}
}
