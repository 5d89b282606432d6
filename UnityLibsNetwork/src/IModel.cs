using System.Collections.Generic;

namespace UnityLibs {

	/// <summary>
	/// A row type of the local database: its table, its column definitions, and the way a row is
	/// written (serialize) and read back (parse, then decode).
	/// </summary>
	public interface IModel {
		string TableName { get; }
		List<Schema> Schemas { get; }
		List<Column> serialize();
		void parse(Dictionary<string, object> row);
		void decode();
	}
}
