/*
 * Fetches a user identifier once from an Android Java helper, passing the current Unity activity,
 * and caches it in a static field for every later call.
 */
using UnityEngine;

public class CSCyUtils : MonoBehaviour {
	private static string uuid = null;
	private static void init() {
		using (AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
			var activity = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
			var userId = new AndroidJavaObject ("jp.co.miladex.app.android.lib.cybirdid.MiladexCommonUserId");
			uuid = userId.CallStatic<string>("get", activity);
		}
	}

	public static string getUUID() {
		if (uuid == null) init();
		return uuid;
	}
}
