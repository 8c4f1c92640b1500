/*
 * Stores two on/off sound settings in PlayerPrefs as 1 or 0 and exposes them as bool properties.
 * Changing the background-track setting immediately reapplies it on the SoundManager.
 */
using UnityEngine;

public class SettingManager
{
	
	public const string PLAYER_PREF_BACKTRACK = "PLAYER_PREF_BACKTRACK";
	public const string PLAYER_PREF_OTHERSOUNDS = "PLAYER_PREF_OTHERSOUNDS";
	
	private static SettingManager instance;
	
	public SettingManager ()
	{
	}
	
	public static SettingManager Instance
	{
		
		get
		{
			
			if (instance == null)
			{
				
				instance = new SettingManager();
			}
			
			return instance;
		}
	}
	
	/// <summary>
	/// A missing key defaults to true and writes 1, so later reads find it. Any non-zero stored
	/// value reads as true.
	/// </summary>
	protected bool BoolPrefValue(string _prefName)
	{
		bool result = true;
		if (PlayerPrefs.HasKey(_prefName))
		{
			result = (PlayerPrefs.GetInt(_prefName) != 0);
		}
		else
		{
			PlayerPrefs.SetInt(_prefName, 1);
		}
		
		return result;
	}
	
	/// <summary>
	/// Writes the value and returns it unchanged.
	/// </summary>
	protected bool BoolPrefValue(string _prefName, bool _value)
	{
		bool result = _value;
		PlayerPrefs.SetInt(_prefName, _value ? 1 : 0);
		
		return result;
	}
	
	public bool PlayBacktrack
	{
		get
		{
			return BoolPrefValue(PLAYER_PREF_BACKTRACK);
		}
		
		// The pref is written first because InitBacktrackSound reads PlayBacktrack back.
		set
		{
			BoolPrefValue(PLAYER_PREF_BACKTRACK, value);
			SoundManager.Instance().InitBacktrackSound();
		}
	}
	
	
	public bool PlayOtherSounds
	{
		get
		{
			return BoolPrefValue(PLAYER_PREF_OTHERSOUNDS);
		}
		
		set
		{
			BoolPrefValue(PLAYER_PREF_OTHERSOUNDS, value);
		}
	}
	
}
