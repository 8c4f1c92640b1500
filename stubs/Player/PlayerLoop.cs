// Stand-in of the Unity player's frame loop for running the game here: about 30 frames a second in real time.
using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine.Internal;

public static class PlayerLoop
{
	public const double FrameSeconds = 1.0 / 30;

	private static readonly Stopwatch clock = Stopwatch.StartNew();
	private static double lastFrame = -1;

	private static double Now { get { return clock.Elapsed.TotalSeconds; } }

	// Loads a scene with the Player's scene code (Scenes.Load), as the program does at start.
	public static void Start(string _sceneName)
	{
		Engine.SceneLoader = Scenes.Load;
		Engine.LoadScene(_sceneName);
		lastFrame = Now;
	}

	// Waits for the next frame time and runs one frame with the real time since the last one as deltaTime.
	public static void Step()
	{
		if (lastFrame < 0)
			lastFrame = Now - FrameSeconds;
		double wait = lastFrame + FrameSeconds - Now;
		if (wait > 0)
			Thread.Sleep(TimeSpan.FromSeconds(wait));
		double now = Now;
		float delta = (float)(now - lastFrame);
		lastFrame = now;
		Engine.Frame(delta);
	}

	// Runs frames for that many seconds of real time (less if the game quits).
	public static void RunFor(double _seconds)
	{
		double end = Now + _seconds;
		while (Now < end && !Engine.QuitRequested)
			Step();
	}

	// What the player does when the application ends.
	public static void Finish()
	{
		Engine.SendMessageToAll("OnApplicationQuit");
	}
}
