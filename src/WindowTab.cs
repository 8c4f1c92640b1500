using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Represents one tab of a window: its button, a content descriptor, and the UI object built from
/// that descriptor. It also has static factories that build a descriptor for each kind of tab.
/// Activate and Deactivate swap the button background and arrow state, and show or hide the content
/// object. The content object is created on the first Activate and reused by later ones.
/// </summary>
public class WindowTab
{
    /// <summary>
    /// Compared against PREMIUM_RESEARCH_TABID in Activate. The empty default matches none of the
    /// id constants, so a tab with no id skips that check.
    /// </summary>
    public string tabId = string.Empty;
    /// <summary>
    /// Paths are loaded through Resources.Load, which resolves them inside a Resources folder and
    /// without a file extension.
    /// </summary>
    public const string ICON_BUY_MACHINE_TAB = "WindowElements/BuyMachinesTabIcon";
    public const string ICON_BUY_MATERIALS_TAB = "WindowElements/BuyMaterialsTabIcon";
    public const string ICON_BUY_WORKSHOP_TAB = "WindowElements/BuyWorkshopTabIcon";
    public const string ICON_BUY_WORKER_TAB = "WindowElements/BuyWorkerTabButtonIcon";
    public const string ICON_BUY_ENGINEER_TAB = "WindowElements/BuyEngineerTabButtonIcon";
    public const string ICON_BUY_REPAIRER_TAB = "WindowElements/BuyRepairerTabButtonIcon";
    public const string ICON_BUY_EMPLINFO_TAB = "WindowElements/EmplInfoTabIcon";
    public const string ICON_ORDERLISTALL_TAB = "WindowElements/OrderListAllTabIcon";
    public const string ICON_ORDERLISTACTIVE_TAB = "WindowElements/OrderListActiveTabIcon";
    public const string ICON_RESEARCH_TECHNOLOGICAL_TAB = "WindowElements/ResearchTechnoTabButtonIcon";
    public const string ICON_RESEARCH_EMPLSEDUCATION_TAB = "WindowElements/ResearchEmplsEduTabButtonIcon";
    public const string ICON_RESEARCH_STORE_TAB = "WindowElements/ResearchStoreTabButtonIcon";
    public const string ICON_RESEARCH_MACHINE_TAB = "WindowElements/ResearchMachinesTabButtonIcon";
    public const string ICON_RESEARCH_PREMIUM_TAB = "WindowElements/ResearchPremiumTabButtonIcon";
    /// <summary>
    /// ButtonChangeImage puts these on the tab button's Image: Activate uses the active background
    /// and Deactivate the not-active one.
    /// </summary>
    public const string BUTTONTAB_IMAGE_NOTACTIVE_RESOURSE = "WindowElements/TabNotActiveBackground";
    public const string BUTTONTAB_IMAGE_ACTIVE_RESOURSE = "WindowElements/TabActiveBackground";
    /// <summary>
    /// Label for the bottom button of the worker, engineer and repairer list tabs.
    /// </summary>
    public const string PAY_SALARY_TXT = "Выдать зарплату всем сотрудникам";
    /// <summary>
    /// Id strings. TabContentMachineList stores MACHINE_LIST_TABID in tabName, and Activate
    /// compares tabId against PREMIUM_RESEARCH_TABID.
    /// </summary>
    public const string ENGINEERS_TABID = "ENGINEERS_TABID";
    public const string MATERIALSHOP_TABID = "MATERIALSSHOP_TABID";
    public const string PREMIUM_RESEARCH_TABID = "PREMIUM_RESEARCH_TABID";
    public const string MACHINE_LIST_TABID = "MACHINE_LIST_TABID";

    /// <summary>
    /// Button whose Image is reskinned. If it is unassigned, ButtonChangeImage and both arrow calls
    /// do nothing.
    /// </summary>
    public GameObject tabButton;

    public WindowController windowController;
    /// <summary>
    /// Created from windowTabContent's background prefab on the first Activate and null until then.
    /// A Deactivate before any Activate therefore changes only the button.
    /// </summary>
    GameObject contentTileControl;
    /// <summary>
    /// Component read from contentTileControl once, when the object is created, and handed to
    /// InitContentTileController on every Activate.
    /// </summary>
    WindowContentController contentTileController;

