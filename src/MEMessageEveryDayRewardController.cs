/*
 * Runs the daily reward window. InitView reads the shared everyDayRewardState and fills the
 * current reward amount and five day tiles. Each tile's colors and icon depend on whether its
 * reward level is active. Show rebuilds the view before opening the window. CloseWindow closes the
 * window and then calls PayReward on the same state, so every close goes through that call.
 * Instance finds the controller once and caches it.
 */
using UnityEngine;
using UnityEngine.UI;


public class MEMessageEveryDayRewardController : WindowController {

	//Компоненты 
	public Text rewardCurrentAmountText;

	/// <summary>
	/// The five day slots are parallel sets: the day text, amount text and icon with suffix N are
	/// always passed together for RewardLvl.Lvl_N in InitView.
	/// </summary>
	public Text rewardDayText_1;
	public Text rewardDayText_2;
	public Text rewardDayText_3;
	public Text rewardDayText_4;
	public Text rewardDayText_5;


	public Text rewardAmountText_1;
	public Text rewardAmountText_2;
	public Text rewardAmountText_3;
	public Text rewardAmountText_4;
	public Text rewardAmountText_5;

	public Image rewardIconDay_1;
	public Image rewardIconDay_2;
	public Image rewardIconDay_3;
	public Image rewardIconDay_4;
	public Image rewardIconDay_5;

	/// <summary>
	/// An active level's amount uses the gold color when its currency is Gold and the RUB color for
	/// any other currency. An inactive level uses disabledTextColor for both the amount and the day
	/// number.
	/// </summary>
	public Color enabledRubTextColor;
	public Color enabledGoldTextColor;
	public Color disabledTextColor;
	public Color dayNumTextColor;

	public Sprite rewardIconEnabled;
	public Sprite rewardIconDisabled;

	private static MEMessageEveryDayRewardController instance;

	public static MEMessageEveryDayRewardController Instance
	{
		get
		{
			if (!instance)
			{
				// FindObjectsOfTypeAll also returns inactive objects, so the hidden window is
				// still found. The result stays cached until Unity's overloaded bool check reports
				// the object destroyed.
				instance = Resources.FindObjectsOfTypeAll<MEMessageEveryDayRewardController>()[0]; 
			}
			
			return instance;
		}
	}

	protected Color GetDayNumTextColor(EveryDayRewardState.RewardLvl _rewardLvl)
	{
		Color retVal = dayNumTextColor;

		if (!Singleton.Instance.gameDataManager.everyDayRewardState.IsActiveLvl(_rewardLvl))
		{
			retVal = disabledTextColor;
		}

		return retVal;
	}

	protected Sprite GetRewardIconSprite(EveryDayRewardState.RewardLvl _rewardLvl)
	{
		Sprite retVal = rewardIconEnabled;
		
		if (!Singleton.Instance.gameDataManager.everyDayRewardState.IsActiveLvl(_rewardLvl))
		{
			retVal = rewardIconDisabled;
		}
		
		return retVal;
	}

	protected Color GetRewardValueTextColor(EveryDayRewardState.RewardLvl _rewardLvl)
	{
		// The white start value is always replaced by one of the branches below.
		Color retVal = Color.white;
		
		if (Singleton.Instance.gameDataManager.everyDayRewardState.IsActiveLvl(_rewardLvl))
		{
			if (Singleton.Instance.gameDataManager.everyDayRewardState.GetRewardCurrency(_rewardLvl) == Singleton.Currency.Gold)
			{
				retVal = enabledGoldTextColor;
			}
			else
			{
				retVal = enabledRubTextColor;
			}
		}
		else
		{
			retVal = disabledTextColor;
		}
		
		return retVal;
	}

	protected void InitDayWindowControls(Text _dayNumText, Text _rewardValueText, Image _rewardIcon, EveryDayRewardState.RewardLvl _rewardLvl)
	{

		_dayNumText.color = GetDayNumTextColor(_rewardLvl);

		_rewardIcon.sprite = GetRewardIconSprite(_rewardLvl);
		
		_rewardValueText.color = GetRewardValueTextColor(_rewardLvl);

		// Tile amounts are built with the last flag set to false, while the headline amount in
		// InitView passes true.
		_rewardValueText.text = UIManager.BuildCurrencyStr(
			Singleton.Instance.gameDataManager.everyDayRewardState.GetRewardCurrency(_rewardLvl)
		    ,Singleton.Instance.gameDataManager.everyDayRewardState.GetRewardValueByLvl(_rewardLvl)
		    ,false
		    );
	}

	protected void InitView()
	{
		rewardCurrentAmountText.text = UIManager.BuildCurrencyStr(
			Singleton.Instance.gameDataManager.everyDayRewardState.GetRewardCurrency()
		    ,Singleton.Instance.gameDataManager.everyDayRewardState.GetCurrentRewardValue()
		    ,true
		    );

		// The headline amount is colored by CurrentRewardLvl, so it matches the tile of the
		// current level.
		rewardCurrentAmountText.color = GetRewardValueTextColor(Singleton.Instance.gameDataManager.everyDayRewardState.CurrentRewardLvl);


		InitDayWindowControls(
			rewardDayText_1
		    ,rewardAmountText_1
		    ,rewardIconDay_1
		    ,EveryDayRewardState.RewardLvl.Lvl_1
		    );

		InitDayWindowControls(
			rewardDayText_2
		    ,rewardAmountText_2
		    ,rewardIconDay_2
			,EveryDayRewardState.RewardLvl.Lvl_2
			);

		InitDayWindowControls(
			rewardDayText_3
		    ,rewardAmountText_3
		    ,rewardIconDay_3
			,EveryDayRewardState.RewardLvl.Lvl_3
			);

		InitDayWindowControls(
			rewardDayText_4
		    ,rewardAmountText_4
		    ,rewardIconDay_4
			,EveryDayRewardState.RewardLvl.Lvl_4
			);

		InitDayWindowControls(
			rewardDayText_5
		    ,rewardAmountText_5
		    ,rewardIconDay_5
			,EveryDayRewardState.RewardLvl.Lvl_5
			);
	}

	public override void CloseWindow ()
	{
		base.CloseWindow();
		// The base close runs first, and the reward state's PayReward is called after it on every
		// close.
		Singleton.Instance.gameDataManager.everyDayRewardState.PayReward();
	}

	public void Show()
	{
		// The view is filled before the window is shown, so it opens with the current reward
		// state.
		InitView();
		base.ShowWindow();
	}
}
