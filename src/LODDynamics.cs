/*
 * Hides this object's renderer each frame once it is dist_far or more from the main camera.
 */
using UnityEngine;

public class LODDynamics : MonoBehaviour
{
	public float dist_far = 800f;
	private float distFarQuad;
	private void Start()
	{
		// Lower object detail shortens the range once at Start: 800 becomes about 533 on Medium
		// and 400 on Low.
		if (Settings.objectDetail == ObjectDetail.Medium)
		{
			this.dist_far /= 1.5f;
		}
		else if (Settings.objectDetail == ObjectDetail.Low)
		{
			this.dist_far /= 2f;
		}
		this.distFarQuad = this.dist_far * this.dist_far;
	}
	private void Update()
	{
		base.gameObject.renderer.enabled = ((base.gameObject.transform.position - GameGlobals.mainCameraTransform.position).sqrMagnitude < this.distFarQuad);
	}
}
