using UnityEngine;

/// <summary>
/// Languages that have recorded voice clips.
/// </summary>
public enum VocalLanguage
{
	German,
	English,
	French
}
