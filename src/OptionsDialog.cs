using UnityEngine;

/// <summary>
/// Options page of the pause menu. The NGUI controls call the On...Changed handlers, which change
/// Settings at once, so the running game follows them; OK saves them, Cancel loads back the saved
/// ones.
/// </summary>
public class OptionsDialog : MonoBehaviour {

	public	void	OnButtonOkClicked() {
		Settings.Save();
		m_action = OptionsDialogAction.ButtonOkClicked;
	}

	public	void	OnButtonCancelClicked() {
		// As at start-up: a missing or bad file gives the defaults, written back.
		if (!Settings.Load()) {
			Settings.Restore();
			Settings.Save();
		}
		QualitySettings.SetQualityLevel((int)Settings.graphicsQuality);
		m_action = OptionsDialogAction.ButtonCancelClicked;
	}

	public	void	OnGraphicsQualityChanged(GraphicsQuality value) {
		Settings.graphicsQuality = value;
		QualitySettings.SetQualityLevel((int)value);
	}

	public	void	OnObjectDetailChanged(ObjectDetail value) {
		Settings.objectDetail = value;
	}

	public	void	OnShadowQualityChanged(ShadowQuality value) {
		Settings.shadowQuality = value;
	}

	public	void	OnReflectionsQualityChanged(ReflectionsQuality value) {
		Settings.reflectionsQuality = value;
	}

	public	void	OnBrightnessChanged(float value) {
		Settings.brightness = value;
	}

	public	void	OnMouseSensitivityChanged(float value) {
		Settings.mouseSensitivity = value;
	}

	public	void	OnInvertMouseChanged(bool value) {
		Settings.invertMouseAxis = value;
	}

	private	OptionsDialogAction		m_action;

	/// <summary>
	/// Returns true while an action is pending, until ConsumeAction is called.
	/// </summary>
	public	bool	GetAction(out OptionsDialogAction		action) {
		action = m_action;
		return (m_action != OptionsDialogAction.None);
	}

	public	void	ConsumeAction() {
		m_action = OptionsDialogAction.None;
	}

	void	OnEnable() {
		ConsumeAction();
	}
}
