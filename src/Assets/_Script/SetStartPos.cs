using UnityEngine;
using System.Collections;

/// <summary>
/// 적, 코인, 돌의 시작 위치. EnemyInfo가 스폿에 맞춰 위치를 정하고, 게임 시작 때 그 자리에 놓는다.
/// </summary>
public class SetStartPos : MonoBehaviour
{
	/// <summary>
	/// 시작 위치
	/// </summary>
	public Vector3	g_vInitPos;

	/// <summary>
	/// 스폿 번호 (StageMonSpot)
	/// </summary>
	public int		g_iSpot;

	public void SetInitPos()
	{
		transform.position = g_vInitPos;
	}
}
