// Stand-in for Unity's immediate-mode GUI (UnityEngine.GUI): the labels and buttons drawn in this frame's
// OnGUI calls are kept (buttons as "[text]") and printed when they appear. GUI.Labels and GUI.Click are
// not Unity's: the host reads the screen and clicks a button by its text with them.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		static List<string> _shown = new List<string>(), _before = new List<string>();
		static int _frame = -1, _clickFrame;
		static string _click;

		// What the last frame drew.
		public static IReadOnlyList<string> Labels { get { return _frame == Time.frameCount ? _shown : new List<string>(); } }

		// The button with this text is clicked in the next frame's OnGUI. False if the last frame showed none.
		public static bool Click(string text)
		{
			_click = text;
			_clickFrame = Time.frameCount + 1;
			return _frame == Time.frameCount && _shown.Contains("[" + text + "]");
		}

		static void Draw(string text)
		{
			if (_frame != Time.frameCount)
			{
				_before = _frame == Time.frameCount - 1 ? _shown : new List<string>();
				_shown = new List<string>();
				_frame = Time.frameCount;
			}
			if (text != "" && !_before.Contains(text) && !_shown.Contains(text))
				Debug.Log("GUI: " + text);
			_shown.Add(text);
		}

		public static void Label(Rect position, string text) { Draw(text ?? ""); }

		public static bool Button(Rect position, string text)
		{
			Draw("[" + text + "]");
			if (text != _click || Time.frameCount != _clickFrame)
				return false;
			_click = null;
			return true;
		}
	}
}
