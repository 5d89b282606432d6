/*
 * Maps one asset bundle entry to the asset_bundle_catalog table: setSchema declares five TEXT
 * columns keyed by name, serialize turns the properties into string columns, and parse reads a row
 * dictionary back. Crc and both enums round-trip as Int64 decimal text.
 */
using System;
using System.Collections.Generic;
using UnityLibs;

namespace Dalledex.Model {
	public class AssetBundleCatalog : ModelBase {
		public AssetBundleCatalog()
		{
		}


#region [Properties]
		public override string TableName { get{ return "asset_bundle_catalog"; } }
		public string Name { get; set; }
		public string Version { get; set; }
		public System.Int64 Crc { get; set; }
		public gv.LoadTimingType LoadTiming { get; set; }
		public gv.AssetBundleType Type { get; set; }
#endregion

#region [Method]
		protected override void setSchema( List<Schema> param ) {
			List<Schema> modelSchema = new List<Schema>() {
				new Schema( "TEXT", "name", Schema.Attribute.PRIMARY_KEY ),
				new Schema( "TEXT", "version"),
				new Schema( "TEXT", "crc" ),
				new Schema( "TEXT", "load_timing" ),
				new Schema( "TEXT", "type" ),
			};			
			base.setSchema( modelSchema );
		}

		public override List<Column> serialize() {
			var self = this;
			// Enums are cast to Int64 before ToString, so a member with value 2 is stored as "2",
			// which parse turns back into that member.
			List<Column> columns = new List<Column>() {
				new Column( "name", Name ),
				new Column( "version", Version ),
				new Column( "crc", Crc.ToString() ),
				new Column( "load_timing", ((Int64)LoadTiming).ToString() ),
				new Column( "type", ((Int64)Type).ToString() ),
			};		

			return self.serialize( columns );
		}

		public override void parse( Dictionary<string, object> param ) {
			checkDelete( param );

			// A missing key makes the indexer throw, so rows must carry all five columns.
			Name = param["name"].ToString();
			Version = param["version"].ToString();
			Crc = System.Int64.Parse(param["crc"].ToString());
			LoadTiming = (gv.LoadTimingType)(System.Int64.Parse(param["load_timing"].ToString()));
			Type = (gv.AssetBundleType)(System.Int64.Parse(param["type"].ToString()));
		}

		public override void decode() {
		}
#endregion
	}
}
