/*
 * Keeps the material store, a list of cells that each hold up to MAX_QTY_TILE_STORE_MATERIAL units
 * of one material type, with empty cells marked by type None. Buying goes through a quantity
 * dialog whose slider value BuyMaterial and SellMaterial read directly. A purchase fills a
 * partially filled cell first, then empty cells, and charges money only when everything fits.
 * Selling and spending for orders lower cell quantities and turn cells that reach zero into empty
 * ones. Both then call OptimizeStore to merge partial cells of the same type.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class MaterialManager {

    public const int MAX_QTY_TILE_STORE_MATERIAL = 8;

    /// <summary>
    /// Opens the quantity dialog with a slider from 1 up to the store's total capacity. The preset
    /// is 1, or, when the order material panel is open, the amount GetMaterialNeed4Order returns,
    /// capped at that capacity: e.g. 30 needed with 3 cells gives 24. On Yes, BuyMaterial reads the
    /// slider, and a successful buy from the order panel closes that window.
    /// </summary>
    public void BuyMaterialDialog(MaterialDescription _materialDescription, Singleton.Currency _currency) {
        int needQtyMaterial = 1;
        int maxQty = CountMaxStoreMaterialValue();
        if (MainEngineerMessageWindowController.Instance.MaterialPanelFromOrderInfoIsActive()) {
            needQtyMaterial = MainEngineerMessageWindowController.Instance.GetMaterialNeed4Order();
            if (needQtyMaterial > maxQty) {
                needQtyMaterial = maxQty;
            }
        }

        InfoActionDialogController.Instance().ShowDialog(
           string.Empty, "Да", "Нет",
            () =>
            {
                bool success = BuyMaterial(_materialDescription, _currency);
                if (success) {
                    if (MainEngineerMessageWindowController.Instance.MaterialPanelFromOrderInfoIsActive()) {
                        AnalyticsController.Instance.BuyMaterialEvent("Specification");
                        MainEngineerMessageWindowController.Instance.CloseWindow();
                    } else {
                        AnalyticsController.Instance.BuyMaterialEvent("Shop");
                    }
                }
            },
            null,  
            true,
            InfoActionDialogController.COLOR_WHITE_STRING,
            InfoActionDialogController.COLOR_WHITE_STRING,
            "Выберите количество",
            maxQty,
            1,
            needQtyMaterial
        );
    }

    /// <summary>
    /// Total capacity over all cells, empty or full, e.g. 5 cells give 40; with no cells it falls
    /// back to 20.
    /// </summary>
    public int CountMaxStoreMaterialValue() {
        int size = Singleton.Instance.gameDataManager.materialStoreList.Count * MAX_QTY_TILE_STORE_MATERIAL;
        if (size <= 0) {
            size = 20;
        }
        return size;
    }

    /// <summary>
    /// Puts the new cell in place of the first empty cell by removing that one and appending the
    /// new cell at the end; with no empty cell the list simply grows.
    /// </summary>
    public void AddMaterial2StoreList(MaterialStoreCellState _materialStoreCellStateNew, List<MaterialStoreCellState> _materialStoreList) {
        MaterialStoreCellState materialStoreCellFind = _materialStoreList.Find(x => x.materialType == MaterialDescription.MaterialType.None);
        if (materialStoreCellFind != null) {
            _materialStoreList.Remove(materialStoreCellFind);
        }
        _materialStoreList.Add(_materialStoreCellStateNew);
    }

    /// <summary>
    /// Sells the slider's quantity at half the RUB unit price, rounded to a whole amount, e.g.
    /// price 10 and 3 units credit 15. The cell becomes None when emptied, the store is merged, and
    /// every store tile view is rebuilt.
    /// </summary>
    public void SellMaterial(MaterialStoreCellState _materialStoreCellState) {
        float selectedQty = InfoActionDialogController.Instance().slider.value;
        if (selectedQty <= 0) {
            return;
        }

        MaterialDescription materialDescription = _materialStoreCellState.MaterialDescription;
        if (materialDescription != null) {
            Singleton.Instance.gameDataManager.playerState.CommitBuyTrans(Singleton.Currency.RUB, Mathf.RoundToInt(materialDescription.PriceValue(Singleton.Currency.RUB) / 2f * selectedQty));
        } else {
            Debug.LogError(string.Format("SellMaterial Не найден материал {0}", _materialStoreCellState.materialType));
        }
        _materialStoreCellState.qty -= selectedQty;
        if (_materialStoreCellState.qty <= 0) {
            _materialStoreCellState.qty = 0;
            _materialStoreCellState.materialType = MaterialDescription.MaterialType.None;
        }
        OptimizeStore();
        foreach (WindowTileIniterStoreMaterial windowTileIniterStoreMaterial in GameObject.FindObjectsOfType<WindowTileIniterStoreMaterial>()) {
            windowTileIniterStoreMaterial.Init();
        }
    }

    /// <summary>
    /// Places material into the store and pays for it. The quantity comes from the dialog slider
    /// unless _qty is positive. With _onlyCheckStore, money is neither checked nor charged and no
    /// dialog opens, but placement still runs on the given list. Returns false when money or space
    /// is short and true otherwise.
    /// </summary>
    public bool BuyMaterial(
        MaterialDescription _materialDescription,
        Singleton.Currency _currency,
        bool _onlyCheckStore = false,
        float _qty = 0,
        List<MaterialStoreCellState> _materialStoreList = null,
        bool _updateOrderInfoWindow = true
    ) {
        if (_materialStoreList == null) {
            _materialStoreList = Singleton.Instance.gameDataManager.materialStoreList;
        }
 
        float selectedQty = InfoActionDialogController.Instance().slider.value; 
        float priceValue = _materialDescription.PriceValue(_currency) * selectedQty;

        if (_qty > 0) {
            selectedQty = _qty;
            priceValue = _materialDescription.PriceValue(_currency) * selectedQty;
        }

        if (!_onlyCheckStore && priceValue > Singleton.Instance.gameDataManager.playerState.GetMoneyValue(_currency)) {
            InfoActionDialogController.Instance().ShowDialogAddMoney("Недостаточно денег для покупки материала");
            return false;
        }

        // Only the first cell of this type with room is topped up. Its share is held in fQty and
        // added only after the empty-cell check passes, so a purchase that fails leaves it
        // unchanged. E.g. a cell holding 5 and a purchase of 10: 3 are reserved and 7 remain for
        // empty cells.
        MaterialStoreCellState materialStoreCellState = _materialStoreList.Find(x => x.materialType == _materialDescription.materialType && x.qty < MAX_QTY_TILE_STORE_MATERIAL);
        float fQty = 0;
        if (materialStoreCellState != null) {
            // если под материал есть ячейки, куда можно положить частично, размещаем туда сколько влезает
            float qtyCanPut = MAX_QTY_TILE_STORE_MATERIAL - materialStoreCellState.qty;
            if (qtyCanPut >= selectedQty) {
                // закидываем всю партию
                materialStoreCellState.qty += selectedQty;
                selectedQty = 0;
            } else {
                // закидываем только часть
                fQty += qtyCanPut;
                selectedQty -= fQty;
            }
        }

        if (selectedQty > 0) {
            // Free capacity counts only empty cells. Continuing the example, one empty cell (8)
            // covers the remaining 7, giving a new cell of 7 and topping the old cell up to 8.
            if ((_materialStoreList.FindAll(x => x.materialType == MaterialDescription.MaterialType.None).Count * MAX_QTY_TILE_STORE_MATERIAL) >= selectedQty) {
                // закидываем новую партию материала в стор
                int loopControl = 0;
                // Each pass creates a cell with min(remaining, 8) units, and loopControl caps the
                // loop at 1000 passes.
                while (selectedQty > 0) {
                    MaterialStoreCellState materialStoreCellStateNew = new MaterialStoreCellState(_materialDescription.materialType);
                    materialStoreCellStateNew.qty += selectedQty > MAX_QTY_TILE_STORE_MATERIAL ? MAX_QTY_TILE_STORE_MATERIAL : selectedQty;
                    AddMaterial2StoreList(materialStoreCellStateNew, _materialStoreList);
                    selectedQty -= materialStoreCellStateNew.qty;
                    ++loopControl;
                    if (loopControl > 1000) {
                        break;
                    }
                }

                if (fQty > 0) {
                    materialStoreCellState.qty += fQty;
                }
            } else {
                if (_onlyCheckStore) {
                    // только проверяем ход или результат покупки, покупка в этом случае не выполняется
                    return false;
                }

                // сразу показываем склад
                InfoActionDialogController.Instance().ShowDialog(
                    "Недостаточно места на складе материалов", "На склад", string.Empty,
                    () => {
                        // закрываем все окна и открываем экран склада материалов
                        UIManager.CloseAllWindows();
                        Singleton.Instance.uiManager.ShowDefaultWindow((int)WindowDefaultController.DefaultWindowType.Store);
                    },
                    null,
                    false,
                    InfoActionDialogController.COLOR_WHITE_STRING,
                    InfoActionDialogController.COLOR_WHITE_STRING,
                    InfoActionDialogController.DEFAULT_TITLE_TXT
                );
                PlayersTargetHintManager.ShowHint(PlayersTargetHintManager.HintType.SaleMaterialToClearStore);
                return false;
            }
        }

        // если не только проверка, то списываем деньги
        if (!_onlyCheckStore && selectedQty <= 0) {
            Singleton.Instance.gameDataManager.playerState.CommitBuyTrans(_currency, -priceValue, _materialDescription.expUp);
        }

        // процессим цель обучения по какому нибудь вулидному сообщению
        if (Singleton.Instance.gameDataManager.educationIsActive && PlayersTargetState.TargetIsActive(PlayersTargetState.TargetType.EduBuyMaterial)) {
            PlayersTargetState playersTargetState = PlayersTargetState.FindOrCreate(PlayersTargetState.TargetType.EduBuyMaterial);
            if (playersTargetState != null && playersTargetState.ValidateDone()) {
                playersTargetState.SetDone(true);
            }
        }

        if (!_onlyCheckStore && _updateOrderInfoWindow) {
            // обновляем список материалов заказа во всех открытых окнах, привязанных к данной номенклатуре
            WindowOrdersInfoController.Instance().InitWindowControlsIfActive();
        }

        return true;
    }

    /// <summary>
    /// Returns partially filled cells of the same type, including the given cell itself, which is
    /// why callers skip it by reference.
    /// </summary>
    protected List<MaterialStoreCellState> GetDuplicateList(MaterialStoreCellState _materialCell) {
        return Singleton.Instance.gameDataManager.materialStoreList.FindAll(x => x.materialType == _materialCell.materialType && x.qty < MAX_QTY_TILE_STORE_MATERIAL && x.qty > 0 ).ToList();
    }

    /// <summary>
    /// Merges partially filled cells of one type. Each partial cell is poured into the others only
    /// if their combined free space can take all of it; otherwise it is left alone. E.g. cells of
    /// 3, 6 and 7: the 3 gives 2 to the 6 and 1 to the 7, ending at 0, 8 and 8, and the first cell
    /// becomes None.
    /// </summary>
    public void OptimizeStore () {
        try {
            // Ищем парные клетки
            for (int i = 0; i < Singleton.Instance.gameDataManager.materialStoreList.Count; ++i) {
                MaterialStoreCellState materialCell = Singleton.Instance.gameDataManager.materialStoreList[i];

                if (materialCell.qty > 0 && materialCell.qty < MAX_QTY_TILE_STORE_MATERIAL) {
                    // определим, есть ли пара для текущей клетки
                    float freeTileQty = 0;

                    foreach (MaterialStoreCellState duplicate in GetDuplicateList(materialCell)) {
                        if (materialCell == duplicate) {
                            continue;
                        }
                        freeTileQty += MAX_QTY_TILE_STORE_MATERIAL - duplicate.qty;
                    }

                    if (freeTileQty >= materialCell.qty) {
                        foreach (MaterialStoreCellState duplicate in GetDuplicateList(materialCell)) {
                            if (materialCell == duplicate) {
                                continue;
                            }

                            // Free space is taken from the integer part of duplicate.qty.
                            int canPut = MAX_QTY_TILE_STORE_MATERIAL - (int)duplicate.qty;
                            if (canPut >= materialCell.qty) {
                                // закидываем остатки
                                duplicate.qty += materialCell.qty;
                                materialCell.qty = 0;
                                materialCell.materialType = MaterialDescription.MaterialType.None;
                                break;
                            } else {
                                duplicate.qty += canPut;
                                materialCell.qty -= canPut;
                            }
                        }
                    }
                }
            }
        } catch { }
    }

    /// <summary>
    /// Deducts each material the order lists from cells of that type in list order, emptying cells
    /// as it goes. E.g. 10 needed from cells of 8 and 5: the first drops to 0 and becomes None, 2
    /// remain, and the second drops to 3. The store is merged afterwards.
    /// </summary>
    public void SpendMaterials(OrderDescription _orderDescription) {
        foreach (MaterialDescription materialDescription in _orderDescription.materialList.Keys) {
            int qty = _orderDescription.materialList[materialDescription];

            foreach (MaterialStoreCellState materialStoreCellState in Singleton.Instance.gameDataManager.materialStoreList.FindAll(x => x.materialType == materialDescription.materialType )) {
                // Read before the deduction so the remaining need shrinks by what this cell held;
                // any fraction is truncated.
                int curQty = (int)materialStoreCellState.qty;
                materialStoreCellState.qty -= qty;
                if (materialStoreCellState.qty <= 0) {
                    materialStoreCellState.qty = 0;
                    materialStoreCellState.materialType = MaterialDescription.MaterialType.None;
                }
                qty -= curQty;

                if (qty <= 0) {
                    break;
                }
            }
        }
        OptimizeStore();
    }
}
