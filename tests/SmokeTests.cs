using UnityEngine;
using Xunit;

public class SmokeTests {
	[Fact]
	public void LevelReachesMain() {
		Play.Main(1);
		Assert.Equal(0, GameGlobals.levelIndex);
	}
}
