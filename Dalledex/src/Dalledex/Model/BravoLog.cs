/*
 * Keeps a log entry of another user's bravo in the bravo_log table and builds a display message
 * with a relative time. serialize writes Name and Message base64 encoded, and writes Time through
 * DateTime.ToString. parse reads id, name and time but not the message column; it rebuilds Message
 * from the name and the gap between now and Time. decode decodes Name and rebuilds Message the
 * same way, so the text shows the decoded name and a gap measured at decode time.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityLibs;
namespace Dalledex.Model
{
	public class BravoLog : ModelBase
	{
		public BravoLog ()
        {
        }

        /// <summary>
        /// テーブル名.
        /// </summary>
        /// <value>The name of the table.</value>
        public override string TableName
        {
            get { return "bravo_log"; }
        }
		
		#region カラム.
		/// <summary>
		/// 投稿ID.
		/// </summary>
		/// <value>The identifier.</value>
		public string Id { get; set; }
		/// <summary>
		/// ブラボーをしてくれたユーザーの名前
		/// </summary>
		/// <value>The name.</value>
		public string Name {get; set;}
		/// <summary>
		/// 時間.
		/// </summary>
		/// <value>The time.</value>
		public DateTime Time { get; set; }
		/// <summary>
		/// 所得したメッセージ.
		/// </summary>
		/// <value>The message.</value>
		public string Message { get; set; }
	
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
			schemas.Add (new Schema ("TEXT", "id", new Schema.Attribute[] {
				Schema.Attribute.PRIMARY_KEY
			}));
			schemas.Add (new Schema ("TEXT", "name"));
			schemas.Add (new Schema ("TEXT", "time"));
			schemas.Add (new Schema ("TEXT", "message"));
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
			// Each ToString call here throws NullReferenceException if its property is null.
			col.Add (new Column ("id", Id.ToString ()));
			col.Add (new Column ("name", encodeBase64 (Name.ToString ())));
			// Time is written in the current culture's default format and read back by
			// DateTime.Parse in parse, so both sides need the same culture.
			col.Add (new Column ("time", Time.ToString ()));
			col.Add (new Column ("message", encodeBase64(Message.ToString ())));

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
			Id = param ["id"].ToString ();
			Name = param ["name"].ToString ();
			Time = DateTime.Parse (param["time"].ToString ());

			// Formatting now to whole seconds and parsing it back drops the fraction of a second
			// from the current time.
			DateTime dt = DateTime.Now;
			string getTime = dt.ToString("yyyy-MM-dd HH:mm:ss");
			DateTime currentTime = DateTime.Parse (getTime);

			TimeSpan sa = (currentTime - Time);

			string preTime;
			// The largest nonzero unit wins: a gap of 1 day 3 hours gives "1日前", 2 hours 5 minutes
			// gives "2時間前", and 45 seconds gives "45秒前". A Time in the future makes every
			// component zero or negative, so the seconds branch is taken with a zero or negative
			// count.
			if(0 < sa.Days)
			{
				preTime = (sa.Days).ToString() + "日前";
			}
			else if(0 < sa.Hours)
			{
				preTime = (sa.Hours).ToString() + "時間前";
			}
			else if(0 < sa.Minutes)
			{
				preTime = (sa.Minutes).ToString() + "分前";
			}
			else
			{
				preTime = (sa.Seconds).ToString() + "秒前";
			}
			// Message is built from Name as it is at this point, which in parse is still the
			// stored base64 text.
			Message = Name + "さんがブラボー！してくれたよ！　" + preTime;
		}
		
		#endregion
		
		#region 復号化.
		
		public override void decode ()
		{
			// Name is decoded first so that the message built below carries the readable name.
			this.Name = decodeBase64 (this.Name);
			DateTime dt = DateTime.Now;
			string getTime = dt.ToString("yyyy-MM-dd HH:mm:ss");
			DateTime currentTime = DateTime.Parse (getTime);
			
			TimeSpan sa = (currentTime - Time);
			
			string preTime;
			if(0 < sa.Days)
			{
				preTime = (sa.Days).ToString() + "日前";
			}
			else if(0 < sa.Hours)
			{
				preTime = (sa.Hours).ToString() + "時間前";
			}
			else if(0 < sa.Minutes)
			{
				preTime = (sa.Minutes).ToString() + "分前";
			}
			else
			{
				preTime = (sa.Seconds).ToString() + "秒前";
			}
			Message = Name + "さんがブラボー！してくれたよ！　" + preTime;
		}
		
		#endregion
		
		#endregion
	}
}
