/*
 * Holds the data a logged-in session keeps across scenes and the numeric codes used to read server
 * responses. The gv class stores a session id, a shared key, friend counters and four parsed
 * records: User, ConfigData, StatusData and RaidData. Each record is built in one constructor call
 * from a parsed response dictionary, turning each value into text with ToString and then parsing
 * it. TimeNow anchors a server timestamp to a local Stopwatch so the current server time can be
 * read later without asking again. The long-based enums let numeric codes from those dictionaries
 * be cast directly to named members.
 */
using System;
using System.Collections.Generic;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Diagnostics;

using MiniJSON;

/// <summary>
/// SessionIdやUserのデータなどを保持するクラス
/// シーンが遷移しても、データが残るから便利。
/// シングルトンのほうが楽だと思うからシングルトンにしよう。
/// </summary>
public class gv : UniqueComponent<gv> {

	//======define transitional data.======
	public string SessionId { get; set; }
	/// <summary>
	/// Player record, replaced as a whole by building a new User from a response dictionary; fields
	/// on the old instance are not merged.
	/// </summary>
	public User My { get; set; }
	/// <summary>
	/// Server-supplied limits and prices, built by ConfigData's constructor, which needs every one
	/// of its keys to be present.
	/// </summary>
	public ConfigData Config { get; set; }
	/// <summary>
	/// Per-session counters from StatusData; its ChangeDailyBingo member is not filled by that
	/// constructor.
	/// </summary>
	public StatusData Status { get; set; }
	/// <summary>
	/// Raid state from RaidData; EndStatus is a raw code cast to RaidEndStatus.
	/// </summary>
	public RaidData Raid { get; set; }
	/// <summary>
	/// Stored as a plain string on the shared instance; nothing in this class reads it.
	/// </summary>
	public string SharedKey { get; set; }
	/// <summary>
	/// Server clock anchor; read DateTimeNow on it rather than ServerTime to get time moved forward
	/// by local elapsed time.
	/// </summary>
	public TimeNow Now { get; set; }
	/// <summary>
	/// Friend fields on gv itself, separate from User's string-typed FriendCount; FriendCount and
	/// FriendPoint here are longs.
	/// </summary>
	public string FriendUserName { get; set; }
	/// <summary>
	/// A long count kept on gv; User.FriendCount is a string and the two are not synced by this
	/// code.
	/// </summary>
	public long FriendCount { get; set; }
	/// <summary>
	/// Separate from User.FriendPoint; this class never copies one into the other.
	/// </summary>
	public long FriendPoint { get; set; }
	//=============================================

	/// <summary>
	/// My
	/// </summary>
	public class User
	{
		/// <summary>
		/// Fills every property from one response dictionary in a fixed order. Keys other than
		/// recovery_time, tutorial_progress and tutorial_flag are required: a missing key throws
		/// KeyNotFoundException, a null value throws on ToString, and numeric fields throw
		/// FormatException when their text is not a whole number. Going through ToString and then
		/// long.Parse accepts a boxed integer or a numeric string alike. A throw anywhere leaves no
		/// User, so gv.My keeps its previous value if the caller assigns only on success.
		/// </summary>
		public User( Dictionary<string,object> response )
		{
			// Id, UserId and Name are stored as text, so a numeric id arrives as its string form,
			// such as 42 becoming "42".
			this.Id						= response["id"].ToString();
			this.UserId					= response["user_id"].ToString();
			this.Name					= response["name"].ToString();
			// The parsed long passes through an int cast before being stored in the long property,
			// so the server value must fit in int range to arrive unchanged.
			this.Level					= (int)long.Parse(response["level"].ToString());
			Logger.info("Level -> " + this.Level);
			this.PartyNo				= long.Parse(response["party_no"].ToString());
			Logger.info("PartyNo -> " + this.PartyNo);
			this.Experience				= long.Parse(response["experience"].ToString());
			Logger.info("Experience -> " + this.Experience);
			this.NowLevelExperience		= long.Parse(response["now_level_experience"].ToString());
			Logger.info("NowLevelExperience -> " + this.NowLevelExperience);
			this.NextExperience			= long.Parse(response["next_experience"].ToString());
			Logger.info("NextExperience -> " + this.NextExperience);
			this.Stamina				= long.Parse(response["stamina"].ToString());
			Logger.info("Stamina -> " + this.Stamina);
			this.MaxStamina				= long.Parse(response["max_stamina"].ToString());
			Logger.info("MaxStamina -> " + this.MaxStamina);
			// recovery_time is optional: when absent, RecoveryTime becomes DateTime.MinValue,
			// which callers can test for. When present, DateTime.Parse reads it using the current
			// culture's formats.
			this.RecoveryTime			= response.ContainsKey("recovery_time") ? DateTime.Parse(response["recovery_time"].ToString()) : DateTime.MinValue;
			Logger.info("RecoveryTime -> " + this.RecoveryTime);
			this.Cost					= long.Parse(response["cost"].ToString());
			Logger.info("Cost -> " + this.Cost);
			this.Coin					= long.Parse(response["coin"].ToString());
			Logger.info("Coin -> " + this.Coin);
			this.Gem					= long.Parse(response["gem"].ToString());
			Logger.info("Gem -> " + this.Gem);
			this.Gear					= long.Parse(response["gear"].ToString());
			Logger.info("Gear -> " + this.Gear);
			this.FriendPoint			= long.Parse(response["friend_point"].ToString());
			Logger.info("FriendPoint -> " + this.FriendPoint);
			this.RaidPoint				= long.Parse(response["raid_point"].ToString());
			Logger.info("RaidPoint -> " + this.RaidPoint);
			this.PvpPoint				= long.Parse(response["pvp_point"].ToString());
			Logger.info("PvpPoint -> " + this.PvpPoint);
			this.PartyRank				= long.Parse(response["party_rank"].ToString());
			Logger.info("PartyRank -> " + this.PartyRank);
			this.MonsterBoxCount		= long.Parse(response["monster_box_count"].ToString());
			Logger.info("MonsterBoxCount -> " + this.MonsterBoxCount);
			this.MaxMonsterBoxCount		= long.Parse(response["max_monster_box_count"].ToString());
			Logger.info("MaxMonsterBoxCount -> " + this.MaxMonsterBoxCount);
			this.MaxFriendCount			= long.Parse(response["max_friend_count"].ToString());
			Logger.info("MaxFriendCount -> " + this.MaxFriendCount);
			this.Message				= response["message"].ToString();
			Logger.info("Message -> " + this.Message);
			this.FriendCode				= response["friend_code"].ToString();
			Logger.info("FriendCode -> " + this.FriendCode);
			// Unlike the other counters, FriendCount and RequestFriendCount are kept as strings,
			// so comparing them numerically needs a parse by the caller.
			this.FriendCount			= response["friend_count"].ToString();
			Logger.info("FriendCount -> " + this.FriendCount);
			this.RequestFriendCount		= response["request_friend_count"].ToString();
			Logger.info("RequestFriendCount -> " + this.RequestFriendCount);

			// Builds one log line of the four max values. With MaxStamina 50, Cost 30,
			// MaxMonsterBoxCount 100 and MaxFriendCount 20 it yields "Extend:: Stamina:50 Cost:30
			// MonsterBox:100 Friend:20", wrapped in yellow color tags.
			var sEx = "Extend::";
			sEx += " Stamina:"		+ MaxStamina;
			sEx += " Cost:"			+ Cost;
			sEx += " MonsterBox:"	+ MaxMonsterBoxCount;
			sEx += " Friend:"		+ MaxFriendCount;
			Logger.info("<color=yellow>" + sEx + "</color>");

			// The leader monster's id, name and model id are stored as text, and its level as a
			// long; these lines do not log.
			this.LeaderMonsterId			= response["leader_monster_id"].ToString();
			this.LeaderMonsterName			= response["leader_monster_name"].ToString();
			this.LeaderMonsterModelId		= response["leader_monster_model_id"].ToString();
			this.LeaderMonsterLevel			= long.Parse(response["leader_monster_level"].ToString());
			// The numeric code is cast to MonsterType without a range check, so an unknown code
			// such as 42 is stored as an unnamed MonsterType value instead of throwing.
			this.LeaderMonsterType			= (MonsterType)long.Parse(response["leader_monster_type"].ToString());

			// tutorial_progress is optional and falls back to 0 when missing; when present it must
			// parse as a long.
			this.TutorialProgress        = response.ContainsKey("tutorial_progress") ? long.Parse(response["tutorial_progress"].ToString()) : 0; 
			Logger.info("<color=cyan>-------tutorial_progress:" + this.TutorialProgress + "</color>");

			// TutorialFlag is created only when tutorial_flag is present, so on responses without
			// it the property stays null and readers must check for null first.
			if(response.ContainsKey("tutorial_flag"))
			{
				this.TutorialFlag = new Dictionary<long, bool>();
				// The value must be a string-keyed dictionary; each of its keys becomes a numeric
				// tutorial id.
				Dictionary<string, System.Object> d = response["tutorial_flag"] as Dictionary<string, System.Object>;
				foreach (KeyValuePair<string, object> keyValue in d)
				{
					Logger.info("<color=cyan>-------tutorial_flag:" + keyValue.Key + ":"+keyValue.Value.ToString() + "</color>");
					// Each key is parsed to a long and the flag is true only when the value's text
					// is exactly "1". For example, {"3":1,"4":0} gives {3:true, 4:false}, and a
					// value of true gives "True", which maps to false. Two keys that parse to the
					// same number, such as "3" and "03", make Add throw.
					this.TutorialFlag.Add(long.Parse(keyValue.Key),keyValue.Value.ToString()=="1");
				}
			}

		}
			/// <summary>
			/// Plain auto-properties filled by the constructor above; they can also be set directly
			/// after construction.
			/// </summary>
			public string Id							{ get; set; }
			public string UserId						{ get; set; }
			public string Name							{ get; set; }
			/// <summary>
			/// Holds a value that went through an int cast in the constructor, though the property
			/// type is long.
			/// </summary>
			public long Level							{ get; set; }
			public long PartyNo							{ get; set; }
			public long Experience						{ get; set; }
			public long NowLevelExperience				{ get; set; }
			public long NextExperience					{ get; set; }
			public long Stamina							{ get; set; }
			public long MaxStamina						{ get; set; }
			/// <summary>
			/// DateTime.MinValue here means the response carried no recovery_time.
			/// </summary>
			public DateTime RecoveryTime				{ get; set; }
			public long Cost							{ get; set; }
			public long Coin							{ get; set; }
			public long Gem								{ get; set; }
			public long Gear							{ get; set; }
			public long FriendPoint						{ get; set; }
			public long RaidPoint						{ get; set; }
			public long PvpPoint						{ get; set; }
			public long PartyRank						{ get; set; }
			public long MonsterBoxCount					{ get; set; }
			public long MaxMonsterBoxCount				{ get; set; }
			public long MaxFriendCount					{ get; set; }
			public string Message						{ get; set; }
			public string FriendCode					{ get; set; }
			/// <summary>
			/// Kept as text, as received; see the constructor.
			/// </summary>
			public string FriendCount					{ get; set; }
			public string RequestFriendCount			{ get; set; }
			public string leader_monster_id				{ get; set; }
			public string leader_monster_model_id		{ get; set; }
			public string leader_monster_type			{ get; set; }
			public string leader_monster_name			{ get; set; }
			public long leader_monster_level			{ get; set; }
			/// <summary>
			/// Filled from leader_monster_id; the snake_case properties above are separate
			/// properties with their own values.
			/// </summary>
			public string LeaderMonsterId				{ get; set; }
			public string LeaderMonsterName				{ get; set; }
			public string LeaderMonsterModelId			{ get; set; }
			public long LeaderMonsterLevel				{ get; set; }
			/// <summary>
			/// May hold a number outside the declared MonsterType members, because the constructor
			/// casts without checking.
			/// </summary>
			public MonsterType LeaderMonsterType		{ get; set; }
			/// <summary>
			/// 0 when the response had no tutorial_progress key.
			/// </summary>
			public long TutorialProgress				{ get; set; }
			/// <summary>
			/// Null unless the response contained tutorial_flag; keys are tutorial ids and values
			/// are the "1" test results.
			/// </summary>
			public Dictionary<long,bool> TutorialFlag	{ get; set; }
	}

