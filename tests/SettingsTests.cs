/*
 * Checks the settings file and its defaults: every field must come back after Save and Load, a
 * missing, edited, truncated or wrongly versioned file must make Load fail, Restore picks
 * languages from Steam or the system, and mouse sensitivity maps to a factor.
 */
using System.IO;
using ManagedSteam;
using UnityEngine;
using Xunit;

public class SettingsTests {

	/// <summary>
	/// Boxes every field in a fixed order, so two snapshots compare element by element.
	/// </summary>
	static object[] Fields() {
		return new object[] { Settings.language, Settings.vocalLanguage, Settings.screenWidth, Settings.screenHeight,
			Settings.masterVolume, Settings.graphicsQuality, Settings.objectDetail, Settings.shadowQuality,
			Settings.reflectionsQuality, Settings.antialiasingEnabled, Settings.ssaoEnabled, Settings.hdrEnabled,
			Settings.mouseSensitivity, Settings.invertMouseAxis, Settings.brightness, Settings.difficultyLevel, Settings.userVolume };
	}

	[Fact]
	public void EveryFieldSurvivesSaveAndLoad() {
		Play.Fresh();
		Settings.language = Language.Spanish;
		Settings.vocalLanguage = VocalLanguage.French;
		Settings.screenWidth = 1600;
		Settings.screenHeight = 900;
		Settings.masterVolume = 0.3f;
		Settings.graphicsQuality = GraphicsQuality.High;
		Settings.objectDetail = ObjectDetail.Low;
		Settings.shadowQuality = ShadowQuality.High;
		Settings.reflectionsQuality = ReflectionsQuality.Medium;
		Settings.antialiasingEnabled = Settings.ssaoEnabled = Settings.hdrEnabled = Settings.invertMouseAxis = true;
		Settings.mouseSensitivity = 0.9f;
		Settings.brightness = 0.7f;
		Settings.difficultyLevel = DifficultyLevel.Hard;
		Settings.userVolume = 0.4f;
		object[] saved = Fields();
		Assert.True(Settings.Save());
		Assert.True(File.Exists(Application.persistentDataPath + "/settings.dat"));
		// Restore resets the fields in memory first, so an equal snapshot after Load can only come
		// from the file.
		Settings.Restore();
		Assert.True(Settings.Load());
		Assert.Equal(saved, Fields());
	}

	[Theory]
	[InlineData("missing")]
	[InlineData("edited")]
	[InlineData("truncated")]
	[InlineData("version")]
	public void DamagedFileIsRejected(string damage) {
		Play.Fresh();
		string path = Application.persistentDataPath + "/settings.dat";
		Settings.Restore();
		Settings.Save();
		byte[] data = File.ReadAllBytes(path);
		if (damage == "missing") {
			File.Delete(path);
		} else if (damage == "edited") {
			data[20] ^= 1;
			File.WriteAllBytes(path, data);
		} else if (damage == "truncated") {
			File.WriteAllBytes(path, data[..^4]);
		} else {
			// Puts a 13-byte header, one length byte and the 12 characters, in place of the first
			// 13 bytes, drops the last 16 and appends a newly computed checksum, so the file
			// carries a fresh checksum and a different version string.
			using (BinaryWriter writer = new BinaryWriter(File.Create(path))) {
				writer.Write("Version 0.9f");
				writer.Write(data[13..^16]);
			}
			FileValidation.CalcAndAppendChecksum(path);
		}
		Assert.False(Settings.Load());
	}

	[Theory]
	[InlineData("GERMAN", SystemLanguage.French, Language.German, VocalLanguage.German)]
	[InlineData("spanish", SystemLanguage.German, Language.Spanish, VocalLanguage.English)]
	[InlineData(null, SystemLanguage.French, Language.French, VocalLanguage.French)]
	[InlineData(null, SystemLanguage.Japanese, Language.English, VocalLanguage.English)]
	public void RestoreTakesTheSteamLanguageElseTheSystemOne(string steam, SystemLanguage system, Language language, VocalLanguage vocal) {
		// Rows: a Steam language name wins whatever its letter case, with Spanish speech falling
		// back to English; without Steam the system language is used, and Japanese falls back to
		// English for both.
		Play.Fresh();
		Play.WithSteam(steam);
		Application.systemLanguage = system;
		Settings.brightness = 0.9f;
		Settings.Restore();
		Assert.Equal(language, Settings.language);
		Assert.Equal(vocal, Settings.vocalLanguage);
		Assert.Equal(0.5f, Settings.brightness);
		Assert.Equal(Screen.currentResolution.width, Settings.screenWidth);
	}

	[Theory]
	[InlineData(0f, 0.3f)]
	[InlineData(0.5f, 1f)]
	[InlineData(1f, 1.7f)]
	public void MouseSensitivityFactorSpansPointThreeToOnePointSeven(float sensitivity, float factor) {
		Settings.mouseSensitivity = sensitivity;
		// The factor is linear, 0.3 + 1.4 × sensitivity: 0.5 gives 0.3 + 0.7 = 1.
		Assert.Equal(factor, Settings.mouseSensitivityFactor, 5);
	}
}
