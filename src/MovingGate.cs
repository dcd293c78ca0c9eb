using UnityEngine;

public class MovingGate : MonoBehaviour {

	public float minAngle = 0;
	public float maxAngle = 0;

	private float sinIndex1;
	private float sinIndex2;
	private	float speed1;
	private	float speed2;
	private	float range;

	// Use this for initialization
	void Start () {
		range = maxAngle - minAngle;
		// Each gate gets its own random speeds, so gates don't swing in step. The two ranges don't
		// overlap, so the two waves never match.
		speed1 = Random.Range(0.5f, 0.79f);
		speed2 = Random.Range(0.80f, 1.3f);
	}
	
	// Update is called once per frame
	void Update () {
		// The two quarter sines run in opposite directions at different speeds, which gives an
		// irregular swing.
		float value = 	( Mathf.Sin (sinIndex1) / 4) + ( Mathf.Sin (sinIndex2) / 4);
		sinIndex1 += speed1 * Time.deltaTime % 360;
		sinIndex2 -= speed2 * Time.deltaTime % 360;
		
		value += 0.5f;
		value = value * range + minAngle;
		
		gameObject.transform.localEulerAngles = new Vector3 (0, value, 0);
	}
}
