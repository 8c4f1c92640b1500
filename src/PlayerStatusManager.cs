/*
 * Derives the player's rank from their level and reports progress toward the next rank. Each
 * StatusType has a starting level. CalcCurrentStatus picks the last status whose start level does
 * not exceed the player's level. CurrentStatus computes this lazily on first read, and later
 * changes come only from explicit CalcCurrentStatus or Reset calls. Progress is the experience
 * gained since the current rank began, divided by the experience needed to cross that rank.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerStatusManager
{
	/// <summary>
	/// Values run consecutively from 0, which GetPreStatus, GetNextStatus and StatusIsOpen rely on
	/// through int arithmetic and comparison.
	/// </summary>
	public enum StatusType : int
	{
		[EnumDisplayTxt("Подпольный цех")]
		IllegalWorkshop = 		0,
		[EnumDisplayTxt("Кустарное производство")]
		CottageIndustry = 		1,
		[EnumDisplayTxt("Малый бизнес")]
		SmallBusiness   =   	2,
		[EnumDisplayTxt("Акула малого бизнеса")]
		SharkBusiness   =   	3,
		[EnumDisplayTxt("Средний бизнес")]
		MediumMusiness  = 	    4,
		[EnumDisplayTxt("Крупный бизнес")]
		BigBusiness     = 	    5,
		[EnumDisplayTxt("Промышленный гигант")]
		IndustrialGiant =   	6,
		[EnumDisplayTxt("Индустриальный магнат")]
		IndustrialTycoon =      7,
		[EnumDisplayTxt("1 место в Forbes")]
		FirstPlaceOfForbes       = 		8,
		[EnumDisplayTxt("Мировая корпорация")]
		WorldCorporation        =   	9,
		[EnumDisplayTxt("Теневой правитель")]
		ShadowRuler     =  		10,
		[EnumDisplayTxt("Хозяин денег")]
		MasterOfMoney   =     	11
	}

	protected bool currentStatusInited;
	protected StatusType currentStatus;
	protected List<PlayerStatusDescription> playerStatusList;
	
	private static PlayerStatusManager instance;

	public StatusType CurrentStatus
	{
	 	get 
		{ 
			// The flag is set after the first calculation returns, so that first calculation never
			// triggers the status-change animation.
			if (!currentStatusInited)
			{
				CalcCurrentStatus();
				currentStatusInited = true;
			}
			return currentStatus; 
		}
	}

	public string CurrentStatusTxt
	{
		get
		{
			return CurrentStatus.ToDescription();
		}
	}

	/// <summary>
	/// Built lazily on first access; BuildStatusList replaces it with a fresh list.
	/// </summary>
	public List<PlayerStatusDescription> PlayerStatusList
	{
		get 
		{ 

			if (playerStatusList == null)
			{
				BuildStatusList();
			}
			return playerStatusList; 
		}
	}

	public static PlayerStatusManager Instance
	{
		get
		{

			if (instance == null)
			{

				instance = new PlayerStatusManager();
			}

			return instance;
		}
	}

	/// <summary>
	/// Start levels rise with each rank. A value outside the enum logs an error and falls back to
	/// 1.
	/// </summary>
	public int GetStartLvlOfStatus(StatusType _statusType)
	{
		int result = 1;

		switch (_statusType) 
		{

			case StatusType.IllegalWorkshop:
				// Подпольный цех
				result = 0;
				break;

			case StatusType.CottageIndustry:
				// Кустарное производство
				result = 5;
				break;

			case StatusType.SmallBusiness:
				// Небольшой бизнес
				result = 8;
				break;

			case StatusType.SharkBusiness:
				// Акула малого бизнеса
				result = 10;
				break;
			
			case StatusType.MediumMusiness:
				// Средний бизнес
				result = 12;
				break;

			case StatusType.BigBusiness:
				// Большой бизнес
				result = 15;
				break;
			
			case StatusType.IndustrialGiant:
				// Промышленные гигант
				result = 20;
				break;
			
			case StatusType.IndustrialTycoon:
				// Промышленные магнат
				result = 25;
				break;

			case StatusType.FirstPlaceOfForbes:
				// 1 место в Forbes
				result = 30;
				break;

			case StatusType.WorldCorporation:
				// Миорвая корпорация
				result = 35;
				break;
			
			case StatusType.ShadowRuler:
				// Тенивой правитель
				result = 40;
				break;

			case StatusType.MasterOfMoney:
				// Хозяин денег
				result = 45;
				break;

			default :
				Debug.LogError(string.Format("Неизвестный статус {0}", _statusType));
				break;
		}
		return result;
	}

	/// <summary>
	/// Walks the statuses in ascending order and stops at the first whose start level exceeds the
	/// player's level, then steps back one. Example: at level 9, SmallBusiness (8) passes and
	/// SharkBusiness (10) exceeds it, so the result is SmallBusiness. At level 45 or above, nothing
	/// exceeds it and the loop ends on MasterOfMoney.
	/// </summary>
	public void CalcCurrentStatus()
	{
		try
		{
			StatusType lastStatus = currentStatus;

			foreach (StatusType status in Enum.GetValues(typeof(StatusType)))
			{
				currentStatus = status;
				
				if (GetStartLvlOfStatus(status) > Singleton.Instance.gameDataManager.playerState.Lvl) 
				{
					currentStatus = GetPreStatus();
					break;
				}
			}
			
			// Plays the animation only when an already-computed status actually changes.
			if (currentStatusInited && lastStatus != currentStatus)
			{
				InfoPanelController.Instance().PlayerStatusTextAnimationEnable(true);
			}
		}
		catch
		{
			Debug.LogError("Catch PlayerStatusManager.CalcCurrentStatus()");
		}
	}	
	

	/// <summary>
	/// Steps one value down from currentStatus through its int value.
	/// </summary>
	public StatusType GetPreStatus()
	{
		int curStatus = (int)currentStatus;
		return (PlayerStatusManager.StatusType)(--curStatus);
	}
	
	public StatusType GetNextStatus()
	{
		int curStatus = (int)currentStatus;
		return (PlayerStatusManager.StatusType)(++curStatus);
	}
	
	/// <summary>
	/// Sums the level-up experience from the current rank's start level through the level just
	/// before the next rank starts. Example: SmallBusiness covers levels 8 and 9. Start level 0 is
	/// raised to 1. At MasterOfMoney the next value is 12, not a member, so its start level falls
	/// back to 1, the range is empty, and the result is 0.
	/// </summary>
	public int CalcExp4NextStatus()
	{
		int result = 0;
		try
		{
			int startLvl = GetStartLvlOfStatus(this.CurrentStatus);
			int lastLvl = GetStartLvlOfStatus(GetNextStatus()) - 1;
			if (startLvl <= 0)
			{
				startLvl = 1;
			}
			for (int i = startLvl; i <= lastLvl; i++)
			{
				result += Singleton.Instance.gameDataManager.playerState.GetExp4LvlUp(i);
			}
		}
		catch
		{
			Debug.LogError(string.Format("Catch PlayerStatusManager.CalcExp4NextStatus()"));
		}
		return result;
	}
	
	/// <summary>
	/// Sums the level-up costs from the rank's start level to the level below the current one, then
	/// adds the experience already earned in the current level. Example: at level 9 in
	/// SmallBusiness, this is the cost of level 8 plus the current experience.
	/// </summary>
	public int CalcObtainedExp4NextStatus()
	{
		int result = 0;
		try
		{
			int startLvl = GetStartLvlOfStatus(this.CurrentStatus);
			int lastLvl = Singleton.Instance.gameDataManager.playerState.Lvl - 1;
			if (startLvl <= 0)
			{
				startLvl = 1;
			}
			for (int i = startLvl; i <= lastLvl; i++)
			{
				result += Singleton.Instance.gameDataManager.playerState.GetExp4LvlUp(i);
			}
			result += Singleton.Instance.gameDataManager.playerState.Experience;
		}
		catch
		{
			Debug.LogError(string.Format("Catch PlayerStatusManager.CalcObtainedExp4NextStatus()"));
		}
		return result;
	}

	/// <summary>
	/// Uses the enum order, so every rank at or below the current one counts as open.
	/// </summary>
	public bool StatusIsOpen(StatusType _status)
	{
		return _status <= this.CurrentStatus;
	}

	public void BuildStatusList()
	{
		playerStatusList = new List<PlayerStatusDescription>();

		try
		{
			foreach (StatusType playerStatus in Enum.GetValues(typeof(StatusType)))
			{
				playerStatusList.Add(new PlayerStatusDescription(playerStatus));
			}
		}
		catch
		{
			Debug.LogError("Catch PlayerStatusManager.BuildStatusList()");
		}
	}
	
	/// <summary>
	/// The float denominator makes the division floating point. A span of zero, as at the top rank,
	/// returns 0 instead of dividing.
	/// </summary>
	public float GetProgressFillAmount()
	{
		float maxExpNextStatus = CalcExp4NextStatus();
		return  (maxExpNextStatus != 0) ? CalcObtainedExp4NextStatus() / maxExpNextStatus : 0;
	}

	/// <summary>
	/// Recomputing here can trigger the status-change animation, since the status was already
	/// initialised.
	/// </summary>
	public void Reset()
	{
		CalcCurrentStatus();
		BuildStatusList();
	}
}
