/*
 * Packages game-state figures and action details into string-keyed dictionaries and sends them as
 * Unity Analytics custom events. Gameplay code reaches the component through the static Instance
 * and calls one of the public event methods. Each method builds its own payload, either from the
 * fixed default key list through BuildDefaultEventData and GetValueByKey, or from explicit
 * entries, and hands it to SendCustomEvent. Values come live from Singleton.Instance,
 * MachineManager and the HR manager at the moment an event fires. Failures are caught at several
 * levels and turned into error strings or log messages instead of propagating.
 */
using System.Collections.Generic;
using UnityEngine.Analytics;
using UnityEngine;

public class AnalyticsController : MonoBehaviour {

	/// <summary>
	/// Event names passed as the first argument to Analytics.CustomEvent.
	/// </summary>
	public const string LVL_UP_CUSTOM_EVENT_NAME = "PlayerLvlUp";
	public const string BUY_SPECOFFER_EVENT_NAME = "BuySpecOffer";
	public const string DO_RESEARCH_EVENT_NAME = "DoResearch";
	public const string BUY_ALL_FOR_ORDER_EVENT_NAME = "BuyAllForOrder";
	public const string BUY_MATERIAL_EVENT_NAME = "BuyMaterial";
	public const string PAY_SALARY_ALL_EVENT_NAME = "PaySalaryAll";
	public const string START_NEW_GAME_EVENT_NAME = "StartNewGame";

	/// <summary>
	/// Payload keys: GetValueByKey resolves the first seven to live game values, while ItemName and
	/// Currency are filled in by the callers.
	/// </summary>
	public const string PLAYER_GOLD_KYE_NAME = "PlayerGold";
	public const string PLAYER_RUB_KYE_NAME = "PlayerRub";
	public const string PLAYER_LVL_KEY_NAME = "PlayerLvl";
	public const string WORKSHOP_COUNT_KEY_NAME = "WorkshopCount";
	public const string MACHINES_COUNT_KEY_NAME = "MachinesCount";
	public const string REPAIRERS_COUNT_KEY_NAME = "RepairersCount";
	public const string DONE_ORDERS_COUNT_KEY_NAME = "DoneOrdersCount";
	public const string ITEM_NAME_KEY_NAME = "ItemName";
	public const string CURRENCY_KEY_NAME = "Currency";
	
	//кол-во вызовов события
	public const string COUNTER_KEY_NAME = "Counter";

	/// <summary>
	/// Key and the two source values describing where a material was bought.
	/// </summary>
	public const string BUY_MATERIAL_FROM_KEY_NAME = "BoughtFrom";
	public const string BUY_MATERIAL_FROM_SPECIFICATION = "Specification";
	public const string BUY_MATERIAL_FROM_SHOP = "Shop";
	


	/// <summary>
	/// Cached component returned by Instance.
	/// </summary>
	private static AnalyticsController instance;
	private static Dictionary<string, int> ci;

	public static AnalyticsController Instance {
		get {
			// Unity's overloaded bool conversion treats a destroyed component as false, so the
			// lookup runs again then. FindObjectsOfTypeAll also finds inactive objects, and at
			// least one AnalyticsController must be loaded for the [0] index to succeed.
			if(!instance) {
				instance = Resources.FindObjectsOfTypeAll<AnalyticsController>()[0];
			}
			return instance;
		}
	}


	//STARTBLOCK CUSTOM EVENTS

