using System.Collections.Generic;
using Dalledex.Model;

namespace Dalledex.Network.DB
{
	/// <summary>
	/// Called back by RequestHelper: Monsters a gacha can draw, read from the local database.
	/// </summary>
	public interface IGetGachaMonsterListListener
	{
		void onGetGachaMonsterList(List<Monster> result);
	}
}
