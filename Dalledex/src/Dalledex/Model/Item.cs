/*
 * Maps one row of the item table to a typed object and back. setSchema declares six TEXT columns
 * keyed by item_id, and serialize writes name and description through encodeBase64 and Type as its
 * long value. parse reads the raw strings back, and decode then turns name and description into
 * plain text.
 */
using System;
using System.Collections.Generic;
using UnityLibs;

namespace Dalledex.Model
{
    //アイテム管理クラス
    public class Item : ModelBase
    {

        /// <summary>
        /// テーブル名
        /// </summary>
        public override string TableName { get { return "item"; } }

        /// <summary>
        /// Primary key column item_id.
        /// </summary>
        public string ItemId { get; set; }//以下カラム名
        public string ItemModel { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Stored as its long value and cast back from long.Parse in parse, so the text "1" becomes
        /// 1L.
        /// </summary>
        public gv.ItemType Type { get; set; }
        public long Count { get; set; }

        /// <summary>
        /// カラム設定
        /// </summary>
        protected override void setSchema(List<Schema> param)
        {
            //スキーマ
            List<Schema> schema = new List<Schema>();
            schema.Add(new Schema("TEXT", "item_id", Schema.Attribute.PRIMARY_KEY));
            schema.Add(new Schema("TEXT", "item_model"));
            schema.Add(new Schema("TEXT", "name"));
            schema.Add(new Schema("TEXT", "description"));
            schema.Add(new Schema("TEXT", "type"));
            schema.Add(new Schema("TEXT", "count"));
            //登録
            base.setSchema(schema);
        }

        /// <summary>
        /// シリアライズ
        /// </summary>
        public override List<Column> serialize()
        {
            Item self = this;
            List<Column> column = new List<Column>();
            // ItemId and ItemModel are passed as they are. Name and Description are encoded, so
            // parse yields encoded text until decode runs.
            column.Add(new Column("item_id", ItemId, Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
            column.Add(new Column("item_model", ItemModel, Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
            column.Add(new Column("name", encodeBase64(Name), Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
            column.Add(new Column("description", encodeBase64(Description), Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
            column.Add(new Column("type", ((long)Type).ToString(), Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
            column.Add(new Column("count", Count.ToString(), Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
            return self.serialize(column);
        }

        /// <summary>
        /// パース
        /// <param name="param"></param>
        /// </summary>
        public override void parse(Dictionary<string, object> param)
        {
            checkDelete(param);
            ItemId = param["item_id"].ToString();//以下カラム名
            ItemModel = param["item_model"].ToString();
            Name = param["name"].ToString();
            Description = param["description"].ToString();
            // long.Parse throws on empty or non-numeric text, so a bad type or count stops parse
            // with the earlier properties already set.
            Type = (gv.ItemType)long.Parse(param["type"].ToString());
            Count = long.Parse(param["count"].ToString());
        }

        /// <summary>
        /// 文字列でエンコードされているものはデコード処理を行う
        /// </summary>
        public override void decode()
        {
            // Reverses the two encodeBase64 calls in serialize; a second call would decode text
            // that is already decoded.
            Name = decodeBase64(Name);
            Description = decodeBase64(Description);
        }
    }
}
