using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shop tile with two purchase buttons, one per currency; a zero price disables that currency's
/// button.
/// </summary>
public class WindowTileIniterBuyItem : WindowTileIniter {

	// кнопка покупки за рубли
	public Button buyRUBButton;
	// кнопка покупки за золото
	public Button buyGoldButton;
	// иконка замочка (закрытости товара)
	public Image lockIcon;
	// текст с описанием товара
	public Text productDescriptionText;
	// иконка товара
	public Image productIcon;
	// множитель размера иконки товара
	public const float TILE_SIZE_FACTOR = 1.5f;

	// ---- методы -----

	// задать текст для UI-кнопки	с проверкой availability	
	public override void SetTextButton(Button _button, string _txt) {
		// The text is written before interactability is set, because LockTile later reads that
		// text back to decide the button state.
		base.SetTextButton(_button, _txt);
		// заблокировать кнопку в состоянии недоступности
		UIManager.SetButtonInteractable(_button, !IsLockButtonTxt(_txt));
	}

	// инициализация плитки
	public override void Init() {
		// Buttons must get their price text before LockTile runs, since LockTile keeps a
		// zero-price button disabled even when the item is available.
		base.Init();
		// задать состояние UI-кнопок покупки
		SetTextButton(buyRUBButton, itemDescription.priceRUB.ToString(DEFAULT_PRICE_STR_FORMAT));
		SetTextButton(buyGoldButton, itemDescription.priceGold.ToString(DEFAULT_PRICE_STR_FORMAT));
		// определить текст под иконку
		productDescriptionText.text = itemDescription.TileTxt();
		// определить иконку товара
		SetSpriteImage(productIcon, itemDescription.FullIconFileName(), TILE_SIZE_FACTOR);
		// заблокировать плитку, если товар недоступен для покупки
		LockTile(!itemDescription.IsAvailable());
		// действия на случай обучения
		if(Singleton.Instance.gameDataManager.educationIsActive) {
			// подсветка итема 16k20
			if(IsMachine16k20() && PlayersTargetState.TargetIsActive(PlayersTargetState.TargetType.EduFirstMachine))
				ColorBlink.Activate4Object(gameObject, true);
			// подсветка итема steel road
			if(IsStealRoad() && PlayersTargetState.TargetIsActive(PlayersTargetState.TargetType.EduBuyMaterial))
				ColorBlink.Activate4Object(gameObject, true);
		}
	}

	// заблокировать плитку
	public void LockTile(bool _lock) {
		// A button is enabled only when the item is available and its price is not "0".
		UIManager.SetButtonInteractable(buyRUBButton, !_lock && !IsLockButtonTxt(GetTextButton(buyRUBButton)));
		UIManager.SetButtonInteractable(buyGoldButton, !_lock && !IsLockButtonTxt(GetTextButton(buyGoldButton)));
		lockIcon.gameObject.SetActive(_lock);
	}

	// инициализация инициализатора плитки
	protected override void Start () {
		base.Start();
		// Listeners are added in Start rather than Init, so they are attached once per tile object
		// even if Init runs again.
		itemDescription.AddShopTileButtonListeners(buyRUBButton, this, Singleton.Currency.RUB);
		itemDescription.AddShopTileButtonListeners(buyGoldButton, this, Singleton.Currency.Gold);
	}

	// проверка на steel road
	public bool IsStealRoad() {
		// Compares the item id with the enum name, so the id strings must match the enum member
		// names exactly.
		if(itemDescription != null)
			if(itemDescription.ItemId == MaterialDescription.MaterialType.SteelRod.ToString())
				return true;
		return false;
	}

	// проверка на machine 16k20
	public bool IsMachine16k20() {
		if(itemDescription != null)
			if(itemDescription.ItemId == MachineDescription.TypeOfMachine.CT16k20.ToString())
				return true;
		return false;
	}

}
