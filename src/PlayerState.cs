/*
 * Keeps the player's RUB and gold balance, experience and level. Money changes and experience
 * gains also refresh the info panel. Each level-up raises several game notifications.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerState
{
	protected int experience = 0;
	protected float moneyRUB = 1999888;		// запасы рублей у игрока
	protected float moneyGold = 1999888;		// запасы золота у игрока
	protected int lvl = 1;

	#region ##### Get-Set
	public float MoneyRUB {
		get {
			return moneyRUB;
		}
		set {
			moneyRUB = value;
		}
	}
	public float MoneyGold {
		get {
			return moneyGold;
		}
		set {
			moneyGold = value;
		}
	}
	public int Experience {
		get {
			return experience;
		}
	}
	public int Lvl {
		get {
			return lvl;
		}
	}
	#endregion

	public float GetMoneyValue(Singleton.Currency _currency)
	{
		float result = 0;
		switch (_currency) {
		case Singleton.Currency.RUB:
			result = moneyRUB;
			break;
		case Singleton.Currency.Gold:
			result = moneyGold;
			break;
		default:
			Debug.LogError( string.Format("Неизвестная валюта {0}", _currency) );
			break;
		}
		return result;
	}

	/// <summary>
	/// A positive difference adds money and a negative one spends it. An unknown currency is logged
	/// and changes nothing, but the money panel is still refreshed.
	/// </summary>
	protected float SetDifMoneyValue(Singleton.Currency _currency, float _difference)
	{		
		float result = 0;
		switch (_currency) {
		case Singleton.Currency.RUB:
			moneyRUB += _difference;
			result = moneyRUB;
			break;
		case Singleton.Currency.Gold:
			moneyGold += _difference;
			result = moneyGold;
			break;
		default:
			Debug.LogError( string.Format("Неизвестная валюта {0}", _currency) );
			break;
		}
		InfoPanelController.Instance().InitMoneyPanel();
		return result;
	}

	public void CommitBuyTrans(Singleton.Currency _currency, float _difference, int _expValue = 0)
	{
		SetDifMoneyValue(_currency, _difference);
		AddExp(_expValue);
	}

	/// <summary>
	/// Experience above the threshold carries over through as many levels as it covers. For
	/// example, level 1 with threshold 100 and 90 experience, plus 130, gives level 2 with 120
	/// left, if the level 2 threshold is above 120.
	/// </summary>
	public void AddExp(int _expValue)
	{
		int expValue = experience + _expValue;
		int expMaxValue = GetExp4LvlUp();
		// Experience above the threshold carries over to the next levels.
		while (expValue >= expMaxValue) {
			lvl++;
			expValue -= expMaxValue;
			expMaxValue = GetExp4LvlUp();
			AnalyticsController.Instance.LvlUpCustomEvent();
			PlayersTargetHintManager.ShowHint(PlayersTargetHintManager.HintType.ResearchesIsAivailable);
			PlayersTargetState.ProcessAll();	//показываем подсказки
			OrderManager.RefrashOrdersAlarmCircle();
			PlayerStatusManager.Instance.CalcCurrentStatus();
		}
		experience = expValue;
		InfoPanelController.Instance().InitExpInfoPanel();
	}

	public int GetExp4LvlUp()
	{
		// The level is capped at the array length, so every level above it uses the last
		// threshold.
		int safeLvl = Mathf.Min(lvl, Singleton.Instance.expLvlValues.Length);
		safeLvl--;
		return Singleton.Instance.expLvlValues[safeLvl];
	}

	public int GetExp4LvlUp(int _lvl)
	{
		var safeLvl = Mathf.Min(_lvl, Singleton.Instance.expLvlValues.Length);
		safeLvl--;
		return Singleton.Instance.expLvlValues[safeLvl];
	}
}
