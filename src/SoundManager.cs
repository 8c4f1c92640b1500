/*
 * Plays machine and interface sound effects on one shared AudioSource and controls a background
 * track on a second. Effects honour SettingManager.PlayOtherSounds. The backtrack plays only when
 * its setting is on and the startup delay has passed. On a first run, Update holds the backtrack
 * off for BACKTRACK_DELAY seconds. Because every effect shares audioSourceMachinesSound, starting
 * one replaces any clip already playing.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

	public const float MACHINE_SOUND_VOLUME = 0.2f;
	public const float SETMACHINE_SOUND_VOLUME = 0.7f;
	public const float CLEAR_BOX_SOUND_VOLUME = 1f;
	public const float CHOICE_MACHINE_4_ORDER_VOLUME = 0.5f;
	public const float BACKTRACK_DELAY = 1.0f;

	/// <summary>
	/// Shared by all effects; StopMachineWorkSound mutes it and PlayMachineSound unmutes it.
	/// </summary>
	public AudioSource audioSourceMachinesSound;
	public AudioSource audioSourceBackTrack;
	public AudioClip audioClipSetMachine;
	public AudioClip audioClipTurning;
	public AudioClip audioClipMilling;
	public AudioClip audioClipTurningCNC;
	public AudioClip audioClipFlatGrinding;
	public AudioClip audioClipDrilling;
	public AudioClip audioClipRoundGrinding;
	public AudioClip audioClipVerticalMachiningCenter;
	public AudioClip audioClipLatheBoringMachiningCenter;
	public AudioClip audioClipHorizontalBoringMachine;
	public AudioClip audioClipSheetPress;
	public AudioClip audioClipClearMachineBox;
	public AudioClip audioClipRepairMachine;
	public AudioClip audioClipChoiseMachine2Order;
	public AudioClip audioClipLaserCutingMachine;
	public AudioClip audioClipCrankPressMachine;
	public AudioClip audioClipBandSawMachine;

	/// <summary>
	/// While false, the backtrack is held off and Update counts elapsed time.
	/// </summary>
	protected bool enableBackTrach = true;
	protected float backTrackDelayCounter;

	private static SoundManager instance;

	/// <summary>
	/// On first call, looks up the first SoundManager among all loaded objects and caches it.
	/// </summary>
	public static SoundManager Instance()
	{
		if (!instance)
		{
			instance = Resources.FindObjectsOfTypeAll<SoundManager>()[0];
			
			if (!instance) {
				Debug.LogError ("SoundManager не найден");
			}
		}
		return instance;
	}
	
	public void InitBacktrackSound ()
	{
		// The AudioSource is enabled only when the setting is on and the startup hold has ended;
		// toggling it on reapplies the current setting.
		this.audioSourceBackTrack.enabled = SettingManager.Instance.PlayBacktrack && enableBackTrach;
	}
	
	protected void Start()
	{
		// On a first run the backtrack waits for Update's delay; otherwise it follows the setting
		// right away.
		enableBackTrach = !Singleton.IsFirstRunGame;
		InitBacktrackSound ();
	}
	
	protected void Update ()
	{
		if (!enableBackTrach)
		{
			// Frame times add up until they reach one second; after that the flag stays true, so
			// counting stops.
			backTrackDelayCounter += Time.deltaTime;
			if (backTrackDelayCounter >= BACKTRACK_DELAY)
			{
				enableBackTrach = true;
				InitBacktrackSound ();
			}
		}
	}

	/// <summary>
	/// FiveAxialMachiningCenter reuses the milling clip. Kinds without a case return null, which
	/// PlayMachineStateSound treats as nothing to play.
	/// </summary>
	protected AudioClip GetMachineWorkSound(MachineDescription.KindOfMachine _kindOfMachine)
	{
		AudioClip audioClip = null;
		switch (_kindOfMachine) 
		{
			case MachineDescription.KindOfMachine.Turning:
				audioClip = audioClipTurning;
				break;

			case MachineDescription.KindOfMachine.Milling:
				audioClip = audioClipMilling;
				break;

			case MachineDescription.KindOfMachine.TurningCNC:
				audioClip = audioClipTurningCNC;
				break;

			case MachineDescription.KindOfMachine.FlatGrinding:
				audioClip = audioClipFlatGrinding;
				break;

			case MachineDescription.KindOfMachine.Drilling:
				audioClip = audioClipDrilling;
				break;

			case MachineDescription.KindOfMachine.RoundGrinding:
				audioClip = audioClipRoundGrinding;
				break;

			case MachineDescription.KindOfMachine.VerticalMachiningCenter:
				audioClip = audioClipVerticalMachiningCenter;
				break;

			case MachineDescription.KindOfMachine.LatheBoringMachiningCenter:
				audioClip = audioClipLatheBoringMachiningCenter;
				break;

			case MachineDescription.KindOfMachine.HorizontalBoringMachine:
				audioClip = audioClipHorizontalBoringMachine;
				break;

			case MachineDescription.KindOfMachine.FiveAxialMachiningCenter:
				audioClip = audioClipMilling;
				break;

			case MachineDescription.KindOfMachine.SheetPress:
				audioClip = audioClipSheetPress;
				break;

			case MachineDescription.KindOfMachine.LaserCuttingMachine:
				audioClip = audioClipLaserCutingMachine;
				break;
			
			case MachineDescription.KindOfMachine.CrankPress:
				audioClip = audioClipCrankPressMachine;
				break;

			case MachineDescription.KindOfMachine.BandSawMachine:
				audioClip = audioClipBandSawMachine;
				break;
		}
		return audioClip;
	}

	/// <summary>
	/// Unmuting is needed because StopMachineWorkSound mutes the source rather than stopping it.
	/// </summary>
	protected void PlayMachineSound(AudioClip _audioClip, float _volume = MACHINE_SOUND_VOLUME)
	{
		audioSourceMachinesSound.volume = _volume;
		audioSourceMachinesSound.clip = _audioClip;
		audioSourceMachinesSound.mute = false;
		audioSourceMachinesSound.Play();
	}

	/// <summary>
	/// A repair plays the repair clip whatever the machine kind.
	/// </summary>
	public void PlayMachineStateSound(MachineDescription.KindOfMachine _kindOfMachine, bool _isRepaired = false)
	{
		AudioClip machineWorkSound;
		if (_isRepaired)
		{
			machineWorkSound = audioClipRepairMachine;
		}
		else 
		{
			machineWorkSound = GetMachineWorkSound(_kindOfMachine);
		}
		PlayMachineStateSound(machineWorkSound);
	}

	public void PlayMachineStateSound(AudioClip _machineWorkSound)
	{
		// The Unity object test skips a null clip as well as a disabled sounds setting.
		if (SettingManager.Instance.PlayOtherSounds && _machineWorkSound)
		{
			PlayMachineSound(_machineWorkSound, MACHINE_SOUND_VOLUME);
		}

	}

	public void StopMachineWorkSound()
	{
		// Muting silences the source but leaves the clip playing until the next PlayMachineSound
		// replaces it.
		audioSourceMachinesSound.mute = true;
	}

	/// <summary>
	/// Fixed-clip effects each use their own volume constant instead of MACHINE_SOUND_VOLUME.
	/// </summary>
	public void PlayMachineSetPos()
	{
		if (SettingManager.Instance.PlayOtherSounds)
		{
			PlayMachineSound(audioClipSetMachine, SETMACHINE_SOUND_VOLUME);
		}
	}

	public void PlayClearBox()
	{
		if (SettingManager.Instance.PlayOtherSounds)
		{
			PlayMachineSound(audioClipClearMachineBox, CLEAR_BOX_SOUND_VOLUME);
		}
	}

	public void PlayChoiseMachine2Order()
	{
		if (SettingManager.Instance.PlayOtherSounds)
		{
			PlayMachineSound(audioClipChoiseMachine2Order, CHOICE_MACHINE_4_ORDER_VOLUME);
		}
	}
}
