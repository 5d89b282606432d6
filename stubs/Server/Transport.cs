// Stands in for the game's server: the transport (Cipher outer layer, session AES, result envelope) and the dispatch.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using MiniJSON;
using UnityLibs.Cryptography;

namespace DalledexServer
{
	/// <summary>The outer layer, as the client's Cipher: Base64( AES-ECB/PKCS7, 128-bit key from DALLEDEX_CIPHER_KEY ).</summary>
	public static class ServerCipher
	{
		static byte[] Key()
		{
			var key = Environment.GetEnvironmentVariable("DALLEDEX_CIPHER_KEY");
			return Encoding.ASCII.GetBytes(string.IsNullOrEmpty(key) ? "DalledexCipher16" : key);
		}

		public static string Encode(string text)
		{
			using (var aes = Aes.Create()) { aes.Key = Key(); return Convert.ToBase64String(aes.EncryptEcb(Encoding.UTF8.GetBytes(text), PaddingMode.PKCS7)); }
		}

		public static string Decode(string base64)
		{
			using (var aes = Aes.Create()) { aes.Key = Key(); return Encoding.UTF8.GetString(aes.DecryptEcb(Convert.FromBase64String(base64), PaddingMode.PKCS7)); }
		}
	}

	/// <summary>A request the server refuses: answered with this result_code and an empty result.</summary>
	public class ApiException : Exception
	{
		public long Code { get; private set; }
		public ApiException(long code) : base("result_code " + code) { Code = code; }
	}

	/// <summary>One request: the decoded body and data, the session's user, and the table rows the reply carries.</summary>
	public class Call
	{
		public ServerState State;
		public UserData User;
		public Dictionary<string, object> Body, Data;
		public DateTime Now;
		public bool NewDay;
		public readonly Dictionary<string, object> Tables = new Dictionary<string, object>();

		public void AddRow(string table, object row)
		{
			if (!Tables.TryGetValue(table, out var list)) { Tables[table] = list = new List<object>(); }
			((List<object>)list).Add(row);
		}
		public string Str(string key) { return JsonTree.Str(JsonTree.Get(Data, key)); }
		public long Long(string key) { return JsonTree.Long(JsonTree.Get(Data, key)); }
		public List<object> ListOf(string key) { return JsonTree.ListOf(JsonTree.Get(Data, key)); }
		public Dictionary<string, object> Obj(string key) { return JsonTree.Get(Data, key) as Dictionary<string, object> ?? new Dictionary<string, object>(); }
	}

	public static class Transport
	{
		static readonly Dictionary<string, Func<Call, Dictionary<string, object>>> Routes = new Dictionary<string, Func<Call, Dictionary<string, object>>>();
		static readonly HashSet<string> Open = new HashSet<string> { "launch", "login", "input_takeover" };
		/// <summary>Paths whose reply the client reads no tables from: rows they change wait for the user's next reply that carries tables.</summary>
		static readonly HashSet<string> Uncommitted = new HashSet<string> { "takeover", "change_bingo_flag", "get_monster_growth", "get_monster_library",
			"quick_monster_library", "get_test_monster", "load_mission_interruption", "save_replay", "get_assistant", "start_shake_friend", "search_friend",
			"send_friend_message", "get_invite_url", "get_developer_payload", "summon_raid", "start_raid", "get_rescuer", "request_rescue", "push_bravo",
			"get_ranking" };

		static Transport()
		{
			UserRoutes.Map(Routes);
			MonsterRoutes.Map(Routes);
			QuestRoutes.Map(Routes);
			SocialRoutes.Map(Routes);
			ShopRoutes.Map(Routes);
			RaidRoutes.Map(Routes);
		}

		public static bool Knows(string path) { return Routes.ContainsKey(path); }

		/// <summary>Answers one POST: <paramref name="param"/> is the form field, the return value the reply body.</summary>
		public static string Handle(ServerState st, string path, string param)
		{
			var now = st.Now;
			long code = ServerError.None;
			object result = new Dictionary<string, object>();
			Dictionary<string, object> body = null;
			try
			{
				try { body = Json.Deserialize(ServerCipher.Decode(param)) as Dictionary<string, object>; }
				catch (FormatException) { }
				catch (CryptographicException) { }
				if (body == null) { throw new ApiException(ServerError.Parse); }
				lock (st)
				{
					var call = new Call { State = st, Body = body, Now = now };
					if (!Open.Contains(path))
					{
						call.User = st.BySession(JsonTree.Str(JsonTree.Get(body, "session_id"))) ?? throw new ApiException(ServerError.SessionTimeOut);
						call.NewDay = st.Touch(call.User, now);
					}
					var data = JsonTree.Get(body, "data");
					AesCryptObject aes = null;
					if (data is string encrypted)
					{
						if (call.User == null) { throw new ApiException(ServerError.Parse); }
						aes = new AesCryptObject(call.User.SharedKey, call.User.SharedKey);
						try { data = Json.Deserialize(aes.decrypt(Convert.FromBase64String(encrypted))); }
						catch (FormatException) { throw new ApiException(ServerError.Parse); }
						catch (CryptographicException) { throw new ApiException(ServerError.Parse); }
					}
					call.Data = data as Dictionary<string, object> ?? new Dictionary<string, object>();
					st.Admit(JsonTree.Str(JsonTree.Get(body, "app_version")), call.User != null ? call.User.Device
						: JsonTree.Get(call.Data, "device_unique_identifier") as string ?? JsonTree.Get(call.Obj("system_info"), "device_unique_identifier") as string);
					var reply = Routes[path](call);
					if (call.User != null && Uncommitted.Contains(path))
					{
						foreach (var table in call.Tables) { foreach (var row in (List<object>)table.Value) { call.User.Push(table.Key, row); } }
					}
					else if (call.User != null)
					{
						foreach (var pending in call.User.Pending)
						{
							var rows = new List<object>(pending.Value);
							if (call.Tables.TryGetValue(pending.Key, out var own)) { rows.AddRange((List<object>)own); }
							call.Tables[pending.Key] = rows;
						}
						call.User.Pending.Clear();
						call.AddRow("update_time", JsonTree.Dict("name", "server_time", "time", JsonTree.Time(now)));
						reply["tables"] = call.Tables;
					}
					result = aes != null ? (object)aes.encrypt(Json.Serialize(reply)) : reply;
				}
			}
			catch (ApiException e) { code = e.Code; result = new Dictionary<string, object>(); }
			catch (Exception e) { Console.Error.WriteLine("/" + path + ": " + e); code = ServerError.InternalServerError; result = new Dictionary<string, object>(); }
			var envelope = JsonTree.Dict("result", result, "result_code", code, "app_version", st.AppVersion, "server_time", JsonTree.Time(now));
			return ServerCipher.Encode(Json.Serialize(envelope));
		}
	}
}