	/// <summary>
	/// Status
	/// </summary>
	public class StatusData
	{
		/// <summary>
		/// All five keys are required and each must parse as a long; any failure throws and no
		/// StatusData is produced.
		/// </summary>
		public StatusData( Dictionary<string,object> response )
		{
			this.NewRequestFriendCount	= long.Parse(response["new_request_friend_count"].ToString());
			this.ShakeCount				= long.Parse(response["shake_count"].ToString());
			this.ShakePeople			= long.Parse(response["shake_people"].ToString());
			this.ShakeGachaToDay		= long.Parse(response["shake_gacha_to_day"].ToString());
			this.ShakeTradeToDay		= long.Parse(response["shake_trade_to_day"].ToString());
		}

		/// <summary>
		/// Parsed from new_request_friend_count; separate from User.RequestFriendCount, which is a
		/// string.
		/// </summary>
		public long NewRequestFriendCount			{ get; set; }
		public long ShakeCount						{ get; set; }
		public long ShakePeople						{ get; set; }
		public long ShakeGachaToDay					{ get; set; }
		public long ShakeTradeToDay					{ get; set; }
		/// <summary>
		/// The constructor never sets this, so a fresh StatusData reports
		/// ChangeDailyBingoType.None, the member whose value is 0.
		/// </summary>
		public ChangeDailyBingoType ChangeDailyBingo{ get; set; }
	}

	/// <summary>
	/// Raid
	/// </summary>
	public class RaidData
	{
		/// <summary>
		/// All four keys are required. is_request_rescue goes through bool.Parse, which accepts
		/// "True" or "False" in any letter case, so a boxed bool works but a numeric 1 or 0 throws
		/// FormatException.
		/// </summary>
		public RaidData( Dictionary<string,object> response )
		{
			this.IsRequestRescue		= bool.Parse(response["is_request_rescue"].ToString());
			// Boss ids are kept as strings exactly as the response's ToString renders them.
			this.RetryBossId			= response["retry_boss_id"].ToString();
			this.ResultBossId			= response["result_boss_id"].ToString();
			// end_status is cast to RaidEndStatus without a range check; 1 gives Win and 3 gives
			// Lose.
			this.EndStatus				= (RaidEndStatus)long.Parse(response["end_status"].ToString());
		}

		public bool IsRequestRescue		{ get; set; }
		public string RetryBossId		{ get; set; }
		public string ResultBossId		{ get; set; }
		public RaidEndStatus EndStatus	{ get; set; }
	}

