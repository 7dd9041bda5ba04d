/*
 * Plays the szStart clip on the attached Animation, then, if szIdle has names, a coroutine that
 * restarts itself plays a random idle clip after each clip ends, with 0.1 s and later 0.5 s of
 * slack.
 */
using UnityEngine;
using System.Collections;

public class AniPlayer : MonoBehaviour {
	
	Animation Ani;
	public string szStart;
	public string[] szIdle;

	// Use this for initialization
	void Start () {
		Ani = GetComponent<Animation>();
		Ani.clip = Ani.GetClip(szStart);
		Ani.Play();

		if (szIdle.Length == 0) {
			return;
		}

		StartCoroutine(NextAni(Ani.clip.length + 0.1f));
	}

	IEnumerator NextAni(float fWait) {
		yield return new WaitForSeconds(fWait);
		Ani.clip = Ani.GetClip(szIdle[Random.Range(0, szIdle.Length)]);
		Ani.Play();

		StartCoroutine(NextAni(Ani.clip.length + 0.5f));
	}

	// Update is called once per frame
	void Update () {
	}
}
