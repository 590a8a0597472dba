// Stand-in for the Unity engine (UnityEngine), not the engine: a scene of GameObjects with Unity's life cycle, the
// player loop Application.RunFrame(), Instantiate, Debug.Log and one ground plane at y = 0 for Physics.
namespace UnityEngine
{
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

public class Object
{
	internal bool destroyed;

	public string name;

	// As in Unity, a destroyed object equals null.
	public static bool operator ==(Object a, Object b) => a?.destroyed ?? true ? b?.destroyed ?? true : ReferenceEquals(a, b);

	public static bool operator !=(Object a, Object b) => !(a == b);

	public static GameObject Instantiate(GameObject original, Transform parent = null) =>
		Instantiate(original, original.transform.position, original.transform.rotation, parent);

	// Copies public and [SerializeField] fields; references into the original point at the copies.
	public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent = null)
	{
		Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
		GameObject copy = Copy(original, copies);
		foreach (KeyValuePair<Object, Object> pair in copies)
		{
			foreach (FieldInfo field in pair.Key.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
				{
					object value = field.GetValue(pair.Key);
					field.SetValue(pair.Value, value is Object o && copies.ContainsKey(o) ? copies[o] : value);
				}
			}
		}
		copy.transform.position = position;
		copy.transform.rotation = rotation;
		copy.transform.SetParent(parent);
		copy.Wake();
		return copy;
	}

	private static GameObject Copy(GameObject original, Dictionary<Object, Object> copies)
	{
		GameObject copy = new GameObject(original.name) { activeSelf = original.activeSelf };
		copies[original] = copy;
		copies[original.transform] = copy.transform;
		foreach (Component component in original.components.Skip(1))
			copies[component] = copy.Add((Component)Activator.CreateInstance(component.GetType()));
		foreach (Transform child in original.transform.children)
			Copy(child.gameObject, copies).transform.SetParent(copy.transform);
		return copy;
	}

	/// <summary>
	/// Takes effect at once and calls OnDisable but never OnDestroy; Unity defers destruction to
	/// the end of the frame and calls OnDestroy.
	/// </summary>
	public static void Destroy(GameObject gameObject)
	{
		gameObject.Disable();
		foreach (GameObject destroyed in gameObject.Tree().ToList())
		{
			destroyed.destroyed = true;
			destroyed.components.ForEach(component => component.destroyed = true);
			GameObject.all.Remove(destroyed);
		}
		gameObject.transform.SetParent(null);
	}

	/// <summary>
	/// Does nothing, as no scene is ever loaded; Unity moves the object to a scene that survives
	/// loads.
	/// </summary>
	public static void DontDestroyOnLoad(Object target)
	{
	}

	public static T[] FindObjectsOfType<T>(bool includeInactive = false) =>
		GameObject.all.Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
}

public class GameObject : Object
{
	internal static readonly List<GameObject> all = new List<GameObject>();

	internal readonly List<Component> components = new List<Component>();

	public GameObject(string name)
	{
		this.name = name;
		// Every object gets a RectTransform here; Unity gives an ordinary GameObject a plain
		// Transform.
		transform = Add(new RectTransform());
		all.Add(this);
	}

	public Transform transform { get; }

	public bool activeSelf { get; internal set; } = true;

	public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

	public T AddComponent<T>() where T : Component, new()
	{
		T component = Add(new T());
		if (activeInHierarchy && component is MonoBehaviour behaviour)
			behaviour.Wake();
		return component;
	}

	internal T Add<T>(T component) where T : Component
	{
		component.gameObject = this;
		components.Add(component);
		return component;
	}

	public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

	public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

	public T[] GetComponentsInChildren<T>() => Tree().SelectMany(g => g.components.OfType<T>()).ToArray();

	public void SetActive(bool value)
	{
		if (value != activeSelf)
		{
			Disable();
			activeSelf = value;
			Wake();
		}
	}

	internal IEnumerable<GameObject> Tree() => transform.children.SelectMany(child => child.gameObject.Tree()).Prepend(this);

	private List<MonoBehaviour> Behaviours() => Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

	internal void Wake() => Behaviours().ForEach(behaviour => behaviour.Wake());

