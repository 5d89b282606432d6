using System.Collections.Generic;
using Dalledex.Model;

namespace Dalledex.Network.DB
{
	/// <summary>
	/// Called back by RequestHelper: Raid bosses and their attackers read from the local database.
	/// </summary>
	public interface IGetRaidInfoListener
	{
		void onGetRaidInfo(RaidInfo result);
		void onGetRaidInfoList(List<RaidInfo> result);
		void onGetRaidAttackerInfo(RaidAttackerInfo result);
		void onGetRaidAttackerInfoList(List<RaidAttackerInfo> result);
	}
}
