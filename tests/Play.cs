using System;
using System.IO;
using System.Reflection;
using ManagedSteam;
using UnityEngine;
using Xunit;

// The engine stand-in and the game keep their state in statics, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test as a new start of the game would: a fresh engine, data folder and game state,
/// no Steam client, default settings, and the host's scenes registered.
/// </summary>
public static class Play {

	public static void Fresh(bool editor = true) {
		Engine.Reset();
		Scenes.Register();
		Scenes.mainMenuRequested = false;
		Scenes.editorLevel = MainGame.Level.Level_01;
		Application.isEditor = editor;
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Application.systemLanguage = SystemLanguage.English;
		AudioListener.pause = false;
		AudioListener.volume = 1f;
		UnityEngine.Random.seed = 1;
		GameGlobals.levelIndex = -1;
		GameGlobals.playerMode = GameGlobals.PlayerMode.NONE;
		GameGlobals.cowFallingOnWeide = GameGlobals.Weide.NONE;
		GameGlobals.gameStartedAsNewGame = false;
		GameGlobals.playerWalking = false;
		GameGlobals.playerWalkingInDeepWater = false;
		GameGlobals.playerPressureValue = 0f;
		WithSteam(null);
		Settings.Restore();
		// The savegame folder and its file cache are kept in statics; a new start has neither.
		foreach (string field in new[] { "m_directory", "m_fileList" }) {
			typeof(Savegames).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		}
	}

	/// <summary>Runs the Steam client stand-in with that game language, or none for null.</summary>
	public static Steam WithSteam(string language) {
		Environment.SetEnvironmentVariable("STEAM_STUB_RUNNING", language == null ? null : "1");
		Environment.SetEnvironmentVariable("STEAM_STUB_LANGUAGE", language);
		typeof(Steamworks).GetField("s_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		return Steamworks.instance.SteamInterface;
	}

	/// <summary>Loads level n (1..15) as the editor does when the level scene is started directly.</summary>
	public static void Level(int n) {
		Fresh();
		Scenes.editorLevel = (MainGame.Level)(n - 1);
		Engine.LoadScene(GameGlobals.LevelMainGame);
	}

	/// <summary>Loads level n and plays until the fade-in is over.</summary>
	public static void ToMain(int n = 1) {
		Level(n);
		Assert.True(Until(() => GameGlobals.mainGameState == GameGlobals.MainGameState.MAIN, 5f));
	}

	public static void Frames(float seconds) {
		Engine.Run(seconds);
	}

	/// <summary>Runs 60 frames a second until the condition holds; false if it never does.</summary>
	public static bool Until(Func<bool> condition, float maxSeconds) {
		for (int frame = 0; frame < maxSeconds * 60f; frame++) {
			if (condition()) {
				return true;
			}
			Engine.RunFrame(1f / 60f);
		}
		return condition();
	}

	public static T Find<T>(string path) where T : Component {
		return GameObject.Find(path).GetComponent<T>();
	}
}
