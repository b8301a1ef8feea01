// Stand-in for Unity's Input (UnityEngine): keys, the mouse button and position, touches, acceleration and axes
// are what the host last set through PressKey, SetMouse, Tap, SetTouches, acceleration and SetAxis.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { None, A, K, N, R, S, T, W, Y, Z, Alpha1, Alpha2, Alpha3, Keypad3, Space, Escape }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> Held = new HashSet<KeyCode>(), Down = new HashSet<KeyCode>(), Up = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
		static bool _mouse, _mouseDown, _mouseUp, _tapped;
		static Touch[] _touches = new Touch[0];

		static Input()
		{
			Engine.EndFrame += () =>
			{
				Down.Clear();
				Up.Clear();
				foreach (var k in Held)
					Up.Add(k);
				Held.Clear();
				_mouseDown = _mouseUp = false;
				if (_tapped)
					_mouse = false;
				_mouseUp = _tapped;
				_tapped = false;
			};
		}

		public static bool GetKey(KeyCode key) { return Held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return Down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return Up.Contains(key); }
		public static bool GetMouseButton(int button) { return button == 0 && _mouse; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && _mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && _mouseUp; }
		public static Vector3 mousePosition { get; private set; }
		// Host-settable: the device's tilt.
		public static Vector3 acceleration { get; set; }
		public static int touchCount { get { return _touches.Length; } }
		public static Touch[] touches { get { return (Touch[])_touches.Clone(); } }
		public static Touch GetTouch(int index) { return _touches[index]; }
		public static float GetAxis(string axisName) { return Axes.TryGetValue(axisName, out float v) ? v : 0; }

		// Host: the key is pressed for the coming frame, then released.
		public static void PressKey(KeyCode key)
		{
			Held.Add(key);
			Down.Add(key);
		}
		// Host: the mouse button goes down or up at that point (down and up last one frame each).
		public static void SetMouse(bool down, Vector2 position)
		{
			mousePosition = position;
			_mouseDown |= down && !_mouse;
			_mouseUp |= !down && _mouse;
			_mouse = down;
		}
		// Host: a press at that point, released after the coming frame.
		public static void Tap(Vector2 position)
		{
			SetMouse(true, position);
			_tapped = true;
		}
		public static void SetTouches(params Touch[] touches) { _touches = touches; }
		public static void SetAxis(string axisName, float value) { Axes[axisName] = value; }
	}
}
