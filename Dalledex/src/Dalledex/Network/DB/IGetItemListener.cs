using System.Collections.Generic;
using Dalledex.Model;

namespace Dalledex.Network.DB
{
	/// <summary>
	/// Called back by RequestHelper: One item read from the local database (null when not found).
	/// </summary>
	public interface IGetItemListener
	{
		void onGetItem(Item result);
	}
}
