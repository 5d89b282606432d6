/*
 * Converts one monster record between typed properties, a list of named string columns for the web
 * API, and a string-keyed dictionary coming back in. setSchema declares the matching storage
 * columns, all typed TEXT, with id as the key. serialize turns every value into text and
 * Base64-encodes the fifteen name and description fields. parse copies dictionary values back
 * without decoding them, and decode then reverses exactly those fifteen fields. Text that arrives
 * encoded through parse therefore stays encoded until decode is called once. Numbers, flags and
 * enum values travel as decimal or "True"/"False" text in both directions.
 */
using System.Collections.Generic;
using UnityLibs;

namespace Dalledex.Model {
    /// <summary>
    /// モンスターモデルクラス
    /// </summary>
    public class Monster : ModelBase {
        #region unique
        /// <summary>
        /// Does no setup of its own, so a new instance starts with every string property null,
        /// every long 0, every bool false and both enum properties at the enum's zero value.
        /// Calling serialize on such an instance throws NullReferenceException at Name.ToString(),
        /// because Name is the first null string there that gets ToString called on it.
        /// </summary>
        public Monster()
            : base() {
        }

        /// <summary>
        /// The value is a constant, so every Monster instance reports the same table name whatever
        /// its field values are.
        /// </summary>
        public override string TableName {
            get {
                return "monster";
            }
        }
        #endregion

