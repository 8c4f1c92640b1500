/*
 * Sorts the game data's player target list in place, then refills the tile list from it.
 */
using UnityEngine;

public class WindowTileListScrollPlayersTarget  : WindowTileListScroll
{
	public override void SortList() 
	{
		base.SortList();

		// Unfinished targets come before done ones. Within the same state, a higher PlayersLvl
		// comes first, and ties go to the higher Type. For example, unfinished targets at levels 3
		// and 5 order as 5, then 3.
		Singleton.Instance.gameDataManager.playersTargetList.Sort(delegate(PlayersTargetState _a, PlayersTargetState _b) {
			if (_a.IsDone() == _b.IsDone()) {
				if (_a.PlayersLvl() != _b.PlayersLvl()) {
					return (_a.PlayersLvl() > _b.PlayersLvl()) ? -1 : 1;
				}
				return (_a.Type > _b.Type) ? -1 : (_a.Type < _b.Type ? 1 : 0);
			}
			return (!_a.IsDone() && _b.IsDone()) ? -1 : 1;
		});

		InitFromList<PlayersTargetState>(Singleton.Instance.gameDataManager.playersTargetList);
	}
}
