/*
 * Drives one reusable tabbed window for several screens. ShowDefaultWindow records the wanted
 * DefaultWindowType and then shows the window. InitTabs, overriding the base hook, resets the
 * title and back2CurrentWorkshop and fills tabList with that type's tabs, setting each tab's icon
 * path and sometimes a tabId. It then hands over to the base InitTabs. Title moves are made from
 * the position captured in Awake, which InitTabs restores first, so repeated builds do not add up
 * their offsets.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class WindowDefaultController : WindowController 
{
    /// <summary>
    /// Each value selects one tab set and title in InitTabs.
    /// </summary>
    public enum DefaultWindowType
    {
        Shop,
        EmployeeShop,
        Store,
        OrderList,
        Research,
        EmplList,
        WorkshopGoToList,
        PlayersTarget,
        MachineList
    };

    public Text _windowTitleText;


    /// <summary>
    /// Written by ShowDefaultWindow and read by the switch in InitTabs.
    /// </summary>
    protected DefaultWindowType defaultWindowType;

    // Where the title stands in the prefab; each build of the tabs starts from it.
    protected Vector3 windowTitleDefaultPosition;

    protected void Awake()
    {
        // Captured once, before any type has moved the title.
        windowTitleDefaultPosition = _windowTitleText.gameObject.transform.localPosition;
    }

    public void ShowDefaultWindow(DefaultWindowType _defaultWindowType, int _actveTabNum = 0)
    {
        // The type is stored before ShowWindow so that tabs built for this showing match it;
        // _actveTabNum, default 0, is passed on to ShowWindow unchanged.
        defaultWindowType = _defaultWindowType;
        ShowWindow(_actveTabNum);
    }

    public override void InitTabs()
    {
        // Cleared on every build; only InitTabsByMachineList sets it back to true.
        back2CurrentWorkshop = false;
        // The title is put back in its place and shown before a type moves or hides it.
        _windowTitleText.gameObject.transform.localPosition = windowTitleDefaultPosition;
        _windowTitleText.gameObject.SetActive(true);
        
        #region instatiate the pop up window 
        //рекомендуется создавать и назначать информацию методов Init для отдельно взятого окна. (например shop1)
        //универсальные методы инициализации должны только конфигурировать общие для всех поля таких объектов как - иконки, ярлыки и т.д.

        switch(defaultWindowType)
        {
            case DefaultWindowType.Shop:
                InitTabsByShop();
                break;
            case DefaultWindowType.EmployeeShop:
                InitTabsByEmployeeShop();
                break;
            case DefaultWindowType.Store:
                InitTabsByStore();
                break;
            case DefaultWindowType.OrderList:
                InitTabsByOrderList();
                break;
            case DefaultWindowType.Research:
                InitTabsByResearch();
                break;
            case DefaultWindowType.EmplList:
                InitTabsEmplList();
                break;
            case DefaultWindowType.WorkshopGoToList:
                InitTabsByWorkshopGoToList();
                break;
            case DefaultWindowType.PlayersTarget:
                InitTabsByPlayersTarget();
                break;
            case DefaultWindowType.MachineList:
                InitTabsByMachineList();
                break;
        }

        // The base InitTabs runs only after tabList holds this type's tabs.
        base.InitTabs();

        #endregion instatiate the pop up window 
    }


    protected void InitTabsByMachineList()
    {
        // The machine list is the only type that sets back2CurrentWorkshop.
        back2CurrentWorkshop = true;

        WindowTab wt;

        // A single scrolling tab with no icon path set.
        wt = new WindowTabScrolling(this, WindowTab.TabContentMachineList());
        tabList.Add(wt);
        
       

        _windowTitleText.text = "Управление оборудованием";
        // The title is shifted 150 units left of its place in the prefab (x = 0 becomes -150), on
        // every rebuild alike.
        Vector3 windowTitlePosition = _windowTitleText.gameObject.transform.localPosition;
        windowTitlePosition.x -= 150f;
        _windowTitleText.gameObject.transform.localPosition = windowTitlePosition;
    }

    protected void InitTabsByPlayersTarget()
    {
        WindowTab wt;

        wt = new WindowTabScrolling(this, WindowTab.TabContentPlayersTarget());
        tabList.Add(wt);

        _windowTitleText.text = "Цели";
        // Same shift as the machine list: 150 units left of the title's place.
        Vector3 windowTitlePosition = _windowTitleText.gameObject.transform.localPosition;
        windowTitlePosition.x -= 150f;
        _windowTitleText.gameObject.transform.localPosition = windowTitlePosition;
    }

    protected void InitTabsByWorkshopGoToList()
    {
        WindowTab wt;

        wt = new WindowTabScrolling(this, WindowTab.TabContentWorkshopGoToList());
        // One tab, using the same icon as the workshop tab of the shop.
        wt.iconResourcePath = WindowTab.ICON_BUY_WORKSHOP_TAB;
        tabList.Add(wt);

        _windowTitleText.text = "Переход по цехам";
        // Same 150-unit left shift of the title's place.
        Vector3 windowTitlePosition = _windowTitleText.gameObject.transform.localPosition;
        windowTitlePosition.x -= 150f;
        _windowTitleText.gameObject.transform.localPosition = windowTitlePosition;
    }


    protected void InitTabsByShop()
    {
        WindowTab wt;

        // Three tabs in order: machines, materials, workshops.
        wt = new WindowTabScrolling(this, WindowTab.TabContentMachineShop());
        wt.iconResourcePath = WindowTab.ICON_BUY_MACHINE_TAB;
        tabList.Add(wt);
        
        wt = new WindowTabScrolling(this, WindowTab.TabContentMaterialShop());
        wt.iconResourcePath = WindowTab.ICON_BUY_MATERIALS_TAB;
        // Only the material tab carries a tabId, MATERIALSHOP_TABID.
        wt.tabId = WindowTab.MATERIALSHOP_TABID;
        tabList.Add(wt);

        wt = new WindowTabScrolling(this, WindowTab.TabContentWorkshopShop());
        wt.iconResourcePath = WindowTab.ICON_BUY_WORKSHOP_TAB;
        tabList.Add(wt);

        _windowTitleText.text = "Магазин";
    }

    protected void InitTabsByEmployeeShop()
    {
        WindowTab wt;

        wt = new WindowTabScrolling(this, WindowTab.TabContentWorkerShop());
        wt.iconResourcePath = WindowTab.ICON_BUY_WORKER_TAB;
        tabList.Add(wt);

        wt = new WindowTabScrolling(this, WindowTab.TabContentEngineerShop());
        wt.iconResourcePath = WindowTab.ICON_BUY_ENGINEER_TAB;
        // The engineer tab carries ENGINEERS_TABID; the worker and repairer tabs have none.
        wt.tabId = WindowTab.ENGINEERS_TABID;
        tabList.Add(wt);

        wt = new WindowTabScrolling(this, WindowTab.TabContentRepairerShop());
        wt.iconResourcePath = WindowTab.ICON_BUY_REPAIRER_TAB;
        tabList.Add(wt);

        // When IsBigScreen is false, a fourth tab is added, a plain non-scrolling WindowTab with
        // employee info; on big screens the shop has three tabs.
        if (!UIManager.IsBigScreen())
        {
            wt = new WindowTab(this, WindowTab.TabContentEmplInfo());
            wt.iconResourcePath = WindowTab.ICON_BUY_EMPLINFO_TAB;
            tabList.Add(wt);
        }
        _windowTitleText.text = "Нанять сотрудников";
    }

    protected void InitTabsByStore()
    {
        // Declared as WindowTabScrolling, since every tab here scrolls; both tabs get icons and
        // neither gets a tabId.
        WindowTabScrolling wt;

        wt = new WindowTabScrolling(this, WindowTab.TabContentMaterialStore());
        wt.iconResourcePath = WindowTab.ICON_BUY_MATERIALS_TAB;
        tabList.Add(wt);
        
        wt = new WindowTabScrolling(this, WindowTab.TabContentMachineStore());
        wt.iconResourcePath = WindowTab.ICON_BUY_MACHINE_TAB;
        tabList.Add(wt);

        _windowTitleText.text = "Склад";
    }

    protected void InitTabsByOrderList()
    {
        WindowTab wt;
        

        // Two tabs: all orders first, then active orders.
        wt = new WindowTabScrolling(this, WindowTab.TabContentOrderListAll());
        wt.iconResourcePath = WindowTab.ICON_ORDERLISTALL_TAB;
        tabList.Add(wt);

        wt = new WindowTabScrolling(this, WindowTab.TabContentOrderListActive());
        wt.iconResourcePath = WindowTab.ICON_ORDERLISTACTIVE_TAB;
        tabList.Add(wt);

        _windowTitleText.text = "Список заказов";
    }

    protected void InitTabsByResearch()
    {
        WindowTab wt;


        // Five tabs in order: technological, staff education, store, machines, premium.
        wt = new WindowTabScrolling(this, WindowTab.TabContentResearchTechnological());
        wt.iconResourcePath = WindowTab.ICON_RESEARCH_TECHNOLOGICAL_TAB;
        tabList.Add(wt);

        wt = new WindowTabScrolling(this, WindowTab.TabContentResearchEmplsEducation());
        wt.iconResourcePath = WindowTab.ICON_RESEARCH_EMPLSEDUCATION_TAB;
        tabList.Add(wt);
        
        wt = new WindowTabScrolling(this, WindowTab.TabContentResearchStore());
        wt.iconResourcePath = WindowTab.ICON_RESEARCH_STORE_TAB;
        tabList.Add(wt);

        wt = new WindowTabScrolling(this, WindowTab.TabContentResearchMachines());
        wt.iconResourcePath = WindowTab.ICON_RESEARCH_MACHINE_TAB;
        tabList.Add(wt);
        
        wt = new WindowTabScrolling(this, WindowTab.TabContentResearchPremium());
        wt.iconResourcePath = WindowTab.ICON_RESEARCH_PREMIUM_TAB;
        // Only the premium research tab carries a tabId.
        wt.tabId = WindowTab.PREMIUM_RESEARCH_TABID;
        tabList.Add(wt);

        _windowTitleText.text = "Исследования";
        // The research title moves right by 50 from its place, against the 150-unit left shift
        // used elsewhere.
        Vector3 windowTitlePosition = _windowTitleText.gameObject.transform.localPosition;
        windowTitlePosition.x += 50f;
        _windowTitleText.gameObject.transform.localPosition = windowTitlePosition;
    }

    protected void InitTabsEmplList()
    {
        WindowTab wt;

        // Three staff lists, reusing the worker, engineer and repairer icons of the employee shop.
        wt = new WindowTabScrolling(this, WindowTab.TabContentWorkerList());
        wt.iconResourcePath = WindowTab.ICON_BUY_WORKER_TAB;
        tabList.Add(wt);

        wt = new WindowTabScrolling(this, WindowTab.TabContentEngineerList());
        wt.iconResourcePath = WindowTab.ICON_BUY_ENGINEER_TAB;
        tabList.Add(wt);

        wt = new WindowTabScrolling(this, WindowTab.TabContentRepairerList());
        wt.iconResourcePath = WindowTab.ICON_BUY_REPAIRER_TAB;
        tabList.Add(wt);

        // The staff list hides the title instead of setting text; the next build shows it again.
        _windowTitleText.gameObject.SetActive(false);
    }

    protected override void Start()
    {
        // Only defers to the base Start.
        base.Start();

    }
	
}
