using System;
using System.IO;
using System.Linq;
using DalledexPlayer;
using DalledexServer;
using Microsoft.AspNetCore.Builder;
using UnityEngine;

namespace Dalledex.Tests
{
	/// <summary>
	/// One play session as the Player runs it: a fresh engine and data folder, the server stand-in on 127.0.0.1,
	/// the Player's scene table, and the player's touches.
	/// </summary>
	public sealed class Game : IDisposable
	{
		public readonly WebApplication Server;
		public readonly ServerState State;
		readonly string _data = Path.Combine(Path.GetTempPath(), "dalledex-test-" + Guid.NewGuid().ToString("N"));

		public Game()
		{
			Environment.SetEnvironmentVariable("DALLEDEX_DATA_PATH", _data);
			// The radio's folder is the test's own: no Player of this machine comes in range, only the test's partner.
			Environment.SetEnvironmentVariable("DALLEDEX_BLUETOOTH_PATH", Path.Combine(_data, "bluetooth"));
			EngineLoop.Reset();
			Server = ServerHost.Start();
			State = ServerHost.State(Server);
			Runner.Configure(ServerHost.BaseUrl(Server) + "/API/api");
			Scenes.Register();
		}

		/// <summary>Loads a scene as the Player's `load` does ("Boot" starts the game as it starts).</summary>
		public void Load(string scene) => Runner.Execute("load " + scene, TextWriter.Null);

		/// <summary>Runs frames until the condition holds; false when it never does.</summary>
		public bool Until(Func<bool> condition, int frames = 3000)
		{
			for (int i = 0; i < frames; i++)
			{
				if (condition()) return true;
				Runner.Frames(1);
			}
			return condition();
		}

		/// <summary>The player quits and starts the game again on the same phone (its data folder, the server as it is): Boot to the title, logged in.</summary>
		public void Restart()
		{
			EngineLoop.Reset();
			Scenes.Register();
			Load("Boot");
			Until(() => Scene == "TitleMenu" && Director.IsLoggedIn);
		}

		public string Scene => Application.loadedLevelName;

		/// <summary>Taps the active object of that name, as the Player's `tap` does; false when there is none.</summary>
		public bool Tap(string name)
		{
			var output = new StringWriter();
			Runner.Execute("tap " + name, output);
			return output.ToString().Length == 0;
		}

		/// <summary>Holds a finger on the active object of that name for some frames, as the Player's `hold` does.</summary>
		public bool Hold(string name, int frames)
		{
			var output = new StringWriter();
			Runner.Execute("hold " + name + " " + frames, output);
			return output.ToString().Length == 0;
		}

		/// <summary>The text of the first active label on an object of that name, or null.</summary>
		public string Label(string name) =>
			UnityEngine.Object.FindObjectsOfType<UILabel>().FirstOrDefault(l => l.name == name)?.text;

		public void Dispose()
		{
			Server.StopAsync().Wait();
			Server.DisposeAsync().AsTask().Wait();
			EngineLoop.Reset();
			try { Directory.Delete(_data, true); } catch (IOException) { }
		}
	}
}