	public object GetValueByKey(string _key) {
		// Maps a payload key to its current value, boxed as object so ints and other types share
		// one dictionary. A key outside the switch yields the text "Unknown key error", and any
		// exception while reading game state yields a "CATCH GetValueByKey(key)" string, so the
		// caller always gets something to send.
		try {
			switch (_key) {
			case PLAYER_GOLD_KYE_NAME:
				return Singleton.Instance.gameDataManager.playerState.MoneyGold;
			case PLAYER_RUB_KYE_NAME:
				return Singleton.Instance.gameDataManager.playerState.MoneyRUB;
			case PLAYER_LVL_KEY_NAME:
				return Singleton.Instance.gameDataManager.playerState.Lvl;
			case WORKSHOP_COUNT_KEY_NAME:
				return Singleton.Instance.gameDataManager.workshopList.Count;
			case MACHINES_COUNT_KEY_NAME:
				return MachineManager.CountMachines();
			case REPAIRERS_COUNT_KEY_NAME:
				return Singleton.Instance.hrManager.CalcAllEmpl(true, ManState.ManType.Repairer);
			case DONE_ORDERS_COUNT_KEY_NAME:
				return Singleton.Instance.gameDataManager.doneOrderCounter;
			default:
				return "Unknown key error";
			}
		} catch {
			return string.Format("CATCH GetValueByKey({0})", _key);
		}
	}

	/// <summary>
	/// Adds one entry per key in list order. Dictionary.Add throws ArgumentException if the list
	/// repeats a key, and that exception is not caught here.
	/// </summary>
	public Dictionary<string, object> BuildEventData(List<string> _keys) {
		var result = new Dictionary<string, object>();
		foreach (string key in _keys) {
			result.Add(key, GetValueByKey(key));
		}
		return result;
	}

	/// <summary>
	/// Snapshot of all seven keys GetValueByKey knows, shared by the level-up and new-game events.
	/// </summary>
	public Dictionary<string, object> BuildDefaultEventData() {
		return BuildEventData(new List<string>() {
			PLAYER_GOLD_KYE_NAME,
			PLAYER_RUB_KYE_NAME,
			PLAYER_LVL_KEY_NAME,
			WORKSHOP_COUNT_KEY_NAME,
			MACHINES_COUNT_KEY_NAME,
			REPAIRERS_COUNT_KEY_NAME,
			DONE_ORDERS_COUNT_KEY_NAME
		});
	}


	public void LvlUpCustomEvent() {
		SendCustomEvent(LVL_UP_CUSTOM_EVENT_NAME, BuildDefaultEventData());
	}

	public void BuySpecOferEvent(ItemDescription _itemDescription) {
		// Purchases of items not flagged as special offers send nothing.
		if (_itemDescription.isSpecOffer) {
			var eventName = BUY_SPECOFFER_EVENT_NAME;
			var eventData = new Dictionary<string, object>();
			eventData.Add(ITEM_NAME_KEY_NAME, _itemDescription.ItemId);
			SendCustomEvent(eventName, eventData);
		}
	}

	public void DoResearchEvent(ResearchDescription _researchDescription, Singleton.Currency _currency) {
		var eventName = DO_RESEARCH_EVENT_NAME;
		var eventData = new Dictionary<string, object>();
		eventData.Add(ITEM_NAME_KEY_NAME, _researchDescription.ItemId);
		// The Currency enum is sent by its name rather than its numeric value.
		eventData.Add(CURRENCY_KEY_NAME, _currency.ToString());
		SendCustomEvent(eventName, eventData);
	}

	public void BuyAll4OrderEvent() {
		var eventName = BUY_ALL_FOR_ORDER_EVENT_NAME;
		var eventData = new Dictionary<string, object>();
		// Counter is sent with the constant string "Counter" as its value, identical on every
		// call.
		eventData.Add(COUNTER_KEY_NAME, COUNTER_KEY_NAME);
		// The level goes through GetValueByKey, so a failed read becomes an error string in the
		// payload rather than an exception.
		eventData.Add(PLAYER_LVL_KEY_NAME, GetValueByKey(PLAYER_LVL_KEY_NAME));
		SendCustomEvent(eventName, eventData);
	}

	public void BuyMaterialEvent(string _buyFromParm) {
	}

	public void PaySalaryAllEvent() {
		var eventName = PAY_SALARY_ALL_EVENT_NAME;
		var eventData = new Dictionary<string, object>();
		eventData.Add(COUNTER_KEY_NAME, COUNTER_KEY_NAME);
		SendCustomEvent(eventName, eventData);
	}

	public void StartNewGameEvent() {
		SendCustomEvent(START_NEW_GAME_EVENT_NAME, BuildDefaultEventData());
	}

