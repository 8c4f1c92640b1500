/*
 * Shows the total daily salaries of all employees, split by currency, and refreshes the texts
 * every TIME_DELAY seconds. CalcSalary zeroes both sums and then adds each employee's price in
 * that employee's salary currency.
 */
using UnityEngine;
using UnityEngine.UI;

public class SalaryInfoPanelController : MonoBehaviour
{
	public Text rubSalaryText;
	public Text goldSalaryText;

	public float TIME_DELAY = 0.5f;

	protected float timeCounter = 0;

	protected float rubSalarySum;
	protected float goldSalarySum;

	protected void ResetSalarySum() {
		rubSalarySum = 0;
		goldSalarySum = 0;
	}

	protected string BuildSalarySumString(float _salarySum, Singleton.Currency _currency) {
		return Singleton.Float2StrInt (_salarySum) + " " + _currency.ToDescription () + " в день";
	}

	public void InitSalarySumText() {
		CalcSalary ();

		rubSalaryText.text = BuildSalarySumString (rubSalarySum, Singleton.Currency.RUB);
		goldSalaryText.text = BuildSalarySumString (goldSalarySum, Singleton.Currency.Gold);		
	}

	public void CalcSalary() {
		ResetSalarySum ();

		foreach (ManState _manState in Singleton.Instance.hrManager.GetEmpsList()) {
			// An employee paid in any currency other than Gold adds priceRUB to the rouble sum.
			if (_manState.ManDescription.salaryCurrency == Singleton.Currency.Gold)
				goldSalarySum += _manState.ManDescription.priceGold;
			else
				rubSalarySum += _manState.ManDescription.priceRUB;
		}
		
	}

	void Start () {
		InitSalarySumText ();
	}
	
	void Update () {
		timeCounter += Time.deltaTime;
		// The counter is reset to 0 instead of being reduced, so one long frame causes one
		// refresh, not several catch-up refreshes.
		if (timeCounter >= TIME_DELAY) {			
			InitSalarySumText ();
			timeCounter = 0;
		}
	}
}
