/*
 * Defines the shop item for buying extra storage space, leaving Enlarge and the empty-cell factory
 * to subclasses. The constructor fixes the item id, tile title and prices and sets the required
 * level to 0. The purchase happens only in the tile button listener, which runs four steps in
 * order: the money check, a check that buyAction is set, a confirmation dialog, and then the
 * action followed by the charge.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Управляет расширением магазина
/// </summary>
public abstract class EnlargerDescription : ItemDescription
{
    // каталог для иконок MAN
    public const string RESOURCES_PATH_ENLARGER_ICONS = "WindowElements/" ;
    public const string ENLARGER_ITEM_ID = "EnlargerIcon";
    public const string ENLARGER_TILE_TITLE = "Расширение склада";

    public UnityEngine.Events.UnityAction buyAction;

    public EnlargerDescription(float _priceRUB, float _priceGold) : base(ENLARGER_ITEM_ID)
    {
        tileTxt = ENLARGER_TILE_TITLE;
        playerLvl = 0;
        priceRUB = _priceRUB;
        priceGold = _priceGold;
    }
    public virtual GameObject GetPrefab()
    {
        return Singleton.Instance.uiManager.prefabEnlargerWindowTile;
    }
    public override string ResourcesPath()
    {
        return RESOURCES_PATH_ENLARGER_ICONS;
    }
    /// <summary>
    /// Always reports success without doing anything, because the real purchase runs through the
    /// button listener below.
    /// </summary>
    public override bool BuyMethod(Singleton.Currency _currency)
    {
        return true;
    }
    /// <summary>
    /// отдельное сообщение для каждого типа расширения
    /// </summary>
    /// <returns></returns>
    public virtual string BuyRequestMessage()
    {
        return "Вы действительно хотите купить дополнительный слот на складе?";
    }
    public override void AddShopTileButtonListeners(Button _button, WindowTileIniter _shopTileIniter, Singleton.Currency _currency)
    {
        _button.onClick.AddListener(() =>
        {
            if (Singleton.Instance.gameManager.ValidateBuy(this, _currency, "Недостаточно денег для покупки места на складе"))
            {
                if (ValidateEnlarge())
                    InfoActionDialogController.Instance().ShowDialog(BuyRequestMessage(), "Да", "Нет", () =>
                        {
                            // The extension runs before the charge is committed, so if buyAction
                            // throws, no money is taken. The price is negated, so CommitBuyTrans
                            // receives a debit: a price of 100 is passed as -100.
                            buyAction.Invoke();
                            Singleton.Instance.gameDataManager.playerState.CommitBuyTrans(_currency, -PriceValue(_currency));
                        });
            }
        });
    }
    public abstract StoreCellState GetEmptyStoreCellState();

    public abstract void Enlarge();
    /// <summary>
    /// Расширение доступно, если задано действие покупки.
    /// </summary>
    /// <returns></returns>
    protected virtual bool ValidateEnlarge()
    {
        return buyAction != null;
    }
}
