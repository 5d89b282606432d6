/*
 * Maps one ranking entry, made of a user's standing plus a snapshot of their leader monster, to
 * and from a row of the ranking_info table whose columns are all TEXT. setSchema declares the
 * columns. serialize turns the properties into column strings and passes six free-text fields
 * through encodeBase64. parse rebuilds the properties from a string-keyed dictionary. decode is a
 * separate pass that runs decodeBase64 over those same six fields, so it belongs after parse when
 * the input came from serialize; toMonster then copies the leader snapshot into a Monster object.
 */
namespace Dalledex.Model
{
	using System;
	using System.Collections.Generic;
	using UnityLibs;

	/// <summary>
	/// The column names in setSchema, serialize and parse must match exactly, so a new field needs
	/// an entry with the same name in all three, plus a line in toMonster if the Monster should
	/// receive it.
	/// </summary>
	public class RankingInfo : ModelBase
	{
		public RankingInfo ()
		{
		}

		public override string TableName {
			get { return "ranking_info"; }
		}

		//
		//ユーザ情報
		//
		public string Id {
			get;
			set;
		}

		//
		//ランキング種別
		//
		public gv.RankingType Type {
			get;
			set;
		}

		//
		//ランキングID
		//
		public string RankingId {
			get;
			set;
		}

		//
		//ランキング順位
		//
		public long Rank {
			get;
			set;
		}

		//
		//レベル
		//
		public long Level {
			get;
			set;
		}

		//
		//経験値
		//
		public long Score {
			get;
			set;
		}

		//
		//過去最高スコア
		//
		public long HighScore {
			get;
			set;
		}

		//
		//名前
		//
		public string Name {
			get;
			set;
		}

		//
		//リーダーモンスターID
		//
		public string LeaderMonsterId {
			get;
			set;
		}

		//
		//リーダーモンスターモデルID
		//
		public string LeaderMonsterModelId {
			set;
			get;
		}

		//
		//リーダーモンスター属性
		//
		public gv.MonsterType LeaderType {
			get;
			set;
		}

		//
		//リーダーモンスター名
		//
		public string LeaderName {
			get;
			set;
		}

		//
		//リーダーモンスター役職
		//
		public long LeaderTribe {
			get;
			set;
		}

		//
		//リーダーモンスターレベル
		//
		public long LeaderLevel {
			get;
			set;
		}

		//
		//リーダーモンスター最大レベル
		//
		public long LeaderMaxLevel {
			get;
			set;
		}

		/// <summary>
		/// True once the leader's level reaches or passes its cap: LeaderLevel 50 with
		/// LeaderMaxLevel 50 gives true, and LeaderLevel 49 gives false. If parse returned before
		/// the leader fields on a fresh object, both are 0 and this reads true.
		/// </summary>
		public bool IsLeaderMaxLevel {
			get { return LeaderLevel >= LeaderMaxLevel; }
		}

		//
		//リーダーモンスター経験値
		//
		public long LeaderExperience {
			get;
			set;
		}

		//
		//リーダーモンスターネクスト経験値
		//
		public long LeaderNextExperience {
			get;
			set;
		}

		//
		//リーダーモンスター現在の経験値割合
		//
		public long LeaderNowExperienceRate {
			get;
			set;
		}

		//
		//リーダーモンスター経験値割合
		//
		public long LeaderExperienceRate {
			get;
			set;
		}

		//
		//リーダーモンスターHP
		//
		public long LeaderHp {
			get;
			set;
		}

		//
		//リーダーモンスターHP加算値
		//
		public long LeaderHpAddition {
			get;
			set;
		}

		//
		//リーダーモンスター攻撃力
		//
		public long LeaderAttack {
			get;
			set;
		}

		//
		//リーダーモンスター攻撃力加算値
		//
		public long LeaderAttackAddition {
			get;
			set;
		}

		//
		//リーダーモンスター防御力
		//
		public long LeaderDefence {
			get;
			set;
		}

