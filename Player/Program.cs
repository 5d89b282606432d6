using System;
using System.Threading;
using UnityEngine;

namespace DalledexPlayer
{
	/// <summary>
	/// `dotnet run --project Player -- --server http://127.0.0.1:PORT/API/api [--named-servers http://127.0.0.1:PORT] [--link URL]`: starts the game from its Boot
	/// scene, runs frames, and reads the player's touches from standard input between them.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			int at = Array.IndexOf(args, "--server");
			if (at >= 0 && at + 1 < args.Length) Runner.Configure(args[at + 1]);
			// The servers the dev screens pick (ServerSelect, UI_RequestTest): their hosts lead to this address (the server stand-in).
			int named = Array.IndexOf(args, "--named-servers");
			if (named >= 0 && named + 1 < args.Length) Runner.RouteNamedServers(args[named + 1]);
			// The link that opened the app (e.g. dalledex://open?code=GIFT1000): the phone keeps it in PlayerPrefs "URLScheme" for the game.
			int link = Array.IndexOf(args, "--link");
			if (link >= 0 && link + 1 < args.Length) PlayerPrefs.SetString("URLScheme", args[link + 1]);
			Runner.Boot();

			string pending = null;
			var lineRead = new AutoResetEvent(false);
			var lineTaken = new AutoResetEvent(false);
			var reader = new Thread(() =>
			{
				string line;
				while ((line = Console.ReadLine()) != null) { pending = line; lineRead.Set(); lineTaken.WaitOne(); }
				pending = "quit"; lineRead.Set();
			}) { IsBackground = true };
			reader.Start();

			while (!EngineLoop.QuitRequested)
			{
				if (lineRead.WaitOne(0))
				{
					var line = pending;
					lineTaken.Set();
					if (!Runner.Execute(line, Console.Out)) break;
				}
				EngineLoop.Step();
				Thread.Sleep((int)(EngineLoop.FrameTime * 1000));
			}
			return 0;
		}
	}
}
