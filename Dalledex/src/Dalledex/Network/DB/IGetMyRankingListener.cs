using System.Collections.Generic;
using Dalledex.Model;

namespace Dalledex.Network.DB
{
	/// <summary>
	/// Called back by RequestHelper: The player's own ranking rows read from the local database.
	/// </summary>
	public interface IGetMyRankingListener
	{
		void onGetMyRanking(MyRanking result);
		void onGetMyRankingList(List<MyRanking> result);
	}
}
