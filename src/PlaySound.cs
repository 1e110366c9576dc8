/*
 * Plays this object's attached audio on every collision, whatever was hit.
 */
using UnityEngine;

public class PlaySound : MonoBehaviour
{
	void OnCollisionEnter(Collision collision)
	{
		audio.Play();

	}
}
