/*
 * Goal from level 35 worth 500 experience. The inherited check counts KTM25 machines in the
 * workshops, stopping early once 3 are found, and then adds machine-store cells of that type.
 * Empty store cells are skipped. The goal is met at 3 or more. For example, 1 installed and 2
 * stored counts as done.
 */
using UnityEngine;

/// <summary>
/// Купить 3 станка обрабатывающий центр KTM 25 CNC
/// </summary>
[System.Serializable]
public class PlayersTargetState_BuyKTM25_3 : PlayersTargetState_BuyMachines
{
    public PlayersTargetState_BuyKTM25_3(string _itemId) : base(_itemId)
    {
        type = PlayersTargetState.TargetType.BuyKTM25_3;
        profitType = PlayersTargetState.ProfitType.Exp;
    }
    public override int ProfitValue()
    {
        return 500;
    }
    public override int PlayersLvl()
    {
        return 35;
    }
    public override int NeedMachines()
    {
        return 3;
    }
    public override MachineDescription.TypeOfMachine TypeOfMachine()
    {
        return MachineDescription.TypeOfMachine.KTM25;
    }
    public override string CompleteTxt()
    {
        return "Цель достигнута! У нас есть 3 станка KTM 25, это высокоточные токарно-карусельные обрабатывающие центры. Теперь нам доступны новые выгодные заказы с дополнительным вознаграждением золотыми монетами.";
    }
}
