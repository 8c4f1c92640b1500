/*
 * Forwards pointer down and up on this object to the MachineController found in its parents,
 * wiring both through an EventTrigger set up in Start.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class MachineClickHendler : MonoBehaviour{
	protected MachineController machineController;

	public MachineClickHendler()
	{

	}

	public void OnTouchDown()
	{
		if (machineController) {
			machineController.OnTouchDown();
		}
	}

	public void OnTouchUp()
	{
		if (machineController) {
			machineController.OnTouchUp();
		}
	}

	void Start()
	{	
		// Looked up only once here; if no parent has one, both touch handlers do nothing.
		machineController = gameObject.GetComponentInParent<MachineController>();

		// AddComponent always adds a new EventTrigger rather than reusing one already present.
		EventTrigger eventTrigger = gameObject.AddComponent<EventTrigger>();		
		
		EventTrigger.Entry entryUp = new EventTrigger.Entry();
		entryUp.eventID = EventTriggerType.PointerUp;
		entryUp.callback.AddListener((e)=>{this.OnTouchUp();});
		eventTrigger.triggers.Add(entryUp);
		
		EventTrigger.Entry entryDown = new EventTrigger.Entry();
		entryDown.eventID = EventTriggerType.PointerDown;
		entryDown.callback.AddListener((e)=>{this.OnTouchDown();});
		eventTrigger.triggers.Add(entryDown);
	}
}
