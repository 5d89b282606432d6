using System.Collections.Generic;
using Dalledex.Model;

namespace Dalledex.Network.DB
{
	/// <summary>
	/// Called back by RequestHelper: Stage progress rows read from the local database.
	/// </summary>
	public interface IGetStageProgressListListener
	{
		void onGetStageProgressList(List<StageProgress> result);
	}
}
