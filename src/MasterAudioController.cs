using UnityEngine;

/// <summary>
/// Holds the master volume and the volumes of music, voice and effects, and the voice language.
/// The master volume is handed to the listener every frame.
/// </summary>
public class MasterAudioController : MonoBehaviour {

	public enum VocalLanguage {
		German,
		English,
		French,
	}

	public float masterVolume = 1f;
	public float musicMasterVolume = 1f;
	public float vocalMasterVolume = 1f;
	public float soundFXMasterVolume = 1f;
	public VocalLanguage vocalLanguage;

	void Update () {
		AudioListener.volume = masterVolume;
	}
}
