/*
 * Parses each received row into a StageProgress model and queues a SqlBuilder.replace statement
 * built from its table name and serialized values.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityLibs;

namespace Dalledex.Network
{
	public class StageProgressCommitter : ICommitter
	{
		public StageProgressCommitter() { }

		public void commit( List<object> data ){
			List<string> queryList = new List<string>();
			foreach (Dictionary<string, object> dic in data) {
				Dalledex.Model.StageProgress model = new Dalledex.Model.StageProgress ();
				model.parse (dic);
				queryList.Add (SqlBuilder.replace (model.TableName, model.serialize ().ToArray ()));
			}
			// The whole queue goes to Database.Instance.execute at once, after the loop.
			Database.Instance.execute (queryList);
		}
	}

}
