/*
 * Runs the life of machines in the workshops: placing bought or stored machines, moving, storing,
 * selling and removing them, staffing them with workers and engineers, advancing repairs and
 * counting them. Placing and moving happen in two steps. First the controller enters movable mode
 * and an OK/Cancel dialog opens. Its callbacks then either commit the position (tiles, workshop
 * list, staff, payment) or roll it back. Shared state is reached through Singleton.Instance,
 * mainly the current workshopState, the workshop list, the outside workers and the machine store.
 */
using System.Collections.Generic;
using UnityEngine;

public class MachineManager {

    /// <summary>
    /// Level used when no order sets one; since the filters test lvl &gt;= this value, -1 adds no
    /// limit beyond WorkersLvl for any level of -1 or more.
    /// </summary>
    public const int DEFAULT_NEED_EMPL_LVL = -1;

    /// <summary>
    /// Staffs each machine of the current workshop, and only while someone waits outside. A machine
    /// whose current order description resolves is staffed in reattach mode at that order's level.
    /// Any other machine, including one whose order id resolves to null, uses the default level
    /// without reattach.
    /// </summary>
    public void FindEmpls4FreeMachines() {
        if (Singleton.Instance.gameDataManager.workersOutsideList.Count > 0) {
            foreach (MachineState machineState in Singleton.Instance.workshopState.machinesInsideList) {
                bool independentRun = false;
                int needEmplLvl = DEFAULT_NEED_EMPL_LVL;

                if (machineState.OrderId != string.Empty) {
                    OrderDescription orderDescription = machineState.GetCurOrderDescription();
                    if (orderDescription != null) {
                        independentRun = true;
                        needEmplLvl = orderDescription.NeedEmplsLvl();
                    }
                }
    
                FindEmpls4Machine(machineState.GetController<MachineController>(false), needEmplLvl, independentRun);
            }
        }
    }

    /// <summary>
    /// Takes the machine out of the current workshop list, releases its staff through hrManager,
    /// frees its tiles and destroys its scene object. The MachineState object is still used
    /// afterwards: SellMachineFromWorkshop prices the sale from it, and ToStoreMachine has already
    /// put it into the store before calling this.
    /// </summary>
    public void RemoveMachineFromWorkshop(MachineController _machineController) {
        MachineState machineState = _machineController.MachineState;
        Singleton.Instance.workshopState.machinesInsideList.Remove(machineState);
        Singleton.Instance.hrManager.SetFreeEmplsMachine(machineState);
        machineState.ClearMachineTiles();
        Singleton.Instance.camController.DestroyObject(_machineController.gameObject);
    }

    public void SellMachineFromWorkshop(MachineController _machineController) {
        RemoveMachineFromWorkshop(_machineController);
        SellMachine(_machineController.MachineState);
    }

    /// <summary>
    /// Credits the price first, then resets the cell to an empty None state so it can take another
    /// machine.
    /// </summary>
    public void SellMachineFromStore(MachineStoreCellState _machineStoreCellState) {
        SellMachine(_machineStoreCellState.machineState);
        _machineStoreCellState.InitFromMachineState(MachineState.ConstructNone());
    }

    /// <summary>
    /// A positive amount credits the sale price in RUB, whereas purchases pass negative amounts;
    /// the info panels are then re-initialised.
    /// </summary>
    protected void SellMachine(MachineState _machineState) {
        Singleton.Instance.gameDataManager.playerState.CommitBuyTrans(Singleton.Currency.RUB, _machineState.CalcSellPrice());
        InfoPanelController.Instance().InitPanels();
    }

    /// <summary>
    /// Returns false and changes nothing when no empty (None) store cell exists. Otherwise the
    /// empty cell is replaced by a new cell built from the machine's state and appended at the end
    /// of the list, and only then is the machine removed from the workshop.
    /// </summary>
    public bool ToStoreMachine(MachineController _machineController) {
        bool result = true;
        MachineState machineState = _machineController.MachineState;
        MachineStoreCellState machineStoreCellState = Singleton.Instance.gameDataManager.machineStoreList.Find(x => x.typeOfMachine == MachineDescription.TypeOfMachine.None);
        if (machineStoreCellState == null) {
            result = false;
        }

        if (result) {
            Singleton.Instance.gameDataManager.machineStoreList.Remove(machineStoreCellState);
            MachineStoreCellState machineStoreCellStateNew = new MachineStoreCellState(machineState);
            Singleton.Instance.gameDataManager.machineStoreList.Add(machineStoreCellStateNew);
            RemoveMachineFromWorkshop(_machineController);
        }
        return result;
    }

