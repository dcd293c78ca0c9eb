/*
 * Renders a cubemap from the main camera's position using this object's camera. For the first six
 * frames it renders every face. After that, Low quality renders all faces on refresh or every 60
 * seconds, while the other qualities render one face per frame and cycle through all six. Setting
 * refresh forces a full render, and Update clears it on every call.
 */
using UnityEngine;

public class RenderSkybox : MonoBehaviour {
	public Cubemap cubemap;
	public bool refresh;
	private int side;
	private float delay;
	public int firstFrames;

	void Awake () {
	}

	void	Start () {
		firstFrames = 5;
	}
	
	// Update is called once per frame
	void Update () {

		// firstFrames is set to 5 and this block runs while it is at least 0, so frames 5 down to
		// 0 give six full renders.
		if (firstFrames >= 0) {
			camera.enabled = true;
			transform.position = GameGlobals.mainCameraTransform.position;
			camera.RenderToCubemap (cubemap, 63);
			camera.enabled = false;
			firstFrames--;
		}

		if (Settings.reflectionsQuality == ReflectionsQuality.Low) {
			if (refresh) {
				camera.enabled = true;
				transform.position = GameGlobals.mainCameraTransform.position;
				camera.RenderToCubemap (cubemap, 63);
				camera.enabled = false;
			} else {
				// delay starts at 0, so the first timed render happens on the first Low-quality
				// frame and then every 60 seconds.
				delay -= Time.deltaTime;
				if (delay < 0) {
					camera.enabled = true;
					transform.position = GameGlobals.mainCameraTransform.position;
					camera.RenderToCubemap (cubemap, 63);				
					camera.enabled = false;
					delay = 60;
				}
			}
		} else if (Settings.reflectionsQuality == ReflectionsQuality.Medium) {
			if (refresh) {
				camera.enabled = true;
				transform.position = GameGlobals.mainCameraTransform.position;
				camera.RenderToCubemap (cubemap, 63);
				camera.enabled = false;
			} else {
				camera.enabled = true;
				transform.position = GameGlobals.mainCameraTransform.position;
				// 1 << side selects a single face bit: side values 0..5 give the masks 1, 2, 4, 8,
				// 16 and 32.
				camera.RenderToCubemap (cubemap, (1 << side));
				camera.enabled = false;
				side++;
				if (side >= 6) {
					side = 0;
				}
			}
		} else {
			if (refresh) {
				camera.enabled = true;
				transform.position = GameGlobals.mainCameraTransform.position;
				camera.RenderToCubemap (cubemap, 63);
				camera.enabled = false;
			} else {
				camera.enabled = true;
				transform.position = GameGlobals.mainCameraTransform.position;
				camera.RenderToCubemap (cubemap, (1 << side));
				camera.enabled = false;
				side++;
				if (side >= 6) {
					side = 0;
				}
			}
		}
		refresh = false;
	}
}