        #region column
        /// <summary>
        /// ユーザモンスターID
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// モンスターマスタID
        /// </summary>
        public string MonsterId { get; set; }
        /// <summary>
        /// モンスター素材ID
        /// </summary>
        public string MonsterModelId { get; set; }
        /// <summary>
        /// モンスターの属性
        /// </summary>
        public gv.MonsterType Type { get; set; }
        /// <summary>
        /// モンスター名
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 未使用
        /// </summary>
        public long Tribe { get; set; }
        /// <summary>
        /// レベル
        /// </summary>
        public long Level { get; set; }
        /// <summary>
        /// 最大レベル
        /// </summary>
        public long MaxLevel { get; set; }
        /// <summary>
        /// 経験値
        /// </summary>
        public long Experience { get; set; }
        /// <summary>
        /// 次のレベルに必要な経験値
        /// </summary>
        public long NextExperience { get; set; }
        /// <summary>
        /// 現在の経験値の割合
        /// </summary>
        public long NowExperienceRate { get; set; }
        /// <summary>
        /// 経験値の成長率
        /// </summary>
        public long ExperienceRate { get; set; }
        /// <summary>
        /// HP
        /// </summary>
        public long Hp { get; set; }
        /// <summary>
        /// HPの加算値（アシストモンスターの場合には補正分が加算されています）
        /// </summary>
        public long HpAddition { get; set; }
        /// <summary>
        /// 攻撃力
        /// </summary>
        public long Attack { get; set; }
        /// <summary>
        /// 攻撃力の加算値（アシストモンスターの場合には補正分が加算されています）
        /// </summary>
        public long AttackAddition { get; set; }
        /// <summary>
        /// 防御力
        /// </summary>
        public long Defence { get; set; }
        /// <summary>
        /// 防御力の加算値（アシストモンスターの場合には補正分が加算されています）
        /// </summary>
        public long DefenceAddition { get; set; }
        /// <summary>
        /// 超進化までの残り回数
        /// </summary>
        public long PowerUpCount { get; set; }
        /// <summary>
        /// スキル上げで使用した回数
        /// </summary>
        public long SkillUpCount { get; set; }
        /// <summary>
        /// スキル上げで使用できる最大回数
        /// </summary>
        public long MaxSkillUpCount { get; set; }
        /// <summary>
        /// スキル進化にて加算されるボーナスHP
        /// </summary>
        public long SkillUpBonusHp { get; set; }
        /// <summary>
        /// スキル進化にて加算されるボーナス攻撃力
        /// </summary>
        public long SkillUpBonusAtk { get; set; }
        /// <summary>
        /// 現状未使用
        /// </summary>
        public long SkillUpCoin1 { get; set; }
        /// <summary>
        /// 現状未使用
        /// </summary>
        public long SkillUpCoin2 { get; set; }
        /// <summary>
        /// 現状未使用
        /// </summary>
        public long SkillUpCoin3 { get; set; }
        /// <summary>
        /// 現状未使用
        /// </summary>
        public long SkillUpCoin4 { get; set; }
        /// <summary>
        /// モンスターの属性（使っていない）
        /// </summary>
        public long Element { get; set; }
        /// <summary>
        /// レア度
        /// </summary>
        public long Rarity { get; set; }
        /// <summary>
        /// コスト
        /// </summary>
        public long Cost { get; set; }
        /// <summary>
        /// 装備
        /// </summary>
        public long Gear { get; set; }
        /// <summary>
        /// モンスターを取得したフラグ
        /// </summary>
        public bool IsNew { get; set; }
        /// <summary>
        /// 初めて取得したフラグ
        /// </summary>
        public bool IsFirst { get; set; }
        /// <summary>
        /// 既に閲覧したかのフラグ
        /// </summary>
        public bool IsLook { get; set; }
        /// <summary>
        /// このカラムは未使用
        /// </summary>
        public bool Locked { get; set; }
        /// <summary>
        /// タップスキルのID
        /// </summary>
        public string TapSkillId { get; set; }
        /// <summary>
        /// タップスキルの名前
        /// </summary>
        public string TapSkillName { get; set; }
        /// <summary>
        /// タップスキルのタイプ
        /// </summary>
        public string TapSkillType { get; set; }
        /// <summary>
        /// タップスキルの説明
        /// </summary>
        public string TapSkillDescription { get; set; }
        /// <summary>
        /// オートスキルのID
        /// </summary>
        public string AiSkillId { get; set; }
        /// <summary>
        /// オートスキルの名前
        /// </summary>
        public string AiSkillName { get; set; }
        /// <summary>
        /// オートスキルのタイプ
        /// </summary>
        public string AiSkillType { get; set; }
        /// <summary>
        /// オートスキルの説明
        /// </summary>
        public string AiSkillDescription { get; set; }
        /// <summary>
        /// リーダースキルのID
        /// </summary>
        public string LeaderSkillId { get; set; }
        /// <summary>
        /// リーダースキルのスキル名（ゲーム内表記は未定なので、妥当な値を入れてしています）
        /// </summary>
        public string LeaderSkillName { get; set; }
        /// <summary>
        /// リーダースキルの名前
        /// </summary>
        public string LeaderSkillEffectName { get; set; }
        /// <summary>
        /// リーダースキルの説明
        /// </summary>
        public string LeaderSkillDescription { get; set; }
        /// <summary>
        /// リーダースキルのエフェクトタイプ
        /// </summary>
        public string LeaderSkillEffectType { get; set; }
        /// <summary>
        /// リーダースキルのエフェクトタイプ2
        /// </summary>
        public string LeaderSkillEffectType2 { get; set; }
        /// <summary>
        /// リーダースキルのエフェクトタイプ3
        /// </summary>
        public string LeaderSkillEffectType3 { get; set; }
        /// <summary>
        /// リーダースキルの効果値
        /// </summary>
        public string LeaderSkillEffectValue { get; set; }
        /// <summary>
        /// 売却価格
        /// </summary>
        public long SellPrice { get; set; }
        /// <summary>
        /// モンスタの素材にした場合の経験値
        /// </summary>
        public long MaterialExperience { get; set; }
        /// <summary>
        /// このカラムは未使用
        /// </summary>
        public long LibraryIndex { get; set; }
        /// <summary>
        /// 超進化に必要なコイン数
        /// </summary>
        public long EvolutionCoin { get; set; }
        /// <summary>
        /// 超進化後のモンスターID
        /// </summary>
        public string EvolutionMonsterId { get; set; }
        /// <summary>
        /// 超進化後のモンスターの素材ID
        /// </summary>
        public string EvolutionMonsterModelId { get; set; }
        /// <summary>
        /// 超進化後のモンスターの属性
        /// </summary>
        public gv.MonsterType EvolutionType { get; set; }
        /// <summary>
        /// 超進化後のモンスター名
        /// </summary>
        public string EvolutionName { get; set; }
        /// <summary>
        /// 超進化後のHP
        /// </summary>
        public long EvolutionHp { get; set; }
        /// <summary>
        /// 超進化後のHP加算値
        /// </summary>
        public long EvolutionHpAddition { get; set; }
        /// <summary>
        /// 超進化後の攻撃力
        /// </summary>
        public long EvolutionAttack { get; set; }
        /// <summary>
        /// 超進化後の攻撃力の加算値
        /// </summary>
        public long EvolutionAttackAddition { get; set; }
        /// <summary>
        /// 超進化後の防御力
        /// </summary>
        public long EvolutionDefence { get; set; }
        /// <summary>
        /// 超進化後の防御力の加算値
        /// </summary>
        public long EvolutionDefenceAddition { get; set; }
        /// <summary>
        /// 超進化後のコスト
        /// </summary>
        public long EvolutionCost { get; set; }
        /// <summary>
        /// 超進化後のレア度
        /// </summary>
        public long EvolutionRarity { get; set; }
        /// <summary>
        /// 超進化後のタップスキルのID
        /// </summary>
        public string EvolutionTapSkillId { get; set; }
        /// <summary>
        /// 超進化後のタップスキルの名前
        /// </summary>
        public string EvolutionTapSkillName { get; set; }
        /// <summary>
        /// 超進化後のタップスキルのタイプ
        /// </summary>
        public string EvolutionTapSkillType { get; set; }
        /// <summary>
        /// 超進化後のタップスキルの説明
        /// </summary>
        public string EvolutionTapSkillDescription { get; set; }
        /// <summary>
        /// 超進化後のオートスキルのID
        /// </summary>
        public string EvolutionAiSkillId { get; set; }
        /// <summary>
        /// 超進化後のオートスキルの名前
        /// </summary>
        public string EvolutionAiSkillName { get; set; }
        /// <summary>
        /// 超進化後のオートスキルのタイプ
        /// </summary>
        public string EvolutionAiSkillType { get; set; }
        /// <summary>
        /// 超進化後のオートスキルの説明
        /// </summary>
        public string EvolutionAiSkillDescription { get; set; }
        /// <summary>
        /// 超進化後のリーダースキルのID
        /// </summary>
        public string EvolutionLeaderSkillId { get; set; }
        /// <summary>
        /// 超進化後のリーダースキルの名前
        /// </summary>
        public string EvolutionLeaderSkillName { get; set; }
        /// <summary>
        /// 超進化後のリーダースキルのスキル名（ゲーム内表記は未定なので、妥当な値を入れてしています）
        /// </summary>
        public string EvolutionLeaderSkillDescription { get; set; }
        /// <summary>
        /// 超進化後のリーダースキルのエフェクトタイプ
        /// </summary>
        public string EvolutionLeaderSkillEffectType { get; set; }
        /// <summary>
        /// 超進化後のリーダースキルのエフェクトタイプ2
        /// </summary>
        public string EvolutionLeaderSkillEffectType2 { get; set; }
        /// <summary>
        /// 超進化後のリーダースキルのエフェクトタイプ3
        /// </summary>
        public string EvolutionLeaderSkillEffectType3 { get; set; }
        /// <summary>
        /// 超進化後のリーダースキルの効果値
        /// </summary>
        public string EvolutionLeaderSkillEffectValue { get; set; }
        /// <summary>
        /// 必要アイテムの名前
        /// </summary>
        public string EvolutionItemId1 { get; set; }
        /// <summary>
        /// 前項のアイテム必要個数
        /// </summary>
        public long EvolutionItemCount1 { get; set; }
        /// <summary>
        /// 必要アイテムの名前
        /// </summary>
        public string EvolutionItemId2 { get; set; }
        /// <summary>
        /// 前項のアイテム必要個数
        /// </summary>
        public long EvolutionItemCount2 { get; set; }
        /// <summary>
        /// 必要アイテムの名前
        /// </summary>
        public string EvolutionItemId3 { get; set; }
        /// <summary>
        /// 前項のアイテム必要個数
        /// </summary>
        public long EvolutionItemCount3 { get; set; }
        /// <summary>
        /// 必要アイテムの名前
        /// </summary>
        public string EvolutionItemId4 { get; set; }
        /// <summary>
        /// 前項のアイテム必要個数
        /// </summary>
        public long EvolutionItemCount4 { get; set; }
        /// <summary>
        /// 必要アイテムの名前
        /// </summary>
        public string EvolutionItemId5 { get; set; }
        /// <summary>
        /// 前項のアイテム必要個数
        /// </summary>
        public long EvolutionItemCount5 { get; set; }
        /// <summary>
        /// 必要アイテムの名前
        /// </summary>
        public string EvolutionItemId6 { get; set; }
        /// <summary>
        /// 前項のアイテム必要個数
        /// </summary>
        public long EvolutionItemCount6 { get; set; }
        #endregion

