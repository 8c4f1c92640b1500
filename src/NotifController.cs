/*
 * MonoBehaviour that schedules the game's reminder notifications through AndroidLocalNotification.
 * AddAllNotifs queues a return-to-game reminder, one notification for each started research, one
 * for each unfinished workshop, and one for the next salary payment. It then blocks further
 * batches until ClearNotifList cancels everything and re-arms the flag. Start also re-arms it.
 */
using UnityEngine;
using System;

public class NotifController : MonoBehaviour
{
	public const int DELAY_SECONDS_NEED_RETURN_NOTIF = 3 * 60 * 60; //3 hours
	public const string PREFS_KEY = "NotifManagerInited";
	
	/// <summary>
	/// Ensures AddAllNotifs schedules only one batch between clears.
	/// </summary>
	protected bool needSendNotif = true;

	private static NotifController instance;

	/// <summary>
	/// On first use, takes the first NotifController among all loaded objects and caches it.
	/// </summary>
	public static NotifController Instance {
		get {

			if (!instance)
			{
				instance = Resources.FindObjectsOfTypeAll<NotifController>()[0];
			}
			return instance;
		}
	}
	
	
	
	/// <summary>
	/// The only hint sent as repeating, so it fires three hours later and then daily, with no
	/// sound.
	/// </summary>
	public void AddHintReturnToGame()
	{
		CreateHint(DELAY_SECONDS_NEED_RETURN_NOTIF, "Нужно проверить производство. Его нельзя на долго оставлять без присмотра!", false, true);
	}

	public void AddHintResearches()
	{

		if (Singleton.Instance.gameDataManager != null)
		{
			
			foreach (ResearchState researchState in Singleton.Instance.gameDataManager.researchList.FindAll(x => x.CurrentStatus == ResearchState.Status.Started)) 
			{
				string message = string.Format("Исследование \"{0}\" выполнено!", 
				                                        researchState.ResearchDescription.tileTxt);

				// Started research notifies when it finishes, after its remaining time.
				double seconds = researchState.TimeLeftInt();
				if (researchState.ResearchDescription.isTmp)
				{
					message = string.Format("Действие премии \"{0}\" завершилось.", 
					                        researchState.ResearchDescription.tileTxt);
					// Temporary bonuses use ProcessedTime as the delay instead of the remaining
					// time.
					seconds = researchState.ProcessedTime;
				}

				CreateHint(seconds, message, true, false);
			}
		}
	}

	public void AddHintWorkshopCreated()
	{
		
		if (Singleton.Instance.gameDataManager != null)
		{
			
			foreach (WorkshopState workshopState in Singleton.Instance.gameDataManager.workshopList.FindAll(x => x.isConstructed == false)) 
			{
				string message = string.Format("{0} построен.", 
				                               workshopState.WorkshopName);				
				CreateHint(workshopState.TimeLeftInt(), message, true, false);
			}
		}
	}

	/// <summary>
	/// Negative when the next pay time has already passed.
	/// </summary>
	public double CalcPaySalaryTime()
	{
		DateTime payDateTime = HRManager.GetNextPaySalaryDateTime4Notification();

		return (payDateTime - DateTime.Now).TotalSeconds;
	}

	public void AddPaySalaryNotification()
	{
		double seconds = CalcPaySalaryTime();
		// A pay time that is now or in the past produces no notification.
		if (seconds > 0) 
		{
			CreateHint(seconds, "Сотрудникам необходимо выплатить зарплату.", true, false);
		}
	}

	public void AddAllNotifs()
	{
		if (needSendNotif) 
		{
			this.AddHintReturnToGame ();
			this.AddHintResearches ();
			this.AddHintWorkshopCreated ();
			this.AddPaySalaryNotification ();
			needSendNotif = false;
		}
	}
	
	
	/// <summary>
	/// The long cast drops fractional seconds, so 90.9 seconds becomes 90.
	/// </summary>
	public void CreateHint(double _seconds, string _message, bool _playSound = false, bool _repeat = true)
	{
		AndroidLocalNotification.SendNotification((long)_seconds, "Промышленник", _message, _playSound, _repeat);
	}
	

	public void ClearNotifList()
	{	
		AndroidLocalNotification.CancelAllNotifications();
		needSendNotif = true;
	}
	

	public void ResetAppBadgeIcon()
	{
	}

	void Start()
	{
		needSendNotif = true;
	}
}
