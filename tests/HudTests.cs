/*
 * Checks that HudDisplay drives its UI children from its public fields. Each test loads level 3
 * and waits for the level's own quest text to end. It then sets hud fields, runs frames and reads
 * back active flags, label text and alpha. Part resolves a path under the hud transform. Alpha
 * takes the colour alpha from a UITexture when the part has one, otherwise from its UILabel. The
 * static hud field is only assigned in StartLevel, so every test must call it first.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HudTests {

	static HudDisplay hud;

	static GameObject Part(string path) {
		return hud.transform.Find(path).gameObject;
	}

	static float Alpha(string path) {
		GameObject part = Part(path);
		// A UITexture takes precedence, so a part carrying both components reports the texture's
		// alpha.
		return part.GetComponent<UITexture>() ? part.GetComponent<UITexture>().color.a : part.GetComponent<UILabel>().color.a;
	}

	static void StartLevel() {
		Play.ToMain(3);
		hud = GameGlobals.hudDisplay;
		// Waits up to 2 s for showQuestText to clear, so the quest tests start with no text
		// showing.
		Assert.True(Play.Until(() => !hud.showQuestText, 2f));
	}

	[Fact]
	public void HudDrawsScreensIconsAndLabels() {
		StartLevel();
		Assert.Equal("7", hud.cowCount);
		Assert.False(Part("LoadingScreen").activeSelf || Part("ScreenFader").activeSelf || Part("GameOverScreen/gameOver").activeSelf);
		// The three labels must mirror the hud's cowCount and gameTime strings, and "Level: 3", in
		// that order.
		Assert.Equal(new[] { hud.cowCount, hud.gameTime, "Level: 3" }, new[] { "AnchorCowCount/counter", "AnchorTimer/timer", "AnchorLevel/levelcount" }.Select(p => Part(p).GetComponent<UILabel>().text));
		Assert.False(Part("AnchorFlashlight/flashlight_on").activeSelf);
		Assert.True(Part("AnchorFlashlight/flashlight_off").activeSelf);
		Assert.True(Part("AnchorGatter/gatter3_closed").activeSelf);
		Assert.False(Part("AnchorGatter/gatter3_open").activeSelf);

		GameGlobals.flashlightActive = true;
		hud.gatter3Open = true;
		hud.showLoadingScreen = hud.showFadeScreen = hud.showGameOver = hud.showScreenFlash = true;
		hud.loadingScreenFadeValue = 0.3f;
		hud.fadeScreenFadeValue = 0.4f;
		hud.screenFlashValue = 1f;
		hud.gameOverValue = 0.6f;
		hud.gameOverColor = 0.5f;
		Play.Frames(0.02f);
		Assert.True(Part("AnchorFlashlight/flashlight_on").activeSelf);
		Assert.False(Part("AnchorFlashlight/flashlight_off").activeSelf);
		Assert.True(Part("AnchorGatter/gatter3_open").activeSelf);
		Assert.False(Part("AnchorGatter/gatter3_closed").activeSelf);
		// Each alpha must equal the value just set, in the order loading screen, fader, flash,
		// game over.
		Assert.Equal(new[] { 0.3f, 0.4f, 1f, 0.6f }, new[] { "LoadingScreen/plane", "ScreenFader/fadeplane", "ScreenFlash/fadeplane", "GameOverScreen/gameOver" }.Select(Alpha));
		Assert.Equal(0.5f, Part("GameOverScreen/gameOver").GetComponent<UITexture>().color.r);
		Play.Frames(1f);
		// After one more second the flash alpha is expected between 0.65 and 0.75. About 3.4 s in
		// total must switch off both the flash object and its flag.
		Assert.InRange(Alpha("ScreenFlash/fadeplane"), 0.65f, 0.75f);
		Play.Frames(2.4f);
		Assert.False(Part("ScreenFlash").activeSelf || hud.showScreenFlash);
	}

	[Theory]
	[InlineData("timer")]
	[InlineData("noAutoFade")]
	[InlineData("fadeNow")]
	[InlineData("sample")]
	[InlineData("stop")]
	public void QuestTextFadesInHoldsAndFadesOut(string variant) {
		StartLevel();
		GameObject sample = new GameObject("sample");
		hud.questText = "Find the gate";
		hud.questTextTime = 1f;
		hud.showQuestText = true;
		Play.Frames(0.02f);
		Assert.True(Part("AnchorQuesttext").activeSelf);
		Assert.Equal("Find the gate", Part("AnchorQuesttext/questText").GetComponent<UILabel>().text);
		// After 0.02 s the text has only just started to fade in, and after a further 0.68 s it
		// must be fully opaque.
		Assert.InRange(Alpha("AnchorQuesttext/questText"), 0.01f, 0.05f);
		Play.Frames(0.68f);
		Assert.Equal(1f, Alpha("AnchorQuesttext/questText"));
		hud.questTextNoAutoFadeOut = variant == "noAutoFade";
		hud.questTextSampleBasedFadeOut = variant == "sample";
		hud.questTextSample = sample;
		if (variant == "stop") {
			hud.stopQuestTextNow = true;
			Play.Frames(0.02f);
			Assert.False(Part("AnchorQuesttext").activeSelf);
			return;
		}
		// The timer variant holds 0.9 s and must still be opaque. The noAutoFade and sample
		// variants hold 3 s, well past the 1 s questTextTime, without fading.
		if (variant != "fadeNow") {
			Play.Frames(variant == "timer" ? 0.9f : 3f);
			Assert.Equal(1f, Alpha("AnchorQuesttext/questText"));
		}
		// Every variant but timer requests an immediate fade. Destroying the sample object is what
		// lets the sample variant finish.
		hud.questTextFadeOutNow = variant != "timer";
		Object.Destroy(sample);
		Play.Frames(0.95f);
		// Within 0.95 s every variant must hide the text and clear all its flags. questTextTime
		// must also be set to 2 rather than keep the 1 given above.
		Assert.False(Part("AnchorQuesttext").activeSelf || hud.showQuestText || hud.questTextNoAutoFadeOut || hud.questTextFadeOutNow);
		Assert.Equal(2f, hud.questTextTime);
	}

	[Fact]
	public void FlyFlashesItsFramesOnceAndHandsFadeInAndOut() {
		StartLevel();
		hud.showFly = true;
		Play.Frames(0.02f);
		UITexture fly = Part("AnchorShockFly/fly").GetComponent<UITexture>();
		Assert.True(Part("AnchorShockFly").activeSelf);
		// showFly is consumed on the first frame, which is why the fly shows only once.
		Assert.False(hud.showFly);
		Assert.Same(hud.flyAnim[0], fly.mainTexture);
		Assert.NotNull(GameObject.Find("flyScreen"));
		Play.Frames(0.05f);
		Assert.Same(hud.flyAnim[1], fly.mainTexture);
		Play.Frames(0.1f);
		Assert.False(Part("AnchorShockFly").activeSelf);
		Assert.Same(hud.flyAnim[0], fly.mainTexture);

		// showHands is set anew before every frame. Alpha must rise by 1/30 per 60 fps frame from
		// zero and clamp at 1: frame 16 gives 0.5, and frames 31 to 33 give 1.
		for (int frame = 1; frame <= 33; frame++) {
			hud.showHands = true;
			Engine.RunFrame(1f / 60f);
			Assert.True(Part("AnchorHands").activeSelf);
			Assert.Equal(Mathf.Min(1f, (frame - 1) / 30f), Alpha("AnchorHands/hands"), 3);
		}
		// Once the flag stops being set, the hands fade out: alpha is mid-range after 0.2 s and
		// the object is inactive after 0.4 s.
		Play.Frames(0.2f);
		Assert.InRange(Alpha("AnchorHands/hands"), 0.3f, 0.5f);
		Play.Frames(0.2f);
		Assert.False(Part("AnchorHands").activeSelf);
	}
}