        /// <summary>
        /// カラム初期化
        /// </summary>
        protected override void setSchema(List<Schema> param) {
            // Builds a fresh list and hands it to base.setSchema once it is complete. Every column
            // is declared TEXT, including counters, flags and enum codes, which matches serialize
            // turning every value into a string.
            List<Schema> columns = new List<Schema>();
            // "id" is the primary key, so a row the server sends again replaces the stored one.
            columns.Add(new Schema("TEXT", "id", Schema.Attribute.PRIMARY_KEY));
            // These snake_case names are the same literal keys that serialize writes and parse
            // reads. Nothing else links the three methods, so renaming a column means changing the
            // same string in all three places.
            columns.Add(new Schema("TEXT", "monster_id"));
            columns.Add(new Schema("TEXT", "monster_model_id"));
            // This column holds the enum's underlying number as text, not the member name, because
            // serialize writes ((long)Type).ToString().
            columns.Add(new Schema("TEXT", "type"));
            columns.Add(new Schema("TEXT", "name"));
            columns.Add(new Schema("TEXT", "tribe"));
            // Level, experience and stat columns are numeric in the properties but TEXT here, so
            // the stored form is the decimal string that long.ToString produces, e.g. "42".
            columns.Add(new Schema("TEXT", "level"));
            columns.Add(new Schema("TEXT", "max_level"));
            columns.Add(new Schema("TEXT", "experience"));
            columns.Add(new Schema("TEXT", "next_experience"));
            columns.Add(new Schema("TEXT", "now_experience_rate"));
            columns.Add(new Schema("TEXT", "experience_rate"));
            // Base stat and its addition are separate columns; the code never sums them when
            // storing or reading, so any combined value has to be computed by the caller.
            columns.Add(new Schema("TEXT", "hp"));
            columns.Add(new Schema("TEXT", "hp_addition"));
            columns.Add(new Schema("TEXT", "attack"));
            columns.Add(new Schema("TEXT", "attack_addition"));
            columns.Add(new Schema("TEXT", "defence"));
            columns.Add(new Schema("TEXT", "defence_addition"));
            // The four skill-up counter columns and the four coin columns are declared in the same
            // order the matching properties are serialized.
            columns.Add(new Schema("TEXT", "power_up_count"));
            columns.Add(new Schema("TEXT", "skill_up_count"));
            columns.Add(new Schema("TEXT", "max_skill_up_count"));
            columns.Add(new Schema("TEXT", "skill_up_bonus_hp"));
            columns.Add(new Schema("TEXT", "skill_up_bonus_atk"));
            columns.Add(new Schema("TEXT", "skill_up_coin_1"));
            columns.Add(new Schema("TEXT", "skill_up_coin_2"));
            columns.Add(new Schema("TEXT", "skill_up_coin_3"));
            columns.Add(new Schema("TEXT", "skill_up_coin_4"));
            columns.Add(new Schema("TEXT", "element"));
            columns.Add(new Schema("TEXT", "rarity"));
            columns.Add(new Schema("TEXT", "cost"));
            columns.Add(new Schema("TEXT", "gear"));
            // Skill ids and types are plain text columns; only the name and description columns
            // beside them receive Base64 text from serialize.
            columns.Add(new Schema("TEXT", "tap_skill_id"));
            columns.Add(new Schema("TEXT", "tap_skill_name"));
            columns.Add(new Schema("TEXT", "tap_skill_type"));
            columns.Add(new Schema("TEXT", "tap_skill_description"));
            columns.Add(new Schema("TEXT", "ai_skill_id"));
            columns.Add(new Schema("TEXT", "ai_skill_name"));
            columns.Add(new Schema("TEXT", "ai_skill_type"));
            columns.Add(new Schema("TEXT", "ai_skill_description"));
            columns.Add(new Schema("TEXT", "leader_skill_id"));
            columns.Add(new Schema("TEXT", "leader_skill_name"));
            columns.Add(new Schema("TEXT", "leader_skill_effect_name"));
            columns.Add(new Schema("TEXT", "leader_skill_description"));
            columns.Add(new Schema("TEXT", "leader_skill_effect_type"));
            columns.Add(new Schema("TEXT", "leader_skill_effect_type2"));
            columns.Add(new Schema("TEXT", "leader_skill_effect_type3"));
            columns.Add(new Schema("TEXT", "leader_skill_effect_value"));
            // Sell price, material experience and library index are numbers stored as decimal text
            // like the other counters.
            columns.Add(new Schema("TEXT", "sell_price"));
            columns.Add(new Schema("TEXT", "material_experience"));
            columns.Add(new Schema("TEXT", "library_index"));
            // The four flag columns are TEXT as well. serialize writes bool.ToString() output,
            // "True" or "False", which bool.Parse in parse accepts back.
            columns.Add(new Schema("TEXT", "is_new"));
            columns.Add(new Schema("TEXT", "is_first"));
            columns.Add(new Schema("TEXT", "is_look"));
            columns.Add(new Schema("TEXT", "locked"));
            // From here every column describes the evolved form; it mirrors the base block above
            // with an evolution_ prefix.
            columns.Add(new Schema("TEXT", "evolution_coin"));
            columns.Add(new Schema("TEXT", "evolution_monster_id"));
            columns.Add(new Schema("TEXT", "evolution_monster_model_id"));
            // Stored the same way as type: the enum's underlying number written as text.
            columns.Add(new Schema("TEXT", "evolution_type"));
            columns.Add(new Schema("TEXT", "evolution_name"));
            columns.Add(new Schema("TEXT", "evolution_hp"));
            columns.Add(new Schema("TEXT", "evolution_hp_addition"));
            columns.Add(new Schema("TEXT", "evolution_attack"));
            columns.Add(new Schema("TEXT", "evolution_attack_addition"));
            columns.Add(new Schema("TEXT", "evolution_defence"));
            columns.Add(new Schema("TEXT", "evolution_defence_addition"));
            columns.Add(new Schema("TEXT", "evolution_cost"));
            columns.Add(new Schema("TEXT", "evolution_skill"));
            columns.Add(new Schema("TEXT", "evolution_rarity"));
            columns.Add(new Schema("TEXT", "evolution_tap_skill_id"));
            columns.Add(new Schema("TEXT", "evolution_tap_skill_name"));
            columns.Add(new Schema("TEXT", "evolution_tap_skill_type"));
            columns.Add(new Schema("TEXT", "evolution_tap_skill_description"));
            columns.Add(new Schema("TEXT", "evolution_ai_skill_id"));
            columns.Add(new Schema("TEXT", "evolution_ai_skill_name"));
            columns.Add(new Schema("TEXT", "evolution_ai_skill_type"));
            columns.Add(new Schema("TEXT", "evolution_ai_skill_description"));
            // The evolved leader-skill block has no effect_name column, unlike the base
            // leader-skill block; it goes straight from name to description.
            columns.Add(new Schema("TEXT", "evolution_leader_skill_id"));
            columns.Add(new Schema("TEXT", "evolution_leader_skill_name"));
            columns.Add(new Schema("TEXT", "evolution_leader_skill_description"));
            columns.Add(new Schema("TEXT", "evolution_leader_skill_effect_type"));
            columns.Add(new Schema("TEXT", "evolution_leader_skill_effect_type2"));
            columns.Add(new Schema("TEXT", "evolution_leader_skill_effect_type3"));
            columns.Add(new Schema("TEXT", "evolution_leader_skill_effect_value"));
            // Evolution items are six fixed id/count pairs, each id column directly followed by
            // its count column, mirroring the numbered properties.
            columns.Add(new Schema("TEXT", "evolution_item_id1"));
            columns.Add(new Schema("TEXT", "evolution_item_count1"));
            columns.Add(new Schema("TEXT", "evolution_item_id2"));
            columns.Add(new Schema("TEXT", "evolution_item_count2"));
            columns.Add(new Schema("TEXT", "evolution_item_id3"));
            columns.Add(new Schema("TEXT", "evolution_item_count3"));
            columns.Add(new Schema("TEXT", "evolution_item_id4"));
            columns.Add(new Schema("TEXT", "evolution_item_count4"));
            columns.Add(new Schema("TEXT", "evolution_item_id5"));
            columns.Add(new Schema("TEXT", "evolution_item_count5"));
            columns.Add(new Schema("TEXT", "evolution_item_id6"));
            columns.Add(new Schema("TEXT", "evolution_item_count6"));
            // The list is complete only at this point, so a new column has to be added above this
            // call to be part of what base.setSchema receives.
            base.setSchema(columns);
        }

