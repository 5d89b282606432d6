/*
 * Parses each received row into a Monster model, collects one SqlBuilder.replace statement per
 * row, and runs them all through Database.Instance.execute.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityLibs;

namespace Dalledex.Network
{
	public class MonsterCommitter : ICommitter
	{
		public MonsterCommitter() { }

		public void commit( List<object> data ){
			List<string> queryList = new List<string>();
			foreach (Dictionary<string, object> dic in data) {
				Dalledex.Model.Monster model = new Dalledex.Model.Monster ();
				model.parse (dic);
				queryList.Add (SqlBuilder.replace (model.TableName, model.serialize ().ToArray ()));
			}
			// A single call after the loop, so an empty input passes an empty list.
			Database.Instance.execute (queryList);
		}
	}

}
