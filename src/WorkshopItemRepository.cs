/*
 * Builds the two workshop descriptions in code. One is bought with rubles and gold; the other is
 * bought with gold only, is marked isPremium and has constructingTime 0.
 */
using UnityEngine;

public class WorkshopItemRepository : ItemRepository
{
    public WorkshopItemRepository()
    {
        //Мастерская

        WorkshopDescription item = new WorkshopDescription(WorkshopDescription.Type.DefaultWorkshop);
        item.priceRUB = 250000f;
        item.priceGold = 500f;
        item.playerLvl = 0;
        // tileTxt is read right after construction, so the text uses whatever tileTxt holds at
        // that point.
        item.description = string.Format("{0} будет доступен после постройки. Время строительства 2 дня.", item.tileTxt);
        this.itemList.Add(item);

        //Premium мастерская
        item = new WorkshopDescription(WorkshopDescription.Type.PremiumWorkshop);
        item.priceRUB = 0f;
        item.priceGold = 600f;
        item.playerLvl = 0;
        item.description = string.Format("{0} будет доступен сразу после покупки.", item.tileTxt);
        item.constructingTime = 0;
        item.isPremium = true;
        this.itemList.Add(item);

    }
}
