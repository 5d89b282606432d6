using System.Collections.Generic;
using Dalledex.Model;

namespace Dalledex.Network.DB
{
	/// <summary>
	/// Called back by RequestHelper: Shop lineup rows read from the local database.
	/// </summary>
	public interface IGetShopLineupListListener
	{
		void onGetShopLineupList(List<ShopLineup> result);
	}
}
