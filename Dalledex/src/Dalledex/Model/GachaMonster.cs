/*
 * Maps one row of the gacha_monster table to a typed object and back, and copies it into a
 * Monster. setSchema declares 35 columns, every one TEXT, with id as primary key. serialize turns
 * each property into a Column string: it passes the five display texts (name and the tap and
 * leader skill names and descriptions) through encodeBase64, and writes Type as its long value.
 * parse reads a dictionary keyed by the same column names back into the properties without
 * decoding. decode then runs decodeBase64 over those five fields, so readable text needs parse,
 * then decode, before toMonster copies the values.
 */
using System;
using System.Collections.Generic;
using UnityLibs;

namespace Dalledex.Model
{
    //ガチャ排出モンスター管理クラス
    public class GachaMonster : ModelBase
    {
        /// <summary>
        /// テーブル名
        /// </summary>
        public override string TableName { get { return "gacha_monster"; } }

        /// <summary>
        /// Primary key per setSchema; toMonster copies it as-is into the Monster's Id, so the
        /// destination takes this row's id.
        /// </summary>
        public string Id { get; set; }//id
        /// <summary>
        /// The only property toMonster does not copy; it links this row to a gacha.
        /// </summary>
        public string GachaId { get; set; }//gacha_id  
        public string MonsterId { get; set; }//monster_id 
        public string MonsterModelId { get; set; }//monster_model_id  
        /// <summary>
        /// Stored as its long value in text form, so an enum member whose value is 3 becomes "3",
        /// and parse casts the parsed long back; a number with no named member still casts without
        /// error.
        /// </summary>
        public gv.MonsterType Type { get; set; }  //type  
        /// <summary>
        /// Holds the encodeBase64 form right after parse and plain text only after decode; the same
        /// is true of TapSkillName, TapSkillDescription, LeaderSkillName and
        /// LeaderSkillDescription.
        /// </summary>
        public string Name { get; set; }//name 
        public long Tribe { get; set; }//tribe 
        /// <summary>
        /// Level and the other long properties are written with ToString and read back with
        /// long.Parse, so a level of 12 round-trips as the text "12".
        /// </summary>
        public long Level { get; set; }//level 
        public long MaxLevel { get; set; }//max_level 
        public long Experience { get; set; }//experience 
        public long NextExperience { get; set; }//next_experience 
        public long NowExperienceRate { get; set; }//now_experience_rate 
        public long ExperienceRate { get; set; }//experience_rate 
        public long Hp { get; set; }//hp 
        public long HpAddition { get; set; }//hp_addition 
        public long Attack { get; set; }//attack 
        public long AttackAddition { get; set; }//attack_addition 
        public long Defence { get; set; }//defence 
        public long DefenceAddition { get; set; }//defence_addition 
        public long PowerUpCount { get; set; }//power_up_count 
        public long SkillUpCount { get; set; }//skill_up_count 
        public long Element { get; set; }//element 
        public long Rarity { get; set; }//rarity 
        public long Cost { get; set; }//cost 
        public string TapSkillId { get; set; }//tap_skill_id 
        public string TapSkillName { get; set; }//tap_skill_name 
        public string TapSkillType { get; set; }//tap_skill_type 
        public string TapSkillDescription { get; set; }//tap_skill_description 
        public string LeaderSkillId { get; set; }//leader_skill_id 
        public string LeaderSkillName { get; set; }//leader_skill_name  
        public string LeaderSkillDescription { get; set; }//leader_skill_description 
        /// <summary>
        /// May be missing from parse input, in which case parse sets string.Empty instead of
        /// throwing.
        /// </summary>
        public string LeaderSkillEffectType { get; set; }//leader_skill_effect_type 
        public string LeaderSkillEffectType2 { get; set; }//leader_skill_effect_type2 
        public string LeaderSkillEffectValue { get; set; }//leader_skill_effect_value 
        public long LibraryIndex { get; set; }//library_index 

