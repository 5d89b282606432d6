/*
 * Stores each received row on the UniqueComponent<gv> instance as a new gv.StatusData in its
 * Status.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityLibs;

namespace Dalledex.Network
{
	public class StatusCommitter : ICommitter
	{
		public StatusCommitter() { }

		public void commit(List<object> data)
		{
			// Each row overwrites Status, so only the last row stays.
			foreach (Dictionary<string, object> dic in data) {
				UniqueComponent<gv>.Instance.Status = new gv.StatusData(dic);
			}
		}
	}

}
