/*
 * Maps one friend entry onto the friend_message table through ModelBase: the friend's profile,
 * message, friendship dates and a snapshot of their leader monster's stats. setSchema declares the
 * columns, all typed TEXT, with id as the primary key. serialize turns the properties into Column
 * values, writing numbers as decimal strings and Base64-encoding the six free-text fields. parse
 * fills the properties from a dictionary keyed by column name, and decode turns those six fields
 * back into plain text. A value written by serialize and read back by parse stays encoded until
 * decode runs, so decode belongs after parse.
 */
namespace Dalledex.Model
{
	public class FriendMessage : ModelBase 
	{
		public FriendMessage() 
		{
			
		}

		/// <summary>
		/// Table name for this model; it is unrelated to the friend_message column below, which
		/// holds UserFriendMessage.
		/// </summary>
		public override string TableName {
			get {
				return "friend_message";
			}
		}
		
		/// <summary>
		/// serialize passes Id as it is, with no ToString call, so it may be null at that point,
		/// unlike the text fields that are encoded.
		/// </summary>
		public string Id {get;set;}
		public string UserId {get;set;}
		public string Name {get;set;}
		/// <summary>
		/// Experience and Level are written as decimal text, so 1200 becomes "1200", and are read
		/// back with long.Parse.
		/// </summary>
		public long Experience {get;set;}
		public long Level {get;set;}
		public string Message {get;set;}
		
		// ユーザー情報
		public string UserFriendMessage {get;set;}
		/// <summary>
		/// IsFriend is stored through bool.ToString as "True" or "False" and read back with
		/// bool.Parse, which accepts those words in any letter case; any other text throws
		/// FormatException.
		/// </summary>
		public bool IsFriend {get;set;}
		/// <summary>
		/// StartDate and LatestDate stay plain strings with no date parsing. parse fills them from
		/// the creation_date and update_date keys, while serialize writes them under start_date and
		/// latest_date.
		/// </summary>
		public string StartDate {get;set;}
		public string LatestDate {get;set;}
		
		// リーダーの詳細情報
		public string LeaderId {get;set;}
		public string LeaderMonsterId {get;set;}
		public string LeaderMonsterModelId {get;set;}
		/// <summary>
		/// LeaderType is stored as its underlying number. serialize casts it to long, so a member
		/// with value 2 becomes "2", and parse casts the parsed long back; that cast does not check
		/// that the number is a defined member.
		/// </summary>
		public gv.MonsterType LeaderType {get;set;}
		public string LeaderName {get;set;}
		public long LeaderLevel {get;set;}
		public long LeaderExperience {get;set;}
		public long LeaderNextExperience {get;set;}
		public long LeaderHp {get;set;}
		public long LeaderHpAddition {get;set;}
		public long LeaderAttack {get;set;}
		public long LeaderAttackAddition {get;set;}
		public long LeaderDefence {get;set;}
		public long LeaderPowerUpCount {get;set;}
		public long LeaderSkillUpCount {get;set;}
		public long LeaderElement {get;set;}
		public long LeaderRarity {get;set;}
		public long LeaderCost {get;set;}
		public string LeaderAttackName {get;set;}
		public string LeaderAttackSkillId {get;set;}
		public string LeaderAttackDescription {get;set;}
		public long LeaderSellPrice {get;set;}
		public long LeaderMaterialExperience {get;set;}
		public double LeaderScale {get;set;}

