/*
 * Describes a player target as an item whose icons come from the PlayersTargets/ folder; buying
 * reports success without doing anything, and tiles get no listeners.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PlayersTargetDescription : ItemDescription
{
    public const String RESOURCES_PATH_PLAYERS_TARGET_ICONS = "PlayersTargets/";

    public PlayersTargetDescription(String _id)
        :base(_id)
    {
    }

    
    public override String ResourcesPath()
    {
        return RESOURCES_PATH_PLAYERS_TARGET_ICONS;
    }

    public override Boolean BuyMethod(Singleton.Currency _currency)
    {
        return true;
    }

    public override void AddShopTileButtonListeners(Button _button, WindowTileIniter _shopTileIniter, Singleton.Currency _currency)
    {
    }
}
