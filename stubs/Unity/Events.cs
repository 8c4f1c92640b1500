// Stand-in of Unity's UnityEvent and UnityAction for running the game here.
using System;
using System.Collections.Generic;
using UnityEngine.Internal;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	// Persistent calls are the inspector's (added by the scene through Engine.AddPersistentListener);
	// runtime calls are those of AddListener. Invoke calls the persistent ones first.
	[Serializable]
	public abstract class UnityEventBase
	{
		[NonSerialized] internal List<Delegate> persistent = new List<Delegate>();
		[NonSerialized] internal List<Delegate> runtime = new List<Delegate>();

		// Removes the listeners added by code; the persistent ones stay, as in Unity.
		public void RemoveAllListeners()
		{
			runtime.Clear();
		}

		internal void Add(Delegate call)
		{
			runtime.Add(call);
		}

		internal void Remove(Delegate call)
		{
			runtime.Remove(call);
		}

		internal Delegate[] Calls()
		{
			List<Delegate> all = new List<Delegate>(persistent);
			all.AddRange(runtime);
			return all.ToArray();
		}

		// A copy for Instantiate: persistent calls only, pointing into the clone where they pointed into the source.
		internal UnityEventBase CloneFor(IDictionary<Object, Object> map)
		{
			UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
			foreach (Delegate call in persistent)
				copy.persistent.Add(Engine.Remap(call, map));
			return copy;
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { Add(call); }

		public void RemoveListener(UnityAction call) { Remove(call); }

		public void Invoke()
		{
			foreach (Delegate call in Calls())
				((UnityAction)call)();
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { Add(call); }

		public void RemoveListener(UnityAction<T0> call) { Remove(call); }

		public void Invoke(T0 arg0)
		{
			foreach (Delegate call in Calls())
				((UnityAction<T0>)call)(arg0);
		}
	}

	[Serializable]
	public class UnityEvent<T0, T1> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1> call) { Add(call); }

		public void RemoveListener(UnityAction<T0, T1> call) { Remove(call); }

		public void Invoke(T0 arg0, T1 arg1)
		{
			foreach (Delegate call in Calls())
				((UnityAction<T0, T1>)call)(arg0, arg1);
		}
	}
}
