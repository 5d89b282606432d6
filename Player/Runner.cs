using System;
using System.IO;
using System.Linq;
using UnityEngine;

namespace DalledexPlayer
{
	/// <summary>
	/// Unity's part and no more: points the game at a server, registers the scenes, loads "Boot", runs frames
	/// and plays the player's typed touches (tap, hold, type, drag, wait, look, load, quit) on NGUI objects and on the
	/// buttons and text fields an OnGUI draws.
	/// </summary>
	public static class Runner
	{
		/// <summary>Points GameConfig's server URLs at <paramref name="serverUrl"/> (".../API/api") and its host.</summary>
		public static void Configure(string serverUrl)
		{
			GameConfig.Game_Server_Url = serverUrl.TrimEnd('/');
			var host = new Uri(GameConfig.Game_Server_Url).GetLeftPart(UriPartial.Authority);
			GameConfig.Asset_Server_Base_Url = host + "/AssetBundle";
			GameConfig.Asset_Server_Url = GameConfig.Asset_Server_Base_Url + "/android";
			GameConfig.Movie_Base_Url = host + "/Movie";
			GameConfig.HTML_Base_Url = host + "/HTML";
		}

		/// <summary>Makes the hosts of the servers GameConfig.changeServer names (the dev screens' choices) lead to
		/// <paramref name="hereUrl"/> ("http://127.0.0.1:PORT"), their paths unchanged; GameConfig keeps its URLs.</summary>
		public static void RouteNamedServers(string hereUrl)
		{
			var kept = (GameConfig.Game_Server_Url, GameConfig.Asset_Server_Base_Url, GameConfig.Asset_Server_Url, GameConfig.Movie_Base_Url, GameConfig.HTML_Base_Url);
			var output = Console.Out;
			// changeServer logs the URLs it sets; they are read here, not chosen.
			Console.SetOut(TextWriter.Null);
			foreach (var server in new[] { "LOCAL", "DEVELOPMENT", "TEST", "STAGING", "MILADEX", "EXAM", "PRODUCT" })
			{
				GameConfig.changeServer("SERVER_CONFIG_" + server);
				foreach (var url in new[] { GameConfig.Game_Server_Url, GameConfig.Asset_Server_Base_Url, GameConfig.Movie_Base_Url, GameConfig.HTML_Base_Url })
					WWW.Hosts[new Uri(url).Host] = hereUrl.TrimEnd('/');
			}
			Console.SetOut(output);
			(GameConfig.Game_Server_Url, GameConfig.Asset_Server_Base_Url, GameConfig.Asset_Server_Url, GameConfig.Movie_Base_Url, GameConfig.HTML_Base_Url) = kept;
		}

		/// <summary>Registers the scene builders and loads the first scene of the build.</summary>
		public static void Boot()
		{
			Scenes.Register();
			Application.LoadLevel("Boot");
			EngineLoop.Step();
		}

		/// <summary>The line's words after the command as numbers (NaN for a word that is none).</summary>
		static float[] Numbers(string line) => line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries).Skip(1)
			.Select(w => float.TryParse(w, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var v) ? v : float.NaN).ToArray();

