using UnityEngine;

/// <summary>
/// Static front of the audio system: one-shot sounds loaded from Resources/Sounds, voice lines
/// through the VocalManager and music through the MusicManager. Lives on the scene's
/// "MasterAudio" object together with its controller, bus control and music manager.
/// </summary>
public class MasterAudio : MonoBehaviour {

	// The order is the one stored in the scenes: SFX is the default of every bus field.
	public enum BUSNAME {
		SFX,
		MUSIC,
		VOCAL,
	}

	[System.Serializable]
	public class VocalListTyp {
		public VocalManager.VocalSample vocalID;
		public Transform parent;
		public Vector3 localPosition;
	}

	private static MasterAudioController s_masterAudioController;
	private static BusControl s_busControl;
	private static MusicManager s_musicManager;
	private static VocalManager s_vocalManager;

	// Each one is looked up on first use and again after a scene change destroyed the cached one,
	// so it does not matter which Awake runs first.
	public static MasterAudioController masterAudioController {
		get {
			if (s_masterAudioController == null) s_masterAudioController = FindObjectOfType<MasterAudioController>();
			return s_masterAudioController;
		}
	}

	public static BusControl busControl {
		get {
			if (s_busControl == null) s_busControl = FindObjectOfType<BusControl>();
			return s_busControl;
		}
	}

	private static MusicManager musicManager {
		get {
			if (s_musicManager == null) s_musicManager = FindObjectOfType<MusicManager>();
			return s_musicManager;
		}
	}

	private static VocalManager vocalManager {
		get {
			if (s_vocalManager == null) s_vocalManager = FindObjectOfType<VocalManager>();
			return s_vocalManager;
		}
	}

	/// <summary>
	/// Plays a sound without position at the listener. The returned object is destroyed when the
	/// sound ends.
	/// </summary>
	public static GameObject sound2DPlay(string name, float volume, float fadeIn) {
		Vector3 position = Camera.main != null ? Camera.main.transform.position : Vector3.zero;
		return playSound(name, null, position, volume, fadeIn, 0f);
	}

	public static GameObject soundPlayAtPosition(string name, Vector3 position, float volume, float fadeIn = 0f) {
		return playSound(name, null, position, volume, fadeIn, 1f);
	}

	public static GameObject soundPlayAtPositionAndFollowTransform(string name, Transform parent, Vector3 localPosition, float volume) {
		return playSound(name, parent, localPosition, volume, 0f, 1f);
	}

	/// <summary>
	/// Null when the line is refused (over 50 units from the camera); otherwise the line's object,
	/// which destroys itself when the line ends.
	/// </summary>
	public static GameObject vocalPlayAtPositionAndFollowTransform(VocalManager.VocalSample vocalID, Transform parent, Vector3 localPosition, float volume) {
		return vocalManager.play((int)vocalID, localPosition, parent, volume);
	}

	public static void musicPlayTrack(MusicManager.SoundTrackName track, float volume, float fadeIn, bool loop) {
		musicManager.PlayTrack(track, volume, fadeIn, loop);
	}

	public static void musicStopAll() {
		musicManager.StopAll();
	}

	/// <summary>
	/// Without a parent the position is a world position, with one a local position under it.
	/// </summary>
	private static GameObject playSound(string name, Transform parent, Vector3 position, float volume, float fadeIn, float panLevel) {
		AudioClip clip = Resources.Load("Sounds/" + name) as AudioClip;
		if (clip == null) {
			Debug.LogError("MasterAudio: Could not find sound named: " + name);
			return null;
		}
		GameObject soundObj = new GameObject(name);
		if (parent != null) {
			soundObj.transform.parent = parent;
			soundObj.transform.localPosition = position;
		} else {
			soundObj.transform.position = position;
		}
		AudioSource audioSource = soundObj.AddComponent<AudioSource>();
		audioSource.clip = clip;
		audioSource.loop = false;
		audioSource.panLevel = panLevel;
		SoundPlay soundPlay = soundObj.AddComponent<SoundPlay>();
		soundPlay.audioSource = audioSource;
		soundPlay.volume = volume;
		soundPlay.fadeInTime = fadeIn;
		soundPlay.fadeVolume = fadeIn > 0f ? 0f : 1f;
		soundPlay.applyVolume();
		audioSource.Play();
		return soundObj;
	}

	/// <summary>
	/// Fades a one-shot sound in, keeps it in step with the effects volume and the SFX bus, and
	/// destroys its object once playback stops.
	/// </summary>
	private class SoundPlay : MonoBehaviour {

		public AudioSource audioSource;
		public float volume;
		public float fadeInTime;
		public float fadeVolume;

		void Update () {
			if (!audioSource.isPlaying) {
				Destroy(gameObject);
				return;
			}
			if (fadeVolume < 1f) fadeVolume = Mathf.Min(1f, fadeVolume + Time.deltaTime / fadeInTime);
			applyVolume();
		}

		public void applyVolume () {
			if (busControl.busActive[(int)BUSNAME.SFX]) {
				audioSource.volume = volume * fadeVolume * masterAudioController.soundFXMasterVolume * busControl.GetVolume(BUSNAME.SFX);
			} else audioSource.volume = 0;
		}
	}
}
