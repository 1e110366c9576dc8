using System;
using UnityEngine;

/// <summary>
/// Spawns and removes cubes, keeps the counts, and refreshes the on-screen stats.
/// </summary>
public class GameController : MonoBehaviour
{

	public GameObject ThePlayer;
	public GameObject TheCube;

	public int CubeCount;
	public int DestroyedCubeCount;
	public int PlayerDestroyedCubeCount;
	public int StarvedCount;

	/** The starting number of cubes that the game makes occur. */
	public int StartingCubes = 5;

	/** The size of the radius around the player, in which the cubes will occupy. */
	public float range = 6;
	/** The Lowest Height, cubes will drop from */
	public float MinHeight = 4;
	/** The Max height */
	public float MaxHeight = 15;

	/** Smallest cubes allowed */
	public float MinSize = 0.25f;
	/** Biggerst cubes allowed */
	public float MaxSize = 2f;

	/** The max impact recorded. */
	public float MaximumForce = 0.0f;
	/** The max crash speed recorded. */
	public float MaximumCrashSpeed;
	/** The Max elevation that the player got. */
	public float MaximumElevation;
	/** The Max speed that the player got. */
	public float MaximumSpeed;


	public GUIText countText;
	public GUIText winText;
	public GUIText winText2;

	/** The part for the score of the Elevation. */
	public GUIText winText3;

	/** The part for the score of the Speed. */
	public GUIText winText4;

	/** the part for the score of the Max Speed. */
	public GUIText maxSpeed;

	public GUIText maxElevat;
	public GUIText maxCr;
	int UpdatedCubeCount;
	int UpdatedDestroyedCubes;
	int UpdatedPDCubes;
	int UpdatedStarved;
	float LastCrash;
	float LastForce;
	float MaxCrash;
	float MaxForce;
	float MaxElev;
	public float LastCrashSpeed;
	public float LastCrashVelocity;

	public DetectPlayer sensor;
	public DetectPlayer firstSensor;

	public bool ReleasedMiddleCubes = false;
	public bool ReleasedFirstCubes = false;

	/** The platform that is lifted once the player reaches the elevator. */
	public GameObject platform;

	int Counter;
	float i;
	float j;

	void Update ()
	{
		//control the beginning, middle, and end of the level. Release cubes based on which sensor goes off.
		if (firstSensor.GetTriggerState () && !ReleasedFirstCubes) {
			AddCubes (8);
			ReleasedFirstCubes = true;

			//move the platfrom up so that the player can't see it initially.
			//for some reason it won't work if the platform is not rigidbody.
			if (platform) {
				Vector3 newposition;
				newposition = platform.rigidbody.transform.position;
				newposition.y = 1;
				platform.rigidbody.MovePosition (newposition);
			} else {
				Debug.Log ("Select the rigidbody of the platform to move.");
			}
		}
		if (sensor.GetTriggerState () && !ReleasedMiddleCubes) {
			AddCubes (40);
			ReleasedMiddleCubes = true;
		}


		//update the text
		if (UpdatedCubeCount != CubeCount ||
		    DestroyedCubeCount != UpdatedDestroyedCubes ||
		    PlayerDestroyedCubeCount != UpdatedPDCubes ||
		    MaxForce != MaximumForce ||
		    MaxCrash != MaximumCrashSpeed ||
		    MaxElev != MaximumElevation ||
		    LastCrash != LastCrashSpeed ||
		    LastForce != LastCrashVelocity ||
		    UpdatedStarved != StarvedCount) {
			//update the variables
			UpdatedCubeCount = CubeCount;
			UpdatedDestroyedCubes = DestroyedCubeCount;
			UpdatedPDCubes = PlayerDestroyedCubeCount;
			UpdatedStarved = StarvedCount;

			//status variables
			MaxCrash = MaximumCrashSpeed;
			MaxForce = MaximumForce;
			MaxElev = MaximumElevation;

			LastForce = LastCrashVelocity;
			LastCrash = LastCrashSpeed;

			// The text reads live/destroyed/player-destroyed/starved/total, e.g. 10/2/3/1/16.
			countText.text = "Cubes: (" +
			UpdatedCubeCount + "/" +
			UpdatedDestroyedCubes + "/" +
			UpdatedPDCubes + "/" +
			UpdatedStarved + "/" +
			(UpdatedCubeCount + UpdatedDestroyedCubes + UpdatedPDCubes + UpdatedStarved) + ")";


			// Rounds to two decimals, so 3.14159 is shown as 3.14.
			i = Mathf.Round (MaxForce * 100) / 100;
			j = Mathf.Round (LastForce * 100) / 100;
			winText.text = "Impact: " + j.ToString ();
			maxCr.text = "Max: " + i.ToString ();
		}

		//test for Maximum Speed
		if (ThePlayer.gameObject.rigidbody.velocity.magnitude > MaximumSpeed) {
			MaximumSpeed = ThePlayer.gameObject.rigidbody.velocity.magnitude;
		}


		// Above 230 cubes the elevation and speed texts refresh only every seventh frame to save
		// work.
		if (CubeCount < 230 || Counter > 5) {
			
			//reset the counter
			Counter = 0;

			i = Mathf.Round (ThePlayer.gameObject.transform.position.y * 100) / 100;
			j = Mathf.Round (MaxElev * 100) / 100;
			winText3.text = "Elevation: " + i.ToString ();
			maxElevat.text = "Max: " + j.ToString ();

			//record speeds
			i = Mathf.Round (ThePlayer.gameObject.rigidbody.velocity.magnitude * 100) / 100;
			// The maximum speed is shown with three decimals, unlike the others.
			j = Mathf.Round (MaximumSpeed * 1000) / 1000;
			winText4.text = "Speed: " + i.ToString ();
			maxSpeed.text = "Max: " + j.ToString ();
		} else {
			Counter++;
		}

	}