    public string iconResourcePath;
    public int tabNum = 0;
    /// <summary>
    /// Set by the constructor. Its GetBackgroundPrefab decides which prefab is instantiated, and it
    /// is passed again on each re-init.
    /// </summary>
    public WindowTabContent windowTabContent;

    public WindowTab(WindowController _windowController, WindowTabContent _windowTabContent)
    {
        windowController = _windowController;
        windowTabContent = _windowTabContent;
    }

    /// <summary>
    /// The default passes the owning window and the given descriptor to Init. It runs on every
    /// Activate, not only the first, so the reused content object is set up again each time the tab
    /// is shown.
    /// </summary>
    public virtual void InitContentTileController(WindowContentController _contentTileController, WindowTabContent _tabContent)
    {
        _contentTileController.Init(windowController, _tabContent);
    }
    public void ButtonChangeImage(string _imageResourcePath)
    {
        // Unity's bool conversion is false for an unassigned or destroyed object, so a missing
        // button skips the sprite swap without error.
        if (tabButton)
        {
            Image image;
            Sprite sprite;

            // Resources.Load returns null when nothing exists at the path, which would leave the
            // image without a sprite.
            sprite = Resources.Load<Sprite>(_imageResourcePath);
            image = tabButton.GetComponent<Image>();
            image.sprite = sprite;
        }
    }
    /// <summary>
    /// Steps run in this order: button look, then the player target check, then build or reuse the
    /// content, then init, then show.
    /// </summary>
    public virtual void Activate()
    {
        ButtonChangeImage(BUTTONTAB_IMAGE_ACTIVE_RESOURSE);
        if (tabButton && tabButton.GetComponent<TabButtonIniter>())
        {
            // Activate passes false and Deactivate passes true. The call is made only when the
            // button carries a TabButtonIniter.
            tabButton.GetComponent<TabButtonIniter>().ValidateAndActivateArrow(false);
        }
        // Marks the target done only when this is the premium research tab and the target is still
        // active, so later openings of the tab have no further effect.
        if (tabId == PREMIUM_RESEARCH_TABID && PlayersTargetState.TargetIsActive(PlayersTargetState.TargetType.EduPremiumResearch)) 
        {
            PlayersTargetState.TargetSetDone(PlayersTargetState.TargetType.EduPremiumResearch);
        }

        // The prefab is instantiated only the first time. Later activations reuse the same object,
        // so anything it holds survives tab switches.
        if (contentTileControl == null)
        {
            contentTileControl = Singleton.Instance.gameManager.InstantiateUIObject(windowTabContent.GetBackgroundPrefab());
            // Passing false for worldPositionStays keeps the prefab's local layout under
            // contentPlace instead of preserving its world position.
            contentTileControl.transform.SetParent(windowController.contentPlace.transform, false);

            contentTileController = contentTileControl.GetComponent<WindowContentController>();
        }
        // Init runs before SetActive(true), so the object already reflects the current descriptor
        // when it becomes visible.
        InitContentTileController(contentTileController, windowTabContent);
        contentTileControl.SetActive(true);

    }
    /// <summary>
    /// Mirrors Activate: inactive background, arrow enabled, and content hidden but not destroyed,
    /// so the next Activate can reuse it.
    /// </summary>
    public virtual void Deactivate()
    {
        ButtonChangeImage(BUTTONTAB_IMAGE_NOTACTIVE_RESOURSE);
        if (tabButton && tabButton.GetComponent<TabButtonIniter>())
        {
            tabButton.GetComponent<TabButtonIniter>().ValidateAndActivateArrow(true);
        }
        if (contentTileControl != null)
        {
            contentTileControl.SetActive(false);
        }
    }
    /// <summary>
    /// Horizontal tab filled from the machine repository through the default scroll list created by
    /// WindowTabContentScroll's field initializer.
    /// </summary>
    public static WindowTabContent TabContentMachineShop()
    {
        WindowTabContentScroll windowTabContent = new WindowTabContentScrollH();
        windowTabContent.scrollItemList.InitFromList<ItemDescription>(Singleton.Instance.machineItemRepository.itemList);
        return windowTabContent;
    }
    /// <summary>
    /// Same as the machine shop, but the list comes from the material repository.
    /// </summary>
    public static WindowTabContent TabContentMaterialShop()
    {
        WindowTabContentScroll windowTabContent = new WindowTabContentScrollH();
        windowTabContent.scrollItemList.InitFromList<ItemDescription>(Singleton.Instance.materialItemRepository.itemList);
        return windowTabContent;
    }

