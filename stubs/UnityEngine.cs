// Stand-in for the Unity engine (UnityEngine): a whole engine is not rebuilt here. It holds only the
// members that the game's scripts call, plus Engine, the part that Unity itself runs: the live
// objects of the open scene and the frame loop that drives them. Nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		internal virtual bool Destroyed { get { return destroyed; } }

		// As in Unity, an object that has been ended compares equal to null.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.Destroyed, bNull = (object)b == null || b.Destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other) { return base.Equals(other); }

		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>
		/// The object ends at the end of the frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			((GameObject)obj).destroying = true;
		}

		public static void DontDestroyOnLoad(Object target)
		{
			((GameObject)target).kept = true;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool kept, destroying;

		public Transform transform { get; private set; }
		public bool activeSelf { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			activeSelf = true;
			transform = AddComponent<Transform>();
			Engine.Scene.Add(this);
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		Component AddComponent(Type type)
		{
			foreach(RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if(!components.Any(required.type.IsInstanceOfType))
				{
					AddComponent(required.type);
				}
			}
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			Engine.Call(c, "Awake");
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}

		/// <summary>
		/// Calls the method of that name, private ones too, on each MonoBehaviour of the object.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach(MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
			{
				Engine.Call(b, methodName, value);
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		internal override bool Destroyed { get { return gameObject.destroyed; } }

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
	}

	/// <summary>
	/// Position only: it is kept relative to the parent, so a child moves with its parent.
	/// </summary>
	public class Transform : Component
	{
		Vector3 localPosition;
		readonly List<Transform> children = new List<Transform>();

		public Vector3 localScale = new Vector3(1, 1, 1);
		public Vector3 localEulerAngles;
		public Transform parent { get; private set; }
		public int childCount { get { return children.Count; } }

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		/// <summary>
		/// The world position stays as it is.
		/// </summary>
		public void SetParent(Transform p)
		{
			Vector3 world = position;
			if(parent != null)
			{
				parent.children.Remove(this);
			}
			parent = p;
			if(p != null)
			{
				p.children.Add(this);
			}
			position = world;
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }

		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }

		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

		public static float Distance(Vector3 a, Vector3 b)
		{
			Vector3 d = a - b;
			return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
		}

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			float d = Distance(current, target);
			return d <= maxDistanceDelta ? target : current + (target - current) * (maxDistanceDelta / d);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1f)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color green { get { return new Color(0, 1, 0); } }
		public static Color yellow { get { return new Color(1, 0.92f, 0.016f); } }
		public static Color white { get { return new Color(1, 1, 1); } }

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
		}
	}

	/// <summary>
	/// A plain orthographic view: 100 pixels a unit, the camera at the centre of an 800 x 600
	/// screen, and z the depth in front of the camera.
	/// </summary>
	public class Camera : Behaviour
	{
		const float PixelsPerUnit = 100, CentreX = 400, CentreY = 300;

		public static Camera main { get { return Engine.Scene.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); } }

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 d = position - transform.position;
			return new Vector3(d.x * PixelsPerUnit + CentreX, d.y * PixelsPerUnit + CentreY, d.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return transform.position + new Vector3((position.x - CentreX) / PixelsPerUnit, (position.y - CentreY) / PixelsPerUnit, position.z);
		}
	}

	public static class Input
	{
		/// <summary>
		/// Set by the host as the user's mouse moves.
		/// </summary>
		public static Vector3 mousePosition;
	}

	public static class Time
	{
		public static float deltaTime;
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
	}

	public class Material
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

		public void SetBool(string name, bool value)
		{
			bools[name] = value;
		}

		public bool GetBool(string name)
		{
			return bools.TryGetValue(name, out bool value) && value;
		}
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = clip != null;
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1;
	}

	public class Rigidbody2D : Component
	{
		public bool isKinematic;
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type type;

		public RequireComponent(Type requiredComponent)
		{
			type = requiredComponent;
		}
	}

	public class ExecuteInEditMode : Attribute
	{
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color)
		{
			Console.WriteLine("DrawLine " + start + " -> " + end + " " + color);
		}
	}

	public static class Application
	{
		public static string loadedLevelName { get; private set; }

		/// <summary>
		/// No scene file is loaded: every object not kept by DontDestroyOnLoad ends, and the host
		/// builds the new scene.
		/// </summary>
		public static void LoadLevel(string name)
		{
			loadedLevelName = name;
			Debug.Log("Level loaded: " + name);
			foreach(GameObject o in Engine.Scene.Where(o => !o.kept).ToList())
			{
				Engine.End(o);
			}
		}

		public static void Quit()
		{
			Debug.Log("The game quits");
		}
	}

	/// <summary>
	/// The stand-in's own, not Unity's API: the live objects of the open scene and the frame loop.
	/// </summary>
	public static class Engine
	{
		public const float Step = 0.02f;
		public static readonly List<GameObject> Scene = new List<GameObject>();

		/// <summary>
		/// Advances the game by seconds of game time, in frames of Step seconds.
		/// </summary>
		public static void Run(float seconds)
		{
			for(int n = (int)Math.Round(seconds / Step); n > 0; n--)
			{
				Time.deltaTime = Step;
				List<MonoBehaviour> live = Scene.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
				foreach(MonoBehaviour b in live.Where(b => !b.started))
				{
					b.started = true;
					Call(b, "Start");
				}
				foreach(MonoBehaviour b in live)
				{
					Call(b, "FixedUpdate");
				}
				foreach(MonoBehaviour b in live)
				{
					Call(b, "Update");
				}
				DG.Tweening.DOTween.Update(Step);
				foreach(GameObject o in Scene.Where(o => o.destroying).ToList())
				{
					End(o);
				}
			}
		}

		/// <summary>
		/// Ends every object and tween, kept ones too, for a new scene.
		/// </summary>
		public static void Reset()
		{
			foreach(GameObject o in Scene.ToList())
			{
				End(o);
			}
			DG.Tweening.DOTween.tweens.Clear();
		}

		internal static void End(GameObject o)
		{
			o.destroyed = true;
			Scene.Remove(o);
		}

		internal static void Call(Component c, string methodName, object value = null)
		{
			MethodInfo m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if(m != null && !c.Destroyed)
			{
				m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
			}
		}
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixer
	{
	}
}