	internal void Disable() => Behaviours().Where(behaviour => behaviour.enabled).ToList().ForEach(behaviour => behaviour.Call("OnDisable"));
}

public class Component : Object
{
	public GameObject gameObject { get; internal set; }

	public Transform transform => gameObject.transform;

	public T GetComponent<T>() => gameObject.GetComponent<T>();

	public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

	public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
}

public class Behaviour : Component
{
	public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
	internal bool awoken, started;

	internal void Wake()
	{
		if (!awoken)
		{
			awoken = true;
			Call("Awake");
		}
		if (enabled)
			Call("OnEnable");
	}

	internal void Call(string method) =>
		GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
}

public class Transform : Component
{
	internal readonly List<Transform> children = new List<Transform>();

	public Vector3 position;

	public Quaternion rotation = new Quaternion(0, 0, 0, 1);

	public Vector3 localScale = new Vector3(1, 1, 1);

	public Transform parent { get; private set; }

	public int childCount => children.Count;

	public Transform GetChild(int index) => children[index];

	/// <summary>
	/// Position is stored per transform and never follows the parent; in Unity a child moves with
	/// its parent.
	/// </summary>
	public void SetParent(Transform parent)
	{
		this.parent?.children.Remove(this);
		this.parent = parent;
		parent?.children.Add(this);
	}
}

public class RectTransform : Transform
{
	public Vector2 sizeDelta;
}

public class AudioListener : Behaviour
{
}

public class CharacterController : Component
{
}

public record struct Vector2(float x, float y);

public record struct Vector3(float x, float y, float z)
{
	public static Vector3 operator *(Vector3 v, float factor) => new Vector3(v.x * factor, v.y * factor, v.z * factor);
}

public record struct Quaternion(float x, float y, float z, float w);

public record struct Color(float r, float g, float b, float a)
{
	public static Color red => new Color(1, 0, 0, 1);

	public static Color green => new Color(0, 1, 0, 1);

	public static Color white => new Color(1, 1, 1, 1);
}

public record struct LayerMask(int value);

public enum QueryTriggerInteraction
{
	Ignore,
}

public static class Physics
{
	/// <summary>
	/// Any nonzero mask hits the plane; Unity tests the mask's bits against the layers of colliders
	/// in the scene.
	/// </summary>
	public static bool CheckSphere(Vector3 position, float radius, LayerMask layerMask, QueryTriggerInteraction queryTriggerInteraction) =>
		layerMask.value != 0 && position.y - radius <= 0;
}

public static class Mathf
{
	public static float Sqrt(float f) => (float)Math.Sqrt(f);
}

public static class Time
{
	/// <summary>
	/// Fixed here; Unity reports the last frame's real duration.
	/// </summary>
	public static float deltaTime => 0.02f;
}

public enum LogType
{
	Error,
	Log,
	Exception,
}

public static class Debug
{
	public static void Log(object message) => Application.Log(message, LogType.Log);

	public static void LogError(object message) => Application.Log(message, LogType.Error);
}

public static class Application
{
	public delegate void LogCallback(string condition, string stackTrace, LogType type);

	public static event LogCallback logMessageReceived;

	internal static void Log(object message, LogType type)
	{
		Console.WriteLine(message);
		logMessageReceived?.Invoke(message.ToString(), "", type);
	}

	// The player loop's one frame: Start once, then Update, on each enabled behaviour active in the scene.
	public static void RunFrame()
	{
		foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>())
		{
			if (behaviour.enabled && !behaviour.destroyed)
			{
				if (!behaviour.started)
				{
					behaviour.started = true;
					behaviour.Call("Start");
				}
				behaviour.Call("Update");
			}
		}
	}
}

public class SerializeField : Attribute
{
}

public class TooltipAttribute : Attribute
{
	public TooltipAttribute(string tooltip)
	{
	}
}
}

namespace UnityEngine.Events
{
public delegate void UnityAction();

public class UnityEvent
{
	private UnityAction calls;

	public void AddListener(UnityAction call) => calls += call;

	public void RemoveListener(UnityAction call) => calls -= call;

	public void Invoke() => calls?.Invoke();
}
}
