/*
 * Checks voice lines in the first level: a line placed on a transform follows it and is removed
 * when it ends, a line too far away is refused, clips load from the folder of the voice language
 * chosen for the text language, and a line list plays in order, skipping a far entry.
 */
using UnityEngine;
using Xunit;

public class VoiceTests {
	const VocalManager.VocalSample Intro = VocalManager.VocalSample.ID_INTRO_OFFICE_01;

	static VocalManager Manager() => Play.Find<VocalManager>("MasterAudio/VocalManager");

	[Fact]
	public void LineFollowsItsTransformAndIsRemovedWhenItEndsAFarOneIsRefused() {
		Play.Level(1);
		Play.Frames(0.1f);
		Transform sam = GameObject.Find("Sam").transform;
		GameObject line = MasterAudio.vocalPlayAtPositionAndFollowTransform(Intro, sam, Vector3.up, 1f);
		Assert.Same(sam, line.transform.parent);
		Assert.True(line.transform.position == sam.position + Vector3.up);
		AudioSource source = line.GetComponent<AudioSource>();
		Assert.True(source.isPlaying);
		Assert.Equal("ID_INTRO_OFFICE_01", source.clip.name);
		// An offset 60 units away is refused and returns null.
		Assert.Null(MasterAudio.vocalPlayAtPositionAndFollowTransform(Intro, sam, new Vector3(0, 0, 60), 1f));
		Play.Frames(1.9f);
		Assert.True(line != null);
		Play.Frames(0.2f);
		Assert.True(line == null);
	}

	[Theory]
	[InlineData(Language.German, MasterAudioController.VocalLanguage.German)]
	[InlineData(Language.French, MasterAudioController.VocalLanguage.French)]
	[InlineData(Language.Italian, MasterAudioController.VocalLanguage.English)]
	public void ClipsComeFromTheVoiceLanguagesFolder(Language language, MasterAudioController.VocalLanguage voice) {
		Play.Level(1);
		Settings.language = language;
		VocalManager m = Manager();
		m.vocalFilesPathDE = m.vocalFilesPathEN = m.vocalFilesPathFR = "Vocals/none";
		string code = "DE EN FR".Split()[(int)voice];
		// All three paths point at a dead folder except the expected one, set by field name
		// through reflection, so a loaded clip shows which path was used; Italian text gets the
		// English voice.
		typeof(VocalManager).GetField("vocalFilesPath" + code).SetValue(m, "Vocals/" + code);
		Play.Frames(0.05f);
		Settings.language = Language.English;
		Assert.Equal(voice, MasterAudio.masterAudioController.vocalLanguage);
		Assert.NotNull(m.vocals[0]);
	}

	[Fact]
	public void ListPlaysItsLinesInOrderSkipsAFarOneThenRemovesItself() {
		Play.Level(1);
		Play.Frames(0.1f);
		Transform cam = Camera.main.transform;
		GameObject list = Manager().playListAtPosition(new[] { Line(5), Line(100), Line(-5) }, 1f);
		// The entry at z 100 is skipped, so after 2.2 s the second line played sits at z -5.
		Assert.Equal(5f, cam.Find("vocal").localPosition.z);
		Play.Frames(2.2f);
		Assert.Equal(-5f, cam.Find("vocal").localPosition.z);
		Play.Frames(2.2f);
		Assert.True(list == null);
		Assert.Null(cam.Find("vocal"));
	}

	static MasterAudio.VocalListTyp Line(float z) => new MasterAudio.VocalListTyp { localPosition = new Vector3(0, 0, z) };
}
