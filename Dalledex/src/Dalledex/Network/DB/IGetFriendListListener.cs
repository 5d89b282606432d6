using System.Collections.Generic;
using Dalledex.Model;

namespace Dalledex.Network.DB
{
	/// <summary>
	/// Called back by RequestHelper: Friends read from the local database.
	/// </summary>
	public interface IGetFriendListListener
	{
		void onGetFriendList(List<Friend> result);
	}
}
