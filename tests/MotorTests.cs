/*
 * Exercises FirstPersonController in a bare scene. Motor registers and loads a scene holding a
 * ground box and a player with a CharacterController, and returns the motor the scene builder
 * created. The tests set moveDirection or call StartJump, AddSoftForce, Stop and StopSoftForce,
 * then step frames. They read position, velocity, grounding and the impact events raised through
 * Events.instance.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MotorTests {
	/// <summary>A player (feet at its transform) standing on a 100 x 100 ground box whose top is y = 0.</summary>
	internal static FirstPersonController Motor() {
		Play.Fresh();
		FirstPersonController motor = null;
		Engine.RegisterScene("motor", () => {
			// The box is centred at y -0.5 with height 1, so its top lies at y 0.
			Scenes.Make("Ground", null, 0, -0.5f, 0).AddComponent<BoxCollider>().size = new Vector3(100, 1, 100);
			GameObject player = Scenes.Make("Player");
			player.AddComponent<CharacterController>().center = new Vector3(0, 1, 0);
			// The motor is captured by the closure and assigned only when LoadScene runs the
			// builder, so Motor returns null if LoadScene is skipped.
			motor = player.AddComponent<FirstPersonController>();
		});
		Engine.LoadScene("motor");
		return motor;
	}

	/// <summary>Runs one 0.02 s frame, which is one fixed step, and gives the distance moved.</summary>
	static Vector3 Step(FirstPersonController motor) {
		Vector3 before = motor.transform.position;
		Engine.RunFrame(0.02f);
		return motor.transform.position - before;
	}

	[Fact]
	public void WalkingOnGroundSettlesNearTheCommentsSpeed() {
		FirstPersonController motor = Motor();
		motor.moveDirection = new Vector2(0, 1);
		Engine.Run(1f);
		Assert.True(motor.isGrounded);
		float z = motor.transform.position.z;
		Engine.Run(1f);
		// After a settling second, the next second must advance z by 4.1 to 4.3 and keep the feet
		// at y 0.
		Assert.InRange(motor.transform.position.z - z, 4.1f, 4.3f);
		Assert.Equal(0f, motor.transform.position.y, 3);
	}

	[Fact]
	public void JumpIsRefusedUntilSettledOnTheGroundAndLandingRaisesTheFallImpact() {
		FirstPersonController motor = Motor();
		List<float> impacts = new List<float>();
		Events.instance.AddListener<EventFallImpact>(e => impacts.Add(e.impact));
		// The jump is refused before any frame has run and accepted after 0.1 s on the ground. A
		// second call in the same frame is refused.
		Assert.False(motor.StartJump());
		Engine.Run(0.1f);
		Assert.True(motor.StartJump());
		Assert.False(motor.StartJump());
		Engine.Run(0.2f);
		Assert.False(motor.isGrounded);
		Assert.False(motor.StartJump());
		Assert.True(motor.transform.position.y > 0.5f);
		Assert.Empty(impacts);
		Assert.True(Play.Until(() => motor.isGrounded, 2f));
		Assert.Single(impacts);
		// Exactly one fall impact, between 0.1 and 0.14, must be raised on landing and none while
		// airborne.
		Assert.InRange(impacts[0], 0.1f, 0.14f);
		Assert.False(motor.StartJump());
	}

	[Fact]
	public void SoftForceIsSpreadOverItsFramesUntilStopped() {
		FirstPersonController motor = Motor();
		Engine.Run(0.1f);
		motor.AddSoftForce(new Vector3(0.3f, 0, 0), 3);
		// The 0.3 force over 3 frames gives a share of 0.1. The first step holds two shares, each
		// later step adds one more while any remain, and every step divides by 1.05. Displacement
		// is force * 1.2. Step 1: 0.2 / 1.05 ≈ 0.1905, moving ≈ 0.2286. Step 2: (0.1905 + 0.1) /
		// 1.05 ≈ 0.2766, moving ≈ 0.3320. Step 3 only decays, moving ≈ 0.3162.
		float share = 0.1f, force = 2 * share / 1.05f;
		Assert.Equal(force * 1.2f, Step(motor).x, 4);
		force = (force + share) / 1.05f;
		Assert.Equal(force * 1.2f, Step(motor).x, 4);
		Assert.Equal(force / 1.05f * 1.2f, Step(motor).x, 4);

		motor.Stop();
		motor.AddSoftForce(new Vector3(0.3f, 0, 0), 3);
		motor.StopSoftForce();
		// After StopSoftForce a single share still moves the player: 0.1 / 1.05 * 1.2 ≈ 0.1143.
		Assert.Equal(share / 1.05f * 1.2f, Step(motor).x, 4);
	}

	[Fact]
	public void JumpUnderACeilingStopsThereAndRaisesTheHeadImpact() {
		FirstPersonController motor = Motor();
		Scenes.Make("Ceiling", null, 0, 3, 0).AddComponent<BoxCollider>().size = new Vector3(10, 1, 10);
		List<float> impacts = new List<float>();
		Events.instance.AddListener<EventHeadImpact>(e => impacts.Add(e.impact));
		Engine.Run(0.1f);
		Assert.True(motor.StartJump());
		float top = 0;
		for (int frame = 0; frame < 60; frame++) {
			Engine.RunFrame(1f / 60f);
			top = Mathf.Max(top, motor.transform.position.y);
		}
		// The ceiling must hold the peak at or below about 0.5, raise one non-zero head impact and
		// let the player land within the second.
		Assert.InRange(top, 0.4f, 0.501f);
		Assert.Single(impacts);
		Assert.NotEqual(0f, impacts[0]);
		Assert.True(motor.isGrounded);
	}

	[Theory]
	[InlineData(false, 2f, true)]
	[InlineData(true, 2f, false)]
	[InlineData(false, 0.2f, false)]
	public void WalkingIntoABodyPushesItUnlessKinematicOrUnderfoot(bool kinematic, float height, bool pushed) {
		FirstPersonController motor = Motor();
		// The crate is centred at half its height, so it stands on the ground, with its near face
		// at z 1.5.
		GameObject crate = Scenes.Make("Crate", null, 0, height / 2, 2);
		crate.AddComponent<BoxCollider>().size = new Vector3(1, height, 1);
		Rigidbody body = crate.AddComponent<Rigidbody>();
		body.isKinematic = kinematic;
		motor.moveDirection = new Vector2(0, 1);
		Engine.Run(1f);
		// In every case the player stops between z 0.9 and 1.0. Only a tall, non-kinematic crate
		// must gain velocity.
		Assert.InRange(motor.transform.position.z, 0.9f, 1.001f);
		Assert.Equal(pushed, body.velocity.z > 0.2f);
		Assert.Equal(pushed, body.velocity != Vector3.zero);
	}
}
