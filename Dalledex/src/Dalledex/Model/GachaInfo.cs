/*
 * Maps one gacha listing onto the gacha table through ModelBase, following the same setSchema,
 * serialize, parse and decode pattern. A listing covers prices, draw counts, display text, movie
 * and lineup strings, an optional time window and a priority. All columns are TEXT with id as the
 * primary key, and numbers and booleans are stored as strings. Name, description and sale pitch
 * are Base64-encoded on serialize and turned back by decode after parse. parse accepts missing
 * lineup and time_limit keys, and when there is no time limit it sets both dates to the current
 * time.
 */
namespace Dalledex.Model 
{
	public class GachaInfo : ModelBase 
	{
		public GachaInfo() 
		{

		}

		public override string TableName {
			get {
				return "gacha";
			}
		}
		
		public string Id {get;set;}
		public string GachaId {get;set;}
		public string ItemId {get;set;}
		/// <summary>
		/// Type is stored as its underlying long, so a member with value 1 is written as "1"; the
		/// cast back in parse does not check that the number is a defined member.
		/// </summary>
		public gv.GachaType Type {get;set;}
		public long Price {get;set;}
		public long FirstPrice {get;set;}
		/// <summary>
		/// IsFirstPrice and TimeLimit round-trip as "True" or "False" through bool.ToString and
		/// bool.Parse.
		/// </summary>
		public bool IsFirstPrice {get;set;}
		public long Count {get;set;}
		public long DrawCount {get;set;}
		public string Name {get;set;}
		public string Description {get;set;}
		public string Movie {get;set;}
		public string Lineup {get;set;}
		public string SalePitch {get;set;}
		public bool TimeLimit {get;set;}
		/// <summary>
		/// StartDate and EndDate are only read from the input when TimeLimit is true; otherwise
		/// parse fills both with the same current-time string.
		/// </summary>
		public string StartDate {get;set;}
		public string EndDate {get;set;}
		public long Priority {get;set;}

		/// <summary>
		/// The param list is ignored. A fresh list of this table's columns, with id as the only
		/// PRIMARY_KEY, is passed to the base setSchema.
		/// </summary>
		protected override void setSchema (System.Collections.Generic.List<UnityLibs.Schema> param)
		{
			var schemas = new System.Collections.Generic.List<UnityLibs.Schema>();
			schemas.Add(new UnityLibs.Schema("TEXT", "id", UnityLibs.Schema.Attribute.PRIMARY_KEY));
			schemas.Add(new UnityLibs.Schema("TEXT", "gacha_id"));
			schemas.Add(new UnityLibs.Schema("TEXT", "item_id"));
			schemas.Add(new UnityLibs.Schema("TEXT", "type"));
			schemas.Add(new UnityLibs.Schema("TEXT", "price"));
			schemas.Add(new UnityLibs.Schema("TEXT", "first_price"));
			schemas.Add(new UnityLibs.Schema("TEXT", "is_first_price"));
			schemas.Add(new UnityLibs.Schema("TEXT", "count"));
			schemas.Add(new UnityLibs.Schema("TEXT", "draw_count"));
			schemas.Add(new UnityLibs.Schema("TEXT", "name"));
			schemas.Add(new UnityLibs.Schema("TEXT", "description"));
			schemas.Add(new UnityLibs.Schema("TEXT", "movie"));
			schemas.Add(new UnityLibs.Schema("TEXT", "lineup"));
			schemas.Add(new UnityLibs.Schema("TEXT", "sale_pitch"));
			schemas.Add(new UnityLibs.Schema("TEXT", "time_limit"));
			schemas.Add(new UnityLibs.Schema("TEXT", "start_date"));
			schemas.Add(new UnityLibs.Schema("TEXT", "end_date"));
			schemas.Add(new UnityLibs.Schema("TEXT", "priority"));
			
			base.setSchema (schemas);
		}
		
