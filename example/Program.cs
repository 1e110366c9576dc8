using UnityEngine;

// Builds the level and plays a short scripted run, then prints what the stats panel shows.
var level = new Level ();
Level.Frames (1);
Input.SetAxis ("Vertical", 1);
Level.Frames (50);
Input.SetAxis ("Vertical", 0);
level.FirstSensor.gameObject.SendMessage ("OnTriggerEnter", level.Player.GetComponent<Collider> ());
Level.Frames (1);
Level.Hit (level.Player, GameObject.FindWithTag ("Pickup"), new Vector3 (0, 0, 8));
Level.Frames (1);
foreach (var line in level.Stats) {
	Console.WriteLine (line);
}
