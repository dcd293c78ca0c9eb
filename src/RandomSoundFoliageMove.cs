/*
 * Records its child transforms' positions at Start as sound spots, destroys the children, then
 * plays "foliageMove" at a random recorded spot after an initial 10 to 15 second wait and every
 * minDelay to maxDelay seconds after that.
 */
using UnityEngine;

public class RandomSoundFoliageMove: MonoBehaviour {
	
	public float minDelay = 5f;
	public float maxDelay = 10f;
	[Header("-------- Debug Outputs --------------------------------------------------------")]
	private float delay;
	public Vector3[] position;
	public int numPositions;
	
	void Start () {
		numPositions = 0;
		foreach (Transform T in transform){
			if (T != null)
				numPositions++;
		}
		position = new Vector3[numPositions];
		numPositions = 0;
		foreach (Transform T in transform){
			// Destroy below takes effect after the frame, so this loop still sees every child.
			position[numPositions] = T.position;
			numPositions++;
		}
		
		foreach (Transform T in transform){
			Destroy(T.gameObject);
		}
		
		this.delay = UnityEngine.Random.Range(10f, 15f);
	}
	
	void Update () {
		this.delay -= Time.deltaTime;
		if(this.delay <= 0){
			this.delay = UnityEngine.Random.Range(minDelay, maxDelay);
			// The integer Range excludes its maximum, giving an index from 0 to numPositions-1.
			int rand = UnityEngine.Random.Range(0, numPositions);
			MasterAudio.soundPlayAtPosition("foliageMove", this.position[rand], 1, 0.01f);
		}
	}
}
