/*
 * Holds another player's profile together with a snapshot of their leader monster and its tap, AI
 * and leader skills, and converts it to and from rows of the other_user table. setSchema declares
 * 53 columns, all typed TEXT, with id as the primary key. serialize turns each property into a
 * string Column and base64-encodes eleven free-text fields. parse copies a dictionary back into
 * the properties, parsing numbers and flags, but leaves those eleven fields exactly as they
 * arrive, so decode must run after it to turn them back into readable text. Each column name is
 * written out in setSchema, serialize and parse, and the three spellings must stay identical.
 */
namespace Dalledex.Model
{
	using UnityLibs;
	using System.Collections.Generic;

	/// <summary>
	/// OtherUserモデル
	/// </summary>
	public class OtherUser : ModelBase
	{
		/// <summary>
		/// Parameterless constructor; string properties stay null until parse or a caller assigns
		/// them, and serialize needs most of them non-null.
		/// </summary>
		public OtherUser() { }

		/// <summary>
		/// Table name used for every instance; the columns it holds are the ones listed in
		/// setSchema.
		/// </summary>
		public override string TableName {
			get { return "other_user"; }
		}

		/**
		 * Primary
		 */
		public string Id { get; set; }

		/**
		 * OtherUserのカラム。
		 */
		public string UserId { get; set; }
		/// <summary>
		/// Stored base64-encoded by serialize; after parse it holds whatever text the row carried
		/// until decode runs.
		/// </summary>
		public string Name { get; set; }
		public long Experience { get; set; }
		public long Level { get; set; }
		public string Message { get; set; }
		public string FriendMessage { get; set; }
		/// <summary>
		/// Written as bool.ToString(), which gives "True" or "False", and bool.Parse reads that
		/// form back.
		/// </summary>
		public bool IsFriend { get; set; }
		public bool IsFriendSns { get; set; }
		/// <summary>
		/// Kept as plain text, never encoded; parse fills in the default DateTime's text when the
		/// key is absent.
		/// </summary>
		public string LatestDate { get; set; }
		public long PartyRank { get; set; }
		public string PartyRankName { get; set; }
		public string LeaderId { get; set; }
		public string LeaderMonsterId { get; set; }
		public string LeaderMonsterModelId { get; set; }
		/// <summary>
		/// Persisted as its underlying number: serialize casts it to long and parse casts the
		/// parsed long back, so a number with no named member still round-trips unchanged.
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
		public long LeaderRarity { get; set; }
		public long LeaderCost { get; set; }
		public long LeaderGear { get; set; }
		public string TapSkillId { get; set; }
		public string TapSkillName { get; set; }
		public string TapSkillType { get; set; }
		public string TapSkillDescription { get; set; }
		public string AiSkillId { get; set; }
		public string AiSkillName { get; set; }
		public string AiSkillType { get; set; }
		public string AiSkillDescription { get; set; }
		public string LeaderSkillId { get; set; }
		public string LeaderSkillName { get; set; }
		public string LeaderSkillDescription { get; set; }
		/// <summary>
		/// Optional in parse input, as are the 2 and 3 variants; an absent key yields string.Empty
		/// rather than an exception.
		/// </summary>
		public string LeaderSkillEffectType { get; set; }
		public string LeaderSkillEffectType2 { get; set; }
		public string LeaderSkillEffectType3 { get; set; }
		/// <summary>
		/// Required in parse input, unlike the three effect types above it, and never
		/// base64-encoded.
		/// </summary>
		public string LeaderSkillEffectValue { get; set; }
		public long LeaderSellPrice { get; set; }
		public long LeaderMaterialExperience { get; set; }
		public long LibraryIndex { get; set; }

