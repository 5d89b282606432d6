/*
 * RequestFriend maps one friend-request record onto a local table: the requesting player's profile
 * plus a snapshot of their leader monster's stats and skills. setSchema declares every column as
 * TEXT. serialize turns the properties into named string columns, and parse rebuilds the
 * properties from a dictionary keyed by the same column names. Nine free-text fields are
 * Base64-encoded by serialize and left as read by parse, so decode has to run after parse to make
 * them readable again. Numbers and bools round-trip through ToString and long.Parse or bool.Parse,
 * and the two enum properties round-trip through their long value.
 */
namespace Dalledex.Model {

    /// <summary>
    /// フレンド申請 テーブルクラス
    /// </summary>
    public class RequestFriend : ModelBase {

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public RequestFriend() : base() {}

        /// <summary>
        /// Overrides the base table name with "request_friend"; the column list in setSchema and
        /// the keys used in serialize and parse are all laid out for this one table.
        /// </summary>
        public override string TableName { get { return "request_friend"; } }

        /// <summary>
        /// id
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// プレイヤーID
        /// </summary>
        public string UserId { get; set; }

        /// <summary>
        /// プレイヤー名
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// プレイヤー経験値
        /// </summary>
        public long Experience { get; set; }

        /// <summary>
        /// プレイヤーレベル
        /// </summary>
        public long Level { get; set; }

        /// <summary>
        /// プレイヤーメッセージ
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// フレンドメッセージ
        /// </summary>
        public string FriendMessage { get; set; }

        /// <summary>
        /// フレンドかどうか
        /// </summary>
        public bool IsFriend { get; set; }

        /// <summary>
        /// SNS連携フレンドかどうか
        /// </summary>
        public bool IsFriendSns { get; set; }

        /// <summary>
        /// フレンド開始日
        /// </summary>
        public string StartDate { get; set; }

        /// <summary>
        /// プレイヤー最終ログイン日
        /// </summary>
        public string LatestDate { get; set; }

        /// <summary>
        /// プレイヤー冒険者ランク
        /// </summary>
        public long PartyRank { get; set; }

        /// <summary>
        /// プレイヤー冒険者ランク名
        /// </summary>
        public string PartyRankName { get; set; }

        /// <summary>
        /// フレンドコード
        /// </summary>
        public string FriendCode { get; set; }

        /// <summary>
        /// リーダーID
        /// </summary>
        public string LeaderId { get; set; }

        /// <summary>
        /// リーダーモンスターID
        /// </summary>
        public string LeaderMonsterId { get; set; }

        /// <summary>
        /// リーダーモンスターモデルID
        /// </summary>
        public string LeaderMonsterModelId { get; set; }

        /// <summary>
        /// リーダーモンスターのタイプ
        /// </summary>
        public gv.MonsterType LeaderType { get; set; }

        /// <summary>
        /// リーダーモンスター名
        /// </summary>
        public string LeaderName { get; set; }

        /// <summary>
        /// リーダーモンスター部族
        /// </summary>
        public long LeaderTribe { get; set; }

        /// <summary>
        /// リーダーレベル
        /// </summary>
        public long LeaderLevel { get; set; }

        /// <summary>
        /// リーダー最大レベル
        /// </summary>
        public long LeaderMaxLevel { get; set; }

        /// <summary>
        /// リーダー経験値
        /// </summary>
        public long LeaderExperience { get; set; }

        /// <summary>
        /// リーダーの次のレベルまでの経験値
        /// </summary>
        public long LeaderNextExperience { get; set; }

        /// <summary>
        /// リーダーの次のレベルまでの経験値を百分率で出した値
        /// </summary>
        public long LeaderExperienceRate { get; set; }

        /// <summary>
        /// リーダーHP
        /// </summary>
        public long LeaderHp { get; set; }

        /// <summary>
        /// リーダーのHP成長値
        /// </summary>
        public long LeaderHpAddition { get; set; }

        /// <summary>
        /// リーダー攻撃力
        /// </summary>
        public long LeaderAttack { get; set; }

        /// <summary>
        /// リーダーの攻撃力成長値
        /// </summary>
        public long LeaderAttackAddition { get; set; }

        /// <summary>
        /// リーダー防御力
        /// </summary>
        public long LeaderDefence { get; set; }

        /// <summary>
        /// リーダーの防御力成長値
        /// </summary>
        public long LeaderDefenceAddition { get; set; }

        /// <summary>
        /// リーダー強化回数
        /// </summary>
        public long LeaderPowerUpCount { get; set; }

        /// <summary>
        /// リーダースキルアップ回数
        /// </summary>
        public long LeaderSkillUpCount { get; set; }