        /// <summary>
        /// カラム設定
        /// </summary>
        protected override void setSchema(List<Schema> param)
        {
            //スキーマ
            List<Schema> schema = new List<Schema>();
            // Every column, numeric ones included, is declared TEXT, so numbers travel as decimal
            // strings. The param argument is not read; a fresh list is built and handed to
            // base.setSchema.
            schema.Add(new Schema("TEXT", "id", Schema.Attribute.PRIMARY_KEY));
            schema.Add(new Schema("TEXT", "gacha_id"));
            schema.Add(new Schema("TEXT", "monster_id"));
            schema.Add(new Schema("TEXT", "monster_model_id"));
            schema.Add(new Schema("TEXT", "type"));
            schema.Add(new Schema("TEXT", "name"));
            schema.Add(new Schema("TEXT", "tribe"));
            schema.Add(new Schema("TEXT", "level"));
            schema.Add(new Schema("TEXT", "max_level"));
            schema.Add(new Schema("TEXT", "experience"));
            schema.Add(new Schema("TEXT", "next_experience"));
            schema.Add(new Schema("TEXT", "now_experience_rate"));
            schema.Add(new Schema("TEXT", "experience_rate"));
            schema.Add(new Schema("TEXT", "hp"));
            schema.Add(new Schema("TEXT", "hp_addition"));
            schema.Add(new Schema("TEXT", "attack"));
            schema.Add(new Schema("TEXT", "attack_addition"));
            schema.Add(new Schema("TEXT", "defence"));
            schema.Add(new Schema("TEXT", "defence_addition"));
            schema.Add(new Schema("TEXT", "power_up_count"));
            schema.Add(new Schema("TEXT", "skill_up_count"));
            schema.Add(new Schema("TEXT", "element"));
            schema.Add(new Schema("TEXT", "rarity"));
            schema.Add(new Schema("TEXT", "cost"));
            schema.Add(new Schema("TEXT", "tap_skill_id"));
            schema.Add(new Schema("TEXT", "tap_skill_name"));
            schema.Add(new Schema("TEXT", "tap_skill_type"));
            schema.Add(new Schema("TEXT", "tap_skill_description"));
            schema.Add(new Schema("TEXT", "leader_skill_id"));
            schema.Add(new Schema("TEXT", "leader_skill_name"));
            schema.Add(new Schema("TEXT", "leader_skill_description"));
            schema.Add(new Schema("TEXT", "leader_skill_effect_type"));
            schema.Add(new Schema("TEXT", "leader_skill_effect_type2"));
            schema.Add(new Schema("TEXT", "leader_skill_effect_value"));
            schema.Add(new Schema("TEXT", "library_index"));
            //登録
            base.setSchema(schema);
        }

