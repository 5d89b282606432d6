using System.Collections.Generic;
using Dalledex.Model;

namespace Dalledex.Network.DB
{
	/// <summary>
	/// Called back by RequestHelper: Event information read from the local database (one event, or null when none matches).
	/// </summary>
	public interface IGetEventInfoListener
	{
		void onGetEventInfo(EventInfo result);
		void onGetEventInfoList(List<EventInfo> result);
	}
}
