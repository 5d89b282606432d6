/*
 * Converts one shop article between a server dictionary and a shop_lineup row. Keys fixes the
 * column order: setSchema builds the schema from it, and serialize pairs it index by index with a
 * value array, so both lists must keep the same order and length. Name and Description are
 * Base64-encoded on the way into the row and decode turns them back, while parse keeps the
 * server's text as it is.
 */
using System;
using System.Collections.Generic;
using UnityLibs;

namespace Dalledex.Model
{
	/// <summary>
	/// One article of a shop (gem purchase, gem or gear exchange), table shop_lineup.
	/// </summary>
	public class ShopLineup : ModelBase
	{
		public override string TableName { get { return "shop_lineup"; } }

		public string Id { get; set; }
		public string MasterId { get; set; }
		public gv.ShopType Type { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public long Price { get; set; }
		public string ProductId { get; set; }
		public gv.GiftType GiftType { get; set; }
		public string GiftId { get; set; }
		public string GiftModelId { get; set; }
		public long GiftCount { get; set; }
		public long GiftMonsterLevel { get; set; }
		public long SaleGiftCount { get; set; }
		public string ItemIcon { get; set; }
		public string BonusIconId { get; set; }
		public gv.GiftType AddGiftType1 { get; set; }
		public string AddGiftId1 { get; set; }
		public string AddGiftModelId1 { get; set; }
		public long AddGiftCount1 { get; set; }
		public long AddGiftMonsterLevel1 { get; set; }
		public gv.GiftType AddGiftType2 { get; set; }
		public string AddGiftId2 { get; set; }
		public string AddGiftModelId2 { get; set; }
		public long AddGiftCount2 { get; set; }
		public long AddGiftMonsterLevel2 { get; set; }
		public gv.GiftType AddGiftType3 { get; set; }
		public string AddGiftId3 { get; set; }
		public string AddGiftModelId3 { get; set; }
		public long AddGiftCount3 { get; set; }
		public long AddGiftMonsterLevel3 { get; set; }
		public bool CountLimit { get; set; }
		public long LastCount { get; set; }
		public bool TimeLimit { get; set; }
		public DateTime LastTime { get; set; }

		/// <summary>
		/// Keys[0] must stay "id", because setSchema adds it separately as the primary key and
		/// copies only the entries from index 1 on.
		/// </summary>
		private static readonly string[] Keys = {
			"id", "master_id", "type", "name", "price", "product_id", "gift_id", "gift_model_id", "gift_count",
			"sale_gift_count", "item_icon", "bonus_icon_id", "add_gift_type1", "add_gift_id1", "add_gift_count1",
			"add_gift_type2", "add_gift_id2", "add_gift_count2", "add_gift_type3", "add_gift_id3", "add_gift_count3",
			"count_limit", "last_count", "time_limit", "last_time", "description", "gift_type", "gift_monster_level",
			"add_gift_model_id1", "add_gift_monster_level1", "add_gift_model_id2", "add_gift_monster_level2",
			"add_gift_model_id3", "add_gift_monster_level3"
		};

		protected override void setSchema(List<Schema> param)
		{
			List<Schema> schema = new List<Schema>();
			schema.Add(new Schema("TEXT", "id", Schema.Attribute.PRIMARY_KEY));
			// Starts at 1 so id is not added twice. With the base's delete_flag inserted at index
			// 0, the schema becomes delete_flag, id, master_id and the rest in Keys order.
			for (int i = 1; i < Keys.Length; i++) {
				schema.Add(new Schema("TEXT", Keys[i]));
			}
			base.setSchema(schema);
		}

		public override List<Column> serialize()
		{
			// Each entry lines up with the Keys entry at the same index, e.g. values[3] is the
			// encoded Name for "name" and values[25] the encoded Description for "description". A
			// new field must go at the same place in both arrays. CountLimit and TimeLimit are
			// written as "True" or "False", which bool.Parse reads back, and LastTime keeps whole
			// seconds only.
			string[] values = {
				Id, MasterId, ((long)Type).ToString(), encodeBase64(Name), Price.ToString(), ProductId, GiftId, GiftModelId, GiftCount.ToString(),
				SaleGiftCount.ToString(), ItemIcon, BonusIconId, ((long)AddGiftType1).ToString(), AddGiftId1, AddGiftCount1.ToString(),
				((long)AddGiftType2).ToString(), AddGiftId2, AddGiftCount2.ToString(), ((long)AddGiftType3).ToString(), AddGiftId3, AddGiftCount3.ToString(),
				CountLimit.ToString(), LastCount.ToString(), TimeLimit.ToString(), LastTime.ToString("yyyy-MM-dd HH:mm:ss"),
				encodeBase64(Description), ((long)GiftType).ToString(), GiftMonsterLevel.ToString(),
				AddGiftModelId1, AddGiftMonsterLevel1.ToString(), AddGiftModelId2, AddGiftMonsterLevel2.ToString(),
				AddGiftModelId3, AddGiftMonsterLevel3.ToString()
			};
			List<Column> column = new List<Column>();
			// The loop runs to Keys.Length, so values needs at least as many entries; a shorter
			// array throws IndexOutOfRangeException.
			for (int i = 0; i < Keys.Length; i++) {
				column.Add(new Column(Keys[i], values[i]));
			}
			return serialize(column);
		}

		public override void parse(Dictionary<string, object> param)
		{
			// Every key is read with the indexer, so a reply missing any of them throws. The shop
			// and gift types arrive as numbers and are cast to their enums.
			checkDelete(param);
			Id = param["id"].ToString();
			MasterId = param["master_id"].ToString();
			Type = (gv.ShopType)long.Parse(param["type"].ToString());
			// Name is kept as sent here; serialize Base64-encodes it, so decode applies only to
			// text that went through serialize.
			Name = param["name"].ToString();
			Price = long.Parse(param["price"].ToString());
			ProductId = param["product_id"].ToString();
			GiftId = param["gift_id"].ToString();
			GiftModelId = param["gift_model_id"].ToString();
			GiftCount = long.Parse(param["gift_count"].ToString());
			SaleGiftCount = long.Parse(param["sale_gift_count"].ToString());
			ItemIcon = param["item_icon"].ToString();
			BonusIconId = param["bonus_icon_id"].ToString();
			AddGiftType1 = (gv.GiftType)long.Parse(param["add_gift_type1"].ToString());
			AddGiftId1 = param["add_gift_id1"].ToString();
			AddGiftCount1 = long.Parse(param["add_gift_count1"].ToString());
			AddGiftType2 = (gv.GiftType)long.Parse(param["add_gift_type2"].ToString());
			AddGiftId2 = param["add_gift_id2"].ToString();
			AddGiftCount2 = long.Parse(param["add_gift_count2"].ToString());
			AddGiftType3 = (gv.GiftType)long.Parse(param["add_gift_type3"].ToString());
			AddGiftId3 = param["add_gift_id3"].ToString();
			AddGiftCount3 = long.Parse(param["add_gift_count3"].ToString());
			CountLimit = bool.Parse(param["count_limit"].ToString());
			LastCount = long.Parse(param["last_count"].ToString());
			TimeLimit = bool.Parse(param["time_limit"].ToString());
			LastTime = DateTime.Parse(param["last_time"].ToString());
			Description = param["description"].ToString();
			GiftType = (gv.GiftType)long.Parse(param["gift_type"].ToString());
			GiftMonsterLevel = long.Parse(param["gift_monster_level"].ToString());
			AddGiftModelId1 = param["add_gift_model_id1"].ToString();
			AddGiftMonsterLevel1 = long.Parse(param["add_gift_monster_level1"].ToString());
			AddGiftModelId2 = param["add_gift_model_id2"].ToString();
			AddGiftMonsterLevel2 = long.Parse(param["add_gift_monster_level2"].ToString());
			AddGiftModelId3 = param["add_gift_model_id3"].ToString();
			AddGiftMonsterLevel3 = long.Parse(param["add_gift_monster_level3"].ToString());
		}

		public override void decode()
		{
			// Convert.FromBase64String throws on text that is not Base64, so decode belongs only
			// on Name and Description taken from a serialized row; a null stays null.
			Name = decodeBase64(Name);
			Description = decodeBase64(Description);
		}
	}
}
