/*
 * Employee variant of the message content: a single recruit button takes the place of the price
 * buttons, and its sprites and text outline colour follow the salary currency. InitView runs the
 * base visibility step, then sets up the button, icon, lock state and text fields in that order.
 */
using UnityEngine;
using UnityEngine.UI;

public class MEMessageEmplController : MEMessageContentController 
{
	public Text emplTypeText;
	public Text emplKindText;
	public Text saleryText;
	public Text needPlayerLvlText;
	public Text defectFactorText;
	public Text efficiencyText;
	public Text expUpText;

	public Button recruitButton;

	public Sprite recruitButtonOrangeSprite;
	public Sprite recruitButtonGreenSprite;
	public Sprite recruitButtonOrangeSpritePressed;
	public Sprite recruitButtonGreenSpritePressed;
	
	public Color outLineColorRub;
	public Color outLineColorGold;
	public Outline buttonTextOutline;

	public override void InitBuyButtons(ItemDescription _itemDescription)
	{
		recruitButton.onClick.RemoveAllListeners();

		ManDescription manDescription = (ManDescription)_itemDescription;

		// SpriteState is a struct, so the copy is edited and then assigned back; without that
		// assignment the pressed sprite would not change. Gold salaries get orange sprites, and
		// any other currency gets green ones.
		SpriteState buttonSprState = recruitButton.spriteState;
		if (manDescription.salaryCurrency == Singleton.Currency.Gold)
		{
			recruitButton.image.sprite = recruitButtonOrangeSprite;
			buttonSprState.pressedSprite = recruitButtonOrangeSpritePressed;
		}
		else
		{
			recruitButton.image.sprite = recruitButtonGreenSprite;
			buttonSprState.pressedSprite = recruitButtonGreenSpritePressed;
		}
		recruitButton.spriteState = buttonSprState;

		_itemDescription.AddShopTileButtonListeners(recruitButton, null, manDescription.salaryCurrency);
	}
	
	public override void LockTile(bool _lock)
	{
		// Unlike the base, this ignores the button text and follows only _lock.
		UIManager.SetButtonInteractable(recruitButton, !_lock);
		lockIcon.gameObject.SetActive(_lock);
	}
	
	public override void InitView(ItemDescription _itemDescription, bool _visibleBuyButtons = true, SceneObjectState _sceneObjectState = null)
	{
		base.InitView(_itemDescription, _visibleBuyButtons,  _sceneObjectState);
		ManDescription manDescription = (ManDescription)_itemDescription;
		
		if (recruitButton)
		{
			// The recruit button is hidden together with the price buttons when buy buttons are
			// not visible.
			recruitButton.gameObject.SetActive(_visibleBuyButtons);
		}
		
		InitBuyButtons(manDescription);
		InitItemIcon(manDescription);
		
		// Locking runs after InitBuyButtons, so the final interactability reflects the employee's
		// availability.
		LockTile(!manDescription.IsAvailable());
		
		buttonTextOutline.effectColor = manDescription.salaryCurrency == Singleton.Currency.Gold ? outLineColorGold : outLineColorRub;
		
		emplTypeText.text = manDescription.tileTxt;
		emplKindText.text = manDescription.ManType.ToDescription();
		saleryText.text = manDescription.SalaryText();
		needPlayerLvlText.text = manDescription.PlayerLvlStrNotZero();
		defectFactorText.text = manDescription.DefectsPrcentText();
		efficiencyText.text = manDescription.EfficiencyPercentStr();
		expUpText.text = manDescription.ExpUpStr();
	}
}
