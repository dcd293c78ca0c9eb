/*
 * Checks the audio emitter that plays by distance: in the first level a dog already snores, and in
 * a small scene emitters fade in, roll off, drop and rebuild their audio object as the camera
 * leaves and returns, keep to a sphere or box, follow bus volumes and mutes, tear down one-shots
 * and replay for an approaching object.
 */
using UnityEngine;
using Xunit;

public class SoundEmitterTests {
	static MIVEZOAudioSource Emitter(float z, bool loop = false, float seconds = 5f) {
		MIVEZOAudioSource s = Scenes.Make("emitter", null, 0, 0, z).AddComponent<MIVEZOAudioSource>();
		// A mono clip of seconds × 8000 samples at 8000 Hz lasts the given seconds: 0.5 s is 4000
		// samples.
		s.soundFile = AudioClip.Create("hum", (int)(seconds * 8000), 1, 8000, false);
		s.loopSound = loop;
		s.fadeInTime = 1f;
		s.playOnActivate = true;
		return s;
	}

	[Fact]
	public void SleepingDogSnoresInRangeOfTheCamera() {
		Play.ToMain(1);
		MIVEZOAudioSource snore = Play.Find<MIVEZOAudioSource>("dog_weide_1");
		Assert.True(snore.isPlaying);
		Assert.True(snore.audioSource.isPlaying && snore.audioSource.loop);
		Assert.Same(snore.soundFile, snore.audioSource.clip);
		Assert.InRange(snore.audioSource.volume, 0.1f, 1f);
	}

	[Fact]
	public void FadesInRollsOffAndLoopRestartsOnReturn() {
		Transform cam = Mini.Scene().transform;
		MIVEZOAudioSource s = Emitter(40, loop: true);
		Play.Frames(0.5f);
		// Half of the 1 s fade-in times the 0.5 roll-off at distance 40 gives about 0.25.
		Assert.InRange(s.audioSource.volume, 0.2f, 0.3f);
		Play.Frames(1f);
		// The comment's example: min 10, max 50, at 40 the roll-off is 0.5.
		Assert.Equal(0.5f, s.audioSource.volume, 3);
		cam.position = new Vector3(0, 0, -20);
		Play.Frames(0.1f);
		// At distance 60 the audio object is removed but the emitter stays active, ready to
		// restart.
		Assert.True(s.audioSourceObj == null);
		Assert.True(s.sourceIsActive);
		cam.position = new Vector3(0, 0, 20);
		Play.Frames(0.1f);
		Assert.True(s.audioSource.isPlaying);
		// Only 0.1 s after returning the volume is already 1, so coming back does not repeat the
		// fade-in.
		Assert.Equal(1f, s.audioSource.volume, 3);
		s.stopNow = true;
		Play.Frames(0.1f);
		Assert.True(s.audioSourceObj == null);
		Assert.False(s.isPlaying || s.sourceIsActive);
		// A loop asked for out of range waits there; a stop then still holds when the camera returns.
		s.playNow = true;
		cam.position = new Vector3(0, 0, -20);
		Play.Frames(0.1f);
		Assert.True(s.sourceIsActive);
		s.stopNow = true;
		cam.position = new Vector3(0, 0, 20);
		Play.Frames(0.1f);
		Assert.False(s.isPlaying || s.sourceIsActive);
	}

	[Theory]
	[InlineData(false, 0, 0, 49, true)]
	[InlineData(false, 0, 0, 51, false)]
	[InlineData(true, 0, 0, 80, true)]
	[InlineData(true, 20, 0, 80, false)]
	[InlineData(true, 0, -20, 80, false)]
	[InlineData(true, 0, 0, 50, false)]
	public void PlaysOnlyInItsSphereOrBox(bool box, float x, float y, float z, bool plays) {
		// Rows: without a box it plays inside 50 m; with a box only a camera inside x and y
		// -10..10 and z 60..100 counts, even beyond 50 m, and z 50 lies outside it.
		Mini.Scene().transform.position = new Vector3(x, y, z);
		MIVEZOAudioSource s = Emitter(0);
		s.useBoundary = box;
		s.boundXMin = s.boundYMin = -10;
		s.boundXMax = s.boundYMax = 10;
		s.boundZMin = 60;
		s.boundZMax = 100;
		Play.Frames(0.1f);
		Assert.Equal(plays, s.isPlaying);
		Assert.Equal(plays, s.audioSourceObj != null);
	}

	[Fact]
	public void BusVolumeAppliesAndAMutedBusSilencesWithoutStopping() {
		Mini.Scene();
		MIVEZOAudioSource s = Emitter(20, loop: true);
		// Zero turns the fade-in off: full volume at once.
		s.fadeInTime = 0f;
		MasterAudio.busControl.busVolumes = new[] { new BusVolume { busId = MasterAudio.BUSNAME.SFX, busVolume = 0.5f } };
		MasterAudio.masterAudioController.soundFXMasterVolume = 0.8f;
		Play.Frames(0.2f);
		// Bus 0.5 × SFX master 0.8 = 0.4.
		Assert.Equal(0.4f, s.audioSource.volume, 3);
		MasterAudio.busControl.busActive[(int)MasterAudio.BUSNAME.SFX] = false;
		Play.Frames(0.2f);
		Assert.Equal(0f, s.audioSource.volume);
		Assert.True(s.audioSource.isPlaying);
	}

	[Fact]
	public void OneShotIsTornDownWhenItEnds() {
		Mini.Scene();
		MIVEZOAudioSource s = Emitter(5, seconds: 0.5f);
		Play.Frames(0.3f);
		GameObject source = s.audioSourceObj;
		Assert.True(source != null);
		Play.Frames(0.4f);
		// The 0.5 s clip ends between 0.3 s and 0.7 s and its object is destroyed; a further
		// second in range builds no new one.
		Assert.True(source == null);
		Assert.False(s.isPlaying || s.sourceIsActive);
		Play.Frames(1f);
		Assert.True(s.audioSourceObj == null);
	}

	[Fact]
	public void PlaysOnceEachTimeTheVisitorComesNear() {
		Mini.Scene();
		Transform visitor = Scenes.Make("visitor", null, 0, 0, 10).transform;
		MIVEZOAudioSource s = Emitter(0, seconds: 0.5f);
		s.playOnActivate = false;
		s.playOnceWhenInRage = true;
		s.transformToDetect = visitor;
		s.transformDistance = 2;
		Play.Frames(0.2f);
		Assert.False(s.isPlaying);
		visitor.position = new Vector3(0, 0, 1);
		Play.Frames(0.2f);
		Assert.True(s.isPlaying);
		Play.Frames(1f);
		Assert.False(s.isPlaying);
		// The visitor must leave the 2 m range and come back before the sound plays again.
		visitor.position = new Vector3(0, 0, 10);
		Play.Frames(0.1f);
		visitor.position = new Vector3(0, 0, 1);
		Play.Frames(0.1f);
		Assert.True(s.isPlaying);
	}
}
