/*
 * Runs the first main level for fifteen seconds at 60 frames a second and checks that the rat
 * keeps heading for a new one of its four positions, with footsteps and squeaks counted.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RatTests {
	[Fact]
	public void RatRunsBetweenChangingWaypointsWithFootstepsAndSqueaks() {
		Play.ToMain(1);
		RatController rat = Play.Find<RatController>("rat");
		NavMeshAgent agent = rat.GetComponent<NavMeshAgent>();
		Assert.Null(GameObject.Find("ratWayPoints"));
		Assert.Equal(4, rat.positions.Length);

		List<Vector3> targets = new List<Vector3>();
		for (int frame = 0; frame < 900; frame++) {
			// Mode is read before the frame runs, so only frames that start in mode 0 record a
			// destination.
			bool picking = rat.mode == 0;
			Engine.RunFrame(1f / 60f);
			if (picking) targets.Add(agent.destination);
		}
		Assert.True(targets.Count >= 8);
		for (int i = 1; i < targets.Count; i++) {
			Assert.NotEqual(targets[i - 1], targets[i]);
			Assert.Contains(targets[i], rat.positions);
		}
		Assert.InRange(GateTests.Plays("footstepsRodentFast", 4f), 9, 10);
		Assert.InRange(GateTests.Plays("ratSqueak", 13f), 2, 6);
	}
}
