/*
 * Drives a rat between random waypoints with a NavMeshAgent. Awake copies the positions of the
 * sibling "ratWayPoints" children, and Start destroys that object and starts the run animation.
 * Update then alternates between picking a new destination (mode 0) and walking there with
 * footstep and squeak sounds until it arrives (mode 1).
 */
using UnityEngine;

public class RatController : MonoBehaviour {

	public int mode = 0;
	public Vector3[] positions;
	private Transform wayPointList;
	private NavMeshAgent ratAgent;
	private UnityEngine.Animation ratAnimation;

	private int lastTargetPos;
	private	float soundDelayFootsteps = 0;
	private	float soundDelayPiep = 0;
	
	void Awake() {
		// The positions are copied into an array because Start destroys the waypoint object
		// afterwards.
		wayPointList = transform.parent.Find("ratWayPoints");
		positions = new Vector3[wayPointList.childCount];
		
		int i = 0;	
		foreach (Transform child in wayPointList) {	
			positions[i] = child.position;
			i++;
		}

		ratAgent = GetComponent<NavMeshAgent>();
		ratAnimation = GetComponent<UnityEngine.Animation>();

		lastTargetPos = -1;
	}

	// Use this for initialization
	void Start () {
		if (wayPointList != null) {
			Destroy(wayPointList.gameObject);
		}
		ratAnimation.Stop();
		ratAnimation.Play ("run");
		mode = 0;
	}
	
	// Update is called once per frame
	void Update () {

		if (mode == 0) {
			bool found = false;
			while (!found) {
				int rand = Random.Range(0, positions.Length);
				// This avoids picking the last target again unless only one waypoint exists. For
				// example, with three waypoints and a last target of 1, a draw of 1 is retried
				// until 0 or 2 comes up.
				if (rand != lastTargetPos || positions.Length < 2) {
					ratAgent.destination = positions[rand];
					lastTargetPos = rand;
					found = true;
				}
			}
			mode=1;
		}	else if (mode == 1) {
			soundDelayFootsteps -= Time.deltaTime;
			if (soundDelayFootsteps < 0) {
				// Adding to the timer instead of resetting it keeps a steady 0.4 s footstep rhythm
				// even when a frame overshoots.
				soundDelayFootsteps += 0.4f;
				MasterAudio.soundPlayAtPosition("footstepsRodentFast", transform.position, 1, 0);
			}
			soundDelayPiep -= Time.deltaTime;
			if (soundDelayPiep < 0) {
				soundDelayPiep += Random.Range(2.5f, 6.5f);
				MasterAudio.soundPlayAtPosition("ratSqueak", transform.position, 0.66f, 0);
			}

			if (ratAgent.remainingDistance < 0.1f) {
				mode = 0;
			}
		}

	}
	

}
