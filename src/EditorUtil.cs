/*
 * CalcOBB measures a GameObject's renderer bounds in its own axes. It temporarily detaches the
 * object and puts it at the origin with identity rotation, merges all child renderer bounds, then
 * restores the pose and parent. DrawOrientedBox turns a center, extents and rotation into eight
 * corners and draws the twelve box edges as gizmos.
 */
using UnityEngine;

public static class EditorUtil
{
	/// <summary>
	/// The first four corners form the z=+1 face and the last four the z=-1 face in the same
	/// winding, so corner i and i+4 share an edge.
	/// </summary>
	private static readonly Vector3[] s_unitBox = new Vector3[]
	{ new Vector3(-1, 1, 1), new Vector3(1, 1, 1), new Vector3(1, -1, 1), new Vector3(-1, -1, 1),
		new Vector3(-1, 1, -1), new Vector3(1, 1, -1), new Vector3(1, -1, -1), new Vector3(-1, -1, -1) };
	
	public static void CalcOBB(GameObject go, out Vector3 obbCenter, out Vector3 obbExtents)
	{
		obbCenter = Vector3.zero;
		obbExtents = 0.5f * Vector3.one;
		
		Bounds bounds = new Bounds(Vector3.zero, Vector3.zero);
		bool hasBounds = false;
		
		
		
		Vector3 position = go.transform.position;
		Quaternion rotation = go.transform.rotation;
		
		Transform parent = go.transform.parent;
		// After detaching, go is its own root, so the next two lines move only go and not its
		// former hierarchy.
		go.transform.parent = null;
		go.transform.root.position = Vector3.zero;
		go.transform.root.rotation = Quaternion.identity;
		
		

		Renderer[] renderers = go.transform.GetComponentsInChildren<Renderer>();
		if (renderers != null && renderers.Length > 0)
		{
			for (int i = 0; i < renderers.Length; i++)
			{
				
				if (renderers[i] == null)
					continue;
				
				// The first renderer seeds the bounds so the zero-size box at the origin is not
				// merged in.
				if (hasBounds)
					bounds.Encapsulate(renderers[i].bounds);
				else
					bounds = renderers[i].bounds;
				hasBounds = true;
				
			}
		}
		
		
		
		go.transform.root.position = position;
		go.transform.root.rotation = rotation;
		
		go.transform.parent = parent;

		// If no renderer was found the bounds stay zero-sized, giving a zero center and zero
		// extents; a box from (-1,0,-2) to (3,2,2) gives center (1,1,0) and extents (2,1,2).
		obbCenter = 0.5f * (bounds.min + bounds.max);
		obbCenter = MathUtil.ReduceDecimals(obbCenter, 1000);
		obbExtents = 0.5f * (bounds.max - bounds.min);
		obbExtents = MathUtil.ReduceDecimals(obbExtents, 1000);
	}
	
	
	public static void DrawOrientedBox(Quaternion rotation, Vector3 obbCenter, Vector3 obbExtents)
	{
		Vector3[] corners = new Vector3[8];
		for (int i = 0; i < 8; i++)
		{
			// Example: corner (1,-1,1) with extents (2,1,0.5) scales to (2,-1,0.5) before being
			// rotated and offset by the center.
			corners[i] = obbCenter + rotation * Vector3.Scale(s_unitBox[i], obbExtents);
		}
		
		Gizmos.DrawLine(corners[0], corners[1]);
		Gizmos.DrawLine(corners[1], corners[2]);
		Gizmos.DrawLine(corners[2], corners[3]);
		Gizmos.DrawLine(corners[3], corners[0]);
		
		Gizmos.DrawLine(corners[4], corners[5]);
		Gizmos.DrawLine(corners[5], corners[6]);
		Gizmos.DrawLine(corners[6], corners[7]);
		Gizmos.DrawLine(corners[7], corners[4]);
		
		Gizmos.DrawLine(corners[0], corners[4]);
		Gizmos.DrawLine(corners[1], corners[5]);
		Gizmos.DrawLine(corners[2], corners[6]);
		Gizmos.DrawLine(corners[3], corners[7]);
	}
}
