using UnityEngine;

/// <summary>
/// Result of the pause dialog; None while no button was pressed.
/// </summary>
public enum PauseDialogAction
{
	None,
	ButtonContinueClicked,
	ButtonOptionsClicked,
	ButtonQuitClicked
}
