/*
 * Assembles a playable level from the game's scripts with no editor scene: the constructor resets
 * the static engine stub, creates each object with its components at fixed positions, then fills
 * the scripts' public fields with references to one another. Tests and the example keep the Level
 * to reach those objects, step time with Frames and stage contacts with Hit. The stub runs no
 * Awake in AddComponent and calls Start only during the first Scene.Frame, so all this wiring is
 * in place before any script starts.
 */
using UnityEngine;

/// <summary>
/// The host's part: builds the level from the real scripts and wires their public fields as the
/// engine's scene would.
/// </summary>
public class Level
{
	public GameController Controller;
	public GameObject Player, CubePrefab, Ground, Walls, Platform;
	public PlayerController PlayerController;
	public PhysicMaterial PlayerPhysics = new PhysicMaterial ();
	public MouseLook Camera;
	public DetectPlayer FirstSensor, MiddleSensor, ElevatorSensor, MasterSensor;
	public ElevatorGoUp Elevator;
	public DestroyByBoundary Boundary;
	public Rotate Coin;
	public TriggerWinCamera WinCamera;

	public Level ()
	{
		// Comes first because each new GameObject joins Scene.Objects as it is built. It also
		// clears input and time and reseeds Random with 0, so Levels built in a row start alike.
		Scene.Reset ();
		Controller = Make ("GameController", new Vector3 (), "GameController").AddComponent<GameController> ();

		Player = Make ("Player", new Vector3 (0, 0.5f, 0), "Player");
		Player.AddComponent<Rigidbody> ();
		Player.AddComponent<Collider> ();
		Player.AddComponent<AudioSource> ();
		Player.AddComponent<PlayBoump> ();
		PlayerController = Player.AddComponent<PlayerController> ();
		PlayerController.speed = 500;
		// One shared object, also exposed as PlayerPhysics, so tests can read the bounciness the
		// controller sets on it.
		PlayerController.PlayerPhysics = PlayerPhysics;
		PlayerController.oldMusic = Make ("Old music", new Vector3 ()).AddComponent<AudioSource> ();
		PlayerController.newMusic = Make ("New music", new Vector3 ()).AddComponent<AudioSource> ();
		PlayerController.oldMusic.Play ();

		Camera = Make ("Camera", new Vector3 (0, 0.5f, -8)).AddComponent<MouseLook> ();
		Camera.player = Player;
		PlayerController.Thecamera = Camera.gameObject;
		PlayerController.cameraAI = Camera;

		Ground = Make ("Ground", new Vector3 (0, -0.5f, 0), "Ground");
		// The stub's ray casts treat a Collider as a box of position and localScale. This 20 by 1
		// by 20 slab centred at y -0.5 therefore has its top at y 0, just under the player's start
		// at y 0.5.
		Ground.transform.localScale = new Vector3 (20, 1, 20);
		Ground.AddComponent<Collider> ();
		Walls = Make ("Walls", new Vector3 (0, 2, 10.5f), "Walls");
		// Spans z 10 to 11 and y 0 to 4, so it stands on the ground's far edge at z 10.
		Walls.transform.localScale = new Vector3 (20, 4, 1);
		Walls.AddComponent<Collider> ();
		Walls.AddComponent<AudioSource> ();
		Walls.AddComponent<PlaySound> ();

		CubePrefab = Make ("Cube", new Vector3 (), "Pickup");
		// Removed at once, so Scene.Frame never runs its scripts and
		// FindGameObjectsWithTag("Pickup") never returns it. It is still handed to GameController
		// as TheCube below.
		Scene.Objects.Remove (CubePrefab);
		CubePrefab.AddComponent<Rigidbody> ();
		CubePrefab.AddComponent<Collider> ();
		CubePrefab.AddComponent<AudioSource> ();
		CubePrefab.AddComponent<Hop> ();
		CubePrefab.AddComponent<PlaySoundifPlayer> ();

		FirstSensor = Sensor ("First sensor", new Vector3 (0, 0.5f, 5));
		MiddleSensor = Sensor ("Middle sensor", new Vector3 (0, 0.5f, 30));
		ElevatorSensor = Sensor ("Elevator sensor", new Vector3 (0, 0.5f, 40));
		MasterSensor = Sensor ("Master sensor", new Vector3 (0, 0.5f, 38));
		Platform = Make ("Platform", new Vector3 (0, -5, 20));
		Platform.AddComponent<Rigidbody> ();

		Elevator = Make ("Elevator", new Vector3 (0, 0, 40)).AddComponent<ElevatorGoUp> ();
		Elevator.gameObject.AddComponent<Rigidbody> ();
		Elevator.gameObject.AddComponent<Collider> ();
		Elevator.sensor = ElevatorSensor;
		Elevator.masterSensor = MasterSensor;
		Elevator.gameController = Controller;

		Boundary = Make ("Boundary", new Vector3 ()).AddComponent<DestroyByBoundary> ();
		Coin = Make ("Coin", new Vector3 (0, 1, 50)).AddComponent<Rotate> ();
		WinCamera = Make ("Win camera", new Vector3 (0, 0.5f, 60)).AddComponent<TriggerWinCamera> ();
		WinCamera.gameObject.AddComponent<Collider> ();
		WinCamera.playercode = PlayerController;

		Controller.ThePlayer = Player;
		Controller.TheCube = CubePrefab;
		Controller.countText = Text ();
		Controller.winText = Text ();
		Controller.winText2 = Text ();
		Controller.winText3 = Text ();
		Controller.winText4 = Text ();
		Controller.maxSpeed = Text ();
		Controller.maxElevat = Text ();
		Controller.maxCr = Text ();
		Controller.firstSensor = FirstSensor;
		Controller.sensor = MiddleSensor;
		Controller.platform = Platform;
	}

	/** The eight stats texts, as the screen shows them. */
	public string[] Stats => new[] { Controller.countText, Controller.winText, Controller.maxCr, Controller.winText2,
		Controller.winText3, Controller.maxElevat, Controller.winText4, Controller.maxSpeed }.Select (t => t.text).ToArray ();

	public static void Frames (int count)
	{
		for (int i = 0; i < count; i++) {
			Scene.Frame ();
		}
	}

	/** The host's contact between two objects, sent to both. */
	public static void Hit (GameObject a, GameObject b, Vector3 relativeVelocity)
	{
		a.SendMessage ("OnCollisionEnter", new Collision (b, relativeVelocity));
		// b gets a's object and the negated velocity: the same contact seen from the other side.
		b.SendMessage ("OnCollisionEnter", new Collision (a, -relativeVelocity));
	}

	static GameObject Make (string name, Vector3 position, string tag = "Untagged")
	{
		var made = new GameObject (name) { tag = tag };
		made.transform.position = position;
		return made;
	}

	DetectPlayer Sensor (string name, Vector3 position)
	{
		var sensor = Make (name, position).AddComponent<DetectPlayer> ();
		sensor.gameObject.AddComponent<Collider> ();
		sensor.SensorTarget = "Player";
		return sensor;
	}

	GUIText Text () => Make ("Text", new Vector3 ()).AddComponent<GUIText> ();
}