        /// <summary>
        /// リーダー属性ID
        /// </summary>
        public long LeaderElement { get; set; }

        /// <summary>
        /// リーダーモンスターレアリティ
        /// </summary>
        public long LeaderRarity { get; set; }

        /// <summary>
        /// リーダーのコスト
        /// </summary>
        public long LeaderCost { get; set; }

        /// <summary>
        /// 武器
        /// </summary>
        public long LeaderGear { get; set; }

        /// <summary>
        /// リーダータップスキルID
        /// </summary>
        public string TapSkillId { get; set; }

        /// <summary>
        /// リーダータップスキル名
        /// </summary>
        public string TapSkillName { get; set; }

        /// <summary>
        /// リーダータップスキル説明
        /// </summary>
        public string TapSkillDescription { get; set; }

        /// <summary>
        /// リーダースキルID
        /// </summary>
        public string LeaderSkillId { get; set; }

        /// <summary>
        /// リーダースキル名
        /// </summary>
        public string LeaderSkillName { get; set; }

        /// <summary>
        /// リーダースキル説明
        /// </summary>
        public string LeaderSkillDescription { get; set; }

        /// <summary>
        /// リーダースキルの効果値
        /// </summary>
        public string LeaderSkillEffectValue { get; set; }

        /// <summary>
        /// リーダー売却額
        /// </summary>
        public long LeaderSellPrice { get; set; }

        /// <summary>
        /// リーダー合成経験値
        /// </summary>
        public long LeaderMaterialExperience { get; set; }

        /// <summary>
        /// リーダースケール値
        /// </summary>
        public double LeaderScale { get; set; }

        /// <summary>
        /// 申請相手
        /// </summary>
        public gv.RequestFriendSender Sender { get; set; }

        /// <summary>
        /// Builds the complete column list in a fresh list and hands it to the base setSchema; the
        /// name strings here must match the keys used in serialize and parse.
        /// </summary>
        protected override void setSchema(System.Collections.Generic.List<UnityLibs.Schema> param) {
            var schema = new System.Collections.Generic.List<UnityLibs.Schema>();

            // Only id carries the primary-key attribute, so two records with the same Id share one
            // key.
            schema.Add(new UnityLibs.Schema("TEXT", "id", UnityLibs.Schema.Attribute.PRIMARY_KEY /*主キー*/));
            schema.Add(new UnityLibs.Schema("TEXT", "user_id"));
            schema.Add(new UnityLibs.Schema("TEXT", "name"));
            // Numeric columns are declared TEXT as well, because serialize stores every value as a
            // string and parse converts it back; for example Experience 1500 is stored as "1500"
            // and read back with long.Parse.
            schema.Add(new UnityLibs.Schema("TEXT", "experience"));
            schema.Add(new UnityLibs.Schema("TEXT", "level"));
            schema.Add(new UnityLibs.Schema("TEXT", "message"));
            schema.Add(new UnityLibs.Schema("TEXT", "friend_message"));
            // is_friend and is_friend_sns hold the text produced by bool.ToString, which is "True"
            // or "False".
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
            // leader_type holds the enum's numeric value, not its member name, because serialize
            // casts it to long before ToString.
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
            // sender is the last column. Adding a property means adding a column here, an entry in
            // serialize and a read in parse, all with the same name string.
            schema.Add(new UnityLibs.Schema("TEXT", "sender"));

            base.setSchema(schema);
        }

