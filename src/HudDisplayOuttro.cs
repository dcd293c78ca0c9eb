/*
 * All three Unity hooks are empty, so this component does nothing.
 */
using UnityEngine;

public class HudDisplayOuttro : MonoBehaviour
{
	private void Awake()
	{
	}
	private void Start()
	{
	}
	private void Update()
	{
	}
}
