// Stands in for the Unity engine: UnityEngine.Input (mouse, touch and key state that the start and the tests set).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static bool s_Held, s_Down, s_Up;
		static Vector2 s_Pos, s_Delta;
		static Vector3 s_Accel;
		static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>(), s_KeysDown = new HashSet<KeyCode>(), s_KeysUp = new HashSet<KeyCode>();

		// Control members (not Unity's): a finger/left button goes down, moves (down again elsewhere) or up at a screen point; it shows from the next frame.
		public static void SetTap(Vector2 position, bool down)
		{
			if (down && s_Held) s_Delta += position - s_Pos;
			s_Pos = position;
			if (down && !s_Held) { s_Held = true; s_Down = true; }
			else if (!down && s_Held) { s_Held = false; s_Up = true; }
		}
		public static void SetKey(KeyCode key, bool down)
		{
			if (down && s_Keys.Add(key)) s_KeysDown.Add(key);
			else if (!down && s_Keys.Remove(key)) s_KeysUp.Add(key);
		}
		// The phone's accelerometer (in g) while the device is held or shaken.
		public static void SetAcceleration(Vector3 value) => s_Accel = value;
		internal static void EndFrame() { s_Down = s_Up = false; s_Delta = Vector2.zero; s_KeysDown.Clear(); s_KeysUp.Clear(); }
		internal static void Reset() { EndFrame(); s_Held = false; s_Pos = Vector2.zero; s_Accel = Vector3.zero; s_Keys.Clear(); }

		public static bool multiTouchEnabled { get; set; } = true;
		public static Vector3 mousePosition => s_Pos;
		public static Vector3 acceleration => s_Accel;
		public static bool GetMouseButton(int button) => button == 0 && s_Held;
		public static bool GetMouseButtonDown(int button) => button == 0 && s_Down;
		public static bool GetMouseButtonUp(int button) => button == 0 && s_Up;
		public static bool GetKey(KeyCode key) => s_Keys.Contains(key);
		public static bool GetKeyDown(KeyCode key) => s_KeysDown.Contains(key);
		public static bool GetKeyUp(KeyCode key) => s_KeysUp.Contains(key);
		public static int touchCount => s_Held || s_Up ? 1 : 0;
		public static Touch GetTouch(int index)
		{
			if (index != 0 || touchCount == 0) throw new System.ArgumentException("Index out of bounds.");
			return new Touch { fingerId = 0, position = s_Pos, rawPosition = s_Pos, deltaPosition = s_Delta, deltaTime = Time.deltaTime, tapCount = 1,
				phase = s_Down ? TouchPhase.Began : s_Up ? TouchPhase.Ended : s_Delta != Vector2.zero ? TouchPhase.Moved : TouchPhase.Stationary };
		}
		public static Touch[] touches => touchCount == 0 ? new Touch[0] : new[] { GetTouch(0) };
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 rawPosition { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
}
