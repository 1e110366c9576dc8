/*
 * xUnit tests of the player, the camera and the win trigger, each on a new Level. They cover
 * movement and jumping, cube waves by height and the fall reset, crashes that smash and slow time,
 * the slow-motion schedule, camera orbit and limits, and when the win camera fires. Stay stages a
 * resting contact by sending OnCollisionStay directly, and Near compares vectors within 0.001.
 * FramesWhile steps frames while a condition holds and returns how many ran.
 */
using UnityEngine;

public class PlayerTests
{
	static void Stay (GameObject on, GameObject other) => on.SendMessage ("OnCollisionStay", new Collision (other, new Vector3 ()));

	internal static void Near (Vector3 expected, Vector3 actual) => Assert.True (Vector3.Distance (expected, actual) < 0.001f);

	internal static int FramesWhile (Func<bool> condition)
	{
		int frames = 0;
		// Capped at 5000 frames, so a condition that never turns false still ends the loop, with
		// 5000 returned.
		while (condition () && frames < 5000) {
			Scene.Frame ();
			frames++;
		}
		return frames;
	}

	[Fact]
	public void PlayerMovesAndJumps ()
	{
		var level = new Level ();
		Level.Frames (1);
		Input.SetAxis ("Vertical", 1);
		Input.SetButton ("Jump", true);
		Level.Frames (1);
		var body = level.Player.rigidbody;
		// 0.2 matches speed 500 × deltaTime 0.02 × the fixedDeltaTime 0.02 that the stub's
		// AddForce multiplies by.
		Near (new Vector3 (0, 0, 0.2f), body.velocity);
		Assert.Equal (0.98f, level.PlayerPhysics.bounciness);
		Stay (level.Player, level.Ground);
		Near (new Vector3 (0, 2, 0.2f), body.velocity);
	}

	[Fact]
	public void MoveAndJumpRules ()
	{
		var level = new Level ();
		var body = level.Player.rigidbody;
		level.Camera.transform.localEulerAngles = new Vector3 (0, 90, 0);
		Input.SetAxis ("Vertical", 1);
		Level.Frames (1);
		// The stub's forward at yaw 90 is (sin 90°, 0, cos 90°) = (1, 0, 0), so forward input is
		// expected to follow the camera's facing, here +x.
		Near (new Vector3 (0.2f, 0, 0), body.velocity);
		Assert.Equal (0.4f, level.PlayerPhysics.bounciness);
		Input.SetButton ("Fire1", true);
		Level.Frames (1);
		Assert.Equal (0.98f, level.PlayerPhysics.bounciness);

		body.velocity = new Vector3 (0, 1, 0);
		Stay (level.Player, level.Ground);
		Assert.Equal (1, body.velocity.y);
		body.velocity = new Vector3 ();
		level.Player.transform.position = new Vector3 (0, 2, 0);
		Stay (level.Player, level.Ground);
		Assert.Equal (0, body.velocity.y);
	}

	[Fact]
	public void PlayerHeights ()
	{
		var level = new Level ();
		Level.Frames (1);
		level.Player.transform.position = new Vector3 (0, 15, 0);
		Level.Frames (1);
		Assert.Equal ((65, 15f), (level.Controller.CubeCount, level.Controller.MaximumElevation));
		level.Player.transform.position = new Vector3 (0, -25, 0);
		Level.Frames (1);
		Assert.Equal (40, level.Player.transform.position.y);
		Assert.False (level.PlayerController.oldMusic.isPlaying);
		Assert.True (level.PlayerController.newMusic.isPlaying);
	}

	[Fact]
	public void HeightRules ()
	{
		var level = new Level ();
		Level.Frames (1);
		// Height 150 is expected to bring no more cubes than 15 did, and 25 brings the count to
		// 235. A second frame at 25 adds none, so each wave comes once rather than every frame.
		level.Player.transform.position = new Vector3 (0, 150, 0);
		Level.Frames (1);
		Assert.Equal (65, level.Controller.CubeCount);
		level.Player.transform.position = new Vector3 (0, 25, 0);
		Level.Frames (1);
		Assert.Equal (235, level.Controller.CubeCount);
		Level.Frames (1);
		Assert.Equal (235, level.Controller.CubeCount);

		level.Player.transform.position = new Vector3 (0, -25, 0);
		Level.Frames (1);
		level.PlayerController.newMusic.Stop ();
		level.Player.transform.position = new Vector3 (0, -25, 0);
		Level.Frames (1);
		Assert.Equal (40, level.Player.transform.position.y);
		Assert.False (level.PlayerController.newMusic.isPlaying);
	}

