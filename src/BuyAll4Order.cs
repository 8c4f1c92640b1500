/*
 * Buys everything an order still lacks in one action: missing materials, staff and machines, plus
 * a paid service fee. Run creates a fresh instance and calls DoBuy. DoBuy first makes a dry pass
 * that sums costs in rubCost and goldCost, then checks money, store space, availability and
 * workshop room, showing a dialog and stopping at the first failure. Only after all checks pass
 * does it reset the costs and make a second pass, in which ValidateBuyItem runs a buy action per
 * unit. Two pieces of state link the passes: recruitManList, filled during the dry staff check,
 * and posMachines with busyTilesTmp, filled by the workshop check and consumed as each machine is
 * spawned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class BuyAll4Order
{
    protected OrderDescription orderDescription;
    protected PayableServiceItemDescription payableServiceDescription;
    /// <summary>
    /// Running totals of the current pass; in the dry pass these totals are what ValidateMoney
    /// compares with the balance.
    /// </summary>
    protected float rubCost, goldCost;
    /// <summary>
    /// Once set false, a flag stays false until ResetCostes, so later units and items of the same
    /// pass skip that currency; with both false the pass has failed.
    /// </summary>
    protected bool rubAmountIsValid = true, goldAmountIsValid = true;
    /// <summary>
    /// Staff chosen during the dry run of ValidateRecruitEmpl, substitutes included; the buying
    /// pass recruits exactly these without checking money again.
    /// </summary>
    protected List<ManDescription> recruitManList = new List<ManDescription>();
    /// <summary>
    /// Tiles reserved by machines placed earlier in this run, so each further machine is placed
    /// clear of them.
    /// </summary>
    protected List<Vector2> busyTilesTmp = new List<Vector2>();
    /// <summary>
    /// Reserved position to machine description, one entry per missing machine unit, emptied again
    /// as BuyMachine takes positions.
    /// </summary>
    protected Dictionary<Vector2,MachineDescription> posMachines = new Dictionary<Vector2,MachineDescription>();

    protected BuyAll4Order(OrderDescription _orderDescription, PayableServiceItemDescription _payableServiceDescription)
    {
        orderDescription = _orderDescription;
        payableServiceDescription = _payableServiceDescription;
    }

    /// <summary>
    /// GameManager.canSave stays false for the whole purchase, so save code that checks it, such as
    /// the backup save in CompleteDonate, is skipped while DoBuy runs. A new instance per call
    /// means costs, reservations and the recruit list start empty.
    /// </summary>
    public static void Run(OrderDescription _orderDescription, PayableServiceItemDescription _payableServiceDescription)
    {
        GameManager.canSave = false;
        BuyAll4Order buyAll4Order = new BuyAll4Order(_orderDescription, _payableServiceDescription);
        buyAll4Order.DoBuy();
        GameManager.canSave = true;
    }

    /// <summary>
    /// Uses an exact type comparison, so a subclass of ManDescription is not counted as an
    /// engineer.
    /// </summary>
    protected bool ItemDescriptionIsEngineer(ItemDescription _itemDescription)
    {
        bool rtn = false;
        if (_itemDescription.GetType() == typeof(ManDescription))
        {
            ManDescription manDescription = (ManDescription)_itemDescription;
            rtn = manDescription.ManType == ManState.ManType.Engineer;
        }
        return rtn;
    }

    /// <summary>
    /// Returns how many units must be bought: available minus needed, negated when negative,
    /// otherwise 0. For example, needed 5 and available 2 give a deficit of -3 and a result of 3.
    /// For an engineer the shortfall is divided by HRManager.ENGINEER_MACHINE_SERVICE and rounded
    /// up, so a shortfall of 10 with a divisor of 4 gives 3.
    /// </summary>
    protected float GetNeededQtyItem(ItemDescription _itemDescription)
    {
        float rtn = 0;
        float needed = orderDescription.GetNeededQtyItem(_itemDescription, false);
        float available = orderDescription.CountItemAvailable(_itemDescription, true);
        float deficit = available - needed;
        if (deficit < 0)
        {
            rtn = deficit * -1;
        }
        if (ItemDescriptionIsEngineer(_itemDescription))
        {
            rtn = Mathf.CeilToInt(rtn / HRManager.ENGINEER_MACHINE_SERVICE);
        }
        return rtn;
    }

    /// <summary>
    /// An amount equal to the balance passes.
    /// </summary>
    protected bool ValidateMoney(float _amount, Singleton.Currency _currency)
    {
        return _amount <= Singleton.Instance.gameDataManager.playerState.GetMoneyValue(_currency);
    }

    /// <summary>
    /// Must run before each pass, because the buying pass relies on the totals starting at zero and
    /// the flags at true.
    /// </summary>
    protected void ResetCostes()
    {
        rubCost = 0f;
        goldCost = 0f;
        rubAmountIsValid = true;
        goldAmountIsValid = true;
    }

    /// <summary>
    /// Reserves one workshop position per missing unit of each machine type, as a side effect of
    /// CheckFreePlace4MachineDescription. The &amp;&amp; short-circuits, so after the first unit
    /// without room no further positions are searched or reserved, and the result is false.
    /// </summary>
    protected bool ValidatePlace4Machines(OrderDescription _orderDescription)
    {
        bool rtn = true;
        foreach (MachineDescription keyDescription in _orderDescription.machineList.Keys)
        {
            float qtyAmount = GetNeededQtyItem(keyDescription);
            for (int qtyCounter = 1; qtyCounter <= qtyAmount; qtyCounter++)
            {
                rtn = rtn && this.CheckFreePlace4MachineDescription(keyDescription);
                if (!rtn)
                {
                    break;
                }
            }
        }
        return rtn;
    }

    /// <summary>
    /// Scans column by column, x outer and y inner, for the first position whose footprint lies
    /// inside the border and touches neither workshopState.busyTilesList nor a tile reserved
    /// earlier in this run. On success it stores the position in posMachines and adds the wider
    /// CalcBusyTiles4Pos area to busyTilesTmp, so a later machine keeps a gap from this one.
    /// </summary>
    protected bool CheckFreePlace4MachineDescription(MachineDescription _machineDescription)
    {
        bool isEnought = true;
        Vector2 machinePos = Vector2.zero;
        for (int widthCounter = 0; widthCounter < Singleton.Instance.workshop.GetLenX(); widthCounter++)
        {
            for (int heightCounter = 0; heightCounter <= Singleton.Instance.workshop.GetLenY(); heightCounter++)
            {
                machinePos = new Vector2(widthCounter, heightCounter);
                isEnought = true;
                // Занимаемые клетки
                List<Vector2> busyPositions = CalcUnwalkableTilesList4Pos(machinePos, _machineDescription);
                foreach (Vector2 busyPos in busyPositions)
                {
                    // Tiles with x or y below 1, or at LenX-1 / LenY-1 and beyond, are refused,
                    // which keeps a one-tile ring free at each edge. Since the footprint starts at
                    // pos.x-1, any accepted position has x of at least 2, which lets
                    // FindPos4MachineInList treat Vector2.zero as not found.
                    if (
                        busyPos.x < 1 ||
                        busyPos.y < 1 ||
                        busyPos.x >= (Singleton.Instance.workshop.GetLenX() - 1) ||
                        busyPos.y >= (Singleton.Instance.workshop.GetLenY() - 1) ||
                        (Singleton.Instance.workshopState.busyTilesList.Exists(p => p.curIsoPos.x == busyPos.x && p.curIsoPos.y == busyPos.y)) ||
                        (busyTilesTmp.Contains(busyPos))
                    )
                    {
                        isEnought = false;
                        break;
                    }
                }
                if (isEnought)
                {
                    break;
                }
            }
            if (isEnought)
            {
                break;
            }
        }
        // Запоминаем
        if (isEnought)
        {
            // For footprints at least one tile wide and high, the reserved area covers this
            // position itself, so a later unit cannot choose the same key.
            posMachines.Add(machinePos, _machineDescription);
            busyTilesTmp.AddRange(CalcBusyTiles4Pos(machinePos, _machineDescription));
        }
        return isEnought;
    }

    /// <summary>
    /// Footprint checked for placement: columns pos.x-1 to pos.x+tileWidth-1 and rows pos.y to
    /// pos.y+tileHeight-1. For tileWidth 2 and tileHeight 3 at (5,5), that is x 4 to 6 and y 5 to
    /// 7, nine tiles.
    /// </summary>
    public static List<Vector2> CalcUnwalkableTilesList4Pos(Vector2 _pos, MachineDescription _machineDescription)
    {
        List<Vector2> rtn = new List<Vector2>();
        for (int widthCounter = (int)_pos.x - 1; widthCounter <= _pos.x + _machineDescription.tileWidth - 1; widthCounter++)
        {
            for (int heightCounter = (int)_pos.y; heightCounter <= _pos.y + _machineDescription.tileHeight - 1; heightCounter++)
            {
                rtn.Add(new Vector2(widthCounter, heightCounter));
            }
        }
        return rtn;
    }

    /// <summary>
    /// Area reserved after placement, one tile beyond the footprint on every side: columns pos.x-2
    /// to pos.x+tileWidth and rows pos.y-1 to pos.y+tileHeight. The same 2 by 3 machine at (5,5)
    /// reserves x 3 to 7 and y 4 to 8, 25 tiles.
    /// </summary>
    public static List<Vector2> CalcBusyTiles4Pos(Vector2 _pos, MachineDescription _machineDescription)
    {
        List<Vector2> rtn = new List<Vector2>();
        for (int widthCounter = (int)_pos.x - 2; widthCounter <= _pos.x + _machineDescription.tileWidth; widthCounter++)
        {
            for (int heightCounter = (int)_pos.y - 1; heightCounter <= _pos.y + _machineDescription.tileHeight; heightCounter++)
            {
                rtn.Add(new Vector2(widthCounter, heightCounter));
            }
        }
        return rtn;
    }
        
    /// <summary>
    /// Checks each missing unit in turn, trying RUB first and falling back to gold. Without a buy
    /// action it validates the running totals; with one it compares a single unit's price with the
    /// current balance and calls the action after each unit, matching the buying pass, where each
    /// unit is bought before the next is checked. Example: price 100 RUB, balance 250, three units.
    /// The totals 100 and 200 pass, 300 fails, so rubAmountIsValid turns false and the third unit
    /// is costed in gold.
    /// </summary>
    protected bool ValidateBuyItem(ItemDescription _itemDescription, UnityAction _buyAction = null)
    {
        float qtyAmount = GetNeededQtyItem(_itemDescription);
        if (qtyAmount > 0)
        {
            for (int qtyCounter = 1; qtyCounter <= qtyAmount; qtyCounter++)
            {
                bool isEnough4Rub, isEnough4Gold;
                isEnough4Rub = isEnough4Gold = false;
                // RUB
                if (rubAmountIsValid && _itemDescription.priceRUB > 0)
                {
                    rubCost += _itemDescription.PriceValue(Singleton.Currency.RUB);
                    rubAmountIsValid = rubAmountIsValid && ValidateMoney(_buyAction == null ? rubCost : _itemDescription.PriceValue(Singleton.Currency.RUB), Singleton.Currency.RUB);
                    if (rubAmountIsValid)
                    {
                        isEnough4Rub = true;
                    }
                }
                // GOLD
                if (goldAmountIsValid)
                {
                    // Gold is tried only when RUB has failed or the item has no RUB price; an item
                    // with no gold price then marks gold invalid as well.
                    if (!rubAmountIsValid || _itemDescription.priceRUB <= 0)
                    {
                        if (_itemDescription.priceGold > 0)
                        {
                            goldCost += _itemDescription.PriceValue(Singleton.Currency.Gold);
                            goldAmountIsValid = goldAmountIsValid && ValidateMoney(_buyAction == null ? goldCost : _itemDescription.PriceValue(Singleton.Currency.Gold), Singleton.Currency.Gold);
                        } else
                        {
                            goldAmountIsValid = false;
                        }
                        if (goldAmountIsValid)
                        {
                            isEnough4Gold = true;
                        }
                    }
                }
                // A unit that neither currency covers fails the whole pass, so every later item
                // returns false at once.
                if (!isEnough4Rub && !isEnough4Gold)
                {
                    rubAmountIsValid = false;
                    goldAmountIsValid = false;
                }
                if (_buyAction != null)
                {
                    _buyAction();
                }
            }
        }
        // With a quantity of 0 nothing is costed, and the current flags are returned unchanged.
        return rubAmountIsValid || goldAmountIsValid;
    }

    protected void AddRecruitMan2List(ManDescription _manDescription)
    {
        recruitManList.Add(_manDescription);
    }

    /// <summary>
    /// Follows the same RUB-then-gold order as ValidateBuyItem, but always against running totals
    /// and only for staff where IsAvailable is true. Each covered unit is appended to
    /// recruitManList, which is what the buying pass recruits.
    /// </summary>
    protected bool ValidateRecruitEmpl(ManDescription _manDescription, UnityAction _buyAction = null)
    {
        float qtyAmount = GetNeededQtyItem(_manDescription);
        if (qtyAmount > 0)
        {
            for (int qtyCounter = 1; qtyCounter <= qtyAmount; qtyCounter++)
            {
                bool isEnough4Rub, isEnough4Gold;
                isEnough4Rub = isEnough4Gold = false;
                // RUB
                if (rubAmountIsValid && _manDescription.priceRUB > 0 && _manDescription.IsAvailable())
                {
                    rubCost += _manDescription.PriceValue(Singleton.Currency.RUB);
                    rubAmountIsValid = rubAmountIsValid && ValidateMoney(rubCost, Singleton.Currency.RUB);
                    if (rubAmountIsValid)
                    {
                        AddRecruitMan2List(_manDescription);
                        isEnough4Rub = true;
                    }
                }
                // GOLD
                if (!rubAmountIsValid || _manDescription.priceRUB <= 0 || !_manDescription.IsAvailable())
                {
                    if (goldAmountIsValid)
                    {
                        if (_manDescription.priceGold > 0 && _manDescription.IsAvailable())
                        {
                            goldCost += _manDescription.PriceValue(Singleton.Currency.Gold);
                            goldAmountIsValid = goldAmountIsValid && ValidateMoney(goldCost, Singleton.Currency.Gold);
                            if (goldAmountIsValid)
                            {
                                isEnough4Gold = true;
                                AddRecruitMan2List(_manDescription);
                            }
                        }
                        else
                        {
                            // When the requested staff cannot be paid in gold, the first
                            // ManDescription in emplAllList with the same ManType and a gold price
                            // is costed and recruited instead; if none is found, gold is marked
                            // invalid.
                            List<ManDescription> scaleMans = Singleton.Instance.emplAllList.OfType<ManDescription>().ToList();
                            ManDescription scallePossibleMan = scaleMans.Find(x => x.ManType == _manDescription.ManType && x.priceGold > 0);
                            if (scallePossibleMan != null)
                            {
                                goldCost += scallePossibleMan.PriceValue(Singleton.Currency.Gold);
                                goldAmountIsValid = goldAmountIsValid && ValidateMoney(goldCost, Singleton.Currency.Gold);
                                if (goldAmountIsValid)
                                {
                                    AddRecruitMan2List(scallePossibleMan);
                                    isEnough4Gold = true;
                                }
                            } else
                            {
                                goldAmountIsValid = false;
                            }
                        }
                    }
                }
                if (!isEnough4Rub && !isEnough4Gold)
                {
                    rubAmountIsValid = false;
                    goldAmountIsValid = false;
                }
                if (_buyAction != null)
                {
                    _buyAction();
                }
            }
        }
        return rubAmountIsValid || goldAmountIsValid;
    }

    /// <summary>
    /// Takes the first position stored for this description and removes it, so the next unit of the
    /// same machine gets a different reserved spot. Throws if nothing was reserved, so
    /// ValidatePlace4Machines must have succeeded for every unit.
    /// </summary>
    protected Vector2 FindPos4MachineInList(MachineDescription _machineDescription)
    {
        Vector2 rtn = Vector2.zero;
        foreach (Vector2 keyVal in posMachines.Keys)
        {
            if (posMachines[keyVal] == _machineDescription)
            {
                rtn = keyVal;
                break;
            }
        }
        if (rtn == Vector2.zero)
        {
            Debug.LogError("Position for new machine was not found BuyALL4Order");
            throw new Exception();
        }

        posMachines.Remove(rtn);
        return rtn;
    }

    /// <summary>
    /// Depends on a reservation made by ValidatePlace4Machines; the machine is spawned and moved to
    /// that position before SaveBoughtMachinePos records it with the currency used.
    /// </summary>
    protected void BuyMachine(Singleton.Currency _currency, MachineDescription _machineDescription)
    {
        // Находим позицию в списке
        Vector2 pos = FindPos4MachineInList(_machineDescription);
        // Спавним
        MachineState machineState = MachineState.ConstructFromMachineDescription(_machineDescription);
        MachineController machineController = Singleton.Instance.workshop.SpawnMachine(_machineDescription, machineState);
        machineController.SetPositionIso(pos);
        // Сохраняем
        Singleton.Instance.machineManager.SaveBoughtMachinePos(machineController, _currency);
    }

    // Проверяем, что нужные машины доступны
    protected bool ValidateAvailableMachines()
    {
        bool rtn = true;
        foreach (MachineDescription keyDescription in orderDescription.machineList.Keys)
        {
            rtn = rtn && keyDescription.IsAvailable();
            if (!rtn)
            {
                break;
            }
        }
        return rtn;
    }

    // Проверяем, что нужные сотрудники доступны
    protected bool ValidateAvailableEmpls()
    {
        bool rtn = true;
        foreach (ManDescription keyDescription in orderDescription.manList.Keys)
        {
            rtn = rtn && keyDescription.IsAvailable();
            if (!rtn)
            {
                break;
            }
        }
        return rtn;
    }

    // Cделать копию materialStore
    protected List<MaterialStoreCellState> MakeCopyMaterialStore()
    {
        // Each cell is copied, so the store-space check below receives a separate list rather than
        // the live materialStoreList.
        List<MaterialStoreCellState> rtn = new List<MaterialStoreCellState>();
        foreach (MaterialStoreCellState materialStoreCellState in Singleton.Instance.gameDataManager.materialStoreList)
        {
            rtn.Add(materialStoreCellState.Copy());
        }
        return rtn;
    }
    
    public void DoBuy()
    {
        // Dry pass: no buy action is given, so only totals and flags change. A failed item breaks
        // its loop, but the flags stay false, so each later loop stops at its first item too.
        ResetCostes();
        // Material
        foreach (MaterialDescription keyDescription in orderDescription.materialList.Keys)
        {
            if (!ValidateBuyItem(keyDescription))
            {
                break;
            }
        }
        // EmploEE
        foreach (ManDescription keyDescription in orderDescription.manList.Keys)
        {
            if (!ValidateRecruitEmpl(keyDescription))
            {
                break;
            }
        }
        // Machine
        foreach (MachineDescription keyDescription in orderDescription.machineList.Keys)
        {
            if (!ValidateBuyItem(keyDescription))
            {
                break;
            }
        }
        // PayServive
        goldCost += payableServiceDescription.PriceValue(Singleton.Currency.Gold);
        // Only the gold flag decides here. It is false when any unit failed, because a failed unit
        // clears both flags, or when the gold total including the service fee exceeds the gold
        // balance.
        goldAmountIsValid = goldAmountIsValid && ValidateMoney(goldCost, Singleton.Currency.Gold);

        // Проверка на деньги
        if (!goldAmountIsValid)
        {
            InfoActionDialogController.Instance().ShowDialogAddMoney("Недостаточно денег для покупки");
            return;
        }

        // Проверка на место на складе материалов
        bool storePlaceIsValid = true;
        List<MaterialStoreCellState> materialStoreListState = MakeCopyMaterialStore();
        foreach (MaterialDescription keyDescription in orderDescription.materialList.Keys)
        {
            float qtyAmount = GetNeededQtyItem(keyDescription);
            if (qtyAmount > 0)
            {
                // Passes the copied list to BuyMaterial for every material with a shortfall; one
                // false result fails the check, and && skips the remaining calls.
                storePlaceIsValid = storePlaceIsValid && Singleton.Instance.materialManager.BuyMaterial(keyDescription, Singleton.Currency.Gold, true, qtyAmount, materialStoreListState, true);
            }
        }
        if (!storePlaceIsValid)
        {
            InfoActionDialogController.Instance().ShowDialog("Недостаточно места на складе материалов", "На склад", string.Empty, delegate () {
                UIManager.CloseAllWindows();
                Singleton.Instance.uiManager.ShowDefaultWindow((int)WindowDefaultController.DefaultWindowType.Store, 0);
            });
            return;
        }

        // Проверка, что нужные сотрудники доступны
        if (!ValidateAvailableEmpls())
        {
            InfoActionDialogController.Instance().ShowDialog("Сотрудники необходимые для выполнения заказа еще не доступны для найма!");
            return;
        }

        // Проверка, что нужные машины доступны
        if (!ValidateAvailableMachines())
        {
            InfoActionDialogController.Instance().ShowDialog("Станки необходимые для выполнения заказа еще не доступны для покупки!", "Исследовать", string.Empty, delegate ()
            {
                UIManager.CloseAllWindows();
                Singleton.Instance.uiManager.ShowDefaultWindow((int)WindowDefaultController.DefaultWindowType.Research, 3);
            });
            return;
        }
        
        // Проверка на место в цеху
        if (!ValidatePlace4Machines(orderDescription))
        {
            InfoActionDialogController.Instance().ShowDialog("В цехе недостаточно места для установки станков!", "Купить цех", string.Empty, delegate ()
            {
                UIManager.CloseAllWindows();
                Singleton.Instance.uiManager.ShowDefaultWindow((int)WindowDefaultController.DefaultWindowType.Shop, 2);
            });
            return;
        }

        // Покупаем
        ResetCostes();
        // Material
        foreach (MaterialDescription materialDescription in orderDescription.materialList.Keys)
        {
            // Buying pass after ResetCostes: each material unit is checked again, now one unit's
            // price against the current balance, and then bought by the action. The action reads
            // rubAmountIsValid after that unit's check, so it pays in RUB while RUB still covers
            // the item and in gold after the switch.
            ValidateBuyItem(materialDescription, delegate ()
            {
                Singleton.Currency curCurrency = rubAmountIsValid && materialDescription.priceRUB > 0 ? Singleton.Currency.RUB : Singleton.Currency.Gold;
                Singleton.Instance.materialManager.BuyMaterial(materialDescription, curCurrency, false, 1);
            });
        }
        // EmploEE
        foreach (ManDescription manDescription in recruitManList)
        {
            // Recruits exactly the staff chosen in the dry pass, substitutes included.
            Singleton.Instance.hrManager.RecruitMan(manDescription, false, false);
        }
        // Machine
        foreach (MachineDescription machineDescription in orderDescription.machineList.Keys)
        {
            // Each machine unit is paid the same way and then placed at one of the positions
            // reserved by ValidatePlace4Machines, which is why that check has to pass before this
            // loop runs.
            ValidateBuyItem(machineDescription, delegate ()
            {
                Singleton.Currency curCurrency = rubAmountIsValid && machineDescription.priceRUB > 0 ? Singleton.Currency.RUB : Singleton.Currency.Gold;
                BuyMachine(curCurrency, machineDescription);
            });
        }
        // Payservice
        Singleton.Instance.gameDataManager.playerState.CommitBuyTrans(Singleton.Currency.Gold, -payableServiceDescription.PriceValue(Singleton.Currency.Gold), payableServiceDescription.expUp);

        // Если открыто окно инженера, прячем его
        if (MainEngineerMessageWindowController.Instance.gameObject.activeSelf)
        {
            MainEngineerMessageWindowController.Instance.CloseWindow();
        }

        // Обновляем состояние окна заказов
        WindowOrdersInfoController.Instance().InitWindowControlsIfActive();
        WindowTileIniterOrderListAll.UpdateStateAvailableAllActive();

        // Запускаем в работу, в фоновом режиме, если нет больше заказов в очереди
        if (OrderSelectMode.Instance.RunAutoMode(orderDescription))
        {
            // Закрываем окно заказов
            WindowOrdersInfoController.Instance().CloseIfActive();
        }

        // The analytics event and target processing run whether or not auto mode started the
        // order.
        AnalyticsController.Instance.BuyAll4OrderEvent();

        PlayersTargetState.ProcessAllActive();
    }
}