	/// <summary>
	/// Config
	/// </summary>
    public class ConfigData
    {
		/// <summary>
		/// Reads every config key as a long, in a fixed order, with no optional keys. One missing
		/// or non-integer value throws and discards the whole ConfigData, so adding a property here
		/// requires the response to carry the matching key.
		/// </summary>
		public ConfigData( Dictionary<string,object> response )
		{
			this.RecoveryInterval			= long.Parse(response["recovery_interval"].ToString());
			this.MaxCoinCount				= long.Parse(response["max_coin_count"].ToString());
			this.MaxPartyCount				= long.Parse(response["max_party_count"].ToString());
			this.MaxPartyMemberCount		= long.Parse(response["max_party_member_count"].ToString());
			// The seven skill-up limits are separate properties, not an array; picking one by a
			// rank from 1 to 7 needs a switch or reflection by the caller.
			this.MaxSkillUpCount1			= long.Parse(response["max_skill_up_count_1"].ToString());
			this.MaxSkillUpCount2			= long.Parse(response["max_skill_up_count_2"].ToString());
			this.MaxSkillUpCount3			= long.Parse(response["max_skill_up_count_3"].ToString());
			this.MaxSkillUpCount4			= long.Parse(response["max_skill_up_count_4"].ToString());
			this.MaxSkillUpCount5			= long.Parse(response["max_skill_up_count_5"].ToString());
			this.MaxSkillUpCount6			= long.Parse(response["max_skill_up_count_6"].ToString());
			this.MaxSkillUpCount7			= long.Parse(response["max_skill_up_count_7"].ToString());
			this.MaxMaterialCount			= long.Parse(response["max_material_count"].ToString());
			this.MaxSellCount				= long.Parse(response["max_sell_count"].ToString());
			this.MaxAttackAddition			= long.Parse(response["max_attack_addition"].ToString());
			this.MaxHpAddition				= long.Parse(response["max_hp_addition"].ToString());
			this.MaxDefenceAddition			= long.Parse(response["max_defence_addition"].ToString());
			// Seven numbered sell values, again one property per suffix from _1 to _7, read in
			// order.
			this.SellGearValue1				= long.Parse(response["sell_gear_value_1"].ToString());
			this.SellGearValue2				= long.Parse(response["sell_gear_value_2"].ToString());
			this.SellGearValue3				= long.Parse(response["sell_gear_value_3"].ToString());
			this.SellGearValue4				= long.Parse(response["sell_gear_value_4"].ToString());
			this.SellGearValue5				= long.Parse(response["sell_gear_value_5"].ToString());
			this.SellGearValue6				= long.Parse(response["sell_gear_value_6"].ToString());
			this.SellGearValue7				= long.Parse(response["sell_gear_value_7"].ToString());
			this.SellGearOtherRarity		= long.Parse(response["sell_gear_other_rarity"].ToString());
			this.SellGearOtherCount			= long.Parse(response["sell_gear_other_count"].ToString());
			// Skill-up and power-up bonuses come in four groups of seven, HP and attack for each,
			// matching the suffixes _1 to _7 of their keys.
			this.SkillUpBonusHp1			= long.Parse(response["skill_up_bonus_hp_1"].ToString());
			this.SkillUpBonusHp2			= long.Parse(response["skill_up_bonus_hp_2"].ToString());
			this.SkillUpBonusHp3			= long.Parse(response["skill_up_bonus_hp_3"].ToString());
			this.SkillUpBonusHp4			= long.Parse(response["skill_up_bonus_hp_4"].ToString());
			this.SkillUpBonusHp5			= long.Parse(response["skill_up_bonus_hp_5"].ToString());
			this.SkillUpBonusHp6			= long.Parse(response["skill_up_bonus_hp_6"].ToString());
			this.SkillUpBonusHp7			= long.Parse(response["skill_up_bonus_hp_7"].ToString());
			this.SkillUpBonusAtk1			= long.Parse(response["skill_up_bonus_atk_1"].ToString());
			this.SkillUpBonusAtk2			= long.Parse(response["skill_up_bonus_atk_2"].ToString());
			this.SkillUpBonusAtk3			= long.Parse(response["skill_up_bonus_atk_3"].ToString());
			this.SkillUpBonusAtk4			= long.Parse(response["skill_up_bonus_atk_4"].ToString());
			this.SkillUpBonusAtk5			= long.Parse(response["skill_up_bonus_atk_5"].ToString());
			this.SkillUpBonusAtk6			= long.Parse(response["skill_up_bonus_atk_6"].ToString());
			this.SkillUpBonusAtk7			= long.Parse(response["skill_up_bonus_atk_7"].ToString());
			this.PowerUpBonusHp1			= long.Parse(response["power_up_bonus_hp_1"].ToString());
			this.PowerUpBonusHp2			= long.Parse(response["power_up_bonus_hp_2"].ToString());
			this.PowerUpBonusHp3			= long.Parse(response["power_up_bonus_hp_3"].ToString());
			this.PowerUpBonusHp4			= long.Parse(response["power_up_bonus_hp_4"].ToString());
			this.PowerUpBonusHp5			= long.Parse(response["power_up_bonus_hp_5"].ToString());
			this.PowerUpBonusHp6			= long.Parse(response["power_up_bonus_hp_6"].ToString());
			this.PowerUpBonusHp7			= long.Parse(response["power_up_bonus_hp_7"].ToString());
			this.PowerUpBonusAtk1			= long.Parse(response["power_up_bonus_atk_1"].ToString());
			this.PowerUpBonusAtk2			= long.Parse(response["power_up_bonus_atk_2"].ToString());
			this.PowerUpBonusAtk3			= long.Parse(response["power_up_bonus_atk_3"].ToString());
			this.PowerUpBonusAtk4			= long.Parse(response["power_up_bonus_atk_4"].ToString());
			this.PowerUpBonusAtk5			= long.Parse(response["power_up_bonus_atk_5"].ToString());
			this.PowerUpBonusAtk6			= long.Parse(response["power_up_bonus_atk_6"].ToString());
			this.PowerUpBonusAtk7			= long.Parse(response["power_up_bonus_atk_7"].ToString());
			// The Selected* values are read as plain longs; this class does not check that an
			// upper value is above its lower one.
			this.MaxRequestFriendCount		= long.Parse(response["max_request_friend_count"].ToString());
			this.SelectedNeedFriendNumber	= long.Parse(response["selected_need_friend_number"].ToString());
			this.SelectedNeedOtherNumber	= long.Parse(response["selected_need_other_number"].ToString());
			this.SelectedUpperLevel			= long.Parse(response["selected_upper_level"].ToString());
			this.SelectedLowerLevel			= long.Parse(response["selected_lower_level"].ToString());
			this.SelectedUpperExtendLevel	= long.Parse(response["selected_upper_extend_level"].ToString());
			this.SelectedLowerExtendLevel	= long.Parse(response["selected_lower_extend_level"].ToString());
			this.DefaultMaxMonsterBoxCount	= long.Parse(response["default_max_monster_box_count"].ToString());
			this.MultiplyChallengePercent	= long.Parse(response["multiply_challenge_percent"].ToString());
			this.AddChallengePerfect		= long.Parse(response["add_challenge_perfect"].ToString());
			this.MultiplyTurnPercent		= long.Parse(response["multiply_turn_percent"].ToString());
			this.MultiplyComboPercent		= long.Parse(response["multiply_combo_percent"].ToString());
			this.MaximumLevelOfTheUser		= long.Parse(response["maximum_level_of_the_user"].ToString());
			this.MaxMessageBoxCount			= long.Parse(response["max_message_box_count"].ToString());
			this.GachaItemId				= long.Parse(response["gacha_item_id"].ToString());
			this.SpecialGachaItemId			= long.Parse(response["special_gacha_item_id"].ToString());
			this.FriendGachaItemId			= long.Parse(response["friend_gacha_item_id"].ToString());
			this.PvpGachaItemId				= long.Parse(response["pvp_gacha_item_id"].ToString());
			this.RaidGachaItemId			= long.Parse(response["raid_gacha_item_id"].ToString());
			this.FriendGachaPrice			= long.Parse(response["friend_gacha_price"].ToString());
			// Key spellings such as "ticet" must match the response exactly, because lookups are
			// case-sensitive and exact.
			this.PremiumGachaTicetPrice		= long.Parse(response["premium_gacha_ticet_price"].ToString());
			this.PremiumGachaGemPrice		= long.Parse(response["premium_gacha_gem_price"].ToString());
			this.PremiumLimitedGachaTicetPrice	= long.Parse(response["premium_limited_gacha_ticet_price"].ToString());
			this.PremiumLimitedGachaGemPrice= long.Parse(response["premium_limited_gacha_gem_price"].ToString());
			this.SpecialGachaPrice			= long.Parse(response["special_gacha_price"].ToString());
			this.PvpGachaPrice				= long.Parse(response["pvp_gacha_price"].ToString());
			this.RaidGachaPrice				= long.Parse(response["raid_gacha_price"].ToString());
			// Each "first" price has a single-draw and a ten-draw variant read from separate keys.
			this.FriendGachaFirstPrice		= long.Parse(response["friend_gacha_first_price"].ToString());
			this.FriendGachaTenFirstPrice	= long.Parse(response["friend_gacha_ten_first_price"].ToString());
			this.PremiumGachaTicetFirstPrice= long.Parse(response["premium_gacha_ticet_first_price"].ToString());
			this.PremiumGachaTicetTenFirstPrice	= long.Parse(response["premium_gacha_ticet_ten_first_price"].ToString());
			this.PremiumGachaGemFirstPrice	= long.Parse(response["premium_gacha_gem_first_price"].ToString());
			this.PremiumGachaGemTenFirstPrice	= long.Parse(response["premium_gacha_gem_ten_first_price"].ToString());
			this.PremiumLimitedGachaTicetFirstPrice	= long.Parse(response["premium_limited_gacha_ticet_first_price"].ToString());
			this.PremiumLimitedGachaTicetTenFirstPrice	= long.Parse(response["premium_limited_gacha_ticet_ten_first_price"].ToString());
			this.PremiumLimitedGachaGemFirstPrice	= long.Parse(response["premium_limited_gacha_gem_first_price"].ToString());
			this.PremiumLimitedGachaGemTenFirstPrice	= long.Parse(response["premium_limited_gacha_gem_ten_first_price"].ToString());
			this.SpecialGachaFirstPrice		= long.Parse(response["special_gacha_first_price"].ToString());
			this.SpecialGachaTenFirstPrice	= long.Parse(response["special_gacha_ten_first_price"].ToString());
			this.PvpGachaFirstPrice			= long.Parse(response["pvp_gacha_first_price"].ToString());
			this.PvpGachaTenFirstPrice		= long.Parse(response["pvp_gacha_ten_first_price"].ToString());
			this.RaidGachaFirstPrice		= long.Parse(response["raid_gacha_first_price"].ToString());
			this.RaidGachaTenFirstPrice		= long.Parse(response["raid_gacha_ten_first_price"].ToString());
			// Read as a long with no unit conversion; callers decide how to interpret it.
			this.KeepAliveInterval			= long.Parse(response["keep_alive_interval"].ToString());
			this.OpenLevelSkillUp			= long.Parse(response["open_level_skill_up"].ToString());
			this.OpenLevelEventArea			= long.Parse(response["open_level_event_area"].ToString());
			this.OpenLevelRaid				= long.Parse(response["open_level_raid"].ToString());
			this.OpenLevelPvP				= long.Parse(response["open_level_pvp"].ToString());
			this.ShakeGachaCount			= long.Parse(response["shake_gacha_count"].ToString());
			this.ShakeTradeCount			= long.Parse(response["shake_trade_count"].ToString());
			// Maintenance is kept as a number, not a bool, so callers compare it with integer
			// values.
			this.Maintenance				= long.Parse(response["maintenance"].ToString());
			this.InitMaxUserRank			= long.Parse(response["init_max_user_rank"].ToString());
		}

