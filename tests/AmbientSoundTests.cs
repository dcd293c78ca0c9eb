/*
 * Checks the owl and foliage ambience of level 1. Their marker children must be gone after the
 * first 0.05 s, and each sound object must then appear at one of the two captured marker spots,
 * first 10 to 15 s in and then every 5 to 10 s.
 */
using UnityEngine;
using Xunit;

public class AmbientSoundTests {
	[Theory]
	[InlineData("Owls", "owl")]
	[InlineData("Foliage", "foliageMove")]
	public void SoundsAtTheMarkersFirstAfter10To15SecondsThenEvery5To10(string group, string sound) {
		Play.Level(1);
		Transform markers = GameObject.Find(group).transform;
		Vector3[] spots = { markers.GetChild(0).position, markers.GetChild(1).position };
		Play.Frames(0.05f);
		Assert.Equal(0, markers.childCount);
		float last = 0f;
		for (int i = 0; i < 4; i++) {
			Assert.True(Play.Until(() => GameObject.Find(sound) != null, 16f));
			// The first gap is measured from time 0, and the 16 s wait above is enough to cover
			// the longest allowed gap.
			Assert.InRange(Time.time - last, i == 0 ? 10f : 5f, i == 0 ? 15.02f : 10.02f);
			last = Time.time;
			Assert.Contains(GameObject.Find(sound).transform.position, spots);
			Play.Until(() => GameObject.Find(sound) == null, 1f);
		}
	}
}
