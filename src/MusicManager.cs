using UnityEngine;

/// <summary>
/// Plays one music track at a time from Resources/Music on its own AudioSource; a new track
/// replaces the old one.
/// </summary>
public class MusicManager : MonoBehaviour {

	// Clip file names are the enum names.
	public enum SoundTrackName {
		TRACK_01,
		TRACK_02,
		TRACK_03,
		TRACK_04,
		TRACK_05,
		TRACK_06,
		TRACK_07,
		TRACK_08,
		TRACK_09,
		TRACK_10,
		TRACK_11,
	}

	private AudioSource audioSource;
	private float volume;
	private float fadeInTime;
	private float fadeVolume;

	/// <summary>
	/// The track fades in from silence over fadeIn seconds; a fadeIn of 0 starts at full volume.
	/// </summary>
	public void PlayTrack(SoundTrackName track, float volume, float fadeIn, bool loop) {
		AudioClip clip = Resources.Load("Music/" + track) as AudioClip;
		if (clip == null) {
			Debug.LogError("MusicManager: Could not find track named: " + track);
			return;
		}
		// Made on first use, so a track can be started before this object's Awake.
		if (audioSource == null) audioSource = gameObject.AddComponent<AudioSource>();
		audioSource.Stop();
		audioSource.clip = clip;
		audioSource.loop = loop;
		this.volume = volume;
		fadeInTime = fadeIn;
		fadeVolume = fadeIn > 0f ? 0f : 1f;
		applyVolume();
		audioSource.Play();
	}

	public void StopAll() {
		if (audioSource != null) audioSource.Stop();
	}

	void Update () {
		if (audioSource == null || !audioSource.isPlaying) return;
		if (fadeVolume < 1f) fadeVolume = Mathf.Min(1f, fadeVolume + Time.deltaTime / fadeInTime);
		applyVolume();
	}

	private void applyVolume() {
		if (MasterAudio.busControl.busActive[(int)MasterAudio.BUSNAME.MUSIC]) {
			audioSource.volume = volume * fadeVolume * MasterAudio.masterAudioController.musicMasterVolume * MasterAudio.busControl.GetVolume(MasterAudio.BUSNAME.MUSIC);
		} else audioSource.volume = 0;
	}
}
