using UnityEngine;

/// <summary>
/// Stores a room index on an object; it defaults to -1 when not set.
/// </summary>
public class RoomID : MonoBehaviour {
	public int roomID = -1;
}
