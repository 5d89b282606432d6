/*
 * On-screen button that, on Android, asks a Java launcher object built with the current activity
 * to show its launcher, and forwards app focus and pause events to that object as onResume and
 * onPause.
 */
using UnityEngine;

public class CSLauncher : MonoBehaviour
{
	private AndroidJavaObject launcherObject;

	// Use this for initialization
	void Start ()
	{
		if (Application.platform == RuntimePlatform.Android) {
			using (AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
				var activity = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
				// The object is created only on Android; every other handler checks the platform
				// and for null, so on other platforms the button draws but does nothing.
				launcherObject = new AndroidJavaObject ("jp.co.miladex.app.android.lib.applauncher.CyLauncher", activity);
			}
		}
	}

	void OnGUI ()
	{
		GUIStyle buttonStyle = new GUIStyle (GUI.skin.button);
		buttonStyle.fontSize = 30;
		buttonStyle.normal.textColor = Color.red;
		buttonStyle.hover.textColor = Color.red;

		// Right half of the screen, 120 px down; e.g. width 1080 gives x 550 and width 520.
		Rect rect = new Rect (Screen.width / 2 + 10, 120, Screen.width / 2 - 20, 100);
		bool pressed = GUI.Button (rect, "Launcher(C#)", buttonStyle);
		
		if (pressed && Application.platform == RuntimePlatform.Android
			&& launcherObject != null) {
			launcherObject.Call("showLauncher");
		}
	}
	
	void OnApplicationFocus (bool focus) {
		if (focus && Application.platform == RuntimePlatform.Android 
			&& launcherObject != null) {
			launcherObject.Call("onResume");
		}
	}

	void OnApplicationPause (bool pause) {
		if (pause && Application.platform == RuntimePlatform.Android 
			&& launcherObject != null) {
			launcherObject.Call("onPause");
		}
	}
}