		//
		//リーダーモンスター防御力加算値
		//
		public long LeaderDefenceAddition {
			get;
			set;
		}

		//
		//リーダーモンスターパワーアップ回数
		//
		public long LeaderPowerUpCount {
			get;
			set;
		}

		//
		//リーダーモンスタースキルアップ回数
		//
		public long LeaderSkillUpCount {
			get;
			set;
		}

		//
		//リーダーモンスター属性
		//
		public long LeaderElement {
			get;
			set;
		}

		//
		//リーダーモンスターレア度
		//
		public long LeaderRarity {
			get;
			set;
		}

		//
		//リーダーモンスター配置コスト
		//
		public long LeaderCost {
			get;
			set;
		}

		//
		//タップスキルID
		//
		public string TapSkillId {
			get;
			set;
		}

		//
		//タップスキル名
		//
		public string TapSkillName {
			get;
			set;
		}

		//
		//タップスキル区分
		//
		public string TapSkillType {
			get;
			set;
		}

		//
		//タップスキル説明
		//
		public string TapSkillDescription {
			get;
			set;
		}

		//
		//リーダースキルID
		//
		public string LeaderSkillId {
			get;
			set;
		}

		//
		//リーダースキル名
		//
		public string LeaderSkillName {
			get;
			set;
		}

		//
		//リーダースキル説明
		//
		public string LeaderSkillDescription {
			get;
			set;
		}

		//
		//リーダースキル効果
		//
		public string LeaderSkillEffectType {
			get;
			set;
		}

		//
		//リーダースキル効果
		//
		public string LeaderSkillEffectType2 {
			get;
			set;
		}

		//
		//リーダースキル効果値
		//
		public string LeaderSkillEffectValue {
			get;
			set;
		}

		//
		//ライブラリ連番
		//
		public long LibraryIndex {
			get;
			set;
		}

