// Stand-in of Unity's engine core (object registry, messages, frames, coroutines, cloning, scene loading) for running the game here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine.Internal
{
	// The hooks the Player and the tests drive the stand-in with; the game does not see this namespace.
	public static class Engine
	{
		private class Routine
		{
			public MonoBehaviour owner;
			public Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public int waitFrame;
			public float waitUntil;
			public AsyncOperation waitOp;
			public bool finished;
		}

		private static int lastId;
		internal static readonly List<Object> objects = new List<Object>();
		private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		private static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
		private static readonly List<Routine> routines = new List<Routine>();
		private static readonly List<Object> destroyQueue = new List<Object>();
		private static readonly List<AsyncOperation> sceneLoads = new List<AsyncOperation>();
		private static readonly Dictionary<string, MethodInfo> messageCache = new Dictionary<string, MethodInfo>();
		private static bool loading;

		// Seconds of game time since the start (the sum of the frames' deltaTime).
		public static float Time { get; private set; }

		public static int FrameCount { get; private set; }

		// Set by Application.Quit; the Player's loop ends on it.
		public static bool QuitRequested { get; set; }

		// Creates the objects of the named scene; set by the Player.
		public static Action<string> SceneLoader;

		public static string CurrentScene { get; private set; }

		// Exceptions thrown by messages, coroutines and the Player's commands (logged, as Unity does, and kept here for tests).
		public static readonly List<Exception> Exceptions = new List<Exception>();

		internal static int NextId()
		{
			return ++lastId;
		}

		internal static void Register(Object o)
		{
			objects.Add(o);
		}

		// Every live object in creation order, inactive ones and templates included.
		public static Object[] LiveObjects()
		{
			return objects.Where(o => !o.destroyed).ToArray();
		}

		// Root objects of the scene (templates left out) in hierarchy order.
		public static GameObject[] SceneRoots()
		{
			return objects.OfType<GameObject>().Where(g => !g.destroyed && g.transform.parentT == null && !g.templateRoot).ToArray();
		}

		// Whether the object belongs to a prefab template's tree.
		public static bool IsTemplate(GameObject go)
		{
			return go.IsTemplate;
		}

		// Makes a GameObject a prefab template: never active in the hierarchy (no messages, not found by
		// FindObjectsOfType or GameObject.Find), but Instantiate makes scene objects of it. Call it right after
		// creating the root, before adding components, so no Awake runs on the template.
		public static void MakeTemplate(GameObject root)
		{
			bool before = root.activeInHierarchy;
			Transform t = root.transform;
			if (t.parentT != null)
				t.parentT.children.Remove(t);
			t.parentT = null;
			root.templateRoot = true;
			HierarchyChanged(root, before);
		}

		// Registers a listener as the inspector would (a persistent call): RemoveAllListeners keeps it, and
		// Instantiate copies it, pointing at the clone when it is a method of a component inside the cloned
		// tree (use a method group such as component.Method, not a lambda, for that).
		public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call)
		{
			unityEvent.persistent.Add(call);
		}

		public static void AddPersistentListener<T0>(UnityEvent<T0> unityEvent, UnityAction<T0> call)
		{
			unityEvent.persistent.Add(call);
		}

		public static void AddPersistentListener<T0, T1>(UnityEvent<T0, T1> unityEvent, UnityAction<T0, T1> call)
		{
			unityEvent.persistent.Add(call);
		}

		public static void SetTouches(params Touch[] touches)
		{
			Input.touchList = touches ?? new Touch[0];
		}

		// Mouse position and whether button 0 is held; Down and Up follow in the next frame.
		public static void SetMouse(Vector3 position, bool button0Held)
		{
			Input.mouse = position;
			Input.heldNext = button0Held;
		}

		// Destroys every object (templates too) without messages and clears all queues, time and input.
		public static void Reset()
		{
			foreach (Object o in objects)
				o.destroyed = true;
			objects.Clear();
			behaviours.Clear();
			pendingStart.Clear();
			routines.Clear();
			destroyQueue.Clear();
			sceneLoads.Clear();
			Exceptions.Clear();
			loading = false;
			Time = 0;
			FrameCount = 0;
			UnityEngine.Time.deltaTime = 0;
			QuitRequested = false;
			CurrentScene = null;
			Input.Clear();
			Resources.ClearCache();
			PlayerPrefs.Forget();
			EventSystems.EventSystem.current = null;
			Purchasing.IAPButton.IAPButtonStoreManager.Instance.Reset();
		}

		// One frame: pending Starts in creation order, Updates, coroutines, then the destroys and scene loads of the frame.
		public static void Frame(float deltaTime)
		{
			UnityEngine.Time.deltaTime = deltaTime;
			Time += deltaTime;
			FrameCount++;
			Input.BeginFrame();
			foreach (AsyncOperation op in sceneLoads)
				op.progressValue = Math.Min(0.9f, op.progressValue + 0.3f);

			RunStarts();
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.started && !mb.destroyed && mb.enabled && mb.go.activeInHierarchy)
					Send(mb, "Update");
			StepRoutines();
			DestroyQueued();

			foreach (AsyncOperation op in sceneLoads.ToArray())
			{
				if (op.progressValue >= 0.9f && op.allowSceneActivation)
				{
					sceneLoads.Remove(op);
					LoadScene(op.sceneName);
					op.progressValue = 1;
					op.done = true;
				}
			}
		}

		// Sends a message (e.g. OnApplicationPause) to every active and enabled behaviour that has it.
		public static void SendMessageToAll(string message, params object[] args)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.destroyed && mb.isActiveAndEnabled)
					Send(mb, message, args);
		}

		// Loads a scene at once: the current scene's objects are destroyed, SceneLoader creates the new ones,
		// then Awake and OnEnable run for every active new object in creation order.
		public static void LoadScene(string sceneName)
		{
			foreach (GameObject root in SceneRoots())
				DestroyNow(root);
			Compact();
			CurrentScene = sceneName;
			loading = true;
			try
			{
				if (SceneLoader != null)
					SceneLoader(sceneName);
			}
			finally
			{
				loading = false;
			}
			foreach (GameObject root in SceneRoots())
				if (root.activeInHierarchy)
					Walk(root, true);
		}

		internal static AsyncOperation QueueSceneLoad(string sceneName)
		{
			AsyncOperation op = new AsyncOperation();
			op.sceneName = sceneName;
			sceneLoads.Add(op);
			return op;
		}

		// Calls a message method by name (private or public, through base classes) with matching arguments;
		// an exception is logged and kept, as Unity does. Returns what the method returned.
		public static object Send(MonoBehaviour target, string message, params object[] args)
		{
			if (args == null)
				args = new object[0];
			MethodInfo method = FindMessage(target.GetType(), message, args.Length);
			if (method == null)
				return null;
			try
			{
				return method.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException);
				return null;
			}
		}

		public static void LogException(Exception e)
		{
			Exceptions.Add(e);
			Console.WriteLine("[Exception] " + e);
		}

		private static MethodInfo FindMessage(Type type, string message, int argCount)
		{
			string key = type.FullName + ":" + message + ":" + argCount;
			MethodInfo found;
			if (messageCache.TryGetValue(key, out found))
				return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == message && m.GetParameters().Length == argCount && !m.IsGenericMethodDefinition)
					{
						found = m;
						break;
					}
				}
			}
			messageCache[key] = found;
			return found;
		}

		internal static bool IsActiveSceneObject(Object o)
		{
			if (o.destroyed)
				return false;
			GameObject go = o as GameObject;
			if (go != null)
				return go.activeInHierarchy;
			Component c = o as Component;
			if (c == null || c.go == null || !c.go.activeInHierarchy)
				return false;
			Behaviour b = c as Behaviour;
			return b == null || b.enabled;
		}

		// ---- components and activation ----

		internal static void Attach(GameObject go, Component c)
		{
			c.go = go;
			go.components.Add(c);
			objects.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
				behaviours.Add(mb);
		}

		private static bool NeedsRectTransform(Type type)
		{
			return typeof(UI.Graphic).IsAssignableFrom(type) || typeof(UI.Selectable).IsAssignableFrom(type)
				|| typeof(UI.ScrollRect).IsAssignableFrom(type) || typeof(UI.CanvasScaler).IsAssignableFrom(type)
				|| typeof(Canvas).IsAssignableFrom(type);
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (type == typeof(Transform))
				return go.transform;
			if (type == typeof(RectTransform) || NeedsRectTransform(type))
			{
				if (!(go.transform is RectTransform))
					UseRectTransform(go);
				if (type == typeof(RectTransform))
					return go.transform;
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(go, c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && !loading && go.activeInHierarchy)
				Activate(mb);
			return c;
		}

		// Replaces a GameObject's Transform by a RectTransform in the same place of the hierarchy.
		private static void UseRectTransform(GameObject go)
		{
			Transform old = go.transform;
			RectTransform rt = new RectTransform();
			rt.go = go;
			rt.localPosition = old.localPosition;
			rt.localScale = old.localScale;
			rt.parentT = old.parentT;
			if (old.parentT != null)
				old.parentT.children[old.parentT.children.IndexOf(old)] = rt;
			rt.children = old.children;
			foreach (Transform child in rt.children)
				child.parentT = rt;
			go.components[0] = rt;
			objects.Add(rt);
			old.destroyed = true;
		}

		internal static void Reparent(Transform t, Transform parent, bool worldPositionStays)
		{
			for (Transform p = parent; p != null; p = p.parentT)
				if (p == t)
					throw new InvalidOperationException("A transform cannot become a child of itself or of its children.");
			GameObject go = t.gameObject;
			bool before = go.activeInHierarchy;
			Vector3 world = t.position;
			if (t.parentT != null)
				t.parentT.children.Remove(t);
			t.parentT = parent;
			if (parent != null)
				parent.children.Add(t);
			if (worldPositionStays)
				t.position = world;
			if (parent != null)
				go.templateRoot = false;
			HierarchyChanged(go, before);
		}

		internal static void HierarchyChanged(GameObject go, bool before)
		{
			if (!loading && go.activeInHierarchy != before)
				Walk(go, !before);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || loading || mb.go == null || !mb.go.activeInHierarchy)
				return;
			if (mb.enabled)
				Activate(mb);
			else
				Deactivate(mb);
		}

		// Sends the activation (Awake, OnEnable) or deactivation (OnDisable) messages through a tree whose
		// state in the hierarchy just changed; children inactive by themselves are left alone.
		private static void Walk(GameObject go, bool activate)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed)
					continue;
				if (activate)
				{
					Activate(mb);
				}
				else
				{
					Deactivate(mb);
					StopRoutines(mb);
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.self && !child.destroyed)
					Walk(child.gameObject, activate);
		}

		private static void Activate(MonoBehaviour mb)
		{
			if (!mb.awoken && mb.go.activeInHierarchy)
			{
				mb.awoken = true;
				Send(mb, "Awake");
			}
			if (mb.enabled && !mb.enableSent && !mb.destroyed && mb.go.activeInHierarchy)
			{
				mb.enableSent = true;
				Send(mb, "OnEnable");
				if (!mb.started && !pendingStart.Contains(mb))
					pendingStart.Add(mb);
			}
		}

		private static void Deactivate(MonoBehaviour mb)
		{
			if (mb.enableSent)
			{
				mb.enableSent = false;
				Send(mb, "OnDisable");
			}
		}

		private static void RunStarts()
		{
			for (int round = 0; round < 100 && pendingStart.Count > 0; round++)
			{
				List<MonoBehaviour> batch = pendingStart.OrderBy(m => m.id).ToList();
				pendingStart.Clear();
				foreach (MonoBehaviour mb in batch)
				{
					if (mb.started || mb.destroyed || !mb.enabled || !mb.go.activeInHierarchy)
						continue;
					mb.started = true;
					IEnumerator routine = Send(mb, "Start") as IEnumerator;
					if (routine != null)
						StartRoutine(mb, routine);
				}
			}
		}

		// ---- coroutines ----

		internal static void StartRoutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (owner.go == null || !owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return;
			}
			Routine r = new Routine();
			r.owner = owner;
			r.stack.Push(routine);
			Advance(r);
			if (!r.finished)
				routines.Add(r);
		}

		// Runs the routine to its next yield and notes what it waits for.
		private static void Advance(Routine r)
		{
			while (true)
			{
				IEnumerator top = r.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					LogException(e);
					r.finished = true;
					return;
				}
				if (!more)
				{
					r.stack.Pop();
					if (r.stack.Count == 0)
					{
						r.finished = true;
						return;
					}
					continue;
				}
				object yielded = top.Current;
				IEnumerator nested = yielded as IEnumerator;
				if (nested != null)
				{
					r.stack.Push(nested);
					continue;
				}
				r.waitOp = yielded as AsyncOperation;
				WaitForSeconds wait = yielded as WaitForSeconds;
				r.waitUntil = wait != null ? Time + wait.seconds : 0;
				r.waitFrame = FrameCount + 1;
				return;
			}
		}

		private static void StepRoutines()
		{
			foreach (Routine r in routines.ToArray())
			{
				if (r.finished)
					continue;
				if (r.owner.destroyed || !r.owner.go.activeInHierarchy)
				{
					r.finished = true;
					continue;
				}
				if (FrameCount < r.waitFrame || Time < r.waitUntil || (r.waitOp != null && !r.waitOp.isDone))
					continue;
				Advance(r);
			}
			routines.RemoveAll(r => r.finished);
		}

		private static void StopRoutines(MonoBehaviour owner)
		{
			foreach (Routine r in routines)
				if (r.owner == (object)owner)
					r.finished = true;
		}

		// ---- destroying ----

		internal static void QueueDestroy(Object o)
		{
			if (o == null || destroyQueue.Contains(o))
				return;
			destroyQueue.Add(o);
		}

		private static void DestroyQueued()
		{
			while (destroyQueue.Count > 0)
			{
				Object[] batch = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in batch)
					DestroyNow(o);
			}
			Compact();
		}

		private static void DestroyNow(Object o)
		{
			if (o.destroyed)
				return;
			GameObject go = o as GameObject;
			if (go != null)
			{
				if (!loading && go.activeInHierarchy)
					Walk(go, false);
				Transform t = go.transform;
				if (t.parentT != null)
					t.parentT.children.Remove(t);
				t.parentT = null;
				MarkDestroyed(go);
				return;
			}
			if (o is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
				return;
			}
			Component c = o as Component;
			if (c != null)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
				{
					Deactivate(mb);
					StopRoutines(mb);
				}
				if (c.go != null)
					c.go.components.Remove(c);
			}
			o.destroyed = true;
		}

		private static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components)
				c.destroyed = true;
			foreach (Transform child in go.transform.children)
				MarkDestroyed(child.gameObject);
		}

		private static void Compact()
		{
			objects.RemoveAll(o => o.destroyed);
			behaviours.RemoveAll(o => o.destroyed);
			pendingStart.RemoveAll(o => o.destroyed);
			foreach (Routine r in routines)
				if (r.owner.destroyed)
					r.finished = true;
			routines.RemoveAll(r => r.finished);
		}

		// ---- Instantiate ----

		// Clones the whole tree of a GameObject (or of a component's GameObject): new components with the
		// serialized fields copied, references into the source tree pointing at the clones.
		internal static T Clone<T>(T original) where T : Object
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject sourceRoot = original as GameObject;
			Component sourceComponent = original as Component;
			if (sourceRoot == null && sourceComponent != null)
				sourceRoot = sourceComponent.go;
			if (sourceRoot == null)
				throw new NotSupportedException("Only GameObjects and components are instantiated here: " + original.name);

			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(sourceRoot, null, map);
			root.name = sourceRoot.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map.ToArray())
				if (pair.Key is Component)
					CopyFields(pair.Key, pair.Value, map, 0);
			if (!loading && root.activeInHierarchy)
				Walk(root, true);
			return (T)map[original];
		}

		private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name, source.transform is RectTransform);
			go.self = source.self;
			go.tag = source.tag;
			map[source] = go;
			map[source.transform] = go.transform;
			if (parent != null)
			{
				go.transform.parentT = parent;
				parent.children.Add(go.transform);
			}
			for (int i = 1; i < source.components.Count; i++)
			{
				Component c = (Component)Activator.CreateInstance(source.components[i].GetType(), true);
				Attach(go, c);
				map[source.components[i]] = c;
			}
			foreach (Transform child in source.transform.children)
				CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		// The stand-in's own types copy all their fields but the [NonSerialized] ones; the game's types copy
		// their public and [SerializeField] fields, as Unity serializes them.
		private static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth)
		{
			for (Type t = source.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				bool ownType = t.Assembly == typeof(Engine).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || !Copyable(f.FieldType))
						continue;
					if (!ownType && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))))
						continue;
					f.SetValue(target, CopyValue(f.GetValue(source), map, depth));
				}
			}
		}

		private static bool Copyable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType)
				return true;
			if (typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t))
				return true;
			if (t.IsArray)
				return t.GetArrayRank() == 1 && Copyable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return Copyable(t.GetGenericArguments()[0]);
			return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t)
				&& (t.Namespace == null || !t.Namespace.StartsWith("System"));
		}

		private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null)
				return null;
			Object o = value as Object;
			if ((object)o != null)
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Type t = value.GetType();
			if (t.IsValueType || value is string)
				return value;
			UnityEventBase e = value as UnityEventBase;
			if (e != null)
				return e.CloneFor(map);
			if (depth > 8)
				return null;
			Array array = value as Array;
			if (array != null)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value)
					list.Add(CopyValue(item, map, depth + 1));
				return list;
			}
			object result = Activator.CreateInstance(t, true);
			CopyFields(value, result, map, depth + 1);
			return result;
		}

		// Points a copied listener at the clone of its target when the target was inside the cloned tree.
		internal static Delegate Remap(Delegate call, IDictionary<Object, Object> map)
		{
			Object target = call.Target as Object;
			Object mapped;
			if (target != null && map.TryGetValue(target, out mapped))
				return Delegate.CreateDelegate(call.GetType(), mapped, call.Method);
			return call;
		}
	}
}
