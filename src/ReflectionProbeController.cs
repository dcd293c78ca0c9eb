/*
 * Renders a reflection cubemap once from the probe position of the current room. Start registers
 * this controller in GameGlobals and stores each child of "Probes" in an array indexed by its room
 * ID. Update waits about one second, renders all faces, and then parks in mode -1.
 */
using UnityEngine;

public class ReflectionProbeController : MonoBehaviour {

	public enum DebugRefQuality
	{
		LOW,
		MEDIUM,
		HIGH
	}

	public bool refreshNow = false;
	public bool levelOnlyNeedsLowSetting = false;

	public Cubemap cubemap;

	public int mode = 0;

	private float delay = 0;
	private Camera reflectionCamera;
	/// <summary>
	/// This is a fixed capacity: room IDs outside 0..127 are logged and skipped, and their slot
	/// stays at the zero vector.
	/// </summary>
	private int numReflectionProbes = 128;

	// Position of all reflect probes
	private Vector3[] reflectionProbePositions;

	public int currentRoom;
	public int lastRoom;
	public DebugRefQuality debugReflectionQuality;

	// Use this for initialization
	void Start () {
		GameGlobals.reflectionProbeController = this.gameObject.GetComponent<ReflectionProbeController>();
		reflectionCamera = transform.Find("ReflectionCamera").gameObject.GetComponent<Camera>();
		refreshNow = false;

		reflectionProbePositions = new Vector3[numReflectionProbes];
		Transform probes = transform.Find("Probes"); 

		foreach (Transform child in probes) {
			int roomID = child.gameObject.GetComponent<ReflectionProbe>().roomID;
			if (roomID >= 0 && roomID < numReflectionProbes) {
				reflectionProbePositions[roomID] = child.transform.position;
			} else {
				Debug.LogWarning ("Reflectionprobe with wrong Room ID. Room ID = " + roomID);
			}
		}

		delay = 1;
		mode = 0;
	}
	
	// Update is called once per frame
	void Update () {

		if (mode == 0) {
			delay -= Time.deltaTime;
			if (delay < 0) {
				mode = 1;
			}
		} else if (mode == 1) {
			reflectionCamera.enabled = true;
			// currentRoom indexes the array directly, so it must stay within 0..127.
			reflectionCamera.transform.position = reflectionProbePositions[currentRoom];				
	
			// The mask 63 has all six face bits set, so every cubemap face is rendered.
			reflectionCamera.RenderToCubemap(cubemap, 63);
			
			reflectionCamera.enabled = false;
			refreshNow = false;
			mode = -1;
		}
	}
}
