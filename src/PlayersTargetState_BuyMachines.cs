using UnityEngine;

/// <summary>
/// Описывает базовое состояние игровой цели игрока. "Купить машин"
/// </summary>
[System.Serializable]
public abstract class PlayersTargetState_BuyMachines : PlayersTargetStateLvl
{
    public PlayersTargetState_BuyMachines(string _itemId) : base(_itemId)
    {
        profitType = PlayersTargetState.ProfitType.Exp;
    }
    public override string ActivateTxt()
    {
        return string.Empty;
    }
    /// <summary>
    /// Необходимое количество для покупки
    /// </summary>
    public abstract int NeedMachines();
    /// <summary>
    /// Тип машины
    /// </summary>
    public abstract MachineDescription.TypeOfMachine TypeOfMachine();
    /// <summary>
    /// Проверка на выполнение цели
    /// </summary>
    /// <returns></returns>
    public override bool ValidateDone()
    {
        int _count = 0;
        foreach (var workshopState in Singleton.Instance.gameDataManager.workshopList)
        {
            _count += workshopState.machinesInsideList.FindAll(x => x.typeOfMachine == TypeOfMachine()).Count;
            if (_count >= NeedMachines()) break;
        }
        if (_count < NeedMachines())
            _count += Singleton.Instance.gameDataManager.machineStoreList.FindAll(x => x.machineState != null && x.machineState.typeOfMachine == TypeOfMachine()).Count;
        return _count >= NeedMachines();
    }
}
