/*
 * Describes a player status for display. The id and tile text come from the StatusType enum, and
 * icons load from the PlayerStatus/ folder without scaling. Tiles use the player status prefab.
 * Buying reports success without doing anything, and tiles get no button listeners.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PlayerStatusDescription : ItemDescription
{    
    public const String RESOURCES_PATH_PLAYER_STATUS_ICONS = "PlayerStatus/";

    protected PlayerStatusManager.StatusType statusType;

    public PlayerStatusDescription(PlayerStatusManager.StatusType _statusType)
        : base(_statusType.ToString())
    {
        statusType = _statusType;
        tileTxt = _statusType.ToDescription();
    }

    public PlayerStatusManager.StatusType StatusType
    {
        get
        {
            return statusType;
        }
    }

    public override void AddShopTileButtonListeners(Button _button, WindowTileIniter _shopTileIniter, Singleton.Currency _currency)
    {
        
    }

    public override Boolean BuyMethod(Singleton.Currency _currency)
    {
        return true;
    }

    public override String ResourcesPath()
    {
        return RESOURCES_PATH_PLAYER_STATUS_ICONS;
    }

    public override GameObject GetTilePrefab(ItemDescription.ItemPrefabType _prefabType = ItemDescription.ItemPrefabType.Default)
    {
        return Singleton.Instance.uiManager.prefabWindowTilePlayerStatus;
    }

    public override Boolean ScaleIcon()
    {
        return false;
    }
}
