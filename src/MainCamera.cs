/*
 * A lazily found singleton. The first read of instance finds the object named "MainCamera", caches
 * its component and calls Initialize. Initialize fills the transform and effect fields the other
 * members read, so those members need a reference obtained through instance.
 */
using UnityEngine;

/// <summary>
/// Manages MainCamera.
/// </summary>
public class MainCamera : MonoBehaviour {
	
	/// <summary>
	/// The transform.
	/// </summary>
	private Transform m_transform;
	
	/// <summary>
	/// The lens dirtiness component.
	/// </summary>
	private LensDirtiness m_lensDirtiness;
	
	/// <summary>
	/// The antialiasing.
	/// </summary>
	private AntialiasingAsPostEffect m_antialiasing;

    private static MainCamera s_instance;
	
	
	/// <summary>
	/// When no camera is found, this logs an error, returns null and searches again on the next
	/// read.
	/// </summary>
	public static MainCamera instance {
		get {
			if(s_instance == null) {
				GameObject camGO = GameObject.Find("MainCamera");
				if(camGO != null) {
					s_instance = camGO.GetComponent<MainCamera>();
				}
				if(s_instance == null) {
					Debug.LogError("Error! Main Camera is not present in scene!");
				} else {
					s_instance.Initialize();
				}
			}
			return s_instance;
		}
	}

	public Vector3 worldPosition { get { return m_transform.position; } set { m_transform.position = value; } }
	public Quaternion worldRotation { get { return m_transform.rotation; } set { m_transform.rotation = value; } }

	public Ray GetViewportRay() {
		// Casts the ray through the centre of the view.
		return camera.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0f));
	}
	
	public LensDirtiness lensDirtiness {
		get { return m_lensDirtiness; }
	}
	
	public AntialiasingAsPostEffect antialiasing {
		get { return m_antialiasing; }
	}
	
	/// <summary>
	/// Returns early if there is no parent. Otherwise the local resets become world values, which
	/// moves the camera to the origin.
	/// </summary>
	public void UnParent() {
		if(m_transform.parent == null) return;
		m_transform.parent = null;
		m_transform.localPosition = Vector3.zero;
		m_transform.localRotation = Quaternion.identity;
		m_transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Ignores null. Otherwise the camera snaps to the parent's origin and rotation with unit
	/// scale.
	/// </summary>
	public void ParentTo(Transform trs) {
		if(trs == null) return;
		m_transform.parent = trs;
		m_transform.localPosition = Vector3.zero;
		m_transform.localRotation = Quaternion.identity;
		m_transform.localScale = Vector3.one;
	}

	private void Initialize() {
		m_transform = transform;
		m_lensDirtiness = GetComponent<LensDirtiness>();
		m_antialiasing = GetComponent<AntialiasingAsPostEffect>();
	}
}
