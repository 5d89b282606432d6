/*
 * Turns each received dictionary into a BingoCatalog row, builds one replace statement per row and
 * runs them all together in a single Database execute call.
 */
using System.Collections.Generic;
using UnityLibs;
using Dalledex.Model;

namespace Dalledex.Network
{
	public class BingoCatalogCommitter: ICommitter
	{
		public void commit(List<object> data)
		{
			var sqls	= new List<string>();
			foreach (var d in data)
			{
				var item = new Dalledex.Model.BingoCatalog();
				item.parse( d as Dictionary<string, object> );

				sqls.Add(SqlBuilder.replace(item.TableName, item.serialize().ToArray()));
			}

			Database.Instance.execute( sqls );	
		}
	}
}
