/*
 * Maps a record of user fields plus a snapshot of a leader monster to and from a row of the
 * request_friend table. setSchema declares the columns, serialize turns each property into a
 * string Column in the same order, and parse rebuilds the properties from a dictionary keyed by
 * those same column names. Numbers, the flag and the enum make the round trip through their string
 * forms. Three free-text fields are Base64-encoded on the way out.
 */
using System;
using System.Collections.Generic;

using UnityLibs;

namespace Dalledex {
namespace Model {

public class RequestFriendBox : ModelBase {
	public RequestFriendBox()
	{
	}

	public override string TableName {
		get { return "request_friend"; }
	}

	public string Id{ get; set; }
	public string UserId{ get; set; }
	public string Name{ get; set; }
	public long Experience{ get; set; }
	public long Level{ get; set; }
	public string Message{ get; set; }
	public bool IsFriend{ get; set; }
	public string StartDate{ get; set; }
	public string LatestDate{ get; set; }
	public string LeaderId{ get; set; }
	public string LeaderMonsterId{ get; set; }
	public string LeaderMonsterModelId{ get; set; }
	/// <summary>
	/// Stored by its numeric value rather than by member name, so renaming enum members does not
	/// change stored rows, but renumbering them does.
	/// </summary>
	public gv.MonsterType LeaderType{ get; set; }
	public string LeaderName{ get; set; }
	public long LeaderLevel{ get; set; }
	public long LeaderExperience{ get; set; }
	public long LeaderNextExperience{ get; set; }
	public long LeaderHp{ get; set; }
	public long LeaderHpAddition{ get; set; }
	public long LeaderAttack{ get; set; }
	public long LeaderAttackAddition{ get; set; }
	public long LeaderDefence{ get; set; }
	public long LeaderPowerUpCount{ get; set; }
	public long LeaderSkillUpCount{ get; set; }
	public long LeaderElement{ get; set; }
	public long LeaderRarity{ get; set; }
	/// <summary>
	/// LeaderCost and LeaderScale have no column in setSchema, serialize or parse, so they hold
	/// only what is assigned in memory and are lost on a round trip through the table.
	/// </summary>
	public long LeaderCost{ get; set; }
	public string LeaderSkillId{ get; set; }
	public long LeaderSellPrice{ get; set; }
	public long LeaderMaterialExperience{ get; set; }
	public double LeaderScale{ get; set; }

	/// <summary>
	/// Ignores param and passes its own list to the base. All 29 columns are TEXT, so numbers and
	/// the flag are stored as strings, and only id carries the NOTNULL attribute. Any column added
	/// here needs a matching key in serialize and parse.
	/// </summary>
	protected override void setSchema(List<Schema> param) {
		List<Schema> list = new List<Schema>();
		list.Add(new Schema("TEXT", "id", Schema.Attribute.NOTNULL));
		list.Add(new Schema("TEXT", "user_id"));
		list.Add(new Schema("TEXT", "name"));
		list.Add(new Schema("TEXT", "experience"));
		list.Add(new Schema("TEXT", "level"));
		list.Add(new Schema("TEXT", "message"));
		list.Add(new Schema("TEXT", "is_friend"));
		list.Add(new Schema("TEXT", "start_date"));
		list.Add(new Schema("TEXT", "latest_date"));
		list.Add(new Schema("TEXT", "leader_id"));
		list.Add(new Schema("TEXT", "leader_monster_id"));
		list.Add(new Schema("TEXT", "leader_monster_model_id"));
		list.Add(new Schema("TEXT", "leader_type"));
		list.Add(new Schema("TEXT", "leader_name"));
		list.Add(new Schema("TEXT", "leader_level"));
		list.Add(new Schema("TEXT", "leader_experience"));
		list.Add(new Schema("TEXT", "leader_next_experience"));
		list.Add(new Schema("TEXT", "leader_hp"));
		list.Add(new Schema("TEXT", "leader_hp_addition"));
		list.Add(new Schema("TEXT", "leader_attack"));
		list.Add(new Schema("TEXT", "leader_attack_addition"));
		list.Add(new Schema("TEXT", "leader_defence"));
		list.Add(new Schema("TEXT", "leader_power_up_count"));
		list.Add(new Schema("TEXT", "leader_skill_up_count"));
		list.Add(new Schema("TEXT", "leader_element"));
		list.Add(new Schema("TEXT", "leader_rarity"));
		list.Add(new Schema("TEXT", "leader_skill_id"));
		list.Add(new Schema("TEXT", "leader_sell_price"));
		list.Add(new Schema("TEXT", "leader_material_experience"));
		base.setSchema(list);
	}

