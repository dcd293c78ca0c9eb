/*
 * Drives the gate scenes through the test engine and checks the gates' behaviour. Each test loads
 * level 1 with Play.ToMain and marks gate doors as highlighted, then presses keys or moves the
 * player. It then asserts on gate mode, door angle, sound objects and Steam achievements. Sound
 * counts come from Engine's private static object list, read by reflection and filtered to live
 * objects that carry an AudioSource and have the sound's name. Plays advances frames while
 * collecting those objects in a set, so a sound counts once however many frames it lives.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ManagedSteam;
using UnityEngine;
using Xunit;

public class GateTests {
	/// <summary>
	/// GetValue returns the list instance Engine keeps in its private static field, so objects
	/// Engine adds later show up here without reflecting again.
	/// </summary>
	static readonly List<GameObject> objects = (List<GameObject>)typeof(Engine).GetField("objects", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

	/// <summary>Sounds of that name playing now: MasterAudio gives each one an object of its name.</summary>
	internal static int Heard(string sound) {
		return Playing(sound).Count();
	}

	/// <summary>Runs that long at 60 fps and counts the sounds of that name started meanwhile.</summary>
	internal static int Plays(string sound, float seconds) {
		// Sounds already playing seed the set so that only newly created ones count. For example,
		// 2 playing plus 4 new gives a set of 6, and the method returns 6 - 2 = 4.
		HashSet<GameObject> seen = new HashSet<GameObject>(Playing(sound));
		int before = seen.Count;
		// Runs seconds * 60 frames of 1/60 s each, so 1f runs 60 frames.
		for (int frame = 0; frame < seconds * 60f; frame++) {
			Engine.RunFrame(1f / 60f);
			seen.UnionWith(Playing(sound));
		}
		return seen.Count - before;
	}

	static IEnumerable<GameObject> Playing(string sound) {
		// The bare g test uses Unity's bool conversion, which is false for destroyed objects, so
		// entries destroyed but still listed are skipped.
		return objects.Where(g => g && g.name == sound && g.GetComponent<AudioSource>() != null);
	}

	internal static Steam Steam() {
		Steam steam = Play.WithSteam("english");
		GameGlobals.mainGame.steamworks = Steamworks.instance;
		return steam;
	}

	internal static LevelInfo Info(int level) {
		return GameObject.Find("LevelController").transform.Find("level_" + level.ToString("00")).GetComponent<LevelInfo>();
	}

	static Gatter Gate(int i) {
		Gatter gate = Play.Find<Gatter>("gatter_weide" + i);
		// Sets the door child's HighlightableObject state to true before any input, so every gate
		// fetched through this helper starts highlighted.
		gate.transform.Find("tuere").GetComponent<HighlightableObject>().currentState = true;
		return gate;
	}

	[Fact]
	public void HighlightedGatesOpenOnEAndCloseOnceThePlayerLeaves() {
		Play.ToMain(1);
		Steam steam = Steam();
		Gatter[] gates = Enumerable.Range(1, 4).Select(Gate).ToArray();
		foreach (Gatter g in gates) g.isLocked = false;
		Transform door = gates[1].transform.Find("tuere");
		// From this fixed spot, after a short frame run, the AnchorHands object is expected to
		// exist.
		GameGlobals.player.transform.position = new Vector3(56, 0, 26.4f);
		Play.Frames(0.05f);
		Assert.NotNull(GameObject.Find("AnchorHands"));

		Engine.PressKey(KeyCode.E);
		// A single E press is expected to start four gatterOpen sounds within a second. Three
		// gatterClose sounds should still be heard, and gate 2 should end in mode 2 with its door
		// at 85 degrees.
		Assert.Equal(4, Plays("gatterOpen", 1f));
		Assert.Equal(1, gates[1].mode);
		Play.Frames(0.1f);
		Assert.Equal(85f, door.localEulerAngles.y, 2);
		Assert.Equal(new[] { "ACH_0001_MEADOW2", "ACH_0002_MEADOW3", "ACH_0003_MEADOW4" }, steam.achievements);
		Assert.Equal(3, Heard("gatterClose"));
		Assert.Equal(2, gates[1].mode);

		// A 0.02 shift in z is enough for exactly one close within 1.2 s, returning gate 2 to mode
		// 0 and its door to 0 degrees.
		GameGlobals.player.transform.position = new Vector3(56, 0, 26.42f);
		Assert.Equal(1, Plays("gatterClose", 1.2f));
		Assert.Equal(0, gates[1].mode);
		Assert.Equal(0f, door.localEulerAngles.y, 2);
	}

	[Fact]
	public void LockedGateRattlesAndIgnoresInputForASecond() {
		Play.ToMain(1);
		Gatter gate = Gate(3);
		Engine.PressKey(KeyCode.Mouse0);
		Assert.Equal(1, Plays("padlockRattle", 0.9f));
		Engine.PressKey(KeyCode.E);
		Assert.Equal(0, Plays("padlockRattle", 0.2f));
		Engine.PressKey(KeyCode.E);
		Assert.Equal(1, Plays("padlockRattle", 0.1f));
		Assert.Equal(4, gate.mode);
	}

	[Fact]
	public void PadlocksAndIconsFollowTheLevelsLocks() {
		Play.ToMain(1);
		Assert.False(Gate(1).transform.Find("kette").gameObject.activeSelf);
		Assert.True(Gate(2).transform.Find("kette").gameObject.activeSelf);
		GatterIcon icon1 = Play.Find<GatterIcon>("gatter_icon1"), icon2 = Play.Find<GatterIcon>("gatter_icon2");
		Assert.False(icon1.renderer.enabled);
		Assert.True(icon2.renderer.enabled);
		icon2.isLocked = false;
		Play.Frames(0.02f);
		Assert.False(icon2.renderer.enabled);
	}
}
