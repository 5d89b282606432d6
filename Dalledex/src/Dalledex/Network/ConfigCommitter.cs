/*
 * Stores each received row on the UniqueComponent<gv> instance as a new gv.ConfigData in its
 * Config.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityLibs;

namespace Dalledex.Network
{
	public class ConfigCommitter : ICommitter
	{
		public ConfigCommitter() { }

		public void commit(List<object> data)
		{
			// Each row overwrites Config, so only the last row stays, and an empty list leaves
			// Config unchanged.
			foreach (Dictionary<string, object> dic in data) {
				UniqueComponent<gv>.Instance.Config = new gv.ConfigData(dic);
			}
		}
	}

}