		/// <summary>
		/// Declares 41 columns, all TEXT, which is why serialize writes every value as a string and
		/// parse runs long.Parse on the numeric ones. Only user_id carries PRIMARY_KEY, so the key
		/// is the user id alone, and type and ranking_id are ordinary columns.
		/// </summary>
		protected override void setSchema (List<Schema> param)
		{
			List<Schema> nRes = new List<Schema> ();
			nRes.Add (new Schema ("TEXT", "user_id", new Schema.Attribute[]{ Schema.Attribute.PRIMARY_KEY }));
			nRes.Add (new Schema ("TEXT", "type", new Schema.Attribute[]{ }));
			nRes.Add (new Schema ("TEXT", "ranking_id", new Schema.Attribute[]{ }));
			nRes.Add (new Schema ("TEXT", "rank", new Schema.Attribute[]{ }));
			nRes.Add (new Schema ("TEXT", "level", new Schema.Attribute[]{ }));
			nRes.Add (new Schema ("TEXT", "score", new Schema.Attribute[]{ }));
			nRes.Add (new Schema ("TEXT", "high_score", new Schema.Attribute[]{ }));
			nRes.Add (new Schema ("TEXT", "name", new Schema.Attribute[]{ }));
			nRes.Add (new Schema ("TEXT", "leader_monster_id", new Schema.Attribute[]{ }));
			nRes.Add (new Schema ("TEXT", "leader_monster_model_id", new Schema.Attribute[]{ }));
			nRes.Add (new Schema ("TEXT", "leader_type", new Schema.Attribute[]{ }));
			nRes.Add (new Schema ("TEXT", "leader_name", new Schema.Attribute[]{ }));
			nRes.Add (new Schema ("TEXT", "leader_tribe", new Schema.Attribute[]{ }));
			nRes.Add (new Schema ("TEXT", "leader_level", new Schema.Attribute[]{ }));
			nRes.Add (new Schema ("TEXT", "leader_max_level", new Schema.Attribute[]{ }));
			nRes.Add (new Schema ("TEXT", "leader_experience", new Schema.Attribute[]{ }));
			nRes.Add (new Schema ("TEXT", "leader_next_experience", new Schema.Attribute[]{ }));
			nRes.Add (new Schema ("TEXT", "leader_now_experience_rate", new Schema.Attribute[]{ }));
			nRes.Add (new Schema ("TEXT", "leader_experience_rate", new Schema.Attribute[]{ }));
			nRes.Add (new Schema ("TEXT", "leader_hp", new Schema.Attribute[]{ }));
			nRes.Add (new Schema ("TEXT", "leader_hp_addition", new Schema.Attribute[]{ }));
			nRes.Add (new Schema ("TEXT", "leader_attack", new Schema.Attribute[]{ }));
			nRes.Add (new Schema ("TEXT", "leader_attack_addition", new Schema.Attribute[]{ }));
			nRes.Add (new Schema ("TEXT", "leader_defence", new Schema.Attribute[]{ }));
			nRes.Add (new Schema ("TEXT", "leader_defence_addition", new Schema.Attribute[]{ }));
			nRes.Add (new Schema ("TEXT", "leader_power_up_count", new Schema.Attribute[]{ }));
			nRes.Add (new Schema ("TEXT", "leader_skill_up_count", new Schema.Attribute[]{ }));
			nRes.Add (new Schema ("TEXT", "leader_element", new Schema.Attribute[]{ }));
			nRes.Add (new Schema ("TEXT", "leader_rarity", new Schema.Attribute[]{ }));
			nRes.Add (new Schema ("TEXT", "leader_cost", new Schema.Attribute[]{ }));
			nRes.Add (new Schema ("TEXT", "tap_skill_id", new Schema.Attribute[]{ }));
			nRes.Add (new Schema ("TEXT", "tap_skill_name", new Schema.Attribute[]{ }));
			nRes.Add (new Schema ("TEXT", "tap_skill_type", new Schema.Attribute[]{ }));
			nRes.Add (new Schema ("TEXT", "tap_skill_description", new Schema.Attribute[]{ }));
			nRes.Add (new Schema ("TEXT", "leader_skill_id", new Schema.Attribute[]{ }));
			nRes.Add (new Schema ("TEXT", "leader_skill_name", new Schema.Attribute[]{ }));
			nRes.Add (new Schema ("TEXT", "leader_skill_description", new Schema.Attribute[]{ }));
			nRes.Add (new Schema ("TEXT", "leader_skill_effect_type", new Schema.Attribute[]{ }));
			nRes.Add (new Schema ("TEXT", "leader_skill_effect_type2", new Schema.Attribute[]{ }));
			nRes.Add (new Schema ("TEXT", "leader_skill_effect_value", new Schema.Attribute[]{ }));
			nRes.Add (new Schema ("TEXT", "library_index", new Schema.Attribute[]{ }));
			// The completed list goes to the ModelBase version in this order, which is the column
			// order it receives.
			base.setSchema (nRes);
		}

