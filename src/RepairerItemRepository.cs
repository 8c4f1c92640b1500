/*
 * Builds the four repairer hiring tiers into the inherited itemList in a fixed order, with the
 * constructor index matching each tier's list position. Unlike workers and engineers, repairers
 * set repairSpeed and leave defects unset. The last tier is priced and paid in gold.
 */
using UnityEngine;

/// <summary>
/// Репозиторий покупаемых игроком и доступных в данный момент для покупки ремонтников
/// </summary>
public class RepairerItemRepository : ItemRepository {

    /// <summary>
    /// These are the player levels each tier requires, in tier order. Tier 3 asks for level 2,
    /// which is below tiers 1 and 2.
    /// </summary>
    public const int PLAYER_LVL_REPAIRER_0 = 0;
    public const int PLAYER_LVL_REPAIRER_1 = 5;
    public const int PLAYER_LVL_REPAIRER_2 = 15;
    public const int PLAYER_LVL_REPAIRER_3 = 2;
    public const int LVL_FOR_LONG_REPAIR = 25;

    public RepairerItemRepository(GameObject _repairer0, GameObject _repairer1, GameObject _repairer2, GameObject _repairer3)
    {

        //Создаем самого первого ПАТУшника
        ManDescription item = new ManDescription(_repairer0, ManState.ManType.Repairer, 0);
        item.tileTxt = "ПТУшник";
        item.priceRUB = 300f;
        item.playerLvl = PLAYER_LVL_REPAIRER_0;
        item.expUp = 10;
        item.efficiency = 0.7f;
        item.lvlUpExp = 5000;
        // repairSpeed rises with each tier: 1, 3, 6, 10.
        item.repairSpeed = 1;
        this.itemList.Add (item);
		
        item = new ManDescription(_repairer1, ManState.ManType.Repairer , 1);
		item.tileTxt = "Опытный ремонтник";
		item.priceRUB = 600f;
        item.playerLvl = PLAYER_LVL_REPAIRER_1;
        item.expUp = 15;
		item.efficiency = 0.85f;
        item.lvlUpExp = 25000;
        item.repairSpeed = 3;
		this.itemList.Add (item);

        item = new ManDescription(_repairer2, ManState.ManType.Repairer, 2);
        item.tileTxt = "Матерый ремонтник";
        item.priceRUB = 1500f;
        item.playerLvl = PLAYER_LVL_REPAIRER_2;
        item.expUp = 20;
        item.efficiency = 1f;
        item.lvlUpExp = 150000;
        item.repairSpeed = 6;
        this.itemList.Add(item);

        // Only priceGold is set for this tier, so no ruble price is assigned here, and
        // salaryCurrency switches to gold.
        item = new ManDescription(_repairer3, ManState.ManType.Repairer, 3);
        item.tileTxt = "Наемник из Германии";
        item.priceGold = 5f;
        item.playerLvl = PLAYER_LVL_REPAIRER_3;
        item.expUp = 25;
        item.efficiency = 1.5f;
        item.lvlUpExp = 25000;
        item.salaryCurrency = Singleton.Currency.Gold;
        item.repairSpeed = 10;
        this.itemList.Add(item);
    }
}