	[Fact]
	public void CrashAndSmash ()
	{
		var level = new Level ();
		Level.Frames (1);
		level.Player.rigidbody.velocity = new Vector3 (0, 0, 200);
		// The recorded force and impact come from the contact's relativeVelocity (190), and the
		// crash speed from the body's velocity (200). 256 cubes join the 5 starters.
		Level.Hit (level.Player, level.Walls, new Vector3 (0, 0, 190));
		var controller = level.Controller;
		Assert.Equal ((190f, 190f, 200f), (controller.MaximumForce, controller.LastCrashVelocity, controller.MaximumCrashSpeed));
		Assert.Empty (GameObject.FindGameObjectsWithTag ("Walls"));
		Assert.Equal (5 + 256, controller.CubeCount);
		Assert.Equal (0.05f, Time.timeScale);
		Assert.Equal (MouseLook.CameraTypes.ExplosionCamera, level.Camera.CameraType);
	}

	[Fact]
	public void SmashRules ()
	{
		var level = new Level ();
		Level.Frames (1);
		level.Player.rigidbody.velocity = new Vector3 (0, 0, 200);
		Level.Hit (level.Player, level.Ground, new Vector3 (0, 0, 190));
		Level.Hit (level.Player, level.Ground, new Vector3 (0, 0, 190));
		var controller = level.Controller;
		Func<int> made = () => controller.CubeCount + controller.StarvedCount;
		Assert.Equal (261, made ());

		FramesWhile (() => made () == 261);
		Assert.Equal (1, Time.timeScale);
		// A wave is 250 / n cubes in integer division, for n from 10 to 19; for example, 250 / 12
		// = 20. After 1000 more frames the added total must be a whole number of waves, 11 to 20
		// of them.
		int wave = made () - 261;
		Assert.Contains (wave, Enumerable.Range (10, 10).Select (waves => 250 / waves));
		Level.Frames (1000);
		Assert.Equal (0, (made () - 261) % wave);
		Assert.InRange ((made () - 261) / wave, 11, 20);
	}

	[Fact]
	public void SlowMotion ()
	{
		var level = new Level ();
		Level.Frames (1);
		level.PlayerController.SlowDownTime (0.05f, 35f, 10f, 0.1f, true);
		// The expected timing is about 500 frames × 0.02 = 10 s at scale 0.05, then 1250 frames =
		// 25 s at 0.1, 35 s in all. This matches the 35 and 10 passed, counted at 0.02 per frame
		// whatever the scale.
		Assert.Equal (0.02f * 0.05f, Time.fixedDeltaTime);
		Assert.InRange (FramesWhile (() => Time.timeScale == 0.05f), 495, 505);
		Assert.Equal ((0.1f, 0.02f * 0.1f), (Time.timeScale, Time.fixedDeltaTime));
		Assert.InRange (FramesWhile (() => Time.timeScale == 0.1f), 1245, 1255);
		Assert.Equal ((1f, 0.02f), (Time.timeScale, Time.fixedDeltaTime));
	}

	[Fact]
	public void SlowMotionRules ()
	{
		var level = new Level ();
		Level.Frames (1);
		var player = level.PlayerController;
		player.SlowDownTime (0.5f, 2f, 1f, 0.5f, true);
		player.SlowDownTime (0.2f, 2f);
		// The second call is expected to be ignored while the first runs. It is accepted once
		// about 100 frames (2 s at 0.02) have brought time back to 1.
		Assert.Equal (0.5f, Time.timeScale);
		Assert.InRange (FramesWhile (() => Time.timeScale < 1), 95, 105);
		player.SlowDownTime (0.2f, 2f);
		Assert.Equal (0.2f, Time.timeScale);

		float start = Time.time;
		player.GroundCamera (1);
		// The stub advances Time.time by 0.02 × timeScale per frame, so this expects the hold to
		// last 1 s of scaled time.
		FramesWhile (() => level.Camera.CameraType == MouseLook.CameraTypes.ExplosionCamera);
		Assert.InRange (Time.time - start, 1f, 1.03f);
	}

