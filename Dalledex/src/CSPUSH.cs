/*
 * Android bridge to a Java utility class: on start, or on regained focus if not yet set up, it
 * initializes the class with the current activity and sends registration info; each regained focus
 * then checks isPush and logs either the parsed parameters or a notice, and a button calls
 * launchPerfActivity.
 */
using UnityEngine;

public class CSPUSH : MonoBehaviour
{
	private AndroidJavaObject activity;
	private AndroidJavaClass gcmClass;

	// Use this for initialization
	void Start ()
	{
		if (Application.platform == RuntimePlatform.Android) {
			if (activity == null || gcmClass == null) initGcmClass();
		}
	}

	void OnGUI() {
		GUIStyle buttonStyle = new GUIStyle(GUI.skin.button);
		buttonStyle.fontSize = 30;
		buttonStyle.normal.textColor = Color.red;
		buttonStyle.hover.textColor = Color.red;
		
		Rect rect = new Rect((Screen.width / 2) + 10, 240, (Screen.width/2)-20, 100);
		bool pressed = GUI.Button(rect, "PUSH(C#)", buttonStyle);

		if (pressed && Application.platform == RuntimePlatform.Android) {
			gcmClass.CallStatic("launchPerfActivity", activity);
		}
	}

	void OnApplicationFocus(bool focus) {
		if (focus && Application.platform == RuntimePlatform.Android) {
			// Initializes here too while the fields are still null, so the isPush call below never
			// runs on an unset class.
			if (activity == null || gcmClass == null) initGcmClass();
			int isPush = gcmClass.CallStatic<int>("isPush", activity);
			// Only a return of 1 counts as a push launch; any other value is logged as not a push.
			if (isPush == 1) {
				string param = gcmClass.CallStatic<string>("parseParametersString", activity);
				GameHelper.Log(param);
			} else {
				GameHelper.Log("is not push");
			}
		}
	}

	private void initGcmClass() {
		using (AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
			activity = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
			gcmClass = new AndroidJavaClass ("jp.co.miladex.android.lib.gcm.GCMUtilities");
			gcmClass.CallStatic ("initGCM", activity);
			gcmClass.CallStatic ("sendRegistrationInfo", activity);
		}
	}
}
