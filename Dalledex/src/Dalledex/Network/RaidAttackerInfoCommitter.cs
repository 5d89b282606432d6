/*
 * Converts each received row into a RaidAttackerInfo model and saves all of them as
 * SqlBuilder.replace statements in one Database.Instance.execute call.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityLibs;

namespace Dalledex.Network
{
	public class RaidAttackerInfoCommitter : ICommitter
	{
		public RaidAttackerInfoCommitter() { }

		public void commit( List<object> data ){
			List<string> queryList = new List<string>();
			foreach (Dictionary<string, object> dic in data) {
				Dalledex.Model.RaidAttackerInfo model = new Dalledex.Model.RaidAttackerInfo ();
				// parse reads the row, and serialize returns the values used by the replace
				// statement.
				model.parse (dic);
				queryList.Add (SqlBuilder.replace (model.TableName, model.serialize ().ToArray ()));
			}
			Database.Instance.execute (queryList);
		}
	}

}