	[Fact]
	public void Camera ()
	{
		var level = new Level ();
		Input.SetAxis ("Mouse X", 1);
		Input.SetAxis ("Mouse ScrollWheel", 1);
		Level.Frames (1);
		var camera = level.Camera;
		Assert.Equal (15, camera.transform.localEulerAngles.y, 0.001f);
		Assert.Equal (7.7f, camera.range, 0.001f);
		Near (level.Player.transform.position - camera.transform.forward * camera.range, camera.transform.position);
	}

	[Fact]
	public void CameraRules ()
	{
		var level = new Level ();
		var camera = level.Camera;
		Input.SetAxis ("Mouse Y", 10);
		Input.SetAxis ("Mouse ScrollWheel", -10000);
		Level.Frames (1);
		// Pitch is expected to clamp at 300, which is -60 after the stub's wrap ((-60 % 360 + 360)
		// % 360), and range at 200. The explosion camera below allows 270, which is -90, and range
		// 0.
		Assert.Equal ((300f, 200f), (camera.transform.localEulerAngles.x, camera.range));
		camera.CameraType = MouseLook.CameraTypes.ExplosionCamera;
		Input.SetAxis ("Mouse ScrollWheel", 10000);
		Level.Frames (1);
		Assert.Equal ((270f, 0f), (camera.transform.localEulerAngles.x, camera.range));

		Input.SetAxis ("Mouse ScrollWheel", 0);
		Input.SetButton ("Fire2", true);
		Assert.InRange (FramesWhile (() => camera.range == 0), 99, 101);
		Assert.Equal (5, camera.range);
		Assert.InRange (FramesWhile (() => camera.range == 5), 99, 101);
		Assert.Equal (10, camera.range);
		Input.SetButton ("Fire2", false);

		camera.CameraExplosionPoint = new Vector3 (10, 10, 10);
		camera.SetCameraFollow (5, true, 3);
		camera.SetCameraFollow (0);
		Level.Frames (1);
		var toPlayer = level.Player.transform.position - camera.CameraExplosionPoint;
		Assert.Equal (camera.CameraExplosionPoint, camera.transform.position);
		// toPlayer × (1 / magnitude) is the unit vector from the explosion point to the player, so
		// the camera is expected to look straight at the player from there.
		Near (toPlayer * (1 / toPlayer.magnitude), camera.transform.forward);
		Level.Frames (150);
		camera.SetCameraFollow (0);
		Level.Frames (1);
		Assert.NotEqual (toPlayer * (1 / toPlayer.magnitude), camera.transform.forward);
	}

	[Fact]
	public void WinCamera ()
	{
		var level = new Level ();
		Level.Frames (1);
		var player = level.Player.GetComponent<Collider> ();
		// The trigger is expected to fire only for speed 60 at normal time. 50 is too slow, and at
		// timeScale 0.5 the same 60 is ignored.
		level.Player.rigidbody.velocity = new Vector3 (0, 0, 50);
		level.WinCamera.gameObject.SendMessage ("OnTriggerEnter", player);
		Assert.Equal (1, Time.timeScale);
		Time.timeScale = 0.5f;
		level.Player.rigidbody.velocity = new Vector3 (0, 0, 60);
		level.WinCamera.gameObject.SendMessage ("OnTriggerEnter", player);
		Assert.Equal (0.5f, Time.timeScale);
		Time.timeScale = 1;
		level.WinCamera.gameObject.SendMessage ("OnTriggerEnter", player);
		Assert.Equal (0.05f, Time.timeScale);
		Assert.Equal (MouseLook.CameraTypes.ExplosionCamera, level.Camera.CameraType);
	}
}
