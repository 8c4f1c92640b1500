using UnityEngine;

/// <summary>
/// Репозиторий всех покупаемых игроком и доступных в данный момент для покупки элементов игры
/// </summary>
public class AllItemsRepository : ItemRepository {

	private static AllItemsRepository instance;
	/// <summary>
	/// Возвращает экземпляр репозитория
	/// </summary>
	/// <value>экземпляр репозитория</value>
	public static AllItemsRepository Instance {
		get {
			if (instance == null) {
				// Lazily created empty repository shared through this property.
				instance = new AllItemsRepository();
			}
			return instance;
		}
	}

}