		/// <summary>
		/// Every value is written as text to match the all-TEXT schema. Numbers become decimal
		/// strings, for example Rank 12 becomes "12", and enums are stored as their long value.
		/// Id, RankingId and Name must be non-null here, since ToString is called on them. A null
		/// leader or skill string is written as empty text.
		/// LeaderMonsterId and LeaderMonsterModelId are passed through without ToString.
		/// </summary>
		public override List<Column> serialize ()
		{
			RankingInfo self = this;
			List<Column> nRes = new List<Column> ();
			nRes.Add (new Column ("user_id", Id.ToString ()));
			nRes.Add (new Column ("type", ((long)Type).ToString ()));
			nRes.Add (new Column ("ranking_id", RankingId.ToString ()));
			nRes.Add (new Column ("rank", Rank.ToString ()));
			nRes.Add (new Column ("level", Level.ToString ()));
			nRes.Add (new Column ("score", Score.ToString ()));
			nRes.Add (new Column ("high_score", HighScore.ToString ()));
			// Name and five other free-text fields (LeaderName, TapSkillName, TapSkillDescription,
			// LeaderSkillName, LeaderSkillDescription) go through encodeBase64. These are exactly
			// the fields decode passes through decodeBase64, so any text field newly encoded here
			// needs a matching line there.
			nRes.Add (new Column ("name", encodeBase64 (Name.ToString ())));
			nRes.Add (new Column ("leader_monster_id", LeaderMonsterId));
			nRes.Add (new Column ("leader_monster_model_id", LeaderMonsterModelId));
			nRes.Add (new Column ("leader_type", ((long)LeaderType).ToString ()));
			// Coalescing before encoding means an object whose leader fields were never parsed
			// still produces an encoded empty name instead of passing null to encodeBase64.
			nRes.Add (new Column ("leader_name", encodeBase64 (LeaderName ?? string.Empty)));
			nRes.Add (new Column ("leader_tribe", LeaderTribe.ToString ()));
			nRes.Add (new Column ("leader_level", LeaderLevel.ToString ()));
			nRes.Add (new Column ("leader_max_level", LeaderMaxLevel.ToString ()));
			nRes.Add (new Column ("leader_experience", LeaderExperience.ToString ()));
			nRes.Add (new Column ("leader_next_experience", LeaderNextExperience.ToString ()));
			nRes.Add (new Column ("leader_now_experience_rate", LeaderNowExperienceRate.ToString ()));
			nRes.Add (new Column ("leader_experience_rate", LeaderExperienceRate.ToString ()));
			nRes.Add (new Column ("leader_hp", LeaderHp.ToString ()));
			nRes.Add (new Column ("leader_hp_addition", LeaderHpAddition.ToString ()));
			nRes.Add (new Column ("leader_attack", LeaderAttack.ToString ()));
			nRes.Add (new Column ("leader_attack_addition", LeaderAttackAddition.ToString ()));
			nRes.Add (new Column ("leader_defence", LeaderDefence.ToString ()));
			nRes.Add (new Column ("leader_defence_addition", LeaderDefenceAddition.ToString ()));
			nRes.Add (new Column ("leader_power_up_count", LeaderPowerUpCount.ToString ()));
			nRes.Add (new Column ("leader_skill_up_count", LeaderSkillUpCount.ToString ()));
			nRes.Add (new Column ("leader_element", LeaderElement.ToString ()));
			nRes.Add (new Column ("leader_rarity", LeaderRarity.ToString ()));
			nRes.Add (new Column ("leader_cost", LeaderCost.ToString ()));
			// Ids, type codes and effect values are stored as given, without encoding, unlike the
			// names and descriptions.
			nRes.Add (new Column ("tap_skill_id", TapSkillId ?? string.Empty));
			nRes.Add (new Column ("tap_skill_name", encodeBase64 (TapSkillName ?? string.Empty)));
			nRes.Add (new Column ("tap_skill_type", TapSkillType ?? string.Empty));
			nRes.Add (new Column ("tap_skill_description", encodeBase64 (TapSkillDescription ?? string.Empty)));
			nRes.Add (new Column ("leader_skill_id", LeaderSkillId ?? string.Empty));
			nRes.Add (new Column ("leader_skill_name", encodeBase64 (LeaderSkillName ?? string.Empty)));
			nRes.Add (new Column ("leader_skill_description", encodeBase64 (LeaderSkillDescription ?? string.Empty)));
			nRes.Add (new Column ("leader_skill_effect_type", LeaderSkillEffectType ?? string.Empty));
			nRes.Add (new Column ("leader_skill_effect_type2", LeaderSkillEffectType2 ?? string.Empty));
			nRes.Add (new Column ("leader_skill_effect_value", LeaderSkillEffectValue ?? string.Empty));
			nRes.Add (new Column ("library_index", LibraryIndex.ToString ()));
			// The finished column list goes to the ModelBase overload that takes columns, and that
			// call's result is what this method returns.
			return self.serialize (nRes);
		}

