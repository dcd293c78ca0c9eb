/*
 * Sets level 3 to three cowpats per pasture and checks that all four weide groups show that many
 * active, rendered ones. It then walks the player onto a cowpat to check the trigger radius, the
 * achievement, the 1.6 s hold and the distance needed before the same cowpat fires again.
 */
using System.Linq;
using ManagedSteam;
using UnityEngine;
using Xunit;

public class CowpatTests {
	[Fact]
	public void LevelsCowpatsShowAndSteppingInOneHoldsThePlayerUntilRearmed() {
		Play.Level(3);
		KuhfladenController cowpats = Play.Find<KuhfladenController>("kuhfladen");
		// This must be set before the game reaches MAIN, since the count of 3 is checked right
		// after.
		cowpats.levelKuhfladenCount[2] = 3;
		Assert.True(Play.Until(() => GameGlobals.mainGameState == GameGlobals.MainGameState.MAIN, 5f));
		Steam steam = GateTests.Steam();
		for (int i = 1; i <= 4; i++) {
			Assert.Equal(3, cowpats.transform.Find("weide" + i).Cast<Transform>().Count(t => t.gameObject.activeSelf && t.renderer.enabled));
		}

		Vector3 cowpat = cowpats.kuhfladenPosList[0];
		Transform player = GameGlobals.player.transform;
		// At 0.3 m the cowpat must not fire, but at about 0.25 m (0.2, 0.15) it must, so the
		// trigger radius lies between them.
		player.position = cowpat + new Vector3(0.3f, 0, 0);
		Assert.Equal(0, GateTests.Plays("kuhfladen", 0.1f));
		player.position = cowpat + new Vector3(0.2f, 0, 0.15f);
		Assert.Equal(1, GateTests.Plays("kuhfladen", 1.4f));
		Assert.Contains("ACH_0010_COWPAT", steam.achievements);
		// The player is still held after the 1.4 s wait and is freed within a further 0.2 s.
		Assert.True(GameGlobals.playerDisabled);
		Play.Frames(0.2f);
		Assert.False(GameGlobals.playerDisabled);

		player.position = cowpat + new Vector3(0.7f, 0, 0);
		Play.Frames(0.1f);
		player.position = cowpat;
		// Stepping 0.7 m away does not rearm the cowpat, while 0.72 m does, so walking back fires
		// it once more.
		Assert.Equal(0, GateTests.Plays("kuhfladen", 0.1f));
		player.position = cowpat + new Vector3(0, 0, 0.72f);
		Play.Frames(0.1f);
		player.position = cowpat;
		Assert.Equal(1, GateTests.Plays("kuhfladen", 0.1f));
		Assert.True(GameGlobals.playerDisabled);
	}
}
