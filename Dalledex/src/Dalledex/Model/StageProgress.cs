/*
 * Converts one stage progress record to and from a table in which every column is declared TEXT.
 * setSchema declares the columns, serialize turns the properties into name/value columns, and
 * parse fills the properties from a dictionary keyed by the same column names. Numbers and enums
 * are written as decimal strings and booleans as their ToString text, so parse reverses each one
 * with long.Parse or bool.Parse. serialize Base64-encodes the area name and the three ranking
 * names, and parse copies them as given. A record read back from its own columns therefore needs
 * decode after parse before those names are plain text.
 */
using System.Collections.Generic;
using static gv;

namespace Dalledex.Model
{
    /// <summary>
    /// Adding a property means adding its column in setSchema, serialize and parse under one shared
    /// column name. If serialize encodes it with encodeBase64, it must also be added to decode, or
    /// its value stays encoded after a round trip.
    /// </summary>
    public class StageProgress : ModelBase
    {
        public StageProgress() {}


        #region implement
        /// <summary>
        /// テーブル名を取得する
        /// </summary>
        /// <value>テーブル名</value>
        public override string TableName
        {
            get
            {
                // Table that holds these rows; its columns are the ones declared in setSchema.
                return "stage_progress";
            }
        }
        /// <summary>
        /// ステージ進捗ID
        /// </summary>
        /// <value>The identifier.</value>
        public string Id { get; set; }
        /// <summary>
        /// エリアID
        /// </summary>
        /// <value>The area identifier.</value>
        public string AreaId { get; set; }
        /// <summary>
        /// エリア種別 ステージ進捗管理テーブルのエリアID形式の代用
        /// </summary>
        /// <value>The type of the area.</value>
        public AreaType AreaType { get; set; }
        /// <summary>
        /// エリア名
        /// </summary>
        /// <value>The name of the area.</value>
        public string AreaName { get; set; }
        /// <summary>
        /// エリア画像
        /// </summary>
        /// <value>エリア画像</value>
        public string AreaPic { get; set; }
        /// <summary>
        /// ステージID
        /// </summary>
        /// <value>The stage identifier.</value>
        public string StageId { get; set; }
        /// <summary>
        /// ステージ難易度
        /// </summary>
        /// <value>The stage difficulty.</value>
        public long StageDifficulty { get; set; }
        /// <summary>
        /// ステージ種別
        /// </summary>
        /// <value>The type of the stage.</value>
        public StageType StageType { get; set; }
        /// <summary>
        /// スタミナ消費量。
        /// </summary>
        /// <value>The stage stamina.</value>
        public long StageStamina { get; set; }
        /// <summary>
        /// 獲得経験値
        /// </summary>
        /// <value>The stage experience.</value>
        public long StageExperience { get; set; }

        /// <summary>
        /// ステージウェーブ数
        /// </summary>
        /// <value>ステージウェーブ数</value>
        public long StageWaveNum { get; set; }


        /// <summary>
        /// ターン数
        /// </summary>
        /// <value>ターン数</value>
        public long StageTurnNum { get; set; }
        /// <summary>
        /// ステージ最低コイン数。
        /// </summary>
        /// <value>The stage coin.</value>
        public long StageCoin { get; set; }
        /// <summary>
        /// 挑戦失敗報酬コイン
        /// </summary>
        /// <value>The stage challenge coin.</value>
        public long StageChallengeCoin { get; set; }
        /// <summary>
        /// 獲得コイン
        /// </summary>
        /// <value>The stage drop coin.</value>
        public long StageDropCoin { get; set; }

