using UnityEngine;

/// <summary>
/// This component does nothing yet; both lifecycle methods are empty.
/// </summary>
public class RedMM : MonoBehaviour
{
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
