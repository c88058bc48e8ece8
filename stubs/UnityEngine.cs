// Stand-in for the Unity engine: a plain replacement with the members the scripts call, plus
// the host's side (Host) that runs the frames and takes the user's input. Transforms ignore
// rotation and scale, and nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		/// <summary>
		/// Unity applies the rotation argument to the clone; this stub ignores it and keeps only
		/// the position.
		/// </summary>
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = Copy(original, original.name + "(Clone)");
			copy.transform.position = position;
			return copy;
		}

		static GameObject Copy(GameObject original, string name)
		{
			GameObject copy = new GameObject(name);
			copy.layer = original.layer;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localScale = original.transform.localScale;
			foreach(Component component in original.components)
			{
				Component clone = (Component)component.MemberwiseClone();
				clone.gameObject = copy;
				copy.components.Add(clone);
			}
			foreach(Transform child in original.transform.children)
			{
				Copy(child.gameObject, child.gameObject.name).transform.parent = copy.transform;
			}
			return copy;
		}

		/// <summary>
		/// Unity delays destruction until after the current Update loop and also accepts
		/// components; this stub casts to GameObject and takes the object and its children out of
		/// the scene at once, detaching it from its parent.
		/// </summary>
		public static void Destroy(Object obj)
		{
			GameObject gameObject = (GameObject)obj;
			gameObject.transform.parent = null;
			Host.Remove(gameObject);
		}

		public static T FindObjectOfType<T>() where T : Component
		{
			return Host.live.Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
		}

		internal void Call(string method, params object[] args)
		{
			MethodInfo info = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			info?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
		}
	}

	public class GameObject : Object
	{
		public string name;
		public int layer;
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			Host.live.Add(this);
		}

		/// <summary>
		/// Unity's Find also accepts slash-separated paths; this stub matches the plain name only
		/// and returns the first live object with that name.
		/// </summary>
		public static GameObject Find(string name)
		{
			return Host.live.FirstOrDefault(g => g.name == name);
		}

		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		Component AddComponent(Type type)
		{
			foreach(RequireComponent required in type.GetCustomAttributes<RequireComponent>())
			{
				if(!components.Any(required.type.IsInstanceOfType))
				{
					AddComponent(required.type);
				}
			}
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			component.Call("Awake");
			return component;
		}

		/// <summary>
		/// Unity by default logs an error when no component has the method; this stub passes over
		/// such components silently.
		/// </summary>
		public void SendMessage(string methodName, object value)
		{
			foreach(Component component in components.ToList())
			{
				component.Call(methodName, value);
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>() where T : Component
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
		internal bool started;

		public void StartCoroutine(IEnumerator routine)
		{
			Host.Resume(this, routine);
		}
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);
		public Quaternion rotation;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 world = position;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = world;
			}
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		/// <summary>
		/// Unity's Transform.Find also accepts paths through grandchildren; this stub looks only at
		/// direct children.
		/// </summary>
		public Transform Find(string name)
		{
			return children.FirstOrDefault(c => c.gameObject.name == name);
		}
	}

	public struct Vector3
	{
		public float x, y, z;
		public static readonly Vector3 zero = new Vector3(0f, 0f, 0f);

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

		public static float Distance(Vector3 a, Vector3 b)
		{
			Vector3 d = a - b;
			return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
		}

		public override string ToString()
		{
			return "(" + x + ", " + y + ", " + z + ")";
		}
	}

	public struct Quaternion
	{
		public static readonly Quaternion identity = new Quaternion();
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
	}

	public struct Color32
	{
		public byte r, g, b, a;

		public Color32(byte r, byte g, byte b, byte a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
		public static implicit operator Color32(Color c) { return new Color32(Byte(c.r), Byte(c.g), Byte(c.b), Byte(c.a)); }

		static byte Byte(float value)
		{
			return (byte)Math.Round(Math.Clamp(value, 0f, 1f) * 255f);
		}
	}

	public static class Mathf
	{
		public static float Abs(float f) { return Math.Abs(f); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public class Mesh
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];

		public void Clear()
		{
			vertices = new Vector3[0];
			triangles = new int[0];
		}
	}

	public class MeshFilter : Component
	{
		public Mesh mesh = new Mesh();
	}

	public class Shader
	{
	}

	public class Material
	{
		public Color color = new Color(1f, 1f, 1f, 1f);

		/// <summary>
		/// The shader is ignored here, unlike Unity, where the material draws with it.
		/// </summary>
		public Material(Shader shader)
		{
		}
	}

	public class MeshRenderer : Component
	{
		public Material material;
	}

	public class LineRenderer : Component
	{
		public Material material;
		public bool useWorldSpace = true;
		public float startWidth;
		Vector3[] positions = new Vector3[0];

		/// <summary>
		/// Unity sets both startWidth and endWidth; this stub stores only the start width and drops
		/// the end width.
		/// </summary>
		public void SetWidth(float start, float end)
		{
			startWidth = start;
		}

		public void SetVertexCount(int count) { positions = new Vector3[count]; }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		public Vector3 GetPosition(int index) { return positions[index]; }
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	/// <summary>Maps screen to world one to one.</summary>
	public class Camera : Behaviour
	{
		public static Camera main { get; } = new Camera();

		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
	}

	public enum KeyCode { Space }

	public static class Input
	{
		public static Vector3 mousePosition;
		internal static KeyCode? keyDown;

		public static bool GetKeyDown(KeyCode key) { return keyDown == key; }
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		internal readonly Type type;

		public RequireComponent(Type type) { this.type = type; }
	}

	/// <summary>
	/// The host's side: the live scene, the frames and the user's input. Not part of Unity.
	/// </summary>
	public static class Host
	{
		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator steps;
			public float wait;
		}

		internal static readonly List<GameObject> live = new List<GameObject>();
		static readonly List<Routine> coroutines = new List<Routine>();

		/// <summary>Empties the scene for a new one.</summary>
		public static void Reset()
		{
			live.Clear();
			coroutines.Clear();
			Input.mousePosition = Vector3.zero;
			Input.keyDown = null;
		}

		/// <summary>Takes the object and its children out of the scene, keeping it as a template for Instantiate.</summary>
		public static void Remove(GameObject gameObject)
		{
			live.Remove(gameObject);
			foreach(Transform child in gameObject.transform.children)
			{
				Remove(child.gameObject);
			}
		}

		/// <summary>Holds the key down for the next frame.</summary>
		public static void Press(KeyCode key)
		{
			Input.keyDown = key;
		}

		/// <summary>
		/// One frame: Start on enabled behaviours that have not started, Update on the enabled ones
		/// that have, then the coroutines whose wait has run out.
		/// </summary>
		public static void Frame(float deltaTime = 0.02f)
		{
			List<Routine> waiting = coroutines.ToList();
			foreach(string method in new[] {"Start", "Update"})
			{
				foreach(MonoBehaviour behaviour in live.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>().ToList()))
				{
					if(behaviour.enabled && live.Contains(behaviour.gameObject) && behaviour.started == (method == "Update"))
					{
						behaviour.started = true;
						behaviour.Call(method);
					}
				}
			}
			foreach(Routine routine in waiting)
			{
				routine.wait -= deltaTime;
				if(routine.wait <= 0f)
				{
					coroutines.Remove(routine);
					if(live.Contains(routine.owner.gameObject))
					{
						Resume(routine.owner, routine.steps);
					}
				}
			}
			Input.keyDown = null;
		}

		internal static void Resume(MonoBehaviour owner, IEnumerator steps)
		{
			if(steps.MoveNext())
			{
				coroutines.Add(new Routine { owner = owner, steps = steps, wait = (steps.Current as WaitForSeconds)?.seconds ?? 0f });
			}
		}
	}
}
