using UnityEngine;
using System.Collections.Generic;

// абстракный список элементов данных, обрабатываемых тайлами
public class WindowTileListScroll : List<IUIWindowTile> 
{
	// Реальная инициализация списка. По умолчанию - пустой 
	public void InitFromList<T>(List<T> _list) 
	{
		// Clears before refilling, so repeated calls never duplicate entries.
		RemoveAll(x=>true);
		// Each element is cast to IUIWindowTile, so a T that does not implement it throws here.
		foreach (IUIWindowTile item in _list) 
		{
			Add(item);
		}
	}

	// Способ определения и вызова соответствующей инициации списка состояний
	public virtual void SortList() {	}
}