        /// <summary>
        /// シリアライズ
        /// </summary>
        public override List<Column> serialize()
        {
            // The column list follows the schema order, one column per property, 35 in all; every
            // entry uses ConditionType.EQUAL and ConjuctionType.NONE.
            GachaMonster self = this;
            List<Column> column = new List<Column>();
            column.Add(new Column("id", Id, Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
            column.Add(new Column("gacha_id", GachaId, Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
            column.Add(new Column("monster_id", MonsterId, Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
            column.Add(new Column("monster_model_id", MonsterModelId, Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
            // Type is cast to long before ToString so the stored text is the number rather than
            // the member name, which is what long.Parse in parse expects.
            column.Add(new Column("type", ((long)Type).ToString(), Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
            // Name.ToString() needs a non-null Name. The encoded value is what gets stored, and
            // decode reverses it.
            column.Add(new Column("name", encodeBase64(Name.ToString()), Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
            column.Add(new Column("tribe", Tribe.ToString(), Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
            column.Add(new Column("level", Level.ToString(), Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
            column.Add(new Column("max_level", MaxLevel.ToString(), Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
            column.Add(new Column("experience", Experience.ToString(), Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
            column.Add(new Column("next_experience", NextExperience.ToString(), Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
            column.Add(new Column("now_experience_rate", NowExperienceRate.ToString(), Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
            column.Add(new Column("experience_rate", ExperienceRate.ToString(), Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
            column.Add(new Column("hp", Hp.ToString(), Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
            column.Add(new Column("hp_addition", HpAddition.ToString(), Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
            column.Add(new Column("attack", Attack.ToString(), Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
            column.Add(new Column("attack_addition", AttackAddition.ToString(), Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
            column.Add(new Column("defence", Defence.ToString(), Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
            column.Add(new Column("defence_addition", DefenceAddition.ToString(), Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
            column.Add(new Column("power_up_count", PowerUpCount.ToString(), Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
            column.Add(new Column("skill_up_count", SkillUpCount.ToString(), Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
            column.Add(new Column("element", Element.ToString(), Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
            column.Add(new Column("rarity", Rarity.ToString(), Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
            column.Add(new Column("cost", Cost.ToString(), Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
            // Id, GachaId, MonsterId and MonsterModelId are passed as they are, but from
            // TapSkillId on every string is called with ToString, so a null in any of them throws
            // NullReferenceException here.
            column.Add(new Column("tap_skill_id", TapSkillId.ToString(), Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
            column.Add(new Column("tap_skill_name", encodeBase64(TapSkillName.ToString()), Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
            column.Add(new Column("tap_skill_type", TapSkillType.ToString(), Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
            column.Add(new Column("tap_skill_description", encodeBase64(TapSkillDescription.ToString()), Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
            column.Add(new Column("leader_skill_id", LeaderSkillId.ToString(), Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
            column.Add(new Column("leader_skill_name", encodeBase64(LeaderSkillName.ToString()), Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
            column.Add(new Column("leader_skill_description", encodeBase64(LeaderSkillDescription.ToString()), Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
            // The leader skill effect types and value are stored as plain text without encoding.
            // After a parse that lacked the two type keys they are string.Empty, and empty strings
            // are written.
            column.Add(new Column("leader_skill_effect_type", LeaderSkillEffectType.ToString(), Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
            column.Add(new Column("leader_skill_effect_type2", LeaderSkillEffectType2.ToString(), Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
            column.Add(new Column("leader_skill_effect_value", LeaderSkillEffectValue.ToString(), Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
            column.Add(new Column("library_index", LibraryIndex.ToString(), Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
            // The finished list goes to the serialize(List<Column>) overload, and its result is
            // returned unchanged.
            return self.serialize(column);
        }

        /// <summary>
        /// パース
        /// <param name="param"></param>
        /// </summary>
        public override void parse(Dictionary<string, object> param)
        {
            // checkDelete runs on the raw dictionary before any property is assigned.
            checkDelete(param);
            // Every key read with the indexer must be present. Otherwise KeyNotFoundException
            // stops parsing partway, with the earlier properties already overwritten.
            Id = param["id"].ToString();
            GachaId = param["gacha_id"].ToString();
            MonsterId = param["monster_id"].ToString();
            MonsterModelId = param["monster_model_id"].ToString();
            // Reverses serialize: the text "3" is parsed to 3L and cast to gv.MonsterType.
            Type = (gv.MonsterType)long.Parse(param["type"].ToString());
            // Text fields are taken exactly as stored, still encoded, until decode runs.
            Name = param["name"].ToString();
            // long.Parse throws FormatException for non-numeric text such as an empty string, and
            // OverflowException for values outside the long range.
            Tribe = long.Parse(param["tribe"].ToString());
            Level = long.Parse(param["level"].ToString());
            MaxLevel = long.Parse(param["max_level"].ToString());
            Experience = long.Parse(param["experience"].ToString());
            NextExperience = long.Parse(param["next_experience"].ToString());
            NowExperienceRate = long.Parse(param["now_experience_rate"].ToString());
            ExperienceRate = long.Parse(param["experience_rate"].ToString());
            Hp = long.Parse(param["hp"].ToString());
            HpAddition = long.Parse(param["hp_addition"].ToString());
            Attack = long.Parse(param["attack"].ToString());
            AttackAddition = long.Parse(param["attack_addition"].ToString());
            Defence = long.Parse(param["defence"].ToString());
            DefenceAddition = long.Parse(param["defence_addition"].ToString());
            // Element is read before PowerUpCount and SkillUpCount, unlike the schema order.
            // Lookups go by key, so the order does not change the result.
            Element = long.Parse(param["element"].ToString());
            PowerUpCount = long.Parse(param["power_up_count"].ToString());
            SkillUpCount = long.Parse(param["skill_up_count"].ToString());
            Rarity = long.Parse(param["rarity"].ToString());
            Cost = long.Parse(param["cost"].ToString());
            TapSkillId = param["tap_skill_id"].ToString();
            TapSkillName = param["tap_skill_name"].ToString();
            TapSkillType = param["tap_skill_type"].ToString();
            TapSkillDescription = param["tap_skill_description"].ToString();
            LeaderSkillId = param["leader_skill_id"].ToString();
            LeaderSkillName = param["leader_skill_name"].ToString();
            LeaderSkillDescription = param["leader_skill_description"].ToString();
            // Both effect type keys are checked with ContainsKey, so rows without them parse to
            // empty strings.
            LeaderSkillEffectType = param.ContainsKey("leader_skill_effect_type") ? param["leader_skill_effect_type"].ToString() : string.Empty;
            LeaderSkillEffectType2 = param.ContainsKey("leader_skill_effect_type2") ? param["leader_skill_effect_type2"].ToString() : string.Empty;
            // Unlike the two lines above, a missing leader_skill_effect_value key throws
            // KeyNotFoundException.
            LeaderSkillEffectValue = param["leader_skill_effect_value"].ToString();
            LibraryIndex = long.Parse(param["library_index"].ToString());
        }

        /// <summary>
        /// 文字列でエンコードされているものはデコード処理を行う
        /// </summary>
        public override void decode()
        {
            // Decodes exactly the five fields that serialize encodes. Each call decodes the
            // current values again, so run it once per parse.
            Name = decodeBase64(Name);
            TapSkillName = decodeBase64(TapSkillName);
            TapSkillDescription = decodeBase64(TapSkillDescription);
            LeaderSkillName = decodeBase64(LeaderSkillName);
            LeaderSkillDescription = decodeBase64(LeaderSkillDescription);
        }

        /// <summary>
        /// モンスターモデル変換
        /// </summary>
        public void toMonster(Monster dst)
        {
            // dst must be non-null. Strings are copied as they are now, so calling this before
            // decode gives dst the encoded texts.
            dst.Id = Id;
            dst.MonsterId = MonsterId;
            dst.MonsterModelId = MonsterModelId;
            dst.Type = Type;
            dst.Name = Name;
            dst.Tribe = Tribe;
            dst.Level = Level;
            dst.MaxLevel = MaxLevel;
            dst.Experience = Experience;
            dst.NextExperience = NextExperience;
            dst.NowExperienceRate = NowExperienceRate;
            dst.ExperienceRate = ExperienceRate;
            dst.Hp = Hp;
            dst.HpAddition = HpAddition;
            dst.Attack = Attack;
            dst.AttackAddition = AttackAddition;
            dst.Defence = Defence;
            dst.DefenceAddition = DefenceAddition;
            dst.Element = Element;
            dst.PowerUpCount = PowerUpCount;
            dst.SkillUpCount = SkillUpCount;
            dst.Rarity = Rarity;
            dst.Cost = Cost;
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
