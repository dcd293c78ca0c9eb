using UnityEngine;

public class PlayVideoTexture : MonoBehaviour {

	public MovieTexture videoTexture;

	// Use this for initialization
	void Start () {
		videoTexture.Play();
	}
	
	// Update is called once per frame
	void Update () {
		// Restarts the movie once it ends, so it plays in a loop.
		if (!videoTexture.isPlaying) {
			videoTexture.Stop();
			videoTexture.Play();	
		}	
	}
}
