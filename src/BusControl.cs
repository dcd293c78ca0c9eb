using UnityEngine;

/// <summary>
/// Volume and on/off switch per bus (MasterAudio.BUSNAME). A bus without an entry in busVolumes
/// plays at volume 1.
/// </summary>
public class BusControl : MonoBehaviour {

	public BusVolume[] busVolumes;

	// Indexed by (int)MasterAudio.BUSNAME; a bus that is off is silenced, not stopped.
	public bool[] busActive;

	public BusControl() {
		busVolumes = new BusVolume[0];
		busActive = new bool[System.Enum.GetValues(typeof(MasterAudio.BUSNAME)).Length];
		for (int i = 0; i < busActive.Length; i++) {
			busActive[i] = true;
		}
	}

	public float GetVolume(MasterAudio.BUSNAME bus) {
		for (int i = 0; i < busVolumes.Length; i++) {
			if (busVolumes[i].busId == bus) {
				return busVolumes[i].busVolume;
			}
		}
		return 1f;
	}
}
