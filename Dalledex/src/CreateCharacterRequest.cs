/*
 * Builds the character creation request from the session id and the chosen name, and sends it
 * through DefaultHttpRequest.send rather than CipherHttpRequest.send.
 */
using Dalledex.Network;

public class CreateCharacterRequest : ContainerHttpRequest
{
	public CreateCharacterRequest(string name) : base(GameConfig.Game_Server_Url + "/create_character")
	{
		base.Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
		this.Data["name"] = name;
	}

	public static void send(DefaultHttpRequest.IEventListener target, string name)
	{
		DefaultHttpRequest.send(new CreateCharacterRequest(name), target);
	}
}
