/*
 * Each frame shows this object's renderer only while refTransform is within dist_far of the main
 * camera, comparing squared distances.
 */
using UnityEngine;

public class LODByPosition : MonoBehaviour
{
	public Transform refTransform;
	public float dist_far = 800f;
	private float distFarQuad;
	private void Start()
	{
		this.distFarQuad = this.dist_far * this.dist_far;
	}
	private void Update()
	{
		base.gameObject.renderer.enabled = ((this.refTransform.position - GameGlobals.mainCameraTransform.position).sqrMagnitude < this.distFarQuad);
	}
}
