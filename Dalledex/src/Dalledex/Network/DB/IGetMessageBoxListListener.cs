using System.Collections.Generic;
using Dalledex.Model;

namespace Dalledex.Network.DB
{
	/// <summary>
	/// Called back by RequestHelper: Message box entries read from the local database.
	/// </summary>
	public interface IGetMessageBoxListListener
	{
		void onGetMessageBoxList(List<MessageBox> result);
	}
}
