/*
 * When the player enters this trigger faster than 55 at normal time scale, it asks
 * PlayerController to slow time and briefly switch camera.
 */
using UnityEngine;

public class TriggerWinCamera : MonoBehaviour {

	public PlayerController playercode;
	
	void OnTriggerEnter (Collider collider) { //This is the trigger that handles the WinCamera
		if (collider.gameObject.tag == "Player") {
			if (collider.gameObject.rigidbody.velocity.magnitude > 55 && Time.timeScale == 1) {
				playercode.SlowDownTime (0.05f, 10f);
				Debug.Log ("WinTrigger slowing down time");
				playercode.GroundCamera (0.5f, 0.5f);
			}
		}

	}
	
	void Start () {
		
	}
	
	void Update () {
		
	}
}
