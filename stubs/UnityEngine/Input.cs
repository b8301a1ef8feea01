// Stand-in for Unity's Input (UnityEngine): keys, the mouse button and position and acceleration are what the
// host last set through PressKey, SetMouse, Tap and acceleration; there are no touches and the axes are at rest.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { A, K, N, R, S, T, W, Y, Z, Alpha1, Alpha2, Alpha3, Keypad3, Space, Escape }

	public struct Touch
	{
		public Vector2 position { get; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> Held = new HashSet<KeyCode>(), Down = new HashSet<KeyCode>();
		static bool _mouse, _mouseDown, _tapped;

		static Input()
		{
			Engine.EndFrame += () =>
			{
				Down.Clear();
				Held.Clear();
				_mouseDown = false;
				if (_tapped)
					_mouse = false;
				_tapped = false;
			};
		}

		public static bool GetKey(KeyCode key) { return Held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return Down.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && _mouseDown; }
		public static Vector3 mousePosition { get; private set; }
		// Host-settable: the device's tilt.
		public static Vector3 acceleration { get; set; }
		public static int touchCount { get { return 0; } }
		public static Touch GetTouch(int index) { throw new System.IndexOutOfRangeException(); }
		public static float GetAxis(string axisName) { return 0; }

		// Host: the key is pressed for the coming frame, then released.
		public static void PressKey(KeyCode key)
		{
			Held.Add(key);
			Down.Add(key);
		}
		// Host: the mouse button goes down or up at that point (down lasts one frame).
		public static void SetMouse(bool down, Vector2 position)
		{
			mousePosition = position;
			_mouseDown |= down && !_mouse;
			_mouse = down;
		}
		// Host: a press at that point, released after the coming frame.
		public static void Tap(Vector2 position)
		{
			SetMouse(true, position);
			_tapped = true;
		}
	}
}
