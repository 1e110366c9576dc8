/*
 * xUnit tests of the level's smaller scripts, each on a new Level: sensors, the elevator, the
 * boundary, cube hopping, splitting, shrinking and sounds, wall and bump sounds, and the spinning
 * coin. The stub has no physics, so triggers and contacts are sent as messages straight to the
 * object. Thing makes a bare tagged collider, Contact makes a collision along z at a given speed,
 * and Cubes lists the Pickup-tagged objects in the scene.
 */
using UnityEngine;

public class WorldTests
{
	static Collider Thing (string tag) => new GameObject (tag) { tag = tag }.AddComponent<Collider> ();

	static void Send (Component to, string message, object value) => to.gameObject.SendMessage (message, value);

	static Collision Contact (GameObject other, float speed) => new Collision (other, new Vector3 (0, 0, speed));

	static GameObject[] Cubes () => GameObject.FindGameObjectsWithTag ("Pickup");

	[Fact]
	public void TriggerSensor ()
	{
		var level = new Level ();
		var sensor = level.FirstSensor;
		var player = level.Player.GetComponent<Collider> ();
		Send (sensor, "OnTriggerEnter", player);
		Assert.True (sensor.GetTriggerState ());
		Send (sensor, "OnTriggerExit", player);
		Assert.False (sensor.GetTriggerState ());
	}

	[Fact]
	public void SensorRules ()
	{
		var level = new Level ();
		var sensor = level.FirstSensor;
		Send (sensor, "OnTriggerEnter", Thing ("Untagged"));
		Assert.False (sensor.GetTriggerState ());
		sensor.otherTarget = "Pickup";
		Send (sensor, "OnTriggerEnter", Thing ("Pickup"));
		Assert.True (sensor.GetTriggerState ());

		sensor.StayOn = true;
		Send (sensor, "OnTriggerExit", Thing ("Pickup"));
		Assert.True (sensor.GetTriggerState ());
		// An empty SensorTarget is then expected to match any tag, since an untagged collider
		// trips the sensor.
		sensor.SensorTarget = string.Empty;
		sensor.StayOn = false;
		Send (sensor, "OnTriggerExit", Thing ("Untagged"));
		Assert.False (sensor.GetTriggerState ());
		Send (sensor, "OnTriggerEnter", Thing ("Untagged"));
		Assert.True (sensor.GetTriggerState ());

		// Two stays each add 100 × 0.02 × 0.02 = 0.04 of z velocity, 0.08 in all. This matches a
		// push of 100 × deltaTime through the stub's AddForce step of 0.02.
		sensor.BounceTarget = "Player";
		Send (sensor, "OnTriggerStay", level.Player.GetComponent<Collider> ());
		Send (sensor, "OnTriggerStay", level.Player.GetComponent<Collider> ());
		PlayerTests.Near (new Vector3 (0, 0, 2 * 100 * 0.02f * 0.02f), level.Player.rigidbody.velocity);
	}

	[Fact]
	public void Elevator ()
	{
		var level = new Level ();
		Level.Frames (1);
		var player = level.Player.GetComponent<Collider> ();
		Send (level.MasterSensor, "OnTriggerEnter", player);
		Send (level.ElevatorSensor, "OnTriggerEnter", player);
		// Both numbers point to a speed of 0.02 per frame: y goes from 0 to 1 in 50 frames, then
		// down 0.5 in 25. The ride also spawns 8 cubes, taking the count from 5 to 13.
		Level.Frames (50);
		Assert.Equal (13, level.Controller.CubeCount);
		Assert.Equal (1, level.Elevator.transform.position.y, 3);
		Send (level.ElevatorSensor, "OnTriggerExit", player);
		Level.Frames (25);
		Assert.Equal (0.5f, level.Elevator.transform.position.y, 3);
	}

