/*
 * Shows a completed order's details: InitView casts the passed SceneObjectState to OrderDoneState
 * and copies its description, customer name, defect and profit strings and experience gain into
 * text fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class MEMessageDoneOrderController : MEMessageContentController 
{	
	public Text orderDescriptionText;
	public Text custNameText;
	public Text defectText;
	public Text profitRubText;
	public Text profitGoldText;
	public Text expUpText;

	protected OrderDoneState orderDoneState;
	
	public override void InitView(ItemDescription _itemDescription, bool _visibleBuyButtons = true, SceneObjectState _sceneObjectState = null)
	{
		base.InitView(_itemDescription, _visibleBuyButtons,  _sceneObjectState);
		// Requires an OrderDoneState argument; the parameter's default of null is not usable here.
		orderDoneState = (OrderDoneState)_sceneObjectState;
		
		orderDescriptionText.text = orderDoneState.OrderDescription.description;
		custNameText.text = orderDoneState.OrderDescription.custName;
		defectText.text = orderDoneState.DefectStr;
		profitRubText.text = orderDoneState.ProfitRubStr;
		profitGoldText.text = orderDoneState.ProfitGoldStr;
		expUpText.text = orderDoneState.OrderDescription.ExpUpStr(); 
	}
}
