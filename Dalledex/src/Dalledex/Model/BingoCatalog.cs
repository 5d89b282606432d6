/*
 * Maps one bingo catalog record to the bingo_catalog table, where every column is declared TEXT
 * and id is the primary key. serialize turns each property into a named column: the enum Type and
 * the four achievement rates become decimal strings, and Name is base64 encoded. parse reads a row
 * back with long.Parse for those numbers and leaves Name exactly as stored. decode then turns Name
 * into plain text, so it has to run after parse.
 */
using System;
using System.Collections.Generic;
using UnityLibs;

namespace Dalledex.Model
{
	public class BingoCatalog : ModelBase
	{
		public BingoCatalog ()
        {      
        }

        /// <summary>
        /// テーブル名.
        /// </summary>
        /// <value>The name of the table.</value>
        public override string TableName
        {
            get { return "bingo_catalog"; }
        }
		
		#region カラム.

		/// <summary>
		/// ID
		/// </summary>
		public string Id { get; set; }
		#region 親カラム.
		/// <summary>
		/// ビンゴの種類.
		/// </summary>
		public gv.BingoType Type { get; set; }
		/// <summary>
		/// エリアID.
		/// </summary>
		public string AreaId { get; set; }
		#endregion
		/// <summary>
		/// ゲーム名
		/// </summary>
		public string Name { get; set; }
		/// <summary>
		/// 達成率
		/// </summary>
		public long AchievementRate { get; set; }
		/// <summary>
		/// 達成率イージー
		/// </summary>
		public long AchievementRateEasy { get; set; }
		/// <summary>
		/// 達成率ノーマル
		/// </summary>
		public long AchievementRateNormal { get; set; }
		/// <summary>
		/// 達成率ハード
		/// </summary>
		public long AchievementRateHard { get; set; }
		#endregion
		
		#region ModelBase実装.
		
		#region スキーマの実装.
		/// <summary>
		/// スキーマの実装.
		/// </summary>
		/// <param name="param">Param.</param>
		protected override void setSchema (List<Schema> param)
		{
			// Every column is TEXT, numeric ones included, so numbers go through string conversion
			// in both directions.
			List<Schema> schemas = new List<Schema> ();
			schemas.Add (new Schema ("TEXT", "id", new Schema.Attribute[] {
				Schema.Attribute.PRIMARY_KEY
			}));
			schemas.Add (new Schema ("TEXT", "type"));
			schemas.Add (new Schema ("TEXT", "area_id"));
			schemas.Add (new Schema ("TEXT", "name"));
			schemas.Add (new Schema ("TEXT", "achievement_rate"));
			schemas.Add (new Schema ("TEXT", "achievement_rate_easy"));
			schemas.Add (new Schema ("TEXT", "achievement_rate_normal"));
			schemas.Add (new Schema ("TEXT", "achievement_rate_hard"));
			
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
			col.Add (new Column ("id", Id));
			// The enum is written as its underlying number, so a Type with value 2 is stored as
			// "2"; parse reads it back with long.Parse and a cast.
			col.Add (new Column ("type", ((long)Type).ToString ()));
			col.Add (new Column ("area_id", AreaId));
			// Name is the only base64 encoded field, and decode is the matching step on the read
			// side.
			col.Add (new Column ("name", encodeBase64 (Name)));
			col.Add (new Column ("achievement_rate", AchievementRate.ToString ()));
			col.Add (new Column ("achievement_rate_easy",AchievementRateEasy.ToString ()));
			col.Add (new Column ("achievement_rate_normal",AchievementRateNormal.ToString ()));
			col.Add (new Column ("achievement_rate_hard",AchievementRateHard.ToString ()));
			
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
			// checkDelete sees the raw row before any field is read. Each long.Parse below throws
			// FormatException if the stored text is not a plain decimal number, and a missing key
			// throws KeyNotFoundException from the dictionary lookup.
			base.checkDelete (param);
			Id = param ["id"].ToString ();
			Type = (gv.BingoType)long.Parse (param ["type"].ToString ());
			AreaId = param ["area_id"].ToString ();
			// Name keeps its base64 form here until decode is called.
			Name = param ["name"].ToString ();
			AchievementRate = long.Parse (param ["achievement_rate"].ToString ());
			AchievementRateEasy = long.Parse (param ["achievement_rate_easy"].ToString ());
			AchievementRateNormal = long.Parse (param ["achievement_rate_normal"].ToString ());
			AchievementRateHard = long.Parse (param ["achievement_rate_hard"].ToString ());
		}
		
		#endregion
		
		#region 復号化.
		
		public override void decode ()
		{
			this.Name = decodeBase64 (Name);
		}
		
		#endregion
		
		#endregion
	}
}
