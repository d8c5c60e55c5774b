// Stand-in for Unity's Input: touches, the mouse, keys and virtual buttons, as the host feeds them
// for each frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { None = 0, Escape = 27 }

	public struct Touch
	{
		public int fingerId { get; set; }

		public Vector2 position { get; set; }

		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		internal static Touch[] touchList = new Touch[0];
		internal static Vector2 mousePositionValue;
		internal static bool mouseHeld;
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static readonly HashSet<string> buttonsHeld = new HashSet<string>();
		private static bool _mouseHeldBefore;
		private static bool _mouseDown;
		private static bool _mouseUp;

		public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }

		public static int touchCount { get { return touchList.Length; } }

		public static Vector3 mousePosition { get { return mousePositionValue; } }

		public static Touch GetTouch(int index)
		{
			return touchList[index];
		}

		/// <summary>
		/// These three mouse methods answer only for button 0 in this stub and give false for any
		/// other number, while Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButton(int button)
		{
			return button == 0 && mouseHeld;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && _mouseDown;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && _mouseUp;
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return keysDown.Contains(key);
		}

		public static bool GetButton(string buttonName)
		{
			return buttonsHeld.Contains(buttonName);
		}

		internal static void BeginFrame()
		{
			_mouseDown = mouseHeld && !_mouseHeldBefore;
			_mouseUp = !mouseHeld && _mouseHeldBefore;
			_mouseHeldBefore = mouseHeld;
		}

		internal static void EndFrame()
		{
			touchList = new Touch[0];
			keysDown.Clear();
			buttonsHeld.Clear();
		}

		internal static void Clear()
		{
			mouseHeld = _mouseHeldBefore = _mouseDown = _mouseUp = false;
			EndFrame();
		}
	}
}
