/*
 * Exercises the camera scripts on objects made by hand. Mouse look turns within its clamps, the
 * head bob is copied onto the main camera, MainCamera parents itself and casts its view ray, and a
 * billboard follows the camera's yaw. Tests use Engine.Run or RunFrame with fixed steps, so
 * results are exact numbers.
 */
using UnityEngine;
using Xunit;

public class CameraRigTests {
	/// <summary>
	/// Allows 1e-3 of distance, because rotations round-trip through Euler angles and quaternions.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual) {
		Assert.True(Vector3.Distance(expected, actual) < 1e-3f, expected + " != " + actual);
	}

	[Theory]
	[InlineData(MouseLook.RotationAxes.MouseXAndY, 60f, 10f)]
	[InlineData(MouseLook.RotationAxes.MouseX, 0f, 60f)]
	[InlineData(MouseLook.RotationAxes.MouseY, 60f, 30f)]
	public void MouseLookTurnsBySensitivityAndInversionWithinItsClamps(MouseLook.RotationAxes axes, float pitch, float yaw) {
		Play.Fresh();
		Settings.mouseSensitivity = 0.5f;
		Settings.invertMouseAxis = true;
		GameObject head = Scenes.Make("Head");
		head.transform.localEulerAngles = new Vector3(0, 30, 0);
		MouseLook look = head.AddComponent<MouseLook>();
		look.axes = axes;
		look.maximumX = 10;
		Engine.SetAxis("Mouse X", 4);
		Engine.SetAxis("Mouse Y", 8);
		Engine.Run(0.05f);
		Near(new Vector3(pitch, yaw, 0), head.transform.localEulerAngles);
	}

	[Theory]
	[InlineData(false, 1f, 1.8f, 0.05f)]
	[InlineData(false, 0.5f, 1.8f, 0.025f)]
	[InlineData(true, 1f, 1.75f, 0.06f)]
	public void HeadBobsWithinItsRangeWhileMovingAndIsCopiedToTheMainCamera(bool camSet, float input, float mid, float amount) {
		FirstPersonController motor = MotorTests.Motor();
		GameObject cam = Scenes.Make("MainCamera");
		cam.AddComponent<Camera>();
		cam.AddComponent<MainCamera>();
		GameGlobals.mainCameraTransform = cam.transform;
		Transform head = Scenes.Make("Head", motor.transform).transform;
		if (camSet) head.gameObject.AddComponent<FirstPersonCamSet>(); else head.gameObject.AddComponent<FirstPersonCamera>();
		motor.transform.rotation = Quaternion.Euler(0, 90, 0);
		motor.moveDirection = new Vector2(0, input);
		Engine.SetAxis("Vertical", input);
		// The starting low of 9 and high of 0 lie beyond any bob height, so the first frame
		// replaces both.
		float low = 9, high = 0;
		for (int frame = 0; frame < 180; frame++) {
			Engine.RunFrame(1f / 60f);
			low = Mathf.Min(low, head.localPosition.y);
			high = Mathf.Max(high, head.localPosition.y);
		}
		// Over 180 frames (3 s), the extremes must reach at least 95 % of the amount and overshoot
		// it by no more than 1e-4.
		Assert.InRange(low, mid - amount - 1e-4f, mid - amount * 0.95f);
		Assert.InRange(high, mid + amount * 0.95f, mid + amount + 1e-4f);
		// The camera takes the head's world position exactly, and its rotation within tolerance.
		Assert.Equal(head.position, cam.transform.position);
		Near(head.eulerAngles, cam.transform.eulerAngles);
		Engine.SetAxis("Vertical", 0);
		Engine.RunFrame(1f / 60f);
		// One frame after the input drops to zero, the head must be back exactly at its centre
		// height.
		Assert.Equal(mid, head.localPosition.y);
	}

	[Fact]
	public void MainCameraSnapsOntoItsParentAndCastsItsViewRayForward() {
		Play.Fresh();
		GameObject cam = Scenes.Make("MainCamera", null, 1, 2, 3);
		cam.AddComponent<Camera>();
		cam.AddComponent<MainCamera>();
		Transform mount = Scenes.Make("Mount", null, 5, 1, 5).transform;
		mount.rotation = Quaternion.Euler(0, 90, 0);
		MainCamera main = MainCamera.instance;
		main.ParentTo(mount);
		// ParentTo(null) is expected to do nothing, so the camera stays on the mount and snaps to
		// its position.
		main.ParentTo(null);
		Assert.Same(mount, cam.transform.parent);
		Near(mount.position, main.worldPosition);
		Ray ray = main.GetViewportRay();
		Near(mount.position, ray.origin);
		// The mount is yawed 90°, so its forward, and with it the view ray, points along +x.
		Near(Vector3.right, ray.direction);
		main.UnParent();
		Assert.Null(cam.transform.parent);
		// Unparenting leaves the camera at the world origin, not at its earlier (1, 2, 3). A
		// second UnParent without a parent keeps the position just set.
		Near(Vector3.zero, main.worldPosition);
		main.worldPosition = Vector3.one;
		main.UnParent();
		Near(Vector3.one, main.worldPosition);
	}

	[Fact]
	public void BillboardFollowsTheCamerasYawKeepingItsTilt() {
		Play.Fresh();
		// A bare object serves as the camera here, because only its transform is turned.
		GameGlobals.mainCamera = Scenes.Make("Camera");
		GameObject board = Scenes.Make("Board");
		board.transform.localEulerAngles = new Vector3(10, 0, 5);
		board.AddComponent<RotateToCam>();
		foreach (float yaw in new[] { 70f, 200f }) {
			GameGlobals.mainCamera.transform.rotation = Quaternion.Euler(20, yaw, 0);
			Engine.RunFrame(1f / 60f);
			// The camera's 20° pitch is not copied. The board keeps its own x 10 and z 5 and takes
			// only the yaw, tested on both sides of 180°.
			Near(new Vector3(10, yaw, 5), board.transform.localEulerAngles);
		}
	}
}
