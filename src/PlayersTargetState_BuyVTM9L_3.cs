/*
 * Goal from level 18 worth 150 experience. The inherited check counts VTM9L machines across all
 * workshops, then adds any in the machine store, and reports done at 3 or more. For example, 2
 * installed and 0 stored is still short by one.
 */
using UnityEngine;

/// <summary>
/// 3 станка токарных вертикальных VTM 9 CNC 
/// </summary>
[System.Serializable]
public class PlayersTargetState_BuyVTM9L_3 : PlayersTargetState_BuyMachines
{
    public PlayersTargetState_BuyVTM9L_3(string _itemId) : base(_itemId)
    {
        type = PlayersTargetState.TargetType.BuyVTM9L_3;
        profitType = PlayersTargetState.ProfitType.Exp;
    }
    public override int ProfitValue()
    {
        return 150;
    }
    public override int PlayersLvl()
    {
        return 18;
    }
    public override int NeedMachines()
    {
        return 3;
    }
    public override MachineDescription.TypeOfMachine TypeOfMachine()
    {
        return MachineDescription.TypeOfMachine.VTM9L;
    }
    public override string CompleteTxt()
    {
        return "Отлично, теперь у нас есть 3 станка VTM 9 и вы можете принять заказ, за который мы получим дополнительное вознаграждение золотыми монетами.";
    }
}
