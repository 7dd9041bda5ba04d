// Stand-in for the app store's billing library. There is no store here: every purchase answers unpaid.
// Only a test's own call (the internal AnswerPaid, seen by the test assembly alone) makes it answer paid.
using UnityEngine;

public static class StoreLib
{
	public delegate void OnResult(bool succeed, int index);

	/// <summary>What the store answers; only tests may set it.</summary>
	internal static bool AnswerPaid;

	public static void BuyItem(int index, OnResult callback)
	{
		Debug.Log("StoreLib.BuyItem " + index + (AnswerPaid ? ": paid" : ": not paid"));
		callback(AnswerPaid, index);
	}

	/// <summary>Hides the store's banner ad; the stand-in shows none.</summary>
	public static void HideAd() { }
}
