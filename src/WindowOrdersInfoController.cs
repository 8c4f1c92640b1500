/*
 * Shows one order in a reusable window, either an offered order (ShowOrderInfoWindowAll) or one
 * already taken (ShowOrderInfoWindowActive). Both set isActiveOrder, orderActiveState and
 * orderDescription. DoShowWindow then fills texts, label visibility, three horizontal item scrolls
 * and buttons before the window is shown. While a taken order is shown, Update refreshes its
 * remaining time and status each frame; CloseWindow clears both order references, which stops that
 * refresh. Taking, cancelling, buying everything and jumping to the workshop are handed to other
 * managers.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class WindowOrdersInfoController : WindowController
{
    //components
    public Text windowTitleText;
    public Text orderDescriptionText;
    public Text custNameText;
    public Text productionTimeText;
    public Text productionTimeActiveText;
    public Text profitText;
    public Text workhopText;
    public Text orderStateText;
    public Text custNameLabel;
    public Text workshopLabel;
    public Text orderStateLabel;
    public Text expUpText;
    public Button cancelOrderButton;    
    public Button acceptButton;
    public Button buyAllButton;
    public GameObject machineScrollPlace;
    public GameObject emplScrollPlace;
    public GameObject materialScrollPlace;
    public Color redColorStatusText;
    
    
    
    //vars
    private WindowContentScrollHOrderInfoController machineScrollController;
    private WindowContentScrollHOrderInfoController emplScrollController;
    private WindowContentScrollHOrderInfoController materialScrollController;
    public bool isBkp = false;//флаг указывающий, что скрипт принадлежит окну-бэкапу
    protected OrderDescription orderDescription;
    protected OrderActiveState orderActiveState;
    /// <summary>
    /// True for a taken order; it decides which of the accept, cancel and buy-all buttons appear.
    /// </summary>
    protected bool isActiveOrder;
    protected bool windowIsInited;
    protected int windowTime;
    
    private static WindowOrdersInfoController instance;
    
    public static WindowOrdersInfoController Instance()
    {
        if(!instance)
        {
            // Searches inactive objects too and picks the first window not flagged isBkp, so a
            // backup copy is never returned.
            instance = Resources.FindObjectsOfTypeAll<WindowOrdersInfoController>().ToList<WindowOrdersInfoController>().Find(x => !x.isBkp);   
            if(!instance)
            {
                Debug.LogError("WindowOrdersInfoController не найден");
            }   
        }
        return instance;
    }
    
    protected override void ShowWindow(int _activeTabNum = 0)
    {
        // The hint check below relies on orderActiveState being set before this call, which both
        // show methods do before DoShowWindow.
        base.ShowWindow(_activeTabNum);
        
        //PlayersTargetHintManager
        if(orderActiveState == null)
        {
            //для заказа из мегафона
            PlayersTargetHintManager.ShowHint(PlayersTargetHintManager.HintType.OrderInfoWindowHint); 
        }
    }
    
    public override void CloseWindow()
    {
        // Order list availability is refreshed before the base close; the references are cleared
        // afterwards, which stops Update from touching this order.
        WindowTileIniterOrderListAll.UpdateStateAvailableAllActive();
        base.CloseWindow();
        orderDescription = null;
        orderActiveState = null;
    }
    
    protected void InitScrollControllers()
    {
        // Components are looked up once and cached, but orderDescription is reassigned on every
        // call because the same window shows different orders.
        if(machineScrollController == null)
        {
            machineScrollController = machineScrollPlace.GetComponent<WindowContentScrollHOrderInfoController>();
        }
        if(emplScrollController == null)
        {
            emplScrollController = emplScrollPlace.GetComponent<WindowContentScrollHOrderInfoController>();
        }
        if(materialScrollController == null)
        {
            materialScrollController = materialScrollPlace.GetComponent<WindowContentScrollHOrderInfoController>();
        }
        machineScrollController.orderDescription = orderDescription;
        emplScrollController.orderDescription = orderDescription;
        materialScrollController.orderDescription = orderDescription;
    }
    
    protected bool BuyAllButtonIsActive()
    {
        // Buy-all needs an order not yet taken and at least one completed order. For a special
        // offer it also requires that the first machine in its list is the current offer machine,
        // or that the order's machines are available.
        bool ret = !isActiveOrder && (Singleton.Instance.gameDataManager.doneOrderCounter > 0);
        if(orderDescription.isSpecOffer)
        {
            MachineDescription machineDescription = orderDescription.machineList.Keys.First();
            ret = ret && (Singleton.Instance.gameDataManager.specOfferManager.IsCurrentMachine(machineDescription) || orderDescription.MachinesIsAivailable());
        }
        return ret;
    }
    
    protected void InitButtons()
    {
        cancelOrderButton.gameObject.SetActive(isActiveOrder);        
        buyAllButton.gameObject.SetActive(BuyAllButtonIsActive());
        // Always interactable when shown, and only its visibility depends on BuyAllButtonIsActive;
        // accept is interactable only if the order can be taken.
        UIManager.SetButtonInteractable(buyAllButton, true);
        acceptButton.gameObject.SetActive(!isActiveOrder);
        UIManager.SetButtonInteractable(acceptButton, orderDescription.CanTake());
    }
    
    public string BuildOrderDescriptionString()
    {
        // Rich text with the customer name in cyan, followed by the order text.
        return string.Format("<color=#00ffff>{0}: </color>{1}", orderDescription.custName, orderDescription.description);
    }
    
    public void InitWindowControlsIfActive()
    {
        if(gameObject.activeSelf)
        {
            InitWindowControls();
        }
    }
    
    public void InitWindowControls()
    {
        InitScrollControllers();        
        orderDescriptionText.text = BuildOrderDescriptionString();
        custNameText.text = orderDescription.custName;
        // Both time texts start from the estimated production time; for a taken order they are
        // overwritten below with the remaining time.
        productionTimeText.text = UIManager.Int2TimeStr((int)orderDescription.CalcProductionTime(orderActiveState));
        productionTimeActiveText.text = UIManager.Int2TimeStr((int)orderDescription.CalcProductionTime(orderActiveState));
        profitText.text = UIManager.BuildProfitOrderTextMultiColor(orderDescription, "и ", true);
        expUpText.text = orderDescription.ExpUpStr();
        // Workshop, customer and state labels appear only for a taken order; the description and
        // estimated time appear only for an offered one.
        workshopLabel.gameObject.SetActive(orderActiveState != null);
        custNameLabel.gameObject.SetActive(orderActiveState != null);
        orderStateLabel.gameObject.SetActive(orderActiveState != null);
        orderDescriptionText.gameObject.SetActive(orderActiveState == null);
        productionTimeText.transform.parent.gameObject.SetActive(orderActiveState == null);
        productionTimeActiveText.transform.parent.gameObject.SetActive(orderActiveState != null);        
        if(orderActiveState != null)
        {
            // Remaining time is total minus processed, e.g. 3600 - 1200 gives 2400, truncated to
            // int.
            windowTime = (int)(orderActiveState.TotalTime - orderActiveState.ProcessedTime);
            productionTimeText.text = UIManager.Int2TimeStr(windowTime);
            productionTimeActiveText.text = UIManager.Int2TimeStr(windowTime);
            // Status text is white while the order is in Process and red in any other status.
            orderStateText.color = (orderActiveState.CurStatus == OrderActiveState.Status.Process) ? Color.white : Color.red;
            orderStateText.text = orderActiveState.CurStatus.ToDescription();
            WorkshopState workshopState = Singleton.Instance.gameDataManager.workshopList.Find(x => x.WorkshopId == orderActiveState.WorkshopId);
            if(workshopState != null)
            {
                workhopText.text = workshopState.WorkshopName;
            }
            else
            {
                // An id with no matching workshop leaves the workshop text empty.
                workhopText.text = string.Empty;
            }
        }
        // Each scroll is built from the keys of the order's machine, employee and material
        // dictionaries.
        machineScrollController.Init(this, CreateTabContent(orderDescription.machineList.Keys.OfType<ItemDescription>().ToList<ItemDescription>()));
        emplScrollController.Init(this, CreateTabContent(orderDescription.manList.Keys.OfType<ItemDescription>().ToList<ItemDescription>()));
        materialScrollController.Init(this, CreateTabContent(orderDescription.materialList.Keys.OfType<ItemDescription>().ToList<ItemDescription>()));
        InitButtons();
    }
    
    protected void DoShowWindow()
    {
        // Controls are filled before ShowWindow so the window opens with the current order's data.
        windowIsInited = true;        
        InitWindowControls();
        ShowWindow(0);
    }
    
    public void ShowOrderInfoWindowAll(OrderDescription _orderDescription)
    {
        isActiveOrder = false;
        orderActiveState = null;        
        orderDescription = _orderDescription;
        DoShowWindow();
    }
    
    public void ShowOrderInfoWindowActive(OrderActiveState _orderActiveState)
    {
        isActiveOrder = true;
        orderActiveState = _orderActiveState;
        orderDescription = _orderActiveState.OrderDescription;
        DoShowWindow();
    }
    
    public WindowTabContentScroll CreateTabContent(List<ItemDescription> _itemList)
    {
        // Each call builds fresh content flagged with needReinit for the given item list.
        WindowTabContentScroll ret = new WindowTabContentScrollH();
        ret.scrollItemList.InitFromList(_itemList);
        ret.itemPrefabType = ItemDescription.ItemPrefabType.OrderInfoItem;
        ret.needReinit = true;
        return ret;
    }
    
    public void TakeOrder()
    {
        // Kept in a local because CloseWindow sets orderDescription to null before the order
        // manager needs it.
        OrderDescription orderDescriptionBak = orderDescription;
        CloseWindow();
        Singleton.Instance.orderManager.RunOrderSelectMode(orderDescriptionBak);
    }
    
    public void CancelOrder()
    {
        Singleton.Instance.orderManager.CancelOrderDialog(orderActiveState);
    }
    
    public void CloseIfActive()
    {
        if(gameObject.activeSelf)
        {
            CloseWindow();
        }
    }

    protected override void Update()
    {
        base.Update();
        if(orderActiveState != null)
        {           
            // Refreshes remaining time and status every frame; here a non-Process status uses
            // redColorStatusText instead of Color.red.
            productionTimeActiveText.text = orderActiveState.TimeLeftStr();
            orderStateText.color = (orderActiveState.CurStatus == OrderActiveState.Status.Process) ? Color.white : redColorStatusText;
            orderStateText.text = orderActiveState.CurStatus.ToDescription();
        }
    }
    
    public void BuyAll4Order()
    {
        MainEngineerMessageWindowController.Instance.ShowMessage(PayableServiceItemDescription.BuyAll4OrderService(orderDescription), null, true);
    }
    
    public void GoToWorkshop()
    {
        // Does nothing for an offered order or for a taken order with an empty workshop id.
        if(orderActiveState != null && orderActiveState.WorkshopId != string.Empty)
        {
            //имитация перехода на заданный станок
            Singleton.Instance.gameManager.GoToWorkshop(orderActiveState.WorkshopId, true);
        }
    }
}