    /// <summary>
    /// Money is charged only when the player confirms placement in SaveBoughtMachinePos, and Cancel
    /// destroys the spawned object. A true result therefore means the placement dialog opened, not
    /// that the purchase finished. A failed ValidateBuy returns false before anything is spawned.
    /// </summary>
    public bool BuyMachine(MachineDescription _machineDescription, Singleton.Currency _currency) {
        if (!Singleton.Instance.gameManager.ValidateBuy(_machineDescription, _currency, "Недостаточно денег для покупки станка")) {
            return false;
        }

        MachineState machineState = MachineState.ConstructFromMachineDescription(_machineDescription);
        MachineController newMachineController = Singleton.Instance.workshop.SpawnMachine(_machineDescription, machineState);
        newMachineController.MovebleMode(true);

        OkCancelGlobalDialogController.Instance().ShowDialog(
            () => {
                SaveBoughtMachinePos(newMachineController, _currency);
            },
            () => {
                DestroyBoughtMachine(newMachineController);
            },
            "Установка станка"
        );

        PlayersTargetHintManager.ShowHint(PlayersTargetHintManager.HintType.MoveMachine);
        return true;
    }

    /// <summary>
    /// Cancel path for both buying and placing from the store: the object never entered a workshop
    /// list, so destroying it is enough, and a stored machine stays in its cell.
    /// </summary>
    protected void DestroyBoughtMachine(MachineController _machineController) {
        _machineController.MovebleMode(false);
        Singleton.Instance.camController.DestroyObject(_machineController.gameObject);
    }

    /// <summary>
    /// Fills the machine's empty worker and engineer slots and leaves filled slots alone. A
    /// candidate needs lvl of at least both WorkersLvl and _emplLvl, e.g. WorkersLvl 2 with an
    /// order level 3 accepts only level 3 and up. With _reattach, qualifying inside staff that pass
    /// Available4Order are the last resort. The employee panel is refreshed either way.
    /// </summary>
    public void FindEmpls4Machine(MachineController _machineController, int _emplLvl = DEFAULT_NEED_EMPL_LVL, bool _reattach = false) {
        MachineState machineState = _machineController.MachineState;

        // работяга
        if (machineState.workerId == string.Empty) {
            ManState manState = Singleton.Instance.gameDataManager.workersOutsideList.Find(x => x.manType == ManState.ManType.Worker && x.lvl >= machineState.WorkersLvl && x.inTransit && x.lvl >= _emplLvl);
            if (manState == null) {
                manState = Singleton.Instance.gameDataManager.workersOutsideList.Find(x => x.manType == ManState.ManType.Worker && x.lvl >= machineState.WorkersLvl && x.lvl >= _emplLvl);
            }

            if (_reattach && manState == null) {
                manState = Singleton.Instance.workshopState.workersInsideList.Find(x => x.manType == ManState.ManType.Worker && x.lvl >= machineState.WorkersLvl && x.lvl >= _emplLvl && x.Available4Order());
                if (manState != null) {
                    manState.SetFree(false);
                }
            }

            if (manState != null) {
                Singleton.Instance.hrManager.AttachMan2Machine(manState, _machineController, machineState);
            }
        }

        // инженер
        if (machineState.engineerId == string.Empty) {
            // An engineer can serve several machines. So an engineer already inside with fewer
            // than HRManager.ENGINEER_MACHINE_SERVICE maintained machines is tried first, then
            // outside engineers in transit, then any outside engineer.
            ManState manState = Singleton.Instance.workshopState.workersInsideList.Find(x => x.manType == ManState.ManType.Engineer && x.lvl >= machineState.WorkersLvl && x.maintainedMachineCount < HRManager.ENGINEER_MACHINE_SERVICE && x.lvl >= _emplLvl);
            if (manState == null) {
                manState = Singleton.Instance.gameDataManager.workersOutsideList.Find(x => x.manType == ManState.ManType.Engineer && x.lvl >= machineState.WorkersLvl && x.inTransit && x.lvl >= _emplLvl);
            }
            if (manState == null) {
                manState = Singleton.Instance.gameDataManager.workersOutsideList.Find(x => x.manType == ManState.ManType.Engineer && x.lvl >= machineState.WorkersLvl && x.lvl >= _emplLvl);
            }

            // In reattach mode the capacity limit is not checked, and unlike the worker case the
            // reattach flag is passed on to SetFree.
            if (_reattach && manState == null) {
                manState = Singleton.Instance.workshopState.workersInsideList.Find(x => x.manType == ManState.ManType.Engineer && x.lvl >= machineState.WorkersLvl && x.lvl >= _emplLvl && x.Available4Order());
                if (manState != null) {
                    manState.SetFree(false, _reattach);
                }
            }

            if (manState != null) {
                Singleton.Instance.hrManager.AttachMan2Machine(manState, _machineController, machineState);
            }
        }

        InfoPanelController.Instance().InitEmplInfoPanel();
    }