        /// <summary>
        /// 獲得経験値。
        /// </summary>
        /// <value>The stage drop experience.</value>
        public long StageDropExperience { get; set; }
        /// <summary>
        /// 推奨パーティランク。
        /// </summary>
        /// <value>The stage recommended party rank.</value>
        public long StageRecommendedPartyRank { get; set; }
        /// <summary>
        /// 表示優先順位
        /// </summary>
        /// <value>The display priority.</value>
        public long DisplayPriority { get; set; }
        /// <summary>
        /// 特殊エリアフラグ
        /// </summary>
        /// <value>The event flag.</value>
        public long EventFlag { get; set; }
        /// <summary>
        /// イベントカウント
        /// </summary>
        /// <value>The event count.</value>
        public long EventCount { get; set; }
        /// <summary>
        /// クリアフラグ
        /// </summary>
        /// <value>クリアフラグ</value>
        public bool IsClear { get; set; }
        /// <summary>
        /// NEWフラグ
        /// </summary>
        /// <value><c>true</c> if this instance is new; otherwise, <c>false</c>.</value>
        public bool IsNew { get; set; }
        /// <summary>
        /// プレイ可能フラグ
        /// </summary>
        /// <value>The is open.</value>
        public bool IsOpen { get; set; }
        /// <summary>
        /// ビンゴ記録
        /// </summary>
        /// <value>The bigo.</value>
        public long Bingo { get; set; }

        /// <summary>
        /// インデックスランキングステージかどうか（0:対象外, 1:対象)
        /// </summary>
        /// <value>The index ranking.</value>
        public long IndexRanking { get; set; }

        /// <summary>
        /// ランキングスコア(1位)
        /// </summary>
        /// <value>The ranking score1.</value>
        public long RankingScore1 { get; set; }
        /// <summary>
        /// ランキングスコア(2位)
        /// </summary>
        /// <value>The ranking score2.</value>
        public long RankingScore2 { get; set; }
        /// <summary>
        /// ランキングスコア(3位)
        /// </summary>
        /// <value>The ranking score3.</value>
        public long RankingScore3 { get; set; }
        /// <summary>
        /// ランキング名(1位)
        /// </summary>
        /// <value>The name of the ranking.</value>
        public string RankingName1 { get; set; }
        /// <summary>
        /// ランキング名(2位)
        /// </summary>
        /// <value>The name of the ranking.</value>
        public string RankingName2 { get; set; }
        /// <summary>
        /// ランキング名(3位)
        /// </summary>
        /// <value>The name of the ranking.</value>
        public string RankingName3 { get; set; }
        /// <summary>
        /// キャンペーン種別
        /// </summary>
        /// <value>The type of the campaign.</value>
        public long CampaignType { get; set; }
        /// <summary>
        /// キャンペーン説明文
        /// </summary>
        /// <value>The campaign message.</value>
        public string CampaignMessage { get; set; }
        /// <summary>
        /// キャンペーン消費スタミナ
        /// </summary>
        /// <value>The campaign stage stamina.</value>
        public long CampaignStageStamina { get; set; }
        /// <summary>
        /// 期間限定キャンペーン終了時間
        /// </summary>
        /// <value>The campaign termination time.</value>
        public string CampaignTerminationTime { get; set; }
        /// <summary>
        /// キャンペーン残数
        /// </summary>
        /// <value>The campaign remaining count.</value>
        public long CampaignRemainingCount { get; set; }
        /// <summary>
        /// 無敗達成フラグ
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is perfect; otherwise, <c>false</c>.
        /// </value>
        public bool ChallengeIsPerfect { get; set; }
        /// <summary>
        /// チャレンジステージのビンゴ達成率
        /// </summary>
        /// <value>ビンゴ達成率</value>
        public long BingoAchievementRate { get; set; }
        /// <summary>
        /// チャレンジステージのやさしい難易度のビンゴ達成率
        /// </summary>
        /// <value>やさしい難易度ビンゴ達成率</value>
        public long BingoAchievementEasyRate { get; set; }
        /// <summary>
        /// チャレンジステージのふつう難易度のビンゴ達成率
        /// </summary>
        /// <value>ふつう難易度ビンゴ達成率</value>
        public long BingoAchievementNormalRate { get; set; }
        /// <summary>
        /// チャレンジステージのむずかしい難易度のビンゴ達成率
        /// </summary>
        /// <value>むずかしい難易度ビンゴ達成率</value>
        public long BingoAchievementHardRate { get; set; }

