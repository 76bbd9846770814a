// The host's part of the player, which Unity does: it loads the first scene and runs frames until Application.Quit() or --frames N.
using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

public static class Program
{
	const string Usage = "usage: player [--mode <RenderPlayerMode>] [--frames N] [--server http://127.0.0.1:PORT] [--data <folder>] [host JSON with \"bundleUrl\"]";

	public static int Main(string[] args)
	{
		RenderPlayerMode mode = RenderPlayerMode.GalvoDex_Android;
		int frames = int.MaxValue;
		string server = null;
		try
		{
			for (int i = 0; i < args.Length; i++)
			{
				switch (args[i])
				{
					case "--mode": mode = Enum.Parse<RenderPlayerMode>(args[++i]); break;
					case "--frames": frames = int.Parse(args[++i]); break;
					case "--server": server = args[++i]; break;
					case "--data": Application.dataFolder = args[++i]; break;
					// A host's JSON that opens a project; RenderPlayerExternalCommunication reads it from the command line.
					default: if (args[i].IndexOf("\"bundleUrl\"") < 0) throw new ArgumentException(args[i]); break;
				}
			}
		}
		catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
		{
			Console.Error.WriteLine(Usage);
			return 2;
		}

		FirstScene.Build(mode, server);

		// A frame lasts Time.frameLength of real time, so that downloads and waits keep their pace.
		var clock = Stopwatch.StartNew();
		for (int n = 0; n < frames && !Application.isQuitRequested; n++)
		{
			EngineLoop.Step();
			int ahead = (int)((n + 1) * Time.frameLength * 1000 - clock.ElapsedMilliseconds);
			if (ahead > 0) Thread.Sleep(ahead);
		}
		EngineLoop.SendApplicationMessage("OnApplicationQuit");
		return 0;
	}
}