		/// <summary>
		/// Auto-properties in the same order as the constructor's reads; each holds the raw long
		/// from the response.
		/// </summary>
		public long RecoveryInterval					{ get; set; }
		public long MaxCoinCount						{ get; set; }
		public long MaxPartyCount						{ get; set; }
		public long MaxPartyMemberCount					{ get; set; }
		public long MaxSkillUpCount1					{ get; set; }
		public long MaxSkillUpCount2					{ get; set; }
		public long MaxSkillUpCount3					{ get; set; }
		public long MaxSkillUpCount4					{ get; set; }
		public long MaxSkillUpCount5					{ get; set; }
		public long MaxSkillUpCount6					{ get; set; }
		public long MaxSkillUpCount7					{ get; set; }
		public long MaxMaterialCount					{ get; set; }
		public long MaxSellCount						{ get; set; }
		public long MaxAttackAddition					{ get; set; }
		public long MaxHpAddition						{ get; set; }
		public long MaxDefenceAddition					{ get; set; }
		/// <summary>
		/// Numbered from 1 to 7, like the skill-up and bonus groups.
		/// </summary>
		public long SellGearValue1						{ get; set; }
		public long SellGearValue2						{ get; set; }
		public long SellGearValue3						{ get; set; }
		public long SellGearValue4						{ get; set; }
		public long SellGearValue5						{ get; set; }
		public long SellGearValue6						{ get; set; }
		public long SellGearValue7						{ get; set; }
		public long SellGearOtherRarity					{ get; set; }
		public long SellGearOtherCount					{ get; set; }
		public long SkillUpBonusHp1						{ get; set; }
		public long SkillUpBonusHp2						{ get; set; }
		public long SkillUpBonusHp3						{ get; set; }
		public long SkillUpBonusHp4						{ get; set; }
		public long SkillUpBonusHp5						{ get; set; }
		public long SkillUpBonusHp6						{ get; set; }
		public long SkillUpBonusHp7						{ get; set; }
		public long SkillUpBonusAtk1					{ get; set; }
		public long SkillUpBonusAtk2					{ get; set; }
		public long SkillUpBonusAtk3					{ get; set; }
		public long SkillUpBonusAtk4					{ get; set; }
		public long SkillUpBonusAtk5					{ get; set; }
		public long SkillUpBonusAtk6					{ get; set; }
		public long SkillUpBonusAtk7					{ get; set; }
		public long PowerUpBonusHp1						{ get; set; }
		public long PowerUpBonusHp2						{ get; set; }
		public long PowerUpBonusHp3						{ get; set; }
		public long PowerUpBonusHp4						{ get; set; }
		public long PowerUpBonusHp5						{ get; set; }
		public long PowerUpBonusHp6						{ get; set; }
		public long PowerUpBonusHp7						{ get; set; }
		public long PowerUpBonusAtk1					{ get; set; }
		public long PowerUpBonusAtk2					{ get; set; }
		public long PowerUpBonusAtk3					{ get; set; }
		public long PowerUpBonusAtk4					{ get; set; }
		public long PowerUpBonusAtk5					{ get; set; }
		public long PowerUpBonusAtk6					{ get; set; }
		public long PowerUpBonusAtk7					{ get; set; }
		public long MaxRequestFriendCount				{ get; set; }
		public long SelectedNeedFriendNumber			{ get; set; }
		public long SelectedNeedOtherNumber				{ get; set; }
		public long SelectedUpperLevel					{ get; set; }
		public long SelectedLowerLevel					{ get; set; }
		public long SelectedUpperExtendLevel			{ get; set; }
		public long SelectedLowerExtendLevel			{ get; set; }
		public long DefaultMaxMonsterBoxCount			{ get; set; }
		public long MultiplyChallengePercent			{ get; set; }
		public long AddChallengePerfect					{ get; set; }
		public long MultiplyTurnPercent					{ get; set; }
		public long MultiplyComboPercent				{ get; set; }
		public long MaximumLevelOfTheUser				{ get; set; }
		public long MaxMessageBoxCount					{ get; set; }
		/// <summary>
		/// Item ids are stored as longs, not strings, unlike the user and boss ids.
		/// </summary>
		public long GachaItemId							{ get; set; }
		public long SpecialGachaItemId					{ get; set; }
		public long FriendGachaItemId					{ get; set; }
		public long PvpGachaItemId						{ get; set; }
		public long RaidGachaItemId						{ get; set; }
		public long FriendGachaPrice					{ get; set; }
		public long PremiumGachaTicetPrice				{ get; set; }
		public long PremiumGachaGemPrice				{ get; set; }
		public long PremiumLimitedGachaTicetPrice		{ get; set; }
		public long PremiumLimitedGachaGemPrice			{ get; set; }
		public long SpecialGachaPrice					{ get; set; }
		public long PvpGachaPrice						{ get; set; }
		public long RaidGachaPrice						{ get; set; }
		public long FriendGachaFirstPrice				{ get; set; }
		public long FriendGachaTenFirstPrice			{ get; set; }
		public long PremiumGachaTicetFirstPrice			{ get; set; }
		public long PremiumGachaTicetTenFirstPrice		{ get; set; }
		public long PremiumGachaGemFirstPrice			{ get; set; }
		public long PremiumGachaGemTenFirstPrice		{ get; set; }
		public long PremiumLimitedGachaTicetFirstPrice	{ get; set; }
		public long PremiumLimitedGachaTicetTenFirstPrice	{ get; set; }
		public long PremiumLimitedGachaGemFirstPrice	{ get; set; }
		public long PremiumLimitedGachaGemTenFirstPrice	{ get; set; }
		public long SpecialGachaFirstPrice				{ get; set; }
		public long SpecialGachaTenFirstPrice			{ get; set; }
		public long PvpGachaFirstPrice					{ get; set; }
		public long PvpGachaTenFirstPrice				{ get; set; }
		public long RaidGachaFirstPrice					{ get; set; }
		public long RaidGachaTenFirstPrice				{ get; set; }
		/// <summary>
		/// Holds the raw keep_alive_interval number as received.
		/// </summary>
		public long KeepAliveInterval					{ get; set; }
		/// <summary>
		/// The OpenLevel* values are plain longs, compared against by callers; nothing here
		/// compares them.
		/// </summary>
		public long OpenLevelSkillUp					{ get; set; }
		public long OpenLevelEventArea					{ get; set; }
		public long OpenLevelRaid						{ get; set; }
		public long OpenLevelPvP						{ get; set; }
		public long ShakeGachaCount						{ get; set; }
		public long ShakeTradeCount						{ get; set; }
		public long Maintenance							{ get; set; }
		public long InitMaxUserRank						{ get; set; }
	}

    /// <summary>
    /// 時間を取る -> サーバーから取ってれんだら今の時間に足す
	/// ということをすると、時計が遅い人はスケジュールが進まない
    /// </summary>
    public class TimeNow
    {
        /// <summary>
        /// Goes through the ServerTime setter instead of the field, so constructing a TimeNow also
        /// starts its Stopwatch. DateTime.Parse throws on null or unparsable text, and the result
        /// carries whatever Kind the parse gives it.
        /// </summary>
        public TimeNow(string serverTime)
        {
            this.ServerTime = DateTime.Parse(serverTime);
        }

