using System.Collections.Generic;
using Dalledex.Model;

namespace Dalledex.Network.DB
{
	/// <summary>
	/// Called back by RequestHelper: Battle ranking rows read from the local database.
	/// </summary>
	public interface IGetBattleRankingListener
	{
		void onGetBattleRankingList(List<RankingInfo> result);
	}
}