    // Установка купленного станка
    protected void SaveNewMachinePos(MachineController _machineController) {
        // Commits a placement: tiles are computed before the state joins the current workshop
        // list. Staff are then sought at the default level without reattach, so only outside staff
        // or engineers with spare capacity are taken.
        _machineController.MovebleMode(false);
        MachineState machineState = _machineController.MachineState;
        machineState.CalcMachineTiles();
        Singleton.Instance.workshopState.machinesInsideList.Add(machineState);
        FindEmpls4Machine(_machineController, DEFAULT_NEED_EMPL_LVL, false);
        SoundManager.Instance().PlayMachineSetPos();
    }

    // Установка купленного станка
    public void SaveBoughtMachinePos(MachineController _machineController, Singleton.Currency _currency) {
        // Confirm path of BuyMachine, run with GameManager.canSave false until the end. The
        // machine is placed before its price is charged as a negative amount together with the
        // description's expUp.
        GameManager.canSave = false;
        SaveNewMachinePos(_machineController);
        Singleton.Instance.gameDataManager.playerState.CommitBuyTrans(_currency, -_machineController.machineDescription.PriceValue(_currency), _machineController.machineDescription.expUp);

        AnalyticsController.Instance.BuySpecOferEvent(_machineController.MachineState.MachineDescription);

        // был куплен первый станок, выполняем цель Эдукации
        if (Singleton.Instance.gameDataManager.educationIsActive) {
            // Only a CT16k20 completes the first-machine education target, and only while
            // education and that target are both active.
            if (_machineController.machineDescription.typeOfMachine == MachineDescription.TypeOfMachine.CT16k20) {
                PlayersTargetState playersTargetState = PlayersTargetState.FindOrCreate(PlayersTargetState.TargetType.EduFirstMachine);
                if (playersTargetState != null && playersTargetState.IsActive()) {
                    playersTargetState.SetDone(true);
                }
            }
        }

        PlayersTargetState.ProcessAllActive();

        // CountMachines covers stored machines and already includes this new one, added to the
        // workshop above; e.g. with specOfferMaxCount 1 the first purchase sets the spec offer to
        // Waiting.
        if (_machineController.machineDescription.isSpecOffer) {
            if (CountMachines(_machineController.machineDescription.typeOfMachine) >= _machineController.machineDescription.specOfferMaxCount) {
                Singleton.Instance.gameDataManager.specOfferManager.SetStage(SpecOfferManager.SpecOfferStage.Waiting);
            }
        }

        InfoPanelController.Instance().InitMachineInfoPanel();
        GameManager.canSave = true;
    }

