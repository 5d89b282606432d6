using System.Collections.Generic;
using Dalledex.Model;

namespace Dalledex.Network.DB
{
	/// <summary>
	/// Called back by RequestHelper: The saved state of an interrupted turn, or the code of the failure to find one.
	/// </summary>
	public interface ILoadTurnInterruptionListener
	{
		void onLoadTurnInterruption(Dictionary<string, object> data);
		void onLoadTurnInterruptionFailed(int errorCode);
	}
}
