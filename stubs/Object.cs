// Stands in for Unity's engine: its objects and components, and the frame step that Unity's player
// runs over the scene. No rendering and no sound.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		/// <summary>
		/// Copies the component's GameObject with its children and components, and returns the copy's component of that kind.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Only a Component may be passed; anything else fails this cast, whereas Unity's
			// Instantiate also copies a GameObject or other Object.
			GameObject copy = Copy(((Component)original).gameObject, null);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy.GetComponent(original.GetType());
		}

		private static GameObject Copy(GameObject source, Transform parent)
		{
			GameObject copy = new GameObject(source.name);
			copy.transform.parent = parent;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component component in source.components.Where(c => !(c is Transform)))
			{
				// MemberwiseClone is shallow, so a cloned field that referred to an object inside
				// the source hierarchy still refers to that object, unlike Unity, which points
				// such references at the copies.
				Component clone = (Component)component.MemberwiseClone();
				clone.gameObject = copy;
				copy.components.Add(clone);
			}
			foreach (Transform child in source.transform.children)
			{
				Copy(child.gameObject, copy.transform);
			}
			return copy;
		}

		/// <summary>
		/// Removes the GameObject at the end of the frame once t seconds have passed; a later call never postpones an earlier one.
		/// </summary>
		public static void Destroy(Object obj, float t = 0f)
		{
			// Anything but a GameObject fails this cast, while Unity's Destroy can also remove a
			// single component.
			GameObject gameObject = (GameObject)obj;
			float due = Time.time + t;
			if (!Engine.dying.ContainsKey(gameObject) || Engine.dying[gameObject] > due)
			{
				Engine.dying[gameObject] = due;
			}
		}

		public static implicit operator bool(Object obj)
		{
			return obj != null && !obj.destroyed;
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();

		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		internal Component AddComponent(Type type)
		{
			// No Awake or OnEnable runs here, unlike Unity's AddComponent; a new MonoBehaviour
			// first hears from the engine when the next Step sends Start.
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public Component[] GetComponents(Type type)
		{
			return components.Where(type.IsInstanceOfType).ToArray();
		}

		public Component GetComponent(Type type)
		{
			return GetComponents(type).FirstOrDefault();
		}

		public AudioSource audio { get { return (AudioSource)GetComponent(typeof(AudioSource)); } }

		public static GameObject Find(string name)
		{
			return Engine.objects.FirstOrDefault(g => g.name == name);
		}

		/// <summary>
		/// Calls the public method on each of its MonoBehaviours that has it.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component behaviour in GetComponents(typeof(MonoBehaviour)))
			{
				// GetMethod finds public methods only, while Unity's SendMessage also reaches
				// non-public ones; a message nobody handles passes silently, where Unity logs an
				// error by default.
				MethodInfo method = behaviour.GetType().GetMethod(methodName);
				if (method != null)
				{
					method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { value });
				}
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Rigidbody rigidbody { get { return (Rigidbody)GetComponent(typeof(Rigidbody)); } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Collider collider { get { return (Collider)GetComponent(typeof(Collider)); } }
		public Renderer renderer { get { return (Renderer)GetComponent(typeof(Renderer)); } }
		public Animation animation { get { return (Animation)GetComponent(typeof(Animation)); } }

		public Component GetComponent(Type type)
		{
			return gameObject.GetComponent(type);
		}

		public Component GetComponent(string type)
		{
			return gameObject.components.FirstOrDefault(c => c.GetType().Name == type);
		}

		/// <summary>
		/// Itself and all below.
		/// </summary>
		public Component[] GetComponentsInChildren(Type type)
		{
			return gameObject.GetComponents(type).Concat(transform.children.SelectMany(c => c.GetComponentsInChildren(type))).ToArray();
		}
	}

	public class Transform : Component
	{
		private Transform parentTransform;

		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition;

		public Quaternion localRotation = Quaternion.identity;

		public Vector3 localScale = new Vector3(1f, 1f, 1f);

		/// <summary>
		/// Joins the parent's children, keeping its place in the world.
		/// </summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 oldPosition = position;
				Quaternion oldRotation = rotation;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = oldPosition;
				rotation = oldRotation;
			}
		}

		public Vector3 position
		{
			// The parent's localScale plays no part, unlike Unity, where a child's world position
			// is scaled by its parents' scales.
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
		}

		public Quaternion rotation
		{
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Transform Find(string name)
		{
			return children.FirstOrDefault(c => c.name == name);
		}

		public void Rotate(Vector3 eulers)
		{
			localRotation = localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public static void print(object message)
		{
			Console.WriteLine(message);
		}
	}

	public class Collider : Behaviour
	{
		public bool isTrigger;
	}

	public class Renderer : Behaviour
	{
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;

		public bool useGravity = true;
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1f;

		public bool isPlaying;

		public void Play()
		{
			isPlaying = true;
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
		}
	}

	/// <summary>
	/// Tells the host which clip plays since which frame; the host fires the clips' events.
	/// </summary>
	public class Animation : Behaviour
	{
		public string playing;

		public int since;

		public void Play(string animation)
		{
			playing = animation;
			since = Time.frameCount;
		}

		public void Stop()
		{
			playing = null;
		}
	}

	public class Camera : Behaviour
	{
		public static Camera main { get { return (Camera)Engine.objects.Select(g => g.GetComponent(typeof(Camera))).FirstOrDefault(c => c != null); } }

		/// <summary>
		/// A plain orthographic view: 100 screen points to a unit, centred on the camera.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(transform.position + new Vector3((position.x - Screen.width / 2f) / 100f, (position.y - Screen.height / 2f) / 100f, 0f), transform.forward);
		}
	}

	public class Texture : Object
	{
		public int width, height;
	}

	/// <summary>
	/// The scene and the frame step that Unity's player runs over it.
	/// </summary>
	public static class Engine
	{
		public static List<GameObject> objects = new List<GameObject>();

		internal static Dictionary<GameObject, float> dying = new Dictionary<GameObject, float>();

		public static void Step()
		{
			Run("Start");
			Run("FixedUpdate");
			Physics.Simulate(Time.deltaTime);
			Run("Update");
			GUI.draws.Clear();
			Run("OnGUI");
			foreach (GameObject gameObject in dying.Where(d => d.Value <= Time.time).Select(d => d.Key).ToList())
			{
				dying.Remove(gameObject);
				Kill(gameObject);
			}
			if (Application.loading)
			{
				Application.loading = false;
				objects.ToList().ForEach(Kill);
			}
			Time.frameCount++;
			Time.time = Time.frameCount * Time.deltaTime;
		}

		/// <summary>
		/// Start goes once to each new MonoBehaviour, the other messages to those already started.
		/// </summary>
		private static void Run(string message)
		{
			foreach (MonoBehaviour behaviour in objects.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
			{
				MethodInfo method = behaviour.GetType().GetMethod(message, Type.EmptyTypes);
				if (behaviour.enabled && behaviour.started == (message != "Start"))
				{
					behaviour.started = true;
					method?.Invoke(behaviour, null);
				}
			}
		}

		private static void Kill(GameObject gameObject)
		{
			gameObject.destroyed = true;
			objects.Remove(gameObject);
			gameObject.components.ForEach(c => c.destroyed = true);
			gameObject.transform.children.ForEach(c => Kill(c.gameObject));
		}
	}
}
