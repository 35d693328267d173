// Stand-in for UnityEngine's objects and components: only what the game's scripts and the host use.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>
		/// Copies a game object with its components' field values and its active state.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			GameObject g = (GameObject)original;
			GameObject copy = new GameObject(g.name);
			copy.tag = g.tag;
			copy.SetActive(g.activeSelf);
			copy.transform.position = g.transform.position;
			copy.transform.rotation = g.transform.rotation;

			foreach(Component c in g.components)
			{
				Component k = (Component)c.MemberwiseClone();
				k.gameObject = copy;
				copy.components.Add(k);
			}

			return copy;
		}

		public static T FindObjectOfType<T>() where T : class
		{
			foreach(GameObject g in Engine.objects)
			{
				if(g.activeInHierarchy && g.GetComponent<T>() != null)return g.GetComponent<T>();
			}

			return null;
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public readonly Transform transform = new Transform();
		internal List<Component> components = new List<Component>();
		private bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			transform.name = name;
			transform.gameObject = this;
			Engine.objects.Add(this);
		}

		public bool activeSelf
		{
			get { return active; }
		}

		/// <summary>
		/// Active itself and through all its parents.
		/// </summary>
		public bool activeInHierarchy
		{
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			active = value;
		}

		public T GetComponent<T>() where T : class
		{
			foreach(Component c in components)
			{
				if(c is T)return c as T;
			}

			return null;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.name = name;
			c.gameObject = this;
			components.Add(c);

			return c;
		}

		/// <summary>
		/// These see active objects only.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach(GameObject g in Engine.objects)
			{
				if(g.name == name && g.activeInHierarchy)return g;
			}

			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();

			foreach(GameObject g in Engine.objects)
			{
				if(g.tag == tag && g.activeInHierarchy)found.Add(g);
			}

			return found.ToArray();
		}

		public static GameObject FindWithTag(string tag)
		{
			GameObject[] found = FindGameObjectsWithTag(tag);

			return found.Length > 0 ? found[0] : null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return FindWithTag(tag);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal bool awake;

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public string tag
		{
			get { return gameObject.tag; }
		}

		public T GetComponent<T>() where T : class
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time)
		{
			Engine.jobs.Add(new Job { owner = this, name = methodName, wait = time });
		}

		/// <summary>
		/// Runs the routine to its first yield at once, then on in the frames.
		/// </summary>
		public void StartCoroutine(string methodName)
		{
			Job j = new Job { owner = this, name = methodName, routine = (IEnumerator)Engine.Send(this, methodName) };
			Engine.jobs.Add(j);
			Engine.Step(j);
		}

		public void StopCoroutine(string methodName)
		{
			Engine.jobs.RemoveAll(j => j.owner == this && j.name == methodName && j.routine != null);
		}
	}

	/// <summary>
	/// Rotation and position are the object's own: a parent only carries its children's active state.
	/// </summary>
	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Transform parent;

		public Vector3 eulerAngles
		{
			set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
		}

		public Vector3 TransformDirection(Vector3 direction)
		{
			return rotation * direction;
		}
	}

	public class RectTransform : Component
	{
		public Vector2 anchoredPosition;
	}

	public class Camera : Behaviour
	{
		/// <summary>
		/// The enabled camera on the first active object tagged MainCamera.
		/// </summary>
		public static Camera main
		{
			get
			{
				foreach(GameObject g in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera c = g.GetComponent<Camera>();

					if(c != null && c.enabled)return c;
				}

				return null;
			}
		}
	}

	public class AudioClip : Object
	{
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	/// <summary>
	/// Playing a clip prints its name, unless the volume is 0.
	/// </summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;

		public void Play()
		{
			PlayOneShot(clip);
		}

		public void PlayOneShot(AudioClip clip)
		{
			if(AudioListener.volume != 0)Console.WriteLine("sound " + clip.name);
		}
	}

	/// <summary>
	/// A sphere at its object's position.
	/// </summary>
	public class Collider : Behaviour
	{
		public bool isTrigger;
		public float radius = 0.5f;

		internal bool Live()
		{
			return enabled && gameObject.activeInHierarchy;
		}
	}

	public class SphereCollider : Collider
	{
	}

	/// <summary>
	/// The ground is flat at height 0. An object already below it keeps falling.
	/// </summary>
	public class CharacterController : Collider
	{
		public bool isGrounded;

		public void Move(Vector3 motion)
		{
			Vector3 p = transform.position + motion;
			isGrounded = transform.position.y >= 0 && p.y < 0;

			if(isGrounded)p.y = 0;

			transform.position = p;
		}
	}

	public class AnimationEvent
	{
		public string functionName;
		public int intParameter;
		public float time;
	}

	public class AnimationClip : Object
	{
		public float length;
		public AnimationEvent[] events;
	}

	public struct AnimatorStateInfo
	{
	}

	public class StateMachineBehaviour : Object
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
		}
	}

	/// <summary>
	/// A trigger plays the clip of its name, if there is one: its events go to the object's components
	/// at their times, and at its end the behaviours see the base state entered again.
	/// </summary>
	public class Animator : Behaviour
	{
		public AnimationClip[] clips;
		public StateMachineBehaviour[] behaviours;
		private AnimationClip playing;
		private float time;

		void Awake()
		{
			foreach(StateMachineBehaviour b in behaviours)
			{
				Engine.Send(b, "Awake");
			}
		}

		public void SetFloat(string name, float value)
		{
		}

		public void SetTrigger(string name)
		{
			foreach(AnimationClip c in clips)
			{
				if(c.name != name)continue;

				playing = c;
				time = 0;
			}
		}

		void Update()
		{
			if(playing == null)return;

			float last = time;
			time += Time.deltaTime;

			foreach(AnimationEvent e in playing.events)
			{
				if(e.time >= last && e.time < time)Engine.SendAll(gameObject, e.functionName, e.intParameter);
			}

			if(time < playing.length)return;

			playing = null;

			foreach(StateMachineBehaviour b in behaviours)
			{
				b.OnStateEnter(this, new AnimatorStateInfo(), 0);
			}
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header)
		{
		}
	}

	public class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max)
		{
		}
	}

	public class SpaceAttribute : Attribute
	{
		public SpaceAttribute(float height)
		{
		}
	}

	public class HideInInspector : Attribute
	{
	}
}
