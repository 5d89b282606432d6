using System;
using System.Collections.Generic;
using System.Text;
using UnityLibs;

namespace Dalledex.Model
{
	/// <summary>
	/// Base of the local-database rows: each model names its table and columns; the base adds the
	/// delete_flag column that every query filters on (rows are hidden, never removed).
	/// </summary>
	public abstract class ModelBase : IModel
	{
		private List<Schema> _schemas;

		public ModelBase()
		{
		}

		public abstract string TableName { get; }

		/// <summary>
		/// delete_flag of the row (the server sends 1 for a row the client must no longer show).
		/// </summary>
		public bool DeleteFlag { get; set; }

		public List<Schema> Schemas
		{
			get
			{
				if (_schemas == null) {
					setSchema(null);
				}
				return _schemas;
			}
		}

		protected virtual void setSchema(List<Schema> param)
		{
			_schemas = param;
			_schemas.Insert(0, new Schema("INTEGER", "delete_flag"));
		}

		public abstract List<Column> serialize();

		public List<Column> serialize(List<Column> columns)
		{
			columns.Add(new Column("delete_flag", DeleteFlag ? 1 : 0));
			return columns;
		}

		public abstract void parse(Dictionary<string, object> param);

		public abstract void decode();

		protected void checkDelete(Dictionary<string, object> param)
		{
			DeleteFlag = param.ContainsKey("delete_flag") && param["delete_flag"] != null && long.Parse(param["delete_flag"].ToString()) != 0;
		}

		public static string encodeBase64(string text)
		{
			return text == null ? null : Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
		}

		public static string decodeBase64(string text)
		{
			return text == null ? null : Encoding.UTF8.GetString(Convert.FromBase64String(text));
		}
	}
}
