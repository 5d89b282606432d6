// Stands in for the game's server: the in-memory state (master data from seed.json, users, sessions, raids, trades).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using MiniJSON;

namespace DalledexServer
{
	/// <summary>Small helpers for the JSON trees MiniJSON reads and writes (objects, lists, long, double, string, bool).</summary>
	public static class JsonTree
	{
		public static Dictionary<string, object> Dict(params object[] kv)
		{
			var d = new Dictionary<string, object>();
			for (int i = 0; i + 1 < kv.Length; i += 2) { d[(string)kv[i]] = kv[i + 1]; }
			return d;
		}
		public static object Get(Dictionary<string, object> d, string key) { return d != null && d.TryGetValue(key, out var v) ? v : null; }
		public static string Str(object o) { return o == null ? "" : o.ToString(); }
		public static long Long(object o)
		{
			if (o is long l) { return l; }
			if (o is int i) { return i; }
			if (o is double f) { return (long)f; }
			return long.TryParse(Str(o), NumberStyles.Integer, CultureInfo.InvariantCulture, out var n) ? n : 0;
		}
		public static List<object> ListOf(object o) { return o as List<object> ?? new List<object>(); }
		public static Dictionary<string, object> Obj(object o) { return o as Dictionary<string, object> ?? new Dictionary<string, object>(); }
		public static IEnumerable<Dictionary<string, object>> Rows(object o) { return ListOf(o).Select(Obj); }
		public static string Time(DateTime t) { return t.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture); }
	}

	public class UserMonster
	{
		public string Id, MonsterId;
		public long Level = 1, Experience, HpPlus, AttackPlus, DefencePlus, SkillUp;
		public bool Locked, IsNew = true, IsFirst;
	}

	public class GiftData
	{
		public string Id, GiftId, Message;
		public long Kind, Count, Level = 1;
		public DateTime Start;
	}

	public class StageRecord
	{
		public bool Clear, Perfect;
		public long BestScore;
	}

	/// <summary>One bingo card's progress: a counter and a status (0 None, 1 Clear, 2 Complete) per condition, a status per reward line.</summary>
	public class BingoRecord
	{
		public long[] Count = new long[9], Condition = new long[9], Reward = new long[7];
	}

	public class MissionData
	{
		public string AreaId, StageId, FriendId, BossId;
		public long Difficulty, PartyNo, AttackType;
		public Dictionary<string, object> Payload;
	}

	public class RaidBoss
	{
		public string Id, MonsterId, SummonerId;
		public long Level, Hp, MaxHp;
		public bool Awake, Listed, EndShown;
		public DateTime LastTime;
		public readonly Dictionary<string, long> Damage = new Dictionary<string, long>();
		public readonly HashSet<string> Rescuers = new HashSet<string>();
	}

	public class TradeData
	{
		public string Id, UserId, PartnerId, MonsterId, ReceivedId;
		public bool Done, Ended;
	}

	public class UserData
	{
		public string Id, Device, SessionId, SharedKey, FriendCode, InviteCode, Name = "", Message = "", TakeoverId = "", TakeoverPassword = "";
		public bool Created, RequestRescue, InvitedBy;
		public long Level = 1, Experience, Stamina, Coin, Gem, Gear, FriendPoint, RaidPoint, PvpPoint, PartyNo, TutorialProgress;
		public long MaxMonsterBox, MaxFriend, RaidTickets, RaidLevel = 1, RaidScore, RaidEndStatus;
		public long ShakeGachaToday, ShakeTradeToday, ShakeCount, HelperCount, HelperPoint;
		public string RetryBossId = "0", ResultBossId = "0", HelperName = "", ShakePartner = "", ShakeFriendPartner = "";
		public DateTime StaminaAt, LastSeen, BravoAt = DateTime.MinValue;
		public readonly Dictionary<long, long> TutorialFlags = new Dictionary<long, long>();
		public readonly List<UserMonster> Monsters = new List<UserMonster>();
		public readonly Dictionary<long, string[]> Parties = new Dictionary<long, string[]>();
		public readonly Dictionary<string, long> Items = new Dictionary<string, long>();
		public readonly List<GiftData> Gifts = new List<GiftData>();
		public readonly List<Dictionary<string, object>> MessageBox = new List<Dictionary<string, object>>();
		public readonly HashSet<string> Friends = new HashSet<string>(), Requested = new HashSet<string>(), Seen = new HashSet<string>();
		public readonly HashSet<string> Codes = new HashSet<string>(), ShakenToday = new HashSet<string>();
		public readonly Dictionary<string, StageRecord> Stages = new Dictionary<string, StageRecord>();
		public readonly Dictionary<string, BingoRecord> Bingo = new Dictionary<string, BingoRecord>();
		public readonly Dictionary<string, string> Payloads = new Dictionary<string, string>();
		public readonly Dictionary<string, long> ShopUsed = new Dictionary<string, long>(), GachaCount = new Dictionary<string, long>();
		public readonly List<Dictionary<string, object>> BravoLog = new List<Dictionary<string, object>>();
		public MissionData Mission;
		/// <summary>Rows another player's action changed for this user; sent with this user's next reply.</summary>
		public readonly Dictionary<string, List<object>> Pending = new Dictionary<string, List<object>>();

		public UserMonster Monster(string id) { return Monsters.FirstOrDefault(m => m.Id == id); }
		public long Item(string id) { return Items.TryGetValue(id, out var n) ? n : 0; }
		public bool InParty(string monsterId) { return Parties.Values.Any(p => p.Contains(monsterId)); }
		public string[] Party(long no) { return Parties.TryGetValue(no, out var p) ? p : new string[0]; }
		public void Push(string table, object row)
		{
			if (!Pending.TryGetValue(table, out var list)) { Pending[table] = list = new List<object>(); }
			list.Add(row);
		}
	}

	public class ServerState
	{
		public readonly Dictionary<string, object> Seed;
		public readonly Dictionary<string, UserData> Users = new Dictionary<string, UserData>();
		public readonly Dictionary<string, RaidBoss> Raids = new Dictionary<string, RaidBoss>();
		public readonly Dictionary<string, TradeData> Trades = new Dictionary<string, TradeData>();
		public readonly Random Rng = new Random(1);
		/// <summary>The server clock (every reply's server_time); a test may move it.</summary>
		public TimeSpan ClockOffset = TimeSpan.Zero;
		/// <summary>The settings the server is started with: under maintenance, the lowest app version it accepts (none = any),
		/// the devices whose players are locked.</summary>
		public bool Maintenance;
		public string LowestAppVersion;
		public readonly HashSet<string> LockedDevices = new HashSet<string>();
		long _nextId = 1000;

		public ServerState(string seedPath)
		{
			var text = System.IO.File.ReadAllText(seedPath);
			if (text.StartsWith("//")) { text = text.Substring(text.IndexOf('\n') + 1); }
			Seed = (Dictionary<string, object>)Json.Deserialize(text);
			foreach (var p in JsonTree.Rows(Seed["players"]))
			{
				var u = NewUser(null);
				u.Created = true;
				u.Name = JsonTree.Str(p["name"]);
				u.Message = JsonTree.Str(p["message"]);
				u.Level = JsonTree.Long(p["level"]);
				u.Experience = JsonTree.Long(UserLevel(u.Level)["exp"]);
				var m = AddMonster(u, JsonTree.Str(p["monster"]));
				m.Level = JsonTree.Long(p["monster_level"]);
				m.Experience = MonsterNeed(m.MonsterId, m.Level);
				u.Parties[0] = new[] { m.Id };
			}
		}

		public DateTime Now { get { return DateTime.UtcNow.AddHours(9) + ClockOffset; } }
		public string AppVersion { get { return JsonTree.Str(Seed["app_version"]); } }
		public Dictionary<string, object> Config { get { return JsonTree.Obj(Seed["config"]); } }
		public long Cfg(string key) { return JsonTree.Long(Config[key]); }
		public string NewId() { return (++_nextId).ToString(); }
		public string Token(int length)
		{
			const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
			var c = new char[length];
			for (int i = 0; i < length; i++) { c[i] = chars[System.Security.Cryptography.RandomNumberGenerator.GetInt32(chars.Length)]; }
			return new string(c);
		}

		public IEnumerable<Dictionary<string, object>> Rows(string name) { return JsonTree.Rows(Seed[name]); }
		public Dictionary<string, object> Find(string name, string id, string key = "id") { return Rows(name).FirstOrDefault(r => JsonTree.Str(r[key]) == id); }
		public Dictionary<string, object> MasterMonster(string id) { return Find("monsters", id) ?? throw new ApiException(ServerError.MonsterNotExist); }
		public Dictionary<string, object> UserLevel(long level)
		{
			var rows = JsonTree.ListOf(Seed["user_levels"]);
			return JsonTree.Obj(rows[(int)Math.Clamp(level, 1, rows.Count) - 1]);
		}
		public long MaxUserLevel { get { return JsonTree.ListOf(Seed["user_levels"]).Count; } }
		/// <summary>Total experience a monster needs to reach <paramref name="level"/> (monster_exp scaled by its experience rate in ten-thousandths).</summary>
		public long MonsterNeed(string monsterId, long level)
		{
			var table = JsonTree.ListOf(Seed["monster_exp"]);
			return JsonTree.Long(table[(int)Math.Clamp(level, 1, table.Count) - 1]) * JsonTree.Long(MasterMonster(monsterId)["exp_rate"]) / 10000;
		}

		/// <summary>Refuses every request of an app older than the lowest accepted, every request under maintenance, and a locked
		/// device's requests (the device the launch, login or takeover names, else the session's).</summary>
		public void Admit(string appVersion, string device)
		{
			if (LowestAppVersion != null && (!Version.TryParse(appVersion, out var v) || v < Version.Parse(LowestAppVersion))) { throw new ApiException(ServerError.NeedUpdate); }
			if (Maintenance) { throw new ApiException(ServerError.Maintenance); }
			if (device != null && LockedDevices.Contains(device)) { throw new ApiException(ServerError.LockedPlayerId); }
		}

		public UserData BySession(string session) { return string.IsNullOrEmpty(session) ? null : Users.Values.FirstOrDefault(u => u.SessionId == session); }
		public UserData ByDevice(string device) { return string.IsNullOrEmpty(device) ? null : Users.Values.FirstOrDefault(u => u.Device == device); }
		public UserData User(string id) { return Users.TryGetValue(JsonTree.Str(id), out var u) && u.Created ? u : null; }

		public UserData NewUser(string device)
		{
			var u = new UserData { Id = NewId(), Device = device, StaminaAt = Now, LastSeen = Now };
			u.FriendCode = (100000000 + long.Parse(u.Id) * 7919 % 900000000).ToString();
			u.MaxMonsterBox = Cfg("default_max_monster_box_count");
			u.MaxFriend = JsonTree.Long(Seed["max_friend_count"]);
			u.Stamina = JsonTree.Long(UserLevel(1)["stamina"]);
			Users[u.Id] = u;
			return u;
		}

		public UserMonster AddMonster(UserData u, string monsterId)
		{
			MasterMonster(monsterId);
			var m = new UserMonster { Id = NewId(), MonsterId = monsterId, IsFirst = u.Seen.Add(monsterId) };
			u.Monsters.Add(m);
			return m;
		}

		public void AddGift(UserData u, long kind, string giftId, long count, long level, string message)
		{
			u.Gifts.Add(new GiftData { Id = NewId(), Kind = kind, GiftId = giftId, Count = count, Level = level, Message = message, Start = Now });
		}

		/// <summary>Stamina recovers one point each recovery_interval seconds up to the level's maximum.</summary>
		public void Regen(UserData u)
		{
			long max = JsonTree.Long(UserLevel(u.Level)["stamina"]), interval = Math.Max(1, Cfg("recovery_interval"));
			var now = Now;
			if (u.Stamina >= max) { u.StaminaAt = now; return; }
			long ticks = (long)((now - u.StaminaAt).TotalSeconds / interval);
			u.Stamina = Math.Min(max, u.Stamina + ticks);
			u.StaminaAt = u.Stamina >= max ? now : u.StaminaAt.AddSeconds(ticks * interval);
		}

		/// <summary>Daily counters start again on a new day; returns true when the day changed since the user was last seen.</summary>
		public bool Touch(UserData u, DateTime now)
		{
			bool newDay = u.LastSeen.Date != now.Date;
			if (newDay) { u.ShakeGachaToday = u.ShakeTradeToday = 0; u.ShakenToday.Clear(); }
			u.LastSeen = now;
			return newDay;
		}

		public UserMonster Leader(UserData u)
		{
			var party = u.Party(u.PartyNo);
			return party.Length > 0 && party[0] != null ? u.Monster(party[0]) : u.Monsters.FirstOrDefault();
		}

		/// <summary>Users who sent <paramref name="u"/> a friend request that is still open.</summary>
		public List<UserData> Incoming(UserData u) { return Users.Values.Where(o => o.Requested.Contains(u.Id)).ToList(); }

		public long Pay(UserData u, string currency, long amount)
		{
			switch (currency)
			{
				case "gem": if (u.Gem < amount) { throw new ApiException(ServerError.GemNotEnough); } u.Gem -= amount; break;
				case "coin": if (u.Coin < amount) { throw new ApiException(ServerError.CoinNotEnough); } u.Coin -= amount; break;
				case "gear": if (u.Gear < amount) { throw new ApiException(ServerError.GearNotEnough); } u.Gear -= amount; break;
				case "friend_point": if (u.FriendPoint < amount) { throw new ApiException(ServerError.NotEnoughGachaMaterial); } u.FriendPoint -= amount; break;
				case "raid_point": if (u.RaidPoint < amount) { throw new ApiException(ServerError.NotEnoughGachaMaterial); } u.RaidPoint -= amount; break;
				case "pvp_point": if (u.PvpPoint < amount) { throw new ApiException(ServerError.NotEnoughGachaMaterial); } u.PvpPoint -= amount; break;
				default:
					if (u.Item(currency) < amount) { throw new ApiException(ServerError.ItemNotEnough); }
					u.Items[currency] = u.Item(currency) - amount; break;
			}
			return amount;
		}
	}
}
