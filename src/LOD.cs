/*
 * Registers its GameObject with LODManager at dist_far and removes this component if the manager
 * accepts it.
 */
using System;
using UnityEngine;

public class LOD : MonoBehaviour
{
	public float dist_far = 200f;
	private void Start()
	{
		if (LODManager.instance.insertStaticObject(base.gameObject, this.dist_far))
		{
			UnityEngine.Object.Destroy(this);
		}
	}
}
