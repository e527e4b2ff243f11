// Stand-in for the Unity 4 engine (UnityEngine.dll), which can't run here: objects, components and plain physics.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public string name { get; set; }

		// An Object tests false once it is null or destroyed.
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

		public static void Destroy(Object o) { Engine.Destroy(o); }
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public Transform transform { get; private set; }

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			if (component is MonoBehaviour)
				Engine.behaviours.Add((MonoBehaviour)(object)component);
			return component;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components)
				if (c is T && c)
					return c as T;
			return null;
		}

		public static GameObject Find(string name)
		{
			return Engine.objects.Find(o => o && o.name == name);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }

		public T[] GetComponentsInChildren<T>() where T : class
		{
			List<T> found = new List<T>();
			Collect(transform, found);
			return found.ToArray();
		}

		static void Collect<T>(Transform t, List<T> found) where T : class
		{
			foreach (Component c in t.gameObject.components)
				if (c is T && c)
					found.Add(c as T);
			foreach (Transform child in t.children)
				Collect(child, found);
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		// Runs to the first yield at once, then a step each frame.
		public void StartCoroutine(IEnumerator routine)
		{
			if (routine.MoveNext())
				Engine.coroutines.Add(new KeyValuePair<MonoBehaviour, IEnumerator>(this, routine));
		}

		/// <summary>
		/// Stops this behaviour's coroutines whose iterator came from the named method, even though
		/// they were started from an IEnumerator, while Unity stops by name only coroutines started
		/// with the string overload of StartCoroutine.
		/// </summary>
		public void StopCoroutine(string methodName)
		{
			Engine.coroutines.RemoveAll(c => c.Key == this && c.Value.GetType().Name.StartsWith("<" + methodName + ">"));
		}
	}

	public class Transform : Component
	{
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.position + _parent.rotation * localPosition; }
			set { localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
		}

		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value.x, value.y, value.z); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		// Setting the parent keeps the world position and rotation, as Unity does.
		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				if (_parent != null)
					_parent.children.Remove(this);
				_parent = value;
				if (value != null)
					value.children.Add(this);
				position = p;
				localRotation = value == null ? r : Quaternion.Inverse(value.rotation) * r;
			}
		}

		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
		public Vector3 InverseTransformDirection(Vector3 direction) { return Quaternion.Inverse(rotation) * direction; }
		public void Rotate(float x, float y, float z) { localRotation = localRotation * Quaternion.Euler(x, y, z); }
	}

	public class Material
	{
		public Vector2 mainTextureOffset;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
	}

	public class Texture : Object { }

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { }
	}

	// Blank placeholders named after what was asked for.
	public static class Resources
	{
		/// <summary>
		/// Never gives null in this stub, whatever the path, while Unity gives null when no asset
		/// is found there.
		/// </summary>
		public static Object Load(string path) { return new Texture2D(1, 1) { name = path }; }
	}

	public class AudioSource : Behaviour
	{
		float _startedAt = float.NegativeInfinity;

		public float volume = 1;
		// The clip's length in seconds (the stand-in has no clips).
		public float length = 1;

		public bool isPlaying { get { return Time.realtimeSinceStartup - _startedAt < length; } }

		public void Play()
		{
			_startedAt = Time.realtimeSinceStartup;
			Debug.Log("sound: " + gameObject.name);
		}

		public void Stop() { _startedAt = float.NegativeInfinity; }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		/// <summary>
		/// Gives the camera of the first live object that has one, ignoring tags and the enabled
		/// flag, while Unity gives the first enabled camera tagged MainCamera, or null.
		/// </summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject o in Engine.objects)
					if (o && o.GetComponent<Camera>() != null)
						return o.GetComponent<Camera>();
				return null;
			}
		}

		// A screen point (pixels, y up) at z metres in front of the camera.
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float halfHeight = p.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float halfWidth = halfHeight * Screen.width / Screen.height;
			Vector3 local = new Vector3((2 * p.x / Screen.width - 1) * halfWidth, (2 * p.y / Screen.height - 1) * halfHeight, p.z);
			return transform.position + transform.rotation * local;
		}
	}

	public class GUIText : Behaviour { }

	public struct WebCamDevice { }

	// The phone's cameras: the stand-in phone has one.
	public class WebCamTexture
	{
		public static WebCamDevice[] devices { get { return new WebCamDevice[1]; } }
	}

	public enum ForceMode { Impulse }

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
	}

	public class Rigidbody : Component
	{
		bool _isKinematic;
		internal readonly HashSet<Collider> inside = new HashSet<Collider>();

		public float mass = 1;
		public Vector3 velocity;

		public bool isKinematic
		{
			get { return _isKinematic; }
			set { _isKinematic = value; if (value) velocity = Vector3.zero; }
		}

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public void AddForce(Vector3 force, ForceMode mode)
		{
			velocity += force / mass;
		}
	}

	public class Collider : Component
	{
		public bool isTrigger;
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
	}

	public class Collision
	{
		public Vector3 relativeVelocity;
	}
}
