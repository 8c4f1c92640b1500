using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shorter vertical list (the player status ranks); its rows start tileOffetY below the top and it
/// can scroll to a row.
/// </summary>
public class WindowContentScrollVLowController : WindowContentScrollVController
{
	public float tileOffetY;
	// объект списка с компонентом ScrollRect
	public GameObject scrollView;

	protected override float TileOffsetY()
	{
		return tileOffetY;
	}

	/// <summary>
	/// Scrolls so that row _index is shown: the first row at the top, the last at the bottom.
	/// </summary>
	public void SetScrollPosition(int _index)
	{
		scrollView.GetComponent<ScrollRect>().verticalNormalizedPosition = 1f - (float)_index / Mathf.Max(1, tileList.Count - 1);
	}
}
