using UnityEngine;

// ReSharper disable once CheckNamespace
/// <summary>
/// Репозиторий покупаемых игроком и доступных в данный момент для покупки элементов игры
/// </summary>
public class WorkerItemRepository : ItemRepository {

	/// <summary>
	/// Initializes a new instance of the <see cref="WorkerItemRepository"/> class.
	/// </summary>
	public WorkerItemRepository(GameObject _worker0,
	                            GameObject _worker1,
	                            GameObject _worker2,
	                            GameObject _worker3) {
		// Tiers are added in index order 0 to 3, so list position matches the tier number.
		ManDescription itemDescription = new ManDescription(_worker0, ManState.ManType.Worker, 0);

		itemDescription.tileTxt = "Выпускник ПТУ";
		itemDescription.priceRUB = 100;
		itemDescription.playerLvl = 0;
		itemDescription.expUp = 15;
		itemDescription.efficiency = 1.0f;
		itemDescription.energy = 1;
		itemDescription.defects = -0.1f;
		itemDescription.lvlUpExp = 3200;
		itemList.Add (itemDescription);

		itemDescription = new ManDescription(_worker1, ManState.ManType.Worker, 1);
		itemDescription.tileTxt = "Опытный рабочий";
		itemDescription.priceRUB = 200;
		itemDescription.playerLvl = 5;
		itemDescription.expUp = 20;
		itemDescription.efficiency = 1.5f;
		itemDescription.energy = 1;
		itemDescription.defects = -0.3f;
		itemDescription.lvlUpExp = 4500;
		itemList.Add (itemDescription);

		itemDescription = new ManDescription(_worker2, ManState.ManType.Worker, 2);
		itemDescription.tileTxt = "Универсал";
		itemDescription.priceRUB = 300;
		itemDescription.playerLvl = 15;
		itemDescription.expUp = 25;
		itemDescription.efficiency = 2.0f;
		// Energy rises with tier: 1, 1, 2 and 3.
		itemDescription.energy = 2;
		itemDescription.defects = -0.5f;
		itemDescription.lvlUpExp = 15000;
		itemList.Add (itemDescription);

		itemDescription = new ManDescription(_worker3, ManState.ManType.Worker, 3);
		itemDescription.tileTxt = "Наемник из Китая";
		// The top tier costs gold instead of roubles and its salary is paid in gold.
		itemDescription.priceGold = 10;
		// Needs player level 2, lower than tiers 1 and 2.
		itemDescription.playerLvl = 2;
		itemDescription.expUp = 30;
		itemDescription.efficiency = 3.0f;
		itemDescription.energy = 3;
		itemDescription.defects = -0.8f;
		itemDescription.lvlUpExp = 50000;
		itemDescription.salaryCurrency = Singleton.Currency.Gold;
		itemList.Add (itemDescription);
	}
}