        /// <summary>
        /// Builds the column list for the table. Id is the only primary key, and every other column
        /// is TEXT, including the numeric, enum and boolean ones. That is why serialize turns each
        /// value into a string.
        /// </summary>
        protected override void setSchema(List<UnityLibs.Schema> param)
        {
            List<UnityLibs.Schema> schemas = new List<UnityLibs.Schema>();
            // Id is the only column marked PRIMARY_KEY; every other column is declared without
            // attributes.
            schemas.Add(new UnityLibs.Schema( "TEXT", "id", new UnityLibs.Schema.Attribute[]{ UnityLibs.Schema.Attribute.PRIMARY_KEY } ));
            schemas.Add(new UnityLibs.Schema( "TEXT", "area_id" ));
            schemas.Add(new UnityLibs.Schema( "TEXT", "area_type" ));
            schemas.Add(new UnityLibs.Schema( "TEXT", "area_name" ));
            schemas.Add(new UnityLibs.Schema( "TEXT", "area_pic" ));
            schemas.Add(new UnityLibs.Schema( "TEXT", "stage_id" ));
            schemas.Add(new UnityLibs.Schema( "TEXT", "stage_difficulty" ));
            // stage_type holds the numeric value of the StageType enum, not the member name, as
            // serialize writes it.
            schemas.Add(new UnityLibs.Schema( "TEXT", "stage_type" ));
            schemas.Add(new UnityLibs.Schema( "TEXT", "stage_stamina" ));
            schemas.Add(new UnityLibs.Schema( "TEXT", "stage_experience" ));
            schemas.Add(new UnityLibs.Schema( "TEXT", "stage_wave_num" ));
            schemas.Add(new UnityLibs.Schema( "TEXT", "stage_turn_num" ));
            schemas.Add(new UnityLibs.Schema( "TEXT", "stage_coin" ));
            schemas.Add(new UnityLibs.Schema( "TEXT", "stage_challenge_coin" ));
            schemas.Add(new UnityLibs.Schema( "TEXT", "stage_drop_coin" ));
            schemas.Add(new UnityLibs.Schema( "TEXT", "stage_drop_experience" ));
            schemas.Add(new UnityLibs.Schema( "TEXT", "stage_recommended_party_rank" ));
            schemas.Add(new UnityLibs.Schema( "TEXT", "display_priority" ));
            schemas.Add(new UnityLibs.Schema( "TEXT", "event_flag" ));
            schemas.Add(new UnityLibs.Schema( "TEXT", "event_count" ));
            // The three boolean columns hold the text bool.ToString gives, "True" or "False".
            schemas.Add(new UnityLibs.Schema( "TEXT", "is_clear" ));
            schemas.Add(new UnityLibs.Schema( "TEXT", "is_new" ));
            schemas.Add(new UnityLibs.Schema( "TEXT", "is_open" ));
            schemas.Add(new UnityLibs.Schema( "TEXT", "bingo" ));
            schemas.Add(new UnityLibs.Schema( "TEXT", "index_ranking" ));
            schemas.Add(new UnityLibs.Schema( "TEXT", "ranking_score1" ));
            schemas.Add(new UnityLibs.Schema( "TEXT", "ranking_score2" ));
            schemas.Add(new UnityLibs.Schema( "TEXT", "ranking_score3" ));
            schemas.Add(new UnityLibs.Schema( "TEXT", "ranking_name1" ));
            schemas.Add(new UnityLibs.Schema( "TEXT", "ranking_name2" ));
            schemas.Add(new UnityLibs.Schema( "TEXT", "ranking_name3" ));
            schemas.Add(new UnityLibs.Schema( "TEXT", "campaign_type" ));
            schemas.Add(new UnityLibs.Schema( "TEXT", "campaign_message" ));
            schemas.Add(new UnityLibs.Schema( "TEXT", "campaign_stage_stamina" ));
            schemas.Add(new UnityLibs.Schema( "TEXT", "campaign_termination_time" ));
            schemas.Add(new UnityLibs.Schema( "TEXT", "campaign_remaining_count" ));
            schemas.Add(new UnityLibs.Schema( "TEXT", "challenge_is_perfect" ));
            schemas.Add(new UnityLibs.Schema( "TEXT", "bingo_achievement_rate" ));
            schemas.Add(new UnityLibs.Schema( "TEXT", "bingo_achievement_easy_rate" ));
            schemas.Add(new UnityLibs.Schema( "TEXT", "bingo_achievement_normal_rate" ));
            schemas.Add(new UnityLibs.Schema( "TEXT", "bingo_achievement_hard_rate" ));

            base.setSchema(schemas);
        }

