/*
 * Keeps one update time string per name in a two-column table keyed by name. serialize writes both
 * strings unchanged and parse reads them back with direct casts.
 */
using System.Collections.Generic;

namespace Dalledex.Model
{
	public class UpdateTime : ModelBase
	{
		#region implement

		public UpdateTime()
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
				return "update_time";
			}
		}
		/// <summary>
		/// 名前
		/// </summary>
		/// <value>名前</value>
		public string Name{get;set;}
		/// <summary>
		/// 更新時間
		/// </summary>
		/// <value>更新時間</value>
		public string Time{get;set;}

		protected override void setSchema (List<UnityLibs.Schema> param)
		{
			List<UnityLibs.Schema> schemas = new List<UnityLibs.Schema> ();
			schemas.Add (new UnityLibs.Schema ("TEXT", "name", new UnityLibs.Schema.Attribute[] {
				UnityLibs.Schema.Attribute.PRIMARY_KEY
			}));
			schemas.Add (new UnityLibs.Schema ("TEXT", "time"));

			base.setSchema (schemas);
		}

		public override List<UnityLibs.Column> serialize ()
		{
			UpdateTime _value = this;

			List<UnityLibs.Column> columns = new List<UnityLibs.Column> ();

			columns.Add (new UnityLibs.Column ("name", _value.Name));
			columns.Add (new UnityLibs.Column ("time", _value.Time));

			return base.serialize (columns);
		}

		public override void parse (Dictionary<string, object> param)
		{
			// Direct casts require both values to be strings or null; any other type throws
			// InvalidCastException.
			this.Name = (string)param ["name"];
			this.Time = (string)param ["time"];
		}
		/// <summary>
		/// Neither field is encoded, so decode has nothing to do.
		/// </summary>
		public override void decode()
		{
			
		}
		#endregion implement

		#endregion
	}
}
