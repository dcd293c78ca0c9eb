/*
 * Checks that SamController picks its mode and animation clip from the global player flags, one
 * 1/60 s frame after each change. The order of calls matters, because some choices depend on the
 * mode already held.
 */
using UnityEngine;
using Xunit;
using Mode = SamController.Mode;

public class FarmerTests {
	SamController sam;
	Animation clips;

	/// <summary>
	/// Every flag is written on each call, so any flag left out is false. One frame then runs
	/// before the mode and clip are checked.
	/// </summary>
	void Expect(Mode mode, string clip, bool jump = false, bool deep = false, bool walk = false, bool run = false, bool talk = false, bool off = false) {
		GameGlobals.playerJumping = jump;
		GameGlobals.playerWalkingInDeepWater = deep;
		GameGlobals.playerWalking = walk;
		GameGlobals.playerRunning = run;
		GameGlobals.playerTalking = talk;
		GameGlobals.playerDisabled = off;
		Engine.RunFrame(1f / 60f);
		Assert.Equal(mode, sam.mode);
		Assert.True(clips.IsPlaying(clip));
	}

	[Fact]
	public void AvatarClipsFollowThePlayerFlagsByPriority() {
		Play.ToMain(1);
		sam = Play.Find<SamController>("Sam");
		clips = sam.transform.Find("sam").GetComponent<Animation>();
		Expect(Mode.IDLE, "idle");
		Expect(Mode.IDLE, "idle", talk: true);
		// Starting from IDLE, walking wins over talking, and the walk clip must still be playing
		// 1.5 s later.
		Expect(Mode.WALK, "walk_inplace", walk: true, talk: true);
		Play.Frames(1.5f);
		Assert.True(clips.IsPlaying("walk_inplace"));
		Expect(Mode.RUN, "run_inplace", walk: true, run: true, talk: true);
		// Jumping outranks running but shows the idle clip.
		Expect(Mode.JUMP, "idle", jump: true, walk: true, run: true);
		Expect(Mode.TALK, "talk", talk: true);
		// Once in TALK, walking while talking keeps TALK. Compare the earlier WALK for the same
		// flags.
		Expect(Mode.TALK, "talk", walk: true, talk: true);
		Play.Frames(2f);
		Assert.True(clips.IsPlaying("talk"));
		// Deep water or a disabled player forces IDLE even while walking.
		Expect(Mode.IDLE, "idle", deep: true, walk: true);
		Expect(Mode.RUN, "run_inplace", run: true);
		Expect(Mode.IDLE, "idle", walk: true, off: true);
	}
}
