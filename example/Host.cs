// The host: plays the Unity player's part for this game. It registers the scenes, loads the first one,
// runs frames and reads input lines (see README.md), printing what the game logs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Host
{
	/// <summary>
	/// The assembly that holds EventManager; Start and CallStatic look types up by name in it, so
	/// only type names from that assembly resolve.
	/// </summary>
	static readonly Assembly Game = typeof(EventManager).Assembly;

	/// <summary>
	/// Reads lines until standard input ends, so a piped script runs to its end. The first
	/// argument, if given, names the starting scene, and OnApplicationQuit is broadcast once after
	/// the last line.
	/// </summary>
	public static void Main(string[] args)
	{
		Start(args.Length > 0 ? args[0] : null);
		string line;
		while ((line = Console.ReadLine()) != null)
			Exec(line);
		Engine.Broadcast("OnApplicationQuit", null);
	}

	// Loads the scene (scene 0 without a name), with no saved state left from an earlier start.
	public static void Start(string scene)
	{
		// Start may run more than once in a process, so the statics that outlive a scene load are
		// put back first: the engine, tweens, prefs, the selected pet, the open-panel flags, the
		// pending scene name and the language table.
		Engine.Reset();
		DG.Tweening.DOTween.Clear();
		PlayerPrefs.DeleteAll();
		Character.Selected = Character.HOGGY;
		User.ShopOpened = User.PopupOpened = User.OptionsOpened = false;
		Game.GetType("LoadLevel").GetField("SceneName").SetValue(null, null);
		typeof(LanguageManager).GetField("textTable", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		Time.timeScale = 1;
		Physics.gravity = new Vector3(0, -9.81f, 0);
		Input.acceleration = Vector3.zero;
		Scenes.RegisterAll();
		Engine.LoadScene(scene ?? "Start");
		Engine.Frame();
	}

	static void Print(string text)
	{
		Console.WriteLine(text);
	}

	public static void Exec(string line)
	{
		// Words split at spaces; "quoted words" stay one.
		var words = System.Text.RegularExpressions.Regex.Matches(line.Trim(), "\"([^\"]*)\"|\\S+")
			.Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToArray();
		// Blank lines and lines whose first word starts with # are skipped without running a
		// frame.
		if (words.Length == 0 || words[0].StartsWith("#"))
			return;
		// rest is the raw text after the first word, so any quotes typed there stay in it. For
		// click, tap, scan and load, write names with spaces unquoted, as in click Play Button.
		string rest = line.Trim().Substring(words[0].Length).Trim();
		try
		{
			// wait, show, prefs and unknown words return at once; every other case, failed or not,
			// ends with the one Engine.Frame below.
			switch (words[0])
			{
				case "wait":
					Engine.Run(Num(words[1]));
					return;
				case "click":
					var target = GameObject.Find(rest);
					if (target == null)
						GUI.Click(rest);
					else if (target.GetComponent<Button>() != null)
						target.GetComponent<Button>().Press();
					else
						UnityEngine.EventSystems.Pointer.Click(target);
					break;
				case "send":
					Send(Find(words[1]), words[2], words.Skip(3).ToArray());
					break;
				case "call":
					CallStatic(words[1], words.Skip(2).ToArray());
					break;
				case "drag":
					UnityEngine.EventSystems.Pointer.Drag(Find(words[1]), new Vector2(Num(words[2]), Num(words[3])), 10);
					break;
				case "tap":
					Physics.PointerTarget = Find(rest);
					Input.Tap(Vector2.zero);
					break;
				case "key":
					Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
					break;
				case "tilt":
					Input.acceleration = new Vector3(Num(words[1]), 0, 0);
					break;
				case "collide":
				case "trigger":
					Physics.Contact(Find(words[1]), Find(words[2]), words[0] == "trigger");
					break;
				case "anim":
					Find(words[1]).GetComponentInChildren<Animator>().Play(words[2]);
					break;
				case "scan":
					EasyCodeScanner.CameraReads(rest);
					break;
				case "pause":
				case "resume":
					Engine.Broadcast("OnApplicationPause", words[0] == "pause");
					break;
				case "show":
					Show();
					return;
				case "prefs":
					foreach (var p in PlayerPrefs.All.OrderBy(p => p.Key))
						Print("  " + p.Key + " = " + p.Value);
					return;
				case "load":
					Application.LoadLevel(rest);
					break;
				default:
					Print("unknown input: " + line);
					return;
			}
		}
		catch (Exception e)
		{
			// MethodInfo.Invoke wraps what the called method throws, so the inner message is shown
			// when there is one. A missing word fails here too, as an index error.
			Print("failed: " + line + ": " + (e.InnerException ?? e).Message);
		}
		Engine.Frame();
	}

	/// <summary>
	/// Invariant culture, so 0.5 parses the same whatever the machine's locale.
	/// </summary>
	static float Num(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	// The active object of that name, or the inactive one where no active one is.
	static GameObject Find(string name)
	{
		// With no match at all it throws, and Exec prints the message as failed.
		return GameObject.Find(name) ?? Engine.Objects.FirstOrDefault(g => g.name == name) ?? throw new ArgumentException("no object " + name);
	}

	/// <summary>
	/// Turns one word into a value of type t. Enum names are matched with case, and components come
	/// from the object of that name. Sprites are new ones carrying only the name. Vectors are comma
	/// lists, so 1.5,2 gives a Vector3 of 1.5, 2, 0. Anything else goes through Convert with
	/// invariant culture.
	/// </summary>
	static object Arg(string s, Type t)
	{
		if (t.IsEnum)
			return Enum.Parse(t, s);
		if (typeof(Component).IsAssignableFrom(t))
			return Find(s).GetComponent(t);
		if (t == typeof(Sprite))
			return new Sprite { name = s };
		if (t == typeof(Vector2) || t == typeof(Vector3))
		{
			var v = s.Split(',').Select(Num).ToArray();
			return t == typeof(Vector2) ? (object)new Vector2(v[0], v[1]) : new Vector3(v[0], v[1], v.Length > 2 ? v[2] : 0);
		}
		return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
	}

	static object Invoke(MethodInfo m, object target, string[] args)
	{
		// Parameters past the given words take their declared defaults; Send and CallStatic only
		// pick methods where each such parameter has one.
		var ps = m.GetParameters();
		return m.Invoke(target, ps.Select((p, i) => i < args.Length ? Arg(args[i], p.ParameterType) : p.DefaultValue).ToArray());
	}

	static void Send(GameObject go, string method, string[] args)
	{
		// Tries the behaviours in component order and calls only the first method with that name
		// and exactly as many parameters as words. A returned IEnumerator is started as a
		// coroutine on that same component.
		foreach (var c in go.GetComponents<MonoBehaviour>())
		{
			var m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
			if (m == null)
				continue;
			if (Invoke(m, c, args) is System.Collections.IEnumerator e)
				c.StartCoroutine(e);
			return;
		}
		throw new ArgumentException(go.name + " has no " + method);
	}

	static void CallStatic(string path, string[] args)
	{
		// The last dot splits type from method, and the other dots become + for nested types:
		// A.B.Run looks for type A+B and method Run. A path without a dot, or an unknown type,
		// fails and is reported by Exec.
		int dot = path.LastIndexOf('.');
		Type type = Game.GetType(path.Substring(0, dot).Replace('.', '+'));
		// A method fits when the word count lies between its required and total parameter counts
		// and every word converts; First throws when none does.
		var m = type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
			.First(x => x.Name == path.Substring(dot + 1) && x.GetParameters().Length >= args.Length
				&& x.GetParameters().Count(p => !p.HasDefaultValue) <= args.Length && Fits(x, args));
		object result = Invoke(m, null, args);
		if (m.ReturnType != typeof(void))
			Print(path + " = " + result);
	}

	static bool Fits(MethodInfo m, string[] args)
	{
		try
		{
			var ps = m.GetParameters();
			for (int i = 0; i < args.Length; i++)
				Arg(args[i], ps[i].ParameterType);
			return true;
		}
		catch (Exception)
		{
			return false;
		}
	}

	// What the screen shows: the open popups (children of an object named Popups) and the active texts.
	public static void Show()
	{
		// Popup lines and text lines come from one pass over the active objects, so a popup with a
		// text prints both. Empty texts are left out, and a UI Text wins over a TextMesh Pro one
		// on the same object.
		Print("scene: " + Application.loadedLevelName);
		foreach (var g in Engine.Objects.Where(g => g.activeInHierarchy).ToList())
		{
			if (g.transform.parent != null && g.transform.parent.name == "Popups")
				Print("  popup: " + g.name);
			string text = g.GetComponent<Text>()?.text ?? g.GetComponent<TMPro.TMP_Text>()?.text;
			if (!string.IsNullOrEmpty(text))
				Print("  " + g.name + ": " + text);
		}
		foreach (var label in GUI.Labels)
			Print("  label: " + label);
	}
}
