/*
 * Fills the workshop info panel: it casts the description to WorkshopDescription, sets the buy
 * buttons and icon (scale flag true), locks the tile when the workshop is unavailable, and shows
 * its tileTxt and description.
 */
using UnityEngine;
using UnityEngine.UI;

public class MEMessageWorkshopController : MEMessageContentController
{
	//Компоненты 
	public Text workshopTypeText;
	public Text workshopDescriptionText;

	public override void InitView(
		ItemDescription _itemDescription
		,bool _visibleBuyButtons = true
		,SceneObjectState _sceneObjectState = null)
	{
		base.InitView(_itemDescription, _visibleBuyButtons,_sceneObjectState);

		// Throws InvalidCastException for non-workshop descriptions.
		WorkshopDescription workshopDescription = (WorkshopDescription)_itemDescription;
		
		InitBuyButtons(workshopDescription);
		InitItemIcon(workshopDescription, true);

		LockTile(!workshopDescription.IsAvailable());

		workshopTypeText.text = workshopDescription.tileTxt;
		workshopDescriptionText.text = workshopDescription.description;
	}
}