		public override void parse (Dictionary<string,object> param)
		{
			// checkDelete sees the raw dictionary before any property is assigned.
			checkDelete (param);
			//dictionaryからRankingInfoを作成
			Id = param.ContainsKey ("user_id") ? param ["user_id"].ToString () : "0";
			// Casting a parsed number that has no named RankingType member does not throw; the
			// property simply holds that value.
			Type = (gv.RankingType)(param.ContainsKey ("type") ? long.Parse (param ["type"].ToString ()) : 0L);
			RankingId = param.ContainsKey ("ranking_id") ? param ["ranking_id"].ToString () : "0";
			Rank = param.ContainsKey ("rank") ? long.Parse (param ["rank"].ToString ()) : 0L;
			// level, score and name have no default. A missing key throws KeyNotFoundException,
			// and a non-numeric level or score makes long.Parse throw FormatException.
			Level = long.Parse (param ["level"].ToString ());
			Score = long.Parse (param ["score"].ToString ());
			HighScore = param.ContainsKey ("high_score") ? long.Parse (param ["high_score"].ToString ()) : 0L;
			// Name is kept exactly as given, so if it came from serialize it stays in encodeBase64
			// form until decode runs.
			Name = param ["name"].ToString ();
			// Without leader_monster_id the entry carries no leader data and parsing stops here.
			// Every leader and skill property keeps its prior value: null or 0 on a new object, or
			// whatever an earlier parse left if the object is reused.
			if (!param.ContainsKey ("leader_monster_id")) {
				return;
			}
			// From here on every key is required except the two effect types. A missing one throws
			// KeyNotFoundException partway through, leaving the properties before it already
			// assigned.
			LeaderMonsterId = param ["leader_monster_id"].ToString ();
			LeaderMonsterModelId = param ["leader_monster_model_id"].ToString ();
			// As with Type, the leader type is parsed as a number and cast, so the stored text
			// must be the numeric form written by serialize.
			LeaderType = (gv.MonsterType)(long.Parse (param ["leader_type"].ToString ()));
			LeaderName = param ["leader_name"].ToString ();
			LeaderTribe = long.Parse (param ["leader_tribe"].ToString ());
			LeaderLevel = long.Parse (param ["leader_level"].ToString ());
			LeaderMaxLevel = long.Parse (param ["leader_max_level"].ToString ());
			LeaderExperience = long.Parse (param ["leader_experience"].ToString ());
			LeaderNextExperience = long.Parse (param ["leader_next_experience"].ToString ());
			LeaderNowExperienceRate = long.Parse (param ["leader_now_experience_rate"].ToString ());
			LeaderExperienceRate = long.Parse (param ["leader_experience_rate"].ToString ());
			LeaderHp = long.Parse (param ["leader_hp"].ToString ());
			LeaderHpAddition = long.Parse (param ["leader_hp_addition"].ToString ());
			LeaderAttack = long.Parse (param ["leader_attack"].ToString ());
			LeaderAttackAddition = long.Parse (param ["leader_attack_addition"].ToString ());
			LeaderDefence = long.Parse (param ["leader_defence"].ToString ());
			LeaderDefenceAddition = long.Parse (param ["leader_defence_addition"].ToString ());
			LeaderElement = long.Parse (param ["leader_element"].ToString ());
			LeaderPowerUpCount = long.Parse (param ["leader_power_up_count"].ToString ());
			LeaderSkillUpCount = long.Parse (param ["leader_skill_up_count"].ToString ());
			LeaderRarity = long.Parse (param ["leader_rarity"].ToString ());
			LeaderCost = long.Parse (param ["leader_cost"].ToString ());
			TapSkillId = param ["tap_skill_id"].ToString ();
			TapSkillName = param ["tap_skill_name"].ToString ();
			TapSkillType = param ["tap_skill_type"].ToString ();
			TapSkillDescription = param ["tap_skill_description"].ToString ();
			LeaderSkillId = param ["leader_skill_id"].ToString ();
			LeaderSkillName = param ["leader_skill_name"].ToString ();
			LeaderSkillDescription = param ["leader_skill_description"].ToString ();
			// Only the two effect-type keys fall back to empty text when absent;
			// leader_skill_effect_value right after them is still required.
			LeaderSkillEffectType = param.ContainsKey ("leader_skill_effect_type") ? param ["leader_skill_effect_type"].ToString () : string.Empty;
			LeaderSkillEffectType2 = param.ContainsKey ("leader_skill_effect_type2") ? param ["leader_skill_effect_type2"].ToString () : string.Empty;
			LeaderSkillEffectValue = param ["leader_skill_effect_value"].ToString ();
			// library_index is the last required key and must parse as a number like the other
			// counters.
			LibraryIndex = long.Parse (param ["library_index"].ToString ());
		}

