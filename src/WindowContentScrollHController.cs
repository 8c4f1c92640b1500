/// <summary>
/// Horizontal list of the ScrollH and ScrollHLow tab contents, with the tab's info panel beside it.
/// </summary>
public class WindowContentScrollHController : WindowContentScrollController
{
	public DefaultInfoPanelController infoPanel;

	public override void Init(WindowController _windowController, WindowTabContent _windowTabContent)
	{
		base.Init(_windowController, _windowTabContent);
		infoPanel.InitFromWindowTabContent(windowTabContent);
	}
}
