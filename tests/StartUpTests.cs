/*
 * Checks the startup scene: it writes the settings file, then shows the intro video at the set
 * volume before asking for the main menu, and it loads a valid settings file or restores defaults
 * and then applies language, quality, brightness and cursor state.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartUpTests {

	[Fact]
	public void IntroMoviePlaysThenTheMainMenuIsAskedFor() {
		Play.Fresh(false);
		Engine.LoadScene(Scenes.StartUpScene);
		Play.Find<StartUp>("StartUp").volume = 0.7f;
		Play.Frames(0.15f);
		Assert.True(File.Exists(Application.persistentDataPath + "/settings.dat"));
		Assert.Null(GameObject.Find("VideoPlane"));
		// The settings file is written within 0.15 s, the video plane appears by 0.25 s, and the
		// main menu is asked for between 3.05 s and 3.55 s.
		Play.Frames(0.1f);
		Assert.NotNull(GameObject.Find("VideoPlane"));
		AudioSource sound = Play.Find<AudioSource>("StartUp");
		Assert.True(sound.isPlaying && Play.Find<StartUp>("StartUp").movieTexture.isPlaying);
		Assert.Equal(0.7f, sound.volume);
		Play.Frames(2.8f);
		Assert.False(Scenes.mainMenuRequested);
		Assert.True(Play.Until(() => Scenes.mainMenuRequested, 0.5f));
	}

	[Theory]
	[InlineData(false, "damaged")]
	[InlineData(true, "German, Low")]
	public void StartLoadsOrRestoresSettingsAndAppliesThem(bool editor, string file) {
		Play.Fresh(editor);
		string path = Application.persistentDataPath + "/settings.dat";
		Settings.Restore();
		Settings.SetLanguage(Language.German);
		Settings.graphicsQuality = GraphicsQuality.Low;
		Settings.brightness = 0.9f;
		if (file == "damaged") {
			File.WriteAllText(path, "not a settings file at all");
		} else {
			Settings.Save();
		}
		Settings.SetLanguage(Language.English);
		Application.systemLanguage = SystemLanguage.French;
		// Level 2 differs from both expected outcomes, so the check below proves that startup set
		// the level.
		QualitySettings.SetQualityLevel(2);
		Engine.LoadScene(Scenes.StartUpScene);
		Play.Frames(0.02f);
		bool restored = file != "German, Low";
		Assert.Equal(restored ? "French" : "German", Localization.instance.currentLanguage);
		Assert.Equal(restored ? 1 : 0, QualitySettings.GetQualityLevel());
		Assert.Equal(restored ? 0.5f : 0.9f, Settings.brightness);
		Assert.Equal(editor, Screen.showCursor);
		Assert.Equal(!editor, Screen.lockCursor);
		Assert.True(Settings.Load());
	}
}