	/// <summary>
	/// Builds one Column per schema column, in schema order, then hands the list to the serialize
	/// overload that takes columns. Name, Message and LeaderName must be non-null, because ToString
	/// is called on them before encodeBase64. The other string properties are passed as they are.
	/// </summary>
	public override List<Column> serialize() {
		var self = this;

		List<Column> list = new List<Column>();
		list.Add(new Column("id", Id));
		list.Add(new Column("user_id", UserId));
		list.Add(new Column("name", encodeBase64(Name.ToString())));
		list.Add(new Column("experience", Experience.ToString()));
		list.Add(new Column("level", Level.ToString()));
		list.Add(new Column("message", encodeBase64(Message.ToString())));
		// bool.ToString yields "True" or "False", which bool.Parse in parse accepts without regard
		// to case.
		list.Add(new Column("is_friend", IsFriend.ToString()));
		list.Add(new Column("start_date", StartDate));
		list.Add(new Column("latest_date", LatestDate));
		list.Add(new Column("leader_id", LeaderId));
		list.Add(new Column("leader_monster_id", LeaderMonsterId));
		list.Add(new Column("leader_monster_model_id", LeaderMonsterModelId));
		// The cast gives the enum's underlying number, for example a member with value 3 is stored
		// as "3". parse turns it back with long.Parse and a cast to gv.MonsterType.
		list.Add(new Column("leader_type", ((long)LeaderType).ToString()));
		list.Add(new Column("leader_name", encodeBase64(LeaderName.ToString())));
		list.Add(new Column("leader_level", LeaderLevel.ToString()));
		list.Add(new Column("leader_experience", LeaderExperience.ToString()));
		list.Add(new Column("leader_next_experience", LeaderNextExperience.ToString()));
		list.Add(new Column("leader_hp", LeaderHp.ToString()));
		list.Add(new Column("leader_hp_addition", LeaderHpAddition.ToString()));
		list.Add(new Column("leader_attack", LeaderAttack.ToString()));
		list.Add(new Column("leader_attack_addition", LeaderAttackAddition.ToString()));
		list.Add(new Column("leader_defence", LeaderDefence.ToString()));
		list.Add(new Column("leader_power_up_count", LeaderPowerUpCount.ToString()));
		list.Add(new Column("leader_skill_up_count", LeaderSkillUpCount.ToString()));
		list.Add(new Column("leader_element", LeaderElement.ToString()));
		list.Add(new Column("leader_rarity", LeaderRarity.ToString()));
		list.Add(new Column("leader_skill_id", LeaderSkillId));
		list.Add(new Column("leader_sell_price", LeaderSellPrice.ToString()));
		list.Add(new Column("leader_material_experience", LeaderMaterialExperience.ToString()));
		return self.serialize(list);
	}

	/// <summary>
	/// Expects every key that serialize writes, with each value a string. A missing key throws
	/// KeyNotFoundException, and a non-string value throws InvalidCastException. Null or
	/// non-numeric text in a numeric or bool field makes the Parse call throw. In each case,
	/// properties assigned before the failure keep their new values.
	/// </summary>
	public override void parse(Dictionary<string, object> param) {
		// Gets the raw row before any property is assigned.
		checkDelete(param);

		Id = (string)param["id"];
		UserId = (string)param["user_id"];
		// Name, Message and LeaderName are assigned exactly as stored. serialize wrote them
		// through encodeBase64, and no decoding is done in this method.
		Name = (string)param["name"];
		Experience = long.Parse((string)param["experience"]);
		Level = long.Parse((string)param["level"]);
		Message = (string)param["message"];
		IsFriend = bool.Parse((string)param["is_friend"]);
		StartDate = (string)param["start_date"];
		LatestDate = (string)param["latest_date"];
		LeaderId = (string)param["leader_id"];
		LeaderMonsterId = (string)param["leader_monster_id"];
		LeaderMonsterModelId = (string)param["leader_monster_model_id"];
		LeaderType = (gv.MonsterType)long.Parse((string)param["leader_type"]);
		LeaderName = (string)param["leader_name"];
		LeaderLevel = long.Parse((string)param["leader_level"]);
		LeaderExperience = long.Parse((string)param["leader_experience"]);
		LeaderNextExperience = long.Parse((string)param["leader_next_experience"]);
		LeaderHp = long.Parse((string)param["leader_hp"]);
		LeaderHpAddition = long.Parse((string)param["leader_hp_addition"]);
		LeaderAttack = long.Parse((string)param["leader_attack"]);
		LeaderAttackAddition = long.Parse((string)param["leader_attack_addition"]);
		LeaderDefence = long.Parse((string)param["leader_defence"]);
		LeaderElement = long.Parse((string)param["leader_element"]);
		LeaderPowerUpCount = long.Parse((string)param["leader_power_up_count"]);
		LeaderSkillUpCount = long.Parse((string)param["leader_skill_up_count"]);
		LeaderRarity = long.Parse((string)param["leader_rarity"]);
		LeaderSkillId = (string)param["leader_skill_id"];
		LeaderSellPrice = long.Parse((string)param["leader_sell_price"]);
		LeaderMaterialExperience = long.Parse((string)param["leader_material_experience"]);
	}

	/// <summary>
	/// Does nothing for this model, so calling it leaves every property unchanged.
	/// </summary>
	public override void decode() {
	}
}

}
}
