// Stand-in for the on-screen keyboard: it holds the text typed on it. Nothing types on it here,
// so its text is what the game last set.
using UnityEngine;

public class UIKeyBoard : MonoBehaviour
{
	public string textValue = string.Empty;
}
