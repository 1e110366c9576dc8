using UnityEngine;

/// <summary>
/// Drives a cube's shrinking, its split when hit by the player, and its impact sounds.
/// </summary>
public class PlaySoundifPlayer : MonoBehaviour
{
	private GameController gameController;
	/** Pitch Ratio for the birth and destruction of a cube*/
	public float PitchRatio = 1f;

	public float PitchOffset = 1f;

	/** The biggest possible size. Lower size, higher pitch.*/
	public float BiggestSize = 1f;

	/** How loud the final noise is at the death. */
	public float VolumeRatio = 1;

	/** The speed at which we should hear the cube bounce.*/
	float SpeedBounceSoundCutoff = 4;

	/** The minimum we should ever hear the cube bounce. */
	public float BounceSoundCutoff = 4;

	/** Check to see how small the size of the cube. */
	private float WasteCubeSize;

	/** Up until what size do we say they are a mature cube. */
	private float MatureCubeSize = .1f;

	/** The rate of attrition. The closer to one, the faster the cube shrinks. */
	public float RateofAttrition = .01f;

	/** Pass on the time it takes the cube to get past it's infant stage. */
	private float InfantTime;

	/** The new scale of the cube after shrinking. */
	private Vector3 Shrink;
	/** The new size of the cube. */
	float NewSize;

	int CheckCounter = 0;
	int howmany;

	public void Update ()
	{
		if (gameController.CubeCount > 100) {
			//change size output
			NewSize += RateofAttrition * Time.deltaTime;
			CheckCounter++; 
			//output change every so often
			if (CheckCounter == 40) {
				CheckCounter = 0;
				NewSize = transform.localScale.x - NewSize;
				//reset speed
				Shrink.Set (NewSize, NewSize, NewSize);
				
				//This size or extreame cube count is so that we can destroy htem if there is to many cubes.
				if (NewSize < .09f || gameController.CubeCount > 200 && NewSize < .15f) {
					gameController.DestroyCube (gameObject, false, true);
				} else {
					transform.localScale = Shrink;
				}
				NewSize = 0;
			}
		}
	}

	public void OnCollisionEnter (Collision collision)
	{
		if (collision.gameObject == null)
			return;
		//test for game controller starting.  (In Editor, it seems the game controller gets lost, this will correct it.
		if (gameController == null) {
			Debug.Log ("Game controller lost, finding again.");
			Start ();
		}
			
		//check to see if we hit the player
		if (collision.gameObject.tag == "Player") {
			//make the cubes get smaller and smaller as it gets past the initial split at around 200
			if (gameController.CubeCount > 100) {	
				MatureCubeSize = .2f;
				WasteCubeSize = .1f;
			}
			if (gameController.CubeCount > 200) {
				MatureCubeSize = .3f;
				WasteCubeSize = .15f;
			}
			if (gameController.CubeCount > 220) {
				MatureCubeSize = .4f;
				WasteCubeSize = .2f;
			}
			if (gameController.CubeCount > 260) {
				MatureCubeSize = .8f;
				WasteCubeSize = .5f;
			}
			if (gameController.CubeCount > 290) {
				MatureCubeSize = 1f;
				WasteCubeSize = .6f;
			}

			//check for impact
			if (gameController.MaximumForce < collision.relativeVelocity.magnitude) {
				gameController.MaximumForce = collision.relativeVelocity.magnitude;
			}
		
			gameController.LastCrashVelocity = collision.relativeVelocity.magnitude;
			gameController.LastCrashSpeed = collision.gameObject.rigidbody.velocity.magnitude;
			if (gameController.MaximumCrashSpeed < collision.gameObject.rigidbody.velocity.magnitude) {
				gameController.MaximumCrashSpeed = collision.gameObject.rigidbody.velocity.magnitude;
			}
			float size = transform.localScale.x;
			//only make a sound if the cube is small enough or fast enough
			if (size < WasteCubeSize || collision.relativeVelocity.magnitude > 1) {
				float volume = VolumeRatio * collision.relativeVelocity.magnitude;
				audio.pitch = PitchRatio * (BiggestSize - transform.localScale.x) + PitchOffset;
				audio.volume = volume;
				audio.priority = 0;
				audio.Play ();
			}
			//make an even louder sound if the cube is small enough, or going fast enough
			if (size < WasteCubeSize || collision.relativeVelocity.magnitude > 4) {

				// Within 0.4 s of spawning, only small cubes can be split or destroyed, so new
				// fragments are not destroyed at once.
				if (size < WasteCubeSize || InfantTime < Time.time) {
					audio.volume = 1;
					audio.Play ();

					Vector3 SplatPosition = collision.gameObject.transform.position;
					
					//create smaller cubes that come off from the main cube
					if (size > MatureCubeSize) {
						//pump up the cube        
						if (collision.relativeVelocity.magnitude < 10) {
							// Random.Range with ints excludes the max, giving 3 to 6 or 7 to 11
							// pieces.
							howmany = Random.Range (3, 7);
						} else {
							howmany = Random.Range (7, 12);
						}
						
						for (int i = 0; i < howmany; i++) {
							//seed cubes about half a unit around the splat
							Vector3 newposition = SplatPosition + Random.insideUnitSphere * .5f;
							//keep the new cube volume together
							gameController.AddCube (newposition, Mathf.Pow (Mathf.Pow (size, 3) / howmany, 1f / 3));
						}

						audio.pitch = PitchRatio * (BiggestSize - size / howmany) + PitchOffset;
						audio.Play ();
					}
					if (gameController == null) {
						Debug.Log ("Game Controler Lost @ Bottom");
						Start ();
					}
					gameController.DestroyCube (gameObject, true);
				}
			}
		} 
		//do a quiet bounce if we hit the ground fast enough
		if (collision.gameObject.tag == "Ground") {
			// Integer division: 240 cubes raises the cutoff by 10, so busy scenes bounce more
			// quietly.
			SpeedBounceSoundCutoff = gameController.CubeCount / 24 + BounceSoundCutoff;
			if (collision.relativeVelocity.magnitude > SpeedBounceSoundCutoff) {
				float bounceVol =  VolumeRatio * (collision.relativeVelocity.magnitude - SpeedBounceSoundCutoff / 2);
				bounceVol = Mathf.Clamp (bounceVol, 0, 1);

				audio.pitch = PitchRatio * (BiggestSize - transform.localScale.x) + PitchOffset;
				audio.volume = bounceVol;
				audio.priority = 255;
				audio.Play ();
			}
		}
	}

	public void Start ()
	{
		GameObject gameControllerObject = GameObject.FindWithTag ("GameController");
		if (gameControllerObject != null) {
			gameController = gameControllerObject.GetComponent <GameController> ();
		}
		if (gameController == null) {
			Debug.Log ("Cannot find 'Game Controller'");
		}
		
		// InfantTime is counted from Start, which also runs again when the controller is lost.
		InfantTime = Time.time + .4f;
	}
}
