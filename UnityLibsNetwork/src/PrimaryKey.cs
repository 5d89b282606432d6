namespace UnityLibs {

	/// <summary>
	/// A table's primary key made of several columns; stands in a model's schema list beside the
	/// column definitions.
	/// </summary>
	public class PrimaryKey : Schema {

		public PrimaryKey(params string[] columns) : base(null, null) {
			Columns = columns;
		}

		public string[] Columns { get; private set; }
	}
}
