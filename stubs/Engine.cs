// Stand-in for the Unity engine's player loop. The host (example/) hands it the scenes, then loads
// them, plays frames and gives it the keys and axes it reads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Seconds that one frame lasts, before Time.timeScale.
		/// </summary>
		public const float step = 0.02f;

		/// <summary>
		/// The scene names in build order, and the host's builder that makes the named scene.
		/// </summary>
		public static string[] scenes;
		public static Action<string> build;

		public static List<GameObject> objects = new List<GameObject>();
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static KeyCode pressed;
		public static bool quit;

		internal static KeyCode down;
		internal static int loaded;
		internal static int pending = -1;
		internal static List<Job> jobs = new List<Job>();
		static HashSet<Tuple<Collider, Collider>> overlaps = new HashSet<Tuple<Collider, Collider>>();

		/// <summary>
		/// Empties the scene, has the host build scene index, then wakes its objects.
		/// </summary>
		public static void Load(int index)
		{
			Console.WriteLine("load " + scenes[index]);
			objects.Clear();
			jobs.Clear();
			overlaps.Clear();
			pending = -1;
			loaded = index;
			build(scenes[index]);
			Wake();
		}

		public static void Frame()
		{
			down = pressed;
			pressed = KeyCode.None;
			Wake();
			Each("Update");

			foreach(Job j in jobs.ToArray())
			{
				// A job that an earlier one stopped is skipped.
				if(!jobs.Contains(j))continue;

				j.wait -= Time.deltaTime;

				if(j.wait > 0.0001f)continue;

				if(j.routine == null)
				{
					jobs.Remove(j);
					Send(j.owner, j.name);
				}
				else Step(j);
			}

			Each("LateUpdate");
			// Objects switched on in this frame start before they can touch anything.
			Wake();
			Touch();
			down = KeyCode.None;

			if(pending >= 0)Load(pending);
		}

		/// <summary>
		/// Runs a coroutine to its next yield and sets how long it waits there.
		/// </summary>
		internal static void Step(Job j)
		{
			if(j.routine.MoveNext())
			{
				WaitForSeconds w = j.routine.Current as WaitForSeconds;
				j.wait = w == null ? 0 : w.seconds;
			}
			else jobs.Remove(j);
		}

		/// <summary>
		/// Calls a method by name, private ones too, if the object has it.
		/// </summary>
		internal static object Send(object o, string method, params object[] args)
		{
			MethodInfo m = o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

			if(m == null)return null;

			return m.Invoke(o, BindingFlags.DoNotWrapExceptions, null, args.Length == 0 ? null : args, null);
		}

		internal static void SendAll(GameObject g, string method, params object[] args)
		{
			foreach(Component c in g.components.ToArray())
			{
				Send(c, method, args);
			}
		}

		/// <summary>
		/// Awake, then Start, for the components of active objects that have not had them.
		/// </summary>
		static void Wake()
		{
			List<Component> woken = new List<Component>();

			foreach(GameObject g in objects.ToArray())
			{
				if(!g.activeInHierarchy)continue;

				foreach(Component c in g.components.ToArray())
				{
					if(c.awake)continue;

					c.awake = true;
					woken.Add(c);
					Send(c, "Awake");
				}
			}

			foreach(Component c in woken)
			{
				Send(c, "Start");
			}
		}

		static void Each(string method)
		{
			foreach(GameObject g in objects.ToArray())
			{
				if(!g.activeInHierarchy)continue;

				foreach(Component c in g.components.ToArray())
				{
					Behaviour b = c as Behaviour;

					if(b != null && b.enabled)Send(c, method);
				}
			}
		}

		/// <summary>
		/// Sends OnTriggerEnter to both objects of every pair of spheres that overlap now but did
		/// not in the last frame, one of them a trigger.
		/// </summary>
		static void Touch()
		{
			List<Collider> all = new List<Collider>();

			foreach(GameObject g in objects)
			{
				foreach(Component c in g.components)
				{
					Collider k = c as Collider;

					if(k != null && k.Live())all.Add(k);
				}
			}

			HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>>();
			List<Tuple<Collider, Collider>> entered = new List<Tuple<Collider, Collider>>();

			for(int i = 0; i < all.Count; i++)
			{
				for(int j = i + 1; j < all.Count; j++)
				{
					Tuple<Collider, Collider> pair = Tuple.Create(all[i], all[j]);

					if((all[i].transform.position - all[j].transform.position).magnitude >= all[i].radius + all[j].radius)continue;

					now.Add(pair);

					if((all[i].isTrigger || all[j].isTrigger) && !overlaps.Contains(pair))entered.Add(pair);
				}
			}

			overlaps = now;

			foreach(Tuple<Collider, Collider> pair in entered)
			{
				// An earlier pair may have switched one of these off.
				if(!pair.Item1.Live() || !pair.Item2.Live())continue;

				SendAll(pair.Item1.gameObject, "OnTriggerEnter", pair.Item2);
				SendAll(pair.Item2.gameObject, "OnTriggerEnter", pair.Item1);
			}
		}
	}

	/// <summary>
	/// A pending Invoke (no routine) or a running coroutine, and the scaled seconds it still waits.
	/// </summary>
	class Job
	{
		public MonoBehaviour owner;
		public string name;
		public IEnumerator routine;
		public float wait;
	}
}
