using System.Collections.Generic;
using Dalledex.Model;

namespace Dalledex.Network.DB
{
	/// <summary>
	/// Called back by RequestHelper: Experience needed per level, read from the local database.
	/// </summary>
	public interface IGetMonsterExperienceListener
	{
		void onGetMonsterExperience(MonsterExperience result);
		void onGetMonsterExperienceList(List<MonsterExperience> result);
	}
}
