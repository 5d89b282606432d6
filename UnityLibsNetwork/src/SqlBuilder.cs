using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace UnityLibs {

	/// <summary>
	/// Builds statements for Database.execute. Values never enter the SQL text: each statement
	/// names its own parameters, whose values wait here until Database.execute binds them.
	/// </summary>
	public static class SqlBuilder {

		private static long _sequence;

		private static readonly Dictionary<string, List<KeyValuePair<string, object>>> _pending = new Dictionary<string, List<KeyValuePair<string, object>>>();

		public static string replace(string table, Column[] columns) {
			StringBuilder names = new StringBuilder();
			StringBuilder values = new StringBuilder();
			List<KeyValuePair<string, object>> parameters = new List<KeyValuePair<string, object>>();
			foreach (Column column in columns) {
				string parameter = nextParameter();
				if (parameters.Count > 0) {
					names.Append(',');
					values.Append(',');
				}
				names.Append(quote(column.Name));
				values.Append(parameter);
				parameters.Add(new KeyValuePair<string, object>(parameter, value(column.Data)));
			}
			string sql = "REPLACE INTO " + quote(table) + " (" + names + ") VALUES (" + values + ")";
			_pending[sql] = parameters;
			return sql;
		}

		public static string truncate(string table) {
			return "DELETE FROM " + quote(table);
		}

		internal static string nextParameter() {
			return "@p" + (++_sequence).ToString(CultureInfo.InvariantCulture);
		}

		internal static string quote(string name) {
			return "\"" + name.Replace("\"", "\"\"") + "\"";
		}

		/// <summary>
		/// Values are stored as their text, as the columns are; a missing value as empty text.
		/// </summary>
		internal static object value(object data) {
			return data == null ? string.Empty : Convert.ToString(data, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Hands over (and forgets) the parameters of a statement built here; none for any other.
		/// </summary>
		internal static List<KeyValuePair<string, object>> take(string sql) {
			List<KeyValuePair<string, object>> parameters;
			if (_pending.TryGetValue(sql, out parameters)) {
				_pending.Remove(sql);
				return parameters;
			}
			return new List<KeyValuePair<string, object>>();
		}
	}
}
