/*
 * Stores a dictionary of interrupted-turn state as one JSON string in a single data column.
 * serialize writes Data with MiniJSON into that column and logs the text, and parse turns that
 * column back into Data and logs each key and value.
 */
using System.Collections.Generic;

namespace Dalledex.Model
{
	/// <summary>
	/// 中断ターン状態。
	/// </summary>
	public class TurnInterruption : ModelBase
	{
		public TurnInterruption ()
		{
		
		}
		#region impliment

		public override string TableName {
			get {
				return "turn_interruption";
			}
		}
		public Dictionary<string,object> Data {
			get;
			set;
		}
		protected override void setSchema (List<UnityLibs.Schema> param)
		{
			List<UnityLibs.Schema> schemas = new List<UnityLibs.Schema> ();
			schemas.Add (new UnityLibs.Schema ("TEXT", "data"));
			base.setSchema (schemas);
		}

		public override List<UnityLibs.Column> serialize ()
		{
			string data = MiniJSON.Json.Serialize(Data);
			Logger.info("TurnInterruption.serialize:" + data);
			TurnInterruption _value = this;
			List<UnityLibs.Column> columns = new List<UnityLibs.Column> ();
			columns.Add (new UnityLibs.Column ("data", data));
			return base.serialize (columns);
		}

		public override void parse (Dictionary<string, object> param)
		{
			checkDelete (param);
			// The result is cast with as, so JSON text that isn't an object gives null here.
			Dictionary<string,object> data = MiniJSON.Json.Deserialize(param["data"].ToString())
			                                                as Dictionary<string,object>;
			Data = data;

			Logger.info("<color=green>TurnInterruption.parse</color>");
			foreach(KeyValuePair<string,object> kvp in Data){
				if (kvp.Value != null) {
					Logger.info(kvp.Key + ":" + kvp.Value.ToString());
				} else {
					Logger.info(kvp.Key + ":null");
				}
			}
		}
		/// <summary>
		/// No field is Base64-encoded, so there is nothing to decode.
		/// </summary>
		public override void decode ()
		{

		}
		#endregion impliment
	}
}
