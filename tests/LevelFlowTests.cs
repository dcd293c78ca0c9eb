/*
 * Follows the main game state machine through loading, fade-in, play, level success and game over.
 * MainWithSteam starts a fresh game, with a Steam client or without one, picks the level through
 * Scenes.editorLevel and waits for MAIN. Music reports the clip MasterAudio is playing. The tests
 * then change globals such as health and cowCount, press keys or send focus events. They assert on
 * the resulting state, audio, cursor, savegames, next level and achievements.
 */
using ManagedSteam;
using UnityEngine;
using Xunit;
using State = GameGlobals.MainGameState;

public class LevelFlowTests {

	/// <summary>Level n played until MAIN with the Steam client running, or none when steam is false.</summary>
	public static Steam MainWithSteam(int n, bool steam = true) {
		Play.Fresh();
		// A null language gives no client, and the method then returns null.
		Steam client = Play.WithSteam(steam ? "english" : null);
		// editorLevel is zero-based, so level 5 is stored as 4.
		Scenes.editorLevel = (MainGame.Level)(n - 1);
		Engine.LoadScene(GameGlobals.LevelMainGame);
		Assert.True(Play.Until(() => GameGlobals.mainGameState == State.MAIN, 5f));
		return client;
	}

	public static string Music() {
		AudioSource music = Play.Find<AudioSource>("MasterAudio");
		// Returns null when nothing is playing, so callers can compare directly against a track
		// name.
		return music.isPlaying ? music.clip.name : null;
	}

	[Fact]
	public void LevelFadesInToMain() {
		Play.Level(1);
		Assert.Equal(State.INIT, GameGlobals.mainGameState);
		Play.Frames(0.9f);
		// During FADE_IN the player is still inactive, the listener volume is 0, and savegame slot
		// 0 already exists.
		Assert.Equal(State.FADE_IN, GameGlobals.mainGameState);
		Assert.False(GameGlobals.player.activeSelf);
		Assert.Equal(0f, AudioListener.volume);
		Assert.True(Savegames.Exists(0));
		Play.Frames(0.2f);
		Assert.True(GameGlobals.player.activeSelf);
		Assert.True(GameGlobals.uiRoot.transform.Find("LoadingScreen").gameObject.activeSelf);
		Assert.True(Play.Until(() => GameGlobals.mainGameState == State.MAIN, 1f));
		Play.Frames(0.05f);
		Assert.False(GameGlobals.uiRoot.transform.Find("LoadingScreen").gameObject.activeSelf);
		Assert.Equal(1f, AudioListener.volume);
		Assert.False(GameGlobals.playerDisabled);
	}

	[Fact]
	public void MainRunsFlashlightHealthSpeedsAndBrightness() {
		Play.ToMain(2);
		GameObject ambient = GameGlobals.mainCameraTransform.Find("playerAmbientLight").gameObject;
		Engine.PressKey(KeyCode.F);
		Play.Frames(0.02f);
		Assert.True(GameGlobals.flashlightActive && GameGlobals.flashlight.activeSelf && !ambient.activeSelf);
		Assert.NotNull(GameObject.Find("flashlightSwitchOn"));
		Engine.PressKey(KeyCode.Mouse1);
		Play.Frames(0.02f);
		Assert.False(GameGlobals.flashlightActive || GameGlobals.flashlight.activeSelf || !ambient.activeSelf);
		Assert.NotNull(GameObject.Find("flashlightSwitchOff"));

		// Health 0.5 must reach 0.505 after 10 s and stay at 0.505 for another 10 s with running
		// set.
		GameGlobals.health = 0.5f;
		Play.Frames(10f);
		Assert.Equal(0.505f, GameGlobals.health, 4);
		GameGlobals.playerRunning = true;
		Play.Frames(10f);
		Assert.Equal(0.505f, GameGlobals.health, 4);
		CharacterMotorMovement movement = GameGlobals.playerCharacterMotor.movement;
		// Running speeds are 2.5 times the walking ones checked below: 5 against 2 forward, and
		// 2.5 against 1 backwards and sideways.
		Assert.Equal(new[] { 5f, 2.5f, 2.5f }, new[] { movement.maxForwardSpeed, movement.maxBackwardsSpeed, movement.maxSidewaysSpeed });
		GameGlobals.playerRunning = false;
		Play.Frames(0.02f);
		Assert.Equal(new[] { 2f, 1f, 1f }, new[] { movement.maxForwardSpeed, movement.maxBackwardsSpeed, movement.maxSidewaysSpeed });

		Settings.brightness = 0.25f;
		Play.Frames(0.02f);
		// Brightness 0.25 is expected to give this ambient colour and a MoonLight intensity of
		// 0.1.
		Assert.Equal(new Color(0.05f, 0.05f, 0.075f), RenderSettings.ambientLight);
		Assert.Equal(0.1f, Play.Find<Light>("MoonLight").intensity, 5);
	}

