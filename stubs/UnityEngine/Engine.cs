// A plain stand-in of the game engine: the clock, input, log, ray casts and the scene that the
// host runs frame by frame. No physics simulation: the host places bodies and sends contacts.
using System.Reflection;

namespace UnityEngine
{
	public static class Time
	{
		public static float time;
		public static float deltaTime = 0.02f;
		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;
	}

	/** Axes and held buttons are set by the host. */
	public static class Input
	{
		static Dictionary<string, float> axes = new Dictionary<string, float> ();
		static HashSet<string> buttons = new HashSet<string> ();

		public static float GetAxis (string axisName) => axes.GetValueOrDefault (axisName);

		public static bool GetButton (string buttonName) => buttons.Contains (buttonName);

		public static void SetAxis (string axisName, float value) => axes[axisName] = value;

		public static void SetButton (string buttonName, bool held)
		{
			if (held) {
				buttons.Add (buttonName);
			} else {
				buttons.Remove (buttonName);
			}
		}

		internal static void Reset ()
		{
			axes.Clear ();
			buttons.Clear ();
		}
	}

	public static class Debug
	{
		public static void Log (object message) => Console.WriteLine (message);

		/** Pauses the editor; there is none here. */
		public static void Break ()
		{
		}
	}

	public static class Physics
	{
		/** Hits the first Collider box along the ray; a box that holds the origin is not hit. */
		public static bool Raycast (Vector3 origin, Vector3 direction, float distance)
		{
			foreach (var collider in Scene.Objects.Select (o => o.GetComponent<Collider> ()).Where (c => c != null)) {
				Vector3 center = collider.transform.position, half = collider.transform.localScale * 0.5f;
				float[] o = { origin.x - center.x, origin.y - center.y, origin.z - center.z };
				float[] d = { direction.x, direction.y, direction.z };
				float[] h = { half.x, half.y, half.z };
				float near = 0, far = distance;
				bool inside = true;
				for (int axis = 0; axis < 3; axis++) {
					inside &= Mathf.Abs (o[axis]) <= h[axis];
					if (d[axis] == 0) {
						if (Mathf.Abs (o[axis]) > h[axis])
							far = -1;
						continue;
					}
					float t1 = (-h[axis] - o[axis]) / d[axis], t2 = (h[axis] - o[axis]) / d[axis];
					near = Mathf.Max (near, Mathf.Min (t1, t2));
					far = Mathf.Min (far, Mathf.Max (t1, t2));
				}
				if (!inside && near <= far)
					return true;
			}
			return false;
		}
	}

	/** The host's scene: the objects in play, the frame that runs their scripts, and a reset. */
	public static class Scene
	{
		public static List<GameObject> Objects = new List<GameObject> ();

		/** One frame: Start where not yet started, then FixedUpdate, Update and LateUpdate. */
		public static void Frame ()
		{
			Time.deltaTime = 0.02f * Time.timeScale;
			Time.time += Time.deltaTime;
			var scripts = Objects.SelectMany (o => o.components.OfType<MonoBehaviour> ()).ToList ();
			foreach (var script in scripts.Where (s => !s.started)) {
				script.started = true;
				Call (script, "Start");
			}
			foreach (var method in new[] { "FixedUpdate", "Update", "LateUpdate" }) {
				foreach (var script in scripts) {
					Call (script, method);
				}
			}
		}

		static void Call (MonoBehaviour script, string method)
		{
			if (script) {
				script.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke (script, null);
			}
		}

		/** Empties the scene and sets back the clock, the input and the random numbers. */
		public static void Reset ()
		{
			Objects.Clear ();
			Input.Reset ();
			Time.time = 0;
			Time.deltaTime = 0.02f;
			Time.timeScale = 1;
			Time.fixedDeltaTime = 0.02f;
			Random.source = new System.Random (0);
		}
	}
}
