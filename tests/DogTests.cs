/*
 * Checks DogController's modes on level 1's first pasture, whose dog home lies at (25, 0, 25). A
 * running player with the flashlight wakes the dog. It chases, catches and unlocks the
 * achievement, or goes home to sleep when the player leaves. A cow falling on that pasture wakes
 * it only once the player is there.
 */
using ManagedSteam;
using UnityEngine;
using Xunit;
using Mode = DogController.DogMode;

public class DogTests {
	/// <summary>
	/// Set by WakeDog and shared with the test that called it.
	/// </summary>
	static DogController dog;

	/// <summary>Level 1 with dog chase speed 6; the player runs with the flashlight 10 m from dog 1.</summary>
	static void WakeDog() {
		Play.Level(1);
		// The chase speed comes from the level info, so it is overridden before the dog moves.
		GateTests.Info(1).dogChaseSpeed = 6f;
		Assert.True(Play.Until(() => GameGlobals.mainGameState == GameGlobals.MainGameState.MAIN, 5f));
		dog = Play.Find<DogController>("dog_weide_1");
		GameGlobals.player.transform.position = new Vector3(35, 0, 25);
		GameGlobals.playerRunning = true;
		GameGlobals.flashlightActive = true;
		// The dog must start standing up within 7.5 s of the player arriving 10 m away.
		Assert.True(Play.Until(() => dog.dogMode == Mode.STAND_UP, 7.5f));
		Assert.True(dog.GetComponent<Animation>().IsPlaying("standUp"));
	}

	static void Leave() {
		GameGlobals.player.transform.position = new Vector3(50, 0, 50);
	}

	[Fact]
	public void RunningPlayerWithFlashlightWakesTheDogWhichChasesAndCatches() {
		WakeDog();
		Assert.True(Play.Until(() => dog.dogMode == Mode.CHASE_PLAYER, 1.1f));
		Steam steam = GateTests.Steam();
		Play.Frames(0.5f);
		Assert.True(dog.GetComponent<Animation>().IsPlaying("run"));
		Assert.Equal(6f, dog.GetComponent<NavMeshAgent>().speed);
		// The assertion keeps 0 digits: starting from x 25, 0.5 s at speed 6 covers 3 m, so the
		// dog sits at about 28.
		Assert.Equal(28f, dog.transform.position.x, 0);
		// The remaining 7 m take about 1.17 s at speed 6, so the catch, shown by zero health, must
		// come within 1.5 s.
		Assert.True(Play.Until(() => GameGlobals.health == 0f, 1.5f));
		Assert.Contains("ACH_0009_DOG", steam.achievements);
	}

	[Fact]
	public void PlayerLeavingThePastureSendsTheDogHomeToSleep() {
		WakeDog();
		Assert.True(Play.Until(() => dog.dogMode == Mode.CHASE_PLAYER, 1.1f));
		Play.Frames(0.3f);
		Leave();
		Play.Frames(0.1f);
		// Within 0.1 s of the player leaving, the dog heads home walking. If the player comes back
		// within 0.05 s, the chase resumes.
		Assert.Equal(Mode.GO_TO_DOG_HOUSE, dog.dogMode);
		Assert.True(dog.GetComponent<Animation>().IsPlaying("walk"));
		GameGlobals.player.transform.position = new Vector3(35, 0, 25);
		Play.Frames(0.05f);
		Assert.Equal(Mode.CHASE_PLAYER, dog.dogMode);
		Leave();
		Assert.True(Play.Until(() => dog.dogMode == Mode.SLEEP, 5f));
		Assert.True(Vector3.Distance(dog.transform.position, new Vector3(25, 0, 25)) < 0.1f);
		// Reaching home resets the sleep intensity to 0.2.
		Assert.Equal(0.2f, dog.dogSleepIntensity);
	}

	[Fact]
	public void PlayerGoneBeforeTheDogStoodUpLetsItLieDownAgain() {
		WakeDog();
		Leave();
		// Leaving before the stand-up finishes makes the dog lie down again on the spot at home,
		// without walking.
		Assert.True(Play.Until(() => dog.dogMode == Mode.GO_TO_SLEEP, 1.1f));
		Assert.True(dog.GetComponent<Animation>().IsPlaying("lieDown"));
		Assert.True(Play.Until(() => dog.dogMode == Mode.SLEEP, 1.1f));
		Assert.Equal(new Vector3(25, 0, 25), dog.transform.position);
		Assert.Equal(0.2f, dog.dogSleepIntensity);
	}

	[Fact]
	public void FallingCowCostsSleepOnceWhileThePlayerIsOnThePasture() {
		Play.ToMain(1);
		dog = Play.Find<DogController>("dog_weide_1");
		GameGlobals.cowFallingOnWeide = GameGlobals.Weide.WEIDE1;
		Play.Frames(0.1f);
		// While the player is off the pasture, the flag stays set and nothing happens.
		Assert.Equal(GameGlobals.Weide.WEIDE1, GameGlobals.cowFallingOnWeide);
		GameGlobals.player.transform.position = new Vector3(10, 0, 10);
		Assert.Equal(1, GateTests.Plays("hundKnurrt", 0.5f));
		Assert.Equal(GameGlobals.Weide.NONE, GameGlobals.cowFallingOnWeide);
		// The growl plays once and clears the flag, leaving the dog asleep at intensity 0.505.
		Assert.Equal(0.505f, dog.dogSleepIntensity, 3);
		Assert.Equal(Mode.SLEEP, dog.dogMode);
	}
}
