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
	[InlineData(false)]
	[InlineData(true)]
	public void StartSetsUpTheChosenLevel(bool withPatsAndBoar) {
		Play.Level(4);
		LevelInfo info = Info(4);
		info.kuhfladenActive = info.wildschweinActive = withPatsAndBoar;
		info.gatter1Closed = true;
		info.gatter3Closed = false;
		info.dogChaseSpeed = 6f;
		info.dogRepathTime = 1.5f;
		info.levelCowCount = 9;
		Play.Frames(0.02f);
		Transform root = GameGlobals.levelController.transform;
		Assert.True(root.Find("level_04").gameObject.activeSelf);
		Assert.Equal(new[] { "level_04" }, Enumerable.Range(1, 15).Select(i => "level_" + i.ToString("00")).Where(n => root.Find(n) != null));
		Assert.Equal(withPatsAndBoar, root.Find("kuhfladen") != null);
		Assert.Equal(withPatsAndBoar, root.Find("wildschwein") != null);
		Assert.Equal(new[] { true, true, false, true }, Enumerable.Range(1, 4).Select(i => At<Gatter>("gatter_weide" + i).isLocked));
		Assert.Equal(new[] { true, true, false, true }, Enumerable.Range(1, 4).Select(i => At<GatterIcon>("gatter_icon" + i).isLocked));
		HudDisplay hud = GameGlobals.hudDisplay;
		Assert.Equal(new[] { false, true, false }, new[] { hud.gatter2Open, hud.gatter3Open, hud.gatter4Open });
		for (int i = 1; i <= 4; i++) {
			DogController dog = At<DogController>("dog_weide_" + i);
			Assert.Equal(new[] { 6f, 1.5f }, new[] { dog.dogChaseSpeed, dog.dogRepathTime });
		}
		Assert.Equal("9", hud.cowCount);
		Assert.Equal("5:00", hud.gameTime);
	}

	[Fact]
	public void EachLevelPlaysItsTrackAndLaterOnesSayGameSaved() {
		for (int n = 1; n <= 15; n++) {
			Play.Level(n);
			Play.Frames(0.02f);
			Assert.Equal("TRACK_" + ((n - 1) % 9 + 1).ToString("00"), LevelFlowTests.Music());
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
		Info(2).levelTimeMinutes = 0;
		Info(2).levelTimeSeconds = 3;
		Assert.True(Play.Until(() => GameGlobals.mainGameState == State.MAIN, 5f));
		Assert.Equal("0:03", GameGlobals.hudDisplay.gameTime);
		Play.Frames(0.2f);
		Assert.Equal("0:02", GameGlobals.hudDisplay.gameTime);
		Engine.PressKey(KeyCode.Escape);
		Play.Frames(0.02f);
		Time.timeScale = 1f;
		Play.Frames(2f);
		Assert.Equal("0:02", GameGlobals.hudDisplay.gameTime);
		Play.Find<PauseDialog>("PanelPauseDialog").OnButtonContinueClicked();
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
		for (int i = 0; i < 10; i++) {
			GameGlobals.levelController.cowCount = 20 - i;
			Engine.Run(spacing, 10);
		}
		Assert.Equal(achievements, steam.achievements);
	}
}
