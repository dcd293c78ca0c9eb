/*
 * Covers the pause menu. Escape from MAIN enters PAUSE, which stops time, swaps the HUD root for
 * the pause root, hides the player and shows the cursor. Continue or a second Escape resumes. The
 * options dialog applies changes live: OK stores them so Settings.Load brings them back, while
 * Cancel restores the earlier values. Quit fades out to the main menu. Pause loads level 2 and
 * pauses it. Page finds panels under the pause root's AnchorCenter.
 */
using UnityEngine;
using Xunit;
using State = GameGlobals.MainGameState;

public class PauseMenuTests {

	static void Pause() {
		Play.ToMain(2);
		Engine.PressKey(KeyCode.Escape);
		Play.Frames(0.02f);
		Assert.Equal(State.PAUSE, GameGlobals.mainGameState);
	}

	static GameObject Page(string name) {
		return GameGlobals.uiRootPause.transform.Find("AnchorCenter/" + name).gameObject;
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void EscapePausesAndContinueResumes(bool byEscape) {
		Play.ToMain(2);
		// playerDisabled is set to match the variant so the test can check it survives the pause
		// round trip unchanged.
		GameGlobals.playerDisabled = byEscape;
		Engine.PressKey(KeyCode.Escape);
		Play.Frames(0.02f);
		Assert.Equal(State.PAUSE, GameGlobals.mainGameState);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(GameGlobals.uiRootPause.activeSelf && Page("PanelPauseDialog").activeSelf && Screen.showCursor);
		Assert.False(GameGlobals.uiRoot.activeSelf || GameGlobals.player.activeSelf);
		// Play.Frames still runs frames while timeScale is 0, and PAUSE must hold for that second.
		Play.Frames(1f);
		Assert.Equal(State.PAUSE, GameGlobals.mainGameState);
		if (byEscape) {
			Engine.PressKey(KeyCode.Escape);
		} else {
			Play.Find<PauseDialog>("PanelPauseDialog").OnButtonContinueClicked();
		}
		Assert.True(Play.Until(() => GameGlobals.mainGameState == State.MAIN, 0.1f));
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(byEscape, GameGlobals.playerDisabled);
		Assert.True(GameGlobals.uiRoot.activeSelf && GameGlobals.player.activeSelf);
		Assert.False(GameGlobals.uiRootPause.activeSelf);
		// A later Escape must pause again and stay paused after half a second.
		Engine.PressKey(KeyCode.Escape);
		Play.Frames(0.5f);
		Assert.Equal(State.PAUSE, GameGlobals.mainGameState);
		Assert.Equal(0f, Time.timeScale);
	}

	[Fact]
	public void OptionsTakeEffectOkSavesCancelRestores() {
		Pause();
		UILabel warning = Page("PanelOptionsDialog/WarningQuality").GetComponent<UILabel>();
		Play.Find<PauseDialog>("PanelPauseDialog").OnButtonOptionsClicked();
		Play.Frames(0.05f);
		Assert.True(Page("PanelOptionsDialog").activeSelf);
		Assert.False(Page("PanelPauseDialog").activeSelf);
		OptionsDialog options = Play.Find<OptionsDialog>("PanelOptionsDialog");
		options.OnGraphicsQualityChanged(GraphicsQuality.High);
		options.OnBrightnessChanged(0.2f);
		options.OnMouseSensitivityChanged(0.9f);
		options.OnInvertMouseChanged(true);
		options.OnObjectDetailChanged(ObjectDetail.High);
		options.OnShadowQualityChanged(ShadowQuality.Low);
		options.OnReflectionsQualityChanged(ReflectionsQuality.High);
		Play.Frames(0.05f);
		// High graphics quality shows the warning label and selects quality level 2, and
		// brightness 0.2 gives an ambient blue of 0.06.
		Assert.True(warning.enabled);
		Assert.Equal(2, QualitySettings.GetQualityLevel());
		Assert.Equal(0.06f, RenderSettings.ambientLight.b, 5);
		options.OnButtonOkClicked();
		Play.Frames(0.05f);
		Assert.True(Page("PanelPauseDialog").activeSelf);
		Assert.False(Page("PanelOptionsDialog").activeSelf);
		// Overwriting the settings in memory after OK means only stored values can bring them back
		// through Load. For example, mouse sensitivity 0.5 must load as 0.9.
		Settings.brightness = 0.9f;
		Settings.mouseSensitivity = 0.5f;
		Settings.invertMouseAxis = false;
		Settings.objectDetail = ObjectDetail.Medium;
		Settings.shadowQuality = ShadowQuality.Medium;
		Settings.reflectionsQuality = ReflectionsQuality.Low;
		Assert.True(Settings.Load());
		Assert.Equal(0.2f, Settings.brightness);
		Assert.Equal(0.9f, Settings.mouseSensitivity);
		Assert.True(Settings.invertMouseAxis);
		Assert.Equal(ObjectDetail.High, Settings.objectDetail);
		Assert.Equal(ShadowQuality.Low, Settings.shadowQuality);
		Assert.Equal(ReflectionsQuality.High, Settings.reflectionsQuality);

		Play.Find<PauseDialog>("PanelPauseDialog").OnButtonOptionsClicked();
		Play.Frames(0.05f);
		options.OnGraphicsQualityChanged(GraphicsQuality.Low);
		options.OnBrightnessChanged(0.8f);
		Play.Frames(0.05f);
		// Low quality hides the warning again. Cancel must then restore brightness 0.2 and quality
		// level 2 and leave the game paused.
		Assert.False(warning.enabled);
		options.OnButtonCancelClicked();
		Play.Frames(0.05f);
		Assert.True(Page("PanelPauseDialog").activeSelf);
		Assert.Equal(0.2f, Settings.brightness);
		Assert.Equal(2, QualitySettings.GetQualityLevel());
		Assert.Equal(State.PAUSE, GameGlobals.mainGameState);
	}

	[Fact]
	public void QuitFadesOutToTheMainMenu() {
		Pause();
		Play.Find<PauseDialog>("PanelPauseDialog").OnButtonQuitClicked();
		// EXIT_MAIN resets timeScale to 1 and hides the pause root. The loading fade is about half
		// after 1 s, and the main menu request comes between 2.8 and 3.2 s.
		Assert.True(Play.Until(() => GameGlobals.mainGameState == State.EXIT_MAIN, 0.1f));
		Assert.Equal(1f, Time.timeScale);
		Assert.False(GameGlobals.uiRootPause.activeSelf);
		Play.Frames(1f);
		Assert.InRange(GameGlobals.hudDisplay.loadingScreenFadeValue, 0.45f, 0.55f);
		Play.Frames(1.8f);
		Assert.False(Scenes.mainMenuRequested);
		Assert.True(Play.Until(() => Scenes.mainMenuRequested, 0.4f));
	}
}
