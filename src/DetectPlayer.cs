using UnityEngine;

/// <summary>
/// A trigger sensor that reports whether a matching object has entered and not yet left.
/// </summary>
public class DetectPlayer : MonoBehaviour
{

	bool TriggerState;

	/** Only objects with this tag will trigger the sensor. Leave empty to let anything trigger it. */
	public string SensorTarget = string.Empty;

	/** A second tag that will also trigger the sensor.*/
	public string otherTarget = string.Empty;

	/** Type something to apply a force to this type of object. */
	public string BounceTarget = string.Empty;

	/** The base force applied when a target has been encountered paired with Time.deltaTime. */
	public float BounceForce = 100;


	/** If true, the sensor will remain on. Must be off for it to trigger again. */
	public bool StayOn = false;


	public bool GetTriggerState ()
	{
		return this.TriggerState;
	}

	void OnTriggerEnter (Collider other)
	{
		// An empty SensorTarget lets any collider switch the sensor on; otherTarget is checked as
		// a second tag.
		if (SensorTarget == string.Empty || other.gameObject.tag == SensorTarget || other.gameObject.tag == otherTarget) {
			TriggerState = true;
		}
			
	}

	void OnTriggerStay (Collider other)
	{
		if (BounceTarget != string.Empty && other.gameObject.tag == BounceTarget) {
			// The force scales with deltaTime, so BounceForce 100 at 0.02 s per step gives 2 units
			// each step.
			other.rigidbody.AddForce (Vector3.forward * BounceForce * Time.deltaTime);
		}
	}

	void OnTriggerExit (Collider other)
	{
		if (SensorTarget == string.Empty || other.gameObject.tag == SensorTarget || other.gameObject.tag == otherTarget) {
			// With StayOn set, leaving never clears the state, so the sensor stays on for good.
			if (!StayOn) {
				TriggerState = false;
			} else {
				Debug.Log ("StayOn Encountered.");
			}
		}
	}

}