        /// <summary>
        /// クラスをDictionaryに変換（webapi用）
        /// </summary>
        public override List<Column> serialize() {
            var self = this;
            // Emits one Column per property in a fixed order, key first and string value second.
            // The keys written here are the same keys parse reads back.
            List<Column> data = new List<Column>();
            // Id, MonsterId, MonsterModelId and the two evolution id fields are passed in as they
            // are, without ToString, so a null there goes into the Column as null instead of
            // throwing.
            data.Add(new Column("id", Id));
            data.Add(new Column("monster_id", MonsterId));
            data.Add(new Column("monster_model_id", MonsterModelId));
            // Casts the enum to its underlying number before converting it to text. For example, a
            // Type whose underlying value is 3 becomes "3", and parse turns "3" back into the same
            // member with long.Parse and a cast.
            data.Add(new Column("type", ((long)self.Type).ToString()));
            // Display text is Base64-encoded before it leaves the object. The fifteen encoded
            // fields in this method are exactly the ones decode reverses, so adding a text field
            // means updating both lists.
            data.Add(new Column("name", encodeBase64(Name.ToString())));
            // long.ToString() gives plain decimal text with no grouping, e.g. a Tribe of 1200
            // becomes "1200", which long.Parse in parse reads back unchanged.
            data.Add(new Column("tribe", Tribe.ToString()));
            data.Add(new Column("level", Level.ToString()));
            data.Add(new Column("max_level", MaxLevel.ToString()));
            data.Add(new Column("experience", Experience.ToString()));
            data.Add(new Column("next_experience", NextExperience.ToString()));
            data.Add(new Column("now_experience_rate", NowExperienceRate.ToString()));
            data.Add(new Column("experience_rate", ExperienceRate.ToString()));
            // Hp and HpAddition are sent as two separate values; nothing here adds them together.
            data.Add(new Column("hp", Hp.ToString()));
            data.Add(new Column("hp_addition", HpAddition.ToString()));
            data.Add(new Column("attack", Attack.ToString()));
            data.Add(new Column("attack_addition", AttackAddition.ToString()));
            data.Add(new Column("defence", Defence.ToString()));
            data.Add(new Column("defence_addition", DefenceAddition.ToString()));
            // Counters are sent as they stand; no range is checked, so a negative or out-of-range
            // count is written exactly as held.
            data.Add(new Column("power_up_count", PowerUpCount.ToString()));
            data.Add(new Column("skill_up_count", SkillUpCount.ToString()));
            data.Add(new Column("max_skill_up_count", MaxSkillUpCount.ToString()));
            data.Add(new Column("skill_up_bonus_hp", SkillUpBonusHp.ToString()));
            data.Add(new Column("skill_up_bonus_atk", SkillUpBonusAtk.ToString()));
            data.Add(new Column("skill_up_coin_1", SkillUpCoin1.ToString()));
            data.Add(new Column("skill_up_coin_2", SkillUpCoin2.ToString()));
            data.Add(new Column("skill_up_coin_3", SkillUpCoin3.ToString()));
            data.Add(new Column("skill_up_coin_4", SkillUpCoin4.ToString()));
            data.Add(new Column("element", Element.ToString()));
            data.Add(new Column("rarity", Rarity.ToString()));
            data.Add(new Column("cost", Cost.ToString()));
            data.Add(new Column("gear", Gear.ToString()));
            // Calling ToString on a string returns the same text, but on a null reference it
            // throws NullReferenceException. Every skill id, type, effect and item field must
            // therefore be non-null before serialize runs.
            data.Add(new Column("tap_skill_id", TapSkillId.ToString()));
            // Only names and descriptions are wrapped in encodeBase64; the skill id and type on
            // either side stay plain text.
            data.Add(new Column("tap_skill_name", encodeBase64(TapSkillName.ToString())));
            data.Add(new Column("tap_skill_type", TapSkillType.ToString()));
            data.Add(new Column("tap_skill_description", encodeBase64(TapSkillDescription.ToString())));
            data.Add(new Column("ai_skill_id", AiSkillId.ToString()));
            data.Add(new Column("ai_skill_name", encodeBase64(AiSkillName.ToString())));
            data.Add(new Column("ai_skill_type", AiSkillType.ToString()));
            data.Add(new Column("ai_skill_description", encodeBase64(AiSkillDescription.ToString())));
            data.Add(new Column("leader_skill_id", LeaderSkillId.ToString()));
            data.Add(new Column("leader_skill_name", encodeBase64(LeaderSkillName.ToString())));
            // LeaderSkillEffectName is encoded as well, and decode includes it, so it round-trips
            // like the other names.
            data.Add(new Column("leader_skill_effect_name", encodeBase64(LeaderSkillEffectName.ToString())));
            data.Add(new Column("leader_skill_description", encodeBase64(LeaderSkillDescription.ToString())));
            // Effect types are written unencoded. After parse they hold string.Empty when their
            // keys were absent, and an empty string serializes without error.
            data.Add(new Column("leader_skill_effect_type", LeaderSkillEffectType.ToString()));
            data.Add(new Column("leader_skill_effect_type2", LeaderSkillEffectType2.ToString()));
            data.Add(new Column("leader_skill_effect_type3", LeaderSkillEffectType3.ToString()));
            // The effect value is kept as a string, not parsed as a number, so whatever text was
            // received is sent back unchanged.
            data.Add(new Column("leader_skill_effect_value", LeaderSkillEffectValue.ToString()));
            data.Add(new Column("sell_price", SellPrice.ToString()));
            data.Add(new Column("material_experience", MaterialExperience.ToString()));
            data.Add(new Column("library_index", LibraryIndex.ToString()));
            // Flags become "True" or "False". bool.Parse in parse accepts these back, so the round
            // trip keeps each flag.
            data.Add(new Column("is_new", IsNew.ToString()));
            data.Add(new Column("is_first", IsFirst.ToString()));
            data.Add(new Column("is_look", IsLook.ToString()));
            data.Add(new Column("locked", Locked.ToString()));
            // The evolution section follows the same rules as the base one: numbers as decimal
            // text, names and descriptions Base64-encoded, ids and types plain.
            data.Add(new Column("evolution_coin", EvolutionCoin.ToString()));
            data.Add(new Column("evolution_monster_id", EvolutionMonsterId));
            data.Add(new Column("evolution_monster_model_id", EvolutionMonsterModelId));
            // Same conversion as Type: the underlying number as text, not the member name.
            data.Add(new Column("evolution_type", ((long)EvolutionType).ToString()));
            // EvolutionName gets ToString before encoding, so a null EvolutionName throws here.
            data.Add(new Column("evolution_name", encodeBase64(EvolutionName.ToString())));
            data.Add(new Column("evolution_hp", EvolutionHp.ToString()));
            data.Add(new Column("evolution_hp_addition", EvolutionHpAddition.ToString()));
            data.Add(new Column("evolution_attack", EvolutionAttack.ToString()));
            data.Add(new Column("evolution_attack_addition", EvolutionAttackAddition.ToString()));
            data.Add(new Column("evolution_defence", EvolutionDefence.ToString()));
            data.Add(new Column("evolution_defence_addition", EvolutionDefenceAddition.ToString()));
            data.Add(new Column("evolution_cost", EvolutionCost.ToString()));
            // Unlike setSchema, no value is written for an evolution_skill key here; serialize
            // goes straight from evolution_cost to evolution_rarity.
            data.Add(new Column("evolution_rarity", EvolutionRarity.ToString()));
            data.Add(new Column("evolution_tap_skill_id", EvolutionTapSkillId.ToString()));
            data.Add(new Column("evolution_tap_skill_name", encodeBase64(EvolutionTapSkillName.ToString())));
            data.Add(new Column("evolution_tap_skill_type", EvolutionTapSkillType.ToString()));
            data.Add(new Column("evolution_tap_skill_description", encodeBase64(EvolutionTapSkillDescription.ToString())));
            data.Add(new Column("evolution_ai_skill_id", EvolutionAiSkillId.ToString()));
            data.Add(new Column("evolution_ai_skill_name", encodeBase64(EvolutionAiSkillName.ToString())));
            data.Add(new Column("evolution_ai_skill_type", EvolutionAiSkillType.ToString()));
            data.Add(new Column("evolution_ai_skill_description", encodeBase64(EvolutionAiSkillDescription.ToString())));
            data.Add(new Column("evolution_leader_skill_id", EvolutionLeaderSkillId.ToString()));
            // Both the evolved leader-skill name and description are encoded, matching the last
            // two entries in decode.
            data.Add(new Column("evolution_leader_skill_name", encodeBase64(EvolutionLeaderSkillName.ToString())));
            data.Add(new Column("evolution_leader_skill_description", encodeBase64(EvolutionLeaderSkillDescription.ToString())));
            data.Add(new Column("evolution_leader_skill_effect_type", EvolutionLeaderSkillEffectType.ToString()));
            data.Add(new Column("evolution_leader_skill_effect_type2", EvolutionLeaderSkillEffectType2.ToString()));
            data.Add(new Column("evolution_leader_skill_effect_type3", EvolutionLeaderSkillEffectType3.ToString()));
            data.Add(new Column("evolution_leader_skill_effect_value", EvolutionLeaderSkillEffectValue.ToString()));
            // Item ids are sent as plain text, not Base64, unlike the name and description fields.
            data.Add(new Column("evolution_item_id1", EvolutionItemId1.ToString()));
            // Each count follows its id, so the pairs appear as id1, count1 through id6, count6.
            data.Add(new Column("evolution_item_count1", EvolutionItemCount1.ToString()));
            data.Add(new Column("evolution_item_id2", EvolutionItemId2.ToString()));
            data.Add(new Column("evolution_item_count2", EvolutionItemCount2.ToString()));
            data.Add(new Column("evolution_item_id3", EvolutionItemId3.ToString()));
            data.Add(new Column("evolution_item_count3", EvolutionItemCount3.ToString()));
            data.Add(new Column("evolution_item_id4", EvolutionItemId4.ToString()));
            data.Add(new Column("evolution_item_count4", EvolutionItemCount4.ToString()));
            data.Add(new Column("evolution_item_id5", EvolutionItemId5.ToString()));
            data.Add(new Column("evolution_item_count5", EvolutionItemCount5.ToString()));
            data.Add(new Column("evolution_item_id6", EvolutionItemId6.ToString()));
            data.Add(new Column("evolution_item_count6", EvolutionItemCount6.ToString()));
            // The filled list goes through base.serialize, and its result is returned as is; no
            // column is added after that call.
            return base.serialize(data);
        }

