/*
 * Converts received rows into UpdateTime models and collects one SqlBuilder.replace statement per
 * row for the model's table.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityLibs;

namespace Dalledex.Network
{
	public class UpdateTimeCommitter : ICommitter
	{
		public UpdateTimeCommitter() { }

		public void commit( List<object> data ){
			List<string> queryList = new List<string>();
			foreach (Dictionary<string, object> dic in data) {
				Dalledex.Model.UpdateTime model = new Dalledex.Model.UpdateTime ();
				model.parse (dic);
				queryList.Add (SqlBuilder.replace (model.TableName, model.serialize ().ToArray ()));
			}
			// All statements are executed together in a single call after the loop.
			Database.Instance.execute (queryList);
		}
	}

}