		/// <summary>
		/// The incoming param list is not read. A new list of every stored column is built and
		/// handed to the base setSchema, and its names match the keys serialize writes.
		/// </summary>
		protected override void setSchema (System.Collections.Generic.List<UnityLibs.Schema> param)
		{
			var schemas = new System.Collections.Generic.List<UnityLibs.Schema>();
			// id is the only column marked PRIMARY_KEY; every other column is declared with just a
			// type and a name.
			schemas.Add(new UnityLibs.Schema("TEXT", "id", UnityLibs.Schema.Attribute.PRIMARY_KEY));
			schemas.Add(new UnityLibs.Schema("TEXT", "user_id"));
			schemas.Add(new UnityLibs.Schema("TEXT", "name"));
			schemas.Add(new UnityLibs.Schema("TEXT", "experience"));
			schemas.Add(new UnityLibs.Schema("TEXT", "level"));
			schemas.Add(new UnityLibs.Schema("TEXT", "message"));
			schemas.Add(new UnityLibs.Schema("TEXT", "friend_message"));
			schemas.Add(new UnityLibs.Schema("TEXT", "is_friend"));
			schemas.Add(new UnityLibs.Schema("TEXT", "start_date"));
			schemas.Add(new UnityLibs.Schema("TEXT", "latest_date"));
			
			schemas.Add(new UnityLibs.Schema("TEXT", "leader_id"));
			schemas.Add(new UnityLibs.Schema("TEXT", "leader_monster_id"));
			schemas.Add(new UnityLibs.Schema("TEXT", "leader_monster_model_id"));
			schemas.Add(new UnityLibs.Schema("TEXT", "leader_type"));
			schemas.Add(new UnityLibs.Schema("TEXT", "leader_name"));
			schemas.Add(new UnityLibs.Schema("TEXT", "leader_level"));
			schemas.Add(new UnityLibs.Schema("TEXT", "leader_experience"));
			schemas.Add(new UnityLibs.Schema("TEXT", "leader_next_experience"));
			schemas.Add(new UnityLibs.Schema("TEXT", "leader_hp"));
			schemas.Add(new UnityLibs.Schema("TEXT", "leader_hp_addition"));
			schemas.Add(new UnityLibs.Schema("TEXT", "leader_attack"));
			schemas.Add(new UnityLibs.Schema("TEXT", "leader_attack_addition"));
			schemas.Add(new UnityLibs.Schema("TEXT", "leader_defence"));
			schemas.Add(new UnityLibs.Schema("TEXT", "leader_power_up_count"));
			schemas.Add(new UnityLibs.Schema("TEXT", "leader_skill_up_count"));
			schemas.Add(new UnityLibs.Schema("TEXT", "leader_element"));
			schemas.Add(new UnityLibs.Schema("TEXT", "leader_rarity"));
			schemas.Add(new UnityLibs.Schema("TEXT", "leader_attack_skill_id"));
			schemas.Add(new UnityLibs.Schema("TEXT", "leader_attack_name"));
			schemas.Add(new UnityLibs.Schema("TEXT", "leader_attack_description"));
			schemas.Add(new UnityLibs.Schema("TEXT", "leader_sell_price"));
			schemas.Add(new UnityLibs.Schema("TEXT", "leader_material_experience"));
			
			base.setSchema (schemas);
		}
		
