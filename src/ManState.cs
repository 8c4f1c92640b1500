using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;

///<summary>Состояние работника</summary> 
[System.Serializable]
public class ManState : SceneObjectState, IUIWindowTile
{
	public enum ManType {
		[EnumDisplayTxt("Рабочий")]
		Worker,
		[EnumDisplayTxt("Инженер")]
		Engineer,
		[EnumDisplayTxt("Ремонтник")]
		Repairer,
	}

	public enum WorkState {
		[EnumDisplayTxt("Простаивает")]
		Idle,
		[EnumDisplayTxt("Работает")]
		Work,
		[EnumDisplayTxt("Ждет зарплату")]
		NeedPaySalary,
	}

    public const int MAX_EMPL_LVLUP = 2;
	public const string SCENEOBJECTID_PREFIX = "Man_";
	public const int DEBT_DAYS_FOR_LEAVE = 3;
	public const int START_AGE = 20;
	//Уровень рабочего
	public int lvl;
	//Порядковый номер ссылочного заказа который ожидает рабочий
	protected string lastOrderId = string.Empty;
	//Для рабочих и инженеров список id заказов по которым были созданы события 4 статуса (отложено) 
	protected List<string> orderList = new List<string>();
	//Количество обслуживаемых станков инженером
	public int maintainedMachineCount;
	//Время когда начался долг по зарплате
	protected System.DateTime debtSalaryTime = System.DateTime.MinValue;
	//Возраст сотрудника 
	protected int age = START_AGE;
	//Состояние работы сотрудника
	protected WorkState workState;	
	//Тип сотрудника
	public ManType manType;
	//Накопленный опыт
	protected float curExp;
	//Долг по зарплате
	protected float salaryDebt;
	//Дней просрочки по оплате зарплаты
	protected int daysDebt;
	//Куда идет сотрудник
	public Vector2 targetIsoPos;
	//Идет ли сотрудник
	public bool inTransit;

    public ManState(ManType _manType, int _lvl, string _itemId) : base(_itemId)
    {        
		manType = _manType;
		lvl = _lvl;
    }
	///<summary> Состояние работы сотрудника </summary> 
	public WorkState CurWorkState {
		get {
			return this.workState;
		}
	}
	///<summary> Дата начала долга по ЗП </summary> 
	public System.DateTime DebtSalaryTime {
		get {
			return debtSalaryTime;
		}
	}

	///<summary> Возраст </summary> 
	public int Age {
		get {
			return age;
		}
	}

	///<summary>Долг по зарплате</summary> 
	public float SalaryDebt {
		get {
			return this.salaryDebt;
		}
	}

	///<summary>Описание работника</summary> 
	public ManDescription ManDescription {
		get {
			return (ManDescription)this.ItemDescription;
		}
	}

