using UnityEngine;

/// <summary>
/// Map icon of a gate: its renderer shows only while the gate is locked.
/// </summary>
public class GatterIcon : MonoBehaviour {
	public bool isLocked;

	void Update() {
		renderer.enabled = isLocked;
	}
}
