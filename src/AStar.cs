using UnityEngine;
using System.Collections;

/// <summary>
/// A* path finder
/// </summary>
public class AStar {
	
	private ArrayList open;
	private ArrayList closed;
	private Grid grid;
	private Node endNode;
	private Node startNode;
	
	private float straightCost = 1.0f;
	/// <summary>
	/// A diagonal step costs about 5.66 against 1 for a straight step. The loop below only visits
	/// neighbours sharing a row or column with the current node, so this value is not reached
	/// there.
	/// </summary>
	private float diagCost = Mathf.Sqrt(2) * 4.0f;
	
	
	private ArrayList path;
	
	// пределальное число шагов, для предотвращения зависания игры
	private const int maxLoopNum = 100000;
	
	// расчитываем стоимость пути
	private float Euclidian( Node _node )
	{
		
		float dx = _node.x - endNode.x;
		float dy = _node.y - endNode.y;
		
		// Straight-line distance to the end node, scaled by the straight step cost; e.g. dx 3, dy
		// 4 gives 5.
		return Mathf.Sqrt(dx * dx + dy * dy) * straightCost;
	}
	
	/// <summary>
	///  Проверка, есть ли путь между этими точками
	/// </summary>
	public bool FindPath(Grid _grid)
	{
		// Node costs and parents are kept on the nodes themselves, so running a search again on
		// the same grid starts from values left by the previous run.
		grid = _grid;
		
		open = new ArrayList();
		closed = new ArrayList();
		
		startNode = grid.GetStartNode();
		endNode = grid.GetEndNode();
		
		startNode.g = 0;
		startNode.h = Euclidian( startNode );
		startNode.f = startNode.g + startNode.h;
		
		return Search();
	}
	
	/// <summary>
	/// Поиск пути
	/// </summary>
	public bool Search()
	{
		Node node = startNode;
		
		
		int curLoopNum = 0;
		// Nodes are compared by reference; the end node must be one of this grid's nodes.
		while (node != endNode) {
			// The neighbour window is clamped to the grid bounds, so edge nodes have fewer
			// neighbours.
			int startX = Mathf.Max(0, node.x - 1);
			int endX = Mathf.Min(grid.GetNumCols() - 1, node.x + 1);
			int startY = Mathf.Max(0, node.y - 1);
			int endY = Mathf.Min(grid.GetNumRows() - 1, node.y + 1);
			
			// цикл для 4 соседних точек
			for (int i = startX; i <= endX; ++i) {
				
				for (int j = startY; j <= endY; ++j) {
					// Keeps only the 4 orthogonal neighbours and the node itself; the node itself
					// is skipped below.
					if (node.x == i || node.y == j) {
						Node test = grid.GetNode(i, j);
						if (test == node)
						{
							continue;
						}
						
						// Also requires both corner tiles to be walkable, which matters only for
						// diagonal moves.
						if (!test.walkable || !grid.GetNode(node.x, test.y).walkable
						    || !grid.GetNode(test.x, node.y).walkable)
						{
							continue;
						}
						
						float cost = straightCost;
						if (node.x != test.x && node.y != test.y)
						{
							cost = diagCost;
						}
						// costMultiplier lets a tile cost more or less to enter than a plain step.
						float g = node.g + cost * test.costMultiplier;
						
						float h = Euclidian( test );
						float f = g + h;
						
						// A node already open or closed is updated only when the new route gives a
						// lower f; closed nodes are not put back into the open list.
						if (IsOpen(test) || IsClosed(test))
						{
							if (test.f > f)
							{
								test.f = f;
								test.g = g;
								test.h = h;
								test.parent = node;
							}
						}
						else {
							test.f = f;
							test.g = g;
							test.h = h;
							test.parent = node;
							open.Add(test);
						}
					}
				}
			}
			
			closed.Add(node);
			// With nothing left to expand, the end cannot be reached from the start.
			if (open.Count == 0)
			{
				
				Debug.Log ("no path found");
				return false;
			}
			
			
			int idx = FindMinFInArray (open);
			
			// переходим к следующей ячейке
			node = (Node)open[idx];
			open.RemoveAt(idx);
			++curLoopNum;
			// After 100000 expansions the loop stops and falls through to BuildPath even though
			// the end node was not reached.
			if (curLoopNum > maxLoopNum) {
				break;
			}
		}
		
		BuildPath();
		
		return true;
	}

	/// <summary>
	/// Находит минимальные F
	/// </summary>
	/// <returns>The minimum F in array.</returns>
	/// <param name="_array">Array.</param>
	private int FindMinFInArray(ArrayList _array)
	{
		// минимальная стоимость ячейки
		float min = float.MaxValue;
		int idx = 0;
		
		for (int i = 0; i < _array.Count; ++i) {
			Node node = (Node)_array[i];
			if (node.f < min) {
				idx = i;
				min = node.f;
			}
		}
		
		return idx;
	}
	
	/// <summary>
	/// построение пути
	///	переноем точку к конечной, потом к точке от которой строится (родительск€€ точка),и так до самого начала
	/// </summary>
	private void BuildPath()
	{
		// Walks parent links from the end back to the start, so the list runs end first and
		// callers must read it in reverse.
		path = new ArrayList();
		
		Node node = endNode;
		
		path.Add(node);
		while (node != startNode)
		{
			node = node.parent;
			path.Add(node);
		}
	}
	
	/// <summary>
	///	Возвращаем путь
	/// </summary>
	public ArrayList GetPath()
	{
		return path;
	}
	
	/// <summary>
	///	Проверяем, открыта ли данная точка
	/// </summary>
	private bool IsOpen(Node node)
	{
		for (int i = 0; i < open.Count; ++i) {
			if (open[i] == node)
				return true;
		}
		return false;
	}
	
	/// <summary>
	///	Проверяем, закрыта ли данная точка
	/// </summary>
	private bool IsClosed(Node node)
	{
		for (int i = 0; i < closed.Count; ++i) {
			if (closed[i] == node)
				return true;
		}
		return false;
	}
	
	/// <summary>
	///	Точки, в которых побывали
	/// </summary>
	public ArrayList Visited()
	{
		// Open nodes come first, then closed ones, as a list built anew on each call.
		ArrayList checkedNodes = new ArrayList();
		
		for (int i = 0; i < open.Count; ++i)
			checkedNodes.Add(open[i]);
		
		for (int i = 0; i < closed.Count; ++i)
			checkedNodes.Add(closed[i]);
		
		return checkedNodes;
	}
} // AStar Class
