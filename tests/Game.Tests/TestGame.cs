using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Internal;
using Xunit;

// The game is a process-wide singleton: test classes never run in parallel.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the main scene through the Player's own scene code on a data folder of the test's, runs
/// frames and reads what the screen shows.
/// </summary>
public static class TestGame
{
	public const float FrameSeconds = 1f / 30;

	/// <summary>
	/// A fresh process as far as the game can tell: no objects, no static instances, a data folder
	/// of its own (a new one unless given), then the main scene loaded and started.
	/// </summary>
	public static string Start(string _dataDir = null)
	{
		string dataDir = _dataDir ?? NewDataDir();
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
		Engine.Reset();
		Engine.QuitRequested = false;
		ResetStatics();
		Engine.SceneLoader = Scenes.Load;
		Engine.LoadScene(Scenes.Main);
		Frames(3);
		return dataDir;
	}

	public static string NewDataDir()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	// Static instances of the game's plain classes live as long as the process does.
	static void ResetStatics()
	{
		foreach (Type type in typeof(Singleton).Assembly.GetTypes())
		{
			FieldInfo field = type.GetField("instance", BindingFlags.Static | BindingFlags.NonPublic);
			if (field != null && !type.IsGenericTypeDefinition)
				field.SetValue(null, null);
		}
		typeof(WindowMachineStateController).GetField("isActive", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
		Singleton.IsFirstRunGame = true;
		GameManager.canSave = true;
	}

	public static void Frames(int _count)
	{
		for (int i = 0; i < _count; i++)
			Engine.Frame(FrameSeconds);
	}

	/// <summary>Runs frames of the real clock, as the Player's loop does.</summary>
	public static void Wait(double _seconds)
	{
		PlayerLoop.RunFor(_seconds);
	}

	/// <summary>A typed command of the Player, then a few frames.</summary>
	public static void Run(string _command)
	{
		Commands.Run(_command);
		Frames(2);
	}

	public static string Screen()
	{
		return string.Join("\n", Commands.Screen());
	}

	public static GameDataManager Data
	{
		get { return Singleton.Instance.gameDataManager; }
	}

	public static T Find<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault();
	}

	/// <summary>The shop's first machine (CT16k20) bought with roubles and placed with OK where it appears.</summary>
	public static MachineState PlaceMachine()
	{
		Run("click ShopButton");
		Run("click buyRUBButton");
		Run("click OkCancelDialog/okButton");
		return Singleton.Instance.workshopState.machinesInsideList.Last();
	}

	/// <summary>The experience of each level in turn, as the game's rewards add it, up to the level.</summary>
	public static void ReachLevel(int _lvl)
	{
		PlayerState player = Data.playerState;
		while (player.Lvl < _lvl)
			player.AddExp(player.GetExp4LvlUp() - player.Experience);
	}

	/// <summary>The main engineer's messages closed one after the other (the tutorial queues several).</summary>
	public static void CloseMessages()
	{
		for (int i = 0; i < 10 && MainEngineerMessageWindowController.Instance.gameObject.activeSelf; i++)
			Run("click MainEngineerMessageWindow/CloseBottomButton");
	}

	/// <summary>What the game prints (plugin calls, opened pages, analytics) while the action runs.</summary>
	public static string Printed(Action _action)
	{
		TextWriter console = Console.Out;
		StringWriter printed = new StringWriter();
		Console.SetOut(printed);
		try
		{
			_action();
		}
		finally
		{
			Console.SetOut(console);
		}
		return printed.ToString();
	}

	/// <summary>No exception was thrown by the game since the scene started.</summary>
	public static void AssertNoExceptions()
	{
		Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions.Select(x => x.ToString())));
	}
}
