// Stand-in of the Unity player for running the game here: loads the first scene, runs the frames and takes typed commands.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.Internal;

public static class Program
{
	public const string FirstScene = "Preloader";

	// Commands come one per line on standard input and run between frames; the end of input quits.
	public static int Main(string[] _args)
	{
		Console.OutputEncoding = new UTF8Encoding(false);
		ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
		Thread reader = new Thread(() =>
		{
			using (StreamReader input = new StreamReader(Console.OpenStandardInput(), new UTF8Encoding(false)))
			{
				string line;
				while ((line = input.ReadLine()) != null)
					lines.Enqueue(line);
			}
			lines.Enqueue(null);
		});
		reader.IsBackground = true;
		reader.Start();

		PlayerLoop.Start(FirstScene);
		while (!Engine.QuitRequested)
		{
			string line;
			while (!Engine.QuitRequested && lines.TryDequeue(out line))
			{
				if (line == null)
					Commands.Run("quit");
				else
					Commands.Run(line);
			}
			if (!Engine.QuitRequested)
				PlayerLoop.Step();
		}
		PlayerLoop.Finish();
		return 0;
	}
}
