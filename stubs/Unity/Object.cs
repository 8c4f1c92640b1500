// Stand-in of Unity's Object, GameObject, Component, Behaviour and their attributes for running the game here.
using System;
using System.Collections.Generic;
using UnityEngine.Internal;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		/// <summary>
		/// The menu name is ignored here, while Unity's AddComponentMenu keeps it as componentMenu.
		/// </summary>
		public AddComponentMenu(string menuName) { }
	}

	public class Object
	{
		[NonSerialized] internal readonly int id;
		[NonSerialized] internal bool destroyed;
		[NonSerialized] private string objectName;

		public Object()
		{
			id = Engine.NextId();
		}

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		// A destroyed object counts as null, as in Unity.
		private static bool IsNull(Object o)
		{
			return (object)o == null || o.destroyed;
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = IsNull(x);
			bool yNull = IsNull(y);
			if (xNull || yNull)
				return xNull && yNull;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public override bool Equals(object other)
		{
			if (other != null && !(other is Object))
				return false;
			return this == (Object)other;
		}

		public override int GetHashCode()
		{
			return id;
		}

		public override string ToString()
		{
			return IsNull(this) ? "null" : name + " (" + GetType().FullName + ")";
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return Engine.Clone(original);
		}

		// Done at the end of the frame.
		public static void Destroy(Object obj)
		{
			Engine.QueueDestroy(obj);
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> result = new List<T>();
			foreach (Object o in Engine.objects)
			{
				T t = o as T;
				if (t != null && Engine.IsActiveSceneObject(o))
					result.Add(t);
			}
			return result.ToArray();
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			T[] all = FindObjectsOfType<T>();
			return all.Length > 0 ? all[0] : null;
		}
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> components = new List<Component>();
		[NonSerialized] internal bool self = true;
		[NonSerialized] internal bool templateRoot;
		/// <summary>
		/// Any string can be set as the tag in this stub, while Unity throws when a tag that is not
		/// defined in the project is assigned.
		/// </summary>
		public string tag = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, false)
		{
		}

		internal GameObject(string name, bool rect)
		{
			this.name = name;
			Engine.Register(this);
			Engine.Attach(this, rect ? new RectTransform() : new Transform());
		}

		public GameObject gameObject { get { return this; } }

		public Transform transform { get { return (Transform)components[0]; } }

		// The scene the object lives in; a prefab template's tree belongs to none.
		public SceneManagement.Scene scene { get { return new SceneManagement.Scene(!IsTemplate); } }

		public bool activeSelf { get { return self; } }

		public bool activeInHierarchy
		{
			get
			{
				if (destroyed || !self)
					return false;
				Transform parent = transform.parentT;
				return parent != null ? parent.gameObject.activeInHierarchy : !templateRoot;
			}
		}

		// Active by its own flags up to its root, templates included.
		internal bool ActiveInTree
		{
			get
			{
				Transform parent = transform.parentT;
				return self && (parent == null || parent.gameObject.ActiveInTree);
			}
		}

		internal bool IsTemplate
		{
			get
			{
				Transform t = transform;
				while (t.parentT != null)
					t = t.parentT;
				return t.gameObject.templateRoot;
			}
		}

		public void SetActive(bool value)
		{
			if (self == value)
				return;
			bool before = activeInHierarchy;
			self = value;
			Engine.HierarchyChanged(this, before);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)Engine.AddComponent(this, typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			return Engine.AddComponent(this, componentType);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T)
					return (T)(object)c;
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			List<T> result = new List<T>();
			foreach (Component c in components)
				if (c is T)
					result.Add((T)(object)c);
			return result.ToArray();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> result = new List<T>();
			if (includeInactive || ActiveInTree)
				CollectInChildren(this, includeInactive, result);
			return result.ToArray();
		}

		private static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> result)
		{
			foreach (Component c in go.components)
				if (c is T)
					result.Add((T)(object)c);
			foreach (Transform child in go.transform.children)
				if (includeInactive || child.gameObject.self)
					CollectInChildren(child.gameObject, includeInactive, result);
		}

		public T GetComponentInParent<T>()
		{
			// The walk goes up to the root whatever each object's active state, while Unity's
			// GetComponentInParent without arguments returns only components on active objects.
			for (Transform t = transform; t != null; t = t.parentT)
			{
				T found = t.gameObject.GetComponent<T>();
				if (found != null)
					return found;
			}
			return default(T);
		}

		// Active scene objects only; a name with '/' is a path from a root.
		public static GameObject Find(string name)
		{
			string[] parts = name.Trim('/').Split('/');
			foreach (Object o in Engine.objects)
			{
				GameObject go = o as GameObject;
				if (go == null || go.name != parts[0] || !Engine.IsActiveSceneObject(go))
					continue;
				if (parts.Length == 1)
					return go;
				Transform t = go.transform.Find(string.Join("/", parts, 1, parts.Length - 1));
				if (t != null && t.gameObject.activeInHierarchy)
					return t.gameObject;
			}
			return null;
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject go;

		public GameObject gameObject { get { return go; } }

		public Transform transform { get { return go.transform; } }

		public override string name
		{
			get { return (object)go != null ? go.name : base.name; }
			set { if ((object)go != null) go.name = value; else base.name = value; }
		}

		public string tag
		{
			get { return go.tag; }
			set { go.tag = value; }
		}

		public T GetComponent<T>() { return go.GetComponent<T>(); }

		public T[] GetComponents<T>() { return go.GetComponents<T>(); }

		public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }

		public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
	}

	public class Behaviour : Component
	{
		private bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value)
					return;
				m_Enabled = value;
				Engine.EnabledChanged(this);
			}
		}

		public bool isActiveAndEnabled { get { return m_Enabled && go != null && go.activeInHierarchy; } }
	}
}
