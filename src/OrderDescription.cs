/*
 * Describes an order the player can take: the product to make, the machines, employees and
 * materials it needs as counts, its profit, and whether it can be repeated. The availability
 * checks compare each requirement with live game state read through Singleton.Instance: machines
 * and workers inside the workshop, workers outside, and material store cells. CanTake combines
 * these checks, and its result also picks the valid or invalid icon. Production time comes from
 * the product's per-item time, the total number of machine units, the average crew efficiency and
 * a research speed factor. Visibility hides orders that are already active, orders above the
 * player's level and one-off orders already done.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class OrderDescription : ItemDescription
{  
    /// <summary>
    /// Manual visibility switch. Visible() ANDs it with the base check, but for a spec-offer order
    /// that result is replaced by the machine test.
    /// </summary>
    public bool visible = true;
    public const string FIRST_ORDER_ID = "1";
    public string custName;
    public float profitRUB = 0;
    public float profitGold = 0;
    /// <summary>
    /// When true, the order stays hidden once its id appears in orderDoneList; repeatable orders
    /// ignore that list.
    /// </summary>
    public bool oneOff = false;
    /// <summary>
    /// Id that ProduceDescription looks up in the produce repository on first access.
    /// </summary>
    public string produceId;
    /// <summary>
    /// Machine type mapped to the number of units required. The sum of the values is the unit count
    /// used for production time and for staffing.
    /// </summary>
    public Dictionary<MachineDescription, Int32> machineList = new Dictionary<MachineDescription, Int32>();
    /// <summary>
    /// Employee requirements; the keys give type, level and efficiency. The head count is not read
    /// from the values: GetNeededEmpls derives it from machineList.
    /// </summary>
    public Dictionary<ManDescription, Int32> manList = new Dictionary<ManDescription, Int32>();
    /// <summary>
    /// Material mapped to the quantity needed. It is compared with the summed quantity in the
    /// store.
    /// </summary>
    public Dictionary<MaterialDescription, Int32> materialList = new Dictionary<MaterialDescription, Int32>();
    /// <summary>
    /// Number of items to produce. CalcProductionTime(OrderActiveState) schedules the part of it
    /// that is still unprocessed.
    /// </summary>
    public float qtyOrdered;
    public bool isPremium;

    public const String RESOURCES_PATH_ORDER_ICONS = "Orders/";

    public const String VALID_ICON_NAME = "validOrderIcon";
    public const String INVALID_ICON_NAME = "invalidOrderIcon";

    protected ProduceDescription produceDescription;

    public ProduceDescription ProduceDescription
    {
        get
        {
            if (produceDescription == null)
            {
                // Looked up lazily and cached. If no item matches, Find returns null and the
                // lookup repeats on the next access.
                produceDescription = (ProduceDescription)Singleton.Instance.produceItemRepository.itemList.Find(x => x.ItemId == produceId);
            }
            return produceDescription;
        }
    }

    public OrderDescription(string _orderId)
        : base(_orderId)
    {

    }

    public override string ResourcesPath()
    {
        return RESOURCES_PATH_ORDER_ICONS;
    }

    public override Boolean BuyMethod(Singleton.Currency _currency)
    {
        return true;
    }

    public override void AddShopTileButtonListeners(Button _button, WindowTileIniter _shopTileIniter, Singleton.Currency _currency)
    {
    }

    public override GameObject GetTilePrefab(ItemDescription.ItemPrefabType _prefabType = ItemDescription.ItemPrefabType.Default)
    {
        return Singleton.Instance.uiManager.prefabWindowTileOrderListAll;
    }

    /// <summary>
    /// Uses the level of the first employee requirement the dictionary yields as the level for the
    /// whole order, or 0 when manList is empty.
    /// </summary>
    public int NeedEmplsLvl()
    {
        int needEmplsLvl = 0;

        if (manList.Count > 0)
        {
            needEmplsLvl = manList.Keys.First().Lvl;
        }

        return needEmplsLvl;
    }

    /// <summary>
    /// Counts workshop machines of the same type that report themselves free for an order. The
    /// required number is not considered here.
    /// </summary>
    public int CountMachinesAvailable(MachineDescription _machineDescription)
    {
        List<MachineState> availableMachines = Singleton.Instance.
            workshopState.machinesInsideList.FindAll(delegate (MachineState x)
            {
                return x.typeOfMachine == _machineDescription.typeOfMachine 
                && x.IsAivailable4Order();
            });
        return availableMachines.Count;
    }


    /// <summary>
    /// Gathers matching employees from inside the workshop and from the outside list. A match has
    /// the same type, a level at least the required one, and is free for an order.
    /// </summary>
    public int CountManAvailable(ManDescription _manDescription, bool _bySlots4Order = false)
    {
        int count = 0;

        List<ManState> availableEmpls = new List<ManState>();
        availableEmpls.AddRange(Singleton.Instance.
                workshopState.workersInsideList.FindAll(delegate (ManState x)
                {
                    return x.manType == _manDescription.ManType && x.lvl >= _manDescription.Lvl
                    && x.Available4Order();
                }));
        availableEmpls.AddRange(Singleton.Instance.
                gameDataManager.workersOutsideList.FindAll(delegate (ManState x)
                {
                    return x.manType == _manDescription.ManType && x.lvl >= _manDescription.Lvl
                    && x.Available4Order();
                }));

        // For engineers with _bySlots4Order, the result is free service slots rather than people.
        // Each engineer adds ENGINEER_MACHINE_SERVICE minus the machines it already services. If
        // that constant were 3, engineers servicing 1 and 0 machines would give 2 + 3 = 5.
        if (_manDescription.ManType == ManState.ManType.Engineer)
        {
            if (_bySlots4Order)
            {
                foreach (ManState manState in availableEmpls)
                {
                    count += (HRManager.ENGINEER_MACHINE_SERVICE - manState.CountServiceMachines());
                }
            }
            else
            {
                count = availableEmpls.Count;
            }
        }
        else
        {
            count = availableEmpls.Count;
        }

        return count;
    }
   

    /// <summary>
    /// Collects every free machine of each required type, without limiting to the required counts,
    /// so it can return more machines than MachinesCountAll.
    /// </summary>
    public List<MachineState> GetAvailableMachines()
    {
        List<MachineState> machineTempList = new List<MachineState>();
        foreach (MachineDescription machineDescription in machineList.Keys)
        {
            Singleton.Instance.
                workshopState.machinesInsideList.FindAll(delegate (MachineState x)
                {
                    return x.typeOfMachine == machineDescription.typeOfMachine
                    && x.IsAivailable4Order();
                })
                .ForEach(delegate (MachineState _machineState)
                {
                    machineTempList.Add(_machineState);
                });
        }
        return machineTempList;
    }

    /// <summary>
    /// The needed head count is one per machine unit, whatever type is asked for. Only for
    /// engineers with _byMachineService is it turned into the number of engineers that cover the
    /// units, rounded up: 5 units and a capacity of 2 give ceil(2.5) = 3.
    /// </summary>
    public int GetNeededEmpls(ManState.ManType _manType, bool _byMachineService = false)
    {
        int needEmpls = 0;

        foreach (int count in machineList.Values)
        {
            needEmpls += count;
        }

        if (_byMachineService && _manType == ManState.ManType.Engineer)
        {
            needEmpls = Mathf.CeilToInt((float)needEmpls / HRManager.ENGINEER_MACHINE_SERVICE);
        }

        return needEmpls;
    }

    /// <summary>
    /// Dispatches on the exact runtime type, so a subclass of these descriptions falls through to
    /// 0. Items the order doesn't list also give 0.
    /// </summary>
    public int GetNeededQtyItem(ItemDescription _itemDescription, bool _byMachineService = false)
    {
        int count = 0;
        if (_itemDescription.GetType() == typeof(ManDescription))
        {
            ManDescription manDescription = (ManDescription)_itemDescription;
            count = GetNeededEmpls(manDescription.ManType, _byMachineService);
        }
        else if (_itemDescription.GetType() == typeof(MaterialDescription))
        {
            if (materialList.ContainsKey((MaterialDescription)_itemDescription))
            {
                count = materialList[(MaterialDescription)_itemDescription];
            }
        }
        else if (_itemDescription.GetType() == typeof(MachineDescription))
        {
            if (machineList.ContainsKey((MachineDescription)_itemDescription))
            {
                count = machineList[(MachineDescription)_itemDescription];
            }
        }

        return count;
    }

    /// <summary>
    /// Uses the same exact-type dispatch as GetNeededQtyItem, so the two can be compared item by
    /// item. Material quantity is truncated to int, so 7.9 becomes 7.
    /// </summary>
    public int CountItemAvailable(ItemDescription _itemDescription, bool _bySlots4Order = false)
    {
        int count = 0;
        if (_itemDescription.GetType() == typeof(ManDescription))
        {
            ManDescription manDescription = (ManDescription)_itemDescription;
            count = CountManAvailable(manDescription, _bySlots4Order);
        }
        else if (_itemDescription.GetType() == typeof(MaterialDescription))
        {
            MaterialDescription materialDescription = (MaterialDescription)_itemDescription;
            count = (int)CountMaterialAvailable(materialDescription);
        }
        else if (_itemDescription.GetType() == typeof(MachineDescription))
        {
            MachineDescription machineDescription = (MachineDescription)_itemDescription;
            count = CountMachinesAvailable(machineDescription);
        }
        return count;
    }

    /// <summary>
    /// Sums qty over every store cell holding this material type, since one material can be spread
    /// over several cells. Returns 0 if no cell holds it.
    /// </summary>
    public float CountMaterialAvailable(MaterialDescription _materialDescription)
    {
        float count = 0;
        Singleton.Instance.gameDataManager.materialStoreList.
           FindAll(delegate (MaterialStoreCellState x)
           {
               return x.materialType == _materialDescription.materialType;
           })
           .ForEach(delegate (MaterialStoreCellState _materialCell)
           {
               count += _materialCell.qty;
           });

        return count;
    }

    /// <summary>
    /// True only when every required machine type has at least its required number of free units.
    /// Stops at the first shortfall, and an empty machineList gives true.
    /// </summary>
    public Boolean MachinesIsAivailable()
    {
        Boolean isAivailable = true;

        foreach (MachineDescription machineDescription in machineList.Keys)
        {
            if (CountMachinesAvailable(machineDescription) < machineList[machineDescription])
            {
                isAivailable = false;
                break;
            }
        }

        return isAivailable;
    }

    /// <summary>
    /// Workers need one free person per machine unit. Engineers are counted in free service slots
    /// (bySlots true), while the needed figure is not divided by capacity, so each unit needs one
    /// free engineer slot.
    /// </summary>
    public Boolean EmplsIsAivailable()
    {
        Boolean isAivailable = true;

        foreach (ManDescription manDescription in manList.Keys)
        {
            if (CountManAvailable(manDescription, true) < GetNeededEmpls(manDescription.ManType))
            {
                isAivailable = false;
                break;
            }
        }

        return isAivailable;
    }

    /// <summary>
    /// Compares the float store total with the int quantity needed, type by type, and stops at the
    /// first shortfall.
    /// </summary>
    public Boolean MaterialsIsAivailable()
    {
        Boolean isAivailable = true;

        foreach (MaterialDescription materialDescription in materialList.Keys)
        {
            if (CountMaterialAvailable(materialDescription) < materialList[materialDescription])
            {
                isAivailable = false;
                break;
            }
        }

        return isAivailable;
    }

    /// <summary>
    /// All three checks must pass. Because &amp;&amp; short-circuits, the later checks are skipped
    /// once one fails.
    /// </summary>
    public Boolean CanTake()
    {
        Boolean canTake = true;
        canTake = canTake && MachinesIsAivailable();
        canTake = canTake && EmplsIsAivailable();
        canTake = canTake && MaterialsIsAivailable();
        return canTake;
    }

    /// <summary>
    /// Description of TypeOfMachine in order
    /// </summary>
    public MachineDescription SpecOfferMachineDescription()
    {
        // A regular order returns null. For a spec offer, First() throws if machineList is empty.
        MachineDescription machineDescriptionRet = null;
        if (isSpecOffer)
        {
            // --- SpecOffer description have a one Machine ---
            machineDescriptionRet = machineList.Keys.First();
        }

        return machineDescriptionRet;
    }

    public override Boolean Visible()
    {
        Boolean visib = visible && base.Visible();

        // For spec offers, the visible flag and the base check are replaced. The order shows while
        // its machine is the current or next spec-offer machine, or while the player already owns
        // that machine type.
        if (isSpecOffer)
        {
            MachineDescription machineDescription = SpecOfferMachineDescription();
            visib = Singleton.Instance.gameDataManager.specOfferManager.IsCurrentMachine(machineDescription)
                || Singleton.Instance.gameDataManager.specOfferManager.IsNextMachine(machineDescription)
                || MachineManager.HasMachine(machineDescription.typeOfMachine);
        }

        // Every order then also needs all of these: no active state matching it by ItemId or
        // OrderId, a player level of at least playerLvl, and, if one-off, no entry in the done
        // list.
        visib = visib 
            && !Singleton.Instance.gameDataManager.orderActiveList.Exists(delegate (OrderActiveState x)
            {
                return (x.ItemId == itemId);
            })
            && Singleton.Instance.gameDataManager.playerState.Lvl >= playerLvl
            && (!oneOff || 
                !Singleton.Instance.gameDataManager.orderDoneList.Exists(delegate (String x)
                {
                    return (x == itemId);
                }))
            && !Singleton.Instance.gameDataManager.orderActiveList.Exists(delegate (OrderActiveState x)
                   {
                       return (x.OrderId == itemId);
                   });

        return visib;
    }


    /// <summary>
    /// Calls CanTake on each request, so the icon follows live availability.
    /// </summary>
    public override String FullIconFileName()
    {
        String icon = null;

        if (CanTake())
        {
            icon = ResourcesPath() + VALID_ICON_NAME;
        }
        else
        {
            icon = ResourcesPath() + INVALID_ICON_NAME;
        }

        return icon;
    }
    
    /// <summary>
    /// Levels below the needed one lower efficiency the same way, 0.1 per level.
    /// </summary>
    protected float CalcEfficiency(float _workerEfficiency, float _engineerEfficiency, int _needEmplsLvl = 0, int _currentWorkerLvl = 0, int _currentEngineerLvl = 0)
    {
        // Each level above the needed one adds 0.1 to the efficiency. When there is no engineer
        // (efficiency 0) the factor is 1. For example, worker 0.8 and engineer 1.2 give 0.8 * 1.2
        // = 0.96, and a worker one level above the needed one gives 0.9 * 1.2 = 1.08.
        return (_workerEfficiency + (_currentWorkerLvl - _needEmplsLvl) / 10f) * (_engineerEfficiency == 0 ? 1 : _engineerEfficiency + (_currentEngineerLvl - _needEmplsLvl) / 10f);
    }

    /// <summary>
    /// Averages per-machine efficiency over all machine units. With no active order, it uses the
    /// listed requirements' base efficiencies with no level bonus. With an active order, it reads
    /// the worker and engineer assigned to each machine and applies their level differences against
    /// NeedEmplsLvl.
    /// </summary>
    public float CalcAverageEfficiency(OrderActiveState _orderActiveState)
    {
        float efficiency = 0;
        int needEmplsLvl = NeedEmplsLvl();

        if (_orderActiveState == null)
        {
            // --- Need Emplls not hired ---
            float engineerEfficiency = 0;
            ManDescription engineerManDescription = manList.Keys.ToList().Find(x => x.ManType == ManState.ManType.Engineer);
            if (engineerManDescription != null)
            {
                engineerEfficiency = engineerManDescription.efficiency;
            }
            float workerEfficiency = 0;
            ManDescription workerManDescription = manList.Keys.ToList().Find(x => x.ManType == ManState.ManType.Worker);
            if (workerManDescription != null)
            {
                workerEfficiency = workerManDescription.efficiency;
            }
            // The same value is added MachinesCountAll times, so after the division below the
            // average equals a single CalcEfficiency result.
            for (Int32 n = 1; n <= MachinesCountAll(); n++)
            {
                efficiency += CalcEfficiency(workerEfficiency, engineerEfficiency, 0, 0, 0);
            }
        }
        else
        {
            // Sums over the machines assigned to the active order but divides by MachinesCountAll
            // below. Assigning fewer machines than required therefore lowers the average.
            foreach (MachineState machineState in _orderActiveState.MachineList)
            {
                float engineerEfficiency = 0;
                int engineerLvl = 0;
                // A missing engineer leaves efficiency 0, which CalcEfficiency treats as factor 1.
                // A missing worker contributes only its level difference.
                ManState engineerManState = machineState.GetEmplState(ManState.ManType.Engineer);
                if (engineerManState != null)
                {
                    engineerEfficiency = engineerManState.ManDescription.efficiency;
                    engineerLvl = engineerManState.lvl;
                }
                float workerEfficiency = 0;
                int workerLvl = 0;
                ManState workerManState = machineState.GetEmplState(ManState.ManType.Worker);
                if (workerManState != null)
                {
                    workerEfficiency = workerManState.ManDescription.efficiency;
                    workerLvl = workerManState.lvl;
                }
                efficiency += CalcEfficiency(workerEfficiency, engineerEfficiency, needEmplsLvl, workerLvl, engineerLvl);
            }
        }
        int machinesCount = MachinesCountAll();
        efficiency = machinesCount != 0 ? efficiency / machinesCount : 0;
        // A zero average falls back to 0.5, which keeps CalcProductionTime from dividing by zero.
        // This happens, for example, with no machines, or with no worker requirement and no active
        // order.
        if (efficiency == 0)
        {
            efficiency = 0.5f;
        }

        return efficiency;
    }

    /// <summary>
    /// Total machine units: two types with 2 and 1 units give 3, while MachinesCount counts types
    /// and gives 2.
    /// </summary>
    public int MachinesCountAll()
    {
        int allCount = 0;

        foreach (int count in machineList.Values)
        {
            allCount += count;
        }

        return allCount;
    }

    public int MachinesCount()
    {
        return machineList.Count;
    }

    /// <summary>
    /// Divisor that ProduceDescription.TimeOnCreate applies. Levels 1 to 5 get fixed factors and
    /// any other level gets 1; at level 2, a 100 s item takes 10 s.
    /// </summary>
    public static float GetPlayrLvlSpeedFactor()
    {
        float playerLvlFactor = 1;
        switch (Singleton.Instance.gameDataManager.playerState.Lvl)
        {
            case 1:
                playerLvlFactor = 2f;
                break;
            case 2:
                playerLvlFactor = 10;
                break;
            case 3:
                playerLvlFactor = 8;
                break;
            case 4:
                playerLvlFactor = 6;
                break;
            case 5:
                playerLvlFactor = 3;
                break;
        }    
        return playerLvlFactor;
    }


    /// <summary>
    /// Returns 0 when the order lists no machines, since the quantity is split per unit.
    /// </summary>
    public float CalcProductionTime(OrderActiveState _orderActiveState, float _qtyOrdered)
    {
        float productionTime = 0;

        float averageEfficiency = CalcAverageEfficiency(_orderActiveState);

        int machinesCount = MachinesCountAll();
        if (machinesCount != 0)
        {
            float timeOnCreate = ProduceDescription.TimeOnCreate;
            // Quantity is split by the number of machine units. For example, 100 s per item, 20
            // ordered, 2 machines and efficiency 1 give 1000 s. A research factor of 0.2 then cuts
            // this to 800 s.
            productionTime = timeOnCreate * (_qtyOrdered / machinesCount) / averageEfficiency;
            productionTime -= Singleton.Instance.gameDataManager.productionResearchSpeedFactor * productionTime;
        }
        
        return productionTime;
    }

    /// <summary>
    /// Times only the unprocessed share. With TotalTime 600 and ProcessedTime 150, a quarter has
    /// passed, so 75 of 100 items are timed, at the efficiency of the current crew.
    /// </summary>
    public float CalcProductionTime(OrderActiveState _orderActiveState)
    {
        float _currentQtyOrdered = qtyOrdered;
        if (_orderActiveState != null && _orderActiveState.ProcessedTime > 0)
        {
            float passedPart = _orderActiveState.ProcessedTime / _orderActiveState.TotalTime;
            _currentQtyOrdered = _currentQtyOrdered - _currentQtyOrdered * passedPart;
        }
        return CalcProductionTime(_orderActiveState, _currentQtyOrdered);
    }

    public override Boolean NeedLoadResource()
    {
        return false;
    }

    /// <summary>
    /// Compares against FIRST_ORDER_ID after it is passed through OrderItemRepository.Id2OrderId,
    /// not against the constant itself.
    /// </summary>
    public Boolean IsFirstOrder()
    {
        return itemId == OrderItemRepository.Id2OrderId(FIRST_ORDER_ID);
    }

    /// <summary>
    /// True when any active order state refers to this order by OrderId.
    /// </summary>
    public Boolean IsActive()
    {
        return Singleton.Instance.
            gameDataManager.orderActiveList.Exists(delegate (OrderActiveState x)
            {
                return (x.OrderId == ItemId);
            });
    }
}
