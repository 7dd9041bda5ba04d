/*
 * Draws one stage-select block and keeps its lock look current. Each frame, Update recomputes Lock
 * from the previous stage's clear status and redraws only when it differs from oldLock. OnEnable
 * sets oldLock to the opposite of Lock to force the first redraw, and a coroutine flips oldLock
 * every 8 s to force another. SetDown and SetUp swap the pressed and released frames for unlocked
 * blocks.
 */
using UnityEngine;
using System.Collections;

public class ChapterBlock : MonoBehaviour {

	public int ChapterNum;
	public int StageNum;
	public int TotalIdx;
	public int BefClearStatus;
	public int ClearStatus;
	bool oldLock;

	public bool Lock;
	public bool Boss;

	public AuiSprite LockSp;
	public AuiSprite BlockSp;
	public AuiSprite[] Star;
	public AuiSpriteNumber numOn;
	public AuiSpriteNumber numOff;

	/// <summary>
	/// Flipping oldLock makes the next SetLock see a change and repaint the lock sprite and stars.
	/// </summary>
	IEnumerator CheckStatusEnd() {
		while (true) {		
			yield return new WaitForSeconds(8.0f);
			oldLock = !oldLock;
		}
	}

	void Start() {
		StartCoroutine(CheckStatusEnd());
	}

	// Update is called once per frame
	void Update () {
		Lock = CheckLock ();
		SetLock ();
	}

	void SetLock() {
		if (Lock == oldLock) {
			return;
		}
	
		if (Lock) {
			LockSp.SetFrame(Boss ? 1 : 0);
			numOn.visible = false;
			numOff.visible = false;
		}
		else {
			LockSp.visible = false;
		}
		oldLock = Lock;

		// Shows as many leading stars as ClearStatus; a value of 2 lights stars 0 and 1.
		for (int i = 0; i < Star.Length; i++) {
			if (ClearStatus > i) {
				Star[i].visible = true;
			}
			else {
				Star[i].visible = false;
			}
		}
	}

	void OnEnable() {
		numOn.gameObject.SetActiveRecursively(false);
		// Every fifth stage (5, 10, 15, 20) is a boss block; chapter 4 uses its own frames 4 to 7.
		Boss = StageNum % 5 == 0 ? true : false;

		if (ChapterNum == 4) {
			if (Boss) {
				BlockSp.SetFrame(6);
			}
			else {
				BlockSp.SetFrame(4);
			}
		}

		Lock = CheckLock ();
		oldLock = !Lock;
	}

	/// <summary>
	/// Chapter 1 stage 1 is always open. Any other block is locked while BefClearStatus is 0.
	/// </summary>
	bool CheckLock() {
		if (ChapterNum == 1 && StageNum == 1) {
			return false;
		}

		if (BefClearStatus == 0) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// Frame choice: regular chapters use 1 (normal) or 3 (boss), and chapter 4 uses 5 or 7. SetUp
	/// uses the frame one lower in each case.
	/// </summary>
	public void SetDown() {
		if (Lock) {
			return;
		}


		if (ChapterNum != 4) {
			if (StageNum % 5 != 0) {
				BlockSp.SetFrame(1);
			}
			else {
				BlockSp.SetFrame(3);
			}
		}
		else {
			if (StageNum % 5 != 0) {
				BlockSp.SetFrame(5);
			}
			else {
				BlockSp.SetFrame(7);
			}
		}
		numOff.visible = false;
		numOn.visible = true;
	}

	public void SetUp() {
		if (Lock) {
			return;
		}

		if (ChapterNum != 4) {
			if (StageNum % 5 != 0) {
				BlockSp.SetFrame(0);
			}
			else {
				BlockSp.SetFrame(2);
			}
		}
		else {
			if (StageNum % 5 != 0) {
				BlockSp.SetFrame(4);
			}
			else {
				BlockSp.SetFrame(6);
			}
		}

		numOn.visible = false;
		numOff.visible = true;
	}

}
