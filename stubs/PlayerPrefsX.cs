// Stand-in for the PlayerPrefsX helper script: bools, longs and string arrays kept in UnityEngine.PlayerPrefs.
using System.Globalization;
using UnityEngine;

public static class PlayerPrefsX
{
	public static void SetBool(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}

	public static bool GetBool(string key)
	{
		return PlayerPrefs.GetInt(key) == 1;
	}

	public static void SetLong(string key, long value)
	{
		PlayerPrefs.SetString(key, value.ToString(CultureInfo.InvariantCulture));
	}

	public static long GetLong(string key)
	{
		long v;
		return long.TryParse(PlayerPrefs.GetString(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0;
	}

	// The count under the key itself, each element under "key[i]", so any text survives.
	public static void SetStringArray(string key, string[] value)
	{
		for (int i = value.Length; i < PlayerPrefs.GetInt(key); i++)
			PlayerPrefs.DeleteKey(key + "[" + i + "]");
		PlayerPrefs.SetInt(key, value.Length);
		for (int i = 0; i < value.Length; i++)
			PlayerPrefs.SetString(key + "[" + i + "]", value[i]);
	}

	public static string[] GetStringArray(string key)
	{
		var result = new string[PlayerPrefs.GetInt(key)];
		for (int i = 0; i < result.Length; i++)
			result[i] = PlayerPrefs.GetString(key + "[" + i + "]");
		return result;
	}
}
