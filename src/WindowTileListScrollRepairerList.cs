/*
 * Refills the tile list with the HR manager's repairer states; StateList is static, so it can be
 * called without an instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class WindowTileListScrollRepairerList : WindowTileListScroll {

	public override void SortList() 
	{
		base.SortList();

		InitFromList<ManState>(StateList());
	}
	
	public static List<ManState> StateList()
	{
		return Singleton.Instance.hrManager.GetEmpsList(ManState.ManType.Repairer);
	}
}
