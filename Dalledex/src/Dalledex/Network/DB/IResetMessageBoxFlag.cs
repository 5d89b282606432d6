using System.Collections.Generic;
using Dalledex.Model;

namespace Dalledex.Network.DB
{
	/// <summary>
	/// Called back by RequestHelper: Message box entries after they were marked opened.
	/// </summary>
	public interface IResetMessageBoxFlag
	{
		void onResetMessageBoxFlag(List<MessageBox> result);
	}
}
