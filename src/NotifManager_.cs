/*
 * Counterpart of NotifController with no delivery path: CreateHint and RegistrateNotifications
 * have empty bodies, so its methods only toggle needNotif and write a PlayerPrefs key.
 */
using UnityEngine;

public class NotifManager_
{
	public const int DELAY_MINUTES = 1;
	public const string PREFS_KEY = "NotifManagerInited";
	
	protected bool needNotif = true;
	
	public static void CreateHint( double _minutes, string _message ) 
	{
	 
	}

	public void ClearNotifList()
	{	
		needNotif = true;
	}
	
	
	public static void AddHintReturnToGame ()
	{
		CreateHint(DELAY_MINUTES, "Нужно проверить производство. Его нельзя на долго оставлять без присмотра!");
	}
	
	public void AddAllNotifs()
	{
		if (needNotif) {
			AddHintReturnToGame ();
			needNotif = false;
		}
	}

	public static void RegistrateNotifications()
	{
	}
	
	/// <summary>
	/// Runs registration only while PREFS_KEY is absent, then marks it with 1. The key string is
	/// the same one NotifController.PREFS_KEY defines.
	/// </summary>
	public static void RequestAccessNotif()
	{
		if (!PlayerPrefs.HasKey(PREFS_KEY)) 
		{
			
			RegistrateNotifications();
			
			PlayerPrefs.SetInt(PREFS_KEY, 1);
		}
	}
}
