using System.Collections.Generic;
using Dalledex.Model;

namespace Dalledex.Network.DB
{
	/// <summary>
	/// Called back by RequestHelper: Party rank rows read from the local database.
	/// </summary>
	public interface IGetPartyRankListener
	{
		void onGetPartyRank(List<PartyRank> result);
	}
}
