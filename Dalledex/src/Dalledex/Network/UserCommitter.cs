/*
 * Stores each received row on the UniqueComponent<gv> instance as a new gv.User in My.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityLibs;

namespace Dalledex.Network
{
	public class UserCommitter : ICommitter
	{
		public UserCommitter() { }

		public void commit(List<object> data)
		{
			// Each row overwrites My, so only the last row stays.
			foreach (Dictionary<string, object> dic in data) {
				UniqueComponent<gv>.Instance.My = new gv.User(dic);
			}
		}
	}

}
