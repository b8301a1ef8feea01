/*
 * Loads a language file of key=value lines from Resources/Languages into a static Hashtable, and
 * returns the text for a key, falling back to the key itself. LoadLanguage(int) maps an index to a
 * file name, LoadLanguage(string) parses that file, and GetText reads the table. The table is
 * shared static state, cleared and refilled on every load that finds its file.
 */
using System.Collections;
using System.IO;
using UnityEngine;

public class LanguageManager : MonoBehaviour
{
    private static LanguageManager instance;
    private static Hashtable textTable;

    private LanguageManager() { }

    /// <summary>
    /// Created on first access by adding the component to a new GameObject. The instance holds no
    /// data; the table is static.
    /// </summary>
    private static LanguageManager Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject container = new GameObject("Default LanguageManager");
                instance = (LanguageManager)container.AddComponent(typeof(LanguageManager));
            }
            return instance;
        }
    }

    public static LanguageManager GetInstance()
    {
        return Instance;
    }

    /// <summary>
    /// Indexes 0 to 5 map to file names. Any other index loads nothing and returns false.
    /// </summary>
    public static bool LoadLanguage(int lang)
    {
        switch (lang)
        {
            // German
            case 0:
                return LoadLanguage("German");
            // Austria
            case 1:
                return LoadLanguage("Austria");
            // Belgium
            case 2:
                return LoadLanguage("Belgium");
            // Switzerland
            case 3:
                return LoadLanguage("Switzerland");
            // Español
            case 4:
                return LoadLanguage("Spain");
            // English
            case 5:
                return LoadLanguage("England");
            default:
                return false;
        }
    }

    public static bool LoadLanguage(string filename)
    {
        GetInstance();
        // A null name drops the table, so GetText returns keys unchanged until another load.
        if (filename == null)
        {
            Debug.Log("[TextManager] loading default language.");
            textTable = null;
            return false;
        }

        string path = "Languages/" + filename;
        TextAsset textFromFile = (TextAsset)Resources.Load(path);
        if (textFromFile == null)
        {
            Debug.LogError("[LanguageManager] " + path + " file not found.");
            // A missing file leaves the previous table intact.
            return false;
        }

        if (textTable == null)
        {
            textTable = new Hashtable();
        }
        textTable.Clear();

        StringReader textStringReader = new StringReader(textFromFile.text);
        string key = null, value = null;
        string line;
        while ((line = textStringReader.ReadLine()) != null)
        {
            // Splits on the first '=', so "a=b=c" gives key "a" and value "b=c". Lines without '='
            // are skipped. Hashtable.Add throws ArgumentException if a key repeats within a file.
            int splitter = line.IndexOf("=");
            if (splitter < 0)
                continue;
            key = line.Substring(0, splitter);
            value = line.Substring(splitter + 1, line.Length - (splitter + 1));
            if ((key != null) && (value != null))
            {
                textTable.Add(key, value);
                key = value = null;
            }
        }
        textStringReader.Close();
        return true;
    }

    /// <summary>
    /// Returns the key itself when it is null, when no table is loaded, or when it is missing or
    /// mapped to an empty string; otherwise returns the stored text.
    /// </summary>
    public static string GetText(string key)
    {
        if ((key != null) && (textTable != null) && textTable.ContainsKey(key))
        {
            string value = (string)textTable[key];
            if (value.Length > 0)
            {
                key = value;
            }
        }
        return key;
    }

}