	///<summary> Последний выполняемый заказ </summary> 
	public string LastOrderId {
		get {
			return this.lastOrderId;
		}
	}	
	///<summary> Устанавливает последний выполняемый заказ </summary> 
	public void SetLastOrderId(string _orderId, bool _isCancel)
	{
		if (this.manType != ManType.Repairer)
		{
			if (_isCancel)
			{
				if (this.orderList.Contains(_orderId))
					this.orderList.Remove(_orderId);
				if (this.orderList.Count == 0)
					this.lastOrderId = string.Empty;
				else
					this.lastOrderId = this.orderList[0]; 
			}
			else
			{
				// The list can hold the same id more than once, because adding does not check for
				// duplicates, and a cancel removes only one occurrence.
				this.orderList.Add(_orderId);
				this.lastOrderId = _orderId;
			}
		}
	}
	///<summary> Считает количество заказов по которым создавалось событие вывода станка в отложенные </summary> 
	public int CountOrders()
	{
		int result = 0;
		if (this.orderList != null)
			result = this.orderList.Count;
		return result;
	}
	///<summary> Возвращает количество станков которые обслуживает сотрудник </summary> 
	public int CountServiceMachines(bool _withOrder = false)
	{
		int result = 0;
		// With _withOrder set, only machines that have an order are counted. While order selection
		// is running, selected machines assigned to this engineer are added on top, so a machine
		// can be counted twice.
		result = Singleton.Instance.machineManager.GetMachineList4ManState(this).FindAll(x => !_withOrder || x.OrderId != string.Empty).Count;
		if (OrderSelectMode.Instance.IsRunned)
			result += OrderSelectMode.Instance.SelectedMachines.FindAll(x => this.manType == ManState.ManType.Engineer 
			&& x.engineerId == this.SceneObjectId).Count;
		return result;
	}		
	///<summary> Префикс в идентификаторе сцены </summary> 
	public override string SceneObjectIdPrefix() 
	{
		return SCENEOBJECTID_PREFIX;
	}
	///<summary> ищет станок за который закреплен сотрудник </summary> 
	public bool FindMachineByManId(MachineState _machineState)
	{
		bool result = false;
		bool fail = false;
		FieldInfo manField = MachineState.ManIdFieldByType(this.manType);
		if (manField == null)
		{
			Debug.LogError((string.Format("Не найдено поле для типа рабочего {0}", this.manType)));
			fail = true;
		}
		if (!fail)
		{
			if (manField.FieldType == typeof(string))
			{
				result = (string)manField.GetValue(_machineState) == this.SceneObjectId
					//Станок не может быть привязан к сотруднику - если он выше его по лвл
					//Необходимо для случая когда приходит сотрудник на место рабочего которому уровень нужно поднять
					&& !(_machineState.WorkersLvl > this.lvl); 
			}
			else
				Debug.LogError(string.Format("Поле {0} не является строковым", manField.Name));
		}
		return result;
	}
	///<summary> Возвращает признак того что прикреплен хотя одному станку </summary> 
	public bool HasMachine()
	{
		return Singleton.Instance.workshopState.machinesInsideList.Exists(FindMachineByManId);
	}
	///<summary> Порождение сотрудника заного с учетом нового уровня </summary> 
	public void ReSpawn()
	{
		// Nothing is spawned when no scene object with this id exists yet.
		GameObject oldMan = GameObject.Find(SceneObjectId);
		if (oldMan)
		{
			Singleton.Instance.gameManager.DestroyGOScene(oldMan);
			Singleton.Instance.workshop.SpawnMan(this);
		}
	}
	///<summary> пересчитывает id сотрудника  </summary> 
	protected void CalcNewItemId()
	{
		// The item id depends on type and level, so it has to be recomputed after a level change
		// to find the right description and prefab.
		this.itemId = ManDescription.GetManItemId(this.manType, this.lvl);
		this.ResetItemId();
	}
	///<summary> Добавляет накопленный опыт </summary>
	public void AddExp(float _value)
	{
		this.curExp += _value;
		// Experience is capped at lvlUpExp, so CalcExpValuePartOfOne never goes above 1.
		if (this.curExp > this.ManDescription.lvlUpExp)
			this.curExp = this.ManDescription.lvlUpExp;
	}

	public void LvlUpDialog()
	{
		InfoActionDialogController.Instance().ShowDialog(_message: "Вы действительно хотите повысить уровень сотрудника?", 
			_leftButtonTxt: "Да", 
			_rightButtonTxt: "Нет",
			_leftButtonAction: LvlUp);
	}

	///<summary> Повышает уровень рабочего </summary> 
	public void LvlUp()
	{
		// Levels at or above MAX_EMPL_LVLUP (2) cannot be raised any further.
		if (lvl >= MAX_EMPL_LVLUP)
		{
			InfoActionDialogController.Instance().ShowDialog("Рабочий достиг своего максимального уровня",
				string.Empty, string.Empty);
			return;
		}
		// A level-up happens only when experience is full. The exact comparison with 1 relies on
		// AddExp clamping curExp to lvlUpExp.
		if (this.CalcExpValuePartOfOne() == 1)
		{
			this.lvl++;
			//Изменяем id по которому, потом будем делать поиск префаба
			this.CalcNewItemId();
			if (this.actionState == (int)ManController.ActionState.Stop)
				this.ReSpawn();
			else
			{
				//Если рабочий не стоит но анимация у него проигрывается отложим порождение до тех пор
				//пока он не встанет или не перейдет в состояние -1
				GameObject man = GameObject.Find(this.SceneObjectId);
				if (man)
				{
					ManController controller = man.GetComponent<ManController>();
					if (controller)
						controller.needRespawn = true;
				}
			}
			// Experience resets only after a successful level-up. A refused level-up keeps the
			// experience it had.
			this.curExp = 0;
		}
	}
	///<summary> Возвращает префаб для рабочего </summary> 
	public GameObject GetPrefab()
	{
		GameObject result = null;
		if (this.ManDescription != null)
			result = this.ManDescription.prefab;
		if (result == null)
		{
			Debug.LogError(string.Format("Не найден префаб для объекта {0}", this.SceneObjectId));
		}
		return result;
	}
	///<summary> Возвращает описание рабочего </summary> 
	public ManDescription GetManDescription()
	{
		if (this.ManDescription == null)
		{
			Debug.LogError(string.Format("Не найдено рабочего в хранилище {0}", this.itemId));
		}
		return this.ManDescription;
	}

