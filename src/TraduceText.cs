/*
 * Fills a legacy Text or a TextMeshPro label with the localized string for TextToTraduce. Start
 * fetches the entry, swaps "his/her" for the selected character's pronoun when the language is
 * English, applies the chosen case change, then replaces each KeysToChange placeholder. When keys
 * exist, Start sets _substituteFound, and later enables fetch the entry again and redo only the
 * placeholder replacements, using the selected character's current name.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Linq;

public class TraduceText : MonoBehaviour {
	/// <summary>
	/// Chooses which label component Start looks up and which one Start and OnEnable write to.
	/// </summary>
	public bool NormalText;
	/// <summary>
	/// Each entry's Get is the placeholder text and Key is the lookup; the key SelectedName maps to
	/// the character's translated name instead of a lookup.
	/// </summary>
	public KeyClass [] KeysToChange;
	public enum Types {None, ToUpper, ToLower, FirstCharToUpper}
	public Types Type;
	public string TextToTraduce;
	Text _t;
	TextMeshProUGUI _tmp;
	bool _substituteFound;
	bool _saved;

	void Start () {
		if (NormalText) {
			_t = GetComponent<Text> ();
		} else {
			_tmp = GetComponent<TextMeshProUGUI> ();
		}

		var s = LanguageManager.GetText (TextToTraduce);

		if (User.LanguageEnum == User.Languages.English) {
			if (s.Contains ("his/her")) {
				switch (Character.Selected.Name) {
				// Only the bouncy character gets "her"; every other name, including unknown ones,
				// gets "his".
				case "bouncy":
					s = s.Replace ("his/her", "her");
					break;
				default:
					s = s.Replace ("his/her", "his");
					break;
				}
			}
		}

		switch (Type) {
		case Types.None: break;
		case Types.ToUpper: 
			s = s.ToUpper();
			break;
		case Types.ToLower: 
			s = s.ToLower();
			break;
		case Types.FirstCharToUpper: 
			s = FirstCharToUpper (s);
			break;
		}

		if (KeysToChange.Length > 0) {
			_substituteFound = true;
			for (int i = 0; i < KeysToChange.Length; i++) {
				// SelectedName placeholders are replaced only in their exact case, while other
				// keys also match the all-lowercase form, so Get "PET" also replaces "pet".
				if (KeysToChange [i].Key == "SelectedName") {
					s = s.Replace (KeysToChange [i].Get, Character.Selected.TraducedName);
				} else {
					s = s.Replace (KeysToChange [i].Get, LanguageManager.GetText (KeysToChange [i].Key));
					s = s.Replace (KeysToChange [i].Get.ToLower (), LanguageManager.GetText (KeysToChange [i].Key));
				}
			}
		}

		if (NormalText) {
			_t.text = s;
		} else {
			_tmp.text = s;
		}
	}

	public void OnEnable () {
		// Unity calls OnEnable before Start on the first activation, so this returns until Start
		// has run with at least one key.
		if (!_substituteFound) return;

		var s = LanguageManager.GetText (TextToTraduce);

		if (KeysToChange.Length > 0) {
			for (int i = 0; i < KeysToChange.Length; i++) {
				if (KeysToChange [i].Key == "SelectedName") {
					s = s.Replace (KeysToChange [i].Get, Character.Selected.TraducedName);
				} else {
					s = s.Replace (KeysToChange [i].Get, LanguageManager.GetText (KeysToChange [i].Key));
					s = s.Replace (KeysToChange [i].Get.ToLower (), LanguageManager.GetText (KeysToChange [i].Key));
				}
			}
		}

		if (NormalText) {
			_t.text = s;
		} else {
			_tmp.text = s;
		}
	}

	void ReplaceText (string t, string substitute, string m, string f) {
		if ( t.Contains (substitute)) {
			_substituteFound = true;

			if (_substituteFound && !_saved) {
				EventManager.CharacterChanged += Start;
				_saved = true;
			}

			switch (Character.Selected.Name) {
				case "bouncy":
					t.Replace (substitute, f);
				break;
				default:
					t.Replace (substitute, m);
				break;
			}
		}
	}

	/// <summary>
	/// Uppercases only the first character, so "hello" becomes "Hello"; on an empty string, First
	/// throws.
	/// </summary>
	public string FirstCharToUpper(string input) {
		var first = input.First();
		return first.ToString().ToUpper() + input.Substring(1);
	}

	public void OnDisable () {
		if (_substituteFound) {
			EventManager.CharacterChanged -= Start;
		}
	}

	[System.Serializable]
	public class KeyClass{
		public string Key;
		public string Get;
	}
}
