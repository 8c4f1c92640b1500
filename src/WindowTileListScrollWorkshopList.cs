using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Refills the tile list with the game data manager's workshop states; StateList is static, so it
/// can be called without an instance.
/// </summary>
public class WindowTileListScrollWorkshopList : WindowTileListScroll
{
	public override void SortList() 
	{
		base.SortList();
		
		InitFromList<WorkshopState>(StateList());
	}

	public static List<WorkshopState> StateList()
	{
		return Singleton.Instance.gameDataManager.workshopList;
	}
}
