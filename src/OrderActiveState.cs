/*
 * Runs an order across its machines and pays it out when it finishes. CalcStopIntervals resets
 * totalTime to the production time and schedules events on each machine for a full box or a
 * breakdown. On each tick, Update moves each working machine forward to its next event, gives the
 * worker and engineer experience, fills the boxes and records salary-debt stops. It then holds the
 * order's processedTime at the slowest working machine. CalcNewStatus sets the order status from
 * the machine statuses. When processedTime reaches totalTime, Complete splits money and experience
 * among the machines, records the order as done and removes it from the game data's active order
 * list.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class OrderActiveState : SceneObjectState, IUIWindowTile
{
	public const int NO_TIME_VALUE = -1;
	public const float DEFAULT_DEFECT_FACTOR = 0.15f; //процент брака

	/// <summary>
	/// Prefix returned by SceneObjectIdPrefix for this state.
	/// </summary>
	public const string SCENEOBJECTID_PREFIX = "OrderActive_";
	
	public enum Status {
		[EnumDisplayTxt("Выполняется")]
		Process,
		[EnumDisplayTxt("Переполнен ящик продукции")]
		WaitProductBoxFull,
		[EnumDisplayTxt("Переполнен ящик стружки")]
		WaitTrashBoxFull,
		[EnumDisplayTxt("Ожидает выплаты зарплаты")]
		WaitEmplSalary,
		[EnumDisplayTxt("Сотрудники уволился")]
		WaitEmplLeave,
		[EnumDisplayTxt("Станок сломан")]
		WaitMachineBroke,
		[EnumDisplayTxt("Отменен")]
		Cancelled,
		[EnumDisplayTxt("Завершен")]
		Completed
	}

	protected string workshopId; //id станка	
	protected List <MachineState> machineList; //задействованный персонал в порядке в первый станок, первый рабочий, второй рабочий, третий рабочий, второй станок
	/// <summary>
	/// Every order starts in Process, and SetStatus moves it between the values of Status.
	/// </summary>
	protected Status curStatus = Status.Process;
	/// <summary>
	/// Set to the current time on every SetStatus call.
	/// </summary>
	protected DateTime statusTime = DateTime.Now;
	protected DateTime startTime;

	/// <summary>
	/// When true, CalcStopIntervals schedules no events and Update adds nothing to the product or
	/// trash boxes. It is set by StartPremiumMainEngineer, or by CalcStopIntervals when the main
	/// engineer research has status Started.
	/// </summary>
	protected bool premiumMainEngineerIsActive = false;

	public OrderActiveState(string _orderId, string _workshopId, List <MachineState> _machineList):base(_orderId)
	{
		workshopId = _workshopId;
		// Copies the list, so adding or removing items in the caller's list later does not change
		// this order's machines.
		machineList = new List <MachineState>(_machineList);
		startTime = DateTime.Now;
	}

	#region ##### Get-Set

	public string WorkshopId
	{
		get {
			return workshopId;
		}
	}

	public DateTime StartTime
	{
		get {
			return startTime;
		}
	}

	public Status CurStatus
	{
		get {
			return curStatus;
		}
	}

	public OrderDescription OrderDescription
	{
		get {
			return (OrderDescription) ItemDescription;
		}
	}

	public List <MachineState> MachineList {
		get {
			return machineList;
		}
	}

	public string OrderId {
		get {
			return itemId;
		}
	}

	#endregion

	#region ##### static

	/// <summary>
	/// Searches the active order list in order and returns the first match, or null when no active
	/// order has this id.
	/// </summary>
	public static OrderActiveState Find(string _orderId)
	{
		return Singleton.Instance.gameDataManager.orderActiveList.Find( (x) => {
			return x.OrderId == _orderId;
			});
	}

	#endregion

	#region ##### implement IUIWindowTile

	public override string SceneObjectIdPrefix()
	{
		return SCENEOBJECTID_PREFIX;
	}

	public bool Visible()
	{
		return true;
	}

	public SceneObjectState GetSceneObjectState() {
		return this;
	}

	public ItemDescription GetItemDescription()
	{
		return ItemDescription;
	}

	public GameObject GetTilePrefab(ItemDescription.ItemPrefabType _prefabType = ItemDescription.ItemPrefabType.Default)	{
		return Singleton.Instance.uiManager.prefabWindowTileOrderListActive;
	}
	#endregion

	public float ProgressPartOfOne()
	{
		// Gives 0 when nothing is processed yet, without dividing. For example, 30 of 120 seconds
		// gives 0.25.
		return ProcessedTime == 0 ? 0 : ProcessedTime / totalTime;
	}

	public int GetEmplAnimation()
	{
		// Only Process shows the Work animation; each waiting, cancelled or completed status shows
		// Stop.
		int result = (int)ManController.ActionState.Stop;
		switch (CurStatus) {
		case Status.Process:
			result = (int)ManController.ActionState.Work;
			break;
		}
		return result;
	}

	/// <summary>
	/// lastTickTime is reset only when the order comes back to Process from another status and the
	/// caller asks for it. Completed and Cancelled first run Complete or Cancel, which take the
	/// order out of the active list, and then recalculate each machine's status through InitStates.
	/// </summary>
	public void SetStatus(Status _newStatus, bool _resetLastTickTime = false)
	{
		var prewStatus = curStatus;
		statusTime = DateTime.Now;
		curStatus = _newStatus;
		switch (_newStatus) {
		case Status.Process:
			if (_resetLastTickTime && prewStatus != Status.Process) {
				lastTickTime = DateTime.Now;
			}
			break;
		case Status.Completed:
			Complete();
			InitStates();
			break;
		case Status.Cancelled:
			Cancel();
			InitStates();
			break;
		}
	}

	protected void RemoveFromActive()
	{
		// Hides the order's tile on the active tab, passes the machines and the order id to the
		// order manager, and removes this instance from orderActiveList.
		Singleton.Instance.uiManager.HideUITileOrder( OrderDescription, "TAB_NAME_ORDER_ACTIVE" );
		Singleton.Instance.orderManager.SetOrderId2States(MachineList, OrderId, true );
		Singleton.Instance.gameDataManager.orderActiveList.Remove(this);
	}

	public void Cancel()
	{
		RemoveFromActive();
		OrderManager.RefrashOrdersAlarmCircle();
	}

	/// <summary>
	/// Averages the defects of the workers on the order's machines, or uses DEFAULT_DEFECT_FACTOR
	/// when there is no worker. An engineer average strictly between -1 and 0 lowers that value in
	/// proportion. For example, workers 0.1 and 0.2 give 0.15, and an engineer average of -0.4
	/// gives 0.15 + 0.15 * -0.4 = 0.09. The result is clamped to the range 0 to 1.
	/// </summary>
	public float CalcDefectFactor()
	{
		var result = DEFAULT_DEFECT_FACTOR;
		var engSum = 0f;
		var manSum = 0f;
		var engCount = 0;
		var manCount = 0;

		foreach (var machineState in machineList) {
			var engState = machineState.GetEmplState(ManState.ManType.Engineer);
			if (engState != null) {
				engCount++;
				engSum += engState.ManDescription.defects;
			}
			var manState = machineState.GetEmplState(ManState.ManType.Worker);
			if (manState != null) {
				manCount++;
				manSum += manState.ManDescription.defects;
			}
		}

		var curEmplDefect = manCount > 0 ? manSum/manCount : DEFAULT_DEFECT_FACTOR;
		var curMainEngDefect = engCount > 0 ? engSum/engCount : 0;
		result = curEmplDefect;
		if (curMainEngDefect > -1 && curMainEngDefect < 0) {
			result += curEmplDefect * curMainEngDefect;
		}
		if (result < 0) {
			result = 0;
		} else if (result > 1) {
			result = 1;
		}
		return result;
	}

	/// <summary>
	/// Each machine gets the integer share, and the first machine also gets the integer remainder.
	/// Any fraction of the amount is dropped. For example, 10.7 over 3 machines gives 4, 3 and 3.
	/// An empty machine list or an amount of zero or less pays nothing.
	/// </summary>
	protected void SplitProfitToMachines(float _amount, Singleton.Currency _currency)
	{
		if ((machineList.Count == 0) || (_amount <= 0)) {
			return;
		}
		int sharePerMachine = (int) (_amount / machineList.Count);
		int remainder = (int) (_amount % machineList.Count);
		foreach (var machineState in machineList) {
			if (remainder > 0) {
				machineState.AddProfitMoney(remainder, _currency);
				remainder = 0;
			}
			machineState.AddProfitMoney(sharePerMachine, _currency);
		}
	}
	/// <summary>
	/// Works the same way as SplitProfitToMachines but for experience. For example, 100 over 3
	/// machines gives 34, 33 and 33.
	/// </summary>
	protected void SplitExpToMachines(float _expValue)
	{
		if ((machineList.Count == 0) || (_expValue <= 0)) {
			return;
		}
		int sharePerMachine = (int) (_expValue / machineList.Count);
		int remainder = (int) (_expValue % machineList.Count);
		foreach (var machineState in machineList) {
			if (remainder > 0) {
				machineState.AddProfitExp(remainder);
				remainder = 0;
			}
			machineState.AddProfitExp(sharePerMachine);
		}
	}

	/// <summary>
	/// A research factor strictly between 0 and 1 lowers the defect in proportion, and the defect
	/// then lowers only the RUB profit. For example, defect 0.2 with factor 0.25 becomes 0.15, and
	/// 1000 RUB becomes 850 after rounding. Gold and experience are paid in full.
	/// </summary>
	public void Complete()
	{
		var defect = CalcDefectFactor();
		if ((defect > 0) && (Singleton.Instance.gameDataManager.researchDefectFactor > 0) && (Singleton.Instance.gameDataManager.researchDefectFactor < 1)) {
			defect -= defect * Singleton.Instance.gameDataManager.researchDefectFactor;
		}
		float profitFromDefect = OrderDescription.profitRUB;
		if (defect > 0) {
			profitFromDefect -= profitFromDefect * defect;
		}
		profitFromDefect = Mathf.Round(profitFromDefect);
		SplitProfitToMachines(profitFromDefect, Singleton.Currency.RUB);
		SplitExpToMachines(OrderDescription.expUp);
		if (OrderDescription.profitGold > 0) {
			SplitProfitToMachines(OrderDescription.profitGold, Singleton.Currency.Gold);
		}	
		OrderDoneState.ShowOrderDoneMessage(OrderDescription.ItemId, defect, profitFromDefect, OrderDescription.profitGold);
		RemoveFromActive();
		// The done list holds each order id only once, even when the same order is completed
		// again.
		if (!Singleton.Instance.gameDataManager.orderDoneList.Contains(OrderDescription.ItemId)) {
			Singleton.Instance.gameDataManager.orderDoneList.Add(OrderDescription.ItemId);
		}
		// Product boxes are emptied after the payout.
		foreach (var machineState in machineList) {
			machineState.SetBoxValue(MachineController.BoxType.Product, MachineController.BoxState.Empty);
		}
		// Once this counter is above zero, CalcStopIntervals also rolls for machine breakdowns.
		Singleton.Instance.gameDataManager.doneOrderCounter++;
		PlayersTargetHintManager.ShowHint(PlayersTargetHintManager.HintType.FirstOrderIsDone);
		PlayersTargetState.ProcessAll();
		OrderManager.RefrashOrdersAlarmCircle();
	}

	public void ClearMachineEventList()
	{
		foreach (var machineState in MachineList) {
			machineState.ClearEventList(false);
		}
	}

	/// <summary>
	/// Marks every active order as using the premium main engineer and clears each order's machine
	/// events. Any exception is only logged.
	/// </summary>
	public static void StartPremiumMainEngineer()
	{
		try {
			if ((Singleton.Instance.gameDataManager != null) && (Singleton.Instance.gameDataManager.orderActiveList != null)) {
				foreach (var orderState in Singleton.Instance.gameDataManager.orderActiveList) {
					orderState.ClearMachineEventList();
					orderState.premiumMainEngineerIsActive = true;
				}
			}
		} catch {
			Debug.LogError("OrderActiveState.ClearMachineEventList4AllOrders() error");
		}
	}

	/// <summary>
	/// totalTime is reset on every call, even when the premium main engineer stops the scheduling
	/// early, before any event list is cleared. For each machine, the first box-full event uses the
	/// space left in the box and each later one uses a full box. For example, a trash box of 10
	/// holding 4, at 0.5 per second, gets events at 12, 32, 52 and so on, while they stay below the
	/// production time.
	/// </summary>
	public void CalcStopIntervals()
	{		
		var productionTime = OrderDescription.CalcProductionTime(this);
		totalTime = productionTime;
		if ((Singleton.Instance.gameDataManager != null) && (BotButtonsController.MainEngineerResearchState != null) && 
			(BotButtonsController.MainEngineerResearchState.CurrentStatus == ResearchState.Status.Started)) {
			premiumMainEngineerIsActive = true;
		}
		if (premiumMainEngineerIsActive) {
			return; //если включен главный механик - то дальше не считаем
		}
		foreach (var machineState in machineList) {			
			machineState.ClearEventList(true);
			
			//сначала самое краткое время переполнения отходов
			if ((OrderDescription.ProduceDescription.TrashPerSec() >= 0) && (machineState.MachineDescription.boxSizeTrash > 0)) {
				float interval = -1;
				while (interval < productionTime) {
					//чтобы выполнялся тригерный старт - первый раз он считается по второму условию, все остальные по первому
					if (interval == -1) {
						interval = (machineState.MachineDescription.boxSizeTrash - machineState.BoxSizeTrash) / OrderDescription.ProduceDescription.TrashPerSec();
					} else {
						interval += machineState.MachineDescription.boxSizeTrash / OrderDescription.ProduceDescription.TrashPerSec();
					}
					if ((interval < productionTime) && (interval > -1)) {
						machineState.AddEvent(MachineEvent.New(MachineState.Status.TrashBoxFull, machineState), interval);
					}
				}
			}

			//теперь продукция
			if ((OrderDescription.ProduceDescription.ProductPerSec() > 0) && (machineState.MachineDescription.boxSizeProduct > 0)) {
				float interval = -1;
				while (interval < productionTime) {
					//чтобы выполнялся тригерный старт - первый раз он считается по второму условию, все остальные по первому
					if (interval == -1) {
						interval = (machineState.MachineDescription.boxSizeProduct - machineState.BoxSizeProduct) / OrderDescription.ProduceDescription.ProductPerSec();
					} else {
						interval += machineState.MachineDescription.boxSizeProduct / OrderDescription.ProduceDescription.ProductPerSec();
					}
					if ((interval < productionTime) && (interval > -1)) {
						machineState.AddEvent(MachineEvent.New(MachineState.Status.ProductBoxFull, machineState), interval);
					}
				}			
			}
			//поломка во время заказа
			if (Singleton.Instance.gameDataManager.doneOrderCounter > 0) {
				// The break chance is degradation (the order's totalTime plus the machine's
				// current degradation), multiplied by breackChance and by the research degradation
				// factor. It is compared with a random value from Random.Range(0, lifeTime). On a
				// hit, a single Broke event is placed at a random time between 5 seconds and
				// totalTime.
				float degradation = MachineDegradation4Interval(totalTime, machineState);
				degradation += machineState.degradation;
				var breakChance = degradation *
					machineState.MachineDescription.breackChance * Singleton.Instance.gameDataManager.researchDegradationFactor;
				var needToAdd = UnityEngine.Random.Range(0, machineState.MachineDescription.lifeTime) < breakChance;
				if (needToAdd) {
					var breakInterval = UnityEngine.Random.Range(5f, totalTime);
					machineState.AddEvent(MachineEvent.New(MachineState.Status.Broke, machineState), breakInterval);
				}
			}
		}
	}

	/// <summary>
	/// Schedules the status at the order's processedTime plus the seconds from lastTickTime to the
	/// next midnight. For example, a tick at 22:30 with processedTime 100 gives 5400 + 100 = 5500.
	/// </summary>
	public void AddEvent4StatusMidNight(MachineState.Status _status)
	{
		var nextMidnight = lastTickTime;
		nextMidnight = nextMidnight.Subtract(nextMidnight.TimeOfDay);
		nextMidnight = nextMidnight.AddDays(1);
		TimeSpan difftime = nextMidnight - lastTickTime;

		foreach (MachineState machineState in machineList) {
			var needNewEvent = false;
			float processTimeForNewEvent = (float) difftime.TotalSeconds + processedTime;
			
			// If the first event already has this status, nothing is added. If it has another
			// status, the new event is placed 1 second before it whenever it would otherwise come
			// later.
			if (machineState.EventList.Count > 0) {
				var existEvent = machineState.EventList.Values.First();
				if (existEvent.MachineStatus != _status) {
					var existEventKey = machineState.EventList.Keys.First();
					if (processTimeForNewEvent > existEventKey) {
						processTimeForNewEvent = existEventKey - 1;
					}
					needNewEvent = true;
				}
			} else if (processTimeForNewEvent <= totalTime) {
				
				 needNewEvent = true;
			}

			if (needNewEvent) {

				// A machine that has already reached totalTime runs the event at once and
				// recalculates its status instead of queuing it.
				if (machineState.ProcessedTime >= totalTime) {
					MachineEvent.New(_status, machineState).DoEvent();//выполняем прямо сейчас
					machineState.CalcNewStatus(false);
				} else {
					machineState.AddEvent(MachineEvent.New(_status, machineState), processTimeForNewEvent);
				}
			}
		}
	}

	/// <summary>
	/// Degradation equals the working seconds given.
	/// </summary>
	public float MachineDegradation4Interval (float _interval, MachineState _machineState)
	{
		return _interval;
	}

	/// <summary>
	/// Spreads expUp evenly over totalTime. For example, expUp 60 over 120 seconds gives 1 per
	/// 2-second tick. A totalTime of 0 gives 0.
	/// </summary>
	public float ExpPerSec(float _deltaTime)
	{
		return totalTime > 0 ? (OrderDescription.expUp / totalTime) * _deltaTime : 0f;
	}
	
	/// <summary>
	/// Every working machine advances by its own delta. The order's processedTime is then limited
	/// by the machines' first events and by the slowest working machine.
	/// </summary>
	public override void Update (float _deltaTime, float _preProcessedTime)
	{
		base.Update (_deltaTime, _preProcessedTime);
		var deltaTime = _deltaTime;
		//проверяем процессинг				
		//предыдущее состояние этого станка
		if (curStatus == Status.Process) {
			//для каждого станка есть свой обработанный период, чертовы параллельные задачи
			if (machineList.Exists((x) => x.EventList.Count > 0)) {
				// Finds the largest first event key among the machines that have events, and does
				// not let the order's time pass it.
				var machineEventMaxKey = -1f;
				foreach (MachineState machineState in machineList.FindAll((x) => x.EventList.Count > 0)) {
					var curEventKey = machineState.EventList.Keys.First();
					if (curEventKey > machineEventMaxKey) {
						machineEventMaxKey = curEventKey;
					}
				}
				if ((machineEventMaxKey >= 0) && (processedTime >= machineEventMaxKey)) {
					processedTime = machineEventMaxKey;
				}

			} else if (processedTime >= totalTime) {
				// When no events are pending, the order's step is cut so it ends exactly at
				// totalTime.
				deltaTime = totalTime - _preProcessedTime;	
			}			
		} else {
			// While the order is waiting, its processedTime stays at the value before the tick.
			processedTime = _preProcessedTime;
		}

		// Stays at float.MaxValue when no machine is working, so the cap below has no effect.
		var resultProcessedTime = float.MaxValue;
		var addedEngineerStateList = new List <ManState>();

		foreach (MachineState machineState in machineList.FindAll((x) => x.CurStatus == MachineState.Status.Work)) {
			var machineDeltaTime = deltaTime;
			var stopByExtReason = false;
			var newMachineStatus = MachineState.Status.Work;
			if (machineState.ProcessedTime < totalTime) {
				//проверяем события на станке
				if (machineState.EventList.Count > 0) {
					var curEventKey = machineState.EventList.Keys.First();
					// An event reached within this tick runs and is removed, and the machine
					// advances only up to it. For example, ProcessedTime 48, delta 5 and event key
					// 50 give a delta of 2.
					if ((machineState.ProcessedTime + machineDeltaTime) >= curEventKey) {
						var machEvent = machineState.EventList[curEventKey];

						machEvent.DoEvent();
						newMachineStatus = machEvent.MachineStatus;
						//необходимости считать здесь некого, входящие данные обработаются на следующей итерации
						machineState.EventList.Remove(curEventKey);

						//наличие этого события говорит, что у нас не идет процесс, а стоит станок
						machineDeltaTime = curEventKey - machineState.ProcessedTime;	
					}				
				} else if ((machineState.ProcessedTime + machineDeltaTime) >= totalTime) {
					// Cuts the last step so the machine does not pass totalTime.
					machineDeltaTime = totalTime - machineState.ProcessedTime;
				}
				machineDeltaTime = machineDeltaTime > 0 ? machineDeltaTime : 0;									

				//ищем сотрудников которые работают на этом станке, и расчитываем их опыт
				var worker = machineState.GetEmplState(ManState.ManType.Worker);
				if (worker != null) {
					worker.AddExp(ExpPerSec(machineDeltaTime));
					if (worker.SalaryDebt > 0) {
						// The machine's delta is replaced by the value AddStopReasonSalaryDebt
						// returns.
						machineDeltaTime = machineState.AddStopReasonSalaryDebt(worker, _preProcessedTime, machineDeltaTime, this);
						stopByExtReason = true;
					}
				}
				var engineer = machineState.GetEmplState(ManState.ManType.Engineer);
				// An engineer shared by several machines gains experience once per tick, and his
				// salary debt stops each of them.
				if (engineer != null) {
					if (!addedEngineerStateList.Contains(engineer)) {
						engineer.AddExp(ExpPerSec(machineDeltaTime));
						addedEngineerStateList.Add(engineer);
					}
					if (engineer.SalaryDebt > 0) {
						// An engineer's debt stops the machine only when the order's manList
						// includes an engineer.
						if (OrderDescription.manList.Keys.ToList().Exists((x) => x.ManType == ManState.ManType.Engineer)) {
							machineDeltaTime = machineState.AddStopReasonSalaryDebt(engineer, _preProcessedTime, machineDeltaTime, this);
							stopByExtReason = true;
						}
					}
				}
				//устанавливаем остаток заказа, после проигрышей на остановках сотрудника
				machineDeltaTime = machineDeltaTime > 0 ? machineDeltaTime : 0;

				//если есть остановка, которая вызвана не устранимой причиной, сдвигаем процессинг по последней причине
				if (stopByExtReason && (machineDeltaTime > 0)) {
					processedTime = _preProcessedTime + machineDeltaTime;
				}

				//если включен главный механик, то производим будем в else, чтобы начало счетчика не начислялось, а его конец нет
				if (!premiumMainEngineerIsActive) {				
					// Box amounts grow by rate times working seconds, so a delta of 0 adds
					// nothing.
					machineState.AddBoxValue(MachineController.BoxType.Product, OrderDescription.ProduceDescription.ProductPerSec() * machineDeltaTime);
					machineState.AddBoxValue(MachineController.BoxType.Trash, OrderDescription.ProduceDescription.TrashPerSec() * machineDeltaTime);
				}
				machineState.AddDegradationValue(MachineDegradation4Interval(machineDeltaTime, machineState));
				machineState.IncProcessedTime(machineDeltaTime);
				machineState.CalcNewStatus(true);
				// Tracks the lowest ProcessedTime among the working machines.
				if (resultProcessedTime > machineState.ProcessedTime) {
					resultProcessedTime = machineState.ProcessedTime;
				}
			} else {				
				// A machine that has already reached totalTime does no work. Salary debts are only
				// recorded as stop reasons, and the machine status is recalculated.
				var worker = machineState.GetEmplState(ManState.ManType.Worker);
				if ((worker != null) && (worker.SalaryDebt > 0)) {
					machineState.AddStopReason(MachineStopReason.New(worker, MachineState.Status.EmplDebtSalary));
					stopByExtReason = true;
				}
				var engineer = machineState.GetEmplState(ManState.ManType.Engineer);
				if ((engineer != null) && (engineer.SalaryDebt > 0)) {
					if (OrderDescription.manList.Keys.ToList().Exists((x) => x.ManType == ManState.ManType.Engineer)) {
						machineState.AddStopReason(MachineStopReason.New(engineer, MachineState.Status.EmplDebtSalary));
						stopByExtReason = true;
					}
				}
				if (stopByExtReason) {
					machineState.CalcNewStatus(true);
				}
			}
		}
		// The order never runs ahead of its slowest working machine.
		if (processedTime > resultProcessedTime) {
			processedTime = resultProcessedTime;
		}

		// Completion happens only from Process, so a waiting order does not finish.
		if ((curStatus == Status.Process) && (processedTime >= totalTime)) {
			SetStatus(Status.Completed);
		}
	}

	/// <summary>
	/// Machine statuses without a matching case, such as Work, give Process.
	/// </summary>
	protected Status GetNewStatusByMachineStatus(MachineState _machineState)
	{
		var resultStatus = Status.Process;
		switch (_machineState.CurStatus) {
		case MachineState.Status.Broke:
			resultStatus = Status.WaitMachineBroke;
			break;
		case MachineState.Status.EmplDebtSalary:
			resultStatus = Status.WaitEmplSalary;
			break;
		case MachineState.Status.EmplLeave:
			resultStatus = Status.WaitEmplLeave;
			break;
		case MachineState.Status.ProductBoxFull:
			resultStatus = Status.WaitProductBoxFull;
			break;
		case MachineState.Status.TrashBoxFull:
			resultStatus = Status.WaitTrashBoxFull;
			break;
		}
		return resultStatus;
	}

	/// <summary>
	/// Cancelled and Completed stay as they are. Otherwise the first machine in list order with a
	/// waiting status decides the order status, and Process remains only if every machine maps to
	/// Process.
	/// </summary>
	public void CalcNewStatus()
	{
		var newStatus = Status.Process;
		if ((curStatus == Status.Cancelled) || (curStatus == Status.Completed)) {
			newStatus = curStatus;
		} else {
			foreach (MachineState machineState in machineList) {
				newStatus = GetNewStatusByMachineStatus(machineState);
				if (newStatus != Status.Process) {
					break;
				}
			}			
		}
		if (newStatus != curStatus) {
			SetStatus(newStatus, true);
		}
	}

	/// <summary>
	/// Recalculates every machine's status, without the flag that Update passes.
	/// </summary>
	public void InitStates()
	{
		foreach (MachineState machineState in machineList) {
			machineState.CalcNewStatus(false);
		}
	}

	public void SetProcessedTime(float _processedTime)
	{
		processedTime = _processedTime;
	}

	public string TimeLeftStr()
	{
		return UIManager.Int2TimeStr(TimeLeftInt());
	}

	public string TimeLeftStrWithNoDays()
	{
		return UIManager.Int2TimeStrWithNoDays(TimeLeftInt());
	}
}