		/// <summary>
		/// Ignores param and builds its own list. Every column, numeric and boolean ones included,
		/// is declared TEXT, so values come back as strings and parse converts them. A new property
		/// needs a matching entry here, in serialize and in parse, plus in decode if it is encoded.
		/// </summary>
		override protected void setSchema(List<Schema> param)
		{
			List<Schema> schemas = new List<Schema>();
			// id is the only column carrying the primary-key attribute.
			schemas.Add(new Schema("TEXT", "id", Schema.Attribute.PRIMARY_KEY));
			schemas.Add(new Schema("TEXT", "user_id"));
			schemas.Add(new Schema("TEXT", "name"));
			schemas.Add(new Schema("TEXT", "experience"));
			schemas.Add(new Schema("TEXT", "level"));
			schemas.Add(new Schema("TEXT", "message"));
			schemas.Add(new Schema("TEXT", "friend_message"));
			schemas.Add(new Schema("TEXT", "is_friend"));
			schemas.Add(new Schema("TEXT", "is_friend_sns"));
			schemas.Add(new Schema("TEXT", "latest_date"));
			schemas.Add(new Schema("TEXT", "party_rank"));
			schemas.Add(new Schema("TEXT", "party_rank_name"));
			schemas.Add(new Schema("TEXT", "leader_id"));
			schemas.Add(new Schema("TEXT", "leader_monster_id"));
			schemas.Add(new Schema("TEXT", "leader_monster_model_id"));
			schemas.Add(new Schema("TEXT", "leader_type"));
			schemas.Add(new Schema("TEXT", "leader_name"));
			schemas.Add(new Schema("TEXT", "leader_tribe"));
			schemas.Add(new Schema("TEXT", "leader_level"));
			schemas.Add(new Schema("TEXT", "leader_max_level"));
			schemas.Add(new Schema("TEXT", "leader_experience"));
			schemas.Add(new Schema("TEXT", "leader_next_experience"));
			schemas.Add(new Schema("TEXT", "leader_experience_rate"));
			schemas.Add(new Schema("TEXT", "leader_hp"));
			schemas.Add(new Schema("TEXT", "leader_hp_addition"));
			schemas.Add(new Schema("TEXT", "leader_attack"));
			schemas.Add(new Schema("TEXT", "leader_attack_addition"));
			schemas.Add(new Schema("TEXT", "leader_defence"));
			schemas.Add(new Schema("TEXT", "leader_defence_addition"));
			schemas.Add(new Schema("TEXT", "leader_power_up_count"));
			schemas.Add(new Schema("TEXT", "leader_skill_up_count"));
			schemas.Add(new Schema("TEXT", "leader_element"));
			schemas.Add(new Schema("TEXT", "leader_rarity"));
			schemas.Add(new Schema("TEXT", "leader_cost"));
			schemas.Add(new Schema("TEXT", "leader_gear"));
			schemas.Add(new Schema("TEXT", "tap_skill_id"));
			schemas.Add(new Schema("TEXT", "tap_skill_name"));
			schemas.Add(new Schema("TEXT", "tap_skill_type"));
			schemas.Add(new Schema("TEXT", "tap_skill_description"));
			schemas.Add(new Schema("TEXT", "ai_skill_id"));
			schemas.Add(new Schema("TEXT", "ai_skill_name"));
			schemas.Add(new Schema("TEXT", "ai_skill_type"));
			schemas.Add(new Schema("TEXT", "ai_skill_description"));
			schemas.Add(new Schema("TEXT", "leader_skill_id"));
			schemas.Add(new Schema("TEXT", "leader_skill_name"));
			schemas.Add(new Schema("TEXT", "leader_skill_description"));
			schemas.Add(new Schema("TEXT", "leader_skill_effect_type"));
			schemas.Add(new Schema("TEXT", "leader_skill_effect_type2"));
			schemas.Add(new Schema("TEXT", "leader_skill_effect_type3"));
			schemas.Add(new Schema("TEXT", "leader_skill_effect_value"));
			schemas.Add(new Schema("TEXT", "leader_sell_price"));
			schemas.Add(new Schema("TEXT", "leader_material_experience"));
			schemas.Add(new Schema("TEXT", "library_index"));
			// Passes the list built here, not the incoming param, to the base implementation.
			base.setSchema(schemas);
		}

