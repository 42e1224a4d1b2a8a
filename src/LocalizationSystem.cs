using UnityEngine;
using System.Collections.Generic;

#if WINDOWS_PHONE
using System.Windows;
#endif

public class LocalizationSystem {

    private static SupportedLanguages currentLanguage;
    private static Dictionary<string, string> strings;

	private static string stringsFileName;

    private static string specialSuffix = string.Empty;

    public static string GetString(string id) {

        if (strings == null) {
            return "NO STRINGS LOADED";
        }

        string returnString;
        if (strings.TryGetValue(id.ToUpper(), out returnString))
            return returnString;

        return "id '" + id + "' NOT FOUND";
    }

    /// <summary>
    /// Reads the table from Resources: a line an id, with its text in each supported language,
    /// tab-separated in SupportedLanguages order.
    /// </summary>
    public static void LoadStrings(string fileName) {

        stringsFileName = fileName;
        strings = new Dictionary<string, string>();
        TextAsset asset = Resources.Load(fileName) as TextAsset;
        foreach (string line in asset.text.Split('\n')) {
            string[] columns = line.TrimEnd('\r').Split('\t');
            if (columns.Length > 1 + (int)currentLanguage)
                strings[columns[0].ToUpper()] = columns[1 + (int)currentLanguage];
        }
    }

    public static void SetLanguage(SupportedLanguages language) {

        currentLanguage = language;
    }

    public static void SetLanguageAuto() {

        switch (Application.systemLanguage) {

            // English
            case SystemLanguage.English:
                currentLanguage = SupportedLanguages.ENG;
                break;

            // Italian
            case SystemLanguage.Italian:
                currentLanguage = SupportedLanguages.ITA;
                break;

            default:
                currentLanguage = SupportedLanguages.ENG;
                break;
        }
    }
}