        /// <summary>
        /// Backing field for ServerTime; writing it directly would skip the stopwatch restart and
        /// mix an old elapsed time with a new anchor.
        /// </summary>
        DateTime serverDateTime;

        public DateTime ServerTime
        {
            get
            {
                return serverDateTime;
            }
            // Every assignment re-anchors: the new server time is stored and the stopwatch is
            // cleared and started again, so DateTimeNow counts only the time since the latest
            // server value.
            set
            {
                this.serverDateTime = value;
                // An existing Stopwatch is reused with Reset then Start, which is the same as
                // Restart. The first assignment, made from the constructor, creates one that is
                // already running.
                if (differenceTime != null)
                {
                    this.differenceTime.Reset();
                    this.differenceTime.Start();
                }
                else
                {
                    this.differenceTime = Stopwatch.StartNew();
                }
            }
        }

        /// <summary>
        /// Returns server time plus local elapsed time, so changes to the device clock do not move
        /// it. For example, ServerTime 12:00:00 with 90 seconds elapsed gives 12:01:30. new
        /// DateTime(ticks) yields Kind Unspecified, dropping any Kind the parsed value had.
        /// </summary>
        public DateTime DateTimeNow
        {
            get
            {
                // A server time of zero ticks, meaning DateTime's default, returns default without
                // adding elapsed time, so an unset anchor does not drift forward.
                if (this.ServerTime.Ticks == 0)
                {
                    return default(DateTime);
                }
                else
                {
                    return new DateTime(this.ServerTime.Ticks + differenceTime.Elapsed.Ticks);
                }
            }
        }
        /// <summary>
        /// Public and settable. Setting it to null after construction makes DateTimeNow throw for
        /// any nonzero ServerTime until ServerTime is assigned again.
        /// </summary>
        public Stopwatch differenceTime = null;
    }


	/// <summary>
	/// Every enum below is based on long so that a value from long.Parse can be cast directly. Gaps
	/// such as 1 to 10 to 21 mean only the listed numbers have names; other numbers still cast
	/// without error.
	/// </summary>
	public enum AreaType : long
	{
		Tutorial				= 0,
		Normal					= 1,
		EventStamina			= 10,
		RaidBoss				= 21,
		PvP						= 30,
	}

	/// <summary>
	/// None is 0, the default of a fresh field, and Wildcard is 99. The tens digit groups related
	/// kinds: 11 to 13, 21 to 24, 51 to 52.
	/// </summary>
	public enum AssetBundleType : long
	{
		None					= 0,
		Icon					= 1,
		DialogText				= 2,
		BGM						= 11,
		Jingle					= 12,
		SE						= 13,
		SpriteStudioAnimation	= 21,
		Particle				= 22,
		Material				= 23,
		Shader					= 24,
		Monster					= 51,
		Stage					= 52,
		AreaIcon				= 61,
		Nomination				= 91,
		Wildcard				= 99,
	}

	/// <summary>
	/// Grouped by hundreds: 1 to 11, then 100 upward, 200 upward, and 300 upward. Some members
	/// share numbers, so they compare equal and cannot both appear as switch cases.
	/// </summary>
	public enum BingoConditionType : long
	{
		None							= 0,
		StageClear						= 1,
		StagePerfect					= 2,
		StageTurn						= 3,
		StageDefeatTurnBoss				= 4,
		StageClearTotal					= 5,
		StagePerfectTotal				= 6,
		StageCoinSum					= 7,
		StageDefeatSum					= 8,
		StageTreasureSum				= 9,
		StageMonsterSum					= 10,
		StageComboSum					= 11,
		RecordBattleClearSum			= 100,
		RecordBattlePerfectSum			= 101,
		RecordStageClearNum				= 102,
		RecordStagePerfectSum			= 103,
		RecordBattleCoinSum				= 104,
		RecordDefeatSum					= 105,
		RecordTreasureSum				= 106,
		RecordLeaderPropSum				= 107,
		RecordLeaderTypeSum				= 108,
		RecordLeaderListSum				= 109,
		RecordChainSum					= 110,
		RecordComboSum					= 111,
		RecordComboMax					= 112,
		RecordDefeatMonsterSum			= 113,
		RecordDefeatPropSum				= 114,
		RecordDefeatListSum				= 115,
		RecordRarity					= 116,
		RecordCreateMonsterLevel		= 117,
		RecordCollectMonster			= 118,
		RecordPartyRank					= 119,
		/// <summary>
		/// RecordPowerUpSum equals RecordPartyRank, both 119, so a value of 119 matches both names
		/// and ToString may print either one.
		/// </summary>
		RecordPowerUpSum				= 119,
		RecordEvolveSum					= 120,
		RecordSkillUpSum				= 121,
		RecordEvolveRarity				= 122,
		RecordCreateSkillLevelSum		= 123,
		RecordCoinSum					= 124,
		RecordFriendPointSum			= 125,
		RecordMonsterSum				= 126,
		RecordLogin						= 127,
		RecordFriendGame				= 128,
		RecordFriendTwitter				= 129,
		RecordFriendFacebook			= 130,
		RecordShakeCount				= 131,
		RecordShakeUser					= 132,
		DailyStageClear					= 200,
		DailyStagePerfect				= 201,
		DailyBattleCoinSum				= 202,
		DailyDefeatSum					= 203,
		DailyTreasureSum				= 204,
		DailyLeaderPropSum				= 205,
		DailyLeaderTypeSum				= 206,
		DailyChainSum					= 207,
		DailyComboSum					= 208,
		DailyComboMax					= 209,
		DailyDefeatMonsterSum			= 210,
		DailyDefeatPropSum				= 211,
		DailyExp						= 212,
		DailyPowerUpSum					= 213,
		DailyCoinSum					= 214,
		DailyFriendPointSum				= 215,
		DailyMonsterSum					= 216,
		DailyShake						= 217,
		/// <summary>
		/// The Raid* members reuse 200 to 205, the same numbers as DailyStageClear to
		/// DailyLeaderPropSum. Casting 200 gives a value equal to both DailyStageClear and
		/// RaidPointSum, so the two groups can only be told apart by context.
		/// </summary>
		RaidPointSum					= 200,
		RaidDefeatLevel					= 201,
		RaidDefeatLevelAwake			= 202,
		RaidRelief						= 203,
		RaidBravo						= 204,
		RaidFullPower					= 205,
		PvPBp							= 300,
		PvPBpSum						= 301,
		PvPChallengeWin					= 302,
		PvPDefenseWin					= 303,
		PvPPartyRank					= 304,
		PvPDefeatRank					= 305,
		PvPCoinSum						= 306,
		PvPDefeatSum					= 307,
	}

	/// <summary>
	/// All is 0, so an unset field means All.
	/// </summary>
	public enum BingoSearchType : long
	{
		All								= 0,
		LimitedTime						= 1,
		Standing						= 2,
	}

	/// <summary>
	/// None is 0, the default, with Clear and Complete as later values.
	/// </summary>
	public enum BingoStatus : long
	{
		None							= 0,
		Clear							= 1,
		Complete						= 2,
	}

	/// <summary>
	/// All uses 9999, far from the 0 to 12 range, so it cannot collide with a real bingo kind.
	/// </summary>
	public enum BingoType : long
	{
		None							= 0,
		Quest							= 1,
		Record							= 2,
		Daily							= 3,
		Raid							= 4,
		PvP								= 5,
		Event							= 6,
		Timeline						= 7,
		Chariot1						= 8,
		Chariot2						= 9,
		Hunting							= 10,
		Urawaza							= 11,
		EventQuest						= 12,
		All								= 9999,
	}

	/// <summary>
	/// Has no member for 0, so default(BingoRewardKind) is an unnamed value and ToString prints
	/// "0".
	/// </summary>
	public enum BingoRewardKind : long
	{
		Item							= 1,
		Gold							= 2,
		Monster							= 3,
		Fake_Gold						= 4,
		Paid_Gem						= 5,
	}

	/// <summary>
	/// Starts at 1 and skips 2, so 0 and 2 cast to unnamed values.
	/// </summary>
	public enum BingoRewordType : long
	{
		Item							= 1,
		Monster							= 3,
		Equip							= 4,
		Region							= 5,
	}

	/// <summary>
	/// 0 is None; Clear and NewClear follow as 1 and 2.
	/// </summary>
	public enum Challenge : long
	{
		None							= 0,
		Clear							= 1,
		NewClear						= 2,
	}