		/// <summary>
		/// Builds one Column per property, in the same order as setSchema, converting numbers,
		/// flags and the enum to strings. Free text is passed through encodeBase64. Any string
		/// property read through ToString throws NullReferenceException if it is null.
		/// </summary>
		override public List<Column> serialize()
		{
			var bt = this;

			List<Column> cols = new List<Column>();
			// Id and UserId go in without ToString, so a null value reaches Column unchanged
			// instead of throwing here.
			cols.Add(new Column("id", Id));
			cols.Add(new Column("user_id", UserId));
			// First of eleven encodeBase64 fields; decode reverses exactly the same eleven, so
			// adding or removing one here needs the same change there.
			cols.Add(new Column("name", encodeBase64(Name.ToString())));
			cols.Add(new Column("experience", Experience.ToString()));
			cols.Add(new Column("level", Level.ToString()));
			cols.Add(new Column("message", encodeBase64(Message.ToString())));
			cols.Add(new Column("friend_message", encodeBase64(FriendMessage.ToString())));
			// bool.ToString produces "True" or "False"; parse relies on bool.Parse accepting that
			// form.
			cols.Add(new Column("is_friend", IsFriend.ToString()));
			cols.Add(new Column("is_friend_sns", IsFriendSns.ToString()));
			// LatestDate is stored as plain text, unlike the names and messages around it.
			cols.Add(new Column("latest_date", LatestDate.ToString()));
			cols.Add(new Column("party_rank", PartyRank.ToString()));
			cols.Add(new Column("party_rank_name", encodeBase64(PartyRankName.ToString())));
			cols.Add(new Column("leader_id", LeaderId.ToString()));
			cols.Add(new Column("leader_monster_id", LeaderMonsterId.ToString()));
			cols.Add(new Column("leader_monster_model_id", LeaderMonsterModelId.ToString()));
			cols.Add(new Column("leader_type", ((long)LeaderType).ToString()));
			cols.Add(new Column("leader_name", encodeBase64(LeaderName.ToString())));
			cols.Add(new Column("leader_tribe", LeaderTribe.ToString()));
			cols.Add(new Column("leader_level", LeaderLevel.ToString()));
			cols.Add(new Column("leader_max_level", LeaderMaxLevel.ToString()));
			cols.Add(new Column("leader_experience", LeaderExperience.ToString()));
			cols.Add(new Column("leader_next_experience", LeaderNextExperience.ToString()));
			cols.Add(new Column("leader_experience_rate", LeaderExperienceRate.ToString()));
			cols.Add(new Column("leader_hp", LeaderHp.ToString()));
			cols.Add(new Column("leader_hp_addition", LeaderHpAddition.ToString()));
			cols.Add(new Column("leader_attack", LeaderAttack.ToString()));
			cols.Add(new Column("leader_attack_addition", LeaderAttackAddition.ToString()));
			cols.Add(new Column("leader_defence", LeaderDefence.ToString()));
			cols.Add(new Column("leader_defence_addition", LeaderDefenceAddition.ToString()));
			cols.Add(new Column("leader_power_up_count", LeaderPowerUpCount.ToString()));
			cols.Add(new Column("leader_skill_up_count", LeaderSkillUpCount.ToString()));
			cols.Add(new Column("leader_element", LeaderElement.ToString()));
			cols.Add(new Column("leader_rarity", LeaderRarity.ToString()));
			cols.Add(new Column("leader_cost", LeaderCost.ToString()));
			cols.Add(new Column("leader_gear", LeaderGear.ToString()));
			cols.Add(new Column("tap_skill_id", TapSkillId.ToString()));
			cols.Add(new Column("tap_skill_name", encodeBase64(TapSkillName.ToString())));
			// Ids, skill types and effect fields are written as plain text; only names and
			// descriptions are encoded.
			cols.Add(new Column("tap_skill_type", TapSkillType.ToString()));
			cols.Add(new Column("tap_skill_description", encodeBase64(TapSkillDescription.ToString())));
			cols.Add(new Column("ai_skill_id", AiSkillId.ToString()));
			cols.Add(new Column("ai_skill_name", encodeBase64(AiSkillName.ToString())));
			cols.Add(new Column("ai_skill_type", AiSkillType.ToString()));
			cols.Add(new Column("ai_skill_description", encodeBase64(AiSkillDescription.ToString())));
			cols.Add(new Column("leader_skill_id", LeaderSkillId.ToString()));
			cols.Add(new Column("leader_skill_name", encodeBase64(LeaderSkillName.ToString())));
			cols.Add(new Column("leader_skill_description", encodeBase64(LeaderSkillDescription.ToString())));
			cols.Add(new Column("leader_skill_effect_type", LeaderSkillEffectType.ToString()));
			cols.Add(new Column("leader_skill_effect_type2", LeaderSkillEffectType2.ToString()));
			cols.Add(new Column("leader_skill_effect_type3", LeaderSkillEffectType3.ToString()));
			cols.Add(new Column("leader_skill_effect_value", LeaderSkillEffectValue.ToString()));
			cols.Add(new Column("leader_sell_price", LeaderSellPrice.ToString()));
			cols.Add(new Column("leader_material_experience", LeaderMaterialExperience.ToString()));
			cols.Add(new Column("library_index", LibraryIndex.ToString()));
			// Hands the finished list to the serialize(List<Column>) overload on this same
			// instance.
			return bt.serialize(cols);
		}