    public static WindowTabContent TabContentWorkshopShop()
    {
        // The low horizontal variant takes its prefab from
        // WindowTabContentScrollHLow.GetBackgroundPrefab and also carries header and info text.
        WindowTabContentScroll windowTabContent = new WindowTabContentScrollHLow();
        windowTabContent.headerTxt = "Покупка нового цеха";
        windowTabContent.infoTxt = "Нажмите на блок с цехом, для того чтобы узнать подробную информацию.";
        windowTabContent.scrollItemList.InitFromList<ItemDescription>(Singleton.Instance.workshopItemRepository.itemList);
        return windowTabContent;
    }
    public static WindowTabContent TabContentWorkerShop()
    {
        WindowTabContentScroll windowTabContent = new WindowTabContentScrollHLow();
        windowTabContent.scrollItemList.InitFromList<ItemDescription>(Singleton.Instance.workerItemRepository.itemList);
        // The worker, engineer and repairer shop tabs set contentPanel to the employee info panel
        // prefab. Other factories leave it null.
        windowTabContent.contentPanel = Singleton.Instance.uiManager.prefabEmplInfoContentPanel;
        return windowTabContent;
    }
    public static WindowTabContent TabContentEngineerShop()
    {
        WindowTabContentScroll windowTabContent = new WindowTabContentScrollHLow();
        windowTabContent.scrollItemList.InitFromList<ItemDescription>(Singleton.Instance.engineerItemRepository.itemList);
        windowTabContent.contentPanel = Singleton.Instance.uiManager.prefabEmplInfoContentPanel;
        return windowTabContent;
    }
    public static WindowTabContent TabContentRepairerShop()
    {
        WindowTabContentScroll windowTabContent = new WindowTabContentScrollHLow();
        windowTabContent.scrollItemList.InitFromList<ItemDescription>(Singleton.Instance.repairerItemRepository.itemList);
        windowTabContent.contentPanel = Singleton.Instance.uiManager.prefabEmplInfoContentPanel;
        return windowTabContent;
    }

    public static WindowTabContent TabContentEmplInfo()
    {
        // Carries no list. It differs from the base descriptor only by returning
        // prefabEmplInfoWindowTab as its background prefab.
        WindowTabContent windowTabContent = new WindowTabContentEmplInfo();
        return windowTabContent;
    }

    public static WindowTabContent TabContentMachineStore()
    {
        WindowTabContentScroll windowTabContent = new WindowTabContentScrollH();
        // The specialised list is assigned before InitFromList. Replacing scrollItemList after
        // that call would throw away the filled list.
        windowTabContent.scrollItemList = new WindowTileListScrollMachineStore();
        windowTabContent.scrollItemList.InitFromList<MachineStoreCellState>(Singleton.Instance.gameDataManager.machineStoreList);
        // Set on this and the other factories whose lists come from game data or list helpers.
        // Here the flag is only stored.
        windowTabContent.needReinit = true;
        // The enlarger receives the store prices read from the singleton when this descriptor is
        // built.
        windowTabContent.enlargerDescription = new EnlargerDescriptionMachine(Singleton.Instance.priceStoreMachineRUB, Singleton.Instance.priceStoreMachineGold);
        return windowTabContent;

    }

