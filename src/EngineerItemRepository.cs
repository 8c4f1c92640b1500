/*
 * Builds the four engineer hiring tiers in a fixed order and appends each to the inherited
 * itemList, which EmplRepositoryIniter later copies into the shared employee list. The tiers
 * differ only in the values set on each ManDescription. The first three carry a ruble price, while
 * the last one is priced in gold and pays its salary in gold.
 */
using UnityEngine;

/// <summary>
/// Репозиторий покупаемых игроком и доступных в данный момент для покупки элементов игры
/// </summary>
public class EngineerItemRepository : ItemRepository {
	
	/// <summary>
	/// Initializes a new instance of the <see cref="EngineerItemRepository"/> class.
	/// </summary>
	public EngineerItemRepository(GameObject _engineer0, GameObject _engineer1, GameObject _engineer2,
	                              GameObject _engineer3) {
		// The third constructor argument matches the tier's position in itemList, 0 to 3, so the
		// list order and these indexes stay in step.
		ManDescription itemDescription = new ManDescription(_engineer0, ManState.ManType.Engineer, 0);

		itemDescription.tileTxt = "Выпускник ВУЗа";
		itemDescription.priceRUB = 400;
		itemDescription.playerLvl = 0;
		itemDescription.expUp = 15;
		itemDescription.efficiency = 1.1f;
		itemDescription.defects = -0.1f; 
		itemDescription.lvlUpExp = 3200;
		itemList.Add (itemDescription);

		itemDescription = new ManDescription(_engineer1, ManState.ManType.Engineer, 1);
		itemDescription.tileTxt = "Опытный инженер";
		itemDescription.priceRUB = 1000;
		itemDescription.playerLvl = 5;
		itemDescription.expUp = 20;
		itemDescription.efficiency = 1.3f;
		itemDescription.defects = -0.3f; 
		itemDescription.lvlUpExp = 4500;
		itemList.Add (itemDescription);
		
		itemDescription = new ManDescription(_engineer2, ManState.ManType.Engineer, 2);
		itemDescription.tileTxt = "Профессионал";
		itemDescription.priceRUB = 2000;
		itemDescription.playerLvl = 15;
		itemDescription.expUp = 25;
		itemDescription.efficiency = 1.5f;
		itemDescription.defects = -0.5f; 
		itemDescription.lvlUpExp = 15000;
		itemList.Add (itemDescription);

		// Only priceGold is set here, not priceRUB, and this tier's playerLvl of 2 is below the
		// levels of tiers 1 and 2.
		itemDescription = new ManDescription(_engineer3, ManState.ManType.Engineer, 3);
		itemDescription.tileTxt = "Наемник из Германии";
		itemDescription.priceGold = 10;
		itemDescription.playerLvl = 2;
		itemDescription.expUp = 30;
		itemDescription.efficiency = 2;
		itemDescription.defects = -0.8f; 
		itemDescription.lvlUpExp = 50000;
		itemDescription.salaryCurrency = Singleton.Currency.Gold;
		itemList.Add (itemDescription);
	}
} // EngineerItemRepository Class