        /// <summary>
        /// シリアライズします
        /// </summary>
        /// <returns></returns>
        public override System.Collections.Generic.List<UnityLibs.Column> serialize() {
            // Collects one Column per stored field, keyed by the snake_case names declared in
            // setSchema; the order here differs from the schema order.
            var stack = new System.Collections.Generic.List<UnityLibs.Column>();

            // Id and UserId are passed as they are, without ToString, so a null value here is
            // handed on rather than throwing.
            stack.Add(new UnityLibs.Column("id", Id));
            stack.Add(new UnityLibs.Column("user_id", UserId));
            // This field and eight others (Message, FriendMessage, PartyRankName, LeaderName,
            // TapSkillName, TapSkillDescription, LeaderSkillName, LeaderSkillDescription) go
            // through encodeBase64, and decode reverses the same nine. Any string property that
            // has ToString called on it must be non-null, or serialize throws a
            // NullReferenceException.
            stack.Add(new UnityLibs.Column("name", encodeBase64(Name.ToString())));
            stack.Add(new UnityLibs.Column("experience", Experience.ToString()));
            stack.Add(new UnityLibs.Column("level", Level.ToString()));
            stack.Add(new UnityLibs.Column("message", encodeBase64(Message.ToString())));
            stack.Add(new UnityLibs.Column("friend_message", encodeBase64(FriendMessage.ToString())));
            // bool.ToString writes "True" or "False"; parse reads this back with bool.Parse, which
            // ignores case.
            stack.Add(new UnityLibs.Column("is_friend", IsFriend.ToString()));
            stack.Add(new UnityLibs.Column("is_friend_sns", IsFriendSns.ToString()));
            stack.Add(new UnityLibs.Column("party_rank", PartyRank.ToString()));
            stack.Add(new UnityLibs.Column("party_rank_name", encodeBase64(PartyRankName.ToString())));
            // FriendCode, LatestDate and the ID strings are stored as plain text, not encoded, so
            // decode leaves them untouched.
            stack.Add(new UnityLibs.Column("friend_code", FriendCode.ToString()));
            stack.Add(new UnityLibs.Column("latest_date", LatestDate.ToString()));
            stack.Add(new UnityLibs.Column("leader_id", LeaderId.ToString()));
            stack.Add(new UnityLibs.Column("leader_monster_id", LeaderMonsterId.ToString()));
            stack.Add(new UnityLibs.Column("leader_monster_model_id", LeaderMonsterModelId.ToString()));
            // The enum is cast to long so the column holds its number; a member whose underlying
            // value is 3 is stored as "3" and restored by parse through long.Parse and a cast.
            stack.Add(new UnityLibs.Column("leader_type", ((long)LeaderType).ToString()));
            stack.Add(new UnityLibs.Column("leader_name", encodeBase64(LeaderName.ToString())));
            stack.Add(new UnityLibs.Column("leader_tribe", LeaderTribe.ToString()));
            stack.Add(new UnityLibs.Column("leader_level", LeaderLevel.ToString()));
            stack.Add(new UnityLibs.Column("leader_max_level", LeaderMaxLevel.ToString()));
            stack.Add(new UnityLibs.Column("leader_experience", LeaderExperience.ToString()));
            stack.Add(new UnityLibs.Column("leader_next_experience", LeaderNextExperience.ToString()));
            stack.Add(new UnityLibs.Column("leader_experience_rate", LeaderExperienceRate.ToString()));
            stack.Add(new UnityLibs.Column("leader_hp", LeaderHp.ToString()));
            stack.Add(new UnityLibs.Column("leader_hp_addition", LeaderHpAddition.ToString()));
            stack.Add(new UnityLibs.Column("leader_attack", LeaderAttack.ToString()));
            stack.Add(new UnityLibs.Column("leader_attack_addition", LeaderAttackAddition.ToString()));
            stack.Add(new UnityLibs.Column("leader_defence", LeaderDefence.ToString()));
            stack.Add(new UnityLibs.Column("leader_defence_addition", LeaderDefenceAddition.ToString()));
            stack.Add(new UnityLibs.Column("leader_power_up_count", LeaderPowerUpCount.ToString()));
            stack.Add(new UnityLibs.Column("leader_skill_up_count", LeaderSkillUpCount.ToString()));
            stack.Add(new UnityLibs.Column("leader_element", LeaderElement.ToString()));
            stack.Add(new UnityLibs.Column("leader_rarity", LeaderRarity.ToString()));
            stack.Add(new UnityLibs.Column("leader_cost", LeaderCost.ToString()));
            stack.Add(new UnityLibs.Column("leader_gear", LeaderGear.ToString()));
            stack.Add(new UnityLibs.Column("tap_skill_id", TapSkillId.ToString()));
            stack.Add(new UnityLibs.Column("tap_skill_name", encodeBase64(TapSkillName.ToString())));
            stack.Add(new UnityLibs.Column("tap_skill_description", encodeBase64(TapSkillDescription.ToString())));
            stack.Add(new UnityLibs.Column("leader_skill_id", LeaderSkillId.ToString()));
            stack.Add(new UnityLibs.Column("leader_skill_name", encodeBase64(LeaderSkillName.ToString())));
            stack.Add(new UnityLibs.Column("leader_skill_description", encodeBase64(LeaderSkillDescription.ToString())));
            // LeaderSkillEffectValue is a string property but is stored unencoded, unlike the
            // skill name and description beside it, and parse copies it back as plain text.
            stack.Add(new UnityLibs.Column("leader_skill_effect_value", LeaderSkillEffectValue.ToString()));
            stack.Add(new UnityLibs.Column("leader_sell_price", LeaderSellPrice.ToString()));
            stack.Add(new UnityLibs.Column("leader_material_experience", LeaderMaterialExperience.ToString()));
            // Sender goes through the same long cast as LeaderType, and parse casts the number
            // straight back to gv.RequestFriendSender.
            stack.Add(new UnityLibs.Column("sender", ((long)Sender).ToString()));

            // The gathered list is passed to the base serialize overload, and its result is what
            // this method returns.
            return serialize(stack);
        }

