using UnityEngine;

public class Rotate : MonoBehaviour {

void Update () {
		// Degrees per second about each axis, frame-rate independent.
		transform.Rotate( new Vector3 ( 15, 30, 45 ) * Time.deltaTime ); //This thing rotates the coin so its not boring
	}
}
