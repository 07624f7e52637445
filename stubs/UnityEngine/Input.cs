// Stand-in for the Unity 3.x engine (UnityEngine), which cannot be had here: Input. The host sets the
// pointer, the left button and the keys; each frame gives their edges. On touch devices the pointer is
// the first touch, and the mouse follows it as Unity's does; a second finger can tap while it is held.
using System.Collections.Generic;

namespace UnityEngine {
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input {
		static Vector3 pointer, lastPointer, second;
		static bool button, buttonNow, wasButton, secondDown, secondNow, wasSecond;
		static readonly HashSet<string> keys = new HashSet<string>();
		static HashSet<string> lastKeys = new HashSet<string>();
		static HashSet<string> heldKeys = new HashSet<string>();
		static Touch[] touchList = new Touch[0];

		// ---------- the host's part ----------

		public static void SetPointer(float x, float y) {
			pointer = new Vector3(x, y, 0);
		}

		public static void SetButton(bool down) {
			button = down;
		}

		// a second finger (touch devices): down or up at x, y
		public static void SetSecondTouch(float x, float y, bool down) {
			second = new Vector3(x, y, 0);
			secondDown = down;
		}

		public static void SetKey(string key, bool down) {
			if (down)
				keys.Add(key);
			else
				keys.Remove(key);
		}

		internal static bool TouchPlatform {
			get { return Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android; }
		}

		internal static void Reset() {
			pointer = lastPointer = Vector3.zero;
			button = buttonNow = wasButton = secondDown = secondNow = wasSecond = false;
			keys.Clear();
			lastKeys.Clear();
			heldKeys.Clear();
			touchList = new Touch[0];
		}

		internal static void NextFrame() {
			wasButton = buttonNow;
			buttonNow = button;
			lastKeys = heldKeys;
			heldKeys = new HashSet<string>(keys);
			mousePosition = pointer;
			wasSecond = secondNow;
			secondNow = secondDown;
			List<Touch> list = new List<Touch>();
			if (TouchPlatform && (buttonNow || wasButton))
				list.Add(Finger(0, pointer, lastPointer, buttonNow, wasButton));
			if (TouchPlatform && (secondNow || wasSecond))
				list.Add(Finger(1, second, second, secondNow, wasSecond));
			touchList = list.ToArray();
			lastPointer = pointer;
		}

		static Touch Finger(int id, Vector3 p, Vector3 last, bool down, bool was) {
			Touch touch = new Touch();
			touch.fingerId = id;
			touch.position = p;
			touch.phase = !was ? TouchPhase.Began : !down ? TouchPhase.Ended : p != last ? TouchPhase.Moved : TouchPhase.Stationary;
			return touch;
		}

		// ---------- the engine's members ----------

		public static Vector3 mousePosition { get; private set; }

		public static Touch[] touches {
			get { return touchList; }
		}

		public static int touchCount {
			get { return touchList.Length; }
		}

		public static bool GetMouseButton(int b) {
			return b == 0 && buttonNow;
		}

		public static bool GetMouseButtonDown(int b) {
			return b == 0 && buttonNow && !wasButton;
		}

		public static bool GetMouseButtonUp(int b) {
			return b == 0 && !buttonNow && wasButton;
		}

		public static bool anyKeyDown {
			get {
				foreach (string key in heldKeys)
					if (!lastKeys.Contains(key))
						return true;
				return GetMouseButtonDown(0);
			}
		}

		public static bool GetKeyUp(string name) {
			return lastKeys.Contains(name) && !heldKeys.Contains(name);
		}

		static string[] Axis(string name) {
			return name == "Horizontal" ? new string[] { "left", "a", "right", "d" } : name == "Vertical" ? new string[] { "down", "s", "up", "w" } : new string[0];
		}

		public static bool GetButton(string name) {
			foreach (string key in Axis(name))
				if (heldKeys.Contains(key))
					return true;
			return false;
		}

		public static bool GetButtonUp(string name) {
			foreach (string key in Axis(name))
				if (GetKeyUp(key))
					return true;
			return false;
		}

		// -1, 0 or 1: the negative keys come first in Axis
		public static float GetAxis(string name) {
			string[] axis = Axis(name);
			float value = 0;
			for (int i = 0; i < axis.Length; i++)
				if (heldKeys.Contains(axis[i]))
					value = i < 2 ? -1 : 1;
			return value;
		}
	}
}