	/// <summary>
	/// Shares the numbers 1 to 5 with ChallengeTypes, but 3 to 5 carry different names there, so do
	/// not cast between the two.
	/// </summary>
	public enum ChallengeType : long
	{
		None							= 0,
		TargetFirst						= 1,
		TargetLast						= 2,
		Coin							= 3,
		Weak							= 4,
		Turn							= 5,
	}

	/// <summary>
	/// Invalid is -1, which the signed long base allows; it lies outside the positive codes, which
	/// jump from 8 to 11, 21, 31, 41 and 51.
	/// </summary>
	public enum ChallengeTypes : long
	{
		None							= 0,
		TargetFirst						= 1,
		TargetLast						= 2,
		CoinComplete					= 3,
		BossWeakDefeat					= 4,
		NoDamage						= 5,
		NoItem							= 6,
		TapOrChainLast					= 7,
		AttackLast						= 8,
		TurnsWithin						= 11,
		TapOrChainDefeat				= 21,
		AttackDefeat					= 31,
		FriendDefeat					= 41,
		HugeDefeat						= 51,
		Invalid							= -1,
	}

	/// <summary>
	/// StatusData.ChangeDailyBingo uses this type, and its default of 0 is None.
	/// </summary>
	public enum ChangeDailyBingoType : long
	{
		None							= 0,
		Replay							= 1,
		New								= 2,
	}

	/// <summary>
	/// None is 0; the other drop kinds are 1 to 4.
	/// </summary>
	public enum DropType : long
	{
		None							= 0,
		Monster							= 1,
		Item							= 2,
		Treasure						= 3,
		Raid							= 4,
	}

	/// <summary>
	/// Starts at Normal = 0, so an unset field reads as Normal, not as a "none" value.
	/// </summary>
	public enum EnemyType : long
	{
		Normal							= 0,
		Boss							= 1,
		Treasure						= 2,
		RaidBoss						= 3,
	}

	/// <summary>
	/// Codes are grouped by hundreds per feature: 1xx quest, 2xx quest open, 3xx mix, 4xx gacha and
	/// shop, 5xx bingo, 6xx raid, 7xx PvP, 8xx gem purchase, then 9xx, 10xx, 12xx and 13xx. There
	/// is no 0 member, so default(EventType) has no name.
	/// </summary>
	public enum EventType : long
	{
		QuestCostStamina				= 101,
		QuestDrop						= 102,
		QuestBonusWave					= 103,
		QuestGetCoin					= 104,
		QuestGetExp						= 105,
		QuestGetCertification			= 106,
		QuestTreasure					= 107,
		QuestOpen						= 201,
		MixSuperSuccess					= 301,
		MixUltraSuccess					= 302,
		MixSUSuccess					= 303,
		MixCostEvolve					= 304,
		MixCostSkillUp					= 305,
		GachaOpen						= 401,
		ShopChange						= 402,
		BingoOpen						= 501,
		RaidOpen						= 601,
		RaidGetScore					= 602,
		PvPPreEntry						= 701,
		PvPOpen							= 702,
		PvPGetBP						= 703,
		PvPStage						= 704,
		BuyGemAddBonus					= 801,
		BuyGemDiscount					= 802,
		BuyGemAddReward					= 803,
		ExGemAddLimited					= 901,
		ExGearAddLimited				= 1001,
		RankingChangeReward				= 1201,
		BattleScoreRanking				= 1211,
		Banner							= 1301,
	}

	/// <summary>
	/// The tens digit picks the gacha kind and the units digit picks one draw (1) or ten draws (2).
	/// For example, 41 is PremiumLimitedGachaOneGem and 42 is its ten-draw form. ShakeGacha stands
	/// alone at 100.
	/// </summary>
	public enum GachaType : long
	{
		None							= 0,
		FriendGachaOne					= 1,
		FriendGachaTen					= 2,
		PremiumGachaOneTicet			= 11,
		PremiumGachaTenTicet			= 12,
		PremiumGachaOneGem				= 21,
		PremiumGachaTenGem				= 22,
		PremiumLimitedGachaOneTicet		= 31,
		PremiumLimitedGachaTenTicet		= 32,
		PremiumLimitedGachaOneGem		= 41,
		PremiumLimitedGachaTenGem		= 42,
		SpecialGachaOne					= 51,
		SpecialGachaTen					= 52,
		PvpGachaOne						= 61,
		PvpGachaTen						= 62,
		RaidGachaOne					= 71,
		RaidGachaTen					= 72,
		LunkerGachaOne					= 81,
		LunkerGachaTen					= 82,
		ShakeGacha						= 100,
	}

	/// <summary>
	/// Item, Coin and Monster take 1 to 3, with None at 0.
	/// </summary>
	public enum GiftType : long
	{
		None							= 0,
		Item							= 1,
		Coin							= 2,
		Monster							= 3,
	}

	/// <summary>
	/// All is 9999, so it cannot collide with the item kinds 1 to 4.
	/// </summary>
	public enum ItemType : long
	{
		None							= 0,
		Consume							= 1,
		Evolve_Material					= 2,
		Not_Consume						= 3,
		Promptly						= 4,
		All								= 9999,
	}

	/// <summary>
	/// None is 0; Kill and Damage are 1 and 2.
	/// </summary>
	public enum KillEnemy : long
	{
		None							= 0,
		Kill							= 1,
		Damage							= 2,
	}

