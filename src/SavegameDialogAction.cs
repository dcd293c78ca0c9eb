using UnityEngine;

/// <summary>
/// Result of the savegame dialog; None while still open.
/// </summary>
public enum SavegameDialogAction
{
	None,
	ButtonOkClicked,
	ButtonCancelClicked
}
