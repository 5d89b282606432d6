/*
 * Builds a MyRanking model from each received row and turns its table name and serialized values
 * into one SqlBuilder.replace statement.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityLibs;

namespace Dalledex.Network
{
	public class MyRankingCommitter : ICommitter
	{
		public MyRankingCommitter() { }

		public void commit( List<object> data ){
			List<string> queryList = new List<string>();
			foreach (Dictionary<string, object> dic in data) {
				Dalledex.Model.MyRanking model = new Dalledex.Model.MyRanking ();
				model.parse (dic);
				queryList.Add (SqlBuilder.replace (model.TableName, model.serialize ().ToArray ()));
			}
			// All collected statements go to Database.Instance.execute in one call.
			Database.Instance.execute (queryList);
		}
	}

}