	/// <summary>
	/// Each hundreds block is one family: 1 to 5 single-element attack, 100s element pairs, 200s
	/// and 300s the HP versions, 400s and 500s by type, 600s and 700s by group, then 800 upward for
	/// special rules. In the element blocks the units digit runs in the order F, W, T, L, D.
	/// </summary>
	public enum LeaderSkillId : long
	{
		None							= 0,	//リーダースキルなし
		AtkUp_EF						= 1,	//炎の攻撃力が1.5倍（リーダースキル）
		AtkUp_EW						= 2,	//水の攻撃力が1.5倍（リーダースキル）
		AtkUp_ET						= 3,	//木の攻撃力が1.5倍（リーダースキル）
		AtkUp_EL						= 4,	//光の攻撃力が1.5倍（リーダースキル）
		AtkUp_ED						= 5,	//闇の攻撃力が1.5倍（リーダースキル）
		AtkUp_EFEW						= 100,	//炎水の攻撃力が1.5倍（リーダースキル）
		AtkUp_EFET						= 101,	//炎木の攻撃力が1.5倍（リーダースキル）
		AtkUp_EFEL						= 102,	//炎光の攻撃力が1.5倍（リーダースキル）
		AtkUp_EFED						= 103,	//炎闇の攻撃力が1.5倍（リーダースキル）
		AtkUp_EWET						= 104,	//水木の攻撃力が1.5倍（リーダースキル）
		AtkUp_EWEL						= 105,	//水光の攻撃力が1.5倍（リーダースキル）
		AtkUp_EWED						= 106,	//水闇の攻撃力が1.5倍（リーダースキル）
		AtkUp_ETEL						= 107,	//木光の攻撃力が1.5倍（リーダースキル）
		AtkUp_ETED						= 108,	//木闇の攻撃力が1.5倍（リーダースキル）
		AtkUp_ELED						= 109,	//光闇の攻撃力が1.5倍（リーダースキル）
		HpUp_EF							= 200,	//炎のHPが1.5倍（リーダースキル）
		HpUp_EW							= 201,	//水のHPが1.5倍（リーダースキル）
		HpUp_ET							= 202,	//木のHPが1.5倍（リーダースキル）
		HpUp_EL							= 203,	//光のHPが1.5倍（リーダースキル）
		HpUp_ED							= 204,	//闇のHPが1.5倍（リーダースキル）
		HpUp_EFEW						= 300,	//炎水のHPが1.5倍（リーダースキル）
		HpUp_EFET						= 301,	//炎木のHPが1.5倍（リーダースキル）
		HpUp_EFEL						= 302,	//炎光のHPが1.5倍（リーダースキル）
		HpUp_EFED						= 303,	//炎闇のHPが1.5倍（リーダースキル）
		HpUp_EWET						= 304,	//水木のHPが1.5倍（リーダースキル）
		HpUp_EWEL						= 305,	//水光のHPが1.5倍（リーダースキル）
		HpUp_EWED						= 306,	//水闇のHPが1.5倍（リーダースキル）
		HpUp_ETEL						= 307,	//木光のHPが1.5倍（リーダースキル）
		HpUp_ETED						= 308,	//木闇のHPが1.5倍（リーダースキル）
		HpUp_ELED						= 309,	//光闇のHPが1.5倍（リーダースキル）
		AtkUp_TyA						= 400,	//格闘タイプ攻撃力が1.5倍（リーダースキル）
		AtkUp_TyP						= 401,	//体力タイプ攻撃力が1.5倍（リーダースキル）
		AtkUp_TyCo						= 402,	//コンボタイプ攻撃力が1.5倍（リーダースキル）
		AtkUp_TyCh						= 403,	//連鎖タイプ攻撃力が1.5倍（リーダースキル）
		HpUp_TyA						= 500,	//格闘タイプHPが1.5倍（リーダースキル）
		HpUp_TyP						= 501,	//体力タイプHPが1.5倍（リーダースキル）
		HpUp_TyCo						= 502,	//コンボタイプHPが1.5倍（リーダースキル）
		HpUp_TyCh						= 503,	//連鎖タイプHPが1.5倍（リーダースキル）
		AtkUp_T6T1						= 600,	//水ドラゴンの攻撃力が1.5倍（リーダースキル）
		AtkUp_T6T2						= 601,	//木ドラゴンの攻撃力が1.5倍（リーダースキル）
		AtkUp_T6T3						= 602,	//光ドラゴンの攻撃力が1.5倍（リーダースキル）
		AtkUp_T6T4						= 603,	//闇ドラゴンの攻撃力が1.5倍（リーダースキル）
		AtkUp_T6T5						= 604,	//降魔ドラゴンの攻撃力が1.5倍（リーダースキル）
		AtkUp_T6T7						= 605,	//属性皿の攻撃力が1.5倍（リーダースキル）
		AtkUp_T8T1						= 610,	//龍神の攻撃力が1.5倍（リーダースキル）
		AtkUp_T8T2						= 611,	//祭神の攻撃力が1.5倍（リーダースキル）
		AtkUp_T8T3						= 612,	//神獣の攻撃力が1.5倍（リーダースキル）
		AtkUp_T8T4						= 613,	//死神の攻撃力が1.5倍（リーダースキル）
		AtkUp_T8T5						= 614,	//戦神の攻撃力が1.5倍（リーダースキル）
		AtkUp_T8T7						= 615,	//格闘皿の攻撃力が1.5倍（リーダースキル）
		AtkUp_T9T1						= 620,	//水天使の攻撃力が1.5倍（リーダースキル）
		AtkUp_T9T2						= 621,	//木天使の攻撃力が1.5倍（リーダースキル）
		AtkUp_T9T3						= 622,	//光天使の攻撃力が1.5倍（リーダースキル）
		AtkUp_T9T4						= 623,	//闇天使の攻撃力が1.5倍（リーダースキル）
		AtkUp_T9T5						= 624,	//天魔の攻撃力が1.5倍（リーダースキル）
		AtkUp_T9T7						= 625,	//回復皿の攻撃力が1.5倍（リーダースキル）
		AtkUp_T6T1T2					= 700,	//水・木ドラゴンの攻撃力が1.5倍（リーダースキル）
		AtkUp_T6T1T3					= 701,	//水・光ドラゴンの攻撃力が1.5倍（リーダースキル）
		AtkUp_T6T1T4					= 702,	//水・闇ドラゴンの攻撃力が1.5倍（リーダースキル）
		AtkUp_T6T1T5					= 703,	//水・降魔ドラゴンの攻撃力が1.5倍（リーダースキル）
		AtkUp_T6T1T7					= 704,	//水ドラゴン・属性皿の攻撃力が1.5倍（リーダースキル）
		AtkUp_T6T2T3					= 705,	//木・光ドラゴンの攻撃力が1.5倍（リーダースキル）
		AtkUp_T6T2T4					= 706,	//木・闇ドラゴンの攻撃力が1.5倍（リーダースキル）
		AtkUp_T6T2T5					= 707,	//木・降魔ドラゴンの攻撃力が1.5倍（リーダースキル）
		AtkUp_T6T2T7					= 708,	//木ドラゴン・属性皿の攻撃力が1.5倍（リーダースキル）
		AtkUp_T6T3T4					= 709,	//光・闇ドラゴンの攻撃力が1.5倍（リーダースキル）
		AtkUp_T6T3T5					= 710,	//光・降魔ドラゴンの攻撃力が1.5倍（リーダースキル）
		AtkUp_T6T3T7					= 711,	//光ドラゴン・属性皿の攻撃力が1.5倍（リーダースキル）
		AtkUp_T6T4T5					= 712,	//闇・降魔ドラゴンの攻撃力が1.5倍（リーダースキル）
		AtkUp_T6T4T7					= 713,	//闇ドラゴン・属性皿の攻撃力が1.5倍（リーダースキル）
		AtkUp_T6T5T7					= 714,	//降魔ドラゴン・属性皿の攻撃力が1.5倍（リーダースキル）
		AtkUp_T8T1T2					= 720,	//龍神・祭神の攻撃力が1.5倍（リーダースキル）
		AtkUp_T8T1T3					= 721,	//龍神・神獣の攻撃力が1.5倍（リーダースキル）
		AtkUp_T8T1T4					= 722,	//龍神・死神の攻撃力が1.5倍（リーダースキル）
		AtkUp_T8T1T5					= 723,	//龍神・戦神の攻撃力が1.5倍（リーダースキル）
		AtkUp_T8T1T7					= 724,	//龍神・格闘皿の攻撃力が1.5倍（リーダースキル）
		AtkUp_T8T2T3					= 725,	//祭神・神獣の攻撃力が1.5倍（リーダースキル）
		AtkUp_T8T2T4					= 726,	//祭神・死神の攻撃力が1.5倍（リーダースキル）
		AtkUp_T8T2T5					= 727,	//祭神・戦神の攻撃力が1.5倍（リーダースキル）
		AtkUp_T8T2T7					= 728,	//祭神・格闘皿の攻撃力が1.5倍（リーダースキル）
		AtkUp_T8T3T4					= 729,	//神獣・死神の攻撃力が1.5倍（リーダースキル）
		AtkUp_T8T3T5					= 730,	//神獣・戦神の攻撃力が1.5倍（リーダースキル）
		AtkUp_T8T3T7					= 731,	//神獣・格闘皿の攻撃力が1.5倍（リーダースキル）
		AtkUp_T8T4T5					= 732,	//死神・戦神の攻撃力が1.5倍（リーダースキル）
		AtkUp_T8T4T7					= 733,	//死神・格闘皿の攻撃力が1.5倍（リーダースキル）
		AtkUp_T8T5T7					= 734,	//戦神・格闘皿の攻撃力が1.5倍（リーダースキル）
		AtkUp_T9T1T2					= 760,	//水・木天使の攻撃力が1.5倍（リーダースキル）
		AtkUp_T9T1T3					= 761,	//水・光天使の攻撃力が1.5倍（リーダースキル）
		AtkUp_T9T1T4					= 762,	//水・闇天使の攻撃力が1.5倍（リーダースキル）
		AtkUp_T9T1T5					= 763,	//水・天魔の攻撃力が1.5倍（リーダースキル）
		AtkUp_T9T1T7					= 764,	//水天使・回復皿の攻撃力が1.5倍（リーダースキル）
		AtkUp_T9T2T3					= 765,	//木・光天使の攻撃力が1.5倍（リーダースキル）
		AtkUp_T9T2T4					= 766,	//木・闇天使の攻撃力が1.5倍（リーダースキル）
		AtkUp_T9T2T5					= 767,	//木・天魔の攻撃力が1.5倍（リーダースキル）
		AtkUp_T9T2T7					= 768,	//木天使・回復皿の攻撃力が1.5倍（リーダースキル）
		AtkUp_T9T3T4					= 769,	//光・闇天使の攻撃力が1.5倍（リーダースキル）
		AtkUp_T9T3T5					= 770,	//光・天魔の攻撃力が1.5倍（リーダースキル）
		AtkUp_T9T3T7					= 771,	//光天使・回復皿の攻撃力が1.5倍（リーダースキル）
		AtkUp_T9T4T5					= 772,	//闇・天魔の攻撃力が1.5倍（リーダースキル）
		AtkUp_T9T4T7					= 773,	//闇天使・回復皿の攻撃力が1.5倍（リーダースキル）
		AtkUp_T9T5T7					= 774,	//天魔・回復皿の攻撃力が1.5倍（リーダースキル）
		AtkUp_UpTo4						= 800,	//特定キャラの攻撃力が1.5倍（リーダースキル）
		HpUp_UpTo4						= 810,	//特定キャラのHPが1.5倍（リーダースキル）
		AtkUp_Turn_All					= 1000,	//全属性の攻撃力が1.5倍（ターン+1、リーダースキル）
		HpRec_Turn_All					= 1001,	//全属性のHP回復が3倍（ターン+3、リーダースキル）
		AtkHp_Trun_All					= 1002,	//全属性の攻撃・HP回復が倍増（ターン+2、リーダースキル）
		Explo_Dead						= 1100,	//他属性で攻撃したら敵即死（リーダースキル）
		HpRec_Coin						= 1200,	//コインを拾うとHP回復（リーダースキル）
		AtkUp_Com3Times					= 1300,	//炎2・+3コンボ以上は攻撃力1.1倍UP（リーダースキル）
		AtkUp_Com5Times					= 1301,	//炎3・+5コンボ以上は攻撃力1.2倍UP（リーダースキル）
		AtkUp_Com10Times				= 1302,	//炎4・+10コンボ以上は攻撃力1.5倍UP（リーダースキル）
		HpRec_Com10Over					= 1400,	//水2・+3コンボ以上はHP回復2倍UP（リーダースキル）
		HpRec_Com20Over					= 1401,	//水3・+20コンボ以上は攻撃力1.2倍UP（リーダースキル）
		HpRec_Com30Over					= 1402,	//水4・+30コンボ以上は攻撃力1.5倍UP（リーダースキル）
		Explo_Chain2_EF					= 1500,	//炎属性2鎖以上で敵即死（リーダースキル）
		Explo_Chain2_EW					= 1501,	//水属性2鎖以上で敵即死（リーダースキル）
		Explo_Chain2_ET					= 1502,	//木属性2鎖以上で敵即死（リーダースキル）
		Explo_Chain2_EL					= 1503,	//光属性2鎖以上で敵即死（リーダースキル）
		Explo_Chain2_ED					= 1504,	//闇属性2鎖以上で敵即死（リーダースキル）
		Explo_Chain3_EF					= 1510,	//炎属性3鎖以上で敵即死（リーダースキル）
		Explo_Chain3_EW					= 1511,	//水属性3鎖以上で敵即死（リーダースキル）
		Explo_Chain3_ET					= 1512,	//木属性3鎖以上で敵即死（リーダースキル）
		Explo_Chain3_EL					= 1513,	//光属性3鎖以上で敵即死（リーダースキル）
		Explo_Chain3_ED					= 1514,	//闇属性3鎖以上で敵即死（リーダースキル）
		Explo_Chain4_EF					= 1520,	//炎属性4鎖以上で敵即死（リーダースキル）
		Explo_Chain4_EW					= 1521,	//水属性4鎖以上で敵即死（リーダースキル）
		Explo_Chain4_ET					= 1522,	//木属性4鎖以上で敵即死（リーダースキル）
		Explo_Chain4_EL					= 1523,	//光属性4鎖以上で敵即死（リーダースキル）
		Explo_Chain4_ED					= 1524,	//闇属性4鎖以上で敵即死（リーダースキル）
		AtkUp_Kill						= 1600,	//敵を1体倒すと攻撃力が35％上昇（リーダースキル）
		HpRec_Kill						= 1610,	//敵を4体倒すとHPが全回復（リーダースキル）
	}