        /// <summary>
        /// Dictionaryをクラスに変換（webapi用）
        /// </summary>
        public override void parse(Dictionary<string, object> param) {
            // checkDelete is given the raw dictionary first, before any property is overwritten.
            checkDelete(param);
            // Every lookup uses the indexer, so a missing key throws KeyNotFoundException and a
            // null value throws NullReferenceException at ToString. Only the six effect-type keys
            // are checked with ContainsKey. A throw partway leaves earlier properties overwritten
            // and later ones holding their old values.
            Id = param["id"].ToString();
            MonsterId = param["monster_id"].ToString();
            MonsterModelId = param["monster_model_id"].ToString();
            // Values go through ToString first, so a boxed long, an int or a numeric string all
            // work: a boxed 2 becomes "2", then 2, then the enum member with value 2. The cast
            // does not check the number against the enum's defined members.
            Type = (gv.MonsterType)long.Parse(param["type"].ToString());
            // Names and descriptions are stored exactly as received. If they arrive
            // Base64-encoded, as serialize produces them, they stay encoded until decode runs.
            Name = param["name"].ToString();
            // long.Parse throws FormatException for text such as "" or "1.5" and OverflowException
            // beyond the long range, which stops the rest of the parse.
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
            // Element is read here, out of schema order; the position does not matter because each
            // value is fetched by its key.
            Element = long.Parse(param["element"].ToString());
            PowerUpCount = long.Parse(param["power_up_count"].ToString());
            SkillUpCount = long.Parse(param["skill_up_count"].ToString());
            MaxSkillUpCount = long.Parse(param["max_skill_up_count"].ToString());
            SkillUpBonusHp = long.Parse(param["skill_up_bonus_hp"].ToString());
            SkillUpBonusAtk = long.Parse(param["skill_up_bonus_atk"].ToString());
            SkillUpCoin1 = long.Parse(param["skill_up_coin_1"].ToString());
            SkillUpCoin2 = long.Parse(param["skill_up_coin_2"].ToString());
            SkillUpCoin3 = long.Parse(param["skill_up_coin_3"].ToString());
            SkillUpCoin4 = long.Parse(param["skill_up_coin_4"].ToString());
            Rarity = long.Parse(param["rarity"].ToString());
            Cost = long.Parse(param["cost"].ToString());
            Gear = long.Parse(param["gear"].ToString());
            // Skill ids, types and effect values are kept as strings with no parsing, so any text,
            // including an empty string, is accepted.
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
            LeaderSkillEffectName = param["leader_skill_effect_name"].ToString();
            LeaderSkillDescription = param["leader_skill_description"].ToString();
            // These effect-type keys are optional: a dictionary without leader_skill_effect_type
            // gives string.Empty instead of throwing. leader_skill_effect_value below is still
            // required.
            LeaderSkillEffectType = param.ContainsKey("leader_skill_effect_type") ? param["leader_skill_effect_type"].ToString() : string.Empty;
            LeaderSkillEffectType2 = param.ContainsKey("leader_skill_effect_type2") ? param["leader_skill_effect_type2"].ToString() : string.Empty;
            LeaderSkillEffectType3 = param.ContainsKey("leader_skill_effect_type3") ? param["leader_skill_effect_type3"].ToString() : string.Empty;
            LeaderSkillEffectValue = param["leader_skill_effect_value"].ToString();
            // Sell price and material experience must be whole numbers in text form; a value such
            // as "100.0" fails long.Parse.
            SellPrice = long.Parse(param["sell_price"].ToString());
            MaterialExperience = long.Parse(param["material_experience"].ToString());
            LibraryIndex = long.Parse(param["library_index"].ToString());
            // bool.Parse accepts "True" or "False" in any letter case but rejects "1" or "0" with
            // FormatException, so flags sent as numbers stop the parse here.
            IsNew = bool.Parse(param["is_new"].ToString());
            IsFirst = bool.Parse(param["is_first"].ToString());
            IsLook = bool.Parse(param["is_look"].ToString());
            Locked = bool.Parse(param["locked"].ToString());
            // The evolution block repeats the base rules: numeric fields must parse as long, and
            // text fields are copied without decoding.
            EvolutionCoin = long.Parse(param["evolution_coin"].ToString());
            EvolutionMonsterId = param["evolution_monster_id"].ToString();
            EvolutionMonsterModelId = param["evolution_monster_model_id"].ToString();
            // Read the same way as Type, and likewise not checked against the enum's defined
            // members.
            EvolutionType = (gv.MonsterType)long.Parse(param["evolution_type"].ToString());
            EvolutionName = param["evolution_name"].ToString();
            EvolutionHp = long.Parse(param["evolution_hp"].ToString());
            EvolutionHpAddition = long.Parse(param["evolution_hp_addition"].ToString());
            EvolutionAttack = long.Parse(param["evolution_attack"].ToString());
            EvolutionAttackAddition = long.Parse(param["evolution_attack_addition"].ToString());
            EvolutionDefence = long.Parse(param["evolution_defence"].ToString());
            EvolutionDefenceAddition = long.Parse(param["evolution_defence_addition"].ToString());
            EvolutionCost = long.Parse(param["evolution_cost"].ToString());
            EvolutionRarity = long.Parse(param["evolution_rarity"].ToString());
            EvolutionTapSkillId = param["evolution_tap_skill_id"].ToString();
            EvolutionTapSkillName = param["evolution_tap_skill_name"].ToString();
            EvolutionTapSkillType = param["evolution_tap_skill_type"].ToString();
            EvolutionTapSkillDescription = param["evolution_tap_skill_description"].ToString();
            EvolutionAiSkillId = param["evolution_ai_skill_id"].ToString();
            EvolutionAiSkillName = param["evolution_ai_skill_name"].ToString();
            EvolutionAiSkillType = param["evolution_ai_skill_type"].ToString();
            EvolutionAiSkillDescription = param["evolution_ai_skill_description"].ToString();
            // The evolved leader-skill id, name, description and effect value are required keys;
            // only the three effect types below may be absent.
            EvolutionLeaderSkillId = param["evolution_leader_skill_id"].ToString();
            EvolutionLeaderSkillName = param["evolution_leader_skill_name"].ToString();
            EvolutionLeaderSkillDescription = param["evolution_leader_skill_description"].ToString();
            // Missing evolved effect-type keys fall back to string.Empty, the same as for the base
            // leader skill.
            EvolutionLeaderSkillEffectType = param.ContainsKey("evolution_leader_skill_effect_type") ? param["evolution_leader_skill_effect_type"].ToString() : string.Empty;
            EvolutionLeaderSkillEffectType2 = param.ContainsKey("evolution_leader_skill_effect_type2") ? param["evolution_leader_skill_effect_type2"].ToString() : string.Empty;
            EvolutionLeaderSkillEffectType3 = param.ContainsKey("evolution_leader_skill_effect_type3") ? param["evolution_leader_skill_effect_type3"].ToString() : string.Empty;
            EvolutionLeaderSkillEffectValue = param["evolution_leader_skill_effect_value"].ToString();
            // All six id/count pairs are required keys, and each count must parse as a long.
            EvolutionItemId1 = param["evolution_item_id1"].ToString();
            EvolutionItemCount1 = long.Parse(param["evolution_item_count1"].ToString());
            EvolutionItemId2 = param["evolution_item_id2"].ToString();
            EvolutionItemCount2 = long.Parse(param["evolution_item_count2"].ToString());
            EvolutionItemId3 = param["evolution_item_id3"].ToString();
            EvolutionItemCount3 = long.Parse(param["evolution_item_count3"].ToString());
            EvolutionItemId4 = param["evolution_item_id4"].ToString();
            EvolutionItemCount4 = long.Parse(param["evolution_item_count4"].ToString());
            EvolutionItemId5 = param["evolution_item_id5"].ToString();
            EvolutionItemCount5 = long.Parse(param["evolution_item_count5"].ToString());
            EvolutionItemId6 = param["evolution_item_id6"].ToString();
            EvolutionItemCount6 = long.Parse(param["evolution_item_count6"].ToString());
        }

