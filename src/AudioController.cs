using UnityEngine;

/// <summary>
/// Plays the clips set in the inspector by name: one looping source for the music, one for the
/// sounds. The music plays and resumes only while the music setting is on, the sounds only while
/// the effects setting is on.
/// </summary>
public class AudioController : MonoBehaviour {

	public static AudioController Instance;

	public AudioClip[] clips;

	AudioSource music;
	AudioSource sound;

	GameData data = GameData.Instance;

	void Awake () {
		Instance = this;
		music = gameObject.AddComponent<AudioSource> ();
		music.loop = true;
		sound = gameObject.AddComponent<AudioSource> ();
	}

	AudioClip GetClip (string name) {
		foreach (AudioClip clip in clips) {
			if (clip.name == name) {
				return clip;
			}
		}
		Debug.Log ("AudioController: no clip " + name);
		return null;
	}

	public void PlayBGM (string name, float volume) {
		music.clip = GetClip (name);
		music.volume = volume;
		if (data.Music == 1) {
			music.Play ();
		}
	}

	public void PauseBGM () {
		music.Pause ();
	}

	public void ReplayBGM () {
		if (data.Music == 1) {
			music.UnPause ();
		}
	}

	public void StopBGM () {
		music.Stop ();
	}

	public void PlaySound (string name, float volume = 1f) {
		if (data.Effect == 1) {
			sound.PlayOneShot (GetClip (name), volume);
		}
	}
}
