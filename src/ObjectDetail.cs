using UnityEngine;

/// <summary>
/// Level of object detail, lowest first.
/// </summary>
public enum ObjectDetail
{
	Low,
	Medium,
	High
}
