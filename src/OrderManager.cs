/*
 * Starts, cancels and advances active orders. TakeOrder turns an order description and the chosen
 * machines into an OrderActiveState. It tags the machines and their worker and engineer with the
 * order id, spends the order's materials, registers the state and sets it to processing.
 * UpdateStates advances every active order's time, and RefrashOrdersAlarmCircle shows how many
 * orders are visible.
 */
using System.Collections.Generic;
using System.Linq;

public class OrderManager {

    public void RunOrderSelectMode(OrderDescription _orderDescription) {
        OrderSelectMode.Instance.Run(_orderDescription);
    }

    /// <summary>
    /// On cancel the machines' OrderId is cleared, while the staff still receive the order id
    /// together with the cancel flag; repairers are not touched.
    /// </summary>
    public void SetOrderId2States(List<MachineState> _machineList, string _orderId, bool _isCancel) {
        foreach (MachineState machineState in _machineList) {
            machineState.OrderId = _isCancel ? string.Empty : _orderId;
            SetOrderId2ManState(machineState.GetEmplState(ManState.ManType.Worker), _orderId, _isCancel);
            SetOrderId2ManState(machineState.GetEmplState(ManState.ManType.Engineer), _orderId, _isCancel);
        }
    }

    protected void SetOrderId2ManState(ManState _manState, string _orderId, bool _isCancel) {
        if (_manState != null) {
            _manState.SetLastOrderId(_orderId, _isCancel);
        }
    }

    /// <summary>
    /// GameManager.canSave stays false for the whole setup. The state is added to orderActiveList
    /// before its stop intervals, status and states are computed.
    /// </summary>
    public void TakeOrder(OrderDescription _orderDescription, List<MachineState> _selectedMachines) {
        GameManager.canSave = false;
        Singleton.Instance.uiManager.HideUITileOrder(_orderDescription, "TAB_NAME_ORDER_ALL");

        OrderActiveState orderActiveState = new OrderActiveState(_orderDescription.ItemId, Singleton.Instance.workshopState.WorkshopId, _selectedMachines);
        SetOrderId2States(_selectedMachines, _orderDescription.ItemId, false);

        Singleton.Instance.materialManager.SpendMaterials(_orderDescription);
        Singleton.Instance.gameDataManager.orderActiveList.Add(orderActiveState);
        orderActiveState.CalcStopIntervals();
        orderActiveState.SetStatus(OrderActiveState.Status.Process);
        orderActiveState.InitStates();
        orderActiveState.CalcNewStatus();

        PlayersTargetEduState.DoneEducation();
        PlayersTargetHintManager.ShowHint(PlayersTargetHintManager.HintType.FirstOrderIsTaken);
        PlayersTargetState.ProcessAllActive();
        RefrashOrdersAlarmCircle();

        GameManager.canSave = true;
    }

    public void CancelOrderDialog(OrderActiveState _orderActiveState) {
        InfoActionDialogController.Instance().ShowDialog(
            "Вы действительно хотите отменить данный заказ?", "Да", "Нет",
            () => {
            CancelOrder(_orderActiveState);
            }, null
        );
    }

    /// <summary>
    /// A completed order cannot be cancelled. The order info window is closed either way, and
    /// _showError decides whether the message appears.
    /// </summary>
    public void CancelOrder(OrderActiveState _orderActiveState, bool _showError = true) {
        if (_orderActiveState.CurStatus != OrderActiveState.Status.Completed) {
            _orderActiveState.SetStatus(OrderActiveState.Status.Cancelled);
            WindowOrdersInfoController.Instance().CloseIfActive();
        } else {
            // заказ был выполнен, невозможно отменить
            WindowOrdersInfoController.Instance().CloseIfActive();
            if (_showError) {
                InfoActionDialogController.Instance().ShowDialog("Заказ уже выполнен", InfoActionDialogController.LEFT_BUTTON_OK_TXT);
            }
        }
    }

    public void UpdateStates() {
        // Iterates over a copy, so orderActiveList can change during IncProcessedTime without
        // breaking the loop.
        foreach (OrderActiveState orderActiveState in Singleton.Instance.gameDataManager.orderActiveList.ToList()) {
            orderActiveState.IncProcessedTime();
        }
    }

    public static void RefrashOrdersAlarmCircle() {
        // The badge is shown only when at least one order is visible, with the count as its text.
        int qty = Singleton.Instance.orderItemRepository.itemList.FindAll(x => x.Visible()).Count;
        Singleton.Instance.uiManager.orderAlarmCircle.SetActive(qty > 0);
        Singleton.Instance.uiManager.orderAlarmText.text = Singleton.Int2Str(qty);
    }

}
