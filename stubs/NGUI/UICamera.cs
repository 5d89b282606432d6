// Stands in for NGUI's UICamera: the event dispatcher; Tap(go) delivers a tap to an object as NGUI's touch handling does.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos;
		public GameObject current;
		public GameObject pressed;
	}

	public static Vector2 lastTouchPosition = Vector2.zero;
	public static MouseOrTouch currentTouch = null;
	public static GameObject hoveredObject;
	public static GameObject fallThrough;
	static GameObject mSelected;

	public static GameObject selectedObject
	{
		get { return mSelected; }
		set
		{
			if (mSelected == value) return;
			if (mSelected != null) Notify(mSelected, "OnSelect", false);
			mSelected = value;
			if (mSelected != null) Notify(mSelected, "OnSelect", true);
		}
	}

	static void Notify(GameObject go, string funcName, object obj)
	{
		if (go != null && go.activeInHierarchy) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}

	// One touch that presses and releases on go without moving: OnPress(true) and the selection, then OnPress(false)
	// and OnClick, each sent to the components of go (a UIButton there runs its onClick EventDelegates).
	public static void Tap(GameObject go)
	{
		Press(go);
		Release(go);
	}

	// The two halves of a tap; frames may run between them while the finger stays down (a long press).
	public static void Press(GameObject go)
	{
		if (!Hit(go)) return;
		currentTouch = Touch(go);
		hoveredObject = go;
		Notify(go, "OnPress", true);
		selectedObject = go;
		currentTouch = null;
	}

	// A disabled collider is not hit by the touch's ray.
	static bool Hit(GameObject go) => go != null && !System.Array.Exists(go.GetComponents<Collider>(), c => !c.enabled);

	static MouseOrTouch Touch(GameObject go) => new MouseOrTouch { pos = lastTouchPosition, current = go, pressed = go };

	public static void Release(GameObject go)
	{
		if (!Hit(go)) return;
		MouseOrTouch touch = Touch(go);
		currentTouch = touch;
		Notify(go, "OnPress", false);
		currentTouch = touch;
		Notify(go, "OnClick", null);
		currentTouch = null;
	}
}
