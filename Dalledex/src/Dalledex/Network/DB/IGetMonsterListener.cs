using System.Collections.Generic;
using Dalledex.Model;

namespace Dalledex.Network.DB
{
	/// <summary>
	/// Called back by RequestHelper: One monster read from the local database (null when not found).
	/// </summary>
	public interface IGetMonsterListener
	{
		void onGetMonster(Monster result);
	}
}
