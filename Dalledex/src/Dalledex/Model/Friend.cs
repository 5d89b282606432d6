/*
 * Maps one friend record, together with the stats and skills of that friend's leader monster, to
 * and from a local table named "friend" whose columns are all TEXT. setSchema declares the
 * columns. serialize turns the properties into name/value columns, and parse fills the properties
 * from a dictionary keyed by the same column names. decode then turns the Base64-stored text
 * fields back into readable strings. Nine free-text fields are Base64-encoded on the way out and
 * are still encoded right after parse, so a single decode call must follow parse before those
 * strings are shown. Numbers, booleans and the leader type travel as their ToString text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dalledex.Model
{
	/// <summary>
	/// Persistable model that overrides ModelBase's table name, column list and conversion hooks;
	/// every property is a plain auto-property with no validation.
	/// </summary>
	public class Friend : ModelBase
	{
		public Friend()
		{
		}

		/// <summary>
		/// Constant table name shared by every Friend row.
		/// </summary>
		public override string TableName
		{
			get { return "friend"; }
		}

		/// <summary>
		/// Primary key column id; serialize passes it, like UserId, without calling ToString on it.
		/// </summary>
		public string Id { get; set; }

		public string UserId { get; set; }

		/// <summary>
		/// Plain text in memory once decode has run; Base64 in the stored column.
		/// </summary>
		public string Name { get; set; }

		public long Experience { get; set; }

		public long Level { get; set; }

		public string Message { get; set; }

		public string FriendMessage { get; set; }

		public bool IsFriend { get; set; }

		public bool IsFriendSns { get; set; }

		/// <summary>
		/// Kept as an unparsed string in both directions, so no date format is checked.
		/// </summary>
		public string LatestDate { get; set; }

		public long PartyRank { get; set; }

		public string PartyRankName { get; set; }

		public string FriendCode { get; set; }

		public string LeaderId { get; set; }

		public string LeaderMonsterId { get; set; }

		public string LeaderMonsterModelId { get; set; }

		/// <summary>
		/// Stored as the enum's numeric value cast to long; parse casts the parsed number back.
		/// </summary>
		public gv.MonsterType LeaderType { get; set; }

		public string LeaderName { get; set; }

		public long LeaderTribe { get; set; }

		public long LeaderLevel { get; set; }

		public long LeaderMaxLevel { get; set; }

		public long LeaderExperience { get; set; }

		public long LeaderNextExperience { get; set; }

		public long LeaderExperienceRate { get; set; }

		public long LeaderHp { get; set; }

		public long LeaderHpAddition { get; set; }

		public long LeaderAttack { get; set; }

		public long LeaderAttackAddition { get; set; }

		public long LeaderDefence { get; set; }

		public long LeaderDefenceAddition { get; set; }

		public long LeaderPowerUpCount { get; set; }

		public long LeaderSkillUpCount { get; set; }

		public long LeaderElement { get; set; }

		public long LeaderRarity{ get; set; }

		public long LeaderCost { get; set; }

		public long LeaderGear { get; set; }

		public string TapSkillId { get; set; }

		public string TapSkillName{ get; set; }

		public string TapSkillDescription{ get; set; }

		public string LeaderSkillId{ get; set; }

		public string LeaderSkillName{ get; set; }

		public string LeaderSkillDescription{ get; set; }

		/// <summary>
		/// Unlike the skill name and description, this text is neither Base64-encoded by serialize
		/// nor decoded by decode.
		/// </summary>
		public string LeaderSkillEffectValue{ get; set; }

		public long LeaderSellPrice { get; set; }

		public long LeaderMaterialExperience { get; set; }



		/// <summary>
		/// Builds the full column list and hands it to the base implementation. Every column is
		/// declared TEXT, so numbers and booleans are stored as their string forms and converted
		/// back in parse.
		/// </summary>
		protected override void setSchema(List<UnityLibs.Schema> param)
		{
			var schema = new List<UnityLibs.Schema>();
			// id is the only column with an attribute, marking it as the primary key, so each
			// friend id identifies one row.
			schema.Add(new UnityLibs.Schema("TEXT", "id", new UnityLibs.Schema.Attribute[]{ UnityLibs.Schema.Attribute.PRIMARY_KEY }));
			schema.Add(new UnityLibs.Schema("TEXT", "user_id"));
			schema.Add(new UnityLibs.Schema("TEXT", "name"));
			schema.Add(new UnityLibs.Schema("TEXT", "experience"));
			schema.Add(new UnityLibs.Schema("TEXT", "level"));
			schema.Add(new UnityLibs.Schema("TEXT", "message"));
			schema.Add(new UnityLibs.Schema("TEXT", "friend_message"));
			schema.Add(new UnityLibs.Schema("TEXT", "is_friend"));
			schema.Add(new UnityLibs.Schema("TEXT", "is_friend_sns"));
			schema.Add(new UnityLibs.Schema("TEXT", "start_date"));
			schema.Add(new UnityLibs.Schema("TEXT", "latest_date"));
			schema.Add(new UnityLibs.Schema("TEXT", "party_rank"));
			schema.Add(new UnityLibs.Schema("TEXT", "party_rank_name"));
			schema.Add(new UnityLibs.Schema("TEXT", "friend_code"));
			schema.Add(new UnityLibs.Schema("TEXT", "leader_id"));
			schema.Add(new UnityLibs.Schema("TEXT", "leader_monster_id"));
			schema.Add(new UnityLibs.Schema("TEXT", "leader_monster_model_id"));
			schema.Add(new UnityLibs.Schema("TEXT", "leader_type"));
			schema.Add(new UnityLibs.Schema("TEXT", "leader_name"));
			schema.Add(new UnityLibs.Schema("TEXT", "leader_tribe"));
			schema.Add(new UnityLibs.Schema("TEXT", "leader_level"));
			schema.Add(new UnityLibs.Schema("TEXT", "leader_max_level"));
			schema.Add(new UnityLibs.Schema("TEXT", "leader_experience"));
			schema.Add(new UnityLibs.Schema("TEXT", "leader_next_experience"));
			schema.Add(new UnityLibs.Schema("TEXT", "leader_experience_rate"));
			schema.Add(new UnityLibs.Schema("TEXT", "leader_hp"));
			schema.Add(new UnityLibs.Schema("TEXT", "leader_hp_addition"));
			schema.Add(new UnityLibs.Schema("TEXT", "leader_attack"));
			schema.Add(new UnityLibs.Schema("TEXT", "leader_attack_addition"));
			schema.Add(new UnityLibs.Schema("TEXT", "leader_defence"));
			schema.Add(new UnityLibs.Schema("TEXT", "leader_defence_addition"));
			schema.Add(new UnityLibs.Schema("TEXT", "leader_power_up_count"));
			schema.Add(new UnityLibs.Schema("TEXT", "leader_skill_up_count"));
			schema.Add(new UnityLibs.Schema("TEXT", "leader_element"));
			schema.Add(new UnityLibs.Schema("TEXT", "leader_rarity"));
			schema.Add(new UnityLibs.Schema("TEXT", "leader_cost"));
			schema.Add(new UnityLibs.Schema("TEXT", "leader_gear"));
			schema.Add(new UnityLibs.Schema("TEXT", "tap_skill_id"));
			schema.Add(new UnityLibs.Schema("TEXT", "tap_skill_name"));
			schema.Add(new UnityLibs.Schema("TEXT", "tap_skill_description"));
			schema.Add(new UnityLibs.Schema("TEXT", "leader_skill_id"));
			schema.Add(new UnityLibs.Schema("TEXT", "leader_skill_name"));
			schema.Add(new UnityLibs.Schema("TEXT", "leader_skill_description"));
			schema.Add(new UnityLibs.Schema("TEXT", "leader_skill_effect_value"));
			schema.Add(new UnityLibs.Schema("TEXT", "leader_sell_price"));
			schema.Add(new UnityLibs.Schema("TEXT", "leader_material_experience"));
			// Hands the finished list to ModelBase in the order the columns were added here.
			base.setSchema (schema);
		}



		/// <summary>
		/// Produces one Column per stored field and passes the list to ModelBase's list-taking
		/// serialize overload, whose result is returned. Every field except Id and UserId is read
		/// through ToString, so each of those string properties must be non-null first or a
		/// NullReferenceException is thrown.
		/// </summary>
		public override List<UnityLibs.Column> serialize()
		{
			var model = this;
			var columns = new List<UnityLibs.Column>();
			columns.Add(new UnityLibs.Column("id", Id));
			columns.Add(new UnityLibs.Column("user_id", UserId));
			// The free-text fields (name, both messages, rank name, leader name, and the tap and
			// leader skill names and descriptions) go through encodeBase64, and decode reverses
			// exactly these nine.
			columns.Add(new UnityLibs.Column("name", encodeBase64(Name.ToString())));
			columns.Add(new UnityLibs.Column("experience", Experience.ToString()));
			columns.Add(new UnityLibs.Column("level", Level.ToString()));
			columns.Add(new UnityLibs.Column("message", encodeBase64(Message.ToString())));
			columns.Add(new UnityLibs.Column("friend_message", encodeBase64(FriendMessage.ToString())));
			// bool.ToString gives "True" or "False", which Boolean.Parse in parse reads back, so
			// true is stored as "True" and restored as true.
			columns.Add(new UnityLibs.Column("is_friend", IsFriend.ToString()));
			columns.Add(new UnityLibs.Column("is_friend_sns", IsFriendSns.ToString()));
			columns.Add(new UnityLibs.Column("party_rank", PartyRank.ToString()));
			columns.Add(new UnityLibs.Column("party_rank_name", encodeBase64(PartyRankName.ToString())));
			columns.Add(new UnityLibs.Column("friend_code", FriendCode.ToString()));
			columns.Add(new UnityLibs.Column("latest_date", LatestDate.ToString()));
			columns.Add(new UnityLibs.Column("leader_id", LeaderId.ToString()));
			columns.Add(new UnityLibs.Column("leader_monster_id", LeaderMonsterId.ToString()));
			columns.Add(new UnityLibs.Column("leader_monster_model_id", LeaderMonsterModelId.ToString()));
			// The enum is stored as its number: a LeaderType whose underlying value is 3 becomes
			// "3", and parse turns "3" back into the same member.
			columns.Add(new UnityLibs.Column("leader_type", ((long)LeaderType).ToString()));
			columns.Add(new UnityLibs.Column("leader_name", encodeBase64(LeaderName.ToString())));
			columns.Add(new UnityLibs.Column("leader_tribe", LeaderTribe.ToString()));
			columns.Add(new UnityLibs.Column("leader_level", LeaderLevel.ToString()));
			columns.Add(new UnityLibs.Column("leader_max_level", LeaderMaxLevel.ToString()));
			columns.Add(new UnityLibs.Column("leader_experience", LeaderExperience.ToString()));
			columns.Add(new UnityLibs.Column("leader_next_experience", LeaderNextExperience.ToString()));
			columns.Add(new UnityLibs.Column("leader_experience_rate", LeaderExperienceRate.ToString()));
			columns.Add(new UnityLibs.Column("leader_hp", LeaderHp.ToString()));
			columns.Add(new UnityLibs.Column("leader_hp_addition", LeaderHpAddition.ToString()));
			columns.Add(new UnityLibs.Column("leader_attack", LeaderAttack.ToString()));
			columns.Add(new UnityLibs.Column("leader_attack_addition", LeaderAttackAddition.ToString()));
			columns.Add(new UnityLibs.Column("leader_defence", LeaderDefence.ToString()));
			columns.Add(new UnityLibs.Column("leader_defence_addition", LeaderDefenceAddition.ToString()));
			columns.Add(new UnityLibs.Column("leader_power_up_count", LeaderPowerUpCount.ToString()));
			columns.Add(new UnityLibs.Column("leader_skill_up_count", LeaderSkillUpCount.ToString()));
			columns.Add(new UnityLibs.Column("leader_element", LeaderElement.ToString()));
			columns.Add(new UnityLibs.Column("leader_rarity", LeaderRarity.ToString()));
			columns.Add(new UnityLibs.Column("leader_cost", LeaderCost.ToString()));
			columns.Add(new UnityLibs.Column("leader_gear", LeaderGear.ToString()));
			columns.Add(new UnityLibs.Column("tap_skill_id", TapSkillId.ToString()));
			columns.Add(new UnityLibs.Column("tap_skill_name", encodeBase64(TapSkillName.ToString())));
			columns.Add(new UnityLibs.Column("tap_skill_description", encodeBase64(TapSkillDescription.ToString())));
			columns.Add(new UnityLibs.Column("leader_skill_id", LeaderSkillId.ToString()));
			columns.Add(new UnityLibs.Column("leader_skill_name", encodeBase64(LeaderSkillName.ToString())));
			columns.Add(new UnityLibs.Column("leader_skill_description", encodeBase64(LeaderSkillDescription.ToString())));
			columns.Add(new UnityLibs.Column("leader_skill_effect_value", LeaderSkillEffectValue.ToString()));
			columns.Add(new UnityLibs.Column("leader_sell_price", LeaderSellPrice.ToString()));
			columns.Add(new UnityLibs.Column("leader_material_experience", LeaderMaterialExperience.ToString()));
			// Delegates to the base overload; the result is whatever ModelBase builds from this
			// column list.
			return model.serialize(columns);
		}


		/// <summary>
		/// Fills every property from param, keyed by column name. Every key read here must be
		/// present, or the dictionary indexer throws KeyNotFoundException. Numeric fields must hold
		/// integer text such as "12", or Int64.Parse throws FormatException. Boolean fields must be
		/// "True" or "False", compared without regard to case. Strings are copied as stored, so the
		/// Base64 fields stay encoded until decode runs.
		/// </summary>
		public override void parse(Dictionary<string, object> param)
		{
			// checkDelete runs on the raw dictionary before any property is assigned.
			checkDelete(param);

			// Each value is read through ToString, so a null value in param throws here rather
			// than being stored as null.
			Id = param["id"].ToString();
			UserId = param["user_id"].ToString();
			Name = param["name"].ToString();
			Experience = Int64.Parse(param["experience"].ToString());
			Level = Int64.Parse(param["level"].ToString());
			Message = param["message"].ToString();
			FriendMessage = param["friend_message"].ToString();
			IsFriend = Boolean.Parse(param["is_friend"].ToString());
			IsFriendSns = Boolean.Parse(param["is_friend_sns"].ToString());
			PartyRank = Int64.Parse(param["party_rank"].ToString());
			PartyRankName = param["party_rank_name"].ToString();
			FriendCode = param["friend_code"].ToString();
			LatestDate = param["latest_date"].ToString();
			LeaderId = param["leader_id"].ToString();
			LeaderMonsterId = param["leader_monster_id"].ToString();
			LeaderMonsterModelId = param["leader_monster_model_id"].ToString();
			// Parsed as a long and then cast to the enum; an out-of-range number still yields a
			// LeaderType value with no error.
			LeaderType = (gv.MonsterType)Int64.Parse(param["leader_type"].ToString());
			LeaderName = param["leader_name"].ToString();
			LeaderTribe = Int64.Parse(param["leader_tribe"].ToString());
			LeaderLevel = Int64.Parse(param["leader_level"].ToString());
			LeaderMaxLevel = Int64.Parse(param["leader_max_level"].ToString());
			LeaderExperience = Int64.Parse(param["leader_experience"].ToString());
			LeaderNextExperience = Int64.Parse(param["leader_next_experience"].ToString());
			LeaderExperienceRate = Int64.Parse(param["leader_experience_rate"].ToString());
			LeaderHp = Int64.Parse(param["leader_hp"].ToString());
			LeaderHpAddition = Int64.Parse(param["leader_hp_addition"].ToString());
			LeaderAttack = Int64.Parse(param["leader_attack"].ToString());
			LeaderAttackAddition = Int64.Parse(param["leader_attack_addition"].ToString());
			LeaderDefence = Int64.Parse(param["leader_defence"].ToString());
			LeaderDefenceAddition = Int64.Parse(param["leader_defence_addition"].ToString());
			LeaderPowerUpCount = Int64.Parse(param["leader_power_up_count"].ToString());
			LeaderSkillUpCount = Int64.Parse(param["leader_skill_up_count"].ToString());
			LeaderElement = Int64.Parse(param["leader_element"].ToString());
			LeaderRarity= Int64.Parse(param["leader_rarity"].ToString());
			LeaderCost = Int64.Parse(param["leader_cost"].ToString());
			LeaderGear = Int64.Parse(param["leader_gear"].ToString());
			TapSkillId = param["tap_skill_id"].ToString();
			TapSkillName= param["tap_skill_name"].ToString();
			TapSkillDescription= param["tap_skill_description"].ToString();
			LeaderSkillId= param["leader_skill_id"].ToString();
			LeaderSkillName= param["leader_skill_name"].ToString();
			LeaderSkillDescription= param["leader_skill_description"].ToString();
			// Copied as stored, matching serialize, which wrote it without encoding.
			LeaderSkillEffectValue= param["leader_skill_effect_value"].ToString();
			LeaderSellPrice = Int64.Parse(param["leader_sell_price"].ToString());
			LeaderMaterialExperience = Int64.Parse(param["leader_material_experience"].ToString());
		}


		/// <summary>
		/// Replaces each of the nine Base64-stored text fields with its decoded string, in place.
		/// It is meant to run once after parse, because running it again would try to decode text
		/// that is already plain. The remaining string fields, such as Id, FriendCode and
		/// LeaderSkillEffectValue, are left untouched.
		/// </summary>
		public override void decode()
		{
			Name = decodeBase64(Name);
			Message = decodeBase64(Message);
			FriendMessage = decodeBase64(FriendMessage);
			PartyRankName = decodeBase64(PartyRankName);
			LeaderName = decodeBase64(LeaderName);
			TapSkillName = decodeBase64(TapSkillName);
			TapSkillDescription = decodeBase64(TapSkillDescription);
			LeaderSkillName = decodeBase64(LeaderSkillName);
			// Last of the nine; keep this list in step with the fields serialize wraps in
			// encodeBase64.
			LeaderSkillDescription = decodeBase64(LeaderSkillDescription);
		}
	}
}
