/*
 * Refills the tile list with the game data manager's active order states, in their stored order.
 */
using UnityEngine;

public class WindowTileListScrollOrderActive : WindowTileListScroll {

	public override void SortList() {
		base.SortList();
		InitFromList<OrderActiveState>(Singleton.Instance.gameDataManager.orderActiveList);
	}
}
