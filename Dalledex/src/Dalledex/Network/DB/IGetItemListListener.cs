using System.Collections.Generic;
using Dalledex.Model;

namespace Dalledex.Network.DB
{
	/// <summary>
	/// Called back by RequestHelper: Items read from the local database.
	/// </summary>
	public interface IGetItemListListener
	{
		void onGetItemList(List<Item> result);
	}
}
