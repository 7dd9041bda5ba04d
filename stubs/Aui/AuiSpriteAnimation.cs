// Stand-in for the studio's UI kit: AuiSpriteAnimation, a sprite that plays its frames over game time.
// It plays from frame 0 when it comes on, once through, and stays on its last frame (or hides with
// isAutoHide). A callback given with SetEvent is called when playback reaches that frame.
using UnityEngine;
using System.Collections.Generic;

public class AuiSpriteAnimation : AuiSprite
{
	public delegate void OnFrameEvent(AuiSpriteAnimation sender, int iFrame);

	// the art is missing: the frames of the sheet (the callers' events reach frame 12)
	public int	frameCount	= 13;
	// how long each frame shows, in game frames of 1/60 second
	public int	frameDelay	= 5;
	public bool	isPlaying	= true;
	public bool	isAutoHide;

	Dictionary<int, OnFrameEvent> m_events = new Dictionary<int, OnFrameEvent>();
	float m_fTime;

	public void SetFrameDelay(int iDelay)
	{
		frameDelay = iDelay;
	}

	public void SetEvent(OnFrameEvent callback, int iFrame)
	{
		OnFrameEvent old;
		m_events.TryGetValue(iFrame, out old);
		m_events[iFrame] = old + callback;
	}

	void OnEnable()
	{
		m_fTime = 0f;
		isPlaying = true;
		SetFrame(0);
	}

	void Update()
	{
		if (!isPlaying) {
			m_fTime = 0f;
			return;
		}
		m_fTime += Time.deltaTime;
		while (isPlaying && m_fTime + 0.0001f >= frameDelay / 60f) {
			m_fTime -= frameDelay / 60f;
			if (curFrame + 1 >= frameCount) {
				isPlaying = false;
				if (isAutoHide) { visible = false; }
				break;
			}
			SetFrame(curFrame + 1);
			OnFrameEvent callback;
			if (m_events.TryGetValue(curFrame, out callback) && callback != null) {
				callback(this, curFrame);
			}
		}
	}
}
