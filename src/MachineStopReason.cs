/*
 * Records why a machine stopped: the responsible scene object, the status, and a sort key derived
 * from that status. Instances come only from New. The sort key is computed once in the
 * constructor, so it always matches the status given there.
 */
using UnityEngine;
using System;

[Serializable]
public class MachineStopReason {

	protected SceneObjectState reasonObject;
	protected MachineState.Status machineStatus;
	protected int orderByField;

	protected MachineStopReason(SceneObjectState _reasonObject, MachineState.Status _machineStatus)
	{
		reasonObject = _reasonObject;
		machineStatus = _machineStatus;
		InitOrderByField();
	}

	public SceneObjectState ReasonObject {
		get {
			return reasonObject;
		}
	}

	public MachineState.Status MachineStatus {
		get {
			return machineStatus;
		}
	}

	public int OrderByField {
		get {
			return orderByField;
		}
	}

	public static MachineStopReason New (SceneObjectState _reasonObject, MachineState.Status _machineStatus)
	{
		return new MachineStopReason(_reasonObject, _machineStatus);
	}

	/// <summary>
	/// Maps EmplDebtSalary to 1, EmplLeave to 2 and Broke to 3; any other status leaves the field
	/// at its default of 0.
	/// </summary>
	protected void InitOrderByField()
	{
		switch (this.machineStatus) 
		{
			case MachineState.Status.EmplDebtSalary:
				orderByField = 1;
				break;
			case MachineState.Status.EmplLeave:
				orderByField = 2;
				break;
			case MachineState.Status.Broke:
				orderByField = 3;
				break;
		}
	}

	/// <summary>
	/// Replaces only the responsible object; the status and sort key stay unchanged.
	/// </summary>
	public void ResetReasonObject(SceneObjectState _newReasonObject)
	{
		this.reasonObject = _newReasonObject;
	}
}
