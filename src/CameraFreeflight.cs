/*
 * Empty component that BuildMainGame adds to the main camera.
 */
using UnityEngine;

public class CameraFreeflight : MonoBehaviour {
}
