/*
 * Handles staff: hiring, assigning people to machines, releasing them, estimating how many are
 * needed, accruing salary debt and age each day, and paying all salaries. In the shared data each
 * man sits either in workersOutsideList or in one workshop's workersInsideList. AttachMan2Machine
 * moves a man into the current workshop and MoveToOutsideMan moves him back out, while a machine
 * state holds the ids of its worker, engineer and repairer. UpdateStates runs every frame and uses
 * lastSalaryPaymentDateTime and the daily payment hour to count whole days since the last accrual.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class HRManager
{
	/// <summary>
	/// ENGINEER_MACHINE_SERVICE is the number of machines one engineer can serve.
	/// </summary>
	public const int ENGINEER_MACHINE_SERVICE = 3; // Количество станков, которое может обслужить Инженер
    /// <summary>
    /// Hour of the day when salary falls due; payment times use this hour with zero minutes and
    /// seconds.
    /// </summary>
    public const int SALARY_TIME = 9;

    public HRManager ()
	{
	}

	public bool ValidateRecruitMan(ManDescription _manDescription, Singleton.Currency _currency)
	{
		// Equal money passes; only a price above the balance opens the add-money dialog.
		if (_manDescription.PriceValue (_currency) > Singleton.Instance.gameDataManager.playerState.GetMoneyValue(_currency)) {
			InfoActionDialogController.Instance ().ShowDialogAddMoney ("Недостаточно денег для наима сотрудника");
			return false;
		}

		return true;
	}

	public void AttachMan2Machine(ManState _manState, MachineController _machineController, MachineState _machineState)
	{
		// A man who is still outside is spawned into the current workshop, heads for the machine's
		// place for his type, and moves from the outside list to the inside list.
		if (Singleton.Instance.gameDataManager.workersOutsideList.Exists (x => x.SceneObjectId == _manState.SceneObjectId)) 
		{
			_manState.targetIsoPos = _machineController.GetEmplPos (_manState.manType);
			Singleton.Instance.workshop.SpawnMan (_manState, true);
			Singleton.Instance.workshopState.workersInsideList.Add (_manState);
			Singleton.Instance.gameDataManager.workersOutsideList.RemoveAll (x => x.SceneObjectId == _manState.SceneObjectId);
		} 
		else if (Singleton.Instance.workshopState.workersInsideList.Exists (x => x.SceneObjectId == _manState.SceneObjectId) && 
				_manState.targetIsoPos != _machineController.GetEmplPos (_manState.manType) && OrderSelectMode.Instance.IsRunned) 
		{
			// Необходимо пойти к новому станку!
			ManController manController = _manState.GetController<ManController> ();
			// A man already inside gets a new path only when his target differs and order-select
			// mode is running; otherwise he is attached without moving.
			if (manController)
			{
				_manState.targetIsoPos = _machineController.GetEmplPos (_manState.manType);
				manController.SetPath (Singleton.Instance.workshop.GetPath (_manState.curIsoPos, _manState.targetIsoPos));
			}
		}

		// Each attach adds one machine to an engineer's count, whichever branch ran;
		// SetFreeEngineerMachine takes it back.
		if (_manState.manType == ManState.ManType.Engineer) 
		{
			_manState.maintainedMachineCount++;
		}

		// Only a machine with an order records that order on the man and drops the stop reason
		// raised when its employee left.
		if (_machineState.OrderId != string.Empty)
		{
			_manState.SetLastOrderId (_machineState.OrderId, false);
			_machineState.DelStopReason (_machineState, MachineState.Status.EmplLeave);
		}

		_machineState.AttachMan (_manState);
	}

	public void RecruitMan(ManDescription _manDescription, bool _updateOrderInfoWindow = true, bool _findMachine = true)
	{
		ManState iManState = new ManState(_manDescription.ManType, _manDescription.Lvl, _manDescription.ItemId);
		// The new id must be in neither the outside list nor the scene; on failure nothing is
		// added or charged.
		if (GameManager.ValidateObjectName (iManState.SceneObjectId, Singleton.Instance.gameDataManager.workersOutsideList.OfType<SceneObjectState>().ToList())) 
		{
			Singleton.Instance.gameDataManager.workersOutsideList.Add (iManState);
		} else 
		{
			Debug.LogError ("Ошибка покупки раобочего");
			return;
		}
		// Charges the negative price in the salary currency, together with the experience reward.
		Singleton.Instance.gameDataManager.playerState.CommitBuyTrans (_manDescription.salaryCurrency, -_manDescription.PriceValue (_manDescription.salaryCurrency), _manDescription.expUp);

		
		
		if (_findMachine) {
			FindMachine4NewMan (iManState, _manDescription);
			// An engineer keeps searching until he serves ENGINEER_MACHINE_SERVICE machines or a
			// search fails; if two searches succeed and the third fails, he ends with a count of
			// 2.
			if (_manDescription.ManType == ManState.ManType.Engineer) {
				while (iManState.maintainedMachineCount < ENGINEER_MACHINE_SERVICE) 
				{
					if (!FindMachine4NewMan (iManState, _manDescription))
						break;
				}
			}
		}

		InfoPanelController.Instance().InitEmplInfoPanel();
		UIManager.UpdateEmplInfoContentPanelControllers ();

		if (Singleton.Instance.gameDataManager.educationIsActive) {
			// The cast assumes FindOrCreate returns the first-employee target for this type; a
			// null result is skipped.
			PlayersTargetEduState_FirstEmpl playersTargetState = (PlayersTargetEduState_FirstEmpl)PlayersTargetState.FindOrCreate (PlayersTargetState.TargetType.EduFirstEmpl);
			if (playersTargetState != null && playersTargetState.IsActive ()) {
				playersTargetState.RecruitMan (_manDescription);
			}
		}
		if (_updateOrderInfoWindow) {
			
			WindowOrdersInfoController.Instance ().InitWindowControlsIfActive ();
		}
	}

	/// <summary>
	/// Repairers never get a machine here. The search runs on an id-less clone, and the method
	/// returns whether the man was attached; a state whose scene object or controller is missing
	/// counts as not found. RecruitMan relies on that return value to end its loop.
	/// </summary>
	protected bool FindMachine4NewMan(ManState _manState, ManDescription _manDescription)
	{
		MachineState machineState = null; 
		bool attached = false;
		if (_manDescription.ManType != ManState.ManType.Repairer)
		{
			ManState iManState = (ManState)_manState.CloneWithoutId ();
			machineState = Singleton.Instance.workshopState.machinesInsideList.Find (iManState.FindMachineByManId);
		}

		if (machineState != null) 
		{
			// The machine object is found by the state id, which works when the object's name
			// equals that id, as InstantiateSceneObject sets it.
			GameObject gameObject = GameObject.Find (machineState.SceneObjectId);
			if (gameObject != null) 
			{
				MachineController machineController = gameObject.GetComponent<MachineController>();
				if (machineController != null) {
					AttachMan2Machine (_manState, machineController, machineState);
					attached = true;
				} else 
				{
					Debug.LogError (string.Format("Станок {0}, не имеет контроллера", machineState.SceneObjectId));
				}
			} else 
			{
				Debug.LogError (string.Format ("Не найден станок с идентификатором {0}", machineState.SceneObjectId));
			}
		}

		return attached;
	}

    /// <summary>
    /// Counts one worker per machine over every workshop in the data; workshops with 3 and 2
    /// machines need 5.
    /// </summary>
    public int CalcNeedWorkers()
    {
        int countWorkers = 0;
        foreach (var curWorkshop in Singleton.Instance.gameDataManager.workshopList)
        {
            countWorkers += curWorkshop.machinesInsideList.Count;
        }
        return countWorkers;
    }


    /// <summary>
    /// Machines are counted per required worker level, and levels are visited in ascending order.
    /// Each level needs ceil(n/3) engineers. If the previous level left a remainder and the free
    /// slots in this level's last group are at least that remainder, one engineer is saved, and
    /// the merged group's machines are the remainder carried to the next level.
    /// Example: counts {1:4, 2:2} give 2, then a remainder of 1; the next level's 2 leaves 1 free
    /// slot, which is at least 1, so the result is 2 - 1 + 1 = 2, with nothing carried on.
    /// </summary>
    public int CalcNeedEngineers()
    {
        int countEngineers = 0;
        foreach (var curWorkshop in Singleton.Instance.gameDataManager.workshopList)
        {
            int needCount = 0;
            // SortedDictionary keeps the worker levels in ascending order, which the merging pass
            // below depends on.
            SortedDictionary<int, int> machineCountByWorkersLvl = new SortedDictionary<int, int>();
			foreach (var curMachineState in curWorkshop.machinesInsideList)
            {
                int curCount = 0;
                // Counts machines per required worker level; a level starts at 1 with its first
                // machine.
                if (machineCountByWorkersLvl.ContainsKey(curMachineState.MachineDescription.workersLvl))
                {
                    curCount = machineCountByWorkersLvl[curMachineState.MachineDescription.workersLvl];
                }
                curCount += 1;

                if (machineCountByWorkersLvl.ContainsKey(curMachineState.MachineDescription.workersLvl))
                {
                    machineCountByWorkersLvl[curMachineState.MachineDescription.workersLvl] = curCount;
                }
                else
                {
                    machineCountByWorkersLvl.Add(curMachineState.MachineDescription.workersLvl, curCount);
                }
            }

            //сложный алгоритм вычисления кол-ва инженеров
            int countFree = 0;
            // countFree holds how many machines from the previous level, including any merged into
            // it, sit in a trailing group smaller than ENGINEER_MACHINE_SERVICE. Example with
            // levels {1:1, 2:1, 3:1}: level 1 needs 1 engineer and leaves 1. Level 2 has 2 free
            // slots, so it merges, adds nothing and carries 2. Level 3 again has 2 free slots, so
            // it merges too, and the workshop needs 1 engineer.
            foreach (var curValue in machineCountByWorkersLvl.Values)
            {
                int merged = 0;
                if (countFree > 0)
                {
                    int ost = curValue % ENGINEER_MACHINE_SERVICE;
                    if (ost > 0)
                    {
                        // ost becomes the number of free slots in this level's last group; a level
                        // that divides evenly has none, so nothing merges. With {1:2, 2:2}, 1 free
                        // slot is fewer than 2, so the result is 2.
                        ost = ENGINEER_MACHINE_SERVICE - ost;
						if (ost >= countFree)
						{
							// The leftover group joins this level's last group, so the engineer
							// counted for it at the previous level is taken back.
							needCount -= 1;
							merged = countFree;
						}
                    }
                }
                needCount += Mathf.CeilToInt(curValue / (float)ENGINEER_MACHINE_SERVICE);
                // A full merge makes this 0; 1 machine plus 2 merged gives (1+2)%3 = 0.
                countFree = (curValue + merged) % ENGINEER_MACHINE_SERVICE;
            }

			// Each workshop is computed on its own; leftovers never carry across workshops.
			countEngineers += needCount;
        }

		return countEngineers;
    }


    public int CalcNeedEmpl()
    {
        return CalcNeedWorkers() + CalcNeedEngineers();
    }

	public int CalcAllEmpl(bool _byType = false, ManState.ManType _manType = ManState.ManType.Worker) 
	{
		int cnt = 0;
		// Without _byType, every type except repairers is counted; with it, only _manType is
		// counted. Staff outside and in every workshop are included.
		cnt += Singleton.Instance.gameDataManager.workersOutsideList.FindAll(x => (!_byType && x.manType != ManState.ManType.Repairer || _byType && x.manType == _manType)).Count;

		foreach (WorkshopState state in Singleton.Instance.gameDataManager.workshopList)
			cnt += state.workersInsideList.FindAll(x => (!_byType && x.manType != ManState.ManType.Repairer || _byType && x.manType == _manType)).Count;

		return cnt;
	}

	#region Установка свободных станков для работников в ЦЕХЕ

	protected void SetFreeEngineerMachine(MachineState _machineState)
	{
		if (_machineState.engineerId != string.Empty) 
		{
			// Searches all engineers, both outside and in every workshop.
			ManState engineerState = GetEmpsList(ManState.ManType.Engineer).Find (x => x.manType == ManState.ManType.Engineer && x.SceneObjectId == _machineState.engineerId);
			if (engineerState != null) 
			{
				engineerState.maintainedMachineCount--;
				// An engineer left with no machines goes outside; otherwise he walks to another
				// machine he still serves in the current workshop.
				if (engineerState.maintainedMachineCount <= 0) 
				{
					MoveToOutsideMan (engineerState);
				} else 
				{
					MachineState oldMachineState = Singleton.Instance.workshopState.machinesInsideList.Find (x => x.engineerId == engineerState.SceneObjectId
					                                                                                        && x.SceneObjectId != _machineState.SceneObjectId);
					if (oldMachineState != null) 
					{
						engineerState.GetController<ManController> ().SetPath(Singleton.Instance.workshop.GetPath (engineerState.curIsoPos, oldMachineState.GetEmplPos(engineerState.manType)));	
					}
				}
			} 

			// The engineer id is cleared even when no matching engineer was found.
			_machineState.engineerId = string.Empty;
		}
	}

	protected void SetFreeWorkerMachine(MachineState _machineState)
	{
		if (_machineState.workerId != string.Empty) 
		{
			ManState workerState = GetEmpsList(ManState.ManType.Worker).Find (x => x.manType == ManState.ManType.Worker && x.SceneObjectId == _machineState.workerId);
			if (workerState != null) 
			{
				// A released worker always goes outside, unlike an engineer who still has
				// machines.
				MoveToOutsideMan (workerState);
			} 

			_machineState.workerId = string.Empty;
		}
	}

	protected void SetFreeRepairerMachine(MachineState _machineState)
	{
		if (_machineState.repairerId != string.Empty) 
		{
			ManState repairerState = GetEmpsList(ManState.ManType.Repairer).Find (x => x.manType == ManState.ManType.Repairer && x.SceneObjectId == _machineState.repairerId);
			if (repairerState != null) 
			{
				MoveToOutsideMan (repairerState);
			}

			_machineState.repairerId = string.Empty;
			// Clearing the repairer also marks the machine as no longer under repair.
			_machineState.IsRepaired = false;
		}
	}

	public void SetFreeEmplMachine(MachineState _machineState, ManState.ManType _manType)
	{
		switch (_manType) 
		{
		case ManState.ManType.Engineer:
			SetFreeEngineerMachine (_machineState);
			break;
		case ManState.ManType.Worker:
			SetFreeWorkerMachine (_machineState);
			break;
		case ManState.ManType.Repairer:
			SetFreeRepairerMachine (_machineState);
			break;
		default:
			// An unknown type only logs; the machine stays unchanged.
			Debug.LogError(string.Format("Неизвестный тип рабочего {0}", _manType));
			break;
		}
	}

	public void SetFreeEmplsMachine(MachineState _machineState)
	{
		SetFreeEmplMachine (_machineState, ManState.ManType.Worker);
		SetFreeEmplMachine (_machineState, ManState.ManType.Engineer);
		SetFreeEmplMachine (_machineState, ManState.ManType.Repairer);
		// Staff are searched for free machines only after all three slots here are cleared.
		Singleton.Instance.machineManager.FindEmpls4FreeMachines ();
	}

	public void MoveToOutsideMan(ManState _manState)
	{
		// A man who is in no workshop is left as he is.
		WorkshopState workshopState = FindWorkshopByManState (_manState);
		if (workshopState != null) {
			// He is flagged in transit and moved to the outside list at once, before his object
			// walks back to its spawn position; GoToWorkshop clears the flag when the player
			// leaves that workshop.
			_manState.inTransit = true;
			workshopState.workersInsideList.Remove (_manState);
			Singleton.Instance.gameDataManager.workersOutsideList.Add (_manState);
			GameObject gameObject = GameObject.Find(_manState.SceneObjectId);
			if (gameObject) 
			{
				ManController manController = gameObject.GetComponent<ManController>();
				if (manController != null) 
				{
					manController.SetPath(Singleton.Instance.workshop.GetPath(_manState.curIsoPos, manController.GetSpawnPos()), true);
				}
			}
		} 
	}

	public WorkshopState FindWorkshopByManState(ManState _manState)
	{
		WorkshopState result = null;
		foreach (WorkshopState state in Singleton.Instance.gameDataManager.workshopList) 
		{
			// Contains matches through Equals; the first workshop that holds him is returned, and
			// null if none does.
			if (state.workersInsideList.Contains(_manState))
			{
				result = state;
				break;
			}
		}

		return result;
	}

	#endregion

	#region Обновление состояния рабочих

	protected int CalcDiffDays(DateTime _fromDate, DateTime _toDate)
	{
		int result = 0;
		// Counts changes of calendar date and ignores the time of day: Mon 10:00 to Wed 08:00
		// gives 2, and an equal or earlier end date gives 0.
		for (DateTime curDate = _fromDate; curDate.Date < _toDate.Date; curDate = curDate.AddDays(1)) 
		{
			result++;
		}
		return result;
	}

	protected void UpdateManState(ManState _manState, int _diffDays)
	{
		// Salary debt and age grow by the same number of days.
		_manState.AddSalaryDebt (_diffDays);
		_manState.AddAge (_diffDays);
	}

	public static DateTime GetNextPaySalaryDateTime4Notification() {
		var dateTime = DateTime.Now;
		// From the payment hour onward the next payment is tomorrow: 10:30 gives tomorrow at 9:00,
		// while 08:00 gives today at 9:00.
		if (dateTime.Hour >= SALARY_TIME)
			dateTime = dateTime.AddDays (1);

		dateTime = GetCurretSalaryPaymentDateTime (dateTime);

		return dateTime;
	}

	public static DateTime GetCurrentWithTimeSalaryPaymentDateTime(DateTime _dateTime) 
	{
		var dateTime = _dateTime;
		// Before the payment hour, the latest payment time is yesterday's: Tue 07:00 gives Mon
		// 9:00, while Tue 09:00 gives Tue 9:00.
		if (_dateTime.Hour < SALARY_TIME)
			dateTime = _dateTime.AddDays (-1);

		return GetCurretSalaryPaymentDateTime (dateTime);
	}

	public static DateTime GetCurretSalaryPaymentDateTime(DateTime _dateTime) 
	{
		// Keeps only the date of the input and sets the time to the payment hour.
		return new DateTime (_dateTime.Year, _dateTime.Month, _dateTime.Day, SALARY_TIME, 0, 0);
	}

	public static DateTime GetCurretSalaryPaymentDateTime() 
	{
		return GetCurretSalaryPaymentDateTime (System.DateTime.Now);
	}

	public static DateTime GetNextSalaryPaymentDateTime() 
	{
		// The next accrual comes exactly one day after the stored payment time.
		return Singleton.Instance.gameDataManager.lastSalaryPaymentDateTime.AddDays(1);
	}

	public void UpdateStates()
	{
		DateTime curTime = DateTime.Now;
		// Fires only strictly after that moment. Example: last payment Mon 9:00, now Wed 10:00.
		// The latest payment time is Wed 9:00, so each man gets 2 days and the stored time becomes
		// Wed 9:00, which means the next accrual waits until after Thu 9:00.
		if (curTime > GetNextSalaryPaymentDateTime()) 
		{
			int diffDays = CalcDiffDays (Singleton.Instance.gameDataManager.lastSalaryPaymentDateTime.Date, GetCurrentWithTimeSalaryPaymentDateTime (curTime));

			foreach (ManState state in GetEmpsList ()) 
			{
				UpdateManState (state, diffDays);
			}
			Singleton.Instance.gameDataManager.lastSalaryPaymentDateTime = GetCurrentWithTimeSalaryPaymentDateTime (curTime);
		}
	}

	#endregion

	#region Получить список всех рабочих
	public List<ManState> GetEmpsList(ManState.ManType _manType)
	{
		List<ManState> result = new List<ManState> ();

		// Outside staff come first, then each workshop in list order; each call returns a new
		// list.
		result.AddRange (Singleton.Instance.gameDataManager.workersOutsideList.FindAll (x => x.manType == _manType));
		foreach (WorkshopState workshopState in Singleton.Instance.gameDataManager.workshopList) 
		{
			result.AddRange (workshopState.workersInsideList.FindAll (x => x.manType == _manType));
		}

		return result;
	}

    public List<ManState> GetEmpsList()
    {
        List<ManState> result = new List<ManState>();

        // Same order as the typed overload, but with every type, repairers included.
        result.AddRange(Singleton.Instance.gameDataManager.workersOutsideList);
        foreach (WorkshopState workshopState in Singleton.Instance.gameDataManager.workshopList)
        {
            result.AddRange(workshopState.workersInsideList);
        }

        return result;
    }
	#endregion

	#region Выплата зарплаты
	public void PaySalaryAll()
	{
		float moneyRUB = 0.0f;
		float moneyGold = 0.0f;
		// Debts are summed per salary currency; a currency other than RUB or Gold is not counted.
		foreach (ManState iManState in GetEmpsList().FindAll(x => x.SalaryDebt > 0.0f)) 
		{
			switch (iManState.ManDescription.salaryCurrency) 
			{
			case Singleton.Currency.RUB:
				{
					moneyRUB += iManState.SalaryDebt;
				}
				break;
			case Singleton.Currency.Gold:
				{
					moneyGold += iManState.SalaryDebt;
				}
				break;
			}
		}

		if ((moneyRUB == 0.0f) && (moneyGold == 0.0f)) {
			InfoActionDialogController.Instance().ShowDialog("В данный момент нет задолженности по зарплате");
			return;
		}

		PayableServiceItemDescription payableAllSalaryServiceItemDescription = PayableServiceItemDescription.PayAllSalaryService ();
		// RUB must cover the RUB debt, and gold must cover the gold debt plus the service's gold
		// price; if either falls short, nothing is paid.
		if ((moneyRUB > Singleton.Instance.gameDataManager.playerState.MoneyRUB) || ((moneyGold + payableAllSalaryServiceItemDescription.PriceValue(Singleton.Currency.Gold)) > Singleton.Instance.gameDataManager.playerState.MoneyGold )){

			InfoActionDialogController.Instance ().ShowDialogAddMoney ("Недостаточно средств для выплаты зарплаты всем сотрудникам");

			return;
		}

		// The flag is set before anyone is paid; after each indebted man's PaySalary, only the
		// service price is charged here, in gold.
		Singleton.Instance.gameDataManager.paySalaryAllIsDone = true;
		foreach (ManState iManState in GetEmpsList().FindAll(x => x.SalaryDebt > 0.0f)) {
			iManState.PaySalary ();
		}

		Singleton.Instance.gameDataManager.playerState.CommitBuyTrans (Singleton.Currency.Gold, -payableAllSalaryServiceItemDescription.PriceValue(Singleton.Currency.Gold), payableAllSalaryServiceItemDescription.expUp);

		AnalyticsController.Instance.PaySalaryAllEvent();

		// reset message
		if(MainEngineerMessageWindowController.Instance.gameObject.activeSelf)
			MainEngineerMessageWindowController.Instance.CloseWindow();
	}
	#endregion

	public static bool HasEmpl(ManState.ManType _manType)
	{
		// Outside staff are checked first; workshops are searched only if none is found there,
		// stopping at the first match.
		bool result = Singleton.Instance.gameDataManager.workersOutsideList.Exists (x => x.manType == _manType);
		if (!result) 
		{
			foreach (WorkshopState iWorkshopState in Singleton.Instance.gameDataManager.workshopList) 
			{
				result = iWorkshopState.workersInsideList.Exists (x => x.manType == _manType);
				if (result)
					break;
			}
		}
		return result;
	}
}
