/*
 * Builds the four worker hiring tiers into the inherited itemList in tier order, with the
 * constructor index matching list position. Defects fall with each tier, from 0.15 to 0, while
 * price and efficiency rise. The last tier is priced and paid in gold.
 */
using UnityEngine;

// ReSharper disable once CheckNamespace
/// <summary>
/// Репозиторий покупаемых игроком и доступных в данный момент для покупки элементов игры
/// </summary>
public class WorkerItemRepository : ItemRepository {

    /// <summary>
    /// Each GameObject argument is passed to the ManDescription of the tier with the same digit.
    /// </summary>
    public WorkerItemRepository(GameObject _worker0, GameObject _worker1, GameObject _worker2, GameObject _worker3)
    {
        //Создаем самого первого ПАТУшника
        ManDescription item = new ManDescription(_worker0, ManState.ManType.Worker, 0);
        item.tileTxt = "ПТУшник";
        item.priceRUB = 200f;
        item.playerLvl = 0;
        item.expUp = 10;
        item.efficiency = 0.7f;
        item.defects = 0.15f;
        item.lvlUpExp = 2000;
        this.itemList.Add(item);

        item = new ManDescription(_worker1, ManState.ManType.Worker , 1);
		item.tileTxt = "Опытный рабочий";
		item.priceRUB = 500f;
		item.playerLvl = 5;
        item.expUp = 15;
		item.efficiency = 0.85f;
        item.defects = 0.10f;
        item.lvlUpExp = 3000;
		this.itemList.Add (item);
		
        item = new ManDescription(_worker2, ManState.ManType.Worker , 2);
		item.tileTxt = "Профессионал";
		item.priceRUB = 1000f;
		item.playerLvl = 15;
        item.expUp = 20;
		item.efficiency = 1f;
        item.defects = 0.05f;
        item.lvlUpExp = 1000;
		this.itemList.Add (item);
		
        // This is the gold-priced tier: only priceGold is set, and its required playerLvl of 2
        // sits below tiers 1 and 2.
        item = new ManDescription(_worker3, ManState.ManType.Worker , 3);
		item.tileTxt = "Наемник из Германии";
		item.priceGold = 5f;
		item.playerLvl = 2;
        item.expUp = 25;
		item.efficiency = 1.5f;
        item.defects = 0f;
        item.lvlUpExp = 30000;
        item.salaryCurrency = Singleton.Currency.Gold;
		this.itemList.Add (item);
    }
}
