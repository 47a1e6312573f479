// Stand-in for the Unity engine (values, time, input, log): what the scripts and the example call.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public struct Vector3 : IEquatable<Vector3>
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero => new Vector3(0, 0, 0);

		public Vector3 normalized
		{
			get
			{
				float m = (float)Math.Sqrt(x * x + y * y + z * z);
				return m > 0 ? new Vector3(x / m, y / m, z / m) : zero;
			}
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public bool Equals(Vector3 other) => x == other.x && y == other.y && z == other.z;
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
	}

	// rotation is not modelled
	public struct Quaternion
	{
		public static Quaternion identity => new Quaternion();
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color clear => new Color(0, 0, 0, 0);
		public static Color yellow => new Color(1, 1, 0, 1);
	}

	public static class Mathf
	{
		public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
	}

	public static class Random
	{
		static System.Random generator = new System.Random();

		/// <summary>
		/// The same seed gives other numbers here than in Unity, whose generator is a different
		/// algorithm.
		/// </summary>
		public static void InitState(int seed) => generator = new System.Random(seed);
		public static int Range(int minInclusive, int maxExclusive) => generator.Next(minInclusive, maxExclusive);
		public static float value => (float)generator.NextDouble();
	}

	public static class Time
	{
		public static float time, deltaTime, timeScale = 1;
		public static int frameCount;
	}

	public static class Application
	{
		public static int targetFrameRate = -1;
	}

	public enum KeyCode { E }

	// what the example holds down for the current frame
	public static class Input
	{
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

		/// <summary>
		/// Returns the held value at once, where Unity eases keyboard axes toward it over several
		/// frames.
		/// </summary>
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
		public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		/// <summary>
		/// Does nothing, where Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public class WaitForSeconds
	{
		public readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;

		public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
	}
}
