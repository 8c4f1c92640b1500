/*
 * Shows a payable service panel with only a gold buy button. InitView keeps the description,
 * rebuilds the button's caption and click listener, and fills the name, gold price, experience and
 * description texts. Update then polls BuyButtonIsEnabled every frame and changes the button's
 * interactable state only when it differs from the current one.
 */
using UnityEngine;
using UnityEngine.UI;

public class MEMessagePayableServiceController : MEMessageContentController {

	//Компоненты 
	public Text serviceTypeText;
	public Text costText;
	public Text expUpText;
	public Text descriptionText;

	/// <summary>
	/// Update reads this every frame, so InitView must have set it before the panel updates.
	/// </summary>
	protected PayableServiceItemDescription serviceDescription;
	protected Vector2 expUpTextPosDefault = Vector2.zero;

	protected bool buyButtonIsEnabled = true;

	public override void InitView(
		ItemDescription _itemDescription
		,bool _visibleBuyButtons = true
		,SceneObjectState _sceneObjectState = null)
	{
		base.InitView(_itemDescription, _visibleBuyButtons,_sceneObjectState);

		serviceDescription = (PayableServiceItemDescription)_itemDescription;

		InitBuyButtons(serviceDescription, _sceneObjectState);
		InitItemIcon(serviceDescription, false);

		serviceTypeText.text = serviceDescription.tileTxt;
		costText.text = serviceDescription.PriceGoldStr();
		expUpText.text = serviceDescription.ExpUpStr();
		descriptionText.text = serviceDescription.description;
	}

	public void InitBuyButtons(PayableServiceItemDescription _serviceDescription, SceneObjectState _sceneObjectState)
	{

		// The "0" format prints the price with no decimal places.
		SetTextButton(this.buyGoldButton, _serviceDescription.priceGold.ToString("0"));
		// Old listeners are removed first, so opening the panel again does not stack click
		// handlers on the same button.
		this.buyGoldButton.onClick.RemoveAllListeners();
		_serviceDescription.AddListenerBuyButton(this.buyGoldButton, _sceneObjectState, Singleton.Currency.Gold, this.parentWindow);

	}

	protected override void Update ()
	{
		base.Update();

		buyButtonIsEnabled = serviceDescription.BuyButtonIsEnabled();

		// SetButtonInteractable is called only on a change, not on every frame.
		if (this.buyGoldButton.interactable != buyButtonIsEnabled)
		{
			UIManager.SetButtonInteractable(this.buyGoldButton,buyButtonIsEnabled);
		}
	}
}
