/*
 * Drives a rolling stone hazard. Start links to the InGameManager on CameraInGame, scales the size
 * box and the model, scales damage by the difficulty rate, and adds a looping AudioSource. Each
 * frame, once the game has started and the hero is within g_fVisualField horizontally, the stone
 * loops its move sound, rolls along local +x and checks for overlap. A hit deals damage once,
 * snaps the stone to the hero's x, plays the hit clip and removes the stone when the clip ends. A
 * coroutine sets the volume once a second and removes stones that fall far behind.
 */
using UnityEngine;
using System.Collections;


public class StonManager : MonoBehaviour {


	const int AniIdle = 0;
	const int AniHit = 1;
	public float g_fVisualField;
	public float g_fSpeed = 8.0f;
	public int g_iDamage = 100;
	public float g_fScale = 3.0f;
	public int g_iKindIndex = 852;
	public float g_fAniSpeed = 2.0f;
	/// <summary>
	/// Half-size box for the overlap test. Start multiplies it by g_fScale, so the defaults give 90
	/// by 90.
	/// </summary>
	float fWidth = 30;
	float fHeight = 30;

	Animation m_Ani;
	string[] m_szAniList = { "idle", "hit" };
	bool m_bMove;
	bool m_bCollision;
	Vector3 m_vDir = new Vector3(1.0f, 0,0);
	GameObject m_ObjHero;
	CharacterManager m_scHero;
	float m_fHeroWidth;
	float m_fHeroHeight;
	bool m_bPlayIdleSound;
	AudioSource m_audioSource;
	GameObject m_ObjCam;
	InGameManager m_scInGame;

	void OnEnable() {
		m_Ani = GetComponent<Animation>();
	}
	// Use this for initialization
	void Start () {
		m_ObjCam = GameObject.Find("CameraInGame");
		m_scInGame = m_ObjCam.GetComponent<InGameManager>();

		fWidth *= g_fScale;
		fHeight *= g_fScale;

		m_Ani.clip = m_Ani.GetClip(m_szAniList[AniIdle]);
		m_Ani.Play();
		m_Ani["idle"].speed = g_fAniSpeed;
		transform.position = new Vector3(transform.position.x, 133, transform.position.z);
		transform.localScale = new Vector3(g_fScale, g_fScale, g_fScale);

		int iGameLevel = int.Parse(PlayerprefManager.GetValue("GameLevel"));

		// The difficulty row's percentage scales the base damage; see GetAddValueResult.
		g_iDamage = GetAddValueResult(g_iDamage, GameData.g_xStageDifficulty.iMonAddRate[iGameLevel]);

		gameObject.AddComponent<AudioSource>();
		m_audioSource = GetComponent<AudioSource>();
		m_audioSource.loop = true;
		m_audioSource.Stop();

		StartCoroutine(CheckVolume());
	}

	void SetTargetInfo() {
		m_ObjHero = GameObject.Find("0_Player").gameObject;
		m_scHero = m_ObjHero.GetComponent<CharacterManager>();
		m_fHeroWidth = m_scHero.g_fWidth;
		m_fHeroHeight = m_scHero.g_fHeight;
		m_bCollision = false;
	}

	// Checks whether you are in contact with your hero
	void CheckCollision() {
		// The flag makes the hit land only once before the stone is destroyed.
		if (m_bCollision) {
			return;
		}

		if (m_scInGame.g_bGameClear || m_scInGame.g_bGameOver) {
			return;
		}
		
		if (ColliderManager.RectInRect(transform.position, fWidth, fHeight,
		                               m_ObjHero.transform.position, m_fHeroWidth, m_fHeroHeight)) {
			m_scHero.SetDamage(g_iDamage, g_iKindIndex);
			m_bCollision = true;
			transform.position = new Vector3(m_ObjHero.transform.position.x, transform.position.y, transform.position.z);
			m_Ani.clip = m_Ani.GetClip(m_szAniList[AniHit]);
			m_Ani.Play();
			m_audioSource.Stop();
			PlayerprefManager.scSp.SoundPlayOneshot(ConstList.SL_mon_r_death, PlayerPrefs.GetFloat("EffectVolume", 0.8f));
			StartCoroutine(ObjDelete(m_Ani.clip.length));
		}
	}

	// Check for movement. However, if you're not in the Visual field
	void CheckMoveflag() {
		if (!InGameManager.m_bGameStart) {
			return;
		}
		if (GetLengthX(transform.position.x, m_ObjHero.transform.position.x) < g_fVisualField) {
			m_bMove = true;
		}
	}

	IEnumerator CheckVolume() {
		while (true) {
			yield return new WaitForSeconds(1.0f);
			// A stone ahead of the hero is heard within 800 units and silent beyond that; a stone
			// more than 800 behind is destroyed.
			if (transform.position.x > m_ObjHero.transform.position.x) {
				if (GetLengthX(m_ObjHero.transform.position.x, transform.position.x) < 800.0f) {
					m_audioSource.volume = PlayerPrefs.GetFloat("EffectVolume", 0.8f);
				}
				else {
					m_audioSource.volume = 0.0f;
				}

			}
			else {
				if (GetLengthX(m_ObjHero.transform.position.x, transform.position.x) > 800.0f) {
					Destroy(gameObject);
				}
			
			}
		}
	
	}
	// Update is called once per frame
	void Update () {
	
		if (m_audioSource.isPlaying) {
			if (m_scInGame.g_bGameClear || m_scInGame.g_bGameOver) {
				m_audioSource.Stop();
			}
		}
		// The hero is found lazily on the first Update; SetTargetInfo also clears the collision
		// flag.
		if (m_ObjHero == null) {
			SetTargetInfo();
		}
		if (!m_bMove) {
			CheckMoveflag();
			return;
		}
		if (!m_bPlayIdleSound) {
			m_audioSource.clip = PlayerprefManager.scSp.GetAudioClip(ConstList.SL_mon_r_move);
			m_audioSource.volume = PlayerPrefs.GetFloat("EffectVolume", 0.8f);
			m_audioSource.Play();
			m_bPlayIdleSound = true;
		}
		// Local space movement at g_fSpeed units per second, 8 by default. The stone is destroyed
		// once the camera is more than 1000 units past it.
		transform.Translate(m_vDir * g_fSpeed * Time.deltaTime);
		if (m_ObjCam.transform.position.x - transform.position.x > 1000.0f) {
			m_audioSource.Stop();
			Destroy(gameObject);
		}
		CheckCollision();
	}
	
	IEnumerator ObjDelete(float fWait) {
		yield return new WaitForSeconds(fWait);
		Destroy(gameObject);
	}

	/// <summary>
	/// Absolute horizontal distance; for example, 300 and 120 give 180 in either order.
	/// </summary>
	float GetLengthX(float fp, float ft) {
		if (fp > ft) {
			return fp - ft;
		}
		else {
			return ft - fp;
		}
	}

	/// <summary>
	/// Scales iOri by iRate percent and truncates. For example, 100 at rate 150 gives 150, and 33
	/// at 50 gives 16.
	/// </summary>
	int GetAddValueResult(int iOri, int iRate) {
		float defaultValue = (float)iOri;
		float rateValue = (float)iRate;
		rateValue *= 0.01f;
		defaultValue *= rateValue;

		return (int)defaultValue;
	}
}
