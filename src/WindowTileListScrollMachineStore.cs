/*
 * Has the game data manager renumber the machine store first, then refills the tile list from that
 * store list.
 */
using UnityEngine;

public class WindowTileListScrollMachineStore : WindowTileListScroll {

	public override void SortList() 
	{
		base.SortList();

		// сначала перенумеровываем узлы
		Singleton.Instance.gameDataManager.ResortMachineStoreList();

		InitFromList<MachineStoreCellState>(Singleton.Instance.gameDataManager.machineStoreList);
	}
}
