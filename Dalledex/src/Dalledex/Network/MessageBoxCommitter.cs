/*
 * Merges received message rows with stored MessageBox records whose delete_flag equals 0, then
 * saves them. A row with a matching message_id keeps its stored is_open value, and a row with no
 * match is marked new and unopened. Every row is then written with a SqlBuilder.replace statement.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityLibs;
using Dalledex.Model;

namespace Dalledex.Network
{
	public class MessageBoxCommitter : ICommitter
	{
		public MessageBoxCommitter() { }

		public void commit( List<object> data ){
			Database.Instance.getList<MessageBox>(
				(List<MessageBox> result) =>
				{
					// Everything here runs only when getList invokes this callback with the stored
					// records.
					List<string> queryList = new List<string>();
					foreach (Dictionary<string, object> dic in data) {
						bool isFind = false;
						foreach (MessageBox messageBox in result) {
							// Both ids go through ToString, so the match is a string comparison.
							if (dic ["message_id"].ToString () == messageBox.MessageId.ToString ()) {
								// This writes into the caller's dictionary, so the input rows are
								// changed in place.
								dic ["is_open"] = messageBox.IsOpen.ToString ();
								isFind = true;
								break;
							}
						}
						if (false == isFind) {
							dic ["is_new"] = "True";
							dic ["is_open"] = "False";
						}
						MessageBox model = new Dalledex.Model.MessageBox ();
						model.parse (dic);
						queryList.Add (SqlBuilder.replace (model.TableName, model.serialize ().ToArray ()));
					}
					Database.Instance.execute (queryList);
				},
				new Column("delete_flag", 0, Column.ConditionType.EQUAL)
				);
		}
	}

}
