using UnityEngine;

/// <summary>
/// Spins the scene object named "Cube" about its Y axis at 250 degrees per second.
/// </summary>
public class LoadingScreen : MonoBehaviour {

	private GameObject cube;
	private float angle;

	// Use this for initialization
	void Start () {
		cube = GameObject.Find("Cube");
		// angle is never wrapped. It grows as long as the screen is shown.
		angle = 0;
	}
	
	// Update is called once per frame
	void Update () {
		cube.transform.localEulerAngles = new Vector3(0, angle, 0);
		angle += Time.deltaTime * 250;
	}
}
