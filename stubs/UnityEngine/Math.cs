// A plain stand-in of the game engine: its vectors, rotations, rays and math helpers, written from
// what the scripts call.
namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public void Set (float x, float y, float z) => this = new Vector3 (x, y, z);

		public float magnitude => Mathf.Sqrt (x * x + y * y + z * z);

		public static Vector3 forward => new Vector3 (0, 0, 1);
		public static Vector3 down => new Vector3 (0, -1, 0);
		public static Vector3 one => new Vector3 (1, 1, 1);

		public static float Distance (Vector3 a, Vector3 b) => (a - b).magnitude;

		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator - (Vector3 a) => new Vector3 (-a.x, -a.y, -a.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);
	}

	/** Holds a rotation as Euler angles in degrees. */
	public struct Quaternion
	{
		public Vector3 eulerAngles;

		public static Quaternion identity => new Quaternion ();
	}

	public struct Ray
	{
		Vector3 origin, direction;

		public Ray (Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction * (1 / direction.magnitude);
		}

		public Vector3 GetPoint (float distance) => origin + direction * distance;
	}

	public static class Mathf
	{
		public const float Deg2Rad = MathF.PI / 180;

		public static float Sin (float f) => MathF.Sin (f);
		public static float Cos (float f) => MathF.Cos (f);
		public static float Sqrt (float f) => MathF.Sqrt (f);
		public static float Abs (float f) => MathF.Abs (f);
		public static float Round (float f) => MathF.Round (f);
		public static float Pow (float f, float p) => MathF.Pow (f, p);
		public static float Max (float a, float b) => MathF.Max (a, b);
		public static float Min (float a, float b) => MathF.Min (a, b);
		public static float Clamp (float value, float min, float max) => MathF.Min (MathF.Max (value, min), max);
		public static int FloorToInt (float f) => (int)MathF.Floor (f);
	}

	public static class Random
	{
		internal static System.Random source = new System.Random ();

		/// <summary>
		/// This can return min but never max, since NextDouble stays below 1; Unity's float Range
		/// includes both ends.
		/// </summary>
		public static float Range (float min, float max) => min + (float)source.NextDouble () * (max - min);

		/** The top is left out. */
		public static int Range (int min, int max) => source.Next (min, max);

		public static Vector3 insideUnitSphere {
			get {
				Vector3 point;
				do {
					point = new Vector3 (Range (-1f, 1f), Range (-1f, 1f), Range (-1f, 1f));
				} while (point.magnitude > 1);
				return point;
			}
		}

		public static Quaternion rotation => new Quaternion { eulerAngles = new Vector3 (Range (0f, 360f), Range (0f, 360f), Range (0f, 360f)) };
	}
}
