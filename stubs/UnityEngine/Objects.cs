// A plain stand-in of the game engine: its objects and components, with no renderer, physics
// simulation, audio output or editor. Written from what the scripts call.
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static implicit operator bool (Object o) => o != null && !o.destroyed;

		/** Clones a GameObject with copies of its components, placed at position and rotation. */
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			var source = (GameObject)original;
			// The clone keeps the original's name, whereas Unity appends "(Clone)" to it.
			var clone = new GameObject (source.name) { tag = source.tag };
			clone.components.Clear ();
			foreach (var component in source.components) {
				clone.components.Add (component.CloneFor (clone));
			}
			clone.transform.position = position;
			clone.transform.localEulerAngles = rotation.eulerAngles;
			return clone;
		}

		/** Takes a GameObject out of the scene and sends it OnDestroy. */
		public static void Destroy (Object obj)
		{
			// Passing a component fails this cast, and the object leaves the scene at once. Unity
			// also accepts components and finishes the destruction after the current Update loop.
			var gameObject = (GameObject)obj;
			gameObject.SendMessage ("OnDestroy");
			gameObject.destroyed = true;
			gameObject.components.ForEach (c => c.destroyed = true);
			Scene.Objects.Remove (gameObject);
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		internal List<Component> components = new List<Component> ();

		/** Makes an object that joins the scene. */
		public GameObject (string name)
		{
			this.name = name;
			AddComponent<Transform> ();
			Scene.Objects.Add (this);
		}

		public GameObject gameObject => this;
		public Transform transform => GetComponent<Transform> ();
		public Rigidbody rigidbody => GetComponent<Rigidbody> ();

		public T AddComponent<T> () where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add (component);
			return component;
		}

		public T GetComponent<T> () where T : Component => components.OfType<T> ().FirstOrDefault ();

		public static GameObject FindWithTag (string tag) => FindGameObjectsWithTag (tag).FirstOrDefault ();

		public static GameObject[] FindGameObjectsWithTag (string tag) => Scene.Objects.Where (o => o.tag == tag).ToArray ();

		/** Calls the named method, private or not, on each of this object's scripts that has it. */
		public void SendMessage (string methodName, object value = null)
		{
			// A message that no script answers is silently dropped here, whereas Unity's default
			// RequireReceiver option logs an error.
			var types = value == null ? Type.EmptyTypes : new[] { value.GetType () };
			foreach (var script in components.OfType<MonoBehaviour> ().ToList ()) {
				var method = script.GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, types);
				method?.Invoke (script, value == null ? null : new[] { value });
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public Rigidbody rigidbody => gameObject.rigidbody;
		public AudioSource audio => gameObject.GetComponent<AudioSource> ();
		public string tag => gameObject.tag;

		public T GetComponent<T> () where T : Component => gameObject.GetComponent<T> ();

		internal Component CloneFor (GameObject owner)
		{
			var copy = (Component)MemberwiseClone ();
			copy.gameObject = owner;
			return copy;
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool started;
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Vector3 localScale = Vector3.one;
		Vector3 angles;

		/** Degrees, wrapped to 0..360 when set: x pitch, y yaw. */
		public Vector3 localEulerAngles {
			get => angles;
			set => angles = new Vector3 (Wrap (value.x), Wrap (value.y), Wrap (value.z));
		}

		static float Wrap (float degrees) => (degrees % 360 + 360) % 360;

		public Vector3 forward {
			get {
				float pitch = angles.x * Mathf.Deg2Rad, yaw = angles.y * Mathf.Deg2Rad;
				return new Vector3 (Mathf.Sin (yaw) * Mathf.Cos (pitch), -Mathf.Sin (pitch), Mathf.Cos (yaw) * Mathf.Cos (pitch));
			}
		}

		public void Rotate (Vector3 eulers) => localEulerAngles = angles + eulers;

		public void Rotate (float x, float y, float z) => Rotate (new Vector3 (x, y, z));

		public void LookAt (Vector3 point)
		{
			Vector3 d = point - position;
			float flat = Mathf.Sqrt (d.x * d.x + d.z * d.z);
			localEulerAngles = new Vector3 (-MathF.Atan2 (d.y, flat), MathF.Atan2 (d.x, d.z), 0) * (1 / Mathf.Deg2Rad);
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool freezeRotation;

		public Vector3 position { get => transform.position; set => transform.position = value; }

		/// <summary>
		/// Adds force × fixedDeltaTime to velocity at once, as for a mass of 1; Unity divides by
		/// mass and applies the force at the next physics step.
		/// </summary>
		public void AddForce (Vector3 force) => velocity = velocity + force * Time.fixedDeltaTime;

		public void AddForce (float x, float y, float z) => AddForce (new Vector3 (x, y, z));

		public void MovePosition (Vector3 position) => transform.position = position;
	}

	/** An axis-aligned box of its transform's position and localScale, for Physics.Raycast. */
	public class Collider : Component
	{
	}

	public class Collision
	{
		public GameObject gameObject;
		public Vector3 relativeVelocity;

		public Collision (GameObject other, Vector3 relativeVelocity)
		{
			gameObject = other;
			this.relativeVelocity = relativeVelocity;
		}
	}

	public class AudioSource : Component
	{
		public float pitch = 1;
		public float volume = 1;
		public int priority = 128;
		public bool isPlaying;

		public void Play () => isPlaying = true;

		public void Stop () => isPlaying = false;
	}

	public class GUIText : Component
	{
		public string text = "";
	}

	public class PhysicMaterial : Object
	{
		public float bounciness;
	}

	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu (string menuName)
		{
		}
	}
}
