// Stands in for NGUI's UICamera: the event dispatcher; Tap(go) delivers a tap to an object as NGUI's touch handling does.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public enum ClickNotification { None, Always, BasedOnDelta }

	public class MouseOrTouch
	{
		public Vector2 pos;
		public Vector2 lastPos;
		public Vector2 delta;
		public Vector2 totalDelta;
		public Camera pressedCam;
		public GameObject last;
		public GameObject current;
		public GameObject pressed;
		public GameObject dragged;
		public float pressTime = 0f;
		public float clickTime = 0f;
		public ClickNotification clickNotification = ClickNotification.Always;
		public bool touchBegan = true;
		public bool pressStarted = false;
		public bool dragStarted = false;
	}

	public static Vector2 lastTouchPosition = Vector2.zero;
	public static MouseOrTouch currentTouch = null;
	public static int currentTouchID = -1;
	public static GameObject hoveredObject;
	public static GameObject fallThrough;
	public static GameObject genericEventHandler;
	public static bool isDragging = false;
	static GameObject mSelected;

	public static int touchCount { get { return currentTouch != null && currentTouch.pressed != null ? 1 : 0; } }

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

	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go != null && go.activeInHierarchy)
		{
			go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
			if (genericEventHandler != null && genericEventHandler != go)
				genericEventHandler.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
		}
	}

	// One touch that presses and releases on go without moving: OnPress(true), OnSelect, OnPress(false), OnClick.
	public static void Tap(GameObject go)
	{
		if (go == null) return;
		MouseOrTouch touch = new MouseOrTouch();
		touch.pos = touch.lastPos = lastTouchPosition;
		touch.current = touch.last = go;
		touch.pressTime = touch.clickTime = RealTime.time;
		currentTouchID = 0;
		currentTouch = touch;
		hoveredObject = go;

		touch.pressed = go;
		touch.pressStarted = true;
		Notify(go, "OnPress", true);
		selectedObject = go;

		currentTouch = touch;
		touch.touchBegan = false;
		Notify(go, "OnPress", false);
		currentTouch = touch;
		if (touch.pressed == go && touch.clickNotification != ClickNotification.None) Notify(go, "OnClick", null);
		touch.pressed = null;
		touch.pressStarted = false;
		currentTouch = null;
		currentTouchID = -1;
	}
}
