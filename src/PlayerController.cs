/*
 * Rolls a physics ball with force aimed along the camera's yaw and sets its shared material's
 * bounciness from the jump buttons. It writes height and impact records into the GameController
 * that Start finds by tag. Height thresholds release cubes once each, and falling below a floor
 * teleports the ball up and swaps the music. A fast first impact replaces the walls with cubes and
 * schedules waves of more cubes. Slow motion, camera mode and scale use absolute Time.time
 * deadlines, where 0 means inactive, and Update restores each one once its deadline passes.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {
	public float speed;
	public GUIText countText;
	public GUIText winText;
	private int count;
	public float JumpBounciness = 0.98f;
	public float WalkBounciness = 0.4f;
	public GameObject Thecamera;
	public float Jump = 100f;
	public float High = 14f;           //the height at which the first extra cubes are released
	public float SuperHigh = 20f;      //an even higher point, where more cubes are released
	public float SuperLow = -20f;      //a lowest point you can be at until the palyer will teleport upwards
	public float TeleportHeight = 40f; //the height a player will be teleported upwards
	public PhysicMaterial PlayerPhysics;
	private GameController gameController;
	private bool WinMusicIsPlaying = false;
	public AudioSource oldMusic;
	public AudioSource newMusic;
	private bool ReleasedCubes = false;
	private bool ReleasedCubesOther = false;

	private bool WallsStillUp = true;

	public MouseLook cameraAI;

	private float RevertNormalSizeTime = 0;
	private Vector3 Squish;
	private float SquishAmount = 0;

	private float ProtectTimeSpeed = 0;

	//Spawning More Cubes
	private int AmountInWave = 0;
	private int SpawnWaves = 0;
	private float SpawnMoreCubes = 0;
	
	//Time Scale
	float MidSpeed = 0.1f;
	public float ResumeFullspeed;
	float ResumeMedSpeed;
	
	//Camera stuff
	float ResumeNormalCamera;

	void FixedUpdate () {
		float moveHorizontal = Input.GetAxis ("Horizontal");     //reading the arrow keys
		float moveVertical = Input.GetAxis ("Vertical");	
	
		float currentDegrees, sinOf, cosOf, tangentX, tangentZ;
	
		Vector3 movement;	
	
		// Rotates the input by the camera's yaw: at 0° "up" gives movement (0,0,1); at 90° it
		// gives (1,0,0), so up always pushes along the camera's forward direction.
		currentDegrees = Thecamera.transform.localEulerAngles.y; //calculating the direction the arrow keys
		sinOf = Mathf.Sin(currentDegrees*Mathf.Deg2Rad);
		cosOf = Mathf.Cos(currentDegrees*Mathf.Deg2Rad);
	
		tangentX = moveVertical*cosOf - moveHorizontal*sinOf;    //and apply to the right accel.
		tangentZ = moveVertical*sinOf + moveHorizontal*cosOf;
		
		// tangentZ feeds x and tangentX feeds z; swapping them would mirror the rotation.
		movement = new Vector3(tangentZ, 0.0f, tangentX);
		// Inside FixedUpdate Time.deltaTime is the fixed step, which SlowDownTime scales with
		// timeScale.
		rigidbody.AddForce (movement * speed * Time.deltaTime); //adding accel. onto the ball
		
		//takes care of bouncing behaviour
		if (Input.GetButton("Jump") || Input.GetButton("Fire1")) {
			// The material asset is shared, so this change reaches every collider using
			// PlayerPhysics.
			PlayerPhysics.bounciness = JumpBounciness;
		} else {
			PlayerPhysics.bounciness = WalkBounciness;
		}
		
		//update maximum elevation and add cubes once that elevation is reached.
		if (gameObject.transform.position.y > gameController.MaximumElevation) {
			gameController.MaximumElevation = gameObject.transform.position.y;
		}
		// Each flag makes its release happen only once.
		if (gameObject.transform.position.y > High && !ReleasedCubesOther) {
			gameController.AddCubes (60);
			ReleasedCubesOther = true;
		}
		if (gameObject.transform.position.y > SuperHigh) {
			// With the defaults the 170 cubes drop only between heights 20 and 140; a step above
			// 140 waits until the ball comes back down inside that band.
			if (gameObject.transform.position.y < SuperHigh * 7 && !ReleasedCubes) {
				gameController.AddCubes (170);
				ReleasedCubes = true;
			}
		}
		//teleportation upwards when below SuperLow
		if (gameObject.transform.position.y < SuperLow) {
			Vector3 teleportPosition = new Vector3(0,TeleportHeight,0);
			gameObject.rigidbody.MovePosition (teleportPosition);
			// The music swaps only on the first teleport.
			if (!WinMusicIsPlaying) {
				oldMusic.Stop ();
				newMusic.Play ();
				WinMusicIsPlaying = true;
			}
		}
	}
	
	public void OnCollisionStay(Collision collision) {
		// A jump needs Ground contact, something within 0.8 units below and a held button. The
		// y-velocity check stops force from being added again each step while the ball is already
		// rising.
		if (collision.gameObject.tag == "Ground" && Physics.Raycast (transform.position, Vector3.down, 0.8f) && (Input.GetButton ("Jump") || Input.GetButton ("Fire1"))) {
			if (rigidbody.velocity.y < 0.1f) {
				rigidbody.AddForce(0,Jump,0);
			}
		}
	}
	public void OnCollisionEnter (Collision collision) {
		if (gameController.MaximumForce < collision.relativeVelocity.magnitude) {
			gameController.MaximumForce = collision.relativeVelocity.magnitude;
		}
		gameController.LastCrashVelocity = collision.relativeVelocity.magnitude;
		gameController.LastCrashSpeed = rigidbody.velocity.magnitude;
		if (gameController.MaximumCrashSpeed < rigidbody.velocity.magnitude) {
			gameController.MaximumCrashSpeed = rigidbody.velocity.magnitude;
		}
		
		Vector3 pos = new Vector3();
		
		// WallsStillUp is cleared at the end, so the explosion runs only once.
		if (rigidbody.velocity.magnitude > 150 && WallsStillUp) { //Explosion
			Debug.Log ("Smash Slowing down Time");
			// Traced: slow to 0.05 for 10 real seconds (0.5 game seconds), then 0.1 for 25 more
			// (2.5 game seconds), so full speed returns 3 game seconds later; protected, so other
			// calls can't override it meanwhile.
			SlowDownTime (0.05f, 35f, 10f, 0.1f, true);
			GroundCamera (10, 0, 10);
			GameObject[] Walls = GameObject.FindGameObjectsWithTag ("Walls");
			foreach (GameObject wall in Walls) {
				Destroy (wall);
			}
			// Sixteen x positions times four heights times four sides: 256 cubes along x or z =
			// ±9.5.
			for (int xx = -8; xx < 8; xx++) {
				for (int zz = 0; zz < 4; zz++) {
					pos.Set(-9.5f,zz+1,xx);
					gameController.AddCube(pos, Quaternion.identity, 1);
					pos.Set(9.5f, zz+1, xx);
					gameController.AddCube(pos, Quaternion.identity, 1);
					pos.Set(xx, zz+1, 9.5f);
					gameController.AddCube(pos, Quaternion.identity, 1);
					pos.Set(xx, zz+1, -9.5f);
					gameController.AddCube(pos, Quaternion.identity, 1);
				}
			}
			// The first wave fires once full speed returns. Random.Range(10,20) gives 10–19, and a
			// wave also fires when the count reaches 0. Example: 12 waves gives 20 cubes each, 13
			// times.
			SpawnMoreCubes = ResumeFullspeed;
			SpawnWaves = Random.Range (10, 20);
			AmountInWave = Mathf.FloorToInt (250/Mathf.Max (1,SpawnWaves));
			WallsStillUp = false;
		}
		
	}
	public void GroundCamera() {
		GroundCamera (8);
	}
	public void GroundCamera(float Duration) {
		GroundCamera (Duration, 0);
	}
	public void GroundCamera(float Duration, float FollowDuration) {
		GroundCamera (Duration, FollowDuration, 0);
	}
	/// <summary>
	/// Duration is compared against scaled Time.time, so slow motion stretches it in real time. The
	/// shorter overloads default Duration to 8 and the other two to 0, which means no protection.
	/// </summary>
	public void GroundCamera(float Duration, float FollowDuration, float ProtectTime) {
		bool protect = ProtectTime > 0;
		cameraAI.CameraType = MouseLook.CameraTypes.ExplosionCamera;
		cameraAI.SetCameraFollow (FollowDuration, protect, ProtectTime);
		ResumeNormalCamera = Time.time + Duration;
	}
	public void SlowDownTime(float Timescale, float Duration) {
		SlowDownTime (Timescale, Duration, 0, Timescale);
	}
	public void SlowDownTime(float Timescale, float Duration, bool Protected) {
		SlowDownTime (Timescale, Duration, 0, Timescale, Protected);
	}
	public void SlowDownTime(float Timescale, float NormalDuration, float MiddleDuration, float MiddleSpeed) {
		SlowDownTime (Timescale, NormalDuration, MiddleDuration, MiddleSpeed, false);
	}
	public void SlowDownTime(float Timescale, float NormalDuration, float MiddleDuration, float MiddleSpeed, bool Protected) {
		// Applies only when the call is protected or no protection window is open.
		if (Protected || ProtectTimeSpeed < Time.time) {
			Time.timeScale = Timescale;
			// Keeps the number of physics steps per game second constant, e.g. 0.02 becomes 0.001
			// at scale 0.05.
			Time.fixedDeltaTime = 0.02f*Time.timeScale;      //realtime physics based on realtime
			// Durations are in real seconds: 10 s at 0.05 is 0.5 game seconds.
			ResumeFullspeed = Time.time + NormalDuration * Timescale;
			ResumeMedSpeed = Time.time + MiddleDuration * Timescale;
			if (MiddleDuration > 0) {
				// Phase one is MiddleDuration real seconds at Timescale, and the rest at
				// MiddleSpeed.
				ResumeFullspeed = Time.time + MiddleDuration * Timescale + (NormalDuration - MiddleDuration) * MiddleSpeed; 
				MidSpeed = MiddleSpeed;
				if (Protected) {
					// Only protected two-phase calls open a window, and it lasts until full speed
					// returns.
					ProtectTimeSpeed = ResumeFullspeed;
				}
			}
		}
	}
	public void Update() {
		if (SpawnMoreCubes > 0 && Time.time > SpawnMoreCubes) {
			gameController.AddCubes (AmountInWave);
			if (SpawnWaves > 0) {
				SpawnWaves --;
				// Integer Random.Range(4,7) gives 4–6, so waves come 0.2–0.3 game seconds apart.
				SpawnMoreCubes = Time.time + UnityEngine.Random.Range (4,7) * 0.05f;
			} else {
				SpawnMoreCubes = 0;
			}
		}
		// Switches to the middle speed once ResumeMedSpeed has passed.
		if (ResumeMedSpeed > 0 && Time.time > ResumeMedSpeed) {
			Time.timeScale = MidSpeed;
			Time.fixedDeltaTime = 0.02f*Time.timeScale;      //realtime physics based on realtime
			ResumeMedSpeed = 0;
		}
		// Zero marks each deadline inactive, and resetting it to 0 makes it fire once.
		if (ResumeFullspeed > 0 && Time.time > ResumeFullspeed) {
			Time.timeScale = 1;
			Time.fixedDeltaTime = 0.02f*Time.timeScale;      //realtime physics based on realtime
			ResumeFullspeed = 0;
		}
		if (ResumeNormalCamera > 0 && Time.time > ResumeNormalCamera) {
			cameraAI.CameraType = MouseLook.CameraTypes.NormalCamera;
			ResumeNormalCamera = 0;
		}
		if (RevertNormalSizeTime > 0 && Time.time > RevertNormalSizeTime) {
			transform.localScale = Vector3.one;
			RevertNormalSizeTime = 0;
		}
	}
	
	public void Start() {
		// Without an object tagged GameController, gameController stays null.
		GameObject gameControllerObject = GameObject.FindWithTag("GameController");
		if (gameControllerObject != null)
		{
			gameController = gameControllerObject.GetComponent<GameController>();
		}
		if (gameController == null)
		{
			Debug.Log("Cannot find 'Game Controller'");
		}
	}
}
