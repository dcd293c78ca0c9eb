/*
 * Loads language-specific voice clips from Resources at Start, using the VocalSample member names
 * as file names inside a per-language folder. play clones the hidden "_vocal" template child,
 * attaches the clip, positions it, rejects it beyond 50 units from the camera and hands it to
 * VocalPlay for live volume and cleanup. The list methods clone the "_vocalList" template and pass
 * the samples to VocalListPlay, and playByStringname turns a sample name into an index first.
 */
using UnityEngine;

public class VocalManager : MonoBehaviour {
	
	public enum VocalSample {
		ID_INTRO_OFFICE_01,
		ID_END,
	}
	
	public string vocalFilesPathDE;
	public string vocalFilesPathEN;
	public string vocalFilesPathFR;
	private string[] vocalsIDs;
	
	public VocalManager.VocalSample vocalSample;
	public AudioClip[] vocals;
	private GameObject vocal;
	private GameObject vocalList;
	
	void Start () {
	
		// German and French keep their own voice language; every other interface language falls
		// back to English.
		if (Settings.language == Language.German) MasterAudio.masterAudioController.vocalLanguage = MasterAudioController.VocalLanguage.German;
		else if (Settings.language == Language.French) MasterAudio.masterAudioController.vocalLanguage = MasterAudioController.VocalLanguage.French;
		else MasterAudio.masterAudioController.vocalLanguage = MasterAudioController.VocalLanguage.English;

		// The array has length 1, so only ID_INTRO_OFFICE_01 gets a name (i = 0 gives that
		// member's ToString()); ID_END is never loaded.
		vocalsIDs = new string[1];
		for (int i=0; i<vocalsIDs.Length; i++) {
			VocalSample s = VocalSample.ID_INTRO_OFFICE_01 + i;
			vocalsIDs[i] = s.ToString();
		}
		
		// Both templates must be direct children with exactly these names.
		vocal = transform.Find("_vocal").gameObject;
		vocalList = transform.Find("_vocalList").gameObject;

		vocals = new AudioClip[vocalsIDs.Length];
        for (int i = 0; i < vocalsIDs.Length; i++)
        {
			if (MasterAudio.masterAudioController.vocalLanguage == MasterAudioController.VocalLanguage.German) {
            	// Resource path is folder + "/" + sample name; the "as" cast yields null if the
            	// asset is missing or is not an AudioClip.
            	vocals[i] = Resources.Load(vocalFilesPathDE + "/" + vocalsIDs[i]) as AudioClip;
			} else if (MasterAudio.masterAudioController.vocalLanguage == MasterAudioController.VocalLanguage.French) {
				vocals[i] = Resources.Load(vocalFilesPathFR + "/" + vocalsIDs[i]) as AudioClip;
			} else {
				vocals[i] = Resources.Load(vocalFilesPathEN + "/" + vocalsIDs[i]) as AudioClip;
			}
        }
	}
	
	/// <summary>
	/// vocalID indexes the loaded clips; a null parent attaches the vocal to the camera, and the
	/// method returns null when the vocal is rejected for distance.
	/// </summary>
	public GameObject play(int vocalID, Vector3 localPosition, Transform parent, float volume) {
		if (parent == null) parent = Camera.main.transform.transform;
		GameObject newVocal = Instantiate(vocal) as GameObject;
		AudioSource audioSource = newVocal.GetComponent<AudioSource>();
		audioSource.clip  = vocals[vocalID];
		newVocal.name = "vocal";
		newVocal.transform.parent = parent;
		newVocal.transform.localPosition = localPosition;
		// Squared comparison with 50 units, matching the maxDistance set below.
		if ((newVocal.transform.position - Camera.main.transform.position).sqrMagnitude > 50 * 50) {
			Destroy(newVocal);
			return null;
		}
		// VocalPlay gets the source and the base volume so it can rescale the volume each frame.
		newVocal.GetComponent<VocalPlay>().audioSource = audioSource;
		newVocal.GetComponent<VocalPlay>().volume = volume;
		newVocal.SetActive(true);
		audioSource.minDistance = 5;
		audioSource.maxDistance = 50;
		audioSource.volume = volume * MasterAudio.masterAudioController.vocalMasterVolume * MasterAudio.busControl.GetVolume(MasterAudio.BUSNAME.VOCAL);
		audioSource.Play();
		return newVocal;
	}
	
	/// <summary>
	/// The list object itself always hangs under the camera; the given parent goes into every entry
	/// instead.
	/// </summary>
	public GameObject playListAtSinglePosition(VocalManager.VocalSample[] vocalPlayList, Vector3 localPosition, Transform parent, float volume) {
		if (parent == null) parent = Camera.main.transform.transform;
		GameObject newVocalList = Instantiate(vocalList) as GameObject;
		newVocalList.transform.parent = Camera.main.transform;
		newVocalList.GetComponent<VocalListPlay>().createListSinglePosition(vocalPlayList, localPosition, parent, volume);
		newVocalList.SetActive(true);
		return newVocalList;
	}
	
	public GameObject playListAtPosition(MasterAudio.VocalListTyp[] vocalPlayList, float volume) {
		GameObject newVocalList = Instantiate(vocalList) as GameObject;
		newVocalList.transform.parent = Camera.main.transform;
		newVocalList.GetComponent<VocalListPlay>().createList(vocalPlayList, volume);
		newVocalList.SetActive(true);
		return newVocalList;
	}
	
	/// <summary>
	/// Linear search in load order; an unknown name logs an error and returns 0, so the first
	/// sample plays in its place.
	/// </summary>
	private int getIDFromString(string vocalName) {
		for (int i=0; i<vocalsIDs.Length; i++) {
			if (vocalsIDs[i] == vocalName) {
				return i;
			}
		}
		Debug.LogError("Vocal Manager: Could not find vocal Sample named: "+vocalName);
		return 0;
	}
	
	public GameObject playByStringname(string vocalName, Vector3 localPosition, Transform parent, float volume) {
		int vocalID = getIDFromString(vocalName);
		return play(vocalID, localPosition, parent, volume);
	}
}
