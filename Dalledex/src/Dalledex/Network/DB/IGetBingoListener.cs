using System.Collections.Generic;
using Dalledex.Model;

namespace Dalledex.Network.DB
{
	/// <summary>
	/// Called back by RequestHelper: Bingo cards read from the local database (one card, or null when none matches).
	/// </summary>
	public interface IGetBingoListener
	{
		void onGetBingo(Bingo result);
		void onGetBingoList(List<Bingo> result);
	}
}
