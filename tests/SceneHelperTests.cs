/*
 * Provides a small scene of its own and uses it to check scene helpers: trees planted from a pixel
 * map onto terrain, children moved to the root, a swinging gate, a spinning loading cube, a
 * restarting video, oriented boxes around renderers and ray hits sorted by distance.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>A small scene of its own: a main camera at the origin (also in GameGlobals) and the audio manager.</summary>
public static class Mini {
	/// <summary>
	/// Registers and loads a scene named mini whose builder makes the tagged main camera and the
	/// audio manager objects and then calls build, so build runs during the load with those already
	/// in place; editor goes on to Play.Fresh.
	/// </summary>
	public static GameObject Scene(Action build = null, bool editor = true) {
		Play.Fresh(editor);
		GameObject cam = null;
		Engine.RegisterScene("mini", () => {
			cam = Scenes.Make("MainCamera");
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>();
			GameGlobals.mainCamera = cam;
			GameGlobals.mainCameraTransform = cam.transform;
			GameObject audio = Scenes.Make("MasterAudio");
			audio.AddComponent<MasterAudioController>();
			audio.AddComponent<BusControl>();
			audio.AddComponent<MusicManager>();
			audio.AddComponent<MasterAudio>();
			build?.Invoke();
		});
		Engine.LoadScene("mini");
		return cam;
	}
}

public class SceneHelperTests {
	[Theory]
	[InlineData(-50f)]
	[InlineData(0f)]
	public void TreesGrowOnOpaquePixelsApartAtTheTerrainsHeight(float left) {
		TreeCreator creator = null;
		Mini.Scene(() => {
			Texture2D map = new Texture2D(4, 4);
			for (int x = 0; x < 4; x++)
				for (int y = 0; y < 4; y++) map.SetPixel(x, y, new Color(0, 0, 0, x == 1 ? 1f : 0.5f));
			Terrain terrain = Scenes.Make("terrain", null, 0, 5, 0).AddComponent<Terrain>();
			terrain.terrainData = new TerrainData { heightmapResolution = 2, size = new Vector3(100, 10, 100) };
			// Heights rise from 0 to 1 across x, which with a height size of 10 is a 10 m climb
			// over the 100 m map.
			terrain.terrainData.SetHeights(0, 0, new float[,] { { 0, 1 }, { 0, 1 } });
			creator = Scenes.Make("creator").AddComponent<TreeCreator>();
			creator.plant_position_map = map;
			creator.treePrefabs = new[] { Scenes.Make("pine") };
			creator.terrain = terrain;
			creator.MAP_X_LEFT = left;
			creator.MAP_X_RIGHT = left + 100;
			creator.MAP_Z_BOTTOM = -50;
			creator.MAP_Z_TOP = 50;
			creator.MAX_TREES = 12;
			creator.minDistance = 6;
		});
		Play.Frames(0.02f);
		Transform[] trees = GameObject.Find("Trees").transform.Cast<Transform>().ToArray();
		Assert.Equal(12, trees.Length);
		foreach (Transform t in trees) {
			Vector3 p = t.position;
			// Pixel column 1 is read for the last quarter of the map (it is mirrored); the ground rises 10 m across it.
			Assert.InRange(p.x, left + 75f, left + 100f);
			// Tree height is the 5 m terrain base plus 0.1 m per metre from the left edge, sunk
			// 0.2 m: at left + 80 that is 5 + 8 - 0.2 = 12.8.
			Assert.Equal(5f + (p.x - left) / 10f - 0.2f, p.y, 3);
			Assert.Equal("pine", t.name);
			Assert.All(trees.Where(o => o != t), o => Assert.True(Vector2.Distance(new Vector2(p.x, p.z), new Vector2(o.position.x, o.position.z)) >= 6f));
		}
		// The creator component is destroyed once planting is done, while its GameObject stays.
		Assert.True(creator == null);
		Assert.NotNull(GameObject.Find("creator"));
	}

	[Theory]
	[InlineData(false, true, true)]
	[InlineData(true, true, false)]
	[InlineData(false, false, false)]
	public void ChildrenMoveToTheRootOnlyInABuild(bool editor, bool active, bool moved) {
		Mini.Scene(() => {
			GameObject group = Scenes.Make("group");
			Scenes.Make("a", group.transform, 1, 2, 3);
			Scenes.Make("b", group.transform);
			group.AddComponent<MoveGameObjetToRoot>().isActive = active;
		}, editor);
		Play.Frames(0.02f);
		Transform a = GameObject.Find("a").transform;
		// Rows: only a build with the component active moves a and b out and removes group; the
		// world position of a stays at (1, 2, 3) either way.
		Assert.Equal(moved, a.parent == null && GameObject.Find("b").transform.parent == null);
		Assert.Equal(moved, GameObject.Find("group") == null);
		Assert.Equal(new Vector3(1, 2, 3), a.position);
	}

	[Fact]
	public void GateSwingsAboutTheMiddleOfItsAngles() {
		Mini.Scene();
		MovingGate gate = Scenes.Make("gate").AddComponent<MovingGate>();
		gate.minAngle = 10;
		gate.maxAngle = 70;
		float low = 360, high = -360;
		for (int i = 0; i < 600; i++) {
			Engine.RunFrame(0.1f);
			// Folds the angle into -180..180 so a swing just under zero reads as -10 rather than
			// 350: (350 + 180) % 360 - 180 = -10.
			float y = (gate.transform.localEulerAngles.y + 180) % 360 - 180;
			low = Mathf.Min(low, y);
			high = Mathf.Max(high, y);
		}
		Assert.InRange(low, 9.99f, 25f);
		Assert.InRange(high, 55f, 70.01f);
		Assert.InRange((low + high) / 2, 35f, 45f);
	}

	[Fact]
	public void LoadingCubeTurns250DegreesASecond() {
		Mini.Scene();
		Transform cube = Scenes.Make("Cube").transform;
		Scenes.Make("loading").AddComponent<LoadingScreen>();
		Engine.RunFrame(0.1f);
		Engine.RunFrame(0.2f);
		Engine.RunFrame(0.1f);
		// The three frames add up to 0.4 s, but 75 degrees is 250 × 0.3 s, so one 0.1 s frame
		// turns nothing.
		Assert.Equal(75f, cube.localEulerAngles.y, 2);
	}

	[Fact]
	public void VideoTextureRestartsWhenItEnds() {
		Mini.Scene();
		MovieTexture movie = new MovieTexture { duration = 1f };
		Scenes.Make("screen").AddComponent<PlayVideoTexture>().videoTexture = movie;
		// With a 1 s clip, 2.5 s spans two endings, so it only plays now if each ending restarted
		// it.
		Play.Frames(2.5f);
		Assert.True(movie.isPlaying);
	}

	[Fact]
	public void OrientedBoxOfTheRenderersAndItsTwelveLines() {
		Mini.Scene();
		GameObject crate = Scenes.Make("crate", Scenes.Make("shelf", null, 4, 0, 0).transform, 10, 5, 0);
		GameObject plank = Scenes.Make("plank", crate.transform, 11, 5, 0);
		plank.transform.localScale = new Vector3(4, 1, 1);
		plank.AddComponent<Renderer>();
		crate.transform.rotation = Quaternion.Euler(0, 90, 0);
		EditorUtil.CalcOBB(crate, out Vector3 center, out Vector3 extents);
		// The center comes back in the crate's local frame: the plank sits 1 along local x, and
		// the 90 degree turn does not change that.
		Assert.Equal(new Vector3(1, 0, 0), center);
		Assert.Equal(new Vector3(2, 0.5f, 0.5f), extents);
		Assert.True(crate.transform.position == new Vector3(10, 5, 0));
		Gizmos.lines.Clear();
		EditorUtil.DrawOrientedBox(crate.transform.rotation, crate.transform.position, extents);
		Assert.Equal(12, Gizmos.lines.Count);
		// Of the twelve edges, four run along the box's x extent of 2, so they are 4 long; the
		// others are 1.
		Assert.Equal(4, Gizmos.lines.Count(l => Mathf.Abs(Vector3.Distance(l.from, l.to) - 4f) < 1e-4f));
		// The box's own x axis lies along world z after the 90 degree turn.
		foreach (Vector3 p in Gizmos.lines.SelectMany(l => new[] { l.from, l.to }))
			Assert.True(new Vector3(Mathf.Abs(p.x - 10), Mathf.Abs(p.y - 5), Mathf.Abs(p.z)) == new Vector3(0.5f, 0.5f, 2f));
		// Renderers away from the pivot: the box holds them alone, not the pivot too.
		plank.transform.localPosition = new Vector3(3, 0, 0);
		EditorUtil.CalcOBB(crate, out center, out extents);
		Assert.Equal(new Vector3(3, 0, 0), center);
		Assert.Equal(new Vector3(2, 0.5f, 0.5f), extents);
	}

	[Fact]
	public void RayHitsSortNearestFirst() {
		RaycastHit[] hits = { new RaycastHit { distance = 5 }, new RaycastHit { distance = 1 }, new RaycastHit { distance = 3 } };
		Array.Sort(hits, new RayHitComparer());
		Assert.Equal(new[] { 1f, 3f, 5f }, hits.Select(h => h.distance));
	}
}
