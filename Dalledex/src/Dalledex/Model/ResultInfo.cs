/*
 * Holds before-and-after level, experience, ranking, score and coin counts as whole numbers and
 * maps them to and from a row of the result_info table. setSchema declares 18 TEXT columns,
 * serialize writes each property as its decimal string in the same order, and parse reads them
 * back by the same column names. parse converts each stored value with ToString before parsing, so
 * it takes values held either as strings or as boxed numbers.
 */
using System.Collections.Generic;

using UnityLibs;

namespace Dalledex {
namespace Model {
public class ResultInfo : ModelBase {
	public ResultInfo()
	{
	}

	public override string TableName {
		get { return "result_info"; }
	}

	public long BeforeLevel{ get; set; }
	public long BeforeExperience{ get; set; }
	public long AfterLevel{ get; set; }
	public long AfterExperience{ get; set; }
	public long BeforeIndexRanking{ get; set; }
	public long AfterIndexRanking{ get; set; }
	public long Score{ get; set; }
	/// <summary>
	/// The percent and rate fields are long, so they carry whole numbers only; a fractional value
	/// cannot be stored or parsed into them.
	/// </summary>
	public long ScoreOfPercent{ get; set; }
	public long ChallengePercent{ get; set; }
	public long TurnPercent{ get; set; }
	public long ComboPercent{ get; set; }
	public long BeforeTotalScore{ get; set; }
	public long AfterTotalScore{ get; set; }
	public long NowExperienceRate{ get; set; }
	public long RemainingTurn{ get; set; }
	public long ChallengeCoin{ get; set; }
	public long BeforeChallengeCoin{ get; set; }
	public long AfterChallengeCoin{ get; set; }

	/// <summary>
	/// Replaces param with its own list. No column carries the NOTNULL attribute, and none is named
	/// id. Column names here must match the keys used in serialize and parse.
	/// </summary>
	protected override void setSchema(List<Schema> param) {
		List<Schema> list = new List<Schema>();
		list.Add(new Schema("TEXT", "before_level"));
		list.Add(new Schema("TEXT", "before_experience"));
		list.Add(new Schema("TEXT", "after_level"));
		list.Add(new Schema("TEXT", "after_experience"));
		list.Add(new Schema("TEXT", "before_index_ranking"));
		list.Add(new Schema("TEXT", "after_index_ranking"));
		list.Add(new Schema("TEXT", "score"));
		list.Add(new Schema("TEXT", "score_of_percent"));
		list.Add(new Schema("TEXT", "challenge_percent"));
		list.Add(new Schema("TEXT", "turn_percent"));
		list.Add(new Schema("TEXT", "combo_percent"));
		list.Add(new Schema("TEXT", "before_total_score"));
		list.Add(new Schema("TEXT", "after_total_score"));
		list.Add(new Schema("TEXT", "now_experience_rate"));
		list.Add(new Schema("TEXT", "remaining_turn"));
		list.Add(new Schema("TEXT", "challenge_coin"));
		list.Add(new Schema("TEXT", "before_challenge_coin"));
		list.Add(new Schema("TEXT", "after_challenge_coin"));
		base.setSchema(list);
	}

	/// <summary>
	/// Each long becomes its decimal text, for example 1500 becomes "1500". The list follows
	/// setSchema's order and goes to the serialize overload that takes columns.
	/// </summary>
	public override List<Column> serialize() {
		var self = this;

		List<Column> list = new List<Column>();
		list.Add(new Column("before_level", BeforeLevel.ToString()));
		list.Add(new Column("before_experience", BeforeExperience.ToString()));
		list.Add(new Column("after_level", AfterLevel.ToString()));
		list.Add(new Column("after_experience", AfterExperience.ToString()));
		list.Add(new Column("before_index_ranking", BeforeIndexRanking.ToString()));
		list.Add(new Column("after_index_ranking", AfterIndexRanking.ToString()));
		list.Add(new Column("score", Score.ToString()));
		list.Add(new Column("score_of_percent", ScoreOfPercent.ToString()));
		list.Add(new Column("challenge_percent", ChallengePercent.ToString()));
		list.Add(new Column("turn_percent", TurnPercent.ToString()));
		list.Add(new Column("combo_percent", ComboPercent.ToString()));
		list.Add(new Column("before_total_score", BeforeTotalScore.ToString()));
		list.Add(new Column("after_total_score", AfterTotalScore.ToString()));
		list.Add(new Column("now_experience_rate", NowExperienceRate.ToString()));
		list.Add(new Column("remaining_turn", RemainingTurn.ToString()));
		list.Add(new Column("challenge_coin", ChallengeCoin.ToString()));
		list.Add(new Column("before_challenge_coin", BeforeChallengeCoin.ToString()));
		list.Add(new Column("after_challenge_coin", AfterChallengeCoin.ToString()));
		return self.serialize(list);
	}

	/// <summary>
	/// Every value goes through ToString and then long.Parse, so a boxed long 42 and the string
	/// "42" both give 42. A boxed double such as 1.5 gives "1.5", and long.Parse throws
	/// FormatException. A missing key throws KeyNotFoundException, and a null value throws
	/// NullReferenceException. Properties assigned before the failure keep their new values.
	/// </summary>
	public override void parse(Dictionary<string, object> param) {
		BeforeLevel = long.Parse(param["before_level"].ToString());
		BeforeExperience = long.Parse(param["before_experience"].ToString());
		AfterLevel = long.Parse(param["after_level"].ToString());
		AfterExperience = long.Parse(param["after_experience"].ToString());
		BeforeIndexRanking = long.Parse(param["before_index_ranking"].ToString());
		AfterIndexRanking = long.Parse(param["after_index_ranking"].ToString());
		Score = long.Parse(param["score"].ToString());
		ScoreOfPercent = long.Parse(param["score_of_percent"].ToString());
		ChallengePercent = long.Parse(param["challenge_percent"].ToString());
		TurnPercent = long.Parse(param["turn_percent"].ToString());
		ComboPercent = long.Parse(param["combo_percent"].ToString());
		BeforeTotalScore = long.Parse(param["before_total_score"].ToString());
		AfterTotalScore = long.Parse(param["after_total_score"].ToString());
		NowExperienceRate = long.Parse(param["now_experience_rate"].ToString());
		RemainingTurn = long.Parse(param["remaining_turn"].ToString());
		ChallengeCoin = long.Parse(param["challenge_coin"].ToString());
		BeforeChallengeCoin = long.Parse(param["before_challenge_coin"].ToString());
		AfterChallengeCoin = long.Parse(param["after_challenge_coin"].ToString());
	}

	/// <summary>
	/// Does nothing for this model; parse alone sets the properties.
	/// </summary>
	public override void decode() {
	}
}

}
}
