/*
 * Shows the player's rouble and gold balances and moves each shown number toward the stored
 * balance a step at a time instead of jumping to it. Start copies the stored balances into
 * rubValue and goldValue. Each Update then moves them one step toward the current stored values
 * through GetNextValue, and rewrites both texts only when a step changed something. The RubValue
 * and GoldValue setters change the shown number without touching the texts, so the following
 * Updates move it back toward the stored balance.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoneyPanelController : MonoBehaviour
{
	public Text rubValueText;
	public Text goldValueText;

	protected float rubValue;
	public float RubValue {
		get {
			return rubValue;
		}
		set {
			rubValue = value;
		}
	}
	
	protected float goldValue;
	public float GoldValue {
		get {
			return goldValue;
		}
		set {
			goldValue = value;
		}
	}

	
	public int minIncValue = 1;
	public float updateSpeedPercent = 1;
	public float updateSpeed = 10;
	
	private static MoneyPanelController instance;
	/// <summary>
	/// Finds the first loaded MoneyPanelController, inactive ones included, and keeps it for later
	/// calls.
	/// </summary>
	public static MoneyPanelController Instance {
		get {
			if (!instance) {
				instance = Resources.FindObjectsOfTypeAll<MoneyPanelController> ()[0];
			}
			return instance;
		}
	}

	public void InitDefault() {
		rubValue = Singleton.Instance.gameDataManager.playerState.MoneyRUB;
		goldValue = Singleton.Instance.gameDataManager.playerState.MoneyGold;
		UpdateTextControls ();
	}

	public void UpdateTextControls() {
		rubValueText.text = Singleton.Float2StrInt(rubValue);
		goldValueText.text = Singleton.Float2StrInt(goldValue);
	}

	private void Start() {
		InitDefault ();
	}

	protected float GetNextValue(float _curValue, float _targetValue) {
		float returnValue = _curValue;

		if (returnValue != _targetValue) {
			// The step is the gap in percent times updateSpeedPercent, truncated and raised to at
			// least minIncValue, then scaled by deltaTime and updateSpeed. Example: a gap of 5000
			// with a percent of 1 gives 50, so at 60 fps and a speed of 10 the value moves about
			// 8.3 per frame.
			int incValue = (int)(Mathf.Abs(_curValue - _targetValue)/100 * updateSpeedPercent);
			if (incValue < minIncValue)
				incValue = minIncValue;

			if (_targetValue > returnValue) {
				returnValue += incValue * Time.deltaTime * updateSpeed;
				// Clamps so that a large step never passes the target.
				if (_targetValue < returnValue)
					returnValue = _targetValue;
			}
			else if (_targetValue < returnValue) {
				returnValue -= incValue * Time.deltaTime * updateSpeed;
				if (_targetValue > returnValue)
					returnValue = _targetValue;
			}

		}

		return returnValue;
	}

	private void Update() {
		bool needReinit = false;

		float nextValue = GetNextValue (rubValue, Singleton.Instance.gameDataManager.playerState.MoneyRUB);
		if (rubValue != nextValue) {
			rubValue = nextValue;
			needReinit = true;
		}

		nextValue = GetNextValue (goldValue, Singleton.Instance.gameDataManager.playerState.MoneyGold);
		if (goldValue != nextValue) {
			goldValue = nextValue;
			needReinit = true;
		}

		if (needReinit)
			UpdateTextControls ();

	}
}
