/*
 * Keeps an unlock flag per name in preferences under the lowercased name plus "Unlock", along with
 * a global UnlockAll flag. DeleteAll wipes every saved preference, including User's.
 */
using UnityEngine;
using System;


public class VuforiaPPref {
	public static bool IsUnlocked (string name) {
		return PlayerPrefsX.GetBool (name.ToLower () + "Unlock");
	}
	public static void Unlock (string name) {
		PlayerPrefsX.SetBool (name.ToLower () + "Unlock",true);
	}

	public static void Lock (string name) {
		PlayerPrefsX.SetBool (name.ToLower () + "Unlock",false);
	}

	public static bool UnlockAll {
		get {
			return PlayerPrefsX.GetBool ("UnlockAll");
		}
		set {
			PlayerPrefsX.SetBool ("UnlockAll",value);
		}
	}

	public static void DeleteAll () {
		PlayerPrefs.DeleteAll ();
	}
}
