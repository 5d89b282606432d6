/*
 * Describes an item pop in table "pop_item": pop_wave is the sole primary key, so the table holds
 * one row per wave, with pop_turn and pop_type alongside. serialize passes the numbers themselves
 * to Column rather than strings. parse reads them back through ToString and long.Parse, and decode
 * has nothing to do.
 */
namespace Dalledex.Model
{
	using UnityLibs;
	using System.Collections.Generic;

	/// <summary>
	/// PopItemモデル
	/// </summary>
	public class PopItem : ModelBase
	{
		public PopItem() { }

		public override string TableName {
			get { return "pop_item"; }
		}

		/**
		 * Primary
		 */
		public long PopWave { get; set; }

		/**
		 * PopItemのカラム。
		 */
		public long PopTurn { get; set; }
		public gv.PopItem PopType { get; set; }

		override protected void setSchema(List<Schema> param)
		{
			List<Schema> schemas = new List<Schema>();
			schemas.Add(new Schema("TEXT", "pop_wave", Schema.Attribute.PRIMARY_KEY));
			schemas.Add(new Schema("TEXT", "pop_turn"));
			schemas.Add(new Schema("TEXT", "pop_type"));
			base.setSchema(schemas);
		}

		override public List<Column> serialize()
		{
			var bt = this;

			List<Column> cols = new List<Column>();
			cols.Add(new Column("pop_wave", PopWave));
			cols.Add(new Column("pop_turn", PopTurn));
			// Written as int here but read back as long and then cast to gv.PopItem, so the enum's
			// numeric value survives the round trip.
			cols.Add(new Column("pop_type", (int)(PopType)));
			return bt.serialize(cols);
		}

		override public void parse(Dictionary<string, object> param)
		{
			PopWave = long.Parse(param["pop_wave"].ToString());
			PopTurn = long.Parse(param["pop_turn"].ToString());
			PopType = (gv.PopItem)(long.Parse(param["pop_type"].ToString()));
		}

		override public void decode()
		{
		}
	}
}