        /// <summary>
        /// Builds one column per property, in the same order and under the same names as setSchema,
        /// and passes the list to base.serialize. Each value is turned into the string form that
        /// parse reads back. The area and ranking names are the only values changed beyond plain
        /// ToString, because they are Base64-encoded.
        /// </summary>
        public override List<UnityLibs.Column> serialize()
        {
            // _value and this are the same instance; both names are used below for reading
            // properties.
            StageProgress _value = this;
            List<UnityLibs.Column> columns = new List<UnityLibs.Column>();
            columns.Add(new UnityLibs.Column( "id", _value.Id ));
            columns.Add(new UnityLibs.Column( "area_id", _value.AreaId ));
            // Enums are cast to long before ToString. For example, an AreaType whose underlying
            // value is 3 is stored as "3", and parse rebuilds it with (AreaType)long.Parse("3").
            columns.Add(new UnityLibs.Column( "area_type", ((long)_value.AreaType).ToString() ));
            // The area name is Base64-encoded here, and parse keeps it in that form; decode
            // restores the plain text.
            columns.Add(new UnityLibs.Column( "area_name", ModelBase.encodeBase64(_value.AreaName) ));
            columns.Add(new UnityLibs.Column( "area_pic", _value.AreaPic.ToString() ));
            // StageId is already a string, so ToString returns the same text.
            columns.Add(new UnityLibs.Column( "stage_id", _value.StageId.ToString() ));
            columns.Add(new UnityLibs.Column( "stage_difficulty", _value.StageDifficulty.ToString() ));
            columns.Add(new UnityLibs.Column( "stage_type", ((long)_value.StageType).ToString() ));
            columns.Add(new UnityLibs.Column( "stage_stamina", _value.StageStamina.ToString() ));
            columns.Add(new UnityLibs.Column( "stage_experience", _value.StageExperience.ToString() ));
            columns.Add(new UnityLibs.Column( "stage_wave_num", _value.StageWaveNum.ToString() ));
            columns.Add(new UnityLibs.Column( "stage_turn_num", _value.StageTurnNum.ToString() ));
            columns.Add(new UnityLibs.Column( "stage_coin", _value.StageCoin.ToString() ));
            columns.Add(new UnityLibs.Column( "stage_challenge_coin", _value.StageChallengeCoin.ToString() ));
            columns.Add(new UnityLibs.Column( "stage_drop_coin", _value.StageDropCoin.ToString() ));
            columns.Add(new UnityLibs.Column( "stage_drop_experience", _value.StageDropExperience.ToString() ));
            columns.Add(new UnityLibs.Column( "stage_recommended_party_rank", _value.StageRecommendedPartyRank.ToString() ));
            columns.Add(new UnityLibs.Column( "display_priority", _value.DisplayPriority.ToString() ));
            columns.Add(new UnityLibs.Column( "event_flag", _value.EventFlag.ToString() ));
            columns.Add(new UnityLibs.Column( "event_count", _value.EventCount.ToString() ));
            // bool.ToString gives "True" or "False", which bool.Parse in parse accepts back.
            columns.Add(new UnityLibs.Column( "is_clear", _value.IsClear.ToString() ));
            columns.Add(new UnityLibs.Column( "is_new", _value.IsNew.ToString() ));
            columns.Add(new UnityLibs.Column( "is_open", _value.IsOpen.ToString() ));
            // Reads Bingo through this instead of _value; they are the same object, so the stored
            // value is the same.
            columns.Add(new UnityLibs.Column( "bingo", this.Bingo.ToString() ));
            columns.Add(new UnityLibs.Column( "index_ranking", _value.IndexRanking.ToString() ));
            columns.Add(new UnityLibs.Column( "ranking_score1", _value.RankingScore1.ToString() ));
            columns.Add(new UnityLibs.Column( "ranking_score2", _value.RankingScore2.ToString() ));
            columns.Add(new UnityLibs.Column( "ranking_score3", _value.RankingScore3.ToString() ));
            // The three ranking names are Base64-encoded like the area name and are likewise
            // turned back into plain text only by decode.
            columns.Add(new UnityLibs.Column( "ranking_name1", ModelBase.encodeBase64(_value.RankingName1) ));
            columns.Add(new UnityLibs.Column( "ranking_name2", ModelBase.encodeBase64(_value.RankingName2) ));
            columns.Add(new UnityLibs.Column( "ranking_name3", ModelBase.encodeBase64(_value.RankingName3) ));
            columns.Add(new UnityLibs.Column( "campaign_type", _value.CampaignType.ToString() ));
            // The campaign message and termination time are stored as plain text, unlike the names
            // encoded above.
            columns.Add(new UnityLibs.Column( "campaign_message", _value.CampaignMessage.ToString() ));
            columns.Add(new UnityLibs.Column( "campaign_stage_stamina", _value.CampaignStageStamina.ToString() ));
            columns.Add(new UnityLibs.Column( "campaign_termination_time", _value.CampaignTerminationTime.ToString() ));
            columns.Add(new UnityLibs.Column( "campaign_remaining_count", _value.CampaignRemainingCount.ToString() ));
            columns.Add(new UnityLibs.Column( "challenge_is_perfect", _value.ChallengeIsPerfect.ToString() ));
            columns.Add(new UnityLibs.Column( "bingo_achievement_rate", _value.BingoAchievementRate.ToString() ));
            columns.Add(new UnityLibs.Column( "bingo_achievement_easy_rate", _value.BingoAchievementEasyRate.ToString() ));
            columns.Add(new UnityLibs.Column( "bingo_achievement_normal_rate", _value.BingoAchievementNormalRate.ToString() ));
            columns.Add(new UnityLibs.Column( "bingo_achievement_hard_rate", _value.BingoAchievementHardRate.ToString() ));
            return base.serialize(columns);
        }

