/*
 * Keeps a playing vocal's volume in step with the master vocal volume and the VOCAL bus, mutes it
 * while the bus is inactive, and destroys the object once the clip stops.
 */
using UnityEngine;

public class VocalPlay : MonoBehaviour {
	
	public AudioSource audioSource;
	public float volume;
	public MasterAudio.BUSNAME bus = MasterAudio.BUSNAME.VOCAL;
	
	void Update () {

		if (!audioSource.isPlaying) {
			Destroy(gameObject);
		} else {
			if (MasterAudio.busControl.busActive[(int)bus]){
				audioSource.volume = volume * MasterAudio.masterAudioController.vocalMasterVolume * MasterAudio.busControl.GetVolume(MasterAudio.BUSNAME.VOCAL);
			} else audioSource.volume = 0;
		}
	}
}
