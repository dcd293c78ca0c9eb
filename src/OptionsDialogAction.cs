using UnityEngine;

/// <summary>
/// Result of the options dialog; None while still open.
/// </summary>
public enum OptionsDialogAction
{
	None,
	ButtonOkClicked,
	ButtonCancelClicked
}
