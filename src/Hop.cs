using UnityEngine;

/// <summary>
/// Makes a cube hop off the ground at a random time with a random force and sometimes play a sound.
/// </summary>
public class Hop : MonoBehaviour
{

	/** The time at which the cube will hop. Flexible and is random. */
	private float HopTime;

	/** The amount of jump will make. Random.*/
	private float Jump;
	private GameController gameController;

	/** Minimum amount of height gained when jump*/
	public float JumpRange_Min = 100;
	/** Maximum amount of height gained when jump*/
	public float JumpRange_Max = 1000;

	/** The minimum delay between hops. in seconds */
	public float Time_Min = 2;
	/** The max delay between hops in seconds. */
	public float Time_Max = 20;


	/** The Pitch of the cubes. Higher the number, the lower the pitch.*/
	public float PitchRatio = 1f;
	/** Offset to the start of the pitch.*/
	public float PitchOffset = 1f;
	/** How loud the cube is. */
	public float VolumeRatio = 1f;

	/** Decide how often hop sounds play with total cube count. This will see how many cubes are in the game. */
	private float PercentCutoffSound = 98;
	/** Cheating Method.  Using OnCollision Stay. Once the method detacts it can occur, it will activate. */
	public void OnCollisionStay (Collision collision)
	{
		//check for correct time of hop
		if (HopTime > 0 && collision.gameObject.tag == "Ground" && Time.time >= HopTime) {		
			// The force is added every physics step while grounded after HopTime, until contact
			// ends and clears it.
			rigidbody.AddForce (0, Jump, 0);

		}
	}

	public void OnCollisionEnter (Collision collision)
	{
		if (collision.gameObject.tag == "Ground") {
			// The hop time is drawn as a delay of Time_Min to Time_Max seconds, then made
			// absolute.
			HopTime = UnityEngine.Random.Range (Time_Min, Time_Max);
			//increase hop time by the time recorded
			HopTime += Time.time;

			//record a random number between min and max cut points.
			Jump = UnityEngine.Random.Range (JumpRange_Min, JumpRange_Max);

			//Don't make sound too often. The more cubes, the less the chance of a sound.
			//the percent cut off is the percentage of the cube count max. The closer to 1, the less total sounds.
			PercentCutoffSound = gameController.CubeCount / 100f;

			//keep the cutoff between .5 and .99
			PercentCutoffSound = Mathf.Min (PercentCutoffSound, .99f);
			PercentCutoffSound = Mathf.Max (PercentCutoffSound, .5f);

			//only play a sound if the jump lies above the cutoff part of the jump range.
			if (Jump > (JumpRange_Max - JumpRange_Min) * PercentCutoffSound + JumpRange_Min) {		
				//get the volume based on the jump
				float NewVolume = VolumeRatio * Jump;
				//get the pitch based on the cube size
				audio.pitch = PitchRatio * -transform.localScale.x + PitchOffset;
				audio.volume = NewVolume;

				//lowest priority
				audio.priority = 255;

				audio.Play ();
			}
		}
	}

	public void OnCollisionExit (Collision collision)
	{
		// Clearing HopTime stops the forces from OnCollisionStay until the next ground contact.
		if (collision.gameObject.tag == "Ground") {
			HopTime = 0f;
			Jump = 0f;
		}
	}

	public void Start ()
	{
		GameObject gameControllerObject = GameObject.FindWithTag ("GameController");
		if (gameControllerObject != null) {
			gameController = gameControllerObject.GetComponent <GameController> ();
		}
		if (gameController == null) {
			Debug.Log ("Cannot find 'GAme Controller'");
		}
	}

}
