/*
 * Represents a stored machine as a store cell that keeps its MachineState and type, so the cell
 * can supply its description and UI tile prefab; a cell of type None is a blank slot.
 */
using System;
using UnityEngine;

[Serializable]
public class MachineStoreCellState : StoreCellState
{
    #region Поля, участвующие в сериализации
    public MachineDescription.TypeOfMachine typeOfMachine;

    public MachineState machineState;

    public const string SCENEOBJECTID_PREFIX = "MachineStoreCell_";
    #endregion

    #region Свойства класса
    public MachineDescription MachineDescription { get { return (MachineDescription)this.ItemDescription; } }
    #endregion

    #region методы
    public override string SceneObjectIdPrefix()
    {
        return SCENEOBJECTID_PREFIX;
    }
    #endregion

    public MachineStoreCellState(MachineState _machineState)
                    : base(_machineState.ItemId)
    {
        InitFromMachineState(_machineState);
    }

    /// <summary>
    /// Points the cell at the given machine and copies its type; the cell holds a reference to that
    /// state object, not a copy of it.
    /// </summary>
    public void InitFromMachineState(MachineState _machineState)
    {
        machineState = _machineState;
        typeOfMachine = machineState.typeOfMachine;
    }

    public override ItemDescription GetItemDescription()
    {
        ItemDescription itemDescription;

        // A None type gets a new blank description instead of a lookup; for other types a failed
        // lookup is logged and null is returned.
        if (typeOfMachine == MachineDescription.TypeOfMachine.None)
        {
            itemDescription = new MachineDescription(MachineDescription.KindOfMachine.None, MachineDescription.TypeOfMachine.None);
        }
        else
        {
            itemDescription = ItemDescription;
        }

        if (itemDescription == null)
        {
            Debug.LogError(string.Format("В хранилище materialItemRepository не найден материал {0}", typeOfMachine));
        }

        return itemDescription;
    }

    public override GameObject GetTilePrefab(ItemDescription.ItemPrefabType _prefabType = ItemDescription.ItemPrefabType.Default)
    {
        return Singleton.Instance.uiManager.prefabWindowTileStoreMachine;
    }

    public bool IsBlank()
    {
        return typeOfMachine == MachineDescription.TypeOfMachine.None;
    }
}
