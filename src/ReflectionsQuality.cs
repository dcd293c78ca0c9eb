using UnityEngine;

/// <summary>
/// Reflection quality setting, lowest first.
/// </summary>
public enum ReflectionsQuality
{
	Low,
	Medium,
	High
}
