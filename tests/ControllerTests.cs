/*
 * xUnit tests of GameController. Each test builds a new Level and steps frames to check cube
 * spawning and counting, the stats strings, the cube waves the sensors start, and the controller's
 * edge rules. Logged captures Debug.Log output by swapping Console.Out, which the stub's Debug.Log
 * writes to.
 */
using UnityEngine;

// The stand-in's scene, clock and input are static, so the tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class ControllerTests
{
	internal static string Logged (Action action)
	{
		var output = new StringWriter ();
		var before = Console.Out;
		Console.SetOut (output);
		try {
			action ();
		} finally {
			// Restored in finally, so a throwing action cannot leave later output going into this
			// writer.
			Console.SetOut (before);
		}
		return output.ToString ();
	}

	[Fact]
	public void CubesSpawnAndAreCounted ()
	{
		var level = new Level ();
		Level.Frames (1);
		var cubes = GameObject.FindGameObjectsWithTag ("Pickup");
		Assert.Equal (5, cubes.Length);
		Assert.Equal (5, level.Controller.CubeCount);
		Assert.All (cubes, c => Assert.InRange (c.transform.localScale.x, 0.25f, 2f));
		Assert.All (cubes, c => Assert.InRange (c.transform.position.y, 4f, 15f));

		level.Controller.DestroyCube (cubes[0]);
		Assert.False (cubes[0]);
		Assert.Equal ((4, 1), (level.Controller.CubeCount, level.Controller.DestroyedCubeCount));

		var placed = level.Controller.AddCube (level.Player.transform.position, 1).transform.position;
		Assert.True (Vector3.Distance (placed, level.Player.transform.position) > 0.2f);
		Assert.True (placed.y >= 1);
	}

	[Fact]
	public void StatsOnScreen ()
	{
		var level = new Level ();
		// Expected results: 3.14159 shows as 3.14, height 1.234 as 1.23, and velocity (3, 0, 4) as
		// speed 5, its magnitude sqrt(9 + 16).
		level.Controller.MaximumForce = 3.14159f;
		level.Controller.LastCrashVelocity = 2.5f;
		level.Controller.MaximumElevation = 7;
		level.Player.transform.position = new Vector3 (0, 1.234f, 0);
		level.Player.rigidbody.velocity = new Vector3 (3, 0, 4);
		Level.Frames (1);
		Assert.Equal (new[] { "Cubes: (5/0/0/0/5)", "Impact: 2.5", "Max: 3.14", "", "Elevation: 1.23", "Max: 7", "Speed: 5", "Max: 5" }, level.Stats);
	}

	[Fact]
	public void LevelProgress ()
	{
		var level = new Level ();
		Level.Frames (1);
		var player = level.Player.GetComponent<Collider> ();
		level.FirstSensor.gameObject.SendMessage ("OnTriggerEnter", player);
		Level.Frames (2);
		Assert.Equal (13, level.Controller.CubeCount);
		Assert.Equal (1, level.Platform.transform.position.y);

		level.MiddleSensor.gameObject.SendMessage ("OnTriggerEnter", player);
		Level.Frames (2);
		Assert.Equal (53, level.Controller.CubeCount);
	}

	[Fact]
	public void ControllerRules ()
	{
		var level = new Level ();
		Level.Frames (1);
		var controller = level.Controller;
		var cubes = GameObject.FindGameObjectsWithTag ("Pickup");
		// The two calls with different flags are expected to put one cube in the player-destroyed
		// count and one in the starved count, and none in the plain destroyed count.
		controller.DestroyCube (cubes[0], true, true);
		controller.DestroyCube (cubes[1], false, true);
		Assert.Equal ((3, 0, 1, 1), (controller.CubeCount, controller.DestroyedCubeCount, controller.PlayerDestroyedCubeCount, controller.StarvedCount));

		controller.AddCubes (227);
		Level.Frames (1);
		int refreshed = 0;
		// After 227 extra cubes the player climbs one unit per frame for 14 frames. The elevation
		// text is expected to match the current height in only 2 of those frames.
		for (int frame = 1; frame <= 14; frame++) {
			level.Player.transform.position = new Vector3 (0, frame, 0);
			Level.Frames (1);
			if (controller.winText3.text == "Elevation: " + frame)
				refreshed++;
		}
		Assert.Equal (2, refreshed);

		level = new Level ();
		// Without a platform, the frame after the sensor trips is expected to log this message
		// instead of throwing.
		level.Controller.platform = null;
		level.FirstSensor.gameObject.SendMessage ("OnTriggerEnter", level.Player.GetComponent<Collider> ());
		Assert.Contains ("Select the rigidbody of the platform to move.", Logged (() => Level.Frames (1)));
	}
}