	[Fact]
	public void ElevatorRules ()
	{
		var level = new Level ();
		Level.Frames (1);
		var player = level.Player.GetComponent<Collider> ();
		Send (level.MasterSensor, "OnTriggerEnter", player);
		Level.Frames (5);
		Assert.Equal (0, level.Elevator.transform.position.y);
		Send (level.ElevatorSensor, "OnTriggerEnter", player);
		// At 0.02 per frame, 600 frames would reach y 12, so 10 is the top.
		Level.Frames (600);
		Assert.Equal (10, level.Elevator.transform.position.y);
		Send (level.ElevatorSensor, "OnTriggerExit", player);
		Send (level.ElevatorSensor, "OnTriggerEnter", player);
		Level.Frames (1);
		Assert.Equal (13, level.Controller.CubeCount);

		Send (level.ElevatorSensor, "OnTriggerExit", player);
		// 100 frames down from 10 end at 8. The player's contact then sends the elevator back up,
		// to 8 + 30 × 0.02 = 8.6, after which it sinks again.
		Level.Frames (100);
		Send (level.Elevator, "OnCollisionEnter", Contact (level.Player, 1));
		Level.Frames (30);
		Assert.InRange (level.Elevator.transform.position.y, 8.59f, 8.61f);
		Level.Frames (40);
		Assert.True (level.Elevator.transform.position.y < 8.6f);

		level.Elevator.sensor = null;
		Assert.Contains ("Sensors aren't set.", ControllerTests.Logged (() => Level.Frames (1)));
	}

	[Fact]
	public void Boundary ()
	{
		var level = new Level ();
		Level.Frames (2);
		var cube = Cubes ()[0];
		Send (level.Boundary, "OnTriggerExit", cube.GetComponent<Collider> ());
		Assert.False (cube);
		Assert.Contains ("object left boundary: Player", ControllerTests.Logged (() => Send (level.Boundary, "OnTriggerExit", level.Player.GetComponent<Collider> ())));
		// The player leaving is only logged, by name, and changes no cube counter. The cube counts
		// as plainly destroyed.
		Assert.Equal ((4, 1, 0, 0), (level.Controller.CubeCount, level.Controller.DestroyedCubeCount, level.Controller.PlayerDestroyedCubeCount, level.Controller.StarvedCount));
	}

	[Fact]
	public void CubeHop ()
	{
		var level = new Level ();
		Level.Frames (2);
		var cube = Cubes ()[0];
		cube.SendMessage ("OnCollisionEnter", Contact (level.Ground, 1));
		float start = Time.time;
		// OnCollisionStay is resent each frame because the stub never sends it. The hop is
		// expected after 2 to 20 s of game time, plus one 0.02 frame, with an upward velocity of 2
		// to 20.
		while (cube.rigidbody.velocity.y == 0) {
			Level.Frames (1);
			cube.SendMessage ("OnCollisionStay", Contact (level.Ground, 0));
		}
		Assert.InRange (Time.time - start, 2f, 20.02f);
		Assert.InRange (cube.rigidbody.velocity.y, 100 * 0.02f, 1000 * 0.02f);
	}

	[Fact]
	public void HopRules ()
	{
		var level = new Level ();
		Level.Frames (2);
		var cube = Cubes ()[0];
		var hop = cube.GetComponent<Hop> ();
		hop.Time_Min = hop.Time_Max = 0;
		// With zero wait, a resting ground contact alone still gives no hop until an
		// OnCollisionEnter with the ground has come first.
		cube.SendMessage ("OnCollisionStay", Contact (level.Ground, 0));
		Assert.Equal (0, cube.rigidbody.velocity.y);
		var heard = new HashSet<bool> ();
		for (int i = 0; i < 20; i++) {
			cube.rigidbody.velocity = new Vector3 ();
			cube.GetComponent<AudioSource> ().Stop ();
			cube.SendMessage ("OnCollisionEnter", Contact (level.Ground, 1));
			cube.SendMessage ("OnCollisionStay", Contact (level.Walls, 0));
			cube.SendMessage ("OnCollisionExit", Contact (Cubes ()[1], 0));
			Assert.Equal (0, cube.rigidbody.velocity.y);
			cube.SendMessage ("OnCollisionStay", Contact (level.Ground, 0));
			// The sound is expected exactly when the hop velocity exceeds 550 × 0.02 = 11; over
			// the 20 tries, both outcomes must occur.
			Assert.Equal (cube.rigidbody.velocity.y / 0.02f > 550, cube.GetComponent<AudioSource> ().isPlaying);
			heard.Add (cube.GetComponent<AudioSource> ().isPlaying);
		}
		Assert.Equal (2, heard.Count);
		cube.SendMessage ("OnCollisionExit", Contact (level.Ground, 0));
		cube.rigidbody.velocity = new Vector3 ();
		cube.SendMessage ("OnCollisionStay", Contact (level.Ground, 0));
		Assert.Equal (0, cube.rigidbody.velocity.y);
	}

	static float Volume (IEnumerable<GameObject> cubes) => cubes.Sum (c => Mathf.Pow (c.transform.localScale.x, 3));