		/// <summary>
		/// Every property is dereferenced with ToString, the strings included, so Id, GachaId,
		/// ItemId, Name, Description, Movie, Lineup, SalePitch, StartDate and EndDate must all be
		/// non-null. Only Name, Description and SalePitch are Base64-encoded; Movie and Lineup are
		/// stored as they are.
		/// </summary>
		public override System.Collections.Generic.List<UnityLibs.Column> serialize ()
		{
			var self = this;
			var columns = new System.Collections.Generic.List<UnityLibs.Column>();
			columns.Add(new UnityLibs.Column("id", Id.ToString(), UnityLibs.Column.ConditionType.EQUAL, UnityLibs.Column.ConjuctionType.And));
			columns.Add(new UnityLibs.Column("gacha_id", GachaId.ToString(), UnityLibs.Column.ConditionType.EQUAL, UnityLibs.Column.ConjuctionType.And));
			columns.Add(new UnityLibs.Column("item_id", ItemId.ToString(), UnityLibs.Column.ConditionType.EQUAL, UnityLibs.Column.ConjuctionType.And));
			columns.Add(new UnityLibs.Column("type", ((long)Type).ToString(), UnityLibs.Column.ConditionType.EQUAL, UnityLibs.Column.ConjuctionType.And));
			columns.Add(new UnityLibs.Column("price", Price.ToString(), UnityLibs.Column.ConditionType.EQUAL, UnityLibs.Column.ConjuctionType.And));
			columns.Add(new UnityLibs.Column("first_price", FirstPrice.ToString(), UnityLibs.Column.ConditionType.EQUAL, UnityLibs.Column.ConjuctionType.And));
			columns.Add(new UnityLibs.Column("is_first_price", IsFirstPrice.ToString(), UnityLibs.Column.ConditionType.EQUAL, UnityLibs.Column.ConjuctionType.And));
			columns.Add(new UnityLibs.Column("count", Count.ToString(), UnityLibs.Column.ConditionType.EQUAL, UnityLibs.Column.ConjuctionType.And));
			columns.Add(new UnityLibs.Column("draw_count", DrawCount.ToString(), UnityLibs.Column.ConditionType.EQUAL, UnityLibs.Column.ConjuctionType.And));
			columns.Add(new UnityLibs.Column("name", encodeBase64(Name.ToString()), UnityLibs.Column.ConditionType.EQUAL, UnityLibs.Column.ConjuctionType.And));
			columns.Add(new UnityLibs.Column("description", encodeBase64(Description.ToString()), UnityLibs.Column.ConditionType.EQUAL, UnityLibs.Column.ConjuctionType.And));
			columns.Add(new UnityLibs.Column("movie", this.Movie.ToString(), UnityLibs.Column.ConditionType.EQUAL, UnityLibs.Column.ConjuctionType.And));
			columns.Add(new UnityLibs.Column("lineup", Lineup.ToString(), UnityLibs.Column.ConditionType.EQUAL, UnityLibs.Column.ConjuctionType.And));
			columns.Add(new UnityLibs.Column("sale_pitch", encodeBase64(SalePitch.ToString()), UnityLibs.Column.ConditionType.EQUAL, UnityLibs.Column.ConjuctionType.And));
			columns.Add(new UnityLibs.Column("time_limit", TimeLimit.ToString(), UnityLibs.Column.ConditionType.EQUAL, UnityLibs.Column.ConjuctionType.And));
			columns.Add(new UnityLibs.Column("start_date", StartDate.ToString(), UnityLibs.Column.ConditionType.EQUAL, UnityLibs.Column.ConjuctionType.And));
			columns.Add(new UnityLibs.Column("end_date", EndDate.ToString(), UnityLibs.Column.ConditionType.EQUAL, UnityLibs.Column.ConjuctionType.And));
			columns.Add(new UnityLibs.Column("priority", Priority.ToString(), UnityLibs.Column.ConditionType.EQUAL, UnityLibs.Column.ConjuctionType.And));
			
			return self.serialize(columns);
		}
		
		/// <summary>
		/// checkDelete runs first. Every key except lineup and time_limit is required: a missing
		/// key throws KeyNotFoundException, and bad numeric or boolean text throws FormatException
		/// partway through the assignments.
		/// </summary>
		public override void parse(System.Collections.Generic.Dictionary<string, object> param)
		{
			checkDelete(param);
			Id = param["id"].ToString();
			GachaId = param["gacha_id"].ToString();
			ItemId = param["item_id"].ToString();
			Type = (gv.GachaType)(long.Parse(param["type"].ToString()));
			Price = long.Parse(param["price"].ToString());
			FirstPrice = long.Parse(param["first_price"].ToString());
			IsFirstPrice = bool.Parse(param["is_first_price"].ToString());
			Count = long.Parse(param["count"].ToString());
			DrawCount = long.Parse(param["draw_count"].ToString());
			Name = param["name"].ToString();
			Description = param["description"].ToString();
			this.Movie = param["movie"].ToString();
			// A missing lineup key gives an empty string rather than null, so a later serialize
			// can still call Lineup.ToString().
			Lineup = param.ContainsKey("lineup") ? param["lineup"].ToString() : string.Empty;
			SalePitch = param["sale_pitch"].ToString();
			Priority = long.Parse(param["priority"].ToString());
			// Without a time_limit key the gacha counts as unlimited, and then neither start_date
			// nor end_date is needed.
			TimeLimit = param.ContainsKey("time_limit") ? bool.Parse(param["time_limit"].ToString()) : false;
			if (TimeLimit) {
				StartDate = param["start_date"].ToString();
				EndDate = param["end_date"].ToString();
			} else {
				// DateTime.Now.ToString() gives local time in the current culture's default
				// format. EndDate gets the same string, so both dates name one instant, and any
				// start_date or end_date in param is ignored.
				StartDate = System.DateTime.Now.ToString();
				EndDate = StartDate;
			}
		}
		
		/// <summary>
		/// Reverses the Base64 encoding for the three fields serialize encodes. Movie and Lineup
		/// are never encoded, so they are left untouched.
		/// </summary>
		public override void decode ()
		{
			Name = decodeBase64(Name);
			Description = decodeBase64(Description);
			SalePitch = decodeBase64(SalePitch);

		}
	}
}
