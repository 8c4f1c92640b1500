/*
 * Holds the defect and the RUB and gold profit of a finished order for display.
 * ShowOrderDoneMessage builds one and hands it to the main engineer message window. The string
 * properties format these numbers for that window.
 */
using System;
using UnityEngine;

[Serializable]
public class OrderDoneState : SceneObjectState
{
	public const string SCENEOBJECTID_PREFIX = "OrderDoneState_";

	public float defect;
	public float profitRub;
	public float profitGold;
	protected string orderId;

	public OrderDoneState(string _orderId):base(_orderId)
	{
		orderId = _orderId;
	}

	#region ##### Get-Set
	public string DefectStr {
		get {
			// The defect fraction is multiplied by 100 before formatting, so 0.15 is shown from 15
			// with a percent sign.
			return string.Format("{0}%", Singleton.Float2StrInt(defect * 100));
		}
	}

	public string ProfitRubStr {
		get {
			return string.Format("+{0}", Singleton.Float2StrInt(profitRub));
		}
	}

	public string ProfitGoldStr {
		get {
			// A plus sign is added only when the gold profit is above zero.
			string result = string.Format("+{0}", Singleton.Float2StrInt(profitGold));
			if (profitGold <= 0) {
				result = string.Format("{0}", Singleton.Float2StrInt(profitGold));
			}
			return result;
		}
	}

	public OrderDescription OrderDescription {
		get {
			return (OrderDescription) ItemDescription;
		}
	}

	#endregion

	public override string SceneObjectIdPrefix()
	{
		return SCENEOBJECTID_PREFIX;
	}

	public static void ShowOrderDoneMessage(string _orderId, float _defect, float _profitRub, float _profitGold)
	{
		OrderDoneState orderDoneState = new OrderDoneState(_orderId);
		orderDoneState.defect = _defect;
		orderDoneState.profitRub = _profitRub;
		orderDoneState.profitGold = _profitGold;
		MainEngineerMessageWindowController.Instance.ShowMessage(orderDoneState);
	}
}
