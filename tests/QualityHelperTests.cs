/*
 * Checks the quality helper components against Settings in a minimal scene from Mini.Scene, whose
 * transform the tests move as the viewpoint. At creates an object named after a component type at
 * a given z and adds that component. Each test changes a setting or a distance, runs frames, then
 * reads the effect. The effects checked are terrain detail, light state and shadows, renderer
 * visibility, skybox cubemap faces and reflection probe rendering.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class QualityHelperTests {
	/// <summary>
	/// Objects sit on the z axis, so z is their distance from the origin.
	/// </summary>
	static T At<T>(float z) where T : Component => Scenes.Make(typeof(T).Name, null, 0, 0, z).AddComponent<T>();

	[Fact]
	public void TerrainDetailFollowsObjectDetailAlsoWhenChangedLive() {
		Mini.Scene();
		Settings.objectDetail = ObjectDetail.High;
		Terrain terrain = At<Terrain>(0);
		terrain.gameObject.AddComponent<SetTerrainDetailLevel>();
		// The table ends on High again to show the level is followed in both directions while
		// live: High gives 1 and 90, Medium 0.75 and 60, Low 0.5 and 30.
		foreach ((ObjectDetail detail, float density, float distance) in new[] {
			(ObjectDetail.High, 1f, 90f), (ObjectDetail.Medium, 0.75f, 60f), (ObjectDetail.Low, 0.5f, 30f), (ObjectDetail.High, 1f, 90f) }) {
			Settings.objectDetail = detail;
			Play.Frames(0.05f);
			Assert.Equal(density, terrain.detailObjectDensity);
			Assert.Equal(distance, terrain.detailObjectDistance);
		}
	}

	[Fact]
	public void LightIsOnWithinItsDistanceWithSoftShadowsAtHigh() {
		Mini.Scene();
		Light light = At<Light>(150);
		light.gameObject.AddComponent<LightSetShadowQuality>();
		Settings.shadowQuality = ShadowQuality.High;
		Play.Frames(0.05f);
		Assert.True(light.enabled);
		Assert.Equal(LightShadows.Soft, light.shadows);
		Settings.shadowQuality = ShadowQuality.Medium;
		Play.Frames(0.05f);
		Assert.Equal(LightShadows.Hard, light.shadows);
		// The light is on at z 150 and must switch off at z 250.
		light.transform.position = new Vector3(0, 0, 250);
		Play.Frames(0.05f);
		Assert.False(light.enabled);
	}

	[Theory]
	[InlineData(ObjectDetail.High, 800f)]
	[InlineData(ObjectDetail.Medium, 533.3f)]
	[InlineData(ObjectDetail.Low, 400f)]
	public void LODDynamicsShowsWithinItsDistanceShortenedByDetail(ObjectDetail detail, float distance) {
		Mini.Scene();
		Settings.objectDetail = detail;
		Renderer near = At<Renderer>(distance - 5), far = At<Renderer>(distance + 5);
		near.gameObject.AddComponent<LODDynamics>();
		far.gameObject.AddComponent<LODDynamics>();
		Play.Frames(0.05f);
		Assert.True(near.enabled);
		Assert.False(far.enabled);
	}

	[Fact]
	public void LODByPositionJudgesItsReferenceNotItself() {
		Mini.Scene();
		Renderer r = At<Renderer>(0);
		LODByPosition lod = r.gameObject.AddComponent<LODByPosition>();
		// With the reference at 805, just past 800, the renderer hides even though it stands at
		// the origin, and it shows once the reference is at 795.
		lod.refTransform = Scenes.Make("ref", null, 0, 0, 805).transform;
		Play.Frames(0.05f);
		Assert.False(r.enabled);
		lod.refTransform.position = new Vector3(0, 0, 795);
		Play.Frames(0.05f);
		Assert.True(r.enabled);
	}

	[Fact]
	public void LODHandsAnObjectWithARendererToTheManager() {
		Transform cam = Mini.Scene().transform;
		Renderer r = At<Renderer>(300);
		r.gameObject.AddComponent<LOD>();
		LOD bare = At<LOD>(300);
		Play.Frames(0.05f);
		// The LOD component must be removed from the object that has a renderer and kept on the
		// bare one. The renderer at 300 is hidden until the viewpoint is 150 away.
		Assert.True(r.GetComponent<LOD>() == null);
		Assert.True(bare != null);
		Assert.False(r.enabled);
		cam.position = new Vector3(0, 0, 150);
		Play.Frames(0.05f);
		Assert.True(r.enabled);
	}

	[Theory]
	[InlineData(ReflectionsQuality.Low, "63,63,63,63,63,63,63,63,63")]
	[InlineData(ReflectionsQuality.Medium, "63,1,63,2,63,4,63,8,63,16,63,32,1,2,63,4")]
	[InlineData(ReflectionsQuality.High, "63,1,63,2,63,4,63,8,63,16,63,32,1,2,63,4")]
	public void SkyboxRendersItsFacesPerReflectionsQuality(ReflectionsQuality quality, string faces) {
		Transform cam = Mini.Scene().transform;
		cam.position = new Vector3(1, 2, 3);
		Settings.reflectionsQuality = quality;
		Camera capture = At<Camera>(0);
		RenderSkybox sky = capture.gameObject.AddComponent<RenderSkybox>();
		sky.cubemap = new Cubemap(16);
		// Runs eight frames before the refresh request, then one frame with it and one long 60 s
		// frame. renderedFaces then lists every render in order.
		for (int i = 0; i < 8; i++) Engine.RunFrame(0.1f);
		sky.refresh = true;
		Engine.RunFrame(0.1f);
		Engine.RunFrame(60f);
		Assert.Equal(faces, string.Join(",", sky.cubemap.renderedFaces));
		// The capture camera must follow the viewpoint's position and end disabled.
		Assert.True(sky.transform.position == cam.position);
		Assert.False(capture.enabled);
	}

	[Fact]
	public void ReflectionProbeRendersOnceAfterASecondAtTheCurrentRoom() {
		Mini.Scene();
		GameObject root = Scenes.Make("Reflections");
		Camera capture = Scenes.Make("ReflectionCamera", root.transform).AddComponent<Camera>();
		Transform probes = Scenes.Make("Probes", root.transform).transform;
		Scenes.Make("room3", probes, 5, 6, 7).AddComponent<ReflectionProbe>().roomID = 3;
		Scenes.Make("unset", probes).AddComponent<ReflectionProbe>();
		// The unset probe and the probe with ID 128 must be reported on the console as "Room ID =
		// -1" and "Room ID = 128". Console.Out is swapped for a StringWriter only around that run
		// and restored right after.
		Scenes.Make("tooHigh", probes).AddComponent<ReflectionProbe>().roomID = 128;
		ReflectionProbeController c = root.AddComponent<ReflectionProbeController>();
		c.cubemap = new Cubemap(16);
		c.currentRoom = 3;
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		Play.Frames(0.9f);
		Console.SetOut(console);
		Assert.Contains("Room ID = -1", log.ToString());
		Assert.Contains("Room ID = 128", log.ToString());
		Assert.Same(c, GameGlobals.reflectionProbeController);
		// Nothing is rendered within 0.9 s, and by 2.9 s there is exactly one render, taken from
		// the room 3 probe's position.
		Assert.Empty(c.cubemap.renderedFaces);
		Play.Frames(2f);
		Assert.Equal(new[] { 63 }, c.cubemap.renderedFaces);
		Assert.True(capture.transform.position == new Vector3(5, 6, 7));
		Assert.False(capture.enabled);
	}
}
