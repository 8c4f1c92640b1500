/*
 * Passes the inherited level check from player level 2. It completes when the active order list
 * holds at least five orders at the moment a check runs, and pays 250 experience.
 */
using System;

[Serializable]
public class PlayersTargetState_Take5Orders : PlayersTargetStateLvl
{
    public PlayersTargetState_Take5Orders(string _itemId) : base(_itemId)
    {
        type = PlayersTargetState.TargetType.Take5Orders;
        profitType = PlayersTargetState.ProfitType.Exp;
    }

    public override int ProfitValue()
    {
        return 250;
    }

    public override int PlayersLvl()
    {
        return 2;
    }

    public override string ActivateTxt()
    {
        return string.Empty;
    }

    public override bool ValidateDone()
    {
        // Counts only orders active at check time; for example, four active orders leave the
        // target Active until a later pass sees five.
        return Singleton.Instance.gameDataManager.orderActiveList.Count >= 5;
    }

    public override string CompleteTxt()
    {
        return "Цель выполнена, вы приняли одновременно 5 заказов! Скоро вам будут доступны новые станки и технологии.";
    }

}