    public static WindowTabContent TabContentMaterialStore()
    {
        WindowTabContentScroll windowTabContent = new WindowTabContentScrollH();
        // Same order as the machine store: first the specialised list, then filling it from game
        // data, then the flag and the enlarger.
        windowTabContent.scrollItemList = new WindowTileListScrollMaterialStore();
        windowTabContent.scrollItemList.InitFromList<MaterialStoreCellState>(Singleton.Instance.gameDataManager.materialStoreList);
        windowTabContent.needReinit = true;
        windowTabContent.enlargerDescription = new EnlargerDescriptionMaterial(Singleton.Instance.priceStoreMaterialRUB, Singleton.Instance.priceStoreMaterialGold);
        return windowTabContent;
    }
    public static WindowTabContent TabContentOrderListAll()
    {
        // Vertical list filled from the order repository. tabName is set to a fixed string.
        WindowTabContentScrollV windowTabContent = new WindowTabContentScrollV();
        windowTabContent.tabName = "TAB_NAME_ORDER_ALL";
        windowTabContent.scrollItemList.InitFromList<ItemDescription>(Singleton.Instance.orderItemRepository.itemList);
        windowTabContent.needReinit = true;
        // Only this factory selects the OrderStatus header panel; every other descriptor keeps
        // None.
        windowTabContent.headerPanel = WindowTabContentScrollV.HeaderPanel.OrderStatus;
        // Column headers are keyed by title. Dictionary.Add throws ArgumentException on a
        // duplicate key, so titles within one tab must differ. The numbers go to UIElementIniter
        // unchanged.
        windowTabContent.titleHeaderSet.Add("Заказчик", new UIElementIniter(new Vector2(0f, 0f), new Vector2(0f, 1f), new Vector2(0f, 1f), new Vector2(+5f, 0f), 0, 0, 0, 0, 150f, 0));
        windowTabContent.titleHeaderSet.Add("Описание", new UIElementIniter(new Vector2(0f, 0f), new Vector2(1f, 1f), new Vector2(0f, 1f), new Vector2(0f, 0f), +158f, -300f, 0, 0, 0, 0));
        windowTabContent.titleHeaderSet.Add("Доход", new UIElementIniter(new Vector2(1f, 0f), new Vector2(1f, 1f), new Vector2(1f, 1f), new Vector2(-198f, 0f), 0, 0, 0, 0, 85f, 0));
        return windowTabContent;
    }
    public static WindowTabContent TabContentOrderListActive()
    {
        WindowTabContentScrollV windowTabContent = new WindowTabContentScrollV();
        windowTabContent.tabName = "TAB_NAME_ORDER_ACTIVE";
        // Active orders come from gameDataManager rather than a repository and use their own list
        // type.
        windowTabContent.scrollItemList = new WindowTileListScrollOrderActive();
        windowTabContent.scrollItemList.InitFromList<OrderActiveState>(Singleton.Instance.gameDataManager.orderActiveList);
        windowTabContent.needReinit = true;
        windowTabContent.titleHeaderSet.Add("Описание", new UIElementIniter(new Vector2(0f, 0f), new Vector2(1f, 1f), new Vector2(0f, 1f), new Vector2(0f, 0f), +10f, -400f, 0, 0, 0, 0));
        windowTabContent.titleHeaderSet.Add("Прогресс", new UIElementIniter(new Vector2(1f, 0f), new Vector2(1f, 1f), new Vector2(1f, 1f), new Vector2(-277f, 0f), 0, 0, 0, 0, 98f, 0));
        windowTabContent.titleHeaderSet.Add("Управление", new UIElementIniter(new Vector2(1f, 0f), new Vector2(1f, 1f), new Vector2(1f, 1f), new Vector2(-70f, 0f), 0, 0, 0, 0, 98f, 0));
        return windowTabContent;
    }
    public static WindowTabContent TabContentResearchTechnological()
    {
        WindowTabContentScroll windowTabContent = new WindowTabContentScrollHLow();
        windowTabContent.headerTxt = "Новые технологии";
        windowTabContent.infoTxt = "Нажмите на блок с исследованием, чтобы узнать какие параметры оно улучшает.";
        // OfType keeps only ResearchState elements, dropping nulls too. ToList makes a new list,
        // and FindAll keeps entries whose kind is Technological. With no match the tab gets an
        // empty list. The research list is read once, when the descriptor is built.
        windowTabContent.scrollItemList.InitFromList<ResearchState>(Singleton.Instance.gameDataManager.researchList.OfType<ResearchState>().ToList().FindAll(x => x.ResearchDescription.Kind == ResearchDescription.ResearchKind.Technological));
        return windowTabContent;
    }
    public static WindowTabContent TabContentResearchEmplsEducation()
    {
        WindowTabContentScroll windowTabContent = new WindowTabContentScrollHLow();
        windowTabContent.headerTxt = "Обучение персонала";
        windowTabContent.infoTxt = "Нажмите на блок с исследованием, чтобы узнать какие параметры оно улучшает.";
        // Same filter chain with the EmplsEducation kind. The five research factories differ only
        // in kind and texts.
        windowTabContent.scrollItemList.InitFromList<ResearchState>(Singleton.Instance.gameDataManager.researchList.OfType<ResearchState>().ToList().FindAll(x => x.ResearchDescription.Kind == ResearchDescription.ResearchKind.EmplsEducation));
        return windowTabContent;
    }
    public static WindowTabContent TabContentResearchStore()
    {
        WindowTabContentScroll windowTabContent = new WindowTabContentScrollHLow();
        windowTabContent.headerTxt = "Расширение склада материалов";
        windowTabContent.infoTxt = "Нажмите на блок с исследованием, чтобы узнать какие параметры оно улучшает.";
        // Same filter chain, keeping research of the Store kind.
        windowTabContent.scrollItemList.InitFromList<ResearchState>(Singleton.Instance.gameDataManager.researchList.OfType<ResearchState>().ToList().FindAll(x => x.ResearchDescription.Kind == ResearchDescription.ResearchKind.Store));
        return windowTabContent;
    }

