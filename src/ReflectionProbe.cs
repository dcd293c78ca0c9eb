/*
 * Holds the room index that ReflectionProbeController reads; that controller rejects the default
 * of -1.
 */
using UnityEngine;

public class ReflectionProbe : MonoBehaviour {
	public int roomID = -1;
}
