// Stand-in for the Unity engine: vectors, rotations, colours, layer masks and key codes.
namespace UnityEngine {

	public struct Vector3 {

		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }

		public float magnitude { get { return (float)System.Math.Sqrt (x * x + y * y + z * z); } }

		/// <summary>
		/// Gives zero only for an exact zero length. Unity also gives zero below 1e-5.
		/// </summary>
		public Vector3 normalized { get { return magnitude > 0 ? this * (1 / magnitude) : zero; } }

		public static float Distance (Vector3 a, Vector3 b) {
			return (a - b).magnitude;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) {
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b) {
			return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator * (Vector3 a, float d) {
			return new Vector3 (a.x * d, a.y * d, a.z * d);
		}
	}

	/// <summary>Holds Euler angles, in degrees.</summary>
	public struct Quaternion {

		public Vector3 eulerAngles;
	}

	public struct Color {

		public float r, g, b, a;

		public static Color green { get { return new Color { g = 1, a = 1 }; } }
	}

	public struct LayerMask {

		public int value;

		public static implicit operator int (LayerMask mask) {
			return mask.value;
		}

		public static implicit operator LayerMask (int value) {
			return new LayerMask { value = value };
		}
	}

	/// <summary>
	/// Only R and Escape exist here. Unity's KeyCode names every key.
	/// </summary>
	public enum KeyCode { R, Escape }
}