    public static WindowTabContent TabContentResearchMachines()
    {
        WindowTabContentScroll windowTabContent = new WindowTabContentScrollHLow();
        windowTabContent.headerTxt = "Новое оборудование";
        windowTabContent.infoTxt = "Нажмите на блок с исследованием, чтобы узнать какие параметры оно улучшает.";
        // Same filter chain, keeping research of the Machines kind.
        windowTabContent.scrollItemList.InitFromList<ResearchState>(Singleton.Instance.gameDataManager.researchList.OfType<ResearchState>().ToList().FindAll(x => x.ResearchDescription.Kind == ResearchDescription.ResearchKind.Machines));
        return windowTabContent;
    }
    public static WindowTabContent TabContentResearchPremium()
    {
        WindowTabContentScroll windowTabContent = new WindowTabContentScrollHLow();
        windowTabContent.headerTxt = "Премирование персонала";
        windowTabContent.infoTxt = "Нажмите на блок с исследованием, чтобы узнать какие параметры оно улучшает.";
        // Same filter chain, keeping research of the Premium kind.
        windowTabContent.scrollItemList.InitFromList<ResearchState>(Singleton.Instance.gameDataManager.researchList.OfType<ResearchState>().ToList().FindAll(x => x.ResearchDescription.Kind == ResearchDescription.ResearchKind.Premium));
        return windowTabContent;
    }

    /// <summary>
    /// Shared four-column header for the three employee list tabs. It must run once per descriptor,
    /// because a second call would add duplicate keys and throw.
    /// </summary>
    protected static void InitTitleHeaderSet4WorkerList(WindowTabContentScrollV _tab)
    {
        _tab.titleHeaderSet.Add("Уровень", new UIElementIniter(new Vector2(0f, 0f), new Vector2(0f, 1f), new Vector2(0.5f, 0.5f), new Vector2(+142f, 0f), 0, 0, 0, 0, 173f, 0));
        _tab.titleHeaderSet.Add("Состояние", new UIElementIniter(new Vector2(0f, 0f), new Vector2(0f, 1f), new Vector2(0.5f, 0.5f), new Vector2(+315f, 0f), 0, 0, 0, 0, 124.5f, 0));
        _tab.titleHeaderSet.Add("Зарплата", new UIElementIniter(new Vector2(0f, 0f), new Vector2(0f, 1f), new Vector2(0.5f, 0.5f), new Vector2(+458f, 0f), 0, 0, 0, 0, 130f, 0));
        _tab.titleHeaderSet.Add("Управление", new UIElementIniter(new Vector2(1f, 0f), new Vector2(1f, 1f), new Vector2(0.5f, 0.5f), new Vector2(-95f, 0f), 0, 0, 0, 0, 173f, 0));
    }

