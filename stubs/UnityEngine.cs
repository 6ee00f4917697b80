// Stand-in for the Unity engine (UnityEngine, .Events, .SceneManagement): GameObjects with
// components and a transform tree, scene loads that destroy what is not kept, and the plain value
// types. Nothing is rendered.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public class Object
	{
		internal static List<GameObject> live = new List<GameObject>();

		public virtual string name { get; set; }

		public static GameObject Instantiate(GameObject original, Transform parent)
		{
			// The copy's components get no Awake or OnEnable here, unlike Unity, which sends them
			// when it instantiates an active object.
			GameObject copy = original.Copy();
			copy.name = original.name + "(Clone)";
			copy.transform.parent = parent;
			return copy;
		}

		public static void DestroyImmediate(Object obj)
		{
			if (obj is GameObject gameObject)
			{
				gameObject.Destroy();
			}
			else if (obj is Component component)
			{
				component.gameObject.components.Remove(component);
			}
		}

		/// <summary>
		/// Passing a component throws here because it is cast to GameObject, whereas Unity accepts
		/// a component and keeps its GameObject.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			((GameObject)target).kept = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			return FindObjectsOfType(type).FirstOrDefault();
		}

		public static T[] FindObjectsOfType<T>()
		{
			return FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
		}

		private static IEnumerable<Component> FindObjectsOfType(Type type)
		{
			return live.Where(gameObject => gameObject.activeInHierarchy).SelectMany(gameObject => gameObject.components).Where(type.IsInstanceOfType);
		}
	}

	public class GameObject : Object
	{
		/// <summary>Components added while a scene loads; their Start runs after sceneLoaded.</summary>
		internal static List<Component> starting;
		internal List<Component> components = new List<Component>();
		internal bool kept;

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			Attach(new Transform());
			live.Add(this);
		}

		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public Transform transform => (Transform)components[0];

		public void SetActive(bool value)
		{
			// Only the flag changes, and no OnEnable or OnDisable is sent, unlike Unity.
			activeSelf = value;
		}

		public static GameObject Find(string name)
		{
			// Matches the whole name only, whereas Unity also accepts a slash-separated path.
			return live.FirstOrDefault(gameObject => gameObject.activeInHierarchy && gameObject.name == name);
		}

		/// <summary>A UI component needs a RectTransform, which takes the place of the Transform.</summary>
		public T AddComponent<T>() where T : Component, new()
		{
			if (typeof(T) == typeof(RectTransform) || typeof(UIBehaviour).IsAssignableFrom(typeof(T)) || typeof(T) == typeof(Canvas))
			{
				if (!(transform is RectTransform))
				{
					RectTransform rectTransform = new RectTransform { children = transform.children };
					rectTransform.children.ForEach(child => child.parentTransform = rectTransform);
					Transform parent = transform.parent;
					int index = parent?.children.IndexOf(transform) ?? 0;
					transform.parent = null;
					components[0] = rectTransform;
					rectTransform.gameObject = this;
					rectTransform.parent = parent;
					parent?.SetChildIndex(rectTransform, index);
				}
				if (typeof(T) == typeof(RectTransform))
				{
					return (T)(Component)transform;
				}
			}
			T component = new T();
			Attach(component);
			// Sent even when the GameObject is inactive, whereas Unity holds Awake and OnEnable
			// back until it is active.
			Send(component, "Awake");
			Send(component, "OnEnable");
			if (starting != null)
			{
				starting.Add(component);
			}
			else
			{
				// Outside a scene load Start runs at once, whereas Unity runs it before the
				// component's first Update.
				Send(component, "Start");
			}
			return component;
		}

		public T GetComponent<T>()
		{
			return GetComponents<T>().FirstOrDefault();
		}

		public T[] GetComponents<T>()
		{
			return components.OfType<T>().ToArray();
		}

		internal static void Send(Component component, string message)
		{
			component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(component, BindingFlags.DoNotWrapExceptions, null, null, null);
		}

		private void Attach(Component component)
		{
			component.gameObject = this;
			components.Add(component);
		}

		internal GameObject Copy()
		{
			GameObject copy = new GameObject(name) { activeSelf = activeSelf };
			copy.components.Clear();
			components.ForEach(component => copy.Attach(component.Clone()));
			transform.children.ForEach(child => child.gameObject.Copy().transform.parent = copy.transform);
			return copy;
		}

		internal void Destroy()
		{
			// No OnDisable or OnDestroy is sent here, unlike Unity.
			transform.children.ToList().ForEach(child => child.gameObject.Destroy());
			transform.parent = null;
			live.Remove(this);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		internal virtual Component Clone()
		{
			return (Component)MemberwiseClone();
		}
	}

	public class MonoBehaviour : Component
	{
	}

	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform>();
		internal Transform parentTransform;

		public Vector3 position;
		public Vector3 eulerAngles;
		public Vector3 localScale;
		public Vector3 localPosition;

		/// <summary>A new parent takes the transform as its last child.</summary>
		public Transform parent
		{
			get => parentTransform;
			set
			{
				// World position is not kept when reparenting, unlike Unity's parent setter.
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public int childCount => children.Count;

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public void SetSiblingIndex(int index)
		{
			parentTransform.SetChildIndex(this, index);
		}

		internal void SetChildIndex(Transform child, int index)
		{
			children.Remove(child);
			children.Insert(index, child);
		}

		internal override Component Clone()
		{
			Transform copy = (Transform)base.Clone();
			copy.children = new List<Transform>();
			copy.parentTransform = null;
			return copy;
		}
	}

	public class RectTransform : Transform
	{
		public enum Axis { Horizontal, Vertical }

		public Vector2 pivot;
		public Vector2 anchorMin;
		public Vector2 anchorMax;
		public Vector2 offsetMin;
		public Vector2 offsetMax;
		internal Vector2 size;

		/// <summary>
		/// Size comes only from SetSizeWithCurrentAnchors or a Canvas, and anchors and offsets are
		/// ignored, unlike Unity.
		/// </summary>
		public Rect rect => new Rect { width = size.x, height = size.y };

		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			if (axis == Axis.Horizontal)
			{
				this.size.x = size;
			}
			else
			{
				this.size.y = size;
			}
		}
	}

	public enum RenderMode { ScreenSpaceOverlay }

	/// <summary>Every canvas covers the 1920x1080 screen.</summary>
	public class Canvas : Component
	{
		public RenderMode renderMode;
		public int sortingOrder;

		private void Awake()
		{
			((RectTransform)transform).size = new Vector2(1920.0f, 1080.0f);
		}
	}

	public class Sprite : Object
	{
	}

	/// <summary>Hands back one asset of the type asked for: the bundles here are blank placeholders.</summary>
	public class AssetBundle : Object
	{
		public static AssetBundle LoadFromMemory(byte[] binary)
		{
			return new AssetBundle { name = "bundle of " + binary.Length + " bytes" };
		}

		public T[] LoadAllAssets<T>() where T : Object, new()
		{
			return new[] { new T { name = typeof(T).Name } };
		}
	}

	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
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
	}

	public struct Rect
	{
		public float width;
		public float height;
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public static class Mathf
	{
		public static int Max(int a, int b) => Math.Max(a, b);
		public static float Max(float a, float b) => Math.Max(a, b);
		public static int FloorToInt(float f) => (int)Math.Floor(f);
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	public class UnityEvent
	{
		private UnityAction calls;

		public void AddListener(UnityAction call)
		{
			calls += call;
		}

		public void Invoke()
		{
			calls?.Invoke();
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single }

	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

		/// <summary>
		/// Destroys every object not kept across scenes, builds the scene, raises sceneLoaded, then
		/// runs the Start of the components that the load added.
		/// </summary>
		public static void LoadScene(string sceneName)
		{
			// The load finishes within this call, whereas Unity's LoadScene completes on the next
			// frame.
			Object.live.Where(gameObject => gameObject.transform.parent == null && !gameObject.kept).ToList().ForEach(Object.DestroyImmediate);
			GameObject.starting = new List<Component>();
			RoR2.StandInGame.BuildScene(sceneName);
			sceneLoaded?.Invoke(new Scene { name = sceneName }, LoadSceneMode.Single);
			List<Component> starting = GameObject.starting;
			GameObject.starting = null;
			starting.ForEach(component => GameObject.Send(component, "Start"));
		}

		internal static void Reset()
		{
			sceneLoaded = null;
		}
	}
}
