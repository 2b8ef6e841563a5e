// Stand-in for the game's localization package (class Language): strings read from Resources/Languages/English.txt.
using System.Collections.Generic;
using UnityEngine;

// The file holds "key=value" lines (a "\n" in a value is a line break); a "[Sheet]" line starts
// the keys of that sheet, the lines before the first one are the default sheet.
public static class Language
{
    public const string defaultSheet = "";

    const string language = "English";
    static Dictionary<string, Dictionary<string, string>> mSheets;

    // The string for key in the default sheet, or the key itself when there is none.
    public static string Get(string key)
    {
        return Get(key, defaultSheet);
    }

    // The same as Get(key); the caller is the component showing the string.
    public static string Get(string key, Object caller)
    {
        return Get(key, defaultSheet);
    }

    public static string Get(string key, string sheet)
    {
        if (mSheets == null)
        {
            Load();
        }
        Dictionary<string, string> strings;
        string value;
        if (key != null && mSheets != null && mSheets.TryGetValue(sheet ?? defaultSheet, out strings) && strings.TryGetValue(key, out value))
        {
            return value;
        }
        return key;
    }

    // Until the file is found every key stands for itself.
    static void Load()
    {
        TextAsset file = Resources.Load("Languages/" + language) as TextAsset;
        if (file == null)
        {
            return;
        }
        mSheets = new Dictionary<string, Dictionary<string, string>>();
        Dictionary<string, string> strings = new Dictionary<string, string>();
        mSheets[defaultSheet] = strings;
        foreach (string raw in file.text.Split('\n'))
        {
            string line = raw.TrimEnd('\r');
            if (line.StartsWith("[") && line.EndsWith("]"))
            {
                string sheet = line.Substring(1, line.Length - 2);
                if (!mSheets.TryGetValue(sheet, out strings))
                {
                    strings = new Dictionary<string, string>();
                    mSheets[sheet] = strings;
                }
                continue;
            }
            int eq = line.IndexOf('=');
            if (eq > 0 && !line.StartsWith("#"))
            {
                strings[line.Substring(0, eq)] = line.Substring(eq + 1).Replace("\\n", "\n");
            }
        }
    }
}
