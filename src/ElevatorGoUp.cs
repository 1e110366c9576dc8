using UnityEngine;

/// <summary>
/// Moves a kinematic-style platform between its start height and ElevatorHeight above it.
/// </summary>
public class ElevatorGoUp : MonoBehaviour
{
	public DetectPlayer sensor;
	private float ElevatorFloor;
	public float ElevatorHeight = 10;
	public float ElevatorSpeed = 1;
	public DetectPlayer masterSensor;
	public GameController gameController;

	private float Direction = 1;
	private bool HaventGottenYet = true;

	void FixedUpdate ()
	{
		if (sensor && masterSensor) {
			// The first time the sensor fires, eight cubes are released, and only once.
			if (HaventGottenYet && sensor.GetTriggerState ()) {
				HaventGottenYet = false;
				gameController.AddCubes (8);
			}
			if (masterSensor.GetTriggerState ()) {
				// After the player bumps the underside, the upward direction is held until
				// ResumeNormalDirection.
				if (Time.time > ResumeNormalDirection) {
					if (sensor.GetTriggerState ()) {
						Direction = 1;
					} else { 
						Direction = -1;
					}
				}
				float NewHeight;
				Vector3 newPosition;
				NewHeight = rigidbody.position.y + Direction * ElevatorSpeed * Time.deltaTime;
				// Clamping keeps the platform between ElevatorFloor and ElevatorFloor +
				// ElevatorHeight, e.g. 0 to 10.
				NewHeight = Mathf.Clamp (NewHeight, ElevatorFloor, ElevatorFloor + ElevatorHeight);
				// MovePosition is skipped when the height is already at a limit.
				if (NewHeight != rigidbody.position.y) {
					newPosition  = new Vector3 (rigidbody.position.x, NewHeight, rigidbody.position.z);
					rigidbody.MovePosition (newPosition);
				}
			}
		} else {
			Debug.Log ("Sensors aren't set. Please drag two Trigger Sensors with the DetectPlayer script attached into the 'Sensor' Field.");
		}
	}

	/** The Time at which the wait on the Elevator is over. */
	float ResumeNormalDirection;

	void OnCollisionEnter (Collision collision)
	{
		//look for collisions with the Player passenger in the elevator
		if (collision.gameObject.tag == "Player") {
			//get positions of the colliding objects
			Vector3 PlayerPosition = collision.gameObject.transform.position;
			//if the player is below the elevator
			if (PlayerPosition.y < gameObject.transform.position.y) {
				//reverse the direction
				ResumeNormalDirection = Time.time + 0.7f;
				// Pushing up for 0.7 s keeps the platform from crushing a player who is below it.
				Direction = 1;
			}
		}

	}


	void OnDestroy ()
	{
		Debug.Log ("Elevator Destroyed");
		Debug.Break ();
	}


	// Use this for initialization
	void Start ()
	{
		// The starting height becomes the floor, so the elevator must be placed at its lowest
		// point.
		ElevatorFloor = rigidbody.position.y;
	}
}
