using System.Collections.Generic;
using UnityLibs;
using Dalledex.Model;

namespace Dalledex.Network
{
	/// <summary>
	/// Rebuilds the TurnInterruption table. A truncate is queued ahead of the per-row replace
	/// statements, so rows absent from data are dropped. An empty list still clears the table.
	/// </summary>
	public class TurnInterruptionCommitter : ICommitter
	{
		//#(line:11)	public void commit( List<object> data)
		public void commit(List<object> data)
		{
			//#(line:13)	List<string> sqls = new List<string>();
			List<string> sqls = new List<string>();

			//#(line:14)	sqls.Add( SqlBuilder.truncate( new TurnInterruption().TableName));
			sqls.Add(SqlBuilder.truncate(new TurnInterruption().TableName));

			//#(line:15)	foreach( Dictionary<string,object> dict in data)
			{
				List<object> enum0 = data;
				int cnt0 = enum0.Count;
				for (int idx0 = 0 ; idx0 < cnt0 ; idx0++)
				{
					// A non-dictionary element throws here, so neither the truncate nor any
					// replace is executed.
					Dictionary<string,object> dict = (Dictionary<string,object>)enum0[idx0];
					{
						//#(line:17)	var info = new TurnInterruption();
						TurnInterruption info = new TurnInterruption();
						//#(line:18)	info.parse( dict);
						info.parse(dict);
						//#(line:20)	sqls.Add( SqlBuilder.replace( info.TableName, info.serialize().ToArray()));
						sqls.Add(SqlBuilder.replace(info.TableName, info.serialize().ToArray()));
					}
				}
			}

			//#(line:23)	Database.Instance.execute( sqls);
			Database.Instance.execute(sqls);
		}
	}
}
