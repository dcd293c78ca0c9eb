/*
 * Plays a list of vocal samples one after another. Each create method copies the list, stores the
 * volume and starts the first entry through MasterAudio.vocalPlayAtPositionAndFollowTransform.
 * Update starts the next entry whenever the current vocal object is gone, and destroys this
 * GameObject after the last one.
 */
using UnityEngine;

public class VocalListPlay : MonoBehaviour {
	
	public MasterAudio.VocalListTyp[] vocalList; 
	public int current;
	public int numSamples;
	private GameObject vocal;
	private float voiceVolume;
	
		
	/// <summary>
	/// Copies the entries so later changes to the caller's array do not affect playback; the array
	/// must hold at least one entry, because the first one starts at once.
	/// </summary>
	public void createList (MasterAudio.VocalListTyp[] vocals, float volume) {
		this.voiceVolume = volume;
		this.vocalList = new MasterAudio.VocalListTyp[vocals.Length];
		for (int i=0; i<vocals.Length; i++) {
			this.vocalList[i] = vocals[i];
		}
		current = 0;
		numSamples = vocals.Length;
		vocal = MasterAudio.vocalPlayAtPositionAndFollowTransform(vocalList[current].vocalID, vocalList[current].parent, vocalList[current].localPosition, voiceVolume);
		return;
	}
	
	
	/// <summary>
	/// Every entry shares the same local position and parent.
	/// </summary>
	public void createListSinglePosition (VocalManager.VocalSample[] vocals, Vector3 position, Transform parent, float volume) {
		this.voiceVolume = volume;
		this.vocalList = new MasterAudio.VocalListTyp[vocals.Length];
		for (int i=0; i<vocals.Length; i++) {
			this.vocalList[i] = new MasterAudio.VocalListTyp();
			this.vocalList[i].vocalID = vocals[i];
			this.vocalList[i].localPosition = position;
			this.vocalList[i].parent = parent;
		}
		current = 0;
		numSamples = vocals.Length;
		vocal = MasterAudio.vocalPlayAtPositionAndFollowTransform(vocalList[current].vocalID, vocalList[current].parent, vocalList[current].localPosition, voiceVolume);
		return;
	}
		
	void Update () {
		
		// A destroyed or never-created object compares equal to null in Unity, so both a finished
		// sample and one that never started move the list forward.
		if (vocal==null) {
			current++;
			if (current>=numSamples) {
				GameObject.Destroy(gameObject);
			} else {
				vocal = MasterAudio.vocalPlayAtPositionAndFollowTransform(vocalList[current].vocalID, vocalList[current].parent, vocalList[current].localPosition, voiceVolume);
			}
		}
	}
}
