/*
 * Static wrapper that creates an Android Java codec object on first use and routes string encoding
 * and decoding to that object's static encode and decode methods.
 */
using UnityEngine;

public class CSPOPgateCodec : MonoBehaviour {
	private static AndroidJavaObject codecObject;

	private static void init() {
		if (Application.platform == RuntimePlatform.Android) {
			codecObject = new AndroidJavaObject ("jp.co.miladex.app.android.lib.commons.security.popgate.Codec");
		}
	}
	public static string encode(string str) {
		if (codecObject == null) init();

		string result = codecObject.CallStatic<string>("encode", str);
		return result;
	}

	public static string decode(string str) {
		if (codecObject == null) init();

		string result = codecObject.CallStatic<string>("decode", str);
		return result;
	}
}
