using UnityEngine;

/// <summary>
/// Shadow quality setting, lowest first.
/// </summary>
public enum ShadowQuality
{
	Low,
	Medium,
	High
}
