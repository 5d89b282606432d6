using System.Collections.Generic;
using Dalledex.Model;

namespace Dalledex.Network.DB
{
	/// <summary>
	/// Called back by RequestHelper: Monsters read from the local database.
	/// </summary>
	public interface IGetMonsterListListener
	{
		void onGetMonsterList(List<Monster> result);
	}
}
