using System.Collections.Generic;
using Dalledex.Model;

namespace Dalledex.Network.DB
{
	/// <summary>
	/// Called back by RequestHelper: Gacha information read from the local database.
	/// </summary>
	public interface IGetGachaListListener
	{
		void onGetGachaList(List<GachaInfo> result);
	}
}
