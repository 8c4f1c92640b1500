using UnityEngine;

/// <summary>
/// Сетка - матрица, в которую входят узлы(квадаратики, по которым идет поиск)
/// </summary>
public class Grid {
	
	
	private Node startNode;
	private Node endNode;
	// матрица с узлами
	private Node[,] nodes;
	
	// количество столбцов и строк матрицы:
	private int numCols;
	private int numRows;
	
	
	/// <summary>
	/// Конструктор сетки
	/// </summary>
	/// <param name="_numCols">количество столбцов в сетке</param>
	/// <param name="_numRows">количество строк в сетки</param>
	public Grid(int _numCols, int _numRows) {
		
		this.numCols = _numCols;
		this.numRows = _numRows;
		// Indexed [column, row], i.e. [x, y]; coordinates outside these bounds throw on access.
		nodes = new Node[_numCols, _numRows];
		
		for (int i = 0; i < numCols; ++i) {
			for (int j = 0; j < numRows; ++j) {
				nodes[i, j] = new Node(i, j);
			}
		}
	}
	
	// возвращаем узел по его координатам
	public Node GetNode(int _x, int _y)
	{
		return nodes[_x, _y];
	}
	
	// установка конечного узла
	public void SetEndNode(int _x, int _y)
	{
		// Only a reference to a grid node is kept; start and end must be set before a search.
		endNode = nodes[_x, _y];
	}
	
	// установка начальгого узла
	public void SetStartNode(int _x, int _y)
	{
		startNode = nodes[_x, _y];
	}
	
	// Задать, заблокирован ли данный узел
	public void SetWalkable(int _x, int _y, bool _value)
	{
		// Tiles are walkable unless marked here; the flag stays on the node until changed.
		nodes[_x, _y].walkable = _value;
	}
	
	// возвращаем конечный узел
	public Node GetEndNode()
	{
		return endNode;
	}
	
	// возвращаем количество стобцов
	public int GetNumCols()
	{
		return numCols;
	}
	
	// возвращаем количество строк
	public int GetNumRows()
	{
		return numRows;
	}
	
	// возвращаем начальный узел
	public Node GetStartNode()
	{
		return startNode;
	}
} // Grid Class
