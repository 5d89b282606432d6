/*
 * Applies the reply's "tables" through RequestHelper before calling onCreateCharacter, so the
 * callback runs after the update.
 */
using System.Collections.Generic;

namespace Dalledex.Network
{
	public class CreateCharacterResponse
	{
		public CreateCharacterResponse(CreateCharacterListener.IEventListener listener, Dictionary<string, object> response)
		{
			RequestHelper.updateTables(response["tables"] as Dictionary<string, object>);
			listener.onCreateCharacter(this);
		}
	}
}
