using UnityEngine;
using System.Collections;

/// <summary>
/// A non-generic comparer that orders boxed RaycastHit values by ascending hit distance, so a sort
/// puts the nearest hits first.
/// </summary>
public class RayHitComparer : IComparer
{
		public int Compare (object a, object b)
		{
				RaycastHit rayA = (RaycastHit)a;
				float distanceA = rayA.distance;

				RaycastHit rayB = (RaycastHit)b;
				float distanceB = rayB.distance;

				return distanceA.CompareTo (distanceB);
		}
}
