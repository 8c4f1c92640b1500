using UnityEngine;

/// <summary>
/// Репозиторий покупаемых игроком и доступных в данный момент для покупки ремонтников
/// </summary>
public class RepairerItemRepository : ItemRepository {

    public RepairerItemRepository(GameObject _repairer0, GameObject _repairer1,
                                  GameObject _repairer2, GameObject _repairer3) {
        // Repairers set no player level, experience gain, defects or energy here, so those fields
        // keep ManDescription's defaults.
        ManDescription itemDescription = new ManDescription(_repairer0, ManState.ManType.Repairer, 0);
        itemDescription.tileTxt = "Выпускник ВУЗа";
        itemDescription.priceRUB = 1450;
        itemDescription.efficiency = 1.1f;
        itemDescription.lvlUpExp = 3200;
        itemList.Add(itemDescription);

        itemDescription = new ManDescription(_repairer1, ManState.ManType.Repairer, 1);
        itemDescription.tileTxt = "Опытный инженер";
        itemDescription.priceRUB = 17400;
        itemDescription.efficiency = 1.3f;
        itemDescription.lvlUpExp = 4500;
        itemList.Add(itemDescription);

        itemDescription = new ManDescription(_repairer2, ManState.ManType.Repairer, 2);
        itemDescription.tileTxt = "Профессионал";
        itemDescription.priceRUB = 29000;
        itemDescription.efficiency = 1.5f;
        itemDescription.lvlUpExp = 15000;
        itemList.Add(itemDescription);

        itemDescription = new ManDescription(_repairer3, ManState.ManType.Repairer, 3);
        itemDescription.tileTxt = "Наемник из Германии";
        // The top tier is bought with gold and its salary is paid in gold.
        itemDescription.priceGold = 10;
        itemDescription.efficiency = 2;
        itemDescription.lvlUpExp = 50000;
        itemDescription.salaryCurrency = Singleton.Currency.Gold;
        itemList.Add(itemDescription);
    }
}
