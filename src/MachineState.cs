/*
 * Holds the saved state of one workshop machine: the ids of its attached worker, engineer and
 * repairer, its current order, the fill of its product and trash boxes, its wear, its repair
 * progress and profit not yet credited. Status is derived rather than set freely: adding or
 * deleting stop reasons, clearing boxes and finishing a repair all end in CalcNewStatus. That
 * method picks Idle, Work, the top stop reason, Broke or FullDegradation, then has attached staff
 * recompute their own status. Tile methods write the machine's footprint into the shared workshop
 * lists and move men off it. Most methods read MachineDescription, so the description must
 * resolve.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Implements IUIWindowTile so a machine can appear as a tile in UI lists; the last members of the
/// class serve that interface.
/// </summary>
[Serializable]
public class MachineState : SceneObjectState, IUIWindowTile
{
    #region Наследуемые члены класса
    public override string SceneObjectIdPrefix()
    {
        return SCENEOBJECTID_PREFIX;
    }
    #endregion

    #region public константы класса
    public const string SCENEOBJECTID_PREFIX = "Machine_";
    #endregion

    #region public константы класса
    /// <summary>
    /// Fallback repair rate for IncRepairTime, used when no repairer is attached or the repairer's
    /// repairSpeed is not positive.
    /// </summary>
    public const float REPAIR_PER_SEC = 1f; // Сколько ремонтируется на 1 рабочего за секунду 
    #endregion

    #region public перечисления класса
    /// <summary>
    /// While an order runs, the status is taken from the top stop reason, so these members also
    /// serve as the kinds of stop reason.
    /// </summary>
    public enum Status
    {
        [EnumDisplayTxt("Простаивает")]
        Idle = 0,                   // 0. Простаивает
        [EnumDisplayTxt("Выполняет заказ")]
        Work = 1,                   // 1. Выполняет заказ
        [EnumDisplayTxt("Переполнен ящик с готовой продукцией")]
        ProductBoxFull = 2,         // 2. Переполнен ящик с готовой продукцией
        [EnumDisplayTxt("Переполнен ящик со стружкой")]
        TrashBoxFull = 3,           // 3. Переполнен ящик со стружкой
        [EnumDisplayTxt("Сотрудник ожидает зарплату")]
        EmplDebtSalary = 4,         // 4. Сотрудник ожидает зарплату

        [EnumDisplayTxt("Сотрудники занятый заказом покинул производство")]
        EmplLeave = 5,              // 5. Сотрудники занятый заказом покинул производство

        [EnumDisplayTxt("Сломан")]
        Broke = 6,                  // 6. Сломан
        [EnumDisplayTxt("Изношен")]
        FullDegradation = 7         // 7. Изношен
    }
    #endregion

    #region Поля, участвующие в сериализации
    /// <summary>
    /// Machine type copied from the description at construction; None marks a placeholder made by
    /// ConstructNone.
    /// </summary>
    public MachineDescription.TypeOfMachine typeOfMachine;

    /// <summary>
    /// Staff ids, empty when nobody is attached. They are read and written by reflection through
    /// ManIdFieldByType, which looks them up by name, so renaming these fields breaks attaching.
    /// </summary>
    public string workerId = string.Empty;
    public string engineerId = string.Empty;
    public string repairerId = string.Empty;

    /// <summary>
    /// Changed only through SetBrokeValue; IsAivailable4Order checks this flag and the Broke status
    /// separately.
    /// </summary>
    protected bool isBroken;
    private int workersLvl;
    /// <summary>
    /// Accumulated wear, capped at MachineDescription.lifeTime by AddDegradationValue; at lifeTime
    /// a machine without an order gets FullDegradation.
    /// </summary>
    public float degradation;

    public Vector2 posBeforeMove = Vector2.zero;

    protected string orderId = string.Empty;

    /// <summary>
    /// Events keyed by time; AddEvent shifts a taken time so that two events never share a key.
    /// </summary>
    protected Dictionary<float, MachineEvent> eventList = new Dictionary<float, MachineEvent>();
    /// <summary>
    /// Reasons the running order is stopped; after SortStopReasons the first one sets the status.
    /// Setting OrderId empties the list.
    /// </summary>
    protected List<MachineStopReason> stopReasons = new List<MachineStopReason>();

    /// <summary>
    /// Profit earned but not yet credited to the player; CommitProfit moves positive totals to
    /// playerState and zeroes them.
    /// </summary>
    protected float profitRub;
    protected float profitGold;
    protected float profitExp;

    /// <summary>
    /// isRepaired is set when a repairer is attached, repairValue grows toward maxRepair, and
    /// repairLastTick is the wall-clock time of the last repair step.
    /// </summary>
    protected bool isRepaired;
    protected float repairValue;
    protected System.DateTime repairLastTick;

    /// <summary>
    /// Current box fill, in the same units as MachineDescription.boxSizeProduct and boxSizeTrash; a
    /// box counts as full at or above those sizes.
    /// </summary>
    protected float boxSizeProduct;
    protected float boxSizeTrash;

    /// <summary>
    /// Starts at Idle and is then changed by CalcNewStatus and SetBrokeValue.
    /// </summary>
    protected Status status = Status.Idle;
    #endregion

    #region Свойства класса
    public float ProfitRub { get { return profitRub; } }
    public float ProfitGold { get { return profitGold; } }
    public float ProfitExp { get { return profitExp; } }

    public string OrderId
    {
        get
        {
            return orderId;
        }
        // Assigning any value, an empty one included, drops all events and stop reasons and resets
        // processedTime, so nothing carries over between orders; status is not recalculated here.
        set
        {
            this.eventList = new Dictionary<float, MachineEvent>();
            this.stopReasons = new List<MachineStopReason>();
            this.processedTime = 0f;
            this.orderId = value;
        }
    }

    public Dictionary<float, MachineEvent> EventList { get { return eventList; } }
    public MachineState.Status CurStatus { get { return status; } }

    /// <summary>
    /// Set by AttachMan when a repairer is attached; RepairMachine refuses to start a second repair
    /// while it is true.
    /// </summary>
    public bool IsRepaired { get { return isRepaired; } set { isRepaired = value; } }

    public float BoxSizeProduct { get { return boxSizeProduct; } }
    public float BoxSizeTrash { get { return boxSizeTrash; } }

    public bool IsBroken { get { return isBroken; } }
    /// <summary>
    /// Finds the controller on first use and caches it in the inherited field, without logging an
    /// error if it is missing.
    /// </summary>
    public MachineController MachineController
    {
        get
        {
            if (!controller)
            {
                controller = this.GetController<MachineController>(false);
            }
            return (MachineController)controller;
        }
    }
    /// <summary>
    /// Casts the inherited ItemDescription; this is null when no description is found, which
    /// GetMachineDescription logs.
    /// </summary>
    public MachineDescription MachineDescription { get { return (MachineDescription)this.ItemDescription; } }
    public int WorkersLvl { get { return workersLvl; } }
    #endregion

    #region Конструкторы класса
    /// <summary>
    /// Protected, so instances come from the two factory methods below.
    /// </summary>
    protected MachineState(string _itemId) : base(_itemId)
    {
    }

    /// <summary>
    /// Places the new machine at the spawn position the workshop computes for this description and
    /// copies its type and required worker level.
    /// </summary>
    public static MachineState ConstructFromMachineDescription(MachineDescription _machineDescription)
    {
        return new MachineState(_machineDescription.ItemId)
        {
            curIsoPos = Singleton.Instance.workshop.CalcSpawnPosMachine(_machineDescription),
            typeOfMachine = _machineDescription.typeOfMachine,
            workersLvl = _machineDescription.workersLvl
        };
    }

    /// <summary>
    /// Placeholder whose item id is the name of the None type; MachineStoreCellState treats this
    /// type as a blank cell.
    /// </summary>
    public static MachineState ConstructNone()
    {
        return new MachineState(MachineDescription.TypeOfMachine.None.ToString())
        {
            typeOfMachine = MachineDescription.TypeOfMachine.None
        };
    }
    #endregion

    #region Методы класса

    #region Методы класса. Обработка заказа станком
    /// <summary>
    /// Writes the man's scene id into the field for his type, overwriting any earlier id, then lets
    /// him recompute his status. A repairer is refused for a machine that is not broken; attaching
    /// one marks the machine as under repair and starts the repair clock now, so the next
    /// IncRepairTime measures from this moment.
    /// </summary>
    public void AttachMan(ManState _manState)
    {
        if (_manState.manType == ManState.ManType.Repairer && !isBroken)
        {
            Debug.LogError("Нельзя прикрепить ремонтника к рабочему станку");
            return;
        }

        System.Reflection.FieldInfo fi = ManIdFieldByType(_manState.manType);
        if (fi != null)
        {
            fi.SetValue(this, _manState.SceneObjectId);
            _manState.CalcNewStatus();

            if (_manState.manType == ManState.ManType.Repairer)
            {
                IsRepaired = true;

                repairLastTick = System.DateTime.Now;
            }
        }
        else
        {
            Debug.LogError(string.Format("Не найдено поле для привязки рабочего с типом {0}", _manState.manType));
        }
    }

    /// <summary>
    /// Expects a Worker, Engineer or Repairer type, since for any other type ManIdFieldByType logs
    /// and returns null.
    /// </summary>
    public string EmplIdByType(ManState.ManType _manType)
    {
        System.Reflection.FieldInfo fi = ManIdFieldByType(_manType);
        return (string)fi.GetValue(this);
    }
    /// <summary>
    /// В зависимости от string _manType находит соответствующий FieldInfo класса MachineState
    /// </summary>
    /// <returns>The field by type.</returns>
    /// <param name="_manType">Man type.</param> 
    public static System.Reflection.FieldInfo ManIdFieldByType(ManState.ManType _manType)
    {
        System.Type t = typeof(MachineState);

        string fieldName = null;
        System.Reflection.FieldInfo fi = null;

        // Maps each staff type to its id field name; for any other type fieldName stays null and
        // the method returns null after logging.
        switch (_manType)
        {
            case ManState.ManType.Worker:
                fieldName = "workerId";
                break;
            case ManState.ManType.Engineer:
                fieldName = "engineerId";
                break;
            case ManState.ManType.Repairer:
                fieldName = "repairerId";
                break;
            default:
                Debug.LogError(string.Format("Неизвестный тип рабочего {0}", _manType));
                break;
        }

        if (fieldName != null)
        {
            fi = t.GetField(fieldName);
            if (fi == null)
            {
                Debug.LogError(string.Format("В классе {0} не найдено поле {1}", t.Name, _manType));
            }
        }

        return fi;
    }
    #endregion

    #region Методы класса. Tile 
    /// <summary>
    /// Очищает записи tile относящиеся к данному станку
    /// </summary>
    public void ClearMachineTiles()
    {
        // Records are matched by SceneObjectId, so every tile this machine added to either shared
        // list is removed, whatever position it was computed from.
        Singleton.Instance.workshopState.unwalkableTilesList.RemoveAll(x => x.machineId == this.SceneObjectId);
        Singleton.Instance.workshopState.busyTilesList.RemoveAll(x => x.machineId == this.SceneObjectId);
    }
    /// <summary>
    /// Расчитывает тайлы, занимаемые этим станком
    /// + Заполняет список busyTilesList
    /// + Заполняет список unwalkableTilesList
    /// </summary>
    public void CalcMachineTiles()
    {
        // Clearing first stops stale or duplicate records from piling up when the machine moves
        // and this runs again.
        ClearMachineTiles();
        MachineDescription md = MachineDescription;
        if (md != null)
        {
            // Men in transit, from both the outside and inside lists, have their paths checked
            // against the new footprint before standing men are moved.
            List<Vector2> unwalkableTilesList = CalcUnwalkableTilesList();

            CopyTilePos2SaveList(Singleton.Instance.workshopState.unwalkableTilesList, unwalkableTilesList);
            CopyTilePos2SaveList(Singleton.Instance.workshopState.busyTilesList, CalcBusyTiles());

            List<ManState> mans4Offset = Singleton.Instance.gameDataManager.workersOutsideList.FindAll(x => x.inTransit);
            mans4Offset.ForEach(item =>
            {
                OffsetManInTransit(item, unwalkableTilesList);
            });
            mans4Offset = Singleton.Instance.workshopState.workersInsideList.FindAll(x => x.inTransit);
            mans4Offset.ForEach(item =>
            {
                OffsetManInTransit(item, unwalkableTilesList);
            });

            // Each standing man on a footprint tile is put one tile below the machine's anchor in
            // y, e.g. anchor (5,5) gives (5,4), and his target is set to that tile too.
            foreach (Vector2 tile in unwalkableTilesList)
            {
                // Если рабочий стоит на зоне нового станка перемещаням на границу станка 
                List<ManState> mansNeedOffset = Singleton.Instance.workshopState.workersInsideList.FindAll(x => x.curIsoPos == tile && !x.inTransit);
                foreach (ManState ms in mansNeedOffset)
                {
                    ms.targetIsoPos = curIsoPos - new Vector2(0f, 1f);
                    ms.GetGameObject(false).GetComponent<ManController>().SetPositionIso(ms.targetIsoPos);
                }
            }
        }
        else
        {
            Debug.LogError(string.Format("Ошибка рсчета занимаемого станком места. Не найдено описание станка по типу."));
        }
    }

    /// <summary>
    /// Перемещаем позицию рабочего так, чтобы они не переезжали на зону станка
    /// </summary>
    public void OffsetManInTransit(ManState _manState, List<Vector2> _unwalkableTilesList)
    {
        // Checks only the first step of the man's path. If that step lies on the footprint, he is
        // put one tile below the machine's anchor; RecalcPath then learns whether he was moved. A
        // man with no controller or an empty path is left alone.
        ManController mc = _manState.GetController<ManController>(false);
        if (mc != null)
        {
            System.Collections.ArrayList path = mc.GetPath();

            if (path.Count > 0)
            {
                bool isMove = false;
                foreach (Vector2 tile in _unwalkableTilesList)
                {
                    if ((Vector2)path[0] == tile)
                    {
                        Vector2 offsetVector = this.curIsoPos - new Vector2(0f, 1f);
                        _manState.GetGameObject(false).GetComponent<ManController>().SetPositionIso(offsetVector);
                        isMove = true;
                        break;
                    }
                }
                mc.RecalcPath(isMove);
            }

        }
    }

    #endregion

    #region Методы класса. Владение станком

    /// <summary>
    /// Logs when no description is found but still returns the null, so callers get null.
    /// </summary>
    public MachineDescription GetMachineDescription()
    {
        if (MachineDescription == null)
        {
            Debug.LogError(string.Format("Не найдено описание станка в хранилище по типу {0}", typeOfMachine));
        }
        return MachineDescription;
    }

    /// <summary>
    /// Вычисляет тайлы, занимаемые станком, с учетом свободного пространства для рабочих вокруг станка
    /// </summary>
    /// <returns>Список тайлов</returns>
    public List<Vector2> CalcBusyTiles()
    {
        // Covers the machine plus a margin of two columns before it, one row before it and one
        // past it on each axis. Example: anchor (10,4), tileWidth 2, tileHeight 3 gives x 8 to 12
        // and y 3 to 7, so 25 tiles.
        List<Vector2> busyTilesIso = new List<Vector2>();
        MachineDescription md = GetMachineDescription();
        for (int i = (int)curIsoPos.x - 2; i <= curIsoPos.x + md.tileWidth; i++)
        {
            for (int j = (int)curIsoPos.y - 1; j <= curIsoPos.y + md.tileHeight; j++)
            {
                busyTilesIso.Add(new Vector2(i, j));
            }
        }

        return busyTilesIso;
    }

    /// <summary>
    /// Вычисляет непроходимые тайлы, занимаемые самим станком
    /// </summary>
    /// <returns>Список тайлов</returns>
    public List<Vector2> CalcUnwalkableTilesList()
    {
        // Example: anchor (10,4), tileWidth 2, tileHeight 3 gives x 9 to 11 and y 4 to 6, so 9
        // tiles, one column of which lies before the anchor.
        List<Vector2> unwalkableTilesIso = new List<Vector2>();
        MachineDescription md = GetMachineDescription();
        for (int i = (int)curIsoPos.x - 1; i <= curIsoPos.x + md.tileWidth - 1f; i++)
        {
            for (int j = (int)curIsoPos.y; j <= curIsoPos.y + md.tileHeight - 1f; j++)
            {
                unwalkableTilesIso.Add(new Vector2(i, j));
            }
        }

        return unwalkableTilesIso;
    }

    /// <summary>
    /// Добавляет список _tilePosList в список _saveList. При этом обвешивает созданные WorkshopTileState типом станка
    /// </summary>
    /// <param name="_saveList">List<WorkshopTileState> список в который добавляются тайлы</param>
    /// <param name="_tilePosList">List<Vector2> список тайлов для добавления</param>
    public void CopyTilePos2SaveList(List<WorkshopTileState> _saveList, List<Vector2> _tilePosList)
    {
        foreach (Vector2 tile in _tilePosList)
        {
            // Each tile becomes a new record tagged with this machine's id, which
            // ClearMachineTiles later matches on; tiles already in the list are not checked for.
            _saveList.Add(new WorkshopTileState(tile) { machineId = this.SceneObjectId });
        }
    }

    #endregion

    #region Методы класса. Процесс заказа

    public float DegradationPartOfOne()
    {
        // Wear as a fraction of lifeTime: 0 for a new machine, at most 1 because degradation is
        // capped at lifeTime.
        return degradation / MachineDescription.lifeTime;
    }

    public float DegradationPercent()
    {
        return DegradationPartOfOne() * 100f;
    }

    public float CalcSellPrice()
    {
        MachineDescription machineDescription = GetMachineDescription();
        float result = machineDescription.priceRUB;
        // A fully worn machine sells for 10% of its price, a Gold-only one through the currency
        // rate as below.
        if (status == Status.FullDegradation)
        {
            if (result == 0f) result = machineDescription.priceGold * Singleton.Instance.currencyRate;
            result *= 0.1f;
        }
        else
        {
            // Otherwise the price is half the ruble price, or half of gold times currencyRate when
            // the ruble price is zero, less a rounded share of that half equal to half the wear
            // fraction. Example: priceRUB 1000 and wear 0.4 gives 500 - round(500 * 0.4 * 0.5) =
            // 400.
            if (result == 0f)
            {
                result = machineDescription.priceGold * Singleton.Instance.currencyRate;
            }
            result /= 2f;

            result -= Mathf.RoundToInt(result * DegradationPartOfOne() * 0.5f);
        }
        return result;
    }



    /// <summary>
    /// Может ли станок быть доступен для заказа
    /// </summary>
    /// <returns>Статус ответа(может быть)</returns>
    public bool IsAivailable4Order()
    {
        // The machine must not be broken by flag or by status, must not be fully worn and must not
        // already hold an order.
        return !isBroken && status != Status.Broke && status != Status.FullDegradation && orderId == string.Empty;
    }

    public Vector2 GetEmplPos(ManState.ManType _manType)
    {
        // The description's offset for that staff type, added to the machine's anchor.
        return GetMachineDescription().OffsetManPos(_manType) + curIsoPos;
    }

    public ManState GetEmplState(ManState.ManType _manType)
    {
        ManState result = null;

        // Null when no id is stored, or when no man in the HR manager's list for that type has the
        // id.
        string emplId = EmplIdByType(_manType);
        if (emplId != string.Empty)
        {
            result = Singleton.Instance.hrManager.GetEmpsList(_manType).Find(x => x.SceneObjectId == emplId);
        }

        return result;
    }

    /// <summary>
    /// Only a machine with no order can be sold.
    /// </summary>
    public bool CanBeSold()
    {
        bool result = true;

        if (orderId != string.Empty)
        {
            result = false;
        }

        return result;
    }

    /// <summary>
    /// Frees the worker and engineer whose level is below _emplLvl and keeps those at or above it.
    /// The machine manager is then asked to staff this machine at that level and to staff other
    /// free machines.
    /// </summary>
    public void ReattachEmplsByLvl(int _emplLvl)
    {
        ManState worker = GetEmplState(ManState.ManType.Worker);
        if (worker != null && worker.lvl < _emplLvl)
        {
            Singleton.Instance.hrManager.SetFreeEmplMachine(this, worker.manType);
        }
        ManState engineer = GetEmplState(ManState.ManType.Engineer);
        if (engineer != null && engineer.lvl < _emplLvl)
        {
            Singleton.Instance.hrManager.SetFreeEmplMachine(this, engineer.manType);
        }

        Singleton.Instance.machineManager.FindEmpls4Machine(this.GetController<MachineController>(_showError: false), _emplLvl, true);
        Singleton.Instance.machineManager.FindEmpls4FreeMachines();
    }

    public OrderDescription GetCurOrderDescription()
    {
        OrderDescription result = null;
        if (orderId != string.Empty)
        {
            // Requires the active order list to hold an entry with this order id.
            result = Singleton.Instance.gameDataManager.orderActiveList.Find(x => x.OrderId == orderId).OrderDescription;
        }
        return result;
    }


    /// <summary>
    /// Добавляем _value в ящик, не превышая его размер. Без признака перехлеста ящик не заполняется до конца.
    /// </summary>
    /// <param name="_boxType">Тип ящика</param>
    /// <param name="_value">Размер заполнения</param>
    /// <param name="_isOverflow">признак перехлеста = true </param>
    public void AddBoxValue(MachineController.BoxType _boxType, float _value, bool _isOverflow = false)
    {
        // Without _isOverflow a box that is not yet full stops one unit short of capacity.
        // Example: capacity 100, fill 95, adding 10 gives 105, capped to 100, then set to 99. With
        // _isOverflow the same call gives 100, and a box that is already full stays full and the
        // value is dropped.
        switch (_boxType)
        {
            case MachineController.BoxType.Product:
                if (boxSizeProduct >= MachineDescription.boxSizeProduct)
                {
                    boxSizeProduct = MachineDescription.boxSizeProduct;
                    return;
                }
                boxSizeProduct += _value;
                if (boxSizeProduct > MachineDescription.boxSizeProduct)
                {
                    boxSizeProduct = MachineDescription.boxSizeProduct;
                }

                if (_isOverflow)
                {
                    boxSizeProduct = MachineDescription.boxSizeProduct;
                }
                else
                    if (boxSizeProduct >= MachineDescription.boxSizeProduct)
                    {
                        boxSizeProduct = MachineDescription.boxSizeProduct - 1f;
                    }
                break;
            case MachineController.BoxType.Trash:
                if (boxSizeTrash >= MachineDescription.boxSizeTrash)
                {
                    boxSizeTrash = MachineDescription.boxSizeTrash;
                    return;
                }
                boxSizeTrash += _value;
                if (boxSizeTrash > MachineDescription.boxSizeTrash)
                {
                    boxSizeTrash = MachineDescription.boxSizeTrash;
                }

                if (_isOverflow)
                {
                    boxSizeTrash = MachineDescription.boxSizeTrash;
                }
                else if (boxSizeTrash >= MachineDescription.boxSizeTrash)
                {
                    boxSizeTrash = MachineDescription.boxSizeTrash - 1f;
                }
                break;
        }
    }

    public void AddDegradationValue(float _value)
    {
        // Capped at lifeTime so DegradationPartOfOne never exceeds 1.
        degradation += _value;

        if (degradation > MachineDescription.lifeTime)
        {
            degradation = MachineDescription.lifeTime;
        }
    }

    public void SetBoxValue(MachineController.BoxType _boxType, MachineController.BoxState _boxState)
    {
        // Sets a box straight to full or empty; any state other than Full counts as empty. Filling
        // a box shows the box-full hint. Stop reasons and status are left alone; callers such as
        // ClearBox handle those.
        switch (_boxType)
        {
            case MachineController.BoxType.Product:
                if (_boxState == MachineController.BoxState.Full)
                {
                    boxSizeProduct = MachineDescription.boxSizeProduct;
                }
                else
                {
                    boxSizeProduct = 0f;
                }
                break;
            case MachineController.BoxType.Trash:
                if (_boxState == MachineController.BoxState.Full)
                {
                    boxSizeTrash = MachineDescription.boxSizeTrash;
                }
                else
                {
                    boxSizeTrash = 0f;
                }
                break;
        }
        if (_boxState == MachineController.BoxState.Full)
        {
            PlayersTargetHintManager.ShowHint(PlayersTargetHintManager.HintType.MachineBoxIsFull);
        }
    }

    public void SetBrokeValue(bool _value)
    {
        // Breaking resets repair progress, starts the repair clock and shows a hint. Repairing
        // also resets progress, removes the Broke reason tied to this machine and recomputes
        // status. Without an order, status is first set directly to Idle or FullDegradation,
        // because CalcNewStatus keeps an old Broke status. The attached repairer is then freed.
        isBroken = _value;
        repairValue = 0f;

        if (isBroken)
        {
            repairLastTick = System.DateTime.Now;
            PlayersTargetHintManager.ShowHint(PlayersTargetHintManager.HintType.MachineIsBroken);
        }
        else
        {
            if (orderId != string.Empty)
            {
                DelStopReason(this, Status.Broke);

                CalcNewStatus(true);
            }
            else
            {
                if (degradation < MachineDescription.lifeTime)
                {
                    status = Status.Idle;
                }
                else
                {
                    status = Status.FullDegradation;
                }

                DelStopReason(this, Status.Broke);
            }

            ManState repairer = GetEmplState(ManState.ManType.Repairer);
            if (repairer != null)
            {
                repairer.SetFree(false, false);
            }
        }
    }

    public OrderActiveState OrderActiveStateCurrent()
    {
        OrderActiveState order = null;
        if (orderId != string.Empty)
        {
            // Null when the machine has no order.
            order = OrderActiveState.Find(orderId);
        }
        return order;
    }

    public string GetStateTxt()
    {
        return status.ToDescription();
    }

    public void ClearBoxWithCheck(bool _playSound = true)
    {
        // Only one box is cleared per call, and the trash box goes first. The sound plays only
        // with _playSound.
        if (BoxIsFull(MachineController.BoxType.Trash))
        {
            if (_playSound) SoundManager.Instance().PlayClearBox();
            ClearBox(MachineController.BoxType.Trash);
        }
        else if (BoxIsFull(MachineController.BoxType.Product))
        {
            if (_playSound) SoundManager.Instance().PlayClearBox();
            ClearBox(MachineController.BoxType.Product);
        }
    }

    public void ClearBox(MachineController.BoxType _boxType)
    {
        SetBoxValue(_boxType, MachineController.BoxState.Empty);

        DelStopReason(this, (_boxType == MachineController.BoxType.Product) ? Status.ProductBoxFull : Status.TrashBoxFull);

        CalcNewStatus(true);
    }

    public float BoxProductValuePercent(bool _partOfOne = false)
    {
        // Fill as a share of capacity, multiplied by 100 unless _partOfOne is set; e.g. 30 of 120
        // gives 25.
        float result = boxSizeProduct / MachineDescription.boxSizeProduct;
        if (!_partOfOne)
        {
            result *= 100f;
        }

        return result;
    }

    public float BoxTrashValuePercent(bool _partOfOne = false)
    {
        float result = boxSizeTrash / MachineDescription.boxSizeTrash;
        if (!_partOfOne)
        {
            result *= 100f;
        }

        return result;
    }

    public bool BoxIsFull(MachineController.BoxType _boxType)
    {
        bool result = false;
        switch (_boxType)
        {
            case MachineController.BoxType.Product:
                // Full means at or above capacity; AddBoxValue without overflow never gets a box
                // there by itself.
                result = boxSizeProduct >= MachineDescription.boxSizeProduct;
                break;
            case MachineController.BoxType.Trash:
                result = boxSizeTrash >= MachineDescription.boxSizeTrash;
                break;
        }
        return result;
    }

    public void RepairMachine()
    {
        if (isRepaired)
        {
            InfoActionDialogController.Instance().ShowDialog("Станок уже ремонтируется");
        }
        else
        {
            if (!isBroken)
            {
                InfoActionDialogController.Instance().ShowDialog("Станок находится в рабочем состоянии");
            }
            else
            {
                // Takes the first outside repairer with no salary debt. If there is none, offers
                // to open the employee shop on the repairer tab; otherwise closes the machine
                // window, attaches him and runs one repair step at once.
                ManState forRepair = Singleton.Instance.gameDataManager.workersOutsideList.Find(x => x.manType == ManState.ManType.Repairer && x.SalaryDebt <= 0);
                if (forRepair == null)
                {
                    InfoActionDialogController.Instance().ShowDialog(
                        "Нет свободных ремонтников",
                        "Нанять",
                        "Отмена",
                        () =>
                        {
                            WindowMachineStateController.Instance().CloseWindow();
                            Singleton.Instance.uiManager.ShowDefaultWindow((int)WindowDefaultController.DefaultWindowType.EmployeeShop, (int)ManState.ManType.Repairer);
                        },
                        null
                        );
                }
                else
                {
                    WindowMachineStateController.Instance().CloseWindow();

                    Singleton.Instance.hrManager.AttachMan2Machine(forRepair, this.GetController<MachineController>(_showError: false), this);
                    IncRepairTime(true);
                }
            }

        }
    }

    public void IncRepairTime(bool _incValue = true)
    {
        // Adds progress for the wall-clock time since repairLastTick, at the repairer's speed (or
        // REPAIR_PER_SEC) raised by the research factor and capped per call at maxRepair. The
        // repairer gains that amount as experience. Example: speed 2, factor 0.5 and 4 s elapsed
        // give (2 + 1) * 4 = 12. Reaching maxRepair ends the broken state.
        System.DateTime curTime = System.DateTime.Now;
        System.TimeSpan elapsedTime = curTime - repairLastTick;

        float repairSpeed = REPAIR_PER_SEC;
        ManState manState = GetEmplState(ManState.ManType.Repairer);
        if (manState != null)
        {
            repairSpeed = manState.ManDescription.repairSpeed > 0 ? manState.ManDescription.repairSpeed : REPAIR_PER_SEC;
        }

        if (_incValue)
        {
            float inc = (repairSpeed + (repairSpeed * Singleton.Instance.gameDataManager.repairResearchSpreedFactor)) * (float)elapsedTime.TotalSeconds;

            if (inc > MachineDescription.maxRepair)
            {
                inc = MachineDescription.maxRepair;
            }

            repairValue += inc;

            if (manState != null && inc > 0)
            {
                manState.AddExp(inc);
            }
        }
        if (repairValue >= MachineDescription.maxRepair)
        {
            SetBrokeValue(false);
        }
        // Always moves the clock forward, so time passed during a call with _incValue false is not
        // counted later.
        repairLastTick = curTime;
    }

    public float RepairProgressPercent(bool _isPercent = true)
    {
        // Progress against maxRepair, as a percent or, with _isPercent false, as a fraction.
        return repairValue / MachineDescription.maxRepair * (_isPercent ? 100 : 1);
    }

    #endregion

    #region Методы класса. Работа со stopReasons
    public bool CurStatusIsWork()
    {
        return status == Status.Work;
    }

    public void AddStopReason(MachineStopReason _stopReason)
    {
        // Ignored when there is no order. Broke marks the machine broken and the box kinds fill
        // their box. An engineer leaving is ignored when the order's manList does not need his
        // description, and a salary-debt reason already stored for the same object is not added
        // twice.
        if (orderId == string.Empty)
        {
            return;
        }

        switch (_stopReason.MachineStatus)
        {
            case Status.Broke:
                SetBrokeValue(true);
                break;
            case Status.ProductBoxFull:
                SetBoxValue(MachineController.BoxType.Product, MachineController.BoxState.Full);
                break;
            case Status.TrashBoxFull:
                SetBoxValue(MachineController.BoxType.Trash, MachineController.BoxState.Full);
                break;
            case Status.EmplLeave:
                ManState curEmpl = (ManState)_stopReason.ReasonObject;

                OrderActiveState orderActive = OrderActiveState.Find(orderId);

                // Если уходит инженер, не нужный для этого заказа
                if (curEmpl.manType == ManState.ManType.Engineer &&
                    !orderActive.OrderDescription.manList.ContainsKey(curEmpl.ManDescription))
                {
                    return;
                }
                break;
            case Status.EmplDebtSalary:
                if (stopReasons.Exists(x => x.MachineStatus == _stopReason.MachineStatus && x.ReasonObject == _stopReason.ReasonObject))
                {
                    return;
                }
                break;
        }

        // When a man leaves, his pending salary-debt reasons are removed, and ResetReasonObject is
        // given this machine.
        if (_stopReason.MachineStatus == Status.EmplLeave)
        {
            stopReasons.RemoveAll(x => (x.ReasonObject == _stopReason.ReasonObject) &&
                                        x.MachineStatus == Status.EmplDebtSalary); // Удаляем ожидания зарплат
            _stopReason.ResetReasonObject(this);
        }

        stopReasons.Add(_stopReason);
        CalcNewStatus(true);
    }

    /// <summary>
    /// Удаляет все причины остановки с указанным объектом и статусом
    /// </summary>
    /// <param name="_reasonObject">Причина.</param>
    /// <param name="_machineStatus">Тип причины</param>
    public void DelStopReason(SceneObjectState _reasonObject, Status _machineStatus)
    {
        // Matches by object and status, so reasons of the same status tied to other objects stay.
        stopReasons.RemoveAll(x => x.ReasonObject == _reasonObject && x.MachineStatus == _machineStatus);
        CalcNewStatus(true);
    }

    /// <summary>
    /// Расчитывает и обобновляет статус
    /// </summary>
    /// <param name="_calcNewOrderStatus">Нужно ли пересчитывать статус заказа</param>
    public void CalcNewStatus(bool _calcNewOrderStatus = true)
    {
        // Without an order the result is Idle, except that an earlier Broke is kept and full wear
        // gives FullDegradation with a hint. With an order it is Work or the top sorted stop
        // reason, and the active order recomputes its status when asked. Worker and engineer
        // recompute only when the status has changed.
        Status oldStatus = status;

        status = Status.Idle;
        if (orderId != string.Empty)
        {
            status = Status.Work;

            if (stopReasons.Count > 0)
            {
                SortStopReasons();
                status = stopReasons.First().MachineStatus;
            }

            if (_calcNewOrderStatus)
            {
                OrderActiveState orderActive = OrderActiveState.Find(orderId);
                if (orderActive != null)
                {
                    orderActive.CalcNewStatus();
                }
            }
        }
        else
        {
            if (oldStatus == Status.Broke)
            {
                status = oldStatus;
            }
            else
            {
                if (degradation >= MachineDescription.lifeTime)
                {
                    status = Status.FullDegradation;
                    PlayersTargetHintManager.ShowHint(PlayersTargetHintManager.HintType.MachineIsFullDegradation);
                }
            }
        }

        if (oldStatus != status)
        {
            ManState worker = GetEmplState(ManState.ManType.Worker);
            if (worker != null)
            {
                worker.CalcNewStatus();
            }

            ManState engineer = GetEmplState(ManState.ManType.Engineer);
            if (engineer != null)
            {
                engineer.CalcNewStatus();
            }
        }
    }

    protected void SortStopReasons()
    {
        // Sorts by OrderByField in descending order, so the reason with the largest value sets the
        // status; List.Sort is not stable, so ties can end up in any order.
        stopReasons.Sort((MachineStopReason _a, MachineStopReason _b) =>
        {
            if (_a.OrderByField == _b.OrderByField)
            {
                return 0;
            }
            else if (_a.OrderByField < _b.OrderByField)
            {
                return 1;
            }

            return -1;
        });
    }
    #endregion

    #region Методы класса. Работа с событиями

    public void ClearEventList(bool _resetLastTickime = true)
    {
        // Replaces the events with an empty set; by default lastTickTime also restarts at now.
        eventList = new Dictionary<float, MachineEvent>();
        if (_resetLastTickime)
        {
            lastTickTime = DateTime.Now;
        }
    }

    public void AddEvent(MachineEvent _event, float _time)
    {
        // A taken time is pushed up in 0.1 steps, at most 101 times, and the event is dropped if
        // no free key is found. Example: with 5.0 and 5.1 taken, adding at 5.0 stores it near 5.2,
        // subject to float rounding.
        SortedDictionary<float, MachineEvent> sortedEvents = new SortedDictionary<float, MachineEvent>(eventList);

        // Ищем не занятое время
        int loopControl = 0;
        while (sortedEvents.ContainsKey(_time))
        {
            _time += 0.1f;
            loopControl++;
            if (loopControl > 100)
            {
                break;
            }
        }

        if (!sortedEvents.ContainsKey(_time))
        {
            sortedEvents.Add(_time, _event);
            eventList = new Dictionary<float, MachineEvent>(sortedEvents);
        }
    }
    #endregion

    #region Методы работы с задолженностью по зарплате
    public float AddStopReasonSalaryDebt(ManState _manState, float _preProcessedTime, float _machineDeltaTime, OrderActiveState _orderActiveState)
    {
        // Returns how much of this tick's time still counts. debtSalarySec is the seconds from the
        // order's last tick to the man's debt time (never negative) plus _preProcessedTime. A debt
        // at or before the order start counts nothing and stops the order at _preProcessedTime.
        // Example: debt 30 s after the last tick, preprocessed 100, delta 60 and total 500 give
        // 130 < 500, so delta becomes 30 and the reason is added. When debtSalarySec reaches the
        // total time, no reason is added and the delta is unchanged.
        float deltaTime = _machineDeltaTime;

        TimeSpan ts = _manState.DebtSalaryTime - _orderActiveState.LastTickTime;
        float debtSalarySec = (ts.TotalSeconds > 0 ? (float)ts.TotalSeconds : 0) + _preProcessedTime;

        if (_manState.DebtSalaryTime <= _orderActiveState.StartTime)
        {
            deltaTime = 0;

            _orderActiveState.SetProcessedTime(_preProcessedTime);
            AddStopReason(MachineStopReason.New(_manState, MachineState.Status.EmplDebtSalary));
        }
        else
        {
            if (debtSalarySec < _orderActiveState.TotalTime)
            {
                if (deltaTime > debtSalarySec - _preProcessedTime)
                {
                    deltaTime = debtSalarySec - _preProcessedTime;
                }

                AddStopReason(MachineStopReason.New(_manState, MachineState.Status.EmplDebtSalary));
            }
        }

        return deltaTime;
    }
    #endregion

    #region Методы работы с прибылью
    public float AddProfitMoney(float _value, Singleton.Currency _currency)
    {
        // Adds to the pending total for that currency and returns the new total; any other
        // currency is ignored and 0 is returned.
        float rezult = 0f;
        switch (_currency)
        {
            case Singleton.Currency.RUB:
                profitRub += _value;
                rezult = profitRub;
                break;
            case Singleton.Currency.Gold:
                profitGold += _value;
                rezult = profitGold;
                break;
        }

        return rezult;
    }
    /// <summary>
    /// Adds to pending experience and returns the new total.
    /// </summary>
    public float AddProfitExp(float _value)
    {
        profitExp += _value;

        return profitExp;
    }

    public void CommitProfit()
    {
        // Only positive totals are credited and zeroed. Experience is passed on cut to an int and
        // then reset to 0, so any fraction is lost.
        if (profitRub > 0f)
        {
            Singleton.Instance.gameDataManager.playerState.CommitBuyTrans(Singleton.Currency.RUB, profitRub, 0);
            this.profitRub = 0;
        }

        if (profitGold > 0f)
        {
            Singleton.Instance.gameDataManager.playerState.CommitBuyTrans(Singleton.Currency.Gold, profitGold, 0);
            this.profitGold = 0;
        }

        if (profitExp > 0f)
        {
            Singleton.Instance.gameDataManager.playerState.AddExp((int)profitExp);
            this.profitExp = 0f;
        }

    }
    #endregion

    public bool IsDoingOrder()
    {
        return OrderId != string.Empty;
    }

    public ItemDescription GetItemDescription()
    {
        return ItemDescription;
    }

    public GameObject GetTilePrefab(ItemDescription.ItemPrefabType _prefabType = ItemDescription.ItemPrefabType.Default)
    {
        // Returns the same tile prefab whatever _prefabType is given.
        return Singleton.Instance.uiManager.prefabWindowTileMachineList;
    }

    public bool Visible()
    {
        return true;
    }

    public SceneObjectState GetSceneObjectState()
    {
        return this;
    }
    #endregion
}
