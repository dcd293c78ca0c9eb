/*
 * Applies a sine head bob to the local eye height, advanced by the parent CharacterController's
 * forward velocity, and pushes the resulting world pose into MainCamera.instance each frame.
 */
using UnityEngine;

public class FirstPersonCamera : MonoBehaviour {
	//Configuration
	public float eyePosition = 1.80f;
	
	[Header("Head Bob")]
	public float bobbingAmount = 0.05f;
	public float bobbingSpeed = 2f;
	
	//Privates
	private float m_timer;
	//Objects
	private Transform m_transform;
	private CharacterController m_characterController;

	void OnEnable(){
		m_timer = 0f;
	}

	void Awake ()
	{
		m_transform = transform;
		// Looked up in Awake so it is ready before any Update; the parent must have a
		// CharacterController.
		m_characterController = m_transform.parent.GetComponent<CharacterController> ();
	}

	void  Update ()
	{
		float waveslice = 0f;
		float horizontal = Mathf.Abs (Input.GetAxis ("Horizontal"));
		float vertical = Mathf.Abs (Input.GetAxis ("Vertical"));
		if (horizontal == 0f && vertical == 0f) {
			// Zeroing the phase when there is no input makes the next step start from the resting
			// eye height.
			m_timer = 0f;
		} else {
			waveslice = Mathf.Sin (m_timer);
			float dotForward = Vector3.Dot (m_characterController.velocity, m_transform.forward);
			// Example: speed 2 times a forward velocity of 3 advances 6 radians per second, about
			// one bob cycle per second.
			m_timer += bobbingSpeed * dotForward * Time.deltaTime;
			if (m_timer > Mathf.PI * 2) {
				m_timer -= Mathf.PI * 2;
			}
		}
		Vector3 localPosition;
		localPosition.x = m_transform.localPosition.x;
		localPosition.z = m_transform.localPosition.z;
		if (waveslice != 0f) {
			// The clamped input scales the amplitude, so with the defaults y ranges from 1.75 to
			// 1.85.
			float scale = Mathf.Clamp01 (horizontal + vertical);
			float translateChange = scale * waveslice * bobbingAmount;
			localPosition.y = eyePosition + translateChange;
		} else {
			localPosition.y = eyePosition;
		}
		m_transform.localPosition = localPosition;
		MainCamera.instance.worldPosition = m_transform.position;
		MainCamera.instance.worldRotation = m_transform.rotation;
	}
}
