/*
 * Stores one key and value pair as a row of the config table, with key as the primary key.
 * createConfig logs both values and fills a new instance. serialize writes the pair as plain text,
 * and parse reads it back by casting the stored objects to string, so there is no base64 step and
 * decode does nothing.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityLibs;
namespace Dalledex.Model
{
	public class Config : ModelBase
	{
		public Config ()
        {
        }

        /// <summary>
        /// テーブル名.
        /// </summary>
        /// <value>The name of the table.</value>
        public override string TableName
        {
            get { return "config"; }
        }
		
		#region カラム.
		public string Key {get; set;}
		public string Value {get; set;}
		
		#endregion
		
		/// <summary>
		/// 生成.
		/// </summary>
		/// <returns>The config.</returns>
		/// <param name="key">Key.</param>
		/// <param name="value">Value.</param>
		public static Config createConfig(string key ,string value)
		{
			Config str = new Config();
			Logger.info("=========Config -> key==========="+key);
			Logger.info("==========Config -> Value=========="+value);
			str.Key = key;
			str.Value = value;
			return str;
		}
		
		#region ModelBase実装.
		
		#region スキーマの実装.
		/// <summary>
		/// スキーマの実装.
		/// </summary>
		/// <param name="param">Param.</param>
		protected override void setSchema (List<Schema> param)
		{
			List<Schema> schemas = new List<Schema> ();
			schemas.Add (new Schema ("TEXT", "key", new Schema.Attribute[] {
				Schema.Attribute.PRIMARY_KEY
			}));
			
			schemas.Add (new Schema ("TEXT", "value"));
			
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
			// Key and Value go in unchanged. Nothing in this model is base64 encoded, which is why
			// decode has no work.
			col.Add (new Column ("key", Key));
			col.Add (new Column ("value", Value));
			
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
			// The direct cast throws InvalidCastException if the row holds a non-string object,
			// while a null entry stays null.
			Key = (string)param["key"];
			Value = (string)param["value"];
		}
		
		#endregion
		
		#region 復号化.
		
		public override void decode ()
		{
		}
		
		#endregion
		
		#endregion
	}
}
