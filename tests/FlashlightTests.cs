/*
 * Switches the flashlight on with F in level 1. It then samples light intensity and sway frame by
 * frame to check flicker scaled by battery, anomaly distortion with its sound, and the tilt and
 * motion factor set by walking and running.
 */
using UnityEngine;
using Xunit;

public class FlashlightTests {
	static Flashlight SwitchOn() {
		Play.ToMain(1);
		// One frame with F pressed must switch the flashlight on.
		Engine.PressKey(KeyCode.F);
		Engine.RunFrame(1f / 60f);
		Assert.True(GameGlobals.flashlight.activeInHierarchy);
		return GameGlobals.flashlight.GetComponent<Flashlight>();
	}

	/// <summary>Runs that long; the lowest and highest light intensity and the widest sideways sway seen.</summary>
	static Vector3 Watch(Flashlight flashlight, float seconds) {
		// The x of 9 is a sentinel above any intensity, so the first frame sets the minimum.
		Vector3 seen = new Vector3(9, 0, 0);
		// Runs seconds × 60 frames of 1/60 s, so 10 s gives 600 samples.
		for (int frame = 0; frame < seconds * 60f; frame++) {
			Engine.RunFrame(1f / 60f);
			seen = new Vector3(Mathf.Min(seen.x, flashlight.light.intensity), Mathf.Max(seen.y, flashlight.light.intensity),
				Mathf.Max(seen.z, Mathf.Abs(flashlight.transform.localPosition.x)));
		}
		return seen;
	}

	[Theory]
	[InlineData(1f, 2f, 0f)]
	[InlineData(0.5f, 1f, 0.2f)]
	[InlineData(0.1f, 0.4f, 0.08f)]
	public void SteadyAtFullBatteryAndFlickeringScaledByALowOne(float battery, float steady, float spread) {
		Flashlight flashlight = SwitchOn();
		GameGlobals.mainGame.batteryPower = battery;
		Vector3 seen = Watch(flashlight, 10f);
		// Each extreme must reach at least half the spread away from steady, and never beyond the
		// spread.
		Assert.InRange(seen.x, steady - spread - 1e-4f, steady - spread / 2);
		Assert.InRange(seen.y, steady + spread / 2, steady + spread + 1e-4f);
	}

	[Fact]
	public void DistortionFlickersWithOneAnomalySoundAtATime() {
		Flashlight flashlight = SwitchOn();
		GameGlobals.flashlightDistortion = true;
		Vector3 seen = Watch(flashlight, 2f);
		// Distortion drops the light to about 0 and peaks it at 0.3 to 0.5. Only one anomaly sound
		// is heard at a time, with 3 or 4 plays in 3.5 s.
		Assert.InRange(seen.x, -0.1f, 0.1f);
		Assert.InRange(seen.y, 0.3f, 0.5f);
		Assert.Equal(1, GateTests.Heard("electricAnomaly"));
		Assert.InRange(GateTests.Plays("electricAnomaly", 3.5f), 3, 4);
	}

	[Fact]
	public void SwayGrowsWhileWalkingAndMoreWhileRunning() {
		Flashlight flashlight = SwitchOn();
		// Standing still sways 0.001 to 0.012 sideways with a 1.5° tilt. Walking raises the tilt
		// to 9°, and running to 15° with a sway of 0.06 to 0.12.
		Assert.InRange(Watch(flashlight, 1f).z, 0.001f, 0.012f);
		Assert.Equal(1.5f, flashlight.transform.localEulerAngles.x, 3);
		GameGlobals.playerWalking = true;
		Watch(flashlight, 1.1f);
		Assert.Equal(9f, flashlight.transform.localEulerAngles.x, 3);
		GameGlobals.playerRunning = true;
		Assert.InRange(Watch(flashlight, 2f).z, 0.06f, 0.12f);
		Assert.Equal(15f, flashlight.transform.localEulerAngles.x, 3);
		GameGlobals.playerRunning = false;
		Watch(flashlight, 0.5f);
		// The motion factor falls back to 0.6 after running stops and to 0.1 once walking stops,
		// each within 0.5 s.
		Assert.Equal(0.6f, flashlight.motionFactor, 3);
		GameGlobals.playerWalking = false;
		Watch(flashlight, 0.5f);
		Assert.Equal(0.1f, flashlight.motionFactor, 3);
	}
}