    /// <summary>
    /// The stored state gets a spawn position and is spawned in movable mode. Confirming places it
    /// and empties its store cell; cancelling destroys the spawned object and leaves the cell as it
    /// was.
    /// </summary>
    public void SetMachine2WorkshopFromStore(MachineStoreCellState _machineStoreCellState) {
        MachineState machineState = _machineStoreCellState.machineState;
        MachineDescription machineDescription = machineState.GetMachineDescription();
        machineState.curIsoPos = Singleton.Instance.workshop.CalcSpawnPosMachine(machineDescription);
        MachineController newMachineController = Singleton.Instance.workshop.SpawnMachine(machineDescription, machineState);
        newMachineController.MovebleMode(true);

        OkCancelGlobalDialogController.Instance().ShowDialog(
            () => {
                SaveFromStoreMachinePos(newMachineController, _machineStoreCellState);
            },
            () => {
                DestroyBoughtMachine(newMachineController);
            },
            "Установка станка"
        );
    }

    public void SaveFromStoreMachinePos(MachineController _machineController, MachineStoreCellState _machineStoreCellState) {
        SaveNewMachinePos(_machineController);
        _machineStoreCellState.InitFromMachineState(MachineState.ConstructNone());
    }

    // Перемещение станка
    public void MoveMachine(MachineController _machineController) {
        // The current position is saved in posBeforeMove and the machine's tiles are released
        // while it moves; the dialog then either commits the new spot or restores the old one.
        MachineState machineState = _machineController.MachineState;
        machineState.posBeforeMove = machineState.curIsoPos;
        machineState.ClearMachineTiles();
        _machineController.MovebleMode(true);

        OkCancelGlobalDialogController.Instance().ShowDialog(
            () => {
                SaveMovedMachinePos(_machineController);     
            },
            () => {
                CancelMoveMachine(_machineController);
            },
            "Перемещение станка"
        );
    }

    /// <summary>
    /// Restores the saved position and takes its tiles again; posBeforeMove returns to
    /// Vector2.zero, its value outside a move.
    /// </summary>
    public void CancelMoveMachine(MachineController _machineController) {
        MachineState machineState = _machineController.MachineState;
        _machineController.SetPositionIso(machineState.posBeforeMove);
        _machineController.MovebleMode(false);
        machineState.CalcMachineTiles();
        machineState.posBeforeMove = Vector2.zero;
    }

    // Установка позиции станка при перемещении
    protected void SaveMovedMachinePos(MachineController _machineController) {
        // Computes tiles at the new spot, then sends each assigned engineer, repairer and worker
        // toward his place at the machine.
        _machineController.MovebleMode(false);
        MachineState machineState = _machineController.MachineState;
        machineState.CalcMachineTiles();
        MoveEmployeeWitMachine(_machineController, ManState.ManType.Engineer);
        MoveEmployeeWitMachine(_machineController, ManState.ManType.Repairer);
        MoveEmployeeWitMachine(_machineController, ManState.ManType.Worker);
        machineState.posBeforeMove = Vector2.zero;
        SoundManager.Instance().PlayMachineSetPos();
    }

    // Двигаем работягу к станку
    protected void MoveEmployeeWitMachine(MachineController _machineController, ManState.ManType _manType) {
        // The employee's scene object is found by name with GameObject.Find using his id. A path
        // is set only when his stored position differs from his place at the machine; for a man in
        // transit the path starts at that place instead of at his IsoPos.
        MachineState machineState = _machineController.MachineState;
        string emplId = machineState.EmplIdByType(_manType);
        if (emplId != string.Empty) {
            ManController manController = GameObject.Find(emplId).GetComponent<ManController>();
            Vector2 curGridPos = manController.IsoPos;

            ManState manState = manController.ManState;
            if (manState.inTransit) {
                curGridPos = _machineController.GetEmplPos(_manType);
            }
            
            if (manState.curIsoPos != _machineController.GetEmplPos(_manType)) {
                manController.SetPath(Singleton.Instance.workshop.GetPath(curGridPos, _machineController.GetEmplPos(_manType)));
            }
        }
    }

