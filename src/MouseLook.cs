using UnityEngine;

/// MouseLook rotates the transform based on the mouse delta.
/// Minimum and Maximum values can be used to constrain the possible rotation

/// To make an FPS style character:
/// - Create a capsule.
/// - Add a rigid body to the capsule
/// - Add the MouseLook script to the capsule.
///   -> Set the mouse look to use MouseX.

/// - Make the MainCamera a child of the capsule.

[AddComponentMenu("Camera-Control/Mouse Look")]
public class MouseLook : MonoBehaviour  {
	public enum RotationAxes {
		MouseXAndY = 0,
		MouseX = 1,
		MouseY = 2
	}
    public RotationAxes axes = RotationAxes.MouseXAndY;
    private float rotationY = 0f;

    public float sensitivityX = 15f;
    public float sensitivityY = 15f;

	public float minimumX = -360f;
	public float maximumX = 360f;

	public float minimumY = -60f;
	public float maximumY = 60f;

	void Update(){
		float invert = Settings.invertMouseAxis ? -1 : 1;
		// Settings.mouseSensitivityFactor is divided by 4, so a factor of 4 gives a multiplier of
		// 1 and a factor of 2 halves the turn speed.
		float sensitivity = Settings.mouseSensitivityFactor / 4;

		if (axes == RotationAxes.MouseXAndY)
		{
			// Yaw is read back from the transform each frame, so only the pitch is accumulated in
			// rotationY.
			float rotationX = transform.localEulerAngles.y + Input.GetAxis("Mouse X") * sensitivityX * sensitivity;
		
			rotationX = Mathf.Clamp (rotationX, minimumX, maximumX);

			rotationY += Input.GetAxis("Mouse Y") * sensitivityY * sensitivity * invert;
			rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
		
			// Pitch is negated so that moving the mouse up tilts the view up.
			transform.localEulerAngles = new Vector3(-rotationY, rotationX, 0);
		}
		else if (axes == RotationAxes.MouseX)
		{
			// In this mode the clamp limits the per-frame turn, not the absolute yaw.
			float rotationX = Input.GetAxis("Mouse X") * sensitivityX * sensitivity;
			rotationX = Mathf.Clamp (rotationX, minimumX, maximumX);
		
			transform.Rotate(0, rotationX, 0);
		}
		else
		{
			rotationY += Input.GetAxis("Mouse Y") * sensitivityY * sensitivity * invert;
			rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
		
			transform.localEulerAngles = new Vector3(-rotationY, transform.localEulerAngles.y, 0);
		}
	}
	
	/// <summary>
	/// Freezing the rigidbody's rotation stops physics from fighting the mouse rotation.
	/// </summary>
	void Start ()
    {
		// Make the rigid body not change rotation
   		if (rigidbody)
			rigidbody.freezeRotation = true;
	}
}
