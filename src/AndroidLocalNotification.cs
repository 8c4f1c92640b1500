/*
 * Schedules and cancels Android local notifications by calling static methods of a Java plugin
 * class through AndroidJavaClass. Notification ids come from a counter kept in PlayerPrefs: each
 * send takes the next id, and CancelAllNotifications walks from FIRST_ID up to the last issued id,
 * cancels each one, then resets the counter. Delays and repeat intervals arrive in seconds and are
 * multiplied by 1000 before crossing to Java. The background color is packed into one RGB int.
 */
using UnityEngine;

internal class AndroidLocalNotification
{

	/// <summary>
	/// A new handle to this Java class is created for each call, and its static methods are called
	/// by name.
	/// </summary>
	private static string fullClassName = "net.agasper.unitynotification.UnityNotificationManager";
	/// <summary>
	/// Passed to the plugin as the last argument of both scheduling calls.
	/// </summary>
	private static string mainActivityClassName = "com.unity3d.player.UnityPlayerNativeActivity";

	/// <summary>
	/// Sent to the plugin as its int value; only the non-repeating SendNotification forwards it.
	/// </summary>
	public enum NotificationExecuteMode : int
	{

		Inexact = 0,
		Exact = 1,
		ExactAndAllowWhileIdle = 2
	}
	public const string ID_PREF_NAME = "ID_NOTIF_ANDROID_COUNTER";
	public const int FIRST_ID = 1;

	public AndroidLocalNotification()
	{

	}

	/// <summary>
	/// Returns FIRST_ID when no counter is stored, otherwise the stored value plus one, and stores
	/// the returned value so the next call continues from it. Example: stored 3 returns and stores
	/// 4; after ClearIdCash has stored 0, the next call returns 1.
	/// </summary>
	protected static int GetNextId()
	{
		int currentId = FIRST_ID;

		if (PlayerPrefs.HasKey(ID_PREF_NAME))
		{
			currentId = PlayerPrefs.GetInt(ID_PREF_NAME);
			currentId ++;
		}
		PlayerPrefs.SetInt(ID_PREF_NAME, currentId);
		
		
		return currentId;
	}

	/// <summary>
	/// Stores 0 rather than deleting the key, so the next GetNextId takes the stored branch and
	/// returns 0 + 1 = FIRST_ID.
	/// </summary>
	protected static void ClearIdCash()
	{
		if (PlayerPrefs.HasKey(ID_PREF_NAME))
		{
			PlayerPrefs.SetInt(ID_PREF_NAME, 0);
		}
	}


	/// <summary>
	/// Takes a fresh id and a fixed background color, and uses _sound for both sound and vibration,
	/// with lights on. A repeating notification repeats every 86400 seconds, which is one day. Any
	/// exception, including one from the plugin call, is caught and only logged.
	/// </summary>
	public static void SendNotification(long _delay, string _title, string _message, bool _sound, bool _repeat)
	{
		try
		{
			var bgColor = new Color32(32, 186, 213, 255);
			int id = GetNextId();
			if (_repeat)
			{
				
				AndroidLocalNotification.SendRepeatingNotification(id, _delay, 86400L, _title, _message, bgColor, _sound, _sound, true, "");
			}
			else
			{
				AndroidLocalNotification.SendNotification(id, _delay, _title, _message, bgColor, _sound, _sound, true, "");
			}
		}
		catch
		{
			Debug.LogError("Ошибка отправки уведомлений андроид");
		}

	}
	/// <summary>
	/// Schedules one notification after _delay seconds; the message string is sent twice, filling
	/// two consecutive plugin arguments.
	/// </summary>
	public static void SendNotification(int _id, long _delay, string _title, string _message, Color32 _bgColor, bool _sound = true, bool _vibrate = true, bool _lights = true, string _bigIcon = "", NotificationExecuteMode _executeMode = NotificationExecuteMode.Inexact)
	{
		using var androidNotifPluginObj = new AndroidJavaClass(fullClassName);

		if (androidNotifPluginObj != null)
		{

			// The color is packed as r*65536 + g*256 + b; for the default (32, 186, 213) this
			// gives 2097152 + 47616 + 213 = 2144981.
			androidNotifPluginObj.CallStatic("SetNotification",
			                                 _id,
			                                 //delay seconds
			                                 _delay * 1000L,
			                                 _title,
			                                 _message,
			                                 _message,
			                                 _sound ? 1 : 0,
			                                 _vibrate ? 1 : 0,
			                                 _lights ? 1 : 0,
			                                 _bigIcon,
			                                 "notify_icon_small",
			                                 //bg color in int rgb
			                                 _bgColor.r * 65536 + _bgColor.g * 256 + _bgColor.b,
			                                 (int)_executeMode,
			                                 mainActivityClassName
			                                 );



		}
	}

	/// <summary>
	/// Same argument layout as SendNotification, but _timeout (the repeat interval in seconds,
	/// converted to ms) follows the messages and no execute mode is sent.
	/// </summary>
	public static void SendRepeatingNotification(int _id, long _delay, long _timeout, string _title, string _message, Color32 _bgColor, bool _sound = true, bool _vibrate = true, bool _lights = true, string _bigIcon = "")
	{
		using var androidNotifPluginObj = new AndroidJavaClass(fullClassName);

		if (androidNotifPluginObj != null)
		{
			
			androidNotifPluginObj.CallStatic("SetRepeatingNotification",
			                                 _id,
			                                 // delay in seconds
			                                 _delay * 1000L,
			                                 _title,
			                                 _message,
			                                 _message,
			                                 // timeout in seconds
			                                 _timeout * 1000L,
			                                 _sound ? 1 : 0,
			                                 _vibrate ? 1 : 0,
			                                 _lights ? 1 : 0,
			                                 _bigIcon,
			                                 "notify_icon_small",
			                                 //bg color in int rgb
			                                 _bgColor.r * 65536 + _bgColor.g * 256 + _bgColor.b,

			                                 mainActivityClassName
			                                 );

		}
	}

	/// <summary>
	/// Cancels by the id that was given when the notification was scheduled.
	/// </summary>
	public static void CancelNotification(int _id)
	{
		using var androidNotifPluginObj = new AndroidJavaClass(fullClassName);

		if (androidNotifPluginObj != null)
		{
			
			androidNotifPluginObj.CallStatic("CancelNotification",
			                                 _id
			                                 );
			
		}
	}



	/// <summary>
	/// GetNextId increments and stores the counter, so subtracting one gives the last id actually
	/// issued. Example: ids 1 to 5 issued leaves 5 stored; GetNextId returns 6, so ids 1 to 5 are
	/// cancelled. With no key stored, id becomes 0 and the loop is skipped. An exception stops the
	/// loop and also skips ClearIdCash.
	/// </summary>
	public static void CancelAllNotifications()
	{
		try
		{
			int id = GetNextId();
			id --;
			for(int i = FIRST_ID; i <= id; i ++)
			{
				CancelNotification(i);
			}
			ClearIdCash();
		}
		catch
		{
			Debug.LogError("Ошибка очистки уведомлений андроид");
		}

	}

}