	///<summary> Возвращает текушее состояние анимации </summary> 
	public int CalcCurrentActionState()
	{
		int result = (int)ManController.ActionState.Stop;
		if (this.workState == WorkState.Work)
			result = (int)ManController.ActionState.Work;
		return result;
	}

	///<summary> Признак анимации движения </summary> 
	public bool IsMoveActionState()
	{
		return IsMoveActionState(this.actionState);
	}
	///<summary> Признак анимации движения </summary> 
	public bool IsMoveActionState(int _actionState)
	{
		return _actionState == (int)ManController.ActionState.DownLeft 
			|| _actionState == (int)ManController.ActionState.DownRight
			|| _actionState == (int)ManController.ActionState.UpLeft
			|| _actionState == (int)ManController.ActionState.UpRight;
	}

	///<summary> Рабочий уже выполняет заказы и не может выполнять новый </summary> 
	public bool Available4Order()
	{
		// A worker is available only with no current order. An engineer is available while fewer
		// than 3 serviced machines have orders.
		bool result = manType == ManState.ManType.Worker && this.LastOrderId == string.Empty
			|| this.manType == ManType.Engineer && this.CountServiceMachines(true) < HRManager.ENGINEER_MACHINE_SERVICE;
		if (result && manType == ManState.ManType.Worker && OrderSelectMode.Instance.IsRunned)
		{ 
			// A worker whose machine is already selected in the running order selection is not
			// offered again.
			MachineState machine = Singleton.Instance.workshopState.machinesInsideList.Find(x => x.GetEmplState(manType) == this);
			if (machine != null)
				result = !OrderSelectMode.Instance.MachineIsSelected(machine);
		}
		return result;
	}

	///<summary> Возвращает список станков закрепленный за сотрудником </summary> 
	public List<MachineState> FindAttachedMachine()
	{
		return Singleton.Instance.machineManager.GetMachineList().FindAll(x => x.EmplIdByType(manType) == this.SceneObjectId);
	}

