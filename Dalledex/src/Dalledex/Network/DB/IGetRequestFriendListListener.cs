using System.Collections.Generic;
using Dalledex.Model;

namespace Dalledex.Network.DB
{
	/// <summary>
	/// Called back by RequestHelper: Friend requests read from the local database.
	/// </summary>
	public interface IGetRequestFriendListListener
	{
		void onGetRequestFriendList(List<RequestFriend> result);
	}
}
