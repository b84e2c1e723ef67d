// Stand-in for the Unity engine's scene objects: not the engine, only the members that this level's
// scripts, their own classes and the start call, doing plainly what the engine does with them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// An object of the scene: a name, an active flag, a transform and its components.
	/// </summary>
	public class GameObject
	{
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		public string name;

		public GameObject(string name)
		{
			this.name = name;
			scene.Add(this);
			transform = AddComponent<Transform>();
		}

		public Transform transform { get; }
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

		/// <summary>
		/// Like the engine, finds only active objects; "parent/child" names a child by its parents.
		/// </summary>
		public static GameObject Find(string path) => scene.FirstOrDefault(o => o.activeInHierarchy && o.IsAt(path));

		private bool IsAt(string path)
		{
			int cut = path.LastIndexOf('/');
			return name == path.Substring(cut + 1) && (cut < 0 || transform.parent != null && transform.parent.gameObject.IsAt(path.Substring(0, cut)));
		}

		/// <summary>
		/// Calls the named method, private ones too, on each of the object's behaviours.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList()) {
				behaviour.Call(methodName, value);
			}
		}
	}

	/// <summary>
	/// A part of a scene object.
	/// </summary>
	public class Component
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string name => gameObject.name;

		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
	}

	/// <summary>
	/// A component that can be switched off.
	/// </summary>
	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	/// <summary>
	/// A script: the engine calls its message methods by name, private ones too.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		internal object Call(string methodName, object value = null)
		{
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { value }, null);
		}

		public void StartCoroutine(string methodName, object value = null)
		{
			PlayerLoop.Run((IEnumerator)Call(methodName, value));
		}
	}

	/// <summary>
	/// The engine's player loop, which the start calls once a frame: Start once for each active,
	/// enabled behaviour, then FixedUpdate, Update, the coroutines that are due and LateUpdate.
	/// </summary>
	public static class PlayerLoop
	{
		private static readonly List<(IEnumerator routine, double due)> routines = new List<(IEnumerator, double)>();
		private static double clock;

		internal static void Run(IEnumerator routine)
		{
			if (routine.MoveNext()) {
				// WaitForSeconds counts scaled time; null and an AsyncOperation resume next frame.
				routines.Add((routine, clock + ((routine.Current as WaitForSeconds)?.seconds ?? 0f)));
			}
		}

		public static void Frame(float seconds)
		{
			Time.deltaTime = seconds * Time.timeScale;
			clock += Time.deltaTime;
			List<MonoBehaviour> live = GameObject.scene.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
			foreach (MonoBehaviour behaviour in live.Where(b => !b.started)) {
				behaviour.started = true;
				behaviour.Call("Start");
			}
			live.ForEach(b => b.Call("FixedUpdate"));
			live.ForEach(b => b.Call("Update"));
			foreach ((IEnumerator routine, double due) entry in routines.ToList()) {
				if (clock + 1e-6 >= entry.due) {
					routines.Remove(entry);
					Run(entry.routine);
				}
			}
			live.ForEach(b => b.Call("LateUpdate"));
		}

		/// <summary>
		/// Empties the scene and its coroutines, so that a new scene starts empty.
		/// </summary>
		public static void Clear()
		{
			GameObject.scene.Clear();
			routines.Clear();
			clock = 0;
		}
	}
}