        /// <summary>
        /// Fills every property from a dictionary keyed by column name, reversing the string forms
        /// serialize writes. Only area_pic and is_open may be absent. Any other missing key makes
        /// the dictionary indexer throw KeyNotFoundException. Text in a numeric column that isn't a
        /// whole number makes long.Parse throw FormatException. In either case, properties assigned
        /// before the failing line keep their new values.
        /// </summary>
        public override void parse(Dictionary<string, object> param)
        {
            // checkDelete receives the raw dictionary before any property is assigned.
            checkDelete(param);
            // Id is read as text and is the primary key column in setSchema.
            this.Id = param["id"].ToString();
            this.AreaId = param["area_id"].ToString();
            // This reverses the enum encoding: "3" becomes the long 3 and is then cast to
            // AreaType. The cast accepts any long, so a number with no matching member still gives
            // a value and raises no error.
            this.AreaType = (AreaType)long.Parse(param["area_type"].ToString());
            // Copied as given. If the dictionary came from serialize, this is still Base64 text
            // until decode runs.
            this.AreaName = param["area_name"].ToString();
            // When area_pic is missing, AreaPic becomes the string "0" instead of throwing.
            this.AreaPic = param.ContainsKey("area_pic") ? param["area_pic"].ToString() : "0";
            this.StageId = param["stage_id"].ToString();
            // Each numeric field goes through long.Parse, so the text must be a whole number in
            // the long range; for example, "12" parses but "12.0" throws.
            this.StageDifficulty = long.Parse(param["stage_difficulty"].ToString());
            this.StageType = (StageType)long.Parse(param["stage_type"].ToString());
            this.StageStamina = long.Parse(param["stage_stamina"].ToString());
            this.StageExperience = long.Parse(param["stage_experience"].ToString());
            this.StageWaveNum = long.Parse(param["stage_wave_num"].ToString());
            this.StageTurnNum = long.Parse(param["stage_turn_num"].ToString());
            this.StageCoin = long.Parse(param["stage_coin"].ToString());
            this.StageChallengeCoin = long.Parse(param["stage_challenge_coin"].ToString());
            this.StageDropCoin = long.Parse(param["stage_drop_coin"].ToString());
            this.StageDropExperience = long.Parse(param["stage_drop_experience"].ToString());
            this.StageRecommendedPartyRank = long.Parse(param["stage_recommended_party_rank"].ToString());
            this.DisplayPriority = long.Parse(param["display_priority"].ToString());
            this.EventFlag = long.Parse(param["event_flag"].ToString());
            this.EventCount = long.Parse(param["event_count"].ToString());
            // bool.Parse accepts "True" or "False" in any letter case and throws on other text
            // such as "1" or "0".
            this.IsClear = bool.Parse(param["is_clear"].ToString());
            this.IsNew = bool.Parse(param["is_new"].ToString());
            // is_open is optional: a missing key leaves IsOpen false instead of throwing.
            this.IsOpen = param.ContainsKey("is_open") ? bool.Parse(param["is_open"].ToString()) : false;
            this.Bingo = long.Parse(param["bingo"].ToString());
            this.IndexRanking = long.Parse(param["index_ranking"].ToString());
            this.RankingScore1 = long.Parse(param["ranking_score1"].ToString());
            this.RankingScore2 = long.Parse(param["ranking_score2"].ToString());
            this.RankingScore3 = long.Parse(param["ranking_score3"].ToString());
            // The ranking names, like the area name, stay in the form they arrive in until decode.
            this.RankingName1 = param["ranking_name1"].ToString();
            this.RankingName2 = param["ranking_name2"].ToString();
            this.RankingName3 = param["ranking_name3"].ToString();
            this.CampaignType = long.Parse(param["campaign_type"].ToString());
            this.CampaignMessage = param["campaign_message"].ToString();
            this.CampaignStageStamina = long.Parse( param["campaign_stage_stamina"].ToString() );
            // The termination time is kept as the raw string; no date parsing happens here.
            this.CampaignTerminationTime = param["campaign_termination_time"].ToString();
            this.CampaignRemainingCount = long.Parse(param["campaign_remaining_count"].ToString());
            this.ChallengeIsPerfect = bool.Parse(param["challenge_is_perfect"].ToString());
            this.BingoAchievementRate = long.Parse(param["bingo_achievement_rate"].ToString());
            this.BingoAchievementEasyRate = long.Parse(param["bingo_achievement_easy_rate"].ToString());
            this.BingoAchievementNormalRate = long.Parse(param["bingo_achievement_normal_rate"].ToString());
            this.BingoAchievementHardRate = long.Parse(param["bingo_achievement_hard_rate"].ToString());
        }
        /// <summary>
        /// Decodes the four Base64-encoded text fields back to plain text in place. Call it once
        /// after parse, because each call decodes whatever the fields currently hold.
        /// </summary>
        public override void decode()
        {
            this.AreaName = ModelBase.decodeBase64(this.AreaName);
            this.RankingName1 = ModelBase.decodeBase64(this.RankingName1);
            this.RankingName2 = ModelBase.decodeBase64(this.RankingName2);
            this.RankingName3 = ModelBase.decodeBase64(this.RankingName3);
        }

        #endregion implement


    }
}
