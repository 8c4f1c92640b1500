using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tab content with a switchable info panel. SetPanelType stores the type, hides the panels, then
/// shows the one matching that type; with Default as the only type, that is defaultInfoPanel.
/// </summary>
public class WindowContentMEngineerTxtController : WindowContentController
{
    public enum PanelType
    {
        Default,
    }

    protected PanelType infoPanelType;

    public Image defaultInfoPanel;

    protected void HideInfoPanels()
    {
        defaultInfoPanel.gameObject.SetActive(false);
    }

    protected void ShowActivePanel()
    {
        switch (infoPanelType)
        {
            case PanelType.Default:
                defaultInfoPanel.gameObject.SetActive(true);
                break;
            default:
                break;
        }
    }

    public void SetPanelType(PanelType _panelType)
    {
        infoPanelType = _panelType;
        // The panels are hidden first so that only the selected one ends up visible.
        HideInfoPanels();
        ShowActivePanel();
    }
}
