// Stand-in for the carrier billing library (China Unicom). There is no carrier here: every payment answers unpaid.
// Only a test's own call (the internal AnswerPaid, seen by the test assembly alone) makes it answer paid.
using UnityEngine;

public class Pay : MonoBehaviour
{
	public delegate void OnResult(bool succeed);

	/// <summary>Called with the payment's result.</summary>
	public OnResult onResult;

	/// <summary>What the carrier answers; only tests may set it.</summary>
	internal static bool AnswerPaid;

	public void init() { Debug.Log("Pay.init"); }

	public void pay(int index)
	{
		Debug.Log("Pay.pay " + index + (AnswerPaid ? ": paid" : ": not paid"));
		if (onResult != null)
			onResult(AnswerPaid);
	}
}
