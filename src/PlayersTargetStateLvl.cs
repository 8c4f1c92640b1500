/*
 * Level-gated targets: activation passes once the player's level reaches PlayersLvl(), the
 * description is the type's display text, and the empty activation text means activation opens no
 * window.
 */
using System;

[Serializable]
public abstract class PlayersTargetStateLvl : PlayersTargetState
{
    protected PlayersTargetStateLvl(string _itemId) : base(_itemId)
    {
    }

    public override bool ValidateActivate()
    {
        return Singleton.Instance.gameDataManager.playerState.Lvl >= PlayersLvl();
    }

    public override string TitleTxt()
    {
        return "Цель достигнута";
    }

    public override string DescriptionTxt()
    {
        return type.ToDescription();
    }

    public override string ActivateTxt()
    {
        return string.Empty;
    }
}
