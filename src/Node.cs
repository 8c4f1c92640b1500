using UnityEngine;

/// <summary>
/// Узел - ячейка, по которым идет поиск в сетке
/// </summary>
public class Node {
	
	public int x;
	public int y;
	
	/// <summary>
	/// Filled in by the search; values remain on the node after it ends.
	/// </summary>
	public float f;	// стоимость ячейки (F = G + H)
	
	public float g;	// путь к ячейке
	public float h;	// оценка хэвристического пути
	
	public Node parent; // родительская точка
	
	/// <summary>
	/// Заблокирована ли данная точка?
	/// </summary>
	public bool walkable = true;
	/// <summary>
	/// Scales the cost of stepping onto this node; 1 leaves the step cost unchanged.
	/// </summary>
	public float costMultiplier = 1.0f;
	
	/// <summary>
	/// Конструктор ячейки
	/// </summary>
	/// <param name=" _x">x координата</param>
	/// <param name=" _y">y координата</param>
	public Node(int _x, int _y) {
		this.x = _x;
		this.y = _y;
	}
} // Node Class
