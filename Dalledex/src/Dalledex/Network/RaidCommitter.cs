/*
 * Stores each received row on the UniqueComponent<gv> instance as a new gv.RaidData in its Raid.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityLibs;

namespace Dalledex.Network
{
	public class RaidCommitter : ICommitter
	{
		public RaidCommitter() { }

		public void commit(List<object> data)
		{
			// Later rows overwrite earlier ones, so only the last row stays.
			foreach (Dictionary<string, object> dic in data) {
				UniqueComponent<gv>.Instance.Raid = new gv.RaidData(dic);
			}
		}
	}

}
