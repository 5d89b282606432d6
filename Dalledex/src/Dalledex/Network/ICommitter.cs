using System.Collections.Generic;

namespace Dalledex.Network
{
	/// <summary>
	/// Writes the rows of one "tables" entry of a server reply (CommitterFactory picks it by table name).
	/// </summary>
	public interface ICommitter
	{
		void commit(List<object> data);
	}
}
