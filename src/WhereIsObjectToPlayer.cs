/*
 * Empty component that BuildMainGame adds to the player object.
 */
using UnityEngine;

public class WhereIsObjectToPlayer : MonoBehaviour {
}
