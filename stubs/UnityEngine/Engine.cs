// Stand-in for the Unity engine's player loop, scene loading and prefab store: not Unity's code.
// What Unity's API lacks and host/ needs: the scene and prefab builders, and a call that runs one frame.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

[assembly: InternalsVisibleTo("RacingGame.Host")]
[assembly: InternalsVisibleTo("RacingGame.Tests")]

namespace UnityEngine
{
	internal static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
		internal static Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
		internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		internal static bool buildingPrefab;
		internal static bool loading;
		internal static bool quit;
		internal static string sceneName;
		internal static string levelToLoad;
		static float fixedTimeLeft;
		static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();
		static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		/// Destroys every object, kept ones too, and forgets the built prefabs, time and input.
		internal static void reset()
		{
			foreach (GameObject go in objects)
			{
				markDestroyed(go);
			}
			objects.Clear();
			behaviours.Clear();
			destroyQueue.Clear();
			prefabs.Clear();
			touching.Clear();
			quit = false;
			sceneName = levelToLoad = null;
			fixedTimeLeft = 0;
			Time.time = 0;
			Time.frameCount = 0;
			Input.acceleration = new Vector3(0, 0, 0);
			Input.endFrame();
		}

		/// Destroys the objects not kept by DontDestroyOnLoad, forgets what the GUI drew, builds the scene and awakens it.
		internal static void loadScene(string name)
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (ReferenceEquals(go.transform.parentTrans, null) && !go.keptOnLoad)
				{
					markDestroyed(go);
				}
			}
			sweep();
			touching.Clear();
			GUI.drawn.Clear();
			sceneName = name;
			int kept = objects.Count;
			loading = true;
			try
			{
				sceneBuilders[name]();
			}
			finally
			{
				loading = false;
			}
			foreach (GameObject go in objects.GetRange(kept, objects.Count - kept))
			{
				if (ReferenceEquals(go.transform.parentTrans, null))
				{
					go.awakeTree();
				}
			}
		}

		internal static GameObject loadPrefab(string path)
		{
			GameObject prefab;
			if (!prefabs.TryGetValue(path, out prefab))
			{
				Func<GameObject> builder;
				if (!prefabBuilders.TryGetValue(path, out builder))
				{
					return null;
				}
				buildingPrefab = true;
				try
				{
					prefab = builder();
				}
				finally
				{
					buildingPrefab = false;
				}
				prefabs[path] = prefab;
			}
			return prefab;
		}

		/// One frame of the given length: starts, fixed steps with collisions, Update, coroutines, OnGUI,
		/// then the end-of-frame destroys and level load.
		internal static void runFrame(float seconds)
		{
			Time.frameCount++;
			Time.deltaTime = seconds * Time.timeScale;
			runStarts();
			fixedTimeLeft += Time.deltaTime;
			// Fixed steps repeat until the banked time is spent, with no limit per frame, unlike
			// Unity, which caps the fixed steps of one frame by its maximum allowed timestep.
			while (fixedTimeLeft >= Time.fixedDeltaTime - 1e-5f)
			{
				fixedTimeLeft -= Time.fixedDeltaTime;
				callAll("FixedUpdate");
				collide();
				runStarts();
			}
			Time.time += Time.deltaTime;
			// Only Update is sent here; Unity sends LateUpdate after it, which this loop does not.
			callAll("Update");
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				foreach (Coroutine co in mb.coroutines.ToArray())
				{
					if (!mb.destroyed && mb.coroutines.Contains(co) && co.due)
					{
						co.step();
					}
				}
				mb.coroutines.RemoveAll(c => c.done);
			}
			GUI.drawn.Clear();
			// OnGUI is called once per frame here, where Unity calls it once per GUI event, so at
			// least once for layout and again for repaint.
			callAll("OnGUI");
			Input.endFrame();
			sweep();
			if (null != levelToLoad)
			{
				string level = levelToLoad;
				levelToLoad = null;
				loadScene(level);
			}
		}

		internal static void runStarts()
		{
			bool again = true;
			while (again)
			{
				again = false;
				foreach (MonoBehaviour mb in behaviours.ToArray())
				{
					if (!mb.started && mb.awoken && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
					{
						mb.started = again = true;
						call(mb, "Start");
					}
				}
			}
		}

		static void callAll(string message)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.started && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
				{
					call(mb, message);
				}
			}
		}

		/// Sends OnCollisionEnter for box colliders of different roots whose boxes have begun to overlap.
		static void collide()
		{
			List<BoxCollider> boxes = new List<BoxCollider>();
			foreach (GameObject go in objects)
			{
				BoxCollider box = go.GetComponent<BoxCollider>();
				if (!ReferenceEquals(box, null) && !go.destroyed && go.activeInHierarchy)
				{
					boxes.Add(box);
				}
			}
			HashSet<(BoxCollider, BoxCollider)> now = new HashSet<(BoxCollider, BoxCollider)>();
			for (int i = 0; i < boxes.Count; i++)
			{
				for (int j = i + 1; j < boxes.Count; j++)
				{
					BoxCollider a = boxes[i], b = boxes[j];
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if (ReferenceEquals(a.transform.root, b.transform.root) || (ReferenceEquals(ra, null) && ReferenceEquals(rb, null)) || !a.overlaps(b))
					{
						continue;
					}
					now.Add((a, b));
					// Only the start of an overlap is reported: Unity also sends OnCollisionStay
					// and OnCollisionExit and fills Collision with contact points.
					if (!touching.Contains((a, b)))
					{
						notify(ra, b);
						notify(rb, a);
					}
				}
			}
			touching = now;
		}

		static void notify(Rigidbody body, BoxCollider other)
		{
			if (!ReferenceEquals(body, null) && !body.destroyed && body.gameObject.activeInHierarchy)
			{
				Collision collision = new Collision(other.transform);
				foreach (Component c in body.gameObject.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (!ReferenceEquals(mb, null) && mb.enabled && !mb.destroyed)
					{
						MethodInfo method = message(mb.GetType(), "OnCollisionEnter");
						if (method != null)
						{
							invoke(mb, method, new object[] { collision });
						}
					}
				}
			}
		}

		/// Destroys what Destroy queued this frame.
		static void sweep()
		{
			while (destroyQueue.Count > 0)
			{
				Object obj = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				GameObject go = obj as GameObject;
				if (!ReferenceEquals(go, null))
				{
					if (!ReferenceEquals(go.transform.parentTrans, null))
					{
						go.transform.parentTrans.children.Remove(go.transform);
					}
					markDestroyed(go);
				}
				else
				{
					obj.destroyed = true;
				}
			}
			objects.RemoveAll(go => go.destroyed);
			behaviours.RemoveAll(mb => mb.destroyed);
		}

		static void markDestroyed(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components)
			{
				c.destroyed = true;
			}
			foreach (Transform child in go.transform.children)
			{
				markDestroyed(child.gameObject);
			}
		}

		internal static MethodInfo message(Type type, string name)
		{
			MethodInfo found;
			if (!messages.TryGetValue((type, name), out found))
			{
				for (Type t = type; t != null && null == found; t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name == name && m.GetParameters().Length <= 1)
						{
							found = m;
							break;
						}
					}
				}
				messages[(type, name)] = found;
			}
			return found;
		}

		internal static void call(Component c, string name)
		{
			MethodInfo method = message(c.GetType(), name);
			if (method != null && method.GetParameters().Length == 0)
			{
				invoke(c, method, null);
			}
		}

		internal static void invoke(object target, MethodInfo method, object[] args)
		{
			try
			{
				method.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				// A script's exception is rethrown to the caller with its first stack trace; Unity
				// logs it and goes on with the frame.
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}
	}
}
