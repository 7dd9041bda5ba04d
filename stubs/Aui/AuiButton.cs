// Stand-in for the studio's UI kit: AuiButton, a sprite that takes touches.
// The kit hit-tests its own buttons: a touch on this object calls onButtonClick on the press and
// onButtonClickUp on the release, unless the button is disabled or hidden, a modal window is open
// and this button is not part of it, or its window is below the top window.
using UnityEngine;

public class AuiButton : AuiSprite
{
	public delegate void OnButtonClick(AuiButton sender);
	public delegate void OnButtonClickUp(AuiButton sender);

	// a modal window is open: only modal buttons take touches
	public static bool	modalActive;
	// buttons of a lower window than this take no touches
	public static int	topWindowNum;

	public OnButtonClick	onButtonClick;
	public OnButtonClickUp	onButtonClickUp;
	public bool				isModal;
	public int				thisWindowNum;

	public Camera uiCamera { get; set; }

	bool m_bPressed;

	// whether a touch on this button would be taken now
	public bool touchable
	{
		get {
			if (!enabled || !visible || !gameObject.activeInHierarchy) { return false; }
			if (modalActive && !isModal) { return false; }
			return thisWindowNum >= topWindowNum;
		}
	}

	// the touch landed on this button (the stand-in's touch names its object)
	bool HitTest()
	{
		return Input.touchObject == gameObject && touchable;
	}

	void Update()
	{
		if (Input.GetMouseButtonDown(0)) {
			m_bPressed = HitTest();
			if (m_bPressed && onButtonClick != null) {
				onButtonClick(this);
			}
		}
		else if (Input.GetMouseButtonUp(0)) {
			bool bClick = m_bPressed && HitTest();
			m_bPressed = false;
			if (bClick && onButtonClickUp != null) {
				onButtonClickUp(this);
			}
		}
	}

	void OnDisable()
	{
		m_bPressed = false;
	}
}
