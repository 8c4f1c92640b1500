using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Режим выбора станков для выполнения заказа игрока
/// </summary>
public class OrderSelectMode {

	/// <summary>
	/// Описание заказа
	/// </summary>
	protected OrderDescription orderDescription;
	/// <summary>
	/// Список станков
	/// </summary>
	protected Dictionary<MachineDescription, int> machineList = new Dictionary<MachineDescription, int>();
	/// <summary>
	/// Список выбранных станков
	/// </summary>
	public List<MachineState> SelectedMachines {
		// Returns a copy, so callers cannot add to or remove from the selection through this
		// property.
		get { return selectedMachines.ToList<MachineState>(); }
	}
	protected List<MachineState> selectedMachines = new List<MachineState>();
	/// <summary>
	/// Доступные для выбора станки
	/// </summary>
	protected List<MachineState> availableMachines = new List<MachineState> ();

	/// <summary>
	/// Признак, означающий, что режим выбра запущен
	/// </summary>
	protected bool isRunned;
	/// <summary>
	/// Признак, означающий, что режим запущен
	/// </summary>
	public bool IsRunned {
		get { return isRunned; }
	}
	/// <summary>
	/// Режим запущен в автоматическом режиме?
	/// </summary>
	protected bool isAuto;

	/// <summary>
	/// Created lazily on first access and never replaced; all callers share one selection state.
	/// </summary>
	private static OrderSelectMode instance;
	public static OrderSelectMode Instance {
		get {
			if (instance == null) {
				instance = new OrderSelectMode();
			}
			return instance;
		}
	}

	/// <summary>
	/// Запуск режима выбора станков
	/// </summary>
	/// <param name="_orderDescription">Описание заказа</param>
	public void Run(OrderDescription _orderDescription, bool _isAuto = false) {
		// Reset runs before the new order is stored, so any selection left from an earlier run is
		// discarded rather than merged.
		Reset();
		isRunned = true;
		isAuto = _isAuto;
		orderDescription = _orderDescription;
		// Copied so that removing satisfied machine types below does not change the order's own
		// list.
		machineList = new Dictionary<MachineDescription, int>(orderDescription.machineList);
		availableMachines = orderDescription.GetAvailableMachines();
		// если режим запущен в ручном режиме то оформляем запуск режима для игрока
		if (!isAuto) {
			foreach (MachineState ms in availableMachines) {
				ms.GetController<MachineController>().SelectMode(true);
			}
			UIManager.CloseAllWindows();
			// вывод сообщения о том что необходимо выбрать станки
			OkCancelGlobalDialogController.Instance().ShowDialog(null,
				this.Cancel, 
				"Выберите станки для выполнения заказа",
				false,
				true);
			PlayersTargetHintManager.ShowHint(PlayersTargetHintManager.HintType.SelectMachines4Order);
		}
	}

	/// <summary>
	/// Запускает режим в автоматическом режиме
	/// </summary>
	/// <param name="_orderDescription">Описание заказа</param>
	public bool RunAutoMode(OrderDescription _orderDescription) {
		bool res = true;
		Run(_orderDescription, true);
		// Every available machine whose description the order asks for is offered in turn; once a
		// type's count is met its key is removed, so later machines of that type are skipped.
		foreach (MachineState ms in availableMachines) {
			if (machineList.ContainsKey(ms.MachineDescription)) {
				SelectMachine(ms);
			}
		}
		// Still running after offering every machine means at least one required type could not be
		// filled; Stop was never reached and the order was not taken.
		if (IsRunned) {
			// Заказ не прошел, отмена
			res = false;
			Debug.LogError("Ошибка автоматического принятия заказа");
			// Reset clears the state but not the flag, so isRunned is cleared separately.
			Reset();
			isRunned = false;
			InfoActionDialogController.Instance().ShowDialog("Не удалось принять заказ автоматически. Пропробуйте сделать это вручную.",
				string.Empty,
				string.Empty,
				null,
				null,
				false,
				InfoActionDialogController.COLOR_WHITE_STRING,
				InfoActionDialogController.COLOR_WHITE_STRING,
				InfoActionDialogController.DEFAULT_TITLE_TXT);
		} else {
			SoundManager.Instance().PlayChoiseMachine2Order();
		}
		return res;
	}

	/// <summary>
	/// Отмена запуска режима выбора станков
	/// </summary>
	public void Cancel() {
		isRunned = false;
		// Only the manual mode switched machines into select mode, so only it switches them back.
		if (!isAuto) {
			foreach (MachineState ms in availableMachines) {
				ms.GetController<MachineController>().SelectMode(false);
			}
		}
		Reset();
	}

	/// <summary>
	/// Выбор станка
	/// </summary>
	/// <param name="_machineState">Состояние станка </param>
	public void SelectMachine(MachineState _machineState) {
		// Selections made while the mode is not running are ignored.
		if (isRunned) {
			if (!isAuto) SoundManager.Instance().PlayChoiseMachine2Order();
			selectedMachines.Add(_machineState);
			MachineDescription md = _machineState.GetMachineDescription();
			// Если выбрано достаточное количество станков, то остальные станки не выбираются
			if (selectedMachines.FindAll(x => x.typeOfMachine == _machineState.typeOfMachine).Count >= machineList[md]) {
				// Remove is repeated for each machine of the type, but after the first call the
				// key is already gone and the rest have no effect.
				foreach (MachineState ms in availableMachines.FindAll(x => x.typeOfMachine == _machineState.typeOfMachine)) {
					if (!isAuto) ms.GetController<MachineController>().SelectMode(false);
					machineList.Remove(md);
				}
			}
			// Изменяем количество привязанных рабочих (если это необходимо)
			_machineState.ReattachEmplsByLvl(orderDescription.NeedEmplsLvl());
			// Если все необходимые станки выбраны, то выход из режима выбора станков
			if (machineList.Count == 0) {
				Stop();
			}
		}
	}

	protected void Stop() {
		isRunned = false;
		if (!isAuto) {
			OkCancelGlobalDialogController.Instance().CloseWindow();
		}
		// The order is handed over with the current selection list; Reset later replaces that
		// field with a new list rather than clearing it.
		Singleton.Instance.orderManager.TakeOrder(orderDescription, selectedMachines);
	}

	/// <summary>
	/// Сброс
	/// </summary>
	public void Reset() {
		orderDescription = null;
		selectedMachines = new List<MachineState>();
		machineList = new Dictionary<MachineDescription, int>();
		availableMachines = new List<MachineState>();
	}

	/// <summary>
	/// Проверяет, выбран ли данный станок пользователем
	/// </summary>
	/// <returns><c>true</c> станок был выбран, <c>false</c> в противном случае.</returns>
	/// <param name="_machineState">Описание станка</param>
	public bool MachineIsSelected(MachineState _machineState) {
		return selectedMachines.Contains(_machineState);
	}

}
