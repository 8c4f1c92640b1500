// Stand-in of Unity's EventSystem, EventTrigger and raycaster (UnityEngine.EventSystems) for running the game here.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive()
		{
			return isActiveAndEnabled;
		}
	}

	public class EventSystem : UIBehaviour
	{
		private int m_DragThreshold = 10;

		public static EventSystem current { get; set; }

		public int pixelDragThreshold { get { return m_DragThreshold; } set { m_DragThreshold = value; } }

		private void OnEnable()
		{
			current = this;
		}

		private void OnDisable()
		{
			if (current == this)
				current = null;
		}
	}

	public class BaseEventData
	{
		internal readonly EventSystem eventSystem;

		public BaseEventData(EventSystem eventSystem)
		{
			this.eventSystem = eventSystem;
		}
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem)
		{
		}

		public Vector2 position { get; set; }
	}

	public enum EventTriggerType
	{
		PointerEnter,
		PointerExit,
		PointerDown,
		PointerUp,
		PointerClick,
		Drag,
		Drop,
		Scroll,
		UpdateSelected,
		Select,
		Deselect,
		Move,
		InitializePotentialDrag,
		BeginDrag,
		EndDrag,
		Submit,
		Cancel
	}

	public class EventTrigger : MonoBehaviour
	{
		[Serializable]
		public class TriggerEvent : UnityEvent<BaseEventData>
		{
		}

		[Serializable]
		public class Entry
		{
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public TriggerEvent callback = new TriggerEvent();
		}

		/// <summary>
		/// Entries are only stored here, and nothing calls their callbacks, whereas Unity's
		/// EventTrigger invokes the entries whose eventID matches each pointer or selection event
		/// it receives.
		/// </summary>
		private List<Entry> m_Delegates = new List<Entry>();

		public List<Entry> triggers { get { return m_Delegates; } set { m_Delegates = value; } }
	}

	public class Physics2DRaycaster : UIBehaviour
	{
	}
}
