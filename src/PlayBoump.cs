using UnityEngine;

/// <summary>
/// Plays a bump sound on hard, non-Pickup hits, pitched by height.
/// </summary>
public class PlayBoump : MonoBehaviour
{
	public float PitchRatio = 1f;
	public float PitchOffset = 1f;
	public float VolumeRatio = 1;
	
	public void OnCollisionEnter (Collision collision)
	{
		if (collision.gameObject.tag != "Pickup") {
			float Volume = 1;
			//Very thrifty way of making sure the sound is only activated while bouncing, not while sliding
			//the impact has to be fast enough to make a sound.
			if (collision.relativeVelocity.magnitude > 2f) {
				//get the volume based on the velocity
			Volume = VolumeRatio * collision.relativeVelocity.magnitude;
				//get the pitch based on the height
				audio.pitch = PitchRatio * transform.position.y + PitchOffset;

				audio.volume = Volume;
				audio.Play ();
			}
		}
	}
}
