// Stands in for NGUI's UICamera: the event dispatcher; Tap(go) delivers a tap to an object as NGUI's touch handling does, Press/Drag/Release a drag.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos;
		public Vector2 delta;
		public Vector2 totalDelta;
		public bool dragStarted;
		public GameObject current;
		public GameObject pressed;
	}

	public static Vector2 lastTouchPosition = Vector2.zero;
	public static MouseOrTouch currentTouch = null;
	public static GameObject hoveredObject;
	public static GameObject fallThrough;
	static GameObject mSelected;
	// The finger that is down, from Press to Release.
	static MouseOrTouch mTouch;
	// NGUI's touchDragThreshold and touchClickThreshold (pixels): a move past the first starts a drag, past the second the release is no click.
	const float dragThreshold = 40f, clickThreshold = 40f;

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
		currentTouch = mTouch = Touch(go);
		hoveredObject = go;
		Notify(go, "OnPress", true);
		selectedObject = go;
		currentTouch = null;
	}

	// The pressed finger moves by delta (screen pixels): past the drag threshold the object gets OnDragStart, then OnDrag(delta).
	public static void Drag(GameObject go, Vector2 delta)
	{
		if (mTouch == null || mTouch.pressed != go) return;
		mTouch.delta = delta;
		mTouch.totalDelta += delta;
		mTouch.pos += delta;
		currentTouch = mTouch;
		if (!mTouch.dragStarted && mTouch.totalDelta.magnitude > dragThreshold)
		{
			mTouch.dragStarted = true;
			Notify(go, "OnDragStart", null);
		}
		if (mTouch.dragStarted) Notify(go, "OnDrag", delta);
		currentTouch = null;
	}

	// A disabled collider is not hit by the touch's ray.
	static bool Hit(GameObject go) => go != null && !System.Array.Exists(go.GetComponents<Collider>(), c => !c.enabled);

	static MouseOrTouch Touch(GameObject go) => new MouseOrTouch { pos = lastTouchPosition, current = go, pressed = go };

	public static void Release(GameObject go)
	{
		if (!Hit(go)) return;
		MouseOrTouch touch = mTouch != null && mTouch.pressed == go ? mTouch : Touch(go);
		mTouch = null;
		currentTouch = touch;
		Notify(go, "OnPress", false);
		currentTouch = touch;
		if (touch.dragStarted) Notify(go, "OnDragEnd", null);
		if (touch.totalDelta.magnitude < clickThreshold) Notify(go, "OnClick", null);
		currentTouch = null;
	}
}