	[Fact]
	public void FocusRegainedInBuildLocksCursorExceptInPause() {
		Play.Fresh(false);
		GameGlobals.levelIndex = 1;
		Engine.LoadScene(GameGlobals.LevelMainGame);
		Assert.True(Play.Until(() => GameGlobals.mainGameState == State.MAIN, 5f));
		Screen.showCursor = true;
		Screen.lockCursor = false;
		// Losing focus leaves the cursor as it was. Regaining focus in MAIN hides and locks it,
		// while in PAUSE it shows and unlocks it.
		Engine.SendFocus(false);
		Assert.True(Screen.showCursor);
		Engine.SendFocus(true);
		Assert.False(Screen.showCursor);
		Assert.True(Screen.lockCursor);
		Engine.PressKey(KeyCode.Escape);
		Play.Frames(0.02f);
		Engine.SendFocus(true);
		Assert.True(Screen.showCursor);
		Assert.False(Screen.lockCursor);
	}

	[Theory]
	[InlineData(2, true, null)]
	[InlineData(5, true, "ACH_0004_LEVEL5DONE")]
	[InlineData(5, false, null)]
	[InlineData(10, true, "ACH_0005_LEVEL10DONE")]
	[InlineData(15, true, "ACH_0006_GAMEDONE")]
	public void LastCowWinsTheLevelAndLoadsTheNext(int level, bool steam, string achievement) {
		Steam client = MainWithSteam(level, steam);
		GameGlobals.levelController.cowCount = 0;
		// A cow count of 0 must switch to LEVEL_SUCCESS within 0.1 s and start TRACK_11.
		Assert.True(Play.Until(() => GameGlobals.mainGameState == State.LEVEL_SUCCESS, 0.1f));
		Assert.Equal("TRACK_11", Music());
		// levelIndex is zero-based. It must still read level - 1 after 6.4 s and turn to level
		// within the next 0.5 s.
		Play.Frames(6.4f);
		Assert.Equal(level - 1, GameGlobals.levelIndex);
		Assert.True(Play.Until(() => GameGlobals.levelIndex == level, 0.5f));
		Play.Frames(0.02f);
		// Level 15 loads the outro scene instead of a level 16. Any other level fades into the
		// next one, for example level_06 after level 5.
		if (level == 15) {
			Assert.Equal(GameGlobals.LevelOuttro, Engine.sceneName);
		} else {
			Assert.Equal(State.FADE_IN, GameGlobals.mainGameState);
			Assert.NotNull(GameGlobals.levelController.transform.Find("level_" + (level + 1).ToString("00")));
		}
		// Joined achievements must match the single expected name. They must be empty when there
		// is no client or none is expected, as at level 2 or without Steam.
		Assert.Equal(achievement ?? "", client == null ? "" : string.Join(",", client.achievements));
	}

	[Fact]
	public void HealthGoneEndsInGameOverThenTheLevelReloads() {
		Play.ToMain(3);
		GameGlobals.health = 0f;
		Play.Frames(0.02f);
		// Zero health enters INIT_GAME_OVER within one frame, turns on flash and game over, hides
		// the player and plays TRACK_10.
		Assert.Equal(State.INIT_GAME_OVER, GameGlobals.mainGameState);
		Assert.True(GameGlobals.hudDisplay.showScreenFlash && GameGlobals.hudDisplay.showGameOver);
		Assert.False(GameGlobals.player.activeSelf);
		Assert.Equal("TRACK_10", Music());
		Play.Frames(0.5f);
		Assert.InRange(MasterAudio.masterAudioController.vocalMasterVolume, 0.4f, 0.6f);
		Assert.True(Play.Until(() => GameGlobals.mainGameState == State.GAME_OVER, 0.6f));
		GameGlobals.health = 1f;
		// Loading slot 2 must return 0 and replace the 1 just set with a near-zero health.
		Assert.Equal(0, Savegames.Load(2));
		Assert.True(GameGlobals.health <= 0.005f);
		// GAME_OVER persists for 5 s without input, and only Space starts the fade out.
		Play.Frames(5f);
		Assert.Equal(State.GAME_OVER, GameGlobals.mainGameState);
		Engine.PressKey(KeyCode.Space);
		Play.Frames(0.02f);
		Assert.Equal(State.GAME_OVER_FADEOUT, GameGlobals.mainGameState);
		Assert.True(Play.Until(() => GameGlobals.mainGameState == State.FADE_IN, 2.2f));
		Assert.Equal(2, GameGlobals.levelIndex);
		// The vocal master volume, about halved during game over, is back at 1 once level index 2
		// fades in again.
		Assert.Equal(1f, MasterAudio.masterAudioController.vocalMasterVolume);
	}
}
