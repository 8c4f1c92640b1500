using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Info panel in common window window. Basically all window tabs.
/// </summary>
public class DefaultInfoPanelController : MonoBehaviour
{
    public Text headerText;
    public Text infoText;
    public GameObject contentDefault;
    public GameObject contentPanel;
    public GameObject researchInfopanel;

    protected ContentPanelController contentPanelController;
    protected bool contentPanelInited;

    /// <summary>
    /// Show window for Item (machine, material, order etc.)
    /// </summary>
    /// <param name="_itemDescription">Item description.</param>
    public void InitFromItemDescription(ItemDescription _itemDescription)
    {
        // Exact type check, so subclasses of ResearchDescription fall back to the plain text
        // description.
        if (_itemDescription.GetType() == typeof(ResearchDescription))
        {
            InitViewResearchDescription((ResearchDescription)_itemDescription);
        }
        else
        {
            infoText.text = _itemDescription.ExtendedDescription();
        }
    }

    /// <summary>
    /// Show window for Research item.
    /// </summary>
    /// <param name="_researchDescription">Research description.</param>
    protected void InitViewResearchDescription(ResearchDescription _researchDescription)
    {
        var infoPanelScript = researchInfopanel.GetComponent<MEMessageResearchController>();
        infoPanelScript.InitView(_researchDescription, false, null);
        contentDefault.SetActive(false);
        researchInfopanel.SetActive(true);
    }

    /// <summary>
    /// show from WindowContent class.
    /// </summary>
    /// <param name="_tabContent">Window Tab content.</param>
    public void InitFromWindowTabContent(WindowTabContent _tabContent)
    {
        if (_tabContent.contentPanel)
        {
            contentDefault.SetActive(false);
            // The content panel is instantiated only once per info panel; later tabs reuse it even
            // if their contentPanel prefab differs.
            if (!contentPanelInited)
            {
                var contentPanelGO = Singleton.Instance.gameManager.InstantiateUIObject(_tabContent.contentPanel);
                contentPanelGO.transform.SetParent(contentPanel.transform, false);
                contentPanelController = contentPanelGO.GetComponent<ContentPanelController>();
                contentPanelInited = true;
            }
            // Prefabs without a ContentPanelController are still shown but never refreshed.
            if (contentPanelController)
            {
                contentPanelController.UpdateInfo();
            }
        }
        else
        {
            // Restores the default text view after a research item may have replaced it.
            HideItemInfoPanels();
            contentDefault.SetActive(true);
            headerText.text = _tabContent.headerTxt;
            infoText.text = _tabContent.infoTxt;
        }
    }

    /// <summary>
    /// Hide all info panels.
    /// </summary>
    protected void HideItemInfoPanels()
    {
        researchInfopanel.gameObject.SetActive(false);
    }
}
