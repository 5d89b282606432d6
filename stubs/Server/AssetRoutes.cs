// Stands in for the game's asset server: the bundle catalog /launch returns and the bundles served under /AssetBundle/android/.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace DalledexServer
{
	/// <summary>
	/// The battle's bundles, made from plain data files (AssetBundle/*.json, the engine's prefab format): every monster model
	/// of the master data is the one unit shape, the balls and the player their own shapes, every stage the one stage shape,
	/// the shared stage parts and backgrounds empty; the loading curtain, the battle's effects and the areas' icons are plain animations, the follow particle a particle system.
	/// </summary>
	public static class AssetRoutes
	{
		const long Effect = 21, Particle = 22, Monster = 51, Stage = 52, AreaIcon = 61, Always = 0, EachTime = 2;

		/// <summary>Bundle name (lower case, as the client looks it up) → data file, type, load timing.</summary>
		static Dictionary<string, (string File, long Type, long Timing)> Bundles(ServerState st)
		{
			var d = new Dictionary<string, (string, long, long)>();
			foreach (var m in st.Rows("monsters")) { d[JsonTree.Str(m["model"]).ToLowerInvariant()] = ("unit", Monster, EachTime); }
			for (int e = 0; e <= 5; e++) { d["m0000_" + e + "_r0"] = ("ball", Monster, EachTime); }
			d["m9800_0_r0"] = ("player", Monster, EachTime);
			foreach (var s in st.Rows("stages").Append(JsonTree.Obj(JsonTree.Obj(st.Seed["raid"])["stage"])))
			{
				d[string.Format("ar{0:D3}st{1:D3}", JsonTree.Long(s["area"]), JsonTree.Long(s["id"])) + "aabcdefghijklmnopqrstuvwxyz"[(int)JsonTree.Long(s["difficulty"])]] = ("stage", Stage, EachTime);
				d[JsonTree.Str(s["bg"]).ToLowerInvariant()] = ("empty", Stage, EachTime);
			}
			d["stagecommon"] = ("empty", Stage, EachTime);
			d["ui_curtain"] = ("curtain", Effect, EachTime);
			d["ui_raidsummon"] = ("raidsummon", Effect, EachTime);
			d["sef_gameover"] = ("effect", Effect, Always);
			d["sef_drop"] = ("effect", Effect, Always);
			// The star of a challenge met (the battle's and the result's).
			d["sef_challenge"] = ("effect", Effect, Always);
			// The result's effects (the win, the level-up, the treasure board, the ranking); the treasure boxes have their own parts.
			foreach (var e in new[] { "boad", "drop", "levelup", "ranking", "rankup", "spotlight" }) { d["sef_br_" + e] = ("effect", Effect, Always); }
			foreach (var e in new[] { "box_after_choose", "box_after_dummy", "box_before" }) { d["sef_br_" + e] = (e, Effect, Always); }
			foreach (var e in new[] { "sef_win_font", "sef_win_pennant", "sef_win_radiation" }) { d[e] = ("effect", Effect, Always); }
			d["ui_bingo"] = ("bingo", Effect, EachTime);
			// Each area's icon on its quest poster (the area's pic).
			foreach (var a in st.Rows("areas")) { d[JsonTree.Str(a["pic"]).ToLowerInvariant()] = ("area", AreaIcon, EachTime); }
			d["pef_follow_0_t01"] = ("particle", Particle, Always);
			d["pef_tape_t01"] = ("particle", Particle, Always);
			return d;
		}

		public static List<object> Catalog(ServerState st)
		{
			return JsonTree.ListOf(st.Seed["asset_bundle"]).Concat(Bundles(st).Select(b => (object)JsonTree.Dict("name", b.Key, "version", "1.0.0", "crc", 0L,
				"load_timing", b.Value.Timing, "type", b.Value.Type))).ToList();
		}

		/// <summary>The bundle "name.unity3d": its data file, the main prefab (the file's one, or the one named after the file among several) named after the bundle; null when there is none.</summary>
		public static string Serve(ServerState st, string file)
		{
			var name = Path.GetFileNameWithoutExtension(file).ToLowerInvariant();
			if (!file.EndsWith(".unity3d") || !Bundles(st).TryGetValue(name, out var b)) { return null; }
			var node = JsonNode.Parse(File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "AssetBundle", b.File + ".json")), null,
				new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip });
			if (node is JsonObject prefab) { prefab["name"] = name; }
			foreach (var part in (node as JsonArray)?.OfType<JsonObject>() ?? Enumerable.Empty<JsonObject>()) { if ((string)part["name"] == b.File) { part["name"] = name; } }
			return node.ToJsonString();
		}
	}
}
