/*
 * Makes a machine's box a tap target: a tap that is neither over UI nor a drag clears this box's
 * type on the MachineController found in its parents.
 */
using UnityEngine;
using UnityEngine.Events;

public class MachineBoxController : IsoObject
{
	public MachineController.BoxType boxType;

	public MachineBoxController()
	{	
	}

	public override void OnTouchUp()
	{
		if (IsPointerOverUIObject() == false && IsMoveTouch () == false) {
			MachineController machineController = gameObject.GetComponentInParent<MachineController>();
			
			if (machineController) {
				machineController.ClearBox(boxType);
			}
		}

		base.OnTouchUp();
	}

	public override bool CreateEventTriggers() {
		return true;
	}

	protected override void Update() {
		base.Update();
	}
	
}