	void Start ()
	{

		AddCubes (StartingCubes);
	}

	//we need to use int, so we don't have fractions of cubes.
	public void AddCubes (int NumberofCubes)
	{
		for (int i = 0; i < NumberofCubes; i++) {
			AddCube ();
		}
	}

	public GameObject AddCube ()
	{
		//add cube with random size
		return AddCube (UnityEngine.Random.Range (MinSize, MaxSize));
	}

	/** Force a Cube to appear.  posotion in 3 dimensions.*/
	public GameObject AddCube (Vector3 position, float size)
	{
		//add random rotation
		return AddCube (position, UnityEngine.Random.rotation, size);
	}

	/** Force a Cube with a random position that lies within range of the center. */
	public GameObject AddCube (float size)
	{
		// The x and z spread comes from a sphere of radius range, but the height is replaced with
		// MinHeight to MaxHeight.
		Vector3 position = UnityEngine.Random.insideUnitSphere * range; 
		//Set the height to never be less than the MinHeight
		position.y = UnityEngine.Random.Range (MinHeight, MaxHeight);
		return AddCube (position, size);
	}

	/** Create a cube given a position, a rotation, and size*/
	public GameObject AddCube (Vector3 position, Quaternion rotation, float size)
	{
		//check that we arent producing this cube on the player.
		//drop the cube off somewhere different if it happens to be on the player.
		while (Mathf.Abs (position.x - ThePlayer.transform.position.x) < 0.2f && Mathf.Abs (position.y - ThePlayer.transform.position.y) < 0.2f && Mathf.Abs (position.z - ThePlayer.transform.position.z) < 0.2f) {
			// The position is nudged until it is 0.2 or more from the player on some axis, and y
			// is kept at least 1.
			position = position + UnityEngine.Random.insideUnitSphere;

			//make sure the height never gets close to 0
			position.y = Mathf.Max (1, position.y);
		}

		GameObject Cube = Instantiate (TheCube, position, rotation) as GameObject;

		//set the size
		Vector3 SizeChange = new Vector3 (size, size, size);
		Cube.transform.localScale = SizeChange;

		// Every spawn must pass through here so that CubeCount stays matched with DestroyCube.
		CubeCount++;

		return Cube;
	}

	/** Destroy a cube gameObject */
	public void DestroyCube (GameObject Cube)
	{
		DestroyCube (Cube, false);
	}

	/** Destroy a gameObject, but note if it was the player that destroyed it. Allows for Player destroyed count. */
	public void DestroyCube (GameObject Cube, bool PlayerCaused)
	{
		DestroyCube (Cube, PlayerCaused, false);
	}

	/// <summary>
	/// Each destroy lowers CubeCount and raises exactly one tally; PlayerCaused wins over Starved.
	/// </summary>
	public void DestroyCube (GameObject Cube, bool PlayerCaused, bool Starved)
	{
		CubeCount--;
		//check to see if we should add it to the player or the general record
		if (PlayerCaused) {
			PlayerDestroyedCubeCount++;
		} else if (Starved) {
			StarvedCount++;
		} else {
			DestroyedCubeCount++;
		}
		Debug.Log ("DestroyCube: " + Cube.tag);
		Destroy (Cube);
	}
}