    /// <summary>
    /// Очищает сотрудника
    /// </summary>
    /// <param name="_isLeave">Признак - сотрудник уходит из цеха</param>
    /// <param name="_isReattach">Признак - заменяем места инженера в станках, станок без выполняемых заказов</param>
    public void SetFree(bool _isLeave = false, bool _isReattach = false)
	{
		// A worker holding an order, or an engineer with 3 or more machines that have orders, is
		// not freed unless leaving. In that case only an error is logged and the status is left
		// unchanged.
		if (this.manType != ManState.ManType.Repairer && !_isLeave && ((manType == ManType.Worker && this.LastOrderId != string.Empty)
			|| this.manType == ManType.Engineer && this.CountServiceMachines(true) >= HRManager.ENGINEER_MACHINE_SERVICE))
		{
			Debug.LogError(string.Format("Сотрудник {0} не может быть освобожден от станка так как выполняет заказ {1}", 
				this.SceneObjectId, this.LastOrderId));
		}
		else
		{
			// Reattach frees only machines without an order and outside the current selection. It
			// stops as soon as the engineer services fewer than 3. This relies on
			// SetFreeEmplMachine lowering maintainedMachineCount.
			if (_isReattach && manType == ManType.Engineer)
			{
				if (this.maintainedMachineCount >= HRManager.ENGINEER_MACHINE_SERVICE)
				{
					foreach (MachineState machine in FindAttachedMachine().FindAll(x => x.OrderId == string.Empty))
					{
						if (OrderSelectMode.Instance.IsRunned 
							&& OrderSelectMode.Instance.SelectedMachines.Exists(x => x.SceneObjectId == machine.SceneObjectId))
							continue;
						Singleton.Instance.hrManager.SetFreeEmplMachine(machine, manType);
						if (this.maintainedMachineCount < HRManager.ENGINEER_MACHINE_SERVICE)
							break;
					}
				}
			}
			else
			{
				foreach (MachineState machine in FindAttachedMachine())
					Singleton.Instance.hrManager.SetFreeEmplMachine(machine, manType);
			}
			this.CalcNewStatus();
		}
	}
	///<summary> Обновляет статус всех связанных заказов - выбранных пользователем последний 
	// или тех заказов по которым были созданы события об остановке станка из-за недостатка ресурсов 
	///</summary>
	protected void UpdateLinkedOrderStatus(MachineState.Status _newStatus)
	{
		if (this.orderList.Count > 0)
		{
			foreach (string orderId in this.orderList)
			{
				OrderActiveState order = OrderActiveState.Find(orderId);
				if (order != null)
				{
					switch (manType)
					{
						case ManState.ManType.Worker:
							order.AddEvent4StatusMidNight(_newStatus);
							break;
						case ManState.ManType.Engineer:
							// An engineer adds the event only when the order's description lists
							// an engineer among its staff.
							if (order.OrderDescription.manList.Keys.ToList().Exists(x => x.ManType == this.manType))
								order.AddEvent4StatusMidNight(_newStatus);
							break;
					}
				}
			}
		}
	}
	///<summary> Добавляет укахзанное количество дней к возрасту </summary>
	public void AddAge(int _days)
	{
		this.age += _days;
	}
	///<summary> Отображает сообщение об остановке станка из-за долга по зарплате </summary>
	protected void UpdateMachinesStatusBecauseSalaryDebt()
	{
	}
	///<summary> Добавляет указанное количество дней к долгу по зарплеате </summary>
	public void AddSalaryDebt(int _days)
	{
		// The debt start date is fixed on the first unpaid day only. Later calls leave it
		// unchanged.
		if (this.daysDebt == 0)
			this.debtSalaryTime = HRManager.GetCurretSalaryPaymentDateTime(Singleton.Instance.gameDataManager.lastSalaryPaymentDateTime.AddDays(1));
		this.daysDebt += _days;
		// The debt grows by the salary price per day while it lasts no more than
		// DEBT_DAYS_FOR_LEAVE (3) days. For example, at price 100, three single days give a debt
		// of 300. The fourth day makes the man leave instead of adding to the debt.
		if (this.daysDebt <= DEBT_DAYS_FOR_LEAVE)
		{
			//Считаем долг по зарплате
			//ЗП считается из базовой стоимости работника
			float price = ManDescription.PriceValue(this.ManDescription.salaryCurrency);
			this.salaryDebt += price * _days;			
		}
		else
		{
			this.Leave();
		}
		// The hint is shown even after the man has left.
		PlayersTargetHintManager.ShowHint(PlayersTargetHintManager.HintType.NeedPaySalary);
	}
	///<summary> Очищает ожидаемые заказы по которым станки с простоем 4 </summary> 
	protected void CancelAllRefOrders()
	{
		foreach (MachineState machine in this.FindAttachedMachine().FindAll(x => x.OrderId != string.Empty))
		{
			OrderActiveState oas = OrderActiveState.Find(machine.OrderId);
			if (oas != null)
			{
				Singleton.Instance.orderManager.CancelOrder(oas, false);
			}
		}
	}
	///<summary> Уничтожает сотрудника на сцене, удаляет из списка кадров </summary>
	public void Leave()
	{
		// Orders are cancelled before freeing, because SetFree(true) unlinks the machines that
		// CancelAllRefOrders looks up.
		CancelAllRefOrders();
		SetFree(true); 
		Singleton.Instance.gameDataManager.workersOutsideList.Remove(this);
		Singleton.Instance.uiManager.HideUITileByState(this, this.GetWindowTabName());
		InfoPanelController.Instance().InitEmplInfoPanel();
	}
	///<summary> Возвращает описание айтема </summary>
	public ItemDescription GetItemDescription()
	{
		return this.ItemDescription;
	}
	///<summary> Возвращает префаб для плитки</summary>
	public GameObject GetTilePrefab(ItemDescription.ItemPrefabType _prefabType = ItemDescription.ItemPrefabType.Default)
	{
		return Singleton.Instance.uiManager.prefabWindowTileEmplList;
	}
	///<summary> Возвращает состояние которое используется в плитке </summary>
	public SceneObjectState GetSceneObjectState()
	{
		return this;
	}
	///<summary> Признак видимости в окне списка  </summary>
	public bool Visible()
	{
		return true;
	}
	///<summary> Возвращает состояние отображаемое в окне списка сотрудников </summary>
	public WorkState GetWorkState4EmplListWindow()
	{
		WorkState result = WorkState.Idle;
		if (this.salaryDebt > 0)
			result = WorkState.NeedPaySalary;
		else
		{
			if (this.manType == ManType.Repairer)
				result = this.workState;
			else
			{
				if (this.orderList.Count > 0)
					result = WorkState.Work;
			}
		}
		return result;
	}
	//Возвращает долю накопленного опыта
	public float CalcExpValuePartOfOne()
	{
		return this.curExp / this.ManDescription.lvlUpExp;
	}
	///<summary> Платит рабочему зарплату </summary>
	public bool PaySalary()
	{
		bool result = true;
		// Payment fails as a whole, with nothing deducted, when the balance is below the debt. A
		// zero debt always succeeds.
		if (Singleton.Instance.gameDataManager.playerState.GetMoneyValue(this.ManDescription.salaryCurrency) < this.salaryDebt)
		{
			result = false;
			InfoActionDialogController.Instance().ShowDialogAddMoney("Недостаточно денег для выплаты зарплаты");
		}
		else
		{
			// Paying resets the debt, the unpaid days and the start date. It then clears the
			// salary-debt stop reason on every linked machine before recalculating their statuses.
			Singleton.Instance.gameDataManager.playerState.CommitBuyTrans(this.ManDescription.salaryCurrency, -this.salaryDebt, 0);
			this.salaryDebt = 0;
			this.daysDebt = 0;
			this.debtSalaryTime = System.DateTime.MinValue;
			foreach (MachineState machineState in Singleton.Instance.machineManager.GetMachineList4ManState(this))
			{
				machineState.DelStopReason(this, MachineState.Status.EmplDebtSalary);
				machineState.CalcNewStatus(true);
			}
			this.CalcNewStatus();
		}
		if (result)
		{
			switch (manType)
			{
				case ManType.Worker:
					// The engineer-salary hint appears only on the very first worker payment,
					// before any salary flag is set.
					if (!Singleton.Instance.gameDataManager.workerSalaryIsPayd
						&& !Singleton.Instance.gameDataManager.engineerSalaryIsPayd
						&& !Singleton.Instance.gameDataManager.repairerSalaryIsPayd
						&& !Singleton.Instance.gameDataManager.paySalaryAllIsDone)
					{
						PlayersTargetHintManager.ShowHint(PlayersTargetHintManager.HintType.HintPaySalaryEngineers);
					}
					Singleton.Instance.gameDataManager.workerSalaryIsPayd = true;
					break;
				case ManType.Engineer:		
					Singleton.Instance.gameDataManager.engineerSalaryIsPayd = true;
					break;
				case ManType.Repairer:
					Singleton.Instance.gameDataManager.repairerSalaryIsPayd = true;
					break;
			}
		}
		return result;
	}
	///<summary> Возвращает имя вкладки окна  администратор с информацией</summary>
	public string GetWindowTabName()
	{
		string result = string.Empty;
			switch (this.manType)
			{
				case ManType.Worker:
					result = "TAB_NAME_WORKER_LIST";
					break;
				case ManType.Engineer:
					result = "TAB_NAME_ENGINEER_LIST";
					break;
				case ManType.Repairer:
					result = "TAB_NAME_REPAIRER_LIST";
					break;
			}
		return result;
	}
	///<summary> Устанавливает новые состояния в плитке сотрудника и вкладке окна администратора </summary>
	public void CalcNewStatus()
	{
		WorkState workState = WorkState.Idle;
		// A repairer works only when he has no debt and is linked to at least one machine.
		if (manType == ManType.Repairer)
		{
			if (salaryDebt <= 0 && Singleton.Instance.machineManager.GetMachineList4ManState(this).Count > 0)
				workState = WorkState.Work;
		}
		else if (this.lastOrderId != string.Empty)
		{
			// A worker works only if all linked machines work. An engineer works if any one does.
			// With no machines, the worker stays in Work and the engineer stays Idle.
			if (manType == ManType.Worker)
				workState = WorkState.Work;
			else
				workState = WorkState.Idle;
			//Инженеру достаточно того чтобы один станок работал
			foreach (MachineState machine in Singleton.Instance.machineManager.GetMachineList4ManState(this))
			{
				if (manType == ManState.ManType.Worker)
				{
					if (machine.CurStatus != MachineState.Status.Work)
					{
						workState = WorkState.Idle;
						break;
					}
				}
				else
				{
					if (machine.CurStatus == MachineState.Status.Work)
					{
						workState = WorkState.Work;
						break;
					}
				}
			}
		}
		this.workState = workState;		
	}
	///<summary> Выполняется ли анимация ремонтника </summary>
	public bool RunRepairAnimation()
	{
		bool result = true;
		if (this.manType != ManType.Repairer)
			result = false;
		else
		{
			// A repairer outside the workshop counts as animating. One inside counts only while in
			// the Work action (the repair animation).
			if (Singleton.Instance.workshopState.workersInsideList.Exists(x => x.SceneObjectId == this.SceneObjectId) 
				&& this.actionState != (int)ManController.ActionState.Work)
				result = false;
		}
		return result;
	}
}
