using UnityEngine;

/// <summary>
/// Music and button sounds for every scene; it lives through scene loads. On/off is saved in
/// PlayerPrefs ("Music", "Sound"), on for a new player; the toggles return the new state as the
/// index into the OfOn sprite arrays: 1 on, 0 off.
/// </summary>
public class SoundManager : MonoBehaviour
{
	public static SoundManager Instance;
	public AudioSource musicSource;
	public AudioSource soundSource;
	public AudioClip[] musicClips;
	public AudioClip[] soundClips;

	void Awake ()
	{
		Instance = this;
		DontDestroyOnLoad (gameObject);
	}

	public void PlayMusic (int index)
	{
		musicSource.clip = musicClips [index];
		musicSource.loop = true;
		musicSource.volume = isMusicOnOff () ? 1 : 0;
		musicSource.Play ();
	}

	public void PlaySound (int index)
	{
		soundSource.volume = isSoundOnOff () ? 1 : 0;
		soundSource.PlayOneShot (soundClips [index]);
	}

	public int ToggleMusicVolum ()
	{
		return Toggle ("Music", musicSource);
	}

	public int ToggleSoundVolum ()
	{
		return Toggle ("Sound", soundSource);
	}

	public bool isMusicOnOff ()
	{
		return PlayerPrefs.GetInt ("Music", 1) == 1;
	}

	public bool isSoundOnOff ()
	{
		return PlayerPrefs.GetInt ("Sound", 1) == 1;
	}

	int Toggle (string key, AudioSource source)
	{
		int state = 1 - PlayerPrefs.GetInt (key, 1);
		PlayerPrefs.SetInt (key, state);
		PlayerPrefs.Save ();
		source.volume = state;
		return state;
	}
}