    public static WindowTabContent TabContentWorkerList()
    {
        // The instance is a WindowContentScrollVEmplListController. It is configured here only
        // through WindowTabContentScrollV members.
        WindowTabContentScrollV windowTabContent = new WindowContentScrollVEmplListController();
        windowTabContent.tabName = "TAB_NAME_WORKER_LIST";
        windowTabContent.scrollItemList = new WindowTileListScrollWorkerList();
        // The list type's static StateList supplies the employees to show.
        windowTabContent.scrollItemList.InitFromList<ManState>(WindowTileListScrollWorkerList.StateList());
        windowTabContent.needReinit = true;
        // The salary info panel flag is set only by the three employee list factories.
        windowTabContent.showSalaryInfoPanel = true;
        InitTitleHeaderSet4WorkerList(windowTabContent);
        // Wires the bottom button to the pay-all-salary message. Its activated flag stays true for
        // this descriptor.
        windowTabContent.ActivateBotButton(PAY_SALARY_TXT, PayableServiceItemDescription.PayAllSalaryMEMessage);
        return windowTabContent;
    }
    public static WindowTabContent TabContentEngineerList()
    {
        WindowTabContentScrollV windowTabContent = new WindowContentScrollVEmplListController();
        windowTabContent.tabName = "TAB_NAME_ENGINEER_LIST";
        windowTabContent.scrollItemList = new WindowTileListScrollEngineerList();
        windowTabContent.scrollItemList.InitFromList<ManState>(WindowTileListScrollEngineerList.StateList());
        windowTabContent.needReinit = true;
        windowTabContent.showSalaryInfoPanel = true;
        // ActivateBotButton and InitTitleHeaderSet4WorkerList write separate fields, so their
        // order here, reversed from TabContentWorkerList, has no effect.
        windowTabContent.ActivateBotButton(PAY_SALARY_TXT, PayableServiceItemDescription.PayAllSalaryMEMessage);
        InitTitleHeaderSet4WorkerList(windowTabContent);
        return windowTabContent;
    }
    public static WindowTabContent TabContentRepairerList()
    {
        WindowTabContentScrollV windowTabContent = new WindowContentScrollVEmplListController();
        windowTabContent.tabName = "TAB_NAME_REPAIRER_LIST";
        windowTabContent.scrollItemList = new WindowTileListScrollRepairerList();
        // Repairers come from their own list type's StateList, with the same header and bottom
        // button as the other employee lists.
        windowTabContent.scrollItemList.InitFromList<ManState>(WindowTileListScrollRepairerList.StateList());
        windowTabContent.needReinit = true;
        windowTabContent.showSalaryInfoPanel = true;
        windowTabContent.ActivateBotButton(PAY_SALARY_TXT, PayableServiceItemDescription.PayAllSalaryMEMessage);
        InitTitleHeaderSet4WorkerList(windowTabContent);
        return windowTabContent;
    }
    public static WindowTabContent TabContentWorkshopGoToList()
    {
        WindowTabContentScroll windowTabContent = new WindowTabContentScrollH();
        // This list alone sets a tile vertical offset and both screen scales. The defaults of 0.70
        // and 1.32 become 1.023 and 2.
        windowTabContent.tileOffsetYPos = 25f;
        windowTabContent.scrollItemList = new WindowTileListScrollWorkshopList();
        windowTabContent.scrollItemList.InitFromList<WorkshopState>(WindowTileListScrollWorkshopList.StateList());
        windowTabContent.ScaleTileBigScreen = 1.023f;
        windowTabContent.ScaleTileSmallScreen = 2f;
        windowTabContent.needReinit = true;
        return windowTabContent;
    }
    public static WindowTabContent TabContentPlayersTarget()
    {
        WindowTabContentScrollV windowTabContent = new WindowTabContentScrollV();
        windowTabContent.scrollItemList = new WindowTileListScrollPlayersTarget();
        // Player targets from gameDataManager, shown with three column headers.
        windowTabContent.scrollItemList.InitFromList<PlayersTargetState>(Singleton.Instance.gameDataManager.playersTargetList);
        windowTabContent.needReinit = true;
        windowTabContent.titleHeaderSet.Add("Описание", new UIElementIniter(new Vector2(0f, 0f), new Vector2(0f, 1f), new Vector2(0f, 1f), new Vector2(0f, 0f), +10, 0, 0, 0, 100f, 0));
        windowTabContent.titleHeaderSet.Add("Награда", new UIElementIniter(new Vector2(1f, 0f), new Vector2(1f, 1f), new Vector2(1f, 1f), new Vector2(-148f, 0f), 0, 0, 0, 0, 98f, 0));
        windowTabContent.titleHeaderSet.Add("Статус", new UIElementIniter(new Vector2(1f, 0f), new Vector2(1f, 1f), new Vector2(1f, 1f), new Vector2(-2f, 0f), 0, 0, 0, 0, 98f, 0));
        return windowTabContent;
    }
    public static WindowTabContent TabContentMachineList()
    {
        WindowTabContentScrollV windowTabContent = new WindowTabContentScrollV();
        windowTabContent.scrollItemList = new WindowTileListScrollMachineList();
        // Fills the list from the machines machineManager returns for the argument true.
        windowTabContent.scrollItemList.InitFromList<MachineState>(Singleton.Instance.machineManager.GetMachineList(true));
        windowTabContent.needReinit = true;
        windowTabContent.titleHeaderSet.Add("Станок", new UIElementIniter(new Vector2(0f, 0f), new Vector2(0f, 1f), new Vector2(0f, 1f), new Vector2(0f, 0f), +10, 0, 0, 0, 59.1f, 0));
        windowTabContent.titleHeaderSet.Add("Модель", new UIElementIniter(new Vector2(0f, 0f), new Vector2(0f, 1f), new Vector2(0f, 1f), new Vector2(0f, 0f), +75f, 0, 0, 0, 108.8f, 0));
        windowTabContent.titleHeaderSet.Add("Цех", new UIElementIniter(new Vector2(0f, 0f), new Vector2(0f, 1f), new Vector2(0f, 1f), new Vector2(0f, 0f), +186f, 0, 0, 0, 40f, 0));
        windowTabContent.titleHeaderSet.Add("Яшики", new UIElementIniter(new Vector2(0f, 0f), new Vector2(0f, 1f), new Vector2(0f, 1f), new Vector2(0f, 0f), +222f, 0, 0, 0, 70f, 0));
        windowTabContent.titleHeaderSet.Add("Статус", new UIElementIniter(new Vector2(0f, 0f), new Vector2(0f, 1f), new Vector2(0f, 1f), new Vector2(0f, 0f), +283f, 0, 0, 0, 150f, 0));
        windowTabContent.titleHeaderSet.Add("Износ", new UIElementIniter(new Vector2(0f, 0f), new Vector2(0f, 1f), new Vector2(0f, 1f), new Vector2(0f, 0f), +438.5f, 0, 0, 0, 123f, 0));
        windowTabContent.titleHeaderSet.Add("Управление", new UIElementIniter(new Vector2(1f, 0f), new Vector2(1f, 1f), new Vector2(0.5f, 0.5f), new Vector2(-77f, 0f), 0, 0, 0, 0, 130f, 0));
        // Unlike the other lists, tabName is set to a tab id constant, and it is assigned after
        // the headers.
        windowTabContent.tabName = MACHINE_LIST_TABID;
        return windowTabContent;
    }
}

