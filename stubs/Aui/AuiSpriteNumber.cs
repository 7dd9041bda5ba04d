// Stand-in for the studio's UI kit: AuiSpriteNumber, a number drawn with digit sprites.
// The callers set numberValue and call Start() (or SetValue) to show it; the shown number is kept.
using UnityEngine;

public class AuiSpriteNumber : AuiSprite
{
	public int numberValue;

	// the number shown
	public int shownValue { get; private set; }

	public void Start()
	{
		shownValue = numberValue;
	}

	public void SetValue(int iValue)
	{
		numberValue = iValue;
		Start();
	}
}