    // переучитываем время ремонта сломанных станков
    public void UpdateRepairedMachines() {
        // Covers every workshop, not just the current one. Broken machines with IsRepaired set
        // gain repair time, with a flag telling whether a repairer is assigned. Machines that are
        // not broken but still hold a repairer id call SetFree(false) on that repairer.
        foreach (WorkshopState workshopState in Singleton.Instance.gameDataManager.workshopList) {
            // увеличиваем ремонт работающих станков
            foreach (MachineState machineState in workshopState.machinesInsideList.FindAll(x => x.IsBroken && x.IsRepaired)) {
                ManState repairerManState = machineState.GetEmplState(ManState.ManType.Repairer);
                machineState.IncRepairTime(repairerManState != null);
            }

            // остальных разкрепляем
            foreach (MachineState machineState in workshopState.machinesInsideList.FindAll(x => !x.IsBroken && x.repairerId != string.Empty)) {
                ManState repairerManState = machineState.GetEmplState(ManState.ManType.Repairer);
                if (repairerManState != null) {
                    repairerManState.SetFree(false);
                }
            }
        }
    }
    
    /// <summary>
    /// Gathers installed machines of every workshop, plus the states in non-blank store cells when
    /// _withStored is set. A call with no argument binds to the parameterless overload below, which
    /// gives the same result as passing false.
    /// </summary>
    public List<MachineState> GetMachineList(bool _withStored = false) {
        List<MachineState> result = new List<MachineState>();
        foreach (WorkshopState workshopState in Singleton.Instance.gameDataManager.workshopList) {
            result.AddRange(workshopState.machinesInsideList);    
        }

        if (_withStored) {
            foreach (MachineStoreCellState machineStoreCellState in Singleton.Instance.gameDataManager.machineStoreList.FindAll(x => !x.IsBlank())) {
                result.Add(machineStoreCellState.machineState);
            }
        }
        return result;
    }

    /// <summary>
    /// &amp;&amp; binds tighter than ||, so each id test pairs with the man's own type, e.g. a
    /// worker matches only through workerId. Only installed machines are searched.
    /// </summary>
    public List<MachineState> GetMachineList4ManState(ManState _manState) {
        return Singleton.Instance.machineManager.GetMachineList().FindAll(x => x.workerId == _manState.SceneObjectId && _manState.manType == ManState.ManType.Worker || x.engineerId == _manState.SceneObjectId && _manState.manType == ManState.ManType.Engineer || x.repairerId == _manState.SceneObjectId && _manState.manType == ManState.ManType.Repairer);
    }

    public List<MachineState> GetMachineList() {
        List<MachineState> result = new List<MachineState>();
        foreach (WorkshopState workshopState in Singleton.Instance.gameDataManager.workshopList) {
            result.AddRange(workshopState.machinesInsideList);    
        }
        return result;
    }

    public static int CountMachines(MachineDescription.TypeOfMachine _typeOfMachine) {
        int result = 0;
        foreach (WorkshopState workshopState in Singleton.Instance.gameDataManager.workshopList) {
            result += workshopState.machinesInsideList.FindAll(x => x.typeOfMachine == _typeOfMachine).Count;
        }
        result += Singleton.Instance.gameDataManager.machineStoreList.FindAll(x => x.machineState != null && x.machineState.typeOfMachine == _typeOfMachine).Count;

        return result;
    }

    public static int CountMachines() {
        int result = 0;
        foreach (WorkshopState workshopState in Singleton.Instance.gameDataManager.workshopList) {
            result += workshopState.machinesInsideList.Count;
        }
        result += Singleton.Instance.gameDataManager.machineStoreList.FindAll(x => x.machineState != null && !x.IsBlank()).Count;

        return result;
    }

    /// <summary>
    /// Stops at the first workshop that has this type and checks the store only if none has it.
    /// </summary>
    public static bool HasMachine(MachineDescription.TypeOfMachine _typeOfMachine) {
        bool result = false;
        foreach (WorkshopState workshopState in Singleton.Instance.gameDataManager.workshopList) {
            result = workshopState.machinesInsideList.Exists(x => x.typeOfMachine == _typeOfMachine);
            if (result) {
                break;
            }
        }
        if (!result) {
            result = Singleton.Instance.gameDataManager.machineStoreList.Exists(x => x.machineState != null && x.machineState.typeOfMachine == _typeOfMachine);
        }
        return result;
    }
}
