/*
 * Fills a shop tile for hiring an employee, using the ManDescription behind it for the
 * description, icon, button look and lock state. Employees paid in gold get the orange button
 * sprites. The outline color depends on whether a RUB price is set. While education is active, the
 * tiles for the first worker and the first engineer blink until the EduFirstEmpl target records
 * that person as hired. Start connects the recruit button through the description's shop
 * listeners, passing the salary currency.
 */
using UnityEngine;
using UnityEngine.UI;

public class WindowTileIniterRecruitMan : WindowTileIniter {
	public Button recruitButton;
	public Image lockIcon;
	public  Text productDescriptionText ;
	public  Image productIcon ;

	public Sprite recruitButtonOrangeSprite;
	public Sprite recruitButtonOrangeSpritePressed;

	public Color outLineColorRub;
	public Color outLineColorGold;
	public Outline buttonTextOutline;

	// ID иконок валюты на кнопках найма
	public const string ICON_CURRENCY_RUB = "WindowElements/RUBIcon";
	public const string ICON_CURRENCY_GOLD = "WindowElements/GoldIcon";

	public const float TILE_SIZE_FACTOR = 1.5f;
	
	public override void Init() {
		base.Init();

		// itemDescription must be a ManDescription; Start casts it the same way.
		ManDescription manDescription = (ManDescription)itemDescription;

		// Если найм за gold, то меняем вид кнопки найма, на вариант "премиальный"
		SpriteState spriteState = recruitButton.spriteState;
		// SpriteState is a struct, so the copy is edited here and must be assigned back to the
		// button for the pressed sprite to apply.
		if (manDescription.salaryCurrency == Singleton.Currency.Gold) 
		{
			recruitButton.image.sprite = recruitButtonOrangeSprite;
			spriteState.pressedSprite = recruitButtonOrangeSpritePressed;
		}
		recruitButton.spriteState = spriteState;

		productDescriptionText.text =  itemDescription.TileTxt();
		// A RUB price above zero picks the RUB outline; zero or less falls back to the gold
		// outline.
		buttonTextOutline.effectColor = itemDescription.priceRUB > 0 ? outLineColorRub : outLineColorGold;

		SetSpriteImage(productIcon, itemDescription.FullIconFileName(), TILE_SIZE_FACTOR);
		
		// An unavailable item gets a non-interactable button and a visible lock icon.
		LockTile(!itemDescription.IsAvailable());
		
		// Однократная проверка в начале обучения и далее по изменению lvl игрока
		if (Singleton.Instance.gameDataManager.educationIsActive && NeedAlarm4Edu()) 
		{
			// The target is looked up or created by type and cast to the first-employee state; the
			// null check covers a failed lookup.
			PlayersTargetEduState_FirstEmpl firstEmplState = (PlayersTargetEduState_FirstEmpl)PlayersTargetState.FindOrCreate(PlayersTargetState.TargetType.EduFirstEmpl);
			if (firstEmplState != null)
			{
				if (firstEmplState.IsActive()) 
				{	
					if (IsWorker0()) // Тайл рабочего
					{
						if (!firstEmplState.HasWorker()) // Рабочий еще не был нанят для цели
						{
							ColorBlink.Activate4Object(gameObject, true, true);
						}
					}
					else if (IsEngineer0()) // Тайл инженера
					{
						if (!firstEmplState.HasEngineer()) // Инженер еще не был нанят для цели
						{
							ColorBlink.Activate4Object(gameObject, true, true);
						}
					}
				}
			}
		}
	}


	/// <summary>
	/// Interactability and the lock icon always move together: locked means no clicks and the icon
	/// is shown.
	/// </summary>
	public void LockTile(bool _lock) 
	{
		UIManager.SetButtonInteractable(recruitButton, !_lock);
		lockIcon.gameObject.SetActive(_lock);
	}

	protected override void Start() 
	{
		base.Start();

		ManDescription manDescription = (ManDescription)itemDescription;

		itemDescription.AddShopTileButtonListeners(recruitButton, this, manDescription.salaryCurrency);
	}

	/// <summary>
	/// True only for the tiles of the first worker and the first engineer, the two the education
	/// step points at.
	/// </summary>
	public bool NeedAlarm4Edu()
	{
		return IsWorker0() || IsEngineer0();
	}

	public bool IsWorker0()
	{
		// Compares the tile's item id with the id of man index 0 of the given type. A null
		// description gives false instead of throwing.
		return itemDescription != null && itemDescription.ItemId == ManDescription.GetManItemId(ManState.ManType.Worker, 0);
	}
	public bool IsEngineer0()
	{
		return itemDescription != null && itemDescription.ItemId == ManDescription.GetManItemId(ManState.ManType.Engineer, 0);
	}
}