		/// <summary>
		/// Fills every property from a dictionary keyed by column name. Numbers go through
		/// long.Parse and flags through bool.Parse, so non-numeric text throws FormatException. A
		/// missing required key throws KeyNotFoundException, and a null value throws
		/// NullReferenceException on ToString. Encoded text is copied verbatim, so call decode
		/// afterwards.
		/// </summary>
		override public void parse(Dictionary<string, object> param)
		{
			// Receives the untouched dictionary before any property is assigned.
			checkDelete(param);
			Id = param["id"].ToString();
			UserId = param["user_id"].ToString();
			Name = param["name"].ToString();
			Experience = long.Parse(param["experience"].ToString());
			Level = long.Parse(param["level"].ToString());
			Message = param["message"].ToString();
			FriendMessage = param["friend_message"].ToString();
			// bool.Parse ignores case, so "true" and "True" both work, but "1" or "0" throws
			// FormatException.
			IsFriend = bool.Parse(param["is_friend"].ToString());
			IsFriendSns = bool.Parse(param["is_friend_sns"].ToString());
			// latest_date may be absent; the fallback is the text of new DateTime(), the minimum
			// date formatted with the current culture, so its exact text varies by locale.
			LatestDate = param.ContainsKey("latest_date") ? param["latest_date"].ToString() : new System.DateTime().ToString();
			PartyRank = long.Parse(param["party_rank"].ToString());
			PartyRankName = param["party_rank_name"].ToString();
			LeaderId = param["leader_id"].ToString();
			LeaderMonsterId = param["leader_monster_id"].ToString();
			LeaderMonsterModelId = param["leader_monster_model_id"].ToString();
			// The long read here is cast straight to gv.MonsterType without a range check.
			LeaderType = (gv.MonsterType)(long.Parse(param["leader_type"].ToString()));
			LeaderName = param["leader_name"].ToString();
			LeaderTribe = long.Parse(param["leader_tribe"].ToString());
			LeaderLevel = long.Parse(param["leader_level"].ToString());
			LeaderMaxLevel = long.Parse(param["leader_max_level"].ToString());
			LeaderExperience = long.Parse(param["leader_experience"].ToString());
			LeaderNextExperience = long.Parse(param["leader_next_experience"].ToString());
			LeaderExperienceRate = long.Parse(param["leader_experience_rate"].ToString());
			LeaderHp = long.Parse(param["leader_hp"].ToString());
			LeaderHpAddition = long.Parse(param["leader_hp_addition"].ToString());
			LeaderAttack = long.Parse(param["leader_attack"].ToString());
			LeaderAttackAddition = long.Parse(param["leader_attack_addition"].ToString());
			LeaderDefence = long.Parse(param["leader_defence"].ToString());
			LeaderDefenceAddition = long.Parse(param["leader_defence_addition"].ToString());
			LeaderPowerUpCount = long.Parse(param["leader_power_up_count"].ToString());
			LeaderSkillUpCount = long.Parse(param["leader_skill_up_count"].ToString());
			LeaderElement = long.Parse(param["leader_element"].ToString());
			LeaderRarity = long.Parse(param["leader_rarity"].ToString());
			LeaderCost = long.Parse(param["leader_cost"].ToString());
			LeaderGear = long.Parse(param["leader_gear"].ToString());
			TapSkillId = param["tap_skill_id"].ToString();
			TapSkillName = param["tap_skill_name"].ToString();
			TapSkillType = param["tap_skill_type"].ToString();
			TapSkillDescription = param["tap_skill_description"].ToString();
			AiSkillId = param["ai_skill_id"].ToString();
			AiSkillName = param["ai_skill_name"].ToString();
			AiSkillType = param["ai_skill_type"].ToString();
			AiSkillDescription = param["ai_skill_description"].ToString();
			LeaderSkillId = param["leader_skill_id"].ToString();
			LeaderSkillName = param["leader_skill_name"].ToString();
			LeaderSkillDescription = param["leader_skill_description"].ToString();
			// These three effect-type keys are the only optional ones besides latest_date; each
			// falls back to string.Empty.
			LeaderSkillEffectType = param.ContainsKey("leader_skill_effect_type") ? param["leader_skill_effect_type"].ToString() : string.Empty;
			LeaderSkillEffectType2 = param.ContainsKey("leader_skill_effect_type2") ? param["leader_skill_effect_type2"].ToString() : string.Empty;
			LeaderSkillEffectType3 = param.ContainsKey("leader_skill_effect_type3") ? param["leader_skill_effect_type3"].ToString() : string.Empty;
			// Required key, so rows missing it fail here even though the effect types above were
			// tolerated.
			LeaderSkillEffectValue = param["leader_skill_effect_value"].ToString();
			LeaderSellPrice = long.Parse(param["leader_sell_price"].ToString());
			LeaderMaterialExperience = long.Parse(param["leader_material_experience"].ToString());
			// LibraryIndex is read last; no step after it validates the object as a whole.
			LibraryIndex = long.Parse(param["library_index"].ToString());
		}

		/// <summary>
		/// Replaces each of the eleven base64 fields with ModelBase.decodeBase64's result in place.
		/// Running it twice decodes twice, so it belongs once after each parse. Fields that
		/// serialize leaves unencoded are not touched.
		/// </summary>
		override public void decode()
		{
			Name = ModelBase.decodeBase64(Name);
			Message = ModelBase.decodeBase64(Message);
			FriendMessage = ModelBase.decodeBase64(FriendMessage);
			PartyRankName = ModelBase.decodeBase64(PartyRankName);
			LeaderName = ModelBase.decodeBase64(LeaderName);
			TapSkillName = ModelBase.decodeBase64(TapSkillName);
			TapSkillDescription = ModelBase.decodeBase64(TapSkillDescription);
			AiSkillName = ModelBase.decodeBase64(AiSkillName);
			AiSkillDescription = ModelBase.decodeBase64(AiSkillDescription);
			LeaderSkillName = ModelBase.decodeBase64(LeaderSkillName);
			LeaderSkillDescription = ModelBase.decodeBase64(LeaderSkillDescription);
		}
	}
}