	/// <summary>
	/// Always is 0, so an unset field means Always; Tutorial sits apart at 99.
	/// </summary>
	public enum LoadTimingType : long
	{
		Always							= 0,
		First							= 1,
		EachTime						= 2,
		Tutorial						= 99,
	}

	/// <summary>
	/// None is 0; SetLocked and ResetLocked are separate codes, not bit flags, so they are not
	/// combined with |.
	/// </summary>
	public enum MonsterFlag : long
	{
		None							= 0,
		SetLocked						= 1,
		ResetLocked						= 2,
	}

	/// <summary>
	/// Target type of the cast in User's constructor; codes outside 0 to 10 still cast and show as
	/// plain numbers.
	/// </summary>
	public enum MonsterType : long
	{
		None							= 0,
		Attack							= 1,
		PhysicalFitness					= 2,
		combo							= 3,
		chain							= 4,
		HpAddition						= 5,
		AtkAddition						= 6,
		HpAndAtkAddition				= 7,
		Ring							= 8,
		Material						= 9,
		Normal							= 10,
	}

	/// <summary>
	/// None is 0 and the other pop items are 1 to 3.
	/// </summary>
	public enum PopItem : long
	{
		None							= 0,
		Potion							= 1,
		Huge							= 2,
		Guard							= 3,
	}

	/// <summary>
	/// None is 0; Alive, Dead and Escape follow as 1 to 3.
	/// </summary>
	public enum RaidAliveStatus : long
	{
		None							= 0,
		Alive							= 1,
		Dead							= 2,
		Escape							= 3,
	}

	/// <summary>
	/// Starts at Normal = 0, so an unset field means a normal attack.
	/// </summary>
	public enum RaidAttackType : long
	{
		Normal							= 0,
		FullPower						= 1,
	}

	/// <summary>
	/// RaidData casts end_status into this; None (0) is what an unset field holds.
	/// </summary>
	public enum RaidEndStatus : long
	{
		None							= 0,
		Win								= 1,
		Awake							= 2,
		Lose							= 3,
	}

	/// <summary>
	/// None is 0; the summon states are 1 to 3.
	/// </summary>
	public enum RaidSummonStatus : long
	{
		None							= 0,
		Self							= 1,
		Rescue							= 2,
		NeedRescue						= 3,
	}

	/// <summary>
	/// Free is 0, so an unset range type means Free.
	/// </summary>
	public enum RankingRangeType : long
	{
		Free							= 0,
		Top								= 1,
		Self							= 2,
	}

	/// <summary>
	/// All is 0 and Friend is 1.
	/// </summary>
	public enum RankingSearchType : long
	{
		All								= 0,
		Friend							= 1,
	}

	/// <summary>
	/// Battle is 0, so an unset ranking type means Battle.
	/// </summary>
	public enum RankingType : long
	{
		Battle							= 0,
		Raid							= 1,
		PvP								= 2,
	}

	/// <summary>
	/// Receipt is 0 and Sender is 1, so an unset field means Receipt.
	/// </summary>
	public enum RequestFriendSender : long
	{
		Receipt							= 0,
		Sender							= 1,
	}

	/// <summary>
	/// Has no 0 member, so the default value of Reward has no name.
	/// </summary>
	public enum Reward : long
	{
		Gold							= 1,
		Suberi							= 2,
	}

	/// <summary>
	/// None is 0; the three shop kinds are 1 to 3.
	/// </summary>
	public enum ShopType : long
	{
		None							= 0,
		BuyGem							= 1,
		ExchangeGem						= 2,
		ExchangeGear					= 3,
	}

	/// <summary>
	/// Shares 10, 20 and 30 with WaveType but with other names at 10 and 20, so a code means
	/// different things depending on which enum it is cast to.
	/// </summary>
	public enum StageType : long
	{
		None							= 0,
		Normal							= 1,
		MediumBoss						= 10,
		Boss							= 20,
		Skit							= 30,
	}

	/// <summary>
	/// None is 0 and RequestUserFriend is 1.
	/// </summary>
	public enum TimestampType : long
	{
		None							= 0,
		RequestUserFriend				= 1,
	}

	/// <summary>
	/// 1 to 10 form a numbered sequence ending at End, while 100 upward are separate steps grouped
	/// in tens by feature, such as 130 to 133 for the raid steps and 140 to 142 for PvP.
	/// </summary>
	public enum TutorialStep : long
	{
		MissionStart					= 1,
		MissionTap						= 2,
		MissionChain					= 3,
		MissionBoss						= 4,
		MissionEnd						= 5,
		MissionResult					= 6,
		GachaEnd						= 7,
		NameChangeStart					= 8,
		NameChangeEnd					= 9,
		End								= 10,
		Assistant						= 100,
		Treasure						= 101,
		Bingo							= 102,
		Gear							= 103,
		Skill_Up						= 110,
		EventArea						= 120,
		RaidOpen						= 130,
		RaidTop							= 131,
		RaidRescue						= 132,
		RaidBravo						= 133,
		PvP0							= 140,
		PvP1							= 141,
		PvP2							= 142,
	}

	/// <summary>
	/// Boss is 10 here, whereas StageType uses 10 for MediumBoss and 20 for Boss, so the same
	/// number must not be moved between the two enums.
	/// </summary>
	public enum WaveType : long
	{
		None							= 0,
		Normal							= 1,
		Boss							= 10,
		Bonus							= 20,
		Skit							= 30,
	}
}
