// Stand-in for the Unity engine's Object, GameObject, Component, Behaviour and MonoBehaviour: not Unity's code.
// Objects live in the engine's scene (Engine.cs); a destroyed object compares equal to null, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName = "";

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
			if (aNull || bNull)
			{
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return ReferenceEquals(this, other) || (other == null && destroyed);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// Destroyed at the end of the frame, with its children.
		public static void Destroy(Object obj)
		{
			if (!ReferenceEquals(obj, null))
			{
				Engine.destroyQueue.Add(obj);
			}
		}

		/// The root of the object's hierarchy outlives level loads.
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (!ReferenceEquals(go, null))
			{
				// Unity applies DontDestroyOnLoad only to a root object and warns otherwise; here
				// a child's root is kept instead.
				go.transform.root.gameObject.keptOnLoad = true;
			}
		}

		/// Clones the original's GameObject with its whole hierarchy into the scene and awakens the clones.
		public static T Instantiate<T>(T original) where T : Object
		{
			GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = cloneObject(source, null, map);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				Component from = pair.Key as Component;
				if (!ReferenceEquals(from, null) && !(from is Transform))
				{
					copyFields(from, (Component)pair.Value, map);
				}
			}
			if (copy.activeInHierarchy)
			{
				copy.awakeTree();
			}
			return (T)map[original];
		}

		static GameObject cloneObject(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name, true);
			copy.activeSelf = source.activeSelf;
			map[source] = copy;
			map[source.transform] = copy.transform;
			Transform t = copy.transform;
			t.parentTrans = parent;
			if (!ReferenceEquals(parent, null))
			{
				parent.children.Add(t);
			}
			t.localPosition = source.transform.localPosition;
			t.localRotation = source.transform.localRotation;
			t.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (!(c is Transform))
				{
					Component made = (Component)Activator.CreateInstance(c.GetType());
					copy.attach(made);
					map[c] = made;
				}
			}
			foreach (Transform child in source.transform.children)
			{
				cloneObject(child.gameObject, t, map);
			}
			return copy;
		}

		/// A script's public fields are copied; an engine component's whole state. References into the
		/// cloned hierarchy point at the clones.
		static void copyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			bool script = from is MonoBehaviour;
			for (Type type = from.GetType(); type != typeof(Component); type = type.BaseType)
			{
				// Unity copies serialized fields, so private ones marked SerializeField as well,
				// and skips public fields of types it cannot serialize; here a script's public
				// fields are copied whatever their type.
				BindingFlags flags = BindingFlags.Instance | BindingFlags.DeclaredOnly | BindingFlags.Public | (script ? 0 : BindingFlags.NonPublic);
				foreach (FieldInfo field in type.GetFields(flags))
				{
					field.SetValue(to, remap(field.GetValue(from), map));
				}
			}
			Renderer renderer = to as Renderer;
			if (!ReferenceEquals(renderer, null))
			{
				renderer.cloneMaterials();
			}
		}

		static object remap(object value, Dictionary<Object, Object> map)
		{
			Object obj = value as Object;
			if (!ReferenceEquals(obj, null))
			{
				Object mapped;
				return map.TryGetValue(obj, out mapped) ? mapped : obj;
			}
			Array array = value as Array;
			if (array != null && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
				{
					copy.SetValue(remap(copy.GetValue(i), map), i);
				}
				return copy;
			}
			// Arrays of non-Object elements and lists come back as the same instance, so clone and
			// original share them, where Unity gives the clone its own copy.
			return value;
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool inScene;
		internal bool keptOnLoad;
		public readonly Transform transform;

		public GameObject(string name) : this(name, !Engine.buildingPrefab)
		{
		}

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			this.inScene = inScene;
			activeSelf = true;
			transform = new Transform();
			attach(transform);
			if (inScene)
			{
				Engine.objects.Add(this);
			}
		}

		internal void attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (inScene && !ReferenceEquals(mb, null))
			{
				Engine.behaviours.Add(mb);
			}
		}

		public bool activeSelf { get; internal set; }

		public bool activeInHierarchy
		{
			get
			{
				return activeSelf && (ReferenceEquals(transform.parentTrans, null) || transform.parentTrans.gameObject.activeInHierarchy);
			}
		}

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			activeSelf = value;
			if (!was && activeInHierarchy)
			{
				awakeTree();
			}
			else if (was && !activeInHierarchy)
			{
				foreach (MonoBehaviour mb in GetComponentsInChildren<MonoBehaviour>())
				{
					mb.coroutines.Clear();
				}
			}
		}

		/// Awake, once, for each component of this active object and its active children.
		internal void awakeTree()
		{
			if (!inScene || Engine.loading || !activeInHierarchy)
			{
				return;
			}
			foreach (Component c in components.ToArray())
			{
				c.awake();
			}
			foreach (Transform child in transform.children.ToArray())
			{
				child.gameObject.awakeTree();
			}
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			attach(c);
			if (inScene && !Engine.loading && activeInHierarchy)
			{
				c.awake();
			}
			return c;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components)
			{
				T found = c as T;
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		/// <summary>
		/// Inactive children are searched too; Unity's GetComponentsInChildren skips them unless
		/// asked to include them.
		/// </summary>
		internal List<T> GetComponentsInChildren<T>() where T : class
		{
			List<T> found = new List<T>();
			foreach (Component c in components)
			{
				if (c is T)
				{
					found.Add(c as T);
				}
			}
			foreach (Transform child in transform.children)
			{
				found.AddRange(child.gameObject.GetComponentsInChildren<T>());
			}
			return found;
		}

		/// Calls the method on each component of this object that has it.
		public void SendMessage(string methodName, object value = null)
		{
			// An object with no receiver passes silently, while Unity's default SendMessage option
			// logs an error.
			foreach (Component c in components.ToArray())
			{
				MethodInfo method = Engine.message(c.GetType(), methodName);
				if (method != null)
				{
					Engine.invoke(c, method, method.GetParameters().Length == 1 ? new object[] { value } : null);
				}
			}
		}

		/// Finds an active object by its path from the scene's root, such as "/PopupUI/Camera/Anchor".
		public static GameObject Find(string path)
		{
			// A name without a slash matches only a root here; Unity's Find then looks for that
			// name at any depth.
			string[] parts = path.TrimStart('/').Split(new char[] { '/' }, 2);
			foreach (GameObject go in Engine.objects)
			{
				if (!go.destroyed && ReferenceEquals(go.transform.parentTrans, null) && go.name == parts[0] && go.activeInHierarchy)
				{
					Transform found = parts.Length > 1 ? go.transform.Find(parts[1]) : go.transform;
					if (!ReferenceEquals(found, null) && found.gameObject.activeInHierarchy)
					{
						return found.gameObject;
					}
				}
			}
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T>() where T : class
		{
			return gameObject.GetComponent<T>();
		}

		internal virtual void awake()
		{
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;
		internal List<Coroutine> coroutines = new List<Coroutine>();

		internal override void awake()
		{
			if (!awoken)
			{
				awoken = true;
				Engine.call(this, "Awake");
			}
		}

		/// Runs to its first yield now; `yield return null` then waits a frame, a WaitForSeconds that much game time.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine co = new Coroutine(routine);
			coroutines.Add(co);
			co.step();
			return co;
		}
	}

	public sealed class Coroutine
	{
		readonly IEnumerator routine;
		float resumeAt;
		int resumeFrame;
		internal bool done;

		internal Coroutine(IEnumerator routine)
		{
			this.routine = routine;
		}

		internal bool due { get { return Time.frameCount >= resumeFrame && Time.time >= resumeAt; } }

		internal void step()
		{
			if (!routine.MoveNext())
			{
				done = true;
				return;
			}
			// Any yield other than WaitForSeconds waits one frame, so a yielded nested coroutine
			// is not waited for to its end as in Unity.
			WaitForSeconds wait = routine.Current as WaitForSeconds;
			resumeAt = null == wait ? 0 : Time.time + wait.seconds;
			resumeFrame = Time.frameCount + 1;
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}
}
