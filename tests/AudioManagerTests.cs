/*
 * Drives level music and one-shot sounds through MasterAudio and reads back the AudioSource
 * components it creates. The tests cover a music fade and stop, where sounds are placed and when
 * they are removed, and how master, channel and bus volumes multiply.
 */
using UnityEngine;
using Xunit;

public class AudioManagerTests {
	/// <summary>
	/// The music plays on the AudioSource of the object named MasterAudio, so each call looks it up
	/// again.
	/// </summary>
	static AudioSource Music() => Play.Find<AudioSource>("MasterAudio");

	[Fact]
	public void LevelMusicFadesInOverTwoSecondsLoopsAndStops() {
		Play.Level(1);
		Play.Frames(1f);
		AudioSource music = Music();
		Assert.Equal("TRACK_01", music.clip.name);
		// One second into a two-second fade-in, the volume must sit near half, within 0.4 to 0.6.
		Assert.InRange(music.volume, 0.4f, 0.6f);
		Play.Frames(4f);
		Assert.True(music.isPlaying);
		Assert.Equal(1f, music.volume);
		MasterAudio.musicStopAll();
		Assert.False(music.isPlaying);
		// With these arguments the volume is full at once, and the test expects the track to have
		// ended within 3.1 s.
		MasterAudio.musicPlayTrack(MusicManager.SoundTrackName.TRACK_05, 1f, 0f, false);
		Assert.Equal(1f, music.volume);
		Play.Frames(3.1f);
		Assert.False(music.isPlaying);
	}

	[Fact]
	public void SoundsPlayWhereAskedAndAreRemovedWhenTheyEnd() {
		Play.ToMain(1);
		Transform sam = GameObject.Find("Sam").transform;
		GameObject flat = MasterAudio.sound2DPlay("owl", 1f, 0f);
		GameObject placed = MasterAudio.soundPlayAtPosition("owl", new Vector3(1, 2, 3), 1f);
		GameObject follow = MasterAudio.soundPlayAtPositionAndFollowTransform("owl", sam, Vector3.up, 1f);
		// A 2D sound sits on the main camera and has panLevel 0, while a positioned one has
		// panLevel 1.
		Assert.True(flat.transform.position == Camera.main.transform.position);
		Assert.Equal(0f, flat.GetComponent<AudioSource>().panLevel);
		Assert.True(placed.transform.position == new Vector3(1, 2, 3));
		Assert.Equal(1f, placed.GetComponent<AudioSource>().panLevel);
		Assert.Same(sam, follow.transform.parent);
		Assert.True(follow.transform.position == sam.position + Vector3.up);
		// An unknown sound name gives null rather than an object.
		Assert.Null(MasterAudio.sound2DPlay("noSuchSound", 1f, 0f));
		Play.Frames(0.4f);
		Assert.True(flat != null && placed != null && follow != null);
		Play.Frames(0.2f);
		// The owl sound lasts between 0.4 and 0.6 s, after which its objects are destroyed and
		// compare equal to null.
		Assert.True(flat == null && placed == null && follow == null);
	}

	[Fact]
	public void MasterChannelAndBusVolumesApply() {
		Play.ToMain(1);
		MasterAudioController volumes = MasterAudio.masterAudioController;
		volumes.masterVolume = 0.7f;
		// The 0.7 master volume goes to AudioListener.volume and is not multiplied into each
		// source.
		volumes.musicMasterVolume = volumes.soundFXMasterVolume = volumes.vocalMasterVolume = 0.5f;
		BusControl buses = MasterAudio.busControl;
		buses.busVolumes = new[] {
			new BusVolume { busId = MasterAudio.BUSNAME.MUSIC, busVolume = 0.5f },
			new BusVolume { busId = MasterAudio.BUSNAME.VOCAL, busVolume = 0.4f },
		};
		// The sound has no bus entry, so its final volume is 0.8 × soundFX 0.5 = 0.4. The music is
		// 0.5 × bus 0.5 = 0.25, and the vocal line is 1 × 0.5 × bus 0.4 = 0.2.
		AudioSource sound = MasterAudio.sound2DPlay("electricAnomaly", 0.8f, 0.5f).GetComponent<AudioSource>();
		AudioSource line = MasterAudio.vocalPlayAtPositionAndFollowTransform(VocalManager.VocalSample.ID_INTRO_OFFICE_01, null, Vector3.forward, 1f).GetComponent<AudioSource>();
		Play.Frames(0.25f);
		// At 0.25 s the sound must still be rising, at about half of its final 0.4.
		Assert.InRange(sound.volume, 0.18f, 0.21f);
		Play.Frames(0.35f);
		Assert.Equal(0.7f, AudioListener.volume);
		Assert.Equal(0.25f, Music().volume, 3);
		Assert.Equal(0.4f, sound.volume, 3);
		Assert.Equal(0.2f, line.volume, 3);
		// A fresh bool[3] is all false, so every bus is switched off, and all three sources must
		// be silent within 0.05 s.
		buses.busActive = new bool[3];
		Play.Frames(0.05f);
		Assert.Equal(0f, Music().volume + sound.volume + line.volume);
	}
}
