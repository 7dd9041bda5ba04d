using UnityEngine;

/// <summary>
/// 배경음과 효과음을 재생한다. PlayerprefManager.Init()이 한 번 만들고 씬이 바뀌어도 남겨둔다.
/// 소리 파일은 Resources/Sound/{ConstList 번호} 이다.
/// </summary>
public class SoundPlayer : MonoBehaviour
{
	/// <summary>
	/// 배경음
	/// </summary>
	public AudioSource	m_audioMusic;

	/// <summary>
	/// 효과음
	/// </summary>
	public AudioSource	m_audioEffect;

	void Awake()
	{
		m_audioMusic = gameObject.AddComponent<AudioSource>();
		m_audioEffect = gameObject.AddComponent<AudioSource>();
	}

	public AudioClip GetAudioClip(int iIndex)
	{
		if (iIndex < 0)
			return null;

		return Resources.Load("Sound/" + iIndex, typeof(AudioClip)) as AudioClip;
	}

	/// <summary>
	/// 효과음을 한 번 재생한다. -1은 재생하지 않는다.
	/// </summary>
	public void SoundPlayOneshot(int iIndex, float fVolume)
	{
		if (iIndex < 0)
			return;

		m_audioEffect.PlayOneShot(GetAudioClip(iIndex), fVolume);
	}

	/// <summary>
	/// 배경음을 바꿔 재생한다.
	/// </summary>
	public void SoundPlayerPlay(int iIndex, float fVolume, bool bLoop)
	{
		m_audioMusic.clip = GetAudioClip(iIndex);
		m_audioMusic.volume = fVolume;
		m_audioMusic.loop = bLoop;
		m_audioMusic.Play();
	}

	public void VolumeReset(float fVolume)
	{
		m_audioMusic.volume = fVolume;
	}

	public void SetSoundPlayTime(float fTime)
	{
		m_audioMusic.time = fTime;
	}
}
