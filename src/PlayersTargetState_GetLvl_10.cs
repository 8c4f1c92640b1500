/*
 * This target passes the inherited level check at level 5 but completes only at level 10, paying 5
 * gold. A player who is already at level 10 when it activates completes it immediately.
 */
using System;


[Serializable]
public class PlayersTargetState_GetLvl_10 : PlayersTargetStateLvl
{
    public PlayersTargetState_GetLvl_10(string _itemId) : base(_itemId)
    {
        type = PlayersTargetState.TargetType.GetLvl_10;
        profitType = PlayersTargetState.ProfitType.Gold;
    }

    public override int ProfitValue()
    {
        return 5;
    }

    public override int PlayersLvl()
    {
        return 5;
    }

    public override string ActivateTxt()
    {
        return string.Empty;
    }

    public override bool ValidateDone()
    {
        return Singleton.Instance.gameDataManager.playerState.Lvl >= 10;
    }

    public override string CompleteTxt()
    {
        return "Замечательно! Вы достигли 10 уровня и получаете вознаграждение +5 золотых монет.";
    }

}
