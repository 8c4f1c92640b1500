/*
 * Scene-wide UI helper that registers itself as Singleton.Instance.uiManager in Start. It keeps
 * one default window instance per window type and reuses it on later requests. It opens the donate
 * window, toggles buttons and colliders across loaded objects, and closes windows. It also
 * refreshes list tiles and employee panels, and builds time, currency and rich-text color strings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// IsBigScreen compares width/height against this: 1024x768 (1.33) counts as big, 1136x640
    /// (1.775) does not.
    /// </summary>
    public const float BIG_SCREEN_RATIO = 1.4f;
    public const string RU_CULTURE = "ru-RU";
    public const int DEFAULT_WIDTH = 1136;
    public const int DEFAULT_HEIGHT = 640;

    /// <summary>
    /// Turned on and off by UpdateStates according to salary debts.
    /// </summary>
    public ColorBlink colorBlinkEmplInfo;

    public GameObject prefabWindowTileBuyItem;
    public GameObject prefabWindowTileRecruitMan;
    public GameObject prefabWindowContent;
    public GameObject prefabWindowContentScrollH;
    public GameObject prefabWindowContentScrollV;
    public GameObject prefabDefaultWindow;
    public GameObject prefabWindowTileStoreMaterial;
    public GameObject prefabWindowTileStoreMachine;
    public GameObject prefabEnlargerWindowTile;
    public GameObject prefabWindowTileOrderListAll;
    public GameObject prefabWindowTileOrderListActive;
    public GameObject prefabWindowTileOrderInfoItem;
    public GameObject prefabWindowTileResearchDefault;
    public GameObject prefabWindowTileResearchPremium;
    public GameObject prefabWindowContentScrollHLow;
    public GameObject prefabWindowTileEmplList;
    public GameObject prefabSceneProgressBar;
    public GameObject prefabEmplInfoContentPanel;
    public GameObject prefabEmplInfoWindowTab;
    public GameObject prefabWindowTileWorkdhopGoTo;
    public GameObject prefabArrowRightUI;
    public GameObject prefabArrowLeftUI;
    public GameObject prefabArrowSmallDownUI;
    public GameObject prefabWindowTilePlayersTarget;
    public GameObject prefabMachineReward;
    public GameObject prefabWindowTilePlayerStatus;
    public GameObject prefabWindowTileMachineList;

    public Sprite boxEmptySprite;
    public Sprite boxFullTrashSprite;
    public Sprite boxFullProductSprite;

    public GameObject shopButton;
    public GameObject emplShopButton;
    public GameObject ordersButton;
    public GameObject takeOrderButton;
    public GameObject researchButton;

    public GameObject mainButtonsPanel;
    public SpecOfferScreenTileController specOfferScreenTileController;
    public GameObject targetAlarmCircle;
    public Text targetAlarmText;

    public GameObject orderAlarmCircle;
    public Text orderAlarmText;

    /// <summary>
    /// Cache of instantiated default windows, one per window type. ClearCashedWindowList empties
    /// this same dictionary and ClearGOWindowList replaces it with a new one; neither destroys the
    /// cached objects.
    /// </summary>
    protected Dictionary<WindowDefaultController.DefaultWindowType, GameObject> defaultWindowDictionary = new Dictionary<WindowDefaultController.DefaultWindowType, GameObject>();

    public void ClearCashedWindowList()
    {
        defaultWindowDictionary.Clear();
    }

    /// <summary>
    /// The connection warning replaces the donate window only when validation is requested and the
    /// network is unreachable.
    /// </summary>
    public void ShowBuyPlayMoneyWindow(bool _validateInternet = false)
    {
      if (_validateInternet && Application.internetReachability == NetworkReachability.NotReachable)
      {
        DonateWindowController.ShowConnectionWarningMessage();
      }
      else
      {
        DonateWindowController.Instance.ShowDonateWindow();
      }
    }

    /// <summary>
    /// One-argument overload; calls with one argument bind here rather than to the
    /// optional-parameter version and open tab 0.
    /// </summary>
    public void ShowDefaultWindow(int _defaultWindowTypeInt)
    {
        ShowDefaultWindow(_defaultWindowTypeInt, 0);
    }

    /// <summary>
    /// The int is cast to the enum without a range check. The first request for a type instantiates
    /// prefabDefaultWindow and caches it; later requests reuse that instance and only switch the
    /// shown type and tab.
    /// </summary>
    public void ShowDefaultWindow(int _defaultWindowTypeInt, int _activeTabNum = 0)
    {
        var defaultWindowType = (WindowDefaultController.DefaultWindowType)_defaultWindowTypeInt;
        GameObject go;
        if (defaultWindowDictionary.ContainsKey(defaultWindowType))
        {
            go = defaultWindowDictionary[defaultWindowType];
        }
        else
        {
            go = Singleton.Instance.gameManager.InstantiateUIObject(prefabDefaultWindow);
            defaultWindowDictionary.Add(defaultWindowType, go);
        }

        var defaultWindowController = go.GetComponent<WindowDefaultController>();
        defaultWindowController.ShowDefaultWindow(defaultWindowType, _activeTabNum);
    }

    /// <summary>
    /// Resources.FindObjectsOfTypeAll also returns inactive canvases, so buttons in hidden windows
    /// are toggled too; the prefabs' canvases, which belong to no scene, are left as they are.
    /// </summary>
    public static void SetActiveAllButtons(bool _active)
    {
        var canvases = Resources.FindObjectsOfTypeAll<Canvas>();
        for (int i = 0; i < canvases.Length; i++)
        {
            if (!canvases[i].gameObject.scene.IsValid())
            {
                continue;
            }
            var buttons = canvases[i].gameObject.GetComponentsInChildren<Button>(true);
            for (int j = 0; j < buttons.Length; j++)
            {
                // Buttons carrying an IAPButton keep their current state.
                if (buttons[j].GetComponent<UnityEngine.Purchasing.IAPButton>())
                {
                    continue;
                }
                buttons[j].interactable = _active;
                // Only the first Outline found under the button, active or not, is toggled.
                var outline = buttons[j].gameObject.GetComponentInChildren<Outline>(true);
                if (outline)
                {
                    outline.enabled = _active;
                }
            }
        }
    }

    public void ClearGOWindowList()
    {
        defaultWindowDictionary = new Dictionary<WindowDefaultController.DefaultWindowType, GameObject>();
    }

    /// <summary>
    /// Resources.FindObjectsOfTypeAll also returns inactive colliders, and unlike
    /// SetActiveAllButtons there is no scene filter here.
    /// </summary>
    public static void SetActiveAllColliders(bool _active)
    {
        var colliders = Resources.FindObjectsOfTypeAll<PolygonCollider2D>();
        for (int i = 0; i < colliders.Length; i++)
        {
            colliders[i].enabled = _active;
        }
    }

    public void ShowRecruitEmplWindow()
    {
        ShowDefaultWindow((int)WindowDefaultController.DefaultWindowType.EmployeeShop);
    }

    protected void Start()
    {
        Singleton.Instance.uiManager = this;
    }

    public static bool IsBigScreen()
    {
        // True when the aspect ratio is narrower than BIG_SCREEN_RATIO.
        return (float)Screen.width / Screen.height < BIG_SCREEN_RATIO;
    }

    public static string Int2TimeStr(int _intTime)
    {
        string strTime = string.Empty;
        // The division is integer division, so CeilToInt receives an already floored value and
        // days is whole elapsed days. For 90061 s this gives 1 day and leaves 3661 s, which
        // becomes 01:01:01, so the result is "1д. 01:01:01".
        int days = Mathf.CeilToInt(_intTime / (24 * 60 * 60));
        if (days > 0)
        {
            _intTime = _intTime - days * (24 * 60 * 60);
        }

        int hours = (int)(_intTime / 3600f);
        int minutes = (int)((_intTime - hours * 3600) / 60f);
        int seconds = _intTime % 60;
        // TimeSpan formats the remainder as hh:mm:ss.
        strTime = new TimeSpan(hours, minutes, seconds).ToString();

        if (days > 0)
        {
            strTime = string.Format("{0}д. {1}", days, strTime);
        }
        return strTime;
    }

    /// <summary>
    /// Pads a single character with a leading zero: 7 gives "07" and 123 stays "123".
    /// </summary>
    public static string TimePartStr(int _part)
    {
        var strPart = _part.ToString();
        if (strPart.Length < 2)
        {
            strPart = "0" + strPart;
        }
        return strPart;
    }

    /// <summary>
    /// Uses the same split as Int2TimeStr but folds whole days back into the hours: 90061 s gives
    /// "25:01:01".
    /// </summary>
    public static string Int2TimeStrWithNoDays(int _intTime)
    {
        string strTime = string.Empty;
        int days = Mathf.CeilToInt(_intTime / (24 * 60 * 60));
        if (days > 0)
        {
            _intTime = _intTime - days * (24 * 60 * 60);
        }

        int hours = (int)(_intTime / 3600f);
        int minutes = (int)((_intTime - hours * 3600) / 60f);
        int seconds = _intTime % 60;

        if (days > 0)
        {
            hours += days * 24;
        }

        strTime = string.Format("{0}:{1}:{2}",
            TimePartStr(hours),
            TimePartStr(minutes),
            TimePartStr(seconds));
        return strTime;
    }

    public static void CloseAllWindows()
    {
        // Only windows whose own object is active are closed. Afterwards every button and collider
        // is re-enabled, whatever state earlier calls left them in.
        var windowControllerList = FindObjectsOfType<WindowController>();
        foreach (var windowController in windowControllerList)
        {
            if (windowController.gameObject.activeSelf)
            {
                windowController.CloseWindow();
            }
        }
        SetActiveAllButtons(true);
        SetActiveAllColliders(true);
    }

    /// <summary>
    /// The tile is hidden only in active scroll lists whose tab name matches, but every list found
    /// recolors its tiles.
    /// </summary>
    public void HideUITileOrder(ItemDescription _itemDecription, string _tabName)
    {
        var windowContentScrollVControllerList = FindObjectsOfType<WindowContentScrollVController>();
        foreach (var windowContentScrollVController in windowContentScrollVControllerList)
        {
            if (windowContentScrollVController.gameObject.activeSelf && windowContentScrollVController.WindowTabContent.tabName == _tabName)
            {
                windowContentScrollVController.HideItemTile(_itemDecription);
            }
            windowContentScrollVController.ReinitTileColors();
        }
    }

    public void HideUITileByState(SceneObjectState _sceneObjectState, string _tabName)
    {
        var windowContentScrollVControllerList = FindObjectsOfType<WindowContentScrollVController>();
        foreach (var windowContentScrollVController in windowContentScrollVControllerList)
        {
            if (windowContentScrollVController.gameObject.activeSelf && windowContentScrollVController.WindowTabContent.tabName == _tabName)
            {
                windowContentScrollVController.HideStateTile(_sceneObjectState);
            }
            windowContentScrollVController.ReinitTileColors();
        }
    }

    /// <summary>
    /// The object is created through gameManager, then attached to _parent at _posOffset by
    /// ChildSceneItem.Init.
    /// </summary>
    public ChildSceneItem CreateChildSceneItem(GameObject _parent, GameObject _prefab, Vector2 _posOffset)
    {
        var sceneChildItemGO = Singleton.Instance.gameManager.InstantiateSceneObject(_prefab);
        var sceneChildItem = sceneChildItemGO.GetComponent<ChildSceneItem>();
        sceneChildItem.Init(_parent, _posOffset);
        return sceneChildItem;
    }

    public void UpdateStates()
    {
        // Blinking is on exactly when at least one employee has a positive SalaryDebt; Enable is
        // written only when the value changes.
        bool colorBlinkEmplInfoEnable = Singleton.Instance.hrManager.GetEmpsList().Exists(x => x.SalaryDebt > 0);
        if (colorBlinkEmplInfo.Enable != colorBlinkEmplInfoEnable)
        {
            colorBlinkEmplInfo.Enable = colorBlinkEmplInfoEnable;
        }
    }

    public static void UpdateEmplInfoContentPanelControllers()
    {
        // FindObjectsOfType returns only active objects, so hidden panels are not refreshed here.
        var emplInfoContentPanelControllerList = FindObjectsOfType<EmplInfoContentPanelController>();
        foreach (var emplInfoContentPanelController in emplInfoContentPanelControllerList)
        {
            emplInfoContentPanelController.UpdateInfo();
        }
    }

    /// <summary>
    /// Set interactable button + enable / disable outline object.
    /// </summary>
    /// <param name="_button">Button object.</param>
    /// <param name="_value">The value that will be set in interactable field.</param>
    public static void SetButtonInteractable(Button _button, bool _value)
    {
        // Nothing happens when the value is unchanged. Outlines are looked up without including
        // inactive children, so only active ones follow the new interactable state.
        if (_button.interactable != _value)
        {
            _button.interactable = _value;
            // hack for outline object
            var outlineComponents = _button.GetComponentsInChildren<Outline>();
            foreach (var outlineComponent in outlineComponents)
            {
                outlineComponent.enabled = _button.interactable;
            }
        }
    }

    /// <summary>
    /// The RUB profit is always written in green. The gold part is added after _delimiter only when
    /// profitGold is above zero, and currency names are appended only when _withCurrencySymbols is
    /// set.
    /// </summary>
    public static string BuildProfitOrderTextMultiColor(OrderDescription _orderDescription, string _delimiter, bool _withCurrencySymbols = false)
    {
        string str = string.Format("<color=#98E261FF>{0}{1}</color>",
                                        Singleton.Float2StrInt(_orderDescription.profitRUB),
                                        _withCurrencySymbols ? " " + Singleton.Currency.RUB.ToDescription() + " " : string.Empty);

        if (_orderDescription.profitGold > 0)
        {
            str += string.Format("{0}<color=#FFBA13FF>{1}{2}</color>",
                _delimiter, Singleton.Float2StrInt(_orderDescription.profitGold),
                _withCurrencySymbols ? " " + Singleton.Currency.Gold.ToDescription() + " " : string.Empty);
        }

        return str;
    }

    /// <summary>
    /// _color is a hex string without '#': ("5", "FF0000FF") gives
    /// "&lt;color=#FF0000FF&gt;5&lt;/color&gt;". With _applyColor false the text is returned
    /// unchanged.
    /// </summary>
    public static string BuildTextColor(string _text, string _color, bool _applyColor = true)
    {
        string str = _text;
        if (_applyColor)
        {
            str = string.Format("<color=#{0}>{1}</color>", _color, _text);
        }

        return str;
    }

    /// <summary>
    /// With _withPlus, the formatted value gets a leading "+", followed by a space and the currency
    /// description.
    /// </summary>
    public static string BuildCurrencyStr(Singleton.Currency _currency, int _value, bool _withPlus = false)
    {
        return (_withPlus ? "+" : string.Empty) + string.Format("{0} {1}", Singleton.Int2Str(_value), _currency.ToDescription());
    }
}
