/*
 * Tracks a daily login streak and the reward it earns. CheckRewardTime compares the stored visit
 * date with today, advances or resets the streak level, and adds that level's amount to a pending
 * rubles or gold total. Activate runs it and shows the reward message when a new day was counted.
 * PayReward later moves the pending totals into the player's balance and zeroes them. Amounts
 * scale with the player level read from the shared game data.
 */
using System;
using UnityEngine;

[System.Serializable]
public class EveryDayRewardState
{
	
	public enum RewardLvl
	{
		None = 0,
		FirstVisit = 1,
		Lvl_1 = 2,
		Lvl_2 = 3,
		Lvl_3 = 4,
		Lvl_4 = 5,
		Lvl_5 = 6,
	}
	
	public const int REWARD_VALUE_1 = 500;
	public const int REWARD_VALUE_2 = 1000;
	public const int REWARD_VALUE_3 = 3000;
	public const int REWARD_VALUE_4 = 5000;
	public const int REWARD_VALUE_5 = 3;
	
	public const int LVL_INC_FACTOR = 10; // Чем выше лвл игрока - тем больше будет бонус за вход
	
	protected DateTime lastVisitDate;
	protected RewardLvl rewardLvl;
	
	protected int currentRubReward;
	protected int currentGoldReward;
	
	public DateTime LastVisitDate
	{
		get { return lastVisitDate; }
	}
	
	public RewardLvl CurrentRewardLvl
	{
		get { return rewardLvl; }
	}
	
	/// <summary>
	/// Adds one for every full ten player levels: level 9 gives 1, level 25 gives 1 + 25/10 = 3.
	/// </summary>
	public  int GetRewardPlayerLvlFactor()
	{
		int plLvl = Singleton.Instance.gameDataManager.playerState.Lvl;
		int res = 1;
		
		if (plLvl >= LVL_INC_FACTOR)
		{
			res = res + (plLvl / LVL_INC_FACTOR);
		}
		return res;
	}
	
	/// <summary>
	/// None and FirstVisit fall through with 0. At player level 25, Lvl_2 gives 1000 × 3 = 3000
	/// rubles and Lvl_5 gives 3 × 3 = 9 gold.
	/// </summary>
	public int GetRewardValueByLvl(RewardLvl _lvl)
	{
		int result = 0;
		switch (_lvl)
		{
		case RewardLvl.Lvl_1:
			result = REWARD_VALUE_1;
			break;
		case RewardLvl.Lvl_2:
			result = REWARD_VALUE_2;
			break;
		case RewardLvl.Lvl_3:
			result = REWARD_VALUE_3;
			break;
		case RewardLvl.Lvl_4:
			result = REWARD_VALUE_4;
			break;
		case RewardLvl.Lvl_5:
			result = REWARD_VALUE_5;
			break;
		}
		result *= GetRewardPlayerLvlFactor();
		return result;
	}
	
	public int GetCurrentRewardValue()
	{
		int result = GetRewardValueByLvl(rewardLvl);
		return result;
	}
	
	public Singleton.Currency GetRewardCurrency()
	{
		return GetRewardCurrency(rewardLvl);
	}
	
	public Singleton.Currency GetRewardCurrency(RewardLvl _rewardLvl)
	{
		Singleton.Currency result = Singleton.Currency.RUB;
		if (_rewardLvl == RewardLvl.Lvl_5)
		{
			result = Singleton.Currency.Gold;
		}
		return result;
	}
	
	/// <summary>
	/// After Lvl_5 the streak wraps to Lvl_1, and None also yields Lvl_1.
	/// </summary>
	public RewardLvl GetNextRewardLvl()
	{
		RewardLvl result = RewardLvl.Lvl_1;
		switch (rewardLvl)
		{
		case RewardLvl.FirstVisit:
			result = RewardLvl.Lvl_1;
			break;
		case RewardLvl.Lvl_1:
			result = RewardLvl.Lvl_2;
			break;
		case RewardLvl.Lvl_2:
			result = RewardLvl.Lvl_3;
			break;
		case RewardLvl.Lvl_3:
			result = RewardLvl.Lvl_4;
			break;
		case RewardLvl.Lvl_4:
			result = RewardLvl.Lvl_5;
			break;
		case RewardLvl.Lvl_5:
			result = RewardLvl.Lvl_1;
			break;
			
		}
		return result;
	}
	
	/// <summary>
	/// The first call only records FirstVisit, pays nothing and returns false. Later calls act once
	/// per calendar day: a gap of exactly one day advances the level, and any other gap, including
	/// a clock set back, restarts at Lvl_1.
	/// </summary>
	public bool CheckRewardTime()
	{
		bool result = false;
		if (rewardLvl == RewardLvl.None)
		{
			rewardLvl = RewardLvl.FirstVisit;
			lastVisitDate = DateTime.Now;
		}
		else if (lastVisitDate.Date != DateTime.Now.Date)
		{
			// Both dates are truncated to midnight, so visits at 23:50 and at 00:10 the next
			// morning count as exactly one day apart.
			TimeSpan ts = DateTime.Now.Date - lastVisitDate.Date;
			
			if (ts.TotalDays == 1)
			{
				rewardLvl = GetNextRewardLvl();
			}
			else
			{
				rewardLvl = RewardLvl.Lvl_1;
			}
			
			AddRewardValue();
			
			result = true;
			lastVisitDate = DateTime.Now;
		}
		return result;
	}
	
	protected void AddRewardValue()
	{
		if (GetRewardCurrency() == Singleton.Currency.Gold)
		{
			currentGoldReward += GetCurrentRewardValue();
		}
		else
		{
			currentRubReward += GetCurrentRewardValue();
		}
	}
	
	public void Activate()
	{
		if (CheckRewardTime())
		{
			MEMessageEveryDayRewardController.Instance.Show();
			DonateWindowController.ResetRewardedAdvertDayCounter();
		}
	}
	
	public static void ActivateIfLoaded()
	{
		if (Singleton.Instance.gameDataManager != null && 
			Singleton.Instance.gameDataManager.everyDayRewardState != null)
		{
			// Вручаем награду только если к настройкам уже можно обращатсья - значит все данные загружены
			Singleton.Instance.gameDataManager.everyDayRewardState.Activate();
		}
	}
	
	/// <summary>
	/// Pending totals add up over several counted days until this runs. Both are zeroed after
	/// committing.
	/// </summary>
	public void PayReward()
	{
		if (currentGoldReward > 0)
		{
			Singleton.Instance.gameDataManager.playerState.CommitBuyTrans(Singleton.Currency.Gold,
				currentGoldReward, 0);
		}
		
		if (currentRubReward > 0)
		{
			Singleton.Instance.gameDataManager.playerState.CommitBuyTrans(Singleton.Currency.RUB,
				currentRubReward, 0);
		}
		currentGoldReward = 0;
		currentRubReward = 0;
	}
	
	/// <summary>
	/// Relies on the enum's declared order, so every level up to and including the current one is
	/// active.
	/// </summary>
	public bool IsActiveLvl(RewardLvl _lvl)
	{
		return _lvl <= CurrentRewardLvl;
	}
}
