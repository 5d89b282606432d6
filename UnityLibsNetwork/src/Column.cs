namespace UnityLibs {

	/// <summary>
	/// A named value: a field of a row when a model serializes itself, a condition of the WHERE
	/// clause when handed to Database. Conditions join to the one before them by their
	/// conjunction; the first condition's conjunction is not used.
	/// </summary>
	public class Column {

		public enum ConditionType {
			EQUAL,
			NotEqual,
		}

		public enum ConjuctionType {
			NONE,
			And,
			Or,
		}

		public Column(string name, object data, ConditionType condition = ConditionType.EQUAL, ConjuctionType conjuction = ConjuctionType.NONE) {
			Name = name;
			Data = data;
			Condition = condition;
			Conjuction = conjuction;
		}

		public string Name { get; private set; }
		public object Data { get; private set; }
		public ConditionType Condition { get; private set; }
		public ConjuctionType Conjuction { get; private set; }
	}
}