	[Fact]
	public void CubeLife ()
	{
		var level = new Level ();
		Level.Frames (30);
		var cube = Cubes ()[0];
		float volume = Volume (new[] { cube });
		Level.Hit (level.Player, cube, new Vector3 (0, 0, 8));
		// Skip(4) picks the pieces: Scene.Objects keeps creation order, and Destroy removed the
		// hit cube, so the 4 older cubes come first.
		var pieces = Cubes ().Skip (4).ToArray ();
		Assert.False (cube);
		Assert.InRange (pieces.Length, 3, 6);
		Assert.Equal (volume, Volume (pieces), 3);
		Assert.Equal ((4 + pieces.Length, 1), (level.Controller.CubeCount, level.Controller.PlayerDestroyedCubeCount));
		Assert.Equal (8, level.Controller.LastCrashVelocity);
	}

	[Fact]
	public void CubeLifeRules ()
	{
		var level = new Level ();
		Level.Frames (30);
		var controller = level.Controller;
		var cube = Cubes ()[0];
		Level.Hit (level.Player, cube, new Vector3 (0, 0, 10));
		Assert.InRange (controller.CubeCount - 4, 7, 11);
		var infant = controller.AddCube (new Vector3 (0, 5, 0), 1);
		Level.Frames (10);
		level.Player.rigidbody.velocity = new Vector3 (0, 0, 6);
		Level.Hit (level.Player, infant, new Vector3 (0, 0, 8));
		// A cube made 10 frames earlier is expected to survive a hit at 8. The hit still records
		// crash speed 6 from the body's velocity, while MaximumForce keeps the earlier 10.
		Assert.True (infant);
		Assert.Equal ((6f, 6f, 10f), (controller.LastCrashSpeed, controller.MaximumCrashSpeed, controller.MaximumForce));

		var bouncer = infant.GetComponent<PlaySoundifPlayer> ();
		bouncer.OnCollisionEnter (Contact (level.Ground, 4.5f));
		Assert.Equal ((true, 255), (infant.GetComponent<AudioSource> ().isPlaying, infant.GetComponent<AudioSource> ().priority));
		infant.GetComponent<AudioSource> ().Stop ();
		// Brings the count to exactly 101. A bounce at 7.5 is then expected to stay silent, where
		// 4.5 played before at priority 255.
		controller.AddCubes (101 - controller.CubeCount);
		bouncer.OnCollisionEnter (Contact (level.Ground, 7.5f));
		Assert.False (infant.GetComponent<AudioSource> ().isPlaying);

		var small = controller.AddCube (new Vector3 (0, 5, 0), 0.095f);
		var shrinking = controller.AddCube (new Vector3 (0, 5, 0), 0.5f);
		// 40 frames is 0.8 s at 0.02. By then the 0.095 cube is expected to be gone and counted as
		// starved.
		Assert.Equal (40, PlayerTests.FramesWhile (() => shrinking.transform.localScale.x == 0.5f));
		Assert.False (small);
		Assert.Equal (1, controller.StarvedCount);
		var tiny = controller.AddCube (new Vector3 (0, 5, 0), 0.05f);
		Level.Frames (1);
		Level.Hit (level.Player, tiny, new Vector3 (0, 0, 1));
		Assert.False (tiny);
	}

	[Fact]
	public void BumpSound ()
	{
		var level = new Level ();
		Level.Frames (1);
		var audio = level.Player.GetComponent<AudioSource> ();
		level.Player.SendMessage ("OnCollisionEnter", Contact (level.CubePrefab, 5));
		level.Player.SendMessage ("OnCollisionEnter", Contact (level.Ground, 2));
		Assert.False (audio.isPlaying);
		level.Player.transform.position = new Vector3 (0, 3, 0);
		level.Player.SendMessage ("OnCollisionEnter", Contact (level.Ground, 5));
		Assert.Equal ((true, 5f, 4f), (audio.isPlaying, audio.volume, audio.pitch));
	}

	[Fact]
	public void CollisionSound ()
	{
		var level = new Level ();
		// Even a zero-speed contact from the player is expected to start the walls' sound.
		level.Walls.SendMessage ("OnCollisionEnter", Contact (level.Player, 0));
		Assert.True (level.Walls.GetComponent<AudioSource> ().isPlaying);
	}

	[Fact]
	public void CoinSpin ()
	{
		var level = new Level ();
		Level.Frames (50);
		// 50 frames are 1 s at 0.02, so these angles match 15, 30 and 45 degrees per second on x,
		// y and z.
		PlayerTests.Near (new Vector3 (15, 30, 45), level.Coin.transform.localEulerAngles);
	}
}
