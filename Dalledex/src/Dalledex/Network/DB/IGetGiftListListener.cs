using System.Collections.Generic;
using Dalledex.Model;

namespace Dalledex.Network.DB
{
	/// <summary>
	/// Called back by RequestHelper: Gifts read from the local database.
	/// </summary>
	public interface IGetGiftListListener
	{
		void onGetGiftList(List<Gift> result);
	}
}
