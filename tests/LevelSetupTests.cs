/*
 * Checks what starting a level sets up. Only that level's child remains under the level
 * controller, pats and boar are present or absent, and gate locks are mirrored in gates, icons and
 * HUD flags. It also checks dog tuning from LevelInfo, the cow count, clock, music track and start
 * texts. Further tests run the level 1 intro, the clock through a pause to time-out, and the
 * cow-streak achievements. At reads a component under the level controller, while Info finds the
 * level child through GameObject.Find.
 */
using System.Collections.Generic;
using System.Linq;
using ManagedSteam;
using UnityEngine;
using Xunit;
using State = GameGlobals.MainGameState;

public class LevelSetupTests {

	static LevelInfo Info(int level) {
		return GameObject.Find("LevelController").transform.Find("level_" + level.ToString("00")).GetComponent<LevelInfo>();
	}

	static T At<T>(string path) where T : Component {
		return GameGlobals.levelController.transform.Find(path).GetComponent<T>();
	}

	[Theory]
	[InlineData(5, false, new[] { true, false, true, true }, "9")]
	[InlineData(6, true, new[] { false, false, true, true }, "10")]
	public void StartSetsUpTheChosenLevel(int level, bool withPatsAndBoar, bool[] locks, string cows) {
		Play.Level(level);
		Play.Frames(0.02f);
		Transform root = GameGlobals.levelController.transform;
		// Level names use two zero-padded digits, so 5 gives "level_05".
		string name = "level_" + level.ToString("00");
		Assert.True(root.Find(name).gameObject.activeSelf);
		// Transform.Find also finds inactive children, so this proves the other fourteen level
		// objects are gone, not merely hidden.
		Assert.Equal(new[] { name }, Enumerable.Range(1, 15).Select(i => "level_" + i.ToString("00")).Where(n => root.Find(n) != null));
		Assert.Equal(withPatsAndBoar, root.Find("kuhfladen") != null);
		Assert.Equal(withPatsAndBoar, root.Find("wildschwein") != null);
		Assert.Equal(locks, Enumerable.Range(1, 4).Select(i => At<Gatter>("gatter_weide" + i).isLocked));
		Assert.Equal(locks, Enumerable.Range(1, 4).Select(i => At<GatterIcon>("gatter_icon" + i).isLocked));
		HudDisplay hud = GameGlobals.hudDisplay;
		// The HUD has flags only for gates 2 to 4. The first lock is skipped and the rest are
		// negated: {true, false, true, true} gives {true, false, false}.
		Assert.Equal(locks.Skip(1).Select(locked => !locked), new[] { hud.gatter2Open, hud.gatter3Open, hud.gatter4Open });
		LevelInfo info = Info(level);
		for (int i = 1; i <= 4; i++) {
			DogController dog = At<DogController>("dog_weide_" + i);
			Assert.Equal(new[] { info.dogChaseSpeed, info.dogRepathTime }, new[] { dog.dogChaseSpeed, dog.dogRepathTime });
		}
		Assert.True(info.dogChaseSpeed > 4f && info.dogRepathTime < 2f);
		Assert.Equal(cows, hud.cowCount);
		Assert.Equal("5:00", hud.gameTime);
	}

	[Fact]
	public void EachLevelPlaysItsTrackAndLaterOnesSayGameSaved() {
		for (int n = 1; n <= 15; n++) {
			Play.Level(n);
			Play.Frames(0.02f);
			// Tracks cycle through nine: level 10 plays TRACK_01 and level 15 plays TRACK_06.
			Assert.Equal("TRACK_" + ((n - 1) % 9 + 1).ToString("00"), LevelFlowTests.Music());
			// Level 1 shows no start text, while every later level shows "Game saved.".
			Assert.Equal(n > 1, GameGlobals.hudDisplay.showQuestText);
			Assert.Equal(n > 1 ? "Game saved." : null, GameGlobals.hudDisplay.questText);
		}
	}

	[Fact]
	public void LevelOneShowsSixLocalizedPromptsAndHoldsANewGamePlayer() {
		Play.Fresh();
		GameGlobals.gameStartedAsNewGame = true;
		Application.systemLanguage = SystemLanguage.German;
		Engine.LoadScene(GameGlobals.LevelMainGame);
		LevelController levelController = GameGlobals.levelController;
		List<string> texts = new List<string>();
		// Polls each frame for up to 35 s until the level controller reaches mode 10. It asserts
		// the player stays disabled and records each distinct quest text in the order it first
		// appears.
		Assert.True(Play.Until(() => {
			if (levelController.mode == 10) return true;
			Assert.True(GameGlobals.playerDisabled);
			string text = GameGlobals.hudDisplay.questText;
			if (text != null && !texts.Contains(text)) texts.Add(text);
			return false;
		}, 35f));
		Assert.Equal(Enumerable.Range(1, 6).Select(i => Localization.Localize("ID_INTRODUCTION_0" + i)), texts);
		Assert.Equal("Pass auf die Kuhfladen auf!", texts[5]);
		Assert.Equal("5:00", GameGlobals.hudDisplay.gameTime);
		Play.Frames(0.02f);
		Assert.False(GameGlobals.playerDisabled);
	}

	[Fact]
	public void ClockRunsOnlyInMainAndEndsTheGameAtZero() {
		Play.Level(2);
		// The level time is cut to 3 s before MAIN is reached, so the clock starts at 0:03.
		Info(2).levelTimeMinutes = 0;
		Info(2).levelTimeSeconds = 3;
		Assert.True(Play.Until(() => GameGlobals.mainGameState == State.MAIN, 5f));
		Assert.Equal("0:03", GameGlobals.hudDisplay.gameTime);
		Play.Frames(0.2f);
		Assert.Equal("0:02", GameGlobals.hudDisplay.gameTime);
		Engine.PressKey(KeyCode.Escape);
		Play.Frames(0.02f);
		// timeScale is forced back to 1 so that paused frames do advance time. The clock still
		// reading 0:02 shows it counts only in MAIN.
		Time.timeScale = 1f;
		Play.Frames(2f);
		Assert.Equal("0:02", GameGlobals.hudDisplay.gameTime);
		Play.Find<PauseDialog>("PanelPauseDialog").OnButtonContinueClicked();
		// After resuming, 2.7 s brings the clock to 0:00 while still in MAIN, and game over must
		// follow within 0.3 s.
		Play.Frames(2.7f);
		Assert.Equal(State.MAIN, GameGlobals.mainGameState);
		Assert.Equal("0:00", GameGlobals.hudDisplay.gameTime);
		Assert.True(Play.Until(() => GameGlobals.mainGameState == State.INIT_GAME_OVER, 0.3f));
		Assert.Equal("0:00", GameGlobals.hudDisplay.gameTime);
	}

	[Theory]
	[InlineData(1f, new[] { "ACH_0007_ADVANCED", "ACH_0008_CHAMPION" })]
	[InlineData(7f, new[] { "ACH_0007_ADVANCED" })]
	public void CowStreaksWithinAMinuteUnlockAchievements(float spacing, string[] achievements) {
		Steam steam = LevelFlowTests.MainWithSteam(2);
		// Lowers the cow count by one per step, from 20 down to 11, with spacing seconds between
		// steps. At 1 s all ten changes fall within a minute. At 7 s the tenth comes 9 * 7 = 63 s
		// after the first, so only ACH_0007_ADVANCED unlocks.
		for (int i = 0; i < 10; i++) {
			GameGlobals.levelController.cowCount = 20 - i;
			Engine.Run(spacing, 10);
		}
		Assert.Equal(achievements, steam.achievements);
	}
}
