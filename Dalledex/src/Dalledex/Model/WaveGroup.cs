/*
 * Converts one wave group record to and from the wave_group table, where wave_group_id is the
 * primary key and every column is TEXT. serialize writes each number as a decimal string and each
 * enum as its numeric value. parse reverses this with long.Parse and an enum cast, using the same
 * column names as keys. No field is Base64-encoded, so decode does nothing.
 */
using System.Collections.Generic;
using static gv;

namespace Dalledex.Model {
	/// <summary>
	/// ステージを実行する為の情報です。
	/// </summary>
	public class WaveGroup : ModelBase {
		#region implement

		public WaveGroup()
		{
		}

		#region properties
		/// <summary>
		/// テーブル名を取得する
		/// </summary>
		/// <value>テーブル名</value>
		public override string TableName
		{
			get
			{
				return "wave_group";
			}
		}
		/// <summary>
		/// ウェーブグループID
		/// </summary>
		/// <value>ウェーブグループID</value>
		public string WaveGroupId{get;set;}
		/// <summary>
		/// インデックス
		/// </summary>
		/// <value>インデックス</value>
		public long Index{get;set;}
		/// <summary>
		/// ステージエディタスクリプト番号
		/// </summary>
		/// <value>ステージエディタスクリプト番号</value>
		public long StageEditorNum{get;set;}
		/// <summary>
		/// ウェーブ難易度
		/// </summary>
		/// <value>ウェーブ難易度</value>
		public long Difficulty{get;set;}
		/// <summary>
		/// 小撃破報酬コイン
		/// </summary>
		/// <value>小撃破報酬コイン</value>
		public long SmallCoin{get;set;}
		/// <summary>
		/// 大撃破報酬コイン
		/// </summary>
		/// <value>大撃破報酬コイン</value>
		public long BigCoin{get;set;}
		/// <summary>
		/// ウェーブ種別
		/// </summary>
		/// <value>ウェーブ種別</value>
		public WaveType Type{get;set;}
		/// <summary>
		/// チャレンジ条件
		/// </summary>
		/// <value>チャレンジ条件</value>
		public ChallengeTypes ChallengeType{get;set;}
		/// <summary>
		/// 条件対象ヒーロー
		/// </summary>
		/// <value>条件対象ヒーロー</value>
		public long ChallengeNum{get;set;}
		/// <summary>
		/// 引き分けターン数
		/// </summary>
		/// <value>引き分けターン数</value>
		public long GetawayTurn{get;set;}


		/// <summary>
		/// These column names must match the keys used in serialize and parse. All ten columns are
		/// TEXT, and only wave_group_id is marked as primary key.
		/// </summary>
		protected override void setSchema (List<UnityLibs.Schema> param)
		{
			List<UnityLibs.Schema> schemas = new List<UnityLibs.Schema> ();

			schemas.Add (new UnityLibs.Schema ("TEXT", "wave_group_id", new UnityLibs.Schema.Attribute[] {
				UnityLibs.Schema.Attribute.PRIMARY_KEY
			}));
			schemas.Add (new UnityLibs.Schema ("TEXT", "index"));
			schemas.Add (new UnityLibs.Schema ("TEXT", "stage_editor_num"));
			schemas.Add (new UnityLibs.Schema ("TEXT", "difficulty"));
			schemas.Add (new UnityLibs.Schema ("TEXT", "small_coin"));
			schemas.Add (new UnityLibs.Schema ("TEXT", "big_coin"));
			schemas.Add (new UnityLibs.Schema ("TEXT", "type"));
			schemas.Add (new UnityLibs.Schema ("TEXT", "challenge_type"));
			schemas.Add (new UnityLibs.Schema ("TEXT", "challenge_num"));
			schemas.Add (new UnityLibs.Schema ("TEXT", "getaway_turn"));

			base.setSchema (schemas);
		}

		public override List<UnityLibs.Column> serialize ()
		{
			WaveGroup _value = this;
			List<UnityLibs.Column> columns = new List<UnityLibs.Column> ();

			// WaveGroupId is already a string, so ToString returns the same text.
			columns.Add (new UnityLibs.Column ("wave_group_id", _value.WaveGroupId.ToString ()));
			columns.Add (new UnityLibs.Column ("index", _value.Index.ToString ()));
			columns.Add (new UnityLibs.Column ("stage_editor_num", _value.StageEditorNum.ToString ()));
			columns.Add (new UnityLibs.Column ("difficulty", _value.Difficulty.ToString ()));
			columns.Add (new UnityLibs.Column ("small_coin", _value.SmallCoin.ToString ()));
			columns.Add (new UnityLibs.Column ("big_coin", _value.BigCoin.ToString ()));
			// Enums are written as their underlying number. For example, a WaveType whose value is
			// 2 becomes "2", and parse rebuilds it with (WaveType)long.Parse("2").
			columns.Add (new UnityLibs.Column ("type", ((long)_value.Type).ToString ()));
			columns.Add (new UnityLibs.Column ("challenge_type", ((long)_value.ChallengeType).ToString ()));
			columns.Add (new UnityLibs.Column ("challenge_num", _value.ChallengeNum.ToString ()));
			columns.Add (new UnityLibs.Column ("getaway_turn", _value.GetawayTurn.ToString ()));

			return base.serialize (columns);
		}

		/// <summary>
		/// Every column must be present: a missing key throws KeyNotFoundException, and text that
		/// isn't a whole number throws FormatException. In either case, the properties assigned
		/// before the failing line keep their new values.
		/// </summary>
		public override void parse (Dictionary<string, object> param)
		{
			this.WaveGroupId = param ["wave_group_id"].ToString ();
			this.Index = long.Parse (param ["index"].ToString ());
			this.StageEditorNum = long.Parse (param ["stage_editor_num"].ToString ());
			this.Difficulty = long.Parse (param ["difficulty"].ToString ());
			this.SmallCoin = long.Parse (param ["small_coin"].ToString ());
			this.BigCoin = long.Parse (param ["big_coin"].ToString ());
			this.Type = (WaveType)long.Parse (param ["type"].ToString ());
			// The cast accepts any long, so a number with no ChallengeTypes member still gives a
			// value and raises no error.
			this.ChallengeType = (ChallengeTypes)long.Parse (param ["challenge_type"].ToString ());
			this.ChallengeNum = long.Parse (param ["challenge_num"].ToString ());
			this.GetawayTurn = long.Parse (param ["getaway_turn"].ToString ());

		}
		/// <summary>
		/// No field is encoded, so there is nothing to decode.
		/// </summary>
		public override void decode()
		{
			
		}
		#endregion implement

		#endregion
	}
}
