using UnityEngine;

public class RotateToCam : MonoBehaviour {

	float xAngle;
	float zAngle;
	// Use this for initialization
	void Start () {
		xAngle = this.transform.localEulerAngles.x;
		zAngle = this.transform.localEulerAngles.z;
	}
	
	// Update is called once per frame
	void Update () {
		// Only the yaw follows the camera. X and Z stay at their starting tilt.
		this.transform.localEulerAngles = new Vector3(xAngle,GameGlobals.mainCamera.transform.eulerAngles.y,zAngle);
	}
}
