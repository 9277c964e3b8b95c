// Replacement of the PlayerPrefsX script: string arrays kept in PlayerPrefs as JSON.
using System.Text.Json;
using UnityEngine;

public static class PlayerPrefsX
{
	public static bool SetStringArray(string key, string[] stringArray)
	{
		PlayerPrefs.SetString(key, JsonSerializer.Serialize(stringArray));
		return true;
	}

	public static string[] GetStringArray(string key)
	{
		var saved = PlayerPrefs.GetString(key);
		return saved.Length == 0 ? new string[0] : JsonSerializer.Deserialize<string[]>(saved);
	}
}
