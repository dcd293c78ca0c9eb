/*
 * Checks the texture animators: texture lists stepping with time on main, self-illumination and
 * light-map slots, and sprite sheets stepping through a 4×4 grid with looping, camera facing and,
 * when not looping, removal of their object.
 */
using System;
using UnityEngine;
using Xunit;

public class TextureAnimationTests {
	/// <summary>
	/// Offset of a cell in a 4×4 sheet counted from the top-left: Cell(1, 1) is (0.25, 0.5).
	/// </summary>
	static Vector2 Cell(int column, int row) => new Vector2(column * 0.25f, 0.75f - row * 0.25f);

	static Material Sheet(string name, Type animator, out dynamic a) {
		GameObject g = Scenes.Make(name, null, name.Length, 0, 0);
		Renderer r = g.AddComponent<Renderer>();
		a = g.AddComponent(animator);
		a.speed = 2f;
		return r.material;
	}

	[Fact]
	public void TexturesStepWithTime() {
		Mini.Scene();
		Texture[] t = { new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1) };
		GameObject lamp = Scenes.Make("lamp");
		Renderer r = lamp.AddComponent<Renderer>();
		r.materials = new[] { new Material(), new Material() };
		TextureAnimator main = lamp.AddComponent<TextureAnimator>();
		main.speed = 4;
		main.material = r.materials[0];
		main.textures = t;
		TextureAnimatorSelfIllum illum = lamp.AddComponent<TextureAnimatorSelfIllum>();
		illum.speed = -4;
		illum.material = r.materials[1];
		illum.textures = t;
		TextureAnimatorSTDLights lights = lamp.AddComponent<TextureAnimatorSTDLights>();
		lights.speed = 4;
		lights.textures = t;
		lights.color1 = Color.black;
		lights.color2 = Color.clear;
		// At speed 4 the index is floor(time × 4) mod 4: 0.625 s gives 2, then 1.375 s gives 5,
		// which wraps to 1; the speed of -4 must give the same.
		foreach ((float seconds, int index) in new[] { (0.625f, 2), (0.75f, 1) }) {
			Play.Frames(seconds);
			Assert.Same(t[index], r.materials[0].mainTexture);
			Assert.Same(t[index], r.materials[1].GetTexture("_Illum"));
			Assert.Same(t[index], r.materials[0].GetTexture("_LightMap"));
			Assert.Same(t[index], r.materials[1].GetTexture("_LightMap"));
		}
		Assert.Equal(Color.black, r.materials[0].color);
		Assert.Equal(Color.clear, r.materials[1].color);
	}

	[Fact]
	public void SheetStepsLeftToRightTopDownLoopsAndTurnsToTheCamera() {
		Transform cam = Mini.Scene().transform;
		cam.eulerAngles = new Vector3(30, 90, 0);
		Material plain = Sheet("smoke", typeof(TextureOffsetAnimator), out dynamic a);
		a.rotateToCam = true;
		Material bumped = Sheet("steam", typeof(TextureOffsetAnimatorBump), out dynamic b);
		b.xFrameSize = 0.5f;
		b.lookAtCam = true;
		// Frames 5, 12, then 16.5 wraps to 0.
		foreach ((float seconds, Vector2 cell) in new[] { (2.75f, Cell(1, 1)), (3.5f, Cell(0, 3)), (2f, Cell(0, 0)) }) {
			Play.Frames(seconds);
			Assert.Equal(cell, plain.mainTextureOffset);
			// An x frame size of 0.5 halves the cell width to 0.125 and centres it: (0.25 - 0.125)
			// / 2 = 0.0625.
			Assert.Equal(cell + new Vector2(0.0625f, 0), bumped.mainTextureOffset);
			Assert.Equal(bumped.mainTextureOffset, bumped.GetTextureOffset("_BumpMap"));
		}
		Assert.Equal(new Vector2(0.25f, 0.25f), plain.mainTextureScale);
		Assert.Equal(new Vector2(0.125f, 0.25f), bumped.mainTextureScale);
		Assert.Equal(bumped.mainTextureScale, bumped.GetTextureScale("_BumpMap"));
		// With the camera turned 90 degrees in yaw and 30 in pitch, the plain sheet ends up facing
		// +x and the bumped one -x, both level.
		Assert.True(Vector3.Distance(Vector3.right, a.transform.forward) < 1e-4f);
		Assert.True(Vector3.Distance(-Vector3.right, b.transform.forward) < 1e-4f);
	}

	[Theory]
	[InlineData(typeof(TextureOffsetAnimator))]
	[InlineData(typeof(TextureOffsetAnimatorBump))]
	public void NonLoopingSheetRemovesItsObjectAtTheEnd(Type animator) {
		Mini.Scene();
		Material m = Sheet("spark", animator, out dynamic a);
		a.loop = false;
		a.speed = 16f;
		GameObject g = a.gameObject;
		Play.Frames(0.9f);
		// Speed 16 for 0.9 s is frame 14.4, cell (2, 3); the object is gone after 1.1 s, 17.6
		// frames, past the last of 16.
		Assert.Equal(Cell(2, 3), m.mainTextureOffset);
		Assert.True(g != null);
		Play.Frames(0.2f);
		Assert.True(g == null);
	}
}
