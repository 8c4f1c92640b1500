/*
 * Fills the material info panel: it casts the description to MaterialDescription, sets the buy
 * buttons and the icon (scale flag true), and shows tileTxt as the material type along with the
 * experience string.
 */
using UnityEngine;
using UnityEngine.UI;

public class MEMessageMaterialController : MEMessageContentController
{
	//Компоненты 
	public Text materialTypeText;
	public Text expUpText;


	public override void InitView(
		ItemDescription _itemDescription
		, bool _visibleBuyButtons = true
		, SceneObjectState _sceneObjectState = null)
	{
		base.InitView(_itemDescription, _visibleBuyButtons,_sceneObjectState);

		// Throws InvalidCastException if anything other than a MaterialDescription is passed.
		MaterialDescription materialDescription = (MaterialDescription)_itemDescription;
		
		InitBuyButtons(materialDescription);
		InitItemIcon(materialDescription, true);

		materialTypeText.text = materialDescription.tileTxt;
		expUpText.text = materialDescription.ExpUpStr();
	}
}
