/*
 * Each frame, lights this object only within dist of the main camera, with soft shadows at High
 * shadow quality and hard shadows otherwise.
 */
using UnityEngine;

public class LightSetShadowQuality : MonoBehaviour {

	public float dist = 200f;

	void Update () {
		// Compares squared lengths, so no square root is needed.
		if ((GameGlobals.mainCamera.transform.position - transform.position).sqrMagnitude < dist * dist) {
			light.enabled = true;
			if (Settings.shadowQuality == ShadowQuality.High) {
				light.shadows = LightShadows.Soft;
			} else {
				light.shadows = LightShadows.Hard;
			}
		} else {
			light.enabled = false;
		}
	}
}