		/// <summary>Runs one typed line; false once the player has quit.</summary>
		public static bool Execute(string line, TextWriter output)
		{
			var parts = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0) return true;
			switch (parts[0])
			{
				case "tap":
					// "tap X Y": a finger put down at a screen point (pixels, origin bottom-left) and lifted on the next frame.
					var at = Numbers(line);
					if (at.Length == 2 && !at.Any(float.IsNaN)) { Input.SetTap(new Vector2(at[0], at[1]), true); Frames(1); Input.SetTap(new Vector2(at[0], at[1]), false); Frames(1); break; }
					var target = Find(parts.Skip(1));
					if (target != null) { EngineLoop.Post(() => UICamera.Tap(target)); Frames(1); }
					else if (!Immediate(() => GUI.Press(string.Join(" ", parts.Skip(1))))) output.WriteLine("no active object " + string.Join(" ", parts.Skip(1)));
					break;
				case "hold":
					var held = parts.Length > 1 ? Find(parts.Skip(1).Take(1)) : null;
					if (held == null) { output.WriteLine("no active object " + (parts.Length > 1 ? parts[1] : "")); break; }
					EngineLoop.Post(() => UICamera.Press(held));
					Frames(parts.Length > 2 && int.TryParse(parts[2], out var f) ? f : 30);
					EngineLoop.Post(() => UICamera.Release(held));
					Frames(1);
					break;
				case "type":
					var field = parts.Length > 1 ? Find(parts.Skip(1).Take(1)) : null;
					var text = parts.Length > 2 ? parts[2] : "";
					if (field?.GetComponents<UISlider>().FirstOrDefault() is UISlider slider)
					{
						// A finger put on the bar at that point (0 to 1): the slider takes the value while it is pressed.
						if (!float.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var position))
							output.WriteLine("type " + parts[1] + " VALUE (0 to 1)");
						else { EngineLoop.Post(() => { UICamera.Press(field); slider.value = position; UICamera.Release(field); }); Frames(1); }
					}
					else if (field != null && field.GetComponents<MonoBehaviour>().Any(c => c.GetType().GetMethod("OnGUI", Flags) != null))
					{
						if (!Immediate(() => GUI.Type(text))) output.WriteLine("no text field on " + parts[1]);
					}
					else if (field?.GetComponent<UIInput>() is UIInput input) input.value = text;
					else output.WriteLine("no input " + (parts.Length > 1 ? parts[1] : ""));
					break;
				case "wait":
					Frames(parts.Length > 1 && int.TryParse(parts[1], out var n) ? n : 1);
					break;
				case "drag":
					var p = Numbers(line);
					if (p.Length >= 3 && float.IsNaN(p[0]) && !p.Skip(1).Any(float.IsNaN))
					{
						var dragged = Find(parts.Skip(1).Take(1));
						if (dragged == null) output.WriteLine("no active object " + parts[1]);
						else Drag(dragged, new Vector2(p[1], p[2]), p.Length > 3 ? Math.Max(1, (int)p[3]) : 10);
					}
					else if (p.Length < 4 || p.Any(float.IsNaN)) output.WriteLine("drag X1 Y1 X2 Y2 [FRAMES] | drag NAME DX DY [FRAMES]");
					else Drag(new Vector2(p[0], p[1]), new Vector2(p[2], p[3]), p.Length > 4 ? Math.Max(1, (int)p[4]) : 10);
					break;
				case "look":
					Look(output);
					break;
				case "load":
					if (parts.Length > 1) Application.LoadLevel(string.Join(" ", parts.Skip(1)));
					Frames(1);
					break;
				case "quit":
					// The app closes: Unity sends OnApplicationQuit to the objects (the shake menu stops its search).
					Application.Quit();
					return false;
				default:
					output.WriteLine("commands: tap NAME, tap X Y, hold NAME FRAMES, type NAME TEXT, drag X1 Y1 X2 Y2 [FRAMES], drag NAME DX DY [FRAMES], wait N, look, load NAME, quit");
					break;
			}
			return true;
		}

		/// <summary>Runs frames at the game's pace, so that replies from the server arrive between them.</summary>
		public static void Frames(int count)
		{
			for (int i = 0; i < count; i++)
			{
				EngineLoop.Step();
				System.Threading.Thread.Sleep(5);
			}
		}

		/// <summary>A finger put down at one screen point (pixels, origin bottom-left), moved to another over frames and lifted there.</summary>
		public static void Drag(Vector2 from, Vector2 to, int frames)
		{
			Input.SetTap(from, true);
			Frames(1);
			for (int i = 1; i <= frames; i++)
			{
				Input.SetTap(Vector2.Lerp(from, to, (float)i / frames), true);
				Frames(1);
			}
			Input.SetTap(to, false);
			Frames(1);
		}

		/// <summary>A finger put down on an object, moved by a distance (pixels) over frames and lifted, through NGUI's touch
		/// events (a drag on a scroll view's part moves the scroll view).</summary>
		public static void Drag(GameObject go, Vector2 distance, int frames)
		{
			EngineLoop.Post(() => UICamera.Press(go));
			Frames(1);
			for (int i = 0; i < frames; i++)
			{
				EngineLoop.Post(() => UICamera.Drag(go, distance / frames));
				Frames(1);
			}
			EngineLoop.Post(() => UICamera.Release(go));
			Frames(1);
		}

		/// <summary>The scene's name, then each active label's object name and text.</summary>
		public static void Look(TextWriter output)
		{
			output.WriteLine("scene " + Application.loadedLevelName);
			foreach (var label in UnityEngine.Object.FindObjectsOfType<UILabel>())
				output.WriteLine("  " + label.name + ": " + label.text);
		}

		/// <summary>A touch or typing on an immediate-mode control, taken by the next frame's OnGUI; false when no control took it.</summary>
		static bool Immediate(Action touch)
		{
			touch();
			Frames(1);
			bool taken = !GUI.Pending;
			GUI.Cancel();
			return taken;
		}

		const System.Reflection.BindingFlags Flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;

		/// <summary>The active object of that name or path; `NAME#N` is the N-th of several (from 1, in the order `look` lists them).</summary>
		static GameObject Find(System.Collections.Generic.IEnumerable<string> words)
		{
			var name = string.Join(" ", words);
			int hash = name.LastIndexOf('#');
			if (hash > 0 && int.TryParse(name.Substring(hash + 1), out var nth) && nth > 0)
			{
				var path = name.Substring(0, hash).Split('/');
				return UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.gameObject.activeInHierarchy && OnPath(t, path))
					.Select(t => t.gameObject).Skip(nth - 1).FirstOrDefault();
			}
			if (name.Contains('/')) return GameObject.Find(name);
			return UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject)
				.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		/// <summary>Whether the object and its parents carry the path's names, last name first.</summary>
		static bool OnPath(Transform t, string[] path)
		{
			for (int i = path.Length - 1; i >= 0; i--, t = t.parent)
				if (t == null || t.name != path[i]) return false;
			return true;
		}
	}
}
