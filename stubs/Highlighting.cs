// Stand-in for the Highlighting System package: whether the object is highlighted (under the
// player's view) is set by the host or a test, as the highlighting system would.
using UnityEngine;

public class HighlightableObject : MonoBehaviour {
	public bool currentState;
}
