using UnityEngine;
using System.Collections;

/// <summary>
/// 팝업창. 보여주는 가격과 지불 방법을 확인 버튼이 쓸 수 있게 들고 있다.
/// </summary>
public class Popup : MonoBehaviour
{
	/// <summary>
	/// 지불 방법 (0 골드, 1 보석, 2 없음)
	/// </summary>
	public int	CurPayType;

	/// <summary>
	/// 가격
	/// </summary>
	public int	CurPrice;
}
