using UnityEngine;
using System.Collections;

/// <summary>
/// Converts grid cells from the workshop into a list of cell coordinates from start to end.
/// </summary>
public class PathFinder {
	
	/// <summary>
	/// Сетка
	/// </summary>
	private Grid grid;
	
	/// <summary>
	/// Класс, занимающийся построением пути
	/// </summary>
	private AStar astar = new AStar();
	
	/// <summary>
	/// Конструктор класса поиска путей
	/// </summary>
	/// <param name="_workshop">_workshop</param>
	public PathFinder (Workshop _workshop) {
		// This grid has no blocked tiles; SetMap must be called to mark unwalkable tiles.
		grid = new Grid(_workshop.GetLenX(), _workshop.GetLenY());
	}
	
	public void SetMap(Workshop _workshop) {
		// A fresh grid is built each time, so tiles unblocked since the last call become walkable
		// again.
		grid = new Grid(_workshop.GetLenX(), _workshop.GetLenY());
		// задаем некоторые ячейки матрицы как недоступные
		foreach(WorkshopTileState tile in Singleton.Instance.workshopState.unwalkableTilesList) {
			// Positions are truncated to ints, so fractional tile coordinates fall into the lower
			// cell.
			grid.SetWalkable((int)tile.curIsoPos.x, (int)tile.curIsoPos.y, false);
		}
	}
	
	/// <summary>
	/// Расчет пути, начало и конец которого заданы переменными
	/// </summary>
	/// <param name="_begin">начала пути</param>
	/// <param name="_end">конец пути</param>
	public ArrayList GetPath (Vector2 _begin, Vector2 _end)
	{
		// создаем путь (разбиваем на квадратики)
		ArrayList path = new ArrayList();
		// задание начальной точки
		grid.SetStartNode((int)_begin.x, (int)_begin.y);
		// задание конечной точки
		grid.SetEndNode((int)_end.x, (int)_end.y);
		
		// проверка, есть ли  вообще решение
		if (astar.FindPath(grid)) {
			// цикл, проходящий по всем квадратикам, из которых состоит дорога:
			for (int i = astar.GetPath().Count - 1; i >= 0; --i) {
				Node node = (Node)astar.GetPath()[i];
				// добавление квадратика в путь:
				path.Add(new Vector2(node.x, node.y));
			}
		}
		// возвращаем кратчайший путь, найденный,  используя алгоритм
		return path;
	}
} // PathFinder Class
