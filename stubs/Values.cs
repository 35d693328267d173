// Stand-in for UnityEngine's maths, time, input, saved settings and application: only what the
// game's scripts and the host use.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero
		{
			get { return new Vector2(0, 0); }
		}

		public void Normalize()
		{
			float m = MathF.Sqrt(x * x + y * y);

			if(m > 0)this = new Vector2(x / m, y / m);
		}

		public static bool operator ==(Vector2 a, Vector2 b)
		{
			// This compares the floats exactly, while Unity's == on Vector2 treats nearly equal
			// vectors as equal.
			return a.x == b.x && a.y == b.y;
		}

		public static bool operator !=(Vector2 a, Vector2 b)
		{
			return !(a == b);
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 up
		{
			get { return new Vector3(0, 1, 0); }
		}

		public static Vector3 down
		{
			get { return new Vector3(0, -1, 0); }
		}

		public static Vector3 forward
		{
			get { return new Vector3(0, 0, 1); }
		}

		public static Vector3 right
		{
			get { return new Vector3(1, 0, 0); }
		}

		public float magnitude
		{
			get { return MathF.Sqrt(x * x + y * y + z * z); }
		}

		public Vector3 normalized
		{
			get { return magnitude > 0 ? this * (1 / magnitude) : this; }
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator *(Vector3 a, float f)
		{
			return new Vector3(a.x * f, a.y * f, a.z * f);
		}

		public static Vector3 operator *(float f, Vector3 a)
		{
			return a * f;
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}

	/// <summary>
	/// Unity's left-handed angles give the same numbers as System.Numerics' yaw, pitch and roll.
	/// </summary>
	public struct Quaternion
	{
		private System.Numerics.Quaternion q;

		public static Quaternion identity
		{
			get { return new Quaternion { q = System.Numerics.Quaternion.Identity }; }
		}

		/// <summary>
		/// Degrees: turns about z, then x, then y.
		/// </summary>
		public static Quaternion Euler(float x, float y, float z)
		{
			const float rad = MathF.PI / 180;

			return new Quaternion { q = System.Numerics.Quaternion.CreateFromYawPitchRoll(y * rad, x * rad, z * rad) };
		}

		/// <summary>
		/// Looks along forward with the world's up.
		/// </summary>
		public static Quaternion LookRotation(Vector3 forward, Vector3 up)
		{
			const float deg = 180 / MathF.PI;

			return Euler(-MathF.Atan2(forward.y, MathF.Sqrt(forward.x * forward.x + forward.z * forward.z)) * deg, MathF.Atan2(forward.x, forward.z) * deg, 0);
		}

		public static Quaternion LookRotation(Vector3 forward)
		{
			return LookRotation(forward, Vector3.up);
		}

		public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
		{
			return new Quaternion { q = System.Numerics.Quaternion.Slerp(a.q, b.q, Mathf.Clamp(t, 0, 1)) };
		}

		public static Vector3 operator *(Quaternion rotation, Vector3 v)
		{
			System.Numerics.Vector3 r = System.Numerics.Vector3.Transform(new System.Numerics.Vector3(v.x, v.y, v.z), rotation.q);

			return new Vector3(r.X, r.Y, r.Z);
		}
	}

	public static class Mathf
	{
		public static float Abs(float f)
		{
			return Math.Abs(f);
		}

		public static float Clamp(float value, float min, float max)
		{
			// System.Math.Clamp throws when min is greater than max, whereas Unity's Mathf.Clamp
			// returns a value without throwing.
			return Math.Clamp(value, min, max);
		}
	}

	public static class Random
	{
		private static System.Random random = new System.Random();

		/// <summary>
		/// The upper bound is excluded.
		/// </summary>
		public static int Range(int min, int max)
		{
			return random.Next(min, max);
		}
	}

	public static class Time
	{
		public static float timeScale = 1;

		public static float deltaTime
		{
			// Every frame here lasts a fixed 0.02 s scaled by timeScale, unlike Unity's measured
			// frame time.
			get { return Engine.step * timeScale; }
		}
	}

	/// <summary>
	/// Kept in memory while the program runs.
	/// </summary>
	public static class PlayerPrefs
	{
		private static Dictionary<string, int> ints = new Dictionary<string, int>();

		public static int GetInt(string key)
		{
			int value;
			ints.TryGetValue(key, out value);

			return value;
		}

		public static void SetInt(string key, int value)
		{
			ints[key] = value;
		}

		public static bool HasKey(string key)
		{
			return ints.ContainsKey(key);
		}

		public static void DeleteAll()
		{
			ints.Clear();
		}
	}

	public enum KeyCode
	{
		None,
		Escape
	}

	public static class Input
	{
		/// <summary>
		/// True in the frame after the host pressed the key.
		/// </summary>
		public static bool GetKeyDown(KeyCode key)
		{
			return Engine.down == key;
		}
	}

	public static class Application
	{
		public static int loadedLevel
		{
			get { return Engine.loaded; }
		}

		/// <summary>
		/// The scene is loaded at the end of the frame.
		/// </summary>
		public static void LoadLevel(int index)
		{
			Engine.pending = index;
		}

		public static void LoadLevel(string name)
		{
			// An unknown name gives index -1, which Frame treats as nothing pending, so no scene
			// loads and, unlike in Unity, no error is logged.
			LoadLevel(Array.IndexOf(Engine.scenes, name));
		}

		public static void OpenURL(string url)
		{
			Console.WriteLine("open " + url);
		}

		public static void Quit()
		{
			Console.WriteLine("quit");
			Engine.quit = true;
		}
	}
}
