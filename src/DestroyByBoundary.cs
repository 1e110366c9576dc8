/*
 * Watches objects leaving this trigger: Pickup-tagged ones are passed to the GameController found
 * in Start for counting and destruction, while others are only logged.
 */
using UnityEngine;

public class DestroyByBoundary : MonoBehaviour
{
	private GameController gameController;

	void OnTriggerExit(Collider other) 
	{
		if (other.gameObject.tag == "Pickup") {
			// Counted as a general destruction, neither player-caused nor starved.
			gameController.DestroyCube(other.gameObject);
		} else {
			Debug.Log("object left boundary: " + other.tag);
		}

	}

	void Start ()
	{
		GameObject gameControllerObject = GameObject.FindWithTag ("GameController");
		if (gameControllerObject != null)
		{
			gameController = gameControllerObject.GetComponent <GameController>();
		}
		if (gameController == null)
		{
			Debug.Log ("Cannot find 'Game Controller'");
		}
	}
}
