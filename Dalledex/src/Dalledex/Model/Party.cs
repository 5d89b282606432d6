/*
 * Stores one slot of a party in table "party": party_no and slot_no form a composite primary key
 * declared through PrimaryKey instead of a column attribute, and user_monster_id holds the slot's
 * occupant. serialize writes the two numbers as strings, parse reads them back with long.Parse
 * after checkDelete, and decode is empty because nothing here is base64-encoded.
 */
namespace Dalledex.Model
{
	using UnityLibs;
	using System.Collections.Generic;

	/// <summary>
	/// Partyモデル
	/// </summary>
	public class Party : ModelBase
	{
		public Party() { }

		public override string TableName {
			get { return "party"; }
		}

		/**
		 * Party関連カラム
		 */
		public long PartyNo { get; set; }
		public long SlotNo { get; set; }
		public string UserMonsterId { get; set; }

		override protected void setSchema(List<Schema> param)
		{
			List<Schema> schemas = new List<Schema>();
			schemas.Add(new Schema("TEXT", "party_no"));
			schemas.Add(new Schema("TEXT", "slot_no"));
			schemas.Add(new Schema("TEXT", "user_monster_id"));
			schemas.Add(new PrimaryKey(new string[] { "party_no", "slot_no" }));
			base.setSchema(schemas);
		}

		override public List<Column> serialize()
		{
			var bt = this;

			List<Column> cols = new List<Column>();
			cols.Add(new Column("party_no", PartyNo.ToString()));
			cols.Add(new Column("slot_no", SlotNo.ToString()));
			// Passed without ToString, so a null UserMonsterId reaches Column as-is.
			cols.Add(new Column("user_monster_id", UserMonsterId));
			return bt.serialize(cols);
		}

		override public void parse(Dictionary<string, object> param)
		{
			checkDelete(param);
			PartyNo = long.Parse(param["party_no"].ToString());
			SlotNo = long.Parse(param["slot_no"].ToString());
			UserMonsterId = param["user_monster_id"].ToString();
		}

		override public void decode()
		{
		}
	}
}
