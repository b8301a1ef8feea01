/*
 * Holds the app's persistent player state as static properties over PlayerPrefs and PlayerPrefsX,
 * so each read and write goes straight to storage under a fixed key and no instance is needed.
 * Besides plain flags, numbers and strings, it keeps string arrays of item codes and scanned QR
 * codes, and it appends to them by rewriting the whole array. Item counts are kept per lowercased
 * name. The three Opened flags at the top are plain static fields and are not saved.
 */
using UnityEngine;
using System.Linq;
using System;

public class User : MonoBehaviour {
	static public bool ShopOpened;
	static public bool PopupOpened;
	static public bool OptionsOpened;

	static public bool LanguageSelected {
		get {
			return PlayerPrefsX.GetBool ("LanguageSelected");
		}
		set {
			PlayerPrefsX.SetBool ("LanguageSelected", value);
		}
	}

	static public bool SpecialItemsPopup {
		get {
			return PlayerPrefsX.GetBool ("SpecialItemsPopup");
		}
		set {
			PlayerPrefsX.SetBool ("SpecialItemsPopup", value);
		}
	}

	static public string Language {
		get {
			return PlayerPrefs.GetString ("Language");
		}
		set {
			PlayerPrefs.SetString ("Language", value);
		}
	}

	/// <summary>
	/// Maps the stored string to the enum; an unset value or any unrecognised name falls back to
	/// Spanish.
	/// </summary>
	static public Languages LanguageEnum {
		get {
			if (Language == Languages.Spanish.ToString ()) {
				return Languages.Spanish;
			} else if (Language == Languages.English.ToString ()) {
				return Languages.English;
			} else if (Language == Languages.German.ToString ()) {
				return Languages.German;
			} else {
				return Languages.Spanish;
			}
		}
	}
	static public string Localation {
		get {
			return PlayerPrefs.GetString ("Localation");
		}
		set {
			PlayerPrefs.SetString ("Localation", value);
		}
	}

	[System.Serializable]
	public enum Languages {Spanish, English, German};
	[System.Serializable]
	public enum Localations {Spain, England, Germany};

	static public string [] ItemCodes {
		get {
			return PlayerPrefsX.GetStringArray ("ItemCodes");
		}
		set {
			PlayerPrefsX.SetStringArray ("ItemCodes",value);
		}
	}

	/// <summary>
	/// Appends code to the registered list by copying it into an array one slot longer and saving
	/// that array; duplicates are not checked, so registering "A" twice stores ["A","A"].
	/// </summary>
	static public void CodeUnlock (string code) {
		var ItemsCodesAux = new string [ItemCodesRegistred.Length + 1];
		for (int i = 0; i < ItemCodesRegistred.Length; i++) {
			ItemsCodesAux [i] = ItemCodesRegistred [i];
		}
		ItemsCodesAux [ItemCodesRegistred.Length] = code;
		ItemCodesRegistred = ItemsCodesAux;
	}

	/// <summary>
	/// True only when code appears in ItemCodes and is not yet in ItemCodesRegistred, so an already
	/// registered code returns false.
	/// </summary>
	static public bool FindCode (string code) {
		return (from t in ItemCodes where t == code where !IsThisCodeUnlocked(code) select t).Any();
	}

	static public bool IsThisCodeUnlocked (string code) {
		return (from t in ItemCodesRegistred where t == code select t).Any();
	}

	static public string [] ItemCodesRegistred {
		get {
			return PlayerPrefsX.GetStringArray ("ItemCodesRegistred");
		}
		set {
			PlayerPrefsX.SetStringArray ("ItemCodesRegistred",value);
		}
	}

	static public string CharacterSelected {
		get {
			return PlayerPrefs.GetString ("CharacterSelected");
		}
		set {
			PlayerPrefs.SetString ("CharacterSelected",value);
		}
	}

	static public bool Notifications {
		get {
			return PlayerPrefsX.GetBool ("Notifications");
		}
		set {
			PlayerPrefsX.SetBool ("Notifications",value);
		}
	}
	static public bool Sound {
		get {
			return PlayerPrefsX.GetBool ("Sound");
		}
		set {
			PlayerPrefsX.SetBool ("Sound",value);
		}
	}
	static public bool BackToShop {
		get {
			return PlayerPrefsX.GetBool ("BackToShop");
		}
		set {
			PlayerPrefsX.SetBool ("BackToShop",value);
		}
	}
	static public bool ZoneChanging {
		get {
			return PlayerPrefsX.GetBool ("ZoneChanging");
		}
		set {
			PlayerPrefsX.SetBool ("ZoneChanging",value);
		}
	}
	static public bool SecureDelayInteractuate {
		get {
			return PlayerPrefsX.GetBool ("SecureDelayInteractuate");
		}
		set {
			PlayerPrefsX.SetBool ("SecureDelayInteractuate", value);
		}
	}
	static public bool OnAction {
		get {
			return PlayerPrefsX.GetBool ("OnAction");
		}
		set {
			PlayerPrefsX.SetBool ("OnAction",value);
		}
	}
	static public bool CanInteractuate {
		get {
			return PlayerPrefsX.GetBool ("CanInteractuate");
		}
		set {
			PlayerPrefsX.SetBool ("CanInteractuate",value);
		}
	}

