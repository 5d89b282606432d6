using System.Collections.Generic;
using Dalledex.Model;

namespace Dalledex.Network.DB
{
	/// <summary>
	/// Called back by RequestHelper: The slots of one party read from the local database.
	/// </summary>
	public interface IGetPartyListener
	{
		void onGetParty(List<Party> result);
	}
}