		/// <summary>
		/// Replaces the six encoded text fields in place with decodeBase64 of their current values.
		/// Nothing records whether decoding already happened, so calling it twice applies
		/// decodeBase64 twice.
		/// </summary>
		public override void decode ()
		{
			Name = decodeBase64 (Name);
			LeaderName = decodeBase64 (LeaderName);
			TapSkillName = decodeBase64 (TapSkillName);
			TapSkillDescription = decodeBase64 (TapSkillDescription);
			LeaderSkillName = decodeBase64 (LeaderSkillName);
			LeaderSkillDescription = decodeBase64 (LeaderSkillDescription);
		}

		/// <summary>
		/// Copies the leader snapshot into dst field by field, so dst must be non-null. dst.Id
		/// receives the entry's user Id, while dst.MonsterId receives LeaderMonsterId. Rank, Level,
		/// Score, HighScore, Name, RankingId and Type are not copied. Text fields go across in
		/// their current form, so names arrive decoded only if decode ran before this call.
		/// </summary>
		public void toMonster (Monster dst)
		{
			dst.Id = Id;
			dst.MonsterId = LeaderMonsterId;
			dst.MonsterModelId = LeaderMonsterModelId;
			dst.Type = LeaderType;
			dst.Name = LeaderName;
			dst.Tribe = LeaderTribe;
			dst.Level = LeaderLevel;
			dst.MaxLevel = LeaderMaxLevel;
			dst.Experience = LeaderExperience;
			dst.NextExperience = LeaderNextExperience;
			dst.NowExperienceRate = LeaderNowExperienceRate;
			dst.ExperienceRate = LeaderExperienceRate;
			dst.Hp = LeaderHp;
			dst.HpAddition = LeaderHpAddition;
			dst.Attack = LeaderAttack;
			dst.AttackAddition = LeaderAttackAddition;
			dst.Defence = LeaderDefence;
			dst.DefenceAddition = LeaderDefenceAddition;
			dst.Element = LeaderElement;
			dst.PowerUpCount = LeaderPowerUpCount;
			dst.SkillUpCount = LeaderSkillUpCount;
			dst.Rarity = LeaderRarity;
			dst.Cost = LeaderCost;
			dst.TapSkillId = TapSkillId;
			dst.TapSkillName = TapSkillName;
			dst.TapSkillType = TapSkillType;
			dst.TapSkillDescription = TapSkillDescription;
			dst.LeaderSkillId = LeaderSkillId;
			dst.LeaderSkillName = LeaderSkillName;
			dst.LeaderSkillDescription = LeaderSkillDescription;
			dst.LeaderSkillEffectType = LeaderSkillEffectType;
			dst.LeaderSkillEffectType2 = LeaderSkillEffectType2;
			dst.LeaderSkillEffectValue = LeaderSkillEffectValue;
			dst.LibraryIndex = LibraryIndex;
		}
	}
}