    static public bool FirstTime
    {
        get { return PlayerPrefsX.GetBool("FirstTime"); }
        set { PlayerPrefsX.SetBool("FirstTime", value); }
    }


    #region Dinero
    public static int Currency {
		get {
			return PlayerPrefs.GetInt ("Currency");
		}
		set {
			PlayerPrefs.SetInt ("Currency",value);
			// Negative amounts are clamped: setting -5 stores -5, reads it back, then assigns 0
			// through this setter, which stores 0 and stops because 0 is not negative.
			if (Currency < 0) {
				Currency = 0;
			}
		}
	}

	static public int Code1 {
		get {
			return PlayerPrefs.GetInt ("Code1");
		}
		set {
			PlayerPrefs.SetInt ("Code1",value);
		}
	}
	static public bool Code2 {
		get {
			return PlayerPrefsX.GetBool ("Code2");
		}
		set {
			PlayerPrefsX.SetBool ("Code2", value);
		}
	}
	#endregion
	#region TutorialControl
	/// <summary>
	/// Stored under the key TutorialChangeScreen rather than under its own name.
	/// </summary>
	static public int TutorialCaress {
		get {
			return PlayerPrefs.GetInt ("TutorialChangeScreen");
		}
		set {
			PlayerPrefs.SetInt ("TutorialChangeScreen", value);
		}
	}
	#endregion

	#region Scan
	static public string [] CodesQRScanned {
		get {
			return PlayerPrefsX.GetStringArray ("CodesQRScanned");
		}
		set {
			PlayerPrefsX.SetStringArray ("CodesQRScanned",value);
		}
	}

	/// <summary>
	/// Scans the stored array in order for an exact, case-sensitive match.
	/// </summary>
	static public bool DoesThatQRCodeExist (string code) {
		var CodesQR = (from t in CodesQRScanned select t).ToList ();
		for (int i = 0; i < CodesQR.Count; i++) {
			if (CodesQR [i] == code) {
				return true;
			}
		}
		return false;
	}

    /// <summary>
    /// Appends without checking for duplicates and saves the whole array again.
    /// </summary>
    static public void AddQRCode (string code) {
		var codeList = (from t in CodesQRScanned select t).ToList ();
		codeList.Add (code);
		CodesQRScanned = codeList.ToArray ();
	}
	#endregion

	/// <summary>
	/// TutorialController sets this when the last tutorial screen shows; while it is false, the
	/// tutorial resets stats, items and zone at startup.
	/// </summary>
	static public bool TutorialDone {
		get {
			return PlayerPrefsX.GetBool ("TutorialDone");
		}
		set {
			PlayerPrefsX.SetBool ("TutorialDone",value);
		}
	}

	static public bool TutorialCaressScreen {
		get {
			return PlayerPrefsX.GetBool ("TutorialCaressScreen");
		}
		set {
			PlayerPrefsX.SetBool ("TutorialCaressScreen",value);
		}
	}

	static public int CoinsCaress {
		get {
			return PlayerPrefs.GetInt ("CoinsCaress");
		}
		set {
			PlayerPrefs.SetInt ("CoinsCaress", value);
		}
	}

	static public int NumCodeQR {
		get {
			return PlayerPrefs.GetInt ("NumCodeQR");
		}
		set {
			PlayerPrefs.SetInt ("NumCodeQR", value);
		}
	}

	/// <summary>
	/// Integer division of the NumCodeQR count, so 7 scans give 2 and 2 scans give 0.
	/// </summary>
	static public int QRItemsUnlocked {
		get {
			return PlayerPrefs.GetInt ("NumCodeQR") / 3;
		}
	}

	static public int Owner {
		get {
			return PlayerPrefs.GetInt ("Owner");
		}
		set {
			PlayerPrefs.SetInt ("Owner", value);
		}
	}

	static public long ExitDate {
		get {
			return PlayerPrefsX.GetLong ("ExitDate");
		}
		set {
			PlayerPrefsX.SetLong ("ExitDate", value);
		}
	}

	static public long EnergizerDate {
		get {
			return PlayerPrefsX.GetLong ("EnergizerDate");
		}
		set {
			PlayerPrefsX.SetLong ("EnergizerDate", value);
		}
	}

	static public long ActiosDate {
		get {
			return PlayerPrefsX.GetLong ("ActiosDate");
		}
		set {
			PlayerPrefsX.SetLong ("ActiosDate", value);
		}
	}

	public class Item {
		/// <summary>
		/// Adds count to the stored amount instead of replacing it: with 2 stored,
		/// SetItem("Guanaban", 1) leaves 3. Names are lowercased, so names differing only in case
		/// share one key.
		/// </summary>
		static public void SetItem (string name, int count) {
			PlayerPrefs.SetInt (name.ToLower (), GetItem (name) + count);
		}

		static public int GetItem (string name) {
			return PlayerPrefs.GetInt (name.ToLower ());
		}
	}
}
