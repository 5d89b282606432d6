using System.Collections.Generic;
using UnityLibs;

namespace Dalledex.Model
{
	/// <summary>
	/// Clear status of one challenge. No column is a primary key, so saving the same challenge
	/// again may add a second row instead of replacing it.
	/// </summary>
	public class ClearChallengeInfo : ModelBase
	{		
		public ClearChallengeInfo ()
        {
			
        }
		
        /// <summary>
        /// テーブル名.
        /// </summary>
        /// <value>The name of the table.</value>
        public override string TableName
        {
            get { return "clear_charenge_info"; }
        }
		
		#region カラム.
		/// <summary>
		/// チャレンジをクリアしたか.
		/// </summary>
		public bool ClearChallenge {get; set;}
		/// <summary>
		/// チャレンジの種類.
		/// </summary>
		public long ChallengeType { get; set; }
		/// <summary>
		/// チャレンジ番号.
		/// </summary>
		public long ChallengeNum { get; set; }
	
		
		#endregion
		
		#region ModelBase実装.
		
		#region スキーマの実装.
		/// <summary>
		/// スキーマの実装.
		/// </summary>
		/// <param name="param">Param.</param>
		protected override void setSchema (List<Schema> param)
		{
			List<Schema> schemas = new List<Schema> ();
			schemas.Add (new Schema ("TEXT", "clear_challenge"));
			schemas.Add (new Schema ("TEXT", "challenge_type"));
			schemas.Add (new Schema ("TEXT", "challenge_num"));

			base.setSchema (schemas);
		}
		
		#endregion
		
		#region DBへの変換.
		
		/// <summary>
		/// DBへの変換.
		/// </summary>
		/// <returns>The serialize.</returns>
		public override List<Column> serialize ()
		{
			List<Column> col = new List<Column> ();
			// bool.ToString writes "True" or "False", and parse reads that text back.
			col.Add(new Column("clear_challenge", ClearChallenge.ToString()));
			col.Add(new Column("challenge_type", ChallengeType.ToString()));
			col.Add(new Column("challenge_num", ChallengeNum.ToString()));
			
			return base.serialize (col);
		}
		
		#endregion
		
		#region DBのデータの変換.
		
		/// <summary>
		/// DBのデータの変換.
		/// </summary>
		/// <param name="param">Record.</param>
		public override void parse (Dictionary<string, object> param)
		{
			// Boolean text is read as is. Otherwise only the stored value 2 counts as cleared. Any other number reads as false.
			bool cleared;
			ClearChallenge = bool.TryParse(param["clear_challenge"].ToString(), out cleared) ? cleared : ((long.Parse(param["clear_challenge"].ToString()) == 2)? true : false);
			ChallengeType = long.Parse(param ["challenge_type"].ToString ());
			ChallengeNum = long.Parse(param ["challenge_num"].ToString ());
		}
		
		#endregion
		
		#region 復号化.
		
		public override void decode ()
		{
		}
		
		#endregion
		
		#endregion
	}
}
