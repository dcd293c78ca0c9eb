/*
 * Runs the pause menu as a small state machine. Each frame it polls the pause or options dialog
 * for a pending click, consumes it and swaps which panel is active. It finally records Continue or
 * Quit for the owner to read through GetExitCode. Enabling the object restarts it on the pause
 * panel with no exit code.
 */
using UnityEngine;

public class IngameMenu : MonoBehaviour
{
	/// <summary>
	/// None means the menu is still open.
	/// </summary>
	public enum ExitCode
	{
		None,
		Quit,
		Continue
	}
	private enum State
	{
		Pause,
		Options,
		/// <summary>
		/// Done has no case in Update, so the menu stays idle until it is disabled and enabled
		/// again.
		/// </summary>
		Done
	}
	private IngameMenu.State m_state;
	private IngameMenu.ExitCode m_exitCode;
	private UIPanel m_uiPanelPauseDialog;
	private UIPanel m_uiPanelOptionsDialog;
	private PauseDialog m_pauseDialog;
	private OptionsDialog m_optionsDialog;
	private UILabel warningQuality;
	private bool m_initialized;
	/// <summary>
	/// Returns true once a choice is made. The out value is set on every call and is None while the
	/// menu is open.
	/// </summary>
	public bool GetExitCode(out IngameMenu.ExitCode exitCode)
	{
		return (exitCode = this.m_exitCode) != IngameMenu.ExitCode.None;
	}
	private void OnEnable()
	{
		this.m_exitCode = IngameMenu.ExitCode.None;
		// OnEnable runs on every activation, so the child lookups are cached the first time only.
		if (!this.m_initialized)
		{
			Transform anchorCenter = base.transform.Find("AnchorCenter");
			this.warningQuality = anchorCenter.Find("PanelOptionsDialog/WarningQuality").GetComponent<UILabel>();
			this.warningQuality.enabled = false;
			this.m_uiPanelPauseDialog = anchorCenter.Find("PanelPauseDialog").GetComponent<UIPanel>();
			this.m_pauseDialog = this.m_uiPanelPauseDialog.GetComponent<PauseDialog>();
			this.m_uiPanelOptionsDialog = anchorCenter.Find("PanelOptionsDialog").GetComponent<UIPanel>();
			this.m_optionsDialog = this.m_uiPanelOptionsDialog.GetComponent<OptionsDialog>();
			this.m_initialized = true;
		}
		NGUITools.SetActive(this.m_uiPanelPauseDialog.gameObject, true);
		NGUITools.SetActive(this.m_uiPanelOptionsDialog.gameObject, false);
		this.m_state = IngameMenu.State.Pause;
	}
	private void Update()
	{
		switch (this.m_state)
		{
		case IngameMenu.State.Pause:
		{
			PauseDialogAction action;
			if (this.m_pauseDialog.GetAction(out action))
			{
				// Consumed before acting, so the same click is not handled again next frame.
				this.m_pauseDialog.ConsumeAction();
				if (action == PauseDialogAction.ButtonContinueClicked)
				{
					NGUITools.SetActive(this.m_uiPanelPauseDialog.gameObject, false);
					this.m_exitCode = IngameMenu.ExitCode.Continue;
					this.m_state = IngameMenu.State.Done;
				}
				else if (action == PauseDialogAction.ButtonOptionsClicked)
				{
					NGUITools.SetActive(this.m_uiPanelPauseDialog.gameObject, false);
					NGUITools.SetActive(this.m_uiPanelOptionsDialog.gameObject, true);
					this.m_state = IngameMenu.State.Options;
				}
				else if (action == PauseDialogAction.ButtonQuitClicked)
				{
					NGUITools.SetActive(this.m_uiPanelPauseDialog.gameObject, false);
					this.m_exitCode = IngameMenu.ExitCode.Quit;
					this.m_state = IngameMenu.State.Done;
				}
			}
			break;
		}
		case IngameMenu.State.Options:
		{
			OptionsDialogAction action;
			if (this.m_optionsDialog.GetAction(out action))
			{
				this.m_optionsDialog.ConsumeAction();
				// OK and Cancel both return to the pause panel; this class itself changes no
				// settings for either.
				if (action == OptionsDialogAction.ButtonOkClicked)
				{
					NGUITools.SetActive(this.m_uiPanelOptionsDialog.gameObject, false);
					NGUITools.SetActive(this.m_uiPanelPauseDialog.gameObject, true);
					this.m_state = IngameMenu.State.Pause;
				}
				else if (action == OptionsDialogAction.ButtonCancelClicked)
				{
					NGUITools.SetActive(this.m_uiPanelOptionsDialog.gameObject, false);
					NGUITools.SetActive(this.m_uiPanelPauseDialog.gameObject, true);
					this.m_state = IngameMenu.State.Pause;
				}
			}
			// Checked every frame while the options panel is open, so the warning follows the
			// quality choice live.
			if (Settings.graphicsQuality == GraphicsQuality.High)
			{
				this.warningQuality.enabled = true;
			}
			else
			{
				this.warningQuality.enabled = false;
			}
			break;
		}
		}
	}
}
