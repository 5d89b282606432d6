/*
 * Maps one row of the message_box table to a typed object and back. setSchema declares eight TEXT
 * columns keyed by message_id. serialize turns each property into a string, encoding name and
 * message with encodeBase64 and writing the two flags with bool.ToString. parse reads the strings
 * back, and decode restores name and message, so reads go parse, then decode.
 */
using System;
using System.Collections.Generic;
using UnityLibs;

namespace Dalledex.Model
{
    //メッセージボックス管理クラス
    public class MessageBox : ModelBase
    {
        public override string TableName { get { return "message_box"; } }

        public string MessageId { get; set; }//以下カラム名
        public string SenderId { get; set; }
        public string Name { get; set; }
        public string IconModel { get; set; }
        public string Message { get; set; }
        /// <summary>
        /// IsOpen and IsNew are stored as "True" or "False", the text bool.ToString gives.
        /// </summary>
        public bool IsOpen { get; set; }
        public bool IsNew { get; set; }
        public string Date { get; set; }

        /// <summary>
        /// カラム設定
        /// </summary>
        protected override void setSchema(List<Schema> param)
        {
            //スキーマ
            List<Schema> schema = new List<Schema>();
            // The param argument is not used; the eight-column list is built fresh and passed to
            // base.setSchema.
            schema.Add(new Schema("TEXT", "message_id", Schema.Attribute.PRIMARY_KEY));
            schema.Add(new Schema("TEXT", "sender_id"));
            schema.Add(new Schema("TEXT", "name"));
            schema.Add(new Schema("TEXT", "icon_model"));
            schema.Add(new Schema("TEXT", "message"));
            schema.Add(new Schema("TEXT", "is_open"));
            schema.Add(new Schema("TEXT", "is_new"));
            schema.Add(new Schema("TEXT", "date"));
            //登録
            base.setSchema(schema);
        }

        /// <summary>
        /// シリアライズ
        /// </summary>
        public override List<Column> serialize()
        {
            MessageBox self = this;
            List<Column> column = new List<Column>();
            // Every string property here goes through ToString, so none may be null when serialize
            // runs, or a NullReferenceException is thrown.
            column.Add(new Column("message_id", MessageId.ToString(), Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
            column.Add(new Column("sender_id", SenderId.ToString(), Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
            column.Add(new Column("name", encodeBase64(Name.ToString()), Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
            column.Add(new Column("icon_model", IconModel.ToString(), Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
            column.Add(new Column("message", encodeBase64(Message.ToString()), Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
            // A true flag is written as "True", which bool.Parse in parse reads back.
            column.Add(new Column("is_open", IsOpen.ToString(), Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
            column.Add(new Column("is_new", IsNew.ToString(), Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
            column.Add(new Column("date", Date.ToString(), Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
            return self.serialize(column);
        }

        /// <summary>
        /// パース
        /// <param name="param"></param>
        /// </summary>
        public override void parse(Dictionary<string, object> param)
        {
            checkDelete(param);
            MessageId = param["message_id"].ToString();//以下カラム名
            SenderId = param["sender_id"].ToString();
            Name = param["name"].ToString();
            IconModel = param["icon_model"].ToString();
            Message = param["message"].ToString();
            // bool.Parse accepts "True" or "False" in any letter case; text such as "1" or an
            // empty string throws FormatException.
            IsOpen = bool.Parse(param["is_open"].ToString());
            IsNew = bool.Parse(param["is_new"].ToString());
            // Date is kept as stored, with no parsing.
            Date = param["date"].ToString();
        }

        /// <summary>
        /// 文字列でエンコードされているものはデコード処理を行う
        /// </summary>
        public override void decode()
        {
            // Applies decodeBase64 once more on each call, so run it once after each parse.
            Name = decodeBase64(Name);
            Message = decodeBase64(Message);
        }
    }
}