        /// <summary>
        /// デシリアライズします
        /// </summary>
        /// <param name="param"></param>
        public override void parse(System.Collections.Generic.Dictionary<string, object> param) {
            // checkDelete receives the dictionary before any property is assigned.
            checkDelete(param);
            // Every read uses the indexer, so a missing key throws KeyNotFoundException and a null
            // value throws NullReferenceException at ToString. Properties assigned before the
            // failing line keep their new values, which can leave the object partly updated.
            Id = param["id"].ToString();
            UserId = param["user_id"].ToString();
            // Name and the other eight encoded fields are copied as read. When param holds values
            // written by serialize, they stay as Base64 text until decode runs. Calling decode a
            // second time would try to decode text that is already decoded.
            Name = param["name"].ToString();
            // long.Parse throws FormatException for text that is not an integer and
            // OverflowException outside the long range; "1500" becomes 1500.
            Experience = long.Parse(param["experience"].ToString());
            Level = long.Parse(param["level"].ToString());
            Message = param["message"].ToString();
            FriendMessage = param["friend_message"].ToString();
            // bool.Parse accepts "True" or "true" and throws FormatException for anything else,
            // including "1" or an empty string.
            IsFriend = bool.Parse(param["is_friend"].ToString());
            IsFriendSns = bool.Parse(param["is_friend_sns"].ToString());
            PartyRank = long.Parse(param["party_rank"].ToString());
            PartyRankName = param["party_rank_name"].ToString();
            FriendCode = param["friend_code"].ToString();
            LatestDate = param["latest_date"].ToString();
            LeaderId = param["leader_id"].ToString();
            LeaderMonsterId = param["leader_monster_id"].ToString();
            LeaderMonsterModelId = param["leader_monster_model_id"].ToString();
            // The stored number is cast back to gv.MonsterType without a range check, so a number
            // with no matching member still yields an enum value holding that number.
            LeaderType = (gv.MonsterType)(long.Parse(param["leader_type"].ToString()));
            LeaderName = param["leader_name"].ToString();
            LeaderTribe = long.Parse(param["leader_tribe"].ToString());
            LeaderLevel = long.Parse(param["leader_level"].ToString());
            LeaderMaxLevel = long.Parse(param["leader_max_level"].ToString());
            LeaderExperience = long.Parse(param["leader_experience"].ToString());
            LeaderNextExperience = long.Parse(param["leader_next_experience"].ToString());
            // Read back as a whole number like the other stats; no rounding or range check is
            // applied here.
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
            TapSkillDescription = param["tap_skill_description"].ToString();
            LeaderSkillId = param["leader_skill_id"].ToString();
            LeaderSkillName = param["leader_skill_name"].ToString();
            LeaderSkillDescription = param["leader_skill_description"].ToString();
            LeaderSkillEffectValue = param["leader_skill_effect_value"].ToString();
            LeaderSellPrice = long.Parse(param["leader_sell_price"].ToString());
            LeaderMaterialExperience = long.Parse(param["leader_material_experience"].ToString());
            // Sender is restored the same way as LeaderType, from its long value. It is the last
            // column read, so a failure here leaves every other property already overwritten.
            Sender = (gv.RequestFriendSender)(long.Parse(param["sender"].ToString()));
        }

        /// <summary>
        /// デコードします
        /// </summary>
        public override void decode() {
            // Reverses encodeBase64 for the nine fields encoded in serialize, writing each result
            // back over its property. It keeps no flag, so it must run exactly once after each
            // parse of encoded data.
            this.Name = ModelBase.decodeBase64(this.Name);
            this.Message = ModelBase.decodeBase64(this.Message);
            this.FriendMessage = ModelBase.decodeBase64(this.FriendMessage);
            this.PartyRankName = ModelBase.decodeBase64(this.PartyRankName);
            this.LeaderName = ModelBase.decodeBase64(this.LeaderName);
            this.TapSkillName = ModelBase.decodeBase64(this.TapSkillName);
            this.TapSkillDescription = ModelBase.decodeBase64(this.TapSkillDescription);
            this.LeaderSkillName = ModelBase.decodeBase64(this.LeaderSkillName);
            // Fields not listed here, such as FriendCode, LatestDate and LeaderSkillEffectValue,
            // were never encoded and need no decoding.
            this.LeaderSkillDescription = ModelBase.decodeBase64(this.LeaderSkillDescription);
        }
    }
}
