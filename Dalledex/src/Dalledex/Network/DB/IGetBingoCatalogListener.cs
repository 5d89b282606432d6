using System.Collections.Generic;
using Dalledex.Model;

namespace Dalledex.Network.DB
{
	/// <summary>
	/// Called back by RequestHelper: Bingo catalog rows read from the local database.
	/// </summary>
	public interface IGetBingoCatalogListener
	{
		void onGetBingoCatalog(List<BingoCatalog> result);
	}
}
