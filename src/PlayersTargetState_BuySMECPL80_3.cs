/*
 * Goal from level 27 worth 300 experience. The inherited check counts SMECPL80 machines placed in
 * the workshops, then adds store cells holding that type. Store cells with no machineState are not
 * counted. The goal is met at 3 or more. For example, 3 installed with none stored counts as done.
 */
using UnityEngine;

/// <summary>
/// Купить 3 станка обрабатывающий центр PL 80 CNC
/// </summary>
[System.Serializable]
public class PlayersTargetState_BuySMECPL80_3 : PlayersTargetState_BuyMachines
{
    public PlayersTargetState_BuySMECPL80_3(string _itemId ) : base(_itemId)
    {
        type = PlayersTargetState.TargetType.BuySMECPL80_3;
        profitType = PlayersTargetState.ProfitType.Exp;
    }
    public override int ProfitValue()
    {
        return 300;
    }
    public override int PlayersLvl()
    {
        return 27;
    }
    public override int NeedMachines()
    {
        return 3;
    }
    public override MachineDescription.TypeOfMachine TypeOfMachine()
    {
        return MachineDescription.TypeOfMachine.SMECPL80;
    }
    public override string CompleteTxt()
    {
        return "Цель достигнута! У нас есть 3 станка PL 80, это большие, высокоточные обрабатывающие центры. Теперь нам доступны новые выгодные заказы с дополнительным вознаграждением золотыми монетами."; 
    }
}
