// Stand-in for the Unity engine's math, components, prefs, time and effects: not the engine, only the
// members that this level's scripts call. Effects (log, sound, URL, level load) print a line.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A point or direction on the screen.
	/// </summary>
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 up => new Vector2(0f, 1f);

		public static float Angle(Vector2 from, Vector2 to)
		{
			double lengths = Math.Sqrt((from.x * from.x + from.y * from.y) * (to.x * to.x + to.y * to.y));
			return lengths < 1e-15 ? 0f : (float)(Math.Acos(Math.Clamp((from.x * to.x + from.y * to.y) / lengths, -1, 1)) * 180 / Math.PI);
		}

		public static float Distance(Vector2 a, Vector2 b) => (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));

		public override string ToString() => FormattableString.Invariant($"({x:F1}, {y:F1})");
	}

	/// <summary>
	/// A point or direction in the world.
	/// </summary>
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

		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

		public override string ToString() => FormattableString.Invariant($"({x:F1}, {y:F1}, {z:F1})");
	}

	/// <summary>
	/// A rotation kept as its Euler angles, each in [0, 360) as the engine reports them.
	/// </summary>
	public struct Quaternion
	{
		public Vector3 eulerAngles;

		public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(Wrap(x), Wrap(y), Wrap(z)) };

		private static float Wrap(float angle) => (angle % 360f + 360f) % 360f;
	}

	/// <summary>
	/// The engine's float helpers.
	/// </summary>
	public static class Mathf
	{
		public static int RoundToInt(float f) => (int)Math.Round(f);

		public static float Abs(float f) => Math.Abs(f);

		public static bool Approximately(float a, float b) => Math.Abs(b - a) < Math.Max(1e-6f * Math.Max(Math.Abs(a), Math.Abs(b)), 1e-44f);
	}

	/// <summary>
	/// Where an object stands, its parent and its rotation.
	/// </summary>
	public class Transform : Component
	{
		public Transform parent;
		public Vector3 position;
		public Vector3 localPosition;
		public Quaternion rotation;

		/// <summary>
		/// Turns the forward (z) axis to the target: yaw about y, then pitch.
		/// </summary>
		public void LookAt(Transform target)
		{
			double dx = target.position.x - position.x, dy = target.position.y - position.y, dz = target.position.z - position.z;
			rotation = Quaternion.Euler((float)(-Math.Atan2(dy, Math.Sqrt(dx * dx + dz * dz)) * 180 / Math.PI), (float)(Math.Atan2(dx, dz) * 180 / Math.PI), 0f);
		}
	}

	/// <summary>
	/// A camera; its projection is the identity.
	/// </summary>
	public class Camera : Behaviour
	{
		public Vector3 WorldToScreenPoint(Vector3 position) => position;
	}

	/// <summary>
	/// The physics body; a kinematic one no longer moves by itself.
	/// </summary>
	public class Rigidbody : Component
	{
		public bool isKinematic;
	}

	/// <summary>
	/// A shape that reports what enters it.
	/// </summary>
	public class Collider : Component
	{
	}

	/// <summary>
	/// A wheel: the torques and steer angle applied to it.
	/// </summary>
	public class WheelCollider : Collider
	{
		public float motorTorque;
		public float brakeTorque;
		public float steerAngle;
	}

	/// <summary>
	/// What a ray hit.
	/// </summary>
	public struct RaycastHit
	{
	}

	/// <summary>
	/// A sound; it prints when it plays or stops, and a disabled one stays silent.
	/// </summary>
	public class AudioSource : Behaviour
	{
		public void Play()
		{
			if (enabled) {
				Console.WriteLine("play " + name);
			}
		}

		public void Stop()
		{
			if (enabled) {
				Console.WriteLine("stop " + name);
			}
		}
	}

	/// <summary>
	/// The master volume.
	/// </summary>
	public static class AudioListener
	{
		public static float volume = 1f;
	}

	/// <summary>
	/// The time scale and the scaled length of the current frame.
	/// </summary>
	public static class Time
	{
		public static float timeScale = 1f;

		public static float deltaTime { get; internal set; }
	}

	/// <summary>
	/// Resumes a coroutine after that many seconds of scaled time.
	/// </summary>
	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	/// <summary>
	/// A level load under way; a coroutine that yields it resumes next frame.
	/// </summary>
	public class AsyncOperation
	{
	}

	/// <summary>
	/// URL opening and level loading, printed as they happen.
	/// </summary>
	public static class Application
	{
		public static void OpenURL(string url)
		{
			Console.WriteLine("open URL " + url);
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			Console.WriteLine("load level " + name);
			return new AsyncOperation();
		}
	}

	/// <summary>
	/// The log, written to standard output.
	/// </summary>
	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	/// <summary>
	/// Saved preferences, held in memory: an unset key reads 0 or "".
	/// </summary>
	public static class PlayerPrefs
	{
		private static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

		public static int GetInt(string key) => prefs.GetValueOrDefault(key) is int value ? value : 0;

		public static string GetString(string key) => prefs.GetValueOrDefault(key) as string ?? "";

		public static void SetInt(string key, int value) => prefs[key] = value;

		public static void SetString(string key, string value) => prefs[key] = value;

		public static void DeleteAll() => prefs.Clear();
	}
}
