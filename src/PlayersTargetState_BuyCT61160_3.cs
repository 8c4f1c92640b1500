/*
 * Goal from level 23 worth 200 experience. The inherited ValidateDone counts CT61160 machines,
 * first in every workshop's machinesInsideList and stopping early at 3. It then counts store cells
 * that hold that machine type, and the goal is met at 3 or more. For example, 2 installed and 1
 * stored gives 3.
 */
using UnityEngine;
/// <summary>
/// Купить 3 станка токарных карусельных CT61160 CNC
/// </summary>
[System.Serializable]
public class PlayersTargetState_BuyCT61160_3 : PlayersTargetState_BuyMachines
{
    public PlayersTargetState_BuyCT61160_3(string _itemId) : base(_itemId)
    {
        type = PlayersTargetState.TargetType.BuyCT61160_3;
        profitType = PlayersTargetState.ProfitType.Exp;
    }
    public override int ProfitValue()
    {
        return 200;
    }
    public override int PlayersLvl()
    {
        return 23;
    }
    public override int NeedMachines()
    {
        return 3;
    }
    public override MachineDescription.TypeOfMachine TypeOfMachine()
    {
        return MachineDescription.TypeOfMachine.CT61160;
    }
    public override string CompleteTxt()
    {
        return "Цель достигнута! У нас есть 3 станка СТ61160, это отличное оборудование. Теперь мы можем принимать новые выгодные заказы.";
    }
}