        /// <summary>
        /// 文字列をデコード
        /// </summary>
        public override void decode() {
            // Replaces each of the fifteen encoded text fields with decodeBase64 of its current
            // value, in place. It does not record whether it has already run, so a second call
            // hands already-decoded text to decodeBase64 again.
            Name = decodeBase64(Name);
            // Skill ids and types are not listed here because serialize never encodes them.
            TapSkillName = decodeBase64(TapSkillName);
            TapSkillDescription = decodeBase64(TapSkillDescription);
            AiSkillName = decodeBase64(AiSkillName);
            AiSkillDescription = decodeBase64(AiSkillDescription);
            LeaderSkillName = decodeBase64(LeaderSkillName);
            // LeaderSkillEffectName is decoded too, matching serialize's encoding of
            // leader_skill_effect_name.
            LeaderSkillEffectName = decodeBase64(LeaderSkillEffectName);
            LeaderSkillDescription = decodeBase64(LeaderSkillDescription);
            // The evolution half repeats the same set of fields under their Evolution names, in
            // the same order as serialize.
            EvolutionName = decodeBase64(EvolutionName);
            EvolutionTapSkillName = decodeBase64(EvolutionTapSkillName);
            EvolutionTapSkillDescription = decodeBase64(EvolutionTapSkillDescription);
            EvolutionAiSkillName = decodeBase64(EvolutionAiSkillName);
            EvolutionAiSkillDescription = decodeBase64(EvolutionAiSkillDescription);
            EvolutionLeaderSkillName = decodeBase64(EvolutionLeaderSkillName);
            // This is the last encoded field. Effect types, effect values and item ids stay
            // untouched because serialize writes them without Base64.
            EvolutionLeaderSkillDescription = decodeBase64(EvolutionLeaderSkillDescription);
        }
    }
}