	// просмотрен рекламный ролик с вознаграждением валюты
	public void ShownRewardedAdvert(Singleton.Currency _currency) {
		// This method and the service events below wrap payload building in try/catch and read
		// playerState.Lvl directly, so a failed read logs an error and sends no event.
		try {
			var eventName = "ShownRewardedAdvert";
			var eventData = new Dictionary<string, object>();
			eventData.Add(PLAYER_LVL_KEY_NAME, Singleton.Instance.gameDataManager.playerState.Lvl);
			eventData.Add(CURRENCY_KEY_NAME, _currency.ToString());
			SendCustomEvent(eventName, eventData);
		} catch {
			Debug.LogError("AnalyticsController.ShownRewardedAdvert() error");
		}
	}

	public void FeedbackGameEvent(int _rating) {
		try {
			var eventName = "Feedback";
			var eventData = new Dictionary<string, object>();
			// Rating is sent as the raw int with no range check.
			eventData.Add("Rating", _rating);
			SendCustomEvent(eventName, eventData);
		} catch {
			Debug.LogError("AnalyticsController.FeedbackGameEvent() error");
		}
	}

	public void ClearAllBoxesGameEvent() {
		try {
			var eventName = "ClearAllBoxesService";
			var eventData = new Dictionary<string, object>();
			eventData.Add(PLAYER_LVL_KEY_NAME, Singleton.Instance.gameDataManager.playerState.Lvl);
			SendCustomEvent(eventName, eventData);
		} catch {
			Debug.LogError("AnalyticsController.ClearAllBoxesGameEvent() error");
		}
	}

	public void RepairAllMachinesGameEvent() {
		try {
			var eventName = "RepairAllMachinesService";
			var eventData = new Dictionary<string, object>();
			eventData.Add(PLAYER_LVL_KEY_NAME, Singleton.Instance.gameDataManager.playerState.Lvl);
			SendCustomEvent(eventName, eventData);
		} catch {
			Debug.LogError("AnalyticsController.RepairAllMachinesGameEvent() error");
		}
	}

	public void FastRepairMachineGameEvent() {
		try {
			var eventName = "FastRepairMachineService";
			var eventData = new Dictionary<string, object>();
			eventData.Add(PLAYER_LVL_KEY_NAME, Singleton.Instance.gameDataManager.playerState.Lvl);
			SendCustomEvent(eventName, eventData);
		} catch {
			Debug.LogError("AnalyticsController.FastRepairMachineGameEvent() error");
		}
	}

	public void OverhaulMachineGameEvent() {
		try {
			var eventName = "OverhaulMachineService";
			var eventData = new Dictionary<string, object>();
			eventData.Add(PLAYER_LVL_KEY_NAME, Singleton.Instance.gameDataManager.playerState.Lvl);
			SendCustomEvent(eventName, eventData);
		} catch {
			Debug.LogError("AnalyticsController.OverhaulMachineGameEvent() error");
		}
	}

	public void DonateGameEvent(string _productId) {
		try {
			var eventName = "Donate";
			var eventData = new Dictionary<string, object>();
			eventData.Add(PLAYER_LVL_KEY_NAME, Singleton.Instance.gameDataManager.playerState.Lvl);
			// The Application.platform enum name records which runtime platform the purchase came
			// from.
			eventData.Add("Platform", Application.platform.ToString());
			eventData.Add("ProductId", _productId);
			SendCustomEvent(eventName, eventData);
		} catch {
			Debug.LogError("AnalyticsController.DonateGameEvent() error");
		}
	}



	//ENDBLOCK CUSTOM EVENTS

	protected void SendCustomEvent(string _eventName, Dictionary<string, object> _eventData) {
		try {
			// The AnalyticsResult returned by CustomEvent is ignored; only thrown exceptions are
			// caught, logged and swallowed.
			Analytics.CustomEvent(_eventName, _eventData);
		} catch {
			Debug.LogError("Ошибка отправки статистики SendCustomEvent()");
		}
	}
	//END SEND STAT

	void Start() {
	}
}
