/*
 * Pairs a machine status with the machine it affects and the scene object that caused it. DoEvent
 * turns that pair into a MachineStopReason and adds it to the machine's state. Instances are
 * created only through the static New overloads, because the constructor is protected.
 */
using UnityEngine;
using System;

[Serializable]
public class MachineEvent{

	protected MachineState.Status machineStatus;
	protected MachineState machineState;
	protected SceneObjectState eventState;

	protected MachineEvent(MachineState.Status _machineStatus, MachineState _machineState, SceneObjectState _eventState)
	{
		this.machineState = _machineState;
		this.machineStatus = _machineStatus;
		this.eventState = _eventState;
	}

	public MachineState.Status MachineStatus {
		get {
			return machineStatus;
		}
	}

	/// <summary>
	/// Returns the stored MachineState typed as SceneObjectState.
	/// </summary>
	public SceneObjectState MachineState {
		get {
			return machineState;
		}
	}

	public SceneObjectState EventState {
		get {
			return eventState;
		}
	}

	/// <summary>
	/// With no separate cause given, the machine itself is recorded as the reason object.
	/// </summary>
	public static MachineEvent New(MachineState.Status _machineStatus, MachineState _machineState)
	{
		return new MachineEvent(_machineStatus, _machineState, _machineState);
	}

	public static MachineEvent New(MachineState.Status _machineStatus, MachineState _machineState, SceneObjectState _eventState)
	{
		return new MachineEvent(_machineStatus, _machineState, _eventState);
	}

	/// <summary>
	/// Each call adds a new reason object; duplicates are whatever AddStopReason does with them.
	/// </summary>
	public void DoEvent()
	{

		this.machineState.AddStopReason(MachineStopReason.New(this.eventState, this.machineStatus));
	}

}
