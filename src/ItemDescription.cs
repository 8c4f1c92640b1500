/*
 * Shared base for shop items: it holds the prices, level requirement, experience reward and
 * display text, while subclasses supply the icon folder, the buy action and the shop button
 * wiring. The constructor registers each instance in AllItemsRepository, and UI code reads the
 * tile prefab, price and strings back through the IUIWindowTile members.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public abstract class ItemDescription : IUIWindowTile
{
	public enum ItemPrefabType
	{
		Default,
		OrderInfoItem,
		PremiumResearch,
	};

	public const int MAX_SPECOFFER_COUNT_DEFAULT = 2;

	public string tileTxt;
	public float priceRUB;
	public float priceGold;
	/// <summary>
	/// Also serves as the icon file name under ResourcesPath(); see FullIconFileName.
	/// </summary>
	protected string itemId;
	public int playerLvl;
	public int expUp;
	public string iconFileName;
	public string description;
	public float totalTime;

	public bool isSpecOffer = false;
	public int specOfferMaxCount = MAX_SPECOFFER_COUNT_DEFAULT;
	public string offerWindowTypeName = string.Empty;

	public float profitGoldPerDay = 0;

	public bool scaleIcon = true;

	public abstract string ResourcesPath();
	public abstract bool BuyMethod(Singleton.Currency _currency);
	public abstract void AddShopTileButtonListeners(Button _button, WindowTileIniter _shopTileIniter, Singleton.Currency _currency);

	/// <summary>
	/// Every constructed description, including each subclass instance, is added to
	/// AllItemsRepository.Instance.itemList here, and nothing checks for an existing entry with the
	/// same itemId.
	/// </summary>
	public ItemDescription(string _itemId) {
		itemId = _itemId;
		AllItemsRepository.Instance.itemList.Add(this);
	}

	public string ItemId {
		get { return itemId; }
	}

	/// <summary>
	/// Joins folder and id: a machine with id CT16k20 gives MachineIcons/CT16k20, a path that
	/// LoadShopIconSprite can pass to Resources.Load.
	/// </summary>
	public virtual string FullIconFileName() {
		return ResourcesPath() + itemId;
	}

	public Sprite LoadShopIconSprite(string _spriteFileName) {
		return Resources.Load<Sprite>(_spriteFileName);
	}

	public string TileTxt() {
		return tileTxt;
	}

	/// <summary>
	/// Any currency other than RUB or Gold logs an error and yields 0.
	/// </summary>
	public float PriceValue(Singleton.Currency _currency) {
		float ret = 0;
		switch (_currency) {
		case Singleton.Currency.RUB:
			ret = priceRUB;
			break;
		case Singleton.Currency.Gold:
			ret = priceGold;
			break;
		default:
			Debug.LogError(string.Format("Неизвестная валюта {0}", _currency));
			break;
		}
		return ret;
	}

	public ItemDescription GetItemDescription() {
		return this;
	}

	/// <summary>
	/// Every type except OrderInfoItem, PremiumResearch included, gets the buy-item tile.
	/// </summary>
	public virtual GameObject GetTilePrefab(ItemPrefabType _prefabType = ItemPrefabType.Default) {
		GameObject prefabTile = Singleton.Instance.uiManager.prefabWindowTileBuyItem;
		if (_prefabType == ItemPrefabType.OrderInfoItem) {
			prefabTile = Singleton.Instance.uiManager.prefabWindowTileOrderInfoItem;
		}
		return prefabTile;
	}

	public SceneObjectState GetSceneObjectState() {
		return null;
	}

	public virtual bool Visible() {
		return true;
	}

	public virtual bool IsAvailable() {
		// An item that needs level 5 is available at player level 5 and above.
		return this.playerLvl <= Singleton.Instance.gameDataManager.playerState.Lvl;
	}

	public virtual void ShowMainEngineerMessage(bool _visibleBuyButtons = true) {
		
	}

	public virtual void ShowMainEngineerMessageFromOrderInfo(OrderDescription _orderDescription, bool _visibleBuyButtons = true) {
		ShowMainEngineerMessage(_visibleBuyButtons);
	}

	public virtual void ShowInfo() {
		
	}

	public string ExpUpStr() {
		return string.Format("+{0}", expUp);
	}
	
	/// <summary>
	/// A level requirement of 0 is shown as 1.
	/// </summary>
	public string PlayerLvlStrNotZero() {
		int displayValue = this.playerLvl;
		if (this.playerLvl == 0)
			displayValue = 1;
		return Singleton.Int2Str(displayValue);
	}

	public virtual string ExtendedDescription() {
		return description;
	}

	public virtual bool ScaleIcon() {
		return scaleIcon;
	}

	public virtual bool NeedLoadResource() {
		return true;
	}

	public virtual float ProfitGoldPerDay() {
		return profitGoldPerDay;
	}

	public virtual int CountItemAivailable() {
		return 0;
	}

	public string PriceGoldStr() {
		return string.Format("{0} {1}", priceGold, Singleton.Currency.Gold.ToDescription());
	}

	public string ProfitGoldStr() {
		return string.Format("{0} {1} в сутки", ProfitGoldPerDay(), Singleton.Currency.Gold.ToDescription());
	}

	public string OfferWindowName() {
		return string.Format("{0} {1}", offerWindowTypeName, tileTxt);
	}
}