		/// <summary>
		/// Builds one Column per schema column, each with the same EQUAL condition and And
		/// conjunction, and returns whatever the base List&lt;Column&gt; overload makes of them.
		/// Name, Message, UserFriendMessage, LeaderName, LeaderAttackName, LeaderAttackSkillId and
		/// LeaderAttackDescription are called with ToString, so each must be non-null or a
		/// NullReferenceException is thrown.
		/// </summary>
		public override System.Collections.Generic.List<UnityLibs.Column> serialize ()
		{
			// The call through self at the end passes a List<Column>, so it binds to that overload
			// and not back to this parameterless override.
			var self = this;
			var columns = new System.Collections.Generic.List<UnityLibs.Column>();
			columns.Add(new UnityLibs.Column("id", Id, UnityLibs.Column.ConditionType.EQUAL, UnityLibs.Column.ConjuctionType.And));
			columns.Add(new UnityLibs.Column("user_id", UserId, UnityLibs.Column.ConditionType.EQUAL, UnityLibs.Column.ConjuctionType.And));
			// Free-text fields are Base64-encoded before storage; decode reverses this for the
			// same six fields once parse has read them back.
			columns.Add(new UnityLibs.Column("name", encodeBase64(Name.ToString()), UnityLibs.Column.ConditionType.EQUAL, UnityLibs.Column.ConjuctionType.And));
			columns.Add(new UnityLibs.Column("experience", Experience.ToString(), UnityLibs.Column.ConditionType.EQUAL, UnityLibs.Column.ConjuctionType.And));
			columns.Add(new UnityLibs.Column("level", Level.ToString(), UnityLibs.Column.ConditionType.EQUAL, UnityLibs.Column.ConjuctionType.And));
			columns.Add(new UnityLibs.Column("message", encodeBase64(Message.ToString()), UnityLibs.Column.ConditionType.EQUAL, UnityLibs.Column.ConjuctionType.And));
			
			columns.Add(new UnityLibs.Column("friend_message", encodeBase64(UserFriendMessage.ToString()), UnityLibs.Column.ConditionType.EQUAL, UnityLibs.Column.ConjuctionType.And));
			columns.Add(new UnityLibs.Column("is_friend", IsFriend.ToString(), UnityLibs.Column.ConditionType.EQUAL, UnityLibs.Column.ConjuctionType.And));
			columns.Add(new UnityLibs.Column("start_date", StartDate, UnityLibs.Column.ConditionType.EQUAL, UnityLibs.Column.ConjuctionType.And));
			columns.Add(new UnityLibs.Column("latest_date", LatestDate, UnityLibs.Column.ConditionType.EQUAL, UnityLibs.Column.ConjuctionType.And));
			
			columns.Add(new UnityLibs.Column("leader_id", LeaderId, UnityLibs.Column.ConditionType.EQUAL, UnityLibs.Column.ConjuctionType.And));
			columns.Add(new UnityLibs.Column("leader_monster_id", LeaderMonsterId, UnityLibs.Column.ConditionType.EQUAL, UnityLibs.Column.ConjuctionType.And));
			columns.Add(new UnityLibs.Column("leader_monster_model_id", LeaderMonsterModelId, UnityLibs.Column.ConditionType.EQUAL, UnityLibs.Column.ConjuctionType.And));
			// The enum goes to long and then to string, so the column holds the number and not the
			// member name.
			columns.Add(new UnityLibs.Column("leader_type", ((long)LeaderType).ToString(), UnityLibs.Column.ConditionType.EQUAL, UnityLibs.Column.ConjuctionType.And));
			columns.Add(new UnityLibs.Column("leader_name", encodeBase64(LeaderName.ToString()), UnityLibs.Column.ConditionType.EQUAL, UnityLibs.Column.ConjuctionType.And));
			columns.Add(new UnityLibs.Column("leader_level", LeaderLevel.ToString(), UnityLibs.Column.ConditionType.EQUAL, UnityLibs.Column.ConjuctionType.And));
			columns.Add(new UnityLibs.Column("leader_experience", LeaderExperience.ToString(), UnityLibs.Column.ConditionType.EQUAL, UnityLibs.Column.ConjuctionType.And));
			columns.Add(new UnityLibs.Column("leader_next_experience", LeaderNextExperience.ToString(), UnityLibs.Column.ConditionType.EQUAL, UnityLibs.Column.ConjuctionType.And));
			columns.Add(new UnityLibs.Column("leader_hp", LeaderHp.ToString(), UnityLibs.Column.ConditionType.EQUAL, UnityLibs.Column.ConjuctionType.And));
			columns.Add(new UnityLibs.Column("leader_hp_addition", LeaderHpAddition.ToString(), UnityLibs.Column.ConditionType.EQUAL, UnityLibs.Column.ConjuctionType.And));
			columns.Add(new UnityLibs.Column("leader_attack", LeaderAttack.ToString(), UnityLibs.Column.ConditionType.EQUAL, UnityLibs.Column.ConjuctionType.And));
			columns.Add(new UnityLibs.Column("leader_attack_addition", LeaderAttackAddition.ToString(), UnityLibs.Column.ConditionType.EQUAL, UnityLibs.Column.ConjuctionType.And));
			columns.Add(new UnityLibs.Column("leader_defence", LeaderDefence.ToString(), UnityLibs.Column.ConditionType.EQUAL, UnityLibs.Column.ConjuctionType.And));
			columns.Add(new UnityLibs.Column("leader_power_up_count", LeaderPowerUpCount.ToString(), UnityLibs.Column.ConditionType.EQUAL, UnityLibs.Column.ConjuctionType.And));
			columns.Add(new UnityLibs.Column("leader_skill_up_count", LeaderSkillUpCount.ToString(), UnityLibs.Column.ConditionType.EQUAL, UnityLibs.Column.ConjuctionType.And));
			columns.Add(new UnityLibs.Column("leader_element", LeaderElement.ToString(), UnityLibs.Column.ConditionType.EQUAL, UnityLibs.Column.ConjuctionType.And));
			columns.Add(new UnityLibs.Column("leader_rarity", LeaderRarity.ToString(), UnityLibs.Column.ConditionType.EQUAL, UnityLibs.Column.ConjuctionType.And));
			columns.Add(new UnityLibs.Column("leader_attack_name", encodeBase64(LeaderAttackName.ToString()), UnityLibs.Column.ConditionType.EQUAL, UnityLibs.Column.ConjuctionType.And));
			columns.Add(new UnityLibs.Column("leader_attack_skill_id", LeaderAttackSkillId.ToString(), UnityLibs.Column.ConditionType.EQUAL, UnityLibs.Column.ConjuctionType.And));
			columns.Add(new UnityLibs.Column("leader_attack_description", encodeBase64(LeaderAttackDescription.ToString()), UnityLibs.Column.ConditionType.EQUAL, UnityLibs.Column.ConjuctionType.And));
			columns.Add(new UnityLibs.Column("leader_sell_price", LeaderSellPrice.ToString(), UnityLibs.Column.ConditionType.EQUAL, UnityLibs.Column.ConjuctionType.And));
			columns.Add(new UnityLibs.Column("leader_material_experience", LeaderMaterialExperience.ToString(), UnityLibs.Column.ConditionType.EQUAL, UnityLibs.Column.ConjuctionType.And));
			
			return self.serialize(columns);
		}
		
