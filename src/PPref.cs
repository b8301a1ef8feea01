/*
 * Stores the FirstTime flag through PlayerPrefsX under the key "FirstTime" and declares
 * single-value language and location enums.
 */
using UnityEngine;

public class PPref : MonoBehaviour
{
    public static bool FirstTime
    {
        get { return PlayerPrefsX.GetBool("FirstTime"); }
        set { PlayerPrefsX.SetBool("FirstTime", value); }
    }

    [System.Serializable]
    public enum Languages
    {
        Spanish
    }

    [System.Serializable]
    public enum Localations
    {
        Spain
    }
}