/// <summary>
/// Base descriptor. It chooses the background prefab and holds optional texts, a panel and flags,
/// but no item list.
/// </summary>
public class WindowTabContent
{
    public virtual GameObject GetBackgroundPrefab()
    {
        return Singleton.Instance.uiManager.prefabWindowContent;
    }
    public string tabName;
    public bool needReinit;
    public ItemDescription.ItemPrefabType itemPrefabType;

    public string headerTxt;
    public string infoTxt;
    public GameObject contentPanel;
    /// <summary>
    /// Returns a zero offset by default. The method is virtual so subclasses can shift the tab
    /// button.
    /// </summary>
    public virtual Vector3 TabButtonOffset()
    {
        return Vector3.zero;
    }
}
public class WindowTabContentEmplInfo : WindowTabContent
{
    public override GameObject GetBackgroundPrefab()
    {
        return Singleton.Instance.uiManager.prefabEmplInfoWindowTab;
    }
}
/// <summary>
/// Each instance starts with its own new WindowTileListScroll. Factories either fill it directly or
/// replace it with a specialised list first.
/// </summary>
public abstract class WindowTabContentScroll : WindowTabContent
{
    public EnlargerDescription enlargerDescription;
    public WindowTileListScroll scrollItemList = new WindowTileListScroll();

