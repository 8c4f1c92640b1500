/*
 * Defines paid in-game services whose prices are in gold and which also grant experience. Static
 * factories build one description per service with its price, experience and text. The *MEMessage
 * helpers hand such a description to the main engineer message window. On purchase, DoBuy
 * dispatches on the service type; most handlers validate through gameManager.ValidateBuy, change
 * game state, commit the gold transaction and close windows. The premium service takes its icon,
 * price and purchase from the matching research state.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class PayableServiceItemDescription : ItemDescription
{
    /// <summary>
    /// Each value's ToString becomes the item id and its EnumDisplayTxt becomes the tile text, as
    /// set in the constructor.
    /// </summary>
    public enum ServiceType
    {
        [EnumDisplayTxt("Принять заказ автоматически")]
        BuyAll,
        [EnumDisplayTxt("Ускорить строительство")]
        AcceleratorWorkshop,
        [EnumDisplayTxt("Выдать зарплату всем сотрудникам")]
        PayAllSalary,
        [EnumDisplayTxt("Очистить все ящики")]
        ClearAllBoxes,
        [EnumDisplayTxt("Починить все станки")]
        RepairAllMachines,
        [EnumDisplayTxt("Премия главному инженеру")]
        MainEngineerPremium,
        [EnumDisplayTxt("Ускоренный ремонт")]
        FastRepairMachine,
        [EnumDisplayTxt("Капитальный ремонт")]
        OverhaulMachine
    }

    public const String RESOURCES_PATH_PAYABLE_SERVICE_ICONS = "PayableServiceIcons/";

    /// <summary>
    /// The BuyAll4OrderService factory stores the order here, and DoBuy casts it back to
    /// OrderDescription for BuyAll.
    /// </summary>
    protected ItemDescription itemDescription;

    /// <summary>
    /// Machine targeted by fast repair and overhaul. DoFastRepairMachine and DoOverhaulMachine
    /// dereference it, so those services come from the factories that set it.
    /// </summary>
    public MachineState machineStateOfService;
    
    protected ServiceType type;

    public PayableServiceItemDescription(ServiceType _type)
        : base(_type.ToString())
    {
        type = _type;
        tileTxt = _type.ToDescription();
    }

    /// <summary>
    /// Cached once it is found in the current game's list. A null result, or a state left from an
    /// earlier game, is searched for again on access.
    /// </summary>
    protected static ResearchState mainEngineerPremiumResearchState = null;
    public static ResearchState MainEngineerPremiumResearchState
    {
        get
        {
            if (mainEngineerPremiumResearchState == null || !Singleton.Instance.gameDataManager.researchList.Contains(mainEngineerPremiumResearchState))
            {
                mainEngineerPremiumResearchState = Singleton.Instance.
                    gameDataManager.researchList.Find(delegate (ResearchState x)
                    {
                        return x.ResearchType == ResearchDescription.ResearchType.PremiumMainEngineer;
                    });
            }
            return mainEngineerPremiumResearchState;
        }
    }

    public ServiceType Type
    {
        get
        {
            return type;
        }
    }

    public override String ResourcesPath()
    {
        return RESOURCES_PATH_PAYABLE_SERVICE_ICONS;
    }

    /// <summary>
    /// The premium service takes the research's icon when that research exists. Fast repair borrows
    /// the repair-all icon, which builds a new description and recounts broken machines on each
    /// call.
    /// </summary>
    public override String FullIconFileName()
    {
        String fullIconFileName = base.FullIconFileName();
        if (Type == ServiceType.MainEngineerPremium)
        {
            if (MainEngineerPremiumResearchState != null)
            {
                fullIconFileName = MainEngineerPremiumResearchState.ResearchDescription.FullIconFileName();
            }
        }
        else if (Type == ServiceType.FastRepairMachine)
        {
            fullIconFileName = RepairAllMachines().FullIconFileName();
        }
        return fullIconFileName;
    }

    /// <summary>
    /// Reports success without changing any state; the actual purchases happen in DoBuy and the Do*
    /// methods.
    /// </summary>
    public override Boolean BuyMethod(Singleton.Currency _currency)
    {
        bool isSuccess = true;
        return isSuccess;
    }

    public override void AddShopTileButtonListeners(Button _button, WindowTileIniter _shopTileIniter, Singleton.Currency _currency)
    {
        _button.onClick.AddListener(delegate
        {
            if (Singleton.Instance.gameManager.ValidateBuy(this, _currency, "Недостаточно денег для покупки"))
            {
                BuyMethod(_currency);
            }
        });
    }

    /// <summary>
    /// Wires the button to DoBuy. The scene object and the parent window are used only by the
    /// workshop acceleration branch.
    /// </summary>
    public void AddListenerBuyButton(Button _button, SceneObjectState _sceneObjectState, Singleton.Currency _currency, WindowController _parentWindow)
    {
        _button.onClick.AddListener(delegate
        {
            DoBuy(_sceneObjectState, _currency, _parentWindow);
        });
    }

    /// <summary>
    /// Routes by service type. AcceleratorWorkshop casts _sceneObjectState to WorkshopState, and
    /// the cast throws for any other state. BuyAll uses the order its factory stored.
    /// </summary>
    public void DoBuy(SceneObjectState _sceneObjectState, Singleton.Currency _currency, WindowController _parentWindow)
    {
        if (type == ServiceType.AcceleratorWorkshop)
        {
            BuyAccelerateConstructingWorkshop((WorkshopState)_sceneObjectState, _currency, _parentWindow);
        }
        else if (type == ServiceType.BuyAll)
        {
            BuyAll4Order.Run((OrderDescription)itemDescription, this);
        }
        else if (type == ServiceType.PayAllSalary)
        {
            Singleton.Instance.hrManager.PaySalaryAll();
        }
        else if (type == ServiceType.MainEngineerPremium)
        {
            // Buys the premium through the research's own BuyMethod in gold. Only if that succeeds
            // and the engineer window is open does the window close and the confirmation show.
            if (MainEngineerPremiumResearchState != null)
            {
                if (MainEngineerPremiumResearchState.ResearchDescription.BuyMethod(Singleton.Currency.Gold))
                {
                    if (MainEngineerMessageWindowController.Instance.gameObject.activeSelf)
                    {
                        MainEngineerMessageWindowController.Instance.CloseWindow();
                        InfoActionDialogController.Instance().ShowMessage("Отличное решение! Теперь завод будет работать гораздо эффективне!");
                    }
                }
            }
        }
        else if (type == ServiceType.ClearAllBoxes)
        {
            this.DoClearAllBoxes();
        }
        else if (type == ServiceType.RepairAllMachines)
        {
            this.DoRepairAllMachines();
        }
        else if (type == ServiceType.FastRepairMachine)
        {
            this.DoFastRepairMachine();
        }
        else if (type == ServiceType.OverhaulMachine)
        {
            this.DoOverhaulMachine();
        }
    }

    /// <summary>
    /// A failed gold check returns false with nothing changed. Otherwise it clears this one
    /// machine's broken flag, charges, and closes both windows.
    /// </summary>
    public Boolean DoFastRepairMachine()
    {
        Boolean isSuccess = true;
        if (Singleton.Instance.gameManager.ValidateBuy(this, Singleton.Currency.Gold, "Недостаточно монет.") == false)
        {
            return false;
        }

        machineStateOfService.SetBrokeValue(false);

        // The price is passed negated, so the transaction subtracts it from the player's gold.
        Singleton.Instance.gameDataManager.playerState.
                    CommitBuyTrans(Singleton.Currency.Gold, -PriceValue(Singleton.Currency.Gold), expUp);
        MainEngineerMessageWindowController.Instance.CloseWindow();
        WindowMachineStateController.Instance().CloseWindow();
        AnalyticsController.Instance.FastRepairMachineGameEvent();
        return isSuccess;
    }

    public Boolean DoOverhaulMachine()
    {
        Boolean isSuccess = true;
        if (Singleton.Instance.gameManager.ValidateBuy(this, Singleton.Currency.Gold, "Недостаточно монет.") == false)
        {
            return false;
        }

        // Resets wear to 0 first, so CalcNewStatus derives the machine's status from the new
        // value.
        machineStateOfService.degradation = 0;
        machineStateOfService.CalcNewStatus();

        Singleton.Instance.gameDataManager.playerState.
                    CommitBuyTrans(Singleton.Currency.Gold, -PriceValue(Singleton.Currency.Gold), expUp);
        MainEngineerMessageWindowController.Instance.CloseWindow();
        WindowMachineStateController.Instance().CloseWindow();
        AnalyticsController.Instance.OverhaulMachineGameEvent();
        return isSuccess;
    }


    public Boolean DoRepairAllMachines()
    {
        Boolean isSuccess = true;
        // The price is counted again, so machines that broke after the message was built are paid
        // for too.
        PayableServiceItemDescription counted = RepairAllMachines();
        priceGold = counted.priceGold;
        expUp = counted.expUp;
        if (Singleton.Instance.gameManager.ValidateBuy(this, Singleton.Currency.Gold, "Недостаточно монет.") == false)
        {
            return false;
        }
        
        // Every broken machine is repaired, at the price counted above.
        Singleton.Instance.machineManager.GetMachineList().FindAll(delegate (MachineState x)
        {
            return x.IsBroken;
        })
           .ForEach(delegate (MachineState _machineState)
           {
               if (_machineState.IsBroken)
               {
                   _machineState.SetBrokeValue(false);
               }
           });

        Singleton.Instance.gameDataManager.playerState.
                    CommitBuyTrans(Singleton.Currency.Gold, -PriceValue(Singleton.Currency.Gold), expUp);
        MainEngineerMessageWindowController.Instance.CloseWindow();
        AnalyticsController.Instance.RepairAllMachinesGameEvent();
        return isSuccess;
    }


    /// <summary>
    /// Clears product and trash boxes only where they are full; partly filled boxes stay. The flat
    /// price is charged even when no box was full.
    /// </summary>
    public Boolean DoClearAllBoxes()
    {
        Boolean isSuccess = true;
        if (Singleton.Instance.gameManager.ValidateBuy(this, Singleton.Currency.Gold, "Недостаточно монет.") == false)
        {
            return false;
        }

        foreach (MachineState machineState in Singleton.Instance.machineManager.GetMachineList())
        {
            if (machineState.BoxIsFull(MachineController.BoxType.Product))
            {
                machineState.ClearBox(MachineController.BoxType.Product);
            }

            if (machineState.BoxIsFull(MachineController.BoxType.Trash))
            {
                machineState.ClearBox(MachineController.BoxType.Trash);
            }
        }

      
        Singleton.Instance.gameDataManager.playerState.
                    CommitBuyTrans(Singleton.Currency.Gold, -PriceValue(Singleton.Currency.Gold), expUp);
        
        MainEngineerMessageWindowController.Instance.CloseWindow();
        AnalyticsController.Instance.ClearAllBoxesGameEvent();
        return isSuccess;
    }

    /// <summary>
    /// An already built workshop only gets a message, with no charge. Otherwise, after validation,
    /// the workshop is marked constructed and charged in _currency, the parent window closes, and
    /// PlayersTargetState.ProcessAll runs after the change.
    /// </summary>
    public void BuyAccelerateConstructingWorkshop(WorkshopState _workshopState, Singleton.Currency _currency, WindowController _parentWindow)
    {
        if (_workshopState.isConstructed)
        {
            InfoActionDialogController.Instance().ShowDialog("Цех уже построен!", InfoActionDialogController.LEFT_BUTTON_OK_TXT, string.Empty, null, null, false, InfoActionDialogController.COLOR_WHITE_STRING, InfoActionDialogController.COLOR_WHITE_STRING, InfoActionDialogController.DEFAULT_TITLE_TXT);
        }
        else
        {
            if (Singleton.Instance.gameManager.ValidateBuy(this, _currency, "Недостаточно денег для ускорения строительства"))
            {
                _workshopState.isConstructed = true;
                Singleton.Instance.gameDataManager.playerState.CommitBuyTrans(_currency, -PriceValue(_currency), expUp);
                _parentWindow.CloseWindow();
                PlayersTargetState.ProcessAll();
            }
        }
    }

    /// <summary>
    /// Each factory call builds a new instance with a fixed price and experience.
    /// </summary>
    public static PayableServiceItemDescription AccelerateConstructingWorkshopService()
    {
        return new PayableServiceItemDescription(ServiceType.AcceleratorWorkshop) { priceGold = 100, expUp = 60, description = "Стандартный цех будет построен сразу после оплаты." };
    }

    public static PayableServiceItemDescription BuyAll4OrderService(OrderDescription _orderDescription)
    {
        return new PayableServiceItemDescription(ServiceType.BuyAll) { priceGold = 1, expUp = 10, description = "Автоматическое принятие заказа с покупкой необходимых материалов, станков и наймом сотрудников.", itemDescription = _orderDescription };
    }

    public static PayableServiceItemDescription PayAllSalaryService()
    {
        return new PayableServiceItemDescription(ServiceType.PayAllSalary) { priceGold = 5, expUp = 10, description = "Выплатить зарплату всем сотрудникам сразу." };
    }

      
    public static PayableServiceItemDescription ClearAllBoxes()
    {
        return new PayableServiceItemDescription(ServiceType.ClearAllBoxes) { priceGold = 1, expUp = 5, description = "Очистка сразу всех заполненных ящиков с готовой продукцией и стружкой." };
    }


    /// <summary>
    /// Charges 1 gold and gives 3 experience per broken machine, counted at call time. Four broken
    /// machines give 4 gold and 12 experience; none gives 0.
    /// </summary>
    public static PayableServiceItemDescription RepairAllMachines()
    {
        PayableServiceItemDescription service = new PayableServiceItemDescription(ServiceType.RepairAllMachines);
        int countBroken = Singleton.Instance.machineManager.GetMachineList().FindAll(delegate (MachineState x)
        {
            return x.IsBroken;
        }).Count;
        service.priceGold = countBroken;
        service.expUp = 3 * countBroken;
        service.description = "Все сломанные станки будут моментально отремонтированы. \r\nНаличие свободных ремонтников не обязательно!\r\nСтоимость ремонта - 1 монета за каждый сломанный станок.";

        return service;
    }

    public static PayableServiceItemDescription FastRepairMachine(MachineState _machineState)
    {
        return new PayableServiceItemDescription(ServiceType.FastRepairMachine) { priceGold = 1, expUp = 5, machineStateOfService = _machineState,
            description = "Станок будет отремонтирован мгновенно и для его ремонта не потребуется ремонтник." };
    }

    /// <summary>
    /// The price is a share of the machine's own gold price, truncated to int: 90% for spec-offer
    /// machines and 30% otherwise, so 50 gold gives 45 or 15. Experience equals the machine's own.
    /// </summary>
    public static PayableServiceItemDescription OverhaulMachine(MachineState _machineState)
    {
        PayableServiceItemDescription service = new PayableServiceItemDescription(ServiceType.OverhaulMachine);
        if (_machineState.MachineDescription.isSpecOffer)
        {
            service.priceGold = (int)(_machineState.MachineDescription.priceGold * 0.9f);
        }
        else
        {
            service.priceGold = (int)(_machineState.MachineDescription.priceGold * 0.3f);
        }
        service.expUp = _machineState.MachineDescription.expUp;
        service.machineStateOfService = _machineState;
        service.description = "Выполните капитальный ремонт и получите совершенно новый станок с износом 0%. Ремонт будет произведён моментально!\r\nСтоимость ремонта равна 30% стоимости нового станка в Монетах для обычных станков и 90% стоимости для станков по спецпредложениям.";

        return service;
    }

    /// <summary>
    /// Copies price, experience and text from the premium research. Without that research, the
    /// service keeps its default values.
    /// </summary>
    public static PayableServiceItemDescription MainEngineerPremium()
    {
        PayableServiceItemDescription service = new PayableServiceItemDescription(ServiceType.MainEngineerPremium);
        if (MainEngineerPremiumResearchState != null)
        {
            service.priceGold = MainEngineerPremiumResearchState.ResearchDescription.priceGold;
            service.expUp = MainEngineerPremiumResearchState.ResearchDescription.expUp;
            service.description = MainEngineerPremiumResearchState.ResearchDescription.description;
        }

        return service;
    }

    /// <summary>
    /// The premium is disabled while its research has status Started. Salary payment follows the
    /// bottom button's state, and every other service stays enabled.
    /// </summary>
    public Boolean BuyButtonIsEnabled()
    {
        Boolean enabled = true;
        if (type == ServiceType.MainEngineerPremium)
        {
            if (MainEngineerPremiumResearchState != null)
            {
                enabled = MainEngineerPremiumResearchState.CurrentStatus != ResearchState.Status.Started;
            }
        }
        else if (type == ServiceType.PayAllSalary)
        {
            enabled = BotButtonsController.PayAllSalaryButtonIsActive();
        }
        // --- others ---

        return enabled;
    }

    /// <summary>
    /// Each helper builds a fresh description, so values such as the repair-all price reflect the
    /// state at display time. The machine helpers also pass the machine to the window.
    /// </summary>
    public static void PayAllSalaryMEMessage()
    {
        MainEngineerMessageWindowController.Instance.ShowMessage(PayAllSalaryService(), null);
    }

    public static void ClearAllBoxesMEMessage()
    {
        MainEngineerMessageWindowController.Instance.ShowMessage(ClearAllBoxes(), null);
    }

    public static void RepairAllMachinesMEMessage()
    {
        MainEngineerMessageWindowController.Instance.ShowMessage(RepairAllMachines(), null);
    }

    public static void MainEngineerPremiumMEMessage()
    {
        MainEngineerMessageWindowController.Instance.ShowMessage(MainEngineerPremium(), null);
    }

    public static void FastRepairMachineMEMessage(MachineState _machineState)
    {
        MainEngineerMessageWindowController.Instance.ShowMessage(FastRepairMachine(_machineState), _machineState);
    }

    public static void OverhaulMachineMEMessage(MachineState _machineState)
    {
        MainEngineerMessageWindowController.Instance.ShowMessage(OverhaulMachine(_machineState), _machineState);
    }
}
