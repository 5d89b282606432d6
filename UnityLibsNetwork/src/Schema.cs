namespace UnityLibs {

	/// <summary>
	/// One column definition of a table: SQL type, name and attributes.
	/// </summary>
	public class Schema {

		public enum Attribute {
			PRIMARY_KEY,
			NOTNULL,
		}

		public Schema(string type, string name, params Attribute[] attributes) {
			Type = type;
			Name = name;
			Attributes = attributes;
		}

		public string Type { get; private set; }
		public string Name { get; private set; }
		public Attribute[] Attributes { get; private set; }
	}
}
