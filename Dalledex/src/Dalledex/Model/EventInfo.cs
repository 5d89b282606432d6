/*
 * Maps an event's settings to the event_info table, keyed by id, with every column TEXT. serialize
 * stores Type as its number, LastTime through DateTime.ToString and AssetPriority as a decimal
 * string. It base64 encodes Description, CampaignInfo and BannerAssetName, and writes the URL, the
 * intro and the six general fields as plain text. parse reads each column back and leaves the
 * three encoded fields in base64 until decode converts them, so decode has to be called after
 * parse.
 */
using System;
using System.Collections.Generic;
using UnityLibs;

namespace Dalledex.Model
{
	public class EventInfo : ModelBase
	{
		public EventInfo ()
        {
        }

        /// <summary>
        /// テーブル名.
        /// </summary>
        /// <value>The name of the table.</value>
        public override string TableName
        {
            get { return "event_info"; }
        }
		
		#region カラム.

		/// <summary>
		/// ID
		/// </summary>
		public string Id { get; set; }
		/// <summary>
		/// タイプ.
		/// </summary>
		public gv.EventType Type { get; set; }
		/// <summary>
		/// 導入演出.
		/// </summary>
		public string IntroSEF { get; set;}
		/// <summary>
        /// 詳細URL
        /// </summary>
        public string DetailURL { get; set;}
		/// <summary>
        /// 説明文
        /// </summary>
        public string Description { get; set;}
		/// <summary>
        /// バナーアセット名
        /// </summary>
        public string BannerAssetName { get; set;}
		/// <summary>
		/// キャンペーン情報
		/// </summary>
		public string CampaignInfo { get; set;}
		/// <summary>
        /// 終了時間
        /// </summary>
        public DateTime LastTime { get; set;}
		/// <summary>
        /// 汎用1
        /// </summary>
        public string Object1 { get; set;}
		/// <summary>
        /// 汎用2
        /// </summary>
        public string Object2 { get; set;}
		/// <summary>
        /// 汎用3
        /// </summary>
        public string Object3 { get; set;}
		/// <summary>
        /// 汎用4
        /// </summary>
        public string Object4 { get; set;}
		/// <summary>
        /// 汎用5
        /// </summary>
        public string Object5 { get; set;}
		/// <summary>
        /// 汎用6
        /// </summary>
        public string Object6 { get; set;}
		/// <summary>
        /// アセット取得優先
        /// </summary>
        public long AssetPriority { get; set;}

		#endregion
		
		#region ModelBase実装.
		
		#region スキーマの実装.
		/// <summary>
		/// スキーマの実装.
		/// </summary>
		/// <param name="param">Param.</param>
		protected override void setSchema (List<Schema> param)
		{
			// There are fifteen TEXT columns, one for each property, and LastTime is among them,
			// stored as text.
			List<Schema> schemas = new List<Schema> ();
			schemas.Add (new Schema ("TEXT", "id", new Schema.Attribute[] {
				Schema.Attribute.PRIMARY_KEY
			}));
			schemas.Add (new Schema ("TEXT", "type"));
			schemas.Add (new Schema ("TEXT", "intro_sef"));
			schemas.Add (new Schema ("TEXT", "detail_url"));
			schemas.Add (new Schema ("TEXT", "description"));
			schemas.Add (new Schema ("TEXT", "campaign_info"));
			schemas.Add (new Schema ("TEXT", "last_time"));
			schemas.Add (new Schema ("TEXT", "banner_asset_name"));
			schemas.Add (new Schema ("TEXT", "object1"));
			schemas.Add (new Schema ("TEXT", "object2"));
			schemas.Add (new Schema ("TEXT", "object3"));
			schemas.Add (new Schema ("TEXT", "object4"));
			schemas.Add (new Schema ("TEXT", "object5"));
			schemas.Add (new Schema ("TEXT", "object6"));
			schemas.Add (new Schema ("TEXT", "asset_priority"));
			
			base.setSchema (schemas);
		}
		
		#endregion
		
		#region DBへの変換.
		
		/// <summary>
		/// DBへの変換.
		/// </summary>
		/// <returns>The serialize.</returns>
		public override List<Column> serialize ()
		{
			List<Column> col = new List<Column> ();
			col.Add (new Column ("id", Id));
			col.Add (new Column ("type", ((long)Type).ToString ()));
			// Calling ToString on these string properties throws NullReferenceException when one
			// is null, so IntroSEF, DetailURL and all six Object fields need a value before
			// saving.
			col.Add (new Column ("intro_sef", IntroSEF.ToString ()));
			col.Add (new Column ("detail_url", DetailURL.ToString ()));
			// These three are the only encoded fields, and decode reverses exactly these three.
			col.Add (new Column ("description", encodeBase64(Description)));
			col.Add (new Column ("campaign_info", encodeBase64(CampaignInfo)));
			col.Add (new Column ("banner_asset_name", encodeBase64(BannerAssetName)));
			// LastTime is written in the current culture's format and parsed back with
			// DateTime.Parse, so the culture must be the same on both sides.
			col.Add (new Column ("last_time", LastTime.ToString ()));
			col.Add (new Column ("object1", Object1.ToString ()));
			col.Add (new Column ("object2", Object2.ToString ()));
			col.Add (new Column ("object3", Object3.ToString ()));
			col.Add (new Column ("object4", Object4.ToString ()));
			col.Add (new Column ("object5", Object5.ToString ()));
			col.Add (new Column ("object6", Object6.ToString ()));
			col.Add (new Column ("asset_priority", AssetPriority.ToString ()));
			
			return base.serialize (col);
		}
		
		#endregion
		
		#region DBのデータの変換.
		
		/// <summary>
		/// DBのデータの変換.
		/// </summary>
		/// <param name="param">Record.</param>
		public override void parse (Dictionary<string, object> param)
		{
			// checkDelete runs on the raw row first. The type and asset_priority parses throw
			// FormatException on non-numeric text, and last_time must be a date that
			// DateTime.Parse accepts.
			base.checkDelete (param);
			Id = param ["id"].ToString ();
			Type = (gv.EventType)long.Parse (param ["type"].ToString ());
			IntroSEF = param ["intro_sef"].ToString ();
			DetailURL = param ["detail_url"].ToString ();
			// Description, BannerAssetName and CampaignInfo keep their base64 form at this point.
			Description = param ["description"].ToString ();
			BannerAssetName = param ["banner_asset_name"].ToString ();
			CampaignInfo = param ["campaign_info"].ToString ();
			LastTime = DateTime.Parse (param ["last_time"].ToString ());
			Object1 = param ["object1"].ToString ();
			Object2 = param ["object2"].ToString ();
			Object3 = param ["object3"].ToString ();
			Object4 = param ["object4"].ToString ();
			Object5 = param ["object5"].ToString ();
			Object6 = param ["object6"].ToString ();
			AssetPriority = long.Parse (param ["asset_priority"].ToString ());
		}
		
		#endregion
		
		#region 復号化.
		
		public override void decode ()
		{
			// Each decode call expects the field to hold the base64 text written by serialize.
			this.Description = decodeBase64 (Description);
			this.BannerAssetName = decodeBase64 (BannerAssetName);
			this.CampaignInfo = decodeBase64 (CampaignInfo);
		}
		
		#endregion
		
		#endregion
	}
}
