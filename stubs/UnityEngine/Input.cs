// Stands in for UnityEngine.Input of the Unity engine: mouse, touches, keys and axes, set by a host or test.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Only these four key codes exist in this stub, with Unity's numbers; Unity's KeyCode has many
	/// more.
	/// </summary>
	public enum KeyCode { Escape = 27, Q = 113, Home = 278, LeftAlt = 308 }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static readonly bool[] mouseHeld = new bool[3];
		static readonly int[] mouseDownFrame = { -1, -1, -1 }, mouseUpFrame = { -1, -1, -1 };
		static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
		static readonly Dictionary<KeyCode, int> keyDownFrame = new Dictionary<KeyCode, int>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static Touch[] touchList = new Touch[0];

		public static Vector3 mousePosition { get; set; }
		public static Touch[] touches => touchList;

		public static bool GetMouseButton(int button) => mouseHeld[button];
		public static bool GetMouseButtonDown(int button) => mouseDownFrame[button] == Time.frameCount;
		public static bool GetMouseButtonUp(int button) => mouseUpFrame[button] == Time.frameCount;
		public static bool GetKey(KeyCode key) => keysHeld.Contains(key);
		public static bool GetKeyDown(KeyCode key) => keyDownFrame.TryGetValue(key, out int f) && f == Time.frameCount;
		/// <summary>
		/// An axis never set gives 0 here, while Unity throws an ArgumentException for an axis that
		/// is not set up.
		/// </summary>
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;

		// Not Unity's: setters for a host or test. A press or release shows in GetMouseButtonDown/Up or GetKeyDown
		// during the next Engine.Step.
		public static void SetMouseButton(int button, bool down)
		{
			if (mouseHeld[button] == down) return;
			mouseHeld[button] = down;
			if (down) mouseDownFrame[button] = Time.frameCount + 1;
			else mouseUpFrame[button] = Time.frameCount + 1;
		}

		public static void SetKey(KeyCode key, bool down)
		{
			if (down && keysHeld.Add(key)) keyDownFrame[key] = Time.frameCount + 1;
			if (!down) keysHeld.Remove(key);
		}

		public static void SetTouches(params Touch[] touches) => touchList = touches;
		public static void SetAxis(string axisName, float value) => axes[axisName] = value;

		internal static void Clear()
		{
			for (int i = 0; i < 3; i++)
			{
				mouseHeld[i] = false;
				mouseDownFrame[i] = mouseUpFrame[i] = -1;
			}
			keysHeld.Clear();
			keyDownFrame.Clear();
			axes.Clear();
			touchList = new Touch[0];
			mousePosition = Vector3.zero;
		}
	}
}
