/*
 * Converts received rows into GachaMonster models and saves them as SqlBuilder.replace statements,
 * one per row, through a single Database.Instance.execute call.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityLibs;

namespace Dalledex.Network
{
	public class GachaMonsterCommitter : ICommitter
	{
		public GachaMonsterCommitter() { }

		public void commit( List<object> data ){
			List<string> queryList = new List<string>();
			foreach (Dictionary<string, object> dic in data) {
				Dalledex.Model.GachaMonster model = new Dalledex.Model.GachaMonster ();
				// parse fills the model from the row, and serialize then supplies the values for
				// its table.
				model.parse (dic);
				queryList.Add (SqlBuilder.replace (model.TableName, model.serialize ().ToArray ()));
			}
			// Runs once after the loop, so every row's statement goes in one call.
			Database.Instance.execute (queryList);
		}
	}

}
