// A stand-in for the Unity engine: vectors, rotations, random numbers and the log.
using System;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 right => new Vector3(1, 0, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
		public static implicit operator System.Numerics.Vector3(Vector3 v) => new System.Numerics.Vector3(v.x, v.y, v.z);
		public static implicit operator Vector3(System.Numerics.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
		public float sqrMagnitude => x * x + y * y + z * z;
		public float magnitude => MathF.Sqrt(sqrMagnitude);
		public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;
		public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp(t, 0, 1);
		public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
	}

	public struct Quaternion {
		System.Numerics.Quaternion q;
		Quaternion(System.Numerics.Quaternion q) { this.q = q; }
		public static Quaternion identity => new Quaternion(System.Numerics.Quaternion.Identity);
		/// <summary>Degrees, turned about z, then x, then y.</summary>
		public static Quaternion Euler(float x, float y, float z) =>
			new Quaternion(System.Numerics.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad));
		public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);
		public Vector3 eulerAngles {
			get {
				float x = q.X, y = q.Y, z = q.Z, w = q.W;
				return new Vector3(Degrees(MathF.Asin(Math.Clamp(2 * (x * w - y * z), -1, 1))),
					Degrees(MathF.Atan2(2 * (x * z + y * w), 1 - 2 * (x * x + y * y))),
					Degrees(MathF.Atan2(2 * (x * y + z * w), 1 - 2 * (x * x + z * z))));
			}
		}
		static float Degrees(float radians) => (radians / Mathf.Deg2Rad + 360) % 360;
		public static Quaternion LookRotation(Vector3 forward) {
			// A zero forward gives identity here, as in Unity, but without the warning that Unity
			// logs.
			if (forward.sqrMagnitude == 0) return identity;
			forward = forward.normalized;
			return Euler(-MathF.Asin(forward.y) / Mathf.Deg2Rad, MathF.Atan2(forward.x, forward.z) / Mathf.Deg2Rad, 0);
		}
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) =>
			new Quaternion(System.Numerics.Quaternion.Slerp(a.q, b.q, Mathf.Clamp(t, 0, 1)));
		public static Quaternion Inverse(Quaternion rotation) => new Quaternion(System.Numerics.Quaternion.Inverse(rotation.q));
		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.q * b.q);
		public static Vector3 operator *(Quaternion rotation, Vector3 point) => System.Numerics.Vector3.Transform(point, rotation.q);
	}

	public static class Mathf {
		public const float Infinity = float.PositiveInfinity, Deg2Rad = MathF.PI / 180;
		public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
	}

	public static class Random {
		static System.Random random = new System.Random();
		public static void InitState(int seed) => random = new System.Random(seed);
		/// <summary>From min up to, not including, max.</summary>
		public static int Range(int min, int max) => random.Next(min, max);
	}

	public static class Debug {
		/// <summary>
		/// Prints the message's text to standard output, unlike Unity, which sends it to the editor
		/// console and log with a stack trace.
		/// </summary>
		public static void Log(object message) => Console.WriteLine(message);
	}
}
