/*
 * Refills the tile list with the player statuses held by PlayerStatusManager, in that list's
 * order.
 */
using UnityEngine;

public class WindowTileListScrollPlayerStatus : WindowTileListScroll
{
	public override void SortList() 
	{
		base.SortList();
		
		InitFromList<PlayerStatusDescription>(PlayerStatusManager.Instance.PlayerStatusList);
	}
}
