using UnityEngine;

/// <summary>
/// Tab content that stores its window and tab on Init, then refreshes the attached employee info
/// panel.
/// </summary>
public class WindowContentEmplInfoController : WindowContentController
{
    public GameObject emplInfoContentPanel;

    public override void Init(WindowController _windowController, WindowTabContent _windowTabContent)
    {
        base.Init(_windowController, _windowTabContent);
        emplInfoContentPanel.GetComponent<EmplInfoContentPanelController>().UpdateInfo();
    }
}
