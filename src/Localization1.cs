using UnityEngine;

/// <summary>
/// Resource paths for the saved language: the "gamelang" pref, a slash, the key (EN/logo_en).
/// </summary>
public class Localization1 {
	public static string getLocalizedString(string key) {
		return PlayerPrefs.GetString("gamelang") + "/" + key;
	}
}
