/*
 * Bobs the camera on its local Y around m_midpoint with a sine wave whose phase advances with
 * forward velocity, then copies the resulting world pose to GameGlobals.mainCameraTransform.
 */
using UnityEngine;

public class FirstPersonCamSet : MonoBehaviour {
	public float m_midpoint = 1.75f;
	public float m_bobbingAmount = 0.06f;
	public float m_bobbingSpeed = 6.0f;
	
	private float m_timer;
	//Objects
	private Transform m_transform;
	private CharacterController m_characterController;
	
	void OnEnable(){
		m_timer = 0f;
	}
	
	void Start ()
	{
		m_transform = transform;
		// Requires the parent to carry a CharacterController; its velocity drives the bob speed.
		m_characterController = m_transform.parent.GetComponent<CharacterController> ();
	}
	
	void  Update ()
	{
		float waveslice = 0f;
		float horizontal = Mathf.Abs (Input.GetAxis ("Horizontal"));
		float vertical = Mathf.Abs (Input.GetAxis ("Vertical"));
		if (horizontal == 0f && vertical == 0f) {
			// No input resets the phase, so the next bob starts from sine 0 at the midpoint.
			m_timer = 0f;
		} else {
			waveslice = Mathf.Sin (m_timer);
			float dotForward = Vector3.Dot (m_characterController.velocity, m_transform.forward);
			// The sine is sampled before the phase advances; moving backward gives a negative dot
			// and runs the phase backward.
			m_timer += m_bobbingSpeed * dotForward * Time.deltaTime;
			if (m_timer > Mathf.PI * 2) {
				m_timer -= Mathf.PI * 2;
			}
		}
		Vector3 localPosition;
		localPosition.x = m_transform.localPosition.x;
		localPosition.z = m_transform.localPosition.z;
		if (waveslice != 0f) {
			// Example: full forward plus full strafe clamps to 1, so with the defaults y swings
			// between 1.69 and 1.81.
			float scale = Mathf.Clamp01 (horizontal + vertical);
			float translateChange = scale * waveslice * m_bobbingAmount;
			localPosition.y = m_midpoint + translateChange;
		} else {
			localPosition.y = m_midpoint;
		}
		m_transform.localPosition = localPosition;
		GameGlobals.mainCameraTransform.position = m_transform.position;
		GameGlobals.mainCameraTransform.rotation = m_transform.rotation;
	}
}
