/*
 * Refills the tile list with the machine manager's machine states, passing true to GetMachineList.
 */
using UnityEngine;

public class WindowTileListScrollMachineList : WindowTileListScroll {

	public override void SortList() 
	{
		base.SortList();
		InitFromList<MachineState>(Singleton.Instance.machineManager.GetMachineList(true));
	}
}