    public float tileOffsetYPos = 0;

    /// <summary>
    /// Tile scales default to 0.70 on big screens and 1.32 on small ones. The properties are plain
    /// get/set with no range check.
    /// </summary>
    protected float scaleTileBigScreen = .70f;
    public float ScaleTileBigScreen
    {
        get { return scaleTileBigScreen; }
        set { scaleTileBigScreen = value; }
    }
    protected float scaleTileSmallScreen = 1.32f;
    public float ScaleTileSmallScreen
    {
        get { return scaleTileSmallScreen; }
        set { scaleTileSmallScreen = value; }
    }
}
/// <summary>
/// Differs from its base only in returning the horizontal scroll prefab.
/// </summary>
public class WindowTabContentScrollH : WindowTabContentScroll
{
    public override GameObject GetBackgroundPrefab()
    {
        return Singleton.Instance.uiManager.prefabWindowContentScrollH;
    }
}
public class WindowTabContentScrollHLow : WindowTabContentScrollH
{
    public override GameObject GetBackgroundPrefab()
    {
        return Singleton.Instance.uiManager.prefabWindowContentScrollHLow;
    }
}
/// <summary>
/// Vertical descriptor with optional top and bottom buttons, column headers, a header panel choice
/// and a salary panel flag.
/// </summary>
public class WindowTabContentScrollV : WindowTabContentScroll
{
    protected string topButtonText;
    protected UnityEngine.Events.UnityAction topButtonAction;
    /// <summary>
    /// Both buttons stay inactive until their Activate method is called. Nothing in this class
    /// turns them off again.
    /// </summary>
    protected bool topButtonActivated = false;

    protected string botButtonText;
    protected UnityEngine.Events.UnityAction botButtonAction;
    protected bool botButtonActivated = false;

    public string TopButtonText { get { return topButtonText; } }
    public UnityEngine.Events.UnityAction TopButtonAction { get { return topButtonAction; } }
    public bool TopButtonActivated { get { return topButtonActivated; } }

    public string BotButtonText { get { return botButtonText; } }
    public UnityEngine.Events.UnityAction BotButtonAction { get { return botButtonAction; } }
    public bool BotButtonActivated { get { return botButtonActivated; } }

    /// <summary>
    /// Filled by the factories with one entry per column title. It starts empty, so a vertical tab
    /// without headers has none.
    /// </summary>
    public Dictionary<string, UIElementIniter> titleHeaderSet = new Dictionary<string, UIElementIniter>();

    public enum HeaderPanel { None, OrderStatus }
    public HeaderPanel headerPanel = HeaderPanel.None;

    public bool showSalaryInfoPanel;

    public override GameObject GetBackgroundPrefab()
    {
        return Singleton.Instance.uiManager.prefabWindowContentScrollV;
    }

    /// <summary>
    /// Returns the base zero offset unchanged.
    /// </summary>
    public override Vector3 TabButtonOffset()
    {
        return base.TabButtonOffset();
    }

    /// <summary>
    /// Stores the text and action together and sets the flag. A later call overwrites both values.
    /// </summary>
    public void ActivateTopButton(string _buttonText, UnityEngine.Events.UnityAction _buttonAction)
    {
        topButtonText = _buttonText;
        topButtonAction = _buttonAction;
        topButtonActivated = true;
        return;
    }
    public void ActivateBotButton(string _buttonText, UnityEngine.Events.UnityAction _buttonAction)
    {
        botButtonText = _buttonText;
        botButtonAction = _buttonAction;
        botButtonActivated = true;
        return;
    }

    /// <summary>
    /// Always true here. It is virtual so a subclass can disable the bottom button.
    /// </summary>
    public virtual bool BotButtonEnable()
    {
        return true;
    }
}

/// <summary>
/// Behaves as WindowTab: the constructor and Deactivate only forward to the base.
/// </summary>
public class WindowTabScrolling : WindowTab
{
    public WindowTabScrolling(WindowController _windowController, WindowTabContent _windowTabContent)
        : base(_windowController, _windowTabContent)
    {
        return;
    }

    public override void Deactivate()
    {
        base.Deactivate();
        return;
    }
}
