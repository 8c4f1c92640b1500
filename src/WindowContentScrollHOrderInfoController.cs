/// <summary>
/// Horizontal list of the machines, staff or materials an order needs; every tile is told the order
/// so it can compare what is available with what is needed.
/// </summary>
public class WindowContentScrollHOrderInfoController : WindowContentScrollController
{
	public OrderDescription orderDescription;

	/// <summary>
	/// Every element the order needs gets a tile, also a spec-offer machine that the shop hides.
	/// </summary>
	protected override bool TileVisible(IUIWindowTile _item)
	{
		return true;
	}

	protected override void InitTile(WindowTileIniter _tile)
	{
		((WindowTileIniterOrderInfoItem)_tile).orderDescription = orderDescription;
		base.InitTile(_tile);
	}
}
