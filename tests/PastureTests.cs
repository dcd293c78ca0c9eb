/*
 * Checks how RoomInfo reads ground type and pasture from its maps under a position. StandAt moves
 * the player and runs one frame so roomInfo updates. getWeide queries a point directly. Paint
 * writes the alpha of the undergroundMap pixel that a world position falls on.
 */
using UnityEngine;
using Xunit;
using Weide = GameGlobals.Weide;

public class PastureTests {
	static RoomInfo StandAt(float x, float z) {
		GameGlobals.player.transform.position = new Vector3(x, 0, z);
		Engine.RunFrame(1f / 60f);
		return GameGlobals.roomInfo;
	}

	/// <summary>Sets the alpha byte of the host's 20 x 20 map pixel under (x, z): mirrored in x, flipped in z.</summary>
	static void Paint(Texture2D map, float x, float z, int alpha) {
		// For example, x 20 and z 30 give pixel ((100 - 20) / 5, 19 - 30 / 5) = (16, 13).
		map.SetPixel((int)((100 - x) / 5), 19 - (int)(z / 5), new Color(0, 0, 0, alpha / 255f));
	}

	[Fact]
	public void GroundAndPastureComeFromTheMapsUnderThePlayer() {
		Play.ToMain(1);
		Assert.Equal(Weide.NONE, GameGlobals.roomInfo.weide);
		Assert.Equal(RoomInfo.GROUNDTYPE.GRASS, GameGlobals.roomInfo.groundType);
		Assert.Equal(Weide.WEIDE4, StandAt(75, 80).weide);
		Assert.Equal(Weide.WEIDE1, GameGlobals.roomInfo.getWeide(new Vector3(20, 0, 30)));
		Assert.Equal(Weide.WEIDE2, GameGlobals.roomInfo.getWeide(new Vector3(70, 0, 20)));
	}

	[Theory]
	[InlineData(-10, -10, Weide.WEIDE1)]
	[InlineData(110, -10, Weide.WEIDE2)]
	[InlineData(-10, 110, Weide.WEIDE3)]
	public void PositionsOffTheMapReadTheEdgePixel(float x, float z, Weide expected) {
		Play.ToMain(1);
		// Points outside the map must give the same pasture as the nearest edge pixel, both under
		// the player and through getWeide.
		Assert.Equal(expected, StandAt(x, z).weide);
		Assert.Equal(expected, GameGlobals.roomInfo.getWeide(new Vector3(x, 0, z)));
	}

	[Fact]
	public void GroundBytesMapToTypesAndBelow16KeepTheLastGroundAndPasture() {
		Play.ToMain(1);
		Texture2D ground = GameGlobals.roomInfo.undergroundMap;
		Paint(ground, 20, 30, 80);
		Paint(ground, 20, 35, 240);
		// A byte of 15 is below 16, so standing at (47, 30) must keep the previous WATER_DEEP and
		// WEIDE1. getWeide for the same point still reports NONE.
		Paint(ground, 47, 30, 15);
		Assert.Equal(RoomInfo.GROUNDTYPE.DIRT, StandAt(20, 30).groundType);
		Assert.Equal(RoomInfo.GROUNDTYPE.WATER_DEEP, StandAt(20, 35).groundType);
		RoomInfo room = StandAt(47, 30);
		Assert.Equal(RoomInfo.GROUNDTYPE.WATER_DEEP, room.groundType);
		Assert.Equal(Weide.WEIDE1, room.weide);
		Assert.Equal(Weide.NONE, room.getWeide(new Vector3(47, 0, 30)));
	}
}
