/*
 * Debug button that, on Android, fetches the cached user identifier, encodes it with the Java
 * codec, decodes the result again and logs both strings so the round trip can be compared.
 */
using UnityEngine;

public class CSUUID : MonoBehaviour
{
	void OnGUI ()
	{
		GUIStyle buttonStyle = new GUIStyle (GUI.skin.button);
		buttonStyle.fontSize = 30;
		buttonStyle.normal.textColor = Color.red;
		buttonStyle.hover.textColor = Color.red;
		
		Rect rect = new Rect ((Screen.width / 2) + 10, 10, (Screen.width / 2) - 20, 100);
		bool pressed = GUI.Button (rect, "UUID(C#)", buttonStyle);
		
		if (pressed && Application.platform == RuntimePlatform.Android) {
			string uuid = CSCyUtils.getUUID ();
			string encoded = CSPOPgateCodec.encode (uuid);
			GameHelper.Log (encoded);
			string decoded = CSPOPgateCodec.decode (encoded);
			GameHelper.Log (decoded);
		}
	}
}
