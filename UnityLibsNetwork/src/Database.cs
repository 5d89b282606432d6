/*
 * Keeps the game's local SQLite file under Application.persistentDataPath behind a lazily made
 * singleton, opening and closing a fresh connection on every call. Reads build a SELECT whose
 * WHERE clause binds each Column condition as a parameter, copy each result row into a
 * name-to-value dictionary and fill a new model from it before calling back. Writes all pass
 * through execute, which runs statements in one transaction and binds the values SqlBuilder stored
 * under each statement's exact text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Microsoft.Data.Sqlite;
using UnityEngine;

namespace UnityLibs {

	/// <summary>
	/// The local SQLite database, a file under Application.persistentDataPath. Reads hand every
	/// row to a new model (parse, then decode) and call back at once; values go in as parameters.
	/// </summary>
	public class Database {

		private const string FileName = "database.db";

		private static Database _instance;

		public static Database Instance {
			get {
				if (_instance == null) {
					_instance = new Database();
				}
				return _instance;
			}
		}

		private SqliteConnection open() {
			Directory.CreateDirectory(Application.persistentDataPath);
			SqliteConnectionStringBuilder builder = new SqliteConnectionStringBuilder();
			builder.DataSource = Path.Combine(Application.persistentDataPath, FileName);
			// Unpooled, so each call opens the file that persistentDataPath names now.
			builder.Pooling = false;
			SqliteConnection connection = new SqliteConnection(builder.ToString());
			connection.Open();
			return connection;
		}

		/// <summary>
		/// The first row matching the conditions (no conditions: the first row), or null.
		/// </summary>
		public void get<T>(Action<T> callback, params Column[] columns) where T : IModel, new() {
			List<T> result = select<T>(columns);
			// With no match the callback gets default(T), which is null when T is a class.
			callback(result.Count > 0 ? result[0] : default(T));
		}

		/// <summary>
		/// Every row matching the conditions; an empty list when none does.
		/// </summary>
		public void getList<T>(Action<List<T>> callback, params Column[] columns) where T : IModel, new() {
			callback(select<T>(columns));
		}

		private List<T> select<T>(Column[] columns) where T : IModel, new() {
			List<T> result = new List<T>();
			using (SqliteConnection connection = open())
			using (SqliteCommand command = connection.CreateCommand()) {
				// The table name comes from a throwaway new T(). Names are quoted and values are
				// bound as parameters, never spliced into the text.
				command.CommandText = "SELECT * FROM " + SqlBuilder.quote(new T().TableName) + where(command, columns);
				using (SqliteDataReader reader = command.ExecuteReader()) {
					while (reader.Read()) {
						Dictionary<string, object> row = new Dictionary<string, object>();
						for (int i = 0; i < reader.FieldCount; i++) {
							// A database NULL reaches parse as null, not DBNull.
							row[reader.GetName(i)] = reader.IsDBNull(i) ? null : reader.GetValue(i);
						}
						T model = new T();
						model.parse(row);
						// parse always runs before decode, in IModel's read order.
						model.decode();
						result.Add(model);
					}
				}
			}
			return result;
		}

		private static string where(SqliteCommand command, Column[] columns) {
			if (columns == null || columns.Length == 0) {
				return string.Empty;
			}
			StringBuilder clause = new StringBuilder(" WHERE ");
			for (int i = 0; i < columns.Length; i++) {
				Column column = columns[i];
				if (i > 0) {
					// The first condition's conjunction is skipped. Any later one other than Or,
					// NONE included, joins with AND. SQL gives AND the higher precedence, so (a, b
					// Or, c) becomes a = @p1 OR b = @p2 AND c = @p3, which reads as a OR (b AND
					// c).
					clause.Append(column.Conjuction == Column.ConjuctionType.Or ? " OR " : " AND ");
				}
				// Names come from SqlBuilder's shared counter, so they never clash with those of
				// statements built there.
				string parameter = SqlBuilder.nextParameter();
				clause.Append(SqlBuilder.quote(column.Name));
				clause.Append(column.Condition == Column.ConditionType.NotEqual ? " <> " : " = ");
				clause.Append(parameter);
				// Values are bound as invariant-culture text and null as empty text, so a null
				// condition compares with '' rather than testing IS NULL.
				command.Parameters.AddWithValue(parameter, SqlBuilder.value(column.Data));
			}
			return clause.ToString();
		}

		/// <summary>
		/// Runs the statements in order in one transaction, binding the values SqlBuilder keeps
		/// for them.
		/// </summary>
		public void execute(List<string> sqls) {
			using (SqliteConnection connection = open())
			using (SqliteTransaction transaction = connection.BeginTransaction()) {
				foreach (string sql in sqls) {
					using (SqliteCommand command = connection.CreateCommand()) {
						command.Transaction = transaction;
						command.CommandText = sql;
						// take forgets the values it hands over, so a built statement gets its
						// values on its first run only. Statements written here, such as CREATE or
						// DROP, get none.
						foreach (KeyValuePair<string, object> parameter in SqlBuilder.take(sql)) {
							command.Parameters.AddWithValue(parameter.Key, parameter.Value);
						}
						command.ExecuteNonQuery();
					}
				}
				// If any statement throws, Commit is never reached and disposing the transaction
				// rolls back every statement before it.
				transaction.Commit();
			}
		}

		public void replace(string table, Column[] columns) {
			execute(new List<string> { SqlBuilder.replace(table, columns) });
		}

		public bool exists(string table) {
			using (SqliteConnection connection = open())
			using (SqliteCommand command = connection.CreateCommand()) {
				command.CommandText = "SELECT COUNT(*) FROM sqlite_master WHERE type = 'table' AND name = @name";
				command.Parameters.AddWithValue("@name", table);
				// ExecuteScalar returns SQLite's integer count as a long, hence Convert.ToInt64.
				return Convert.ToInt64(command.ExecuteScalar()) > 0;
			}
		}

		/// <summary>
		/// Column definitions first, then any PrimaryKey of several columns, as SQLite wants.
		/// </summary>
		public void create(string table, Schema[] schemas) {
			List<string> definitions = new List<string>();
			List<string> constraints = new List<string>();
			foreach (Schema schema in schemas) {
				PrimaryKey key = schema as PrimaryKey;
				if (key != null) {
					constraints.Add("PRIMARY KEY (" + string.Join(", ", Array.ConvertAll(key.Columns, SqlBuilder.quote)) + ")");
					continue;
				}
				StringBuilder definition = new StringBuilder(SqlBuilder.quote(schema.Name)).Append(' ').Append(schema.Type);
				foreach (Schema.Attribute attribute in schema.Attributes) {
					// Every attribute that is not PRIMARY_KEY is written as NOT NULL.
					definition.Append(attribute == Schema.Attribute.PRIMARY_KEY ? " PRIMARY KEY" : " NOT NULL");
				}
				definitions.Add(definition.ToString());
			}
			// Table constraints must follow all column definitions, so multi-column keys are
			// appended last.
			definitions.AddRange(constraints);
			execute(new List<string> { "CREATE TABLE " + SqlBuilder.quote(table) + " (" + string.Join(", ", definitions) + ")" });
		}

		public void drop(string table) {
			execute(new List<string> { "DROP TABLE " + SqlBuilder.quote(table) });
		}

		public void truncate(string table) {
			execute(new List<string> { SqlBuilder.truncate(table) });
		}
	}
}
