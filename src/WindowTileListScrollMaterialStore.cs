/*
 * Has the game data manager re-sort the material store first, then refills the tile list from that
 * store list.
 */
using UnityEngine;

public class WindowTileListScrollMaterialStore : WindowTileListScroll {

	public override void SortList() 
	{
		base.SortList();
		
		Singleton.Instance.gameDataManager.ResortMaterialStoreList();
		InitFromList<MaterialStoreCellState>(Singleton.Instance.gameDataManager.materialStoreList);
	}
}
