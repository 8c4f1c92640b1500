/*
 * Serializable state of one workshop: its type, id, display name and construction progress, plus
 * lists of unwalkable and busy tiles, workers and machines. The counting methods read these lists,
 * or the global active-order list, for the UI tile. A workshop that is not built takes part in
 * UpdateStates, which advances its processed time each tick. Once that time reaches the total, its
 * Update marks it built and re-checks the active player targets. After that it drops out of the
 * next UpdateStates pass.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Состояние цеха
/// </summary>
[System.Serializable]
public class WorkshopState : SceneObjectState, IUIWindowTile
{
    #region fields

    public const string SCENEOBJECTID_PREFIX = "Workshop_";
    public const string DEFAULT_WORKSHOP_NAME = "Цех №";

    protected WorkshopDescription.Type typeOfWorkshop;
    protected string workshopName = string.Empty;
    protected string workshopId = string.Empty;

    // статус успешной застройки цеха
    public bool isConstructed = true;

    public List<WorkshopTileState> unwalkableTilesList = new List<WorkshopTileState>();
    public List<WorkshopTileState> busyTilesList = new List<WorkshopTileState>();
    public List<ManState> workersInsideList = new List<ManState>();
    public List<MachineState> machinesInsideList = new List<MachineState>();

    #endregion fields
    //---------------------------------------------------------------- 
    #region constructors
    public WorkshopState(string _workshopId, WorkshopDescription.Type _typeOfWorkshop) : base(_typeOfWorkshop.ToString())
    {
        typeOfWorkshop = _typeOfWorkshop;
        workshopId = _workshopId;
        // Premium workshops and the default workshop start already built. Any other workshop
        // starts unbuilt and has to run for the description's constructingTime.
        isConstructed = this.WorkshopDescription.isPremium || _workshopId == GameDataManager.DEFAULT_WORKSHOP_ID;
        totalTime = this.WorkshopDescription.constructingTime;

        // The field starts empty, so the constructor always builds the default name, for example
        // "Цех № 2" for the id "2".
        if (workshopName == string.Empty)
            workshopName = DEFAULT_WORKSHOP_NAME + string.Format(" {0}", WorkshopId);
    }
    #endregion constructors
    //---------------------------------------------------------------- 
    #region properties
    public string WorkshopName
    {
        get
        {
            // A null or empty name is rebuilt in the same way on first read.
            if (workshopName == null || workshopName == string.Empty)
                workshopName = DEFAULT_WORKSHOP_NAME + string.Format(" {0}", WorkshopId);
            return workshopName;
        }
    }
    public string WorkshopId
    {
        get
        {
            return workshopId;
        }
    }
    public WorkshopDescription WorkshopDescription
    {
        get
        {
            // This cast throws if the base item description is not a WorkshopDescription.
            return (WorkshopDescription)ItemDescription;
        }
    }
    #endregion properties
    //---------------------------------------------------------------- 
    #region methods
    public override string SceneObjectIdPrefix()
    {
        return SCENEOBJECTID_PREFIX;
    }
    public void LoadWorkshop()
    {
        // Replaces the current global workshop with a new one of default size for this id, and
        // initialises the new instance after it has been stored.
        Singleton.Instance.workshop = new Workshop(WorkshopId, Workshop.LenXWorkshopDefault, Workshop.LenYWorkshopDefault);
        Singleton.Instance.workshop.Init();
    }
    /// <summary>
    /// Получить состояние описания товара в магазине
    /// </summary>
    /// <returns></returns>
    public ItemDescription GetItemDescription()
    {
        return ItemDescription;
    }
    /// <summary>
    /// Получить плитку (описатель плитки)
    /// </summary>
    /// <returns></returns>
    public GameObject GetTilePrefab(ItemDescription.ItemPrefabType _prefabType = ItemDescription.ItemPrefabType.Default)
    {
        // Every prefab type gets the same go-to tile prefab.
        return Singleton.Instance.uiManager.prefabWindowTileWorkdhopGoTo;
    }
    /// <summary>
    /// Получить состояние игрового объекта
    /// </summary>
    /// <returns></returns>
    public SceneObjectState GetSceneObjectState()
    {
        return this;
    }
    /// <summary>
    /// Видимость
    /// </summary>
    /// <returns></returns>
    public bool Visible()
    {
        return true;
    }


    /// <summary>
    /// Подсчет числа работников на определенной позиции
    /// </summary>
    /// <returns></returns>
    public int CountEmplsInside(ManState.ManType _type)
    {
        return workersInsideList.FindAll(x => x.manType == _type).Count;
    }
    public string CountWorkersInsideStr(ManState.ManType _type)
    {
        return Singleton.Int2Str(CountEmplsInside(_type));
    }
    /// <summary>
    /// Cколько машин в цеху
    /// </summary>
    /// <returns></returns>
    public int CountMachinesInside()
    {
        return machinesInsideList.Count;
    }
    public string CountMachinesInsideStr()
    {
        return Singleton.Int2Str(CountMachinesInside());
    }
    /// <summary>
    /// сколько заказов в работе
    /// </summary>
    public int CountOrdersInside()
    {
        // Active orders are matched to this workshop by comparing WorkshopId.
        return Singleton.Instance.gameDataManager.orderActiveList.FindAll(x => x.WorkshopId == WorkshopId).Count;
    }
    public string CountOrdersInsideStr()
    {
        return Singleton.Int2Str(CountOrdersInside());
    }
    /// <summary>
    /// Процент построения
    /// </summary>
    public float ConstructingProgressPercent(bool _partOfOne = true)
    {
        // Progress is processed time over total time. With 30 of 120 the result is 0.25, or 25
        // when _partOfOne is false.
        return processedTime / TotalTime * (_partOfOne ? 1 : 100);
    }
    public string ConstructingProgressText()
    {
        return UIManager.Int2TimeStr(TimeLeftInt());
    }
    #endregion methods
    //----------------------------------------------------------------
    #region implementation of SceneObjectState

    public override void Update(float _deltaTime, float _preProcessedTime)
    {
        base.Update(_deltaTime, _preProcessedTime);

        // This runs after the base update has advanced the time. Reaching the total marks the
        // workshop built, so UpdateStates no longer picks it up, and it re-checks every active
        // target.
        if (processedTime >= TotalTime)
        {
            isConstructed = true;
            PlayersTargetState.ProcessAllActive();
        }
    }
    #endregion implementation of SceneObjectState
    //------------------------------------------------------------
    #region implementation of UpdateProcessor
    public static void UpdateStates()
    {
        // FindAll returns a separate list, so states that finish during this loop do not change
        // the collection being iterated.
        List<WorkshopState> constructingList = Singleton.Instance.gameDataManager.workshopList.FindAll(x => !x.isConstructed);
        foreach (var state in constructingList)
        {
            state.IncProcessedTime(true);
        }
    }
    #endregion implementation of UpdateProcessor
}