		/// <summary>
		/// checkDelete(param) runs before any field is read. Every key is fetched with the
		/// dictionary indexer, so a missing key throws KeyNotFoundException and a null value throws
		/// on ToString. A non-numeric string in a numeric field makes long.Parse throw
		/// FormatException. Fields assigned before such a failure keep their new values.
		/// </summary>
		public override void parse(System.Collections.Generic.Dictionary<string, object> param)
		{
			checkDelete(param);

			Id = param["id"].ToString();
			UserId = param["user_id"].ToString();
			// Text fields are copied as given. If they were written by serialize they are still
			// Base64 here, and decode must run before they read as plain text.
			Name = param["name"].ToString();
			Experience = long.Parse(param["experience"].ToString());
			Level = long.Parse(param["level"].ToString());
			Message = param["message"].ToString();
			
			UserFriendMessage = param["friend_message"].ToString();
			IsFriend = bool.Parse(param["is_friend"].ToString());
			// The dates come from the creation_date and update_date keys, not from the start_date
			// and latest_date columns that serialize writes.
			StartDate = param["creation_date"].ToString();
			LatestDate = param["update_date"].ToString();
			
			LeaderId = param["leader_id"].ToString();
			LeaderMonsterId = param["leader_monster_id"].ToString();
			LeaderMonsterModelId = param["leader_monster_model_id"].ToString();
			// Turns the string back into the enum through long, so "2" becomes the member with
			// value 2.
			LeaderType = (gv.MonsterType)(long.Parse(param["leader_type"].ToString()));
			LeaderName = param["leader_name"].ToString();
			LeaderLevel = long.Parse(param["leader_level"].ToString());
			LeaderExperience = long.Parse(param["leader_experience"].ToString());
			LeaderNextExperience = long.Parse(param["leader_next_experience"].ToString());
			LeaderHp = long.Parse(param["leader_hp"].ToString());
			LeaderHpAddition = long.Parse(param["leader_hp_addition"].ToString());
			LeaderAttack = long.Parse(param["leader_attack"].ToString());
			LeaderAttackAddition = long.Parse(param["leader_attack_addition"].ToString());
			LeaderDefence = long.Parse(param["leader_defence"].ToString());
			LeaderElement = long.Parse(param["leader_element"].ToString());
			LeaderPowerUpCount = long.Parse(param["leader_power_up_count"].ToString());
			LeaderSkillUpCount = long.Parse(param["leader_skill_up_count"].ToString());
			LeaderRarity = long.Parse(param["leader_rarity"].ToString());
			LeaderAttackName = param["leader_attack_name"].ToString();
			LeaderAttackSkillId = param["leader_attack_skill_id"].ToString();
			LeaderAttackDescription = param["leader_attack_description"].ToString();
			LeaderSellPrice = long.Parse(param["leader_sell_price"].ToString());
			LeaderMaterialExperience = long.Parse(param["leader_material_experience"].ToString());
		}
		
		/// <summary>
		/// Decodes the same six fields serialize encodes, in place. It keeps no flag, so a second
		/// call applies decodeBase64 again to text that is already decoded.
		/// </summary>
		public override void decode ()
		{
			Name = decodeBase64(Name);
			Message = decodeBase64(Message);
			
			UserFriendMessage = decodeBase64(UserFriendMessage);

			LeaderName = decodeBase64(LeaderName);
			LeaderAttackName = decodeBase64(LeaderAttackName);
			LeaderAttackDescription = decodeBase64(LeaderAttackDescription);
		}
	}
}
