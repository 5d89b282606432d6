/*
 * Maps one row of the gift table to a typed object and back. setSchema declares twelve TEXT
 * columns with id as primary key. serialize converts each property to a Column string, encoding
 * name and message with encodeBase64 and writing GiftKind as its long value. parse reads the same
 * keys from a dictionary, and decode restores name and message afterwards, so reads go parse, then
 * decode.
 */
using System;
using System.Collections.Generic;
using UnityLibs;

namespace Dalledex.Model
{
    //ギフト管理クラス
    public class Gift : ModelBase
    {
        /// <summary>
        /// テーブル名
        /// </summary>
        public override string TableName { get { return "gift"; } }

        /// <summary>
        /// Primary key; like UserId it is passed to Column without ToString, unlike the later
        /// strings in serialize.
        /// </summary>
        public string Id { get; set; }//以下カラム名
        public string UserId { get; set; }
        /// <summary>
        /// Stored as its long value, so a member of value 2 becomes "2", and parse casts 2L back.
        /// </summary>
        public gv.GiftType GiftKind { get; set; }
        public string GiftId { get; set; }
        public string GiftModelId { get; set; }
        public string Name { get; set; }
        public long Count { get; set; }
        public long GiftMonsterLevel { get; set; }
        /// <summary>
        /// Declared here before Message, but setSchema, serialize and parse all handle it after
        /// message.
        /// </summary>
        public long IndefinitePeriod { get; set; }
        public string Message { get; set; }
        /// <summary>
        /// Deadline and StartDate are stored as the strings they hold, with no parsing or format
        /// check in this class.
        /// </summary>
        public string Deadline { get; set; }
        public string StartDate { get; set; }

        /// <summary>
        /// カラム設定
        /// </summary>
        protected override void setSchema(List<Schema> param)
        {
            //スキーマ
            List<Schema> schema = new List<Schema>();
            // All twelve columns, Count and the level included, are TEXT. The param argument is
            // ignored, and a new list goes to base.setSchema.
            schema.Add(new Schema("TEXT", "id", Schema.Attribute.PRIMARY_KEY));
            schema.Add(new Schema("TEXT", "user_id"));
            schema.Add(new Schema("TEXT", "gift_kind"));
            schema.Add(new Schema("TEXT", "gift_id"));
            schema.Add(new Schema("TEXT", "gift_model_id"));
            schema.Add(new Schema("TEXT", "name"));
            schema.Add(new Schema("TEXT", "count"));
            schema.Add(new Schema("TEXT", "gift_monster_level"));
            schema.Add(new Schema("TEXT", "message"));
            schema.Add(new Schema("TEXT", "indefinite_period"));
            schema.Add(new Schema("TEXT", "deadline"));
            schema.Add(new Schema("TEXT", "start_date"));
            //登録
            base.setSchema(schema);
        }

        /// <summary>
        /// シリアライズ
        /// </summary>
        public override List<Column> serialize()
        {
            Gift self = this;
            List<Column> column = new List<Column>();
            column.Add(new Column("id", Id, Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
            column.Add(new Column("user_id", UserId, Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
            column.Add(new Column("gift_kind", ((long)GiftKind).ToString(), Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
            // From here on every string goes through ToString, so each must be non-null or
            // serialize throws NullReferenceException.
            column.Add(new Column("gift_id", GiftId.ToString(), Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
            column.Add(new Column("gift_model_id", GiftModelId.ToString(), Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
            column.Add(new Column("name", encodeBase64(Name.ToString()), Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
            column.Add(new Column("count", Count.ToString(), Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
            column.Add(new Column("gift_monster_level", GiftMonsterLevel.ToString(), Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
            column.Add(new Column("message", encodeBase64(Message.ToString()), Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
            column.Add(new Column("indefinite_period", IndefinitePeriod.ToString(), Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
            column.Add(new Column("deadline", Deadline.ToString(), Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
            column.Add(new Column("start_date", StartDate.ToString(), Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
            // Returns whatever the serialize(List<Column>) overload makes of the twelve columns.
            return self.serialize(column);
        }

        /// <summary>
        /// パース
        /// <param name="param"></param>
        /// </summary>
        public override void parse(Dictionary<string, object> param)
        {
            // Runs before any property is set. Each key read below must exist, or the indexer
            // throws KeyNotFoundException and leaves the earlier properties already changed.
            checkDelete(param);
            Id = param["id"].ToString();//以下カラム名
            UserId = param["user_id"].ToString();
            GiftKind = (gv.GiftType)long.Parse(param["gift_kind"].ToString());
            GiftId = param["gift_id"].ToString();
            GiftModelId = param["gift_model_id"].ToString();
            Name = param["name"].ToString();
            // long.Parse throws FormatException on non-numeric text and OverflowException outside
            // the long range.
            Count = long.Parse(param["count"].ToString());
            GiftMonsterLevel = long.Parse(param["gift_monster_level"].ToString());
            // Name and Message stay in their stored, encoded form until decode runs.
            Message = param["message"].ToString();
            IndefinitePeriod = long.Parse(param["indefinite_period"].ToString());
            Deadline = param["deadline"].ToString();
            StartDate = param["start_date"].ToString();
        }

        /// <summary>
        /// 文字列でエンコードされているものはデコード処理を行う
        /// </summary>
        public override void decode()
        {
            // Each call decodes again, so call it once after each parse.
            Name = decodeBase64(Name);
            Message = decodeBase64(Message);
        }
    }
}
